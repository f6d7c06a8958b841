/*
 * Maps a grid's global row and column indices, which count the header rows and columns first, onto
 * four panels: top-left, column header, row header and data cells. It also measures the panels.
 * Size information is kept in two sparse dictionaries keyed by global index. Any index not in them
 * uses the shared DefaultRow or DefaultColumn, so distances are worked out as a count times the
 * default size plus the cached sizes. Internal methods take global ranges, convert them with
 * ConvertToPanelRange and call virtual overloads that subclasses override. Many of these virtuals
 * forward to an optional InnerFactory first. Grid must be assigned before the default sizes are
 * read, because they are built from grid properties.
 */
using System;
using UIKit;
using CoreGraphics;
using System.Collections.Generic;
using System.Linq;
using C1.iOS.Core;
using System.Threading.Tasks;

namespace C1.iOS.Grid
{
	public class GridCellFactoryBase
	{
		public GridCellFactoryBase()
		{
		}

		/// <summary>
		/// Wraps another factory. The wrapped factory then holds the Grid reference, and it is
		/// called by the virtuals that forward to InnerFactory.
		/// </summary>
		public GridCellFactoryBase(GridCellFactoryBase innerFactory)
		{
			InnerFactory = innerFactory;
		}

		public GridCellFactoryBase InnerFactory
		{
			get;
			private set;
		}

		private GridBase _grid;
		/// <summary>
		/// With an inner factory, both reads and writes pass down to it, so the whole chain ends up
		/// sharing the innermost factory's grid. The outer factories' _grid fields stay unset.
		/// </summary>
		public GridBase Grid
		{
			get
			{
				if (InnerFactory != null)
				{
					return InnerFactory.Grid;
				}
				return _grid;
			}
			internal set
			{
				if (InnerFactory != null)
				{
					InnerFactory.Grid = value;
				}
				else
				{
					_grid = value;
				}
			}
		}

		/// <summary>
		/// Covers header and data rows and columns together, starting at global 0,0.
		/// </summary>
		internal GridCellsPanelRange FullRange
		{
			get
			{
				return new GridCellsPanelRange(0, 0, RowsCount, ColumnsCount);
			}
		}

		/// <summary>
		/// Global column count. With the defaults, 10000 data columns plus 1 row-header column
		/// gives 10001.
		/// </summary>
		public int ColumnsCount
		{
			get
			{
				return CellsColumnsCount + RowHeaderColumnsCount;
			}
		}

		public int RowsCount
		{
			get
			{
				return CellsRowsCount + ColumnHeaderRowsCount;
			}
		}

		/// <summary>
		/// Subclasses override the data and header counts. Every index conversion in this class
		/// depends on the two header counts.
		/// </summary>
		public virtual int CellsColumnsCount
		{
			get
			{
				return 10000;
			}
		}

		public virtual int CellsRowsCount
		{
			get
			{
				return 10000;
			}
		}

		public virtual int RowHeaderColumnsCount
		{
			get
			{
				return 1;
			}
		}

		public virtual int ColumnHeaderRowsCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Created once on first read and kept for the factory's lifetime, because
		/// _defaultColumnInfo is assigned only here. A width that is not absolute (auto or star) is
		/// replaced by a fixed width, since offsets multiply Width.Value by a column count and need
		/// a number.
		/// </summary>
		public ColumnInfo DefaultColumn
		{
			get
			{
				if (_defaultColumnInfo == null)
				{
					_defaultColumnInfo = GetDefaultColumn();
					if (!_defaultColumnInfo.Width.IsAbsolute)
					{
						_defaultColumnInfo.Width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);
					}
					_defaultColumnInfo.IsVisible = true;
				}
				return _defaultColumnInfo;
			}
		}

		/// <summary>
		/// Same lazy caching as DefaultColumn. A non-absolute height becomes 38, so the row offset
		/// arithmetic always has a concrete height.
		/// </summary>
		public RowInfo DefaultRow
		{
			get
			{
				if (_defaultRowInfo == null)
				{
					_defaultRowInfo = GetDefaultRow();
					if (!_defaultRowInfo.Height.IsAbsolute)
					{
						_defaultRowInfo.Height = new GridLength(38d);
					}
					_defaultRowInfo.IsVisible = true;
				}
				return _defaultRowInfo;
			}
		}

