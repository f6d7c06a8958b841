using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.C1List;

namespace C1.Win.C1List.ListBase {

	/// <summary>
	/// Arranges the split views in a grid of Splits.Rows by Splits.Cols, stored row by row, so view
	/// (r,c) sits at flat index Cols*r+c. Geometry, borders, names and focus are kept in step here,
	/// and input and paint are passed on to the views.
	/// </summary>
	internal class SplitLayout
	{
		// ** fields
		internal C1.Win.C1List.ListBase.Frame Frame = null;
		internal SplitCollection Splits = null;
		private View captureView = null;
		private View currentView = null;

		// ** constructors

		// ** ctor
		internal SplitLayout(View v, C1.Win.C1List.ListBase.Frame f)
		{
			Frame = f;
			Splits = Frame.da;
			Splits.AddView(v);
			currentView = v;
		}

		// Find the view containing the mouse point
		private View FindView(int x, int y)
		{
			// While a view holds capture, every point maps to it, even outside its rectangle, so a
			// drag keeps going to the view where it began.
			if (captureView != null)
				return captureView;

			foreach (View v in Splits)
			{
				Rectangle rc = v.ClientRect;
				if (rc.Contains(x, y))
					return v;
			}
			// Null means the point lies in the gaps between views or outside all of them.
			return null;
		}

		internal View ViewAtPoint(Point pt)
		{
			return FindView(pt.X, pt.Y);
		}

		internal void CaptureView(View v)
		{
			captureView = v;
		}

		internal void ReleaseCapture()
		{
			captureView = null;
		}

		// pass the column to each view in the collection
		internal void UpdateColumn(C1DataColumn column)
		{
			foreach (View v in Splits)
			{
				v.AE(column);
			}
		}

		// pass the column to each view in the collection
		internal void RefreshColumn(C1DataColumn column)
		{
			foreach (View v in Splits)
			{
				v.AE(column);
			}
		}

		// pass the column and its index to each view in the collection
		internal void UpdateColumnAt(int index, C1DataColumn column)
		{
			foreach (View v in Splits)
			{
				v.AK(index,column);
			}
		}

		internal void UpdateColumnIndex(int index)
		{
			foreach (View v in Splits)
			{
				v.AF(index);
			}
		}

		internal void ApplyRowIndex(int index)
		{
			foreach (View v in Splits)
			{
				v.A7(index);
			}
		}

		internal void ApplyRowOffset(int index)
		{
			foreach (View v in Splits)
			{
				v.A8(index);
			}
		}

		internal void ReplaceColumnAt(int index, C1DataColumn column)
		{
			foreach (View v in Splits)
			{
				v.AG(index);
				v.AE(column);
			}
		}

		// pass the column visibility to each view in the collection
		internal void SetColumnVisible(C1DataColumn column, bool vis)
		{
			foreach (View v in Splits)
			{
				v.sj(column, vis);
			}
		}

		// Add a new split row at 'index'
		internal void InsertRow(int index)
		{
			// Clears the flag on the current top-right view before the grid changes.
			TopRightFlag = false;
			int width = Splits.Cols;
			// Rows is raised before any view is inserted, so the collection indexes with the new
			// row count while the clones go in.
			int insertIndex = Splits.Rows++;
	
			// get the largest child offset index
			int offsetIndex = 0;
			// Each inserted row gets a new nx one past the largest in use, so its views form their
			// own group for PropagateColumnGroup.
			foreach (View v in Splits)
				offsetIndex = Math.Max(offsetIndex, v.nx);

			// new offset index
			offsetIndex ++;

			// get the index of the row to split
			int splitIndex = index-1;
			// Index 0 has no row above it, so row 0 is cloned instead and the copy goes in above
			// it.
			if (index == 0)
				splitIndex = 0;

			// get a list of the new splits
			ArrayList newSplits = new ArrayList();

			// clone the original splits
			for (int i=0; i<width; i++)
			{
				View v = Splits[splitIndex,i];
				View newv = Frame.__n0827bb6d51efc9104399856b(v);
				newv.nx = offsetIndex;
				newSplits.Add(newv);
			}

			// add the clone splits to the new row
			for (int i=0; i<width; i++)
			{
				// Flat position of column i in the new row. For example, with 3 columns and index
				// 1, the clones go to 3, 4 and 5.
				int k = width*index+i;
				View newv = (View)(newSplits[i]);
				Splits.InsertView(k ,newv);
			}

			// set the border style on each of the views
			UpdateBorders();

			// ensure the splits have proper keys
			UpdateSplitNames();

			// check for split value conflicts
			PropagateColumnGroup();
		}

