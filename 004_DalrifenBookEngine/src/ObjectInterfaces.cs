namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	// The IIDs of these five interfaces must come from the engine's type library: no file gives
	// them, and a wrong IID makes every cast to them fail at run time.

	/// <summary>
	/// A place in the book that IRenderer.NavigateTo can go to: a TOC node, a bookmark, a search
	/// result or a cloud reading location.
	/// </summary>
	[ComImport, Guid("00000000-0000-0000-0000-0000000000A1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface INavigatable
	{
	}

	/// <summary>
	/// One hit of a search; the offsets are those of the hit in the text of its page.
	/// </summary>
	[ComImport, Guid("00000000-0000-0000-0000-0000000000A2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISearchResult
	{
		int PageIndex { [DispId(1)] get; } // the DispId must come from the engine's type library
		int IndexBegin { [DispId(2)] get; } // the DispId must come from the engine's type library
		int IndexEnd { [DispId(3)] get; } // the DispId must come from the engine's type library
		string Text { [DispId(4)] get; } // the DispId must come from the engine's type library
	}

	/// <summary>
	/// Something the renderer draws over a page: a bookmark sign, a highlight or the selection.
	/// </summary>
	[ComImport, Guid("00000000-0000-0000-0000-0000000000A3"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVisualObject
	{
	}

	/// <summary>
	/// The text the user has selected on the current page.
	/// </summary>
	[ComImport, Guid("00000000-0000-0000-0000-0000000000A4"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface Selection : IVisualObject
	{
		bool IsEmpty { [DispId(1)] get; } // the DispId must come from the engine's type library
		string Text { [DispId(2)] get; } // the DispId must come from the engine's type library
	}

	/// <summary>
	/// A bookmark or a highlight of the book; PageIndex is 0-based.
	/// </summary>
	[ComImport, Guid("00000000-0000-0000-0000-0000000000A5"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Bookmark : IVisualObject, INavigatable
	{
		string Note { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		string Text { [DispId(2)] get; } // the DispId must come from the engine's type library
		int PageIndex { [DispId(3)] get; } // the DispId must come from the engine's type library
		bool IsHighlight { [DispId(4)] get; } // the DispId must come from the engine's type library
		bool IsBookmark { [DispId(5)] get; } // the DispId must come from the engine's type library
	}
}
