namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Class responsible for handling initialization and cleanup of BookEngine.
	/// Only one object of this class should be created at any given time in process.
	/// </summary>
	[ComImport, Guid("4F5FA1D4-0415-4392-94EE-9A63BC1BA384"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
	public class InitializeClass : IInitialize, Initialize, IDisposable // Class designed to be created during the app-load time
	{
		public virtual extern BookTypes BookTypes { [DispId(1)] get; [DispId(1)] set; }
		public virtual extern string Product { [DispId(2)] get; [DispId(2)] set; }
		public virtual extern string ClientVersion { [DispId(3)] get; [DispId(3)] set; }
		public virtual extern string ClientOS { [DispId(4)] get; [DispId(4)] set; }
		public virtual extern string ClientLocale { [DispId(5)] get; [DispId(5)] set; }
		public virtual extern string LibraryPath { [DispId(6)] get; [DispId(6)] set; }
        /// <summary>
        /// Initializes the COM objects.  Must be called before any method is called.
        /// </summary>
		[DispId(7)]
		public virtual extern bool Init();
		/// <summary>
        /// Cleans up COM objects.
        /// </summary>
		public virtual extern void Dispose();
	};
}
