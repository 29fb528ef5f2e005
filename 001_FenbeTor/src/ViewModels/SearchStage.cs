namespace FenbeTor.ViewModels
{
    /// <summary>
    /// State of the search panel: entering a query, or showing the results of one.
    /// </summary>
    public enum SearchStage
    {
        Query,
        Results
    }
}
