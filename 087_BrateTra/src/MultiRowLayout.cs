/*
 * MultiRowLayout turns header and data field descriptions into two layout tables. Each table is a
 * list of rows, and each row is a list of column slots that holds the field covering that slot or
 * null. Setting Headers or DataFields starts Update, which waits for the outermost EndUpdate.
 * Update rebuilds both tables, sets the row counts and the grid's fixed rows, and then either
 * rebinds the grid or inserts or moves columns and writes captions. The query methods map a grid
 * cell back to the layout: rows below HeaderRowCount use the header table, and other rows use the
 * data table. Scrollable rows that share a DataIndex form one record block, and MultiRowCursor
 * walks the cells of a block row by row before moving to the next column.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.BrateTra;
using C1.Win.BrateTra.MultiRow;

internal class MultiRowLayout : BindingSettings, IFlexGridMultiRow
{

    /// <summary>
    /// Name given to each inserted column; for example, the column inserted at index 3 is named
    /// "MultiRowColumn3".
    /// </summary>
    private const string _defaultMultiRowColumnNamePattern = "MultiRowColumn{0}";

    #region --- private fields ---

    /// <summary>
    /// False until Headers or DataFields is first set. Until then the collections are null and
    /// Update does nothing.
    /// </summary>
    private bool _initializedByDefault;

    //** deferred multi-row editing for headers and data fields
    private int _deferredUpdatesCounter;
    /// <summary>
    /// The grid binder whose rows, columns and binding state are read and changed here.
    /// </summary>
    private DataBinder _binder;
    /// <summary>
    /// Recomputed by UpdateDataFields from the current data fields.
    /// </summary>
    private bool _anyDataFieldMultiRow;
    //** Data Field multi-row properties
    private Dictionary<int, Column> _dataFieldColumn;
    /// <summary>
    /// Keyed by field name; DataFields skips empty names, and a repeated name makes Dictionary.Add
    /// throw.
    /// </summary>
    private Dictionary<string, IMultiRowFieldInfo> _dataFields;
    /// <summary>
    /// Slot [r][c] holds the data field covering layout row r and column c, or null. FillLayout
    /// fills it and UpdateDataFields pads every row to the same width.
    /// </summary>
    private IList<IList<IMultiRowFieldInfo>> _dataFieldsMultiRowLayout;
    //** Header multi-row properties
    private IMultiRowFieldInfo[] _headerFields;
    /// <summary>
    /// Same shape as the data table, but built from the header fields, and its row index is the
    /// grid row.
    /// </summary>
    private IList<IList<IMultiRowFieldInfo>> _headersMultiRowLayout;

    /// <summary>
    /// True while cellUpdate rebinds, so Update calls caused by the rebind return early.
    /// </summary>
    private bool _isApplying;
    private int _dataRowCount;
    private int _headerRowCount;

    #endregion

    #region --- ctor ---

    /// <summary>
    /// One data row per record is the starting point; the collections are created only when a
    /// layout is first assigned.
    /// </summary>
    public MultiRowLayout(DataBinder binder)
    {
        _binder = binder;
        ResetDataRowCount();
    }

    #endregion

    #region --- private methods ---

    /// <summary>
    /// Sets the flag that lets Update run, so it must come before any layout is stored.
    /// </summary>
    private void Initialize()
    {
        _dataFieldColumn = new Dictionary<int, Column>();
        _dataFields = new Dictionary<string, IMultiRowFieldInfo>();
        _dataFieldsMultiRowLayout = new List<IList<IMultiRowFieldInfo>>();
        _headersMultiRowLayout = new List<IList<IMultiRowFieldInfo>>();
        _initializedByDefault = true;
    }

    /// <summary>
    /// One grid row per record, the layout used when no data fields are defined.
    /// </summary>
    private void ResetDataRowCount()
    {
        DataRowCount = 1;
    }

    #region --- updating ---
    private void Update()
    {
        // Updates are skipped inside BeginUpdate/EndUpdate, before the first assignment and during
        // a rebind; EndUpdate runs Update again once the counter returns to zero.
        if (_deferredUpdatesCounter != 0
            || !_initializedByDefault
            || IsApplying)
            return;

        // Read before the tables are rebuilt, so a change between single-row and multi-row layout
        // forces a full rebind.
        var hadMultiRow = IsMultiRow;
        UpdateHeaders();
        UpdateDataFields();
        UpdateFixedRows();
        // cellUpdate returns false when it did not rebind; then the columns are inserted or moved
        // and the captions written here instead.
        if (!cellUpdate(hadMultiRow != IsMultiRow))
        {
            ApplyColumns();
        }            
    }

    /// <summary>
    /// With fullUpdate false it rebinds only a bound grid in multi-row mode; with true it always
    /// rebinds.
    /// </summary>
    bool cellUpdate(bool fullUpdate)
    {
        if (!fullUpdate)
        {
            if (!_binder.IsBound() || !IsMultiRow)
                return false;
        }

        var grid = _binder.Grid;
        // Keeps Update calls made during Rebind from starting another pass.
        IsApplying = true;
        _binder.Rebind(grid, true);
        IsApplying = false;

        var gr = grid.GroupDescriptions;
        // Grouping is applied again after the rebind, but only when group descriptions exist.
        if (gr != null && gr.Count > 0)
        {
            grid.ApplyGrouping();
        }
        return true;
    }

    #endregion

    #region update internal data structures for dataFields

    /// <summary>
    /// The flag is cleared first so it reflects only the current fields. With no fields the row
    /// count goes back to one and the layout table is not touched.
    /// </summary>
    private void UpdateDataFields()
    {
        _anyDataFieldMultiRow = false;
        if (_dataFields.Count == 0)
        {
            ResetDataRowCount();
            return;
        }

        _dataFieldsMultiRowLayout.Clear();

        int maxBestWidth = 0;

        // The widest field's LastCol + 1 is kept, so the rows are padded to that width.
        foreach (var kvPair in _dataFields)
        {
            var item = kvPair.Value;
            //** dataField is multirow, if its last col differs from its first col
            _anyDataFieldMultiRow |= item.FirstCol != item.LastCol;
            // Example: field A at row 0, columns 0..1 returns 2 and field B at row 1, columns 0..2
            // returns 3, so maxBestWidth becomes 3 and row 0 is padded to [A, A, null].
            maxBestWidth = System.Math.Max(maxBestWidth, FillLayout(_dataFieldsMultiRowLayout, kvPair.Value));
        }

        //** data fields count is based on _dataFieldsMultiRowLayout count
        DataRowCount = _dataFieldsMultiRowLayout.Count();
        foreach (var columns in _dataFieldsMultiRowLayout)
        {
            EnsureColumnCount(columns, maxBestWidth);
        }
    }
    #endregion

    #region update internal data structures for headers

    private void UpdateHeaders()
    {
        // Returns without clearing, so the header table keeps its old contents while updates are
        // deferred.
        if (_deferredUpdatesCounter != 0) return;

        _headersMultiRowLayout.Clear();
        // Zero header rows is the state kept when no headers are set.
        HeaderRowCount = 0;

        if (_headerFields == null || Enumerable.Count(_headerFields) == 0)
            return;

        int bestWidth = 0;
        foreach (var item in _headerFields)
        {
            bestWidth = System.Math.Max(bestWidth, FillLayout(_headersMultiRowLayout, item));
        }

        HeaderRowCount = Enumerable.Count(_headersMultiRowLayout);
        foreach (var columns in _headersMultiRowLayout)
        {
            EnsureColumnCount(columns, bestWidth);
        }
    }

    /// <summary>
    /// Adds item into multiRowLayout so that it respects its place in rows (row is from FirstRow to LastRow) and columns (column is from FirstCol to LastCol)        
    /// </summary>
    /// <returns>LastCol + 1 of the item</returns>
    private int FillLayout(IList<IList<IMultiRowFieldInfo>> multiRowLayout, IMultiRowFieldInfo item)
    {
        if(item == null)
        {
            return 0;
        }
        var i = item;
        // Example: on an empty table, an item with rows 1..2 and columns 2..3 adds rows 0, 1 and
        // 2; rows 1 and 2 become [null, null, item, item], row 0 stays empty, and 4 is returned.
        while (multiRowLayout.Count <= i.LastRow)
        {
            multiRowLayout.Add(new List<IMultiRowFieldInfo>());
        }
        var toColumn = i.LastCol + 1;
        for (int rowIndex = i.FirstRow; rowIndex <= i.LastRow; rowIndex++)
        {
            var rowColumns = multiRowLayout[rowIndex];
            //** rowColumns can contain empty (null value) items when FirstCol > 0
            //** create empty columns in range of [0, i.FirstCol - 1] 
            EnsureColumnCount(rowColumns, i.FirstCol);
            for (int columnIndex = i.FirstCol; columnIndex < toColumn; columnIndex++)
            {
                if (rowColumns.Count > columnIndex)
                {
                    // Overlapping fields overwrite earlier ones, so the field added last owns a
                    // shared slot.
                    rowColumns[columnIndex] = item;
                    continue;
                }
                rowColumns.Add(item);
            }
        }

        return toColumn;
    }

    /// <summary>
    /// Only grows the list, padding with nulls; longer rows are left as they are.
    /// </summary>
    private void EnsureColumnCount(IList<IMultiRowFieldInfo> columns, int toColumn)
    {
        while (columns.Count < toColumn)
        {
            columns.Add(null);
        }
    }
    #endregion

    /// <summary>
    /// Removes only columns the grid still holds, then forgets all of them so ApplyColumns can
    /// insert new ones.
    /// </summary>
    private void RemoveExtraColumns()
    {
        foreach (var item in _dataFieldColumn)
        {
            var column = item.Value;
            if (_binder.Cols.Contains(column))
            {
                _binder.Cols.Remove(column);
            }
        }
        _dataFieldColumn.Clear();
    }

    /// <summary>
    /// Walks up while rows keep the same DataIndex. Example: if rows 4, 5 and 6 have DataIndex 2
    /// and row 3 does not, rowIndex 6 gives 4.
    /// </summary>
    private int GetFirstRow(int rowIndex, int dataIndex)
    {
        var rows = _binder.Rows;
        var firstRow = rowIndex;
        for (int i = rowIndex - 1; i >= 0; i--)
        {
            if (rows[i].DataIndex != dataIndex) break;
            firstRow = i;
        }
        return firstRow;
    }

    /// <summary>
    /// rowShift is the layout row that rowIndex falls on. The item's span is mapped back to grid
    /// rows from there; for example, an item on rows 0..1 with rowShift 1 and rowIndex 11 gives
    /// grid rows 10..11.
    /// </summary>
    private CellRange GetCellRangeInLayout(IList<IList<IMultiRowFieldInfo>> multiRowLayout, int rowIndex, int columnIndex, int rowShift, bool headerLayout)
    {
        var multiRowFieldInfo = GetLayoutItem(multiRowLayout, rowShift, columnIndex);
        if (multiRowFieldInfo != null)
        {
            var firstRow = rowIndex + multiRowFieldInfo.FirstRow - rowShift;
            var lastRow = firstRow + multiRowFieldInfo.LastRow - multiRowFieldInfo.FirstRow;
            if (headerLayout)
            {
                if (multiRowLayout == _headersMultiRowLayout)
                {
                    // A header item ending on the last header row is merged with the data caption
                    // below it when the data table's first row holds an equal item in that column.
                    // For example, HeaderRowCount 2 and a one-row data item move lastRow from 1 to
                    // 2.
                    if (lastRow == HeaderRowCount - 1)
                    {
                        var dataItem = GetLayoutItem(_dataFieldsMultiRowLayout, 0, columnIndex);
                        if (dataItem != null && areEqual(multiRowFieldInfo, dataItem))
                        {
                            lastRow += dataItem.LastRow - dataItem.FirstRow + 1;
                        }
                    }
                }
                else if (rowShift == 0)
                {
                    // The reverse case: a data caption cell on the first data row takes its top
                    // row from the matching header item, so both merge into one range.
                    var headerItem = GetLayoutItem(_headersMultiRowLayout, HeaderRowCount - 1, columnIndex);
                    if (headerItem != null && areEqual(multiRowFieldInfo, headerItem))
                    {
                        firstRow = headerItem.FirstRow;
                    }
                }
            }
            return new CellRange(_binder, firstRow, multiRowFieldInfo.FirstCol, lastRow, multiRowFieldInfo.LastCol);
        }

        // Slots without an item merge across all fixed rows in that column; in scrollable rows
        // they stay single cells.
        if(rowIndex < _binder.Rows.Fixed)
        {
            return new CellRange(_binder, 0, columnIndex, _binder.Rows.Fixed - 1, columnIndex);
        }

        return new CellRange(_binder, rowIndex, columnIndex, rowIndex, columnIndex);
    }

    #region --- comparer ---
    /// <summary>
    /// Rows are not compared, so a header item and a data item on different rows can match if their
    /// name, caption and columns agree.
    /// </summary>
    private bool areEqual(IMultiRowFieldInfo fieldA, IMultiRowFieldInfo fieldB)
    {
        return fieldA.Name == fieldB.Name 
            && fieldA.Caption == fieldB.Caption
            && fieldA.LastCol == fieldB.LastCol 
            && fieldA.FirstCol == fieldB.FirstCol;

    }
    #endregion

    /// <summary>
    /// Returns null for a row or column outside the table and for an empty slot.
    /// </summary>
    private IMultiRowFieldInfo GetLayoutItem(IList<IList<IMultiRowFieldInfo>> multiRowLayout, int rowIndex, int colIndex)
    {            
        if (rowIndex >= 0 && multiRowLayout.Count > rowIndex)
        {
            var rowCols = multiRowLayout[rowIndex];
            if (rowCols.Count > colIndex)
            {
                var item = rowCols[colIndex];
                if (item != null)
                {
                    return item;
                }
            }
        }
        return null;
    }

    private void UpdateFixedRows()
    {
        // A bound grid gets its rows from the data, so rows are added or removed only when
        // unbound. Example: Fixed 1 with one header row and two data rows needs 3, so 2 rows are
        // inserted at index 1.
        if (!_binder.IsBound())
        {
            int fixedRows = _binder.Rows.Fixed;
            int requiredRows = DataRowCount + HeaderRowCount;
            int difference = requiredRows - fixedRows;
            if (difference > 0)
            {
                _binder.Rows.InsertRange(fixedRows, difference);
            }
            else if (difference < 0)
            {
                _binder.Rows.RemoveRange(requiredRows, -1 * difference);
            }
        }
        // The fixed block always holds the header rows followed by the data caption rows.
        _binder.Rows.Fixed = DataRowCount + HeaderRowCount;
    }

    private int GetLayoutRowIndex(int rowIndex)
    {
        var rows = _binder.Rows;
        if (rowIndex >= rows.Fixed)
        {
            // For a scrollable row this is its offset inside its record block; for a fixed row it
            // is the offset below the header rows, which is negative for header rows.
            return rowIndex - GetFirstRow(rowIndex, rows[rowIndex].DataIndex);
        }
        return rowIndex - HeaderRowCount;
    }

    #endregion

    //writes the captions of data fields and headers into the fixed rows
    public void ApplyCaptions()
    {
        // Captions are not written while updates are deferred; the later Update writes them.
        if (_deferredUpdatesCounter != 0) return;

        if (_dataFields.Count > 0)
        {
            foreach (var kvPair in _dataFields)
            {
                var fd = kvPair.Value;
                // Data field rows are counted from the end of the header rows, so a field on
                // layout row 0 is written to grid row HeaderRowCount.
                for (int lastRow = fd.LastRow + HeaderRowCount, rowIndex = fd.FirstRow + HeaderRowCount; rowIndex <= lastRow; rowIndex++)
                {
                    // The loops stop at the grid's edge instead of throwing when the grid has
                    // fewer rows or columns than the layout.
                    if (rowIndex >= _binder.Rows.Count) break;
                    Row row = _binder.Rows[rowIndex];
                    for (int i = fd.FirstCol; i <= fd.LastCol; i++)
                    {
                        if (i >= _binder.Cols.Count) break;
                        row[i] = fd.Caption;
                    }
                }
            }
        }
        if (_headerFields != null)
        {
            foreach (var header in _headerFields)
            {
                for (int rowIndex = header.FirstRow; rowIndex <= header.LastRow; rowIndex++)
                {
                    if (rowIndex >= _binder.Rows.Count) break;
                    Row row = _binder.Rows[rowIndex];
                    for (int i = header.FirstCol; i <= header.LastCol; i++)
                    {
                        if (i >= _binder.Cols.Count) break;
                        row[i] = header.Caption;
                    }
                }
            }
        }
    }

    #region --- properties ---

    public bool IsApplying
    {
        get { return _isApplying; }
        private set { _isApplying = value; }
    }

    /// <summary>
    /// Indicates, if the grid displays multirow headers or data rows.
    /// </summary>
    public bool HasMultiRows
    {
        get
        {
            // True if there are headers or more than one data row; IsMultiRow looks at data fields
            // only.
            return DataRowCount > 1 || HeaderRowCount > 0;
        }
    }

    public bool IsMultiRow
    {
        get
        {
            // A single data row still counts as multi-row when any field spans more than one
            // column.
            return DataRowCount > 1 || _anyDataFieldMultiRow;
        }
    }

    public int DataRowCount
    {
        get { return _dataRowCount; }
        private set { _dataRowCount = value; }
    }

    public int HeaderRowCount
    {
        get { return _headerRowCount; }
        private set { _headerRowCount = value; }
    }

    #endregion

    #region --- public ---

    public bool IsMultiRowCell(int rowIndex, int columnIndex)
    {
        if (!HasMultiRows) return false;
        // When multi-row layout is on, every fixed row, including the top-left cell, counts as
        // part of the layout.
        if (columnIndex == 0 && rowIndex < _binder.Rows.Fixed) return true;//TL cell
        if (rowIndex < _binder.Rows.Fixed) return true;
        // In scrollable rows only the inserted columns belong to the layout.
        return _dataFieldColumn.ContainsKey(columnIndex);
    }

    public bool HasFieldAt(int rowIndex, int columnIndex)
    {
        if (!HasMultiRows || columnIndex < _binder.Cols.Fixed || rowIndex >= HeaderRowCount + DataRowCount) return false;
        // Header rows, and caption rows when there is a single data row, are checked against
        // header layout row 0 only.
        if (rowIndex < HeaderRowCount || (DataRowCount <= 1 && _headersMultiRowLayout.Count > 0))
        {
            var items = _headersMultiRowLayout[0];
            return items.Count > columnIndex && items[columnIndex] != null;
        }
        return _dataFieldColumn.ContainsKey(columnIndex);
    }

    public void ApplyColumns()
    {
        if (HasMultiRows)
        {   //** for each column in _dataFields we need to create extra column
            if (IsMultiRow)
            {
                // Earlier inserted columns are removed first. Then one new column is inserted at
                // each index any data field covers; the bound columns there move right.
                RemoveExtraColumns();
                foreach (var item in _dataFields)
                {
                    var field = item.Value;
                    for (int i = field.FirstCol; i <= field.LastCol; i++)
                    {
                        if (!_dataFieldColumn.ContainsKey(i))
                        {
                            var col = _binder.Cols.Insert(i);
                            col.Name = string.Format(_defaultMultiRowColumnNamePattern, i);
                            _dataFieldColumn.Add(i, col);
                        }
                    }
                }
            }
            else
            {
                //** FirstCol = LastCol => no extra columns needed, only move the columns
                foreach (var item in _dataFields)
                {
                    // With single-column fields the bound column named by the field key is moved
                    // to the field's FirstCol; no columns are added.
                    var column = _binder.Cols[item.Key];
                    if (column != null)
                    {
                        int index = item.Value.FirstCol;
                        if (index < _binder.Cols.Count && column.Index != index)
                        {
                            column.Move(index);
                        }
                    }
                }
            }

            // Captions are written after the columns change, so they land on the final column
            // indexes.
            ApplyCaptions();
        }
    }

    public string GetFieldNameByPos(int rowIndex, int columnIndex)
    {
        var cols = _binder.Cols;
        if (columnIndex < _binder.Cols.Fixed) return null;
        if (HasMultiRows)
        {
            MultiRowFieldInfo item;
            if (rowIndex < HeaderRowCount)
            {
                // In multi-row mode header cells have no field name. Otherwise a header cell
                // resolves through its merged range, and only a range reaching into the data
                // caption rows gives a name.
                if (IsMultiRow) return null;
                CellRange range = GetCellRangeAt(rowIndex, columnIndex);
                if (range.r2 < HeaderRowCount) return null;
                rowIndex = range.r2;
            }
            if (IsMultiRow)
            {
                // Items that are not MultiRowFieldInfo give null here, and the column's own name
                // is used instead.
                item = GetLayoutItem(_dataFieldsMultiRowLayout, GetLayoutRowIndex(rowIndex), columnIndex) as MultiRowFieldInfo;
                if (item != null) return item.Name;
            }
        }

        return cols[columnIndex].Name;
    }

    public int GetColumnIndex(int rowIndex, int columnIndex)
    {
        // Without multi-row layout the grid column already is the field column.
        if (!IsMultiRow) return columnIndex;

        var fieldName = GetFieldNameByPos(rowIndex, columnIndex);

        if (fieldName != null)
        {
            // Goes from the layout position to the bound column whose name matches the field.
            columnIndex = _binder.Cols[fieldName].Index;
        }

        return columnIndex;
    }

    //gets caption for specific Col.Name
    public string GetFieldCaption(string name)
    {
        Column col = _binder.Cols[name];
        if (col == null) return null;
        // Reads the first data caption row, and only when that row is still inside the fixed
        // block.
        if (HeaderRowCount > 0 && HeaderRowCount < _binder.Rows.Fixed)
        {
            var caption = _binder.GetData(HeaderRowCount, col.Index) as string;
            if (caption != null) return caption;
        }
        return col.Caption;
    }

    public CellRange GetCellRangeAt(int rowIndex, int columnIndex)
    {
        if (HasMultiRows)
        {
            // A rowShift left at -1 means no layout position was found, and the cell is returned
            // as a single cell.
            var rowShift = -1;
            int rowIndexInLayout = rowIndex;
            int rowCount;
            bool isHeaderRow = false;
            IList<IList<IMultiRowFieldInfo>> multiRowLayout;
            if (rowIndex < HeaderRowCount)
            {
                multiRowLayout = _headersMultiRowLayout;
                rowShift = rowIndex;
                rowIndexInLayout = 0;
                rowCount = HeaderRowCount;
                // With one data row the data captions merge with the headers, so the range covers
                // one extra row.
                if (DataRowCount <= 1)
                {
                    isHeaderRow = true;
                    rowCount++;
                }
            }
            else
            {
                multiRowLayout = _dataFieldsMultiRowLayout;
                rowCount = DataRowCount;
                if (rowIndex < _binder.Rows.Fixed)
                {
                    // A data caption row: the shift is measured from the end of the headers and
                    // the base row is HeaderRowCount.
                    rowShift = rowIndex - HeaderRowCount;
                    rowIndexInLayout = rowIndex - rowShift;
                    isHeaderRow = DataRowCount <= 1;
                }
                else
                {
                    var dataIndex = _binder.Rows[rowIndex].DataIndex;
                    // Rows with a negative DataIndex stay single cells.
                    if (dataIndex >= 0)
                    {
                        rowIndexInLayout = GetFirstRow(rowIndex, dataIndex);
                        rowShift = rowIndex - rowIndexInLayout;
                    }
                }
            }
            if (rowShift >= 0)
            {
                // Column 0 and columns beyond the layout width merge down the whole block.
                // Example: HeaderRowCount 1, DataRowCount 2 and row 2 give rowShift 1 and base 1,
                // so column 0 spans rows 1..2.
                if (columnIndex == 0 || (multiRowLayout.Count > 0 && columnIndex >= multiRowLayout[0].Count))
                {
                    return new CellRange(_binder, isHeaderRow ? 0 : rowIndexInLayout, columnIndex, rowIndexInLayout + rowCount - 1, columnIndex);
                }
                return GetCellRangeInLayout(multiRowLayout, rowIndex, columnIndex, rowShift, isHeaderRow);
            }
        }
        return new CellRange(_binder, rowIndex, columnIndex, rowIndex, columnIndex);
    }

    /// <summary>
    /// Returns the offset of rowIndex from the first row of its block.
    /// </summary>
    /// <param name="rowIndex"></param>
    /// <param name="dataIndex"></param>
    /// <returns>number of rows of the block above rowIndex.</returns>
    public int GetRowSpanOffset(int rowIndex, int dataIndex)
    {
        // Outside multi-row mode the data index is returned unchanged. Otherwise, example: if rows
        // 7 and 8 share DataIndex 3 and row 6 does not, row 8 gives 1.
        if (!IsMultiRow) return dataIndex;

        var firstRow = rowIndex;
        for (int i = rowIndex; i >= 0; i--)
        {
            if (_binder.Rows[i].DataIndex != dataIndex) break;
            firstRow = i;
        }

        return rowIndex - firstRow;
    }

    public void BeginUpdate()
    {
        // Calls nest; only the EndUpdate that brings the counter back to zero runs Update.
        _deferredUpdatesCounter++;
    }

    public void EndUpdate()
    {
        // Example: two BeginUpdate calls, then EndUpdate leaves 1 and does nothing, and the second
        // EndUpdate reaches 0 and updates.
        if (--_deferredUpdatesCounter == 0)
        {
            Update();
            return;
        }
        if (_deferredUpdatesCounter < 0)
        {
            // Extra EndUpdate calls reset the counter to zero without running Update.
            _deferredUpdatesCounter = 0;
        }
    }

    #region --- HeaderMultiRow ---

    public IEnumerable<IMultiRowFieldInfo> Headers
    {
        get
        {
            return this._headerFields;
        }
        set
        {
            // Compares references, so assigning the same sequence again does nothing; a new
            // sequence is copied into an array.
            if (this._headerFields != value)
            {
                if (!_initializedByDefault) Initialize();

                this._headerFields = value.ToArray();
                Update();
            }
        }
    }
    #endregion

    #region --- DataFieldsMultiRow ---

    public IEnumerable<IMultiRowFieldInfo> DataFields
    {
        get
        {
            // An empty layout reads back as null, not as an empty sequence.
            return (_dataFields == null || _dataFields.Count == 0) ? null : _dataFields.Values.ToArray();
        }
        set
        {
            if (!_initializedByDefault) Initialize();

            _dataFields.Clear();

            if (value != null && Enumerable.Count(value) != 0)
            {
                foreach (var field in value)
                {
                    if (string.IsNullOrEmpty(field.Name)) continue;
                    this._dataFields.Add(field.Name, field);
                }
            }

            // Columns inserted for the old fields are removed and the row count reset before
            // Update builds the new layout.
            RemoveExtraColumns();
            ResetDataRowCount();
            Update();
        }
    }

    #endregion

    #endregion

    #region internal stuff

    /// <summary>
    /// Steps through the cells of one record block; in multi-row mode on a bound grid it goes down
    /// the block's rows before moving to the next column.
    /// </summary>
    internal class MultiRowCursor
    {
        private MultiRowLayout _owner;
        private int _row;
        private bool _skipMergedCellRows;
        private int _index;

        public MultiRowCursor(MultiRowLayout owner, int row, int col)
        {
            this._owner = owner;

            // Row tracking is used only for a bound grid with multi-row layout; otherwise MoveNext
            // just advances the column.
            this._skipMergedCellRows = _owner._binder.IsBound() && _owner.HasMultiRows;
            if (this._skipMergedCellRows)
            {
                if (col < 0)
                {
                    // A negative column starts at column 0 with row -1, so the first MoveNext
                    // lands on row 0.
                    this._row = -1;
                    col = 0;
                }
                else
                {
                    // The row's data index identifies the record block for GetRowSpanOffset.
                    this._row = _owner.GetRowSpanOffset(row, _owner._binder.Rows[row].DataIndex);
                }
            }
            this.Index = col;
        }

        public int Index { get { return _index; } private set { _index = value; } }

        /// <summary>
        /// Example: DataRowCount 2, starting at row 0 of column 1: the first call moves to row 1,
        /// and the second reaches 2, so it moves to column 2 and row 0.
        /// </summary>
        public void MoveNext()
        {
            if (this._skipMergedCellRows)
            {
                this._row += 1;
                if (this._row >= this._owner.DataRowCount)
                {
                    ++this.Index;
                    this._row = 0;
                    return;
                }
            }
            else
            {
                ++this.Index;
            }
        }
    }
    #endregion
}
