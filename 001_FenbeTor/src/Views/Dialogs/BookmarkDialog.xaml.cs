/*
 * Edits a bookmark's note and shows its page number and, when one is set, its excerpt. Note reads
 * and writes the text box directly, while Excerpt is only copied into the view when visibility
 * changes.
 */
using System;
using System.Windows;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for BookmarkDialog.xaml
    /// </summary>
    public partial class BookmarkDialog : Window
    {
        public BookmarkDialog()
        {
            InitializeComponent();
        }

        public string Note
        {
            get { return note.Text; }
            set { note.Text = value; }
        }

        public string Excerpt
        {
            get;
            set;
        }

        public int PageNumber
        {
            // Write-only; the number is formatted with the UI culture.
            set { pageNumber.Text = value.ToString(System.Globalization.CultureInfo.CurrentUICulture); }
        }

        void OkButtonButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting this closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        void WindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Puts the caret after an existing note so that typing adds to it.
            if (IsVisible && note.Text.Length > 0)
                note.SelectionStart = note.Text.Length;

            // This also runs when the window hides; then the else branch shows the panel again
            // with the trimmed excerpt or an empty string.
            if (IsVisible && string.IsNullOrEmpty(Excerpt))
            {
                excerptPanel.Visibility = Visibility.Hidden;
            }
            else
            {
                excerptPanel.Visibility = Visibility.Visible;
                excerpt.Text = Excerpt == null ? string.Empty : Excerpt.Trim();
            }
        }
    }
}
