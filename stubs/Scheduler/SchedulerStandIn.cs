// STAND-IN for the scheduler engine, a host program that commands a telescope and is not rebuilt
// here. This console program does only what the suite's programs need of the engine:
// - records InstallPath (its own folder) under the registry key the data library reads;
// - creates SchedulerData.mdb from SchedulerData.sql when it is absent;
// - loads each plug-in DLL in ConstraintPlugIns/, hands it a host and creates its table;
// - serves ISchedulerRemote over IPC, with answers computed from the clock and the site in
//   Scheduler.exe.xml (section "site": latitude, longitude in degrees east, flat horizon altitude;
//   section "engine": dispatcher enabled); Log, balloons, e-mail and dispatcher wake-ups are printed;
// - raises OnDatabaseChange for each change its own database object reports;
// - takes console commands: "status <plan ID> <Pending|Deferred|Running|Completed|Failed|Disabled>"
//   sets a plan's status as the dispatcher would, and "quit" stops it.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;
using ALRINO.Scheduler;
using Microsoft.Win32;

namespace ALRINO.StandIn
{
	public class SchedulerRemote : MarshalByRefObject, ISchedulerRemote, IConstraintHost
	{
		public event DatabaseChangeEventHandler OnDatabaseChange;

		private ALRINO.Profile.Xml m_Settings;

		public SchedulerRemote(string settingsFile)
		{
			m_Settings = new ALRINO.Profile.Xml(settingsFile);
			// write the defaults out so that the settings can be seen and edited
			m_Settings.SetValue("site", "latitude", Latitude);
			m_Settings.SetValue("site", "longitude", Longitude);
			m_Settings.SetValue("site", "horizon", (double)GetHorizon(0));
			m_Settings.SetValue("engine", "dispatcher enabled", DispatcherEnabled);
		}

		public override object InitializeLifetimeService() { return null; }

		double Latitude { get { return m_Settings.GetValue("site", "latitude", 40.0); } }
		double Longitude { get { return m_Settings.GetValue("site", "longitude", -105.0); } }

		public bool DispatcherEnabled { get { return m_Settings.GetValue("engine", "dispatcher enabled", true); } }
		public bool MultiUserLicense { get { return false; } }
		public DateTime ClockUtcNow { get { return DateTime.UtcNow; } }
		public float GetHorizon(double az) { return (float)m_Settings.GetValue("site", "horizon", 10.0); }

		const double Rad = Math.PI / 180.0;

