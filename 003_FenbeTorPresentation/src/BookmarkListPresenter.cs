/*
 * Mirrors the bookmarks of an opened book's IBookmarkList as BookmarkPresentation wrappers and
 * pushes them into an IBookmarkListView. Wrappers are added and removed only in the BookmarkAdded
 * and BookmarkDeleting handlers (Deinit also clears them). For that reason the add, delete and
 * merge methods change the IBookmarkList and leave the wrapper list and view to those handlers.
 * Init must run before other members: it subscribes to the list and to renderer scrolling and
 * loads stored bookmarks, and Deinit undoes this. Changes are written with SaveBookmarks, and each
 * scroll refreshes whether the top visible page carries a bookmark.
 */
using System;
using System.Collections.Generic;
using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Presentation
{
    public class BookmarkListPresenter
    {
        /// <summary>
        /// Kept in the order given by the indexes that BookmarkAdded reports, so it matches the
        /// view's rows; entries are found by reference in AsBookmarkPresentation.
        /// </summary>
        private readonly List<BookmarkPresentation> bookmarks;
        private readonly IApplication application;
        private IBookmarkList bookmarkList;
        private BaseRenderer renderer;
        private IBookmarkListView view;

        internal BookmarkListPresenter(IApplication application)
        {
            this.application = application;
            bookmarks = new List<BookmarkPresentation>();
        }

        /// <summary>
        /// Shows the bookmarks of the opened book; the book reports each stored bookmark while
        /// they are loaded.
        /// </summary>
        internal void Init(IBookmarkList bookmarkList, IRenderer renderer, IBookmarkListView view)
        {
            // Calling Init again for another book first detaches the old handlers and clears the
            // old entries.
            Deinit();
            this.bookmarkList = bookmarkList;
            // The renderer is cast to BaseRenderer for Scroll, Selection, TryMerge and Suspend; an
            // IRenderer of another type throws InvalidCastException here.
            this.renderer = (BaseRenderer)renderer;
            this.view = view;
            view.Clear();
            bookmarkList.BookmarkAdded += OnBookmarkAdded;
            bookmarkList.BookmarkDeleting += OnBookmarkDeleting;
            ((_IRendererEvents_Event)renderer).OnScrollChanged += OnScrollChanged;
            // Loading happens after the handlers are attached; otherwise the loaded bookmarks
            // would never reach the wrapper list or the view.
            bookmarkList.LoadBookmarks();
            UpdateBookmarkPresence();
        }

        internal void Deinit()
        {
            // A null list means Init never ran or Deinit already ran, so repeated calls do
            // nothing.
            if (bookmarkList == null)
            {
                return;
            }

            bookmarkList.BookmarkAdded -= OnBookmarkAdded;
            bookmarkList.BookmarkDeleting -= OnBookmarkDeleting;
            ((_IRendererEvents_Event)renderer).OnScrollChanged -= OnScrollChanged;
            bookmarks.Clear();
            view.Clear();
            bookmarkList = null;
            renderer = null;
            view = null;
        }

        private int TopmostVisiblePage
        {
            // Scroll is a double and the cast truncates it, so a scroll of 3.7 yields zero-based
            // page index 3, matched against Bookmark.PageIndex.
            get { return (int)renderer.Scroll; }
        }

        public void NavigateToBookmark(BookmarkPresentation bookmark)
        {
            renderer.NavigateTo(bookmark.Bookmark);
        }

        public BookmarkPresentation AddBookmark()
        {
            // A null page text becomes empty so the split below still has an element to take.
            var pageText = renderer.GetTextFromPage(renderer.Scroll, 80) ?? string.Empty;

            // Trim drops leading blank lines first, so "\r\n Chapter 1\r\nText" gives "Chapter 1";
            // Split always returns at least one element, even for empty text.
            var pageFirstLine = pageText.Trim().Split('\n', '\r')[0];

            var dialogs = application.View.Dialogs;
            // The page is shown one-based, and the page's first line is offered as the initial
            // note.
            var note = dialogs.BookmarkDialog(true, TopmostVisiblePage + 1, string.Empty, pageFirstLine);

            if (note == null)
            {
                // cancel button pressed
                return null;
            }

            // The bookmark is created only after the dialog is confirmed. AddBookmarkInternal
            // finds the wrapper by reference, so it returns null unless a BookmarkAdded event has
            // added one.
            var bookmark = bookmarkList.AddBookmark(renderer, renderer.Scroll);
            return AddBookmarkInternal(bookmark, note);
        }

        public BookmarkPresentation AddHighlight()
        {
            if (renderer.Selection.IsEmpty)
            {
                return null;
            }

            // An existing highlight that absorbs the selection is returned without a dialog; only
            // otherwise is a new highlight created through the note dialog.
            var bookmarkPresentation = TryMergeHighlights();

            if (bookmarkPresentation == null)
            {
                bookmarkPresentation = AddHighlightInternal();
            }

            return bookmarkPresentation;
        }

        public void EditBookmark(BookmarkPresentation bookmarkPres)
        {
            var bookmark = bookmarkPres.Bookmark;
            var dialogs = application.View.Dialogs;
            var note = dialogs.BookmarkDialog(false, bookmarkPres.PageNumber, bookmark.Text, bookmark.Note);

            // A null note (cancel) leaves the bookmark unchanged and unsaved.
            if (note != null)
            {
                // OK button pressed
                bookmark.Note = note;
                bookmarkList.SaveBookmarks();
                NotifyViewAboutEditing(bookmark);
            }
        }

        public void DeleteBookmark(BookmarkPresentation bookmarkPres)
        {
            // The wrapper and its view row are removed in OnBookmarkDeleting, not here.
            bookmarkList.DeleteBookmark(bookmarkPres.Bookmark);
            bookmarkList.SaveBookmarks();
            UpdateBookmarkPresence();
        }

        public BookmarkPresentation GetBookmarkForCurrentPage()
        {
            return GetBookmarkFromPage(TopmostVisiblePage);
        }

        internal BookmarkPresentation AsBookmarkPresentation(Bookmark bookmark)
        {
            // Reference equality: a different Bookmark object with the same data is not found, and
            // the result is null.
            return bookmarks.Find(oneBookmark => ReferenceEquals(oneBookmark.Bookmark, bookmark));
        }

        private BookmarkPresentation GetBookmarkFromPage(int pageIndex)
        {
            // Only IsBookmark entries count, so a highlight on the page does not mark it as
            // bookmarked.
            return bookmarks.Find(bookmark => (bookmark.Bookmark.PageIndex == pageIndex) && bookmark.Bookmark.IsBookmark);
        }

        private void OnScrollChanged(double documentSize, double newScroll, double newScreenExtent)
        {
            UpdateBookmarkPresence();
        }

        private void UpdateBookmarkPresence()
        {
            view.IsBookmarkPresentOnPage = GetBookmarkFromPage(TopmostVisiblePage) != null;
        }

        private BookmarkPresentation AddBookmarkInternal(Bookmark bookmark, string note)
        {
            bookmark.Note = note;
            bookmarkList.SaveBookmarks();
            UpdateBookmarkPresence();
            return AsBookmarkPresentation(bookmark);
        }

        private BookmarkPresentation AddHighlightInternal()
        {
            if (renderer.Selection.IsEmpty)
            {
                return null;
            }

            var dialogs = application.View.Dialogs;
            // The selected text becomes the bookmark text, with no preset note.
            var note = dialogs.BookmarkDialog(true, TopmostVisiblePage + 1, renderer.Selection.Text, null);
            if (note == null)
            {
                // cancel button pressed
                return null;
            }

            return AddBookmarkInternal(bookmarkList.AddBookmark(renderer, renderer.Selection), note);
        }

        private BookmarkPresentation TryMergeHighlights()
        {
            if (renderer.Selection.IsEmpty)
            {
                return null;
            }

            BookmarkPresentation newBookmark = null;

            try
            {
                // Rendering is suspended while merges run and resumed in the finally block, even
                // if a merge throws.
                renderer.Suspend();

                int iBookmark = 0;
                var found = false;
                // Stops at the first highlight that TryMerge joins with the selection. If none
                // matches, iBookmark ends at Count, the second loop starts at Count + 1 and does
                // not run, and null is returned.
                for (; iBookmark < bookmarks.Count; ++iBookmark)
                {
                    if (bookmarks[iBookmark].Bookmark.IsHighlight
                        && renderer.TryMerge(bookmarks[iBookmark].Bookmark, renderer.Selection))
                    {
                        // Merged successfully with selection, but is there anything else in the group?
                        newBookmark = bookmarks[iBookmark];
                        found = true;
                        break;
                    }
                }

                // Folds every later highlight that merges into the found one. The notes "a" and
                // "b" become "a", a newline, then "b", and no separator is added when either note
                // is empty.
                for (++iBookmark; iBookmark < bookmarks.Count; ++iBookmark)
                {
                    if (bookmarks[iBookmark].Bookmark.IsHighlight
                        && renderer.TryMerge(newBookmark.Bookmark, bookmarks[iBookmark].Bookmark))
                    {
                        var needNewLine = !string.IsNullOrEmpty(newBookmark.Bookmark.Note)
                                          && !string.IsNullOrEmpty(bookmarks[iBookmark].Bookmark.Note);

                        newBookmark.Bookmark.Note += (needNewLine ? Environment.NewLine : string.Empty)
                                                   + bookmarks[iBookmark].Bookmark.Note;

                        bookmarkList.DeleteBookmark(bookmarks[iBookmark].Bookmark);
                        // The decrement assumes DeleteBookmark removed that entry from bookmarks
                        // through OnBookmarkDeleting, moving the next entry into the current
                        // index.
                        --iBookmark; // compensate for the loop's ++
                    }
                }

                // Saving and the view refresh happen only when a merge took place.
                if (found)
                {
                    bookmarkList.SaveBookmarks();
                    view.UpdateBookmark(newBookmark);
                }
            }
            finally
            {
                renderer.Resume();
            }

            return newBookmark;
        }

        private void OnBookmarkAdded(Bookmark bookmark, int index)
        {
            var newBookmark = new BookmarkPresentation(bookmark);
            // Inserting at the reported index keeps the wrapper list aligned with the view's rows.
            bookmarks.Insert(index, newBookmark);
            NotifyViewAboutAdding(newBookmark, index);
        }

        private void OnBookmarkDeleting(Bookmark bookmark)
        {
            var bookmarkPres = AsBookmarkPresentation(bookmark);
            // The view is told before the wrapper leaves the list. For an unknown bookmark a null
            // wrapper is passed, and Remove does nothing.
            NotifyViewAboutRemoving(bookmarkPres);
            bookmarks.Remove(bookmarkPres);
        }

        private void NotifyViewAboutAdding(BookmarkPresentation bookmark, int index)
        {
            view.AddBookmark(bookmark, index);
        }

        private void NotifyViewAboutRemoving(BookmarkPresentation bookmark)
        {
            view.RemoveBookmark(bookmark);
        }

        private void NotifyViewAboutEditing(Bookmark bookmark)
        {
            view.UpdateBookmark(AsBookmarkPresentation(bookmark));
        }
    }

    /// <summary>
    /// Read-only view of a Bookmark for the list view. HasExcerpt and IsHighlight both read
    /// IsHighlight, and PageNumber is one-based, so PageIndex 0 shows as 1.
    /// </summary>
    public class BookmarkPresentation
    {
        private readonly Bookmark bookmark;

        internal BookmarkPresentation(Bookmark bookmark)
        {
            this.bookmark = bookmark;
        }

        public string Note
        {
            get { return bookmark.Note; }
        }

        public int PageNumber
        {
            get { return bookmark.PageIndex + 1; }
        }

        public string Excerpt
        {
            get { return bookmark.Text; }
        }

        public bool HasExcerpt
        {
            get { return bookmark.IsHighlight; }
        }

        public bool IsHighlight
        {
            get { return bookmark.IsHighlight; }
        }

        public bool IsBookmark
        {
            get { return bookmark.IsBookmark; }
        }

        internal Bookmark Bookmark
        {
            get { return bookmark; }
        }
    }
}
