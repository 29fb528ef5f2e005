namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Book description interface.
	/// </summary>
	[ComImport, Guid("31B40EF7-2F05-445D-A2DA-FA30929E78E2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface BookDescription
	{
		/// <summary>
		/// The string used to lookup this book from among the recent books for this renderer.
		/// </summary>
		string Key { [DispId(1)] get; }
		/// <summary>
		/// The path to this book.  Generally, all of the other properties will have the same
		/// values that they had when this key was last used.
		/// </summary>
		string Path { [DispId(2)] get; }
		/// <summary>
		/// Generates a string for the book's title.  This is our best guess as to what the book's
		/// title might be.
		/// </summary>
		/// <returns>A string for the book's title.</returns>
		string GuessTitle();
		/// <summary>
		/// Generates a string for the an author for the book.  This is our best guess as to
		/// what the book's author might be.
		/// </summary>
		/// <returns>A string for an author of the book.</returns>
		string GuessAuthor();
		/// <summary>
		/// Generates a string that describes the book's author(s) and title(s).
		/// </summary>
		/// <returns>A string that describes the book's author(s) and title(s).</returns>
		string GetIdString();
	}

}
