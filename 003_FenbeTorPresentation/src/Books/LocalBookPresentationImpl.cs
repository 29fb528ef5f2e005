/*
 * Presents a book file on this machine and creates its renderer presentation once, lazily. Open
 * calls OpenBook, and if error handling refreshed joined-account data during that call it tries
 * once more. Errors are mapped to activation, sync, join or an error dialog. A successful load
 * registers the book and, for remotely stored books with an activated application, requests cloud
 * reading locations, then offers to jump to the newest location recorded elsewhere. Password
 * requests loop until one is accepted or the prompt is cancelled.
 */
using System.Collections.Generic;
using System.Security;

using Dalrifen.BookEngine;

using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;
using BookError = FenbeTor.Logic.BookError;

namespace FenbeTor.Presentation.Books
{
    internal class LocalBookPresentationImpl : BookPresentationImpl
    {
        /// <summary>
        /// Scroll positions closer to the cloud page number than this count as the same location.
        /// </summary>
        private const double DISTANCE_PRECISION = 0.001;

        private readonly LocalBook localBook;
        private readonly IApplication application;
        /// <summary>
        /// Holds scheduled location requests until their completion handler removes them.
        /// </summary>
        private readonly IList<CloudRequest> getReadingLocationRequests;
        private BookRendererPresentation renderer;
        /// <summary>
        /// Set by the Sync branch of OnBookError during the first OpenBook, then read by Open to
        /// decide on a retry.
        /// </summary>
        private bool obtainedJoinedAccountCredentials;

        internal LocalBookPresentationImpl(LocalBook localBook, IApplication application)
            : base(localBook, application)
        {
            this.localBook = localBook;
            this.application = application;
            getReadingLocationRequests = new List<CloudRequest>();
        }

        internal override BookRendererPresentation Renderer
        {
            get
            {
                // Created on first access and reused for the rest of this object's life.
                if (renderer == null)
                {
                    renderer = new BookRendererPresentation(localBook, application);
                }

                return renderer;
            }
        }

        internal override void Open()
        {
            // Trace for a DRM_USER_NOT_LINKED error on an activated application: the first
            // OpenBook fails, Sync sets the flag and refreshes the account, Open retries, and a
            // second failure leads to Join.
            obtainedJoinedAccountCredentials = false;
            OpenBook();

            if (obtainedJoinedAccountCredentials)
            {
                OpenBook();
            }

            // If the book should remain on the shelf, but an error occurred while
            // opening, close the book so the user can attempt to open the book
            // again.
            if (!localBook.IsOpened && localBook.HasErrors)
            {
                Close();
            }
        }

        internal override void Close()
        {
            localBook.Close();
        }

        private LoadAction DetermineLoadAction(BookError error)
        {
            // Only this error code has a recovery path. Any other error shows a dialog, flagged
            // differently when the book opened anyway.
            if (error.Code == Errors.DRM_USER_NOT_LINKED)
            {
                if (!application.Activation.IsActivated)
                {
                    return LoadAction.Activate;
                }

                if (!obtainedJoinedAccountCredentials)
                {
                    return LoadAction.Sync;
                }

                return LoadAction.Join;
            }

            return Book.IsOpened
                ? LoadAction.ShowErrorAfterLoad
                : LoadAction.ShowError;
        }

        protected override void OnBookError(BookBase book, BookError error)
        {
            var action = DetermineLoadAction(book.Error);
            var resetFocusAfterModalDialog = false;

            switch (action)
            {
                case LoadAction.Activate:
                    application.Activation.TryActivate();
                    break;
                case LoadAction.Sync:
                    obtainedJoinedAccountCredentials = true;
                    application.Activation.UpdateAccountInformation();
                    break;
                case LoadAction.Join:
                    // Joining needs two error parameters. With fewer, nothing happens and no
                    // dialog is shown.
                    if (book.Error.Parameters.Count >= 2)
                    {
                        if (application.Activation.InitiateJoinAccount(book.Error.Parameters[0], book.Error.Parameters[1]))
                        {
                            // The book is kept as pending so it can be handled once the join
                            // completes.
                            application.Library.RegisterPendingBook(book);
                        }
                        else
                        {
                            action = LoadAction.ShowError;
                        }
                    }
                    break;
                case LoadAction.ShowErrorAfterLoad:
                    action = LoadAction.ShowError;
                    // Focus is restored after the dialog only for non-fatal errors on a book that
                    // did open.
                    resetFocusAfterModalDialog = Book.Error.Severity != ErrorSeverity.FatalError;
                    break;
            }

            if (action == LoadAction.ShowError)
            {
                application.View.Dialogs.EngineErrorDialog(EngineDialogTitles.BookOpen, book.Error.Code, resetFocusAfterModalDialog);
            }
        }

