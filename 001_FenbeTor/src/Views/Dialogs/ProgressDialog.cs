using System;
using System.Windows;
using System.Windows.Controls;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Views.Dialogs
{
    // Used to show and update the value of the progress bar for a certain action
    // e.g. adding new books
    // Use cases:
    //      (1) the progress dialog could be created and then progress value could be constantly updated afterwards depending on the 
    //          progress of the action the progress dialog depends on ( the use case we implemented )
    //      (2) the progress dialog could be created with maximum as value at the beginning, then updated or user canceled 
    class ProgressDialog : IProgressDialog
    {
        /// <summary>
        /// Wraps another dialog and adds event pumping around each call.
        /// </summary>
        private readonly IProgressDialog dialog;

        internal ProgressDialog ( IProgressDialog dialog )
        {
            this.dialog = dialog;
        }

        #region IProgresDialog

        public bool Canceled
        {
            get { return dialog.Canceled; }
        }

        public void Show()
        {
            // Each forwarded call is bracketed by EventPump.DoEvents before and after. New members
            // should keep the same pairing.
            EventPump.DoEvents ();
            dialog.Show ();
            EventPump.DoEvents ();
        }

        public void Progress(int value)
        {
            EventPump.DoEvents ();
            dialog.Progress ( value );
            EventPump.DoEvents ();
        }

        public void Close()
        {
            EventPump.DoEvents ();
            dialog.Close ();
            EventPump.DoEvents ();
        }
        #endregion 
    }
}
