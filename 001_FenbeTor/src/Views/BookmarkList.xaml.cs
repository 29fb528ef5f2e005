/*
 * A bookmark or highlight list whose user actions go to a presenter, and which the presenter fills
 * through the IBookmarkListView methods. Items live in one observable collection bound to the list
 * box. Each add, update or removal scrolls to, focuses and selects an item, so keyboard commands
 * act on it straight away. Mouse, keyboard and context-menu commands resolve the clicked or
 * selected bookmark and pass it to Presenter, which must be set before any interaction. ItemsType
 * picks the message shown when the list is empty, through NoItemsMessageConverter.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using FenbeTor.Presentation.Extensions;
using FenbeTor.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using FenbeTor.Localization;

namespace FenbeTor.Views
{
    public partial class BookmarkList: UserControl, IBookmarkListView, INotifyPropertyChanged
    {
        private readonly ObservableCollection<BookmarkPresentation> bookmarks = new ObservableCollection<BookmarkPresentation>();
        private BookmarkType itemsType;

        public BookmarkList()
        {
            InitializeComponent();

            list.ItemsSource = bookmarks;
            // Binding to itself lets the XAML reach properties such as ItemsType.
            DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BookmarkListPresenter Presenter
        {
            get;
            set;
        }

        internal BookToolbarViewModel BookToolbar
        {
            private get;
            set;
        }

        /// <summary>
        /// Forwards to the toolbar view model, so BookToolbar must be assigned before this is set.
        /// </summary>
        public bool IsBookmarkPresentOnPage
        {
            set
            {
                BookToolbar.IsBookmarkPresent = value;
            }
        }

        internal Predicate<object> Filter
        {
            set
            {
                // Filters the list box's item view, not the collection, so hidden bookmarks stay
                // in bookmarks.
                list.Items.Filter = value;
            }
        }

        public BookmarkType ItemsType
        {
            get
            {
                return itemsType;
            }
            set
            {
                itemsType = value;
                RaisePropertyChanged("ItemsType");
            }
        }

        public void Clear()
        {
            bookmarks.Clear();
        }

        /// <summary>
        /// index must lie between 0 and the current count, as ObservableCollection.Insert requires.
        /// </summary>
        public void AddBookmark(BookmarkPresentation bookmark, int index)
        {
            bookmarks.Insert(index, bookmark);
            EnsureAccessibility(bookmark);
        }

        /// <summary>
        /// Removing and reinserting at the same index makes the collection raise remove and add
        /// events, so the list redraws the item. The bookmark must already be in the collection.
        /// </summary>
        public void UpdateBookmark(BookmarkPresentation bookmark)
        {
            int index = bookmarks.IndexOf(bookmark);
            bookmarks.Remove(bookmark);
            bookmarks.Insert(index, bookmark);
            EnsureAccessibility(bookmark);
        }

        public void RemoveBookmark(BookmarkPresentation bookmark)
        {
            // The neighbour is chosen before removal, while the bookmark's position is still
            // known, and it receives the selection afterwards.
            var nextBookmark = bookmarks.ChooseItemNeighbour(bookmark);
            bookmarks.Remove(bookmark);
            EnsureAccessibility(nextBookmark);
        }

        /// <summary>
        /// Scrolling, focusing and selecting together leave the item visible and ready for Enter or
        /// Delete.
        /// </summary>
        private void EnsureAccessibility(BookmarkPresentation bookmark)
        {
            list.ScrollIntoView(bookmark);
            list.Focus();
            list.SelectedItem = bookmark;
        }

        private void ListMouseClick(object sender, MouseButtonEventArgs e)
        {
            var container = sender as DependencyObject;
            if (container == null)
            {
                return;
            }

            // The sender is an item container. Clicks whose item is not a BookmarkPresentation are
            // ignored.
            var bookmark = list.ItemContainerGenerator.ItemFromContainer(container) as BookmarkPresentation;
            if (bookmark == null)
            {
                return;
            }

            Presenter.NavigateToBookmark(bookmark);
        }

        private void RightMouseClick(object sender, MouseButtonEventArgs e)
        {
            // Selecting first makes the menu's commands, which act on SelectedItem, target the
            // right-clicked item.
            var item = (ListBoxItem)sender;
            item.IsSelected = true;
            item.ContextMenu.IsOpen = true;
        }

        private void DeleteBookmarkItemClick(object sender, RoutedEventArgs e)
        {
            DeleteSelectedBookmark();
        }

        private void ListKeyDown(object sender, KeyEventArgs e)
        {
            // Enter navigates and Delete deletes the selected bookmark. Marking them handled stops
            // the list box from also processing those keys, and other keys pass through.
            switch (e.Key)
            {
                case Key.Return:
                    NavigateToSelectedBookmark();
                    e.Handled = true;
                    break;
                case Key.Delete:
                    DeleteSelectedBookmark();
                    e.Handled = true;
                    break;
            }
        }

        private void EditBookmarkItemClick(object sender, RoutedEventArgs e)
        {
            EditSelectedBookmark();
        }

        private void NavigateBookmarkItemClick(object sender, RoutedEventArgs e)
        {
            NavigateToSelectedBookmark();
        }

        private void NavigateToSelectedBookmark()
        {
            // SelectedIndex of -1 means nothing is selected, so the helpers below do nothing then.
            if (list.SelectedIndex != -1)
            {
                Presenter.NavigateToBookmark((BookmarkPresentation)list.SelectedItem);
            }
        }

        private void EditSelectedBookmark()
        {
            if (list.SelectedIndex != -1)
            {
                Presenter.EditBookmark((BookmarkPresentation)list.SelectedItem);
            }
        }

        private void DeleteSelectedBookmark()
        {
            if (list.SelectedIndex != -1)
            {
                Presenter.DeleteBookmark((BookmarkPresentation)list.SelectedItem);
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Turns ItemsType into the localized empty-list message: Bookmark gives "no_bookmarks" and any
    /// other type gives "no_highlights". It supports one-way binding only.
    /// </summary>
    internal class NoItemsMessageConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (BookmarkType)value == BookmarkType.Bookmark ? Localizer.GetTranslation("no_bookmarks") : Localizer.GetTranslation("no_highlights");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