        /// <summary>
        /// An opened book goes to the reader; for a book kept in the cloud the reading locations
        /// are fetched, so that the newest one of another device can be offered.
        /// </summary>
        protected override void OnLoad(BookBase book, BookLoadState state)
        {
            if (state != BookLoadState.Succeeded)
            {
                return;
            }

            // The book is registered as opened before any cloud lookup.
            application.Library.RegisterOpenedBook(book);
            if (book.Description.StorageType == BookStorageType.Remote && application.Activation.IsActivated)
            {
                CloudGetBookDataRequest request = new CloudGetBookDataRequestClass();
                request.Init(book.Description, CloudBookInfo.ReadingLocations);
                // The completion handler is attached before scheduling, so it is in place however
                // soon the request finishes.
                request.OnRequestComplete += OnReadingLocationsReceived;
                getReadingLocationRequests.Add((CloudRequest)request);
                new Engine().CloudScheduler.ScheduleRequest((CloudRequest)request);
            }
        }

        private void OnReadingLocationsReceived(CloudRequest request, Errors error)
        {
            getReadingLocationRequests.Remove(request);
            // A failed request gives no location. Otherwise the newest location is read from the
            // book description's metadata.
            CloudReadingLocation location = request.HasErrors ? null : getNewestLocation(localBook.Description);
            // Navigation is offered only if the book is still open when the reply arrives.
            if (location != null && localBook.IsOpened)
            {
                TryNavigateToLocation(location);
            }
        }

        protected override void Subscribe(BookBase book)
        {
            localBook.PasswordRequest += OnPasswordRequest;
            localBook.ErrorReport += OnBookError;
        }

        protected override void Unsubscribe(BookBase book)
        {
            localBook.PasswordRequest -= OnPasswordRequest;
            localBook.ErrorReport -= OnBookError;
        }

        private void OnPasswordRequest(LocalBook book)
        {
            bool showPasswordPromt = true;
            do
            {
                // Null means the user cancelled and ends the loop. A rejected password shows a
                // message and prompts again, and each password is disposed after it is tried.
                var password = application.View.Dialogs.PromptPassword();
                if (password == null)
                {
                    showPasswordPromt = false;
                }
                else
                {
                    using (password)
                    {
                        if (book.ProvidePassword(password))
                        {
                            showPasswordPromt = false;
                        }
                        else
                        {
                            application.View.Dialogs.MessageDialog(MessageDialogs.PasswordFailed);
                        }
                    }
                }
            }
            while (showPasswordPromt);
        }

        // METHOD getNewestLocation ------------------------------

        private CloudReadingLocation getNewestLocation(BookDescription descr)
        {
            // Linear scan by LastReadTime. Ties keep the earlier entry, and null is returned when
            // there are no locations.
            CloudBookMetadata metadata = new CloudBookMetadataClass();
            metadata.Init(descr);

            CloudReadingLocation newest = null;
            for (int i = 0, count = metadata.ReadingLocationCount; i < count; i++)
            {
                CloudReadingLocation current = metadata.GetReadingLocation(i);
                if (newest == null || current.LastReadTime > newest.LastReadTime)
                {
                    newest = current;
                }
            }
            return newest;
        }

        private void TryNavigateToLocation(CloudReadingLocation location)
        {
            // For example, a scroll of 12.0005 against page 12 gives 0.0005, which counts as the
            // current place, so there is no prompt. Locations from this device are skipped too.
            double distance = System.Math.Abs(renderer.Renderer.Scroll - location.PageNumber);
            bool locationIsCurrent = distance < DISTANCE_PRECISION;
            if (location.IsOurs || locationIsCurrent)
            {
                return;
            }

            if (application.View.Dialogs.LastReadSyncDialog())
            {
                INavigatable destination = localBook.CreateNavigatable(location);
                // The destination is disposed after navigation when it implements IDisposable;
                // otherwise the using receives null.
                using (destination as System.IDisposable)
                {
                    renderer.Renderer.NavigateTo(destination);
                }
            }
        }

        /// <summary>
        /// ShowErrorAfterLoad is turned into ShowError in OnBookError, and the focus-reset choice
        /// is made there.
        /// </summary>
        private enum LoadAction
        {
            Activate,
            Sync,
            Join,
            ShowError,
            ShowErrorAfterLoad
        }
    }
}
