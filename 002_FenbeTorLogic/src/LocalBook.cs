/*
 * Base for books backed by an engine Book object, which is created lazily and subscribed to on
 * every assignment. Load takes one of three paths: an already opened book replays its stored load
 * state, a protected book raises a password request, and any other book is opened by the
 * subclass's CustomLoad. The bookmark list mirrors the engine's own list through its added and
 * removing events, and bookmark calls use engine indexes into that mirror. Cloud upload runs as a
 * chain: each completed put request calls UploadToCloud again to pick the next missing part, until
 * nothing is left or a request fails.
 */
using System;
using System.Collections.Generic;
using Dalrifen.BookEngine;

namespace FenbeTor.Logic
{
    public abstract partial class LocalBook : BookBase, IBookmarkList, ISearchableBook
    {
        /// <summary>
        /// Filled only by OnBookmarkAdded at the engine's index and emptied by OnBookmarkRemoving
        /// and Close, so positions here must match the engine's list.
        /// </summary>
        private readonly List<Bookmark> bookmarks = new List<Bookmark>();

        /// <summary>
        /// The last reported load state, which Load replays when the engine book is already open;
        /// the setter sets it to Succeeded for a book that was opened beforehand.
        /// </summary>
        private BookLoadState loadState;
        private Dalrifen.BookEngine.Book bookInternal;

        /// <summary>
        /// Non-null while a put request is pending; UploadToCloud does nothing while either request
        /// field is set.
        /// </summary>
        private CloudPutBookDataRequest putBookRequest;
        private CloudGetBookDataRequest getBookMetadataRequest;

        /// <summary>
        /// Names the part of the book the current put request uploads, with Idle meaning no upload
        /// is running.
        /// </summary>
        internal enum UploadToCloudState
        {
            Idle,
            UploadBookInfo,
            UploadBookThumbnail,
            UploadBookMedia,
            GetBookInfo,
        }

        protected LocalBook()
        {
            Logger.LogInfo(this, "Constructor");

            UploadState = UploadToCloudState.Idle;
        }

        public event DelBookPasswordRequest PasswordRequest;
        public event DelProgressNotification ProgressNotification;

        public bool IsProtected
        {
            get { return HasBookInternal && BookInternal.Protected; }
        }

        /// <summary>
        /// With no engine book this returns an unknown error with an empty message; otherwise the
        /// engine error is copied into a BookError and disposed even if the copy throws.
        /// </summary>
        public override BookError Error 
        { 
            get
            {
                if (!HasBookInternal)
                    return new BookError(Errors.UNKNOWN_ERROR, ErrorSeverity.Error, string.Empty);

                var error = BookInternal.Error;
                try
                {
                    return new BookError(error);
                }
                finally
                {
                    ((IDisposable)error).Dispose();
                }
            }
        }

        public event BookmarkListAddedHandler BookmarkAdded;

        public event BookmarkListDeletedHandler BookmarkDeleting;

        public TOCNode TOCRoot
        {
            get { return !HasBookInternal ? null : BookInternal.TOCRoot; }
        }

        public sealed override bool IsOpened
        {
            get { return HasBookInternal && BookInternal.Opened; }
        }

        /// <summary>
        /// Reading this property after Close silently creates a new, unopened engine book through
        /// the setter, so checks that must not create one use HasBookInternal instead.
        /// </summary>
        protected internal Dalrifen.BookEngine.Book BookInternal
        {
            get
            {
                if (!HasBookInternal)
                {
                    BookInternal = new BookClass();
                }
                return this.bookInternal;
            }
            protected set 
            { 
                this.bookInternal = value;
                // Subscription happens on every assignment because Close unsubscribes and drops
                // the previous engine book.
                Subscribe();
                if (this.bookInternal.Opened)
                {
                    // there is no LoadReport when book has been opened explicitly
                    this.loadState = BookLoadState.Succeeded;
                }
            }
        }

        internal bool HasBookInternal
        {
            get
            {
                return this.bookInternal != null;
            }
        }

        internal UploadToCloudState UploadState { get; set; }

