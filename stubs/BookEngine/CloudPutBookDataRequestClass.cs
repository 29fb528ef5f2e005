// Stands in for the native book engine: the request that uploads a part of a book to the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Stores the metadata (the entry becomes a book kept in the cloud), the thumbnail, the book's
    /// file or this device's reading location in the signed-in user's cloud.
    /// </summary>
    public class CloudPutBookDataRequestClass : CloudRequestClass, ICloudPutBookDataRequest, CloudPutBookDataRequest, IDisposable
    {
        private LibraryEntry entry;
        private CloudBookInfo info;

        public void Init(BookDescription Description, CloudBookInfo infoType, bool overwriteData = false)
        {
            this.entry = (LibraryEntry)Description;
            this.info = infoType;
        }

        internal override Errors Run()
        {
            return EngineState.WhenActivated(() => CloudStore.Put(this.entry, this.info));
        }
    }
}
