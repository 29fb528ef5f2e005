/*
 * Binds a .NET class to a COM renderer object, so the runtime forwards each member call to the
 * server registered under the class GUID, and late-bound callers pick members by dispatch ID. A
 * BaseRenderer is what Book.CreateRenderer returns and what Book.AddBookmark takes. NavigateTo
 * accepts the INavigatable that CloudReadingLocation.AsNavigatable returns. The six events belong
 * to the source interface named in ComSourceInterfaces, and adding a handler hooks the server's
 * connection point. With ClassInterfaceType.None no class interface is exposed, so COM clients see
 * only the implemented interfaces, and since no member uses PreserveSig a failing HRESULT is
 * raised in .NET as an exception.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("10C196FB-5C7A-443D-8A84-945AE7FF51B5")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._IRendererEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class BaseRendererClass : IRenderer, BaseRenderer, _IRendererEvents_Event, IDisposable
    {
        
        /// <summary>
        /// The getter and setter share dispatch ID 1, and IDispatch tells them apart by
        /// property-get versus property-put invoke kind, so both must keep the server's ID.
        /// </summary>
        public virtual extern double Scroll { [System.Runtime.InteropServices.DispIdAttribute(1)] get; [System.Runtime.InteropServices.DispIdAttribute(1)] set; }
        public virtual extern double EndPosition { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern double ScreenExtent { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        /// <summary>
        /// delta is a by-value double, and the managed side forwards it with no range check.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void ScrollBy([System.Runtime.InteropServices.In()] double delta);
        
        public virtual extern int PageCount { [System.Runtime.InteropServices.DispIdAttribute(5)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void UpdateScreenSize();
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern void RenderScreen();
        
        public virtual extern int CurrentPage { [System.Runtime.InteropServices.DispIdAttribute(8)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern void NavigateTo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] INavigatable navigatable);
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void OnMouseEvent([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MouseEvent evt);
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern uint getHighlightColor([System.Runtime.InteropServices.In()] HighlightType hlType);
        
        /// <summary>
        /// The color is a 32-bit unsigned value passed unchanged, the same type getHighlightColor
        /// returns, so a value read for one HighlightType can be written for another.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern void setHighlightColor([System.Runtime.InteropServices.In()] HighlightType hlType, [System.Runtime.InteropServices.In()] uint color);
        
        public virtual extern Selection Selection { [System.Runtime.InteropServices.DispIdAttribute(13)] get; }
        /// <summary>
        /// Write-only, because there is no getter, so code that reads Surface does not compile.
        /// </summary>
        public virtual extern ISurface Surface { [System.Runtime.InteropServices.DispIdAttribute(14)] set; }
        /// <summary>
        /// length is a C# optional parameter whose default is written into each call site, so
        /// GetTextFromPage(p) sends length 80. The returned BSTR is copied into a managed string
        /// and freed by the marshaler.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetTextFromPage([System.Runtime.InteropServices.In()] double pagePosition, [System.Runtime.InteropServices.In()] int length = 80);
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern bool IsObjectVisible([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IVisualObject obj);
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern IVisualObject GetVisualObject([System.Runtime.InteropServices.In()] int x, [System.Runtime.InteropServices.In()] int y, [System.Runtime.InteropServices.In()] VisualObjectTypes types);
        
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        public virtual extern bool TryMerge([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IVisualObject lhs, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IVisualObject rhs);
        
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        public virtual extern void Suspend();
        
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        public virtual extern void Resume();
        
        /// <summary>
        /// A pointer-sized handle passed as is, so the marshaler neither copies nor frees what it
        /// points to and the caller keeps ownership.
        /// </summary>
        public virtual extern System.IntPtr BookmarkIcon { [System.Runtime.InteropServices.DispIdAttribute(21)] set; }
        /// <summary>
        /// Each extern event adds or removes a delegate through the runtime's connection-point
        /// event provider, and the first handler on an event sets up the sink.
        /// </summary>
        public virtual extern event _IRendererEvents_OnScreenChangedEventHandler OnScreenChanged;
        public virtual extern event _IRendererEvents_OnScrollChangedEventHandler OnScrollChanged;
        public virtual extern event _IRendererEvents_OnPageChangedEventHandler OnPageChanged;
        public virtual extern event _IRendererEvents_OnFitChangedEventHandler OnFitChanged;
        public virtual extern event _IRendererEvents_OnLinkRequestedEventHandler OnLinkRequested;
        public virtual extern event _IRendererEvents_OnSelectionChangedEventHandler OnSelectionChanged;
        /// <summary>
        /// Dispose is forwarded to the COM object like the other members and is the member that
        /// satisfies IDisposable.
        /// </summary>
        public virtual extern void Dispose();
    }
}
