using System;
using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Presentation
{
    /// <summary>
    /// Presenter for searh facility.
    /// </summary>
    public class SearchPresenter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchPresenter"/> class.
        /// </summary>
        public SearchPresenter()
        {
        }

        /// <summary>
        /// Initializes the specified searchable book.
        /// </summary>
        /// <param name="searchableBook">The searchable book.</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="view">The view.</param>
        internal void Init(ISearchableBook searchableBook, IRenderer renderer, ISearchView view)
        {
            this.searchableBook = searchableBook;
            this.renderer = renderer;
            this.view = view;

            this.view.SelectResult(-1);
            this.view.Reset();
        }

        private ISearchableBook searchableBook;
        private IRenderer renderer;
        private ISearchView view;
        
        private Searcher searcher;
        private bool inSearch = false;
        private bool nearestSelected = false;

        /// <summary>
        /// Gets or sets a value indicating whether to highlight all found occurences.
        /// </summary>
        /// <value>
        /// <c>true</c> if should highlight all occurences; otherwise, <c>false</c>.
        /// </value>
        public bool HighlightAll { get; set; }

        /// <summary>
        /// Gets a value indicating whether [in search].
        /// </summary>
        /// <value>
        /// <c>true</c> if [in search] otherwise, <c>false</c>.
        /// </value>
        public bool IsInSearch
        {
            get { return this.inSearch; }
        }

        /// <summary>
        /// Stops current search operation if exists.
        /// </summary>
        /// <exception cref="InvalidOperationException"><see cref="SearchPresenter.IsInSearch"/> property is <c>false</c>. Search operation was not initiatesd.</exception>
        public void StopSearch()
        {
            if (!this.IsInSearch)
            {
                throw new InvalidOperationException("Search operation was not started.");
            }

            this.searcher.Stop();
        }

        /// <summary>
        /// Starts searching the whole book for the text, from the current page on; results come
        /// through the progress reports.
        /// </summary>
        /// <param name="text">The text to find.</param>
        public void StartSearch(string text)
        {
            ReleaseSearcher();
            this.searcher = this.searchableBook.CreateSearcher();
            this.searcher.OnReportSearchProgress += OnReportSearchProgress;
            this.inSearch = true;
            this.nearestSelected = false;
            this.view.Reset();
            this.searcher.Start(text, 0, this.renderer.PageCount, this.renderer.CurrentPage);
        }

        /// <summary>
        /// Stops a running search and releases the searcher and the view.
        /// </summary>
        internal void Deinit()
        {
            ReleaseSearcher();
            if (this.view != null)
            {
                this.view.ClearResults();
                this.view.Reset();
            }

            this.searchableBook = null;
            this.renderer = null;
            this.view = null;
        }

        private void ReleaseSearcher()
        {
            if (this.searcher == null)
            {
                return;
            }

            if (this.inSearch)
            {
                this.searcher.Stop();
                this.inSearch = false;
            }

            this.searcher.OnReportSearchProgress -= OnReportSearchProgress;
            ((IDisposable)this.searcher).Dispose();
            this.searcher = null;
        }

        private void OnReportSearchProgress(int startResultIndex, int endResultIndex, double progress)
        {
            // The visible window spans whole pages, from the floor of the scroll position to the
            // ceiling of its end; for a scroll of 3.4 and an extent of 1.2 that is pages 3 to 5.
            double startPageIndex = Math.Floor(this.renderer.Scroll);
            double endPageIndex = Math.Ceiling(this.renderer.Scroll + this.renderer.ScreenExtent);

            bool shouldUpdateVisibleResults = false;
            // A value of -1 in either index means this report carries progress only, with no new
            // results.
            if (startResultIndex != -1 && endResultIndex != -1)
            {
                // Adding results.
                for (int i = startResultIndex; i < endResultIndex; i++)
                {
                    SearchResult searchResult = this.searcher.GetResultByIndex(i);
                    this.view.AddSearchResult(searchResult, i);

                    // Until a result has been selected, every new batch triggers an update; after
                    // that, only results on the visible pages do.
                    if (!this.nearestSelected || (startPageIndex <= searchResult.PageIndex && searchResult.PageIndex <= endPageIndex))
                    {
                        shouldUpdateVisibleResults = true;
                    }
                }
            }

            // Selecting nearest search result if need.
            if (shouldUpdateVisibleResults)
            {
                SearchFlags options = SearchFlags.HighlightErase;
                SearchResult result = null;

                // The first batch to arrive selects its first result, so the nearest hit is chosen
                // once per search and is not moved again by later batches.
                if (!this.nearestSelected)
                {
                    options |= SearchFlags.HighlightActive;
                    result = this.searcher.GetResultByIndex(startResultIndex);
                    this.view.SelectResult(startResultIndex);
                    this.nearestSelected = true;
                }

                // Adding highlighting all results.
                if (this.HighlightAll)
                {
                    options |= SearchFlags.HighlightAll;
                }

                // When a result is already selected and highlighting is off, no flags remain and
                // the renderer is left untouched.
                if (options != SearchFlags.HighlightErase)
                {
                    // The searcher needs the concrete renderer, so this cast throws if the
                    // renderer is not a BaseRenderer.
                    this.searcher.UpdateVisibleResults((BaseRenderer)this.renderer, result, options);
                }
            }

            // Checking for search finish.
            if (Math.Abs(progress - 1.0) < double.Epsilon)
            {
                this.inSearch = false;
            }

            // Reporting about search progress.
            this.view.ReportSearchProgress(progress * 100.0);
        }

        /// <summary>
        /// Navigates the specified result.
        /// </summary>
        /// <param name="result">The search result.</param>
        public void NavigateToResult(SearchResult result)
        {
            // A search must have created the searcher before any of its results can be shown.
            if (this.searcher == null)
            {
                throw new InvalidOperationException("Search has never started.");
            }

            if (result == null)
            {
                throw new ArgumentNullException("Search result is not specified.");
            }

            // Navigation to found position.
            this.renderer.NavigateTo(result as INavigatable);

            // Selecting navigated to result.
            SearchFlags flags = SearchFlags.HighlightActive;
            if (this.HighlightAll)
            {
                flags |= SearchFlags.HighlightAll;
            }

            this.searcher.UpdateVisibleResults((BaseRenderer)this.renderer, result, flags);
        }
    }
}