		// Set the height of each view in the row
		internal void SetRowHeight(int row, int height)
		{
			// new height for every view in the row
			for (int c=0; c<Splits.Cols; c++)
			{
				View v = Splits[row,c];
				Rectangle rc = v.ClientRect;
				rc.Height = height;
				v.ClientRect = rc;
			}
		}

		// Remove 'index' row
		internal void RemoveRow(int index)
		{
			//get the startIndex of the row
			int startIndex = Splits.Cols*index;

			// make sure the current split isn't in the removed row
			bool curInRow = false;
			// Views are disposed before they leave the collection. This loop still uses the old
			// row layout, because Rows is not lowered until later.
			for (int i=0; i<Splits.Cols; i++)
			{
				View v = Splits[index,i];
				if (v == currentView)
					curInRow = true;
				v.Dispose();
			}

			// remove the row
			for (int i=0; i<Splits.Cols; i++)
			{
				// Each RemoveAt moves the rest of the row down to startIndex, so removing at the
				// same index Cols times takes out the whole row.
				Splits.RemoveAt(startIndex);
			}

			// update the border style of the first row
			if (index == 0)
			{
				// The new first row has nothing above it, so its top edge loses its border.
				for (int i=0; i<Splits.Cols; i++)
				{
					View v = Splits[0,i];
					v.BorderSide = v.BorderSide & ~Border3DSide.Top;
				}
			}

			// if the there was a current split in the removed row, 
			// set current to the first split
			if (curInRow)
				SetActiveView(Splits[0]);

			// update row count
			Splits.Rows -= 1;

			// check split keys
			UpdateSplitNames();

			// fire splits collectionChanged
			Frame.jr(EventArgs.Empty);			
		}

		// Set the border sides of every split
		internal void UpdateBorders()
		{
			// Counts all views, not rows. Every border is rebuilt from zero, so any earlier state
			// is dropped.
			int totRows = Splits.Count;
			int row = Splits.Rows;
			int col = Splits.Cols;

			// Reset borderstyle of all splits
			for (int i=0; i<totRows; i++)
			{
				Splits[i].BorderSide = 0;
			}

			// Set Horizontal border style
			for (int r=0; r<row; r++)
			{
				// Column 0 is assigned rather than OR-ed, which also resets it. Shared inner edges
				// get Right on the left view and Left on the right view. In a 1x3 grid the views
				// end up as R, L|R and L.
				Splits[r,0].BorderSide = Border3DSide.Right;
				for (int c=0; c<col-1; c++)
				{
					Splits[r,c].BorderSide = Splits[r,c].BorderSide | Border3DSide.Right;
					Splits[r,c+1].BorderSide = Splits[r,c+1].BorderSide | Border3DSide.Left;
				}
			}

			// Set Vertical border style
			for (int r=0; r<row-1; r++)
			{
				for (int c=0; c<col; c++)
				{
					Splits[r,c].BorderSide = Splits[r,c].BorderSide | Border3DSide.Bottom;
					Splits[r+1,c].BorderSide = Splits[r+1,c].BorderSide | Border3DSide.Top;
				}
			}
		}

		// Add a new split column at 'index'
		internal void InsertColumn(int index)
		{

			// Clears the flag on the current bottom-left view before the grid changes.
			BottomLeftFlag = false;
			// get the largest parent offset index
			int offsetIndex = 0;
			foreach (View v in Splits)
				offsetIndex = Math.Max(offsetIndex, v.ny);

			// new offset index
			offsetIndex ++;

			// update col count
			int newWidth = Splits.Cols+1;
			int rows = Splits.Rows;
			// Cols is raised before inserting so that Splits[r,c] and k use the new width while
			// the loop runs.
			Splits.Cols = newWidth;
			int splitIndex = index-1;
			if (index == 0)
				splitIndex = 0;

			// add and clone a new View where the column is added
			for (int i=0; i<rows; i++)
			{
				// Position of the new column in row i at the new width. With 2 columns, index 1
				// and 2 rows: k = 1, then 4.
				int k = newWidth*i + index;
				View orig = Splits[splitIndex];
				View newv = Frame.__n0827bb6d51efc9104399856b(orig);
				newv.ny = offsetIndex;
				Splits.InsertView(k,newv);
				// Steps the source to the same column in the next row. Earlier rows already hold
				// their new view, so the stride is newWidth.
				splitIndex += newWidth;
			}

			// update border style
			UpdateBorders();

			// check keys
			UpdateSplitNames();

			// check for split value conflicts
			PropagateRowGroup();
		}

