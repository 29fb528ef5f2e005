// Stands in for the native book engine: a cloud request; the cloud requests below are CloudRequests too.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: every member throws NotSupportedException.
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
