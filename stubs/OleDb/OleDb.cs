// STAND-IN: a small working replacement of the OLE DB types that the data library calls, for
// Mono, whose System.Data.OleDb only throws NotImplementedException. It is compiled into the data
// library's assembly (a source type wins over the framework's, warning CS0436) and hands on to
// SQLite through Mono.Data.Sqlite, giving the Jet behaviour the code relies on: Jet SQL text
// (#date# literals, DELETE * FROM, TOP n, "text" literals, True/False, ALTER TABLE ... ADD
// CONSTRAINT ... FOREIGN KEY, ADD COLUMN ... NOT NULL), ? parameters bound by position, Jet's
// value types, cascading relationships, and saved queries run by name as stored procedures
// (table SavedQueries of the database file).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// Only six members exist here; the framework's OleDbType has many more, with other underlying
	/// values.
	/// </summary>
	public enum OleDbType { BSTR, Date, Integer, Single, SmallInt, VarWChar }

	public class OleDbConnection : IDisposable
	{
		private SqliteConnection m_Conn;
		private string m_Path;
		internal OleDbTransaction ActiveTransaction;

		/// <summary>
		/// Only the Data Source keyword is read. The Provider keyword, which the framework's
		/// OleDbConnection requires, is ignored here. A missing Data Source gives an empty path
		/// rather than a parse error.
		/// </summary>
		public OleDbConnection(string connectionString)
		{
			Match m = Regex.Match(connectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase);
			m_Path = m.Groups[1].Value.Replace('\\', Path.DirectorySeparatorChar);
		}

		internal SqliteConnection Inner { get { return m_Conn; } }

		public ConnectionState State
		{
			get { return (m_Conn == null) ? ConnectionState.Closed : m_Conn.State; }
		}

		public void Open()
		{
			if (!File.Exists(m_Path))
				throw new OleDbException("Could not find file '" + m_Path + "'.");
			m_Conn = new SqliteConnection("Data Source=" + m_Path + ";Version=3;Default Timeout=30");
			m_Conn.Open();
			using (SqliteCommand c = new SqliteCommand("PRAGMA foreign_keys = ON;", m_Conn))
				c.ExecuteNonQuery();
		}

		public void Close()
		{
			if (m_Conn != null)
				m_Conn.Close();
			m_Conn = null;
			ActiveTransaction = null;
		}

		public void Dispose()
		{
			Close();
		}

		public OleDbTransaction BeginTransaction()
		{
			if (ActiveTransaction != null)
				throw new InvalidOperationException("OleDbConnection does not support parallel transactions.");
			ActiveTransaction = new OleDbTransaction(this, m_Conn.BeginTransaction());
			return ActiveTransaction;
		}
	}

	/// <summary>
	/// What the engine does when it first runs: creates a database file from a schema script.
	/// </summary>
	public static class JetEngine
	{
		public static void CreateDatabase(string path, string schemaFile)
		{
			path = path.Replace('\\', Path.DirectorySeparatorChar);
			using (SqliteConnection c = new SqliteConnection("Data Source=" + path + ";Version=3"))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(schemaFile), c))
					cmd.ExecuteNonQuery();
			}
		}
	}

	public class OleDbException : Exception
	{
		/// <summary>
		/// Unlike the framework's OleDbException, which is sealed, has no public constructors and
		/// carries an Errors collection, this one is built from a message alone.
		/// </summary>
		public OleDbException(string message) : base(message) { }
		public OleDbException(string message, Exception inner) : base(message, inner) { }
	}

	public class OleDbTransaction
	{
		private OleDbConnection m_Owner;
		internal SqliteTransaction Inner;

		internal OleDbTransaction(OleDbConnection owner, SqliteTransaction inner)
		{
			m_Owner = owner;
			Inner = inner;
		}

		public void Commit()
		{
			Inner.Commit();
			m_Owner.ActiveTransaction = null;
		}

		public void Rollback()
		{
			Inner.Rollback();
			m_Owner.ActiveTransaction = null;
		}
	}

	public class OleDbParameter
	{
		public string ParameterName;
		public OleDbType OleDbType;
		public object Value;

		public OleDbParameter(string name, OleDbType type)
		{
			ParameterName = name;
			OleDbType = type;
		}
	}

	public class OleDbParameterCollection : IEnumerable
	{
		private ArrayList m_List = new ArrayList();

		public OleDbParameter Add(string name, OleDbType type)
		{
			OleDbParameter p = new OleDbParameter(name, type);
			m_List.Add(p);
			return p;
		}

		/// <summary>
		/// Every parameter is typed VarWChar whatever its value, where the framework infers
		/// OleDbType from the value; the type is never used when the command binds values.
		/// </summary>
		public OleDbParameter AddWithValue(string name, object value)
		{
			OleDbParameter p = Add(name, OleDbType.VarWChar);
			p.Value = value;
			return p;
		}

		public void Clear()
		{
			m_List.Clear();
		}

		public int Count { get { return m_List.Count; } }

		public OleDbParameter this[int index] { get { return (OleDbParameter)m_List[index]; } }

		public IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}
	}

	public class OleDbCommand : IDisposable
	{
		public OleDbConnection Connection;
		public OleDbTransaction Transaction;
		public CommandType CommandType = CommandType.Text;
		public string CommandText = "";
		private OleDbParameterCollection m_Params = new OleDbParameterCollection();

		public OleDbParameterCollection Parameters { get { return m_Params; } }

		/// <summary>
		/// Does nothing, unlike the framework's command, which releases its provider resources;
		/// each execution here makes its own SQLite command.
		/// </summary>
		public void Dispose() { }

		public OleDbDataReader ExecuteReader()
		{
			SqliteCommand c = Prepare();
			return new OleDbDataReader(c, c.ExecuteReader());
		}

		public object ExecuteScalar()
		{
			using (OleDbDataReader r = ExecuteReader())
				return r.Read() ? r.GetValue(0) : null;
		}

		public int ExecuteNonQuery()
		{
			Match m = Regex.Match(CommandText.Trim(), @"^ALTER\s+TABLE\s+(\w+)\s+ADD\s+CONSTRAINT\s+(\w+)\s+(FOREIGN\s+KEY\b.*?);?$",
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (m.Success && CommandType == CommandType.Text)
				return AddTableConstraint(m.Groups[1].Value, "CONSTRAINT " + m.Groups[2].Value + " " + m.Groups[3].Value);
			using (SqliteCommand c = Prepare())
				return c.ExecuteNonQuery();
		}

		// SQLite cannot add a constraint to a table: the table is built again with it.
		private int AddTableConstraint(string table, string constraint)
		{
			SqliteCommand c = Prepare();
			c.Parameters.Clear();
			c.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @t;";
			c.Parameters.AddWithValue("@t", table);
			string sql = c.ExecuteScalar() as string;
			if (sql == null)
				throw new OleDbException("Table '" + table + "' does not exist.");
			c.Parameters.Clear();
			sql = sql.Substring(0, sql.LastIndexOf(')')) + ", " + constraint + ")";
			c.CommandText = "ALTER TABLE " + table + " RENAME TO " + table + "__old; " + sql + "; "
				+ "INSERT INTO " + table + " SELECT * FROM " + table + "__old; DROP TABLE " + table + "__old;";
			c.ExecuteNonQuery();
			c.Dispose();
			return 0;
		}

		private SqliteCommand Prepare()
		{
			if (Connection == null || Connection.Inner == null)
				throw new InvalidOperationException("ExecuteReader: Connection property has not been initialized or is not open.");
			if (Connection.ActiveTransaction != Transaction)
				throw new InvalidOperationException("Execute requires the command to have a transaction when the connection assigned to the command is in a pending local transaction.");
			string sql = CommandText;
			if (CommandType == CommandType.StoredProcedure)
			{
				using (SqliteCommand q = new SqliteCommand("SELECT SQL FROM SavedQueries WHERE Name = @n;", Connection.Inner))
				{
					if (Transaction != null)
						q.Transaction = Transaction.Inner;
					q.Parameters.AddWithValue("@n", CommandText);
					sql = q.ExecuteScalar() as string;
				}
				if (sql == null)
					throw new OleDbException("The Microsoft Jet database engine cannot find the input table or query '" + CommandText + "'.");
			}
			SqliteCommand c = new SqliteCommand(JetSql.Translate(sql), Connection.Inner);
			if (Transaction != null)
				c.Transaction = Transaction.Inner;
			for (int i = 0; i < m_Params.Count; i++)
				c.Parameters.AddWithValue("@p" + (i + 1), JetSql.ToSqlite(m_Params[i].Value));
			return c;
		}
	}

	public class OleDbDataReader : IDisposable
	{
		private SqliteCommand m_Cmd;
		private SqliteDataReader m_R;
		private bool m_OnRow;

		internal OleDbDataReader(SqliteCommand cmd, SqliteDataReader r)
		{
			m_Cmd = cmd;
			m_R = r;
		}

		public bool HasRows { get { return m_R.HasRows; } }
		public int FieldCount { get { return m_R.FieldCount; } }

		public bool Read()
		{
			return m_OnRow = m_R.Read();
		}

		public void Close()
		{
			if (!m_R.IsClosed)
				m_R.Close();
			m_Cmd.Dispose();
		}

		public void Dispose()
		{
			Close();
		}

		public string GetName(int i)
		{
			return m_R.GetName(i);
		}

		/// <summary>
		/// The .NET type Jet gives a column: integer columns and integer expressions are Int32.
		/// </summary>
		public Type GetFieldType(int i)
		{
			string t = (m_R.GetDataTypeName(i) ?? "").ToUpperInvariant();
			int p = t.IndexOf('(');
			if (p >= 0)
				t = t.Substring(0, p).Trim();
			switch (t)
			{
				case "INTEGER": case "INT": case "BIGINT": case "LONG": case "COUNTER": case "AUTOINCREMENT": return typeof(int);
				case "SMALLINT": case "SHORT": return typeof(short);
				case "TINYINT": case "BYTE": return typeof(byte);
				case "BIT": case "YESNO": case "BOOLEAN": return typeof(bool);
				case "SINGLE": case "REAL": return typeof(float);
				case "FLOAT": case "DOUBLE": return typeof(double);
				case "DATETIME": case "DATE": return typeof(DateTime);
				case "": break;
				default: return typeof(string);
			}
			// An expression: its type follows the value (Count, Max: Int32; Avg: Double)
			if (m_OnRow)
			{
				Type v = m_R.GetFieldType(i);
				if (v == typeof(long) || v == typeof(int))
					return typeof(int);
				if (v == typeof(double) || v == typeof(string))
					return v;
			}
			return typeof(int);
		}

		public object GetValue(int i)
		{
			if (!m_OnRow)
				throw new InvalidOperationException("No data exists for the row/column.");
			if (m_R.IsDBNull(i))
				return DBNull.Value;
			Type t = GetFieldType(i);
			object v = m_R.GetValue(i);
			if (t == typeof(DateTime) && !(v is DateTime))
				return DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		public bool IsDBNull(int i) { return GetValue(i) == DBNull.Value; }
		public int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
		public short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
		public bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
		public double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
		public float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
		public DateTime GetDateTime(int i) { return Convert.ToDateTime(GetValue(i), CultureInfo.InvariantCulture); }
		public string GetString(int i) { return (string)GetValue(i); }
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;
		internal OleDbCommandBuilder Builder;

		public int Fill(DataSet ds)
		{
			DataTable dt = new DataTable("Table");
			int n = 0;
			using (OleDbDataReader r = SelectCommand.ExecuteReader())
			{
				bool row = r.Read();
				for (int i = 0; i < r.FieldCount; i++)
					dt.Columns.Add(r.GetName(i), r.GetFieldType(i));
				for (; row; row = r.Read(), n++)
				{
					object[] v = new object[r.FieldCount];
					for (int i = 0; i < v.Length; i++)
						v[i] = r.GetValue(i);
					dt.Rows.Add(v);
				}
			}
			dt.AcceptChanges();
			ds.Tables.Add(dt);
			return n;
		}

		/// <summary>
		/// Writes the changed rows of the first table back through the UPDATE the command builder
		/// derives from the SELECT: the key is the table's primary key, which the SELECT must hold.
		/// </summary>
		public int Update(DataSet ds)
		{
			if (Builder == null)
				throw new InvalidOperationException("Update requires a valid UpdateCommand when passed DataRow collection with modified rows.");
			DataTable dt = ds.Tables[0];
			string table = Regex.Match(SelectCommand.CommandText, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
			string key = null;
			OleDbCommand c = new OleDbCommand();
			c.Connection = SelectCommand.Connection;
			c.Transaction = SelectCommand.Transaction;
			c.CommandText = "SELECT name FROM pragma_table_info('" + table + "') WHERE pk = 1;";
			using (OleDbDataReader r = c.ExecuteReader())
				if (r.Read())
					key = r.GetString(0);
			if (key == null || !dt.Columns.Contains(key))
				throw new InvalidOperationException("Dynamic SQL generation for the UpdateCommand is not supported against a SelectCommand that does not return any key column information.");
			int n = 0;
			foreach (DataRow row in dt.Rows)
			{
				// Only modified rows are written. Added and deleted rows are skipped, where the
				// framework's adapter would insert and delete them, and AcceptChanges below then
				// clears their state.
				if (row.RowState != DataRowState.Modified)
					continue;
				StringBuilder sql = new StringBuilder("UPDATE " + table + " SET ");
				c.Parameters.Clear();
				foreach (DataColumn col in dt.Columns)
				{
					if (col.ColumnName == key)
						continue;
					if (c.Parameters.Count > 0)
						sql.Append(", ");
					sql.Append(col.ColumnName + " = ?");
					c.Parameters.AddWithValue(col.ColumnName, row[col]);
				}
				sql.Append(" WHERE " + key + " = ?;");
				c.Parameters.AddWithValue(key, row[key, DataRowVersion.Original]);
				c.CommandText = sql.ToString();
				n += c.ExecuteNonQuery();
			}
			dt.AcceptChanges();
			return n;
		}
	}

	public class OleDbCommandBuilder
	{
		/// <summary>
		/// Only marks the adapter so that Update may run; the framework's builder also generates
		/// INSERT and DELETE commands, which have no counterpart here.
		/// </summary>
		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			adapter.Builder = this;
		}
	}

	/// <summary>
	/// Turns the Jet SQL the code writes into SQLite's.
	/// </summary>
	internal static class JetSql
	{
		public static string Translate(string sql)
		{
			StringBuilder o = new StringBuilder();
			int param = 0;
			for (int i = 0; i < sql.Length; i++)
			{
				char ch = sql[i];
				if (ch == '"' || ch == '\'')
				{	// text literal, in either quote, becomes a single-quoted one
					StringBuilder s = new StringBuilder();
					int j = i + 1;
					for (; j < sql.Length; j++)
					{
						if (sql[j] == ch)
						{
							if (j + 1 < sql.Length && sql[j + 1] == ch) { s.Append(ch); j++; continue; }
							break;
						}
						s.Append(sql[j]);
					}
					o.Append('\'').Append(s.ToString().Replace("'", "''")).Append('\'');
					i = j;
				}
				else if (ch == '#')
				{	// date literal
					int j = sql.IndexOf('#', i + 1);
					DateTime d = DateTime.Parse(sql.Substring(i + 1, j - i - 1), CultureInfo.InvariantCulture);
					o.Append('\'').Append(d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\'');
					i = j;
				}
				else if (ch == '?')
				{	// ? is the next parameter, ?N the Nth
					int j = i + 1;
					while (j < sql.Length && char.IsDigit(sql[j])) j++;
					o.Append("@p").Append(j > i + 1 ? sql.Substring(i + 1, j - i - 1) : (++param).ToString());
					i = j - 1;
				}
				else
					o.Append(ch);
			}
			string r = o.ToString();
			r = Regex.Replace(r, @"\bDELETE\s+\*\s+FROM\b", "DELETE FROM", RegexOptions.IgnoreCase);
			Match top = Regex.Match(r, @"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
			if (top.Success)
				r = "SELECT " + r.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value + ";";
			Match add = Regex.Match(r, @"^\s*ALTER\s+TABLE\s+\w+\s+ADD\s+COLUMN\s+\w+\s+(\w+).*\bNOT\s+NULL\b", RegexOptions.IgnoreCase);
			if (add.Success && r.IndexOf("DEFAULT", StringComparison.OrdinalIgnoreCase) < 0)
			{	// SQLite needs a default for a NOT NULL column added to a table
				string dflt = Regex.IsMatch(add.Groups[1].Value, "^(CHAR|TEXT|VARCHAR|MEMO)", RegexOptions.IgnoreCase) ? "''" : "0";
				r = r.TrimEnd().TrimEnd(';') + " DEFAULT " + dflt + ";";
			}
			return r;
		}

		public static object ToSqlite(object v)
		{
			if (v is DateTime)
				return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			if (v is bool)
				return ((bool)v) ? 1 : 0;
			return v ?? DBNull.Value;
		}
	}
}
