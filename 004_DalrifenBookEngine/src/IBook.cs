using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dalrifen.BookEngine {
    /// <summary>
    /// A dual, non-extensible interface of a ComImport type. The order of members here fixes the
    /// vtable slots, so members must not be reordered or removed. The properties stand in the
    /// DispId gaps (3, 5-8, 10) in id order; their ids and slots must be confirmed against the type
    /// library. DispIds matter only for IDispatch callers.
    /// </summary>
    [ComImport, Guid("628359FA-6EAD-460C-8D50-EC014E0C9C48"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IBook {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OpenStandalone([In, MarshalAs(UnmanagedType.BStr)]  string path, [In]  BookTypes typeOfBook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void ProvidePassword([In, ComAliasName("Dalrifen.BookEngine.INT_PTR")]  IntPtr password);
        bool Opened { [DispId(3)] get; } // the DispId must come from the engine's type library
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BaseRenderer CreateRenderer();
        bool Protected { [DispId(5)] get; } // the DispId must come from the engine's type library
        BookError Error { [DispId(6)] get; } // the DispId must come from the engine's type library
        BookDescription Description { [DispId(7)] get; } // the DispId must come from the engine's type library
        TOCNode TOCRoot { [DispId(8)] get; } // the DispId must come from the engine's type library
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void OpenFromLibrary([In, MarshalAs(UnmanagedType.Interface)]  BookDescription descr);
        PageProgressionDirection ProgressionDirection { [DispId(10)] get; } // the DispId must come from the engine's type library
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void LoadBookmarks();
        /// <summary>
        /// The Selection parameter defaults to null, so it can be omitted. The int returned is the
        /// index used by GetBookmark and DeleteBookmark.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        int AddBookmark([In, MarshalAs(UnmanagedType.Interface)]  BaseRenderer renderer, [In ,MarshalAs(UnmanagedType.Interface)] Selection Selection = null);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        int AddBookmarkByPosition([In, MarshalAs(UnmanagedType.Interface)]  BaseRenderer renderer, [In]  double pagePosition);
        /// <summary>
        /// The index comes from AddBookmark or AddBookmarkByPosition. Deleting an entry may shift
        /// the indices of later ones, which is decided by the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void DeleteBookmark([In]  int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Bookmark GetBookmark([In]  int index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void SaveBookmarks();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Searcher CreateSearcher();
    }
}
