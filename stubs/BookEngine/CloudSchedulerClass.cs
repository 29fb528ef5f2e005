// Stands in for the native book engine: the queue of cloud requests.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: every member throws NotSupportedException.
    /// </summary>
    public class CloudSchedulerClass : ICloudScheduler, CloudScheduler
    {
        public void ScheduleRequest(CloudRequest request)
        {
            throw new NotSupportedException();
        }

        public void ProcessRequests()
        {
            throw new NotSupportedException();
        }
    }
}
