namespace Dalrifen.BookEngine
{
	using System;

	/// <summary>
	/// Severity for the renderer's message.
	/// </summary>
	public enum MessageSeverity 
	{
		/// <summary>
		/// Instructs the library to log no messages.
		/// </summary>
		NoMessage		= 0 
		/// <summary>
		/// Instructs the library to log error messages.
		/// </summary>
		, ErrorMessage	= 1
		/// <summary>
		/// Instructs the library to log warning messages(in addition to error ones).
		/// </summary>
		, WarningMessage= 2
		/// <summary>
		/// Instructs the library to log informational messages(in addition to error and warning ones).
		/// </summary>
		, InfoMessage	= 3
	}

	/// <summary>
	/// Page progression direction.
	/// </summary>
	public enum PageProgressionDirection 
	{
		/// <summary>
		/// Either the document wasn't opened or progression direction is unspecified for it.
		/// </summary>
		NotSpecified = 0,
		/// <summary>
		/// Left to right page progression (usually FlipNext happens from left to right.)
		/// </summary>
		LeftToRight,
		/// <summary>
		/// Right to left page progression (usually FlipNext happens from right to left.)
		/// </summary>
		RightToLeft
	}

	/// <summary>
	/// The enum describes the supported pixel layouts.  Most of the layouts are self explanatory.
	/// The worst offender is Ac and Ca, where A stands for "Alpha" and c for "color".
	/// </summary>
	public enum PixelLayout 
	{
        /// <summary>
        /// RGB pixels, bytes per pixel 3
        /// </summary>
		Rgb = 0x1, 
        /// <summary>
        /// BGR pixels, bytes per pixel 3
        /// </summary>
		Bgr = 0x2,

        /// <summary>
        /// Alpha-color pixels, bytes per pixel 4
        /// </summary>
		Ac  = 0x10,
        /// <summary>
        /// Color-alpha pixels, bytes per pixel 4
        /// </summary>
		Ca  = 0x20,

        /// <summary>
        /// x-Color pixels, bytes per pixel 4
        /// </summary>
		Xc  = 0x100,
        /// <summary>
        /// Color-x pixels, bytes per pixel 4
        /// </summary>
		Cx  = 0x200,

        /// <summary>
        /// RGBA pixels, bytes per pixel 4
        /// </summary>
		Rgba = 0x21, 
        /// <summary>
        /// ARGB pixels, bytes per pixel 4
        /// </summary>
		Argb = 0x11, 
        /// <summary>
        /// BGRA pixels, bytes per pixel 4
        /// </summary>
		Bgra = 0x22, 
        /// <summary>
        /// ABGR pixels, bytes per pixel 4
        /// </summary>
		Abgr = 0x12, 
        /// <summary>
        /// RGBx pixels, bytes per pixel 4
        /// </summary>
		Rgbx = 0x201,
        /// <summary>
        /// xRGB pixels, bytes per pixel 4
        /// </summary>
		Xrgb = 0x101,
        /// <summary>
        /// BGRx pixels, bytes per pixel 4
        /// </summary>
		Bgrx = 0x202,
        /// <summary>
        /// xBGR pixels, bytes per pixel 4
        /// </summary>
		Xbgr = 0x102
	}

	/// <summary>
	/// Types of progress information
	/// </summary>
	public enum ProgressInfoType 
	{
		/// <summary>
		/// book is being downloaded
		/// </summary>
		Downloading = 0
		, 
		/// <summary>
		/// book is being copied from temporary file to .bkzz
		/// </summary>
		Writing = 1
	}

	/// <summary>
	/// Options for selecting the type of a search.
	/// </summary>
	public enum SearchOptions
	{
		/// <summary>
		/// True if the search is to be case sensitive, false otherwise.
		/// </summary>
		MatchCase = 0x01
		, 
		/// <summary>
		/// True if the search is to match on whole words, false otherwise.
		/// </summary>
		WholeWord = 0x04
	}

	/// <summary>
	/// Flags to provide options when selecting highlights.
	/// </summary>
	public enum SearchFlags
	{
		/// <summary>
		/// Erase all highlights.
		/// </summary>
		HighlightErase   =  0 
		, 
		/// <summary>
		/// Highlight the active search result(as supplied in UpdateVisibleResults).
		/// </summary>
		HighlightActive,
		/// <summary>
		/// Highlight all search results.
		/// </summary>
		HighlightAll,
	}

	/// <summary>
	/// Mouse buttons.
	/// </summary>
	public enum MouseButton
	{
		/// <summary>
		/// Left mouse button.
		/// </summary>
		Left
		, 
		/// <summary>
		/// Middle mouse button.
		/// </summary>
		Middle
		, 
		/// <summary>
		/// Right mouse button.
		/// </summary>
		Right
	}

	/// <summary>
	/// Mouse event types.
	/// </summary>
	public enum MouseEventType
	{
		/// <summary>
		/// Mouse move.
		/// </summary>
		Move,
		/// <summary>
		/// Mouse button up
		/// </summary>		
		Up,
		/// <summary>
		/// Mouse button down
		/// </summary>
		Down,
		/// <summary>
		/// Mouse button click
		/// </summary>		
		Click
	}

	/// <summary>
	/// Keyboard modifier flags.
	/// </summary>
	public enum ModifierFlags
	{
		/// <summary>
		/// no modifiers
		/// </summary>
		NoModifier		= 0,

		/// <summary>
		/// left mouse button is pressed
		/// </summary>
		MouseLeft		= 0x00001,
		/// <summary>
		/// right mouse button is pressed
		/// </summary>
		MouseRight		= 0x00002,
		/// <summary>
		/// middle mouse button is pressed
		/// </summary>
		MouseMiddle		= 0x00004,

		/// <summary>
		/// shift key is pressed
		/// </summary>
		Shift			= 0x00100,
		/// <summary>
		/// Control key is pressed
		/// </summary>
		Ctrl			= 0x00200,
		/// <summary>
		/// alt key is pressed
		/// </summary>
		Alt				= 0x00400,
	}

	/// <summary>
	/// Visual object types, to indicate what objects were found at a point.
	/// </summary>
	public enum VisualObjectTypes 
	{ 
		/// <summary>
		/// A bookmark icon.
		/// </summary>
		BookmarkSign			= 0x0001 
	    ,
		/// <summary>
		/// A highlight region.
		/// </summary>
		HighlightBox			= 0x0002
	    ,
		/// <summary>
		/// An element that has been selected.
		/// </summary>
		SelectionBox			= 0x0004
		,
		/// <summary>
		/// Any type
		/// </summary>
		Any						= -1
	};
}
