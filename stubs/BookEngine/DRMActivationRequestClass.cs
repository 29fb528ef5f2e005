// Stands in for the native book engine: the request that signs a user in.
using System;
using System.Runtime.InteropServices;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Signs the device in with any user and password that are not empty; there is no account
    /// server to ask. An empty one fails with ADEPT_SIGNIN_ERROR.
    /// </summary>
    public class DRMActivationRequestClass : DRMRequestClass, IDRMActivationRequest, DRMActivationRequest
    {
        private string user;
        private string password;

        /// <summary>
        /// The password is read through its pointer at once: the caller frees it after Init.
        /// </summary>
        public void Init(string user, IntPtr password, string authProvider = "AdobeID", bool allCredentials = false)
        {
            this.user = user ?? string.Empty;
            this.password = password == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(password);
        }

        internal override Errors Run()
        {
            if (this.user.Length == 0 || this.password.Length == 0)
                return Errors.ADEPT_SIGNIN_ERROR;
            EngineState.CurrentActivation.SignIn(this.user);
            return Errors.NO_ERRORS;
        }
    }
}
