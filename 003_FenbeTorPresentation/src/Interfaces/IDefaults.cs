using System.Drawing;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface for getting default view parameters. 
	/// </summary>
    public interface IDefaults
    {
        /// <summary>
        /// Thumbnail.
        /// </summary>
        Bitmap Thumbnail { get; }
        /// <summary>
        /// Author.
        /// </summary>
        string Author { get; }
        /// <summary>
        /// Title.
        /// </summary>
        string Title { get; }
    }
}
