// Stands in for the native book engine: the search in an opened book.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Searches the pages' text in the background: Start only starts, and each time the engine
    /// dispatches its background tasks one more page is searched, from the page searchFrom to the
    /// end of the range and on from its start, so the first results are the nearest ones. Each
    /// page with hits is reported as OnReportSearchProgress(first, end, fraction) with the new
    /// results' indexes [first, end); a page without hits as (-1, -1, fraction); the last report
    /// has the fraction 1.0, also when Stop ends the search.
    /// </summary>
    public class SearcherClass : ISearcher, Searcher, _ISearcherEvents_Event, IDisposable
    {
        private static readonly List<SearcherClass> running = new List<SearcherClass>();

        private readonly BookContent content;
        private readonly List<SearchResultClass> results = new List<SearchResultClass>();
        private string query;
        private int rangeStart;
        private int rangeEnd;
        private int first;
        private int done;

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
        /// Searches the pages [Start, end) (an end below 0 or past the book: to its end) for the
        /// query, ignoring case.
        /// </summary>
        public void Start(string query, int Start, int end, int searchFrom)
        {
            int pageCount = this.content.PageCount;
            this.results.Clear();
            this.query = query;
            this.rangeStart = Math.Max(0, Math.Min(Start, pageCount));
            this.rangeEnd = end < 0 || end > pageCount ? pageCount : Math.Max(end, this.rangeStart);
            this.first = Math.Max(this.rangeStart, Math.Min(searchFrom, this.rangeEnd - 1));
            this.done = 0;
            if (!running.Contains(this))
                running.Add(this);
        }

        public void Stop()
        {
            if (running.Remove(this))
                Report(-1, -1, 1.0);
        }

        /// <summary>
        /// One more page of each running search.
        /// </summary>
        internal static void SearchNextPages()
        {
            foreach (var searcher in running.ToList())
                searcher.SearchNextPage();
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

        private void SearchNextPage()
        {
            int count = this.rangeEnd - this.rangeStart;
            if (string.IsNullOrEmpty(this.query) || count <= 0)
            {
                Stop();
                return;
            }

            int page = this.rangeStart + (this.first - this.rangeStart + this.done) % count;
            ++this.done;
            int found = this.results.Count;
            string text = this.content.PageText(page);
            for (int at = text.IndexOf(this.query, StringComparison.OrdinalIgnoreCase); at >= 0; at = text.IndexOf(this.query, at + 1, StringComparison.OrdinalIgnoreCase))
                this.results.Add(new SearchResultClass(this.content, this.content.PageStart(page) + at, this.query.Length));

            // the last page's report is the final one: done / count is then exactly 1.0
            if (this.done == count)
                running.Remove(this);
            double fraction = (double)this.done / count;
            if (this.results.Count > found)
                Report(found, this.results.Count, fraction);
            else
                Report(-1, -1, fraction);
        }

        private void Report(int first, int end, double fraction)
        {
            var handler = OnReportSearchProgress;
            if (handler != null)
                handler(first, end, fraction);
        }
    }
}
