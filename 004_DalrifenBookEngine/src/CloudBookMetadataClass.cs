/*
 * Wraps COM cloud metadata for one book, where Init takes a BookDescription. The object reports
 * validity, a book path, which parts have been uploaded, and a list of CloudReadingLocation items
 * read by count and index. Each of those items can be turned into an INavigatable for a renderer.
 * It has neither events nor Dispose.
 */
namespace Dalrifen.BookEngine
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("1849F382-4289-4AC9-AEB6-FA520C0DFE18")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudBookMetadataClass : ICloudBookMetadata, CloudBookMetadata
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] BookDescription Description);
        
        public virtual extern bool IsValid { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        /// <summary>
        /// BookPath has no MarshalAs attribute, so it uses the COM default for strings, a BSTR
        /// copied into a managed string.
        /// </summary>
        public virtual extern string BookPath { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        public virtual extern bool IsMetadataUploaded { [System.Runtime.InteropServices.DispIdAttribute(4)] get; }
        public virtual extern bool IsThumbnailUploaded { [System.Runtime.InteropServices.DispIdAttribute(5)] get; }
        public virtual extern bool IsMediaUploaded { [System.Runtime.InteropServices.DispIdAttribute(6)] get; }
        /// <summary>
        /// ReadingLocationCount and the index taken by GetReadingLocation are both int, and a
        /// negative index is forwarded as is.
        /// </summary>
        public virtual extern int ReadingLocationCount { [System.Runtime.InteropServices.DispIdAttribute(7)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern CloudReadingLocation GetReadingLocation([System.Runtime.InteropServices.In()] int index);
    }
}
