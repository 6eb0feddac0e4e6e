/*
 * Bridges .NET Tick handlers to a COM connection point on the wrapped object. The first add_Tick
 * looks up the connection point from the container, and each add advises a new sink helper holding
 * the handler and its cookie. remove_Tick unadvises the first helper whose delegate equals the
 * handler. When that was the last helper, it releases the connection point and clears the list, so
 * a later add starts over. Both methods lock on the instance.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ACP
{
    internal sealed partial class __Timer_EventProvider : __Timer_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint ptr = null;
            // The GUID of the __Timer interface names the outgoing event interface to look up in
            // the container.
            Guid guid = typeof(__Timer).GUID;
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ptr);
            this.m_ConnectionPoint = ptr;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void add_Tick(__Timer_TickEventHandler handler)
        {
            if (this.m_ConnectionPoint == null)
            {
                this.Init();
            }
            __Timer_SinkHelper helper = new __Timer_SinkHelper();
            int pdw = 0;
            // Advise returns the cookie that Unadvise needs later to detach this exact sink.
            this.m_ConnectionPoint.Advise(helper, out pdw);
            helper.m_dwCookie = pdw;
            helper.m_TickDelegate = handler;
            this.m_aEventSinkHelpers.Add(helper);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void remove_Tick(__Timer_TickEventHandler handler)
        {
            if (this.m_aEventSinkHelpers != null)
            {
                int count = this.m_aEventSinkHelpers.Count;
                int i = 0;
                if (0 < count)
                {
                    do
                    {
                        __Timer_SinkHelper helper = (__Timer_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Only the first match is removed, so a handler added twice needs two
                        // removals.
                        if ((helper.m_TickDelegate != null) && helper.m_TickDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before RemoveAt, so a count of 2 leaves one advised
                            // sink and returns early, while 1 means the list is now empty.
                            if (count > 1)
                            {
                                return;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            // Nulling here makes the next add_Tick call Init again.
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            return;
                        }
                        i++;
                    }
                    while (i < count);
                }
            }
        }

        public __Timer_EventProvider(object RCWToWrap)
        {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWToWrap;
        }

        public void Dispose()
        {
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
}
