/*
 * Code-behind for the privacy policy dialog, whose Accept handler closes the window with a
 * DialogResult of true.
 */
using System.Windows;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for PrivacyPolicyDialog.xaml
    /// </summary>
    public partial class PrivacyPolicyDialog
    {
        public PrivacyPolicyDialog()
        {
            InitializeComponent();
        }

        private void Accept_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
