/*
 * Holds one row of the Observation table in memory, loads it column by column from an OleDb
 * reader, and writes it back with SQL UPDATE statements. All database work goes through the
 * command object borrowed from the Database instance. Each query sets the command's type, text and
 * parameters, runs it, then clears the parameters and resets the type to Text, so the next user
 * finds it in a known state. Per-observation Constraint objects are built lazily, one for each
 * index below the database's NumConstraints, and are saved together with the observation in
 * Update. ExportXml and ImportXml use the same element names, and an import ends with Update(true)
 * to store the values.
 */
using System;
using System.Data;
using System.Text;
using System.Data.OleDb;
using System.Xml;

namespace ALRINO.Scheduler
{
public class Observation
{
	/// <summary>
	/// The numeric values are what the Status column and the XML Status element hold, because both
	/// Update and ExportXml cast the enum to int, so renumbering a member changes the meaning of
	/// stored rows.
	/// </summary>
	public enum StatusValue
	{
		Pending = 0,
		Running = 1,
		Completed = 2,
		Failed = 3,
		Vetoed = 4,
		Disabled = 5
	}

	private Database m_DB;
	/// <summary>
	/// Shared with the Database and with other objects that use it; this class never disposes it
	/// and only resets its parameters and command type after each use.
	/// </summary>
	private OleDbCommand m_CMD;
	private Int32 m_ID;
	private Int32 m_PlanID;
	private String m_Name;
	private String m_Type;
	private String m_Description;
	private Int16 m_Sequence;
	private Boolean m_ImmediatelyAfterPrevious;
	private Int32 m_TimeFromPrevious;
	private Int32 m_TimingTolerance;
	private Int32 m_EstimatedTime;
	private DateTime m_Earliest;
	/// <summary>
	/// Each Valid flag pairs with the DateTime before it: GetSqlDateTime and ExportXml consult the
	/// flag, so the DateTime value is only meaningful while its flag is true.
	/// </summary>
	private Boolean m_EarliestValid;
	private DateTime m_Latest;
	private Boolean m_LatestValid;
	private StatusValue m_Status;
	private DateTime m_StartTime;
	private Boolean m_StartTimeValid;
	private DateTime m_CompletionTime;
	private Boolean m_CompletionTimeValid;
	private String m_FailureReason;
	private Double m_RA;
	private Double m_Dec;
	private Double m_PA;
	private String m_Elements;
	private String m_Planet;
	private Boolean m_OrbitalTracking;
	private Boolean m_FlatField;
	private Boolean m_AutoFocus;
	private Int32 m_SetCount;
	private Int32 m_SetsCompleted;
	private Boolean m_AcquireNow;
	/// <summary>
	/// Set to false by _load and Update and changed otherwise only through the Editing property.
	/// </summary>
	private Boolean m_Editing;
	/// <summary>
	/// Null until a constraint accessor first asks for it; Refresh sets it back to null so it is
	/// rebuilt from the database.
	/// </summary>
	private Constraint[] m_Constraints;

	/// <summary>
	/// The reader must already be positioned on a row whose columns follow the ordinal layout that
	/// _load expects.
	/// </summary>
	public Observation(OleDbDataReader D, Database DB)
	{
		m_DB = DB;
		m_CMD = m_DB.Command;
		_load(D);
	}

	/// <summary>
	/// Only drops the references; the shared command and the database stay usable by their other
	/// holders.
	/// </summary>
	~Observation()
	{
		m_CMD = null;
		m_DB = null;
	}

