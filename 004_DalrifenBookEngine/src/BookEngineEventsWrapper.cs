/*
 * Bridges COM connection-point events from the book engine to .NET delegates. Each event interface
 * has a sink helper class that implements the COM event interface, holds one delegate field per
 * event and keeps the cookie returned by Advise. Each event provider takes an object that must
 * implement IConnectionPointContainer and looks up its connection point only when the first
 * handler is added. Every added handler gets its own newly advised sink, kept in a list. Removing
 * a handler unadvises its sink, and removing the last one releases the connection point, so the
 * next add starts over with a fresh lookup.
 */
namespace Dalrifen.BookEngine {
    using System;

    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IDRMRequestEvents_SinkHelper
        : _IDRMRequestEvents {

        /// <summary>
        /// Null until a provider assigns it. Providers set only one delegate per sink, so on any
        /// given sink most of these fields stay null.
        /// </summary>
        public _IDRMRequestEvents_OnRequestProgressEventHandler m_OnRequestProgressDelegate;
        public _IDRMRequestEvents_OnRequestCompleteEventHandler m_OnRequestCompleteDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink; the provider passes it back to
        /// Unadvise when the matching handler is removed.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly can create sinks. The explicit resets match the
        /// defaults, which leaves a fresh sink with no handler and cookie 0.
        /// </summary>
        internal _IDRMRequestEvents_SinkHelper() {
            m_dwCookie = 0;
            m_OnRequestProgressDelegate = null;
            m_OnRequestCompleteDelegate = null;
        }

        /// <summary>
        /// COM calls this whenever the source raises the event. The sink is advised for the whole
        /// interface, so a sink created only for completion handlers also receives progress calls;
        /// the null check turns those into no-ops.
        /// </summary>
        public void OnRequestProgress(Dalrifen.BookEngine.ProgressInfoType type, double progress) {
            if (m_OnRequestProgressDelegate != null) {
                m_OnRequestProgressDelegate(type, progress);
            }
        }

        /// <summary>
        /// Same null-guarded forwarding. The error value is passed through unchanged, and the sink
        /// does not check it.
        /// </summary>
        public void OnRequestComplete(Dalrifen.BookEngine.Errors error) {
            if (m_OnRequestCompleteDelegate != null) {
                m_OnRequestCompleteDelegate(error);
            }
        }
    }

