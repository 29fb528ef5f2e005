/*
 * Wraps the book engine's DRM account operations behind simple methods and events. Activation,
 * deactivation, account-info sync and account joining each build a request and run it
 * synchronously through one scheduler, then report through ActivationChanged or ActivationError.
 * The engine and its scheduler are created once in the constructor and reused for every request.
 * The vendor list is fetched separately by a provider object that is replaced on each request, and
 * its change notifications are forwarded to VendorIdListChanged.
 */
using Dalrifen.BookEngine;
using System.Collections.Generic;
using System.Security;
using System.Runtime.InteropServices;

namespace FenbeTor.Logic
{
    public class ActivationManager
    {
        private readonly Engine engine;
        private readonly DRMScheduler scheduler;

        public delegate void ActivationChangedDelegate();
        private ActivationChangedDelegate activationChangedHandler;

        public delegate void ActivationErrorDelegate(Errors error);
        private ActivationErrorDelegate activationErrorHandler;

        private VendorIdListProvider vendorIdListProvider;
        private VendorIdListChanged vendorIdListChangedHandler;

        public ActivationManager()
        {
            engine = new Engine();
            scheduler = engine.DRMScheduler;
        }

        #region Public events
        public event ActivationChangedDelegate ActivationChanged
        {
            add { activationChangedHandler += value; }
            remove { activationChangedHandler -= value; }
        }
        public event ActivationErrorDelegate ActivationError
        {
            add { activationErrorHandler += value; }
            remove { activationErrorHandler -= value; }
        }

        public event VendorIdListChanged VendorIdListChanged
        {
            add { vendorIdListChangedHandler += value; }
            remove { vendorIdListChangedHandler -= value; }
        }

        #endregion

        #region Public methods & properties

        /// <summary>
        /// Returns true if the user is logged in Adobe Media Server with User ID and Password
        /// </summary>
        public bool Activated
        {
            get
            {
                return engine.CurrentActivation.IsValid;
            }
        }

        /// <summary>
        /// Return an UserName of the User witch is logged in Adobe ins string
        /// </summary>
        public string UserName
        {
            get
            {
                return engine.CurrentActivation.UserName;
            }
        }

        /// <summary>
        /// Any current activation is ended first, so if the new request fails the user stays
        /// deactivated. A failed activation raises ActivationError through ProcessRequest and no
        /// ActivationChanged.
        /// </summary>
        public void Activate(string userId, SecureString password, string provider = "AdobeID")
        {
            // always try to deactivate.
            // Log out if any user was loged in
            if (Activated)
                Deactivate();
            // send new activation request
            using (DRMActivationRequest request = new DRMActivationRequestClass())
            {
                // The password is copied into unmanaged memory as plain UTF-16 only for the Init
                // call. A null password throws here, after any deactivation above has already run.
                var passwordPointer = Marshal.SecureStringToCoTaskMemUnicode(password);
                try
                {
                    // The pointer is passed at its full width.
                    request.Init(userId,
                        passwordPointer,
                        provider,
                        // Don't know why in the original DL Reader code it was set to true.
                        // Let it be false by default
                        false);
                }
                finally
                {
                    // ZeroFreeCoTaskMemUnicode overwrites the copied characters before freeing
                    // them, so the plain password does not stay in memory once Init has returned
                    // or thrown.
                    if (passwordPointer != System.IntPtr.Zero)
                        Marshal.ZeroFreeCoTaskMemUnicode(passwordPointer);
                }

                // On success the account details are synced before listeners hear
                // ActivationChanged. The sync result is not checked, so the event fires even if
                // the sync reports errors.
                if (ProcessRequest((request as DRMRequest)))
                {
                    UpdateAccountInformationInternal();
                    OnActivationChanged();
                }
            }
        }

        public void UpdateAccountInformation()
        {
            // Listeners are notified only when the sync succeeds. Sync errors are neither raised
            // as ActivationError nor reported any other way.
            if (UpdateAccountInformationInternal())
                OnActivationChanged();
        }

        public void Deactivate()
        {
            // Create new Deactivation request
            using (DRMDeactivationRequest request = new DRMDeactivationRequestClass())
            {
                request.Init();
                // Deactivation errors go to ActivationError and suppress ActivationChanged.
                if (ProcessRequest(request as DRMRequest))
                    OnActivationChanged();
            }
        }

        public string AccountJoiningRequest(string userId, string operatorUrl)
        {
            string ret = null;
            using (DRMAccountJoinRequest request = new DRMAccountJoinRequestClass())
            {
                request.Init(userId, operatorUrl, "");
                // Returns the follow-up URL from a successful join. When the request has errors it
                // returns null, and ActivationError is raised as well.
                if (ProcessRequest(request as DRMRequest))
                    ret = request.FollowUpURL;
            }
            return ret;
        }

        public IList<VendorInfo> VendorIdList
        {
            get
            {
                // Null until RequestVendorIdListAsync has been called and its provider reports
                // itself loaded, so callers should wait for VendorIdListChanged.
                if (vendorIdListProvider == null || !vendorIdListProvider.Loaded)
                    return null;
                return vendorIdListProvider.VendorIdList;
            }
        }

        public void RequestVendorIdListAsync(string serverUri)
        {
            InitVendorIdProvider(serverUri);
        }

        #endregion

        #region Private methods

        private bool UpdateAccountInformationInternal()
        {
            bool ret;
            using (var request = new DRMSyncAccountInfoRequestClass())
            {
                request.Init();
                // checkForErrors is false, so a failed sync never raises ActivationError and the
                // return value alone carries the outcome.
                ret = ProcessRequest(request as DRMRequest, false);
            }
            return ret;
        }

        /// <summary>
        /// Calls ProcessRequest and checks and returns result
        /// </summary>
        /// <param name="request">DRMRequest</param>
        /// <returns>True if no errors</returns>
        private bool ProcessRequest(DRMRequest request, bool checkForErrors=true)
        {
            // Synchronous mode makes ProcessRequests finish the request before returning, so the
            // HasErrors and ErrorCode read below hold the final result.
            request.Synchronous = true; 
            scheduler.ScheduleRequest(request);
            scheduler.ProcessRequests();
            if (checkForErrors && request.HasErrors)
                OnActivationError(request.ErrorCode);
            return !request.HasErrors;
        }

        private void OnActivationChanged()
        {
            if (activationChangedHandler != null)
                activationChangedHandler();
        }

        private void OnActivationError(Errors error)
        {
            if (activationErrorHandler != null)
                activationErrorHandler(error);
        }

        private void InitVendorIdProvider(string serverUri)
        {
            // Each call replaces the provider, so VendorIdList reflects only the latest server.
            // The lambda reads vendorIdListChangedHandler when the provider fires, so subscribers
            // added after this call are still notified.
            vendorIdListProvider = new VendorIdListProvider(serverUri);
            vendorIdListProvider.VendorIdListChanged += () =>
                               {
                                   if (vendorIdListChangedHandler != null)
                                       vendorIdListChangedHandler();
                               };
        }

        #endregion
    }
}
