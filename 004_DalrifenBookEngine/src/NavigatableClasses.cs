namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;
    

    /// <summary>
    /// Raw COM portion of the NavigatableLocation interface.
    /// </summary>
    [ComImport, Guid("3779C13B-DC45-4E06-9E83-54DD614D17C1"), 
     ClassInterface(ClassInterfaceType.None)]
    public class NavigatableLocationClass: INavigatable, NavigatableLocation, IDisposable
	{
		/// <summary>
		/// Disposes the COM object(explicit Release).
		/// </summary>
        public virtual extern void Dispose();
	}

    /// <summary>
    /// Raw COM portion of the SearchResult interface.
    /// </summary>
	[ComImport, Guid("BD92D0CE-2454-405C-A781-72A37227061C"), 
     ClassInterface(ClassInterfaceType.None)]
	public class SearchResultClass: ISearchResult, SearchResult, IDisposable, INavigatable
	{
        public virtual extern int PageIndex { [DispId(1)] get; }
        public virtual extern int IndexBegin { [DispId(2)] get; }
        public virtual extern int IndexEnd { [DispId(3)] get; }
        public virtual extern string Text { [DispId(4)] get; }
		/// <summary>
		/// Disposes the COM object(explicit Release).
		/// </summary>
        public virtual extern void Dispose();
	}
}
