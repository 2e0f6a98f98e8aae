// Stand-in for Microsoft Enterprise Library's Data block: the reader wrapper whose InnerReader
// is the provider's own reader (a SqlDataReader here).
using System;
using System.Data;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class DataReaderWrapper : IDataReader
    {
        public DataReaderWrapper(IDataReader innerReader)
        {
            InnerReader = innerReader;
        }

        public IDataReader InnerReader { get; private set; }

        public object this[int i] { get { return InnerReader[i]; } }
        public object this[string name] { get { return InnerReader[name]; } }
        public int Depth { get { return InnerReader.Depth; } }
        public bool IsClosed { get { return InnerReader.IsClosed; } }
        public int RecordsAffected { get { return InnerReader.RecordsAffected; } }
        public int FieldCount { get { return InnerReader.FieldCount; } }

        public void Close() { InnerReader.Close(); }
        public void Dispose() { InnerReader.Dispose(); }
        public DataTable GetSchemaTable() { return InnerReader.GetSchemaTable(); }
        public bool NextResult() { return InnerReader.NextResult(); }
        public bool Read() { return InnerReader.Read(); }
        public bool GetBoolean(int i) { return InnerReader.GetBoolean(i); }
        public byte GetByte(int i) { return InnerReader.GetByte(i); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return InnerReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public char GetChar(int i) { return InnerReader.GetChar(i); }
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return InnerReader.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public IDataReader GetData(int i) { return InnerReader.GetData(i); }
        public string GetDataTypeName(int i) { return InnerReader.GetDataTypeName(i); }
        public DateTime GetDateTime(int i) { return InnerReader.GetDateTime(i); }
        public decimal GetDecimal(int i) { return InnerReader.GetDecimal(i); }
        public double GetDouble(int i) { return InnerReader.GetDouble(i); }
        public Type GetFieldType(int i) { return InnerReader.GetFieldType(i); }
        public float GetFloat(int i) { return InnerReader.GetFloat(i); }
        public Guid GetGuid(int i) { return InnerReader.GetGuid(i); }
        public short GetInt16(int i) { return InnerReader.GetInt16(i); }
        public int GetInt32(int i) { return InnerReader.GetInt32(i); }
        public long GetInt64(int i) { return InnerReader.GetInt64(i); }
        public string GetName(int i) { return InnerReader.GetName(i); }
        public int GetOrdinal(string name) { return InnerReader.GetOrdinal(name); }
        public string GetString(int i) { return InnerReader.GetString(i); }
        public object GetValue(int i) { return InnerReader.GetValue(i); }
        public int GetValues(object[] values) { return InnerReader.GetValues(values); }
        public bool IsDBNull(int i) { return InnerReader.IsDBNull(i); }
    }
}
