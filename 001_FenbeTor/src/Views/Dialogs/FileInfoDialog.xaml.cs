/*
 * Shows book properties. Each property has only a setter that writes its value into a label, so
 * the caller fills the window and then calls ShowDialog through IBookPropertiesDialog.
 */
using System;
using System.Windows;
using FenbeTor.Localization;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Views.Dialogs
{
    public partial class FileInfoDialog : IBookPropertiesDialog
    {
        public FileInfoDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides Window.Title, so setting it fills titleLabel and leaves the caption alone.
        /// </summary>
        public new string Title
        {
            set
            {
                titleLabel.Content = value;
            }
        }

        public string Author
        {
            set
            {
                authorLabel.Content = value;
            }
        }

        public DateTime? LastReadDate
        {
            set
            {
                // Null means the book was never read and shows the new_book text; a date is shown
                // with DateTime's ToString in the current culture.
                if (!value.HasValue)
                {
                    lastOpenDateLabel.Content = Localizer.GetTranslation("new_book");
                }
                else
                {
                    lastOpenDateLabel.Content = value.ToString();
                }
            }
        }

        public string Format
        {
            set
            {
                formatLabel.Content = value;
            }
        }

        public string Url
        {
            set
            {
                urlLabel.Content = value;
            }
        }

        public string Description
        {
            set
            {
                descriptionLabel.Content = value;
            }
        }

        public string Publisher
        {
            set
            {
                publisherLabel.Content = value;
            }
        }

        public string CreationDate
        {
            set
            {
                creationDateLabel.Content = value;
            }
        }

        public string Language
        {
            set
            {
                languageLabel.Content = value;
            }
        }

        /// <summary>
        /// Hides Window.ShowDialog so the interface gets a method that returns nothing; the dialog
        /// result is dropped.
        /// </summary>
        public new void ShowDialog()
        {
            base.ShowDialog();
        }
    }
}
