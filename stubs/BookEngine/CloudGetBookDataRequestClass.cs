// Stands in for the native book engine: the request that downloads a part of a book from the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Brings back the metadata, the thumbnail or the book's file (into the library folder) of a
    /// book in the signed-in user's cloud; its reading locations stay there for CloudBookMetadata.
    /// </summary>
    public class CloudGetBookDataRequestClass : CloudRequestClass, ICloudGetBookDataRequest, CloudGetBookDataRequest, IDisposable
    {
        private LibraryEntry entry;
        private CloudBookInfo info;

        public void Init(BookDescription Description, CloudBookInfo infoType)
        {
            this.entry = (LibraryEntry)Description;
            this.info = infoType;
        }

        internal override Errors Run()
        {
            return EngineState.WhenActivated(() => CloudStore.Get(this.entry, this.info));
        }
    }
}
