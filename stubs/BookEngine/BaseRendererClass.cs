// Stands in for the native book engine: what the PDF and the EPUB renderer share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Shows a book's pages on a surface. Positions are in pages: Scroll runs from 0 to
    /// PageCount - ScreenExtent, and CurrentPage is its whole part. RenderScreen paints the
    /// surface with the background colour only (there are no page images here); a left-button drag
    /// selects text of the current page in proportion to the drag over the surface, and a click
    /// on a link's text follows the link.
    ///
    /// OnScreenChanged tells that what the screen shows has changed (scroll, layout, colours,
    /// selection, marks), so the client calls RenderScreen; RenderScreen itself raises nothing.
    /// </summary>
    public abstract class BaseRendererClass : IRenderer, BaseRenderer, _IRendererEvents_Event, IDisposable
    {
        private readonly Dictionary<HighlightType, uint> highlightColors = new Dictionary<HighlightType, uint>
        {
            { HighlightType.CurrentSelection, 0xFF3399FF },
            { HighlightType.Active, 0xFFFF9900 },
            { HighlightType.Annotation, 0xFFFFFF00 },
            { HighlightType.Search, 0xFF99FF99 },
            { HighlightType.SearchActive, 0xFF33CC33 },
        };
        private readonly TextSelection selection;
        private ISurface surface;
        private double scroll;
        private int suspended;
        private bool screenChangedWhileSuspended;
        private int dragAnchor = -1;

        internal BaseRendererClass(BookClass book)
        {
            Book = book;
            Content = book.Content;
            this.selection = new TextSelection(Content);
            MarkedSearchResults = new List<SearchResultClass>();
        }

        public event _IRendererEvents_OnScreenChangedEventHandler OnScreenChanged;
        public event _IRendererEvents_OnScrollChangedEventHandler OnScrollChanged;
        public event _IRendererEvents_OnPageChangedEventHandler OnPageChanged;
        public event _IRendererEvents_OnFitChangedEventHandler OnFitChanged;
        public event _IRendererEvents_OnSelectionChangedEventHandler OnSelectionChanged;
        public event _IRendererEvents_OnLinkRequestedEventHandler OnLinkRequested;

        internal BookClass Book { get; private set; }
        internal BookContent Content { get; private set; }

        /// <summary>
        /// What the searcher marks (UpdateVisibleResults): the active result and, when all are
        /// highlighted, every result.
        /// </summary>
        internal SearchResultClass ActiveSearchResult { get; private set; }
        internal IList<SearchResultClass> MarkedSearchResults { get; private set; }

        public double Scroll
        {
            get { return Math.Max(0, Math.Min(this.scroll, PageCount - ScreenExtent)); }
            set { MoveTo(value); }
        }

        public double EndPosition
        {
            get { return PageCount; }
        }

        /// <summary>
        /// How many pages the screen shows, at most all of them.
        /// </summary>
        public double ScreenExtent
        {
            get { return Math.Min(Extent, PageCount); }
        }

        public int PageCount
        {
            get { return Content.PageCount; }
        }

        public int CurrentPage
        {
            get { return Math.Min((int)Scroll, PageCount - 1); }
        }

        public Selection Selection
        {
            get { return this.selection; }
        }

        public ISurface Surface
        {
            set
            {
                this.surface = value;
                LayoutChanged(CurrentPage);
            }
        }

        /// <summary>
        /// Accepted and not drawn: the stand-in draws no bookmark signs.
        /// </summary>
        public IntPtr BookmarkIcon
        {
            set { }
        }

        public void ScrollBy(double delta)
        {
            MoveTo(Scroll + delta);
        }

        public void UpdateScreenSize()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Paints the surface's whole area with the background colour, in the surface's pixel
        /// layout.
        /// </summary>
        public void RenderScreen()
        {
            var target = this.surface;
            if (target == null || target.Width <= 0 || target.Height <= 0)
                return;

            int stride;
            IntPtr buffer = target.CheckOut(0, 0, target.Width, target.Height, out stride);
            if (buffer == IntPtr.Zero)
                return;
            try
            {
                int bytesPerPixel;
                byte[] row = PixelRow(target.PixelLayout, BackgroundColor, stride > 0 ? Math.Min(stride, target.Width) : target.Width, out bytesPerPixel);
                long rowBytes = (long)(stride > 0 ? stride : target.Width) * bytesPerPixel;
                for (int y = 0; y < target.Height; ++y)
                    Marshal.Copy(row, 0, new IntPtr(buffer.ToInt64() + y * rowBytes), row.Length);
            }
            finally
            {
                target.CheckIn(buffer);
            }
        }

        /// <summary>
        /// Goes to the page of a TOC node, bookmark, search result or navigatable location.
        /// </summary>
        public void NavigateTo(INavigatable navigatable)
        {
            var location = navigatable as IPageLocation;
            if (location == null)
                throw new ArgumentException("Not a place of this engine's books.", "navigatable");
            MoveTo(location.PagePosition);
        }

        /// <summary>
        /// A left-button press starts a selection, a move with the left button pressed extends it,
        /// the release ends it; a release where the press was, on a link's text, follows the link.
        /// The cursor is Text while selecting, Default otherwise.
        /// </summary>
        public void OnMouseEvent(MouseEvent evt)
        {
            var mouse = (MouseEventClass)evt;
            mouse.CursorType = CursorType.Default;
            switch (mouse.Type)
            {
                case MouseEventType.Down:
                    if (mouse.Button == MouseButton.Left)
                    {
                        this.dragAnchor = OffsetAt(mouse.X, mouse.Y);
                        Select(this.dragAnchor, this.dragAnchor);
                        mouse.CursorType = CursorType.Text;
                    }
                    break;
                case MouseEventType.Move:
                    if (this.dragAnchor >= 0 && (mouse.Modifiers & ModifierFlags.MouseLeft) != 0)
                    {
                        Select(this.dragAnchor, OffsetAt(mouse.X, mouse.Y));
                        mouse.CursorType = CursorType.Text;
                    }
                    else
                    {
                        this.dragAnchor = -1;
                    }
                    break;
                case MouseEventType.Up:
                    if (this.dragAnchor >= 0)
                    {
                        int offset = OffsetAt(mouse.X, mouse.Y);
                        bool click = offset == this.dragAnchor;
                        Select(this.dragAnchor, offset);
                        this.dragAnchor = -1;
                        if (click)
                            FollowLink(Content.LinkAt(offset));
                    }
                    break;
            }
        }

        public uint getHighlightColor(HighlightType hlType)
        {
            uint color;
            return this.highlightColors.TryGetValue(hlType, out color) ? color : 0;
        }

        public void setHighlightColor(HighlightType hlType, uint color)
        {
            this.highlightColors[hlType] = color;
            ScreenChanged();
        }

        /// <summary>
        /// The first length characters of the page at the position (all of them for a negative
        /// length).
        /// </summary>
        public string GetTextFromPage(double pagePosition, int length = 80)
        {
            string text = Content.PageText(Math.Max(0, Math.Min((int)pagePosition, PageCount - 1)));
            return length < 0 || length >= text.Length ? text : text.Substring(0, length);
        }

        public bool IsObjectVisible(IVisualObject obj)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A highlight or the selection under the point (HighlightBox, SelectionBox); null when
        /// none is there.
        /// </summary>
        public IVisualObject GetVisualObject(int x, int y, VisualObjectTypes types)
        {
            int offset = OffsetAt(x, y);
            if ((types & VisualObjectTypes.HighlightBox) != 0)
            {
                var highlight = Book.Bookmarks.FirstOrDefault(b => b.IsHighlight && b.Offset <= offset && offset <= b.End);
                if (highlight != null)
                    return highlight;
            }
            if ((types & VisualObjectTypes.SelectionBox) != 0 && !this.selection.IsEmpty
                && this.selection.Offset <= offset && offset <= this.selection.End)
            {
                return this.selection;
            }
            return null;
        }

        /// <summary>
        /// Merges a selection or a highlight into a highlight (lhs) on the same page when their
        /// texts overlap or touch; lhs then covers both.
        /// </summary>
        public bool TryMerge(IVisualObject lhs, IVisualObject rhs)
        {
            var target = lhs as BookmarkItem;
            if (target == null || target.IsBookmark)
                return false;
            var otherBookmark = rhs as BookmarkItem;

            int start, end;
            var otherSelection = rhs as TextSelection;
            if (otherSelection != null && !otherSelection.IsEmpty)
            {
                start = otherSelection.Offset;
                end = otherSelection.End;
            }
            else if (otherBookmark != null && otherBookmark.IsHighlight && otherBookmark != target)
            {
                start = otherBookmark.Offset;
                end = otherBookmark.End;
            }
            else
            {
                return false;
            }
            if (Content.PageOf(start) != target.PageIndex || start > target.End || end < target.Offset)
                return false;

            int mergedStart = Math.Min(start, target.Offset);
            int mergedEnd = Math.Max(end, target.End);
            target.Offset = mergedStart;
            target.Length = mergedEnd - mergedStart;
            target.Text = Content.TextAt(mergedStart, target.Length);
            ScreenChanged();
            return true;
        }

        /// <summary>
        /// Holds OnScreenChanged back until the matching Resume.
        /// </summary>
        public void Suspend()
        {
            ++this.suspended;
        }

        public void Resume()
        {
            if (this.suspended == 0 || --this.suspended > 0 || !this.screenChangedWhileSuspended)
                return;
            this.screenChangedWhileSuspended = false;
            RaiseScreenChanged();
        }

        public void Dispose()
        {
            this.surface = null;
        }

        /// <summary>
        /// Whether the place's page is on the screen.
        /// </summary>
        internal bool IsInView(IPageLocation location)
        {
            int page = (int)location.PagePosition;
            return page >= Math.Floor(Scroll) && page < Scroll + ScreenExtent;
        }

        /// <summary>
        /// Marks search results (no drawing here) and tells the screen changed.
        /// </summary>
        internal void MarkSearchResults(SearchResultClass active, IList<SearchResultClass> marked)
        {
            ActiveSearchResult = active;
            MarkedSearchResults = marked;
            ScreenChanged();
        }

        /// <summary>
        /// How many pages the surface shows at this renderer's fit or font size.
        /// </summary>
        protected abstract double Extent { get; }

        /// <summary>
        /// The colour RenderScreen paints, a COLORREF (0x00BBGGRR).
        /// </summary>
        protected virtual uint BackgroundColor
        {
            get { return 0x00FFFFFF; }
        }

        protected int SurfaceWidth
        {
            get { return this.surface != null ? this.surface.Width : 0; }
        }

        protected int SurfaceHeight
        {
            get { return this.surface != null ? this.surface.Height : 0; }
        }

        protected void RaiseFitChanged(Fit fit)
        {
            var handler = OnFitChanged;
            if (handler != null)
                handler((int)fit);
        }

        /// <summary>
        /// After a change of size, fit or layout: keeps Scroll in range and tells the new scroll
        /// range, the page when it is another than oldPage, and the screen.
        /// </summary>
        protected void LayoutChanged(int oldPage)
        {
            this.scroll = Scroll;
            RaiseScrollChanged();
            if (CurrentPage != oldPage)
                RaisePageChanged();
            ScreenChanged();
        }

        /// <summary>
        /// Sets the stored position without events, for a layout change that LayoutChanged then
        /// tells.
        /// </summary>
        protected void Reposition(double pagePosition)
        {
            this.scroll = pagePosition;
        }

        protected void ScreenChanged()
        {
            if (this.suspended > 0)
                this.screenChangedWhileSuspended = true;
            else
                RaiseScreenChanged();
        }

        private void MoveTo(double pagePosition)
        {
            double oldScroll = Scroll;
            int oldPage = CurrentPage;
            this.scroll = pagePosition;
            this.scroll = Scroll;
            if (this.scroll == oldScroll)
                return;
            RaiseScrollChanged();
            if (CurrentPage != oldPage)
                RaisePageChanged();
            ScreenChanged();
        }

        private void Select(int from, int to)
        {
            if (!this.selection.Set(from, to))
                return;
            var handler = OnSelectionChanged;
            if (handler != null)
                handler();
            ScreenChanged();
        }

        /// <summary>
        /// The text offset of a point: the current page's text spread over the surface row by row.
        /// </summary>
        private int OffsetAt(int x, int y)
        {
            int page = CurrentPage;
            double width = SurfaceWidth;
            double height = SurfaceHeight;
            double fraction = 0;
            if (width > 0 && height > 0)
            {
                double column = Math.Max(0, Math.Min(x, width - 1));
                double line = Math.Max(0, Math.Min(y, height - 1));
                fraction = (line * width + column) / (width * height);
            }
            return Content.PageStart(page) + (int)Math.Round(fraction * Content.PageLength(page));
        }

        /// <summary>
        /// A web link goes to the client through OnLinkRequested; a link inside the book goes to
        /// the page its section starts on.
        /// </summary>
        private void FollowLink(BookContent.Link link)
        {
            if (link == null)
                return;
            if (link.Url == null)
            {
                MoveTo(Content.PageOf(Content.SectionStart(link.Section)));
                return;
            }
            var handler = OnLinkRequested;
            if (handler != null)
                handler(link.Url);
        }

        private void RaiseScrollChanged()
        {
            ((LibraryEntry)Book.Description).ReadingPosition = Scroll;
            var handler = OnScrollChanged;
            if (handler != null)
                handler(EndPosition, Scroll, ScreenExtent);
        }

        private void RaisePageChanged()
        {
            var handler = OnPageChanged;
            if (handler != null)
                handler(CurrentPage);
        }

        private void RaiseScreenChanged()
        {
            var handler = OnScreenChanged;
            if (handler != null)
                handler();
        }

        /// <summary>
        /// One row of pixels of a COLORREF colour: 3 bytes a pixel for Rgb and Bgr, else 4 with
        /// an opaque alpha (or unused) byte first or last as the layout says.
        /// </summary>
        private static byte[] PixelRow(PixelLayout layout, uint colorref, int width, out int bytesPerPixel)
        {
            byte red = (byte)colorref;
            byte green = (byte)(colorref >> 8);
            byte blue = (byte)(colorref >> 16);
            int bits = (int)layout;
            var pixel = new List<byte>();
            bool fourBytes = layout != PixelLayout.Rgb && layout != PixelLayout.Bgr;
            bool extraFirst = (bits & ((int)PixelLayout.Ac | (int)PixelLayout.Xc)) != 0;
            if (fourBytes && extraFirst)
                pixel.Add(0xFF);
            pixel.AddRange((bits & (int)PixelLayout.Bgr) != 0 ? new[] { blue, green, red } : new[] { red, green, blue });
            if (fourBytes && !extraFirst)
                pixel.Add(0xFF);

            bytesPerPixel = pixel.Count;
            var row = new byte[width * bytesPerPixel];
            for (int i = 0; i < row.Length; ++i)
                row[i] = pixel[i % bytesPerPixel];
            return row;
        }
    }
}
