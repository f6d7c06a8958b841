/*
 * Runs one column operation from start to finish and describes it to Metadata. Exec takes the
 * source columns either as given or by looking up their full names in Metadata. It then fixes the
 * input range or filter column and asks Metadata.PrepareOperation for an earlier result it can
 * reuse. If there is none, it allocates or grows the result column and wraps the subclass's
 * process() in BeginRead/BeginWrite and EndRead/EndWrite calls. The internal fields are the state
 * that process() reads and writes. GetName, GetColumns, GetSource, GetResultColumn and
 * GetProperties report the operation, and Deserialize rebuilds one from stored column info through
 * a constructor that takes only strings.
 */
using System;
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Base class of all operations which does not support parallel operation.
    /// </summary>
    internal abstract class BaseOperation : IColumnNameContainer, IOperation
    {
        /// <summary>
        /// Working list of input columns, copied from _srcColumns in Exec just before reading; it
        /// always has the same length as _srcColumns.
        /// </summary>
        internal Column[] _columns;
        /// <summary>
        /// Input columns; when the operation is built from names this stays null until the first
        /// Exec resolves them through Metadata.
        /// </summary>
        internal Column[] _srcColumns;
        internal Column _resultColumn;
        /// <summary>
        /// Full column names; Exec resolves them into _srcColumns only while _srcColumns is still
        /// null.
        /// </summary>
        internal string[] _columnNames;
        internal string _resultColumnName;
        /// <summary>
        /// Input row range; when a filter column is passed, Exec still sets it to the full range of
        /// the first source column.
        /// </summary>
        internal Range _range;
        /// <summary>
        /// Number of result items: the filter column's Count when filtering, otherwise the range
        /// length.
        /// </summary>
        internal long _resLength;
        /// <summary>
        /// Column of row identifiers; when it is set, Exec discards the range argument and sizes
        /// the result from this column's Count.
        /// </summary>
        internal Column _filterOids;
        internal string _name;

        /// <summary>
        /// NOTE: If _filterOids set, input relates with _filterOids rather than _range.
        /// </summary>
        public BaseOperation() { }
        /// <summary>
        /// Rejects a null array; _columns gets the matching length here but is filled only in Exec.
        /// </summary>
        public BaseOperation(Column[] columns, Column resultColumn)
        {
            if (columns == null)
                throw new Exception("Parameter columns cannot be null");

            _name = "noop";
            _srcColumns = columns;
            _columns = new Column[columns.Length];
            _resultColumn = resultColumn;
        }

        /// <summary>
        /// The source columns are found by name at Exec time, so every name must be known to
        /// Metadata by then.
        /// </summary>
        public BaseOperation(string[] columns, Column resultColumn)
        {
            _name = "noop";
            _columnNames = columns;
            _resultColumn = resultColumn;
        }

        /// <summary>
        /// No result column is given, so Exec creates one under this name, or under a generated
        /// name if it is empty.
        /// </summary>
        public BaseOperation(string[] columns, string resultColumn)
        {
            _name = "noop";
            _columnNames = columns;
            _resultColumnName = resultColumn;
        }

        public string[] ColumnNames
        {
            get
            {
                return _columnNames;
            }
            set
            {
                _columnNames = value;
            }
        }

        public string ResultColumnName
        {
            get
            {
                return _resultColumnName;
            }
            set
            {
                _resultColumnName = value;
            }
        }

        /// <summary>
        /// Decimal wins over floating point, which wins over long, because the whole list is
        /// scanned for decimal first. Example: sources {int, double} give double, and {double,
        /// decimal} give decimal. This reads _srcColumns, so it needs them resolved.
        /// </summary>
        public virtual Type GetResultDisplayType()
        {
            // if any column is decimal return decimal
            for (int i = 0; i < _srcColumns.Length; i++)
            {
                if (_srcColumns[i].DisplayType == typeof(decimal))
                    return typeof(decimal);
            }
            // if any of columns is float return double
            for (int i = 0; i < _srcColumns.Length; i++)
            {
                if (_srcColumns[i].IsFloatType)
                    return typeof(double);
            }
            // return long type if no match before
            return typeof(long);
        }

		/// <summary>
		/// Hook for the real work; Exec calls it while the inputs are open for reading and the
		/// result is open for writing.
		/// </summary>
		internal virtual void process()
		{
		} 	

        /// <summary>
        /// Returns the first non-empty Table name among the sources, or "" if none; Exec uses it to
        /// generate a result name.
        /// </summary>
        public string GetResultTable()
        {
	        // Scan for first table
            for (int i = 0; i < _srcColumns.Length; i++)
            {
                if (!string.IsNullOrEmpty(_srcColumns[i].Table))
                    return _srcColumns[i].Table;
            }
		        return "";
        }

        public virtual Column Exec(Range range = null, Column filterOids = null)
        {
            Log.StartOperation(this);

            // A filter column takes priority, so any range passed with it is ignored.
            if (filterOids != null)
                range = null;

            if (_srcColumns == null)
            {
                _srcColumns = new Column[_columnNames.Length];
                _columns = new Column[_srcColumns.Length];
                for (int i = 0; i < _columnNames.Length; i++)
                    _srcColumns[i] = Metadata.FindByFullname(_columnNames[i]);
            }
            // The default range covers every row of the first source; for example, Count 10 gives
            // Range(0, 9).
            _range = range != null ? range : new Range(0, _srcColumns[0].Count - 1);
            _filterOids = filterOids;

            _resLength = filterOids != null ? filterOids.Count : _range.Length;

            // If Metadata returns an earlier result, it is returned at once: no allocation, no
            // Metadata.Add and no process() call.
            Column previousResultColumn = Metadata.PrepareOperation(this);
            if (previousResultColumn != null)
            {
                Log.EndOperation(this);
                return previousResultColumn;
            }

            if (_resultColumn == null)
            {
                string resName = string.IsNullOrEmpty(_resultColumnName) ? Column.GenerateName(GetResultTable()) : _resultColumnName;
                // Capacity is in bytes, result length times item size; for example, 1000 items of
                // an 8-byte type reserve 8000. Count is then reset to 0 so writing starts from
                // empty.
                _resultColumn = Column.Get(resName, GetResultDisplayType(), _resLength * Utils.GetTypeSize(GetResultDisplayType()), _srcColumns[0].Source);
                _resultColumn.Count = 0;
            }
            else if (_resultColumn.Capacity < _resultColumn.ItemSize * _resLength)
            {
                // A supplied result column only grows when its capacity is below ItemSize ×
                // _resLength; it is never shrunk.
                _resultColumn.Resize(_resultColumn.ItemSize * _resLength);
            }

            // The operation is registered with Metadata before processing starts.
            Metadata.Add(this);
            for (int i = 0; i < _columns.Length; i++)
                _columns[i] = _srcColumns[i];

            // Inputs, result and filter are opened before process() and closed in matching order
            // after it.
            for (int i = 0; i < _columns.Length; i++)
                _columns[i].BeginRead();
            _resultColumn.BeginWrite();
            if (_filterOids != null) _filterOids.BeginRead();

            this.process();

            if (_filterOids != null) _filterOids.EndRead();
            for (int i = 0; i < _columns.Length; i++)
                _columns[i].EndRead();
            _resultColumn.EndWrite();

            Log.EndOperation(this);
            return _resultColumn;
        }

        public virtual string GetName()
        {
            return _name;
        }
        /// <summary>
        /// Gives resolved full names once _srcColumns exists, otherwise the raw names from
        /// construction.
        /// </summary>
        public virtual string[] GetColumns()
        {
            Column[] srcColumns = _srcColumns;
            string[] columns = new string[srcColumns != null ? srcColumns.Length : _columnNames.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = srcColumns != null ? srcColumns[i].FullName : _columnNames[i];
            }
            return columns;
        }

        /// <summary>
        /// Takes the source from the first column, resolved or by name lookup; it returns "" when
        /// there are no columns or the name has no info.
        /// </summary>
        public virtual string GetSource()
        {
            if (_srcColumns != null && _srcColumns.Length > 0)
            {
                return _srcColumns[0].Info.Source;
            }
            else if (_columnNames != null && _columnNames.Length > 0)
            {
                var info = Metadata.GetColumnInfo(_columnNames[0]);
                if (info != null)
                    return info.Source;
            }
            return "";
        }

        public virtual string GetResultColumn()
        {
            return _resultColumn != null ? _resultColumn.FullName : _resultColumnName;
        }

        /// <summary>
        /// Returns the filter column's OperationProperties when filtering, otherwise the range as
        /// text; it is null if neither is set or the filter column has no info.
        /// </summary>
        public virtual string GetProperties()
        {
            string s = null;
            if (_filterOids != null)
            {
                Metadata.ColumnInfo info = _filterOids.Info;
                if (info != null)
                    s = info.OperationProperties;
            }
            else if (_range != null)
                s = _range.ToString();

            return s;
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // The arguments are the stored operation columns followed by the result FullName. For
            // example, OperationColumns {"a","b"} invoke a (string, string, string) constructor
            // with ("a", "b", FullName).
            object[] objs = new object[info.OperationColumns.Length + 1];
            int i;
            for (i = 0; i < objs.Length - 1; i++)
            {
                objs[i] = info.OperationColumns[i];
            }
            objs[objs.Length - 1] = info.FullName;

            Type[] argTypes = new Type[objs.Length];
            for (i = 0; i < argTypes.Length; i++)
            {
                argTypes[i] = typeof(string);
            }

            // The type is looked up by the name under this class's namespace.
            Type type = Type.GetType(typeof(BaseOperation).Namespace + "." + info.Operation);
            // The matching constructor must take exactly one string per argument.
            ConstructorInfo c = type.GetConstructor(argTypes);
            IOperation op = (c.Invoke(objs)) as IOperation;

            return op;
        }
    }
}
