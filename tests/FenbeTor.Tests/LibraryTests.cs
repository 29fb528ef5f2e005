/*
 * Checks the library view through the ProgramTest helpers. It covers adding books from files and
 * from a URL, refusing an unsupported file, choosing the sort order and view type and saving both
 * in the Configuration, deleting a book, showing a book's properties, and keeping books and
 * bookmarks across a restart. Titles joins the shown titles in list order, so a whole order is
 * compared as one string; an empty list gives an empty string.
 */
using System;
using System.IO;
using System.Linq;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using Xunit;

namespace FenbeTor.Tests
{
    public class LibraryTests : ProgramTest
    {
        private string Titles()
        {
            return string.Join(",", Views.Books.Select(book => book.ShownTitle));
        }

        [Fact]
        public void AddedBooksAreListedAndSortedByTitleAuthorAndAccess()
        {
            Start();
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one", "two"),
                     BookFiles.Epub(Folder, "beta.epub", "Beta", "Young", "first", "second"));

            // By title, Alpha comes before Beta. By author, Young comes before Zed, which puts
            // Beta first. The chosen sort is saved in the configuration.
            App.LibraryPresenter.UpdateSort(BookSortProperty.Title);
            Assert.Equal("Alpha,Beta", Titles());
            App.LibraryPresenter.UpdateSort(BookSortProperty.Author);
            Assert.Equal("Beta,Alpha", Titles());
            Assert.Equal(BookSortProperty.Author, Configuration.BookSortProperty);

            // Only Alpha is opened, so it is the most recently read book, and sorting by access
            // date lists it first.
            Open("Alpha");
            App.GotoLibView();
            App.LibraryPresenter.UpdateSort(BookSortProperty.AccessDate);
            Assert.Equal("Alpha,Beta", Titles());

            // The view type is both shown and saved in the configuration.
            App.LibraryPresenter.UpdateViewType(LibraryViewType.Thumbnail);
            Assert.Equal(LibraryViewType.Thumbnail, Views.LibraryViewType);
            Assert.Equal(LibraryViewType.Thumbnail, Configuration.LibraryViewType);
        }

        [Fact]
        public void AnUnsupportedFileIsRefusedWithTheWrongTypeMessage()
        {
            Start();
            string text = Path.Combine(Folder, "notes.txt");
            File.WriteAllText(text, "not a book");

            // A text file is not a book: nothing is listed and the wrong-type message is shown.
            AddBooks(text);

            Assert.Empty(Views.Books);
            Assert.Contains(MessageDialogs.BookTypeWrong, Views.Messages);
        }

        [Fact]
        public void ABookIsAddedFromAUrl()
        {
            // The PDF is written, read back and served on this machine. The server answers its
            // first request whatever the path, so books/served.pdf only has to look like a file
            // name.
            byte[] pdf = File.ReadAllBytes(BookFiles.Pdf(Folder, "served.pdf", "Served", "Web", "page"));
            string url = Serve("application/pdf", pdf) + "books/served.pdf";
            Start();

            // The queued entry is a URL rather than a path, and AddBook is given true, where
            // AddBooks passes false.
            Views.FilesToOpen.Enqueue(new[] { url });
            App.LibraryPresenter.AddBook(true);

            Assert.Equal("Served", Assert.Single(Views.Books).ShownTitle);
        }

        [Fact]
        public void RemovedBooksLeaveTheLibraryForGood()
        {
            Start();
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one"),
                     BookFiles.Pdf(Folder, "gamma.pdf", "Gamma", "Xu", "one"));

            // Adding selects the added books, so the selection is reset first; only Gamma is then
            // removed.
            App.LibraryPresenter.ResetSelection();
            App.LibraryPresenter.SelectBook(Book("Gamma"));
            // A book that exists only on this computer may be deleted outright.
            Assert.True(App.LibraryPresenter.CanDeleteSelectedBooks());
            App.LibraryPresenter.RemoveSelectedBooks();

            Assert.Equal("Alpha", Titles());
            // The deletion must also hold after a restart, which reads the library from the same
            // folders.
            Restart();
            Assert.Equal("Alpha", Titles());
        }

        [Fact]
        public void BookPropertiesAreShown()
        {
            Start();
            AddBooks(BookFiles.Epub(Folder, "beta.epub", "Beta", "Young", "first"));

            App.LibraryPresenter.SelectBook(Book("Beta"));
            App.LibraryPresenter.ShowBookProperties();

            // The view double records each line of the properties dialog as a message.
            Assert.Contains("title: Beta", Views.Messages);
            Assert.Contains("author: Young", Views.Messages);
            Assert.Contains("format: ePub", Views.Messages);
            Assert.Contains("properties", Views.Messages);
        }

        [Fact]
        public void BooksAndBookmarksAreThereWhenTheProgramStartsAgain()
        {
            Start();
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one", "two"));
            Open("Alpha");
            // Page index 1 is the second page, and the queued note is the answer to the bookmark
            // dialog.
            App.BookReaderPresenter.ScrollChanged(1);
            Views.BookmarkNotes.Enqueue("remember");
            App.BookmarkList.AddBookmark();

            Restart();
            Assert.Equal("Alpha", Titles());
            Open("Alpha");
            Assert.Equal("remember", Assert.Single(Views.Bookmarks).Note);
            // Bookmark page numbers count from 1, so the second page (index 1) is shown as 2.
            Assert.Equal(1, Views.Bookmarks[0].PageNumber - 1);
        }
    }
}
