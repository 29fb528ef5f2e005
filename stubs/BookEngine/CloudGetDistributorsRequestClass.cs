// Stands in for the native book engine: the request that fetches the distributors.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: every member throws NotSupportedException. It is also a CloudRequest, as the
    /// native request is through QueryInterface.
    /// </summary>
    public class CloudGetDistributorsRequestClass : ICloudGetDistributorsRequest, CloudGetDistributorsRequest, CloudRequest, _ICloudRequestEvents_Event, IDisposable
    {
        public bool HasErrors
        {
            get { throw new NotSupportedException(); }
        }

        public Errors ErrorCode
        {
            get { throw new NotSupportedException(); }
        }

        public void Cancel()
        {
            throw new NotSupportedException();
        }

        public event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public void Init()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            throw new NotSupportedException();
        }
    }
}
