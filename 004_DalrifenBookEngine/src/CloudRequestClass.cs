/*
 * Wraps the base COM cloud request, which has only HasErrors, ErrorCode, Cancel and the progress
 * and completion events, and unlike the specialized request classes has no Init. CloudRequest is
 * the interface that CloudScheduler.ScheduleRequest takes.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("99C3A74C-57DF-4E9C-BEAC-B5A3CF97CD79")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._ICloudRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudRequestClass : ICloudRequest, CloudRequest, _ICloudRequestEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Dispatch IDs 2, 3 and 6 match the same members in each specialized cloud request class.
        /// </summary>
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        public virtual extern event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
