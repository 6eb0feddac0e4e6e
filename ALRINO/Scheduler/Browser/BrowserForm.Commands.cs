/*
 * Implements the scheduler browser's menu commands and save buttons, working on the tree node held
 * in m_SelectedNode and the database object m_DB. Add, delete, resubmit, disable and folder
 * commands find out the node's kind with GetNodeType, change the matching Project, Plan,
 * Observation or ImageSet record, then fix the tree's labels and icons to match. Export and import
 * move one subtree through an XML file whose SchedulerData root carries the database version.
 * During export and import the refresh timer is paused and the cursor shows busy. Save buttons
 * write the form's edits back. The date-picker handlers keep two checkboxes in step and mark the
 * tab as edited.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using ALRINO.Profile;
using Umbrae.Windows.Forms;

namespace ALRINO.Scheduler
{
	public partial class BrowserForm : System.Windows.Forms.Form
	{
		#region auxiliary methods

		/// <summary>
		/// Adds one child record one level below the selected node: a Plan under a Project, an
		/// Observation under a Plan, or an ImageSet under an Observation. It then selects the new
		/// node and opens its label for editing so it can be renamed at once.
		/// </summary>
		private void mnuAddNew_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			m_SelectedNode.Expand();


			NodeType type = GetNodeType( m_SelectedNode );
			TreeNode node = null;
			tvDB.BeginUpdate();

			switch( type )
			{
				case NodeType.Project:
				{
					Plan pl = m_DB.AddNewPlan( ((Project)m_SelectedNode.Tag).ID );
					node = m_SelectedNode.Nodes.Add( pl.Name );
					node.Tag = pl;
					SetPlanIcon( node );

					break;
				}
				case NodeType.Plan:
				{
					Observation ob = m_DB.AddNewObservation( ((Plan)m_SelectedNode.Tag).ID );
					node = m_SelectedNode.Nodes.Add( ob.Name );
					node.Tag = ob;
					SetObservationIcon( node );

					break;
				}
				case NodeType.Observation:
				{
					// The new ImageSet copies its settings from the sibling just above it, if
					// there is one, so a run of similar sets needs no retyping. The first set
					// under an Observation keeps the defaults that AddNewImage gives it.
					Image im = m_DB.AddNewImage( ((Observation)m_SelectedNode.Tag).ID );
					node = m_SelectedNode.Nodes.Add( im.Name );
					node.Tag = im;
					SetImageIcon( node );

					TreeNode prev = node.PrevNode;
					if( prev != null )
					{
						Image lastim = (Image)prev.Tag;
						im.AutoStack  = lastim.AutoStack;
						im.Bias       = lastim.Bias;
						im.Binning    = lastim.Binning;
						im.Dark       = lastim.Dark;
						im.Directory  = lastim.Directory;
						im.Dither     = lastim.Dither;
						im.ExposureInterval = lastim.ExposureInterval;
						im.Filter     = lastim.Filter;
						im.Flat       = lastim.Flat;
						im.HotPix     = lastim.HotPix;
						im.RepeatCount= lastim.RepeatCount;
						im.Update( false );
					}

					break;
				}
				default:
					throw new Exception( "Internal error: Wrong node type" );
			}

			tvDB.EndUpdate();

			m_SelectedNode.Expand();

			// Fakes a left click just inside the new node's bounds so the usual mouse-down handler
			// selects it and loads its page. m_SelectedNode is then set to the new node directly.
			Rectangle bounds = node.Bounds;
			MouseEventArgs margs = new MouseEventArgs( MouseButtons.Left, 1, bounds.Left + 1, bounds.Top + 1, 0 );

			this.tvDB_MouseDown( sender, margs );
			m_SelectedNode = node;

			tvDB.Select();
			tvDB.BeginEdit();
		}

		/// <summary>
		/// Asks before deleting, with No as the default button, so pressing Enter keeps the record.
		/// Deleting a Project, Plan or Observation also deletes everything beneath it. The database
		/// record goes first, then the tree node is removed.
		/// </summary>
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			NodeType type = GetNodeType( m_SelectedNode );
			// Starts as No, so the Root node, which has no record, falls through to the early
			// return without touching the tree.
			DialogResult delete = DialogResult.No;

			switch( type )
			{
				case NodeType.Project:
					delete = MessageBox.Show( frmMain,
						"This will delete its Plans, Observations, and ImageSets as well as the Project." +
						"\r\nAre you sure?", "Delete Project", MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
					if( delete == DialogResult.Yes )
					{
						m_DB.DeleteProject( (Project)m_SelectedNode.Tag );
					}

					break;

				case NodeType.Plan:
					delete = MessageBox.Show( frmMain,
						"This will delete its Observations, and ImageSets as well as the Plan." +
						"\r\nAre you sure?", "Delete Plan", MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
					if( delete == DialogResult.Yes )
					{
						m_DB.DeletePlan( (Plan)m_SelectedNode.Tag );
					}

					break;

				case NodeType.Observation:
					delete = MessageBox.Show( frmMain,
						"This will delete its and ImageSets as well as the Observation." +
						"\r\nAre you sure?", "Delete Observation", MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
					if( delete == DialogResult.Yes )
					{
						m_DB.DeleteObservation( (Observation)m_SelectedNode.Tag );
					}

					break;

				case NodeType.ImageSet:
					delete = MessageBox.Show( frmMain,
						"Are you sure you want to delete this ImageSet?", "Delete ImageSet", MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
					if( delete == DialogResult.Yes )
					{
						m_DB.DeleteImage( (Image)m_SelectedNode.Tag );
					}

					break;

				case NodeType.Root:
					break;
			}

			if( delete == DialogResult.No )
			{
				return;
			}

			TreeDeleteSelectedNode();
		}

		/// <summary>
		/// Resubmits the selected node's Plans, leaving running ones alone. On a Project this
		/// re-enables the Project and resubmits each Plan under it. On a Plan it resubmits that
		/// Plan and also re-enables its parent Project, since a Plan under a disabled Project would
		/// otherwise stay idle.
		/// </summary>
		private void mnuResubmit_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			m_SelectedNode.Collapse();

			NodeType type = GetNodeType( m_SelectedNode );
			switch( type )
			{
				case NodeType.Project:
				{
					Project prj = (Project)m_SelectedNode.Tag;
					prj.Disabled = false;
					prj.Update();
					// Index 5 is the icon used for enabled Projects, and 6 for disabled ones;
					// mnuImportProject picks between them from Disabled.
					m_SelectedNode.ImageIndex = m_SelectedNode.SelectedImageIndex = 5;
					if( m_SelectedNode.Nodes.Count > 0 )
					{
						foreach( TreeNode node in m_SelectedNode.Nodes )
						{
							Plan pl = (Plan)node.Tag;
							if( pl.Status != Plan.StatusValue.Running )
							{
								pl.Resubmit();
								SetPlanIcon( node );
							}
						}
					}

					break;
				}

				case NodeType.Plan:
				{
					Plan pl = (Plan)m_SelectedNode.Tag;

					if( pl.Status != Plan.StatusValue.Running )
					{
						pl.Resubmit();
						SetPlanIcon( m_SelectedNode );
						Project prj = (Project)m_SelectedNode.Parent.Tag;
						prj.Disabled = false;
						prj.Update();
						m_SelectedNode.Parent.ImageIndex = m_SelectedNode.Parent.SelectedImageIndex = 5;
					}

					break;
				}

				default:
					// Other node kinds leave without a repaint, though the node has already been
					// collapsed.
					return;
			}

			Refresh();
		}

		/// <summary>
		/// Writes the selected record and its contents into a SchedulerData document. The record's
		/// own ExportXml supplies the body, between the root element written here and the end
		/// element written after it.
		/// </summary>
		private void mnuExport_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			NodeType type = GetNodeType( m_SelectedNode );
			if( ofnExport.ShowDialog() != DialogResult.OK )
			{
				return;
			}

			refreshTimer.Enabled = false;
			Cursor.Current = Cursors.WaitCursor;

			StreamWriter file = File.CreateText( ofnExport.FileName );

			XmlTextWriter xml = new XmlTextWriter( file );
			xml.Formatting = Formatting.Indented;
			xml.Indentation = 2;
			xml.WriteStartDocument();
			xml.WriteComment( " Do not hand edit or create these documents yourself! " );
			xml.WriteStartElement( "SchedulerData" );
			// The version is written with two decimals in the invariant culture, so 2.5 becomes
			// "2.50" whatever the machine's locale; the importers read it back the same way.
			xml.WriteAttributeString( "version", m_DB.Version.ToString( "0.00", System.Globalization.CultureInfo.InvariantCulture ) );

			switch( type )
			{
				case NodeType.Project:
				{
					((Project)m_SelectedNode.Tag).ExportXml( xml );
					break;
				}
				case NodeType.Plan:
				{
					((Plan)m_SelectedNode.Tag).ExportXml( xml );
					break;
				}
				case NodeType.Observation:
				{
					((Observation)m_SelectedNode.Tag).ExportXml( xml );
					break;
				}
				case NodeType.ImageSet:
				{
					((Image)m_SelectedNode.Tag).ExportXml( xml );
					break;
				}
				// Root has no ExportXml, so the writer is closed and the timer and cursor restored
				// before returning without the success message.
				default:
					xml.Close();
					Cursor.Current = Cursors.Default;
					refreshTimer.Enabled = true;
					return;
			}

			xml.WriteEndElement();
			xml.WriteEndDocument();
			xml.Close();

			Cursor.Current = Cursors.Default;
			refreshTimer.Enabled = true;

			MessageBox.Show( this, type + " export successful.", "Database Export", MessageBoxButtons.OK,
				MessageBoxIcon.Information );
		}

		/// <summary>
		/// Imports export data beneath the selected node; the node's kind fixes which element the
		/// file must hold. A Project takes Plan elements, a Plan takes Observation elements, and an
		/// Observation takes ImageSet elements. Each element becomes a new record created here and
		/// then filled by ImportXml.
		/// </summary>
		private void mnuImport_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			m_SelectedNode.Expand();

			NodeType type = GetNodeType( m_SelectedNode );
			if( ofnImport.ShowDialog() != DialogResult.OK )
			{
				return;
			}

			StreamReader file = File.OpenText( ofnImport.FileName );

			XmlTextReader xml = new XmlTextReader( file );
			xml.XmlResolver = null;
			xml.WhitespaceHandling = WhitespaceHandling.Significant;
			xml.Read();
			// Skips the declaration and comment to reach the SchedulerData root. A file without
			// that element is refused when the reader reaches its end.
			while( xml.NodeType != XmlNodeType.Element || xml.Name != "SchedulerData" )
			{
				if( !xml.Read() )
				{
					MessageBox.Show( "This file does not contain " + (type == NodeType.Project ? "Plan" : type == NodeType.Plan ? "Observation" : "ImageSet") + " export data.",
						"Database Import", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					xml.Close();
					return;
				}
			}

			// A missing or malformed version reads as 0, which no database accepts.
			float newver;
			float.TryParse( xml.GetAttribute( "version" ), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out newver );
			float thisver = m_DB.Version;

			// Accepts data only from the same whole version and not newer than this database. With
			// a database at 2.5, data from 2.3 loads, while 2.7 (newer) and 1.9 (another whole
			// version) are refused.
			if( Math.Floor( newver ) != Math.Floor( thisver ) || newver > thisver )
			{
				MessageBox.Show( this, "The import data is for incompatible database version (" + xml.GetAttribute( "version" ) + ")",
					"Database Import", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				xml.Close();
				return;
			}

			refreshTimer.Enabled = false;
			Cursor.Current = Cursors.WaitCursor;
			tvDB.BeginUpdate();

			TreeNode node = null;
			try
			{
				while( true )
				{
					// Each pass reads one node and turns it into one record, until the
					// SchedulerData end tag closes the loop.
					xml.Read();
					if( xml.NodeType == XmlNodeType.EndElement && xml.Name == "SchedulerData" )
					{
						break;
					}

					switch( type )
					{
						case NodeType.Project:
						{
							if( xml.Name != "Plan" )
							{
								MessageBox.Show( "This file does not contain Plan export data.", "Database Import",
									MessageBoxButtons.OK, MessageBoxIcon.Warning );
								// Returning here still runs the finally block; records already
								// imported from this file stay in the database and the tree.
								return;
							}

							Plan pl = m_DB.AddNewPlan( ((Project)m_SelectedNode.Tag).ID );
							node = m_SelectedNode.Nodes.Add( pl.Name );
							node.Tag = pl;
							// ImportXml fills the Plan from the file, so the label is set again
							// afterwards and the child Observation nodes are built from what the
							// import created.
							pl.ImportXml( xml );
							node.Text = pl.Name;
							SetPlanIcon( node );

							//import child nodes - aka Observations
							ArrayList obs = pl.Observations;
							foreach( Observation ob in obs )
							{
								TreeNode child = node.Nodes.Add( ob.Name );
								child.Tag = ob;
								SetObservationIcon( child );
							}

							break;
						}
						case NodeType.Plan:
						{
							if( xml.Name != "Observation" )
							{
								MessageBox.Show( "This file does not contain Observation export data.", "Database Import",
									MessageBoxButtons.OK, MessageBoxIcon.Warning );
								return;
							}

							Observation ob = m_DB.AddNewObservation( ((Plan)m_SelectedNode.Tag).ID );
							node = m_SelectedNode.Nodes.Add( ob.Name );
							node.Tag = ob;
							// AddNewObservation gives the new record its place in the Plan's
							// order; saving it and writing it back after ImportXml keeps that
							// place instead of the one stored in the file. Update(true) then saves
							// the result.
							short seq = ob.Sequence;
							ob.ImportXml( xml );
							ob.Sequence = seq;
							ob.Update( true );
							node.Text = ob.Name;
							SetObservationIcon( node );

							//import child nodes - aka Images
							ArrayList imgs = ob.Images;
							foreach( Image img in imgs )
							{
								TreeNode child = node.Nodes.Add( img.Name );
								child.Tag = img;
								SetImageIcon( child );
							}

							break;
						}
						case NodeType.Observation:
						{
							if( xml.Name != "ImageSet" )
							{
								MessageBox.Show( "This file does not contain ImageSet export data.", "Database Import",
									MessageBoxButtons.OK, MessageBoxIcon.Warning );
								return;
							}

							Image im = m_DB.AddNewImage( ((Observation)m_SelectedNode.Tag).ID );
							node = m_SelectedNode.Nodes.Add( im.Name );
							node.Tag = im;
							// Same as for Observations: the position AddNewImage assigned survives
							// the import.
							short seq = im.Sequence;
							im.ImportXml( xml );
							im.Sequence = seq;
							im.Update( true );
							node.Text = im.Name;
							SetImageIcon( node );

							break;
						}
						default:
							break;
					}
				}

			}
			finally
			{
				// The file is closed and the browser resumes on every way out, a failed import too
				xml.Close();
				refreshTimer.Enabled = true;
				Cursor.Current = Cursors.Default;
				tvDB.EndUpdate();
			}

			//open the parent folder and go to the last thing we imported, if the file held any
			if( node != null )
			{

				m_SelectedNode.Expand();

				Rectangle bounds = node.Bounds;
				MouseEventArgs margs = new MouseEventArgs( MouseButtons.Left, 1, bounds.Left + 1, bounds.Top + 1, 0 );

				this.tvDB_MouseDown( sender, margs );
				m_SelectedNode = node;

				tvDB.Select();

				MessageBox.Show( this, "Import successful.", "Database Import", MessageBoxButtons.OK,
					MessageBoxIcon.Information );
			}
		}

		/// <summary>
		/// Disables one Plan and refreshes its icon. Only a Plan node qualifies; any other
		/// selection does nothing.
		/// </summary>
		private void mnuDisablePlan_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			if( GetNodeType( m_SelectedNode ) != NodeType.Plan )
			{
				return;
			}

			m_SelectedNode.Collapse();

			Plan pl = (Plan)m_SelectedNode.Tag;

			pl.Disable();
			SetPlanIcon( m_SelectedNode );
			Refresh();
		}

		/// <summary>
		/// Deletes every Completed Plan under the selected Project. The index moves on only when a
		/// node is kept, because removing a node shifts the later ones down. For [Completed,
		/// Running, Completed]: index 0 is removed, Running moves to index 0 and is kept, i becomes
		/// 1, and the last Completed is removed there, leaving one node.
		/// </summary>
		private void mnuDelCompleted_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			if( GetNodeType( m_SelectedNode ) != NodeType.Project  )
			{
				return;
			}

			int i = 0;
			while( m_SelectedNode.Nodes.Count > i )
			{
				TreeNode node = m_SelectedNode.Nodes[i];
				Plan plan = (Plan)node.Tag;
				if( plan.Status == Plan.StatusValue.Completed )
				{
					m_DB.DeletePlan( plan );
					node.Remove();
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Marks the Project disabled and disables each Plan under it that is not running. Icons
		/// are refreshed for all Plans, running ones included. A Project with no Plans is left
		/// unchanged.
		/// </summary>
		private void mnuDisableProject_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			if( GetNodeType( m_SelectedNode ) != NodeType.Project )
			{
				return;
			}

			if( m_SelectedNode.Nodes.Count == 0 )
			{
				return;
			}

			m_SelectedNode.Collapse();

			Project prj = (Project)m_SelectedNode.Tag;

			prj.Disabled = true;
			prj.Update();

			foreach( TreeNode node in m_SelectedNode.Nodes )
			{
				Plan plan = (Plan)node.Tag;
				if( plan.Status != Plan.StatusValue.Running )
				{
					plan.Disable();
				}
				SetPlanIcon( node );
			}

			m_SelectedNode.ImageIndex = m_SelectedNode.SelectedImageIndex = 6;
			Refresh();
		}

		private void mnuImgRename_Click(object sender, System.EventArgs e)
		{
			mnuRename_Click( sender, e );
		}

		private void mnuImageDelete_Click(object sender, System.EventArgs e)
		{
			mnuDelete_Click( sender, e );
		}

		/// <summary>
		/// Creates a Project at the top level of the tree and selects it; it gets icon index 6.
		/// </summary>
		private void mnuAddNewProject_Click(object sender, System.EventArgs e)
		{
			tvDB.BeginUpdate();
			Project pr = m_DB.AddNewProject();
			TreeNode node = tvDB.Nodes.Add( pr.Name );
			node.Tag = pr;
			m_SelectedNode = tvDB.SelectedNode = node;
			node.ImageIndex = node.SelectedImageIndex = 6;
			tvDB.EndUpdate();
			tvDB.Select();
			Refresh();
		}

		/// <summary>
		/// Imports whole Projects at the tree's top level, with the same root search and version
		/// check as mnuImport_Click. Every element inside SchedulerData must be a Project.
		/// </summary>
		private void mnuImportProject_Click(object sender, System.EventArgs e)
		{
			if( ofnImport.ShowDialog() != DialogResult.OK )
			{
				return;
			}

			StreamReader file = File.OpenText( ofnImport.FileName );

			XmlTextReader xml = new XmlTextReader( file );
			xml.XmlResolver = null;
			xml.WhitespaceHandling = WhitespaceHandling.Significant;
			xml.Read();
			while( xml.NodeType != XmlNodeType.Element || xml.Name != "SchedulerData" )
			{
				if( !xml.Read() )
				{
					MessageBox.Show( "This file does not contain Project export data.", "Database Import",
						MessageBoxButtons.OK, MessageBoxIcon.Warning );
					xml.Close();
					return;
				}
			}

			// A missing or malformed version reads as 0, which no database accepts.
			float newver;
			float.TryParse( xml.GetAttribute( "version" ), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out newver );
			float thisver = m_DB.Version;

			if( Math.Floor( newver ) != Math.Floor( thisver ) || newver > thisver )
			{
				MessageBox.Show( this, "The import data is for incompatible database version (" + xml.GetAttribute( "version" ) + ")",
					"Database Import", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				xml.Close();
				return;
			}

			refreshTimer.Enabled = false;
			Cursor.Current = Cursors.WaitCursor;
			tvDB.BeginUpdate();

			try
			{
				while( true )
				{
					xml.Read();
					if( xml.NodeType == XmlNodeType.EndElement && xml.Name == "SchedulerData" )
					{
						break;
					}

					if( xml.Name != "Project" )
					{
						MessageBox.Show( "This file does not contain Project export data.", "Database Import",
							MessageBoxButtons.OK, MessageBoxIcon.Warning );
						// Projects already imported are kept.
						return;
					}

					Project pr = m_DB.AddNewProject();
					TreeNode node = tvDB.Nodes.Add( pr.Name );
					node.Tag = pr;
					pr.ImportXml( xml );
					node.Text = pr.Name;
					// The icon follows the imported Disabled flag: 6 when disabled, 5 otherwise.
					if (pr.Disabled)
					{
						node.ImageIndex = node.SelectedImageIndex = 6;
					}
					else
					{
						node.ImageIndex = node.SelectedImageIndex = 5;
					}

					//import child nodes - aka Plans
					ArrayList plans = pr.Plans;
					foreach( Plan pl in plans )
					{
						TreeNode child = node.Nodes.Add( pl.Name );
						child.Tag = pl;
						SetPlanIcon( child );
					}
				}

			}
			finally
			{
				// The file is closed and the browser resumes on every way out, a failed import too
				xml.Close();
				tvDB.EndUpdate();
				refreshTimer.Enabled = true;
				Cursor.Current = Cursors.Default;
			}

			MessageBox.Show( this, "Import successful.", "Database Import", MessageBoxButtons.OK, MessageBoxIcon.Information );
		}

		private void mnuRenameUser_Click(object sender, System.EventArgs e)
		{
			gpUserPanel.SelectedTab.BeginEdit();
		}

		/// <summary>
		/// When m_bSingleUser is set, a new observer is refused as soon as one user exists.
		/// Otherwise a User is built on m_DB and given its own tab, with the User as the tab's Tag.
		/// </summary>
		private void mnuAddNewUser_Click(object sender, System.EventArgs e)
		{
			// Check single user license
			if( m_bSingleUser )
			{
				ArrayList users = m_DB.Users();
				if( users.Count >= 1 )
				{
					MessageBox.Show( this, "Single-user license or trial period. Cannot add another observer.", "Add New Observer",
						MessageBoxButtons.OK, MessageBoxIcon.Warning );
					return;
				}
			}

			User us = new User( m_DB );
			TabPage page = new TabPage( us.Name );
			page.Tag = us;
			gpUserPanel.TabPages.Add( page );
		}

		/// <summary>
		/// Exports the current observer, as read from m_DB.CurrentUser, inside a SchedulerData root
		/// carrying the same version attribute as mnuExport_Click.
		/// </summary>
		private void mnuExportUserProjects_Click(object sender, System.EventArgs e)
		{
			if( ofnExport.ShowDialog() != DialogResult.OK )
			{
				return;
			}

			refreshTimer.Enabled = false;
			Cursor.Current = Cursors.WaitCursor;

			StreamWriter file = File.CreateText( ofnExport.FileName );

			XmlTextWriter xml = new XmlTextWriter( file );
			xml.Formatting = Formatting.Indented;
			xml.Indentation = 2;
			xml.WriteStartDocument();
			xml.WriteComment( " Do not hand edit or create these documents yourself! " );
			xml.WriteStartElement( "SchedulerData" );
			xml.WriteAttributeString( "version", m_DB.Version.ToString( "0.00", System.Globalization.CultureInfo.InvariantCulture ) );

			User user = new User( m_DB.CurrentUser, m_DB );
			user.ExportXml( xml );

			xml.WriteEndElement();
			xml.WriteEndDocument();
			xml.Close();

			refreshTimer.Enabled = true;
			Cursor.Current = Cursors.Default;

			MessageBox.Show( this, "Observer export successful.", "Database Export", MessageBoxButtons.OK,
				MessageBoxIcon.Information );
		}

		private void mnuDeleteUser_Click(object sender, System.EventArgs e)
		{
			DialogResult delete = MessageBox.Show( frmMain,
				"This will delete the Observer's Projects, Plans, Observations, and " +
				" Images as well as the Observer." +
				"\r\nAre you sure?", "Delete Observer", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );

			if( delete == DialogResult.Yes )
			{
				TabPage page = gpUserPanel.SelectedTab;
				// The first tab is selected before the chosen page is removed, so the panel is not
				// left on a page that no longer exists.
				gpUserPanel.SelectedIndex = 0;
				User user = (User)page.Tag;
				m_DB.DeleteUser( user );
				gpUserPanel.TabPages.Remove( page );

				// The tree is emptied and both context menus removed, so no node or observer
				// commands act on the deleted observer's data.
				tvDB.Nodes.Clear();
				// The cast means the browse tabs follow the order of NodeType; the Root tab is
				// shown.
				tabBrowse.SelectedIndex = (int)NodeType.Root;
				blockerBar1.Title = "ACP Scheduler";
				tvDB.ContextMenu = null;
				gpUserPanel.ContextMenu = null;
			}
		}

		/// <summary>
		/// Asks for a folder in two steps and returns "-" when either dialog is cancelled, so
		/// callers can tell "keep as is" apart from a real choice. A No from the first dialog
		/// returns an empty string, which callers store as the folder. A path picked in the second
		/// dialog is remembered in m_LastFolder and the profile, so it is offered first next time.
		/// </summary>
		private string getFolder(string nodeType) 
		{
			FolderDialog fldg = new FolderDialog();
			DialogResult fldgres = fldg.ShowDialog(this);
			if(fldgres == DialogResult.Cancel) 
				return "-"; //it's a special folder for checks outside of this function
			else if(fldgres == DialogResult.No) 
				return "";			

			// Set folder browser options
			fldBrowse.Description = "Select the folder for all ImageSets belonging to this " + nodeType + ".";
			fldBrowse.ShowNewFolderButton = true;
			fldBrowse.RootFolder = Environment.SpecialFolder.Desktop;
			fldBrowse.SelectedPath = m_LastFolder;

			DialogResult dr = fldBrowse.ShowDialog( this );
			if( dr != DialogResult.OK )
			{
				return "-";
			}

			m_LastFolder = fldBrowse.SelectedPath;
			m_Profile.SetValue( "browser", "last folder", m_LastFolder );
			return m_LastFolder;
		}

		/// <summary>
		/// Sets the folder for a Project's ImageSets through SetFoldersForObject; "-" from
		/// getFolder leaves everything as it was.
		/// </summary>
		private void mnuProjectFolder_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
			{
				return;
			}

			if( GetNodeType( m_SelectedNode ) != NodeType.Project )
			{
				return;
			}

			int id = ((Project)m_SelectedNode.Tag).ID;
			string folder = getFolder("Project");
			if(folder == "-") return;

			m_SelectedNode.Collapse();
			m_DB.SetFoldersForObject(id, "Project", folder);
		}

		private void mnuPlanFolder_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
				return;

			if( GetNodeType( m_SelectedNode ) != NodeType.Plan )
				return;
			
			int id = ((Plan)m_SelectedNode.Tag).ID;
			string folder = getFolder("Plan");
			if(folder == "-") return;

			m_SelectedNode.Collapse();
			m_DB.SetFoldersForObject(id, "Plan", folder);
		}

		/// <summary>
		/// Unlike the Project and Plan versions, the node is not collapsed. Each child ImageSet is
		/// refreshed instead, so the folder just stored shows up in the sets already loaded.
		/// </summary>
		private void mnuObservationFolder_Click(object sender, System.EventArgs e)
		{
			if( m_SelectedNode == null )
				return;

			if( GetNodeType( m_SelectedNode ) != NodeType.Observation )
				return;

			int id = ((Observation)m_SelectedNode.Tag).ID;
			string folder = getFolder("Observation");
			if(folder == "-") return;

			m_DB.SetFoldersForObject(id, "Observation", folder);

			foreach( TreeNode im in m_SelectedNode.Nodes )
			{
				Image image = (Image)im.Tag;
				image.Refresh();
			}
		}

		#endregion //auxiliary methods

		#region tab form actions

		private void btnSaveProject_Click(object sender, System.EventArgs e)
		{
			((Project)m_SelectedNode.Tag).Update();
			ShowBalloon( btnSaveProject, "Project record updated.", "Schedule Database", SystemIcons.Information );
			UpdateUI();
			tvDB.Select();
		}

		private void btnSavePlan_Click(object sender, System.EventArgs e)
		{
			Plan pl = (Plan)m_SelectedNode.Tag;
			// A Plan whose earliest start is not valid cannot run at a set time, so RunAtTime is
			// cleared before saving.
			if( !pl.EarliestValid )
			{
				pl.RunAtTime = false;
			}
			pl.Update( false );
			ShowBalloon( btnSavePlan, "Plan record updated.", "Schedule Database", SystemIcons.Information );
			UpdateUI();
			tvDB.Select();
		}

		/// <summary>
		/// Before saving, checks the value of the constraint selected in the list. A checked
		/// constraint gets its parameters from the inputs: True/False parameters become true, Sky
		/// takes the combo box value, and other types are converted from text to ParamType. An
		/// unchecked one has its values set to null.
		/// </summary>
		private void btnSaveObs_Click(object sender, System.EventArgs e)
		{
			int index = clbConstraints.SelectedIndex;

			// Validate user input
			if( index != -1 )
			{
				Constraint cn = (Constraint)clbConstraints.Items[index];
				if( clbConstraints.GetItemChecked( index ) )
				{
					switch( cn.ParamTypeString[0] )
					{
						case "True/False":
							cn.ParamValue[0] = true;
							break;

						case "Sky":
							cn.ParamValue[0] = cbSkyCondition.SelectedValue;
							break;

						default:
							// A conversion that fails, such as "abc" for a numeric parameter,
							// shows a balloon naming the expected type. The list goes back to the
							// last selected constraint and the method returns before anything is
							// saved.
							try
							{
								cn.ParamValue[0] = Convert.ChangeType( txtConstraint1.Text, cn.ParamType[0] );
							}
							catch
							{
								ShowBalloon( txtConstraint1,
									"The value must be " + cn.ParamTypeString[0] + ".", "Input Error",
									SystemIcons.Warning );
								clbConstraints.SelectedIndex = m_LastSelConst;
								frmMain.BringToFront();
								return;
							}
							break;
					}

					if( cn.ParamName.Length > 1 )
					{
						switch( cn.ParamTypeString[0] )
						{
							case "True/False":
								cn.ParamValue[1] = true;
								break;

							default:
								try
								{
									cn.ParamValue[1] = Convert.ChangeType( txtConstraint2.Text, cn.ParamType[1] );
								}
								catch
								{
									ShowBalloon( txtConstraint2,
										"The value must be " + cn.ParamTypeString[1] + ".", "Input Error",
										SystemIcons.Warning );
									clbConstraints.SelectedIndex = m_LastSelConst;
									frmMain.BringToFront();
									return;
								}
								break;
						}
					}
				}
				else
				{
					cn.ParamValue[0] = null;
					if( cn.ParamName.Length > 1 )
					{
						cn.ParamValue[1] = null;
					}

				}
			}
			
			SetObservationLabel( m_SelectedNode );
			((Observation)m_SelectedNode.Tag).Update( false );
			ShowBalloon( btnSaveObs, "Observation record updated.", "Schedule Database", SystemIcons.Information );
			UpdateUI();
			tvDB.Select();
		}

		private void btnSaveImage_Click(object sender, System.EventArgs e)
		{
			SetImageLabel( m_SelectedNode );
			((Image)m_SelectedNode.Tag).Update( false );
			ShowBalloon( btnSaveImage, "ImageSet record updated.", "Schedule Database", SystemIcons.Information );
			UpdateUI();
			tvDB.Select();
		}

		private void btnSaveUser_Click(object sender, System.EventArgs e)
		{
			((User)gpUserPanel.SelectedTab.Tag).Update();
			ShowBalloon( btnSaveUser, "Observer record updated.", "Schedule Database", SystemIcons.Information );
			UpdateUI();
		}

		#endregion //tab form actions

		#region browser form events

		/// <summary>
		/// Field edits made while m_LoadingPage is set are ignored, so filling a page from its
		/// record does not mark the tab as edited.
		/// </summary>
		private void MainForm_FieldChanged(object sender, EventArgs e)
		{
			if( m_LoadingPage )
			{
				return;
			}
			CurrentTabEditing = true;
			UpdateUI();
		}

		/// <summary>
		/// Copies this checkbox state to its twin. m_DtpCheckboxLock stops the twin's
		/// CheckedChanged handler from copying it back, so each user click propagates once and then
		/// reports the edit.
		/// </summary>
		private void dtpNotBefore_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_LoadingPage || m_DtpCheckboxLock )
			{
				return;
			}

			m_DtpCheckboxLock = true;
			dtpNotBefore2.Checked = dtpNotBefore.Checked;
			m_DtpCheckboxLock = false;

			MainForm_FieldChanged( sender, e );
		}

		private void dtpNotBefore2_CheckedChanged(object sender, System.EventArgs e)
		{
			if( m_LoadingPage || m_DtpCheckboxLock )
			{
				return;
			}

			m_DtpCheckboxLock = true;
			dtpNotBefore.Checked = dtpNotBefore2.Checked;
			m_DtpCheckboxLock = false;

			MainForm_FieldChanged( sender, e );
		}

		#endregion //browser form events

	}
}
