namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Notifies about book loading. 
    /// </summary>
    public enum BookLoadState
    {
        /// <summary>
        /// Book loading failed
        /// </summary>
        Failed = 2,
        
        /// <summary>
        /// Book loading canceled
        /// </summary>
        Canceled = 4,
        
        /// <summary>
        /// Book loaded successfully
        /// </summary>
        Succeeded = 5,
    }
}
