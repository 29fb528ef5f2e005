/*
 * Shows the details and thumbnail of one book and opens it when Read is clicked. Assigning Book
 * fills the text fields, with matching tooltips, and shows the control. Assigning null hides the
 * control and leaves the stored book unchanged.
 */
using System;
using System.Windows;
using FenbeTor.Presentation.Interfaces;
using System.IO;
using System.Windows.Media.Imaging;
using FenbeTor.Presentation.Books;
using FenbeTor.Localization;

namespace FenbeTor.Views
{
    public partial class BookInformation : System.Windows.Controls.UserControl, IBookInformationView
    {
        private BookPresentation book;

        public BookInformation()
        {
            InitializeComponent();
        }

        private void OnReadClick(object sender, RoutedEventArgs e)
        {
            if (book != null)
            {
                book.Open();
            }
        }

        public BookPresentation Book
        {
            set
            {
                if (value != null)
                {
                    // The Read button uses this field, so it stays null until a non-null book has
                    // been assigned.
                    book = value;
                    author.ToolTip = author.Text = book.ShownAuthor;
                    title.ToolTip = title.Text = book.ShownTitle;
                    location.ToolTip = location.Text = book.Path;
                    // DateTime.MinValue means the book has no recorded open date, so a dash is
                    // shown instead.
                    lastReadDate.ToolTip = lastReadDate.Text = (book.ShownLastOpenDate == DateTime.MinValue ? "—" : book.ShownLastOpenDate.ToString());

                    using (var stream = new System.IO.MemoryStream())
                    {
                        // The thumbnail is copied into WPF through a BMP held in memory. The
                        // stream is rewound before decoding, and BitmapCacheOption.OnLoad reads it
                        // fully at creation so it can be disposed when the using block ends.
                        book.Thumbnail.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp); 
                        stream.Seek(0, SeekOrigin.Begin);
                        thumbnail.Source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    }
                    Visibility = Visibility.Visible;
                }
                else
                {
                    Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
