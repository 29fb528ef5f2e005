/*
 * Builds a WPF tree of contents entries from TOCNodePresentation objects, loading branches lazily.
 * The internal constructor wraps the root ItemCollection and asks its presentation to fill it at
 * once, handing itself over as the ITOCNode whose AddChild appends items. Each AddChild creates a
 * TreeViewItem wrapped by a private-constructor node. That node shows a null placeholder when it
 * has children and replaces it with real children on first expansion. Selecting an item, or
 * clicking one already selected, navigates through its presentation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor
{
    internal class TOCNode : ITOCNode
    {
        private readonly ItemCollection children;
        private readonly TOCNodePresentation presentation;
        private bool loaded;

        private readonly TreeViewItem treeViewItem;

        internal TOCNode(ItemCollection children, TOCNodePresentation nodePresentation)
        {
            this.children = children;
            this.presentation = nodePresentation;
            this.presentation.FillWithChildren(this);
        }

        private TOCNode(TreeViewItem treeViewItem, TOCNodePresentation nodePresentation)
        {
            this.treeViewItem = treeViewItem;
            this.children = treeViewItem.Items;
            this.presentation = nodePresentation;

            treeViewItem.Header = presentation.Title;
            // Tag lets code that holds only the TreeViewItem reach its node.
            treeViewItem.Tag = this;
            treeViewItem.Selected += OnSelected;
            treeViewItem.Expanded += OnExpanded;
            treeViewItem.MouseLeftButtonUp += OnMouseLeftButtonUp;

            if (presentation.HasChildren)
            {
                this.loaded = false;
                // The null placeholder makes WPF show an expander before any real children exist.
                treeViewItem.Items.Add(null);
            }
        }

        public void AddChild(TOCNodePresentation nodePresentation)
        {
            TreeViewItem treeViewItem = new TreeViewItem();
            // The node is not stored here and stays reachable through the item's Tag and event
            // handlers.
            new TOCNode(treeViewItem, nodePresentation);

            this.children.Add(treeViewItem);
        }
        #region EventHandlers

        private void OnSelected(object sender, RoutedEventArgs routedEventArgs)
        {
            this.NavigateToThisNode();
            // Marking the event handled stops it bubbling to ancestor items, whose own OnSelected
            // would navigate to them instead.
            routedEventArgs.Handled = true;
        }

        private void OnExpanded(object sender, RoutedEventArgs e)
        {
            if (this.loaded == false && this.presentation.HasChildren)
            {
                // Clearing removes the placeholder, and loaded stops later expansions from loading
                // the children twice.
                this.children.Clear();
                this.presentation.FillWithChildren(this);
                this.loaded = true;
            }

            e.Handled = true;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Selected is not raised again for an item that is already selected, so a click on
            // such an item navigates here instead.
            if (this.treeViewItem.IsSelected)
            {
                this.NavigateToThisNode();
                e.Handled = true;
            }
        }

        #endregion

        private void NavigateToThisNode()
        {
            this.presentation.NavigateTo();
        }
    }
}
