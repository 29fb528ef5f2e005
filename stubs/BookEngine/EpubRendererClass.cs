// Stands in for the native book engine: the renderer of an EPUB book.
namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Shows one page at a time; the font size decides how much text a page holds, so changing
    /// it lays the book out again and keeps the text that was at the top of the screen in view.
    /// </summary>
    public class EpubRendererClass : BaseRendererClass, IEpubRenderer, EpubRenderer
    {
        private const double MinFontSize = 4;
        private const double MaxFontSize = 96;

        internal EpubRendererClass(BookClass book)
            : base(book)
        {
        }

        /// <summary>
        /// In points, held between 4 and 96; the book's renderers share its layout.
        /// </summary>
        public double FontSize
        {
            get
            {
                return Content.FontSize;
            }
            set
            {
                double size = System.Math.Max(MinFontSize, System.Math.Min(value, MaxFontSize));
                if (size == Content.FontSize)
                    return;
                int oldPage = CurrentPage;
                int topOffset = Content.PageStart(oldPage);
                Content.LayOut(size);
                Reposition(Content.PageOf(topOffset));
                LayoutChanged(oldPage);
            }
        }

        /// <summary>
        /// Accepted; the pages' text does not depend on the margins here.
        /// </summary>
        public void SetMargins(int top, int Right, int bottom, int Left)
        {
            ScreenChanged();
        }

        protected override double Extent
        {
            get { return 1; }
        }
    }
}
