/*
 * Shows a given URL in a label. Url can only be written and just sets the label; OK closes with a
 * true result.
 */
using System.Windows;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    /// Presents url request dialog
    /// </summary>
    public partial class UrlRequestedDialog
    {
        public UrlRequestedDialog()
        {
            this.InitializeComponent();
        }

        public string Url
        {
            set { urlLabel.Content = value; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
