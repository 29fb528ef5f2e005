/*
 * The event providers the runtime uses for the engine's event interfaces. Each partial class
 * implements its _Event interface explicitly, forwarding every add and remove to the provider's
 * own add_ and remove_ methods. Each one's Cleanup hands its connection point and sink list to
 * EventSinks.Release, together with a lambda that reads each sink helper's m_dwCookie. Release
 * holds the unadvise-and-release steps for all seven providers.
 */
namespace Dalrifen.BookEngine
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;

	internal sealed partial class _IBookEvents_EventProvider
	{
		/// <summary>
		/// This is an explicit implementation, so the event is reachable only through
		/// _IBookEvents_Event, and the accessors add no logic of their own.
		/// </summary>
		event _IBookEvents_OnOpenReportEventHandler _IBookEvents_Event.OnOpenReport
		{
			add { add_OnOpenReport(value); }
			remove { remove_OnOpenReport(value); }
		}

		event _IBookEvents_OnPasswordRequestEventHandler _IBookEvents_Event.OnPasswordRequest
		{
			add { add_OnPasswordRequest(value); }
			remove { remove_OnPasswordRequest(value); }
		}

		event _IBookEvents_OnProgressNotificationEventHandler _IBookEvents_Event.OnProgressNotification
		{
			add { add_OnProgressNotification(value); }
			remove { remove_OnProgressNotification(value); }
		}

		event _IBookEvents_OnReportErrorEventHandler _IBookEvents_Event.OnReportError
		{
			add { add_OnReportError(value); }
			remove { remove_OnReportError(value); }
		}

		event _IBookEvents_OnBookmarkAddedEventHandler _IBookEvents_Event.OnBookmarkAdded
		{
			add { add_OnBookmarkAdded(value); }
			remove { remove_OnBookmarkAdded(value); }
		}

		event _IBookEvents_OnBookmarkRemovingEventHandler _IBookEvents_Event.OnBookmarkRemoving
		{
			add { add_OnBookmarkRemoving(value); }
			remove { remove_OnBookmarkRemoving(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			// The lambda's parameter type fixes T, so every entry in m_aEventSinkHelpers must be
			// an _IBookEvents_SinkHelper, or the cast in Release's foreach throws
			// InvalidCastException.
			EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, (_IBookEvents_SinkHelper helper) => helper.m_dwCookie);
		}
	}

	internal sealed partial class _IRendererEvents_EventProvider
	{
		event _IRendererEvents_OnScreenChangedEventHandler _IRendererEvents_Event.OnScreenChanged
		{
			add { add_OnScreenChanged(value); }
			remove { remove_OnScreenChanged(value); }
		}

		event _IRendererEvents_OnScrollChangedEventHandler _IRendererEvents_Event.OnScrollChanged
		{
			add { add_OnScrollChanged(value); }
			remove { remove_OnScrollChanged(value); }
		}

		event _IRendererEvents_OnPageChangedEventHandler _IRendererEvents_Event.OnPageChanged
		{
			add { add_OnPageChanged(value); }
			remove { remove_OnPageChanged(value); }
		}

		event _IRendererEvents_OnFitChangedEventHandler _IRendererEvents_Event.OnFitChanged
		{
			add { add_OnFitChanged(value); }
			remove { remove_OnFitChanged(value); }
		}

		event _IRendererEvents_OnLinkRequestedEventHandler _IRendererEvents_Event.OnLinkRequested
		{
			add { add_OnLinkRequested(value); }
			remove { remove_OnLinkRequested(value); }
		}

		event _IRendererEvents_OnSelectionChangedEventHandler _IRendererEvents_Event.OnSelectionChanged
		{
			add { add_OnSelectionChanged(value); }
			remove { remove_OnSelectionChanged(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, (_IRendererEvents_SinkHelper helper) => helper.m_dwCookie);
		}
	}

	internal sealed partial class _IDRMRequestEvents_EventProvider
	{
		event _IDRMRequestEvents_OnRequestProgressEventHandler _IDRMRequestEvents_Event.OnRequestProgress
		{
			add { add_OnRequestProgress(value); }
			remove { remove_OnRequestProgress(value); }
		}

		event _IDRMRequestEvents_OnRequestCompleteEventHandler _IDRMRequestEvents_Event.OnRequestComplete
		{
			add { add_OnRequestComplete(value); }
			remove { remove_OnRequestComplete(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, (_IDRMRequestEvents_SinkHelper helper) => helper.m_dwCookie);
		}
	}

	internal sealed partial class _ICloudRequestEvents_EventProvider
	{
		event _ICloudRequestEvents_OnRequestProgressEventHandler _ICloudRequestEvents_Event.OnRequestProgress
		{
			add { add_OnRequestProgress(value); }
			remove { remove_OnRequestProgress(value); }
		}

		event _ICloudRequestEvents_OnRequestCompleteEventHandler _ICloudRequestEvents_Event.OnRequestComplete
		{
			add { add_OnRequestComplete(value); }
			remove { remove_OnRequestComplete(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			// Here T is _ICloudRequestEvents_SinkHelper; the Cleanup methods differ only in this
			// helper type.
			EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, (_ICloudRequestEvents_SinkHelper helper) => helper.m_dwCookie);
		}
	}

	internal sealed partial class _ILibraryEvents_EventProvider
	{
		event _ILibraryEvents_OnBookAddedEventHandler _ILibraryEvents_Event.OnBookAdded
		{
			add { add_OnBookAdded(value); }
			remove { remove_OnBookAdded(value); }
		}

		event _ILibraryEvents_OnBookRemovedEventHandler _ILibraryEvents_Event.OnBookRemoved
		{
			add { add_OnBookRemoved(value); }
			remove { remove_OnBookRemoved(value); }
		}

		event _ILibraryEvents_OnProgressLoadingEventHandler _ILibraryEvents_Event.OnProgressLoading
		{
			add { add_OnProgressLoading(value); }
			remove { remove_OnProgressLoading(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, (_ILibraryEvents_SinkHelper helper) => helper.m_dwCookie);
		}
	}

	internal sealed partial class _ISearcherEvents_EventProvider
	{
		event _ISearcherEvents_OnReportSearchProgressEventHandler _ISearcherEvents_Event.OnReportSearchProgress
		{
			add { add_OnReportSearchProgress(value); }
			remove { remove_OnReportSearchProgress(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, (_ISearcherEvents_SinkHelper helper) => helper.m_dwCookie);
		}
	}

	internal sealed partial class _IBookDescriptionEvents_EventProvider
	{
		event _IBookDescriptionEvents_OnPropertiesChangeEventHandler _IBookDescriptionEvents_Event.OnPropertiesChange
		{
			add { add_OnPropertiesChange(value); }
			remove { remove_OnPropertiesChange(value); }
		}

		/// <summary>
		/// Unadvises every sink still connected and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			// The last provider follows the same pattern, with _IBookDescriptionEvents_SinkHelper
			// as T.
			EventSinks.Release(ref m_ConnectionPoint, ref m_aEventSinkHelpers, (_IBookDescriptionEvents_SinkHelper helper) => helper.m_dwCookie);
		}
	}

	/// <summary>
	/// Holds the connection-point teardown that every provider's Cleanup shares.
	/// </summary>
	internal static class EventSinks
	{
		/// <summary>
		/// What each provider's Dispose does: the sinks left in the list are unadvised by their cookie.
		/// </summary>
		internal static void Release<T>(ref IConnectionPoint connectionPoint, ref ArrayList sinks, Func<T, int> cookie)
		{
			// A null connection point makes the call return at once, and since Release nulls it at
			// the end, a second call does nothing.
			if (connectionPoint == null)
			{
				return;
			}
			// sinks must be non-null whenever the connection point is set, or the foreach throws;
			// if an Unadvise throws, the loop stops and both ref fields keep their values.
			foreach (T sink in sinks)
			{
				// The cookie read from each helper identifies that sink's connection to Unadvise,
				// so only that sink is detached.
				connectionPoint.Unadvise(cookie(sink));
			}
			// Marshal.ReleaseComObject drops the runtime callable wrapper's reference to the
			// connection point; using the old reference afterwards raises
			// InvalidComObjectException.
			Marshal.ReleaseComObject(connectionPoint);
			// Both fields are passed by ref, so clearing them here clears the provider's own
			// fields, which later Release calls rely on.
			connectionPoint = null;
			sinks = null;
		}
	}
}
