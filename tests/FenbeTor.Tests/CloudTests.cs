/*
 * Exercises the program's cloud features through the ProgramTest helpers. It covers signing in and
 * out, syncing, uploading and downloading books, handing a reading position to a second device,
 * removing a book from the computer, and adding a purchase voucher. After a step that starts
 * engine work, a test calls Pump, which calls ProcessRequests a fixed number of times, before it
 * asserts. StartAnotherDevice keeps the signed-in user's cloud but wipes the local library and
 * replaces the views and settings. Whatever a test still sees after that came back from the cloud.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using Dalrifen.BookEngine;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using Xunit;

namespace FenbeTor.Tests
{
    public class CloudTests : ProgramTest
    {
        /// <summary>
        /// The account every test signs in as; the shown account name is expected to equal it.
        /// </summary>
        private const string User = "reader@example.org";

        /// <summary>
        /// SecureString takes its content only character by character, through AppendChar. An empty
        /// text gives an empty password, which Activate refuses.
        /// </summary>
        private static SecureString Password(string text)
        {
            var password = new SecureString();
            foreach (char c in text)
            {
                password.AppendChar(c);
            }
            return password;
        }

        private void SignIn()
        {
            App.Activation.Activate(User, Password("secret"), "Shop");
        }

        /// <summary>
        /// What the main window's timer does: the engine's background work runs.
        /// </summary>
        private void Pump()
        {
            // A fixed count rather than a wait on a condition. Work that needs more rounds would
            // still be unfinished when the test asserts.
            for (int i = 0; i < 5; i++)
            {
                App.ProcessRequests();
            }
        }

        /// <summary>
        /// A library with a book on the cloud of the signed-in user.
        /// </summary>
        private void StartWithABookInTheCloud()
        {
            // The book is added before signing in, so the sync that follows sign-in finds it local
            // and uploads it.
            Start();
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one", "two", "three"));
            SignIn();
            Pump();
        }

        /// <summary>
        /// The same user's other device: a library and settings of its own, on the same cloud.
        /// </summary>
        private void StartAnotherDevice()
        {
            // App is null when a test has already shut the program down itself, so Deinit is not
            // called a second time.
            if (App != null)
            {
                App.Deinit();
            }
            // Removes the first device's local copies, so the books listed afterwards can only
            // come from the cloud. The new Configuration drops its saved settings and keeps the
            // licence accepted, as the base class does.
            Directory.Delete(LibraryFolder, true);
            Views = new Views();
            Configuration = new Configuration { EulaAccepted = true };
            Start();
            SignIn();
            Pump();
        }

        private void DownloadAndRead(string title)
        {
            // Download first, then Pump until the copy is local, and only then read. The book is
            // looked up again from the list before reading. The second Pump lets the work started
            // by opening the book run.
            App.LibraryPresenter.SelectBook(Book(title));
            App.LibraryPresenter.DownloadSelectedBooks();
            Pump();
            App.LibraryPresenter.SelectBook(Book(title));
            App.LibraryPresenter.ReadSelectedBook();
            Pump();
        }

        [Fact]
        public void SigningInNeedsAPasswordAndShowsTheAccount()
        {
            Start();

            // The empty password is refused: the sign-in error is shown and the program stays
            // unactivated.
            App.Activation.Activate(User, Password(""), "Shop");
            Assert.Contains(Errors.ADEPT_SIGNIN_ERROR, Views.Messages);
            Assert.False(Views.IsActivated);

            SignIn();
            Assert.True(Views.IsActivated);
            Assert.Equal(User, Views.AccountUserName);
            // Restart keeps the same configuration and folders, so the activation must survive it.
            Restart();
            Assert.True(App.Activation.IsActivated);
        }

        [Fact]
        public void AProtectedBookAsksToSignInAndIsRefusedALicence()
        {
            Start();
            string path = BookFiles.Epub(Folder, "locked.epub", "Locked", "Young", "Secret text.");
            // Adds an empty META-INF/encryption.xml to an otherwise plain EPUB. Opening it then
            // first asks to sign in, and after signing in the licence is refused. In both cases
            // the reader view is not shown.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Update))
            {
                zip.CreateEntry("META-INF/encryption.xml");
            }
            AddBooks(path);

            Open(Views.Books.Single().ShownTitle);
            Assert.Contains(MessageDialogs.NeedActivation, Views.Messages);
            Assert.NotEqual(ApplicationViewType.Book, Views.ViewType);

            SignIn();
            Open(Views.Books.Single().ShownTitle);
            Assert.Contains(Errors.ADEPT_CORE_NO_LICENSE, Views.Messages);
            Assert.NotEqual(ApplicationViewType.Book, Views.ViewType);
        }

        [Fact]
        public void SyncingShowsItsStateAndWhenItLastSynced()
        {
            Start();
            // Syncing before signing in fails at once with the not-activated state and the message
            // asking to sign in.
            App.LibraryPresenter.SyncWithCloud(false);
            Assert.Equal(CloudSyncState.ErrorNotActivated, Views.SyncState);
            Assert.Contains(MessageDialogs.NeedActivation, Views.Messages);
            // Taken before signing in, because the sync started by sign-in must record a time no
            // earlier than this.
            DateTime before = DateTime.Now;

            SignIn();
            // Signing in starts the sync by itself; it stays in progress until Pump lets it
            // finish.
            Assert.Equal(CloudSyncState.InProgress, Views.SyncState);
            Pump();

            Assert.Equal(CloudSyncState.Idle, Views.SyncState);
            Assert.True(Views.LastSyncDate >= before);
            Assert.Equal(Views.LastSyncDate, Configuration.LastSyncDate);
        }

        [Fact]
        public void LocalBooksAreUploadedWhenSyncing()
        {
            StartWithABookInTheCloud();

            var book = Book("Alpha");
            // Uploaded, yet still held on this computer, so it can be removed from it.
            Assert.True(book.IsCloudBook);
            Assert.True(book.CanRemoveFromComputer);
        }

        [Fact]
        public void ABookInTheCloudIsDownloadedAndOpenedOnAnotherDevice()
        {
            StartWithABookInTheCloud();

            StartAnotherDevice();
            // On the second device the book is known only from the cloud, so it is offered for
            // download.
            Assert.True(Book("Alpha").IsDownloadable);
            DownloadAndRead("Alpha");

            Assert.Equal(ApplicationViewType.Book, Views.ViewType);
            Assert.Equal("Alpha", Views.BookTitle);
            Assert.Equal(3, Views.PageCount);
        }

        [Fact]
        public void WhereOneDeviceStoppedReadingIsOfferedOnAnother()
        {
            StartWithABookInTheCloud();
            Open("Alpha");
            // Pages count from 0, so 2 is the third page. Going back to the library closes the
            // book, and the Pump after that lets the position reach the cloud.
            App.BookReaderPresenter.ScrollChanged(2);
            App.GotoLibView();
            Pump();

            StartAnotherDevice();
            DownloadAndRead("Alpha");

            // The second device reports the synced position and opens the book on the third page.
            Assert.Contains("last read sync", Views.Messages);
            Assert.Equal(2, Views.Page);
        }

        [Fact]
        public void ShuttingDownHandsOnWhereTheReaderWas()
        {
            StartWithABookInTheCloud();
            Open("Alpha");
            App.BookReaderPresenter.ScrollChanged(1);

            // Shuts down with the book still open, without going back to the library first; the
            // position must still reach the other device. App is set to null so StartAnotherDevice
            // skips a second Deinit.
            App.Deinit();
            App = null;

            StartAnotherDevice();
            DownloadAndRead("Alpha");
            Assert.Equal(1, Views.Page);
        }

        [Fact]
        public void RemovingADownloadedBookFromTheComputerKeepsItInTheCloud()
        {
            StartWithABookInTheCloud();
            App.LibraryPresenter.SelectBook(Book("Alpha"));
            // A book that is in the cloud cannot be deleted, only removed from the computer.
            Assert.False(App.LibraryPresenter.CanDeleteSelectedBooks());
            Assert.True(App.LibraryPresenter.CanRemoveSelectedBooksFromComputer());

            App.LibraryPresenter.RemoveSelectedBooks();

            // After removal the book stays listed from the cloud: it can be downloaded again, and
            // there is no local copy left to remove.
            Assert.True(Book("Alpha").IsDownloadable);
            Assert.False(Book("Alpha").CanRemoveFromComputer);
        }

        [Fact]
        public void AFileAddedAgainSelectsItsOwnBookAfterAReplacedOneMovedInTheList()
        {
            Start();
            string beta = BookFiles.Pdf(Folder, "beta.pdf", "Beta", "Young", "one");
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one"), beta);
            SignIn();
            Pump();
            App.LibraryPresenter.ResetSelection();
            App.LibraryPresenter.SelectBook(Book("Alpha"));
            App.LibraryPresenter.RemoveSelectedBooks();

            AddBooks(Book("Beta").Path);

            Assert.Equal("Beta", Views.Selected.Single().ShownTitle);
        }

        [Fact]
        public void SigningOutTakesTheBooksThatAreOnlyInTheCloudOutOfTheLibrary()
        {
            StartWithABookInTheCloud();
            StartAnotherDevice();
            // On the second device the one book exists only in the cloud. Signing out must take it
            // out of the list and show the sync state as not activated.
            Assert.Single(Views.Books);

            App.Activation.Deactivate();
            Pump();

            Assert.Empty(Views.Books);
            Assert.False(Views.IsActivated);
            Assert.Equal(CloudSyncState.ErrorNotActivated, Views.SyncState);
        }

        [Fact]
        public void AVoucherIsAddedAndItsFulfilmentRefused()
        {
            Start();
            SignIn();
            Pump();
            string cover = Path.Combine(Folder, "cover.png");
            // A 7 by 9 PNG is served on this machine, and the voucher's thumbnail address points
            // at it. A thumbnail width of 7 therefore shows that the cover was fetched. The server
            // answers the first request with that image, whatever path is asked for.
            new System.Drawing.Bitmap(7, 9).Save(cover, System.Drawing.Imaging.ImageFormat.Png);
            string voucher = Path.Combine(Folder, "bought.acsm");
            // The voucher carries a title, a creator and a thumbnail address; the library lists it
            // by these before any book file exists.
            File.WriteAllText(voucher, "<fulfillmentToken xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><resourceItemInfo><metadata><dc:title>Bought</dc:title><dc:creator>Seller</dc:creator><thumbnailURL>"
                + Serve("image/png", File.ReadAllBytes(cover)) + "cover.png</thumbnailURL></metadata></resourceItemInfo></fulfillmentToken>");

            AddBooks(voucher);
            Assert.Equal("Seller", Book("Bought").ShownAuthor);
            Assert.Equal(7, Book("Bought").Thumbnail.Width);
            // Relies on adding having selected the voucher. Reading it tries fulfilment, which
            // fails to connect, and the voucher stays in the library.
            App.LibraryPresenter.ReadSelectedBook();

            Assert.Contains(Errors.CANT_CONNECT, Views.Messages);
            Assert.Equal("Bought", Views.Books.Single().ShownTitle);
        }
    }
}
