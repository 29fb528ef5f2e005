/*
 * Wraps one reading location, as returned by CloudBookMetadata.GetReadingLocation, with a last
 * read time, a double page number and an IsOurs flag.
 */
namespace Dalrifen.BookEngine
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("B939F91A-4E18-4AB2-BB2D-3C5B57CEBBC7")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudReadingLocationClass : ICloudReadingLocation, CloudReadingLocation
    {
        
        /// <summary>
        /// LastReadTime is converted from an OLE Automation DATE, so its Kind is Unspecified and
        /// carries no time zone.
        /// </summary>
        public virtual extern System.DateTime LastReadTime { [System.Runtime.InteropServices.DispIdAttribute(1)] get; }
        public virtual extern double PageNumber { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern bool IsOurs { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        /// <summary>
        /// Takes a Book interface pointer and returns an INavigatable, the type that
        /// BaseRendererClass.NavigateTo accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern INavigatable AsNavigatable([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Book Book);
    }
}
