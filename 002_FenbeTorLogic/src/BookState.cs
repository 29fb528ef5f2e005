namespace FenbeTor.Logic
{
    /// <summary>
    /// Enumeration of BookState items
	/// add new state on the bottom of items list, specify the value for each
    /// </summary>
    public enum BookState
    {
        /// <summary>
        /// everything is fine
        /// </summary>
        Ok,
        /// <summary>
        /// BookCase/SharedPreferences give a shelf to the book but it failed to proper load, maybe a thumbnail image
        /// </summary>
        LocalFailed,
        /// <summary>
        /// download progress on going or failed recently.
        /// </summary>
        RemoteDownloading,
        /// <summary>
        /// not able to download on going or previously failed
        /// </summary>
        RemoteFailed,
        /// <summary>
        /// book is found in the library
        /// </summary>
        RemoteAvailable
    };
}