        public Dalrifen.BookEngine.BaseRenderer CreateRenderer()
        {
            if(!IsOpened)
                return null;

            return BookInternal.CreateRenderer();
        }

        public INavigatable CreateNavigatable(CloudReadingLocation location)
        {
            return location.AsNavigatable(this.bookInternal);
        }

        /// <summary>
        /// Handlers are detached before the engine book is disposed; with the field nulled, the
        /// next BookInternal read creates a fresh engine book.
        /// </summary>
        public override void Close()
        {
            this.bookmarks.Clear();
            if (HasBookInternal)
            {
                Unsubscribe();
                ((IDisposable)this.BookInternal).Dispose();
                this.bookInternal = null;
            }
        }

        /// <summary>
        /// Returns true whenever the book is not protected after the call, including when it never
        /// was or has no engine book; false means the password did not unlock it.
        /// </summary>
        public bool ProvidePassword(System.Security.SecureString password)
        {
            if (IsProtected)
            {
                // The password is copied to unmanaged memory only for the engine call, then zeroed
                // and freed in the finally block even if the engine throws.
                var pBstr = System.Runtime.InteropServices.Marshal.SecureStringToCoTaskMemUnicode(password);
                try
                {
                    // The pointer is passed at its full width.
                    this.BookInternal.ProvidePassword(pBstr);
                }
                finally
                {
                    if (pBstr != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.Marshal.ZeroFreeCoTaskMemUnicode(pBstr);
                    }
                }
            }
            return !IsProtected;
        }

        /// <summary>
        /// The order of checks matters: an opened book only replays loadState, and a protected book
        /// gets a password request instead of an open attempt. Reading BookInternal here creates
        /// the engine book if none exists.
        /// </summary>
        public sealed override void Load()
        {
            if (this.BookInternal.Opened)
            {
                OnLoadReport(this.BookInternal, this.loadState);
                return;
            }

            if (this.BookInternal.Protected)
            {
                OnPasswordRequest(this.BookInternal);
                return;
            }

            CustomLoad();
        }

        protected abstract void CustomLoad();

        protected void RaisePasswordRequest()
        {
            if (this.PasswordRequest != null)
                this.PasswordRequest(this);
        }

        protected void RaiseProgressNotification(bool inProgress)
        {
            if (this.ProgressNotification != null)
                this.ProgressNotification(this, inProgress);
        }

        public Searcher CreateSearcher()
        {
            return this.BookInternal.CreateSearcher();
        }

        public PageProgressionDirection PageProgressionDirection
        {
            get { return !HasBookInternal ? PageProgressionDirection.NotSpecified : BookInternal.ProgressionDirection; }
        }

        public void LoadBookmarks()
        {
            this.BookInternal.LoadBookmarks();
        }

        public void SaveBookmarks()
        {
            this.BookInternal.SaveBookmarks();
        }

        /// <summary>
        /// The engine's OnBookmarkAdded must already have inserted the bookmark at the returned
        /// index during this call, or the lookup throws or returns a different bookmark.
        /// </summary>
        public Bookmark AddBookmark(BaseRenderer renderer, Selection selection = null)
        {
            int index = BookInternal.AddBookmark(renderer, selection);
            return this.bookmarks[index];
        }
        
        public Bookmark AddBookmark(BaseRenderer renderer, double pagePosition)
        {
            int index = this.BookInternal.AddBookmarkByPosition(renderer, pagePosition);
            return this.bookmarks[index];
        }

        /// <summary>
        /// This only asks the engine to delete the bookmark; the entry leaves the list later, in
        /// OnBookmarkRemoving.
        /// </summary>
        public void DeleteBookmark(Bookmark bookmark)
        {
            int index = this.bookmarks.IndexOf(bookmark);
            if (-1 == index)
            {
                throw new IndexOutOfRangeException("Coherence of managed and unmanaged bookmark lists is broken.");
            }

            this.BookInternal.DeleteBookmark(index);
        }

