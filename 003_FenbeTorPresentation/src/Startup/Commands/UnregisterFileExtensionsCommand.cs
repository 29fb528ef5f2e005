using System.Linq;
using FenbeTor.Presentation.Associations;

namespace FenbeTor.Presentation.Startup.Commands
{
    /// <summary>
    /// Represents command that is intended to unregister file extensions from system.
    /// </summary>
    internal class UnregisterFileExtensionsCommand : StartupCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterFileExtensionsCommand"/> class.
        /// </summary>
        public UnregisterFileExtensionsCommand()
            : base(StartupAction.UnregisterFileExtensions, StartupCommandType.Uninstallation)
        {
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        public override void Execute()
        {
            // Every supported type is unregistered, not only the ones that were registered, and
            // the program entry is removed after them.
            foreach (string fileType in FileAssociation.SupportedFileTypes)
            {
                FileAssociation assoc = new FileAssociation(fileType);
                assoc.Unregister();
            }

            FileAssociation assocCommon = new FileAssociation();
            assocCommon.UnregisterProgram();
        }
    }
}
