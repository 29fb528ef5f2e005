// Stands in for the native book engine: what every DRM request has.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The base of the DRM request classes, so each of them is a DRMRequest, as the native
    /// request is through QueryInterface. The DRM scheduler runs the request: Run gives its
    /// result, and OnRequestComplete tells it.
    /// </summary>
    public class DRMRequestClass : IDRMRequest, DRMRequest, _IDRMRequestEvents_Event, IDisposable
    {
        private bool canceled;

        /// <summary>
        /// A synchronous request completes inside DRMScheduler.ProcessRequests, any other one when
        /// the engine dispatches its background tasks.
        /// </summary>
        public bool Synchronous { get; set; }

        public bool HasErrors
        {
            get { return ErrorCode != Errors.NO_ERRORS; }
        }

        public Errors ErrorCode { get; private set; }

        public void Cancel()
        {
            this.canceled = true;
        }

        public event _IDRMRequestEvents_OnRequestProgressEventHandler OnRequestProgress;

        public event _IDRMRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;

        public void Dispose()
        {
        }

        /// <summary>
        /// Carries the request out and raises its completion.
        /// </summary>
        internal void Complete()
        {
            ErrorCode = this.canceled ? Errors.USER_BREAK : Run();
            var progress = OnRequestProgress;
            if (progress != null && !HasErrors)
                progress(ProgressInfoType.Downloading, 1.0);
            var complete = OnRequestComplete;
            if (complete != null)
                complete(ErrorCode);
        }

        /// <summary>
        /// What the request does; its result.
        /// </summary>
        internal virtual Errors Run()
        {
            return Errors.NO_ERRORS;
        }
    }
}
