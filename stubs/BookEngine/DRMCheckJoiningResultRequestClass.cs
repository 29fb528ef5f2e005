// Stands in for the native book engine: the request that asks whether a voucher is the result of
// an account join.
using System;
using System.Xml;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The answer comes from the licence server, and there is none to ask: a voucher that can be
    /// read is refused with CANT_CONNECT; one that cannot gives CANNOT_GET_INFO_FROM_ACSM.
    /// </summary>
    public class DRMCheckJoiningResultRequestClass : DRMRequestClass, IDRMCheckJoiningResultRequest, DRMCheckJoiningResultRequest, IDisposable
    {
        private string acsmContent;

        public void Init(string acsmContent)
        {
            this.acsmContent = acsmContent ?? string.Empty;
        }

        internal override Errors Run()
        {
            try
            {
                new XmlDocument().LoadXml(this.acsmContent);
            }
            catch (XmlException)
            {
                return Errors.CANNOT_GET_INFO_FROM_ACSM;
            }
            return Errors.CANT_CONNECT;
        }
    }
}
