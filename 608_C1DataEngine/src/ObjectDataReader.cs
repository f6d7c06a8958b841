// ObjectDataReader<T>: an IDataReader over a list of objects, one field a public readable
// property of T. ObjectConnector (Connector.cs) and 030's ObjectDataReaderExtensions create it;
// no copy of the class stands in the parts. Written from its callers, with the IDataReader
// members the engine's connector uses working and the rest answering as a forward-only reader.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace C1.DataEngine
{
    internal class ObjectDataReader<T> : IDataReader
    {
        private readonly IEnumerator<T> _items;
        private readonly PropertyInfo[] _properties;
        private bool _closed;

        public ObjectDataReader(IEnumerable<T> data)
        {
            _items = data.GetEnumerator();
            _properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
        }

        public int FieldCount { get { return _properties.Length; } }
        public string GetName(int i) { return _properties[i].Name; }
        public int GetOrdinal(string name)
        {
            for (int i = 0; i < _properties.Length; i++)
                if (string.Equals(_properties[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(name);
        }
        public Type GetFieldType(int i)
        {
            var t = _properties[i].PropertyType;
            return Nullable.GetUnderlyingType(t) ?? t;
        }
        public string GetDataTypeName(int i) { return GetFieldType(i).Name; }
        public bool Read() { return !_closed && _items.MoveNext(); }
        public object GetValue(int i) { return _properties[i].GetValue(_items.Current, null) ?? DBNull.Value; }
        public int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }
        public bool IsDBNull(int i) { return GetValue(i) == DBNull.Value; }
        public object this[int i] { get { return GetValue(i); } }
        public object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public bool GetBoolean(int i) { return (bool)GetValue(i); }
        public byte GetByte(int i) { return (byte)GetValue(i); }
        public char GetChar(int i) { return (char)GetValue(i); }
        public DateTime GetDateTime(int i) { return (DateTime)GetValue(i); }
        public decimal GetDecimal(int i) { return (decimal)GetValue(i); }
        public double GetDouble(int i) { return (double)GetValue(i); }
        public float GetFloat(int i) { return (float)GetValue(i); }
        public Guid GetGuid(int i) { return (Guid)GetValue(i); }
        public short GetInt16(int i) { return (short)GetValue(i); }
        public int GetInt32(int i) { return (int)GetValue(i); }
        public long GetInt64(int i) { return (long)GetValue(i); }
        public string GetString(int i) { return (string)GetValue(i); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
        public IDataReader GetData(int i) { throw new NotSupportedException(); }

        public int Depth { get { return 0; } }
        public bool IsClosed { get { return _closed; } }
        public int RecordsAffected { get { return -1; } }
        public void Close() { _closed = true; }
        public DataTable GetSchemaTable()
        {
            var schema = new DataTable("SchemaTable");
            schema.Columns.Add("ColumnName", typeof(string));
            schema.Columns.Add("ColumnOrdinal", typeof(int));
            schema.Columns.Add("DataType", typeof(Type));
            schema.Columns.Add("AllowDBNull", typeof(bool));
            for (int i = 0; i < FieldCount; i++)
                schema.Rows.Add(GetName(i), i, GetFieldType(i), true);
            return schema;
        }
        public bool NextResult() { return false; }
        public void Dispose() { Close(); _items.Dispose(); }
    }
}
