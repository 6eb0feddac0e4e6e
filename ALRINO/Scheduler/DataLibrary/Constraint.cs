/*
 * Reads and writes the parameter values that one observation holds for one named constraint. Those
 * values live in a table called the constraint name plus "_Constraint", keyed by ObservationID.
 * The constructor takes the name and parameter count from the Database's per-index tables, then
 * loads one row into m_ParamValue, retrying on failure. The constraint is active while its first
 * value is non-null. Update follows the same rule: it deletes the row when the first value is
 * null, and otherwise updates or inserts it. The parameter names and types come from the Database
 * by m_Index, so they must line up with the table's columns.
 */
using System;
using System.Data;			// ADO.NET
using System.Data.OleDb;	// ADO.NET

namespace ALRINO.Scheduler
{
    public class Constraint
    {
        // Database state vars
        private Observation m_Parent;
        private Database m_DB;

        // Data vars
        private int m_Index;
        private string m_Name;

        /// <summary>
        /// Taken from DB.ConstraintParamCounts by index. It sizes m_ParamValue and bounds every
        /// loop over the parameters.
        /// </summary>
        private short m_NumParams;
        /// <summary>
        /// One slot per parameter, with null meaning unset. Slot 0 alone decides Active and whether
        /// Update keeps a row.
        /// </summary>
        private object[] m_ParamValue;

        // Constructor
        public Constraint(int Index, Observation Parent, Database DB)
        // Index: the numeric index of the constraint
        // Parent: the observation we belong to
        {
            m_Index = Index;
            m_Name = DB.ConstraintNames[Index];
            m_NumParams = DB.ConstraintParamCounts[Index];
            m_Parent = Parent;
            m_DB = DB;

            // now query the database for stored values for this constraint
            OleDbCommand CMD = new OleDbCommand();
            CMD.Connection = DB.Connection;
            CMD.Transaction = DB.Transaction;
            CMD.CommandType = CommandType.Text;
            // The table name comes from m_Name and the row is chosen by the parent observation's
            // ID.
            CMD.CommandText = "SELECT * FROM " + m_Name + "_Constraint WHERE ObservationID = " + m_Parent.ID;

            OleDbDataReader QueryResults = null;

            // Each attempt that throws is retried after Database.RETRY_DELAY, up to
            // Database.RETRY_COUNT attempts. If RETRY_COUNT is zero or less, no attempt runs and
            // the check after the loop throws.
            for (int TryNum = 0; TryNum < Database.RETRY_COUNT; TryNum++)
            {
                try
                {
                    QueryResults = CMD.ExecuteReader();
                    // Allocated inside the try, so each retry starts from a fresh array rather
                    // than a partly filled one.
                    m_ParamValue = new object[m_NumParams];

                    // Only the first matching row is read, even if the table holds several for
                    // this observation.
                    if (QueryResults.HasRows)
                    {
                        // seek to the part of the result that defines values for user-defined constraint parameters
                        QueryResults.Read();

                        for (int i = 0; i < m_NumParams; i++)
                        {
                            // Column 0 is skipped, so parameter i comes from column i+1. For
                            // example, with two parameters the values are taken from columns 1 and
                            // 2.
                            m_ParamValue[i] = QueryResults.GetValue(i + 1);
                        }
                    }
                    else
                    {
                        // With no stored row every slot is null, so Active reports false.
                        for (int i = 0; i < m_NumParams; i++)
                        {
                            // Converting database value from null to application value:
                            m_ParamValue[i] = null;
                        }
                    }

                    QueryResults.Close();

                    // On success QueryResults is closed but left non-null, which is what the check
                    // after the loop reads as success.
                    break;
                }
                catch (Exception)
                {
                    // Any partly opened reader is closed and the variable is reset to null. If
                    // every attempt fails, the null then makes the constructor throw.
                    if (QueryResults != null)
                        QueryResults.Close();
                    QueryResults = null;

                    System.Threading.Thread.Sleep(Database.RETRY_DELAY);
                    continue;
                }
            }

            // Null here only when no attempt succeeded.
            if (QueryResults == null)
                throw new Exception("Database reading failed");
        }

        // Destructor
        ~Constraint()
        {
            m_DB = null;
        }

        // Accessors, Indexers
        public string Name
        {
            get { return m_Name; }
        }
        public int Index
        {
            get { return m_Index; }
        }

        public bool Active
        {
            // True exactly when slot 0 holds a value. SetParamValue stores null for DBNull.Value,
            // so passing DBNull to slot 0 deactivates the constraint.
            get { return (m_ParamValue[0] != null); }
        }
        public int ParamCount
        {
            get { return m_NumParams; }
        }
        public object[] ParamValue
        {
            get { return m_ParamValue; }
        }

        /// <summary>
        /// These metadata lookups index the Database's per-constraint tables by m_Index, so they
        /// reflect the Database's current contents on each call.
        /// </summary>
        public string[] ParamName
        {
            get { return m_DB.ConstraintParamNames[m_Index]; }
        }
        public Type[] ParamType
        {
            get { return m_DB.ConstraintParamTypes[m_Index]; }
        }
        public string[] ParamTypeString
        {
            get { return m_DB.ConstraintParamTypeStrings[m_Index]; }
        }
        public Observation Observation
        {
            get { return m_Parent; }
        }

