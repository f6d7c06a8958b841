using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents a collection of <see cref="Row"/> objects.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class RowCollection : RowColCollection
    {
        internal int MaxRowLevel;
        internal int MinRowLevel;

        /// <summary>
        /// Initializes a new instance of the <see cref="RowCollection"/> class.
        /// </summary>
        /// <param name="grid">The owner grid.</param>
        /// <param name="count">The initial number of rows.</param>
        /// <param name="fixedRows">The initial number of fixed rows.</param>
        /// <param name="size">The default row height.</param>
        internal RowCollection(Grid2 grid, int count, int fixedRows, int size)
            : base()
        {
            _grid = grid;
            _fixed = fixedRows;
            _frozen = 0;
            m = new System.Collections.ArrayList(count);

            BrateTraBase gb = Grid;
            // When a detail provider exists, each initial row may get a paired detail row if the
            // RowDetailsApplying handler does not cancel. The row count can therefore exceed
            // count.
            if (gb?.RowDetailProvider != null)
            {
                IList list = GetList();
                int dataRow = 0;

                for (int i = 0; i < count; i++)
                {
                    object dataItem = null;
                    if (list != null && dataRow < list.Count)
                    {
                        dataItem = list[dataRow];
                    }

                    RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(dataItem);
                    gb.OnRowDetailsApplying(args);
                    if (!args.Cancel)
                    {
                        DetailRow detailRow = new DetailRow(this);
                        RowWithDetails row = new RowWithDetails(this)
                        {
                            DetailRow = detailRow
                        };
                        // Data indexes are assigned only in data mode, and both members of a pair
                        // share one index.
                        if (_grid.DataMode)
                        {
                            row._dataIndex = dataRow;
                            detailRow._dataIndex = dataRow;
                        }

                        m.Add(row);
                        m.Add(detailRow);
                    }
                    else
                    {
                        m.Add(new Row(this));
                    }

                    dataRow++;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    m.Add(new Row(this));
                }
            }

            //don't raise InvalidateLayout
            _grid._sc++;
            DefaultSize = size;
            _grid._sc--;

            SetUpdateRequired();
        }
        /// <summary>
        /// Gets the row at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the row to get.</param>
        /// <returns>A <see cref="Row"/> object representing the specified row.</returns>
        public Row this[int index] { get { return (Row)m[index]; } }

        /// <summary>
        /// Gets or sets the number of rows in the grid.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RCR.Count", "Gets or sets the number of rows in the grid.")]
        [DefaultValue(50)]
        public override int Count
        {
            get
            {
                return m.Count;
            }
            set
            {
                if (m.Count == value) { return; }
                _grid.EndEditInternal();
                SetRowCount(value);
            }
        }

        int _glyphRow = -1;
        /// <summary>
        /// Gets or sets the index of the row used to display the sorting and filtering glyphs.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RCR.GlyphRow", "Gets or sets the index of the row used to display the sorting and filtering glyphs.")]
        [DefaultValue(-1)]
        public int GlyphRow
        {
            get { return _glyphRow; }
            set
            {
                _glyphRow = value;
                OnModified(GridChangedTypeEnum.RepaintGrid);
            }
        }

        internal int GetGlyphRowIndex()
        {
            // A negative GlyphRow means the last fixed row. With no fixed rows the result is -1.
            return _glyphRow >= 0 ? _glyphRow : Fixed - 1;
        }

        bool _allowGlyphs = true;
        /// <summary>
        /// Gets or sets a value indicating whether sort, filter, pin and expression editor glyphs are displayed.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RCR.GlyphVisible", "Gets or sets a value indicating whether sort, filter, pin and expression editor glyphs are displayed.")]
        [DefaultValue(true)]
        public bool GlyphVisible
        {
            get { return _allowGlyphs; }
            set
            {
                _allowGlyphs = value;
                OnModified(GridChangedTypeEnum.RepaintGrid);
            }
        }

        /// <summary>
        /// Gets or sets the number of rows fixed (not scrollable) at the top of the grid.
        /// </summary>
        public override int Fixed
        {
            get { return _fixed; }
            set
            {
                if (_grid.DataMode)
                {
                    // In data mode, fixed rows are real inserted or removed rows rather than a
                    // reclassification. _fixed is adjusted first, so the insert and remove calls
                    // see the new boundary.
                    while (value > _fixed)
                    {
                        _fixed++;
                        InsertRowAt(_fixed - 1, false);
                    }
                    while (value < _fixed)
                    {
                        _fixed--;
                        RemoveRowAt(_fixed, false);
                    }
                }
                else
                {
                    base.Fixed = value;
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="RowCollection"/> that represents the selected rows.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowCollection Selected
        {
            get
            {
                ArrayList ar = new ArrayList();
                foreach (Row r in m)
                {
                    if (r.Selected) ar.Add(r);
                }
                // This is a detached snapshot: a new collection with no rows whose list is then
                // replaced by the selected rows. Changes to it do not alter this collection's
                // list.
                RowCollection rc = new RowCollection(_grid, 0, 0, this.DefaultSize);
                rc.m = ar;
                return rc;
            }
        }

        /// <summary>
        /// Creates a new row at the end of the collection and optionally enters edit mode.
        /// A call to this method can fail if the <see cref="BrateTra.AllowAddNew"/>
        /// property is set to false.
        /// </summary>
        /// <returns>A new <see cref="Row"/> object</returns>
        public Row Add()
        {
            return InsertRowAt(m.Count, true);
        }

        /// <summary>
        /// Adds a number rows at the end of the collection.
        /// </summary>
        /// <param name="count">Number of rows to add.</param>
        public void Add(int count)
        {
            InsertRange(m.Count, count);
        }

        /// <summary>
        /// Creates a new row and inserts it at the specified index in the collection
        /// and optionally enters edit mode. A call to this method can fail if
        /// the <see cref="BrateTra.AllowAddNew"/> property is set to false.
        /// </summary>
        /// <param name="index">The position for the new row.</param>
        /// <returns>A new <see cref="Row"/> object.</returns>
        public Row Insert(int index)
        {
            return InsertRowAt(index, true);
        }

        /// <summary>
        /// Creates a new node and inserts it at the specified index and level in the collection.
        /// </summary>
        /// <param name="index">Position for the new node.</param>
        /// <param name="level">Level of the new node.</param>
        /// <returns>A <see cref="Node"/> object.</returns>
        public Node InsertNode(int index, int level)
        {
            Row row = InsertRowCore(ref index, false, RowFlag.Node, level);
            if (row.Index == 0) row.SetIndex(index);
            row.Node.Update();

            return row.Node;
        }

        /// <summary>
        /// Creates a new node and inserts it at the specified location in the collection.
        /// </summary>
        /// <param name="index">Position at which to insert a node.</param>
        /// <param name="collapsed">Value indicating whether the node is collapsed.</param>
        /// <param name="parentCollapsed">Value indicating whether the parent is collapsed.</param>
        /// <param name="level">Level of the new node.</param>
        /// <returns>A <see cref="Node"/> object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Node InsertNode(int index, bool collapsed, bool parentCollapsed, int level)
        {
            Row row;
            RowFlag types = RowFlag.Node;
            if (collapsed) types |= RowFlag.Collapsed;
            if (parentCollapsed) types |= RowFlag.CollapsedByParent;
            if (level <= 0)
            {
                row = InsertRowCore(ref index, false, types, level);
            }
            else
            {
                row = InsertRowCore(ref index, false, types, level);
            }
            if (row.Index == 0) row.SetIndex(index);
            row.Node.Update();

            return row.Node;
        }

        /// <summary>
        /// Adds a node to the collection at specified level.
        /// </summary>
        /// <param name="level">Level of the node being inserted.</param>
        /// <returns>A <see cref="Node"/> object.</returns>
        public Node AddNode(int level)
        {
            return InsertNode(Count, level);
        }

        /// <summary>
        /// Inserts a range of rows into the collection.
        /// </summary>
        /// <param name="index">The position for the new rows.</param>
        /// <param name="count">Number of rows to insert.</param>
        public void InsertRange(int index, int count)
        {
            _grid.EndEditInternal();

            int added = 0;

            BrateTraBase gb = Grid;
            if (gb?.RowDetailProvider != null)
            {
                IList list = GetList();

                //Detect dataRow of "index" position
                int dataRow = 0;
                if (_grid.DataMode)
                {
                    // The scan finds the data position for the insertion point from the closest
                    // earlier row that has a positive data index. The next item's details are then
                    // requested from the list.
                    for (int i = index; i >= 0 && dataRow == 0; i--)
                    {
                        if (i < Count)
                        {
                            Row row = (Row)this[i];
                            if (row != null && row.DataIndex > 0)
                            {
                                dataRow = row.DataIndex + 1;
                            }
                        }
                    }
                }

                int insertIndex = index;
                for (int i = 0; i < count; i++)
                {
                    object dataItem = null;
                    if (list != null && dataRow < list.Count)
                    {
                        dataItem = list[dataRow];
                    }

                    RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(dataItem);
                    gb.OnRowDetailsApplying(args);
                    if (!args.Cancel)
                    {
                        DetailRow detailRow = new DetailRow(this);
                        RowWithDetails row = new RowWithDetails(this)
                        {
                            DetailRow = detailRow
                        };
                        if (_grid.DataMode)
                        {
                            row._dataIndex = dataRow;
                            detailRow._dataIndex = dataRow;
                        }

                        //insert row
                        m.Insert(insertIndex, row);
                        insertIndex++;
                        // A detail row is always placed directly after its owning row. Removal and
                        // index updates rely on this adjacency.
                        m.Insert(insertIndex, detailRow);
                        insertIndex++;
                        added += 2;
                    }
                    else
                    {
                        //insert row
                        m.Insert(insertIndex, new Row(this));
                        insertIndex++;
                        added++;
                    }
                    dataRow++;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    m.Insert(index, new Row(this));
                    added++;
                }
            }
            SetUpdateRequired();

            // The reported range covers every inserted entry, detail rows included. For example,
            // index 5 with 3 entries added reports rows 5 to 7.
            OnModified(GridChangedTypeEnum.RowAdded, index, -1, index + added - 1, -1);
        }

        /// <summary>
        /// Removes a row from the grid.
        /// </summary>
        /// <param name="index">The zero-based index of the row to remove.</param>
        /// <returns>The removed row.</returns>
        public Row Remove(int index)
        {
            Row row = this[index];
            // Remove Unbound rows from Footer rows
            if (row.IsFooter)
            {
                // Removing a footer goes through its description collection, which also drops the
                // row. No RowRemoved event is raised here.
                _grid._footer.Descriptions.RemoveAt(_grid._footer.d.IndexOf(row));
                return row;
            }

            return RemoveRowAt(index, true, false);
        }

        /// <summary>
        /// Removes a row from the grid.
        /// </summary>
        /// <param name="row">The <see cref="Row"/> to remove.</param>
        /// <returns>The removed row.</returns>
        public Row Remove(Row row)
        {
            return Remove(row.Index);
        }

        /// <summary>
        /// Removes a range of rows from the collection.
        /// </summary>
        /// <param name="index">The beginning row of the range.</param>
        /// <param name="count">The number of rows in the range.</param>
        public void RemoveRange(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > this.Count)
                throw new IndexOutOfRangeException();

            //stop editing if need
            _grid.EndEditInternal();

            for (int i = 0; i < count; i++)
            {
                // The index does not advance after a removal, because the next row shifts into the
                // same slot. It advances only past a preserved AddNew row, so the rows removed can
                // extend beyond the original range.
                Row row = this[index];
                if (row.IsNew)
                {
                    //don't remove new empty row
                    index++;
                }
                else if (row.IsFooter)
                {
                    _grid._footer.Descriptions.RemoveAt(_grid._footer.d.IndexOf(row));
                }
                else
                {
                    //unlink and remove row from collection
                    RemoveDetailRow(index);
                    // zz is cleared to unlink the removed row from the grid, as is done elsewhere
                    // on removal.
                    this[index].zz = null;
                    m.RemoveAt(index);
                }
            }
            SetUpdateRequired();

            OnModified(GridChangedTypeEnum.RowRemoved, index, -1);
        }

        /// <summary>
        /// Moves a row to a new position in the collection.
        /// </summary>
        /// <param name="indexOld">The current index of the row.</param>
        /// <param name="indexNew">The index where the row should be moved to.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// If <paramref name="indexOld"/> is out of range.
        /// </exception>
        public override void Move(int indexOld, int indexNew)
        {
            MoveRowInternal(indexOld, indexNew, true);
        }

        /// <summary>
        /// Moves a range of rows to a new position in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the first row to move.</param>
        /// <param name="count">The number of rows.</param>
        /// <param name="indexNew">The index where the rows should be moved to.</param>
        public override void MoveRange(int index, int count, int indexNew)
        {
            _grid.EndEditInternal();
            base.MoveRange(index, count, indexNew);
            OnModified(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
        }

        internal void SetRowCount(int c)
        {
            ResizeRows(c, true);
        }

        internal void ResizeRows(int value, bool raiseEvent, bool keepFooterRow = false)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(RuntimeStrings.Errors.RowsCountMustBePositive);

            int i = value;
            bool hasNew = NewRowAdded();
            // With an AddNew row present, one row is always reserved for it. A count of zero
            // cannot be honoured, and i counts only the other rows.
            if (hasNew && i == 0)
                throw new ArgumentOutOfRangeException(RuntimeStrings.Errors.RowsCountMustBeGreaterZero);
            if (hasNew)
                i--;

            int oldCount;

            // Footer rows are detached before resizing so that new rows are appended before them.
            // They are re-added at the end in their original order.
            if (keepFooterRow)
            {
                foreach (Row footerRow in Grid.Footers.d)
                    this.m.Remove(footerRow);
            }

            oldCount = m.Count;
            if (value > oldCount)
            {
                if (m.Capacity < value)
                    m.Capacity = value;

                if (oldCount > 0)
                {
                    Row last = GetLastDataRow();

                    // The current AddNew row becomes an ordinary row, because new rows are
                    // appended after it.
                    if (last != null && last.IsNew)
                    {
                        last.Style = null;
                        last.SetType(RowFlag.NewRow, false);
                    }
                }

                BrateTraBase gb = Grid;
                if (gb?.RowDetailProvider != null)
                {
                    IList list = GetList();
                    int dataRow = 0;
                    if (_grid.DataMode)
                    {
                        // The scan walks back to the nearest row with a positive data index and
                        // continues numbering after it. A row at data index 0 is not detected, so
                        // dataRow stays 0 in that case.
                        for (int i2 = oldCount - 1; i2 >= 0 && dataRow == 0; i2--)
                        {
                            if (i2 < Count)
                            {
                                Row row = (Row)this[i2];
                                if (row != null && row.DataIndex > 0)
                                {
                                    dataRow = row.DataIndex + 1;
                                }
                            }
                        }
                    }

                    // Each data item can add two entries, a row plus its detail row. The
                    // collection can therefore end with more than value rows when details apply.
                    for (int i2 = oldCount; i2 < i; i2++)
                    {
                        object dataItem = null;
                        if (list != null && dataRow < list.Count)
                        {
                            dataItem = list[dataRow];
                        }

                        RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(dataItem);
                        gb.OnRowDetailsApplying(args);
                        if (!args.Cancel)
                        {
                            DetailRow detailRow = new DetailRow(this);
                            RowWithDetails row = new RowWithDetails(this)
                            {
                                DetailRow = detailRow
                            };
                            if (_grid.DataMode)
                            {
                                row._dataIndex = dataRow;
                                detailRow._dataIndex = dataRow;
                            }

                            m.Add(row);
                            m.Add(detailRow);
                        }
                        else
                        {
                            m.Add(new Row(this));
                        }

                        dataRow++;
                    }
                }
                else
                {
                    for (int i2 = oldCount; i2 < i; i2++)
                        m.Add(new Row(this));
                }

                SetUpdateRequired();
                if (raiseEvent)
                    OnModified(GridChangedTypeEnum.RowAdded);
            }
            else if (value < oldCount)
            {
                // The rows removed are counted from value less one when a new row is present, so
                // that row survives the shrink. For example, oldCount 10, value 6 and hasNew give
                // i 5 and deplete 5.
                int deplete = oldCount - i;
                // footerRows is the position where footer rows begin, unless footers were taken
                // out beforehand. In that case every row counts as a data row.
                int footerRows = oldCount - (keepFooterRow ? 0 : this._grid._footer.d.Count);

                // Data rows are cut from just before the footers. Any shortfall beyond the data
                // rows is then taken from the footer descriptions.
                int firstRow = Math.Max(0, footerRows - deplete);
                for (int ii = firstRow; ii < footerRows; ii++)
                {
                    RemoveDetailRow(ii);
                }

                int firstFooter = Math.Max(0, deplete - footerRows);
                for (int ii = 0; ii < firstFooter; ii++)
                {
                    // Suspends layout notifications for each footer removal, in the same way as
                    // the DefaultSize assignment in the constructor.
                    ++_grid._sc;
                    _grid._footer.Descriptions.RemoveAt(0);
                    --_grid._sc;
                }

                // m.RemoveRange runs after the detail controls in the range have been disposed.
                // Disposing first means no control is left attached to a row that is gone.
                m.RemoveRange(firstRow, footerRows - firstRow);
                SetUpdateRequired();
                if (raiseEvent)
                    OnModified(GridChangedTypeEnum.RowRemoved);
            }

            if (keepFooterRow)
            {
                foreach (Row footerRow in Grid.Footers.d)
                    this.m.Add(footerRow);
            }

            if (NewRowAdded())
            {
                _grid._vcache._autoSizedRows.Reset();
            }
        }

        /// <summary>
        /// Removes DetailRow from row collection.
        /// </summary>
        /// <param name="detailRow">The detail row that will be removed.</param>
        /// <remarks>This method doesn't raise any events.</remarks>
        private void RemoveDetailRow(DetailRow detailRow)
        {
            if (detailRow == null)
            {
                return;
            }

            int index = detailRow.Index;
            // Only detail rows outside the fixed area and within bounds are removed.
            if (Fixed <= index && index < Count)
            {
                RemoveDetailRow(index);

                //unlink and remove row from collection
                m.RemoveAt(index);
                detailRow.zz = null;
            }
        }

        /// <summary>
        /// Disposes the detail control of the detail row at the given index.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <remarks>This method doesn't raise any events.</remarks>
        private void RemoveDetailRow(int index)
        {
            // Only detail rows own a control to dispose. Any other row is left untouched.
            if (m[index] is DetailRow)
            {
                DetailRow detailRow = m[index] as DetailRow;
                if (detailRow == null)
                {
                    return;
                }
                detailRow.DisposeDetailControl();
            }
        }

        internal Row GetLastDataRow()
        {
            int i = Count - 1;
            // Trailing footer rows are skipped. The result is null when every row is a footer.
            for (; i >= 0 && ((Row)this[i]).IsFooter; i--)
            { }
            if (i < 0)
                return null;
            return this[i];
        }

        internal int GetDataRowCount()
        {
            int i = Count - 1;
            for (; i >= 0 && ((Row)this[i]).IsFooter; i--)
            { }
            return i + 1;
        }

        /// <summary>
        /// Checks if the new row property is set.
        /// </summary>
        /// <returns>True if the new row property is set.</returns>
        bool NewRowAdded()
        {
            // An AddNew row is maintained only in unbound mode, when adding is allowed, no
            // temporary edit is active, and rows are not being auto-filled.
            return (_grid.AllowAddNew && !_grid.IsBeingEditedTemp && !_grid._autoRowsFilling && !_grid.DataMode);
        }

        internal Row InsertRowAt(int index, bool startEdit)
        {
            return InsertRowWithFlags(index, startEdit, RowFlag.None, 0);
        }

        internal Row InsertRowWithFlags(int index, bool startEdit, RowFlag type, int level)
        {
            return InsertRowCore(ref index, startEdit, type, level);
        }

        internal Row InsertRowCore(ref int index, bool startEdit, RowFlag type, int level)
        {
            // In bound data mode a new row is created by the data source. The row at index is
            // returned only if the source produced it, otherwise the result is null.
            if (startEdit && _grid.DataMode)
            {
                _grid._DataSource.AddItem(index - Fixed);
                if (index >= m.Count)
                    return null;
                return this[index];
            }

            //insert new row (different logic in AddNew scenarios)
            int saveCount = m.Count;
            // Appending at the end goes before any trailing footer rows, unless the new row is
            // itself a footer.
            if (index == m.Count && (type & RowFlag.Footer) != RowFlag.Footer)
            {
                //count footers at the end
                while (index > 0 && ((Row)m[index - 1]).IsFooter)
                {
                    index--;
                    saveCount--;
                }
            }

            //detect if we're in AddNew mode
            if (index == saveCount && index > 0 && ((Row)m[index - 1]).IsNew && (type & RowFlag.Footer) != RowFlag.Footer)
                index--;

            bool startTupdate = _needUpdate;

            Row r = null;
            BrateTraBase gb = Grid;
            // Nodes, footers and new rows never get detail rows.
            if (gb?.RowDetailProvider != null && (type & RowFlag.Footer) != RowFlag.Footer && (type & RowFlag.Node) != RowFlag.Node && (type & RowFlag.NewRow) != RowFlag.NewRow)
            {
                IList list = GetList();

                //Detect dataRow of "index" position
                int dataRow = 0;
                if (_grid.DataMode)
                {
                    for (int i = index; i >= 0 && dataRow == 0; i--)
                    {
                        if (i < Count)
                        {
                            Row row = (Row)this[i];
                            if (row != null && row.DataIndex > 0)
                            {
                                dataRow = row.DataIndex + 1;
                            }
                        }
                    }
                }

                object dataItem = null;
                if (list != null && dataRow < list.Count)
                {
                    dataItem = list[dataRow];
                }

                RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(dataItem);
                gb.OnRowDetailsApplying(args);
                if (!args.Cancel)
                {
                    DetailRow detailRow = new DetailRow(this);
                    r = new RowWithDetails(this)
                    {
                        DetailRow = detailRow
                    };
                    if (_grid.DataMode)
                    {
                        r._dataIndex = dataRow;
                        detailRow._dataIndex = dataRow;
                    }

                    //insert row
                    m.Insert(index, r);
                    m.Insert(index + 1, detailRow);
                }
                else
                {
                    // Insert row
                    r = new Row(this);
                    m.Insert(index, r);
                }

                dataRow++;
            }
            else
            {
                // Insert row
                r = new Row(this);
                m.Insert(index, r);
            }

            SetUpdateRequired();

            // When the last row is appended, only that row is updated, and only if no update was
            // already pending before the insert.
            if (index > 0 && index == m.Count - 1 && m[index] == r && !startTupdate)
            {
                //Update last row only if needed
                Update(index);
            }

            // Test if any types were given, and update them before
            bool updatenode = false;
            if (type != RowFlag.None)
            {
                r.level = (short)level;
                r.Type |= type;
                updatenode = true;
            }

            // if we're inserting in a collapsed node then we need to update the CollapseByParent flags
            if (!r.IsFooter)
            {
                // A non-node row checks its own node chain. A node checks from its parent upward.
                // The first collapsed ancestor hides the row.
                for (Node node = r.IsNode ? r.Node.GetNode(NodeTypeEnum.Parent) : r.Node; node != null; node = node.GetNode(NodeTypeEnum.Parent))
                {
                    bool cb = (node.Row.IsCollapsed || node.Collapsed);
                    // Node updates are requested only while node updates are not suspended.
                    if (cb && _grid._updateRowNodesSuspended <= 0)
                    {
                        updatenode = true;
                    }
                    if (cb)
                    {
                        r.Type |= RowFlag.CollapsedByParent;
                        break;
                    }
                }
            }
            if (_grid._updateRowNodesSuspended <= 0)
            {
                r.zz.Update();
            }

            if (updatenode)
            {
                SetUpdateRequired();
            }

            OnModified(GridChangedTypeEnum.RowAdded, index, -1);

            // The pending flag is cleared after OnModified. Any update that OnModified performed
            // has already consumed it.
            if (updatenode)
                _needUpdate = false;

            return r;
        }

        internal Row RemoveRowItem(Row r, bool commit, bool removeDetail = false)
        {
            int index = m.IndexOf(r);
            if (index == -1)
                return null;
            return RemoveRowAt(index, commit, removeDetail);
        }

        internal Row RemoveRowAt(int index, bool commit, bool removeDetail = false)
        {
            Row r = this[index];
            // "collapse" table sections
            if (r.IsNode)
            {
                // A node is expanded before removal so its children lose the CollapsedByParent
                // state.
                r.Node.Collapsed = false;
                r.UpdateNode();
                r.Update();
            }

            //use the standard ADO API to remove item
            if (commit && _grid.DataMode)
            {
                // A bound row is removed through the data source, which is left to update the
                // rows. Unbound rows in data mode instead shrink the frozen and fixed counts when
                // they lie inside those ranges.
                if (r.DataIndex > -1)
                {
                    _grid._DataSource.RemoveItem(r.DataIndex, removeDetail);
                    r.zz = null;
                    return r;
                }
                else
                {
                    if (index < _frozen)
                        _frozen--;

                    if (index < _fixed)
                        _fixed--;
                }
            }

            RowWithDetails ri = r as RowWithDetails;
            if (ri != null)
            {
                RemoveDetailRow(ri.DetailRow);
            }
            else
            {
                DetailRow detailRow = r as DetailRow;
                if (detailRow != null)
                {
                    // Removing a detail row directs the removal at its parent: the detail is
                    // dropped first, then the parent row at the index found for it.
                    ri = detailRow.Parent;
                    if (ri != null)
                    {
                        index = ri.Index;
                    }

                    RemoveDetailRow(detailRow);
                }
            }

            //unlink and remove row from collection
            m.RemoveAt(index);
            r.zz = null;

            //udpate row indexes, raise events
            SetUpdateRequired();
            OnModified(GridChangedTypeEnum.RowRemoved, index, -1);

            return r;
        }

        internal void MoveRowInternal(int indexOld, int indexNew, bool commit)
        {
            //use the standard ADO API to move rows
            if (commit && _grid.DataMode)
            {
                int oldDataIndex = this[indexOld].DataIndex;
                int newDataIndex = this[indexNew].DataIndex;
                // Both ends of a move must be data rows, which the source then moves, or both must
                // be non-data rows such as nodes. A mix of the two is rejected.
                if (oldDataIndex > -1 && newDataIndex > -1)
                {
                    _grid._DataSource.MoveItem(oldDataIndex, newDataIndex);
                    OnModified(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
                    return;
                }
                else if (oldDataIndex > -1 || newDataIndex > -1)
                {
                    throw new ArgumentException(RuntimeStrings.Errors.InvalidDataRowPos);
                }

                //Else is possible move node rows in DataMode.
                //Do it by usual way. It don't matter will bound source changed or not
            }

            base.Move(indexOld, indexNew);
            OnModified(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
        }

        IList GetList()
        {
            return _grid?.DataSource?.wu?.List;
        }

        /// <summary>
        /// Update rows in grid starting at the given row.
        /// </summary>
        internal void Update(int startRow)
        {
            if (!_needUpdate)
                return;

            Update(startRow, this.m.Count - 1);

            _needUpdate = false;
            _grid.owner.Invalidate();
        }

        /// <summary>
        /// Update rows in the given range.
        /// </summary>
        internal void Update(int startRow, int lastRow)
        {
            int row_top = 0;
            int skipRowIdx = -1;

            // MaxRowLevel and MinRowLevel are reset only when the whole collection is being
            // rescanned. A partial pass only widens them, so levels of rows removed earlier can
            // linger until a full update.
            bool all = startRow <= 0 && lastRow == m.Count - 1;
            if (startRow < 1)
            {
                startRow = 0;
                if (all)
                {
                    MaxRowLevel = -1;
                    MinRowLevel = int.MaxValue;
                }
            }
            else
            {
                Row prev = (Row)m[startRow - 1];
                row_top = prev.rowTop + prev.height;
                skipRowIdx = prev._dataIndex;
                if (skipRowIdx < 0)
                {
                    startRow = 0;
                    row_top = 0;
                    skipRowIdx = -1;
                    if (all)
                    {
                        MaxRowLevel = -1;
                        MinRowLevel = int.MaxValue;
                    }
                }
            }

            // Data indexes resume after the row above startRow: skipRowIdx carries that row's data
            // index. When it is negative, the pass restarts from row 0 so the numbering stays
            // consistent.
            LevelTracker ii = new LevelTracker(cells, startRow - 1, skipRowIdx);
            for (int r = startRow; r <= lastRow; r++)
            {
                Row row = (Row)m[r];
                row.SetIndex(r);
                row.rowTop = row_top;
                row_top += row.height;

                // Node and footer rows have no data index
                if (row.IsNode || row.IsFooter)
                {
                    row._dataIndex = -1;

                    if (MaxRowLevel < row.level)
                    {
                        MaxRowLevel = row.level;
                    }

                    if (MinRowLevel > row.level)
                    {
                        MinRowLevel = row.level;
                    }
                    continue;
                }

                //special handling of the AddNew row
                if (row.IsNew)
                {
                    // The AddNew row keeps its place only while it is the last non-footer row.
                    // Anywhere else it is either removed or turned into a normal row.
                    if (row == GetLastDataRow())
                    {
                        row._dataIndex = -1;
                        continue;
                    }
                    else if (row._grp == null)
                    {
                        //AddNew generate a row we need to remove
                        m.Remove(row);
                        SetUpdateRequired();
                        Update(); //must be recursive because it will change the rows count
                        return;
                    }
                    else
                    {
                        //reinitialize the rows that are not AddNew anymore
                        row.SetType(RowFlag.NewRow, false);
                    }
                }

                // Fixed rows have no data index
                if (r < _fixed)
                {
                    row._dataIndex = -1;
                }
                else
                {
                    // A detail row shares its data index with the row it follows. Only non-detail
                    // rows advance the counter, so rows 3 and 4 as row and detail both get the
                    // same value, for example 1.
                    if (!(row is DetailRow))
                        ii.Inc();
                    row._dataIndex = ii.i2;
                }
            }
        }

        //*** Row process functions ***
        internal void RenumberRows(int indexFrom, int indexTo)
        {
            // Negative starts are clamped to 0. indexTo is not clamped and must be within range.
            if (indexFrom < 0)
                indexFrom = 0;

            for (int r = indexFrom; r <= indexTo; r++)
            {
                ((Row)m[r]).SetIndex(r);
            }
        }

        /// <summary>
        /// Update rows indexes.
        /// </summary>
        protected internal override void Update()
        {
            Update(-1);
        }

        internal int MaxRowLevelCurrent
        {
            get
            {
                // Pending index and level updates are applied before the maximum level is read.
                if (_needUpdate)
                    Update();
                return MaxRowLevel;
            }
        }

    }
}
