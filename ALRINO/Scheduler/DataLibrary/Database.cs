using System;
using System.Collections;
using System.Xml;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.Data;
using System.Data.OleDb;

namespace ALRINO.Scheduler
{
	[Serializable()]
	[System.Runtime.InteropServices.GuidAttribute("1D5229D3-E0F7-35FE-A73C-F448B40C71C0")]
	public class Database
	{
		[Serializable()]
		public class ChangeEventArgs:EventArgs
		{
			private ChangeTypeValue m_ChgType;
			private ObjectTypeValue m_ObjType;
			private int m_ID;

			public ChangeEventArgs (ObjectTypeValue ObjectType, ChangeTypeValue ChangeType, int ID)
			{
				m_ObjType	= ObjectType;
				m_ChgType	= ChangeType;
				m_ID		= ID;
			}

			public ChangeTypeValue ChangeType
			{
				get
				{
					return m_ChgType;
				}
			}

			public ObjectTypeValue ObjectType
			{
				get
				{
					return m_ObjType;
				}
			}

			public int ID
			{
				get
				{
					return m_ID;
				}
			}
		};

		// Structure for saving "Running" observations into the database
		public struct ObsNominalTimes
		{
			public string ObservationName;
			public string PlanName;
			public DateTime StartTime;
			public DateTime EndTime;
		}

	// Constant representing the DB version being used.  If more tables or columns are added,
	// This constant must be incremented.

		private const float REQ_VERSION		= 1.8f;
		// The key whose InstallPath value the engine writes and ConnectNoConstraints reads.
		public const	string RegistryKey		= @"Software\Telvetia\ACP Scheduler";
		public const	int RETRY_COUNT			= 10;
		public const	int RETRY_DELAY			= 500;
		
	// Private Members

		private string						m_ConstPath;
		private string						m_DatabasePath;
		private OleDbTransaction			m_Transaction;

		private float						m_Version;

		private OleDbConnection				m_DB;
		private OleDbCommand				m_CMD;

		private int							m_CurrentUserID;

		private short						m_NumConstraints;
		private string[]					m_ConstraintNames;
		private short[]						m_ConstraintParamCounts;
		private string[][]					m_ConstraintParamNames;
		private System.Type[][]				m_ConstraintParamTypes;
		private string[][]					m_ConstraintParamTypeStrings;

	// Construction methods

		public Database()
		{
			m_DB = null;
			m_Transaction = null;
		}

		/// <summary>
		/// The finalizer rolls back any open transaction so that a process ending without commit
		/// does not leave it pending.
		/// </summary>
		~Database()
		{
			if (m_DB != null)
			{
				if (m_Transaction != null)
				{	// Database destroyed without explicit commit or rollback.  Probably due to a crash.
					// Cancel transaction to prevent long term corruption.
					m_Transaction.Rollback();
				}
				Disconnect();
			}
		}

	// Event support - used to trigger redisplay of data, refiltering of visible plans, etc.

		public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);
		[field:NonSerialized()]
        
		public event ChangeEventHandler OnObjectChange;

		public void FireChangeEvent(ChangeEventArgs e)
		{
			if (OnObjectChange != null)
			{
				OnObjectChange(this, e);
			}
		}

	// Methods

