// Stands in for the native book engine: what the cloud keeps of a library entry.
using System.Collections.Generic;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Valid for a book kept in the cloud; tells which of its parts the signed-in user's cloud
    /// holds, and its reading locations.
    /// </summary>
    public class CloudBookMetadataClass : ICloudBookMetadata, CloudBookMetadata
    {
        private LibraryEntry entry;
        private IList<CloudReadingLocationClass> locations;

        public void Init(BookDescription Description)
        {
            this.entry = Description as LibraryEntry;
            this.locations = null;
        }

        public bool IsValid
        {
            get { return this.entry != null && this.entry.StorageType == BookStorageType.Remote; }
        }

        /// <summary>
        /// The downloaded book's file; "" when it is not downloaded.
        /// </summary>
        public string BookPath
        {
            get { return IsValid ? this.entry.Path : string.Empty; }
        }

        public bool IsMetadataUploaded
        {
            get { return IsValid && CloudStore.HasMetadata(this.entry); }
        }

        public bool IsThumbnailUploaded
        {
            get { return IsValid && CloudStore.HasThumbnail(this.entry); }
        }

        public bool IsMediaUploaded
        {
            get { return IsValid && CloudStore.HasMedia(this.entry); }
        }

        public int ReadingLocationCount
        {
            get { return Locations.Count; }
        }

        public CloudReadingLocation GetReadingLocation(int index)
        {
            return Locations[index];
        }

        private IList<CloudReadingLocationClass> Locations
        {
            get
            {
                if (this.locations == null)
                    this.locations = IsValid ? CloudStore.ReadingLocations(this.entry) : new List<CloudReadingLocationClass>();
                return this.locations;
            }
        }
    }
}
