/*
 * DataTable that builds StorageDataRow rows and keeps a reference to its owning rowset; its locale
 * follows the rowset's culture, or the invariant culture when created without a rowset.
 */
using System.Data;

namespace C1.Data
{
	internal class RowsetTable:DataTable
	{
		RowsetBase m_rowset = null;
		
		internal RowsetTable()
		{
			this.Locale = System.Globalization.CultureInfo.InvariantCulture;
		}

		internal RowsetTable(string s, RowsetBase rowset):base(s)
		{
			m_rowset = rowset;
			this.Locale = m_rowset.GetCulture();
		}

		protected override System.Type GetRowType()
		{
			return typeof(StorageDataRow);
		}

		/// <summary>
		/// Paired with GetRowType so the rows this table builds are StorageDataRow instances.
		/// </summary>
		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new StorageDataRow(builder);
		}

		internal RowsetBase GetRowset()
		{
			return m_rowset;
		}

		internal void SetRowset(RowsetBase value)
		{
			m_rowset = value;
		}
	}
}
