/*
 * Handles keyboard and mouse row navigation and selection for a list view, branching on the owning
 * list's SelectionMode. OnListKeyDown and OnListClick route input to the key handlers or straight
 * to HandleMultiSelectOne, HandleMultiExtended, HandleMultiSimple or HandleMultiCheckBox. Those
 * change selection through the owner's SelectedIndex or through m_rowSelectionHandler. The
 * handlers share m_currentRow (the focus row, -1 for none) and _shiftStart, the anchor of a Shift
 * range that lasts across calls. m_owner is cast to C1List throughout, so every path except
 * HandleKeyDown(KeyEventArgs) requires the owner to be that type.
 */
namespace C1.Win.C1List
{
	using System;
	using System.ComponentModel;
	using System.Drawing;

	using System.Windows.Forms;

	using C1.Win.C1List.ListBase;

	internal class ListBoxView : ListBaseView
	{		
		/// <summary>
		/// Anchor row of a Shift-extended range, or -1 when no range is in progress.
		/// HandleMultiExtended sets it on the first Shift move, and any plain, Ctrl or check-box
		/// action resets it.
		/// </summary>
		int _shiftStart = -1;

		internal ListBoxView()
		{
		}

		internal ListBoxView(Frame f) : base(f)
		{
		}

		internal ListBoxView(View other) : base(other)
		{
		}
		
