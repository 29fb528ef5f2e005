using System;
using Dalrifen.BookEngine;

namespace FenbeTor.Presentation
{
    /// <summary>
    /// Represents special exceptions thrown during startup.
    /// </summary>
    public class StartupException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartupException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="failure">The failure.</param>
        public StartupException(string message, Exception innerException, StartupFailure failure)
            : base(message, innerException)
        {
            // The failure kind lets callers react to a startup error without parsing the message.
            Failure = failure;
        }

        public StartupException(string message, StartupFailure failure)
            : this(message, null, failure)
        {
        }

        /// <summary>
        /// Gets or sets the failure.
        /// </summary>
        /// <value>
        /// The failure.
        /// </value>
        public StartupFailure Failure
        {
            get;
            private set;
        }
    }
}
