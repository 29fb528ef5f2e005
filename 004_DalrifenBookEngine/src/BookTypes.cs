namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Defines book types
    /// </summary>
    public enum BookTypes
    {
        /// <summary>
        /// Book type is not defined
        /// </summary>
        None = 0,
        
        /// <summary>
        /// PDF book
        /// </summary>
        Pdf = 1,
        
        /// <summary>
        /// ePub book
        /// </summary>
        Epub = 2,

        /// <summary>
        /// Every type the engine reads, for Initialize.BookTypes; the value must come from the
        /// engine's type library
        /// </summary>
        All = 3,
    }
}
