namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// LibraryLog interface: static log class to trace events
	/// </summary>
	[ComImport, CoClass(typeof(LibraryLogClass)), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), 
		 Guid("99A9ED8C-6F1C-455D-983D-E7F01A1013CC")]
	public interface LibraryLog
	{	
		/// <summary>
		/// The file the log is written to; null closes it.
		/// </summary>
		string OutputFile { [DispId(1)] set; } // the DispId must come from the engine's type library

		/// <summary>
		/// Messages more severe than or as severe as this are written.
		/// </summary>
		MessageSeverity MaxSeverity { [DispId(3)] set; } // the DispId must come from the engine's type library

        /// <summary>
        /// Writes the supplied text to the log.
        /// </summary>
        /// <param name="Text">string text to be written to the log</param>
        /// <param name="severity">severity (message or warning or error)</param>
		[DispId(2)]
		void Write([In, MarshalAs(UnmanagedType.BStr)]string Text, [In]MessageSeverity severity);
	};
}
