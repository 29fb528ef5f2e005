/*
 * Wraps a COM cloud request built from a BookDescription, a CloudBookInfo kind and an overwrite
 * flag. It reports through the _ICloudRequestEvents events and the HasErrors and ErrorCode
 * properties. Its Init takes the same first two arguments as CloudGetBookDataRequestClass.Init.
 */
namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("679F8E4D-9349-4C98-8FA0-7C92D1E6947F")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Dalrifen.BookEngine._ICloudRequestEvents\0\0")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class CloudPutBookDataRequestClass : ICloudPutBookDataRequest, CloudPutBookDataRequest, _ICloudRequestEvents_Event, IDisposable
    {
        
        public virtual extern bool HasErrors { [System.Runtime.InteropServices.DispIdAttribute(2)] get; }
        public virtual extern Errors ErrorCode { [System.Runtime.InteropServices.DispIdAttribute(3)] get; }
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// overwriteData is optional and its default is compiled into the call site, so Init(d,
        /// CloudBookInfo.Thumbnail) sends infoType 2 and overwriteData false. The bool crosses as a
        /// VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] BookDescription Description, [System.Runtime.InteropServices.In()] CloudBookInfo infoType, [System.Runtime.InteropServices.In()] bool overwriteData = false);
        
        public virtual extern event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress;
        public virtual extern event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;
        public virtual extern void Dispose();
    }
}
