/*
 * Abstract base that turns a BookBase description into display values for thumbnails, lists and
 * the properties dialog, and relays book events to a thumbnail view. Activate attaches the
 * LoadReport and ThumbnailChanged handlers and then calls the subclass Subscribe, and Deactivate
 * detaches the same pair, so the two calls should be balanced. Subclasses supply the renderer,
 * opening, closing, load and error handling; OpenBook starts loading. Shown properties adapt
 * values for display with a fallback title, hidden future dates and readable paths. Real ones
 * return the stored values, with only author and title cleaned of surrounding line breaks and
 * whitespace.
 */
using System;
using System.Drawing;
using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;
using Library = FenbeTor.Logic.Library;
using IBookThumbnail = FenbeTor.Presentation.Interfaces.IBookThumbnail;
using BookError = FenbeTor.Logic.BookError;

namespace FenbeTor.Presentation.Books
{
    internal abstract class BookPresentationImpl
    {
        private readonly BookBase book;
        private readonly IApplication application;
        private IBookThumbnail bookThumbnailView;

        internal BookPresentationImpl(BookBase book, IApplication application)
        {
            this.book = book;
            this.application = application;
        }

        public string ShownAuthor
        {
            get
            {
                return string.IsNullOrEmpty(book.Description.Author)
                           ? string.Empty
                           : CleanProperty(book.Description.Author);
            }
        }

        public string RealAuthor
        {
            get { return CleanProperty(book.Description.Author); }
        }

        public string ShownTitle
        {
            get
            {
                string title;
                if (!string.IsNullOrEmpty(book.Description.Title))
                {
                    title = CleanProperty(book.Description.Title);
                }
                else
                {
                    var uri = new Uri(book.Description.Url);
                    var lastSegment = uri.Segments[uri.Segments.Length - 1];
                    title = Uri.UnescapeDataString(lastSegment);
                }
                return title;
            }
        }

        public string RealTitle
        {
            get { return CleanProperty(book.Description.Title); }
        }

        public DateTime RealLastOpenDate
        {
            get { return book.Description.LastOpenDate; }
        }

        public DateTime ShownLastOpenDate
        {
            // A last-open date later than now is treated as unset and shown as DateTime.MinValue;
            // ShowProperties uses null for the same case.
            get { return book.Description.LastOpenDate > DateTime.Now ? DateTime.MinValue : book.Description.LastOpenDate; }
        }

        public DateTime DateAdded
        {
            get { return book.Description.AdditionDate; }
        }

        public string Path
        {
            get
            {
                var path = book.Description.Url;
                // For remote books the path comes from cloud metadata built from the description.
                // Invalid metadata or an empty path gives an empty string, and FormPrettyUrl
                // returns that unchanged because Uri rejects it.
                if (book.Description.StorageType == BookStorageType.Remote)
                {
                    var cloudData = new CloudBookMetadataClass();
                    cloudData.Init(book.Description);
                    if (cloudData.IsValid && !string.IsNullOrEmpty(cloudData.BookPath))
                    {
                        path = cloudData.BookPath;
                    }
                    else
                    {
                        path = string.Empty;
                    }
                }

                return FormPrettyUrl(path);
            }
        }

        public string RealPath
        {
            get { return book.Description.Url; }
        }

        public Bitmap Thumbnail
        {
            // Falls back to the application's default image when the book has no thumbnail of its
            // own.
            get { return book.LoadRealThumbnail() ?? application.Defaults.Thumbnail; }
        }

        internal BookBase Book
        {
            get { return book; }
        }

        internal IBookThumbnail View
        {
            get { return bookThumbnailView; }

            set
            {
                // Assigning a view fills it at once; later updates come from ThumbnailChanged.
                bookThumbnailView = value;
                UpdateThumbnail();
            }
        }

        internal abstract BookRendererPresentation Renderer { get; }

        internal void ShowProperties()
        {
            var dialog = application.View.Dialogs.GetBookPropertiesDialog();
            var description = book.Description;
            dialog.Title = ShownTitle;
            dialog.Author = ShownAuthor;
            dialog.Format = FormFormatString(description);
            dialog.Description = description.Description;
            dialog.Publisher = description.Publisher;
            dialog.CreationDate = description.CreationDate;
            dialog.Language = description.Language;
            dialog.Url = Path;
            // Future last-open dates show as no date, matching ShownLastOpenDate.
            if (description.LastOpenDate > DateTime.Now)
            {
                dialog.LastReadDate = null;
            }
            else
            {
                dialog.LastReadDate = description.LastOpenDate;
            }
            dialog.ShowDialog();
        }

        internal void Activate()
        {
            SubscribeBook(book);
        }

        internal void Deactivate()
        {
            UnsubscribeBook(book);
        }

        internal abstract void Open();

        internal abstract void Close();

        protected void OpenBook()
        {
            book.Load();
        }

        protected string CleanProperty(string property)
        {
            // Line breaks are trimmed from the ends first, then whitespace; a missing property is
            // empty.
            return (property ?? string.Empty).Trim(Environment.NewLine.ToCharArray()).Trim();
        }

        protected abstract void OnLoad(BookBase book, BookLoadState state);

        protected abstract void Subscribe(BookBase book);

        protected abstract void Unsubscribe(BookBase book);

        protected abstract void OnBookError(BookBase sender, BookError error);

        private string FormFormatString(BookDescription description)
        {
            switch (description.Type)
            {
                case BookTypes.Pdf:
                    return "PDF";
                case BookTypes.Epub:
                    return "ePub";
                default:
                    // Any other type is labelled ACSM when Library recognises the URL as one,
                    // otherwise left blank.
                    return ((Library.IsAcsmFile(description.Url)) ? "ACSM" : string.Empty);
            }
        }

        private string FormPrettyUrl(string url)
        {
            string prettyUrl;
            try
            {
                var uri = new Uri(url);
                prettyUrl = uri.IsFile ? uri.LocalPath : url;
            }
            catch (UriFormatException)
            {
                prettyUrl = url;
            }
            return prettyUrl;
        }

        private void SubscribeBook(BookBase book)
        {
            book.LoadReport += OnLoad;
            book.ThumbnailChanged += OnThumbnailChanged;
            // Base handlers are attached before the subclass's, and UnsubscribeBook removes them
            // in the same pairing.
            Subscribe(book);
        }

        private void OnThumbnailChanged(BookBase book)
        {
            UpdateThumbnail();
        }

        private void UnsubscribeBook(BookBase book)
        {
            book.LoadReport -= OnLoad;
            book.ThumbnailChanged -= OnThumbnailChanged;
            Unsubscribe(book);
        }

        private void UpdateThumbnail()
        {
            // Updates are skipped while no view is attached.
            if (bookThumbnailView != null && application != null)
            {
                bookThumbnailView.Author = ShownAuthor;
                bookThumbnailView.Title = ShownTitle;
                bookThumbnailView.Thumbnail = Thumbnail;
            }
        }
    }
}
