/*
 * Holds one Image_ row in fields, loaded by column position from a reader and edited through
 * properties. Update writes the whole row and UpdateStatus writes only the status fields. Both
 * splice numbers, booleans and dates into the SQL, bind text as positional parameters, and then
 * raise a modification change event through the Database. The one command taken from DB.Command is
 * reused by every query method, so each method sets its CommandType and clears its Parameters
 * afterwards, or the next call would inherit stale bindings. ExportXml writes the fields as an
 * ImageSet element, and ImportXml reads them back and saves them with Update(true).
 */
using System;
using System.Text;
using System.Data;			// ADO.NET
using System.Data.OleDb;	// ADO.NET

using System.Xml;

namespace ALRINO.Scheduler
{
    public class Image
    {
        // internal state vars
        private Database m_DB;
        /// <summary>
        /// Reused by Observation, Update, UpdateStatus and Refresh rather than creating a command
        /// per call.
        /// </summary>
        private OleDbCommand m_CMD;

        // data vars
        private int m_ID;
        /// <summary>
        /// The only link to the parent; the Observation property runs a query with it on each
        /// access.
        /// </summary>
        private int m_ObservationID;

        private string m_Name;
        private string m_Description;

        private short m_Sequence;
        private string m_Filter;

        private float m_ExposureInterval;
        private float m_LimitingMagnitude;

        private short m_Binning;

        private short m_RepeatCount;
        private bool m_AutoStack;
        private float m_Dither;
        private bool m_DarkFrame;

        /// <summary>
        /// Stored as a short in column 13 and in SQL, so the order of the members fixes their
        /// stored numbers (Pending 0 to Disabled 4). Reordering them changes the meaning of
        /// existing rows.
        /// </summary>
        public enum StatusValue
        {
            Pending,
            Running,
            Completed,
            Failed,
            Disabled
        }
        private StatusValue m_Status;

        /// <summary>
        /// A DateTime cannot be null, so each time carries a flag saying whether it holds a real
        /// value. The flag is passed to GetSqlDateTime and decides whether ExportXml writes the
        /// time.
        /// </summary>
        private DateTime m_StartTime;
        private bool m_StartTimeValid;

        private DateTime m_CompletionTime;
        private bool m_CompletionTimeValid;

        private string m_FailureReason;

        private string m_Directory;

        private bool m_Bias;
        private bool m_Dark;
        private bool m_Flat;
        private bool m_HotPix;

        // Constructor
        public Image(OleDbDataReader D, Database DB)
        {
            m_DB = DB;
            m_CMD = m_DB.Command;

            _load(D);
        }

        // Destructor
        ~Image()
        {
            m_CMD = null;
            m_DB = null;
        }

        // Internal load from data row
        private void _load(OleDbDataReader D)
        {
            // load field variables from corresponding columns
            m_ID = D.GetInt32(0);
            m_ObservationID = D.GetInt32(1);

            m_Name = D.GetString(2);
            m_Description = D.GetString(3);

            m_Sequence = D.GetInt16(4);
            m_Filter = D.GetString(5);

            m_ExposureInterval = D.GetFloat(6);
            m_LimitingMagnitude = D.GetFloat(7);

            m_Binning = D.GetInt16(8);

            m_RepeatCount = D.GetInt16(9);
            m_AutoStack = D.GetBoolean(10);
            m_Dither = D.GetFloat(11);
            m_DarkFrame = D.GetBoolean(12);

            // The short is cast to the enum without a range check, so an out-of-range number is
            // kept as a raw enum value.
            m_Status = (StatusValue)D.GetInt16(13);
            // ReadDateTime returns the validity flag and writes the time through the out argument.
            m_StartTimeValid = m_DB.ReadDateTime(D, 14, out m_StartTime);
            m_CompletionTimeValid = m_DB.ReadDateTime(D, 15, out m_CompletionTime);
            m_FailureReason = D.GetString(16);

            m_Directory = D.GetString(17);

            m_Bias = D.GetBoolean(18);
            m_Dark = D.GetBoolean(19);
            m_Flat = D.GetBoolean(20);
            m_HotPix = D.GetBoolean(21);

            // A fresh load means the object matches the database, so any editing mark is cleared.
            m_Editing = false;
        }

