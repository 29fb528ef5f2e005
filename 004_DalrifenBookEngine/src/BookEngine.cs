using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dalrifen.BookEngine {
    /// <summary>
    /// The "\0\0" ends the null-separated list of source interface names that ComSourceInterfaces
    /// expects. Removing it breaks wiring of the _IDRMRequestEvents events onto this class.
    /// FCanCreate lets callers create the object with new, which activates the coclass by this
    /// GUID.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("4D20C1EE-958D-4C56-B6AA-1BC795F4E065")]
    [ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    public class DRMDeactivationRequestClass : IDRMDeactivationRequest, DRMDeactivationRequest, _IDRMRequestEvents_Event, IDisposable {
        /// <summary>
        /// InternalCall externs have no managed body; the runtime forwards each call to the native
        /// COM object. DispIds must match the type library, or late-bound calls reach the wrong
        /// member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        /// <summary>
        /// Init takes no arguments here, while the fulfilment request's Init at the same DispId
        /// takes a string. Each class binds to its own interface, so the signatures must not be
        /// unified.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Init();
        /// <summary>
        /// Dispose has no DispId, so it is reached only through the vtable of IDisposable, not
        /// through IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// Same event source as the other request classes, so one event handler shape serves every
    /// request type.
    /// </summary>
    [ComImport, ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0"), Guid("5C66C031-300A-4CBC-84DC-57BDC0CAC5D7"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DRMFulfillmentRequestClass : IDRMFulfillmentRequest, DRMFulfillmentRequest, _IDRMRequestEvents_Event, IDisposable {
        /// <summary>
        /// Cancel is DispId 6 on every request class, so code calling it late-bound through
        /// IDispatch works on any of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        /// <summary>
        /// The argument goes over as a BSTR. A null string reaches the native side as a null BSTR,
        /// which COM treats as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Init([In, MarshalAs(UnmanagedType.BStr)]  string acsm);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// Unlike the other request classes, this one carries no FCanCreate flag. Its only own member
    /// is Cancel, alongside the shared request events.
    /// </summary>
    [ComImport, Guid("684DDD6B-CF58-4253-B720-898C7838547C"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    public class DRMRequestClass : IDRMRequest, DRMRequest, _IDRMRequestEvents_Event, IDisposable {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    [ComImport, Guid("5C6C8CBC-2484-46CB-90FF-43FA23A459A8"), ClassInterface(ClassInterfaceType.None)]
    public class DRMSchedulerClass : IDRMScheduler, DRMScheduler {
        /// <summary>
        /// The request crosses as a COM interface pointer. Any of the request classes above can be
        /// passed, since each implements DRMRequest.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void ScheduleRequest([In, MarshalAs(UnmanagedType.Interface)]  DRMRequest request);
        /// <summary>
        /// Requests passed to ScheduleRequest are handed to the engine here. The order of the two
        /// calls is the caller's responsibility.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void ProcessRequests();
    }
    [ComImport, Guid("1648A4CC-B3BF-4862-B104-6F3D525B8C86"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IDRMRequestEvents\0\0")]
    public class DRMSyncAccountInfoRequestClass : IDRMSyncAccountInfoRequest, DRMSyncAccountInfoRequest, _IDRMRequestEvents_Event, IDisposable {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Cancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Init();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// DispId 1610743808 (0x60020000) is the id the type library gives a member with no explicit
    /// id. It must stay as is for IDispatch callers.
    /// </summary>
    [ComImport, Guid("19CD7B61-A237-463E-BF64-7937820E54EC"), ClassInterface(ClassInterfaceType.None)]
    public class DisposableClass : IDisposable, Disposable {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)]
        public virtual extern void Dispose();
    }
    
    /// <summary>
    /// Creatable through new by its GUID.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("5D3E9C84-0D51-40D3-BCC4-64F8D51FA4A7"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EngineClass : IEngine, Engine {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void DispatchBackgroundTasks();
    }
    [Guid("60E80944-743A-44BD-9B74-6F767CC38166"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class EnumerableCollectionClass : IEnumerable, EnumerableCollection {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. Together with the custom marshaler, it turns the native
        /// IEnumVARIANT into an IEnumerator, so foreach works over the collection. Elements come
        /// back as object and need casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType=
                                                                          "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"
        )]
        public virtual extern IEnumerator GetEnumerator();
    }
    [ComImport, Guid("38BF3B34-57CA-4336-99AB-29DFA2775CBE"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Dalrifen.BookEngine._IRendererEvents\0\0")]
    public class EpubRendererClass : IEpubRenderer, EpubRenderer, _IRendererEvents_Event, IDisposable {
        /// <summary>
        /// Delta is a double; its units follow the native renderer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void ScrollBy([In]  double delta);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void UpdateScreenSize();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void RenderScreen();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void NavigateTo([In, MarshalAs(UnmanagedType.Interface)]  INavigatable _navigatable);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void OnMouseEvent([In, MarshalAs(UnmanagedType.Interface)]  MouseEvent evt);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern uint getHighlightColor([In]  HighlightType hlType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void setHighlightColor([In]  HighlightType hlType, [In]  uint color);
        /// <summary>
        /// The length defaults to 80 when omitted. The default is compiled into the caller, so
        /// changing it here only affects code rebuilt against this file.
        /// </summary>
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
        /// <summary>
        /// Both objects must come from this renderer, for example from GetVisualObject. The bool
        /// reports whether the merge happened.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern bool TryMerge([In, MarshalAs(UnmanagedType.Interface)]  IVisualObject lhs, [In, MarshalAs(UnmanagedType.Interface)]  IVisualObject rhs);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void Suspend();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void Resume();
        /// <summary>
        /// Arguments run clockwise from the top: top, right, bottom, left. Swapping them mixes up
        /// horizontal and vertical margins without any error.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern void SetMargins([In]  int top, [In]  int Right, [In]  int bottom, [In]  int Left);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
    /// <summary>
    /// A dual, non-extensible interface of a ComImport type. The order of members here fixes the
    /// vtable slots, so members must not be reordered, inserted or removed. DispIds matter only for
    /// IDispatch callers.
    /// </summary>
    [ComImport, Guid("628359FA-6EAD-460C-8D50-EC014E0C9C48"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IBook {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OpenStandalone([In, MarshalAs(UnmanagedType.BStr)]  string path, [In]  BookTypes typeOfBook);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void ProvidePassword([In, ComAliasName("Dalrifen.BookEngine.INT_PTR")]  int password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BaseRenderer CreateRenderer();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void OpenFromLibrary([In, MarshalAs(UnmanagedType.Interface)]  BookDescription descr);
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
    /// <summary>
    /// Values cross the COM boundary as plain integers and must match the engine. Silence is -1 so
    /// that it orders below Message, which keeps comparisons such as severity &gt;= Warning
    /// meaningful.
    /// </summary>
    public enum ErrorSeverity {
        Silence = -1, Message = 0, Warning = 1, Error = 2, FatalError = 3, 
    }
    /// <summary>
    /// Codes are returned by the native engine as integers, so every value is fixed. Insert nothing
    /// in the middle and renumber nothing; new codes go after 226. UNKNOWN_ERROR is -1 and
    /// NO_ERRORS is 0, so a zero code means success.
    /// </summary>
    public enum Errors {
        UNKNOWN_ERROR = -1, NO_ERRORS = 0, INVALID_URL = 1, CANT_OPEN_REQUEST = 2, CANT_CONNECT = 3, CANT_SEND = 4, CANT_READ = 5, NO_INTERNET = 6, STREAM_DATA_ERROR = 7, TIMEOUT = 8, 
        NAME_NOT_RESOLVED = 9, INTERNET_ERROR = 10, USER_BREAK = 11, ACT_CERTIFICATE_INVALID = 12, ACT_CERTIFICATE_SYNTAX = 13, ACT_NOT_READY = 14, ACT_TOO_MANY_ACTIVATIONS = 15, ADEPT_SIGNIN_ERROR = 16, 
        ADEPT_UUID_SYNTAX = 17, ADEPT_BAD_PARTITION = 18, ADEPT_BAD_USER_CREDENTIALS = 19, ADEPT_CONTENT_LICENSE = 20, ADEPT_CONTENT_RESOURCE = 21, ADEPT_CONTENT_VERSION = 22, ADEPT_CORE_ACTIVATION_CERT_NOT_FOUND = 23, ADEPT_CORE_ACTIVATION_TOKEN_EXPIRED = 24, 
        ADEPT_CORE_ACTIVATION_TOKEN_SIGNATURE = 25, ADEPT_CORE_BAD_EDEN_GUID = 26, ADEPT_CORE_BAD_LICENSE_CERTIFICATE = 27, ADEPT_CORE_BAD_PRIVATE_LICENSE_KEY = 28, ADEPT_CORE_DECRYPT_LICENSE_KEY = 29, ADEPT_CORE_DEVICE_ID_NOT_FOUND = 30, ADEPT_CORE_DEVICE_NOT_ACTIVATED = 31, ADEPT_CORE_DEVICE_TYPE_MISMATCH = 32, 
        ADEPT_CORE_DUPLICATE_LOAN_TOKENS = 33, ADEPT_CORE_ENC_MISMATCH = 34, ADEPT_CORE_EXPIRED = 35, ADEPT_CORE_FINGERPRINT_MISMATCH = 36, ADEPT_CORE_INVALID_ACTIVATION_SERVICE_INFO = 37, ADEPT_CORE_INVALID_CREDENTIALS = 38, ADEPT_CORE_INVALID_ENCRYPTED_KEY = 39, ADEPT_CORE_INVALID_EXPIRATION = 40, 
        ADEPT_CORE_INVALID_LOAN_TOKEN = 41, ADEPT_CORE_INVALID_PUBLIC_LICENSE_KEY = 42, ADEPT_CORE_KEY_INFO_INVALID = 43, ADEPT_CORE_KEY_MISMATCH = 44, ADEPT_CORE_KEY_SCRAMBLE = 45, ADEPT_CORE_LICENSE_CERT_NOT_FOUND = 46, ADEPT_CORE_LICENSE_SIGNATURE = 47, ADEPT_CORE_LOAN_CERT_MISSING = 48, 
        ADEPT_CORE_LOAN_NOT_ON_RECORD = 49, ADEPT_CORE_LOAN_SIGNATURE = 50, ADEPT_CORE_LOAN_TOKEN_NOT_FOUND = 51, ADEPT_CORE_LOCKBOX_DECRYPT = 52, ADEPT_CORE_LOCKBOX_DESCRAMBLING_FAILED = 53, ADEPT_CORE_LOCKBOX_FORMAT = 54, ADEPT_CORE_MISSING_LICENSE_CERTIFICATE = 55, ADEPT_CORE_NO_DEVICES = 56, 
        ADEPT_CORE_NO_LICENSE = 57, ADEPT_CORE_NO_LICENSE_URL = 58, ADEPT_CORE_NO_LOAN_TOKENS_FOUND = 59, ADEPT_CORE_NO_LOCKBOX = 60, ADEPT_CORE_OPERATOR_MISMATCH = 61, ADEPT_CORE_PART_ACCESS_DENIED = 62, ADEPT_CORE_PASSHASH_NOT_FOUND = 63, ADEPT_CORE_USER_CREDENTIALS_NOT_FOUND = 64, 
        ADEPT_CORE_USER_ID_NOT_FOUND = 65, ADEPT_CORE_USER_NOT_ACTIVATED = 66, ADEPT_CORE_WRONG_DEVICE = 67, ADEPT_CORE_WRONG_DEVICE_TYPE = 68, ADEPT_CRYPT_HANDLER_FAILED = 69, ADEPT_DOCUMENT_CREATE_ERROR = 70, ADEPT_DOCUMENT_EMPTY = 71, ADEPT_DOCUMENT_OPEN_ERROR = 72, 
        ADEPT_DOCUMENT_TOO_SHORT = 73, ADEPT_DOCUMENT_TYPE_UNKNOWN = 74, ADEPT_INCOMPATIBLE_WORKFLOWS = 75, ADEPT_INTERNAL = 76, ADEPT_INVALID_FULFILLMENT_ITEM = 77, ADEPT_IO = 78, ADEPT_IO_NON_SEQUENTIAL = 79, ADEPT_JOINACCOUNT_ERROR = 80, 
        ADEPT_MALFORMED_RESPONSE = 81, ADEPT_NETWORK = 82, ADEPT_NOT_ACTIVATED = 83, ADEPT_NOT_READY = 84, ADEPT_NO_ANONYMOUS_USER = 85, ADEPT_NO_DECRYPT_INFO = 86, ADEPT_NO_FULFILLMENT_RESULT = 87, ADEPT_NO_OPERATOR_URL = 88, 
        ADEPT_NO_PARTITION = 89, ADEPT_NO_TOKEN = 90, ADEPT_NO_VALID_LICENSE = 91, ADEPT_PASSHASH_CANCELLED = 92, ADEPT_PROCESSOR_STATE = 93, ADEPT_REQUEST_EXPIRED = 94, ADEPT_RIGHTS_XML_PARSE_ERROR = 95, ADEPT_SIGNIN_METHOD_UNKNOWN = 96, 
        ADEPT_UNKNOWN = 97, ADEPT_USER_NOT_ACTIVATED = 98, ADEPT_XML_SYNTAX = 99, AUTH_BAD_DEVICE_KEY = 100, AUTH_BAD_DEVICE_KEY_OR_PKCS12 = 101, AUTH_BAD_SERVER_RESPONSE = 102, AUTH_CERTIFICATE_INVALID = 103, AUTH_CERTIFICATE_SYNTAX = 104, 
        AUTH_NOT_READY = 105, AUTH_FAILED = 106, BAD_LOAN_ID = 107, CSS_PARSE_ERROR = 108, CSS_UNSUPPORTED = 109, DL_BOOK_COULD_NOT_BE_OPENED = 110, EMBED_CANNOT_OPEN = 111, EMBED_EMPTY_STREAM = 112, ENC_MISSING_VOUCHERID = 113, 
        IO_CANNOT_CREATE_FILE = 114, IO_CANNOT_GET_FILE_SIZE = 115, IO_CANNOT_MEMMAP = 116, IO_CANNOT_OPEN = 117, IO_CANNOT_REMOVE = 118, IO_CANNOT_SEEK = 119, IO_DATA_URL_SYNTAX = 120, IO_DOCUMENT_WRITE = 121, IO_NOT_DATA_URL = 122, 
        IO_NO_UNIQUE_FILE_PATH = 123, IO_READ = 124, IO_TEMP_FILE_WRITE = 125, IO_UNSUPPORTED_URL = 126, IO_WRITE = 127, IO_ZIP_INFLATE_BUF_ERROR = 128, LIC_CERTIFICATE_INVALID = 129, LIC_CERTIFICATE_SYNTAX = 130, LIC_INTERNAL_ERROR = 131, 
        LIC_INVALID_RESPONSE = 132, LIC_LICENSE_MISSING_OR_MALFORMED = 133, LIC_MALFORMED_RESPONSE = 134, LIC_TOO_MANY_LICENSE_URLS = 135, LIC_TOO_MANY_LOANS = 136, LIC_NO_ITEMS_AVAILABLE = 137, LIC_NO_DISTRIBUTION_RIGHTS = 138, LIC_ALREADY_FULFILLED_BY_ANOTHER_USER = 139, 
        LYT_BAD_PROPERTY = 140, PDF_APS_SECURITY_HANDLER = 141, PDF_BKMK_INVALID = 142, PDF_EBX_NOT_UPGRADED_LICENSE = 143, PDF_INTERNAL_ERROR = 144, PDF_POSITION_INVALID = 145, PDF_STD_SECURITY_PASSWORD = 146, PDF_T3_DOC_EXCEPTION = 147, 
        PDF_T3_INTERNAL_EXCEPTION = 148, PDF_T3_RENDERING_EVENT = 149, PDF_UNKNOWN_SECURITY_HANDLER = 150, PKG_ARCHIVE_ERROR = 151, PKG_ARTIFICIAL_PAGE_BREAKS = 152, PKG_BAD_FIND = 153, PKG_BAD_GET_TEXT = 154, PKG_BAD_HIGHLIGHT = 155, 
        PKG_BAD_INDEX = 156, PKG_BAD_LOCATION = 157, PKG_BAD_REF = 158, PKG_BAD_SUBDOC_IDX = 159, PKG_BKMK_INVALID = 160, PKG_COMPRESSED_SIZE_TOO_BIG = 161, PKG_DOC_GET_LOC = 162, PKG_DOC_OPEN_FAILED = 163, PKG_ENCRYPTION_XML = 164, 
        PKG_ENCRYPTION_XML_NO_RESOURCE = 165, PKG_ENCRYPTION_XML_SYNTAX = 166, PKG_ENTRY_NOT_FOUND = 167, PKG_ERROR_IN_SUBDOC = 168, PKG_IMAGE_TOO_LARGE = 169, PKG_INTERNAL_ERROR = 170, PKG_MISSING_ATTR = 171, PKG_MISSING_ELEMENT = 172, 
        PKG_NO_KNOWN_ENTRY = 173, PKG_NO_ROOT = 174, PKG_NO_SUBDOCS = 175, PKG_NO_SUBDOC_RENDERER = 176, PKG_PAGEMAP_UNREADABLE = 177, PKG_RENDERER_RESTORE_HIGHLIGHTS_DIFFERENT_ORDER = 178, PKG_RESOURCE_TOO_LONG = 179, PKG_SUBDOC_NOT_FOUND = 180, 
        PKG_UNREADABLE_OPF = 181, PKG_XML_PARSE_ERROR = 182, PXF_BAD_FIND = 183, PXF_BAD_LOCATION = 184, STREAM_ERROR = 185, T3R_T3_EXCEPTION = 186, WXF_FONTS_TOO_LONG = 187, XML_ASYNCHRONOUS_ENTITY = 188, 
        XML_DOCUMENT_IS_NOT_STANDALONE = 189, XML_DUPLICATE_ATTRIBUTE = 190, XML_ENTITY_DECLARED_IN_PARAMETER_ENTITY = 191, XML_ERROR_IN_PROCESSING_EXTERNAL_ENTITY_REFERENCE = 192, XML_ILLEGAL_PARAMETER_ENTITY_REFERENCE = 193, 
        XML_INCORRECT_ENCODING_SPECIFIED = 194, XML_JUNK_AFTER_DOCUMENT_ELEMENT = 195, XML_MISMATCHED_TAG = 196, XML_NOT_WELL_FORMED = 197, XML_NO_ELEMENT_FOUND = 198, XML_OUT_OF_MEMORY = 199, XML_PARTIAL_CHARACTER = 200, 
        XML_RECURSIVE_ENTITY_REFERENCE = 201, XML_REFERENCE_TO_BINARY_ENTITY = 202, XML_REFERENCE_TO_EXTERNAL_ENTITY_IN_ATTRIBUTE = 203, XML_REFERENCE_TO_INVALID_CHARACTER_NUMBER = 204, XML_REQUESTED_FEATURE_REQUIRES_XML_DTD = 205, 
        XML_SETTING_CHANGE_AFTER_START = 206, XML_SYNTAX_ERROR = 207, XML_UNBOUND_PREFIX = 208, XML_UNCLOSED_CDATA_SECTION = 209, XML_UNCLOSED_TOKEN = 210, XML_UNDEFINED_ENTITY = 211, XML_UNEXPECTED_DOCTYPE_NAME = 212, 
        XML_UNEXPECTED_PARSER_STATE = 213, XML_UNKNOWN_ENCODING = 214, XML_USER_HANDLER_ERROR = 215, XML_XML_DECLARATION_NOT_AT_START_OF_EXTERNAL_ENTITY = 216, ZIP_BAD_EOA_LENGTH = 217, ZIP_BAD_EOA_SIGNATURE = 218, ZIP_BAD_OFFSET = 219, 
        ZIP_NOT_ZIP_ARCHIVE = 220, ZIP_TOO_FEW_ENTRIES = 221, CLOUD_WRONG_RESPONSE = 222, CLOUD_WRONG_DATA = 223, CLOUD_WRONG_BOOK = 224, CLOUD_UNKNOWN_MIME_TYPE = 225, CLOUD_CONFLICT = 226, 
    }
    /// <summary>
    /// Integer values are passed to the engine as they stand; names may be changed but values may
    /// not.
    /// </summary>
    public enum Fit {
        NoFit = 0, Width = 1, page = 2, TwoPages = 3, Reflow = 4, 
    }
    /// <summary>
    /// The values start at 1, so default(HighlightType), which is 0, is not a named member. Use an
    /// explicit value when passing it to getHighlightColor or setHighlightColor.
    /// </summary>
    public enum HighlightType {
        CurrentSelection = 1, Active = 2, Annotation = 3, Search = 4, SearchActive = 5, 
    }
}