		// remove 'index' column
		internal void RemoveColumn(int index)
		{
			// update number of columns in the collection
			Splits.Cols--;

			bool curInColumn = false;
			// remove the column
			for (int i=0; i<Splits.Rows; i++)
			{
				int vieX = Splits.Cols*i+index;
				if (currentView == Splits[vieX])
					curInColumn = true;
				Splits[vieX].Dispose();
				Splits.RemoveAt(vieX);
			}

			// if the split to remove was the current split, setcurrent to the first split
			if (curInColumn)
				ActivateView(Splits[0]);

			// check keys
			UpdateSplitNames();

			// fire splits collectionChanged
			Frame.jr(EventArgs.Empty);
		}

		// Set the name of every split in the collection
		internal void UpdateSplitNames()
		{
			for(int i = 0 ; i < Splits.Cols ; i++)
			{
				for(int j = 0 ; j < Splits.Rows ; j++)
				{
					// Names follow the grid position as "Split[row,col]", and they are renamed
					// after every insert or remove. A second name that matches the position is
					// cleared, so it doesn't duplicate the key.
					string key = "Split[" + j.ToString(CultureInfo.InvariantCulture) + "," + i.ToString(CultureInfo.InvariantCulture) + "]";
					View v = Splits[j,i];
					v.lb = key;
					if (v.la == key)
						v.la = string.Empty;
				}
			}
		}

		// set width of every split in the column 'index'
		internal void SetColumnWidth(int index, int width)
		{
			for (int i=0; i<Splits.Rows; i++)
			{
				View v = Splits[i,index];
				Rectangle rc = v.ClientRect;
				rc.Width = width;
				v.ClientRect = rc;
			}
		}

		// copy the visibility and width of the source column into the splits with the same parent offset
		internal void SyncColumnAcrossRows(View sourceView, C1DataColumn sourceColumn, int tWidth, bool tVis)
		{
			// get the parent offset of the source split
			int parentOffset = sourceView.ny;

			// for each split in the collection with the same offset...
			foreach (View vie in Splits)
			{
				if ((parentOffset == vie.ny) && (vie != sourceView))
				{
					// get the column from the target split
					C1DisplayColumn col = vie.kt[sourceColumn];

					// set the visible and width properties
					col.visible = tVis;
					col.size.Width = tWidth;

					vie.AO();

					// If the current column can't be found in this view, it is reset through sv.
					int actualIndex = vie.su(vie.C9());
					if(actualIndex < 0)
						vie.sv(vie.C9());

					// Sets both np and nq to -1 before BS runs.
					vie.np = vie.nq = -1;
					vie.BS();
				}
			}
		}

		internal void LayoutSplits(Rectangle rc)
		{
			Rectangle rectSplit = rc;
			// Views are separated by 5-pixel gaps. DistributeWidths and DistributeHeights use the
			// same value.
			int hSpace = 5;
			int vSpace = 5;

			// layout each row
			for(int i = 0 ; i < Splits.Rows ; i++)
			{
				View vie1 = Splits.GetView(i, 0);

				// set the preferred height of each split in the row
				rectSplit.Height = vie1.ClientRect.Height;

				// layount each column
				int j;
				for(j = 0 ; j < Splits.Cols ; j++)
				{
					vie1 = Splits.GetView(i, j);
					rectSplit.Width = vie1.ClientRect.Width;
					vie1.ClientRect = rectSplit;

					// if the user has resized the split, set the remember sizeModeWidth property to the new value
					if (vie1.mw == SizeModeEnum.Exact)
						vie1.mv = rectSplit.Width;

					// offset the next column after checking if the current width is zero, if so don't offset the hSpace
					int spacing = (rectSplit.Width == 0 ? 0 : hSpace);
					rectSplit.Offset(rectSplit.Width+spacing, 0);
				}

				// reset and vertical offset
				rectSplit.X = rc.X;
				// Back to the left edge, then down by this row's height plus the gap.
				rectSplit.Offset(0, rectSplit.Height+vSpace);
			}

		}

