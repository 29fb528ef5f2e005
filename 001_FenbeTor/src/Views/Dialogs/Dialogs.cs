/*
 * Implements IDialogs on top of one parent window, which owns every dialog it can. Most public
 * methods first close the parent's owned windows, so one dialog is open at a time. PrepareWindow
 * gives the WPF dialog windows their owner and flow direction, and PromptDialog or a direct
 * ShowDialog then shows them. File, message-box and color choices run through ModalityHelper
 * objects hosted by DialogHelper.Show, and their Result is read afterwards. Progress and
 * book-property dialogs are returned prepared but unshown, for the caller to drive. Message and
 * progress texts come from two static tables.
 */
using FenbeTor.Localization;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using FenbeTor.Views.DialogHelpers;
using Dalrifen.BookEngine;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Interop;

namespace FenbeTor.Views.Dialogs
{
    internal class Dialogs : IDialogs
    {
        /// <summary>
        /// Owner of the dialogs and the window whose owned windows CloseAllDialogs closes; its
        /// handle also parents the system error dialog in OpenUrlInternal.
        /// </summary>
        private readonly Window parent;
        /// <summary>
        /// Used only by OpenUrl, to show a URL in the in-app browser view.
        /// </summary>
        private readonly FenbeTorApplication application;

        internal Dialogs(Window parent, FenbeTorApplication application)
        {
            this.parent = parent;
            this.application = application;
        }

        /// <summary>
        /// Returns every chosen path, or null when the dialog is cancelled.
        /// </summary>
        public string[] OpenFile()
        {
            CloseAllDialogs();

            var dialog = new OpenFileDialog { Multiselect = true, Filter = Localizer.GetTranslation("add_file_filter") };

            var dialogHelper = new CommonDialogHelper(dialog);
            DialogHelper.Show(parent, dialogHelper);

            // Any Result other than true, null included, counts as a cancel.
            if (!true.Equals(dialogHelper.Result))
            {
                return null;
            }

            return dialog.FileNames;
        }

        public SecureString PromptPassword()
        {
            CloseAllDialogs();
            SecureString result = null;

            var dialog = new PasswordDialog();

            // The dialog's copy of the password is wiped right after Password hands out its own
            // copy; on cancel, or on an exception in ShowDialog, the result stays null.
            if (PromptDialog(dialog))
            {
                result = dialog.Password;
                dialog.Clear();
            }

            return result;
        }

        public string[] PromptUrl()
        {
            CloseAllDialogs();

            var dialog = new UrlDialog();

            if (!PromptDialog(dialog))
            {
                return null;
            }

            // Wrapped in an array so the result has the same shape as OpenFile's.
            return new [] { dialog.Url };
        }

        public bool? MessageDialog(MessageDialogs type)
        {
            CloseAllDialogs();
            bool? res = null;
            DialogData data;
            // Types missing from messageDialogData show nothing and return null.
            if (messageDialogData.TryGetValue(type, out data))
            {
                var dialogHelper = new MessageBoxHelper(data.Message, data.Title, data.Buttons, data.Image);
                DialogHelper.Show(parent, dialogHelper);

                // OK and Yes map to true and No to false; any other result leaves null, so a YesNo
                // box answered No returns false.
                switch (dialogHelper.Result)
                {
                    case MessageBoxResult.OK:
                    case MessageBoxResult.Yes:
                        res = true;
                        break;
                    case MessageBoxResult.No:
                        res = false;
                        break;
                }
            }
            return res;
        }

        public void EngineErrorDialog(EngineDialogTitles title, Errors error, bool warning = false)
        {
            CloseAllDialogs();

            // This error ends the method without any dialog.
            if (error == Errors.CORE_ENGINE_LIBRARY_LOAD_ERROR)
            {
                return;
            }

            string translationKey;
            switch (error)
            {
                case Errors.UNKNOWN_ERROR:
                    translationKey = "general_error";
                    break;
                case Errors.ADEPT_SIGNIN_ERROR:
                case Errors.AUTH_BAD_SERVER_RESPONSE:
                    translationKey = "general_activation_error";
                    break;
                default:
                    // Every other error is looked up by its enum name, e.g. "ADEPT_DOCUMENT_TYPE_UNKNOWN" style
                    // names; a name without a text of its own shows the general error text.
                    translationKey = error.ToString();
                    break;
            }

            var errorMessage = Localizer.GetTranslation(translationKey) ?? Localizer.GetTranslation("general_error");

            var caption = Localizer.GetTranslation("app_name");
            // The warning flag only changes the icon; the caption is always the application name.
            var dialogHelper = new MessageBoxHelper(errorMessage, caption, MessageBoxButton.OK, warning ? MessageBoxImage.Warning : MessageBoxImage.Error);

            DialogHelper.Show(parent, dialogHelper);
        }