        // Accessors
        public int ID
        {
            get { return m_ID; }
        }
        public int ObservationID
        {
            get { return m_ObservationID; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public short Sequence
        {
            get { return m_Sequence; }
            set { m_Sequence = value; }
        }
        public string Filter
        {
            get { return m_Filter; }
            set { m_Filter = value; }
        }

        public float ExposureInterval
        {
            get { return m_ExposureInterval; }
            set { m_ExposureInterval = value; }
        }
        public float LimitingMagnitude
        {
            get { return m_LimitingMagnitude; }
            set { m_LimitingMagnitude = value; }
        }

        public short Binning
        {
            get { return m_Binning; }
            set { m_Binning = value; }
        }

        public short RepeatCount
        {
            get { return m_RepeatCount; }
            set { m_RepeatCount = value; }
        }
        public bool AutoStack
        {
            get { return m_AutoStack; }
            set { m_AutoStack = value; }
        }
        public float Dither
        {
            get { return m_Dither; }
            set { m_Dither = value; }
        }
        public bool DarkFrame
        {
            get { return m_DarkFrame; }
            set { m_DarkFrame = value; }
        }

        public StatusValue Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public DateTime StartTime
        {
            get { return m_StartTime; }
            // Assigning a time also marks it valid. Clearing a time needs StartTimeValid set to
            // false, and the same holds for CompletionTime.
            set { m_StartTime = value; m_StartTimeValid = true; }
        }
        public bool StartTimeValid
        {
            get { return m_StartTimeValid; }
            set { m_StartTimeValid = value; }
        }

        public DateTime CompletionTime
        {
            get { return m_CompletionTime; }
            set { m_CompletionTime = value; m_CompletionTimeValid = true; }
        }
        public bool CompletionTimeValid
        {
            get { return m_CompletionTimeValid; }
            set { m_CompletionTimeValid = value; }
        }

        public string FailureReason
        {
            get { return m_FailureReason; }
            set { m_FailureReason = value; }
        }

        public string Directory
        {
            get { return m_Directory; }
            set { m_Directory = value; }
        }

        public bool Bias
        {
            get { return m_Bias; }
            set { m_Bias = value; }
        }
        public bool Dark
        {
            get { return m_Dark; }
            set { m_Dark = value; }
        }
        public bool Flat
        {
            get { return m_Flat; }
            set { m_Flat = value; }
        }
        public bool HotPix
        {
            get { return m_HotPix; }
            set { m_HotPix = value; }
        }

        /// <summary>
        /// Cleared by _load and by a successful Update, but not by UpdateStatus.
        /// </summary>
        private bool m_Editing;
        public bool Editing
        {
            get { return m_Editing; }
            set { m_Editing = value; }
        }
        public Observation Observation
        {
            // get the Observation object this image belongs to
            get
            {
                // Each access runs SelectObservationByID and builds a new Observation, so repeated
                // reads query the database each time.
                m_CMD.CommandType = CommandType.StoredProcedure;
                m_CMD.CommandText = "SelectObservationByID";

                m_CMD.Parameters.Add("ObservationID", OleDbType.Integer).Value = m_ObservationID;

                OleDbDataReader QueryResults = m_DB.SafeReadOneRow(m_CMD);
                Observation Obsv = new Observation(QueryResults, m_DB);
                QueryResults.Close();

                // Restoring Text mode and an empty parameter list keeps Update and UpdateStatus
                // from binding this leftover ID parameter to their ? markers.
                m_CMD.Parameters.Clear();
                m_CMD.CommandType = CommandType.Text;

                return Obsv;
            }
        }

        // String representation that will show up in comboboxes etc
        public override string ToString()
        {
            return m_Name;
        }

        // Update variable in database
        public void Update(bool SetDirty)
        {
            // Numbers are rounded to the formatted precision, so an ExposureInterval of 1.234 is
            // saved as 1.23 while this object keeps 1.234. Dither has no format string, so 0.25 is
            // written as "0.25". The boolean fields and SetDirty are spliced as "True" or "False".
            m_CMD.CommandType = CommandType.Text;
            // Text fields go through positional ? parameters while numbers, booleans and dates are
            // spliced in, decimals in the invariant culture. OLE DB binds by position, so the five
            // AddWithValue calls below must stay in the same order as the ? markers: Name,
            // Description, Filter, FailureReason, Directory.
            m_CMD.CommandText = "UPDATE Image_ SET " +
                                "Name = ?, " +
                                "Description = ?, " +
                                "Sequence = " + m_Sequence + ", " +
                                "Filter = ?, " +
                                "ExposureInterval = " + m_ExposureInterval.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ", " +
                                "LimitingMagnitude = " + m_LimitingMagnitude.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ", " +
                                "Binning=" + m_Binning + ", " +
                                "RepeatCount = " + m_RepeatCount + ", " +
                                "AutoStack = " + m_AutoStack + ", " +
                                "Dither = " + m_Dither.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " +
                                "DarkFrame = " + m_DarkFrame + ", " +
                                "Status = " + (short)m_Status + ", " +
                                "StartTime = " + m_DB.GetSqlDateTime(m_StartTime, m_StartTimeValid) + ", " +
                                "CompletionTime = " + m_DB.GetSqlDateTime(m_CompletionTime, m_CompletionTimeValid) + ", " +
                                "FailureReason = ?, " +
                                "Directory = ?, " +
                                "Dirty = " + SetDirty + ", " +
                                "Bias = " + m_Bias + ", " +
                                "Dark = " + m_Dark + ", " +
                                "Flat = " + m_Flat + ", " +
                                "HotPix = " + m_HotPix + " " +
                                "WHERE ID=" + m_ID + ";";
            // A null string is saved as an empty string.
            m_CMD.Parameters.AddWithValue("Name", m_Name ?? "");
            m_CMD.Parameters.AddWithValue("Description", m_Description ?? "");
            m_CMD.Parameters.AddWithValue("Filter", m_Filter ?? "");
            m_CMD.Parameters.AddWithValue("FailureReason", m_FailureReason ?? "");
            m_CMD.Parameters.AddWithValue("Directory", m_Directory ?? "");
            // Parameters are cleared in finally so that even a failed save does not leave bindings
            // on the reused command.
            try
            {
                m_DB.SafeExecuteNonQuery(m_CMD);
            }
            finally
            {
                m_CMD.Parameters.Clear();
            }

            // Reached only when the save did not throw, so a failure leaves Editing as it was.
            m_Editing = false;

            // Raised after the write so listeners see the new row.
            m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Image,
                                                    Database.ChangeTypeValue.Modification, this.ID));
        }

