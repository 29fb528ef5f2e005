using FenbeTor.Presentation.Books;

namespace FenbeTor.Presentation.Interfaces
{
    /// <summary>
    /// Interface for support of bookmark view on the right panel.
    /// </summary>
    public interface IBookmarkListView
    {
        /// <summary>
        /// Set to true for target the scroll to some top bookmark.
        /// </summary>
        bool IsBookmarkPresentOnPage
        {
            // True when a bookmark lies on the current page.
            set;
        }

        /// <summary>
        /// Clear bookmark list view.
        /// </summary>
        void Clear();

        /// <summary>
        /// Add a new bookmark to view.
        /// </summary>
        /// <param name="bookmark">Bookmark.</param>
        /// <param name="index">Insertion index.</param>
        void AddBookmark( BookmarkPresentation bookmark, int index );

        /// <summary>
        /// Update bookmark info.
        /// </summary>
        /// <param name="bookmark">Bookmark.</param>
        void UpdateBookmark( BookmarkPresentation bookmark );

        /// <summary>
        /// Remove bookmark from list.
        /// </summary>
        /// <param name="bookmark">Bookmark to delete.</param>
        void RemoveBookmark( BookmarkPresentation bookmark );
    }
}
