namespace FenbeTor.Logic
{
	/// <summary>
	/// Account information by provider required for Adobe DRM
	/// </summary>
	public class VendorInfo
	{
		/// <summary>
		/// Method.
		/// </summary>
		public string Method { get; set; }

		/// <summary>
		/// Name.
		/// </summary>
		public string Name { get; set; }
	}
}
