using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a custom panel that is identical to the C1WrapPanel with IsItemsHost = true,
    /// except it keeps track of whether it has clipped any of its contents.
    /// </summary>
    public class AppointmentWrapPanel : C1WrapPanel
    {
        /// <summary>
        /// Set by arrangeLine when any visible child gets less width or height than it rendered at;
        /// reset at the start of each arrange pass.
        /// </summary>
        internal bool _clipped = false;

        /// <summary>
        /// Initializes a new instance of the AppointmentWrapPanel class.
        /// </summary>
        public AppointmentWrapPanel()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the last child (of the panel) should be pushed to 
        /// the end of the panel during a call to Measure and Arrange.
        /// </summary>
        /// <remarks>
        /// This property is set to false by default.
        /// </remarks>
        public bool DockLastChildToEnd
        {
          get  { return (bool)this.GetValue(DockLastChildToEndProperty); }
          set { this.SetValue(DockLastChildToEndProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="DockLastChildToEnd"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DockLastChildToEndProperty = DependencyProperty.Register("DockLastChildToEnd", typeof(bool), typeof(AppointmentWrapPanel), new PropertyMetadata(false, new PropertyChangedCallback(OnDockLastChildToEndChanged)));
        /// <summary>
        /// A change in docking alters only positions, not desired sizes, so re-arranging without
        /// re-measuring is enough.
        /// </summary>
        private static void OnDockLastChildToEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AppointmentWrapPanel panel = (AppointmentWrapPanel)d;
            panel.InvalidateArrange();
        }

        /// <summary>
        /// Positions child elements and determines a size for the <see cref="T:Windows.UI.Xaml.FrameworkElement"/>-derived class. 
        /// </summary>
        /// <returns>
        /// The actual size used.
        /// </returns>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            this._clipped = false;
            if (this.Orientation == Orientation.Horizontal)
            {
                int lineStart = 0;
                double itemWidth = ItemWidth;
                double itemHeight = ItemHeight;
                double lineY = 0;
                var lineSize = new Size();

                var useItemWidth = !double.IsNaN(itemWidth);
                var useItemHeight = !double.IsNaN(itemHeight);

                var children = this.Children;
                int count = children.Count;

                UIElement lastChild = null;
                Rect exclude = Rect.Empty;

                if (this.DockLastChildToEnd && count > 0)
                {
                    lastChild = children[count - 1];
                    // The docked child is removed from the flow so the loop and the final line
                    // never arrange it a second time.
                    count--;
                    if (lastChild.Visibility == Visibility.Visible)
                    {
                        // Docks the last child in the bottom-right corner at its desired size,
                        // clamped to the panel. Example: final 200x100, desired 50x30 gives
                        // Rect(150, 70, 50, 30); desired 250 wide gives X 0, width 200.
                        exclude = new Rect(Math.Max(0, finalSize.Width - lastChild.DesiredSize.Width), Math.Max(0, finalSize.Height - lastChild.DesiredSize.Height), Math.Max(0, finalSize.Width - Math.Max(0, finalSize.Width - lastChild.DesiredSize.Width)), Math.Max(0, finalSize.Height - Math.Max(0, finalSize.Height - lastChild.DesiredSize.Height)));
                        lastChild.Arrange(exclude);
                    }
                }

                for (var i = 0; i < count; i++)
                {
                    var uiElement = children[i];

                    if (uiElement.Visibility == Visibility.Visible)
                    {
                        var itemW = useItemWidth ? itemWidth : uiElement.DesiredSize.Width;
                        var itemH = useItemHeight ? itemHeight : uiElement.DesiredSize.Height;

                        // Stops the flow once an item would reach into the docked rectangle both
                        // horizontally and vertically; the remaining items stay unarranged for
                        // this pass.
                        if (!exclude.IsEmpty && lineSize.Height + itemH > exclude.Y && lineSize.Width + itemW > exclude.X)
                        {
                            // When the very first item already collides, the line is given the
                            // docked child's left edge as its width and the item's height, so the
                            // final line is still laid out.
                            if(lineSize.Height == 0 && lineSize.Width == 0)
                            {
                                lineSize = new Size(exclude.X, itemH);
                            }
                            break;
                        }

                        // The item would overflow the row, so the current row is closed and the
                        // item starts a new one.
                        if (lineSize.Width + itemW > finalSize.Width)
                        {
                            // Compares against the current row's height rather than the
                            // accumulated lineY, so this only stops when a single row is too tall
                            // for the panel.
                            if (lineSize.Height + itemH > finalSize.Height)
                            {
                                break;
                            }

                            this.arrangeLine(lineY, lineSize.Height, lineStart, i, useItemWidth, itemWidth, finalSize, Rect.Empty);

                            lineY += lineSize.Height;
                            lineSize = new Size(itemW, itemH);

                            if (itemW > finalSize.Width)
                            {
                                // An item wider than the panel gets a row to itself and is clipped
                                // by arrangeLine; the pre-increment skips it so the next row
                                // starts after it.
                                this.arrangeLine(lineY, itemH, i, ++i, useItemWidth, itemWidth, finalSize, Rect.Empty);

                                lineY += itemH;
                                lineSize = new Size();
                            }

                            lineStart = i;
                        }
                        else
                        {
                            lineSize.Width += itemW;
                            lineSize.Height = Math.Max(itemH, lineSize.Height);
                        }
                    }
                }

                // Always true because lineStart never exceeds count; the last open row is arranged
                // with the docked rectangle so it can be cut off at its left edge.
                if (lineStart < this.Children.Count)
                {
                    arrangeLine(lineY, lineSize.Height, lineStart, count, useItemWidth, itemWidth, finalSize, exclude);
                }

                return finalSize;
            }
            else
                return base.ArrangeOverride(finalSize);
        }

        private void arrangeLine(double y, double height, int start, int end,
            bool useItemWidth, double itemWidth, Size constraint, Rect exclude)
        {
            double x = 0;
            // Clips the row height to what remains of the panel, never below zero, so rows past
            // the bottom arrange with zero height.
            var itemH = Math.Max(0, y + height > constraint.Height ? constraint.Height - y : height);
            var children = this.Children;

            for(int iter = start; iter < end; iter++)
            {
                var child = children[iter];

                if (child.Visibility == Visibility.Visible)
                {
                    var itemW = useItemWidth ? itemWidth : child.DesiredSize.Width;
                    // Narrows an item that reaches the docked area to end at its left edge, and
                    // marks the panel as clipped.
                    if (!exclude.IsEmpty && x + itemW > exclude.X && y + height > exclude.Y)
                    {
                        itemW = exclude.X - x;
                        _clipped = true;
                        itemW = Math.Max(0, itemW);
                    }
                    else if (x + itemW > constraint.Width)
                    {
                        itemW = constraint.Width - x;
                        _clipped = true;
                        itemW = Math.Max(0, itemW);
                    }
                    child.Arrange(new Rect(x, y, itemW, itemH));
                    // Catches clipping from a child whose rendered size exceeds the slot, such as
                    // a minimum size larger than the slot.
                    if (child.RenderSize.Width > itemW || child.RenderSize.Height > itemH)
                        _clipped = true;
                    
                    x += itemW;
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:Windows.UI.Xaml.FrameworkElement"/>-derived class. 
        /// </summary>
        /// <returns>
        /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
        /// </returns>
        /// <param name="constraint">An upper limit <see cref="T:Windows.Foundation.Size"/> that should not be exceeded.</param>
        protected override Size MeasureOverride(Size constraint)
        {
            if (this.Orientation == Orientation.Horizontal)
            {
                // The custom layout needs finite bounds to return as its size, so unbounded
                // measures fall back to the base wrap panel.
                if (double.IsInfinity(constraint.Height) || double.IsInfinity(constraint.Width))
                {
                    return base.MeasureOverride(constraint);
                }
                var children = this.Children;
                int count = children.Count;

                // Measure all the children for layout.
                for (var i = 0; i < count; i++)
                {
                    var uiElement = children[i];

                    if (uiElement.Visibility == Visibility.Visible)
                    {
                        // Children are measured against the full constraint, not the remaining
                        // space; wrapping and clipping are resolved only in ArrangeOverride.
                        uiElement.Measure(constraint);
                    }
                }

                // Claims the whole available area so the arrange pass receives every pixel to
                // fill.
                return constraint;
            }
            else
                return base.MeasureOverride(constraint);
        }
    }
}
