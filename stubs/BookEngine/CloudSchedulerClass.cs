// Stands in for the native book engine: the queue of cloud requests.
using System.Collections.Generic;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Requests wait here until ProcessRequests, or the engine's background tasks, carry them out
    /// in the order they came, those scheduled meanwhile included.
    /// </summary>
    public class CloudSchedulerClass : ICloudScheduler, CloudScheduler
    {
        private readonly List<CloudRequestClass> queue = new List<CloudRequestClass>();

        public void ScheduleRequest(CloudRequest request)
        {
            this.queue.Add((CloudRequestClass)request);
        }

        public void ProcessRequests()
        {
            while (this.queue.Count > 0)
            {
                var request = this.queue[0];
                this.queue.RemoveAt(0);
                request.Complete();
            }
        }
    }
}
