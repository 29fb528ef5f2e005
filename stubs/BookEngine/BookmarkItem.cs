// Stands in for the native book engine: a bookmark or a highlight of a book.
namespace Dalrifen.BookEngine
{
    /// <summary>
    /// A bookmark marks a place (Length 0); a highlight marks a stretch of text. Both are kept as
    /// offsets into the book's text, so their page follows the current layout.
    /// </summary>
    internal sealed class BookmarkItem : Bookmark, IPageLocation
    {
        private readonly BookContent content;
        private string note = string.Empty;

        internal BookmarkItem(BookContent content, int offset, int length, string text)
        {
            this.content = content;
            Offset = offset;
            Length = length;
            Text = text ?? string.Empty;
        }

        internal int Offset { get; set; }
        internal int Length { get; set; }

        internal int End
        {
            get { return Offset + Length; }
        }

        public string Note
        {
            get { return this.note; }
            set { this.note = value ?? string.Empty; }
        }

        /// <summary>
        /// A highlight's text, or the start of the text a bookmark marks.
        /// </summary>
        public string Text { get; internal set; }

        public int PageIndex
        {
            get { return this.content.PageOf(Offset); }
        }

        public bool IsHighlight
        {
            get { return Length > 0; }
        }

        public bool IsBookmark
        {
            get { return Length == 0; }
        }

        public double PagePosition
        {
            get { return PageIndex; }
        }
    }
}
