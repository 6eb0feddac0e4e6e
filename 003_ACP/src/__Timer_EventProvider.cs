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
            Guid jguid;
            {
                byte[] data = new byte[16];
                data[0] = 0xca;
                data[1] = 0xf7;
                data[2] = 0xa5;
                data[3] = 0xd8;
                data[4] = 0xf2;
                data[5] = 0x1c;
                data[6] = 0xfd;
                data[7] = 0x4d;
                data[8] = 0x86;
                data[9] = 80;
                data[10] = 0xf6;
                data[11] = 0x29;
                data[12] = 0x41;
                data[13] = 0x58;
                data[14] = 0x22;
                data[15] = 9;
                jguid = new Guid(data);
            }
            this.m_ConnectionPointContainer.FindConnectionPoint(ref jguid, out ptr);
            this.m_ConnectionPoint = ptr;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void add_Tick(__Timer_TickEventHandler handler)
        {
            // The connection point is looked up lazily on the first subscription.
            if (this.m_ConnectionPoint == null)
            {
                this.Init();
            }
            __Timer_SinkHelper helper = new __Timer_SinkHelper();
            int pdw = 0;
            this.m_ConnectionPoint.Advise(helper, out pdw);
            // The cookie from Advise is kept on the sink because Unadvise needs it.
            helper.m_dwCookie = pdw;
            helper.m_TickDelegate = handler;
            this.m_aEventSinkHelpers.Add(helper);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void remove_Tick(__Timer_TickEventHandler handler)
        {
            // Removing with no active subscription does nothing.
            if (this.m_aEventSinkHelpers != null)
            {
                int count = this.m_aEventSinkHelpers.Count;
                int num2 = 0;
                if (0 < count)
                {
                    do
                    {
                        __Timer_SinkHelper helper = (__Timer_SinkHelper) this.m_aEventSinkHelpers[num2];
                        // Only the first sink whose delegate equals the handler is removed; a
                        // handler added twice needs two removals.
                        if ((helper.m_TickDelegate != null) && helper.m_TickDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(num2);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before RemoveAt, so a value above 1 means other sinks
                            // are still advised and the shared connection point stays open.
                            if (count > 1)
                            {
                                return;
                            }
                            // After the last sink is unadvised, the connection point is released
                            // and both fields are nulled, so the next add_Tick runs Init again.
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            return;
                        }
                        num2++;
                    }
                    while (num2 < count);
                }
            }
        }

        public __Timer_EventProvider(object RCWToWrap)
        {
            // The cast throws InvalidCastException if the wrapped object lacks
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
