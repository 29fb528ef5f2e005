// Stands in for the native book engine: its plain disposable object.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Nothing hands one out: Dispose throws NotSupportedException.
    /// </summary>
    public class DisposableClass : IDisposable, Disposable
    {
        public void Dispose()
        {
            throw new NotSupportedException();
        }
    }
}
