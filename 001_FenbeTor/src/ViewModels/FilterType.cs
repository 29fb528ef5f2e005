namespace FenbeTor.ViewModels
{
    /// <summary>
    /// Which books the library list shows, by where they are stored.
    /// </summary>
    public enum FilterType
    {
        All,
        Cloud,
        Local
    }
}
