/*
 * Delegate types for the engine's COM events, one per event method, each matching the parameters
 * of the source interface method it is raised for. ComVisible(false) keeps them out of any type
 * library exported from this assembly. The MarshalAs attributes fix how each argument arrives:
 * Interface for engine objects and BStr for the string.
 */
namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Every book event passes the Book that raised it as its first argument, so one handler can be
	/// attached to several books.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IBookEvents_OnOpenReportEventHandler([In, MarshalAs(UnmanagedType.Interface)] Book report, [In] BookLoadState state);

	[ComVisible(false)]
	public delegate void _IBookEvents_OnPasswordRequestEventHandler([In, MarshalAs(UnmanagedType.Interface)] Book report);

	[ComVisible(false)]
	public delegate void _IBookEvents_OnProgressNotificationEventHandler([In, MarshalAs(UnmanagedType.Interface)] Book report, [In] bool finalUpdate);

	[ComVisible(false)]
	public delegate void _IBookEvents_OnReportErrorEventHandler([In, MarshalAs(UnmanagedType.Interface)] Book report, [In] Errors errorValue);

	[ComVisible(false)]
	public delegate void _IBookEvents_OnBookmarkAddedEventHandler([In, MarshalAs(UnmanagedType.Interface)] Book report, [In, MarshalAs(UnmanagedType.Interface)] Bookmark bookmark, [In] int pageNo);

	[ComVisible(false)]
	public delegate void _IBookEvents_OnBookmarkRemovingEventHandler([In, MarshalAs(UnmanagedType.Interface)] Book report, [In, MarshalAs(UnmanagedType.Interface)] Bookmark bookmark);

	/// <summary>
	/// Renderer events carry no renderer argument, so a handler shared by several renderers cannot
	/// tell which one raised the event.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IRendererEvents_OnScreenChangedEventHandler();

	[ComVisible(false)]
	public delegate void _IRendererEvents_OnScrollChangedEventHandler([In] double x, [In] double y, [In] double zoom);

	[ComVisible(false)]
	public delegate void _IRendererEvents_OnPageChangedEventHandler([In] int index);

	[ComVisible(false)]
	public delegate void _IRendererEvents_OnFitChangedEventHandler([In] int type);

	/// <summary>
	/// infoJSON is received as a BSTR and turned into a .NET string before the handler runs.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IRendererEvents_OnLinkRequestedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string infoJSON);

	[ComVisible(false)]
	public delegate void _IRendererEvents_OnSelectionChangedEventHandler();

	/// <summary>
	/// DRM events pass no request object, unlike the cloud delegates below, which pass the
	/// CloudRequest first.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IDRMRequestEvents_OnRequestProgressEventHandler([In] ProgressInfoType type, [In] double progress);

	[ComVisible(false)]
	public delegate void _IDRMRequestEvents_OnRequestCompleteEventHandler([In] Errors error);

	[ComVisible(false)]
	public delegate void _ICloudRequestEvents_OnRequestProgressEventHandler([In, MarshalAs(UnmanagedType.Interface)] CloudRequest request, [In] ProgressInfoType type, [In] double p);

	[ComVisible(false)]
	public delegate void _ICloudRequestEvents_OnRequestCompleteEventHandler([In, MarshalAs(UnmanagedType.Interface)] CloudRequest request, [In] Errors err);

	[ComVisible(false)]
	public delegate void _ILibraryEvents_OnBookAddedEventHandler([In, MarshalAs(UnmanagedType.Interface)] Library lib, [In, MarshalAs(UnmanagedType.Interface)] BookDescription bkDesc, [In] bool added);

	[ComVisible(false)]
	public delegate void _ILibraryEvents_OnBookRemovedEventHandler([In, MarshalAs(UnmanagedType.Interface)] Library lib, [In, MarshalAs(UnmanagedType.Interface)] BookDescription bkDesc);

	[ComVisible(false)]
	public delegate void _ILibraryEvents_OnProgressLoadingEventHandler([In, MarshalAs(UnmanagedType.Interface)] Library lib, [In] bool ended);

	/// <summary>
	/// The searcher passes hit count, processed count and percentDone together, so each call gives
	/// all three progress figures at once.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISearcherEvents_OnReportSearchProgressEventHandler([In] int uHitCount, [In] int uProcessedCount, [In] double percentDone);
}
