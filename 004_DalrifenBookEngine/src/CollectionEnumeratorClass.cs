/*
 * Exposes a COM enumerator as System.Collections.IEnumerator, so foreach steps through items with
 * MoveNext and reads each one with Current.
 */
namespace Dalrifen.BookEngine
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("2C2B33F7-01CD-4AF6-8D24-3554D0EF8701")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CollectionEnumeratorClass : System.Collections.IEnumerator, CollectionEnumerator
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1610743808)]
        public virtual extern bool MoveNext();
        
        /// <summary>
        /// Current comes back as a VARIANT converted to object, so callers cast it to the expected
        /// type. By the IEnumerator contract it is read only after MoveNext returns true.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743809)]
        public virtual extern object Current
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1610743810)]
        public virtual extern void Reset();
    }
}
