namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Raw portion of the TOCNode Interface.
	/// </summary>
	[ComImport, Guid("D280A0DE-F51A-49E0-9E83-E82D5D539467"), 
     TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface ITOCNode
	{
		string Title { [DispId(1)] get; } // the DispId must come from the engine's type library
		int ChildCount { [DispId(2)] get; } // the DispId must come from the engine's type library
		/// <summary>
		/// Child node with the supplied index.
		/// </summary>
		/// <param name="index">
		/// Index in range 0..Count-1
		/// </param>
		/// <returns>
		/// A TOCNode.
		/// </returns>
		[DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
		TOCNode GetChild([In]int index);
	}
}
