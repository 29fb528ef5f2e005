namespace FenbeTor.Logic
{
    using Dalrifen.BookEngine;

    /// <summary>
    /// handler when a bookmark is added to BookmarkList
    /// </summary>
    public delegate void BookmarkListAddedHandler(Bookmark bookmark, int index);

    /// <summary>
    /// handler when a bookmark is about to be deleted from BookmarkList
    /// </summary>
    public delegate void BookmarkListDeletedHandler(Bookmark bookmark);

    /// <summary>
    /// BookmarkList interface
    /// </summary>
    public interface IBookmarkList
    {
        /// <summary>
        /// occurs after a new bookmark is added
        /// </summary>
        event BookmarkListAddedHandler BookmarkAdded;

        /// <summary>
        /// occurs right before a new bookmark is deleted
        /// </summary>
        event BookmarkListDeletedHandler BookmarkDeleting;

        /// <summary>
        /// load bookmarks, create bookmark list
        /// </summary>
        void LoadBookmarks();

        /// <summary>
        /// save bookmarks when book close
        /// </summary>
        void SaveBookmarks();

        /// <summary>
        /// add new bookmark to create a new node in book tree. The node is in alphabetic order
        /// </summary>
        Bookmark AddBookmark(BaseRenderer renderer, Selection selection = null);

        /// <summary>
        /// Adds a bookmark at a numeric position within the current page instead of at a selection.
        /// </summary>
        Bookmark AddBookmark(BaseRenderer renderer, double pagePosition);

        /// <summary>
        /// delete the bookmark and corresponding node in the book tree. keep the last added one.
        /// </summary>
        void DeleteBookmark(Bookmark bookmark);
    }
}
