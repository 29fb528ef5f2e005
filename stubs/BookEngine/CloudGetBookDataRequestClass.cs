// Stands in for the native book engine: the request that downloads a part of a book from the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from CloudRequestClass.
    /// </summary>
    public class CloudGetBookDataRequestClass : CloudRequestClass, ICloudGetBookDataRequest, CloudGetBookDataRequest, IDisposable
    {
        public void Init(BookDescription Description, CloudBookInfo infoType)
        {
            throw new NotSupportedException();
        }
    }
}
