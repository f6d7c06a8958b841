/*
 * Adapts an open ADODB recordset to IDataReader so it can be streamed into Connector.GetTable
 * during export. The constructor builds a map from the reader's own column ordinals to recordset
 * fields, keeping only checked columns when a table is given and naming each by the table's alias.
 * Read relies on ADO leaving a freshly opened recordset on its first row: the first call returns
 * true without moving, and later calls advance with MoveNext. Typed getters cast the current field
 * value directly, so the requested type must match what ADO returns for that field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;

namespace C1.DataEngine.ExcelAddIn
{
    class ADODBReader: IDataReader
    {
        /// <summary>
        /// Column selection and aliases; null means every recordset field is exposed under its own
        /// name.
        /// </summary>
        DataTable _dt;
        /// <summary>
        /// Builds _map with consecutive keys over the kept fields: with fields A, B, C and B
        /// unchecked, key 0 maps to A and key 1 maps to C. When dt is given, dt.Columns must have
        /// at least as many entries as rs.Fields, in the same order.
        /// </summary>
        public ADODBReader(ADODB.Recordset rs, DataTable dt = null)
        {
            _rs = rs;
            _dt = dt;
            int i = -1;
            for (int c = 0; c < _rs.Fields.Count; ++c)
            {
                if (_dt == null || _dt.Columns[c].Checked)
                {
                    // Pre-increment keeps the ordinals gap-free, so ordinal i is valid for 0 <= i
                    // < FieldCount.
                    _map.Add(++i, new ColumnInfo(_rs.Fields[c], dt != null ? dt.Columns[c].Alias : _rs.Fields[c].Name));
                }
            }
        }
        ADODB.Recordset _rs;
        /// <summary>
        /// False until the first Read, which must report the row ADO is already positioned on
        /// instead of skipping it.
        /// </summary>
        bool _started;
        /// <summary>
        /// Reader ordinal to field and display name; every getter below indexes through it, so
        /// ordinals count kept columns, not recordset fields.
        /// </summary>
        Dictionary<int, ColumnInfo> _map = new Dictionary<int, ColumnInfo>();
        class ColumnInfo
        {
            public ColumnInfo(ADODB.Field ff, string a)
            {
                Field = ff;
                Alias = a;
            }
            public ADODB.Field Field { get; set; }
            public string Alias { get; set; }
        }
        #region IDataReader
        public void Close()
        {
            _rs.Close();
        }

        public int Depth
        {
            get { throw new NotImplementedException(); }
        }

        public System.Data.DataTable GetSchemaTable()
        {
            throw new NotImplementedException();
        }

        public bool IsClosed
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Switches to the next recordset and clears _started so its first Read returns the row it
        /// opens on; returns false when ADO has no further recordset.
        /// </summary>
        public bool NextResult()
        {
            object x;
            _rs = _rs.NextRecordset(out x);
            _started = false;
            return _rs != null;
        }

        /// <summary>
        /// An empty recordset is at EOF from the start, so the first call returns false; otherwise,
        /// with rows r1 and r2, calls return true (r1), true (r2 after MoveNext), then false.
        /// </summary>
        public bool Read()
        {
            if (_rs.EOF)
            {
                return false;
            }
            if (!_started)
            {
                _started = true;
                return true;
            }
            _rs.MoveNext();
            return !_rs.EOF;
        }

        public int RecordsAffected
        {
            get { return _rs.RecordCount; }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region IDataRecord Members

        /// <summary>
        /// Counts only the kept columns, not rs.Fields.Count.
        /// </summary>
        public int FieldCount
        {
            get { return _map.Count; }
        }

        public bool GetBoolean(int i)
        {
            return (bool)_map[i].Field.Value;
        }

        public byte GetByte(int i)
        {
            return (byte)_map[i].Field.Value;
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            throw new NotImplementedException();
        }

        public char GetChar(int i)
        {
            return (char)_map[i].Field.Value;
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            throw new NotImplementedException();
        }

        public IDataReader GetData(int i)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the ADO enum member name, not a CLR type name.
        /// </summary>
        public string GetDataTypeName(int i)
        {
            return _map[i].Field.Type.ToString();
        }

        public DateTime GetDateTime(int i)
        {
            return (DateTime)_map[i].Field.Value;
        }

        public decimal GetDecimal(int i)
        {
            return (decimal)_map[i].Field.Value;
        }

        public double GetDouble(int i)
        {
            return (double)_map[i].Field.Value;
        }

        /// <summary>
        /// Maps each ADO data type to the CLR type its value is read as; unsigned ADO types map to
        /// the signed CLR type of the same size, and variant, COM-object, array and unlisted types
        /// map to object.
        /// </summary>
        public Type GetFieldType(int i)
        {
            switch (_map[i].Field.Type)
            {
                case ADODB.DataTypeEnum.adBigInt:
                    return typeof(long);
                case ADODB.DataTypeEnum.adBinary:
                    return typeof(byte[]);
                case ADODB.DataTypeEnum.adBoolean:
                    return typeof(bool);
                case ADODB.DataTypeEnum.adBSTR:
                    return typeof(string);
                case ADODB.DataTypeEnum.adChar:
                    return typeof(string);
                case ADODB.DataTypeEnum.adCurrency:
                    return typeof(decimal);
                case ADODB.DataTypeEnum.adDate:
                    return typeof(DateTime);
                case ADODB.DataTypeEnum.adDBDate:
                    return typeof(DateTime);
                case ADODB.DataTypeEnum.adDBTime:
                    return typeof(DateTime);
                case ADODB.DataTypeEnum.adDBTimeStamp:
                    return typeof(DateTime);
                case ADODB.DataTypeEnum.adDecimal:
                    return typeof(decimal);
                case ADODB.DataTypeEnum.adDouble:
                    return typeof(double);
                case ADODB.DataTypeEnum.adError:
                    return typeof(Exception);
                case ADODB.DataTypeEnum.adFileTime:
                    return typeof(DateTime);
                case ADODB.DataTypeEnum.adGUID:
                    return typeof(Guid);
                case ADODB.DataTypeEnum.adInteger:
                    return typeof(int);
                case ADODB.DataTypeEnum.adLongVarBinary:
                    return typeof(byte[]);
                case ADODB.DataTypeEnum.adLongVarChar:
                    return typeof(string);
                case ADODB.DataTypeEnum.adLongVarWChar:
                    return typeof(string);
                case ADODB.DataTypeEnum.adNumeric:
                    return typeof(decimal);
                case ADODB.DataTypeEnum.adSingle:
                    return typeof(float);
                case ADODB.DataTypeEnum.adSmallInt:
                    return typeof(short);
                case ADODB.DataTypeEnum.adTinyInt:
                    return typeof(byte);
                case ADODB.DataTypeEnum.adUnsignedBigInt:
                    return typeof(long);
                case ADODB.DataTypeEnum.adUnsignedInt:
                    return typeof(int);
                case ADODB.DataTypeEnum.adUnsignedSmallInt:
                    return typeof(short);
                case ADODB.DataTypeEnum.adUnsignedTinyInt:
                    return typeof(byte);
                case ADODB.DataTypeEnum.adVarBinary:
                    return typeof(byte[]);
                case ADODB.DataTypeEnum.adVarChar:
                    return typeof(string);
                case ADODB.DataTypeEnum.adVarWChar:
                    return typeof(string);
                case ADODB.DataTypeEnum.adWChar:
                    return typeof(string);
                case ADODB.DataTypeEnum.adArray:
                case ADODB.DataTypeEnum.adDBFileTime:
                case ADODB.DataTypeEnum.adEmpty:
                case ADODB.DataTypeEnum.adIDispatch:
                case ADODB.DataTypeEnum.adIUnknown:
                case ADODB.DataTypeEnum.adPropVariant:
                case ADODB.DataTypeEnum.adUserDefined:
                case ADODB.DataTypeEnum.adVariant:
                default:
                    return typeof(object);
            }
        }

        public float GetFloat(int i)
        {
            return (float)_map[i].Field.Value;
        }

        public Guid GetGuid(int i)
        {
            return (Guid)_map[i].Field.Value;
        }

        public short GetInt16(int i)
        {
            return (short)_map[i].Field.Value;
        }

        public int GetInt32(int i)
        {
            return (int)_map[i].Field.Value;
        }

        public long GetInt64(int i)
        {
            return (long)_map[i].Field.Value;
        }

        /// <summary>
        /// The alias from the table, or the ADO field name when no table was given.
        /// </summary>
        public string GetName(int i)
        {
            return _map[i].Alias;
        }

        /// <summary>
        /// Linear, case-sensitive search over aliases; returns -1 when no column matches, and
        /// passing -1 on to the indexer below makes the dictionary lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public int GetOrdinal(string name)
        {
            for (int i = 0; i < FieldCount; ++i)
            {
                if (GetName(i) == name)
                {
                    return i;
                }
            }
            return -1;
        }

        public string GetString(int i)
        {
            return (string)_map[i].Field.Value;
        }

        public object GetValue(int i)
        {
            return _map[i].Field.Value;
        }

        /// <summary>
        /// Writes FieldCount values starting at index 0, so values must hold at least FieldCount
        /// elements.
        /// </summary>
        public int GetValues(object[] values)
        {
            for (int i = 0; i < FieldCount; ++i)
            {
                values[i] = GetValue(i);
            }
            return FieldCount;
        }

        public bool IsDBNull(int i)
        {
            // A database null in the ADO field comes back through interop as DBNull.
            return _map[i].Field.Value is DBNull;
        }

        public object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public object this[int i]
        {
            get { return GetValue(i); }
        }
        #endregion
    }
}