        // Functions
        public object GetParamValue(int Index)
        {
            return m_ParamValue[Index];
        }
        public void SetParamValue(int Index, object NewVal)
        {
            // DBNull.Value is normalised to null so Active and Update treat it as unset.
            if (NewVal == System.DBNull.Value)
                m_ParamValue[Index] = null;
            else
                m_ParamValue[Index] = NewVal;
        }
        public string GetParamName(int Index)
        {
            return m_DB.ConstraintParamNames[m_Index][Index];
        }
        public string GetParamTypeString(int Index)
        {
            return m_DB.ConstraintParamTypeStrings[m_Index][Index];
        }


        // String representation for display
        public override string ToString()
        {
            return m_Name;
        }

        // Save new constraint parameters
        public void Update()
        {
            // create a new command that will execute as a part of the current db transaction
            OleDbCommand CMD = new OleDbCommand();
            CMD.Connection = m_DB.Connection;
            CMD.Transaction = m_DB.Transaction;
            CMD.CommandType = CommandType.Text;

            // first check if we already have a record in the database
            CMD.CommandText = "SELECT Count(*) FROM " + m_Name + "_Constraint WHERE ObservationID = " + m_Parent.ID + ";";
            // The Count(*) result is cast to int, and any row for this observation counts as an
            // existing record.
            bool RecordExists = ((int)m_DB.SafeExecuteScalar(CMD) > 0);

            // A null first parameter means the constraint is unused, so any stored row is removed
            // and nothing is written.
            if (m_ParamValue[0] == null)
            {
                if (RecordExists)
                {
                    // we don't need any records in the database, delete the existing ones
                    CMD.CommandType = CommandType.Text;
                    CMD.CommandText = "DELETE * FROM ";
                    CMD.CommandText += m_Name + "_Constraint WHERE ObservationID = " + m_Parent.ID;

                    m_DB.SafeExecuteNonQuery(CMD);
                }
            }
            else
            {
                // non-null, need to store or update
                if (RecordExists)
                {
                    // Update existing record
                    CMD.CommandType = CommandType.Text;
                    CMD.CommandText = "UPDATE " + m_Name + "_Constraint SET ";

                    // Each parameter becomes "Name = NULL" or "Name = ?". The parameter is added
                    // in the same iteration as its marker, so the order of the ? markers and of
                    // the parameters stays the same. For example, the values ("abc", null, 3) give
                    // "A = ?, B = NULL, C = ?" with two bound parameters.
                    for (int i = 0; i < m_NumParams; i++)
                    {
                        if (i > 0) CMD.CommandText += ", ";
                        CMD.CommandText += ParamName[i] + " = ";
                        // Values are bound as positional ? parameters in column order, so decimals
                        // and dates do not depend on the current culture.
                        if (m_ParamValue[i] == null)
                            CMD.CommandText += "NULL";
                        else if (ParamType[i] == typeof(string))
                        {
                            CMD.CommandText += "?";
                            // String-typed parameters are bound as their ToString text, while
                            // other types are bound as the stored object.
                            CMD.Parameters.AddWithValue(ParamName[i], m_ParamValue[i].ToString());
                        }
                        else
                        {
                            CMD.CommandText += "?";
                            CMD.Parameters.AddWithValue(ParamName[i], m_ParamValue[i]);
                        }
                    }

                    CMD.CommandText += " WHERE ObservationID=" + m_Parent.ID + ";";
                }
                else
                {
                    // Create a new record
                    CMD.CommandType = CommandType.Text;
                    // The column list starts with ObservationID and then the parameter names in
                    // index order, matching the order of the VALUES list built below.
                    CMD.CommandText = "INSERT INTO " + m_Name + "_Constraint (ObservationID, ";

                    for (int i = 0; i < m_NumParams; i++)
                    {
                        if (i > 0) CMD.CommandText += ", ";
                        CMD.CommandText += ParamName[i];
                    }

                    CMD.CommandText += ") VALUES (" + m_Parent.ID;

                    for (int i = 0; i < m_NumParams; i++)
                    {
                        // The comma always comes first because the parent ID already opened the
                        // VALUES list.
                        CMD.CommandText += ", ";
                        if (m_ParamValue[i] == null)
                            CMD.CommandText += "NULL";
                        else if (ParamType[i] == typeof(string))
                        {
                            CMD.CommandText += "?";
                            CMD.Parameters.AddWithValue(ParamName[i], m_ParamValue[i].ToString());
                        }
                        else
                        {
                            CMD.CommandText += "?";
                            CMD.Parameters.AddWithValue(ParamName[i], m_ParamValue[i]);
                        }
                    }

                    CMD.CommandText += ");";
                }

                // run either the SQL Update or Store command
                m_DB.SafeExecuteNonQuery(CMD);
            }
        }
    }
}
