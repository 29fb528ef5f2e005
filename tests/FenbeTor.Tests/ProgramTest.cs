using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Books;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenbeTor.Tests
{
    /// <summary>
    /// Starts the program as App does, on doubles of its views, with a library of its own: the
    /// program keeps its library under the home folder that tests.runsettings gives the tests, so
    /// each test starts from an empty one, and the books a test reads lie in a folder of its own.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        internal readonly string Folder = Path.Combine(Path.GetTempPath(), "FenbeTor.Tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Where the program keeps the library: the folder that the engine is given.
        /// </summary>
        internal static readonly string LibraryFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Personal), FenbeTorApplication.GetProductName(), "library");

        /// <summary>
        /// The program's folder for every user of the machine: installer script, logs.
        /// </summary>
        internal static readonly string MachineFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), FenbeTorApplication.GetProductName());
        internal Views Views = new Views();
        internal Configuration Configuration = new Configuration { EulaAccepted = true };
        internal FenbeTorApplication App;

        /// <summary>
        /// Each test is a new machine: its user's first start follows the installer's run (/reg),
        /// which writes the installation script that the first start replays.
        /// </summary>
        protected ProgramTest()
        {
            Directory.CreateDirectory(Folder);
            string appFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), FenbeTorApplication.GetProductName());
            foreach (string folder in new[] { appFolder, MachineFolder })
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            var installer = new FenbeTorApplication(new Configuration { EulaAccepted = true }) { Defaults = new Defaults(), View = new Views() };
            installer.ProcessArguments(new[] { "/reg" });
            installer.Deinit();
        }

        /// <summary>
        /// What App.AppStartup does: the application on its configuration, its main window, the
        /// command line.
        /// </summary>
        internal FenbeTorApplication Start(params string[] arguments)
        {
            App = new FenbeTorApplication(Configuration) { Defaults = new Defaults() };
            App.View = Views;
            App.BookReaderPresenter.BookReaderView = Views;
            App.ProcessArguments(arguments);
            return App;
        }

        /// <summary>
        /// Closes the program as its main window does, and starts it anew on the same folders.
        /// </summary>
        internal FenbeTorApplication Restart()
        {
            App.Deinit();
            Views = new Views();
            return Start();
        }

        internal BookPresentation Book(string title)
        {
            return Views.Books.Single(book => book.ShownTitle == title);
        }

        internal void AddBooks(params string[] paths)
        {
            Views.FilesToOpen.Enqueue(paths);
            App.LibraryPresenter.AddBook(false);
        }

        internal void Open(string title)
        {
            App.LibraryPresenter.ResetSelection();
            App.LibraryPresenter.SelectBook(Book(title));
            App.LibraryPresenter.ReadSelectedBook();
        }

        private static readonly Random Ports = new Random();

        /// <summary>
        /// Serves each body in turn, one request each, on this machine; each connection closes
        /// after its response.
        /// </summary>
        internal static string Serve(string contentType, params byte[][] bodies)
        {
            return Serve(contentType, null, null, bodies);
        }

        /// <summary>
        /// As Serve, with the disposition header when one is given; the last body waits for
        /// release, when one is given.
        /// </summary>
        internal static string Serve(string contentType, string disposition, WaitHandle release, params byte[][] bodies)
        {
            var server = new HttpListener();
            string prefix = "http://127.0.0.1:" + Ports.Next(20000, 40000) + "/";
            server.Prefixes.Add(prefix);
            server.Start();
            new Thread(() =>
            {
                for (int i = 0; i < bodies.Length; i++)
                {
                    byte[] body = bodies[i];
                    var context = server.GetContext();
                    if (release != null && i == bodies.Length - 1)
                    {
                        release.WaitOne();
                    }
                    context.Response.KeepAlive = false;
                    context.Response.ContentType = contentType;
                    if (disposition != null)
                    {
                        context.Response.AddHeader("Content-Disposition", disposition);
                    }
                    context.Response.StatusCode = body == null ? 404 : 200;
                    if (body != null)
                    {
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return prefix;
        }

        internal static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        public void Dispose()
        {
            if (App != null)
            {
                App.Deinit();
            }
            Directory.Delete(Folder, true);
        }
    }
}
