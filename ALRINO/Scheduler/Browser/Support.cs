using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;

namespace ALRINO.Scheduler
{
	/// <summary>
	/// Tells whether this is the only running instance of a program, by a named mutex held for the
	/// object's life.
	/// </summary>
	public class SingleProgramInstance : IDisposable
	{
		private Mutex m_Mutex;
		private bool m_Owned;

		public SingleProgramInstance(string name)
		{
			m_Mutex = new Mutex(true, name, out m_Owned);
		}

		public bool IsSingleInstance { get { return m_Owned; } }

		/// <summary>Brings the other running instance of this program to the front.</summary>
		public void RaiseOtherProcess()
		{
			Process me = Process.GetCurrentProcess();
			foreach (Process p in Process.GetProcessesByName(me.ProcessName))
				if (p.Id != me.Id)
				{
					try { Microsoft.VisualBasic.Interaction.AppActivate(p.Id); }
					catch (Exception) { }
					return;
				}
		}

		public void Dispose()
		{
			if (m_Owned)
				m_Mutex.ReleaseMutex();
			m_Mutex.Close();
		}
	}
}

namespace ALRINO.Remoting
{
	/// <summary>
	/// Keeps a remote object's lease alive while registered, renewing it by RenewalTime each time
	/// the lease asks.
	/// </summary>
	public class RemoteSponsor : MarshalByRefObject, ISponsor
	{
		public TimeSpan RenewalTime = TimeSpan.FromMinutes(2);

		public void Register(MarshalByRefObject obj)
		{
			ILease lease = Lease(obj);
			if (lease != null)		// an object that lives for ever has no lease
				lease.Register(this);
		}

		public void Unregister(MarshalByRefObject obj)
		{
			ILease lease = Lease(obj);
			if (lease != null)
				lease.Unregister(this);
		}

		private static ILease Lease(MarshalByRefObject obj)
		{
			try
			{
				return (ILease)RemotingServices.GetLifetimeService(obj);
			}
			catch (RemotingException)
			{
				// Mono resolves the call against the interface a proxy was made for, which has no
				// GetLifetimeService: such an object keeps the lifetime its server gave it.
				return null;
			}
		}

		public TimeSpan Renewal(ILease lease)
		{
			return RenewalTime;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}

namespace ALRINO.Decoding
{
	/// <summary>
	/// The product licence. It holds no key, so it reports no valid licence.
	/// </summary>
	public static class License
	{
		public enum LicenseType
		{
			Demo,
			MultiUser
		}

		public static bool Valid { get { return false; } }
		public static LicenseType Type { get { return LicenseType.Demo; } }
		public static int DaysLeft { get { return 0; } }
	}
}
