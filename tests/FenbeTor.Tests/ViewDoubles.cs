/*
 * Test doubles for the user interface and the settings. Views stands in for the main window and
 * all of its views and dialogs. It records what the presenters show in public lists and fields,
 * and answers prompts from queues and flags that a test sets beforehand. Every view accessor on
 * IMainWindow returns the same object, so one instance captures all output. Dialog, splash,
 * shutdown and progress events are appended to the one Messages list in call order. Configuration
 * holds the per-user settings in memory with defaults, and Defaults supplies fallback metadata for
 * books.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using Dalrifen.BookEngine;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Books;
using FenbeTor.Presentation.Interfaces;
using IBookThumbnail = FenbeTor.Presentation.Interfaces.IBookThumbnail;

namespace FenbeTor.Tests
{
    /// <summary>
    /// The views the program's main window hands the presenters, reduced to what a test reads and
    /// answers: every view of IMainWindow and the dialogs in one object.
    /// </summary>
    internal class Views : IMainWindow, ILibraryView, ITOCView, IBookmarkListView, ISearchView, IDialogs,
        IWebStoreView, IActivationView, ICloudServiceView, IBookReaderView, IScrollable, ISurface
    {
        /// <summary>
        /// An unmanaged 64 x 64 buffer with four bytes per pixel, matching PixelLayout.Bgra, that
        /// CheckOut hands to the renderer.
        /// </summary>
        private IntPtr buffer = Marshal.AllocHGlobal(64 * 64 * 4);

        // What the presenters showed.
        public readonly List<BookPresentation> Books = new List<BookPresentation>();
        /// <summary>
        /// Selection is kept in the order SelectBook was called.
        /// </summary>
        public readonly List<BookPresentation> Selected = new List<BookPresentation>();
        public readonly List<BookmarkPresentation> Bookmarks = new List<BookmarkPresentation>();
        public readonly List<SearchResult> Results = new List<SearchResult>();
        /// <summary>
        /// One ordered log of mixed entries: strings such as "splash" and "shutdown",
        /// MessageDialogs values, engine Errors, URLs and progress-dialog types. Tests check both
        /// that an entry is present and its position.
        /// </summary>
        public readonly List<object> Messages = new List<object>();
        public TOCNodePresentation Contents;
        public ApplicationViewType ViewType;
        public string BookTitle, BookAuthor, AccountUserName;
        public int Page, PageCount;
        public bool IsActivated, BookmarkOnPage;
        public double SearchProgress, ScrollValue, ScrollMax;
        public uint PaintedPixel;

        // What the user answers.
        public readonly Queue<string[]> FilesToOpen = new Queue<string[]>();
        public readonly Queue<string> Passwords = new Queue<string>();
        public readonly Queue<string> BookmarkNotes = new Queue<string>();
        /// <summary>
        /// By default both the privacy policy and last-read sync are accepted.
        /// </summary>
        public bool AcceptPrivacyPolicy = true, AcceptLastReadSync = true;

        /// <summary>
        /// Every view accessor returns this same object, so all presenters write into one place.
        /// </summary>
        public ILibraryView LibraryView { get { return this; } }
        public ITOCView TOCView { get { return this; } }
        public IBookmarkListView BookmarkListView { get { return this; } }
        public ISearchView SearchView { get { return this; } }
        public IDialogs Dialogs { get { return this; } }
        public IWebStoreView WebStoreView { get { return this; } }
        public IActivationView ActivationView { get { return this; } }
        public ICloudServiceView CloudServiceView { get { return this; } }
        /// <summary>
        /// The setter discards the value.
        /// </summary>
        public bool DragAndDropEnabled { set { } }
        public LibraryViewType LibraryViewType { get; set; }
        string IMainWindow.BookTitle { set { BookTitle = value; } }
        string IMainWindow.BookAuthor { set { BookAuthor = value; } }
        public void ActivateWindow() { }
        public void Shutdown() { Messages.Add("shutdown"); }
        public void SetViewType(ApplicationViewType viewType, object parameter) { ViewType = viewType; }

        // ILibraryView
        public BookSortProperty SortProperty { get; set; }
        /// <summary>
        /// Returns a ListItem that wraps the book, so RemoveBook can cast it back and remove the
        /// same presentation. A thumbnail from anywhere else fails that cast.
        /// </summary>
        public IBookThumbnail InsertBook(int index, BookPresentation book) { Books.Insert(index, book); return new ListItem(book); }
        public void RemoveBook(IBookThumbnail book) { Books.Remove(((ListItem)book).Book); }
        public void ClearBooks() { Books.Clear(); }
        public void SelectBook(BookPresentation book) { Selected.Add(book); }
        public void UnselectBook(BookPresentation book) { Selected.Remove(book); }

        // ITOCView
        public void Reset(TOCNodePresentation rootPresentation) { Contents = rootPresentation; }

        // IBookmarkListView
        bool IBookmarkListView.IsBookmarkPresentOnPage { set { BookmarkOnPage = value; } }
        public void Clear() { Bookmarks.Clear(); }
        public void AddBookmark(BookmarkPresentation bookmark, int index) { Bookmarks.Insert(index, bookmark); }
        /// <summary>
        /// An update is only logged; the Bookmarks list is left unchanged.
        /// </summary>
        public void UpdateBookmark(BookmarkPresentation bookmark) { Messages.Add("bookmark updated"); }
        public void RemoveBookmark(BookmarkPresentation bookmark) { Bookmarks.Remove(bookmark); }

        // ISearchView
        public void Reset() { Results.Clear(); }
        public void ClearResults() { Results.Clear(); }
        public void AddSearchResult(SearchResult result, int index) { Results.Insert(index, result); }
        public void ReportSearchProgress(double progress) { SearchProgress = progress; }
        public void SelectResult(int index) { }

        // IDialogs
        public bool? MessageDialog(MessageDialogs type) { Messages.Add(type); return true; }
        /// <summary>
        /// Only the Errors value is logged; the title and the warning flag are dropped.
        /// </summary>
        public void EngineErrorDialog(EngineDialogTitles title, Errors error, bool warning = false) { Messages.Add(error); }
        public string[] OpenFile() { return FilesToOpen.Count > 0 ? FilesToOpen.Dequeue() : null; }
        /// <summary>
        /// The URL prompt draws from the same FilesToOpen queue as the file dialog.
        /// </summary>
        public string[] PromptUrl() { return OpenFile(); }
        /// <summary>
        /// Copies the next queued password into a SecureString one character at a time, or returns
        /// null when none is queued.
        /// </summary>
        public SecureString PromptPassword()
        {
            if (Passwords.Count == 0)
            {
                return null;
            }
            var password = new SecureString();
            foreach (char c in Passwords.Dequeue())
            {
                password.AppendChar(c);
            }
            return password;
        }
        /// <summary>
        /// The wait dialog logs its ProgressDialogs value on Show, and "closed " plus that value on
        /// Close.
        /// </summary>
        public IProgressDialog GetWaitDialog(ProgressDialogs type) { return new ProgressDialog(this, type); }
        /// <summary>
        /// The download dialog logs "download" on Show, which the store tests look for.
        /// </summary>
        public IProgressDialog GetDownloadDialog() { return new ProgressDialog(this, "download"); }
        public IBookPropertiesDialog GetBookPropertiesDialog() { return new PropertiesDialog(this); }
        /// <summary>
        /// Every requested URL is allowed.
        /// </summary>
        public bool GetUrlRequestedDialog(string url) { return true; }
        public void OpenUrl(string url, bool tryOpenInExternal) { Messages.Add(url); }
        public void ShowSplash(int duration = 0) { Messages.Add("splash"); }
        public void CloseSplash() { }
        public void AboutDialog() { }
        /// <summary>
        /// The prompt is logged before the answer is given, so a declined policy still leaves
        /// "privacy policy" in Messages.
        /// </summary>
        public bool PrivacyPolicyDialog() { Messages.Add("privacy policy"); return AcceptPrivacyPolicy; }
        public string BookmarkDialog(bool createMode, int pageNumber, string excerpt, string notes = null)
        {
            return BookmarkNotes.Count > 0 ? BookmarkNotes.Dequeue() : null;
        }
        public Color ColorPickerDialog(Color current) { return current; }
        public void FileAssociationDialog() { }
        /// <summary>
        /// Joining an account is always declined.
        /// </summary>
        public bool AskForAccountJoining() { return false; }
        public bool LastReadSyncDialog() { Messages.Add("last read sync"); return AcceptLastReadSync; }

        // IWebStoreView
        public bool CanGoBack { get { return false; } }
        public void GoBack() { }
        public void Stop() { }

        // IActivationView
        string IActivationView.AccountUserName { set { AccountUserName = value; } }
        bool IActivationView.IsActivated { set { IsActivated = value; } }
        public void Focus() { Messages.Add("activation view"); }
        /// <summary>
        /// VendorList stays null until this is called, and the tests wait on exactly that.
        /// </summary>
        public void SetVendorIdList(IList<FenbeTor.Logic.VendorInfo> list) { VendorList = list; }
        public IList<FenbeTor.Logic.VendorInfo> VendorList;

        // ICloudServiceView
        public CloudSyncState SyncState { get; set; }
        public DateTime LastSyncDate { get; set; }

        // IBookReaderView and its scroll bar
        public IScrollable Scroll { get { return this; } }
        public ISurface Surface { get { return this; } }
        int IBookReaderView.PageCount { set { PageCount = value; } }
        int IBookReaderView.Page { set { Page = value; } }
        public FitTypes Fit { get; set; }
        public double BookFontSize { get; set; }
        public CursorType CursorType { get; set; }
        public PageProgressionDirection PageProgressionDirection { get; set; }
        public bool Enabled { get; set; }
        public bool InProgress { get { return false; } }
        /// <summary>
        /// Only the maximum and the current value are kept; the minimum and the extent are ignored.
        /// </summary>
        public void SetScroll(double min, double max, double value, double extent) { ScrollMax = max; ScrollValue = value; }

        // ISurface: a 64 x 64 buffer the renderer paints into.
        public PixelLayout PixelLayout { get { return PixelLayout.Bgra; } }
        public int Width { get { return 64; } }
        public int Height { get { return 64; } }
        /// <summary>
        /// The requested rectangle is ignored, and the whole buffer is handed out every time.
        /// </summary>
        public IntPtr CheckOut(int leftPoint, int topPoint, int rightPoint, int bottomPoint, out int stride)
        {
            stride = 64;
            return buffer;
        }
        /// <summary>
        /// Reads the first four bytes, the top-left pixel, so a test can see what the renderer
        /// painted there.
        /// </summary>
        public void CheckIn(IntPtr checkedOut) { PaintedPixel = (uint)Marshal.ReadInt32(checkedOut); }

        /// <summary>
        /// Keeps the presentation so that RemoveBook can map a thumbnail back to it. The author,
        /// title and thumbnail setters are ignored.
        /// </summary>
        private class ListItem : IBookThumbnail
        {
            public readonly BookPresentation Book;
            public ListItem(BookPresentation book) { Book = book; }
            public string Author { set { } }
            public string Title { set { } }
            public Bitmap Thumbnail { set { } }
        }

        /// <summary>
        /// Logs its type when shown and "closed " plus the type when closed. It never reports
        /// cancellation.
        /// </summary>
        private class ProgressDialog : IProgressDialog
        {
            private readonly Views views;
            private readonly object type;
            public ProgressDialog(Views views, object type) { this.views = views; this.type = type; }
            public bool Canceled { get { return false; } }
            public void Show() { views.Messages.Add(type); }
            public void Progress(int value = -1) { }
            public void Close() { views.Messages.Add("closed " + type); }
        }

        /// <summary>
        /// Logs title, author and format as labelled strings, and "properties" when shown. All
        /// other fields are dropped.
        /// </summary>
        private class PropertiesDialog : IBookPropertiesDialog
        {
            private readonly Views views;
            public PropertiesDialog(Views views) { this.views = views; }
            public string Title { set { views.Messages.Add("title: " + value); } }
            public string Author { set { views.Messages.Add("author: " + value); } }
            public string Description { set { } }
            public string Publisher { set { } }
            public string CreationDate { set { } }
            public string Language { set { } }
            public DateTime? LastReadDate { set { } }
            public string Format { set { views.Messages.Add("format: " + value); } }
            public string Url { set { } }
            public void ShowDialog() { views.Messages.Add("properties"); }
        }
    }

    /// <summary>
    /// The settings the program keeps per user, held in memory.
    /// </summary>
    internal class Configuration : IAppConfiguration
    {
        /// <summary>
        /// The colours are stored as ARGB integers, white for the background and yellow for
        /// highlights.
        /// </summary>
        public int BackgroundColor { get; set; } = Color.White.ToArgb();
        public int HighlightColor { get; set; } = Color.Yellow.ToArgb();
        public BookSortProperty BookSortProperty { get; set; }
        public LibraryViewType LibraryViewType { get; set; }
        public FitTypes BookFitType { get; set; } = FitTypes.Width;
        public double BookFontSize { get; set; } = 12;
        public int Margin { get; set; }
        public bool ShowLibraryPane { get; set; }
        public string BookStoreUrl { get; set; }
        public DateTime LastSyncDate { get; set; }
        /// <summary>
        /// WarningMessage by default; the log tests set InfoMessage or ErrorMessage.
        /// </summary>
        public string MaxLogSeverity { get; set; } = "WarningMessage";
        public bool EulaAccepted { get; set; }
        /// <summary>
        /// Always false, so the vendor list is requested from VendorIdListUrl rather than fixed to
        /// a single vendor.
        /// </summary>
        public bool UseSingleVendor { get { return false; } }
        public string VendorIdListUrl { get; set; }
    }

    /// <summary>
    /// Fallback metadata for books that carry none. Each read of Thumbnail creates a new 4 x 4
    /// bitmap.
    /// </summary>
    internal class Defaults : IDefaults
    {
        public Bitmap Thumbnail { get { return new Bitmap(4, 4); } }
        public string Author { get { return "Unknown author"; } }
        public string Title { get { return "Untitled"; } }
    }
}
