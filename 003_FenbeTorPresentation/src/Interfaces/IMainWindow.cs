using FenbeTor.Presentation.Books;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface representing main application window.
	/// </summary>
    public interface IMainWindow
    {
        /// <summary>
        /// Get library view interface.
        /// </summary>
        ILibraryView LibraryView { get; }

        /// <summary>
        /// Get TOC view interface.
        /// </summary>
        ITOCView TOCView { get; }

        /// <summary>
        /// Get bookmark view interface.
        /// </summary>
        IBookmarkListView BookmarkListView { get; }

        /// <summary>
        /// Get search view interface.
        /// </summary>
        ISearchView SearchView { get; }

        /// <summary>
        /// Get dialogs interface.
        /// </summary>
        IDialogs Dialogs { get; }

        /// <summary>
        /// Get web store interface.
        /// </summary>
        IWebStoreView WebStoreView { get; }

		/// <summary>
		/// Get activation interface.
		/// </summary>
		IActivationView ActivationView { get; }

        /// <summary>
        /// Shows the sync state and the last sync date.
        /// </summary>
        ICloudServiceView CloudServiceView { get; }

		/// <summary>
		/// Enable/disable drag & drop feature.
		/// </summary>
		bool DragAndDropEnabled { set; }

        /// <summary>
        /// Library view type.
        /// </summary>
        LibraryViewType LibraryViewType { set; }

        /// <summary>
        /// Open book title text field.
        /// </summary>
        string BookTitle { set; }

        /// <summary>
        /// Open book author text field.
        /// </summary>
        string BookAuthor { set; }

        /// <summary>
        /// Bring the window to top.
        /// </summary>
        void ActivateWindow();

        /// <summary>
        /// Kill main window.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// The parameter is loosely typed; its meaning depends on the view type.
        /// </summary>
        void SetViewType(ApplicationViewType viewType, object parameter);
    }
}
