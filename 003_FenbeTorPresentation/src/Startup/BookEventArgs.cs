using System;

namespace FenbeTor.Presentation.Startup
{
    /// <summary>
    /// Event arguments for events that fires during book management.
    /// </summary>
    internal class BookEventArgs : EventArgs
    {
        private readonly string bookPath;
        private readonly bool shouldOpen;

        /// <summary>
        /// Initializes a new instance of the <see cref="BookEventArgs" /> class.
        /// </summary>
        /// <param name="bookPath">The book path.</param>
        public BookEventArgs(string bookPath, bool shouldOpen = true)
        {
            this.bookPath = bookPath;
            this.shouldOpen = shouldOpen;
        }

        /// <summary>
        /// Gets the book path.
        /// </summary>
        /// <value>
        /// The book path.
        /// </value>
        public string BookPath
        {
            get { return this.bookPath; }
        }

        public bool ShouldOpen
        {
            get { return this.shouldOpen; }
        }
    }
}
