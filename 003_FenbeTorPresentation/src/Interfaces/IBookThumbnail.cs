using System.Drawing;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface representing single book in a library thumbnail view.
	/// </summary>
    public interface IBookThumbnail
    {
        /// <summary>
        /// The thumbnail properties are write-only and set by the library presenter.
        /// </summary>
        string Author 
        { 
            set; 
        }
        string Title
        {
            set;
        }
        Bitmap Thumbnail 
        { 
            set; 
        }
    }
}
