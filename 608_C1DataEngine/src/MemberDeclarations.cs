// Declarations that the engine's classes read and set but that no copy of this engine form
// holds: the state of TableView and its rows and property descriptors (029), the properties of
// ColumnId, QueryRange (030 holds the same three), JoinLink (030's JoinLink holds three of them),
// Table and Query, the Guid/decimal converter of Utils (030's Utils holds it) and the edit flag of
// DateTimeCustom. Declared with the names and types the callers use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace C1.DataEngine
{
    internal partial class TableView
    {
        internal TableImpl Table { get; private set; }
        private bool _closed;
        private IIndex _index;
        private long _position;
        private Dictionary<ColumnImpl, ColumnImpl> _projections;
        private DataTable _schemaTable;
        private string _searchColName;
        private BaseIndex _searchIndex;
        private ListSortDescriptionCollection _sorts;
        private int _viewLimit;
        private bool sortDescending;
    }

    internal partial class TableItem
    {
        internal TableView TableView { get; private set; }
        internal long Offset { get; private set; }
    }

    internal partial class DataEnginePropertyDescriptor
    {
        private TableView _tableView;
        private ColumnImpl _col;
    }

    internal partial class ColumnId
    {
        public string Name { get; private set; }
        public string Table { get; private set; }
    }

    internal partial class QueryRange
    {
        public string[] Columns { get; private set; }
        public object[] Start { get; private set; }
        public object[] End { get; private set; }
    }

    internal partial class JoinLink
    {
        public BaseQueryImpl InnerQuery { get; private set; }
        public string[] OuterColumns { get; private set; }
        public string[] InnerColumns { get; private set; }
        public Dictionary<string, string> InnerAliases { get; private set; }
    }

    public abstract partial class Table
    {
        internal TableImpl TableImpl { get; private set; }
    }

    public partial class Query
    {
        internal QueryImpl QueryImpl { get; private set; }
    }

    internal static partial class Utils
    {
        [StructLayout(LayoutKind.Explicit)]
        private struct DecimalGuidConverter
        {
            [FieldOffset(0)]
            public decimal Decimal;
            [FieldOffset(0)]
            public Guid Guid;
        }

        private static DecimalGuidConverter _converter;
    }

    public partial class Op
    {
        private OperationCode _op;
        private Column[] _cols;
    }

    internal partial interface IOperation
    {
        ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null);
    }

    internal partial class MultiColumn
    {
        /// <summary>The one-column form the custom operations build.</summary>
        public MultiColumn(ColumnImpl column) : this(new ColumnImpl[] { column })
        {
        }
    }

    internal partial class StringColumn
    {
        /// <summary>
        /// Creates a string column: the chars of all strings in this column, their end offsets in
        /// a companion long column registered under "String" (or "UniqueString" when every string
        /// is kept once) (the engine's form of 030's creating constructor).
        /// </summary>
        public StringColumn(Metadata meta, string name, Type displayType, string table, long capacity, bool unique = false, bool caseSensitive = false, System.Globalization.CultureInfo culture = null)
            : base(meta, name, typeof(char), table, capacity)
        {
            _dict = new Dictionary<string, long>();
            _unique = unique;
            _caseSensitive = caseSensitive;
            _culture = culture ?? System.Globalization.CultureInfo.InvariantCulture;
            Info.Operation = _unique ? "UniqueString" : "String";
            Info.OperationProperties = string.Format("caseSensitive: {0}, culture: {1}", _caseSensitive, _culture.Name);
            _offsets = meta.Find(Info.Operation, new[] { FullName }, false);
            if (_offsets == null)
            {
                _offsets = ColumnImpl.Get(meta, null, typeof(long), table, Capacity);
                meta.Add(_offsets, Info.Operation, new string[] { FullName }, null, null);
            }
        }
    }

    internal partial struct any
    {
        /// <summary>The value as the long key compared by the string index.</summary>
        internal long CompareValue { get { return longValue; } }

        public static bool operator ==(any x, any y)
        {
            return decimal.GetBits(x.decimalValue).SequenceEqual(decimal.GetBits(y.decimalValue));
        }

        public static bool operator !=(any x, any y)
        {
            return !(x == y);
        }

        public override bool Equals(object obj)
        {
            return obj is any && this == (any)obj;
        }

        public override int GetHashCode()
        {
            return longValue.GetHashCode();
        }
    }

    internal partial class Index2
    {
        private AnyComparer _comparer;
    }

    internal static partial class Utils
    {
        internal static long FindFirst(decimal value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                decimal element;
                element = column.Read(middle, out element);
                if (element < value) low = middle + 1;
                else high = middle - 1;
            }
            return low;
        }

        internal static long FindLast(decimal value, ColumnImpl column, long low, long high)
        {
            while (low <= high)
            {
                long middle = (low + high) / 2;
                decimal element;
                element = column.Read(middle, out element);
                if (element <= value) low = middle + 1;
                else high = middle - 1;
            }
            return low - 1;
        }
    }

    internal partial class DateTimeCustom
    {
        private bool _keepSourceValue;
    }
}
