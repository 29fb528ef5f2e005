namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Result of a download attempt.
	/// </summary>
    public enum DownloadAttemptResult
    {
        /// <summary>
        /// Returned by IWebStore.DownloadAttempt.
        /// </summary>
        Success,
        UnsupportedType,
        DownloadFail
    }

    /// <summary>
    /// Used by the web store view to hand off download links and to find the store start page.
    /// </summary>
    public interface IWebStore
    {
        DownloadAttemptResult DownloadAttempt(string url);
        string HomePage { get; }
    }
}
