/*
 * Adapts a FlexGrid to the cell-factory base. Counts, sizes, visibility and resizing are read from
 * the grid's column and row objects, and the header flag picks RowHeaderColumns or
 * ColumnHeaderRows over the data collections. Content type, creation, binding, unbinding and the
 * editing calls go to the inner factory passed to the constructor when there is one. Without an
 * inner factory, the row object for the cell handles them, together with the matching column. Cell
 * text, cell values and every drag-and-drop decision or move are handed to the grid itself,
 * whether or not an inner factory exists.
 */
using System.Threading.Tasks;
using UIKit;

namespace C1.iOS.Grid
{
	public class GridCellFactory : GridCellFactoryBase
	{
		#region Object model

		public GridCellFactory() { }
		public GridCellFactory(GridCellFactory innerFactory) : base(innerFactory) { }
		/// <summary>
		/// Hides base.Grid with a FlexGrid-typed view. The `as` cast gives null when the base grid
		/// is some other type, and the members below dereference it without a check.
		/// </summary>
		public new FlexGrid Grid => base.Grid as FlexGrid;

		public override int CellsColumnsCount => this.Grid.Columns.Count;
		public override int CellsRowsCount => this.Grid.Rows.Count;
		public override int RowHeaderColumnsCount => this.Grid.RowHeaderColumns.Count;
		public override int ColumnHeaderRowsCount => this.Grid.ColumnHeaderRows.Count;

		#endregion

		#region Sizing

		protected internal override ColumnInfo GetColumnInfo(bool isHeader, int column)
		{
			var col = isHeader ? this.Grid.RowHeaderColumns[column] : this.Grid.Columns[column];
			// A row-header column counts as visible only while ShowRowHeaders is on and the
			// column's own IsVisible is true. A data column depends on IsVisible alone.
			bool visible = (!isHeader || this.Grid.ShowRowHeaders) && col.IsVisible;
			return new ColumnInfo(col.Width, col.ActualMinWidth, col.ActualMaxWidth, visible);
		}

		protected internal override RowInfo GetRowInfo(bool isHeader, int row)
		{
			var r = isHeader ? this.Grid.ColumnHeaderRows[row] : this.Grid.Rows[row];
			// Mirrors GetColumnInfo: a column-header row also needs ShowColumnHeaders. Rows report
			// their Actual* values rather than raw settings.
			bool visible = (!isHeader || this.Grid.ShowColumnHeaders) && r.ActualIsVisible;
			return new RowInfo(r.ActualDefaultHeight, r.ActualMinHeight, r.ActualMaxHeight, visible);
		}

		protected internal override bool CanSetColumnWidth(bool isHeader, int column)
		{
			var col = isHeader ? this.Grid.RowHeaderColumns[column] : this.Grid.Columns[column];
			return col.ActualAllowResizing;
		}

		protected internal override void SetColumnWidth(bool isHeader, int column, double width)
		{
			var col = isHeader ? this.Grid.RowHeaderColumns[column] : this.Grid.Columns[column];
			// NaN means "auto". SetColumnWidth(false, 2, double.NaN) sets Columns[2].Width to
			// GridLength.Auto, while 120 gives new GridLength(120). SetRowHeight below follows the
			// same rule.
			col.Width = double.IsNaN(width) ? GridLength.Auto : new GridLength(width);
		}

		protected internal override bool CanSetRowHeight(bool isHeader, int row)
		{
			var r = isHeader ? this.Grid.ColumnHeaderRows[row] : this.Grid.Rows[row];
			return r.ActualAllowResizing;
		}

		protected internal override void SetRowHeight(bool isHeader, int row, double height)
		{
			var r = isHeader ? this.Grid.ColumnHeaderRows[row] : this.Grid.Rows[row];
			r.Height = double.IsNaN(height) ? GridLength.Auto : new GridLength(height);
		}

		#endregion

		#region Cell content

		/// <summary>
		/// The base step runs first, then the row's step. Unlike the other content methods, this
		/// one has no inner-factory check, so the row always gets to prepare the cell.
		/// </summary>
		public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			base.PrepareCell(cellType, range, cell);

			// GetRow and GetColumn take the cell type, so the same range indices resolve against
			// header or data collections as needed.
			var row = this.Grid.GetRow(cellType, range.Row);
			var col = this.Grid.GetColumn(cellType, range.Column);
			row.PrepareCell(cellType, col, cell);
		}

