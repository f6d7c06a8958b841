/*
 * Binds a tree-structured task grid to the owning view's task model and keeps it in step with that
 * view and its chart. Rebind resets the data source, then runs ApplyColumnFormats, which copies
 * format and width from the view's column definitions, and ApplyRowStyles, which styles rows by
 * task type and ends in UpdateRowHeights. UpdateRowHeights sizes the rows, mirrors those heights
 * to the chart rows and restores the cell and scroll position that Rebind saved. The owner-draw
 * handler fills the ID column and indents the tree column, then uses the cell recorded by the
 * edit, selection and resize handlers through the _editingEnded and _editingStarted flags. Column
 * drags and resizes are written back to the view's column collection, which holds hidden columns
 * the grid lacks, so grid index col maps to the col-th visible view column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// This class represents grid control that inherits from <see cref="BrateTra"/> and provides
    /// some gantt view specific functionality.
    /// </summary>
    /// <remarks>
    /// This class is only an infrastructure class and is not intended to be used directly from your code.
    /// </remarks>
    internal partial class GanttGrid : GanttGridBase
    {
        // set while a dragged column is moved in the view's column collection
        private bool _itemtMoved;
        /// <summary>
        /// Cell recorded by the edit, selection and resize handlers, consumed by the next
        /// OnOwnerDrawCell call and saved by Rebind.
        /// </summary>
        private int _currentColumnIndex;
        private int _currentRowIndex;
        /// <summary>
        /// When true, the next owner-draw call reselects the recorded cell and then clears the
        /// flag.
        /// </summary>
        private bool _editingEnded;
        /// <summary>
        /// When true, the next owner-draw call scrolls the recorded cell into view and then clears
        /// the flag.
        /// </summary>
        private bool _editingStarted;
        /// <summary>
        /// True only while Rebind runs; its previous value is restored afterwards, so a nested call
        /// keeps the outer state.
        /// </summary>
        private bool _isRebinding;
        /// <summary>
        /// Bold fonts created and owned by CreateGroupStyle and CreateSummaryStyle, disposed when
        /// those styles are rebuilt.
        /// </summary>
        private Font _groupFont;
        private Font _summaryFont;
        /// <summary>
        /// Scroll state saved by Rebind and applied once by the next UpdateRowHeights, which then
        /// clears _scrollCompletionRequired.
        /// </summary>
        private System.Drawing.Point _scrollPosition;
        private bool _scrollCompletionRequired;
        private int _scrollCompleteColumn;
        private int _scrollCompleteRow;
        /// <summary>
        /// True only during SetDataEdit, reported by IsSettingData.
        /// </summary>
        private bool _isDownLevel;

        /// <summary>
        /// Holds measured font heights keyed by Font, filled by GetMeasuredHeight.
        /// </summary>
        private System.Collections.Hashtable _imageSizes = new System.Collections.Hashtable();

        // widths of the other selected columns, captured before a column resize
        private Dictionary<int, int> _RecentChangedColumnWidths = new Dictionary<int, int>();

        /// <summary>
        /// Glyph drawn in the ID column of tasks whose PercentComplete equals 1.
        /// </summary>
        private Image _imageTaskCompleted = Framework.ResourceLoader.GetImage(typeof(GanttGrid).Assembly, "TaskCompleted.png");
        // ctor
        public GanttGrid()
        {
        }

        #region ** internals

        /// <summary>
        /// Reports whether an edit or column resize is waiting for the next owner-draw call to
        /// reselect its cell.
        /// </summary>
        internal bool HasPendingSelect()
        {
            return _editingEnded;
        }

        internal bool IsRebinding()
        {
            return _isRebinding;
        }

        internal bool IsSettingData()
        {
            return _isDownLevel;
        }

        /// <summary>
        /// Rebuilds the grid (and optionally the chart) from the current TaskModel while keeping
        /// the selection, current cell and scroll position.
        /// </summary>
        internal void Rebind(bool refreshChartDataSource)
        {
            // skip while a dragged column is being moved
            if (!_itemtMoved && OwnerView() != null)
            {
                // Current cell and scroll offset are stored for UpdateRowHeights, which
                // ApplyRowStyles calls later in this method; it restores them once the new rows
                // have their heights.
                bool wasRebinding = _isRebinding;
                int savedcol = (int)_currentColumnIndex;
                int savedrow = (int)_currentRowIndex;
                _scrollCompleteColumn = savedcol;
                _scrollCompleteRow = savedrow;
                _scrollPosition = ScrollPosition;
                _scrollCompletionRequired = true;
                try
                {
                    TaskModel src = OwnerView().Project.TaskModel;
                    // The selection is read before the data source is reset, because rebinding
                    // rebuilds the rows and columns it refers to.
                    CellRange range = this.Selection;

                    _isRebinding = true;

                    this.BeginUpdate();
                    // Setting null before the model forces a full rebind even though the same
                    // TaskModel instance is assigned again.
                    base.DataSource = null;
                    base.DataSource = src;

                    if (refreshChartDataSource)
                    {
                        var ch = OwnerView().Chart;
                        ch.DataSource = null;
                        ch.DataSource = src;
                    }

                    // attach documents to table columns(apply text trimming, alignment, set allowediting etc)
                    ApplyColumnFormats();

                    // finish table initialiaztion, attach sellarexs to table rows (actually to avoid row height problems).
                    ApplyRowStyles();
                    // Formatting and row heights are applied inside the update block so the grid
                    // repaints once.
                    this.EndUpdate();

                    // attempt to select older current range
                    if (IsCellValid(range.r1, range.c1) && IsCellValid(range.r2, range.c2))
                    {
                        // The old range is reselected only if both corners still exist; after
                        // tasks are removed it may point past the last row.
                        this.Select(range);
                    }
                }
                finally
                {
                    // Restoring the saved value rather than writing false keeps an outer Rebind
                    // flagged when calls nest.
                    _isRebinding = wasRebinding;
                }
            }
        }

        /// <summary>
        /// Matches each grid column to a view column whose Caption equals the grid column's Name
        /// and copies editor, format, alignment and width from it.
        /// </summary>
        internal void ApplyColumnFormats()
        {
            String colName = string.Empty;
            var cols = OwnerView().Columns;
            foreach (C1.Win.BrateTra.Column col in this.Cols)
            {
                colName = col.Name;
                // An unnamed column, such as the fixed ID column, is centred and made read-only,
                // and none of the shared styling below is applied to it.
                if (colName.Length == 0)
                {
                    col.TextAlign = TextAlignEnum.CenterTop;
                    col.AllowEditing = false;
                    continue;
                }
                BaseColumn columnObj = null;
                // in normal mode can't be two equal columns. But in split mode the table can contain up to 3 columns with the same name   
                foreach (BaseColumn item in cols)
                {
                    // find sample for data drawing obj - 'Document'
                    if (item.Visible && item.Caption == colName)
                    {
                        // Only the first visible view column with a matching caption is examined:
                        // every path ends in a break, so a later match is ignored.
                        TaskPropertyColumn tpc = item as TaskPropertyColumn;
                        if (tpc != null && tpc.Property != TaskProperty.None)
                        {
                            columnObj = tpc;
                            //-----------------------------------------------------------------------------
                            // edit mask, format.

                            if (tpc.Property == TaskProperty.Mode)
                            {
                                // Enum-valued properties get a DataMap that shows localized text
                                // for each value instead of the raw enum name.
                                Dictionary<TaskMode, String> map = new Dictionary<TaskMode, string>();
                                map.Add(TaskMode.Automatic, C1.Win.RenvaLin.Localization.Strings.Common.Auto);
                                map.Add(TaskMode.Manual, C1.Win.RenvaLin.Localization.Strings.Common.Manual);
                                col.DataMap = map;
                            }
                            else if (tpc.Property == TaskProperty.Start || tpc.Property == TaskProperty.Finish || tpc.Property == TaskProperty.ConstraintDate)
                                col.Format = OwnerView().Schedule.GetFormatString();
                            else if (tpc.Property == TaskProperty.Deadline)
                                col.Format = OwnerView().Schedule.GetFormatString();
                            else if (tpc.Property == TaskProperty.DurationUnits)
                            {
                                Dictionary<DurationUnits, String> map = new Dictionary<DurationUnits, string>();
                                map.Add(DurationUnits.Minutes, C1.Win.RenvaLin.Localization.Strings.Task.DurationUnits_Minutes);
                                map.Add(DurationUnits.Hours, C1.Win.RenvaLin.Localization.Strings.Task.DurationUnits_Hours);
                                map.Add(DurationUnits.Days, C1.Win.RenvaLin.Localization.Strings.Task.DurationUnits_Days);
                                map.Add(DurationUnits.Weeks, C1.Win.RenvaLin.Localization.Strings.Task.DurationUnits_Weeks);
                                map.Add(DurationUnits.Months, C1.Win.RenvaLin.Localization.Strings.Task.DurationUnits_Months);
                                col.DataMap = map;
                            }
                            else if (tpc.Property == TaskProperty.ConstraintType)
                            {
                                Dictionary<ConstraintType, String> map = new Dictionary<ConstraintType, string>();
                                map.Add(ConstraintType.Default, C1.Win.RenvaLin.Localization.Strings.Common.Default);
                                map.Add(ConstraintType.StartNoEarlierThan, C1.Win.RenvaLin.Localization.Strings.Task.ConstraintType_StartNoEarlier);
                                map.Add(ConstraintType.StartNoLaterThan, C1.Win.RenvaLin.Localization.Strings.Task.ConstraintType_StartNoLater);
                                map.Add(ConstraintType.FinishNoEarlierThan, C1.Win.RenvaLin.Localization.Strings.Task.ConstraintType_FinishNoEarlier);
                                map.Add(ConstraintType.FinishNoLaterThan, C1.Win.RenvaLin.Localization.Strings.Task.ConstraintType_FinishNoLater);
                                map.Add(ConstraintType.MustStartOn, C1.Win.RenvaLin.Localization.Strings.Task.ConstraintType_MustStartOn);
                                map.Add(ConstraintType.MustFinishOn, C1.Win.RenvaLin.Localization.Strings.Task.ConstraintType_MustFinishOn);
                                col.DataMap = map;
                            }

                            // editor
                            switch (tpc.Property)
                            {
                                // Predecessors, ResourceNames and Calendar get one editor string
                                // and Notes another; OnCellButtonClick maps the same four
                                // properties to their editors.
                                case TaskProperty.Predecessors:
                                case TaskProperty.ResourceNames:
                                case TaskProperty.Calendar:
                                    col.ComboList = "...";
                                    break;
                                case TaskProperty.Notes:
                                    col.ComboList = "|...";
                                    break;

                            }

                            break;// take 1st column
                        }
                        else if (item is CustomFieldColumn)
                        {
                            // IsNumeric dependent?(check validity?), mask by Format
                            col.Format = (item as CustomFieldColumn).Format;
                            // A custom-field column has no TaskProperty, but it is still kept as
                            // columnObj so alignment and width are applied below.
                            columnObj = item;

                            break; // take 1st column
                        }
                        break;
                    }
                }
                // These settings apply to every named column, matched or not: top-aligned images,
                // word wrap with ellipsis in both the normal and fixed styles, and no sorting.
                col.StyleDisplay.ImageAlign = ImageAlignEnum.LeftTop;

                col.StyleDisplay.WordWrap = true;
                col.StyleDisplay.Trimming = System.Drawing.StringTrimming.EllipsisWord;
                col.StyleFixedDisplay.WordWrap = true;
                col.StyleFixedDisplay.Trimming = System.Drawing.StringTrimming.EllipsisWord;

                col.AllowSorting = false;


                if (columnObj != null)
                {
                    // Boolean custom fields are drawn as an image, so the image is centred.
                    if (columnObj is CustomFieldColumn && (columnObj as CustomFieldColumn).DataType == typeof(bool))
                        col.ImageAlign = ImageAlignEnum.CenterTop;

                    // Horizontal alignments map to the matching top-aligned TextAlignEnum; any
                    // other value leaves the current alignment unchanged.
                    switch (columnObj.TextAlign)
                    {
                        case System.Windows.Forms.HorizontalAlignment.Left:
                            col.TextAlign = TextAlignEnum.LeftTop;
                            break;
                        case System.Windows.Forms.HorizontalAlignment.Center:
                            col.TextAlign = TextAlignEnum.CenterTop;
                            break;
                        case System.Windows.Forms.HorizontalAlignment.Right:
                            col.TextAlign = TextAlignEnum.RightTop;
                            break;
                    }

                    // The view column's width is the source for the grid width;
                    // OnAfterResizeColumn copies widths back the other way.
                    col.Width = columnObj.Width;
                }
            }
            // end for cols
        }

        /// <summary>
        /// Sets every data row to the largest height any task needs, unless the task stores its own
        /// RowHeight, copies the heights to the chart and finishes any scroll restore left by
        /// Rebind.
        /// </summary>
        internal void UpdateRowHeights()
        {
            int maxHei = 0;
            // In split mode the chart shows the same rows beside the grid, so its row heights must
            // match.
            bool isSplitMode = OwnerView().ChartVisible;

            RowCollection rows = this.Rows;
            var chart = OwnerView().Chart;
            int[] heights = new int[rows.Count];

            // Row 0 is the caption row, as OnOwnerDrawCell shows, so the scan starts at 1.
            for (int i = 1; i < rows.Count; i++)
            {
                C1.Win.BrateTra.Row row = rows[i];
                BaseTask bo = (row.DataSource as BaseTask);
                if (bo == null) continue;

                int hei = 0;
                if (bo != null)
                {
                    // find maximum height required for texts of the row
                    BarType bt = bo.IdentifyBarType();
                    BarStyle bs = bo.GetStyle(bt);
                    int topID = bs.TopText1_ID;
                    int bottomID = bs.BottomText1_ID;
                    int leftID = bs.LeftText1_ID;
                    int rightID = bs.RightText1_ID;
                    int barHeight = bs.BarHeight;
                    // fill from Progress. this is for special Tasks only
                    if (bt == BarType.ManualTask || bt == BarType.AutoTask || bt == BarType.DurationOnly || bt == BarType.SummaryTask || bt == BarType.ProjectSummary)
                    {
                        BarStyle bsprogress = bo.GetStyle(BarType.Progress);
                        if (topID == 0) topID = bsprogress.TopText1_ID;
                        if (bottomID == 0) bottomID = bsprogress.BottomText1_ID;
                        if (leftID == 0) leftID = bsprogress.LeftText1_ID;
                        if (rightID == 0) rightID = bsprogress.RightText1_ID;
                    }

                    // fill Deadline
                    if (bo.Deadline != null)
                    {
                        BarStyle bsdeadline = bo.GetStyle(BarType.Deadline);
                        if (topID == 0) topID = bsdeadline.TopText1_ID;
                        if (bottomID == 0) bottomID = bsdeadline.BottomText1_ID;
                        if (leftID == 0) leftID = bsdeadline.LeftText1_ID;
                        if (rightID == 0) rightID = bsdeadline.RightText1_ID;
                    }

                    // fall back to height based on bar graphics
                    hei = Math.Max(19, barHeight + 19 - 11);
                    // Calculate height required by owner-drawn cells
                    hei = Math.Max(hei, GetMeasuredHeight((row.Style != null) ? row.Style.Font : row.StyleDisplay.Font));
                    // Before this loop hei is the bar-based height: at least 19, and 19 plus four
                    // for a bar height of 15. It is then raised to the height of the row font and
                    // of every field-style font.
                    foreach (FieldStyle fs in bo.FieldStyles)
                        hei = Math.Max(hei,GetMeasuredHeight(fs.Font));

                    // Text beside the bar needs only one line of the bar text font.
                    if ((leftID != 0 || rightID != 0) && OwnerView().BarTextFont != null)
                        hei = Math.Max(hei, OwnerView().BarTextFont.Height);

                    if (topID != 0 || bottomID != 0)
                    {
                        if (OwnerView().BarTextFont != null)
                        {
                            hei = Math.Max(hei, OwnerView().BarTextFont.Height + 6);
                        }

                        // Text above or below the bar enlarges the row with integer arithmetic: a
                        // 20-pixel height becomes 35 for one of the two slots and 50 for both.
                        if (topID == 0 || bottomID == 0)
                        {
                            // 1 line text height, compensate header and footer space
                            hei = hei * 7 / 4;
                        }
                        else
                        {
                            // 2 line text height
                            hei = hei * 10 / 4;
                        }
                    }

                    heights[i] = hei;
                    maxHei = Math.Max(maxHei, hei);
                }
            }

            RowCollection chartRows = chart.Rows;
            int chartRowsCount = chartRows.Count;
            this.BeginUpdate();
            chart.BeginUpdate();
            for (int i = 1; i < rows.Count; i++)
            {
                BaseTask bo = rows[i].DataSource as BaseTask;
                // A positive RowHeight, stored when the user resized the row, overrides the shared
                // maximum; -1 means none is stored.
                rows[i].HeightDisplay = bo != null && bo.RowHeight != -1 ? bo.RowHeight : maxHei;
                // The chart may have fewer rows than the grid, so only indices it has are copied.
                if (isSplitMode && i < chartRowsCount)
                {
                    chartRows[i].HeightDisplay = rows[i].HeightDisplay;
                }
            }
            this.EndUpdate();
            chart.EndUpdate();
            // Row heights change how many rows fit, so the view recalculates its visible rows
            // before the scroll is restored.
            OwnerView().AdjustVisibleRows();

            if (_scrollCompletionRequired)
            {
                // The saved cell is shown first and the exact scroll offset is then reapplied; the
                // chart takes only the vertical offset and keeps its own horizontal position.
                if (IsCellValid(_scrollCompleteRow, _scrollCompleteColumn))
                {
                    this.ShowCell(_scrollCompleteRow, _scrollCompleteColumn);
                    this.ScrollPosition = _scrollPosition;
                    chart.ScrollPosition = new System.Drawing.Point(chart.ScrollPosition.X, _scrollPosition.Y);
                }
                _scrollCompletionRequired = false;
            }
        }

        /// <summary>
        /// Returns font.Height, caching it per Font in _imageSizes; a missing key makes the
        /// Hashtable return null, which triggers the measurement.
        /// </summary>
        int GetMeasuredHeight(Font font)
        {
            // cache measured heights
            // this might be helpful in applications where too many different fonts used
            // for now we have only one font used most likely

            var hei = (int?)this._imageSizes[font];
            if (hei == null)
            {

                hei = font.Height;//IMPORTANT!
                this._imageSizes[font] = hei.Value;
            }
            return hei.Value;
        }

        /// <summary>
        /// Builds a rectangle of the cell's display size at the row's top with X left at 0, and
        /// returns the first of the glyphs GetCellGlyphs reports for it.
        /// </summary>
        internal Image GetCellImage(int row, int col)
        {
            Image image1 = null; Image image2 = null; Image image3 = null;
            Rectangle rcText = Rectangle.Empty;
            rcText.Width = this.Cols[col].WidthDisplay;
            rcText.Height = this.Rows[row].HeightDisplay;
            rcText.Y = this.Rows[row].Top;

            GetCellGlyphs(row, col, rcText, out image1, out image2, out image3);
            return image1;
        }

        /// <summary>
        /// Assigns each data row its style by task kind; UpdateRowHeights must follow because row
        /// height depends on the style's font.
        /// </summary>
        internal void ApplyRowStyles()
        {
            RowCollection rows = this.Rows;
            SellaRex csgroup = GetGroupStyle();
            SellaRex cssum = GetSummaryStyle();
            Task projectSummary = OwnerView().ProjectSummary;
            // Assign cell styles by BO type
            foreach (C1.Win.BrateTra.Row row in rows)
            {
                BaseTask task = (row.DataSource as BaseTask);
                if (task == null) continue;

                // Group tasks are checked first, so a group row always gets the group style, even
                // if it is also a summary.
                if (task is GroupTask2)
                {
                    row.Style = csgroup;
                }
                // the summary task and project summary are stylized! independently of summary predicate!
                else if (task.Summary || task == projectSummary)
                {
                    row.Style = task.Inactive ? GetSummaryInactiveStyle() : cssum;
                }
                else
                {
                    // Ordinary active rows get a null style, so they use the grid's default style.
                    row.Style = task.Inactive ? GetInactiveStyle() : null;
                }
            }

            UpdateRowHeights();
        }
        /// <summary>
        /// Returns the named style from the grid's Styles collection, building it on first use.
        /// </summary>
        internal SellaRex GetGroupStyle()
        {
            var cs = Styles["GroupStyle"];
            if (cs == null)
                cs = CreateGroupStyle();
            return cs;
        }

        internal SellaRex GetSummaryStyle()
        {
            var cs = Styles["SummaryStyle"];
            if (cs == null)
                cs = CreateSummaryStyle();
            return cs;
        }

        // Inactive style
        internal SellaRex GetInactiveStyle()
        {
            // The inactive style is created once from the "Normal" style with dark grey text.
            var cs = Styles["InactiveStyle"];
            if (cs == null)
            {
                cs = Styles.Add("InactiveStyle", "Normal");
                cs.ForeColor = System.Drawing.Color.DarkGray;
            }
            return cs;
        }

        // Summary inactive style

        internal SellaRex GetSummaryInactiveStyle()
        {
            // Built from the summary style, so it keeps the bold summary font and only the text
            // colour changes.
            var cs = Styles["SummaryInactiveStyle"];
            if (cs == null)
            {
                cs = Styles.Add("SummaryInactiveStyle", GetSummaryStyle());
                cs.ForeColor = System.Drawing.Color.DarkGray;
            }
            return cs;
        }

        // Creates group style
        internal SellaRex CreateGroupStyle()
        {
            var cs = Styles["GroupStyle"];
            if (cs == null)
            {
                cs = Styles.Add("GroupStyle");
            }
            else
            {
                // The style is detached from the old owned font before that font is disposed, so
                // the style never refers to a disposed font.
                if (_groupFont != null)
                {
                    cs.Font = null;
                    _groupFont.Dispose();
                    _groupFont = null;
                }
            }

            var groupFont = OwnerView().GroupFont ?? this.Font;
            // OR-ing Bold into the source style keeps italic or underline from the source font.
            _groupFont = new Font(groupFont.FontFamily, groupFont.Size, FontStyle.Bold | groupFont.Style);
            cs.Font = _groupFont;
            cs.BackColor = OwnerView().GroupBackColor;
            return cs;
        }

        // Creates summary style
        internal SellaRex CreateSummaryStyle()
        {
            var cs = Styles["SummaryStyle"];
            if (cs == null)
            {
                cs = Styles.Add("SummaryStyle");
            }
            else
            {
                if (_summaryFont != null)
                {
                    cs.Font = null;
                    _summaryFont.Dispose();
                    _summaryFont = null;
                }
            }

            var summaryFont = OwnerView().SummaryFont ?? this.Font;
            _summaryFont = new Font(summaryFont.FontFamily, summaryFont.Size, FontStyle.Bold | summaryFont.Style);
            cs.Font = _summaryFont;
            return cs;
        }

        /// <summary>
        /// True if any row from fromRow to the end holds an initialized task; false when fromRow is
        /// at or past the row count.
        /// </summary>
        internal bool HasInitializedTaskFrom(int fromRow)
        {
            bool res = false;
            RowCollection rows = this.Rows;
            for (int i = fromRow; i < rows.Count; i++)
            {
                BaseTask task = (rows[i].DataSource as BaseTask);
                if (task != null && task.Initialized)
                {
                    res = true;
                    break;
                }
            }
            return res;
        }
        #endregion

        #region ** overrides

        /// <summary>
        /// This method is designed for internal use and its signature can be changed at any time.
        /// </summary>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            // This method is provided for internal use and its signature can be changed at any time.
            base.OnKeyPress(e);
            // Key character 27 cancels the view's task-splitting mode after normal key handling.
            if (e.KeyChar == (char)27) OwnerView().SplittingTask = false;
        }

        /// <summary>
        /// Never use this method
        /// </summary>
        protected override int DrawCell(System.Windows.Forms.PaintEventArgs e, int row, int col)
        {
            Object o = this.Rows[row].DataSource;
            BaseTask task = o as BaseTask;
            if (task != null)
            {
                FieldStyleCollection cs = task.FieldStyles;
                if (cs.Count > 0)
                {
                    ColumnCollection cols = OwnerView().Columns;
                    // Grid column col maps to the col-th visible view column, and the loop limit
                    // grows as hidden columns are passed. With view columns A, hidden B, C, grid
                    // column 2 starts at index 1, B moves it to 2, and C is used.
                    int index = col - 1;
                    for (int i = 0; i <= index; i++)
                    {
                        if (!cols[i].Visible) index++;
                    }
                    if (index >= 0)
                    {
                        BaseColumn bc = cols[index];
                        FieldStyle fs = null;
                        if (bc is TaskPropertyColumn)
                        {
                            // The TaskProperty value is cast straight to StyleField, so the lookup
                            // only matches when the two enums share numeric values.
                            StyleField sf = (StyleField)(bc as TaskPropertyColumn).Property;
                            fs = cs[sf, null];
                        }
                        else if (bc is CustomFieldColumn)
                        {
                            string fname = (bc as CustomFieldColumn).Name;
                            fs = cs[StyleField.CustomField, fname];
                        }
                        // A style for the specific field wins; otherwise the style registered for
                        // all fields is used.
                        if (fs == null) fs = cs[StyleField.All, null];
                        if (fs != null) SetSellaRex(row, col, fs.Style);
                    }
                }
            }

            return base.DrawCell(e, row, col);
        }

        /// <summary>
        /// Exposes the base class's protected scrollable-rectangle and cell-rectangle methods to
        /// other classes in the assembly.
        /// </summary>
        internal Rectangle GetScrollableRect(bool maximize)
        {
            // This method is provided for internal use and its signature can be changed at any time.
            return base.GetScrollableRectangle(maximize);
        }

        internal Rectangle GetCellRect(int r, int c)
        {
            // This method is provided for internal use and its signature can be changed at any time.
            return base.GetCellRectDisplay(r, c);
        }
        /// <summary>
        /// Applies the pending reselect or scroll-into-view left by edit and selection handlers,
        /// then fills ID text, header captions, tree indentation and expand glyphs.
        /// </summary>
        protected override void OnOwnerDrawCell(C1.Win.BrateTra.OwnerDrawCellEventArgs e)
        {
            // Selecting here, on the next paint, places the cursor on the recorded cell after the
            // base edit handling has finished.
            if (_editingEnded)
            {
                this.Select(_currentRowIndex, _currentColumnIndex);
            }
            if (_editingStarted)
            {
                this.ShowCell(_currentRowIndex, _currentColumnIndex);
            }

            _editingEnded = false;
            _editingStarted = false;

            // update ids
            if (e.Col == 0 && e.Row >= 1)
            {
                // ID text is left blank unless an initialized task exists on this row or below, so
                // trailing blank rows show no IDs.
                bool hasIds = HasInitializedTaskFrom(e.Row);
                string text = string.Empty;
                if (hasIds)
                {
                    BaseTask task = Rows[e.Row].DataSource as BaseTask;
                    int id = GetIdForTask(task);
                    // GetIdForTask returns -1 for tasks absent from the flat list; such rows stay
                    // blank.
                    if (id != -1)
                    {
                        text = id.ToString();
                        if (task != null && task.PercentComplete == 1)
                            e.Image = _imageTaskCompleted;
                    }
                }
                e.Text = text;
            }

            // column captions depend on hierarchy
            if (e.Row == 0 && e.Col > 0)
            {
                e.Text = this.Cols[e.Col].Caption;
            }

            // column captions depend on hierarchy
            BaseTask baseTaskForImage = Rows[e.Row].DataSource as BaseTask;

            // The tree column is found by its Name property, so indentation follows the Name
            // column wherever it is placed.
            if (IsTreeColumn(e.Col) && e.Row != 0)
            {
                if (baseTaskForImage != null && baseTaskForImage.Initialized)
                {
                    // hierarchy
                    int lvl = baseTaskForImage.OutlineLevel;
                    // Without a visible project summary or grouping, the top outline level is not
                    // shown, so indentation starts one level lower. With Indent 16 and
                    // OutlineLevel 2 the margin is 16.
                    if (!OwnerView().ShowProjectSummary && !OwnerView().Grouping) lvl--;

                    // indent project task
                    e.Style.Margins.Left = this.Tree.Indent * lvl;

                    // MouseDownProcessing uses the same level to locate this glyph when testing
                    // for an expand or collapse click.
                    if (baseTaskForImage.Summary)
                    {
                        e.Image = (baseTaskForImage.IsCollapsed ? this.Glyphs[GlyphEnum.Collapsed] : this.Glyphs[GlyphEnum.Expanded]);
                    }
                }
            }
            else
            {
                e.Style.Margins.Left = 0;
            }

            base.OnOwnerDrawCell(e);
        }

        /// <summary>
        /// Records the edited cell and sets both flags, so the next owner-draw call reselects it
        /// and scrolls it into view.
        /// </summary>
        protected override void OnAfterEdit(RowColEventArgs e)
        {
            // This method is provided for internal use and its signature can be changed at any time.
            base.OnAfterEdit(e);
            _currentColumnIndex = e.Col;
            _currentRowIndex = e.Row;
            _editingEnded = true;
            _editingStarted = true;
        }

        protected override void OnAfterRowColChange(RangeEventArgs e)
        {
            base.OnAfterRowColChange(e);
            // After an edit the recorded cell is kept; otherwise the new cursor is recorded only
            // if it is outside the fixed row 0 and column 0.
            if (!_editingEnded)
            {
                int newRow = e.NewRange.r1;
                int newCol = e.NewRange.c1;

                _editingStarted = false;
                if (newCol > 0 && newRow > 0)
                {
                    _editingStarted = true;
                    _currentColumnIndex = newCol;
                    _currentRowIndex = newRow;
                }

            }
        }

        /// <summary>
        /// If the resized column lies inside the selection, the widths of the other selected
        /// columns are saved so they can be scaled with it; column 0 is never included.
        /// </summary>
        protected override void OnBeforeResizeColumn(RowColEventArgs e)
        {
            base.OnBeforeResizeColumn(e);

            _RecentChangedColumnWidths.Clear();
            int leftColumn = (int)this.Selection.LeftCol == 0 ? 1 : (int)this.Selection.LeftCol;

            if (leftColumn <= e.Col && e.Col <= this.Selection.RightCol)
            {
                for (int i = leftColumn; i <= this.Selection.RightCol; i++)
                {
                    if (i != e.Col)
                        _RecentChangedColumnWidths.Add(i, this.Cols[i].Width);
                }
            }
        }

        /// <summary>
        /// Syncs the resized column's width to the view and scales the other saved columns by the
        /// same ratio.
        /// </summary>
        protected override void OnAfterResizeColumn(RowColEventArgs e)
        {
            base.OnAfterResizeColumn(e);

            if (e.Col > 0)
            {
                // The ratio must be taken before the width is copied to the view. A view width of
                // 100 resized to 150 gives 1.5, so a saved width of 80 becomes 120.
                float ratio = this.ComputeColumnWidthRatio(e.Col);

                foreach (KeyValuePair<int, int> item in _RecentChangedColumnWidths)
                {
                    this.Cols[item.Key].Width = (int)(item.Value * ratio);
                    // The returned ratio is not used here; the call copies the new width of each
                    // scaled column to its view column.
                    this.ComputeColumnWidthRatio(item.Key);
                }

                _currentColumnIndex = e.Col;
                _currentRowIndex = this.Row;
                // Flags the current cell so the next owner-draw call reselects it.
                _editingEnded = true;
            }

        }

        /// <summary>
        /// Saves each resized height to the task's RowHeight, so UpdateRowHeights keeps it instead
        /// of the shared maximum.
        /// </summary>
        protected override void OnAfterResizeRow(RowColEventArgs e)
        {
            // resizing a row inside the selection resizes all selected rows
            if (Selection.TopRow <= e.Row && e.Row <= Selection.BottomRow)
            {
                // Each selected row goes through the base handler with the same column, then its
                // display height is stored on its task.
                for (int i = Selection.TopRow; i <= Selection.BottomRow; i++)
                {
                    RowColEventArgs e1 = new RowColEventArgs(i, e.Col);

                    base.OnAfterResizeRow(e1);

                    if(Rows[i].DataSource is BaseTask)
                        (Rows[i].DataSource as BaseTask).RowHeight = Rows[i].HeightDisplay;
                }
            }
            else
            {
                base.OnAfterResizeRow(e);

                if (Rows[e.Row].DataSource is BaseTask)
                    (Rows[e.Row].DataSource as BaseTask).RowHeight = Rows[e.Row].HeightDisplay;
            }

            // Row heights affect the chart's header height, so the chart recomputes it.
            OwnerView().Chart.ComputeHeaderHeight();
        }

        /// <summary>
        /// Mirrors a column drag in the view's column collection, which also holds hidden columns.
        /// </summary>
        protected override void OnAfterDragColumn(DragRowColEventArgs e)
        {
            base.OnAfterDragColumn(e);
            // The flag stays set while the collection changes; any Rebind called meanwhile returns
            // without work.
            _itemtMoved = true;
            ColumnCollection gCols = OwnerView().Columns;
            int fromColIndex = e.Col - 1;
            int toColIndex = e.Position - 1;
            // Each hidden view column at or before an index shifts that index by one. With view
            // columns A, hidden B, C, D, a drag from grid column 3 to position 1 moves D to the
            // front.
            for (int i = 0; i < gCols.Count; i++)
            {
                if (!gCols[i].Visible)
                {
                    if (i <= fromColIndex) fromColIndex++;
                    if (i <= toColIndex) toColIndex++;
                }
            }
            BaseColumn colItem = gCols[fromColIndex];
            gCols.RemoveAt(fromColIndex);
            gCols.Insert(toColIndex, colItem);
            _itemtMoved = false;
        }

        /// <summary>
        /// After base layout, keeps the grid at the view's GridWidth while the chart is shown,
        /// except while the splitter is moving.
        /// </summary>
        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // This fixes grid width in split mode.
            if (OwnerView() != null && OwnerView().ChartVisible && !OwnerView().SplitterMovingMode)
            {
                this.Width = OwnerView().GridWidth;
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Message 522 is not passed to the base; it is converted to mouse event args from the
            // low and high words of LParam and the high word of WParam and routed to OnMouseWheel.
            if (m.Msg == 522)
            {
                int x = MessageParamHelper.LowWord(m.LParam);
                int y = MessageParamHelper.HighWord(m.LParam);
                int delta = MessageParamHelper.HighWord(m.WParam);
                OnMouseWheel(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, x, y, delta));
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// A mouse-up in column 0 extends the selection left to column 0 and passes the end that
        /// matches the current row first, so the cursor row is kept.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var hti = this.HitTest();
            if (hti.Column == 0)
            {
                CellRange range = this.Selection;

                if (range.r1 == this.Row)
                    this.Select(range.r1, 0, range.r2, range.c2, false);
                else
                    this.Select(range.r2, 0, range.r1, range.c2, false);
            }
        }

        /// <summary>
        /// Opens the view's editor for the clicked button by raising the filter mode that matches
        /// the column's property.
        /// </summary>
        protected override void OnCellButtonClick(RowColEventArgs e)
        {
            base.OnCellButtonClick(e);
            string colName = Cols[e.Col].Name;
            if (colName.Length > 0)
            {
                foreach (BaseColumn item in OwnerView().Columns)
                {
                    // Only the first visible view column with a matching caption decides; a
                    // non-property column or any other property stops the search without raising
                    // an editor.
                    if (item.Visible && item.Caption == colName)
                    {
                        TaskPropertyColumn tp = item as TaskPropertyColumn;
                        if (tp == null) break;
                        if (tp.Property == TaskProperty.ResourceNames)
                        {
                            OwnerView().RaiseShowEditor(FilterMode.Resources2);
                            return;
                        }
                        if (tp.Property == TaskProperty.Predecessors)
                        {
                            OwnerView().RaiseShowEditor(FilterMode.Predecessors2);
                            return;
                        }
                        if (tp.Property == TaskProperty.Calendar)
                        {
                            OwnerView().RaiseShowEditor(FilterMode.Advanced2);
                            return;
                        }
                        if (tp.Property == TaskProperty.Notes)
                        {
                            OwnerView().RaiseShowEditor(FilterMode.Notes2);
                            return;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Base handling runs first so the click has been processed before the expand and collapse
        /// test; task splitting is then cancelled.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // This method is provided for internal use and its signature can be changed at any time.
            base.OnMouseDown(e);
            this.MouseDownProcessing(e);
            OwnerView().SplittingTask = false;
        }

        // gridview keeps resources sellarex if copymode is true, SetDataEdit is called ultimately many times(at least twice after edit/enter )
        protected override bool SetDataEdit(int r, int c, object s, bool copy)
        {
            // The flag lets IsSettingData report that a value is being written into the data
            // source.
            _isDownLevel = true;
            bool res = base.SetDataEdit(r, c, s, copy);
            _isDownLevel = false;
            return res;
        }

        /// <summary>
        /// For the Duration column, the cell gets the edit mask of its task before the user types.
        /// </summary>
        protected override void OnStartEdit(RowColEventArgs e)
        {
            base.OnStartEdit(e);

            BaseTask bo = Rows[e.Row].DataSource as BaseTask;

            if (bo != null && IsColumn(e.Col, TaskProperty.Duration))
            {
                GetCellRange(e.Row, e.Col).StyleNew.EditMask = bo.DurationEditMask;
            }
        }


        #endregion

        #region ** privates

        /// <summary>
        /// Maps grid column col to its view column as DrawCell does, returns new grid width divided
        /// by old view width, then copies the grid width into the view column.
        /// </summary>
        private float ComputeColumnWidthRatio(int col)
        {
            ColumnCollection gCols = OwnerView().Columns;
            var index = col - 1;
            for (int i = 0; i <= index; i++)
            {
                if (!gCols[i].Visible) index++;
            }
            float ratio = (float)(this.Cols[col].Width) / (float)(gCols[index].Width);
            gCols[index].Width = this.Cols[col].Width;
            return ratio;
        }

        // Mouse down processing - switch expanded - collapsed task rows
        private void MouseDownProcessing(System.Windows.Forms.MouseEventArgs e)
        {
            HitTestInfo hi = this.HitTest(e.X, e.Y);
            if (hi.Row < 0 || !IsTreeColumn(hi.Column)) return;
            System.Drawing.Rectangle r = GetCellRect(hi.Row, hi.Column);
            Task task = Rows[hi.Row].DataSource as Task;
            if (task != null && task.Summary && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                int lvl = task.OutlineLevel;
                if (!OwnerView().ShowProjectSummary && !OwnerView().Grouping) lvl--;

                // The level is reduced the same way as in OnOwnerDrawCell so the hit rectangle
                // matches where the glyph is drawn; its Y is moved down by the column's top
                // margin.
                System.Drawing.Rectangle rcCollapseBtn = this.Tree.GetSymbolRect(r, lvl, false);
                var col = this.Cols[hi.Column];
                rcCollapseBtn.Y = r.Y + (int)col.StyleDisplay.Margins.Top;
                if (rcCollapseBtn.Contains(e.X, e.Y))
                {
                    TaskCollection tc = OwnerView().Tasks;
                    // When tasks are sorted by a comparer and not grouped, the view runs its
                    // regrouping and re-sort sequence before the collapse.
                    if (tc.CurrentComparer != null && !OwnerView().Grouping)
                    {
                        OwnerView().AppendSortToEndOfProps();
                        OwnerView().Cfg_ApplyGrouping(true);
                        tc.Sort();
                        OwnerView().RestoreInitialSettings();
                        OwnerView().EndUpdate();
                    }
                    // After toggling, visible rows, the view and the chart timescale are refreshed
                    // to reflect the hidden or shown children.
                    task.IsCollapsed = !task.IsCollapsed;
                    OwnerView().AdjustVisibleRows();
                    OwnerView().RefreshView();// causes scrolling to begin
                    OwnerView().Chart.RefreshTimescale();
                }
                // rcCollapseBtn
                this.Invalidate(hi.Row, hi.Column);
            } // task
        }

        private bool IsTreeColumn(int col)
        {
            return IsColumn(col, TaskProperty.Name);
        }

        /// <summary>
        /// True when the grid column's caption equals the caption of a view column bound to prop;
        /// column 0 always gives false.
        /// </summary>
        private bool IsColumn(int col, TaskProperty prop)
        {
            string colname = Cols[col].Caption;
            if (col > 0 && OwnerView() != null)
            {
                foreach (BaseColumn item in OwnerView().Columns)
                {
                    TaskPropertyColumn tpc = item as TaskPropertyColumn;
                    if (tpc != null && tpc.Caption == colname && tpc.Property == prop)
                        return true;
                }

            }
            return false;
        }

        /// <summary>
        /// The project summary gets ID 0; any other task gets its position in the flat task list
        /// plus one, so flat index 0 gives ID 1, and -1 means not found.
        /// </summary>
        private int GetIdForTask(BaseTask task)
        {
            int id = -1;
            if (task == OwnerView().ProjectSummary)
            {
                id = 0;
            }
            else
            {
                Task t = task as Task;
                if (t == null)
                {
                    // Row sources that are not Task objects are unwrapped to their task before the
                    // lookup.
                    t = (task as TaskRowSource).GetTask();
                }

                id = OwnerView().Tasks.GetTaskFlatIndex(t);// index in the flat tree
                if (id != -1) id++; // +1, because id stored in [0;count-1]
            }
            return id;
        }

        # endregion
    }
}
