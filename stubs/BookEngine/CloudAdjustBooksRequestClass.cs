// Stands in for the native book engine: the request that adjusts the library to the account.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// While nobody is signed in, the books that are only in the cloud leave the library.
    /// </summary>
    public class CloudAdjustBooksRequestClass : CloudRequestClass, ICloudAdjustBooksRequest, CloudAdjustBooksRequest, IDisposable
    {
        public void Init()
        {
        }

        internal override Errors Run()
        {
            if (!EngineState.CurrentActivation.IsValid)
                CloudStore.RemoveCloudOnlyBooks();
            return Errors.NO_ERRORS;
        }
    }
}
