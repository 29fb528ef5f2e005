using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FenbeTor.Localization;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using FenbeTor.ViewModels;

namespace FenbeTor.Views
{
    /// <summary>
    /// The program's window. It builds the views and their view models, joins them to the
    /// application's presenters, and shows one of the library, the reader, the web store and the
    /// in-app browser at a time.
    /// </summary>
    public partial class MainWindow : Window, IMainWindow, INavigationProvider
    {
        private readonly FenbeTorApplication application;
        private readonly Dialogs.Dialogs dialogs;
        private readonly LibraryView libraryView;
        private readonly LibraryViewModel libraryViewModel;
        private readonly LibraryToolbarViewModel libraryToolbarViewModel;
        private readonly LibraryBottomToolbarViewModel libraryBottomToolbarViewModel;
        private readonly BookReader bookReader;
        private readonly BookReaderViewModel bookReaderViewModel;
        private readonly BookToolbarViewModel bookToolbarViewModel;
        private readonly InternalBrowserControl browserView;
        private readonly WebStoreView storeView;
        private readonly DispatcherTimer requestTimer;

        private LibraryViewType libraryViewType;
        private ApplicationViewType viewType;
        private ApplicationViewType previousViewType;
        private RelayCommand gotoLibraryViewCommand;
        private RelayCommand gotoStoreViewCommand;

        /// <summary>
        /// Everything is joined here, because setting the window as the application's view
        /// right after fills the library view at once.
        /// </summary>
        public MainWindow(FenbeTorApplication application)
        {
            this.InitializeComponent();
            this.application = application;
            this.Title = Localizer.GetTranslation("app_name");
            this.dialogs = new Dialogs.Dialogs(this, application);

            // Library view with its tool bars.
            this.libraryToolbarViewModel = new LibraryToolbarViewModel(application.LibraryPresenter, this);
            this.libraryBottomToolbarViewModel = new LibraryBottomToolbarViewModel(this.dialogs, application.Activation)
            {
                LibraryPresenter = application.Library
            };
            this.libraryViewModel = new LibraryViewModel(application.LibraryPresenter)
            {
                ToolbarViewModel = this.libraryToolbarViewModel,
                LibraryBottomToolbarViewModel = this.libraryBottomToolbarViewModel
            };
            this.libraryView = new LibraryView();
            this.libraryView.Init(this.libraryViewModel);

            // Reader with its tool bars and context menu; the view models must be set before the
            // reader's data context.
            this.bookReader = new BookReader();
            this.bookToolbarViewModel = new BookToolbarViewModel(this, application.BookmarkList);
            this.bookReaderViewModel = new BookReaderViewModel(application.BookReaderPresenter)
            {
                ToolbarViewModel = this.bookToolbarViewModel,
                BottomToolbarViewModel = new BookReaderBottomToolbarViewModel(application.BookReaderPresenter, this.dialogs),
                SideToolbarViewModel = new BookSideToolbarViewModel { RenderingSettings = this.bookReader.sideToolbar.renderingSettings },
                ContextMenuViewModel = new ContextMenuViewModel(application.BookmarkList, application.BookReaderPresenter, this.dialogs)
            };
            this.bookReader.sideToolbar.renderingSettings.BookReaderPresenter = application.BookReaderPresenter;
            this.bookReader.DataContext = this.bookReaderViewModel;
            application.BookReaderPresenter.BookReaderView = this.bookReaderViewModel;
            this.libraryBottomToolbarViewModel.PropertyChanged += this.OnActivationViewChanged;

            // Navigator pane beside the reader: contents, bookmarks and search.
            this.navigator.TOCTree = new TOCTree();
            this.navigator.BookmarkList.Presenter = application.BookmarkList;
            this.navigator.BookmarkList.BookToolbar = this.bookToolbarViewModel;
            this.navigator.SearchPanel.Presenter = application.SearchPresenter;

            this.browserView = new InternalBrowserControl(this);
            this.storeView = new WebStoreView(this, application.WebStore);

            // The engine's background work runs on the window's thread.
            this.requestTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            this.requestTimer.Tick += (sender, e) => this.application.ProcessRequests();
            this.requestTimer.Start();
        }

        #region IMainWindow

        public ILibraryView LibraryView
        {
            get { return this.libraryViewModel; }
        }

        public ITOCView TOCView
        {
            get { return this.navigator.TOCTree; }
        }

        public IBookmarkListView BookmarkListView
        {
            get { return this.navigator.BookmarkList; }
        }

        public ISearchView SearchView
        {
            get { return this.navigator.SearchPanel; }
        }

        public IDialogs Dialogs
        {
            get { return this.dialogs; }
        }

