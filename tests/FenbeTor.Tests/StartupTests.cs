/*
 * Tests the program's startup from end to end. Each test sets the in-memory Configuration and the
 * Views double, starts the application through the inherited Start with command-line arguments,
 * and then reads back what the presenters showed and what the configuration now holds. The tests
 * cover the privacy-policy prompt, engine failure, books and URLs on the command line, installer
 * switches for file associations and a first-run library, store downloads from a local server, log
 * rotation and severity, and the vendor list. Work that finishes in the background is awaited with
 * WaitFor. ManualResetEvent handles passed to Serve hold a response until the test sets them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Associations;
using FenbeTor.Presentation.Interfaces;
using Xunit;

namespace FenbeTor.Tests
{
    public class StartupTests : ProgramTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. It narrows the
        /// supported types to three and registers only acsm, which gives the association tests a
        /// known set. It then deletes the Logs folder so that the log tests count only what their
        /// own start writes.
        /// </summary>
        public StartupTests()
        {
            FileAssociation.SupportedFileTypes = new[] { "pdf", "epub", "acsm" };
            FileAssociation.FileTypesToRegister = new[] { "acsm" };
            Directory.Delete(Path.Combine(MachineFolder, "Logs"), true);
        }

        /// <summary>
        /// The installer's arguments are Windows paths; here an absolute path begins with "/" as
        /// a switch does, so they are given relative to the program's folder, its working folder.
        /// </summary>
        private static string Relative(string path)
        {
            // The trailing slash makes the program folder a base URI, so MakeRelativeUri gives a
            // path from inside it. For example, /a/books seen from /a/bin/ becomes ../books.
            // UnescapeDataString turns escapes such as %20 back into plain characters.
            var programFolder = new Uri(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "/");
            return Uri.UnescapeDataString(programFolder.MakeRelativeUri(new Uri(path)).ToString());
        }

        [Fact]
        public void ThePrivacyPolicyIsAskedOnTheFirstStartOnly()
        {
            Configuration.EulaAccepted = false;

            Start();

            // Take(2) checks that the prompt and the splash are the first two things shown, in
            // that order.
            Assert.Equal(new object[] { "privacy policy", "splash" }, Views.Messages.Take(2));
            Assert.True(Configuration.EulaAccepted);
            Assert.Equal(ApplicationViewType.Library, Views.ViewType);
            // EulaAccepted is now stored as true, so the second start must not ask again.
            Restart();
            Assert.DoesNotContain("privacy policy", Views.Messages);
        }

        [Fact]
        public void DecliningThePrivacyPolicyStopsTheStart()
        {
            Configuration.EulaAccepted = false;
            Views.AcceptPrivacyPolicy = false;

            // Declining surfaces as EulaDeclinedException, and because no splash follows, the
            // prompt must come before the splash.
            Assert.Throws<EulaDeclinedException>(() => Start());

            Assert.False(Configuration.EulaAccepted);
            Assert.DoesNotContain("splash", Views.Messages);
        }

        [Fact]
        public void AnEngineThatFailsToInitialiseStopsTheStart()
        {
            Start();
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one"));
            // The running instance is shut down and dropped before its library files are
            // overwritten, so that the next construction reads corrupt library data.
            App.Deinit();
            App = null;
            foreach (string file in Directory.GetFiles(LibraryFolder))
            {
                File.WriteAllText(file, "not a library");
            }

            // Constructing the application directly, not through Start, exposes the
            // StartupException and its Failure code.
            var failure = Assert.Throws<StartupException>(() => new FenbeTorApplication(Configuration));

            Assert.Equal(StartupFailure.EngineInitFailed, failure.Failure);
        }

        [Fact]
        public void ABookOnTheCommandLineIsAddedAndOpened()
        {
            string book = BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one", "two");

            Start(book);

            Assert.Equal(ApplicationViewType.Book, Views.ViewType);
            Assert.Equal("Alpha", Views.BookTitle);
            // The book was built with two page texts, so scrolling to 1 reaches a page that
            // exists, and the presenter reports it back through IBookReaderView.Page.
            App.BookReaderPresenter.ScrollChanged(1);
            Assert.Equal(1, Views.Page);
        }

        [Fact]
        public void AnHttpUrlOnTheCommandLineIsAddedAndOpened()
        {
            byte[] pdf = File.ReadAllBytes(BookFiles.Pdf(Folder, "served.pdf", "Served", "Web", "page"));
            // The program is given an http URL instead of a path, so it must fetch the book before
            // adding and opening it.
            string url = Serve("application/pdf", pdf) + "served.pdf";

            Start(url);

            Assert.Equal("Served", Views.BookTitle);
            Assert.Equal(ApplicationViewType.Book, Views.ViewType);
        }

        [Fact]
        public void ABadArgumentIsIgnoredAndTheLibraryShown()
        {
            Start();
            AddBooks(BookFiles.Pdf(Folder, "alpha.pdf", "Alpha", "Zed", "one"));
            App.Deinit();
            // A new Views drops the books and messages from the first start, so the assertions see
            // only the second one.
            Views = new Views();

            // "/nonsense" looks like a switch but is not one. The start falls back to the library,
            // which still holds the book added earlier.
            Start("/nonsense");

            Assert.Equal(ApplicationViewType.Library, Views.ViewType);
            Assert.Equal("Alpha", Views.Books.Single().ShownTitle);
        }

        [Fact]
        public void RegisteringAndUnregisteringTheFileExtensions()
        {
            // /reg registers the types, writes an install script under MachineFolder and then
            // shuts down. /unreg reverses both.
            Start("/reg");
            Assert.Contains("shutdown", Views.Messages);
            // A new FileAssociation is checked, so the result does not rest on state held by the
            // instance that registered the type.
            Assert.True(new FileAssociation("acsm").IsDefaultProgram);
            Assert.True(File.Exists(Path.Combine(MachineFolder, "Install", "script.xml")));
            App.Deinit();
            Views = new Views();

            Start("/unreg");

            Assert.Contains("shutdown", Views.Messages);
            Assert.False(new FileAssociation("acsm").IsDefaultProgram);
            Assert.False(File.Exists(Path.Combine(MachineFolder, "Install", "script.xml")));
        }

        [Fact]
        public void TheFileAssociationSettingsRegisterAndUnregisterAType()
        {
            // pdf is supported but not in FileTypesToRegister, so it starts out unregistered.
            var pdf = new FileAssociation("pdf");
            Assert.False(pdf.IsDefaultProgram);

            pdf.Register();
            Assert.True(new FileAssociation("pdf").IsDefaultProgram);

            pdf.Unregister();
            Assert.False(new FileAssociation("pdf").IsDefaultProgram);
        }

        [Fact]
        public void TheInstallersLibraryFillsANewUsersLibraryOnItsFirstRun()
        {
            string books = Directory.CreateDirectory(Path.Combine(Folder, "books")).FullName;
            BookFiles.Epub(books, "beta.epub", "Beta", "Young", "first");
            string config = Path.Combine(Folder, "config.xml");
            File.WriteAllText(config, "<Settings><BookStoreUrl>http://127.0.0.1/store</BookStoreUrl></Settings>");
            // The switches take paths relative to the program folder. This run only stages the
            // library and the configuration, which is why the library is still empty.
            Start("/createlib", Relative(books), "/createconfig", Relative(config));
            Assert.Empty(Views.Books);
            App.Deinit();
            Views = new Views();

            // The next ordinary start imports both: the epub appears, and the store URL from
            // config.xml replaces the setting.
            Start();

            Assert.Equal("Beta", Views.Books.Single().ShownTitle);
            Assert.Equal("http://127.0.0.1/store", Configuration.BookStoreUrl);
            // After a restart there is still exactly one book, so the import is not repeated.
            Restart();
            Assert.Single(Views.Books);
        }

        [Fact]
        public void ABookFromTheStoreIsDownloadedAddedAndOpened()
        {
            byte[] pdf = File.ReadAllBytes(BookFiles.Pdf(Folder, "sold.pdf", "Sold", "Shop", "page"));
            string store = Serve("Application/PDF; charset=binary", pdf, pdf);
            Configuration.BookStoreUrl = store;
            Start();
            // The store's home page is the configured URL itself.
            Assert.Equal(store, App.WebStore.HomePage);

            // DownloadAttempt reports Success once the download starts. Adding and opening the
            // book finish later, hence the WaitFor.
            Assert.Equal(DownloadAttemptResult.Success, App.WebStore.DownloadAttempt(store + "sold.pdf"));

            WaitFor(() => Views.BookTitle == "Sold");
            Assert.Contains("download", Views.Messages);
            Assert.Equal(ApplicationViewType.Book, Views.ViewType);
        }

        [Fact]
        public void AStoreDownloadIsKeptUnderANameOfItsOwn()
        {
            byte[] pdf = File.ReadAllBytes(BookFiles.Pdf(Folder, "sold.pdf", "Sold", "Shop", "page"));
            // The unquoted file name contains a space, which this test treats as unparsable. The
            // download still becomes the book "Sold".
            string unparsable = Serve("application/pdf", "attachment; filename=sold copy.pdf", null, pdf, pdf);
            string taken = Serve("application/pdf", "attachment; filename=sold", null, pdf, pdf);
            Start();

            App.WebStore.DownloadAttempt(unparsable + "sold.pdf");
            WaitFor(() => Views.BookTitle == "Sold");

            // A file named sold already exists, so the second download is kept as sold-1. It has
            // no extension, so BookTypeWrong is shown, but its bytes are still saved.
            File.WriteAllText(Path.Combine(LibraryFolder, "sold"), "taken");
            App.WebStore.DownloadAttempt(taken + "sold");
            WaitFor(() => Views.Messages.Contains(MessageDialogs.BookTypeWrong));
            Assert.Equal(pdf, File.ReadAllBytes(Path.Combine(LibraryFolder, "sold-1")));
        }

        [Fact]
        public void AStoreDownloadStartedWhileAnotherRunsIsRefused()
        {
            byte[] pdf = File.ReadAllBytes(BookFiles.Pdf(Folder, "sold.pdf", "Sold", "Shop", "page"));
            // The release handle holds the first download open, so it is still running when the
            // second is tried.
            var release = new ManualResetEvent(false);
            string first = Serve("application/pdf", null, release, pdf, pdf);
            string second = Serve("application/pdf", pdf);
            Start();

            Assert.Equal(DownloadAttemptResult.Success, App.WebStore.DownloadAttempt(first + "sold.pdf"));
            // A second attempt while the first is still running is refused with DownloadFail.
            Assert.Equal(DownloadAttemptResult.DownloadFail, App.WebStore.DownloadAttempt(second + "other.pdf"));
            // Releasing only after the refused attempt lets the first download finish and open.
            release.Set();

            WaitFor(() => Views.BookTitle == "Sold");
        }

        [Fact]
        public void AFailedStoreDownloadShowsItsMessage()
        {
            byte[] pdf = File.ReadAllBytes(BookFiles.Pdf(Folder, "sold.pdf", "Sold", "Shop", "page"));
            string store = Serve("application/pdf", pdf, null);
            Start();

            App.WebStore.DownloadAttempt(store + "sold.pdf");

            // The download fails, the InternetProblem message is shown, and no book is added.
            WaitFor(() => Views.Messages.Contains(MessageDialogs.InternetProblem));
            Assert.Empty(Views.Books);
        }

        [Fact]
        public void EachStartWritesALogAndKeepsTheNewestFour()
        {
            string logs = Directory.CreateDirectory(Path.Combine(MachineFolder, "Logs")).FullName;
            // Six old logs are dated 10 down to 5 days ago, so old0 is the oldest. After the
            // start, old2 to old5 remain with the new log, five files in all, and old0 and old1
            // are gone.
            for (int i = 0; i < 6; i++)
            {
                string old = Path.Combine(logs, "old" + i + ".log");
                File.WriteAllText(old, "old");
                File.SetCreationTimeUtc(old, DateTime.UtcNow.AddDays(i - 10));
            }
            // InfoMessage lets the creation message, an info entry, reach the log.
            Configuration.MaxLogSeverity = "InfoMessage";

            Start();

            var kept = Directory.GetFiles(logs).Select(Path.GetFileName).ToList();
            Assert.Equal(5, kept.Count);
            Assert.DoesNotContain("old0.log", kept);
            Assert.DoesNotContain("old1.log", kept);
            string log = kept.Single(name => !name.StartsWith("old"));
            Assert.Contains("FenbeTorApplication has been created", File.ReadAllText(Path.Combine(logs, log)));
        }

        [Fact]
        public void TheLogKeepsOnlyWhatIsAsSevereAsTheConfigurationAsks()
        {
            // At ErrorMessage the info-level creation message is filtered out, but the log file is
            // still created.
            Configuration.MaxLogSeverity = "ErrorMessage";

            Start();

            string log = Directory.GetFiles(Path.Combine(MachineFolder, "Logs")).Single();
            Assert.DoesNotContain("FenbeTorApplication has been created", File.ReadAllText(log));
        }

        [Fact]
        public void TheVendorListComesFromTheConfiguredServer()
        {
            byte[] list = System.Text.Encoding.UTF8.GetBytes("<signInMethods><signInMethod method=\"Shop\">Shop account</signInMethod><signInMethod method=\"Library\">Library card</signInMethod></signInMethods>");
            // The list is held until the request returns: the program subscribes to the
            // provider's event only after the download has started.
            var release = new ManualResetEvent(false);
            Configuration.VendorIdListUrl = Serve("text/xml", null, release, list) + "signin";
            Start();

            // The request returns at once. Setting release afterwards serves the list only after
            // the program has subscribed.
            App.Activation.RequestVendorIdListAsync();
            release.Set();

            WaitFor(() => Views.VendorList != null);
            // Vendor names come from each element's text, in document order.
            Assert.Equal(new[] { "Shop account", "Library card" }, Views.VendorList.Select(vendor => vendor.Name));
        }
    }
}