		//------------------------------------------------------------------
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Visible) ]
		internal override System.Drawing.Rectangle ClientRect
		{
			set
			{
				base.ClientRect = value;
			}
			get
			{
				return base.ClientRect;
			}
		}

		//------------------------------------------------------------------
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        [C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
		internal override C1.Win.C1List.C1DisplayColumnCollection internalCols
		{
			set
			{
				m_columns = value;
			}
			get
			{
                return m_columns;
			}
		}

		/// <summary>
		/// Only CheckBox mode acts on Space, toggling the focus row; with no focus row nothing
		/// happens.
		/// </summary>
		internal void HandleKeySpace()
		{			
			if (m_currentRow < 0)
				return;
			C1.Win.C1List.C1List c1List = (C1List)m_owner;
			if(c1List.SelectionMode == C1.Win.C1List.SelectionModeEnum.CheckBox)
				ToggleSelect(m_currentRow);
		}

		/// <summary>
		/// While an anchor exists, focus row 0 still goes on to the MultiExtended branch, which
		/// then refuses to move past 0; without an anchor, row 0 or no row ends the method here.
		/// </summary>
		internal void HandleKeyUp()
		{
			if(_shiftStart != -1)
			{
				if (m_currentRow < 0)
					return;
			}
			else if (m_currentRow <= 0)
				return;
			
			int oldRow, newRow, topRow, bottomRow;			
			C1.Win.C1List.C1List c1List = (C1List)m_owner;
			oldRow = newRow = bottomRow = topRow = m_currentRow;
			Keys mods = Control.ModifierKeys;
			switch (c1List.SelectionMode)
			{
				case C1.Win.C1List.SelectionModeEnum.MultiSimple:
					break;
				case C1.Win.C1List.SelectionModeEnum.One:
					HandleMultiSelectOne(m_currentRow - 1);
					break;				
				case C1.Win.C1List.SelectionModeEnum.MultiExtended:
					if((mods & Keys.Shift) != 0)
					{
						// The edge that moves is the selected end away from the anchor. With
						// anchor 5 and selection 3..5 the top edge 3 moves to 2; with anchor 5 and
						// selection 5..8 the edge 8 moves to 7 and the range shrinks. The else
						// pairs with the inner if, so both tests run only when an anchor exists.
						bottomRow = FindBottomSel();
						topRow = FindTopSel();
						if(_shiftStart != -1)
						if(_shiftStart > topRow)
							oldRow = topRow;
						else if(_shiftStart < bottomRow)
							oldRow = bottomRow;
						if (oldRow > 0)
							HandleMultiExtended(oldRow - 1);
					}
					else
					{
						_shiftStart = -1;
						HandleMultiSelectOne(oldRow - 1);
					}
					break;
				case C1.Win.C1List.SelectionModeEnum.CheckBox:
					// CheckBox mode moves only the focus row and leaves selection alone; both rows
					// are repainted so the focus mark moves.
					newRow = Math.Max(m_currentRow - 1, 0);
					if (newRow != m_currentRow)
					{
						m_currentRow = newRow;
						_makeRowVisible(newRow);
						RefreshRow(oldRow);
						RefreshRow(newRow);
					}
					break;
			}
		}
		
		/// <summary>
		/// Moves focus or selection one row down. If nothing is selected the focus row is reset to
		/// -1, so the first Down targets row 0.
		/// </summary>
		internal void HandleKeyDown()
		{			
			C1.Win.C1List.C1List c1List = this.m_owner as C1.Win.C1List.C1List;				
			int maxRows = c1List.getMaxRows();

			// See if the last selected index was -1
			int selectionIndex = c1List.SelectedIndex;
			if (selectionIndex < 0)
				m_currentRow = -1;

			if (_shiftStart != -1)
			{
				if (m_currentRow > (maxRows - 1))
					return;
			}
			else if (m_currentRow >= (maxRows - 1))
				return;
			
			if (m_currentRow < 0)
				m_currentRow = -1;
			
			int oldRow, newRow, topRow, bottomRow;			
			oldRow = newRow = bottomRow = topRow = m_currentRow;
			Keys mods = Control.ModifierKeys;
			switch (c1List.SelectionMode)
			{
				case C1.Win.C1List.SelectionModeEnum.MultiSimple:
					break;
				case C1.Win.C1List.SelectionModeEnum.One:
					HandleMultiSelectOne(m_currentRow + 1);
					break;
				case C1.Win.C1List.SelectionModeEnum.MultiExtended:
					if((mods & Keys.Shift) != 0)
					{
						bottomRow = FindBottomSel();
						topRow = FindTopSel();
						if(_shiftStart != -1)
							if(_shiftStart > topRow)
								oldRow = topRow;
							else if(_shiftStart < bottomRow)
								oldRow = bottomRow;						
						// oldRow is advanced before the call, and m_currentRow takes the moved
						// edge so the next key press starts from it.
						if (oldRow < maxRows - 1)
							HandleMultiExtended(++oldRow);
						m_currentRow = oldRow;
					}
					else
					{
						_shiftStart = -1;
						HandleMultiSelectOne(oldRow + 1);
					}
					break;
				case C1.Win.C1List.SelectionModeEnum.CheckBox:
					newRow = Math.Min(m_currentRow + 1, maxRows - 1);
					if (newRow != m_currentRow)
					{
						m_currentRow = newRow;
						_makeRowVisible(newRow);
						RefreshRow(oldRow);
						RefreshRow(newRow);
					}
					break;
			}
		}

		/// <summary>
		/// Targets the last fully visible row. If focus is already there, the view scrolls so that
		/// row becomes the top and the target is computed again; if focus is still on the bottom
		/// row (end of the list), nothing happens.
		/// </summary>
		internal void HandleKeyPageDown()
		{			 
			C1.Win.C1List.C1List c1List = (this.m_owner as C1.Win.C1List.C1List);
			int maxRows = c1List.getMaxRows();
			int oldRow, bottomRow, topRow;
			oldRow = m_currentRow;
			
			// See if the last selected index was -1
			int selectionIndex = c1List.SelectedIndex;
			if (selectionIndex < 0)
				m_currentRow = -1;

			if (m_currentRow >= (maxRows - 1))
				return;
			if (m_currentRow < 0)
				m_currentRow = -1;

			if(c1List.m_selectionMode == SelectionModeEnum.MultiExtended)
			{
				// With an anchor in MultiExtended mode, the moving edge of the selection is
				// scrolled to the top first, so the page step counts from that edge rather than
				// from the focus row.
				if(_shiftStart != -1)
				{
					bottomRow = FindBottomSel();
					topRow = FindTopSel();
					if(_shiftStart > topRow)
						this.SetTopRow(topRow);
					else if(_shiftStart < bottomRow)
						this.SetTopRow(bottomRow);
				}
			}
			// When partialRow reports the bottom row as clipped, the row above it is used, so the
			// target is fully visible.
			bottomRow = getBottomRow();
			if (partialRow(bottomRow))
				bottomRow -= 1;
			
			if (m_currentRow == bottomRow)
			{
				SetTopRow(bottomRow);
				bottomRow = getBottomRow();
				if (partialRow(bottomRow))
					bottomRow -= 1;
				
				if (m_currentRow == bottomRow)
					return;
			}
			
			Keys mods = Control.ModifierKeys;
			switch (c1List.SelectionMode)
			{
				case C1.Win.C1List.SelectionModeEnum.MultiSimple:
					HandleMultiSimple(bottomRow);
					break;
				case C1.Win.C1List.SelectionModeEnum.One:
					HandleMultiSelectOne(bottomRow);
					break;
				case C1.Win.C1List.SelectionModeEnum.MultiExtended:
					if((mods & Keys.Shift) != 0)
						HandleMultiExtended(bottomRow);
					else
					{
						_shiftStart = -1;
						HandleMultiSelectOne(bottomRow);
					}
					break;
				case C1.Win.C1List.SelectionModeEnum.CheckBox:
					if (bottomRow != oldRow)
					{
						m_currentRow = bottomRow;
						_makeRowVisible(bottomRow);
						RefreshRow(oldRow);
						RefreshRow(bottomRow);
					}
					break;
			}
		}

		/// <summary>
		/// Scrolls so that row sits at the bottom, then brings the new top row fully into view if
		/// partialRow reports it as clipped.
		/// </summary>
		private void SetBottomRow(int row)
		{			
			adjustBottomRow(row);			
			int topRow = getTopRow();
			if (partialRow(topRow))
				_makeRowVisible(topRow);
		}

		/// <summary>
		/// Mirrors HandleKeyPageDown with the top visible row as target. If focus is already on the
		/// top row and it is not row 0, the view scrolls that row to the bottom, and the new top
		/// becomes the target; if the top does not change, nothing happens.
		/// </summary>
		internal void HandleKeyPageUp()
		{			 
			if (m_currentRow < 0)	
				return;

			C1.Win.C1List.C1List c1List = (C1.Win.C1List.C1List)m_owner;
			int oldRow = m_currentRow;
			int bottomRow, topRow;

			if(c1List.m_selectionMode == SelectionModeEnum.MultiExtended)
			{
				if(_shiftStart != -1)
				{
					bottomRow = FindBottomSel();
					topRow = FindTopSel();
					if(_shiftStart > topRow)
						this.SetBottomRow(topRow);
					else if(_shiftStart < bottomRow)
						this.SetBottomRow(bottomRow);
				}
			}

			topRow = getTopRow();
			int newRow = m_currentRow;
			//if newRow = topRow then scroll the list so that this row is at the bottom
			if(newRow == topRow && topRow > 0)
			{				
				SetBottomRow(topRow);
				topRow = getTopRow();
				if(newRow == topRow)
					return;
			}
			
			newRow = topRow;
			Keys mods = Control.ModifierKeys;
			switch (c1List.SelectionMode)
			{
				case C1.Win.C1List.SelectionModeEnum.MultiSimple:
					HandleMultiSimple(newRow);
					break;
				case C1.Win.C1List.SelectionModeEnum.One:
					HandleMultiSelectOne(newRow);
					break;
				case C1.Win.C1List.SelectionModeEnum.MultiExtended:
					if((mods & Keys.Shift) != 0)
						HandleMultiExtended(newRow);
					else
					{
						_shiftStart = -1;
						HandleMultiSelectOne(newRow);
					}
					break;
				case C1.Win.C1List.SelectionModeEnum.CheckBox:
					if (newRow != oldRow)
					{
						m_currentRow = newRow;
						_makeRowVisible(newRow);
						RefreshRow(oldRow);
						RefreshRow(newRow);
					}
					break;
			}
		}

		/// <summary>
		/// Clears and reselects only when the row is not already both the SelectedIndex and in
		/// m_selRows, so repeated moves onto the same row do not redo the selection.
		/// </summary>
		internal void HandleMultiSelectOne(int newRow)
		{
			C1.Win.C1List.C1List c1List = this.m_owner as C1.Win.C1List.C1List;			
			if(c1List.SelectedIndex != newRow || !m_owner.m_selRows.Contains(newRow))
			{
				m_rowSelectionHandler.deSelectRows();
				c1List.SelectedIndex = newRow;
			}
		}

		/// <summary>
		/// Ctrl toggles the row as in check-box mode, and Shift replaces the selection with the
		/// anchor-to-row span if FireSelChangeEvent allows it. With neither key, the row becomes
		/// the single SelectedIndex.
		/// </summary>
		internal void HandleMultiExtended(int newRow)
		{
			C1.Win.C1List.C1List c1List = this.m_owner as C1.Win.C1List.C1List;
			Keys mods = Control.ModifierKeys;
			if((mods & Keys.Control) != 0)
			{
				_shiftStart = -1;
				HandleMultiCheckBox(newRow);
			}
			else if((mods & Keys.Shift) != 0)
			{				
				if(_shiftStart == -1)
				{
					// The anchor is the currently selected row; with nothing selected, the clicked
					// or moved-to row starts the range.
					_shiftStart = c1List.SelectedIndex;
					if(_shiftStart == -1)
						_shiftStart = newRow;
				}
				// SelectRange only adds rows and never removes them, so rows already selected
				// are cleared first and only the anchor-to-newRow span stays selected.
				if (!c1List.FireSelChangeEvent(newRow))
					return;
				m_rowSelectionHandler.deSelectRows();
				SelectRange(_shiftStart, newRow);
			}
			else
			{
				_shiftStart = -1;
				c1List.SelectedIndex = newRow;
			}
		}

		internal void HandleMultiSimple(int newRow)
		{
			HandleMultiCheckBox(newRow);
		}

		/// <summary>
		/// A negative row stands for the header check box. When it is shown, a fully checked list
		/// is cleared and any other state selects all rows. A real row is unselected if selected,
		/// provided FireSelChangeEvent allows it, and otherwise goes through SelectedIndex.
		/// </summary>
		internal void HandleMultiCheckBox(int newRow)
		{	
			C1.Win.C1List.C1List c1List = this.m_owner as C1.Win.C1List.C1List;			
			Keys mods = Control.ModifierKeys;

			if(newRow < 0)
			{
				if(!c1List.ShowHeaderCheckBox)
					return;

				ButtonState all =GetAllSelectedState();
				switch(all)
				{
					case ButtonState.Checked:
						this.UnSelectAll();
						break;
					default:
						this.SelectAll();
						break;
				}
				invalidateRecordSelectors(-1);
				return;
			}

			_shiftStart = -1;
			if (c1List.IsSelected(newRow))
			{
				if (c1List.FireSelChangeEvent(newRow))
				{
					c1List.UnSelectBookmark(newRow);
					// If the removed row was the SelectedIndex, the last remaining entry of
					// SelectedIndices takes its place. When none remain, SelectedIndex is set to
					// -1 and m_currentRow is restored afterwards so focus stays on the row.
					if (c1List.SelectedIndex == newRow)
					{
						if(c1List.SelectedIndices.Count > 0)
							c1List.SelectedIndex = c1List.SelectedIndices[c1List.SelectedIndices.Count - 1];
						else
						{
							int currentRow = m_currentRow;
							c1List.SelectedIndex = -1;
							m_currentRow = currentRow;
						}
					}
				}
			}
			else
			{				
				c1List.SelectedIndex = newRow;
			}
			if(c1List.ShowHeaderCheckBox)
				invalidateRecordSelectors(-1);
		}

		/// <summary>
		/// Returns the largest entry of SelectedIndices, or -1 when nothing is selected.
		/// </summary>
		internal int FindBottomSel()
		{
			// if not found return -1
			C1.Win.C1List.C1List c1List = this.m_owner as C1.Win.C1List.C1List;
			c1List.getMaxRows();
			int bottomRow = -1;
			foreach(int row in c1List.SelectedIndices)
				if(row >= bottomRow)
					bottomRow = row;

			return bottomRow;
		}

		/// <summary>
		/// Starts from getMaxRows() as a sentinel and keeps the smallest selected index. For 10
		/// rows and selection {4, 7} the result is 4; an empty selection leaves the sentinel, which
		/// becomes -1.
		/// </summary>
		internal int FindTopSel()
		{
			// if not found return -1
			C1.Win.C1List.C1List c1List = this.m_owner as C1.Win.C1List.C1List;
			int topRow = c1List.getMaxRows();

			foreach(int row in c1List.SelectedIndices)
			{
				if (row <= topRow)
					topRow = row;
			}

			if(topRow == c1List.getMaxRows())
				topRow = -1;
			return topRow;
		}

		internal void OnListKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			if (!this.m_allowRowSelect)
				return;

			if (!this.m_allowFocus)
				return;

			// Modifiers are masked off so Shift+Down still matches Down; the handlers read
			// Control.ModifierKeys themselves to tell the cases apart.
			Keys key = e.KeyData;
			key &= ~(Keys.Shift | Keys.Control | Keys.Alt);

			switch (key)
			{
				case Keys.Up:
					this.HandleKeyUp();
					break;
				case Keys.Down:
					this.HandleKeyDown();
					break;
				case Keys.Next:
					this.HandleKeyPageDown();
					break;
				case Keys.Prior:
					this.HandleKeyPageUp();
					break;
				case Keys.Space:
					this.HandleKeySpace();
					break;
			}
		}

		internal void OnListClick(Point p, int row, int col)
		{
			if (!this.m_allowRowSelect)
				return;

			// Clicks past the last row or column are ignored. Negative rows are not filtered here,
			// so a header click reaches HandleMultiCheckBox as row -1.
			if (row > MaxRows - 1 || col > MaxCols - 1)
				return;

			// In designer mode a click selects a column instead of rows.
			if (this.m_owner.m_bDesigner)
			{
				if (row < 0 || col < 0)
					return;

				this.selectCol(col);
				return;
			}
			C1.Win.C1List.C1List c1List = (C1List)m_owner;
			// Column selection is cleared before row selection changes.
			m_colSelectionHandler.UnSelectAll();

			switch(c1List.SelectionMode)
			{
				case C1.Win.C1List.SelectionModeEnum.MultiSimple:
					this.HandleMultiSimple(row);
					break;
				case C1.Win.C1List.SelectionModeEnum.One:
					this.HandleMultiSelectOne(row);
					break;
				case C1.Win.C1List.SelectionModeEnum.MultiExtended:
					this.HandleMultiExtended(row);
					break;
				case C1.Win.C1List.SelectionModeEnum.CheckBox:
					this.HandleMultiCheckBox(row);
					break;
			}
		}

		/// <summary>
		/// The header check box is repainted because toggling one row can change the all-selected
		/// state.
		/// </summary>
		private void ToggleSelect(int row)
		{
			if(this.IsSelected(row))
				m_rowSelectionHandler.deSelectRow(row);
			else
				m_rowSelectionHandler.selectRow(row);
			if(this.m_owner.ShowHeaderCheckBox)
				invalidateRecordSelectors(-1);
		}

		private void SelectAll()
		{
			int total = this.m_rows.Count;
			if (total > 0)
				SelectRange(0, total - 1);
		}

		private void UnSelectAll()
		{
			m_rowSelectionHandler.deSelectRows();				
		}

		/// <summary>
		/// Selects an inclusive span in either order, and only adds rows: SelectRange(7, 3) selects
		/// rows 3 through 7.
		/// </summary>
		private void SelectRange(int oldRow, int newRow)
		{
			if (newRow < oldRow)
			{
				int tmp = oldRow;
				oldRow = newRow;
				newRow = tmp;
			}
			for (int i = oldRow; i <= newRow; i++)
			{
				m_rowSelectionHandler.selectRow(i);
			}
		}

		/// <summary>
		/// Returns true when the point falls inside a visible scroll bar's bounds, which are built
		/// from its Location and size in the same coordinates as pt.
		/// </summary>
		internal bool OverScrollBars(Point pt)
		{
			if (this.VScrollBar.Visible)
			{
				Rectangle r = new Rectangle(this.VScrollBar.Location, new Size(this.VScrollBar.Width, this.VScrollBar.Height));
				if (r.Contains(pt))
					return true;
			}
			if (this.HScrollBar.Visible)
			{
				Rectangle r = new Rectangle(this.HScrollBar.Location, new Size(this.HScrollBar.Width, this.HScrollBar.Height));
				if (r.Contains(pt))
					return true;
			}
			return false;
		}
		internal void HandleMouseMove(System.Drawing.Point p)
		{						
			// Hover tracking runs only when no resize is in progress (auto-scroll still allows it)
			// and the pointer is inside the client area.
			if ((this._resizeType != C1.Win.C1List.ResizeType.NOT && _resizeType != ResizeType.DropDownScroll) || !this.GetClientRect().Contains(p))
				return;

			int row = -1;
			// Over a row, that row alone becomes selected and auto-scroll stops. Elsewhere, with
			// the left button held, auto-scroll starts.
			bool selected = rowAt(p, out row);
			if (row >= 0 && selected == true)
			{
				this.m_rowSelectionHandler.deSelectRows();
				this.m_rowSelectionHandler.selectRow(row);
				this.RefreshRow(m_currentRow);
				StopAutoScroll();
			}
			else if((Control.MouseButtons & MouseButtons.Left) != 0)
				StartAutoScroll(ResizeType.DropDownScroll);
		}

		/// <summary>
		/// A separate navigation path that uses the owner only as C1ListBase. Up and Down replace
		/// the selection with the neighbouring row when FireSelChangeEvent allows it, and fire the
		/// row-change event first. Page keys move through keyPgUp or keyPgDown and then sync
		/// SelectedIndex to the new focus row. Left and Right do nothing.
		/// </summary>
		internal void HandleKeyDown(KeyEventArgs e)
		{
			// we only handle nav keys here...
			Keys k = e.KeyData;
			k &= ~(Keys.Shift | Keys.Control | Keys.Alt);

			int newRow = this.m_currentRow;
			if (newRow < 0)
				newRow = -1;

			C1ListBase listbase = (C1.Win.C1List.ListBase.C1ListBase)this.m_owner;
			int maxrows = this.MaxRows;
			int selRow = -1;
			bool change = true;
			switch(k)
			{
				case Keys.Up:
					if (newRow >= 1)
					{
						selRow = newRow - 1;
						change = listbase.FireSelChangeEvent();
						if (change)
						{
							listbase.FireRowChangeEvent();
							m_rowSelectionHandler.deSelectRows();
							m_rowSelectionHandler.selectRow(selRow);
						}
					}
					break;
				case Keys.Down:
					if (newRow < maxrows-1)
					{
						selRow = newRow + 1;
						change = listbase.FireSelChangeEvent();
						if (change)
						{
							listbase.FireRowChangeEvent();
							m_rowSelectionHandler.deSelectRows();
							m_rowSelectionHandler.selectRow(selRow);
						}
					}
					break;
				case Keys.Prior:		// page up
					this.keyPgUp(false);
					listbase.SelectedIndex = this.m_currentRow;
					break;
				case Keys.Next:			// page down
					this.keyPgDown(false);
					listbase.SelectedIndex = this.m_currentRow;
					break;
				case Keys.Left:
					break;
				case Keys.Right:
					break;
			}
		}
	}
}
