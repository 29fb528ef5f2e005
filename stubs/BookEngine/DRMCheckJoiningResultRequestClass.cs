// Stands in for the native book engine: the request that asks whether a voucher is the result of
// an account join.
using System;
using System.Xml;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// A voucher that an account join sends back holds the join's response; any other voucher,
    /// or one that cannot be read, gives CANNOT_GET_INFO_FROM_ACSM. The answer to a response comes
    /// from the licence server, and there is none to ask: it is refused with CANT_CONNECT.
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
            var voucher = new XmlDocument();
            try
            {
                voucher.LoadXml(this.acsmContent);
            }
            catch (XmlException)
            {
                return Errors.CANNOT_GET_INFO_FROM_ACSM;
            }
            return voucher.GetElementsByTagName("response").Count == 0 ? Errors.CANNOT_GET_INFO_FROM_ACSM : Errors.CANT_CONNECT;
        }
    }
}
