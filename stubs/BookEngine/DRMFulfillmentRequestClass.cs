// Stands in for the native book engine: the request that fulfils a voucher (.acsm).
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from DRMRequestClass.
    /// </summary>
    public class DRMFulfillmentRequestClass : DRMRequestClass, IDRMFulfillmentRequest, DRMFulfillmentRequest
    {
        public void Init(string acsm)
        {
            throw new NotSupportedException();
        }

        public string FulfilledBookUrl
        {
            get { throw new NotSupportedException(); }
        }
    }
}
