// Stands in for the native book engine: the request that signs the user out.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from DRMRequestClass.
    /// </summary>
    public class DRMDeactivationRequestClass : DRMRequestClass, IDRMDeactivationRequest, DRMDeactivationRequest
    {
        public void Init()
        {
            throw new NotSupportedException();
        }
    }
}
