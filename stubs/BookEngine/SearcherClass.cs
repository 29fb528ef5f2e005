// Stands in for the native book engine: the search in an opened book.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Searches the pages' text inside Start, from the page searchFrom to the end of the book and
    /// on from its start, so the first results are the nearest ones. Each page with hits is
    /// reported as OnReportSearchProgress(first, end, fraction) with the new results'
    /// indexes [first, end); a page without hits as (-1, -1, fraction); the last report has the
    /// fraction 1.0, also after Stop.
    /// </summary>
    public class SearcherClass : ISearcher, Searcher, _ISearcherEvents_Event, IDisposable
    {
        private readonly BookContent content;
        private readonly List<SearchResultClass> results = new List<SearchResultClass>();
        private bool stopped;

        internal SearcherClass(BookContent content)
        {
            this.content = content;
        }

        public event _ISearcherEvents_OnReportSearchProgressEventHandler OnReportSearchProgress;

        public SearchResult GetResultByIndex(int index)
        {
            return this.results[index];
        }

        /// <summary>
        /// Start holds the SearchOptions flags (MatchCase, WholeWord); end is not used.
        /// </summary>
        public void Start(string query, int Start, int end, int searchFrom)
        {
            this.results.Clear();
            this.stopped = false;
            var options = (SearchOptions)Start;
            var comparison = (options & SearchOptions.MatchCase) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            bool wholeWord = (options & SearchOptions.WholeWord) != 0;

            int pageCount = this.content.PageCount;
            int first = Math.Max(0, Math.Min(searchFrom, pageCount - 1));
            for (int done = 1; done <= pageCount && !this.stopped && !string.IsNullOrEmpty(query); ++done)
            {
                int page = (first + done - 1) % pageCount;
                int found = this.results.Count;
                string text = this.content.PageText(page);
                for (int at = text.IndexOf(query, comparison); at >= 0; at = text.IndexOf(query, at + 1, comparison))
                {
                    if (!wholeWord || IsWholeWord(text, at, query.Length))
                        this.results.Add(new SearchResultClass(this.content, this.content.PageStart(page) + at, query.Length));
                }

                // the last page's report is the final one: done / pageCount is then exactly 1.0
                double fraction = (double)done / pageCount;
                if (this.results.Count > found)
                    Report(found, this.results.Count, fraction);
                else
                    Report(-1, -1, fraction);
                if (done == pageCount)
                    return;
            }
            Report(-1, -1, 1.0);
        }

        public void Stop()
        {
            this.stopped = true;
        }

        /// <summary>
        /// HighlightActive marks the active result and goes to its page when it is not in view;
        /// HighlightAll marks every result; HighlightErase (no flag) clears the marks.
        /// </summary>
        public void UpdateVisibleResults(BaseRenderer renderer, SearchResult Active, SearchFlags flags)
        {
            var target = (BaseRendererClass)renderer;
            var active = (flags & SearchFlags.HighlightActive) != 0 ? Active as SearchResultClass : null;
            var marked = (flags & SearchFlags.HighlightAll) != 0 ? this.results.ToList() : new List<SearchResultClass>();
            target.MarkSearchResults(active, marked);
            if (active != null && !target.IsInView(active))
                target.NavigateTo(active);
        }

        public void Dispose()
        {
            Stop();
        }

        private void Report(int first, int end, double fraction)
        {
            var handler = OnReportSearchProgress;
            if (handler != null)
                handler(first, end, fraction);
        }

        private static bool IsWholeWord(string text, int at, int length)
        {
            bool startsWord = at == 0 || !char.IsLetterOrDigit(text[at - 1]);
            bool endsWord = at + length == text.Length || !char.IsLetterOrDigit(text[at + length]);
            return startsWord && endsWord;
        }
    }
}
