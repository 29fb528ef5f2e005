/*
 * Bridges the book object's COM connection point to .NET delegates for the six events of
 * _IBookEvents. Every add wraps its one handler in a fresh sink helper, registers it with Advise,
 * and stores it in a single list shared by all six events. The connection point is fetched on the
 * first add of any event and released only when the last helper of any event is removed. All adds
 * and removes lock the provider, so the list, the connection point and the cookies change
 * together.
 */
#pragma warning disable 1591

namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;


    /// <summary>
    /// One class serves all six event methods, but each instance gets only the one delegate set by
    /// the add method that created it. Calls to its other five methods find null and do nothing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IBookEvents_SinkHelper : _IBookEvents
    {
        internal _IBookEvents_SinkHelper()
        {
            // The cookie stays 0 until Advise returns a real one in the add method.
            m_dwCookie = 0;
        }
        public void OnOpenReport(Book report, BookLoadState state)
        {
            // The null check lets a helper built for another event ignore this one.
            if (m_OnOpenReportDelegate != null)
                m_OnOpenReportDelegate(report, state);
        }
        public void OnPasswordRequest(Book Report)
        {
            if (m_OnPasswordRequestDelegate != null)
                m_OnPasswordRequestDelegate(Report);
        }
        public void OnProgressNotification(Book Report, bool FinalUpdate)
        {
            if (m_OnProgressNotificationDelegate != null)
                m_OnProgressNotificationDelegate(Report, FinalUpdate);
        }
        public void OnReportError(Book Report, Errors ErrorValue)
        {
            if (m_OnReportErrorDelegate != null)
                m_OnReportErrorDelegate(Report, ErrorValue);
        }
        public void OnBookmarkAdded(Book Report, Bookmark Bookmark, int pageNo)
        {
            if (m_OnBookmarkAddedDelegate != null)
                m_OnBookmarkAddedDelegate(Report, Bookmark, pageNo);
        }
        public void OnBookmarkRemoving(Book Report, Bookmark Bookmark)
        {
            if (m_OnBookmarkRemovingDelegate != null)
                m_OnBookmarkRemovingDelegate(Report, Bookmark);
        }
        /// <summary>
        /// Exactly one of these six fields is set per helper; each remove method finds its helper
        /// by comparing the matching field.
        /// </summary>
        public _IBookEvents_OnOpenReportEventHandler m_OnOpenReportDelegate;
        public _IBookEvents_OnPasswordRequestEventHandler m_OnPasswordRequestDelegate;
        public _IBookEvents_OnProgressNotificationEventHandler m_OnProgressNotificationDelegate;
        public _IBookEvents_OnReportErrorEventHandler m_OnReportErrorDelegate;
        public _IBookEvents_OnBookmarkAddedEventHandler m_OnBookmarkAddedDelegate;
        public _IBookEvents_OnBookmarkRemovingEventHandler m_OnBookmarkRemovingDelegate;
        /// <summary>
        /// Cookie from Advise; Unadvise needs it to detach this helper from the source.
        /// </summary>
        public int m_dwCookie;
    }

    internal sealed partial class _IBookEvents_EventProvider : _IBookEvents_Event, IDisposable
    {
        /// <summary>
        /// The cast throws InvalidCastException if the object is not a connection point container.
        /// No connection point is fetched until the first add.
        /// </summary>
        public _IBookEvents_EventProvider(Object pContainer)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
        }

        /// <summary>
        /// Called from every add method while m_ConnectionPoint is null. It asks the container for
        /// the connection point of the interface ID in these bytes and starts a fresh, empty helper
        /// list for all six events.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;

            Guid tmp = new Guid(new Byte[] {
                0x79, 0x9e, 0xb8, 0xfa, 0x3d, 0x76, 0xfc, 0x47,
                0xac, 0xdb, 0x3e, 0x89, 0x86, 0xdf, 0xc5, 0x43
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Subscribing the same handler twice creates two helpers and two Advise registrations, so
        /// it runs twice per event until it is removed twice.
        /// </summary>
        public void add_OnOpenReport(_IBookEvents_OnOpenReportEventHandler handler)
        {
            lock (this)
            {
                // m_ConnectionPoint doubles as the initialized flag: it is null before the first
                // add and again after the last remove.
                if (m_ConnectionPoint == null)
                    Init();

                _IBookEvents_SinkHelper helper = new _IBookEvents_SinkHelper();
                Int32 nCookie = 0;
                // Advise hands the helper to the source as a sink and returns the cookie used
                // later by Unadvise. If it throws, the helper is never added to the list.
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnOpenReportDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Finds the first helper whose OnOpenReport delegate equals the handler (same type, target
        /// and method), removes it from the list and unadvises it. An unknown handler or an empty
        /// provider makes this a no-op.
        /// </summary>
        public void remove_OnOpenReport(_IBookEvents_OnOpenReportEventHandler handler)
        {
            lock (this)
            {
                // The list is null before any add and after the last remove, so removing then does
                // nothing.
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _IBookEvents_SinkHelper helper = (_IBookEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        // Checking the OnOpenReport field skips helpers made for the other five
                        // events, whose field here is null.
                        if (helper.m_OnOpenReportDelegate != null && helper.m_OnOpenReportDelegate.Equals(handler))
                        {
                            // The loop breaks right after this RemoveAt, so the indices that shift
                            // behind nHelper are never read.
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // nHelperCount is the count before removal and includes helpers of all
                            // six events. With one OnOpenReport and one OnReportError helper,
                            // removing OnOpenReport sees 2 and keeps the connection point;
                            // removing OnReportError next sees 1 and releases it.
                            if (nHelperCount == 1)
                            {
                                // After the release both fields go null, so the next add of any
                                // event runs Init again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as add_OnOpenReport; only the password-request delegate of the new helper
        /// is filled.
        /// </summary>
        public void add_OnPasswordRequest(_IBookEvents_OnPasswordRequestEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBookEvents_SinkHelper helper = new _IBookEvents_SinkHelper();
                Int32 nCookie = 0;
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnPasswordRequestDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Only helpers with the password-request field set can match. The connection point is
        /// released only if this was the last helper of any event.
        /// </summary>
        public void remove_OnPasswordRequest(_IBookEvents_OnPasswordRequestEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _IBookEvents_SinkHelper helper = (_IBookEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnPasswordRequestDelegate != null && helper.m_OnPasswordRequestDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (nHelperCount == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern; the new helper passes the report and the FinalUpdate flag to the handler
        /// unchanged.
        /// </summary>
        public void add_OnProgressNotification(_IBookEvents_OnProgressNotificationEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBookEvents_SinkHelper helper = new _IBookEvents_SinkHelper();
                Int32 nCookie = 0;
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnProgressNotificationDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Removes one matching progress helper; a handler added twice needs two removes.
        /// </summary>
        public void remove_OnProgressNotification(_IBookEvents_OnProgressNotificationEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _IBookEvents_SinkHelper helper = (_IBookEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnProgressNotificationDelegate != null && helper.m_OnProgressNotificationDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (nHelperCount == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern; the new helper passes the report and the error value to the handler
        /// unchanged.
        /// </summary>
        public void add_OnReportError(_IBookEvents_OnReportErrorEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBookEvents_SinkHelper helper = new _IBookEvents_SinkHelper();
                Int32 nCookie = 0;
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnReportErrorDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Removes the first helper whose error delegate equals the handler; the other events keep
        /// their registrations.
        /// </summary>
        public void remove_OnReportError(_IBookEvents_OnReportErrorEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _IBookEvents_SinkHelper helper = (_IBookEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnReportErrorDelegate != null && helper.m_OnReportErrorDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (nHelperCount == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern; the helper forwards the report, the bookmark and the page number as given.
        /// </summary>
        public void add_OnBookmarkAdded(_IBookEvents_OnBookmarkAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBookEvents_SinkHelper helper = new _IBookEvents_SinkHelper();
                Int32 nCookie = 0;
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnBookmarkAddedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Removes one bookmark-added helper; the connection point survives while any other helper
        /// remains.
        /// </summary>
        public void remove_OnBookmarkAdded(_IBookEvents_OnBookmarkAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _IBookEvents_SinkHelper helper = (_IBookEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnBookmarkAddedDelegate != null && helper.m_OnBookmarkAddedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (nHelperCount == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern; the helper forwards the report and the bookmark being removed.
        /// </summary>
        public void add_OnBookmarkRemoving(_IBookEvents_OnBookmarkRemovingEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBookEvents_SinkHelper helper = new _IBookEvents_SinkHelper();
                Int32 nCookie = 0;
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnBookmarkRemovingDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Removes one bookmark-removing helper and unadvises it with the cookie stored at add
        /// time.
        /// </summary>
        public void remove_OnBookmarkRemoving(_IBookEvents_OnBookmarkRemovingEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _IBookEvents_SinkHelper helper = (_IBookEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnBookmarkRemovingDelegate != null && helper.m_OnBookmarkRemovingDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (nHelperCount == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cleanup unadvises the sinks, and SuppressFinalize keeps the runtime from finalizing
        /// this object.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Set once by the constructor and read only by Init.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One list for the helpers of all six events; null whenever no connection point is held.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and after the last remove; every add checks it to decide
        /// whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
    }
}

#pragma warning restore 1591
