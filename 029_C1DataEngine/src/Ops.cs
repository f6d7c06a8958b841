using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace C1.DataEngine
{
    /// <summary>
    /// Column storage with explicit open, close and read or write phases.
    /// </summary>
#if REPEATED_MEMBER
    internal interface IColumn
    {
        long Size { get; }
        long Count { get; }
        string Name { get; }
        long UnindexedValues { get; }
        void BeginRead();
        void BeginWrite();
        void EndRead();
        void EndWrite();
        void Open();
        void Close();
    }
#endif

    /// <summary>
    /// Represents a bindable list of records.
    /// </summary>
#if REPEATED_MEMBER
    public interface IDataList : IDataReader, ITypedList, IBindingListView
    {
        /// <summary>
        /// Gets the number of records in the list.
        /// </summary>
        long Size { get; }
        /// <summary>
        /// Gets the record at the specified index.
        /// </summary>
        /// <param name="index">The record index.</param>
        /// <returns></returns>
        IDataRecord GetItem(long index);
        /// <summary>
        /// Gets or sets the maximum number of records in the view.
        /// </summary>
        int ViewLimit { get; set; }
    }
#endif

    /// <summary>
    /// A row index over columns, supplying object ids, groupings and projections.
    /// </summary>
    internal partial interface IIndex
    {
#if REPEATED_MEMBER
        bool ReadOnly { get; }
#endif
#if REPEATED_MEMBER
        string Name { get; }
#endif
        ColumnImpl Oids { get; }
#if REPEATED_MEMBER
        long Count { get; }
#endif
#if REPEATED_MEMBER
        int ColumnsCount { get; }
#endif
        ColumnImpl Groups { get; }
#if REPEATED_MEMBER
        void Close();
#endif
#if REPEATED_MEMBER
        void Open();
#endif
#if REPEATED_MEMBER
        void CreateGrouping();
#endif
        ColumnImpl GetProjection(ColumnImpl col, string name = null);
#if REPEATED_MEMBER
        void Exec();
#endif
#if REPEATED_MEMBER
        void Exec(long count);
#endif
    }

    /// <summary>
    /// A column operation that can be described by its name, columns and properties, and rebuilt
    /// from them.
    /// </summary>
    internal partial interface IOperation
    {
#if REPEATED_MEMBER
        Metadata Meta { get; }
#endif
#if REPEATED_MEMBER
        string GetName();
#endif
#if REPEATED_MEMBER
        string GetResultColumn();
#endif
#if REPEATED_MEMBER
        string[] GetColumns();
#endif
#if REPEATED_MEMBER
        string GetProperties();
#endif
#if REPEATED_MEMBER
        string GetSource();
#endif
#if REPEATED_MEMBER
        Type GetResultDisplayType();
#endif
#if REPEATED_MEMBER
        string GetResultTable();
#endif
        ColumnImpl[] Columns { get; set; }
#if REPEATED_MEMBER
        string ResultColumnName { get; set; }
#endif
    }

#if REPEATED_MEMBER
    internal abstract partial class BaseOperation : IOperation
    {
        public BaseOperation()
        {
        }
        /// <summary>
        /// The operation name starts as "noop"; subclasses may override GetName.
        /// </summary>
        public BaseOperation(ColumnImpl[] columns, string resultColumn)
        {
            if (columns == null)
            {
                throw new Exception("Parameter columns cannot be null");
            }
            this._name = "noop";
            this._columns = columns;
            this._resultColumnName = resultColumn;
        }

        /// <summary>
        /// Taken from the first input column; null when the operation has no columns.
        /// </summary>
        public Metadata Meta 
        { 
            get 
            {
                if (_columns != null && _columns.Length > 0)
                {
                    return _columns[0].Meta;
                }
                return null;
            }
        }

        public ColumnImpl[] Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }
        public string ResultColumnName
        {
            get { return _resultColumnName; }
            set { _resultColumnName = value; }
        }

        /// <summary>
        /// Type promotion: any decimal input gives decimal, otherwise any float gives double,
        /// otherwise long. Inputs int and double give double.
        /// </summary>
        public virtual Type GetResultDisplayType()
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                if (_columns[i].DisplayType == typeof(decimal))
                {
                    return typeof(decimal);
                }
            }
            for (int i = 0; i < _columns.Length; i++)
            {
                if (_columns[i].IsFloatType)
                {
                    return typeof(double);
                }
            }
            return typeof(long);
        }
        internal virtual void process()
        {
        }
        public string GetResultTable()
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                if (!string.IsNullOrEmpty(_columns[i].Table))
                {
                    return _columns[i].Table;
                }
            }
            return "";
        }
        /// <summary>
        /// Returns a column already known to the metadata if there is one; otherwise computes the
        /// result over the range or over the filtered rows.
        /// </summary>
        public virtual ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            Log.StartOperation(this);

            // A filter takes priority: any range passed with it is ignored.
            if (filterOids != null)
            {
                range = null;
            }

            // The default range covers every row of the first input column, from 0 to Count - 1.
            _range = range == null ? new Range(0, _columns[0].Count - 1) : range;
            _filterOids = filterOids;

            // Result length is the number of filtered rows, or else the range length.
            _resLength = filterOids != null ? filterOids.Count : _range.Length;

            var c = Meta.PrepareOperation(this);
            if (c != null)
            {
                Log.EndOperation(this);
                return c;
            }

            var mustAdd = (_resultColumn == null);

            if (mustAdd)
            {
                var name = String.IsNullOrEmpty(_resultColumnName) ? ColumnImpl.GenerateName(GetResultTable()) : _resultColumnName;
                // Capacity is the row count times the type size: 1000 rows of long at 8 bytes each
                // need 8000 bytes.
                _resultColumn = ColumnImpl.Get(Meta, name, GetResultDisplayType(),
                    _resLength * C1.DataEngine.Utils.GetTypeSize(GetResultDisplayType()), _columns[0].Source);
            }

            // Registered before processing starts, so the metadata knows about the result column
            // while it is being written.
            Meta.Add(this);


            try
            {
                LockColumns();
                // A new column starts with zero rows; an existing one is grown only when its
                // capacity is too small.
                if (mustAdd)
                {
                    _resultColumn.Count = 0;
                }
                else
                {
                    if (_resultColumn.Capacity < _resultColumn.ItemSize * _resLength)
                    {
                        _resultColumn.Resize(_resultColumn.ItemSize * _resLength);
                    }
                }

                for (int i = 0; i < _columns.Length; i++)
                {
                    // If any input allows null, the result allows null too, using the type's
                    // default as its null value.
                    if (_columns[i].AllowNull)
                    {
                        _allowNull = true;
                    }
                    _columns[i].BeginRead();
                }

                if (_allowNull)
                {
                    _resultColumn.AllowNull = true;
                    _resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
                }
                _resultColumn.BeginWrite();

                if (_filterOids != null)
                {
                    _filterOids.BeginRead();
                }
                process();
                if (_filterOids != null)
                {
                    _filterOids.EndRead();
                }
                for (int i = 0; i < _columns.Length; i++)
                {
                    _columns[i].EndRead();
                }
                _resultColumn.EndWrite();

                Log.EndOperation(this);
            }
            finally
            {
                // Locks are released even if processing throws, but reads and writes already begun
                // are not ended on that path.
                UnlockColumns();
            }

            return _resultColumn;
        }

        public virtual string GetName()
        {
            return _name;
        }

        public virtual string[] GetColumns()
        {
            var cols = _columns;
            var res = new string[cols.Length];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = cols[i].FullName;
            }
            return res;
        }

        public virtual string GetSource()
        {
            if (_columns.Length > 0)
            {
                return _columns[0].Info.Source;
            }
            return "";
        }

        public virtual string GetResultColumn()
        {
            if (_resultColumn == null)
            {
                return _resultColumnName;
            }
            return _resultColumn.FullName;
        }

        public virtual string GetProperties()
        {
            string r = null;
            if (_filterOids != null)
            {
                var info = _filterOids.Info;
                if (info != null)
                {
                    r = info.OperationProperties;
                }
            }
            else if (_range != null)
            {
                r = _range.ToString();
            }
            return r;
        }

        /// <summary>
        /// Rebuilds an operation by reflection from its stored name, its column list and its full
        /// result name.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            var parms = new object[] {
				C1.DataEngine.Utils.GetColumns(info.Meta, info.OperationColumns),
				info.FullName		
			};
            var ts = new Type[parms.Length];
            ts[0] = typeof(ColumnImpl[]);
            ts[1] = typeof(string);
            var tOp = System.Type.GetType(typeof(BaseOperation).Namespace + "." + info.Operation);
            var constr = tOp.GetConstructor(ts);
            var op = constr.Invoke(parms) as IOperation;
            return op;
        }

        /// <summary>
        /// The filter column, every input and the result are locked together as one set.
        /// </summary>
        protected virtual ColumnImpl[] GetColumnsForLock()
        {
            var cols = new List<C1.DataEngine.ColumnImpl>();
            if (_filterOids != null)
            {
                cols.Add(_filterOids);
            }
            for (int i = 0; i < _columns.Length; i++)
            {
                cols.Add(_columns[i]);
            }
            cols.Add(_resultColumn);
            return cols.ToArray();
        }

        protected void LockColumns()
        {
            _lockColumns = GetColumnsForLock();
            Locker.LockColumns(_lockColumns);
        }

        protected void UnlockColumns()
        {
            Locker.UnlockColumns(_lockColumns);
            _lockColumns = null;
        }
    }
#endif
}