		// get the total width of the splits in the first row
		internal int GetTotalWidth()
		{
			int fixedWidth = 0;
			for (int i=0; i<Splits.Cols; i++)
			{
				View vie = Splits.GetView(0, i);
				fixedWidth += vie.pz();
			}
			return fixedWidth;
		}

		// get the total height of the splits in the first column
		internal int GetTotalHeight()
		{
			int fixedHeight = 0;
			for (int i=0; i<Splits.Rows; i++)
			{
				View vie = Splits.GetView(i, 0);
				fixedHeight += vie.no;
			}
			return fixedHeight;
		}

		// precalculate the width of each column based on each columns sizemode
		internal void DistributeWidths()
		{
			int HSPACE = 5;

			View vie;
			Rectangle rc = Frame.Z1;
			int WidthOfExact = 0, WidthOfStar = 0, emptySpace = 0;

			// get widths of views
			for (int i=0; i<Splits.Cols; i++)
			{
				vie = Splits.GetView(0, i);

				// if the sizemode is not star
				if (vie.mw != SizeModeEnum.Star)
				{
					int tempSt = vie.sd();
					if (tempSt == 0)
					{ // no width, the spacing is not needed
						// A zero-width exact view takes no gap, so its share of the gaps goes back
						// to the star columns.
						emptySpace += HSPACE;
					}
					WidthOfExact += tempSt;
				} 
				else 
				{ // sizemode is star
					WidthOfStar += vie.mv;
				}
			}

			// room left for the star columns
			int availStarWidth = rc.Width - HSPACE*(Splits.Cols-1) - WidthOfExact + emptySpace;

			// iterate through the views setting their new width
			int remains = availStarWidth;
			for (int i=0; i<Splits.Cols; i++)
			{
				vie = Splits.GetView(0, i);
				int newWidth = 0;
				if (vie.mw == SizeModeEnum.Star)
				{
					if (remains > 0)
					{
						// Proportional share, rounded. In that example the first star gets 145.
						newWidth = (int)(vie.mv / (float)WidthOfStar * availStarWidth + 0.5);
						// The last column, or any share larger than what is left, takes exactly
						// the remainder. This absorbs rounding so the widths add up to the
						// available width. Once nothing is left, star columns get 0.
						if (newWidth > remains || i == Splits.Cols - 1)
							newWidth = remains;
					}
					remains -= newWidth;
				}
				else // exact
				{
					newWidth = vie.sd();
				}

				// set the width of all the views in the column
				for (int j=0; j<Splits.Rows; j++)
				{
					vie = Splits.GetView(j,i);
					Rectangle myRc = vie.ClientRect;
					myRc.Width = newWidth;
					vie.ClientRect = myRc;
				}
			}

			// layout all the views with the new widths
			LayoutSplits(rc);
		}

		// give each row the proper height based on the percentage of the total height
		internal void DistributeHeights()
		{
			int VSPACE = 5;

			View vie;
			Rectangle rectangle = Frame.Z1;

			// get the current total height
			int totalHeight = 0;
			for (int i=0; i<Splits.Rows; i++)
			{
				vie = Splits.GetView(i,0);
				totalHeight += vie.ClientRect.Height;
			}

			// For example, rows of 100 and 300 in a 405-high area: 405 - 5 = 400. The rows become
			// 100 and then the remainder, 300.
			int scrollHeight = rectangle.Height - (VSPACE*(Splits.Rows-1));

			// set the new height
			int remains = scrollHeight;
			for (int i=0; i<Splits.Rows; i++)
			{
				vie = Splits.GetView(i,0);
				// If every row is 0 high, the proportion is skipped and the last row takes all of
				// the remaining height.
				int newHeight = totalHeight == 0 ? 0 : (int)(vie.ClientRect.Height / (float)totalHeight * scrollHeight + 0.5);
				if (newHeight > remains || i == Splits.Rows - 1)
					newHeight = remains;
				remains -= newHeight;
		
				for (int j=0; j<Splits.Cols; j++)
				{
					vie = Splits.GetView(i,j);
					Rectangle rc = vie.ClientRect;
					rc.Height = newHeight;
					vie.ClientRect = rc;
				}
			}

			// layout the views with the new height
			LayoutSplits(rectangle);
		}

