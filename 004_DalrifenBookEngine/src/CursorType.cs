namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Cursor type
    /// </summary>
    public enum CursorType
    {
        /// <summary>
        /// No cursor (it is hidden)
        /// </summary>
        NoCursor = 0,
        
        /// <summary>
        /// Auto cursor
        /// </summary>
        Auto = 1,
        
        /// <summary>
        /// Default cursor
        /// </summary>
        Default = 3,
        
        /// <summary>
        /// Pointer cursor
        /// </summary>
        Pointer = 4,
        
        /// <summary>
        /// Text cursor
        /// </summary>
        Text = 20,
        
        /// <summary>
        /// Vertical Text cursor
        /// </summary>
        VerticalText = 21,
    }
}
