/*
 * Lays out list items as a virtualized grid of equal-size tiles that scrolls along one axis and
 * handles keyboard focus movement over it. In vertical mode tiles fill each row left to right and
 * rows stack downward; in horizontal mode tiles fill each column top to bottom and columns run
 * rightward. MeasureOverride works out how many rows and columns the viewport holds and realizes
 * only those items; ArrangeOverride, GetItemOffset and the paging keys reuse those counts, so a
 * measure pass must run before them. When ItemWidth or ItemHeight is NaN, the tile size is learned
 * from the first item's desired size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace C1.WPF.ListView
{
    public class TileListViewPanel : ListViewPanel
    {
        /// <summary>
        /// Grid counts from the last MeasureItems call: tiles across the viewport and visible lines
        /// along the scroll axis. Both are clamped to at least 1, so the divisions and modulo below
        /// never use zero.
        /// </summary>
        int _columns = 1, _rows = 1;
        /// <summary>
        /// Tile size starts at 150 by 35. UpdateActualItemSize replaces it with explicit ItemWidth
        /// and ItemHeight values; otherwise MeasureItems can only enlarge it through Math.Max.
        /// </summary>
        internal double ActualItemWidth = 150;
        internal double ActualItemHeight = 35;

        /// <summary>
        /// Owner supplies selection, check state, checkbox visibility and scrolling for the measure
        /// and key handlers.
        /// </summary>
        public TileListViewPanel(C1TileListView listview)
        {
            Owner = listview;
        }

        #region overrides
        protected override Size MeasureOverride(Size availableSize)
        {
            // With nothing to lay out, return the offered size, or an empty size when it is
            // infinite, because a measure result may not be infinite.
            if (Owner == null || TotalItems == null || TotalItems.Count <= 0 || double.IsInfinity(Viewport.Top))
            {
                if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height)) return new Size();
                return availableSize;
            }

            // Each item is offered the full available size unless an explicit ItemWidth or
            // ItemHeight fixes that dimension.
            Size itemMeasureSize = new Size(availableSize.Width, availableSize.Height);

            if (!double.IsNaN(ItemWidth)) itemMeasureSize.Width = ItemWidth;
            if (!double.IsNaN(ItemHeight)) itemMeasureSize.Height = ItemHeight;
                
            // Desired size is the full content extent along the scroll axis and the viewport size
            // across it.
            if (IsHorizontal)
            {
                MeasureItems(itemMeasureSize, Viewport.Left, out double totalItemWidth);
                return new Size(totalItemWidth, Viewport.Height);
            }
            else
            {
                MeasureItems(itemMeasureSize, Viewport.Top, out double totalItemHeight);
                return new Size(Viewport.Width, totalItemHeight);
            }
        }

        private void MeasureItems(Size itemMeasureSize, double viewportStart, out double totalSize)
        {
            int numTotalItems = TotalItems.Count;
            int i;
            int mappedIndex = 0;

            bool isWidthSet = !double.IsNaN(ItemWidth);
            bool isHeightSet = !double.IsNaN(ItemHeight);

            if (IsHorizontal)
            {
                // Horizontal case: tiles per column use Floor, while visible columns use Ceiling
                // of the partly scrolled first column plus the viewport width. The first realized
                // index is the first visible column times the rows per column.
                _rows = Math.Max(1, (int)Math.Floor(Viewport.Height / ActualItemHeight));
                _columns = Math.Max(1, (int)Math.Ceiling((viewportStart % ActualItemWidth + Viewport.Width) / ActualItemWidth));
                i = (int)Math.Floor(viewportStart / ActualItemWidth) * _rows;
            }
            else
            {
                // Example, vertical: Top 50, height 100, tile 150x35, width 400. 50 % 35 = 15, so
                // (15+100)/35 = 3.29 gives 4 rows; 400/150 floors to 2 columns; i = floor(50/35) *
                // 2 = 2. Items 2 through 9 are realized.
                _rows = Math.Max(1, (int)Math.Ceiling((viewportStart % ActualItemHeight + Viewport.Height) / ActualItemHeight));
                _columns = Math.Max(1, (int)Math.Floor(Viewport.Width / ActualItemWidth));
                i = (int)Math.Floor(viewportStart / ActualItemHeight) * _columns;
            }

            int numItemsInViewport = _rows * _columns;
            int endIndex = i + numItemsInViewport;
            bool newlyCreated;
            // Called with the visible index range before any item in it is fetched or created.
            RecycleItems(i, endIndex);

            ListViewItemView item;

            // Both loops only count out numItemsInViewport consecutive indexes; their order does
            // not affect placement, which ArrangeOverride derives from the index alone.
            for (int col = 0; col < _columns; col++)
            {
                for (int row = 0; row < _rows; row++)
                {
                    // The break leaves only the inner loop, but every later inner pass breaks at
                    // once, so nothing past the last item is created.
                    if (i >= numTotalItems)
                    {
                        break;
                    }

                    item = GetOrCreateItem(TotalItems[i], i, out newlyCreated);
                    // Visual state is set from the owner on every measure, so realized tiles
                    // follow select-all, per-index checks and the focus index.
                    item.IsSelected = Owner.IsSelectAll == true || Owner.IsChecked(i);
                    item.IsFocused = i == FocusIndex;
                    item.Measure(itemMeasureSize);
                    item.ShowCheckBox = Owner.ShowCheckBoxes;

                    mappedIndex++;
                    i++;
                }
            }

            // The tile size is learned only from the used item with the lowest key, and only when
            // that item has Index 0. Scrolled away from the start, the size stays as it is.
            if (UsedItems.Any())
            {
                SortedSet<int> sortedUsedItems = new SortedSet<int>(UsedItems.Keys);
                ListViewItemView listViewItemView = UsedItems[sortedUsedItems.First()];

                if (listViewItemView.Index == 0)
                {
                    if (!isWidthSet)
                    {
                        ActualItemWidth = Math.Max(ActualItemWidth, listViewItemView.DesiredSize.Width);
                    }

                    if (!isHeightSet)
                    {
                        ActualItemHeight = Math.Max(ActualItemHeight, listViewItemView.DesiredSize.Height);
                    }
                }
            }

            RecycleItems(Int32.MinValue, endIndex); // recycle remaining unused items

            // Example, vertical: 25 items in 2 columns give ceil(12.5) = 13 rows, so the extent is
            // 13 * 35 = 455.
            if (IsHorizontal)
            {
                int numCols = (int)Math.Ceiling((double)numTotalItems / _rows);
                totalSize = numCols * ActualItemWidth;
            }
            else
            {
                int numRows = (int)Math.Ceiling((double)numTotalItems / _columns);
                totalSize = numRows * ActualItemHeight;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            bool isHorizontal = IsHorizontal;
            // Tiles per line across the scroll axis, taken from the last measure.
            int numRowsOrColumns = isHorizontal ? _rows : _columns;
            
            foreach(ListViewItemView item in Children)
            {
                int index = item.Index;
                // Example, vertical with 2 columns: index 5 lands in column 5 % 2 = 1, at y offset
                // floor(5/2) * 35 = 70. Padding is added on both axes.
                int indexWithinRow = index % numRowsOrColumns;
                double offset = GetItemOffset(index);

                if (isHorizontal)
                {

                    item.Arrange(new Rect(Padding.Left + offset, Padding.Top + indexWithinRow * ActualItemHeight,
                        ActualItemWidth, ActualItemHeight));
                }
                else
                {
                    item.Arrange(new Rect(Padding.Left + indexWithinRow * ActualItemWidth,
                        Padding.Top + offset, ActualItemWidth, ActualItemHeight));
                }
            }
            return finalSize;
        }
        /// <summary>
        /// A NaN ItemWidth or ItemHeight leaves the learned size unchanged.
        /// </summary>
        internal override void UpdateActualItemSize()
        {
            if (!double.IsNaN(ItemWidth)) ActualItemWidth = ItemWidth;
            if (!double.IsNaN(ItemHeight)) ActualItemHeight = ItemHeight;
        }

        internal override double GetItemOffset(int index)
        {
            if (IsHorizontal)
            {
                // Start of the line that holds the index along the scroll axis. Example: index 5
                // with 3 rows is in column 1, so the offset is 150.
                return (int)Math.Floor( (decimal)index / _rows) * ActualItemWidth;
            }
            else
            {
                return (int)Math.Floor((decimal)index / _columns) * ActualItemHeight;
            }
        }
        #endregion


        #region Override
        /// <summary>
        /// The arrow keys move focus by one index only along the scroll direction: Down and Up in
        /// horizontal mode, Right and Left in vertical mode. The other arrows are marked handled
        /// but change nothing.
        /// </summary>
        public override void HandlePreviewKeyDown(KeyEventArgs e)
        {
            int numTotalItems = TotalItems.Count;
            int prevFocusIndex = FocusIndex;
            ListViewItemView prevFocusItem;

            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = true;
                    if (IsHorizontal)
                    {
                        if(FocusIndex < numTotalItems - 1)
                        {
                            FocusIndex++;
                            double nextItemOffset = GetItemOffset(FocusIndex);
                            // First jump to the tile if its start lies outside the viewport. If
                            // its far edge still passes the viewport end, scroll forward by one
                            // tile, capped at the viewport end.
                            if (nextItemOffset < Viewport.Left || nextItemOffset > Viewport.Right)
                                Owner.BringIndexIntoView(FocusIndex); // bring the next item to view as needed
                            double itemSize = GetItemSizeByIndex(FocusIndex);

                            if (nextItemOffset + itemSize > Viewport.Right)
                            {
                                double viewportStart = Viewport.Left + itemSize;

                                if (viewportStart > Viewport.Right)
                                    viewportStart = Viewport.Right;
                                Owner.BringIntoView(new Rect() { X = viewportStart });
                            }
                        }

                    }
                    break;

                case Key.Up:
                    e.Handled = true;
                    if (IsHorizontal)
                    {
                        if(FocusIndex > 0)
                        {
                            FocusIndex--;
                            double offset = GetItemOffset(FocusIndex);
                            if (offset < Viewport.Left || offset > Viewport.Right)
                                Owner.BringIndexIntoView(FocusIndex); // bring the next item to view as needed
                            double itemSize = GetItemSizeByIndex(FocusIndex);
                            // The offset is made relative to the viewport start. A negative value,
                            // or one less than a pixel past the start, means the tile is partly
                            // hidden, so the view scrolls back one tile but not below 0. An offset
                            // of exactly 0 is left alone.
                            offset -= Viewport.Left;
                            if (offset < 0 || (offset > 0 && offset < 1)) { // some rounding errors
                                Owner.BringIntoView(new Rect()
                                {
                                    X = Math.Max(0, Viewport.Left - itemSize)
                                }); // bring into view whole item
                            }
                        }                        
                    }
                    break;

                case Key.Right:
                    e.Handled = true;
                    if (!IsHorizontal)
                    {
                        if (FocusIndex < numTotalItems - 1)
                        {
                            FocusIndex++;
                            double nextItemOffset = GetItemOffset(FocusIndex);

                            if (nextItemOffset < Viewport.Top || nextItemOffset > Viewport.Bottom)
                                Owner.BringIndexIntoView(FocusIndex); // bring the next item to view as needed

                            double itemSize = GetItemSizeByIndex(FocusIndex);
                            if (nextItemOffset + itemSize > Viewport.Bottom)
                            {
                                double viewportStart = Viewport.Top + itemSize;
                                if (viewportStart > Viewport.Bottom)
                                    viewportStart = Viewport.Bottom;

                                Owner.BringIntoView(new Rect() { Y = viewportStart });
                            }
                        }
                    }
                    break;

                case Key.Left:
                    e.Handled = true;
                    if (!IsHorizontal)
                    {
                        if (FocusIndex > 0)
                        {
                            FocusIndex--;
                            double offset = GetItemOffset(FocusIndex);
                            if (offset < Viewport.Top || offset > Viewport.Bottom)
                                Owner.BringIndexIntoView(FocusIndex); // bring the next item to view as needed
                            double itemSize = GetItemSizeByIndex(FocusIndex);
                            offset -= Viewport.Top;
                            if (offset < 0 || (offset > 0 && offset < 1))
                            { // some rounding errors
                                Owner.BringIntoView(new Rect()
                                {
                                    Y = Math.Max(0, Viewport.Top - itemSize)
                                }); // bring into view whole item
                            }
                        }                        
                    }
                    break;
                case Key.PageDown:
                    e.Handled = true;
                    // Paging moves by one screenful of tiles, rows times columns, and clamps to
                    // the last index.
                    FocusIndex += (_rows * _columns);
                    if (FocusIndex >= numTotalItems - 1)
                        FocusIndex = numTotalItems - 1;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;

                case Key.PageUp:
                    e.Handled = true;
                    // Clamped at 0 so paging up from the first screen lands on the first item.
                    FocusIndex -= (_rows * _columns);
                    if (FocusIndex < 0)
                        FocusIndex = 0;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;

                case Key.Home:
                    e.Handled = true;
                    FocusIndex = 0;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;

                case Key.End:
                    e.Handled = true;
                    // On an empty list this sets -1, and the range check below then skips the
                    // focus update.
                    FocusIndex = numTotalItems - 1;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;

                default:
                    // Returns without setting Handled, so unlisted keys keep routing.
                    return;
            }

            if(e.Handled && FocusIndex >= 0 && FocusIndex <= numTotalItems)
            {
                // Tiles that are not realized return null and are skipped; they pick up IsFocused
                // from FocusIndex on the next measure.
                prevFocusItem = GetViewPortItemByIndex(prevFocusIndex);
                if (prevFocusItem != null)
                    prevFocusItem.IsFocused = false;

                if (Owner.SelectedItem != null)
                {
                    prevFocusItem = GetViewPortItemByIndex(FocusIndex);
                    if (prevFocusItem != null)
                        prevFocusItem.IsFocused = false;
                }

                // Marks the newly focused tile last, after the previous focus flag has been
                // cleared.
                prevFocusItem = GetViewPortItemByIndex(FocusIndex);
                if (prevFocusItem != null)
                    prevFocusItem.IsFocused = true;
            }
            
        }
        #endregion
    }
}
