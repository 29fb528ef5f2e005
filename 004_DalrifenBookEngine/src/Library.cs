namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Library events, in the shape the event glue advises: its connection point IID and its sink's
	/// members. The DispIds must come from the engine's type library; they follow the sink's order.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable),
		 Guid("FF6BD475-66A8-4668-B642-B473AEA6DC7F")]
	public interface _ILibraryEvents
	{
		/// <summary>
		/// A book was added to the library; added is true when it came from a fulfilment.
		/// </summary>
		[DispId(1)]
		void OnBookAdded([In, MarshalAs(UnmanagedType.Interface)] Library lib, [In, MarshalAs(UnmanagedType.Interface)] BookDescription bkDesc, [In] bool added);

		[DispId(2)]
		void OnBookRemoved([In, MarshalAs(UnmanagedType.Interface)] Library lib, [In, MarshalAs(UnmanagedType.Interface)] BookDescription bkDesc);

		[DispId(3)]
		void OnProgressLoading([In, MarshalAs(UnmanagedType.Interface)] Library lib, [In] bool ended);
	}

	/// <summary>
	/// Only AsyncLoadCompleted has a delegate declared here; Modified takes the same Library
	/// argument, so a handler for it would need a matching signature. After Load(true) the library
	/// must not be touched until this callback runs, and the callback is only raised from within
	/// ProcessEvents, so the client has to keep calling ProcessEvents on its own thread until then.
	/// Nothing is delivered while the client waits without pumping ProcessEvents. Indexes handed to
	/// the handler's Library afterwards follow the rules of the Library interface: AddBook and
	/// AddCustomBook return an index, GetBook takes one, and DeleteBook and Clear change which book
	/// sits at which index, so stored indexes may point elsewhere after a delete.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ILibraryEvents_AsyncLoadCompletedEventHandler(
		[In, MarshalAs(UnmanagedType.Interface)] Library library);

	/// <summary>
	/// BookBox interface: static helper function class to construct and occasionally operate
	/// on the global book list
	/// </summary>
	[ComImport, Guid("48A6A479-C217-490E-AF5E-2BE66F444658"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Library
	{	
		/// <summary>
		/// Loads books library from the file, specified in key HKEY_LOCAL_MACHINE\Software\Dalrifen\BookEngine
		/// value BooksLibrary.
		/// </summary>
		/// <param name="asyncLoading">
		/// False for synchronous loading (i.e. function will not return before file is loaded)
		/// True for asynchronous loading.  When this is used the function will return immediately.
		/// Call ProcessEvents() to determine when the operation has completed and the library
		/// is ready to use.
		/// </param>
		/// <remarks>
		/// If no file is found new empty library is created - not saved on disk yet.
		/// Do not use any methods or properties except ProcessEvents while async operation is not finished.
		/// </remarks>
		[DispId(1)]
		void Load([In]bool asyncLoading);

		/// <summary>
		/// Calls the triggered events if any have been queued.
		/// </summary>
		[DispId(2)]
		void ProcessEvents();
		
		/// <summary>
		/// Number of books in the library
		/// </summary>
		/// <value>
		/// A read-only int that is the number of books in the library.
		/// </value>
		int Count { [DispId(3)]get; }

		/// <summary>
		/// Add an existing book to the library
		/// </summary>
		/// <param name="Book">
		/// Book to add to the library.
		/// </param>
		/// <returns>
		/// Index for the added book.
		/// </returns>
        [DispId(4)]
		int AddBook ([In, MarshalAs(UnmanagedType.Interface)] Book Book); 
		
		/// <summary>
		/// Add a book to the library.
		/// </summary>
		/// <param name="path">
		/// Path to the book to add to the library.
		/// </param>
		/// <returns>
		/// Index of the added book.
		/// </returns>
		[DispId(5)]
		int AddCustomBook([In, MarshalAs(UnmanagedType.BStr)] string path); 

		/// <summary>
		/// Get a BookDescription for a book already contained in the library.
		/// </summary>
		/// <param name="index">
		/// Index of the book to acquire.
		/// </param>
		/// <returns>
		/// A BookDescription of the book.
		/// </returns>
		[DispId(6)]
		BookDescription GetBook  ([In]int index);

		/// <summary>
		/// Get the index for the book with the supplied path.
		/// </summary>
		/// <param name="path">
		/// Path to the book to seek.
		/// </param>
		/// <returns>
		/// An int for the index of the book with the supplied path.
		/// </returns>
		[DispId(7)]
		int GetBookByPath ([In, MarshalAs(UnmanagedType.BStr)]string path);

		/// <summary>
		/// Get the index for the supplied book.
		/// </summary>
		/// <param name="Book">
		/// BookDescription of the book of which to find the index.
		/// </param>
		/// <returns>
		/// Index for the supplied book.
		/// </returns>
		[DispId(8)]
		int GetBookIndex  ([In, MarshalAs(UnmanagedType.Interface)]BookDescription Book);

		/// <summary>
		/// Deletes the book corresponding to the supplied index.
		/// </summary>
		/// <param name="index">Index of the book to delete.</param>
		[DispId(10)]
		void DeleteBook([In]int index);
		/// <summary>
		/// Clears the library.
		/// </summary>
		[DispId(11)]
		void Clear();
	};
}
