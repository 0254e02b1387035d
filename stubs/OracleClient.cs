// Stand-in for System.Data.OracleClient (Oracle can't be had here): the same names and the members the site calls,
// handing on to Npgsql and the PostgreSQL database in Database/.
// A StoredProcedure command "PKG.proc" runs inside a transaction as
//   select * from pkg.proc(p_a => @p_a, ...)
// over its Input parameters, each sent untyped so that PostgreSQL casts it to the declared type ('' is NULL, as in
// Oracle); Output parameters are read from the returned row, and each refcursor is fetched whole into the next table.
// Text commands run as they are (Npgsql takes :name parameters).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.OracleClient
{
    public enum OracleType { Cursor, DateTime, NVarChar, Number, VarChar, Char, Int32, Double, Float, Clob, Blob, Timestamp }

    public struct OracleString
    {
        public static readonly OracleString Null = new OracleString();
        public override string ToString() { return "Null"; }
    }

    public struct OracleNumber
    {
        public static readonly OracleNumber Null = new OracleNumber();
        public override string ToString() { return "Null"; }
    }

    public struct OracleDateTime
    {
        public static readonly OracleDateTime Null = new OracleDateTime();
        public override string ToString() { return "Null"; }
    }

    public sealed class OracleConnection : IDisposable
    {
        public OracleConnection() { }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }
        public ConnectionState State { get; private set; }

        // Each command opens its own pooled Npgsql connection for the time it runs, so a page that never closes
        // its connection holds nothing.
        public void Open() { State = ConnectionState.Open; }
        public void Close() { State = ConnectionState.Closed; }
        public void Dispose() { Close(); }
    }

    public sealed class OracleParameter
    {
        public OracleParameter() { Direction = ParameterDirection.Input; }
        public OracleParameter(string name, OracleType type) : this() { ParameterName = name; OracleType = type; }
        public OracleParameter(string name, OracleType type, int size) : this(name, type) { Size = size; }
        public OracleParameter(string name, object value) : this() { ParameterName = name; Value = value; }

        public string ParameterName { get; set; }
        public OracleType OracleType { get; set; }
        public int Size { get; set; }
        public ParameterDirection Direction { get; set; }
        public object Value { get; set; }
        public bool IsNullable { get; set; }
    }

    public sealed class OracleParameterCollection : IEnumerable
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public OracleParameter Add(OracleParameter p) { items.Add(p); return p; }
        public OracleParameter Add(string name, OracleType type) { return Add(new OracleParameter(name, type)); }
        public OracleParameter Add(string name, OracleType type, int size) { return Add(new OracleParameter(name, type, size)); }
        public OracleParameter AddWithValue(string name, object value) { return Add(new OracleParameter(name, value)); }
        public void Clear() { items.Clear(); }
        public int Count { get { return items.Count; } }
        public OracleParameter this[int i] { get { return items[i]; } }

        public OracleParameter this[string name]
        {
            get
            {
                string key = name.TrimStart(':');
                OracleParameter p = items.Find(x => string.Equals(x.ParameterName.TrimStart(':'), key, StringComparison.OrdinalIgnoreCase));
                if (p == null) throw new IndexOutOfRangeException("Invalid index " + name + " for this OracleParameterCollection");
                return p;
            }
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public sealed class OracleCommand : IDisposable
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public OracleCommand() { CommandType = CommandType.Text; }
        public OracleCommand(string text) : this() { CommandText = text; }
        public OracleCommand(string text, OracleConnection connection) : this(text) { Connection = connection; }

        public OracleConnection Connection { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public int CommandTimeout { get; set; }
        public OracleParameterCollection Parameters { get { return parameters; } }

        public int ExecuteNonQuery() { int affected; Run(out affected); return affected; }

        public OracleDataReader ExecuteReader()
        {
            int affected;
            DataSet ds = Run(out affected);
            // Unlike the real reader, which streams rows and moves between result sets with
            // NextResult, this one holds every row read beforehand and hands on only the first
            // table, so a procedure's later refcursors cannot be reached through it.
            return new OracleDataReader(ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable());
        }

        public object ExecuteScalar()
        {
            int affected;
            DataSet ds = Run(out affected);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;
            return ds.Tables[0].Rows[0][0];
        }

        public void Dispose() { }

        // Runs the command and returns its result sets: the rows of a text query, or the refcursors of a procedure.
        internal DataSet Run(out int affected)
        {
            if (Connection == null) throw new InvalidOperationException("Connection property has not been initialized.");
            if (Connection.State != ConnectionState.Open) throw new InvalidOperationException("Invalid operation. The connection is closed.");
            DataSet result = new DataSet();
            using (NpgsqlConnection conn = new NpgsqlConnection(Connection.ConnectionString))
            {
                conn.Open();
                using (NpgsqlTransaction tx = conn.BeginTransaction())
                {
                    try
                    {
                        if (CommandType == CommandType.StoredProcedure) affected = RunProcedure(conn, tx, result);
                        else affected = RunText(conn, tx, result);
                        tx.Commit();
                    }
                    catch (PostgresException ex)
                    {
                        throw new OracleException(ex.MessageText, ex);
                    }
                }
            }
            return result;
        }

        private int RunText(NpgsqlConnection conn, NpgsqlTransaction tx, DataSet result)
        {
            using (NpgsqlCommand cmd = new NpgsqlCommand(CommandText, conn, tx))
            {
                foreach (OracleParameter p in parameters)
                    cmd.Parameters.Add(Untyped(p.ParameterName.TrimStart(':'), p.Value));
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        DataTable table = new DataTable("Table");
                        table.Load(reader);
                        result.Tables.Add(table);
                    }
                    return reader.RecordsAffected;
                }
            }
        }

        private int RunProcedure(NpgsqlConnection conn, NpgsqlTransaction tx, DataSet result)
        {
            string[] parts = CommandText.Trim().Split('.');
            string name = parts.Length > 1 ? parts[parts.Length - 2] + "." + parts[parts.Length - 1] : parts[0];
            List<string> args = new List<string>();
            List<string> cursors = new List<string>();
            using (NpgsqlCommand cmd = new NpgsqlCommand("", conn, tx))
            {
                int i = 0;
                foreach (OracleParameter p in parameters)
                {
                    if (p.Direction != ParameterDirection.Input && p.Direction != ParameterDirection.InputOutput) continue;
                    string placeholder = "p" + (i++);
                    args.Add(p.ParameterName.TrimStart(':').ToLowerInvariant() + " => @" + placeholder);
                    cmd.Parameters.Add(Untyped(placeholder, p.Value));
                }
                cmd.CommandText = "select * from " + name + "(" + string.Join(", ", args.ToArray()) + ")";
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    bool hasRow = reader.Read();
                    // Output values are taken from the returned row's column whose name matches
                    // the parameter name without ':', ignoring case; with no row or no such column
                    // the value stays DBNull. The real provider fills output parameters from the
                    // procedure's own out arguments.
                    foreach (OracleParameter p in parameters)
                    {
                        if (p.Direction == ParameterDirection.Input) continue;
                        object value = DBNull.Value;
                        if (hasRow)
                        {
                            for (int c = 0; c < reader.FieldCount; c++)
                                if (string.Equals(reader.GetName(c), p.ParameterName.TrimStart(':'), StringComparison.OrdinalIgnoreCase))
                                    value = reader.GetValue(c);
                        }
                        if (p.OracleType == OracleType.Cursor)
                        {
                            if (value != DBNull.Value) cursors.Add(value.ToString());
                            p.Value = DBNull.Value;
                        }
                        else p.Value = value;
                    }
                }
            }
            int n = 0;
            foreach (string cursor in cursors)
            {
                using (NpgsqlCommand fetch = new NpgsqlCommand("fetch all in \"" + cursor.Replace("\"", "\"\"") + "\"", conn, tx))
                using (NpgsqlDataReader reader = fetch.ExecuteReader())
                {
                    DataTable table = new DataTable(n == 0 ? "Table" : "Table" + n);
                    table.Load(reader);
                    result.Tables.Add(table);
                    n++;
                }
            }
            return -1;
        }

        private static NpgsqlParameter Untyped(string name, object value)
        {
            NpgsqlParameter p = new NpgsqlParameter(name, NpgsqlDbType.Unknown);
            p.Value = ToText(value);
            return p;
        }

        private static object ToText(object value)
        {
            if (value == null || value == DBNull.Value || value is OracleString || value is OracleNumber || value is OracleDateTime)
                return DBNull.Value;
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return text.Length == 0 ? (object)DBNull.Value : text;
        }
    }

    public sealed class OracleException : Exception
    {
        public OracleException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class OracleDataAdapter : IDisposable
    {
        public OracleDataAdapter() { }
        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }
        public OracleDataAdapter(string selectText, OracleConnection connection) { SelectCommand = new OracleCommand(selectText, connection); }

        public OracleCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            bool opened = OpenIfClosed();
            int affected, rows = 0;
            DataSet result = SelectCommand.Run(out affected);
            if (opened) SelectCommand.Connection.Close();
            for (int i = 0; i < result.Tables.Count; i++)
            {
                DataTable table = result.Tables[i];
                string name = table.TableName;
                rows += table.Rows.Count;
                if (dataSet.Tables.Contains(name)) dataSet.Tables[name].Merge(table);
                else { result.Tables.Remove(table); i--; dataSet.Tables.Add(table); }
            }
            return rows;
        }

        public int Fill(DataTable dataTable)
        {
            bool opened = OpenIfClosed();
            int affected;
            DataSet result = SelectCommand.Run(out affected);
            if (opened) SelectCommand.Connection.Close();
            if (result.Tables.Count == 0) return 0;
            dataTable.Merge(result.Tables[0]);
            return result.Tables[0].Rows.Count;
        }

        // Like the real adapter, Fill opens a closed connection for its own run and closes it again.
        private bool OpenIfClosed()
        {
            if (SelectCommand.Connection.State == ConnectionState.Open) return false;
            SelectCommand.Connection.Open();
            return true;
        }

        public void Dispose() { }
    }

    public sealed class OracleDataReader : IDisposable
    {
        private readonly DataTableReader reader;

        internal OracleDataReader(DataTable table) { reader = table.CreateDataReader(); }

        public bool Read() { return reader.Read(); }
        public bool HasRows { get { return reader.HasRows; } }
        public int FieldCount { get { return reader.FieldCount; } }
        public object this[int i] { get { return reader[i]; } }
        public object this[string name] { get { return reader[name]; } }
        public object GetValue(int i) { return reader.GetValue(i); }
        /// <summary>
        /// Gives the plain .NET value, not an OracleString, OracleNumber or OracleDateTime as the
        /// real GetOracleValue does.
        /// </summary>
        public object GetOracleValue(int i) { return reader.GetValue(i); }
        /// <summary>
        /// Converts whatever the column holds, and a DBNull column gives an empty string, where the
        /// real GetString throws on a null column.
        /// </summary>
        public string GetString(int i) { return Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture); }
        public bool IsDBNull(int i) { return reader.IsDBNull(i); }
        public void Close() { reader.Close(); }
        public void Dispose() { reader.Dispose(); }
    }
}
