/*
 * Shows one row per task bound to the project's task model and keeps the companion chart's rows,
 * heights and scroll position in step with it. RebindGrid swaps the data source, then
 * RefreshColumns copies each matching view column's format, data map, alignment and width onto the
 * grid column. UpdateGridStyles then assigns group, summary and inactive row styles and calls
 * UpdateRowHeights, which sizes rows from bar styles and fonts, copies the heights to the chart
 * and restores the scroll position saved by RebindGrid. Grid column N maps to the Nth visible
 * entry of View.Columns, because the grid has an extra column 0 and hidden view columns are
 * skipped. Edit, resize and selection handlers store a target cell in _scRow/_scCol plus flags,
 * and the next owner-drawn cell acts on them once.
 */
using C1.Util.Win;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.RenvaLin.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
    #region ** GridView

    /// <summary>
    /// The <see cref="BrateTra"/> representing task grid.
    /// </summary>
    internal class GridView : BaseView
    {
        #region ** fields
        /// <summary>
        /// True only while OnAfterDragColumn reorders View.Columns; RebindGrid returns without
        /// doing anything while it is set.
        /// </summary>
        private bool _columnReordering = false;
        /// <summary>
        /// Target cell recorded by OnAfterEdit, OnAfterResizeColumn and OnAfterRowColChange, and
        /// read by OnOwnerDrawCell to reselect the cell or scroll it into view.
        /// </summary>
        private int _scCol, _scRow;
        /// <summary>
        /// Set after an edit or a column resize. The next OnOwnerDrawCell reselects _scRow/_scCol
        /// and clears it, and while it is set OnAfterRowColChange leaves the saved cell alone.
        /// </summary>
        private bool _scrollToEdit;
        /// <summary>
        /// When set, the next OnOwnerDrawCell calls ShowCell on _scRow/_scCol and then clears it.
        /// </summary>
        private bool _needToScroll;
        /// <summary>
        /// True for the body of RebindGrid; OnAfterRowColChange still records the new cell but
        /// requests no scroll while it is set.
        /// </summary>
        private bool _rebindingGrid;
        /// <summary>
        /// Cache from a Font instance to the row height that font needs, filled by GetFontHeight;
        /// entries are keyed by object, so each new Font adds an entry.
        /// </summary>
        private Hashtable _fontHeights = new Hashtable();
        /// <summary>
        /// Widths of the other selected columns captured in OnBeforeResizeColumn, keyed by grid
        /// column index, so OnAfterResizeColumn can scale them by the same ratio.
        /// </summary>
        private Dictionary<int, int> _tempWidths = new Dictionary<int, int>();
        /// <summary>
        /// Drawn in the row-number column for tasks whose PercentComplete equals 1.
        /// </summary>
        private Image _taskCompletedImage = C1.Framework.ResourceLoader.GetImage(typeof(GridView).Assembly,
                                                                                 "TaskCompleted.png");
        /// <summary>
        /// Bold fonts created and owned by UpdateGroupStyle and UpdateSummaryStyle; each is
        /// detached from its style and disposed before being replaced.
        /// </summary>
        private Font _actualGroupFont;
        private Font _actualSummaryFont;

        // saved scroll position to restore it after RebindGrid call
        Point _oldScrollPosition;
        /// <summary>
        /// Set by RebindGrid and consumed once by UpdateRowHeights, which restores
        /// _oldScRow/_oldScCol and _oldScrollPosition and then clears it.
        /// </summary>
        bool _scrollPositionIsBackedUp;
        int _oldScRow, _oldScCol;
        /// <summary>
        /// Exposed through AllowFireCommand; it is true only while the base SetDataEdit call runs
        /// in SetDataEdit.
        /// </summary>
        private bool _allowFireCommand;
        #endregion

        #region ** Overrides
        internal override void AttachGanttView(RenvaLin view)
        {
            base.AttachGanttView(view);
            // Row-restricted merging is switched on once a view is attached; each column's own
            // AllowMerging is copied later in RefreshColumns.
            AllowMerging = AllowMergingEnum.RestrictRows;
        }
        #endregion

        #region ** properties
        internal bool ScrollToEdit
        {
            get { return _scrollToEdit; }
        }
        internal bool RebindingGrid
        {
            get { return _rebindingGrid; }
        }
        #endregion

        #region ** internal
        internal bool AllowFireCommand { get { return _allowFireCommand; } }

        /// <summary>
        /// Rebinds the grid, and the chart when rebindChart is true, to View.Project.TaskModel,
        /// then reapplies column settings and styles. The current scroll cell and scroll position
        /// are saved first so that UpdateRowHeights, reached through UpdateGridStyles, can restore
        /// them.
        /// </summary>
        internal void RebindGrid( bool rebindChart )
        {
            if (!_columnReordering && View != null)
            {
                // The previous flag value is restored in finally rather than cleared, so a nested
                // call leaves an outer call's flag set.
                bool rebindingGridTemp = _rebindingGrid;

                _oldScRow = _scRow;
                _oldScCol = _scCol;
                _oldScrollPosition = this.ScrollPosition;
                _scrollPositionIsBackedUp = true;
                try
                {
                    TaskModel model = View.Project.TaskModel;
                    // The selection is captured before rebinding and reapplied only if both
                    // corners are still valid cells, because the row count can change with the new
                    // data.
                    CellRange selection = this.Selection;
                    // Any active edit is ended before the data source is swapped.
                    FinishEditing();
                    _rebindingGrid = true;
                    BeginUpdate();
                    this.DataSource = null;
                    // since bug in FlexGrid - removed grid columns are fired when the data source cleared,
                    // so when the new data source assigned there are 'null' rows for the removed columns.
                    this.DataSource = model;
                    // The chart is rebound to the same model so that its rows line up with the
                    // grid rows; UpdateRowHeights copies heights across by row index.
                    if (rebindChart)
                    {
                        ChartView chart = View.Chart;
                        chart.DataSource = null;
                        chart.DataSource = model;
                    }
                    // Runs after binding so the settings apply to the columns present once the new
                    // data source is set; UpdateGridStyles comes next because it recomputes row
                    // heights from the new row styles.
                    RefreshColumns();
                    UpdateGridStyles();
                    EndUpdate();
                    if (IsCellValid(selection.r1, selection.c1) &&
                        IsCellValid(selection.r2, selection.c2))
                    {
                        Select(selection);
                    }
                }
                finally
                {
                    _rebindingGrid = rebindingGridTemp;
                }
            }
        }


        /// <summary>
        /// Matches each grid column by Name against the Caption of the first visible entry in
        /// View.Columns, then configures the grid column from it. Task property columns get a data
        /// map, a date format or a cell button, and custom field columns get their Format. Every
        /// named column then gets word wrap, word-ellipsis trimming and no sorting; if a match was
        /// found, its alignment, width and merging flag are also copied.
        /// </summary>
        internal void RefreshColumns()
        {
            ColumnCollection columns = View.Columns;
            foreach (C1.Win.BrateTra.Column col in Cols)
            {
                string name = col.Name;
                // A column with an empty Name is centered and made read-only, and gets none of the
                // per-property settings.
                if (name.Length == 0)
                {
                    col.TextAlign = TextAlignEnum.CenterTop;
                    col.AllowEditing = false;
                }
                else
                {
                    BaseColumn baseColumn = null;
                    foreach (BaseColumn column in columns)
                    {
                        // Hidden view columns are skipped, so a hidden column with the same
                        // caption never claims a grid column.
                        if (!column.Visible)
                            continue;
                        if (column.Caption == name)
                        {
                            TaskPropertyColumn taskPropertyColumn = column as TaskPropertyColumn;
                            // A TaskPropertyColumn whose Property is Unknown falls through to the
                            // custom-field branch and ends with no baseColumn unless that cast
                            // succeeds; it then receives only the common style settings.
                            if (taskPropertyColumn != null &&
                                taskPropertyColumn.Property != TaskProperty.Unknown)
                            {
                                baseColumn = taskPropertyColumn;
                                if (taskPropertyColumn.Property == TaskProperty.Mode)
                                {
                                    Dictionary<TaskMode, string> modes = new Dictionary<TaskMode, string>();
                                    modes.Add(TaskMode.Automatic, Strings.Common.Auto);
                                    modes.Add(TaskMode.Manual, Strings.Common.Manual);
                                    // The data map lets the cell hold the TaskMode value while
                                    // showing the localized text.
                                    col.DataMap = modes;
                                }
                                else if (taskPropertyColumn.Property == TaskProperty.Start ||
                                    taskPropertyColumn.Property == TaskProperty.Finish ||
                                    taskPropertyColumn.Property == TaskProperty.ConstraintDate ||
                                    taskPropertyColumn.Property == TaskProperty.Deadline)
                                {
                                    // Date properties take the schedule's grid date format; a
                                    // non-empty Format on the view column, applied below, replaces
                                    // it.
                                    col.Format = View.Schedule.GetGridDateFormat();
                                }
                                else if (taskPropertyColumn.Property == TaskProperty.DurationUnits)
                                {
                                    Dictionary<DurationUnits, string> units = new Dictionary<DurationUnits, string>();
                                    units.Add(DurationUnits.Minutes, Strings.Task.DurationUnits_Minutes);
                                    units.Add(DurationUnits.Hours, Strings.Task.DurationUnits_Hours);
                                    units.Add(DurationUnits.Days, Strings.Task.DurationUnits_Days);
                                    units.Add(DurationUnits.Weeks, Strings.Task.DurationUnits_Weeks);
                                    units.Add(DurationUnits.Months, Strings.Task.DurationUnits_Months);
                                    col.DataMap = units;
                                }
                                else if (taskPropertyColumn.Property == TaskProperty.ConstraintType)
                                {
                                    Dictionary<ConstraintType, string> types = new Dictionary<ConstraintType, string>();
                                    types.Add(ConstraintType.Default, Strings.Common.Default);
                                    types.Add(ConstraintType.StartNoEarlierThan, Strings.Task.ConstraintType_StartNoEarlier);
                                    types.Add(ConstraintType.StartNoLaterThan, Strings.Task.ConstraintType_StartNoLater);
                                    types.Add(ConstraintType.FinishNoEarlierThan, Strings.Task.ConstraintType_FinishNoEarlier);
                                    types.Add(ConstraintType.FinishNoLaterThan, Strings.Task.ConstraintType_FinishNoLater);
                                    types.Add(ConstraintType.MustStartOn, Strings.Task.ConstraintType_MustStartOn);
                                    types.Add(ConstraintType.MustFinishOn, Strings.Task.ConstraintType_MustFinishOn);
                                    col.DataMap = types;
                                }
                                else if (taskPropertyColumn.Property == TaskProperty.Predecessors ||
                                         taskPropertyColumn.Property == TaskProperty.ResourceNames ||
                                         taskPropertyColumn.Property == TaskProperty.Calendar)
                                {
                                    // A non-empty ComboList gives the cell a button; clicks on it
                                    // reach OnCellButtonClick, which opens the task form on the
                                    // page for these properties.
                                    col.ComboList = "...";
                                }
                                else if (taskPropertyColumn.Property == TaskProperty.Notes)
                                {
                                    // Notes uses a different list string, but its button is
                                    // handled by OnCellButtonClick in the same way as the three
                                    // properties above.
                                    col.ComboList = "|...";
                                }
                                // Applied after the property-specific settings, so an explicit
                                // column format wins over the schedule date format.
                                if (!string.IsNullOrEmpty(taskPropertyColumn.Format))
                                {
                                    col.Format = taskPropertyColumn.Format;
                                }
                            }
                            else
                            {
                                CustomFieldColumn customColumn = column as CustomFieldColumn;
                                if (customColumn != null)
                                {
                                    col.Format = customColumn.Format;
                                    baseColumn = customColumn;
                                }
                            }
                            // Only the first visible caption match is used.
                            break;
                        }
                    }
                    col.StyleDisplay.ImageAlign = ImageAlignEnum.LeftTop;
                    col.StyleDisplay.WordWrap = true;
                    col.StyleDisplay.Trimming = StringTrimming.EllipsisWord;
                    col.StyleFixedDisplay.WordWrap = true;
                    col.StyleFixedDisplay.Trimming = StringTrimming.EllipsisWord;
                    col.AllowSorting = false;
                    if (baseColumn != null)
                    {
                        // specific condition for enabling Boolean editors with 'ImageAlign = LeftTop':
                        CustomFieldColumn customFieldColumn = baseColumn as CustomFieldColumn;
                        if (customFieldColumn != null && customFieldColumn.DataType == typeof(bool))
                        {
                            col.ImageAlign = ImageAlignEnum.CenterTop;
                        }
                        // Alignment values other than the three listed leave TextAlign unchanged.
                        switch (baseColumn.TextAlign)
                        {
                            case HorizontalAlignment.Left:
                                col.TextAlign = TextAlignEnum.LeftTop;
                                break;
                            case HorizontalAlignment.Center:
                                col.TextAlign = TextAlignEnum.CenterTop;
                                break;
                            case HorizontalAlignment.Right:
                                col.TextAlign = TextAlignEnum.RightTop;
                                break;
                        }
                        // Width is copied from the view column, which UpdateColWidth keeps in sync
                        // when the user resizes grid columns.
                        col.Width = baseColumn.Width;
                        col.AllowMerging = baseColumn.AllowMerging;
                    }
                }
            }
        }

        /// <summary>
        /// Computes a required height for each task row, takes the largest of these as the shared
        /// height, then applies it to grid rows and to chart rows by index. Rows whose task has
        /// RowHeight set (not -1) keep that height instead. Afterwards it restores the scroll
        /// position backed up by RebindGrid, if there is one.
        /// </summary>
        internal void UpdateRowHeights()
        {
            int val = 0;
            bool chartVisible = View.ChartVisible;
            RowCollection rows = this.Rows;
            ChartView chart = View.Chart;
            int[] heights = new int[rows.Count];
            // Starts at 1 so the header row 0 is skipped.
            for (int i = 1; i < rows.Count; i++)
            {
                Row row = rows[i];
                BaseTask task = row.DataSource as BaseTask;
                if (task != null)
                {
                    // Text IDs of 0 are treated as no text by the checks below.
                    BarType barType = task.IdentifyBarType();
                    BarStyle barStyle = task.GetStyle(barType);
                    int topText1 = barStyle.TopText1_ID,
                        bottomText1 = barStyle.BottomText1_ID,
                        leftText1 = barStyle.LeftText1_ID,
                        rightText1 = barStyle.RightText1_ID,
                        centerText_id = barStyle.CenterText1_ID,
                        height = barStyle.BarHeight;
                    // For these bar types, any text position left empty (0) in the bar's own style
                    // is taken from the Progress style; the Deadline style fills the remaining
                    // gaps the same way when the task has a deadline.
                    if ((barType == BarType.ManualTask) || (barType == BarType.AutoTask) ||
                        (barType == BarType.DurationOnly) || (barType == BarType.SummaryTask) ||
                        (barType == BarType.ProjectSummary))
                    {
                        barStyle = task.GetStyle(BarType.Progress);
                        if (topText1 == 0)
                            topText1 = barStyle.TopText1_ID;
                        if (bottomText1 == 0)
                            bottomText1 = barStyle.BottomText1_ID;
                        if (leftText1 == 0)
                            leftText1 = barStyle.LeftText1_ID;
                        if (rightText1 == 0)
                            rightText1 = barStyle.RightText1_ID;
                        if (centerText_id == 0)
                            centerText_id = barStyle.CenterText1_ID;
                    }
                    if (task.Deadline != null)
                    {
                        barStyle = task.GetStyle(BarType.Deadline);
                        if (topText1 == 0)
                            topText1 = barStyle.TopText1_ID;
                        if (bottomText1 == 0)
                            bottomText1 = barStyle.BottomText1_ID;
                        if (leftText1 == 0)
                            leftText1 = barStyle.LeftText1_ID;
                        if (rightText1 == 0)
                            rightText1 = barStyle.RightText1_ID;
                        if (centerText_id == 0)
                            centerText_id = barStyle.CenterText1_ID;
                    }
                    // Worked example: BarHeight 12 gives 12 + 19 - 11 = 20, so 20; BarHeight 8
                    // gives 16, which is raised to the minimum of 19.
                    int newHeight = Math.Max(19, height + 19 - 11);
                    // Uses the row's assigned style font (group, summary or inactive from
                    // UpdateGridStyles) when present, otherwise the display style's font.
                    newHeight = Math.Max(newHeight, GetFontHeight((row.Style != null) ? row.Style.Font : row.StyleDisplay.Font));
                    // Any per-field font on the task can also raise the height.
                    foreach (FieldStyle style in task.FieldStyles)
                    {
                        newHeight = Math.Max(newHeight, GetFontHeight(style.Font));
                    }
                    // Text placed left, right or in the center of a bar needs at least the bar
                    // text font height.
                    if ((leftText1 != 0) || (rightText1 != 0) || (centerText_id != 0))
                    {
                        if (View.BarTextFont != null)
                        {
                            newHeight = Math.Max(newHeight, View.BarTextFont.Height);
                        }
                    }
                    // Text above or below the bar needs at least the font height plus 6, and the
                    // result is then scaled to leave room beside the bar.
                    if ((topText1 != 0) || (bottomText1 != 0))
                    {
                        if (View.BarTextFont != null)
                        {
                            newHeight = Math.Max(newHeight, View.BarTextFont.Height + 6);
                        }
                        // Integer scaling: with only one of top or bottom text, 20 becomes 20 * 7
                        // / 4 = 35; with both, it becomes 20 * 10 / 4 = 50.
                        if ((topText1 == 0) || (bottomText1 == 0))
                            newHeight = (newHeight) * 7 / 4;
                        else
                            newHeight = (newHeight) * 10 / 4;
                    }
                    heights[i] = newHeight;
                    // val ends as the tallest requirement over all task rows and becomes the
                    // common height for rows with no stored RowHeight.
                    val = Math.Max(val, newHeight);
                }
            }
            RowCollection cRows = chart.Rows;
            int rowsCount = cRows.Count;
            BeginUpdate();
            chart.BeginUpdate();
            for (int i = 1; i < rows.Count; i++)
            {
                BaseTask task = rows[i].DataSource as BaseTask;
                // RowHeight of -1 means no user-set height; OnAfterResizeRow stores one when the
                // user resizes a row.
                rows[i].HeightDisplay = (task != null) && (task.RowHeight != -1) ? task.RowHeight : val;
                // Chart rows are updated only while the chart is visible and only up to the
                // chart's row count, so a chart with fewer rows is never indexed past its end.
                if (chartVisible && i < rowsCount)
                {
                    cRows[i].HeightDisplay = rows[i].HeightDisplay;
                }
            }
            EndUpdate();
            chart.EndUpdate();
            // Runs after the new heights are applied.
            View.UpdateCollapsStatus();

            // The backup is consumed once; the flag is cleared even when the saved cell no longer
            // exists.
            if (_scrollPositionIsBackedUp)
            {
                // ShowCell brings the saved cell into view, then the exact scroll offset is
                // reapplied. The chart gets only the vertical component so its own horizontal
                // position is kept.
                if (IsCellValid(_oldScRow, _oldScCol))
                {
                    ShowCell(_oldScRow, _oldScCol);
                    this.ScrollPosition = _oldScrollPosition;
                    chart.ScrollPosition = new Point(chart.ScrollPosition.X, _oldScrollPosition.Y);
                }
                _scrollPositionIsBackedUp = false;
            }
        }
        
        /// <summary>
        /// Returns the row height needed for a font: font Height plus the Normal style's top and
        /// bottom margins plus 4. For example, Height 15 with margins 1 and 1 gives 21. The value
        /// is computed once per Font instance and then read from _fontHeights.
        /// </summary>
        private int GetFontHeight(Font appliedFont)
        {
            int? height = (int?)_fontHeights[appliedFont];
            if (!height.HasValue)
            {
                height = appliedFont.Height + Styles.Normal.Margins.Top + Styles.Normal.Margins.Bottom + 4;
                _fontHeights[appliedFont] = height.Value;
            }
            return height.Value;
        }
        /// <summary>
        /// Builds cell bounds from the column's display width and the row's display height and top
        /// (X stays 0), asks GetCellGlyphs for the glyphs and returns only the first one.
        /// </summary>
        internal Image GetErrorIndicators(int row, int col)
        {
            Image image, image2, image3;
            Rectangle bounds = Rectangle.Empty;
            bounds.Width = Cols[col].WidthDisplay;
            bounds.Height = Rows[row].HeightDisplay;
            bounds.Y = Rows[row].Top;
            GetCellGlyphs(row, col, bounds, out image, out image2, out image3);
            return image;
        }

        /// <summary>
        /// Assigns a row style by task kind: group tasks get the group style, summary tasks and the
        /// project summary get the summary style or its inactive variant, and other tasks get the
        /// inactive style or null. Rows without a BaseTask are left unchanged. Row heights are
        /// recomputed afterwards because the row fonts may have changed.
        /// </summary>
        internal void UpdateGridStyles()
        {
            RowCollection rows = this.Rows;
            SellaRex groupStyle = GetGroupStyle();
            SellaRex summaryStyle = GetSummaryStyle();
            var summaryTask = View.ProjectSummary;
            foreach (Row row in rows)
            {
                BaseTask task = row.DataSource as BaseTask;
                if (task != null)
                {
                    if (task is GroupTask)
                    {
                        row.Style = groupStyle;
                    }
                    else if (task.Summary || task == summaryTask)
                    {
                        row.Style = task.Inactive ? GetSummaryInactiveStyle() : summaryStyle;
                    }
                    else
                    {
                        // A null style returns the row to the grid's default appearance.
                        row.Style = task.Inactive ? GetInactiveStyle() : null;
                    }
                }
            }
            UpdateRowHeights();
        }
        /// <summary>
        /// The style is created through UpdateGroupStyle on first use only; later font changes need
        /// an explicit call to UpdateGroupStyle.
        /// </summary>
        internal SellaRex GetGroupStyle()
        {
            return Styles["GroupStyle"] ?? UpdateGroupStyle();
        }
        internal SellaRex GetSummaryStyle()
        {
            return Styles["SummaryStyle"] ?? UpdateSummaryStyle();
        }
        /// <summary>
        /// Created once as a child of Normal with dark gray text and reused after that.
        /// </summary>
        internal SellaRex GetInactiveStyle()
        {
            if (Styles["InactiveStyle"] == null)
            {
                SellaRex inactiveStyle = Styles.Add("InactiveStyle", "Normal");
                inactiveStyle.ForeColor = Color.DarkGray;
            }
            return Styles["InactiveStyle"];
        }
        /// <summary>
        /// Created once from the summary style with dark gray text; GetSummaryStyle ensures the
        /// parent exists first.
        /// </summary>
        internal SellaRex GetSummaryInactiveStyle()
        {
            if (Styles["SummaryInactiveStyle"] == null)
            {
                SellaRex inactiveStyle = Styles.Add("SummaryInactiveStyle", GetSummaryStyle());
                inactiveStyle.ForeColor = Color.DarkGray;
            }
            return Styles["SummaryInactiveStyle"];
        }

        /// <summary>
        /// Creates the group style or refreshes an existing one. The previous owned font is
        /// detached from the style before it is disposed, so the style never holds a disposed font.
        /// The new font is a bold version of View.GroupFont (or the grid Font) that keeps the base
        /// font's other style flags.
        /// </summary>
        internal SellaRex UpdateGroupStyle()
        {
            SellaRex groupStyle = Styles["GroupStyle"];
            if (groupStyle == null)
            {
                groupStyle = Styles.Add("GroupStyle");
            }
            else if (_actualGroupFont != null)
            {
                groupStyle.Font = null;
                _actualGroupFont.Dispose();
                _actualGroupFont = null;
            }
            // For example, an italic base font yields a bold italic font of the same family and
            // size.
            Font fontBase = View.GroupFont ?? Font;
            _actualGroupFont = new Font(fontBase.FontFamily,
                                        fontBase.Size,
                                        FontStyle.Bold | fontBase.Style);
            groupStyle.Font = _actualGroupFont;
            groupStyle.BackColor = View.GroupBackColor;
            return groupStyle;
        }

        /// <summary>
        /// Same create-or-refresh steps as UpdateGroupStyle, based on View.SummaryFont, without
        /// setting a back color.
        /// </summary>
        internal SellaRex UpdateSummaryStyle()
        {
            SellaRex summaryStyle = Styles["SummaryStyle"];
            if (summaryStyle == null)
            {
                summaryStyle = Styles.Add("SummaryStyle");
            }
            else if (_actualSummaryFont != null)
            {
                summaryStyle.Font = null;
                _actualSummaryFont.Dispose();
                _actualSummaryFont = null;
            }
            Font fontBase = View.SummaryFont ?? Font;
            _actualSummaryFont = new Font(fontBase.FontFamily,
                                          fontBase.Size,
                                          FontStyle.Bold | fontBase.Style);
            summaryStyle.Font = _actualSummaryFont;
            return summaryStyle;
        }

        /// <summary> Finds task initialized item (from bottom to top).
        /// </summary>
        /// <param name="rowIndex">Row index to begin search from.</param>
        /// <returns>True if we find any initialized object.</returns>
        internal bool FindInitialized(int rowIndex)
        {
            // Scans from rowIndex down to the last row and returns true at the first row whose
            // task is initialized. OnOwnerDrawCell uses this so trailing rows with no initialized
            // task below them get no row number.
            bool result = false;
            RowCollection rows = this.Rows;
            for (int i = rowIndex; i < rows.Count; i++)
            {
                BaseTask task = rows[i].DataSource as BaseTask;
                if ((task != null) && task.Initialized)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        #endregion

        #region protected
        /// <summary>
        /// Escape cancels task-splitting mode after the base key handling.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == Convert.ToChar(Keys.Escape))
            {
                View.SplittingTask = false;
            }
        }

        /// <summary>
        /// Per-field styles are applied before the base draws the cell, so they take effect in this
        /// paint.
        /// </summary>
        protected override int DrawCell(PaintEventArgs e, int row, int col)
        {
            FillGridStyle(row, col);
            return base.DrawCell(e, row, col);
        }

        /// <summary>
        /// Applies the task's field style to one cell. The grid column is mapped to its
        /// View.Columns index, then the style is looked up for that column's task property or
        /// custom field name, falling back to the StyleField.All style.
        /// </summary>
        internal void FillGridStyle(int row, int col)
        {
            BaseTask task = Rows[row].DataSource as BaseTask;
            if (task != null)
            {
                FieldStyleCollection styles = task.FieldStyles;
                if (styles.Count > 0)
                {
                    ColumnCollection columns = View.Columns;
                    // Each hidden view column at or before the running index moves the index
                    // forward by one. For example, grid col 3 with view column 1 hidden: start at
                    // 2, hidden column 1 raises it to 3, so view column 3 is used. Grid col 0
                    // gives -1 and is skipped.
                    int fieldColumn = col - 1;
                    for (int i = 0; i <= fieldColumn; i++)
                    {
                        if (!columns[i].Visible)
                        {
                            fieldColumn++;
                        }
                    }
                    if (fieldColumn >= 0)
                    {
                        BaseColumn column = columns[fieldColumn];
                        FieldStyle fieldStyle = null;
                        // A TaskProperty value is converted to StyleField by a direct cast; custom
                        // fields are looked up by their Name.
                        if (column is TaskPropertyColumn)
                        {
                            StyleField sf = (StyleField)((TaskPropertyColumn)column).Property;
                            fieldStyle = styles[sf, null];
                        }
                        else if (column is CustomFieldColumn)
                        {
                            string fieldName = (column as CustomFieldColumn).Name;
                            fieldStyle = styles[StyleField.CustomField, fieldName];
                        }
                        if (fieldStyle == null)
                        {
                            fieldStyle = styles[StyleField.All, null];
                        }
                        if (fieldStyle != null)
                        {
                            SetSellaRex(row, col, fieldStyle.Style);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Internal wrapper that exposes the base method to other code in this assembly.
        /// </summary>
        internal Rectangle GetScrollableRectangle(bool excludeFrozen)
        {
            return base.GetScrollableRectangle(excludeFrozen);
        }

        /// <summary>
        /// Internal wrapper that exposes the base method; HandleOutlineActions uses it to get the
        /// clicked cell's rectangle.
        /// </summary>
        internal Rectangle GetCellRectDisplay(int row, int col)
        {
            return base.GetCellRectDisplay(row, col);
        }

        /// <summary>
        /// Pending requests from edits, resizes and selection changes are carried out on the next
        /// owner-drawn cell, and both flags are then cleared so each request acts only once. The
        /// rest fills row numbers, header captions, and the outline indent and glyph.
        /// </summary>
        protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            if (_scrollToEdit)
            {
                Select(_scRow, _scCol);
            }

            if (_needToScroll)
            {
                ShowCell(_scRow, _scCol);
            }

            _scrollToEdit = false;
            _needToScroll = false;

            // Column 0 of data rows shows the row number from GetRowNumber. It stays blank when no
            // initialized task exists at or below the row, or when the number is -1.
            if ((e.Col == 0) && (e.Row >= 1))
            {
                bool initializedRowExists = FindInitialized(e.Row);
                string val = string.Empty;
                if (initializedRowExists)
                {
                    BaseTask task = Rows[e.Row].DataSource as BaseTask;
                    int rowNumber = GetRowNumber(task);
                    if (rowNumber != -1)
                    {
                        val = rowNumber.ToString();
                        if (task != null)
                        {
                            // PercentComplete is compared with 1, so only tasks at exactly 100
                            // percent get the completed image.
                            if (task.PercentComplete == 1)
                            {
                                e.Image = _taskCompletedImage;
                            }
                        }
                    }
                }
                e.Text = val;
            }
            // Header cells show the grid column's Caption.
            if ((e.Row == 0) && (e.Col > 0))
            {
                e.Text = Cols[e.Col].Caption;
            }

            BaseTask task2 = Rows[e.Row].DataSource as BaseTask;
            // In the outline column, the indent is Tree.Indent times OutlineLevel, one level
            // shallower when neither the project summary nor grouping is shown. For example, level
            // 2 with an indent of 16 and no summary gives 16. Every other cell gets a left margin
            // of 0.
            if ((IsTaskNameColumn(e.Col, task2)) && (e.Row != 0))
            {
                if ((task2 != null) && (task2.Initialized))
                {
                    int level = task2.OutlineLevel;
                    if (!this.View.ShowProjectSummary && !this.View.Grouping)
                        level--;
                    e.Style.Margins.Left = Tree.Indent * level;

                    // Summary tasks draw the collapsed or expanded glyph; HandleOutlineActions
                    // hit-tests the same glyph position to toggle it.
                    if (task2.Summary)
                    {
                        GlyphEnum glyph = task2.IsCollapsed ? GlyphEnum.Collapsed : GlyphEnum.Expanded;
                        e.Image = Glyphs[glyph];
                    }

                    if (task2 is GroupTask)
                    {
                        e.Text = task2.Name;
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
        /// Requests that the edited cell be reselected and scrolled into view on the next paint.
        /// </summary>
        protected override void OnAfterEdit(RowColEventArgs e)
        {
            base.OnAfterEdit(e);
            _scCol = e.Col;
            _scRow = e.Row;
            _scrollToEdit = true;
            _needToScroll = true;
        }

        /// <summary>
        /// Records the new current cell as the scroll target. This is skipped while a reselect from
        /// an edit or resize is pending, so that target is not overwritten.
        /// </summary>
        protected override void OnAfterRowColChange(RangeEventArgs e)
        {
            base.OnAfterRowColChange(e);

            // save current cell position
            if (!_scrollToEdit)
            {
                int row = e.NewRange.r1;
                int col = e.NewRange.c1;
                _needToScroll = false;
                // A move to row 0 or column 0 clears the scroll request and keeps the previous
                // target; during RebindGrid the cell is recorded but no scroll is requested.
                if (col > 0 && row > 0)
                {
                    if (!_rebindingGrid)
                    {
                        _needToScroll = true;
                    }
                    _scCol = col;
                    _scRow = row;
                }
            }
        }

        /// <summary>
        /// When the column being resized lies inside the selection, records the widths of the other
        /// selected columns, starting at 1 when the selection includes column 0. For example, a
        /// selection of columns 0 to 4 while resizing 2 records columns 1, 3 and 4.
        /// </summary>
        protected override void OnBeforeResizeColumn(RowColEventArgs e)
        {
            base.OnBeforeResizeColumn(e);
            _tempWidths.Clear();
            int start = this.Selection.LeftCol == 0 ? 1 : this.Selection.LeftCol;
            if (start <= e.Col)
            {
                if (e.Col <= this.Selection.RightCol)
                {
                    for (int i = start; i <= this.Selection.RightCol; i++)
                    {
                        if (i != e.Col)
                        {
                            _tempWidths.Add(i, Cols[i].Width);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the resized width back to the view column and scales every column recorded in
        /// OnBeforeResizeColumn by the same ratio. For example, a view width of 100 resized to 150
        /// gives a ratio of 1.5, so a recorded width of 80 becomes 120. Each scaled width is then
        /// written back to its view column too.
        /// </summary>
        protected override void OnAfterResizeColumn(RowColEventArgs e)
        {
            base.OnAfterResizeColumn(e);
            if (e.Col > 0)
            {
                float delta = UpdateColWidth(e.Col);
                foreach (KeyValuePair<int, int> pair in _tempWidths)
                {
                    Cols[pair.Key].Width = (int)(pair.Value * delta);
                    UpdateColWidth(pair.Key);
                }
                // Requests that the current row at the resized column be reselected on the next
                // paint.
                _scCol = e.Col;
                _scRow = Row;
                _scrollToEdit = true;
            }
        }

        /// <summary>
        /// When the resized row lies inside the selection, the base handler runs for every selected
        /// row; otherwise it runs for the given row only. Each affected task stores its height in
        /// RowHeight (the display height if the row is visible, otherwise Height), so
        /// UpdateRowHeights keeps it instead of the shared height.
        /// </summary>
        protected override void OnAfterResizeRow(RowColEventArgs e)
        {
            if ((Selection.TopRow <= e.Row) && (e.Row <= Selection.BottomRow))
            {
                for (int i = Selection.TopRow; i <= Selection.BottomRow; i++)
                {
                    RowColEventArgs ex = new RowColEventArgs(i, e.Col);
                    base.OnAfterResizeRow(ex);
                    if (Rows[i].DataSource is BaseTask)
                        (Rows[i].DataSource as BaseTask).RowHeight = Rows[i].Visible ? Rows[i].HeightDisplay : Rows[i].Height;
                }
            }
            else
            {
                base.OnAfterResizeRow(e);
                if (Rows[e.Row].DataSource is BaseTask)
                    (Rows[e.Row].DataSource as BaseTask).RowHeight = Rows[e.Row].Visible ? Rows[e.Row].HeightDisplay : Rows[e.Row].Height;
            }
            
            // The chart header height is updated after any row resize.
            View.Chart.UpdateHeaderHeight();
        }

        /// <summary>
        /// Mirrors a dragged grid column in View.Columns by converting the grid positions to view
        /// indices that include hidden columns. For example, dragging grid column 2 to position 4
        /// with view column 0 hidden gives source 1 and destination 3, which both shift to 2 and 4.
        /// RebindGrid is held off while the collection is changed.
        /// </summary>
        protected override void OnAfterDragColumn(DragRowColEventArgs e)
        {
            base.OnAfterDragColumn(e);
            _columnReordering = true;
            ColumnCollection columns = View.Columns;
            int sourceIndex = e.Col - 1;
            int destinationIndex = e.Position - 1;
            for (int i = 0; i < columns.Count; i++)
            {
                if (!columns[i].Visible)
                {
                    if (i <= sourceIndex)
                        sourceIndex++;
                    if (i <= destinationIndex)
                        destinationIndex++;
                }
            }
            BaseColumn item = columns[sourceIndex];
            columns.RemoveAt(sourceIndex);
            columns.Insert(destinationIndex, item);
            _columnReordering = false;
        }

        /// <summary>
        /// While the chart is visible and the splitter is not being moved, the grid width is forced
        /// to View.GridWidth.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if ((View != null) && (View.ChartVisible) && (!View.SplitterMovingMode))
            {
                this.Width = View.GridWidth;
            }
        }

        /// <summary>
        /// Mouse-wheel messages are decoded into position and wheel delta and passed straight to
        /// OnMouseWheel instead of the base window procedure. For this message the position in
        /// LParam is in screen coordinates. All other messages go to the base.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
        protected override void WndProc(ref Message m)
        {
            //! http://blogs.msdn.com/oldnewthing/archive/2003/08/07/53491.aspx
            switch (m.Msg)
            {
                case 0x20A: // WM_MOUSEWHEEL
                    int x = Win32.GET_X_LPARAM(m.LParam);
                    int y = Win32.GET_Y_LPARAM(m.LParam);
                    int delta = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
                    OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// A mouse-up over column 0 widens the selection to start at column 0, keeping the same
        /// rows. The current row is always passed as the first row argument, so it stays the
        /// anchor.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (HitTest().Column == 0)
            {
                CellRange selection = this.Selection;
                if (selection.r1 == Row)
                {
                    Select(selection.r1, 0, selection.r2, selection.c2);
                }
                else
                {
                    Select(selection.r2, 0, selection.r1, selection.c2);
                }
            }
        }

        /// <summary>
        /// Finds the first visible view column whose Caption equals the clicked grid column's Name,
        /// as RefreshColumns does, and opens the task form on the page for that property. Other
        /// properties do nothing.
        /// </summary>
        protected override void OnCellButtonClick(RowColEventArgs e)
        {
            base.OnCellButtonClick(e);
            string name = Cols[e.Col].Name;
            if (name.Length > 0)
            {
                foreach (BaseColumn column in View.Columns)
                {
                    TaskPropertyColumn taskPropertyColumn;
                    if ((column.Visible) && (column.Caption == name))
                    {
                        if ((taskPropertyColumn = column as TaskPropertyColumn) != null)
                        {
                            if (taskPropertyColumn.Property == TaskProperty.ResourceNames)
                            {
                                View.ShowTaskForm(EditTaskMode.Resources);
                            }
                            else if (taskPropertyColumn.Property == TaskProperty.Predecessors)
                            {
                                View.ShowTaskForm(EditTaskMode.Predecessors);
                            }
                            else if (taskPropertyColumn.Property == TaskProperty.Calendar)
                            {
                                View.ShowTaskForm(EditTaskMode.Calendar);
                            }
                            else if (taskPropertyColumn.Property == TaskProperty.Notes)
                            {
                                View.ShowTaskForm(EditTaskMode.Notes);
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Outline glyph clicks are handled after the base processing, and any mouse-down cancels
        /// task-splitting mode.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            HandleOutlineActions(e);
            View.SplittingTask = false;
        }

        protected override bool SetDataEdit(int row, int col, object data, bool coerce)
        {
            _allowFireCommand = true;
            var result = base.SetDataEdit(row, col, data, coerce);
            _allowFireCommand = false;
            return result;
        }

        /// <summary>
        /// At the start of an edit in a Duration cell, the task's own edit mask is set on that
        /// cell's style.
        /// </summary>
        protected override void OnStartEdit(RowColEventArgs e)
        {
            base.OnStartEdit(e);
            BaseTask task = Rows[e.Row].DataSource as BaseTask;
            if ((task != null) && IsTaskColumn(e.Col, TaskProperty.Duration))
            {
                this.GetCellRange(e.Row, e.Col).StyleNew.EditMask = task.DurationEditMask;
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Maps a grid column to its View.Columns index the same way FillGridStyle does, copies the
        /// grid width into that view column and returns new width / old view width. For example,
        /// 120 over 100 returns 1.2.
        /// </summary>
        private float UpdateColWidth(int col)
        {
            ColumnCollection columns = View.Columns;
            int hiddenIndex = col - 1;
            for (int i = 0; i <= hiddenIndex; i++)
            {
                if (!columns[i].Visible)
                {
                    hiddenIndex++;
                }
            }
            float delta = ((float)Cols[col].Width) / ((float)columns[hiddenIndex].Width);
            columns[hiddenIndex].Width = Cols[col].Width;
            return delta;
        }

        /// <summary>
        /// Toggles collapse of a summary task when its outline glyph is left-clicked. The glyph
        /// rectangle is rebuilt with the same indent that OnOwnerDrawCell uses and tested against
        /// the click point. Any left-click in the outline cell of a summary task repaints that
        /// cell.
        /// </summary>
        private void HandleOutlineActions(MouseEventArgs e)
        {
            HitTestInfo info = HitTest(e.X, e.Y);
            if (info.Row < 0)
                return;

            Task task = Rows[info.Row].DataSource as Task;
            if ((info.Column < 0) || !IsTaskNameColumn(info.Column, task))
            {
                return;
            }

            Rectangle rect = GetCellRectDisplay(info.Row, info.Column);
            if ((task != null) && task.Summary && e.Button == MouseButtons.Left)
            {
                int level = task.OutlineLevel;
                if(!this.View.ShowProjectSummary && !this.View.Grouping)
                    level--;

                SellaRex style = GetSellaRexDisplay(info.Row, info.Column);
                System.Drawing.Printing.Margins margins = style.Margins;
                margins.Left = Tree.Indent * level;
                Rectangle bounds = StyleContext.InnerRect(rect, margins, RightToLeft == RightToLeft.Yes);
                
                GlyphEnum glyph = task.IsCollapsed ? GlyphEnum.Collapsed : GlyphEnum.Expanded;
                if (style.GetImageRectangle(bounds, Glyphs[glyph]).Contains(e.X, e.Y))
                {
                    TaskCollection tasks = View.Tasks;
                    // While a sort comparer is active and tasks are not grouped, the list is
                    // re-sorted inside the view's sort and update brackets before the collapse
                    // state changes.
                    if (tasks.CurrentComparer != null && !View.Grouping)
                    {
                        View.BeginSort();
                        View.BeginUpdate(false);//so as to re-draw shape in chart
                        tasks.SortInternal();//internally so as to prevent redundant comparer change
                        View.EndSort();
                        View.EndUpdate();//re-draw shape and send NotifyListChanged
                    }

                    // After toggling, the view updates collapse status, skips its next chart
                    // scrolling adjustment and rebuilds the chart header.
                    task.IsCollapsed = !task.IsCollapsed;
                    View.UpdateCollapsStatus();
                    View.IgnoreChartScrollingAdjust();
                    View.Chart.InitHeaderInfo();
                }
                Invalidate(info.Row, info.Column);
            }
        }

        /// <summary>
        /// Decides whether a column is the outline column: the caption named by
        /// View.Options.OutlineColumn when set; for group tasks the group column; otherwise the
        /// Name property column.
        /// </summary>
        private bool IsTaskNameColumn(int columnIndex, BaseTask task = null)
        {
            if (!String.IsNullOrWhiteSpace(View.Options.OutlineColumn))
                return Cols[columnIndex].Caption == View.Options.OutlineColumn;
            if (task is GroupTask)
                return IsTaskGroupColumn(columnIndex);
            return IsTaskColumn(columnIndex, TaskProperty.Name);
        }

        /// <summary>
        /// Uses View.GroupColumn by caption when it is set, otherwise the Name property column.
        /// </summary>
        private bool IsTaskGroupColumn(int columnIndex)
        {
            if (string.IsNullOrEmpty(View.GroupColumn))
                return IsTaskColumn(columnIndex, TaskProperty.Name);
            else
                return Cols[columnIndex].Caption == View.GroupColumn;
        }

        /// <summary>
        /// Compares the grid column's caption with every TaskPropertyColumn in View.Columns, hidden
        /// ones included, and returns true on the first one with the given property. Column 0
        /// always gives false.
        /// </summary>
        private bool IsTaskColumn(int columnIndex, TaskProperty prop)
        {
            string colName = Cols[columnIndex].Caption;
            if ((columnIndex > 0) && (View != null))
            {
                foreach (BaseColumn col in View.Columns)
                {
                    TaskPropertyColumn tpc;
                    if (((tpc = col as TaskPropertyColumn) != null) &&
                        (tpc.Caption == colName) &&
                        (tpc.Property == prop))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for the project summary. Any other task, or the task wrapped by a TaskWrapper,
        /// gets its index in View.Tasks plus one, so the first task shows 1; a task that is not
        /// found gives -1 and its row-number cell stays blank.
        /// </summary>
        private int GetRowNumber(BaseTask task)
        {
            int result = -1;
            if ((object)task == (object)View.ProjectSummary)
            {
                result = 0;// project summary exists and visible
            }
            else
            {
                Task item = task as Task;
                if (item == null)
                {
                    item = (task as TaskWrapper).WrappedTask;
                }
                result = View.Tasks.InnerListIndexOf(item);
                if (result != -1)
                {
                    result++;
                }
            }
            return result;
        }
        #endregion
    }
    #endregion
}
