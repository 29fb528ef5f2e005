using System;
using Dalrifen.BookEngine;
using FenbeTor.Presentation.Books;

namespace FenbeTor.Presentation.Interfaces
{
    /// <summary>
    /// Base book dialog. 
    /// </summary>
    public interface IBookPropertiesDialog
    {
        /// <summary>
        /// Book title.
        /// </summary>
        string Title 
        { 
            // The dialog properties are write-only; the presenter fills them before ShowDialog.
            set; 
        }

        /// <summary>
        /// Book author.
        /// </summary>
        string Author 
        { 
            set; 
        } 

        /// <summary>
        /// Book description.
        /// </summary>
        string Description
        {
            set;
        }

        /// <summary>
        /// Book publisher.
        /// </summary>
        string Publisher
        {
            set;
        }

        /// <summary>
        /// Creation date.
        /// </summary>
        string CreationDate
        {
            // Passed as preformatted text rather than a date.
            set;
        }

        /// <summary>
        /// Document language.
        /// </summary>
        string Language
        {
            set;
        }

        /// <summary>
        /// Last open date.
        /// </summary>
        DateTime? LastReadDate
        {
            // Null when the book has not been read.
            set;
        }

        /// <summary>
        /// Format.
        /// </summary>
        string Format
        {
            set;
        }

        /// <summary>
        /// Url.
        /// </summary>
        string Url
        {
            set;
        }

        /// <summary>
        /// Call after all properties are set.
        /// </summary>
        void ShowDialog();
    }

    /// <summary>
    /// Book information view.
    /// </summary>
    public interface IBookInformationView
    {
        /// <summary>
        /// Selected book.
        /// </summary>
        BookPresentation Book
        {
            // Write-only; the view shows whatever book the presenter sets.
            set;
        }
    }
}
