/*
 * Orders books by shown title with a case-insensitive string comparison.
 */
using System;

namespace FenbeTor.Presentation.Books.Comparers
{
    public class BookTitleComparer : StableBookComparer
    {
        protected override int DoCompare(BookPresentation x, BookPresentation y)
        {
            return String.Compare(x.ShownTitle, y.ShownTitle, true);
        }
    }
}
