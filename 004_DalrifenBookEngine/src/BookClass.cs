/*
 * Wraps the COM book object, which is opened with OpenStandalone from a path and a BookTypes value
 * or with OpenFromLibrary from a BookDescription. Its state is read through Opened, Protected,
 * Error, Description, TOCRoot and ProgressionDirection. It creates renderers and searchers, and
 * its bookmark methods take a BaseRenderer. Events from _IBookEvents, among them
 * OnPasswordRequest, reach .NET handlers through connection points. TypeLibType flag 2 is
 * TypeLibTypeFlags.FCanCreate, which marks the coclass creatable.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("AF3B1C33-0D44-429B-A603-ECE64E2C2EB6")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._IBookEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class BookClass : IBook, Book, _IBookEvents_Event, IDisposable
    {
        
        /// <summary>
        /// path crosses as a BSTR that the marshaler allocates and frees around the call.
        /// typeOfBook is sent as its integer value, so BookTypes.None goes out as 0 with no managed
        /// check.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void OpenStandalone([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string path, [System.Runtime.InteropServices.In()] BookTypes typeOfBook);
        
        /// <summary>
        /// The password is not a string: it is an INT_PTR alias, a pointer-sized handle to the
        /// Unicode password.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void ProvidePassword([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasNameAttribute("Dalrifen.BookEngine.INT_PTR")] System.IntPtr password);
        
        public virtual extern bool Opened { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        /// <summary>
        /// The returned interface pointer is wrapped in a runtime callable wrapper typed as
        /// BaseRenderer, the interface that BaseRendererClass implements.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern BaseRenderer CreateRenderer();
        
        public virtual extern bool Protected { [System.Runtime.InteropServices.DispIdAttribute(5)] get; }
        /// <summary>
        /// Error returns a BookError, the interface BookErrorClass implements. Description returns
        /// a BookDescription, the type that OpenFromLibrary and the cloud request Init methods
        /// take.
        /// </summary>
        public virtual extern BookError Error { [System.Runtime.InteropServices.DispIdAttribute(6)] get; }
        public virtual extern BookDescription Description { [System.Runtime.InteropServices.DispIdAttribute(7)] get; }
        public virtual extern TOCNode TOCRoot { [System.Runtime.InteropServices.DispIdAttribute(8)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern void OpenFromLibrary([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] BookDescription descr);
        
        public virtual extern PageProgressionDirection ProgressionDirection { [System.Runtime.InteropServices.DispIdAttribute(10)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern void LoadBookmarks();
        
        /// <summary>
        /// Selection is optional, so AddBookmark(renderer) sends a null interface pointer for it.
        /// The int result here and the int index of DeleteBookmark and GetBookmark pass the managed
        /// side unchecked.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern int AddBookmark([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] BaseRenderer renderer, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Selection Selection = null);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern int AddBookmarkByPosition([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] BaseRenderer renderer, [System.Runtime.InteropServices.In()] double pagePosition);
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern void DeleteBookmark([System.Runtime.InteropServices.In()] int index);
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Bookmark GetBookmark([System.Runtime.InteropServices.In()] int index);
        
        /// <summary>
        /// Dispatch IDs in this class run from 1 to 15 and then 17 to 18, and late-bound callers
        /// must use these exact values rather than member positions.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual extern void SaveBookmarks();
        
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Searcher CreateSearcher();
        
        /// <summary>
        /// These six events come from _IBookEvents, the source interface named in
        /// ComSourceInterfaces, and adding the first handler to one of them connects the event
        /// sink.
        /// </summary>
        public virtual extern event _IBookEvents_OnOpenReportEventHandler OnOpenReport;
        public virtual extern event _IBookEvents_OnPasswordRequestEventHandler OnPasswordRequest;
        public virtual extern event _IBookEvents_OnProgressNotificationEventHandler OnProgressNotification;
        public virtual extern event _IBookEvents_OnReportErrorEventHandler OnReportError;
        public virtual extern event _IBookEvents_OnBookmarkAddedEventHandler OnBookmarkAdded;
        public virtual extern event _IBookEvents_OnBookmarkRemovingEventHandler OnBookmarkRemoving;
        public virtual extern void Dispose();
    }
}
