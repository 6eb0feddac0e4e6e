using System;
using ChangeEventArgs = ALRINO.Scheduler.Database.ChangeEventArgs;

namespace ALRINO.Scheduler
{
	public partial class BrowserForm
	{
		/// <summary>
		/// Receives the scheduler's database changes and queues them for refreshTimer_Tick.
		/// </summary>
		public class DBChangeEventSink : RemotableChangeEventSink
		{
			protected override void InternalChangeEvent(object sender, ChangeEventArgs e)
			{
				lock (frmMain.m_PndChgEvts.SyncRoot)
					frmMain.m_PndChgEvts.Add(e);
			}
		}
	}
}
