// Stands in for the native book engine: the library of book descriptions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The book descriptions of one library folder, kept in its Library.xml and saved on each
    /// change. GetBook returns the same description object each time.
    ///
    /// The calls of the Library interface raise no library events (what 002's Library facade
    /// expects: it adds and removes its own wrappers). OnBookAdded and OnBookRemoved are raised
    /// only by AddEntry and RemoveEntry, for entries that the engine itself adds or removes
    /// (fulfilment, cloud sync).
    /// </summary>
    public class LibraryClass : ILibrary, Library, _ILibraryEvents_Event
    {
        internal const string FileName = "Library.xml";

        private readonly string file;
        private readonly List<LibraryEntry> entries = new List<LibraryEntry>();
        private bool loaded;

        internal LibraryClass(string folder)
        {
            this.file = Path.Combine(folder, FileName);
        }

        public event _ILibraryEvents_OnBookAddedEventHandler OnBookAdded;
        public event _ILibraryEvents_OnBookRemovedEventHandler OnBookRemoved;

        /// <summary>
        /// Loading is synchronous and raises no progress.
        /// </summary>
        public event _ILibraryEvents_OnProgressLoadingEventHandler OnProgressLoading
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Reads Library.xml once (no file: an empty library); asynchronous loading is done
        /// synchronously too, so it has finished when Load returns.
        /// </summary>
        public void Load(bool asyncLoading)
        {
            EnsureLoaded();
        }

        public void ProcessEvents()
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get
            {
                EnsureLoaded();
                return this.entries.Count;
            }
        }

        /// <summary>
        /// Adds the opened book's own description; a book whose file is already in the library
        /// gets the index of that entry. -1 for a book that is not open.
        /// </summary>
        public int AddBook(Book Book)
        {
            var book = Book as BookClass;
            if (book == null || !book.Opened)
                return -1;

            var entry = (LibraryEntry)book.Description;
            int index = GetBookByPath(entry.Path);
            return index >= 0 ? index : Add(entry);
        }

        /// <summary>
        /// Adds an entry for a file the engine does not open itself, e.g. an .acsm voucher or a
        /// book that failed to open.
        /// </summary>
        public int AddCustomBook(string path)
        {
            int index = GetBookByPath(path);
            return index >= 0 ? index : Add(LibraryEntry.ForFile(path));
        }

        public BookDescription GetBook(int index)
        {
            EnsureLoaded();
            return this.entries[index];
        }

        /// <summary>
        /// The index of the entry for a file path or an escaped absolute file URI; -1 when absent.
        /// </summary>
        public int GetBookByPath(string path)
        {
            EnsureLoaded();
            if (string.IsNullOrEmpty(path))
                return -1;

            string fullPath;
            try
            {
                fullPath = LibraryEntry.FullPath(path);
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
            {
                return -1;
            }
            return this.entries.FindIndex(e => string.Equals(e.Path, fullPath, StringComparison.OrdinalIgnoreCase));
        }

        public int GetBookIndex(BookDescription Book)
        {
            EnsureLoaded();
            return this.entries.IndexOf(Book as LibraryEntry);
        }

        /// <summary>
        /// Removes the entry and the bookmarks and thumbnail kept for it. Of a book kept in the
        /// cloud only the downloaded file goes; the entry stays, as a book in the cloud.
        /// </summary>
        public void DeleteBook(int index)
        {
            EnsureLoaded();
            var entry = this.entries[index];
            if (entry.StorageType == BookStorageType.Remote && entry.Path.Length > 0)
            {
                File.Delete(entry.Path);
                entry.Path = string.Empty;
                Save();
                return;
            }
            Remove(entry);
        }

        public void Clear()
        {
            EnsureLoaded();
            foreach (var entry in this.entries.ToList())
                Remove(entry);
        }

        /// <summary>
        /// Adds an entry the engine made itself and raises OnBookAdded(this, entry,
        /// fromFulfillment); returns its index.
        /// </summary>
        internal int AddEntry(LibraryEntry entry, bool fromFulfillment)
        {
            int index = Add(entry);
            var handler = OnBookAdded;
            if (handler != null)
                handler(this, entry, fromFulfillment);
            return index;
        }

        /// <summary>
        /// Raises OnBookRemoved(this, entry) while the entry is still in the library, then removes
        /// it as DeleteBook does.
        /// </summary>
        internal void RemoveEntry(LibraryEntry entry)
        {
            var handler = OnBookRemoved;
            if (handler != null)
                handler(this, entry);
            Remove(entry);
        }

        /// <summary>
        /// The entries, for the engine's own look-ups (e.g. by Key or Url).
        /// </summary>
        internal IList<LibraryEntry> Entries
        {
            get
            {
                EnsureLoaded();
                return this.entries.AsReadOnly();
            }
        }

        /// <summary>
        /// Writes every entry to Library.xml.
        /// </summary>
        internal void Save()
        {
            new XDocument(new XElement("Library", this.entries.Select(e => e.ToXml()))).Save(this.file);
        }

        private int Add(LibraryEntry entry)
        {
            EnsureLoaded();
            entry.Library = this;
            entry.AdditionDate = DateTime.Now;
            this.entries.Add(entry);
            Save();
            return this.entries.Count - 1;
        }

        private void Remove(LibraryEntry entry)
        {
            this.entries.Remove(entry);
            entry.Library = null;
            entry.DeleteFiles();
            Save();
        }

        private void EnsureLoaded()
        {
            if (this.loaded)
                return;
            this.loaded = true;
            if (!File.Exists(this.file))
                return;

            foreach (var element in XDocument.Load(this.file).Root.Elements("Book"))
            {
                var entry = LibraryEntry.FromXml(element);
                entry.Library = this;
                this.entries.Add(entry);
            }
        }
    }
}
