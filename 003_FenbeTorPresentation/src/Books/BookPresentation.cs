/*
 * Wraps a library book for the UI and forwards display data to an implementation object chosen by
 * the book's concrete type. Assigning Book unhooks and deactivates the old implementation, builds
 * the new one, hooks its PropertiesChanged, activates it, carries over the thumbnail view and
 * raises PropertiesChanged. The cloud and removal flags are computed from CloudBookMetadata built
 * from the book description, each time they are read.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;
using IBookThumbnail = FenbeTor.Presentation.Interfaces.IBookThumbnail;

namespace FenbeTor.Presentation.Books
{
    public class BookPresentation
    {
        public event BookChangedHandler PropertiesChanged;

        public string ShownAuthor { get { return Impl.ShownAuthor; } }
        public string RealAuthor { get { return Impl.RealAuthor; } }

        public string ShownTitle { get { return Impl.ShownTitle; } }
        public string RealTitle { get { return Impl.RealTitle; } }

        public DateTime RealLastOpenDate { get { return Impl.RealLastOpenDate; } }
        public DateTime ShownLastOpenDate { get { return Impl.ShownLastOpenDate; } }
        public DateTime DateAdded { get { return Impl.DateAdded; } }

        public Bitmap Thumbnail { get { return Impl.Thumbnail; } }

        public string Path { get { return Impl.Path; } }
        public string RealPath { get { return Impl.RealPath; } }

        public BookState BookState { get { return this.Book.State; } }
        
        public bool IsCloudBook 
        { 
            get
            {
                // Counts as a cloud book only when it is stored remotely and its metadata is valid
                // and already uploaded.
                if (Book.Description.StorageType == BookStorageType.Remote)
                {
                    var metadata = new CloudBookMetadataClass();
                    metadata.Init(Book.Description);
                    if (metadata.IsValid && metadata.IsMetadataUploaded)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsDownloadable
        {
            get
            {
                if (IsCloudBook)
                {
                    // Downloadable only for cloud books in the NotReady or AddToCollection state.
                    if (BookState == BookState.NotReady || BookState == BookState.AddToCollection)
                    {
                        return BookState != BookState.Uploading;
                    }                
                }

                return false;
            }
        }

        public bool CanRemoveFromComputer
        {
            get
            {
                // The local copy may be removed only when the metadata is valid, names a book path
                // and reports the media as uploaded.
                if (Book.Description.StorageType == BookStorageType.Remote)
                {
                    CloudBookMetadata metadata = new CloudBookMetadataClass();
                    metadata.Init(Book.Description);
                    if (metadata.IsValid && !string.IsNullOrEmpty(metadata.BookPath) && metadata.IsMediaUploaded)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool CanDeleteFromLibrary
        {
            get
            {
                // Only books stored locally can be deleted from the library.
                if (Book.Description.StorageType == BookStorageType.Local)
                {
                    return true;
                }

                return false;
            }
        }

        internal BookPresentation(IApplication application)
        {
            this.application = application;
        }

        internal BookBase Book
        {
            get
            {
                if (Impl == null)
                {
                    return null;
                }

                return Impl.Book;
            }
            set
            {
                // The view is captured before the implementation is replaced, so the thumbnail
                // binding moves to the new one.
                var oldView = Impl != null ? Impl.View : null;
                if (Impl != null)
                {
                    Impl.Book.PropertiesChanged -= OnPropertiesChanged;
                    Impl.Deactivate();
                }

                // Cloud and ACSM books are tested first. Any other value is cast to LocalBook, and
                // that cast throws for a different type.
                if (value is CloudBook)
                {
                    Impl = new CloudBookPresentationImpl((CloudBook)value, application);
                }
                else if (value is ACSMBook)
                {
                    Impl = new ACSMBookPresentationImpl((ACSMBook)value, application);
                }
                else
                {
                    Impl = new LocalBookPresentationImpl((LocalBook)value, application);
                }

                // The handler is added to each new book; the old book's was taken off above.
                Impl.Book.PropertiesChanged += OnPropertiesChanged;

                if (Impl != null)
                {
                    Impl.Activate();
                }

                Impl.View = oldView;
                // Listeners are notified so the UI refreshes for the newly assigned book.
                RaisePropertiesChanged();
            }
        }

        public void Open()
        {
            Impl.Open();
        }

        public void ShowProperties()
        {
            Impl.ShowProperties();
        }

        internal void Close()
        {
            Impl.Close();
        }

        private void RaisePropertiesChanged()
        {
            if (PropertiesChanged != null)
            {
                // The sender passed on is this presentation, not the underlying book.
                PropertiesChanged(this);
            }
        }

        private void OnPropertiesChanged(BookBase book)
        {
            // Changes raised by the underlying book are forwarded as changes of this presentation.
            RaisePropertiesChanged();
        }

        internal IBookThumbnail View 
        { 
            get
            {
                return Impl != null ? Impl.View : null;
            }
            set
            {
                // With no implementation yet, the assigned view is discarded.
                if (Impl != null)
                {
                    Impl.View = value;
                }
            }
        }

        internal BookRendererPresentation Renderer
        {
            get
            {
                if (Impl != null)
                {
                    // Cloud and ACSM implementations return null here. A local one creates its
                    // renderer on first access.
                    return Impl.Renderer;
                }

                return null;
            }
        }

        internal BookPresentationImpl Impl { get; private set; }

        private readonly IApplication application;
    }
}
