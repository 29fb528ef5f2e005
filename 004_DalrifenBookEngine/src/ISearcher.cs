namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Search progress event, in the shape the event glue advises: its connection point IID and its
	/// sink's member. The DispId must come from the engine's type library.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable),
		 Guid("5059A779-17E0-4C10-807A-520E1574E144")]
	public interface _ISearcherEvents
	{
		/// <summary>
		/// Results from uHitCount to uProcessedCount were found; percentDone is the part of the book
		/// searched so far.
		/// </summary>
		[DispId(1)]
		void OnReportSearchProgress([In] int uHitCount, [In] int uProcessedCount, [In] double percentDone);
	}

	/// <summary>
	/// Searcher interface: object of this interface type performs search in the opened book 
	/// 
	/// To get a .Searcher you call Book->GetSearcher
    /// </summary>
	[ComImport, Guid("6C761A24-CFEE-4785-8CD0-C68C985E0935"), 
		TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface ISearcher
	{
		/// <summary>
		/// Search result by index.
		/// </summary>
		/// <param name="index">
		/// index could be in the range 0..Count-1
		/// </param>
		/// <returns>
		/// An object that implements the ISearchResult interface.
		/// </returns>
        [DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		SearchResult GetResultByIndex([In]int index);

		/// <summary>
		/// Starts asynchronous search or resumes search if Start is stopped.
		/// </summary>
		/// <param name="query">
		/// The query string to find.
		/// </param>
		/// <param name="Start">
		/// Allows to specify the start of search range.
		/// </param>
		/// <param name="end">
		/// Allows to specify the end of search range.
		/// </param>
		/// <param name="searchFrom">
		/// Allows to begin search of the specified string from the 
		/// specified position.
		/// </param>
		[DispId(2)]
		void Start([In, MarshalAs(UnmanagedType.BStr)]string query, [In]int Start, [In]int end, [In]int searchFrom);
		
		/// <summary>
		/// Stops search.
		/// </summary>
		[DispId(3)]
		void Stop();

		/// <summary>
		/// Provides support for searching on the active page.
		/// 
		/// This routine searches on the page the BaseRenderer is playing.
		/// 
		/// Disposes the previous list of search results. Resulting search highlight
		/// results are drawn on this->renderScreen(). The caller should
		/// then call bre->surface->show() on any necessary
		/// presentation surfaces.
		/// </summary>
		/// <param name="renderer">
		/// The renderer to use for this search.
		/// </param>
		/// <param name="Active">
		/// Currently "selected" search result.
		/// </param>
		/// <param name="flags">
		///	Determines searching type.
		///	If flags != SearchFlags.HighlightAll
		///	does nothing because the function is
		///	intended to process search next/prev.
		/// </param>
		[DispId(4)]
		void UpdateVisibleResults([In, MarshalAs(UnmanagedType.Interface)]BaseRenderer renderer, 
		    [In, MarshalAs(UnmanagedType.Interface)]SearchResult Active, [In]SearchFlags flags);
	}
}
