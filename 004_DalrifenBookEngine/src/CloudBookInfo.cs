namespace Dalrifen.BookEngine
{
    /// <summary>
    /// CloudBook sub-object type.
    /// </summary>
    public enum CloudBookInfo
    {
        /// <summary>
        /// Book Metadata
        /// </summary>
        Metadata = 0,
        
        /// <summary>
        /// Book Multimedia content
        /// </summary>
        Media = 1,
        
        /// <summary>
        /// Book Thumbnail
        /// </summary>
        Thumbnail = 2,
        
        /// <summary>
        /// Book last reading locations
        /// </summary>
        ReadingLocations = 3,
    }
}