		// if the width has been modified, recalculate the widths
		// if the height has been modified, recalculate the heights
		// then layout the views
		internal void ResizeLayout(Rectangle old, Rectangle curr)
		{
			int deltaX = curr.Width - old.Width;
			if (deltaX != 0)
			{
				DistributeWidths();
			}
			int deltaY = curr.Height - old.Height;
			if (deltaY != 0)
			{
				DistributeHeights();
			}
			// Runs even when the size is the same, so the positions are refreshed every time.
			LayoutSplits(curr);
		}

		internal void ResetLayoutCache()
		{
			foreach (View v in Splits)
			{
				v.AO();
			}
		}

		// set the Width and Sizemode of each cell in a given column == 'index'
		internal void SetColumnSize(int index, int w, SizeModeEnum smode)
		{
			for (int r=0; r<Splits.Rows; r++)
			{
				View v = Splits.GetView(r,index);
				v.mv = w;
				v.mw = smode;
			}
		}

		// Locate the 'v' in the collection, get its column and set the Width and SizeMode properties
		// property on every view in the column to the value specified by 'w' and 'smode'
		internal void SetColumnSizeFor(View v, int w, SizeModeEnum smode)
		{
			for (int r=0; r<Splits.Rows; r++)
			{
				for (int c=0; c<Splits.Cols; c++)
				{
					if (v == Splits.GetView(r,c))
					{
						for (int j=0; j<Splits.Rows; j++)
						{
							View v1 = Splits.GetView(j,c);
							v1.mv = w;
							v1.mw = smode;
						}
						return;
					}
				}
			}
		}

		// Pass the onKey functions down to the currentVIEW
		internal void ForwardKeyDown(KeyEventArgs e)
		{
			ActiveView.OnKeyDown(e);
		}

		internal void ForwardKeyPress(KeyPressEventArgs e)
		{
			ActiveView.OnKeyPress(e);
		}

		internal void ForwardKeyUp(KeyEventArgs e)
		{
			ActiveView.BJ(e);
		}

		internal bool HandleMouseMove(MouseEventArgs e)
		{
			View v = FindView(e.X, e.Y);
			// When the pointer is not over the active view, the active view is told through BC.
			// This also happens over a gap.
			if (v != ActiveView)
				ActiveView.BC();

			return v != null && v.B9(e);
		}

		internal void ForwardMouseHover(Point pt)
		{
			View v = FindView(pt.X, pt.Y);
			if (v != null)
			{
				v.BA(pt);
			}
		}

		internal void ForwardMouseMove(MouseEventArgs e)
		{
			View v = FindView(e.X, e.Y);
			// Outside every view, the move still goes to the current view, so that view always
			// gets it.
			if (v == null)
				v = currentView;
			v.BB(e);
		}

		internal void ForwardMouseDown(MouseEventArgs e)
		{
			View v = FindView(e.X, e.Y);
			if (v != null)
				v.OnMouseDown(e);		
		}

		internal void ForwardMouseUp(MouseEventArgs e)
		{
			View v = FindView(e.X, e.Y);
			if (v != null)
				v.OnMouseUp(e);		
		}

		internal void EndViewInteraction()
		{
			foreach (View v in Splits)
			{
				v.BG();
			}
		}

		internal void ForwardClick(Point pt)
		{
			View v = FindView(pt.X, pt.Y);
			if (v != null)
				v.HandleMouseClick(pt);
		}

		internal void ForwardDoubleClick(Point pt)
		{
			View v = FindView(pt.X, pt.Y);
			if (v != null)
				v.BH(pt);
		}

		internal void PaintViews(PaintEventArgs e)
		{
			foreach (View v in Splits)
			{
				v.OnPaint(e);				
			}
		}

