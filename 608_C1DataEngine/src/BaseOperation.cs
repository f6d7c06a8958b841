/*
 * Computes a result column from one or more input columns, over either a row range or a column of
 * row ids. Exec first asks the metadata for an already prepared result and returns it when its
 * count matches the expected length. Otherwise it allocates a new column (running preprocess) or
 * grows the existing one. It then locks every involved column, opens inputs for reading and the
 * result for writing, and runs the process hook. Cancel sets a flag that makes Exec empty the
 * result. Deserialize rebuilds an operation by reflection from stored column info.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace C1.DataEngine
{
    internal abstract partial class BaseOperation : IOperation, ICancelable
    {
        public BaseOperation()
        {
            _lockColumns = null;
            _allowNull = false;
            _cancelled = false;
            _range = null;
            _resLength = 0;
            _filterOids = null;
        }

        /// <summary>
        /// Null columns throw; the operation name defaults to "noop" until set elsewhere.
        /// </summary>
        public BaseOperation(ColumnImpl[] columns, string resultColumn)
        {
            _lockColumns = null;
            _allowNull = false;
            _cancelled = false;
            _range = null;
            _resLength = 0;
            _filterOids = null;

            if (columns == null)
                throw new Exception("Parameter columns cannot be null");
            _name = "noop";
            _columns = columns;
            _resultColumnName = resultColumn;
        }

        /// <summary>
        /// Metadata comes from the first input column; with no columns this is null.
        /// </summary>
        public Metadata Meta { get { return _columns != null && _columns.Length > 0 ? _columns[0].Meta : null; } }
        public ColumnImpl[] Columns { get { return _columns; } set { _columns = value; } }
        public string ResultColumnName { get { return _resultColumnName; } set { _resultColumnName = value; } }

        /// <summary>
        /// Decimal outranks floating point, which outranks integers: inputs int and double give
        /// double, while decimal and double give decimal.
        /// </summary>
        public virtual Type GetResultDisplayType()
        {
            for (int i = 0; i < _columns.Length; i++)
                if (_columns[i].DisplayType == typeof(decimal))
                    return typeof(decimal);

            for (int i = 0; i < _columns.Length; i++)
                if (_columns[i].IsFloatType)
                    return typeof(double);

            return typeof(long);
        }

        internal virtual void process()
        {
        }
        internal virtual void preprocess()
        {
        }

        /// <summary>
        /// Returns the first non-empty table name among the inputs, or "" when none has one.
        /// </summary>
        public string GetResultTable()
        {
            for (int i = 0; i < _columns.Length; ++i) {
                if (!string.IsNullOrEmpty(_columns[i].Table))
                    return _columns[i].Table;
            }

            return "";
        }

        public virtual ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            Log.StartOperation(this);
            _cancelled = false;

            // A row-id filter takes precedence, so any range passed with it is ignored.
            if (filterOids != null)
                range = null;

            // The default range spans every row of the first column: a count of 10 gives Range(0,
            // 9).
            _range = range ?? new Range(0, _columns[0].Count - 1);
            _filterOids = filterOids;
            // The expected result length is the number of filter ids, or else the range length.
            _resLength = filterOids != null ? filterOids.Count : _range.Length;
            ColumnImpl resultColumn = Meta.PrepareOperation(this);

            // A prepared column of exactly the expected length is returned without running
            // process. An empty one is dropped so a fresh column gets allocated below.
            if (resultColumn != null)
            {
                _resultColumn = resultColumn;
                // Proper columns are found
                if (resultColumn.Count == _resLength)
                {
                    Log.EndOperation(this);
                    return resultColumn;
                }

                if (resultColumn.Count == 0)
                {
                    _resultColumn = null;
                }
            }
            var allocateNewColumn = _resultColumn == null;
            if (allocateNewColumn)
            {
                // When result files are kept, the requested name is used as is; otherwise a
                // generated name is built from the name part of the ColumnId.
                var s = Meta.KeepFiles == KeepFileType.Results;
                var name = _resultColumnName;
                if (!s)
                {
                    var cid = new ColumnId(_resultColumnName);
                    name = ColumnImpl.GenerateName(null, cid.Name);
                }
                // The size is in bytes, rows times item size: 1000 rows of long at 8 bytes each
                // give 8000.
                _resultColumn = ColumnImpl.Get(Meta, name, GetResultDisplayType(), _resLength * Utils.GetTypeSize(GetResultDisplayType()), _columns[0].Source);
                // preprocess runs only for newly allocated columns, not for reused ones.
                preprocess();
            }
            //prepare and start operation
            Meta.Add(this);
            // The finally block releases the locks even when process throws.
            try
            {
                LockColumns();
                // A new column starts empty. A reused one keeps its data and only grows when its
                // capacity is below ItemSize × length.
                if (allocateNewColumn)
                    _resultColumn.Count = 0;
                else if (_resultColumn.Capacity < _resultColumn.ItemSize * _resLength)
                    _resultColumn.Resize(_resultColumn.ItemSize * _resLength);

                for (int i = 0; i < _columns.Length; ++i)
                {
                    // If any input allows nulls, the result allows them too, with the type's
                    // default as its null value.
                    if (_columns[i].AllowNull)
                        _allowNull = true;
                    _columns[i].BeginRead();
                }

                if (_allowNull)
                {
                    _resultColumn.AllowNull = true;
                    _resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
                }

                _resultColumn.BeginWrite();
                if (_filterOids != null)
                    _filterOids.BeginRead();

                process();

                if (_filterOids != null)
                    _filterOids.EndRead();

                //clean-up
                for (int i = 0; i < _columns.Length; ++i)
                    _columns[i].EndRead();

                // A cancelled run leaves the result with zero items.
                if (_cancelled)
                    _resultColumn.Count = 0;

                _resultColumn.EndWrite();

                Log.EndOperation(this);
            }
            finally
            {
                UnlockColumns();
            }

            return _resultColumn;
        }

        public virtual string GetName() { return _name; }

        public virtual string[] GetColumns()
        {
            var cols = new string[_columns.Length];
            for (int i = 0; i < cols.Length; ++i)
                cols[i] = _columns[i].FullName;
            return cols;
        }
        public virtual string GetSource()
        {
            if (_columns.Length > 0)
                return _columns[0].Info.Source;
            return "";
        }
        public virtual string GetResultColumn()
        {
            // Before Exec assigns a result column, this reports the requested name.
            return _resultColumn != null ? _resultColumn.FullName : _resultColumnName;
        }
        public virtual string GetProperties()
        {
            // Properties come from the filter column's info when filtering, otherwise from the
            // range text; with neither, the result is null.
            string props = null;
            if (_filterOids != null)
            {
                var info = _filterOids.Info;
                if (info != null)
                    props = info.OperationProperties;
            }
            else if (_range != null)
                props = _range.ToString();
            return props;
        }
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            var param =
                new object[] {
                    Utils.GetColumns(info.Meta, info.OperationColumns),
                    info.FullName
                };
            var paramTypes =
                new[] {
                    typeof(ColumnImpl[]),
                    typeof(string)
                };
            // The operation class is looked up by name inside this namespace and must have a
            // (ColumnImpl[], string) constructor.
            var t = Type.GetType(typeof(BaseOperation).Namespace + "." + info.Operation);
            var constructorInfo = t.GetConstructor(paramTypes);
            var op = constructorInfo.Invoke(param) as IOperation;
            return op;
        }

        protected virtual ColumnImpl[] GetColumnsForLock()
        {
            // The lock set holds the filter ids first, then the inputs, then the result.
            var list = new List<ColumnImpl>();
            if (_filterOids != null)
                list.Add(_filterOids);
            for (int i = 0; i < _columns.Length; ++i)
                list.Add(_columns[i]);

            list.Add(_resultColumn);

            return list.ToArray();
        }
        protected void LockColumns()
        {
            _lockColumns = GetColumnsForLock();
            Locker.LockColumns(_lockColumns);
        }
        protected void UnlockColumns()
        {
            // The stored set is released, so unlocking matches exactly what LockColumns locked.
            Locker.UnlockColumns(_lockColumns);
            _lockColumns = null;
        }

        public void Cancel()
        {
            // Exec resets this flag when it starts, so a Cancel made before Exec has no effect.
            _cancelled = true;
        }
    }
}
