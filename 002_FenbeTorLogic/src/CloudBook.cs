/*
 * Represents a library entry whose content lives in the cloud and downloads it through cloud
 * requests that finish in completion handlers. Load fetches a missing thumbnail first and then the
 * media, chained through the pendingMediaDownload flag. The media handler sets the final state,
 * raises the error and load reports and, on success, asks the library to replace this entry.
 * CancelLoad cancels whichever request is outstanding and sets a flag that the handlers read, and
 * the IsStateChangeValid override limits state moves.
 */
using System;
using Dalrifen.BookEngine;

namespace FenbeTor.Logic
{
    public partial class CloudBook : BookBase
    {
        #region Private members
        private readonly Library library;
        private CloudGetBookDataRequest cloudMediaRequest;
        private CloudGetBookDataRequest cloudThumbnailRequest;
        private bool canceled;
        private bool pendingMediaDownload;
        private BookDescription description;
        private BookError lastError = new BookError();
        #endregion

        /// <summary>
        /// A library entry whose media is in the cloud only; one that the cloud has just added is
        /// marked as such.
        /// </summary>
        internal CloudBook(BookDescription description, Library library, bool justAdded)
        {
            this.description = description;
            this.library = library;
            ((_IBookDescriptionEvents_Event)description).OnPropertiesChange += OnDescriptionPropertyChanged;
            // Goes through the State setter, so the transition check and PropertiesChanged apply
            // here too.
            State = justAdded ? BookState.AddToCollection : BookState.NotReady;
        }

        public override BookDescription Description
        {
            get
            {
                return description;
            }
        }

        public bool IsProtected
        {
            get { return false; }
        }

        /// <summary>
        /// This function indicates will the book be stored in Library or will it be independent
        /// </summary>
        public bool IsStandalone
        {
            get
            {
                return false;
            }
        }

        public string BookPath
        {
            get
            {
                return description.Url;
            }
        }

        public override BookError Error
        {
            get { return lastError; }
        }

        public override bool IsOpened
        {
            get { return false; }
        }
        
        public override void Load()
        {
            // A second Load while a download is running is ignored rather than starting another
            // request chain.
            if (BookState.RemoteDownloading == State)
                return;
            State = BookState.RemoteDownloading;
            if (!description.Thumbnail.IsExist)
            {
                Logger.LogInfo(this, "Load: no thumbnail. Downloading. BookTitle={0}", description.Title);
                // The flag tells OnThumbnailRequestComplete to start the media download once the
                // thumbnail has arrived.
                pendingMediaDownload = true;
                DownloadAndSetThumbnail();
            }
            else
            {
                pendingMediaDownload = false;
                DownloadBookMedia();
            }
        }

        public override void Close()
        {
            // do nothing
        }

        public void CancelLoad()
        {
            if (cloudMediaRequest != null)
                cloudMediaRequest.Cancel();
            if (cloudThumbnailRequest != null)
                cloudThumbnailRequest.Cancel();
            canceled = true;
        }

        private void DownloadAndSetThumbnail()
        {
            cloudThumbnailRequest = ScheduleGetRequest(CloudBookInfo.Thumbnail, OnThumbnailRequestComplete);
        }

        private void DownloadBookMedia()
        {
            cloudMediaRequest = ScheduleGetRequest(CloudBookInfo.Media, OnMediaRequestComplete);
        }

        private CloudGetBookDataRequest ScheduleGetRequest(CloudBookInfo info, _ICloudRequestEvents_OnRequestCompleteEventHandler onComplete)
        {
            CloudGetBookDataRequest request = new CloudGetBookDataRequestClass();
            request.Init(description, info);
            ((_ICloudRequestEvents_Event)request).OnRequestComplete += onComplete;
            ScheduleRequest((CloudRequest)request);
            return request;
        }

        /// <summary>
        /// The engine has stored the thumbnail with the description; the media download that
        /// Load asked for follows.
        /// </summary>
        private void OnThumbnailRequestComplete(CloudRequest request, Errors error)
        {
            cloudThumbnailRequest = null;
            UpdateErrorFromRequest(request);
            RaiseThumbnailChanged();
            // The flag is cleared before acting, so a repeat completion cannot start a second
            // media download. After a cancel, the media handler is called directly with the
            // thumbnail request, so the load ends as Canceled without any media request.
            if (pendingMediaDownload)
            {
                pendingMediaDownload = false;
                if (canceled)
                    OnMediaRequestComplete(request, error);
                else
                    DownloadBookMedia();
            }
        }

        /// <summary>
        /// A downloaded book replaces this cloud book in the library.
        /// </summary>
        private void OnMediaRequestComplete(CloudRequest request, Errors error)
        {
            cloudMediaRequest = null;
            UpdateErrorFromRequest(request);
            // Success needs both an error-free request and no cancel. From RemoteDownloading,
            // IsStateChangeValid allows both of the resulting states.
            bool downloaded = !request.HasErrors && !canceled;
            State = downloaded ? BookState.RemoteAvailable : BookState.RemoteFailed;
            RaiseErrorReport();
            if (downloaded)
                RaiseLoadReport(BookLoadState.Succeeded);
            else if (canceled)
                RaiseLoadReport(BookLoadState.Canceled);
            else
                RaiseLoadReport(BookLoadState.Failed);
            // Reset so the next Load starts uncancelled. The library replacement comes last, after
            // all reports have been raised.
            canceled = false;
            if (downloaded && library != null)
                library.ReplaceBook(this, description.Url);
        }

        private void ScheduleRequest(CloudRequest request)
        {
            // Only schedules the request: it neither sets Synchronous nor calls ProcessRequests,
            // so results come back through the completion handler attached in ScheduleGetRequest.
            CloudScheduler scheduler = new Engine().CloudScheduler;
            scheduler.ScheduleRequest(request);
        }

        private void UpdateErrorFromRequest(CloudRequest request)
        {
            // No parameters are passed, so the resulting error carries a single empty parameter.
            lastError = new BookError(
                                request.ErrorCode,
                                request.HasErrors ? ErrorSeverity.Error : ErrorSeverity.Warning,
                                String.Empty);
        }

        protected override bool IsStateChangeValid(BookState oldState, BookState newState)
        {
            // Remote and LocalFailed are never accepted. From RemoteAvailable any other state
            // except RemoteFailed is allowed, and from RemoteDownloading only RemoteAvailable or
            // RemoteFailed. For example, RemoteDownloading to NotReady is rejected, while NotReady
            // to RemoteDownloading is accepted.
            bool isValid = (newState != BookState.Remote 
                            && newState != BookState.LocalFailed);
            if (!isValid) 
                return isValid;
            if (BookState.RemoteAvailable == oldState)
            {
                isValid = (newState != BookState.RemoteFailed);
                if (!isValid) 
                    return isValid;
            }
            else if (BookState.RemoteDownloading == oldState)
            {
                isValid = ((newState == BookState.RemoteAvailable)
                          || (newState == BookState.RemoteFailed));
                if (!isValid) 
                    return isValid;
            }
            return isValid;
        }

        private void OnDescriptionPropertyChanged(BookDescription description)
        {
            RaisePropertiesChanged();
        }
    }
}
