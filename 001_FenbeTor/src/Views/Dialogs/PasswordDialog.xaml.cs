/*
 * Reads a password into a SecureString on OK and clears the text box; Password hands out copies,
 * and Clear wipes the kept one.
 */
using System.Security;
using System.Windows;
using FenbeTor.Extensions;

namespace FenbeTor.Views.Dialogs
{
    public partial class PasswordDialog
    {
        private SecureString password;

        public PasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only valid after OK, since password is set there.
        /// </summary>
        public SecureString Password
        {
            get
            {
                return password.Copy();
            }
        }

        public void Clear()
        {
            password.Clear();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            password = passwordTextBox.GetPassword();
            passwordTextBox.Clear();
            DialogResult = true;
        }
    }
}
