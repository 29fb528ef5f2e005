using Dalrifen.BookEngine;
using System;
using System.Collections.Generic;

namespace FenbeTor.Logic
{
    /// <summary>
    /// Facade around IPDL library
    /// </summary>
    public partial class Library
    {
        public delegate void BookDelegate(BookBase book);
        public delegate void BookReplaceDelegate(BookBase oldBook, BookBase newBook);

        private bool isLoaded = false;
        private const string AcsmExtension = ".acsm";

        private BookDelegate bookAdded;
        private BookDelegate bookRemoved;
        private BookReplaceDelegate bookReplaced;

        private readonly List<BookBase> books;
        private readonly Dalrifen.BookEngine.Library libraryInternal;
        private readonly Dictionary<BookDescription, BookBase> descrMap;

        public Library()
        {
            this.libraryInternal = new EngineClass().Library;
            this.descrMap = new Dictionary<BookDescription, BookBase>();
            this.books = new List<BookBase>();
        }

        public event BookDelegate BookAdded
        {
            add
            {
                BookDelegate bookDelegate;
                BookDelegate comparand = this.bookAdded;
				do
				{
					bookDelegate = comparand;
                    // Combine on a snapshot and CompareExchange retry until no other thread
                    // changed the field in between, so concurrent subscribers are never lost
                    // without taking a lock.
                    BookDelegate combined = (BookDelegate)System.Delegate.Combine(bookDelegate, value);
                    comparand = System.Threading.Interlocked.CompareExchange<BookDelegate>(ref this.bookAdded, combined, bookDelegate);
				}
				while (comparand != bookDelegate);
            }
            remove
            {
                BookDelegate bookDelegate;
                BookDelegate comparand = this.bookAdded;
				do
				{
					bookDelegate = comparand;
                    // Same lock-free retry as add; removing a handler that was never added leaves
                    // the list unchanged.
                    BookDelegate remaining = (BookDelegate)System.Delegate.Remove(bookDelegate, value);
                    comparand = System.Threading.Interlocked.CompareExchange<BookDelegate>(ref this.bookAdded, remaining, bookDelegate);
				}
				while (comparand != bookDelegate);
            }
        }

        public event BookDelegate BookRemoved
        {
            add
            {
                BookDelegate bookDelegate;
                BookDelegate comparand = this.bookRemoved;
				do
				{
					bookDelegate = comparand;
                    BookDelegate combined = (BookDelegate)System.Delegate.Combine(bookDelegate, value);
                    comparand = System.Threading.Interlocked.CompareExchange<BookDelegate>(ref this.bookRemoved, combined, bookDelegate);
				}
				while (comparand != bookDelegate);
            }
            remove
            {
                BookDelegate bookDelegate;
                BookDelegate comparand = this.bookRemoved;
				do
				{
					bookDelegate = comparand;
                    BookDelegate remaining = (BookDelegate)System.Delegate.Remove(bookDelegate, value);
                    comparand = System.Threading.Interlocked.CompareExchange<BookDelegate>(ref this.bookRemoved, remaining, bookDelegate);
				}
				while (comparand != bookDelegate);
            }
        }

        public event BookReplaceDelegate BookReplaced
        {
            add
            {
                BookReplaceDelegate bookReplaceDelegate;
                BookReplaceDelegate comparand = this.bookReplaced;
				do
				{
					bookReplaceDelegate = comparand;
                    BookReplaceDelegate combined = (BookReplaceDelegate)System.Delegate.Combine(bookReplaceDelegate, value);
                    comparand = System.Threading.Interlocked.CompareExchange<BookReplaceDelegate>(ref this.bookReplaced, combined, bookReplaceDelegate);
				}
				while (comparand != bookReplaceDelegate);
            }
            remove
            {
                BookReplaceDelegate bookReplaceDelegate;
                BookReplaceDelegate comparand = this.bookReplaced;
				do
				{
					bookReplaceDelegate = comparand;
                    BookReplaceDelegate remaining = (BookReplaceDelegate)System.Delegate.Remove(bookReplaceDelegate, value);
                    comparand = System.Threading.Interlocked.CompareExchange<BookReplaceDelegate>(ref this.bookReplaced, remaining, bookReplaceDelegate);
				}
				while (comparand != bookReplaceDelegate);
            }
        }

