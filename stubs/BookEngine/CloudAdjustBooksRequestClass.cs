// Stands in for the native book engine: the request that adjusts the library to the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from CloudRequestClass.
    /// </summary>
    public class CloudAdjustBooksRequestClass : CloudRequestClass, ICloudAdjustBooksRequest, CloudAdjustBooksRequest, IDisposable
    {
        public void Init()
        {
            throw new NotSupportedException();
        }
    }
}
