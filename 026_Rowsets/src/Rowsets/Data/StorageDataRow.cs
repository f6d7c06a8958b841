/*
 * DataRow subclass built by RowsetTable that carries bookkeeping beside the row data: three
 * integer indexes defaulting to -1, a reference counter and an array of saved values. DataItem
 * takes its row index from the primary index, saves its values here before deletion so they stay
 * readable afterwards, and reads the counter as StaticRefCount.
 */
using System.Data;

namespace C1.Data
{
	internal class StorageDataRow : DataRow
	{
		int m_row = -1;	// store the data item index row
		int m_originalRow = -1;
		int m_modifiedRow = -1;
		int m_refCount = 0;	// the total number of references to this storage row
		object[] m_pkValue = null;

		internal StorageDataRow(DataRowBuilder builder):base(builder)
		{}

		internal int GetPrimaryIndex()
		{
			return m_row;
		}

		internal void SetPrimaryIndex(int value)
		{
			m_row = value;
		}

		internal int GetSecondaryIndex()
		{
			return m_originalRow;
		}

		internal void SetSecondaryIndex(int value)
		{
			m_originalRow = value;
		}

		internal object[] GetPendingValues()
		{
			return m_pkValue;
		}

		internal void SetPendingValues(object[] value)
		{
			m_pkValue = value;
		}

		internal int GetTertiaryIndex()
		{
			return m_modifiedRow;
		}

		internal void SetTertiaryIndex(int value)
		{
			m_modifiedRow = value;
		}

		/// <summary>
		/// Added, Modified and Unchanged rows count as live; Deleted and Detached rows do not.
		/// </summary>
		internal bool IsLive()
		{
			return RowState != System.Data.DataRowState.Deleted && RowState != System.Data.DataRowState.Detached;
		}

		internal int GetRefCount()
		{
			return m_refCount;
		}

		internal void IncrementRefCount()
		{
			++m_refCount;
		}
	}
}
