// Stands in for the native book engine: the queue of DRM requests.
using System.Collections.Generic;
using System.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// ProcessRequests carries out the synchronous requests at once; the others wait for the
    /// engine's background tasks.
    /// </summary>
    public class DRMSchedulerClass : IDRMScheduler, DRMScheduler
    {
        private readonly List<DRMRequestClass> queue = new List<DRMRequestClass>();

        public void ScheduleRequest(DRMRequest request)
        {
            this.queue.Add((DRMRequestClass)request);
        }

        public void ProcessRequests()
        {
            Run(this.queue.Where(request => request.Synchronous).ToList());
        }

        /// <summary>
        /// Carries out every queued request.
        /// </summary>
        internal void DispatchBackgroundTasks()
        {
            Run(this.queue.ToList());
        }

        private void Run(List<DRMRequestClass> requests)
        {
            foreach (var request in requests)
            {
                this.queue.Remove(request);
                request.Complete();
            }
        }
    }
}
