// Stand-in for the ADO COM library (ADODB) as the Excel add-in of 030_C1DataEngine uses it: a recordset that opens
// the data model's "EVALUATE 'table'" query on the model's ADO connection (DataModelStandIn in Excel.cs)
// and walks the table's rows, a field of the current row, and the enums the add-in names. 030's ADODB.cs declares
// the recordset and field-list interfaces the add-in embedded; this file adds the rest and implements them.
// Called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ADODB
{
    public enum CursorTypeEnum
    {
        adOpenUnspecified = -1,
        adOpenForwardOnly = 0,
        adOpenKeyset = 1,
        adOpenDynamic = 2,
        adOpenStatic = 3,
    }

    public enum DataTypeEnum
    {
        adEmpty = 0, adTinyInt = 16, adSmallInt = 2, adInteger = 3, adBigInt = 20, adUnsignedTinyInt = 17,
        adUnsignedSmallInt = 18, adUnsignedInt = 19, adUnsignedBigInt = 21, adSingle = 4, adDouble = 5,
        adCurrency = 6, adDecimal = 14, adNumeric = 131, adBoolean = 11, adError = 10, adUserDefined = 132,
        adVariant = 12, adIDispatch = 9, adIUnknown = 13, adGUID = 72, adDate = 7, adDBDate = 133, adDBTime = 134,
        adDBTimeStamp = 135, adBSTR = 8, adChar = 129, adVarChar = 200, adLongVarChar = 201, adWChar = 130,
        adVarWChar = 202, adLongVarWChar = 203, adBinary = 128, adVarBinary = 204, adLongVarBinary = 205,
        adChapter = 136, adFileTime = 64, adPropVariant = 138, adVarNumeric = 139, adArray = 0x2000,
        adDBFileTime = 137,
    }

    public interface _ADO { }
    public interface _Collection { }
    public interface Fields15 { }
    public interface Fields20 { }

    /// <summary>One column of the recordset's current row.</summary>
    public interface Field
    {
        string Name { get; }
        object Value { get; }
        DataTypeEnum Type { get; }
    }

    /// <summary>The recordset; <c>new Recordset()</c> makes a <see cref="RecordsetClass"/>.</summary>
    [ComImport, Guid("00000535-0000-0010-8000-00AA006D2EA4"), CoClass(typeof(RecordsetClass))]
    public interface Recordset : _Recordset { }

    /// <summary>
    /// Opens an "EVALUATE 'name'" query (a quote in the name doubled) on an <see cref="IEvaluator"/> connection and
    /// walks the rows it returns, positioned on the first row once open.
    /// </summary>
    public class RecordsetClass : Recordset, Fields
    {
        string[] _names;
        Type[] _types;
        IList<object[]> _rows;
        int _pos;
        bool _open;

        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified,
            LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, int Options = -1)
        {
            var connection = ActiveConnection as IEvaluator;
            if (connection == null)
                throw new COMException("The connection is closed or is not a data model connection.");
            connection.Evaluate(TableName((string)Source), out _names, out _types, out _rows);
            _pos = 0;
            _open = true;
        }

        // EVALUATE 'Sales' names table Sales; 'O''Hara' names O'Hara.
        static string TableName(string sql)
        {
            string s = sql.Trim();
            const string verb = "EVALUATE";
            if (!s.StartsWith(verb, StringComparison.OrdinalIgnoreCase))
                throw new COMException("Query syntax error: " + sql);
            s = s.Substring(verb.Length).Trim();
            if (s.Length < 2 || s[0] != '\'' || s[s.Length - 1] != '\'')
                throw new COMException("Query syntax error: " + sql);
            return s.Substring(1, s.Length - 2).Replace("''", "'");
        }

        void CheckOpen()
        {
            if (!_open)
                throw new COMException("Operation is not allowed when the object is closed.");
        }

        public bool EOF
        {
            get { CheckOpen(); return _pos >= _rows.Count; }
        }

        public Fields Fields
        {
            get { CheckOpen(); return this; }
        }

        public int RecordCount
        {
            get { CheckOpen(); return _rows.Count; }
        }

        public void Close()
        {
            CheckOpen();
            _open = false;
        }

        public void MoveNext()
        {
            if (EOF)
                throw new COMException("Either BOF or EOF is True, or the current record has been deleted.");
            _pos++;
        }

        /// <summary>A data model query returns one result set.</summary>
        public Recordset NextRecordset(out object RecordsAffected)
        {
            CheckOpen();
            RecordsAffected = 0;
            return null;
        }

        int Fields.Count
        {
            get { return _names.Length; }
        }

        IEnumerator Fields.GetEnumerator()
        {
            for (int i = 0; i < _names.Length; i++)
                yield return new RowField(this, i);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((Fields)this).GetEnumerator();
        }

        Field Fields.this[object Index]
        {
            get
            {
                int i = Index is string ? Array.IndexOf(_names, (string)Index) : Convert.ToInt32(Index);
                if (i < 0 || i >= _names.Length)
                    throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.");
                return new RowField(this, i);
            }
        }

        /// <summary>A column; its value is the one of the recordset's current row.</summary>
        class RowField : Field
        {
            readonly RecordsetClass _rs;
            readonly int _i;

            public RowField(RecordsetClass rs, int i)
            {
                _rs = rs;
                _i = i;
            }

            public string Name
            {
                get { return _rs._names[_i]; }
            }

            public object Value
            {
                get
                {
                    if (_rs.EOF)
                        throw new COMException("Either BOF or EOF is True, or the current record has been deleted.");
                    return _rs._rows[_rs._pos][_i] ?? DBNull.Value;
                }
            }

            public DataTypeEnum Type
            {
                get { return TypeOf(_rs._types[_i]); }
            }
        }

        static DataTypeEnum TypeOf(Type t)
        {
            switch (System.Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return DataTypeEnum.adBoolean;
                case TypeCode.Byte: return DataTypeEnum.adUnsignedTinyInt;
                case TypeCode.Int16: return DataTypeEnum.adSmallInt;
                case TypeCode.Int32: return DataTypeEnum.adInteger;
                case TypeCode.Int64: return DataTypeEnum.adBigInt;
                case TypeCode.Single: return DataTypeEnum.adSingle;
                case TypeCode.Double: return DataTypeEnum.adDouble;
                case TypeCode.Decimal: return DataTypeEnum.adCurrency;
                case TypeCode.DateTime: return DataTypeEnum.adDate;
                case TypeCode.String: return DataTypeEnum.adWChar;
                default: return DataTypeEnum.adVariant;
            }
        }
    }

    /// <summary>A connection that answers a table query with its columns and rows.</summary>
    public interface IEvaluator
    {
        void Evaluate(string table, out string[] names, out Type[] types, out IList<object[]> rows);
    }
}