        // Update status
        public void UpdateStatus()
        {
            // Writes only Status, the two times and FailureReason, always sets Dirty to True, and
            // leaves Editing untouched.
            m_CMD.CommandType = CommandType.Text;
            m_CMD.CommandText = "UPDATE Image_ SET " +
                                "Status = " + (short)m_Status + ", " +
                                "StartTime = " + m_DB.GetSqlDateTime(m_StartTime, m_StartTimeValid) + ", " +
                                "CompletionTime = " + m_DB.GetSqlDateTime(m_CompletionTime, m_CompletionTimeValid) + ", " +
                                "FailureReason = ?, " +
                                "Dirty = True " +
                                "WHERE ID=" + m_ID + ";";
            m_CMD.Parameters.AddWithValue("FailureReason", m_FailureReason ?? "");

            try
            {
                m_DB.SafeExecuteNonQuery(m_CMD);
            }
            finally
            {
                m_CMD.Parameters.Clear();
            }

            m_DB.FireChangeEvent(new Database.ChangeEventArgs(Database.ObjectTypeValue.Image,
                                                    Database.ChangeTypeValue.Modification, this.ID));
        }

        // Reread from db
        public void Refresh()
        {
            // Reloads every field through _load, which discards unsaved property changes and
            // clears Editing.
            m_CMD.CommandType = CommandType.StoredProcedure;
            m_CMD.CommandText = "SelectImageByID";

            m_CMD.Parameters.Add("ImageID", OleDbType.Integer).Value = m_ID;

            OleDbDataReader QueryResults = m_DB.SafeReadOneRow(m_CMD);
            _load(QueryResults);
            QueryResults.Close();

            m_CMD.Parameters.Clear();
            m_CMD.CommandType = CommandType.Text;
        }