        /// <summary>
        /// Returns true only when a new put request was scheduled. A local book always targets
        /// metadata. For a remote book, metadata, thumbnail and media are checked in that order.
        /// For example, a remote book whose metadata is uploaded and that has an existing but
        /// unuploaded thumbnail moves to UploadBookThumbnail.
        /// </summary>
        public bool UploadToCloud()
        {
            bool scheduled = false;
            Logger.LogInfo(this, "UploadToCloud: BookType={0}; Title={1}; current UploadState={2}", Description.Type, Description.Title, UploadState);
            if (this.putBookRequest != null || this.getBookMetadataRequest != null)
            {
                Logger.LogInfo(this, "UploadToCloud: upload in progress(there are alive requests). skipping this call.");
                return scheduled;
            }

            UploadToCloudState newState = UploadState;
            if (Description.StorageType == BookStorageType.Local)
            {
                newState = UploadToCloudState.UploadBookInfo;
            }
            else if (Description.StorageType == BookStorageType.Remote)
            {
                CloudBookMetadata cbm = new CloudBookMetadataClass();
                cbm.Init(Description);
                if (!cbm.IsValid || !cbm.IsMetadataUploaded)
                {
                    Logger.LogInfo(this, "UploadToCloud: cloud metadata is invalid or metadata is not uploaded. updating book metadata from cloud");
                    newState = UploadToCloudState.UploadBookInfo;
                }
                else if (Description.Thumbnail.IsExist && !cbm.IsThumbnailUploaded)
                {
                    Logger.LogInfo(this, "UploadToCloud: thumbnail is not in the cloud");
                    newState = UploadToCloudState.UploadBookThumbnail;
                }
                else if (!string.IsNullOrEmpty(cbm.BookPath) && !cbm.IsMediaUploaded)
                {
                    Logger.LogInfo(this, "UploadToCloud: media is not in the cloud");
                    newState = UploadToCloudState.UploadBookMedia;
                }
                else
                {
                    Logger.LogInfo(this, "UploadToCloud: nothing left to upload. Whole book is in the cloud");
                    newState = UploadToCloudState.Idle;
                }
            }

            // Only a change of state schedules a request. Computing the same state again returns
            // false, and OnPutBookRequestComplete treats that as the end of the process.
            if (newState != UploadState)
            {
                Logger.LogInfo(this, "UploadToCloud: changing UploadState from {0} to {1}", UploadState, newState);
                UploadState = newState;
                if (newState != UploadToCloudState.Idle)
                {
                    SchedulePutBookRequest();
                    scheduled = true;
                }
            }
            return scheduled;
        }

        /// <summary>
        /// Uploads the part of the book that UploadState names. When the request completes the
        /// next missing part follows, until nothing is left or a request fails.
        /// </summary>
        private void SchedulePutBookRequest()
        {
            // UploadBookInfo, and any other state not listed, uploads metadata.
            CloudBookInfo info;
            if (UploadState == UploadToCloudState.UploadBookThumbnail)
                info = CloudBookInfo.Thumbnail;
            else if (UploadState == UploadToCloudState.UploadBookMedia)
                info = CloudBookInfo.Media;
            else
                info = CloudBookInfo.Metadata;
            Logger.LogInfo(this, "SchedulePutBookRequest: UploadState={0}; Info={1}", UploadState, info);
            // The book shows Uploading until OnPutBookRequestComplete ends the chain and sets it
            // back to Ok.
            State = BookState.Uploading;
            this.putBookRequest = new CloudPutBookDataRequestClass();
            this.putBookRequest.Init(Description, info);
            ((_ICloudRequestEvents_Event)this.putBookRequest).OnRequestComplete += OnPutBookRequestComplete;
            new Engine().CloudScheduler.ScheduleRequest((CloudRequest)this.putBookRequest);
        }

