/*
 * Immutable record of an error code, its severity and a list of string parameters. It is built in
 * one of three ways: as the empty no-error default, from a space-separated string, or from the
 * engine's own error object.
 */
using Dalrifen.BookEngine;
using System;
using System.Collections.Generic;

namespace FenbeTor.Logic
{
    public class BookError
    {
        private readonly Errors code;
        private readonly ErrorSeverity severity;
        private readonly List<string> parameters = new List<String>();

        public BookError()
        {
            code = Errors.NO_ERRORS;
            severity = ErrorSeverity.Warning;
        }

        public BookError(Errors code, ErrorSeverity errorSeverity, string errorParams)
        {
            this.code = code;
            this.severity = errorSeverity;
            // Splits on single spaces: "a b" gives two parameters, an empty string gives one empty
            // parameter, and a null string throws.
            string[] parameters = errorParams.Split(new char[] { ' ' });
            foreach (string item in parameters)
                this.parameters.Add(item);
        }

        public BookError(Dalrifen.BookEngine.BookError err)
        {
            code = err.Code;
            severity = err.ErrorSeverity;
            for (UInt32 i = 0; i < err.getParametersCount(); i++)
                parameters.Add(err.getParameterItem(i));
        }

        public Errors Code 
        { 
            get 
            {
                return code;
            } 
        }

        public ErrorSeverity Severity 
        { 
            get 
            {
                return severity;
            } 
        }

        public IList<string> Parameters 
        { 
            get 
            {
                // Returns a read-only wrapper, so callers cannot change the list through it.
                return parameters.AsReadOnly();
            } 
        }
    }
}
