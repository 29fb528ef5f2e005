/*
 * Wraps a COM cloud request with no input, offering Init without parameters, OnRequestProgress and
 * OnRequestComplete events, and HasErrors, ErrorCode and Cancel. TypeLibType flag 2,
 * TypeLibTypeFlags.FCanCreate, marks it creatable, a flag CloudRequestClass does not carry.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("4A90ACA5-0E71-463C-A51E-C4794D453D8C")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._ICloudRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudGetDistributorsRequestClass : ICloudGetDistributorsRequest, CloudGetDistributorsRequest, _ICloudRequestEvents_Event, IDisposable
    {
        
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// This Init uses dispatch ID 10 like the Init of every other request class here, whatever
        /// its parameters, so late binding selects it by that ID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init();
        
        public virtual extern event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
