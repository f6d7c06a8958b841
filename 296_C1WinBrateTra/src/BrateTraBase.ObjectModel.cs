using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.IO;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Xml;
using System.Linq;

using C1.Util.Localization;
using C1.Util.Licensing;
using C1.Framework;
using C1.Util.Win;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Provides a light-weight grid ideal for data presentation.
    /// </summary>
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, MultiRow.IFlexGridMultiRow, ICustomLocalizer, C1.Win.CoditionalFormatting.IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        #region object model
        /// <summary>
        /// When sortGroups is true, the grid is not data bound and group descriptions exist,
        /// sorting is expressed as grouping instead of a row sort. Sorting by a column that is
        /// already grouped flips that group's direction. Sorting by a new column replaces any
        /// trailing mouse-sort groups with a single ascending group for that column. The method
        /// then returns without calling _gridModel.Sort.
        /// </summary>
        private void Sort(SortFlags order, int firstRowIndex, int lastRowIndex, IEnumerable<int> sortColumnIndexes, bool sortGroups)
        {
            var groupDescriptions = GroupDescriptions;
            if (sortGroups && !_gridModel.IsDataBound() && groupDescriptions != null && groupDescriptions.Count > 0)
            {
                // Only the last column in sortColumnIndexes decides the group. This requires
                // sortColumnIndexes to be non-empty, because Last() throws on an empty sequence.
                int lastColIndex = sortColumnIndexes.Last();
                string sortByColName = Cols[lastColIndex].Name;
                bool hasGroupForCol = false;
                foreach (var groupDesc in groupDescriptions)
                {
                    if (groupDesc.PropertyName == sortByColName)
                    {
                        // if we already have group for this column, change sort direction
                        hasGroupForCol = true;
                        groupDesc.SortDirection = (ListSortDirection)(groupDesc.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);
                        break;
                    }
                }
                if (!hasGroupForCol)
                {
                    // Removes trailing MouseSortGroupDescription entries, so repeated clicks on
                    // different columns do not pile up groups. Groups added by other means, and
                    // any that come before a non-mouse group, are kept.
                    while (groupDescriptions.Count > 0 && groupDescriptions[groupDescriptions.Count - 1] is MouseSortGroupDescription)
                    {
                        groupDescriptions.RemoveAt(groupDescriptions.Count - 1);
                    }

                    // add new group
                    var sortGroupDesc = new MouseSortGroupDescription(sortByColName, ListSortDirection.Ascending);
                    GroupDescriptions.Add(sortGroupDesc);
                }

                UpdateGroups();
                return;
            }

            // The flat sort. After it, the sort glyphs are refreshed so that the sort state
            // matches the columns actually sorted.
            _gridModel.Sort(order, firstRowIndex, lastRowIndex, sortColumnIndexes);

            // in mult-column sort reset the columns after sort to make the sortDescriptions contains correct information
            if (order == SortFlags.UseColSort)
            {
                // For a multi-column UseColSort, every sorted column gets the UseColSort flag, so
                // each column's own Sort setting determines its glyph and direction.
                List<SortFlags> sortFlags = Enumerable.Repeat(order, sortColumnIndexes.Count()).ToList();
                _gridModel.ShowSortAt(sortFlags, sortColumnIndexes);
            }
            else
                ShowSortAt(order, sortColumnIndexes.ElementAt(0));
        }

            /// <summary>
            /// Shows a sort glyph at the specified column.
            /// </summary>
            /// <param name="order">A <see cref="SortFlags"/> value indicating the sort order.</param>
            /// <param name="col">Index of the column where the sort glyph should be displayed.</param>
            public void ShowSortAt(SortFlags order, int col)
            {
                _gridModel.ShowSortAt(new List<SortFlags>() { order }, new List<int>() { col });
            }

            /// <summary>
            /// Gets or sets an XML string containing the current sorting state.
            /// </summary>
            /// <remarks>
            /// Setting this property changes the sort parameters in all of the columns, except for those specified in the string.
            /// </remarks>
            [C1Description("SortDefinition", "Gets or sets an XML string containing the current sorting state.")]
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [C1Category("Behavior")]
            public string SortDefinition
            {
                get => GetSortDefinition();
                set => SetSortDefinition(value);
            }

            /// <summary>
            /// Builds XML such as &lt;ColumnsSort&gt;&lt;ColumnSort ColumnIndex="0"
            /// ColumnName="Name" Sort="Ascending"/&gt;&lt;/ColumnsSort&gt;. It returns an empty
            /// string when there is no model or no last-sorted list, and an empty ColumnsSort
            /// element when every column in that list has the None sort.
            /// </summary>
            private string GetSortDefinition()
            {
                var sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // OmitXmlDeclaration keeps the string free of a prolog. Entitize turns newlines
                // inside attribute values into entities, so the string round-trips through
                // SetSortDefinition.
                settings.Encoding = Encoding.UTF8;
                settings.NewLineHandling = NewLineHandling.Entitize;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter xw = XmlWriter.Create(sb, settings))
                {
                    if (_gridModel != null)
                    {
                        var sortedColumns = _gridModel.LastSortedColumns;
                        if (sortedColumns != null)
                        {
                            xw.WriteStartElement("ColumnsSort");

                            foreach (var c in sortedColumns)
                            {
                                if (c.Sort == SortFlags.None)
                                {
                                    continue;
                                }

                                xw.WriteStartElement("ColumnSort");

                                // The stored index is relative to the first scrollable column. For
                                // example, with one fixed column, grid column 3 is written as 2.
                                // This keeps the definition valid when the number of fixed columns
                                // is the same on restore.
                                int index = c.Index - Cols.Fixed;
                                xw.WriteAttributeString("ColumnIndex", index.ToString());
                                if (!string.IsNullOrEmpty(c.Name))
                                {
                                    xw.WriteAttributeString("ColumnName", c.Name);
                                }

                                xw.WriteAttributeString("Sort", c.Sort.ToString());

                                xw.WriteEndElement();
                            }

                            xw.WriteEndElement();
                        }
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// Clears every column's sort before reading the definition, so columns absent from the
            /// XML end up unsorted. A null or empty string therefore removes all sorting.
            /// </summary>
            private void SetSortDefinition(string sortDef)
            {
                // reset current state
                var cols = Cols;
                if (cols != null)
                {
                    foreach (Column c in cols)
                    {
                        c.Sort = SortFlags.None;
                    }
                }

                // set state from xml
                if (string.IsNullOrEmpty(sortDef))
                {
                    // This dereferences cols after the null check above is skipped, so it needs
                    // Cols to be non-null.
                    Sort(SortFlags.UseColSort, cols.Fixed, cols.Count - 1);
                    return;
                }

                if (cols != null)
                {
                    XmlReader reader = XmlReader.Create(new StringReader(sortDef));
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name == "ColumnSort")
                            {
                                string attributeColumnName = reader.GetAttribute("ColumnName");
                                int colIndex = -1;
                                var attributeColumnIndex = reader.GetAttribute("ColumnIndex");
                                if (attributeColumnIndex != null)
                                {
                                    // Converts the stored relative index back to an absolute one
                                    // by adding Fixed, reversing GetSortDefinition. A non-numeric
                                    // value makes Convert.ToInt32 throw, and an out-of-range value
                                    // makes the cols indexer throw.
                                    colIndex = Convert.ToInt32(attributeColumnIndex) + cols.Fixed;
                                }
                                var sortFlag = SortFlags.None;
                                var attributeSort = reader.GetAttribute("Sort");
                                if (attributeSort != null)
                                {
                                    // Enum.Parse throws on a Sort value that is not a SortFlags
                                    // name. Parsing is case-sensitive.
                                    sortFlag = (SortFlags)Enum.Parse(typeof(SortFlags), attributeSort);
                                }

                                if (colIndex >= 0)
                                {
                                    Column col = cols[colIndex];
                                    // When a name is stored, the flag applies only if the column
                                    // at that index still has that name, which guards against
                                    // reordered columns. The column is still added to the
                                    // multi-column sort either way.
                                    if (attributeColumnName != null)
                                    {
                                        if (col.Name == attributeColumnName)
                                        {
                                            col.Sort = sortFlag;
                                        }
                                    }
                                    else
                                    {
                                        col.Sort = sortFlag;
                                    }

                                    // add to multi column sort collection
                                    AddColumnToMultiColumnSort(colIndex);
                                }
                            }
                        }
                    }

                    // "redo" sorting
                    Sort(SortFlags.UseColSort, cols.Fixed, cols.Count - 1, _sortColumnIndexes.Select(x => x.Index), true);
                }
            }

            /// <summary>
            /// Gets or sets the cells currently selected in the control.
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public virtual CellRange Selection
            {
                get
                {
                    // Without a selection handler, an empty range with row and column -1 is
                    // returned instead of null.
                    if (SelHandler != null)
                    {
                        CellRange rg = SelHandler.GetRange();
                        // The range is normalized, so r1 <= r2 and c1 <= c2 regardless of the
                        // direction in which the user dragged.
                        rg.Normalize();
                        return rg;
                    }
                    else
                    {
                        return new CellRange(null, -1, -1);
                    }
                }
            }
            /// <summary>
            /// Gets the anchor point of the selection (Row, Col).
            /// </summary>
            /// <remarks>
            /// This default property is overridden in derived classes to provide data-binding support.
            /// When binding the grid to an object, the derived grid returns an object that wraps the 
            /// data bound to the current cell.
            /// </remarks>
            [C1Description("CursorCell", "Gets the anchor point of the selection (Row, Col).")]
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public virtual CellRange CursorCell
            {
                // Collapses the selection to its anchor (r1, c1) without normalizing, so the
                // anchor is the cell where the selection started. This needs SelHandler to be
                // non-null.
                get
                {
                    CellRange rg = SelHandler.GetRange();
                    rg.r2 = rg.r1;
                    rg.c2 = rg.c1;
                    return rg;
                }
            }
            /// <summary>
            /// Scrolls the control if necessary to display the specified cell.
            /// </summary>
            /// <param name="row">Index of the row to display.</param>
            /// <param name="col">Index of the column to display.</param>
            public virtual void ShowCell(int row, int col)
            {
                ShowCell(row, col, true, true);
            }

            /// <summary>
            /// Scrolls just enough to bring the cell into the scrollable area. showRow and showCol
            /// limit the scroll to one axis.
            /// </summary>
            internal void ShowCell(int row, int col, bool showRow, bool showCol)
            {
                // When the control is hidden or updates are suspended, the scroll size may be
                // stale, so it is recomputed before measuring.
                if (!Visible || UpdateCount > 0)
                {
                    UpdateScrollSize();
                }

                Rectangle scrollableRect = ScrollableRectangle;

                Rectangle cellDisp = GetCellRectDisplay(row, col);
                if (scrollableRect.Contains(cellDisp))
                {
                    return;
                }

                Rectangle cell = cellDisp;
                Rectangle cell2 = cellDisp;
                Rectangle viewableRect = ClientRectangle;

                int fixedCols = Cols.Fixed + Cols.Frozen;


                // Only scrollable columns move the view; fixed and frozen columns are always on
                // screen. The far edge is clamped first and then the near edge, so a cell wider
                // than the view ends up with its leading edge visible.
                if (col >= fixedCols)
                {
                    if (RightToLeft == RightToLeft.Yes)
                    {
                        int left = viewableRect.Left;
                        if (cell2.X < left)
                        {
                            cell2.X = left;
                        }

                        // In right-to-left layout, the usable right bound is reduced by the width
                        // taken up by the fixed and frozen columns, which sit on the right.
                        int right = viewableRect.Right - Cols[fixedCols].Left;
                        if (cell2.Right > right)
                        {
                            cell2.X = right - cell2.Width;
                        }
                    }
                    else
                    {
                        int right = viewableRect.Right;
                        if (cell2.Right > right)
                        {
                            cell2.X = right - cell2.Width;
                        }

                        int left = Cols[fixedCols].Left;
                        if (cell2.X < left)
                        {
                            cell2.X = left;
                        }
                    }
                }

                int fixedRows = Rows.Fixed + Rows.Frozen;

                // Aligns the bottom first and then the top, so a row taller than the view shows
                // its top.
                if (row >= fixedRows)
                {
                    if (cell2.Bottom > scrollableRect.Bottom)
                    {
                        cell2.Y -= cell2.Bottom - scrollableRect.Bottom;
                    }

                    int top = Rows[fixedRows].Top;
                    if (cell2.Y < top)
                    {
                        cell2.Y = top;
                    }
                }

                if (cell2.X != cell.X || cell2.Y != cell.Y)
                {
                    Point sp = ScrollPosition;
                    // In right-to-left layout the horizontal scroll runs opposite to screen X, so
                    // the sign of the offset is inverted.
                    int ox = Rtl ? cell.X - cell2.X : cell2.X - cell.X;
                    // Fixed footer rows never scroll vertically. A negative row index skips the
                    // footer test, which avoids indexing Rows with -1.
                    int oy = (Footers.Fixed && row >= 0 && Rows[row].IsFooter) ? 0 : cell2.Y - cell.Y;
                    sp.Offset(ox, oy);

                    if (showRow && showCol)
                    {
                        ScrollPosition = sp;
                    }
                    else if (showRow)
                    {
                        ScrollPosition = new Point(ScrollPosition.X, sp.Y);
                    }
                    else if (showCol)
                    {
                        ScrollPosition = new Point(sp.X, ScrollPosition.Y);
                    }
                }
            }


            /// <summary>
            /// Invalidates the entire control, forcing a paint operation.
            /// </summary>
            public void Invalidate()
            {
                // Repaints are suppressed while BeginUpdate is in effect. EndUpdate refreshes the
                // view once painting resumes.
                if (UpdateCount <= 0)
                    base.Invalidate();
            }
            /// <summary>
            /// Invalidates the specified cell.
            /// </summary>
            /// <param name="row">Index of the row to invalidate.</param>
            /// <param name="col">Index of the column to invalidate.</param>
            public void Invalidate(int row, int col)
            {
                Invalidate(new CellRange(_gridModel, row, col));
            }
            /// <summary>
            /// Invalidates a range of cells, forcing a paint operation.
            /// </summary>
            /// <param name="topRow">Index of the first row in the range to invalidate.</param>
            /// <param name="leftCol">Index of the first column in the range to invalidate.</param>
            /// <param name="bottomRow">Index of the last row in the range to invalidate.</param>
            /// <param name="rightCol">Index of the last column in the range to invalidate.</param>
            public void Invalidate(int topRow, int leftCol, int bottomRow, int rightCol)
            {
                Invalidate(new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol));
            }

            internal void Invalidate(Point pt)
            {
                Invalidate(new CellRange(_gridModel, pt.Y, pt.X));
            }

            /// <summary>
            /// Invalidates a range of cells, forcing a paint operation.
            /// </summary>
            /// <param name="rg">A <see cref="CellRange"/> that indicates the range of cells to invalidate.</param>
            public virtual void Invalidate(CellRange rg)
            {
                // A negative c1 with a valid row widens the range to the entire row. A negative r1
                // with a valid column widens it to the entire column.
                if (UpdateCount > 0)
                    return;

                if (rg.c1 < 0 && rg.r1 > -1)
                {
                    rg.c1 = 0;
                    rg.c2 = Cols.Count - 1;
                }
                if (rg.r1 < 0 && rg.c1 > -1)
                {
                    rg.r1 = 0;
                    rg.r2 = Rows.Count - 1;
                }

                // Fixed footers are repainted on every cell invalidation, because their totals may
                // depend on the changed cells.
                if (this.Footers.HasFixed)
                    base.Invalidate(this.Footers.GetRectangle());

                if (!rg.IsValid)
                    return;
                rg.Normalize();
                // Scrollable ranges entirely outside the visible rows or columns are dropped to
                // avoid needless painting. Fixed and frozen areas are always repainted.
                if (rg.r1 > Rows.Fixed + Rows.Frozen)
                {
                    if (rg.r1 > BottomRow || rg.r2 < TopRow)
                        return;
                }
                if (rg.c1 > Cols.Fixed + Cols.Frozen)
                {
                    if (rg.c1 > RightCol || rg.c2 < LeftCol)
                        return;
                }
                Rectangle rc = GetCellRectDisplay(rg.r1, rg.c1);
                // A multi-cell range is painted as the bounding box of its two corner cells.
                if (!rg.IsSingleCell)
                {
                    rc = Rectangle.Union(rc, GetCellRectDisplay(rg.r2, rg.c2));
                }
                base.Invalidate(rc);
            }

            /// <summary>
            /// Raises the <see cref="Control.ClientSizeChanged"/> event.
            /// </summary>
            /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
            protected override void OnClientSizeChanged(EventArgs e)
            {
                // Star-sized widths depend on the client width. They are recomputed on resize, and
                // then the scroll size is updated to match the new widths.
                if(Cols._hasStarWidths)
                {
                    Cols._dirty = true;
                    Cols.Update();
                    UpdateScrollSize();
                }
                base.OnClientSizeChanged(e);
            }

            /// <summary>
            /// Gets the grid's style collection.
            /// </summary>
            /// <remarks>
            /// The <b>Styles</b> collection contains a number of predefined cell styles like
            /// <b>Normal</b>, <b>Header</b>, <b>Alternate</b>, etc. You can use these styles
            /// to control the appearance of the cells in a grid. For example:
            /// <code>flex.Styles[SellaRexEnum.Normal].BackColor = Color.PaleGreen;</code>
            /// </remarks>
            [C1Description("Styles", "Style collection.")]
            [C1Category("Appearance")]
            [RefreshProperties(RefreshProperties.Repaint)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public SellaRexCollection Styles
            {
                get
                {
                    // Returns null when the model is not yet created.
                    return _gridModel != null ? _gridModel._styles : null;
                }
                set
                {
                    // A null value is ignored rather than clearing the styles. Replacing the
                    // collection is allowed only during initialization or at design time.
                    if (value == null)
                    {
                        return;
                    }
                    if (!_initializing && !DesignMode)
                    {
                        throw new NotSupportedException(RuntimeStrings.Errors.PropIsReadOnly);
                    }
                    _gridModel._styles = value;
                    // The new collection is attached to the model before use. The control's
                    // BackColor is then synced from the Normal style so the two do not disagree.
                    _gridModel._styles.Attach(_gridModel);

                    // sync flex.BackColor with Styles.NormalStyle.BackColor
                    base.BackColor = Styles.Normal.BackColor;
                }
            }
            /// <summary>
            /// Lets you get or set all style definitions in a single string with one style
            /// definition per line.
            /// </summary>
            /// <remarks>
            /// Each style definition should appear in the following format:
            /// <para>StyleName{Prop1:Value1;Prop2:Value2;…​}</para>
            /// For example, you could use the following style information to define a style named
            /// MyStyle with a blue background color, and red foreground color:
            /// <para>MyStyle{BackColor:Blue;ForeColor:Red}</para>
            /// 
            /// <para>To have a style based on an existing style, include the base style name in parentheses:</para>
            /// <para>NewStyle(MyStyle){ForeColor:Fuchsia}</para>
            /// 
            /// <para>To use your style in cells or rows, refer to it by name, with or without the surrounding brackets:</para>
            /// <para>flex.SetStyleRange(0, 1, 0, 1, "NewStyle");</para>
            /// </remarks>
            [DefaultValue(null)]
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [RefreshProperties(RefreshProperties.All)]
            public string StyleInfo
            {
                get
                {
                    string curStyles = Styles.BuildString(true);
                    // Returns null when the styles equal the defaults, so unchanged styles are not
                    // serialized.
                    return (curStyles != _defaultStyles) ? curStyles : null;
                }
                set
                {
                    // During initialization the string is only stored and is applied later.
                    // Assigning VisualStyle to itself refreshes the theme, unless VisualStyle was
                    // set explicitly.
                    if (_initializing)
                    {
                        _styleInfo = value;

                        // Update Theme name with corresponive Visual style
                        if (_styleInfo != _defaultStyles && !ShouldSerializeVisualStyle())
                        {
                            // Skip update if VisualStyle was set explicitly
                            VisualStyle = VisualStyle; 
                        }
                    }
                    else if (value != null)
                    {
                        // UseCompatibleTextRendering is saved because parsing can overwrite it,
                        // and it is restored afterwards.
                        bool useCompatibleTextRendering = UseCompatibleTextRendering;
                        // Setting styles as string has a bug: they must have valid StyleContext assigned! HS-33807: 
                        Styles.ReinitStyleContext(VisualStyle);
                        
                        Styles.ParseString(value);

                        // Parsing can reset the style context, so right-to-left mode and the font
                        // are pushed back from the control.
                        Styles._styleCtx.Rtl = Rtl;
                        UseCompatibleTextRendering = useCompatibleTextRendering;
                        if (!C1.Win.BrateTra.Util.Styles.Style.FontEquals(base.Font, Styles.Normal.Font))
                        {
                            base.Font = Styles.Normal.Font;
                        }

                        // we no longer need styles in 'init' state - all the issues with them set after 
                        // control attached to parent are resolved. 
                        _styleInfo = null;
                    }
                }
            }
            /// <summary>
            /// Gets or sets whether the grid should move the cursor searching for
            /// entries as the user types.
            /// </summary>
            [C1Description("AutoSearch", "Gets or sets whether the grid should move the cursor searching for entries as the user types.")]
            [DefaultValue(AutoSearchEnum.None)]
            [C1Category("Behavior")]
            public AutoSearchEnum AutoSearch
            {
                get
                {
                    return _kbdHandler.AutoSearch;
                }
                set
                {
                    _kbdHandler.AutoSearch = value;
                }
            }
            /// <summary>
            /// Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.
            /// </summary>
            [C1Description("AutoSearchDelay", "Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.")]
            [DefaultValue(1d)]
            [C1Category("Behavior")]
            public double AutoSearchDelay
            {
                get
                {
                    return _kbdHandler.AutoSearchDelay;
                }
                set
                {
                    _kbdHandler.AutoSearchDelay = value;
                }
            }
            /// <summary>
            /// Gets or sets the action to be performed when the user presses the ENTER key.
            /// </summary>
            [C1Description("KeyActionEnter", "Gets or sets the action to be performed when the user presses the ENTER key.")]
            [DefaultValue(KeyActionEnum.MoveDown)]
            [C1Category("Behavior")]
            public KeyActionEnum KeyActionEnter
            {
                get
                {
                    return _kbdHandler._actionEnter;
                }
                set
                {
                    _kbdHandler._actionEnter = value;
                }
            }
            /// <summary>
            /// Gets or sets the action to be performed when the user presses the TAB key.
            /// </summary>
            [C1Description("KeyActionTab", "Gets or sets the action to be performed when the user presses the TAB key.")]
            [DefaultValue(KeyActionEnum.None)]
            [C1Category("Behavior")]
            public KeyActionEnum KeyActionTab
            {
                get
                {
                    return _kbdHandler._actionTab;
                }
                set
                {
                    _kbdHandler._actionTab = value;
                }
            }
            /// <summary>
            /// Gets or sets the image to be used in cell buttons.
            /// </summary>
            [C1Description("CellButtonImage", "Gets or sets the image to be used in cell buttons.")]
            [DefaultValue(null)]
            [C1Category("Appearance")]
            public virtual Image CellButtonImage
            {
                get
                {
                    return _gridModel.ButtonImage;
                }
                set
                {
                    _gridModel.ButtonImage = value;
                }
            }
            /// <summary>
            /// Gets the index of the row under the mouse pointer, or -1 if the pointer is
            /// not over a row.
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public virtual int MouseRow
            {
                get
                {
                    return HitTest().Row;
                }
            }
            /// <summary>
            /// Gets the index of the column under the mouse pointer, or -1 if the pointer is
            /// not over a column.
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public virtual int MouseCol
            {
                get
                {
                    return HitTest().Column;
                }
            }

            /// <summary>
            /// Gets the row and column indices of the cell at a given point.
            /// </summary>
            /// <param name="x">The x-coordinate to test.</param>
            /// <param name="y">The y-coordinate to test.</param>
            /// <returns>A <see cref="HitTestInfo"/> that represents the row, column, and type at the given coordinates.</returns>
            /// <remarks>
            /// Use this method to retrieve location data for a cell, row, or column.
            /// </remarks>
            public HitTestInfo HitTest(int x, int y)
            {
                return _mouseHandler.HitTest(x, y, HitTestStage.Full);
            }

            /// <summary>
            /// Gets the row and column indices of the cell at a given point.
            /// </summary>
            /// <param name="pt">A <see cref="Point"/> object to test.</param>
            /// <returns>A <see cref="HitTestInfo"/> that represents the row, column, and type at the given point.</returns>
            /// <remarks>
            /// Use this method to retrieve location data for a cell, row, or column.
            /// </remarks>
            public HitTestInfo HitTest(Point pt)
            {
                return _mouseHandler.HitTest(pt.X, pt.Y, HitTestStage.Full);
            }

            /// <summary>
            /// Gets the row and column indices of the cell under the mouse pointer.
            /// </summary>
            /// <returns>A <see cref="HitTestInfo"/> that represents the row and column under the mouse pointer.</returns>
            /// <remarks>
            /// Use this method to retrieve location data of the cell under the mouse pointer.
            /// </remarks>
            public HitTestInfo HitTest()
            {
                if (!IsHandleCreated)
                {
                    return new HitTestInfo();
                }
                return HitTest(PointToClient(Control.MousePosition));
            }

            /// <summary>
            /// Returns a rectangle containing a specified cell, in client coordinates.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="show">Scroll to show the cell first, if necessary.</param>
            /// <returns>A Rectangle containing the boundaries of the specified cell.</returns>
            public Rectangle GetCellRect(int row, int col, bool show)
            {
                if (show)
                {
                    ShowCell(row, col);
                }
                return GetCellRectDisplay(row, col, true, true);
            }

            /// <summary>
            /// Returns a rectangle containing a specified cell, in client coordinates.
            /// </summary>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <returns>A Rectangle containing the boundaries of the specified cell.</returns>
            public Rectangle GetCellRect(int row, int col)
            {
                return GetCellRect(row, col, false);
            }

            internal virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap, bool isVisible = false)
            {
                return _gridModel.FindRow(strFind, rowStart, col, caseSensitive, fullMatch, wrap, isVisible);
            }

            /// <summary>
            /// Searches for the next occurrence of a string in the grid, starting on a given row.
            /// </summary>
            /// <param name="strFind">String to find.</param>
            /// <param name="rowStart">Row where the search should start.</param>
            /// <param name="col">Index of the column to search, or -1 to search all columns.</param>
            /// <param name="caseSensitive">Whether comparisons should be case-sensitive.</param>
            /// <param name="fullMatch">Whether to match full strings or just substrings.</param>
            /// <param name="wrap">Whether to wrap the search to the next or previous row.</param>
            /// <returns>Index of the row where the string was found, or -1 if the string was not found.</returns>
            public virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
            {
                return _gridModel.FindRow(strFind, rowStart, col, caseSensitive, fullMatch, wrap, false);
            }
            /// <summary>
            /// Searches for the next occurrence of an object in the grid, starting on a given row.
            /// </summary>
            /// <param name="objFind">Object to find.</param>
            /// <param name="rowStart">Row where the search should start.</param>
            /// <param name="col">Index of the column to search, or -1 to search all columns.</param>
            /// <param name="wrap">Whether to wrap the search to the next or previous row.</param>
            /// <returns>Index of the row where the object was found, or -1 if the object was not found.</returns>
            public virtual int FindRow(object objFind, int rowStart, int col, bool wrap)
            {
                return _gridModel.FindRow(objFind, rowStart, col, wrap);
            }
            /// <summary>
            /// Searches for the next occurrence of a string in the grid, starting on a given row.
            /// </summary>
            /// <param name="pattern">Regular expression to use for the search.</param>
            /// <param name="rowStart">Row where the search should start.</param>
            /// <param name="col">Index of the first column to search, or -1 to search all columns.</param>
            /// <param name="wrap">Whether to wrap the search to the next or previous row.</param>
            /// <returns>Index of the row where the string was found, or -1 if the string was not found.</returns>
            public virtual int FindRowRegex(string pattern, int rowStart, int col, bool wrap)
            {
                return _gridModel.FindRowRegex(pattern, rowStart, col, wrap);
            }
            /// <summary>
            /// Gets or sets whether the grid should paint its contents.
            /// </summary>
            /// <remarks>
            /// Use this property to prevent flicker while the grid is performing lengthy operations.
            /// </remarks>
            [C1Description("Redraw", "Gets or sets whether the grid should paint its contents.")]
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [C1Category("Behavior")]
            public bool Redraw
            {
                get
                {
                    // Redraw is true exactly when no update is pending.
                    return UpdateCount <= 0;
                }
                set
                {
                    if (value)
                    {
                        // Setting Redraw to true ends every nested update. Setting it to false
                        // enters at most one level, enough to bring the count above zero.
                        while (UpdateCount > 0)
                        {
                            EndUpdate();
                        }
                    }
                    else
                    {
                        while (UpdateCount <= 0)
                        {
                            BeginUpdate();
                        }
                    }
                }
            }
            /// <summary>
            /// Suspends painting and layout until the <see cref="EndUpdate"/> method is called.
            /// </summary>
            /// <remarks>
            /// Use this method to prevent flicker while the grid is performing lengthy operations.
            /// <code>try { flex.BeginUpdate(); … } finally { flex.EndUpdate(); }</code>
            /// </remarks>
            public override void BeginUpdate()
            {
                base.BeginUpdate();
                if (_gridModel != null)
                {
                    // The model's update count is kept equal to the control's, so model operations
                    // also know that painting is suspended.
                    _gridModel.UpdateCount = UpdateCount;
                }
            }
            /// <summary>
            /// Resumes painting and layout after painting is suspended by the <see cref="BeginUpdate"/> method,
            /// and updates the grid.
            /// </summary>
            public override void EndUpdate()
            {
                base.EndUpdate();

                // Deferred layout work runs only when the outermost update ends: footers, scroll
                // size, view range and unused styles.
                if (UpdateCount <= 0)
                {
                    UpdateFooters();
                    UpdateScrollSize();
                    UpdateViewRange();
                    Styles.ClearUnused();
                }
                if (_gridModel != null)
                {
                    _gridModel.UpdateCount = UpdateCount;
                }
            }
            /// <summary>
            /// Gets or sets whether the control should fire the OwnerDrawCell event.
            /// </summary>
            [C1Description("DrawMode", "Gets or sets whether the control should fire the OwnerDrawCell event.")]
            [DefaultValue(DrawModeEnum.Normal)]
            [C1Category("Behavior")]
            public DrawModeEnum DrawMode
            {
                get
                {
                    return _drawMode;
                }
                set
                {
                    if (_drawMode == value)
                    {
                        return;
                    }
                    _drawMode = value;
                    Invalidate();
                }
            }
            /// <summary>
            /// Gets or sets whether the control should use an off-screen buffer when painting
            /// to reduce flicker.
            /// </summary>
            [C1Description("DoubleBuffer", "Gets or sets whether the control should use an off-screen buffer when painting to reduce flicker.")]
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public bool DoubleBuffer
            {
                get
                {
                    return GetStyle(ControlStyles.OptimizedDoubleBuffer);
                }
                set
                {
                    if (DoubleBuffer == value)
                    {
                        return;
                    }
                    SetStyle(ControlStyles.OptimizedDoubleBuffer, value);
                }
            }
            /// <summary>
            /// Gets or sets special two-character separators used when copying and pasting multiple-cell selections.
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public string ClipSeparators
            {
                get
                {
                    return _gridModel._clipSeparators;
                }
                set
                {
                    // Requires exactly two different characters, the column separator and the row
                    // separator. Null is rejected.
                    if (value == null || value.Length != 2 || value[0] == value[1])
                    {
                        throw new ArgumentException(RuntimeStrings.Errors.ClipSeparatorsMustBeDistinctChars);
                    }
                    _gridModel._clipSeparators = value;
                }
            }
            /// <summary>
            /// Gets or sets the content of the selection using tabs and carriage returns to 
            /// separate rows and columns.
            /// </summary>
            /// <remarks>
            /// This property controls the Windows clipboard content.
            /// </remarks>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public string Clip
            {
                get
                {
                    // In ListBox selection mode, the clipboard text is built from the selected
                    // rows instead of from cell ranges.
                    if (SelectionMode != SelectionModeEnum.ListBox)
                    {
                        return _gridModel.GetClipRange(GetSelections(), ClipboardCopyMode, false, true);
                    }
                    else
                    {
                        return _gridModel.GetClipSelRows(ClipboardCopyMode, false);
                    }
                }
                set
                {
                    //QIT 308716: Invalid Cast Exception on paste
                    SetClipRange(SelHandler.GetClipRange(), value, false, true, true);
                }
            }
            internal Size SetClipRange(CellRange rg, string s, bool sysSep, bool force, bool skipLastEmptyRow, bool throwInvalidCastException = true)
            {
                return _gridModel.SetClipRange(this, rg, s, sysSep, force, skipLastEmptyRow, throwInvalidCastException);
            }
            /// <summary>
            /// Clears a range of cells.
            /// </summary>
            /// <param name="clearFlags">One of the <see cref="ClearFlags"/> enumeration values.</param>
            /// <param name="rg">A <see cref="CellRange"/> that indicates the range of cells to clear.</param>
            /// <remarks>
            /// This method clears the specified cells without affecting other cells.
            /// To clear the entire grid, including fixed and non-fixed cells, use the
            /// <see cref="Clear()"/> method. To remove rows or columns, use the
            /// <see cref="Rows.Remove"/> and <see cref="Cols.Remove"/> methods.
            /// </remarks>
            public void Clear(ClearFlags clearFlags, CellRange rg)
            {
                // Any pending edit is committed first, so the edited value is not written back
                // into a cell after it has been cleared.
                FinishEditing();
                if ((clearFlags & ClearFlags.Filter) != 0)
                {
                    bool hasFilters = false;
                    // Out-of-range or null columns are skipped. Filters are reapplied only when at
                    // least one active filter was actually reset.
                    for (int i = rg.LeftCol; i <= rg.RightCol; i++)
                    {
                        var cols = Cols;
                        if (cols != null && 0 <= i && i < cols.Count)
                        {
                            Column col = cols[i];
                            if (col != null)
                            {
                                var filter = col.Filter;
                                if (filter != null)
                                {
                                    if (filter.IsActive)
                                    {
                                        filter.Reset();
                                        hasFilters = true;
                                    }
                                }
                            }
                        }
                    }
                    if (hasFilters)
                    {
                        ApplyFilters();
                    }
                }
                _gridModel.Clear(clearFlags, rg);
            }

            /// <summary>
            /// Clears a range of cells.
            /// </summary>
            /// <param name="clearFlags">One of the <see cref="ClearFlags"/> enumeration values.</param>
            /// <param name="topRow">Index of the first row in the range to clear.</param>
            /// <param name="leftCol">Index of the first column in the range to clear.</param>
            /// <param name="bottomRow">Index of the last row in the range to clear.</param>
            /// <param name="rightCol">Index of the last column in the range to clear.</param>
            /// <remarks>
            /// This method clears the specified cells without affecting other cells.
            /// To clear the entire grid, including fixed and non-fixed cells, use the
            /// <see cref="Clear()"/> method. To remove rows or columns, use the
            /// <see cref="Rows.Remove"/> and <see cref="Cols.Remove"/> methods.
            /// </remarks>
            public void Clear(ClearFlags clearFlags, int topRow, int leftCol, int bottomRow, int rightCol)
            {
                Clear(clearFlags, new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol));
            }
            /// <summary>
            /// Clears the specified cell.
            /// </summary>
            /// <param name="clearFlags">One of the <see cref="ClearFlags"/> enumeration values.</param>
            /// <param name="row">Index of the row to clear.</param>
            /// <param name="col">Index of the column to clear.</param>
            /// <remarks>
            /// This method clears a specified cell without affecting other cells.
            /// To clear the entire grid, including fixed and non-fixed cells, use the
            /// <see cref="Clear()"/> method. To remove rows or columns, use the
            /// <see cref="Rows.Remove"/> and <see cref="Cols.Remove"/> methods.
            /// </remarks>
            public void Clear(ClearFlags clearFlags, int row, int col)
            {
                Clear(clearFlags, new CellRange(_gridModel, row, col, row, col));
            }
            /// <summary>
            /// Clears the entire contents of the control.
            /// </summary>
            /// <param name="clearFlags">One of the <see cref="ClearFlags"/> enumeration values.</param>
            /// <remarks>
            /// This method clears non-fixed cells as well as fixed row/column headers.
            /// To clear a range of cells, use the <see cref="Clear(ClearFlags,CellRange)"/> method.
            /// To remove rows or columns, use the
            /// <see cref="Rows.Remove"/> and <see cref="Cols.Remove"/> methods.
            /// </remarks>
            public void Clear(ClearFlags clearFlags)
            {
                if (_gridModel != null)
                {
                    // Covers every row and column, including the fixed ones.
                    Clear(clearFlags, new CellRange(_gridModel, 0, 0, Rows.Count - 1, Cols.Count - 1));
                }
            }
            /// <summary>
            /// Clears the entire contents of the control.
            /// </summary>
            /// <remarks>
            /// This method clears non-fixed cells as well as fixed row/column headers.
            /// To clear a range of cells, use the <see cref="Clear(ClearFlags,CellRange)"/> method.
            /// To remove rows or columns, use the
            /// <see cref="Rows.Remove"/> and <see cref="Cols.Remove"/> methods.
            /// </remarks>
            public virtual void Clear()
            {
                Clear(ClearFlags.All);
            }

            /// <summary>
            /// Creates a new <see cref="CellRange"/> object.
            /// </summary>
            /// <param name="row">Index of the row to insert into the <see cref="CellRange"/>.</param>
            /// <param name="col">Index of the column to insert into the <see cref="CellRange"/>.</param>
            /// <returns>A <see cref="CellRange"/>.</returns>
            public CellRange GetCellRange(int row, int col)
            {
                return new CellRange(_gridModel, row, col);
            }

            /// <summary>
            /// Creates a new <see cref="CellRange"/> object.
            /// </summary>
            /// <param name="topRow">Index of the first row to definite the boundaries of the <see cref="CellRange"/>.</param>
            /// <param name="leftCol">Index of the first column to definite the boundaries of the <see cref="CellRange"/>.</param>
            /// <param name="bottomRow">Index of the last row to definite the boundaries of the <see cref="CellRange"/>.</param>
            /// <param name="rightCol">Index of the last column to definite the boundaries of the <see cref="CellRange"/>.</param>
            /// <returns>A <see cref="CellRange"/>.</returns>
            public CellRange GetCellRange(int topRow, int leftCol, int bottomRow, int rightCol)
            {
                return new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
            }

            /// <summary>
            /// Creates an enhanced metafile image of the entire control.
            /// </summary>
            /// <returns>A <see cref="Metafile"/>containing the image.</returns>
            public Image CreateImage()
            {
                return CreateImage(0, 0, Rows.Count - 1, Cols.Count - 1);
            }
            /// <summary>
            /// Creates an enhanced metafile image of a range of cells.
            /// </summary>
            /// <param name="topRow">Index of the first row in the range to paint.</param>
            /// <param name="leftCol">Index of the first column in the range to paint.</param>
            /// <param name="bottomRow">Index of the last row in the range to paint.</param>
            /// <param name="rightCol">Index of the last column in the range to paint.</param>
            /// <returns>A <see cref="Metafile"/>containing the image.</returns>
            /// <remarks>
            /// The image takes into account cells that are hidden (using the <see cref="Row.Visible"/>
            /// and <see cref="Col.Visible"/> properties), and those that have height or width equal to zero.
            /// </remarks>
            public Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol)
            {
                var rg = new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
                return CreateImage(rg);
            }
            /// <summary>
            /// Creates an enhanced metafile image of a range of cells.
            /// </summary>
            /// <param name="rg">A <see cref="CellRange"/> that indicates the range of cells to paint.</param>
            /// <returns>A <see cref="Metafile"/>containing the image.</returns>
            public Image CreateImage(CellRange rg)
            {
                return CreateImage(rg, EmfType.EmfOnly);
            }

            /// <summary>
            /// Creates an enhanced metafile image of a range of cells.
            /// </summary>
            /// <param name="topRow">Index of the first row in the range to paint.</param>
            /// <param name="leftCol">Index of the first column in the range to paint.</param>
            /// <param name="bottomRow">Index of the last row in the range to paint.</param>
            /// <param name="rightCol">Index of the last column in the range to paint.</param>
            /// <param name="emfType">The <see cref="EmfType"/> of the created image.</param>
            /// <returns>A <see cref="Metafile"/>containing the image.</returns>
            public Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol, EmfType emfType)
            {
                var rg = new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
                return CreateImage(rg, emfType);
            }

            /// <summary>
            /// Creates an enhanced metafile image of a range of cells.
            /// </summary>
            /// <param name="rg">A <see cref="CellRange"/> that indicates the range of cells to paint.</param>
            /// <param name="emfType">The <see cref="EmfType"/> of the created image.</param>
            /// <param name="colorMode">A <see cref="DrawColorMode"/> value that  specifies how to draw cells.</param>
            /// <returns>A <see cref="Metafile"/>containing the image.</returns>
            /// <remarks>
            /// Cells are clipped to the cell boundaries, so for example the text written in a cell will
            /// not "bleed" into the next cell(s).
            /// </remarks>
            public Image CreateImage(CellRange rg, EmfType emfType, DrawColorMode colorMode = DrawColorMode.Color)
            {
                // Builds an image by temporarily hiding the rows and columns outside the range, so
                // that every cell from 0 to r2/c2 can be painted at its laid-out position.
                // Painting happens between BeginUpdate and EndUpdate, so hiding and restoring
                // cells does not repaint the control on screen. The EndUpdate in the finally block
                // always runs, but the Visible restore near the end runs only when no exception is
                // thrown before it.
                Metafile img = null;
                try
                {
                    //QIT 358331, 358365): Creating images should not trigger any event (EditChanged, 
                    //RowColChange, etc).
                    //do:
                    //1. begin grid udpate to re-render.
                    BeginUpdate();

                    //2. Set Visible = false the cells which are outside CellRange.
                    int r, c;
                    List<int> rowsToShow = new List<int>();
                    List<int> colsToShow = new List<int>();
                    rg.Normalize();
                    // Hiding is skipped when the range starts at row 0 and ends at the last row.
                    // Fixed and frozen rows are never hidden, so headers still appear above a
                    // partial range. For example, with one fixed row and a range of rows 5..8,
                    // rows 1..4 are hidden and rows 0 and 5..8 are drawn.
                    if (rg.r1 > 0 || rg.r2 < Rows.Count - 1)
                    {
                        r = Rows.Fixed + Rows.Frozen;
                        // The loop stops at r2, so rows after the range stay visible. They fall
                        // outside the image rectangle because its bottom is set from Rows[r2].
                        for (; r <= rg.r2; r++)
                        {
                            if (Rows[r].Visible)
                            {
                                if (!rg.ContainsRow(r))
                                {
                                    Rows[r].Visible = false;
                                    // Only rows that this method hid are recorded, so rows the
                                    // user had already hidden stay hidden after the restore.
                                    rowsToShow.Add(r);
                                }
                            }
                        }
                    }
                    // Columns use the same rule as rows: fixed and frozen columns are kept, and
                    // only visible columns outside the range are hidden and recorded.
                    if (rg.c1 > 0 || rg.c2 < Cols.Count - 1)
                    {
                        c = Cols.Fixed + Cols.Frozen;
                        for (; c <= rg.c2; c++)
                        {
                            if (Cols[c].Visible)
                            {
                                if (!rg.ContainsCol(c))
                                {
                                    Cols[c].Visible = false;
                                    colsToShow.Add(c);
                                }
                            }
                        }
                    }

                    // The bounds are computed after hiding, so Right and Bottom reflect the
                    // collapsed layout. The image spans from the origin to the far edge of the
                    // last cell in the range.
                    Rectangle rc = new Rectangle(0, 0, Cols[rg.c2].Right, Rows[rg.r2].Bottom);
                    // A zero width or height is raised to 1. This covers an empty or fully hidden
                    // range and keeps the metafile frame from being degenerate.
                    if (rc.Width == 0) { rc.Width = 1; }
                    if (rc.Height == 0) { rc.Height = 1; }

                    using (Graphics g = CreateGraphics())
                    {
                        g.PageUnit = GraphicsUnit.Pixel;
                        // The metafile is created against the control's device context so that it
                        // gets a reference resolution. The context is released as soon as the
                        // metafile exists, before anything is drawn into it.
                        IntPtr hdc = g.GetHdc();
                        img = new Metafile(hdc, rc, MetafileFrameUnit.Pixel, emfType);
                        g.ReleaseHdc(hdc);
                    }

                    // A second Graphics on the metafile records the actual drawing. It must be
                    // disposed before the metafile data is read below, so that the recording is
                    // complete.
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        Brush eraseBrush = Styles.Normal.BackColorBrush;
                        if (colorMode == DrawColorMode.Grayscale)
                            eraseBrush = C1.Win.BrateTra.Util.RenderUtils.ConvertToGrayscale(Styles.Normal.BackColorBrush);
                        g.FillRectangle(eraseBrush, rc);

                        // SkipBrush holds the erase brush while cells are drawn and is cleared
                        // afterwards. It is cleared before the grayscale brush is disposed, so no
                        // reference to a disposed brush is kept.
                        SkipBrush = eraseBrush;
                        rg.Normalize();
                        // draw cells inside rg range
                        for (r = 0; r <= rg.r2; r++)
                        {
                            // Rows with zero display height are skipped entirely, so no per-column
                            // work is done for them.
                            if (Rows[r].HeightDisplay > 0)
                            {
                                for (c = 0; c <= rg.c2; c++)
                                {
                                    DrawCellImage(g, r, c, rc, colorMode);
                                }
                            }
                        }
                        // In grayscale mode, converted images are cached during drawing. The cache
                        // is cleared once the image is finished so it does not outlive this call.
                        GridModel._styles._styleCtx.ClearGrayscaleImageCache();
                        SkipBrush = null;
                        // Only the grayscale brush was created here; the normal brush belongs to
                        // the style and must not be disposed.
                        if (colorMode == DrawColorMode.Grayscale)
                        {
                            eraseBrush.Dispose();
                        }

                        // The EmptyArea border is drawn around the whole image. Its left edge,
                        // right edge and top edge are then drawn again as 1-pixel strips.
                        SellaRex style = Styles[SellaRexEnum.EmptyArea];
                        if(style.Border.Style != BorderStyleEnum.None)
                        {
                            style._style.Render(g, rc, string.Empty, null, RenderFlags.Border, colorMode);
                            Rectangle edge = rc;
                            edge.Width = 1;
                            style._style.Render(g, edge, string.Empty, null, RenderFlags.Border, colorMode);
                            edge.X = rc.Right - 1;
                            style._style.Render(g, edge, string.Empty, null, RenderFlags.Border, colorMode);
                            edge = rc;
                            edge.Height = 1;
                            style._style.Render(g, edge, string.Empty, null, RenderFlags.Border, colorMode);
                        }
                    }

                    if (img != null)
                    {
                        // The recorded metafile is copied to bytes and reloaded from memory. This
                        // detaches the returned image from the device context it was recorded
                        // against.
                        byte[] rgbyte = Win32.GetMetafileData(img);
                        img.Dispose();
                        img = Win32.ReadMetafileFromMemory(rgbyte);
                    }

                    //3. Restore the cells Visible = false changed in 2.
                    foreach (int i in rowsToShow)
                    {
                        Rows[i].Visible = true;
                    }

                    foreach (int i in colsToShow)
                    {
                        Cols[i].Visible = true;
                    }
                }
                finally
                {
                    //4. Restore grid update (EndUpdate).
                    EndUpdate();
                }

                return img;
            }

            /// <summary>
            /// Overridden to draw supplementary elements such as sparklines, images, etc.
            /// </summary>
            /// <param name="g">Graphics object used to draw the cell.</param>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="rcBounds">The cell boundaries.</param>
            /// <remarks>
            /// Cells are clipped to the cell boundaries, so for example the text written in a cell will
            /// not "bleed" into the next cell(s).
            /// </remarks>
            protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
            {
                DrawCellImage(g, row, col, rcBounds, DrawColorMode.Color);
            }

            /// <summary>
            /// Overridden to draw supplementary elements such as sparklines, images, etc.
            /// </summary>
            /// <param name="g">Graphics object used to draw the cell.</param>
            /// <param name="row">Index of the row that contains the cell.</param>
            /// <param name="col">Index of the column that contains the cell.</param>
            /// <param name="rcBounds">The cell boundaries.</param>
            /// <param name="colorMode">Color mode.</param>
            protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds, DrawColorMode colorMode)
            {
                Rectangle rc = _gridModel.GetCellRect(row, col);
                rc.Intersect(rcBounds);
                // Cells that are hidden or outside the image rectangle have zero width or height
                // after the intersection and are skipped.
                if (rc.Width == 0 || rc.Height == 0)
                    return;
                // In right-to-left layout, X is mirrored within the image width, so the first
                // column is drawn at the right edge.
                if (Rtl)
                    rc.X = rcBounds.Width - rc.Width - rc.X;

                Image img;
                CheckEnum ck;
                string text = GetDataDisplay(row, col, out img, out ck);
                C1.Win.BrateTra.Util.Styles.Style style = GetStyleDisplay(row, col);
                IList<CharacterRange> matches = GetSearchDisplay(text, row, col);
                Sparkline sparkline = null;
                if (Cols[col].ShowSparkline)
                {
                    sparkline = Cols[col].Sparkline;
                    // Each cell assigns its own value to the column's shared Sparkline instance
                    // just before drawing it.
                    sparkline.Data = GetData(row, col);
                }
                DrawCell(g, row, col, style, rc, text, matches, img, ck, sparkline, colorMode);
            }

            /// <summary>
            /// Gets a reference to the cell editor that is currently active.
            /// </summary>
            [C1Description("Editor", "Gets or sets a reference to the cell editor that is currently active.")]
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public Control Editor
            {
                get
                {
                    return EditHandler.Editor;
                }
                set
                {
                    // The editor can be replaced only while start-edit handling is in progress.
                    if (!_onStartEdit)
                    {
                        throw new ApplicationException(RuntimeStrings.Errors.EditorCannotBeSet);
                    }
                    EditHandler.Editor = value;
                }
            }
            /// <summary>
            /// Gets or sets a value indicating whether the grid should treat empty strings as null values.
            /// </summary>
            [C1Description("EmptyAsNull", "If True then empty strings from editor are interpreted as null values.")]
            [DefaultValue(false)]
            public bool EmptyAsNull
            {
                get
                {
                    return _emptyAsNull;
                }
                set
                {
                    if (_emptyAsNull != value)
                    {
                        _emptyAsNull = value;
                    }
                }
            }
            /// <summary>
            /// Gets or sets the list of items to be used by the drop-down editor.
            /// </summary>
            /// <remarks>
            /// Also, you may use the <b>DataMap</b> which is stored in a <b>Cell</b> object
            /// to override the <b>ComboList</b> or <b>EditMap</b> properties.
            /// </remarks>
            [C1Description("ComboList", "Gets or sets the list of items to be used by the drop-down editor.")]
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public string ComboList
            {
                get
                {
                    return _gridModel._comboList;
                }
                set
                {
                    // An empty string is stored as null, so having no list and having an empty
                    // list behave the same.
                    _gridModel._comboList = (value != null && value.Length > 0) ? value : null;
                }
            }
            /// <summary>
            /// Gets or sets the input mask to use when editing cells. 
            /// </summary>
            /// <remarks>
            /// Also, you may use the <b>DataMap</b> which is stored in a <b>Cell</b> object
            /// to override the <b>ComboList</b> or <b>EditMap</b> properties.
            /// </remarks>
            [C1Description("EditMask", "Gets or sets the input mask to use when editing cells.")]
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Editor(typeof(Design.InputMaskEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public string EditMask
            {
                get
                {
                    return _gridModel._editMask;
                }
                set
                {
                    // An empty mask is stored as null, which means no mask.
                    _gridModel._editMask = (value != null && value.Length > 0) ? value : null;
                }
            }

            /// <summary>
            /// Starts editing the specified cell.
            /// </summary>
            /// <param name="row">Index of the row containing the cell to be edited.</param>
            /// <param name="col">Index of the column containing the cell to be edited.</param>
            /// <param name="key">The key that triggered the editing.</param>
            /// <returns>True if the editing was successful.</returns>
            public virtual bool StartEditing(int row, int col, char key)
            {
                return StartEditing(row, col, key, true);
            }

            /// <summary>
            /// Starts editing the specified cell.
            /// </summary>
            /// <param name="row">Index of the row containing the cell to be edited.</param>
            /// <param name="col">Index of the column containing the cell to be edited.</param>
            /// <param name="key">The key that triggered the editing.</param>
            /// <param name="ptMouse">The position of the mouse pointer, in client coordinates.</param>
            /// <returns>True if the editing was successful.</returns>
            public virtual bool StartEditing(int row, int col, char key, Point ptMouse)
            {
                return StartEditing(row, col, key, true, ptMouse, true);
            }

            /// <summary>
            /// Starts editing the specified cell.
            /// </summary>
            /// <param name="row">Index of the row containing the cell to be edited.</param>
            /// <param name="col">Index of the column containing the cell to be edited.</param>
            /// <returns>True if the editing was successful.</returns>
            public bool StartEditing(int row, int col)
            {
                // A carriage return as the key means editing was started without a typed
                // character.
                return StartEditing(row, col, '\r', true);
            }

            /// <summary>
            /// Starts editing the current cell.
            /// </summary>
            /// <returns>True if the editing was successful.</returns>
            public bool StartEditing()
            {
                return StartEditing(Row, Col, '\r', true);
            }

            /// <summary>
            /// Determines whether the editor should be dropped, causing the new value to be committed.
            /// </summary>
            /// <returns>True if the changes are committed; false if the changes are cancelled.</returns>
            public bool FinishEditing()
            {
                return FinishEditing(false);
            }

            /// <summary>
            /// Determines whether the editor should be dropped, causing the new value to be committed.
            /// </summary>
            /// <param name="cancel">Whether the editing should be cancelled.</param>
            /// <returns>True if the changes are committed; false if the changes are cancelled.</returns>
            public bool FinishEditing(bool cancel)
            {
                // Returns false when there is no edit handler.
                return EditHandler?.FinishEditing(cancel) ?? false;
            }

            protected internal virtual bool StartEditing(int row, int col, char key, bool force)
            {
                return StartEditing(row, col, key, force, Point.Empty, false);
            }

            protected internal virtual bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
            {
                // The mouse overload passes a null character with force set to false, so the start
                // can be declined.
                return StartEditing(row, col, '\0', false, ptMouse, dblClick);
            }

            #endregion
        }
}
