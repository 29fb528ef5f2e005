namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

    /// <summary>
    /// Raw COM portion of the LibraryLog interface.
    /// </summary>
    [ComImport, Guid("1669FAE8-3F73-4CF8-A79F-D9EF00958A55"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
	public class LibraryLogClass : ILibraryLog, LibraryLog // Class designed to be created during the app-load time
	{
		public virtual extern string OutputFile { [DispId(1)] set; }
        /// <summary>
		/// Writes the supplied text to the log.
		/// </summary>
		/// <param name="Text">string text to be written to the log</param>
		/// <param name="severity">severity (message or warning or error)</param>
		[DispId(2)]
        public virtual extern void Write([In, MarshalAs(UnmanagedType.BStr)]string Text, [In]MessageSeverity severity);
		public virtual extern MessageSeverity MaxSeverity { [DispId(3)] set; }
	};
}