        public IWebStoreView WebStoreView
        {
            get { return this.storeView; }
        }

        public IActivationView ActivationView
        {
            get { return this.libraryBottomToolbarViewModel; }
        }

        public ICloudServiceView CloudServiceView
        {
            get { return this.libraryBottomToolbarViewModel; }
        }

        /// <summary>
        /// While enabled, book files dropped on the window are added to the library.
        /// </summary>
        public bool DragAndDropEnabled
        {
            set { this.AllowDrop = this.libraryView.AllowDrop = value; }
        }

        /// <summary>
        /// Read by the library tool bar; set by the tool bar and by the library presenter.
        /// </summary>
        public LibraryViewType LibraryViewType
        {
            get { return this.libraryViewType; }
            set
            {
                if (this.libraryViewType == value)
                {
                    return;
                }

                this.libraryViewType = value;
                this.libraryViewModel.LibraryViewType = value;
                this.libraryToolbarViewModel.ViewType = value;
            }
        }

        public string BookTitle
        {
            set { this.bookToolbarViewModel.Title = value; }
        }

        /// <summary>
        /// Shown with the title in the window caption; the presenter sets the title first.
        /// </summary>
        public string BookAuthor
        {
            set { this.Title = string.Format("{0} - {1}", this.bookToolbarViewModel.Title, value); }
        }

        /// <summary>
        /// At the first start this runs before App shows the window, so it shows it.
        /// </summary>
        public void ActivateWindow()
        {
            this.Show();
            if (this.WindowState == WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }
            this.Activate();
        }

        public void Shutdown()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// For the browser the parameter is the URL to open.
        /// </summary>
        public void SetViewType(ApplicationViewType viewType, object parameter)
        {
            if (viewType != this.viewType)
            {
                this.previousViewType = this.viewType;
                this.viewType = viewType;
            }

            if (viewType != ApplicationViewType.Book)
            {
                this.Title = Localizer.GetTranslation("app_name");
            }
            this.navigator.Visibility = viewType == ApplicationViewType.Book ? Visibility.Visible : Visibility.Collapsed;

            switch (viewType)
            {
                case ApplicationViewType.Library:
                    this.frame.Navigate(this.libraryView);
                    break;
                case ApplicationViewType.Book:
                    this.frame.Navigate(this.bookReader);
                    break;
                case ApplicationViewType.Store:
                    this.storeView.OpenHomePage();
                    this.frame.Navigate(this.storeView);
                    break;
                case ApplicationViewType.Browser:
                    this.browserView.Url = (string)parameter;
                    this.browserView.TryNavigateToCurrent();
                    this.frame.Navigate(this.browserView);
                    break;
            }
        }

        #endregion

        #region INavigationProvider

        public ICommand GotoLibraryViewCommand
        {
            get
            {
                return this.gotoLibraryViewCommand ??
                    (this.gotoLibraryViewCommand = new RelayCommand(a => this.application.GotoLibView()));
            }
        }

        /// <summary>
        /// Shows the view shown before the current one; the library when there is none.
        /// </summary>
        public void GoBack()
        {
            switch (this.previousViewType)
            {
                case ApplicationViewType.Book:
                    this.application.GotoBookView();
                    break;
                case ApplicationViewType.Store:
                    this.application.GotoStoreView();
                    break;
                default:
                    this.application.GotoLibView();
                    break;
            }
        }

        #endregion

        public ICommand GotoStoreViewCommand
        {
            get
            {
                return this.gotoStoreViewCommand ??
                    (this.gotoStoreViewCommand = new RelayCommand(a => this.application.GotoStoreView()));
            }
        }

        public void ProcessArguments(string[] arguments)
        {
            this.application.ProcessArguments(arguments);
        }

        protected override void OnClosed(EventArgs e)
        {
            this.requestTimer.Stop();
            this.application.Deinit();
            base.OnClosed(e);
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            this.application.LibraryPresenter.AddBooks(e.Data.GetData(DataFormats.FileDrop) as string[]);
        }

        /// <summary>
        /// The reader's bottom bar shows the account that the library's bottom bar is told of.
        /// </summary>
        private void OnActivationViewChanged(object sender, PropertyChangedEventArgs e)
        {
            var readerToolbar = this.bookReaderViewModel.BottomToolbarViewModel;
            if (e.PropertyName == "AccountUserName")
            {
                readerToolbar.AccountUserName = this.libraryBottomToolbarViewModel.AccountUserName;
            }
            else if (e.PropertyName == "IsActivated")
            {
                readerToolbar.IsActivated = this.libraryBottomToolbarViewModel.IsActivated;
            }
        }
    }
}
