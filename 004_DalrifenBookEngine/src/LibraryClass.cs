namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

    /// <summary>
    /// Raw COM portion of the Library interface.
    /// </summary>
	[ComImport, ComSourceInterfaces("Dalrifen.BookEngine._ILibraryEvents\0\0"), 
     Guid("65C2D49A-0762-477C-A225-DD6B1A36BBDE"), ClassInterface(ClassInterfaceType.None)]
	public class LibraryClass : ILibrary, Library, _ILibraryEvents_Event // Class designed to be created during the app-load time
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
		public virtual extern void Load ([In]bool asyncLoading);

		/// <summary>
		/// Calls the triggered events if any have been queued.
		/// </summary>
		[DispId(2)]
		public virtual extern void ProcessEvents();
		
        public virtual extern int Count { [DispId(3)] get; }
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
		public virtual extern int AddBook([In, MarshalAs(UnmanagedType.Interface)] Book Book); 
		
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
		public virtual extern int AddCustomBook([In, MarshalAs(UnmanagedType.BStr)] string path); 
		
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
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern BookDescription GetBook([In]int index);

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
		public virtual extern int GetBookByPath ([In, MarshalAs(UnmanagedType.BStr)]string path);
		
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
		public virtual extern int GetBookIndex ([In, MarshalAs(UnmanagedType.Interface)] BookDescription Book);

		/// <summary>
		/// Deletes the book corresponding to the supplied index.
		/// </summary>
		/// <param name="index">Index of the book to delete.</param>
		[DispId(10)]
        public virtual extern void DeleteBook([In]int index);

		/// <summary>
		/// Clears the library.
		/// </summary>
		[DispId(11)]
        public virtual extern void Clear();
        public virtual extern event _ILibraryEvents_OnBookAddedEventHandler OnBookAdded;
        public virtual extern event _ILibraryEvents_OnBookRemovedEventHandler OnBookRemoved;
        public virtual extern event _ILibraryEvents_OnProgressLoadingEventHandler OnProgressLoading;
	};
}
