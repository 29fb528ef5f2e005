/*
 * Backs the reader's context menu. IsOpen carries change notification for the view, while
 * Selection and Highlight are set by other code before the menu is used and are not announced to
 * bindings. The add, edit and delete commands forward to the bookmark presenter and are enabled
 * only while the matching Selection or Highlight is non-null. The color command round-trips the
 * reader presenter's highlight color through a picker dialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Input;
using Dalrifen.BookEngine;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.ViewModels
{
    internal sealed class ContextMenuViewModel : INotifyPropertyChanged
    {
        public ContextMenuViewModel(BookmarkListPresenter presenter, BookReaderPresenter readerPresenter, IDialogs dialogs)
        {
            this.presenter = presenter;
            this.readerPresenter = readerPresenter;
            this.dialogs = dialogs;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets whether the context menu is open.
        /// </summary>
        public bool IsOpen
        {
            get => isOpen;
            // Raises PropertyChanged on every assignment, including when the value is unchanged.
            set
            {
                isOpen = value;
                this.RaisePropertyChanged("IsOpen");
            }
        }

        /// <summary>
        /// Gets the command to add a highlight.
        /// </summary>
        public ICommand AddHighlightCommand
        {
            get
            {
                // Each command getter builds its RelayCommand on first access and returns that
                // same instance afterwards, so every binding shares one command.
                if (addHighlightCommand == null)
                {
                    // The CanExecute check only tests that Selection is set; the selection itself
                    // is not passed to AddHighlight.
                    addHighlightCommand = new RelayCommand(
                        a => presenter.AddHighlight(),
                        a => Selection != null);
                }

                return addHighlightCommand;
            }
        }

        /// <summary>
        /// Gets the command to edit a highlight.
        /// </summary>
        public ICommand EditHighlightCommand
        {
            get
            {
                if (editHighlightCommand == null)
                {
                    // Highlight is read when the command runs, not when it is created, so
                    // assigning a new Highlight later changes which bookmark is edited.
                    editHighlightCommand = new RelayCommand(a => presenter.EditBookmark(Highlight), a => Highlight != null);
                }

                return editHighlightCommand;
            }
        }

        /// <summary>
        /// Gets the command to delete a highlight.
        /// </summary>
        public ICommand DeleteHighlightCommand
        {
            get
            {
                if (deleteHighlightCommand == null)
                {
                    // Like edit, deletes whatever Highlight holds at execution time; disabled
                    // while it is null.
                    deleteHighlightCommand = new RelayCommand(a => presenter.DeleteBookmark(Highlight), a => Highlight != null);
                }

                return deleteHighlightCommand;
            }
        }

        /// <summary>
        /// Gets the command to edit the current highlight color.
        /// </summary>
        public ICommand ChangeHighlightColorCommand
        {
            get
            {
                if (changeHighlightColorCommand == null)
                {
                    changeHighlightColorCommand = new RelayCommand(
                        a =>
                        {
                            // The current color is passed to the picker as its starting value.
                            Color colorToUse = readerPresenter.BookmarkHighlightColor;
                            // Whatever the dialog returns is always assigned back, with no check
                            // against the previous color.
                            readerPresenter.BookmarkHighlightColor = dialogs.ColorPickerDialog(colorToUse);
                        });
                }

                return changeHighlightColorCommand;
            }
        }

        /// <summary>
        /// Gets or sets the selection.
        /// </summary>
        internal Selection Selection { get; set; }

        /// <summary>
        /// Gets or sets the highlight to show when the context menu opens.
        /// </summary>
        internal BookmarkPresentation Highlight { get; set; }
        
        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the event to a local means the null check and the call see the same
            // delegate.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // Fields
        private readonly BookmarkListPresenter presenter;
        private readonly BookReaderPresenter readerPresenter;
        private readonly IDialogs dialogs;

        private RelayCommand addHighlightCommand;
        private RelayCommand deleteHighlightCommand;
        private RelayCommand editHighlightCommand;
        private RelayCommand changeHighlightColorCommand;

        private bool isOpen;
    }
}
