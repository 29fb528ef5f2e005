using System;

namespace FenbeTor.Presentation.Startup.Commands
{
    /// <summary>
    /// Represents base abstract class for all startup commands.
    /// </summary>
    internal abstract class StartupCommand
    {
        private readonly StartupAction action;
        private readonly StartupCommandType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupCommand"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        protected StartupCommand(StartupAction action, StartupCommandType type)
        {
            this.action = action;
            this.type = type;
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public StartupAction Action
        {
            get { return this.action; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public StartupCommandType Type
        {
            get { return this.type; }
        }
    }
}