        /// <summary>
        /// Returns null for a type without an entry in progressDialogMessages; otherwise the wait
        /// window is prepared, not shown, and wrapped in a ProgressDialog for the caller.
        /// </summary>
        public IProgressDialog GetWaitDialog(ProgressDialogs type)
        {
            CloseAllDialogs();

            IProgressDialog result = null;

            string message;
            if (progressDialogMessages.TryGetValue(type, out message))
            {
                var dialog = new WaitDialog(message);
                PrepareWindow(dialog);
                result = new ProgressDialog(dialog);
            }

            return result;
        }

        /// <summary>
        /// Like GetWaitDialog, but always returns a wrapper, here around a DownloadDialog.
        /// </summary>
        public IProgressDialog GetDownloadDialog()
        {
            CloseAllDialogs();

            var dialog = new DownloadDialog();
            PrepareWindow(dialog);
            return new ProgressDialog(dialog);
        }

        /// <summary>
        /// The caller fills the properties and then calls ShowDialog.
        /// </summary>
        public IBookPropertiesDialog GetBookPropertiesDialog()
        {
            CloseAllDialogs();

            var dialog = new FileInfoDialog();
            PrepareWindow(dialog);
            return dialog;
        }

        /// <summary>
        /// True only when the user confirms; a cancel, or an exception while showing, gives false.
        /// </summary>
        public bool GetUrlRequestedDialog(string url)
        {
            CloseAllDialogs();

            return PromptDialog(new UrlRequestedDialog { Url = url });
        }

        public void OpenUrl(string url, bool tryOpenInExternal)
        {
            CloseAllDialogs();

            // With tryOpenInExternal false the in-app browser is used directly; otherwise it is
            // only the fallback when no external process could be started.
            if (!tryOpenInExternal || !OpenUrlInternal(url, true))
            {
                application.GotoBrowserView(url);
            }
        }

        public void ShowSplash(int duration = 0)
        {
            CloseAllDialogs();

            Splasher.ShowSplash(duration);
        }

        public void CloseSplash()
        {
            Splasher.CloseSplash();
        }

        public void AboutDialog()
        {
            CloseAllDialogs();

            // False turns off right-to-left layout, so this dialog stays left-to-right in every
            // culture.
            PromptDialog(new AboutDialog(), false);
        }

        public bool PrivacyPolicyDialog()
        {
            CloseAllDialogs();
            // Returns whether the dialog closed with a true result; it is also laid out
            // left-to-right.
            return PromptDialog(new PrivacyPolicyDialog(), false);
        }

        public void FileAssociationDialog()
        {
            CloseAllDialogs();
            var window = new FileAssociationWindow();
            PrepareWindow(window);
            // Shown directly, so an exception from ShowDialog is not caught here as it is in
            // PromptDialog.
            window.ShowDialog();
        }

        public bool AskForAccountJoining()
        {
            // Unlike most methods here, other dialogs are left open.
            return PromptDialog(new AccountJoiningDialog());
        }

        public string BookmarkDialog(bool createMode, int pageNumber, string excerpt, string notes = null)
        {
            CloseAllDialogs();

            // The title key depends on createMode: one for a new bookmark, one for editing.
            var dlg = new BookmarkDialog { Title = FenbeTor.Localization.Localizer.GetTranslation(createMode ? "bookmark_dialog_title" : "bookmark_dialog_edit_title"), Note = notes, PageNumber = pageNumber, Excerpt = excerpt };
            PrepareWindow(dlg);
            dlg.ShowDialog();
            // Returns the edited note only on OK; null means the user cancelled.
            return (dlg.DialogResult == true) ? dlg.Note : null;
        }

        public System.Drawing.Color ColorPickerDialog(System.Drawing.Color current)
        {
            CloseAllDialogs();

            var dialogHelper = new ColorPickerDialogHelper {Color = current};
            DialogHelper.Show(parent, dialogHelper);
            if (true.Equals(dialogHelper.Result))
            {
                // The starting color is returned unchanged unless the picker reports true.
                current = dialogHelper.Color;
            }
            return current;
        }

        public bool LastReadSyncDialog()
        {
            CloseAllDialogs();

            var message = Localizer.GetTranslation("update_read_position");
            var title = Localizer.GetTranslation("app_name");
            const MessageBoxButton buttons = MessageBoxButton.YesNo;
            const MessageBoxImage image = MessageBoxImage.Question;
            var dialogHelper = new MessageBoxHelper(message, title, buttons, image);

            DialogHelper.Show(parent, dialogHelper);

            // Anything but Yes, including a closed box, counts as no.
            return dialogHelper.Result == MessageBoxResult.Yes;
        }

        public void CloseAllDialogs()
        {
            // Only owned windows are reached, so a dialog shown while the parent was not loaded
            // stays open. A DownloadDialog is closed here through the base Window.Close, and its
            // OnClosing cancels that.
            foreach (var window in parent.OwnedWindows.Cast<Window>())
            {
                window.Close();
            }
        }

