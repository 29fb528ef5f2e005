namespace FenbeTor.Presentation.Interfaces
{
    /// <summary>
    /// Application interface.
    /// </summary>
    internal interface IApplication
	{
		/// <summary>
		/// Read-only book library.
		/// </summary>
        ILibrary Library { get; }

        /// <summary>
        /// Main window.
        /// </summary>
        IMainWindow View { get; }

        /// <summary>
        /// Get default application values.
        /// </summary>
        IDefaults Defaults { get; }

        /// <summary>
        /// Get application configuration.
        /// </summary>
        IAppConfiguration Configuration { get; }

		/// <summary>
		/// Get activation interface.
		/// </summary>
		IActivation Activation { get; }

        /// <summary>
        /// Web store logic; the view part is IMainWindow.WebStoreView.
        /// </summary>
        IWebStore WebStore { get; }
    }
}
