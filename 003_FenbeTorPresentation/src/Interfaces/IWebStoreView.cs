namespace FenbeTor.Presentation.Interfaces
{
    /// <summary>
    /// Interface representing web store view.
    /// </summary>
    public interface IWebStoreView
    {
        /// <summary>
        /// Whether the view can navigate back.
        /// </summary>
        bool CanGoBack { get; }

        /// <summary>
        /// Navigate back.
        /// </summary>
        void GoBack();

        /// <summary>
        /// Stop loading.
        /// </summary>
        void Stop();
    }
}
