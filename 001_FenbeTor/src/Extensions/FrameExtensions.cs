using System.Windows.Controls;

namespace FenbeTor.Extensions
{
    /// <summary>
    /// Extension methods for Frame.
    /// </summary>
    public static class FrameExtensions
    {
        /// <summary>
        /// Removes every back entry, so the current page is the first of the frame's history.
        /// </summary>
        public static void ClearHistory(this Frame frame)
        {
            while (frame.CanGoBack)
            {
                frame.RemoveBackEntry();
            }
        }
    }
}
