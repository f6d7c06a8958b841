/*
 * Routes input, refresh and layout calls from the frame to its grid of split views, and keeps that
 * grid consistent. The views live in the frame's SplitCollection as one flat row-major list, with
 * m_rowCount and m_colCount giving its shape, so the view at row i, column j sits at index
 * i*colCount + j. Every insert or remove must keep that order. Inserting or removing a row or
 * column reshapes the list, reapplies borders and positional names, and realigns scroll offsets.
 * Keyboard input goes to the current view; mouse input goes to the captured view, or else to the
 * view under the pointer.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace C1.Win.C1List.ListBase
{
    //////////////////////////////////////////////////////////////////////////////
    //
    // This class allows the control to create multiple views of the list (split screens).
    // The Views are kept in a 2-d arrangement: a Split can have top and bottom views,
    // left and right views, or both.  When a split is inserted, this class creates new
    // Views based on the existing ones; when a split is removed, the Views are destroyed.
    //
    // Through this class, a view can be determined to be the controller of its vertical or
    // horizontal scroll group, allowing the views of a group to scroll together.
    //
    // This class also keeps the sizes of the views in the dataframe, so that the sizes the
    // user has set are maintained through operations.
    //
    //////////////////////////////////////////////////////////////////////////////

    internal class ViewList
	{
        /// <summary>
        /// reference to the owner of the ViewList
        /// </summary>
        internal Frame m_owner;
        /// <summary>
        /// Same collection object as the frame's m_splits, so every change made here is seen by the
        /// frame.
        /// </summary>
        internal SplitCollection m_splits;
        /// <summary>
        /// Set by SetViewCapture. While non-null, it receives every mouse event regardless of where
        /// the pointer is.
        /// </summary>
        View m_capturedView;
        /// <summary>
        /// Receives keyboard input. The key handlers call it without a null check.
        /// </summary>
        View m_currentView;
		
        //======================================================================
        // ViewList
        //
        // The constructor just creates the required base view and adds that to the internal list
        //======================================================================
		
        internal ViewList(View v, Frame f)
        {
            m_owner = f;
            m_splits = m_owner.m_splits;
            m_splits.Add(v);
            m_currentView = v;
            // Gives the view its positional internal name.
            _renameViews();
        }
		
        //======================================================================
        // viewContaining
        //
        // The ViewList owns the knowledge about the where every view is in the dataframe.  
        // When a user does something to the dataframe, we query the ViewList to see 
        // who is affected.  This function pretty much give the view that should have the mouse
        // event.  There is an alternate requirement that if a view captures the mouse, then
        // that view should get the mouse event
        //======================================================================
		
        private View viewContaining(int x, int y)
        {
            // A captured view wins even when the point lies outside it, so a drag keeps reaching
            // the view that started it.
            if (m_capturedView != null)
            {
                return m_capturedView;
            }
			
            // Views are tested in row-major list order, and the first whose ClientRect contains
            // the point is returned. Returns null when the point lies in no view, for instance in
            // the gaps ComputeViewSize leaves between views.
            foreach(View v in m_splits)
            {
                if (v.ClientRect.Contains(x,y))
                {
                    return v;
                }
            }
            return null;
        }
        //======================================================================
        // _viewContaining
        //
        // same as above, but uses a point as opposed to an x .. y
        //======================================================================
		
        internal View _viewContaining(Point p)
        {
            return viewContaining(p.X, p.Y);
        }
		
        //======================================================================
        // SetViewCapture
        //
        // Just sets the view that should get the mouse events.  VERY IMPORTANT.  If you do
        // not set this view, then things like drag scrolling will not work. (Column sizing, etc)
        //======================================================================
		
        internal void SetViewCapture(View v)
        {
            m_capturedView = v;
        }
		
        //======================================================================
        // ReleaseViewCapture
        //
        // Also VERY IMPORTANT - if this function is not called, then the control will keep
        // the knowledge of which view was the last view that had mouse capture.  This will
        // cause the control to behave oddly when you switch windows and then come back
        //======================================================================
		
        internal void ReleaseViewCapture()
        {
            m_capturedView = null;
        }
		
        //======================================================================
        // RefreshColumn
        //
        // For every view, refresh a column.  This refreshes all records in the column
        //======================================================================
		
        internal void RefreshColumn(C1DataColumn dc)
        {
            foreach(View v in m_splits)
            {
                v.RefreshCol(dc);
            }
        }
		
        //======================================================================
        // RefreshCell
        //
        // For every view, refresh a postion in the dataframe 
        //======================================================================
        internal void RefreshCell(C1DataColumn dc)
        {
            // Refreshes the whole column dc in every view, the same work as RefreshColumn.
            foreach(View v in m_splits)
            {
                v.RefreshCol(dc);
            }
        }

		/// <summary>
		/// Refreshes only the cell at row in column dc, in each view.
		/// </summary>
		internal void RefreshCell(int row, C1DataColumn dc)
		{
            foreach(View v in m_splits)
            {
				v.RefreshCell( row, dc );
            }
		}
		
        //======================================================================
        // RefreshRow
        //
        // For every view, refresh a row
        //======================================================================
		
        internal void RefreshRow(int row)
        {
            foreach(View v in m_splits)
            {
                v.RefreshRow(row);
            }
        }
		
        //======================================================================
        // AddRow
        //
        // For every view, Add a row
        //======================================================================
        internal void AddRow(int row)
        {
            foreach(View v in m_splits)
            {
                v.AddRow(row);
            }
        }
		
        /// <summary>
        /// Removes row from every view, mirroring AddRow.
        /// </summary>
        internal void RemoveRow(int row)
        {
            foreach(View v in m_splits)
            {
                v.RemoveRow(row);
            }
        }
		
        //======================================================================
        // setDirty
        //
        // For every view, show on the record selector that the row is dirty (has changes made)
        // and refreshes the column, just in case the dirty flag makes any column change
        // boldness.  Therefore setting the dirty flag with most column definitions will simply
        // refresh.
        //======================================================================
		
        internal void setDirty(int row, C1DataColumn dc)
        {
            // The record selector is marked first, then the whole column is refreshed in the same
            // view.
            foreach(View v in m_splits)
            {
                v.dirtyRecordSelector(row);
                v.RefreshCol(dc);
            }
        }
		
        //======================================================================
        // setButton
        //
        // For every view, set wether or not the button should show on the grid
        //======================================================================
		
        internal void setButton(C1DataColumn dc, bool bval)
        {
            foreach(View v in m_splits)
            {
                v.setButton(dc, bval);
            }
        }
		
        //======================================================================
        // INSERT VERTICAL VIEW
        //
        // Split a window on the Y split button (top/bottom)
        // 1) create a new view for every column of views, based on the row above the
        // insert position, in a new vertical scroll group.
        // 2) Add the views to the correct position in our internal list of views.
        // 3) Reset the borders and names of the views.
        // 4) Get every view syncing (only active for multiple left right splits)
        //======================================================================

        internal void InsertVertView(int idx)
        {
            // Turns off AllowVerticalSplit on the top-right view before the grid grows.
            AllowVertSplit = false;

            int originalColCount = m_splits.m_colCount;
            int originalRowCount = m_splits.m_rowCount;
            // The row count grows before any insert. The column count is unchanged, so [row, col]
            // lookups of existing views still land on the same views.
            m_splits.m_rowCount = originalRowCount + 1;

            // The new row gets a vertical scroll group one above the highest in use, so it scrolls
            // vertically apart from every existing row. Example: with groups 0 and 1 in use, the
            // new views get group 2.
            int maxScrollGroup = 0;
            foreach (View v in m_splits)
                maxScrollGroup = Math.Max(maxScrollGroup, v.m_vertScrollGroup);
            maxScrollGroup++;
            // The new row copies the row above the insert position. Inserting at the top (idx 0)
            // copies row 0 instead.
            int referenceRow = idx - 1;
            if(idx == 0) 
                referenceRow = 0;
			
            // All clones are made before any insert, so m_splits[referenceRow, i] still reads the
            // old layout while cloning.
            ArrayList viewsToInsert = new ArrayList();
            for (int i = 0; i < originalColCount; i++)
            {
                View baseView = m_splits[referenceRow, i];
                View clonedView = m_owner.CreateView(baseView);
                
                clonedView.m_vertScrollGroup = maxScrollGroup;
                viewsToInsert.Add(clonedView);
            }
			
            for (int i = 0; i < originalColCount; i++)
            {
                // Row-major position. With 3 columns and idx 1, the clones go to indexes 3, 4 and
                // 5, in front of the old row 1.
                int pos = originalColCount * idx + i;
                View v = (View)viewsToInsert[i];
                m_splits.Insert(pos, v);
            }
			
            // Borders and names depend on grid position, so both are recomputed for the new shape.
            // Afterwards each horizontal scroll group copies its controller's offset.
            _addViewBorders();
            _renameViews();		
			
            syncHorzScroll();
        }
		
        /// <summary>
        /// Sets the height of every view in row idx. Positions are left for ComputeViewSize.
        /// </summary>
        internal void SetVertHeight(int idx, int height)
        {
            for (int i = 0; i < m_splits.m_colCount; i++)
            {
                Split s = m_splits[idx, i];
                Rectangle r = s.ClientRect;
                r.Height = height;
                s.ClientRect = r;
            }
        }
		
        internal void RemoveVertView(int idx)
        {
            // Index of the row's first view in the flat list.
            int firstPos = m_splits.m_colCount * idx;
			
            bool isCurrentView = false;
            // Every view of the row is disposed first, noting whether it was the current view.
            // Removal comes afterwards, so the [idx, i] lookups here still see the full row.
            for (int i=0; i < m_splits.m_colCount; i++)
            {
                View retView = m_splits[idx, i];
                if (retView == m_currentView)
                    isCurrentView = true;
                retView.Dispose();
            }
			
            // Each RemoveAt shifts the next view of the row down to firstPos, so removing at the
            // same index colCount times deletes the whole row.
            for (int i = 0; i < m_splits.m_colCount; i++)
            {
                m_splits.RemoveAt(firstPos);
            }
			
			
            // When the top row goes, the new top row has no row above it, so its Top border is
            // cleared.
            if (idx == 0)
            {
                for (int i = 0; i < m_splits.m_colCount; i ++)
                {
                    m_splits[0, i].BorderSide = m_splits[0, i].BorderSide & (~Border3DSide.Top);
                }
            }
			
            // ResetCurrentView only swaps the reference. Unlike SetCurrentView, there is no cell
            // refresh and no NotifySplitChange here.
            if (isCurrentView)
            {
                ResetCurrentView(m_splits[0]);
            }
			
            // The row count is lowered only after the views are gone. Then names are redone and
            // the frame is notified.
            m_splits.m_rowCount--;
            _renameViews();		
			
            m_owner.NotifySplitRemoved(EventArgs.Empty);
        }
		
        /// <summary>
        /// Rebuilds every view's Border3DSide from scratch. Each pair of side-by-side views gets
        /// Right and Left, and each pair of stacked views gets Bottom and Top. Example 2x2: [0,0]
        /// Right|Bottom, [0,1] Left|Bottom, [1,0] Right|Top, [1,1] Left|Top.
        /// </summary>
        internal void _addViewBorders()
        {
            int count = m_splits.Count;
            int rowCount = m_splits.m_rowCount;
            int colCount = m_splits.m_colCount;
            for (int i = 0; i < count; i ++)
                m_splits[i].BorderSide = 0;
			
            for (int i = 0; i < rowCount; i++)
            {
                // Plain assignment rather than |=, so in a single-column grid every view still
                // ends with a Right border.
                m_splits[i, 0].BorderSide = Border3DSide.Right;
                for (int j = 0; j < colCount-1; j++)
                {
                    m_splits[i, j].BorderSide |= Border3DSide.Right;
                    m_splits[i, j+1].BorderSide |= Border3DSide.Left;
                }
            }
			
            for (int i = 0; i < rowCount-1; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    m_splits[i, j].BorderSide |= Border3DSide.Bottom;
                    m_splits[i+1, j].BorderSide |= Border3DSide.Top;
                }
            }
        }
		
        //======================================================================
        // INSERT HORIZONTAL VIEW
        //
        // Split the window on the X split button (left/right)
        // 1) create a new view for every row of views, based on the column left of the
        //  insert position, in a new horizontal scroll group.
        // 2) Add the views to the correct position in our internal list of views.
        // 3) Reset the borders and names of the views.
        // 4) Get every view syncing (only active for multiple up down splits)
        //======================================================================

        internal void InsertHorzView(int idx)
        {
            // Turns off AllowHorizontalSplit on the bottom-left view before the grid widens.
            AllowHorzSplit = false;
            // The new column gets a horizontal scroll group one above the highest in use, so it
            // scrolls sideways apart from the existing columns.
            int maxScrollGroup = 0;
            foreach (View v in m_splits)
                maxScrollGroup = Math.Max(maxScrollGroup, v.m_horzScrollGroup);
            maxScrollGroup++;
			
            // origColCount already holds the column count after widening. It is stored at once so
            // the row-major arithmetic below uses the wider stride.
            int origColCount = m_splits.m_colCount + 1;
            int rowCount = m_splits.m_rowCount;
            m_splits.m_colCount = origColCount;
            
			// referenceCol is a flat list index, not a column number. It starts at the view left
			// of the insert point (index 0 when idx is 0) and steps by the new stride each row.
			int referenceCol = idx - 1;
            int baseCol = origColCount;
            if(idx == 0)
                referenceCol = 0;
							
            // Trace with 2 columns widening to 3 and idx 1: row 0 clones index 0 and inserts at 1.
            // Row 1 then starts at index 3, so it clones index 3 (its column 0) and inserts at 4.
            // The base view is read before each insert, so it is always the original neighbour.
            for (int i = 0; i < rowCount; i++)
            {
                int pos = origColCount * i + idx;
                View baseView = m_splits[referenceCol];
                View insert = m_owner.CreateView(baseView);
                insert.m_horzScrollGroup = maxScrollGroup;
                m_splits.Insert(pos, insert);
                referenceCol += baseCol;
            }

            // Borders and names are recomputed for the new shape, and each vertical scroll group
            // is then aligned to its controller.
            _addViewBorders();

            _renameViews();		

            syncVertScroll();
        }
		
        internal void RemoveHorzView(int idx)
        {
            // The column count drops first, so pos uses the narrower stride. Example with 3
            // columns removing idx 1: row 0 removes index 1, after which row 1's column 1 sits at
            // 2*1+1 = 3.
            m_splits.m_colCount--;
            bool isCurrentView = false;
			
            for (int i = 0; i < m_splits.m_rowCount; i++)
            {
                int pos = m_splits.m_colCount * i + idx;
                if (m_currentView == m_splits[pos])
                    isCurrentView = true;
                // Each view is disposed and removed in the same step, row by row.
                m_splits[pos].Dispose();
                m_splits.RemoveAt(pos);
            }
			
            // Unlike RemoveVertView, this goes through SetCurrentView, which refreshes cells and
            // raises the split change notification.
            if (isCurrentView)
                SetCurrentView(m_splits[0]);
			
            _renameViews();		
			
            m_owner.NotifySplitRemoved(EventArgs.Empty);
        }
		
        /// <summary>
        /// Rebuilds every view's internal name as "Split[row,col]" from its current position. A
        /// user name that begins with "Split[" is cleared, leaving only the rebuilt internal name.
        /// </summary>
        internal void _renameViews()
        {
            for (int j = 0; j < m_splits.m_colCount; j++)
            {
                for (int i = 0; i < m_splits.m_rowCount; i++)
                {
                    string retString = "Split[" + i.ToString(CultureInfo.InvariantCulture) +
                        "," + j.ToString(CultureInfo.InvariantCulture) + "]";
					
                    Split retSplit = m_splits[i, j];
                    retSplit.m_internalName = retString;
                    if (retSplit.m_name.IndexOf("Split[") == 0)
                        retSplit.m_name = String.Empty;
                }
            }
        }
		
        /// <summary>
        /// Sets the width of every view in column idx. Positions are left for ComputeViewSize.
        /// </summary>
        internal void SetHorzWidth(int idx, int width)
        {
            for (int i = 0; i < m_splits.m_rowCount; i++)
            {
                View v = m_splits[i, idx];
                Rectangle r = v.ClientRect;
                r.Width = width;
                v.ClientRect = r;
            }
        }
		
        /// <summary>
        /// Applies a width and visibility for column dc to every other view sharing v2's horizontal
        /// scroll group, so the column lines up across stacked views. Each such view is resized
        /// and, if its right column's offset has gone negative, its right column is pulled back.
        /// Its cached left and right columns are then reset to -1 and it is repainted. Apart from
        /// its spring ratio, v2 itself is not changed here.
        /// </summary>
        internal void adjustViewColWidth(View v2, C1DataColumn dc, int width, bool visible)
        {
            int srch = v2.m_horzScrollGroup;
            foreach (View v1 in m_splits)
            {
                if (srch == v1.m_horzScrollGroup && v1 != v2)
                {
                    C1DisplayColumn dispCol;
                    dispCol = v1.m_columns[dc];
                    dispCol.m_visible = visible;
                    dispCol.m_size.Width = width;
                    v1.OnSize();
                    if(v1.getRightColOffset(v1.getRightCol()) < 0)
                    {
                        v1.adjustRightCol(v1.getRightCol());
                    }
                    v1.m_leftColumn = v1.m_rightColumn =  -1;
                    v1.InvalidateClientRect();
                    if(v1._springMode)
                        v1.CalcSpringColumnRatio();
                }
            }
            if(v2._springMode)
                v2.CalcSpringColumnRatio();
        }
		
        /// <summary>
        /// Lays out the view rectangles inside frameRect row by row. Each row's height is its
        /// first-column height scaled by frameRect.Height / sum(height + 5), and the last row runs
        /// to the frame's bottom edge. Widths are kept; views go left to right with a 5-pixel gap,
        /// none after a zero-width view. Example: frame height 200 with rows 95 and 95 gives ratio
        /// 1. Row 0 is 95 high, and row 1 starts 100 lower and gets the remaining 100.
        /// </summary>
        internal void ComputeViewSize(Rectangle frameRect)
        {
            Rectangle r = frameRect;
            int spaceThickness = 5;
            int borderThickness = 5;
            // Each row adds 5 to this sum, so it is positive whenever there is at least one row
            // and the ratio below never divides by zero.
            double adjustment = 0;
            for (int i = 0; i < m_splits.m_rowCount; i++)
            {
                adjustment += (m_splits.GetBaseView(i, 0).ClientRect.Height + borderThickness);
            }
            // The integer Height divided by the double sum gives a fractional ratio, not a
            // truncated one.
            double ratio = frameRect.Height / adjustment;
            for (int i = 0; i < m_splits.m_rowCount; i++)
            {
                View v = m_splits.GetBaseView(i, 0);
                r.Height = i == m_splits.m_rowCount - 1 ? frameRect.Y + frameRect.Height - r.Y : 
                    (int)(v.ClientRect.Height * ratio);
				
                for (int j = 0; j < m_splits.m_colCount; j++)
                {
                    v = m_splits.GetBaseView(i, j);
                    r.Width = v.ClientRect.Width;
                    v.ClientRect = r;
                    // Exact-mode views record their laid-out width as the split size that
                    // AdjustViewWidths shares space by.
                    if (v._splitSizeMode == SizeModeEnum.Exact)
                        v._splitSize = r.Width;
					
                    int offset = (r.Width == 0) ? 0 : spaceThickness;

                    r.Offset(r.Width + offset, 0);
					
                }				
                // The next row starts back at the left edge, below this row and one border.
                r.X = frameRect.X;
                r.Offset(0, r.Height + borderThickness);
            }
        }
		
        /// <summary>
        /// Sums the total column width of the views in row 0 only, one per column of splits.
        /// </summary>
        internal int GetViewWidth()
        {
            int viewWidth = 0;
			
            //get the width of the first row of views
            for(int i = 0; i < m_splits.m_colCount; i++)
            {
                View ptV = m_splits.GetBaseView(0,i);
                viewWidth += ptV.getColTotalWidth();
            }
			
            return viewWidth;
        }
        
        /// <summary>
        /// Sums m_rowTotalHeight of the views in column 0 only, one per row of splits.
        /// </summary>
        internal int GetViewHeight()
        {
            int viewHeight = 0;
			
            //get the height of the first column of views
            for(int i = 0; i < m_splits.m_rowCount; i++)
            {
                View v;
                v = m_splits.GetBaseView(i, 0);
                viewHeight += v.m_rowTotalHeight;
            }
			
            return viewHeight;
        }
		
        /// <summary>
        /// Shares the data area's width among the split columns. Row 0 decides each column's width,
        /// which is then applied to the whole column before laying out with ComputeViewSize.
        /// Non-Exact columns keep their current client width. Exact columns split what is left in
        /// proportion to _splitSize, rounded to nearest, and the last column takes the remainder if
        /// it is Exact.
        /// </summary>
        internal void AdjustViewWidths()
        {
            int borderThickness = 5;
			
			
            //the very basic non adjustable view
            if (m_splits.m_colCount == 1)
            {
                for (int j = 0; j < m_splits.m_rowCount; j++)
                {
                    View retView = m_splits.GetBaseView(j,0);
                    //the client rect for a view should ALWAYS extend beyond the right side
                    //because there are no views after this one - they're supposed to extend the
                    //rect
                    Rectangle retRect = retView.ClientRect;
                    retRect.Width = m_owner.m_dataRect.Width;
                    retView.m_clientRect = retRect;
                }
                return;
            }
            View v;
            int total = 0;
            int normalWidth = 0;
            int zeroWidthCount = 0;
            for (int i = 0; i < m_splits.m_colCount; i ++)
            {
				
                v = m_splits.GetBaseView(0, i);
                if(v._splitSizeMode != SizeModeEnum.Exact)
                {
                    int clientWidth = v.getSplitClientWidth();
                    // A zero-width column adds back one border width, matching ComputeViewSize,
                    // which puts no gap after a zero-width view.
                    if(clientWidth == 0) zeroWidthCount += borderThickness;
                    total += clientWidth;
                }
                else
                {
                    normalWidth += v._splitSize;
                }
            }

            // Example: data width 405 and 3 columns, with column 0 non-Exact at 100 and columns 1
            // and 2 Exact with sizes 100 and 300. Remaining is 405 - 10 - 100 = 295. Column 1 gets
            // (int)(100/400*295 + 0.5) = 74, leaving 221, and column 2, being last, gets 221.
            int remainingWidth = m_owner.m_dataRect.Width - borderThickness * (m_splits.m_colCount - 1)
				- total + zeroWidthCount;
            int running = remainingWidth;
            for (int i = 0; i < m_splits.m_colCount; i ++)
            {
                int newVal;

                v = m_splits.GetBaseView(0,i);
                newVal = 0;
                if(v._splitSizeMode == SizeModeEnum.Exact)
                {
                    // Once running reaches 0, any later Exact column gets width 0.
                    if(running > 0)
                    {
                        newVal = (int)((float)v._splitSize/(float)normalWidth*(float)remainingWidth + 0.5);
                        // Caps a share at what remains and gives the last column the whole
                        // remainder, so rounding leaves no pixels unassigned.
                        if(newVal > running || i == m_splits.m_colCount - 1)
                            newVal = running;
                    }
                    running -= newVal;
                }
                else
                {
                    newVal = v.getSplitClientWidth();
                }
                for (int j = 0; j < m_splits.m_rowCount; j++)
                {
                    v = m_splits.GetBaseView(j, i);
                    Rectangle r = v.ClientRect;
                    r.Width = newVal;
                    v.ClientRect = r;
                }
            }
            ComputeViewSize(m_owner.m_dataRect);
            return;
        }
		
        /// <summary>
        /// Rescales row heights to the data area. Each row's share is its column-0 height over the
        /// sum of those heights, times the height left after borders, rounded; the last row takes
        /// the remainder. Example: height 305 with rows 100 and 200 leaves 300, so row 0 gets 100
        /// and row 1 gets 200. When all heights are 0, every row gets 0 except the last, which gets
        /// all 300.
        /// </summary>
        internal void AdjustViewHeights()
        {
            Rectangle m_dataRect = m_owner.m_dataRect;
            int borderThickness = 5;
            int matteSize = 0;
            for (int i = 0; i < m_splits.m_rowCount; i ++)
            {
                matteSize += m_splits.GetBaseView(i, 0).ClientRect.Height;
            }
            int remainingHeight = m_dataRect.Height - borderThickness * (m_splits.m_rowCount - 1);
            int running = remainingHeight;
            for (int i = 0; i < m_splits.m_rowCount; i ++)
            {
                int newVal = matteSize == 0 ? 0 : (int)((float)m_splits.GetBaseView(i, 0).ClientRect.Height/
                    (float)matteSize*(float)remainingHeight + 0.5);
                if(newVal > running || i == m_splits.m_rowCount - 1)
                    newVal = running;
                running -= newVal;
                for (int j = 0; j < m_splits.m_colCount; j++)
                {
                    View v = m_splits.GetBaseView(i, j);
                    Rectangle r = v.ClientRect;
                    r.Height = newVal;
                    v.ClientRect = r;
                }
            }
            ComputeViewSize(m_dataRect);		}
		
        /// <summary>
        /// Rescales only the axis whose size changed, then lays out again in newRect. The Adjust
        /// methods already lay out in the data area, so this last pass is what places the views in
        /// newRect.
        /// </summary>
        internal void ComputeViewSize(Rectangle oldRect, Rectangle newRect)
        {
            if (newRect.Width - oldRect.Width != 0)
            {
                AdjustViewWidths();
            }
			
            if (newRect.Height - oldRect.Height != 0)
            {
                AdjustViewHeights();
            }
			
            ComputeViewSize(newRect);
        }
		
        internal void OnSizeChanged()
        {
            foreach(View v in m_splits)
            {
                v.OnSize();
            }
        }
		
        /// <summary>
        /// Stores size and mode on every view of split column colIdx.
        /// </summary>
        internal void SetSplitSize(int colIdx, int size, SizeModeEnum sm)
        {
            for (int j = 0; j < m_splits.m_rowCount; j++)
            {
                View v = m_splits.GetBaseView(j, colIdx);
                v._splitSize = size;
                v._splitSizeMode = sm;
            }			
        }
        
        /// <summary>
        /// Finds target's column and stores size and mode on every view in it. Stops at the first
        /// match, and does nothing when target isn't in the grid.
        /// </summary>
        internal void SetSplitSize(View target, int size, SizeModeEnum sm)
        {
            for (int j = 0; j < m_splits.m_rowCount; j++)
            {
                for (int k = 0; k < m_splits.m_colCount; k++)
                {
                    if (target == m_splits.GetBaseView(j,k))
                    {
                        for (int i = 0; i < m_splits.m_rowCount; i ++)
                        {
                            View v = m_splits.GetBaseView(i, k);
                            v._splitSize = size;
                            v._splitSizeMode = sm;
                        }
                        return;
                    }
                }
            }			
        }
		
        /// <summary>
        /// Key events go to the current view with no null check, so a current view must be set.
        /// </summary>
        internal void OnKeyDown(KeyEventArgs e)
        {
            View v = this.CurrentView;
            v.OnKeyDown(e);
        }
        internal void OnKeyPress(KeyPressEventArgs e)
        {
            View v = this.CurrentView;
            v.OnKeyPress(e);
        }
        internal void OnKeyUp(KeyEventArgs e)
        {
            View v = this.CurrentView;
            v.OnKeyUp(e);
        }
		
		
        /// <summary>
        /// The current view drops its popup whenever the event goes elsewhere, including when no
        /// view is under the pointer. Returns false when no view takes the event, otherwise that
        /// view's result.
        /// </summary>
        internal bool OnMouseMove(MouseEventArgs e)
        {
            View v = viewContaining(e.X, e.Y);
            if (v != CurrentView)
                CurrentView.RemovePopup();
			
            return v != null && v.OnMouseMove(e);
        }
        internal void OnMouseHover(Point p)
        {
            View v = viewContaining(p.X, p.Y);
            if(v != null)
                v.OnMouseHover(p);
        }
        /// <summary>
        /// Falls back to the current view when the pointer is over no view, so the wheel still
        /// reaches a view.
        /// </summary>
        internal void OnMouseWheel(MouseEventArgs e)
        {
            View v = viewContaining(e.X, e.Y);
            if(v == null)
                v = m_currentView;
            v.OnMouseWheel(e);
        }
		
        internal void OnMouseDown(MouseEventArgs e)
        {
            View v = viewContaining(e.X, e.Y);
            if(v != null)
            {
                v.OnMouseDown(e);
            }
        }
        internal void OnMouseUp(MouseEventArgs e)
        {
            	View v = viewContaining(e.X, e.Y);
			if(v != null)
			{
				v.OnMouseUp(e);
			}
        }
        /// <summary>
        /// Sent to every view, not only the one last under the pointer.
        /// </summary>
        internal void OnMouseLeave()
        {
            foreach (View v in m_splits)
            {
                v.OnMouseLeave();
            }
        }
        internal void OnClick(Point p)
        {
            View v = viewContaining(p.X, p.Y);
            if(v != null)
                v.OnClick(p);
        }
        internal void OnDoubleClick(Point p)
        {
            View v = viewContaining(p.X, p.Y);
            if(v != null)
                v.OnDoubleClick(p);
        }
        /// <summary>
        /// Every view paints with the same event arguments, in list order.
        /// </summary>
        internal void OnPaint(PaintEventArgs e)
        {
            foreach(View v in m_splits)
                v.OnPaint(e);
        }
        internal void OnCaptionStyleChanged(object sender, C1.Win.C1List.Styles.StyleEventArgs e)
        {
            foreach(View v in m_splits)
                v.OnCaptionStyleChanged(sender, e);
        }

        internal void InitializeColumns(C1DataColumnCollection gridCols)
        {
            foreach(View v in m_splits)
            {
                v.InitializeColumns(gridCols);
            }
        }
		
        //======================================================================
        // Initialize the rows everywhere
        //======================================================================
		
        internal void InitializeRows(int nRows, int rowpos)
        {
            // A negative rowpos makes row 0 current in each view.
            foreach(View v in m_splits)
            {
                v.InitializeRows(nRows);
                v.m_currentRow = rowpos > -1 ? rowpos : 0;
            }
        }
        internal void InitializeRows(int nRows)
        {
            foreach(View v in m_splits)
            {
                v.InitializeRows(nRows);
            }
        }
        internal void SetBorderStyle(BorderStyle b)
        {
            foreach(View v in m_splits)
            {
                v.BorderStyle = b;
            }
        }
		
        internal void SetAlternatingRow(bool b)
        {
            foreach(View v in m_splits)
            {
                v._bAlternatingRows = b;
            }
        }
		
        internal void ForceTopRow(int row)
        {
            foreach(View v in m_splits)
            {
                v.forceTopRow(row);
            }	
        }
		
        internal void SetCurrentRowIndex(int newrow)
        {
            foreach(View v in m_splits)
            {
                v.SetCurrentRowIndex(newrow);
            }
        }
		
        internal void SetAddNewMode(bool addnew)
        {
            foreach(View v in m_splits)
            {
                v.adjustAddNew(addnew);
            }
        }
        internal void OnLeave()
        {
            foreach(View v in m_splits)
            {
                v.OnLeave();
            }
        }
		
        //======================================================================
        // tabNextSplit
        //======================================================================
        internal View tabNextSplit(View v)
        {
            // Moves only rightwards within the same row. Returns null at the last column, when
            // tabbing across splits is off, or when v isn't in the grid.
            if (m_owner.m_tabAcrossSplits)
            {
                for (int i = 0; i < m_splits.m_rowCount; i ++)
                {
                    for (int j = 0; j < m_splits.m_colCount; j++)
                    {
                        if(v == m_splits[i, j])
                        {
                            if (j == m_splits.m_colCount - 1)
                                return null;
                            else
                                return m_splits[i, j + 1];
                        }
                    }
                }
            }
            return null;		}
		
        //======================================================================
        // tabPrevSplit
        //======================================================================
		
        internal View tabPrevSplit(View v)
        {
            // Mirror of tabNextSplit moving left. Returns null at column 0, when tabbing across
            // splits is off, or when v isn't in the grid.
            if (m_owner.m_tabAcrossSplits)
            {
                for (int i = 0; i < m_splits.m_rowCount; i ++)
                {
                    for (int j = m_splits.m_colCount - 1; j >= 0; j--)
                    {
                        if(v == m_splits[i, j])
                        {
                            if(j == 0)
                                return null;
                            else
                                return m_splits[i, j - 1];
                        }
                    }
                }
            }
            return null;
        }
		
        //======================================================================
        // tabFirstSplit
        //======================================================================

        internal View tabFirstSplit()
        {
            // Without tabbing across splits, the current view is the only candidate, or null when
            // it can't take focus.
            if (!m_owner.m_tabAcrossSplits)
            {
                if(!this.CurrentView.m_allowFocus)
                    return null;
                return this.CurrentView;
            }
			
            // With tabbing across splits, returns the leftmost focusable view in the current
            // view's row, or null if no view there can take focus.
            for (int i = 0; i < m_splits.m_rowCount; i ++)
            {
                for (int j = 0; j < m_splits.m_colCount; j++)
                {
                    if (this.CurrentView == m_splits[i, j])
                    {
                        for (int k = 0; k < m_splits.m_colCount; k++)
                        {
                            if(m_splits[i, k].m_allowFocus)
                                return m_splits[i, k];
                        }
                        return null;
                    }
                }
            }
            return null;		}
		
        //======================================================================
        // tabLastSplit
        //======================================================================
		
        internal View tabLastSplit()
        {
            // Same rule as tabFirstSplit when tabbing across splits is off.
            if (!m_owner.m_tabAcrossSplits)
            {
                if(!this.CurrentView.m_allowFocus)
                    return null;
                return this.CurrentView;
            }			
            // Same search as tabFirstSplit, starting from the right end of the current view's row.
            for (int i = 0; i < m_splits.m_rowCount; i ++)
            {
                for (int j = 0; j < m_splits.m_colCount; j++)
                {
                    if (this.CurrentView == m_splits[i, j])
                    {
                        for (int k = m_splits.m_colCount - 1; k >= 0; k--)
                        {
                            if(m_splits[i, k].m_allowFocus)
                                return m_splits[i, k];
                        }
                        return null;
                    }
                }
            }
            return null;			}
		
        /// <summary>
        /// Swaps the current view without refreshing cells or notifying the frame.
        /// </summary>
        internal void ResetCurrentView(View v)
        {
            m_currentView = v;
        }
		
        /// <summary>
        /// Moves each view's current column to the first one found by nextColumn(0). A view whose
        /// search returns a negative index keeps its column.
        /// </summary>
        internal void ResetColumnIndex()
        {
            foreach(View v in m_splits)
            {
                int ind = v.nextColumn(0);
                if (ind >= 0)
                    v.setCurrentColumn(ind);
            }
        }
		
        /// <summary>
        /// Does nothing when v is already current. Otherwise the old and new current cells are
        /// refreshed, the old view stops auto-scrolling, and the frame is notified. Always returns
        /// true.
        /// </summary>
        internal bool SetCurrentView(View v)
        {
            if (m_currentView != v)
            {
                if (m_currentView != null)
                {
                    m_currentView.RefreshCell();
                    m_currentView.StopAutoScroll();
                }
                if (v != null)
                    v.RefreshCell();
                m_currentView = v;
                m_owner.NotifySplitChange(EventArgs.Empty);
            }
            return true;
        }

        internal View CurrentView
        {
            get
            {
                return m_currentView;
            }
        }

        internal bool ViewCaptured
        {
            get
            {
                return m_capturedView != null;
            }
        }

        /// <summary>
        /// Write-only, and applies only to the bottom-left view.
        /// </summary>
        internal bool AllowHorzSplit 
        {
            set
            {
                m_splits[m_splits.m_rowCount-1, 0].AllowHorizontalSplit = value;
            }
        }
		
        /// <summary>
        /// Write-only, and applies only to the top-right view.
        /// </summary>
        internal bool AllowVertSplit
        {
            set
            {
                m_splits[0, m_splits.m_colCount-1].AllowVerticalSplit = value;
            }
        }

        /// <summary>
        /// The split sizer rectangle of the bottom-left view, or Rectangle.Empty when it has none.
        /// </summary>
        internal Rectangle HorzSizer
        {
            get
            {
                View v = m_splits[m_splits.m_rowCount-1, 0];
                return v != null && v.hasHorzSplitSizer ? v.RectHorzSplitSizer : Rectangle.Empty;
            }
        }

        /// <summary>
        /// The split sizer rectangle of the top-right view, or Rectangle.Empty when it has none.
        /// </summary>
        internal Rectangle VertSizer
        {
            get
            {
                View v = m_splits[0, m_splits.m_colCount-1];
                return v != null && v.hasVertSplitSizer ? v.RectVertSplitSizer : Rectangle.Empty;
            }
        }
        /// <summary>
        /// A group's controller is the last view in list order that belongs to it, since each match
        /// overwrites primaryPanner. Example: groups [0, 1, 0, 1] make views 2 and 3 the
        /// controllers.
        /// </summary>
        internal bool isVertGroupController(View v)
        {
            int srch = v.getVertSplitGroup();
            View primaryPanner = null;
            
            foreach (View v2 in m_splits)
            {
                if (srch == v2.getVertSplitGroup())
                    primaryPanner = v2;
            }
			
            return v == primaryPanner;
        }
		
        /// <summary>
        /// Same last-match rule for horizontal groups, using m_horzScrollGroup.
        /// </summary>
        internal bool isHorzGroupController(View v)
        {
            int srch = v.m_horzScrollGroup;
            View primaryPanner = null;
			
            foreach(View v2 in m_splits)
            {
                if (srch == v2.m_horzScrollGroup)
                    primaryPanner = v2;
            }
			
            return v == primaryPanner;			}
		
        /// <summary>
        /// Each group's controller pushes its vertical offset to the other views of its group.
        /// </summary>
        internal void syncVertScroll()
        {
            foreach(View v in m_splits)
            {
                if (isVertGroupController(v))
                {
                    int group = v.getVertSplitGroup();
                    syncVertScrollGroup(group, v);
                }
            }
        }
		
        /// <summary>
        /// Each horizontal group's controller pushes its horizontal offset to the other views of
        /// its group.
        /// </summary>
        internal void syncHorzScroll()
        {
            foreach(View v in m_splits)
            {
                if (isHorzGroupController(v))
                {
                    int group = v.m_horzScrollGroup;
                    syncHorzScrollGroup(group, v);
                }
            }
        }
		
        /// <summary>
        /// Reads source's offset once, then copies it to every other view whose m_vertScrollGroup
        /// equals group.
        /// </summary>
        internal void syncVertScrollGroup(int group, View source)
        {
            int curOffset = source.getVerticalOffset();
            foreach(View v in m_splits)
                if (v != source && group == v.m_vertScrollGroup)
                    v.setVerticalOffset(curOffset);
        }
		
        /// <summary>
        /// Reads source's offset once, then copies it to every other view whose m_horzScrollGroup
        /// equals group.
        /// </summary>
        internal void syncHorzScrollGroup(int group, View source)
        {
            int curOffset = source.getHorizontalOffset();
            foreach(View v in m_splits)
                if (v != source && group == v.m_horzScrollGroup)
                    v.setHorizontalOffset(curOffset);
        }
		
        /// <summary>
        /// Removes each view's display columns from the end backwards, disposing each one after it
        /// leaves the collection. The view is then told that the collection has been cleared.
        /// </summary>
        internal void clearDisplayCols()
        {
            foreach(View v in m_splits)
            {
                for (int i = v.m_columns.Count - 1; i > -1; i--)
                {
                    C1DisplayColumn dc = v.m_columns[i];
                    v.m_columns.RemoveAt(i);
                    dc.Dispose();
                }
                v.displayCollectionClearedComplete(v.m_columns);
            }
        }
		
        internal void RemoveDisplayCol(C1DataColumn dc)
        {
            foreach(View v in m_splits)
            {
                v.RemoveCol(dc);
            }
        }
		
        internal void AddDisplayCol(C1DataColumn dc)
        {
            foreach(View v in m_splits)
            {
                v.AddCol(dc);
            }
        }
		
        internal void ClearCols()
        {
            foreach(View v in m_splits)
            {
                v.ClearCols();
            }
        }
		
        internal void ClearSort()
        {
            m_owner.ClearSorts();
        }
		
		/// <summary>
		/// Calculates how wide the spring column should be
		/// </summary>
		internal void CalcSpringColumnRatio()
		{
			foreach(View v in m_splits)
                v.CalcSpringColumnRatio();
		}

    }
}
