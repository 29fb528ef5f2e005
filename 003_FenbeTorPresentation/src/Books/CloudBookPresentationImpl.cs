/*
 * Presents a book stored only in the cloud, which has no renderer. Open makes sure the application
 * is activated and then opens through the base class. Close closes the cloud book. Load results
 * and book events are not handled, and errors are shown as a book error dialog.
 */
using FenbeTor.Logic;
using FenbeTor.Presentation.Interfaces;
using BookError = FenbeTor.Logic.BookError;
using Dalrifen.BookEngine;

namespace FenbeTor.Presentation.Books
{
    internal class CloudBookPresentationImpl : BookPresentationImpl
    {
        private readonly CloudBook cloudBook;
        private readonly IApplication application;

        internal CloudBookPresentationImpl(CloudBook cloudBook, IApplication application)
            : base(cloudBook, application)
        {
            this.cloudBook = cloudBook;
            this.application = application;
        }

        internal override BookRendererPresentation Renderer
        {
            // The book is never rendered through this presentation.
            get { return null; }
        }

        internal override void Open()
        {
            ActivateAndOpen();
        }

        internal override void Close()
        {
            cloudBook.Close();
        }

        protected override void OnLoad(BookBase book, BookLoadState state)
        {
        }

        protected override void Subscribe(BookBase book)
        {
        }

        protected override void Unsubscribe(BookBase book)
        {
        }

        protected override void OnBookError(BookBase book, BookError error)
        {
            application.View.Dialogs.EngineErrorDialog(EngineDialogTitles.BookError, book.Error.Code);
        }

        private void ActivateAndOpen()
        {
            // The book is opened only if activation succeeds. Otherwise the request is dropped
            // with no message.
            if (!application.Activation.IsActivated)
            {
                application.Activation.TryActivate();
            }

            if (application.Activation.IsActivated)
            {
                OpenBook();
            }
        }
    }
}
