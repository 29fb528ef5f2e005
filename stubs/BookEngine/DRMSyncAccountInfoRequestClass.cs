// Stands in for the native book engine: the request that refreshes the account's details.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The account has nothing to refresh here: it succeeds while the device is signed in.
    /// </summary>
    public class DRMSyncAccountInfoRequestClass : DRMRequestClass, IDRMSyncAccountInfoRequest, DRMSyncAccountInfoRequest, IDisposable
    {
        public void Init()
        {
        }

        internal override Errors Run()
        {
            return EngineState.WhenActivated(() => Errors.NO_ERRORS);
        }
    }
}