        // Extract (or merge) into an XML text stream
        public void ExportXml(XmlTextWriter X)
        {
            // Empty strings and invalid times are omitted, and ImportXml leaves a field unchanged
            // when its element is absent. Decimals are written in the invariant culture, so a
            // file reads back alike under every locale; for example 1.5 becomes "1.50".
            X.WriteStartElement("ImageSet");

            // Name is always written, even when empty. Status is written as its number, and the
            // times use the "s" sortable pattern.
            X.WriteElementString("Name", m_Name);
            if (m_Description != "")
                X.WriteElementString("Description", m_Description);
            X.WriteElementString("Sequence", m_Sequence.ToString());
            if (m_Filter != "")
                X.WriteElementString("Filter", m_Filter);
            X.WriteElementString("ExposureInterval", m_ExposureInterval.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            X.WriteElementString("LimitingMagnitude", m_LimitingMagnitude.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            X.WriteElementString("Binning", m_Binning.ToString());
            X.WriteElementString("RepeatCount", m_RepeatCount.ToString());
            // Booleans are written as "True" or "False", which bool.Parse in ImportXml reads back.
            X.WriteElementString("AutoStack", m_AutoStack.ToString());
            X.WriteElementString("Dither", m_Dither.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            X.WriteElementString("DarkFrame", m_DarkFrame.ToString());
            X.WriteElementString("Status", ((int)m_Status).ToString());
            if (m_StartTimeValid)
                X.WriteElementString("StartTime", m_StartTime.ToString("s"));
            if (m_CompletionTimeValid)
                X.WriteElementString("CompletionTime", m_CompletionTime.ToString("s"));
            if (m_FailureReason != "")
                X.WriteElementString("FailureReason", m_FailureReason);
            if (m_Directory != "")
                X.WriteElementString("Directory", m_Directory);
            X.WriteElementString("Bias", m_Bias.ToString());
            X.WriteElementString("Dark", m_Dark.ToString());
            X.WriteElementString("Flat", m_Flat.ToString());
            X.WriteElementString("HotPix", m_HotPix.ToString());

            X.WriteEndElement(); // ImageSet
        }
        public void ImportXml(XmlTextReader X)
        {
            string S;

            if ((X.NodeType != XmlNodeType.Element) && (X.Name != "ImageSet"))
                throw new Exception("Import sync error - Node not <ImageSet>");

            // Each child of ImageSet is handled in turn until the matching end element.
            while (X.Read())
            {
                if ((X.NodeType == XmlNodeType.EndElement) && (X.Name == "ImageSet"))
                    break;

                // read element starting tag
                S = X.Name;
                // Each child is start tag, text, end tag, or an empty element such as <Name/>
                // that stands for an empty string.
                string V = "";
                // For a child such as <Sequence>3</Sequence>, the first Read reaches the text "3"
                // and the second reaches the closing tag, so V is "3". An empty element such as
                // <Filter/> leaves V as "".
                if (!X.IsEmptyElement)
                {
                    if (!X.Read())  // read node contents up to next tag
                        break;
                    V = X.Value;
                    if (!X.Read())  // read the closing tag
                        break;
                }

                // Unknown element names are ignored. A malformed or empty number, boolean or time
                // makes its Parse call throw. The fields set before that stay changed and Update
                // is not reached.
                switch (S)
                {
                    case "Name":
                        m_Name = V;
                        break;
                    case "Description":
                        m_Description = V;
                        break;
                    case "Sequence":
                        m_Sequence = Int16.Parse(V);
                        break;
                    case "Filter":
                        m_Filter = V;
                        break;
                    case "ExposureInterval":
                        m_ExposureInterval = float.Parse(V, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "LimitingMagnitude":
                        m_LimitingMagnitude = float.Parse(V, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "Binning":
                        m_Binning = Int16.Parse(V);
                        break;
                    case "RepeatCount":
                        m_RepeatCount = Int16.Parse(V);
                        break;
                    case "AutoStack":
                        m_AutoStack = bool.Parse(V);
                        break;
                    case "Dither":
                        m_Dither = float.Parse(V, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "DarkFrame":
                        m_DarkFrame = bool.Parse(V);
                        break;
                    case "Status":
                        m_Status = (StatusValue)Int16.Parse(V);
                        break;
                    case "StartTime":
                        // Setting the time through a child element also marks it valid. An absent
                        // element leaves both the time and its flag as they were.
                        m_StartTime = DateTime.Parse(V);
                        m_StartTimeValid = true;
                        break;
                    case "CompletionTime":
                        m_CompletionTime = DateTime.Parse(V);
                        m_CompletionTimeValid = true;
                        break;
                    case "FailureReason":
                        m_FailureReason = V;
                        break;
                    case "Directory":
                        m_Directory = V;
                        break;
                    case "Bias":
                        m_Bias = bool.Parse(V);
                        break;
                    case "Dark":
                        m_Dark = bool.Parse(V);
                        break;
                    case "Flat":
                        m_Flat = bool.Parse(V);
                        break;
                    case "HotPix":
                        m_HotPix = bool.Parse(V);
                        break;
                    default:
                        break;
                }
            }

            // Saves every field and marks the row Dirty.
            Update(true);
        }
    }
}
