/*
 * Manages a grid of split panes (Views) kept in the frame's SplitCollection, which holds
 * NumOfHorizontalSplits rows and NumOfVerticalSplits columns. The insert and remove code treats
 * that collection as a flat row-major list. Adding or removing a split row or column copies views
 * from a neighbouring template, adjusts flat indices, then recomputes border sides and names. Size
 * changes recompute widths and heights and then place each pane with LayoutSplits. Most other
 * members pass one call to every view; keyboard input goes to the focused view, mouse input to the
 * pane under the point unless a locked view takes over hit testing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	internal class SplitManager
	{
		internal Frame	GridFrame = null;
		internal SplitCollection Splits = null;

		/// <summary>
		/// When set, every hit test returns this view instead of the pane under the point; see
		/// SetLockedView.
		/// </summary>
		private View	_overridenView = null;
		/// <summary>
		/// Receives keyboard input and catches mouse wheel events that land outside every pane.
		/// </summary>
		private View	_focusedView = null;

		internal SplitManager(View v, Frame f)
		{
			GridFrame = f;
			// Splits is the frame's own collection object, so changes made here are seen by the
			// frame.
			Splits = GridFrame._splits;
			Splits.SetAsMultipleSplitsMode(v);
			// The initial focus is set directly, without OnEnter or an active-split event.
			_focusedView = v;
		}

		/// <summary>
		/// Returns the locked view if one is set. Otherwise it returns the first pane in collection
		/// order whose ClientRect contains the point, or null if the point lies in no pane, such as
		/// in a divider gap left by LayoutSplits.
		/// </summary>
		private View GetSplitAtPoint(int x, int y)
		{
			if(_overridenView != null)
			{
				return _overridenView;
			}

			foreach(View v in Splits)
			{
				Rectangle r = v.ClientRect;
				if(r.Contains(x,y))
				{
					return v;
				}
			}
			
			return null;
		}

		internal View HitTestViewAt(Point pt)
		{
			return GetSplitAtPoint(pt.X, pt.Y);
		}

		/// <summary>
		/// While a view is locked, HitTestViewAt and every routed mouse event go to it wherever the
		/// pointer is, until ClearLockedView.
		/// </summary>
		internal void SetLockedView(View v)
		{
			_overridenView = v;
		}

		internal void ClearLockedView()
		{
			_overridenView = null;
		}

		internal void ApplyColumnUpdate(C1DataColumn dc)
		{
			foreach(View v in Splits)
			{
				v.SetColumnCaption(dc);
			}
		}

		internal void ApplyColumnRefresh(C1DataColumn dc)
		{
			foreach(View v in Splits)
			{
				v.SetColumnCaption(dc);
			}
		}

		internal void ApplyColumnAt(int col, C1DataColumn dc)
		{
			foreach(View v in Splits)
			{
				v.SetColumnWidth(col, dc);
			}
		}

		internal void ApplyRowLevel(int col)
		{
			foreach(View v in Splits)
			{
				v.SetColumnLocked(col);
			}
		}

		internal void ApplyRowState(int col)
		{
			foreach(View v in Splits)
			{
				v.SetColumnFreeze(col);
			}
		}

		internal void ApplyRowGroup(int col)
		{
			foreach(View v in Splits)
			{
				v.SetColumnLockedChange(col);
			}
		}

		internal void AddRowAllViews(int row)
		{
			foreach(View v in Splits)
			{
				v.AddRow(row);
			}
		}

		internal void ApplyRowIndex(int row)
		{
			foreach(View v in Splits)
			{
				v.RowDeleted(row);
			}
		}

		internal void MoveRowAllViews(int fromRow, int toRow)
		{
			foreach(View v in Splits)
			{
				v.MoveRow(fromRow, toRow);
			}
		}

		/// <summary>
		/// Views whose GetVisibleRowIndex(0) is negative are left unscrolled.
		/// </summary>
		internal void ScrollFirstRowIntoView()
		{
			int index;
			foreach(View v in Splits)
			{
				index = v.GetVisibleRowIndex(0);
				if(index >= 0)
				{
					v.ScrollToRowIndex(index);
				}
			}
		}

		internal void ResetAllScrollOffsets()
		{
			foreach(View v in Splits)
			{
				v._scrollOffset = 0;
			}
		}

		/// <summary>
		/// Each view inserts the column slot first and only then sets its caption from the data
		/// column.
		/// </summary>
		internal void ApplyColumnInsert(int col, C1DataColumn dataColumn)
		{
			foreach(View v in Splits)
			{
				v.InsertColumn(col);
				v.SetColumnCaption(dataColumn);
			}
		}

		internal void SetColumnDisplay(C1DataColumn dc, bool ascending)
		{
			foreach(View v in Splits)
			{
				v.SetSortChangedAscending(dc, ascending);
			}
		}

		/// <summary>
		/// When ascending is false, the data column's SortDirection is reset to None; every view's
		/// display column for dc gets the flag either way.
		/// </summary>
		internal void SetColumnSortEnabled(C1DataColumn dc, bool ascending)
		{
			foreach(View v in Splits)
			{
				if(!ascending)
				{
					dc.SortDirection = SortDirEnum.None;
				}
				v._displayColumns[dc]._isSortAscending = ascending;
			}
		}

		/// <summary>
		/// Every view except v refreshes its group list from dcl, and v is left as it is.
		/// </summary>
		internal void UpdateGroupListExcept(View v, C1DisplayColumnCollection dcl)
		{
			foreach(View curV in Splits)
			{
				if(v != curV)
				{
					curV.updateGroupList(dcl);
				}
			}
		}

		internal void ClearGroupListExcept(View v)
		{
			foreach(View curV in Splits)
			{
				if(v != curV)
				{			
					curV.clearGroupList();
				}
			}
		}

		/// <summary>
		/// Adds a row of panes before split row index, copying each pane of row index-1 (row 0 when
		/// index is 0) through GridFrame.CreateView. New views get a HorizIndex one above the
		/// largest in use, which need not equal their row position. Example with 2 columns and
		/// index 1: views are made from Splits[0,0] and Splits[0,1] and inserted at flat positions
		/// 2 and 3, which pushes the old row 1 to positions 4 and 5.
		/// </summary>
		internal void InsertSplitRow(int index)
		{
			// Clears the merge flag on the top-right pane as it stands before the new row is
			// added.
			TopRightFlag = false;
			int numOfVerticalSplits = Splits.NumOfVerticalSplits;
			// The row count is raised here, before the new views are inserted.
			int numOfHorizontalSplits = Splits.NumOfHorizontalSplits++;

			int highestNumberSplit = 0;

			foreach(View v in Splits)
			{
				highestNumberSplit = Math.Max(highestNumberSplit, v.HorizIndex);
			}
			
			highestNumberSplit++;

			int splitToCreate = 0;

			splitToCreate = index - 1;

			if(index == 0)
			{
				splitToCreate = 0;
			}

			ArrayList horSplit = new ArrayList();

			for(int j=0; j<numOfVerticalSplits; j++)
			{
				View templateV = Splits[splitToCreate, j];
				View newView = GridFrame.CreateView(templateV);
				newView.HorizIndex = highestNumberSplit;
				horSplit.Add(newView);
			}

			// The insert positions rely on row-major order: split row index starts at flat
			// position NumOfVerticalSplits*index.
			for(int j=0; j<numOfVerticalSplits; j++)
			{
				int indexOfSplitToInsertBefore = numOfVerticalSplits*index + j;

				View newView = (View)horSplit[j];
				Splits.InsertAt(indexOfSplitToInsertBefore, newView);
			}

			// Borders and names are recomputed because every row below the insert has shifted.
			UpdateBorderSides();

			UpdateSplitNames();
		}

		/// <summary>
		/// Sets the height of every pane in split row splitIndex; only the size changes, and X and
		/// Y stay as they were until LayoutSplits runs.
		/// </summary>
		internal void SetRowHeight(int splitIndex, int height)
		{
			for(int i=0; i<Splits.NumOfVerticalSplits; i++)
			{
				View v = Splits[splitIndex, i];
				Rectangle r = v.ClientRect;
				r.Height = height;
				v.ClientRect = r;
			}
		}

		/// <summary>
		/// The panes of split row index are disposed and then removed, and the row count is
		/// lowered. Focus moves to Splits[0] if the focused pane was among them, and the frame is
		/// laid out again.
		/// </summary>
		internal void RemoveSplitRow(int index)
		{
			int removeIndexBegin = Splits.NumOfVerticalSplits*index; 

			bool curViewChanged = false;

			for(int i=0; i<Splits.NumOfVerticalSplits; i++)
			{
				View v = Splits[index, i];

				if(v == _focusedView)
				{
					curViewChanged = true;
				}

				v.Dispose();
			}

			// Each RemoveAt shifts later entries down, so removing at one position
			// NumOfVerticalSplits times takes out the whole row. With 3 columns and index 1,
			// position 3 is removed three times, taking the old entries 3, 4 and 5.
			for(int i=0; i<Splits.NumOfVerticalSplits; i++)
			{
				Splits.RemoveAt(removeIndexBegin);
			}
			
			// UpdateBorderSides is not called here. The new top row had a Top edge facing the
			// removed row, so that bit is cleared by hand.
			if(index == 0)
			{
				for(int i=0; i<Splits.NumOfVerticalSplits; i++)
				{
					View v = Splits[0,i];
					v.BorderSide = (Border3DSide)(v.BorderSide & ~Border3DSide.Top);
				}
			}

			// The count is lowered only after the entries are gone.
			Splits.NumOfHorizontalSplits--;

			if(curViewChanged)
			{
				TrySetFocusedView(Splits[0]);
			}

			UpdateSplitNames();

			GridFrame.OnLayout(EventArgs.Empty);
		}

		/// <summary>
		/// Adds a split column before column index in every row. Each new pane is copied from the
		/// pane to its left in the same row (column 0 when index is 0) and gets a VertIndex one
		/// above the largest in use.
		/// </summary>
		internal void InsertSplitColumn(int index)
		{
			// Clears the merge flag on the bottom-left pane before the column is added.
			BottomLeftFlag = false;
			int numOfHorizontalSplits = Splits.NumOfHorizontalSplits;
			// The column count is raised first, so newViewIndex below is computed with the new row
			// width.
			int numOfVerticalSplits = ++Splits.NumOfVerticalSplits;
			
			int highestNumberSplit = 0;

			foreach(View v in Splits)
			{
				highestNumberSplit = Math.Max(highestNumberSplit, v.VertIndex);
			}
			
			highestNumberSplit++;
			
			int splitToCreate = 0;
			int incrementStep = numOfVerticalSplits;

			if(index == 0)
			{
				splitToCreate = 0;
			}
			else
			{
				splitToCreate = index - 1;
			}

			// Example with 2 rows of 2 columns and index 1: the count becomes 3, and row 0 inserts
			// at position 1 from template Splits[0]. splitToCreate then becomes 3, which after
			// that insert is row 1, column 0, and row 1 inserts at 3+1=4.
			for(int i=0; i<numOfHorizontalSplits; i++)
			{
				int newViewIndex = numOfVerticalSplits*i + index;
				View templateView = Splits[splitToCreate];
				View newView = GridFrame.CreateView(templateView);
				newView.VertIndex = highestNumberSplit;
				Splits.InsertAt(newViewIndex, newView);
					
				splitToCreate += incrementStep;
			}

			UpdateBorderSides();

			UpdateSplitNames();
		}

		internal void RemoveSplitColumn(int index)
		{
			// Lowering the count first makes NumOfVerticalSplits*i + index hit the right entry
			// after earlier rows have each lost one. Example with 2 rows of 3 columns and index 1:
			// row 0 removes position 1. Row 1, now at positions 2 to 4, then removes position
			// 2+1=3, which was the old position 4.
			Splits.NumOfVerticalSplits--;
			bool curViewChanged = false;
			for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
			{
				int removeIndex = Splits.NumOfVerticalSplits*i + index; 
				if(_focusedView == Splits[removeIndex])
				{
					curViewChanged = true;
				}
					
				// Each pane is disposed before it leaves the collection.
				Splits[removeIndex].Dispose();
				Splits.RemoveAt(removeIndex);
			}
			if(curViewChanged)
			{
				TrySetFocusedView(Splits[0]);
			}
			UpdateSplitNames();
			GridFrame.OnLayout(EventArgs.Empty);
		}

		/// <summary>
		/// Rebuilds every pane's BorderSide from scratch. A shared vertical edge sets Right on the
		/// left pane and Left on the right one; a shared horizontal edge sets Bottom on the upper
		/// pane and Top on the lower one. In a 2x2 grid, Splits[0,0] ends with Right|Bottom and
		/// Splits[1,1] with Left|Top.
		/// </summary>
		internal void UpdateBorderSides()
		{
			int allCount = Splits.Count;
			int numOfHorizontalSplits = Splits.NumOfHorizontalSplits;
			int numOfVerticalSplits = Splits.NumOfVerticalSplits;

			for(int i=0; i<allCount; i++)
			{
				Splits[i].BorderSide = 0;
			}

			for(int i=0; i<numOfHorizontalSplits; i++)
			{
				// Column 0 always starts with Right, even with a single column; the plain
				// assignment loses nothing because every side was cleared just above.
				Splits[i,0].BorderSide = Border3DSide.Right;
				for(int j=0; j<numOfVerticalSplits-1; j++)
				{
					Splits[i,j].BorderSide |= Border3DSide.Right;
					Splits[i,j+1].BorderSide |= Border3DSide.Left;
				}
			}

			for(int i=0; i<numOfHorizontalSplits-1; i++)
			{
				for(int j=0; j<numOfVerticalSplits; j++)
				{
					Splits[i,j].BorderSide |= Border3DSide.Bottom;
					Splits[i+1,j].BorderSide |= Border3DSide.Top;
				}
			}
		}

		/// <summary>
		/// Names each pane by row and then column, so the pane in row 1, column 0 becomes
		/// Split[1,0].
		/// </summary>
		internal void UpdateSplitNames()
		{
			for(int j=0; j<Splits.NumOfVerticalSplits; j++)
			{
				for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
				{
					Split v = Splits[i,j];
					v.RowIndexInString = "Split[" + i.ToString() + "," + j.ToString() + "]";
				}
			}
		}

		/// <summary>
		/// Sets the width of every pane in split column splitIndex; positions are left for
		/// LayoutSplits.
		/// </summary>
		internal void SetColumnWidth(int splitIndex, int width)
		{
			for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
			{
				View v = Splits[i, splitIndex];
				Rectangle r = v.ClientRect;
				r.Width = width;
				v.ClientRect = r;
			}
		}

		/// <summary>
		/// Copies a width change from posted to every other pane in the same split column (same
		/// VertIndex) that shows the data column. For each such pane, the display column gets the
		/// width and resize flag, and the pane lays out again. Its first column index is set when
		/// GetLocalColumnIndex is negative, and RowIndex and RealPos are reset to -1 before
		/// UpdateForAddNew.
		/// </summary>
		internal void SyncColumnWidth(View posted, C1DataColumn data, int width, bool resizeWidth)
		{
			int verticalIndex = posted.VertIndex;
			foreach(View v in Splits)
			{
				if(verticalIndex == v.VertIndex)
				{
					if(v == posted)
					{
						continue;
					}
					int columnIndex = v._displayColumns.IndexOf(data);
					if(columnIndex != -1)
					{
						C1DisplayColumn dc = v._displayColumns[data];
						dc._resizeWidth = resizeWidth;
						dc._columnDivisionListInternal.Width = width;
						v.LayoutRects();
						int colIndex = v.GetLocalColumnIndex(v.GetFirstCol());
						if(colIndex < 0)
						{
							v.SetColumnIndex(v.GetFirstCol());
						}
						v.RowIndex = -1;
						v.RealPos = -1;
						v.UpdateForAddNew();
					}
				}
			}
		}

		internal void SyncRowHeight(View posted, C1DataColumn data, int height, bool resizeHeight)
		{
			// Rows of one horizontal band share heights. The local keeps the vertical name, and
			// the height flag is stored in _resizeWidth. As in the width sync, panes without the
			// column are skipped.
			int verticalIndex = posted.HorizIndex;
			foreach(View v in Splits)
			{
				if(verticalIndex == v.HorizIndex)
				{
					if(v == posted || v._displayColumns.IndexOf(data) == -1)
					{
						continue;
					}
					C1DisplayColumn dc = v._displayColumns[data];
					dc._resizeWidth = resizeHeight;
					dc._columnDivisionListInternal.Height = height;
					v.LayoutRects();
					int colIndex = v.GetLocalColumnIndex(v.GetFirstCol());
					if(colIndex < 0)
					{
						v.SetColumnIndex(v.GetFirstCol());
					}
					v.RowIndex = -1;
					v.RealPos = -1;
					v.UpdateForAddNew();
				}
			}
		}

		/// <summary>
		/// Places panes left to right and top to bottom from rect's corner, keeping each pane's
		/// stored width and taking each row's height from its column-0 pane. X advances by the
		/// width plus a divider, but a zero-width pane adds no divider; Y advances by the row
		/// height plus the divider height. Example with widths 100 and 200, divider 4 and rect.X 0:
		/// the panes start at X 0 and 104.
		/// </summary>
		internal void LayoutSplits(Rectangle rect)
		{
			Rectangle	r = rect;	
			int			sizerWidth = GridFrame.SplitDividerSize.Width;
			int			sizerHeight = GridFrame.SplitDividerSize.Height;

			for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
			{
				View first = Splits.GetSplitAt(i, 0);
				r.Height = first.ClientRect.Height;
				for(int j=0; j<Splits.NumOfVerticalSplits; j++)
				{
					View v = Splits.GetSplitAt(i,j);
					r.Width = v.ClientRect.Width;
					v.ClientRect = r;
					// In Exact mode the laid-out pixel width is written back as SplitSize.
					if(v.SplitSizeMode == SizeModeEnum.Exact)
					{
						v.SplitSize = r.Width;
					}

					int dividerSize = (r.Width == 0) ? (0) : (sizerWidth);
					r.Offset(r.Width+dividerSize, 0);
				}
				r.X = rect.X;
				r.Offset(0, r.Height+sizerHeight);
			}
		}

		/// <summary>
		/// Recomputes split column widths from the modes in row 0. Non-Scalable columns keep
		/// ActualSplitSizeByPixel. The space left after them and the dividers is shared among
		/// Scalable columns in proportion to SplitSize.
		/// </summary>
		internal void ResizeSplitColumns()
		{
			int sizerWidth = GridFrame.SplitDividerSize.Width;
			View v;
			Rectangle totalClient = GridFrame.RectInside;
			
			int sizedWidth = 0;
			int percentSum = 0;
			
			for(int i=0; i<Splits.NumOfVerticalSplits; i++)
			{ 
				v = Splits.GetSplitAt(0,i);

				if(v.SplitSizeMode != SizeModeEnum.Scalable)
				{
					sizedWidth += v.ActualSplitSizeByPixel();
				}
				else
				{
					percentSum += v.SplitSize;
				}
			}

			int rest = totalClient.Width - sizerWidth*(Splits.NumOfVerticalSplits-1)-sizedWidth;
			int tempRest = rest;
			int width;
						
			for(int i=0; i<Splits.NumOfVerticalSplits; i++)
			{ 
				v = Splits.GetSplitAt(0,i);
				width = 0;

				if(v.SplitSizeMode == SizeModeEnum.Scalable)
				{
					// Example: inside width 408, divider 4 and 3 columns, with column 0 fixed at
					// 100 and columns 1 and 2 Scalable with SplitSize 1 and 2. Then rest =
					// 408-8-100 = 300, and column 1 gets (int)(1/3*300+0.5) = 100. Column 2, being
					// last, takes the remaining 200, so rounding leaves no gap. Once the remainder
					// reaches zero, later Scalable columns get 0.
					if(tempRest > 0)
					{
						width = (int)((float)v.SplitSize/(float)percentSum * rest + 0.5);
						if(width > tempRest || i == Splits.NumOfVerticalSplits - 1)
						{
							width = tempRest;
						}
					}

					tempRest -= width;
				}
				else
				{
					width = v.ActualSplitSizeByPixel();
				}
			
				// The width is applied to the pane in every row of that column.
				for(int j=0; j<Splits.NumOfHorizontalSplits; j++)
				{
					v = Splits.GetSplitAt(j,i);
					Rectangle clientRect = v.ClientRect;
					clientRect.Width = width;
					v.ClientRect = clientRect;
				}
			}

			LayoutSplits(totalClient);
		}

		/// <summary>
		/// Rescales every split row in proportion to its current height, read from column 0, so the
		/// rows fill the inside height less the dividers. Example: heights 100 and 300, divider 4
		/// and new inside height 204 give rest 200; row 0 gets (int)(100/400*200+0.5) = 50 and the
		/// last row takes the remaining 150. If all heights are 0, every row but the last gets 0
		/// and the last gets all of rest.
		/// </summary>
		internal void ResizeSplitRows()
		{
			Rectangle totalClientRect = GridFrame.RectInside;
			int sizerHeight = GridFrame.SplitDividerSize.Height;
			
			int totalHeight = 0;
			int j;
			
			for(j=0; j<Splits.NumOfHorizontalSplits; j++)
			{
				totalHeight += Splits.GetSplitAt(j, 0).ClientRect.Height;
			}

			int rest = totalClientRect.Height - sizerHeight*(Splits.NumOfHorizontalSplits-1);
			int tempRest = rest;
			
			for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
			{
				int height = (totalHeight == 0) ? (0) : 
					((int)((float)Splits.GetSplitAt(i,0).ClientRect.Height/(float)totalHeight * rest + 0.5));
				
				if(height > tempRest || i == Splits.NumOfHorizontalSplits - 1)
				{
					height = tempRest;
				}

				tempRest -= height;

				for(j=0; j<Splits.NumOfVerticalSplits; j++)
				{
					View v = Splits.GetSplitAt(i,j);
					Rectangle r = v.ClientRect;
					r.Height = height;
					v.ClientRect = r;
				}
			}
			
			LayoutSplits(totalClientRect);
		}

		/// <summary>
		/// Only the dimension whose size changed is recomputed. Both helpers lay out at
		/// GridFrame.RectInside, and the final LayoutSplits places the panes again at client.
		/// </summary>
		internal void ResizeSplits(Rectangle oldClient, Rectangle client)
		{
			if(client.Width - oldClient.Width != 0)
			{
				ResizeSplitColumns();
			}
		
			if(client.Height - oldClient.Height != 0)
			{
				ResizeSplitRows();
			}

			LayoutSplits(client);
		}

		internal void InvalidateSplits()
		{
			foreach(View v in Splits)
			{
				v.LayoutRects();
			}
		}

		/// <summary>
		/// Applies size and mode to every pane in split column verticalSplitIndex so the column
		/// stays uniform; no widths are recomputed here.
		/// </summary>
		internal void SetColumnSizeMode(int verticalSplitIndex, 
			int size, SizeModeEnum mode)
		{
			for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
			{
				View v = Splits.GetSplitAt(i,verticalSplitIndex);
				v.SplitSize = size;
				v.SplitSizeMode = mode;
			}
		}

		/// <summary>
		/// Finds the split column that holds v and applies size and mode to every pane in it; it
		/// does nothing if v is not in the collection.
		/// </summary>
		internal void SetSplitSizeModeForView(View v, int size, SizeModeEnum mode)
		{
			for(int j=0; j<Splits.NumOfHorizontalSplits; j++)
			{
				for(int i=0; i<Splits.NumOfVerticalSplits; i++)
				{
					if(v == Splits.GetSplitAt(j,i)) 
					{
						for(int k=0; k<Splits.NumOfHorizontalSplits; k++)
						{
							View v1 = Splits.GetSplitAt(k,i);
							v1.SplitSize = size;
							v1.SplitSizeMode = mode;
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// Key events go to the focused view wherever the pointer is.
		/// </summary>
		internal void ForwardKeyDown(KeyEventArgs e)
		{
			FocusedView.OnKeyDown(e);
		}

		internal void ForwardKeyPress(KeyPressEventArgs e)
		{
			FocusedView.OnKeyPress(e);
		}
	
		internal void ForwardKeyUp(KeyEventArgs e)
		{
			FocusedView.OnKeyUp(e);
		}

		/// <summary>
		/// On every move over a pane other than the focused one, or over no pane, the focused view
		/// gets OnMouseLeave. The method returns false when no pane is under the point, and
		/// otherwise the pane's own result.
		/// </summary>
		internal bool RouteMouseMove(MouseEventArgs e)
		{
			View v = GetSplitAtPoint(e.X, e.Y);
			if(v != FocusedView)
			{
				FocusedView.OnMouseLeave();
			}
			return (v == null) ? (false) : (v.OnMouseMove(e));
		}

		internal void RouteMouseHover(Point pt)
		{
			View v = GetSplitAtPoint(pt.X, pt.Y);
			if(v != null)
			{
				v.OnSetCursor(pt);
			}
		}

		/// <summary>
		/// Unlike the other mouse events, a wheel event outside every pane falls back to the
		/// focused view.
		/// </summary>
		internal void RouteMouseWheel(MouseEventArgs e)
		{
			View v = GetSplitAtPoint(e.X, e.Y);
			if(v == null)
			{
				v = _focusedView;
			}
			v.OnMouseWheel(e);
		}

		internal void RouteMouseDown(MouseEventArgs e)
		{
			View v = GetSplitAtPoint(e.X, e.Y);

			if(v != null)
			{
				v.OnMouseDown(e);
			}
		}

		internal void RouteMouseUp(MouseEventArgs e)
		{
			View v = GetSplitAtPoint(e.X, e.Y);
			
			if(v != null)
			{
				v.OnMouseUp(e);
			}
		}

		/// <summary>
		/// Calls OnGotFocus on every view, not only the focused one.
		/// </summary>
		internal void ResetAllViewStates()
		{
			foreach(View v in Splits)
			{
				v.OnGotFocus();
			}
		}

		internal void RouteClick(Point pt)
		{
			View v = GetSplitAtPoint(pt.X, pt.Y);
			if(v != null)
			{
				v.OnClick(pt);
			}
		}

		internal void RouteMouseDrag(Point pt)
		{
			View v = GetSplitAtPoint(pt.X, pt.Y);
			if(v != null)
			{
				v.OnMouseDrag(pt);
			}
		}

		internal void PaintSplits(PaintEventArgs e)
		{
			foreach(View v in Splits)
			{
				v.OnPaint(e);
			}
		}

		internal void ApplyStyleToViews(object sender, C1.Win.C1TrueDBGrid.Styles.AttributeFlagsEventArgs e)
		{
			foreach(View v in Splits)
			{
				v.OnStyleChange(sender, e);
			}
		}

		internal void UpdateColumns(C1DataColumnCollection e)
		{
			foreach(View v in Splits)
			{
				v.OnListChangeInitialized(e);
			}
		}

		internal void ReloadAllViews()
		{
			foreach(View v in Splits)
			{
				v.OnListChangeCompleted();
			}
		}

		/// <summary>
		/// Each view gets ChangeRowHeight(fontHeight), and a negative extraHeight is stored in
		/// _rowHeight as 0.
		/// </summary>
		internal void SetFrozenColumns(int fontHeight, int extraHeight)
		{
			foreach(View v in Splits)
			{
				v.ChangeRowHeight(fontHeight);
				v._rowHeight = (extraHeight > -1) ? extraHeight : 0;
			}
		}

		internal void ApplyColumnFreeze(int col)
		{
			foreach(View v in Splits)
			{
				v.ChangeRowHeight(col);
			}
		}
		
		internal void SetFlatModeAll(C1.Win.C1TrueDBGrid.FlatModeEnum flat)
		{
			foreach(View v in Splits)
			{
				v.SetFlatMode(flat);
			}
		}

		internal void SetAllowColumnMove(bool draw)
		{
			foreach(View v in Splits)
			{
				v.DrawMarquee = draw;
			}
		}

		/// <summary>
		/// Each view that allows add-new gets ScrollDataByOneRow with its last row index, MaxRows -
		/// 1.
		/// </summary>
		internal void AddNewRowIfAllowed()
		{
			foreach(View v in Splits)
			{
				if(v.AllowAddNew)
				{
					int lastRowIndex = v.MaxRows - 1;
					v.ScrollDataByOneRow(lastRowIndex);
				}
			}
		}

		internal void SetFirstVisibleRow(int val)
		{
			foreach(View v in Splits)
			{
				v.ShowValue(val);
			}
		}

		internal void SetAllowRowSizing(bool show)
		{
			foreach(View v in Splits)
			{
				v.EnableRecordSelectors(show);
			}
		}

		/// <summary>
		/// Every view's UpdateCurrentRow runs even after one returns false. The result is true only
		/// if all of them returned true, and also true for an empty collection.
		/// </summary>
		internal bool AreAllViewsReady()
		{
			bool changed = true;
			foreach(View v in Splits)
			{
				if(!v.UpdateCurrentRow())
				{
					changed = false;
				}
			}			
			return changed;
		}

		internal void ResetAndRefreshViews()
		{
			foreach(View v in Splits)
			{
				v.AdjustCurrentRowValue();
				v.InvalidateRowIndex();
			}
		}

		internal void ApplyPendingLayout()
		{
			foreach(View v in Splits)
			{
				v.GetFormattedDataValues();
			}
		}

		/// <summary>
		/// Works only in MultiSelect mode and returns the pane right of v in the same split row if
		/// it is visible. It returns null at the last column, when that neighbour is hidden (no
		/// further pane is tried), when v is not found, or when MultiSelect is off.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetNextNavigableView(View v)
		{
			if(GridFrame.MultiSelect)
			{
				for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
				{
					for(int j=0; j<Splits.NumOfVerticalSplits; j++)
					{
						if(v == Splits[i,j])
						{
							if(j == Splits.NumOfVerticalSplits - 1)
							{
								return null;
							}

							if(Splits[i,j+1].ViewVisible)
							{
								return Splits[i,j+1];
							}
							else
							{
								return null;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Mirrors GetNextNavigableView but looks at the pane to the left of v.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetPreviousNavigableView(View v)
		{
			if(GridFrame.MultiSelect)
			{
				for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
				{
					for(int j=Splits.NumOfVerticalSplits-1; j>=0; j--)
					{
						if(v == Splits[i,j])
						{
							if(j == 0)
							{
								return null;
							}

							if(Splits[i,j-1].ViewVisible)
							{
								return Splits[i,j-1];
							}
							else
							{
								return null;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Without MultiSelect only the focused view counts. With it, the method finds the focused
		/// view's split row and returns the leftmost visible pane there, or null if none is
		/// visible.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetFirstSelectableView()
		{
			if(!GridFrame.MultiSelect)
			{
				if(FocusedView.ViewVisible)
				{
					return FocusedView;
				}

				return null;
			}

			for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
			{
				for(int j=0; j<Splits.NumOfVerticalSplits; j++)
				{
					if(FocusedView == Splits[i,j])
					{
						for(int k=0; k<Splits.NumOfVerticalSplits; k++)
						{
							if(Splits[i,k].ViewVisible)
							{
								return Splits[i,k];
							}
						}

						return null;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Works like GetFirstSelectableView but scans the focused view's row from the right.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetLastSelectableView()
		{
			if(!GridFrame.MultiSelect)
			{
				if(FocusedView.ViewVisible)
				{
					return FocusedView;
				}

				return null;
			}

			for(int i=0; i<Splits.NumOfHorizontalSplits; i++)
			{
				for(int j=0; j<Splits.NumOfVerticalSplits; j++)
				{
					if(FocusedView == Splits[i,j])
					{
						for(int k=Splits.NumOfVerticalSplits-1; k>=0; k--)
						{
							if(Splits[i,k].ViewVisible)
							{
								return Splits[i,k];
							}
						}

						return null;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Sets focus with no CanLeave check, no OnEnter and no active-split event.
		/// </summary>
		internal void SetFocusedView(View v)
		{
			this._focusedView = v;
		}

		/// <summary>
		/// Returns true at once if v already has focus. Otherwise the old view may refuse through
		/// CanLeave, which leaves focus unchanged and returns false. If it does not refuse, v gets
		/// OnEnter before it is stored, and the frame then raises its active-split change.
		/// </summary>
		internal bool TrySetFocusedView(View v)
		{
			if(this._focusedView != v)
			{
				View oldView = this._focusedView;
				if(oldView != null && !oldView.CanLeave())
				{
					return false;
				}
				if(v != null)
				{
					v.OnEnter();
				}
				this._focusedView = v;
				this.GridFrame.OnActiveSplitChange(EventArgs.Empty);
			}
			return true;
		}

		internal void RefreshAllViewModes()
		{
			foreach(View v in Splits)
			{
				v.RefreshViewMode();
			}
		}

		internal View FocusedView
		{
			get
			{
				return this._focusedView;
			}
		}

		internal bool IsViewLocked
		{
			get
			{
				return (_overridenView == null) ? (false) : (true);
			}
		}
		
		/// <summary>
		/// This write-only property stores the value in the merge flag of the pane at the last
		/// split row, column 0.
		/// </summary>
		internal bool BottomLeftFlag
		{
			set
			{
				Splits[Splits.NumOfHorizontalSplits-1,0]._bDoActualMerging = value;
			}
		}

		/// <summary>
		/// This write-only property stores the value in the vertical merge flag of the pane at row
		/// 0, last split column.
		/// </summary>
		internal bool TopRightFlag
		{
			set
			{
				Splits[0,Splits.NumOfVerticalSplits-1]._bDoActualMergingVert = value;
			}
		}

		/// <summary>
		/// Returns Empty unless the bottom-left pane draws its horizontal sizer.
		/// </summary>
		internal Rectangle BottomLeftSizerRect
		{
			get
			{
				View v = Splits[Splits.NumOfHorizontalSplits-1,0];
				if(v != null && v._bDrawSizerHorz)
				{
					return v._rectSizerHorz;
				}

				return Rectangle.Empty;
			}
		}

		internal Rectangle TopRightSizerRect
		{
			get
			{
				View v = Splits[0,Splits.NumOfVerticalSplits-1];
				if(v != null && v._bDrawSizerVert)
				{
					return v.RectVertSplitSizer;
				}
				
				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// Picks the last pane in collection order with v's HorizIndex and compares it with v, so
		/// the answer depends on the order of Splits; IsLastInColumn does the same with VertIndex.
		/// </summary>
		internal bool IsLastInRow(View v)
		{
			int index = v.HorizIndex;
			View targetView = null;

			foreach(View curView in Splits)
			{
				if(index == curView.HorizIndex)
				{
					targetView = curView;
				}
			}

			return (v == targetView);
		}

		internal bool IsLastInColumn(View v)
		{
			int index = v.VertIndex;
			View targetView = null;

			foreach(View curView in Splits)
			{
				if(index == curView.VertIndex)
				{
					targetView = curView;
				}
			}

			return (v == targetView);
		}

		/// <summary>
		/// Returns the last pane in collection order that shares v's HorizIndex, or null if none
		/// does.
		/// </summary>
		internal View GetLastViewInRow(View v)
		{
			int index = v.HorizIndex;
			View targetView = null;

			foreach(View curView in Splits)
			{
				if(index == curView.HorizIndex)
				{
					targetView = curView;
				}
			}
			return targetView;
		}

		/// <summary>
		/// Removes display columns from the end so the remaining indices stay valid and disposes
		/// each one after it leaves the list. The view is then told that its collection is empty.
		/// </summary>
		internal void ClearAllDisplayColumns()
		{
			foreach(View v in Splits)
			{
				int count = v._displayColumns.Count;
				for(int i=count-1; i>-1; i--)
				{
					C1DisplayColumn dc = v._displayColumns[i];
					v._displayColumns.RemoveAt(i);
					dc.Dispose();
				}
				v.displayCollectionClearedComplete(v._displayColumns);
			}
		}

		internal void RemoveColumnFromViews(C1DataColumn col)
		{
			foreach(View v in Splits)
			{
				v.removeCol(col);
			}
		}

		internal void AddColumnToViews(C1DataColumn dataColumn)
		{
			foreach(View v in Splits)
			{
				v.addCol(dataColumn);
			}
		}

		internal void ExpandGroupRowInViews(int row)
		{
			foreach(View v in Splits)
			{
				v.expandGroupRow(row);
			}
		}

		internal void CollapseGroupRowInViews(int row)
		{
			foreach(View v in Splits)
			{
				v.collapseGroupRow(row);
			}
		}

		internal void CommitAllViews()
		{
			foreach(View v in Splits)
			{
				v.AdjustCurrentRowValue();
			}
		}
	}
}
