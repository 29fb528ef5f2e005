// Stands in for the native book engine's cloud: a folder on this machine that keeps what the
// signed-in user uploads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The cloud of each user is a folder beside the library folder, Cloud/USER, with a folder per
    /// book named after the entry's Key: metadata.xml (title, author, type, file name, time of
    /// upload), thumbnail.png, the book's file and locations.xml (the last reading location of
    /// each device). A library that lists the cloud's books makes entries with the same Key.
    /// </summary>
    internal static class CloudStore
    {
        private const string MetadataFile = "metadata.xml";
        private const string ThumbnailFile = "thumbnail.png";
        private const string LocationsFile = "locations.xml";

        internal static Errors Put(LibraryEntry entry, CloudBookInfo info)
        {
            string folder = BookFolder(entry);
            XElement metadata = Metadata(entry);
            if (info != CloudBookInfo.Metadata && metadata == null)
                return Errors.CLOUD_WRONG_BOOK;
            switch (info)
            {
                case CloudBookInfo.Metadata:
                    Directory.CreateDirectory(folder);
                    new XElement("Book",
                        new XAttribute("Title", entry.Title),
                        new XAttribute("Author", entry.Author),
                        new XAttribute("Type", entry.Type),
                        new XAttribute("File", System.IO.Path.GetFileName(entry.Path)),
                        new XAttribute("Time", DateTime.Now.ToString("o", CultureInfo.InvariantCulture))).Save(Path.Combine(folder, MetadataFile));
                    entry.StorageType = BookStorageType.Remote;
                    entry.Library.Save();
                    return Errors.NO_ERRORS;
                case CloudBookInfo.Thumbnail:
                    return Copy(entry.DataFile("Thumbnails", ".png"), Path.Combine(folder, ThumbnailFile));
                case CloudBookInfo.Media:
                    return Copy(entry.Path, Path.Combine(folder, (string)metadata.Attribute("File")));
                default:
                    string device = EngineState.DeviceId;
                    var locations = Locations(entry).Where(location => (string)location.Attribute("Device") != device).ToList();
                    locations.Add(new XElement("Location",
                        new XAttribute("Device", device),
                        new XAttribute("Time", DateTime.Now.ToString("o", CultureInfo.InvariantCulture)),
                        new XAttribute("Page", entry.ReadingPosition.ToString(CultureInfo.InvariantCulture))));
                    new XElement("Locations", locations).Save(Path.Combine(folder, LocationsFile));
                    return Errors.NO_ERRORS;
            }
        }

        internal static Errors Get(LibraryEntry entry, CloudBookInfo info)
        {
            string folder = BookFolder(entry);
            XElement metadata = Metadata(entry);
            if (metadata == null)
                return Errors.CLOUD_WRONG_BOOK;
            switch (info)
            {
                case CloudBookInfo.Metadata:
                    entry.Title = (string)metadata.Attribute("Title");
                    entry.Author = (string)metadata.Attribute("Author");
                    return Errors.NO_ERRORS;
                case CloudBookInfo.Thumbnail:
                    return Copy(Path.Combine(folder, ThumbnailFile), entry.DataFile("Thumbnails", ".png"));
                case CloudBookInfo.Media:
                    string file = (string)metadata.Attribute("File");
                    string target = Path.Combine(EngineState.LibraryFolder, file);
                    for (int i = 1; File.Exists(target); i++)
                        target = Path.Combine(EngineState.LibraryFolder, Path.GetFileNameWithoutExtension(file) + "-" + i + Path.GetExtension(file));
                    Errors copied = Copy(Path.Combine(folder, file), target);
                    if (copied == Errors.NO_ERRORS)
                    {
                        entry.Path = target;
                        entry.Library.Save();
                    }
                    return copied;
                default:
                    // The reading locations stay in the cloud, where CloudBookMetadata reads them.
                    return Errors.NO_ERRORS;
            }
        }

        /// <summary>
        /// Adds to the library, as books in the cloud, the books uploaded since the given time
        /// that it does not hold yet; each is reported with OnBookAdded.
        /// </summary>
        internal static Errors AddFulfilledBooks(DateTime since, int limit, int skip)
        {
            if (!Directory.Exists(UserFolder))
                return Errors.NO_ERRORS;

            var library = EngineState.Library;
            var books = Directory.GetDirectories(UserFolder)
                .Where(folder => File.Exists(Path.Combine(folder, MetadataFile)))
                .Select(folder => new { Folder = folder, Metadata = XElement.Load(Path.Combine(folder, MetadataFile)) })
                .Where(book => (DateTime)book.Metadata.Attribute("Time") >= since)
                .OrderBy(book => (DateTime)book.Metadata.Attribute("Time"))
                .Skip(skip);
            foreach (var book in limit < 0 ? books : books.Take(limit))
            {
                string key = Path.GetFileName(book.Folder);
                if (library.Entries.Any(entry => entry.Key == key))
                    continue;
                string url = new Uri(Path.Combine(book.Folder, (string)book.Metadata.Attribute("File"))).AbsoluteUri;
                var added = new LibraryEntry(key, string.Empty, url, BookStorageType.Remote)
                {
                    Title = (string)book.Metadata.Attribute("Title"),
                    Author = (string)book.Metadata.Attribute("Author"),
                    Type = (BookTypes)Enum.Parse(typeof(BookTypes), (string)book.Metadata.Attribute("Type"))
                };
                library.AddEntry(added, false);
            }
            return Errors.NO_ERRORS;
        }

        /// <summary>
        /// Takes the books that are only in the cloud (none of their files downloaded) out of the
        /// library, each reported with OnBookRemoved.
        /// </summary>
        internal static void RemoveCloudOnlyBooks()
        {
            var library = EngineState.Library;
            foreach (var entry in library.Entries.Where(e => e.StorageType == BookStorageType.Remote && e.Path.Length == 0).ToList())
                library.RemoveEntry(entry);
        }

        internal static bool HasMetadata(LibraryEntry entry)
        {
            return Metadata(entry) != null;
        }

        internal static bool HasThumbnail(LibraryEntry entry)
        {
            return File.Exists(Path.Combine(BookFolder(entry), ThumbnailFile));
        }

        internal static bool HasMedia(LibraryEntry entry)
        {
            XElement metadata = Metadata(entry);
            return metadata != null && File.Exists(Path.Combine(BookFolder(entry), (string)metadata.Attribute("File")));
        }

        internal static IList<CloudReadingLocationClass> ReadingLocations(LibraryEntry entry)
        {
            string device = EngineState.DeviceId;
            return Locations(entry).Select(location => new CloudReadingLocationClass(
                (DateTime)location.Attribute("Time"),
                (double)location.Attribute("Page"),
                (string)location.Attribute("Device") == device)).ToList();
        }

        private static string UserFolder
        {
            get
            {
                string user = Uri.EscapeDataString(EngineState.CurrentActivation.UserName);
                return Path.Combine(Path.GetDirectoryName(EngineState.LibraryFolder), "Cloud", user);
            }
        }

        private static string BookFolder(LibraryEntry entry)
        {
            return Path.Combine(UserFolder, entry.Key);
        }

        private static XElement Metadata(LibraryEntry entry)
        {
            string file = Path.Combine(BookFolder(entry), MetadataFile);
            return EngineState.CurrentActivation.IsValid && File.Exists(file) ? XElement.Load(file) : null;
        }

        private static IEnumerable<XElement> Locations(LibraryEntry entry)
        {
            string file = Path.Combine(BookFolder(entry), LocationsFile);
            return File.Exists(file) ? XElement.Load(file).Elements("Location") : Enumerable.Empty<XElement>();
        }

        private static Errors Copy(string from, string to)
        {
            if (!File.Exists(from))
                return Errors.CLOUD_WRONG_DATA;
            File.Copy(from, to, true);
            return Errors.NO_ERRORS;
        }
    }
}
