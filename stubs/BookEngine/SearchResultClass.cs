// Stands in for the native book engine: one hit of a search.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Text is a quotation of the hit's page around the hit (line breaks as spaces);
    /// IndexBegin and IndexEnd are the hit's bounds in Text, which is how 001's search list
    /// cuts the quotation.
    /// </summary>
    public class SearchResultClass : ISearchResult, SearchResult, IDisposable, INavigatable, IPageLocation
    {
        /// <summary>
        /// Characters of the page quoted before and after the hit.
        /// </summary>
        private const int QuotedAround = 40;

        private readonly BookContent content;

        internal SearchResultClass(BookContent content, int offset, int length)
        {
            this.content = content;
            Offset = offset;
            Length = length;

            int page = content.PageOf(offset);
            int quoteStart = Math.Max(content.PageStart(page), offset - QuotedAround);
            int quoteEnd = Math.Min(content.PageStart(page) + content.PageLength(page), offset + length + QuotedAround);
            Text = content.TextAt(quoteStart, quoteEnd - quoteStart).Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' ');
            IndexBegin = offset - quoteStart;
            IndexEnd = IndexBegin + length;
        }

        public int PageIndex
        {
            get { return this.content.PageOf(Offset); }
        }

        public int IndexBegin { get; private set; }
        public int IndexEnd { get; private set; }
        public string Text { get; private set; }

        /// <summary>
        /// The hit's place in the book's text.
        /// </summary>
        internal int Offset { get; private set; }
        internal int Length { get; private set; }

        double IPageLocation.PagePosition
        {
            get { return PageIndex; }
        }

        public void Dispose()
        {
        }
    }
}
