/*
 * Backs the library view. It implements ILibraryView so the LibraryPresenter can insert, remove
 * and clear BookItem wrappers in an ObservableCollection, which the UI reads through the default
 * ICollectionView in Books. Selection flows both ways: the add and remove selection commands
 * report a clicked BookItem's presentation to the presenter, and the presenter's SelectBook and
 * UnselectBook calls become SelectionChanged events carrying the matching item. The other commands
 * leave both execution and enablement to the presenter, and FilterType swaps the view's filter
 * predicate. Sort state lives in the toolbar view model, whose SortProperty changes are
 * re-announced here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenbeTor.Presentation;
using System.Windows.Data;
using System.Collections.ObjectModel;
using FenbeTor.Presentation.Books;
using FenbeTor.Presentation.Interfaces;
using System.Windows.Input;


namespace FenbeTor.ViewModels
{
    public sealed class LibraryViewModel : ILibraryView, INotifyPropertyChanged
    {            
        public event PropertyChangedEventHandler PropertyChanged;
        public event SelectionChangedHandler SelectionChanged;

        public LibraryViewModel(LibraryPresenter presenter)
        {
            this.presenter = presenter;
            // Filters set through FilterType apply to this default view, so every control bound to
            // the same collection sees the same filtering.
            booksView = CollectionViewSource.GetDefaultView(books);
        }

        public ICollectionView Books
        {
            get { return booksView; }
        }

        #region Public properties

        public BookSortProperty SortProperty
        {
            // Sort state is owned by the toolbar view model; ToolbarViewModel must be assigned
            // before this property is read or written, or the access throws
            // NullReferenceException.
            get { return ToolbarViewModel.SortProperty; }
            set { ToolbarViewModel.SortProperty = value; }
        }

        public LibraryViewType LibraryViewType
        {
            get 
            {
                return viewType;
            }
            set 
            { 
                // The field is stored before the presenter is told, and the notification is raised
                // on every set, including when the value does not change.
                viewType = value;
                presenter.UpdateViewType(value);
                RaisePropertyChanged("LibraryViewType");
            }
        }

        public ICommand ReadBookCommand
        {
            get
            {
                return readBookCommand ?? (readBookCommand = new RelayCommand(a => presenter.ReadSelectedBook(), a => presenter.CanReadSelectedBook()));
            }
        }

        public ICommand DeleteBookCommand
        {
            get
            {
                // Runs the same RemoveSelectedBooks as RemoveBookFromComputerCommand; the two
                // differ only in the presenter check that enables them.
                return deleteBookCommand ?? (deleteBookCommand = new RelayCommand(
                    a => presenter.RemoveSelectedBooks(),
                    a => presenter.CanDeleteSelectedBooks()));
            }
        }

        public ICommand RemoveBookFromComputerCommand
        {
            get
            {
                return removeBookFromComputerCommand ?? (removeBookFromComputerCommand = new RelayCommand(
                    a => presenter.RemoveSelectedBooks(),
                    a => presenter.CanRemoveSelectedBooksFromComputer()));
            }
        }

        public ICommand DownloadBookCommand
        {
            get
            {
                return downloadBookCommand ?? (downloadBookCommand = new RelayCommand(
                    a => presenter.DownloadSelectedBooks(),
                    a => presenter.CanDownloadSelectedBooks()));
            }
        }

        public ICommand FileInfoCommand
        {
            get
            {
                // Enabled only when exactly one book is selected; for example, two selected books
                // disable it.
                return fileInfoCommand ?? (fileInfoCommand = new RelayCommand(a => presenter.ShowBookProperties(), a => presenter.SelectedBooks.Count == 1));
            }
        }

        public ICommand AddSelectionCommand
        {
            get
            {
                return addSelectionCommand ?? (addSelectionCommand = new RelayCommand(
                    book =>
                    {
                        // The command parameter is expected to be the clicked BookItem; any other
                        // parameter, including null, is ignored.
                        if (book is BookItem)
                        {
                            presenter.SelectBook(((BookItem)book).BookPresentation);
                        }
                    },
                    a => true));
            }
        }

        public ICommand RemoveSelectionCommand
        {
            get
            {
                return removeSelectionCommand ?? (removeSelectionCommand = new RelayCommand(
                    book =>
                    {
                        if (book is BookItem)
                        {
                            presenter.UnselectBook(((BookItem)book).BookPresentation);
                        }
                    },
                    a => true));
            }
        }
        #endregion

        #region Internal Properties

        internal LibraryToolbarViewModel ToolbarViewModel
        {
            get { return toolbarViewModel; }
            set
            {
                toolbarViewModel = value;
                // Only SortProperty changes are relayed, so bindings on this view model's
                // SortProperty refresh when the toolbar changes the sort.
                toolbarViewModel.PropertyChanged += delegate(object sender, PropertyChangedEventArgs args)
                                                        {
                                                            if(args.PropertyName == "SortProperty")
                                                                RaisePropertyChanged(args.PropertyName);
                                                        };
            }
        }

        public FilterType FilterType
        {
            get
            {
                return currentFilter;
            }
            set
            {
                currentFilter = value;
                // The predicate is looked up by the new filter; a FilterType with no entry in
                // storageFilterDict throws KeyNotFoundException after currentFilter has already
                // been changed and before any notification.
                booksView.Filter = storageFilterDict[currentFilter];
                RaisePropertyChanged("FilterType");
            }
        }

        internal LibraryBottomToolbarViewModel LibraryBottomToolbarViewModel
        {
            get; set;
        }
        #endregion
        
        #region ILibraryView

        public IBookThumbnail InsertBook(int index, BookPresentation book)
        {
            // Wraps the presentation in a new BookItem at the given position and returns it as the
            // thumbnail, so the presenter can later pass the same object back to RemoveBook.
            var bookItem = new BookItem(book);

            books.Insert(index, bookItem);
            return bookItem;
        }

        public void RemoveBook(IBookThumbnail book)
        {
            // The cast assumes the thumbnail came from InsertBook; any other IBookThumbnail throws
            // InvalidCastException.
            var bookItem = (BookItem)book;
            books.Remove(bookItem);
        }

        public void ClearBooks()
        {
            books.Clear();
        }

        public void SelectBook(BookPresentation book)
        {
            // The added item comes from FindBook and is null when the presentation is not in the
            // collection; the removed slot is always null here.
            RaiseSelectionChanged(FindBook(book), null);
        }

        public void UnselectBook(BookPresentation book)
        {
            RaiseSelectionChanged(null, FindBook(book));
        }

        private BookItem FindBook(BookPresentation book)
        {
            // Linear search comparing presentations with ==; returns the first match, or null if
            // there is none.
            foreach (var bookItem in books)
            {
                if(bookItem.BookPresentation == book)
                {
                    return bookItem;
                }
            }
            return null;
        }

        #endregion

        #region Private members

        private void RaiseSelectionChanged(BookItem added, BookItem removed)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(new SelectionChangedArgs(added, removed));
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Property Filters

        /// <summary>
        /// Filter helpers. A null item, which is what the filter predicates pass when the object is
        /// not a BookItem, counts as neither cloud nor local, so it is hidden by Cloud and Local
        /// and shown only by All.
        /// </summary>
        static bool IsCloudBook(BookItem item)
        {
            if (item == null)
            {
                return false;
            }

            return item.BookPresentation.IsCloudBook;
        }

        static bool IsLocalBook(BookItem item)
        {
            if (item == null)
            {
                return false;
            }

            return !item.BookPresentation.IsCloudBook;
        }
        #endregion

        #region Private Data

        private readonly LibraryPresenter presenter;
        private RelayCommand readBookCommand;
        private RelayCommand fileInfoCommand;
        private RelayCommand deleteBookCommand;
        private RelayCommand addSelectionCommand;
        private RelayCommand removeSelectionCommand;
        private RelayCommand removeBookFromComputerCommand;
        private RelayCommand downloadBookCommand;

        private LibraryToolbarViewModel toolbarViewModel;
        private LibraryViewType viewType;

        private ObservableCollection<BookItem> books = new ObservableCollection<BookItem>();
        private ICollectionView booksView;

        private FilterType currentFilter;
        /// <summary>
        /// One predicate per filter; for example, FilterType.Local keeps a BookItem whose
        /// presentation has IsCloudBook false.
        /// </summary>
        private Dictionary<FilterType, Predicate<object>> storageFilterDict = new Dictionary<FilterType, Predicate<object>>
        {
            {FilterType.All, (o) => true},
            {FilterType.Cloud, o => IsCloudBook(o as BookItem) },
            {FilterType.Local, o => IsLocalBook(o as BookItem)}
        };
        #endregion
        #endregion
    }
}
