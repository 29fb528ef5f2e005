/*
 * Lets a Win32 common dialog be used through ModalityHelper: the wrapped dialog is shown over the
 * owner window and its nullable answer is stored.
 */
using FenbeTor.Presentation.Interfaces;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Interop;

namespace FenbeTor.Views.DialogHelpers
{
    /// <summary>
    /// Helper-adapter class to use Common dialogs with Modality Pattern
    /// </summary>
    public class CommonDialogHelper : ModalityHelper
    {
        private readonly CommonDialog dialog;

        public CommonDialogHelper (CommonDialog dialog)
        {
            this.dialog = dialog;            
        }

        /// <summary>
        /// Null until ShowModal runs, then the dialog's answer, which is true when the user
        /// confirmed.
        /// </summary>
        public bool? Result { get; private set; }

        public void ShowModal ( Window owner )
        {
            Result = dialog.ShowDialog ( owner );
        }
    }
}
