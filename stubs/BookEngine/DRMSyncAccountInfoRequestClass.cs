// Stands in for the native book engine: the request that updates the account information.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from DRMRequestClass.
    /// </summary>
    public class DRMSyncAccountInfoRequestClass : DRMRequestClass, IDRMSyncAccountInfoRequest, DRMSyncAccountInfoRequest, IDisposable
    {
        public void Init()
        {
            throw new NotSupportedException();
        }
    }
}
