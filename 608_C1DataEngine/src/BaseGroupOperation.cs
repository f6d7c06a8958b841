/*
 * Holds the state shared by grouping operations: source columns, group-by names, the result column
 * name, the run's range or filter, and a cancel flag. GetProperties reports the filter's operation
 * properties when a filter is set, otherwise the range text, otherwise null. LockColumns keeps the
 * array from GetColumnsForLock so that UnlockColumns releases that same set and then clears it.
 */
namespace C1.DataEngine
{
	internal partial class BaseGroupOperation : IOperation, ICancelable
	{
		#region IOperation properties

		public Metadata Meta =>_columns != null && _columns.Length > 0 ? _columns[0].Meta : null;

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

		#endregion

		#region IOperation methods

		public virtual string GetName()
		{
			return _name;
		}
		public virtual string GetResultColumn()
		{
			if (_resultColumn == null)
				return _resultColumnName;
			return _resultColumn.FullName;
		}
		public virtual string GetProperties()
		{
			string properties = null;
			if (_filterOids != null)
			{
				var info = _filterOids.Info;
				if (info != null)
					properties = info.OperationProperties;
			}
			else if (_range != null)
				properties = _range.ToString();
            return properties;
		}

		protected void LockColumns()
		{
			_lockColumns = GetColumnsForLock();
			ColumnLocker.Lock(_lockColumns);
		}
		protected void UnlockColumns()
		{
			ColumnLocker.Unlock(_lockColumns);
			_lockColumns = null;
		}
		#endregion

		#region ICancelable
		public void Cancel()
		{
            // This only sets a flag. Running scans test it on each step and stop early, and Exec
            // clears it at the start of every run.
            _cancelled = true;
        }
		#endregion
	}
}
