using System;
using System.Collections;
using System.Data;

namespace C1.Data
{
	// handles expressions with multiple contexts
	internal class ItemStateTracker
	{
		// Fields
		protected RowsetBase table;
		protected ArrayList dependentTables = new ArrayList();
		protected int columnIndex;
		protected bool isEnabled = true;
		protected ArrayList rules = new ArrayList();

		// c'tor
		internal ItemStateTracker(RowsetBase dc)
		{
			table = dc;
			columnIndex = dc.RegisterUnnamedColumn(RowsetBase.LongType);
		}

		internal void AddDependentTable(RowsetBase dc)
		{
			if (dependentTables.IndexOf(dc) < 0)
			{
				dependentTables.Add(dc);

				// must always register the parent context (TFS 10873)
				if (dc != table)
					dc.AddParentRowset(table);
			}
		}
		internal void AddRule(IRowValidator column)
		{
			if (rules.IndexOf(column) < 0)
				rules.Add(column);
		}

		/// <summary>
		/// If a dependent table's timestamp is newer than the stored stamp, the row needs checking
		/// again; otherwise it is current.
		/// </summary>
		internal SeekResult GetRowState(int index)
		{
			// cache status on row
			long code = table.GetLongValue(index, columnIndex);

			// marked?
			unchecked
			{
				switch (code)
				{
					case -3:
					case -2:
					case -1:
						return (SeekResult)code;
					default:
						break;
				}
			}

			// get current evaluation stamp
			if (GetLatestTimestamp() > code)
				return SeekResult.Ambiguous;

			return SeekResult.NotFound;
		}

		internal void ResetRow(int index)
		{
			// get the row
			DataItem row = (DataItem)table.GetItems()[index];

			StorageDataRow dtr = row.StorageRow;
			bool modified = row.Modified;
			bool proposed = row.StorageRow.HasVersion(DataRowVersion.Proposed);

			// mark row as not validated
			dtr[columnIndex] = SeekResult.Ambiguous;

			// go back to original state
			if (!modified)
			{
				dtr.AcceptChanges();
				if (proposed)
					dtr.BeginEdit();
			}
		}

		internal bool ValidateRow(int index)
		{
			// be sure row is not marked out of date
			SeekResult status = GetRowState(index);

			switch (status)
			{
				case SeekResult.Ambiguous:
					// continue validating
					break;
				case SeekResult.NotFound:
					return true;
				case SeekResult.Invalid:
					// Invalid is written while a row is being checked, so meeting it again means
					// the check re-entered itself.
					throw new ExpressionException(ResourceStrings.CircularDependencyMessage);
				default:
					break;
			}

			// get the row
			DataItem row = (DataItem)table.GetItems()[index];

			StorageDataRow dtr = row.StorageRow;
			bool modified = row.Modified;
			bool proposed = row.StorageRow.HasVersion(DataRowVersion.Proposed);

			// mark row as being validated
			dtr[columnIndex] = SeekResult.Invalid;

			// eval all columns
			bool result = false;

			try
			{
				// eval timestamp
				if (!isEnabled)
					dtr[columnIndex] = GetLatestTimestamp();

				// validate constraints
				int i = 0; while (!(result) && (i < rules.Count))
				{
					result = ((IRowValidator)rules[i]).IsPending(index);
					++i;
				}
			}
			finally
			{
				// mark evaluation row as good
				dtr[columnIndex] = GetLatestTimestamp();

				// restore previous state
				if (!modified)
				{
					dtr.AcceptChanges();
					if (proposed)
						dtr.BeginEdit();
				}
			}

			// done
			return result;
		}

		private long GetLatestTimestamp()
		{
			// With no dependent tables the stamp is 0, so stored stamps of 0 or more never count
			// as stale.
			long result = 0;

			// return the largest datastore timestamp on parent contexts
			foreach (RowsetBase d in dependentTables)
			{
				long dTime = d.GetTimestamp();
				if (dTime > result)
					result = dTime;
			}

			// done
			return result;
		}

		// Properties
		internal RowsetBase GetTable()
		{
			return table;
		}
		internal bool IsEnabled()
		{
			return isEnabled;
		}
		internal void SetEnabled(bool tt)
		{
			isEnabled = tt;
		}
		internal int GetColumnIndex()
		{
			return columnIndex;
		}
	}
}