        /// <summary>
        /// Returns true if the library is able to open the specified file
        /// </summary>
        /// <param name="path">path to file</param>
        public static bool IsBookSupported(string path)
        {
            return Library.IsAcsmFile(path) || BookTypeByExtension(path) != BookTypes.None;
        }

        /// <summary>
        /// Returns true if the path points to an acsm fuile
        /// </summary>
        /// <param name="path">path to file</param>
        public static bool IsAcsmFile(string path)
        {
            // Comparison is case-insensitive, so ".ACSM" also counts; a null path throws here.
            return path.ToLower().EndsWith(AcsmExtension);
        }

        public IList<BookBase> Books
        {
            // Callers get a read-only view over the live list, so later adds and removes show
            // through it.
            get { return this.books.AsReadOnly(); }
        }

        private static readonly Dictionary<string, BookTypes> bookTypes = new Dictionary<string, BookTypes>()
                                                                              {
                                                                                  {".pdf", BookTypes.Pdf},
                                                                                  {".epub", BookTypes.Epub},
                                                                              };

        /// <summary>
        /// Load internal library and create related managed objects
        /// </summary>
        public void Load()
        {
            if (this.isLoaded)
                return;

            // Subscribing before the internal Load lets engine callbacks raised during loading
            // reach this facade.
            Subscribe();

            this.libraryInternal.Load(false);

            // add books that were loaded in internal library to external one
            for (int i = 0; i < this.libraryInternal.Count; ++i)
            {
                BookDescription descr = this.libraryInternal.GetBook(i);
                BookBase book = this.CreateBook(descr, false);
                AddBookItem(book);
            }

            // Set only after every book is wrapped; a second call then returns at once without
            // reloading or subscribing again.
            this.isLoaded = true;
        }

        /// <summary>
        /// Reverse of Load: the engine events are detached and the wrappers dropped. The books
        /// must have been closed before.
        /// </summary>
        public void Finish()
        {
            if (!this.isLoaded)
                return;

            var events = (_ILibraryEvents_Event)this.libraryInternal;
            events.OnBookAdded -= BookAddedInternal;
            events.OnBookRemoved -= BookRemovedInternal;
            this.books.Clear();
            this.descrMap.Clear();
            this.isLoaded = false;
        }

        /// <summary>
        /// Add book and return corresponding IBook object that is wrapper around C++ counterpart 
        /// </summary>
        /// <param name="url">path or url to file</param>
        public BookBase AddBook(string url)
        {
            // to save system resources we don't allow multiple loading of the same book
            if (this.BookAlreadyInLibrary(url))
                return null;

            // ACSM tickets go straight through the custom-book path; any other file is first tried
            // as a standalone PDF or EPUB.
            var book = Library.IsAcsmFile(url) ? AddCustomBookThroughInternalLibrary(url) : AddBookThroughInternalLibrary(url);
            
            if(book != null)
                AddBookItem(book);

            return book;
        }

        /// <summary>
        /// Get IBook object correspoding to internal book by its path
        /// </summary>
        public BookBase GetBook(string url)
        {
            // The engine index points into the engine's list, whose order differs from books after
            // replacements and removals, so the wrapper is found by its description.
            BookBase book;
            int index = this.libraryInternal.GetBookByPath(url);
            if (index >= 0 && this.descrMap.TryGetValue(this.libraryInternal.GetBook(index), out book))
            {
                return book;
            }

            // Falls back to the normalised URL match when the engine does not recognise the
            // path.
            index = FindBookByUrl(url);
            return index >= 0 ? this.books[index] : null;
        }

        public bool RemoveBook(BookBase book)
        {
            // Throws on a null book before any removal is attempted.
            Logger.LogInfo(this, "RemoveBook: enter. Book={0}", book.GetType());
            // if it's a cloud book then we need to remove only media file
            if (BookStorageType.Remote == book.Description.StorageType)
            {
                // cannot remove non downloaded cloud book
                CloudBookMetadata cbm = new CloudBookMetadataClass();
                cbm.Init(book.Description);
                // A cloud book with valid metadata but no local media file has nothing local to
                // delete, so removal is refused.
                if (cbm.IsValid && String.IsNullOrEmpty(cbm.BookPath))
                {
                    Logger.LogInfo(this, "RemoveBook: cannot remove cloud book. no media file");
                    return false;
                }

                Logger.LogInfo(this, "RemoveBook: Deleting remote book(LocalBook->CloudBook)");
                // Cloud entries are removed without raising BookRemoved, because a replacement may
                // be announced instead below; BookRemoved follows when there is none.
                if (!RemoveBookInternal(book))
                    return false;
                
                // A fresh metadata object is needed; the earlier one could still report the state
                // from before the delete.
                cbm = new CloudBookMetadataClass(); // to flush cached cloud book metadata
                cbm.Init(book.Description);
                // Media already in the cloud means the entry stays as a cloud book, so a fresh
                // wrapper replaces the removed one.
                if (cbm.IsValid && cbm.IsMediaUploaded)
                    ReplaceBook(book, book.Description.Url);
                else
                    OnRemoveBook(book);
            }
            else if (!RemoveBookInternal(book))
                return false;

            return true;
        }

