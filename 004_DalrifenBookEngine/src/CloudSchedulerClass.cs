/*
 * Wraps a COM scheduler whose ScheduleRequest takes one CloudRequest interface pointer per call
 * and whose ProcessRequests takes nothing.
 */
namespace Dalrifen.BookEngine
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("B9ED3BAB-7746-4B9D-BEED-16899AC5C733")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudSchedulerClass : ICloudScheduler, CloudScheduler
    {
        
        /// <summary>
        /// A null request is passed as a null interface pointer with no managed check.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void ScheduleRequest([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] CloudRequest request);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void ProcessRequests();
    }
}
