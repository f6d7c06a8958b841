/*
 * Turns keyboard and mouse input on a list into changes to the owning C1List's selection,
 * following its SelectionMode. HandleKeyDown and HandleMouseDown dispatch to the move, page and
 * select methods, which pick a target row and pass it to SelectSingleRow, SelectExtendedRow,
 * SelectSimpleRow or ToggleRow. These methods share the anchorRow field. A Shift-extended
 * selection sets it, and later Shift moves grow or shrink the range around it, while unshifted
 * extended moves and Ctrl toggles reset it to -1. HandleKeyNavigation and HandleMouseDrag form a
 * separate path that edits the selected indices directly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	/// <summary>
	/// List view that moves and extends the row selection from the keyboard and the mouse.
	/// </summary>
	internal class ListBoxView : ListSplit
	{
		/// <summary>
		/// Row that a Shift-extended selection grows from, or -1 when there is no anchor; the move
		/// methods compare it with the first and last selected rows to decide which edge of the
		/// selection moves.
		/// </summary>
		int				anchorRow = -1;

		internal ListBoxView() : base()
		{
		}

		internal ListBoxView(Frame f) : base(f)
		{
		}

		internal ListBoxView(View other) : base(other)
		{			
		}

		/// <summary>
		/// Rectangle within this view that is used to 
		/// render data (not covered by scroll bars).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal override Rectangle ClientRect 
		{
			get { return base.ClientRect; }
			set { base.ClientRect = value; }
		}

		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		internal override C1DisplayColumnCollection internalCols
		{
			get { return _internalCols; }
			set { _internalCols = value; }
		}

		#region mouse click

		/// <summary>
		/// With Shift in MultiExtended mode, the edge that moves is the selection end away from the
		/// anchor: with anchor 5 and rows 3..5 selected, the move starts at 3 and selects 2..5;
		/// with rows 5..8 selected, it starts at 8 and shrinks the selection to 5..7.
		/// </summary>
		internal void MoveSelectionUp()
		{
			// Without an anchor, row 0 cannot move up; with an anchor, only a negative current row
			// stops the move.
			if( anchorRow != -1 )
			{
				if(currentRow < 0)
					return;
			}
			else
			{
				if(currentRow <= 0)
					return;
			}
		
			C1List b = (C1List)_frame.owner;
			int x = currentRow;
			int c = x;
			int e = x;
			Keys key = Control.ModifierKeys;

			switch( b.SelectionMode )
			{
				case SelectionModeEnum.None:
				default:
					return;

				case SelectionModeEnum.One:
					SelectSingleRow( currentRow -  1 );
					return; 

				case SelectionModeEnum.MultiExtended:
					if ((key & Keys.Shift) != 0)
					{
						// c receives the highest selected index and e the lowest.
						c = GetLastSelectedIndex();
						e = GetFirstSelectedIndex();
						if( anchorRow != -1 )
						{
							if (anchorRow > e)
								x = e;
							else if (anchorRow < c)
								x = c;
						}
						SelectExtendedRow(x - 1);
						return;
					}
					// An unshifted move drops the anchor, so the next Shift move starts a new
					// range.
					anchorRow = -1;
					SelectSingleRow( x -  1 );
					return;

				case SelectionModeEnum.MultiSimple:
					return;			

			}
		}


		/// <summary>
		/// Mirrors MoveSelectionUp: with Shift and anchor 5, rows 3..5 shrink to 4..5 because the
		/// move starts at the top edge 3, and rows 5..8 grow to 5..9.
		/// </summary>
		internal void MoveSelectionDown()
		{
			C1List b = _frame.owner as C1List;
			int rows = b.getRowCount();
			int x = b.SelectedIndex;

			// With nothing selected, the current row is reset to -1, so the move lands on row 0.
			if(x < 0)
				currentRow = -1;
			if( anchorRow != -1 )
			{
				if(currentRow > rows - 1)
					return;
			}
			else
			{
				if(currentRow >= rows - 1)
					return;
			}

			if(currentRow < 0)
				currentRow = -1;

			int c = currentRow;
			int d = c;
			int e = c;
			Keys key = Control.ModifierKeys;

			switch( b.SelectionMode )
			{
				case SelectionModeEnum.None:
				default:
					return;

				case SelectionModeEnum.One:
					SelectSingleRow( currentRow +  1 );
					return; 

				case SelectionModeEnum.MultiExtended:
					if ((key & Keys.Shift) != 0)
					{
						d = GetLastSelectedIndex();
						e = GetFirstSelectedIndex();
						if( anchorRow != -1 )
						{
							if (anchorRow > e)
								c = e;
							else if (anchorRow < d)
								c = d;
						}
						SelectExtendedRow(c + 1);
						return;
					}
					anchorRow = -1;
					SelectSingleRow( c +  1 );
					return;

				case SelectionModeEnum.MultiSimple:
					return;							
			}
		}

		internal void PageDown()
		{
			C1List		b = _frame.owner as C1List;
			int			numRows = b.getRowCount();
			int			x = b.SelectedIndex;
			if(x < 0)
				currentRow = -1;

			if(currentRow >= numRows - 1)
				return;

			if(currentRow < 0)
				currentRow = -1;

			int e, f;
			if( b.selectionMode == SelectionModeEnum.MultiExtended )
			{
				// With an active anchor, clearSelectionToCell is called on the selection edge away
				// from the anchor before the target row is computed.
				if( anchorRow != -1 )
				{
					e = GetLastSelectedIndex();
					f = GetFirstSelectedIndex();
					if (anchorRow > f)
						clearSelectionToCell(f);
					else if (anchorRow < e)
						clearSelectionToCell(e);
				}
			}

			int end = getLastDisplayedRow();
			// A partly shown bottom row is skipped, so the target is the last fully visible row.
			if( partialRow(end) )
				end --;

			// When the current row is already the bottom target, clearSelectionToCell is called on
			// it and the bottom row is read again; if the current row is still the bottom, nothing
			// is selected.
			if(currentRow == end)
			{
				// already at bottom
				clearSelectionToCell(end);
				end = getLastDisplayedRow();
				if( partialRow(end) )
					end --;
				if(currentRow == end)
					return;
			}

			Keys key = Control.ModifierKeys;

			switch( b.SelectionMode )
			{
				case SelectionModeEnum.None:
				default:
					return;
		
				case SelectionModeEnum.One:
					SelectSingleRow(end);
					return;
		
				case SelectionModeEnum.MultiSimple:
					SelectSimpleRow(end);
					return;
		
				case SelectionModeEnum.MultiExtended:
					if ((key & Keys.Shift) != 0)
					{
						SelectExtendedRow(end);
						return;
					}
					anchorRow = -1;
					SelectSingleRow( end );
					return;																
			}
		}

		/// <summary>
		/// Calls adjustBottomRow with the given row, then calls showRow on the first displayed row
		/// if that row is only partly visible; PageUp uses this before it reads the first displayed
		/// row again.
		/// </summary>
		private void SetTopRowIndex(int row)
		{
			adjustBottomRow(row);
			int start = getFirstDisplayedRow();
			if( partialRow(start) )
				showRow(start);
		}

		internal void PageUp()
		{
			if(currentRow < 0)
				return;

			C1List		b = (C1List)_frame.owner;

			int e, f;
			if( b.selectionMode == SelectionModeEnum.MultiExtended && anchorRow != -1 )
			{
				e = GetLastSelectedIndex();
				f = GetFirstSelectedIndex();
				if (anchorRow > f)
					SetTopRowIndex(f);
				else if (anchorRow < e)
					SetTopRowIndex(e);
			}

			int			start = getFirstDisplayedRow();
			int			x = currentRow;

			// When the current row is already the top row and not row 0, the view is shifted and
			// the new top row becomes the target; if the top row does not change, nothing happens.
			if(x == start && start > 0)
			{
				SetTopRowIndex(start);
				start = getFirstDisplayedRow();
				if(x == start)
					return;
			}
			x = start;

			Keys key = Control.ModifierKeys;

			switch( b.SelectionMode )
			{
				case SelectionModeEnum.None:
				default:
					return;
		
				case SelectionModeEnum.One:
					SelectSingleRow(x);
					return;
		
				case SelectionModeEnum.MultiSimple:
					SelectSimpleRow(x);
					return;
		
				case SelectionModeEnum.MultiExtended:
					if ((key & Keys.Shift) != 0)
					{
						SelectExtendedRow(x);
						return;
					}
					anchorRow = -1;
					SelectSingleRow( x );
					return;																
			}
		}

		internal void SelectSingleRow(int x)
		{
			C1List		b = _frame.owner as C1List;

			// The clear and the assignment are skipped when x is already the selected index and is
			// in SelectedIndices.
			if((b.SelectedIndex != x) || (b.SelectedIndices.Contains(x) == false))
			{
				dis.clearSelectedIndices();
				b.SelectedIndex = x;
			}
		}

		/// <summary>
		/// Ctrl toggles x and drops the anchor, Shift replaces the selection with the range from
		/// the anchor to x, and no modifier makes x the plain selection.
		/// </summary>
		internal void SelectExtendedRow(int x)
		{
			C1List		b = _frame.owner as C1List;
			Keys		key = Control.ModifierKeys;

			if( (key & Keys.Control) != 0 )
			{
				anchorRow = -1;
				ToggleRow( x );
			}
			else if( (key & Keys.Shift) != 0 )
			{
				// The first Shift step anchors at the current selected index, or at x itself when
				// nothing is selected.
				if(anchorRow == -1)
				{
					anchorRow = b.SelectedIndex;
					if(anchorRow == -1)
						anchorRow = x;
				}
				selectRowRange(anchorRow, x);
				b.selectRow(x);
			}
			else
			{
				anchorRow = -1;
				b.SelectedIndex = x;
			}
		}

		internal void SelectSimpleRow(int x)
		{
			ToggleRow(x);
		}
		
		/// <summary>
		/// Deselects x only if it is selected and selectRow(x) returns true; if x was the selected
		/// index, the last entry of SelectedIndices takes its place, or -1 if none remain.
		/// </summary>
		internal void ToggleRow(int x)
		{
			C1List		b = _frame.owner as C1List;

			if(b.isRowSelected(x))
			{
				if(b.selectRow(x))
				{
					b.deSelectRow(x);

					if( b.SelectedIndex == x)
					{
						if( b.SelectedIndices.Count > 0)
							b.SelectedIndex = b.SelectedIndices[b.SelectedIndices.Count - 1];
						else
							b.SelectedIndex = -1;
					}
				}
			}
			else
			{
				b.SelectedIndex = x;
			}
		}

		/// <summary>
		/// Returns the highest entry of SelectedIndices, or -1 when it is empty.
		/// </summary>
		internal int GetLastSelectedIndex()
		{
			C1List		b = _frame.owner as C1List;
			b.getRowCount();
			int e = -1;

			foreach( int item in b.SelectedIndices )
			{
				if(item >= e)
				{
					e = item;
				}
			}

			return e ;
		}

		/// <summary>
		/// Starts from the row count, which any valid index undercuts: with 10 rows and {4, 7}
		/// selected it returns 4, and with nothing selected the start value 10 survives and becomes
		/// -1.
		/// </summary>
		internal int GetFirstSelectedIndex()
		{
			C1List		b = _frame.owner as C1List;
			int rows = b.getRowCount();
			int e = rows;

			foreach( int item in b.SelectedIndices )
			{
				if(item <= e)
				{
					e = item;
				}
			}

			if(e == rows)
				e = -1;
			return e;
		}

		internal void HandleKeyDown(KeyEventArgs e)
		{
			if(!enabled)
				return;
			if(!AllowFocus)
				return;

			Keys key = e.KeyData;
			// Modifier bits are stripped so that Shift+Up still matches Keys.Up; the called
			// methods read Shift and Ctrl from Control.ModifierKeys instead.
			key &= ~(Keys.Shift | Keys.Control | Keys.Alt);

			switch(key)
			{
				case Keys.Up:
					MoveSelectionUp();
					break;
	
				case Keys.Down:
					MoveSelectionDown();
					break;
					
				case Keys.PageDown:
					PageDown();
					break;

				case Keys.PageUp:
					PageUp();
					break;
			}
		}

		internal void HandleMouseDown(Point pt, int rowIndex, int colIndex)
		{
			if(!enabled)
				return;
			if(!AllowFocus)
				return;
			// A negative column passes this check, because only the column-selection branch below
			// needs a real column.
			if(rowIndex < 0 || rowIndex > MaxRows - 1 || colIndex > nColsInternal - 1)
				return;

			// When column selection is allowed, a click selects the column and leaves the row
			// selection untouched.
			if(_frame.owner.AllowColSelect)
			{
				if(colIndex < 0)
					return;
				selectColumn(colIndex);
				return;
			}

			C1List list = (C1List)_frame.owner;
			this._grid.DoMarqueeSelection();
			switch(list.SelectionMode)
			{
				case SelectionModeEnum.None:
				default:
					break;

				case SelectionModeEnum.One:
					SelectSingleRow(rowIndex);
					break;

				case SelectionModeEnum.MultiSimple:
					SelectSimpleRow(rowIndex);
					break;

				case SelectionModeEnum.MultiExtended:
					SelectExtendedRow(rowIndex);
					break;

				// CheckBox mode toggles the clicked row, just as MultiSimple does.
				case SelectionModeEnum.CheckBox:
					ToggleRow(rowIndex);
					break;
			}
		}

		/// <summary>
		/// Replaces the selection with every row between the two indices inclusive, in either
		/// order: from 5 to 2 selects 2, 3, 4 and 5.
		/// </summary>
		private void selectRowRange(int from, int to)
		{
			if(to < from)
			{
				int t = from;
				from = to;
				to = t;
			}

			dis.clearSelectedIndices();
			for(int i = from; i <= to; i ++)
				dis.addSelectedIndex(i);
		}


		#endregion

		/// <summary>
		/// Returns true only for a point on the thumb of either scroll bar; the rest of each bar
		/// counts as off.
		/// </summary>
		internal bool IsPointOnScrollBar( Point pt)
		{
			if(VScrollBar.thumbValid)
			{
				Rectangle	thumb = new Rectangle(VScrollBar.thumbTop, new Size(VScrollBar.Width, VScrollBar.thumbHeight));
				if(thumb.Contains(pt))
					return true;
			}
			if(HScrollBar.thumbValid)
			{
				Rectangle	thumb = new Rectangle(HScrollBar.thumbLeft, new Size(HScrollBar.thumbWidth, HScrollBar.Height));
				if(thumb.Contains(pt))
					return true;								// over thumb
			}
			return false;
		}

		internal void HandleMouseDrag(Point pt)
		{
			// Drags are handled only while no selection method, or the click method, is active.
			if(_method != ListSelectionMode.NONE && _method != ListSelectionMode.CLICK)
				return;
			
			Rectangle	r = getClientRectWithRowHeaders();

			if(!r.Contains(pt))
				return;

			int rowIndex = -1;
			bool good = rowYToPixel(pt, out rowIndex);
			if(rowIndex >= 0)
			{
				// When the point maps cleanly to a row, that row replaces the selection and the
				// old current row is repainted.
				if(good)
				{
					dis.clearSelectedIndices();
					dis.addSelectedIndex(rowIndex);
					invalidateRow(currentRow);
					damaged();
					return;
				}
			}

			// Otherwise, a held left button switches the method to CLICK.
			if((Control.MouseButtons & MouseButtons.Left) != 0)
				setMethod(ListSelectionMode.CLICK);

		}

		/// <summary>
		/// Up and Down first require canLeaveRow and call leaveRow, then write the new row straight
		/// into the selected indices; the page keys delegate to keyPgDown and keyPgUp and copy the
		/// resulting current row into SelectedIndex.
		/// </summary>
		internal void HandleKeyNavigation(KeyEventArgs e)
		{
			Keys key = e.KeyData;
			key &= ~(Keys.Shift | Keys.Control | Keys.Alt);

			int row = currentRow;
			if(row < 0)
				row = -1;

			C1ListBase list = (C1ListBase)_frame.owner;
			int rows = MaxRows;
			int next;

			switch(key)
			{
				case Keys.Up:
					// Up needs a current row of at least 1, and Down stops at MaxRows - 1.
					if(row < 1)
						return;
					next = row - 1;
					if(!list.canLeaveRow())
						return;
					list.leaveRow();
					dis.clearSelectedIndices();
					dis.addSelectedIndex(next);
					break;

				case Keys.Down:
					if(row >= rows - 1)
						return;
					next = row + 1;
					if(!list.canLeaveRow())
						return;
					list.leaveRow();
					dis.clearSelectedIndices();
					dis.addSelectedIndex(next);
					break;

				case Keys.PageDown:
					keyPgDown(false);
					list.SelectedIndex = currentRow;
					break;

				case Keys.PageUp:
					keyPgUp(false);
					list.SelectedIndex = currentRow;
					break;
			}
		}
	}
}
