namespace FenbeTor.Views
{
    /// <summary>
    /// Mouse button state of a mouse event; the default value means no button.
    /// </summary>
    enum MouseEventModifiers
    {
        None,
        LeftButtonPressed,
        RightButtonPressed
    }
}
