using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.BrateTra.MultiRow;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Util;
using C1.Win.CoditionalFormatting;
using System.Collections.Generic;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Base class for flex grids.
    /// </summary>
    /// <seealso cref="BrateTra"/>
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, IGridControl, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        #region Non-browsable
        /// <summary>
        /// Scales the first size to fit within the second one, preserving the proportions of the first size.
        /// </summary>
        private Size FitSizeKeepingAspect(Size size1, Size size2)
        {
            double w1 = Convert.ToDouble(size1.Width);
            double h1 = Convert.ToDouble(size1.Height);
            double w2 = Convert.ToDouble(size2.Width);
            double h2 = Convert.ToDouble(size2.Height);
            double w = 0;
            double h = 0;

            // Compares aspect ratios. When the target is relatively wider than the source, height
            // is the limiting side. For example, 100x50 fitted into 300x100 gives 200x100.
            if (w2 / h2 > w1 / h1)
            {
                w = h2 / h1 * w1;
                h = h2;
            }
            else
            {
                w = w2;
                h = w2 / w1 * h1;
            }
            Size size = Size.Empty;
            // A zero source or target dimension can make the ratio NaN, for example 0/0. In that
            // case Size.Empty is returned instead of converting NaN to an int.
            if (!double.IsNaN(w) && !double.IsNaN(h))
                size = new Size(Convert.ToInt32(w), Convert.ToInt32(h));
            return size;
        }

        internal string GetCellErrorText(int row, int col)
        {
            if (row < 0 || col < 0)
                return null;

            GetErrorInfoEventArgs e = new GetErrorInfoEventArgs(row, col);

            // While an editor validation failure is pending, its message replaces the row and cell
            // error events for the cell being edited.
            if (this.editorValidationFailure == EditorValidationFailedReason.None)
            {
                // When fixed columns exist, column 0 acts as the row header and reports row-level
                // errors. Other fixed cells get no cell error event.
                if (col == 0 && this.Cols.Fixed > 0)
                    this.OnGetRowErrorInfo(e);
                else if (!this.IsCellFixed(row, col))
                    this.OnGetCellErrorInfo(e);
            }
            else
                this.ApplyEditorValidation(e, row, col);

            // Text from the event takes precedence over IDataErrorInfo. An empty string is treated
            // the same as no error.
            if (e.ErrorText != null && e.ErrorText.Length > 0)
                return e.ErrorText;
            if (this.dataBinder.IsBound())
            {
                IDataErrorInfo di = this.Rows[row].DataSource as IDataErrorInfo;
                if (di != null)
                {
                    string colName = this.Cols[col].Name;
                    // A named column asks the bound item for that property's error. An unnamed
                    // column 0 with fixed columns reports the item-wide Error instead.
                    if (colName != null && colName.Length > 0)
                    {
                        string errorText = di[colName];
                        if (errorText != null && errorText.Length > 0)
                            return errorText;
                        return null;
                    }
                    else if (col == 0 && this.Cols.Fixed > 0)
                    {
                        string errorText = di.Error;
                        if (errorText != null && errorText.Length > 0)
                            return errorText;
                        return null;
                    }
                }
            }
            return null;
        }

        private void ApplyEditorValidation(GetErrorInfoEventArgs e, int row, int col)
        {
            AccessibilityHelper cte = this.ColumnEditor;
            if (cte == null)
                return;
            int editRow = cte.Row;
            int editCol = cte.Col;
            // Only the cell currently held by the column editor gets a validation message. Any
            // other cell is left with whatever text e already had.
            if (editRow != row || editCol != col)
                return;
            Column column = this.Cols?[editCol];
            if (column == null)
                return;
            string caption = column?.Caption;
            switch (this.editorValidationFailure)
            {
                case EditorValidationFailedReason.Required:
                    string requiredMsg = column.EditorValidation?.FirstOrDefault(r => r is RequiredRule)?.ErrorMessage;
                    // A rule's own message overrides the built-in text. Format argument {0} is
                    // always the column caption.
                    requiredMsg = string.IsNullOrEmpty(requiredMsg) ? RuntimeStrings.Errors.ValidationRequired : requiredMsg;
                    e.ErrorText = string.Format(requiredMsg, caption);
                    break;
                case EditorValidationFailedReason.StringLength:
                    StringLengthRule stringLengthRule = column.EditorValidation?.FirstOrDefault(r => r is StringLengthRule) as StringLengthRule;
                    if (stringLengthRule != null)
                    {
                        string stringLengthMsg = stringLengthRule.ErrorMessage;
                        int minLength = stringLengthRule.MinimumLength;
                        int maxLength = stringLengthRule.MaximumLength;
                        if (string.IsNullOrEmpty(stringLengthMsg))
                        {
                            // Int32.MaxValue means no upper bound and 0 means no lower bound.
                            // Together they choose between the between, minimum-only and
                            // maximum-only messages.
                            if (minLength > 0 && maxLength < Int32.MaxValue)
                                stringLengthMsg = RuntimeStrings.Errors.ValidationStringLengthBetween;
                            else if (minLength > 0)
                                stringLengthMsg = RuntimeStrings.Errors.ValidationStringLengthMinimum;
                            else if (maxLength < Int32.MaxValue)
                            {
                                stringLengthMsg = RuntimeStrings.Errors.ValidationStringLengthMaximum;
                            }
                        }
                        // Arguments are passed as {0} caption, {1} max, {2} min, so a custom
                        // message must use these indices and not min-before-max.
                        e.ErrorText = string.Format(stringLengthMsg, caption, maxLength, minLength);
                    }
                    break;
                case EditorValidationFailedReason.Range:
                    RangeRule rangeRule = column.EditorValidation?.FirstOrDefault(r => r is RangeRule) as RangeRule;
                    if (rangeRule != null)
                    {
                        var rangeMsg = rangeRule.ErrorMessage;
                        rangeMsg = string.IsNullOrEmpty(rangeMsg) ? RuntimeStrings.Errors.ValidationRange : rangeMsg;
                        object min = rangeRule.Minimum;
                        object max = rangeRule.Maximum;
                        e.ErrorText = string.Format(rangeMsg, caption, min, max);
                    }
                    break;
                case EditorValidationFailedReason.Compare:
                    CompareRule compareRule = column.EditorValidation?.FirstOrDefault(r => r is CompareRule) as CompareRule;
                    if (compareRule != null)
                    {
                        var compareMsg = compareRule.ErrorMessage;
                        compareMsg = string.IsNullOrEmpty(compareMsg) ? RuntimeStrings.Errors.ValidationCompare : compareMsg;
                        string otherProperty = compareRule.OtherProperty;
                        // OtherProperty is looked up as a column key. If no such column exists,
                        // the compared caption formats as empty.
                        e.ErrorText = string.Format(compareMsg, caption, this.Cols[otherProperty]?.Caption);
                    }
                    break;
            }
            // Raised after the built-in message is set, so handlers can see it and replace it.
            this.OnGetEditorErrorInfo(e);
        }

        internal bool IsInDesignMode()
        {
            return DesignMode;
        }

        internal bool CanEditCell(int row, int col)
        {
            // Design mode is checked after CanEdit, and BeforeEdit is raised only when neither
            // check blocks and SkipsBeforeEdit is false. A handler that sets Cancel vetoes the
            // edit.
            if (!CanEdit(row, col))
                return false;
            if (DesignMode)
                return false;
            if (SkipsBeforeEdit(row, col))
                return true;

            RowColEventArgs e = new RowColEventArgs(row, col);
            OnBeforeEdit(e);
            return !e.Cancel;
        }

        internal bool ShouldShowCellButtons(int r, int c, CellEditState colInfo)
        {
            // These states describe glyph areas, not the editor button area, so buttons are never
            // reported for them.
            if (colInfo == CellEditState.CollapsingButton || colInfo == CellEditState.ReservedPreButtonSpace || colInfo == CellEditState.SortSymbol || colInfo == CellEditState.FilterSymbol || colInfo == CellEditState.PinSymbol)
                return false;
            return this.ShowButtonsForCell(r, c);
        }

        private bool ShowButtonsForCell(int r, int c)
        {
            switch (this.Cols[c].GetShowButtons())
            {
                case ShowButtonsEnum.Never:
                    return false;
                case ShowButtonsEnum.Always:
                   return true;
                case ShowButtonsEnum.WithFocus:
                // Inherit is treated like WithFocus: buttons appear only on the cursor cell.
                case ShowButtonsEnum.Inherit:
                    return IsCellCursor(r, c);
                case ShowButtonsEnum.WhenEditing:
                    return IsCellCursor(r, c) && Editor != null;
                default:
                    return false;
            }
        }

        internal C1.Win.BrateTra.Util.Styles.Style GetSellaRex(int row, int col)
        {
            // The order below sets precedence. Hover beats search, which beats highlight, then
            // selected headers, then focus or editor styling. Each overlay wraps the base style,
            // so only the first match applies.
            var style = dataBinder.GetSellaRexBase(row, col);
            if (IsCellHovered(row, col))
                return new C1.Win.BrateTra.Util.Styles.Style(dataBinder.GetBuiltInStyle(SellaRexEnum.Hover), style);
            if (KeyHandler.IsSearchActive() && IsCellCursor(row, col))
               return new C1.Win.BrateTra.Util.Styles.Style(dataBinder.GetBuiltInStyle(SellaRexEnum.Search), style);
            if (IsCellHighlighted(row, col))
                return new C1.Win.BrateTra.Util.Styles.Style(dataBinder.GetBuiltInStyle(SellaRexEnum.Highlight), style);
            if (HighLight == HighLightEnum.Always || (HighLight == HighLightEnum.WithFocus && ContainsFocus))
            {
                if (IsCellSelectedColumnHeader(row, col))
                    return new C1.Win.BrateTra.Util.Styles.Style(dataBinder.GetBuiltInStyle(SellaRexEnum.SelectedColumnHeader), style);
                if (IsCellSelectedRowHeader(row, col))
                    return new C1.Win.BrateTra.Util.Styles.Style(dataBinder.GetBuiltInStyle(SellaRexEnum.SelectedRowHeader), style);
            }
            // Focus styling applies only when no editor is open. Otherwise the cursor cell gets
            // the Editor style whether or not the grid has focus.
            if (IsCellCursor(row, col) && Focused && Editor == null)
                return new C1.Win.BrateTra.Util.Styles.Style(dataBinder.GetBuiltInStyle(SellaRexEnum.Focus), style);
            else if (IsCellCursor(row, col) && Editor != null)
                return new C1.Win.BrateTra.Util.Styles.Style(dataBinder.GetBuiltInStyle(SellaRexEnum.Editor), style);
            return style;
        }

        internal IList<System.Drawing.CharacterRange> GetSearchHighlights(string displayText, int row, int col)
        {
            // Returns null, not an empty list, for fixed cells or when search highlighting is off.
            IList<System.Drawing.CharacterRange> list = null;

            if (col >= Cols.Fixed && row >= Rows.Fixed &&
                SearchResultInfo != null && SearchResultInfo.HighlightMode != SearchHighlightMode.None)
            {
                // Patterns and ExtraPatterns are merged into one list; duplicates are removed
                // later, in FindHighlightRanges.
                List<string> nonDistinctList = new List<string>(SearchResultInfo.Patterns);
                nonDistinctList.AddRange(SearchResultInfo.ExtraPatterns);
                list = FindHighlightRanges(displayText, nonDistinctList);
            }
            return list;
        }

        private IList<CharacterRange> FindHighlightRanges(string displayText, IList<string> searchPatterns)
        {
            var list = new List<CharacterRange>();
            if (searchPatterns.Count == 0)
                return list;
            // Duplicate patterns are dropped so the same text is not scanned twice. The first
            // pattern to claim a span wins, so earlier patterns take priority over later
            // overlapping ones.
            searchPatterns = searchPatterns.Distinct().ToList();
            foreach (var pattern in searchPatterns)
            {
                if (pattern.Length == 0)
                    continue;
                int pos = displayText.IndexOf(pattern, 0, StringComparison.InvariantCultureIgnoreCase);
                while (pos >= 0)
                {
                    bool exists = false;
                    foreach (var range in list)
                    {
                        // For a 3-character match at position 5, end is 7. The match is rejected
                        // if its first or last character falls inside an existing range.
                        int end = pos + pattern.Length - 1;
                        if ((pos >= range.First &&
                             pos < range.First + range.Length) ||
                            (end >= range.First && end < range.First + range.Length))
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                        list.Add(new CharacterRange(pos, pattern.Length));

                    // The next search starts after the whole match, so matches of one pattern
                    // never overlap each other. For "aaaa" and pattern "aa", this finds positions
                    // 0 and 2, not 1.
                    pos = displayText.IndexOf(pattern, pos + pattern.Length, StringComparison.InvariantCultureIgnoreCase);
                }
            }

            // In OnlyFirst mode, ranges are found per pattern, not in text order. Sorting by start
            // keeps the leftmost match before everything else is dropped.
            if (list.Count > 0 && SearchResultInfo.HighlightMode == SearchHighlightMode.OnlyFirst)
            {
                list.Sort(delegate (CharacterRange range1, CharacterRange range2)
                {
                    return range1.First.CompareTo(range2.First);
                });
                list.RemoveRange(1, list.Count - 1);
            }

            return list;
        }

        internal bool TrySetCellData(int row, int col, object val, bool raiseEditorError)
        {
            // Holds lockObject so the data write and the error report happen as one step with
            // respect to other holders of the lock.
            lock (this.lockObject)
            {
                bool assigned = this.dataBinder.TrySetData(row, col, val, raiseEditorError, true);
                // A rejected value is routed through DataSource_Error instead of being thrown
                // here. The caller still gets false back.
                if (!assigned)
                {
                    ArgumentException ae = new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Cannot assign value '{0}' to column {1}.", val, col));
                    this.DataSource_Error(row, col, ae, true);
                }
                return assigned;
            }
        }

        /// <summary>
        /// Gets the check value for an item in the cell's data.
        /// </summary>
        /// <param name="row">The row index of the item.</param>
        /// <param name="col">The column index of the item.</param>
        /// <returns>A <see cref="CheckEnum"/> that represents the logical value of the check box. 
        /// For more information about the check state, see <see cref="C1.Win.BrateTra.CheckEnum"/></returns>
        public virtual CheckEnum GetCellCheck(int row, int col)
        {
            return this.dataBinder.GetCellCheck(row, col);
        }

        /// <summary>
        /// Sets the check value for an item in the cell's data.
        /// </summary>
        /// <param name="row">The row index of the item.</param>
        /// <param name="col">The column index of the item.</param>
        /// <param name="check">The value of the check box. For more information about the check state, see <see cref="C1.Win.BrateTra.CheckEnum"/></param>
        public virtual void SetCellCheck(int row, int col, CheckEnum check)
        {
            this.dataBinder.SetCellCheck(row, col, check);
        }

        /// <summary>
        /// Sets the check state for the checkbox in an 'editing' cell.
        /// </summary>
        /// <param name="row">The row index of the item.</param>
        /// <param name="col">The column index of the item.</param>
        /// <param name="check">The check status of the grid cell.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void SetCellCheckEdit(int row, int col, CheckEnum check)
        {
            SetCellCheck(row, col, check);
        }

        internal void ToggleCellCheck(int r, int c)
        {
            CheckEnum ci = GetToggledCheck(r, c);
            // None has no next state, so a cell with no check box is left untouched.
            if (ci != CheckEnum.None)
                SetCellCheck(r, c, ci);
        }

        /// <summary>
        /// Two-state values alternate, and Grayed moves to Checked. The TS (three-state) values
        /// cycle Checked, Unchecked, Grayed, then back to Checked.
        /// </summary>
        internal CheckEnum GetNextCheckState(CheckEnum et)
        {
            switch (et)
            {
                case CheckEnum.Checked:
                    return CheckEnum.Unchecked;
                case CheckEnum.Unchecked:
                    return CheckEnum.Checked;
                case CheckEnum.Grayed:
                    return CheckEnum.Checked;
                case CheckEnum.TSChecked:
                    return CheckEnum.TSUnchecked;
                case CheckEnum.TSUnchecked:
                    return CheckEnum.TSGrayed;
                case CheckEnum.TSGrayed:
                    return CheckEnum.TSChecked;
                default:
                    return CheckEnum.None;
            }
        }

        internal CheckEnum GetToggledCheck(int row, int col)
        {
            var current = GetCellCheck(row, col);
            return GetNextCheckState(current);
        }

        internal Image GetCheckGlyph(CheckEnum check, C1.Win.BrateTra.Util.Styles.Style style)
        {
            GlyphEnum key = GlyphEnum.Checked;
            switch (check)
            {
                case CheckEnum.Checked:
                case CheckEnum.TSChecked:
                    key = GlyphEnum.Checked;
                    break;
                case CheckEnum.Unchecked:
                case CheckEnum.TSUnchecked:
                    key = GlyphEnum.Unchecked;
                    break;
                case CheckEnum.Grayed:
                case CheckEnum.TSGrayed:
                    key = GlyphEnum.Grayed;
                    break;
                default:
                    // Values outside the three glyph families have no image.
                    return null;
            }
            Image img1 = Glyphs[key, IconsStyle];
            return this.ScaleImage(img1, style);
        }

        /// <summary>
        /// Gets the area of a cell that remains for its content.
        /// </summary>
        internal Rectangle GetCellContentRect(int row, int col, C1.Win.BrateTra.Util.Styles.Style style, Rectangle space)
        {
            int preSpaceToSubract = this.dataBinder.CellLayout.GetLeadingSpace(row, col);
            if (preSpaceToSubract > 0)
            {
                // Leading space is removed only when the cell is wider than 12 pixels, so very
                // narrow cells keep their full width.
                if (space.Width > 12)
                {
                    // In right-to-left layout the leading space is on the right, so only the width
                    // shrinks and X is not moved.
                    if (!this.IsRight)
                        space.X += preSpaceToSubract;
                    space.Width -= preSpaceToSubract;
                }
            }
            Image upImg = null, downImg = null, sortSymbol = null, filterSymbol = null, collapsingButton = null, image = null;
            if (GetCellGlyphs(row, col, space, out upImg, out downImg, out sortSymbol, out filterSymbol, out collapsingButton, out image))
            {
                if (upImg != null)
                {
                    space.X += upImg.Width;
                    space.Width -= upImg.Width;
                }
                if (downImg != null)
                {
                    space.Width -= downImg.Width;
                }
                if (filterSymbol != null)
                {
                    space.Width -= filterSymbol.Width;
                }

                // When sort position is shown on top, the sort glyph does not take horizontal
                // space from the content.
                bool sortPositionOnTop = ShowSortPosition == ShowSortPositionEnum.Top ||
                            (ShowSortPosition == ShowSortPositionEnum.Auto && (AllowFiltering || allowPinning != AllowPinning.None));
                bool sortBtn = sortSymbol != null && !sortPositionOnTop;
                if (sortBtn)
                    space.Width -= sortSymbol.Width;
                if (sortBtn && this.IsRight)
                    space.X += sortSymbol.Width;
                if (collapsingButton != null && !this.IsRight)
                    space.Width -= collapsingButton.Width;
            }
            int leftOffset = this.ComputeCellFormat(row, col, space);
            if (leftOffset != 0)
            {
                if (!IsRight)
                    space.X += leftOffset;
                space.Width -= leftOffset;
            }
            // Border, then padding, are removed after the glyph and format offsets. The checked
            // glyph is passed only to size check box content.
            space = ((StyleBorder)style.GetAttribute("Border")).Remove(space, IsRight);
            var g = GlyphEnum.Checked;
            Image checkedImage = Glyphs[g, IconsStyle];
            Image check = ScaleImage(checkedImage, style);

            Margins paddingMargins = (Margins)style.GetAttribute("Padding");
            space = StyleContext.InnerRect(space, paddingMargins, IsRight);
            return style.GetContentBounds(space, check, null);
        }

        /// <summary>
        /// Resizes the widths of a range of columns to fit their contents.
        /// </summary>
        /// <param name="topRow">The first row in the range.</param>
        /// <param name="leftCol">The first column in the range.</param>
        /// <param name="bottomRow">The last row in the range, or -1 to extend the range to the last row in the grid.</param>
        /// <param name="rightCol">The last column in the range, or -1 to extend the range to the last column in the grid.</param>
        /// <param name="extraSpace">The amount of extra space to add to the optimal width of the columns.</param>
        /// <param name="flags">An enumerated value that specifies special rules observed when adjusting the size.</param>
        /// <remarks>
        /// <para>The <B>extraSpace</B> parameter allows you to increase or reduce the width of the columns beyond the minimum required.
        /// Use larger positive numbers to add extra blank space to the columns, or negative
        /// numbers to cause the text to wrap or be clipped.</para>
        /// <para>The <B>flags</B> parameter can be a combination of the following flags, defined in the <see cref="C1.Win.BrateTra.AutoSizeFlags"/> enumeration:</para>
        /// <para><list type="table">
        /// <item><term><b>AutoSizeFlags.IgnoreHidden</B></term><description>Ignores hidden rows and columns.</description></item>
        /// <item><term><b>AutoSizeFlags.IgnoreMerged</B></term><description>Ignores cells that are merged into other cells.</description></item>
        /// <item><term><b>AutoSizeFlags.SameSize</B></term><description>Resizes all columns to the same size.</description></item>
        /// </list></para>
        /// </remarks>
        public virtual void AutoSizeCols(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
        {
            try
            {
                BeginUpdate();
                using (Graphics g = CreateGraphics())
                {
                    AutoSizeCols(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <overload><see cref="C1.Win.BrateTra.BrateTraBase.AutoSizeCols()"></see> method allows you to adjust the size of a single column
        /// to accomodate its contents, or to adjust the size of a range of columns
        /// (for example, to make all columns the same size).</overload>
        /// <summary>
        /// Adjusts the width of a column to exactly fit the data that it contains.
        /// </summary>
        /// <seealso cref="AutoSizeCol(int)"/>
        /// <seealso cref="AutoSizeCols(int)"/>
        public virtual void AutoSizeCols()
        {
            // The default extra space is 4 pixels per column.
            AutoSizeCols(4);
        }

        /// <summary>
        /// Resizes a range of columns to fit their contents.
        /// </summary>
        /// <param name="leftCol">The first column in the range.</param>
        /// <param name="rightCol">The last column in the range, or -1 to extend the range to the last
        /// column in the grid.</param>
        /// <param name="extraSpace">The amount of extra space to add to the optimal width of the columns. </param>
        /// <seealso cref="AutoSizeCol(int)"/>
        public virtual void AutoSizeCols(int leftCol, int rightCol, int extraSpace)
        {
            AutoSizeCols(0, leftCol, this.Rows.Count - 1, rightCol, extraSpace, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Resizes the width of all columns to fit their contents.
        /// </summary>
        /// <param name="extraSpace">The amount of extra space to add to the optimal width of the columns. </param>
        /// <seealso cref="AutoSizeCol(int)"/>
        public virtual void AutoSizeCols(int extraSpace)
        {
            AutoSizeCols(0, 0, this.Rows.Count - 1, this.Cols.Count - 1, extraSpace, AutoSizeFlags.IgnoreHidden);
        }

        /// <overload>The <see cref="C1.Win.BrateTra.BrateTraBase.AutoSizeCol(int)"></see> adjusts the width of a single column
        /// to fit its contents.</overload>
        /// <summary>
        /// Resizes a column to fit its contents.
        /// </summary>
        /// <param name="col">The index of the column to resize.</param>
        public virtual void AutoSizeCol(int col)
        {
            AutoSizeCol(col, 4);
        }

        /// <summary>
        /// Resizes a column to fit its contents.
        /// </summary>
        /// <param name="col">The index of the column to resize.</param>
        /// <param name="extraSpace">The amount of extra space to add to the optimal width of the column. </param>
        /// <seealso cref="AutoSizeCol(int)"/>
        public virtual void AutoSizeCol(int col, int extraSpace)
        {
            AutoSizeCols(0, col, this.Rows.Count - 1, col, extraSpace, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Resizes the heights of a range of rows to fit their contents.
        /// </summary>
        /// <param name="topRow">The first row in the range, or -1 to extend the range to the first
        /// row in the grid.</param>
        /// <param name="leftCol">The first column in the range, negative value means the first fixed column.</param>
        /// <param name="bottomRow">The last row in the range, or -1 to extend the range to the last row in the grid.</param>
        /// <param name="rightCol">The last column in the range, or -1 to extend the range to the last
        /// column in the grid.</param>
        /// <param name="extraSpace">The amount of extra space to add to the optimal width of the columns.</param>
        /// <param name="flags">An enumerated value that specifies special rules observed when adjusting the size.</param>
        /// <remarks><para>The <b>flags</b> parameter can be a combination of the following flags, defined in the 
        /// <see cref="C1.Win.BrateTra.AutoSizeFlags"/> enumeration:</para>
        /// <para><list type="table">
        /// <item><term><b>AutoSizeFlags.IgnoreHidden</B></term><description>Ignores hidden rows and columns.</description></item>
        /// <item><term><b>AutoSizeFlags.IgnoreMerged</B></term><description>Ignores cells that are merged into other cells.</description></item>
        /// <item><term><b>AutoSizeFlags.SameSize</B></term><description>Resizes all columns to the same size.</description></item>
        /// </list></para>
        /// </remarks>
        public virtual void AutoSizeRows(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
        {
            try
            {
                BeginUpdate();
                using (Graphics g = CreateGraphics())
                {
                    // The right-most visible column is widened to the free space for measurement,
                    // so wrapped text in a stretchable last column is sized as it will appear. Its
                    // width is restored afterward.
                    int autoStarCol = RightCol;
                    if (autoStarCol > -1 && this.IsColumnScrollable(autoStarCol) &&
                        Cols[autoStarCol].StarWidth == null)
                    {
                        if (Cols[autoStarCol].Right < ScrollableRectangle.Right &&
                            Rows.Count > 0)
                        {
                            int w = Cols[autoStarCol].Width;
                            int freeSpace = ClientRectangle.Right - Cols[autoStarCol].Left;
                            // Beyond fixed and frozen columns, Left is measured from the scrolled
                            // origin, so the scroll offset is added back.
                            if (autoStarCol >= Cols.Fixed + Cols.Frozen) freeSpace += ScrollPosition.X;
                            if (!VerticalScrollBarIsVisible)
                            {
                                // If content will be taller than the client area, a vertical
                                // scroll bar is expected to appear, so its width is reserved now.
                                if (ScrollSize.Height > ClientSize.Height)
                                    freeSpace -= VerticalScrollBarWidth;
                            }
                            Cols[autoStarCol].Width = freeSpace;
                            AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                            Cols[autoStarCol].Width = w;
                        }
                        else
                        {
                            AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                        }
                    }
                    else
                        AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <overload>The <see cref="C1.Win.BrateTra.BrateTraBase.AutoSizeRows()"></see> method allows you to adjust the size of a single row
        /// to accomodate its contents, or to adjust the size of a range of rows
        /// (for example, to make all rows the same size).</overload>
        /// <summary>
        /// Adjusts the heights of all grid rows to fit their contents.
        /// </summary>
        /// <seealso cref="AutoSizeRow(int)"/>
        public virtual void AutoSizeRows()
        {
            AutoSizeRows(0, 0, this.Rows.Count - 1, this.Cols.Count - 1, 0, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Adjusts the heights of a row to fit its contents.
        /// </summary>
        /// <param name="row">The index of the row to resize.</param>
        /// <seealso cref="AutoSizeRow(int)"/>
        /// <seealso cref="AutoSizeRows()"/>
        public virtual void AutoSizeRow(int row)
        {
            AutoSizeRows(row, 0, row, this.Cols.Count - 1, 0, AutoSizeFlags.IgnoreHidden);
        }

        /// <summary>
        /// Resizes the widths of a range of columns to fit their contents.
        /// </summary>
        /// <param name="row1">The first row in the range, or -1 to extend the range to the first
        /// row in the grid.</param>
        /// <param name="col1">The first column in the range, or -1 to extend the range to the first
        /// column in the grid.</param>
        /// <param name="row2">The last row in the range, or -1 to extend the range to the last row in the grid.</param>
        /// <param name="col2">The last column in the range, or -1 to extend the range to the last
        /// column in the grid.</param>
        /// <param name="extra">The amount of extra space to add to the optimal width of the columns.</param>
        /// <param name="flags">An enumerated value that specifies special rules observed when adjusting the size.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            // Only the upper bounds are clamped. The lower bounds are used as given.
            if (row2 > this.Rows.Count - 1) row2 = this.Rows.Count - 1;
            if (col2 > this.Cols.Count - 1) col2 = this.Cols.Count - 1;

            bool ignoreHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool ignoreMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
            bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

            int maxw = -1;
            int r, c;
            int symWidth = 0;
            int symExtent = 0;
            for (c = col1; c <= col2; c++)
            {
                Column column = this.Cols[c];
                Type columnType = column.DataType;
                bool IsByteArrayOrList = columnType == typeof(byte[]) || typeof(IList).IsAssignableFrom(columnType);
                bool columnIsVisible = column.Visible;
                // Hidden byte-array and list columns are skipped entirely. Other hidden columns
                // are still measured.
                if (IsByteArrayOrList && !columnIsVisible) continue;

                int indentation = this.Tree.GetTreeGap(c);
                bool checkButtonVisibility = column.ShowButtons == ShowButtonsEnum.Always || (column.ShowButtons == ShowButtonsEnum.Inherit && this.ShowButtons == ShowButtonsEnum.Always);

                int maxRow = -1, maxExtraRow = -1;
                int maxIconWidth = 0;
                if (!sameSize)
                {
                    symWidth = 0;
                    symExtent = 0;
                }
                for (r = row1; r <= row2; r++)
                {
                    // Cells that always show a button reserve one scroll-bar width for it.
                    int offset = checkButtonVisibility && IsCellButtonVisible(r, c) ? SystemInformation.VerticalScrollBarWidth : 0;
                    int symbolRight = 0;
                    int height = Transposed ? CalculateCellHeight(g, r, c, ignoreHidden, ignoreMerged, true, out symbolRight) : MeasureCellAutoSize(g, true, r, c, !Rows[r].IsNode ? indentation : 0, offset, ignoreHidden);
                    // The first pass uses quick measurement only to find the widest cell. Only
                    // that one cell is measured precisely afterward, to save cost on large ranges.
                    if (!Transposed && height > maxw)
                    {
                        maxw = height;
                        maxIconWidth = offset;
                        maxRow = r;
                        maxExtraRow = c;
                    }
                    else if(Transposed)
                    { 
                        if (height > 0)
                        {
                            // In transposed mode, ties on size are broken by the right-most symbol
                            // position. An exact tie moves the choice to the later row.
                            if (height > symWidth || (height == symWidth && symbolRight > symExtent))
                            {

                                symWidth = height;
                                symExtent = symbolRight;
                                maxRow = r;
                                maxExtraRow = c;
                            }
                            else
                                if (height > 0 && height == symWidth && symbolRight == symExtent)
                            {
                                maxRow = r;
                                maxExtraRow = c;
                            }
                        }
                    }
                }
                if (maxRow > -1 && maxExtraRow > -1)
                {
                    int symbolPosition;
                    maxw = Transposed ? CalculateCellHeight(g, maxRow, maxExtraRow, ignoreHidden, ignoreMerged, false, out symbolPosition) : MeasureCellAutoSize(g, false, maxRow, maxExtraRow, !Rows[maxRow].IsNode ? indentation : 0, maxIconWidth, ignoreHidden);
                }
                // Without SameSize, maxw is reset per column. With SameSize it carries over, so
                // the largest width in the range is applied to every column.
                if (!sameSize && maxw > -1)
                {
                    Cols[c].Width = maxw + extra;
                    maxw = -1;
                }
            }            
            if (sameSize && maxw > -1)
            {
                for (c = col1; c <= col2; c++)
                {
                    Cols[c].Width = maxw + extra;
                }
            }
        }

        private int MeasureCellAutoSize(Graphics g, bool quick, int r, int c, int indentation, int offset, bool skipHidden)
        {
            int rowCount = this.Rows.Count;
            if (rowCount == 0 || r >= rowCount)
                return -1;

            // A zero HeightDisplay marks a hidden row, and it is skipped.
            if (skipHidden && this.Rows[r].HeightDisplay == 0)
                return -1;

            Image image;
            CheckEnum check;

            string displayText = GetDataDisplay(r, c, out image, out check);

            C1.Win.BrateTra.Util.Styles.Style style = GetSellaRex(r, c);

            bool hasListeners = DrawStyle == DrawModeEnum.OwnerDraw || GetRenderer() != null;

            // Owner-draw and item-formatting handlers run during measuring too, so their changes
            // to text, image or style affect the size.
            if (hasListeners || HasItemFormatting)
            {
                SellaRex thisSellaRex = new SellaRex(style);

                OwnerDrawCellEventArgs ce = new OwnerDrawCellEventArgs(this, g,
                    r, c, thisSellaRex, Rectangle.Empty, displayText, image, DrawColorMode.Color);

                if (hasListeners)
                    OnRenderOwnerDrawCell(ce);

                if (HasItemFormatting && !ce.Handled)
                    FormatOwnerDrawCell(ce);

                displayText = ce.Text;
                image = ce.Image;
                style = ce.StyleDisplay;
            }

            if (image == null && check != CheckEnum.None)
            {
                image = GetCheckGlyph(check, style);
            }

            // A cell with neither image nor text returns -1, which never wins the maximum.
            if (image == null)
            {
                if(displayText == null || displayText.Length == 0)
                {
                    return -1;
                }
            }

            int result = style.MeasureContent(g, quick, displayText, image);
            if (!Rows[r].IsNode)
                result += indentation;
            // Button space is added only for non-fixed rows.
            if (r >= Rows.Fixed)
                result += offset;
            return result;
        }

        /// <summary>
        /// Adjusts the heights of a range of grid rows to fit their contents.
        /// </summary>
        /// <param name="row1">The first row in the range, or -1 to extend the range to the first
        /// row in the grid.</param>
        /// <param name="col1">The first column in the range, or -1 to extend the range to the first
        /// column in the grid.</param>
        /// <param name="row2">The last row in the range, or -1 to extend the range to the last row in the grid.</param>
        /// <param name="col2">The last column in the range, or -1 to extend the range to the last
        /// column in the grid.</param>
        /// <param name="extra">The amount of extra space to add to the optimal width of the columns.</param>
        /// <param name="flags">An enumerated value that specifies special rules observed when adjusting the size.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            if (row2 > this.Rows.Count - 1) row2 = this.Rows.Count - 1;
            if (col2 > this.Cols.Count - 1) col2 = this.Cols.Count - 1;

            bool ignoreHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool ignoreMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
            bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

            int maxw = -1;
            int r, c;
            int symWidth = 0;
            int symExtent = 0;
            for (r = row1; r <= row2; r++)
            {
                int maxRow = -1, maxCol = -1;
                // Without SameSize, the tie-break state resets for each row. With it, the maximum
                // is carried across all rows.
                if (!sameSize)
                {
                    symWidth = 0;
                    symExtent = 0;
                }
                for (c = col1; c <= col2; c++)
                {
                    int symbolPosition = 0;
                    int height = Transposed ? this.MeasureCellAutoSize(g, true, r, c, 0, 0, ignoreHidden) : CalculateCellHeight(g, r, c, ignoreHidden, ignoreMerged, true, out symbolPosition);
                    if (!Transposed && height > 0)
                    {
                        if (height > symWidth || (height == symWidth && symbolPosition > symExtent))
                        {
                            symWidth = height;
                            symExtent = symbolPosition;
                            maxRow = r;
                            maxCol = c;
                        }
                        else
                            if (height > 0 && height == symWidth && symbolPosition == symExtent)
                        {
                            maxRow = r;
                            maxCol = c;
                        }
                    }
                    else
                        if (Transposed && height > maxw)
                    {
                        maxw = height;
                        maxRow = r;
                        maxCol = c;
                    }
                }
                if (maxRow > -1 && maxCol > -1)
                {
                    int symbolPosition;
                    maxw = Transposed ? this.MeasureCellAutoSize(g, false, maxRow, maxCol, 0, 0, ignoreHidden) : CalculateCellHeight(g, maxRow, maxCol, ignoreHidden, ignoreMerged, false, out symbolPosition);
                }
                if (!sameSize && maxw > -1)
                {
                    int value = maxw + extra;
                    // A height at or below the default becomes -1, which drops back to the default
                    // row size instead of pinning a small fixed height.
                    if (value <= this.Rows.DefaultSizeDisplay)
                        value = -1;
                    Rows[r].Height = value;
                    maxw = -1;
                }
            }
            if (sameSize && maxw > -1)
            {
                int value = maxw + extra;
                if (value <= this.Rows.DefaultSizeDisplay)
                    value = -1;
                for (r = row1; r <= row2; r++)
                {
                    Rows[r].Height = value;
                }
            }
            // The cached single-line heights depend on the Graphics used, so they are cleared once
            // the pass ends.
            columnNameIndexes.Clear();
        }
        #endregion

        /// <summary>
        /// Returns the size of a cell content.
        /// </summary>
        /// <param name="row">Index of the row.</param>
        /// <param name="col">Index of the column.</param>
        public System.Drawing.Size MeasureCellSize(int row, int col)
        {
            using (Graphics g = CreateGraphics())
            {
                return MeasureCellSize(g, row, col);
            }
        }

        /// <overloads>Overloaded. Returns the size of a cell content.</overloads>
        /// 
        /// <summary>
        /// Returns the size of a cell content.
        /// </summary>
        /// <param name="g">Graphics instance.</param>
        /// <param name="row">Index of the row.</param>
        /// <param name="col">Index of the column.</param>
        public System.Drawing.Size MeasureCellSize(System.Drawing.Graphics g, int row, int col)
        {
            int width, height;
            height = CalculateCellHeight(g, row, col, true, false, false, out width);
            columnNameIndexes.Clear();
            // Measuring can fill these caches. They are cleared so later measurements with another
            // Graphics start fresh.
            sellaRexCache.Clear();
            return new System.Drawing.Size(this.Cols[col].WidthDisplay, height);
        }

        internal int MeasureTextHeight(string displayText, Image image, C1.Win.BrateTra.Util.Styles.Style style, Graphics g)
        {
            // Single-line, unwrapped text with no image has the same height at any width. That
            // height is measured once per style name using "A" and then reused.
            bool requestedWidthIndependent = !string.IsNullOrEmpty(displayText) &&
                                             !displayText.Contains('\r') &&
                                             !displayText.Contains('\n') &&
                                             !(bool)style.GetAttribute("Wrap") && image == null;
            if (requestedWidthIndependent && !columnNameIndexes.ContainsKey(style.GetName()))
                columnNameIndexes.Add(style.GetName(), style.MeasureRowText(g, 0, "A"));
            return requestedWidthIndependent ? columnNameIndexes[style.GetName()] : -1;
        }

        /// <summary>
        /// Calculates the height needed to display the content of a cell.
        /// </summary>
        /// <param name="g">Graphics instance.</param>
        /// <param name="row">Index of the row.</param>
        /// <param name="col">Index of the column.</param>
        /// <param name="skipHidden">Whether hidden columns are skipped.</param>
        /// <param name="skipMerged">Whether merged cells are skipped.</param>
        /// <param name="measureSymbol">Whether the position of the last symbol is measured.</param>
        /// <param name="symbolRight">Receives the position of the last symbol.</param>
        /// <returns>The height of the cell content, or -1 if there is nothing to measure.</returns>
        protected virtual int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden, bool skipMerged, bool measureSymbol, out int symbolRight)
        {
            symbolRight = 0;
            int colCount = this.Cols.Count;
            if (colCount == 0 || col >= colCount)
                return -1;

            if (skipHidden && this.Cols[col].WidthDisplay == 0)
                return -1;

            Image image;
            CheckEnum check;

            string displayText = GetDataDisplay(row, col, out image, out check);

            C1.Win.BrateTra.Util.Styles.Style style = GetSellaRex(row, col);

            bool hasListeners = DrawStyle == DrawModeEnum.OwnerDraw || GetRenderer() != null;

            if (hasListeners || HasItemFormatting)
            {
                SellaRex thisSellaRex = new SellaRex(style);

                OwnerDrawCellEventArgs ce = new OwnerDrawCellEventArgs(this, g,
                    row, col, thisSellaRex, Rectangle.Empty, displayText, image, DrawColorMode.Color);

                if (hasListeners)
                    OnRenderOwnerDrawCell(ce);

                if (HasItemFormatting && !ce.Handled)
                    FormatOwnerDrawCell(ce);

                displayText = ce.Text;
                image = ce.Image;
                style = ce.StyleDisplay;
            }

            // A check box cell is measured by its glyph alone, and its text is ignored.
            if (image == null && check != CheckEnum.None && IsCellCheckBox(row, col))
            {
                image = GetCheckGlyph(check, style);
                displayText = null;
            }

            if (image == null)
            {
                if (displayText == null || displayText.Length == 0)
                {
                    return -1;
                }
            }

            int result = MeasureTextHeight(displayText, image, style, g);

            // -1 means the height depends on width, so the full measurement against the available
            // width is used.
            if (result >= 0)
            {
                return result;
            }

            int indentation = Rows[row].IsNode ? 0 : Tree.GetTreeGap(col);
            // In transposed layout, the row extent takes the role of the column width.
            int columnwidth = (Transposed ? Rows[row].ExtentDisplay : Cols[col].WidthDisplay) - indentation;
            return style.MeasureIndexed(g, columnwidth, displayText, image, measureSymbol, out symbolRight);
        }

        /// <summary>
        /// Gets the column the grid is currently sorted by, or null if the grid is not sorted.
        /// </summary>
        [Browsable(false)]
        public Column SortColumn
        {
            get
            {
                if (dataBinder != null && dataBinder.SortedColumns != null && dataBinder.SortedColumns.Count != 0)
                    return dataBinder.SortedColumns[0];
                return null;
            }
        }

        /// <summary>
        /// Gets or sets whether the control should use Xp themes for displaying row or column headers.
        /// </summary>
        [C1Description("ShowThemedHeaders", "Gets or sets whether the control should use Xp themes for displaying row or column headers.")]
        [DefaultValue(ShowThemedHeadersEnum.Auto)]
        [C1Category("Appearance")]
        public ShowThemedHeadersEnum ShowThemedHeaders
        {
            get
            {
                return ThemedHeaderMode;
            }
            set
            {
                if (ThemedHeaderMode != value)
                {
                    ThemedHeaderMode = value;
                    Invalidate();
                }
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Pending edits are committed or closed before the window handle goes away.
            FinishEditing();
            base.OnHandleDestroyed(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            if (HighLight == HighLightEnum.WithFocus)
                Invalidate();
            else if (!IsUpdateLocked)
                InvalidateCursorArea(CursorTracker.GetCurrentRange());
            base.OnGotFocus(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // In design mode without designer focus handling, only the base behavior runs.
            if (DesignMode && !dataBinder.HandlesDesignTimeFocus)
            {
                base.OnLostFocus(e);
                return;
            }
            if (Capture)
                Capture = false;
            EndMouseTracking();
            // Focus moving to the grid's own editor is not a real loss of focus, so no repaint or
            // data flush happens.
            if (Editor != null && Editor.Focused)
                return;
            if (HighLight == HighLightEnum.WithFocus)
                Invalidate();
            else if (!IsUpdateLocked)
                InvalidateCursorArea(CursorTracker.GetCurrentRange());
            // Leaving the grid flushes any pending edit on the bound data source.
            if (dataBinder.IsBound())
                dataBinder.DataSource.FlushEdit();
            base.OnLostFocus(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return KeyHandler.IsInputKey(keyData) || base.IsInputKey(keyData);
        }

        protected override bool IsInputChar(char charCode)
        {
            // Every character is taken as input so that typing can start editing or searching.
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // ControlKey alone is excluded, so pressing Ctrl by itself does not notify the edit
            // controller.
            if (editController != null && e.KeyCode != Keys.ControlKey)
                editController.NotifyKeyDown();
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            if (KeyHandler != null)
                KeyHandler.HandleKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // While an editor is open, the base KeyPress event is not raised for the grid.
            if (Editor == null)
                base.OnKeyPress(e);
            if (!e.Handled && KeyHandler != null && KeyHandler.HandleKeyPress(e))
                e.Handled = true;
        }
    }
}
