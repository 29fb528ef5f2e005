/*
 * Sorts books most recently used first, by last-open date, and uses the date added for books never
 * opened (MinValue).
 */
using System;

namespace FenbeTor.Presentation.Books.Comparers
{
    public class BookAccessDateComparer : StableBookComparer
    {
        protected override int DoCompare(BookPresentation x, BookPresentation y)
        {
            bool hasAccessDateX = x.ShownLastOpenDate != DateTime.MinValue;
            bool hasAccessDateY = y.ShownLastOpenDate != DateTime.MinValue;

            // y is passed before x, so the later date sorts first.
            var result = DateTime.Compare(
                hasAccessDateY ? y.ShownLastOpenDate : y.DateAdded,
                hasAccessDateX ? x.ShownLastOpenDate : x.DateAdded);

            // On equal dates, when y has an open date and x does not, x sorts first.
            if (result == 0 && hasAccessDateX != hasAccessDateY)
            {
                result = hasAccessDateY ? -1 : 1;
            }

            return result;
        }
    }
}
