// Stands in for the native book engine: the request that signs the device out.
namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Forgets the signed-in account.
    /// </summary>
    public class DRMDeactivationRequestClass : DRMRequestClass, IDRMDeactivationRequest, DRMDeactivationRequest
    {
        public void Init()
        {
        }

        internal override Errors Run()
        {
            EngineState.CurrentActivation.SignOut();
            return Errors.NO_ERRORS;
        }
    }
}
