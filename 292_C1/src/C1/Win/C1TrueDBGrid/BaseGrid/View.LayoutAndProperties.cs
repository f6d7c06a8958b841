/*
 * Routes keyboard input, focus changes and mouse hit-testing for one grid split, and works out
 * which columns and rows are on screen. It reacts to style and column changes by repainting the
 * smallest affected area, and it drives cell editing, including dropdown combos. Painting,
 * coordinate conversion, cursors and events are all forwarded to the owning Grid. The
 * visible-range getters memoize results in CachedLeftCol, CachedRightCol, PendingTopRow and
 * CachedTopRow, and return a stored value until it is reset to -1. Typed characters flow from
 * OnKeyPress or EditKeyPress through ValidateEditKey and BeginEditWithKey into the editor, and a
 * dropdown pick reaches the editor through CommitComboSelection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using Grid.Editing;
using App.Grid.Styles;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View : IDisposable, IGridHost, IViewHost
	{
		#region Private methods
        
		#region Keyboard processing methods
        /// <summary>
        /// Dispatches one typed character by kind: three control characters, ESC, Tab, carriage
        /// return, and then printable characters. Each branch is exclusive, so a character handled
        /// above never reaches the editing path at the end.
        /// </summary>
        internal virtual void OnKeyPress(KeyPressEventArgs e)
        {
            // Characters 3, 22 and 24 are handed to HandleClipboardKey. An exception it throws is
            // reported through Grid.OnError, so it does not escape the key handler.
            if (e.KeyChar == 3 || e.KeyChar == 22 || e.KeyChar == 24)
            {
                try
                {
                    HandleClipboardKey(e.KeyChar);
                }
                catch (Exception ex)
                {
                    ErrorEventArgs keyPressException = new ErrorEventArgs(ex);
                    Grid.OnError(keyPressException);
                }
            }
            else if (e.KeyChar == 27) // ESC
            {
                // An open combo is only closed. When no combo is open and columns exist, ESC
                // restores the current column's data through Grid.ResetData. With zero columns
                // nothing happens.
                if (IsComboDropped) CloseDropDown();
                else if (Columns.Count > 0) Grid.ResetData(Columns[CurrentCol].dataColumn);
            }
            else if (e.KeyChar == '\t')
            {
                this.HandleKeyPress(e);
            }
            else if (e.KeyChar == 13)
            {
                // With MoveNone, Enter has no effect here. Otherwise the direction becomes an
                // arrow key that is replayed through OnKeyDown, so Enter moves exactly like that
                // arrow. For example, MoveRight becomes Keys.Right. An unlisted AfterEnter value
                // keeps the Keys.Down default.
                if (Grid.AfterEnter != DirectionAfterEnterEnum.MoveNone)
                {
                    //  use the afterenter property setting to workout what to do on an enter key press.
                    Keys currentKeyCode = Keys.Down; // default to moving down 1 row after pressing enter.
                    switch (Grid.AfterEnter)
                    {
                        case DirectionAfterEnterEnum.MoveLeft:
                            currentKeyCode = Keys.Left;
                            break;
                        case DirectionAfterEnterEnum.MoveDown:
                            currentKeyCode = Keys.Down;
                            break;
                        case DirectionAfterEnterEnum.MoveRight:
                            currentKeyCode = Keys.Right;
                            break;
                        case DirectionAfterEnterEnum.MoveUp:
                            currentKeyCode = Keys.Up;
                            break;
                    }
                    //call the KeyDown event to handle the key event:
                    KeyEventArgs keyEvent = new KeyEventArgs(currentKeyCode);
                    OnKeyDown(keyEvent);
                }
            }
            else if (!Char.IsControl(e.KeyChar))
            {
                // On an editable cell, space tries cycling first, then a check box, then a radio
                // button. The || operator stops at the first handler that reports success, so the
                // later handlers are not called after a match.
                if (CanEdit() && e.KeyChar == ' ')
                {
                    if (TryCycleOnClick() || HandleCheckBox(Point.Empty, true) || HandleRadio(Point.Empty, true))
                        return;
                }
                // In a toggle column, every character other than space is swallowed, so typing
                // does not open an editor over a toggle cell.
                if (CanEdit() && IsCurrentToggleColumn() && e.KeyChar != ' ')
                    return;

                // An exception while reading ButtonText on the current column ends processing, the
                // same way a ButtonText cell does.
                try
                {
                    if (Columns[CurrentCol].ButtonText == true)
                        return; // can't do any typing inside a buttontext cell so return
                }
                catch
                {
                    return;
                }

                // The first printable character starts the edit by being passed to BeginEdit. Once
                // an edit is open, further characters go to the existing editor through
                // SendCharMessage.
                if (this.ShouldShowEditor)
                {
                    if (IsEditing == false)
                        BeginEdit(e.KeyChar, false, true);
                    else
                        Editor.SendCharMessage(e.KeyChar);
                }
            }
		}

		#endregion

		#region Focus handling

		/// <summary>
		/// Counts an open dropdown or an open edit as active, even when Grid.HadFocus is false.
		/// </summary>
		internal bool HasFocusOrEditing()
		{
			return Grid.HadFocus || IsComboDropped || IsEditing;
		}

		/// <summary>
		/// A negative CurrentCol is clamped to 0 first. It then moves to the column that
		/// nextFocusColumn returns, unless that is -1. Floating-editor mode shows the editor, while
		/// other modes only repaint the current cell.
		/// </summary>
		internal virtual void OnEnter()
		{
            if (Columns.Count != 0)
            {
                if (CurrentCol < 0)
                    CurrentCol = 0;
                int targetCol = this.nextFocusColumn(CurrentCol);
                if (targetCol != -1)
                    CurrentCol = targetCol;
            }

            if (MarqueeMode == MarqueeEnum.FloatingEditor)
                MaybeShowEditor(false);
            else
                RefreshCurrentCell();
        }

		/// <summary>
		/// Ends any edit and closes any dropdown, then redraws the marquee: the whole current row
		/// for DottedRowBorder, or just the current cell otherwise. The repaint is skipped when
		/// there are no columns.
		/// </summary>
		internal virtual void OnLeave()
		{
			if (IsEditing)
				ExitEdit();
			if (IsComboDropped)
				CloseDropDown();
			if (MaxCols != 0)
			{
				if (MarqueeMode == MarqueeEnum.DottedRowBorder)
					RefreshRow(CurrentRow);
				else
					InvalidateCell(CurrentRow, CurrentCol);
			}
		}

		/// <summary>
		/// Unlike OnLeave, this exit can be refused. If ExitEdit returns false, the dropdown stays
		/// open, nothing is repainted, and false tells the caller the view was not left.
		/// </summary>
		internal virtual bool LeaveView() 
		{
			bool ret = true;
				
			if (IsEditing)
				ret = ExitEdit();
			
			if (ret)
			{
				if (IsComboDropped)
					CloseDropDown();

				if (MaxCols != 0)
					RefreshCurrentCell();
			}

			return ret;
		}
		#endregion

		#region Low-level C1TrueDBGrid.Frame accessor methods

		/// <summary>
		/// These accessors forward cursor, layout and coordinate work to the hosting Grid control,
		/// which owns the window handle.
		/// </summary>
		internal void SetHostCursor(Cursor value)
		{
			Grid.setCursor(value);
		}

		internal void RefreshHost()
		{
			Grid.computeGridInfo();
		}

		/// <summary>
		/// Converts the specified client point of the grid to a screen point.
		/// </summary>
		internal Point ToScreenPoint(Point clientPoint)
		{
			return Grid.PointToScreen(clientPoint);
		}

		/// <summary>
		/// Converts the specified screen point to a point on the client area of 
		///  the grid of the view.
		/// </summary>
		internal Point ToClientPoint(Point screenPoint)
		{
			return Grid.PointToClient(screenPoint);
		}

		/// <summary>
		/// Converts a rectangle in the client area of the grid to screen coordinates.
		/// </summary>
		internal Rectangle ToScreenRect(Rectangle rect)
		{
			return Grid.RectangleToScreen(rect);
		}

		/// <summary>
		/// Converts a rectangle on the screen relative to the grid 
		/// to a rectangle the coordinates of the client area of the grid.  
		/// </summary>
		internal Rectangle ToClientRect(Rectangle rect)
		{
			return Grid.RectangleToClient (rect);
		}

		/// <summary>
		/// The invalidate and update helpers do nothing when Grid is null.
		/// </summary>
		internal void InvalidateHost()
		{
			if (Grid != null)
			{
				Grid.Invalidate();
			}
		}

		internal void InvalidateDataArea()
		{
			if (Grid != null)
			{
				// Invalidates only this view's ClientArea, not the whole grid surface.
				Grid.Invalidate(ClientArea);
			}
		}

		internal void InvalidateRect(Rectangle rect)
		{
			if (Grid != null)
			{
				Grid.Invalidate(rect);
			}
		}

		internal void InvalidateRegion(Region rgn)
		{
			if (Grid != null)
			{
				Grid.Invalidate(rgn);
			}
		}

		internal void UpdateHost()
		{
			if(Grid != null)
			{
				Grid.Update();
			}
		}

		internal void RegisterWithHost()
		{
			Grid.trackEnter(this);
		}

		internal void RefreshFrameLayout()
		{
			Grid.hBarScroll();
		}

		/// <summary>
		/// Reads the grid's m_isFocused field directly. HasFocusOrEditing uses Grid.HadFocus
		/// instead.
		/// </summary>
		internal bool HasFocus
		{
			get
			{
				return (Grid.m_isFocused);
			}
		}

		#endregion

		#region Layout methods

		internal C1DataColumn GetDataColumnAt(int nCol)
		{
			return Grid.getC1Column(nCol);
		}

		/// <summary>
		/// A split header exists only when Caption is non-empty, and it occupies the top
		/// CaptionHeight pixels of ClientArea. For example, with ClientArea (0,0,300,200) and
		/// CaptionHeight 18, the header covers y 0 through 17.
		/// </summary>
		internal bool IsPointInSplitHeader(Point pt)
		{
			if (this.Caption.Length > 0)
			{
				Rectangle titleRect = ClientArea;
				titleRect.Height = this.CaptionHeight;
				if (titleRect.Contains(pt))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Classifies a point by testing regions in a fixed priority: caption, split sizers,
		/// record-selector strip, column header, column footer, and finally row and column lookup.
		/// Where regions overlap the earlier test wins, so reordering the tests changes the
		/// results.
		/// </summary>
		internal virtual PointAtEnum PointAt(int x, int y)
		{
			Point pt = new Point(x, y);
			if (IsPointInSplitHeader(pt))
				return PointAtEnum.AtSplitHeader;

			// Each sizer box can be hit only while its split direction is allowed and the matching
			// scroll bar is visible.
			if (AllowVerticalSplit && VerticalScrollBar.Visible)
			{
				if (RectVertSplitSizer.Contains(pt))
					return PointAtEnum.AtSplitSizeBox;
			}
			if (AllowHorizontalSplit &&  HorizontalScrollBar.Visible)
			{
				if (RectHorzSplitSizer.Contains(pt))
					return PointAtEnum.AtSplitSizeBox;
			}

			// The record-selector strip is the leftmost StatusWidth pixels of ClientRect, and
			// StatusWidth is zero unless the overlay is active. Whether a hit counts as a row
			// resize or a row select depends on the current cursor already being SizeNS, not on
			// geometry.
			if (StatusWidth != 0)
			{
				Rectangle rect = ClientRect;
				rect.Width = StatusWidth;
				if (rect.Contains(pt))
				{
					if (Cursor == Cursors.SizeNS)
						return PointAtEnum.AtRowSize;
					else 
						return PointAtEnum.AtRowSelect;
				}
			}
			// Likewise, a header hit counts as a column resize only while the cursor already shows
			// SizeWE.
			if (PointInColHeader(pt) != -1)
			{
				if (Cursor == Cursors.SizeWE)
					return PointAtEnum.AtColumnSize;
				else 
					return PointAtEnum.AtColumnHeader;
			}
			if (PointInColFooter(pt) != -1)
			{
				return PointAtEnum.AtColumnFooter;
			}

			// RowAt and ColumnAt report -1 when the point lies outside every row or column. The
			// pair of results then selects one of the cases below.
			int row = 0, col = 0;
			RowAt(pt, out row);
			ColumnAt(pt, out col);

			// A hit on both a row and a column is the add-new row only when that row is the last
			// index and AllowAddNew is set. Every combination not matched by the first three tests
			// returns AtDataArea.
			if (row != -1 && col != -1 && this.IsAddNewRowIndex(row))
			{
				return PointAtEnum.AtAddNewRow;
			}
			else if (row != -1 && col == -1)
			{
				return PointAtEnum.AtEmptyColumn;
			}
			else if (row == -1 && col != -1)
			{
				// A point below the last row is an empty-row hit unless it lies in the corner box
				// between the two scroll bars, which is reported as outside the grid.
				if (HorizontalScrollBar.Visible && VerticalScrollBar.Visible)
				{
					// The corner box takes the vertical bar's width and the horizontal bar's
					// height and sits at ClientArea's bottom-right. For example, with right 300,
					// bottom 200 and both sizes 17, the box is (283,183,17,17).
					Rectangle rect = ClientArea;
					rect.Width = VerticalScrollBar.Width;
					rect.Height = HorizontalScrollBar.Height;
					rect.Y = ClientArea.Bottom - rect.Height;
					rect.X = ClientArea.Right - rect.Width;
					if (rect.Contains(pt))
						return PointAtEnum.NotInGrid;
				}

				return PointAtEnum.AtEmptyRow;
			}
			else
			{
				return PointAtEnum.AtDataArea;
			}
		}
        #endregion

        #region DirtyBits

        /// <summary>
        /// A font change sets both the header height and the caption height to the caption font's
        /// height plus 4; for example, a 13-pixel font gives 17. The layout is then rebuilt. Other
        /// attribute changes only repaint.
        /// </summary>
        internal void OnFontChanged(object sender, StyleChangedEventArgs e)
        {
            if (e.what == C1.Win.C1TrueDBGrid.Styles.AttributeFlags.Font)
            {
                HeaderHeight = this.CaptionStyle.Font.Height + 4;
                CaptionHeight = this.CaptionStyle.Font.Height + 4;

                UpdateLayout(false);
            }
            InvalidateHost();
        }

        internal void OnAppearanceChanged(object sender, StyleChangedEventArgs e)
        {
            // The layout is rebuilt before invalidating, so the repaint uses the new geometry.
            UpdateLayout(false);
            InvalidateHost();
        }

        private void OnRedrawRequested(object sender, StyleChangedEventArgs e)
        {
            InvalidateRect(ClientArea);
        }

        /// <summary>
        /// A status bar change matters only while the overlay is active, because the
        /// record-selector strip has no width otherwise.
        /// </summary>
        private void OnStatusBarChanged(object sender, StyleChangedEventArgs e)
        {
            if (IsOverlayActive == true)
            {
                InvalidateRecordSelectors();
            }
        }

        /// <summary>
        /// Maps a display-column change to the smallest area that needs repainting. A column that
        /// is not in this view (IndexOf returns -1) is ignored.
        /// </summary>
        protected internal virtual void OnDisplayColumnChanged(C1DisplayColumn.ColumnChangedEnum what, C1DisplayColumn dc)
		{
			int col = this.Columns.IndexOf(dc);
			if (col < 0)
				return;
			switch (what)
			{
				case C1DisplayColumn.ColumnChangedEnum.CaptionStyle:
					this.InvalidateColumnHeading (col);
					break;
				case C1DisplayColumn.ColumnChangedEnum.All:
				case C1DisplayColumn.ColumnChangedEnum.ColumnStyle:
					this.InvalidateColumn (col);
					break;
				case C1DisplayColumn.ColumnChangedEnum.FooterStyle:
                    this.InvalidateColumnFooter(col);
					break;
				case C1DisplayColumn.ColumnChangedEnum.ColumnDivider:
                    // A column divider change shifts the positions of the following columns.
                    // Positions are therefore recomputed and the client rect repainted, but only
                    // when the column lies within the displayed range from GetLeftColIndex to
                    // GetRightCol.
                    if (col >= GetLeftColIndex() && col <= GetRightCol())
                    {
                        ComputeColumnPositions();
                        InvalidateRect(ClientRect);
                    }
					break;
				case C1DisplayColumn.ColumnChangedEnum.CaptionDivider:
					// A caption divider is shared with the next visible column, which
					// FindVisibleColumn finds starting at col+1, so both headings are repainted.
					// The footer divider case below does the same for footers.
					this.InvalidateColumnHeading (col);
					col++;
					col = FindVisibleColumn(col);
					this.InvalidateColumnHeading (col);
					break;
				case C1DisplayColumn.ColumnChangedEnum.FooterDivider:
					this.InvalidateColumnFooter (col);
					col++;
					col = FindVisibleColumn(col);
					this.InvalidateColumnFooter (col);
					break;
				case C1DisplayColumn.ColumnChangedEnum.Frozen:
					this.invalidateFrozenColumn();
					break;
				default:
					this.InvalidateColumn (col);
					break;
			}
		}
		#endregion

        #region Text area dirty bits
        
        /// <summary>
        /// Finds the first scrollable column shown at a horizontal offset. Each visible column's
        /// screen left is dc.Left - offset + DataArea.Left. The match is the first unfrozen column
        /// if it starts right of DataArea.Left, or else the column that spans DataArea.Left. For
        /// example, with DataArea.Left 20 and offset 100, a column with Left 90 and width 40 spans
        /// 10 to 50 and is chosen. With no match, the first unfrozen visible column is returned.
        /// </summary>
        internal virtual int GetLeftCol(int offset)
        {
            int backmostUnfrozenIndex = FindVisibleColumn(FrozenIndex + 1);
            int leftmost = backmostUnfrozenIndex;
            for (int i = backmostUnfrozenIndex; i < MaxCols; ++i)
            {
                C1DisplayColumn dc = Columns[i];
                if (dc != null && dc.Visible)
                {
                    int colWidth = this.getColWidth(i);
                    int currentLeft = dc.Left - offset + DataArea.Left;
                    int currentRight = currentLeft + colWidth;
                    if ((i == backmostUnfrozenIndex && currentLeft > DataArea.Left) ||
                        (DataArea.Left >= currentLeft && DataArea.Left < currentRight))
                    {
                        leftmost = i;
                        break;
                    }
                }
            }
            return leftmost;
        }

        internal int GetLeftColIndex()
        {
            // -1 marks the cache as empty. Any other stored value is returned unchanged, even
            // after HorizontalOffset changes, until it is reset to -1.
            if (this.CachedLeftCol != -1)
                return this.CachedLeftCol;

            this.CachedLeftCol = GetLeftCol(this.HorizontalOffset);
            return this.CachedLeftCol;
        }

		internal virtual int GetRightCol()
		{
            // A nonnegative cache is reused. With no columns, -2 is stored, and because it is
            // negative the result is recomputed on every call.
            if (CachedRightCol >= 0)
                return CachedRightCol;

            if (0 == MaxCols)
                CachedRightCol = -2;
            else
                CachedRightCol = MaxCols - 1;

			// Keeps the last visible column whose screen left lies before DataArea.Right, so a
			// partly shown column counts as displayed. If no column qualifies, the starting value
			// MaxCols-1 stays.
			for (int i = GetLeftColIndex(); i < MaxCols ; ++i)
			{
				C1DisplayColumn dc = Columns[i];
				if (dc != null && dc.Visible && (dc.Left - this.HorizontalOffset + DataArea.Left) < DataArea.Right)
					CachedRightCol = i;
			}

            return CachedRightCol;
		}

        internal C1DisplayColumn GetLastVisibleColumn()
        {
            // FindPrevVisibleColumn searches backwards from the last index. A negative result
            // means no column is visible, and null is returned.
            int rightmostIndex = FindPrevVisibleColumn(MaxCols - 1);
            if (rightmostIndex >= 0)
            {
                return Columns[rightmostIndex];
            }
            else
            {
                return (C1DisplayColumn)null;
            }
        }

        #endregion

        #region GetTopRow helper functions

        /// <summary>
        /// Binary search over rows low to high for the row cut by the top edge of the data area,
        /// that is, a row whose top is at or above DataArea.Top and whose top plus height is below
        /// it. Halves are chosen by comparing row tops to DataArea.Top, so this relies on row tops
        /// increasing with the row index. An empty range falls back to FindVisibleRow(0).
        /// </summary>
        internal virtual int FindTopRow(int low, int high, int offset)
        {
            if (low > high)
                return FindVisibleRow(0);

            int middle = (high + low) / 2;
            int nextPos = GetRowTop(middle, offset);
            if (DataArea.Top >= nextPos && DataArea.Top < (nextPos + GetRowHeight(middle)))
                return FindVisibleRow(middle);
            if (nextPos > DataArea.Top)
                return FindTopRow(low, middle - 1, offset);
            else
                return FindTopRow(middle + 1, high, offset);
        }

        internal virtual int GetTopRow()
        {
            // PendingTopRow memoizes the result, with -1 meaning it must be recomputed. An empty
            // grid returns -1 without caching anything.
            if (PendingTopRow != -1)
                return PendingTopRow;

            if (MaxRows == 0)
                return -1;

            PendingTopRow = FindTopRow(0, MaxRows - 1, this.vertScrollOffset);
            return PendingTopRow;
        }

        internal virtual int GetBottomRow()
        {
            int maxRows = this.MaxRows;
            // The bottom row is memoized in CachedTopRow. A cached value is reused only while it
            // is below the current MaxRows, so shrinking the row count forces a rescan.
            if (this.CachedTopRow != -1 && this.CachedTopRow < maxRows)
                return CachedTopRow;

            // Starts with the last row as the default. A linear scan from the top row then takes
            // the first row whose span contains DataArea.Bottom. If no row reaches the bottom, the
            // last row index stands.
            this.CachedTopRow = maxRows - 1;

            // Linear search here
            for (int r = GetTopRow(); r < maxRows; ++r)
            {
                int current = GetRowTop(r);
                if (current <= DataArea.Bottom && current + GetRowHeight(r) >= DataArea.Bottom)
                {
                    this.CachedTopRow = r;
                    break;
                }
            }
            return this.CachedTopRow;
        }

		internal int GetCachedRowCount() 
		{
			// Returns the stored cachedRowCount field without recounting.
			return this.cachedRowCount;
		}
		#endregion

        #region View attributes parsing

        /// <summary>
        /// This enables the <see cref="ClientArea"/> information to be serialized 
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected internal virtual Rectangle ClientRect
		{
			get
			{
				return ClientArea;
			}
			set
			{
				// While a split is being resized and no refresh is pending, SpringColumns receives
				// both the old and the new area. It must therefore run before ClientArea is
				// overwritten.
				if (!isRefreshPending && isSplitResizing)
					SpringColumns(ClientArea, value);
				ClientArea = value;
			}
		}

		internal virtual int[] internalGroups
		{
			get
			{
				return this.groupIndexes;
			}
			set
			{
				this.groupIndexes = value;
			}
		}

        /// <summary>
        /// Gets or sets the sides of the split that have three-dimensional borders.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected internal virtual Border3DSide BorderSide
		{
			get
			{
				return borderSide;
			}
			set
			{
				borderSide = value;
			}
		}

		/// <summary>
		/// Determines how the borders of a split is rendered.
		/// </summary>
		[Documentation.ItemDocumentation("Determines how the borders of a split is rendered.")]
		[DefaultValue(Border3DStyle.Flat)]
		public Border3DStyle BorderStyle
		{
			get
			{
				return borderStyle;
			}
			set
			{
				// Repaints only when the style actually changes.
				if (borderStyle != value)
				{
					borderStyle = value;
					InvalidateHost();
				}
			}
		}

        /// <summary>
        /// Gets or sets the row at the top of the visible portion of the view.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int TopRow
		{
			get
			{
				// Reads through the memoized GetTopRow and writes through SetTopRow.
				return GetTopRow();
			}

			set
			{
				SetTopRow(value);
			}
		}
        /// <summary>
        /// Gets the number of visible columns.
        /// </summary>
        internal int VisibleCols
        {
            get
            {
                // Counts every visible column in the view, scrolled off or not, unlike
                // DisplayedColumnsCount.
                int visibleCols = 0;
                for (int i = 0; i < MaxCols; ++i)
                {
                    C1DisplayColumn dc = Columns[i];
                    if (dc != null && dc.Visible)
                        visibleCols++;
                }
                return visibleCols;
            }
        }

        /// <summary>
        /// Gets the number of columns displayed.
        /// </summary>
        internal int DisplayedColumnsCount
        {
            get
            {
                if (Columns.Count == 0) return 0;
                // Counts indices from the left column to the right column inclusive, hidden
                // columns in between included. For example, left 2 and right 5 give 4.
                return GetRightCol() - GetLeftColIndex() + 1;
            }
        }

        internal int Level
        {
            get
            {
                return CurrentLevel;
            }
            set
            {
                CurrentLevel = value;
            }
        }

        internal virtual int MaxCols
        {
            get
            {
                if (Columns == null)
                    return 0;
                return Columns.Count;
            }
        }

        internal virtual int MaxRows
        {
            get
            {
                if (Grid == null)
                    return 0;
                // Adds one slot for the add-new row. For example, 10 data rows with AllowAddNew
                // give 11, and index 10 is the add-new row that IsAddNewRowIndex recognizes.
                return Grid.RowCount + (AllowAddNew ? 1 : 0);
            }
        }

        internal int StatusWidth
		{
			get
			{
				// The record-selector strip uses RightMargin as its width only while the overlay
				// is active.
				if (IsOverlayActive)
					return this.RightMargin;
				else return 0;
			}
		}
		#endregion
		
		#region Row and column width methods

		internal virtual int RowHeight
		{
			get
			{
				// A row's pitch is the grid's default row height plus the width of the row divider
				// line.
				return Grid.gridDefaultRowHeight + this.RowDivider.Width;
			}
		}

		internal virtual int RowWidth
		{
			get
			{
                return DataArea.Width;
			}
		}

		#region DefaultRowHeight

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int DefaultRowHeight
		{
			// Writes to the Grid rather than to this view, then has the grid's layoutManager
			// recalculate visible columns and repaints.
			set
			{
				Grid.gridDefaultRowHeight = value;
				Grid.layoutManager.recalcVisibleColumns();
				InvalidateHost();
			}
			get
			{
				return Grid.gridDefaultRowHeight;
			}
		}
		#endregion

		#endregion

		#region Properties
	

        internal Cursor Cursor
        {
            get
            {
                return Grid.Cursor;
            }
        }

        internal int BorderWidth
        {
            get
            {
                // Falls back to 1 pixel without a grid. The same width serves as the thickness of
                // both split sizer boxes.
                if (Grid == null)
                    return 1;
                return Grid.SplitDividerSize.Width;
            }
        }

        internal Rectangle DataRect
        {
            get
            {
                return DataArea;
            }
        }

        internal bool HasVertSplitSizer
        {
            get
            {
                return (AllowVerticalSplit && VerticalScrollBar.Visible == true);
            }
        }

        internal virtual Rectangle RectVertSplitSizer
        {
            get
            {
                // A strip BorderWidth high and as wide as the vertical scroll bar, at the top of
                // HeaderArea directly above the bar. For example, with HeaderArea right 300, top
                // 0, bar width 17 and BorderWidth 4, the strip is (283,0,17,4).
                Rectangle rect = new Rectangle(ClientArea.Location, ClientArea.Size);
                rect.Location = new Point(HeaderArea.Right - VerticalScrollBar.Width, HeaderArea.Top);
                rect.Height = BorderWidth;
                rect.Width = VerticalScrollBar.Width;
                return rect;
            }
        }

        internal bool hasHorzSplitSizer
        {
            get
            {
                return (AllowHorizontalSplit && HorizontalScrollBar.Visible == true);
            }
        }

        internal Rectangle RectHorzSplitSizer
        {
            get
            {
                // A strip BorderWidth wide and as high as the horizontal scroll bar, at the left
                // end of ClientArea's bottom edge.
                Rectangle rect = new Rectangle(ClientArea.Location, ClientArea.Size);
                rect.Location = new Point(ClientArea.Left, ClientArea.Bottom - HorizontalScrollBar.Height);
                rect.Height = HorizontalScrollBar.Height;
                rect.Width = BorderWidth;
                return rect;
            }
        }

        internal bool AllowHorizontalSplit
        {
            get
            {
                return allowHorizontalSplit;
            }
            set
            {
                // The scroll bars are rebuilt only when the value changes, because the sizer boxes
                // sit beside them.
                if (allowHorizontalSplit != value)
                {
                    allowHorizontalSplit = value;
                    UpdateScrollBars();
                }
            }
        }

        internal bool AllowVerticalSplit {
			get
			{
				return allowVerticalSplit;
			}
			set
			{
				if (allowVerticalSplit != value)
				{
					allowVerticalSplit = value;
                    UpdateScrollBars();
				}
			}
		}

        internal C1.Win.C1TrueDBGrid.Util.GridLines RowDivider
		{
			get
			{
                return Grid.getRowDivider();
			}
		}

        private bool ScrollTrack
        {
            get
            {
                return Grid.ScrollTrack;
            }
        }
		
		#region GetAllowAddNew
		/// <summary>
		/// Gets a value indicating whether a new row can be added to the grid control.  The 
		/// <see cref="AllowAddNew"/> property allows an application to
		/// indicate the adding of rows is allowed by default.
		/// </summary>
		internal virtual bool AllowAddNew
		{
			get
			{
				return Grid.AllowAddNew;
			}
		}
		#endregion

        internal bool DesignMode
        {
            get
            {
                // Reports false when there is no grid.
                return Grid != null && Grid.IsInDesignMode();
            }
        }

        #endregion

        #region AddNewRow
        protected internal virtual bool OnAddNewRow()
        {
            // True when the current row is the trailing add-new row.
            return IsAddNewRowIndex(CurrentRow);
        }

        // check whether a row is an add new row or not.
        internal bool IsAddNewRowIndex(int row)
        {
            // Only the last row index can be the add-new row, and only while AllowAddNew is set.
            if (this.AllowAddNew && row == MaxRows - 1)
                return true;
            return false;
        }

        /// <summary>
        /// Adds or removes the trailing ViewRow that backs the add-new row.
        /// </summary>
        internal virtual void adjustAddNew(bool addnew)
        {
            bool wasClearing = false;
            if (addnew)
            {
                // When the first row is added to an empty view that has columns,
                // beforeRowColChange fires before the add and NotifyRowColChange(-1,-1) fires
                // after it.
                bool needBeforeRowColChange = Rows.Count == 0;
                if (needBeforeRowColChange && Columns.Count > 0) Grid.beforeRowColChange(new CancelEventArgs());
                ViewRow row = new ViewRow();
                Rows.Add(row);
                if (needBeforeRowColChange && Columns.Count > 0) NotifyRowColChange(-1, -1);
            }
            else
            {
                int rowCount = Rows.Count;
                // If the current row is the one being removed, it moves up one first, so it never
                // refers to a deleted row.
                wasClearing = this.CurrentRow == rowCount - 1;
                if (wasClearing)
                    SetCurrentRow(this.CurrentRow - 1, false);
                Rows.RemoveAt(rowCount - 1);
            }
			
			// After the layout is rebuilt, the bottom row is adjusted when the current row was
			// moved or when the last row is the bottom row.
			UpdateLayout(false);
			if (wasClearing || (Rows.Count > 0 &&
							(Rows.Count - 1 == GetBottomRow())))
                AdjustBottomRow();
        }
        #endregion

        #region Editing methods

        /// <summary>
        /// Publishes the editor state to the grid's editStrings while an edit is open, then raises
        /// dataColumnChanged. An empty value string is replaced by the display text. The column
        /// index comes from CursorCell.X.
        /// </summary>
        internal virtual void OnEditChanged()
        {
            if (IsEditing) // still editing
            {
                // update grid's cache for this col's modified status
                C1DataColumn column = Columns[CursorCell.X].dataColumn;
                string strcur = Editor.GetText();
                string stredited = Editor.GetValue().ToString();
                if (stredited.Length < 1)
                    stredited = strcur;
                Grid.editStrings =
                    new ColumnDescriptor(column, strcur, stredited);
                Grid.dataColumnChanged(column);
            }
        }

        /// <summary>
        /// Entry 0 acts as select-all: when it is selected, the filter is empty. Otherwise the
        /// selected values from index 1 are joined with the separator; for example, entries A on, B
        /// off, C on with ',' give "A,C". If no entry is selected, the result is also "".
        /// </summary>
        private String BuildFilterText(object filterData, char separator)
        {
            C1FilterVal[] dataValues = (C1FilterVal[])filterData;
            if (dataValues[0].Selected)
                return "";
            string ret = "";
            bool allSelected = true;
            for (int i = 1; i < dataValues.Length; ++i)
            {
                if (dataValues[i].Selected)
                {
                    if (ret != "")
                        ret += separator.ToString();
                    ret += dataValues[i].Value;
                }
                else
                    allSelected = false;
            }
            // When every entry from index 1 is selected and the editor text is empty, no filter
            // text is produced.
            if (allSelected && Editor.GetText() == "")
                return "";
            return ret;
        }
        
        /// <summary>
        /// Applies the dropdown's current pick to the editor. A cell that cannot be edited just
        /// returns focus to the grid.
        /// </summary>
        private void CommitComboSelection()
        {
			if(!CanEdit())
			{
				Grid.Focus();
				return;
			}

			if(IsEditing)
				Editor.Focus();

            C1TrueDBDropdown currentDropdown = getDropDown();
            // A pick exists when an index is selected or when the dropdown is multi-select. In
            // floating-editor mode the add-new row must first be created by Grid.AddNewRow.
            // ValidateEditKey with character 0 may start the edit and can veto it.
            if (currentDropdown != null
                && (currentDropdown.GetCurrentSelIndex() != -1 || currentDropdown.FilterMultiSelect))
            {
                if (MarqueeMode == MarqueeEnum.FloatingEditor &&
                    OnAddNewRow() &&
                    !Grid.AddNewRow())
                {
                    return;
                }

                if (ValidateEditKey('\x0000') == false)
                    return;

                string origString = Editor.GetText();
                string currentString = currentDropdown.GetCurrentString();

                // The editor is written when a multi-select was not cancelled, when the
                // single-select string differs, or when EditText differs from the dropdown's save
                // string. settingComboValue is true only for the duration of SetValue.
                if ((currentDropdown.FilterMultiSelect && !comboCancelled) ||
                    (((!currentDropdown.FilterMultiSelect) && (origString != currentString)) ||
                    (this.EditText != currentDropdown.GetSaveString())))
                {
                    this.settingComboValue = true;
                    if (this.IsValueItemsCombo() && currentDropdown.FilterMultiSelect)
                    {
                        Editor.SetValue(this.BuildFilterText(
                            currentDropdown.DataSource, Columns[CurrentCol].DataColumn.FilterSeparator));
                    }
                    else
                    {
                        Editor.SetValue(currentDropdown.GetCurrentString());
                    }
                    this.settingComboValue = false;

                    if (origString == currentString)
                    {   // if currentstring hasn't changed but saveString has
                        // then we have a change in the editstring's modified status
                        // so tell the grid
                        OnEditChanged();
                    }
                    this.EditPending = true;
                    Editor.SelectAll2();
                }

                // Once the dropdown has closed, the combo flag is cleared and selection tracking
                // restarts from the current mouse position. The save string is kept in EditText
                // and ColEdit is raised.
                if (!currentDropdown.Visible)
                {
                    this.IsComboDropped = false;
                    ExtendSelection = true;
                    this.MouseDownPoint = Grid.PointToClient(Control.MousePosition);
                    StartTracking();
                    this.EditText = currentDropdown.GetSaveString();
                    ColEventArgs eventColEdit = new ColEventArgs(this.CurrentCol, Columns[CurrentCol]);
                    Grid.OnColEdit(eventColEdit);
                }
            }
        }
        /// <summary>
        /// These IGridHost callbacks let the dropdown commit a pick, clear comboCancelled, and ask
        /// whether an edit is pending.
        /// </summary>
        void IGridHost.textSelect()
        {
            CommitComboSelection();
        }
        void IGridHost.resetCbSetsFocus()
        {
            comboCancelled = false;
        }

        bool IGridHost.shouldCbPost()
        {
            return EditPending;
        }

        /// <summary>
        /// Handles ESC and Return specially. Every key, these two included, is then passed on to
        /// OnKeyDown.
        /// </summary>
        internal virtual void OnEditKey(KeyEventArgs e)
        {
            int doDefault = 1;
            Keys keyCode = e.KeyCode;
            switch (keyCode)
            {
                case Keys.Escape:
                    // EditPending is captured before CancelEdit, so AfterColUpdate reflects
                    // whether a floating-editor edit had been posted before the cancel.
                    bool posted = EditPending;
                    CancelEdit();
                    if ((MarqueeMode == MarqueeEnum.FloatingEditor) && posted)
                    {
                        ColEventArgs eventColEdit =
                            new ColEventArgs(this.CurrentCol, Columns[CurrentCol]);
                        Grid.OnAfterColUpdate(eventColEdit);
                    }
                    MaybeShowEditor(false);
                    break;

                case Keys.Return:
                    if (IsComboDropped == true)
                    {    // collapse the combo if it's open
                        CloseDropDown();
                        if (comboCancelled == false)
                            CommitComboSelection();
                    }
                    break;
            }
            if (doDefault != 0)
                OnKeyDown(e);
        }

        /// <summary>
        /// In floating-editor mode, once DropdownDisabled is set, further calls return true without
        /// raising BeforeColEdit again. Otherwise BeforeColEdit is raised with the key, a cancel
        /// returns false, and success sets DropdownDisabled.
        /// </summary>
        internal bool BeginEditWithKey(char keyAscii)
        {
            if ((MarqueeMode == MarqueeEnum.FloatingEditor) && DropdownDisabled == true)
                return true;

            C1DisplayColumn dc = Columns[CurrentCol];
            BeforeColEditEventArgs eventBeforeColEdit =
                new BeforeColEditEventArgs(this.CurrentCol, keyAscii, dc);
            Grid.OnBeforeColEdit(eventBeforeColEdit);
            if (eventBeforeColEdit.Cancel == true)
                return false;
            
            DropdownDisabled = true;
            return true;
        }

        private bool ValidateEditKey(char KeyAscii)
        {
            bool OKToEdit = true;

            // Acts only in floating-editor mode, with no pending edit, for a key other than 27.
            // Character 3 and control characters other than 0, 8, 22 and 24 pass without starting
            // an edit. The rest go through BeginEditWithKey.
            if ((KeyAscii != 27) && (MarqueeMode == MarqueeEnum.FloatingEditor) && (EditPending == false))
            {
                switch (KeyAscii)
                {
                    case (char)3:
                        return OKToEdit;
                    case (char)0:
                    case (char)8:
                    case (char)22:
                    case (char)24:
                        break;
                    default:
                        if (System.Char.IsControl(KeyAscii) == true)
                            return OKToEdit;
                        break;
                }

                OKToEdit = BeginEditWithKey(KeyAscii);

                // After a permitted non-zero key, a column with a combo and AutoDropDown opens its
                // dropdown when the dropdown form is hidden. Character 0, as sent by
                // CommitComboSelection, never drops it.
                if (OKToEdit && (KeyAscii != 0) && HasCombo()
                    && Columns[CurrentCol].AutoDropDown
                    && this.Grid.DropDownForm.Visible == false)
                {
                    comboDrop(true);
                }
            }
            return OKToEdit;
        }

        /// <summary>
        /// Builds the type-ahead search text. A searchTimeout of 0 disables accumulation and yields
        /// only the single character. Otherwise the buffer restarts when it is blank or when more
        /// than searchTimeout milliseconds have passed since the last key. For example, with a
        /// timeout of 1000, "a" followed by "b" 300 ms later gives "ab", and a "c" 1500 ms after
        /// that gives "c".
        /// </summary>
        private String AppendTypeAheadText(char ka)
        {
            String compare = ka.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (Grid.searchTimeout == 0)
            {
                return compare;
            }
            // Clear the string if too long since the last key press.
            System.DateTime now = System.DateTime.Now;
            TimeSpan elapsed = now - lastTypeAheadTime;
            Int64 elapsedMSec = (Int64)elapsed.TotalMilliseconds;
            if (EditBuffer.Trim() == "" || elapsedMSec > Grid.searchTimeout)
            {
                EditBuffer = compare;
            }
            else
                EditBuffer += compare;
            lastTypeAheadTime = now;
            return EditBuffer;
        }

        private void SearchDropDownByKey(char key)
        {
            string searchText = string.Empty;
            // Character 0 searches with the editor's whole text instead of type-ahead. Every path
            // ends by copying the dropdown's save string into EditText.
            if (key == 0)
            {
                searchText = Editor.GetText();
                getDropDown().SelectByText(searchText, true, false);
                EditText = getDropDown().GetSaveString();
                return;
            }

            searchText = this.AppendTypeAheadText(key);
            if (Grid.searchTimeout == 0)
                getDropDown().SelectByText(searchText, true);
            else
                getDropDown().SelectByText(searchText, true, false);
            EditText = getDropDown().GetSaveString();
        }

        /// <summary>
        /// AutoComplete columns that are not drop-down lists, with no active typing, use
        /// incremental search on the editor. Other cases search by key unless IsComboPending is
        /// set. A closed combo first has its internal dropdown built.
        /// </summary>
        internal virtual void _searchCombo(char key)
        {
            C1DisplayColumn col = Columns[CurrentCol];
            if (this.IsComboDropped)
            {
                if (col.AutoComplete && !EditActive && !col.DropDownList)
                {
                    getDropDown().incrementalSearch(Editor);
                    this.OnEditChanged();
                }
                else if (!this.IsComboPending)
                {
                    this.SearchDropDownByKey(key);
                }
            }
            else if (this.HasCombo())
            {
                if (col.AutoComplete && !EditActive && !col.DropDownList)
                {
                    CreateInternalDropdown();
                    getDropDown().incrementalSearch(Editor);
                    this.OnEditChanged();
                    EditText = getDropDown().GetSaveString();
                }
                else if (!this.IsComboPending)
                {
                    SearchDropDownByKey(key);
                }
            }
            // Ends with IsComboPending set, so a repeat call skips the key search until the flag
            // is cleared, as EditKeyPress does before calling.
            this.EditActive = false;
            this.IsComboPending = true;
        }

        /// <summary>
        /// Processes a character typed into the open editor. Tab, backspace and carriage return are
        /// handled first, and only when the event is unhandled. Drop-down list matching, add-new
        /// row creation and key validation follow.
        /// </summary>
        internal virtual void EditKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!e.Handled)
            {
                if (e.KeyChar == '\t')
                {
                    // The open state is read before CloseDropDown, so the selection is committed
                    // only if a combo was actually open.
                    bool comboToggle = IsComboDropped;
                    CloseDropDown();
                    if (comboToggle)
                        CommitComboSelection();
                    e.Handled = true;
                    this.HandleKeyPress(new KeyPressEventArgs(e.KeyChar));
                    return;
                }

                if (e.KeyChar == ((char)System.Windows.Forms.Keys.Back))
                {
                    if (MarqueeMode == MarqueeEnum.FloatingEditor && EditPending == false)
                    {
                        e.Handled = !this.ValidateEditKey(e.KeyChar);
                    }
                    if (e.Handled == true) return;

                    // Backspace may start the edit through ValidateEditKey. It then clears the
                    // type-ahead buffer and marks the typing as active.
                    this.EditBuffer = String.Empty;
                    EditActive = true;
                }

                if (e.KeyChar == '\r')
                {
                    e.Handled = true;
                    if (IsComboDropped)
                    {
                        CloseDropDown();
                        if (!comboCancelled)
                            ((IGridHost)this).textSelect();
                    }
                    else
                    {
                        // With a filter active or MoveNone, the edit is exited first, and a failed
                        // exit stops here. Any movement is sent through OnEditKey, which forwards
                        // it to OnKeyDown. MoveDown uses the Keys.Down default.
                        if (Grid.IsFilterActive() || Grid.AfterEnter == DirectionAfterEnterEnum.MoveNone)
                        {
                            if (!ExitEdit())
                                return;
                        }
                        if (Grid.AfterEnter != DirectionAfterEnterEnum.MoveNone)
                        {
                            Keys currentKeyCode = Keys.Down;
                            switch (Grid.AfterEnter)
                            {
                                case DirectionAfterEnterEnum.MoveLeft:
                                    currentKeyCode = Keys.Left;
                                    break;
                                case DirectionAfterEnterEnum.MoveRight:
                                    currentKeyCode = Keys.Right;
                                    break;
                                case DirectionAfterEnterEnum.MoveUp:
                                    currentKeyCode = Keys.Up;
                                    break;
                            }
                            KeyEventArgs keyEvent = new KeyEventArgs(currentKeyCode);
                            OnEditKey(keyEvent);
                        }
                    }
                    return;
                }

                if (Editor.GetText().Length == 0)
                    EditActive = false;

                editPrefix = String.Empty;

                // editPrefix is the text with the selected part removed. For example, "hello" with
                // "ll" selected at start 2, length 2, gives "heo".
                if (Editor.GetSelectionLength() > 0)
                {
                    editPrefix = Editor.GetText().Remove(Editor.GetSelectionStart(),
                                System.Math.Min(Editor.GetSelectionLength(), Editor.GetText().Length));
                }
                EditStarted = false;
            }

            C1DisplayColumn col = Columns[CurrentCol];
            // In a drop-down list column, every key other than ESC opens the combo, showing it
            // only with AutoDropDown, searches for the closest item, and commits it.
            if (col.DropDownList == true && e.KeyChar != 27)
            {   // in the middle of editing a drop-list and user just pressed a character
                // that is not on the current list, so reset it to "closest" match

                if (IsComboDropped == false)
                {
                    this.comboDrop(col.AutoDropDown);
                }

                this.IsComboPending = false;
                // process the input character to search to closest match
                this._searchCombo(e.KeyChar);

                this.CommitComboSelection();
            }

            // In floating-editor mode, the first key on the add-new row creates the row, with
            // IsExitBlocked set while AddNewRow runs. A refusal marks the key as handled and
            // stops.
            if (MarqueeMode == MarqueeEnum.FloatingEditor &&
                this.OnAddNewRow() &&
                e.KeyChar != 27)            // not for escape
            {   // starting to edit an AddNewRow, so create the new row
                IsExitBlocked = true;
                bool ret = Grid.AddNewRow();
                IsExitBlocked = false;
                if (ret == false)
                {
                    // have been notified that user did not want to add a new row
                    e.Handled = true;
                    return;
                }
                else
                {
                    Editor.Focus();
                }
            }

            if (!e.Handled)
            {
                e.Handled = !this.ValidateEditKey(e.KeyChar);
            }
        }

        /// <summary>
        /// Only ComboBox and SortedComboBox presentations use the column's internal iDropDown.
        /// HasCombo is also true for an external DropDown or for any valid ValueItems.
        /// </summary>
        protected internal virtual bool HasInternalCombo()
        {
            C1DataColumn dataColumn = Columns[CurrentCol].dataColumn;
            return ((dataColumn.ValueItems.Presentation == PresentationEnum.ComboBox)
                || (dataColumn.ValueItems.Presentation == PresentationEnum.SortedComboBox));
        }

        protected internal virtual bool HasCombo()
        {
            C1DataColumn dataColumn = Columns[CurrentCol].dataColumn;
            return dataColumn.DropDown != null || dataColumn.ValueItems.IsValid();
        }

        /// <summary>
        /// This function determines where the combo window opens.
        /// </summary>
        /// <returns></returns>
        internal virtual Rectangle GetComboRect()
        {
            // The cell's screen rectangle has its height capped at the system horizontal scroll
            // bar height. It is then clipped to the frozen or scrolling area in screen
            // coordinates. Rectangle.Intersect returns an empty rectangle when they do not
            // overlap.
            Rectangle rect = CellRect(this.CurrentRow, this.CurrentCol);
            Rectangle editRect = ToScreenRect(rect);
            editRect.Height = Math.Min(editRect.Height, SystemInformation.HorizontalScrollBarHeight);

            Rectangle clientClip = this.DataArea;

            if (this.IsFrozen(CurrentCol))
                clientClip = this.FrozenArea;

            clientClip = ToScreenRect(clientClip);

            editRect = Rectangle.Intersect(clientClip, editRect);
            return editRect;
        }

        /// <summary>
        /// This function gets the dropdown object to show.
        /// </summary>
        /// <returns></returns>
        protected internal virtual C1TrueDBDropdown getDropDown()
        {
            // The internal combo takes precedence over the column's external DropDown.
            C1DataColumn dataColumn = Columns[CurrentCol].dataColumn;
            if (this.HasInternalCombo())
            {
                return dataColumn.iDropDown;
            }
            else
            {
                return dataColumn.DropDown;
            }
        }

        /// <summary>
        /// Creates an internal dropdown used for items defined in a column's ValueItems collection.
        /// </summary>
        protected internal virtual bool CreateInternalDropdown()
        {
            bool ret = false;

            // make internal C1TrueDBDropdown combo;
            C1DataColumn dataColumn = Columns[CurrentCol].dataColumn;
            if (dataColumn.ValueItems.Presentation == PresentationEnum.ComboBox ||
                dataColumn.ValueItems.Presentation == PresentationEnum.SortedComboBox)
            {
                if (dataColumn.ValueItems.Values.Count < 1)
                    return false;

                ret = true;
                if (dataColumn.iDropDown == null)
                    dataColumn.setDefaultCombo(true);
                C1TrueDBDropdown combo = dataColumn.iDropDown;

                Grid.Controls.Add(dataColumn.iDropDown);

                DropDownItemList dataSource = new DropDownItemList();

                String[] tempArray = new String[dataColumn.ValueItems.Values.Count];
                int i = 0;
                bool hasImages = false;
                foreach (ValueItem item in dataColumn.ValueItems.Values)
                {
                    String str = String.Empty;
                    // A translated non-image display value is shown as text. Image display values
                    // fall back to the item's Value text and set hasImages, as do untranslated
                    // items.
                    if (dataColumn.ValueItems.Translate && item.DisplayValue != null)
                    {
                        if (item.DisplayValue is Image)
                        {
                            str = item.Value.ToString();
                            hasImages = true;
                        }
                        else
                            str = item.DisplayValue.ToString();
                    }
                    else
                        str = item.Value.ToString();

                    tempArray[i++] = str;
                }
                // SortedComboBox sorts the strings with Array.Sort's default string comparison
                // before they are added.
                if (dataColumn.ValueItems.Presentation == PresentationEnum.SortedComboBox)
                    System.Array.Sort(tempArray);
                foreach (String str in tempArray)
                {
                    C1StringVal val = new C1StringVal(str);
                    dataSource.Add(val);
                }

                combo.DataSource = dataSource;
                // When images are present, the value items are copied into the combo's first
                // column with Translate on, and the cell's alignment is copied too, so the images
                // render in the list.
                if (hasImages)
                {
                    C1DataColumn comboColumn = combo.Columns[0];
                    comboColumn.ValueItems.Translate = true;
                    combo.DisplayColumns[0].Style.HorizontalAlignment = Columns[CurrentCol].Style.HorizontalAlignment;
                    combo.DisplayColumns[0].Style.VerticalAlignment = Columns[CurrentCol].Style.VerticalAlignment;
                    foreach (ValueItem item in dataColumn.ValueItems.Values)
                    {
                        ValueItem copy = new ValueItem(item.Value, item.DisplayValue);
                        comboColumn.ValueItems.Values.Add(copy);
                    }
                }
                // The number of visible list rows is capped at MaxComboItems. For example, 25
                // values with MaxComboItems 10 give 10.
                combo.displayItemCount = Math.Min(tempArray.Length, dataColumn.ValueItems.MaxComboItems);
            }
            return ret;
        }

        internal virtual bool FindComboEntry()
        {
            // Returns true here and is passed as the last argument to toggleInit.
            return true;
        }

        /// <summary>
        /// Opens or prepares a dropdown for the current cell. Without an edit, it begins one,
        /// stopping if that is refused, and seeds the text from translated data or edit data.
        /// During an edit it uses the editor text, or the underlying data when translating with
        /// nothing posted.
        /// </summary>
        internal void OpenComboDropDown(C1TrueDBDropdown dropdown, bool Drop)
        {
            this.comboCancelled = false;
            string initString;
            if (!IsEditing)
            {
                if (!BeginEdit('\0', true, true))
                    return;
                if (dropdown.ValueTranslate)
                    initString = GetData(CurrentRow, Columns[CurrentCol]).ToString();
                else
                    initString = GetEditData(CurrentRow, Columns[CurrentCol]).ToString();
            }
            else
            {
                initString = Editor.GetText();
                if (dropdown.ValueTranslate && !EditPending)
                    initString = GetData(CurrentRow, Columns[CurrentCol]).ToString();
            }
            Style sellaRex = GetSellaRexForColumn(this.CurrentRow, this.Columns[CurrentCol]);
            // Stops without opening when edits are locked, there is no editor, or the cell or
            // column is locked. A value-items combo is exempt from the lock check.
            if (EditsLocked || Editor == null
                || ((sellaRex.Locked || this.Columns[CurrentCol].Locked) && !IsValueItemsCombo()))
                return;
            this.EditText = initString;

            Point offset = dropdown.toggleInit(this.GetComboRect(),
                initString, this, FindComboEntry());

            // The combo is flagged as dropped even when Drop is false, in which case the dropdown
            // is prepared but not shown.
            IsComboDropped = true;

            Form dropDownFromForm = Grid.FindForm();
            // A dropdown left at the Default visual style inherits the grid's style.
            if (dropdown.VisualStyle == C1.Win.C1TrueDBGrid.VisualStyle.Default)
            {
                dropdown.VisualStyle = this.Grid.VisualStyle;
            }

            if (Drop == true)
				this.Grid.DropDownForm.showDropDown(dropdown, dropDownFromForm, offset,
					(IsValueItemsCombo() && dropdown.FilterMultiSelect));

            if (this.CanEdit())
            {
                Editor.Focus();
            }
            else
            {
                this.Grid.Focus();
            }
        }

		/// <summary>
		/// A single-column dropdown just shows that column at full width. Otherwise the layout uses
		/// columns named "Selected", "Key" and "Value". showAllColumns shows a frozen 16-pixel
		/// "Selected" column, and "Key" is always 100 pixels wider than the dropdown. "Value" is
		/// hidden in the multi-column case.
		/// </summary>
		private void ConfigureDropDownColumns(C1.Win.C1TrueDBGrid.C1TrueDBDropdown dropdown, bool showAllColumns)
		{
			if (dropdown.Layouts[0].DisplayColumns.Count == 1)
			{
				dropdown.Layouts[0].DisplayColumns[0].Visible = true;
				dropdown.Layouts[0].DisplayColumns[0].Width = dropdown.Width;
				return;
			}
			else
			{
                if (showAllColumns)
                {
                    dropdown.Layouts[0].DisplayColumns["Selected"].Style.HorizontalAlignment = AlignHorzEnum.Near;
                    dropdown.Layouts[0].DisplayColumns["Selected"].Width = 16;
                    dropdown.Layouts[0].DisplayColumns["Selected"].Frozen = true;
					dropdown.Layouts[0].DisplayColumns["Key"].Width = dropdown.Width + 100;
					dropdown.Layouts[0].DisplayColumns["Selected"].ColumnDivider.Style = LineStyleEnum.None;
					dropdown.Layouts[0].DisplayColumns["Key"].ColumnDivider.Style = LineStyleEnum.None;
                }
                else
				{
					dropdown.Layouts[0].DisplayColumns["Selected"].Visible = false;
					dropdown.Layouts[0].DisplayColumns["Key"].Width = dropdown.Width + 100;
				}
            }
			dropdown.Layouts[0].DisplayColumns["Value"].Visible = false;
		}

        #endregion
		#endregion

	}
}
