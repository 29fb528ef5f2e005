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
        RemoteAvailable,
        /// <summary>
        /// the book is only in the cloud; no state change leads here
        /// </summary>
        Remote = 5,
        /// <summary>
        /// a cloud book whose media is not downloaded yet
        /// </summary>
        NotReady = 6,
        /// <summary>
        /// a cloud book that the cloud has just added to the library
        /// </summary>
        AddToCollection = 7,
        /// <summary>
        /// a local book being uploaded to the cloud
        /// </summary>
        Uploading = 8,
        /// <summary>
        /// a book that is being read on another device
        /// </summary>
        OpenOnOtherDevice = 9
    };
}
