// Stands in for the native book engine: the request that lists the user's books in the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Adds the books uploaded since the given time that the library lacks, as books in the
    /// cloud; limit -1 takes them all.
    /// </summary>
    public class CloudGetFulfilledBooksRequestClass : CloudRequestClass, ICloudGetFulfilledBooksRequest, CloudGetFulfilledBooksRequest, IDisposable
    {
        private DateTime since;
        private int limit;
        private int skip;

        public void Init(DRMActivation activation, DateTime since, int limit, int skip)
        {
            this.since = since;
            this.limit = limit;
            this.skip = skip;
        }

        internal override Errors Run()
        {
            return EngineState.WhenActivated(() => CloudStore.AddFulfilledBooks(this.since, this.limit, this.skip));
        }
    }
}
