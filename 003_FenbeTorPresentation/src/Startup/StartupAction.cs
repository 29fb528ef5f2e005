using System;
using System.Xml.Serialization;

namespace FenbeTor.Presentation.Startup
{
	/// <summary>
	/// Startup command type.
	/// </summary>
	[XmlType( "Command" )]
    [Serializable]
	public enum StartupAction
	{
		/// <summary>
		/// Register file extensions.
		/// </summary>
		RegisterFileExtensions,

		/// <summary>
		/// Reread "My documents".
		/// </summary>
		FillLibrary,

		/// <summary>
		/// Unregister extensions.
		/// </summary>
		UnregisterFileExtensions,

		/// <summary>
		/// Open the book.
		/// </summary>
		OpenBook,

		/// <summary>
		/// Uninstall FenbeTor.
		/// </summary>
		Uninstall,

		/// <summary>
		/// Read configuration file.
		/// </summary>
		ReadConfig,
	}

    /// <summary>
    /// Startup command types. 
    /// </summary>
    internal enum StartupCommandType
    {
        /// <summary>
        /// Command is related to installation process.
        /// </summary>
        Installation,
        /// <summary>
        /// Command is related to ordinal application using. 
        /// </summary>
        OrdinalUsing,
        /// <summary>
        /// Command is related to uninstallation. 
        /// </summary>
        Uninstallation,
        /// <summary>
        /// Command is related to be common for main sequence.
        /// </summary>
        Mixed
    }
}
