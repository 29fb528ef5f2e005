// Stands in for the native book engine: the signed-in DRM account.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Nobody is signed in yet: IsValid is false and UserName "". The other members throw
    /// NotSupportedException.
    /// </summary>
    public class DRMActivationClass : IDRMActivation, DRMActivation, IDisposable
    {
        public bool IsValid
        {
            get { return false; }
        }

        public string UserName
        {
            get { return string.Empty; }
        }

        public void Next()
        {
            throw new NotSupportedException();
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            throw new NotSupportedException();
        }
    }
}
