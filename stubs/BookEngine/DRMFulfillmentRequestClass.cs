// Stands in for the native book engine: the request that fulfils a voucher (.acsm).
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Fulfilment asks a licence server, and there is none to ask: it always refuses, with
    /// CANT_CONNECT (ADEPT_NOT_ACTIVATED while nobody is signed in), and no book comes of it.
    /// </summary>
    public class DRMFulfillmentRequestClass : DRMRequestClass, IDRMFulfillmentRequest, DRMFulfillmentRequest, IDisposable
    {
        public void Init(string acsm)
        {
        }

        public string FulfilledBookUrl
        {
            get { return null; }
        }

        internal override Errors Run()
        {
            return EngineState.WhenActivated(() => Errors.CANT_CONNECT);
        }
    }
}
