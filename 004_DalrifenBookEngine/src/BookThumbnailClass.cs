/*
 * Wraps a COM thumbnail object for a book, where Generate takes a Book, Load and Set move a bitmap
 * as a pointer-sized handle, and Remove, Close and IsExist handle its stored state. Generate, Set
 * and Remove return a VARIANT_BOOL mapped to a .NET bool. A failing HRESULT from any member is
 * raised as an exception, since none uses PreserveSig.
 */
namespace Dalrifen.BookEngine
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("4309A2D5-9DBC-43CB-8DCB-54FA322D3C00")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class BookThumbnailClass : IBookThumbnail, BookThumbnail
    {
        
        /// <summary>
        /// openedBook is passed as a Book interface pointer, and the managed side checks neither
        /// that it is open nor that it is non-null.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern bool Generate([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Book openedBook);
        
        /// <summary>
        /// Returns the bitmap as an INT_PTR alias, a pointer-sized handle.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("Dalrifen.BookEngine.INT_PTR")]
        public virtual extern System.IntPtr Load();
        
        /// <summary>
        /// Takes the bitmap handle in the same form that Load returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern bool Set([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.ComAliasNameAttribute("Dalrifen.BookEngine.INT_PTR")] System.IntPtr thumbnailBitmap);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern bool Remove();
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern void Close();
        /// <summary>
        /// Read-only bool with no setter, so it cannot be assigned from .NET.
        /// </summary>
        public virtual extern bool IsExist { [System.Runtime.InteropServices.DispIdAttribute(6)] get; }
    }
}
