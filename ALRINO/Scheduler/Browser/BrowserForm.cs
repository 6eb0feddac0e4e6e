/*
 * Starts the schedule browser, connects it to the database and, when it can, to the running
 * scheduler, then fills and keeps the project tree up to date. Main lets only one instance run and
 * checks the license before it builds the form. The constructor finds the install folder, connects
 * to the database, loads users into the user panel and opens an IPC channel. Change events from
 * the scheduler reach m_PndChgEvts through DBChangeEventSink, and refreshTimer_Tick drains them.
 * Tree depth one to four holds projects, plans, observations and images, and each node's Tag
 * carries the database object that the icon and label helpers cast and read.
 */
#region using statements

using System;
using Database = ALRINO.Scheduler.Database;
using User = ALRINO.Scheduler.User;
using Project = ALRINO.Scheduler.Project;
using Plan = ALRINO.Scheduler.Plan;
using Observation = ALRINO.Scheduler.Observation;
using Image = ALRINO.Scheduler.Image;
using System.Drawing;
using System.Collections;
using System.Xml;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Forms;
using ALRINO;
using ALRINO.Decoding;
using License = ALRINO.Decoding.License;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Threading;
using ALRINO.Scheduler;
using ALRINO.Remoting;

#endregion

namespace ALRINO.Scheduler {
	public partial class BrowserForm:Form {
		#region Fields
        /// <summary>
        /// DBChangeEventSink reaches the pending-change queue through this static. Main sets it
        /// once the constructor returns.
        /// </summary>
        public static BrowserForm frmMain = null;
        private String m_AppPath = null;
		/// <summary>
		/// Node whose detail page is shown. refreshTimer_Tick compares changed nodes against it to
		/// decide whether to reload the page, and TreeDeleteSelectedNode removes it.
		/// </summary>
		private TreeNode m_SelectedNode=null;
		private int m_LastSelConst = -1;
        private Database m_DB = null;
        /// <summary>
        /// Starts true so the date-picker handlers ignore events raised while the form is set up.
        /// It is cleared only after the users are loaded.
        /// </summary>
        private bool m_LoadingPage = true;
        /// <summary>
        /// Set while one date picker copies its Checked state to its partner, so the partner's
        /// handler does not copy it back.
        /// </summary>
        private bool m_DtpCheckboxLock = false;
		/// <summary>
		/// Read from the profile's browser section, with an empty default when the key is absent.
		/// </summary>
		private string m_LastFolder;
        private ALRINO.Profile.Xml m_Profile;
        /// <summary>
        /// True for every license type except MultiUser.
        /// </summary>
        private bool m_bSingleUser;
        /// <summary>
        /// Set only after the user-count check passes. StartupOK needs it, so an early return from
        /// the constructor keeps the form from running.
        /// </summary>
        private bool m_bMuSuOK = false;
        #endregion

        #region Remoting and eventsinking

        IpcChannel m_Channel;
        ISchedulerRemote m_ISchedulerRemote = null;
        RemoteSponsor m_SchedulerRemoteSponsor;
        RemoteSponsor m_ChgEvtSponsor;
        DBChangeEventSink m_ChgEvtSink;
        /// <summary>
        /// Shared between remoting threads, where the sink adds events, and the UI timer, which
        /// removes them. Every access locks SyncRoot, and events are handled in arrival order from
        /// index 0.
        /// </summary>
        ArrayList m_PndChgEvts = new ArrayList();

        #endregion

        #region Controls

