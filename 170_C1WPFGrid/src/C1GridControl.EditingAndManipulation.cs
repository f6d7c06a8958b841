/*
 * Handles editing, coordinate conversion and pointer gestures for the grid, with most work passed
 * on to the edit handler, the adapter and the selection and manipulation layers. The coordinate
 * helpers map between model space (unzoomed content offsets) and screen space (the scrolled,
 * zoomed viewport), treating frozen bands at each edge separately. Gestures run as preview, then
 * started, then repeated deltas. Manipulation start records a grabbed column or row edge, which
 * drag start turns into a resize. Drag preview records the starting cell, drag start records the
 * prior selection to keep, and each delta then resizes, moves a column or row, or rebuilds the
 * selection from that state.
 */
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace C1.WPF.Grid
{
		public partial class C1GridControl : C1View, INotifyPropertyChanged
		{
			public FrameworkElement ActiveEditor
			{
				get { return _editHandler.ActiveEditor; }
			}

			public GridControlRange EditorRange
			{
				get { return _editHandler.EditorRange; }
			}

			public bool FullEdit
			{
				get { return _editHandler.FullEdit; }
			}

			/// <summary>
			/// Only the range's top-left cell (Row, Column) reaches the edit handler; its row and
			/// column counts are ignored.
			/// </summary>
			public virtual bool StartEditing(GridControlRange range, bool fullEdit = true, bool focus = true, bool disableAnimation = false)
			{
				return _editHandler.StartEditing(range.Row, range.Column, fullEdit, focus, disableAnimation);
			}

			/// <summary>
			/// Short form that always passes cancellable true to the two-argument overload.
			/// </summary>
			public bool FinishEditing(bool cancelEdits = false)
			{
				return FinishEditing(cancelEdits, true);
			}

			public bool FinishEditing(bool cancelEdits, bool cancellable)
			{
				return _editHandler.FinishEditing(cancelEdits, cancellable);
			}

			private void CreateAdorners()
			{
				// let's instantiate two adorners
				ManipulationLayer.InitializeUI(this);
				// Both layers are initialized before the colour update because that update calls
				// into them.
				SelectionLayer.InitializeUI(this);
				UpdateSelectionAdornersColors();
			}

			private void UpdateSelectionAdornersColors()
			{
				// Colours are only applied once the control is loaded; before that the call
				// returns without effect.
				if (!IsLoaded) return;
				SelectionLayer?.UpdateSelectionAdornersColors();
				ManipulationLayer?.UpdateResizingLineColor();
			}

			internal void InvalidateSelectionLayer()
			{
				if (!IsLoaded) return;
				SelectionLayer?.InvalidateLayer();
			}

			internal void OnFrozenColumnsOrRowsChanged()
			{
				// finish any active edit because it might be behind a frozen cell after applying the frozen rows/columns changes
				FinishEditing(false, false);

				// Display ranges are recomputed before the viewport and freezing lines so the
				// lines are placed against the new frozen layout.
				if (IsLoaded)
				{
					UpdateDisplayRanges();
					UpdateViewport();
					ManipulationLayer?.UpdateFreezingLinesPosition();
					ManipulationLayer?.UpdateFreezingLinesVisibility();
				}
			}

			#region coordinate conversion

			internal Point ConvertToScreenPoint(Point point)
			{
				var sv = ScrollViewer;
				var zoomFactor = sv.ZoomFactor;
			// Reads the live zoom, frozen sizes, viewport, extent and scroll offsets from the
			// ScrollViewer and passes them to the static converter.
			return ConvertToScreenPoint(point, zoomFactor, ScrollViewerEx.GetFrozenWidth(sv), ScrollViewerEx.GetFrozenRightWidth(sv), ScrollViewerEx.GetFrozenHeight(sv), ScrollViewerEx.GetFrozenBottomHeight(sv), sv.ViewportWidth, sv.ViewportHeight, ScrollViewerEx.GetExtentWidth(sv), ScrollViewerEx.GetExtentHeight(sv), sv.HorizontalOffset, sv.VerticalOffset);
			}

			internal double ConvertToScreenOffsetX(double x, double? frozenWidth = null, double? frozenRightWidth = null, bool computeOcclusion = true)
			{
				var sv = ScrollViewer;
				var zoomFactor = sv.ZoomFactor;
				// A caller may supply frozen widths to override the values read from the
				// ScrollViewer, for example to place a line against a frozen layout not yet
				// applied.
				return ConvertToScreenOffsetX(x, zoomFactor, frozenWidth.HasValue ? frozenWidth.Value : ScrollViewerEx.GetFrozenWidth(sv), frozenRightWidth.HasValue ? frozenRightWidth.Value : ScrollViewerEx.GetFrozenRightWidth(sv), sv.ViewportWidth, ScrollViewerEx.GetExtentWidth(sv), sv.HorizontalOffset, computeOcclusion);
			}

			internal double ConvertToScreenOffsetY(double y, double? frozenHeight = null, double? frozenBottomHeight = null, bool computeOcclusion = true)
			{
				var sv = ScrollViewer;
				var zoomFactor = sv.ZoomFactor;
				return ConvertToScreenOffsetY(y, zoomFactor, frozenHeight.HasValue ? frozenHeight.Value : ScrollViewerEx.GetFrozenHeight(sv), frozenBottomHeight.HasValue ? frozenBottomHeight.Value : ScrollViewerEx.GetFrozenBottomHeight(sv), sv.ViewportHeight, ScrollViewerEx.GetExtentHeight(sv), sv.VerticalOffset, computeOcclusion);
			}

			internal Point ConvertFromScreenPoint(Point point)
			{
				var sv = ScrollViewer;
				var zoomFactor = sv.ZoomFactor;
				return ConvertFromScreenPoint(point, zoomFactor, ScrollViewerEx.GetFrozenWidth(sv), ScrollViewerEx.GetFrozenRightWidth(sv), ScrollViewerEx.GetFrozenHeight(sv), ScrollViewerEx.GetFrozenBottomHeight(sv), sv.ViewportWidth, sv.ViewportHeight, ScrollViewerEx.GetExtentWidth(sv), ScrollViewerEx.GetExtentHeight(sv), sv.HorizontalOffset, sv.VerticalOffset);
			}

			internal double ConvertFromScreenOffsetX(double x)
			{
				var sv = ScrollViewer;
				var zoomFactor = sv.ZoomFactor;
				return ConvertFromScreenOffsetX(x, zoomFactor, ScrollViewerEx.GetFrozenWidth(sv), ScrollViewerEx.GetFrozenRightWidth(sv), sv.ViewportWidth, ScrollViewerEx.GetExtentWidth(sv), sv.HorizontalOffset);
			}

			internal double ConvertFromScreenOffsetY(double y)
			{
				var sv = ScrollViewer;
				var zoomFactor = sv.ZoomFactor;
				return ConvertFromScreenOffsetY(y, zoomFactor, ScrollViewerEx.GetFrozenHeight(sv), ScrollViewerEx.GetFrozenBottomHeight(sv), sv.ViewportHeight, ScrollViewerEx.GetExtentHeight(sv), sv.VerticalOffset);
			}

			/// <summary>
			/// Converts each axis on its own; frozen bands and scrolling on one axis never affect
			/// the other.
			/// </summary>
			internal static Point ConvertToScreenPoint(Point point, double zoomFactor, double frozenLeft, double frozenRight, double frozenTop, double frozenBottom, double viewportWidth, double viewportHeight, double extentWidth, double extentHeight, double horizontalOffset, double verticalOffset)
			{
            return new Point(ConvertToScreenOffsetX(point.X, zoomFactor, frozenLeft, frozenRight, viewportWidth, extentWidth, horizontalOffset), ConvertToScreenOffsetY(point.Y, zoomFactor, frozenTop, frozenBottom, viewportHeight, extentHeight, verticalOffset));
			}

			/// <summary>
			/// Maps a model x offset to a viewport x. Left-frozen content is only zoomed;
			/// right-frozen content is anchored to the viewport's right edge; scrollable content is
			/// zoomed, then shifted by horizontalOffset, which is therefore in screen units.
			/// Example with zoom 1, frozenRight 100, extentWidth 1000, viewportWidth 400: x 950 is
			/// in the right band and maps to 400 + (950 - 1000) = 350.
			/// </summary>
			internal static double ConvertToScreenOffsetX(double x, double zoomFactor, double frozenLeft, double frozenRight, double viewportWidth, double extentWidth, double horizontalOffset, bool computeOcclusion = true)
			{
				if (x < frozenLeft)
				{
					return x * zoomFactor;
				}

				if (x >= extentWidth - frozenRight)
				{
					return (viewportWidth + ((x - extentWidth) * zoomFactor));
				}

				// Callers passing computeOcclusion false get the raw scrolled position even when
				// it lies under a frozen band.
				if (!computeOcclusion)
				{
					return (x * zoomFactor) - horizontalOffset;
				}

				// Example with zoom 1, frozenLeft 50, frozenRight 100, viewport 400, offset 200: x
				// 220 gives a raw 20. MathEx.Between receives this raw value together with the
				// limits of the scrollable band, 50 and 300.
				return MathEx.Between(frozenLeft * zoomFactor, viewportWidth - (frozenRight * zoomFactor), (x * zoomFactor) - horizontalOffset);
			}

			/// <summary>
			/// Vertical counterpart of ConvertToScreenOffsetX: top-frozen rows are only zoomed,
			/// bottom-frozen rows are anchored to the viewport's bottom, and the rest are scrolled
			/// by verticalOffset in screen units.
			/// </summary>
			internal static double ConvertToScreenOffsetY(double y, double zoomFactor, double frozenTop, double frozenBottom, double viewportHeight, double extentHeight, double verticalOffset, bool computeOcclusion = true)
			{
				if (y < frozenTop)
				{
					return y * zoomFactor;
				}

				if (y >= extentHeight - frozenBottom)
				{
					return (viewportHeight + ((y - extentHeight) * zoomFactor));
				}

				if (!computeOcclusion)
				{
					return (y * zoomFactor) - verticalOffset;
				}

				return MathEx.Between(frozenTop * zoomFactor, viewportHeight - (frozenBottom * zoomFactor), (y * zoomFactor) - verticalOffset);
			}

			/// <summary>
			/// The far edges use the offset of the row and column just past the range. For example,
			/// Column 2 with ColumnsCount 3 spans from the offset of column 2 to the offset of
			/// column 5, so width and height come out as the differences between the two converted
			/// corners.
			/// </summary>
			internal Rect GetRangePositionRect(GridControlRange range)
			{
				var offsetY = Adapter.GetRowOffset(range.Row);
				var farY = Adapter.GetRowOffset(range.Row + range.RowsCount);
				var offsetX = Adapter.GetColumnOffset(range.Column);
				var farX = Adapter.GetColumnOffset(range.Column + range.ColumnsCount);
				var originPoint = this.ConvertToScreenPoint(new Point(offsetX, offsetY));
				var farPoint = this.ConvertToScreenPoint(new Point(farX, farY));

				return new Rect(originPoint.X, originPoint.Y, farPoint.X - originPoint.X, farPoint.Y - originPoint.Y);
			}

			/// <summary>
			/// Inverse of ConvertToScreenPoint, applied to each axis on its own.
			/// </summary>
			internal static Point ConvertFromScreenPoint(Point point, double zoomFactor, double frozenLeft, double frozenRight, double frozenTop, double frozenBottom, double viewportWidth, double viewportHeight, double extentWidth, double extentHeight, double horizontalOffset, double verticalOffset)
			{
            return new Point(ConvertFromScreenOffsetX(point.X, zoomFactor, frozenLeft, frozenRight, viewportWidth, extentWidth, horizontalOffset), ConvertFromScreenOffsetY(point.Y, zoomFactor, frozenTop, frozenBottom, viewportHeight, extentHeight, verticalOffset));
			}

			/// <summary>
			/// Inverse of ConvertToScreenOffsetX. A point strictly inside the scrollable band is
			/// unshifted and then unzoomed. Example: zoom 2, offset 100, screen x 300 gives (300 +
			/// 100) / 2 = 200, and converting 200 forward gives 200 * 2 - 100 = 300 again. A point
			/// at or past the right band's start is measured back from extentWidth. A point at or
			/// left of frozenLeft * zoomFactor is only unzoomed.
			/// </summary>
			internal static double ConvertFromScreenOffsetX(double x, double zoomFactor, double frozenLeft, double frozenRight, double viewportWidth, double extentWidth, double horizontalOffset)
			{
				if (x > frozenLeft * zoomFactor)
				{
					if (x < viewportWidth - (frozenRight * zoomFactor))
					{
						return (x + horizontalOffset) / zoomFactor;
					}
					return (extentWidth + (x - viewportWidth) / zoomFactor);
				}

				return x / zoomFactor;
			}

			/// <summary>
			/// Vertical counterpart of ConvertFromScreenOffsetX, using the top and bottom frozen
			/// heights and verticalOffset.
			/// </summary>
			internal static double ConvertFromScreenOffsetY(double y, double zoomFactor, double frozenTop, double frozenBottom, double viewportHeight, double extentHeight, double verticalOffset)
			{
				if (y > frozenTop * zoomFactor)
				{
					if (y < viewportHeight - (frozenBottom * zoomFactor))
					{
						return (y + verticalOffset) / zoomFactor;
					}
					return (extentHeight + ((y - viewportHeight) / zoomFactor));
				}

				return y / zoomFactor;
			}

			#endregion

			#region drag-select

			private void SetStartingRange(GridControlRange range)
			{
				_startingRange = range;
			}

			/// <summary>
			/// Builds the selection that a drag keeps. Every existing selected range that does not
			/// intersect the merged form of the starting range is kept, so the dragged area is
			/// added to the earlier selection instead of overlapping it. AddSelectionRange reads
			/// the result on each drag delta.
			/// </summary>
			private void InvalidateStartingSelection()
			{
				var startingSelection = new List<GridControlRange>();
				var selectedMergedRange = Adapter.GetSelectionRange(_startingRange);

				// fill out the selected range if this starting range can be added to the existing selection
				if (_selectionHandler.SelectedRanges != null)
				{
					foreach (var sel in _selectionHandler.SelectedRanges)
					{
						if (!sel.Intersects(selectedMergedRange))
						{
							startingSelection.Add(sel);
						}
					}
				}

				_startingSelection = startingSelection;
			}

			private bool AddSelectionRange(GridControlRange range)
			{
				// adjust based on merged range
				range = Adapter.GetMergedRange(range);

				// Clipping to the navigable range drops cells the cursor cannot reach; an
				// intersection of null means nothing selectable is left.
				var mergedRange = range.Intersection(Adapter.NavigableRange);

				if (mergedRange == null)
				{
					return false;
				}

				// Each call rebuilds the list from _startingSelection, so earlier delta ranges are
				// replaced rather than piled up.
				var newSelection = new List<GridControlRange>(_startingSelection) { mergedRange };

				// Moves the cursor to the range's first row, keeping the current cursor column or
				// 0 when there is no cursor. The selection is only applied if SetCursor returns
				// true.
				if (this.SetCursor(mergedRange.Row, CursorRange?.Column ?? 0))
				{
					Select(newSelection, show: false, extend: false);
					return true;
				}

				return false;
			}

			#endregion

			#region manipulation: sizing, freezing, dragging
			/// <summary>
			/// Column whose edge lay under the pointer when the manipulation started; OnDragStarted
			/// turns it into _resizingColumn and OnManipulationCompleted clears it.
			/// </summary>
			int? _manipulatingColumnEdge
			{
				get;
				set;
			}

			int? _manipulatingRowEdge
			{
				get;
				set;
			}

			/// <summary>
			/// Column being resized while a drag runs. OnDragDelta checks it before any other drag
			/// mode.
			/// </summary>
			int? _resizingColumn
			{
				get;
				set;
			}

			int? _resizingRow
			{
				get;
				set;
			}

			/// <summary>
			/// Render width captured when the resize drag starts; every delta adds the full
			/// cumulative translation to this base.
			/// </summary>
			double _resizingColumnWidth
			{
				get;
				set;
			}

			double _resizingRowHeight
			{
				get;
				set;
			}

			/// <summary>
			/// Source index of a column being moved by dragging; _dropIndex starts at the same
			/// index.
			/// </summary>
			int? _draggingColumn
			{
				get;
				set;
			}

			int? _draggingRow
			{
				get;
				set;
			}

			int _dropIndex
			{
				get;
				set;
			}
			#endregion

			#region events

			internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range)
			{
				GridControlCellView cell;
				return TryHitCell(e, out range, out cell);
			}

			/// <summary>
			/// The hit test is scaled by ZoomScale. The hit cell must belong to this grid, judged
			/// by the first C1GridControl among its parents, so cells of a grid nested inside it
			/// are ignored. Its range must also be valid for the adapter. When any check fails,
			/// range is null and the result is false.
			/// </summary>
			internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range, out GridControlCellView cell)
			{
				try
				{
					cell = e.HitTest<GridControlCellView>(ZoomScale);
					if (cell != null && cell.GetParents(true).OfType<C1GridControl>().FirstOrDefault() == this)
					{
						range = cell.Range;
						if (range != null && Adapter.IsValidRange(range))
						{
							return true;
						}
					}
				}
				catch (ArgumentException)
				{
					// on the Phone HitTest throws an exception if hit too deep into the Grid
					cell = null;
				}

				range = null;
				return false;
			}

			private Point GetPointerPositionInModelCoordinates(GaldaZoEventArgs e)
			{
				// The pointer position is taken relative to SelectionLayer, so that layer's origin
				// is treated as the viewport origin.
				return ConvertFromScreenPoint(e.GetPosition(SelectionLayer));
			}

			internal GridControlRange GetRangeAtPosition(GaldaZoEventArgs e)
			{
				var pt = GetPointerPositionInModelCoordinates(e);

				// Looks up the row and column under the point in the full range and returns a
				// one-cell range.
				var row = Adapter.GetRowAtPosition(Adapter.FullRange, pt.Y, true);
				var col = Adapter.GetColumnAtPosition(Adapter.FullRange, pt.X, true);
				return new GridControlRange(row, col);
			}

			internal GridControlRange GetRangeAtPosition(Point pt)
			{
				var row = Adapter.GetRowAtPosition(Adapter.FullRange, pt.Y, true);
				var col = Adapter.GetColumnAtPosition(Adapter.FullRange, pt.X, true);
				return new GridControlRange(row, col);
			}

			internal void OnTapped(object sender, C1TappedEventArgs e)
			{
				// no cell range events should be raised when the user is manipulating sizes or freezing rows/columns
				if (_manipulatingColumnEdge.HasValue || _manipulatingRowEdge.HasValue)
				return;

				if (!TryHitCell(e, out var range, out var cell))
				{
					return;
				}

				// Ignore right tapped event which is raise by C1PressDrag.cs if C1DataGrid not has focus.  Until focus can work normally.
				if (e.IsRightTapped &&
					e.OriginalEventArgs.OriginalSource is DependencyObject d &&
					d != this &&
					d.GetParentOfType(typeof(C1GridControl)) == null)
				{
					return;
				}

				// A mouse tap is a left-button mouse tap or a pen tap with the barrel button down.
				// Cells that can be dragged as a column or row never count as mouse taps, so that
				// a press there can begin a drag.
				var isMouseTap = (e.PointerDeviceType == C1PointerDeviceType.Mouse && !e.IsRightTapped) || (e.PointerDeviceType == C1PointerDeviceType.Pen && GaldaZoEventArgs.GetIsBarrelButtonDown(e.OriginalEventArgs));
				isMouseTap &= !Adapter.CanDragColumn(range.Row, range.Column) && !Adapter.CanDragRow(range.Row, range.Column);

				// Mouse taps are handled on press (IsDown) and all other taps on release. For
				// example, a touch tap acts when the finger lifts and a mouse click acts when the
				// button goes down; any other combination is ignored.
				if ((!isMouseTap && !e.IsDown) || (isMouseTap && e.IsDown))
				{
					// notify the adapter
					var args = new GridControlTapEventArgs(true, range, e);

					Adapter.OnCellTapped(args);

					// Selection adorners are only shown after touch taps.
					SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;

					// While an editor is open the grid does not take focus, so the editor keeps
					// it.
					if (EditorRange == null)
					{
						// Do not focus GridControl if focus is already within GridControl
						var focusedElement = Keyboard.FocusedElement as FrameworkElement;

						if (focusedElement == this)
						{
							return;
						}

						// Focus stays where it is if the focused element lies inside the tapped
						// cell.
						if (focusedElement == null || !focusedElement.GetParents(true, false).Any(p => p == cell))
						{
							Focus();
						}
					}
				}
			}

			internal void OnDoubleTapped(object sender, C1TappedEventArgs e)
			{
				var pt = GetPointerPositionInModelCoordinates(e);

				int index;
				// Column edges are checked before row edges. A double tap near one sets that
				// column width or row height to double.NaN instead of raising a cell event.
				var column = GetClosestColumnEdge(pt, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out index);
				if (column >= 0)
				{
					Adapter.SetColumnWidth(column, double.NaN);
					return;
				}

				var row = GetClosestRowEdge(pt, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out index);
				if (row >= 0)
				{
					Adapter.SetRowHeight(row, double.NaN);
					return;
				}

				GridControlRange range;
				if (!TryHitCell(e, out range))
				{
					return;
				}

				// Marked handled only when a cell double tap was raised.
				Adapter.OnCellDoubleTapped(new GridControlTapEventArgs(true, range, e));
				e.Handled = true;
			}

			internal void OnHolding(object sender, C1TappedEventArgs e)
			{
				GridControlRange range;
				if (!TryHitCell(e, out range))
				{
					return;
				}

				Adapter.OnCellLongPressed(new GridControlTapEventArgs(true, range, e));
			}

			private void OnManipulationStarted(object sender, GaldaZoEventArgs e)
			{
				// sizing rows and columns:
				var pt = GetPointerPositionInModelCoordinates(e);

				int index;
				// The edge-grab threshold depends on the pointer type. The resizing column is
				// shown on the manipulation layer only for touch; other pointers leave it null.
				var column = GetClosestColumnEdge(pt, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out index);
				if (column >= 0)
				{
					_manipulatingColumnEdge = column;
					ManipulationLayer.ResizingColumn = e.PointerDeviceType == C1.WPF.Core.C1PointerDeviceType.Touch ? _manipulatingColumnEdge : (int?)null;
					return;
				}

				var row = GetClosestRowEdge(pt, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out index);
				if (row >= 0)
				{
					_manipulatingRowEdge = row;
					ManipulationLayer.ResizingRow = e.PointerDeviceType == C1.WPF.Core.C1PointerDeviceType.Touch ? _manipulatingRowEdge : (int?)null;
					return;
				}
			}

			private void OnManipulationCompleted(object sender, GaldaZoEventArgs e)
			{
				// Clears whatever edge was grabbed so the next gesture starts fresh, and also
				// hides the touch resize indicator.
				if (_manipulatingColumnEdge != null)
				{
					_manipulatingColumnEdge = null;
					ManipulationLayer.ResizingColumn = null;
				}

				if (_manipulatingRowEdge != null)
				{
					_manipulatingRowEdge = null;
					ManipulationLayer.ResizingRow = null;
				}

				EnableScrollViewerInteraction();
			}

			internal void OnDragPreview(object sender, C1DragPreviewEventArgs e)
			{
				// give focus to the grid, because this event can come from any control and it's assumed to interact with the grid
				if (!IsFocused)
				{
					Focus();
				}

				// check if an adorner was grabbed
				_draggingSelectionAdorner = e.HitTest<FrameworkElement>(ZoomScale).GetParents(true)
					.FirstOrDefault(uie => uie == SelectionLayer.TopAdorner || uie == SelectionLayer.BottomAdorner);

				// don't start dragging if an adorner was grabbed
				if (_draggingSelectionAdorner != null)
				{
					// Grabbing an adorner captures the pointer with a zero threshold, so moving it
					// starts a drag at once.
					e.CaptureElementOnPointerPressed = true;
					e.InitialThreshold = 0;
					return;
				}

				// also don't start dragging when we are manipulating the sizes
				int index;
				var pt = GetPointerPositionInModelCoordinates(e);
				var column = GetClosestColumnEdge(pt, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out index);
				if (column >= 0)
				{
					// Near a column or row edge the pointer is captured and the drag starts
					// without holding, so the drag resizes instead of moving cells.
					e.CaptureElementOnPointerPressed = true;
					e.StartByHolding = false;
					DisableScrollViewerInteraction(sender as FrameworkElement);
					return;
				}

				var row = GetClosestRowEdge(pt, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out index);
				if (row >= 0)
				{
					e.CaptureElementOnPointerPressed = true;
					e.StartByHolding = false;
					DisableScrollViewerInteraction(sender as FrameworkElement);
					return;
				}

				if (!TryHitCell(e, out var srcRange))
				{
					return;
				}

				// Recorded for every drag that starts on a cell; OnDragDelta uses it as the anchor
				// for drag-selection.
				SetStartingRange(srcRange);

				if (!IsDragging && Adapter.CanDragColumn(srcRange.Row, srcRange.Column))
				{
					// On touch a draggable column or row header needs a hold to start the drag,
					// with zero threshold once held.
					if (e.PointerDeviceType == C1PointerDeviceType.Touch)
					{
						e.InitialThreshold = 0;
						e.StartByHolding = true;
					}
					DisableScrollViewerInteraction(sender as FrameworkElement);
					return;
				}
				else if (!IsDragging && Adapter.CanDragRow(srcRange.Row, srcRange.Column))
				{
					if (e.PointerDeviceType == C1PointerDeviceType.Touch)
					{
						e.InitialThreshold = 0;
						e.StartByHolding = true;
					}
					DisableScrollViewerInteraction(sender as FrameworkElement);
					return;
				}

				// can't drag while already dragging selection out of existing onto somewhere else
				e.Cancel = IsDragging;
			}

			private void DisableScrollViewerInteraction(FrameworkElement view)
			{
			}

			private void EnableScrollViewerInteraction()
			{
			}

			internal void OnDragStarted(object sender, C1DragStartedEventArgs e)
			{
				// The starting selection is computed only when an adorner was grabbed or the
				// pointer is not touch, the same condition that OnDragDelta uses for
				// drag-selection.
				if(_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
				{
					InvalidateStartingSelection();
					HideSelectionAdorners();
				}
				

				if (_manipulatingColumnEdge != null)
				{
					// Resizing takes precedence over moving; the current render size is stored as
					// the base for every later delta.
					_resizingColumn = _manipulatingColumnEdge;
					_resizingColumnWidth = Adapter.GetColumnRenderWidth(_resizingColumn.Value);
					HideSelectionAdorners();
					return;
				}
				else if (_manipulatingRowEdge != null)
				{
					_resizingRow = _manipulatingRowEdge;
					_resizingRowHeight = Adapter.GetRowRenderHeight(_resizingRow.Value);
					HideSelectionAdorners();
					return;
				}

				if (!TryHitCell(e, out var range))
				{
					return;
				}

				if (!IsDragging && Adapter.CanDragColumn(range.Row, range.Column))
				{
					_draggingColumn = range.Column;
					_dropIndex = range.Column;
					var offset = Adapter.GetColumnOffset(range.Column);
					var relPos = ConvertToScreenPoint(new Point(offset, 0));
					// Stores how far into the column the pointer grabbed it, so the dragged image
					// keeps that point under the pointer. Example: column left edge at screen 120
					// and pointer at 150 give 30; a later pointer at 200 places the image at 170.
					_dragPointerStartOffset = e.GetPosition(this).X - relPos.X;
					ManipulationLayer.StartDraggingColumn(range.Column);
					ManipulationLayer.UpdateColumnDraggingOffset(relPos.X);
					HideSelectionAdorners();
					SelectionLayer.ShowMarquee(false);
				}
				else if (!IsDragging && Adapter.CanDragRow(range.Row, range.Column))
				{
					_draggingRow = range.Row;
					_dropIndex = range.Row;
					var offset = Adapter.GetRowOffset(range.Row);
					var relPos = ConvertToScreenPoint(new Point(0, offset));
					_dragPointerStartOffset = e.GetPosition(this).Y - relPos.Y;
					ManipulationLayer.StartDraggingRow(range.Row);
					ManipulationLayer.UpdateRowDraggingOffset(relPos.Y);
					HideSelectionAdorners();
					SelectionLayer.ShowMarquee(false);
				}
			}

			private void HideSelectionAdorners()
			{
				SelectionLayer.ShowAdorners = false;
				// Hides both the selection adorners and the grid selection menu.
				ShowGridSelectionMenu(false, null);
			}

			internal void OnDragDelta(object sender, C1DragDeltaEventArgs e)
			{
				// Drag modes are tried in a fixed order: resize column, resize row, move column,
				// move row, then selection.
				if (_resizingColumn != null)
				{
					var evtArgs = new GridControlRangeEventArgs(true, new GridControlRange(-1, _resizingColumn.Value));
					// Raised on every delta; a handler can set Cancel to skip that delta's width
					// change.
					Adapter.OnResizingColumn(evtArgs);

					if (!evtArgs.Cancel)
					{
						// Translation is divided by ZoomScale to get model units, and the result
						// is floored at 0. Example: start width 100, cumulative translation 60,
						// ZoomScale 2 gives 130.
						Adapter.SetColumnWidth(_resizingColumn.Value,Math.Max(0, _resizingColumnWidth + e.CumulativeTranslation.X / ZoomScale));
					}
				}
				else if (_resizingRow != null)
				{
					var evtArgs = new GridControlRangeEventArgs(true, new GridControlRange(_resizingRow.Value, -1));
					Adapter.OnResizingRow(evtArgs);

					if (!evtArgs.Cancel)
					{
						Adapter.SetRowHeight(_resizingRow.Value, Math.Max(0, _resizingRowHeight + e.CumulativeTranslation.Y / ZoomScale));
					}
				}
				else if (_draggingColumn != null)
				{
					// in grid local control units, no zoom applied
					var srcPos = e.GetPosition(this);
					// Auto-scroll and swapping run before the image moves, so the image is placed
					// against any swap this delta made.
					UpdateColumnAutoScroll(srcPos);
					SwapColumnsIfPossible(srcPos);
					ManipulationLayer.UpdateColumnDraggingOffset(srcPos.X - _dragPointerStartOffset);
				}
				else if (_draggingRow != null)
				{
					// in grid local control units, no zoom applied
					var srcPos = e.GetPosition(this);
					UpdateRowAutoScroll(srcPos);
					SwapRowsIfPossible(srcPos);
					ManipulationLayer.UpdateRowDraggingOffset(srcPos.Y - _dragPointerStartOffset);
				}
				else if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
				{
					// Dragging an adorner resizes the starting range from one corner, using the
					// closest cell corner, whose X is a column index and Y a row index.
					var isTopAdorner = _draggingSelectionAdorner == SelectionLayer.TopAdorner;
					var isBottomAdorner = _draggingSelectionAdorner == SelectionLayer.BottomAdorner;
					var newRange = _startingRange;
					if (isTopAdorner || isBottomAdorner)
					{
						var closestCornerPoint = GetClosestVortex(GetPointerPositionInModelCoordinates(e));
						if (isTopAdorner)
						{
							// Moves the top edge to the corner's row, capped so at least one row
							// stays. Example: Row 5, RowsCount 3, corner Y 9 gives min(4, 2) = 2,
							// so the range becomes Row 7 with 1 row. A corner Y of 3 gives -2, so
							// it becomes Row 3 with 5 rows.
							var rowsDelta = Math.Min((int)closestCornerPoint.Y - newRange.Row, newRange.RowsCount - 1);
							if (rowsDelta != 0)
							{
								newRange = new GridControlRange(newRange.Row + rowsDelta, newRange.Column, newRange.RowsCount - rowsDelta, newRange.ColumnsCount);
							}
							var colsDelta = Math.Min((int)closestCornerPoint.X - newRange.Column, newRange.ColumnsCount - 1);
							// Columns change only when the adapter allows multiple selection.
							if (colsDelta != 0 && Adapter.IsMultipleSelection)
							{
								newRange = new GridControlRange(newRange.Row, newRange.Column + colsDelta, newRange.RowsCount, newRange.ColumnsCount - colsDelta);
							}
						}
						else if (isBottomAdorner)
						{
							// Moves the bottom edge, floored so at least one row stays. Example:
							// Row 5, RowsCount 3 (end 8), corner Y 10 gives +2, so RowsCount
							// becomes 5. A corner Y of 4 gives max(-4, -2) = -2, so RowsCount
							// becomes 1.
							var rowsDelta = Math.Max((int)closestCornerPoint.Y - (newRange.Row + newRange.RowsCount), -newRange.RowsCount + 1);
							if (rowsDelta != 0)
							{
								newRange = new GridControlRange(newRange.Row, newRange.Column, newRange.RowsCount + rowsDelta, newRange.ColumnsCount);
							}
							var colsDelta = Math.Max((int)closestCornerPoint.X - (newRange.Column + newRange.ColumnsCount), -newRange.ColumnsCount + 1);
							if (colsDelta != 0 && Adapter.IsMultipleSelection)
							{
								newRange = new GridControlRange(newRange.Row, newRange.Column, newRange.RowsCount, newRange.ColumnsCount + colsDelta);
							}
						}
					}
					else
					{
						if (newRange == null)
						{
							return;
						}

						if (!TryHitCell(e, out var dstRange))
						{
							return;
						}

						// convert from selection start and current pointer range to a range of a certain size and position
						newRange = newRange.Union(dstRange);
					}
					// Applied on every delta, replacing the range that the previous delta added.
					AddSelectionRange(newRange);
				}
			}

			#endregion
		}
}
