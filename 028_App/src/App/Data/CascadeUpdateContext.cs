using System;
using System.Collections;
using System.Data;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// The rows of a relation's child rowset after a change set was merged into a session, each
	/// as a pair that tells whether the row itself was changed. Written from its caller
	/// (DiagramSession.MergeData), which removes the child rows that came only with their parents.
	/// </summary>
	internal class CascadeUpdateContext
	{
		private RowsetBase childRowset;

		private CascadeUpdateContext(RowsetBase childRowset)
		{
			this.childRowset = childRowset;
		}

		/// <summary>
		/// Null when the session holds no rowset for the relation's child table.
		/// </summary>
		internal static CascadeUpdateContext Create(C1.Data.InternalImpl.DiagramSession session, Relation relation)
		{
			RowsetBase child = relation.Child == null ? null : session.FindRowset(relation.Child);
			return child == null ? null : new CascadeUpdateContext(child);
		}

		/// <summary>
		/// A snapshot, so that the caller may remove rows while it goes through the pairs.
		/// </summary>
		internal ArrayList CascadePairs()
		{
			ArrayList pairs = new ArrayList();
			foreach (DataItem item in this.childRowset.GetItems())
				pairs.Add(new CascadeRowPair(item));
			return pairs;
		}

		internal RowsetBase ChildView()
		{
			return this.childRowset;
		}
	}

	internal class CascadeRowPair
	{
		private DataItem childRow;

		internal CascadeRowPair(DataItem childRow)
		{
			this.childRow = childRow;
		}

		internal bool HasChanged()
		{
			return this.childRow.StorageRow.RowState != DataRowState.Unchanged;
		}

		internal DataItem ChildRow()
		{
			return this.childRow;
		}
	}
}
