/*
 * Bridges a COM connection point to .NET delegates for two cloud request events, progress and
 * completion. Each add wraps its handler in a new sink helper, registers it with Advise, and keeps
 * it, with its cookie, in one list shared by both events. The connection point is fetched on the
 * first add of either event and released when the last helper of either event is removed. Adds and
 * removes lock the provider.
 */
#pragma warning disable 1591

namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;


    internal sealed partial class _ICloudRequestEvents_EventProvider : _ICloudRequestEvents_Event, IDisposable
    {
        /// <summary>
        /// The cast throws InvalidCastException if the object is not a connection point container;
        /// nothing else happens until the first add.
        /// </summary>
        public _ICloudRequestEvents_EventProvider(Object pContainer)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
        }

        /// <summary>
        /// Runs from either add method while no connection point is held. It fetches the connection
        /// point for the interface ID in these bytes and starts an empty list for both events.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;

            Guid tmp = new Guid(new Byte[] {
                0xb9, 0xce, 0x4f, 0x17, 0x5a, 0x67, 0x61, 0x42,
                0x92, 0x29, 0x99, 0x5f, 0x57, 0x86, 0x96, 0xed
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Adding one handler twice gives two helpers and two Advise registrations, so it fires
        /// twice per event.
        /// </summary>
        public void add_OnRequestProgress(_ICloudRequestEvents_OnRequestProgressEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _ICloudRequestEvents_SinkHelper helper = new _ICloudRequestEvents_SinkHelper();
                Int32 nCookie = 0;
                // The cookie returned here is the only way Unadvise can later detach this helper.
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnRequestProgressDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Removes the first helper whose progress delegate equals the handler; helpers for
        /// completion have this field null and are skipped.
        /// </summary>
        public void remove_OnRequestProgress(_ICloudRequestEvents_OnRequestProgressEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _ICloudRequestEvents_SinkHelper helper = (_ICloudRequestEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnRequestProgressDelegate != null && helper.m_OnRequestProgressDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // The count is taken before removal and covers both events. With one
                            // progress and one completion helper, removing progress sees 2 and
                            // keeps the connection point; removing completion then sees 1 and
                            // releases it.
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
        public void add_OnRequestComplete(_ICloudRequestEvents_OnRequestCompleteEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _ICloudRequestEvents_SinkHelper helper = new _ICloudRequestEvents_SinkHelper();
                Int32 nCookie = 0;
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnRequestCompleteDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Same scan on the completion delegate; an unknown handler or a null list changes nothing.
        /// </summary>
        public void remove_OnRequestComplete(_ICloudRequestEvents_OnRequestCompleteEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _ICloudRequestEvents_SinkHelper helper = (_ICloudRequestEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnRequestCompleteDelegate != null && helper.m_OnRequestCompleteDelegate.Equals(handler))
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

        public void Dispose()
        {
            // Cleanup unadvises the sinks, so SuppressFinalize keeps the runtime from finalizing
            // this object.
            Cleanup();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Set once by the constructor and read only by Init.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null before the first add and after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means Init must run on the next add.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
    }
}

#pragma warning restore 1591
