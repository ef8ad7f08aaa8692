// Stand-in for the Access database engine (System.Data.OleDb): the connection hands on to SQLite through
// Mono.Data.Sqlite; the connection string's Data Source is the SQLite file.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbException : DbException
    {
        public OleDbException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Indexes = new Guid("c8b5221e-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbConnection : DbConnection, ICloneable
    {
        string connectionString = "";
        SqliteConnection inner;
        internal OleDbTransaction CurrentTransaction;

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        internal SqliteConnection Inner => inner;

        public override string ConnectionString
        {
            get => connectionString;
            // The string is stored without parsing. OleDb parses it on set and throws
            // ArgumentException when it is malformed. Here a malformed string instead makes
            // DataSource give "" and makes Provider throw.
            set => connectionString = value ?? "";
        }

        public override string DataSource
        {
            get
            {
                var b = new DbConnectionStringBuilder();
                try { b.ConnectionString = connectionString; } catch (ArgumentException) { return ""; }
                return b.TryGetValue("Data Source", out object v) ? Convert.ToString(v) : "";
            }
        }

        public string Provider
        {
            get
            {
                var b = new DbConnectionStringBuilder { ConnectionString = connectionString };
                return b.TryGetValue("Provider", out object v) ? Convert.ToString(v) : "";
            }
        }

        public override string Database => Path.GetFileNameWithoutExtension(DataSource);
        public override string ServerVersion => inner?.ServerVersion ?? "";
        public override ConnectionState State => inner == null ? ConnectionState.Closed : inner.State;

        public override void Open()
        {
            if (State == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
            string file = DataSource;
            // the engine opens existing database files only
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                throw new OleDbException("Could not find file '" + file + "'.", null);
            // Only Data Source is used. Provider and every other keyword are ignored, where OleDb
            // loads the named provider.
            var b = new SqliteConnectionStringBuilder { DataSource = file };
            inner = new SqliteConnection(b.ConnectionString);
            inner.Open();
            using (var pragma = inner.CreateCommand())
            {
                pragma.CommandText = "PRAGMA case_sensitive_like = 0";
                pragma.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            if (inner != null)
            {
                inner.Close();
                inner.Dispose();
                inner = null;
            }
            CurrentTransaction = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        public new OleDbTransaction BeginTransaction() => BeginTransaction(IsolationLevel.Unspecified);

        public new OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
            // The isolationLevel argument is ignored. A second call just replaces
            // CurrentTransaction, where OleDb throws InvalidOperationException while a transaction
            // is pending.
            CurrentTransaction = new OleDbTransaction(this, inner.BeginTransaction());
            return CurrentTransaction;
        }

        public new OleDbCommand CreateCommand() => new OleDbCommand { Connection = this };
        protected override DbCommand CreateDbCommand() => CreateCommand();

        public object Clone() => new OleDbConnection(connectionString);

        /// <summary>Schema rows as OleDb gives them: restrictions are catalog, schema, name, type (tables).</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            string[] r = restrictions == null ? null : Array.ConvertAll(restrictions, o => o == null ? null : o.ToString());
            if (schema == OleDbSchemaGuid.Tables) return GetSchema("Tables", r);
            if (schema == OleDbSchemaGuid.Columns) return GetSchema("Columns", r);
            if (schema == OleDbSchemaGuid.Indexes) return GetSchema("Indexes", r);
            throw new NotSupportedException(schema.ToString());
        }

        /// <summary>
        /// Returns the Tables collection here, where DbConnection.GetSchema() returns
        /// MetaDataCollections.
        /// </summary>
        public override DataTable GetSchema() => GetSchema("Tables", null);
        public override DataTable GetSchema(string collectionName) => GetSchema(collectionName, null);

        /// <summary>Tables {catalog, schema, table, type}; Columns {catalog, schema, table, column};
        /// Indexes {catalog, schema, index, type, table}.</summary>
        public override DataTable GetSchema(string collectionName, string[] restrictions)
        {
            if (State != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
            string R(int i) => restrictions != null && restrictions.Length > i ? restrictions[i] : null;
            bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            var result = new DataTable(collectionName);
            DataTable master = Query("SELECT name, type FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' ORDER BY name");
            switch (collectionName)
            {
                case "Tables":
                    // Rows carry only these four columns, with null catalog and schema. OleDb's
                    // Tables rowset also has GUID, description and date columns.
                    foreach (string c in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" }) result.Columns.Add(c);
                    foreach (DataRow m in master.Rows)
                    {
                        string type = Eq((string)m["type"], "view") ? "VIEW" : "TABLE";
                        if (R(2) != null && !Eq(R(2), (string)m["name"])) continue;
                        if (R(3) != null && !Eq(R(3), type)) continue;
                        result.Rows.Add(null, null, m["name"], type);
                    }
                    break;
                case "Columns":
                    foreach (string c in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "DATA_TYPE" }) result.Columns.Add(c);
                    result.Columns.Add("ORDINAL_POSITION", typeof(long));
                    foreach (DataRow m in master.Rows)
                    {
                        string table = (string)m["name"];
                        if (R(2) != null && !Eq(R(2), table)) continue;
                        foreach (DataRow col in Query("PRAGMA table_info([" + table + "])").Rows)
                        {
                            if (R(3) != null && !Eq(R(3), col["name"].ToString())) continue;
                            // DATA_TYPE holds SQLite's declared type text, where OleDb gives a
                            // numeric OleDbType code.
                            result.Rows.Add(null, null, table, col["name"], col["type"], Convert.ToInt64(col["cid"]) + 1);
                        }
                    }
                    break;
                case "Indexes":
                    // Only these five columns are filled. OleDb's Indexes rowset adds PRIMARY_KEY,
                    // UNIQUE, ORDINAL_POSITION and more.
                    foreach (string c in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "INDEX_NAME", "COLUMN_NAME" }) result.Columns.Add(c);
                    foreach (DataRow m in master.Rows)
                    {
                        string table = (string)m["name"];
                        if (R(4) != null && !Eq(R(4), table)) continue;
                        foreach (DataRow ix in Query("PRAGMA index_list([" + table + "])").Rows)
                        {
                            string index = ix["name"].ToString();
                            if (R(2) != null && !Eq(R(2), index)) continue;
                            foreach (DataRow ic in Query("PRAGMA index_info([" + index + "])").Rows)
                                result.Rows.Add(null, null, table, index, ic["name"]);
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException(collectionName);
            }
            return result;
        }

        DataTable Query(string sql)
        {
            var table = new DataTable();
            using (var cmd = inner.CreateCommand())
            {
                cmd.CommandText = sql;
                using (var reader = cmd.ExecuteReader()) table.Load(reader);
            }
            return table;
        }
    }

    public sealed class OleDbTransaction : DbTransaction
    {
        readonly OleDbConnection connection;
        internal SqliteTransaction Inner;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        public new OleDbConnection Connection => Inner == null ? null : connection;
        protected override DbConnection DbConnection => Connection;
        public override IsolationLevel IsolationLevel => Inner?.IsolationLevel ?? IsolationLevel.Unspecified;

        public override void Commit()
        {
            if (Inner == null) throw new InvalidOperationException("This OleDbTransaction has completed; it is no longer usable.");
            Inner.Commit();
            Done();
        }

        public override void Rollback()
        {
            if (Inner == null) throw new InvalidOperationException("This OleDbTransaction has completed; it is no longer usable.");
            Inner.Rollback();
            Done();
        }

        void Done()
        {
            Inner = null;
            if (connection.CurrentTransaction == this) connection.CurrentTransaction = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null && connection.State == ConnectionState.Open)
            {
                try { Inner.Rollback(); } catch (Exception) { }
                Done();
            }
            base.Dispose(disposing);
        }
    }
}
