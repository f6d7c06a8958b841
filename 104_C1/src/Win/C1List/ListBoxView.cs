/*
 * Turns keyboard and mouse input on the list into row selection changes, branching on the owner's
 * SelectionMode (One, MultiSimple, MultiExtended, CheckBox). OnListKeyDown sends arrow, page and
 * space keys to the HandleKey* methods, and OnListClick sends clicks to the per-mode Handle*
 * methods. Both paths read Control.ModifierKeys at the moment of handling. The field se holds the
 * Shift anchor row and is shared between the key handlers and HandleMultiExtended. In CheckBox
 * mode the arrow and page keys only move m_currentRow and repaint; Space toggles the current row's
 * selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1List.Localization;
using System.Windows.Forms;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Win.C1List.ListBase;
namespace C1.Win.C1List
{
	/// <summary>
	/// View of the list box that handles keyboard and mouse selection.
	/// </summary>
	internal class ListBoxView : ListBaseView
	{
		/// <summary>
		/// Anchor row of a Shift extended selection, or -1 when none; set by HandleMultiExtended
		/// and cleared by Ctrl clicks and non-Shift moves.
		/// </summary>
		private int se = -1;
		#region ** constructor

		internal ListBoxView()
		{
		}

		internal ListBoxView(Frame f) : base(f)
		{
		}

		internal ListBoxView(View other) : base(other)
		{
		}
		#endregion
		#region ** object model

		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		internal override Rectangle ClientRect
		{
			get { return base.ClientRect; }
			set { base.ClientRect = value;	}
		}

		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
		internal override C1DisplayColumnCollection internalCols
		{
			get { return this.m_columns; }
			set { this.m_columns = value; }
		}
		#endregion
       
		internal void HandleKeySpace()
		{
			if (m_currentRow < 0)
			{
				return;
			}
			// Space toggles the current row only in CheckBox mode; the other modes ignore it.
			if ((m_owner as C1List).SelectionMode == SelectionModeEnum.CheckBox)
			{
				HandleRowTracking(m_currentRow);
			}

		}
		internal void HandleKeyUp()
		{
			// Without an anchor, row 0 has nothing above it. With an anchor, row 0 still goes on,
			// so the Shift branch can move the other end of the range.
			if (se != -1)
			{
				if (m_currentRow < 0)
				{
					return;
				}
			}
			else if (m_currentRow <= 0)
			{
				return;
			}
			C1List mOwnerAsC1 = m_owner as C1List;
			int mOwnerAsC1RowIndex = m_currentRow;
			int newRow = mOwnerAsC1RowIndex;
			int end = mOwnerAsC1RowIndex;
			int start = mOwnerAsC1RowIndex;
			Keys keys = Control.ModifierKeys;
			switch (mOwnerAsC1.SelectionMode)
			{
				case SelectionModeEnum.One:
					HandleMultiSelectOne(m_currentRow - 1);
					break;
				case SelectionModeEnum.MultiExtended:
					// The moving end is the edge of the selected span away from the anchor. With
					// rows 3..6 selected and anchor 6, newRow becomes 3 and the range grows to
					// 2..6. With anchor 3, newRow becomes 6 and the range shrinks to 3..5.
					if ((keys & Keys.Shift) != Keys.None)
					{
						end = FindBottomSel();
						start = FindTopSel();
						if (se != -1)
						{
							if (se > start)
							{
								newRow = start;
							}
							else if (se < end)
							{
								newRow = end;
							}
						}
						if (newRow > 0)
							HandleMultiExtended(newRow - 1);
					}
					else
					{
						se = -1;
						HandleMultiSelectOne(newRow - 1);
					}
					break;
				case SelectionModeEnum.MultiSimple:
					break;
				case SelectionModeEnum.CheckBox:
					// CheckBox mode moves only the focus row, clamped at 0, and repaints the old
					// and new rows; the selection is left unchanged.
					newRow = Math.Max(mOwnerAsC1RowIndex - 1, 0);
					if (newRow != mOwnerAsC1RowIndex)
					{
						m_currentRow = newRow;
						this._makeRowVisible(newRow);
						this.RefreshRow(mOwnerAsC1RowIndex);
						this.RefreshRow(newRow);
					}
					break;
			}
		}

		internal void HandleKeyDown()
		{
			C1List mOwnerAsC1 = m_owner as C1List;
			int mOwnerAsC1EndRow = mOwnerAsC1.getMaxRows();
			if (mOwnerAsC1.SelectedIndex < 0)
				m_currentRow = -1;//to ensure correct behavior when selected -1 by programatically. Bug: 10090
			// With an anchor, the last row may still go on so the Shift branch can move the far
			// end of the range; without one, the last row stops the move.
			if (se != -1)
			{
				if (m_currentRow > mOwnerAsC1EndRow - 1)
				{
					return;
				}
			}
			else if (m_currentRow >= mOwnerAsC1EndRow - 1)
			{
				return;
			}
			if (m_currentRow < 0)
			{
				//When we have a scrolled list, currentRow may point to a cell above 
				//the current operating area. Hence, change here for Bug 9449
				m_currentRow = -1;
			}
			int mOwnerAsC1RowIndex = m_currentRow;
			int newRow = mOwnerAsC1RowIndex;
			int end = mOwnerAsC1RowIndex;
			int start = mOwnerAsC1RowIndex;
			Keys keys = Control.ModifierKeys;
			switch (mOwnerAsC1.SelectionMode)
			{
				case SelectionModeEnum.One:
					HandleMultiSelectOne(m_currentRow + 1);
					break;
				case SelectionModeEnum.MultiExtended:
					if ((keys & Keys.Shift) != Keys.None)
					{
						end = FindBottomSel();
						start = FindTopSel();
						if (se != -1)
						{
							if (se > start)
							{
								newRow = start;
							}
							else if (se < end)
							{
								newRow = end;
							}
						}
						// The moving end steps down by one unless it is already the last row, and
						// m_currentRow follows it.
						if (newRow < mOwnerAsC1EndRow - 1)
							HandleMultiExtended(++newRow);
						m_currentRow = newRow;
					}
					else
					{
						se = -1;
						HandleMultiSelectOne(newRow + 1);
					}
					break;
				case SelectionModeEnum.MultiSimple:
					break;
				case SelectionModeEnum.CheckBox:
					// The focus row is clamped at the last row, getMaxRows() - 1.
					newRow = Math.Min(mOwnerAsC1RowIndex + 1, mOwnerAsC1EndRow - 1);
					if (newRow != mOwnerAsC1RowIndex)
					{
						m_currentRow = newRow;
						this._makeRowVisible(newRow);
						this.RefreshRow(mOwnerAsC1RowIndex);
						this.RefreshRow(newRow);
					}
					break;
			}
		}

		internal void HandleKeyPageDown()
		{
			C1List mOwnerAsC1 = m_owner as C1List;
			int mOwnerAsC1EndRow = mOwnerAsC1.getMaxRows();
			int oldRow = m_currentRow;
			if (mOwnerAsC1.SelectedIndex < 0)
				m_currentRow = -1;//to ensure correct behavior when selected -1 by programatically. Bug: 10090
			if (m_currentRow >= mOwnerAsC1EndRow - 1)
			{
				return;
			}
			if (m_currentRow < 0)
			{
				//When we have a scrolled list, currentRow may point to a cell above 
				//the current operating area. Hence, change here for Bug 9449
				m_currentRow = -1;
			}
			// While Shift extending, the view is first scrolled so that the moving end of the span
			// (away from anchor se) becomes the top row.
			if (mOwnerAsC1.m_selectionMode == SelectionModeEnum.MultiExtended &&
				se != -1)
			{
				int modBottom = FindBottomSel();
				int modTop = FindTopSel();
				if (se > modTop)
				{
					SetTopRow(modTop);
				}
				else if (se < modBottom)
				{
					SetTopRow(modBottom);
				}
			}
			// The page-down target is the last fully visible row: a partly shown bottom row is
			// stepped back by one.
			int modRow = getBottomRow();
			if (partialRow(modRow))
			{
				modRow--;
			}
			// When focus already sits on that row, the view scrolls a page by making it the top
			// row. If the recomputed target is still the same row, the list cannot scroll further
			// and nothing changes.
			if (m_currentRow == modRow)
			{
				SetTopRow(modRow);
				modRow = getBottomRow();
				if (partialRow(modRow))
				{
					modRow--;
				}
				if (m_currentRow == modRow)
				{
					return;
				}
			}
			Keys keys = Control.ModifierKeys;
			switch (mOwnerAsC1.SelectionMode)
			{
				case SelectionModeEnum.One:
					HandleMultiSelectOne(modRow);
					break;
				case SelectionModeEnum.MultiSimple:
					HandleMultiSimple(modRow);
					break;
				case SelectionModeEnum.MultiExtended:
					if ((keys & Keys.Shift) != Keys.None)
					{
						HandleMultiExtended(modRow);
					}
					else
					{
						se = -1;
						HandleMultiSelectOne(modRow);
					}
					break;
				case SelectionModeEnum.CheckBox:
					// oldRow was captured before any reset to -1, so the row that had focus is the
					// one repainted.
					if (modRow != oldRow)
					{
						m_currentRow = modRow;
						this._makeRowVisible(modRow);
						this.RefreshRow(oldRow);
						this.RefreshRow(modRow);
					}
					break;
			}
		}

		/// <summary>
		/// Scrolls so modRow is the bottom row; if the resulting top row is only partly visible, it
		/// is scrolled fully into view.
		/// </summary>
		private void adjustForPageUp(int modRow)
		{
			adjustBottomRow(modRow);
			int newRow = getTopRow();
			if (partialRow(newRow))
			{
				_makeRowVisible(newRow);
			}
		}

		internal void HandleKeyPageUp()
		{
			if (m_currentRow < 0)
			{
				return;
			}
			C1List mOwnerAsC1 = m_owner as C1List;
			int oldRow = m_currentRow;
			if (mOwnerAsC1.m_selectionMode == SelectionModeEnum.MultiExtended &&
				se != -1)
			{
				int modBottom = FindBottomSel();
				int modTop = FindTopSel();
				if (se > modTop)
				{
					adjustForPageUp(modTop);
				}
				else if (se < modBottom)
				{
					adjustForPageUp(modBottom);
				}
			}
			int modRow = getTopRow();
			int temp = m_currentRow;
			// When focus is already on the top visible row and that row is not 0, the view scrolls
			// up a page; if the top row does not change, the list is at its start and the key is
			// ignored.
			if (temp == modRow && modRow > 0)
			{
				adjustForPageUp(modRow);
				modRow = getTopRow();
				if (temp == modRow)
				{
					return;
				}
			}
			// The page-up target is always the top visible row after any scrolling.
			modRow = getTopRow();
			Keys keys = Control.ModifierKeys;
			switch (mOwnerAsC1.SelectionMode)
			{
				case SelectionModeEnum.One:
					HandleMultiSelectOne(modRow);
					break;
				case SelectionModeEnum.MultiSimple:
					HandleMultiSimple(modRow);
					break;
				case SelectionModeEnum.MultiExtended:
					if ((keys & Keys.Shift) != Keys.None)
					{
						HandleMultiExtended(modRow);
					}
					else
					{
						se = -1;
						HandleMultiSelectOne(modRow);
					}
					break;
				case SelectionModeEnum.CheckBox:
					if (modRow != oldRow)
					{
						m_currentRow = modRow;
						this._makeRowVisible(modRow);
						this.RefreshRow(oldRow);
						this.RefreshRow(modRow);
					}
					break;
			}
		}

		internal void HandleMultiSelectOne(int newRow)
		{
			C1List c1List = m_owner as C1List;
			// Acts only when the row is not already the SelectedIndex or is missing from
			// m_selRows; all rows are deselected before SelectedIndex is set.
			if (c1List.SelectedIndex != newRow || !m_owner.m_selRows.Contains(newRow))
			{
				this.m_rowSelectionHandler.deSelectRows();
				c1List.SelectedIndex = newRow;
			}
		}

		internal void HandleMultiExtended(int newRow)
		{
			C1List c1List = m_owner as C1List;
			Keys keys = Control.ModifierKeys;
			// Ctrl toggles the row and drops the anchor.
			if ((keys & Keys.Control) != Keys.None)
			{
				se = -1;
				HandleMultiCheckBox(newRow);
			}
			else if ((keys & Keys.Shift) != Keys.None)
			{
				if (se == -1)
				{
					// The anchor comes from the current SelectedIndex, or from newRow when nothing
					// is selected.
					se = c1List.SelectedIndex;
					if (se == -1)
					{
						se = newRow;
					}
				}
				// The event is raised before the range is applied and carries the new end row, so a
				// listener can veto it.
				if (!c1List.FireSelChangeEvent(newRow))
				{
					return;
				}
				// Rows outside the anchor-to-newRow span are cleared first, so the range can shrink.
				this.m_rowSelectionHandler.deSelectRows();
				selectRows(se, newRow);
			}
			else
			{
				se = -1;
				c1List.SelectedIndex = newRow;
			}
		}

		internal void HandleMultiSimple(int newRow)
		{
			this.HandleMultiCheckBox(newRow);
		}

		internal void HandleMultiCheckBox(int newRow)
		{
			C1List c1List = m_owner as C1List;
			Keys keys = Control.ModifierKeys;
			// A negative row is the header check box: nothing is selected → select all; all
			// selected → deselect all; a mixed state selects all.
			if (newRow < 0)
			{
				if (!c1List.ShowHeaderCheckBox)
				{
					return;
				}
				if (!c1List.FireSelChangeEvent())
				{
					return;
				}
				int modAllocateMemory = c1List.SelectedIndices.Count;
				ButtonState modState = GetAllSelectedState();
				
				if (modState == ButtonState.Normal)
				{
					SelectAll();
				}
				else if (modState == ButtonState.Checked)
				{
					DeSelectAll();
				}
				else
				{
					SelectAll();
				}
				c1List.OnSelectionChanged(EventArgs.Empty);
				invalidateRecordSelectors(-1);
				return;
			}
			se = -1;
			// A selected row is deselected with SelChanged firing suppressed, so the change is
			// reported once through FireSelChangeEvent, whose result can veto it.
			if (c1List.IsSelected(newRow))
			{
				c1List.SuppressFireSelChanged();
				// Fire row changed
				if (c1List.FireSelChangeEvent(newRow))
				{
					c1List.UnSelectBookmark(newRow);
					if (c1List.SelectedIndex == newRow)
					{
						// Deselect the current row, need new current row
						if (c1List.SelectedIndices.Count > 0)
						{
							// SelectedIndex moves to the last entry still in SelectedIndices.
							c1List.SelectedIndex = c1List.SelectedIndices[c1List.SelectedIndices.Count - 1];
						}
						else // this is the only row selected
						{
							int oldCurrentRow = m_currentRow;
							c1List.SuppressFireRowChanged();
							// important to set to -1, but without invalidating
							c1List.SelectedIndex = -1;
							c1List.ResumeFireRowChanged();
							// m_currentRow is restored after SelectedIndex becomes -1, so the
							// focus row stays where it was.
							m_currentRow = oldCurrentRow;
						}
					}
					else // current row is not being deselected
					{
						// at least one row is deselected
						c1List.OnSelectionChanged(EventArgs.Empty);
					}
				}
				// if deselection has been rejected, current row remains the same 
				// (no bookmark to maintain as the current row isn't selected) 
				c1List.ResumeFireSelChanged();
			}

			else
			{
				// An unselected row is selected by making it the SelectedIndex.
				c1List.SelectedIndex = newRow;
			}
			if (c1List.ShowHeaderCheckBox)
			{
				invalidateRecordSelectors(-1);
			}
		}

		internal int FindBottomSel()
		{
			C1List mOwnerAsC1 = m_owner as C1List;
			mOwnerAsC1.getMaxRows();
			int nBottomSel = -1;
			// Returns the largest selected index, or -1 when nothing is selected.
			foreach (int id in mOwnerAsC1.SelectedIndices)
			{
				if (id >= nBottomSel)
				{
					nBottomSel = id;
				}
			}
			return nBottomSel;

		}

		internal int FindTopSel()
		{
			C1List mOwnerAsC1 = m_owner as C1List;
			// getMaxRows() serves as a start value above every index; for selected rows {4, 2, 7}
			// the result is 2, and with none selected the start value is left and mapped to -1.
			int nTopSel = mOwnerAsC1.getMaxRows();
			foreach (int id in mOwnerAsC1.SelectedIndices)
			{
				if (id <= nTopSel)
				{
					nTopSel = id;
				}
			}
			if (nTopSel == mOwnerAsC1.getMaxRows())
			{
				nTopSel = -1;
			}
			return nTopSel;
		}

		internal void OnListKeyDown(KeyEventArgs e)
		{
			if (!m_allowRowSelect)
			{
				return;
			}
			if (!m_allowFocus)
			{
				return;
			}
			C1List owner = m_owner as C1List;

			Keys keyData = e.KeyData;
			// Modifier bits are masked off so Shift+Down still matches Down; the handlers read the
			// modifier state themselves from Control.ModifierKeys.
			switch (keyData & ~Keys.Modifiers)
			{
				case Keys.Up:
					HandleKeyUp();
					break;
				case Keys.Down:
					HandleKeyDown();
					break;
				case Keys.Next:
					HandleKeyPageDown();
					break;
				case Keys.Prior:
					HandleKeyPageUp();
					break;
				case Keys.Space:
					HandleKeySpace();
					break;
			}
		}

		internal void OnListClick(Point p, int row, int col)
		{
			if (!m_allowRowSelect)
			{
				return;
			}
			// Clicks beyond the last row or column are ignored, but negative rows pass on, so
			// header check box clicks reach the CheckBox and MultiSimple handlers.
			if (row > this.MaxRows - 1 || col > this.MaxCols - 1)
			{
				return;
			}
			// In designer mode a click on a cell selects its column rather than a row.
			if (m_owner.m_bDesigner)
			{
				if (row < 0 || col < 0)
				{
					return;
				}
				selectCol(col);
				return;
			}
			C1List c1List = m_owner as C1List;
			// Any column selection is cleared before a row selection is applied.
			this.m_colSelectionHandler.UnSelectAll();
			switch (c1List.SelectionMode)
			{
				case SelectionModeEnum.One:
					HandleMultiSelectOne(row);
					return;
				case SelectionModeEnum.MultiSimple:
					HandleMultiSimple(row);
					return;
				case SelectionModeEnum.MultiExtended:
					HandleMultiExtended(row);
					return;
				case SelectionModeEnum.CheckBox:
					HandleMultiCheckBox(row);
					return;
				default:
					return;
			}
		}

		/// <summary>
		/// Toggles one row's selection, repaints the header check box when shown, then fires the
		/// selection event; its return value is not checked.
		/// </summary>
		void HandleRowTracking(int row)
		{
			if (IsSelected(row))
			{
				this.m_rowSelectionHandler.deSelectRow(row);
			}
			else
			{
				this.m_rowSelectionHandler.selectRow(row);
			}
			if (m_owner.ShowHeaderCheckBox)
			{
				invalidateRecordSelectors(-1);
			}
			(m_owner as C1List).FireSelChangeEvent(row);
		}

		private void SelectAll()
		{
			int modRowCount = this.m_rows.Count;
			if (modRowCount > 0)
			{
				this.selectRows(0, modRowCount - 1);
			}
		}

		private void DeSelectAll()
		{
			this.m_rowSelectionHandler.deSelectRows();
		}

		void selectRows(int begin, int end)
		{
			// The range is inclusive and order-insensitive: (5, 2) selects rows 2, 3, 4 and 5.
			if (end < begin)
			{
				int temp = begin;
				begin = end;
				end = temp;
			}
			for (int i = begin; i <= end; i++)
			{
				this.m_rowSelectionHandler.selectRow(i);
			}
		}

		internal bool OverScrollBars(Point pt)
		{
			// Hit-tests the point against the rectangle of each visible scroll bar; hidden bars
			// never match.
			if (VScrollBar.Visible)
			{
				Rectangle rect = new Rectangle(VScrollBar.Location, new Size(VScrollBar.Width, VScrollBar.Height));
				if (rect.Contains(pt))
				{
					return true;
				}
			}
			if (HScrollBar.Visible)
			{
				Rectangle rect = new Rectangle(HScrollBar.Location, new Size(HScrollBar.Width, HScrollBar.Height));
				if (rect.Contains(pt))
				{
					return true;
				}
			}
			return false;
		}

		internal int HandleMouseMove(Point p, bool isRowTracking)
		{
			// Returns -1 during any resize other than dropdown auto-scroll, and for points outside
			// the client rectangle.
			if (_resizeType != ResizeType.None && _resizeType != ResizeType.DropDownScroll)
			{
				return -1;
			}
			if (!GetClientRect().Contains(p))
			{
				return -1;
			}
			int pos = -1;
			bool ok = rowAt(p, out pos);
			if ((pos >= 0) & ok)
			{
				// In a combo's dropdown at run time, row tracking makes the selection follow the
				// mouse; otherwise only the hot row changes.
				if (m_owner.m_isFromComboRunTime)
				{
					if (isRowTracking)
					{
						this.m_rowSelectionHandler.deSelectRows();
						this.m_rowSelectionHandler.selectRow(pos);
						RefreshRow(m_currentRow);
					}
				}
				else
				{
					this.ChangeHotRow(pos);
					
				}
				StopAutoScroll();
			}
			else
			{
				this.ResetHotRow();
				// Moving off the rows with the left button held starts auto-scrolling; moving back
				// over a row stops it.
				if ((Control.MouseButtons & MouseButtons.Left) != MouseButtons.None)
				{
					StartAutoScroll(ResizeType.DropDownScroll);
				}
			}
			return pos;
		}

		internal void HandleKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			Keys keyData = e.KeyData;
			keyData = keyData & (~Keys.Modifiers);

			int current = m_currentRow;
			if (current < 0)
			{
				current = -1;
			}

			C1.Win.C1List.ListBase.C1ListBase listBase = m_owner as C1.Win.C1List.ListBase.C1ListBase;
			int rows = this.MaxRows;

			int newRow = -1;
			switch (keyData)
			{
				case Keys.Up: // up
					if (current < 1)
					{
						return;
					}
					newRow = current - 1;
					// The selection event fires before the move, and a false result cancels it;
					// the row change event fires next, then the single selection moves to newRow.
					if (!listBase.FireSelChangeEvent())
					{
						return;
					}
					listBase.FireRowChangeEvent();
					this.m_rowSelectionHandler.deSelectRows();
					this.m_rowSelectionHandler.selectRow(newRow);
					break;
				case Keys.Down: // down
					if (current >= rows - 1)
					{
						return;
					}
					newRow = current + 1;
					if (!listBase.FireSelChangeEvent())
					{
						return;
					}
					listBase.FireRowChangeEvent();
					this.m_rowSelectionHandler.deSelectRows();
					this.m_rowSelectionHandler.selectRow(newRow);
					break;
				case Keys.Next: // pg down
					this.keyPgDown(false);
					// Page keys scroll through keyPgDown/keyPgUp and then sync SelectedIndex to
					// the resulting m_currentRow.
					listBase.SelectedIndex = m_currentRow;
					break;
				case Keys.Prior: // pg up
					this.keyPgUp(false);
					listBase.SelectedIndex = m_currentRow;
					break;
				default:
					return;
			}
		}
	}
}
