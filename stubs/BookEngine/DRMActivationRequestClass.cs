// Stands in for the native book engine: the request that signs a user in.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from DRMRequestClass.
    /// </summary>
    public class DRMActivationRequestClass : DRMRequestClass, IDRMActivationRequest, DRMActivationRequest
    {
        public void Init(string user, IntPtr password, string authProvider = "AdobeID", bool allCredentials = false)
        {
            throw new NotSupportedException();
        }
    }
}
