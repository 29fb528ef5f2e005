/*
 * Connects a reader view to the active book renderer. Commands from the view (page, scroll, fit,
 * font size, colors, mouse) reach the renderer only while AcceptEvents allows it, and renderer
 * events (scroll, page, fit, screen, link) are copied back into the view. Assigning BookRenderer
 * deactivates the old presentation, which unhooks its events, and activates the new one, which
 * hooks events and applies the configured icon and colors. UpdateView then pushes page count, fit,
 * font size, direction, page and surface. The acceptsEvents flag is shared: the renderer's enabled
 * state sets it, and mouse dispatch clears it while the renderer handles the event.
 */
using System;
using FenbeTor.Presentation.Interfaces;
using FenbeTor.Presentation.Books;
using Dalrifen.BookEngine;
using System.Security;
using System.Drawing;
using FenbeTor.Logic;

namespace FenbeTor.Presentation
{
    public partial class BookReaderPresenter
    {
        public IBookReaderView BookReaderView { get; set; }
        public IMainWindow MainView { get; set; }
        public FenbeTor.Presentation.Interfaces.IAppConfiguration Configuration{ get; set; }

        /// <summary>
        /// Read only in Activate, so it must be assigned before a renderer is set for the icon to
        /// reach that renderer.
        /// </summary>
        public Bitmap BookmarkIcon { private get; set; }

        public bool IsPdf
        {
            get
            {
                // False when there is no renderer, because a null reference never matches an is
                // test.
                return Renderer is PdfRenderer;
            }
        }

        public bool IsEpub
        {
            get
            {
                return Renderer is EpubRenderer;
            }
        }

        public Selection Selection
        {
            get
            {
                // No null check here: callers must have an open renderer, or Renderer is
                // dereferenced as null.
                return Renderer.Selection;
            }
        }

        public void UpdateSize()
        {
            if (HasRenderer && AcceptEvents())
            {
                // Hands the view's current surface to the renderer again so it renders at the new
                // size.
                Renderer.Surface = BookReaderView.Surface;
            }
        }

        public void SetFit(FitTypes fitType)
        {
            if (IsPdf && AcceptEvents())
            {
                var pdf = Renderer as PdfRenderer;
                // The presenter's FitTypes value is converted by its numeric value into the
                // engine's Fit.
                pdf.Fit = FitTypesToEngine(fitType);
                // get the fit since the fit may be adjusted by the renderer
                FitTypes adjustedFitType = FitTypesToPresenter(pdf.Fit);
                // The adjusted value is stored, so the next UpdateView restores the fit the
                // renderer accepted, not the one requested.
                Configuration.BookFitType = adjustedFitType;
                BookReaderView.Fit = adjustedFitType;
            }
        }

        public void ChangeFontSize(double newSize)
        {
            if (IsEpub && AcceptEvents())
            {
                EpubRenderer epub = (EpubRenderer)Renderer;
                // The renderer is only touched when the size differs. The configuration, the view
                // and the page count are refreshed every time, because a new font size reflows the
                // pages.
                if (epub.FontSize != newSize)
                {
                    epub.FontSize = newSize;
                }
                Configuration.BookFontSize = newSize;
                OnFontSizeChanged(newSize);
                OnRendererDocumentSizeChanged(Renderer.PageCount);
            }
        }

        public void ChangeBkColor(Color color)
        {
            if (IsPdf && AcceptEvents())
            {
                // The PDF renderer takes a COLORREF, so red and blue are swapped before comparing
                // with its current value.
                UInt32 colorref = ColorToColorref(color);
                PdfRenderer pdf = (PdfRenderer)Renderer;
                if (pdf.BkColor != colorref)
                {
                    pdf.BkColor = colorref;
                }
            }
        }

        public void UploadReadLocationToCloud()
        {
            Logger.LogInfo(this, "UploadReadLocationToCloud: enter");

            if (!HasRenderer)
            {
                // We need to check this in case a book file is incomplete / corrupt / removed.
                Logger.LogInfo(this, "UploadReadLocationToCloud: skipping upload since there is no open book");
                return;
            }

            // Upload is delegated to the book renderer presentation.
            BookRenderer.UploadReadLocationToCloud();
        }

        internal BookRendererPresentation BookRenderer
        {
            get
            {
                return bookRenderer;
            }
            private set
            {
                // Assigning the same instance does nothing, so an open book is not deactivated and
                // reactivated.
                if (value == bookRenderer)
                {
                    return;
                }

                // Deactivate must run while the field still holds the old presentation, because it
                // unhooks that presentation's events.
                Deactivate();
                bookRenderer = value;
                Activate();
            }
        }

