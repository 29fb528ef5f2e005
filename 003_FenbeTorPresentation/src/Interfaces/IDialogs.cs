using System;
using System.Drawing;
using System.Security;
using Dalrifen.BookEngine;
using FenbeTor.Logic;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Engine dialog titles.
	/// </summary>
	public enum EngineDialogTitles : int
	{
		/// <summary>
		/// Book open error title.
		/// </summary>
		BookOpen,
		/// <summary>
		/// Fulfillment error title.
		/// </summary>
		Fulfillment,
		/// <summary>
		/// Activation error title.
		/// </summary>
		Activation,
        /// <summary>
        /// Account joining problem title.
        /// </summary>
        AccountJoining,
		/// <summary>
		/// Book error title.
		/// </summary>
		BookError
	}

    /// <summary>
    /// Message dialog types.
    /// </summary>
    public enum MessageDialogs : int 
    {
        PasswordFailed,
        BookTypeWrong,
        AskBookOpen,
        NeedActivation,
        AccountJoiningSuccess,
        InternetProblem
    }

    /// <summary>
    /// Progress dialog types.
    /// </summary>
    public enum ProgressDialogs : int 
    {
        BookDownload,
        Activating
    }

	/// <summary>
	/// Interface for dialog presentation.
	/// </summary>
	public interface IDialogs
	{
		/// <summary>
		/// Call a message dialog.
		/// </summary>
        /// <param name="type">Type of message dialog.</param>
		/// <returns>Result.</returns>
        bool? MessageDialog(MessageDialogs type);

        /// <summary>
        /// Engine error dialog.
        /// </summary>
        /// <param name="title">Dialog title.</param>
        /// <param name="error">Error code.</param>
        /// <param name="warning">Warning or error flag, make false by default.</param>
		void EngineErrorDialog( EngineDialogTitles title, Errors error, bool warning = false );

		/// <summary>
		/// Open file dialog.
		/// </summary>
		/// <returns>Names of chosen files.</returns>
        string[] OpenFile();

        /// <summary>
        /// Prompt password dialog.
        /// </summary>
        /// <returns>Dialog result.</returns>
        SecureString PromptPassword();

        /// <summary>
        /// Prompt URL dialog.
        /// </summary>
        /// <returns>Dialog result.</returns>
        string[] PromptUrl();

        /// <summary>
        /// Creates wait dialog.
        /// </summary>
        /// <param name="type">Type of progress dialog. </param>
        /// <returns>Wait dialog.</returns>
        IProgressDialog GetWaitDialog( ProgressDialogs type );

        /// <summary>
        /// Creates book import dialog.
        /// </summary>
        /// <returns>Book import dialog.</returns>
        IProgressDialog GetDownloadDialog();

        /// <summary>
        /// Creates properties dialog.
        /// </summary>
        /// <returns>Book properties dialog.</returns>
        IBookPropertiesDialog GetBookPropertiesDialog();

        /// <summary>
        /// Asks user for the opening of URL.
        /// </summary>
        /// <param name="url">URL to open.</param>
        /// <returns>User response, true for allowing.</returns>
        bool GetUrlRequestedDialog(string url);

        /// <summary>
        /// Open URL in default web browser.
        /// </summary>
        /// <param name="url">URL to open</param>
        /// <param name="tryOpenInExternal">if true, represents InternetProblem message</param>
        void OpenUrl(string url, bool tryOpenInExternal);

        /// <summary>
        /// Show splash.
        /// </summary>
        /// <param name="duration">Duration in milliseconds.</param>
        void ShowSplash(int duration = 0);

        /// <summary>
        /// Close splash immediately.
        /// </summary>
        void CloseSplash();

        /// <summary>
        /// Show "About" window.
        /// </summary>
        void AboutDialog();

        /// <summary>
        /// Show privacy policy dialog.
        /// Returns true if policy accepted.
        /// </summary>
        bool PrivacyPolicyDialog();

        /// <summary>
        /// Show bookmark editor. Return bookmark name if OK pressed, null otherwise.
        /// </summary>
        /// <param name="createMode">True if editor is in create mode, false if bookmark editing.</param>
        string BookmarkDialog(bool createMode, int pageNumber, string excerpt, string notes = null );

        /// <summary>
        /// Color picker dialog.
        /// </summary>
        /// <param name="current">Color to start with.</param>
        Color ColorPickerDialog( Color current );

        void FileAssociationDialog();

        /// <summary>
        /// Ask user for account joining.
        /// </summary>
        /// <returns>If accounts were successfully joined.</returns>
        bool AskForAccountJoining();

        /// <summary>
        /// Ask user whether to sync last read from cloud or discard it.
        /// </summary>
        /// <returns>User decision.</returns>
        bool LastReadSyncDialog();
    }
}
