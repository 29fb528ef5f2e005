/*
 * Base comparer: subclasses supply DoCompare, and equal results fall back to a case-insensitive
 * compare of RealPath, so distinct books get a repeatable order. Used alone, it sorts by path
 * only.
 */
using System.Collections.Generic;

namespace FenbeTor.Presentation.Books.Comparers
{
    public class StableBookComparer : IComparer<BookPresentation>
    {
        /// <summary>
        /// Explicit implementation, so it is reachable only through the IComparer interface, for
        /// example by List.Sort.
        /// </summary>
        int IComparer<BookPresentation>.Compare(BookPresentation x, BookPresentation y)
        {
            int result = DoCompare(x, y);
            if (result == 0)
            {
                result = string.Compare(x.RealPath, y.RealPath, true);
            }

            return result;
        }

        protected virtual int DoCompare(BookPresentation x, BookPresentation y)
        {
            return 0;
        }
    }
}
