/*
 * Gives every book type its shared plumbing: storage for load, thumbnail, property and error event
 * subscriptions, a guarded State property, and helpers that move thumbnails between GDI bitmap
 * handles and the description's thumbnail store. Subclasses supply the description, the error and
 * the load behaviour, and call the protected Raise methods. State changes pass through
 * IsStateChangeValid, which subclasses override to forbid transitions.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Dalrifen.BookEngine;

namespace FenbeTor.Logic
{
    public abstract class BookBase
    {
        private DelBookLoadReport m_BookLoadHandler;
        private BookChangedHandler m_thumbnailChangedHandler;
        private BookChangedHandler m_propertiesChangedHandler;
        private BookErrorHandler m_bookErrorHandler;
        private BookState state;

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap creates in SetThumbnail.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr @object);

        public abstract BookDescription Description { get; }
        public abstract BookError Error { get; }
        public abstract bool IsOpened { get; }
        public bool HasErrors
        {
            get
            {
                BookError err = Error;
                // Only a non-warning error with a real code counts. The default BookError
                // (NO_ERRORS, Warning) gives false, and so does any Warning whatever its code.
                return (err.Severity != ErrorSeverity.Warning &&
                        err.Code != Errors.NO_ERRORS);
            }
        }

        public BookState State
        {
            get
            {
                return state;
            }

            protected set
            {
                // Setting the same state again does nothing, and a transition the override rejects
                // is dropped silently. PropertiesChanged fires only when the state really changes.
                if (state == value)
                    return;
                if (IsStateChangeValid(state, value))
                {
                    state = value;
                    RaisePropertiesChanged();
                }
            }
        }

        public event DelBookLoadReport LoadReport
        {
            add { m_BookLoadHandler += value; }
            remove { m_BookLoadHandler -= value; }
        }

        public event BookChangedHandler ThumbnailChanged
        {
            add { m_thumbnailChangedHandler += value; }
            remove { m_thumbnailChangedHandler -= value; }
        }

        public event BookChangedHandler PropertiesChanged
        {
            add { m_propertiesChangedHandler += value; }
            remove { m_propertiesChangedHandler -= value; }
        }

        public event BookErrorHandler ErrorReport
        {
            add { m_bookErrorHandler += value; }
            remove { m_bookErrorHandler -= value; }
        }

        public Bitmap LoadRealThumbnail()
        {
            // Close runs in the finally block even if converting the handle throws. A zero handle
            // means no thumbnail is stored and yields null.
            IntPtr thumbPtr = Description.Thumbnail.Load();
            try
            {
                return (thumbPtr != IntPtr.Zero) ? Image.FromHbitmap(thumbPtr) : null;
            }
            finally
            {
                Description.Thumbnail.Close();
            }
        }

        public bool RemoveThumbnail()
        {
            return Description.Thumbnail.Remove();
        }

        public bool SetThumbnail(Bitmap thumbnailBitmap)
        {
            // GetHbitmap allocates a new GDI object on each call, and DeleteObject releases it
            // after the description has taken the image.
            IntPtr hBitmap = thumbnailBitmap.GetHbitmap();
            try
            {
                return Description.Thumbnail.Set(hBitmap);
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        public bool GenerateThumbnail(Book book)
        {
            // Generation is attempted only when no thumbnail exists; otherwise the method returns
            // false without touching the store.
            return (!Description.Thumbnail.IsExist && Description.Thumbnail.Generate(book));
        }

        #region Endable members
        public abstract void Load();
        public abstract void Close();
        #endregion

        #region Raise events handlers
        protected void RaiseThumbnailChanged()
        {
            if (m_thumbnailChangedHandler != null)
                m_thumbnailChangedHandler(this);
        }

        protected void RaisePropertiesChanged()
        {
            if (m_propertiesChangedHandler != null)
                m_propertiesChangedHandler(this);
        }

        protected void RaiseLoadReport(BookLoadState state)
        {
            if (m_BookLoadHandler != null)
                m_BookLoadHandler(this, state);
        }

        protected void RaiseErrorReport()
        {
            // The handler is copied to a local first. Nothing is raised unless HasErrors is true,
            // so warnings never reach ErrorReport subscribers.
            BookErrorHandler errorHandler = m_bookErrorHandler;
            if (HasErrors && errorHandler != null)
                errorHandler(this, Error);
        }
        #endregion

        protected virtual bool IsStateChangeValid(BookState oldState, BookState newState)
        {
            return true;
        }
    }
}
