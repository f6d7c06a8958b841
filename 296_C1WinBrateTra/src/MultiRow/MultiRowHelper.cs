/*
 * Lays out grid fields across several rows and columns per data record, with optional header rows
 * above them, on top of a grid model. Field and header placements become matrices in which each
 * cell refers to the field covering it. From these the helper derives the record height and the
 * header row count, sizes the fixed rows, inserts placeholder columns, writes captions, and
 * answers cell-range, field-name and data-index queries. Setting Headers or DataFields rebuilds
 * all of this through Update, which is held back while BeginUpdate calls outnumber EndUpdate calls
 * and while a data refresh runs. DataIndexIncrementer uses the record height to map consecutive
 * grid rows to data items.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.BrateTra.MultiRow
{
    internal class MultiRowHelper: IMultiRowHelper, IFlexGridMultiRow
    {
        /// <summary>
        /// Format for names of inserted placeholder columns; the column inserted at index 3 is
        /// named "MultiRowColumn3".
        /// </summary>
        private const string c_multiRowDefaultName = "MultiRowColumn{0}";
        /// <summary>
        /// Set by PostInit on the first assignment of Headers or DataFields; Update does nothing
        /// until then.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Nesting depth of BeginUpdate/EndUpdate; while it is non-zero, rebuilds are deferred.
        /// </summary>
        private int _update;
        private GridModel _model;
        /// <summary>
        /// Set once any data field spans more than one column, so that multi-row mode also covers
        /// single-row records that span columns.
        /// </summary>
        private bool _isMultiCol;
        /// <summary>
        /// Placeholder columns inserted by UpdateMultiRowColumns, keyed by their column index, so
        /// that ClearMultiRowCols can remove exactly those columns.
        /// </summary>
        private Dictionary<int, Column> _multiRowColumns;
        /// <summary>
        /// Data field placements keyed by field name, which is also the name of the bound column.
        /// </summary>
        private Dictionary<string, IMultiRowFieldInfo> _fieldsPos;
        /// <summary>
        /// One list per record row; entry [r][c] is the field covering that cell, or null where no
        /// field does.
        /// </summary>
        private IList<IList<IMultiRowFieldInfo>> _fieldMatrix;
        private IMultiRowFieldInfo[] _headersPos;
        private IList<IList<IMultiRowFieldInfo>> _headerMatrix;
        
        /// <summary>
        /// True only while RefreshData is reloading the model, so that re-entrant Update calls made
        /// during the reload return early.
        /// </summary>
        public bool RefreshingData { get; private set; }

        /// <summary>
        /// True when records span several rows or header rows exist; most queries fall back to
        /// plain one-cell behaviour when this is false.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return RecordRowSpan > 1 || HeaderRowCount > 0;
            }
        }
        public bool MultiRowEnabled
        {
            get
            {
                return RecordRowSpan > 1 || _isMultiCol;
            }
        }
        /// <summary>
        /// Number of grid rows one data record occupies; 1 when no data fields are set.
        /// </summary>
        public int RecordRowSpan { get; private set; }
        public int HeaderRowCount { get; private set; }

        public MultiRowHelper(GridModel model)
        {
            _model = model;
            ResetFields();
        }

        /// <summary>
        /// Creates the collections lazily; Headers and DataFields call it before they first touch
        /// them.
        /// </summary>
        private void PostInit()
        {
            _multiRowColumns = new Dictionary<int, Column>();
            _fieldsPos = new Dictionary<string, IMultiRowFieldInfo>();
            _fieldMatrix = new List<IList<IMultiRowFieldInfo>>();
            _headerMatrix = new List<IList<IMultiRowFieldInfo>>();

            _initialized = true;
        }

        private void ResetFields()
        {
            RecordRowSpan = 1;
        }
        
        /// <summary>
        /// Rebuilds in dependency order: both matrices first, because UpdateFixedRows and the
        /// column logic read RecordRowSpan and HeaderRowCount. A change in MultiRowEnabled forces a
        /// data reload; when a reload happens, the columns are not rebuilt here.
        /// </summary>
        private void Update()
        {
            if (_update != 0 || !_initialized || RefreshingData)
            {
                return;
            }

            // Captured before the rebuild so that switching multi-row mode on or off can be
            // detected afterwards.
            bool wasEnabled = MultiRowEnabled;
            UpdateHeaderMatrix();
            UpdateFieldMatrix();
            UpdateFixedRows();
            if (!RefreshData(wasEnabled != MultiRowEnabled))
            {
                UpdateMultiRowColumns();
            }
        }

        /// <summary>
        /// Returns true only when the model was reloaded. Without force, the reload happens only
        /// for a data-bound model in multi-row mode. Grouping is reapplied afterwards because the
        /// reload rebuilds the rows.
        /// </summary>
        private bool RefreshData(bool force)
        {
            if (!force)
            {
                if (!_model.IsDataBound() || !MultiRowEnabled)
                {
                    return false;
                }
            }

            BrateTraBase grid = _model.View;
            RefreshingData = true;
            _model.RefreshData(grid, true);
            RefreshingData = false;
            IList<GroupDescription> gd = grid.GroupDescriptions;
            if (gd != null && gd.Count > 0)
            {
                grid.UpdateGroups();
            }
            return true;
        }

        private void UpdateFieldMatrix()
        {
            // With no data fields, the record height goes back to 1 and the previous matrix
            // contents are kept.
            if (_fieldsPos.Count == 0)
            {
                ResetFields();
                return;
            }

            _fieldMatrix.Clear();
            int len = 0;
            foreach (var item in _fieldsPos)
            {
                IMultiRowFieldInfo field = item.Value;
                _isMultiCol |= field.FirstCol != field.LastCol;
                // Tracks the widest end column; for example, fields ending at columns 1 and 4 give
                // len 5.
                len = System.Math.Max(len, AddField(_fieldMatrix, item.Value));
            }
            // Rows in the matrix equal the largest LastRow plus one; fields on rows 0 and 1 give
            // RecordRowSpan 2.
            RecordRowSpan = _fieldMatrix.Count();
            foreach (var row in _fieldMatrix)
            {
                // Pads every row to the width of the widest field.
                FillWithNull(row, len);
            }
        }

        private void UpdateHeaderMatrix()
        {
            if (_update != 0)
            {
                return;
            }

            _headerMatrix.Clear();
            HeaderRowCount = 0;
            if (_headersPos == null || _headersPos.Count() == 0)
            {
                return;
            }
            int len = 0;
            foreach (var item in _headersPos)
            {
                // Here len is assigned rather than maximised, so the rows are padded to the end
                // column of the last header in the array.
                len = AddField(_headerMatrix, item);
            }
            HeaderRowCount = _headerMatrix.Count();
            foreach (var row in _headerMatrix)
            {
                FillWithNull(row, len);
            }
        }

        /// <summary>
        /// Writes the field into every cell of its rectangle, growing the matrix to LastRow + 1
        /// rows and padding each row with nulls up to FirstCol; later fields overwrite earlier ones
        /// in shared cells. For FirstCol 2 and LastCol 3 on an empty row, the row becomes [null,
        /// null, F, F] and 4 is returned. A null field adds nothing and returns 0.
        /// </summary>
        private int AddField(IList<IList<IMultiRowFieldInfo>> matrix, IMultiRowFieldInfo field)
        {
            if (field == null)
            {
                return 0;
            }
            var f = field;
            while (matrix.Count - 1 < f.LastRow)
            {
                matrix.Add(new List<IMultiRowFieldInfo>());
            }

            int endPos = f.LastCol + 1;
            for (int i = f.FirstRow; i <= f.LastRow; i++)
            {
                var row = matrix[i];
                FillWithNull(row, f.FirstCol);
                for (int j = f.FirstCol; j < endPos; j++)
                {
                    if (row.Count > j)
                    {
                        row[j] = field;
                    }
                    else
                    {
                        row.Add(field);
                    }
                }
            }

            return endPos;
        }

        private void FillWithNull(IList<IMultiRowFieldInfo> list, int length)
        {
            while (list.Count < length)
            {
                list.Add(null);
            }
        }

        /// <summary>
        /// Removes only the placeholder columns this helper inserted, skipping any that are already
        /// gone from the model.
        /// </summary>
        private void ClearMultiRowCols()
        {
            foreach (var item in _multiRowColumns)
            {
                Column col = item.Value;
                if (_model._cols.Contains(col))
                {
                    _model._cols.Remove(col);
                }
            }
            _multiRowColumns.Clear();
        }

        /// <summary>
        /// Walks upward while rows keep the same data index; if rows 5 to 7 all hold item 2, row 7
        /// gives 5.
        /// </summary>
        private int GetFirstRowInRecord(int row, int dataIndex)
        {
            RowCollection rows = _model._rows;
            int result = row;
            for (int i = row - 1; i >= 0; i--)
            {
                if (rows[i]._dataIndex != dataIndex)
                {
                    break;
                }
                result = i;
            }
            return result;
        }

        /// <summary>
        /// The row argument is a grid row and rowIndex is its row inside the matrix, so row -
        /// rowIndex is the top of the block and r1 is that top plus the field's FirstRow. For
        /// example, row 5 with rowIndex 1 and a field on rows 1 to 2 gives rows 5 to 6. With
        /// allowMerge, a header in the last header row that matches the first-row field of the same
        /// columns is stretched down over it, and the first-row field is pulled up to the header's
        /// top row.
        /// </summary>
        private CellRange GetFieldCellRange(IList<IList<IMultiRowFieldInfo>> matrix, int row, int col, int rowIndex, bool allowMerge)
        {
            var fieldInfo = GetFieldInfo(matrix, rowIndex, col);
            if (fieldInfo != null)
            {
                int r1 = row + fieldInfo.FirstRow - rowIndex;
                int r2 = r1 + fieldInfo.LastRow - fieldInfo.FirstRow;
                if (allowMerge)
                {
                    if (matrix == _headerMatrix)
                    {
                        if (r2 == HeaderRowCount - 1)
                        {
                            var temp = GetFieldInfo(_fieldMatrix, 0, col);
                            if (temp != null && IsTheSame(fieldInfo, temp))
                            {
                                r2 += temp.LastRow - temp.FirstRow + 1;
                            }
                        }
                    }
                    else
                    {
                        if (rowIndex == 0)
                        {
                            var temp = GetFieldInfo(_headerMatrix, HeaderRowCount - 1, col);
                            if (temp != null && IsTheSame(fieldInfo, temp))
                            {
                                r1 = temp.FirstRow;
                            }
                        }
                    }
                }
                return new CellRange(_model, r1, fieldInfo.FirstCol, r2, fieldInfo.LastCol);
            }

            // An empty cell in the fixed area spans all fixed rows of its column.
            if (row < _model._rows.Fixed)
            {
                return new CellRange(_model, 0, col, _model._rows.Fixed - 1, col);
            }

            return new CellRange(_model, row, col, row, col);
        }

        /// <summary>
        /// Rows are not compared, so a header and a data field with the same name, caption and
        /// columns count as the same field for merging.
        /// </summary>
        private bool IsTheSame(IMultiRowFieldInfo field1, IMultiRowFieldInfo field2)
        {
            return field1.Name == field2.Name &&
                field1.Caption == field2.Caption &&
                field1.LastCol == field2.LastCol &&
                field1.FirstCol == field2.FirstCol;
        }

        /// <summary>
        /// Returns null for an out-of-range row or column, or for an empty cell, so callers can
        /// probe past the matrix edges.
        /// </summary>
        private IMultiRowFieldInfo GetFieldInfo(IList<IList<IMultiRowFieldInfo>> matrix, int rowIndex, int col)
        {
            if (rowIndex >= 0 && matrix.Count > rowIndex)
            {
                var row = matrix[rowIndex];
                if (row.Count > col)
                {
                    var fieldInfo = row[col];
                    if (fieldInfo != null)
                    {
                        return fieldInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fills the fixed caption rows: data field captions go below the header rows, offset by
        /// HeaderRowCount, and header captions go at their own rows. Cells beyond the model's row
        /// or column count are skipped.
        /// </summary>
        private void UpdateColumnCaption()
        {
            if (_update != 0)
            {
                return;
            }

            int start, end;
            if (_fieldsPos.Count > 0)
            {
                foreach (var item in _fieldsPos)
                {
                    IMultiRowFieldInfo field = item.Value;
                    end = field.LastRow + HeaderRowCount;
                    start = field.FirstRow + HeaderRowCount;
                    for (int i = start; i <= end; i++)
                    {
                        if (i >= _model._rows.Count)
                        {
                            break;
                        }
                        Row row = _model._rows[i];
                        for (int j = field.FirstCol; j <= field.LastCol; j++)
                        {
                            if (j >= _model._cols.Count)
                            {
                                break;
                            }
                            row[j] = field.Caption;
                        }
                    }
                }
            }

            if (_headersPos == null)
            {
                return;
            }

            foreach (var field in _headersPos)
            {
                end = field.LastRow;
                start = field.FirstRow;
                for (int i = start; i <= end; i++)
                {
                    if (i >= _model._rows.Count)
                    {
                        break;
                    }
                    Row row = _model._rows[i];
                    for (int j = field.FirstCol; j <= field.LastCol; j++)
                    {
                        if (j >= _model._cols.Count)
                        {
                            break;
                        }
                        row[j] = field.Caption;
                    }
                }
            }
        }

        /// <summary>
        /// Fixed rows are the header rows followed by one record-shaped block of caption rows. For
        /// an unbound model, rows are inserted or removed to match; with Fixed 1, HeaderRowCount 1
        /// and RecordRowSpan 2, two rows are inserted at index 1. A bound model only has Fixed
        /// reset.
        /// </summary>
        private void UpdateFixedRows()
        {
            if (!_model.IsDataBound())
            {
                int start = _model._rows.Fixed;
                int end = RecordRowSpan + HeaderRowCount;
                int count = end - start;
                if (count > 0)
                {
                    _model._rows.InsertRange(start, count);
                }
                else if (count < 0)
                {
                    _model._rows.RemoveRange(end, -1 * count);
                }
            }
            _model._rows.Fixed = RecordRowSpan + HeaderRowCount;
        }

        /// <summary>
        /// For a data row, returns its offset inside its record. For a fixed row, returns its
        /// offset inside the caption block, which is negative for header rows.
        /// </summary>
        private int GetRowIndex(int row)
        {
            RowCollection rows = _model._rows;
            if (row >= rows.Fixed)
            {
                return row - GetFirstRowInRecord(row, rows[row]._dataIndex);
            }
            return row - HeaderRowCount;
        }

        /// <summary>
        /// Any fixed cell may merge when the layout is active; a scrollable cell may merge only in
        /// a placeholder column.
        /// </summary>
        public bool IsMergingAllowed(int row, int col)
        {
            if (!Enabled)
            {
                return false;
            }

            if (col == 0 && row < _model._rows.Fixed)
            {
                return true;
            }

            if (row < _model._rows.Fixed)
            {
                return true;
            }

            return _multiRowColumns.ContainsKey(col);
        }

        public bool IsInRange(int row, int col)
        {
            // test if cell belongs the multi row area.
            if (!Enabled || col < _model._cols.Fixed || row >= HeaderRowCount + RecordRowSpan)
            {
                return false;
            }

            // Header rows, or a headers-only layout, decide membership from the first header row
            // having a field in that column.
            if (row < HeaderRowCount || (RecordRowSpan <= 1 && _headerMatrix.Count > 0))
            {
                var hRow = _headerMatrix[0];
                return hRow.Count > col && hRow[col] != null;
            }

            return _multiRowColumns.ContainsKey(col);
        }

        public void UpdateMultiRowColumns()
        {
            if (!Enabled)
            {
                return;
            }

            // In multi-row mode, the placeholder columns are rebuilt: one column is inserted at
            // each index covered by any field, once per index. Otherwise each bound column named
            // after a field is moved to the field's FirstCol.
            if (MultiRowEnabled)
            {
                ClearMultiRowCols();
                foreach (var item in _fieldsPos)
                {
                    IMultiRowFieldInfo fieldPos = item.Value;
                    for (int i = fieldPos.FirstCol; i <= fieldPos.LastCol; i++)
                    {
                        if (!_multiRowColumns.ContainsKey(i))
                        {
                            Column col = _model._cols.Insert(i);
                            col.Name = string.Format(c_multiRowDefaultName, i);
                            _multiRowColumns.Add(i, col);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in _fieldsPos)
                {
                    Column col = _model._cols[item.Key];
                    if (col != null)
                    {
                        int pos = item.Value.FirstCol;
                        if (pos < _model._cols.Count && col.Index != pos)
                        {
                            col.Move(pos);
                        }
                    }
                }
            }

            UpdateColumnCaption();
        }

        /// <summary>
        /// Returns null for fixed columns. A header cell in multi-row mode, or one whose range
        /// stays within the header rows, also gives null. Otherwise the header cell is resolved
        /// through the bottom row of its range. In multi-row mode, the field is read from the
        /// matrix at the row's offset within its record, and only MultiRowFieldInfo instances are
        /// matched there. Every other case returns the name of the column itself.
        /// </summary>
        public string GetFieldNameByPos(int row, int col)
        {
            ColumnCollection cols = _model._cols;
            if (col < _model._cols.Fixed)
            {
                return null;
            }

            if (Enabled)
            {
                if (row < HeaderRowCount)
                {
                    if (MultiRowEnabled)
                    {
                        return null;
                    }
                    var range = GetFieldCellRange(row, col);
                    if (range.r2 < HeaderRowCount)
                    {
                        return null;
                    }

                    row = range.r2;
                }

                if (MultiRowEnabled && GetFieldInfo(_fieldMatrix, GetRowIndex(row), col) is MultiRowFieldInfo fieldInfo)
                {
                    return fieldInfo.Name;
                }
            }

            return cols[col].Name; 
        }

        /// <summary>
        /// Maps a visual cell to the index of the bound column that carries the field shown there.
        /// </summary>
        public int GetDataColumnIndex(int row, int col)
        {
            if (!MultiRowEnabled)
            {
                return col;
            }

            string name = GetFieldNameByPos(row, col);
            if (name != null)
            {
                col = _model._cols[name].Index;
            }

            return col;
        }

        /// <summary>
        /// Prefers the caption written into the first caption row below the headers by
        /// UpdateColumnCaption, and falls back to the column's Caption.
        /// </summary>
        public string GetFieldCaption(string name)
        {
            Column col = _model._cols[name];
            if (col == null)
            {
                return null;
            }

            if (HeaderRowCount > 0 && HeaderRowCount < _model._rows.Fixed)
            {
                string result = _model.GetData(HeaderRowCount, col.Index) as string;
                if (result != null)
                {
                    return result;
                }
            }

            return col.Caption;
        }

        /// <summary>
        /// Selects the matrix and the cell's row within it: header rows use rows from 0; caption
        /// rows use the offset below the headers; data rows use the offset from the record's first
        /// row. Data rows with a negative data index end up as single cells. Without multi-row
        /// records, header ranges may merge into the single caption row, so count grows by one.
        /// Column 0 and columns past the matrix width span the whole block; for a record starting
        /// at row 10 with RecordRowSpan 3, that is rows 10 to 12.
        /// </summary>
        public CellRange GetFieldCellRange(int row, int col)
        {
            if (Enabled)
            {
                int rowIndex = -1, row1 = row;
                int count;
                bool allowMerge = false;
                IList<IList<IMultiRowFieldInfo>> matrix;
                if (row < HeaderRowCount)
                {
                    matrix = _headerMatrix;
                    rowIndex = row;
                    row1 = 0;
                    count = HeaderRowCount;
                    if (RecordRowSpan <= 1)
                    {
                        allowMerge = true;
                        count++;
                    }
                }
                else
                {
                    matrix = _fieldMatrix;
                    count = RecordRowSpan;
                    if (row < _model._rows.Fixed)
                    {
                        rowIndex = row - HeaderRowCount;
                        row1 = row - rowIndex;
                        allowMerge = RecordRowSpan <= 1;
                    }
                    else
                    {
                        int dataIndex = _model._rows[row]._dataIndex;
                        if (dataIndex >= 0)
                        {
                            row1 = GetFirstRowInRecord(row, dataIndex);
                            rowIndex = row - row1;
                        }
                    }
                }

                if (rowIndex >= 0)
                {
                    if (col == 0 || (matrix.Count > 0 && col >= matrix[0].Count))
                    {
                        return new CellRange(_model, allowMerge ? 0 : row1, col, row1 + count - 1, col);
                    }

                    return GetFieldCellRange(matrix, row, col, rowIndex, allowMerge);
                }
            }

            return new CellRange(_model, row, col, row, col);
        }

        /// <summary>
        /// Counts how many rows above row, contiguously, hold supposedDataIndex. If rows 8 and 9
        /// hold item 4, row 9 gives 1. Outside multi-row mode the data index itself is returned.
        /// </summary>
        public int GetFieldRowIndex(int row, int supposedDataIndex)
        {
            if (!MultiRowEnabled)
            {
                return supposedDataIndex;
            }

            int rIndex = row;
            RowCollection rows = _model._rows;
            for (int i = row; i >= 0; i--)
            {
                if (rows[i]._dataIndex != supposedDataIndex)
                {
                    break;
                }
                rIndex = i;
            }
            return row - rIndex;
        }

        public void BeginUpdate()
        {
            _update++;
        }

        /// <summary>
        /// Update runs only when the outermost EndUpdate brings the counter to zero; an unmatched
        /// EndUpdate resets the counter to 0 without updating.
        /// </summary>
        public void EndUpdate()
        {
            _update--;
            if (_update == 0)
            {
                Update();
            }
            else if (_update < 0)
            {
                _update = 0;
            }
        }

        public IEnumerable<IMultiRowFieldInfo> Headers
        {
            get
            {
                return _headersPos;
            }

            set
            {
                // Assigning the same instance again does nothing; any other value is copied into
                // an array, so later edits to the caller's collection are not seen.
                if (!ReferenceEquals(_headersPos, value))
                {
                    if (!_initialized)
                    {
                        PostInit();
                    }

                    _headersPos = value.ToArray();
                    Update();
                }
            }
        }
        public IEnumerable<IMultiRowFieldInfo> DataFields
        {
            get
            {
                return _fieldsPos != null && _fieldsPos.Count() > 0
                    ? _fieldsPos.Values.ToArray()
                    : null;
            }

            set
            {
                // Fields with a null or empty name are dropped. A repeated name makes
                // Dictionary.Add throw partway through the loop. The old placeholder columns are
                // cleared and the record height reset before the rebuild.
                if (!_initialized)
                {
                    PostInit();
                }
                _fieldsPos.Clear();
                if (value != null && value.Count() > 0)
                {
                    foreach (var field in value)
                    {
                        if (!string.IsNullOrEmpty(field.Name))
                        {
                            _fieldsPos.Add(field.Name, field);
                        }
                    }
                }

                ClearMultiRowCols();
                ResetFields();
                Update();
            }
        }

        /// <summary>
        /// Yields the data item index as grid rows are visited in order. With a data-bound model
        /// and an enabled layout, DataIndex advances once every RecordRowSpan rows; otherwise it
        /// advances on every row.
        /// </summary>
        internal class DataIndexIncrementer
        {
            private MultiRowHelper _owner;
            private int _rowIndex;
            private bool _multiRowEnabled;

            public DataIndexIncrementer(MultiRowHelper owner, int startRow, int startIndex)
            {
                _owner = owner;
                _multiRowEnabled = _owner._model.IsDataBound() && _owner.Enabled;
                if (_multiRowEnabled)
                {
                    // A negative start index begins at item 0, with the row offset at -1 so that
                    // the first NextRow lands on offset 0 of that item.
                    if (startIndex < 0)
                    {
                        _rowIndex = -1;
                        startIndex = 0;
                    }
                    else
                    {
                        _rowIndex = _owner.GetFieldRowIndex(startRow, startIndex);
                    }
                }

                DataIndex = startIndex;
            }

            public int DataIndex { get; private set; }

            /// <summary>
            /// With RecordRowSpan 3, offset 0 and DataIndex 5, three calls give offsets 1 and 2,
            /// and then DataIndex 6 at offset 0.
            /// </summary>
            public void NextRow()
            {
                if (_multiRowEnabled)
                {
                    _rowIndex++;

                    if (_rowIndex >= _owner.RecordRowSpan)
                    {
                        DataIndex++;
                        _rowIndex = 0;
                    }
                }
                else
                {
                    DataIndex++;
                }
            }
        }
    }
}
