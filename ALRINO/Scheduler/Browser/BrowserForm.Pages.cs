/*
 * Handles the browser form's input validation, observer tab switching, project tree events,
 * constraint editing, target type switching and image folder selection. The validation handlers
 * set e.Cancel to keep focus in a bad field and explain the problem in a balloon. One tree
 * control, tvDB, is shared by every observer tab: it is moved onto whichever tab is selected and
 * reloaded for m_DB.CurrentUser. Renaming a tree node happens in three steps: strip the
 * repeat-count suffix, check the new text, then write the name back to the node's tagged object
 * and call Update. The constraint list uses m_LastSelConst to save the previous constraint's
 * inputs before it lays out the next one, and m_LoadingPage is raised around calls the code makes
 * itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;


using ALRINO;
using ALRINO.Scheduler;

namespace ALRINO.Scheduler
{
	public partial class BrowserForm : System.Windows.Forms.Form
	{
        #region Validation Methods
        /// <summary>
        /// Setting e.Cancel keeps focus in the textbox, so a 256-character entry cannot be left
        /// until it is shortened to 255 or fewer.
        /// </summary>
        private void MainForm_ValidateString255(object sender, CancelEventArgs e)
		{
			// verify that the input isn't too long
			if(((TextBox) sender).Text.Length > 255)
			{
				ShowBalloon((Control) sender, "This field is limited to 255 characters.", "Input Error", SystemIcons.Exclamation);
				e.Cancel = true;
			}
		}

		private void MainForm_ValidateNumericNonZero(object sender, CancelEventArgs e)
		{
			string str = ((TextBox) sender).Text;
			
			// Empty text is rejected first and the method returns, so the conversion below never
			// sees an empty string.
			if (str == "")
			{
				ShowBalloon((Control) sender, "This field can't be empty.", 
					"Input Error", SystemIcons.Exclamation);
				e.Cancel = true;
				
				return;
			}

			// verify that the input value is numeric
			try
			{
				// Convert.ToSingle parses with the current culture. "0.0" parses to 0 and is
				// rejected. "abc" throws FormatException, and that exception's message becomes the
				// balloon text.
				if(Convert.ToSingle(str) == 0)
				{
					ShowBalloon((Control) sender, "Field must have a non-zero value.", 
						"Input Error", SystemIcons.Exclamation);
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				ShowBalloon((Control) sender, ex.Message, 
					"Input Error", SystemIcons.Exclamation);
				e.Cancel = true;
			}

			// I hate the balloons being behind the main forms, so I'm bringing the form to front after every balloon close.
			frmMain.BringToFront();
		}

		private void txtTFP_Validate(object sender, CancelEventArgs e)
		{
			// Convert.ToInt32 accepts only whole numbers, so "200.5" throws and is rejected
			// through the catch. "179" fails the minimum check and "180" passes.
			string str = ((TextBox) sender).Text;
			
			if (str == "")
			{
				ShowBalloon((Control) sender, "This field can't be empty.", 
					"Input Error", SystemIcons.Exclamation);
				e.Cancel = true;
				
				return;
			}
			
			// verify that the input value has at least 180 second TFP
			try
			{
				if(Convert.ToInt32(str) < 180)
				{
					ShowBalloon((Control) sender, "Time from previous Observation must be at least 180 seconds.", 
						"Input Error", SystemIcons.Exclamation);
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				ShowBalloon((Control) sender, ex.Message, 
					"Input Error", SystemIcons.Exclamation);
				e.Cancel = true;
			}

			// I hate the balloons being behind the main forms, so I'm bringing the form to front after every balloon close.
			frmMain.BringToFront();
		}

		private void txtTol_Validate(object sender, CancelEventArgs e)
		{
			string str = ((TextBox) sender).Text;
			
			if (str == "")
			{
				ShowBalloon((Control) sender, "This field can't be empty.", 
					"Input Error", SystemIcons.Exclamation);
				e.Cancel = true;
				
				return;
			}
			
			// verify that the input value has at least 120 second tolerance
			try
			{
				// The same pattern with a 120-second floor: "119" is rejected, "120" is accepted,
				// and non-integer text reaches the catch.
				if(Convert.ToInt32(str) < 120)
				{
					ShowBalloon((Control) sender, "Observation time spacing tolerance must be at least 120 seconds.", 
						"Input Error", SystemIcons.Exclamation);
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				ShowBalloon((Control) sender, ex.Message, 
					"Input Error", SystemIcons.Exclamation);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Runs as a Binding.Parse handler, because sender is cast to Binding to find the control
		/// for the balloon. If the conversion fails, e.Value stays as the raw input. A balloon
		/// appears only for a non-empty string, so a failed empty entry produces no message.
		/// </summary>
		private void MainForm_Parse(object sender, ConvertEventArgs e)
		{
			try
			{
				e.Value = Convert.ChangeType(e.Value,e.DesiredType);
			}
			catch (Exception ex)
			{
                if (e.Value.GetType() == typeof(string) && (string)e.Value != "")
                    ShowBalloon(((Binding)sender).Control, ex.Message, "Input Error", SystemIcons.Exclamation);
			}
		}
		#endregion

		#region Page Navigation

		/// <summary>
		/// The sender is used as the newly selected TabPage. A control can have only one parent, so
		/// tvDB is first removed from every tab before it is added to this one.
		/// </summary>
		private void gpUserPanel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// remove tree from all users
			foreach (TabPage tab in gpUserPanel.TabPages)
				if (tab.Controls.Contains(tvDB))
					tab.Controls.Remove(tvDB);

			// pick up tree for selected user
			var page = (TabPage) sender;
			// A tab whose Tag is null has no observer, so CurrentUser is set to 0 for it.
			User user = (User) page.Tag;

			// set the current user so the tree can load appropriately
			if (user == null)
				m_DB.CurrentUser = 0;
			else
				m_DB.CurrentUser = user.ID;

			// clear nodes and reload
            tvDB.Nodes.Clear();
			// The old nodes are cleared first so the previous observer's projects are not mixed
			// with those loaded for the new CurrentUser.
			TreeLoadProjectsAndPlans();

			// update user page
			page.AddControl(tvDB);
			UpdateUI();
		}

		/// <summary>
		/// Renames the observer shown on the selected tab. Only an exactly empty label is rejected.
		/// The stored name is trimmed, but the title bar shows the label as typed.
		/// </summary>
		private void gpUserPanel_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			User user = (User) gpUserPanel.SelectedTab.Tag;

			if (e.Label == "")
			{
				UserBalloon("The name cannot be empty. Try again.", 
					"Renaming an Observer", SystemIcons.Exclamation);
				e.CancelEdit = true;
				
				return;
			}
			
			user.Name = e.Label.Trim();
			user.Update();

			blockerBar1.Title = "Observer: " + e.Label;
		}
		#endregion

		#region Tree Event Handlers

		/// <summary>
		/// Loads children when a node is expanded. For a project, its plans are refreshed before
		/// observations are loaded under them, because the observations need the plan nodes to
		/// exist. For a plan, its images are loaded. The expanded node is then selected and the
		/// wait cursor is restored.
		/// </summary>
		private void tvDB_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			TreeNode node = e.Node;

			switch(GetNodeType(node))
			{
				case NodeType.Project:
					TreeRefreshProjectPlans(node);
					TreeLoadObservationsForProjectPlans(node);
					break;
				case NodeType.Plan:
					TreeLoadImagesForPlanObservations(node);
					break;
			}
			
			tvDB.SelectedNode = e.Node;
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Collapsing a node also collapses each direct child, so when the node is expanded again
		/// its children appear closed.
		/// </summary>
		private void tvDB_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			foreach (TreeNode childrenNode in e.Node.Nodes)
				childrenNode.Collapse();
		}

		/// <summary>
		/// Strips the " (n)" repeat-count suffix so the user edits only the bare name. For example,
		/// an observation with SetCount 3 and the text "M42 (3)" becomes "M42". Counts of 0 or 1
		/// carry no suffix and the text is left alone.
		/// </summary>
		private void tvDB_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			NodeType type = GetNodeType(e.Node);
			Regex re;
			int repeatCount;

			switch (type)
			{
				case NodeType.Observation:
					repeatCount = ((Observation) e.Node.Tag).SetCount;
					break;
				case NodeType.ImageSet:
					repeatCount = ((Image) e.Node.Tag).RepeatCount;
					break;
				default:
					repeatCount = 0;
					break;
			}

			if (repeatCount > 1) 
			{
				// The regex is anchored at the end and matches only this count, so a parenthesised
				// number elsewhere in the name is kept.
				re = new Regex(" \\(" + repeatCount + "\\)$");
				e.Node.Text = re.Replace(e.Node.Text,"");
			}
		}
		
		private void tvDB_ValidateLabelEdit(object sender, ValidateLabelEditEventArgs e)
		{
			// Trimming first means a name made only of spaces counts as empty.
			if (e.Label.Trim() == "")
			{
				TreeBalloon("The name cannot be empty. Try again.", 
					"Renaming an Object", SystemIcons.Exclamation);
				e.Cancel = true;
				
				return;
			}

			// The array holds 13 forbidden characters, and the balloon lists each of them. Any one
			// of them in the label cancels the edit.
			if(e.Label.IndexOfAny(new char[13]{'@', '.', ',', '!', '\\', '/', '<', '>', '*', ':', '?', '"', '|'}) != -1)
			{
				TreeBalloon("Invalid character(s) in name.\nCan't contain @ . , \\ / < > * : ? \" | or !.\nTry again.", 
					"Naming an Object", SystemIcons.Exclamation);
				e.Cancel = true;
			}
		}
		
		private void tvDB_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// A null label means the edit ended with no change, so the node and its object are
			// left as they were.
			if (e.Label == null) return;

			e.Node.EndEdit(false);
			NodeType type = GetNodeType(e.Node);
			string name = e.Label.Trim();

			// The node text is replaced with the trimmed name before the switch, so a Root node
			// gets the new text but no object is updated.
			e.Node.Text = name;

			switch (type)
			{
				case NodeType.Root:
					break;
				case NodeType.Project:
					blockerBar1.Title = "Project: " + name;
					((Project) e.Node.Tag).Name = name;
					((Project) e.Node.Tag).Update();
					break;
				case NodeType.Plan:
					blockerBar1.Title = "Plan: " + name;
					((Plan) e.Node.Tag).Name = name;
					((Plan) e.Node.Tag).Update(false);
					break;
				case NodeType.Observation:
					blockerBar1.Title = "Observation: " + name;
					((Observation) e.Node.Tag).Name = name;
					((Observation) e.Node.Tag).Update(false);
					// The node label is rebuilt after saving, since the repeat-count suffix was
					// stripped when the edit began; images are handled the same way below.
					SetObservationLabel(e.Node);
					break;
				case NodeType.ImageSet:
					blockerBar1.Title = "ImageSet: " + name;
					((Image) e.Node.Tag).Name = name;
					((Image) e.Node.Tag).Update(false);
					SetImageLabel(e.Node);
					break;
				default:
					break;
			}
		}
		#endregion

		#region Observation Tab

		// Manages one non-editable constraint at a time. Saves constraint
		// values to the Constraint objects associated with each
		// checked item in the constraint control.
		// Then clears and saves the value to the previous Constraint when
		// the constraint control has changed to a new item.
		private void clbConstraints_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only do this stuff if an item has been selected.
			int selected = clbConstraints.SelectedIndex;
			// SelectedIndex is -1 when the selection is cleared, and there is nothing to save or
			// show.
			if (selected == -1)
				return;

			// If this is a new constraint, save the previous constraint first
			if (selected != m_LastSelConst)
			{
				// save the last selected constraint but only if it is checked
				if (m_LastSelConst != -1)
				{
					// The input controls still hold the previous constraint's values at this
					// point. They are only repopulated by the ItemCheck call further down, which
					// is why the save must come first.
					Constraint constr = (Constraint) clbConstraints.Items[m_LastSelConst];
					if (clbConstraints.GetItemChecked(m_LastSelConst))
					{
						// for boolean, always save TRUE
						switch (constr.ParamTypeString[0])
						{
							// A checked True/False constraint is stored as true. Sky takes the
							// combobox's SelectedValue. Any other type is converted from
							// txtConstraint1 to ParamType[0].
							case "True/False":
								constr.ParamValue[0] = true;
								break;
							case "Sky":
								constr.ParamValue[0] = cbSkyCondition.SelectedValue;
								break;
							default:
								try
								{
									constr.ParamValue[0] = Convert.ChangeType(txtConstraint1.Text, constr.ParamType[0]);
								}
								catch
								{
                                    ShowBalloon(txtConstraint1, "The value must be " + constr.ParamTypeString[0] + ".", "Input Error", SystemIcons.Exclamation);
									// Putting the selection back to the previous index raises this
									// handler again with selected equal to m_LastSelConst, so
									// nothing is saved and the bad value stays in view. The return
									// skips the update of m_LastSelConst.
									clbConstraints.SelectedIndex = m_LastSelConst;
									return;
								}
								break;
						}

						// A second parameter exists only when ParamName has more than one entry.
						// Its value comes from txtConstraint2 and is converted to ParamType[1].
						if (constr.ParamName.Length > 1)
							switch (constr.ParamTypeString[0])
						{
							case "True/False":
								constr.ParamValue[1] = true;
								break;
							default:
								try
								{
									constr.ParamValue[1]= Convert.ChangeType(txtConstraint2.Text, constr.ParamType[1]);
								}
								catch
								{
                                    ShowBalloon(txtConstraint2, "The value must be " + constr.ParamTypeString[1] + ".", "Input Error", SystemIcons.Exclamation);
									clbConstraints.SelectedIndex = m_LastSelConst;
									return;
								}
								break;
						}
					}
						// not checked so clear the params
					else
					{
						// An unchecked constraint keeps no parameter values; each one is set to
						// null.
						constr.ParamValue[0]= null;
						if (constr.ParamName.Length > 1)
							constr.ParamValue[1]= null;
					}
				}

				// Now set up a new constraint
				CheckState state = clbConstraints.GetItemCheckState(selected);
				// CurrentValue and NewValue are given the same state, so the ItemCheck handler
				// only lays out the input fields and does not report a field change.
				ItemCheckEventArgs args = new ItemCheckEventArgs(selected,state,state);

				m_LoadingPage = true;
				clbConstraints_ItemCheck(sender, args);
				m_LoadingPage = false;
			}

			// save the last selected constraint
			m_LastSelConst = selected;
		}

		// Manages constraint control input fields when items are checked
		// or unchecked
		private void clbConstraints_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Only a real change of check state reaches MainForm_FieldChanged.
			if (e.CurrentValue != e.NewValue) 
				MainForm_FieldChanged(sender, new System.EventArgs());

			// Get the constraint we're currently checking
			var constr = (Constraint) clbConstraints.Items[e.Index];

			if (e.NewValue == CheckState.Checked)
			{
				// True/False needs no input, so the value row is hidden. Sky shows only the
				// combobox. Any other type shows the label, the type name and the textbox.
				if (constr.ParamTypeString[0] == "True/False")
				{
					lblConstraint1.Visible = false;
					lblConstType1.Visible = false;
					txtConstraint1.Visible = false;
					cbSkyCondition.Visible = false;
				}
				else if (constr.ParamTypeString[0] == "Sky")
				{
					// load Sky combobox
					if(constr.Active)
						cbSkyCondition.SelectedValue = Convert.ToInt32(constr.ParamValue[0]);
					else
						cbSkyCondition.SelectedValue = (int)SkyConditionValue.Good;

					lblConstraint1.Visible = false;
					lblConstType1.Visible = false;
					txtConstraint1.Visible = false;
					cbSkyCondition.Visible = true;
				}
				else
				{
					// set the text fields
					if(constr.Active)
						txtConstraint1.Text = constr.ParamValue[0].ToString();
					else
						txtConstraint1.Text = "";
					lblConstraint1.Text = constr.ParamName[0];
					lblConstType1.Text = constr.ParamTypeString[0];

					// make them all visible
					lblConstraint1.Visible = true;
					lblConstType1.Visible = true;
					txtConstraint1.Visible = true;
					cbSkyCondition.Visible = false;
				}

				// The second row is shown only for constraints with more than one parameter.
				// Otherwise all its controls are hidden.
				if (constr.ParamName.Length > 1)
					if (constr.ParamTypeString[0] == "True/False")
				{
					lblConstraint2.Visible = false;
					lblConstType2.Visible = false;
					txtConstraint2.Visible = false;
				}
					else
				{
					// set the text fields
					if(constr.Active)
						txtConstraint2.Text = constr.ParamValue[1].ToString();
					else
						txtConstraint2.Text = "";
					lblConstraint2.Text = constr.ParamName[1];
					lblConstType2.Text = constr.ParamTypeString[1];  

					// make them all visible
					lblConstraint2.Visible = true;
					lblConstType2.Visible = true;
					txtConstraint2.Visible = true;
				}
				else
				{
					lblConstraint2.Visible = false;
					lblConstType2.Visible = false;
					txtConstraint2.Visible = false;
				}
			}
			else
			{
				// Unchecking a constraint hides every input control, including the sky combobox.
				lblConstraint1.Visible = lblConstraint2.Visible = false;
				lblConstType1.Visible = lblConstType2.Visible     = false;
				txtConstraint1.Visible = txtConstraint2.Visible = false;
				cbSkyCondition.Visible = false;
			}
		}

		// Manages target type in Observation control
		private void TargetType_CheckedChanged(object sender, System.EventArgs e)
		{
			// Needs tvDB.SelectedNode to carry an Observation in its Tag. Each branch clears the
			// target fields not used by the chosen type: planet clears Elements, elements clears
			// Planet, and RA/Dec clears both and turns off orbital tracking.
			if (rbPlanet.Checked)
			{
				lblRA.Visible       = txtRA.Visible = false;
				lblDec.Visible      = txtDec.Visible = false;
				var obs = (Observation) tvDB.SelectedNode.Tag;
				obs.Elements        = "";
                btnObsEditEph.Visible = false;
				txtPlanet.Visible = true;
				chkOrbitalTracking.Visible = true;
			}
			else if (rbElements.Checked)
			{
				lblRA.Visible       = txtRA.Visible = false;
				lblDec.Visible      = txtDec.Visible = false;
				txtPlanet.Visible = false;
                btnObsEditEph.Visible = true;
				var obs = (Observation) tvDB.SelectedNode.Tag;
				obs.Planet          = "";
				chkOrbitalTracking.Visible = true;
			}
			else
			{
				lblRA.Visible       = txtRA.Visible = true;
				lblDec.Visible      = txtDec.Visible = true;
				var obs = (Observation) tvDB.SelectedNode.Tag;
				obs.Elements        = "";
				txtElements.Visible = false;
                btnObsEditEph.Visible = false;
				obs.Planet          = "";
				txtPlanet.Visible = false;
				chkOrbitalTracking.Checked = false;
				chkOrbitalTracking.Visible = false;
			}
		}

        /// <summary>
        /// Opens the elements dialog filled with the observation's current Elements string. Cancel
        /// disposes the dialog and leaves the observation untouched. OK writes the string back,
        /// marks the tab as being edited, and refreshes the UI.
        /// </summary>
        private void btnObsEditEph_Click(object sender, EventArgs e)
        {
            Observation obs = (Observation)tvDB.SelectedNode.Tag;
            ElementsForm frm = new ElementsForm();

            frm.DBString = obs.Elements;

            if (frm.ShowDialog(this) == DialogResult.Cancel)
            {
                frm.Dispose();
                return;
            }

            obs.Elements = frm.DBString;
            frm.Dispose();
            CurrentTabEditing = true;

            UpdateUI();
        }
		#endregion

		#region ImageSet Tab

        private void hypBrowse_Click(object sender, System.EventArgs e)
        {
			// set folder dialog
            fldBrowse.Description = "Select the folder into which you want the images from this ImageSet stored.";
            fldBrowse.ShowNewFolderButton = true;
            fldBrowse.RootFolder = Environment.SpecialFolder.Desktop;
            // The dialog opens at the last folder chosen, which is kept in m_LastFolder.
            fldBrowse.SelectedPath = m_LastFolder;

			// show it
            DialogResult result = fldBrowse.ShowDialog();

			// get the selected folder path
            if(result == DialogResult.OK)
            {
                // Focus moves to txtImageDir before its text changes, so that textbox's validation
                // runs when focus later leaves it.
                txtImageDir.Focus();

                txtImageDir.Text = fldBrowse.SelectedPath;

                // remember the last folder
                m_LastFolder = fldBrowse.SelectedPath;
                // The chosen folder is also written to the profile under "browser"/"last folder"
                // so it can be used as the starting folder next time.
                m_Profile.SetValue("browser", "last folder", m_LastFolder);
            }
        }
		#endregion

		#region Utility Methods

		/// <summary>
		/// Handles mouse-downs on an observer tab. The previous observer is refreshed if it is
		/// still being edited. A left click binds the observer's fields and shows that page. A
		/// right click opens the observer menu only on the tab that is already selected.
		/// m_LoadingPage is true until either button path has reset it.
		/// </summary>
		private void gpUserPanel_TabPageMouseDown(object sender, MouseEventArgs e)
		{
			m_LoadingPage = true;
			TabPage oldPage = gpUserPanel.SelectedTab;
			var newPage = (TabPage) sender;
			newPage.Select();

			// refresh the old page if the object is still being edited when user moves to another user
			if (oldPage.Tag != null)
			{
				User user = (User) oldPage.Tag;

				if (user.Editing)
					user.Refresh();
			}

			if (e.Button == MouseButtons.Left)
			{
				if (newPage.Tag != null)
				{	
					// Bindings are cleared before each Add, because adding a second binding to the
					// same Text property throws ArgumentException.
					txtOrganization.DataBindings.Clear();
					txtOrganization.DataBindings.Add("Text", (User) newPage.Tag, "Organization");
					txtEmail.DataBindings.Clear();
					txtEmail.DataBindings.Add("Text", (User) newPage.Tag, "Email");
					CheckAfterBinding(MainForm_ValidateString255, txtOrganization, txtEmail);

					blockerBar1.Title = "Observer: " + ((User) newPage.Tag).Name;
					tabBrowse.SelectedIndex = 5;
					m_SelectedNode = tvDB.SelectedNode = null;
				}
				else
				{
                    // A tab without an observer goes back to the root page and has no context
                    // menus.
                    tabBrowse.SelectedIndex = (int)NodeType.Root;
					blockerBar1.Title = "ACP Scheduler";
					tvDB.ContextMenu = null;
					gpUserPanel.ContextMenu = null;
				}

				m_LoadingPage = false;
				return;
			}
			
			m_LoadingPage = false;
			if (e.Button != MouseButtons.Right) return;
			
			// check first to see if they've selected a tab other than the right clicked one
			if (newPage.Index != gpUserPanel.SelectedIndex)
			{
				// A right click on an unselected tab with no observer does nothing.
				if (newPage.Tag == null) return;

				// tell them to select the tab for the observer
				ShowBalloon(gpUserPanel, "You need to select " +
					((User) newPage.Tag).Name + 
					" before you can rename, delete, or add new projects. Left-click the " +
					((User) newPage.Tag).Name + 
					" tab to select and view the Project tree. Then you can right click again and see the menu.",
					"Modifying Users and Projects", SystemIcons.Information);
				gpUserPanel.ContextMenu = null;
				
				return;
			}

			// display context menu referencing this tab

            gpUserPanel.ContextMenu = mnuUser;   

            // The observer menu entries act on an observer, so they are enabled only when the tab
            // carries a User in its Tag.
            if (newPage.Tag == null)
            {
                mnuAddNewProject.Enabled = false;
                mnuImportProject.Enabled = false;
                mnuRenameUser.Enabled = false;
                mnuDeleteUser.Enabled = false;
                mnuExportUserProjects.Enabled = false;
            }
            else
            {
                mnuAddNewProject.Enabled = true;
                mnuImportProject.Enabled = true;
                mnuRenameUser.Enabled = true;
                mnuDeleteUser.Enabled = true;
                mnuExportUserProjects.Enabled = true;
            }
		}
		#endregion
	}
}