	/// <summary>
	/// Reads columns by ordinal 0 to 26, so any query feeding this must return them in exactly this
	/// order; text columns are read with GetString, which expects a non-null value.
	/// </summary>
	private void _load(OleDbDataReader D)
	{
		m_ID = D.GetInt32(0);
		m_PlanID = D.GetInt32(1);
		m_Name = D.GetString(2);
		m_Type = D.GetString(3);
		m_Description = D.GetString(4);
		m_Sequence = D.GetInt16(5);
		m_ImmediatelyAfterPrevious = D.GetBoolean(6);
		m_TimeFromPrevious = D.GetInt32(7);
		m_TimingTolerance = D.GetInt32(8);
		m_EstimatedTime = D.GetInt32(9);
		// ReadDateTime fills the out value and returns whether the column held a date, which
		// becomes the matching Valid flag.
		m_EarliestValid = m_DB.ReadDateTime(D, 10, out m_Earliest);
		m_LatestValid = m_DB.ReadDateTime(D, 11, out m_Latest);
		// The Int16 is cast straight to the enum with no range check.
		m_Status = (StatusValue)D.GetInt16(12);
		m_StartTimeValid = m_DB.ReadDateTime(D, 13, out m_StartTime);
		m_CompletionTimeValid = m_DB.ReadDateTime(D, 14, out m_CompletionTime);
		m_FailureReason = D.GetString(15);
		m_RA = D.GetDouble(16);
		m_Dec = D.GetDouble(17);
		m_PA = D.GetDouble(18);
		m_Elements = D.GetString(19);
		m_Planet = D.GetString(20);
		m_OrbitalTracking = D.GetBoolean(21);
		m_FlatField = D.GetBoolean(22);
		m_AutoFocus = D.GetBoolean(23);
		m_SetCount = D.GetInt32(24);
		m_SetsCompleted = D.GetInt32(25);
		m_AcquireNow = D.GetBoolean(26);
		// A reload discards any pending edit state and cached constraints, which are rebuilt on
		// next access against the new row.
		m_Editing = false;
		m_Constraints = null;
	}

	public Int32 ID
	{
		get { return m_ID; }
	}

	public Int32 PlanID
	{
		get { return m_PlanID; }
	}

	public String Name
	{
		get { return m_Name; }
		set { m_Name = value; }
	}

	public String Type
	{
		get { return m_Type;	}
		set { m_Type = value; }
	}

	public String Description
	{
		get { return m_Description; }
		set { m_Description = value; }
	}

	public Int16 Sequence
	{
		get { return m_Sequence; }
		set { m_Sequence = value;	}
	}

	public Boolean ImmediatelyAfterPrevious
	{
		get
		{
			return m_ImmediatelyAfterPrevious;
		}
		set
		{
			m_ImmediatelyAfterPrevious = value;
		}
	}

	public Int32 TimeFromPrevious
	{
		get { return m_TimeFromPrevious; }
		set { m_TimeFromPrevious = value; }
	}

	public Int32 TimingTolerance
	{
		get { return m_TimingTolerance; }
		set { m_TimingTolerance = value; }
	}

	public Int32 EstimatedTime
	{
		get { return m_EstimatedTime; }
		set { m_EstimatedTime = value; }
	}

	/// <summary>
	/// Assigning a date also marks it valid; to clear it, set EarliestValid to false, which leaves
	/// the old date in the field but stops it being written.
	/// </summary>
	public DateTime Earliest
	{
		get { return m_Earliest; }
		set
		{
			m_Earliest = value;
			m_EarliestValid = true;
		}
	}

	public Boolean EarliestValid
	{
		get { return m_EarliestValid; }
		set { m_EarliestValid = value; }
	}

	public DateTime Latest
	{
		get { return m_Latest; }
		set
		{
			m_Latest = value;
			m_LatestValid = true;
		}
	}

	public Boolean LatestValid
	{
		get { return m_LatestValid; }
		set { m_LatestValid = value; }
	}

	public StatusValue Status
	{
		get { return m_Status; }
		set { m_Status = value; }
	}

	public DateTime StartTime
	{
		get { return m_StartTime; }
		set
		{
			m_StartTime = value;
			m_StartTimeValid = true;
		}
	}

	public Boolean StartTimeValid
	{
		get { return m_StartTimeValid; }
		set	{ m_StartTimeValid = value; }
	}

	public DateTime CompletionTime
	{
		get { return m_CompletionTime; }
		set
		{
			m_CompletionTime = value;
			m_CompletionTimeValid = true;
		}
	}

	public Boolean CompletionTimeValid
	{
		get	{ return m_CompletionTimeValid; }
		set { m_CompletionTimeValid = value; }
	}

	public String FailureReason
	{
		get { return m_FailureReason; }
		set { m_FailureReason = value; }
	}

