/*
 * Exposes the column list, result name and properties that identify a group operation, and
 * brackets its work with a column lock kept in _lockColumns, so each LockColumns call must be
 * paired with UnlockColumns.
 */
using Metadata;

namespace C1.DataEngine
{
	internal partial class BaseGroupOperation : IOperation
	{
		public Metadata.Metadata Meta
		{
			get
			{
				// Metadata comes from the first column; with no columns there is nothing to read
				// it from, so null is returned.
				if (_columns != null && _columns.Length > 0)
					return _columns[0].Meta;
				return null;
			}
		}

		public virtual ColumnImpl[] Columns
		{
			get { return _columns; }
			set { _columns = value; }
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
			// Prefers the full name of a column already produced over the plain name set through
			// ResultColumnName.
			return _resultColumn != null ? _resultColumn.FullName : _resultColumnName;
		}

		public virtual string GetProperties()
		{
			string props = null;

			// An oid filter column's stored properties take precedence over the range text.
			if (_filterOids != null)
			{
				Metadata.ColumnInfo inf = _filterOids.Info;
				if (inf != null)
					props = inf.OperationProperties;
			}
			else if (_range != null)
			{
				props = _range.ToString();
			}

			return props;
		}

		protected void LockColumns()
		{
			// The locked set is kept so UnlockColumns releases the same columns even if Columns
			// changes in between.
			_lockColumns = GetColumnsForLock();
			Locker.LockColumns(_lockColumns);
		}

		protected void UnlockColumns()
		{
			Locker.UnlockColumns(_lockColumns);
			_lockColumns = null;
		}
	}
}
