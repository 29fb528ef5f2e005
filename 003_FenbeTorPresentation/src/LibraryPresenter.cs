/*
 * Keeps the presentation side of a book library: a sorted list of BookPresentation wrappers that
 * mirrors the Library's books, the rows of the library view, the set of selected books and the
 * state of cloud synchronization. Subscribe, called from Load, hooks the library's add, remove and
 * replace events, which insert, move or drop wrappers in filteredBooks and in the view at the same
 * index. Selection lives in a second list kept sorted by a stable comparer, and every change to it
 * is reported through SelectedBookChanged. SyncWithCloud schedules a fulfilled-books request and a
 * distributors request; a successful distributors reply starts local book uploads. Each completion
 * rechecks SynchronizationInProgress, and FinalizeSyncWithCloud sets Idle and stamps the last sync
 * date once nothing is left outstanding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenbeTor.Presentation.Books;
using FenbeTor.Presentation.Interfaces;
using Dalrifen.BookEngine;
using FenbeTor.Logic;
using FenbeTor.Presentation.Extensions;
using ILibrary = FenbeTor.Presentation.Interfaces.ILibrary;
using Library = FenbeTor.Logic.Library;
				
namespace FenbeTor.Presentation
{
	public partial class LibraryPresenter : ILibrary
	{
		/// <summary>
		/// Progress of the distributors request that gates uploading local books: the first sync
		/// moves NoDistributors to ObtainingDistributors, later syncs go to UpdatingDistributors,
		/// success ends in DistributorsAvailable and a failed request returns to NoDistributors.
		/// </summary>
		private enum BooksUploadsState
		{
			NoDistributors,
			ObtainingDistributors,
			UpdatingDistributors,
			DistributorsAvailable
		}


		/// <summary>
		/// Passed to the fulfilled-books request together with DEFAULT_CLOUD_LIMIT; Init takes the
		/// limit before the skip.
		/// </summary>
		private const int DEFAULT_CLOUD_SKIP = 0;
		private const int DEFAULT_CLOUD_LIMIT = -1;
		private readonly Library library;
		private readonly IApplication application;
		/// <summary>
		/// Wrappers in bookComparer order; a wrapper's index here is also its row index in the
		/// view, so the list and the view must be changed together.
		/// </summary>
		private readonly List<BookPresentation> filteredBooks;
		private BookBase openedBook;
		private IComparer<BookPresentation> bookComparer;
		private CloudSyncState syncState;
		private BooksUploadsState booksUploadState;
		/// <summary>
		/// Sync requests scheduled but not yet completed; while any remain,
		/// SynchronizationInProgress is true.
		/// </summary>
		private readonly List<CloudRequest> syncRequestsInProgress = new List<CloudRequest>();
		/// <summary>
		/// Kept sorted by selectedBookComparer so BinarySearch in SelectBookInternal and
		/// IsBookSelected works; Refresh replaces this list with a copy instead of clearing it.
		/// </summary>
		private List<BookPresentation> selectedBooks = new List<BookPresentation>();
		private readonly IComparer<BookPresentation> selectedBookComparer = new Books.Comparers.StableBookComparer();
		/// <summary>
		/// Holds each adjust request from scheduling until its completion handler removes it.
		/// </summary>
		private readonly List<CloudRequest> adjustBooksRequestsInProgress = new List<CloudRequest>();
		/// <summary>
		/// Local books whose upload was started and not yet reported complete; each one keeps
		/// SynchronizationInProgress true.
		/// </summary>
		private readonly List<LocalBook> booksUploadingToCloudInProgress = new List<LocalBook>();
		/// <summary>
		/// Kept so OnSyncRequestComplete can recognize the distributors reply by reference; a new
		/// sync overwrites it.
		/// </summary>
		private CloudGetDistributorsRequest getDistributorsRequest;
		/// <summary>
		/// Raised for each deletable book passed to RemoveBookInternal and lowered, never below
		/// zero, in OnBookRemoved; RemoveSelectedBooks refuses to run while it is non-zero.
		/// </summary>
		private int pendingDeletionBooksCount;
		/// <summary>
		/// Floor for the since date of the fulfilled-books request; a stored LastSyncDate at or
		/// before it, such as an unset DateTime, is replaced by it.
		/// </summary>
		readonly DateTime SYNC_SINCE_DEF_DATETIME = new DateTime(1970, 1, 1, 0, 0, 1);

		/// <summary>
		/// The presenter starts unloaded, Idle and without distributors; library events reach it
		/// only after Load subscribes.
		/// </summary>
		internal LibraryPresenter(IApplication application)
		{
			this.filteredBooks = new List<BookPresentation>();
			this.application = application;
			this.library = new Library();
			this.syncState = CloudSyncState.Idle;
			this.booksUploadState = BooksUploadsState.NoDistributors;
			ResetPendingBook();
		}

		internal event BookOpenedDelegate BookOpened;

		internal event OpenedBookChangedDelegate OpenedBookChanged;

		internal event SelectedBooksChangedHandler SelectedBookChanged;

		#region ILibrary Members

		/// <summary>
		/// Subscribe runs before library.Load so that any BookAdded raised while loading is
		/// handled, and Refresh(true) runs first so the configured sort has set bookComparer before
		/// TryAddToGroup searches with it.
		/// </summary>
		public void Load()
		{
			Logger.LogInfo(this, "Load enter.");
			if (!IsLoaded) 
			{
                Logger.LogInfo(this, "Load: performing load.");
                Subscribe();
				Refresh();
				library.Load();
				IsLoaded = true;
                // A device that is not activated asks the engine to adjust the cloud books right
                // after loading.
                if (!application.Activation.IsActivated)
                {
                    Logger.LogInfo(this, "Load: device is not activated. Performing cloud books adjustment");
                    AdjustCloudBooks();
                }
			}
		}

		/// <summary>
		/// Undoes Load in reverse: event handlers are detached, every wrapper is closed, and the
		/// library is finished last.
		/// </summary>
		public void Unload()
		{
			if (IsLoaded)
			{
				Unsubscribe();
				CloseAllBooks();
				IsLoaded = false;
				library.Finish();
			}
		}

		internal void Clear()
		{
			library.Clear();
		}

		/// <summary>
		/// Only a real change is persisted to the configuration, and the view is rebuilt without
		/// forcing the sort again.
		/// </summary>
		public void UpdateSort(BookSortProperty sortOrder)
		{
			if (UpdateSortInternal(sortOrder, false))
			{
				application.Configuration.BookSortProperty = SortOrder;
				Refresh(false);
			}
		}

		public void UpdateViewType(LibraryViewType viewType)
		{
			if (UpdateViewTypeInternal(viewType, false))
			{
				application.Configuration.LibraryViewType = ViewType;
				Refresh(false);
			}
		}

		/// <summary>
		/// The wrapper views the list held at the time of the call; Refresh swaps in a copy, so a
		/// wrapper taken before a Refresh keeps showing the replaced list.
		/// </summary>
		public IList<BookPresentation> SelectedBooks
		{
			get
			{
				return selectedBooks.AsReadOnly();
			}
		}

		public string LibraryPath { get; set; }

		public void AddBook(bool fromUrl)
		{
			// Both prompts return an array of names; a null array is ignored by AddBooks.
			string[] fileNames = (fromUrl) ? application.View.Dialogs.PromptUrl() : application.View.Dialogs.OpenFile();
			AddBooks(fileNames);
		}

		public void AddBooks(string[] fileNames)
		{
			if (fileNames != null)
			{
				// The selection is cleared first so only the books added here end up selected.
				ResetSelection();
				foreach (string fileName in fileNames)
				{
					AddBook(fileName, true);
				}
			}
		}

		/// <summary>
		/// Returns the name the book was added under, which EnsureTempFileSafety may have changed
		/// to a copy in LibraryPath, so callers must look the book up by the returned name. An
		/// unsupported name shows a dialog and comes back unchanged.
		/// </summary>
		public string AddBook(string fileName, bool addToSelection)
		{
			if (IsBookSupported(fileName))
			{
				EnsureTempFileSafety(ref fileName);
				bool needOpenBook = false;
				// A book already in the library is not added again; it is only selected.
				BookPresentation bookPres = GetBook(fileName);
				if (bookPres == null)
				{
					bool addBookToLibraryRequired = true;
					// With a pending book, an ACSM file is first tested as an account-joining
					// result; a non-null answer selects the pending book's wrapper instead of
					// adding the file, and a true answer also opens it. A null answer adds the
					// file normally.
					if (HasPendingBook && Library.IsAcsmFile(fileName))
					{
						var acsmBookTemp = new ACSMBookPresentationImpl(new ACSMBook(fileName, Library), application);
						var isAccountJoiningResult = acsmBookTemp.TryAsAccountJoiningResult();
						if (isAccountJoiningResult != null)
						{
							bookPres = MapBook(PendingBook);
							addBookToLibraryRequired = false;
							needOpenBook = isAccountJoiningResult.Value;
							ResetSelection();
							addToSelection = true;
						}
					}

					if (addBookToLibraryRequired)
					{
						BookBase book = library.AddBook(fileName);
						bookPres = MapBook(book);
					}
				}

				if (addToSelection)
				{ 
					SelectBook(bookPres);
				}

				if (needOpenBook) 
				{
					OpenBook(bookPres, true);
				}
			}
			else
			{
				application.View.Dialogs.MessageDialog(MessageDialogs.BookTypeWrong);
			}
			// The pending book is cleared on every path, so it affects only the next AddBook.
			ResetPendingBook();
			return fileName;
		}

		public void AddBookAndOpen(string fileName)
		{
			ResetSelection();
			string addedFileName = AddBook(fileName, true);
			// Looked up by the returned name because a temporary file may have been copied under a
			// new name; OpenBook ignores a null wrapper.
			BookPresentation bookPres = GetBook(addedFileName);
			OpenBook(bookPres, true);
		}

		public void RemoveBook(BookBase book)
		{
			// A book with no wrapper in filteredBooks is ignored.
			BookPresentation bookPres = MapBook(book);
			if (bookPres != null)
			{
				RemoveBook(bookPres);
			}
		}

        public void RemoveBook(BookPresentation book)
        {
            RemoveBookInternal(book, true);            
        }

		public void RegisterOpenedBook(BookBase book)
		{
			// Registering another instance closes the previous book first, which raises
			// OpenedBookChanged(previous, null) and clears openedBook.
			if (!ReferenceEquals(openedBook, book))
			{
				CloseLastOpenedBook();
			}
			// Since a different book was just closed, openedBook is null here: a new book raises
			// OpenedBookChanged(null, new), registering the same instance again raises BookOpened
			// instead, and registering null after a book only closes that book.
			if (book != openedBook)
			{
				BookBase oldOpenedBook = openedBook;
				openedBook = book;
				OnOpenedBookChanged(MapBook(oldOpenedBook), MapBook(openedBook));
			}
			else if (book != null)
			{
				OnBookOpened(openedBook);
			}
			openedBook = book;
			ResetPendingBook();
		}
		
		/// <summary>
		/// Consumed by the next AddBook of an ACSM file; AddBook, RegisterOpenedBook and
		/// RemoveBookInternal clear it.
		/// </summary>
		public void RegisterPendingBook(BookBase book)
		{
			PendingBook = book;
		}

		public void CloseLastOpenedBook()
		{
			if (openedBook != null)
			{
				// Handlers are told before the book is closed and the field is cleared.
				OnOpenedBookChanged(MapBook(openedBook), null);
				openedBook.Close();
				openedBook = null;
			}
		}
				
		public bool HasPendingBook
		{
			get
			{
				return (PendingBook != null);
			}
		}

		public bool IsLoaded { get; private set; }

		#endregion

		#region Selection

		public void ResetSelection()
		{
			// A copy is iterated because UnselectBooks removes from selectedBooks, and changing a
			// List while enumerating it throws.
			var removedBooks = new List<BookPresentation>(selectedBooks);
			UnselectBooks(removedBooks);
		}

		public void SelectBook(BookPresentation book)
		{
			// No event is raised for null or for a book that is already selected.
			if (SelectBookInternal(book))
			{
				RaiseSelectedBooksChanged(book, null);
			}
		}

		public void SelectBooks(IList<BookPresentation> books)
		{
			IList<BookPresentation> addedBooks = new List<BookPresentation>();
			foreach (BookPresentation book in books)
			{
				if (SelectBookInternal(book))
				{
					addedBooks.Add(book);
				}
			}
			// One event reports all newly selected books; nothing is raised if none was new.
			if (addedBooks.Count > 0)
			{
				RaiseSelectedBooksChanged(addedBooks, null);
			}
		}

		public void UnselectBook(BookPresentation book)
		{
			if (UnselectBookInternal(book))
			{
				RaiseSelectedBooksChanged(null, book);
			}
		}

		public void UnselectBooks(IList<BookPresentation> books)
		{
			IList<BookPresentation> removedBooks = new List<BookPresentation>();
			foreach (BookPresentation book in books)
			{
				if (UnselectBookInternal(book))
				{
					removedBooks.Add(book);
				}
			}
			if (removedBooks.Count > 0)
			{
				RaiseSelectedBooksChanged(null, removedBooks);
			}
		}

		#endregion

		#region Selection Actions
		public void ReadSelectedBook()
		{
			// Acts only when exactly one book is selected.
			if (selectedBooks.Count == 1)
			{
				selectedBooks[0].Open();
			}
		}

		public void RemoveSelectedBooks()
		{
            Logger.LogInfo(this, "RemoveSelectedBooks enter");
			if (selectedBooks.Count == 0)
				return;
            // Removals already started and not yet reported by OnBookRemoved block a new batch.
            if (pendingDeletionBooksCount != 0)
            {
                Logger.LogWarn(this, "RemoveSelectedBooks: this.pendingDeletionBooksCount != 0");
                return;
            }

            // The batch is snapshotted and the selection cleared once, so each RemoveBookInternal
            // call skips its own reset.
            var books = new List<BookPresentation>(selectedBooks);
			ResetSelection();
            books.ForEach(book =>
            {
                if (book.CanDeleteFromLibrary || book.CanRemoveFromComputer)
                {
                    RemoveBookInternal(book, false); 
                    return;
                }
                Logger.LogWarn(this, "RemoveSelectedBooks: cannot delete(remove) the book. CanDeleteFromLibrary(or CanRemoveFromComputer) returns false.");

            });
            Logger.LogInfo(this, "RemoveSelectedBooks leave");
		}

		public void DownloadSelectedBooks()
		{
			if (SelectedBooks.Count == 0)
				return;
			// Snapshot taken before clearing the selection; only downloadable books are opened.
			var books = new List<BookPresentation>(selectedBooks);
			ResetSelection();
			books.ForEach(book =>
			{
				if (book.IsDownloadable)
					book.Open();
			});
		}

		public void ShowBookProperties()
		{
			if (selectedBooks.Count == 1)
			{
				selectedBooks[0].ShowProperties();
			}
		}
		#endregion

		public bool IsBookSupported(string path)
		{
			// Null or empty paths are rejected before the library is asked.
			return ((!string.IsNullOrEmpty(path)) && (Library.IsBookSupported(path)));
		}

		public void Refresh()
		{
			Refresh(true);
		}

		#region Check Selection Actions
		/// <summary>
		/// True only when something is selected and every selected book allows deletion; the two
		/// checks below follow the same rule.
		/// </summary>
		public bool CanDeleteSelectedBooks()
		{
			if (selectedBooks.Count == 0)
				return false;

			foreach (BookPresentation selected in selectedBooks)
			{
				if (!selected.CanDeleteFromLibrary)
					return false;
			}
			return true;
		}

		public bool CanRemoveSelectedBooksFromComputer()
		{
			if (selectedBooks.Count == 0)
				return false;

			foreach (BookPresentation selected in selectedBooks)
			{
				if (!selected.CanRemoveFromComputer)
					return false;
			}
			return true;
		}

		public bool CanDownloadSelectedBooks()
		{
			if (selectedBooks.Count == 0)
				return false;

			foreach (BookPresentation selected in selectedBooks)
			{
				if (!selected.IsDownloadable)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Needs exactly one selected book that is not downloadable and not open on another device;
		/// with one book, CanDownloadSelectedBooks is just that book's IsDownloadable.
		/// </summary>
		public bool CanReadSelectedBook()
		{
			return ((selectedBooks.Count == 1)
					&& (!CanDownloadSelectedBooks())
					&& (selectedBooks[0].BookState != BookState.OpenOnOtherDevice));
		}
		#endregion

		internal void OpenBook(string url)
		{
			// Only a book already in the library is selected and opened, without a confirmation
			// prompt.
			BookPresentation book = GetBook(url);
			if (book != null)
			{
				ResetSelection();
				SelectBook(book);
				OpenBook(book, true);
			}
		}

        public void ProcessDeactivation()
        {
            // Leaves SyncState at ErrorNotActivated and forgets the distributors, so the next sync
            // starts again from ObtainingDistributors.
            CloseAllBooks();
            AdjustCloudBooks();
            SyncState = CloudSyncState.ErrorNotActivated;
            booksUploadState = BooksUploadsState.NoDistributors;
        }

		#region Private

	    /// <summary>
	    /// True while any sync request or upload is outstanding or the distributors request is
	    /// unanswered; a distributors reply always leaves both waiting states.
	    /// </summary>
	    private bool SynchronizationInProgress
	    {
	        get
	        {
	            return (syncRequestsInProgress.Count != 0
                        || booksUploadingToCloudInProgress.Count != 0
                        || booksUploadState == BooksUploadsState.ObtainingDistributors
	                    || booksUploadState == BooksUploadsState.UpdatingDistributors);
	        }
	    }

		private void CloseAllBooks()
		{
            // Closes every wrapper in filteredBooks, not only the opened book.
            filteredBooks.ForEach(book => book.Close());
		}

		/// <summary>
		/// Asks the cloud for the books fulfilled since the last sync and for the distributors;
		/// once the distributors are known the local books are uploaded, and the sync ends in
		/// FinalizeSyncWithCloud. Unless silent, a device that is not activated is asked to
		/// activate and a failed request is reported.
		/// </summary>
		public void SyncWithCloud(bool silent = false)
		{
			Logger.LogInfo(this, "SyncWithCloud: enter. silent={0}", silent);
			if (!application.Activation.IsActivated)
			{
				SyncState = CloudSyncState.ErrorNotActivated;
				if (!silent)
				{
					application.Activation.TryActivate();
				}
				return;
			}
			// A second call during a sync does nothing, so at most one round of requests is
			// outstanding.
			if (SynchronizationInProgress)
			{
				Logger.LogInfo(this, "SyncWithCloud: synchronization is already in progress");
				return;
			}
			SyncState = CloudSyncState.InProgress;
			// Example: a stored date of DateTime.MinValue is replaced by the floor, while a stored
			// date after it is used as is.
			DateTime since = application.Configuration.LastSyncDate > SYNC_SINCE_DEF_DATETIME
				? application.Configuration.LastSyncDate : SYNC_SINCE_DEF_DATETIME;
			CloudGetFulfilledBooksRequest booksRequest = new CloudGetFulfilledBooksRequestClass();
			booksRequest.Init(new Engine().CurrentActivation, since, DEFAULT_CLOUD_LIMIT, DEFAULT_CLOUD_SKIP);
			ScheduleSyncRequest((CloudRequest)booksRequest, silent);

			// The upload state is set before the distributors request is scheduled, so
			// SynchronizationInProgress stays true until that request completes.
			booksUploadState = booksUploadState == BooksUploadsState.NoDistributors
				? BooksUploadsState.ObtainingDistributors : BooksUploadsState.UpdatingDistributors;
			getDistributorsRequest = new CloudGetDistributorsRequestClass();
			getDistributorsRequest.Init();
			ScheduleSyncRequest((CloudRequest)getDistributorsRequest, silent);
		}

		/// <summary>
		/// The request is listed and its handler attached before scheduling, so a completion raised
		/// during ScheduleRequest still finds it; the handler keeps the silent flag of the sync
		/// that made it.
		/// </summary>
		private void ScheduleSyncRequest(CloudRequest request, bool silent)
		{
			syncRequestsInProgress.Add(request);
			request.OnRequestComplete += (sender, error) => OnSyncRequestComplete(sender, silent);
			new Engine().CloudScheduler.ScheduleRequest(request);
		}

		/// <summary>
		/// Trace: when the fulfilled-books reply arrives first, it is removed, and the unanswered
		/// distributors request keeps the sync open. The distributors reply then sets
		/// DistributorsAvailable and hands over to UploadLocalBooksToCloud. An error sets SyncState
		/// to Error, and FinalizeSyncWithCloud then returns early, so the last sync date is not
		/// updated.
		/// </summary>
		private void OnSyncRequestComplete(CloudRequest request, bool silent)
		{
			syncRequestsInProgress.Remove(request);
			bool isDistributorsRequest = request == getDistributorsRequest;
			if (request.HasErrors)
			{
				Logger.LogWarn(this, "OnSyncRequestComplete: request failed. ErrorCode={0}", request.ErrorCode);
				SyncState = CloudSyncState.Error;
				if (isDistributorsRequest)
				{
					booksUploadState = BooksUploadsState.NoDistributors;
				}
				if (!silent)
				{
					application.View.Dialogs.MessageDialog(MessageDialogs.InternetProblem);
				}
			}
			else if (isDistributorsRequest)
			{
				booksUploadState = BooksUploadsState.DistributorsAvailable;
				UploadLocalBooksToCloud();
				// Finalization is left to UploadLocalBooksToCloud and to the upload completions.
				return;
			}
			if (!SynchronizationInProgress)
			{
				FinalizeSyncWithCloud();
			}
		}

		/// <summary>
		/// While the device is not activated the engine takes the books that are only in the cloud
		/// out of the library.
		/// </summary>
		private void AdjustCloudBooks()
		{
			CloudAdjustBooksRequest request = new CloudAdjustBooksRequestClass();
			request.Init();
			adjustBooksRequestsInProgress.Add((CloudRequest)request);
			request.OnRequestComplete += (sender, error) => adjustBooksRequestsInProgress.Remove(sender);
			new Engine().CloudScheduler.ScheduleRequest((CloudRequest)request);
		}

		private void UploadLocalBooksToCloud()
		{
			// Books already uploading and books that are not LocalBook instances are skipped, so
			// repeated syncs do not start the same upload twice.
			Logger.LogInfo(this, "UploadLocalBooksToCloud: Enter. {0}", DateTime.Now);
            if (!application.Activation.IsActivated)
            {
                Logger.LogInfo(this, "UploadLocalBooksToCloud: Device is not activated. Cancel upload.");
                return;
            }
			bool booksAreUploading = false;
			foreach (BookBase bookOne in library.Books)
			{
				var localBook = bookOne as LocalBook;
				if (localBook != null && !booksUploadingToCloudInProgress.Contains(localBook))
				{
					Logger.LogInfo(this, "UploadLocalBooksToCloud: Found book with local storage type({0}). Pushing it to the cloud", localBook.Description.Title);
                    // The handler is attached and the book listed before UploadToCloud, so a
                    // completion raised during the call is not missed and takes the book off the
                    // list. If the call returns false, CleanupBookUploadResource undoes both.
                    localBook.UploadToCloudProcessComplete += this.OnBookUploadToCloudProcessComplete;
                    booksUploadingToCloudInProgress.Add(localBook);
					if (localBook.UploadToCloud())
					{
						booksAreUploading = true;
					}
                    else
                    {
                        CleanupBookUploadResource(localBook);
                    }
				}
			}
			// When no upload started, no completion will arrive, so the sync is finalized here;
			// otherwise the last upload completion does it.
			if (!booksAreUploading && !SynchronizationInProgress)
			{
				Logger.LogInfo(this, "UploadLocalBooksToCloud: nothing left to sync. Finalizing.");
				FinalizeSyncWithCloud();
			}
		}

		/// <summary>
		/// Returns null when the library does not know the name or the book has no wrapper.
		/// </summary>
		internal BookPresentation GetBook(string fileName)
		{
			BookBase book = library.GetBook(fileName);
			if (book == null)
				return null;
			return MapBook(book);
		}

		private ILibraryView View
		{
			get 
			{
				return application.View.LibraryView;
			}
		}

		private LibraryViewType ViewType { get; set; }

		private BookSortProperty SortOrder { get; set; }

		private BookBase PendingBook { get; set; }

		private CloudSyncState SyncState
		{
			get { return syncState; }
			// The view is updated only when the state really changes.
			set
			{
				if (syncState != value)
				{
					syncState = value;
					application.View.CloudServiceView.SyncState = syncState;
				}
			}
		}

		internal Library Library { get { return library; } }

		/// <summary>
		/// Force re-applies the same value; the list is re-sorted in place, but the view rows are
		/// not moved, so callers rebuild them with Refresh. Returns true when the sort was applied.
		/// </summary>
		private bool UpdateSortInternal(BookSortProperty value, bool force)
		{
			bool sortChanged = false;
			if (force || SortOrder != value)
			{
				SortOrder = value;
				View.SortProperty = value;

				// CreateBookComparer also stores the comparer in the field; for a sort property
				// with no case it returns the previous comparer.
				bookComparer = CreateBookComparer(value);
				filteredBooks.Sort(bookComparer);

				sortChanged = true;
			}
			return sortChanged;
		}

		private bool UpdateViewTypeInternal(LibraryViewType value, bool force)
		{
			bool viewTypeChanged = false;
			if (force || ViewType != value)
			{
				ViewType = value;
				application.View.LibraryViewType = value;

				viewTypeChanged = true;
			}
			return viewTypeChanged;
		}

		/// <summary>
		/// Rebuilds every view row from filteredBooks in list order and gives each wrapper its new
		/// view handle; full also re-applies the configured view type and sort.
		/// </summary>
		private void Refresh(bool full)
		{
			application.View.CloudServiceView.LastSyncDate = application.Configuration.LastSyncDate;
			if (full)
			{
				UpdateViewTypeInternal(application.Configuration.LibraryViewType, true);
				UpdateSortInternal(application.Configuration.BookSortProperty, true);
			}
			// selectedBooks is copied before the view is cleared and assigned back afterwards, so
			// any change made to the list while the view is cleared and refilled is discarded.
			var oldSelectedBooks = new List<BookPresentation>(selectedBooks);			
			View.ClearBooks();
			for (int bookIndex = 0; bookIndex < filteredBooks.Count; bookIndex++)
			{
				BookPresentation book = filteredBooks[bookIndex];
				book.View = View.InsertBook(bookIndex, book);
			}
			selectedBooks = oldSelectedBooks;
			// The whole selection is announced as added, with an empty removed list, after each
			// rebuild.
			RaiseSelectedBooksChanged(selectedBooks, null);
		}

		private bool SelectBookInternal(BookPresentation book)
		{
			bool selectionHasChanged = false;
			if (book != null)
			{
				// A negative result is the bitwise complement of the insertion point: with [A, C]
				// selected, B gives -2, ~(-2) is 1, and the list becomes [A, B, C].
				int index = selectedBooks.BinarySearch(book, selectedBookComparer);
				if (index < 0)
				{
					index = ~index;
					selectedBooks.Insert(index, book);
					selectionHasChanged = true;
				}
			}
			return selectionHasChanged;
		}

		private bool UnselectBookInternal(BookPresentation book)
		{
			// Uses List.Remove, which matches by equality rather than by the comparer; null or an
			// unselected book gives false.
			return selectedBooks.Remove(book);
		}

		private bool IsBookSelected(BookPresentation book)
		{
			int index = selectedBooks.BinarySearch(book, selectedBookComparer);
			return (index >= 0);
		}

		private void OpenBook(BookPresentation bookPresentation, bool silent)
		{
			if (bookPresentation != null)
			{
				// silent skips the confirmation; otherwise the book opens only when the dialog
				// answers true.
				if (silent || application.View.Dialogs.MessageDialog(MessageDialogs.AskBookOpen) == true)
				{
					bookPresentation.Open();
				}
			}
		}
		
		private IComparer<BookPresentation> CreateBookComparer(BookSortProperty bookSortProperty)
		{
			switch (bookSortProperty)
			{
				case BookSortProperty.Author: 
					bookComparer = new Books.Comparers.BookAuthorComparer();
					break;
				case BookSortProperty.Title: 
					bookComparer = new Books.Comparers.BookTitleComparer();
					break;
				case BookSortProperty.AccessDate:
					bookComparer = new Books.Comparers.BookAccessDateComparer();
					break;
			}
			return bookComparer;
		}

		/// <summary>
		/// Every library book gets a new wrapper placed by TryAddToGroup; a book that is open when
		/// added is closed.
		/// </summary>
		private void OnBookAdded(BookBase book)
		{
			Logger.LogInfo(this, "OnBookAdded: enter");
			var bookPresentation = new BookPresentation(application);
			bookPresentation.Book = book;
			TryAddToGroup(bookPresentation);

            Logger.LogInfo(this, "OnBookAdded: book.Description.StorageType={0}", book.Description.StorageType);

			if (book.IsOpened)
			{
				book.Close();
			}
		}

		/// <summary>
		/// Linear search by reference; returns null for a book with no wrapper in filteredBooks.
		/// </summary>
		private BookPresentation MapBook(BookBase book)
		{
			return filteredBooks.Find(delegate(BookPresentation oneBook)
			{
				return ReferenceEquals(oneBook.Book, book);
			});
		}

		private void OnBookRemoved(BookBase book)
		{
			// Closing first raises OpenedBookChanged while the wrapper is still in the list.
			if (ReferenceEquals(book, openedBook))
			{
				CloseLastOpenedBook();
			}
			BookPresentation removedPres = MapBook(book);
			UnselectBookInternal(removedPres);
			if (selectedBooks.Count == 0)
			{
				// The neighbour is chosen while the removed wrapper is still in filteredBooks;
				// SelectBook ignores a null result.
				BookPresentation newSelection = filteredBooks.ChooseItemNeighbour(removedPres);
				SelectBook(newSelection);
			}
			TryRemoveFromGroup(removedPres);

		    if (pendingDeletionBooksCount > 0)
		        pendingDeletionBooksCount--;
		}

		private void OnOpenedBookChanged(BookPresentation oldBook, BookPresentation newBook)
		{
			if (OpenedBookChanged != null)
				OpenedBookChanged(oldBook, newBook);
		}

		private void OnBookOpened(BookBase book)
		{
			if (BookOpened != null)
				BookOpened(book);
		}

		private void OnBookReplaced(BookBase oldBook, BookBase newBook)
		{
			// For an ACSM book the thumbnail is read before it is removed and moved to the new
			// book.
			if (oldBook is ACSMBook)
			{
				var thumbnail = oldBook.LoadRealThumbnail();
				oldBook.RemoveThumbnail();
				if (thumbnail != null)
				{
					newBook.SetThumbnail(thumbnail);
				}
			}

			BookPresentation bookPres = MapBook(oldBook);
			// The same wrapper is retargeted, so its view row and selection carry over to the new
			// book.
			bookPres.Book = newBook;

			if (oldBook is ACSMBook)
			{
				bookPres.Open();
			}

			// A fulfilled ACSM book that became a LocalBook is uploaded at once when the device is
			// activated.
			if (oldBook is ACSMBook && newBook is LocalBook && application.Activation.IsActivated)
			{
				Logger.LogInfo(this, "OnBookReplaced: it's time to upload fulfilled book to the cloud");
				(newBook as LocalBook).UploadToCloud();
			}
		}

		/// <summary>
		/// Both overloads hand the event non-null lists, using empty lists for a missing side.
		/// </summary>
		private void RaiseSelectedBooksChanged(BookPresentation addedBook, BookPresentation removedBook)
		{
			if (SelectedBookChanged != null)
			{
				var addedBooks = new List<BookPresentation>();
				if (addedBook != null)
					addedBooks.Add(addedBook);
				var removedBooks = new List<BookPresentation>();
				if (removedBook != null)
					removedBooks.Add(removedBook);
				SelectedBookChanged(addedBooks, removedBooks);
			}
		}

		private void RaiseSelectedBooksChanged(IList<BookPresentation> addedBooks, IList<BookPresentation> removedBooks)
		{
			if (SelectedBookChanged != null)
			{
				SelectedBookChanged(addedBooks ?? new List<BookPresentation>(), removedBooks ?? new List<BookPresentation>());
			}
		}

		private void TryAddToGroup(BookPresentation pres)
		{
			if (AcceptedByFilter(pres))
			{
                // The binary search in bookComparer order gives the slot; a negative result is
                // complemented into the insertion point, and the same index is used for the view
                // row.
                int index = filteredBooks.BinarySearch(pres, bookComparer);
				if (index < 0)
				{
					index = ~index;
				}
				filteredBooks.Insert(index, pres);
				pres.View = View.InsertBook(index, pres);
				pres.PropertiesChanged += OnBookPropertiesChanged;
			}
		}

		/// <summary>
		/// Removing and re-adding moves the wrapper to the place its changed properties now sort
		/// to; shouldReselect is taken before the move, and SelectBook raises nothing if the book
		/// is still in selectedBooks.
		/// </summary>
		private void OnBookPropertiesChanged(BookPresentation book)
		{
            Logger.LogInfo(this, "OnBookPropertiesChanged: bookType={0}, bookStorageType={1}", book.Book.GetType(), book.Book.Description.StorageType);
			bool shouldReselect = IsBookSelected(book);
			TryRemoveFromGroup(book);
			TryAddToGroup(book);
			if (shouldReselect)
			{
				SelectBook(book);
			}
		}

		private void TryRemoveFromGroup(BookPresentation pres)
		{
			// The view row is removed through the wrapper's handle before the handle is cleared;
			// the selection is left untouched.
			if (filteredBooks.Contains(pres))
			{
				pres.PropertiesChanged -= OnBookPropertiesChanged;
				View.RemoveBook(pres.View);
				filteredBooks.Remove(pres);
				pres.View = null;
			}
		}

		private bool AcceptedByFilter(BookPresentation pres)
		{
			// Every wrapper is accepted, so filteredBooks holds every book added since Load.
			return true;
		}

        private void RemoveBookInternal(BookPresentation book, bool resetSelection)
        {
            Logger.LogInfo(this, "RemoveBookInternal fired");
            // Only deletable books raise pendingDeletionBooksCount; OnBookRemoved, attached to
            // library.BookRemoved, lowers it and drops the wrapper.
            bool canDeleteFromLibrary = book.CanDeleteFromLibrary;
            bool canRemoveFromComputer = book.CanRemoveFromComputer;
            if (!canDeleteFromLibrary && !canRemoveFromComputer)
            {
                Logger.LogWarn(this, "RemoveBookInternal: cannot delete(remove) the book. CanDeleteFromLibrary(or CanRemoveFromComputer) returns false.");
                return;
            }
            if (canDeleteFromLibrary)
            {
                pendingDeletionBooksCount++;
            }
            if (resetSelection)
                ResetSelection();
            // Thumbnails are removed for every book that is not stored remotely.
            if (book.Book.Description.StorageType != BookStorageType.Remote)
                book.Book.RemoveThumbnail();

            library.RemoveBook(book.Book);
            
            ResetPendingBook();
        }

		private void ResetPendingBook()
		{
			PendingBook = null;
		}

		/// <summary>
		/// A file under the temp folder is copied into LibraryPath with a GUID inserted before the
		/// extension, and the ref argument is changed to the copy: for example, book.epub in the
		/// temp folder becomes book-{guid}.epub in LibraryPath. Other paths are left unchanged.
		/// </summary>
		private void EnsureTempFileSafety(ref string filePath)
		{
			string fullPath;

			try
			{
				// A path that GetFullPath rejects, such as an http URL, is compared as given.
				fullPath = Path.GetFullPath(filePath);
			}
			catch (ArgumentException)
			{
				fullPath = filePath;
			}
			catch (NotSupportedException)
			{
				fullPath = filePath;
			}

			// Both sides are lowercased so the prefix check ignores case.
			string tempFolder = Path.GetTempPath().ToLower();
			string fullPathLower = fullPath.ToLower();
			if (!fullPathLower.StartsWith(tempFolder))
			{
				return;
			}
			
			string extension = Path.GetExtension(filePath);
			string name = Path.GetFileNameWithoutExtension(filePath);
			string newPath = Path.Combine(LibraryPath,
			                              String.Format("{0}-{1}{2}", name, Guid.NewGuid(), extension));
			try
			{
				// A failed copy is swallowed and the original temp path is kept.
				File.Copy(filePath, newPath);
				filePath = newPath;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Must run before the library raises events; Load calls it before library.Load.
		/// </summary>
		private void Subscribe()
		{
			library.BookAdded += OnBookAdded;
			library.BookRemoved += OnBookRemoved;
			library.BookReplaced += OnBookReplaced;
		}

		/// <summary>
		/// Also detaches PropertiesChanged from every wrapper, but the wrappers stay in
		/// filteredBooks.
		/// </summary>
		private void Unsubscribe()
		{
			foreach (BookPresentation book in filteredBooks)
			{
				book.PropertiesChanged -= OnBookPropertiesChanged;
			}
			library.BookAdded -= OnBookAdded;
			library.BookRemoved -= OnBookRemoved;
			library.BookReplaced -= OnBookReplaced;
		}

		/// <summary>
		/// Called from the book that finished; once it leaves the list, the sync is finalized if
		/// nothing else is outstanding.
		/// </summary>
		private void OnBookUploadToCloudProcessComplete(object sender, EventArgs args)
		{
            Logger.LogInfo(this, "OnBookUploadToCloudProcessComplete fired");
			LocalBook book = sender as LocalBook;
            CleanupBookUploadResource(book);
            if (SynchronizationInProgress)
			{
                Logger.LogInfo(this, "OnBookUploadToCloudProcessComplete: synchronization is still in progress");
				return;
			}
			FinalizeSyncWithCloud();
		}

		/// <summary>
		/// Only a sync in InProgress with nothing outstanding reaches Idle; a later call finds Idle
		/// and returns, so each sync stamps its date once. The view and the configuration receive
		/// the same timestamp.
		/// </summary>
		private void FinalizeSyncWithCloud()
		{
            Logger.LogInfo(this, "FinalizeSyncWithCloud: enter");
            if (!application.Activation.IsActivated)
            {
                Logger.LogInfo(this, "FinalizeSyncWithCloud: device is not activated");
                SyncState = CloudSyncState.ErrorNotActivated;
                return;
            }
            if (SyncState == CloudSyncState.Error)
            {
                Logger.LogInfo(this, "FinalizeSyncWithCloud: cloud state is already CloudSyncState.Error");
                return;
            }
            if(SyncState == CloudSyncState.Idle)
            {
                Logger.LogWarn(this, "FinalizeSyncWithCloud: cloud state is already CloudSyncState.Idle");
                return;
            }
            if (SynchronizationInProgress)
            {
                Logger.LogWarn(this, "FinalizeSyncWithCloud: synchronization is still in progress");
                return;
            }
            Logger.LogInfo(this, "FinalizeSyncWithCloud: setting SyncState to Idle");
            SyncState = CloudSyncState.Idle;
            DateTime syncTime = DateTime.Now;
            application.View.CloudServiceView.LastSyncDate = syncTime;
            application.Configuration.LastSyncDate = syncTime;
		}

        /// <summary>
        /// Undoes both steps UploadLocalBooksToCloud takes before UploadToCloud.
        /// </summary>
        private void CleanupBookUploadResource(LocalBook book)
        {
            book.UploadToCloudProcessComplete -= this.OnBookUploadToCloudProcessComplete;
            booksUploadingToCloudInProgress.Remove(book);
        }
		#endregion
	}
}
