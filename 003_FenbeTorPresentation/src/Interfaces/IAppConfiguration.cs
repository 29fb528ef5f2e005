using System;

namespace FenbeTor.Presentation.Interfaces
{
    /// <summary>
    /// Application configuration storage interface.
    /// </summary>
	public interface IAppConfiguration
	{
        /// <summary>
        /// Colors are stored as integers rather than Color values.
        /// </summary>
        int BackgroundColor { get; set; }
        int HighlightColor { get; set; }
        BookSortProperty BookSortProperty { get; set; }
        LibraryViewType LibraryViewType { get; set; }
        FitTypes BookFitType { get; set; }
        double BookFontSize { get; set; }
        /// <summary>
        /// Margin is kept as an integer with no unit stated.
        /// </summary>
        int Margin { get; set; }
        bool ShowLibraryPane { get; set; }
        /// <summary>
        /// Used by the web store presenter as its home page.
        /// </summary>
        string BookStoreUrl { get; set; }
        DateTime LastSyncDate { get; set; }
        string MaxLogSeverity { get; set; }
		/// <summary>
		/// EULA state.
		/// </summary>
		bool EulaAccepted { get; set; }
        /// <summary>
        /// Flag for use single vendor mode
        /// </summary>
        bool UseSingleVendor { get; }
        /// <summary>
        /// Where the list of sign-in vendors is fetched from; empty for the default server.
        /// </summary>
        string VendorIdListUrl { get; }
	}
}
