using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dalrifen.BookEngine;

namespace FenbeTor.ViewModels
{
    /// <summary>
    /// The surface the engine renders the reader's pages into. The engine draws into a buffer it
    /// checks out; checking it in copies the buffer to the bitmap the reader shows.
    /// </summary>
    internal sealed class Surface : ISurface
    {
        // Bgr32 pixels: blue, green, red and an unused byte.
        private const int BytesPerPixel = 4;

        private readonly BookReaderViewModel viewModel;
        private WriteableBitmap bitmap;
        private IntPtr buffer;
        private int width;
        private int height;

        public Surface(BookReaderViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.Allocate(0, 0);
        }

        public PixelLayout PixelLayout
        {
            get { return PixelLayout.Bgrx; }
        }

        public int Width
        {
            get { return this.width; }
        }

        public int Height
        {
            get { return this.height; }
        }

        /// <summary>
        /// The bitmap the reader shows; it is at least one pixel wide and high.
        /// </summary>
        public WriteableBitmap Bitmap
        {
            get { return this.bitmap; }
        }

        /// <summary>
        /// Resizes the surface to the size in pixels; an empty size gives an empty surface.
        /// Returns true when the size changed.
        /// </summary>
        public bool UpdateSize(Size size)
        {
            int newWidth = size.IsEmpty ? 0 : (int)size.Width;
            int newHeight = size.IsEmpty ? 0 : (int)size.Height;
            if (newWidth == this.width && newHeight == this.height)
            {
                return false;
            }

            this.Allocate(newWidth, newHeight);
            return true;
        }

        /// <summary>
        /// The stride is given in pixels, as ISurface asks.
        /// </summary>
        public IntPtr CheckOut(int leftPoint, int topPoint, int rightPoint, int bottomPoint, out int stride)
        {
            stride = this.width;
            return this.buffer + (topPoint * this.width + leftPoint) * BytesPerPixel;
        }

        public void CheckIn(IntPtr checkedOut)
        {
            if (this.width > 0 && this.height > 0)
            {
                this.bitmap.WritePixels(new Int32Rect(0, 0, this.width, this.height), this.buffer,
                    this.width * this.height * BytesPerPixel, this.width * BytesPerPixel);
            }
            this.viewModel.NotifySurfaceUpdate();
        }

        private void Allocate(int newWidth, int newHeight)
        {
            if (this.buffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.buffer);
            }

            this.width = newWidth;
            this.height = newHeight;
            this.buffer = Marshal.AllocHGlobal(Math.Max(newWidth * newHeight * BytesPerPixel, BytesPerPixel));
            this.bitmap = new WriteableBitmap(Math.Max(newWidth, 1), Math.Max(newHeight, 1),
                this.viewModel.ActualDpiX, this.viewModel.ActualDpiY, PixelFormats.Bgr32, null);
        }
    }
}
