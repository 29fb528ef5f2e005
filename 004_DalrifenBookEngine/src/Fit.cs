/*
 * Page-fit modes valued 0 to 4; default(Fit) is NoFit.
 */
namespace Dalrifen.BookEngine {
    public enum Fit {
        NoFit = 0, Width = 1, page = 2, TwoPages = 3, Reflow = 4, 
    }
}
