/*
 * Wraps a COM DRM request set up with a user ID, an operator URL and an optional title. It reports
 * through the _IDRMRequestEvents progress and completion events and the HasErrors and ErrorCode
 * properties, and it also exposes FollowUpURL as a string. Unlike the cloud requests, the DRM
 * requests add a Synchronous property under dispatch ID 1.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("1BBBAB81-DA79-48C2-89D1-BB3A32CBBD0C")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class DRMAccountJoinRequestClass : IDRMAccountJoinRequest, DRMAccountJoinRequest, _IDRMRequestEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Synchronous is read-write with one dispatch ID for both accessors, and the bool crosses
        /// as a VARIANT_BOOL.
        /// </summary>
        public virtual extern bool Synchronous { [System.Runtime.InteropServices.DispIdAttribute(1)] get; [System.Runtime.InteropServices.DispIdAttribute(1)] set; }
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// All three strings cross as BSTRs. titleBook is optional and its default is compiled into
        /// the caller, so Init(id, url) sends the declared default for it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string userID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string operatorURL, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string titleBook = "");
        
        /// <summary>
        /// A string with no MarshalAs, so the COM default BSTR is copied into a managed string.
        /// </summary>
        public virtual extern string FollowUpURL { [System.Runtime.InteropServices.DispIdAttribute(11)] get; }
        public virtual extern event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