        private BlockerBar blockerBar1;
        private System.Windows.Forms.MainMenu mnuMain;
        private System.Windows.Forms.MenuItem mnuBrowser;
        private System.Windows.Forms.MenuItem mnuBrowserExit;
        /// <summary>
        /// Tree of the database objects. A node's depth gives its type and its Tag holds the
        /// object.
        /// </summary>
        private TreeLE tvDB;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuItem mnuResubmit;
        private System.Windows.Forms.ContextMenu mnuImage;
        private System.Windows.Forms.MenuItem mnuImgRename;
        private System.Windows.Forms.MenuItem mnuImageDelete;
        private System.Windows.Forms.ToolTip tipTreeInfo;
        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// The tab index doubles as the node type: UpdateUI and CurrentTabEditing compare
        /// SelectedIndex with NodeType values and use 5 for the user tab.
        /// </summary>
        private System.Windows.Forms.TabControl tabBrowse;
        private System.Windows.Forms.TabPage tpBrowser;
        private System.Windows.Forms.TabPage tpProject;
        private System.Windows.Forms.TabPage tpPlan;
        private System.Windows.Forms.TabPage tpObservation;
        private System.Windows.Forms.TabPage tpImage;
        private System.Windows.Forms.TabPage tpUser;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtProjDesc;
        private System.Windows.Forms.TextBox txtPlanDesc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtPriority;
        private System.Windows.Forms.TextBox txtObsDesc;
        private System.Windows.Forms.TextBox txtImageDesc;
        private System.Windows.Forms.Label label13;
        private HmsTextBox txtRA;
        private DmsTextBox txtDec;
        private System.Windows.Forms.TextBox txtTFP;
        private System.Windows.Forms.Label lblTFP;
        private System.Windows.Forms.Label lblTol;
        private System.Windows.Forms.TextBox txtTol;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private Umbrae.Windows.Forms.DateTimeSlicker dtpNotBefore;
        private Umbrae.Windows.Forms.DateTimeSlicker dtpNotAfter;
        private System.Windows.Forms.TextBox txtExposure;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.Button btnSaveProject;
        private System.Windows.Forms.Button btnSavePlan;
        private System.Windows.Forms.Button btnSaveObs;
        private System.Windows.Forms.Button btnSaveImage;
        private System.Windows.Forms.TextBox txtRepeatCount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkAutoStack;
        private GroupPanel gpUserPanel;
        private System.Windows.Forms.ContextMenu mnuUser;
        private System.Windows.Forms.MenuItem mnuRenameUser;
        private System.Windows.Forms.MenuItem mnuDeleteUser;
        private System.Windows.Forms.MenuItem mnuAddNewUser;
        private System.Windows.Forms.MenuItem mnuSep3;
        private System.Windows.Forms.MenuItem mnuAddNewProject;
        private System.Windows.Forms.TextBox txtOrganization;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnSaveUser;
        private System.Windows.Forms.CheckBox chkDarkFrame;
        private System.Windows.Forms.Label lblImageStatus;
        private System.Windows.Forms.Label lblImageFailureReason;
        private System.Windows.Forms.Label lblImageDesc;
        private System.Windows.Forms.Label lblConstraint1;
        private System.Windows.Forms.Label lblConstraint2;
        private System.Windows.Forms.CheckedListBox clbConstraints;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtConstraint2;
        private System.Windows.Forms.TextBox txtConstraint1;
        private System.Windows.Forms.CheckBox chkAutoFocus;
        private System.Windows.Forms.Label lblObsDesc;
        private System.Windows.Forms.Label lblObsStatus;
        private System.Windows.Forms.Label lblObsFailureReason;
        private System.Windows.Forms.Label lblPlanDesc;
        private System.Windows.Forms.Label lblPlanStatus;
        private System.Windows.Forms.Label lblPlanFailureReason;
        private System.Windows.Forms.Label lblProjUserDesc;
        private System.Windows.Forms.Label lblConstType1;
        private System.Windows.Forms.Label lblConstType2;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.MenuItem mnuResubmitAll;
        private System.Windows.Forms.MenuItem mnuDeleteAllCompleted;
        private System.Windows.Forms.MenuItem mnuTest;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtBinning;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Enabled at the end of a successful constructor and disabled first thing in Dispose, so
        /// ticks run only while the database is connected.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkBias;
        private System.Windows.Forms.CheckBox chkHotPix;
        private System.Windows.Forms.CheckBox chkFlat;
        private System.Windows.Forms.CheckBox chkDark;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtContactName;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtContactEmail;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtContactOrg;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtObservers;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtExternalID;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem mnuImportRTML;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtDither;
        private AxSHDocVw.AxWebBrowser webBrowser;
        private System.Windows.Forms.ComboBox cbSkyCondition;
        private System.Windows.Forms.Label lblRA;
        private System.Windows.Forms.Label lblDec;
        private System.Windows.Forms.RadioButton rbCoordinates;
        private System.Windows.Forms.TextBox txtPlanet;
        private System.Windows.Forms.TextBox txtElements;
        private System.Windows.Forms.RadioButton rbElements;
        private System.Windows.Forms.RadioButton rbPlanet;
        private System.Windows.Forms.CheckBox chkOrbitalTracking;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mnuShowHelp;
        private System.Windows.Forms.ContextMenu mnuPlan;
        private System.Windows.Forms.ContextMenu mnuProject;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.ContextMenu mnuObservation;
        private System.Windows.Forms.MenuItem menuItem13;
        private System.Windows.Forms.MenuItem mnuExpandAllProject;
        private System.Windows.Forms.MenuItem mnuRenameProject;
        private System.Windows.Forms.MenuItem mnuAddNewPlan;
        private System.Windows.Forms.MenuItem mnuDeleteProject;
        private System.Windows.Forms.MenuItem mnuExpandAllObservation;
        private System.Windows.Forms.MenuItem mnuRenameObservation;
        private System.Windows.Forms.MenuItem mnuAddNewImageSet;
        private System.Windows.Forms.MenuItem mnuDeleteObservation;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem mnuExpandAllPlan;
        private System.Windows.Forms.MenuItem mnuRenamePlan;
        private System.Windows.Forms.MenuItem mnuAddNewObservation;
        private System.Windows.Forms.MenuItem mnuDeletePlan;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem mnuDisablePlan;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem mnuResubmitProject;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem mnuDisableProject;
        private System.Windows.Forms.StatusBar statusBar;
        /// <summary>
        /// Second pair of date pickers. Their CheckedChanged handlers keep them in step with
        /// dtpNotBefore and dtpNotAfter.
        /// </summary>
        private Umbrae.Windows.Forms.DateTimeSlicker dtpNotBefore2;
        private Umbrae.Windows.Forms.DateTimeSlicker dtpNotAfter2;
        private System.Windows.Forms.CheckBox chkRunAtTime;
        private System.Windows.Forms.TextBox txtImageDir;
        private System.Windows.Forms.FolderBrowserDialog fldBrowse;
        private System.Windows.Forms.Label hypBrowse;
        private System.Windows.Forms.MenuItem mnuExportProject;
        private System.Windows.Forms.MenuItem mnuExportPlan;
        private System.Windows.Forms.MenuItem mnuExportObs;
        private System.Windows.Forms.MenuItem mnuExportImage;
        private System.Windows.Forms.OpenFileDialog ofnImportRTML;
        private System.Windows.Forms.MenuItem mnuExportUserProjects;
        private System.Windows.Forms.MenuItem mnuExportDatabase;
        private System.Windows.Forms.MenuItem mnuImportImage;
        private System.Windows.Forms.OpenFileDialog ofnImport;
        private System.Windows.Forms.MenuItem mnuImportObs;
        private System.Windows.Forms.MenuItem mnuImportPlan;
        private System.Windows.Forms.MenuItem mnuImportProject;
        private System.Windows.Forms.MenuItem mnuImportDatabase;
        private System.Windows.Forms.MenuItem mnuProjectFolder;
        private System.Windows.Forms.MenuItem mnuPlanFolder;
        private System.Windows.Forms.MenuItem mnuObservationFolder;
        private System.Windows.Forms.Button btnObsEditEph;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPA;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox chkBestEfforts;
        private System.Windows.Forms.TextBox txtSetCount;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.CheckBox chkImmAftPrev;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.SaveFileDialog ofnExport;

