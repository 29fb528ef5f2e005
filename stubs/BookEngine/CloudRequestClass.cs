// Stands in for the native book engine: what every cloud request has.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The base of the cloud request classes, so each of them is a CloudRequest, as the native
    /// request is through QueryInterface. Not done yet: every member throws
    /// NotSupportedException.
    /// </summary>
    public class CloudRequestClass : ICloudRequest, CloudRequest, _ICloudRequestEvents_Event, IDisposable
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

        public void Dispose()
        {
            throw new NotSupportedException();
        }
    }
}
