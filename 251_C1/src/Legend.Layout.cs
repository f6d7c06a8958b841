/*
 * Lays out legend rows either in one side-by-side strip or in columns, after measuring each cell
 * without limits. StackedLayout places whole rows from left to right until one passes the width
 * that is left, and flags every row after it as overflowed. The two column layouts share
 * LegendLayoutBase: a subclass's Layout decides how many consecutive rows each column holds and
 * the widths of the cell positions. The base Measure and Arrange each run Layout again before they
 * use its result. When the legend is collapsed, all columns share the same per-position widths,
 * each the largest seen in any column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.FlexMap;
using C1.Win.Interop;

internal sealed class StackedLayout : ILayoutElement
{
    private readonly MapLegend _legend;
    private readonly IEnumerable<LegendRow> _rows;

    public StackedLayout(MapLegend legend, IEnumerable<LegendRow> rows)
    {
        _legend = legend;
        _rows = rows;
    }

    private IEnumerable<LegendRow> Rows { get { return _rows; } }

    /// <summary>
    /// Returns the largest measured width for each cell position over the rows, with the array
    /// sized by the first row's cell count, or null when there are no rows.
    /// </summary>
    private double[] CalculateColumnWidths(IMapDevice device, Size constraints)
    {
        var fixed_constraints = new Size(float.MaxValue, float.MaxValue);
        var actual_constraints = new Size(constraints.Width, constraints.Height);
        double[] widths = null;
        foreach (var row in Rows)
        {
            if (widths == null)
                widths = new double[row.Cells.Count];

            foreach (var pair in row.Cells.Select((item, index) => new { item, index }))
            {
                var row_item = pair.item;
                var index = pair.index;

                // Unbounded constraints let each cell report its natural size.
                var desired = row_item.MeasureOverride(device, fixed_constraints);
                widths[index] = Math.Max(widths[index], desired.Width);
                actual_constraints = new Size(actual_constraints.Width - desired.Width, actual_constraints.Height);
            }
            // Each measured width is taken from the running constraint, so after the first row
            // that drives it below zero, no further row adds to the widths.
            if (actual_constraints.Width < 0)
                break;
        }
        return widths;
    }

    public Size Measure(IMapDevice device, Size constraints, out bool isLayoutOverflow)
    {
        var widths = CalculateColumnWidths(device, constraints);
        // The flag starts true and turns false at the first row that does not fit. While it stays
        // true, the returned width is the sum of the row widths; otherwise it is the full
        // constraint width.
        isLayoutOverflow = true;

        var actual_constraints = constraints;
        double width = 0, height = Rows.Any() ? Rows.First().ContentSize.Height : 0;
        foreach (var row in Rows)
        {
            // When collapsed, each cell takes the shared width for its position; otherwise it
            // takes its own desired width. widths is non-null here because the loop runs only when
            // a row exists, and CalculateColumnWidths then sized it from the first row.
            var row_width = Enumerable.Sum(row.Cells.Select((item, i) => _legend.IsCollapsed ? widths[i] : item.DesiredItemSize.Width));
            var row_height = row.ContentSize.Height;

            actual_constraints = new Size(actual_constraints.Width - row_width, actual_constraints.Height);
            // For example, with 100 of width, rows of 40 and 70 leave 60 and then -10, so the
            // second row ends the loop and the flag becomes false.
            if (actual_constraints.Width < 0)
            {
                isLayoutOverflow = false;
                break;
            }

            width += row_width;
            height = Math.Max(height, row_height);
        }

        return new Size(isLayoutOverflow ? width : constraints.Width, Math.Min(height, constraints.Height));
    }

    public void Arrange(IMapDevice device, Rect layoutSize, out bool isLayoutOverflow)
    {
        double layout_x = layoutSize.X, layout_y = layoutSize.Y;
        double layout_width = layoutSize.Width, layout_height = layoutSize.Height;

        var colWidths = CalculateColumnWidths(device, new Size(layout_width, layout_height));
        isLayoutOverflow = true;

        Func<LegendCell, int, Size> size_selector = (item, index) => _legend.IsCollapsed
            ? new Size(colWidths[index], item.DesiredItemSize.Height)
            : item.DesiredItemSize;

        var is_overflow = false;
        foreach (var row in Rows)
        {
            // Once a row overflows, is_overflow stays true, and every later row is only flagged
            // and skipped.
            row.IsOverflowed = is_overflow;

            if (is_overflow)
                continue;

            var sizes = row.ContentSize;

            double actual_x = layout_x, actual_y = layout_y;
            double actual_height = sizes.Height;
            double actual_width = 0;
            foreach (var pair in row.Cells.Select((item, i) => new { item, i }))
            {
                var rowItem = pair.item;
                var index = pair.i;

                var size = size_selector(rowItem, index);

                // Every cell in a row gets the row's content height, so the cells line up
                // vertically.
                var itemRect = new Rect(actual_x, actual_y, size.Width, actual_height);

                // Cells are arranged before the row is known to fit, so the cells of the row that
                // overflows still get rectangles even though the row itself is not arranged.
                rowItem.ArrangeOverride(device, itemRect);

                actual_x += itemRect.Width;
                actual_width += itemRect.Width;
            }
            // A row fits when its total width is no more than the width left after earlier rows. A
            // row that fits moves x right and shrinks the width left: 100 wide with rows of 40 and
            // 50 leaves 10.
            row.IsOverflowed = is_overflow = actual_width > layout_width;
            if (is_overflow)
            {
                isLayoutOverflow = false;
            }
            else
            {
                row.Arrange(device, new Rect(layout_x, layout_y, actual_width, actual_height));

                layout_x += actual_width;
                layout_width -= actual_width;
            }
        }
    }
}

internal abstract class LegendLayoutBase : ILayoutElement
{
    /// <summary>
    /// Result of one Layout pass: the columns with their row counts and cell widths, a remaining
    /// size, and whether every row was placed.
    /// </summary>
    protected class LayoutResult
    {
        public Size Size { get; set; }
        public List<LayoutColumn> Columns { get; set; }
        public bool Fits { get; set; }
    }

    /// <summary>
    /// Holds RowCount consecutive rows. Widths has one entry per cell position, and Width is the
    /// total width the layouts give the column, normally the sum of Widths.
    /// </summary>
    protected class LayoutColumn
    {
        public int RowCount { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double[] Widths { get; set; }
    }

    /// <summary>
    /// Passed to MeasureOverride so that cells report their natural size.
    /// </summary>
    protected static readonly Size Unbounded = new Size(float.MaxValue, float.MaxValue);

    private readonly MapLegend _legend;
    private readonly IList<LegendRow> _rows;

    protected LegendLayoutBase(MapLegend legend, IEnumerable<LegendRow> rows)
    {
        if (legend == null) throw new ArgumentNullException("legend");
        if (rows == null) throw new ArgumentNullException("legendRows");

        _legend = legend;
        // A private list keeps the row indexes stable for the index-based walks in SizeColumns and
        // the subclasses.
        _rows = new List<LegendRow>(rows);
    }

    protected MapLegend Legend
    {
        get { return _legend; }
    }

    protected IList<LegendRow> Rows
    {
        get { return _rows; }
    }

    protected abstract LayoutResult Layout(IMapDevice device, Size constraints);

    public Size Measure(IMapDevice device, Size constraints, out bool fit)
    {
        var result = Layout(device, constraints);
        fit = result.Fits;
        var size = result.Size;
        // Layout reports the space left over, so subtracting it from the constraints gives the
        // space used: a 300-wide constraint with 120 left yields 180.
        return new Size(constraints.Width - size.Width, constraints.Height - size.Height);
    }

    public void Arrange(IMapDevice device, Rect layoutSize, out bool fit)
    {
        var result = Layout(device, new Size(layoutSize.Width, layoutSize.Height));
        fit = result.Fits;

        // Layout clears the columns when even the first row is too tall, and in that case nothing
        // is arranged.
        var col = result.Columns.FirstOrDefault();
        if (col == null)
            return;

        // result.Size holds leftover space. Dividing the leftover height by the largest RowCount
        // gives the gap between rows, and half a gap sits above the first row: 30 left over with 3
        // rows gives gaps of 10 and a first row at Y+5. x starts half the leftover width in, which
        // centres the columns.
        var colHeight = result.Size.Height;
        var rowsInColumn = result.Columns.Max(x => x.RowCount);
        var itemHeight = rowsInColumn > 0 ? colHeight / rowsInColumn : 0;
        var layoutX = layoutSize.X + result.Size.Width / 2;
        var layoutY = layoutSize.Y + itemHeight / 2;

        var isTooBig = false;
        int columnIndex = 0, rowsCount = 0;
        double actualX = layoutX, actualItemY = layoutY;
        foreach (var row in Rows)
        {
            row.IsOverflowed = isTooBig;

            if (isTooBig)
                continue;

            double actualRowX = actualX, actualY = actualItemY;

            var rowHeight = row.ContentSize.Height;
            double actualWidth = 0;
            for (var i = 0; i < row.Cells.Count; i++)
            {
                var item = row.Cells[i];

                // A cell gets its column's width for its position, not its own desired width.
                var itemWidth = col.Widths[i];

                var itemRect = new Rect(actualRowX, actualY, itemWidth, rowHeight);

                item.ArrangeOverride(device, itemRect);

                actualRowX += itemWidth;
                actualWidth += itemWidth;
            }
            row.Arrange(device, new Rect(actualX, actualItemY, actualWidth, rowHeight));
            rowsCount++;

            actualItemY += rowHeight + itemHeight;
            // Once the column holds RowCount rows, x moves by the column width and y returns to
            // the top. After the last column fills, fit becomes false, and any rows still left are
            // flagged overflowed and skipped.
            if (rowsCount >= col.RowCount)
            {
                actualX += col.Width;
                actualItemY = layoutY;
                rowsCount = 0;

                if (columnIndex + 1 < result.Columns.Count)
                {
                    col = result.Columns[++columnIndex];
                }
                else
                {
                    fit = false;
                    isTooBig = true;
                }
            }
        }
    }

    /// <summary>
    /// Takes a column's width off the running width. The height becomes the smaller of the running
    /// height and the room below a column of the given height, so it tracks the space under the
    /// tallest column: an area 100 high with columns 60 and 80 tall leaves min(40, 20) = 20.
    /// </summary>
    protected static Size ReduceSize(Size constraints, Size size, double width, double height)
    {
        return new Size(constraints.Width - width, Math.Min(constraints.Height, size.Height - height));
    }

    /// <summary>
    /// Recomputes every column's widths and height from the rows' DesiredItemSize. Rows are walked
    /// in order, so each column takes the RowCount rows after those of the earlier columns, and the
    /// RowCounts together must not exceed Rows.Count. Returns the leftover space as ReduceSize
    /// builds it.
    /// </summary>
    protected Size SizeColumns(List<LayoutColumn> columns, Size constraints)
    {
        var size = new Size(constraints.Width, constraints.Height);

        var itemIndex = 0;
        foreach (var column in columns)
        {
            // Resets the widths to zero but keeps the array length set when the column was
            // created, so that length must cover every row's cell count.
            column.Widths = new double[column.Widths.Length];
            column.Height = 0;

            for (var row = 0; row < column.RowCount; row++)
            {
                var rowItems = this.Rows[itemIndex + row].Cells;

                var itemWidths = rowItems.Select(x => x.DesiredItemSize.Width).ToArray();

                for (var index = 0; index < itemWidths.Length; index++)
                    column.Widths[index] = Math.Max(column.Widths[index], itemWidths[index]);

                // DefaultIfEmpty lets a row with no cells count as height 0 instead of throwing.
                var maxHeight = rowItems.Select(x => x.DesiredItemSize.Height).DefaultIfEmpty().Max();

                column.Height += maxHeight;
            }

            column.Width = column.Widths.Sum();
            size = ReduceSize(size, constraints, column.Width, column.Height);
            itemIndex += column.RowCount;
        }

        // When collapsed, the first column's array gets the largest width at each position across
        // all columns and is then copied into the others, so every column shares the same widths.
        // The leftover width is recomputed from the total: 3 columns of 50 in a width of 200 leave
        // 50.
        if (Legend.IsCollapsed && columns.Count > 0)
        {
            var firstCol = columns.First();
            var widthes = firstCol.Widths;

            for (var index = 0; index < widthes.Length; index++)
            {
                widthes[index] = columns.Max(col => col.Widths[index]);
            }
            var maxWidth = widthes.Sum();
            foreach (var col in columns)
            {
                if (widthes != col.Widths)
                    Array.Copy(widthes, col.Widths, widthes.Length);
                col.Width = maxWidth;
            }
            size.Width = constraints.Width - maxWidth * columns.Count;
        }
        return size;
    }

    /// <summary>
    /// Gives every column the same total width and copies the cell widths into each column's own
    /// array. The reference check skips copying an array onto itself.
    /// </summary>
    protected static void ApplyColumnWidths(IEnumerable<LayoutColumn> columns, double width, double[] widths)
    {
        foreach (var column in columns)
        {
            column.Width = width;
            if (widths != column.Widths)
                Array.Copy(widths, column.Widths, widths.Length);
        }
    }
}

/// <summary>
/// Fills a column from top to bottom until the next row would pass the height or width limit, then
/// starts a new column. When there are several columns, FillWidths then moves rows toward the last
/// column to even out the heights.
/// </summary>
internal class ColumnFlowLayout : LegendLayoutBase
{
    public ColumnFlowLayout(MapLegend legend, IEnumerable<LegendRow> rows)
        : base(legend, rows)
    {
    }

    protected override LayoutResult Layout(IMapDevice device, Size constraints)
    {
        var fit = true;
        var constraintsValue = new Size(constraints.Width, constraints.Height);
        // Starts with one empty column, whose Widths array is created from the first row's cell
        // count.
        var columns = new List<LayoutColumn> {new LayoutColumn()};
        var column = columns[0];
        // Each row's tallest cell is kept here for FillWidths.
        var itemHeights = new double[this.Rows.Count];
        for (var rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
        {
            var row = Rows[rowIndex];

            if (column.Widths == null)
                column.Widths = new double[row.Cells.Count];

            // Calculate width and height of the row
            var sizes = row.Cells.Select(item => item.MeasureOverride(device, Unbounded)).ToArray();
            double height;

            // Look for max height of items in a row
            itemHeights[rowIndex] = height = sizes.Max(size => size.Height);

            // Calculate max width of cells in column
            var colWidths = sizes.Select((size, i) => Math.Max(size.Width, column.Widths[i])).ToArray();

            // Calculate row width
            var colWidth = colWidths.Sum();

            // Calculate max row width
            var colWidthConstraint = constraintsValue.Width;
            // When collapsed, widening the current cells also widens every other column, so the
            // growth times the number of other columns comes off the limit: with a limit of 200, a
            // width going from 50 to 60 and two columns, the limit becomes 190.
            if (Legend.IsCollapsed)
                colWidthConstraint -= (colWidth - column.Width) * (columns.Count - 1);

            // Fit row to constraints
            if (column.Height + height <= constraints.Height && colWidth <= colWidthConstraint)
            {
                column.RowCount++;
                column.Height += height;
                if (Legend.IsCollapsed)
                {
                    ApplyColumnWidths(columns, colWidth, colWidths);
                    // The reduced limit is kept, so later rows start from it.
                    constraintsValue.Width = colWidthConstraint;
                }
                else
                {
                    column.Width = colWidth;
                    column.Widths = colWidths;
                }
            }
            else
            {
                if (column.RowCount > 0)
                {
                    // If column has a rows, then full column width may be limited by constraints, so new column can be created
                    var maxWidth = Legend.IsCollapsed ? colWidth * 2 : column.Width + colWidth;

                    // If it is not fixed columns widths, recalc the colWidths and colWidth
                    if (!Legend.IsCollapsed)
                    {
                        // Not collapsed: the new column takes this row's own widths, not the
                        // maxima it shares with the old column.
                        colWidths = sizes.Select(size => size.Width).ToArray();
                        colWidth = colWidths.Sum();
                    }

                    // If there need is to create column
                    if (colWidthConstraint >= maxWidth)
                    {
                        // Update width of existent columns
                        if (Legend.IsCollapsed)
                        {
                            ApplyColumnWidths(columns, colWidth, colWidths);
                            constraintsValue.Width = colWidthConstraint;
                        }

                        // Account existent column size
                        constraintsValue = ReduceSize(constraintsValue, constraints, column.Width, column.Height);

                        // Create column
                        column = new LayoutColumn
                        {
                            RowCount = 1,
                            Width = colWidth,
                            Height = height,
                            Widths = colWidths
                        };
                        columns.Add(column);
                        // The row is already placed as the first row of the new column, so the
                        // loop moves on to the next row.
                        continue;
                    }

                    // Cann't create column cause width constraints
                    fit = false;
                    break;
                }

                // Can't create new column cause to height constraints
                fit = false;
                // The first row alone is taller than the area. Clearing the columns makes Arrange
                // place nothing, and no later row is laid out.
                columns.Clear();
                break;
            }
        }

        // Takes off the last column, which has not been reduced yet.
        constraintsValue = ReduceSize(constraintsValue, constraints, column.Width, column.Height);

        // More than one column need to widths calculation
        if (columns.Count > 1)
            constraintsValue = FillWidths(columns, itemHeights, constraintsValue, constraints);

        return new LayoutResult { Columns = columns, Size = new Size(Math.Abs(constraintsValue.Width), Math.Abs(constraintsValue.Height)), Fits = fit };
    }

    /// <summary>
    /// Balances the columns. Each round shifts the last row of every column except the last into
    /// the next column, so the last column gains columns.Count - 1 rows. Rounds repeat while the
    /// last column would stay no taller than the tallest other column, and SizeColumns recomputes
    /// the widths and leftover space after each shift.
    /// </summary>
    private Size FillWidths(List<LayoutColumn> columns, double[] itemHeights, Size size, Size constraints)
    {
        LayoutColumn availColumn = columns.Last();
        bool isColumnCreated;
        do
        {
            var columnsCountWithoutLast = columns.Take(columns.Count - 1).Sum(col => col.RowCount);

            double lastColHeight = 0;
            double[] availColHeights = new double[columns.Count - 1];
            var colIndex = 0;
            var index = 0;
            var heights = this.Rows.Take(columnsCountWithoutLast).Select((item, i) => itemHeights[i]);
            // Each column except the last counts its rows minus one; the leftover rows, one per
            // column, add up to lastColHeight, the height that would move toward the last column.
            // For example, columns of 3 and 2 rows, each row 10 high, give 20 for the first column
            // and 10 for lastColHeight.
            foreach (var height in heights)
            {
                if (colIndex < columns.Count - 1)
                {
                    availColHeights[colIndex] += height;
                    index++;
                    if (index >= columns[colIndex].RowCount - 1)
                    {
                        index = 0;
                        colIndex++;
                    }
                }
                else
                {
                    lastColHeight += height;
                }
            }
            var availColHeight = availColHeights.Max();

            // A lastColHeight of 0 ends the loop. The check reads the last column's Height, which
            // SizeColumns updates after each shift.
            isColumnCreated = lastColHeight > 0 && availColumn.Height + lastColHeight <= availColHeight;
            if (isColumnCreated)
            {
                for (var i = 0; i < columns.Count - 1; i++)
                {
                    columns[i].RowCount--;
                }
                availColumn.RowCount += columns.Count - 1;
                size = SizeColumns(columns, constraints);
            }
        } while (isColumnCreated);
        return size;
    }
}

/// <summary>
/// Places each row in its own column while the width allows. When a row does not fit as a new
/// column, it goes to whichever column stays shortest; if the leftover width is then negative,
/// trailing columns are removed and their rows handed out again.
/// </summary>
internal class ColumnGridLayout : LegendLayoutBase
{
    public ColumnGridLayout(MapLegend legend, IEnumerable<LegendRow> rows)
        : base(legend, rows)
    {
    }

    protected override LayoutResult Layout(IMapDevice device, Size constraints)
    {
        var constraintsValue = new Size(constraints.Width, constraints.Height);
        var fit = true;
        var columns = new List<LayoutColumn>();
        var itemHeights = new double[Rows.Count];
        var rowIndex = 0;
        foreach (var row in Rows)
        {
            var sizes = row.Cells.Select(item => item.MeasureOverride(device, Unbounded)).ToArray();
            var widths = sizes.Select(size => size.Width).ToArray();
            // DefaultIfEmpty gives a row with no cells a height of 0.
            var height = sizes.DefaultIfEmpty().Max(size => size.Height);
            itemHeights[rowIndex++] = height;

            double width;
            var widthConstraint = constraintsValue.Width;
            // When collapsed, the new row's widths widen all the existing columns, so the growth
            // times the column count comes off the limit: with 100 left, a first column 50 wide,
            // new widths summing to 60 and 2 columns, the limit becomes 80.
            if (Legend.IsCollapsed && columns.Count > 0)
            {
                var firstCol = columns.First();
                for (var index = 0; index < widths.Length; index++)
                    widths[index] = Math.Max(widths[index], firstCol.Widths[index]);
                width = widths.Sum();
                widthConstraint -= (width - firstCol.Width) * columns.Count;
            }
            else
            {
                width = widths.Sum();
            }

            if (width <= widthConstraint)
            {
                columns.Add(new LayoutColumn { Widths = widths, Width = width, Height = height, RowCount = 1 });
                if (Legend.IsCollapsed)
                {
                    foreach (var column in columns)
                    {
                        column.Width = width;
                        // Every column, the new one included, takes the shared widths into its own
                        // array.
                        Array.Copy(widths, column.Widths, widths.Length);
                    }
                    constraintsValue.Width = widthConstraint;
                }
                constraintsValue = ReduceSize(constraintsValue, constraints, width, height);
            }
            else
            {
                // The row does not fit as a new column, so DistributeRows gives one more row, this
                // one, to an existing column.
                constraintsValue = DistributeRows(1, columns, itemHeights, constraints, constraintsValue, out fit);
                // While the width is still negative, the last column is removed and its rows are
                // handed out again, as long as more than one column remains and every row finds a
                // place.
                while (constraintsValue.Width < 0 && columns.Count > 1)
                {
                    var rowCount = columns.Last().RowCount;
                    columns.RemoveAt(columns.Count - 1);
                    constraintsValue = DistributeRows(rowCount, columns, itemHeights, constraints, constraintsValue, out fit);
                    if (!fit)
                        break;
                }
            }

            if (!fit)
                break;
        }

        return new LayoutResult { Columns = columns, Size = new Size(Math.Abs(constraintsValue.Width), Math.Abs(constraintsValue.Height)), Fits = fit };
    }

    /// <summary>
    /// Adds count rows one at a time. Each step grows the column whose height plus the row right
    /// after its run is smallest and still within the height limit. Rows stay in order, so growing
    /// one column shifts the rows of every later column by one. When no column can take a row, fit
    /// is false and the size from the previous step is returned.
    /// </summary>
    private Size DistributeRows(int count, List<LayoutColumn> columns, double[] itemHeights, Size constraints, Size size, out bool fit)
    {
        for (var n = 0; n < count; n++)
        {
            var nextItemHeights = NextItemHeights(columns, itemHeights).ToArray();
            var candidate = MinBy(
                columns
                    .Select((col, colIndex) => new ColumnCandidate<LayoutColumn, double, int>(col, col.Height + nextItemHeights[colIndex], colIndex))
                    .Where(x => x.NewHeight <= constraints.Height)
                    .DefaultIfEmpty(new ColumnCandidate<LayoutColumn, double, int>(null, 0, -1)),
                x => x.NewHeight);

            // The placeholder with a null column, supplied by DefaultIfEmpty, means every column
            // would pass the height limit.
            if (candidate.Column == null)
            {
                fit = false;
                return size;
            }

            candidate.Column.RowCount++;
            // SizeColumns recomputes all widths and heights for the new split.
            size = SizeColumns(columns, constraints);
        }

        fit = true;
        return size;
    }

    /// <summary>
    /// Returns the first item with the smallest key; a tie keeps the earlier item because only a
    /// strictly smaller key replaces it. Aggregate without a seed throws on an empty sequence, and
    /// the caller avoids that with DefaultIfEmpty.
    /// </summary>
    private static TSource MinBy<TSource, TKey>(IEnumerable<TSource> source, Func<TSource, TKey> selector)
        where TKey : IComparable<TKey>
    {
        if (source == null)
            throw new ArgumentNullException("source");
        if (selector == null)
            throw new ArgumentNullException("selector");

        return source
            .Select(item => new KeyedItem<TSource, TKey>(item, selector(item)))
            .Aggregate((min, x) => min == null || x.key.CompareTo(min.key) < 0 ? x : min)
            .item;
    }

    /// <summary>
    /// For each column, yields the height of the row just after the runs of that column and all
    /// earlier ones, or 0 past the last row: RowCounts of 2 and 1 over heights 10, 12, 14, 16 give
    /// 14 and 16.
    /// </summary>
    private static IEnumerable<double> NextItemHeights(IEnumerable<LayoutColumn> columns, double[] itemHeights)
    {
        var index = 0;
        foreach (var column in columns)
        {
            index += column.RowCount;
            yield return index < itemHeights.Length ? itemHeights[index] : 0;
        }
    }
}
