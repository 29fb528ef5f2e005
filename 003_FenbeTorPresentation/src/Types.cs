using System;
using System.Collections.Generic;
using FenbeTor.Logic;

namespace FenbeTor.Presentation
{
    /// <summary>
    /// View types.
    /// </summary>
    public enum ApplicationViewType : int 
    {
        /// <summary>
        /// The numeric values are the declaration order; inserting members shifts any stored
        /// values.
        /// </summary>
        Library,
        Book,
        Store,
        Browser
    }

    /// <summary>
    /// Book sorting properties.
    /// </summary>
    public enum BookSortProperty : int
    {
        /// <summary>
        /// Stored in the configuration as BookSortProperty, so the order of members matters for
        /// saved settings.
        /// </summary>
        Author,
        Title,
        AccessDate
    }

	/// <summary>
	/// Bookmark types.
	/// </summary>
	public enum BookmarkType : int
	{
		Bookmark, 
		Highlight
	};

    /// <summary>
    /// Types of synchronization state.
    /// </summary>
    public enum CloudSyncState : int 
    {
        Idle,
        InProgress,
        Error,
        ErrorNotActivated
    }

    /// <summary>
    /// Description of failures while startup. 
    /// </summary>
    public enum StartupFailure : int
    {
		/// <summary>
		/// BookEngine COM class is not registered.
		/// </summary>
		ComNotRegistered = 1,
		/// <summary>
		/// BookEngine COM class module is absent. 
		/// </summary>
		ComModuleAbsent  = 2,
		/// <summary>
		/// Version of BookEngine COM class module is incompatible with the application.
		/// </summary>
		ComClassVersionWrong = 3,
		/// <summary>
		/// It's impossible to initialize Book Engine.
		/// </summary>
		EngineInitFailed = 4,
    }

    /// <summary>
    /// Book fitting properties.
    /// </summary>
    public enum FitTypes : int
    {
        /// <summary>
        /// Stored in the configuration as BookFitType, so reordering the members changes saved
        /// settings.
        /// </summary>
        None,
        Width,
        OnePage,
        TwoPages
    }

    /// <summary>
    /// Types of "Library" view.
    /// </summary>
    public enum LibraryViewType : int
    {
        List,
        Thumbnail
    }

    internal delegate void BookOpenedDelegate(BookBase book);
    internal delegate void OpenedBookChangedDelegate(Books.BookPresentation bookOld, Books.BookPresentation bookNew);
    internal delegate void SelectedBooksChangedHandler(IList<Books.BookPresentation> addedBooks, IList<Books.BookPresentation> removedBooks);
}
