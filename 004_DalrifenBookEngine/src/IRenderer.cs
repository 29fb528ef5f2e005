namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Renderer interface: interface for a specific book renderer.
	/// The client doesn't have to create a book renderer itself. Is is a service of the book library to
	/// open a book and create the appropriate renderer and pass it to the client.
	/// </summary>
	[ComImport, Guid("27AD6199-9D06-4ADC-9251-77F07CCACA1F"), 
     TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IRenderer
	{
		double Scroll { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		double EndPosition { [DispId(2)] get; } // the DispId must come from the engine's type library
		double ScreenExtent { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		/// Scrolls the screen.  A one page "page flip" can be effected by scrolling the
		/// width of the rectangle obtained by IBook::PageRect(ref rect).  Smaller changes
		/// are "facet rotations", though little support for this currently exists.
		/// </summary>
		/// <param name="delta">
		/// The amount to scroll the screen.
		/// </param>
		[DispId(4)]
		void ScrollBy([In]double delta);
		
		int PageCount { [DispId(5)] get; } // the DispId must come from the engine's type library
		/// <summary>
		/// In response to a change in the desired renderable screen area (the ISurface
		/// passed to ISearcher.UpdateScreen) force the renderer to notice this change and
		/// to internally recalculate the area by which it is now limited.  Examples of
		/// when you may need to do this are: When the book is loaded, when the window is
		/// resized, after a character, style or layout change, and after a style or
		/// layout reset.
		/// </summary>
		[DispId(6)]
		void UpdateScreenSize();

		/// <summary>
		/// Causes the renderer to render that content which has changed since the last
		/// call to ISearcher.UpdateScreen into the screen surface.
		/// </summary>
		[DispId(7)]
		void RenderScreen();

		int CurrentPage { [DispId(8)] get; } // the DispId must come from the engine's type library
		/// <summary>
		/// Navigate to the specified navigatable location.  When the supplied
		/// location comes from a character offset the precise navigatable location
		/// will be guessed based on the character offset and the current layout.
		/// When the location comes from a Bookmark, SearchResult or TOC Node
		/// the renderer will do its best to join the internal navigatable
		/// location after a change of any kind.
		/// </summary>
		/// <param name="navigatable">
		/// A navigatable location.
		/// </param>
		[DispId(9)]
		void NavigateTo([In, MarshalAs(UnmanagedType.Interface)]INavigatable navigatable);

		/// <summary>
		/// Handle a mouse event.  The renderer determines what kind of mouse event
		/// to call when it is determined that the same mouse button was pushed down
		/// on the left and this up on the right.
		///
		/// Mouse drag events also influence the renderer's current notion of where the
		/// mouse is and what region is selected.
		/// </summary>
		/// <param name="evt">
		/// MouseEvent structure contains x, y, button(MiddleBt, LeftBt, RightBt), event type(Move, Up, Down, Click), modifier flags.
		/// </param>
		[DispId(10)]
		void OnMouseEvent([In, MarshalAs(UnmanagedType.Interface)]MouseEvent evt);

		/// <summary>
		/// Get the renderer's current setting for a specified highlight color.
		/// </summary>
		/// <param name="hlType">
		/// The highlight type that the client wishes a number for.
		/// </param>
		/// <returns>
		/// Integer representation of color for the specified highlight type. You can use
		/// standard windows functions like GetRValue,GetGValue,GetBValue to obtain proper color.
		/// </returns>
		[DispId(11)]
		uint getHighlightColor([In]HighlightType hlType);

		/// <summary>
		/// Set the color to be used for the specified highlight type.
		/// </summary>
		/// <param name="hlType">
		/// The highlight type that the client wishes to set.
		/// </param>
		/// <param name="color">
		/// Integer representation of color for the specified highlight type. You can use
		/// standard windows functions like RGB,ARGB to manipulate with colors.
		/// </param>
		[DispId(12)]
		void setHighlightColor([In]HighlightType hlType, [In]uint color);

		Selection Selection { [DispId(13)] get; } // the DispId must come from the engine's type library
		ISurface Surface { [DispId(14)] set; } // the DispId must come from the engine's type library
		/// <summary>
		/// get text of the current page (that is rendered at given position)
		/// This function shouldnt be used in normal program engine. Use IPDFNode::BoundingBox and IPDFNode::GetText
		/// instead.
		/// </summary>
		/// <param name="pagePosition">
		/// The viewer position that the page couldbe looked at.
		/// </param>
		/// <param name="length">
		/// Length in characters of the text to be returned.
		/// </param>
		/// <returns>
		/// The text of the current page.
		/// </returns>
		[DispId(15)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTextFromPage([In]double pagePosition, [In]int length = 80);

		/// <summary>
		/// This method is used to determine if the requested visual object
		/// is visible.
		/// 
		/// For a visual object (such as an entrypoint) with variable sized highlight,
		/// the method defaults to the top left corner of the highlight box.
		/// </summary>
		/// <param name="obj">
		/// The visual object that we want to know if we can see.
		/// </param>
		/// <returns>
		/// True if the supplied visual object is visible in this renderer's
		/// current viewport, false otherwise.
		/// </returns>
		[DispId(16)]
		bool IsObjectVisible([In, MarshalAs(UnmanagedType.Interface)]IVisualObject obj);

		/// <summary>
		/// Search for a visual object at a given point on the current viewer page. This method
		/// looks for visual objects at the formed location. Currently the only visual objects
		/// supported are EntryPoints' sign and HighlighBox hit detection. The first item found 
		/// becomes selected. Use Ctrl key to discover other entries at the point.
		/// </summary>
		/// <param name="x">
		/// X coordinate in the renderer's viewport at which to look for a visual object.
		/// </param>
		/// <param name="y">
		/// Y coordinate in the renderer's viewport at which to look for a visual object.
		/// </param>
		/// <param name="types">
		/// Allows for selection of the types of visual objects that clients might want hit-tested
		/// for a point. The most common use would be VisualObjectTypes.Any much less common
		/// would be like VisualObjectTypes.BookmarkSign.
		/// </param>
		/// <returns>
		/// An object that implements IVisualObject interface.
		/// </returns>
		[DispId(17)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IVisualObject GetVisualObject([In]int x, [In]int y, [In]VisualObjectTypes types);
		
		/// <summary>
		/// This method detects whether visual objects can be merged. Visual objects can be merged
		/// if they are on the same page and cover same textual element (highlighting can be only 
		/// partial). Bookmarks: for bookmarks from same book testing destination(navigatable location) 
		/// page and char offset.
		/// </summary>
		/// <param name="lhs">
		/// Left-hand operand.
		/// </param>
		/// <param name="rhs">
		/// Right-hand operand.
		/// </param>
		/// <returns>
		/// If visual objects can be merged.
		/// </returns>
		[DispId(18)]
		bool TryMerge([In, MarshalAs(UnmanagedType.Interface)]IVisualObject lhs, [In, MarshalAs(UnmanagedType.Interface)]IVisualObject rhs);

		/// <summary>
		/// Reduce the renderer's speed of updates to the associated surface(s) and it is up
		/// to the renderer to determine when to make a full speed update.  This function
		/// is intended primarily for use when loading a book.  Renderers may ignore it.
		/// </summary>
		[DispId(19)]
		void Suspend();

		/// <summary>
		/// Resumes the renderer's updates after a call to Suspend.
		/// </summary>
		[DispId(20)]
		void Resume();
		IntPtr BookmarkIcon { [DispId(21)] set; } // the DispId must come from the engine's type library
	}
}
