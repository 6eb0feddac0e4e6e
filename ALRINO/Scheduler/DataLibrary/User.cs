using System;
using System.Collections;
using System.Xml;
using System.Data;
using System.Data.OleDb;

namespace ALRINO.Scheduler
{
	/// <summary>
	/// A user of the ALRINO Scheduler.
	/// </summary>
	public class User
	{
		#region Private Variables

		private Database m_DB;
		private OleDbCommand m_CMD;
		private int m_ID;
		private string m_Name;
		private string m_Organization;
		private string m_Email;
		private bool m_Editing;
		
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor for creating a new user.
		/// </summary>
		/// <param name="DB">The database this user belongs to.</param>
		public User(Database DB)
		{
			m_DB = DB;
			m_CMD = m_DB.Command;
			m_CMD.CommandType = System.Data.CommandType.Text ;
			m_CMD.CommandText = "INSERT INTO User_ (Name) VALUES (\"New Observer\");";
			m_DB.SafeExecuteNonQuery(m_CMD);
			// The insert names only the Name column, so the ID and the other fields are read back
			// from the new row.
			OleDbDataReader D = m_DB.GetNewRow("User_");
			_load(D);
			D.Close();
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.User,Database.ChangeTypeValue.Addition,this.ID));
		}
		/// <summary>
		/// Constructor for loading an existing user from the DB.
		/// </summary>
		/// <param name="UserID">The id for the user to load.</param>
		/// <param name="DB">The database this user belongs to.</param>
		public User(int UserID, Database DB)
		{
			m_DB = DB;
			m_CMD = m_DB.Command;
			m_ID = UserID;
			this.Refresh();
		}
		/// <summary>
		/// Constructor for use when preloaded from SQL query.
		/// </summary>
		/// <param name="D">The dataReader to set from.</param>
		/// <param name="DB">The database this user belongs to.</param>
		public User(OleDbDataReader D, Database DB)
		{
			m_DB = DB;
			m_CMD = m_DB.Command;
			_load(D);
		}
		/// <summary>
		/// Constructor initializing a user object by name.
		/// </summary>
		/// <param name="Name">The name of the user.</param>
		/// <param name="DB">The database this user belongs to.</param>
		public User(string Name,Database DB)
		{
			// The name is trimmed before both the lookup and the insert, so " Smith " finds or
			// creates the same user as "Smith".
			Name = Name.Trim();
			// Need to set variables here, readers cause an overlapping set problem.
			m_DB = DB;
			m_CMD = m_DB.Command;
			
			OleDbDataReader D = null;
			bool Done = false;
			try 
			{
				m_CMD.CommandType = System.Data.CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectUserByName";
				m_CMD.Parameters.Add("UserName",OleDbType.BSTR).Value = Name;
				// If the stored procedure finds no match, Done stays false and the constructor falls
				// through to insert a new user with this name. A failed lookup throws.
				D = m_DB.SafeReadOneRow(m_CMD);
				if (D.HasRows)
				{
					_load(D);
					Done = true;
				}
			} 
			finally
			{
				// m_CMD comes from m_DB.Command, so the reader has to be closed and the parameters
				// cleared before the same command runs the insert below.
				if ( D != null ) D.Close();
				// Parameters are added on each use and cleared straight after, so every query on
				// this shared command starts with an empty list.
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = System.Data.CommandType.Text;
			}

			if ( Done )
				return;

			m_CMD.CommandType = System.Data.CommandType.Text;
			m_CMD.CommandText = "INSERT INTO User_ (Name) VALUES (?);";
			m_CMD.Parameters.Add("Name",OleDbType.BSTR).Value = Name;
			m_DB.SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			// The new row is read back through GetNewRow rather than by name, so ID, Organization
			// and Email come from the stored record.
			D = m_DB.GetNewRow("User_");
			_load(D);
			D.Close();
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.User,Database.ChangeTypeValue.Addition,this.ID));
		}
		#endregion

		#region Destructors
		~User()
		{
			m_CMD = null;
			m_DB = null;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Column order is fixed: 0 ID, 1 Name, 2 Organization, 3 Email. GetString throws on a
		/// database null, so every query feeding this must return strings in columns 1 to 3.
		/// </summary>
		private void _load(OleDbDataReader D)
		{
			m_ID = D.GetInt32(0);
			m_Name = D.GetString(1);
			m_Organization = D.GetString(2);
			m_Email = D.GetString(3);
			// Fields freshly loaded from the database count as matching it, so the edit flag is
			// cleared.
			m_Editing = false;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// The ID of this User.
		/// </summary>
		public int ID { get { return m_ID; } }
		/// <summary>
		/// The user's name.
		/// </summary>
		public string Name { get { return m_Name; } set { m_Name = value; } }
		/// <summary>
		/// The user's organization.
		/// </summary>
		public string Organization { get { return m_Organization; } set { m_Organization = value; } }
		/// <summary>
		/// The user's email address,
		/// </summary>
		public string Email { get { return m_Email; } set { m_Email = value; } }
		/// <summary>
		/// Used for editing tables.  Indicates user has been modified but not updated.
		/// </summary>
		public bool Editing { get { return m_Editing; } set { m_Editing = value; } }
		/// <summary>
		/// An arraylist of Projects this user is involved in.
		/// </summary>
		public ArrayList Projects 
		{
			// Each read of this property runs a new query, so it returns a new list every time.
			get
			{
				m_CMD.CommandType = System.Data.CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectProjectsByUserID";
				m_CMD.Parameters.Add("UserID",OleDbType.Integer).Value = m_ID;
				ArrayList Prjs = m_DB.SafeReadListProject(m_CMD);
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = System.Data.CommandType.Text;
				return Prjs;
			}
		}
		/// <summary>
		/// An arraylist of Plans this user is the leader of.
		/// </summary>
		public ArrayList Plans 
		{
			get 
			{ 
				m_CMD.CommandType = System.Data.CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectPlansByUserID";
				m_CMD.Parameters.Add("UserID",OleDbType.Integer).Value = m_ID;
				ArrayList Pls = m_DB.SafeReadListPlan(m_CMD);
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = System.Data.CommandType.Text;
				return Pls;
			}
		}	
		#endregion	
	
		#region Public Methods
		/// <summary>
		/// Representation of user as a string (just the name).
		/// </summary>
		public override string ToString()
		{
			return m_Name;
		}
		/// <summary>
		/// Update the user in the database.
		/// </summary>
		public void Update() 
		{
			m_CMD.CommandType = System.Data.CommandType.Text;
			// Only the ID is joined into the SQL text. It is an int, and the text fields go in as
			// parameters.
			m_CMD.CommandText = "UPDATE User_ SET Name = ?, Organization = ?, Email = ? WHERE ID=" + m_ID + ";";
			// Null fields are stored as empty strings, so a later load returns strings for
			// GetString.
			m_CMD.Parameters.Add("Name",OleDbType.BSTR).Value = m_Name ?? "";
			m_CMD.Parameters.Add("Organization",OleDbType.BSTR).Value = m_Organization ?? "";
			m_CMD.Parameters.Add("Email",OleDbType.BSTR).Value = m_Email ?? "";
			m_DB.SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			m_Editing = false;
			// The change event fires only after the row is written and the edit flag is cleared.
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.User,Database.ChangeTypeValue.Modification,this.ID));
		}
		/// <summary>
		/// Refresh user information from the database.
		/// </summary>
		public void Refresh()
		{
			m_CMD.CommandType = System.Data.CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectUserByID";
			m_CMD.Parameters.Add("UserID",OleDbType.Integer).Value = m_ID;
			OleDbDataReader D = m_DB.SafeReadOneRow(m_CMD);
			try
			{
				_load(D);
			}
			finally
			{
				D.Close();
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = System.Data.CommandType.Text;
			}
		}
		/// <summary>
		/// Export the user data and all project data to an Xml file.
		/// </summary>
		/// <param name="X">The XmlTextWriter to write to.</param>
		public void ExportXml(XmlTextWriter X)
		{
			X.WriteStartElement("User");
      X.WriteElementString("Name",m_Name);
      // An empty Organization or Email is left out of the XML. A reader that meets no element
      // keeps the value it already has.
      if ( m_Organization != "" ) X.WriteElementString("Organization",m_Organization);
      if ( m_Email != "" ) X.WriteElementString("Email",m_Email);
			// Projects runs its query here, so each export reads the current database state.
			foreach ( Project P in Projects ) P.ExportXml(X);
			X.WriteEndElement();
		}
		/// <summary>
		/// Read the user from an XmlTextReader positioned on a User element.
		/// </summary>
		/// <param name="X">The XmlTextReader to read from.</param>
		public void ImportXml(XmlTextReader X)
		{
			//Make sure we're on a User element.
			if ( X.NodeType != XmlNodeType.Element && X.Name != "User" ) throw new Exception("Import sync error - Node not <User>");
      while (X.Read())
      {
        if (X.NodeType==XmlNodeType.EndElement && X.Name=="User")
          break;
        // A Project element is passed whole to Project.ImportXml, which is expected to leave the
        // reader past that project.
        if (X.Name == "Project")
        {
          Project P = m_DB.AddNewProject();
			    P.ImportXml(X);
        }
        else
        {
          string tag = X.Name;
          // Any other element is read as start, text, end; a self-closed element is an empty
          // string.
          string val = "";
          if (!X.IsEmptyElement)
          {
            if (!X.Read()) break;
            val = X.Value;
            // Get closing tag
            if (!X.Read()) break;
          }

          switch (tag)
          {
            case "Name":
              m_Name=val;
              break;
            case "Organization":
              m_Organization=val;
              break;
            case "Email":
              m_Email=val;
              break;
          }
        }
      }
      // Imported values are written to the database and a Modification event fires, even when no
      // field was present in the XML.
      Update();
		}
		#endregion
	}
}
