namespace FenbeTor.ViewModels
{
    /// <summary>
    /// Tells the library view that the presenter selected or unselected a book.
    /// </summary>
    public delegate void SelectionChangedHandler(SelectionChangedArgs args);

    /// <summary>
    /// The book added to the selection and the book removed from it; either may be null.
    /// </summary>
    public class SelectionChangedArgs
    {
        public SelectionChangedArgs(BookItem added, BookItem removed)
        {
            this.Added = added;
            this.Removed = removed;
        }

        public BookItem Added { get; private set; }

        public BookItem Removed { get; private set; }
    }
}
