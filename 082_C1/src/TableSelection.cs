/*
 * Resolves a text range in an XHTML document to a rectangle of cells in one table and runs table
 * commands on it. The constructor finds the table that holds both ends of the range and builds a
 * TableGrid from it. It then maps the two end cells to grid positions and normalises them into
 * first/last row and column bounds. Every later command, alignment query, class update and
 * selection helper walks those bounds over the shared grid. When no table is found, the grid stays
 * null and the guard properties turn most operations off.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel;
using System.Xml;
using UICustomization = C1.Win.NormeRel.UICustomization;

internal class TableSelection
{
    /// <summary>
    /// Tag names for the table parts, kept as plain lowercase strings.
    /// </summary>
    internal static class HtmlTags
    {
        internal const string ColGroupTag = "colgroup";

        internal const string ColTag =
            "col";

        internal const string TableTag =
            "table";

        internal const string TBodyTag =
            "tbody";

        internal const string RowTag =
            "tr";

        internal const string CellTag =
            "td";

        internal const string HeaderCellTag =
            "th";
    }

    
    internal static class XhtmlSelectors
    {
        /// <summary>
        /// XPath unions that match tr elements either as direct children or one level down, for
        /// example inside a tbody. The xhtml prefix only resolves through a namespace manager that
        /// binds it.
        /// </summary>
        internal const string RowXPath =
            "*/xhtml:tr | xhtml:tr";

        internal const string ColGroupXPath =
            "xhtml:colgroup";

        /// <summary>
        /// Like RowXPath, matches col elements at either depth so that columns wrapped in a
        /// colgroup are found too.
        /// </summary>
        internal const string ColXPath =
            "*/xhtml:col | xhtml:col";
    }
    
    
    /// <summary>
    /// Set only when both range ends lie in the same table and their cell positions resolve. Null
    /// here makes IsTableFound false.
    /// </summary>
    private TableGrid grid;
    private C1TextRange range;
    private XmlNode startCell;
    private XmlNode endCell;
    /// <summary>
    /// The four bounds are inclusive grid indices and satisfy first &lt;= last once the constructor
    /// sets them. They are meaningful only while IsSelectionValid is true.
    /// </summary>
    private int firstRow;
    private int lastRow;
    private int firstColumn;
    private int lastColumn;
    /// <summary>
    /// True when both range ends lie inside table cells, so a range inside a table but outside any
    /// cell still has a grid but no valid selection.
    /// </summary>
    private bool hasCells;
    private bool hasCaption;
    /// <summary>
    /// Lazy caches for SelectedHorizontalAlignment and SelectedVerticalAlignment. Each is filled on
    /// the first read and then reused for the life of this instance.
    /// </summary>
    private UICustomization.HorizontalAlignment? horizontalAlignment;
    private UICustomization.VerticalAlignment? verticalAlignment;
    public TableSelection(C1TextRange range)
    {
        this.range = range;
        this.hasCells = false;
        this.hasCaption = false;
        // The null check comes before any dereference of the range. An empty range (zero segments)
        // is rejected separately with a different exception type.
        if (this.range == null)
        {
            throw new ArgumentNullException();
        }

        if (this.range.SegmentCount == 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        XmlNode startNode = this.range.Start.Node;
        XmlNode endNode = this.range.End.Node;
        XmlNode startTable = this.FindTable(startNode);
        XmlNode endTable = this.FindTable(endNode);
        // The constructor returns early with grid still null when the ends lie in different tables
        // or outside any table. In a nested table, FindTable stops at the innermost enclosing
        // table.
        if (!(startTable == endTable && startTable != null))
        {
            return;
        }

        // Checks only direct children of the table, matching the name case-insensitively.
        foreach (XmlNode child in startTable.ChildNodes)
        {
            if (string.Compare(child.Name, "caption", true) == 0)
            {
                this.hasCaption = true;
            }
        }

        this.grid = new TableGrid(startTable);
        this.startCell = DomHelper.be(startNode);
        this.endCell = DomHelper.be(endNode);
        // The grid is kept even when hasCells is false, so IsTableFound can be true while
        // IsSelectionValid is false.
        this.hasCells = this.startCell != null && this.endCell != null;
        if (this.hasCells)
        {
            int startRow = -1;
            int startColumn = -1;
            int endRow = -1;
            int endColumn = -1;
            try
            {
                // The two lookups are independent. Min/max then normalises a backward selection:
                // start (row 3, col 1) with end (row 1, col 2) gives rows 1..3 and columns 1..2.
                this.grid.FindCellPosition(this.startCell, ref startColumn, ref startRow);
                this.grid.FindCellPosition(this.endCell, ref endColumn, ref endRow);
                this.firstRow = System.Math.Min(startRow, endRow);
                this.lastRow = System.Math.Max(startRow, endRow);
                this.firstColumn = System.Math.Min(startColumn, endColumn);
                this.lastColumn = System.Math.Max(startColumn, endColumn);
            }
            catch
            {
                // If either position lookup throws, the whole table is treated as not found rather
                // than leaving half-set bounds.
                this.grid = null;
            }
        }
    }

    /// <summary>
    /// Walks up from the node itself through its ancestors and returns the first element named
    /// table, compared case-insensitively. It returns null once ParentNode runs out.
    /// </summary>
    private XmlNode FindTable(XmlNode node)
    {
        while (node != null && string.Compare(node.Name, "table", true) != 0)
        {
            node = node.ParentNode;
        }

        return node;
    }

    /// <summary>
    /// Sets both alignments on every element the sequence yields. Since the sequence is lazy, the
    /// grid is read while this loop runs.
    /// </summary>
    private void ApplyAlignment(UICustomization.HorizontalAlignment horizontal, UICustomization.VerticalAlignment vertical, IEnumerable<TableElement> elements)
    {
        foreach (TableElement element in elements)
        {
            element.HorizontalAlign = horizontal;
            element.VerticalAlign = vertical;
        }
    }

    /// <summary>
    /// Resolves the effective alignment in order: the cell's own value, then its column, then its
    /// row. A position where all three are Default resolves to Left.
    /// </summary>
    private UICustomization.HorizontalAlignment GetCellHorizontalAlignment(TableCell cell)
    {
        int row = -1;
        int column = -1;
        this.grid.FindCellPosition(cell.Node, ref column, ref row);
        TableRow tableRow = this.grid.GetRow(row);
        TableColumn tableColumn = this.grid.GetColumn(column);
        if (cell.HorizontalAlign != UICustomization.HorizontalAlignment.Default)
        {
            return cell.HorizontalAlign;
        }

        if (tableColumn.HorizontalAlign != UICustomization.HorizontalAlignment.Default)
        {
            return tableColumn.HorizontalAlign;
        }

        return tableRow.HorizontalAlign != UICustomization.HorizontalAlignment.Default
                   ? tableRow.HorizontalAlign
                   : UICustomization.HorizontalAlignment.Left;

    }

    /// <summary>
    /// The precedence differs from the horizontal case: cell, then row, then column. If all three
    /// are Default, the result falls back to Middle.
    /// </summary>
    private UICustomization.VerticalAlignment GetCellVerticalAlignment(TableCell cell)
    {
        int row = -1;
        int column = -1;
        this.grid.FindCellPosition(cell.Node, ref column, ref row);
        TableRow tableRow = this.grid.GetRow(row);
        TableColumn tableColumn = this.grid.GetColumn(column);
        if (cell.VerticalAlign != UICustomization.VerticalAlignment.Default)
        {
            return cell.VerticalAlign;
        }

        if (tableRow.VerticalAlign != UICustomization.VerticalAlignment.Default)
        {
            return tableRow.VerticalAlign;
        }

        return tableColumn.VerticalAlign != UICustomization.VerticalAlignment.Default
                   ? tableColumn.VerticalAlign
                   : UICustomization.VerticalAlignment.Middle;

    }

    /// <summary>
    /// Lazily yields the grid entry at every position in the inclusive rectangle, row by row. A 2x3
    /// selection yields 6 entries, including positions that a spanning cell may cover.
    /// </summary>
    private IEnumerable<TableElement> GetSelectedCells()
    {
        int row;
        for (row = this.firstRow; row <= this.lastRow; row++)
        {
            int column;
            for (column = this.firstColumn; column <= this.lastColumn; column++)
            {
                yield return this.grid[row, column];
            }
        }
        yield break;
    }

    private IEnumerable<TableElement> GetSelectedRows()
    {
        for (int row = this.firstRow;
             row <= this.lastRow;
             row++)
        {
            yield return this.grid.GetRow(row);
        }
    }

    private IEnumerable<TableElement> GetSelectedColumns()
    {
        for (int column = this.firstColumn;
             column <= this.lastColumn;
             column++)
        {
            yield return this.grid.GetColumn(column);
        }
    }

    /// <summary>
    /// When the selection covers every column, the whole table is removed and null is returned.
    /// Otherwise columns are removed from last to first, so indices still to be removed are not
    /// shifted by earlier removals.
    /// </summary>
    private XmlNode DeleteColumns()
    {
        XmlNode result = null;
        if (this.lastColumn - this.firstColumn + 1 == this.grid.MaxColumnCount)
        {
            this.grid.Remove();
        }
        else
        {
            for (int column = this.lastColumn; column >= this.firstColumn; column--)
            {
                this.grid.RemoveColumn(column);
            }

            // Picks a surviving cell in the first selected row. Example: with 5 columns and
            // columns 3..4 deleted, 3 remain, and min(3, 2) picks column 2, the new last column.
            result = this.grid[this.firstRow, System.Math.Min(this.firstColumn, this.grid.MaxColumnCount - 1)].Node;
        }

        return result;
    }

    /// <summary>
    /// This mirrors DeleteColumns on rows. Removing every row removes the table and returns null.
    /// Otherwise rows are removed bottom-up and a cell in the first surviving row at or above the
    /// old first row is returned.
    /// </summary>
    private XmlNode DeleteRows()
    {
        XmlNode result = null;
        if (this.lastRow - this.firstRow + 1 == this.grid.RowCount)
        {
            this.grid.Remove();
        }
        else
        {
            for (int row = this.lastRow; row >= this.firstRow; row--)
            {
                this.grid.RemoveRow(row);
            }

            result = this.grid[System.Math.Min(this.firstRow, this.grid.RowCount - 1), this.firstColumn].Node;
        }

        return result;
    }

    /// <summary>
    /// Acts as a toggle: applying the alignment pair the selection already has resets it to
    /// Default. It then classifies the rectangle by whether it is a single cell, a single row or
    /// column, and whether it spans full width or height.
    /// </summary>
    private SelectionShape ApplySelectionAlignment(UICustomization.HorizontalAlignment horizontal, UICustomization.VerticalAlignment vertical)
    {
        bool singleCell = this.firstColumn == this.lastColumn && this.firstRow == this.lastRow;
        bool allColumns = this.lastColumn - this.firstColumn + 1 == this.grid.MaxColumnCount;
        bool allRows = this.lastRow - this.firstRow + 1 == this.grid.RowCount;
        if (singleCell)
        {
            TableCell cell = this.grid[this.firstRow, this.firstColumn];
            bool isSame = cell.HorizontalAlign == horizontal && cell.VerticalAlign == vertical;
            cell.HorizontalAlign = isSame ? UICustomization.HorizontalAlignment.Default : horizontal;
            cell.VerticalAlign = isSame ? UICustomization.VerticalAlignment.Default : vertical;
        }
        else
        {
            // For a multi-cell selection, the comparison uses the cached effective alignment of
            // the whole selection. That value is Default whenever the cells disagree, so mixed
            // selections always receive the new values.
            bool isSame = this.SelectedHorizontalAlignment == horizontal && this.SelectedVerticalAlignment == vertical;
            this.ApplyAlignment((isSame ? UICustomization.HorizontalAlignment.Default : horizontal),
            (isSame ? UICustomization.VerticalAlignment.Default : vertical),
            this.GetSelectedCells());
        }

        // The full-table check comes first, so a one-cell table returns this value rather than the
        // single-cell one.
        if (allColumns && allRows)
        {
            return SelectionShape.i;
        }

        if (singleCell)
        {
            return SelectionShape.a;
        }

        if (this.firstRow == this.lastRow)
        {
            return allColumns ? SelectionShape.d : SelectionShape.b;
        }

        if (this.firstColumn == this.lastColumn)
        {
            return allRows ? SelectionShape.e : SelectionShape.c;
        }

        if (allColumns)
        {
            return SelectionShape.f;
        }

        return allRows ? SelectionShape.g : SelectionShape.h;
    }

    /// <summary>
    /// Collects the distinct effective alignments of the selected cells. A uniform selection
    /// returns that value, and any mix returns Default; for example, Left, Left, Right gives {Left,
    /// Right} and so Default.
    /// </summary>
    private UICustomization.HorizontalAlignment ComputeHorizontalAlignment()
    {
        List<UICustomization.HorizontalAlignment> alignments = new List<UICustomization.HorizontalAlignment>();
        foreach (TableCell cell in this.GetSelectedCells())
        {
            UICustomization.HorizontalAlignment alignment = this.GetCellHorizontalAlignment(cell);
            if (alignments.IndexOf(alignment) < 0)
            {
                alignments.Add(alignment);
            }
        }

        return alignments.Count == 1 ? alignments[0] : UICustomization.HorizontalAlignment.Default;
    }

    private UICustomization.VerticalAlignment ComputeVerticalAlignment()
    {
        List<UICustomization.VerticalAlignment> alignments = new List<UICustomization.VerticalAlignment>();
        foreach (TableCell cell in this.GetSelectedCells())
        {
            UICustomization.VerticalAlignment alignment = this.GetCellVerticalAlignment(cell);
            if (alignments.IndexOf(alignment) < 0)
            {
                alignments.Add(alignment);
            }
        }

        return alignments.Count == 1 ? alignments[0] : UICustomization.VerticalAlignment.Default;
    }

    /// <summary>
    /// Maps each command to the guard it needs. One command needs only a table, one needs a single
    /// cell, the listed group needs a valid cell selection, and unknown commands are refused.
    /// </summary>
    public bool CanExecute(TableCommand command)
    {
        switch (command)
        {
            case TableCommand.a:
                return this.IsTableFound;
            case TableCommand.b:
            case TableCommand.c:
            case TableCommand.d:
            case TableCommand.e:
            case TableCommand.f:
            case TableCommand.g:
            case TableCommand.h:
                return this.IsSelectionValid;
            case TableCommand.i:
                return this.IsSingleCell;
            default:
                return false;
        }
    }

    /// <summary>
    /// Any exception from the grid is swallowed and reported as false. On success, node carries the
    /// cell returned by a delete or the start or end cell for anchored commands, and it stays null
    /// for the others.
    /// </summary>
    public bool TryExecute(TableCommand command, out XmlNode node)
    {
        node = null;
        try
        {
            switch (command)
            {
                case TableCommand.a:
                    this.grid.Remove();
                    return true;
                case TableCommand.b:
                    node = this.DeleteRows();
                    return true;
                case TableCommand.c:
                    node = this.DeleteColumns();
                    return true;
                case TableCommand.f:
                    // Row and column inserts anchor at the first index with the start cell, or at
                    // the last index with the end cell. The boolean passed to the grid
                    // distinguishes the two.
                    node = this.startCell;
                    this.grid.InsertRow(this.firstRow, true);
                    return true;
                case TableCommand.g:
                    node = this.endCell;
                    this.grid.InsertRow(this.lastRow, false);
                    return true;
                case TableCommand.d:
                    node = this.startCell;
                    this.grid.InsertColumn(this.firstColumn, true);
                    return true;
                case TableCommand.e:
                    node = this.endCell;
                    this.grid.InsertColumn(this.lastColumn, false);
                    return true;
                case TableCommand.h:
                    node = this.startCell;
                    this.grid.MergeRange(this.firstRow, this.firstColumn, this.lastRow, this.lastColumn);
                    return true;
                case TableCommand.i:
                    this.grid.SplitCell(this.firstRow, this.firstColumn);
                    return true;
                default:
                    return false;
            }
        }
        catch
        {
            return false;
        }
    }

    public bool IsActive()
    {
        return this.IsSelectionValid;
    }

    /// <summary>
    /// The shape returned by ApplySelectionAlignment is discarded, and node is always left null.
    /// The only signal is whether the update threw.
    /// </summary>
    public bool TrySetAlignment(UICustomization.HorizontalAlignment horizontal,
        UICustomization.VerticalAlignment vertical,
        out XmlNode node)
    {
        node = null;
        try
        {
            this.ApplySelectionAlignment(horizontal, vertical);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// The tag picks the target: table sets the class on the whole grid, col on the selected
    /// columns, tr on the selected rows, and td or th on the selected cells. Tags are compared
    /// case-insensitively, and any other tag does nothing.
    /// </summary>
    public void SetAttribute(string tag, string value)
    {
        if (string.Compare(tag, "table", true) == 0)
        {
            this.grid.SetClass(value);
        }
        else
        {
            IEnumerable<TableElement> elements;
            if (string.Compare(tag, "col", true) == 0)
            {
                elements = this.GetSelectedColumns();
            }
            else if (string.Compare(tag, "tr", true) == 0)
            {
                elements = this.GetSelectedRows();
            }
            else
            {
                if (string.Compare(tag, "td", true) != 0 && string.Compare(tag, "th", true) != 0)
                {
                    return;
                }

                elements = this.GetSelectedCells();
            }

            foreach (TableElement element in elements)
            {
                element.SetClass(value);
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any targeted element reports IsClassDifferent for the value. The
    /// table tag needs only a found table, while the other tags also need a valid selection;
    /// unknown tags return false.
    /// </summary>
    public bool HasAttribute(string tag, string value)
    {
        if (!this.IsTableFound)
        {
            return false;
        }

        if (string.Compare(tag, "table", true) == 0)
        {
            return this.grid.HasDifferentClass(value);
        }

        if (!this.IsSelectionValid)
        {
            return false;
        }

        IEnumerable<TableElement> elements;
        if (string.Compare(tag, "col", true) == 0)
        {
            elements = this.GetSelectedColumns();
        }
        else if (string.Compare(tag, "tr", true) == 0)
        {
            elements = this.GetSelectedRows();
        }
        else
        {
            if (string.Compare(tag, "td", true) != 0 && string.Compare(tag, "th", true) != 0)
            {
                return false;
            }

            elements = this.GetSelectedCells();
        }

        foreach (TableElement element in elements)
        {
            if (element.IsClassDifferent(value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears classes on content cells in the rectangle. Row classes are cleared only when the full
    /// width is selected, and column classes only when the full height is selected. The table class
    /// is cleared only when both hold.
    /// </summary>
    public void DeleteSelection()
    {
        if (this.grid == null)
        {
            return;
        }

        bool allColumns = this.lastColumn - this.firstColumn + 1 == this.grid.MaxColumnCount;
        bool allRows = this.lastRow - this.firstRow + 1 == this.grid.RowCount;
        bool wholeTable = allColumns && allRows;
        for (int row = this.firstRow; row <= this.lastRow; row++)
        {
            for (int column = this.firstColumn; column <= this.lastColumn; column++)
            {
                // Positions where IsContent is false are skipped, so only content entries are
                // cleared.
                if (this.grid[row, column].IsContent)
                {
                    this.grid[row, column].ClearClass();
                }
            }
        }

        if (allColumns)
        {
            for (int row = this.firstRow; row <= this.lastRow; row++)
            {
                this.grid.GetRow(row).ClearClass();
            }
        }

        if (allRows)
        {
            for (int column = this.firstColumn; column <= this.lastColumn; column++)
            {
                this.grid.GetColumn(column).ClearClass();
            }
        }

        if (wholeTable)
        {
            this.grid.ClearClass();
        }
    }

    public bool IsTableFound
    {
        get
        {
            return this.grid != null;
        }
    }

    public bool IsSelectionValid
    {
        get
        {
            return IsTableFound && this.hasCells;
        }
    }

    public bool IsSingleColumn
    {
        get
        {
            return this.IsSelectionValid && this.firstColumn == this.lastColumn;
        }
    }

    public bool IsSingleRow
    {
        get
        {
            return this.IsSelectionValid && this.firstRow == this.lastRow;
        }
    }

    public bool IsSingleCell
    {
        get
        {
            return this.IsSingleColumn && this.IsSingleRow;
        }
    }

    /// <summary>
    /// Only a single-cell selection can count, and it counts when that cell spans more than one row
    /// or column.
    /// </summary>
    public bool IsMergedCell
    {
        get
        {
            if (!this.IsSingleCell)
            {
                return false;
            }

            TableCell cell = this.grid[this.firstRow, this.firstColumn];
            return cell.RowSpan > 1 || cell.ColumnSpan > 1;
        }
    }

    /// <summary>
    /// Compares the rectangle size with the grid size. Both bounds are inclusive, hence the +1:
    /// rows 0..2 in a 3-row grid is a full-height selection.
    /// </summary>
    public bool IsWholeTable
    {
        get
        {
            return this.IsSelectionValid && this.lastColumn - this.firstColumn + 1 == this.grid.MaxColumnCount && this.lastRow - this.firstRow + 1 == this.grid.RowCount;
        }
    }

    /// <summary>
    /// Set in the constructor before the same-table check can matter. It stays false when the range
    /// ends lie in different tables.
    /// </summary>
    public bool HasCaption
    {
        get
        {
            return this.hasCaption;
        }
    }

    /// <summary>
    /// Returns Default without computing when there is no valid selection. Otherwise it computes
    /// once and caches the result in the nullable field.
    /// </summary>
    public UICustomization.HorizontalAlignment SelectedHorizontalAlignment
    {
        get
        {
            if (!this.IsSelectionValid)
            {
                return UICustomization.HorizontalAlignment.Default;
            }

            if (this.horizontalAlignment.HasValue == false)
            {
                this.horizontalAlignment = this.ComputeHorizontalAlignment();
            }

            return this.horizontalAlignment.Value;
        }
    }

    public UICustomization.VerticalAlignment SelectedVerticalAlignment
    {
        get
        {
            if (!this.IsSelectionValid)
            {
                return UICustomization.VerticalAlignment.Default;
            }

            if (this.verticalAlignment.HasValue == false)
            {
                this.verticalAlignment = this.ComputeVerticalAlignment();
            }

            return this.verticalAlignment.Value;
        }
    }

    /// <summary>
    /// Does nothing without a table. Otherwise it passes the grid a new EditorSelectionRange built
    /// from the editor.
    /// </summary>
    public void AddEditorAction(NormeRel editor)
    {
        if (!this.IsTableFound)
        {
            return;
        }

        this.grid.ApplyStyle(new EditorSelectionRange(editor));
    }

    /// <summary>
    /// Requires a single-column selection but gathers that column across every row of the table,
    /// not just the selected rows. Positions where IsContent is false are left out.
    /// </summary>
    public void SelectColumn(NormeRel editor)
    {
        if (!this.IsSingleColumn)
        {
            return;
        }

        List<XmlNode> nodes = new List<XmlNode>();
        for (int row = 0; row < this.grid.RowCount; row++)
        {
            if (this.grid[row, this.firstColumn].IsContent)
            {
                nodes.Add(this.grid[row, this.firstColumn].Node);
            }
        }

        editor.Selection.i(nodes);
    }

    /// <summary>
    /// Like SelectColumn, but for the single selected row across every column up to MaxColumnCount.
    /// </summary>
    public void SelectRow(NormeRel editor)
    {
        if (!this.IsSingleRow)
        {
            return;
        }

        List<XmlNode> nodes = new List<XmlNode>();
        for (int column = 0; column < this.grid.MaxColumnCount; column++)
        {
            if (this.grid[this.firstRow, column].IsContent)
            {
                nodes.Add(this.grid[this.firstRow, column].Node);
            }
        }

        editor.Selection.i(nodes);
    }

    /// <summary>
    /// Passes a one-element list holding the node at the selected position.
    /// </summary>
    public void SelectCell(NormeRel editor)
    {
        if (!this.IsSingleCell)
        {
            return;
        }

        List<XmlNode> nodes = new List<XmlNode>
                                {
                                    this.grid[this.firstRow, this.firstColumn].Node
                                };

        editor.Selection.i(nodes);
    }

    /// <summary>
    /// Returns an empty list when there is no valid selection. Otherwise it lists content nodes row
    /// by row across the rectangle.
    /// </summary>
    public List<XmlNode> GetSelectedNodes()
    {
        List<XmlNode> nodes = new List<XmlNode>();
        if (!this.IsSelectionValid)
        {
            return nodes;
        }

        for (int row = this.firstRow; row <= this.lastRow; row++)
        {
            for (int column = this.firstColumn; column <= this.lastColumn; column++)
            {
                if (this.grid[row, column].IsContent)
                {
                    nodes.Add(this.grid[row, column].Node);
                }
            }
        }

        return nodes;
    }
}
