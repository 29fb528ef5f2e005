/*
 * Wraps a COM DRM request set up with a user name, a password handle, an authentication provider
 * name and a flag. It reports through _IDRMRequestEvents events and through HasErrors and
 * ErrorCode. The password handle is passed by value, so the marshaler neither copies nor frees the
 * memory behind it and the caller owns it for the call. It shares dispatch IDs 1, 2, 3, 6 and 10
 * with the other DRM request classes, so one late-bound path can drive any of them.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("CECB2D61-99BD-47A5-9B08-60AD99F74493")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class DRMActivationRequestClass : IDRMActivationRequest, DRMActivationRequest, _IDRMRequestEvents_Event, IDisposable
    {
        
        /// <summary>
        /// A read-write bool that uses one dispatch ID for both get and put.
        /// </summary>
        public virtual extern bool Synchronous { [System.Runtime.InteropServices.DispIdAttribute(1)] get; [System.Runtime.InteropServices.DispIdAttribute(1)] set; }
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        /// <summary>
        /// Cancel takes and returns nothing, so its effect is seen only through HasErrors,
        /// ErrorCode and the events.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// The password crosses as an INT_PTR alias, a pointer-sized handle, not as a string.
        /// authProvider defaults to "AdobeID" and allCredentials defaults to false.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string user, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasNameAttribute("Dalrifen.BookEngine.INT_PTR")] System.IntPtr password, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string authProvider = "AdobeID", [System.Runtime.InteropServices.In()] bool allCredentials = false);
        
        /// <summary>
        /// Both events come from _IDRMRequestEvents, a different source interface from the cloud
        /// requests' _ICloudRequestEvents, so handlers written for one set do not type-match the
        /// other.
        /// </summary>
        public virtual extern event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
