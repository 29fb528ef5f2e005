/*
 * Severity levels that rise with their value, from Silence (-1) to FatalError (3).
 */
namespace Dalrifen.BookEngine {
    public enum ErrorSeverity {
        Silence = -1, Message = 0, Warning = 1, Error = 2, FatalError = 3, 
    }
}
