// The designer part of BrowserForm: creates the controls, menus and components the fields
// declare, lays them out and attaches their handlers.
namespace ALRINO.Scheduler
{
	partial class BrowserForm
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.tipTreeInfo = new System.Windows.Forms.ToolTip(this.components);
			this.fldBrowse = new System.Windows.Forms.FolderBrowserDialog();
			this.ofnImportRTML = new System.Windows.Forms.OpenFileDialog();
			this.ofnImport = new System.Windows.Forms.OpenFileDialog();
			this.ofnExport = new System.Windows.Forms.SaveFileDialog();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuBrowser = new System.Windows.Forms.MenuItem();
			this.mnuImportRTML = new System.Windows.Forms.MenuItem();
			this.mnuTest = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuImportDatabase = new System.Windows.Forms.MenuItem();
			this.mnuExportDatabase = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuResubmitAll = new System.Windows.Forms.MenuItem();
			this.mnuDeleteAllCompleted = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuBrowserExit = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuShowHelp = new System.Windows.Forms.MenuItem();
			this.mnuUser = new System.Windows.Forms.ContextMenu();
			this.mnuAddNewUser = new System.Windows.Forms.MenuItem();
			this.mnuRenameUser = new System.Windows.Forms.MenuItem();
			this.mnuDeleteUser = new System.Windows.Forms.MenuItem();
			this.mnuSep3 = new System.Windows.Forms.MenuItem();
			this.mnuAddNewProject = new System.Windows.Forms.MenuItem();
			this.mnuImportProject = new System.Windows.Forms.MenuItem();
			this.mnuExportUserProjects = new System.Windows.Forms.MenuItem();
			this.mnuProject = new System.Windows.Forms.ContextMenu();
			this.mnuExpandAllProject = new System.Windows.Forms.MenuItem();
			this.mnuRenameProject = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuAddNewPlan = new System.Windows.Forms.MenuItem();
			this.mnuImportPlan = new System.Windows.Forms.MenuItem();
			this.mnuExportProject = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuResubmitProject = new System.Windows.Forms.MenuItem();
			this.mnuDisableProject = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuProjectFolder = new System.Windows.Forms.MenuItem();
			this.mnuDeleteProject = new System.Windows.Forms.MenuItem();
			this.mnuPlan = new System.Windows.Forms.ContextMenu();
			this.mnuExpandAllPlan = new System.Windows.Forms.MenuItem();
			this.mnuRenamePlan = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuAddNewObservation = new System.Windows.Forms.MenuItem();
			this.mnuImportObs = new System.Windows.Forms.MenuItem();
			this.mnuExportPlan = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuResubmit = new System.Windows.Forms.MenuItem();
			this.mnuDisablePlan = new System.Windows.Forms.MenuItem();
			this.mnuPlanFolder = new System.Windows.Forms.MenuItem();
			this.mnuDeletePlan = new System.Windows.Forms.MenuItem();
			this.mnuObservation = new System.Windows.Forms.ContextMenu();
			this.mnuExpandAllObservation = new System.Windows.Forms.MenuItem();
			this.mnuRenameObservation = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.mnuAddNewImageSet = new System.Windows.Forms.MenuItem();
			this.mnuImportImage = new System.Windows.Forms.MenuItem();
			this.mnuExportObs = new System.Windows.Forms.MenuItem();
			this.mnuObservationFolder = new System.Windows.Forms.MenuItem();
			this.mnuDeleteObservation = new System.Windows.Forms.MenuItem();
			this.mnuImage = new System.Windows.Forms.ContextMenu();
			this.mnuImgRename = new System.Windows.Forms.MenuItem();
			this.mnuExportImage = new System.Windows.Forms.MenuItem();
			this.mnuImageDelete = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.blockerBar1 = new BlockerBar();
			this.gpUserPanel = new GroupPanel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.tabBrowse = new System.Windows.Forms.TabControl();
			this.tvDB = new TreeLE();
			this.tpBrowser = new System.Windows.Forms.TabPage();
			this.tpProject = new System.Windows.Forms.TabPage();
			this.tpPlan = new System.Windows.Forms.TabPage();
			this.tpObservation = new System.Windows.Forms.TabPage();
			this.tpImage = new System.Windows.Forms.TabPage();
			this.tpUser = new System.Windows.Forms.TabPage();
			this.webBrowser = new AxSHDocVw.AxWebBrowser();
			this.lblProjUserDesc = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtProjDesc = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label17 = new System.Windows.Forms.Label();
			this.txtContactName = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.txtContactEmail = new System.Windows.Forms.TextBox();
			this.label23 = new System.Windows.Forms.Label();
			this.txtContactOrg = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.txtObservers = new System.Windows.Forms.TextBox();
			this.label25 = new System.Windows.Forms.Label();
			this.txtExternalID = new System.Windows.Forms.TextBox();
			this.btnSaveProject = new System.Windows.Forms.Button();
			this.lblPlanDesc = new System.Windows.Forms.Label();
			this.lblPlanStatus = new System.Windows.Forms.Label();
			this.lblPlanFailureReason = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtPlanDesc = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtPriority = new System.Windows.Forms.TextBox();
			this.chkBestEfforts = new System.Windows.Forms.CheckBox();
			this.label21 = new System.Windows.Forms.Label();
			this.dtpNotBefore = new Umbrae.Windows.Forms.DateTimeSlicker();
			this.label22 = new System.Windows.Forms.Label();
			this.dtpNotAfter = new Umbrae.Windows.Forms.DateTimeSlicker();
			this.chkRunAtTime = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this.dtpNotBefore2 = new Umbrae.Windows.Forms.DateTimeSlicker();
			this.label27 = new System.Windows.Forms.Label();
			this.dtpNotAfter2 = new Umbrae.Windows.Forms.DateTimeSlicker();
			this.btnSavePlan = new System.Windows.Forms.Button();
			this.lblObsDesc = new System.Windows.Forms.Label();
			this.lblObsStatus = new System.Windows.Forms.Label();
			this.lblObsFailureReason = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtObsDesc = new System.Windows.Forms.TextBox();
			this.rbCoordinates = new System.Windows.Forms.RadioButton();
			this.rbPlanet = new System.Windows.Forms.RadioButton();
			this.rbElements = new System.Windows.Forms.RadioButton();
			this.label13 = new System.Windows.Forms.Label();
			this.lblRA = new System.Windows.Forms.Label();
			this.txtRA = new HmsTextBox();
			this.lblDec = new System.Windows.Forms.Label();
			this.txtDec = new DmsTextBox();
			this.txtPlanet = new System.Windows.Forms.TextBox();
			this.txtElements = new System.Windows.Forms.TextBox();
			this.btnObsEditEph = new System.Windows.Forms.Button();
			this.chkOrbitalTracking = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPA = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.txtSetCount = new System.Windows.Forms.TextBox();
			this.chkAutoFocus = new System.Windows.Forms.CheckBox();
			this.chkImmAftPrev = new System.Windows.Forms.CheckBox();
			this.lblTFP = new System.Windows.Forms.Label();
			this.txtTFP = new System.Windows.Forms.TextBox();
			this.lblTol = new System.Windows.Forms.Label();
			this.txtTol = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.clbConstraints = new System.Windows.Forms.CheckedListBox();
			this.lblConstraint1 = new System.Windows.Forms.Label();
			this.txtConstraint1 = new System.Windows.Forms.TextBox();
			this.lblConstType1 = new System.Windows.Forms.Label();
			this.cbSkyCondition = new System.Windows.Forms.ComboBox();
			this.lblConstraint2 = new System.Windows.Forms.Label();
			this.txtConstraint2 = new System.Windows.Forms.TextBox();
			this.lblConstType2 = new System.Windows.Forms.Label();
			this.btnSaveObs = new System.Windows.Forms.Button();
			this.lblImageDesc = new System.Windows.Forms.Label();
			this.lblImageStatus = new System.Windows.Forms.Label();
			this.lblImageFailureReason = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.txtImageDesc = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtFilter = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.txtExposure = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.txtBinning = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtRepeatCount = new System.Windows.Forms.TextBox();
			this.chkAutoStack = new System.Windows.Forms.CheckBox();
			this.label26 = new System.Windows.Forms.Label();
			this.txtDither = new System.Windows.Forms.TextBox();
			this.chkDarkFrame = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkBias = new System.Windows.Forms.CheckBox();
			this.chkDark = new System.Windows.Forms.CheckBox();
			this.chkFlat = new System.Windows.Forms.CheckBox();
			this.chkHotPix = new System.Windows.Forms.CheckBox();
			this.label19 = new System.Windows.Forms.Label();
			this.txtImageDir = new System.Windows.Forms.TextBox();
			this.hypBrowse = new System.Windows.Forms.Label();
			this.btnSaveImage = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.txtOrganization = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.btnSaveUser = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// imageList: status icons 0 completed, 1 pending, 2 running, 3 failed, 4 deferred or vetoed,
			// 5 project, 6 disabled (blank placeholders)
			for (int i = 0; i < 7; i++)
				this.imageList.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.refreshTimer.Interval = 1000;
			this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
			this.ofnImportRTML.Filter = "RTML documents (*.rtml; *.xml)|*.rtml;*.xml|All files (*.*)|*.*";
			this.ofnImportRTML.Title = "Import RTML";
			this.ofnImport.Filter = "Exported schedule data (*.xml)|*.xml|All files (*.*)|*.*";
			this.ofnImport.Title = "Import";
			this.ofnExport.Filter = "Exported schedule data (*.xml)|*.xml|All files (*.*)|*.*";
			this.ofnExport.DefaultExt = "xml";
			this.ofnExport.Title = "Export";
			// mnuMain
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuBrowser, this.menuItem1 });
			this.mnuBrowser.Index = 0;
			this.mnuBrowser.Text = "&File";
			this.mnuBrowser.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuImportRTML, this.mnuTest, this.menuItem2, this.mnuImportDatabase, this.mnuExportDatabase, this.menuItem7, this.mnuResubmitAll, this.mnuDeleteAllCompleted, this.menuItem4, this.mnuBrowserExit });
			this.mnuImportRTML.Index = 0;
			this.mnuImportRTML.Text = "Import &RTML...";
			this.mnuImportRTML.Click += new System.EventHandler(this.mnuImportRTML_Click);
			this.mnuTest.Index = 1;
			this.mnuTest.Text = "Import &Observing Plan...";
			this.mnuTest.Click += new System.EventHandler(this.mnuTest_Click);
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			this.mnuImportDatabase.Index = 3;
			this.mnuImportDatabase.Text = "&Import Database...";
			this.mnuImportDatabase.Click += new System.EventHandler(this.mnuImportDatabase_Click);
			this.mnuExportDatabase.Index = 4;
			this.mnuExportDatabase.Text = "&Export Database...";
			this.mnuExportDatabase.Click += new System.EventHandler(this.mnuExportDatabase_Click);
			this.menuItem7.Index = 5;
			this.menuItem7.Text = "-";
			this.mnuResubmitAll.Index = 6;
			this.mnuResubmitAll.Text = "Resubmit &All";
			this.mnuResubmitAll.Click += new System.EventHandler(this.mnuResubmitAll_Click);
			this.mnuDeleteAllCompleted.Index = 7;
			this.mnuDeleteAllCompleted.Text = "&Delete All Completed Plans";
			this.mnuDeleteAllCompleted.Click += new System.EventHandler(this.mnuDeleteAllCompleted_Click);
			this.menuItem4.Index = 8;
			this.menuItem4.Text = "-";
			this.mnuBrowserExit.Index = 9;
			this.mnuBrowserExit.Text = "E&xit";
			this.mnuBrowserExit.Click += new System.EventHandler(this.mnuBrowserExit_Click);
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "&Help";
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuShowHelp });
			this.mnuShowHelp.Index = 0;
			this.mnuShowHelp.Text = "&Show Help";
			this.mnuShowHelp.Click += new System.EventHandler(this.mnuShowHelp_Click);
			// mnuUser
			this.mnuUser.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuAddNewUser, this.mnuRenameUser, this.mnuDeleteUser, this.mnuSep3, this.mnuAddNewProject, this.mnuImportProject, this.mnuExportUserProjects });
			this.mnuAddNewUser.Index = 0;
			this.mnuAddNewUser.Text = "Add new Observer";
			this.mnuAddNewUser.Click += new System.EventHandler(this.mnuAddNewUser_Click);
			this.mnuRenameUser.Index = 1;
			this.mnuRenameUser.Text = "Rename Observer";
			this.mnuRenameUser.Click += new System.EventHandler(this.mnuRenameUser_Click);
			this.mnuDeleteUser.Index = 2;
			this.mnuDeleteUser.Text = "Delete Observer";
			this.mnuDeleteUser.Click += new System.EventHandler(this.mnuDeleteUser_Click);
			this.mnuSep3.Index = 3;
			this.mnuSep3.Text = "-";
			this.mnuAddNewProject.Index = 4;
			this.mnuAddNewProject.Text = "Add new Project";
			this.mnuAddNewProject.Click += new System.EventHandler(this.mnuAddNewProject_Click);
			this.mnuImportProject.Index = 5;
			this.mnuImportProject.Text = "Import Projects...";
			this.mnuImportProject.Click += new System.EventHandler(this.mnuImportProject_Click);
			this.mnuExportUserProjects.Index = 6;
			this.mnuExportUserProjects.Text = "Export Observer...";
			this.mnuExportUserProjects.Click += new System.EventHandler(this.mnuExportUserProjects_Click);
			// mnuProject
			this.mnuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuExpandAllProject, this.mnuRenameProject, this.menuItem5, this.mnuAddNewPlan, this.mnuImportPlan, this.mnuExportProject, this.menuItem10, this.mnuResubmitProject, this.mnuDisableProject, this.menuItem8, this.mnuProjectFolder, this.mnuDeleteProject });
			this.mnuExpandAllProject.Index = 0;
			this.mnuExpandAllProject.Text = "Expand All";
			this.mnuExpandAllProject.Click += new System.EventHandler(this.mnuExpandAll_Click);
			this.mnuRenameProject.Index = 1;
			this.mnuRenameProject.Text = "Rename Project";
			this.mnuRenameProject.Click += new System.EventHandler(this.mnuRename_Click);
			this.menuItem5.Index = 2;
			this.menuItem5.Text = "-";
			this.mnuAddNewPlan.Index = 3;
			this.mnuAddNewPlan.Text = "Add new Plan";
			this.mnuAddNewPlan.Click += new System.EventHandler(this.mnuAddNew_Click);
			this.mnuImportPlan.Index = 4;
			this.mnuImportPlan.Text = "Import Plans...";
			this.mnuImportPlan.Click += new System.EventHandler(this.mnuImport_Click);
			this.mnuExportProject.Index = 5;
			this.mnuExportProject.Text = "Export Project...";
			this.mnuExportProject.Click += new System.EventHandler(this.mnuExport_Click);
			this.menuItem10.Index = 6;
			this.menuItem10.Text = "-";
			this.mnuResubmitProject.Index = 7;
			this.mnuResubmitProject.Text = "Resubmit Project";
			this.mnuResubmitProject.Click += new System.EventHandler(this.mnuResubmit_Click);
			this.mnuDisableProject.Index = 8;
			this.mnuDisableProject.Text = "Disable Project";
			this.mnuDisableProject.Click += new System.EventHandler(this.mnuDisableProject_Click);
			this.menuItem8.Index = 9;
			this.menuItem8.Text = "Delete completed Plans";
			this.menuItem8.Click += new System.EventHandler(this.mnuDelCompleted_Click);
			this.mnuProjectFolder.Index = 10;
			this.mnuProjectFolder.Text = "Set ImageSet folders...";
			this.mnuProjectFolder.Click += new System.EventHandler(this.mnuProjectFolder_Click);
			this.mnuDeleteProject.Index = 11;
			this.mnuDeleteProject.Text = "Delete Project";
			this.mnuDeleteProject.Click += new System.EventHandler(this.mnuDelete_Click);
			// mnuPlan
			this.mnuPlan.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuExpandAllPlan, this.mnuRenamePlan, this.menuItem3, this.mnuAddNewObservation, this.mnuImportObs, this.mnuExportPlan, this.menuItem6, this.mnuResubmit, this.mnuDisablePlan, this.mnuPlanFolder, this.mnuDeletePlan });
			this.mnuExpandAllPlan.Index = 0;
			this.mnuExpandAllPlan.Text = "Expand All";
			this.mnuExpandAllPlan.Click += new System.EventHandler(this.mnuExpandAll_Click);
			this.mnuRenamePlan.Index = 1;
			this.mnuRenamePlan.Text = "Rename Plan";
			this.mnuRenamePlan.Click += new System.EventHandler(this.mnuRename_Click);
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			this.mnuAddNewObservation.Index = 3;
			this.mnuAddNewObservation.Text = "Add new Observation";
			this.mnuAddNewObservation.Click += new System.EventHandler(this.mnuAddNew_Click);
			this.mnuImportObs.Index = 4;
			this.mnuImportObs.Text = "Import Observations...";
			this.mnuImportObs.Click += new System.EventHandler(this.mnuImport_Click);
			this.mnuExportPlan.Index = 5;
			this.mnuExportPlan.Text = "Export Plan...";
			this.mnuExportPlan.Click += new System.EventHandler(this.mnuExport_Click);
			this.menuItem6.Index = 6;
			this.menuItem6.Text = "-";
			this.mnuResubmit.Index = 7;
			this.mnuResubmit.Text = "Resubmit Plan";
			this.mnuResubmit.Click += new System.EventHandler(this.mnuResubmit_Click);
			this.mnuDisablePlan.Index = 8;
			this.mnuDisablePlan.Text = "Disable Plan";
			this.mnuDisablePlan.Click += new System.EventHandler(this.mnuDisablePlan_Click);
			this.mnuPlanFolder.Index = 9;
			this.mnuPlanFolder.Text = "Set ImageSet folders...";
			this.mnuPlanFolder.Click += new System.EventHandler(this.mnuPlanFolder_Click);
			this.mnuDeletePlan.Index = 10;
			this.mnuDeletePlan.Text = "Delete Plan";
			this.mnuDeletePlan.Click += new System.EventHandler(this.mnuDelete_Click);
			// mnuObservation
			this.mnuObservation.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuExpandAllObservation, this.mnuRenameObservation, this.menuItem13, this.mnuAddNewImageSet, this.mnuImportImage, this.mnuExportObs, this.mnuObservationFolder, this.mnuDeleteObservation });
			this.mnuExpandAllObservation.Index = 0;
			this.mnuExpandAllObservation.Text = "Expand All";
			this.mnuExpandAllObservation.Click += new System.EventHandler(this.mnuExpandAll_Click);
			this.mnuRenameObservation.Index = 1;
			this.mnuRenameObservation.Text = "Rename Observation";
			this.mnuRenameObservation.Click += new System.EventHandler(this.mnuRename_Click);
			this.menuItem13.Index = 2;
			this.menuItem13.Text = "-";
			this.mnuAddNewImageSet.Index = 3;
			this.mnuAddNewImageSet.Text = "Add new ImageSet";
			this.mnuAddNewImageSet.Click += new System.EventHandler(this.mnuAddNew_Click);
			this.mnuImportImage.Index = 4;
			this.mnuImportImage.Text = "Import ImageSets...";
			this.mnuImportImage.Click += new System.EventHandler(this.mnuImport_Click);
			this.mnuExportObs.Index = 5;
			this.mnuExportObs.Text = "Export Observation...";
			this.mnuExportObs.Click += new System.EventHandler(this.mnuExport_Click);
			this.mnuObservationFolder.Index = 6;
			this.mnuObservationFolder.Text = "Set ImageSet folders...";
			this.mnuObservationFolder.Click += new System.EventHandler(this.mnuObservationFolder_Click);
			this.mnuDeleteObservation.Index = 7;
			this.mnuDeleteObservation.Text = "Delete Observation";
			this.mnuDeleteObservation.Click += new System.EventHandler(this.mnuDelete_Click);
			// mnuImage
			this.mnuImage.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuImgRename, this.mnuExportImage, this.mnuImageDelete });
			this.mnuImgRename.Index = 0;
			this.mnuImgRename.Text = "Rename ImageSet";
			this.mnuImgRename.Click += new System.EventHandler(this.mnuImgRename_Click);
			this.mnuExportImage.Index = 1;
			this.mnuExportImage.Text = "Export ImageSet...";
			this.mnuExportImage.Click += new System.EventHandler(this.mnuExport_Click);
			this.mnuImageDelete.Index = 2;
			this.mnuImageDelete.Text = "Delete ImageSet";
			this.mnuImageDelete.Click += new System.EventHandler(this.mnuImageDelete_Click);
			// statusBar
			this.statusBar.Name = "statusBar";
			this.statusBar.Text = "Ready";
			this.statusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			// blockerBar1
			this.blockerBar1.Name = "blockerBar1";
			this.blockerBar1.Dock = System.Windows.Forms.DockStyle.Top;
			// gpUserPanel
			this.gpUserPanel.Name = "gpUserPanel";
			this.gpUserPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.gpUserPanel.Width = 260;
			this.gpUserPanel.SelectedIndexChanged += new System.EventHandler(this.gpUserPanel_SelectedIndexChanged);
			this.gpUserPanel.TabPageMouseDown += new System.Windows.Forms.MouseEventHandler(this.gpUserPanel_TabPageMouseDown);
			this.gpUserPanel.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.gpUserPanel_AfterLabelEdit);
			// splitter1
			this.splitter1.Name = "splitter1";
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Left;
			// tabBrowse
			this.tabBrowse.Name = "tabBrowse";
			this.tabBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabBrowse.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabBrowse.ItemSize = new System.Drawing.Size(0, 1);
			this.tabBrowse.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			// tvDB
			this.tvDB.Name = "tvDB";
			this.tvDB.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvDB.ImageList = this.imageList;
			this.tvDB.LabelEdit = true;
			this.tvDB.HideSelection = false;
			this.tvDB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvDB_MouseDown);
			this.tvDB.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvDB_MouseMove);
			this.tvDB.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvDB_BeforeExpand);
			this.tvDB.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvDB_AfterCollapse);
			this.tvDB.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvDB_BeforeLabelEdit);
			this.tvDB.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvDB_AfterLabelEdit);
			// tpBrowser
			this.tpBrowser.Name = "tpBrowser";
			this.tpBrowser.Text = "Browser";
			this.tpBrowser.AutoScroll = true;
			// tpProject
			this.tpProject.Name = "tpProject";
			this.tpProject.Text = "Project";
			this.tpProject.AutoScroll = true;
			// tpPlan
			this.tpPlan.Name = "tpPlan";
			this.tpPlan.Text = "Plan";
			this.tpPlan.AutoScroll = true;
			// tpObservation
			this.tpObservation.Name = "tpObservation";
			this.tpObservation.Text = "Observation";
			this.tpObservation.AutoScroll = true;
			// tpImage
			this.tpImage.Name = "tpImage";
			this.tpImage.Text = "ImageSet";
			this.tpImage.AutoScroll = true;
			// tpUser
			this.tpUser.Name = "tpUser";
			this.tpUser.Text = "Observer";
			this.tpUser.AutoScroll = true;
			// webBrowser
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			// lblProjUserDesc
			this.lblProjUserDesc.Name = "lblProjUserDesc";
			this.lblProjUserDesc.Text = "";
			this.lblProjUserDesc.Location = new System.Drawing.Point(10, 10);
			this.lblProjUserDesc.Size = new System.Drawing.Size(500, 18);
			// label3
			this.label3.Name = "label3";
			this.label3.Text = "Description";
			this.label3.Location = new System.Drawing.Point(10, 40);
			this.label3.Size = new System.Drawing.Size(110, 18);
			// txtProjDesc
			this.txtProjDesc.Name = "txtProjDesc";
			this.txtProjDesc.Location = new System.Drawing.Point(130, 40);
			this.txtProjDesc.Size = new System.Drawing.Size(420, 60);
			this.txtProjDesc.Multiline = true;
			this.txtProjDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjDesc.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtProjDesc.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// groupBox2
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Text = "Contact";
			this.groupBox2.Location = new System.Drawing.Point(10, 110);
			this.groupBox2.Size = new System.Drawing.Size(540, 110);
			// label17
			this.label17.Name = "label17";
			this.label17.Text = "Name";
			this.label17.Location = new System.Drawing.Point(10, 22);
			this.label17.Size = new System.Drawing.Size(110, 18);
			// txtContactName
			this.txtContactName.Name = "txtContactName";
			this.txtContactName.Location = new System.Drawing.Point(120, 20);
			this.txtContactName.Size = new System.Drawing.Size(400, 20);
			this.txtContactName.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtContactName.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label18
			this.label18.Name = "label18";
			this.label18.Text = "E-mail";
			this.label18.Location = new System.Drawing.Point(10, 50);
			this.label18.Size = new System.Drawing.Size(110, 18);
			// txtContactEmail
			this.txtContactEmail.Name = "txtContactEmail";
			this.txtContactEmail.Location = new System.Drawing.Point(120, 48);
			this.txtContactEmail.Size = new System.Drawing.Size(400, 20);
			this.txtContactEmail.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtContactEmail.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label23
			this.label23.Name = "label23";
			this.label23.Text = "Organization";
			this.label23.Location = new System.Drawing.Point(10, 78);
			this.label23.Size = new System.Drawing.Size(110, 18);
			// txtContactOrg
			this.txtContactOrg.Name = "txtContactOrg";
			this.txtContactOrg.Location = new System.Drawing.Point(120, 76);
			this.txtContactOrg.Size = new System.Drawing.Size(400, 20);
			this.txtContactOrg.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtContactOrg.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label24
			this.label24.Name = "label24";
			this.label24.Text = "Observers";
			this.label24.Location = new System.Drawing.Point(10, 232);
			this.label24.Size = new System.Drawing.Size(110, 18);
			// txtObservers
			this.txtObservers.Name = "txtObservers";
			this.txtObservers.Location = new System.Drawing.Point(130, 230);
			this.txtObservers.Size = new System.Drawing.Size(420, 40);
			this.txtObservers.Multiline = true;
			this.txtObservers.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtObservers.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtObservers.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label25
			this.label25.Name = "label25";
			this.label25.Text = "External ID";
			this.label25.Location = new System.Drawing.Point(10, 282);
			this.label25.Size = new System.Drawing.Size(110, 18);
			// txtExternalID
			this.txtExternalID.Name = "txtExternalID";
			this.txtExternalID.Location = new System.Drawing.Point(130, 280);
			this.txtExternalID.Size = new System.Drawing.Size(420, 20);
			this.txtExternalID.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtExternalID.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// btnSaveProject
			this.btnSaveProject.Name = "btnSaveProject";
			this.btnSaveProject.Text = "Save";
			this.btnSaveProject.Location = new System.Drawing.Point(460, 320);
			this.btnSaveProject.Size = new System.Drawing.Size(90, 26);
			this.btnSaveProject.Enabled = false;
			this.btnSaveProject.Click += new System.EventHandler(this.btnSaveProject_Click);
			// lblPlanDesc
			this.lblPlanDesc.Name = "lblPlanDesc";
			this.lblPlanDesc.Text = "";
			this.lblPlanDesc.Location = new System.Drawing.Point(10, 10);
			this.lblPlanDesc.Size = new System.Drawing.Size(540, 18);
			// lblPlanStatus
			this.lblPlanStatus.Name = "lblPlanStatus";
			this.lblPlanStatus.Text = "";
			this.lblPlanStatus.Location = new System.Drawing.Point(10, 30);
			this.lblPlanStatus.Size = new System.Drawing.Size(540, 18);
			// lblPlanFailureReason
			this.lblPlanFailureReason.Name = "lblPlanFailureReason";
			this.lblPlanFailureReason.Text = "";
			this.lblPlanFailureReason.Location = new System.Drawing.Point(10, 50);
			this.lblPlanFailureReason.Size = new System.Drawing.Size(540, 18);
			this.lblPlanFailureReason.ForeColor = System.Drawing.Color.DarkRed;
			// label4
			this.label4.Name = "label4";
			this.label4.Text = "Description";
			this.label4.Location = new System.Drawing.Point(10, 80);
			this.label4.Size = new System.Drawing.Size(110, 18);
			// txtPlanDesc
			this.txtPlanDesc.Name = "txtPlanDesc";
			this.txtPlanDesc.Location = new System.Drawing.Point(130, 80);
			this.txtPlanDesc.Size = new System.Drawing.Size(420, 60);
			this.txtPlanDesc.Multiline = true;
			this.txtPlanDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtPlanDesc.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtPlanDesc.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label7
			this.label7.Name = "label7";
			this.label7.Text = "Priority";
			this.label7.Location = new System.Drawing.Point(10, 152);
			this.label7.Size = new System.Drawing.Size(110, 18);
			// txtPriority
			this.txtPriority.Name = "txtPriority";
			this.txtPriority.Location = new System.Drawing.Point(130, 150);
			this.txtPriority.Size = new System.Drawing.Size(80, 20);
			this.txtPriority.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtPriority.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNonBlank);
			// chkBestEfforts
			this.chkBestEfforts.Name = "chkBestEfforts";
			this.chkBestEfforts.Text = "Best efforts";
			this.chkBestEfforts.Location = new System.Drawing.Point(230, 150);
			this.chkBestEfforts.Size = new System.Drawing.Size(200, 20);
			this.chkBestEfforts.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label21
			this.label21.Name = "label21";
			this.label21.Text = "Not before (UTC)";
			this.label21.Location = new System.Drawing.Point(10, 182);
			this.label21.Size = new System.Drawing.Size(110, 18);
			// dtpNotBefore
			this.dtpNotBefore.Name = "dtpNotBefore";
			this.dtpNotBefore.Location = new System.Drawing.Point(130, 180);
			this.dtpNotBefore.Size = new System.Drawing.Size(220, 22);
			this.dtpNotBefore.CheckedChanged += new System.EventHandler(this.dtpNotBefore_CheckedChanged);
			this.dtpNotBefore.ValueChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label22
			this.label22.Name = "label22";
			this.label22.Text = "Not after (UTC)";
			this.label22.Location = new System.Drawing.Point(10, 212);
			this.label22.Size = new System.Drawing.Size(110, 18);
			// dtpNotAfter
			this.dtpNotAfter.Name = "dtpNotAfter";
			this.dtpNotAfter.Location = new System.Drawing.Point(130, 210);
			this.dtpNotAfter.Size = new System.Drawing.Size(220, 22);
			this.dtpNotAfter.CheckedChanged += new System.EventHandler(this.dtpNotAfter_CheckedChanged);
			this.dtpNotAfter.ValueChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// chkRunAtTime
			this.chkRunAtTime.Name = "chkRunAtTime";
			this.chkRunAtTime.Text = "Run at the not-before time";
			this.chkRunAtTime.Location = new System.Drawing.Point(130, 240);
			this.chkRunAtTime.Size = new System.Drawing.Size(260, 20);
			this.chkRunAtTime.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label8
			this.label8.Name = "label8";
			this.label8.Text = "Opens (UTC)";
			this.label8.Location = new System.Drawing.Point(10, 302);
			this.label8.Size = new System.Drawing.Size(110, 18);
			// dtpNotBefore2
			this.dtpNotBefore2.Name = "dtpNotBefore2";
			this.dtpNotBefore2.Location = new System.Drawing.Point(130, 300);
			this.dtpNotBefore2.Size = new System.Drawing.Size(220, 22);
			this.dtpNotBefore2.CheckedChanged += new System.EventHandler(this.dtpNotBefore2_CheckedChanged);
			this.dtpNotBefore2.ValueChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label27
			this.label27.Name = "label27";
			this.label27.Text = "Closes (UTC)";
			this.label27.Location = new System.Drawing.Point(10, 332);
			this.label27.Size = new System.Drawing.Size(110, 18);
			// dtpNotAfter2
			this.dtpNotAfter2.Name = "dtpNotAfter2";
			this.dtpNotAfter2.Location = new System.Drawing.Point(130, 330);
			this.dtpNotAfter2.Size = new System.Drawing.Size(220, 22);
			this.dtpNotAfter2.CheckedChanged += new System.EventHandler(this.dtpNotAfter2_CheckedChanged);
			this.dtpNotAfter2.ValueChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// btnSavePlan
			this.btnSavePlan.Name = "btnSavePlan";
			this.btnSavePlan.Text = "Save";
			this.btnSavePlan.Location = new System.Drawing.Point(460, 370);
			this.btnSavePlan.Size = new System.Drawing.Size(90, 26);
			this.btnSavePlan.Enabled = false;
			this.btnSavePlan.Click += new System.EventHandler(this.btnSavePlan_Click);
			// lblObsDesc
			this.lblObsDesc.Name = "lblObsDesc";
			this.lblObsDesc.Text = "";
			this.lblObsDesc.Location = new System.Drawing.Point(10, 10);
			this.lblObsDesc.Size = new System.Drawing.Size(540, 18);
			// lblObsStatus
			this.lblObsStatus.Name = "lblObsStatus";
			this.lblObsStatus.Text = "";
			this.lblObsStatus.Location = new System.Drawing.Point(10, 30);
			this.lblObsStatus.Size = new System.Drawing.Size(540, 18);
			// lblObsFailureReason
			this.lblObsFailureReason.Name = "lblObsFailureReason";
			this.lblObsFailureReason.Text = "";
			this.lblObsFailureReason.Location = new System.Drawing.Point(10, 50);
			this.lblObsFailureReason.Size = new System.Drawing.Size(540, 18);
			this.lblObsFailureReason.ForeColor = System.Drawing.Color.DarkRed;
			// label9
			this.label9.Name = "label9";
			this.label9.Text = "Description";
			this.label9.Location = new System.Drawing.Point(10, 80);
			this.label9.Size = new System.Drawing.Size(110, 18);
			// txtObsDesc
			this.txtObsDesc.Name = "txtObsDesc";
			this.txtObsDesc.Location = new System.Drawing.Point(130, 80);
			this.txtObsDesc.Size = new System.Drawing.Size(420, 40);
			this.txtObsDesc.Multiline = true;
			this.txtObsDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtObsDesc.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtObsDesc.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// rbCoordinates
			this.rbCoordinates.Name = "rbCoordinates";
			this.rbCoordinates.Text = "Coordinates";
			this.rbCoordinates.Location = new System.Drawing.Point(130, 128);
			this.rbCoordinates.Size = new System.Drawing.Size(110, 20);
			this.rbCoordinates.CheckedChanged += new System.EventHandler(this.TargetType_CheckedChanged);
			this.rbCoordinates.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// rbPlanet
			this.rbPlanet.Name = "rbPlanet";
			this.rbPlanet.Text = "Planet";
			this.rbPlanet.Location = new System.Drawing.Point(245, 128);
			this.rbPlanet.Size = new System.Drawing.Size(80, 20);
			this.rbPlanet.CheckedChanged += new System.EventHandler(this.TargetType_CheckedChanged);
			this.rbPlanet.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// rbElements
			this.rbElements.Name = "rbElements";
			this.rbElements.Text = "Orbital elements";
			this.rbElements.Location = new System.Drawing.Point(330, 128);
			this.rbElements.Size = new System.Drawing.Size(140, 20);
			this.rbElements.CheckedChanged += new System.EventHandler(this.TargetType_CheckedChanged);
			this.rbElements.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label13
			this.label13.Name = "label13";
			this.label13.Text = "Target";
			this.label13.Location = new System.Drawing.Point(10, 130);
			this.label13.Size = new System.Drawing.Size(110, 18);
			// lblRA
			this.lblRA.Name = "lblRA";
			this.lblRA.Text = "RA (h:m:s)";
			this.lblRA.Location = new System.Drawing.Point(10, 158);
			this.lblRA.Size = new System.Drawing.Size(110, 18);
			// txtRA
			this.txtRA.Name = "txtRA";
			this.txtRA.Location = new System.Drawing.Point(130, 156);
			this.txtRA.Size = new System.Drawing.Size(120, 20);
			this.txtRA.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtRA.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNonBlank);
			// lblDec
			this.lblDec.Name = "lblDec";
			this.lblDec.Text = "Dec (d:m:s)";
			this.lblDec.Location = new System.Drawing.Point(270, 158);
			this.lblDec.Size = new System.Drawing.Size(80, 18);
			// txtDec
			this.txtDec.Name = "txtDec";
			this.txtDec.Location = new System.Drawing.Point(350, 156);
			this.txtDec.Size = new System.Drawing.Size(120, 20);
			this.txtDec.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtDec.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNonBlank);
			// txtPlanet
			this.txtPlanet.Name = "txtPlanet";
			this.txtPlanet.Location = new System.Drawing.Point(130, 156);
			this.txtPlanet.Size = new System.Drawing.Size(120, 20);
			this.txtPlanet.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtPlanet.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// txtElements
			this.txtElements.Name = "txtElements";
			this.txtElements.Location = new System.Drawing.Point(130, 156);
			this.txtElements.Size = new System.Drawing.Size(300, 20);
			this.txtElements.Visible = false;
			this.txtElements.ReadOnly = true;
			this.txtElements.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// btnObsEditEph
			this.btnObsEditEph.Name = "btnObsEditEph";
			this.btnObsEditEph.Text = "Edit elements...";
			this.btnObsEditEph.Location = new System.Drawing.Point(130, 154);
			this.btnObsEditEph.Size = new System.Drawing.Size(120, 26);
			this.btnObsEditEph.Click += new System.EventHandler(this.btnObsEditEph_Click);
			// chkOrbitalTracking
			this.chkOrbitalTracking.Name = "chkOrbitalTracking";
			this.chkOrbitalTracking.Text = "Orbital tracking";
			this.chkOrbitalTracking.Location = new System.Drawing.Point(270, 156);
			this.chkOrbitalTracking.Size = new System.Drawing.Size(160, 20);
			this.chkOrbitalTracking.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label2
			this.label2.Name = "label2";
			this.label2.Text = "Position angle";
			this.label2.Location = new System.Drawing.Point(10, 188);
			this.label2.Size = new System.Drawing.Size(110, 18);
			// txtPA
			this.txtPA.Name = "txtPA";
			this.txtPA.Location = new System.Drawing.Point(130, 186);
			this.txtPA.Size = new System.Drawing.Size(80, 20);
			this.txtPA.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtPA.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNonBlank);
			// label16
			this.label16.Name = "label16";
			this.label16.Text = "Set count";
			this.label16.Location = new System.Drawing.Point(230, 188);
			this.label16.Size = new System.Drawing.Size(70, 18);
			// txtSetCount
			this.txtSetCount.Name = "txtSetCount";
			this.txtSetCount.Location = new System.Drawing.Point(300, 186);
			this.txtSetCount.Size = new System.Drawing.Size(60, 20);
			this.txtSetCount.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtSetCount.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNumericNonZero);
			// chkAutoFocus
			this.chkAutoFocus.Name = "chkAutoFocus";
			this.chkAutoFocus.Text = "Auto focus";
			this.chkAutoFocus.Location = new System.Drawing.Point(380, 186);
			this.chkAutoFocus.Size = new System.Drawing.Size(120, 20);
			this.chkAutoFocus.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// chkImmAftPrev
			this.chkImmAftPrev.Name = "chkImmAftPrev";
			this.chkImmAftPrev.Text = "Immediately after the previous Observation";
			this.chkImmAftPrev.Location = new System.Drawing.Point(130, 214);
			this.chkImmAftPrev.Size = new System.Drawing.Size(320, 20);
			this.chkImmAftPrev.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// lblTFP
			this.lblTFP.Name = "lblTFP";
			this.lblTFP.Text = "Time from previous (s)";
			this.lblTFP.Location = new System.Drawing.Point(10, 244);
			this.lblTFP.Size = new System.Drawing.Size(120, 18);
			// txtTFP
			this.txtTFP.Name = "txtTFP";
			this.txtTFP.Location = new System.Drawing.Point(130, 242);
			this.txtTFP.Size = new System.Drawing.Size(80, 20);
			this.txtTFP.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtTFP.Validating += new System.ComponentModel.CancelEventHandler(this.txtTFP_Validate);
			// lblTol
			this.lblTol.Name = "lblTol";
			this.lblTol.Text = "Tolerance (s)";
			this.lblTol.Location = new System.Drawing.Point(230, 244);
			this.lblTol.Size = new System.Drawing.Size(80, 18);
			// txtTol
			this.txtTol.Name = "txtTol";
			this.txtTol.Location = new System.Drawing.Point(310, 242);
			this.txtTol.Size = new System.Drawing.Size(80, 20);
			this.txtTol.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtTol.Validating += new System.ComponentModel.CancelEventHandler(this.txtTol_Validate);
			// label5
			this.label5.Name = "label5";
			this.label5.Text = "Constraints";
			this.label5.Location = new System.Drawing.Point(10, 274);
			this.label5.Size = new System.Drawing.Size(110, 18);
			// clbConstraints
			this.clbConstraints.Name = "clbConstraints";
			this.clbConstraints.Location = new System.Drawing.Point(130, 274);
			this.clbConstraints.Size = new System.Drawing.Size(180, 120);
			this.clbConstraints.CheckOnClick = true;
			this.clbConstraints.SelectedIndexChanged += new System.EventHandler(this.clbConstraints_SelectedIndexChanged);
			this.clbConstraints.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbConstraints_ItemCheck);
			// lblConstraint1
			this.lblConstraint1.Name = "lblConstraint1";
			this.lblConstraint1.Text = "";
			this.lblConstraint1.Location = new System.Drawing.Point(320, 276);
			this.lblConstraint1.Size = new System.Drawing.Size(100, 18);
			// txtConstraint1
			this.txtConstraint1.Name = "txtConstraint1";
			this.txtConstraint1.Location = new System.Drawing.Point(420, 274);
			this.txtConstraint1.Size = new System.Drawing.Size(70, 20);
			this.txtConstraint1.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// lblConstType1
			this.lblConstType1.Name = "lblConstType1";
			this.lblConstType1.Text = "";
			this.lblConstType1.Location = new System.Drawing.Point(495, 276);
			this.lblConstType1.Size = new System.Drawing.Size(60, 18);
			// cbSkyCondition
			this.cbSkyCondition.Name = "cbSkyCondition";
			this.cbSkyCondition.Location = new System.Drawing.Point(320, 274);
			this.cbSkyCondition.Size = new System.Drawing.Size(120, 21);
			this.cbSkyCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSkyCondition.Visible = false;
			this.cbSkyCondition.SelectedIndexChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// lblConstraint2
			this.lblConstraint2.Name = "lblConstraint2";
			this.lblConstraint2.Text = "";
			this.lblConstraint2.Location = new System.Drawing.Point(320, 306);
			this.lblConstraint2.Size = new System.Drawing.Size(100, 18);
			// txtConstraint2
			this.txtConstraint2.Name = "txtConstraint2";
			this.txtConstraint2.Location = new System.Drawing.Point(420, 304);
			this.txtConstraint2.Size = new System.Drawing.Size(70, 20);
			this.txtConstraint2.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// lblConstType2
			this.lblConstType2.Name = "lblConstType2";
			this.lblConstType2.Text = "";
			this.lblConstType2.Location = new System.Drawing.Point(495, 306);
			this.lblConstType2.Size = new System.Drawing.Size(60, 18);
			// btnSaveObs
			this.btnSaveObs.Name = "btnSaveObs";
			this.btnSaveObs.Text = "Save";
			this.btnSaveObs.Location = new System.Drawing.Point(460, 404);
			this.btnSaveObs.Size = new System.Drawing.Size(90, 26);
			this.btnSaveObs.Enabled = false;
			this.btnSaveObs.Click += new System.EventHandler(this.btnSaveObs_Click);
			// lblImageDesc
			this.lblImageDesc.Name = "lblImageDesc";
			this.lblImageDesc.Text = "";
			this.lblImageDesc.Location = new System.Drawing.Point(10, 10);
			this.lblImageDesc.Size = new System.Drawing.Size(540, 18);
			// lblImageStatus
			this.lblImageStatus.Name = "lblImageStatus";
			this.lblImageStatus.Text = "";
			this.lblImageStatus.Location = new System.Drawing.Point(10, 30);
			this.lblImageStatus.Size = new System.Drawing.Size(540, 18);
			// lblImageFailureReason
			this.lblImageFailureReason.Name = "lblImageFailureReason";
			this.lblImageFailureReason.Text = "";
			this.lblImageFailureReason.Location = new System.Drawing.Point(10, 50);
			this.lblImageFailureReason.Size = new System.Drawing.Size(540, 18);
			this.lblImageFailureReason.ForeColor = System.Drawing.Color.DarkRed;
			// label14
			this.label14.Name = "label14";
			this.label14.Text = "Description";
			this.label14.Location = new System.Drawing.Point(10, 80);
			this.label14.Size = new System.Drawing.Size(110, 18);
			// txtImageDesc
			this.txtImageDesc.Name = "txtImageDesc";
			this.txtImageDesc.Location = new System.Drawing.Point(130, 80);
			this.txtImageDesc.Size = new System.Drawing.Size(420, 40);
			this.txtImageDesc.Multiline = true;
			this.txtImageDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtImageDesc.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtImageDesc.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label11
			this.label11.Name = "label11";
			this.label11.Text = "Filter";
			this.label11.Location = new System.Drawing.Point(10, 132);
			this.label11.Size = new System.Drawing.Size(110, 18);
			// txtFilter
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.Location = new System.Drawing.Point(130, 130);
			this.txtFilter.Size = new System.Drawing.Size(120, 20);
			this.txtFilter.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtFilter.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label10
			this.label10.Name = "label10";
			this.label10.Text = "Exposure (s)";
			this.label10.Location = new System.Drawing.Point(270, 132);
			this.label10.Size = new System.Drawing.Size(90, 18);
			// txtExposure
			this.txtExposure.Name = "txtExposure";
			this.txtExposure.Location = new System.Drawing.Point(360, 130);
			this.txtExposure.Size = new System.Drawing.Size(80, 20);
			this.txtExposure.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtExposure.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNumericNonZero);
			// label15
			this.label15.Name = "label15";
			this.label15.Text = "Binning";
			this.label15.Location = new System.Drawing.Point(10, 162);
			this.label15.Size = new System.Drawing.Size(110, 18);
			// txtBinning
			this.txtBinning.Name = "txtBinning";
			this.txtBinning.Location = new System.Drawing.Point(130, 160);
			this.txtBinning.Size = new System.Drawing.Size(60, 20);
			this.txtBinning.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtBinning.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNumericNonZero);
			// label1
			this.label1.Name = "label1";
			this.label1.Text = "Repeat count";
			this.label1.Location = new System.Drawing.Point(270, 162);
			this.label1.Size = new System.Drawing.Size(90, 18);
			// txtRepeatCount
			this.txtRepeatCount.Name = "txtRepeatCount";
			this.txtRepeatCount.Location = new System.Drawing.Point(360, 160);
			this.txtRepeatCount.Size = new System.Drawing.Size(60, 20);
			this.txtRepeatCount.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtRepeatCount.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNumericNonZero);
			// chkAutoStack
			this.chkAutoStack.Name = "chkAutoStack";
			this.chkAutoStack.Text = "Auto stack";
			this.chkAutoStack.Location = new System.Drawing.Point(130, 190);
			this.chkAutoStack.Size = new System.Drawing.Size(120, 20);
			this.chkAutoStack.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label26
			this.label26.Name = "label26";
			this.label26.Text = "Dither";
			this.label26.Location = new System.Drawing.Point(270, 192);
			this.label26.Size = new System.Drawing.Size(90, 18);
			// txtDither
			this.txtDither.Name = "txtDither";
			this.txtDither.Location = new System.Drawing.Point(360, 190);
			this.txtDither.Size = new System.Drawing.Size(60, 20);
			this.txtDither.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtDither.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateNonBlank);
			// chkDarkFrame
			this.chkDarkFrame.Name = "chkDarkFrame";
			this.chkDarkFrame.Text = "Dark frame";
			this.chkDarkFrame.Location = new System.Drawing.Point(130, 216);
			this.chkDarkFrame.Size = new System.Drawing.Size(120, 20);
			this.chkDarkFrame.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// groupBox1
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Text = "Calibration";
			this.groupBox1.Location = new System.Drawing.Point(130, 244);
			this.groupBox1.Size = new System.Drawing.Size(320, 50);
			// chkBias
			this.chkBias.Name = "chkBias";
			this.chkBias.Text = "Bias";
			this.chkBias.Location = new System.Drawing.Point(10, 20);
			this.chkBias.Size = new System.Drawing.Size(70, 20);
			this.chkBias.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// chkDark
			this.chkDark.Name = "chkDark";
			this.chkDark.Text = "Dark";
			this.chkDark.Location = new System.Drawing.Point(85, 20);
			this.chkDark.Size = new System.Drawing.Size(70, 20);
			this.chkDark.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// chkFlat
			this.chkFlat.Name = "chkFlat";
			this.chkFlat.Text = "Flat";
			this.chkFlat.Location = new System.Drawing.Point(160, 20);
			this.chkFlat.Size = new System.Drawing.Size(70, 20);
			this.chkFlat.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// chkHotPix
			this.chkHotPix.Name = "chkHotPix";
			this.chkHotPix.Text = "Hot pixels";
			this.chkHotPix.Location = new System.Drawing.Point(235, 20);
			this.chkHotPix.Size = new System.Drawing.Size(80, 20);
			this.chkHotPix.CheckedChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// label19
			this.label19.Name = "label19";
			this.label19.Text = "Image folder";
			this.label19.Location = new System.Drawing.Point(10, 306);
			this.label19.Size = new System.Drawing.Size(110, 18);
			// txtImageDir
			this.txtImageDir.Name = "txtImageDir";
			this.txtImageDir.Location = new System.Drawing.Point(130, 304);
			this.txtImageDir.Size = new System.Drawing.Size(320, 20);
			this.txtImageDir.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			// hypBrowse
			this.hypBrowse.Name = "hypBrowse";
			this.hypBrowse.Text = "Browse...";
			this.hypBrowse.Location = new System.Drawing.Point(460, 306);
			this.hypBrowse.Size = new System.Drawing.Size(70, 18);
			this.hypBrowse.ForeColor = System.Drawing.Color.Blue;
			this.hypBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
			this.hypBrowse.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Underline);
			this.hypBrowse.Click += new System.EventHandler(this.hypBrowse_Click);
			// btnSaveImage
			this.btnSaveImage.Name = "btnSaveImage";
			this.btnSaveImage.Text = "Save";
			this.btnSaveImage.Location = new System.Drawing.Point(460, 340);
			this.btnSaveImage.Size = new System.Drawing.Size(90, 26);
			this.btnSaveImage.Enabled = false;
			this.btnSaveImage.Click += new System.EventHandler(this.btnSaveImage_Click);
			// label6
			this.label6.Name = "label6";
			this.label6.Text = "Organization";
			this.label6.Location = new System.Drawing.Point(10, 20);
			this.label6.Size = new System.Drawing.Size(110, 18);
			// txtOrganization
			this.txtOrganization.Name = "txtOrganization";
			this.txtOrganization.Location = new System.Drawing.Point(130, 18);
			this.txtOrganization.Size = new System.Drawing.Size(420, 20);
			this.txtOrganization.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtOrganization.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// label12
			this.label12.Name = "label12";
			this.label12.Text = "E-mail";
			this.label12.Location = new System.Drawing.Point(10, 50);
			this.label12.Size = new System.Drawing.Size(110, 18);
			// txtEmail
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Location = new System.Drawing.Point(130, 48);
			this.txtEmail.Size = new System.Drawing.Size(420, 20);
			this.txtEmail.TextChanged += new System.EventHandler(this.MainForm_FieldChanged);
			this.txtEmail.Validating += new System.ComponentModel.CancelEventHandler(this.MainForm_ValidateString255);
			// btnSaveUser
			this.btnSaveUser.Name = "btnSaveUser";
			this.btnSaveUser.Text = "Save";
			this.btnSaveUser.Location = new System.Drawing.Point(460, 90);
			this.btnSaveUser.Size = new System.Drawing.Size(90, 26);
			this.btnSaveUser.Enabled = false;
			this.btnSaveUser.Click += new System.EventHandler(this.btnSaveUser_Click);
			this.tabBrowse.Controls.AddRange(new System.Windows.Forms.Control[] { this.tpBrowser, this.tpProject, this.tpPlan, this.tpObservation, this.tpImage, this.tpUser });
			this.tpBrowser.Controls.AddRange(new System.Windows.Forms.Control[] { this.webBrowser });
			this.tpProject.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblProjUserDesc, this.label3, this.txtProjDesc, this.groupBox2, this.label24, this.txtObservers, this.label25, this.txtExternalID, this.btnSaveProject });
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] { this.label17, this.txtContactName, this.label18, this.txtContactEmail, this.label23, this.txtContactOrg });
			this.tpPlan.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblPlanDesc, this.lblPlanStatus, this.lblPlanFailureReason, this.label4, this.txtPlanDesc, this.label7, this.txtPriority, this.chkBestEfforts, this.label21, this.dtpNotBefore, this.label22, this.dtpNotAfter, this.chkRunAtTime, this.label8, this.dtpNotBefore2, this.label27, this.dtpNotAfter2, this.btnSavePlan });
			this.tpObservation.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblObsDesc, this.lblObsStatus, this.lblObsFailureReason, this.label9, this.txtObsDesc, this.rbCoordinates, this.rbPlanet, this.rbElements, this.label13, this.lblRA, this.txtRA, this.lblDec, this.txtDec, this.txtPlanet, this.txtElements, this.btnObsEditEph, this.chkOrbitalTracking, this.label2, this.txtPA, this.label16, this.txtSetCount, this.chkAutoFocus, this.chkImmAftPrev, this.lblTFP, this.txtTFP, this.lblTol, this.txtTol, this.label5, this.clbConstraints, this.lblConstraint1, this.txtConstraint1, this.lblConstType1, this.cbSkyCondition, this.lblConstraint2, this.txtConstraint2, this.lblConstType2, this.btnSaveObs });
			this.tpImage.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblImageDesc, this.lblImageStatus, this.lblImageFailureReason, this.label14, this.txtImageDesc, this.label11, this.txtFilter, this.label10, this.txtExposure, this.label15, this.txtBinning, this.label1, this.txtRepeatCount, this.chkAutoStack, this.label26, this.txtDither, this.chkDarkFrame, this.groupBox1, this.label19, this.txtImageDir, this.hypBrowse, this.btnSaveImage });
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] { this.chkBias, this.chkDark, this.chkFlat, this.chkHotPix });
			this.tpUser.Controls.AddRange(new System.Windows.Forms.Control[] { this.label6, this.txtOrganization, this.label12, this.txtEmail, this.btnSaveUser });
			// BrowserForm
			this.ClientSize = new System.Drawing.Size(900, 620);
			this.Menu = this.mnuMain;
			this.Name = "BrowserForm";
			this.Text = "Schedule Browser";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BrowserForm_FormClosing);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabBrowse, this.splitter1, this.gpUserPanel, this.blockerBar1, this.statusBar });
			this.ResumeLayout(false);
		}
	}
}
