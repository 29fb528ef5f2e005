namespace FenbeTor.Logic
{
    using Dalrifen.BookEngine;

    /// <summary>
    /// book with search capability
    /// </summary>
    public interface ISearchableBook
    {
        /// <summary>
        /// create a new Searcher
        /// </summary>
        /// <returns></returns>
        Searcher CreateSearcher();
    }
}
