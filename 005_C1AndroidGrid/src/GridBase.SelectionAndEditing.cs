/*
 * Animates row or column insert, removal and reordering by turning each requested animation into
 * per-index change records (translate, alpha, clip, z-order) and interpolating them over the
 * animation progress. It also moves the cursor and routes editing through `_editHandler`, raising
 * cancellable events on the way, and refreshes the selection and manipulation layers once the grid
 * is loaded. Pointer handling follows a fixed sequence: `OnManipulationStarted` records a header
 * edge near the pointer, `OnDragPreview` decides whether to capture the pointer, `OnDragStarted`
 * begins a resize or a column or row drag, and `OnManipulationCompleted` clears the recorded edge.
 * Taps, double taps and long presses are hit-tested to a valid cell range before the matching cell
 * event is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Base class for grid controls.
    /// </summary>
    /// <remarks>
    /// Cell factory should be implemented and passed to the deriving classes.
    /// </remarks>
    public partial class GridBase : ViewGroup, IDependencyObject
    {
        #region Animation
        /// <summary>
        /// Builds one FlexGridAnimationChange per (IsOld, IsRow, Index) and then drives all of them
        /// from a single progress callback. A list that mixes row and column animations returns
        /// without animating. An empty list counts as a row animation, because All is true on no
        /// elements. Changes that end up doing nothing are dropped before z-order is applied.
        /// Cancellation and normal completion both reach FinishAnimation, so cells are restored
        /// either way.
        /// </summary>
        async Task RunAnimationsAsync(List<FlexGridAnimation> animations, CancellationToken cancellationToken)
        {
            var changes = new List<FlexGridAnimationChange>();
            var rowAnimation = animations.All(a => a.IsRow);
            if (!rowAnimation)
            {
                var columnAnimation = animations.All(a => !a.IsRow);
                if (!columnAnimation) return;
            }

            // The largest Range.Row among non-frozen cells sets the upper bound for the loops that
            // shift the cells following an expanded or collapsed block.
            var gridLastRowIndex = GetAllCells().Where(c => !c.Holder.IsFrozen).MaxOrDefault(c => c.Range.Row);
            foreach (var animation in animations)
            {
                if (animation.Kind == FlexGridAnimation.AnimationKind.Expand)
                {
                    // For Expand this method computes Offset itself as the total size of the
                    // inserted block. Collapse reads Offset as it is already set on the animation.
                    animation.Offset = rowAnimation ?
                        CellFactory.GetRowOffset(animation.StartingIndex, animation.StartingIndex + animation.Count) :
                        CellFactory.GetColumnOffset(animation.StartingIndex, animation.StartingIndex + animation.Count);
                    // Each inserted cell reveals over its own share of the progress. For example,
                    // rows of height 20 and 30 give Offset 50, so the first row clips from 0 to
                    // 0.4 and the second from 0.4 to 1.0. They appear one after the other while
                    // fading from 0 to 1 opacity.
                    double currentExpandOffset = 0;
                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        var cellSize = rowAnimation ?
                            CellFactory.GetRowInfo(i).GetRenderHeight() :
                            CellFactory.GetColumnInfo(i).GetRenderWidth();

                        var change = GetOrCreateChange(changes, false, rowAnimation, i);
                        if (change != null)
                        {
                            change.ClipStart = currentExpandOffset / animation.Offset;
                            currentExpandOffset += cellSize;
                            change.ClipEnd = currentExpandOffset / animation.Offset;
                            change.OpacityStart = 0;
                            change.OpacityEnd = 1;
                        }
                    }

                    // The cells after the inserted block start shifted back by Offset and slide
                    // into place. The old cells at the same index move forward by Offset.
                    for (int i = animation.StartingIndex + animation.Count; i <= gridLastRowIndex; ++i)
                    {
                        var change = GetOrCreateChange(changes, false, rowAnimation, i);
                        if (change != null)
                        {
                            change.OffsetStart -= animation.Offset;
                        }
                        // The old record is only looked up, never created, so only old cells that
                        // already have a change record are pushed. Note that this lookup does not
                        // filter on IsRow.
                        change = changes.FirstOrDefault(c => c.IsOld && c.Index == i);
                        if (change != null)
                        {
                            change.OffsetEnd += animation.Offset;
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Collapse)
                {
                    // Collapses at smaller indices have already removed space above this block, so
                    // the collapsing cells must also slide back by the sum of those offsets.
                    double previousAnimationsOffset = animations
                        .Where(a => a.Kind == FlexGridAnimation.AnimationKind.Collapse && a.StartingIndex < animation.StartingIndex)
                        .Sum(a => a.Offset);
                    double currentCollapseOffset = 0;
                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        var change = GetOrCreateChange(changes, true, rowAnimation, i);
                        if (change != null)
                        {
                            // Clip runs in reverse for a collapse. With rows of 20 and 30 and
                            // Offset 50, the first row clips from 1 to 0.6 and the second from 0.6
                            // to 0. At p=0.3 the second row's clip value is (0.3-0.6)/(0-0.6)=0.5,
                            // so it is half shown. The last row therefore shrinks first and the
                            // first row shrinks last.
                            change.ClipStart = 1.0 - currentCollapseOffset / animation.Offset;
                            // The old cells still hold their laid-out positions, so the size is
                            // taken from Holder.Position rather than from CellFactory.
                            currentCollapseOffset += rowAnimation ? 
                                change.Cells.First().Holder.Position.Height : 
                                change.Cells.First().Holder.Position.Width;
                            change.ClipEnd = 1.0 - currentCollapseOffset / animation.Offset;
                            change.OpacityStart = 1;
                            change.OpacityEnd = 0;
                            change.OffsetEnd -= previousAnimationsOffset;
                        }
                    }

                    // coeff is the net index shift caused by earlier animations: expanded counts
                    // add and collapsed counts subtract. For example, an earlier expand of 3 and
                    // collapse of 1 start the shifted range 2 indices later.
                    var coeff = animations.Where(a => a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Expand).Sum(a => a.Count) -
                        animations.Where(a => a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Collapse).Sum(a => a.Count);
                    for (int i = animation.StartingIndex + coeff; i <= gridLastRowIndex; ++i)
                    {
                        var change = GetOrCreateChange(changes, false, rowAnimation, i);
                        if (change != null)
                        {
                            change.OffsetStart += animation.Offset;
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Move)
                {
                    // sumOffset is the size of the moved block. The range [rangeStart, rangeEnd)
                    // holds the cells the block passes over, and sizeDifference is their total
                    // size. reverse means the block moves toward higher indices, which flips the
                    // sign of both offsets.
                    var sumOffset = rowAnimation ?
                        CellFactory.GetRowOffset(animation.OldIndex, animation.OldIndex + animation.Count) :
                        CellFactory.GetColumnOffset(animation.OldIndex, animation.OldIndex + animation.Count);
                    bool reverse = animation.NewIndex > animation.OldIndex;
                    int rangeStart = reverse ? animation.OldIndex : animation.NewIndex + animation.Count;
                    int rangeEnd = reverse ? animation.NewIndex : animation.OldIndex + animation.Count;
                    var sizeDifference = rowAnimation ?
                        CellFactory.GetRowOffset(rangeStart, rangeEnd) :
                        CellFactory.GetColumnOffset(rangeStart, rangeEnd);
                    var offsetStart = reverse ? sumOffset : -sumOffset;
                    var offsetEnd = reverse ? -sizeDifference : sizeDifference;

                    // The moved block starts displaced by the size of the passed-over cells.
                    // ZIndex 7 keeps it drawn above the cells it slides across.
                    for (int i = animation.NewIndex; i < animation.NewIndex + animation.Count; ++i)
                    {
                        var change = GetOrCreateChange(changes, false, rowAnimation, i);
                        if (change != null)
                        {
                            change.OffsetStart += offsetEnd;
                            change.ZIndex = 7;
                        }
                    }

                    // The passed-over cells start displaced by the size of the block in the
                    // opposite direction, at z-index 0.
                    for (int i = rangeStart; i < rangeEnd; ++i)
                    {
                        var change = GetOrCreateChange(changes, false, rowAnimation, i);
                        if (change != null)
                        {
                            change.OffsetStart += offsetStart;
                            change.ZIndex = 0;
                        }
                    }
                }
            }

            // Pruning here keeps the per-frame loop away from records with no effect.
            RemoveUnnecessaryChanges(changes);

            foreach (var change in changes)
            {
                if (change.ZIndex.HasValue)
                {
                    foreach (var c in change.Cells)
                    {
                        c.SetZIndex(change.ZIndex.Value);
                    }
                }
            }

            // If the token is cancelled mid-animation, the cells are restored immediately instead
            // of being left partly translated, faded or clipped.
            var cancellationRegistration = cancellationToken.Register(() =>
            {
                FinishAnimation(changes);
            });

            await UpdateAnimation.AnimateAsync(p =>
            {
                foreach (var change in changes)
                {
                    foreach (var c in change.Cells)
                    {
                        // Each property is interpolated linearly as Start + (End - Start) * p, so
                        // p=0 gives the start value and p=1 the end value. Translation and alpha
                        // are skipped when they stay at their neutral values.
                        if (change.OffsetStart != 0 || change.OffsetEnd != 0)
                        {
                            if (change.IsRow)
                            {
                                c.SetRenderTranslateY(change.OffsetStart + (change.OffsetEnd - change.OffsetStart) * p);
                            }
                            else
                            {
                                c.SetRenderTranslateX(change.OffsetStart + (change.OffsetEnd - change.OffsetStart) * p);
                            }
                        }

                        if (change.OpacityStart != 1 || change.OpacityEnd != 1)
                        {
                            c.SetAlpha(change.OpacityStart + (change.OpacityEnd - change.OpacityStart) * p);
                        }

                        // clip maps p onto this cell's own clip window. A value of 0 or less hides
                        // the cell with an empty rect, a value between 0 and 1 crops it along the
                        // animated axis only, and 1 or more removes the clip.
                        var clip = (p - change.ClipStart) / (change.ClipEnd - change.ClipStart);
                        if (clip <= 0)
                        {
                            c.SetClipToRect(new C1Rect());
                        }
                        else if (clip < 1)
                        {
                            c.SetClipToRect(new C1Rect(0, 0, c.GetActualWidth() * (change.IsRow ? 1 : clip), c.GetActualHeight() * (change.IsRow ? clip : 1)));
                        }
                        else
                        {
                            c.SetClipToRect(null);
                        }
                    }
                }
            },
            cancellationToken);

            // Once the registration is disposed, the normal finish runs only when no cancellation
            // happened, so FinishAnimation is not called a second time after the cancel callback.
            cancellationRegistration.Dispose();
            if (!cancellationToken.IsCancellationRequested)
            {
                FinishAnimation(changes);
            }
        }

        /// <summary>
        /// Resets every animated cell. Recycled holders get alpha 0 so they stay hidden, while live
        /// holders get full opacity, no translation and no clip. Unfreeze is then called once.
        /// </summary>
        void FinishAnimation(List<FlexGridAnimationChange> changes)
        {
            foreach (var change in changes)
            {
                foreach (var c in change.Cells)
                {
                    c.SetAlpha(c.Holder.IsRecycled ? 0 : 1);
                    c.SetRenderTranslate(0, 0);
                    c.SetClipToRect(null);
                }
            }

            Unfreeze();
        }

        /// <summary>
        /// Removes records in place; the index advances only when a record is kept, so no element
        /// is skipped after a RemoveAt.
        /// </summary>
        static void RemoveUnnecessaryChanges(List<FlexGridAnimationChange> changes)
        {
            var i = 0;
            while (i < changes.Count)
            {
                if (changes[i].HasChanges)
                {
                    ++i;
                }
                else
                {
                    changes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns the existing record for the key, or creates one only when GetAllCellsByIndex
        /// yields cells for that index. Otherwise it returns null, which is why every caller checks
        /// for null.
        /// </summary>
        FlexGridAnimationChange GetOrCreateChange(List<FlexGridAnimationChange> changes, bool isOld, bool isRow, int index)
        {
            var result = changes.FirstOrDefault(c => c.IsOld == isOld && c.Index == index && c.IsRow == isRow);
            if (result == null)
            {
                var cells = GetAllCellsByIndex(isOld, isRow, index).ToList();

                if (cells.Count > 0)
                {
                    result = new FlexGridAnimationChange { IsOld = isOld, Index = index, IsRow = isRow, Cells = cells };
                    changes.Add(result);
                }
            }

            return result;
        }
        #endregion

        #region Selection and editing

        /// <summary>
        /// Gets the active (current) cell in the grid.
        /// </summary>
        public GridCellRange CursorRange
        {
            get { return _cursorRange; }
        }

        /// <summary>
        /// Sets the cursor to the given cell.
        /// </summary>
        /// <param name="row">Row number to move the cursor to.</param>
        /// <param name="column">Column number to move the cursor to.</param>
        /// <returns><c>True</c> if the cursor was successfully set, otherwise <c>False</c>.</returns>
        public bool SetCursor(int row, int column)
        {
            return SetCursor(new GridCellRange(row, column), true);
        }

        /// <summary>
        /// A null range is allowed and clears the cursor. Any other range must be valid in global
        /// coordinates. Setting the same range returns true without finishing editing or raising
        /// events. The steps run in a fixed order: finish editing, raise the cancellable changing
        /// event, store the range, rebind the old and new cells, invalidate the selection layer,
        /// raise the changed event. A failed edit finish or a cancelled event leaves the cursor
        /// unchanged.
        /// </summary>
        internal bool SetCursor(GridCellRange range, bool cancellable)
        {
            if (range != null && !CellFactory.IsValidRange(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range)))
            {
                return false;
            }

            if (range == CursorRange)
            {
                return true;
            }

            var success = FinishEditing(false, cancellable);
            if (!success)
            {
                return false;
            }

            if (!OnCursorChanging(cancellable, range))
            {
                return false;
            }

            var oldCursor = CursorRange;
            _cursorRange = range;

            if (oldCursor != null)
            {
                // Rebinding both the old and the new cursor cells lets each one redraw its cursor
                // state.
                Rebind(CellFactory.ConvertToGlobalRange(GridCellType.Cell, oldCursor));
            }
            if (CursorRange != null)
            {
                Rebind(CellFactory.ConvertToGlobalRange(GridCellType.Cell, CursorRange));
            }

            SelectionLayer?.InvalidateLayer();
            OnCursorChanged(range);
            return true;
        }

        /// <summary>
        /// Moves the cursor without validating the range, finishing the edit or rebinding cells.
        /// The changing event is raised as non-cancellable and its result is ignored, and the edit
        /// handler's range is moved to follow the cursor.
        /// </summary>
        internal void MoveCursor(GridCellRange range)
        {
            OnCursorChanging(false, range);

            _cursorRange = range;

            OnCursorChanged(range);
            _editHandler.MoveRange(range);
        }

        /// <summary>
        /// Returns true unless a handler set Cancel on the event args.
        /// </summary>
        internal virtual bool OnCursorChanging(bool cancellable, GridCellRange range)
        {
            var e = new GridCellRangeEventArgs(cancellable, GridCellType.Cell, range);
            OnCursorChanging(e);
            return !e.Cancel;
        }

        internal virtual void OnCursorChanged(GridCellRange range)
        {
            OnCursorChanged(new GridCellRangeEventArgs(false, GridCellType.Cell, range));
        }

        /// <summary>
        /// Gets the current cell editor.
        /// </summary>
        public View ActiveEditor
        {
            get { return _editHandler.ActiveEditor; }
        }

        /// <summary>
        /// Gets the cell that is currently being edited.
        /// </summary>
        public GridCellRange EditorRange
        {
            get { return _editHandler.EditorRange; }
        }

        internal bool FullEdit
        {
            get { return _editHandler.FullEdit; }
        }

        /// <summary>
        /// Begins editing at the specified row and column.
        /// </summary>
        /// <param name="row">The row index to begin editing at.</param>
        /// <param name="col">The column index to begin editing at.</param>
        /// <param name="fullEdit">if set to <c>true</c> all cells in the same row will enter full-edit mode and editors will appear in all cells. 
        /// If set to <c>false</c>, only cells in the same column will enter full-edit mode, and editors will appear in them.</param>
        /// <returns>
        /// Returns <c>true</c> if the edit operation was successful, otherwise <c>false</c>.
        /// </returns>
        public virtual bool StartEditing(int row, int col, bool fullEdit = true)
        {
            return _editHandler.StartEditing(row, col, fullEdit);
        }

        /// <summary>
        /// Ends cell editing.
        /// </summary>
        /// <param name="cancelEdits">If <c>true</c> cell editing is canceled.
        /// If <c>false</c> changes are committed.</param>
        /// <returns><c>True</c> if edit operation finished successfully. <c>False</c> otherwise.</returns>
        public bool FinishEditing(bool cancelEdits = false)
        {
            // The public overload always finishes editing as non-cancellable.
            return FinishEditing(cancelEdits, false);
        }

        internal bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            return _editHandler.FinishEditing(cancelEdits, cancellable);
        }

        internal virtual bool OnBeginningEdit(GridCellRange range)
        {
            var e = new GridCellEditEventArgs(true, GridCellType.Cell, range, null, false);
            OnBeginningEdit(e);
            return !e.Cancel;
        }

        internal virtual void OnPrepareCellForEdit(GridCellRange range, View editor)
        {
            var e = new GridCellEditEventArgs(false, GridCellType.Cell, range, editor, false);
            OnPrepareCellForEdit(e);
        }

        /// <summary>
        /// When the end of the edit is not cancellable, a Cancel set by handlers is ignored and the
        /// method returns true.
        /// </summary>
        internal virtual bool OnCellEditEnding(GridCellRange range, bool cancelEdits, bool cancellable)
        {
            var e = new GridCellEditEventArgs(cancellable, GridCellType.Cell, range, ActiveEditor, cancelEdits);
            OnCellEditEnding(e);
            return !cancellable || !e.Cancel;
        }

        internal virtual void OnCellEditEnded(GridCellRange range, bool cancelEdits)
        {
            var e = new GridCellEditEventArgs(false, GridCellType.Cell, range, null, cancelEdits);
            OnCellEditEnded(e);
        }

        #endregion

        #region Adorners and layers
        /// <summary>
        /// Apply and update our custom UI...
        /// </summary>
        void CreateAdorners()
        {
            // Manipulation adorners.
            ManipulationLayer.InitializeUI(this);

            // Selection adorners.
            SelectionLayer.InitializeUI(this);

            // Colors are applied after both layers are initialized. The update itself returns
            // early until the grid is loaded.
            UpdateSelectionAdornersColors();
        }

        void UpdateSelectionAdornersColors()
        {
            if (!IsLoaded)
                return;
            SelectionLayer.UpdateSelectionAdornersColors();
            ManipulationLayer.UpdateResizingLineColor();
        }
        /// <summary>
        /// Calls made before the grid is loaded are ignored; the layer is not invalidated yet.
        /// </summary>
        internal void InvalidateSelectionLayer()
        {
            if (!IsLoaded)
                return;
            SelectionLayer.InvalidateLayer();
        }

        void OnFreezingSeparatorsChanged()
        {
            if (IsLoaded)
            {
                // Display ranges are recomputed before the freezing lines move, so the lines are
                // placed from the new ranges.
                UpdateDisplayRanges();
                ManipulationLayer.UpdateFreezingLinesPosition();
            }
        }

        void OnShowMarqueeChanged()
        {
            if (!IsLoaded)
                return;
            SelectionLayer.InvalidateLayer();
        }
        #endregion

        #region Manipulation
#pragma warning disable 0649

        //Manipulating
        private int? _manipulatingColumnEdge { get; set; }
        /// <summary>
        /// `_manipulatingColumnEdge` and `_manipulatingRowEdge` are set in OnManipulationStarted
        /// when the pointer is near a resizable header edge. OnTapped reads them to ignore taps and
        /// OnDragStarted reads them to start a resize; OnManipulationCompleted clears them.
        /// </summary>
        private int? _manipulatingRowEdge { get; set; }

        //Resizing
        private int? _resizingColumn { get; set; }
        private int? _resizingRow { get; set; }
        /// <summary>
        /// The size of the resized column or row is captured when the drag starts, giving a base
        /// value for the later size changes.
        /// </summary>
        private double _resizingColumnWidth { get; set; }
        private double _resizingRowHeight { get; set; }

        //Dragging
        private int? _draggingColumn { get; set; }
        private int? _draggingRow { get; set; }
        /// <summary>
        /// `_dropIndex` starts at the dragged column or row index when a drag begins.
        /// </summary>
        private int _dropIndex { get; set; }
#pragma warning restore 0649
#endregion

        #region Handle interactions
        /// <summary>
        /// Overload for callers that need only the range; the hit cell is discarded.
        /// </summary>
        internal bool TryHitCell(GaldaZoEventArgs e, out GridCellsPanelRange range)
        {
            GridCellView cell;
            return TryHitCell(e, out range, out cell);
        }

        /// <summary>
        /// Hit-tests at the current ZoomScale. Only a cell whose range is non-null and valid counts
        /// as a hit. On failure range is set to null while cell may still hold the hit view.
        /// </summary>
        internal bool TryHitCell(GaldaZoEventArgs e, out GridCellsPanelRange range, out GridCellView cell)
        {
            cell = e.HitTest<GridCellView>(ZoomScale);


            if (cell != null)
            {
                range = cell.Range;
                if (range != null && CellFactory.IsValidRange(range))
                {
                    return true;
                }
            }

            range = null;
            return false;
        }

        internal void OnTapped(object sender, C1TappedEventArgs e)
        {
            // A pending header-edge resize takes precedence over the tap.
            if (_manipulatingColumnEdge != null
                || _manipulatingRowEdge != null)
            { // resizing is in progress...
                return;
            }

            GridCellsPanelRange range;
            if (!TryHitCell(e, out range))
            {
                return;
            }

            var locatedCell = CellFactory.ConvertToPanelRange(range);
            // A pen with its barrel button down is treated like a mouse.
            bool isMouseClick = (e.PointerDeviceType == C1PointerDeviceType.Mouse
                || (e.PointerDeviceType == C1PointerDeviceType.Pen && GaldaZoEventArgs.GetIsBarrelButtonDown(e.OriginalEventArgs)));
            // The mouse is handled on pointer-down for data cells but on release for other cell
            // types. For example, a mouse down on a cell proceeds because IsDown equals true for a
            // Cell, while a mouse down on a header returns. Touch and pen taps that are still down
            // always return, so they are handled only on release.
            if (isMouseClick || e.IsDown)
            {
                if (!isMouseClick || (e.IsDown != (locatedCell.Item1 == GridCellType.Cell)))
                {
                    return;
                }
            }

            OnCellTapped(locatedCell.Item1.Value, locatedCell.Item2, e);
            // Selection adorners are shown only for touch taps.
            SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
            // Focus moves to the grid only when no editor is active, so an open editor keeps its
            // focus.
            if (EditorRange == null)
            {
                _focusedByTap = true;
                this.Focus();
            }
        }

        internal void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            int column, row;
            // The position is converted from the selection layer into grid coordinates, and the
            // threshold depends on the pointer type, so a finger gets a different hit distance to
            // a header edge than a mouse.
            GetClosestHeaderEdges(SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer)), GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out column, out row);

            // A column edge is checked before a row edge. Either one receives Double.NaN as its
            // size instead of raising a cell event.
            if (column >= 0)
            {
                if (CellFactory.CanSetColumnWidth(column))
                {
                    CellFactory.SetColumnWidth(column, Double.NaN);
                }
            }
            else if (row >= 0)
            {
                if (CellFactory.CanSetRowHeight(row))
                {
                    CellFactory.SetRowHeight(row, Double.NaN);
                }
            }
            else
            {
                GridCellsPanelRange range;
                if (!TryHitCell(e, out range))
                {
                    return;
                }

                var locatedCell = CellFactory.ConvertToPanelRange(range);
                OnCellDoubleTapped(locatedCell.Item1.Value, locatedCell.Item2, e);

            }
            // Handled is set for edge hits and cell hits. It is left unchanged when the hit test
            // fails, because that path returns early.
            e.Handled = true;
        }

        internal void OnHolding(object sender, C1TappedEventArgs e)
        {
            GridCellsPanelRange range;
            if (!TryHitCell(e, out range))
            {
                return;
            }

            var locatedCell = CellFactory.ConvertToPanelRange(range);
            OnCellLongPressed(locatedCell.Item1.Value, locatedCell.Item2, e);
        }

        void OnManipulationStarted(object sender, GaldaZoEventArgs e)
        {
            int column, row;
            GetClosestHeaderEdges(SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer)), GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out column, out row);

            if (column >= 0)
            {
                if (CellFactory.CanSetColumnWidth(column))
                {
                    _manipulatingColumnEdge = column;
                    // The resizing indicator is tied to the edge only for touch. Other pointer
                    // types keep it null.
                    ManipulationLayer.ResizingColumn = e.PointerDeviceType != C1PointerDeviceType.Touch ? (int?)null : _manipulatingColumnEdge;
                }
            }
            else if (row >= 0 && CellFactory.CanSetRowHeight(row))
            {
                _manipulatingRowEdge = row;
                ManipulationLayer.ResizingRow = e.PointerDeviceType != C1PointerDeviceType.Touch ? (int?)null : _manipulatingRowEdge;
            }
        }

        void OnManipulationCompleted(object sender, GaldaZoEventArgs e)
        {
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

            // Clears whichever edge was recorded so that later taps are no longer ignored as
            // resizes.
            EnableScrollViewerInteraction();
        }

        internal void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            // The check walks up from the hit view so that a press anywhere inside a selection
            // handle counts. A handle drag captures at once with no movement threshold.
            _draggingSelectionAdorner = (e.HitTest<View>(ZoomScale) as View).GetParents(true).FirstOrDefault(uie => uie == SelectionLayer.TopAdorner || uie == SelectionLayer.BottomAdorner);
            if (_draggingSelectionAdorner != null)
            {
                e.CaptureElementOnPointerPressed = true;
                e.InitialThreshold = 0;
                return;
            }

            // A drag starting on the selection layer itself is cancelled, and the original event
            // is marked unhandled so it can reach other handlers.
            if (sender == SelectionLayer)
            {
                e.Cancel = true;
                e.OriginalEventArgs.Handled = false;
                return;
            }

            int column, row;
            GetClosestHeaderEdges(SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer)), GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out column, out row);

            if (column >= 0)
            {
                // A resizable header edge captures the pointer without requiring a hold, and the
                // parent scroll view is stopped from taking the gesture.
                if (CellFactory.CanSetColumnWidth(column))
                {
                    e.CaptureElementOnPointerPressed = true;
                    e.StartByHolding = false;
                    DisableScrollViewerInteraction(sender as View);
                    return;
                }
            }
            else if (row >= 0 && CellFactory.CanSetRowHeight(row))
            {
                e.CaptureElementOnPointerPressed = true;
                e.StartByHolding = false;
                DisableScrollViewerInteraction(sender as View);
                return;
            }

            GridCellsPanelRange range;
            if (!TryHitCell(e, out range)) { return; }

            // Column dragging is checked before row dragging. For touch, both require holding but
            // start with a zero threshold. If neither applies, the preview is cancelled only when
            // a drag is already in progress.
            if (!IsDragging 
                && AllowDragging.HasFlag(GridAllowDragging.Columns) 
                && CellFactory.ConvertToPanelRowIndex(range.Row).Item1 
                && CellFactory.CanDragColumn(range.Column))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Touch)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }
                DisableScrollViewerInteraction(sender as View);
            }
            else if (!IsDragging 
                    && AllowDragging.HasFlag(GridAllowDragging.Rows) 
                    && CellFactory.ConvertToPanelColumnIndex(range.Column).Item1 
                    && CellFactory.CanDragRow(range.Row))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Touch)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }
                DisableScrollViewerInteraction(sender as View);
            }
            else
            {
                e.Cancel = IsDragging;
            }
        }

        /// <summary>
        /// The nearest HorizontalScrollView or ScrollView ancestor is asked not to intercept touch
        /// events, so the move events reach the grid during a resize or drag.
        /// </summary>
        private void DisableScrollViewerInteraction(View view)
        {
            var scrollViewer = view.GetParents(true).Where(p => p is HorizontalScrollView || p is ScrollView).FirstOrDefault() as IViewParent;
            scrollViewer?.RequestDisallowInterceptTouchEvent(true);
        }

        private void EnableScrollViewerInteraction()
        {
        }

        internal void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // For a selection-handle drag, or any non-touch drag, the current selection is saved
            // in global coordinates before the adorners are hidden.
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                _startingSelection = CellFactory.ConvertToGlobalRange(GridCellType.Cell, _selectionHandler.Selection);
                HideSelectionAdorners();
            }
            // A recorded edge starts a resize and skips the cell-drag checks. The resize begins
            // from the column's current rendered width.
            if (_manipulatingColumnEdge != null)
            {
                _resizingColumn = _manipulatingColumnEdge;
                _resizingColumnWidth = CellFactory.GetColumnInfo(_resizingColumn.Value).GetRenderWidth();
                HideSelectionAdorners();
                return;
            }
            if (_manipulatingRowEdge != null)
            {
                _resizingRow = _manipulatingRowEdge;
                _resizingRowHeight = CellFactory.GetRowInfo(_resizingRow.Value).GetRenderHeight();
                HideSelectionAdorners();
                return;
            }

            GridCellsPanelRange range;
            if (!TryHitCell(e, out range))
            {
                return;
            }

            if (!IsDragging 
                && AllowDragging.HasFlag(GridAllowDragging.Columns) 
                && CellFactory.ConvertToPanelRowIndex(range.Row).Item1 
                && CellFactory.CanDragColumn(range.Column))
            {
                _draggingColumn = range.Column;
                _dropIndex = range.Column;
                var columnOffset = CellFactory.GetColumnOffset(range.Column);
                var translatedPoint = SelectionLayer.ConvertToAdornerLayerPoint(new C1Point(columnOffset, 0));
                // The pointer's distance from the column's left edge is stored so the dragged
                // column stays aligned under the pointer. For example, a column edge at 120 and a
                // pointer at 150 gives 30.
                _dragPointerStartOffset = e.GetPosition(this).X - translatedPoint.X;
                ManipulationLayer.StartDraggingColumn(range.Column);
                ManipulationLayer.UpdateColumnDraggingOffset(translatedPoint.X);
                HideSelectionAdorners();
                SelectionLayer.ShowMarquee(false);
            }
            else if (!IsDragging 
                && AllowDragging.HasFlag(GridAllowDragging.Rows) 
                && CellFactory.ConvertToPanelColumnIndex(range.Column).Item1 
                && CellFactory.CanDragRow(range.Row))
            {
                _draggingRow = range.Row;
                _dropIndex = range.Row;
                var rowOffset = CellFactory.GetRowOffset(range.Row);
                var translatedPoint = SelectionLayer.ConvertToAdornerLayerPoint(new C1Point(0, rowOffset));
                // Same alignment as for columns, but vertical, using the row's top edge.
                _dragPointerStartOffset = e.GetPosition(this).Y - translatedPoint.Y;
                ManipulationLayer.StartDraggingRow(range.Row);
                ManipulationLayer.UpdateRowDraggingOffset(translatedPoint.Y);
                HideSelectionAdorners();
                SelectionLayer.ShowMarquee(false);
            }
        }

        /// <summary>
        /// Hides the selection handles and the selection menu together, which is done whenever a
        /// resize or drag begins.
        /// </summary>
        void HideSelectionAdorners()
        {
            SelectionLayer.ShowAdorners = false;
            ShowGridSelectionMenu(false);
        }
        #endregion
    }
}
