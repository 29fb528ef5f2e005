using Dalrifen.BookEngine;
using FenbeTor.Presentation.Interfaces;
using ITOCNode = FenbeTor.Presentation.Interfaces.ITOCNode;

namespace FenbeTor.Presentation
{
    /// <summary>
    /// Represents TOC node presentation.
    /// </summary>
    public class TOCNodePresentation
    {
        private IRenderer renderer;
        private TOCNode node;

        /// <summary>
        /// Initializez tocNode presentation object.
        /// </summary>
        /// <param name="renderer">Renderer.</param>
        /// <param name="node">Node model.</param>
        internal void Init(IRenderer renderer, TOCNode node)
        {
            this.renderer = renderer;
            this.node = node;
        }

        /// <summary>
        /// Gets toc node title.
        /// </summary>
        public string Title
        { 
            get 
            {
                return this.node.Title;
            }
        }

        /// <summary>
        /// Gets or sets TOCView interface of this view node presentor.
        /// </summary>
        public ITOCView View { get; internal set; }

        /// <summary>
        /// Indicates if node has child nodes.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                // Lets the view show an expander without building the children first.
                return this.node.ChildCount > 0;
            }
        }

        /// <summary>
        /// Navigates renderer to node target.
        /// </summary>
        public void NavigateTo()
        {
            // If the node is not INavigatable, null reaches NavigateTo.
            this.renderer.NavigateTo(this.node as INavigatable);
        }

        /// <summary>
        /// Appends given view node with its children (it it has).
        /// </summary>
        /// <param name="viewNode">View node to append with nodes views.</param>
        public void FillWithChildren(ITOCNode viewNode)
        {
            // Builds only the direct children; deeper levels are built when each child is filled
            // in turn.
            for (int i = 0, count = this.node.ChildCount; i < count; ++i)
            {
                TOCNode node = this.node.GetChild(i);
                TOCNodePresentation child = new TOCNodePresentation();
                // Children share this node's renderer so that navigation from any level moves the
                // same view.
                child.Init(this.renderer, node);
                viewNode.AddChild(child);
            }
        }
    }
}
