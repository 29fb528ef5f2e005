// Stands in for the native book engine: the request that signs a user in.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: every member throws NotSupportedException. It is also a DRMRequest, as the
    /// native request is through QueryInterface.
    /// </summary>
    public class DRMActivationRequestClass : IDRMActivationRequest, DRMActivationRequest, DRMRequest, _IDRMRequestEvents_Event, IDisposable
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

        public void Init(string user, IntPtr password, string authProvider = "AdobeID", bool allCredentials = false)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            throw new NotSupportedException();
        }
    }
}
