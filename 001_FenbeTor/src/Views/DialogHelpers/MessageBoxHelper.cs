/*
 * Keeps a message box's text, caption, buttons and icon from construction and shows it over an
 * owner window when ShowModal is called, storing the user's answer.
 */
using System.Windows;

namespace FenbeTor.Views.DialogHelpers
{
    public class MessageBoxHelper : ModalityHelper
    {
        private readonly string text;
        private readonly string caption;
        private readonly MessageBoxButton button;
        private readonly MessageBoxImage icon;

        public MessageBoxHelper ( string text, string caption, MessageBoxButton button, MessageBoxImage icon )
        {
            this.text = text;
            this.caption = caption;
            this.button = button;
            this.icon = icon;
        }

        /// <summary>
        /// Stays MessageBoxResult.None until ShowModal runs.
        /// </summary>
        public MessageBoxResult Result { get; private set; }

        public void ShowModal (Window owner)
        {
            // Right-to-left reading is used when the owner flows right to left, so the box matches
            // the window it belongs to.
            Result = MessageBox.Show ( owner, text, caption, button, icon, MessageBoxResult.None,
                                       owner.FlowDirection == FlowDirection.RightToLeft ?
                                       MessageBoxOptions.RtlReading : MessageBoxOptions.None );
        }
    }
}
