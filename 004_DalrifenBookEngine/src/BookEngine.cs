/*
 * Declares managed wrappers for the book engine's COM classes: DRM request types, a DRM scheduler,
 * an engine root object, an enumerable collection and an EPUB renderer. Each class is marked
 * ComImport with ClassInterfaceType.None and has only extern members, so the runtime creates the
 * COM object from the class GUID and forwards every property, method and event to it. The request
 * classes share the same members and the _IDRMRequestEvents source interface for progress and
 * completion events. EngineClass returns a DRMScheduler whose ScheduleRequest accepts a
 * DRMRequest, and ProcessRequests is a separate call on that scheduler.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dalrifen.BookEngine {
    /// <summary>
    /// ComSourceInterfaces maps the COM _IDRMRequestEvents source to the .NET events declared
    /// below, so adding a handler registers a sink with the COM object. Unlike the fulfillment
    /// request, Init here takes no argument.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("4D20C1EE-958D-4C56-B6AA-1BC795F4E065")]
    [ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    public class DRMDeactivationRequestClass : IDRMDeactivationRequest, DRMDeactivationRequest, _IDRMRequestEvents_Event, IDisposable {
        /// <summary>
        /// A single DispId serves both accessors, so the getter and setter address the same COM
        /// property.
        /// </summary>
        public virtual extern bool Synchronous { [DispId(1)] get; [DispId(1)] set; }
        public virtual extern bool HasErrors { [DispId(2)] get; }
        public virtual extern Errors ErrorCode { [DispId(3)] get; }
        /// <summary>
        /// InternalCall with extern means the body comes from the runtime, which dispatches the
        /// call to the COM object rather than to managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Init();
        /// <summary>
        /// Handlers run when the COM object raises the matching member of _IDRMRequestEvents.
        /// </summary>
        public virtual extern event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        /// <summary>
        /// Calls the COM object's own Dispose through the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// Same shared request members as the deactivation request, plus an Init that takes a string
    /// and a FulfilledBookUrl property.
    /// </summary>
    [ComImport, ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0"), Guid("5C66C031-300A-4CBC-84DC-57BDC0CAC5D7"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DRMFulfillmentRequestClass : IDRMFulfillmentRequest, DRMFulfillmentRequest, _IDRMRequestEvents_Event, IDisposable {
        public virtual extern bool Synchronous { [DispId(1)] get; [DispId(1)] set; }
        public virtual extern bool HasErrors { [DispId(2)] get; }
        public virtual extern Errors ErrorCode { [DispId(3)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Init([In, MarshalAs(UnmanagedType.BStr)]  string acsm);
        /// <summary>
        /// Read-only, with no setter declared.
        /// </summary>
        public virtual extern string FulfilledBookUrl { [DispId(11)] get; }
        public virtual extern event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// The base request class has no TypeLibType FCanCreate flag and no Init, and otherwise carries
    /// the same members as the other request classes.
    /// </summary>
    [ComImport, Guid("684DDD6B-CF58-4253-B720-898C7838547C"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    public class DRMRequestClass : IDRMRequest, DRMRequest, _IDRMRequestEvents_Event, IDisposable {
        public virtual extern bool Synchronous { [DispId(1)] get; [DispId(1)] set; }
        public virtual extern bool HasErrors { [DispId(2)] get; }
        public virtual extern Errors ErrorCode { [DispId(3)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        public virtual extern event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// The scheduler class declares no event source and no Dispose.
    /// </summary>
    [ComImport, Guid("5C6C8CBC-2484-46CB-90FF-43FA23A459A8"), ClassInterface(ClassInterfaceType.None)]
    public class DRMSchedulerClass : IDRMScheduler, DRMScheduler {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void ScheduleRequest([In, MarshalAs(UnmanagedType.Interface)]  DRMRequest request);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void ProcessRequests();
    }
    /// <summary>
    /// Its Init takes no argument, like the deactivation request.
    /// </summary>
    [ComImport, Guid("1648A4CC-B3BF-4862-B104-6F3D525B8C86"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    public class DRMSyncAccountInfoRequestClass : IDRMSyncAccountInfoRequest, DRMSyncAccountInfoRequest, _IDRMRequestEvents_Event, IDisposable {
        public virtual extern bool Synchronous { [DispId(1)] get; [DispId(1)] set; }
        public virtual extern bool HasErrors { [DispId(2)] get; }
        public virtual extern Errors ErrorCode { [DispId(3)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Init();
        public virtual extern event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// Exposes only Dispose, through both IDisposable and Disposable.
    /// </summary>
    [ComImport, Guid("19CD7B61-A237-463E-BF64-7937820E54EC"), ClassInterface(ClassInterfaceType.None)]
    public class DisposableClass : IDisposable, Disposable {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        public virtual extern void Dispose();
    }
    
    /// <summary>
    /// Every property is get-only, and each one returns another COM object wrapped by the runtime.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("5D3E9C84-0D51-40D3-BCC4-64F8D51FA4A7"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EngineClass : IEngine, Engine {
        public virtual extern Library Library { [DispId(1)] get; }
        public virtual extern DRMScheduler DRMScheduler { [DispId(2)] get; }
        public virtual extern CloudScheduler CloudScheduler { [DispId(3)] get; }
        public virtual extern DRMActivation CurrentActivation { [DispId(4)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void DispatchBackgroundTasks();
    }
    /// <summary>
    /// Enumeration goes through GetEnumerator. A foreach over this class uses the converted
    /// enumerator.
    /// </summary>
    [Guid("60E80944-743A-44BD-9B74-6F767CC38166"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class EnumerableCollectionClass : IEnumerable, EnumerableCollection {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType=
                                                                          "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"
        )]
        public virtual extern IEnumerator GetEnumerator();
    }
    /// <summary>
    /// ComSourceInterfaces ties _IRendererEvents to the six On...Changed and OnLinkRequested events
    /// below.
    /// </summary>
    [ComImport, Guid("38BF3B34-57CA-4336-99AB-29DFA2775CBE"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IRendererEvents\0\0")]
    public class EpubRendererClass : IEpubRenderer, EpubRenderer, _IRendererEvents_Event, IDisposable {
        /// <summary>
        /// Scroll, EndPosition and ScreenExtent are doubles, so scroll positions are fractional
        /// values rather than page indexes.
        /// </summary>
        public virtual extern double Scroll { [DispId(1)] get; [DispId(1)] set; }
        public virtual extern double EndPosition { [DispId(2)] get; }
        public virtual extern double ScreenExtent { [DispId(3)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void ScrollBy([In]  double delta);
        /// <summary>
        /// Page numbers are ints, unlike the double scroll positions.
        /// </summary>
        public virtual extern int PageCount { [DispId(5)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void UpdateScreenSize();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void RenderScreen();
        public virtual extern int CurrentPage { [DispId(8)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void NavigateTo([In, MarshalAs(UnmanagedType.Interface)]  INavigatable navigatable);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void OnMouseEvent([In, MarshalAs(UnmanagedType.Interface)]  MouseEvent evt);
        /// <summary>
        /// Colours travel as uint values per HighlightType, and the setter below takes the same
        /// pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern uint getHighlightColor([In]  HighlightType hlType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void setHighlightColor([In]  HighlightType hlType, [In]  uint color);
        public virtual extern Selection Selection { [DispId(13)] get; }
        /// <summary>
        /// Set-only: a caller can assign the surface but can't read it back.
        /// </summary>
        public virtual extern ISurface Surface { [DispId(14)] set; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetTextFromPage([In]  double pagePosition, [In]  int length = 80);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern bool IsObjectVisible([In, MarshalAs(UnmanagedType.Interface)]  IVisualObject obj);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IVisualObject GetVisualObject([In]  int x, [In]  int y, [In]  VisualObjectTypes types);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern bool TryMerge([In, MarshalAs(UnmanagedType.Interface)]  IVisualObject lhs, [In, MarshalAs(UnmanagedType.Interface)]  IVisualObject rhs);
        /// <summary>
        /// Suspend and Resume are separate calls with no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void Suspend();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void Resume();
        /// <summary>
        /// Set-only raw handle, passed to COM as a pointer-sized value without marshalling.
        /// </summary>
        public virtual extern System.IntPtr BookmarkIcon { [DispId(21)] set; }
        /// <summary>
        /// Both accessors share DispId 24.
        /// </summary>
        public virtual extern double FontSize { [DispId(24)] get; [DispId(24)] set; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern void SetMargins([In]  int top, [In]  int Right, [In]  int bottom, [In]  int Left);
        public virtual extern event _IRendererEvents_OnScreenChangedEventHandler OnScreenChanged;
        public virtual extern event _IRendererEvents_OnScrollChangedEventHandler OnScrollChanged;
        public virtual extern event _IRendererEvents_OnPageChangedEventHandler OnPageChanged;
        public virtual extern event _IRendererEvents_OnFitChangedEventHandler OnFitChanged;
        public virtual extern event _IRendererEvents_OnLinkRequestedEventHandler OnLinkRequested;
        public virtual extern event _IRendererEvents_OnSelectionChangedEventHandler OnSelectionChanged;
        /// <summary>
        /// Forwards Dispose to the COM renderer, like the request classes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
}