        /// <summary>
        /// Returns true only when ShowDialog returns true. A null result or an exception gives
        /// false, and an exception's text is shown in an error box first.
        /// </summary>
        private bool PromptDialog(Window dialog, bool r2lSupport = true)
        {
            PrepareWindow(dialog, r2lSupport);
            bool? dialogResult = null;

            try
            {
                dialogResult = dialog.ShowDialog();
            }
            catch (Exception exception)
            {

                var dialogHelper = new MessageBoxHelper(exception.ToString(), Localizer.GetTranslation("app_name"),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                DialogHelper.Show(parent, dialogHelper);
            }

            return dialogResult ?? false;
        }

        private void PrepareWindow(Window window, bool r2lSupport = true)
        {
            // WPF only accepts an Owner that has already been shown, so before the parent loads,
            // dialogs open without an owner.
            if (parent.IsLoaded)
            {
                window.Owner = parent;
            }
            // Right-to-left layout follows the current UI culture unless the caller turns
            // r2lSupport off.
            window.FlowDirection = (r2lSupport && System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Tries the default shell handler for the URL first; on a Win32Exception it retries once
        /// with iexplore.exe and the URL as argument. A second failure, or a FileNotFoundException
        /// at either step, returns false.
        /// </summary>
        private bool OpenUrlInternal(string url, bool useDefault)
        {
            var result = false;

            // ErrorDialog lets Windows show its own error message, parented to the main window,
            // when the start fails.
            var processInfo = new ProcessStartInfo
            {
                ErrorDialog = true,
                ErrorDialogParentHandle = new WindowInteropHelper(parent).Handle,
                UseShellExecute = true
            };

            if (useDefault)
            {
                processInfo.FileName = url;
            }
            else
            {
                processInfo.FileName = "iexplore.exe";
                processInfo.Arguments = url;
            }

            try
            {
                Process.Start(processInfo);
                result = true;
            }
            catch (Win32Exception)
            {
                if (useDefault)
                {
                    result = OpenUrlInternal(url, false);
                }
            }
            catch (FileNotFoundException)
            {
            }

            return result;
        }

        /// <summary>
        /// Texts are translated once, when the static fields of Dialogs are initialized; every
        /// entry uses the application name as title.
        /// </summary>
        private readonly static IDictionary<MessageDialogs, DialogData> messageDialogData = new Dictionary<MessageDialogs, DialogData> {
            {MessageDialogs.PasswordFailed, new DialogData {
                Message = Localizer.GetTranslation("wrong_password"),
                Title = Localizer.GetTranslation("app_name"),
                Buttons = MessageBoxButton.OK,
                Image = MessageBoxImage.Error
            }},
            {MessageDialogs.BookTypeWrong, new DialogData {
                Message = Localizer.GetTranslation("ADEPT_DOCUMENT_TYPE_UNKNOWN"),
                Title = Localizer.GetTranslation("app_name"),
                Buttons = MessageBoxButton.OK,
                Image =  MessageBoxImage.Error
            }},
            {MessageDialogs.AskBookOpen, new DialogData {
                Message = Localizer.GetTranslation("book_add_query"),
                Title = Localizer.GetTranslation("app_name"),
                Buttons = MessageBoxButton.YesNo,
                Image = MessageBoxImage.Question
            }},
            {MessageDialogs.NeedActivation, new DialogData {
                Message = Localizer.GetTranslation("activate_app_query"),
                Title = Localizer.GetTranslation("app_name"),
                Buttons = MessageBoxButton.YesNo,
                Image = MessageBoxImage.Warning
            }},
            {MessageDialogs.AccountJoiningSuccess, new DialogData {
                Message = Localizer.GetTranslation("account_joining_success"),
                Title = Localizer.GetTranslation("app_name"),
                Buttons = MessageBoxButton.OK,
                Image = MessageBoxImage.Information
            }},
            {MessageDialogs.InternetProblem, new DialogData {
                Message = Localizer.GetTranslation("INTERNET_ERROR"),
                Title = Localizer.GetTranslation("app_name"),
                Buttons = MessageBoxButton.OK,
                Image = MessageBoxImage.Error
            }}
        };

        /// <summary>
        /// Message-box settings for one MessageDialogs value, filled only by the initializer of
        /// messageDialogData.
        /// </summary>
        private struct DialogData
        {
            public string Message { get; internal set; }

            public string Title { get; internal set; }

            public MessageBoxButton Buttons { get; internal set; }

            public MessageBoxImage Image { get; internal set; }
        }

        /// <summary>
        /// Only these two progress types have messages; any other makes GetWaitDialog return null.
        /// </summary>
        private readonly static IDictionary<ProgressDialogs, string> progressDialogMessages = new Dictionary<ProgressDialogs, string> {
            {ProgressDialogs.BookDownload, Localizer.GetTranslation("waiting")},
            {ProgressDialogs.Activating, Localizer.GetTranslation("activating")}
        };
    }
}
