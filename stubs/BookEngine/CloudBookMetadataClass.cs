// Stands in for the native book engine: what the cloud keeps of a library entry.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The cloud keeps nothing yet: after Init, IsValid is false and BookPath "". The other
    /// members throw NotSupportedException.
    /// </summary>
    public class CloudBookMetadataClass : ICloudBookMetadata, CloudBookMetadata
    {
        private BookDescription description;

        public void Init(BookDescription Description)
        {
            this.description = Description;
        }

        public bool IsValid
        {
            get { return false; }
        }

        /// <summary>
        /// The downloaded book's file; "" when it is not downloaded.
        /// </summary>
        public string BookPath
        {
            get { return string.Empty; }
        }

        public bool IsMetadataUploaded
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsThumbnailUploaded
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsMediaUploaded
        {
            get { throw new NotSupportedException(); }
        }

        public int ReadingLocationCount
        {
            get { throw new NotSupportedException(); }
        }

        public CloudReadingLocation GetReadingLocation(int index)
        {
            throw new NotSupportedException();
        }
    }
}
