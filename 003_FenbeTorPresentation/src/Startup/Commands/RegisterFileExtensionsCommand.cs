using FenbeTor.Presentation.Associations;

namespace FenbeTor.Presentation.Startup.Commands
{
    /// <summary>
    /// Represents command that is intended to register new file extensions in system.
    /// </summary>
    internal class RegisterFileExtensionsCommand : StartupCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterFileExtensionsCommand"/> class.
        /// </summary>
        public RegisterFileExtensionsCommand()
            : base(StartupAction.RegisterFileExtensions, StartupCommandType.Installation)
        {
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        public override void Execute()
        {
            // Every type in FileTypesToRegister is registered, one association at a time.
            foreach (string fileType in FileAssociation.FileTypesToRegister)
            {
                FileAssociation assoc = new FileAssociation(fileType);
                assoc.Register();
            }
        }
    }
}
