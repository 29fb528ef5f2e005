// Stands in for the native book engine: its collection enumerator.
using System;
using System.Collections;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Nothing hands one out: every member throws NotSupportedException.
    /// </summary>
    public class CollectionEnumeratorClass : IEnumerator, CollectionEnumerator
    {
        public object Current
        {
            get { throw new NotSupportedException(); }
        }

        public bool MoveNext()
        {
            throw new NotSupportedException();
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
