/*
 * Tests the receiver's main form without a window or Load. Receiver creates the form and its
 * config without running constructors, then sets by reflection every private field the tests use.
 * FakeScheduler stands in for the scheduler, counts interrupts and collects mail. Events are built
 * from a template file with the IVORN, date and coordinates filled in. Tick puts XML in c_EventXml
 * and calls the private timer handler, which is also where Listener leaves the events it receives.
 * Other tests cover shell-script filters, socket framing over loopback, coordinate conversion,
 * Julian dates and the config's defaults and property grid.
 */
extern alias Receiver;

using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ALRINO.Scheduler;
using ALRINO.SimpleVOEvent;
using Xunit;
using R = Receiver::ALRINO.Scheduler;

namespace ALRINO.Tests
{
	/// <summary>The scheduler as the receiver sees it, in-process.</summary>
	class FakeScheduler : MarshalByRefObject, ISchedulerRemote
	{
		/// <summary>
		/// Observable is what IsObservable returns for every position and time. Dispatcher is
		/// reported as DispatcherEnabled.
		/// </summary>
		public bool Observable = true, Dispatcher = true;
		public int Interrupts;
		public string Mail = "";
		public event DatabaseChangeEventHandler OnDatabaseChange;
		public bool DispatcherEnabled { get { return Dispatcher; } }
		public bool MultiUserLicense { get { return false; } }
		public DateTime ClockUtcNow { get { return DateTime.UtcNow; } }
		public bool IsObservable(double RA, double Dec, DateTime UtcDate) { return Observable; }
		/// <summary>
		/// Azimuth degrees are divided by 15 to give hours, and altitude is passed through as
		/// declination, so results are predictable.
		/// </summary>
		public void AltAzToRaDec(double Alt, double Az, DateTime UtcDate, out double RA, out double Dec) { RA = Az / 15.0; Dec = Alt; }
		public void InterruptDispatcher(bool StopRunningPlans) { Interrupts++; }
		public void PopTrayBalloon(string title, string msg, ToolTipIcon icon) { }
		public void Log(string message) { }
		public float GetHorizon(double az) { return 10; }
		/// <summary>
		/// Each message goes on its own line so tests can look for it with Contains.
		/// </summary>
		public void SendEmail(string subj, string msg) { Mail += msg + "\n"; }
		/// <summary>
		/// Lets a test fire OnDatabaseChange by hand.
		/// </summary>
		public void Raise(Database.ChangeEventArgs e) { if (OnDatabaseChange != null) OnDatabaseChange(this, e); }
	}

	public class ReceiverTests
	{
		/// <summary>
		/// Covers both public and non-public instance members.
		/// </summary>
		static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		static object Get(object o, string field) { return o.GetType().GetField(field, Any).GetValue(o); }
		static void Set(object o, string field, object v) { o.GetType().GetField(field, Any).SetValue(o, v); }
		static object Call(object o, string method, params object[] a) { return o.GetType().GetMethod(method, Any).Invoke(o, a); }

