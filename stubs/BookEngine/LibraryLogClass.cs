// Stands in for the native book engine: its log.
using System;
using System.IO;
using System.Text;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Every instance writes to the one shared log (EngineState).
    /// </summary>
    public class LibraryLogClass : ILibraryLog, LibraryLog
    {
        /// <summary>
        /// Opens the file, creating it or appending to it; null closes the log.
        /// </summary>
        public string OutputFile
        {
            set
            {
                lock (EngineState.LogLock)
                {
                    if (EngineState.LogWriter != null)
                    {
                        EngineState.LogWriter.Dispose();
                        EngineState.LogWriter = null;
                    }
                    if (value != null)
                    {
                        var stream = new FileStream(value, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                        EngineState.LogWriter = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                    }
                }
            }
        }

        /// <summary>
        /// Messages of this severity and the more severe ones (lower values) are written.
        /// </summary>
        public MessageSeverity MaxSeverity
        {
            set
            {
                lock (EngineState.LogLock)
                {
                    EngineState.LogMaxSeverity = value;
                }
            }
        }

        /// <summary>
        /// Appends one line when a file is open and the severity passes the filter.
        /// </summary>
        public void Write(string Text, MessageSeverity severity)
        {
            lock (EngineState.LogLock)
            {
                if (EngineState.LogWriter == null || severity == MessageSeverity.NoMessage || severity > EngineState.LogMaxSeverity)
                    return;
                EngineState.LogWriter.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, severity, Text);
            }
        }
    }
}
