/*
 * Wraps a COM cloud request set up with a DRMActivation, a start time and two paging values.
 * Otherwise it behaves like the other cloud requests, with progress and completion events and
 * HasErrors and ErrorCode for the result.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("5D084AE0-0B46-4112-AB80-64429F8825F3")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._ICloudRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudGetFulfilledBooksRequestClass : ICloudGetFulfilledBooksRequest, CloudGetFulfilledBooksRequest, _ICloudRequestEvents_Event, IDisposable
    {
        
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// since crosses as an OLE Automation DATE, a double count of days, so its DateTimeKind is
        /// not sent. limit and skip are plain ints with no managed check, so limit 20 and skip 40
        /// are forwarded unchanged, and so are zero or negative values. activation is a
        /// DRMActivation interface, the kind DRMActivationClass implements.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] DRMActivation activation, [System.Runtime.InteropServices.In()] System.DateTime since, [System.Runtime.InteropServices.In()] int limit, [System.Runtime.InteropServices.In()] int skip);
        
        public virtual extern event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
