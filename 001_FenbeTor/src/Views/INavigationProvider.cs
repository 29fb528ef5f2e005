using System.Windows.Input;

namespace FenbeTor.Views
{
    /// <summary>
    /// Navigation between the main window's views, offered to the views that leave themselves.
    /// </summary>
    public interface INavigationProvider
    {
        /// <summary>
        /// Gets the command that shows the library view.
        /// </summary>
        ICommand GotoLibraryViewCommand { get; }

        /// <summary>
        /// Shows the view that was shown before the current one.
        /// </summary>
        void GoBack();
    }
}
