// Stands in for the native book engine: the renderer of a PDF book.
namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Shows whole PDF pages: the fit decides how many pages the surface shows.
    /// </summary>
    public class PdfRendererClass : BaseRendererClass, IPdfRenderer, PdfRenderer
    {
        /// <summary>
        /// Screen pixels per PDF point at 100 %.
        /// </summary>
        private const double PixelsPerPoint = 96.0 / 72.0;

        private Fit fit = Fit.Width;
        private uint bkColor = 0x00FFFFFF;

        internal PdfRendererClass(BookClass book)
            : base(book)
        {
        }

        /// <summary>
        /// Reflow is a layout of text, which this renderer does not do: it becomes Width. A change
        /// raises OnFitChanged with the fit's value.
        /// </summary>
        public Fit Fit
        {
            get
            {
                return this.fit;
            }
            set
            {
                if (value < Fit.NoFit || value > Fit.Reflow)
                    throw new System.ArgumentOutOfRangeException("value");
                var adjusted = value == Fit.Reflow ? Fit.Width : value;
                if (adjusted == this.fit)
                    return;
                int oldPage = CurrentPage;
                this.fit = adjusted;
                RaiseFitChanged(this.fit);
                LayoutChanged(oldPage);
            }
        }

        /// <summary>
        /// The background colour, a COLORREF (0x00BBGGRR); white at first.
        /// </summary>
        public uint BkColor
        {
            get
            {
                return this.bkColor;
            }
            set
            {
                if (value == this.bkColor)
                    return;
                this.bkColor = value;
                ScreenChanged();
            }
        }

        protected override uint BackgroundColor
        {
            get { return this.bkColor; }
        }

        /// <summary>
        /// Page and TwoPages show one and two pages; Width shows the part of a page-wide page that
        /// fits the surface's height, NoFit the part of a page at 100 %. Without a surface: one.
        /// </summary>
        protected override double Extent
        {
            get
            {
                if (SurfaceWidth <= 0 || SurfaceHeight <= 0)
                    return 1;
                switch (this.fit)
                {
                    case Fit.page:
                        return 1;
                    case Fit.TwoPages:
                        return 2;
                    case Fit.NoFit:
                        return SurfaceHeight / (Content.PageHeight * PixelsPerPoint);
                    default:
                        return SurfaceHeight / (SurfaceWidth * Content.PageHeight / Content.PageWidth);
                }
            }
        }
    }
}
