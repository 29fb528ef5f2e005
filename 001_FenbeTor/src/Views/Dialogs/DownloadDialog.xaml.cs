/*
 * Progress window for a download that the user cannot close. On load the system menu is removed,
 * and OnClosing cancels every close not made through this class's own Close. Show resets the bar
 * and disables the owner, Progress moves the bar, and Close re-enables the owner. The cancel
 * button only sets Canceled, which the caller has to poll.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using FenbeTor.Localization;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    ///     Interaction logic for DownloadDialog.xaml
    /// </summary>
    public partial class DownloadDialog : IProgressDialog
    {
        /// <summary>
        /// Index of the window style value and the system-menu style bit.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private bool closingIsAllowed;

        public DownloadDialog()
        {
            InitializeComponent();
            closingIsAllowed = false;
        }

        /// <summary>
        /// Never reset once set.
        /// </summary>
        public bool Canceled { get; private set; }

        public new void Show()
        {
            progressBar.Value = 0;
            Title = Localizer.GetTranslation("pending");
            base.Show();
            UpdateLayout();
            // Owner must be set, or this line and Close fail.
            Owner.IsEnabled = false;
        }

        public void Progress(int value)
        {
            Title = Localizer.GetTranslation("downloading");
            progressBar.Value = value;
        }

        /// <summary>
        /// Hides Window.Close, so only calls through a DownloadDialog reference set
        /// closingIsAllowed.
        /// </summary>
        public new void Close()
        {
            closingIsAllowed = true;
            // The owner is re-enabled before the window closes, so that activation returns to it.
            Owner.IsEnabled = true;
            base.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Canceled = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU hides the title-bar menu and the close button.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = !closingIsAllowed;
        }
    }
}
