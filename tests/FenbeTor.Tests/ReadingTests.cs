/*
 * Opens books in the reader through the ProgramTest helpers and checks what the view doubles
 * record. It covers the painted background, a password-protected PDF, page turns, fit and font
 * size, the table of contents, bookmarks, a selection made into a highlight, search, a link in the
 * text, and closing the book. StartWithBooks adds a three-page PDF, whose second and third pages
 * contain "needle" once and twice, and a two-chapter EPUB whose first chapter repeats one sentence
 * sixty times. ContentsNode collects the table-of-contents nodes that the contents view hands it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using Xunit;

namespace FenbeTor.Tests
{
    public class ReadingTests : ProgramTest
    {
        private void StartWithBooks()
        {
            Start();
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "The first page.", "A needle on page two.", "Page three has a needle and another needle."),
                     BookFiles.Epub(Folder, "beta.epub", "Beta", "Young", string.Join(" ", Enumerable.Repeat("Chapter one text.", 60)), "Chapter two text."));
        }

        /// <summary>
        /// The tree view of the table of contents: it takes the children a node gives it.
        /// </summary>
        private class ContentsNode : ITOCNode
        {
            /// <summary>
            /// Kept in the order they are added, so index 2 is the third top-level entry.
            /// </summary>
            public readonly List<TOCNodePresentation> Children = new List<TOCNodePresentation>();
            public void AddChild(TOCNodePresentation nodePresentation) { Children.Add(nodePresentation); }
        }

        [Fact]
        public void AnOpenedBookIsShownInTheReader()
        {
            // Set before Start, so the program reads the colour from its configuration. The check
            // masks the pixel to its low 24 bits, ignoring whatever the top byte holds.
            Configuration.BackgroundColor = 0x336699;
            StartWithBooks();

            Open("Alpha");

            Assert.Equal(ApplicationViewType.Book, Views.ViewType);
            Assert.Equal("Alpha", Views.BookTitle);
            Assert.Equal("Zed", Views.BookAuthor);
            Assert.Equal(3, Views.PageCount);
            Assert.Equal(0x336699u, Views.PaintedPixel & 0xFFFFFF);
        }

        [Fact]
        public void AProtectedPdfOpensWithItsPasswordAfterAWrongOne()
        {
            Start();
            string path = Path.Combine(Folder, "locked.pdf");
            // The protected PDF is copied from the Data folder next to the test assembly. The
            // password dialog takes the queued answers in order: the first fails with the
            // password-failed message, and the second opens the book.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ReadingTests).Assembly.Location), "Data", "locked.pdf"), path);
            AddBooks(path);
            Views.Passwords.Enqueue("wrong");
            Views.Passwords.Enqueue("secret");

            App.LibraryPresenter.SelectBook(Views.Books.Single());
            App.LibraryPresenter.ReadSelectedBook();

            Assert.Contains(MessageDialogs.PasswordFailed, Views.Messages);
            Assert.Equal(ApplicationViewType.Book, Views.ViewType);
            Assert.True(Views.PageCount > 0);
        }

        [Fact]
        public void PagesAreTurnedAndFitAndFontSizeKept()
        {
            StartWithBooks();
            Open("Alpha");

            // Pages count from 0, so this is the third page. Fit and font size are each shown and
            // saved in the configuration. At font size 20 the EPUB lays out in three pages.
            App.BookReaderPresenter.ScrollChanged(2);
            Assert.Equal(2, Views.Page);
            App.BookReaderPresenter.SetFit(FitTypes.OnePage);
            Assert.Equal(FitTypes.OnePage, Views.Fit);
            Assert.Equal(FitTypes.OnePage, Configuration.BookFitType);

            App.GotoLibView();
            Open("Beta");
            App.BookReaderPresenter.ChangeFontSize(20);
            Assert.Equal(20, Views.BookFontSize);
            Assert.Equal(3, Views.PageCount);
            Assert.Equal(20, Configuration.BookFontSize);
        }

        [Fact]
        public void AChapterOfTheContentsIsGoneTo()
        {
            StartWithBooks();
            Open("Alpha");
            var root = new ContentsNode();

            // The contents view hands the root its top-level nodes. Entry 2 is "Chapter 3", which
            // BookFiles.Pdf points at the third page, shown as page index 2.
            Views.Contents.FillWithChildren(root);
            root.Children[2].NavigateTo();

            Assert.Equal("Chapter 3", root.Children[2].Title);
            Assert.Equal(2, Views.Page);
        }

        [Fact]
        public void BookmarksAreAddedEditedGoneToAndDeleted()
        {
            StartWithBooks();
            Open("Alpha");
            // The bookmark is made on page index 1. The page-has-bookmark flag is set there and
            // cleared on page 0. Going to the bookmark comes back to index 1, where the lookup for
            // the current page returns the same object.
            App.BookReaderPresenter.ScrollChanged(1);
            Views.BookmarkNotes.Enqueue("first note");

            var bookmark = App.BookmarkList.AddBookmark();
            Assert.Same(bookmark, Assert.Single(Views.Bookmarks));
            Assert.True(Views.BookmarkOnPage);

            Views.BookmarkNotes.Enqueue("second note");
            App.BookmarkList.EditBookmark(bookmark);
            Assert.Equal("second note", bookmark.Note);

            App.BookReaderPresenter.ScrollChanged(0);
            Assert.False(Views.BookmarkOnPage);
            App.BookmarkList.NavigateToBookmark(bookmark);
            Assert.Equal(1, Views.Page);
            Assert.Same(bookmark, App.BookmarkList.GetBookmarkForCurrentPage());

            App.BookmarkList.DeleteBookmark(bookmark);
            Assert.Empty(Views.Bookmarks);
            Assert.False(Views.BookmarkOnPage);
        }

        [Fact]
        public void ASelectionBecomesAHighlight()
        {
            StartWithBooks();
            Open("Alpha");

            // Dragging from (0, 0) to (63, 63) selects the first page's whole text, as the excerpt
            // shows; the point (30, 30) lies inside the highlight made from it.
            App.BookReaderPresenter.OnMouseDown(0, 0);
            App.BookReaderPresenter.OnMouseMove(63, 63, true);
            App.BookReaderPresenter.OnMouseUp(63, 63);
            Assert.False(App.BookReaderPresenter.Selection.IsEmpty);
            Views.BookmarkNotes.Enqueue("marked");

            var highlight = App.BookmarkList.AddHighlight();

            Assert.True(Assert.Single(Views.Bookmarks).IsHighlight);
            Assert.Equal("The first page.", highlight.Excerpt);
            Assert.Equal("marked", App.BookReaderPresenter.GetHighlightAt(30, 30).Note);
        }

        [Fact]
        public void SearchFindsTheTextGoesToAResultAndStops()
        {
            StartWithBooks();
            Open("Alpha");

            App.SearchPresenter.StartSearch("needle");
            // Search runs in steps that ProcessRequests advances; the loop stops when the search
            // ends, or after 10 rounds.
            for (int i = 0; i < 10 && App.SearchPresenter.IsInSearch; i++)
            {
                App.ProcessRequests();
            }

            // Page indexes count from 0: one hit on the second page and two on the third.
            // Results[1] is the first hit on index 2.
            Assert.Equal(new[] { 1, 2, 2 }, Views.Results.Select(result => result.PageIndex));
            App.SearchPresenter.NavigateToResult(Views.Results[1]);
            Assert.Equal(2, Views.Page);

            // Stopping right after starting must leave no search running. The result count taken
            // after the stop must not grow in the rounds that follow.
            App.SearchPresenter.StartSearch("page");
            App.SearchPresenter.StopSearch();
            int found = Views.Results.Count;
            for (int i = 0; i < 5; i++)
            {
                App.ProcessRequests();
            }
            Assert.False(App.SearchPresenter.IsInSearch);
            Assert.Equal(found, Views.Results.Count);
        }

        [Fact]
        public void ALinkInTheBookIsOpened()
        {
            Start();
            AddBooks(BookFiles.Epub(Folder, "links.epub", "Links", "Young", "See <a href=\"https://books.example/x.html\">a link</a> here."));
            Open("Links");

            // the text's seventh of sixteen characters, "l" of "link"
            App.BookReaderPresenter.OnMouseDown(0, 24);
            App.BookReaderPresenter.OnMouseUp(0, 24);

            // A click that does not move opens the link under it; the view double records the
            // address among its messages.
            Assert.Contains("https://books.example/x.html", Views.Messages);
        }

        [Fact]
        public void ClosingTheBookReturnsToTheLibrary()
        {
            StartWithBooks();
            Open("Alpha");

            App.GotoLibView();

            // Closing goes back to the library, clears the bookmark list and no longer reports a
            // PDF, although Alpha is one.
            Assert.Equal(ApplicationViewType.Library, Views.ViewType);
            Assert.Empty(Views.Bookmarks);
            Assert.False(App.BookReaderPresenter.IsPdf);
        }
    }
}
