/*
 * Wraps a COM DRM activation object with IsValid and UserName to read, and Next and Reset, which
 * take and return nothing. An instance is what CloudGetFulfilledBooksRequest.Init takes.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("59973F42-B29B-48D8-A027-4569A28936A6")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class DRMActivationClass : IDRMActivation, DRMActivation, IDisposable
    {
        
        public virtual extern bool IsValid { [System.Runtime.InteropServices.DispIdAttribute(1)] get; }
        public virtual extern string UserName { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        /// <summary>
        /// Next returns nothing, so its effect is seen from .NET only through IsValid and UserName
        /// read afterward.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern void Next();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void Reset();
        
        public virtual extern void Dispose();
    }
}
