namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Outgoing interface the engine raises BookEvents through. The DispIds must come from the engine's
	/// type library; none of the files gives them, so they follow the sink helper's order.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("FAB89E79-763D-47FC-ACDB-3E8986DFC543")]
	public interface _IBookEvents
	{
		[DispId(1)]
		void OnOpenReport([In, MarshalAs(UnmanagedType.Interface)] Book report, [In] BookLoadState state);

		[DispId(2)]
		void OnPasswordRequest([In, MarshalAs(UnmanagedType.Interface)] Book report);

		[DispId(3)]
		void OnProgressNotification([In, MarshalAs(UnmanagedType.Interface)] Book report, [In] bool finalUpdate);

		[DispId(4)]
		void OnReportError([In, MarshalAs(UnmanagedType.Interface)] Book report, [In] Errors errorValue);

		[DispId(5)]
		void OnBookmarkAdded([In, MarshalAs(UnmanagedType.Interface)] Book report, [In, MarshalAs(UnmanagedType.Interface)] Bookmark bookmark, [In] int pageNo);

		[DispId(6)]
		void OnBookmarkRemoving([In, MarshalAs(UnmanagedType.Interface)] Book report, [In, MarshalAs(UnmanagedType.Interface)] Bookmark bookmark);
	}

	/// <summary>
	/// Outgoing interface the engine raises RendererEvents through. The DispIds must come from the engine's
	/// type library; none of the files gives them, so they follow the sink helper's order.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("B208DF3B-BC6B-4694-8472-31F7DDB5FD3D")]
	public interface _IRendererEvents
	{
		[DispId(1)]
		void OnScreenChanged();

		[DispId(2)]
		void OnScrollChanged([In] double x, [In] double y, [In] double zoom);

		[DispId(3)]
		void OnPageChanged([In] int index);

		[DispId(4)]
		void OnFitChanged([In] int type);

		[DispId(5)]
		void OnLinkRequested([In, MarshalAs(UnmanagedType.BStr)] string infoJSON);

		[DispId(6)]
		void OnSelectionChanged();
	}

	/// <summary>
	/// Outgoing interface the engine raises DRMRequestEvents through. The DispIds must come from the engine's
	/// type library; none of the files gives them, so they follow the sink helper's order.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("329BDF1E-324A-4DF2-8348-85552FB72A0C")]
	public interface _IDRMRequestEvents
	{
		[DispId(1)]
		void OnRequestProgress([In] ProgressInfoType type, [In] double progress);

		[DispId(2)]
		void OnRequestComplete([In] Errors error);
	}

	/// <summary>
	/// Outgoing interface the engine raises CloudRequestEvents through. The DispIds must come from the engine's
	/// type library; none of the files gives them, so they follow the sink helper's order.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
	 TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("174FCEB9-675A-4261-9229-995F578696ED")]
	public interface _ICloudRequestEvents
	{
		[DispId(1)]
		void OnRequestProgress([In, MarshalAs(UnmanagedType.Interface)] CloudRequest request, [In] ProgressInfoType type, [In] double p);

		[DispId(2)]
		void OnRequestComplete([In, MarshalAs(UnmanagedType.Interface)] CloudRequest request, [In] Errors err);
	}
}
