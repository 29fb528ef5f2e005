/*
 * Exposes the library toolbar's actions and settings to bindings, forwarding each one to either
 * the LibraryPresenter or the MainWindow supplied at construction. The three commands are built
 * lazily on first read, cached, and always executable. The view type is not stored here but read
 * from and written to the main window. The sort choice is pushed to the presenter and also kept
 * locally so the getter can return it. Changes are announced through INotifyPropertyChanged, with
 * the property name passed as a string.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using FenbeTor.Presentation;
using FenbeTor.Localization;
using FenbeTor.Views;

namespace FenbeTor.ViewModels
{
    internal sealed class LibraryToolbarViewModel : INotifyPropertyChanged
    {
        private readonly LibraryPresenter presenter;
        private readonly MainWindow mainWindow;

        public LibraryToolbarViewModel(LibraryPresenter presenter, MainWindow mainWindow)
        {
            this.presenter = presenter;
            this.mainWindow = mainWindow;
        }

        #region Public properties
        public ICommand GotoStoreViewCommand
        {
            get
            {
                return gotoStoreViewCommand ?? (gotoStoreViewCommand = new RelayCommand(a => mainWindow.GotoStoreViewCommand.Execute(null), a => true));
            }
        }

        public ICommand AddBookCommand
        {
            get
            {
                // The two add commands differ only in the flag passed to presenter.AddBook: false
                // here, true for the URL command.
                return addBookCommand ?? (addBookCommand = new RelayCommand(a => presenter.AddBook(false), a => true));
            }
        }

        public ICommand AddBookFromUrlCommand
        {
            get
            {
                return addBookFromUrlCommand ?? (addBookFromUrlCommand = new RelayCommand(a => presenter.AddBook(true), a => true));
            }
        }

        public LibraryViewType ViewType
        {
            get { return mainWindow.LibraryViewType; }
            set 
            { 
                mainWindow.LibraryViewType = value;
                // Notification is raised on every set, even when the value does not change.
                RaisePropertyChanged("ViewType");
            }
        }

        public BookSortProperty SortProperty
        {
            get { return sortProperty; }
            set 
            { 
                // The presenter re-sorts before the field changes, so if UpdateSort throws,
                // SortProperty keeps its old value and no notification is raised.
                presenter.UpdateSort(value);
                sortProperty = value;
                RaisePropertyChanged("SortProperty");
            }
        }

        public IDictionary<BookSortProperty, string> SortPropertyDictionary
        {
            get { return sortPropertyDictionary; }
        }
        #endregion
          
        #region Private members
        /// <summary>
        /// Maps each sort option to its display text; the translations are looked up once, when the
        /// class is initialized, not on each read.
        /// </summary>
        private static readonly Dictionary<BookSortProperty, string> sortPropertyDictionary = new Dictionary<BookSortProperty, string>
        {
            {BookSortProperty.Title, Localizer.GetTranslation("title")},
            {BookSortProperty.Author, Localizer.GetTranslation("author")},
            {BookSortProperty.AccessDate, Localizer.GetTranslation("recent")},            
        };
       
        #region Notify injector
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Private Data
        private RelayCommand addBookCommand;
        private RelayCommand addBookFromUrlCommand;
        private RelayCommand gotoStoreViewCommand;
        private BookSortProperty sortProperty;
        #endregion

        #endregion       
    }
}
