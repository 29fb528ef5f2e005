// Stands in for the native book engine: its start-up settings.
using System;
using System.IO;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Holds the library folder until Init hands it to the shared engine state; the other
    /// settings are taken and not used, as the stand-in tells no server who its client is.
    /// </summary>
    public class InitializeClass : IInitialize, Initialize, IDisposable
    {
        private string libraryPath = string.Empty;

        public BookTypes BookTypes { get; set; }

        public string Product { get; set; }
        public string ClientVersion { get; set; }
        public string ClientOS { get; set; }
        public string ClientLocale { get; set; }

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
