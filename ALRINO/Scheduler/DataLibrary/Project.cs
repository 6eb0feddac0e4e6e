/*
 * Wraps one Project database row. The constructor copies a reader row into private fields, the
 * properties read and edit those fields in memory, and Update writes them back and raises a
 * modification change event through the Database object. Plans and User run stored procedures
 * every time they are read, and Refresh reloads the row, discarding unsaved edits. ExportXml
 * writes the project and its plans as a Project element, and ImportXml reads that layout back and
 * saves it with Update. Every query adds parameters to the one command and clears them afterwards,
 * so calls on one Project must not overlap.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using System.Collections;

namespace ALRINO.Scheduler
{
	/////////////////////////////////////////////////////////////////////
	/// <summary>Project wrapper class</summary>
	public class Project
	{
		/////////////////////////////////////////////////////////////////////
		#region Constructor and Destructor

		/////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>
		/// <param name="D">Open data reader positioned at a valid row</param>
		/// <param name="DB">Main database wrapper object</param>
		public Project(OleDbDataReader D, Database DB)
		{
			m_DB = DB;
			// Keeps the Database wrapper for its Safe* helpers and change events, and takes its
			// command object, which every query in this class reconfigures before use.
			m_CMD = m_DB.Command;
			_load(D);
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Destructor</summary>
		~Project()
		{
			m_CMD = null;
			m_DB = null;
		}

		//--------------------------------------------------------------------
		/// <summary>Load data objects</summary>
		/// <param name="D">Open data reader positioned at a valid row</param>
		public void _load(OleDbDataReader D)
		{
			// Columns are read by position, so the query that produced D must return ID, UserID,
			// Name, Description, ContactName, ContactEmail, ContactOrganization, Observers,
			// ExternalID and Disabled in this order. A NULL in any column makes the typed Get call
			// throw.
			m_ID					= D.GetInt32(0);
			m_UserID				= D.GetInt32(1);
			m_Name					= D.GetString(2);
			m_Description			= D.GetString(3);
			m_ContactName			= D.GetString(4);
			m_ContactEmail			= D.GetString(5);
			m_ContactOrganization	= D.GetString(6);
			m_Observers				= D.GetString(7);
			m_ExternalID			= D.GetString(8);
			m_Disabled				= D.GetBoolean(9);
			// Freshly loaded values match the database, so the edit flag is cleared, and Refresh
			// relies on this as well.
			m_Editing				= false;
		}

		#endregion

		/////////////////////////////////////////////////////////////////////
		#region Internal Database and Command objects

		private Database     m_DB;
		/// <summary>
		/// Each method sets CommandType, CommandText and parameters before running this command and
		/// clears the parameters afterwards.
		/// </summary>
		private OleDbCommand m_CMD;

		/////////////////////////////////////////////////////////////////////
		#endregion

		/////////////////////////////////////////////////////////////////////
		#region Member Fields

		private int m_ID;
		private int m_UserID;
		private string m_Name;
		private string m_Description;
		private string m_ContactName;
		private string m_ContactEmail;
		private string m_ContactOrganization;
		private string m_Observers;
		private string m_ExternalID;
		private bool m_Disabled;
		/// <summary>
		/// Set by callers through Editing. Within this class it is cleared only by _load and
		/// Update.
		/// </summary>
		private bool m_Editing;

		/////////////////////////////////////////////////////////////////////
		#endregion

		/////////////////////////////////////////////////////////////////////
		#region Data Items

		/////////////////////////////////////////////////////////////////////
		/// <summary>Project ID</summary>
		public int ID
		{
			// ID is read-only. It selects the row in Update, Refresh and the Plans query.
			get { return m_ID; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>User ID</summary>
		public int UserID
		{
			get { return m_UserID; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Name</summary>
		public string Name
		{
			get { return m_Name; }
			// Setters change only the in-memory value, and nothing reaches the database until
			// Update.
			set { m_Name = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Description</summary>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Contact name</summary>
		public string ContactName
		{
			get { return m_ContactName; }
			set { m_ContactName = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Contact email address</summary>
		public string ContactEmail
		{
			get { return m_ContactEmail; }
			set { m_ContactEmail = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Contact organization</summary>
		public string ContactOrganization
		{
			get { return m_ContactOrganization; }
			set { m_ContactOrganization = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Observers</summary>
		public string Observers
		{
			get { return m_Observers; }
			set { m_Observers = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>External ID</summary>
		public string ExternalID
		{
			get { return m_ExternalID; }
			set { m_ExternalID = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Disable Project</summary>
		public bool Disabled
		{
			get { return m_Disabled; }
			set { m_Disabled = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Editing</summary>
		public bool Editing
		{
			get { return m_Editing; }
			set	{ m_Editing = value; }
		}

		/////////////////////////////////////////////////////////////////////
		#endregion

		/////////////////////////////////////////////////////////////////////
		#region Project Queries

		/////////////////////////////////////////////////////////////////////
		/// <summary>Plans</summary>
		public ArrayList Plans
		{
			get 
			{
				// Runs on every read of Plans with no caching, so each access is a database round
				// trip and returns a new list.
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectPlansByProjectID";
				m_CMD.Parameters.Add("ProjID", OleDbType.Integer).Value = m_ID;
				ArrayList Result = m_DB.SafeReadListPlan(m_CMD);
				// Clearing the parameter and restoring Text leaves the command ready for the next
				// query. Without the Clear, the next query would also send this ProjID parameter.
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return Result;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>User of this project</summary>
		public User User
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectUserByID";
				m_CMD.Parameters.Add("UserID", OleDbType.Integer).Value = m_UserID;
				OleDbDataReader D = m_DB.SafeReadOneRow(m_CMD);
				// A new User is built from the row on each read. The reader is closed only after
				// the User constructor has consumed it.
				User Result = new User(D, m_DB);
				D.Close();
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return Result;
			}
		}

		/////////////////////////////////////////////////////////////////////
		#endregion

		/////////////////////////////////////////////////////////////////////
		/// <summary>Update remote object</summary>
		public void Update()
		{
			m_CMD.CommandType = CommandType.Text;
			// The ? placeholders are positional in OleDb, so the seven Add calls below must stay
			// in this order, and parameter names are not used for matching. Disabled and ID go
			// into the text directly, Disabled in its ToString form, for example ", Disabled =
			// False WHERE ID=7;".
			m_CMD.CommandText = "UPDATE Project SET Name = ?"
				+ ", Description = ?"
				+ ", ContactName = ?"
				+ ", ContactEmail = ?"
				+ ", ContactOrganization = ?"
				+ ", Observers = ?"
				+ ", ExternalID = ?"
				+ ", Disabled = " + m_Disabled
				+ " WHERE ID=" + m_ID + ";";
			// Null fields are sent as empty strings, while the local field itself stays null.
			m_CMD.Parameters.Add("Name", OleDbType.VarWChar).Value = m_Name ?? "";
			m_CMD.Parameters.Add("Description", OleDbType.VarWChar).Value = m_Description ?? "";
			m_CMD.Parameters.Add("ContactName", OleDbType.VarWChar).Value = m_ContactName ?? "";
			m_CMD.Parameters.Add("ContactEmail", OleDbType.VarWChar).Value = m_ContactEmail ?? "";
			m_CMD.Parameters.Add("ContactOrganization", OleDbType.VarWChar).Value = m_ContactOrganization ?? "";
			m_CMD.Parameters.Add("Observers", OleDbType.VarWChar).Value = m_Observers ?? "";
			m_CMD.Parameters.Add("ExternalID", OleDbType.VarWChar).Value = m_ExternalID ?? "";
			m_DB.SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			// The flag is cleared and the change event carrying ID is raised only after the
			// statement call returns.
			m_Editing = false;
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Project, Database.ChangeTypeValue.Modification, ID));
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Refresh Project data from database</summary>
		/// <remarks>Used after remote editing</remarks>
		public void Refresh()
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectProjectByID";
			m_CMD.Parameters.Add("ProjectID", OleDbType.Integer).Value = m_ID;
			OleDbDataReader D = m_DB.SafeReadOneRow(m_CMD);
			// Overwrites every field, including unsaved local edits, and clears Editing.
			_load(D);
			D.Close();
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
		}

		#region Export and Import

		/////////////////////////////////////////////////////////////////////
		/// <summary>Write XML representation to stream</summary>
		/// <param name="X"></param>
		public void ExportXml(XmlTextWriter X)
		{
			// Start <Project> element
			X.WriteStartElement("Project");

			// Mandatory Name and Description
			X.WriteElementString("Name", m_Name);
			// Name, Disabled and the plans are always written. Fields that are exactly empty are
			// skipped, so importing this output leaves those fields unchanged on the target
			// project.
			if (m_Description != "")
			{
				X.WriteElementString("Description", m_Description);
			}

			// Optional Contact Name and .Email
			if (m_ContactName != "")
			{
				X.WriteElementString("ContactName", m_ContactName);
			}
			if (m_ContactEmail != "")
			{
				X.WriteElementString("ContactEmail", m_ContactEmail);
			}

			// Optional Contact Organization
			if (m_ContactOrganization != "")
			{
				X.WriteElementString("ContactOrganization", m_ContactOrganization);
			}

			// Optional list of observers
			if (m_Observers != "")
			{
				X.WriteElementString("Observers", m_Observers);
			}

			// Optional External ID
			if (m_ExternalID != "")
			{
				X.WriteElementString("ExternalID", m_ExternalID);
			}

			// Mandatory Disabled flag
			X.WriteElementString("Disabled", m_Disabled.ToString());

			// For each plan in the project, write XML rep.
			foreach (Plan P in Plans)
			{
				// Plans is evaluated once by foreach. Each Plan writes its own nested element
				// inside Project, after the scalar fields.
				P.ExportXml(X);
			}

			// End of Project element
			X.WriteEndElement();
		}
		
		/////////////////////////////////////////////////////////////////////
		/// <summary>Read data into local parameters from XML stream</summary>
		/// <param name="X"></param>
		public void ImportXml(XmlTextReader X)
		{
			// The reader is expected on the Project start tag, and the loop below reads forward to
			// the matching end tag. Each Plan element gets a plan from AddNewPlan(m_ID), which
			// then reads its own content.
			if (X.NodeType != XmlNodeType.Element && X.Name != "Project")
				{ throw new Exception("Import sync error - Node not <Project>"); }

			// Read data until we reach end of element
			while (X.Read())
			{
				// Check if we've reached end of element
				if (X.NodeType == XmlNodeType.EndElement && X.Name == "Project")
					{ break; }
				else if (X.Name == "Plan")
				{
					// Start of Plan, make a new one;
					Plan P = m_DB.AddNewPlan(m_ID);
					// Read the rest of the plan
					P.ImportXml(X);
				}
				else
				{
					// Save the name
					string name = X.Name;
					// An empty element such as <Name/> has no body and no end tag
					string val = "";
					// For <Name>Survey</Name>, the first Read lands on the text node, giving val =
					// Survey, and the second lands on </Name>. The loop's next Read then moves to
					// the following node. A Read that returns false ends the loop, and Update
					// below still runs.
					if (!X.IsEmptyElement)
					{
						// Read to the body
						if (!X.Read())
							{ break; }
						// Save the value
						val = X.Value;
						// Read to the end tag
						if (!X.Read())
							{ break; }
					}

					// Set member values
					// Add cases here for each portion of Project that will be imported
					switch(name)
					{
						// Names are matched case-sensitively, and unknown elements are read but
						// ignored.
						case "Name":
							m_Name = val;
							break;
						case "Description":
							m_Description = val;
							break;
						case "ContactName":
							m_ContactName = val;
							break;
						case "ContactEmail":
							m_ContactEmail = val;
							break;
						case "ContactOrganization":
							m_ContactOrganization = val;
							break;
						case "Observers":
							m_Observers = val;
							break;
						case "ExternalID":
							m_ExternalID = val;
							break;
						case "Disabled":
							// bool.Parse accepts True or False in any letter case, as ExportXml
							// writes them. It throws FormatException on anything else, including
							// an empty <Disabled/>.
							m_Disabled = bool.Parse(val);
							break;
						default:
							// Unknown - do nothing
							break;
					}
				}
			}
			// Save to database
			Update();
		}

		/////////////////////////////////////////////////////////////////////
		#endregion
	}
}
