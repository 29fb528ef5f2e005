namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Event: specified book properties have been changed (e.g. Title).
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), 
	 TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("27367C48-2DDB-4DEE-B45B-7CD2A916CC58")]
	public interface _IBookDescriptionEvents
	{
		/// <summary>
		/// Editable book properties (e.g. Title) have been changed in storage (e.g. in pdf file)
		/// </summary>
		/// <param name="thisBookDescription">Book that was changed</param>
	    [DispId(1)]
		void OnPropertiesChange([In, MarshalAs(UnmanagedType.Interface)] BookDescription thisBookDescription);
	}

	/// <summary>
	/// Delegate to subscribe to the OnProperiesChange event
	/// </summary>
	[ComVisible(false)]
	public delegate void _IBookDescriptionEvents_OnPropertiesChangeEventHandler(
		[In, MarshalAs(UnmanagedType.Interface)] BookDescription thisBookDescription);
}
