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
		/// The book's properties; Url is the escaped absolute URI of the book's file.
		/// </summary>
		string Title { [DispId(3)] get; [DispId(3)] set; } // the DispId must come from the engine's type library
		string Author { [DispId(4)] get; [DispId(4)] set; } // the DispId must come from the engine's type library
		string Description { [DispId(5)] get; [DispId(5)] set; } // the DispId must come from the engine's type library
		string Publisher { [DispId(6)] get; [DispId(6)] set; } // the DispId must come from the engine's type library
		string Language { [DispId(7)] get; [DispId(7)] set; } // the DispId must come from the engine's type library
		string CreationDate { [DispId(8)] get; [DispId(8)] set; } // the DispId must come from the engine's type library
		BookTypes Type { [DispId(9)] get; [DispId(9)] set; } // the DispId must come from the engine's type library
		string Url { [DispId(10)] get; } // the DispId must come from the engine's type library
		BookStorageType StorageType { [DispId(11)] get; } // the DispId must come from the engine's type library
		BookThumbnail Thumbnail { [DispId(12)] get; } // the DispId must come from the engine's type library
		DateTime LastOpenDate { [DispId(13)] get; } // the DispId must come from the engine's type library
		DateTime AdditionDate { [DispId(14)] get; } // the DispId must come from the engine's type library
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
