// Stands in for the native book engine: its collection object.
using System;
using System.Collections;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Nothing hands one out: GetEnumerator throws NotSupportedException.
    /// </summary>
    public class EnumerableCollectionClass : IEnumerable, EnumerableCollection
    {
        public IEnumerator GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }
}
