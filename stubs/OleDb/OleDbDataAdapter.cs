// Stand-in for the Access database engine (System.Data.OleDb): data adapter and command builder over the
// stand-in's commands (the work is done by System.Data's DbDataAdapter/DbCommandBuilder).
using System.Data.Common;

namespace System.Data.OleDb
{
    public delegate void OleDbRowUpdatedEventHandler(object sender, OleDbRowUpdatedEventArgs e);
    public delegate void OleDbRowUpdatingEventHandler(object sender, OleDbRowUpdatingEventArgs e);

    public sealed class OleDbRowUpdatedEventArgs : RowUpdatedEventArgs
    {
        public OleDbRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping) { }
        public new OleDbCommand Command => (OleDbCommand)base.Command;
    }

    public sealed class OleDbRowUpdatingEventArgs : RowUpdatingEventArgs
    {
        public OleDbRowUpdatingEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping) { }
        public new OleDbCommand Command { get => (OleDbCommand)base.Command; set => base.Command = value; }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter, IDbDataAdapter
    {
        public OleDbDataAdapter() { }
        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) { SelectCommand = new OleDbCommand(selectCommandText, selectConnection); }
        public OleDbDataAdapter(string selectCommandText, string selectConnectionString) : this(selectCommandText, new OleDbConnection(selectConnectionString)) { }

        public new OleDbCommand SelectCommand { get => (OleDbCommand)base.SelectCommand; set => base.SelectCommand = value; }
        public new OleDbCommand InsertCommand { get => (OleDbCommand)base.InsertCommand; set => base.InsertCommand = value; }
        public new OleDbCommand UpdateCommand { get => (OleDbCommand)base.UpdateCommand; set => base.UpdateCommand = value; }
        public new OleDbCommand DeleteCommand { get => (OleDbCommand)base.DeleteCommand; set => base.DeleteCommand = value; }

        public event OleDbRowUpdatedEventHandler RowUpdated;
        public event OleDbRowUpdatingEventHandler RowUpdating;

        protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            => new OleDbRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
        protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            => new OleDbRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
        protected override void OnRowUpdated(RowUpdatedEventArgs value) => RowUpdated?.Invoke(this, (OleDbRowUpdatedEventArgs)value);
        protected override void OnRowUpdating(RowUpdatingEventArgs value) => RowUpdating?.Invoke(this, (OleDbRowUpdatingEventArgs)value);
    }

    public sealed class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder() { QuotePrefix = "["; QuoteSuffix = "]"; }
        public OleDbCommandBuilder(OleDbDataAdapter adapter) : this() { DataAdapter = adapter; }

        public new OleDbDataAdapter DataAdapter { get => (OleDbDataAdapter)base.DataAdapter; set => base.DataAdapter = value; }
        public new OleDbCommand GetInsertCommand() => (OleDbCommand)base.GetInsertCommand();
        public new OleDbCommand GetInsertCommand(bool useColumnsForParameterNames) => (OleDbCommand)base.GetInsertCommand(useColumnsForParameterNames);
        public new OleDbCommand GetUpdateCommand() => (OleDbCommand)base.GetUpdateCommand();
        public new OleDbCommand GetUpdateCommand(bool useColumnsForParameterNames) => (OleDbCommand)base.GetUpdateCommand(useColumnsForParameterNames);
        public new OleDbCommand GetDeleteCommand() => (OleDbCommand)base.GetDeleteCommand();
        public new OleDbCommand GetDeleteCommand(bool useColumnsForParameterNames) => (OleDbCommand)base.GetDeleteCommand(useColumnsForParameterNames);

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            var p = (OleDbParameter)parameter;
            Type t = row["DataType"] as Type;
            // The type is taken from the schema row's DataType, and any type not listed here, such
            // as decimal, Guid or byte, becomes VarWChar. OleDb takes the parameter's OleDbType
            // from the row's ProviderType instead.
            if (t == typeof(byte[])) p.OleDbType = OleDbType.LongVarBinary;
            else if (t == typeof(bool)) p.OleDbType = OleDbType.Boolean;
            else if (t == typeof(int)) p.OleDbType = OleDbType.Integer;
            else if (t == typeof(long)) p.OleDbType = OleDbType.BigInt;
            else if (t == typeof(short)) p.OleDbType = OleDbType.SmallInt;
            else if (t == typeof(double)) p.OleDbType = OleDbType.Double;
            else if (t == typeof(float)) p.OleDbType = OleDbType.Single;
            else if (t == typeof(DateTime)) p.OleDbType = OleDbType.Date;
            else p.OleDbType = OleDbType.VarWChar;
        }

        protected override string GetParameterName(int parameterOrdinal) => "p" + parameterOrdinal;
        protected override string GetParameterName(string parameterName) => "@" + parameterName;
        protected override string GetParameterPlaceholder(int parameterOrdinal) => "?";

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            var a = (OleDbDataAdapter)adapter;
            if (adapter == base.DataAdapter) a.RowUpdating -= Handler;
            else a.RowUpdating += Handler;
        }

        void Handler(object sender, OleDbRowUpdatingEventArgs e) => RowUpdatingHandler(e);
    }
}
