using System;

namespace FenbeTor.Presentation.Startup.Commands
{
    /// <summary>
    /// Represents command that is intended to open specified book.
    /// </summary>
    internal class OpenBookCommand : StartupCommand
    {
        private readonly string bookPath;

        /// <summary>
        /// Initializes an instance of the <see cref="OpenBookCommand"/> class.
        /// </summary>
        /// <param name="bookPath">The book path.</param>
        public OpenBookCommand(string bookPath)
            : base(StartupAction.OpenBook, StartupCommandType.OrdinalUsing)
        {
            this.bookPath = bookPath;
        }

        /// <summary>
        /// Occurs when book was just added to library.
        /// </summary>
        public event EventHandler<BookEventArgs> BookAdded;

        /// <summary>
        /// Occurs when book was opened.
        /// </summary>
        public event EventHandler<BookEventArgs> BookOpened;

        /// <summary>
        /// Executes this command.
        /// </summary>
        public override void Execute()
        {
            // The book is always added to the library before it is reported as opened.
            RaiseBookAdded();
            RaiseBookOpened();
        }

        private void RaiseBookAdded()
        {
            if (this.BookAdded != null)
            {
                // Every added book is announced, so a caller that records only the last opened
                // path opens just one book.
                this.BookAdded(this, new BookEventArgs(bookPath));
            }
        }

        private void RaiseBookOpened()
        {
            if (this.BookOpened != null)
            {
                this.BookOpened(this, new BookEventArgs(bookPath));
            }
        }
    }
}
