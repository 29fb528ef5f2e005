// Stands in for the native book engine: its start-up settings.
using System;
using System.IO;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Holds the settings until Init hands them to the shared engine state.
    /// </summary>
    public class InitializeClass : IInitialize, Initialize, IDisposable
    {
        private string product = string.Empty;
        private string clientVersion = string.Empty;
        private string clientOS = string.Empty;
        private string clientLocale = string.Empty;
        private string libraryPath = string.Empty;

        public BookTypes BookTypes { get; set; }

        public string Product
        {
            get { return this.product; }
            set { this.product = value ?? string.Empty; }
        }

        public string ClientVersion
        {
            get { return this.clientVersion; }
            set { this.clientVersion = value ?? string.Empty; }
        }

        public string ClientOS
        {
            get { return this.clientOS; }
            set { this.clientOS = value ?? string.Empty; }
        }

        public string ClientLocale
        {
            get { return this.clientLocale; }
            set { this.clientLocale = value ?? string.Empty; }
        }

        /// <summary>
        /// The folder that keeps the library file, the bookmarks and the thumbnails.
        /// </summary>
        public string LibraryPath
        {
            get { return this.libraryPath; }
            set { this.libraryPath = value ?? string.Empty; }
        }

        /// <summary>
        /// False without a library folder or when it cannot be created. A folder other than the
        /// current one gets a library of its own.
        /// </summary>
        public bool Init()
        {
            if (string.IsNullOrEmpty(this.libraryPath))
                return false;

            string folder;
            try
            {
                folder = Path.GetFullPath(this.libraryPath);
                Directory.CreateDirectory(folder);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return false;
            }

            EngineState.BookTypes = this.BookTypes;
            EngineState.Product = this.product;
            EngineState.ClientVersion = this.clientVersion;
            EngineState.ClientOS = this.clientOS;
            EngineState.ClientLocale = this.clientLocale;
            if (EngineState.Library == null || EngineState.LibraryPath != folder)
            {
                EngineState.LibraryPath = folder;
                EngineState.Library = new LibraryClass(folder);
            }
            EngineState.CurrentActivation.Load();
            // A library file that cannot be read leaves the engine without a library.
            try
            {
                EngineState.Library.Load(false);
            }
            catch (System.Xml.XmlException)
            {
                Dispose();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ends the engine session: the library is let go, and the next Init starts afresh.
        /// </summary>
        public void Dispose()
        {
            EngineState.Library = null;
            EngineState.LibraryPath = null;
        }
    }
}
