// Stands in for the native book engine: the thumbnail of a book, kept as a PNG file.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Thumbnails/KEY.png in the library folder. Generate makes a blank placeholder (no page
    /// images here); Set stores any image given as an HBITMAP.
    /// </summary>
    public class BookThumbnailClass : IBookThumbnail, BookThumbnail
    {
        private const int PlaceholderWidth = 120;

        private readonly LibraryEntry entry;
        private IntPtr loaded;

        internal BookThumbnailClass(LibraryEntry entry)
        {
            this.entry = entry;
        }

        // Off Windows, where this stand-in is used, System.Drawing's HBITMAP is a GDI+ image
        // (libgdiplus), and it is freed as one.
        [DllImport("gdiplus.dll")]
        private static extern int GdipDisposeImage(IntPtr image);

        public bool IsExist
        {
            get { return File.Exists(FileName); }
        }

        /// <summary>
        /// A white page with a grey edge in the proportions of the book's pages.
        /// </summary>
        public bool Generate(Book openedBook)
        {
            var book = openedBook as BookClass;
            if (book == null || !book.Opened)
                return false;

            var content = book.Content;
            int height = (int)Math.Round(PlaceholderWidth * content.PageHeight / content.PageWidth);
            using (var bitmap = new Bitmap(PlaceholderWidth, height))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                graphics.DrawRectangle(Pens.Gray, 0, 0, PlaceholderWidth - 1, height - 1);
                bitmap.Save(FileName, ImageFormat.Png);
            }
            return true;
        }

        /// <summary>
        /// An HBITMAP of the stored image, freed by Close; IntPtr.Zero when there is none.
        /// </summary>
        public IntPtr Load()
        {
            Close();
            if (!IsExist)
                return IntPtr.Zero;
            using (var stream = new MemoryStream(File.ReadAllBytes(FileName)))
            using (var bitmap = new Bitmap(stream))
            {
                this.loaded = bitmap.GetHbitmap();
            }
            return this.loaded;
        }

        /// <summary>
        /// Stores a copy of the image; the caller keeps (and deletes) the handle.
        /// </summary>
        public bool Set(IntPtr thumbnailBitmap)
        {
            try
            {
                using (var image = Image.FromHbitmap(thumbnailBitmap))
                {
                    image.Save(FileName, ImageFormat.Png);
                }
                return true;
            }
            catch (Exception e) when (e is ArgumentException || e is ExternalException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when no thumbnail is left.
        /// </summary>
        public bool Remove()
        {
            Close();
            File.Delete(FileName);
            return !IsExist;
        }

        /// <summary>
        /// Frees the handle Load returned.
        /// </summary>
        public void Close()
        {
            if (this.loaded != IntPtr.Zero)
            {
                GdipDisposeImage(this.loaded);
                this.loaded = IntPtr.Zero;
            }
        }

        private string FileName
        {
            get { return this.entry.DataFile("Thumbnails", ".png"); }
        }
    }
}