		public virtual ColumnInfo GetDefaultColumn()
		{
			return new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), Grid.ActualMinColumnWidth, Grid.ActualMaxColumnWidth, true);
		}

		/// <summary>
		/// Takes the grid's default row height only when it is absolute. Otherwise it uses 38, and
		/// the grid's min and max heights clamp the result in the RowInfo constructor.
		/// </summary>
		public virtual RowInfo GetDefaultRow()
		{
			double height = 38d; // fall back
			if (Grid.ActualDefaultRowHeight.IsAbsolute)
			{
				height = Grid.ActualDefaultRowHeight.Value;
			}
			return new RowInfo(new GridLength(height), Grid.ActualMinRowHeight, Grid.ActualMaxRowHeight, true);
		}

		/// <summary>
		/// Row-header columns get an auto width with a minimum of 38 and no maximum, so they grow
		/// to fit their content. Data columns return the shared DefaultColumn, which
		/// GetColumnInfo(int) keeps out of the cache.
		/// </summary>
		protected internal virtual ColumnInfo GetColumnInfo(bool isHeader, int column)
		{
			if (isHeader) // row header
			{
				return new ColumnInfo(GridLength.Auto, 38d, double.PositiveInfinity, true);
			}
			return DefaultColumn;
		}

		protected internal virtual RowInfo GetRowInfo(bool isHeader, int row)
		{
			return DefaultRow;
		}

		/// <summary>
		/// In the base class, column resizing is refused and row resizing is allowed, but both
		/// setters do nothing. A subclass has to override the setter for a row resize to take
		/// effect.
		/// </summary>
		protected internal virtual bool CanSetColumnWidth(bool isHeader, int column)
		{
			return false;
		}

		protected internal virtual void SetColumnWidth(bool isHeader, int column, double width)
		{
		}

		protected internal virtual bool CanSetRowHeight(bool isHeader, int row)
		{
			return true;
		}

		protected internal virtual void SetRowHeight(bool isHeader, int row, double height)
		{
		}

		/// <summary>
		/// These internal overloads take a global index and split it into a header flag and a panel
		/// index. With one row-header column, global column 0 becomes (true, 0) and global column 5
		/// becomes (false, 4).
		/// </summary>
		internal bool CanSetColumnWidth(int column)
		{
			Tuple<bool, int> res = ConvertToPanelColumnIndex(column);
			return CanSetColumnWidth(res.Item1, res.Item2);
		}

		internal void SetColumnWidth(int column, double width)
		{
			Tuple<bool, int> res = ConvertToPanelColumnIndex(column);
			SetColumnWidth(res.Item1, res.Item2, width);
		}

		internal bool CanSetRowHeight(int row)
		{
			Tuple<bool, int> res = ConvertToPanelRowIndex(row);
			return CanSetRowHeight(res.Item1, res.Item2);
		}

		internal void SetRowHeight(int row, double height)
		{
			Tuple<bool, int> res = ConvertToPanelRowIndex(row);
			SetRowHeight(res.Item1, res.Item2, height);
		}

		/// <summary>
		/// On a cache miss it asks the virtual overload. The result is cached, and the grid is told
		/// the column's width changed, only when it differs from DefaultColumn by value. Results
		/// equal to the default are not stored, so they are requested again on every call, and the
		/// first lookup of a non-default column raises a width notification.
		/// </summary>
		internal ColumnInfo GetColumnInfo(int column)
		{
			ColumnInfo info;
			if (!_columns.TryGetValue(column, out info))
			{
				Tuple<bool, int> res = ConvertToPanelColumnIndex(column);
				info = GetColumnInfo(res.Item1, res.Item2);
				if (info != DefaultColumn)
				{
					_columns[column] = info;
					Grid.OnColumnWidthChanged(column);
				}
			}
			return info;
		}

		internal RowInfo GetRowInfo(int row)
		{
			RowInfo info;
			if (!_rows.TryGetValue(row, out info))
			{
				Tuple<bool, int> res = ConvertToPanelRowIndex(row);
				info = GetRowInfo(res.Item1, res.Item2);
				if (info != DefaultRow)
				{
					_rows[row] = info;
					Grid.OnRowHeightChanged(row);
				}
			}
			return info;
		}

		public double GetColumnOffset(int column)
		{
			return GetColumnOffset(0, column);
		}

		/// <summary>
		/// Adds up the widths of columns in the half-open interval [from, to). Columns without a
		/// cache entry count as the default width, and cached ones add their render width. Example:
		/// default 100, columns 0 to 5, column 2 cached at 150, gives (5-0-1)*100+150 = 550.
		/// Reversed arguments return the same distance over [to, from), negated. Only existing
		/// cache entries are read, so nothing is added to the cache here.
		/// </summary>
		public double GetColumnOffset(int fromColumn, int toColumn)
		{
			if (fromColumn <= toColumn)
			{
				var streachedColumns = _columns.Where(p => p.Key >= fromColumn && p.Key < toColumn).ToList();
				return (toColumn - fromColumn - streachedColumns.Count) * DefaultColumn.Width.Value + streachedColumns.Sum(p => p.Value.GetRenderWidth());
			}
			else
			{
				var pc = _columns.Where(p => p.Key >= toColumn && p.Key < fromColumn).ToList();
				return -((fromColumn - toColumn - pc.Count) * DefaultColumn.Width.Value + pc.Sum(p => p.Value.GetRenderWidth())); // returns negative
			}
		}

		public double GetRowOffset(int row)
		{
			return GetRowOffset(0, row);
		}

		/// <summary>
		/// Row counterpart of GetColumnOffset. Uncached rows use DefaultRow's height, cached rows
		/// use their render height, and reversed arguments give a negative result.
		/// </summary>
		public double GetRowOffset(int fromRow, int toRow)
		{
			if (fromRow <= toRow)
			{
				var streachedRows = _rows.Where(p => p.Key >= fromRow && p.Key < toRow).ToList();
				return (toRow - fromRow - streachedRows.Count) * DefaultRow.Height.Value + streachedRows.Sum(p => p.Value.GetRenderHeight());
			}
			else
			{
				var pr = _rows.Where(p => p.Key >= toRow && p.Key < fromRow).ToList();
				return -((fromRow - toRow - pr.Count) * DefaultRow.Height.Value + pr.Sum(p => p.Value.GetRenderHeight())); // returns negative
			}
		}

		/// <summary>
		/// A null range means the full grid. Unlike GetExtentSize, this uses desired sizes rather
		/// than render sizes, so auto columns count their measured content and star columns count
		/// only their desired width, not their computed share of the viewport.
		/// </summary>
		internal CGSize GetDesiredExtentSize(GridCellsPanelRange range = null)
		{
			range = range == null ? FullRange : range;
			int fromColumn = range.Column;
			int toColumn = range.Column + range.ColumnsCount;
			int fromRow = range.Row;
			int toRow = range.Row + range.RowsCount;
			var fromColumns = _columns.Where(cs => cs.Key >= fromColumn && cs.Key < toColumn).ToList();
			var fromRows = _rows.Where(cs => cs.Key >= fromRow && cs.Key < toRow).ToList();
			double width = DefaultColumn.Width.Value * (range.ColumnsCount - fromColumns.Count) + fromColumns.Sum(p => p.Value.GetDesiredWidth());
			double height = DefaultRow.Height.Value * (range.RowsCount - fromRows.Count) + fromRows.Sum(p => p.Value.GetDesiredHeight());

			return new CGSize(width, height);
		}

		internal double GetExtentWidth(GridCellsPanelRange range)
		{
			return GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
		}

		internal double GetExtentHeight(GridCellsPanelRange range)
		{
			return GetRowOffset(range.Row, range.Row + range.RowsCount);
		}

		internal CGSize GetExtentSize(GridCellsPanelRange range)
		{
			return new CGSize(GetExtentWidth(range), GetExtentHeight(range));
		}

		/// <summary>
		/// Records a measured size only when the virtual overload allows it for this cell type, and
		/// only for a range that is one column wide or one row tall and already has a cache entry.
		/// SaveDesiredWidth and SaveDesiredHeight return true only when the stored value grows, so
		/// a notification is raised only for an actual increase.
		/// </summary>
		internal void SaveDesiredCellSize(GridCellsPanelRange range, CGSize desiredSize)
		{
			var res = ConvertToPanelRange(range);
			if (SaveDesiredCellSize(res.Item1.Value, res.Item2))
			{
				ColumnInfo column;
				if (range.IsSingleColumn && _columns.TryGetValue(range.Column, out column) && column.SaveDesiredWidth(desiredSize.Width))
				{
					Grid.OnColumnWidthChanged(range.Column);
				}
				RowInfo row;
				if (range.IsSingleRow && _rows.TryGetValue(range.Row, out row) && row.SaveDesiredHeight(desiredSize.Height))
				{
					Grid.OnRowHeightChanged(range.Row);
				}
			}
		}

		/// <summary>
		/// Decided from the grid's auto-size flags: data cells need the Cells flag, and every other
		/// cell type (headers and top-left) needs the Headers flag.
		/// </summary>
		public virtual bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
		{
			if (cellType == GridCellType.Cell)
			{
				return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Cells) == GridAutoSizeMode.Cells;
			}
			return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Headers) == GridAutoSizeMode.Headers;
		}

		/// <summary>
		/// Runs only when a cached column has a star width. Starting from column 0, it subtracts
		/// the render width of every fixed or hidden column from the viewport width and collects
		/// the visible star columns, stopping as soon as no width is left. The rest is shared in
		/// proportion to the star values. Example: viewport 500, one 100-wide column, stars 1 and
		/// 3: 400 left, k = 100, widths 100 and 300. Star columns after the stopping point keep
		/// their previous RenderWidth.
		/// </summary>
		internal void ComputeStarColumns()
		{
			if (_columns.Any(ci => ci.Value.Width.IsStar))
			{
				var columnData = new List<Tuple<int, double>>(); // [index, starValue]
				double availableWidth = Grid.ViewportWidth;
				for (int i = 0; availableWidth > 0 && i < ColumnsCount; i++)
				{
					var column = GetColumnInfo(i);
					if (column.Width.IsStar && column.IsVisible)
					{
						columnData.Add(new Tuple<int, double>(i, column.Width.Value));
					}
					else
					{
						availableWidth -= column.GetRenderWidth();
					}
				}

				if (columnData.Count > 0)
				{
					// compute
					double starSum = columnData.Sum(p => p.Item2);
					// A negative leftover width is clamped to 0, so star columns collapse to zero
					// width instead of going negative.
					double k = Math.Max(0, availableWidth) / starSum;

					foreach (var data in columnData)
					{
						int column = data.Item1;
						double width = data.Item2 * k;
						if (_columns[column].RenderWidth != width)
						{
							_columns[column].RenderWidth = width;
							Grid.OnColumnWidthChanged(column);
						}
					}
				}

			}
		}

		/// <summary>
		/// Cached render width, or the default width for an index that has no entry.
		/// </summary>
		private double GetColumnRenderWidth(int column)
		{
			ColumnInfo columnInfo;
			if (_columns.TryGetValue(column, out columnInfo))
			{
				return columnInfo.GetRenderWidth();
			}
			return DefaultColumn.Width.Value;
		}

		private double GetRowRenderHeight(int row)
		{
			RowInfo rowInfo;
			if (_rows.TryGetValue(row, out rowInfo))
			{
				return rowInfo.GetRenderHeight();
			}
			return DefaultRow.Height.Value;
		}

		/// <summary>
		/// The position is relative to the start of the display range, not to global 0. Width and
		/// height add up every column and row of the range, so a spanning range gives one large
		/// rectangle.
		/// </summary>
		internal CGRect GetCellPosition(GridCellsPanelRange displayRange, GridCellsPanelRange range)
		{
			double x = GetColumnOffset(displayRange.Column, range.Column);
			double y = GetRowOffset(displayRange.Row, range.Row);
			double width = range.Columns.Sum(i => GetColumnRenderWidth(i));
			double height = range.Rows.Sum(i => GetRowRenderHeight(i));
			return new CGRect(x, y, width, height);
		}

		/// <summary>
		/// With floor true, returns the first row whose bottom edge reaches the position, which is
		/// the row containing it; a point exactly on a border goes to the upper row. With floor
		/// false, returns the index after that row, for use as an exclusive end. Example: 40-high
		/// rows from 0, position 100: floor gives 2 (80+40 &gt;= 100) and non-floor gives 3.
		/// Positions past the end return the range's end index.
		/// </summary>
		internal int GetRowAtPosition(GridCellsPanelRange displayRange, double position, bool floor)
		{
			double offset = 0;
			for (int row = displayRange.Row; row < displayRange.Row + displayRange.RowsCount; row++)
			{
				double height = GetRowRenderHeight(row);
				if (floor && offset + height >= position)
				{
					return row;
				}
				offset += height;
				if (!floor && offset >= position)
				{
					return row + 1;
				}
			}
			return displayRange.Row + displayRange.RowsCount;
		}

		/// <summary>
		/// Returns the first row whose midpoint is at or after the position, which gives an
		/// insertion point between rows. Example: 40-high rows, position 50: row 0's midpoint is
		/// 20, row 1's is 60 &gt;= 50, so the result is 1.
		/// </summary>
		internal int GetRowAtPosition(GridCellsPanelRange displayRange, double position)
		{
			double offset = 0;
			for (int row = displayRange.Row; row < displayRange.Row + displayRange.RowsCount; row++)
			{
				double height = GetRowRenderHeight(row);
				if (offset + height / 2 >= position)
				{
					return row;
				}
				offset += height;
			}
			return displayRange.Row + displayRange.RowsCount;
		}

		internal int GetColumnAtPosition(GridCellsPanelRange displayRange, double position, bool floor)
		{
			double offset = 0;
			for (int column = displayRange.Column; column < displayRange.Column + displayRange.ColumnsCount; column++)
			{
				double width = GetColumnRenderWidth(column);
				if (floor && offset + width >= position)
				{
					return column;
				}
				offset += width;
				if (!floor && offset >= position)
				{
					return column + 1;
				}
			}
			return displayRange.Column + displayRange.ColumnsCount;
		}

		internal int GetColumnAtPosition(GridCellsPanelRange displayRange, double position)
		{
			double offset = 0;
			for (int column = displayRange.Column; column < displayRange.Column + displayRange.ColumnsCount; column++)
			{
				double width = GetColumnRenderWidth(column);
				if (offset + width / 2 >= position)
				{
					return column;
				}
				offset += width;
			}
			return displayRange.Column + displayRange.ColumnsCount;
		}

		/// <summary>
		/// The start uses floor lookups and the exclusive end uses non-floor lookups, clamped to
		/// the display range's end. Example: 40-high rows from 0, viewport top 100, bottom 300:
		/// start 2, end 8, count 6.
		/// </summary>
		internal GridCellsPanelRange GetCellsInViewport(GridCellsPanelRange displayRange, CGRect viewport)
        {   
			int row = GetRowAtPosition(displayRange, (double)viewport.Top, true);
			int row2 = GetRowAtPosition(displayRange, (double)viewport.Bottom, false);
            int column = GetColumnAtPosition(displayRange, (double)viewport.Left, true);
			int column2 = GetColumnAtPosition(displayRange, (double)viewport.Right, false);
            return new GridCellsPanelRange(row, column, Math.Min(displayRange.Row + displayRange.RowsCount, row2) - row, Math.Min(displayRange.Column + displayRange.ColumnsCount, column2) - column);
        }

		/// <summary>
		/// Lazy. Each row is looked up through GetRowInfo, so enumerating can fill the cache and
		/// raise height notifications. Hidden rows are skipped, so returned indices can have gaps.
		/// </summary>
		internal IEnumerable<Tuple<int, RowInfo>> EnumerateRows(int from, int count)
		{
			for (int i = from; i < from + count; i++)
			{
				RowInfo rowInfo = GetRowInfo(i);
				if (rowInfo.IsVisible)
				{
					yield return new Tuple<int, RowInfo>(i, rowInfo);
				}
			}
		}

		internal IEnumerable<Tuple<int, ColumnInfo>> EnumerateColumns(int from, int count)
		{
			for (int i = from; i < from + count; i++)
			{
				ColumnInfo columnInfo = GetColumnInfo(i);
				if (columnInfo.IsVisible)
				{
					yield return new Tuple<int, ColumnInfo>(i, columnInfo);
				}
			}
		}

		/// <summary>
		/// Header rows are always frozen. The grid's FrozenRows value is clamped to [0,
		/// CellsRowsCount] and added to them. Example: 1 header row and FrozenRows 3 gives 4;
		/// FrozenRows -2 gives 1.
		/// </summary>
		public virtual int GetFrozenRows()
		{
			return ColumnHeaderRowsCount + Math.Max(0, Math.Min(CellsRowsCount, Grid.FrozenRows));
		}

		public virtual int GetFrozenColumns()
		{
			return RowHeaderColumnsCount + Math.Max(0, Math.Min(CellsColumnsCount, Grid.FrozenColumns));
		}

		/// <summary>
		/// Undoes only the selection colouring. Base PrepareCell styling is left in place.
		/// </summary>
		internal void RevertCell(GridCellsPanelRange range, GridCellView cell)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			RevertSelectionState(cellType, panelRange, cell);
		}

		/// <summary>
		/// Selection state is applied after the base styling, so selection colours override the
		/// plain background set by PrepareCell.
		/// </summary>
		internal void PrepareCell(GridCellsPanelRange range, GridCellView cell)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			PrepareCell(cellType, panelRange, cell);
			ApplySelectionState(cellType, panelRange, cell);
		}

		internal object GetCellContentType(GridCellsPanelRange range)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			return GetCellContentType(cellType, panelRange);
		}

		internal UIView CreateCellContent(GridCellsPanelRange range, object cellContentType)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			return CreateCellContent(cellType, panelRange, cellContentType);
		}

		internal void BindCellContent(GridCellsPanelRange range, UIView cellContent)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			BindCellContent(cellType, panelRange, cellContent);
		}

		internal void UnbindCellContent(GridCellsPanelRange range, UIView cellContent)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			UnbindCellContent(cellType, panelRange, cellContent);
		}

		internal string GetCellText(GridCellsPanelRange range)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			return GetCellText(cellType, panelRange);
		}

		internal void SetCellValue(GridCellsPanelRange range, object value)
		{
			var res = ConvertToPanelRange(range);
			GridCellType cellType = res.Item1.Value;
			GridCellRange panelRange = res.Item2;
			SetCellValue(cellType, panelRange, value);
		}

		/// <summary>
		/// The inner factory styles the cell first, then this factory overwrites the background and
		/// borders for each cell type. Header borders use the header grid-line brush unless it is
		/// the default colour, in which case the general brush is used. The top-left cell falls
		/// back to the column-header background the same way. Only the last two thickness
		/// components depend on the line switches; the first two are always zero.
		/// </summary>
		public virtual void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			if (InnerFactory != null)
			{
				InnerFactory.PrepareCell(cellType, range, cell);
			}
			if (cellType == GridCellType.Cell)
            {
				cell.SetBackgroundColor(Grid.RowBackgroundColor);
				cell.BorderColor = Grid.ActualGridLinesBrush;
				cell.BorderThickness = ThicknessEx.Create(0, 0, Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
			}
			else if (cellType == GridCellType.ColumnHeader)
			{
				cell.SetBackgroundColor(Grid.ColumnHeaderBackgroundColor);
				cell.BorderColor = !Grid.ActualHeaderGridLinesBrush.IsDefaultColor() ? Grid.ActualHeaderGridLinesBrush : Grid.ActualGridLinesBrush;
				cell.BorderThickness = ThicknessEx.Create(0, 0, Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
			}
			else if (cellType == GridCellType.RowHeader)
			{
				cell.SetBackgroundColor(Grid.RowHeaderBackgroundColor);
				cell.BorderColor = !Grid.ActualHeaderGridLinesBrush.IsDefaultColor() ? Grid.ActualHeaderGridLinesBrush : Grid.ActualGridLinesBrush;
				cell.BorderThickness = ThicknessEx.Create(0, 0, Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
			}
			else if (cellType == GridCellType.TopLeft)
			{
				cell.SetBackgroundColor(Grid.TopLeftCellBackgroundColor.IsDefaultColor() ? Grid.ColumnHeaderBackgroundColor : Grid.TopLeftCellBackgroundColor);
				cell.BorderColor = !Grid.ActualHeaderGridLinesBrush.IsDefaultColor() ? Grid.ActualHeaderGridLinesBrush : Grid.ActualGridLinesBrush;
				cell.BorderThickness = ThicknessEx.Create(0, 0, Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
			}
        }

		/// <summary>
		/// The content hooks forward to the inner factory when there is one, otherwise they return
		/// the base defaults. GetCellText and SetCellValue below do not forward.
		/// </summary>
		public virtual object GetCellContentType(GridCellType cellType, GridCellRange range)
		{
			if (InnerFactory != null)
			{
				return InnerFactory.GetCellContentType(cellType, range);
			}
			return typeof(object);
		}

		public virtual UIView CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
		{
			if (InnerFactory != null)
			{
				return InnerFactory.CreateCellContent(cellType, range, cellContentType);
			}
			return null;
		}

		public virtual void BindCellContent(GridCellType cellType, GridCellRange range, UIView cellContent)
		{
			if (InnerFactory != null)
			{
				InnerFactory.BindCellContent(cellType, range, cellContent);
			}
		}

		public virtual void UnbindCellContent(GridCellType cellType, GridCellRange range, UIView cellContent)
		{
			if (InnerFactory != null)
			{
				InnerFactory.UnbindCellContent(cellType, range, cellContent);
			}
		}

		public virtual string GetCellText(GridCellType cellType, GridCellRange range)
		{
			return null;
		}

		public virtual void SetCellValue(GridCellType cellType, GridCellRange range, object value)
		{
		}

		/// <summary>
		/// Only data cells can be edited. Headers and the top-left cell return false before the
		/// virtual overload is asked.
		/// </summary>
		internal bool AllowEditing(GridCellsPanelRange range)
		{
			var res = ConvertToPanelRange(range);
			if (res.Item1 != GridCellType.Cell)
			{
				return false;
			}
			return AllowEditing(res.Item2);
		}

		public virtual bool AllowEditing(GridCellRange range)
		{
			return InnerFactory != null ? InnerFactory.AllowEditing(range) : false;
		}

		public virtual UIView CreateCellEditor(GridCellRange range)
		{
			if (InnerFactory != null)
			{
				return InnerFactory.CreateCellEditor(range);
			}
			return null;
		}

		public virtual void OnEditEnded(GridCellRange range, UIView editor, bool editCancelled)
		{
			if (InnerFactory != null)
			{
				InnerFactory.OnEditEnded(range, editor, editCancelled);
			}
		}

		/// <summary>
		/// Moves cache entries at or after startingIndex up by count, for inserted rows. Keys are
		/// handled from highest to lowest over a snapshot, so moving i to i+count never lands on an
		/// entry that has not moved yet. Example: keys 5 and 6, count 1: 6 goes to 7, then 5 goes
		/// to 6.
		/// </summary>
		internal void ShiftRows(int startingIndex, int count)
		{
			if (count > 0)
			{
				foreach (int i in _rows.Keys.OrderByDescending(i => i).ToList())
				{
					RowInfo info;
					if (i >= startingIndex)
					{
						if (_rows.TryGetValue(i, out info))
						{
							_rows.Remove(i);
							_rows[i + count] = info;
						}
					}
				}
			}
		}

		internal void ShiftColumns(int startingIndex, int count)
		{
			if (count > 0)
			{
				foreach (int i in _columns.Keys.OrderByDescending(i => i).ToList())
				{
					ColumnInfo info;
					if (i >= startingIndex)
					{
						if (_columns.TryGetValue(i, out info))
						{
							_columns.Remove(i);
							_columns[i + count] = info;
						}
					}
				}
			}
		}

		/// <summary>
		/// First drops the entries of the removed rows, then moves higher keys down by count in
		/// ascending order, so every target slot is already empty. Example: start 2, count 2, keys
		/// 1, 2 and 5: 2 is removed, 5 becomes 3, and 1 is untouched.
		/// </summary>
		internal void ShrinkRows(int startingIndex, int count)
		{
			if (count > 0)
			{
				for (int i = startingIndex; i < startingIndex + count; i++)
				{
					_rows.Remove(i);
				}
				foreach (int i in _rows.Keys.OrderBy(i => i).ToList())
				{
					RowInfo info;
					if (i >= startingIndex)
					{
						if (_rows.TryGetValue(i, out info))
						{
							_rows.Remove(i);
							_rows[i - count] = info;
						}
					}
				}
			}
		}

		internal void ShrinkColumns(int startingIndex, int count)
		{
			if (count > 0)
			{
				for (int i = startingIndex; i < startingIndex + count; i++)
				{
					_columns.Remove(i);
				}
				foreach (int i in _columns.Keys.OrderBy(i => i).ToList())
				{
					ColumnInfo info;
					if (i >= startingIndex)
					{
						if (_columns.TryGetValue(i, out info))
						{
							_columns.Remove(i);
							_columns[i - count] = info;
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes out the moved row's entry, shifts every entry between the old and new index one
		/// step towards the old index, then puts the moved entry at newIndex. Example: move 1 to 3
		/// with keys 1, 2 and 3: 2 goes to 1, 3 goes to 2, and the old entry 1 goes to 3. If the
		/// moved row had no entry, newIndex is left empty and uses the default.
		/// </summary>
		internal void MoveRow(int oldIndex, int newIndex)
		{
			if (oldIndex == newIndex)
			{
				return;
			}
			RowInfo rowInfo;
			_rows.TryGetValue(oldIndex, out rowInfo);
			_rows.Remove(oldIndex);
			bool down = newIndex > oldIndex;
			int k = down ? oldIndex + 1 : oldIndex - 1;
			for (int i = k; down ? i <= newIndex : i >= newIndex; i += down ? 1 : -1)
			{
				RowInfo temp;
				if (_rows.TryGetValue(i, out temp))
				{
					_rows.Remove(i);
					_rows[i + (down ? -1 : 1)] = temp;
				}
			}
			if (rowInfo != null)
			{
				_rows[newIndex] = rowInfo;
			}
		}

		internal void MoveColumn(int oldIndex, int newIndex)
		{
			if (oldIndex == newIndex)
			{
				return;
			}
			ColumnInfo colInfo;
			_columns.TryGetValue(oldIndex, out colInfo);
			_columns.Remove(oldIndex);
			bool down = newIndex > oldIndex;
			int k = down ? oldIndex + 1 : oldIndex - 1;
			for (int i = k; down ? i <= newIndex : i >= newIndex; i += down ? 1 : -1)
			{
				ColumnInfo temp;
				if (_columns.TryGetValue(i, out temp))
				{
					_columns.Remove(i);
					_columns[i + (down ? -1 : 1)] = temp;
				}
			}
			if (colInfo != null)
			{
				_columns[newIndex] = colInfo;
			}
		}

		/// <summary>
		/// Clears the cache without notifying the grid. Entries are rebuilt on demand by
		/// GetRowInfo.
		/// </summary>
		internal void InvalidateAllRows()
		{
			_rows.Clear();
		}

		internal void InvalidateAllColumns()
		{
			_columns.Clear();
		}

		/// <summary>
		/// Sparse caches keyed by global index. A missing key means the row or column uses
		/// DefaultRow or DefaultColumn.
		/// </summary>
		private Dictionary<int, RowInfo> _rows = new Dictionary<int, RowInfo>();
		private Dictionary<int, ColumnInfo> _columns = new Dictionary<int, ColumnInfo>();

		/// <summary>
		/// Raises a height notification for every index in the range, cached or not.
		/// InvalidateColumns below notifies only for entries it actually removes.
		/// </summary>
		internal void InvalidateRows(int startingIndex, int count)
		{
			for (int i = startingIndex; i < startingIndex + count; i++)
			{
				RowInfo rowInfo;
				if (_rows.TryGetValue(i, out rowInfo))
				{
					_rows.Remove(i);
				}
				Grid.OnRowHeightChanged(i);
			}
		}

		internal void InvalidateColumns(int startingIndex, int count)
		{
			for (int i = startingIndex; i < startingIndex + count; i++)
			{
				ColumnInfo columnInfo;
				if (_columns.TryGetValue(i, out columnInfo))
				{
					_columns.Remove(i);
					Grid.OnColumnWidthChanged(i);
				}
			}
		}

		/// <summary>
		/// Drops any cached entry and asks the virtual overload again straight away. The new result
		/// is cached only if it differs from DefaultRow, so a single index can raise two
		/// notifications.
		/// </summary>
		internal void UpdateRowsVisibility(int startingIndex, int count)
		{
			for (int i = startingIndex; i < startingIndex + count; i++)
			{
				RowInfo rowInfo;

				// clear cache and call event
				if (_rows.TryGetValue(i, out rowInfo))
				{
					_rows.Remove(i);
					Grid.OnRowHeightChanged(i);
				}

				// cache
				Tuple<bool, int> res = ConvertToPanelRowIndex(i);
				rowInfo = GetRowInfo(res.Item1, res.Item2);
				if (rowInfo != DefaultRow)
				{
					_rows[i] = rowInfo;
					Grid.OnRowHeightChanged(i);
				}
			}
		}

		internal void UpdateColumnsVisibility(int startingIndex, int count)
		{
			for (int i = startingIndex; i < startingIndex + count; i++)
			{
				ColumnInfo columnInfo;

				// clear cache and call event
				if (_columns.TryGetValue(i, out columnInfo))
				{
					_columns.Remove(i);
					Grid.OnColumnWidthChanged(i);
				}

				// cache
				Tuple<bool, int> res = ConvertToPanelColumnIndex(i);
				columnInfo = GetColumnInfo(res.Item1, res.Item2);
				if (columnInfo != DefaultColumn)
				{
					_columns[i] = columnInfo;
					Grid.OnColumnWidthChanged(i);
				}
			}
		}

		private ColumnInfo _defaultColumnInfo;
		private RowInfo _defaultRowInfo;

		/// <summary>
		/// Normalises its input: a negative or infinite minimum becomes 0, and a negative maximum
		/// becomes unbounded. An absolute width is clamped to the maximum first and then to the
		/// minimum, so the minimum wins when the two conflict. Example: width 50, min 80, max 60
		/// gives 60, then 80. A NaN minimum is kept, and the width methods then use DesiredWidth as
		/// the minimum.
		/// </summary>
		public class ColumnInfo
		{
			public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
			{
				if (minWidth < 0 || double.IsInfinity(minWidth))
				{
					minWidth = 0;
				}
				if (maxWidth < 0)
				{
					maxWidth = double.PositiveInfinity;
				}
				if (width.IsAbsolute)
				{
					if (DoubleEx.IsFinite(maxWidth) && maxWidth < width.Value)
					{
						width = new GridLength(maxWidth);
					}
					if (!double.IsNaN(minWidth) && minWidth > width.Value)
					{
						width = new GridLength(minWidth);
					}
				}
				Width = width;
				MinWidth = minWidth;
				MaxWidth = maxWidth;
				IsVisible = isVisible;
			}

			internal GridLength Width;

			internal double MinWidth;

			internal double MaxWidth;

			/// <summary>
			/// The largest content width recorded by SaveDesiredWidth. It only grows.
			/// </summary>
			internal double DesiredWidth;

			/// <summary>
			/// Set by ComputeStarColumns and read by GetRenderWidth for star widths.
			/// </summary>
			internal double RenderWidth;

			internal bool IsVisible;

			internal double GetDesiredWidth()
			{
				if (!IsVisible)
				{
					return 0;
				}
				if (Width.IsAbsolute)
				{
					return Width.Value;
				}

				return Math.Max(double.IsNaN(MinWidth) ? DesiredWidth : MinWidth, DesiredWidth);
			}

			/// <summary>
			/// Hidden columns give 0 and absolute widths give their value. Auto widths give the
			/// larger of the minimum and the desired width, and star widths the larger of the
			/// minimum and the computed RenderWidth.
			/// </summary>
			internal double GetRenderWidth()
			{
				if (!IsVisible)
				{
					return 0;
				}
				if (Width.IsAbsolute)
				{
					return Width.Value;
				}
				double minWidth = double.IsNaN(MinWidth) ? DesiredWidth : MinWidth;
				if (Width.IsAuto)
				{
					return Math.Max(minWidth, DesiredWidth);
				}
				return Math.Max(minWidth, RenderWidth);
			}

			/// <summary>
			/// Stores a measured width only when it is above both the minimum and the current
			/// desired width, and never for absolute widths or for star widths with a real minimum.
			/// Example: min 0, desired 80: 60 returns false, 120 stores 120 and returns true so the
			/// caller can notify the grid.
			/// </summary>
			internal bool SaveDesiredWidth(double width)
			{
				if (Width.IsAbsolute)
				{
					return false;
				}
				if (Width.IsStar && !double.IsNaN(MinWidth))
				{
					return false;
				}
				double minWidth = double.IsNaN(MinWidth) ? 0 : MinWidth;
				if (width <= minWidth)
				{
					return false;
				}
				if (width <= DesiredWidth)
				{
					return false;
				}
				DesiredWidth = width;
				return true;
			}

			/// <summary>
			/// Uses the value comparison in operator ==, which leaves out DesiredWidth and
			/// RenderWidth. This means the comparison with DefaultColumn in the factory ignores
			/// measured sizes.
			/// </summary>
			public override bool Equals(object obj)
			{
				var info = obj as ColumnInfo;
				return info != null && info == this;

			}

			/// <summary>
			/// Hashes the same four fields that == compares.
			/// </summary>
			public override int GetHashCode()
			{
				return Width.GetHashCode() ^ MinWidth.GetHashCode() ^ MaxWidth.GetHashCode() ^ IsVisible.GetHashCode();
			}

			public static bool operator ==(ColumnInfo a, ColumnInfo b)
			{
				if (object.ReferenceEquals(a, b))
				{
					return true;
				}
				if ((object)a == null || (object)b == null)
				{
					return false;
				}
				return a.Width.IsSame(b.Width) && DoubleEx.EqualsOrBothNanOrInfinity(a.MinWidth, b.MinWidth) && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxWidth, b.MaxWidth) && a.IsVisible == b.IsVisible;
			}

			public static bool operator !=(ColumnInfo a, ColumnInfo b)
			{
				return !(a == b);
			}
		}

		/// <summary>
		/// Star heights are turned into an absolute 38 before clamping. The clamping and
		/// NaN-minimum rules are the same as in ColumnInfo.
		/// </summary>
		public class RowInfo
		{
			public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
			{
				if (minHeight < 0 || double.IsInfinity(minHeight))
				{
					minHeight = 0;
				}
				if (maxHeight < 0)
				{
					maxHeight = double.PositiveInfinity;
				}
				if (height.IsStar)
				{
					height = new GridLength(38d);
				}
				if (height.IsAbsolute)
                {
					if (DoubleEx.IsFinite(maxHeight) && maxHeight < height.Value)
					{
						height = new GridLength(maxHeight);
					}
					if (!double.IsNaN(minHeight) && minHeight > height.Value)
					{
						height = new GridLength(minHeight);
					}
				}
				Height = height;
				MinHeight = minHeight;
				MaxHeight = maxHeight;
				IsVisible = isVisible;
			}

			internal GridLength Height;

			internal double MinHeight;

			internal double MaxHeight;

			internal double DesiredHeight;

			internal bool IsVisible;

			/// <summary>
			/// Hidden rows give 0 and absolute heights give their value. Otherwise the result is
			/// the larger of the minimum and the recorded desired height.
			/// </summary>
			internal double GetDesiredHeight()
			{
				if (!IsVisible)
				{
					return 0;
				}
				if (Height.IsAbsolute)
				{
					return Height.Value;
				}

				return Math.Max(double.IsNaN(MinHeight) ? DesiredHeight : MinHeight, DesiredHeight);
			}

			internal double GetRenderHeight()
			{
				if (!IsVisible)
				{
					return 0;
				}
				if (Height.IsAbsolute)
				{
					return Height.Value;
				}
				double minHeight = double.IsNaN(MinHeight) ? DesiredHeight : MinHeight;
				if (Height.IsAuto)
				{
					return Math.Max(minHeight, DesiredHeight);
				}
				return Math.Max(minHeight, 0);
			}

			/// <summary>
			/// Only grows DesiredHeight, and only for non-absolute heights above the minimum. It
			/// returns true when the value changed.
			/// </summary>
			internal bool SaveDesiredHeight(double height)
			{
				if (Height.IsAbsolute)
				{
					return false;
				}
				double minHeight = double.IsNaN(MinHeight) ? 0 : MinHeight;
				if (height <= minHeight)
				{
					return false;
				}
				if (height <= DesiredHeight)
				{
					return false;
				}
				DesiredHeight = height;
				return true;
			}

			public override bool Equals(object obj)
			{
				var info = obj as RowInfo;
				return info != null && info == this;
			}

			public override int GetHashCode()
			{
				return Height.GetHashCode() ^ MinHeight.GetHashCode() ^ MaxHeight.GetHashCode() ^ IsVisible.GetHashCode();
			}

			public static bool operator ==(RowInfo a, RowInfo b)
			{
				if (object.ReferenceEquals(a, b))
				{
					return true;
				}
				if ((object)a == null || (object)b == null)
				{
					return false;
				}
				return a.Height.IsSame(b.Height) && DoubleEx.EqualsOrBothNanOrInfinity(a.MinHeight, b.MinHeight) && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxHeight, b.MaxHeight) && a.IsVisible == b.IsVisible;
			}

			public static bool operator !=(RowInfo a, RowInfo b)
			{
				return !(a == b);
			}
		}

		#region Select and Cursor

		/// <summary>
		/// Only data cells are reset to the grid's background and text colours. Header cells keep
		/// whatever PrepareCell gave them.
		/// </summary>
		protected virtual void RevertSelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			if (cellType == GridCellType.Cell)
			{
				ApplyBrushes(cell, Grid.BackgroundColor, Grid.TextColor, false);
			}
		}

		/// <summary>
		/// A selected data cell under the cursor uses the cursor colours, falling back to the
		/// selection colours and then to the grid text colour. Other selected data cells use the
		/// selection colours. Unselected data cells are left unchanged. Headers are highlighted
		/// only when their selected colour is set and the grid reports them selected, queried with
		/// -1 for the other axis.
		/// </summary>
		protected virtual void ApplySelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			if (cellType == GridCellType.Cell)
			{
				bool selected = Grid.GetSelectedState(range) == GridSelectedState.Selected;
				bool cursored = range.Intersects(Grid.CursorRange);
				bool editing = Grid.EditorRange == range;

				if (selected)
				{
					if (cursored)
					{
						ApplyBrushes(cell, Grid.ActualCursorBackground ?? Grid.SelectionBackgroundColor, Grid.CursorTextColor ?? Grid.SelectionTextColor ?? Grid.TextColor, editing);
						return;
					}
					ApplyBrushes(cell, Grid.SelectionBackgroundColor, Grid.SelectionTextColor ?? Grid.TextColor, editing);
					return;
				}
			}
			else if (cellType == GridCellType.ColumnHeader)
			{
				if (Grid.GetSelectedState(-1, range.Column) == GridSelectedState.Selected && Grid.ColumnHeaderSelectedBackgroundColor != null)
				{
					ApplyBrushes(cell, Grid.ColumnHeaderSelectedBackgroundColor, Grid.SelectionTextColor ?? Grid.TextColor, false);
					return;
				}
			}
			else if (cellType == GridCellType.RowHeader)
			{
				if (Grid.GetSelectedState(range.Row, -1) == GridSelectedState.Selected && Grid.RowHeaderSelectedBackgroundColor != null)
				{
					ApplyBrushes(cell, Grid.RowHeaderSelectedBackgroundColor, Grid.SelectionTextColor ?? Grid.TextColor, false);
					return;
				}
			}
		}

		/// <summary>
		/// The background is always set. The text colour is changed only when the cell is not being
		/// edited and its content is a C1Label or C1CheckBox.
		/// </summary>
		private void ApplyBrushes(GridCellView cell, UIColor background, UIColor foreground, bool isEditing)
		{
			cell.SetBackgroundColor(background);
			if (!isEditing)
			{
				var label = cell.Content as C1Label;
				label?.SetForegroundColor(foreground);
				var checkbox = cell.Content as C1CheckBox;
				checkbox?.SetForegroundColor(foreground);
			}
		}

		#endregion

		#region Drag and drop

		/// <summary>
		/// Indices inside the top-left panel's display range are the header columns, and they can
		/// never be dragged.
		/// </summary>
		internal bool CanDragColumn(int column)
		{
			if (column < Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount)
			{
				return false;
			}
			Tuple<bool, int> res = ConvertToPanelColumnIndex(column);
			return CanDragColumn(res.Item1, res.Item2);
		}

		/// <summary>
		/// A drop is allowed only when both indices are in the same panel and the virtual overload
		/// agrees. Dropping into the header columns is refused first.
		/// </summary>
		internal bool CanDropColumn(int from, int to)
		{
			if (to < Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount)
			{
				return false;
			}
			Tuple<bool, int> res1 = ConvertToPanelColumnIndex(from);
			Tuple<bool, int> res2 = ConvertToPanelColumnIndex(to);
			return res1.Item1 == res2.Item1 && CanDropColumn(res1.Item1, res1.Item2, res2.Item2);
		}

		internal bool CanDragRow(int row)
		{
			if (row < Grid.TopLeftHeaderPanel.DisplayRange.RowsCount)
			{
				return false;
			}
			Tuple<bool, int> res = ConvertToPanelRowIndex(row);
			return CanDragRow(res.Item1, res.Item2);
		}

		internal bool CanDropRow(int from, int to)
		{
			if (to < Grid.TopLeftHeaderPanel.DisplayRange.RowsCount)
			{
				return false;
			}
			Tuple<bool, int> res1 = ConvertToPanelRowIndex(from);
			Tuple<bool, int> res2 = ConvertToPanelRowIndex(to);
			return res1.Item1 == res2.Item1 && CanDropRow(res1.Item1, res1.Item2, res2.Item2);
		}

		/// <summary>
		/// When the two indices are in different panels, nothing happens and the task completes
		/// without error.
		/// </summary>
		internal async Task DropColumnAsync(int from, int to)
		{
			Tuple<bool, int> res1 = ConvertToPanelColumnIndex(from);
			Tuple<bool, int> res2 = ConvertToPanelColumnIndex(to);
			if (res1.Item1 == res2.Item1)
			{
				await DropColumnAsync(res1.Item1, res1.Item2, res2.Item2);
			}
		}

		internal async Task DropRowAsync(int from, int to)
		{
			Tuple<bool, int> res1 = ConvertToPanelRowIndex(from);
			Tuple<bool, int> res2 = ConvertToPanelRowIndex(to);
			if (res1.Item1 == res2.Item1)
			{
				await DropRowAsync(res1.Item1, res1.Item2, res2.Item2);
			}
		}

		/// <summary>
		/// The base class refuses every drag and drop. The drop virtuals return completed tasks.
		/// </summary>
		protected internal virtual bool CanDragColumn(bool isHeader, int column)
		{
			return false;
		}

		protected internal virtual bool CanDropColumn(bool isHeader, int from, int to)
		{
			return false;
		}

		protected internal virtual bool CanDragRow(bool isHeader, int row)
		{
			return false;
		}

		protected internal virtual bool CanDropRow(bool isHeader, int from, int to)
		{
			return false;
		}

		protected internal virtual Task DropColumnAsync(bool isHeader, int from, int to)
		{
			return Task.FromResult<bool>(true);
		}

		protected internal virtual Task DropRowAsync(bool isHeader, int from, int to)
		{
			return Task.FromResult<bool>(true);
		}

		#endregion

		#region Converters

		/// <summary>
		/// The cell type comes only from the range's top-left corner, so a range that crosses a
		/// header boundary is classified by where it starts. The row and column are then made
		/// relative to that panel, and the end is inclusive. Example: 1 header row and 1 header
		/// column, global row 3, column 5, 2 rows, 1 column gives Cell, rows 2 to 3, column 4 to 4.
		/// A null range gives (null, null).
		/// </summary>
		internal Tuple<GridCellType?, GridCellRange> ConvertToPanelRange(GridCellsPanelRange range)
		{
			if (range == null)
			{
				return new Tuple<GridCellType?, GridCellRange>(null, null);
			}
			GridCellType cellType = range.Row < ColumnHeaderRowsCount
				? (range.Column < RowHeaderColumnsCount ? GridCellType.TopLeft : GridCellType.ColumnHeader)
				: (range.Column < RowHeaderColumnsCount ? GridCellType.RowHeader : GridCellType.Cell);
			int row = range.Row - (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
			int column = range.Column - (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
			int row2 = row + range.RowsCount - 1;
			int column2 = column + range.ColumnsCount - 1;
			return new Tuple<GridCellType?, GridCellRange>(cellType, new GridCellRange(row, column, row2, column2));
		}

		/// <summary>
		/// Reverse of ConvertToPanelRange. A null range with a cell type returns that whole panel,
		/// and a null cell type is treated as Cell when adding the header offsets. Example: Cell
		/// rows 2 to 3, column 4 gives global row 3, column 5, 2 rows, 1 column.
		/// </summary>
		internal GridCellsPanelRange ConvertToGlobalRange(GridCellType? cellType, GridCellRange range)
		{
			if (range == null)
			{
				if (cellType == null)
				{
					return null;
				}
				switch (cellType.Value)
				{
					case GridCellType.Cell:
						return new GridCellsPanelRange(ColumnHeaderRowsCount, RowHeaderColumnsCount, CellsRowsCount, CellsColumnsCount);
					case GridCellType.ColumnHeader:
						return new GridCellsPanelRange(0, RowHeaderColumnsCount, ColumnHeaderRowsCount, CellsColumnsCount);
					case GridCellType.RowHeader:
						return new GridCellsPanelRange(ColumnHeaderRowsCount, 0, CellsRowsCount, RowHeaderColumnsCount);
					case GridCellType.TopLeft:
						return new GridCellsPanelRange(0, 0, ColumnHeaderRowsCount, RowHeaderColumnsCount);
				}
			}
			int row = range.Row + ((cellType ?? GridCellType.Cell) == GridCellType.TopLeft || (cellType ?? GridCellType.Cell) == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
			int column = range.Column + ((cellType ?? GridCellType.Cell) == GridCellType.TopLeft || (cellType ?? GridCellType.Cell) == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
			int rows = range.Row2 - range.Row + 1;
			int columns = range.Column2 - range.Column + 1;
			return new GridCellsPanelRange(row, column, rows, columns);
		}

		internal int ConvertToGlobalRow(bool isHeader, int row)
		{
			return (isHeader ? 0 : ColumnHeaderRowsCount) + row;
		}

		internal int ConvertToGlobalColumn(bool isHeader, int col)
		{
			return (isHeader ? 0 : RowHeaderColumnsCount) + col;
		}

		/// <summary>
		/// Indices below the header count are header columns and keep their value. Higher indices
		/// have the header count subtracted.
		/// </summary>
		internal Tuple<bool, int> ConvertToPanelColumnIndex(int column)
		{
			bool isHeader = column < RowHeaderColumnsCount;
			return new Tuple<bool, int>(isHeader, isHeader ? column : column - RowHeaderColumnsCount);
		}

		internal Tuple<bool, int> ConvertToPanelRowIndex(int row)
		{
			bool isHeader = row < ColumnHeaderRowsCount;
			return new Tuple<bool, int>(isHeader, isHeader ? row : row - ColumnHeaderRowsCount);
		}

		/// <summary>
		/// Only the far edges are checked against the global totals. The starting row and column
		/// are not checked.
		/// </summary>
		internal bool IsValidRange(GridCellsPanelRange range)
        {
            return range.Row + range.RowsCount <= RowsCount && range.Column + range.ColumnsCount <= ColumnsCount;
        }
		#endregion
	}
}
