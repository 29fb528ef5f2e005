using System.Drawing;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Configuration
{
    /// <summary>
    /// What the library shows for a book that lacks a thumbnail, an author or a title.
    /// </summary>
    public class Defaults : IDefaults
    {
        private readonly Bitmap thumbnail;

        public Defaults()
        {
            // A blank white page stands in for the cover.
            this.thumbnail = new Bitmap(96, 128);
            using (var graphics = Graphics.FromImage(this.thumbnail))
            {
                graphics.Clear(Color.White);
            }
        }

        public Bitmap Thumbnail
        {
            get { return this.thumbnail; }
        }

        public string Author
        {
            get { return "Unknown author"; }
        }

        public string Title
        {
            get { return "Untitled"; }
        }
    }
}