		internal void ApplyStyle(object sender, C1.Win.C1List.Styles.AttributeEventArgs e)
		{
			foreach (View v in Splits)
			{
				v.C1(sender, e);
			}
		}

		internal void SetColumns(C1DataColumnCollection columns)
		{
			foreach (View v in Splits)
			{
				v.A6(columns);
			}
		}

		// Update the offset and width of each split
		internal void SetColumnOffset(int offset, int width)
		{
			foreach (View v in Splits)
			{
				v.A9(offset);
				// A negative width is stored as 0.
				v.nl = width > -1 ? width : 0;
			}
		}

		// Update the offset of each split
		internal void ApplyOffset(int offset)
		{
			foreach (View v in Splits)
			{
				v.A9(offset);
			}
		}

		// Set the border style on each of the views
		internal void SetBorderStyle(BorderStyle bStyle)
		{
			foreach (View v in Splits)
			{
				v.bbl = bStyle;
			}
		}

		internal void SetVisibleState(bool setHeaderVis)
		{
			foreach (View v in Splits)
			{
				v.ly = setHeaderVis;
			}
		}

		internal void SetRowSpacing(int rh)
		{
			foreach (View v in Splits)
			{
				v.rk(rh);
			}
		}

		internal void SetColumnSpacing(int width)
		{
			foreach (View v in Splits)
			{
				v.rh(width);
			}
		}

		internal void SetHeaderVisible(bool show)
		{
			foreach (View v in Splits)
			{
				v.CH(show);
			}
		}

		internal void ResetViewState()
		{
			foreach (View v in Splits)
			{
				v.BI();
			}
		}

		internal View GetNextView(View v)
		{
			// Moving between splits only happens when Frame.fg is set. Otherwise, and at the end
			// of a row, the result is null, and moving never wraps to another row.
			if (Frame.fg)
			{
				for (int r=0; r<Splits.Rows; r++)
				{
					for (int c=0; c<Splits.Cols; c++)
					{
						if (v == Splits[r,c])
						{
							if (c == Splits.Cols - 1)
								return null;
							return Splits[r, c+1];
						}
					}
				}
			}
			return null;
		}
		internal View GetPreviousView(View v)
		{
			if (Frame.fg)
			{
				for (int r=0; r<Splits.Rows; r++)
				{
					for (int c=Splits.Cols-1; c>=0; c--)
					{
						if (v == Splits[r,c])
						{
							if (c == 0)
								return null;
							return Splits[r, c-1];
						}
					}
				}
			}
			return null;
		}

		internal View GetFirstCurrentView()
		{
			if (Frame.fg)
			{
				for (int r=0; r<Splits.Rows; r++)
				{
					for (int c=0; c<Splits.Cols; c++)
					{
						// Looks only in the active view's row and returns the first view there
						// with oe set.
						if (ActiveView == Splits[r,c])
						{
							for (int i=0; i<Splits.Cols; i++)
							{
								if (Splits[r,i].oe)
									return Splits[r,i];
							}
							return null;
						}
					}
				}
				return null;
			}
			// Without Frame.fg, only the active view itself is a candidate.
			return ActiveView.oe ? ActiveView : null;
		}

		internal View GetLastCurrentView()
		{
			if (Frame.fg)
			{
				for (int r=0; r<Splits.Rows; r++)
				{
					for (int c=0; c<Splits.Cols; c++)
					{
						if (ActiveView == Splits[r,c])
						{
							for (int i=Splits.Cols-1; i>=0; i--)
							{
								if (Splits[r,i].oe)
									return Splits[r,i];
							}
							return null;
						}
					}
				}
				return null;
			}
			return ActiveView.oe ? ActiveView : null;
		}

		// Sets the current split without notification.
		internal void SetActiveView(View value)
		{
			currentView = value;
		}

		internal void ResetRowIndexes()
		{
			foreach (View vie in Splits)
			{
				int col = vie.qw(0);
				if (col >= 0)
					vie.sx(col);
			}
		}

		// Sets the current split in the collection.
		internal bool ActivateView(View value)
		{
			// Work and notification happen only on a real change. The return value is always true.
			if (currentView != value)
			{
				// update the previous split
				if (currentView != null)
				{
					currentView.AI();
					currentView.ty();
				}

				if (value != null)
				{
					value.AI();
				}

				// update the current split
				currentView = value;

				// Raised after currentView is updated, so handlers see the new view.
				Frame.jq(EventArgs.Empty);
			}
			return true;
		}
	
