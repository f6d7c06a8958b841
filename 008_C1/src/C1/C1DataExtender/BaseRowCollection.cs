// Written from its callers (C1ViewRow.BaseRows, C1DataView): stands in no part.
namespace C1.C1DataExtender
{
	using System.Data;

	/// <summary>
	/// The data rows which are "glued" together to build a single view row: one for each base table of the view,
	/// in the order of the view's base tables; an entry is null where the view row has no row of that table.
	/// </summary>
	public class BaseRowCollection
	{
		private readonly C1ViewRow _row;

		internal BaseRowCollection(C1ViewRow row)
		{
			_row = row;
		}

		/// <summary>Gets the number of base tables of the view row.</summary>
		public int Count
		{
			get { return _row.CompositeViewRow.GetRowCount(); }
		}

		/// <summary>Gets the data row of the base table at the given index, or null.</summary>
		public DataRow this[int index]
		{
			get { return _row.CompositeViewRow.GetRow(index); }
		}
	}
}