		/// <summary>Local sidereal time in hours.</summary>
		public double Lst(DateTime utc)
		{
			double d = (utc - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays;
			double gmst = 18.697374558 + 24.06570982441908 * d;
			return Range(gmst + Longitude / 15.0, 24.0);
		}

		static double Range(double v, double r) { v %= r; return (v < 0) ? v + r : v; }

		/// <summary>Altitude in degrees of RA (hours) and Dec (degrees).</summary>
		public double Altitude(double ra, double dec, DateTime utc)
		{
			double ha = (Lst(utc) - ra) * 15.0 * Rad, lat = Latitude * Rad;
			dec *= Rad;
			return Math.Asin(Math.Sin(lat) * Math.Sin(dec) + Math.Cos(lat) * Math.Cos(dec) * Math.Cos(ha)) / Rad;
		}

		public bool IsObservable(double RA, double Dec, DateTime UtcDate)
		{
			return Altitude(RA, Dec, UtcDate) >= GetHorizon(0);
		}

		public void AltAzToRaDec(double Alt, double Az, DateTime UtcDate, out double RA, out double Dec)
		{
			double alt = Alt * Rad, az = Az * Rad, lat = Latitude * Rad;
			Dec = Math.Asin(Math.Sin(lat) * Math.Sin(alt) + Math.Cos(lat) * Math.Cos(alt) * Math.Cos(az)) / Rad;
			double ha = Math.Atan2(-Math.Sin(az) * Math.Cos(alt), Math.Cos(lat) * Math.Sin(alt) - Math.Sin(lat) * Math.Cos(alt) * Math.Cos(az)) / Rad;
			RA = Range(Lst(UtcDate) - ha / 15.0, 24.0);
		}

		public void InterruptDispatcher(bool StopRunningPlans) { Console.WriteLine("InterruptDispatcher(StopRunningPlans=" + StopRunningPlans + ")"); }
		public void PopTrayBalloon(string title, string msg, ToolTipIcon icon) { Console.WriteLine("Balloon [" + icon + "] " + title + ": " + msg); }
		public void Log(string message) { Console.WriteLine("Log: " + message); }
		public void SendEmail(string subj, string msg) { Console.WriteLine("E-mail: " + subj + ": " + msg); }

		/// <summary>Hands each change of the stand-in's database on to the remote subscribers.</summary>
		public void Changed(object sender, Database.ChangeEventArgs e)
		{
			Console.WriteLine("Change: " + e.ObjectType + " " + e.ChangeType + " " + e.ID);
			DatabaseChangeEventHandler h = OnDatabaseChange;
			if (h == null)
				return;
			foreach (DatabaseChangeEventHandler d in h.GetInvocationList())
			{
				try { d(this, e); }
				catch (Exception) { OnDatabaseChange -= d; }	// the subscriber has gone
			}
		}

		// The host handed to the plug-ins: they register and log; the stand-in runs no dispatcher,
		// so nothing asks them for a judgement.
		public bool Register(IConstraintPlugIn ipi) { Console.WriteLine("Plug-in registered: " + ipi.Name + " (" + ipi.ParamSpec + ")"); return true; }
		public void Log(string message, LogLevel level) { Console.WriteLine("Plug-in log (" + level + "): " + message); }
		public DateTime RiseTime(double RA, double Dec, double Altitude) { throw new NotSupportedException("the stand-in runs no dispatcher"); }
		public DateTime SetTime(double RA, double Dec, double Altitude) { throw new NotSupportedException("the stand-in runs no dispatcher"); }
		public void SunEphem(DateTime UtcTime, out double RA, out double Dec) { throw new NotSupportedException("the stand-in runs no dispatcher"); }
		public void MoonEphem(DateTime UtcTime, out double RA, out double Dec) { throw new NotSupportedException("the stand-in runs no dispatcher"); }
		public double SunAltitude { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
		public double HoursToSunrise { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
		public bool IsMoonDown { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
		public double HoursToMoonrise { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
		public double HoursToMoonset { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
		public double MoonDistance(double RA, double Dec) { throw new NotSupportedException("the stand-in runs no dispatcher"); }
		public double MoonPhase { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
		public double MoonIllumination { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
		public SkyConditionValue SkyCondition { get { throw new NotSupportedException("the stand-in runs no dispatcher"); } }
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Database.RegistryKey))
				k.SetValue("InstallPath", dir);
			string mdb = Path.Combine(dir, "SchedulerData.mdb");
			if (!File.Exists(mdb))
			{
				System.Data.OleDb.JetEngine.CreateDatabase(mdb, Path.Combine(dir, "SchedulerData.sql"));
				Console.WriteLine("Created " + mdb);
			}

			SchedulerRemote remote = new SchedulerRemote(Path.Combine(dir, "Scheduler.exe.xml"));
			Database db = new Database();
			db.ConnectNoConstraints();
			foreach (string dll in Directory.GetFiles(Path.Combine(dir, "ConstraintPlugIns"), "*.dll"))
				foreach (Type t in Assembly.LoadFrom(dll).GetTypes())
					if (typeof(IConstraintPlugIn).IsAssignableFrom(t) && !t.IsAbstract)
					{
						IConstraintPlugIn p = (IConstraintPlugIn)Activator.CreateInstance(t);
						p.Host = remote;
						db.CreateExtensionTable(p.Name, p.ParamSpec);
					}
			db.OnObjectChange += new Database.ChangeEventHandler(remote.Changed);

			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			provider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			IDictionary props = new Hashtable();
			string[] url = SchedulerRemoteAddress.Url.Split('/');	// ipc://<port>/<object>
			props["portName"] = url[2];
			ChannelServices.RegisterChannel(new IpcChannel(props, new BinaryClientFormatterSinkProvider(), provider), false);
			RemotingServices.Marshal(remote, url[3], typeof(ISchedulerRemote));
			Console.WriteLine("Serving " + SchedulerRemoteAddress.Url + "; local sidereal time now " + remote.Lst(DateTime.UtcNow).ToString("0.000") + " h");
			Console.WriteLine("Commands: status <plan ID> <status>, quit");

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0)
					continue;
				if (w[0] == "quit")
					break;
				try
				{
					if (w[0] != "status" || w.Length != 3)
						throw new ArgumentException("usage: status <plan ID> <Pending|Deferred|Running|Completed|Failed|Disabled>");
					Plan.StatusValue status = (Plan.StatusValue)Enum.Parse(typeof(Plan.StatusValue), w[2], true);
					if (!Enum.IsDefined(typeof(Plan.StatusValue), status))
						throw new ArgumentException("No status " + w[2]);
					int id = int.Parse(w[1]);
					Plan p = null;	// looked up in the list: Database.Plan(int) is left unusable by a missing ID
					foreach (Plan q in db.Plans())
						if (q.ID == id)
							p = q;
					if (p == null)
						throw new ArgumentException("No plan " + w[1]);
					p.Status = status;
					p.UpdateStatus();
					Console.WriteLine("Plan " + p.ID + " (" + p.Name + ") is " + p.Status);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex.Message);
				}
			}
			db.Disconnect();
		}
	}
}
