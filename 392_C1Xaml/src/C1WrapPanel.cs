using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Markup;
using C1.Util.Licensing;



namespace C1.Xaml
{
    /// <summary>
    /// The panel that positions child elements in sequential position, 
    /// breaking content to the next line at the edge of the containing box.
    /// 
    /// The following example shows a <see cref="ListBox"/> with <see cref="C1WrapPanel"/> as Items panel.
    /// <code>
    ///    <ListBox>
    ///        <ListBox.ItemsPanel>
    ///            <ItemsPanelTemplate>
    ///                <c1:C1WrapPanel/>
    ///            </ItemsPanelTemplate>
    ///        </ListBox.ItemsPanel>
    ///    </ListBox>
    /// </code>
    /// </summary>
    public class C1WrapPanel : Panel
    {
        #region ** SetDefaultValues
        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1WrapPanel), this);
        }
        #endregion

        #region ** Layout implementation
        /// <summary>
        /// Lays children along U, the flow axis (width when horizontal), and wraps onto a new line
        /// along V. The line-break rules here must stay the same as in ArrangeOverride, or arranged
        /// lines will not match the measured size.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            var uvConstraint = new UVSize(this.Orientation, constraint.Width, constraint.Height);
            var itemWidth = this.ItemWidth;
            var itemHeight = this.ItemHeight;
            bool itemWidthSet = !double.IsNaN(itemWidth),
                                            itemHeightSet = !double.IsNaN(itemHeight);

            // A set ItemWidth or ItemHeight replaces the child's own desired size on that axis,
            // both when measuring and when placing the child.
            var childConstraint = new Size(itemWidthSet ? itemWidth : constraint.Width,
                                           itemHeightSet ? itemHeight : constraint.Height);

            var lineSize = new UVSize(this.Orientation);
            var panelSize = new UVSize(this.Orientation);

            bool gotBreakLine = false;

            // Unlike arrange, measure does not skip collapsed children. A collapsed child still
            // measures to 0, but its BreakLine value still takes effect here.
            foreach (var child in this.Children)
            {
                if (child != null)
                {
                    child.Measure(childConstraint);

                    var sz = new UVSize(this.Orientation,
                                        itemWidthSet ? itemWidth : child.DesiredSize.Width,
                                        itemHeightSet ? itemHeight : child.DesiredSize.Height);

                    // A new line starts on overflow, after an item marked After, or before an item
                    // marked Before. The first item never overflows an empty line unless it is
                    // wider than the constraint by itself.
                    if (lineSize.U + sz.U > uvConstraint.U || gotBreakLine || C1WrapPanel.GetBreakLine(child) == BreakLine.Before || C1WrapPanel.GetBreakLine(child) == BreakLine.AfterAndBefore)
                    {
                        panelSize.U = Math.Max(lineSize.U, panelSize.U);
                        panelSize.V += lineSize.V;
                        lineSize = sz;

                        // An item wider than the constraint takes a whole line alone and closes it
                        // at once, so the next item starts on a fresh line.
                        if (sz.U > uvConstraint.U)
                        {

                            panelSize.U = Math.Max(sz.U, panelSize.U);
                            panelSize.V += sz.V;
                            lineSize = new UVSize(this.Orientation);
                        }
                    }
                    else
                    {
                        lineSize.U += sz.U;
                        lineSize.V = Math.Max(sz.V, lineSize.V);
                    }

                    // Remembered so that the next child starts a new line.
                    gotBreakLine = C1WrapPanel.GetBreakLine(child) == BreakLine.After || C1WrapPanel.GetBreakLine(child) == BreakLine.AfterAndBefore;
                }
            }

            panelSize.U = Math.Max(lineSize.U, panelSize.U);
            panelSize.V += lineSize.V;
            return new Size(panelSize.Width, panelSize.Height);
        }
        /// <summary>
        /// Places children[start..end) on one line at offset v. Each child gets the full line
        /// thickness lineV, and along U either its own size or the fixed item size.
        /// </summary>
        private void ArrangeLine(double v, double lineV, int start, int end, bool useItemU, double itemU)
        {
            double u = 0;
            bool isHorizontal = (this.Orientation == Orientation.Horizontal);

            var children = Children;
            for (int i = start; i < end; i++)
            {
                UIElement child = children[i];
                if (child != null && child.Visibility != Visibility.Collapsed)
                {
                    var sz = new UVSize(this.Orientation, child.DesiredSize.Width, child.DesiredSize.Height);
                    double actualItemU = useItemU ? itemU : sz.U;
                    child.Arrange(new Rect(isHorizontal ? u : v, isHorizontal ? v : u, isHorizontal ? actualItemU : lineV, isHorizontal ? lineV : actualItemU));
                    u += actualItemU;
                }
            }
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            var firstInLine = 0;
            var itemWidth = this.ItemWidth;
            var itemHeight = this.ItemHeight;
            double accumulatedV = 0;
            double itemU = this.Orientation == Orientation.Horizontal ? itemWidth : itemHeight;
            var lineSize = new UVSize(this.Orientation);
            var uvFinalSize = new UVSize(this.Orientation, finalSize.Width, finalSize.Height);

            bool itemWidthSet = !double.IsNaN(itemWidth),
                                            itemHeightSet = !double.IsNaN(itemHeight);

            bool useItemU = this.Orientation == Orientation.Horizontal ? itemWidthSet : itemHeightSet;

            bool gotBreakLine = false;
            int index = 0;
            foreach (var child in this.Children)
            {
                // Collapsed children are skipped but still advance index, so the start and end
                // ranges passed to ArrangeLine stay indexes into Children.
                if (child != null && child.Visibility != Visibility.Collapsed && firstInLine < Children.Count)
                {
                    var sz = new UVSize(this.Orientation,
                                        itemWidthSet ? itemWidth : child.DesiredSize.Width,
                                        itemHeightSet ? itemHeight : child.DesiredSize.Height);

                    if (lineSize.U + sz.U > uvFinalSize.U || gotBreakLine || C1WrapPanel.GetBreakLine(child) == BreakLine.Before || C1WrapPanel.GetBreakLine(child) == BreakLine.AfterAndBefore)
                    {
                        // Flushes the finished line before the current child. With an empty start
                        // range, such as a break before the first item, nothing is placed.
                        ArrangeLine(accumulatedV, lineSize.V, firstInLine, index, useItemU, itemU);
                        accumulatedV += lineSize.V;
                        lineSize = sz;
                        firstInLine = index;

                        if (sz.U > uvFinalSize.U)
                        {
                            // An oversized item is placed on its own line right away. firstInLine
                            // moves past it so the final flush does not place it again.
                            ArrangeLine(accumulatedV, sz.V, index, index + 1, useItemU, itemU);
                            accumulatedV += sz.V;
                            lineSize = new UVSize(this.Orientation);
                            firstInLine = index + 1;
                        }
                    }
                    else
                    {
                        lineSize.U += sz.U;
                        lineSize.V = Math.Max(sz.V, lineSize.V);
                    }

                    gotBreakLine = C1WrapPanel.GetBreakLine(child) == BreakLine.After || C1WrapPanel.GetBreakLine(child) == BreakLine.AfterAndBefore;

                }

                index++;
            }

            // Places the last, still open line.
            if (firstInLine < Children.Count)
            {
                ArrangeLine(accumulatedV, lineSize.V, firstInLine, Children.Count, useItemU, itemU);
            }

            return finalSize;
        }

        /// <summary>
        /// Size in flow coordinates. U is width and V is height when horizontal, and the reverse
        /// when vertical, so one layout algorithm serves both orientations.
        /// </summary>
        private struct UVSize
        {
            private Orientation _orientation;

            internal UVSize(Orientation orientation)
            {
                U = V = 0.0;
                _orientation = orientation;
            }

            internal UVSize(Orientation orientation, double width, double height)
            {
                U = V = 0.0;
                _orientation = orientation;
                Width = width;
                Height = height;
            }

            internal double Width
            {
                get { return (_orientation == Orientation.Horizontal ? U : V); }
                set { if (_orientation == Orientation.Horizontal) U = value; else V = value; }
            }

            internal double Height
            {
                get { return (_orientation == Orientation.Horizontal ? V : U); }
                set { if (_orientation == Orientation.Horizontal) V = value; else U = value; }
            }

            internal double U;
            internal double V;
        }
        #endregion

        #region ** public properties

        /// <summary>
        /// Gets or sets a value that defines the direction of content flow within a <see cref="C1WrapPanel"/>.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public static readonly DependencyProperty OrientationProperty =
          DependencyProperty.Register("Orientation",
          typeof(Orientation),
          typeof(C1WrapPanel),
          new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));

        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1WrapPanel;

            var oldValue = (Orientation)e.OldValue;
            var newValue = (Orientation)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the width of all items within a <see cref="C1WrapPanel"/>.
        /// The default value is Double.NaN, which means the item width will grow to fit the content.
        /// You can set a fixed width in order to align items by width instead of measuring content.
        /// It can be useful to achieve better performance, when you have many items within a WrapPanel.
        /// </summary>
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// NaN is the default and means the width comes from the content. Because NaN != NaN,
        /// assigning NaN again still invalidates measure.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register(
                "ItemWidth",
                typeof(double),
                typeof(C1WrapPanel),
                new PropertyMetadata(double.NaN, OnItemWidthPropertyChanged));

        private static void OnItemWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1WrapPanel;

            var oldValue = (double)e.OldValue;
            var newValue = (double)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the height of all items within a <see cref="C1WrapPanel"/>.
        /// The default value is Double.NaN, which means the item height will grow to fit the content.
        /// You can set a fixed height in order to align items by height instead of measuring content.
        /// It can be useful to achieve better performance, when you have many items within a WrapPanel.
        /// </summary>
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(
                "ItemHeight",
                typeof(double),
                typeof(C1WrapPanel),
                new PropertyMetadata(double.NaN, OnItemHeightPropertyChanged));

        private static void OnItemHeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1WrapPanel;

            var oldValue = (double)e.OldValue;
            var newValue = (double)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }
        #endregion

        #region ** custom attached properties

        /// <summary>
        /// Get the BreakLine attached property of the specified UIElement.
        /// </summary>
        public static BreakLine GetBreakLine(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (BreakLine)element.GetValue(BreakLineProperty);
        }

        /// <summary>
        /// Set the BreakLine attached property to the specified UIElement.
        /// </summary>
        public static void SetBreakLine(DependencyObject element, BreakLine value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(BreakLineProperty, value);
        }

        /// <summary>
        /// This DependencyProperty indicates whether to break the line (before, after, or both before and after) at the specified item in the WrapPanel.
        /// </summary>
        public static readonly DependencyProperty BreakLineProperty =
             DependencyProperty.RegisterAttached("BreakLine", typeof(BreakLine), typeof(C1WrapPanel), new PropertyMetadata(BreakLine.None, OnBreakLinePropertyChanged));

        /// <summary>
        /// Only re-lays out when the element's direct visual parent is a C1WrapPanel. Otherwise the
        /// value is stored and read on the next layout.
        /// </summary>
        private static void OnBreakLinePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uielement = d as FrameworkElement;

            if (uielement != null)
            {
                var oldValue = (BreakLine)e.OldValue;
                var newValue = (BreakLine)e.NewValue;

                if (VisualTreeHelper.GetParent(uielement) is C1WrapPanel panel && !object.Equals(oldValue, newValue))
                {
                    panel.InvalidateMeasure();
                }
            }
        }
        #endregion

        #region ** constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1WrapPanel"/> class.
        /// </summary>
        public C1WrapPanel()
        {
            this.SetCustomDefaultValues();
        }

        #endregion
    }
}
