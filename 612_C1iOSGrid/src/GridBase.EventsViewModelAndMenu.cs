// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.EventsViewModelAndMenu.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
namespace C1.iOS.Grid
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
	using C1.iOS.Core;

	/// <summary>
	/// Provides a base class for <see cref="C1GridView"/> and <see cref="BrateTraView"/>.
	/// </summary>
	public partial class GridBase : ViewGroup, IDependencyObject
	{
		#region Dependency properties


		#endregion

		#region Events

		/// <summary>
		/// Occurs when a cell is tapped.
		/// </summary>
		public event EventHandler<GridInputEventArgs> CellTapped;

		/// <summary>
		/// Occurs when a cell is double tapped.
		/// </summary>
		public event EventHandler<GridInputEventArgs> CellDoubleTapped;

		/// <summary>
		/// Occurs when a cell is long pressed.
		/// </summary>
		public event EventHandler<GridInputEventArgs> CellLongPressed;

		/// <summary>
		/// Occurs when the grid cursor is about to change.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> CursorChanging;

		/// <summary>
		/// Occurs when the grid cursor has changed.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> CursorChanged;

		/// <summary>
		/// Occurs when the selection is about to change.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> SelectionChanging;

		/// <summary>
		/// Occurs after the selection has changed.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> SelectionChanged;

		/// <summary>
		/// Occurs immediately before the given cell is placed into edit mode.
		/// </summary>
		public event EventHandler<GridCellEditEventArgs> BeginningEdit;

		/// <summary>
		/// Occurs before the cell editor is shown, providing a place to specify the initial value.
		/// </summary>
		public event EventHandler<GridCellEditEventArgs> PrepareCellForEdit;

		/// <summary>
		/// Occurs when the user is finished editing a <see cref="GridCell"/>.
		/// </summary>
		public event EventHandler<GridCellEditEventArgs> CellEditEnding;

		/// <summary>
		/// Occurs when the user completes editing a <see cref="GridCell"/>.
		/// </summary>
		public event EventHandler<GridCellEditEventArgs> CellEditEnded;

		/// <summary>
		/// Occurs after horizontal or vertical scroll position has changed.
		/// </summary>
		public event EventHandler ScrollPositionChanged;

		/// <summary>
		/// Occurs when a column is being resized.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> ResizingColumn;

		/// <summary>
		/// Occurs when a row height is being resized.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> ResizingRow;

		/// <summary>
		/// Occurs after a column is resized.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> ResizedColumn;

		/// <summary>
		/// Occurs after a row height is resized.
		/// </summary>
		public event EventHandler<GridCellRangeEventArgs> ResizedRow;

		/// <summary>
		/// Occurs when refreshing is requested by the user (usually by a refreshing gesture in the view).
		/// The <c>async</c>/<c>await</c> feature can be used to refresh data without blocking the view.
		/// </summary>
		public event EventHandler<GridRefreshEventArgs> Refreshing;


		/// <summary>
		/// Raises the <see cref="CursorChanging"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="GridCellRangeEventArgs"/> containing the range of the cursor before and after cell.
		/// </param>
		protected void OnCursorChanging(GridCellRangeEventArgs e)
		{
			CursorChanging?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CursorChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="GridCellRangeEventArgs"/> containing the range of the cursor before and after cell.
		/// </param>
		protected void OnCursorChanged(GridCellRangeEventArgs e)
		{
			CursorChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="SelectionChanging"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="GridCellRangeEventArgs"/> containing the range of the selection before and after cell.
		/// </param>
		protected internal void OnSelectionChanging(GridCellRangeEventArgs e)
		{
			SelectionChanging?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="SelectionChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="GridCellRangeEventArgs"/> containing the range of the selection before and after cell.
		/// </param>
		protected internal void OnSelectionChanged(GridCellRangeEventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CellTapped"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="GridInputEventArgs"/> containing the range of the cell that was tapped.
		/// </param>
		protected void OnCellTapped(GridInputEventArgs e)
		{
			CellTapped?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CellDoubleTapped"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="GridInputEventArgs"/> containing the range of the cell that was double tapped.
		/// </param>
		protected void OnCellDoubleTapped(GridInputEventArgs e)
		{
			CellDoubleTapped?.Invoke(this, e);
		}
	
		/// <summary>
		/// Raises the <see cref="CellLongPressed"/> event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="GridInputEventArgs"/> containing the range of the cell that was long pressed.
		/// </param>
		protected void OnCellLongPressed(GridInputEventArgs e)
		{
			CellLongPressed?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BeginningEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellEditEventArgs"/> that contains the event data.</param>
		protected void OnBeginningEdit(GridCellEditEventArgs e)
		{
			BeginningEdit?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="PrepareCellForEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellEditEventArgs"/> that contains the event data.</param>
		protected void OnPrepareCellForEdit(GridCellEditEventArgs e)
		{
			PrepareCellForEdit?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CellEditEnding"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellEditEventArgs"/> that contains the event data.</param>
		protected void OnCellEditEnding(GridCellEditEventArgs e)
		{
			CellEditEnding?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CellEditEnded"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellEditEventArgs"/> that contains the event data.</param>
		protected void OnCellEditEnded(GridCellEditEventArgs e)
		{
			CellEditEnded?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ScrollPositionChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected internal void OnScrollPositionChanged(EventArgs e)
		{
			ScrollPositionChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Raises the <see cref="ResizingColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellRangeEventArgs"/> that contains the event data.</param>
		protected internal void OnResizingColumn(GridCellRangeEventArgs e)
		{
			ResizingColumn?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ResizingRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellRangeEventArgs"/> that contains the event data.</param>
		protected internal void OnResizingRow(GridCellRangeEventArgs e)
		{
			ResizingRow?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ResizedColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellRangeEventArgs"/> that contains the event data.</param>
		protected internal void OnResizedColumn(GridCellRangeEventArgs e)
		{
			ResizedColumn?.Invoke(this, e);
		}
		
		/// <summary>
		/// Raises the <see cref="ResizedRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridCellRangeEventArgs"/> that contains the event data.</param>
		protected internal void OnResizedRow(GridCellRangeEventArgs e)
		{
			ResizedRow?.Invoke(this, e);
		}


		#endregion

		#region View model

		/// <summary>
		/// Gets the coordinates of the currently visible cells, relative to the scrollable portion of the grid.
		/// </summary>
		public GridCellRange ViewRange
		{
			// The content viewport includes the extra gap from AugmentViewport, so this range can
			// include cells just beyond the visible edges. The result is in cell coordinates,
			// without header rows or columns.
			get
			{
				var range = CellFactory.GetCellsInViewport(ContentPanel.DisplayRange, ContentPanel.Viewport);
				return CellFactory.ConvertToPanelRange(range).Item2;
			}
		}

		/// <summary>
		/// Gets or sets a value.
		/// </summary>
		public C1Point ScrollPosition
		{
			get
			{
				return new C1Point(HorizontalOffset, VerticalOffset);
			}
			// Setting the position never animates and leaves the zoom unchanged.
			set
			{
				ChangeView(value.X, value.Y, null, true);
			}
		}
		
		internal double ViewportWidth
		{
			get
			{
				// With no scroll viewer the viewport size is 0.
				return ScrollViewer == null ? 0 : (double)(ScrollViewer.Bounds.Width - ScrollViewer.ViewportInset.Left - ScrollViewer.ViewportInset.Right);
			}
		}

		internal double ViewportHeight
		{
			get
			{
				return ScrollViewer == null ? 0 : (double)(ScrollViewer.Bounds.Height - ScrollViewer.ViewportInset.Top - ScrollViewer.ViewportInset.Bottom);
			}
		}

		internal double HorizontalOffset { get; set; }

		internal double VerticalOffset { get; set; }

		internal double ZoomScale { get; private set; }

		/// <summary>
		/// The scroll origin begins right after the frozen block; this is the scaled width of the
		/// frozen columns.
		/// </summary>
		internal double ScrollingLeft
		{
			get
			{
				return CellFactory.GetColumnOffset(TopLeftHeaderPanel.DisplayRange.Column + TopLeftHeaderPanel.DisplayRange.ColumnsCount) * ZoomScale;
			}
		}

		internal double ScrollingTop
		{
			get
			{
				return CellFactory.GetRowOffset(TopLeftHeaderPanel.DisplayRange.Row + TopLeftHeaderPanel.DisplayRange.RowsCount) * ZoomScale;
			}
		}

		internal double ExtentWidth
		{
			get
			{
				return CellFactory.GetColumnOffset(CellFactory.ColumnsCount) * ZoomScale;
			}
		}

		internal double ExtentHeight
		{
			get
			{
				return CellFactory.GetRowOffset(CellFactory.RowsCount) * ZoomScale;
			}
		}

		/// <summary>
		/// Negative when the content is smaller than the viewport.
		/// </summary>
		internal double ScrollableWidth
		{
			get
			{
				return ExtentWidth - ViewportWidth;
			}
		}

		internal double ScrollableHeight
		{
			get
			{
				return ExtentHeight - ViewportHeight;
			}
		}

		/// <summary>
		/// Scrolls the cell specified by the row and column index.
		/// </summary>
		/// <param name="row">Required <see cref="Int32"/> row index.</param>
		/// <param name="col">Required <see cref="Int32"/> column index.</param>
		/// <param name="padding">Optional <see cref="Double"/>, defines how much space there should be between the cell and the part of the view to which we are scrolling to.</param>
		/// <param name="disableAnimation">Optional <see cref="bool"/>, disables the scroll animation when set to <c>true</c>.</param>
		public void ScrollIntoView(int row, int col, double padding = 8.0, bool disableAnimation = false)
		{
			ScrollIntoView(new GridCellRange(row, col), padding, disableAnimation);
		}

		/// <summary>
		/// Scrolls a range of cells, given its boundaries.
		/// </summary>
		/// <param name="range">Required <see cref="GridCellRange"/> which defines which range to be scrolled to.</param>
		/// <param name="padding">Optional <see cref="Double"/>, defines how much space there should be between the cell and the part of the view to which we are scrolling to.</param>
		/// <param name="disableAnimation">Optional <see cref="bool"/>, disables the scroll animation when set to <c>true</c>.</param>
		public void ScrollIntoView(GridCellRange range, double padding = 8.0, bool disableAnimation = false)
		{
			// The range is in cell coordinates; converting to a global range adds the header rows
			// and columns.
			var globalRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
			ScrollIntoView(globalRange, padding, disableAnimation);
		}

		#endregion

		#region ScrollViewer events




		private void UpdateViewport()
		{
			UpdateViewport(HorizontalOffset, VerticalOffset, ZoomScale);
		}

		/// <summary>
		/// Recomputes the four panel viewports from scroll viewer offsets, which are in zoomed
		/// pixels. Dividing by zoomScale gives unscaled cell coordinates. The frozen block (rSize)
		/// is taken off the scrolling panels' size, floored at 0. Example: ViewportWidth 800, zoom
		/// 2, frozen width 100 gives viewportWidth 400 and viewportWidthStick 300; a horizontal
		/// offset of 600 gives realHorizontalOffset 300.
		/// </summary>
		private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale)
		{
			HorizontalOffset = horizontalOffset;
			VerticalOffset = verticalOffset;
			ZoomScale = zoomScale;

			if (ScrollViewer != null)
			{
				var rSize = CellFactory.GetExtentSize(TopLeftHeaderPanel.DisplayRange);
				var viewportWidth = ViewportWidth / zoomScale;
				var viewportWidthStick = Math.Max(0, viewportWidth - rSize.Width);
				var viewportHeight = ViewportHeight / zoomScale;
				var viewportHeightStick = Math.Max(0, viewportHeight - rSize.Height);

				var realVerticalOffset = verticalOffset / zoomScale;
				var realHorizontalOffset = horizontalOffset / zoomScale;

				if (ContentPanel != null)
				{
					var contentPanelViewport = new C1Rect(realHorizontalOffset, realVerticalOffset, viewportWidthStick, viewportHeightStick);
					ContentPanel.Viewport = AugmentViewport(contentPanelViewport);
				}

				if (TopLeftHeaderPanel != null)
				{
					// The top-left block never scrolls, so its viewport always starts at 0,0 and
					// spans the whole unscaled viewport.
					var leftHeaderViewport = new C1Rect(0, 0, viewportWidth, viewportHeight);
					TopLeftHeaderPanel.Viewport = AugmentViewport(leftHeaderViewport);
				}

				if (TopHeaderPanel != null)
				{
					// The top header follows horizontal scrolling only, so its top stays at 0.
					var topHeaderViewport = new C1Rect(realHorizontalOffset, 0, viewportWidthStick, viewportHeight);
					TopHeaderPanel.Viewport = AugmentViewport(topHeaderViewport);
				}

				if (LeftHeaderPanel != null)
				{
					// The left header follows vertical scrolling only, so its left stays at 0.
					var statusViewport = new C1Rect(0, realVerticalOffset, viewportWidth, viewportHeightStick);
					LeftHeaderPanel.Viewport = AugmentViewport(statusViewport);
				}
			}
			// Raised even when ScrollViewer is null, so size and row or column changes also report
			// a scroll position change.
			OnScrollPositionChanged(new EventArgs());
		}


		#endregion

		/// <summary>
		/// Splits the grid into four quadrants at the frozen row and column counts; the header
		/// offsets are always 0. Example: 100 rows, 10 columns, 3 frozen rows, 2 frozen columns
		/// gives content (3,2,97,8), top-left (0,0,3,2), top header (0,2,3,8), left header
		/// (3,0,97,2).
		/// </summary>
		internal void UpdateDisplayRanges()
		{
			var rowStatus = 0;
			var columnStatus = 0;
			var rowFrozen = CellFactory.GetFrozenRows();
			var columnFrozen = CellFactory.GetFrozenColumns();
			if (ContentPanel != null)
			{
				ContentPanel.DisplayRange = new GridCellsPanelRange(
					rowFrozen,
					columnFrozen,
					CellFactory.RowsCount - rowFrozen,
					CellFactory.ColumnsCount - columnFrozen);
			}
			if (TopLeftHeaderPanel != null)
			{
				TopLeftHeaderPanel.DisplayRange = new GridCellsPanelRange(
					rowStatus,
					columnStatus,
					rowFrozen - rowStatus,
					columnFrozen - columnStatus);

			}

			if (TopHeaderPanel != null)
			{
				TopHeaderPanel.DisplayRange = new GridCellsPanelRange(
					rowStatus,
					columnFrozen,
					rowFrozen - rowStatus,
					CellFactory.ColumnsCount - columnFrozen);
			}

			if (LeftHeaderPanel != null)
			{
				LeftHeaderPanel.DisplayRange = new GridCellsPanelRange(
					rowFrozen,
					columnStatus,
					CellFactory.RowsCount - rowFrozen,
					columnFrozen - columnStatus);
			}

			// The manipulation layer is updated after the panel ranges are set.
		}

		/// <summary>
		/// Scrolls only along an axis where the range starts in the scrollable content. A range
		/// starting in frozen rows or columns passes null for that axis, so the axis stays where it
		/// is. Positions are measured from the first scrollable row or column and in unscaled
		/// units, then multiplied by zoom for the scroll viewer.
		/// </summary>
		internal void ScrollIntoView(GridCellsPanelRange range, double padding = 8.0, bool disableAnimation = false)
		{
			if (ScrollViewer != null)
			{
				var zoom = ZoomScale;
				var scrollX = HorizontalOffset / zoom;
				var scrollY = VerticalOffset / zoom;
				var size = CellFactory.GetExtentSize(TopLeftHeaderPanel.DisplayRange);
				var viewportWidth = ViewportWidth / zoom - size.Width;
				var viewportHeight = ViewportHeight / zoom - size.Height;

				double? newScrollX = null;
				if (range.Column >= ContentPanel.DisplayRange.Column)
				{

					var position = CellFactory.GetColumnOffset(ContentPanel.DisplayRange.Column, range.Column);
					var width = range.Columns.Sum(col => CellFactory.GetColumnInfo(col).GetRenderWidth());
					position -= padding;
					width += padding * 2;

					// The bounds are the offsets at which the padded range's right edge and left
					// edge meet the viewport; the current offset scrollX is passed along with
					// them. Example: padding 8, column 200 past the frozen area, width 100,
					// viewport 300 gives bounds 8 and 192.
					newScrollX = MathEx.Between(position + width - viewportWidth, position, scrollX, true) * zoom;
				}

				double? newScrollY = null;
				if (range.Row >= ContentPanel.DisplayRange.Row)
				{
					var position = CellFactory.GetRowOffset(ContentPanel.DisplayRange.Row, range.Row);
					var height = range.Rows.Sum(row => CellFactory.GetRowInfo(row).GetRenderHeight());
					position -= padding;
					height += padding * 2;

					newScrollY = MathEx.Between(position + height - viewportHeight, position, scrollY, true) * zoom;
				}

				ChangeView(newScrollX, newScrollY, null, disableAnimation);
			}
		}
		
		/// <summary>
		/// The deferral is taken before the first await so the scroll viewer waits for the refresh.
		/// The catch keeps exceptions from escaping this async void method, and finally completes
		/// the deferral whether or not refreshing fails.
		/// </summary>
		private async void OnRefresh(object sender, EventArgs e)
		{
			try
			{
				await OnRefreshAsync(new GridRefreshEventArgs());
			}
			catch
			{ }
			finally
			{
				RefreshControl?.EndRefreshing();
			}
		}

		internal void UpdateRefreshControl()
		{
			if (ScrollViewer != null)
			{
				ScrollViewer.RefreshControl = CanRefresh() ? RefreshControl : null;
			}
		}
		
		/// <summary>
		/// Defines if refreshing is allowed or not.
		/// </summary>
		/// <returns>Returns <see cref="bool"/> value.</returns>
		protected internal virtual bool CanRefresh()
		{
			return AllowRefreshing;
		}

		/// <summary>
		/// Called when a refresh is requested, will raise the <see cref="Refreshing"/> event.
		/// </summary>
		/// <param name="e">Provides event data for <see cref="Refreshing"/> event.</param>
		protected internal virtual async Task OnRefreshAsync(GridRefreshEventArgs e)
		{
			Refreshing?.Invoke(this, e);
			await e.WaitDeferralsAsync();
		}

		/// <summary>
		/// Refreshes all cells in the grid.
		/// </summary>
		public void Refresh()
		{
			// Passing null for both arguments refreshes every panel over the full range.
			Refresh(null, null);
		}

		/// <summary>
		/// Refreshes a range of cells in the grid.
		/// If only the cell type is provided, all cells in that kind is going to be refreshed.
		/// If a range is provided, only the provided range is going to be refreshed.
		/// </summary>
		/// <param name="cellType">Optional <see cref="GridCellType"/>, defines which kind of cells to refresh.</param>
		/// <param name="range">Optional <see cref="GridCellRange"/>, defines the range that's going to be refreshed.</param>
		public void Refresh(GridCellType? cellType = null, GridCellRange range = null)
		{
			var globalRange = CellFactory.ConvertToGlobalRange(cellType, range);
			Refresh(globalRange);
		}



		internal void Refresh(GridCellsPanelRange range = null)
		{
			range = range ?? CellFactory.FullRange;
			if (ContentPanel != null)
			{
				var refreshRange = range.Intersection(ContentPanel.DisplayRange);
				if (refreshRange != null) ContentPanel.Refresh(refreshRange);
			}
		
			if (TopLeftHeaderPanel != null)
			{
				var refreshRange = range.Intersection(TopLeftHeaderPanel.DisplayRange);
				if (refreshRange != null) TopLeftHeaderPanel.Refresh(refreshRange);
			}

			if (TopHeaderPanel != null)
			{
				var refreshRange = range.Intersection(TopHeaderPanel.DisplayRange);
				if (refreshRange != null) TopHeaderPanel.Refresh(refreshRange);
			}

			if (LeftHeaderPanel != null)
			{
				var refreshRange = range.Intersection(LeftHeaderPanel.DisplayRange);
				if (refreshRange != null) LeftHeaderPanel.Refresh(refreshRange);
			}

			if (ManipulationLayer != null)
			{
				ManipulationLayer.Refresh(range);
			}
		}

		internal void Rebind(GridCellsPanelRange range)
		{
			range = range ?? CellFactory.FullRange;
			if (ContentPanel != null)
			{
				var rebindRange = range.Intersection(ContentPanel.DisplayRange);
				if (rebindRange != null) ContentPanel.Rebind(rebindRange);
			}

			if (TopLeftHeaderPanel != null)
			{
				var rebindRange = range.Intersection(TopLeftHeaderPanel.DisplayRange);
				if (rebindRange != null) TopLeftHeaderPanel.Rebind(rebindRange);
			}

			if (TopHeaderPanel != null)
			{
				var rebindRange = range.Intersection(TopHeaderPanel.DisplayRange);
				if (rebindRange != null) TopHeaderPanel.Rebind(rebindRange);
			}

			if (LeftHeaderPanel != null)
			{
				var rebindRange = range.Intersection(LeftHeaderPanel.DisplayRange);
				if (rebindRange != null) LeftHeaderPanel.Rebind(rebindRange);
			}

			if (ManipulationLayer != null)
			{
			}
		}



		/// <summary>
		/// Only panels that show the column are remeasured. UpdateViewport runs last because a
		/// frozen column's width changes the size left for the scrolling panels.
		/// </summary>
		internal void OnColumnWidthChanged(int column)
		{
			if (ContentPanel != null && ContentPanel.DisplayRange.ContainsColumn(column))
			{
				ContentPanel.InvalidateMeasure();
			}

			if (TopHeaderPanel != null && TopHeaderPanel.DisplayRange.ContainsColumn(column))
			{
				TopHeaderPanel.InvalidateMeasure();
			}

			if (LeftHeaderPanel != null && LeftHeaderPanel.DisplayRange.ContainsColumn(column))
			{
				LeftHeaderPanel.InvalidateMeasure();
			}

			if (TopLeftHeaderPanel != null && TopLeftHeaderPanel.DisplayRange.ContainsColumn(column))
			{
				TopLeftHeaderPanel.InvalidateMeasure();
			}

			SelectionLayer?.InvalidateLayer();
			ManipulationLayer?.InvalidateLayer();

			UpdateViewport();
		}

		internal void OnRowHeightChanged(int row)
		{
			if (ContentPanel != null && ContentPanel.DisplayRange.ContainsRow(row))
			{
				ContentPanel.InvalidateMeasure();
			}

			if (TopHeaderPanel != null && TopHeaderPanel.DisplayRange.ContainsRow(row))
			{
				TopHeaderPanel.InvalidateMeasure();
			}

			if (LeftHeaderPanel != null && LeftHeaderPanel.DisplayRange.ContainsRow(row))
			{
				LeftHeaderPanel.InvalidateMeasure();
			}

			if (TopLeftHeaderPanel != null && TopLeftHeaderPanel.DisplayRange.ContainsRow(row))
			{
				TopLeftHeaderPanel.InvalidateMeasure();
			}

			// Selection is in cell coordinates, so the header row count is added to compare it
			// with the global row. Only rows at or above the selection's last row can shift it, so
			// changes below it skip the redraw.
			if (SelectionLayer != null && Selection != null && row <= CellFactory.ColumnHeaderRowsCount + Selection.Row2)
			{
				SelectionLayer.InvalidateLayer();
			}

			ManipulationLayer?.InvalidateLayer();

			UpdateViewport();
		}

		#region Selection

		/// <summary>
		/// Gets or sets the <see cref="GridCellRange"/>
		/// </summary>
		public GridCellRange Selection
		{
			get { return _selectionHandler.Selection; }
			set { _selectionHandler.Select(value); }
		}

		/// <summary>
		/// Selects the range of cells given in the first parameter.
		/// </summary>
		/// <param name="range">Required <see cref="GridCellRange"/> to determine which range to select.</param>
		/// <param name="scrollIntoView">Required <see cref="bool"/> to determine if we should scroll into the range after selecting it or not.</param>
		/// <param name="hideSelectionAdorners">Optional <see cref="bool"/> to determine if we should show/hide the selection adorners.</param>
		public void Select(GridCellRange range, bool scrollIntoView = true, bool hideSelectionAdorners = false)
		{
			// Scrolling happens before the selection changes. Hiding adorners also closes the
			// selection menu.
			if (scrollIntoView) ScrollIntoView(range);
			if (hideSelectionAdorners)
			{
                if (SelectionLayer != null) SelectionLayer.ShowAdorners = false;
			}
			_selectionHandler.Select(range);
		}

		/// <summary>
		/// Selects all cells in the grid.
		/// </summary>
		public void SelectAll()
		{
			// Does nothing when there are no rows or no columns. Example: 10 rows and 4 columns
			// select (0,0,9,3).
			if (CellFactory.CellsRowsCount > 0 && CellFactory.CellsColumnsCount > 0)
			{
				Select(new GridCellRange(0, 0, CellFactory.CellsRowsCount - 1, CellFactory.CellsColumnsCount - 1), false);
			}
		}
		
		/// <summary>
		/// Gets the selected state of a cell.
		/// </summary>
		/// <param name="row">The index of the cell row.</param>
		/// <param name="col">The index of the cell column.</param>
		/// <returns>The <see cref="GridSelectedState"/> describing selection state of cell.</returns>
		public GridSelectedState GetSelectedState(int row, int col)
		{
			return GetSelectedState(new GridCellRange(row, col));
		}

		internal GridSelectedState GetSelectedState(GridCellRange range)
		{
			return _selectionHandler.GetSelectedState(range);
		}
		#endregion

		#region Menu



		internal bool ShouldShowSelectAllMenu()
		{
			// RowRange mode always offers Select All. CellRange mode offers it only while the
			// selection is not already the full cell range. Other modes never offer it.
			return SelectionMode == GridSelectionMode.RowRange ||
				(SelectionMode == GridSelectionMode.CellRange && Selection != new GridCellRange(0, 0, CellFactory.CellsRowsCount - 1, CellFactory.CellsColumnsCount - 1));
		}

		#endregion

	}
}