        public Color BookmarkHighlightColor
        {
            get
            {
                // The engine stores the color as an unsigned ARGB value, and it is cast to int for
                // Color.FromArgb.
                return Color.FromArgb((int)Renderer.getHighlightColor(Dalrifen.BookEngine.HighlightType.Annotation));
            }
            set
            {
                // The configuration is saved before the renderer is updated, so the color persists
                // for later books.
                Configuration.HighlightColor = value.ToArgb();
                Renderer.setHighlightColor(Dalrifen.BookEngine.HighlightType.Annotation, (uint)value.ToArgb());
            }
        }

        public void GotoPage(int page)
        {
            if (HasRenderer && AcceptEvents())
            {
                // When the page is already current, the view is refreshed directly so it still
                // shows the page even though the scroll position does not move.
                if (Renderer.CurrentPage == page)
                {
                    OnRendererPageChanged(page);
                }
                Renderer.Scroll = page;
            }
        }

        public void ScrollChanged(double pagePos)
        {
            if (!HasRenderer || !AcceptEvents())
            {
                return;
            }
            // While the user drags the thumb, the absolute position is passed through. Otherwise
            // the change since lastScrollValue is scrolled, e.g. lastScrollValue 10 and pagePos 11
            // give ScrollBy(1). If renderer scroll events arrived during a drag (afterTracking),
            // the scrollbar is resynced from the renderer instead.
            if (BookReaderView.Scroll.InProgress)
            {
                Renderer.Scroll = pagePos;
            }
            else
            {
                if (afterTracking)
                {
                    OnRendererScrollChanged(Renderer.EndPosition, Renderer.Scroll, Renderer.ScreenExtent);
                }
                else
                {
                    Renderer.ScrollBy(pagePos - lastScrollValue);
                }
            }
        }

        public void OnMouseDown(int x, int y)
        {
            // ProcessMouseEvent may return null, which using accepts. Any event it returns is
            // disposed at once.
            using (ProcessMouseEvent(MouseEventType.Down, x, y, ModifierFlags.NoModifier))
            {
            }
        }

        public void OnMouseUp(int x, int y)
        {
            using (ProcessMouseEvent(MouseEventType.Up, x, y, ModifierFlags.NoModifier))
            {
            }
        }

        public void OnMouseMove(int x, int y, bool leftButtonPressed)
        {
            using (MouseEvent me = ProcessMouseEvent(
                MouseEventType.Move,
                x,
                y,
                leftButtonPressed ? ModifierFlags.MouseLeft : ModifierFlags.NoModifier))
            {
                // Null means the event was not dispatched: no renderer, events disabled, or a
                // scroll drag in progress.
                if (me == null)
                {
                    return;
                }
                MouseInfo mi = me.MouseInfo;
                // The renderer decides the cursor for the position under the mouse.
                BookReaderView.CursorType = mi.CursorType;
            }
        }

        public BookmarkPresentation GetHighlightAt(int x, int y)
        {
            // Only highlight boxes are hit-tested. Null is returned when nothing is hit or no book
            // is open.
            IVisualObject visual = HasRenderer
                ? Renderer.GetVisualObject(x, y, VisualObjectTypes.HighlightBox)
                : null;

            if (visual == null)
            {
                return null;
            }

            Dalrifen.BookEngine.Bookmark highlight = visual as Dalrifen.BookEngine.Bookmark;
            return new BookmarkPresentation(highlight);
        }

        public Selection GetSelectionAt(int x, int y)
        {
            if (!HasRenderer)
            {
                return null;
            }

            // The as cast yields null when the hit object is not a Selection.
            return Renderer.GetVisualObject(
                    x,
                    y,
                    VisualObjectTypes.SelectionBox) as Selection;
        }

        public int PageCount
        {
            // Both this getter and Page dereference BookRenderer without a check, so a book must
            // be set.
            get { return BookRenderer.Renderer.PageCount; }
        }

        public int Page
        {
            get { return BookRenderer.Renderer.CurrentPage; }
        }

        internal bool HasRenderer
        {
            get
            {
                // Requires both the presentation and its engine renderer, since a presentation can
                // exist without an engine renderer.
                return BookRenderer != null && Renderer != null;
            }
        }

        internal void SetBookRenderer(BookRendererPresentation bookRenderer)
        {
            // By default the view is refreshed from the new renderer.
            SetBookRenderer(bookRenderer, true);
        }

        internal void SetBookRenderer(BookRendererPresentation bookRenderer, bool updateView)
        {
            BookRenderer = bookRenderer;

            if (updateView)
            {
                UpdateView();
            }
        }