	public Double RA
	{
		get { return m_RA; }
		set { m_RA = value; }
	}

	public Double Dec
	{
		get { return m_Dec; }
		set	{ m_Dec = value; }
	}

	public Double PA
	{
		get { return m_PA; }
		set { m_PA = value; }
	}

	public String Elements
	{
		get { return m_Elements; }
		set { m_Elements = value; }
	}

	public String Planet
	{
		get { return m_Planet; }
		set { m_Planet = value; }
	}

	public Boolean FlatField
	{
		get { return m_FlatField; }
		set { m_FlatField = value; }
	}

	public Boolean OrbitalTracking
	{
		get { return m_OrbitalTracking; }
		set { m_OrbitalTracking = value; }
	}

	public Boolean AutoFocus
	{
		get { return m_AutoFocus; }
		set { m_AutoFocus = value; }
	}

	public Boolean AcquireNow
	{
		get { return m_AcquireNow; }
		set	{ m_AcquireNow = value; }
	}

	public Int32 SetCount
	{
		get { return m_SetCount; }
		set { m_SetCount = value;	}
	}

	public Int32 SetsCompleted
	{
		get	{ return m_SetsCompleted; }
		set { m_SetsCompleted = value; }
	}

	public Boolean Editing
	{
		get { return m_Editing; }
		set { m_Editing = value; }
	}

	/// <summary>
	/// Each call returns a new indexer over the same cached array, so changes made through it reach
	/// the constraints that Update saves.
	/// </summary>
	public ConstraintIndexer Constraints
	{
		get
		{
			if (m_Constraints == null)
			{
				m_Constraints = new Constraint[m_DB.NumConstraints];
				for (Int32 i = 0; i < m_DB.NumConstraints; i++)
					m_Constraints[i] = new Constraint(i, this, m_DB);
			}
			return new ConstraintIndexer(m_Constraints);
		}
	}

	/// <summary>
	/// Builds the same cache as Constraints and hands back the array itself.
	/// </summary>
	public Constraint[] ConstraintArray
	{
		get
		{
			if (m_Constraints == null)
			{
				m_Constraints = new Constraint[m_DB.NumConstraints];
				for (Int32 i = 0; i < m_DB.NumConstraints; i++)
					m_Constraints[i] = new Constraint(i, this, m_DB);
			}
			return m_Constraints;
		}
	}

	/// <summary>
	/// Index must lie from 0 to NumConstraints minus one, or the array access throws
	/// IndexOutOfRangeException.
	/// </summary>
	public Constraint GetConstraint(Int32 Index)
	{
		if (m_Constraints == null)
		{
			m_Constraints = new Constraint[m_DB.NumConstraints];
			for (Int32 i = 0; i < m_DB.NumConstraints; i++)
				m_Constraints[i] = new Constraint(i, this, m_DB);
		}
		return m_Constraints[Index];
	}

	/// <summary>
	/// Nothing is cached: every read runs the stored procedure again and returns a fresh list.
	/// </summary>
	public System.Collections.ArrayList Images
	{
		get
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectImagesByObservationID";
			m_CMD.Parameters.Add("ObservationID", OleDbType.Integer).Value = m_ID;
			System.Collections.ArrayList A = m_DB.SafeReadListImage(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return A;
		}
	}

	public Image RunningImage
	{
		get
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectRunningImageByObservationID";
			m_CMD.Parameters.Add("ObservationID", OleDbType.Integer).Value = m_ID;
			Image I = m_DB.SafeReadOptionalImage(m_CMD);
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return I;
		}
	}

