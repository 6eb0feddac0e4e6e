/*
 * Wraps one row of the Plan table: it caches the columns in fields, writes them back with text
 * SQL, and runs stored procedures for the plan's observations, its project and its status changes.
 * A Plan is built from a data reader already positioned on a row. _load copies the columns by
 * ordinal, so every query that feeds it must return the columns in that order. Each database call
 * reuses the one command object taken from the Database wrapper and clears its parameters
 * afterwards. Writes and status procedures raise a Plan modification event, and ExportXml and
 * ImportXml carry the fields plus the plan's observations through XML.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using System.Collections;

namespace ALRINO.Scheduler
{
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	#region Wrapper Classes

	/////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Plan wrapper class
	/// </summary>
	public class Plan
	{
		/////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Plan status enumerated value
		/// </summary>
		public enum StatusValue { Pending, Deferred, Running, Completed, Failed, Disabled };

		/////////////////////////////////////////////////////////////////////
		#region Constructors and Destructors

		/////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>
		/// <param name="D">Open data reader positioned at a valid row</param>
		/// <param name="DB">Main database wrapper object</param>
		public Plan(OleDbDataReader D, Database DB)
		{
			// The wrapper must be stored before _load runs, because _load calls m_DB.ReadDateTime
			// for the optional date columns.
			m_DB = DB;
			// This command object is kept for the object's lifetime and reconfigured by every
			// query below. Each query clears its parameters when done so that they are not sent
			// with the next statement run on it.
			m_CMD = m_DB.Command;
			_load(D);
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Destructor</summary>
		~Plan()
		{
			// Only drops the references to the wrapper and its command; nothing else is released
			// here.
			m_CMD = null;
			m_DB = null;
		}

		//--------------------------------------------------------------------
		/// <summary>Load data objects</summary>
		/// <param name="D">Open data reader positioned at a valid row</param>
		private void _load(OleDbDataReader D)
		{
			// Columns are read by position 0 to 19, so this order must match the reader passed to
			// the constructor and the one from SelectPlanByID used by Refresh. A NULL in a column
			// read with GetString, GetInt32 or the like makes that call throw.
			m_ID				= D.GetInt32(0);
			m_ProjectID			= D.GetInt32(1);
			m_Name				= D.GetString(2);
			m_Description		= D.GetString(3);
			m_BasePriority		= D.GetInt16(4);
			m_Priority			= D.GetDouble(5);
			// For each optional time, ReadDateTime's return value becomes the matching Valid flag,
			// while the time itself comes back through the out argument.
			m_TimeStampValid	= m_DB.ReadDateTime(D, 6, out m_TimeStamp);
			m_TimeSpan			= D.GetInt32(7);
			m_EarliestValid		= m_DB.ReadDateTime(D, 8, out m_Earliest);
			m_LatestValid		= m_DB.ReadDateTime(D, 9, out m_Latest);
			m_RunAtTime			= D.GetBoolean(10);
			m_RetryCount		= D.GetInt16(11);
			// The stored short is cast straight to the enum, so the numbers follow declaration
			// order: Pending is 0, Running 2, Disabled 5. Reordering StatusValue would change the
			// meaning of every stored status.
			m_Status			= (StatusValue)(D.GetInt16(12));
			m_StartTimeValid	= m_DB.ReadDateTime(D, 13, out m_StartTime);
			m_CompletionTimeValid	= m_DB.ReadDateTime(D, 14, out m_CompletionTime);
			m_FailureReason		= D.GetString(15);
			m_DeferralExpiresValid	= m_DB.ReadDateTime(D, 16, out m_DeferralExpires);
			m_Considered		= D.GetBoolean(17);
			m_AllowExpiresValid	= m_DB.ReadDateTime(D, 18, out m_AllowExpires);
			m_BestEfforts		= D.GetBoolean(19);
			// A freshly loaded plan starts as not being edited, so Refresh also clears this flag.
			m_Editing			= false;
		}

		#endregion

		/////////////////////////////////////////////////////////////////////
		#region Internal Database and Command objects

		private Database     m_DB;
		private OleDbCommand m_CMD;

		/////////////////////////////////////////////////////////////////////
		#endregion

		/////////////////////////////////////////////////////////////////////
		#region Member Fields

		protected int m_ID;
		private int m_ProjectID;
		private string m_Name;
		private string m_Description;
		private short m_BasePriority;
		private double m_Priority;
		private bool m_BestEfforts;
		/// <summary>
		/// Each DateTime field here has a Valid partner. Update passes the pair to GetSqlDateTime,
		/// and ExportXml writes the element only when the flag is true.
		/// </summary>
		private DateTime m_TimeStamp;
		private bool m_TimeStampValid;
		private int m_TimeSpan;
		private DateTime m_Earliest;
		private bool m_EarliestValid;
		private DateTime m_Latest;
		private bool m_LatestValid;
		private bool m_RunAtTime;
		private short m_RetryCount;
		private StatusValue m_Status;
		private DateTime m_StartTime;
		private bool m_StartTimeValid;
		private DateTime m_CompletionTime;
		private bool m_CompletionTimeValid;
		private string m_FailureReason;
		private DateTime m_DeferralExpires;
		private bool m_DeferralExpiresValid;
		private DateTime m_AllowExpires;
		private bool m_AllowExpiresValid;
		private bool m_Considered;
		/// <summary>
		/// Cleared by _load and by Update; UpdateStatus leaves it as it is, and no other code here
		/// reads it.
		/// </summary>
		private bool m_Editing;

		/////////////////////////////////////////////////////////////////////
		#endregion

		/////////////////////////////////////////////////////////////////////
		#region Data Items

		/////////////////////////////////////////////////////////////////////
		/// <summary>Plan ID</summary>
		public int ID
		{
			// ID and ProjectID have no setters and come only from _load. ID keys every stored
			// procedure call and the WHERE clause of both updates.
			get { return m_ID; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Project ID</summary>
		public int ProjectID
		{
			get { return m_ProjectID; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Plan name</summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Plan description</summary>
		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Plan base priority</summary>
		/// <remarks>Set by user</remarks>
		public short BasePriority
		{
			get { return m_BasePriority; }
			set { m_BasePriority = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Plan time dependent priority</summary>
		/// <remarks>Evaluated by scheduler</remarks>
		public double Priority
		{
			get { return m_Priority; }
			set { m_Priority = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Execute plan with best efforts if possible</summary>
		public bool BestEfforts
		{
			get { return m_BestEfforts; }
			set { m_BestEfforts = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Time stamp</summary>
		/// <seealso cref="TimeStampValid"/>
		public DateTime TimeStamp
		{
			get { return m_TimeStamp; }
			// Assigning a time also marks it valid. Earliest, Latest, StartTime, CompletionTime,
			// DeferralExpires and AllowExpires follow the same pattern.
			set	{ m_TimeStamp = value; m_TimeStampValid = true; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Time stamp valid</summary>
		/// <seealso cref="TimeStamp"/>
		public bool TimeStampValid
		{
			get { return m_TimeStampValid; }
			// Setting false hides the stored time from Update and ExportXml without resetting it,
			// so setting it back to true brings the old value back.
			set	{ m_TimeStampValid = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Duration, seconds</summary>
		public int TimeSpan
		{
			get { return m_TimeSpan; }
			set { m_TimeSpan = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Earliest start time</summary>
		/// <seealso cref="EarliestValid"/>
		public DateTime Earliest
		{
			get { return m_Earliest; }
			set
			{
				m_Earliest = value;
				m_EarliestValid = true;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Earliest start time valid</summary>
		/// <seealso cref="Earliest"/>
		public bool EarliestValid
		{
			get { return m_EarliestValid; }
			set { m_EarliestValid = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Latest start time</summary>
		/// <seealso cref="LatestValid"/>
		public DateTime Latest
		{
			get { return m_Latest; }
			set
			{
				m_Latest = value;
				m_LatestValid = true;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Latest start time valid</summary>
		/// <seealso cref="Latest"/>
		public bool LatestValid
		{
			get { return m_LatestValid; }
			set { m_LatestValid = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Run at the earliest start time as soon as conditions are met</summary>
		/// <remarks>If false, schedule as soon as possible, but before the latest start time</remarks>
		public bool RunAtTime
		{
			get { return m_RunAtTime; }
			set { m_RunAtTime = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Number of retries after a failure</summary>
		public short RetryCount
		{
			get { return m_RetryCount; }
			set { m_RetryCount = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Plan status</summary>
		public StatusValue Status
		{
			get { return m_Status; }
			// Only changes the field. Update or UpdateStatus must run to store it, and Disable and
			// Resubmit overwrite it from the database through Refresh.
			set { m_Status = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Start time</summary>
		/// <seealso cref="StartTimeValid"/>
		public DateTime StartTime
		{
			get { return m_StartTime; }
			set	{ m_StartTime = value; m_StartTimeValid = true; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Start time valid</summary>
		/// <seealso cref="StartTime"/>
		public bool StartTimeValid
		{
			get { return m_StartTimeValid; }
			set	{ m_StartTimeValid = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Completion time</summary>
		/// <seealso cref="CompletionTimeValid"/>
		public DateTime CompletionTime
		{
			get { return m_CompletionTime; }
			set	{ m_CompletionTime = value; m_CompletionTimeValid = true; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Completion time valid</summary>
		/// <seealso cref="CompletionTime"/>
		public bool CompletionTimeValid
		{
			get { return m_CompletionTimeValid; }
			set	{ m_CompletionTimeValid = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Failure reason</summary>
		public string FailureReason
		{
			get { return m_FailureReason; }
			set { m_FailureReason = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Time deferral expires</summary>
		/// <seealso cref="DeferralExpiresValid"/>
		public DateTime DeferralExpires
		{
			get { return m_DeferralExpires; }
			set
			{
				m_DeferralExpires = value;
				m_DeferralExpiresValid = true;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Deferral expires valid</summary>
		/// <seealso cref="DeferralExpires"/>
		public bool DeferralExpiresValid
		{
			get { return m_DeferralExpiresValid; }
			set	{ m_DeferralExpiresValid = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Time data collection is allowed</summary>
		/// <seealso cref="AllowExpiresValid"/>
		public DateTime AllowExpires
		{
			get { return m_AllowExpires; }
			set
			{
				m_AllowExpires = value;
				m_AllowExpiresValid = true;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Allow expires valid</summary>
		/// <seealso cref="AllowExpires"/>
		public bool AllowExpiresValid
		{
			get { return m_AllowExpiresValid; }
			set	{ m_AllowExpiresValid = value; }
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Considered by scheduler</summary>
		public bool Considered
		{
			get { return m_Considered; }
			set { m_Considered = value; }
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
		#region Plan Queries

		/////////////////////////////////////////////////////////////////////
		/// <summary>Observations</summary>
		public ArrayList Observations
		{
			get 
			{
				// Each access to this property runs a stored procedure keyed by the plan ID, so
				// reading it twice queries twice.
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectObservationsForPlan";
				m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
				ArrayList Result = m_DB.SafeReadListObservation(m_CMD);
				// Clearing here keeps the PlanID parameter from being sent with whatever statement
				// next runs on the shared command.
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return Result;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Remaining observations</summary>
		public ArrayList RemainingObservations
		{
			get 
			{
				// Same sequence as Observations with a separate procedure; which observations
				// count as remaining is decided in the database, not here.
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectRemainingObservationsForPlan";
				m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
				ArrayList Result = m_DB.SafeReadListObservation(m_CMD);
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return Result;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>First observation</summary>
		public Observation FirstObservation
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectFirstObservation";
				m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
				Observation Result = m_DB.SafeReadOptionalObservation(m_CMD);
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return Result;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Size of FirstObservation's set</summary>
		public int FirstObservationSetCount
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectFirstObservationSetCount";
				m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
				// Any exception from the call or the cast gives a count of 0. That covers a
				// failing query, a null result, and a result boxed as another type such as long,
				// which the (int) unboxing cannot convert.
				int i;
				try
				{
					i = (int)m_DB.SafeExecuteScalar(m_CMD);
				}
				catch (Exception)
				{
					i = 0;
				}
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return i;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Next observation</summary>
		public Observation NextObservation
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectNextObservation";
				m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
				Observation Result = m_DB.SafeReadOptionalObservation(m_CMD);
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return Result;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Count all observations</summary>
		public int ObservationCount
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "CountObservationsForPlan";
				m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
				// Unlike FirstObservationSetCount, nothing is caught here, so a failed query or a
				// result that is not a boxed int reaches the caller as an exception.
				int nResult = (int)m_DB.SafeExecuteScalar(m_CMD);
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return nResult;
			}
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Associated project</summary>
		public Project Project
		{
			get
			{
				m_CMD.CommandType = CommandType.StoredProcedure;
				m_CMD.CommandText = "SelectProjectByID";
				m_CMD.Parameters.Add("ProjectID", OleDbType.Integer).Value = m_ProjectID;
				// Looks the project up by the stored ProjectID and builds a Project from the
				// reader's current row. The reader is closed once the Project has been built, and
				// each access creates a new Project object.
				OleDbDataReader D = m_DB.SafeReadOneRow(m_CMD);
				Project Result = new Project(D, m_DB);
				D.Close();
				m_CMD.Parameters.Clear();
				m_CMD.CommandType = CommandType.Text;
				return Result;
			}
		}

		/////////////////////////////////////////////////////////////////////
		#endregion

		/////////////////////////////////////////////////////////////////////
		/// <summary>Cast to string</summary>
		public override string ToString()
		{
			// String formatting of a plan shows its name, which is null if Name was set to null.
			return m_Name;
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Update remote object</summary>
		public void Update(bool SetDirty)
		{
			// Name, Description and FailureReason go in as positional ? placeholders, which OleDb
			// binds in the order parameters are added. The three Parameters.Add calls must
			// therefore stay in the same order as the placeholders in the text.
			m_CMD.CommandType = CommandType.Text;
			// The other values are concatenated into the SQL. Booleans become True or False, and
			// Status is written as its short value, so Running gives 2. Priority uses the
			// invariant culture, so 2.5 becomes 2.5 and not 2,5, which would add a comma to the
			// SET list. Optional times go through GetSqlDateTime with their Valid flags, and
			// SetDirty is written to Dirty as given.
			m_CMD.CommandText = "UPDATE Plan SET Name = ?"
				+ ", Description = ?"
				+ ", BasePriority = " + m_BasePriority
				+ ", Priority = " + m_Priority.ToString(System.Globalization.CultureInfo.InvariantCulture)
				+ ", BestEfforts = " + m_BestEfforts
				+", TimeStamp_ = " + m_DB.GetSqlDateTime(m_TimeStamp, m_TimeStampValid)
				+ ", TimeSpan = " + m_TimeSpan
				+ ", EarliestTime = " + m_DB.GetSqlDateTime(m_Earliest, m_EarliestValid)
				+ ", LatestTime = " + m_DB.GetSqlDateTime(m_Latest, m_LatestValid)
				+ ", RunAtTime = " + m_RunAtTime
				+ ", RetryCount = " + m_RetryCount
				+ ", Status = " + ((short)m_Status)
				+ ", StartTime = " + m_DB.GetSqlDateTime(m_StartTime, m_StartTimeValid)
				+ ", CompletionTime = " + m_DB.GetSqlDateTime(m_CompletionTime, m_CompletionTimeValid)
				+ ", FailureReason = ?"
				+ ", DeferralExpires = " + m_DB.GetSqlDateTime(m_DeferralExpires, m_DeferralExpiresValid)
				+ ", AllowExpires = " + m_DB.GetSqlDateTime(m_AllowExpires, m_AllowExpiresValid)
				+ ", Dirty = " + SetDirty
				+ ", Considered = " + m_Considered
				+ " WHERE ID=" + m_ID + ";";
			// A null name, description or failure reason is stored as an empty string.
			m_CMD.Parameters.Add("Name", OleDbType.VarWChar).Value = m_Name ?? "";
			m_CMD.Parameters.Add("Description", OleDbType.VarWChar).Value = m_Description ?? "";
			m_CMD.Parameters.Add("FailureReason", OleDbType.VarWChar).Value = m_FailureReason ?? "";
			m_DB.SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			// Editing ends only after the statement has run. The event then carries the plan's ID
			// as a Plan modification.
			m_Editing = false;
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Plan, Database.ChangeTypeValue.Modification, ID));
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Update only status</summary>
		public void UpdateStatus()
		{
			// Writes only status, failure reason, the two expiry times and Considered, and always
			// sets Dirty to True. Name, priorities and the schedule times in the row are left
			// alone.
			m_CMD.CommandType = CommandType.Text;
			m_CMD.CommandText = "UPDATE Plan SET Status = " + (short)m_Status
				+ ", FailureReason = ?"
				+ ", DeferralExpires = " + m_DB.GetSqlDateTime(m_DeferralExpires, m_DeferralExpiresValid)
				+ ", AllowExpires = " + m_DB.GetSqlDateTime(m_AllowExpires, m_AllowExpiresValid)
				+ ", Dirty = True, Considered = " + m_Considered
				+ " WHERE ID=" + m_ID + ";";
			// FailureReason is the single ? placeholder, bound from the only parameter added.
			m_CMD.Parameters.Add("FailureReason", OleDbType.VarWChar).Value = m_FailureReason ?? "";
			m_DB.SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			// Raises the same modification event as Update but leaves m_Editing as it was.
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Plan, Database.ChangeTypeValue.Modification, ID));
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Refresh Plan data from database</summary>
		/// <remarks>Used after remote editing</remarks>
		public void Refresh()
		{
			// Reloads every field, so unsaved changes made through the setters are lost and _load
			// clears m_Editing.
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectPlanByID";
			m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
			OleDbDataReader D = m_DB.SafeReadOneRow(m_CMD);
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
			// Start <Plan> element
			X.WriteStartElement("Plan");
			// Name
			X.WriteElementString("Name", m_Name);
			// Optional Description
			if (m_Description != "")
			{
				// Optional strings are skipped only when exactly equal to "". On import an absent
				// element sets nothing, so the target plan keeps its own value.
				X.WriteElementString("Description", m_Description);
			}
			// Base priority
			X.WriteElementString("BasePriority", m_BasePriority.ToString());
			// Priority
			X.WriteElementString("Priority", m_Priority.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			// Optional time stamp
			if (m_TimeStampValid)
			{
				// Times use the sortable "s" pattern and are written only when their Valid flag is
				// true. Priority, written above with "0.00", is rounded to two decimals, for
				// example 3.14159 becomes 3.14, so a re-imported plan can differ slightly.
				X.WriteElementString("TimeStamp", m_TimeStamp.ToString("s"));
			}
			// Time span
			X.WriteElementString("TimeSpan", m_TimeSpan.ToString());
			// Optional Earliest
			if (m_EarliestValid)
			{
				X.WriteElementString("EarliestTime", m_Earliest.ToString("s"));
			}
			// Optional Latest
			if (m_LatestValid)
			{
				X.WriteElementString("LatestTime", m_Latest.ToString("s"));
			}
			// Run At Time
			X.WriteElementString("RunAtTime", m_RunAtTime.ToString());
			// Retry count
			X.WriteElementString("RetryCount", m_RetryCount.ToString());
			// Status
			X.WriteElementString("Status", ((int)m_Status).ToString());
			// Optional Start Time
			if (m_StartTimeValid)
			{
				// Status, written just above as its number, and the True/False text of RunAtTime
				// and BestEfforts are the forms ImportXml parses back.
				X.WriteElementString("StartTime", m_StartTime.ToString("s"));
			}
			// Optional Completion Time
			if (m_CompletionTimeValid)
			{
				X.WriteElementString("CompletionTime", m_CompletionTime.ToString("s"));
			}
			// Optional Failure Reason
			if (m_FailureReason != "")
			{
				// Same rule as Description: an empty failure reason produces no element.
				X.WriteElementString("FailureReason", m_FailureReason);
			}
			// Optional Deferral Expires
			if (m_DeferralExpiresValid)
			{
				X.WriteElementString("DeferralExpires", m_DeferralExpires.ToString("s"));
			}
			// Optional Allow Expires
			if (m_AllowExpiresValid)
			{
				X.WriteElementString("AllowExpires", m_AllowExpires.ToString("s"));
			}
			// Best Efforts
			X.WriteElementString("BestEfforts", m_BestEfforts.ToString());

			// For each observation in the plan, write XML rep.
			foreach (Observation O in Observations)
			{
				// Observations queries the database again here. Each observation writes its own
				// element nested inside <Plan>, after all the plan fields.
				O.ExportXml(X);
			}

			// End of Plan element
			X.WriteEndElement();
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Read data into local parameters from XML stream</summary>
		/// <param name="X"></param>
		public void ImportXml(XmlTextReader X)
		{
			// The reader is expected on the <Plan> start element, and the loop consumes nodes up
			// to the matching </Plan>. An <Observation> element adds a new observation row for
			// this plan at once, before the plan itself is saved.
			if (X.NodeType != XmlNodeType.Element && X.Name != "Plan")
				{ throw new Exception("Import sync error - Node not <Plan>"); }

			// Read data until we reach end of element
			while (X.Read())
			{
				// Check if we've reached end of element
				if (X.NodeType == XmlNodeType.EndElement && X.Name == "Plan")
					{ break; }
				else if (X.Name == "Observation")
				{
					// Start of Observation, make a new one;
					Observation O = m_DB.AddNewObservation(m_ID);
					// Read the rest of the observation
					O.ImportXml(X);
				}
				else
				{
					// Save the name
					string name = X.Name;
					// An empty element such as <Name/> has no body and no end tag
					string val = "";
					// For an element with content, the reader moves to the text node for the value
					// and then to the end tag, so the next loop turn starts after the element. An
					// empty element leaves val as "", which text fields accept but the number,
					// bool and date parses reject with a FormatException. If input ends
					// mid-element, the break leaves the loop and the fields read so far are still
					// saved.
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
					// Add cases here for each portion of Plan that will be imported
					switch(name)
					{
						// Each known name sets one field. Fields whose element is absent keep
						// their current values, and Valid flags are only set to true here, never
						// cleared.
						case "Name":
							m_Name = val;
							break;
						case "Description":
							m_Description = val;
							break;
						case "BasePriority":
							m_BasePriority = Int16.Parse(val);
							break;
						case "Priority":
							// The invariant culture matches the format ExportXml writes, so the
							// decimal point always parses.
							m_Priority = Double.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
							break;
						case "BestEfforts":
							m_BestEfforts = bool.Parse(val);
							break;
						case "TimeStamp":
							// DateTime.Parse here uses the current culture, unlike the Priority
							// parse above.
							m_TimeStamp = DateTime.Parse(val);
							m_TimeStampValid = true;
							break;
						case "TimeSpan":
							m_TimeSpan = Int32.Parse(val);
							break;
						case "EarliestTime":
							m_Earliest = DateTime.Parse(val);
							m_EarliestValid = true;
							break;
						case "LatestTime":
							m_Latest = DateTime.Parse(val);
							m_LatestValid = true;
							break;
						case "RunAtTime":
							m_RunAtTime = bool.Parse(val);
							break;
						case "RetryCount":
							m_RetryCount = Int16.Parse(val);
							break;
						case "Status":
							// The parsed number is cast without a range check, so a value such as
							// 9 yields a StatusValue with no name.
							m_Status = (StatusValue)Int16.Parse(val);
							break;
						case "StartTime":
							m_StartTime = DateTime.Parse(val);
							m_StartTimeValid = true;
							break;
						case "CompletionTime":
							m_CompletionTime = DateTime.Parse(val);
							m_CompletionTimeValid = true;
							break;
						case "FailureReason":
							m_FailureReason = val;
							break;
						case "DeferralExpires":
							m_DeferralExpires = DateTime.Parse(val);
							m_DeferralExpiresValid = true;
							break;
						case "AllowExpires":
							m_AllowExpires = DateTime.Parse(val);
							m_AllowExpiresValid = true;
							break;
			  
						// Unknown elements are ignored, but their text and end tag were already
						// consumed above, so the loop stays in step. After the loop, Update(true)
						// writes every field, marks the row dirty and raises the change event.
						default:
							// Unknown - do nothing
							break;
					}
				}
			}
			// Save to database
			Update(true);
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Disable this plan</summary>
		public void Disable()
		{
			// execute stored procedure
			m_CMD.CommandType = CommandType.StoredProcedure;
			// The procedure changes the row in the database, then Refresh reloads all fields from
			// it, dropping any unsaved local edits.
			m_CMD.CommandText = "SetPlanDisabledByID";
			m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
			m_DB.SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;

			// update member parameters from database
			Refresh();
			// The event comes after Refresh, so this object already holds the reloaded values when
			// it is raised.
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Plan, Database.ChangeTypeValue.Modification, ID));
		}

		/////////////////////////////////////////////////////////////////////
		/// <summary>Resubmit this plan, even if completed</summary>
		public void Resubmit()
		{
			// execute stored procedure
			m_CMD.CommandType = CommandType.StoredProcedure;
			// Same sequence as Disable with SetPlanPendingByID. What that procedure changes is
			// decided in the database, and the reloaded fields show the result.
			m_CMD.CommandText = "SetPlanPendingByID";
			m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_ID;
			m_DB.SafeExecuteNonQuery(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;

			// update member parameters from database
			Refresh();
			m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Plan, Database.ChangeTypeValue.Modification, ID));
		}

		/////////////////////////////////////////////////////////////////////
		#endregion
	}

	/////////////////////////////////////////////////////////////////////
	#endregion
}
