/*
 * Wraps a COM cloud request that takes no input, since Init has no parameters. Progress and
 * completion arrive as OnRequestProgress and OnRequestComplete events, and HasErrors and ErrorCode
 * expose the outcome. Its dispatch IDs 2, 3, 6 and 10 match those of the other cloud request
 * classes, so late-bound code can use one set of IDs for all of them.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("C9D8C217-269D-423B-9C2D-95E5FAD837D0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._ICloudRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudAdjustBooksRequestClass : ICloudAdjustBooksRequest, CloudAdjustBooksRequest, _ICloudRequestEvents_Event, IDisposable
    {
        
        /// <summary>
        /// A failing HRESULT from any member is raised in .NET as an exception rather than
        /// returned, because no member uses PreserveSig.
        /// </summary>
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init();
        
        public virtual extern event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