        internal void UpdateView()
        {
            if (BookRenderer == null)
            {
                return;
            }

            // Each step of UpdateView is gated on its own: SetFit acts only on PDF and
            // ChangeFontSize only on EPUB, and both also need AcceptEvents.
            OnRendererDocumentSizeChanged(Renderer.PageCount);
            SetFit(Configuration.BookFitType);
            ChangeFontSize(Configuration.BookFontSize);
            SetPageProgressionDirection(BookRenderer.PageProgressionDirection);
            OnRendererPageChanged(Renderer.CurrentPage);
            UpdateSize();
        }

        internal void Deinit()
        {
            // The flag makes Deactivate call BookRenderer.Deinit instead of Deactivate. The view
            // is not updated, because no renderer remains.
            deinitializing = true;
            SetBookRenderer(null, false);
        }

        /// <summary>
        /// Cleared while the renderer is disabled and for the duration of each mouse dispatch.
        /// </summary>
        private bool acceptsEvents = true;
        /// <summary>
        /// The scrollbar position last pushed to the view, used as the base for relative scrolling
        /// in ScrollChanged.
        /// </summary>
        private double lastScrollValue;
        private BookRendererPresentation bookRenderer;
        /// <summary>
        /// Set when renderer scroll events arrive during a thumb drag, so the scrollbar is resynced
        /// once the drag ends.
        /// </summary>
        private bool afterTracking;
        private bool deinitializing;

        private IRenderer Renderer
        {
            get
            {
                // Null when no book presentation is set.
                if (BookRenderer != null)
                {
                    return BookRenderer.Renderer;
                }
                else
                {
                    return null;
                }
            }
        }

        private void Activate()
        {
            if (BookRenderer != null)
            {
                // The enabled-state handler is hooked before Activate, so a state change raised
                // during activation is already seen.
                BookRenderer.EnabledStateChanged += OnEnabledStateChanged;
                BookRenderer.Activate();
                SubscribeRenderer();
                if (BookmarkIcon != null)
                {
                    // The bitmap is handed over as a GDI HBITMAP handle created from the managed
                    // Bitmap.
                    BookRenderer.Renderer.BookmarkIcon = BookmarkIcon.GetHbitmap();
                }
                // The setter also writes this value back to Configuration and applies it to the
                // renderer.
                BookmarkHighlightColor = Color.FromArgb(Configuration.HighlightColor);
                // This has an effect only for PDF renderers, and only while events are accepted.
                ChangeBkColor(Color.FromArgb(Configuration.BackgroundColor));
                // We're doing this to set a non-zero spine width for epub.
                if (IsEpub)
                {
                    ((EpubRenderer)Renderer).SetMargins(25, 0, 0, 0);
                }
            }
        }

        private void Deactivate()
        {
            if (BookRenderer != null)
            {
                BookRenderer.EnabledStateChanged -= OnEnabledStateChanged;
                UnsubscribeRenderer();
                // Deinit is used only when the whole presenter is being torn down. Otherwise the
                // presentation is only deactivated, so it can be activated again.
                if (deinitializing)
                {
                    BookRenderer.Deinit();
                }
                else
                {
                    BookRenderer.Deactivate();
                }
            }
        }

        private void SubscribeRenderer()
        {
            // The engine renderer exposes its events through this event interface, so the cast
            // must succeed for every renderer.
            var events = (_IRendererEvents_Event)BookRenderer.Renderer;
            events.OnScrollChanged += OnRendererScrollChanged;
            events.OnPageChanged += OnRendererPageChanged;
            events.OnFitChanged += OnRendererFitChanged;
            events.OnScreenChanged += OnRendererScreenChanged;
            events.OnLinkRequested += OnLinkRequested;
        }

        private void UnsubscribeRenderer()
        {
            var events = (_IRendererEvents_Event)BookRenderer.Renderer;
            events.OnScrollChanged -= OnRendererScrollChanged;
            events.OnPageChanged -= OnRendererPageChanged;
            events.OnFitChanged -= OnRendererFitChanged;
            events.OnScreenChanged -= OnRendererScreenChanged;
            events.OnLinkRequested -= OnLinkRequested;
        }

        private void OnLinkRequested(string url)
        {
            // The URL is opened only when the user confirms in the dialog.
            if (MainView.Dialogs.GetUrlRequestedDialog(url))
            {
                MainView.Dialogs.OpenUrl(url, true);
            }
        }

        private void OnRendererDocumentSizeChanged(int newsize)
        {
            BookReaderView.PageCount = newsize;
        }
        
        private void OnRendererFitChanged(int newFit)
        {
            // newFit is used as a position in FitTypes' values, which Enum.GetValues lists in
            // numeric order; index 0 is the lowest value.
            var fit = (FitTypes)Enum.GetValues(typeof(FitTypes)).GetValue(newFit);
            BookReaderView.Fit = fit;
        }

        private void OnFontSizeChanged(double newSize)
        {
            BookReaderView.BookFontSize = newSize;
        }

