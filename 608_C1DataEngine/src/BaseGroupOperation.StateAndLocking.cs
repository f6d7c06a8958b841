/*
 * Holds the state shared by a grouping-style operation: the source columns, the result column, the
 * group-by names, the last range or filter used, and a cancel flag that running work polls.
 * Derived classes supply Exec and the set of columns to lock. LockColumns takes that set and keeps
 * it, so UnlockColumns releases the same columns afterwards, and the two are called as a pair
 * around the work. Most IOperation members throw NotImplementedException here and are overridden
 * where they are needed.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security;
using C1.DataEngine;
using C1.Util;
using SmartAssembly.Attributes;
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class BaseGroupOperation : IOperation, ICancelable
    {
        protected string _name;
        protected ColumnImpl _resultColumn;
        protected string _resultColumnName;
        protected string[] _groupByNames;
        /// <summary>
        /// Set by LockColumns and cleared by UnlockColumns, so the release matches exactly what was
        /// locked even if GetColumnsForLock would now return something else.
        /// </summary>
        protected ColumnImpl[] _lockColumns = null;
        protected bool _allowNull = false;
        /// <summary>
        /// Set by Cancel while work runs; the scan loops check it row by row, and Grouping.Exec
        /// resets it when it starts.
        /// </summary>
        protected bool _cancelled = false;
        protected Range _range = null;
        protected ColumnImpl _filterOids = null;
        protected ColumnImpl[] _columns = null;

        public Metadata Meta
        {
            // Metadata comes from the first source column; null when no columns are set or the
            // array is empty.
            get { return _columns != null && _columns.Length > 0 ? _columns[0].Meta : null; }
        }

        public virtual ColumnImpl[] Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        internal string[] GroupBy
        {
            get { return _groupByNames; }
            set { _groupByNames = value; }
        }

        public string ResultColumnName
        {
            get { return _resultColumnName; }
            set { _resultColumnName = value; }
        }

        public virtual string GetName()
        {
            return _name;
        }

        public virtual string GetResultColumn()
        {
            return _resultColumn != null ? _resultColumn.FullName : _resultColumnName;
        }

        public virtual string[] GetColumns()
        {
            throw new NotImplementedException();
        }

        public virtual string GetSource()
        {
            throw new NotImplementedException();
        }

        public virtual string GetProperties()
        {
            // A filter column's stored operation properties take precedence over the range text;
            // with neither set, null is returned.
            string operParams = null;

            if (_filterOids != null)
            {
                var info = _filterOids.Info;
                if (info != null)
                    operParams = info.OperationProperties;
            }
            else if (_range != null)
                operParams = _range.ToString();

            return operParams;
        }

        public virtual Type GetResultDisplayType()
        {
            throw new NotImplementedException();
        }

        public virtual string GetResultTable()
        {
            throw new NotImplementedException();
        }

        public virtual ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            throw new NotImplementedException();
        }

        protected virtual ColumnImpl[] GetColumnsForLock()
        {
            throw new NotImplementedException();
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

        public void Cancel()
        {
            _cancelled = true;
        }
    }
}
