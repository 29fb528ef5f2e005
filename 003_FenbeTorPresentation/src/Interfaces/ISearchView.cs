using Dalrifen.BookEngine;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface for search presentation. 
	/// </summary>
    public interface ISearchView
    {
        /// <summary>
        /// Reset the view before a new search.
        /// </summary>
        void Reset();
        
        /// <summary>
        /// Clear results of search.
        /// </summary>
        void ClearResults();

        /// <summary>
        /// Add search results to a list.
        /// </summary>
        /// <param name="result">Search result.</param>
		/// <param name="index">Insertion index.</param>
        void AddSearchResult(SearchResult result, int index);

        /// <summary>
        /// Show to a user progress of search task.
        /// </summary>
        /// <param name="progress">Value in percents.</param>
        void ReportSearchProgress(double progress);

        /// <summary>
        /// Select some result item in a view.
        /// </summary>
        /// <param name="index">Selection index.</param>
        void SelectResult( int index );
    }
}
