using System;
using Dalrifen.BookEngine;

namespace FenbeTor.Logic
{
    /// <summary>
    /// BookEngine log.
    /// </summary>
    public class Logger
    {
        private const string LINE_WITH_SENDER_FORMAT = "[{0}] {1}";
        static LibraryLog logger;
        static MessageSeverity? cachedMaxSeverity;
        /// <summary>
        /// Initializes the BookEngine for logging
        /// </summary>
        /// <param name="maxSeverity">Max severity.</param>
        /// <param name="logFile">Log file.</param>
        /// <returns>true if initialization is successful</returns>

        public static bool Init(MessageSeverity? maxSeverity, string logFile)
        {
            if (String.IsNullOrEmpty(logFile))
                return false;

            // The LibraryLog is created only once and reused, so calling Init again just redirects
            // the output file and severity.
            if (logger == null)
                logger = new LibraryLogClass();
            logger.OutputFile = logFile;

            // A re-Init without a severity clears the cache, so the sender overloads then log
            // every level, while the LibraryLog keeps the MaxSeverity it had before.
            cachedMaxSeverity = null;
            if (maxSeverity.HasValue)
            {
                logger.MaxSeverity = maxSeverity.Value;
                cachedMaxSeverity = maxSeverity;
            }

            return true;
        }

        /// <summary>
        /// Initializes the BookEngine for logging
        /// </summary>
        /// <param name="maxSeverity">Max severity.</param>
        /// <param name="logFile">Log file.</param>
        /// <returns>true if initialization is successful</returns>

        public static bool Init(string maxSeverity, string logFile)
        {
            // An unrecognised name makes TryParse return null, which leaves severity filtering off
            // rather than failing Init.
            return Init(TryParse(maxSeverity), logFile);
        }

        /// <summary>
        /// Logs the specified line.
        /// </summary>
        /// <param name="severity">Message severity.</param>
        /// <param name="line">String to log.</param>
        public static void Log(MessageSeverity severity, string line)
        {
            if (String.IsNullOrEmpty(line))
                return;

            // Messages before a successful Init are dropped silently.
            if (logger == null)
                return;
            logger.Write(line, severity);

        }

        /// <summary>
        /// Logs an informational message (low-priority).
        /// </summary>
        /// <param name="line">String to log.</param>
        public static void LogInfo(string line)
        {
            Log(MessageSeverity.InfoMessage, line);
        }

        /// <summary>
        /// Logs an informational message with sender (low-priority).
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="line">String to log.</param>
        public static void LogInfo(object sender, string line)
        {
            // A null sender drops the message instead of formatting it without a prefix.
            if (sender == null)
                return;

            // This check comes before String.Format, so filtered messages cost no formatting work;
            // Log itself never filters by cachedMaxSeverity.
            if (!IsSeverityValid(MessageSeverity.InfoMessage))
                return;
            Log(MessageSeverity.InfoMessage, String.Format(LINE_WITH_SENDER_FORMAT, sender, line));
        }
        /// <summary>
        /// Logs an informational message with sender (low-priority).
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="line">Format String to log.</param>
        /// <param name="list">substitution list - param name array</param>
		public static void LogInfo (object sender, string line, params object[] list)
        {
            if (!IsSeverityValid(MessageSeverity.InfoMessage))
                return;
            // A null format string or a mismatched argument list throws out of this call.
            LogInfo(sender, String.Format(line, list));
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="line">String to log.</param>
        public static void LogWarn(string line)
        {
            Log(MessageSeverity.WarningMessage, line);
        }

        /// <summary>
        /// Logs a warning message with sender.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="line">String to log.</param>
        public static void LogWarn(object sender, string line)
        {
            if (sender == null)
                return;

            if (!IsSeverityValid(MessageSeverity.WarningMessage))
                return;
            Log(MessageSeverity.WarningMessage, String.Format(LINE_WITH_SENDER_FORMAT, sender, line));
        }

        /// <summary>
        /// Logs a warning message with sender.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="line">Format String to log.</param>
        /// <param name="list">substitution list - param name array</param>
		public static void LogWarn (object sender, string line, params object[] list)
        {
            if (!IsSeverityValid(MessageSeverity.WarningMessage))
                return;
            LogWarn(sender, String.Format(line, list));
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="line">String to log.</param>
        public static void LogError(string line)
        {
            Log(MessageSeverity.ErrorMessage, line);
        }

        /// <summary>
        /// Logs an error message with sender.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="line">String to log.</param>
        public static void LogError(object sender, string line)
        {
            if (sender == null)
                return;

            if (!IsSeverityValid(MessageSeverity.ErrorMessage))
                return;
            Log(MessageSeverity.ErrorMessage, String.Format(LINE_WITH_SENDER_FORMAT, sender, line));
        }

        /// <summary>
        /// Logs an error message with sender.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="line">Format String to log.</param>
        /// <param name="list">Format arguments list</param>
		public static void LogError (object sender, string line, params object[] list)
        {
            if (!IsSeverityValid(MessageSeverity.ErrorMessage))
                return;
            LogError(sender, String.Format(line, list));
        }

        /// <summary>
        /// Try convert string to MessageSeverity enum
        /// </summary>
        /// <param name="value">String to convert.</param>
        private static MessageSeverity? TryParse(string value)
        {
            try
            {
               // A null value throws ArgumentNullException, which derives from ArgumentException
               // and so also yields null. Matching is case-sensitive, and numeric strings parse
               // even outside the defined members.
               return (MessageSeverity)Enum.Parse(typeof(MessageSeverity), value); 
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Determine does specified BookEngine message severity valid for logging.
        /// </summary>
        /// <param name="severity">Message severity value.</param>
        private static bool IsSeverityValid(MessageSeverity severity)
        {
            // Smaller enum values pass, so the ordering of MessageSeverity members decides the
            // filter; for example, with a maximum of WarningMessage, ErrorMessage passes only if its
            // value is lower.
            if (logger == null)
                return false;
            else if (cachedMaxSeverity == null)
                return true;
            else if (severity <= cachedMaxSeverity)
                return true;
            return false;
        }
    }
}
