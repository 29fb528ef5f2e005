namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

    /// <summary>
    /// Raw COM portion of the MouseEvent interface.
    /// </summary>
    [ComImport, Guid("1F4EA8A3-FAE7-430E-9B4A-5067C867F6DC"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class MouseEventClass : IMouseEvent, MouseEvent, IDisposable // Class designed to be created during the app-load time
	{
		public virtual extern MouseInfo MouseInfo { [DispId(1)] get; }
        /// <summary>
		/// Set the values of the MouseEvent.
		/// </summary>
		/// <param name="mouseType">
		/// The type of the mouse operation that this MouseEvent models.
		/// </param>
		/// <param name="MouseButton">
		/// The MouseButton that this MouseEvent models.
		/// </param>
		/// <param name="x">
		/// The X coordinate of this mouse operation.
		/// </param>
		/// <param name="y">
		/// The Y coordinate of this mouse operation.
		/// </param>
		/// <param name="modifiers">
		/// Any modifiers that this MouseEvent models.
		/// </param>
		[DispId(2)]
        public virtual extern void Init([In]MouseEventType mouseType, [In]MouseButton MouseButton, 
			[In]int x, [In]int y, [In]ModifierFlags modifiers);

		/// <summary>
		/// Disposes the COM object(explicit Release).
		/// </summary>
        public virtual extern void Dispose();
	}

}
