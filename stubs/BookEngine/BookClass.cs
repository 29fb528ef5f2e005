// Stands in for the native book engine: an opened PDF or EPUB book with its bookmarks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Opening is synchronous: the book's events are raised inside OpenStandalone,
    /// OpenFromLibrary and ProvidePassword. Bookmark events are raised inside the calls that add,
    /// delete or load bookmarks, and the same Bookmark object serves every call.
    /// </summary>
    public class BookClass : IBook, Book, _IBookEvents_Event, IDisposable
    {
        /// <summary>
        /// The subfolder of the library folder that keeps each entry's bookmarks as KEY.xml.
        /// </summary>
        internal const string BookmarksFolder = "Bookmarks";

        private readonly List<BookmarkItem> bookmarks = new List<BookmarkItem>();
        private LibraryEntry description;
        private BookTypes type;
        private BookErrorClass error;

        public event _IBookEvents_OnOpenReportEventHandler OnOpenReport;
        public event _IBookEvents_OnPasswordRequestEventHandler OnPasswordRequest;
        public event _IBookEvents_OnReportErrorEventHandler OnReportError;
        public event _IBookEvents_OnBookmarkAddedEventHandler OnBookmarkAdded;
        public event _IBookEvents_OnBookmarkRemovingEventHandler OnBookmarkRemoving;

        /// <summary>
        /// Opening finishes inside its call, so there is no progress to tell.
        /// </summary>
        public event _IBookEvents_OnProgressNotificationEventHandler OnProgressNotification
        {
            add { }
            remove { }
        }

        public bool Opened { get; private set; }

        /// <summary>
        /// True while an encrypted PDF waits for its password.
        /// </summary>
        public bool Protected { get; private set; }

        /// <summary>
        /// The error of the last open or password; NO_ERRORS when it went well. Disposing it
        /// leaves the book as it is.
        /// </summary>
        public BookError Error
        {
            get { return this.error ?? new BookErrorClass(Errors.NO_ERRORS, ErrorSeverity.Message); }
        }

        public BookDescription Description
        {
            get { return this.description; }
        }

        public TOCNode TOCRoot
        {
            get { return Opened ? Content.TOCRoot : null; }
        }

        public PageProgressionDirection ProgressionDirection
        {
            get { return Opened ? Content.Direction : PageProgressionDirection.NotSpecified; }
        }

        /// <summary>
        /// The opened book's text and pages; renderers and searchers keep working on it after the
        /// book is closed.
        /// </summary>
        internal BookContent Content { get; private set; }

        internal IList<BookmarkItem> Bookmarks
        {
            get { return this.bookmarks; }
        }

        /// <summary>
        /// Opens a file that need not be in the library; its description is a new one.
        /// </summary>
        public void OpenStandalone(string path, BookTypes typeOfBook)
        {
            Close();
            this.description = LibraryEntry.ForFile(path);
            this.type = typeOfBook != BookTypes.None ? typeOfBook : BookContent.TypeOfFile(this.description.Path);
            Open(null);
        }

        /// <summary>
        /// Opens a library entry's file; the entry's LastOpenDate is set when it opens.
        /// </summary>
        public void OpenFromLibrary(BookDescription descr)
        {
            Close();
            this.description = (LibraryEntry)descr;
            this.type = descr.Type != BookTypes.None ? descr.Type : BookContent.TypeOfFile(this.description.Path);
            Open(null);
        }

        /// <summary>
        /// Reopens a protected book with the Unicode password the pointer points to. A wrong one
        /// reports PDF_STD_SECURITY_PASSWORD (as a warning) and leaves the book protected.
        /// </summary>
        public void ProvidePassword(IntPtr password)
        {
            if (!Protected)
                return;
            Open(password == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(password));
        }

        /// <summary>
        /// A PdfRendererClass or an EpubRendererClass at the first page; null while not open.
        /// </summary>
        public BaseRenderer CreateRenderer()
        {
            if (!Opened)
                return null;
            if (this.type == BookTypes.Pdf)
                return new PdfRendererClass(this);
            return new EpubRendererClass(this);
        }

        public Searcher CreateSearcher()
        {
            if (!Opened)
                return null;
            return new SearcherClass(Content);
        }

        /// <summary>
        /// Replaces the bookmarks with the stored ones: OnBookmarkRemoving for each current one,
        /// then OnBookmarkAdded for each stored one.
        /// </summary>
        public void LoadBookmarks()
        {
            RequireOpened();
            while (this.bookmarks.Count > 0)
                DeleteBookmark(this.bookmarks.Count - 1);

            string file = this.description.DataFile(BookmarksFolder, ".xml");
            if (!File.Exists(file))
                return;
            foreach (var element in XDocument.Load(file).Root.Elements("Bookmark"))
            {
                var bookmark = new BookmarkItem(Content, (int)element.Attribute("Offset"), (int)element.Attribute("Length"), (string)element.Attribute("Text"));
                bookmark.Note = (string)element.Attribute("Note");
                this.bookmarks.Add(bookmark);
                RaiseBookmarkAdded(bookmark, this.bookmarks.Count - 1);
            }
        }

        public void SaveBookmarks()
        {
            RequireOpened();
            new XDocument(new XElement("Bookmarks", this.bookmarks.Select(b => new XElement("Bookmark",
                new XAttribute("Offset", b.Offset),
                new XAttribute("Length", b.Length),
                new XAttribute("Text", b.Text),
                new XAttribute("Note", b.Note)))))
                .Save(this.description.DataFile(BookmarksFolder, ".xml"));
        }

        /// <summary>
        /// A highlight of a non-empty selection, else a bookmark on the renderer's current page.
        /// Returns the new bookmark's index in the book's list, where OnBookmarkAdded (raised
        /// inside this call) put it.
        /// </summary>
        public int AddBookmark(BaseRenderer renderer, Selection Selection = null)
        {
            var selection = Selection as TextSelection;
            if (selection != null && !selection.IsEmpty)
                return Add(new BookmarkItem(Content, selection.Offset, selection.Length, selection.Text));
            return AddBookmarkByPosition(renderer, RendererOf(renderer).CurrentPage);
        }

        /// <summary>
        /// A bookmark at a page position (the renderer's Scroll scale).
        /// </summary>
        public int AddBookmarkByPosition(BaseRenderer renderer, double pagePosition)
        {
            RendererOf(renderer);
            int page = Math.Max(0, Math.Min((int)pagePosition, Content.PageCount - 1));
            int offset = Content.PageStart(page) + (int)((pagePosition - page) * Content.PageLength(page));
            string text = Content.TextAt(offset, 80).Trim().Split('\n')[0];
            return Add(new BookmarkItem(Content, offset, 0, text));
        }

        /// <summary>
        /// Raises OnBookmarkRemoving while the bookmark is still in the list, then removes it;
        /// later bookmarks move down by one.
        /// </summary>
        public void DeleteBookmark(int index)
        {
            var bookmark = this.bookmarks[index];
            var handler = OnBookmarkRemoving;
            if (handler != null)
                handler(this, bookmark);
            this.bookmarks.Remove(bookmark);
        }

        public Bookmark GetBookmark(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Closes the book; its renderers keep the pages they show.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        private void Close()
        {
            Opened = false;
            Protected = false;
            this.error = null;
            this.bookmarks.Clear();
        }

        private void Open(string password)
        {
            Errors code;
            var content = BookContent.Open(this.description.Path, this.type, password, out code);
            if (content == null && code == Errors.PDF_STD_SECURITY_PASSWORD && password == null)
            {
                Protected = true;
                this.error = null;
                var passwordHandler = OnPasswordRequest;
                if (passwordHandler != null)
                    passwordHandler(this);
                return;
            }
            if (content == null)
            {
                bool wrongPassword = code == Errors.PDF_STD_SECURITY_PASSWORD;
                this.error = new BookErrorClass(code, wrongPassword ? ErrorSeverity.Warning : ErrorSeverity.Error, this.description.Path);
                var errorHandler = OnReportError;
                if (errorHandler != null)
                    errorHandler(this, code);
                if (!wrongPassword)
                    RaiseOpenReport(BookLoadState.Failed);
                return;
            }

            Content = content;
            Opened = true;
            Protected = false;
            this.error = null;
            FillDescription();
            if (this.description.Library != null)
                this.description.LastOpenDate = DateTime.Now;
            RaiseOpenReport(BookLoadState.Succeeded);
        }

        /// <summary>
        /// Gives the description what the book says of itself where it has nothing yet.
        /// </summary>
        private void FillDescription()
        {
            if (this.description.Title.Length == 0)
                this.description.Title = Content.Title;
            if (this.description.Author.Length == 0)
                this.description.Author = Content.Author;
            if (this.description.Description.Length == 0)
                this.description.Description = Content.Description;
            if (this.description.Publisher.Length == 0)
                this.description.Publisher = Content.Publisher;
            if (this.description.Language.Length == 0)
                this.description.Language = Content.Language;
            if (this.description.CreationDate.Length == 0)
                this.description.CreationDate = Content.CreationDate;
            this.description.Type = this.type;
        }

        /// <summary>
        /// Inserts before the first bookmark that starts later in the book.
        /// </summary>
        private int Add(BookmarkItem bookmark)
        {
            int index = this.bookmarks.FindIndex(b => b.Offset > bookmark.Offset);
            if (index < 0)
                index = this.bookmarks.Count;
            this.bookmarks.Insert(index, bookmark);
            RaiseBookmarkAdded(bookmark, index);
            return index;
        }

        private void RaiseBookmarkAdded(BookmarkItem bookmark, int index)
        {
            var handler = OnBookmarkAdded;
            if (handler != null)
                handler(this, bookmark, index);
        }

        private void RaiseOpenReport(BookLoadState state)
        {
            var handler = OnOpenReport;
            if (handler != null)
                handler(this, state);
        }

        private BaseRendererClass RendererOf(BaseRenderer renderer)
        {
            RequireOpened();
            var ours = renderer as BaseRendererClass;
            if (ours == null || ours.Book != this)
                throw new ArgumentException("The renderer is not one of this book's.", "renderer");
            return ours;
        }

        private void RequireOpened()
        {
            if (!Opened)
                throw new InvalidOperationException("The book is not open.");
        }
    }
}
