/*
 * Lays out grid cells as a virtualizing, recycling WPF panel. Each measure pass recycles tracked
 * cells that left the viewport, then walks the rows and columns overlapping the viewport. For each
 * position it finds or creates a cell view covering that position's merged range, measures it, and
 * reports the desired size to the cell factory. Views are tracked in a dictionary keyed by
 * single-cell ranges, so a merged view is registered under each visited position it covers.
 * Recycled views wait in per-content-type queues and stay children, only hidden. Arrange asks the
 * factory for each view's rectangle, except frozen views, which keep their last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    public class GridCellsPanel : Panel
    {
        /// <summary>
        /// When false, measured cell sizes are not reported to the cell factory; cells in edit mode
        /// are never reported regardless.
        /// </summary>
        internal bool SaveCellsDesiredSize { get; set; } = true;
        /// <summary>
        /// Passed through to the cell factory every time a cell is prepared or its selection look
        /// is refreshed.
        /// </summary>
        internal bool ApplySelection { get; set; } = true;
        /// <summary>
        /// Border widths used on the sides of a cell that touch the edge of DisplayRange; inner
        /// sides always get 1, see GetCellInternalBorders.
        /// </summary>
        public Thickness OuterBorders { get; set; } = Core.ThicknessEx.Create(1);

        /// <summary>
        /// While this stays Rect.Empty, measuring creates no cells and only returns the factory's
        /// extent size.
        /// </summary>
        private Rect _viewport = Rect.Empty;
        private GridCellsPanelRange _displayRange = GridCellsPanelRange.Empty;
        /// <summary>
        /// Maps each single-cell position to the holder showing it; a merged cell's holder appears
        /// under several keys, and a holder is recycled only once none of its positions remain
        /// here.
        /// </summary>
        private Dictionary<GridCellsPanelRange, CellHolder> _usedCells = new Dictionary<GridCellsPanelRange, CellHolder>();
        /// <summary>
        /// Recycled holders grouped by the content type the factory reported, so a view is only
        /// reused for cells needing the same kind of content.
        /// </summary>
        private Dictionary<object, Queue<CellHolder>> _recyclingQueues = new Dictionary<object, Queue<CellHolder>>();
        /// <summary>
        /// True only while LayoutInternal re-measures an oversized cell, so that
        /// OnChildDesiredSizeChanged does not pass the change on to the parent.
        /// </summary>
        private bool _isApplyingWPFLayouBugWorkaround = false;
        public GridCellsPanel(GridBase grid)
        {
            this.Grid = grid;
        }

        public GridBase Grid { get; internal set; }

        /// <summary>
        /// Global range of cells this panel shows; changing it invalidates measure so the cells are
        /// regenerated on the next pass.
        /// </summary>
        internal GridCellsPanelRange DisplayRange
        {
            get
            {
                return _displayRange;
            }
            set
            {
                if (value == _displayRange)
                    return;
                _displayRange = value;
                ViewEx.InvalidateMeasure(this);
            }
        }

        /// <summary>
        /// Visible area in the panel's coordinates; it drives which rows and columns are enumerated
        /// when virtualization is on.
        /// </summary>
        internal Rect Viewport
        {
            get
            {
                return _viewport;
            }
            set
            {
                if (value != _viewport)
                {
                    _viewport = value;
                    ViewEx.InvalidateMeasure(this);
                }
            }
        }

        public GridCellFactoryBase CellFactory
        {
            get
            {
                return this.Grid.CellFactory;
            }
        }
        public GridMergeManagerBase MergeManager
        {
            get
            {
                return this.Grid.MergeManager;
            }
        }

        public bool IsReadOnly { get; set; }
        /// <summary>
        /// When set, merged ranges are clipped to this range instead of to DisplayRange.
        /// </summary>
        internal GridCellsPanelRange MergingRange { get; set; }

        /// <summary>
        /// Adds up the widths of every column in the range with GridLengthEx.Sum, starting from an
        /// absolute zero length.
        /// </summary>
        private GridLength GetColumnMeasureLength(GridCellsPanelRange range)
        {
            GridLength ret = new GridLength(0);
            foreach (int col in range.Columns)
            {
                ret = GridLengthEx.Sum(ret, CellFactory.GetColumnInfo(col).Width);
            }
            return ret;
        }

        /// <summary>
        /// Adds up the heights of every row in the range the same way the column widths are summed.
        /// </summary>
        private GridLength GetRowMeasureLength(GridCellsPanelRange range)
        {
            GridLength ret = new GridLength(0);
            foreach (int row in range.Rows)
            {
                ret = GridLengthEx.Sum(ret, CellFactory.GetRowInfo(row).Height);
            }
            return ret;
        }

        /// <summary>
        /// A single-row or single-column range uses the info already fetched by the enumerators; a
        /// merged range sums the lengths of all the rows or columns it spans.
        /// </summary>
        private Size GetMeasureSize(GridCellsPanelRange range, GridCellFactoryBase.RowInfo rowInfo, GridCellFactoryBase.ColumnInfo colInfo)
        {
            GridLength width = range.IsSingleColumn ? colInfo.Width : GetColumnMeasureLength(range);
            GridLength height = range.IsSingleRow ? rowInfo.Height : GetRowMeasureLength(range);
            double w = ToMeasureSize(width);
            double h = ToMeasureSize(height);
            return new Size(w, h);
        }

        /// <summary>
        /// Only absolute lengths constrain measuring; any other length, such as Auto, yields
        /// infinity so the cell reports its natural size. For example, an absolute 40 gives 40.
        /// </summary>
        private double ToMeasureSize(GridLength length)
        {
            return length.IsAbsolute ? length.Value : double.PositiveInfinity;
        }

        /// <summary>
        /// With virtualization on, starts at the row the factory reports at Viewport.Top and yields
        /// rows until their running offset reaches Viewport.Bottom. The row crossing the bottom is
        /// yielded before the check, so partly visible rows are included. For example, if the first
        /// row starts at offset 30, rows are 30 high and Viewport.Bottom is 100, the offsets run
        /// 60, 90, 120 and three rows are yielded. The requested count runs to the end of
        /// DisplayRange. Without virtualization every row of DisplayRange is yielded.
        /// </summary>
        private IEnumerable<Tuple<int, GridCellFactoryBase.RowInfo>> EnumerateRows()
        {
            if (this.Grid.IsVirtualizationEnabled)
            {
                int topMostRow = CellFactory.GetRowAtPosition(DisplayRange, Viewport.Top, true);
                double offset = CellFactory.GetRowOffset(DisplayRange.Row, topMostRow);
                foreach (var row in CellFactory.EnumerateRows(topMostRow, DisplayRange.Row + DisplayRange.RowsCount - topMostRow))
                {
                    yield return row;
                    double size = row.Item2.GetDesiredHeight();
                    offset += size;
                    if (offset >= Viewport.Bottom)
                    {
                        break;
                    }
                }
            }
            else
            {
                foreach (var row in CellFactory.EnumerateRows(DisplayRange.Row, DisplayRange.RowsCount))
                {
                    yield return row;
                }
            }
        }
        /// <summary>
        /// Same scheme as EnumerateRows, but horizontal: it starts at the column at Viewport.Left
        /// and stops once accumulated widths reach Viewport.Right.
        /// </summary>
        private IEnumerable<Tuple<int, GridCellFactoryBase.ColumnInfo>> EnumerateColumns()
        {
            if (this.Grid.IsVirtualizationEnabled)
            {
                int leftMostColumn = CellFactory.GetColumnAtPosition(DisplayRange, Viewport.Left, true);
                // A column index past the end of DisplayRange falls back to its first column, so
                // enumeration still starts inside the range.
                leftMostColumn = leftMostColumn >= DisplayRange.Column + DisplayRange.ColumnsCount ? DisplayRange.Column : leftMostColumn;
                double offset = CellFactory.GetColumnOffset(DisplayRange.Column, leftMostColumn);
                foreach (var col in CellFactory.EnumerateColumns(leftMostColumn, DisplayRange.Column + DisplayRange.ColumnsCount - leftMostColumn))
                {
                    yield return col;
                    double size = col.Item2.GetDesiredWidth();
                    offset += size;
                    if (offset >= Viewport.Right)
                    {
                        break;
                    }
                }
            }
            else
            {
                foreach (var column in CellFactory.EnumerateColumns(DisplayRange.Column, DisplayRange.ColumnsCount))
                {
                    yield return column;
                }
            }
        }

        /// <summary>
        /// Each side that lies on the matching edge of DisplayRange takes the OuterBorders value,
        /// and any other side takes 1. For example, a cell in the first displayed column gets
        /// OuterBorders.Left on its left side.
        /// </summary>
        private Thickness GetCellInternalBorders(GridCellsPanelRange range)
        {
            return Core.ThicknessEx.Create(range.Column == DisplayRange.Column ? OuterBorders.Left : 1,
                    range.Row == DisplayRange.Row ? OuterBorders.Top : 1,
                    range.Column + range.ColumnsCount == DisplayRange.Column + DisplayRange.ColumnsCount ? OuterBorders.Right : 1,
                    range.Row + range.RowsCount == DisplayRange.Row + DisplayRange.RowsCount ? OuterBorders.Bottom : 1);
        }
        /// <summary>
        /// Returning null when ClipToBounds is off removes the default layout clip, so cells are
        /// not cut at the panel's layout slot.
        /// </summary>
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            return base.ClipToBounds ? base.GetLayoutClip(layoutSlotSize) : null;
        }
        protected override Size MeasureOverride(Size availableSize)
        {
            return GetIntrinsicContentSize();
        }

        /// <summary>
        /// Recycling first lets views freed by scrolling be dequeued again in this same pass. The
        /// returned size is the factory's extent for the whole DisplayRange, not the sum of the
        /// measured cells.
        /// </summary>
        private Size GetIntrinsicContentSize()
        {
            if (!Viewport.IsEmpty)
            {
                RecycleUnusedCells();
                foreach (var row in EnumerateRows())
                {
                    foreach (var col in EnumerateColumns())
                    {
                        GridCellsPanelRange keyRange = new GridCellsPanelRange(row.Item1, col.Item1);
                        // The merged range can reach past what this panel shows, so it is clipped
                        // to MergingRange, or to DisplayRange when MergingRange is null.
                        GridCellsPanelRange extRange = MergeManager.GetMergedRange(keyRange);
                        extRange = extRange.Intersection(MergingRange ?? DisplayRange);
                        CellHolder cellHolder = GetOrCreateCell(keyRange, extRange, out var alreadyPrepared);
                        Size cellSize = GetMeasureSize(extRange, row.Item2, col.Item2);
                        bool measureCells = true;
                        if (measureCells)
                        {
                            Size measureSize = cellHolder.Cell.GetMeasureSize(cellSize);
                            // An editing cell is skipped so the editor's size does not overwrite
                            // the size stored for the cell.
                            if (!cellHolder.IsEditing && SaveCellsDesiredSize)
                                CellFactory.SaveDesiredCellSize(extRange, measureSize);
                        }
                    }
                }
                // Runs after generation, so only views still queued are hidden; any view dequeued
                // in this pass was already made visible again by GetOrCreateCell.
                HideRecycledCells();
            }
            return CellFactory.GetDesiredExtentSize(DisplayRange);
        }
        /// <summary>
        /// Queued views stay in the visual tree, so they are made transparent, non-interactive and
        /// not hovered instead of being removed.
        /// </summary>
        private void HideRecycledCells()
        {
            foreach (var kvp in _recyclingQueues)
            {
                foreach (var holder in kvp.Value)
                {
                    var cell = holder.Cell;
                    cell.SetAlpha(0);
                    cell.SetUserInteractionEnabled(false);
                    cell.IsMouseOver = false;
                }
            }
        }
        /// <summary>
        /// Iterates a copy because entries are removed inside the loop. A holder is recycled only
        /// when none of its extended range's positions are still tracked. For example, if a view
        /// merged over rows 2 to 4 is tracked at rows 2 and 3, and row 2 scrolls out, row 3 keeps
        /// it alive.
        /// </summary>
        private void RecycleUnusedCells()
        {
            var visibleRange = CellFactory.GetCellsInViewport(DisplayRange, Viewport);
            foreach (var pair in _usedCells.ToArray())
            {
                if (!pair.Key.Intersects(visibleRange))
                {
                    var extendedRange = pair.Value.ExtendedRange;
                    _usedCells.Remove(pair.Key);
                    if (!extendedRange.Cells.Any(c => _usedCells.Keys.Contains(c)))
                        RecycleCell(pair.Value);
                }
            }
        }

        /// <summary>
        /// Removes every position of the cell from tracking but keeps its view as a child, so
        /// LayoutInternal leaves it where it is and measuring builds a new cell for those
        /// positions. Recycled holders are left alone.
        /// </summary>
        private void FreezeCell(CellHolder cellHolder)
        {
            if (cellHolder.IsRecycled)
                return;
            var cellRange = cellHolder.ExtendedRange;
            foreach (var cr in cellRange.Cells)
            {
                _usedCells.Remove(cr);
            }
            cellHolder.IsFrozen = true;
        }


        /// <summary>
        /// Removes the frozen view from the panel outright instead of queuing it for reuse.
        /// </summary>
        private void UnfreezeCell(CellHolder cellHolder)
        {
            cellHolder.IsFrozen = false;
            this.RemoveChild(cellHolder.Cell);
        }

        /// <summary>
        /// The IsRecycled guard keeps a holder from being unbound or queued twice. Content is
        /// unbound and any editor is swapped back out before queuing. A holder with no content type
        /// cannot be matched later, so its view is removed instead.
        /// </summary>
        private void RecycleCell(CellHolder cellHolder)
        {
            if (cellHolder.IsRecycled)
                return;
            var cell = cellHolder.Cell;
            var extendedRange = cellHolder.ExtendedRange;
            CellFactory.UnbindCellContent(extendedRange, cellHolder.Content);
            cellHolder.ShowEditor(false);
            cellHolder.IsRecycled = true;
            if (cellHolder.ContentType != null)
            {
                var recyclingQueue = GetRecyclingQueue(cellHolder.ContentType);
                recyclingQueue.Enqueue(cellHolder);
            }
            else
            {
                this.RemoveChild(cell);
            }
        }

        /// <summary>
        /// Creates and registers an empty queue the first time a content type is asked for.
        /// </summary>
        private Queue<CellHolder> GetRecyclingQueue(object cellContentType)
        {
            if (!_recyclingQueues.TryGetValue(cellContentType, out var recyclingQueue))
            {
                recyclingQueue = new Queue<CellHolder>();
                _recyclingQueues.Add(cellContentType, recyclingQueue);
            }
            return recyclingQueue;
        }

        /// <summary>
        /// Returns the view tracked at the first position of the range that has one, or null when
        /// none of its positions are tracked.
        /// </summary>
        internal GridCellView GetCellView(GridCellsPanelRange range)
        {
            GridCellView cell = null;
            CellHolder holder = null;
            foreach (var key in range.Cells)
            {
                if (_usedCells.TryGetValue(key, out holder))
                {
                    cell = holder.Cell;
                    break;
                }
            }
            return cell;
        }

        /// <summary>
        /// First looks for a holder already tracked at any position of the merged range, which
        /// happens when an earlier position of the same merged cell was visited. It then also
        /// registers that holder under keyRange and updates its range. Otherwise it reuses a queued
        /// view of the same content type, or builds a new one. A new or reused holder is then bound
        /// and prepared.
        /// </summary>
        private CellHolder GetOrCreateCell(GridCellsPanelRange keyRange, GridCellsPanelRange extendedRange, out bool alreadyPrepared)
        {
            GridCellView cell = null;
            CellHolder cellHolder = null;
            foreach (GridCellsPanelRange cellRange in extendedRange.Cells)
            {
                if (_usedCells.TryGetValue(cellRange, out cellHolder))
                {
                    cellHolder.ExtendedRange = extendedRange;
                    _usedCells[keyRange] = cellHolder;
                    cell = cellHolder.Cell;
                    break;
                }
            }
            alreadyPrepared = cell != null;
            if (cell == null)
            {
                var cellContentType = CellFactory.GetCellContentType(extendedRange);
                // A null content type only looks up a queue keyed by typeof(object); the next
                // check still needs a non-null type, so such cells always get a new view.
                var recyclingQueue = GetRecyclingQueue(cellContentType ?? typeof(object));
                if (recyclingQueue.Count > 0 && cellContentType != null)
                {
                    cellHolder = recyclingQueue.Dequeue();
                    cell = cellHolder.Cell;
                    cell.SetAlpha(1);
                    cell.SetUserInteractionEnabled(true);
                    // Reused views carry the layout of their previous data, so every descendant is
                    // invalidated to be measured again for the new content.
                    foreach (var child in cell.GetChildren(true, true))
                    {
                        child?.InvalidateMeasure();
                    }
                }
                else
                {
                    cell = new GridCellView();
                    cell.RenderTransform = new TranslateTransform();
                    cellHolder = new CellHolder(cell, cellContentType);
                    var cellContent = CellFactory.CreateCellContent(extendedRange, cellContentType);
                    cellHolder.SetContent(cellContent);
                    this.AddChild(cell);
                }
                cellHolder.ExtendedRange = extendedRange;
                cellHolder.IsRecycled = false;
                CellFactory.BindCellContent(extendedRange, cellHolder.Content);
                PrepareCell(extendedRange, cellHolder);
                _usedCells[keyRange] = cellHolder;
            }
            return cellHolder;
        }

        /// <summary>
        /// Star columns are resolved before positions are computed, so GetCellPosition works with
        /// their resolved widths. The panel always takes the full final size.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            CellFactory.ComputeStarColumns();
            LayoutInternal();
            return finalSize;
        }

        /// <summary>
        /// Iterates every child, including hidden queued views and frozen views. Frozen views keep
        /// the Position they had when frozen.
        /// </summary>
        private void LayoutInternal()
        {
            foreach (GridCellView cell in ViewEx.Children(this))
            {
                CellHolder holder = cell.Holder;
                if (!holder.IsFrozen)
                {
                    holder.Position = CellFactory.GetCellPosition(DisplayRange, holder.ExtendedRange);
                }
                // A view whose desired width exceeds its slot is measured again at the slot size
                // before arranging. The flag stops that re-measure from invalidating the panel
                // while it is being arranged.
                if (cell.DesiredSize.Width > holder.Position.Width)
                {
                    _isApplyingWPFLayouBugWorkaround = true;
                    cell.Measure(holder.Position.Size);
                    _isApplyingWPFLayouBugWorkaround = false;
                }
                cell.Arrange(holder.Position);
            }
        }

        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            if (!_isApplyingWPFLayouBugWorkaround)
                base.OnChildDesiredSizeChanged(child);
        }

        /// <summary>
        /// Reverts the view through the factory, then unbinds and binds the content again before
        /// re-preparing it, so the data source is reapplied to the same view.
        /// </summary>
        private void RebindCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            CellFactory.RevertCell(range, cellHolder.Cell);
            CellFactory.UnbindCellContent(range, cellHolder.Content);
            CellFactory.BindCellContent(range, cellHolder.Content);
            PrepareCell(range, cellHolder);
        }

        /// <summary>
        /// A cell shows the grid's active editor only when the panel is not read-only and the
        /// grid's editor range intersects it. That range is first converted to global coordinates
        /// as a Cell range so it can be compared with panel ranges.
        /// </summary>
        private void PrepareCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            bool isEditing = false;
            if (!IsReadOnly && this.Grid.EditorRange != null)
            {
                var editedRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, this.Grid.EditorRange);
                isEditing = range.Intersects(editedRange);
            }
            cellHolder.ShowEditor(isEditing, this.Grid.ActiveEditor);
            var cell = cellHolder.Cell;
            cell.MouseOverBrush = this.Grid.MouseOverBrush;
            CellFactory.PrepareCell(range, cell, ApplySelection, GetCellInternalBorders(range));
        }
        /// <summary>
        /// A null range rebinds every tracked cell. Each entry is rebound with its holder's full
        /// extended range, once per tracked position the holder has.
        /// </summary>
        internal void Rebind(GridCellsPanelRange range = null)
        {
            foreach (var pair in _usedCells.ToArray())
            {
                GridCellsPanelRange cellRange = pair.Key;
                if (range == null || cellRange.Intersects(range))
                {
                    this.RebindCell(pair.Value.ExtendedRange, pair.Value);
                }
            }
        }
        /// <summary>
        /// Only re-applies the factory's cell preparation, which refreshes selection look and
        /// borders without rebinding content or touching the editor.
        /// </summary>
        internal void UpdateSelection(GridCellsPanelRange range = null)
        {
            foreach (var pair in _usedCells.ToArray())
            {
                GridCellsPanelRange cellRange = pair.Key;
                if (range == null || cellRange.Intersects(range))
                {
                    CellFactory.PrepareCell(pair.Value.ExtendedRange, pair.Value.Cell, ApplySelection, GetCellInternalBorders(pair.Value.ExtendedRange));
                }
            }
        }

        /// <summary>
        /// Unlike the other update methods, this passes the single tracked position, not the
        /// holder's extended range, to the factory.
        /// </summary>
        internal void UpdateMouseOver(GridCellsPanelRange range = null)
        {
            foreach (var pair in _usedCells.ToArray())
            {
                GridCellsPanelRange cellRange = pair.Key;
                if (range == null || cellRange.Intersects(range))
                {
                    CellFactory.UpdateMouseOver(cellRange, pair.Value.Cell);
                }
            }
        }
        /// <summary>
        /// Matches on each holder's extended range, and works on a copy because freezing removes
        /// tracking entries. Measure is then invalidated so the freed positions are filled with new
        /// cells.
        /// </summary>
        internal void Freeze(GridCellsPanelRange rng = null)
        {
            foreach (var pair in _usedCells.ToArray())
            {
                CellHolder cellHolder = pair.Value;
                GridCellsPanelRange cellRange = cellHolder.ExtendedRange;
                if (rng == null || rng.Intersects(cellRange))
                {
                    FreezeCell(cellHolder);
                }
            }
            this.InvalidatePanel();
        }

        /// <summary>
        /// Works on a copy of the children because unfreezing removes views from the panel.
        /// </summary>
        internal void Unfreeze()
        {
            foreach (GridCellView cell in ViewEx.Children(this).ToArray())
            {
                if (cell.Holder.IsFrozen)
                {
                    UnfreezeCell(cell.Holder);
                }
            }
            InvalidatePanel();
        }

        /// <summary>
        /// Matching holders lose all their positions and are recycled, so the next measure pass
        /// binds fresh cells there. A holder already recycled is skipped.
        /// </summary>
        internal void Refresh(GridCellsPanelRange rng = null)
        {
            foreach (var pair in _usedCells.ToArray())
            {
                CellHolder cellHolder = pair.Value;
                if (cellHolder.IsRecycled)
                {
                    continue;
                }
                GridCellsPanelRange cellRange = cellHolder.ExtendedRange;
                if (rng == null || rng.Intersects(cellRange))
                {
                    foreach (var cr in cellRange.Cells)
                    {
                        _usedCells.Remove(cr);
                    }
                    RecycleCell(cellHolder);
                }
            }
            InvalidatePanel();
        }

        /// <summary>
        /// Shifts tracked cells intersecting the range down by count rows, or up for a negative
        /// count. New keys are collected and added after the loop so they cannot be deleted by
        /// removals of other holders' old keys. A cell whose shifted range leaves DisplayRange is
        /// recycled instead. For example, count 2 moves a cell at row 5 to key and range row 7.
        /// </summary>
        internal void MoveRows(GridCellsPanelRange range, int count)
        {
            List<KeyValuePair<GridCellsPanelRange, CellHolder>> additional = new List<KeyValuePair<GridCellsPanelRange, CellHolder>>();
            foreach (GridCellView cell in ViewEx.Children(this).ToArray())
            {
                var cholder = cell.Holder;
                if (cholder.IsRecycled || cholder.IsFrozen)
                    continue;
                var cellRange = cholder.ExtendedRange;
                if (cellRange.Intersects(range))
                {
                    GridCellsPanelRange ext = new GridCellsPanelRange(cellRange.Row + count, cellRange.Column, cellRange.RowsCount, cellRange.ColumnsCount);
                    if (ext.Intersects(DisplayRange))
                    {
                        foreach (var key in cellRange.Cells)
                        {
                            if (_usedCells.Remove(key))
                                additional.Add(new KeyValuePair<GridCellsPanelRange, CellHolder>(new GridCellsPanelRange(key.Row + count, key.Column), cholder));
                        }
                        cholder.ExtendedRange = ext;
                    }
                    else
                    {
                        foreach (var key in cellRange.Cells)
                        {
                            _usedCells.Remove(key);
                        }
                        RecycleCell(cholder);
                    }
                }
            }
            foreach (var kvp in additional)
            {
                _usedCells[kvp.Key] = kvp.Value;
            }
        }
        /// <summary>
        /// Same as MoveRows for columns, except shifted cells are always kept, even if they leave
        /// DisplayRange.
        /// </summary>
        internal void MoveColumns(GridCellsPanelRange range, int count)
        {
            List<KeyValuePair<GridCellsPanelRange, CellHolder>> additional = new List<KeyValuePair<GridCellsPanelRange, CellHolder>>();

            foreach (GridCellView cell in ViewEx.Children(this))
            {
                var cholder = cell.Holder;
                if (cholder.IsRecycled || cholder.IsFrozen)
                    continue;
                var cellRange = cholder.ExtendedRange;
                if (cellRange.Intersects(range))
                {
                    foreach (var key in cellRange.Cells)
                    {
                        if (_usedCells.Remove(key))
                            additional.Add(new KeyValuePair<GridCellsPanelRange, CellHolder>(new GridCellsPanelRange(key.Row, key.Column + count), cholder));
                    }
                    cholder.ExtendedRange = new GridCellsPanelRange(cellRange.Row, cellRange.Column + count, cellRange.RowsCount, cellRange.ColumnsCount);
                }
            }
            foreach (var kvp in additional)
            {
                _usedCells[kvp.Key] = kvp.Value;
            }
        }

        private void InvalidatePanel()
        {
            ViewEx.InvalidateMeasure(this);
        }

        /// <summary>
        /// Pairs a view with its normal content, its editor, its range and its state. The
        /// constructor sets the view's back-reference, which layout and the move methods read
        /// through the view.
        /// </summary>
        internal class CellHolder
        {
            public CellHolder(GridCellView cell, object cellContentType)
            {
                this.Cell = cell;
                cell.Holder = this;
                this.ContentType = cellContentType;
            }
            public object ContentType { get; set; }
            public GridCellView Cell { get; private set; }
            public FrameworkElement Content { get; private set; }
            public FrameworkElement Editor { get; private set; }

            public bool IsEditing { get; private set; }

            public bool IsRecycled { get; set; }

            public bool IsFrozen { get; internal set; }

            /// <summary>
            /// Entering edit mode saves the current content and puts the editor in its place;
            /// leaving restores the saved content. Asking for the state already in effect does
            /// nothing.
            /// </summary>
            public void ShowEditor(bool showEditor, FrameworkElement editor = null)
            {
                if (showEditor && !IsEditing)
                {
                    IsEditing = true;
                    Editor = editor;
                    Content = Cell.Content;
                    if (Cell.Content != Editor)
                        Cell.Content = Editor;
                }
                else if (!showEditor && IsEditing)
                {
                    IsEditing = false;
                    Editor = null;
                    Cell.Content = Content;
                }
            }

            public GridCellsPanelRange ExtendedRange { get; internal set; }
            public Rect Position { get; internal set; }
            /// <summary>
            /// Sets both the saved content and what the view shows, so ShowEditor has something to
            /// restore.
            /// </summary>
            internal void SetContent(FrameworkElement cellContent)
            {
                Content = cellContent;
                Cell.Content = Content;
            }
        }
    }
}
