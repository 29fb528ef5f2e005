// Stands in for the native book engine: the request that uploads a part of a book to the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from CloudRequestClass.
    /// </summary>
    public class CloudPutBookDataRequestClass : CloudRequestClass, ICloudPutBookDataRequest, CloudPutBookDataRequest, IDisposable
    {
        public void Init(BookDescription Description, CloudBookInfo infoType, bool overwriteData = false)
        {
            throw new NotSupportedException();
        }
    }
}
