using System;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface for progress dialog.
	/// </summary>
	public interface IProgressDialog
	{
		/// <summary>
		/// Canceled flag.
		/// </summary>
		bool Canceled 
        { 
            // Read-only, so the caller polls it to find out whether the user cancelled.
            get; 
        }

        /// <summary>
        /// Shows dialog.
        /// </summary>
        void Show();

        /// <summary>
        /// Sets progress value.
        /// </summary>
        /// <param name="value">Value on progress.</param>
        void Progress( int value = -1 ); 

        /// <summary>
        /// Closes dialog.
        /// </summary>
        void Close( );
	}
}
