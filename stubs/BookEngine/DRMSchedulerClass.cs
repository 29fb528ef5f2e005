// Stands in for the native book engine: the queue of DRM requests.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: every member throws NotSupportedException.
    /// </summary>
    public class DRMSchedulerClass : IDRMScheduler, DRMScheduler
    {
        public void ScheduleRequest(DRMRequest request)
        {
            throw new NotSupportedException();
        }

        public void ProcessRequests()
        {
            throw new NotSupportedException();
        }
    }
}
