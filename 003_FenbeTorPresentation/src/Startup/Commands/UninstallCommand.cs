using System.IO;
using Dalrifen.BookEngine;

namespace FenbeTor.Presentation.Startup.Commands
{
    /// <summary>
    /// Represents uninstall command.
    /// </summary>
    internal class UninstallCommand : StartupCommand
    {
        private readonly string basePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="UninstallCommand"/> class.
        /// </summary>
        /// <param name="basePath">The base path.</param>
        public UninstallCommand(string basePath)
            : base(StartupAction.Uninstall, StartupCommandType.Uninstallation)
        {
            this.basePath = basePath;
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        public override void Execute()
        {
            // The library log's output file is cleared before the folder is deleted, so the log
            // does not keep a file open inside it.
            LibraryLog libraryLog = new LibraryLog();
            libraryLog.OutputFile = null;

            // Deletes the whole base folder recursively, including the library, the install
            // script, the user tokens and the config.
            Directory.Delete(this.basePath, true);
        }
    }
}
