using System;
using System.Runtime.InteropServices;

namespace Dalrifen.BookEngine
{
	/// <summary>
	///The cloud error retrieved during a cloud operation.
	/// </summary>
	[ComImport, Guid("CE79DAC1-F035-4673-94EE-2B176F4E7381"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBookError
	{
		Errors Code { [DispId(1)] get; } // the DispId must come from the engine's type library
		ErrorSeverity ErrorSeverity { [DispId(2)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///The <code>Message</code> and <code>Code</code> fields if present, are
		///the first two items in the list of parameters. The rest are list items
		///that come from the <code>Status</code> field if <code>Message</code>
		///or <code>Code</code> have not been added to the list.
		/// </summary>
		[DispId(3)]
		uint getParametersCount();
		/// <summary>
		///The <code>Message</code> and <code>Code</code> fields if present, are
		///the first two items in the list of parameters. The rest are list items
		///that come from the <code>Status</code> field if <code>Message</code>
		///or <code>Code</code> have not been added to the list.
		/// </summary>
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getParameterItem([In] uint index);
	}

	/// <summary>
	/// Every declaration below is a dual interface, so the engine is reached both through the
	/// vtable and through IDispatch. Member order fixes the vtable slots and each DispId fixes the
	/// late-bound name, so reordering members or changing an id misroutes calls with no compile
	/// error.
	/// </summary>
	[ComImport, Guid("761F32C0-12A8-4FC2-91EB-BC3756A184E5"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBookThumbnail
	{
		/// <summary>
		/// Returns the engine's success flag. The book is passed as an interface reference and is
		/// not released by this declaration.
		/// </summary>
		[DispId(1)]
		bool Generate([In, MarshalAs(UnmanagedType.Interface)] Book openedBook);
		/// <summary>
		/// The handle comes back as the pointer-sized INT_PTR alias.
		/// </summary>
		[DispId(2)]
		[return: ComAliasName("Dalrifen.BookEngine.INT_PTR")]
		IntPtr Load();
		/// <summary>
		/// Takes the same handle type that Load returns, so a value from Load can be passed
		/// straight back.
		/// </summary>
		[DispId(3)]
		bool Set([In, ComAliasName("Dalrifen.BookEngine.INT_PTR")] IntPtr thumbnailBitmap);
		/// <summary>
		/// Returns the engine's success flag, the same as Generate and Set.
		/// </summary>
		[DispId(4)]
		bool Remove();
		/// <summary>
		/// Declared after Remove so that it keeps the last vtable slot of this interface.
		/// </summary>
		[DispId(5)]
		void Close();
		bool IsExist { [DispId(6)] get; } // the DispId must come from the engine's type library
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("D82E45D5-3BD9-48B3-AA36-26061AF20591"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudAdjustBooksRequest : Dalrifen.BookEngine.ICloudRequest
	{
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		/// DispId 10 is shared by every request Init. It follows the redeclared Cancel so that the
		/// vtable matches the base layout, where Cancel comes first.
		/// </summary>
		[DispId(10)]
		void Init();
	}

	/// <summary>
	/// Not derived from ICloudRequest, so this metadata object cannot be passed to a scheduler.
	/// </summary>
	[ComImport, Guid("309C17C3-206D-480E-A178-B30A81C872B8"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudBookMetadata
	{
		/// <summary>
		/// Binds the metadata to one library entry. GetReadingLocation is meant to be called after
		/// this.
		/// </summary>
		[DispId(1)]
		void Init([In, MarshalAs(UnmanagedType.Interface)] BookDescription Description);
		bool IsValid { [DispId(2)] get; } // the DispId must come from the engine's type library
		string BookPath { [DispId(3)] get; } // the DispId must come from the engine's type library
		bool IsMetadataUploaded { [DispId(4)] get; } // the DispId must come from the engine's type library
		bool IsThumbnailUploaded { [DispId(5)] get; } // the DispId must come from the engine's type library
		bool IsMediaUploaded { [DispId(6)] get; } // the DispId must come from the engine's type library
		int ReadingLocationCount { [DispId(7)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use the return value of <code>CloudReadingLocation</code> and pass it to
		///<code>ICloudReadingLocation.AsNavigatable</code> to create a
		///<code>Dalrifen.BookEngine.INavigatable</code> object to pass to
		///<code>IRenderer.NavigateTo</code>.
		/// </summary>
		[DispId(10)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CloudReadingLocation GetReadingLocation([In] int index);
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("4BEF8D73-0233-4B69-A164-749FF2515D1B"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudGetBookDataRequest : Dalrifen.BookEngine.ICloudRequest
	{
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		/// The infoType value selects which part of the book data is fetched. It should match the
		/// value used for the matching put request.
		/// </summary>
		[DispId(10)]
		void Init([In, MarshalAs(UnmanagedType.Interface)] BookDescription Description, [In] CloudBookInfo infoType);
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("4BE478B6-D97C-4CCE-89BA-911AF9032AE4"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudGetDistributorsRequest : Dalrifen.BookEngine.ICloudRequest
	{
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		///Create a request for a Distributors request.
		/// </summary>
		[DispId(10)]
		void Init();
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("89665F9D-8E06-4744-A847-9075C085AA90"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudGetFulfilledBooksRequest : Dalrifen.BookEngine.ICloudRequest
	{
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		///Create a request for a list of books in the user library. The request returns updated
		///objects since the time specified. Results are paged and the <code>skip</code>
		///and<code>limit</code> parameters specify the number of books retrieved for each
		///request.
		/// </summary>
		[DispId(10)]
		void Init([In, MarshalAs(UnmanagedType.Interface)] DRMActivation activation, [In] DateTime since, [In] int limit, [In] int skip);
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("5625859A-5CAF-4F3F-83F3-FA49D5AF9D2C"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudPutBookDataRequest : Dalrifen.BookEngine.ICloudRequest
	{
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		/// The flag is optional with a default of false. The default applies only when the call is
		/// made from .NET, and late-bound callers must pass it explicitly.
		/// </summary>
		[DispId(10)]
		void Init([In, MarshalAs(UnmanagedType.Interface)] BookDescription Description, [In] CloudBookInfo infoType,
			[In, Optional, DefaultParameterValue(false)] bool overwriteData);
	}

	/// <summary>
	/// Holds a position taken from the cloud. It becomes usable for navigation only through
	/// AsNavigatable, which is given the opened book.
	/// </summary>
	[ComImport, Guid("34DAACE3-C5FF-49F6-9C07-BFC9F2898BF2"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudReadingLocation
	{
		DateTime LastReadTime { [DispId(1)] get; } // the DispId must come from the engine's type library
		double PageNumber { [DispId(2)] get; } // the DispId must come from the engine's type library
		bool IsOurs { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>AsNavigatable</code> to return a
		///<code>Dalrifen.BookEngine.INavigatable</code> object to pass to
		///<code>IRenderer.NavigateTo</code> to synchronize the local view to the
		///cloud reading location.
		/// </summary>
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.Interface)]
		INavigatable AsNavigatable([In, MarshalAs(UnmanagedType.Interface)] Book Book);
	}
	/// <summary>
	///Cloud requests are derived from <code>CloudRequest</code>.
	///Use it to create a request variable that contains the methods in this
	///interface, specifically, <code>Cancel</code>.
	/// </summary>
	[ComImport, Guid("61E0D182-A883-4553-977A-EACB42BF74A7"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudRequest
	{
		bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		void Cancel();
	}

	/// <summary>
	/// Accepts any request typed as CloudRequest, so every cloud request interface above can be
	/// queued here.
	/// </summary>
	[ComImport, Guid("FFCC40DA-B501-450C-8B85-E729EC566274"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICloudScheduler
	{
		/// <summary>
		/// Queues the request only. Nothing is sent until ProcessRequests runs.
		/// </summary>
		[DispId(1)]
		void ScheduleRequest([In, MarshalAs(UnmanagedType.Interface)] CloudRequest request);
		/// <summary>
		/// Drains the queued requests. It must be called again after new requests are scheduled.
		/// </summary>
		[DispId(2)]
		void ProcessRequests();
	}

	/// <summary>
	///DRM requests are derrived from the <code>DRMRequest</code>.
	///Use it to create a request variable that contains the methods in this
	///interface, specifically, <code>Cancel</code>.
	/// </summary>
	[ComImport, Guid("CAA6A904-B8E2-43F3-8A74-9C83AB47FAAF"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMRequest
	{
		bool Synchronous { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		void Cancel();
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("46916F01-4C78-4614-A6C1-4D92CFE9A78C"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMAccountJoinRequest : Dalrifen.BookEngine.IDRMRequest
	{
		new bool Synchronous { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		///Create this request to join to an Adobe Account.
		///
		/// The userID input parameter is the unencrypted login user's ID.
		///
		/// The operatorURL input parameter is the operational URL queried from
		///a named fulfillment server.
		///
		/// The titleBook input parameter is an optional starter book title.
		/// </summary>
		[DispId(10)]
		void Init([In, MarshalAs(UnmanagedType.BStr)] string userID, [In, MarshalAs(UnmanagedType.BStr)] string operatorURL, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string titleBook);
		string FollowUpURL { [DispId(11)] get; } // the DispId must come from the engine's type library
	}

	/// <summary>
	/// Keeps an index into the authentication providers. Next and Reset move that index, so their
	/// order of use decides which provider the next activation request tries.
	/// </summary>
	[ComImport, Guid("0155DF23-2B19-4B81-B6F7-4484192A0CB4"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMActivation
	{
		bool IsValid { [DispId(1)] get; } // the DispId must come from the engine's type library
		string UserName { [DispId(2)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///After an activation request is successfully processed, advance to the next
		///authentication provider.
		/// </summary>
		[DispId(3)]
		void Next();
		/// <summary>
		///If the activation request failed, reset the current authentication
		///provider index to the first authentication provider.
		/// </summary>
		[DispId(4)]
		void Reset();
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("951DDA3F-E53F-4516-8DD5-A9E24EA90979"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMActivationRequest : Dalrifen.BookEngine.IDRMRequest
	{
		new bool Synchronous { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		///Create the request to activate a device.
		///
		/// The user input parameter is a user ID such as an email address.
		///
		/// The password parameter is a <code>BStr</code> password pointer. If the
		///password is empty, BookEngine asks the user to input a password when needed
		///to activate the device.
		///
		/// The authProvider parameter is the DRM fulfillment server's named authentication
		///provider. The default authentication provider is AdobeID.
		///
		/// The allCredentials parameter allows the request to enumerate all possible
		///activation credentials. Set to <code>false</code> to use the first credential.
		/// </summary>
		[DispId(10)]
		void Init([In, MarshalAs(UnmanagedType.BStr)] string user, [In, ComAliasName("Dalrifen.BookEngine.INT_PTR")] IntPtr password, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("AdobeID")] string authProvider, [In, Optional, DefaultParameterValue(false)] bool allCredentials);
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("148425FD-23CE-47ED-B362-FB4684605167"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMCheckJoiningResultRequest : Dalrifen.BookEngine.IDRMRequest
	{
		new bool Synchronous { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		/// Takes the ACSM content itself as a string, not a path. The same is true of the
		/// fulfillment request.
		/// </summary>
		[DispId(10)]
		void Init([In, MarshalAs(UnmanagedType.BStr)] string acsmContent);
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("56089ECF-DA47-477D-9485-8B73F9A58728"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMDeactivationRequest : Dalrifen.BookEngine.IDRMRequest
	{
		new bool Synchronous { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		///Create the request to deactivate a device.
		/// </summary>
		[DispId(10)]
		void Init();
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("48C8A5AC-E7BC-40B3-9929-035651409C5C"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMFulfillmentRequest : Dalrifen.BookEngine.IDRMRequest
	{
		new bool Synchronous { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		///Create a request that connects to a named DRM fulfillment server to fulfill an
		///ACSM.
		/// </summary>
		[DispId(10)]
		void Init([In, MarshalAs(UnmanagedType.BStr)] string acsm);
		string FulfilledBookUrl { [DispId(11)] get; } // the DispId must come from the engine's type library
	}

	/// <summary>
	/// Works like the cloud scheduler but accepts only DRMRequest. Cloud and DRM requests cannot
	/// share a queue.
	/// </summary>
	[ComImport, Guid("3CC57B33-A03F-489F-8189-B7423DBFB150"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMScheduler
	{
		/// <summary>
		/// Queues the request only. Nothing is sent until ProcessRequests runs.
		/// </summary>
		[DispId(1)]
		void ScheduleRequest([In, MarshalAs(UnmanagedType.Interface)] DRMRequest request);
		/// <summary>
		/// Must be called again after new requests are scheduled.
		/// </summary>
		[DispId(2)]
		void ProcessRequests();
	}

	/// <summary>
	///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
	///complete.
	/// </summary>
	[ComImport, Guid("6D719D21-89CE-43D3-A87B-FA741B68DAA6"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDRMSyncAccountInfoRequest : Dalrifen.BookEngine.IDRMRequest
	{
		new bool Synchronous { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		new bool HasErrors { [DispId(2)] get; } // the DispId must come from the engine's type library
		new Errors ErrorCode { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Use <code>Cancel</code> to stop the request and wait for an asynchronous request to
		///complete.
		/// </summary>
		[DispId(6)]
		new void Cancel();
		/// <summary>
		/// Takes no arguments, so the request works from the engine's current activation state.
		/// </summary>
		[DispId(10)]
		void Init();
	}

	/// <summary>
	/// Exposes only background dispatch. Call it repeatedly so that queued engine work advances.
	/// </summary>
	[ComImport, Guid("A79BD71F-E422-471E-9642-4327F16D47D4"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IEngine
	{
		Library Library { [DispId(1)] get; } // the DispId must come from the engine's type library
		DRMScheduler DRMScheduler { [DispId(2)] get; } // the DispId must come from the engine's type library
		CloudScheduler CloudScheduler { [DispId(3)] get; } // the DispId must come from the engine's type library
		DRMActivation CurrentActivation { [DispId(4)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Dispatch a background task
		/// </summary>
		[DispId(5)]
		void DispatchBackgroundTasks();
	}

	/// <summary>
	/// The base members are redeclared with new and the same DispIds. This keeps the inherited
	/// vtable slots ahead of the renderer-specific members, because the runtime does not merge base
	/// interface slots into a derived ComImport interface.
	/// </summary>
	[ComImport, Guid("D2640AEC-7585-49FE-8E6F-0EEF36402770"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IEpubRenderer : Dalrifen.BookEngine.IRenderer
	{
		new double Scroll { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		new double EndPosition { [DispId(2)] get; } // the DispId must come from the engine's type library
		new double ScreenExtent { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Scroll
		/// </summary>
		[DispId(4)]
		new void ScrollBy([In] double delta);
		new int PageCount { [DispId(5)] get; } // the DispId must come from the engine's type library
		/// <summary>
		/// Call this after the host window is resized and before RenderScreen, so the page is laid
		/// out for the new size.
		/// </summary>
		[DispId(6)]
		new void UpdateScreenSize();
		/// <summary>
		/// Draws using the size taken by the last UpdateScreenSize call.
		/// </summary>
		[DispId(7)]
		new void RenderScreen();
		new int CurrentPage { [DispId(8)] get; } // the DispId must come from the engine's type library
		/// <summary>
		/// The target usually comes from ICloudReadingLocation.AsNavigatable.
		/// </summary>
		[DispId(9)]
		new void NavigateTo([In, MarshalAs(UnmanagedType.Interface)] INavigatable navigatable);
		/// <summary>
		/// The event must be set up with IMouseEvent.Init before it is passed in.
		/// </summary>
		[DispId(10)]
		void OnMouseEvent([In, MarshalAs(UnmanagedType.Interface)] MouseEvent evt);
		/// <summary>
		/// Colors are handled per highlight type as a uint. The getter and the setter use the same
		/// encoding.
		/// </summary>
		[DispId(11)]
		uint getHighlightColor([In] HighlightType hlType);
		/// <summary>
		/// Changes only the given type. Other types keep their colors.
		/// </summary>
		[DispId(12)]
		void setHighlightColor([In] HighlightType hlType, [In] uint color);
		new Selection Selection { [DispId(13)] get; } // the DispId must come from the engine's type library
		new ISurface Surface { [DispId(14)] set; } // the DispId must come from the engine's type library
		/// <summary>
		///Get Text From Current Page
		/// </summary>
		[DispId(15)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTextFromPage([In] double pagePosition, [In, Optional, DefaultParameterValue(80)] int length);
		/// <summary>
		/// Accepts any visual object, including one returned by GetVisualObject.
		/// </summary>
		[DispId(16)]
		bool IsObjectVisible([In, MarshalAs(UnmanagedType.Interface)] IVisualObject obj);
		/// <summary>
		/// The x and y values are hit-test coordinates. The types flags limit which objects can
		/// match.
		/// </summary>
		[DispId(17)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IVisualObject GetVisualObject([In] int x, [In] int y, [In] VisualObjectTypes types);
		/// <summary>
		/// Returns whether the two objects were combined.
		/// </summary>
		[DispId(18)]
		bool TryMerge([In, MarshalAs(UnmanagedType.Interface)] IVisualObject lhs, [In, MarshalAs(UnmanagedType.Interface)] IVisualObject rhs);
		/// <summary>
		/// Pairs with Resume. Calls made between the two should be expected to have no visible
		/// effect.
		/// </summary>
		[DispId(19)]
		void Suspend();
		/// <summary>
		/// Undoes a previous Suspend.
		/// </summary>
		[DispId(20)]
		void Resume();
		new IntPtr BookmarkIcon { [DispId(21)] set; } // the DispId must come from the engine's type library
		double FontSize { [DispId(24)] get; [DispId(24)] set; } // the DispId must come from the engine's type library
		/// <summary>
		/// The argument order is top, right, bottom, left, which is clockwise and not the usual
		/// left-first order.
		/// </summary>
		[DispId(26)]
		void SetMargins([In] int top, [In] int Right, [In] int bottom, [In] int Left);
	}

	/// <summary>
	/// Returns the engine's success flag. Callers should check it before using the engine.
	/// </summary>
	[ComImport, Guid("3284EF2E-A0D5-44BE-BE3A-3A605D84BA2F"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IInitialize
	{
		BookTypes BookTypes { [DispId(1)] get; [DispId(1)] set; } // the DispId must come from the engine's type library
		string Product { [DispId(2)] get; [DispId(2)] set; } // the DispId must come from the engine's type library
		string ClientVersion { [DispId(3)] get; [DispId(3)] set; } // the DispId must come from the engine's type library
		string ClientOS { [DispId(4)] get; [DispId(4)] set; } // the DispId must come from the engine's type library
		string ClientLocale { [DispId(5)] get; [DispId(5)] set; } // the DispId must come from the engine's type library
		string LibraryPath { [DispId(6)] get; [DispId(6)] set; } // the DispId must come from the engine's type library
		/// <summary>
		/// Returns false when initialization fails.
		/// </summary>
		[DispId(7)]
		bool Init();
	}

	/// <summary>
	/// Books are addressed by int index. The index functions return ints, so they can signal a
	/// missing book.
	/// </summary>
	[ComImport, Guid("396C4309-B5CA-4559-8D5D-0BB9420AC96B"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ILibrary
	{
		/// <summary>
		/// Loads synchronously when asyncLoading is false. When it is true, ProcessEvents must be
		/// called to advance loading.
		/// </summary>
		[DispId(1)]
		void Load([In] bool asyncLoading);
		/// <summary>
		/// Drives pending library events, such as the work started by an asynchronous Load.
		/// </summary>
		[DispId(2)]
		void ProcessEvents();
		int Count { [DispId(3)] get; } // the DispId must come from the engine's type library
		/// <summary>
		///Add a Book object to the library
		/// </summary>
		[DispId(4)]
		int AddBook([In, MarshalAs(UnmanagedType.Interface)] Book Book);
		/// <summary>
		///Add a custom PDF file to the library
		/// </summary>
		[DispId(5)]
		int AddCustomBook([In, MarshalAs(UnmanagedType.BStr)] string path);
		/// <summary>
		/// The index must come from AddBook, GetBookByPath or GetBookIndex.
		/// </summary>
		[DispId(6)]
		[return: MarshalAs(UnmanagedType.Interface)]
		BookDescription GetBook([In] int index);
		/// <summary>
		/// Finds the index for a file path. Use it before AddCustomBook to avoid adding the same
		/// file twice.
		/// </summary>
		[DispId(7)]
		int GetBookByPath([In, MarshalAs(UnmanagedType.BStr)] string path);
		/// <summary>
		/// Reverse lookup from a description to its index.
		/// </summary>
		[DispId(8)]
		int GetBookIndex([In, MarshalAs(UnmanagedType.Interface)] BookDescription Book);
		/// <summary>
		///Delete a book from the library
		/// </summary>
		[DispId(10)]
		void DeleteBook([In] int index);
		/// <summary>
		/// Removes every entry at once, so all previously obtained indexes stop being valid.
		/// </summary>
		[DispId(11)]
		void Clear();
	}

	/// <summary>
	/// Each message carries a severity, so callers can filter by level.
	/// </summary>
	[ComImport, Guid("70F0D49C-4F8D-4720-AE65-60AF380165F9"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ILibraryLog
	{
		string OutputFile { [DispId(1)] set; } // the DispId must come from the engine's type library
		/// <summary>
		/// Text is sent as a BSTR. A null string arrives as a null BSTR.
		/// </summary>
		[DispId(2)]
		void Write([In, MarshalAs(UnmanagedType.BStr)] string Text, [In] MessageSeverity severity);
		MessageSeverity MaxSeverity { [DispId(3)] set; } // the DispId must come from the engine's type library
	}

	/// <summary>
	/// Coordinates are given in the same space that GetVisualObject uses.
	/// </summary>
	[ComImport, Guid("829A859E-7B3F-4A81-9B16-788F20660BAA"),
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IMouseEvent
	{
		MouseInfo MouseInfo { [DispId(1)] get; } // the DispId must come from the engine's type library
		/// <summary>
		/// Sets every field in one call. It must be called before the event is passed to
		/// OnMouseEvent.
		/// </summary>
		[DispId(2)]
		void Init([In] MouseEventType mouseType, [In] MouseButton MouseButton, [In] int x, [In] int y, [In] ModifierFlags modifiers);
	}
}
