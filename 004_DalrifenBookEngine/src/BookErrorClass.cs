/*
 * Reads an error object from the COM engine, as returned by Book.Error, which holds a Code from
 * Errors, an ErrorSeverity and a list of string parameters reached by count and index.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.GuidAttribute("0602FCA4-8E1D-43CE-8A49-944BB1527919")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class BookErrorClass : IBookError, BookError, IDisposable
    {
        
        public virtual extern Errors Code { [System.Runtime.InteropServices.DispIdAttribute(1)] get; }
        public virtual extern ErrorSeverity ErrorSeverity { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        /// <summary>
        /// Count and index are both uint, so a loop from 0 up to getParametersCount needs no casts.
        /// Each item returns as a BSTR that the marshaler copies into a managed string and then
        /// frees.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern uint getParametersCount();
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getParameterItem([System.Runtime.InteropServices.In()] uint index);
        
        public virtual extern void Dispose();
    }
}
