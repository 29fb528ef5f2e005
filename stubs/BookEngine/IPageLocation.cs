// Stands in for the native book engine: what a renderer navigates to.
namespace Dalrifen.BookEngine
{
    /// <summary>
    /// A place in the book on the renderer's Scroll scale: TOC nodes, bookmarks, search results,
    /// selections and navigatable locations have one.
    /// </summary>
    internal interface IPageLocation
    {
        double PagePosition { get; }
    }
}
