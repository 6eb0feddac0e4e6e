/*
 * Event handlers that drive the browser form's scheduling tree and its menu commands. A mouse
 * press on the tree picks the edit page whose tab index equals the node's NodeType and binds that
 * page's controls to the Project, Plan, Observation or Image held in the node's Tag. On a right
 * click it also sets up that node's context menu. The clicked node is kept in m_SelectedNode,
 * which the Expand All and Rename commands act on later. The remaining handlers import and export
 * the database as XML, import RTML, and reset or prune plans in bulk. Imports stop refreshTimer
 * while they run; tab 0 of gpUserPanel holds tvDB and every later tab's Tag holds a User.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using ALRINO;


namespace ALRINO.Scheduler
{

	public partial class BrowserForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Handles a mouse press on the tree. It moves the manual highlight to the clicked node and
		/// discards unsaved edits on the node being left. It then rebinds the new page's controls
		/// and, on a right click, fits the context menu to the node's plan status.
		/// </summary>
		private void tvDB_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode currNode = tvDB.SelectedNode;
			TreeNode clickNode = tvDB.GetNodeAt(e.X, e.Y);

			// The highlight is painted by hand further down, so the old node gets the tree's own
			// colours back. A label edit in progress is ended with EndEdit(false), which does not
			// cancel it, before selection moves.
			if (currNode != null)
			{
				currNode.BackColor = tvDB.BackColor;
				currNode.ForeColor = tvDB.ForeColor;
				if (currNode.IsEditing)
				{
					currNode.EndEdit(false);
				}
			}
			// Both the tree's selection and m_SelectedNode are updated. m_SelectedNode is what
			// Expand All and Rename act on, and it becomes null when empty space is clicked.
			tvDB.SelectedNode = m_SelectedNode = clickNode;

			// A click on empty space shows the root page and removes both context menus, the same
			// reset that mnuShowHelp_Click does.
			if (null == clickNode)
			{
				tabBrowse.SelectedIndex = (int)NodeType.Root;
				blockerBar1.Title = "ACP Scheduler";
				tvDB.ContextMenu = null;
				gpUserPanel.ContextMenu = null;
				return;
			}
			NodeType type = GetNodeType(clickNode);

			clickNode.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.Highlight);
			clickNode.ForeColor = System.Drawing.Color.FromKnownColor(KnownColor.HighlightText);

			// Page changed, check for unsaved data on edit pages
			m_LoadingPage = true;
			// Switching the tab index relies on the tab pages being in NodeType order.
			// m_LoadingPage stays true until every binding below is in place.
			tabBrowse.SelectedIndex = (int)type;
			if (null != currNode)
			{
				// If the object on the node being left is still being edited, Refresh is called on
				// it and its pending changes are lost. header records which kind it was so a
				// warning can be shown.
				string header = "";
				NodeType oldtype = GetNodeType(currNode);
				switch( oldtype )
				{
					case NodeType.Project:
						Project oldproject = (Project)(currNode.Tag);
						if (oldproject.Editing)
						{
							header = "Project";
							oldproject.Refresh();
						}
						break;
					case NodeType.Plan:
						Plan oldplan = (Plan)(currNode.Tag);
						if (oldplan.Editing)
						{
							header = "Plan";
							oldplan.Refresh();
						}
						break;
					case NodeType.Observation:
						Observation oldobs = (Observation)(currNode.Tag);
						if (oldobs.Editing)
						{
							header = "Observation";
							oldobs.Refresh();
						}
						break;
					case NodeType.ImageSet:
						Image oldimage = (Image)(currNode.Tag);
						if (oldimage.Editing)
						{
							header = "ImageSet";
							oldimage.Refresh();
						}
						break;
					case NodeType.Root:
						break;
				}
				if (header != "")
				{
					// The balloon points at the centre of the old node. For example, bounds X=10,
					// Y=40, W=80, H=16 give client point (50, 48), which is then converted to
					// screen coordinates.
					Rectangle r = currNode.Bounds;
					Point p = new Point(r.X + currNode.Bounds.Width / 2, currNode.Bounds.Y + currNode.Bounds.Height / 2);

					p = tvDB.PointToScreen(p);
					ShowBalloon(p, header + " changes discarded.", "Schedule Database", SystemIcons.Warning);
				}
			}
			switch( type )
			{
				case NodeType.Root:
					blockerBar1.Title = "ACP Scheduler";

					UpdateUI();
					break;
				case NodeType.Project:
					Project p = (Project)(clickNode.Tag);

					// Each control's bindings are cleared before a new one is added, so a control
					// is bound only to the object now shown and never to one shown earlier. The
					// field checks are subscribed after the bindings, as CheckAfterBinding
					// requires.
					txtProjDesc.DataBindings.Clear();
					txtProjDesc.DataBindings.Add("Text", p, "Description");
					txtObservers.DataBindings.Clear();
					txtObservers.DataBindings.Add("Text", p, "Observers");
					txtExternalID.DataBindings.Clear();
					txtExternalID.DataBindings.Add("Text", p, "ExternalID");
					txtContactName.DataBindings.Clear();
					txtContactName.DataBindings.Add("Text", p, "ContactName");
					txtContactEmail.DataBindings.Clear();
					txtContactEmail.DataBindings.Add("Text", p, "ContactEmail");
					txtContactOrg.DataBindings.Clear();
					txtContactOrg.DataBindings.Add("Text", p, "ContactOrganization");
					CheckAfterBinding(MainForm_ValidateString255, txtProjDesc, txtObservers, txtExternalID, txtContactName, txtContactEmail, txtContactOrg);

					// The owning user's name is read by building a User from the project's UserID.
					User parentUser = new User(p.UserID, m_DB);
					lblProjUserDesc.Text = "This belongs to " + parentUser.Name + ".";

					blockerBar1.Title = "Project: " + p.Name;

					UpdateUI();
					break;
				case NodeType.Plan:
					Plan plan = (Plan)(clickNode.Tag);

					txtPlanDesc.DataBindings.Clear();
					txtPlanDesc.DataBindings.Add("Text", plan, "Description");
					txtPriority.DataBindings.Clear();
					txtPriority.DataBindings.Add("Text", plan, "BasePriority");
					// Parse handlers are attached to the Binding that was just created. Because
					// the old bindings were cleared, handlers do not build up across clicks.
					txtPriority.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);			// Plan.BasePriority is double, must convert
					CheckAfterBinding(MainForm_ValidateString255, txtPlanDesc);
					CheckAfterBinding(MainForm_ValidateNonBlank, txtPriority);

					// Each date limit is bound on two pairs of pickers, so both pairs show the
					// same Earliest and Latest values and their Checked state follows
					// EarliestValid and LatestValid.
					dtpNotBefore.DataBindings.Clear();
					dtpNotBefore.DataBindings.Add("Value", plan, "Earliest");
					dtpNotBefore.DataBindings.Add("Checked", plan, "EarliestValid");
					dtpNotAfter.DataBindings.Clear();
					dtpNotAfter.DataBindings.Add("Value", plan, "Latest");
					dtpNotAfter.DataBindings.Add("Checked", plan, "LatestValid");

					dtpNotBefore2.DataBindings.Clear();
					dtpNotBefore2.DataBindings.Add("Value", plan, "Earliest");
					dtpNotBefore2.DataBindings.Add("Checked", plan, "EarliestValid");
					dtpNotAfter2.DataBindings.Clear();
					dtpNotAfter2.DataBindings.Add("Value", plan, "Latest");
					dtpNotAfter2.DataBindings.Add("Checked", plan, "LatestValid");
					chkRunAtTime.DataBindings.Clear();
					chkRunAtTime.DataBindings.Add("Checked", plan, "RunAtTime");
					chkBestEfforts.DataBindings.Clear();
					chkBestEfforts.DataBindings.Add("Checked", plan, "BestEfforts");

					// Position is 1-based among the node's siblings. The third plan of five under
					// a project reads "Plan 3 of 5 in Project" followed by the project name.
					lblPlanDesc.Text = "Plan " + (clickNode.Index + 1) + " of " + clickNode.Parent.Nodes.Count +
						" in Project " + ((Project)(clickNode.Parent.Tag)).Name;
					lblPlanStatus.Text = "Status: " + plan.Status;
					lblPlanFailureReason.Text = plan.FailureReason;

					blockerBar1.Title = "Plan: " + plan.Name;

					UpdateUI();
					break;
				case NodeType.Observation:
					Observation obs = (Observation)(clickNode.Tag);

					txtObsDesc.DataBindings.Clear();
					txtObsDesc.DataBindings.Add("Text", obs, "Description");
					txtRA.DataBindings.Clear();
					txtRA.DataBindings.Add("Text", obs, "RA");
					txtRA.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// Observation.RA is a danum, must convert
					txtDec.DataBindings.Clear();
					txtDec.DataBindings.Add("Text", obs, "Dec");
					txtDec.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// Observation.Dec is a danum, must convert
					txtPA.DataBindings.Clear();
					txtPA.DataBindings.Add("Text", obs, "PA");
					txtPA.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// Observation.PA is a danum, must convert
					txtSetCount.DataBindings.Clear();
					txtSetCount.DataBindings.Add("Text", obs, "SetCount");
					txtSetCount.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// Observation.SetCount is an int, must convert
					txtTFP.DataBindings.Clear();
					txtTFP.DataBindings.Add("Text", obs, "TimeFromPrevious");
					txtTFP.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// Observation.TimeFromPrevious is a danum, must convert
					txtTol.DataBindings.Clear();
					txtTol.DataBindings.Add("Text", obs, "TimingTolerance");
					txtTol.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// Observation.TimingTolerance is a double, must convert

					txtElements.DataBindings.Clear();
					txtElements.DataBindings.Add("Text", obs, "Elements");
					txtPlanet.DataBindings.Clear();
					txtPlanet.DataBindings.Add("Text", obs, "Planet");
					// Observation fields use five checks: a 255-length check, non-blank for the
					// coordinates, numeric non-zero for the set count, and dedicated checks for
					// the timing fields.
					CheckAfterBinding(MainForm_ValidateString255, txtObsDesc, txtPlanet);
					CheckAfterBinding(MainForm_ValidateNonBlank, txtRA, txtDec, txtPA);
					CheckAfterBinding(MainForm_ValidateNumericNonZero, txtSetCount);
					CheckAfterBinding(txtTFP_Validate, txtTFP);
					CheckAfterBinding(txtTol_Validate, txtTol);

					chkAutoFocus.DataBindings.Clear();
					chkAutoFocus.DataBindings.Add("Checked", obs, "AutoFocus");
					chkImmAftPrev.DataBindings.Clear();
					chkImmAftPrev.DataBindings.Add("Checked", obs, "ImmediatelyAfterPrevious");
					chkOrbitalTracking.DataBindings.Clear();
					chkOrbitalTracking.DataBindings.Add("Checked", obs, "OrbitalTracking");

					// The source radio button is chosen by precedence. A non-empty Planet wins,
					// then non-empty Elements, and coordinates are the fallback when both are
					// empty.
					if (obs.Planet != "")
					{
						rbPlanet.Checked = true;
					}
					else if (obs.Elements != "")
					{
						rbElements.Checked = true;
					}
					else
					{
						rbCoordinates.Checked = true;
					}

					lblObsDesc.Text = "Observation " + (clickNode.Index + 1) + " of " + clickNode.Parent.Nodes.Count +
						" in Plan " + ((Plan)(clickNode.Parent.Tag)).Name;
					lblObsStatus.Text = "Status: " + obs.Status;
					lblObsFailureReason.Text = obs.FailureReason;

					blockerBar1.Title = "Observation: " + obs.Name + 
						"(" + (clickNode.Index + 1) + " of " + clickNode.Parent.Nodes.Count + ")";

					// For the observation with Sequence 0, the controls for following the previous
					// observation are forced to unchecked and zero after binding.
					if (0 == obs.Sequence)
					{
						chkImmAftPrev.Checked = false;
						txtTFP.Text = txtTol.Text = "0";
					}
					// Constraints/Targets
					clbConstraints.Items.Clear();
					// The constraint list is rebuilt from the observation's ConstraintArray, with
					// each item's check box following its Active flag. The remembered constraint
					// selection is reset to -1 first.
					m_LastSelConst = -1;
					foreach (Constraint con in obs.ConstraintArray)
					{
						int index = clbConstraints.Items.Add(con);
						if (con.Active)
						{
							clbConstraints.SetItemCheckState(index, CheckState.Checked);
						}
						else
						{
							clbConstraints.SetItemCheckState(index, CheckState.Unchecked);
						}
					}
					// need to force it to re-run UpdateConstraint even if index is 0
					clbConstraints.SelectedIndex = 0;

					UpdateUI();
					break;
				case NodeType.ImageSet:
					// ImageSet pages follow the same pattern: bind each text field, attach Parse
					// for the numeric ones, subscribe the checks, then bind the calibration check
					// boxes.
					Image image = (Image)(clickNode.Tag);

					txtImageDesc.DataBindings.Clear();
					txtImageDesc.DataBindings.Add("Text", image, "Description");
					txtFilter.DataBindings.Clear();
					txtFilter.DataBindings.Add("Text", image, "Filter");
					txtExposure.DataBindings.Clear();
					txtExposure.DataBindings.Add("Text", image, "ExposureInterval");
					txtExposure.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// ImageSet.ExposureInterval is a double, must convert
					txtBinning.DataBindings.Clear();
					txtBinning.DataBindings.Add("Text", image, "Binning");
					txtBinning.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// ImageSet.Binning is an int, must convert
					txtRepeatCount.DataBindings.Clear();
					txtRepeatCount.DataBindings.Add("Text", image, "RepeatCount");
					txtRepeatCount.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// ImageSet.RepeatCount is an int, must convert
					txtDither.DataBindings.Clear();
					txtDither.DataBindings.Add("Text", image, "Dither");
					txtDither.DataBindings[0].Parse += new ConvertEventHandler(this.MainForm_Parse);	// ImageSet.Dither is a danum, must convert
					txtImageDir.DataBindings.Clear();
					txtImageDir.DataBindings.Add("Text", image, "Directory");
					CheckAfterBinding(MainForm_ValidateString255, txtImageDesc, txtFilter);
					CheckAfterBinding(MainForm_ValidateNumericNonZero, txtExposure, txtBinning, txtRepeatCount);
					CheckAfterBinding(MainForm_ValidateNonBlank, txtDither);

					chkAutoStack.DataBindings.Clear();
					chkAutoStack.DataBindings.Add("Checked", image, "AutoStack");
					chkDarkFrame.DataBindings.Clear();
					chkDarkFrame.DataBindings.Add("Checked", image, "DarkFrame");
					chkBias.DataBindings.Clear();
					chkBias.DataBindings.Add("Checked", image, "Bias");
					chkDark.DataBindings.Clear();
					chkDark.DataBindings.Add("Checked", image, "Dark");
					chkFlat.DataBindings.Clear();
					chkFlat.DataBindings.Add("Checked", image, "Flat");
					chkHotPix.DataBindings.Clear();
					chkHotPix.DataBindings.Add("Checked", image, "HotPix");

					lblImageDesc.Text = "ImageSet " + (clickNode.Index + 1) + " of " + clickNode.Parent.Nodes.Count +
						" in Observation " + ((Observation)(clickNode.Parent.Tag)).Name;
					lblImageStatus.Text = "Status: " + image.Status;
					lblImageFailureReason.Text = image.FailureReason;

					blockerBar1.Title = "ImageSet: " + image.Name + 
						"(" + (clickNode.Index + 1) + " of " + clickNode.Parent.Nodes.Count + ")";

					UpdateUI();
					break;
			}
			// Page loading is done, so changes from here on come from the user.
			m_LoadingPage = false;

			// Any button other than the right one only gives the tree focus. Context menus are set
			// up for right clicks alone.
			if( e.Button != MouseButtons.Right )
			{
				tvDB.Select();
				return;
			}
			switch( type )
			{
				// The Disable Project item is available only while the project is not already
				// disabled.
				case NodeType.Project:
					mnuDisableProject.Enabled = ! ((Project)(clickNode.Tag)).Disabled;
					tvDB.ContextMenu = mnuProject;
					break;
				case NodeType.Plan:
					// The plan menu items are shared by every plan node, so their Enabled state
					// and Text are set again on each right click. A Running plan blocks adding,
					// resubmitting and deleting, and its Disable item becomes "Stop running plan".
					Plan.StatusValue ps = ((Plan)(clickNode.Tag)).Status;

					if( ps == Plan.StatusValue.Running )
					{
						mnuAddNewObservation.Enabled = false;
						mnuAddNewObservation.Text = "Can't add to running Plan";
						mnuDisablePlan.Enabled = true;
						mnuDisablePlan.Text = "Stop running plan";
						mnuResubmit.Enabled = false;
						mnuResubmit.Text = "Can't resubmit running Plan";
						mnuDeletePlan.Enabled = false;
						mnuDeletePlan.Text = "Can't delete running Plan";
					}
					else
					{
						mnuAddNewObservation.Enabled = true;
						mnuAddNewObservation.Text = "Add new Observation";
						// A Deferred plan keeps Add, Resubmit and Delete available, but its
						// Disable item is turned off.
						if( ps == Plan.StatusValue.Deferred )
						{
							// Remote process just interrupted, wait and see how this plan completes
							mnuDisablePlan.Enabled = false;
						}
						else
						{
							// Enable "Disable"
							mnuDisablePlan.Enabled = true;
						}
						// reset until proven otherwise
						mnuDisablePlan.Text = "Disable Plan";
						mnuResubmit.Enabled = true;
						mnuResubmit.Text = "Resubmit Plan";
						mnuDeletePlan.Enabled = true;
						mnuDeletePlan.Text = "Delete Plan";
					}

					tvDB.ContextMenu = mnuPlan;
					break;
				case NodeType.Observation:
					// Observation and ImageSet menus depend on the status of the plan they belong
					// to, reached through the Observation's Plan, or for an image through the
					// image's Observation and then Plan.
					Plan.StatusValue obs_ps = ((Observation)(clickNode.Tag)).Plan.Status;

					if( obs_ps == Plan.StatusValue.Running )
					{
						mnuAddNewImageSet.Enabled = false;
						mnuAddNewImageSet.Text = "Can't add to running Plan";
						mnuDeleteObservation.Enabled = false;
						mnuDeleteObservation.Text = "Can't delete from running Plan";
					}
					else
					{
						mnuAddNewImageSet.Enabled = true;
						mnuAddNewImageSet.Text = "Add new ImageSet";
						mnuDeleteObservation.Enabled = true;
						mnuDeleteObservation.Text = "Delete Observation";
					}

					tvDB.ContextMenu = mnuObservation;
					break;
				case NodeType.ImageSet:
					Plan.StatusValue img_ps = ((Image)(clickNode.Tag)).Observation.Plan.Status;

					if( img_ps == Plan.StatusValue.Running )
					{
						mnuImageDelete.Enabled = false;
						mnuImageDelete.Text = "Can't delete from running Plan";
					}
					else
					{
						mnuImageDelete.Enabled = true;
						mnuImageDelete.Text = "Delete ImageSet";
					}

					tvDB.ContextMenu = mnuImage;
					break;
			}
		}

		/// <summary>
		/// Shows the Description of the node under the pointer as the tree's tooltip. The tooltip
		/// is empty over blank space or the root node.
		/// </summary>
		private void tvDB_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// This runs on every mouse move, so the node is looked up each time, not taken from
			// the selection.
			TreeNode clickNode = tvDB.GetNodeAt(e.X, e.Y);

			if (null == clickNode)
			{
				tipTreeInfo.SetToolTip(tvDB, "");
				return;
			}
			NodeType type = GetNodeType(clickNode);

			string info = "";
				switch( type )
				{
					case NodeType.Root:
						info = "";	// or something like "ACP Scheduler Root"
						break;
					case NodeType.Project:
						info = ((Project)(clickNode.Tag)).Description;
						break;
					case NodeType.Plan:
						info = ((Plan)(clickNode.Tag)).Description;
						break;
					case NodeType.Observation:
						info = ((Observation)(clickNode.Tag)).Description;
						break;
					case NodeType.ImageSet:
						info = ((Image)(clickNode.Tag)).Description;
						break;
				}
			// Check old info first to avoid http://support.microsoft.com/kb/824790/en-us
			if (info != tipTreeInfo.GetToolTip(tvDB))
			{
				// The tooltip is set only when the text changes; otherwise the same text would be
				// assigned again on every move.
				tipTreeInfo.SetToolTip(tvDB, info);
			}
		}

		private void mnuBrowserExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Subscribes the fields' check again after their bindings are added. Mono's Binding handles
		/// Validating too and sets e.Cancel from its own conversion alone, which would overrule a
		/// check that ran before it.
		/// </summary>
		private void CheckAfterBinding(CancelEventHandler check, params Control[] fields)
		{
			// Removing the handler before adding it keeps it subscribed once per field, even
			// though the same fields are bound again on every node click.
			foreach (Control field in fields)
			{
				field.Validating -= check;
				field.Validating += check;
			}
		}

		/// <summary>
		/// Mono checks every field before the form closes, those of the hidden pages too, and a
		/// field never filled fails. Only the fields on show decide here.
		/// </summary>
		private void BrowserForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is cancelled when any visible field fails its Validating check.
			e.Cancel = !ValidateChildren(ValidationConstraints.Visible);
		}

		private void mnuShowHelp_Click(object sender, System.EventArgs e)
		{
			// Returns to the root page and removes the context menus without changing the tree
			// selection.
			tabBrowse.SelectedIndex = (int)NodeType.Root;
			blockerBar1.Title = "ACP Scheduler";
			tvDB.ContextMenu = null;
			gpUserPanel.ContextMenu = null;
		}
		
		/// <summary>
		/// Imports one RTML file into the database, then adds tabs for new users and reloads the
		/// tree. The background refresh is off for the whole time, including while the file dialog
		/// is open.
		/// </summary>
		private void mnuImportRTML_Click(object sender, System.EventArgs e)
		{
			refreshTimer.Enabled = false;
			if (DialogResult.OK == ofnImportRTML.ShowDialog())
			{
				ALRINO.RTML23.Importer imp = new ALRINO.RTML23.Importer(m_DB);
				try
				{
					// A failed import shows its message, but the steps after it still run. Tabs
					// are rebuilt and the tree reloaded from whatever the database now holds.
					this.Cursor = Cursors.WaitCursor;
					imp.Import(ofnImportRTML.FileName);
				}
				catch (Exception ex)
				{
					this.Cursor = Cursors.Default;
					MessageBox.Show(this, ex.Message, "RTML Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				this.Cursor = Cursors.Default;
				// Recreate user tabs if needed
				ArrayList users = m_DB.Users();
				// User tabs start at index 1, because tab 0 holds the tree and has no User in its
				// Tag. A tab is added only for a user ID that no existing tab carries.
				foreach(User usr in users)
				{
					bool found = false;
					for (int i = 1; i < gpUserPanel.TabPages.Count; i++)
					{
						User tabUsr = (User)(gpUserPanel.TabPages[i].Tag);
						if (usr.ID == tabUsr.ID)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						TabPage newPage = new TabPage(usr.Name);
						newPage.Tag = usr;
						gpUserPanel.TabPages.Add(newPage);
					}
				}
				// The tree is cleared and reloaded from the database, then put back on the first
				// tab.
				gpUserPanel.SelectedIndex = 0;
				tvDB.Nodes.Clear();
				TreeLoadProjectsAndPlans();
				gpUserPanel.TabPages[0].AddControl(tvDB);
			}
			this.Refresh();
			refreshTimer.Enabled = true;
		}


		/// <summary>
		/// Replaces the whole database with an XML export. A first read checks the file without
		/// changing anything: the SchedulerData root, a compatible version, and User elements. Only
		/// then are all users deleted and the file read a second time to import them.
		/// </summary>
		private void mnuImportDatabase_Click(object sender, System.EventArgs e)
		{
			// The dialog defaults to No, and answering No ends the handler before the file dialog
			// appears.
			DialogResult ret = MessageBox.Show(frmMain, "This will replace everything in the database. All of the current data will be lost.\r\nAre you sure?", "Database Import", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (DialogResult.No == ret)
			{
				return;
			}
			if (DialogResult.OK != ofnImport.ShowDialog())
			{
				return;
			}
			// Check to make sure this is the proper database version
			StreamReader sr = File.OpenText(ofnImport.FileName);
			XmlTextReader xmlin = new XmlTextReader(sr);
			// XmlResolver is null, so external resources named in the file are not fetched while
			// it is read.
			xmlin.XmlResolver = null;
			xmlin.WhitespaceHandling = WhitespaceHandling.Significant;
			xmlin.Read();
			// Skip past prolog, find data
			while(xmlin.NodeType != XmlNodeType.Element || xmlin.Name != "SchedulerData")
			{
				if (!xmlin.Read())
				{
					MessageBox.Show("This file does not contain database level export data.", "Database Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					xmlin.Close();
					return;
				}
			}
			// A missing or malformed version reads as 0, which no database accepts.
			float importVersion;
			float.TryParse(xmlin.GetAttribute("version"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out importVersion);
			float dbVersion = m_DB.Version;
			// The versions are compatible when their whole-number parts match and the file is not
			// newer. For a database at 2.30, files marked 2.10 or 2.30 pass, while 2.40 (newer)
			// and 3.00 (different whole part) are refused.
			if (Math.Floor(importVersion) != Math.Floor(dbVersion) || importVersion > dbVersion)
			{
				MessageBox.Show(this, "The import data is for incompatible database version (" + xmlin.GetAttribute("version") + ")", "Database Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				xmlin.Close();
				return;
			}
			// The first node after the root tells the kind of file. An immediate end tag means an
			// empty export, and the handler returns with the database untouched. Any element not
			// named User marks data that is not a database-level export.
			xmlin.Read();
			// Empty database
			if (xmlin.NodeType == XmlNodeType.EndElement && xmlin.Name == "SchedulerData")
			{
				xmlin.Close();
				return;
			}
			// Check for project-level import
			if (xmlin.Name != "User")
			{
				MessageBox.Show("This file does not contain database level export data.", "Database Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				xmlin.Close();
				return;
			}
			xmlin.Close();

			// Stop BrowserForm's automatic tree refresh while importing
			refreshTimer.Enabled = false;

			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			tvDB.BeginUpdate();

			// Delete all objects from database
			ArrayList users = m_DB.Users();
			foreach(User u in users)
			{
					// Loop through tabPages to find tab tag containing this User based on IDs
					int i;
					for (i = 1; i < gpUserPanel.TabPages.Count; i++)
					{
						User tabUser = (User)(gpUserPanel.TabPages[i].Tag);
						if (u.ID == tabUser.ID)
						{
							break;
						}
					}
					m_DB.DeleteUser(u);
					gpUserPanel.TabPages.Remove(i);
			}
			gpUserPanel.SelectedIndex = 0;
			tvDB.Nodes.Clear();
			// The tree goes back onto the first tab, and the root page is shown because it sets
			// where tvDB is placed.
			gpUserPanel.TabPages[0].AddControl(tvDB);
			// Reset to database or user level root (recalcs location of tvDB)
			tabBrowse.SelectedIndex = (int)NodeType.Root;
			blockerBar1.Title = "ACP Scheduler";
			this.Refresh();

			// Reopen the file for a fresh pass through
			sr = File.OpenText(ofnImport.FileName);
			xmlin = new XmlTextReader(sr);
			xmlin.XmlResolver = null;
			xmlin.WhitespaceHandling = WhitespaceHandling.Significant;
			xmlin.Read();
			// Skip past prolog, find data
			while(xmlin.NodeType != XmlNodeType.Element || xmlin.Name != "SchedulerData")
			{
				// The file already passed the first check, so this skip loop has no end-of-file
				// test.
				xmlin.Read();
			}
			try
			{
				while(true)
				{
					// Each read moves to the next top-level node. The loop ends at the
					// SchedulerData end tag, and anything else is taken as a user to import.
					xmlin.Read();
					if (xmlin.NodeType == XmlNodeType.EndElement && xmlin.Name == "SchedulerData")
					{
						break;
					}
					// A new User is created, made current in the database, and then fills itself
					// from the reader before its tab is added with the imported name.
					User u = new User(m_DB);
					m_DB.CurrentUser = u.ID;
					u.ImportXml(xmlin);
					TabPage tp = new TabPage(u.Name);
					tp.Tag = u;
					gpUserPanel.TabPages.Add(tp);
				}

				TreeLoadProjectsAndPlans();
			}
			finally
			{
				// The file is closed and the browser resumes even when an import fails partway
				xmlin.Close();

				// Resume refresh of BrowserForm's BackGroundRefresh
				refreshTimer.Enabled = true;

				Cursor.Current = System.Windows.Forms.Cursors.Default;
				tvDB.EndUpdate();
			}
			MessageBox.Show(this, "Database import successful.", "Database Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		private void mnuExportDatabase_Click(object sender, System.EventArgs e)
		{
			if (DialogResult.OK != ofnExport.ShowDialog())
			{
				return;
			}
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// Writes the database as indented XML under a SchedulerData root. The version is
			// written with two decimals in the invariant culture, the same form the import parses.
			StreamWriter sw = File.CreateText(ofnExport.FileName);
			XmlTextWriter xmlout = new XmlTextWriter(sw);
			xmlout.Formatting = Formatting.Indented;
			xmlout.Indentation = 2;
			xmlout.WriteStartDocument();
			xmlout.WriteComment(" Do not hand edit or create these documents yourself! ");
			xmlout.WriteStartElement("SchedulerData");
			xmlout.WriteAttributeString("version", m_DB.Version.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			// The writer is closed and the cursor restored even if ExportXml throws. The success
			// message appears only when no exception was raised.
			try
			{
				m_DB.ExportXml(xmlout);
				xmlout.WriteEndElement();
				xmlout.WriteEndDocument();
			}
			finally
			{
				xmlout.Close();
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

			MessageBox.Show(this, "Database export successful.", "Database Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// After a Yes, marks every project enabled and every plan pending, then refreshes the
		/// project nodes. The tree is collapsed first.
		/// </summary>
		private void mnuResubmitAll_Click(object sender, System.EventArgs e)
		{
			DialogResult ret = MessageBox.Show(frmMain, "This will reset all Projects, Plans, Observations, and Images to an uncompleted state. Everything in the database will be eligible to be run.\r\nAre you sure?", "Reset All", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if( DialogResult.Yes != ret)
			{
				return;
			}

			tvDB.CollapseAll();
			m_DB.MarkAllProjectsEnabled();
			m_DB.MarkAllPlansPending();
			TreeRefreshProjects();
		}

		/// <summary>
		/// Removes completed plans from the database and rebuilds the tree from scratch once the
		/// user confirms.
		/// </summary>
		private void mnuDeleteAllCompleted_Click(object sender, System.EventArgs e)
		{
			DialogResult ret = MessageBox.Show(frmMain, "This will delete all Plans that have been completed. All items in completed items will be lost.\r\nAre you sure?", "Delete All Completed", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if( DialogResult.Yes != ret)
			{
				return;
			}

			// The tree is collapsed so that the plans being deleted are not showing as expanded
			// nodes, and reloaded so that their nodes go with them.
			tvDB.CollapseAll();
			m_DB.DeleteCompletedPlans();
			tvDB.Nodes.Clear();
			TreeLoadProjectsAndPlans();
		}

		/// <summary>
		/// Expands everything below the node last clicked. It does nothing if the last click was on
		/// empty space.
		/// </summary>
		private void mnuExpandAll_Click(object sender, System.EventArgs e)
		{
			if (null == m_SelectedNode)
			{
				return;
			}
			m_SelectedNode.ExpandAll();
			tvDB.SelectedNode = m_SelectedNode;
		}

		/// <summary>
		/// Label editing acts on the tree's selected node, so m_SelectedNode is selected before
		/// BeginEdit is called.
		/// </summary>
		private void mnuRename_Click(object sender, System.EventArgs e)
		{
			if (null == m_SelectedNode)
			{
				return;
			}
			tvDB.SelectedNode = m_SelectedNode;
			tvDB.BeginEdit();
		}
	}
}
