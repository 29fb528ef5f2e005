using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Mime;
using FenbeTor.Logic;
using FenbeTor.Presentation.Books;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Presentation
{
    /// <summary>
    /// Class used for WebBrowser view support
    /// </summary>
    public class WebStorePresenter : IWebStore
    {
        private IApplication application;
        /// <summary>
        /// Maps each accepted content type, in any letter case, to the extension given to the
        /// downloaded file when the server sends no usable file name.
        /// </summary>
        private SortedList<string, string> allowedMimeTypes = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase) 
                                                                  {
                                                                      {"application/vnd.adobe.adept+xml", ".acsm"},
                                                                      {"application/pdf", ".pdf"},
                                                                      {"application/epub+zip", ".epub"}
                                                                  };

        /// <summary>
        /// Holds the state of the single download in flight; no other download starts until it
        /// has ended.
        /// </summary>
        private WebStorePresenter.DownloadingState downloadingState;
        private IProgressDialog dialog;
        private readonly string libraryPath;
        /// <summary>
        /// One shared client serves every download, so its progress and completion handlers are
        /// wired once in the constructor.
        /// </summary>
        private WebClient client = new WebClient();

        internal WebStorePresenter(IApplication app, string libraryPath)
        {
            application = app;
            this.libraryPath = libraryPath;

            client.DownloadProgressChanged += OnDownloadProgressChanged;
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted);
        }

        /// <summary>
        /// Returns UnsupportedType when the response type is present and does not start with
        /// "application", Success once a download has started, and DownloadFail when the URL is
        /// malformed or the download could not start. Only UriFormatException is caught here; other
        /// request failures propagate to the caller.
        /// </summary>
        public DownloadAttemptResult DownloadAttempt(string url)
        {
            var result = DownloadAttemptResult.UnsupportedType;
            try
            {

            var request = WebRequest.Create(url) as HttpWebRequest;
            // The response is only probed for its headers and disposed at once; the file itself is
            // fetched again by the web client.
            using (var response = request.GetResponse() as HttpWebResponse)
            {
                var mimeType = response.Headers["content-type"];

                // A missing content type is still treated as a download, so servers that omit the
                // header are not rejected.
                if (string.IsNullOrEmpty(mimeType) || mimeType.StartsWith("application", StringComparison.OrdinalIgnoreCase))
                    result = AddBookAndOpen(url, client, response) ? DownloadAttemptResult.Success : DownloadAttemptResult.DownloadFail;
            }
            }
            catch (UriFormatException)
            {
                result = DownloadAttemptResult.DownloadFail;
            }
            return result;
        }

        public string HomePage
        {
            get { return application.Configuration.BookStoreUrl; }
        }

        /// <summary>
        /// Starts an asynchronous download into a temporary file named by a new GUID in the library
        /// folder; naming and adding the book happen later in OnDownloadCompleted.
        /// </summary>
        private bool AddBookAndOpen(string url, WebClient client, WebResponse response)
        {
            var contentDisposition = response.Headers["content-disposition"];
            var mimeType = response.Headers["content-type"];
            bool success = true;
            // The shared client runs one download at a time; the one in flight keeps its state.
            if (client.IsBusy)
            {
                return false;
            }
            try
            {
                var tmpFileName = Guid.NewGuid().ToString();
                downloadingState = new DownloadingState
                                       {
                                           emptyFileName = contentDisposition == null,
                                           currentTmpFileName = Path.Combine(libraryPath, tmpFileName),
                                           contentType = mimeType,
                                           contentDisposition = contentDisposition
                                       };
                // The dialog is shown before the download starts, so that its completion and
                // progress events find it.
                dialog = application.View.Dialogs.GetDownloadDialog();
                dialog.Show();

                client.DownloadFileAsync(new Uri(url), downloadingState.currentTmpFileName);
            }
            catch (Exception)
            {
                success = false;

                dialog?.Close();
                application.View.Dialogs.MessageDialog(MessageDialogs.BookTypeWrong);
            }
            return success;
        }

        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs args)
        {
            dialog.Progress(args.ProgressPercentage);
        }

        /// <summary>
        /// Picks the final name, moves the temporary file there and opens it; a download that was
        /// cancelled or failed is reported instead.
        /// </summary>
        private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs args)
        {
            dialog.Close();
            // A download that failed or was cancelled leaves no book to add.
            if (args.Error != null || args.Cancelled)
            {
                application.View.Dialogs.MessageDialog(MessageDialogs.InternetProblem);
                return;
            }

            var fileName = String.Empty;
            string suggestedName = null;
            try
            {
                // Only the file-name part of the disposition name is kept, so path parts sent by
                // the server cannot move the file out of the library folder.
                suggestedName = downloadingState.emptyFileName
                                    ? null
                                    : Path.GetFileName(new ContentDisposition(downloadingState.contentDisposition).FileName);
            }
            catch (FormatException)
            {
                // A disposition that cannot be read gives no name.
            }
            catch (ArgumentException)
            {
                // Nor does a name with characters a path cannot hold.
            }
            // A name made only of dots counts as no name.
            if (!string.IsNullOrEmpty(suggestedName) && suggestedName.Trim('.').Length > 0)
            {
                fileName = Path.Combine(libraryPath, suggestedName);
                //is there file with such a name
                var newFileName = fileName;
                var i = 1;
                while (File.Exists(newFileName))
                {
                    // Adds "-1", "-2" and so on before the extension until no file has that name,
                    // so "book.epub" becomes "book-1.epub" and "book" becomes "book-1".
                    newFileName = fileName.Insert(fileName.Length - Path.GetExtension(fileName).Length, "-" + i);
                    i++;
                }
                fileName = newFileName;
            }
            else
            {
                string extension = null;
                var isKnownType = downloadingState.contentType != null && allowedMimeTypes.TryGetValue(downloadingState.contentType.Split(';')[0].Trim(), out extension);
                // Falls back to ".acsm" for unknown or missing types, e.g. the temporary GUID name
                // plus ".pdf" for "application/pdf". Parameters such as a charset are left out of
                // the match.
                fileName = downloadingState.currentTmpFileName + (isKnownType ? extension : ".acsm");
            }
            File.Move(downloadingState.currentTmpFileName, fileName);
            application.Library.AddBookAndOpen(fileName);
        }

        /// <summary>
        /// Snapshot of the headers and the temporary path taken when the download starts.
        /// </summary>
        private class DownloadingState
        {
            public string currentTmpFileName;
            public bool emptyFileName;
            public string contentType;
            public string contentDisposition;
        }
    }
}
