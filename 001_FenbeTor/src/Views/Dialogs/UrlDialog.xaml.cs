/*
 * Asks for a URL; OK copies the typed text into Url and closes the dialog with a true result.
 */
using System.Windows;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for UrlDialog.xaml
    /// </summary>
    public partial class UrlDialog
    {
        public UrlDialog()
        {
            this.InitializeComponent();
        }

        public string Url { get; private set; }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.Url = this.urlTextBox.Text;
            this.DialogResult = true;
        }
    }
}
