/*
 * Lays out list items as a grid of equal-size tiles and realizes only the tiles the current
 * viewport can show. MeasureOverride passes the viewport's scroll start to MeasureItems.
 * MeasureItems works out how many rows and columns fit, realizes and measures that slice of items,
 * may enlarge the shared tile size from item 0, and reports the full extent along the scroll axis.
 * ArrangeOverride and GetItemOffset place each child by its index, using the _rows and _columns
 * saved by the last measure, so arranging depends on measuring first. HandlePreviewKeyDown moves
 * FocusIndex for arrow, paging, Home and End keys, scrolls the owner and refreshes the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Items fill the grid in index order: in horizontal mode down each column and then across,
    /// otherwise across each row and then down.
    /// </summary>
    public class TileListViewPanel : ListViewPanel
    {
        /// <summary>
        /// Shared tile size used for every child. MeasureItems only ever grows these values, and
        /// UpdateActualItemSize overwrites them with any explicit ItemWidth or ItemHeight.
        /// </summary>
        internal double ActualItemWidth = 150;
        internal double ActualItemHeight = 35;
        /// <summary>
        /// Grid dimensions from the last MeasureItems call. They stay at least 1, so the divisions
        /// and modulo in arranging and offsets never divide by zero.
        /// </summary>
        private int _columns = 1;
        private int _rows = 1;

        public TileListViewPanel(C1TileListView listview)
        {
            Owner = listview;
        }

        /// <summary>
        /// With no owner, no items or an unset (infinite) viewport top, nothing is realized. The
        /// panel then takes the available size, or zero when that size is unbounded, since a panel
        /// cannot return an infinite desired size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (Owner == null || TotalItems == null ||
                    TotalItems.Count <= 0 || double.IsInfinity(Viewport.Top))
            {
                if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
                {
                    return new Size(0, 0);
                }
                return availableSize;
            }

            // Children are measured with the explicit ItemWidth or ItemHeight where set (not NaN),
            // otherwise with the full available space.
            Size itemMeasureSize = new Size(availableSize.Width, availableSize.Height);

            if (!double.IsNaN(ItemWidth))
            {
                itemMeasureSize.Width = ItemWidth;
            }

            if (!double.IsNaN(ItemHeight))
            {
                itemMeasureSize.Height = ItemHeight;
            }

            double size;

            // The returned size is the whole scroll extent along the scroll axis and the viewport
            // size across it.
            if (IsHorizontal)
            {
                MeasureItems(itemMeasureSize, Viewport.Left, out size);

                return new Size(size, Viewport.Height);
            }

            MeasureItems(itemMeasureSize, Viewport.Top, out size);

            return new Size(Viewport.Width, size);
        }

        /// <summary>
        /// Computes the visible window of items from the scroll offset, realizes and measures them,
        /// and returns the total content length in totalSize.
        /// </summary>
        private void MeasureItems(Size itemMeasureSize, double viewportStart, out double totalSize)
        {
            int totalItems = TotalItems.Count;
            int parentCount = 0;
            int startIndex;
            bool isUsedWidth = !double.IsNaN(ItemWidth);
            bool isUsedHeight = !double.IsNaN(ItemHeight);

            if (IsHorizontal)
            {
                // Horizontal scrolling: rows is how many whole tiles fit vertically. Columns
                // counts the partly visible leading column, so a start of 200 with width 150 and
                // viewport width 400 gives ceil((50+400)/150) = 3.
                _rows = Math.Max(1, (int)Math.Floor(Viewport.Height / ActualItemHeight));
                _columns = Math.Max(1, (int)Math.Ceiling((viewportStart % ActualItemWidth + Viewport.Width) / ActualItemWidth));
                startIndex = (int)Math.Floor(viewportStart / ActualItemWidth) * _rows;
            }
            else
            {
                // Vertical example: start 50, tile height 35 and viewport height 100 give
                // ceil((15+100)/35) = 4 rows. A width of 400 with tiles of 150 gives floor(2.67) =
                // 2 columns, and startIndex = floor(50/35)*2 = 2.
                _rows = Math.Max(1, (int)Math.Ceiling((viewportStart % ActualItemHeight + Viewport.Height) / ActualItemHeight));
                _columns = Math.Max(1, (int)Math.Floor(Viewport.Width / ActualItemWidth));
                startIndex = (int)Math.Floor(viewportStart / ActualItemHeight) * _columns;
            }

            // One index past the last slot of the visible window; in the example above 2 + 4*2 =
            // 10.
            int endIndex = startIndex + _rows * _columns;

            RecycleItems(startIndex, endIndex);

            for (int i = 0; i < _columns; i++)
            {
                for (int j = 0; j < _rows; j++)
                {
                    // Stops at the end of the item list. The break only leaves the inner loop, but
                    // every later inner loop also breaks at once, so no index past the last item
                    // is read.
                    if (startIndex >= totalItems)
                    {
                        break;
                    }

                    ListViewItemView item = GetOrCreateItem(TotalItems[startIndex], startIndex);
                    // An item shows as selected either when the owner's select-all flag is true or
                    // when its own index is checked.
                    item.IsSelected = (Owner.IsSelectAll == true) || Owner.IsChecked(startIndex);
                    item.IsCursor = startIndex == FocusIndex;
                    item.Measure(itemMeasureSize);
                    item.ShowCheckBox = Owner.ShowCheckBoxes;
                    parentCount++;
                    startIndex++;
                }
            }

            // Only the container with the smallest key is checked, and the tile size grows only
            // when that container holds item 0. Growth happens only in the dimensions with no
            // explicit size, so tiles never shrink here.
            if (UsedItems.Any())
            {
                SortedSet<int> sortContainers = new SortedSet<int>(UsedItems.Keys);
                ListViewItemView child = UsedItems[sortContainers.First()];
                if (child.Index == 0)
                {
                    if (!isUsedWidth)
                    {
                        ActualItemWidth = Math.Max(ActualItemWidth, child.DesiredSize.Width);
                    }
                    if (!isUsedHeight)
                    {
                        ActualItemHeight = Math.Max(ActualItemHeight, child.DesiredSize.Height);
                    }
                }
            }

            // Called again after the tile size may have changed, this time with int.MinValue as
            // the lower bound.
            RecycleItems(int.MinValue, endIndex);

            if (IsHorizontal)
            {
                // Total columns is the item count divided by rows, rounded up; 10 items in 3 rows
                // need 4 columns, so the extent is 4 tile widths.
                int visualColumn = (int)Math.Ceiling((double)totalItems / _rows);
                totalSize = visualColumn * ActualItemWidth;
                return;
            }


            // Example: 9 items in 2 columns need ceil(4.5) = 5 rows, giving a height of 5 * 35 =
            // 175.
            int visualRow = (int)Math.Ceiling((double)totalItems / _columns);

            totalSize = visualRow * ActualItemHeight;
        }

        /// <summary>
        /// Places every child from its index alone. The position across the scroll axis is index
        /// modulo the cross-axis count, and the position along it comes from GetItemOffset.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            bool isHorizon = IsHorizontal;
            // Despite its name, this is the number of tiles across the scroll axis: rows when
            // horizontal, columns otherwise.
            int startIndex = isHorizon ? _rows : _columns;

            foreach (ListViewItemView child in Children)
            {
                int index = child.Index;
                // Vertical example with 2 columns: index 5 lands in column 1 at x = Padding.Left +
                // 150, and GetItemOffset gives y = floor(5/2)*35 = 70.
                int offsetIndex = index % startIndex;
                double childOffset = GetItemOffset(index);

                if (isHorizon)
                {
                    child.Arrange(new Rect(Padding.Left + childOffset, Padding.Top + offsetIndex * ActualItemHeight, ActualItemWidth, ActualItemHeight));
                }
                else
                {
                    child.Arrange(new Rect(Padding.Left + offsetIndex * ActualItemWidth, Padding.Top + childOffset, ActualItemWidth, ActualItemHeight));
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Copies explicit item sizes into the shared tile size. Dimensions left as NaN keep
        /// whatever MeasureItems last grew them to.
        /// </summary>
        internal override void UpdateActualItemSize()
        {
            if (!double.IsNaN(ItemWidth))
            {
                ActualItemWidth = ItemWidth;
            }

            if (!double.IsNaN(ItemHeight))
            {
                ActualItemHeight = ItemHeight;
            }
        }

        /// <summary>
        /// Returns the leading edge of the index's line along the scroll axis: the number of whole
        /// lines before it times the tile size. Horizontal index 7 with 3 rows is floor(7/3) = 2
        /// columns, so 2 * ActualItemWidth.
        /// </summary>
        internal override double GetItemOffset(int index)
        {
            if (IsHorizontal)
            {
                return (int)Math.Floor((decimal)index / _rows) * ActualItemWidth;
            }

            return (int)Math.Floor((decimal)index / _columns) * ActualItemHeight;
        }

        /// <summary>
        /// Each listed key marks the event handled even when focus cannot move. Down and Up act
        /// only in horizontal mode and Right and Left only in vertical mode, because those keys
        /// step to the next or previous index along the fill order.
        /// </summary>
        public override void HandlePreviewKeyDown(KeyEventArgs e)
        {
            int totalItems = TotalItems.Count;
            int oldFocusIndex = FocusIndex;
            double currentTileOffsetBegin;
            double currentTileOffsetEnd;
            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = true;
                    if (IsHorizontal && FocusIndex < totalItems - 1)
                    {
                        FocusIndex += 1;
                        currentTileOffsetBegin = GetItemOffset(FocusIndex);
                        // An item whose start lies outside the viewport is brought into view by
                        // index first; the following check then handles an item that starts inside
                        // but ends past the viewport.
                        if (currentTileOffsetBegin < Viewport.Left
                            || currentTileOffsetBegin > Viewport.Right)
                        {
                            Owner.BringIndexIntoView(FocusIndex);
                        }

                        double itemOffsetSize = GetItemSizeByIndex(FocusIndex);
                        currentTileOffsetEnd = currentTileOffsetBegin + itemOffsetSize;
                        if (currentTileOffsetEnd > Viewport.Right)
                        {
                            // Scrolls by one tile size past the current viewport start, capped at
                            // the viewport end, so a partly hidden next tile becomes fully
                            // visible.
                            var offsetEnd = Viewport.Left + itemOffsetSize;
                            if (offsetEnd > Viewport.Right)
                            {
                                offsetEnd = Viewport.Right;
                            }

                            Owner.BringIntoView(new Rect { X = offsetEnd }, true, null);
                        }
                    }
                    break;
                case Key.Up:
                    e.Handled = true;
                    if (IsHorizontal && FocusIndex > 0)
                    {
                        FocusIndex -= 1;
                        currentTileOffsetBegin = GetItemOffset(FocusIndex);
                        if (currentTileOffsetBegin < Viewport.Left
                            || currentTileOffsetBegin > Viewport.Right)
                        {
                            Owner.BringIndexIntoView(FocusIndex);
                        }

                        double itemOffsetSize = GetItemSizeByIndex(FocusIndex);
                        // After this step the offset is relative to the viewport. Scrolling back
                        // happens when the tile starts before the viewport or under one pixel
                        // inside it, and the target never goes below 0.
                        currentTileOffsetBegin -= Viewport.Left;
                        if (currentTileOffsetBegin < 0 || (currentTileOffsetBegin > 0 && currentTileOffsetBegin < 1.0))
                        {
                            Owner.BringIntoView(new Rect { X = Math.Max(0, Viewport.Left - itemOffsetSize) }, true, null);
                        }
                    }
                    break;
                case Key.Right:
                    e.Handled = true;
                    if (!IsHorizontal && FocusIndex < totalItems - 1)
                    {
                        FocusIndex += 1;
                        currentTileOffsetBegin = GetItemOffset(FocusIndex);
                        if (currentTileOffsetBegin < Viewport.Top
                            || currentTileOffsetBegin > Viewport.Bottom)
                        {
                            Owner.BringIndexIntoView(FocusIndex);
                        }

                        double itemOffsetSize = GetItemSizeByIndex(FocusIndex);
                        currentTileOffsetEnd = currentTileOffsetBegin + itemOffsetSize;
                        if (currentTileOffsetEnd > Viewport.Bottom)
                        {
                            var offsetEnd = Viewport.Top + itemOffsetSize;
                            if (offsetEnd > Viewport.Bottom)
                            {
                                offsetEnd = Viewport.Bottom;
                            }
                            Owner.BringIntoView(new Rect { Y = offsetEnd }, true, null);
                        }
                    }
                    break;
                case Key.Left:
                    e.Handled = true;
                    if (!IsHorizontal && FocusIndex > 0)
                    {
                        FocusIndex -= 1;
                        currentTileOffsetBegin = GetItemOffset(FocusIndex);
                        if (currentTileOffsetBegin < Viewport.Top
                            || currentTileOffsetBegin > Viewport.Bottom)
                        {
                            Owner.BringIndexIntoView(FocusIndex);
                        }

                        double itemOffsetSize = GetItemSizeByIndex(FocusIndex);
                        currentTileOffsetBegin -= Viewport.Top;
                        if (currentTileOffsetBegin < 0 || (currentTileOffsetBegin > 0 && currentTileOffsetBegin < 1.0))
                        {
                            Owner.BringIntoView(new Rect { Y = Math.Max(0, Viewport.Top - itemOffsetSize) }, true, null);
                        }
                    }
                    break;
                case Key.PageDown:
                    e.Handled = true;
                    // Page moves jump by one full visible window, rows times columns, then clamp
                    // to the first or last item.
                    FocusIndex += _rows * _columns;

                    if (FocusIndex >= totalItems - 1)
                    {
                        FocusIndex = totalItems - 1;
                    }

                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                case Key.PageUp:
                    e.Handled = true;
                    FocusIndex -= _rows * _columns;

                    if (FocusIndex < 0)
                    {
                        FocusIndex = 0;
                    }

                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                case Key.Home:
                    e.Handled = true;
                    FocusIndex = 0;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                case Key.End:
                    e.Handled = true;
                    FocusIndex = totalItems - 1;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                // Other keys leave the event unhandled and skip the cursor refresh.
                default:
                    return;
            }
            if (e.Handled)
            {
                // With no items, End sets FocusIndex to -1, and this returns before any cursor
                // update.
                if (FocusIndex < 0 || FocusIndex > totalItems)
                {
                    return;
                }
                // Clears the cursor on the previously focused item and then sets it on the new
                // one. The extra clear on the new index runs only while the owner has a selected
                // item.
                UpdateCursor(oldFocusIndex, false);
                if (Owner.SelectedItem != null)
                {
                    UpdateCursor(FocusIndex, false);
                }

                UpdateCursor(FocusIndex, true);
            }
        }
    }
}
