/*
 * Runs a tray receiver that keeps a length-prefixed TCP connection to an event broker on a
 * background thread, answers each complete message with a transport reply, and hands event XML
 * that is not a heartbeat to the UI thread through a single shared string slot. A UI timer empties
 * that slot, or a test event queued from the toolbar combo box. It passes the XML through optional
 * external patcher and filter programs, then checks coordinates, age and observability through a
 * remoted scheduler object. An accepted event becomes a plan: an RTML template is imported into
 * the database, adjusted inside a transaction, and the dispatcher is woken. An event that is not
 * yet observable is held and rechecked on later ticks, and the same timer restarts a dead or
 * silent listener a limited number of times. c_CmdArgs must be assigned before the form loads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ALRINO;

namespace ALRINO.Scheduler
{
    public partial class MainForm : Form
    {
        private const string c_AppName = "VOEvent Receiver";
        private const string c_BalloonAlertTitle = "VOEvent Alert";
        private const string c_BalloonInfoTitle = "VOEvent Receiver";
        /// <summary>
        /// Number of consecutive watchdog restarts allowed. tmrAlert_Tick starts a new listener
        /// while the count is below this, so detections with counts 0 through 3 restart it and the
        /// fifth consecutive detection closes the form.
        /// </summary>
        private const int c_MaxListenerRestarts = 4;

        /// <summary>
        /// Degree and radian factors used by _sphDist; e.g. 180 times DEGRAD gives Math.PI.
        /// </summary>
        private const double DEGRAD = Math.PI / 180.0;
        private const double RADDEG = 180.0 / Math.PI;

        /// <summary>
        /// Cleared by tmrAlert_Tick when the first command-line argument is -n, which turns the
        /// listener watchdog off; MainForm_Load makes the same test to skip starting the listener.
        /// </summary>
        private bool c_Listen = true;
        /// <summary>
        /// Settings object shown in the property grid and read throughout for the data path, broker
        /// address, filter and patcher programs, MaximumAge and the e-mail flag.
        /// </summary>
        private RcvrConfig c_Conf;
        private IpcClientChannel c_Channel;
        /// <summary>
        /// Remoting proxy to the scheduler. Null means startup failed, either in the constructor or
        /// at the database connect in MainForm_Load, and StartupOK reports exactly that.
        /// </summary>
        private ISchedulerRemote c_App;
        /// <summary>
        /// Event that passed the filter but was not yet observable. Later ticks recheck its age and
        /// observability until it is scheduled or dropped, and a newer incoming event replaces it.
        /// </summary>
        private SimpleVOEvent.Document c_LastVO;
        private Database c_DB;
        /// <summary>
        /// One-slot queue written by cbGenFake_SelectedIndexChanged and emptied by tmrAlert_Tick.
        /// </summary>
        private string c_FakeAlert;
        /// <summary>
        /// One-slot queue written by the listener thread and emptied by tmrAlert_Tick; an event
        /// that arrives before the previous one is taken replaces it.
        /// </summary>
        private string c_EventXml;
        /// <summary>
        /// Name, message and template override parsed from the filter output for c_LastVO, so a
        /// held event is scheduled later with the same values.
        /// </summary>
        private string c_LastVOName;
        private string c_LastVOMessage;
        private string c_LastVOTemplate;

        private Thread c_ListenThread;
        /// <summary>
        /// Consecutive restarts; any tick that finds the listener alive and recently heard from
        /// resets it to zero.
        /// </summary>
        private int c_ListenerRestarts;
        /// <summary>
        /// Set first in MainForm_FormClosing so the listener's exception handlers stay quiet while
        /// the connection is torn down.
        /// </summary>
        private bool c_AppClosing = false;

        /// <summary>
        /// Time of the last complete message of any kind, heartbeats included. The listener writes
        /// it and the watchdog compares it against a 3-minute limit.
        /// </summary>
        private DateTime c_LastMsgRcv;
        private Random c_RandGen;
        /// <summary>
        /// The listener thread creates these. The UI thread also closes and nulls them on a stall
        /// and on close, and the listener treats a null c_TcpClient as the signal to reconnect.
        /// </summary>
        private TcpClient c_TcpClient;
        private NetworkStream c_NetworkStream;
        /// <summary>
        /// Must hold a non-null array before the form loads, since MainForm_Load and tmrAlert_Tick
        /// read its Length and first element.
        /// </summary>
        public string[] c_CmdArgs;

        public MainForm()
        {
            InitializeComponent();

            // set up the IPC channel used to talk to the scheduler app
            c_Channel = new IpcClientChannel();
            // The client channel is registered before the proxy is requested, because calls on the
            // proxy travel over a registered channel.
            ChannelServices.RegisterChannel(c_Channel, false);

            // get the remote reference
            try
            {
                // Activator.GetObject only builds a proxy and does not contact the server, so the
                // ClockUtcNow read that follows is what tests whether the scheduler answers. Any
                // failure leaves c_App null.
                c_App = (ISchedulerRemote)Activator.GetObject(
                    typeof(ISchedulerRemote), SchedulerRemoteAddress.Url);
                DateTime now = c_App.ClockUtcNow;
            }
            catch (Exception)
            {
                MessageBox.Show("The Scheduler is not running",
                    c_BalloonInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                c_App = null;
                return;
            }
        }

        /// <summary>
        /// Sets shared state and connects to the database, binds the configuration to the grid,
        /// then opens logging and starts the listener, and enables the alert timer last. A database
        /// failure nulls c_App, so StartupOK turns false, and returns before the timer is ever
        /// enabled.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            c_RandGen = new Random();
            c_DB = null;
            c_TcpClient = null;
            c_NetworkStream = null;
            c_FakeAlert = "";
            c_EventXml = "";
            c_ListenerRestarts = 0;

            try
            {
                c_DB = new Database();
                c_DB.Connect();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to connect to database: " + ex.Message,
                    c_BalloonInfoTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                c_DB = null;
                c_App = null;
                return;
            }

            c_FakeAlert = "";
            c_Conf = new RcvrConfig(this);
            propGrid.SelectedObject = c_Conf;
            propGrid.ContextMenu = ctxMenuGrid;
            ntiTray.ContextMenu = ctxMenuTray;

            // Index 0 is the placeholder entry. Setting it raises SelectedIndexChanged, whose
            // switch ignores index 0.
            cbGenFake.SelectedIndex = 0;
            // Overrides the designer's 1000 ms, so the queues and the watchdog are checked twice a
            // second.
            tmrAlert.Interval = 500; // msec

            SetDescriptionWindowSize(6);

            // start the logging system for this application
            Logger.Open(c_Conf.LogLevel);

            // start the listener
            if( c_CmdArgs.Length == 0 || c_CmdArgs[0] != "-n")
            {
                // The listener blocks on socket reads, so it runs on its own thread. c_LastMsgRcv
                // is stamped now so the 3-minute watchdog counts from the start.
                c_ListenThread = new Thread(Listener);
                c_ListenThread.Start();
                c_LastMsgRcv = DateTime.Now;
            }
            
            // get that timer running
            tmrAlert.Enabled = true;
        }

        /// <summary>
        /// Minimizing hides the window and leaves only the tray icon; the restore item is enabled
        /// only while the window is hidden.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Visible = false;
                ctxMenuTrayRestore.Enabled = true;
            }
        }

        /// <summary>
        /// The stream and socket are closed before the abort so a listener blocked in Read is
        /// released. The empty catch absorbs any failure from closing or aborting, including when
        /// no listener thread was started.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set before anything is closed, so exceptions the teardown raises in the listener are
            // not logged as errors.
            c_AppClosing = true;

            if (c_DB != null)
            {
                c_DB.Disconnect();
            }

            c_App = null;
            ChannelServices.UnregisterChannel(c_Channel);

            try
            {
                if (c_NetworkStream != null)
                {
                    c_NetworkStream.Close();
                }
                if (c_TcpClient != null)
                {
                    c_TcpClient.Close();
                }
                c_ListenThread.Abort();
            }
            catch (Exception)
            {
            }
        }

        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the timer so no further tick runs after the form has closed.
            tmrAlert.Enabled = false;

            if (c_DB != null)
            {
                c_DB.Disconnect();
            }
        }

        // this is magic, enables you to increase the number of lines in the property grid 
        // description panel beyond 3
        private void SetDescriptionWindowSize(int lines)
        {
            // Reads the grid's child controls through reflection and finds the one whose runtime
            // type is named DocComment. It sets that control's Lines property, then sets the
            // non-public userSized field on its base type to true. The method depends on these
            // internal names; if no child matches, the loop ends and nothing changes.
            PropertyInfo pi = propGrid.GetType().GetProperty("Controls");
            Control.ControlCollection cc =
                (Control.ControlCollection)pi.GetValue(propGrid, null);
            foreach (Control c in cc)
            {
                Type t = c.GetType();
                if (t.Name == "DocComment")
                {
                    PropertyInfo pi2 = t.GetProperty("Lines");
                    pi2.SetValue(c, lines, null);

                    FieldInfo fi = t.BaseType.GetField("userSized",
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.NonPublic);
                    fi.SetValue(c, true);
                    break;
                }
            }
        }

        /////////////////////////////////////////////////////////////////////
        // public members
        /////////////////////////////////////////////////////////////////////
        public bool StartupOK
        {
            get
            {
                // False when the scheduler proxy could not be reached in the constructor or the
                // database connection failed in MainForm_Load.
                return (c_App != null);
            }
        }

        public LogLevel LogLevel
        {
            // Reads c_Conf, so it is usable only after MainForm_Load has created it.
            get { return c_Conf.LogLevel; }
        }

        /////////////////////////////////////////////////////////////////////
        // timer tick callback- check on the alert queue, pull off any new 
        // messages and do stuff with them
        /////////////////////////////////////////////////////////////////////
        private void tmrAlert_Tick(object sender, EventArgs e)
        {
            SimpleVOEvent.Document vo = null;
            string runStr = "";
            string name = "";
            string msg = "";
            string templateName = "";
            ToolTipIcon icon = ToolTipIcon.Info;
            bool scheduleNew = false;

            // The timer stays off for the whole tick because the work below can sleep or show
            // message boxes that pump messages. Every return either re-enables it or closes the
            // form.
            tmrAlert.Enabled = false;

            try
            {
                if( c_CmdArgs.Length > 0 && c_CmdArgs[0] == "-n")
                {
                    c_Listen = false;
                }

                // see if listener died
                if (c_Listen)
                {
                    // Two triggers: the thread has ended, or no message (heartbeats included) has
                    // arrived for 3 minutes. E.g. last message at 10:00:00 and now 10:03:00 counts
                    // as stalled.
                    if (!c_ListenThread.IsAlive || c_LastMsgRcv.AddMinutes(3) <= DateTime.Now)
                    {
                        // A thread that is alive but silent is treated as stalled: its connection
                        // is closed and nulled and the thread aborted before a replacement starts.
                        if (c_ListenThread.IsAlive)
                        {
                            Logger.Log("**Stopped receiving messages from broker, reconnecting.", LogLevel.Brief);

                            ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle,
                                "Stopped receiving messages from broker, reconnecting.", ToolTipIcon.Warning);

                            // The connection is closed and nulled so that the new listener thread
                            // opens a fresh one instead of reusing this socket.
                            try
                            {
                                if (c_NetworkStream != null)
                                {
                                    c_NetworkStream.Close();
                                    c_NetworkStream = null;
                                }
                                if (c_TcpClient != null)
                                {
                                    c_TcpClient.Close();
                                    c_TcpClient = null;
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // Abort raises ThreadAbortException in the listener; its handler logs
                            // only at Debug level and its finally closes whatever connection
                            // remains.
                            c_ListenThread.Abort();
                            Thread.Sleep(5000);
                        }
                        else
                        {
                            Logger.Log("**TCP Listener died. Attempting restart.", LogLevel.Brief);
                        }

                        // Restarts are counted only while consecutive. A tick that finds the
                        // listener healthy resets the count.
                        if (c_ListenerRestarts < c_MaxListenerRestarts)
                        {
                            Logger.Log("  (restart attempt " + c_ListenerRestarts + ")", LogLevel.Debug);

                            // A new thread replaces the old one, the held event is dropped, and
                            // the silence clock restarts, so the next 3-minute check counts from
                            // now.
                            c_ListenThread = new Thread(Listener);
                            c_ListenThread.Start();
                            c_ListenerRestarts++;
                            c_LastMsgRcv = DateTime.Now;
                            c_LastVO = null;
                            Thread.Sleep(5000);

                            tmrAlert.Enabled = true;
                            // The queues are not read on this tick; anything waiting in them is
                            // picked up on the next one.
                            return;
                        }
                        else
                        {
                            Logger.Log("The listener died and failed to restart 4 times.", LogLevel.Brief);

                            MessageBox.Show(
                                "The listener died and failed to restart 4 times.",
                                "ACP VOEvent Receiver", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Closing without re-enabling the timer ends all processing.
                            this.Close();
                            return;
                        }
                    }
                    else
                    {
                        // restart counter should be reset if things are running as expected
                        c_ListenerRestarts = 0;
                    }
                }

                bool multiUserLicense = c_App.MultiUserLicense;

                // see if anything is waiting to get processed (we'll just pop a message and pick up
                // @ next timer tick if there is something in the queue)
                string eventXml;
                // Each slot is read and cleared under a lock, so the listener cannot write between
                // the read and the clear.
                lock (c_EventXml)
                {
                    eventXml = c_EventXml;
                    c_EventXml = "";
                }

                string fakeXml;
                lock (c_FakeAlert)
                {
                    fakeXml = c_FakeAlert;
                    c_FakeAlert = "";
                }

                try
                {
                    // A broker event wins over a fake one on the same tick. The fake is lost,
                    // because its slot was already cleared.
                    if (eventXml != "")
                    {
                        vo = new SimpleVOEvent.Document();

                        // Legacy patch
                        vo.XML = PrePatchXML(eventXml);

                        fakeXml = "";
                    }
                    else if (fakeXml != "")
                    {
                        vo = new SimpleVOEvent.Document();

                        // c_LastVO is cleared only after parsing succeeds. Fakes therefore always
                        // pass the newness test below and replace any held event.
                        vo.XML = PrePatchXML(fakeXml);

                        c_LastVO = null;
                    }
                }
                catch (Exception err)
                { 
                    // A failure to patch or parse lands here. The event is not kept, and any held
                    // event stays as it was for later ticks.
                    runStr = "VOEvent received, but it could not be recognized (XML error)";
                    ntiTray.ShowBalloonTip(5000, c_BalloonAlertTitle, runStr, ToolTipIcon.Warning);
                    Logger.Log(runStr, LogLevel.Verbose);
                    if (Logger.Level == LogLevel.Debug)
                        Logger.Log(err.ToString(), LogLevel.Debug);
                    else if (Logger.Level == LogLevel.Verbose)
                        Logger.Log(err.Message, LogLevel.Verbose);
                    tmrAlert.Enabled = true;
                    return;
                }

                // An incoming event is taken up only if nothing is held or its Date is later than
                // the held event's. Otherwise it is ignored and the held event is rechecked below,
                // so an event without a Date never replaces a held one.
                if (vo != null)
                {
                    //////////////////////////////////////////////////////////////////////////////////////
                    // received a valid message
                    //////////////////////////////////////////////////////////////////////////////////////
                    if (c_LastVO == null || (vo.DateExists && vo.Date > c_LastVO.Date))
                    {
                        //////////////////////////////////////////////////////////////////////////////
                        // it's either a new event, or an updated event, we're interested in it
                        //////////////////////////////////////////////////////////////////////////////
                        Logger.Log("NEW MESSAGE (" + vo.Role + "): " + vo.IVORN, LogLevel.Verbose);
                        Logger.Log("Filtering...", LogLevel.Verbose);

                        // The trimmed filter output is split on '|' as name|message|template. E.g.
                        // "M31|~wLow altitude|alt.xml" gives the name M31, a Warning icon, the
                        // message "Low altitude" and the template alt.xml.
                        string filterResult = FilterEvent(vo.XML).Trim();

                        // Empty output rejects silently. This includes a filter that could not
                        // start or exited non-zero, since FilterEvent returns "" in both cases.
                        if (filterResult == "")
                        {
                            Logger.Log("...rejected by filter", LogLevel.Verbose);

                            // don't save it if the filter rejects it
                            name = "";
                            msg = "";
                            templateName = "";
                            icon = ToolTipIcon.Info;

                            vo = null;

                            // get that timer running
                            tmrAlert.Enabled = true;
                            return;
                        }

                        // remove white space from name and message
                        string[] parts = filterResult.Split('|');
                        name = parts[0].Trim();
                        msg = "";
                        templateName = "";

                        // optional message following the name
                        if (parts.Length > 1)
                        {
                            // A leading ~ and one letter pick the balloon icon (i, w, e or n, in
                            // either case). The two characters are stripped even when the letter
                            // matches none of them, while a lone "~" is shorter than 2 and stays
                            // as it is.
                            msg = parts[1].Trim();

                            // alert level override
                            if (msg.Length >= 2 && msg.Substring(0, 1) == "~")
                            {
                                switch (msg.Substring(1, 1).ToLower())
                                {
                                    case "i":
                                        icon = ToolTipIcon.Info;
                                        break;
                                    case "w":
                                        icon = ToolTipIcon.Warning;
                                        break;
                                    case "e":
                                        icon = ToolTipIcon.Error;
                                        break;
                                    case "n":
                                        icon = ToolTipIcon.None;
                                        break;
                                    default:
                                        break;
                                }

                                msg = msg.Substring(2);
                            }

                            if(parts.Length > 2)
                            {
                                templateName = parts[2].Trim();
                            }
                        }

                        // if no name then discard with aplogies
                        if (name == "")
                        {
                            // A filter can reject with an explanation by returning an empty name
                            // and a message, e.g. "|Too faint", and the message is shown as a
                            // balloon with the chosen icon. The text FilterEvent returns when no
                            // filter is configured takes this path.
                            Logger.Log("...rejected by filter with explanation:", LogLevel.Verbose);
                            Logger.Log(msg, LogLevel.Verbose);

                            if (msg != "")
                                ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle, msg, icon);

                            msg = "";
                            templateName = "";
                            vo = null;

                            // get that timer running
                            tmrAlert.Enabled = true;
                            return;
                        }

                        // save it for later reuse
                        c_LastVO = vo;
                        // Saved before the coordinate, age and observability checks. The checks
                        // that reject clear c_LastVO again; only the not-yet-observable case
                        // leaves it held.
                        c_LastVOName = name;
                        c_LastVOMessage = msg;
                        c_LastVOTemplate = templateName;

                        runStr = "VOEvent received for " + name + " ";

                        // Both RA and Dec are required. RA is in degrees here and is divided by 15
                        // for the hour-based calls below.
                        if (!vo.RAExists || !vo.DecExists)
                        {
                            //////////////////////////////////////////////////////////////////////////
                            // no coordinates- discard it
                            //////////////////////////////////////////////////////////////////////////
                            runStr += "but it has no coordinate information.";
                            ntiTray.ShowBalloonTip(5000, c_BalloonAlertTitle, runStr, ToolTipIcon.Info);
                            Logger.Log(runStr, LogLevel.Verbose);
                            c_LastVO = null;
                            tmrAlert.Enabled = true;
                            return;
                        }

                        if (vo.ObsDateTimeExists)
                        {
                            //////////////////////////////////////////////////////////////////////////
                            // too old?
                            //////////////////////////////////////////////////////////////////////////
                            TimeSpan age = c_App.ClockUtcNow - vo.ObsDateTime;

                            // Age is the scheduler clock minus the observation time, in minutes,
                            // compared with MaximumAge; e.g. observed 45 minutes ago with
                            // MaximumAge 30 is rejected. An event without an observation time
                            // skips this check.
                            if (age.TotalMinutes > c_Conf.MaximumAge)
                            {
                                runStr += "but it is too old.";
                                ntiTray.ShowBalloonTip(5000, c_BalloonAlertTitle, runStr, ToolTipIcon.Info);
                                Logger.Log(runStr, LogLevel.Verbose);
                                c_LastVO = null;
                                tmrAlert.Enabled = true;
                                return;
                            }
                        }

                        // IsObservable takes RA in hours, so the degrees are divided by 15; e.g.
                        // 180 degrees becomes 12 hours.
                        if (!c_App.IsObservable(vo.RA / 15.0, vo.Dec, c_App.ClockUtcNow))
                        {
                            //////////////////////////////////////////////////////////////////////////
                            // coordinates are this low to the horizon- must wait until it comes up
                            // to altitude
                            //////////////////////////////////////////////////////////////////////////
                            runStr += "but it is not yet observable.";
                            // The event stays in c_LastVO, and later ticks re-check it until it
                            // becomes observable or too old.
                            ntiTray.ShowBalloonTip(5000, c_BalloonAlertTitle, runStr, ToolTipIcon.Info);
                            if (c_Conf.EnableEmailAlerts)
                                c_App.SendEmail(c_BalloonAlertTitle, runStr);
                            Logger.Log(runStr, LogLevel.Verbose);

                            // get that timer running
                            tmrAlert.Enabled = true;
                            return;
                        }
                        // we'll schedule it down below
                        else
                        {
                            scheduleNew = true;
                        }                        
                    }
                }

                //////////////////////////////////////////////////////////////////////////////////////
                // not reciving, maybe something in the past
                //////////////////////////////////////////////////////////////////////////////////////
                if (!scheduleNew && c_LastVO != null)
                {
                    // Reached when no new event was accepted on this tick. The held event's age is
                    // rechecked first, then its observability, and it falls through to scheduling
                    // only once it is observable.
                    runStr = "Old alert for " + c_LastVOName + " ";

                    //////////////////////////////////////////////////////////////////////////////////
                    // discard if too old
                    //////////////////////////////////////////////////////////////////////////////////
                    if (c_LastVO.ObsDateTimeExists)
                    {
                        TimeSpan age = c_App.ClockUtcNow - c_LastVO.ObsDateTime;

                        if (age.TotalMinutes > c_Conf.MaximumAge)
                        {
                            runStr += "has become too old.";
                            ntiTray.ShowBalloonTip(5000, c_BalloonAlertTitle, runStr, ToolTipIcon.Info);
                            if (c_Conf.EnableEmailAlerts)
                                c_App.SendEmail(c_BalloonAlertTitle, runStr);
                            c_LastVO = null;
                            Logger.Log(runStr, LogLevel.Verbose);
                            tmrAlert.Enabled = true;
                            return;
                        }
                    }

                    //////////////////////////////////////////////////////////////////////////////////
                    // if not observable yet, keep waiting
                    //////////////////////////////////////////////////////////////////////////////////
                    if (!c_App.IsObservable(c_LastVO.RA / 15.0, c_LastVO.Dec, c_App.ClockUtcNow))
                    {
                        tmrAlert.Enabled = true;
                        return;
                    }
                    else
                    {
                        //////////////////////////////////////////////////////////////////////////////
                        // yes, it's up above the horizon, schedule it
                        //////////////////////////////////////////////////////////////////////////////                        
                        runStr += "has become observable";
                    }
                }

                //////////////////////////////////////////////////////////////////////////////////////
                // we made it to here when we have a vo event that is new or old that is observable
                //////////////////////////////////////////////////////////////////////////////////////
                if (!scheduleNew)
                {
                    // No new event and none held: the usual idle tick.
                    if (c_LastVO == null)
                    {
                        tmrAlert.Enabled = true;
                        return;
                    }

                    // retrieve the remaining info
                    vo = c_LastVO;
                    name = c_LastVOName;
                    msg = c_LastVOMessage;
                    templateName = c_LastVOTemplate;
                }

                //////////////////////////////////////////////////////////////////////////////////////
                // if the dispatcher is down, let them know but keep going
                //////////////////////////////////////////////////////////////////////////////////////
                if (!c_App.DispatcherEnabled)
                {
                    // A disabled dispatcher is only reported; scheduling still goes ahead.
                    string runstr1 = runStr + "is observable but the scheduler is disabled! Will still schedule observations.";
                    ntiTray.ShowBalloonTip(2000, c_BalloonAlertTitle, runstr1, ToolTipIcon.Warning);
                    if (c_Conf.EnableEmailAlerts)
                        c_App.SendEmail(c_BalloonAlertTitle, runstr1);
                    Logger.Log(runstr1, LogLevel.Brief);

                    // delay a little for the balloon alert to show up
                    Thread.Sleep(2000);
                }

                // Cleared before scheduling so a later tick does not schedule the same event
                // again.
                c_LastVO = null;

                //////////////////////////////////////////////////////////////////////////////////////
                // schedule it
                //////////////////////////////////////////////////////////////////////////////////////                
                runStr += "- Scheduling observations!";
                // This announcement goes through the scheduler's PopTrayBalloon rather than this
                // form's tray icon, and is logged both here and through c_App.Log.
                c_App.PopTrayBalloon(c_BalloonAlertTitle, runStr, ToolTipIcon.Info);
                if (c_Conf.EnableEmailAlerts)
                    c_App.SendEmail(c_BalloonAlertTitle, runStr);
                Logger.Log(runStr, LogLevel.Brief);
                c_App.Log(runStr);

                // import the RTML plan - all of the heavy lifting happens here
                ALRINO.RTML23.Importer import = null;
                // The template comes from the filter's third field when one is given, otherwise
                // from the configured RTMLTemplate, and is read from ReceiverData under the
                // configured path. Any failure closes the form.
                try
                {
                    import = new RTML23.Importer(c_DB);
                    import.Import(c_Conf.Path + "\\ReceiverData\\" + ((templateName != "") ? templateName : c_Conf.RTMLTemplate));
                }
                catch (Exception err)
                {
                    Logger.Log("RTML template " + c_Conf.RTMLTemplate + " failed: " + err.ToString(), LogLevel.Brief);
                    MessageBox.Show("RTML template " + c_Conf.RTMLTemplate + " failed: " + err.Message,
                        "ACP VOEvent Receiver", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }

                // if we get here the RTML was OK, make a final set of alterations to the plan 
                // and submit it for execution
                try
                {
                    // The project and plan edits and the observation and image status changes form
                    // one transaction; any exception rolls all of them back and closes the form.
                    // Only the first imported project and the first plan are used.
                    c_DB.BeginTransaction();

                    Project project = (Project)import.Projects[0];
                    project.Disabled = false;
                    project.Description = "Contains observing requests for transient events via the VOEvent network";
                    project.Update();

                    Plan plan = (Plan)import.Plans[0];

                    // tag the plan with event name and event timestamp
                    plan.Name = name;
                    // The plan carries the event's Date and, when present, the observation time in
                    // its description; the last sentence names the template actually used.
                    if (vo.DateExists)
                    {
                        plan.TimeStamp = vo.Date;
                    }
                    if (vo.ObsDateTimeExists)
                    {
                        plan.Description = "Event observed at " + vo.ObsDateTime.ToString("s") + " UTC\r\n";
                    }
                    plan.Description += "Plan created using template " + ((templateName != "") ?
                        templateName : c_Conf.RTMLTemplate) + ".";

                    // set it to best effort and "overdue" so that it runs as soon as possible
                    plan.BestEfforts = true;
                    plan.BasePriority = 0;
                    plan.RunAtTime = true;
                    // The window runs from one hour before the scheduler clock to one hour after
                    // it; e.g. at 12:00 UTC it runs from 11:00 to 13:00, so the plan is already
                    // due.
                    plan.Earliest = c_App.ClockUtcNow.AddHours(-1.0);
                    plan.Latest = plan.Earliest.AddHours(2.0);
                    plan.Status = Plan.StatusValue.Pending;
                    plan.Update(true);

                    // tag the target coordinates on the observations
                    foreach (Observation o in plan.Observations)
                    {
                        string ivo = vo.IVORN;

                        // The IVORN is capped at 240 characters plus "..."; e.g. a 300-character
                        // IVORN keeps only its first 240.
                        o.Description = "Msg IVORN: " + (vo.IVORN.Length > 240 ? vo.IVORN.Substring(0, 240) + "..." : vo.IVORN);
                        // Sets the observation's RA in hours and Dec in degrees, converting
                        // topocentric coordinates when the event supplies an observer site.
                        GetTargetCoordinates(vo, o);

                        o.Status = Observation.StatusValue.Pending;

                        o.Update(true);

                        // set status of each image (we don't do this in SetStatus(), which is how Plan class handles it)
                        foreach (Image i in o.Images)
                        {
                            i.Status = Image.StatusValue.Pending;
                            i.UpdateStatus();
                        }
                    }

                    c_DB.CommitTransaction();
                }
                catch (Exception err)
                {
                    c_DB.RollbackTransaction();
                    Logger.Log("Database error: " + err.ToString(), LogLevel.Brief);
                    MessageBox.Show("Database error: " + err.Message,
                        "ACP VOEvent Receiver", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }

                // if the scheduler is not running tell it to wake up
                c_App.InterruptDispatcher(true);

                // get that timer running
                tmrAlert.Enabled = true;
                return;
            }
            catch (RemotingException)
            {
                // Catches a RemotingException from a scheduler call anywhere in the tick, and
                // closes the form.
                Logger.Log("The connection to the scheduler has been lost", LogLevel.Brief);
                MessageBox.Show("The connection to the scheduler has been lost",
                    "ACP VOEvent Receiver", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
                return;
            }
        }

        /// <summary>
        /// Shared by the tray menu item and a double-click on the tray icon. It shows the window
        /// only when it is minimized, but always activates it.
        /// </summary>
        private void ctxMenuTrayRestore_Click(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Show();
                this.WindowState = FormWindowState.Normal;
                ctxMenuTrayRestore.Enabled = false;
            }

            this.Activate();
            this.Focus();
        }

        private void ctxMenuTrayExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ctxMenuGridResetDefaults_Click(object sender, System.EventArgs e)
        {
            // make sure they are serious
            DialogResult res = MessageBox.Show(this,
                "Are you sure you want to reset everything to default values?",
                c_BalloonInfoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (res == DialogResult.Yes)
            {
                // Runs only after a Yes answer, replacing every setting in c_Conf with its
                // default.
                c_Conf.SetDefaults();
            }
        }

        /// <summary>
        /// Queues a test event for the next tick at azimuth 90, positioned relative to the horizon
        /// value GetHorizon returns there. Index 1 places it 20 degrees above, index 2 puts it 10
        /// degrees below, and index 3 places it above but dated MaximumAge + 1 minutes back, e.g.
        /// 31 minutes with MaximumAge 30. Coordinates are computed for 30 seconds before the
        /// scheduler clock.
        /// </summary>
        private void cbGenFake_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime coordUtc;

            lock (c_FakeAlert)
            {
                // go to 30 seconds ago to be safe
                coordUtc = c_App.ClockUtcNow.AddSeconds(-30.0);

                switch (cbGenFake.SelectedIndex)
                {
                    // now and observable
                    case 1:
                        c_FakeAlert = GenFakeEvent(
                            c_App.GetHorizon(90.0) + 20.0, 90.0,
                            coordUtc,
                            coordUtc);
                        break;
                    // now but too low
                    case 2:
                        c_FakeAlert = GenFakeEvent(
                            c_App.GetHorizon(90.0) - 10.0, 90.0,
                            coordUtc,
                            coordUtc);
                        break;
                    // observable but too old
                    case 3:
                        c_FakeAlert = GenFakeEvent(
                            c_App.GetHorizon(90.0) + 20.0, 90.0,
                            coordUtc,
                            coordUtc.AddMinutes(-(c_Conf.MaximumAge + 1)));
                        break;
                    default:
                        return;
                }
            }

            // Resetting to 0 raises this handler again, which returns through the default case.
            cbGenFake.SelectedIndex = 0;
        }

        /// <summary>
        /// Converts alt/az at CoordUtcDate to RA/Dec through the scheduler and scales RA from hours
        /// to degrees to match event RA. It then fills the placeholders of FakeEventTemplate.xml
        /// from ReceiverData. E.g. RA 3 hours becomes "45.000000", and the random tag is six
        /// zero-padded digits from 000000 to 999998.
        /// </summary>
        private string GenFakeEvent(double Alt, double Az, DateTime CoordUtcDate, DateTime AlertUtcDate)
        {
            double RA, Dec;

            // convert the alt/az coordinates to ra/dec coords
            c_App.AltAzToRaDec(Alt, Az, CoordUtcDate, out RA, out Dec);
            RA *= 15.0;

            System.IO.StreamReader file = new System.IO.StreamReader(
                c_Conf.Path + "\\ReceiverData\\FakeEventTemplate.xml");
            string eventStr = file.ReadToEnd();
            file.Close();

            eventStr = eventStr.Replace("##DATE##", AlertUtcDate.ToString("s"));
            eventStr = eventStr.Replace("##RA##", RA.ToString("0.000000"));
            eventStr = eventStr.Replace("##DEC##", Dec.ToString("0.00000"));
            eventStr = eventStr.Replace("##RANDNUM##", c_RandGen.Next(999999).ToString("000000"));

            return eventStr;
        }

        /// <summary>
        /// Runs until aborted or a fatal exception. Each pass connects when c_TcpClient is null
        /// (retrying every 30 s) and reads a 4-byte big-endian length, then that many body bytes.
        /// It answers with a transport reply and queues any body that is not a heartbeat in
        /// c_EventXml.
        /// </summary>
        private void Listener()
        {
            // loop that alerts the main thread of new messages while keeping
            // the socket open and reading messages
            byte[] lenBytes = new byte[4];
            // Initial body buffer. A larger array replaces it when a message needs more room, and
            // that size is kept afterwards.
            byte[] msgBytes = new byte[8192];

            try
            {
                while (true)
                {
                    try
                    {
                        // connect if not connected
                        if (c_TcpClient == null)
                        {
                            Logger.Log("Connecting to event broker...", LogLevel.Brief);
                            c_TcpClient = new TcpClient(c_Conf.BrokerAddress, c_Conf.BrokerPort);
                            c_NetworkStream = c_TcpClient.GetStream();

                            Logger.Log("...connected.", LogLevel.Brief);

                            ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle,
                                "Connected to event broker.", ToolTipIcon.Info);
                        }
                    }
                    catch (Exception err)
                    {
                        if (Logger.Level == LogLevel.Debug)
                            Logger.Log(err.ToString(), LogLevel.Debug);
                        else if (Logger.Level == LogLevel.Verbose)
                            Logger.Log(err.Message, LogLevel.Verbose);
                        
                        // A connect failure leaves both fields null, so the next pass tries a
                        // fresh connection.
                        if (c_NetworkStream != null)
                        {
                            c_NetworkStream.Close();
                        }
                        c_NetworkStream = null;
                        if (c_TcpClient != null)
                        {
                            c_TcpClient.Close();
                        }
                        c_TcpClient = null;

                        Logger.Log("**Connect failed. Wait 30 sec...", LogLevel.Brief);
                        ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle,
                            "Connection to event broker failed. Retrying in 30 sec.", ToolTipIcon.Warning);
                        Thread.Sleep(30000);
                        Logger.Log("  Retrying...", LogLevel.Brief);
                        continue;
                    }

                    int bytesRead = 0;
                    do
                    {
                        // read the first 4 bytes to get the message size
                        int got = c_NetworkStream.Read(lenBytes, bytesRead, 4 - bytesRead);

                        // Read returns 0 only when the peer has closed the connection.
                        if (got == 0)
                        {
                            Logger.Log("**Lost TCP Connection! Wait 30 sec...", LogLevel.Brief);
                            ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle,
                                "Lost connection to event broker. Retrying in 30 sec.", ToolTipIcon.Warning);
                            if (c_NetworkStream != null)
                            {
                                c_NetworkStream.Close();
                            }
                            c_NetworkStream = null;
                            if (c_TcpClient != null)
                            {
                                c_TcpClient.Close();
                            }
                            c_TcpClient = null;

                            Thread.Sleep(30000);
                            Logger.Log("Retrying...", LogLevel.Brief);
                            // This break leaves the length loop with c_TcpClient null. The check
                            // below then skips processing and the outer loop reconnects.
                            break;
                        }
                        // A read can return fewer bytes than asked; e.g. got 1 and then got 3
                        // fills the prefix across two reads at offsets 0 and 1.
                        bytesRead += got;
                        if (bytesRead < 4)
                        {
                            // A partial prefix is kept and the read goes on for the rest of it.
                            Logger.Log("[VO] **Short message, read on", LogLevel.Verbose);
                        }
                    }
                    while (bytesRead != 4);

                    if (c_TcpClient != null)
                    {
                        // The prefix is big-endian, so the bytes 00 00 01 00 give a length of 256
                        // on any host.
                        int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(lenBytes, 0));

                        // Above 512000 bytes the body is not read; only the bytes already
                        // available are drained, one at a time.
                        if (length > 512000)
                        {
                            Logger.Log("**Huge message size, ignoring", LogLevel.Verbose);

                            // flush the socket RxBuffer- we have no idea how much data we need to read
                            while (c_NetworkStream.DataAvailable)
                            {
                                c_NetworkStream.Read(msgBytes, 0, 1);
                            }
                        }
                        else
                        {
                            // make room for messages larger than the receive buffer
                            if (length > msgBytes.Length)
                            {
                                msgBytes = new byte[length];
                            }

                            int downloaded = 0;

                            do
                            {
                                // The count is the length minus the bytes already read. A zero
                                // length asks for 0 bytes, gets 0 back and takes the
                                // lost-connection path below.
                                int read = c_NetworkStream.Read(msgBytes, downloaded,
                                    (downloaded < length) ? length - downloaded : 0);

                                downloaded += read;

                                if (read == 0)
                                {
                                    Logger.Log("**Lost TCP Connection! Wait 30 sec...", LogLevel.Brief);
                                    ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle,
                                        "Lost connection to event broker. Retrying in 30 sec.", ToolTipIcon.Warning);
                                    if (c_NetworkStream != null)
                                    {
                                        c_NetworkStream.Close();
                                    }
                                    c_NetworkStream = null;
                                    if (c_TcpClient != null)
                                    {
                                        c_TcpClient.Close();
                                    }
                                    c_TcpClient = null;

                                    Thread.Sleep(30000);
                                    Logger.Log("  Retrying...", LogLevel.Brief);
                                    break;
                                }
                            }
                            while (downloaded < length);

                            // Skipped when the body loop dropped the connection, so a partial body
                            // is discarded.
                            if (c_TcpClient != null)
                            {
                                // Every complete message, heartbeat or event, refreshes the
                                // watchdog time.
                                c_LastMsgRcv = DateTime.Now;

                                bool bImAlive = false;

                                string eventXml = Encoding.UTF8.GetString(msgBytes, 0, downloaded);

                                // build the transport reply for the broker
                                string replyTemplate = "<?xml version='1.0' encoding='UTF-8'?>\r\n\r\n<trn:Transport role=\"imalive\" version=\"0.1\"  xmlns:trn=\"http://www.telescope-networks.org/xml/Transport/v0.1\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.telescope-networks.org/xml/Transport/v0.1 http://www.telescope-networks.org/schema/Transport-v0.1.xsd\">\r\n<Origin>ivo://uk.org.estar/estar.ex#</Origin>\r\n<Response>ivo://com.alrino/#IVOI##</Response>\r\n<TimeStamp>#DATE#</TimeStamp>\r\n<Meta>\r\n    <Param name=\"RECEIVER\" value=\"ACP Scheduler VOEvent Receiver #VERS#\" />\r\n    <Param name=\"IPADDR\" value=\"#IPADDR#\" />\r\n    <Param name=\"CONTACT\" value=\"#EMAIL#\" />\r\n</Meta>\r\n</trn:Transport>\n";
                                string reply = replyTemplate.Replace("#DATE#", DateTime.UtcNow.ToString("s"));
                                reply = reply.Replace("#IVOI#", c_Conf.IvoIdentity);
                                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                                string versionStr = "V" + version.Major + "." + version.Minor + "." + version.Build;
                                reply = reply.Replace("#VERS#", versionStr);
                                reply = reply.Replace("#IPADDR#", ((IPEndPoint)c_TcpClient.Client.LocalEndPoint).Address.ToString());
                                reply = reply.Replace("#EMAIL#", c_Conf.ContactEmail);

                                // check to see if it is "i am alive"
                                if (eventXml.Contains("role=\"iamalive\""))
                                {
                                    bImAlive = true;
                                }
                                else
                                {
                                    // Messages without role="iamalive" get the same reply with its
                                    // role switched to ack.
                                    reply = reply.Replace("role=\"imalive\"", "role=\"ack\"");
                                }

                                // regenerate the size bytes
                                length = Encoding.UTF8.GetByteCount(reply);
                                // The reply length is counted in UTF-8 bytes, not characters, and
                                // is sent big-endian like the incoming prefix.
                                lenBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(length));
                                
                                // write the length and msg back to the host
                                c_NetworkStream.Write(lenBytes, 0, 4);
                                byte[] replyBytes = Encoding.UTF8.GetBytes(reply);
                                c_NetworkStream.Write(replyBytes, 0, length);

                                if (bImAlive)
                                {
                                    Logger.Log("Received and replied to 'iamalive'", LogLevel.Debug);
                                }
                                else
                                {
                                    // put it in the queue
                                    lock (c_EventXml)
                                    {
                                        Logger.Log("Got a real message... queued", LogLevel.Debug);
                                        // Overwrites any event the UI thread has not taken yet.
                                        c_EventXml = Encoding.UTF8.GetString(msgBytes, 0, downloaded);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (RemotingException)
            {
                // the app shut down- this is OK
                return;
            }
            catch (ThreadAbortException)
            {
                // Thread.Abort(), probably shutting down or restarting receiver, don't care
                if (!c_AppClosing)
                {
                    // Aborts from the watchdog or from closing end up here; the finally block
                    // still closes the connection.
                    Logger.Log("Listener thread aborted, probably shutting down or restarting receiver.", LogLevel.Debug);
                }
            }
            catch (Exception err)
            {
                if (!c_AppClosing)
                {
                    Logger.Log("Listener thread fatal error: " + err.ToString(),
                        LogLevel.Brief);
                }
            }
            finally
            {
                // Closing and nulling here means a replacement thread started by the watchdog
                // opens a fresh connection.
                if (c_NetworkStream != null)
                {
                    c_NetworkStream.Close();
                    c_NetworkStream = null;
                }
                if (c_TcpClient != null)
                {
                    c_TcpClient.Close();
                    c_TcpClient = null;
                }
            }
        }

        /// <summary>
        /// Runs the configured filter program with the event XML on standard input and returns its
        /// standard output, which the caller trims and splits as name|message|template. A start
        /// failure or a non-zero exit returns "", which rejects the event. With no FilterExecutable
        /// set, it returns a message with an empty name so the caller shows it.
        /// </summary>
        private string FilterEvent(string eventXml)
        {
            if (c_Conf.FilterExecutable == "")
            {
                return "|VOEvent filter not configured! This event will be discarded";
            }

            Process task = new Process();

            // The program is looked for in ReceiverData first, then in the system32 folder under
            // SystemRoot. If neither has it, FileName stays unset and Start fails.
            if (System.IO.File.Exists(c_Conf.Path + "\\ReceiverData\\" + c_Conf.FilterExecutable))
            {
                task.StartInfo.FileName = c_Conf.Path + "\\ReceiverData\\" + c_Conf.FilterExecutable;
            }
            else if (System.IO.File.Exists(Environment.GetEnvironmentVariable("SystemRoot") +
                "\\system32\\" + c_Conf.FilterExecutable))
            {
                task.StartInfo.FileName = Environment.GetEnvironmentVariable("SystemRoot") +
                    "\\system32\\" + c_Conf.FilterExecutable;
            }

            // Arguments come from the configuration; the XML itself goes through standard input.
            task.StartInfo.Arguments = c_Conf.FilterArguments;
            // The working directory is ReceiverData, so relative paths the program opens resolve
            // there.
            task.StartInfo.WorkingDirectory = c_Conf.Path + "\\ReceiverData";
            task.StartInfo.UseShellExecute = false;
            task.StartInfo.CreateNoWindow = true;
            task.StartInfo.RedirectStandardInput = true;
            task.StartInfo.RedirectStandardOutput = true;
            task.StartInfo.RedirectStandardError = true;

            // A filter that cannot be started rejects the event, as a failing one does.
            try
            {
                task.Start();
            }
            catch (Exception err)
            {
                string status = "**Filter task could not be started: " + err.Message;

                Logger.Log(status, LogLevel.Brief);
                ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle, status, ToolTipIcon.Warning);

                return "";
            }

            System.IO.StreamWriter hInput = task.StandardInput;
            hInput.AutoFlush = true;

            System.IO.StreamReader hOutput = task.StandardOutput;
            System.IO.StreamReader hError = task.StandardError;

            hInput.Write(eventXml);
            // Closing standard input sends end-of-file, so the program sees the end of the event.
            hInput.Close();

            // Standard error is read alongside, so a task that fills it cannot block.
            System.Threading.Tasks.Task<string> errorRead = hError.ReadToEndAsync();
            string output = hOutput.ReadToEnd();
            string error = errorRead.Result;

            // Standard output is read to the end before waiting, so the program cannot stall on a
            // full output pipe.
            task.WaitForExit();

            if (task.ExitCode != 0)
            {
                string status = "**Filter task exited with error status " + task.ExitCode + ": " + error;

                Logger.Log("**" + status, LogLevel.Brief);
                ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle, status, ToolTipIcon.Warning);

                hOutput.Close();
                hError.Close();
                task.Close();

                return "";
            }

            task.Close();
            return output;
        }

        /// <summary>
        /// Handles an optional program that rewrites the event XML before parsing, with the same
        /// process handling as FilterEvent. With no PatcherExecutable set, the input is returned
        /// unchanged, and a non-zero exit returns "". A failure to start is not caught here; in
        /// tmrAlert_Tick the call sits inside the try that reports an unrecognized event.
        /// </summary>
        private string PrePatchXML(string eventXml)
        {
            if (c_Conf.PatcherExecutable == "")
            {
                return eventXml;
            }

            Process task = new Process();

            if (System.IO.File.Exists(c_Conf.Path + "\\ReceiverData\\" + c_Conf.PatcherExecutable))
            {
                task.StartInfo.FileName = c_Conf.Path + "\\ReceiverData\\" + c_Conf.PatcherExecutable;
            }
            else if (System.IO.File.Exists(Environment.GetEnvironmentVariable("SystemRoot") +
                "\\system32\\" + c_Conf.PatcherExecutable))
            {
                task.StartInfo.FileName = Environment.GetEnvironmentVariable("SystemRoot") +
                    "\\system32\\" + c_Conf.PatcherExecutable;
            }

            task.StartInfo.Arguments = c_Conf.PatcherArguments;
            task.StartInfo.WorkingDirectory = c_Conf.Path + "\\ReceiverData";
            task.StartInfo.UseShellExecute = false;
            task.StartInfo.CreateNoWindow = true;
            task.StartInfo.RedirectStandardInput = true;
            task.StartInfo.RedirectStandardOutput = true;
            task.StartInfo.RedirectStandardError = true;

            task.Start();

            System.IO.StreamWriter hInput = task.StandardInput;
            hInput.AutoFlush = true;

            System.IO.StreamReader hOutput = task.StandardOutput;
            System.IO.StreamReader hError = task.StandardError;

            hInput.Write(eventXml);
            hInput.Close();

            // Standard error is read alongside, so a task that fills it cannot block.
            System.Threading.Tasks.Task<string> errorRead = hError.ReadToEndAsync();
            string output = hOutput.ReadToEnd();
            string error = errorRead.Result;

            task.WaitForExit();

            if (task.ExitCode != 0)
            {
                string status = "**Pre-patcher task exited with error status " + task.ExitCode + ": " + error;

                Logger.Log("**" + status, LogLevel.Brief);
                ntiTray.ShowBalloonTip(5000, c_BalloonInfoTitle, status, ToolTipIcon.Warning);

                hOutput.Close();
                hError.Close();
                task.Close();

                return "";
            }

            task.Close();
            return output;
        }

        /// <summary>
        /// Fills O.RA in hours and O.Dec in degrees from the event. Without a coordinate system ID,
        /// or with one that lacks TOPO, the position is copied as J2000. A TOPO position with a
        /// full observer site is converted to J2000 by iteration; otherwise, or when the iteration
        /// does not converge, it is copied as given.
        /// </summary>
        void GetTargetCoordinates(SimpleVOEvent.Document VO, Observation O)
        {
            // see what type of coordinate system the event is using
            if (!VO.CoordSystemIDExists)
            {
                // no coordinate system, assume J2000
                Logger.Log("** Event message missing coordinate system ID, assuming J2000.", LogLevel.Brief);
                O.RA = VO.RA / 15.0;
                O.Dec = VO.Dec;
                return;
            }
            else
            {
                if (!VO.CoordSystemID.Contains("TOPO"))
                {
                    if (!VO.CoordSystemID.Contains("GEO"))
                    {
                        Logger.Log("** Event message contained neither TOPO nor GEO coordinates, assuming J2000.", LogLevel.Brief);
                    }
                    // GEO positions are copied unchanged as well; an ID with neither TOPO nor GEO
                    // is logged first.
                    O.RA = VO.RA / 15.0;
                    O.Dec = VO.Dec;
                    return;
                }
            }

            if (!VO.ObsLatExists || !VO.ObsLongExists || !VO.ObsElevExists)
            {
                // better to go off b/c we don't have the power to implement topcentric
                // coordinate translation
                Logger.Log("** Event message contained TOPO coordinates but lat/long/elev missing, use coords as is.", LogLevel.Brief);
                // Without latitude, longitude and elevation the topocentric position cannot be
                // corrected, so it is used as given.
                O.RA = VO.RA / 15.0;
                O.Dec = VO.Dec;
                return;
            }
            else
            {
                // set the site up for a topocentric to apparent translation
                NOVAS.site topoSite = new NOVAS.siteClass();
                topoSite.Latitude = VO.ObsLat;
                topoSite.Longitude = VO.ObsLong;
                topoSite.Height = VO.ObsElev;
                // The conversion is made for the scheduler's current clock.
                double jd = DateUtcToJulian(c_App.ClockUtcNow);

                // we have to iterate a couple of times to get the J2000 coordinates needed to
                // converge to the requested topocentric coordinates
                NOVAS.star targetStar = new NOVAS.starClass();
                targetStar.RightAscension = VO.RA / 15.0;
                targetStar.Declination = VO.Dec;
                // The target's astrometric vector, built from the topocentric coordinates, is the
                // fixed goal every pass compares against.
                NOVAS.PositionVector targetPos = targetStar.GetAstrometricPosition(jd);

                // first guess- pretend the topocentric coords are really J2000
                NOVAS.star j2000Star = new NOVAS.starClass();
                j2000Star.RightAscension = VO.RA / 15.0;
                j2000Star.Declination = VO.Dec;
                int iteration;
                // Up to four passes. Each finds where the current J2000 guess appears
                // topocentrically and stops if that is within 2.778e-05 degrees of the target, the
                // unit _sphDist returns. Otherwise it shifts the guess's vector by the difference
                // and derives new RA and Dec, so a break leaves iteration between 0 and 3.
                for (iteration = 0; iteration < 4; iteration++)
                {
                    NOVAS.PositionVector topoPos = j2000Star.GetTopocentricPosition(jd, topoSite, false);

                    // see if we are close enough
                    if (_sphDist(targetStar.RightAscension, targetStar.Declination,
                        topoPos.RightAscension, topoPos.Declination) < 2.778e-05)
                    {
                        break;
                    }

                    // adjust the position by the amount that the guess position was off from the target position
                    double[] xyz = new double[3];
                    xyz[0] = targetPos.x - topoPos.x;
                    xyz[1] = targetPos.y - topoPos.y;
                    xyz[2] = targetPos.z - topoPos.z;

                    NOVAS.PositionVector newPos = j2000Star.GetAstrometricPosition(jd);
                    newPos.x += xyz[0];
                    newPos.y += xyz[1];
                    newPos.z += xyz[2];

                    // The corrected vector is turned back into RA and Dec, which the next pass
                    // tests.
                    j2000Star.RightAscension = newPos.RightAscension;
                    j2000Star.Declination = newPos.Declination;
                }

                // iteration reaches 4 only when no pass converged.
                if (iteration >= 4)
                {
                    Logger.Log("** Topo to J2000 failed, using topo coords as is.", LogLevel.Brief);
                    O.RA = VO.RA / 15.0;
                    O.Dec = VO.Dec;
                    return;
                }

                // J2000 found
                O.RA = j2000Star.RightAscension;
                O.Dec = j2000Star.Declination;
            }
        }

        /// <summary>
        /// Counts ticks from a fixed epoch, divides by TicksPerDay and adds a base Julian Date;
        /// e.g. a time exactly 1.5 days after that tick count gives 2451546.0.
        /// </summary>
        private double DateUtcToJulian(DateTime dt)
        {
            double utTicks = dt.Ticks - 630822816000000000.0;
            
            // ut ticks -> julian date
            double julianDate = 2451544.5 + (utTicks / TimeSpan.TicksPerDay);

            return julianDate;
        }

        /// <summary>
        /// Turns equatorial angles in radians into a unit vector, x toward angle 0 and z toward the
        /// pole; e.g. a = 0 and d = 0 give (1, 0, 0).
        /// </summary>
        private double[] _equ2usr(double a, double d)
        {
            double[] xyz = new double[3];
            double cosd = Math.Cos(d);

            xyz[0] = Math.Cos(a) * cosd;
            xyz[1] = Math.Sin(a) * cosd;
            xyz[2] = Math.Sin(d);

            return xyz;
        }

        /// <summary>
        /// Angular distance in degrees between two positions, each given as RA in hours and Dec in
        /// degrees. It halves the chord between the unit vectors, so r2 is the squared sine of half
        /// the angle, and returns 2·atan2(√r2, √(1−r2)). E.g. identical points give 0, while RA 0
        /// and 12 hours at Dec 0 give a chord of 2, r2 = 1, and 180 degrees.
        /// </summary>
        private double _sphDist(double a1, double d1, double a2, double d2)
        {
            double a1rad = 15 * DEGRAD * a1;
            double a2rad = 15 * DEGRAD * a2;
            double d1rad = DEGRAD * d1;
            double d2rad = DEGRAD * d2;
            double[] p1 = _equ2usr(a1rad, d1rad);
            double[] p2 = _equ2usr(a2rad, d2rad);

            double r2 = 0;
            for (int i = 0; i < 3; ++i)
            {
                double diff = p1[i] - p2[i];
                r2 += diff * diff;
            }
            r2 /= 4;
            double r2comp = 1 - r2;
            // Math.Max stops rounding from making 1 − r2 slightly negative before the square root.
            return RADDEG * 2 * Math.Atan2(Math.Sqrt(r2), Math.Sqrt(Math.Max(0, r2comp)));
        }
    }
}
