namespace Dalrifen.BookEngine
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Surface provides access to the pixels of a bitmap and an ability to update a portion of the bitmap
	/// to a visual device.
	///
	/// A default implementation is provided in the utils module.
	/// </summary>
	[ComImport, Guid("6E6BC5A9-393B-4E0A-BD3D-A98D46ECBB9F"), 
     TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface ISurface
	{
		/// <summary>
		/// Returns the pixel layout of the underlying window.
		/// </summary>
		[DispId(1)]
		PixelLayout PixelLayout
		{
			// DispId 1 appears both on the property and on its getter; the two must stay equal, or
			// late-bound callers and the dual interface would disagree. The layout reported here
			// decides how many bytes each pixel in a checked-out buffer takes: 3 for Rgb and Bgr,
			// 4 for every other value.
			[DispId(1)] get;
		}

		/// <summary>
		/// Return the width of the surface.
		/// </summary>
		[DispId(2)]
		int Width
		{
			// The getter repeats the property's DispId 2; changing one without the other splits
			// the dispatch mapping.
			[DispId(2)] get;
		}

		/// <summary>
		/// Return the height of the surface.
		/// </summary>
		[DispId(3)]
		int Height
		{
			// The getter repeats the property's DispId 3. Width and Height bound the rectangles
			// passed to CheckOut. Every CheckOut must be paired with a CheckIn of the same pointer
			// before the update counts. For a 4-byte layout, a row of stride 100 spans 400 bytes.
			[DispId(3)] get;
		}

		/// <summary>
		/// Check out a portion of the surface to allow it to be updated.  The buffer should
		/// be checked in when updating is complete.  For implementors of interface not using
		/// a checkout/checkin model, this function can be a noop.  This function returns a
		/// pointer to the pixels and the buffer width.  For implementors using a
		/// checkout/checkin model this operation could involve a memcopy and materializing
		/// the buffers.  Thus, this function can be expensive.
		///</summary>
		///<param name="leftPoint">
		///	Left edge of the portion to check out.
		///</param>
		///<param name="topPoint">
		/// Top edge of the portion to check out.
		///</param>
		///<param name="rightPoint">
		/// Right edge of the portion to check out.
		///</param>
		///<param name="bottomPoint">
		/// Bottom edge of the portion to check out.
		///</param>
		/// <param name="stride">
		/// Width in pixels of the region to check out.
		/// </param>
		/// <returns>
		/// Pointer to the checked out region.
		/// </returns>
		[DispId(4)]
		IntPtr CheckOut([In]int leftPoint, [In]int topPoint, [In]int rightPoint, [In]int bottomPoint,
			out int stride);

		/// <summary>
		/// Checking a buffer in completes the update phase begun in the function checkOut.
		/// </summary>
		/// <param name="buffer">
		/// Pointer to a buffer previously checked out of the surface.
		/// </param>
		[DispId(5)]
		void CheckIn([In]IntPtr buffer);
	}
}