        /// <summary>
        /// Removes all books that are known to internal library
        /// </summary>
        public void Clear()
        {
            // Walking backwards keeps the remaining indices valid while RemoveBookItem shrinks the
            // list.
            for (int i = this.books.Count - 1; i >= 0; --i)
            {
                RemoveBookItem(this.books[i], true);
            }
            // The engine is cleared only after every managed wrapper has raised BookRemoved.
            this.libraryInternal.Clear();
        }

        private static BookTypes BookTypeByExtension(string path)
        {
            BookTypes type;
            try
            {
                // A missing extension becomes an empty string, which is not a key and so maps to
                // BookTypes.None.
                string ext = (System.IO.Path.GetExtension(path) ?? String.Empty).ToLower();
                type = Library.bookTypes[ext];
            }
            catch (KeyNotFoundException)
            {
                type = BookTypes.None;
            }
            return type;
        }

        /// <summary>
        /// Replace the book in ordinary place with it. 
        /// Used when book that is already opened need to be replaced e.g. when acsm is fulfilled.
        /// </summary>
        /// <param name="book"></param>
        /// <param name="filePath"></param>
        internal  void ReplaceBook(BookBase book, string filePath)
        {
            // The index is read before any removal so it still points at this book.
            var index = libraryInternal.GetBookIndex(book.Description);

            if (book is ACSMBook)
            {
                // The replacement is looked up by the fulfilled file's path; a null newBook
                // reaches handlers when that file is not in the library.
                OnReplaceBook(book, GetBook(filePath) as LocalBook);

                // if we have fulfilled a thumbnail book but fulfilled file is already in library - delete thumbnail book
                libraryInternal.DeleteBook(index);
            }
            else if (book is CloudBook || (book is LocalBook && book.Description.StorageType == BookStorageType.Remote))
            {
                var newBook = this.CreateBook(book.Description, false);
                // Added without BookAdded because BookReplaced below tells listeners about the
                // swap.
                AddBookItem(newBook, false);
                OnReplaceBook(book, newBook);
            }

            // Only the list entry goes; the descrMap entry for the old description is left in
            // place.
            books.Remove(book);
        }

        private bool BookAlreadyInLibrary(string url)
        {
            return FindBookByUrl(url) >= 0;
        }
        /// <summary>
        /// Find book.
        /// </summary>
        /// <param name="url"></param>
        /// <returns>index or -1 if not found</returns>
        private int FindBookByUrl(string url)
        {
            var urlLower = System.Uri.EscapeUriString(new System.Uri(url).ToString().ToLower());

            return this.books.FindIndex(b => b.Description.Url.ToLower() == urlLower);
        }

        private BookBase AddBookThroughInternalLibrary(string filePath)
        {
            // if it's epub or pdf then use a standalone book
            LocalBook book = new StandaloneBook(filePath, BookTypeByExtension(filePath));
            // Opening the file first confirms the engine can read it before it is put into the
            // library.
            book.Load();
            if (book.IsOpened)
            {
                // we can load book. adding it to library
                int index = this.libraryInternal.AddBook(book.BookInternal);
                if (index >= 0)
                {
                    BookDescription descr = this.libraryInternal.GetBook(index);
                    // The library copy's type is taken from its own URL, which may differ from the
                    // file that was added.
                    descr.Type = Library.BookTypeByExtension(descr.Url);

                    // create library book based on internal book
                    book = new LibraryBook(descr, book.BookInternal);
                    book.Load();
                    // The library wrapper is loaded only to run its load handling, then closed so
                    // an added book does not stay open.
                    book.Close();
                }
                else
                {
                    book = null;
                }
            }
            else
            {
                // book is not epub nor pdf but has AcsmDocumentPluginId, so it's fulfilled acsm => re-open it as acsm
                book.Close();
                // This is reached for any file that failed to open, not just fulfilled tickets,
                // and may return null.
                book = (LocalBook)AddCustomBookThroughInternalLibrary(filePath);
            }
            return book;
        }

