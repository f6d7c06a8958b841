/*
 * Arranges the grid's split views in a flat SplitCollection that is also read as a two-dimensional
 * grid: in Splits[row, column], row runs below Splits.b and column below Splits.c, and the insert
 * and remove methods compute flat positions as row * Splits.c + column. Most methods pass one
 * change to every view in collection order. Mouse methods pick a view through GetViewAt, which a
 * captured view overrides, while key input goes to the active view. The insert and remove methods
 * reshape the grid, give each batch of cloned views a shared cachedRowCount or SyncGroupId that
 * width and height propagation and the last-in-line checks match on, then redo names and borders.
 * DistributeWidths and DistributeHeights set sizes and then call LayoutSplits, which only
 * positions splits from the sizes they already have.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace App.Grid
{
	/// <summary>
	/// maintains all of the Split objects that make up the TrueDBGrid.
	/// </summary>
	internal class SplitLayout
	{

		#region internal fields

		/// <summary>
		/// The grid frame that owns the splits.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.Frame GridFrame;

		/// <summary>
		/// The collection of Split objects, arranged in rows and columns.
		/// </summary>
		internal SplitCollection Splits;

		#endregion

		#region private fields

		/// <summary>
		/// the view in which the mouse is currently captured to.
		/// </summary>
		private C1.Win.C1TrueDBGrid.BaseGrid.View capturedView;

		/// <summary>
		/// current active view being used by the user, though many methods operate
		/// on all of the Split objects in the SplitCollection, some may operate only on the
		/// current view. 
		/// </summary>
		private C1.Win.C1TrueDBGrid.BaseGrid.View activeView;

		#endregion
	
		#region constructors

		/// <summary>
		/// constructor, takes the first View and the Frame; the view is added
		/// to the frame's SplitCollection and becomes the active view.
		/// </summary>
		internal SplitLayout(C1.Win.C1TrueDBGrid.BaseGrid.View view, C1.Win.C1TrueDBGrid.BaseGrid.Frame frame)
		{
			// GridFrame is assigned first because Splits is taken from its rx member.
			GridFrame = frame;
			Splits = GridFrame.rx;
			// The starting view is added through Splits.a and also becomes the active view, so
			// GetActiveView and the key forwarding methods have a target from the start.
			Splits.a(view);
			activeView = view;
		}

		#endregion

		#region helper methods

		/// <summary>
		/// returns view based on the x, y location provided or the mouse is captured
		/// </summary>
		private C1.Win.C1TrueDBGrid.BaseGrid.View GetViewAt(int x, int y)
		{
			// A captured view receives every hit test, whatever the point, until ClearLockedView
			// resets it, so mouse input keeps going to that view even outside its rectangle.
			if (capturedView != null)
			{
				return capturedView;
			}
			// Otherwise the first view in collection order whose ClientRect contains the point is
			// returned. Null means the point is in no split, for example in the divider gap that
			// LayoutSplits leaves; callers then either drop the event or fall back to the active
			// view.
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (!view.ClientRect.Contains(x, y))
				{
					continue;
				}
				return view;
			}
			return null;
		}

		/// <summary>
		/// returns view based on the Point provided or the mouse is captured
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetViewAt(Point point)
		{
			return GetViewAt(point.X, point.Y);
		}
		/// <summary>
		/// Captures mouse input for the given view: while it is set, GetViewAt returns it for any
		/// point and HasLockedView reports true.
		/// </summary>
		internal void SetLockedView(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			capturedView = view;
		}

		/// <summary>
		/// releases mouse capture to any View
		/// </summary>
		internal void ClearLockedView()
		{
			capturedView = null;
		}
		#endregion

		#region view broadcast methods

		/// <summary>
		/// Refreshes the given column in all views.
		/// </summary>
		internal void NotifyColumnChanged(C1.Win.C1TrueDBGrid.C1DataColumn column)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).RefreshColumn(column);
			}
		}

		/// <summary>
		/// Refreshes the given column in all views.
		/// </summary>
		internal void NotifyColumnRefreshed(C1.Win.C1TrueDBGrid.C1DataColumn column)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).RefreshColumn(column);
			}
		}
		/// <summary>
		/// Narrower than NotifyColumnChanged: each view refreshes only the cell at the given row
		/// and column.
		/// </summary>
		internal void NotifyColumnChangedAt(int row, C1.Win.C1TrueDBGrid.C1DataColumn column)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).RefreshColumn(row, column);
			}
		}

		/// <summary>
		/// Refreshes or adds the given row in all views.
		/// </summary>
		internal void UpdateRow(int row)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).RefreshOrAddRow(row);
			}
		}

		/// <summary>
		/// Refresh all grid view display
		/// </summary>
		internal void RefreshRows(int row)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).RefreshRow(row);
			}
		}
		/// <summary>
		/// Like RefreshRows, except that each view calls RefreshVisibleRow for the row.
		/// </summary>
		internal void RefreshVisibleRows(int row)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).RefreshVisibleRow(row);
			}
		}

		/// <summary>
		/// Adds a row at the given index in all views.
		/// </summary>
		internal void AddRows(int row)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).AddRow(row);
			}
		}

		/// <summary>
		/// Removes row from all splits/views.
		/// </summary>
		internal void RemoveRows(int row)
		{
			// This is worked out before any view changes. If the active view is on the row being
			// removed and uses the floating editor marquee, its edit is cancelled first, and the
			// editor is shown again only after every view has dropped the row.
			bool editing = activeView.CurrentRow == row && activeView.MarqueeMode == C1.Win.C1TrueDBGrid.MarqueeEnum.FloatingEditor;
			if (editing)
			{
				activeView.CancelEdit();
			}
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				view.RemoveRow(row);
				// When the frame is a C1TrueDBGrid that is not in hierarchical mode and its cc
				// flag is set, a view left with no rows gets row 0 added back, so it keeps one row
				// after its last one is removed.
				C1.Win.C1TrueDBGrid.C1TrueDBGrid grid = GridFrame as C1.Win.C1TrueDBGrid.C1TrueDBGrid;
				if (grid != null &&
					grid.DataView != C1.Win.C1TrueDBGrid.DataViewEnum.Hierarchical && 
					view.Rows.Count == 0 &&
					GridFrame.cc)
				{
					view.AddRow(0);
				}
			}
			if (editing)
			{
				activeView.MaybeShowEditor(false);
			}
		}

		/// <summary>
		/// Move row from one index to another in all splits/views.
		/// </summary>
		internal void MoveRows(int fromRow, int toRow)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).MoveRow(fromRow, toRow);
			}
		}
		/// <summary>
		/// Each view looks for the first visible column from index 0 and moves to it. A view where
		/// the search returns a negative value is left as it is.
		/// </summary>
		internal void SelectCurrentRows()
		{
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				int column = view.FindVisibleColumn(0);
				if (column >= 0)
				{
					view.MoveToColumn2(column, true);
				}
			}
		}
		internal void ResetScrollOffsets()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).CurrentCol = 0;
			}
		}
		/// <summary>
		/// Applies to every view the same -1 reset of both cached edge columns that
		/// ApplyColumnWidth and ApplyColumnHeight apply to a single view after a size change.
		/// </summary>
		internal void ResetCachedPositions()
		{
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				view.CachedLeftCol = -1;
				view.CachedRightCol = -1;
			}
		}
        /// <summary>
        ///  Refreshes the record selector of the row and the column in all views.
        /// </summary>
		internal void MarkRecordDirty(int row, C1.Win.C1TrueDBGrid.C1DataColumn column)
		{
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				view.DirtyRecordSelector(row);
				view.RefreshColumn(column);
			}
		}

		/// <summary>
		/// Sets the column button state for all splits.
		/// </summary>
		internal void ApplyColumnGrouping(C1.Win.C1TrueDBGrid.C1DataColumn column, bool value)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).SetColumnButton(column, value);
			}
		}

		/// <summary>
		/// Called when column grouping status changes. Sets column's grouped property.
		/// </summary>
		internal void SetColumnGrouping(C1.Win.C1TrueDBGrid.C1DataColumn column, bool grouped)
		{
			// When ungrouping, the data column's SortDirection is set to None before each view's
			// display column for it is marked as not grouped. Grouping leaves the sort direction
			// untouched.
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (!grouped)
				{
					column.SortDirection = C1.Win.C1TrueDBGrid.SortDirEnum.None;
				}
				view.Columns[column].Grouped = grouped;
			}
		}

		/// <summary>
		/// Called when group order changes. Updates groupList of all other splits.
		/// </summary>
		internal void UpdateGroupListExcept(C1.Win.C1TrueDBGrid.BaseGrid.View source, C1.Win.C1TrueDBGrid.C1DisplayColumnCollection columns)
		{
			// The source view is skipped, and every other split is handed the same columns
			// collection.
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (source != view)
				{
					view.UpdateGroupList(columns);
				}
			}
		}
		/// <summary>
		/// Counterpart of UpdateGroupListExcept: clears the group list of every view except the
		/// source.
		/// </summary>
		internal void ClearGroupListExcept(C1.Win.C1TrueDBGrid.BaseGrid.View source)
		{
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (source != view)
				{
					view.ClearGroupList();
				}
			}
		}
		internal void InsertSplitColumn(int index)
		{
			// Vertical splitting is switched off on Splits[0, c-1], the view that
			// SetAllowVerticalSplit targets, before the grid changes shape.
			SetAllowVerticalSplit(false);
			int columnCount = Splits.c;
			int rowCount = Splits.b;
			Splits.b = rowCount + 1;
			int groupId = 0;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				groupId = Math.Max(groupId, view.cachedRowCount);
			}
			groupId++;
			int sourceRow = index - 1;
			if (index == 0)
			{
				sourceRow = 0;
			}
			// Every clone is made before any is inserted. When index is 0 the source line sits at
			// the insert position, so inserting while cloning would shift the views still to be
			// read.
			ArrayList arrayList = new ArrayList();
			for (int column = 0; column < columnCount; column++)
			{
				C1.Win.C1TrueDBGrid.BaseGrid.View source = Splits[sourceRow, column];
				C1.Win.C1TrueDBGrid.BaseGrid.View created = GridFrame.CreateView(source);
				created.cachedRowCount = groupId;
				arrayList.Add(created);
			}
			for (int column = 0; column < columnCount; column++)
			{
				// Positions are row-major. With 3 views per line and index 2, the clones go to
				// flat positions 6, 7 and 8, in column order.
				int position = columnCount * index + column;
				C1.Win.C1TrueDBGrid.BaseGrid.View created = (C1.Win.C1TrueDBGrid.BaseGrid.View)arrayList[column];
				Splits.a(position, created);
			}
			// Borders and Split[r,c] names depend on position, so both are recomputed after the
			// insert. GridFrame.c is then called with empty args.
			UpdateSplitBorders();
			UpdateSplitNames();
			GridFrame.c(EventArgs.Empty);
		}
		/// <summary>
		/// Changes only the height of each view in the given line. Positions do not move until
		/// LayoutSplits runs.
		/// </summary>
		internal void SetSplitHeight(int row, int height)
		{
			for (int column = 0; column < Splits.c; column++)
			{
				Split split = Splits[row, column];
				Rectangle rect = split.ClientRect;
				rect.Height = height;
				split.ClientRect = rect;
			}
		}
		/// <summary>
		/// Removes the whole line at the given first index. Its Splits.c views are disposed, then
		/// taken out of the flat list by repeating RemoveAt at start = c * row, since each removal
		/// shifts the next view down. For example, with 3 views per line and row 1, RemoveAt(3)
		/// runs three times.
		/// </summary>
		internal void RemoveSplitColumn(int row)
		{
			int start = Splits.c * row;
			bool removedActive = false;
			for (int column = 0; column < Splits.c; column++)
			{
				Split split = Splits[row, column];
				if (split == activeView)
				{
					removedActive = true;
				}
				split.Dispose();
			}
			for (int column = 0; column < Splits.c; column++)
			{
				Splits.RemoveAt(start);
			}
			// When the top line is removed, the new top line loses its Top border because nothing
			// is above it. Other borders are not recomputed here.
			if (row == 0)
			{
				for (int column = 0; column < Splits.c; column++)
				{
					Splits[0, column].BorderSide &= ~Border3DSide.Top;
				}
			}
			// Splits.b is lowered after the views are gone. If the active view was among them,
			// ChangeActiveView moves activity to the view at flat position 0.
			Splits.b--;
			if (removedActive)
			{
				ChangeActiveView((C1.Win.C1TrueDBGrid.BaseGrid.View)Splits[0]);
			}
			UpdateSplitNames();
			// Removals end by calling GridFrame.e with empty args, where inserts call GridFrame.c.
			GridFrame.e(EventArgs.Empty);
		}
		/// <summary>
		/// Adds one view to every line at the given second index, so Splits.c grows by one. Each
		/// line clones the view just left of the insert point, or column 0 when inserting at index
		/// 0. The clones share a fresh SyncGroupId, which is the id ApplyColumnWidth and
		/// IsLastInRow match on.
		/// </summary>
		internal void InsertSplitRow(int index)
		{
			SetAllowHorizontalSplit(false);
			int groupId = 0;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				groupId = Math.Max(groupId, view.SyncGroupId);
			}
			groupId++;
			int rowCount = Splits.b;
			int columnCount = ++Splits.c;
			int sourceIndex = index - 1;
			int step = columnCount;
			if (index == 0)
			{
				sourceIndex = 0;
			}
			for (int row = 0; row < rowCount; row++)
			{
				int position = columnCount * row + index;
				C1.Win.C1TrueDBGrid.BaseGrid.View source = Splits[sourceIndex];
				C1.Win.C1TrueDBGrid.BaseGrid.View created = GridFrame.CreateView(source);
				created.SyncGroupId = groupId;
				Splits.a(position, created);
				sourceIndex += step;
			}
			UpdateSplitBorders();
			UpdateSplitNames();
			GridFrame.c(EventArgs.Empty);
		}
		internal void RemoveSplitRow(int column)
		{
			Splits.c--;
			bool removedActive = false;
			for (int row = 0; row < Splits.b; row++)
			{
				int position = Splits.c * row + column;
				if (activeView == Splits[position])
				{
					removedActive = true;
				}
				Splits[position].Dispose();
				Splits.RemoveAt(position);
			}
			if (removedActive)
			{
				ChangeActiveView((C1.Win.C1TrueDBGrid.BaseGrid.View)Splits[0]);
			}
			UpdateSplitNames();
			GridFrame.e(EventArgs.Empty);
		}
		/// <summary>
		/// Recomputes every BorderSide from position alone. All borders are cleared, then the two
		/// views on each side of every inner vertical divider get Right and Left, and the two views
		/// on each side of every inner horizontal divider get Bottom and Top.
		/// </summary>
		internal void UpdateSplitBorders()
		{
			int count = Splits.Count;
			int rowCount = Splits.b;
			int columnCount = Splits.c;
			for (int index = 0; index < count; index++)
			{
				Splits[index].BorderSide = 0;
			}
			for (int row = 0; row < rowCount; row++)
			{
				// The first view of each line is assigned Right outright, so it carries a Right
				// border even when Splits.c is 1. The inner loop then ORs in the rest.
				Splits[row, 0].BorderSide = Border3DSide.Right;
				for (int column = 0; column < columnCount - 1; column++)
				{
					Splits[row, column].BorderSide |= Border3DSide.Right;
					Splits[row, column + 1].BorderSide |= Border3DSide.Left;
				}
			}
			for (int row = 0; row < rowCount - 1; row++)
			{
				for (int column = 0; column < columnCount; column++)
				{
					Splits[row, column].BorderSide |= Border3DSide.Bottom;
					Splits[row + 1, column].BorderSide |= Border3DSide.Top;
				}
			}
		}
		/// <summary>
		/// Writes the text Split[row,column] into each view's zd member. Because the text comes
		/// from position, every insert and remove method above calls this again.
		/// </summary>
		internal void UpdateSplitNames()
		{
			for (int column = 0; column < Splits.c; column++)
			{
				for (int row = 0; row < Splits.b; row++)
				{
					Splits[row, column].zd = "Split[" + row + "," + column + "]";
				}
			}
		}
		/// <summary>
		/// Width counterpart of SetSplitHeight, applied to every view in one column. LayoutSplits
		/// reads these widths later.
		/// </summary>
		internal void SetSplitWidth(int column, int width)
		{
			for (int row = 0; row < Splits.b; row++)
			{
				Split split = Splits[row, column];
				Rectangle rect = split.ClientRect;
				rect.Width = width;
				split.ClientRect = rect;
			}
		}
		/// <summary>
		/// Copies a display column width from the source view to the other views with the same
		/// SyncGroupId, which are the clones InsertSplitRow made together; views without the column
		/// are skipped. Each updated view redoes its layout, scrolls to its right column when that
		/// column's offset is negative, drops its cached edge columns and invalidates its data
		/// area.
		/// </summary>
		internal void ApplyColumnWidth(C1.Win.C1TrueDBGrid.BaseGrid.View source, C1.Win.C1TrueDBGrid.C1DataColumn column, int width, bool flag)
		{
			int groupId = source.SyncGroupId;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (groupId != view.SyncGroupId || view == source || view.Columns.IndexOf(column) == -1)
				{
					continue;
				}
				C1.Win.C1TrueDBGrid.C1DisplayColumn displayColumn = view.Columns[column];
				displayColumn.vz = flag;
				displayColumn.wm.Width = width;
				view.UpdateLayout(false);
				if (view.GetRightColOffset(view.GetRightCol()) < 0)
				{
					view.ScrollToRightColumn(view.GetRightCol());
				}
				view.CachedLeftCol = view.CachedRightCol = -1;
				view.InvalidateDataArea();
				// Spring ratios are recomputed only for views in a split resize. The source gets
				// the same check after the loop, since the loop skips it.
				if (view.isSplitResizing)
				{
					view.ComputeSpringRatios();
				}
			}
			if (source.isSplitResizing)
			{
				source.ComputeSpringRatios();
			}
		}
		/// <summary>
		/// Height counterpart of ApplyColumnWidth. It groups views by cachedRowCount, the id
		/// InsertSplitColumn gives its clones, and leaves spring ratios alone.
		/// </summary>
		internal void ApplyColumnHeight(C1.Win.C1TrueDBGrid.BaseGrid.View source, C1.Win.C1TrueDBGrid.C1DataColumn column, int height, bool flag)
		{
			int groupId = source.cachedRowCount;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (groupId != view.cachedRowCount || view == source)
				{
					continue;
				}
				C1.Win.C1TrueDBGrid.C1DisplayColumn displayColumn = view.Columns[column];
				displayColumn.vz = flag;
				displayColumn.wm.Height = height;
				view.UpdateLayout(false);
				if (view.GetRightColOffset(view.GetRightCol()) < 0)
				{
					view.ScrollToRightColumn(view.GetRightCol());
				}
				view.CachedLeftCol = view.CachedRightCol = -1;
				view.InvalidateDataArea();
			}
		}

		#endregion

		#region layout methods

		/// <summary>
		/// Positions the splits in rows and columns within the given rectangle.
		/// </summary>
		internal void LayoutSplits(Rectangle bounds)
		{
			// Only positions the splits. Widths and heights come from each view's current
			// ClientRect, and DistributeWidths and DistributeHeights set those before calling
			// here. Each line takes the height of its first view, and the cursor moves across by
			// width plus divider, then down by height plus divider.
			Rectangle rect = bounds;
			int width = GridFrame.SplitDividerSize.Width;
			int height = GridFrame.SplitDividerSize.Height;
			for (int row = 0; row < Splits.b; row++)
			{
				C1.Win.C1TrueDBGrid.BaseGrid.View view = Splits.a(row, 0);
				rect.Height = view.ClientRect.Height;
				for (int column = 0; column < Splits.c; column++)
				{
					view = Splits.a(row, column);
					// A right-to-left view is right-aligned within the cursor rect. At the first
					// column the cursor spans the whole bounds, so with bounds X 0, width 400 and
					// a view 150 wide, X becomes 250.
					if (view.IsRTL)
					{
						rect.X = rect.Right - view.ClientRect.Width;
					}
					rect.Width = view.ClientRect.Width;
					view.ClientRect = rect;
					// In Exact size mode the laid-out width is written back into SizeModeValue.
					if (view.SizeMode == C1.Win.C1TrueDBGrid.SizeModeEnum.Exact)
					{
						view.SizeModeValue = rect.Width;
					}
					// A split of zero width adds no divider after it, so collapsed splits leave no
					// gap.
					int gap = ((rect.Width == 0) ? 0 : width);
					// The cursor steps left instead of right when the frame, not the individual
					// view, is right-to-left.
					if (!IsRightToLeft())
					{
						rect.Offset(rect.Width + gap, 0);
					}
					else
					{
						rect.Offset(-rect.Width - gap, 0);
					}
				}
				// Each new line restarts at the left edge of bounds with its full width, then
				// moves down by the line height plus the divider height.
				rect.X = bounds.X;
				rect.Width = bounds.Width;
				rect.Offset(0, rect.Height + height);
			}
		}

		/// <summary>
		/// Layout by sizing splits horizontally.
		/// The approach here is to first calculate the total preferred width of the splits
		/// and then count up till we reach the provided rect's width.
		/// </summary>
		internal void DistributeWidths()
		{
			// Widths are decided from the first line and copied to every line of that column.
			// Non-scalable columns take GetSizeModeWidth. Scalable columns share what is left
			// after dividers and fixed widths, in proportion to SizeModeValue. Example: area 500,
			// divider 4, columns fixed 100, scalable 1 and scalable 3. The free space is 500-8-100
			// = 392; the middle column gets 98, since 98.5 is truncated, and the last gets the
			// remaining 294.
			int num = GridFrame.SplitDividerSize.Width;
			C1.Win.C1TrueDBGrid.BaseGrid.View view;
			// The area read from GridFrame.qh is also the rectangle LayoutSplits positions into at
			// the end.
			Rectangle area = GridFrame.qh;
			int num2 = 0;
			int num3 = 0;
			for (int column = 0; column < Splits.c; column++)
			{
				view = Splits.a(0, column);
				if (view.SizeMode != C1.Win.C1TrueDBGrid.SizeModeEnum.Scalable)
				{
					num2 += view.GetSizeModeWidth();
				}
				else
				{
					num3 += view.SizeModeValue;
				}
			}
			int num4 = area.Width - num * (Splits.c - 1) - num2;
			int num5 = num4;
			for (int column = 0; column < Splits.c; column++)
			{
				view = Splits.a(0, column);
				int num6 = 0;
				if (view.SizeMode != C1.Win.C1TrueDBGrid.SizeModeEnum.Scalable)
				{
					num6 = view.GetSizeModeWidth();
				}
				else
				{
					// Once nothing is left, later scalable columns get width 0. A share is clamped
					// to what remains, and the last column, if scalable, takes the whole
					// remainder, so rounding errors land there.
					if (num5 > 0)
					{
						num6 = (int)((float)view.SizeModeValue / (float)num3 * (float)num4 + 0.5);
						if (num6 > num5 || column == Splits.c - 1)
						{
							num6 = num5;
						}
					}
					num5 -= num6;
				}
				for (int row = 0; row < Splits.b; row++)
				{
					view = Splits.a(row, column);
					Rectangle rect = view.ClientRect;
					rect.Width = num6;
					view.ClientRect = rect;
				}
			}
			LayoutSplits(area);
		}

		/// <summary>
		/// Layout by sizing splits vertically.
		/// </summary>
		internal void DistributeHeights()
		{
			Rectangle area = GridFrame.qh;
			int height = GridFrame.SplitDividerSize.Height;
			int num = 0;
			for (int row = 0; row < Splits.b; row++)
			{
				num += Splits.a(row, 0).ClientRect.Height;
			}
			int num2 = area.Height - height * (Splits.b - 1);
			int num3 = num2;
			for (int row = 0; row < Splits.b; row++)
			{
				// With a total height of 0, every line gets 0 except the last, which the clamp
				// below gives all the space.
				int rowHeight = ((num == 0) ? 0 : ((int)((float)Splits.a(row, 0).ClientRect.Height / (float)num * (float)num2 + 0.5)));
				if (rowHeight > num3 || row == Splits.b - 1)
				{
					rowHeight = num3;
				}
				num3 -= rowHeight;
				for (int column = 0; column < Splits.c; column++)
				{
					C1.Win.C1TrueDBGrid.BaseGrid.View view = Splits.a(row, column);
					Rectangle rect = view.ClientRect;
					rect.Height = rowHeight;
					view.ClientRect = rect;
				}
			}
			LayoutSplits(area);
		}

		/// <summary>
		/// Called when control resizes.
		/// </summary>
		internal void ResizeSplits(Rectangle oldBounds, Rectangle newBounds)
		{
			// Sizes are redistributed only along a dimension that changed. Both Distribute methods
			// lay out into GridFrame.qh, and the final LayoutSplits call places the splits in
			// newBounds.
			if (newBounds.Width - oldBounds.Width != 0)
			{
				DistributeWidths();
			}
			if (newBounds.Height - oldBounds.Height != 0)
			{
				DistributeHeights();
			}
			LayoutSplits(newBounds);
		}
		internal void ResetViewState()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).UpdateLayout(false);
			}
		}
		/// <summary>
		/// Applies the size mode to the view at the given column in every line, so the first line,
		/// which DistributeWidths reads, matches the rest.
		/// </summary>
		internal void SetColumnSizeMode(int column, int value, C1.Win.C1TrueDBGrid.SizeModeEnum mode)
		{
			for (int row = 0; row < Splits.b; row++)
			{
				C1.Win.C1TrueDBGrid.BaseGrid.View view = Splits.a(row, column);
				view.SizeModeValue = value;
				view.SizeMode = mode;
			}
		}
		/// <summary>
		/// Finds the column that holds target and applies the size mode to every view in that
		/// column, stopping at the first match. If target is not in Splits, nothing changes.
		/// </summary>
		internal void SetSplitSizeMode(C1.Win.C1TrueDBGrid.BaseGrid.View target, int value, C1.Win.C1TrueDBGrid.SizeModeEnum mode)
		{
			for (int row = 0; row < Splits.b; row++)
			{
				for (int column = 0; column < Splits.c; column++)
				{
					if (target != Splits.a(row, column))
					{
						continue;
					}
					for (int other = 0; other < Splits.b; other++)
					{
						C1.Win.C1TrueDBGrid.BaseGrid.View view = Splits.a(other, column);
						view.SizeModeValue = value;
						view.SizeMode = mode;
					}
					return;
				}
			}
		}
		#endregion

		#region input methods

		/// <summary>
		/// Handles keys.
		/// </summary>
		internal void ForwardKeyDown(KeyEventArgs e)
		{
			// Key events go to the active view and are not routed by position.
			GetActiveView().OnKeyDown(e);
		}
		/// <summary>
		/// Handles keys.
		/// </summary>
		internal void ForwardKeyPress(KeyPressEventArgs e)
		{
			GetActiveView().OnKeyPress(e);
		}
		/// <summary>
		/// Handles keys.
		/// </summary>
		internal void ForwardKeyUp(KeyEventArgs e)
		{
			GetActiveView().OnKeyUp(e);
		}

		/// <summary>
		/// Handles splits behavior when mouse moves.
		/// </summary>
		internal bool ForwardMouseMove(MouseEventArgs e)
		{
			// Moving onto another split, or onto no split, removes the active view's popup first.
			// The move is then passed to the view under the pointer, and its return value is
			// reported.
			C1.Win.C1TrueDBGrid.BaseGrid.View view = GetViewAt(e.X, e.Y);
			if (view != GetActiveView())
			{
				GetActiveView().RemovePopup();
			}
			if (view != null)
			{
				return view.OnMouseMove(e);
			}
			return false;
		}

		/// <summary>
		/// Handles splits behavior when mouse hovers.
		/// </summary>
		internal void ForwardMouseHover(Point point)
		{
			C1.Win.C1TrueDBGrid.BaseGrid.View view = GetViewAt(point.X, point.Y);
			if (view != null)
			{
				view.OnMouseHover(point);
			}
		}

		/// <summary>
		/// Handles splits behavior when mouse is scrolled.
		/// </summary>
		internal void ForwardMouseWheel(MouseEventArgs e)
		{
			// A wheel event with no split under the pointer still goes to the active view.
			C1.Win.C1TrueDBGrid.BaseGrid.View view = GetViewAt(e.X, e.Y);
			if (view == null)
			{
				view = activeView;
			}
			view.OnMouseWheel(e);
		}

		/// <summary>
		/// Handles splits behavior when mouse is down.
		/// </summary>
		internal void ForwardMouseDown(MouseEventArgs e)
		{
			C1.Win.C1TrueDBGrid.BaseGrid.View view = GetViewAt(e.X, e.Y);
			if (view != null)
			{
				view.OnMouseDown(e);
			}
		}

		/// <summary>
		/// Handles splits behavior when mouse is up.
		/// </summary>
		internal void ForwardMouseUp(MouseEventArgs e)
		{
			C1.Win.C1TrueDBGrid.BaseGrid.View view = GetViewAt(e.X, e.Y);
			if (view != null)
			{
				view.OnMouseUp(e);
			}
		}

		/// <summary>
		/// Handles splits behavior when mouse leaves grid.
		/// </summary>
		internal void ForwardMouseLeave()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).OnMouseLeave();
			}
		}

		/// <summary>
		/// Handles splits behavior when mouse enters grid.
		/// </summary>
		internal void ForwardMouseEnter()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).OnMouseEnter();
			}
		}

        /// <summary>
        /// Handles splits behavior when mouse clicks grid.
        /// </summary>
		internal void ForwardClick(Point point)
		{
			C1.Win.C1TrueDBGrid.BaseGrid.View view = GetViewAt(point.X, point.Y);
			if (view != null)
			{
				view.OnClick(point);
			}
		}

        /// <summary>
        /// Handles splits behavior when mouse doubleclicks grid.
        /// </summary>
		internal void ForwardDoubleClick(Point point)
		{
			C1.Win.C1TrueDBGrid.BaseGrid.View view = GetViewAt(point.X, point.Y);
			if (view != null)
			{
				view.OnDoubleClick(point);
			}
		}

		/// <summary>
		/// Handles painting.
		/// </summary>
		internal void ForwardPaint(PaintEventArgs e)
		{
			// Every view paints with the same PaintEventArgs, in collection order.
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).OnPaint(e);
			}
		}

		#endregion

		#region TrueDBGrid support methods

		/// <summary>
		/// Forwards a style change to all views.
		/// </summary>
		internal void ForwardCellUpdate(object sender, App.Grid.Styles.StyleChangedEventArgs e)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).OnAppearanceChanged(sender, e);
			}
		}

		/// <summary>
		/// Fired when grid's columns are initialized.
		/// </summary>
		internal void InitializeColumnsAll(C1.Win.C1TrueDBGrid.C1DataColumnCollection columns)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).InitializeColumns(columns);
			}
		}

		/// <summary>
		/// Fired when grid's data view has been changed, calls ChangeDataView
		/// in each view thus updating the display.
		/// </summary>
		internal void ChangeDataViewAll()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).ChangeDataView();
			}
		}

		/// <summary>
		/// Reinitializes the rows of all views and sets their current row.
		/// </summary>
		internal void ResetRowsAndCurrent(int rowCount, int currentRow)
		{
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				view.InitializeRows(rowCount);
				// Each view is first sized to rowCount rows; a negative current row is then
				// replaced by 0.
				view.CurrentRow = ((currentRow > -1) ? currentRow : 0);
			}
		}

		/// <summary>
		/// Reinitializes the rows of all views.
		/// </summary>
		internal void InitializeRowsAll(int rowCount)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).InitializeRows(rowCount);
			}
		}

		/// <summary>
		/// Sets the flat mode of all views.
		/// </summary>
		internal void SetFlatModeAll(C1.Win.C1TrueDBGrid.FlatModeEnum mode)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).SetFlatMode(mode);
			}
		}

		/// <summary>
		/// Sets the alternating rows flag of all views.
		/// </summary>
		internal void SetDeferredFlag(bool value)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).AlternatingRows = value;
			}
		}

		/// <summary>
		/// moves each view that allows adding rows to its last row, stopping at the first loaded view
		/// </summary>
		internal void MoveToNewRow()
		{
			// Views are visited in collection order. Each one that allows adding moves to its last
			// row, MaxRows - 1, and the loop ends at the first such view that IsLoaded, so views
			// after it keep their row.
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (view.AllowAddNew)
				{
					view.SetCurrentRow(view.MaxRows - 1, false);
					if (view.IsLoaded)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// sets the cell focus to given Row and staying at the same column.
		/// </summary>
		internal void SetCurrentRowAll(int row, bool byIndex = true, bool flag = false)
		{
			// byIndex picks SetCurrentRowIndex, otherwise SetCurrentRow; flag is passed unchanged
			// to either.
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				if (byIndex)
				{
					view.SetCurrentRowIndex(row, flag);
				}
				else
				{
					view.SetCurrentRow(row, flag);
				}
			}
		}

		/// <summary>
		/// Adjusts the add-new row of all views.
		/// </summary>
		internal void AdjustAddNewAll(bool value)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).adjustAddNew(value);
			}
		}
		internal bool CloseChildGrids()
		{
			bool closed = true;
			// Every view is asked to close its child grid even after one fails. The result is true
			// only when no view reports failure.
			foreach (object item in Splits)
			{
				if (!((C1.Win.C1TrueDBGrid.BaseGrid.View)item).closeChildGrid())
				{
					closed = false;
				}
			}
			return closed;
		}
		internal void LeaveAll()
		{
			// Each view's resize is cancelled before the view is told it has lost focus.
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				view.CancelResize();
				view.OnLeave();
			}
		}
		internal void FinalizeAll()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).cl();
			}
		}

		#endregion

		#region positional methods

		/// <summary>
		/// Searching happens only when GridFrame.cy is set; otherwise the result is null. The
		/// method finds current in the grid and returns the first view to its right in the same
		/// line that has act set and for which nextFocusColumn(0) is not negative. It returns null
		/// when there is no such view or current is not in Splits.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View FindNextFocusView(C1.Win.C1TrueDBGrid.BaseGrid.View current)
		{
			if (GridFrame.cy)
			{
				for (int row = 0; row < Splits.b; row++)
				{
					for (int column = 0; column < Splits.c; column++)
					{
						if (current != Splits[row, column])
						{
							continue;
						}
						for (int next = column + 1; next < Splits.c; next++)
						{
							C1.Win.C1TrueDBGrid.BaseGrid.View view = Splits[row, next];
							if (view.act && view.nextFocusColumn(0) >= 0)
							{
								return view;
							}
						}
						// current appears once, so the inner loop stops after its line is scanned;
						// the outer loop keeps running but finds no other match.
						break;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike FindNextFocusView, this tries only the immediate left neighbour. That view is
		/// returned if act is set, and null is returned otherwise, as it is for the first column.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View FindPreviousFocusView(C1.Win.C1TrueDBGrid.BaseGrid.View current)
		{
			if (GridFrame.cy)
			{
				for (int row = 0; row < Splits.b; row++)
				{
					for (int column = Splits.c - 1; column >= 0; column--)
					{
						if (current != Splits[row, column])
						{
							continue;
						}
						if (column == 0)
						{
							return null;
						}
						if (Splits[row, column - 1].act)
						{
							return Splits[row, column - 1];
						}
						return null;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Without GridFrame.cy the active view is the only candidate. With it, the result is the
		/// leftmost view with act set in the active view's line, which may be the active view
		/// itself.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetFirstFocusable()
		{
			if (!GridFrame.cy)
			{
				if (!GetActiveView().act)
				{
					return null;
				}
				return GetActiveView();
			}
			for (int row = 0; row < Splits.b; row++)
			{
				for (int column = 0; column < Splits.c; column++)
				{
					if (GetActiveView() != Splits[row, column])
					{
						continue;
					}
					for (int index = 0; index < Splits.c; index++)
					{
						if (Splits[row, index].act)
						{
							return Splits[row, index];
						}
					}
					return null;
				}
			}
			return null;
		}
		/// <summary>
		/// Mirror of GetFirstFocusable, scanning the active view's line from the right.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetLastFocusable()
		{
			if (!GridFrame.cy)
			{
				if (!GetActiveView().act)
				{
					return null;
				}
				return GetActiveView();
			}
			for (int row = 0; row < Splits.b; row++)
			{
				for (int column = 0; column < Splits.c; column++)
				{
					if (GetActiveView() != Splits[row, column])
					{
						continue;
					}
					for (int index = Splits.c - 1; index >= 0; index--)
					{
						if (Splits[row, index].act)
						{
							return Splits[row, index];
						}
					}
					return null;
				}
			}
			return null;
		}
        /// <summary>
        /// Sets the active view.
        /// </summary>
		internal void SetActiveView(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			// Sets the field directly, without the LeaveView check, cell refresh or GridFrame.d
			// call that ChangeActiveView makes.
			activeView = view;
		}
		/// <summary>
		/// Switching is refused when the current view's LeaveView returns false: activeView keeps
		/// its value and false is returned. Otherwise the new view refreshes its current cell,
		/// becomes active and GridFrame.d is called. Asking for the view that is already active
		/// returns true and does nothing else. A null view is accepted and clears the active view.
		/// </summary>
		internal bool ChangeActiveView(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			if (activeView != view)
			{
				C1.Win.C1TrueDBGrid.BaseGrid.View previous = activeView;
				if (previous != null && !previous.LeaveView())
				{
					activeView = previous;
					return false;
				}
				view?.RefreshCurrentCell();
				activeView = view;
				GridFrame.d(EventArgs.Empty);
			}
			return true;
		}
		internal void ResetEditStates()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).ResetCellWidths();
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetActiveView()
		{
			return activeView;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool HasLockedView()
		{
			return capturedView != null;
		}

		/// <summary>
		/// Sets AllowHorizontalSplit on the last bottom split.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal void SetAllowHorizontalSplit(bool value)
		{
			// The flag is set on the first view of the last line, which is also where
			// GetHorizontalSizerRect looks.
			Splits[Splits.b - 1, 0].AllowHorizontalSplit = value;
		}

		/// <summary>
		/// Sets AllowVerticalSplit on the last right split.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal void SetAllowVerticalSplit(bool value)
		{
			// The flag is set on the last view of the first line, which is also where
			// GetVerticalSizerRect looks.
			Splits[0, Splits.c - 1].AllowVerticalSplit = value;
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal Rectangle GetHorizontalSizerRect()
		{
			// Returns Rectangle.Empty when that view is null or has no horizontal sizer.
			C1.Win.C1TrueDBGrid.BaseGrid.View view = Splits[Splits.b - 1, 0];
			if (view != null && view.hasHorzSplitSizer)
			{
				return view.RectHorzSplitSizer;
			}
			return Rectangle.Empty;
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal Rectangle GetVerticalSizerRect()
		{
			C1.Win.C1TrueDBGrid.BaseGrid.View view = Splits[0, Splits.c - 1];
			if (view != null && view.HasVertSplitSizer)
			{
				return view.RectVertSplitSizer;
			}
			return Rectangle.Empty;
		}
		/// <summary>
		/// True when view is the last one in collection order among the views sharing its
		/// cachedRowCount, the id InsertSplitColumn gives to each new line.
		/// </summary>
		internal bool IsLastInColumn(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			int groupId = view.cachedRowCount;
			C1.Win.C1TrueDBGrid.BaseGrid.View last = null;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View other in Splits)
			{
				if (groupId == other.cachedRowCount)
				{
					last = other;
				}
			}
			return view == last;
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsRightToLeft()
		{
			return GridFrame.IsRTL;
		}
		/// <summary>
		/// Same test as IsLastInColumn, matching on SyncGroupId, the id shared by the clones
		/// InsertSplitRow makes.
		/// </summary>
		internal bool IsLastInRow(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			int groupId = view.SyncGroupId;
			C1.Win.C1TrueDBGrid.BaseGrid.View last = null;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View other in Splits)
			{
				if (groupId == other.SyncGroupId)
				{
					last = other;
				}
			}
			return view == last;
		}
		/// <summary>
		/// Among the views sharing view's cachedRowCount, picks the one with the smallest DataArea
		/// height. Ties go to the later view because only strictly taller views are skipped. Falls
		/// back to view itself when nothing matches.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View FindShortestSibling(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			int groupId = view.cachedRowCount;
			Rectangle area = view.DataArea;
			C1.Win.C1TrueDBGrid.BaseGrid.View shortest = null;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View other in Splits)
			{
				if (groupId != other.cachedRowCount || other.DataArea.Height > area.Height)
				{
					continue;
				}
				shortest = other;
				area = other.DataArea;
			}
			if (shortest == null)
			{
				shortest = view;
			}
			return shortest;
		}
		/// <summary>
		/// Same scan as IsLastInColumn, but returns the view found, or null when no view shares the
		/// id.
		/// </summary>
		internal C1.Win.C1TrueDBGrid.BaseGrid.View GetLastInColumn(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			int groupId = view.cachedRowCount;
			C1.Win.C1TrueDBGrid.BaseGrid.View last = null;
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View other in Splits)
			{
				if (groupId == other.cachedRowCount)
				{
					last = other;
				}
			}
			return last;
		}
		internal void ClearAllDisplayColumns()
		{
			foreach (C1.Win.C1TrueDBGrid.BaseGrid.View view in Splits)
			{
				// Display columns are removed from the end so the indexes still to be visited stay
				// valid. Each column is disposed after removal, and
				// displayCollectionClearedComplete is then called with the emptied collection.
				for (int index = view.Columns.Count - 1; index > -1; index--)
				{
					C1.Win.C1TrueDBGrid.C1DisplayColumn displayColumn = view.Columns[index];
					view.Columns.RemoveAt(index);
					displayColumn.Dispose();
				}
				view.displayCollectionClearedComplete(view.Columns);
			}
		}
		internal void RemoveColumnAll(C1.Win.C1TrueDBGrid.C1DataColumn column)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).RemoveCol(column);
			}
		}
		internal void AddColumnAll(C1.Win.C1TrueDBGrid.C1DataColumn column)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).AddCol(column);
			}
		}
		internal void ExpandGroupRowAll(int row, bool flag)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).ExpandGroupRow(row, flag);
			}
		}
		internal void CollapseGroupRowAll(int row)
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).CollapseGroupRow(row);
			}
		}
		/// <summary>
		/// Calls CancelResize on every view and does nothing else.
		/// </summary>
		internal void CommitEdits()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).CancelResize();
			}
		}
		/// <summary>
		/// Recomputes spring ratios in every view, where ApplyColumnWidth does so only for views
		/// that are being resized.
		/// </summary>
		internal void UpdateLayoutAll()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).ComputeSpringRatios();
			}
		}
		internal void ReleaseResourcesAll()
		{
			foreach (object item in Splits)
			{
				((C1.Win.C1TrueDBGrid.BaseGrid.View)item).cn();
			}
		}

		#endregion

	}
}