		internal View ActiveView
		{
			get
			{
				return currentView;
			}
		}

		internal bool IsCaptured
		{
			get
			{
				return captureView != null;
			}
		}

		internal bool BottomLeftFlag
		{
			set
			{
				Splits[Splits.Rows-1,0].bby = value;
			}
		}

		internal bool TopRightFlag
		{
			set
			{
				Splits[0,Splits.Cols-1].bbz = value;
			}
		}

		internal Rectangle BottomLeftBounds
		{
			get
			{
				View v = Splits[Splits.Rows-1,0];
				if ((v != null) && (v.bbw))
					return v.bbx;

				return Rectangle.Empty;
			}
		}

		internal Rectangle TopRightBounds
		{
			get
			{
				View v = Splits[0,Splits.Cols-1];
				if ((v != null) && (v.bbu))
					return v.bbv;

				return Rectangle.Empty;
			}
		}

		// returns true if this View is the last View in the collection with its group value.
		internal bool IsTopOfRowGroup(View v)
		{
			int width = v.CD();
			View found = null;
			foreach (View tmp in Splits)
			{
				if (width == tmp.CD())
					found = tmp;
			}

			return v == found;
		}

		// returns true if this View is the last View in the collection with its parent offset.
		internal bool IsLeftmostInColumnGroup(View v)
		{
			int row = v.ny;
			View found = null;
			foreach (View tmp in Splits)
			{
				if (row == tmp.ny)
					found = tmp;
			}

			return v == found;
		}

		internal void PropagateRowGroup()
		{
			foreach (View v in Splits)
			{
				// if this is the last view in the collection
				if (IsTopOfRowGroup(v))
				{
					// get the colLength
					int colLen = v.CD();
					
					// update anyway...
					PropagateRowValue(colLen, v);
				}
			}

		}

		internal void PropagateColumnGroup()
		{
			foreach (View v in Splits)
			{
				// if this is the last view in the collection
				if (IsLeftmostInColumnGroup(v))
				{
					// get the rowLength
					int rowLen = v.ny;
					
					// update anyway...
					PropagateColumnValue(rowLen, v);
				}
			}
		}

		internal void PropagateRowValue(int colLength, View v)
		{
			// get the earlier calced width
			int w = v.rm();

			foreach (View tmp in Splits)
			{
				// skip this view, should not update itself.
				if (tmp == v)
					continue;

				// if match colLen, set the defaults
				if (colLength == tmp.nx)
				{ 
					tmp.ro(w);
				}
			}
		}

		internal void PropagateColumnValue(int rowLength, View v)
		{
			// get the earlier calced height
			int h = v.rn();

			foreach (View tmp in Splits)
			{
				// skip this view, should not update itself.
				if (tmp == v)
					continue;

				// if match rowLen, set the defaults
				if (rowLength == tmp.ny)
				{ 
					tmp.ry(h);
				}
			}

		}

		internal void ClearDisplayColumns()
		{
			foreach (View v in Splits)
			{
				int depth = v.kt.Count;
				// Goes backwards, so RemoveAt never moves an entry that has not been visited yet.
				// Each column is disposed after it leaves the collection.
				for (int c = depth - 1; c>-1; c--)
				{
					C1DisplayColumn dc = v.kt[c];					
					v.kt.RemoveAt(c);
					dc.Dispose();
				}
				// Called once per view after all of its display columns are gone.
				v.displayCollectionClearedComplete(v.kt);				
			}
		}

		internal void AttachColumn(C1DataColumn column)
		{
			foreach (View v in Splits)
			{
				v.CI(column);				
			}
		}

		internal void DetachColumn(C1DataColumn column)
		{
			foreach (View v in Splits)
			{
				v.CJ(column);				
			}
		}

		internal void RefreshViewCache()
		{
			foreach (View v in Splits)
			{
				v.CK();
			}
		}

		internal void ReinitializeViews()
		{
			foreach (View v in Splits)
			{
				v.CK();
			}
		}
	}

}
