/*
 * Code-behind for the library's book list, and Init must be called after construction before any
 * handler uses the view model. Init keeps the list's selection and the view model's selection in
 * step both ways, binds the list's Style to LibraryViewType through a converter, and watches for
 * style changes. Keyboard, double-click and info-button handlers forward to the view model's
 * commands. Column widths are scaled in proportion when the list's width or style changes, and the
 * last grid column stretches to fill whatever space is left. The constructor adds alternating row
 * backgrounds to the ListViewItemStyle resource.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using FenbeTor.Extensions;
using FenbeTor.Logic;
using FenbeTor.ViewModels;
using FenbeTor.ViewModels.Converters;

namespace FenbeTor.Views
{
    public partial class LibraryView
    {
        /// <summary>
        /// Null until Init runs; every command-forwarding handler dereferences it.
        /// </summary>
        private LibraryViewModel viewModel;
        /// <summary>
        /// Starts at 0 and is updated only after a scaling pass with a nonzero old width; while it
        /// stays 0, OnStyleChanged scales nothing.
        /// </summary>
        private double oldBookListWidth;

        public LibraryView()
        {
            InitializeComponent();
            SetBookListRowAlternation();
        }

        public void Init(LibraryViewModel viewModel)
        {
            this.viewModel = viewModel;
            // Selection changes coming from the view model are applied to the list, and those list
            // changes in turn reach OnSelectionChanged, which runs AddSelectionCommand or
            // RemoveSelectionCommand for the same item.
            this.viewModel.SelectionChanged += args =>
            {
                if (args.Added != null)
                    bookList.SelectedItems.Add(args.Added);

                if (args.Removed != null)
                    bookList.SelectedItems.Remove(args.Removed);
            };

            DataContext = this.viewModel;

            bookList.ItemsSource = this.viewModel.Books;            
            toolbar.DataContext = this.viewModel.ToolbarViewModel;
            bottomToolbar.DataContext = this.viewModel.LibraryBottomToolbarViewModel;

            // The converter receives bookList as its parameter and maps the current
            // LibraryViewType to a Style for it.
            Binding binding = new Binding("LibraryViewType")
                                  {
                                      Converter = new LibraryViewTemplateConverter(), ConverterParameter = bookList
                                  };
            bookList.SetBinding(StyleProperty, binding);

            Type t = typeof(ListView);
            // FrameworkElement has no Style-changed event, so a property descriptor supplies the
            // change callback that triggers column rescaling.
            var stylePropertyDescriptor = DependencyPropertyDescriptor.FromName("Style", t, t);
            stylePropertyDescriptor.AddValueChanged(bookList, OnStyleChanged);
        }

        // This method is used dynamically
        // ReSharper disable once UnusedMember.Local
        private void ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            viewModel.ReadBookCommand.Execute(null);
        }

        /// <summary>
        /// Enter opens the selected book. Delete tries DeleteBookCommand first, then
        /// RemoveBookFromComputerCommand, and otherwise only logs; in every Delete branch the key
        /// is marked handled.
        /// </summary>
        private void OnBookListKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    Logger.LogInfo(this, "OnBookListKeyDown: caught Key.Enter");
                    viewModel.ReadBookCommand.Execute(null);
                    e.Handled = true;
                    break;
                case Key.Delete:
                    Logger.LogInfo(this, "OnBookListKeyDown: caught Key.Delete");
                    if (viewModel.DeleteBookCommand.CanExecute(null))
                    {
                        Logger.LogInfo(this, "OnBookListKeyDown: executing book deletion");
                        viewModel.DeleteBookCommand.Execute(null);
                    }
                    else if (viewModel.RemoveBookFromComputerCommand.CanExecute(null))
                    {
                        Logger.LogInfo(this, "OnBookListKeyDown: cannot remove book from the computer");
                        viewModel.RemoveBookFromComputerCommand.Execute(null);
                    }
                    else
                    {
                        Logger.LogInfo(this, "OnBookListKeyDown: cannot process Key.Delete");                        
                    }
                    e.Handled = true; //Handle key, then event will not been doubled. 
                    break;
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each newly selected item is reported to the view model and scrolled into view in
            // turn, with EventPump.DoEvents called after each one.
            foreach (var item in e.AddedItems)
            {
                viewModel.AddSelectionCommand.Execute(item);
                bookList.ScrollIntoView(item);
                EventPump.DoEvents();
            }

            foreach (var item in e.RemovedItems)
            {
                viewModel.RemoveSelectionCommand.Execute(item);
            }

            // The details panel shows the primary selected item's presentation; it is null when
            // nothing is selected or the item is not a BookItem.
            bookInformation.Book = (bookList.SelectedItem as BookItem)?.BookPresentation;
        }

        // This method is used dynamically
        // ReSharper disable once UnusedMember.Local
        private void InfoButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // Selects the row that owns the clicked button first, so FileInfoCommand acts on that
            // book rather than on the earlier selection.
            object bookInfo = ((ListViewItem)bookList.ContainerFromElement((Button)sender)).Content;
            bookList.SelectedItem = bookInfo;
            viewModel.FileInfoCommand.Execute(null);
        }

        // This method is used dynamically
        // ReSharper disable once UnusedMember.Local
        private void ColumnSizeChangedHandler(object sender, SizeChangedEventArgs e)
        {
            // The last column takes the width the others leave: a 600-wide list with columns of
            // 150 and 200 gives the last one 250, and if the others exceed the list width it gets
            // 0. Assumes a GridView with at least one column.
            GridViewColumnCollection columns = (bookList.View as GridView).Columns;
            double otherColumnsActualWidth = bookList.ActualWidth;

            for (int i = 0; i < columns.Count - 1; i++)
            {
                otherColumnsActualWidth -= columns[i].ActualWidth;
            }

            columns[columns.Count - 1].Width = Math.Max(otherColumnsActualWidth, 0);
        }

        // This method is used dynamically
        // ReSharper disable once UnusedMember.Local
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            var header = e.OriginalSource as GridViewColumnHeader;

            // A click whose original source is not a header changes nothing.
            if (header != null)
                header.Tag = false;
        }

        // This method is used dynamically
        // ReSharper disable once UnusedMember.Local
        private void OnBookListSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var list = sender as ListView;
            if (list == null)
            {
                return;
            }

            var view = list.View as GridView;

            if (view == null)
            {
                return;
            }

            // Height-only changes never rescale the columns.
            if (!e.WidthChanged)
            {
                return;
            }

            ResizeListColumns(e.PreviousSize.Width, e.NewSize.Width);
        }

        private void OnStyleChanged(object sender, EventArgs eventArgs)
        {
            // Layout is updated first so the new style's ActualWidth is current before scrolling
            // and resizing.
            bookList.UpdateLayout();
            bookList.ScrollIntoView(bookList.SelectedItem);
            ResizeListColumns(oldBookListWidth, bookList.ActualWidth);
        }

        private void ResizeListColumns(double oldWidth, double newWidth)
        {
            var view = bookList.View as GridView;
            if (view == null)
            {
                return;
            }

            // A change smaller than double.Epsilon leaves the columns as they are.
            if (Math.Abs(newWidth - oldWidth) < double.Epsilon)
            {
                return;
            }

            // A zero old width would divide by zero, so that pass is skipped. Example: old 400,
            // new 600 gives a ratio of 1.5, so a 100-wide column becomes 150; an auto width (NaN)
            // stays NaN.
            if (Math.Abs(oldWidth) > double.Epsilon)
            {
                double ratio = newWidth / oldWidth;

                foreach (GridViewColumn column in view.Columns)
                {
                    column.Width *= ratio;
                }
                oldBookListWidth = newWidth;
            }
        }

        private void SetBookListRowAlternation()
        {
            //For stylization of ListView item row background
            Type t = typeof(ItemsControl);
            // Both members are found by reflection, and styling is skipped if either is missing.
            FieldInfo fi = t.GetField("AlternationIndexProperty", BindingFlags.Public | BindingFlags.Static);
            PropertyInfo pi = t.GetProperty("AlternationCount");

            if (fi == null || pi == null)
            {
                return;
            }

            var alternationIndexProperty = (DependencyProperty)fi.GetValue(null);
            // An AlternationCount of 2 gives rows the indices 0 and 1 in turn, which the two
            // triggers below map to the two resource colors.
            pi.SetValue(bookList, 2, null);

            Brush evenBrush = new SolidColorBrush((Color)FindResource("AlternationColorFirst"));
            Brush oddBrush = new SolidColorBrush((Color)FindResource("AlternationColorSecond"));

            var evenTrigger = new Trigger { Property = alternationIndexProperty, Value = 0 };
            evenTrigger.Setters.Add(new Setter(BackgroundProperty, evenBrush));
            var oddTrigger = new Trigger { Property = alternationIndexProperty, Value = 1 };
            oddTrigger.Setters.Add(new Setter(BackgroundProperty, oddBrush));

            // The triggers are added to the style resource itself, so every item using
            // ListViewItemStyle gets the alternating backgrounds.
            Style style = (Style)FindResource("ListViewItemStyle");
            style.Triggers.Add(evenTrigger);
            style.Triggers.Add(oddTrigger);
        }
    }
}
