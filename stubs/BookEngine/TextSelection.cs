// Stands in for the native book engine: the text selected in a renderer.
namespace Dalrifen.BookEngine
{
    /// <summary>
    /// A stretch of the book's text; a renderer keeps one and changes it as the user drags.
    /// </summary>
    internal sealed class TextSelection : Selection, IPageLocation
    {
        private readonly BookContent content;

        internal TextSelection(BookContent content)
        {
            this.content = content;
        }

        internal int Offset { get; private set; }
        internal int Length { get; private set; }

        internal int End
        {
            get { return Offset + Length; }
        }

        public bool IsEmpty
        {
            get { return Length == 0; }
        }

        public string Text
        {
            get { return this.content.TextAt(Offset, Length); }
        }

        public double PagePosition
        {
            get { return this.content.PageOf(Offset); }
        }

        /// <summary>
        /// Selects the text between two offsets, in either order; false when the selected text stays
        /// the same (every empty selection is the same).
        /// </summary>
        internal bool Set(int from, int to)
        {
            int offset = System.Math.Min(from, to);
            int length = System.Math.Abs(to - from);
            bool changed = length != Length || (length > 0 && offset != Offset);
            Offset = offset;
            Length = length;
            return changed;
        }
    }
}
