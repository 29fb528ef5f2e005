/*
 * Declares a callback type that receives a single BookPresentation.
 */
using Dalrifen.BookEngine;
using FenbeTor.Logic;

namespace FenbeTor.Presentation.Books
{
    public delegate void BookChangedHandler(BookPresentation book);
}
