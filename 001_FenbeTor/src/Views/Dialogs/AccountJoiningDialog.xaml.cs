/*
 * Shows localized joining instructions and closes with a true dialog result when OK is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FenbeTor.Localization;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for AccountJoiningDialog.xaml
    /// </summary>
    public partial class AccountJoiningDialog : Window
    {
        public AccountJoiningDialog ()
        {
            InitializeComponent ();
            string instruction = Localizer.GetTranslation ( "account_joining_dialog_instructions" ); 
            // The %APP_NAME% and %ADD_BOOK_BUTTON% placeholders are replaced with the localized
            // app name and the text under the add_book key.
            instruction = instruction.Replace ( "%APP_NAME%", Localizer.GetTranslation ( "app_name" ) );
            instructionLabel.Text = instruction.Replace ( "%ADD_BOOK_BUTTON%", Localizer.GetTranslation ( "add_book" ) );
        }

        private void okButton_Click ( object sender, RoutedEventArgs e )
        {
            // The caller's ShowDialog then returns true.
            this.DialogResult = true;
            Close ();
        }
    }
}
