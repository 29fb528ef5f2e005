namespace Dalrifen.BookEngine
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// What the renderer answers to a mouse event: the cursor to show over that point. The layout
	/// must come from the engine's type library.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MouseInfo
	{
		public CursorType CursorType;
	}
}
