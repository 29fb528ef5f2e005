// Stands in for the native book engine: the request that fetches the distributors.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from CloudRequestClass.
    /// </summary>
    public class CloudGetDistributorsRequestClass : CloudRequestClass, ICloudGetDistributorsRequest, CloudGetDistributorsRequest, IDisposable
    {
        public void Init()
        {
            throw new NotSupportedException();
        }
    }
}
