/*
 * Sorts books by real author, ignoring case; the base class breaks ties by path.
 */
namespace FenbeTor.Presentation.Books.Comparers
{
    public class BookAuthorComparer : StableBookComparer
    {
        protected override int DoCompare(BookPresentation x, BookPresentation y)
        {
            return string.Compare(x.RealAuthor, y.RealAuthor, true);
        }
    }
}
