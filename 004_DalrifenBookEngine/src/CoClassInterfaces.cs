/*
 * Declares the coclass interfaces that the rest of the code uses in place of the engine's raw
 * interfaces. Each one pairs a ComImport GUID with a CoClass attribute, so the C# compiler turns
 * new Book() into creating a BookClass object and casting it to Book. Each also inherits the
 * engine interface it exposes and, where the object raises events, the matching _Event interface,
 * so handlers can be attached straight to the variable. Types that also list IDisposable can be
 * used in a using statement.
 */
namespace Dalrifen.BookEngine
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	// The coclass interfaces, in the shape tlbimp gives them: each has the IID of its coclass's
	// default interface, so new X() creates XClass. The IIDs of NavigatableLocation and
	// SearchResult (INavigatable, ISearchResult) and the mscorlib ones of Disposable,
	// EnumerableCollection and CollectionEnumerator must come from the engine's type library.

	[ComImport, Guid("628359FA-6EAD-460C-8D50-EC014E0C9C48"), CoClass(typeof(BookClass))]
	public interface Book : IBook, _IBookEvents_Event
	{
	}

	/// <summary>
	/// BaseRenderer, PdfRenderer and EpubRenderer all inherit _IRendererEvents_Event, so a handler
	/// for OnPageChanged or any other renderer event attaches the same way to any of the three.
	/// </summary>
	[ComImport, Guid("27AD6199-9D06-4ADC-9251-77F07CCACA1F"), CoClass(typeof(BaseRendererClass))]
	public interface BaseRenderer : IRenderer, _IRendererEvents_Event
	{
	}

	[ComImport, Guid("18908B4E-27C7-481F-BA57-1F49C05AAE88"), CoClass(typeof(PdfRendererClass))]
	public interface PdfRenderer : IPdfRenderer, _IRendererEvents_Event
	{
	}

	[ComImport, Guid("D2640AEC-7585-49FE-8E6F-0EEF36402770"), CoClass(typeof(EpubRendererClass))]
	public interface EpubRenderer : IEpubRenderer, _IRendererEvents_Event
	{
	}

	/// <summary>
	/// BookError, BookThumbnail, TOCNode and several types further down list no _Event interface,
	/// so no events can be attached through them.
	/// </summary>
	[ComImport, Guid("CE79DAC1-F035-4673-94EE-2B176F4E7381"), CoClass(typeof(BookErrorClass))]
	public interface BookError : IBookError
	{
	}

	[ComImport, Guid("761F32C0-12A8-4FC2-91EB-BC3756A184E5"), CoClass(typeof(BookThumbnailClass))]
	public interface BookThumbnail : IBookThumbnail
	{
	}

	[ComImport, Guid("6C761A24-CFEE-4785-8CD0-C68C985E0935"), CoClass(typeof(SearcherClass))]
	public interface Searcher : ISearcher, _ISearcherEvents_Event
	{
	}

	[ComImport, Guid("D280A0DE-F51A-49E0-9E83-E82D5D539467"), CoClass(typeof(TOCNodeClass))]
	public interface TOCNode : ITOCNode
	{
	}

	/// <summary>
	/// MouseEvent also inherits IDisposable, so code can end its use with a using statement.
	/// </summary>
	[ComImport, Guid("829A859E-7B3F-4A81-9B16-788F20660BAA"), CoClass(typeof(MouseEventClass))]
	public interface MouseEvent : IMouseEvent, IDisposable
	{
	}

	[ComImport, Guid("00000000-0000-0000-0000-0000000000A1"), CoClass(typeof(NavigatableLocationClass))]
	public interface NavigatableLocation : INavigatable
	{
	}

	[ComImport, Guid("00000000-0000-0000-0000-0000000000A2"), CoClass(typeof(SearchResultClass))]
	public interface SearchResult : ISearchResult
	{
	}

	[ComImport, Guid("A79BD71F-E422-471E-9642-4327F16D47D4"), CoClass(typeof(EngineClass))]
	public interface Engine : IEngine
	{
	}

	[ComImport, Guid("3284EF2E-A0D5-44BE-BE3A-3A605D84BA2F"), CoClass(typeof(InitializeClass))]
	public interface Initialize : IInitialize
	{
	}

	[ComImport, Guid("805D7A98-D4AF-3F0F-967F-E5CF45312D2C"), CoClass(typeof(DisposableClass))]
	public interface Disposable : IDisposable
	{
	}

	/// <summary>
	/// EnumerableCollection and CollectionEnumerator inherit the non-generic IEnumerable and
	/// IEnumerator, so foreach works over an EnumerableCollection, with each item typed as object
	/// until it is cast.
	/// </summary>
	[ComImport, Guid("496B0ABE-CDEE-11D3-88E8-00902754C43A"), CoClass(typeof(EnumerableCollectionClass))]
	public interface EnumerableCollection : IEnumerable
	{
	}

	[ComImport, Guid("496B0ABF-CDEE-11D3-88E8-00902754C43A"), CoClass(typeof(CollectionEnumeratorClass))]
	public interface CollectionEnumerator : IEnumerator
	{
	}

	/// <summary>
	/// Every cloud request type inherits _ICloudRequestEvents_Event, whose handlers receive the
	/// CloudRequest that raised the event, so one handler can serve several requests and tell them
	/// apart by that argument.
	/// </summary>
	[ComImport, Guid("61E0D182-A883-4553-977A-EACB42BF74A7"), CoClass(typeof(CloudRequestClass))]
	public interface CloudRequest : ICloudRequest, _ICloudRequestEvents_Event
	{
	}

	[ComImport, Guid("D82E45D5-3BD9-48B3-AA36-26061AF20591"), CoClass(typeof(CloudAdjustBooksRequestClass))]
	public interface CloudAdjustBooksRequest : ICloudAdjustBooksRequest, _ICloudRequestEvents_Event
	{
	}

	[ComImport, Guid("4BEF8D73-0233-4B69-A164-749FF2515D1B"), CoClass(typeof(CloudGetBookDataRequestClass))]
	public interface CloudGetBookDataRequest : ICloudGetBookDataRequest, _ICloudRequestEvents_Event
	{
	}

	[ComImport, Guid("4BE478B6-D97C-4CCE-89BA-911AF9032AE4"), CoClass(typeof(CloudGetDistributorsRequestClass))]
	public interface CloudGetDistributorsRequest : ICloudGetDistributorsRequest, _ICloudRequestEvents_Event
	{
	}

	[ComImport, Guid("89665F9D-8E06-4744-A847-9075C085AA90"), CoClass(typeof(CloudGetFulfilledBooksRequestClass))]
	public interface CloudGetFulfilledBooksRequest : ICloudGetFulfilledBooksRequest, _ICloudRequestEvents_Event
	{
	}

	[ComImport, Guid("5625859A-5CAF-4F3F-83F3-FA49D5AF9D2C"), CoClass(typeof(CloudPutBookDataRequestClass))]
	public interface CloudPutBookDataRequest : ICloudPutBookDataRequest, _ICloudRequestEvents_Event
	{
	}

	[ComImport, Guid("309C17C3-206D-480E-A178-B30A81C872B8"), CoClass(typeof(CloudBookMetadataClass))]
	public interface CloudBookMetadata : ICloudBookMetadata
	{
	}

	[ComImport, Guid("34DAACE3-C5FF-49F6-9C07-BFC9F2898BF2"), CoClass(typeof(CloudReadingLocationClass))]
	public interface CloudReadingLocation : ICloudReadingLocation
	{
	}

	[ComImport, Guid("FFCC40DA-B501-450C-8B85-E729EC566274"), CoClass(typeof(CloudSchedulerClass))]
	public interface CloudScheduler : ICloudScheduler
	{
	}

	/// <summary>
	/// The DRM request types share _IDRMRequestEvents_Event, whose handlers get only progress or
	/// error values and no request, so a handler shared between requests cannot tell which one
	/// called it.
	/// </summary>
	[ComImport, Guid("CAA6A904-B8E2-43F3-8A74-9C83AB47FAAF"), CoClass(typeof(DRMRequestClass))]
	public interface DRMRequest : IDRMRequest, _IDRMRequestEvents_Event
	{
	}

	/// <summary>
	/// DRMAccountJoinRequest, DRMActivationRequest and DRMDeactivationRequest are the only DRM
	/// requests here that also inherit IDisposable.
	/// </summary>
	[ComImport, Guid("46916F01-4C78-4614-A6C1-4D92CFE9A78C"), CoClass(typeof(DRMAccountJoinRequestClass))]
	public interface DRMAccountJoinRequest : IDRMAccountJoinRequest, _IDRMRequestEvents_Event, IDisposable
	{
	}

	[ComImport, Guid("951DDA3F-E53F-4516-8DD5-A9E24EA90979"), CoClass(typeof(DRMActivationRequestClass))]
	public interface DRMActivationRequest : IDRMActivationRequest, _IDRMRequestEvents_Event, IDisposable
	{
	}

	[ComImport, Guid("148425FD-23CE-47ED-B362-FB4684605167"), CoClass(typeof(DRMCheckJoiningResultRequestClass))]
	public interface DRMCheckJoiningResultRequest : IDRMCheckJoiningResultRequest, _IDRMRequestEvents_Event
	{
	}

	[ComImport, Guid("56089ECF-DA47-477D-9485-8B73F9A58728"), CoClass(typeof(DRMDeactivationRequestClass))]
	public interface DRMDeactivationRequest : IDRMDeactivationRequest, _IDRMRequestEvents_Event, IDisposable
	{
	}

	[ComImport, Guid("48C8A5AC-E7BC-40B3-9929-035651409C5C"), CoClass(typeof(DRMFulfillmentRequestClass))]
	public interface DRMFulfillmentRequest : IDRMFulfillmentRequest, _IDRMRequestEvents_Event
	{
	}

	[ComImport, Guid("6D719D21-89CE-43D3-A87B-FA741B68DAA6"), CoClass(typeof(DRMSyncAccountInfoRequestClass))]
	public interface DRMSyncAccountInfoRequest : IDRMSyncAccountInfoRequest, _IDRMRequestEvents_Event
	{
	}

	/// <summary>
	/// DRMActivation and DRMScheduler expose only their engine interfaces, with no event or
	/// disposal members added by this mapping.
	/// </summary>
	[ComImport, Guid("0155DF23-2B19-4B81-B6F7-4484192A0CB4"), CoClass(typeof(DRMActivationClass))]
	public interface DRMActivation : IDRMActivation
	{
	}

	[ComImport, Guid("3CC57B33-A03F-489F-8189-B7423DBFB150"), CoClass(typeof(DRMSchedulerClass))]
	public interface DRMScheduler : IDRMScheduler
	{
	}
}
