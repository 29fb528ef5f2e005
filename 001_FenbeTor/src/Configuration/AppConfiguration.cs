/*
 * Keeps one Settings object in memory for the program's lifetime and maps each configuration
 * property onto one of its public fields. The constructor builds settings.xml's path under a
 * folder named after the product and creates that folder if needed. It then loads the object from
 * that file, or starts from the field defaults when no file exists. Each setter updates its field
 * and then calls Save, which serializes the whole object again, so getters never reread the file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Configuration
{
    /// <summary>
    /// The user's settings, kept in an XML file in the user's application data folder. The file
    /// is read when the configuration is created and written on every change.
    /// </summary>
    public class AppConfiguration : IAppConfiguration
    {
        private readonly string path;
        /// <summary>
        /// The only copy of the values: every getter reads it, and every setter changes it before
        /// Save writes it out.
        /// </summary>
        private readonly Settings settings;

        public AppConfiguration(string productName)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), productName);
            // Does nothing when the folder already exists, so later starts reuse it.
            Directory.CreateDirectory(folder);
            this.path = Path.Combine(folder, "settings.xml");

            if (File.Exists(this.path))
            {
                using (var stream = File.OpenRead(this.path))
                {
                    // XmlSerializer builds Settings through its parameterless constructor, so an
                    // element missing from the file keeps its field initializer; for example,
                    // BookFontSize stays 16. A file that cannot be parsed makes Deserialize throw
                    // out of the constructor.
                    this.settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
                }
            }
            else
            {
                this.settings = new Settings();
            }
        }

        #region IAppConfiguration

        public int BackgroundColor
        {
            get { return this.settings.BackgroundColor; }
            set { this.settings.BackgroundColor = value; this.Save(); }
        }

        public int HighlightColor
        {
            get { return this.settings.HighlightColor; }
            set { this.settings.HighlightColor = value; this.Save(); }
        }

        public BookSortProperty BookSortProperty
        {
            get { return this.settings.BookSortProperty; }
            set { this.settings.BookSortProperty = value; this.Save(); }
        }

        public LibraryViewType LibraryViewType
        {
            get { return this.settings.LibraryViewType; }
            set { this.settings.LibraryViewType = value; this.Save(); }
        }

        public FitTypes BookFitType
        {
            get { return this.settings.BookFitType; }
            set { this.settings.BookFitType = value; this.Save(); }
        }

        public double BookFontSize
        {
            get { return this.settings.BookFontSize; }
            set { this.settings.BookFontSize = value; this.Save(); }
        }

        public int Margin
        {
            get { return this.settings.Margin; }
            set { this.settings.Margin = value; this.Save(); }
        }

        public bool ShowLibraryPane
        {
            get { return this.settings.ShowLibraryPane; }
            set { this.settings.ShowLibraryPane = value; this.Save(); }
        }

        public string BookStoreUrl
        {
            get { return this.settings.BookStoreUrl; }
            set { this.settings.BookStoreUrl = value; this.Save(); }
        }

        public DateTime LastSyncDate
        {
            get { return this.settings.LastSyncDate; }
            set { this.settings.LastSyncDate = value; this.Save(); }
        }

        public string MaxLogSeverity
        {
            get { return this.settings.MaxLogSeverity; }
            set { this.settings.MaxLogSeverity = value; this.Save(); }
        }

        public bool EulaAccepted
        {
            get { return this.settings.EulaAccepted; }
            set { this.settings.EulaAccepted = value; this.Save(); }
        }

        /// <summary>
        /// Read-only here: its value comes only from the file, and is false when the file lacks it.
        /// </summary>
        public bool UseSingleVendor
        {
            get { return this.settings.UseSingleVendor; }
        }

        public string VendorIdListUrl
        {
            // Like UseSingleVendor, this is null unless the file holds a value.
            get { return this.settings.VendorIdListUrl; }
        }

        #endregion

        private void Save()
        {
            // File.Create truncates an existing file, so each call rewrites all fields, and
            // setting three properties writes the file three times.
            using (var stream = File.Create(this.path))
            {
                new XmlSerializer(typeof(Settings)).Serialize(stream, this.settings);
            }
        }

        /// <summary>
        /// The values kept in the file, with the values of a first start.
        /// </summary>
        public class Settings
        {
            /// <summary>
            /// Colours are stored as ARGB integers; white is 0xFFFFFFFF, which ToArgb returns as
            /// -1.
            /// </summary>
            public int BackgroundColor = System.Drawing.Color.White.ToArgb();
            public int HighlightColor = System.Drawing.Color.Yellow.ToArgb();
            public BookSortProperty BookSortProperty = BookSortProperty.Title;
            public LibraryViewType LibraryViewType = LibraryViewType.List;
            public FitTypes BookFitType = FitTypes.Width;
            public double BookFontSize = 16;
            /// <summary>
            /// Fields without an initializer start at 0, false, null or DateTime.MinValue on a
            /// first start.
            /// </summary>
            public int Margin;
            public bool ShowLibraryPane = true;
            public string BookStoreUrl;
            public DateTime LastSyncDate;
            public string MaxLogSeverity;
            public bool EulaAccepted;
            public bool UseSingleVendor;
            public string VendorIdListUrl;
        }
    }
}
