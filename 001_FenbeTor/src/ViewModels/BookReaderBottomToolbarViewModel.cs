using System.ComponentModel;
using System.Windows.Input;
using Dalrifen.BookEngine;
using FenbeTor.Localization;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.ViewModels
{
    /// <summary>
    /// A view model for the book reader's bottom tool bar.
    /// </summary>
    internal sealed class BookReaderBottomToolbarViewModel : INotifyPropertyChanged
    {
        #region Constructors and Destructor

        /// <summary>
        /// Both references are stored as given, with no null check. The commands below dereference
        /// them only when they execute.
        /// </summary>
        public BookReaderBottomToolbarViewModel(BookReaderPresenter readerPresenter, IDialogs dialogs)
        {
            this.readerPresenter = readerPresenter;
            this.dialogs = dialogs;
        }

        #endregion Constructors and Destructor

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Public Properties

        /// <summary>
        /// The ScrollBarViewModel for the current book reader.
        /// </summary>
        public ScrollBarViewModel ScrollViewModel { private get; set; }

        /// <summary>
        /// Gets or sets the total number of pages for the book.
        /// </summary>
        public int TotalPages
        {
            get => totalPages;
            set
            {
                totalPages = value;
                // Rebuilt from the localized "page_separator" format, with the page count as
                // argument {0}. For example, 250 pages fills {0} with 250. It is set before the
                // notifications below so bound views read the new text.
                TotalPagesText = string.Format(Localizer.GetTranslation("page_separator"), totalPages);
                // Raise the property changed callback to notify everything that it is bound to
                this.RaisePropertyChanged("TotalPages");
                // TotalPagesText has a private setter that raises nothing, so setting TotalPages
                // is the only path that refreshes its binding.
                this.RaisePropertyChanged("TotalPagesText");
            }
        }

        public string TotalPagesText { get; private set; }

        /// <summary>
        /// Gets or sets the number of the page being viewed.
        /// </summary>
        public int CurrentPage
        {
            get => currentPage;
            set
            {
                currentPage = value;
                // Raise the property changed callback to notify everything that it is bound to
                this.RaisePropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// Gets the command to execute when switching to the next page.
        /// </summary>
        public ICommand NextPageCommand
        {
            get
            {
                // Each command is created on first access and cached, so every binding shares one
                // instance.
                if (nextPageCommand == null)
                {
                    // Moves forward by one LargeChange from the current scroll value. For example,
                    // Value 10 with LargeChange 2 sends 12. ScrollViewModel must be assigned
                    // before this runs, or execution throws a NullReferenceException. The sum is
                    // passed on without any clamping here.
                    nextPageCommand = new RelayCommand(
                        a =>
                        readerPresenter.ScrollChanged(ScrollViewModel.Value + ScrollViewModel.LargeChange));
                }

                return nextPageCommand;
            }
        }

        /// <summary>
        /// Gets the command to execute when switching to the previous page.
        /// </summary>
        public ICommand PreviousPageCommand
        {
            get
            {
                if (previousPageCommand == null)
                {
                    // Mirror of the next-page step. Value 10 with LargeChange 2 sends 8, and at
                    // Value 0 a negative value is passed on unchanged.
                    previousPageCommand = new RelayCommand(
                        a =>
                        readerPresenter.ScrollChanged(ScrollViewModel.Value - ScrollViewModel.LargeChange));
                }

                return previousPageCommand;
            }
        }

        /// <summary>
        /// Gets the command to execute when showing the file association dialog.
        /// </summary>
        public ICommand ShowSettingsCommand
        {
            get
            {
                if (showSettingsCommand == null)
                {
                    showSettingsCommand = new RelayCommand(a => dialogs.FileAssociationDialog());
                }

                return showSettingsCommand;
            }
        }

        /// <summary>
        /// Gets the command to execute when showing the About box.
        /// </summary>
        public ICommand ShowAboutDialogCommand
        {
            get
            {
                if (showAboutDialogCommand == null)
                {
                    showAboutDialogCommand = new RelayCommand(a => dialogs.AboutDialog());
                }

                return showAboutDialogCommand;
            }
        }

        public ICommand ChangeScrollCommand
        {
            get
            {
                if (changeScrollCommand == null)
                {
                    // The command parameter must be a boxed double. A null parameter, or a boxed
                    // int or other type, throws when it is unboxed.
                    changeScrollCommand = new RelayCommand(scroll => readerPresenter.ScrollChanged((double)scroll));
                }

                return changeScrollCommand;
            }
        }

        /// <summary>
        /// Gets or sets the user name to display in the bottom tool bar.
        /// </summary>
        public string AccountUserName
        {
            get => accountUserName;
            set
            {
                accountUserName = value;
                // Raise the property changed callback to notify everything that it is bound to
                this.RaisePropertyChanged("AccountUserName");
            }
        }

        /// <summary>
        /// Gets or sets the value for whether or not the user has activated a book to view.
        /// </summary>
        public bool IsActivated
        {
            get => isActivated;
            set
            {
                isActivated = value;
                // Raise the property changed callback to notify everything that is bound to this
                this.RaisePropertyChanged("IsActivated");
            }
        }

        /// <summary>
        /// Gets or sets the page progression direction for the page turn animation.
        /// </summary>
        public PageProgressionDirection PageProgressionDirection
        {
            get => pageProgressionDirection;
            set
            {
                pageProgressionDirection = value;
                this.RaisePropertyChanged(nameof(PageProgressionDirection));
            }
        }

        #endregion Public Properties

        #region Methods

        // Raise the property changed event
        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate first means an unsubscribe racing with the call can't null it
            // between the check and the invoke.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Methods

        #region Fields

        private readonly BookReaderPresenter readerPresenter;
        private readonly IDialogs dialogs;

        /// <summary>
        /// The total number of pages for the book.
        /// </summary>
        private int totalPages;

        /// <summary>
        /// The number of the page being viewed.
        /// </summary>
        private int currentPage;

        // RelayCommand variables //

        private RelayCommand nextPageCommand;
        private RelayCommand previousPageCommand;
        private RelayCommand showSettingsCommand;
        private RelayCommand showAboutDialogCommand;
        private RelayCommand changeScrollCommand;

        private string accountUserName;

        private bool isActivated;

        private Dalrifen.BookEngine.PageProgressionDirection pageProgressionDirection;

        #endregion Fields
    }
}
