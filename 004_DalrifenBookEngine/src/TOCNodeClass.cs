namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Raw portion of the TOC Interface.
	/// </summary>
	[ComImport, Guid("01B2C551-5911-42E7-A417-22C2CF4F9C2D"), 
     ClassInterface(ClassInterfaceType.None)]
	public class TOCNodeClass : ITOCNode, TOCNode
	{
		public virtual extern string Title { [DispId(1)] get; }
		public virtual extern int ChildCount { [DispId(2)] get; }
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
		public virtual extern TOCNode GetChild([In]int index);
	}
}
