// Stands in for the native book engine: what every DRM request has.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The base of the DRM request classes, so each of them is a DRMRequest, as the native
    /// request is through QueryInterface. Not done yet: every member throws
    /// NotSupportedException.
    /// </summary>
    public class DRMRequestClass : IDRMRequest, DRMRequest, _IDRMRequestEvents_Event, IDisposable
    {
        public bool Synchronous
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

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

        public event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete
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
