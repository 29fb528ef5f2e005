/*
 * Bridges a COM connection point to .NET delegates for the OnPropertiesChange event. Each added
 * handler is wrapped in its own sink helper, registered with the source through Advise, and kept
 * in a list together with the cookie that Advise returns. The connection point is looked up on the
 * first add and released when the last helper is removed, so a later add looks it up again. Add
 * and remove both lock the provider, so the list and the connection point change under the same
 * lock.
 */
#pragma warning disable 1591

namespace Dalrifen.BookEngine
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;


    /// <summary>
    /// Sink object handed to the COM source. ClassInterfaceType.None means COM sees only the
    /// implemented event interface. Each instance holds one handler and the cookie that undoes its
    /// registration.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IBookDescriptionEvents_SinkHelper : _IBookDescriptionEvents
    {
        internal _IBookDescriptionEvents_SinkHelper()
        {
            // The cookie stays 0 until the add method stores the one Advise returns.
            m_dwCookie = 0;
        }
        public void OnPropertiesChange(BookDescription pDescription)
        {
            // A helper whose delegate was never set ignores the call instead of throwing.
            if (m_OnPropertiesChangeDelegate != null)
                m_OnPropertiesChangeDelegate(pDescription);
        }
        public _IBookDescriptionEvents_OnPropertiesChangeEventHandler m_OnPropertiesChangeDelegate;
        public int m_dwCookie;
    }

    internal sealed partial class _IBookDescriptionEvents_EventProvider : _IBookDescriptionEvents_Event, IDisposable
    {
        public _IBookDescriptionEvents_EventProvider(Object pContainer)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
        }

        /// <summary>
        /// Runs only while no connection point is held, that is before the first add or after the
        /// last remove. It asks the container for the connection point of the interface ID in these
        /// bytes and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;

            Guid tmp = new Guid(new Byte[] {
                0x48, 0x7c, 0x36, 0x27, 0xdb, 0x2d, 0xee, 0x4d,
                0xb4, 0x5b, 0x7c, 0xd2, 0xa9, 0x16, 0xcc, 0x58
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new ArrayList();
        }
        public void add_OnPropertiesChange(_IBookDescriptionEvents_OnPropertiesChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBookDescriptionEvents_SinkHelper helper = new _IBookDescriptionEvents_SinkHelper();
                Int32 nCookie = 0;
                // If Advise throws, the helper never reaches the list, so nothing is left to
                // unadvise.
                m_ConnectionPoint.Advise(helper, out nCookie);

                helper.m_dwCookie = nCookie;
                helper.m_OnPropertiesChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }
        public void remove_OnPropertiesChange(_IBookDescriptionEvents_OnPropertiesChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 nHelperCount = m_aEventSinkHelpers.Count;
                    for (Int32 nHelper = 0; nHelper < nHelperCount; nHelper++)
                    {
                        _IBookDescriptionEvents_SinkHelper helper = (_IBookDescriptionEvents_SinkHelper)m_aEventSinkHelpers[nHelper];
                        if (helper.m_OnPropertiesChangeDelegate != null && helper.m_OnPropertiesChangeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(nHelper);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // nHelperCount is the count before RemoveAt, so 1 means the list is
                            // now empty; both fields then go null, and the next add runs Init
                            // again.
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
        /// SuppressFinalize stops the runtime from finalizing this object after Cleanup.
        /// </summary>
        public void Dispose()
        {
            Cleanup();
            GC.SuppressFinalize(this);
        }
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
    }
}

#pragma warning restore 1591
