/*
 * Starts the book engine (working folder, log files, COM initializer), then builds the library,
 * web store, reader, TOC, bookmark, search and activation presenters and subscribes to library and
 * activation events. ProcessArguments runs startup commands, demands EULA acceptance, loads the
 * application once and opens a book added from the command line. When the library reports a newly
 * opened book, the reader, TOC, search and bookmarks are wired to its renderer and the book view
 * is shown; a null new book frees them and returns to the library. View must be set before
 * ProcessArguments, since most steps use the main window.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Books;
using FenbeTor.Presentation.Books.Comparers;
using FenbeTor.Presentation.Interfaces;
using ILibrary = FenbeTor.Presentation.Interfaces.ILibrary;
using FenbeTor.Presentation.Startup;
using FenbeTor.Presentation.Extensions;

namespace FenbeTor.Presentation
{
    public class FenbeTorApplication : IApplication
    {
        /// <summary>
        /// Guards LoadApplication so the splash and library load happen only once.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Kept so Deinit can dispose it after all presenters have been released.
        /// </summary>
        private Initialize init;
        private IMainWindow mainWindow;
        private readonly LibraryPresenter libraryPresenter;
        private readonly WebStorePresenter webStorePresenter;
        private Engine engine;
        private readonly IAppConfiguration configuration;
        private readonly BookmarkListPresenter bookmarkList;
        private readonly SearchPresenter searchPresenter;
        /// <summary>
        /// Set while a book is open and null otherwise; CloseOpenedBook and GotoBookView depend on
        /// it.
        /// </summary>
        private Books.BookPresentation openedBook;

        public FenbeTorApplication(IAppConfiguration configuration)
        {
            this.configuration = configuration;
            
            // Runs before any presenter is created; a failure throws StartupException out of the
            // constructor.
            InitBookEngine();

            // Initialize library
            libraryPresenter = new LibraryPresenter(this) { LibraryPath = GetLibraryPath() };
            // Subscribe to notifications from libraryPresenter
            libraryPresenter.OpenedBookChanged += OnOpenedBookChanged;
            // Only switches views; the setup for a new book happens in OnOpenedBookChanged.
            libraryPresenter.BookOpened += OnBookOpened;
            libraryPresenter.SelectedBookChanged += OnSelectedBookChanged;

            // Initialize WebStore
            webStorePresenter = new WebStorePresenter(this, GetLibraryPath());

            // Initialize book renderer presenter
            BookReaderPresenter = new BookReaderPresenter { Configuration = configuration };

            TOC = new TOCNodePresentation();
            bookmarkList = new BookmarkListPresenter(this);
            searchPresenter = new SearchPresenter();

            // Create activation presenter
            var activation = new ActivationPresenter(this);
            activation.ActivationChanged += OnActivationChanged;
            Activation = activation;

            Logger.LogInfo(this, "FenbeTorApplication has been created");
        }

        /// <summary>
        /// Removed books are unselected before added ones are selected; this uses mainWindow, so
        /// View must already be set.
        /// </summary>
        private void OnSelectedBookChanged(IList<BookPresentation> addedBooks, IList<BookPresentation> removedBooks)
        {
            foreach (var book in removedBooks)
            {
                mainWindow.LibraryView.UnselectBook(book);
            }

            foreach (var book in addedBooks)
            {
                mainWindow.LibraryView.SelectBook(book);
            }
        }

        public IMainWindow View
        {
            get { return mainWindow; }
            // A new window triggers a library refresh and is passed on to the reader presenter.
            set
            {
                mainWindow = value;
                LibraryPresenter.Refresh();
                BookReaderPresenter.MainView = mainWindow;
            }
        }

        public ILibrary Library
        {
            get { return LibraryPresenter; }
        }

        public IDefaults Defaults { get; set; }
        public IAppConfiguration Configuration { get { return configuration; } }
        public IActivation Activation { get; private set; }
        public IWebStore WebStore { get { return webStorePresenter; } }

        public void ProcessArguments(string[] arguments)
        {
            var startup = new StartupCommandHandler(PrepareAppFolderInCommonApplicationData(), GetLibraryPath(), Configuration);
            startup.ShutdownNeeded += (sender, args) => mainWindow.Shutdown();

            // Stays null when no book is added and becomes empty when the added book should not be
            // opened; the final check skips opening in both cases.
            string pathToOpen = null;
            startup.BookAddingRequest += (sender, args) =>
                                         {
                                             // Loads the library before the added book is put into
                                             // it.
                                             LoadLibrary();
                                             var addedBook = LibraryPresenter.AddBook(args.BookPath, false);
                                             pathToOpen = args.ShouldOpen ? addedBook : string.Empty;
                                         };
            startup.BookOpeningRequest += (sender, args) =>
                                          {
                                              // Leave the code to open book to the OpenBook call below because here the
                                              // view is not yet ready
                                          };
            // Argument errors from startup processing are swallowed, so bad arguments still let
            // the application start.
            try
            {
                startup.Process(arguments);
            }
            catch (ArgumentException)
            {
            }
            catch (InvalidOperationException)
            {
            }

            // Declining throws EulaDeclinedException before anything is loaded; acceptance is
            // stored, so the dialog is not shown again.
            if (!Configuration.EulaAccepted)
            {
                if (!mainWindow.Dialogs.PrivacyPolicyDialog())
                {
                    throw new EulaDeclinedException();
                }
                
                Configuration.EulaAccepted = true;
            }
            LoadApplication();
            mainWindow.ActivateWindow();
            // The requested book is opened only after the library is loaded and the window is
            // active.
            if (!string.IsNullOrEmpty(pathToOpen))
            {
                LibraryPresenter.OpenBook(pathToOpen);
            }
        }

        public void Deinit()
        {
            // Releases search, then the reader, then the library, and disposes the engine
            // initializer last.
            FreeSearch();
            FreeBookReader();
            LibraryPresenter.Unload();
            ((IDisposable)init).Dispose();
        }

        public LibraryPresenter LibraryPresenter { get { return libraryPresenter; } }
        public BookReaderPresenter BookReaderPresenter { get; private set; }
        public BookmarkListPresenter BookmarkList { get { return bookmarkList; } }
        public SearchPresenter SearchPresenter { get { return searchPresenter; } }
        public TOCNodePresentation TOC { get; private set; }

        /// <summary>
        /// Leaving for the library or store views closes any open book; the browser view does not.
        /// </summary>
        public void GotoLibView()
        {
            View.DragAndDropEnabled = true;
            View.SetViewType(ApplicationViewType.Library, null);
            CloseOpenedBook();
        }

        public void GotoBookView()
        {
            View.DragAndDropEnabled = false;
            // Reads openedBook, so a book must already be open.
            View.BookTitle = openedBook.ShownTitle;
            View.BookAuthor = openedBook.ShownAuthor;
            View.SetViewType(ApplicationViewType.Book, null);
        }

        public void GotoStoreView()
        {
            View.DragAndDropEnabled = false;
            View.SetViewType(ApplicationViewType.Store, null);
            CloseOpenedBook();
        }

        public void GotoBrowserView(string url)
        {
            View.DragAndDropEnabled = false;
            View.SetViewType(ApplicationViewType.Browser, url);
        }

        public void LoadApplication()
        {
            if (isLoaded)
            {
                return;
            }
            
            View.Dialogs.ShowSplash(1500);
            
            LoadLibrary();
            GotoLibView();

            // Activation information is refreshed after the library view is shown and before the
            // splash closes.
            Activation.UpdateActivationInformation();
            View.Dialogs.CloseSplash();

            isLoaded = true;
        }

        public void LoadLibrary()
        {
            LibraryPresenter.Load();
        }

        /// <summary>
        /// Returns the Product of the entry assembly's first AssemblyProductAttribute, or an empty
        /// string when there is no entry assembly or no such attribute. Folder names, the log
        /// prefix and the engine's product field all use this value.
        /// </summary>
        public static string GetProductName()
        {
            var assembly = Assembly.GetEntryAssembly();
            var productAttrs = (assembly != null ? Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false) : null);
            if (productAttrs == null || productAttrs.Length <= 0)
                return String.Empty;
            var productAttr = productAttrs[0] as AssemblyProductAttribute;
            return productAttr.Product;
        }

        public void ProcessRequests()
        {
            // Needs the engine created by InitBookEngine.
            engine.DispatchBackgroundTasks();
        }

        private static string PrepareAppFolder(string parentFolder)
        {
            // With an empty product name, Path.Combine yields the parent folder itself;
            // CreateDirectory does nothing if the folder exists.
            string appFolder = Path.Combine(parentFolder, GetProductName());
            Directory.CreateDirectory(appFolder);
            return appFolder;
        }

        private static string PrepareAppFolderInDocuments()
        {
            var docFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return PrepareAppFolder(docFolder);
        }

        private static string PrepareAppFolderInCommonApplicationData()
        {
            var commonDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            return PrepareAppFolder(commonDataFolder);
        }

        private static string PrepareLogsFolder(string appFolder)
        {
            string logsFolder = Path.Combine(appFolder, "Logs");
            Directory.CreateDirectory(logsFolder);
            return logsFolder;
        }

        void OnOpenedBookChanged(BookPresentation bookOld, BookPresentation bookNew)
        {
            // A non-null new book is wired up; a null one tears down.
            if (bookNew != null)
            {
                openedBook = bookNew;
                var bookRenderer = openedBook.Renderer;
                BookReaderPresenter.SetBookRenderer(bookRenderer, false);

                try
                {
                    // Rendering is suspended during setup and resumed in finally even if a step
                    // throws.
                    bookRenderer.Renderer.Suspend();
                    BookReaderPresenter.UpdateView();
                    // TOC loading needs the book as a LocalBook; bookmarks and search check the
                    // type with as instead.
                    LocalBook localBook = (LocalBook) bookNew.Book;

                    LoadTOC(bookRenderer, localBook, mainWindow.TOCView);

                    // The view switches only after the renderer is set and the TOC is loaded.
                    GotoBookView();
                    PrepareSearch(bookNew);
                    LoadBookmarks(bookNew);
                }
                finally
                {
                    bookRenderer.Renderer.Resume();
                }
            }
            else
            {
                // openedBook is cleared before GotoLibView, so CloseOpenedBook inside it does not
                // ask the library to close the book again.
                FreeBookmarks();
                FreeSearch();
                openedBook = null;
                BookReaderPresenter.SetBookRenderer(null);
                GotoLibView();
            }
        }

        void OnBookOpened(BookBase book)
        {
            GotoBookView();
        }

        void OnActivationChanged(object sender, EventArgs args)
        {
            // Activation triggers a cloud sync of the library; deactivation lets the library
            // handle the loss.
            if (Activation.IsActivated)
            {
                LibraryPresenter.SyncWithCloud(true);
            }
            else
            {
                LibraryPresenter.ProcessDeactivation();
            }
        }

        private void LoadTOC(BookRendererPresentation renderer, LocalBook localBook, ITOCView tocView)
        {
            // The TOC is filled from the renderer and root before the view is attached and reset.
            TOC.Init(renderer.Renderer, localBook.TOCRoot);
            TOC.View = tocView;
            tocView.Reset(TOC);
        }

        private void LoadBookmarks(BookPresentation book)
        {
            var localBook = book.Book as LocalBook;
            if (localBook != null)
            {
                // Uses the renderer that OnOpenedBookChanged just handed to BookReaderPresenter.
                BookmarkList.Init(localBook, BookReaderPresenter.BookRenderer.Renderer, mainWindow.BookmarkListView);
            }
        }

        private void PrepareSearch(BookPresentation book)
        {
            var localBook = book.Book as LocalBook;
            if (localBook != null)
            {
                searchPresenter.Init(localBook, BookReaderPresenter.BookRenderer.Renderer, mainWindow.SearchView);
            }
        }

        private void FreeBookmarks()
        {
            BookmarkList.Deinit();
        }

        private void FreeSearch()
        {
            SearchPresenter.Deinit();
        }

        private void FreeBookReader()
        {
            BookReaderPresenter.Deinit();
        }

        /// <summary>
        /// The working folder and log output are set before the engine initializer runs.
        /// FileNotFoundException, AccessViolationException and COMException become StartupException
        /// with ComModuleAbsent, ComClassVersionWrong and ComNotRegistered; an Init call returning
        /// false becomes EngineInitFailed.
        /// </summary>
        private void InitBookEngine()
        {
            bool initialized = false;
            try
            {
                ConfigureWorkingDir();
                ConfigureLogOutput();

                init = new Initialize();
                init.BookTypes = BookTypes.All;
                init.Product = GetProductName();
                // Empty when there is no entry assembly.
                init.ClientVersion = Assembly.GetEntryAssembly() != null ? Assembly.GetEntryAssembly().GetName().Version.ToString() : string.Empty;
                init.ClientOS = "Windows";
                init.ClientLocale = "EN";
                init.LibraryPath = GetLibraryPath();
                initialized = init.Init();
                engine = new Engine();
            }
            catch (FileNotFoundException notFoundEx)
            {
                throw new StartupException("COM dll is absent! Cannot load Engine classes!", notFoundEx, StartupFailure.ComModuleAbsent);
            }
            catch (AccessViolationException vioEx)
            {
                throw new StartupException("COM dll has wrong binary code!", vioEx, StartupFailure.ComClassVersionWrong);
            }
            catch (COMException comEx)
            {
                throw new StartupException("COM dll is not registered!", comEx, StartupFailure.ComNotRegistered);
            }

            if (!initialized)
            {
                throw new StartupException("Book Engine library is failed to be initialized!", StartupFailure.EngineInitFailed);
            }
        }

        private void CloseOpenedBook()
        {
            // The library is asked to close a book only when one is open.
            if (openedBook != null)
            {
                LibraryPresenter.CloseLastOpenedBook();
            }
        }

        static string GetLibraryPath()
        {
            // Builds the product folder under Documents, adds "library" and creates both on every
            // call.
            var libPath = Path.Combine(PrepareAppFolderInDocuments(), "library");
            Directory.CreateDirectory(libPath);
            return libPath;
        }

        private void ConfigureLogOutput()
        {
            var logsFolder = PrepareLogsFolder(PrepareAppFolderInCommonApplicationData());
            try
            {
                var logFiles = Directory.GetFiles(logsFolder, "*.log");
                // Files are sorted newest first and those from index 4 on are deleted. With 6
                // logs, indices 4 and 5 go, leaving 4 plus the new one, 5 in total; with 4 logs
                // nothing is deleted. Failures on single files, or on listing the folder, are
                // ignored.
                if (logFiles.Length >= 5)
                {
                    Array.Sort(logFiles,
                               (one, two) => File.GetCreationTimeUtc(two).CompareTo(File.GetCreationTimeUtc(one)));
                    for (int logIdx = 4; logIdx < logFiles.Length; logIdx++)
                    {
                        try
                        {
                            File.Delete(logFiles[logIdx]);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (IOException)
            {
            }

            var logFilePrefix = GetProductName().Replace(' ', '-') + "-";
            // The name is the product name with spaces turned to hyphens, a hyphen, the local
            // start time as yyyy-MM-dd_HH-mm-ss and ".log".
            Logger.Init(configuration.MaxLogSeverity, Path.Combine(logsFolder, logFilePrefix) + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".log");
        }

        private void ConfigureWorkingDir()
        {
            try
            {
                var assembly = Assembly.GetEntryAssembly();
                // Falls back to the assembly holding this type when no entry assembly exists.
                if (assembly == null) assembly = Assembly.GetAssembly(GetType());
                // CodeBase is a URI; LocalPath turns it into a file path whose folder becomes the
                // current directory. Path errors are ignored, leaving the current directory
                // unchanged.
                var exeUri = new Uri(assembly.CodeBase);
                string exePath = exeUri.LocalPath;
                Directory.SetCurrentDirectory(Path.GetDirectoryName(exePath));
            }
            catch (ArgumentException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
        }
    }
}
