// Stands in for the native book engine: an entry of a book's table of contents.
using System.Collections.Generic;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Goes to the start of its section (a PDF page, an EPUB document). It is also an INavigatable,
    /// which the native node answers to through QueryInterface.
    /// </summary>
    public class TOCNodeClass : ITOCNode, TOCNode, INavigatable, IPageLocation
    {
        private readonly BookContent content;
        private readonly IList<TOCNodeClass> children;

        internal TOCNodeClass(BookContent content, string title, int section, IList<TOCNodeClass> children)
        {
            this.content = content;
            Title = title ?? string.Empty;
            Section = section;
            this.children = children;
        }

        public string Title { get; private set; }

        public int ChildCount
        {
            get { return this.children.Count; }
        }

        public TOCNode GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>
        /// The section the node opens, counted from 0.
        /// </summary>
        internal int Section { get; private set; }

        double IPageLocation.PagePosition
        {
            get { return this.content.PageOf(this.content.SectionStart(Section)); }
        }
    }
}
