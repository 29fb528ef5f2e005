using FenbeTor.Presentation;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface representing a node of TOC tree.
	/// </summary>
    public interface ITOCNode
    {
        /// <summary>
        /// Insert a TOC tree node.
        /// </summary>
        /// <param name="nodePresentation">Presentation of the node,</param>
		void AddChild( TOCNodePresentation nodePresentation );
    }

    /// <summary>
    /// Interface representing TOC view.
    /// </summary>
    public interface ITOCView
    {
        /// <summary>
        /// Generate a new TOC tree.
        /// </summary>
        /// <param name="rootPresentation">New root presentation.</param>
        void Reset( TOCNodePresentation rootPresentation );
    }
}
