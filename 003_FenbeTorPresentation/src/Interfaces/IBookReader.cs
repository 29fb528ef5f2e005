using Dalrifen.BookEngine;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface representing page and book navigation (scrollable view).
	/// </summary>
	public interface IScrollable
	{
		/// <summary>
		/// Turns navigation on and off.
		/// </summary>
		bool Enabled 
        { 
            set; 
        }

        /// <summary>
        /// True while the user is scrolling, so scroll updates can be skipped.
        /// </summary>
        bool InProgress
        {
            get;
        }

		/// <summary>
		/// The range is given in doubles; extent is the visible part of the range.
		/// </summary>
		void SetScroll( double min, double max, double value, double extent );
	}

	/// <summary>
	/// Interface representing book reader view.
	/// </summary>
	public interface IBookReaderView
    {
        /// <summary>
        /// Get "Page" view manager.
        /// </summary>
        IScrollable Scroll { get; }

        /// <summary>
        /// Get "Page" view surface interface.
        /// </summary>
        ISurface Surface { get; }

        /// <summary>
        /// Get or set page count.
        /// </summary>
        int PageCount
        {
            set;
        }

        /// <summary>
        /// Get or set current page. 0-based: the view adds 1 where it shows the number.
        /// </summary>
        int Page
        {
            // The page is 0-based, so values run from 0 to PageCount - 1.
            set;
        }

        /// <summary>
        /// Set Page view image size.
        /// </summary>
        FitTypes Fit
        {
            set;
        }

        /// <summary>
        /// Sets font size on Page view.
        /// </summary>
        double BookFontSize
        {
            set;
        }

        /// <summary>
        /// Sets mouse cursor type on Page view.
        /// </summary>
        CursorType CursorType
        {
            // Uses the cursor type of the book engine.
            set;
        }

        /// <summary>
        /// Sets page progression direction.
        /// </summary>
        PageProgressionDirection PageProgressionDirection
        {
            set;
        }
	}
}
