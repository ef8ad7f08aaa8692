// Stand-in for the Access database engine (System.Data.OleDb): commands, parameters and readers hand on
// to Mono.Data.Sqlite. Parameters are positional as in OleDb (their names are not used); Jet SQL is
// adapted by JetSql.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Empty = 0, SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, BSTR = 8,
        IDispatch = 9, Error = 10, Boolean = 11, Variant = 12, IUnknown = 13, Decimal = 14, TinyInt = 16,
        UnsignedTinyInt = 17, UnsignedSmallInt = 18, UnsignedInt = 19, BigInt = 20, UnsignedBigInt = 21,
        Filetime = 64, Guid = 72, Binary = 128, Char = 129, WChar = 130, Numeric = 131, DBDate = 133,
        DBTime = 134, DBTimeStamp = 135, PropVariant = 138, VarNumeric = 139, VarChar = 200,
        LongVarChar = 201, VarWChar = 202, LongVarWChar = 203, VarBinary = 204, LongVarBinary = 205
    }

    public sealed class OleDbParameter : DbParameter, ICloneable
    {
        OleDbType oleDbType = OleDbType.VarWChar;
        DbType dbType = DbType.String;

        public OleDbParameter() { SourceVersion = DataRowVersion.Current; }
        public OleDbParameter(string name, object value) : this() { ParameterName = name; Value = value; }
        public OleDbParameter(string name, OleDbType type) : this() { ParameterName = name; OleDbType = type; }
        public OleDbParameter(string name, OleDbType type, int size) : this(name, type) { Size = size; }
        public OleDbParameter(string name, OleDbType type, int size, string sourceColumn) : this(name, type, size) { SourceColumn = sourceColumn; }

        internal bool TypeSet;

        public OleDbType OleDbType
        {
            get => oleDbType;
            set
            {
                oleDbType = value;
                TypeSet = true;
                switch (value)
                {
                    case OleDbType.Binary: case OleDbType.VarBinary: case OleDbType.LongVarBinary: dbType = DbType.Binary; break;
                    case OleDbType.Boolean: dbType = DbType.Boolean; break;
                    case OleDbType.Integer: dbType = DbType.Int32; break;
                    case OleDbType.SmallInt: dbType = DbType.Int16; break;
                    case OleDbType.BigInt: dbType = DbType.Int64; break;
                    case OleDbType.Double: dbType = DbType.Double; break;
                    case OleDbType.Single: dbType = DbType.Single; break;
                    case OleDbType.Date: case OleDbType.DBDate: case OleDbType.DBTimeStamp: dbType = DbType.DateTime; break;
                    // Every type not listed maps to String in this stub, unlike System.Data.OleDb,
                    // which maps for example Currency to DbType.Currency, Decimal to
                    // DbType.Decimal and Guid to DbType.Guid.
                    default: dbType = DbType.String; break;
                }
            }
        }

        /// <summary>
        /// Setting DbType here leaves OleDbType unchanged, unlike System.Data.OleDb, where setting
        /// DbType also changes OleDbType.
        /// </summary>
        public override DbType DbType { get => dbType; set { dbType = value; TypeSet = true; } }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { OleDbType = OleDbType.VarWChar; TypeSet = false; }
        public object Clone() => MemberwiseClone();
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public new OleDbParameter this[int index] { get => items[index]; set => items[index] = value; }
        /// <summary>
        /// For a name that is not in the collection, IndexOf gives -1 and the list throws
        /// ArgumentOutOfRangeException, whereas System.Data.OleDb throws IndexOutOfRangeException.
        /// </summary>
        public new OleDbParameter this[string name] { get => items[IndexOf(name)]; set => items[IndexOf(name)] = value; }

        /// <summary>
        /// A null parameter is accepted here, unlike System.Data.OleDb, which throws
        /// ArgumentNullException.
        /// </summary>
        public OleDbParameter Add(OleDbParameter p) { items.Add(p); return p; }
        public override int Add(object value) { items.Add((OleDbParameter)value); return items.Count - 1; }
        public OleDbParameter Add(string name, object value) => Add(new OleDbParameter(name, value));
        public OleDbParameter Add(string name, OleDbType type) => Add(new OleDbParameter(name, type));
        public OleDbParameter Add(string name, OleDbType type, int size) => Add(new OleDbParameter(name, type, size));
        public OleDbParameter Add(string name, OleDbType type, int size, string sourceColumn) => Add(new OleDbParameter(name, type, size, sourceColumn));
        public OleDbParameter AddWithValue(string name, object value) => Add(new OleDbParameter(name, value));
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() => items.Clear();
        public override bool Contains(object value) => items.Contains(value as OleDbParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public override int Count => items.Count;
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        public override int IndexOf(object value) => items.IndexOf(value as OleDbParameter);
        public override int IndexOf(string name) => items.FindIndex(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => items.Insert(index, (OleDbParameter)value);
        public override bool IsFixedSize => false;
        public override bool IsReadOnly => false;
        public override bool IsSynchronized => false;
        public override void Remove(object value) => items.Remove(value as OleDbParameter);
        public override void RemoveAt(int index) => items.RemoveAt(index);
        public override void RemoveAt(string name) => items.RemoveAt(IndexOf(name));
        public override object SyncRoot => ((ICollection)items).SyncRoot;
        protected override DbParameter GetParameter(int index) => items[index];
        protected override DbParameter GetParameter(string name) => items[IndexOf(name)];
        protected override void SetParameter(int index, DbParameter value) => items[index] = (OleDbParameter)value;
        protected override void SetParameter(string name, DbParameter value) => items[IndexOf(name)] = (OleDbParameter)value;
    }

    public sealed class OleDbCommand : DbCommand, ICloneable
    {
        readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand() { }
        public OleDbCommand(string cmdText) { CommandText = cmdText; }
        public OleDbCommand(string cmdText, OleDbConnection connection) { CommandText = cmdText; Connection = connection; }
        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; } = true;
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;
        public new OleDbConnection Connection { get; set; }
        public new OleDbParameterCollection Parameters => parameters;
        public new OleDbTransaction Transaction { get; set; }

        protected override DbConnection DbConnection { get => Connection; set => Connection = (OleDbConnection)value; }
        protected override DbParameterCollection DbParameterCollection => parameters;
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (OleDbTransaction)value; }

        public override void Cancel() { }
        public override void Prepare() { }
        public new OleDbParameter CreateParameter() => new OleDbParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();
        public object Clone()
        {
            var c = new OleDbCommand(CommandText, Connection, Transaction) { CommandType = CommandType, CommandTimeout = CommandTimeout, UpdatedRowSource = UpdatedRowSource };
            foreach (OleDbParameter p in parameters) c.Parameters.Add((OleDbParameter)p.Clone());
            return c;
        }

        SqliteCommand Build()
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            string sql = CommandType == CommandType.TableDirect ? "SELECT * FROM [" + CommandText + "]" : JetSql.ToSqlite(CommandText);
            var cmd = new SqliteCommand(sql, Connection.Inner);
            // When the command has no transaction of its own, it joins the connection's
            // CurrentTransaction, whereas System.Data.OleDb throws InvalidOperationException if
            // the connection has a pending local transaction that the command was not given.
            SqliteTransaction tx = (Transaction ?? Connection.CurrentTransaction)?.Inner;
            if (tx != null) cmd.Transaction = tx;
            foreach (OleDbParameter p in parameters)
            {
                // Output and InputOutput parameters are sent as plain inputs, and their Value is
                // never written back after execution, unlike System.Data.OleDb, which fills them
                // in.
                if (p.Direction == ParameterDirection.ReturnValue) continue;
                var sp = new SqliteParameter();
                if (p.TypeSet && !(p.Value is DBNull) && p.Value != null) sp.DbType = p.DbType;
                sp.Value = p.Value ?? DBNull.Value;
                cmd.Parameters.Add(sp);
            }
            return cmd;
        }

        T Run<T>(Func<SqliteCommand, T> run)
        {
            using (SqliteCommand cmd = Build())
            {
                try { return run(cmd); }
                catch (SqliteException ex) { throw new OleDbException(ex.Message, ex); }
            }
        }

        public override int ExecuteNonQuery() => Run(c => c.ExecuteNonQuery());

        public override object ExecuteScalar()
        {
            object value = Run(c => c.ExecuteScalar());
            // the engine's autonumbers are Long (Int32)
            if (value is long l && JetSql.IsIdentityQuery(CommandText)) return (int)l;
            return value;
        }

        public new OleDbDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand cmd = Build();
            try { return new OleDbDataReader(cmd, cmd.ExecuteReader(behavior & ~CommandBehavior.CloseConnection), behavior, Connection); }
            catch (SqliteException ex) { cmd.Dispose(); throw new OleDbException(ex.Message, ex); }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);
    }

    public sealed class OleDbDataReader : DbDataReader
    {
        readonly SqliteCommand command;
        readonly SqliteDataReader r;
        readonly CommandBehavior behavior;
        readonly OleDbConnection connection;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader, CommandBehavior behavior, OleDbConnection connection)
        {
            this.command = command; r = reader; this.behavior = behavior; this.connection = connection;
        }

        public override void Close()
        {
            if (r.IsClosed) return;
            r.Close();
            command.Dispose();
            if ((behavior & CommandBehavior.CloseConnection) != 0) connection.Close();
        }

        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override int Depth => r.Depth;
        public override int FieldCount => r.FieldCount;
        public override bool HasRows => r.HasRows;
        public override bool IsClosed => r.IsClosed;
        public override int RecordsAffected => r.RecordsAffected;
        /// <summary>
        /// These getters convert through Convert rather than requiring the stored type, so a long 5
        /// read with GetInt32 gives 5 and GetString of a number gives its text; System.Data.OleDb
        /// throws InvalidCastException when the column type differs, and here a value out of range
        /// throws OverflowException instead.
        /// </summary>
        public override bool GetBoolean(int i) => Convert.ToBoolean(r.GetValue(i));
        public override byte GetByte(int i) => Convert.ToByte(r.GetValue(i));
        public override long GetBytes(int i, long o, byte[] b, int bo, int len) => r.GetBytes(i, o, b, bo, len);
        public override char GetChar(int i) => r.GetChar(i);
        public override long GetChars(int i, long o, char[] b, int bo, int len) => r.GetChars(i, o, b, bo, len);
        public override string GetDataTypeName(int i) => r.GetDataTypeName(i);
        public override DateTime GetDateTime(int i) => r.GetDateTime(i);
        public override decimal GetDecimal(int i) => Convert.ToDecimal(r.GetValue(i));
        public override double GetDouble(int i) => Convert.ToDouble(r.GetValue(i));
        public override Type GetFieldType(int i) => r.GetFieldType(i);
        public override float GetFloat(int i) => Convert.ToSingle(r.GetValue(i));
        public override Guid GetGuid(int i) => r.GetGuid(i);
        public override short GetInt16(int i) => Convert.ToInt16(r.GetValue(i));
        public override int GetInt32(int i) => Convert.ToInt32(r.GetValue(i));
        public override long GetInt64(int i) => Convert.ToInt64(r.GetValue(i));
        string[] names;
        /// <summary>Column names as the engine gives them: SQLite marks a name it has seen before with
        /// ":n" (also for columns its join rewriting repeats); the mark is dropped unless the plain name
        /// is itself in the result, where the engine qualifies it with the table ("Table.Column").</summary>
        string[] Names()
        {
            if (names != null) return names;
            int n = r.FieldCount;
            var raw = new string[n];
            for (int i = 0; i < n; i++) raw[i] = r.GetName(i);
            names = new string[n];
            DataTable schema = null;
            for (int i = 0; i < n; i++)
            {
                var m = System.Text.RegularExpressions.Regex.Match(raw[i], @"^(.*):\d+$");
                if (!m.Success) { names[i] = raw[i]; continue; }
                string plain = m.Groups[1].Value;
                if (Array.IndexOf(raw, plain) < 0) { names[i] = plain; continue; }
                if (schema == null) schema = r.GetSchemaTable();
                string table = schema != null && schema.Columns.Contains("BaseTableName") ? Convert.ToString(schema.Rows[i]["BaseTableName"]) : "";
                names[i] = table == "" ? raw[i] : table + "." + plain;
            }
            return names;
        }
        public override string GetName(int i) => Names()[i];
        public override int GetOrdinal(string name)
        {
            int i = Array.FindIndex(Names(), x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
            return i >= 0 ? i : r.GetOrdinal(name);
        }
        /// <summary>Key and uniqueness are reported only when asked for with CommandBehavior.KeyInfo,
        /// as the engine does (DataTable.Load would otherwise make keys of them).</summary>
        public override DataTable GetSchemaTable()
        {
            DataTable schema = r.GetSchemaTable();
            if (schema == null) return schema;
            string[] n = Names();
            for (int i = 0; i < schema.Rows.Count && i < n.Length; i++) schema.Rows[i]["ColumnName"] = n[i];
            if ((behavior & CommandBehavior.KeyInfo) != 0) return schema;
            foreach (DataRow row in schema.Rows)
            {
                if (schema.Columns.Contains("IsKey")) row["IsKey"] = false;
                if (schema.Columns.Contains("IsUnique")) row["IsUnique"] = false;
                if (schema.Columns.Contains("AllowDBNull")) row["AllowDBNull"] = true;
                if (schema.Columns.Contains("IsAutoIncrement")) row["IsAutoIncrement"] = false;
                if (schema.Columns.Contains("IsReadOnly")) row["IsReadOnly"] = false;
            }
            return schema;
        }
        public override string GetString(int i) => Convert.ToString(r.GetValue(i));
        public override object GetValue(int i) => r.GetValue(i);
        public override int GetValues(object[] values) => r.GetValues(values);
        public override bool IsDBNull(int i) => r.IsDBNull(i);
        public override bool NextResult() => r.NextResult();
        public override bool Read() => r.Read();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this, (behavior & CommandBehavior.CloseConnection) != 0);
    }
}
