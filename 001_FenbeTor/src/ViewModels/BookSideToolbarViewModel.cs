using FenbeTor.Views;

namespace FenbeTor.ViewModels
{
    /// <summary>
    /// View model of the reader's side bar; the reader shows the book's fit and font size in its
    /// rendering settings.
    /// </summary>
    internal sealed class BookSideToolbarViewModel
    {
        public RenderingSettings RenderingSettings { get; set; }
    }
}
