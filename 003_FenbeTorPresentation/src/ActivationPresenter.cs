/*
 * Connects an ActivationManager to the application's views and dialogs. User actions such as
 * Activate, Deactivate and account joining are forwarded to the manager. The manager's
 * ActivationChanged, ActivationError and VendorIdListChanged callbacks become view updates.
 * Activate shows a wait dialog and keeps it in a field, and only the change handler (once
 * activated) or the error handler closes it. After refreshing the activation view, the presenter
 * re-raises each manager change through its own ActivationChanged event.
 */
using System;
using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Presentation
{
    public class ActivationPresenter : IActivation
    {
        private readonly ActivationManager activationManager;
        private readonly IApplication application;
        /// <summary>
        /// Wait dialog opened by Activate; null when none is pending. EndActivationDialog closes it
        /// and clears the field, so a second close does nothing.
        /// </summary>
        private IProgressDialog activationDialog;

        #region Events

        public event EventHandler ActivationChanged;

        #endregion

        #region Construction and finalizatio

        internal ActivationPresenter(IApplication application)
        {
            this.application = application;

            activationManager = new ActivationManager();
            activationManager.ActivationChanged += OnActivationChanged;
            activationManager.ActivationError += OnActivationError;
            activationManager.VendorIdListChanged += OnVendorIdListChanged;
            // Copied once at construction; later changes reach the presenter only through the
            // property setter.
            UseSingleVendor = application.Configuration.UseSingleVendor;
        }

        #endregion

        #region Public methods

        public bool IsActivated
        {
            get { return activationManager.Activated; }
        }

        public bool UseSingleVendor { get; set; }

        public void TryActivate()
        {
            var res = application.View.Dialogs.MessageDialog(MessageDialogs.NeedActivation);
            // The dialog result is a nullable bool, so a null (dismissed) result counts as a
            // refusal and only an explicit true focuses the activation view.
            if (res ?? false)
            {
                application.View.ActivationView.Focus();
            }
        }

        public void Activate(string userName, System.Security.SecureString password, string provider)
        {
            activationDialog = application.View.Dialogs.GetWaitDialog(ProgressDialogs.Activating);
            activationDialog.Show();
            // The wait dialog stays open after this returns; OnActivationChanged or
            // OnActivationError closes it.
            activationManager.Activate(userName, password, provider);
        }

        public void UpdateActivationInformation()
        {
            application.View.ActivationView.IsActivated = activationManager.Activated;

            // The user name is written only while activated; this method does not clear it
            // otherwise.
            if (activationManager.Activated)
            {
                application.View.ActivationView.AccountUserName = activationManager.UserName;
            }
        }

        public void UpdateAccountInformation()
        {
            activationManager.UpdateAccountInformation();
        }

        public void Deactivate()
        {
            activationManager.Deactivate();
            application.Library.CloseLastOpenedBook();
        }

        public bool InitiateJoinAccount(string userId, string operatorUrl)
        {
            var joined = false;
            if (application.View.Dialogs.AskForAccountJoining())
            {
                var url = activationManager.AccountJoiningRequest(userId, operatorUrl);
                // Returns true only when the user agrees and the manager yields a non-empty URL,
                // which is then opened.
                if (!string.IsNullOrEmpty(url))
                {
                    application.View.Dialogs.OpenUrl(url, false);
                    joined = true;
                }
            }
            return joined;
        }

        public void RequestVendorIdListAsync()
        {
            // The list is requested only when several vendors are allowed and none has been
            // fetched yet; the result reaches the view through OnVendorIdListChanged.
            if (!UseSingleVendor && (activationManager.VendorIdList == null))
            {
                activationManager.RequestVendorIdListAsync(application.Configuration.VendorIdListUrl);
            }
        }

        #endregion

        #region Events handling

        private void OnActivationChanged()
        {
            // The dialog closes only when the change leaves the manager activated; a change to not
            // activated leaves a pending wait dialog open.
            if (activationManager.Activated)
            {
                EndActivationDialog();
            }
            UpdateActivationInformation();
            if (ActivationChanged != null)
            {
                ActivationChanged(this, null);
            }
        }

        private void OnActivationError(Errors error)
        {
            // The wait dialog is closed before the error dialog appears, so it does not stay on
            // screen behind it.
            EndActivationDialog();
            application.View.Dialogs.EngineErrorDialog(EngineDialogTitles.Activation, error, false);
        }

        private void OnVendorIdListChanged()
        {
            application.View.ActivationView.SetVendorIdList(activationManager.VendorIdList);
        }

        #endregion

        private void EndActivationDialog()
        {
            if (activationDialog != null)
            {
                activationDialog.Close();
                activationDialog = null;
            }
        }
    }
}
