/*
 * Wraps a COM DRM request whose Init takes one string, acsmContent. Otherwise it behaves like the
 * other DRM requests, with a Synchronous switch, Cancel, HasErrors and ErrorCode, and progress and
 * completion events.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("22C00608-E562-44D4-A6F1-D28FC5B691AF")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class DRMCheckJoiningResultRequestClass : IDRMCheckJoiningResultRequest, DRMCheckJoiningResultRequest, _IDRMRequestEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Synchronous keeps dispatch ID 1 for both accessors, as in the other DRM request classes.
        /// </summary>
        public virtual extern bool Synchronous { [System.Runtime.InteropServices.DispIdAttribute(1)] get; [System.Runtime.InteropServices.DispIdAttribute(1)] set; }
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// acsmContent crosses as a BSTR, so the marshaler copies the whole string for the call and
        /// frees it afterward.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string acsmContent);
        
        public virtual extern event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
