using System;
using Dalrifen.BookEngine;

namespace FenbeTor.Logic
{
	/// <summary>
	/// Object delegate when book receives a changed event.
	/// </summary>
	public delegate void BookChangedHandler(BookBase book);
	/// <summary>
	/// Delegate to handle the loading events.
	/// </summary>
	public delegate void DelBookLoadReport(BookBase book, BookLoadState state);

	/// <summary>
	/// Delegate to respond to a password request for a SQLite database or a DRM protected book.
	/// </summary>
	public delegate void DelBookPasswordRequest(LocalBook book);

	/// <summary>
	/// Book error handler.
	/// </summary>
	public delegate void BookErrorHandler(BookBase book, BookError error);

	/// <summary>
	/// Handles a progress notification.
	/// </summary>
	public delegate void DelProgressNotification(LocalBook book, bool inProgress);

	/// <summary>
	/// Cloud request complete delegate.
	/// </summary>
	internal delegate void CloudRequestCompleteDelegate(LocalBook.UploadToCloudState state, Errors errorCode);
}
