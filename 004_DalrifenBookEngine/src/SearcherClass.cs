namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

    /// <summary>
    /// Raw COM portion of the Searcher interface.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("23715325-61DE-4ADD-A363-46810694D103"), 
        ComSourceInterfaces("Dalrifen.BookEngine._ISearcherEvents\0\0")]
	public class SearcherClass : ISearcher, Searcher, _ISearcherEvents_Event, IDisposable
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
		public virtual extern SearchResult GetResultByIndex([In]int index);

		/// <summary>
		/// Starts asynchronous search or resumes search if Start was stopped.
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
		public virtual extern void Start([In, MarshalAs(UnmanagedType.BStr)] string query, [In]int Start, [In]int end, [In]int searchFrom);
		
		/// <summary>
		/// Stops search.
		/// </summary>
		[DispId(3)]
        public virtual extern void Stop();

		/// <summary>
		/// Provides support for searching on the active page.
		/// 
		/// This routine searches on the page the BaseRenderer is playing.
		/// 
		/// Disposes the previous list of search results. Resulting search highlight
		/// results are drawn on renderer. The caller should
		/// then call .surface->show() on any necessary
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
		public virtual extern void UpdateVisibleResults([In, MarshalAs(UnmanagedType.Interface)] BaseRenderer renderer, 
			[In, MarshalAs(UnmanagedType.Interface)]SearchResult Active, [In]SearchFlags flags);
        
        public virtual extern event _ISearcherEvents_OnReportSearchProgressEventHandler OnReportSearchProgress;
		/// <summary>
		/// Disposes the COM object(explicit Release).
		/// </summary>
        public virtual extern void Dispose();
	}

}