        /// <summary>
        /// The handler is detached and the field cleared first, because UploadToCloud returns early
        /// while putBookRequest is still set.
        /// </summary>
        private void OnPutBookRequestComplete(CloudRequest request, Dalrifen.BookEngine.Errors errorCode)
        {
            ((_ICloudRequestEvents_Event)this.putBookRequest).OnRequestComplete -= OnPutBookRequestComplete;
            this.putBookRequest = null;
            // Subscribers are told which part was just uploaded before UploadToCloud can move
            // UploadState on.
            RaiseCloudRequestComplete(UploadState, errorCode);
            // UploadToCloud schedules the next missing part; when it schedules nothing the
            // process is over.
            if (request.HasErrors || !UploadToCloud())
            {
                Logger.LogInfo(this, "OnPutBookRequestComplete: upload finished. Error={0}", errorCode);
                UploadState = UploadToCloudState.Idle;
                State = BookState.Ok;
                RaiseUploadToCloudProcessComplete();
            }
        }

        /// <summary>
        /// Unsubscribe removes exactly this set of handlers, so the two lists must be changed
        /// together.
        /// </summary>
        private void Subscribe()
        {
            var events = (_IBookEvents_Event)this.bookInternal;
            events.OnOpenReport += OnLoadReport;
            events.OnPasswordRequest += OnPasswordRequest;
            events.OnProgressNotification += OnProgressNotification;
            events.OnReportError += ReportError;
            events.OnBookmarkAdded += OnBookmarkAdded;
            events.OnBookmarkRemoving += OnBookmarkRemoving;
        }

        private void Unsubscribe()
        {
            var events = (_IBookEvents_Event)this.bookInternal;
            events.OnOpenReport -= OnLoadReport;
            events.OnPasswordRequest -= OnPasswordRequest;
            events.OnProgressNotification -= OnProgressNotification;
            events.OnReportError -= ReportError;
            events.OnBookmarkAdded -= OnBookmarkAdded;
            events.OnBookmarkRemoving -= OnBookmarkRemoving;
        }

        protected void RaiseBookmarkAdded(Bookmark bookmark, int index)
        {
            if (this.BookmarkAdded != null)
                this.BookmarkAdded(bookmark, index);
        }

        protected void RaiseBookmarkDeleting(Bookmark bookmark)
        {
            if (this.BookmarkDeleting != null)
                this.BookmarkDeleting(bookmark);
        }

        /// <summary>
        /// The stored state lets a later Load on an already opened book report the same result
        /// again.
        /// </summary>
        protected virtual void OnLoadReport(Dalrifen.BookEngine.Book book, BookLoadState state)
        {
            this.loadState = state;
            RaiseLoadReport(state);
        }

        protected virtual void OnPasswordRequest(Dalrifen.BookEngine.Book book)
        {
            RaisePasswordRequest();
        }

        protected virtual void OnProgressNotification(Dalrifen.BookEngine.Book book, bool inProgress)
        {
            RaiseProgressNotification(inProgress);
        }

        protected void OnBookmarkAdded(Dalrifen.BookEngine.Book book, Bookmark bookmark, int index)
        {
            // Inserting at the engine's index keeps the mirror aligned with the engine's order,
            // which AddBookmark and DeleteBookmark rely on.
            bookmarks.Insert(index, bookmark);
            RaiseBookmarkAdded(bookmark, index);
        }

        protected void OnBookmarkRemoving(Dalrifen.BookEngine.Book book, Bookmark bookmark)
        {
            // Subscribers are notified while the bookmark is still in the list, and it is removed
            // only afterwards.
            RaiseBookmarkDeleting(bookmark);
            bookmarks.Remove(bookmark);
        }

        protected void OnPropertiesChange(BookDescription thisbookdescription)
        {
            RaisePropertiesChanged();
        }

        private void ReportError(Dalrifen.BookEngine.Book thisBook, Dalrifen.BookEngine.Errors errorOccurred)
        {
            RaiseErrorReport();
        }

        internal event CloudRequestCompleteDelegate CloudRequestComplete;

        private void RaiseCloudRequestComplete(UploadToCloudState state, Dalrifen.BookEngine.Errors errorCode)
        {
            var ev = this.CloudRequestComplete;
            if (ev != null)
                ev(state, errorCode);
        }

        public event EventHandler UploadToCloudProcessComplete;

        private void RaiseUploadToCloudProcessComplete()
        {
            var handlers = this.UploadToCloudProcessComplete;
            if (handlers != null)
                handlers(this, EventArgs.Empty);
        }
    }
}
