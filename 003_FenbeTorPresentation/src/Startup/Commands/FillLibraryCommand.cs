using System;
using System.IO;

namespace FenbeTor.Presentation.Startup.Commands
{
    /// <summary>
    /// Represents command that is intended to fill library with books.
    /// </summary>
    internal class FillLibraryCommand : StartupCommand
    {
        private readonly string defaultLibraryPath;
        private readonly string userLibraryPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="FillLibraryCommand"/> class.
        /// </summary>
        /// <param name="defaultLibraryPath">The default library path.</param>
        /// <param name="userLibraryPath">The user library path.</param>
        public FillLibraryCommand(string defaultLibraryPath, string userLibraryPath)
            : base(StartupAction.FillLibrary, StartupCommandType.Installation)
        {
            this.defaultLibraryPath = defaultLibraryPath;
            this.userLibraryPath = userLibraryPath;
        }

        /// <summary>
        /// Occurs when specified books was just added to library.
        /// </summary>
        public event EventHandler<BookEventArgs> BookAdded;

        /// <summary>
        /// Executes this command.
        /// </summary>
        public override void Execute()
        {
            // Only the top level of the default library is copied; subfolders are ignored.
            string[] bookPaths = Directory.GetFiles(this.defaultLibraryPath);
            foreach (string bookPath in bookPaths)
            {
                string fileName = Path.GetFileName(bookPath);
                string newBookPath = Path.Combine(this.userLibraryPath, fileName);
                // A file that already exists in the user library is overwritten.
                File.Copy(bookPath, newBookPath, true);

                RaiseBookAdded(newBookPath);
            }
        }

        private void RaiseBookAdded(string bookPath)
        {
            if (this.BookAdded != null)
            {
                // These books are added to the library but are not opened.
                this.BookAdded(this, new BookEventArgs(bookPath, false));
            }
        }
    }
}
