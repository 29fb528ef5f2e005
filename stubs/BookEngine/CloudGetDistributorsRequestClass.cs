// Stands in for the native book engine: the request that asks the cloud for the distributors.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The cloud here has no distributors to tell of: the request succeeds while the device is
    /// signed in.
    /// </summary>
    public class CloudGetDistributorsRequestClass : CloudRequestClass, ICloudGetDistributorsRequest, CloudGetDistributorsRequest, IDisposable
    {
        public void Init()
        {
        }

        internal override Errors Run()
        {
            return EngineState.WhenActivated(() => Errors.NO_ERRORS);
        }
    }
}
