/*
 * Wraps one LocalBook for the reader: Activate creates a renderer, Deactivate queues a cloud
 * upload of the reading location and then disposes that renderer, and Deinit does the same and
 * also stops listening to the book. The book's progress notifications open or close a wait dialog
 * and raise EnabledStateChanged with false while work runs and true when it ends. Deactivate and
 * Deinit dispose Renderer, so they expect Activate to have run first. Upload requests share one
 * static scheduler and are tracked in a per-instance list until each completes.
 */
using System;
using Dalrifen.BookEngine;

using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Presentation
{
    internal partial class BookRendererPresentation
    {
        internal delegate void delEnabledStateChanged(bool isEnabled);

        /// <summary>
        /// Raised with false when the book reports work in progress and with true when that work
        /// ends.
        /// </summary>
        internal event delEnabledStateChanged EnabledStateChanged;

        private readonly IApplication application;
        private readonly LocalBook book;

        /// <summary>
        /// Fetched on the first progress notification and cleared after closing, so each progress
        /// cycle gets a fresh dialog.
        /// </summary>
        private IProgressDialog waitDialog;
        /// <summary>
        /// Static, so every instance queues requests on the same scheduler, created once from a new
        /// EngineClass.
        /// </summary>
        private static CloudScheduler cloudScheduler = new EngineClass().CloudScheduler;
        /// <summary>
        /// Holds requests that have been queued but not yet completed; each request removes itself
        /// in its completion handler.
        /// </summary>
        private readonly System.Collections.Generic.List<CloudRequest> postReadLocationsInProgress = new System.Collections.Generic.List<CloudRequest>();
        /// <summary>
        /// Set only by Deinit, so that an upload made during final teardown is processed at once
        /// rather than left queued.
        /// </summary>
        private bool deinitializing;

        public BookRendererPresentation(LocalBook book, IApplication application)
        {
            this.application = application;
            this.book = book;
            // Removed again in Deinit.
            this.book.ProgressNotification += ProgressNotification;
        }

        internal void Activate()
        {
            // Each activation creates a new renderer, which the next Deactivate disposes.
            Renderer = book.CreateRenderer();
        }

        /// <summary>
        /// Final teardown. It marks the instance as deinitializing, runs the same release path as
        /// Deactivate and stops listening to the book.
        /// </summary>
        internal void Deinit()
        {
            // Must be set before Deactivate runs, because the upload inside it checks this flag to
            // decide whether to process the queue at once.
            deinitializing = true;
            Deactivate();
            this.book.ProgressNotification -= ProgressNotification;
        }

        internal void Deactivate()
        {
            // Runs on every deactivation, not only on final teardown, before the renderer is
            // released.
            UploadReadLocationToCloud();
            ((IDisposable)Renderer).Dispose();
            Renderer = null;
        }

        /// <summary>
        /// Sends the reading location of a book kept in the cloud while the device is activated.
        /// When the application is closing, the request is carried out at once.
        /// </summary>
        internal void UploadReadLocationToCloud()
        {
            // Books that are not remote-stored, or a device that is not activated, queue nothing.
            if (book.Description.StorageType != BookStorageType.Remote || !application.Activation.IsActivated)
            {
                return;
            }

            CloudPutBookDataRequest request = new CloudPutBookDataRequestClass();
            request.Init(book.Description, CloudBookInfo.ReadingLocations);
            // The sender is the finished request itself, so this drops it from the in-progress
            // list.
            request.OnRequestComplete += (sender, error) => postReadLocationsInProgress.Remove(sender);
            postReadLocationsInProgress.Add((CloudRequest)request);
            cloudScheduler.ScheduleRequest((CloudRequest)request);
            if (deinitializing)
            {
                cloudScheduler.ProcessRequests();
            }
        }

        internal IRenderer Renderer { get; private set; }
        internal PageProgressionDirection PageProgressionDirection
        {
            get { return book.PageProgressionDirection; }
        }

        private void ProgressNotification(LocalBook book, bool inProgress)
        {
            if (waitDialog == null)
            {
                // Fetched lazily because the view is read only when a notification actually
                // arrives.
                waitDialog = application.View.Dialogs.GetWaitDialog(ProgressDialogs.BookDownload);
            }

            if (inProgress)
            {
                OnEnabledStateChanged(false);
                waitDialog.Show();
                waitDialog.Progress(-1);
            }
            else
            {
                OnEnabledStateChanged(true);
                waitDialog.Close();
                // Cleared so the next in-progress notification fetches a new dialog.
                waitDialog = null;
            }
        }

        private void OnEnabledStateChanged(bool isEnabled)
        {
            // The null check covers the case with no subscribers.
            if (EnabledStateChanged != null) EnabledStateChanged(isEnabled);
        }
    }
}
