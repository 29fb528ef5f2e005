namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Denotes book storage type
    /// </summary>
    public enum BookStorageType
    {
        /// <summary>
        /// Book is not defined
        /// </summary>
        NotABook = 0,
        
        /// <summary>
        /// Book is located on file system and may be opened directly
        /// </summary>
        Local = 1,
        
        /// <summary>
        /// Book is remote and should be loaded with book's loader.
        /// </summary>
        Remote = 2,
    }
}
