/*
 * Represents a book stored in the engine library and identified by its description. Loading asks
 * the engine book to open from that description. Property changes on the description are forwarded
 * through the LocalBook handler. A successful load triggers thumbnail generation before the load
 * report is passed on.
 */
using Dalrifen.BookEngine;
using System;

namespace FenbeTor.Logic
{
    /// <summary>
    /// Book that is inside of library 
    /// </summary>
    public partial class LibraryBook : LocalBook
    {
        private readonly BookDescription description;

        internal LibraryBook(BookDescription description)
        {
            this.description = description;
            ((_IBookDescriptionEvents_Event)description).OnPropertiesChange += OnPropertiesChange;
        }

        internal LibraryBook(BookDescription description, Dalrifen.BookEngine.Book internalBook)
            : this(description)
        {
            // The BookInternal setter records a succeeded load only for an opened engine book, so
            // an unopened one is rejected before it is assigned or subscribed.
            if(!internalBook.Opened)
                throw new InvalidOperationException("Book must be opened.");

            BookInternal = internalBook;
        }
        
        public override BookDescription Description { get { return this.description; } }

        protected override void CustomLoad()
        {
            BookInternal.OpenFromLibrary(this.description);
        }

        /// <summary>
        /// Returns LoadReport property to all subscribers. 
        /// Overridden to generate thumbnail when loading is complete
        /// </summary>
        protected override void OnLoadReport(Dalrifen.BookEngine.Book book, BookLoadState state)
        {
            // A thumbnail change is raised only when GenerateThumbnail returns true, and before
            // subscribers receive the load report.
            if (state == BookLoadState.Succeeded && GenerateThumbnail(book))
                RaiseThumbnailChanged();

            base.OnLoadReport(book, state);
        }
    }
}
