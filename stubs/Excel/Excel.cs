// Stand-in for the old `Excel` namespace of ExcelDataReader 2.x: a small shim over the served
// ExcelDataReader 3.6.0 (ExcelDataReader.ExcelReaderFactory), with IsFirstRowAsColumnNames and AsDataSet.
using System;
using System.Data;
using System.IO;

namespace Excel
{
    /// <summary>
    /// The factory methods wrap readers of the newer ExcelDataReader API, and the shim passes each
    /// IDataReader member straight through to that reader. Only AsDataSet adds work: it builds one
    /// table per sheet with object-typed columns. Column names come from the first row, or are made
    /// as "Column" plus the index, and a repeated name gets a numbered suffix.
    /// </summary>
    public interface IExcelDataReader : IDataReader
    {
        bool IsFirstRowAsColumnNames { get; set; }
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
            => new ExcelReaderShim(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));

        public static IExcelDataReader CreateBinaryReader(Stream fileStream)
            => new ExcelReaderShim(ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(fileStream));
    }

    internal sealed class ExcelReaderShim : IExcelDataReader
    {
        readonly ExcelDataReader.IExcelDataReader r;

        public ExcelReaderShim(ExcelDataReader.IExcelDataReader reader) { r = reader; }

        public bool IsFirstRowAsColumnNames { get; set; }

        /// <summary>Every sheet as a table named as the sheet; with IsFirstRowAsColumnNames the first row
        /// gives the column names. The reader is left at the end of the last sheet.</summary>
        public DataSet AsDataSet()
        {
            var result = new DataSet();
            r.Reset();
            do
            {
                var table = new DataTable(r.Name);
                bool first = true;
                while (r.Read())
                {
                    if (first)
                    {
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            string name = IsFirstRowAsColumnNames ? Convert.ToString(r.GetValue(i)) : null;
                            if (string.IsNullOrEmpty(name)) name = "Column" + i;
                            string unique = name;
                            for (int n = 1; table.Columns.Contains(unique); n++) unique = name + "_" + n;
                            table.Columns.Add(unique, typeof(object));
                        }
                        first = false;
                        if (IsFirstRowAsColumnNames) continue;
                    }
                    object[] values = new object[table.Columns.Count];
                    for (int i = 0; i < values.Length && i < r.FieldCount; i++) values[i] = r.GetValue(i) ?? DBNull.Value;
                    table.Rows.Add(values);
                }
                result.Tables.Add(table);
            } while (r.NextResult());
            return result;
        }

        public object this[int i] => r[i];
        public object this[string name] => r[name];
        public int Depth => r.Depth;
        public bool IsClosed => r.IsClosed;
        public int RecordsAffected => r.RecordsAffected;
        public int FieldCount => r.FieldCount;
        public void Close() => r.Close();
        public void Dispose() => r.Dispose();
        public bool GetBoolean(int i) => r.GetBoolean(i);
        public byte GetByte(int i) => r.GetByte(i);
        public long GetBytes(int i, long o, byte[] b, int bo, int l) => r.GetBytes(i, o, b, bo, l);
        public char GetChar(int i) => r.GetChar(i);
        public long GetChars(int i, long o, char[] b, int bo, int l) => r.GetChars(i, o, b, bo, l);
        public IDataReader GetData(int i) => r.GetData(i);
        public string GetDataTypeName(int i) => r.GetDataTypeName(i);
        public DateTime GetDateTime(int i) => r.GetDateTime(i);
        public decimal GetDecimal(int i) => r.GetDecimal(i);
        public double GetDouble(int i) => r.GetDouble(i);
        public Type GetFieldType(int i) => r.GetFieldType(i);
        public float GetFloat(int i) => r.GetFloat(i);
        public Guid GetGuid(int i) => r.GetGuid(i);
        public short GetInt16(int i) => r.GetInt16(i);
        public int GetInt32(int i) => r.GetInt32(i);
        public long GetInt64(int i) => r.GetInt64(i);
        public string GetName(int i) => r.GetName(i);
        public int GetOrdinal(string name) => r.GetOrdinal(name);
        public DataTable GetSchemaTable() => r.GetSchemaTable();
        public string GetString(int i) => r.GetString(i);
        public object GetValue(int i) => r.GetValue(i);
        public int GetValues(object[] values) => r.GetValues(values);
        public bool IsDBNull(int i) => r.IsDBNull(i);
        public bool NextResult() => r.NextResult();
        public bool Read() => r.Read();
    }
}