		public override object GetCellContentType(GridCellType cellType, GridCellRange range)
		{
			// All four content methods make the same inner-factory check. As a result, a content
			// type is created, bound and unbound by the same source that reported it.
			if (this.InnerFactory != null)
				return this.InnerFactory.GetCellContentType(cellType, range);

			var row = this.Grid.GetRow(cellType, range.Row);
			var col = this.Grid.GetColumn(cellType, range.Column);
			return row.GetCellContentType(cellType, col);
		}

		public override UIView CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
		{
			if (this.InnerFactory != null)
				return this.InnerFactory.CreateCellContent(cellType, range, cellContentType);

			var row = this.Grid.GetRow(cellType, range.Row);
			var col = this.Grid.GetColumn(cellType, range.Column);
			return row.CreateCellContent(cellType, col, cellContentType);
		}

		public override void BindCellContent(GridCellType cellType, GridCellRange range, UIView cellContent)
		{
			if (this.InnerFactory != null)
			{
				this.InnerFactory.BindCellContent(cellType, range, cellContent);
				return;
			}

			var row = this.Grid.GetRow(cellType, range.Row);
			var col = this.Grid.GetColumn(cellType, range.Column);
			// The row's bind and unbind methods take the view first, the reverse of the order used
			// in this factory's own signatures.
			row.BindCellContent(cellContent, cellType, col);
		}

		public override void UnbindCellContent(GridCellType cellType, GridCellRange range, UIView cellContent)
		{
			if (this.InnerFactory != null)
			{
				this.InnerFactory.UnbindCellContent(cellType, range, cellContent);
				return;
			}

			var row = this.Grid.GetRow(cellType, range.Row);
			var col = this.Grid.GetColumn(cellType, range.Column);
			row.UnbindCellContent(cellContent, cellType, col);
		}

		/// <summary>
		/// Text and value always go to the grid, even when an inner factory handles the cell's
		/// content.
		/// </summary>
		public override string GetCellText(GridCellType cellType, GridCellRange range)
			=> this.Grid.GetCellText(cellType, range);

		public override void SetCellValue(GridCellType cellType, GridCellRange range, object value)
			=> this.Grid.SetCellValue(cellType, range, value);

		#endregion

		#region Editing

		public override bool AllowEditing(GridCellRange range)
		{
			if (this.InnerFactory != null)
				return this.InnerFactory.AllowEditing(range);

			// A read-only grid refuses editing before the row is asked. When an inner factory
			// exists, this check is skipped.
			if (this.Grid.IsReadOnly) return false;

			// The editing methods index Rows and Columns directly, so their ranges must be in
			// data-cell coordinates and cannot refer to header cells.
			var row = this.Grid.Rows[range.Row];
			var col = this.Grid.Columns[range.Column];
			return row.AllowEditing(col);
		}

		public override UIView CreateCellEditor(GridCellRange range)
		{
			if (this.InnerFactory != null)
				return this.InnerFactory.CreateCellEditor(range);

			var row = this.Grid.Rows[range.Row];
			var col = this.Grid.Columns[range.Column];
			return row.CreateCellEditor(col);
		}

		public override void OnEditEnded(GridCellRange range, UIView editor, bool editCancelled)
		{
			if (this.InnerFactory != null)
			{
				this.InnerFactory.OnEditEnded(range, editor, editCancelled);
				return;
			}

			var row = this.Grid.Rows[range.Row];
			var col = this.Grid.Columns[range.Column];
			row.OnEditEnded(range, col, editor, editCancelled);
		}

		#endregion

		#region Drag-N-Drop

		/// <summary>
		/// Every drag, drop and move is answered by the grid. The async drops return the grid's
		/// task unchanged.
		/// </summary>
		protected internal override bool CanDragColumn(bool isHeader, int column)
			=> this.Grid.CanDragColumn(isHeader, column);

		protected internal override bool CanDropColumn(bool isHeader, int from, int to)
			=> this.Grid.CanDropColumn(isHeader, from, to);

		protected internal override bool CanDragRow(bool isHeader, int row)
			=> this.Grid.CanDragRow(isHeader, row);

		protected internal override bool CanDropRow(bool isHeader, int from, int to)
			=> this.Grid.CanDropRow(isHeader, from, to);

		protected internal override Task DropColumnAsync(bool isHeader, int from, int to)
			=> this.Grid.DropColumnAsync(isHeader, from, to);

		protected internal override Task DropRowAsync(bool isHeader, int from, int to)
			=> this.Grid.DropRowAsync(isHeader, from, to);

		#endregion
	}
}
