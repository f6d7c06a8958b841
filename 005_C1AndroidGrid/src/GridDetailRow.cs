/*
 * A read-only bound row that shares its parent row's data item and holds that row's detail view.
 * The detail provider inserts it directly below the parent row. Its data cell has no content type
 * and no value, and it spans every column. Header cells keep the base row behaviour.
 */
using Android.Content;
using Android.Content.Res;
using Android.Views;
using C1.Android.Core;

namespace C1.Android.Grid
{
	/// <summary>
	/// Represents a detail row.
	/// </summary>
	public class GridDetailRow : GridBoundRow
	{
		private FlexGridDetailProvider _provider;
		internal GridRow _row;
		private global::Android.Views.View _details;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Android.Grid.GridDetailRow"/> class.
		/// </summary>
		/// <param name="provider">Provider.</param>
		/// <param name="row">Row.</param>
		public GridDetailRow(FlexGridDetailProvider provider, GridRow row): base(row.DataItem)
		{
			_provider = provider;
			_row = row;
			IsReadOnly = true;
		}

		///<inherit/>
		protected internal override object GetCellContentType(GridCellType cellType, GridColumn col)
		{
			if (cellType == GridCellType.Cell)
				return null;

			return base.GetCellContentType(cellType, col);
		}

		///<inherit/>
		protected internal override global::Android.Views.View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
		{
			if (cellType == GridCellType.Cell)
			{
				// The provider raises DetailCellCreating for the parent row, so a handler can
				// replace the default TextView.
				_details = _provider.CreateDetails(_row);
				return _details;
			}

			return base.CreateCellContent(cellType, col, cellContentType);
		}

		///<inherit/>
		protected internal override void BindCellContent(global::Android.Views.View cellContent, GridCellType cellType, GridColumn col)
		{
			// Detail content is not tied to a column value, so only header cells are bound by the
			// base.
			if (cellType != GridCellType.Cell)
			{
				base.BindCellContent(cellContent, cellType, col);
			}
		}

		///<inherit/>
		protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
		{
			// For example, with 4 columns a detail row at index 5 spans (5,0) to (5,3), so one
			// view covers the whole row.
			if (cellType == GridCellType.Cell)
				return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);

			return range;
		}

		///<inherit/>
		protected internal override object GetCellValue(GridCellType cellType, GridColumn column)
		{
			return null;
		}

	}
}
