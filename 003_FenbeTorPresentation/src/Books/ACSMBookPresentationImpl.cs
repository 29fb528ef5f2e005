/*
 * Presents a downloaded ACSM entry that is never rendered itself. Open first checks whether the
 * file records the result of an account join. If so, it reports success or the engine error,
 * refreshes account data when activated, and removes the entry and its file. Otherwise it ensures
 * activation and opens the book through the base class. Progress reports drive a download dialog,
 * and failures are shown as engine error dialogs.
 */
using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;
using BookError = FenbeTor.Logic.BookError;
using Dalrifen.BookEngine;

namespace FenbeTor.Presentation.Books
{
    internal class ACSMBookPresentationImpl : BookPresentationImpl
    {
        private readonly ACSMBook acsmBook;
        private readonly IApplication application;
        private IProgressDialog downloadDialog;

        internal ACSMBookPresentationImpl(ACSMBook acsmBook, IApplication application)
            : base(acsmBook, application)
        {
            this.acsmBook = acsmBook;
            this.application = application;
        }

        internal override BookRendererPresentation Renderer
        {
            // This kind of book has no renderer of its own.
            get { return null; }
        }

        internal override void Open()
        {
            // A value means the file was an account-join result and has been fully handled, so
            // nothing is opened.
            if (!TryAsAccountJoiningResult().HasValue)
            {
                ActivateAndOpen();
            }
        }

        internal override void Close()
        {
        }

        /// <summary>
        /// Returns null when the file is not an account-join result, and true or false for a
        /// successful or failed join.
        /// </summary>
        internal bool? TryAsAccountJoiningResult()
        {
            bool? result = acsmBook.IsResultOfAccountJoin();
            if (result.HasValue)
            {
                if (result.Equals(true))
                {
                    if (application.Activation.IsActivated)
                    {
                        // Account information is refreshed only for an already activated
                        // application.
                        application.Activation.UpdateAccountInformation();
                    }

                    application.View.Dialogs.MessageDialog(MessageDialogs.AccountJoiningSuccess);
                }
                else
                {
                    application.View.Dialogs.EngineErrorDialog(EngineDialogTitles.AccountJoining, acsmBook.Error.Code);
                }

                // In both outcomes the entry leaves the library and its file is deleted.
                application.Library.RemoveBook(acsmBook);
                acsmBook.RemoveFile();
            }

            return result;
        }

        protected override void OnLoad(BookBase book, BookLoadState state)
        {
            if (state == BookLoadState.Failed)
            {
                application.View.Dialogs.EngineErrorDialog(EngineDialogTitles.Fulfillment, acsmBook.Error.Code);
            }
        }

        protected override void Subscribe(BookBase book)
        {
            acsmBook.ProgressReport += DownloadProgressReport;
        }

        protected override void Unsubscribe(BookBase book)
        {
            acsmBook.ProgressReport -= DownloadProgressReport;
        }

        protected override void OnBookError(BookBase book, BookError error)
        {
            application.View.Dialogs.EngineErrorDialog(EngineDialogTitles.BookError, book.Error.Code);
        }

        private void DownloadProgressReport(ACSMBook book, int progress)
        {
            // Created on first use, and again after a report of 100 has released it.
            if (downloadDialog == null)
            {
                downloadDialog = application.View.Dialogs.GetDownloadDialog();
            }

            // For example, reports of 0, 40 and 100 show the dialog, set it to 40 and close it. A
            // first report other than 0 updates a dialog that was never shown.
            switch (progress)
            {
                case 0:
                    downloadDialog.Show();
                    break;
                case 100:
                    downloadDialog.Close();
                    downloadDialog = null;
                    break;
                default:
                    downloadDialog.Progress(progress);

                    // Cancellation is checked only after intermediate reports and stops the
                    // fulfillment.
                    if (downloadDialog.Canceled)
                    {
                        book.CancelFulfillment();
                    }
                    break;
            }
        }

        private void ActivateAndOpen()
        {
            // If activation is still missing after the attempt, nothing is opened.
            if (!application.Activation.IsActivated)
            {
                application.Activation.TryActivate();
            }

            if (application.Activation.IsActivated)
            {
                OpenBook();
            }
        }
    }
}
