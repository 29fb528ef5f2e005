// Stands in for the native book engine: the request that checks a voucher's account joining.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from DRMRequestClass.
    /// </summary>
    public class DRMCheckJoiningResultRequestClass : DRMRequestClass, IDRMCheckJoiningResultRequest, DRMCheckJoiningResultRequest
    {
        public void Init(string acsmContent)
        {
            throw new NotSupportedException();
        }
    }
}