        private void OnRendererPageChanged(int newPage)
        {
            BookReaderView.Page = newPage;
        }
        
        /// <summary>
        /// Rebuilds the scrollbar unless the user is dragging it. For EPUB the range is counted in
        /// pages, e.g. 200 pages at page 5 gives SetScroll(0, 199, 5, 1). For PDF the renderer's
        /// end position, scroll and extent are used as they are. The bar is disabled when the end
        /// or the extent is 0. The page shown is the scroll truncated, so 3.7 shows page 3.
        /// </summary>
        private void OnRendererScrollChanged(double newEndPoint, double newScroll, double newScreenExtent)
        {
            afterTracking = false;
            var scrollbar = BookReaderView.Scroll;
            if (!scrollbar.InProgress)
            {
                double start = 0;
                double end;
                if (IsEpub)
                {
                    end = BookRenderer.Renderer.PageCount - 1;
                    lastScrollValue = bookRenderer.Renderer.CurrentPage;
                    newScreenExtent = 1;
                }
                else
                {
                    end = newEndPoint;
                    lastScrollValue = newScroll;
                }
                scrollbar.Enabled = (end > 0.0 && newScreenExtent > 0.0);
                scrollbar.SetScroll(start, end, lastScrollValue, newScreenExtent);
            }
            else
            {
                afterTracking = true;
            }
            BookReaderView.CursorType = CursorType.Default;
            BookReaderView.Page = (int)newScroll;
        }

        private void OnRendererScreenChanged()
        {
            // The renderer asks for a redraw, and it is done at once.
            Renderer.RenderScreen();
        }

        private bool AcceptEvents()
        {
            return HasRenderer && acceptsEvents;
        }

        private void OnEnabledStateChanged(bool isEnabled)
        {
            // When re-enabled, the scrollbar is resynced, because scroll events may have been
            // missed while disabled.
            acceptsEvents = isEnabled;

            if (isEnabled)
            {
                OnRendererScrollChanged(Renderer.EndPosition, Renderer.Scroll, Renderer.ScreenExtent);
            }
        }

        private MouseEvent ProcessMouseEvent(
            MouseEventType type,
            int x,
            int y,
            ModifierFlags modifier)
        {
            // Mouse input is dropped while the scrollbar thumb is dragged.
            if (!HasRenderer || !AcceptEvents() || BookReaderView.Scroll.InProgress)
            {
                return null;
            }

            // Events are blocked while the renderer handles the mouse event, so view callbacks it
            // triggers, such as ScrollChanged or GotoPage, are ignored during dispatch.
            acceptsEvents = false;
            MouseEvent me = new MouseEventClass();
            me.Init(type, MouseButton.Left, x, y, modifier);
            Renderer.OnMouseEvent(me);
            acceptsEvents = true;

            return me;
        }

        private FitTypes FitTypesToPresenter(Fit type)
        {
            // Maps by position in FitTypes' values, the same way OnRendererFitChanged does.
            return (FitTypes)Enum.GetValues(typeof(FitTypes)).GetValue((int)type);
        }

        private Fit FitTypesToEngine(FitTypes type)
        {
            return (Fit)Enum.ToObject(typeof(Fit), type);
        }

        private UInt32 ColorToColorref(Color color)
        {
            //      COLORREF     RGB         COLORREF     RGB
            //      0x00BBGGRR : 0x00RRGGBB  0x00BBGGRR : 0x00RRGGBB
            //      0x000000FF : 0x00FF0000  0x00FF0000 : 0x000000FF

            int value = color.ToArgb();
            // Swaps red and blue and drops alpha, e.g. Color.Red (0xFFFF0000) becomes 0x000000FF.
            return (UInt32)(((value & 0x00FF0000) >> 16) | (value & 0x0000FF00) | ((value & 0x000000FF) << 16));
        }

        /// <summary>
        /// The inverse of ColorToColorref: red is read from the low byte and blue from the third
        /// byte, and the result is fully opaque.
        /// </summary>
        private Color ColorrefToColor(UInt32 colorref)
        {
            //      COLORREF     RGB         COLORREF     RGB
            //      0x00BBGGRR : 0x00RRGGBB  0x00BBGGRR : 0x00RRGGBB
            //      0x000000FF : 0x00FF0000  0x00FF0000 : 0x000000FF

            return Color.FromArgb((int)colorref & 0x000000FF, ((int)colorref >> 8) & 0x000000FF, ((int)colorref >> 16) & 0x000000FF);
        }

        private void SetPageProgressionDirection(Dalrifen.BookEngine.PageProgressionDirection progressionDirection)
        {
            // The view lays out pages in the book's reading direction.
            BookReaderView.PageProgressionDirection = progressionDirection;
        }
    }
}
