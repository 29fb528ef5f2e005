using System.ComponentModel;
using System.Windows.Input;
using FenbeTor.Presentation;
using FenbeTor.Views;

namespace FenbeTor.ViewModels
{
    /// <summary>
    /// A view model for the Book Reader's tool bar.
    /// </summary>
    internal sealed class BookToolbarViewModel : INotifyPropertyChanged
    {
        #region Constructors and Destructor

        /// <summary>
        /// Both references are stored without a null check. The commands use them only at execute
        /// time.
        /// </summary>
        public BookToolbarViewModel(INavigationProvider navigationProvider, BookmarkListPresenter bookmarkPresenter)
        {
            this.navigationProvider = navigationProvider;
            this.bookmarkPresenter = bookmarkPresenter;
        }

        #endregion Constructors and Destructor

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Public Properties

        /// <summary>
        /// Gets the command to add a bookmark.
        /// </summary>
        public ICommand AddBookmarkCommand
        {
            get
            {
                if (addBookmarkCommand == null)
                {
                    // The command parameter is ignored. The presenter alone decides what gets
                    // bookmarked.
                    addBookmarkCommand = new RelayCommand(a => { bookmarkPresenter.AddBookmark(); });
                }

                return addBookmarkCommand;
            }
        }

        /// <summary>
        /// Gets the command to remove a bookmark.
        /// </summary>
        public ICommand RemoveBookmarkCommand
        {
            get
            {
                if (removeBookmarkCommand == null)
                {
                    removeBookmarkCommand = new RelayCommand(a =>
                    {
                        // Only the bookmark for the current page is looked up. If that page has
                        // none, the command does nothing.
                        var bookmark = bookmarkPresenter.GetBookmarkForCurrentPage();
                        if (bookmark != null)
                        {
                            bookmarkPresenter.DeleteBookmark(bookmark);
                        }
                    });
                }

                return removeBookmarkCommand;
            }
        }

        /// <summary>
        /// Gets the command to go to the library view.
        /// </summary>
        public ICommand GotoLibViewCommand
        {
            get
            {
                if (gotoLibViewCommand == null)
                {
                    // Both execute and can-execute are forwarded to the navigation provider's
                    // command, so this button enables and disables with it. Null is always passed,
                    // whatever parameter the binding supplies.
                    gotoLibViewCommand = new RelayCommand(a => navigationProvider.GotoLibraryViewCommand.Execute(null),
                                                          a => navigationProvider.GotoLibraryViewCommand.CanExecute(null));
                }

                return gotoLibViewCommand;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not a bookmark is present in the current book.
        /// </summary>
        public bool IsBookmarkPresent
        {
            get => isBookmarkPresent;
            set
            {
                // The change is raised even when the value is unchanged.
                isBookmarkPresent = value;
                // Raise the property changed callback to notify everything that it is bound to
                RaisePropertyChanged("IsBookmarkPresent");
            }
        }

        /// <summary>
        /// Gets or sets the title of the toolbar.
        /// </summary>
        public string Title
        {
            get => title;
            set
            {
                title = value;
                // Raise the property changed callback to notify everything that it is bound to
                this.RaisePropertyChanged(nameof(Title));
            }
        }

        #endregion Public Properties

        #region Methods

        private void RaisePropertyChanged(string propertyName)
        {
            // Null-check the property changed event handler
            var handler = PropertyChanged;
            // Copying the delegate first means an unsubscribe racing with the call can't null it
            // between the check and the invoke.
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// A reference to this application's navigation provider.
        /// </summary>
        private readonly INavigationProvider navigationProvider;

        /// <summary>
        /// Gets a reference to this application's bookmark presenter.
        /// </summary>
        private readonly BookmarkListPresenter bookmarkPresenter;

        private string title;

        // All relay commands
        private RelayCommand addBookmarkCommand;
        private RelayCommand removeBookmarkCommand;
        private RelayCommand gotoLibViewCommand;

        private bool isBookmarkPresent;

        #endregion Fields
    }
}