	/// <summary>
	/// The stored procedure gives the image time of one set, which is multiplied by the planned set
	/// count; for example 300 with SetCount 4 gives 1200.
	/// </summary>
	public Int32 TotalImageTime
	{
		get
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectTotalImageTimeByObservationID";
			m_CMD.Parameters.Add("ObservationID", OleDbType.Integer).Value = m_ID;
			Int32 TotalTime = Convert.ToInt32(m_DB.SafeExecuteScalar(m_CMD));
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return (TotalTime * m_SetCount);
		}
	}

	/// <summary>
	/// Runs the same query as TotalImageTime but multiplies by the sets already done; 300 with
	/// SetsCompleted 3 gives 900, so the two values compared give progress.
	/// </summary>
	public Int32 CompletedImageTime
	{
		get
		{
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectTotalImageTimeByObservationID";
			m_CMD.Parameters.Add("ObservationID", OleDbType.Integer).Value = m_ID;
			Int32 TotalTime = Convert.ToInt32(m_DB.SafeExecuteScalar(m_CMD));
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return (TotalTime * m_SetsCompleted);
		}
	}

	/// <summary>
	/// Builds a new Plan on every read instead of keeping one.
	/// </summary>
	public Plan Plan
	{
		get
		{
			// Get the plan from the DB
			m_CMD.CommandType = CommandType.StoredProcedure;
			m_CMD.CommandText = "SelectPlanByID";
			m_CMD.Parameters.Add("PlanID", OleDbType.Integer).Value = m_PlanID;
			OleDbDataReader D = m_DB.SafeReadOneRow(m_CMD);
			// The Plan is constructed from the open reader, so the reader can only be closed after
			// this line.
			Plan P = new Plan(D, m_DB);
			D.Close();
			m_CMD.Parameters.Clear();
			m_CMD.CommandType = CommandType.Text;
			return P;
		}
	}

	public override String ToString()
	{
		return m_Name;
	}

	/// <summary>
	/// Writes every column of the row, then saves every constraint, clears Editing and fires a
	/// modification event; SetDirty goes into the Dirty column.
	/// </summary>
	public void Update(Boolean SetDirty)
	{
		m_CMD.CommandType = CommandType.Text;
		// Numbers and booleans are put into the SQL text, with doubles in the invariant culture so
		// the decimal separator is always a point. The six text fields are ? placeholders, and
		// OleDb binds them by position, not by name.
		m_CMD.CommandText = "UPDATE Observation SET " +
			"Name = ?, " +
			"Type = ?, " +
			"Description = ?, " +
			"Sequence = " + m_Sequence + ", " +
			"ImmediatelyAfterPrevious = " + m_ImmediatelyAfterPrevious + ", " +
			"TimeFromPrevious = " + m_TimeFromPrevious + ", " +
			"TimingTolerance = " + m_TimingTolerance + ", " +
			"EstimatedTime = " + m_EstimatedTime + ", " +
			"EarliestTime = " + m_DB.GetSqlDateTime(m_Earliest, m_EarliestValid) + ", " +
			"LatestTime = " + m_DB.GetSqlDateTime(m_Latest, m_LatestValid) + ", " +
			"Status = " + (int)m_Status + ", " +
			"StartTime = " + m_DB.GetSqlDateTime(m_StartTime, m_StartTimeValid) + ", " +
			"CompletionTime = " + m_DB.GetSqlDateTime(m_CompletionTime, m_CompletionTimeValid) + ", " +
			"FailureReason = ?, " +
			"RightAscension = " + m_RA.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " +
			"Declination = " + m_Dec.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " +
			"PositionAngle = " + m_PA.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " +
			"OrbitalElements = ?, " +
			"Planet = ?, " +
			"FlatField = " + m_FlatField + ", " +
			"OrbitalTracking = " + m_OrbitalTracking + ", " +
			"AutoFocus = " + m_AutoFocus + ", " +
			"SetCount = " + m_SetCount + ", " +
			"SetsCompleted = " + m_SetsCompleted + ", " +
			"AcquireNow = " + m_AcquireNow + ", " +
			"Dirty = " + SetDirty + " " +
			"WHERE ID=" + m_ID + ";";
		// These Add calls must stay in the order of the ? marks above: Name, Type, Description,
		// FailureReason, OrbitalElements, Planet. A null string is sent as an empty string.
		m_CMD.Parameters.Add("Name", OleDbType.VarWChar).Value = m_Name ?? "";
		m_CMD.Parameters.Add("Type", OleDbType.VarWChar).Value = m_Type ?? "";
		m_CMD.Parameters.Add("Description", OleDbType.VarWChar).Value = m_Description ?? "";
		m_CMD.Parameters.Add("FailureReason", OleDbType.VarWChar).Value = m_FailureReason ?? "";
		m_CMD.Parameters.Add("OrbitalElements", OleDbType.VarWChar).Value = m_Elements ?? "";
		m_CMD.Parameters.Add("Planet", OleDbType.VarWChar).Value = m_Planet ?? "";
		m_DB.SafeExecuteNonQuery(m_CMD);
		m_CMD.Parameters.Clear();

		// ConstraintArray builds the cache if needed, so every constraint is written, including
		// ones never touched.
		foreach (Constraint C in ConstraintArray)
			C.Update();

		m_Editing = false;

		m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Observation,
					Database.ChangeTypeValue.Modification, ID));
	}

	/// <summary>
	/// A narrower save for progress changes: only status, sets completed, AcquireNow and failure
	/// reason are written, Dirty is always set to True, and constraints and Editing are left alone.
	/// </summary>
	public void UpdateStatus()
	{
		m_CMD.CommandType = CommandType.Text;
		m_CMD.CommandText = "UPDATE Observation SET " +
			"Status = " + (int)m_Status + ", " +
			"SetsCompleted = " + m_SetsCompleted + ", " +
			"AcquireNow = " + m_AcquireNow + ", " +
			"FailureReason = ?, " +
			"Dirty = True WHERE ID=" + m_ID + ";";
		m_CMD.Parameters.Add("FailureReason", OleDbType.VarWChar).Value = m_FailureReason ?? "";
		m_DB.SafeExecuteNonQuery(m_CMD);
		m_CMD.Parameters.Clear();

		m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Observation, Database.ChangeTypeValue.Modification, ID));
	}

	/// <summary>
	/// Reloads the row by ID and replaces every field, which also resets Editing and discards
	/// unsaved edits made in memory.
	/// </summary>
	public void Refresh()
	{
		m_CMD.CommandType = CommandType.StoredProcedure;
		m_CMD.CommandText = "SelectObservationByID";
		m_CMD.Parameters.Add("ObservationID", OleDbType.Integer).Value = m_ID;
		OleDbDataReader D = m_DB.SafeReadOneRow(m_CMD);
		_load(D);
		D.Close();
		m_Constraints = null;
		m_CMD.Parameters.Clear();
		m_CMD.CommandType = CommandType.Text;
	}

	/// <summary>
	/// Writes one Observation element; empty optional strings and invalid dates are left out, so
	/// ImportXml leaves those fields unchanged.
	/// </summary>
	public void ExportXml(XmlTextWriter X)
	{
		X.WriteStartElement("Observation");
		X.WriteElementString("Name", m_Name);

		if (m_Type != "")
			X.WriteElementString("Type", m_Type);

		if (m_Description != "")
			X.WriteElementString("Description", m_Description);

		X.WriteElementString("Sequence", m_Sequence.ToString());
		X.WriteElementString("ImmediatelyAfterPrevious", m_ImmediatelyAfterPrevious.ToString());
		X.WriteElementString("TimeFromPrevious", m_TimeFromPrevious.ToString());
		X.WriteElementString("TimingTolerance", m_TimingTolerance.ToString());
		X.WriteElementString("EstimatedTime", m_EstimatedTime.ToString());

		// Dates use the sortable "s" format, which DateTime.Parse reads back in ImportXml.
		if (m_EarliestValid)
			X.WriteElementString("EarliestTime", m_Earliest.ToString("s"));

		if (m_LatestValid)
			X.WriteElementString("LatestTime", m_Latest.ToString("s"));

		// Status is written as its integer value, matching the Int16 parse in ImportXml.
		X.WriteElementString("Status", ((int)m_Status).ToString());

		if (m_StartTimeValid)
			X.WriteElementString("StartTime", m_StartTime.ToString("s"));

		if (m_CompletionTimeValid)
			X.WriteElementString("CompletionTime", m_CompletionTime.ToString("s"));

		if (m_FailureReason != "")
			X.WriteElementString("FailureReason", m_FailureReason);

		X.WriteElementString("RightAscension", m_RA.ToString(System.Globalization.CultureInfo.InvariantCulture));
		X.WriteElementString("Declination", m_Dec.ToString(System.Globalization.CultureInfo.InvariantCulture));
		X.WriteElementString("PositionAngle", m_PA.ToString(System.Globalization.CultureInfo.InvariantCulture));
		
		if (m_Elements != "")
			X.WriteElementString("OrbitalElements", m_Elements);

		if (m_Planet != "")
			X.WriteElementString("Planet", m_Planet);
			
		X.WriteElementString("FlatField", m_FlatField.ToString());
		X.WriteElementString("OrbitalTracking", m_OrbitalTracking.ToString());
		X.WriteElementString("AutoFocus", m_AutoFocus.ToString());
		X.WriteElementString("SetCount", m_SetCount.ToString());
		X.WriteElementString("SetsCompleted", m_SetsCompleted.ToString());

		// Add the constraints
		Boolean Found = false;
		// First checks for any active constraint so that the Constraints element is written only
		// when at least one will go into it.
		for (Int32 i = 0; i < ConstraintArray.Length; i++)
			if (Constraints[i].Active) { Found = true; break; }
		if (Found)
		{
			X.WriteStartElement("Constraints");
			for (Int32 i = 0; i < ConstraintArray.Length; i++)
			{
				Constraint C = Constraints[i];
				if (!(C.Active)) continue;
				// Each active constraint becomes an element named after it, and each parameter
				// becomes a child carrying its type and a 1-based column number, which ImportXml
				// turns back into an array index by subtracting 1.
				X.WriteStartElement(C.Name);
				for (Int32 j = 0; j < C.ParamName.Length; j++)
				{
					X.WriteStartElement(C.ParamName[j]);
					X.WriteAttributeString("type", C.ParamTypeString[j]);
					X.WriteAttributeString("column", (j + 1).ToString());
					switch (C.ParamTypeString[j])
					{
						// A True/False parameter is written as the text true, and ImportXml sets
						// it to true on seeing that type without reading the text.
						case "True/False":	X.WriteString("true"); break;
						// Other values use the invariant culture so they match the culture-aware
						// ChangeType in ImportXml.
						default:			X.WriteString(Convert.ToString(C.ParamValue[j], System.Globalization.CultureInfo.InvariantCulture)); break;
					}
					X.WriteEndElement();
				}				
				X.WriteEndElement();
			}
			X.WriteEndElement();
		}

		// Add the images
		foreach (Image I in this.Images)
			I.ExportXml(X);

		X.WriteEndElement();
	}

	/// <summary>
	/// The reader must be on the Observation start element; fields are then assigned in memory as
	/// their elements arrive, and the object is saved only once the loop ends.
	/// </summary>
	public void ImportXml(XmlTextReader X)
	{
		if ((X.NodeType != XmlNodeType.Element) && (X.Name != "Observation"))
			throw new Exception("Import sync error - Node not <Observation>");

		// Reads node by node until the matching end tag or the end of input, then Update(true)
		// writes everything and marks the row dirty.
		while (true)
		{
			// Read to the next field.
			if (!(X.Read())) break;

			// Stop reading if we have found the end of the element.
			if ((X.NodeType == XmlNodeType.EndElement) &&
				(X.Name == "Observation"))
				break;

			// If this is an image, create a new image and read it.
			if (X.Name == "ImageSet")
			{
				// Each ImageSet is added to the database under this observation's ID straight
				// away, before the observation itself is saved, and the image reads its own nodes.
				Image I = m_DB.AddNewImage(m_ID);
				I.ImportXml(X);
				continue;
			}

			// The element name is saved here because the reads below move the reader off this
			// element.
			String Name = X.Name;
			if (Name == "Constraints")
			{
				// An empty Constraints element holds no constraints, so nothing is read and the
				// loop goes on to the next field.
				if (!(X.IsEmptyElement))
				{
					while (true)
					{
						// Read to the next field (<Name>)
						if (!(X.Read())) break;

						// Stop reading if we have found the end of the Constraints.
						if ((X.NodeType == XmlNodeType.EndElement) && 
							(X.Name == Name))
							break;

						// We have found a new constraint
						Constraint C = Constraints[X.Name];

						// read all the constraint parameters
						for (Int32 i=0; i<C.ParamName.Length; i++)
						{
							// skip over the element start
							if (!(X.Read())) break;

							// get the column
							Int32 Column = Int32.Parse(X.GetAttribute("column")) - 1;

							// get the type
							String Type = X.GetAttribute("type");

							// skip over the text node
							if (!(X.Read())) break;

							// get the parameter value
							String Text = X.Value;

							// skip over the text end
							if (!(X.Read())) break;

							// convert the value and set it in the parameter's array
							switch (Type)
							{
								// The stored column, not the loop index, selects the slot; Sky
								// values become integers and all others are converted to the type
								// the constraint declares for that column.
								case "True/False":	C.ParamValue[Column] = true; break;
								case "Sky":			C.ParamValue[Column] = Int32.Parse(Text); break;
								default:			C.ParamValue[Column] = Convert.ChangeType(Text,
																				C.ParamType[Column], System.Globalization.CultureInfo.InvariantCulture); break;
							}
						}

						// skip over the end of the constraint
						if (!(X.Read())) break;
					}
				}
				// The constraint block is fully consumed, so the field switch below is skipped.
				continue;
			}

			// An empty element such as <Name/> stands for an empty string.
			String Value = "";
			// A non-empty field is expected to be exactly start tag, one text node and end tag;
			// anything else in between would shift these reads.
			if (!(X.IsEmptyElement))
			{
				// Skip another node on to the text node.
				if (!(X.Read())) break;

				// Get the value text of this element
				Value = X.Value;

				// Skip another node on to the end tag of the element.
				if (!(X.Read())) break;
			}

			// Read the data into the correct field.
			switch (Name)
			{
				// Element names not listed here fall through the switch and are ignored.
				case "Name":						m_Name = Value; break;
				case "Type":						m_Type = Value; break;
				case "Description":					m_Description = Value; break;
				// Decimals are parsed in the invariant culture that ExportXml writes them in.
				case "Sequence":					m_Sequence = Int16.Parse(Value); break;
				case "ImmediatelyAfterPrevious":	m_ImmediatelyAfterPrevious = Boolean.Parse(Value); break;
				case "TimeFromPrevious":			m_TimeFromPrevious = Int32.Parse(Value); break;
				case "TimingTolerance":				m_TimingTolerance = Int32.Parse(Value); break;
				case "EstimatedTime":				m_EstimatedTime = Int32.Parse(Value); break;
				// Parsing a date also marks it valid, so a date in the XML overrides an unset date
				// in memory.
				case "EarliestTime":				m_Earliest = DateTime.Parse(Value);
													m_EarliestValid = true; break;
				case "LatestTime":					m_Latest = DateTime.Parse(Value);
													m_LatestValid = true; break;
				case "Status":						m_Status = (StatusValue)Int16.Parse(Value); break;
				case "StartTime":					m_StartTime = DateTime.Parse(Value);
													m_StartTimeValid = true; break;
				case "CompletionTime":				m_CompletionTime = DateTime.Parse(Value);
													m_CompletionTimeValid = true; break;
				case "FailureReason":				m_FailureReason = Value; break;
				case "RightAscension":				m_RA = Double.Parse(Value, System.Globalization.CultureInfo.InvariantCulture); break;
				case "Declination":					m_Dec = Double.Parse(Value, System.Globalization.CultureInfo.InvariantCulture); break;
				case "PositionAngle":				m_PA = Double.Parse(Value, System.Globalization.CultureInfo.InvariantCulture); break;
				case "OrbitalElements":				m_Elements = Value; break;
				case "Planet":						m_Planet = Value; break;
				case "FlatField":					m_FlatField = Boolean.Parse(Value); break;
				case "OrbitalTracking":				m_OrbitalTracking = Boolean.Parse(Value); break;
				case "AutoFocus":					m_AutoFocus = Boolean.Parse(Value); break;
				case "SetCount":					m_SetCount = Int32.Parse(Value); break;
				case "SetsCompleted":				m_SetsCompleted = Int32.Parse(Value); break;
			}
		}

		// put it in the database
		this.Update(true);
	}
}
}