		/// <summary>
		/// A receiver form with the state its Load gives it, without a window or an IPC channel:
		/// settings in a file of its own, the install path at the test folder.
		/// </summary>
		static R.MainForm Receiver(FakeScheduler app, Database db)
		{
			// No constructor runs, so every field the tested paths touch must be set below; any
			// other field stays null.
			R.MainForm f = (R.MainForm)FormatterServices.GetUninitializedObject(typeof(R.MainForm));
			R.RcvrConfig conf = (R.RcvrConfig)FormatterServices.GetUninitializedObject(typeof(R.RcvrConfig));
			// Each receiver gets its own temp settings file, so config writes never touch other
			// tests.
			Set(conf, "P", new ALRINO.Profile.Xml(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
			Set(conf, "m_AppPath", TestInstall.Here);
			Set(f, "c_Conf", conf);
			Set(f, "c_App", app);
			Set(f, "c_DB", db);
			Set(f, "c_CmdArgs", new[] { "-n" });
			Set(f, "c_FakeAlert", "");
			Set(f, "c_EventXml", "");
			Set(f, "c_RandGen", new Random());
			Set(f, "tmrAlert", new System.Windows.Forms.Timer());
			Set(f, "ntiTray", new NotifyIcon());
			// SystemRoot points at a Windows folder under the test install, which is where
			// FilterTo writes filter scripts by default.
			Environment.SetEnvironmentVariable("SystemRoot", Path.Combine(TestInstall.Here, "Windows"));
			return f;
		}

		static string Event(string ivorn, DateTime obs)
		{
			// The RA of 150° in the template should come out as 10 hours.
			return File.ReadAllText(Path.Combine(TestInstall.Here, "ReceiverData", "FakeEventTemplate.xml"))
				.Replace("ivo://com.alrino/fake#Fake_##RANDNUM##", ivorn)
				.Replace("##DATE##", obs.ToString("s")).Replace("##RA##", "150.000000").Replace("##DEC##", "-20.00000");
		}

		static void Tick(R.MainForm f, string xml)
		{
			// The XML goes into c_EventXml first, then the timer handler is called with a null
			// sender.
			Set(f, "c_EventXml", xml);
			Call(f, "tmrAlert_Tick", null, EventArgs.Empty);
		}

		[Fact]
		public void ObservableEventBecomesADuePlanAtItsCoordinates()
		{
			Database db = RtmlImportTests.ConnectWithPlugIns();
			FakeScheduler app = new FakeScheduler { Dispatcher = false };
			R.MainForm f = Receiver(app, db);
			((R.RcvrConfig)Get(f, "c_Conf")).EnableEmailAlerts = true;
			DateTime start = DateTime.UtcNow;
			// the default filter, run by the script host stand-in, names the plan from the IVORN
			Tick(f, Event("ivo://org.example/gcn#GRB_261214", start.AddMinutes(-5)));

			// One event means one interrupt. With the dispatcher off, an alert mail says so.
			Assert.Equal(1, app.Interrupts);
			Assert.Contains("GRB_261214 is observable but the scheduler is disabled!", app.Mail);
			User u = (User)db.Users()[0];
			db.CurrentUser = u.ID;
			Project p = (Project)db.Projects().Cast<Project>().Single();
			Assert.False(p.Disabled);
			Plan s = (Plan)p.Plans.Cast<Plan>().Single();
			Assert.Equal("GRB_261214", s.Name);
			Assert.Equal(Plan.StatusValue.Pending, s.Status);
			Assert.True(s.BestEfforts && s.RunAtTime);
			// Earliest should be about an hour before start, allowing 2 seconds before and 30
			// seconds after, and Latest two hours after Earliest.
			Assert.InRange(s.Earliest, start.AddHours(-1).AddSeconds(-2), start.AddHours(-1).AddSeconds(30));
			Assert.Equal(s.Earliest.AddHours(2), s.Latest);
			Observation o = (Observation)s.Observations[0];
			Assert.Equal(10.0, o.RA, 6);
			Assert.Equal(-20.0, o.Dec, 6);
			Assert.Equal("Msg IVORN: ivo://org.example/gcn#GRB_261214", o.Description);
			Assert.NotEmpty(o.Images);
			Assert.All(o.Images.Cast<Image>(), i => Assert.Equal(Image.StatusValue.Pending, i.Status));
			db.Disconnect();
		}

		/// <summary>
		/// Writes a shell script that discards its input and prints the given output, marks it
		/// executable, and returns only its file name. The name is the folder's last part plus
		/// "filter.sh". The output is placed in single quotes, so it must not contain one itself.
		/// </summary>
		static string FilterTo(string output, string folder = "Windows/system32")
		{
			string dir = Path.Combine(TestInstall.Here, folder), name = Path.GetFileName(folder) + "filter.sh";
			File.WriteAllText(Path.Combine(dir, name), "#!/bin/sh\ncat > /dev/null\nprintf '%s' '" + output + "'\n");
			new FileInfo(Path.Combine(dir, name)).Attributes |= FileAttributes.Normal;
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, name)).WaitForExit();
			return name;
		}

