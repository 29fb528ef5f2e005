// Stands in for the native book engine: what every cloud request has.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The base of the cloud request classes, so each of them is a CloudRequest, as the native
    /// request is through QueryInterface. The cloud scheduler runs the request: Run gives its
    /// result, and OnRequestComplete tells it.
    /// </summary>
    public class CloudRequestClass : ICloudRequest, CloudRequest, _ICloudRequestEvents_Event, IDisposable
    {
        private bool canceled;

        public bool HasErrors
        {
            get { return ErrorCode != Errors.NO_ERRORS; }
        }

        public Errors ErrorCode { get; private set; }

        public void Cancel()
        {
            this.canceled = true;
        }

        /// <summary>
        /// A request completes inside one pump, so there is no progress to tell.
        /// </summary>
        public event _ICloudRequestEvents_OnRequestProgressEventHandler OnRequestProgress
        {
            add { }
            remove { }
        }

        public event _ICloudRequestEvents_OnRequestCompleteEventHandler OnRequestComplete;

        public void Dispose()
        {
        }

        /// <summary>
        /// Carries the request out and raises its completion.
        /// </summary>
        internal void Complete()
        {
            ErrorCode = this.canceled ? Errors.USER_BREAK : Run();
            var complete = OnRequestComplete;
            if (complete != null)
                complete(this, ErrorCode);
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
