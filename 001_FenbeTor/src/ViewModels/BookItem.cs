/*
 * Holds the text and picture of one library entry for binding, raising PropertyChanged after each
 * change so the bound list redraws it. The thumbnail arrives as a System.Drawing bitmap through a
 * write-only property. That property converts it to a WPF ImageSource and announces the change
 * under the name Image, which is the property the view reads.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FenbeTor.Presentation.Books;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.ViewModels
{
    /// <summary>
    /// One book of the library list. The presenter pushes its author, title and thumbnail.
    /// </summary>
    public sealed class BookItem : IBookThumbnail, INotifyPropertyChanged
    {
        private string author;
        private string title;
        /// <summary>
        /// Set only by the Thumbnail setter; null until the first thumbnail arrives.
        /// </summary>
        private ImageSource image;

        public BookItem(BookPresentation bookPresentation)
        {
            this.BookPresentation = bookPresentation;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BookPresentation BookPresentation { get; private set; }

        public string Author
        {
            get { return this.author; }
            set
            {
                this.author = value;
                this.RaisePropertyChanged("Author");
            }
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// The thumbnail is shown through Image.
        /// </summary>
        public Bitmap Thumbnail
        {
            set
            {
                // OnLoad reads all pixels before the stream is disposed.
                using (var stream = new MemoryStream())
                {
                    // BMP is uncompressed, so the picture reaches WPF without loss.
                    value.Save(stream, ImageFormat.Bmp);
                    // Save leaves the position at the end of the stream; without rewinding, the
                    // decoder would start reading past the data.
                    stream.Seek(0, SeekOrigin.Begin);
                    this.image = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }
                this.RaisePropertyChanged("Image");
            }
        }

        public ImageSource Image
        {
            get { return this.image; }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            // With no subscriber the handler is null, and nothing is raised.
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