		[Fact]
		public void FilterOutputDecidesNameMessageTemplateOrRejection()
		{
			FakeScheduler app = new FakeScheduler { Observable = false };
			R.MainForm f = Receiver(app, null);
			R.RcvrConfig conf = (R.RcvrConfig)Get(f, "c_Conf");
			conf.FilterArguments = "";
			string ev = Event("ivo://x/y#1", DateTime.UtcNow);

			// Filter output is name|message|template. With Observable false, the event is kept in
			// c_LastVO to wait.
			conf.FilterExecutable = FilterTo("Name One|~wLook here|Other.rtml");
			Tick(f, ev);
			Assert.NotNull(Get(f, "c_LastVO"));					// waiting to rise
			Assert.Equal("Name One", Get(f, "c_LastVOName"));
			Assert.Equal("Look here", Get(f, "c_LastVOMessage"));
			Assert.Equal("Other.rtml", Get(f, "c_LastVOTemplate"));

			// Each of these two-character prefixes is stripped from the message, and the template
			// is empty when there is no third field.
			foreach (string code in new[] { "~i", "~e", "~n", "~q" })
			{
				Set(f, "c_LastVO", null);
				conf.FilterExecutable = FilterTo("N|" + code + "msg");
				Tick(f, ev);
				Assert.Equal("msg", Get(f, "c_LastVOMessage"));
				Assert.Equal("", Get(f, "c_LastVOTemplate"));
			}

			Set(f, "c_LastVO", null);
			// An empty name rejects the event.
			conf.FilterExecutable = FilterTo("|Not for us");				// explanation, no name
			Tick(f, ev);
			Assert.Null(Get(f, "c_LastVO"));
			conf.FilterExecutable = FilterTo("");							// silent rejection
			Tick(f, ev);
			Assert.Null(Get(f, "c_LastVO"));
			conf.FilterExecutable = "";									// not configured
			// With no filter configured, FilterEvent returns an empty name and the explanation.
			Assert.Equal("|VOEvent filter not configured! This event will be discarded", Call(f, "FilterEvent", ev));

			// a filter beside the receiver's data is run from there; one that is missing rejects
			conf.FilterExecutable = FilterTo("Near|", "ReceiverData");
			Tick(f, ev);
			Assert.Equal("Near", Get(f, "c_LastVOName"));
			Set(f, "c_LastVO", null);
			// A filter that is missing rejects the event, and the alert timer is left enabled
			// afterwards.
			conf.FilterExecutable = "nosuchfilter.exe";
			Tick(f, ev);
			Assert.Null(Get(f, "c_LastVO"));
			Assert.True(((System.Windows.Forms.Timer)Get(f, "tmrAlert")).Enabled);
		}

		[Fact]
		public void OldEventsAreDroppedAndWaitingOnesScheduledWhenTheyRise()
		{
			Database db = RtmlImportTests.ConnectWithPlugIns();
			FakeScheduler app = new FakeScheduler();
			R.MainForm f = Receiver(app, db);
			// At 61 minutes old the event is over the default MaximumAge of 60, so it is dropped.
			Tick(f, Event("ivo://x/y#Old", DateTime.UtcNow.AddMinutes(-61)));
			Assert.Null(Get(f, "c_LastVO"));
			Tick(f, Regex.Replace(Event("ivo://x/y#Nowhere", DateTime.UtcNow), "<Position2D.*</Position2D>", "", RegexOptions.Singleline));
			Assert.Null(Get(f, "c_LastVO"));				// no coordinates: discarded
			Assert.Empty(db.Plans());

			app.Observable = false;
			DateTime low = DateTime.UtcNow;
			Tick(f, Event("ivo://x/y#Low", low));
			Assert.NotNull(Get(f, "c_LastVO"));
			// An empty tick brings no new event, so the waiting event stays unscheduled.
			Tick(f, "");
			Assert.Empty(db.Plans());
			// it rises as a message that is no newer comes in: the waiting event is scheduled
			app.Observable = true;
			// Once the sky reports the target observable, a message with the same time makes the
			// waiting event scheduled and cleared, under its own name "Low".
			Tick(f, Event("ivo://x/y#Again", low));
			Assert.Null(Get(f, "c_LastVO"));
			Assert.Equal("Low", ((Plan)db.Plans()[0]).Name);
			db.Disconnect();
		}

