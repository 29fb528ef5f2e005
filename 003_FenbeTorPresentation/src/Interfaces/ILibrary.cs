using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Books;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface representing library view.
	/// </summary>
    public interface ILibraryView
    {
        /// <summary>
        /// Set library sorting.
        /// </summary>
		BookSortProperty SortProperty
        {
            // Write-only; the view re-sorts itself.
            set;
        }

        /// <summary>
        /// Insert a new book in the view.
        /// </summary>
        /// <param name="index">Insertion index.</param>
        /// <param name="book">Book presentation interface.</param>
        /// <returns>Inserted thumbnail interface.</returns>
		IBookThumbnail InsertBook( int index, BookPresentation book );

        /// <summary>
        /// Remove thumbnail from view.
        /// </summary>
        /// <param name="book">Thumbnail to remove.</param>
        void RemoveBook( IBookThumbnail book );

        /// <summary>
        /// Remove all thumbnails from view.
        /// </summary>
        void ClearBooks();

        /// <summary>
        /// Select thumbnail in view for specified book.
        /// </summary>
        /// <param name="book">Book presentation to select.</param>
        void SelectBook( BookPresentation book );

        /// <summary>
        /// Unselect thumbnail in view for specified book.
        /// </summary>
        /// <param name="book">Book presentation to unselect.</param>
        void UnselectBook( BookPresentation book );
    }


	/// <summary>
	/// Interface representing book library.
	/// </summary>
    public interface ILibrary
    {
		/// <summary>
		/// Add book to library.
		/// </summary>
		/// <param name="fileName">Name of file to import.</param>
		/// <param name="addToSelection">Add the book to selection.</param>
        string AddBook( string fileName, bool addToSelection );

        /// <summary>
        /// Called by the web store with the final file name in the library folder once the download
        /// completes.
        /// </summary>
        void AddBookAndOpen( string fileName );

		/// <summary>
		/// Remove book from library.
		/// </summary>
        void RemoveBook( BookBase book );

        /// <summary>
        /// Register book opening event.
        /// </summary>
        /// <param name="book">Book to register.</param>
        void RegisterOpenedBook( BookBase book );

        /// <summary>
        /// Schedule registration of book opening event.
        /// </summary>
        /// <param name="book">Book to register.</param>
        void RegisterPendingBook( BookBase book );

        void CloseLastOpenedBook();

        /// <summary>
        /// Silent defaults to false.
        /// </summary>
        void SyncWithCloud( bool silent = false );
    }
}
