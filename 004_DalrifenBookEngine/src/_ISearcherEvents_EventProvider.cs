/*
 * Bridges a COM connection point to .NET delegates for the searcher's progress event, which
 * carries a hit count, a processed count and a percentage. Each added handler gets its own sink
 * helper, registered through Advise, and is kept in a list with its cookie. The connection point
 * is fetched on the first add and released when the last helper is removed. Add and remove lock
 * the provider.
 */
#pragma warning disable 1591

namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;


    /// <summary>
    /// ClassInterfaceType.None lets COM see only the event interface. Each instance carries one
    /// handler and its cookie.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ISearcherEvents_SinkHelper : _ISearcherEvents
    {
        internal _ISearcherEvents_SinkHelper()
        {
            // Stays 0 until Advise supplies the real cookie.
            m_dwCookie = 0;
        }
        public void OnReportSearchProgress(int uHitCount, int uProcessedCount, double percentDone)
        {
            // Values go to the handler exactly as the source passed them; with no delegate set,
            // the call does nothing.
            if (m_OnReportSearchProgressDelegate != null)
                m_OnReportSearchProgressDelegate(uHitCount, uProcessedCount, percentDone);
        }
        public _ISearcherEvents_OnReportSearchProgressEventHandler m_OnReportSearchProgressDelegate;
        public int m_dwCookie;
    }

    internal sealed partial class _ISearcherEvents_EventProvider : _ISearcherEvents_Event, IDisposable
    {
        public _ISearcherEvents_EventProvider(Object pContainer)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
        }

        /// <summary>
        /// Runs only while no connection point is held. It fetches the connection point for the
        /// interface ID in these bytes and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;

            Guid tmp = new Guid(new Byte[] {
                0x79, 0xa7, 0x59, 0x50, 0xe0, 0x17, 0x10, 0x4c,
                0x80, 0x7a, 0x52, 0x0e, 0x15, 0x74, 0xe1, 0x44
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new ArrayList();
        }
        public void add_OnReportSearchProgress(_ISearcherEvents_OnReportSearchProgressEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _ISearcherEvents_SinkHelper helper = new _ISearcherEvents_SinkHelper();
                Int32 nCookie = 0;
                // If Advise throws, the helper is not added, so the list holds only registered
                // helpers.
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnReportSearchProgressDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        /// <summary>
        /// Finds the first helper whose delegate equals the handler, removes it and unadvises it; a
        /// handler added twice needs two removes.
        /// </summary>
        public void remove_OnReportSearchProgress(_ISearcherEvents_OnReportSearchProgressEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _ISearcherEvents_SinkHelper helper = (_ISearcherEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnReportSearchProgressDelegate != null && helper.m_OnReportSearchProgressDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // The count is taken before removal, so 1 means the list is now empty.
                            // Releasing and nulling both fields makes the next add run Init again.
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
        /// SuppressFinalize keeps the runtime from finalizing this object after Cleanup.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null before the first add and after the last remove, so remove does nothing then.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
    }
}

#pragma warning restore 1591
