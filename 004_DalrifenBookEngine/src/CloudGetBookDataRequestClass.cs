/*
 * Wraps a COM cloud request for one kind of a book's data, chosen by the BookDescription and
 * CloudBookInfo passed to Init. Progress and completion arrive through the _ICloudRequestEvents
 * events, and HasErrors and ErrorCode give the result. The other cloud requests use the same
 * source interface, so one handler method can serve several request types.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("C90D0000-8D87-49F4-8739-C48A0C960CD4")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._ICloudRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudGetBookDataRequestClass : ICloudGetBookDataRequest, CloudGetBookDataRequest, _ICloudRequestEvents_Event, IDisposable
    {
        
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// infoType is sent as its integer value (Metadata 0, Media 1, Thumbnail 2,
        /// ReadingLocations 3). The managed side does not check it against these members, so an
        /// integer cast outside them is forwarded too.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] BookDescription Description, [System.Runtime.InteropServices.In()] CloudBookInfo infoType);
        
        public virtual extern event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