        #endregion

        #region Startup

        /// <summary>
        /// Windows Forms and the ActiveX web browser control need a single-threaded apartment on
        /// the UI thread.
        /// </summary>
        [STAThread]
		static void Main() {
            // A second start finds the instance name taken, calls RaiseOtherProcess and ends
            // without building a form.
            using (SingleProgramInstance instance = new SingleProgramInstance("ACPSBrowser")) {
                if (instance.IsSingleInstance) {
                    if (License.Valid) {
			            // A demo license with 10 days or fewer left only shows a notice and then
			            // runs as usual.
			            if (License.Type == License.LicenseType.Demo && License.DaysLeft <= 10)
				            MessageBox.Show("Only "+License.DaysLeft.ToString()+" days left for evaluating ACP Scheduler. To buy a license go to http://store.example/.", 
					            "Demo Expires Soon", MessageBoxButtons.OK, MessageBoxIcon.Information);
			            // The form runs only if StartupOK holds. On a database or user-count
			            // failure the constructor returns early and the program ends without
			            // showing the form.
			            frmMain = new BrowserForm();
            			
                        // If the DB connection fails, do not display the form. Exit instead.
                        if (frmMain.StartupOK)
                            Application.Run(frmMain);
		            } else {
			            // An invalid license ends the program after this message, and the form is
			            // never built.
			            MessageBox.Show("Sorry, your demo period has expired, or there is some problem with your license information.\r\n" +
				            "Start the Scheduler to enter your license information. The Browser will now exit.",
				            "ACP Schedule Browser", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    		  
		            }
                } else {
                    instance.RaiseOtherProcess();
                }
            }

		}

		public BrowserForm() {
            // Any license type other than MultiUser counts as single-user, which limits the
            // database to one user further down.
            m_bSingleUser = (!(License.Type == License.LicenseType.MultiUser));

            // Set the installPath to parent of Browser\bin
            m_AppPath = System.Reflection.Assembly.GetEntryAssembly().Location;
            // Example: an entry assembly at C:\X\Browser\bin\b.exe gives the position of
            // \Browser\bin\, and the Remove below leaves C:\X. Without that folder pattern the
            // last separator is used instead, leaving the executable's own folder.
            int dirPos = m_AppPath.LastIndexOf(@"\Browser\bin\");
            if (dirPos == -1) dirPos = m_AppPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);

            m_AppPath = m_AppPath.Remove(dirPos, m_AppPath.Length - dirPos);
            // The profile shared with the scheduler is read from the install folder, and the
            // browser's last folder comes from it.
            m_Profile = new ALRINO.Profile.Xml(m_AppPath + @"\Scheduler.exe.xml");
            m_LastFolder = m_Profile.GetValue("browser", "last folder", "");

            // Controls must exist before the label-edit handler and the sky-condition list are
            // attached to them.
            InitializeComponent();

            // Set up the callback for the tree label editing.
			tvDB.ValidateLabelEdit += new TreeLE.ValidateLabelEditEventHandler(tvDB_ValidateLabelEdit);

            // Fill in the sky condition values.
            ArrayList lstValues = new ArrayList();
            lstValues.Add( new NameValue("Excellent", (int)SkyConditionValue.Excellent) );
            lstValues.Add( new NameValue("Good", (int)SkyConditionValue.Good));
            lstValues.Add( new NameValue("Fair", (int)SkyConditionValue.Fair));
            lstValues.Add( new NameValue("Poor", (int)SkyConditionValue.Poor));

            // The drop-down shows all four conditions without scrolling. The combo box shows each
            // NameValue's Name and returns its Value.
            cbSkyCondition.MaxDropDownItems = lstValues.Count;
            cbSkyCondition.DataSource = lstValues;
            cbSkyCondition.DisplayMember = "Name";
            cbSkyCondition.ValueMember = "Value";
            
            // Try to connect to the DB.
            try {
                m_DB = new Database();
                m_DB.Connect();

            } catch (Exception ex) {
                // A connection error whose message mentions Constraint gets its own message. Both
                // branches clear m_DB and return, so StartupOK is false.
                if( ex.Message.Contains("Constraint") ) {
                    System.Windows.Forms.MessageBox.Show("Constraint tables not initialized. Run the Scheduler to initialize the database constraint tables", 
                        "Schedule Database Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    m_DB.Disconnect();
                }
                else {
                    System.Windows.Forms.MessageBox.Show("Failed to connect to database: " + ex.Message, "Schedule Database Error",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                m_DB = null;
                return;
            }

            // Fill in the display observers.
            gpUserPanel.TabPages.Clear();
            // First user tab, whose Tag is null. UpdateUI treats a null Tag as a user who cannot
            // be saved.
            TabPage p = new TabPage("All Observers");
            p.Tag = null;
            gpUserPanel.TabPages.Add(p);

            ArrayList users = m_DB.Users();
            // A single-user license with more than one user in the database stops the startup.
            // m_bMuSuOK stays false, so Main never runs the form.
            if (m_bSingleUser && users.Count > 1) {
                MessageBox.Show(this, "Single-user license or trial period, but database has multiple users. Cannot continue.",
                    "Incompatible Database", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_DB.Disconnect();
                m_DB = null;
                return;

            }

            m_bMuSuOK = true;
            foreach (User user in users) {
                p = new TabPage(user.Name);
                p.Tag = user;
                gpUserPanel.TabPages.Add(p);
            }

            // Selecting the All Observers tab first happens while m_LoadingPage is still true.
            gpUserPanel.SelectedIndex = 0;

            m_LoadingPage = false;

            refreshTimer.Enabled = true;

            // Show the help window.
            object o = null;
            // The ActiveX Navigate call takes its optional arguments by reference, so a single
            // null object is passed for all four.
            webBrowser.Navigate("file://" + m_AppPath + @"\Help\Browser\BrowserIndex.htm", ref o, ref o, ref o, ref o);


            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            // Full filter level lets the server side of the channel deserialize the callback
            // arguments the scheduler sends to the sink.
            provider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;

            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            
            IDictionary props = new Hashtable();
            
            // The named pipe is used only for this browser's end. The scheduler's address comes
            // from SchedulerRemoteAddress.
            props["portName"] = "ACPSBrowserIpc";
            // Only this user's own processes may call in, as the full filter level lets callers
            // hand over any serialized type.
            props["authorizedGroup"] = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            // One channel acts as both client and server: it calls the scheduler and receives
            // OnDatabaseChange callbacks to the sink.
            m_Channel = new IpcChannel(props, clientProvider, provider);
            ChannelServices.RegisterChannel(m_Channel, false);

            try {
                // GetObject only builds a proxy. The ClockUtcNow read on the next line makes a
                // real call, so a scheduler that is not running throws into the catch here.
                m_ISchedulerRemote = (ISchedulerRemote)Activator.GetObject(typeof(ISchedulerRemote), SchedulerRemoteAddress.Url);
                var clockProbe = m_ISchedulerRemote.ClockUtcNow;

                m_SchedulerRemoteSponsor = new RemoteSponsor();
                // The sponsor renews the proxy's lease every two minutes so the remote object is
                // not collected while the browser runs.
                m_SchedulerRemoteSponsor.RenewalTime = new TimeSpan(0, 2, 0);
                m_SchedulerRemoteSponsor.Register((MarshalByRefObject)m_ISchedulerRemote);

                m_ChgEvtSink = new DBChangeEventSink();
                // The scheduler raises OnDatabaseChange through the sink, whose handler only adds
                // the event to m_PndChgEvts under its lock.
                m_ISchedulerRemote.OnDatabaseChange += new DatabaseChangeEventHandler(m_ChgEvtSink.RemotableChangeEvent);
                m_ChgEvtSponsor = new RemoteSponsor();
                m_ChgEvtSponsor.RenewalTime = new TimeSpan(0, 2, 30);
                // The sink's own lease is sponsored so the scheduler can keep calling back into
                // it.
                m_ChgEvtSponsor.Register(m_ChgEvtSink);

            } catch (Exception) {
                // Any failure in this block leaves m_ISchedulerRemote null. The browser still runs
                // but shows no live changes, and the status bar says so.
                MessageBox.Show("To see see dynamic changes by the Scheduler, start it then stop and restart the Browser.", "Schedule Browser", MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_ISchedulerRemote = null;
            }

            // The version is formatted with two decimals, for example 1.5 shows as 1.50.
            statusBar.Text = "Database version " + m_DB.Version.ToString("0.00") + "    -    " + 
                (m_ISchedulerRemote == null ? "No connection to Scheduler" : "Dynamic display from Scheduler enabled");
		}

		protected override void Dispose( bool disposing ) {
            if (disposing) {
                // The timer stops first so no tick drains events or reads the database after it is
                // disconnected.
                refreshTimer.Enabled = false;
                if (m_ISchedulerRemote != null) {
                    try {
                        // A new delegate instance removes the earlier subscription because
                        // delegates compare equal by target and method.
                        m_ISchedulerRemote.OnDatabaseChange -= new DatabaseChangeEventHandler(m_ChgEvtSink.RemotableChangeEvent);
                        m_SchedulerRemoteSponsor.Unregister((MarshalByRefObject)m_ISchedulerRemote);
                        m_ChgEvtSponsor.Unregister(m_ChgEvtSink);
                        m_ISchedulerRemote = null;

                        // The channel is unregistered only when a scheduler connection was made.
                        ChannelServices.UnregisterChannel(m_Channel);

                    } catch (Exception) {
                    }
                }
                // A constructor that failed early left m_DB null, so the disconnect runs only when
                // a connection is open.
                if (m_DB != null) {
                    m_DB.Disconnect();
                    m_DB = null;
                }
                if (components != null) {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		public TreeView Tree {
			get { return tvDB; }
		}

        public bool StartupOK {
            // True only when the user-count check passed and the database connection is still
            // held.
            get { return m_bMuSuOK && m_DB != null; }
        }

		#endregion

		#region Tree display updates

        /// <summary>
		/// Load the projects and plans into the tree.
		/// </summary>
		private void TreeLoadProjectsAndPlans() {
			// BeginUpdate and EndUpdate stop the tree from repainting for each added node.
			tvDB.BeginUpdate();

			ArrayList lstProjects = m_DB.Projects();

			TreeNode Node;
			foreach (Project proj in lstProjects) {
				// Only projects and their plans load here. Observations and images load per node
				// through the loaders below.
				Node = tvDB.Nodes.Add(proj.Name);
				Node.Tag = proj;
				// Project icons use index 6 when disabled and 5 otherwise. Plan icons come from
				// SetPlanIcon.
				if (proj.Disabled) 
					Node.ImageIndex = Node.SelectedImageIndex = 6;
				else 
					Node.ImageIndex = Node.SelectedImageIndex = 5;
				Node.Nodes.Clear();
				ArrayList lstPlans = proj.Plans;
				TreeNode pNode;
				foreach (Plan pln in lstPlans) {
					pNode = Node.Nodes.Add(pln.Name);
					pNode.Tag = pln;
					SetPlanIcon(pNode);
				}
			}

			tvDB.EndUpdate();
		}

		/// <summary>
		/// Refresh the project status row in the tree.
		/// </summary>
		private void TreeRefreshProjects() {
			tvDB.BeginUpdate();
			Project proj;
			// Every root node is cast to Project, so only project nodes may sit at the top level.
			foreach (TreeNode node in tvDB.Nodes) {
				proj =  (Project)node.Tag;
				// Refresh rereads the project before its disabled state picks the icon.
				proj.Refresh();
				if (proj.Disabled) 
					node.ImageIndex = node.SelectedImageIndex = 6;
				else 
					node.ImageIndex = node.SelectedImageIndex = 5;
			}
			tvDB.EndUpdate();
		}

		/// <summary>
		/// Refresh the plan status row in the tree for all Plans of a node.
		/// </summary>
		private void TreeRefreshProjectPlans(TreeNode N) {
			tvDB.BeginUpdate();
			Plan pln;
			// N must be a project node whose children all carry Plan tags.
			foreach (TreeNode node in N.Nodes) {
				pln = (Plan)node.Tag;
				pln.Refresh();
				SetPlanIcon(node);
			}
			tvDB.EndUpdate();
		}

        /// <summary>
        /// Loads the observations for every plan of project node N, giving each node a status icon
        /// and a label with its set count.
        /// </summary>
        private void TreeLoadObservationsForProjectPlans(TreeNode N) {
            tvDB.BeginUpdate();

            foreach (TreeNode pNode in N.Nodes) {
                // Each plan's children are cleared first, so loading the same project again does
                // not add duplicate nodes.
                pNode.Nodes.Clear();
                ArrayList lstObservations = ((Plan)pNode.Tag).Observations;
                foreach (Observation obs in lstObservations) {
                    TreeNode oNode = pNode.Nodes.Add(obs.Name);
                    oNode.Tag = obs;
                    SetObservationIcon(oNode);
                    SetObservationLabel(oNode);
                }
            }

            tvDB.EndUpdate();
        }

		/// <summary>
		/// Load the Images at the Plan level of the tree using the passed-in plan.
		/// </summary>
		private void TreeLoadImagesForPlanObservations(TreeNode N) {
			tvDB.BeginUpdate();

			// N is a plan node. Each observation's image children are replaced with a fresh list.
			foreach (TreeNode oNode in N.Nodes) {
				oNode.Nodes.Clear();
				ArrayList lstImages = ((Observation)oNode.Tag).Images;
				foreach (Image img in lstImages) {
					TreeNode iNode = oNode.Nodes.Add(img.Name);
					iNode.Tag = img;
					SetImageIcon(iNode);
                    SetImageLabel(iNode);
				}
			}
			tvDB.EndUpdate();
		}

        /// <summary>
        /// Find the DB level in the browser tree that the change event applies to. Returns the node if found, null otherwise.
        /// </summary>
        private TreeNode TreeFindEventNode(Database.ChangeEventArgs e) {
            // Searches depth first. Example: a Plan event with ID 7 skips the ID check at project
            // level, scans each project's plans and returns the first with ID 7. The continue
            // statements stop the search from going below the level being matched.
            foreach (TreeNode pNode in tvDB.Nodes) {    // for each project
                if (e.ObjectType == Database.ObjectTypeValue.Project) {
                    if (e.ID == ((Project)pNode.Tag).ID) {
                        return pNode;
                    } else continue;
                }

                // Only nodes already loaded can be found. A change to an observation whose plan
                // was never expanded returns null, and refreshTimer_Tick ignores it.
                foreach (TreeNode planNode in pNode.Nodes) {     // for each plan
                    if (e.ObjectType == Database.ObjectTypeValue.Plan) {
                        if (e.ID == ((Plan)planNode.Tag).ID) {
                            return planNode;
                        } else continue;
                    }
                    foreach (TreeNode obsNode in planNode.Nodes) {
                        if (e.ObjectType == Database.ObjectTypeValue.Observation) {
                            if (e.ID == ((Observation)obsNode.Tag).ID) {
                                return obsNode;
                            } else continue;
                        }

                        // Any object type other than project, plan or observation reaches this
                        // level and is matched against image IDs.
                        foreach(TreeNode imgNode in obsNode.Nodes) {
                            if (e.ID == ((Image)imgNode.Tag).ID) {
                                return imgNode;
                            }
                        }
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Delete the currently selected node.
		/// </summary>
		private void TreeDeleteSelectedNode() {
			// Needs m_SelectedNode to be set. For a child node, the parent is selected and
			// collapsed, then expanded to redraw it, and a left click just inside its bounds is
			// replayed so the parent's page loads.
			if (m_SelectedNode.Parent != null) {
				TreeNode P = m_SelectedNode.Parent;
				m_SelectedNode.Remove();
				m_SelectedNode = tvDB.SelectedNode = P;
				P.Collapse();
				P.Expand();
				System.Drawing.Rectangle R = P.Bounds;
				MouseEventArgs E = new MouseEventArgs(MouseButtons.Left, 1, R.Left + 1, R.Top + 1, 0);
				tvDB_MouseDown(this, E);
			} else {
                // A removed project has no parent page to show, so the browser returns to the root
                // tab, resets the title and drops the context menus.
                m_SelectedNode.Remove();
                tabBrowse.SelectedIndex = (int)NodeType.Root;
				blockerBar1.Title="ACP Scheduler";
				tvDB.ContextMenu = null;
                gpUserPanel.ContextMenu = null;
			}
			tvDB.Select();
		}

		/// <summary>
		/// Return the type of the node by its fullpath label.
		/// Only use with real nodes, not new child place-holder nodes.
		/// </summary>
		private NodeType GetNodeType(TreeNode N) {
			// The number of labels in the path gives the depth. For example, a project node gives
			// one label and an image node four (project, plan, observation, image), and that count
			// is cast to NodeType.
			string path = N.FullPath;
			string[] labels = path.Split('\\');
			return (NodeType)labels.Length;
		}

		/// <summary>
		/// Set the icon image index for the node.
		/// </summary>
		private void SetPlanIcon(TreeNode N) {
			// Icon indices shared by the tree: 0 completed, 1 pending, 2 running, 3 failed, 4
			// deferred, 6 disabled. A status not listed keeps the node's current icon.
			switch (((Plan)N.Tag).Status) {
				case Plan.StatusValue.Pending:
					N.ImageIndex = N.SelectedImageIndex = 1;
					break;
				case Plan.StatusValue.Running:
					N.ImageIndex = N.SelectedImageIndex = 2;
					break;
				case Plan.StatusValue.Completed:
					N.ImageIndex = N.SelectedImageIndex = 0;
					break;
				case Plan.StatusValue.Failed:
					N.ImageIndex = N.SelectedImageIndex = 3;
					break;
				case Plan.StatusValue.Deferred:
					N.ImageIndex = N.SelectedImageIndex = 4;
					break;
				case Plan.StatusValue.Disabled:
					N.ImageIndex = N.SelectedImageIndex = 6;
					break;
			}
		}

        private void SetObservationIcon(TreeNode N) {
			switch (((Observation)N.Tag).Status) {
				case Observation.StatusValue.Pending:
					N.ImageIndex = N.SelectedImageIndex = 1;
					break;
				case Observation.StatusValue.Completed:
					N.ImageIndex = N.SelectedImageIndex = 0;
					break;
				case Observation.StatusValue.Failed:
					N.ImageIndex = N.SelectedImageIndex = 3;
					break;
				case Observation.StatusValue.Vetoed:
					N.ImageIndex = N.SelectedImageIndex = 4;
					break;
				case Observation.StatusValue.Running:
					N.ImageIndex = N.SelectedImageIndex = 2;
					break;
				case Observation.StatusValue.Disabled:
					N.ImageIndex = N.SelectedImageIndex = 6;
					break;
			}
        }

        private void SetObservationLabel(TreeNode N) {
            Observation obs = (Observation)N.Tag;
            // Example: an observation named M31 with SetCount 3 is labelled M31 (3). A count of 1
            // or less shows the name alone.
            if (obs.SetCount > 1) {
                N.Text = obs.Name + " (" + obs.SetCount + ")";
            } else {
                N.Text = obs.Name;
            }
        }

		private void SetImageIcon(TreeNode N) {
			switch (((Image)N.Tag).Status) {
				case Image.StatusValue.Pending:
					N.ImageIndex = N.SelectedImageIndex = 1;
					break;
				case Image.StatusValue.Completed:
					N.ImageIndex = N.SelectedImageIndex = 0;
					break;
				case Image.StatusValue.Failed:
					N.ImageIndex = N.SelectedImageIndex = 3;
					break;
				case Image.StatusValue.Running:
					// Running images use index 4, not the index 2 that plans and observations use
					// for running.
					N.ImageIndex = N.SelectedImageIndex = 4;
					break;
				case Image.StatusValue.Disabled:
					N.ImageIndex = N.SelectedImageIndex = 6;
					break;
			}
		}

        private void SetImageLabel(TreeNode N) {
            Image img = (Image)N.Tag;
            // The repeat count is added only above 1, for example R with 5 repeats shows as R (5).
            if (img.RepeatCount > 1) {
                N.Text = img.Name + " (" + img.RepeatCount + ")";
            } else {
                N.Text = img.Name;
            }
        }

		#endregion

        private void MainForm_ValidateNonBlank(object sender, System.ComponentModel.CancelEventArgs e) {
			// Only an exactly empty string is rejected, so text made of spaces passes. Cancelling
			// the event keeps focus in the box until a value is entered.
			if (((TextBox)sender).Text == "") {
				ShowBalloon((Control)sender, "This field can't be empty.", "Input Error", SystemIcons.Warning);
				e.Cancel = true;
			}
		}
	}
}