		/// <summary>
		/// Sends a 4-byte big-endian length followed by the UTF-8 body.
		/// </summary>
		static void Write(NetworkStream s, string text)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			s.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(b.Length)), 0, 4);
			s.Write(b, 0, b.Length);
		}

		static string Read(NetworkStream s)
		{
			byte[] len = new byte[4];
			// A read can return fewer bytes than asked for, so both the length and the body are
			// read in loops.
			for (int got = 0; got < 4; ) got += s.Read(len, got, 4 - got);
			byte[] body = new byte[IPAddress.NetworkToHostOrder(BitConverter.ToInt32(len, 0))];
			for (int got = 0; got < body.Length; ) got += s.Read(body, got, body.Length - got);
			return Encoding.UTF8.GetString(body);
		}

		[Fact]
		public void ListenerAnswersHeartbeatsAndAcknowledgesAndQueuesEvents()
		{
			// Port 0 lets the system pick a free port, which is then given to the config.
			TcpListener broker = new TcpListener(IPAddress.Loopback, 0);
			broker.Start();
			R.MainForm f = Receiver(new FakeScheduler(), null);
			R.RcvrConfig conf = (R.RcvrConfig)Get(f, "c_Conf");
			conf.BrokerAddress = "127.0.0.1";
			conf.BrokerPort = ((IPEndPoint)broker.LocalEndpoint).Port;
			conf.IvoIdentity = "org.example.test";
			// Listener runs on a background thread so it cannot keep the process alive, and it is
			// aborted at the end.
			Thread listener = new Thread(() => Call(f, "Listener")) { IsBackground = true };
			listener.Start();
			using (TcpClient c = broker.AcceptTcpClient())
			{
				c.ReceiveTimeout = 10000;
				NetworkStream s = c.GetStream();
				// A heartbeat is answered with imalive, carrying the configured identity, and
				// nothing is queued.
				Write(s, "<trn:Transport role=\"iamalive\" version=\"0.1\"/>");
				string reply = Read(s);
				Assert.Contains("role=\"imalive\"", reply);
				Assert.Contains("<Response>ivo://com.alrino/org.example.test#</Response>", reply);
				Assert.Equal("", Get(f, "c_EventXml"));

				// The 9000 spaces push the message past the first receive buffer. It must be
				// acknowledged and queued exactly as sent.
				string ev = Event("ivo://x/y#Queued", DateTime.UtcNow) + new string(' ', 9000);	// past the first buffer
				Write(s, ev);
				Assert.Contains("role=\"ack\"", Read(s));
				Assert.Equal(ev, Get(f, "c_EventXml"));
			}
			listener.Abort();
			broker.Stop();
		}

		[Fact]
		public void TargetCoordinatesForJ2000GeoAndTopocentricEvents()
		{
			// A user, project, plan and observation are created to receive the coordinates.
			Database db = TestInstall.Connect();
			new User("C", db);
			db.CurrentUser = ((User)db.Users()[0]).ID;
			Observation o = db.AddNewObservation(db.AddNewPlan(db.AddNewProject().ID).ID);
			R.MainForm f = Receiver(new FakeScheduler(), db);
			Document vo;
			// Builds a document from the shared test message with the coordinate system swapped
			// in.
			Func<string, Document> at = s => { Document d = new Document(); d.XML = VOEventTests.Message.Replace("FK5-UTC-GEO", s); return d; };

			// For these systems the position is used as given, with degrees changed to hours.
			foreach (string sys in new[] { "UTC-FK5-GEO", "UTC-ICRS-BARY" })
			{
				vo = at(sys);
				Call(f, "GetTargetCoordinates", vo, o);
				Assert.Equal(123.4567 / 15.0, o.RA, 9);
				Assert.Equal(-45.678, o.Dec, 9);
			}
			vo = new Document();
			// A topocentric event without an elevation is also used as given.
			vo.XML = VOEventTests.Message.Replace("FK5-UTC-GEO", "UTC-FK5-TOPO").Replace("<C3>1200</C3>", "");	// no elevation: as is
			Call(f, "GetTargetCoordinates", vo, o);
			Assert.Equal(123.4567 / 15.0, o.RA, 9);

			vo = at("UTC-FK5-TOPO");
			Call(f, "GetTargetCoordinates", vo, o);
			// the J2000 position found is seen at the reported place from the site today
			Assert.True(Math.Abs(o.RA - 123.4567 / 15.0) > 0.001, "RA " + o.RA + " Dec " + o.Dec);
			// Checks that the converted position, seen from the reported site now, lands back on
			// the reported position.
			NOVAS_Check(f, vo, o);
			db.Disconnect();
		}

		/// <summary>
		/// Loads the NOVAS star and site types by reflection from the receiver assembly. It puts
		/// the computed J2000 position into the star and the event's latitude, longitude and
		/// elevation into the site. The topocentric position is then compared with the reported one
		/// using _sphDist.
		/// </summary>
		static void NOVAS_Check(R.MainForm f, Document vo, Observation o)
		{
			Type star = typeof(R.MainForm).Assembly.GetType("NOVAS.starClass");
			Type site = typeof(R.MainForm).Assembly.GetType("NOVAS.siteClass");
			object st = Activator.CreateInstance(star), si = Activator.CreateInstance(site);
			star.GetProperty("RightAscension").SetValue(st, o.RA);
			star.GetProperty("Declination").SetValue(st, o.Dec);
			site.GetProperty("Latitude").SetValue(si, vo.ObsLat);
			site.GetProperty("Longitude").SetValue(si, vo.ObsLong);
			site.GetProperty("Height").SetValue(si, vo.ObsElev);
			double jd = (double)Call(f, "DateUtcToJulian", DateTime.UtcNow);
			object topo = star.GetMethod("GetTopocentricPosition").Invoke(st, new object[] { jd, si, false });
			double ra = (double)topo.GetType().GetProperty("RightAscension").GetValue(topo);
			double dec = (double)topo.GetType().GetProperty("Declination").GetValue(topo);
			Assert.True((double)Call(f, "_sphDist", ra, dec, 123.4567 / 15.0, -45.678) < 2.778e-05);
		}

		[Fact]
		public void JulianDateAndSphericalDistance()
		{
			R.MainForm f = Receiver(new FakeScheduler(), null);
			// Noon gives a whole Julian date, and midnight gives .5.
			Assert.Equal(2451545.0, (double)Call(f, "DateUtcToJulian", new DateTime(2000, 1, 1, 12, 0, 0)), 9);
			Assert.Equal(2461023.5, (double)Call(f, "DateUtcToJulian", new DateTime(2025, 12, 14)), 9);
			// _sphDist takes RA in hours and Dec in degrees and returns degrees: 6 h of RA on the
			// equator is 90°, and 12 h is 180°.
			Assert.Equal(90.0, (double)Call(f, "_sphDist", 0.0, 0.0, 0.0, 90.0), 9);
			Assert.Equal(90.0, (double)Call(f, "_sphDist", 0.0, 0.0, 6.0, 0.0), 9);
			Assert.Equal(180.0, (double)Call(f, "_sphDist", 0.0, 0.0, 12.0, 0.0), 9);
			Assert.Equal(0.0, (double)Call(f, "_sphDist", 5.0, 30.0, 5.0, 30.0), 9);
		}

		[Fact]
		public void ConfigDefaultsLogLevelConverterAndPropertyOrder()
		{
			R.RcvrConfig c = (R.RcvrConfig)Get(Receiver(new FakeScheduler(), null), "c_Conf");
			c.SetDefaults();		// as for a new settings file: every default is written
			ALRINO.Profile.Xml file = (ALRINO.Profile.Xml)Get(c, "P");
			Assert.Equal(8099, file.GetValue("receiver", "broker port", 0));
			Assert.Equal("estar6.astro.ex.ac.uk", file.GetValue("receiver", "broker address", ""));
			Assert.Equal(60, c.MaximumAge);
			// The default log level is Verbose, just as the default MaximumAge is 60.
			Assert.Equal(R.LogLevel.Verbose, c.LogLevel);
			c.MaximumAge = 15;
			c.LogLevel = R.LogLevel.Debug;
			c.FilterArguments = "";
			Assert.Equal(15, c.MaximumAge);
			Assert.Equal(R.LogLevel.Debug, c.LogLevel);
			Assert.Equal("DefaultEventFilter.js", c.FilterArguments);		// empty removes the entry
			c.SetDefaults();
			Assert.Equal(60, c.MaximumAge);

				// LogLevel's converter maps names both ways and allows only its three standard
				// values.
				TypeConverter lc = TypeDescriptor.GetProperties(c)["LogLevel"].Converter;
				Assert.Equal("Debug", lc.ConvertTo(R.LogLevel.Debug, typeof(string)));
				Assert.Equal(R.LogLevel.Brief, lc.ConvertFrom("Brief"));
				Assert.True(lc.GetStandardValuesExclusive());
				Assert.Equal(3, lc.GetStandardValues().Count);

				// PropertySorter fixes the grid order: these six properties first and
				// EnableEmailAlerts last.
				PropertyDescriptorCollection pdc = new R.PropertySorter().GetProperties(null, c, null);
				Assert.Equal(new[] { "Path", "MaximumAge", "RTMLTemplate", "IvoIdentity", "ContactEmail", "BrokerAddress" },
					pdc.Cast<PropertyDescriptor>().Take(6).Select(p => p.Name));
				Assert.Equal("EnableEmailAlerts", pdc[pdc.Count - 1].Name);
		}
	}
}
