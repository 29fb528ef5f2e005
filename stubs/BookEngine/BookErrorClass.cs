// Stands in for the native book engine: the error of a book.
using System;
using System.Collections.Generic;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// An error code with its severity and parameters (for a file that could not be opened: its
    /// path).
    /// </summary>
    public class BookErrorClass : IBookError, BookError, IDisposable
    {
        private readonly IList<string> parameters;

        internal BookErrorClass(Errors code, ErrorSeverity severity, params string[] parameters)
        {
            Code = code;
            ErrorSeverity = severity;
            this.parameters = parameters;
        }

        public Errors Code { get; private set; }

        public ErrorSeverity ErrorSeverity { get; private set; }

        public uint getParametersCount()
        {
            return (uint)this.parameters.Count;
        }

        public string getParameterItem(uint index)
        {
            return this.parameters[(int)index];
        }

        public void Dispose()
        {
        }
    }
}
