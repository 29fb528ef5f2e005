using System;
using System.Windows;
using System.Windows.Controls;
using FenbeTor.Presentation.Interfaces;
using System.ComponentModel;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for WaitDialog.xaml
    /// </summary>
    public partial class WaitDialog : Window, IProgressDialog
    {
        /// <summary>
        /// Blocks closing from the title bar or Alt+F4 until Close() is called.
        /// </summary>
        private bool closingIsAllowed;
        
        public WaitDialog(string message)
        {
            InitializeComponent();
            messageLabel.Content = message;
            closingIsAllowed = false;
        }

        /// <summary>
        /// A wait dialog cannot be canceled, and Progress values are ignored.
        /// </summary>
        public bool Canceled
        {
            get { return false; }
        }

        /// <summary>
        /// 'new' hides Window.Show, so this runs only through a WaitDialog or IProgressDialog
        /// reference. Owner must be set before the call.
        /// </summary>
        public new void Show()
        {
            base.Show();
            // Block owner for reasonable period of time
            Owner.IsEnabled = false;

        }

        public void Progress(int value)
        {
        }

        public new void Close()
        {
            closingIsAllowed = true;
            // The owner is re-enabled before the window closes, so that activation returns to it.
            Owner.IsEnabled = true;
            base.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Set after the base call, so it overrides anything a Closing handler decided.
            e.Cancel = !closingIsAllowed;
        }

    }
}