    internal sealed partial class _IDRMRequestEvents_EventProvider
        : _IDRMRequestEvents_Event, IDisposable {
        /// <summary>
        /// Set once by the constructor and used only by Init to find the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// List of the sinks currently advised. It is null before the first add and again after the
        /// last remove, and remove methods treat null as "nothing subscribed".
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value here is the signal add methods use to run Init, whether on first use or
        /// after the last sink was removed.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the container for the connection point that belongs to this event interface, then
        /// starts a new, empty sink list. Add methods call it under the provider lock.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pcp = null;
            // These 16 bytes form the interface identifier that the container is queried with;
            // other providers use different bytes to reach their own connection points.
            Guid g = new Guid(new byte[] { 30, 223, 155, 50, 74, 50, 242, 77, 131, 72, 133, 85, 47, 183, 42, 12 });
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pcp);
            m_ConnectionPoint = pcp;
            // A new list replaces any earlier one, so no sink from a previous round of
            // subscriptions carries over.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Runs under lock(this), as do all add and remove methods, so list changes, Advise and
        /// Unadvise calls and the lazy Init never overlap for one provider.
        /// </summary>
        public void add_OnRequestProgress(_IDRMRequestEvents_OnRequestProgressEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                // One sink per handler: adding three handlers causes three Advise calls and stores
                // three cookies, and each can be unadvised separately.
                _IDRMRequestEvents_SinkHelper eventSink = new _IDRMRequestEvents_SinkHelper();
                int cookie;
                // Advise runs before the delegate is attached, so an event arriving in between
                // reaches a sink whose delegate is still null and is skipped by its null check.
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnRequestProgressDelegate += handler;
                // The sink is stored in the list so the remove methods can find it by delegate and
                // Unadvise it with its cookie.
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// If the list is null, nothing is subscribed and the method returns. A handler that was
        /// never added is also ignored without error.
        /// </summary>
        public void remove_OnRequestProgress(_IDRMRequestEvents_OnRequestProgressEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                // Searches from the end, so the most recently added matching sink goes first.
                // Example: h added twice gives sinks at indices 0 and 1, and one remove unadvises
                // index 1. RemoveAt inside the loop is followed right away by break, so the index
                // is never used after the list shrinks.
                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IDRMRequestEvents_SinkHelper eventSinkHelper = (_IDRMRequestEvents_SinkHelper)m_aEventSinkHelpers[i];

                    // Delegate Equals compares the target object and method (and the invocation
                    // list, for multicast delegates), so a new delegate built from the same
                    // instance method matches the stored one.
                    if ((eventSinkHelper.m_OnRequestProgressDelegate != null) && (eventSinkHelper.m_OnRequestProgressDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        // Unadvise with the stored cookie stops COM from calling this sink; the
                        // sink has already been removed from the list above.
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        // When the last sink goes, both fields are reset to null, which makes the
                        // next add call Init again.
                        if (m_aEventSinkHelpers.Count == 0) {
                            // ReleaseComObject decrements the runtime-callable wrapper's reference
                            // count on the connection point before the field is cleared.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // Only one sink is removed per call, matching one Advise per add.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same add pattern as the progress event, except only the completion delegate is set on
        /// the new sink.
        /// </summary>
        public void add_OnRequestComplete(_IDRMRequestEvents_OnRequestCompleteEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IDRMRequestEvents_SinkHelper eventSink = new _IDRMRequestEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnRequestCompleteDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Same backward search and last-sink teardown as remove_OnRequestProgress, matching on the
        /// completion delegate instead.
        /// </summary>
        public void remove_OnRequestComplete(_IDRMRequestEvents_OnRequestCompleteEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IDRMRequestEvents_SinkHelper eventSinkHelper = (_IDRMRequestEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnRequestCompleteDelegate != null) && (eventSinkHelper.m_OnRequestCompleteDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer. No connection point is looked up here; that waits for the
        /// first add.
        /// </summary>
        public _IDRMRequestEvents_EventProvider(Object container) {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// Cleanup unadvises the sinks; SuppressFinalize then keeps the runtime from finalizing
        /// this object.
        /// </summary>
        public void Dispose() {
            Cleanup();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the library event interface, with the same attributes and forwarding pattern as the
    /// request sink above, but three event slots.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ILibraryEvents_SinkHelper
        : _ILibraryEvents {

        /// <summary>
        /// Like every delegate field here, it is null unless the provider assigned it when this
        /// sink was created for that event.
        /// </summary>
        public _ILibraryEvents_OnBookAddedEventHandler m_OnBookAddedDelegate;
        public _ILibraryEvents_OnBookRemovedEventHandler m_OnBookRemovedDelegate;
        public _ILibraryEvents_OnProgressLoadingEventHandler m_OnProgressLoadingDelegate;
        /// <summary>
        /// Cookie used by the library provider to Unadvise this sink.
        /// </summary>
        public int m_dwCookie;

        internal _ILibraryEvents_SinkHelper() {
            m_dwCookie = 0;
            m_OnBookAddedDelegate = null;
            m_OnBookRemovedDelegate = null;
            m_OnProgressLoadingDelegate = null;
        }

        /// <summary>
        /// Forwards the library, the book description and the added flag unchanged; with no handler
        /// set, the call does nothing.
        /// </summary>
        public void OnBookAdded(Dalrifen.BookEngine.Library lib, Dalrifen.BookEngine.BookDescription bkDesc, bool added) {
            if (m_OnBookAddedDelegate != null) {
                m_OnBookAddedDelegate(lib, bkDesc, added);
            }
        }

        /// <summary>
        /// Forwards removal notifications only if this sink was created for OnBookRemoved.
        /// </summary>
        public void OnBookRemoved(Dalrifen.BookEngine.Library lib, Dalrifen.BookEngine.BookDescription bkDesc) {
            if (m_OnBookRemovedDelegate != null) {
                m_OnBookRemovedDelegate(lib, bkDesc);
            }
        }

        /// <summary>
        /// The ended flag is passed through as-is; interpreting it is left to the handler.
        /// </summary>
        public void OnProgressLoading(Dalrifen.BookEngine.Library lib, bool ended) {
            if (m_OnProgressLoadingDelegate != null) {
                m_OnProgressLoadingDelegate(lib, ended);
            }
        }
    }

    internal sealed partial class _ILibraryEvents_EventProvider
        : _ILibraryEvents_Event, IDisposable {
        /// <summary>
        /// Container given to the constructor; read only by Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null outside an active subscription round, as in the request provider.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and again after the last remove.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Same lookup as the request provider's Init, but with this interface's identifier, so
        /// library events come from their own connection point.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pcp = null;
            // Different bytes from the other providers, so each provider binds to a different
            // connection point on the container.
            Guid g = new Guid(new byte[] { 117, 212, 107, 255, 168, 102, 104, 70, 182, 66, 180, 115, 174, 166, 220, 127 });
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pcp);
            m_ConnectionPoint = pcp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Locks, runs Init if needed, advises a new sink and records its cookie, as in the other
        /// add methods.
        /// </summary>
        public void add_OnBookAdded(_ILibraryEvents_OnBookAddedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _ILibraryEvents_SinkHelper eventSink = new _ILibraryEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnBookAddedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Removes and unadvises the last sink whose book-added delegate equals the handler; once
        /// the list is empty, the connection point is released.
        /// </summary>
        public void remove_OnBookAdded(_ILibraryEvents_OnBookAddedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _ILibraryEvents_SinkHelper eventSinkHelper = (_ILibraryEvents_SinkHelper)m_aEventSinkHelpers[i];

                    // Sinks created for other library events have a null book-added delegate and
                    // are skipped by the null test.
                    if ((eventSinkHelper.m_OnBookAddedDelegate != null) && (eventSinkHelper.m_OnBookAddedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each book-removed handler gets its own sink and cookie, separate from book-added sinks
        /// on the same connection point.
        /// </summary>
        public void add_OnBookRemoved(_ILibraryEvents_OnBookRemovedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _ILibraryEvents_SinkHelper eventSink = new _ILibraryEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnBookRemovedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Shares one list with the other library events, so removing the last book-removed handler
        /// tears down the connection point only if no other sinks remain.
        /// </summary>
        public void remove_OnBookRemoved(_ILibraryEvents_OnBookRemovedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _ILibraryEvents_SinkHelper eventSinkHelper = (_ILibraryEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnBookRemovedDelegate != null) && (eventSinkHelper.m_OnBookRemovedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        // Count reaches 0 only when every sink for every library event is gone,
                        // not just those for this event.
                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same lazy Init and per-handler Advise for loading-progress handlers.
        /// </summary>
        public void add_OnProgressLoading(_ILibraryEvents_OnProgressLoadingEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _ILibraryEvents_SinkHelper eventSink = new _ILibraryEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnProgressLoadingDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Backward search for the last matching loading-progress sink, then Unadvise, then release
        /// if the list is now empty.
        /// </summary>
        public void remove_OnProgressLoading(_ILibraryEvents_OnProgressLoadingEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _ILibraryEvents_SinkHelper eventSinkHelper = (_ILibraryEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnProgressLoadingDelegate != null) && (eventSinkHelper.m_OnProgressLoadingDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the container cast to IConnectionPointContainer; an object that is not one throws
        /// here, before any add.
        /// </summary>
        public _ILibraryEvents_EventProvider(Object container) {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// Same disposal order as the other providers: Cleanup runs first, then finalization is
        /// suppressed for this instance.
        /// </summary>
        public void Dispose() {
            Cleanup();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for the renderer event interface; its six event slots follow the same
    /// one-delegate-per-sink rule.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IRendererEvents_SinkHelper
        : _IRendererEvents {

        /// <summary>
        /// Set only on sinks created by add_OnScreenChanged; null on all other renderer sinks.
        /// </summary>
        public _IRendererEvents_OnScreenChangedEventHandler m_OnScreenChangedDelegate;
        public _IRendererEvents_OnScrollChangedEventHandler m_OnScrollChangedDelegate;
        public _IRendererEvents_OnPageChangedEventHandler m_OnPageChangedDelegate;
        public _IRendererEvents_OnFitChangedEventHandler m_OnFitChangedDelegate;
        public _IRendererEvents_OnLinkRequestedEventHandler m_OnLinkRequestedDelegate;
        public _IRendererEvents_OnSelectionChangedEventHandler m_OnSelectionChangedDelegate;
        /// <summary>
        /// Cookie for unadvising this renderer sink.
        /// </summary>
        public int m_dwCookie;

        internal _IRendererEvents_SinkHelper() {
            m_dwCookie = 0;
            m_OnScreenChangedDelegate = null;
            m_OnScrollChangedDelegate = null;
            m_OnPageChangedDelegate = null;
            m_OnFitChangedDelegate = null;
            m_OnLinkRequestedDelegate = null;
            m_OnSelectionChangedDelegate = null;
        }

        /// <summary>
        /// Parameterless event, forwarded only when a delegate is present.
        /// </summary>
        public void OnScreenChanged() {
            if (m_OnScreenChangedDelegate != null) {
                m_OnScreenChangedDelegate();
            }
        }

        /// <summary>
        /// The coordinates and zoom are passed through without any checks or conversion.
        /// </summary>
        public void OnScrollChanged(double x, double y, double zoom) {
            if (m_OnScrollChangedDelegate != null) {
                m_OnScrollChangedDelegate(x, y, zoom);
            }
        }

        /// <summary>
        /// The page index is forwarded as given; no range check happens here.
        /// </summary>
        public void OnPageChanged(int index) {
            if (m_OnPageChangedDelegate != null) {
                m_OnPageChangedDelegate(index);
            }
        }

        /// <summary>
        /// The fit type arrives as a plain int and is forwarded without mapping to any enum.
        /// </summary>
        public void OnFitChanged(int type) {
            if (m_OnFitChangedDelegate != null) {
                m_OnFitChangedDelegate(type);
            }
        }

        /// <summary>
        /// The string is handed to the handler as-is; no JSON parsing happens in the sink.
        /// </summary>
        public void OnLinkRequested(string infoJSON) {
            if (m_OnLinkRequestedDelegate != null) {
                m_OnLinkRequestedDelegate(infoJSON);
            }
        }

        /// <summary>
        /// Parameterless, like OnScreenChanged, and skipped when no delegate is set.
        /// </summary>
        public void OnSelectionChanged() {
            if (m_OnSelectionChangedDelegate != null) {
                m_OnSelectionChangedDelegate();
            }
        }
    }

    internal sealed partial class _IRendererEvents_EventProvider
        : _IRendererEvents_Event, IDisposable {
        /// <summary>
        /// Container from the constructor; only Init reads it.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds every advised renderer sink, whichever of the six events it was created for.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not initialized; add methods check it before advising.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the renderer connection point and starts an empty sink list; it runs again
        /// after a full teardown.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pcp = null;
            // Interface identifier bytes for the renderer events, distinct from the request and
            // library providers.
            Guid g = new Guid(new byte[] { 59, 223, 8, 178, 107, 188, 148, 70, 132, 114, 49, 247, 221, 181, 253, 61 });
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pcp);
            m_ConnectionPoint = pcp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Lock, lazy Init, one new advised sink per handler, cookie stored and sink recorded.
        /// </summary>
        public void add_OnScreenChanged(_IRendererEvents_OnScreenChangedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IRendererEvents_SinkHelper eventSink = new _IRendererEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnScreenChangedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Removes only the newest sink whose screen-changed delegate equals the handler; if none
        /// match, nothing changes.
        /// </summary>
        public void remove_OnScreenChanged(_IRendererEvents_OnScreenChangedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IRendererEvents_SinkHelper eventSinkHelper = (_IRendererEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnScreenChangedDelegate != null) && (eventSinkHelper.m_OnScreenChangedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        // Releasing happens only when no sink of any renderer event remains.
                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Scroll handlers get their own sinks; a sink from this method ignores the other five
        /// renderer events.
        /// </summary>
        public void add_OnScrollChanged(_IRendererEvents_OnScrollChangedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IRendererEvents_SinkHelper eventSink = new _IRendererEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnScrollChangedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Same backward search and teardown, matching on the scroll delegate.
        /// </summary>
        public void remove_OnScrollChanged(_IRendererEvents_OnScrollChangedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IRendererEvents_SinkHelper eventSinkHelper = (_IRendererEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnScrollChangedDelegate != null) && (eventSinkHelper.m_OnScrollChangedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Page-change subscriptions follow the same lazy Init and per-handler Advise.
        /// </summary>
        public void add_OnPageChanged(_IRendererEvents_OnPageChangedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IRendererEvents_SinkHelper eventSink = new _IRendererEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnPageChangedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Removes one matching page-change sink per call; adding the same handler twice needs two
        /// removes.
        /// </summary>
        public void remove_OnPageChanged(_IRendererEvents_OnPageChangedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IRendererEvents_SinkHelper eventSinkHelper = (_IRendererEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnPageChangedDelegate != null) && (eventSinkHelper.m_OnPageChangedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fit-change handlers are advised on the same connection point as every other renderer
        /// event.
        /// </summary>
        public void add_OnFitChanged(_IRendererEvents_OnFitChangedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IRendererEvents_SinkHelper eventSink = new _IRendererEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnFitChangedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Same removal rules, matching on the fit-change delegate.
        /// </summary>
        public void remove_OnFitChanged(_IRendererEvents_OnFitChangedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IRendererEvents_SinkHelper eventSinkHelper = (_IRendererEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnFitChangedDelegate != null) && (eventSinkHelper.m_OnFitChangedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Link-request handlers each get a separate sink and cookie.
        /// </summary>
        public void add_OnLinkRequested(_IRendererEvents_OnLinkRequestedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IRendererEvents_SinkHelper eventSink = new _IRendererEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnLinkRequestedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Same removal rules, matching on the link-request delegate.
        /// </summary>
        public void remove_OnLinkRequested(_IRendererEvents_OnLinkRequestedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IRendererEvents_SinkHelper eventSinkHelper = (_IRendererEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnLinkRequestedDelegate != null) && (eventSinkHelper.m_OnLinkRequestedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Selection-change subscriptions follow the same pattern, with only the selection delegate
        /// set on the new sink.
        /// </summary>
        public void add_OnSelectionChanged(_IRendererEvents_OnSelectionChangedEventHandler handler) {
            lock (this) {
                if (m_ConnectionPoint == null) {
                    Init();
                }

                _IRendererEvents_SinkHelper eventSink = new _IRendererEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(eventSink, out cookie);
                eventSink.m_dwCookie = cookie;
                eventSink.m_OnSelectionChangedDelegate += handler;
                m_aEventSinkHelpers.Add(eventSink);
            }
        }

        /// <summary>
        /// Final renderer remove; when it empties the list, the connection point is released and
        /// the next add runs Init.
        /// </summary>
        public void remove_OnSelectionChanged(_IRendererEvents_OnSelectionChangedEventHandler handler) {
            lock (this) {
                if (m_aEventSinkHelpers == null)
                    return;

                for (int i = m_aEventSinkHelpers.Count - 1; i >= 0; i--) {
                    _IRendererEvents_SinkHelper eventSinkHelper = (_IRendererEvents_SinkHelper)m_aEventSinkHelpers[i];

                    if ((eventSinkHelper.m_OnSelectionChangedDelegate != null) && (eventSinkHelper.m_OnSelectionChangedDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                        if (m_aEventSinkHelpers.Count == 0) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Cast only; the connection point is not looked up until the first add.
        /// </summary>
        public _IRendererEvents_EventProvider(Object container) {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// SuppressFinalize follows the Cleanup call so that cleanup is not queued again.
        /// </summary>
        public void Dispose() {
            Cleanup();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for cloud request events. Unlike the request sink above, every call also carries the
    /// request object, so one handler can tell concurrent requests apart.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ICloudRequestEvents_SinkHelper
        : _ICloudRequestEvents {

        public _ICloudRequestEvents_OnRequestProgressEventHandler m_OnRequestProgressDelegate;
        public _ICloudRequestEvents_OnRequestCompleteEventHandler m_OnRequestCompleteDelegate;
        /// <summary>
        /// Cookie from Advise, used when unadvising this sink.
        /// </summary>
        public int m_dwCookie;

        internal _ICloudRequestEvents_SinkHelper() {
            m_dwCookie = 0;
            m_OnRequestProgressDelegate = null;
            m_OnRequestCompleteDelegate = null;
        }

        /// <summary>
        /// The request, progress type and value p are forwarded unchanged when a handler is set.
        /// </summary>
        public void OnRequestProgress(Dalrifen.BookEngine.CloudRequest request, Dalrifen.BookEngine.ProgressInfoType type, double p) {
            if (m_OnRequestProgressDelegate != null) {
                m_OnRequestProgressDelegate(request, type, p);
            }
        }

        /// <summary>
        /// Forwards the request and its error value; with no completion handler on this sink, the
        /// call does nothing.
        /// </summary>
        public void OnRequestComplete(Dalrifen.BookEngine.CloudRequest request, Dalrifen.BookEngine.Errors err) {
            if (m_OnRequestCompleteDelegate != null) {
                m_OnRequestCompleteDelegate(request, err);
            }
        }
    }
}
