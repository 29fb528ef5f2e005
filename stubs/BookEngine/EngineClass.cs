// Stands in for the native book engine: the engine object, a view on the one shared state.
namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Every instance answers with the same library, schedulers and activation (EngineState).
    /// </summary>
    public class EngineClass : IEngine, Engine
    {
        /// <summary>
        /// The library of Initialize.LibraryPath; there is none before Initialize.Init succeeds.
        /// </summary>
        public Library Library
        {
            get
            {
                if (EngineState.Library == null)
                    throw new System.InvalidOperationException("The book engine is not initialized: Initialize.Init has not succeeded.");
                return EngineState.Library;
            }
        }

        public DRMScheduler DRMScheduler
        {
            get { return EngineState.DRMScheduler; }
        }

        public CloudScheduler CloudScheduler
        {
            get { return EngineState.CloudScheduler; }
        }

        public DRMActivation CurrentActivation
        {
            get { return EngineState.CurrentActivation; }
        }

        /// <summary>
        /// Carries out the queued cloud requests and the DRM requests that are not synchronous,
        /// and searches the next page of each running search. Opening and loading finish inside
        /// their calls.
        /// </summary>
        public void DispatchBackgroundTasks()
        {
            EngineState.CloudScheduler.ProcessRequests();
            EngineState.DRMScheduler.DispatchBackgroundTasks();
            SearcherClass.SearchNextPages();
        }
    }
}
