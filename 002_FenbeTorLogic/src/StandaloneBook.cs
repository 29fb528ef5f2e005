using System;
using Dalrifen.BookEngine;

namespace FenbeTor.Logic
{
	/// <summary>
	/// Practically, a LocalBook intended to open standalone book.
	/// </summary>
	public class StandaloneBook : LocalBook 
	{
        private readonly BookTypes type;
        private readonly string path;

		/// <summary>
		/// Initializes a new instance of the <see cref="FenbeTor.Logic.StandaloneBook"/> class.
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="type">Type.</param>
        public StandaloneBook(string path, BookTypes type)
		{
			// BookTypes.None is rejected because CustomLoad passes the type straight to OpenStandalone.
			// The path is not checked here, so a bad path only shows up when loading.
			if (type == BookTypes.None)
				throw new ArgumentException("Book type can not be None.");
			this.path = path;
	        this.type = type;
		}

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override BookDescription Description
		{
			// Reads through BookInternal every time and keeps no copy of its own.
			get { return BookInternal.Description; }
		}

        /// <summary>
        /// Customized loading.
        /// </summary>
        protected override void CustomLoad()
        {
            // Runs each time the base class loads the book; path and type are fixed when the
            // instance is built.
            BookInternal.OpenStandalone(path, type);
        }
        
	}
}
