// Stands in for the native book engine: the request that lists the user's books in the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from CloudRequestClass.
    /// </summary>
    public class CloudGetFulfilledBooksRequestClass : CloudRequestClass, ICloudGetFulfilledBooksRequest, CloudGetFulfilledBooksRequest, IDisposable
    {
        public void Init(DRMActivation activation, DateTime since, int limit, int skip)
        {
            throw new NotSupportedException();
        }
    }
}
