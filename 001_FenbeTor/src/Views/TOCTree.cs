using System.Windows.Controls;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Views
{
    /// <summary>
    /// The table of contents of the opened book. Nodes are filled when they are first expanded.
    /// </summary>
    public class TOCTree : TreeView, ITOCView
    {
        public void Reset(TOCNodePresentation rootPresentation)
        {
            this.Items.Clear();
            new TOCNode(this.Items, rootPresentation);
        }
    }
}
