namespace Dalrifen.BookEngine
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("1849F382-4289-4AC9-AEB6-FA520C0DFE18")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudBookMetadataClass : ICloudBookMetadata, CloudBookMetadata
    {
        
        /// <summary>
        /// Metadata is filled from a BookDescription, so Init must run before the other members are
        /// read.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] BookDescription Description);
        
        /// <summary>
        /// Reading locations are fetched one at a time by int index.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern CloudReadingLocation GetReadingLocation([System.Runtime.InteropServices.In()] int index);
    }
}