        private BookBase AddCustomBookThroughInternalLibrary(string filePath)
        {
            var index = this.libraryInternal.AddCustomBook(filePath);
            // Returns null when the engine rejects the file.
            return index < 0 ? null : CreateBook(this.libraryInternal.GetBook(index), true);
        }

        private void AddBookItem(BookBase book, bool fireEvent = true)
        {
            this.books.Add(book);
            // The indexer overwrites any earlier wrapper with an equal description instead of
            // throwing on a duplicate key.
            this.descrMap[book.Description] = book;

            if (fireEvent)
                OnAddBook(book);
        }

        private void RemoveBookItem(BookBase book, bool sendEvent)
        {
            // Listeners are told before the book leaves the list, so they can still find it there.
            if(sendEvent)
                OnRemoveBook(book);

            this.books.Remove(book);
            this.descrMap.Remove(book.Description);
        }

        private bool RemoveBookInternal(BookBase book)
        {
            int index = this.libraryInternal.GetBookIndex(book.Description);
            if (index < 0)
                return false;

            // Cloud books raise no removal event; local books do.
            RemoveBookItem(book, BookStorageType.Remote != book.Description.StorageType);
            // Managed lists are updated before the engine delete, so engine callbacks fired by the
            // delete see them already changed.
            this.libraryInternal.DeleteBook(index);
            return true;
        }

        private BookBase CreateBook(BookDescription descr, bool justAdded)
        {
            Logger.LogInfo(this, "CreateBook enter");

            BookBase book;
            if (descr.StorageType == BookStorageType.Remote)
            {
                CloudBookMetadata cbm = new CloudBookMetadataClass();
                cbm.Init(descr);
                // An empty BookPath means nothing has been downloaded yet, so the book is shown as
                // cloud-only.
                if (String.IsNullOrEmpty(cbm.BookPath))
                {
                    Logger.LogInfo(this, "CreateBook:  creating CloudBook");
                    book = new CloudBook(descr, this, justAdded);
                }
                else
                {
                    Logger.LogInfo(this, "CreateBook:  creating LibraryBook");
                    // The type comes from the downloaded file, since a cloud description's URL
                    // need not carry a usable extension.
                    descr.Type = Library.BookTypeByExtension(cbm.BookPath);
                    book = new LibraryBook(descr);
                }
            }
            else if (Library.IsAcsmFile(descr.Url))
            {
                book = new ACSMBook(descr, this, justAdded);
            }
            else
            {
                descr.Type = Library.BookTypeByExtension(descr.Url);
                book = new LibraryBook(descr);
            }
            return book;
        }

        private void OnAddBook(BookBase book)
        {
            var handlers = this.bookAdded;
            if (handlers != null)
                handlers(book);
        }
        private void OnRemoveBook(BookBase book)
        {
            var handlers = this.bookRemoved;
            if (handlers != null)
                handlers(book);
        }
        private void OnReplaceBook(BookBase oldBook, BookBase newBook)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the check and the call cannot cause a null call.
            var handlers = this.bookReplaced;
            if (handlers != null)
                handlers(oldBook, newBook);
        }

        private void Subscribe()
        {
            var events = (_ILibraryEvents_Event)this.libraryInternal;
            events.OnBookAdded += BookAddedInternal;
            events.OnBookRemoved += BookRemovedInternal;
        }

        private void BookAddedInternal(Dalrifen.BookEngine.Library sender, BookDescription bookDescr, bool fromFulfillment)
        {
            var book = this.CreateBook(bookDescr, true);
            // Books added by fulfilment raise no BookAdded; ReplaceBook reports them as a
            // replacement instead.
            AddBookItem(book, !fromFulfillment);
        }

        private void BookRemovedInternal(Dalrifen.BookEngine.Library sender, BookDescription bookDescr)
        {
            // Throws KeyNotFoundException if the engine removes a description this facade never
            // wrapped.
            BookBase book = this.descrMap[bookDescr];
            RemoveBookItem(book, true);
        }
    }
}
