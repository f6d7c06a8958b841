/*
 * Lays out tile list box items in a grid of equal cells whose size is the measured item size, or
 * the estimated size when the measure size is infinite. MeasureOverride sets _columnsCount to how
 * many cells fit across the width (vertical orientation) or down the height (horizontal). Hit
 * testing, extent, item position, viewport count and arrangement all map indexes through that
 * count, so they depend on measure having run. Arrange places each realized child in its cell by
 * its index and then asks for more items.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    /// <summary>
    /// The <see cref="C1TileListBoxPanel"/> control is used by the <see cref="C1TileListBox"/> control. 
    /// This control lays out the children of a <see cref="C1TileListBox"/> control.
    /// </summary>
    public class C1TileListBoxPanel : C1ListViewerPanel
    {
        /// <summary>
        /// Cells per line: per row in vertical orientation, per column in horizontal. It starts at
        /// 1 and is never set below 1, so the divisions by it never divide by zero.
        /// </summary>
        private int _columnsCount = 1;

        #region Properties

        private double ActualItemWidth
        {
            get
            {
                if (!double.IsInfinity(MeasureSize.Width)) return MeasureSize.Width;
                return EstimatedItemSize.Width;                
            }
        }

        private double ActualItemHeight
        {
            get
            {
                if (!double.IsInfinity(MeasureSize.Height)) return MeasureSize.Height;
                return EstimatedItemSize.Height;                
            }
        }

        #endregion

        /// <summary>
        /// Gets the item count in a column or row (depends on the <see cref="Orientation"/>)
        /// </summary>
        public int VisibleColumnsCount
        {
            get
            {
                return _columnsCount;
            }
        }

        #region Methods
              
        /// <summary>
        /// Vertical example with no padding, 100x50 cells and 3 columns: point (350, 120) gives row
        /// 2 and column 3, capped to 2, so index 2*3+2 = 8, then clamped to count-1. With no items
        /// the result is Math.Max(0, -1) = 0.
        /// </summary>
        public override int GetIndexAt(Point point)
        {
            int count = Owner.Items.Count;

            point = new Point(point.X - Padding.Left, point.Y - Padding.Top);

            int row = (int)Math.Floor(point.Y / ActualItemHeight);
            int column = (int)Math.Floor(point.X / ActualItemWidth);

            if (Orientation == Orientation.Vertical)
            {
                return Math.Max(0, Math.Min(count - 1, (row * _columnsCount) + Math.Min(_columnsCount - 1, column)));
            }
            else
            {
                return Math.Max(0, Math.Min(count - 1, (column * _columnsCount) + Math.Min(_columnsCount - 1, row)));
            }
        }

        public override Rect GetItemPosition(int index)
        {
            // Turns the item index into its line number before asking the base, so index 7 with 3
            // cells per line becomes 2.
            index = index / _columnsCount;
            return base.GetItemPosition(index);
        }        

        /// <summary>
        /// Vertical example: 10 items, 3 columns and 100x50 cells give 300 wide by 50*ceil(10/3) =
        /// 200 tall, plus padding on each side.
        /// </summary>
        protected override Size CalculateExtentSize()
        {
            int count = Owner.Items.Count;
            Size maxSize;

            if (Orientation == Orientation.Vertical)
            {
                maxSize = new Size(
                    ActualItemWidth * _columnsCount,
                    ActualItemHeight * Math.Ceiling((double)count / _columnsCount));
            }
            else
            {
                maxSize = new Size(
                    ActualItemWidth * Math.Ceiling((double)count / _columnsCount),
                    ActualItemHeight * _columnsCount);
            }

            return new Size(maxSize.Width + Padding.Left + Padding.Right, maxSize.Height + Padding.Top + Padding.Bottom);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (Owner == null)
            {
                return new Size();
            }

            // the measure is limited by the viewport otherwise the owner should be infinite and
            // than the behavior of ScrollViewer.HorizontalScrollBarVisibility="Auto" and VerticalScrollBarVisibility="Auto" shouldn't work at all.
            Rect viewport = GetViewport();

            if (Orientation == Orientation.Vertical)
            {
                // An infinite available width falls back to the viewport width. For example, 330
                // wide with 10 padding on each side and 100-wide cells gives floor(310/100) = 3
                // columns, and a too-narrow space still gives 1.
                _columnsCount = Math.Max(1, (int)Math.Floor(((double.IsInfinity(availableSize.Width) ? viewport.Width : availableSize.Width) - (Padding.Left + Padding.Right)) / ActualItemWidth));
            }
            else
            {
                _columnsCount = Math.Max(1, (int)Math.Floor(((double.IsInfinity(availableSize.Height) ? viewport.Height : availableSize.Height) - (Padding.Top + Padding.Bottom)) / ActualItemHeight));
            }

            return base.MeasureOverride(availableSize);
        }

        protected override void AfterItemMeasure(int index, FrameworkElement child)
        {
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in Children)
            {
                int index = GeneratorForPanel.IndexFromContainer(child);
                                
                int row;
                int column;

                // Vertical fills row by row, so index 7 with 3 per line lands at row 2, column 1.
                // Horizontal fills column by column, putting it at row 1, column 2.
                if (Orientation == Orientation.Vertical)
                {
                    row = (int) Math.Floor((double)index / _columnsCount);
                    column = index % _columnsCount;
                }
                else
                {
                    row = index % _columnsCount;
                    column = (int)Math.Floor((double)index / _columnsCount);
                }

                Point position = ConvertToLayoutCoordinates(new Point(Padding.Left + column * ActualItemWidth, Padding.Top + row * ActualItemHeight));
                child.Arrange(new Rect(position, new Point(position.X + ActualItemWidth, position.Y + ActualItemHeight)));
            }
            
            // LoadMoreItemsAsync is called on every arrange pass, after all realized children are
            // placed.
            LoadMoreItemsAsync();
            return finalSize;
        }

        protected override int GetItemsCountInViewport()
        {
            // The base count is multiplied by the cells per line, so 4 from the base with 3
            // columns gives 12.
            return base.GetItemsCountInViewport() * _columnsCount;
        }

        internal override void CalculateDisplayWidth(C1ListViewerItem item, int i)
        {
            // DisplayWidth cannot be assigned since this layout is not infinite
        }
        #endregion
    }
}