		public void ConnectNoConstraints()
		{	// Open the database using the constraint parameters defined in the registry
			// The install path is read from HKLM. A missing key or an empty value means the engine
			// has not set up the database yet.
			using (RegistryKey AppKey = Registry.LocalMachine.OpenSubKey(RegistryKey))
			{
				if ((AppKey == null) || (m_DatabasePath = (string) AppKey.GetValue("InstallPath", "")) == "")
				{
					throw new Exception("You must run the Scheduler engine at least once before using the browser");
				}
			}
			m_ConstPath = m_DatabasePath + @"\ConstraintPlugIns";
			m_DatabasePath += @"\SchedulerData.mdb";

			// Open a connection to the Access database
			m_DB = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + m_DatabasePath +
				@";Mode=Share Deny None;" +
				@"Jet OLEDB:Engine Type=5;" +
				@"Jet OLEDB:Database Locking Mode=1;" +
				@"Jet OLEDB:Global Partial Bulk Ops=2;" +
				@"Jet OLEDB:Global Bulk Transactions=1;" +
				@"Jet OLEDB:Registry Path=Software\Telvetia\ACP Scheduler\DBSettings");
			// Open only here; every later member uses this connection through m_CMD.
			m_DB.Open();
			// Create a command bound to that connection
			m_CMD = new OleDbCommand();
			m_CMD.Connection  = m_DB;
			m_CMD.CommandType = CommandType.Text;
			// Check version of database for our use
			m_CMD.CommandText = "SELECT TOP 1 Version FROM Constants;";
			m_Version = (float) SafeExecuteScalar(m_CMD);
			// Any database older than REQ_VERSION is rejected. Newer versions are accepted.
			if (m_Version < REQ_VERSION)
			{
				throw new Exception("Database version mismatch");
			}
			// Assume "user 0" if there are no users defined
			ArrayList users = Users();
			if (users.Count == 0)
			{
				m_CurrentUserID = 0;
			}
			else
			{
				m_CurrentUserID = ((User)users[0]).ID;
			}
			m_Transaction = null;
		}

		public void Connect()
		{	// Call this method first, done to store off the constraint names,
			// number of parameters, names and types of constraint parameters
			ConnectNoConstraints();

			DirectoryInfo di = new DirectoryInfo(m_ConstPath);
			FileInfo[] fi = di.GetFiles("*.dll");

			// Each DLL in ConstraintPlugIns counts as one constraint. Each one must have a
			// matching <Name>_Constraint table, or Fill throws and Connect fails.
			m_NumConstraints		= (short) fi.Length;
			m_ConstraintNames		= new string[m_NumConstraints];
			m_ConstraintParamCounts	= new short[m_NumConstraints];
			m_ConstraintParamNames	= new string[m_NumConstraints][];
			m_ConstraintParamTypes	= new System.Type[m_NumConstraints][];
			m_ConstraintParamTypeStrings = new string[m_NumConstraints][];

			for (int i=0; i<m_NumConstraints; i++)
			{
				// For example, "SkyConstraint.dll" gives "Sky", and "Sky_Constraint" is the table
				// read.
				string ConstraintName = fi[i].Name.Replace(fi[i].Extension, "");
				ConstraintName = ConstraintName.Replace("Constraint", "");

				m_ConstraintNames[i] = ConstraintName;

				// Open the constraint-specific properties table to figure out how many parameters there are.
				m_CMD.CommandText = @"SELECT TOP 1 * FROM " + ConstraintName + "_Constraint;";
				OleDbDataAdapter da = new OleDbDataAdapter();
				da.SelectCommand = m_CMD;
				DataSet ds = new DataSet();
				da.Fill(ds);
				DataTable dt = ds.Tables[0];

				// Store the number of parameters (parameters are named 1, 2, 3, etc.)
				short NumParams = (short) (dt.Columns.Count - 1);
				m_ConstraintParamCounts[i] = NumParams;

				// The name of the parameter is the name of the column.
				m_ConstraintParamNames[i] = new string[NumParams];
				// The type of the parameter is determined for the column's data type.
				m_ConstraintParamTypes[i] = new Type[NumParams];
				m_ConstraintParamTypeStrings[i] = new string[NumParams];

				// To snoop the parameter names, we skip the first column, which is named ObservationID
				for (int p=0; p<NumParams; p++)
				{
					int q = p + 1;
					m_ConstraintParamNames[i][p] = dt.Columns[q].ColumnName;
					m_ConstraintParamTypes[i][p] = dt.Columns[q].DataType;
					// Column types not listed here leave a null type string.
					switch(m_ConstraintParamTypes[i][p].Name)
					{
						case "Int32":
							m_ConstraintParamTypeStrings[i][p] = "Integer";
							break;
						case "Int16":
							m_ConstraintParamTypeStrings[i][p] = "Integer";
							break;
						case "Double":
							m_ConstraintParamTypeStrings[i][p] = "Decimal";
							break;
						case "String":
							m_ConstraintParamTypeStrings[i][p] = "String";
							break;
						case "Boolean":
							m_ConstraintParamTypeStrings[i][p] = "True/False";
							break;
						case "Byte":
							m_ConstraintParamTypeStrings[i][p] = "Sky";
							break;
					}
				}
			} // for each constraint
			
		} // Connect

		public void Disconnect()
		{
			// Close the database
			m_CMD = null;
			// Up to 5 close attempts. The 500 ms sleep also runs after a successful Close; the
			// next pass sees Closed and stops.
			for (int i=0; i<5; i++)
			{	// Try up to 5 times to cleanly shutdown db connection
				try
				{	
					if (m_DB.State != ConnectionState.Closed)
					{
						m_DB.Close();
					}
					else
					{
						break;
					}
				}
				catch
				{
				}
				Thread.Sleep(RETRY_DELAY);
			}
			m_DB = null;
		} // Disconnect

		public void BeginTransaction()
		{	// Create a transaction object, bind it to the command object
			if (m_Transaction != null)
			{
				throw new System.ApplicationException("Transaction already in progress");
			}
			// Only one transaction at a time. The shared command must be enlisted, or its
			// executions fail while the transaction is open.
			m_Transaction = m_DB.BeginTransaction();
			m_CMD.Transaction = m_Transaction;
		} // BeginTransaction

		public void CommitTransaction()
		{	// Commit transaction, unbind it from the command object
			if (m_Transaction == null)
			{
				throw new System.ApplicationException("No transaction in progress");
			}
			m_Transaction.Commit();
			m_CMD.Transaction = null;
			m_Transaction = null;
		} // CommitTransaction

		public void RollbackTransaction()
		{	// Rollback transaction, unbind it from the command object
			if (m_Transaction == null)
			{
				throw new System.ApplicationException("No transaction in progress");
			}
			m_Transaction.Rollback();
			m_CMD.Transaction = null;
			m_Transaction = null;
		} // RollbackTransaction

		public string Path
		{
			get
			{
				return m_DatabasePath;
			}
		} // Path

		public OleDbConnection Connection
		{
			get
			{
				return m_DB;
			}
		} // Connection

		public OleDbCommand Command
		{
			get
			{
				return m_CMD;
			}
		} // Command

		public OleDbTransaction Transaction
		{
			get
			{
				return m_Transaction;
			}
		} // Transaction

		public float Version
		{
			get
			{
				return m_Version;
			}
		} // Version

		public int CurrentUser
		{
			get
			{
				return m_CurrentUserID;
			}
			set
			{
				m_CurrentUserID = value;
			}
		} // CurrentUser

		public short NumConstraints
		{
			get
			{
				return m_NumConstraints;
			}
		} // NumConstraints

		public string[] ConstraintNames
		{
			get
			{
				return m_ConstraintNames;
			}
		} // ConstraintNames

		public short[] ConstraintParamCounts
		{
			get
			{
				return m_ConstraintParamCounts;
			}
		} // ConstraintParamCounts

		public string[][] ConstraintParamNames
		{
			get
			{
				return m_ConstraintParamNames;
			}
		} // ConstraintParamNames

		public System.Type[][] ConstraintParamTypes
		{
			get
			{
				return m_ConstraintParamTypes;
			}
		} // ConstraintParamTypes

		public string[][] ConstraintParamTypeStrings
		{
			get
			{
				return m_ConstraintParamTypeStrings;
			}
		} // ConstraintParamTypeStrings

	// Selection methods - fill in and return Image or Observation object based on parameters (if any)

		public Image Image(int ID)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectImageByID";
			m_CMD.Parameters.Add("ImageID", OleDbType.Integer).Value = ID;
			OleDbDataReader DR = SafeReadOneRow(m_CMD);	
			Image img = new Image(DR, this);
			DR.Close();
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return img;
		}

		public Observation Observation(int ID)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectObservationByID";
			m_CMD.Parameters.Add("ObservationID", OleDbType.Integer).Value = ID;
			OleDbDataReader DR = SafeReadOneRow(m_CMD);	
			Observation obs = new Observation(DR, this);
			DR.Close();
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return obs;
		}

		public Observation ObservationToAcquire
		{
			get
			{	
				// Load an observation which is scheduled to acquire, and acquisition
				// for it has not yet begun.
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectObservationToAcquire";
				OleDbDataReader DR = SafeReadOneRow(m_CMD);	
				Observation obs = new Observation(DR, this);
				DR.Close();
				m_CMD.CommandType = CommandType.Text;
				return obs;
			}
		}

		public Plan Plan(int ID)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectPlanByID";
			m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = ID;
			OleDbDataReader DR = SafeReadOneRow(m_CMD);	
			Plan pln = new Plan(DR, this);
			DR.Close();
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return pln;
		}


	// Collection methods - These methods return an arraylist of Image or Observation objects
	// based on the parameters given
		public ArrayList Plans()
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectAllPlans";
			ArrayList x = SafeReadListPlan(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			return x;
		}

		public ArrayList Plans(Plan.StatusValue Status)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectPlansByStatus";
			m_CMD.Parameters.Add("Status", OleDbType.SmallInt).Value = (short) Status;
			ArrayList x = SafeReadListPlan(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return x;
		}

		public ArrayList PendingPlansWithNoTimeSpan()
		{
			// Load plans with Pending status, which have no absolute time range assigned to them.
			// Basically, that's the highest level that an AstroPlan writer puts, so it doesn't
			// prescribe a schedule.  Such a plan is fed to the CalculateEstimated procedure to
			// create an estimated schedule for the plan sometime soon after StartDate.  When the
			// AstroPlan writer is ready to schedule the AstroPlan, we'll fill in the absolute
			// time span of the AstroPlan and set its status to Scheduled, and let the scheduler
			// take it from there.

			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectPendingPlansWithNoTimeSpan";
			ArrayList x = SafeReadListPlan(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			return x;
		}

		public ArrayList PendingPlansWithRunAtTime()
		{
			// Return all pending plans with a value in the run at fields
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectPendingPlansWithRunAtTime";
			ArrayList x = SafeReadListPlan(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			return x;
		}

		public ArrayList PlansExcept(Plan.StatusValue Status)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectPlansExceptStatus";
			m_CMD.Parameters.Add("Status", OleDbType.SmallInt).Value = (short) Status;
			ArrayList x = SafeReadListPlan(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return x;
		} // PlansExcept

		public int NumRunningPlans
		{	
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "CountRunningPlans";
				int c = (int) SafeExecuteScalar(m_CMD);
				m_CMD.CommandType = CommandType.Text;
				return c;
			}
		} // NumRunningPlans

		public ArrayList DirtyImageIDs
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectDirtyImageIDs";
				ArrayList x = SafeReadListInt(m_CMD);
				m_CMD.CommandType = CommandType.Text;
				return x;
			}
		} // DirtyImageIDs

		public ArrayList DirtyObservationIDs
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectDirtyObservationIDs";
				ArrayList x = SafeReadListInt(m_CMD);
				m_CMD.CommandType = CommandType.Text;
				return x;
			}
		} // DirtyObservationIDs

		public ArrayList DirtyPlanIDs
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectDirtyPlanIDs";
				ArrayList x = SafeReadListInt(m_CMD);
				m_CMD.CommandType = CommandType.Text;
				return x;
			}
		} // DirtyPlanIDs

		public Project Project(int ID)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectProjectByID";
			m_CMD.Parameters.Add("ProjectID", OleDbType.Integer).Value = ID;
			OleDbDataReader DR = SafeReadOneRow(m_CMD);	
			Project prj = new Project(DR, this);
			DR.Close();
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return prj;
		}

		public ArrayList Projects()
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			if (m_CurrentUserID > 0)
			{
				// This narrows the ID to short, so it fits only IDs up to 32767.
				m_CMD.Parameters.Add("UserID", OleDbType.Integer).Value = (short)m_CurrentUserID;
				m_CMD.CommandText = "SelectProjectsByUserID";
			}
			else
			{
				m_CMD.CommandText = "SelectAllProjects";
			}
			ArrayList x = SafeReadListProject(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return x;
		} // Projects

		public User User(int ID)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectUserByID";
			m_CMD.Parameters.Add("UserID", OleDbType.Integer).Value = ID;
			OleDbDataReader DR = SafeReadOneRow(m_CMD);	
			User usr = new User(DR, this);
			DR.Close();
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return usr;
		}

		public ArrayList Users()
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectAllUsers";
			ArrayList x = SafeReadListUser(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			return x;
		}

		public ArrayList NominalTimesForRunningObservations()
		{
			// Sleeping does not affect the observation start or end times, so we simply
			// return running observation nominal timings.  This is used to fill in the
			// Observation table in the SchedulerStatus database
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectNominalTimesForRunningObservations";
			OleDbDataReader DR = null;
			ArrayList NT = new ArrayList();
			// Same retry envelope as the SafeRead helpers, inlined because each row becomes an
			// ObsNominalTimes value rather than an object built from the reader.
			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = m_CMD.ExecuteReader();
					while (DR.Read())
					{
						ObsNominalTimes O;
						O.ObservationName	= DR.GetString(0);
						O.PlanName			= DR.GetString(1);
						O.StartTime			= DR.GetDateTime(2);
						O.EndTime			= DR.GetDateTime(3);
						NT.Add(O);
					}
					DR.Close();
				}
				catch (Exception)
				{	
					if (DR != null)
					{
						DR.Close();
					}
					// On the last failed attempt this throws at once, so the final delay is
					// skipped.
					if (i >= (RETRY_COUNT - 1))
					{
						throw new Exception("Database reading failed");
					}
					DR = null;
					NT.Clear();
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				// Only reached when the try finished without an exception.
				break;
			}
			m_CMD.CommandType = CommandType.Text;
			return NT;
		} // NominalTimesForRunningObservations


		public OleDbDataReader GetNewRow(string table)
		{
			// Let's see what the ID is of the most recently added table
			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = "SELECT  Max(ID) AS NewID FROM " + table + ";";
			// Takes the highest ID as the row just inserted. This holds only while nothing else
			// inserts into the same table between the INSERT and this query. Casting null to int
			// throws on an empty table.
			int NewID = (int) SafeExecuteScalar(m_CMD);
			m_CMD.CommandText = "SELECT * FROM " + table + " WHERE ID = " + NewID + ";";
			return SafeReadOneRow(m_CMD);
		}

		/// <summary>
		/// Returns 0 when the parent has no children, otherwise the highest Sequence + 1. For
		/// example, sequences 0, 1, 2 give 3. Sequence numbers are therefore zero-based.
		/// </summary>
		public int GetNextSequence(string Table, string Parent, int ParentID)
		{
			// We're going to have to find out the maximum sequence number in the Projects
			// already, we're going to increment that to get our next sequence number
			int NextSequence = 0;

			m_CMD.CommandType = CommandType.Text;
			// First, we'll find out if there are already sequence numbers existing for the
			// give project.
			m_CMD.CommandText = "SELECT Count(*) FROM " + Table + " WHERE " + 
								Parent + "ID = "+ ParentID + ";";
			int SeqCount = (int) SafeExecuteScalar(m_CMD);
			// The Count check avoids Max() returning NULL for a parent with no children, which the
			// (int) cast could not handle.
			if (SeqCount > 0)
			{	// If there are any, we'll find the maximum value of the first sequence, and
				// add one, in which case we'll have a new project resequenced at end of list
				m_CMD.CommandText = "SELECT  Max(Sequence) + 1 AS NxtSeq FROM " + Table + 
									" WHERE " + Parent + "ID = "+ ParentID + " GROUP BY " +
									Parent + "ID;";
				NextSequence = (int) SafeExecuteScalar(m_CMD);
			}
			return NextSequence;
		} // GetNextSequence

	// Creation methods - Create a skeleton record, insert it into the database,
	// and return the read version of the AstroPlan

		public User AddNewUser()
		{
			return new User(this);
		}

		public Project AddNewProject()
		{
			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = "INSERT INTO Project (UserID, Name) VALUES (" +
				m_CurrentUserID + ", \"New Project\");";
			SafeExecuteNonQuery(m_CMD);

			// Now get that record back again
			OleDbDataReader DR = GetNewRow("Project");
			Project prj = new Project(DR, this);
			DR.Close();
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Project, ChangeTypeValue.Addition, prj.ID));
			return prj;
		}

		public Plan AddNewPlan(int ProjectID)
		{
			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = "INSERT INTO Plan (ProjectID, Name) VALUES (" +
				ProjectID + ", \"New Plan\");";
			SafeExecuteNonQuery(m_CMD);

			// Now get that record back again
			OleDbDataReader DR = GetNewRow("Plan");
			Plan pln = new Plan(DR, this);
			DR.Close();
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Plan, ChangeTypeValue.Addition, pln.ID));
			return pln;
		} // AddNewPlan

		public Observation AddNewObservation(int PlanID)
		{
			// We're going to figure out what to make this observation's sequence number

			int NextSequence = GetNextSequence("Observation", "Plan", PlanID);

			// Ok, now that we have the next sequence number, let's create the row
			int TimeFromPrevious = 0;
			int TimingTolerance  = 0;
			// Normally, these don't matter for the first observation.  But once more are added,
			// we want reasonable defaults.
			if (NextSequence > 0)
			{
				TimeFromPrevious = 600;
				TimingTolerance  = 180;
			}

			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = "INSERT INTO Observation (PlanID, Name, Sequence, TimeFromPrevious, TimingTolerance) VALUES (" +
				PlanID + ", \"New Observation\", " + NextSequence + ", " +
				TimeFromPrevious + ", " + TimingTolerance + ");";
			SafeExecuteNonQuery(m_CMD);

			// Now get that record back again
			OleDbDataReader DR = GetNewRow("Observation");
			Observation obs = new Observation(DR, this);
			DR.Close();
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Observation, ChangeTypeValue.Addition, obs.ID));
			return obs;
		} // AddNewObservation

		public Image AddNewImage(int ObservationID)
		{
			m_CMD.CommandType = CommandType.Text;
			int NextSequence = GetNextSequence("Image_", "Observation", ObservationID);

			m_CMD.CommandText = "INSERT INTO Image_ (ObservationID, Name, Sequence) VALUES (" +
				ObservationID + ", \"New ImageSet\", " + NextSequence + ");";
			SafeExecuteNonQuery(m_CMD);

			// Now get that record back again
			OleDbDataReader DR = GetNewRow("Image_");
			Image img = new Image(DR, this);
			DR.Close();
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Image, ChangeTypeValue.Addition, img.ID));
			return img;
		} // AddNewImage

		private string TableName(ObjectTypeValue objType)
		{
			switch(objType)
			{
				case ObjectTypeValue.User:			return "User_";
				case ObjectTypeValue.Project:		return "Project";
				case ObjectTypeValue.Plan:			return "Plan";
				case ObjectTypeValue.Observation:	return "Observation";
				case ObjectTypeValue.Image:			return "Image_";
			}
			throw new Exception("Database.TableName() got unknown type");
		} // TableName

		/*** Deletion Methods **/

		private void DeleteObject(ObjectTypeValue ObjType, int ID)
		{
			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = "DELETE * FROM " + TableName(ObjType) + 
				" WHERE ID = " + ID + ";";
			SafeExecuteNonQuery(m_CMD);

			FireChangeEvent(new ChangeEventArgs(ObjType, ChangeTypeValue.Deletion, ID));
		} // DeleteObject

		private void Resequence(ObjectTypeValue objType, string ParentIDPrefix, int ParentID)
		{
			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText =	"SELECT ID, Sequence FROM " + TableName(objType) +
								" WHERE " + ParentIDPrefix + "ID = " + ParentID +
								" ORDER BY Sequence;";

			// The command builder derives the UPDATE from this SELECT, which is why ID is
			// selected. It needs the primary key to write back the changed Sequence values.
			OleDbDataAdapter da = new OleDbDataAdapter();
			da.SelectCommand = m_CMD;
			OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
			DataSet ds = new DataSet();
			da.Fill(ds);
			DataTable dt = ds.Tables[0];
			int SequenceCounter = 0;
			// Renumbers the remaining children 0, 1, 2… in their existing order. For example, 0,
			// 2, 3 left after a deletion becomes 0, 1, 2.
			foreach (DataRow r in dt.Rows)
			{
				DataColumn T = dt.Columns[1];	// Sequence column
				r[T] = SequenceCounter++;
			}
			da.Update(ds);
		} // Resequence

		public void DeleteUser(User U)
		{
			DeleteObject(ObjectTypeValue.User, U.ID);
		} // DeleteUser

		public void DeleteProject(Project R)
		{
			DeleteObject(ObjectTypeValue.Project, R.ID);
		} // DeleteProject

		public void DeletePlan(Plan P)
		{
			DeleteObject(ObjectTypeValue.Plan, P.ID);
		} // DeletePlan

		public void DeleteObservation(Observation O)
		{
			// PlanID is read before the delete because the row is needed to resequence the
			// siblings afterwards.
			int PlanID = O.PlanID;
			DeleteObject(ObjectTypeValue.Observation, O.ID);
			Resequence(ObjectTypeValue.Observation, "Plan", PlanID);

			// Blank out the first sequence values, just to avoid confusion
			m_CMD.CommandType = CommandType.Text;
			// This UPDATE has no PlanID filter. It clears the timing fields of the first
			// observation in every plan, and the observation that moved to sequence 0 in this plan
			// is one of them.
			m_CMD.CommandText = "UPDATE Observation SET TimeFromPrevious = 0, TimingTolerance = 0 WHERE Sequence = 0;";
			SafeExecuteNonQuery(m_CMD);
		} // DeleteObservation

		public void DeleteImage(Image I)
		{
			// ObservationID is read before the delete so the sibling image sets can be renumbered
			// afterwards.
			int ObservationID = I.ObservationID;
			DeleteObject(ObjectTypeValue.Image, I.ID);
			Resequence(ObjectTypeValue.Image, "Observation", ObservationID);
		} // DeleteImage

		public int MarkAllProjectsEnabled()
		{	// Use this routine to set all project's Enabled field to True, in case you want to do that.
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText =	"SetAllProjectsEnabled";
			int Cnt = SafeExecuteNonQuery(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			// ID 0 in a change event means many records changed, not one.
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Project, ChangeTypeValue.Modification, 0));
			return Cnt;
		} // MarkAllProjectsEnabled

		public int MarkAllPlansPending()
		{	// Use this to reinitialize the database, where you have all your observations in memory
			// that's loaded onto the telescope, but the database has changed since.
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText =	"SetAllPlansPending";
			int Cnt = SafeExecuteNonQuery(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Plan, ChangeTypeValue.Modification, 0));
			return Cnt;
		} // MarkAllPlansPending

		public int MarkUncompletedPlansPending()
		{	// Use this to mark all plans that are neither pending, completed nor disabled
			// (Deferred, Running, Failed) pending
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText =	"SetUncompletedPlansPending";
			int Cnt = SafeExecuteNonQuery(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Plan, ChangeTypeValue.Modification, 0));
			return Cnt;
		} // MarkUncompletedPlansPending

		public int MarkDeferredPlansPending(DateTime CurrentTime)
		{	// Use this to mark deferred plans pending as of the given clock time
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText =	"SetDeferredPlansPending";
			m_CMD.Parameters.Add("ClockTime", OleDbType.Date).Value = CurrentTime;// Only affects Deferred ones
			int Cnt = SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Plan, ChangeTypeValue.Modification, 0));
			return Cnt;
		} // MarkDeferredPlansPending

		public int DeleteCompletedPlans()
		{	// Use this to clean out the database of plans that have completed.
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText =	"DeleteCompletedPlans";
			int Cnt = SafeExecuteNonQuery(m_CMD);
			m_CMD.CommandType = CommandType.Text;
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Plan, ChangeTypeValue.Deletion, 0));
			return Cnt;
		}

		public int NormalizePriorities()
		{	// Change the priorities of all plans for which priority normalization is enabled.
			// Priority normalization means to (1) make the mean and min priority for each
			// user the same, (2) make the min priority for each user the max(min priorit, 1).
			// When all done with the adjustments, set the Priority field to Basepriority,
			// so it can be adjusted by plan age again.  Return the number of users whose
			// plans needed adjustment.
			int NumUsers = 0;
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectUserIDs";
			ArrayList Usrs = SafeReadListInt(m_CMD);
			foreach (int u in Usrs)
			{
				NumUsers++;
				// The result is unused. The call is made only for its side effects when a User is
				// built.
				this.User(u);	// Force update of max priority for specific user

				// Get the user's plan priority stats for Pending or Deferred plans.
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectPlanBasePriorityStatsByUserID";
				m_CMD.Parameters.Add("UserID", OleDbType.Integer);
				m_CMD.Parameters[0].Value = u;
				OleDbDataReader DR = SafeReadOneRow(m_CMD);
				// NULL stats mean the user has no qualifying plans. That user is skipped but still
				// counted in NumUsers.
				if (DR.GetValue(0) != System.DBNull.Value)
				{
					float MeanPriority	= (float) DR.GetDouble(0);
					float MinPriority	= DR.GetInt16(1);
					// Equal mean and min would make the mean−min spread zero. Nudging min down by
					// 0.0001 keeps the two values apart.
					if (MeanPriority == MinPriority)
					{	// This treats the case where only one plan has ever been seen.
						// We want to set the min priority at something nonzero that's
						// smaller than mean priority.
						MinPriority -= 0.0001F;
					}
					// The reader is closed before the shared command is reused for the update. An
					// open reader on m_CMD would block the next execution.
					DR.Close();
					m_CMD.Parameters.Clear();
					m_CMD.CommandText = "UpdatePlanPrioritiesForUser";
					m_CMD.Parameters.Add("UserID", OleDbType.Integer);
					m_CMD.Parameters.Add("MinPrio", OleDbType.Single);
					m_CMD.Parameters.Add("MeanPrio", OleDbType.Single);
					m_CMD.Parameters[0].Value = u;
					m_CMD.Parameters[1].Value = MinPriority;
					m_CMD.Parameters[2].Value = MeanPriority;
					SafeExecuteNonQuery(m_CMD);
					m_CMD.Parameters.Clear();
				}
				else
				{
					DR.Close();
					m_CMD.Parameters.Clear();
				}
			}
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Plan, ChangeTypeValue.Modification, 0));
			return NumUsers;
		}

		public void ExportXml(XmlTextWriter X)
		{
			foreach (User U in this.Users())
			{
				U.ExportXml(X);
			}
		}

		public void SetFoldersForObject(int ID, string obj, string path)
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			// obj selects the stored procedure by name, for example "Plan" gives
			// SetImageDirectoriesForPlan. It must match an existing query.
			m_CMD.CommandText = @"SetImageDirectoriesFor" + obj;
			m_CMD.Parameters.Add("ID", OleDbType.Integer).Value = ID;
			m_CMD.Parameters.Add("Path", OleDbType.BSTR).Value = path;
			SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;

			// Image is reported for every kind of object passed in, with ID 0 meaning "not a
			// single record".
			FireChangeEvent(new ChangeEventArgs(ObjectTypeValue.Image, ChangeTypeValue.Modification, 0));
		}

	/*** Safe Methods - wrap dodgy activities in a retry-capable envelope **/

		public OleDbDataReader SafeReadOneRow(OleDbCommand C)
		{
			OleDbDataReader DR = null;
			string LastErrorMsg = "";

			// Up to RETRY_COUNT (10) attempts, RETRY_DELAY (500 ms) apart, so a persistent failure
			// blocks for about 5 seconds before throwing. The exception carries only the last
			// error message.
			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					// The result of Read() is ignored, so when no row matches, the reader is still
					// returned. Callers that build objects from it must expect the row to exist.
					DR.Read();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				break;
			}
			// DR is non-null only after a successful ExecuteReader. It is reset to null on every
			// failure, so reaching here with null means every attempt failed.
			if (DR == null)
			{
				throw new Exception(LastErrorMsg);
			}
			return DR;
		}

		public ArrayList SafeReadListImage(OleDbCommand C)
		{
			OleDbDataReader DR = null;
			string LastErrorMsg = "";
			ArrayList X = new ArrayList();

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					while (DR.Read())
					{
						X.Add(new Image(DR, this));
					}
					DR.Close();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					// Items added before the failure are discarded, so a retry never returns
					// duplicates from an earlier partial read.
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					X.Clear();
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				break;
			}
			if (DR == null)
			{
				throw new Exception(LastErrorMsg);
			}
			return X;
		}

		public ArrayList SafeReadListObservation(OleDbCommand C)
		{
			OleDbDataReader DR = null;
			string LastErrorMsg = "";
			ArrayList X = new ArrayList();

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					while (DR.Read())
					{
						X.Add(new Observation(DR, this));
					}
					DR.Close();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					X.Clear();
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				break;
			}
			if (DR == null)
			{
				throw new Exception(LastErrorMsg);
			}
			return X;
		}

		public ArrayList SafeReadListPlan(OleDbCommand C)
		{
			OleDbDataReader DR = null;
			string LastErrorMsg = "";
			ArrayList X = new ArrayList();

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					while (DR.Read())
					{
						X.Add(new Plan(DR, this));
					}
					DR.Close();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					X.Clear();
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				break;
			}
			if (DR == null)
			{
				throw new Exception(LastErrorMsg);
			}
			return X;
		}

		public ArrayList SafeReadListProject(OleDbCommand C)
		{
			OleDbDataReader DR = null;
			string LastErrorMsg = "";
			ArrayList X = new ArrayList();

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					while (DR.Read())
					{
						X.Add(new Project(DR, this));
					}
					DR.Close();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					X.Clear();
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				break;
			}
			if (DR == null)
			{
				throw new Exception(LastErrorMsg);
			}
			return X;
		}

		public ArrayList SafeReadListUser(OleDbCommand C)
		{
			OleDbDataReader DR = null;
			string LastErrorMsg = "";
			ArrayList X = new ArrayList();

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					while (DR.Read())
					{
						X.Add(new User(DR, this));
					}
					DR.Close();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					X.Clear();
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				break;
			}
			if (DR == null)
			{
				throw new Exception(LastErrorMsg);
			}
			return X;
		}

		public ArrayList SafeReadListInt(OleDbCommand C)
		{	// For reading a list of integer keys
			OleDbDataReader DR = null;
			string LastErrorMsg = "";
			ArrayList X = new ArrayList();

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					while (DR.Read())
					{
						X.Add(DR.GetInt32(0));
					}
					DR.Close();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					X.Clear();
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
				break;
			}
			if (DR == null)
			{
				throw new Exception(LastErrorMsg);
			}
			return X;
		}

		public Observation SafeReadOptionalObservation(OleDbCommand C)
		{	// for reading an observation where there may be no matching row
			OleDbDataReader DR = null;
			string LastErrorMsg = "";

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					// The object is built inside the try, so a failure while reading the row is
					// retried as well.
					Observation Obs = null;
					if (DR.HasRows)
					{
						DR.Read();
						Obs = new Observation(DR, this);
					}
					DR.Close();
					// Returning from inside the loop means success needs no break. Falling out of
					// the loop means all attempts threw.
					return Obs;
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
			}
			throw new Exception(LastErrorMsg);
		}

		public Image SafeReadOptionalImage(OleDbCommand C)
		{	// for reading an image where there may be no matching row
			OleDbDataReader DR = null;
			string LastErrorMsg = "";

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					DR = C.ExecuteReader();
					Image Img = null;
					if (DR.HasRows)
					{
						DR.Read();
						Img = new Image(DR, this);
					}
					DR.Close();
					return Img;
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					if (DR != null)
					{
						DR.Close();
					}
					DR = null;
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
			}
			throw new Exception(LastErrorMsg);
		}

		public object SafeExecuteScalar(OleDbCommand C)
		{
			string LastErrorMsg = "";

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					// A null result (no rows) is returned as-is. Callers that cast it with (int)
					// or (float) assume at least one row.
					return C.ExecuteScalar();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
			}
			throw new Exception(LastErrorMsg);
		}

		public int SafeExecuteNonQuery(OleDbCommand C)
		{
			string LastErrorMsg = "";

			for (int i=0; i<RETRY_COUNT; i++)
			{
				try
				{
					// Every failure is retried, including SQL errors that will never succeed. With
					// a non-idempotent statement, a retry after a partial success could apply the
					// change twice.
					return C.ExecuteNonQuery();
				}
				catch (Exception Err)
				{	// General exception guard, in case the connection to the database
					// was broken.
					LastErrorMsg = Err.Message;
					Thread.Sleep(RETRY_DELAY);
					continue;
				}
			}
			throw new Exception(LastErrorMsg);
		}

        public bool ReadDateTime(OleDbDataReader D, int Field, out DateTime dt)
        {
            object value = D.GetValue(Field);
            if (value == System.DBNull.Value)
            {
                // On NULL, dt is set to the current UTC time only because an out parameter must be
                // assigned. Callers should use the returned flag.
                dt = DateTime.UtcNow;
                return false;
            }

            dt = (DateTime)value;
            return true;
        }

        /// <summary>
        /// Builds a Jet date literal between # marks. Invariant "G" formatting keeps the result
        /// independent of the machine culture. An invalid value becomes SQL NULL.
        /// </summary>
        public string GetSqlDateTime(DateTime dt, bool valid)
        {	// Need to generate: #yyyy-mm-dd hh:mm:ss# format
            if (valid)
            {
                return "#" + dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "#";
            }
            return "NULL";
        }


	// Auxillary methods to generate extension tables for constraints
		public void CreateExtensionTable(string ConstraintName, string ColumnDefs)
		{	// Create the table to hold parameters for the constraint
			string ExtensionTableName = ConstraintName + "_Constraint";

			// First, see if table already has been created - if so, no column changes are ever made
			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = @"SELECT ObservationID FROM " + ExtensionTableName + @";";
			bool TableExists = true;
			try
			{
				OleDbDataReader DR = m_CMD.ExecuteReader();
				DR.Close();
			}
			catch (Exception)
			{	// It doesn't exist, or the wrong columns defined, or whatever
				TableExists = false;
			}
			// If table already exists, skip this stuff
			if (TableExists)
			{
				return;
			}

			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = @"CREATE TABLE " + ExtensionTableName + @" (ObservationID INTEGER NOT NULL CONSTRAINT OIDIndex PRIMARY KEY);";
			SafeExecuteNonQuery(m_CMD);

			// Cascade delete removes a constraint's parameter row together with its observation.
			m_CMD.CommandText = @"ALTER TABLE " + ExtensionTableName + @" ADD CONSTRAINT OID" + ConstraintName + @"FK FOREIGN KEY (ObservationID) REFERENCES Observation (ID) ON UPDATE CASCADE ON DELETE CASCADE;";
			SafeExecuteNonQuery(m_CMD);

			// ColumnDefs has the form "Name=type[(size)],…", for example
			// "Alt=double,Label=string(20)". The size applies only to string and defaults to 50.
			string [] SplitDefinitions = ColumnDefs.Split(new Char[]{','});
			foreach (string SD in SplitDefinitions)
			{
				// An entry with no '=' makes OneColumn[1] throw IndexOutOfRange.
				string [] OneColumn = SD.Split(new Char[]{'='});
				string AlterQuery = @"ALTER TABLE " + ExtensionTableName + @" ADD COLUMN " + OneColumn[0].Trim() + @" ";
				string SubColumn =  OneColumn[1].Trim().ToLower();
				int StrSize, Lparen, Rparen;
				string NumStr;
				Lparen = SubColumn.IndexOf('(');
				if (Lparen == -1)
				{	// Some of these values don't have a specifier
					StrSize = 50;	// The default size for a string column
				}
				else
				{	// Some of these values have a specifier, so we need to separate 'em
					Rparen = SubColumn.IndexOf(')');
					if (Rparen == -1)
					{
						throw new Exception("Mismatched parentheses in string field size");
					}
					NumStr = SubColumn.Substring(Lparen+1, Rparen-Lparen-1);
					StrSize = Convert.ToInt32(NumStr);
					SubColumn = SubColumn.Substring(0, Lparen);
				}
				switch (SubColumn)
				{
					case "bool":
						AlterQuery += @"BIT";
						break;
					case "integer":
						AlterQuery += @"INTEGER";
						break;
					case "sky":
						AlterQuery += @"TINYINT";
						break;
					case "double":
						AlterQuery += @"FLOAT";
						break;
					case "string":
						AlterQuery += @"CHAR(" + StrSize + @")";
						break;
					default:
						// An unknown type name skips that column silently.
						AlterQuery = "";
						break;
				}
				if (AlterQuery != "")
				{
					// Columns are added as NOT NULL, so inserts must always supply every
					// parameter.
					AlterQuery += " NOT NULL;";
					m_CMD.CommandText = AlterQuery;
					SafeExecuteNonQuery(m_CMD);
				}
			}
		} // CreateExtensionTable

		[Serializable()]
		// Used by ChangeEventArgs structure to tell the event handler what type of change to process.
		public enum ChangeTypeValue
		{
			Addition = 0,
			Deletion = 1,
			/// <summary>
			/// The value 2 is not used.
			/// </summary>
			Modification = 3
		};

		[Serializable()]
		// Used by ChangeEventArgs structure to tell the event handler what object was added, deleted, or changed.
		public enum ObjectTypeValue
		{
			User = 0,
			Project = 1,
			Plan = 2,
			Observation = 3,
			Image = 4
		};
	}
}
