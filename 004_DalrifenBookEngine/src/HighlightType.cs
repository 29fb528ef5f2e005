/*
 * Highlight kinds valued 1 to 5, so default(HighlightType), which is zero, names none of them.
 */
namespace Dalrifen.BookEngine {
    public enum HighlightType {
        CurrentSelection = 1, Active = 2, Annotation = 3, Search = 4, SearchActive = 5, 
    }
}
