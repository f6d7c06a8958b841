/*
 * Implements the grid's geometry, navigation, sorting, search-definition and validation plumbing
 * on top of the shared `_gridModel`, `_editHandler`, `_viewRange` and `_sortColumnIndexes` state.
 * Hit testing (GetColAt, GetRowAt, GetCellAt) and GetCellRectDisplay convert between client pixels
 * and cell indexes using the same rule: scrolling cells sit at their logical position plus
 * ScrollPosition, fixed and frozen ones do not, and right-to-left mirrors the x coordinate.
 * UpdateScrollSize sets ScrollSize from the last column and row, then calls UpdateViewRange, which
 * rebuilds `_viewRange` through CalculateViewRangeFromScrollPosition and repositions any open
 * editor. MoveSelection computes a target cell, paging with GetNextPage or GetPreviousPage, and
 * hands a range to SelHandler.Select. UserSort updates `_sortColumnIndexes` and each column's Sort
 * flag before sorting, then re-applies a filtering search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using C1.Win.BrateTra.MultiRow;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Util.Localization;
using C1.Util;
using C1.Win.BrateTra.Design;
using C1.Win.BrateTra.Util;

using C1.Win.CoditionalFormatting;
using System.ComponentModel.DataAnnotations;

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ICustomLocalizer, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        /// <summary>
        /// Finds the column under the left edge of the scrollable area and walks back to the first
        /// column whose left edge lies strictly left of it. It returns curPos shifted by that
        /// negative gap so the partly hidden column comes fully into view. Example: rc.Left 50 and
        /// a column starting at 30 give curPos - 20. If no column is hit, GetItemAt returns -1, the
        /// loop never runs and curPos is returned unchanged.
        /// </summary>
        private int GetHorzSbLineUpValue(int curPos, Rectangle rc)
        {
            int len = Cols.GetItemAt(rc.Left);
            for (int c = len; c >= 0; c--)
            {
                int left = Cols[c].Left;
                if (left < rc.Left)
                {
                    return curPos + (left - rc.Left);
                }
            }
            return curPos;
        }

        private int GetHorzSbPageDownValue(int curPos, Rectangle rc)
        {
            // Starts two columns before the one found at rc.Right + rc.Height and scans forward to
            // the first column whose right edge passes rc.Right, returning curPos plus that
            // overhang. If the lookup yields -1 or 0, the start index is negative, the loop
            // condition fails at once and int.MaxValue is returned.
            int len = Cols.GetItemAt(rc.Right + rc.Height) - 2;
            for (int c = len; c > -1 && c < Cols.Count; c++)
            {
                int right = Cols[c].Right;
                if (right > rc.Right)
                {
                    return curPos + (right - rc.Right);
                }
            }
            return int.MaxValue;
        }

        private int GetHorzSbPageUpValue(int curPos, Rectangle rc)
        {
            // Starts two columns past the one found at rc.Left - rc.Height, capped at the last
            // column, and walks back to the first column left of rc.Left. Column 0 is never tested
            // because the loop stops at c > 0, so reaching it returns 0.
            int len = Math.Min(Cols.Count - 1, Cols.GetItemAt(rc.Left - rc.Height) + 2);
            for (int c = len; c > 0; c--)
            {
                int left = Cols[c].Left;
                if (left < rc.Left)
                {
                    return curPos + (left - rc.Left);
                }
            }
            return 0;
        }

        /// <summary>
        /// Determines whether this control should continue to be validated.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            // if editing, don't even try to validate cell.
            if (Editor != null && _editHandler._validateFailed)
            {
                // A failed cell validation while the editor is open blocks focus from leaving,
                // before row validation runs.
                e.Cancel = true;
            }
            // if validating row, fire RowValidating event
            if (Row > -1)
            {
                // Row validation only happens when there is a current row; Row is -1 when nothing
                // is selected.
                RowColEventArgs ea = new RowColEventArgs(Row, Col);
                ea.Cancel = e.Cancel;

                OnRowValidating(ea);
                e.Cancel = ea.Cancel;
            }

            // The base call comes last so the standard Validating event sees the final Cancel
            // value.
            base.OnValidating(e);
        }

        /// <summary>
        /// Raises the Validated event after the current row has been validated.
        /// </summary>
        protected override void OnValidated(EventArgs e)
        {
            // if validating row, fire OnRowValidated event
            if (Row > -1)
            {
                // RowValidated carries the same row and column as RowValidating and fires only
                // when a row is current.
                RowColEventArgs ea = new RowColEventArgs(Row, Col);
                OnRowValidated(ea);
            }

            base.OnValidated(e);
        }
        /// <summary>
        /// Occurs when a row is losing focus and needs to be validated.
        /// </summary>
        /// <remarks>
        /// This event is always fired, regardless of the <see cref="BrateTraBase.ValidateEdits"/>
        /// property.
        /// </remarks>
        [C1Description("RowValidating", "Fires when a row is losing focus and needs to be validated.")]
        public event RowColEventHandler RowValidating;

        /// <summary>
        /// Raises the <see cref="E:RowValidating" /> event.
        /// </summary>
        /// <remarks>
        /// Override this method to handle event yourself.
        /// </remarks>
        /// <param name="e">A <see cref="RowColEventArgs"/> object that contains the event data.</param>
        protected virtual void OnRowValidating(RowColEventArgs e)
        {
            // fire grid event
            if (RowValidating != null)
                RowValidating(this, e);
        }

        /// <summary>
        /// Occurs after a row lost focus and has been validated.
        /// </summary>
        [C1Description("RowValidated", "Fires after a row lost focus and has been validated.")]
        public event RowColEventHandler RowValidated;

        /// <summary>
        /// Raises the <see cref="E:RowValidated" /> event.
        /// </summary>
        /// <remarks>
        /// Override this method to handle event yourself.
        /// </remarks>
        /// <param name="e">A <see cref="RowColEventArgs"/> object that contains the event data.</param>
        protected virtual void OnRowValidated(RowColEventArgs e)
        {
            // fire grid event
            if (RowValidated != null)
                RowValidated(this, e);
        }

        #region Implementation

        /// <summary>
        /// Serializes the search settings as one SearchDefinition element whose attributes hold the
        /// trimmed text, the highlight mode name and three booleans. SetSearchDefinition reads this
        /// string back. search must not be null because Trim is called on it.
        /// </summary>
        private string GetSearchDefinition(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            string trimmed = search.Trim();

            // Text that is empty or whitespace-only gives the shared default definition instead of
            // XML with an empty Search attribute.
            if (string.IsNullOrEmpty(trimmed))
            {
                return _defaultSearchDefinition;
            }

            var stringBuilder = new StringBuilder();
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Encoding = Encoding.UTF8;
            // Entitizing keeps line breaks inside the search text as character references, so they
            // survive the attribute round trip.
            xmlWriterSettings.NewLineHandling = NewLineHandling.Entitize;
            // Without the declaration the string is just the single element, which is what
            // SetSearchDefinition expects as its root.
            xmlWriterSettings.OmitXmlDeclaration = true;

            using (var xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
            {
                xmlWriter.WriteStartElement("SearchDefinition");
                xmlWriter.WriteAttributeString("Search", trimmed);
                xmlWriter.WriteAttributeString("HighlightMode", highlightMode.ToString());
                // bool.ToString writes "True" or "False". bool.Parse in SetSearchDefinition
                // accepts both.
                xmlWriter.WriteAttributeString("Filter", filter.ToString());
                xmlWriter.WriteAttributeString("OnlyVisibleColumns", onlyVisibleColumns.ToString());
                xmlWriter.WriteAttributeString("OnlyVisibleRows", onlyVisibleRows.ToString());
                xmlWriter.WriteEndElement();
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Parses a definition string and applies it through ApplySearch. Before parsing, locals
        /// hold the defaults used when the string is empty: no text, OnlyFirst highlighting,
        /// filtering on and both visibility limits off.
        /// </summary>
        private void SetSearchDefinition(string searchDef)
        {
            var search = string.Empty;
            var highlightMode = SearchHighlightMode.OnlyFirst;
            var filter = true;
            var onlyVisibleColumns = false;
            var onlyVisibleRows = false;

            if (!string.IsNullOrEmpty(searchDef))
            {
                using (var stringReader = new StringReader(searchDef))
                {
                    using (var xmlReader = XmlReader.Create(stringReader))
                    {
                        // Only the depth-0 element matters, so any child nodes are read past and
                        // ignored.
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Depth == 0)
                            {
                                if (xmlReader.Name == "SearchDefinition")
                                {
                                    // A missing Search attribute means empty search text rather
                                    // than null.
                                    var searchAttr  = xmlReader.GetAttribute("Search");
                                    search = searchAttr == null ? string.Empty : searchAttr;

                                    // When HighlightMode is absent, a boolean Highlight attribute
                                    // is read instead. If it is missing or false the mode becomes
                                    // None. If it is true the OnlyFirst default stays.
                                    var highlightModeAttr = xmlReader.GetAttribute("HighlightMode");
                                    if (highlightModeAttr == null)
                                    {
                                        highlightModeAttr  = xmlReader.GetAttribute("Highlight");
                                        if (highlightModeAttr == null || !bool.Parse(highlightModeAttr))
                                        {
                                            highlightMode = SearchHighlightMode.None;
                                        }
                                    }
                                    else
                                    {
                                        // Enum.Parse throws for a name that is not a
                                        // SearchHighlightMode member, and bool.Parse below throws
                                        // for text other than true or false in any case.
                                        highlightMode = (SearchHighlightMode)Enum.Parse(typeof(SearchHighlightMode), highlightModeAttr);
                                    }

                                    var filterAttr = xmlReader.GetAttribute("Filter");
                                    // Once the element exists, a missing Filter attribute means no
                                    // filtering, unlike the true default used for an empty
                                    // definition string.
                                    filter = filterAttr != null && bool.Parse(filterAttr);

                                    var visibleColumnsAttr = xmlReader.GetAttribute("OnlyVisibleColumns");
                                    onlyVisibleColumns = visibleColumnsAttr != null && bool.Parse(visibleColumnsAttr);

                                    var visibleRowsAttr = xmlReader.GetAttribute("OnlyVisibleRows");
                                    onlyVisibleRows = visibleRowsAttr != null && bool.Parse(visibleRowsAttr);
                                }
                                else
                                {
                                    // A root element with another name leaves search empty, so
                                    // GetSearchDefinition returns the default definition. Example:
                                    // "<Other/>" stores `_defaultSearchDefinition` and returns
                                    // without calling ApplySearch or ClearFilter.
                                    _searchDefinition = GetSearchDefinition(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);

                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty definition resets the stored value and clears any filter. ApplySearch
                // then runs with empty text and the default settings.
                _searchDefinition = _defaultSearchDefinition;
                ClearFilter();
            }

            // Reached after a SearchDefinition root has been fully read, or after the
            // empty-definition reset.
            ApplySearch(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
        }
        #endregion

        internal GridUiaElement GridUiaElement
        {
            get
            {
                // The automation element is created on first access and reused for the control's
                // lifetime.
                if (this._gridUiaElement == null)
                {
                    this._gridUiaElement = new GridUiaElement(this);
                }
                return this._gridUiaElement;
            }
        }

        /// <summary>
        /// This method is not meant for direct use.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public IRawElementProviderFragment UiaElement { 
            get
            {
                return this.GridUiaElement;
            }
        }

        #region Grid Internal

        /// <summary>
        /// Recomputes the scrollable extent and the small scroll step. It does nothing until the
        /// grid model exists or while updates are suspended (UpdateCount &gt; 0).
        /// </summary>
        private void UpdateScrollSize()
        {
            if (_gridModel == null)
                return;

            if (UpdateCount > 0)
                return;

            Size ssz = new Size();

            // The extent is the right edge of the last column and the bottom of the last row. An
            // empty collection leaves that dimension at 0.
            var cols = Cols.Count;
            if (cols > 0)
            {
                ssz.Width = Cols[cols - 1].Right;
            }

            var rows = Rows.Count;
            if (rows > 0)
            {
                ssz.Height = Rows[rows - 1].Bottom;
            }

            ScrollSize = ssz;

            // The view range depends on ScrollSize and is recalculated right after it is set.
            UpdateViewRange();

            // The default step is one default-sized column or row, never less than 5 pixels.
            // Example: a default row display size of 3 gives a vertical step of 5.
            Size size = new Size(Math.Max(5, Cols.DefaultSizeDisplay), Math.Max(5, Rows.DefaultSizeDisplay));
            var customSmallChange = CustomSmallChange;
            // A CustomSmallChange equal to the default Size (0,0) counts as not set.
            if (customSmallChange.Equals(default(Size)))
            {
                SmallChange = size;
            }
            else
            {
                SmallChange = CustomSmallChange;
            }
        }

        internal GridSelHandler SelHandler
        {
            get
            {
                // Returns null until the grid model exists, so callers must tolerate a missing
                // selection handler.
                return _gridModel != null ? _gridModel._selHandler : null;
            }
        }

        internal GridEditHandler EditHandler
        {
            get
            {
                return _editHandler;
            }
        }

        internal GridModel GridModel
        {
            get
            {
                return _gridModel;
            }
        }

        internal GridAddNewHandler AddNewHandler
        {
            get
            {
                return _gridModel != null ? _gridModel._addNewHandler : null;
            }
        }

        internal GridMouseHandler MouseHandler
        {
            get
            {
                return _mouseHandler;
            }
        }

        internal MouseStateEnum MouseState
        {
            get
            {
                // Reads straight through `_mouseHandler`, so it requires the mouse handler to have
                // been created.
                return _mouseHandler.State;
            }
        }

        internal CellRange ViewRange
        {
            get
            {
                return _viewRange;
            }
        }

        internal bool Initializing
        {
            get
            {
                return _initializing;
            }
        }

        internal bool Initialized { get; private set; }

        internal bool HasPendingDataSource
        {
            get
            {
                // A data source is pending only after initialization has finished while the
                // control is still waiting for a binding context.
                return Initialized && _waitingForBindingContext;
            }
        }

        internal void ResetMouseOperation()
        {
            _mouseHandler.ResetMouse();
        }

        /// <summary>
        /// Maps a client x coordinate to a column index, or -1 when nothing is hit. With fixedOK
        /// false, the fixed and frozen columns are resolved as if they scrolled.
        /// </summary>
        internal int GetColAt(int x, bool fixedOK)
        {
            int col = -1;

            if (Rtl)
            {
                // Mirrors x for right-to-left layout. Example: width 500 and x 100 become 400.
                x = ClientRectangle.Width - x;
            }

            // look in the fixed and frozen columns first
            if (fixedOK)
            {
                // Fixed and frozen columns do not scroll, so they are matched against the
                // unscrolled x. The first one whose right edge is past x wins.
                int cf = Cols.Fixed + Cols.Frozen;
                for (int c = 0; c < cf; c++)
                {
                    if (Cols[c].Right > x)
                    {
                        col = c;
                        break;
                    }
                }
            }

            if (col < 0)
            {
                // Scrolling columns are drawn at logical position plus ScrollPosition.X, so
                // subtracting it gives back the logical x.
                col = Cols.GetItemAt(x - ScrollPosition.X);
            }

            // the extended last column fills the rest of the client area
            if (col < 0 && _extendLastCol && x > 0)
            {
                // A point to the right of the last column still resolves to that column when it is
                // stretched across the remaining width.
                col = Cols.GetLast();
            }

            return col;
        }

        /// <summary>
        /// Maps a client y coordinate to a row index, or -1, using the same fixed/frozen-first rule
        /// as GetColAt plus handling for footers pinned to the bottom.
        /// </summary>
        internal int GetRowAt(int y, bool fixedOK, bool ignoreFooters = false)
        {
            int row = -1;

            // look in the fixed and frozen rows first
            if (fixedOK)
            {
                int rf = Rows.Fixed + Rows.Frozen;
                for (int r = 0; r < rf; r++)
                {
                    if (Rows[r].Bottom > y)
                    {
                        row = r;
                        break;
                    }
                }
            }

            if (row < 0)
            {
                // A positive offset means y lies inside the fixed-footer strip at the bottom of
                // the client area. Example: height 400, footer height 40 and y 390 give an offset
                // of 30.
                int footerOffset = y - (ClientRectangle.Height - Footers.Height);
                if (footerOffset <= 0 || ignoreFooters || Footers.Rows.Count == 0)
                {
                    row = Rows.GetItemAt(y - ScrollPosition.Y);
                    // A footer row reached through the scrolling area is redirected to index
                    // Rows.GetCount() - 1 while footers are fixed.
                    if (row >= 0 && Rows[row].IsFooter && Footers.Fixed)
                    {
                        row = Rows.GetCount() - 1;
                    }
                }
                else
                {
                    // point is over the fixed footers
                    row = Rows.GetItemAt(Footers.Rows[0].Beg + footerOffset);
                }
            }

            return row;
        }

        /// <summary>
        /// Combines the column lookup of GetColAt with the row lookup of GetRowAt. The difference
        /// is that a footer row reached through the scrolling area resolves to no row when the
        /// column is a fixed one.
        /// </summary>
        internal virtual Point GetCellAt(int x, int y, bool fixedOK, bool ignoreFooters = false)
        {
            Point cell = new Point(-1, -1);

            cell.X = GetColAt(x, fixedOK);

            // look in the fixed and frozen rows first
            if (fixedOK)
            {
                int rf = Rows.Fixed + Rows.Frozen;
                for (int r = 0; r < rf; r++)
                {
                    if (Rows[r].Bottom > y)
                    {
                        cell.Y = r;
                        break;
                    }
                }
            }

            if (cell.Y < 0)
            {
                int footerOffset = y - (ClientRectangle.Height - Footers.Height);
                if (footerOffset <= 0 || ignoreFooters || Footers.Rows.Count == 0)
                {
                    cell.Y = Rows.GetItemAt(y - ScrollPosition.Y);
                    if (cell.Y >= 0 && Rows[cell.Y].IsFooter && Footers.Fixed)
                    {
                        cell.Y = cell.X < Cols.Fixed ? -1 : Rows.GetCount() - 1;
                    }
                }
                else
                {
                    // point is over the fixed footers
                    cell.Y = Rows.GetItemAt(Footers.Rows[0].Beg + footerOffset);
                }
            }

            return cell;
        }

        internal Point GetCellAt(int x, int y)
        {
            // Default hit test that includes fixed and frozen cells and takes fixed footers into
            // account.
            return GetCellAt(x, y, true, false);
        }

        internal virtual bool IsCellFixedOrFrozen(int row, int col)
        {
            return _gridModel.IsCellFixedOrFrozen(row, col);
        }

        internal virtual bool IsCellEditing(int row, int col)
        {
            // A hidden or zero-width editor does not count as editing, even if the edit handler
            // still points at this cell.
            return Editor != null && Editor.Visible && Editor.Width > 0
                && row == _editHandler.Row && col == _editHandler.Col;
        }

        /// <summary>
        /// A value of (0,0) tells UpdateScrollSize to derive the scroll step from the default row
        /// and column sizes.
        /// </summary>
        protected Size CustomSmallChange { get; set; }

        /// <summary>
        /// Moves the fixed cell cursor in the direction specified by <em>move</em>, and optionally, extends the selection.
        /// </summary>
        /// <param name="move">
        /// The direction in which to move the cursor.
        /// </param>
        /// <param name="extend">
        /// True to extend the current selection, false to move it.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend)
        {
            // Extending moves the far corner of the selection (r2, c2) while the anchor stays. A
            // plain move starts from the first corner (r1, c1).
            var sel = this.SelHandler.GetRange();
            int r = (extend ? sel.r2 : sel.r1);
            int c = (extend ? sel.c2 : sel.c1);
            MoveSelection(move, extend, r, c);
        }

        /// <summary>
        /// Moves the fixed cell cursor in the specified direction relative to a specific cell, and optionally, extends the selection.
        /// </summary>
        /// <param name="move">
        /// The direction in which to move the cursor.
        /// </param>
        /// <param name="extend">
        /// True to extend the current selection, false to move it.
        /// </param>
        /// <param name="row">
        /// The row to move from.
        /// </param>
        /// <param name="col">
        /// The column to move from.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend, int row, int col)
        {
            // Computes the target cell for a navigation command and selects it. The code treats an
            // unchanged index from GetPrevious or GetNext as "no further item".
            int i;

            switch (move)
            {
                case MoveCursorEnum.CellPrev:
                    i = Cols.GetPrevious(col);
                    // At the first column, CellPrev wraps to the last column of the previous row.
                    // On the first row too, the cell does not change.
                    if (i != col)
                    {
                        col = i;
                    }
                    else
                    {
                        i = Rows.GetPrevious(row);
                        if (i != row)
                        {
                            row = i;
                            col = Cols.GetLast();
                        }
                    }
                    break;

                case MoveCursorEnum.CellNext:
                    // At the last column, CellNext wraps to the first column of the next row. On
                    // the last row too, the cell does not change.
                    i = Cols.GetNext(col);
                    if (i != col)
                    {
                        col = i;
                    }
                    else
                    {
                        i = Rows.GetNext(row);
                        if (i != row)
                        {
                            row = i;
                            col = Cols.GetFirst();
                        }
                    }
                    break;

                case MoveCursorEnum.CellUp:
                    row = Rows.GetPrevious(row);
                    break;

                case MoveCursorEnum.CellDown:
                    row = Rows.GetNext(row);
                    break;

                case MoveCursorEnum.PageUp:
                    row = GetPreviousPage(Rows, row, true);
                    break;

                case MoveCursorEnum.PageDown:
                    row = GetNextPage(Rows, row, true);
                    break;

                case MoveCursorEnum.PageLeft:
                    col = GetPreviousPage(Cols, col, false);
                    break;

                case MoveCursorEnum.PageRight:
                    col = GetNextPage(Cols, col, false);
                    break;

                case MoveCursorEnum.HomeUp:
                    row = Rows.GetFirst();
                    break;

                case MoveCursorEnum.EndDown:
                    row = Rows.GetLast();
                    break;

                case MoveCursorEnum.HomeLeft:
                    col = Cols.GetFirst();
                    break;

                case MoveCursorEnum.EndRight:
                    col = Cols.GetLast();
                    break;

                case MoveCursorEnum.CellLeft:
                    i = Cols.GetPrevious(col);
                    // At the first column, left and right arrows are passed to Tree.HandleKey,
                    // which chooses the new row instead of moving the column.
                    if (i == col)
                        row = _gridModel.Tree.HandleKey(row, MoveCursorEnum.CellLeft);
                    else
                        col = i;
                    break;

                case MoveCursorEnum.CellRight:
                    i = Cols.GetNext(col);
                    if (i == col)
                        row = _gridModel.Tree.HandleKey(row, MoveCursorEnum.CellRight);
                    else
                        col = i;
                    break;

            }

            CellRange rng;
            // Extending keeps the current anchor and moves only the far corner. In MultiRange mode
            // the newest range in the selection is extended as well.
            if (extend)
            {
                rng = this.SelHandler.GetRange();
                rng.r2 = row;
                rng.c2 = col;
                if (SelectionMode == SelectionModeEnum.MultiRange)
                {
                    SelHandler.ExtendLastRange(rng);
                }
            }
            else
            {
                // A plain move collapses the selection to the single target cell.
                rng = new CellRange(_gridModel, row, col);
            }

            SelHandler.Select(this, rng, true, false);
        }

        /// <summary>
        /// Returns the item one page past item along rows or columns, measured against the
        /// scrollable rectangle. Items below -1 are returned unchanged.
        /// </summary>
        internal int GetNextPage(RowColCollection coll, int item, bool vertical)
        {
            // nothing to do for invalid items
            if (item < -1)
            {
                return item;
            }

            var rc = ScrollableRectangle;
            int maxDelta = vertical ? rc.Height : rc.Width;

            // go to one page down (do not sum fixed frozen heights)
            int delta = 0;
            int r = -1;
            // Adds the display sizes of the following items until one page is filled and stops on
            // the item before the one that fills it. Example: 20-pixel rows, a 100-pixel page and
            // item 5 give 9.
            for (int i = item; i < coll.Count - 1; i++)
            {
                delta += coll[i + 1].SizeDisplay;
                if (delta >= maxDelta)
                {
                    r = i;
                    break;
                }
            }
            // If the page never fills, the target is the last item.
            if (r < 0) r = coll.Count - 1;

            // skip invisible rows
            if (coll[r].SizeDisplay == 0) r = coll.GetNext(r);
            // A hidden target moves to the next visible item. If none follows, it moves back to
            // the previous visible one.
            if (coll[r].SizeDisplay == 0) r = coll.GetPrevious(r);

            // make sure we go at least one row down
            if (r == item && r < coll.Count - 1)
                r = coll.GetNext(r);

            // If rounding left the target on the start item, it advances once more, so the cursor
            // always moves when an item follows.
            return r;

        }

        /// <summary>
        /// Mirror of GetNextPage going backwards. Items at or above the fixed count are returned
        /// unchanged because paging never enters the fixed area.
        /// </summary>
        internal int GetPreviousPage(RowColCollection coll, int item, bool vertical)
        {
            // nothing to do at or above the fixed items
            if (item <= coll.Fixed)
            {
                return item;
            }

            var rc = ScrollableRectangle;
            int sd = vertical ? rc.Height : rc.Width;

            // go to one page up (do not sum fixed frozen heights)
            int d = 0, r = -1;
            // Adds the sizes of preceding items until a page is filled. Example: 20-pixel rows, a
            // 100-pixel page, item 15 and one fixed row give 11.
            for (int i = item; i > coll.Fixed; i--)
            {
                d += coll[i - 1].SizeDisplay;
                if (d >= sd)
                {
                    r = i;
                    break;
                }
            }
            // If the page never fills, the target is the first non-fixed item.
            if (r < 0) r = coll.Fixed;

            // skip invisible rows
            if (coll[r].SizeDisplay == 0) r = coll.GetPrevious(r);
            if (coll[r].SizeDisplay == 0) r = coll.GetNext(r);

            // make sure we go at least one row up
            if (r == item && r > coll.Fixed)
                r = coll.GetPrevious(r);

            // The target has been moved off hidden items and, when possible, at least one item up
            // from the start.
            return r;

        }

        protected internal virtual int CheckNodeChildren(int row, int col, int level)
        {
            // The column is ignored here and passed only so overrides can use it.
            return _gridModel.CheckNodeChildren(row, level);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
        {
            // Returns the display rectangle of a cell in client coordinates. An index of -1 keeps
            // the full client width or height for that axis, and an index past the end gives
            // Rectangle.Empty.
            if (col >= Cols.Count || row >= Rows.Count)
            {
                return Rectangle.Empty;
            }

            Rectangle rc = this.ClientRectangle;
            Rectangle rcRet = rc;
            if (col > -1)
            {
                rcRet.X = Cols[col].Left;
                rcRet.Width = Cols[col].WidthDisplay;
            }

            if (row > -1)
            {
                rcRet.Y = Rows[row].Top;
                rcRet.Height = Rows[row].HeightDisplay;
            }
            int rf = Rows.Fixed + Rows.Frozen;
            int cf = Cols.Fixed + Cols.Frozen;
            // Only cells beyond the fixed and frozen rows or columns are shifted by the scroll
            // position.
            if (row >= rf)
                rcRet.Y += this.ScrollPosition.Y;
            if (col >= cf)
                rcRet.X += this.ScrollPosition.X;

            // move fixed footers down
            if (Footers.HasFixed && row > -1 && Footers.Rows.Contains(Rows[row]))
            {
                int y = 0;
                for (int r = Footers.Rows.Count - 1; r >= 0; r--)
                {
                    y += Footers.Rows[r].HeightDisplay;
                    if (Footers.Rows[r] == Rows[row])
                        break;
                }
                rcRet.Y = rc.Bottom - y;
            }

            if (clipHorz)
            {
                // A scrolled cell partly hidden under the fixed or frozen columns loses the
                // covered part, so its left edge is set to the first scrolling column's left.
                if (col >= cf)
                {
                    int left = Cols[cf].Left;
                    if (rcRet.X < left)
                    {
                        rcRet.Width -= (left - rcRet.X);
                        rcRet.X = left;
                    }
                }

                // do this after frozen/fixed because the fixed lines are 2 pixels wide
                if (rcRet.X > rc.Right + 3)
                {
                    rcRet.X = rc.Right + 3;
                    rcRet.Width = 0;
                }
                if (rcRet.Right > rc.Right + 3)
                {
                    rcRet.Width -= rcRet.Right - rc.Right - 3;
                }
            }

            if (clipVert)
            {
                // Same clipping as above for rows, using the top of the first scrolling row.
                if (row >= rf)
                {
                    int rt = Rows[rf].Top;
                    if (rcRet.Y < rt)
                    {
                        rcRet.Height -= (rt - rcRet.Y);
                        rcRet.Y = rt;
                    }
                }

                // do this after frozen/fixed because the fixed lines are 2 pixels wide
                if (rcRet.Y > rc.Bottom + 3)
                {
                    rcRet.Y = rc.Bottom + 3;
                    rcRet.Height = 0;
                }
                if (rcRet.Bottom > rc.Bottom + 3)
                {
                    rcRet.Height -= rcRet.Bottom - rc.Bottom - 3;
                }
            }
            // With a stretched last column, that column is widened to the client right edge when
            // it ends short of it. Columns after it are moved just past the right edge.
            if (_extendLastCol && rcRet.Right < rc.Right)
            {
                int l = Cols.GetLast();
                if (col == l) // fill last column
                    rcRet.Width = rc.Right - rcRet.Left;
                if (col > l) // columns past the last one are out of view
                    rcRet.X = rc.Right + 1;
            }

            // clipped horiz and vert
            if (rcRet.Width < 0) rcRet.Width = 0;
            if (rcRet.Height < 0) rcRet.Height = 0;

            if (Rtl)
            {
                // Mirrors the rectangle for right-to-left layout. Example: width 500 and a cell
                // spanning 100 to 160 give X 340.
                rcRet.X = ClientRectangle.Width - rcRet.Right;
            }

            return rcRet;
        }

        internal Rectangle GetCellRectDisplay(int row, int col, bool clip)
        {
            // One flag clips both axes at once.
            return GetCellRectDisplay(row, col, clip, clip);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal Rectangle GetCellRectDisplay(int row, int col)
        {
            // Unclipped display rectangle, as used for editor placement.
            return GetCellRectDisplay(row, col, false, false);
        }

        /// <summary>
        /// Builds the editor rectangle from the unclipped display rectangle. Cells that
        /// IsCellFrozen reports false for are limited to the scrollable area. Cells that are frozen
        /// but not fixed are limited to rectangles built from GetScrollableRectangle(false) and
        /// ScrollableRectangle. Fixed cells are not limited.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual Rectangle GetCellRectEditor(int row, int col)
        {
            Rectangle rcRet = GetCellRectDisplay(row, col);

            if (!_gridModel.IsCellFrozen(row, col))
            {
                rcRet.Intersect(this.ScrollableRectangle);
            }
            else if (!_gridModel.IsCellFixed(row, col))
            {
                if (!this.Cols.IsFrozen(col)) // we are in the fixed columns area
                {
                    Rectangle rectFixed = this.GetScrollableRectangle(false);
                    var maxFixedRect = this.ScrollableRectangle;
                    // Uses the larger left edge and the smaller width of the two rectangles,
                    // keeping the vertical span of GetScrollableRectangle(false).
                    Rectangle rectFixedUpdated = new Rectangle(Math.Max(rectFixed.X, maxFixedRect.X), rectFixed.Y, Math.Min(rectFixed.Width, maxFixedRect.Width), rectFixed.Height);
                    rcRet.Intersect(rectFixedUpdated);
                }
                else if (!this.Rows.IsFrozen(row))// we are in the fixed rows area
                {
                    Rectangle rectFixed = this.GetScrollableRectangle(false);
                    var maxFixedRect = this.ScrollableRectangle;
                    // Uses the horizontal span of GetScrollableRectangle(false) and the vertical
                    // span of ScrollableRectangle.
                    Rectangle rectFixedUpdated = new Rectangle(rectFixed.X, maxFixedRect.Y, rectFixed.Width, maxFixedRect.Height);
                    rcRet.Intersect(rectFixedUpdated);
                }
            }

            // The rectangle is then narrowed to the content rectangle returned through
            // GetSellaRexDisplay for this cell.
            rcRet = this.GetSellaRexDisplay(row, col).GetContentRectangle(rcRet);

            // indent edit
            int indent = _gridModel.Tree.GetCellIndent(row, col);
            // Tree indentation is removed only when the rectangle is wider than
            // c_minimumGlyphImageSize. In left-to-right layout the left edge moves right. In
            // right-to-left layout only the width shrinks, taking the indent off the right side.
            if (indent > 0 && rcRet.Width > c_minimumGlyphImageSize)
            {
                if (!Rtl)
                {
                    rcRet.X += indent;
                }
                rcRet.Width -= indent;
            }

            return rcRet;
        }

        internal bool ExtendCol(int col)
        {
            // True only for the column that is stretched to fill the client area.
            return _extendLastCol && col == Cols.GetLast();
        }

        #endregion

        #region Mouse sorting

        internal void MouseSort(int col)
        {
            MouseSort(col, false);
        }

        /// <summary>
        /// Toggles the direction. A column whose Sort lacks the Ascending bit (such as None)
        /// becomes Ascending, and an ascending column becomes Descending.
        /// </summary>
        internal void MouseSort(int col, bool controlKeyPressed)
        {
            var currentSortFlags = (Cols[col].Sort & SortFlags.Ascending) == 0 ? SortFlags.Ascending : SortFlags.Descending;
            
            UserSort(col, controlKeyPressed, currentSortFlags);
        }

        private void UserSort(int col, SortFlags order)
        {
            UserSort(col, false, order);
        }

        /// <summary>
        /// Applies a user-requested sort on col. It keeps `_sortColumnIndexes` and the columns'
        /// Sort flags in step, raises BeforeSort and AfterSort, and sorts either the bound data
        /// source or the unbound rows.
        /// </summary>
        private void UserSort(int col, bool controlKeyPressed, SortFlags order)
        {
            if (AllowSorting == AllowSortingEnum.None)
            {
                return;
            }

            var currentColumn = Cols[col];
            var criterionWasRemoved = false;

            // Ctrl-clicking a column that is already in the sort list removes it by requesting
            // order None. ColumnRange mode does not allow removal.
            if (controlKeyPressed && AllowSorting != AllowSortingEnum.ColumnRange
                && _sortColumnIndexes.Contains(currentColumn))
            {
                order = SortFlags.None;
                criterionWasRemoved = true;
            }

            SortColEventArgs e = new SortColEventArgs(col, order);
            OnBeforeSort(e);
            if (e.Cancel)
                return;

            // A handler that marks the event handled only gets the sort glyph shown. The sort list
            // and column flags stay as they are and no data is sorted.
            if (e.Handled)
            {
                _gridModel.ShowSortAt(new List<SortFlags> { e.Order }, new List<int> { col });
                return;
            }
            
            if (criterionWasRemoved)
            {
                _sortColumnIndexes.Remove(col);
            }
            else
            {
                switch (AllowSorting)
                {
                    case AllowSortingEnum.SingleColumn:
                        AddColumnToSingleColumnSort(col);
                        break;

                    case AllowSortingEnum.MultiColumn:
                        AddColumnToMultiColumnSort(col);
                        break;

                    case AllowSortingEnum.ColumnRange:
                        var firstColumnIndex = Cols.Fixed;
                        ApplyColumnToColumnRangeSort(firstColumnIndex, col);
                        break;

                    case AllowSortingEnum.Auto:
                        // In Auto mode a plain click on an unsorted column replaces the sort. A
                        // ctrl-click, or a click on a column that is already sorted, adds it to
                        // the multi-column sort.
                        if (!controlKeyPressed && currentColumn.Sort == SortFlags.None)
                        {
                            AddColumnToSingleColumnSort(col);
                        }
                        else
                        {
                            AddColumnToMultiColumnSort(col);
                        }
                        break;

                    default:
                        break;
                }
            }

            // e.Order is used rather than order, so a BeforeSort handler can change the direction.
            currentColumn.Sort = e.Order;
            
            if (_gridModel.IsDataBound())
            {
                // For bound grids, editing is finished and the data source is told focus left
                // before it sorts. The sort keys follow the order of `_sortColumnIndexes`.
                FinishEditing();

                GridDataSource gds = _gridModel.DataSource;
                gds.OnLostFocus();

                gds.Sort(SortFlags.UseColSort, _sortColumnIndexes.Select(x => x.Index));
            }
            else
            {
                // Unbound grids sort every row below the fixed rows with the same column list.
                Sort(SortFlags.UseColSort, Rows.Fixed, Rows.Count - 1, _sortColumnIndexes.Select(x => x.Index), true);
            }

            // Scrolls the current row back into view after reordering.
            ShowCell(Row, -1);

            if (_searchCriterion != null && _searchCriterion.Filter)
            {
                // Sorting reorders rows, so an active filtering search is re-applied from its
                // stored definition.
                SetSearchDefinition(SearchDefinition);
            }

            OnAfterSort(e);

        }

        /// <summary>
        /// Drops columns c1 through c2 inclusive from the sort list. It returns early when no sort
        /// is active.
        /// </summary>
        internal void RemoveColumnsFromSort(int c1, int c2)
        {
            if (_sortColumnIndexes.Count == 0)
            {
                return;
            }

            for (int i = c1; i <= c2; i++)
            {
                _sortColumnIndexes.Remove(i);
            }
        }

        internal void RemoveUnused()
        {
            _sortColumnIndexes.RemoveUnused();
        }

        private void AddColumnToSingleColumnSort(int col)
        {
            // Clears the flags of previously sorted columns so only the new column keeps a sort
            // direction.
            foreach (Column columnToCleanSortibility in _sortColumnIndexes)
            {
                columnToCleanSortibility.Sort = SortFlags.None;
            }

            _sortColumnIndexes.Clear();
            _sortColumnIndexes.Add(Cols[col]);
        }

        private void AddColumnToMultiColumnSort(int col)
        {
            _sortColumnIndexes.Add(Cols[col]);
        }
        
        /// <summary>
        /// Sorts on every column from firstColumnIndex to lastColumnIndex inclusive. Columns after
        /// the new last one, up to the previous last sorted index, are cleared, and unsorted
        /// columns before the last one become Ascending. The last column's own flag is set by
        /// UserSort. Example: first 1, previous list ending at 5, click on 3: columns 5 and 4 are
        /// cleared and the list becomes 1, 2, 3.
        /// </summary>
        private void ApplyColumnToColumnRangeSort(int firstColumnIndex, int lastColumnIndex)
        {
            if (_sortColumnIndexes.Count > 0)
            {
                int columnAfterLast1Exlusive = Math.Min(Cols.Count - 1, _sortColumnIndexes.Last().Index);
                for (int i = columnAfterLast1Exlusive; i > lastColumnIndex; i--)
                {
                    Cols[i].Sort = SortFlags.None;
                }
            }

            for (var i = firstColumnIndex; i < lastColumnIndex; i++)
            {
                if (Cols[i].Sort == SortFlags.None)
                {
                    Cols[i].Sort = SortFlags.Ascending;
                }
            }

            _sortColumnIndexes.Clear();
            // Enumerable.Range takes a start and a count, so the count is last - first + 1 to
            // include the last column.
            _sortColumnIndexes.AddRange(Enumerable.Range(firstColumnIndex, lastColumnIndex - firstColumnIndex + 1).ToList());
        }

        #endregion

        #region ViewRange support

        /// <summary>
        /// Recomputes `_viewRange` from the current scroll position, repositions an open editor and
        /// notifies a C1 data source that the bound control scrolled. The flag makes re-entrant
        /// calls made during the update do nothing.
        /// </summary>
        internal void UpdateViewRange()
        {
            if (_gridModel == null)
                return;

            if (!_updatingViewRange)
            {
                try
                {
                    // The previous range is kept so the detail-control update can compare old and
                    // new visible cells.
                    var oldViewRange = _viewRange;

                    _updatingViewRange = true;
                    _viewRange = CalculateViewRangeFromScrollPosition(ScrollPosition);

                    if (Editor != null)
                    {
                        EditHandler.UpdatePosition();
                    }

                    var gds = _gridModel.DataSource;
                    if (gds != null && gds._c1DataSource != null)
                    {
                        gds._c1DataSource.BoundControlScrolled();
                    }

                    UpdateDetailControlsInViewRange(oldViewRange);
                }
                finally
                {
                    // The guard is cleared even if one of the steps throws, so later updates are
                    // not blocked.
                    _updatingViewRange = false;
                }
            }
        }

        /// <summary>
        /// Works out which scrolling rows and columns are visible at the given scroll position. An
        /// axis whose items are all fixed or frozen stays at -1.
        /// </summary>
        internal CellRange CalculateViewRangeFromScrollPosition(Point scrollPosition)
        {
            var viewRange = new CellRange(_gridModel, -1, -1);

            Rectangle rc = this.ScrollableRectangle;

            // calculate value range
            var rows = Rows;
            int rowFixedAndFrozen = rows.Fixed + rows.Frozen;
            // Fixed footers sit at the bottom and never scroll, so they are excluded from the row
            // range.
            int removeFooters = this.Footers.HasFixed ? this.Footers.Rows.Count : 0;

            var cols = Cols;
            int colFixedAndFrozen = cols.Fixed + cols.Frozen;

            if (rowFixedAndFrozen < rows.Count - removeFooters)
            {
                // target is the logical position shown at the top of the scrolling area. Example:
                // 20-pixel rows, one fixed row, scroll Y -100 and height 200 give target 120, so
                // rows 6 to 15 are visible.
                int target = rows[rowFixedAndFrozen].Top - scrollPosition.Y;
                viewRange.r1 = rows.GetItemAt(target);
                viewRange.r2 = rows.GetItemAt(target + rc.Height - 1);
                // -1 means the last pixel row lies past the end, so the range runs to the last
                // non-footer row.
                if (viewRange.r2 < 0)
                {
                    viewRange.r2 = rows.Count - removeFooters - 1;
                }

                // A bottom row inside the fixed area collapses the range to the first scrolling
                // row.
                if (viewRange.r2 < rows.Fixed)
                {
                    viewRange.r2 = viewRange.r1 = rowFixedAndFrozen;
                }
            }
            if (viewRange.r2 < viewRange.r1)
            {
                viewRange.r2 = viewRange.r1;
            }

            // Same computation for columns, except there are no footers to exclude.
            if (colFixedAndFrozen < cols.Count)
            {
                int target = cols[colFixedAndFrozen].Left - scrollPosition.X;
                viewRange.c1 = cols.GetItemAt(target);
                viewRange.c2 = cols.GetItemAt(target + rc.Width - 1);

                if (viewRange.c2 < 0)
                {
                    viewRange.c2 = cols.Count - 1;
                }

                if (viewRange.c2 < colFixedAndFrozen)
                {
                    viewRange.c2 = viewRange.c1 = colFixedAndFrozen;
                }
            }
            if (viewRange.c2 < viewRange.c1)
            {
                viewRange.c2 = viewRange.c1;
            }

            // Unless hidden items are shown, hidden rows and columns at both ends are trimmed.
            // Each axis keeps at least one item.
            if (!ShowHiddenColumns && viewRange.IsValid)
            {
                while (viewRange.r1 < viewRange.r2 && !rows[viewRange.r1].Visible)
                {
                    viewRange.r1++;
                }
                while (viewRange.r1 < viewRange.r2 && !rows[viewRange.r2].Visible)
                {
                    viewRange.r2--;
                }
                while (viewRange.c1 < viewRange.c2 && !cols[viewRange.c1].Visible)
                {
                    viewRange.c1++;
                }
                while (viewRange.c1 < viewRange.c2 && !cols[viewRange.c2].Visible)
                {
                    viewRange.c2--;
                }
            }

            return viewRange;
        }

        #endregion

        #region FilterHandler
        internal void WriteFilters(XmlWriter xw)
        {
            // Filter serialization is handled entirely by the filter handler.
            _filterHandler.WriteFilters(xw);
        }
        #endregion

        internal Brush SkipBrush
        {
            get
            {
                return _gridModel._styles._styleCtx.GetSkipBrush();
            }
            set
            {
                // Only a fully opaque SolidBrush is kept. Any other brush, such as a SolidBrush
                // with alpha 128, is stored as null.
                var sb = value as SolidBrush;
                if (sb == null || sb.Color.A != 255)
                {
                    value = null;
                }
                _gridModel._styles._styleCtx.SetSkipBrush(value);
            }
        }

        /// <summary>
        /// When hidden columns are being shown, lays a translucent light-gray mask over a column
        /// flagged Invisible, from the client top down to bottom. The grayscale mode converts the
        /// mask color.
        /// </summary>
        private void DrawHiddenMask(PaintEventArgs e, int col, int bottom, DrawColorMode colorMode = DrawColorMode.Color)
        {
            if (!_gridModel.ShowHiddenColumns || (Cols[col]._flags & RowColFlags.Invisible) == 0)
            {
                return;
            }

            // The horizontal extent comes from the clipped rectangle of the top row. The vertical
            // extent is replaced with the client top and the bottom argument.
            Rectangle r = GetCellRectDisplay(TopRow, col, true, true);
            r.Y = ClientRectangle.Top;
            r.Height = bottom;

            // Painting is skipped when the column lies past the right edge, has no width or falls
            // outside the clip region.
            if (r.X < ClientRectangle.Right && r.Width > 0 && e.Graphics.IsVisible(r))
            {
                var color = Color.FromArgb(120, Color.LightGray);
                if (colorMode == DrawColorMode.Grayscale)
                {
                    color = Util.RenderUtils.ConvertToGrayscale(color);
                }
                using (SolidBrush br = new SolidBrush(color))
                {
                    e.Graphics.FillRectangle(br, r);
                }
            }
        }
    }
}
