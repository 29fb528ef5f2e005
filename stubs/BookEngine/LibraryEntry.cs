// Stands in for the native book engine: the description of one book, in the library or not.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// A book's description. A change of a property raises OnPropertiesChange and saves the
    /// library that holds the entry. The entry's own files (bookmarks, thumbnail) are kept in the
    /// library folder under its Key.
    /// </summary>
    internal sealed class LibraryEntry : BookDescription, _IBookDescriptionEvents_Event
    {
        private string title = string.Empty;
        private string author = string.Empty;
        private string description = string.Empty;
        private string publisher = string.Empty;
        private string language = string.Empty;
        private string creationDate = string.Empty;
        private BookTypes type;
        private DateTime lastOpenDate;
        private readonly BookThumbnailClass thumbnail;

        /// <summary>
        /// An entry for a file; the Key follows from the file's full path, so the same file keeps
        /// its bookmarks and thumbnail whether it is opened standalone or from the library.
        /// </summary>
        internal static LibraryEntry ForFile(string pathOrFileUrl)
        {
            if (BookContent.IsWebAddress(pathOrFileUrl))
            {
                var uri = new Uri(pathOrFileUrl);
                string downloaded = Download(uri);
                return new LibraryEntry(KeyOfPath(downloaded), downloaded, uri.AbsoluteUri, BookStorageType.Local);
            }
            string fullPath = FullPath(pathOrFileUrl);
            return new LibraryEntry(KeyOfPath(fullPath), fullPath, new Uri(fullPath).AbsoluteUri, BookStorageType.Local);
        }

        /// <summary>
        /// An entry of any storage; a cloud entry gives its own key and URL and may have no path.
        /// </summary>
        internal LibraryEntry(string key, string path, string url, BookStorageType storageType)
        {
            Key = key;
            Path = path ?? string.Empty;
            Url = url ?? string.Empty;
            StorageType = storageType;
            Folder = EngineState.LibraryFolder;
            this.thumbnail = new BookThumbnailClass(this);
        }

        public event _IBookDescriptionEvents_OnPropertiesChangeEventHandler OnPropertiesChange;

        public string Key { get; private set; }

        /// <summary>
        /// The full local path of the book's file ("" for a book that has none).
        /// </summary>
        public string Path { get; internal set; }

        /// <summary>
        /// The escaped absolute URI of the book, e.g. file:///home/me/My%20Books/a.epub.
        /// </summary>
        public string Url { get; private set; }

        public BookStorageType StorageType { get; internal set; }

        public string Title
        {
            get { return this.title; }
            set { SetProperty(ref this.title, value ?? string.Empty); }
        }

        public string Author
        {
            get { return this.author; }
            set { SetProperty(ref this.author, value ?? string.Empty); }
        }

        public string Description
        {
            get { return this.description; }
            set { SetProperty(ref this.description, value ?? string.Empty); }
        }

        public string Publisher
        {
            get { return this.publisher; }
            set { SetProperty(ref this.publisher, value ?? string.Empty); }
        }

        public string Language
        {
            get { return this.language; }
            set { SetProperty(ref this.language, value ?? string.Empty); }
        }

        public string CreationDate
        {
            get { return this.creationDate; }
            set { SetProperty(ref this.creationDate, value ?? string.Empty); }
        }

        public BookTypes Type
        {
            get { return this.type; }
            set { SetProperty(ref this.type, value); }
        }

        /// <summary>
        /// The same thumbnail object each time.
        /// </summary>
        public BookThumbnail Thumbnail
        {
            get { return this.thumbnail; }
        }

        /// <summary>
        /// DateTime.MinValue until the book is opened from the library.
        /// </summary>
        public DateTime LastOpenDate
        {
            get { return this.lastOpenDate; }
            internal set { SetProperty(ref this.lastOpenDate, value); }
        }

        /// <summary>
        /// When the entry joined the library; DateTime.MinValue for a book that is not in it.
        /// </summary>
        public DateTime AdditionDate { get; internal set; }

        /// <summary>
        /// Where the book's open renderer is, on the Scroll scale: the reading location that goes
        /// to the cloud.
        /// </summary>
        internal double ReadingPosition { get; set; }

        /// <summary>
        /// The library that holds the entry; null while it is in none.
        /// </summary>
        internal LibraryClass Library { get; set; }

        /// <summary>
        /// The library folder the entry's own files go to.
        /// </summary>
        internal string Folder { get; private set; }

        public string GuessTitle()
        {
            throw new NotSupportedException();
        }

        public string GuessAuthor()
        {
            throw new NotSupportedException();
        }

        public string GetIdString()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The file of this entry in a subfolder of the library folder, e.g. Bookmarks/KEY.xml;
        /// the subfolder is created when missing.
        /// </summary>
        internal string DataFile(string subfolder, string extension)
        {
            string folder = System.IO.Path.Combine(Folder, subfolder);
            Directory.CreateDirectory(folder);
            return System.IO.Path.Combine(folder, Key + extension);
        }

        /// <summary>
        /// Deletes what the engine keeps for the entry: its bookmarks and its thumbnail.
        /// </summary>
        internal void DeleteFiles()
        {
            this.thumbnail.Remove();
            File.Delete(DataFile(BookClass.BookmarksFolder, ".xml"));
        }

        internal XElement ToXml()
        {
            return new XElement("Book",
                new XAttribute("Key", Key),
                new XAttribute("Path", Path),
                new XAttribute("Url", Url),
                new XAttribute("StorageType", StorageType),
                new XAttribute("Type", this.type),
                new XAttribute("Title", this.title),
                new XAttribute("Author", this.author),
                new XAttribute("Description", this.description),
                new XAttribute("Publisher", this.publisher),
                new XAttribute("Language", this.language),
                new XAttribute("CreationDate", this.creationDate),
                new XAttribute("AdditionDate", AdditionDate.ToString("o", CultureInfo.InvariantCulture)),
                new XAttribute("LastOpenDate", this.lastOpenDate.ToString("o", CultureInfo.InvariantCulture)));
        }

        internal static LibraryEntry FromXml(XElement element)
        {
            var entry = new LibraryEntry(
                (string)element.Attribute("Key"),
                (string)element.Attribute("Path"),
                (string)element.Attribute("Url"),
                (BookStorageType)Enum.Parse(typeof(BookStorageType), (string)element.Attribute("StorageType")));
            entry.type = (BookTypes)Enum.Parse(typeof(BookTypes), (string)element.Attribute("Type"));
            entry.title = (string)element.Attribute("Title") ?? string.Empty;
            entry.author = (string)element.Attribute("Author") ?? string.Empty;
            entry.description = (string)element.Attribute("Description") ?? string.Empty;
            entry.publisher = (string)element.Attribute("Publisher") ?? string.Empty;
            entry.language = (string)element.Attribute("Language") ?? string.Empty;
            entry.creationDate = (string)element.Attribute("CreationDate") ?? string.Empty;
            entry.AdditionDate = ParseDate((string)element.Attribute("AdditionDate"));
            entry.lastOpenDate = ParseDate((string)element.Attribute("LastOpenDate"));
            return entry;
        }

        /// <summary>
        /// The full local path for a file path or an escaped absolute file URI.
        /// </summary>
        internal static string FullPath(string pathOrFileUrl)
        {
            Uri uri;
            if (Uri.TryCreate(pathOrFileUrl, UriKind.Absolute, out uri) && uri.IsFile)
                return uri.LocalPath;
            return System.IO.Path.GetFullPath(pathOrFileUrl);
        }

        /// <summary>
        /// A book given by its http URL is downloaded into the library folder first; a download
        /// that fails leaves no file, so opening it fails.
        /// </summary>
        private static string Download(Uri uri)
        {
            string name = System.IO.Path.GetFileName(uri.LocalPath);
            string file = System.IO.Path.Combine(EngineState.LibraryFolder, name);
            for (int i = 1; File.Exists(file); i++)
                file = System.IO.Path.Combine(EngineState.LibraryFolder, System.IO.Path.GetFileNameWithoutExtension(name) + "-" + i + System.IO.Path.GetExtension(name));
            try
            {
                using (var client = new System.Net.WebClient())
                    client.DownloadFile(uri, file);
            }
            catch (System.Net.WebException)
            {
                File.Delete(file);
            }
            return file;
        }

        private static string KeyOfPath(string fullPath)
        {
            using (var sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(fullPath.ToLowerInvariant()));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        private static DateTime ParseDate(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date) ? date : DateTime.MinValue;
        }

        private void SetProperty<T>(ref T field, T value)
        {
            if (Equals(field, value))
                return;
            field = value;
            if (Library != null)
                Library.Save();
            var handler = OnPropertiesChange;
            if (handler != null)
                handler(this);
        }
    }
}
