using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// U is the size along the direction items flow within a line; V is the size across it, in
    /// which lines stack. For Horizontal, U is Width and V is Height; for Vertical they are
    /// swapped.
    /// </summary>
    internal struct UVSize {
        internal UVSize(Orientation orientation) {
            U = V = 0.0;
            _orientation = orientation;
        }
        internal UVSize(Orientation orientation, Size size) : this(orientation, size.Width, size.Height) {}
        internal UVSize(Orientation orientation, double width, double height) {
            U = V = 0.0;
            _orientation = orientation;
            Width = width;
            Height = height;
        }

        internal double U;
        internal double V;
        private Orientation _orientation;

        internal double Width {
            get { return (_orientation == Orientation.Horizontal ? U : V); }
            set { if (_orientation == Orientation.Horizontal) U = value; else V = value; }
        }

        internal double Height {
            get { return (_orientation == Orientation.Horizontal ? V : U); }
            set { if (_orientation == Orientation.Horizontal) V = value; else U = value; }
        }
    }

    /// <summary>
    /// A wrapping panel whose children can force a line break before or after themselves through
    /// the BreakLine attached property.
    /// </summary>
    public class C1WrapPanel : Panel
    {
        /// <summary>
        /// Releases the panel's children (the tag editor of C1.WPF.Input disposes its tag container so).
        /// </summary>
        public void Dispose()
        {
            Children.Clear();
        }

        public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1WrapPanel, Orientation>(
                                                                            nameof(Orientation), 
                                                                            Orientation.Horizontal, 
                                                                            defaultCoerceValueCallback: null, 
                                                                            propertyChangedCallback: (c, o, n) => c.OnOrientationPropertyChanged(o, n));

        public static readonly DependencyProperty ItemWidthProperty = DependencyPropertyEx.Register<C1WrapPanel, double>(
                                                                            nameof(ItemWidth), 
                                                                            double.NaN, 
                                                                            defaultCoerceValueCallback: null, 
                                                                            propertyChangedCallback: (c, o, n) => c.OnItemWidthPropertyChanged(o, n));

        public static readonly DependencyProperty ItemHeightProperty = DependencyPropertyEx.Register<C1WrapPanel, double>(nameof(ItemHeight), double.NaN, defaultCoerceValueCallback: null, propertyChangedCallback: (c, o, n) => c.OnItemHeightPropertyChanged(o, n));

        public static readonly DependencyProperty BreakLineProperty = DependencyProperty.RegisterAttached(
            "BreakLine", typeof(BreakLine), typeof(C1WrapPanel), new PropertyMetadata(OnBreakLinePropertyChanged));

        protected override Size MeasureOverride(Size constraint) {
            UVSize curLineSize = new UVSize(Orientation);
            UVSize panelSize = new UVSize(Orientation);
            UVSize constraintUV = new UVSize(Orientation, constraint.Width, constraint.Height);

            double itemWidth = ItemWidth;
            double itemHeight = ItemHeight;
            bool itemWidthSet = !Double.IsNaN(itemWidth);
            bool itemHeightSet = !Double.IsNaN(itemHeight);

            // When ItemWidth or ItemHeight is set, every child is measured against that size and
            // counted at exactly that size, whatever its DesiredSize.
            Size childConstraint = new Size(
                itemWidthSet ? itemWidth : constraint.Width,
                itemHeightSet ? itemHeight : constraint.Height);
            bool breakAfter = false;

            foreach (UIElement child in Children) {
                if (null == child) continue;
                child.Measure(childConstraint);

                UVSize childSize = new UVSize(Orientation,
                    itemWidthSet ? itemWidth : child.DesiredSize.Width,
                    itemHeightSet ? itemHeight : child.DesiredSize.Height);
                // A new line starts when the child would overflow the constraint, when the
                // previous child asked for a break after itself, or when this child asks for a
                // break before itself.
                if ((curLineSize.U + childSize.U > constraintUV.U || breakAfter) ||
                    ((BreakLine)child.GetValue(BreakLineProperty) == BreakLine.Before)
                    || (BreakLine)child.GetValue(BreakLineProperty) == BreakLine.AfterAndBefore) { // wrap
                    // Closes the current line: the panel takes the longest line and adds this
                    // line's thickness.
                    panelSize.U = Math.Max(curLineSize.U, panelSize.U);
                    panelSize.V += curLineSize.V;
                    curLineSize = childSize;

                    // A child longer than the whole constraint gets a line of its own, and the
                    // next child starts on a fresh, empty line.
                    if (childSize.U > constraintUV.U) { // really large
                        panelSize.U = Math.Max(childSize.U, panelSize.U);
                        panelSize.V += childSize.V;
                        curLineSize = new UVSize(Orientation);
                    }
                }
                else {
                    // append to current line
                    curLineSize.U += childSize.U;
                    curLineSize.V = Math.Max(childSize.V, curLineSize.V);
                }

                // Carried to the next iteration, so the break happens when the following child is
                // placed.
                breakAfter = ((BreakLine)child.GetValue(BreakLineProperty) == BreakLine.After) ||
                    (BreakLine)child.GetValue(BreakLineProperty) == BreakLine.AfterAndBefore;
            }
            // The last open line is never closed inside the loop, so it is added here.
            panelSize.U = Math.Max(curLineSize.U, panelSize.U);
            panelSize.V += curLineSize.V;
            return new Size(panelSize.Width, panelSize.Height);
        }

        /// <summary>
        /// Places children in [start, end) next to each other from U = 0 at offset v. Each child
        /// gets the full line thickness lineV, and a fixed item size replaces its own size when
        /// useItemU is set. Collapsed children are skipped and take no space.
        /// </summary>
        void ArrangeLine(double v, double lineV, int start, int end, bool useItemU, double itemU) {
            double u = 0;
            bool isHorizontal = (Orientation == Orientation.Horizontal);
            UIElementCollection children = Children;
            for (int i = start; i < end; i++) {
                UIElement child = children[i];
                if (null != child && (child.Visibility != Visibility.Collapsed)) {
                    UVSize childSize = new UVSize(Orientation, child.DesiredSize.Width, child.DesiredSize.Height);
                    double layoutSlotU = (useItemU ? itemU : childSize.U);
                    child.Arrange(new Rect(isHorizontal ? u : v, isHorizontal ? v : u, isHorizontal ? layoutSlotU : lineV, isHorizontal ? lineV : layoutSlotU));
                    u += layoutSlotU;
                }
            }
        }

        /// <summary>
        /// Line breaks here must follow the same rules as MeasureOverride, against finalSize, or
        /// the arranged lines will not match the measured size.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize) {
            int lineStart = 0;
            double itemWidth = ItemWidth,
                   itemHeight = ItemHeight;
            double v = 0;
            // The fixed item size along the flow direction, used only when useItemU is true.
            double itemU = (Orientation == Orientation.Horizontal ? itemWidth : itemHeight);
            UVSize curLineSize = new UVSize(Orientation);
            UVSize uvFinalSize = new UVSize(Orientation, finalSize.Width, finalSize.Height);
            bool itemWidthSet = !Double.IsNaN(itemWidth);
            bool itemHeightSet = !Double.IsNaN(itemHeight);
            bool useItemU = (Orientation == Orientation.Horizontal ? itemWidthSet : itemHeightSet);
            bool breakAfter = false;
            int i = 0;
            foreach (UIElement child in Children) {
                // i counts every child, skipped ones included, because ArrangeLine indexes
                // Children directly.
                if (null == child || (child.Visibility == Visibility.Collapsed)) { ++i; continue; }
                UVSize sz = new UVSize(Orientation,
                    itemWidthSet ? itemWidth : child.DesiredSize.Width,
                    itemHeightSet ? itemHeight : child.DesiredSize.Height);

                if ((curLineSize.U + sz.U > uvFinalSize.U || breakAfter) ||
                    ((BreakLine)child.GetValue(BreakLineProperty) == BreakLine.Before)
                    || (BreakLine)child.GetValue(BreakLineProperty) == BreakLine.AfterAndBefore) { // need to switch to another line
                    // Arranges the line gathered so far, [lineStart, i), before this child starts
                    // a new one.
                    ArrangeLine(v, curLineSize.V, lineStart, i, useItemU, itemU);

                    v += curLineSize.V;
                    curLineSize = sz;
                    lineStart = i;
                    if (sz.U > uvFinalSize.U) { // really large
                        // The oversized child is arranged alone on its own line.
                        ArrangeLine(v, sz.V, i, i + 1, useItemU, itemU);
                        v += sz.V;
                        curLineSize = new UVSize(Orientation);
                        lineStart = i + 1;
                    }
                }
                else { // continue to accumulate a line
                    curLineSize.U += sz.U;
                    curLineSize.V = Math.Max(sz.V, curLineSize.V);
                }

                breakAfter = (BreakLine)child.GetValue(BreakLineProperty) == BreakLine.After ||
                    (BreakLine)child.GetValue(BreakLineProperty) == BreakLine.AfterAndBefore;
                ++i;
            }

            // arrange the remainder line
            if (lineStart < Children.Count) {
                ArrangeLine(v, curLineSize.V, lineStart, Children.Count, useItemU, itemU);
            }
            return finalSize;
        }

        /// <summary>Gets or sets a value that indicates the dimension by which child elements are arranged.</summary>
        /// <returns>One of the <see cref="T:System.Windows.Controls.Orientation" /> values. The default is <see cref="F:System.Windows.Controls.Orientation.Horizontal" />.</returns>
        /// <exception cref="System.Xaml.XamlRuntimeException">Setting <see cref="Orientation" /> to a value that cannot be converted from a string (in XAML processing).</exception>
        public Orientation Orientation {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        private void OnOrientationPropertyChanged(Orientation oldValue, Orientation newValue) {
            if (newValue != oldValue) {
                InvalidateMeasure();
            }
        }

        /// <summary>Gets or sets the width that is applied to all child elements that are contained within a <see cref="C1WrapPanel" />.</summary>
        /// <returns>If no width is set, the desired width of each child element is used. The default is Double.NaN.</returns>
        /// <exception cref="System.Xaml.XamlRuntimeException">Setting <see cref="ItemWidth" /> to a value that cannot be converted from a string (in XAML processing).</exception>
        public double ItemWidth {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }
        private void OnItemWidthPropertyChanged(double oldValue, double newValue) {
            if (newValue != oldValue) {
                InvalidateMeasure();
            }
        }

        /// <summary>Gets or sets the height that is applied to all child elements that are arranged within an instance of a <see cref="C1WrapPanel" />.</summary>
        /// <returns>The height that is applied to all child elements that are contained within a <see cref="C1WrapPanel" />. The default is Double.NaN, which indicates that no height is set.</returns>
        /// <exception cref="System.Xaml.XamlRuntimeException">Setting <see cref="ItemHeight" /> to a value that cannot be converted from a string (in XAML processing).</exception>
        public double ItemHeight {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
        private void OnItemHeightPropertyChanged(double oldValue, double newValue) {
            if (newValue != oldValue) {
                InvalidateMeasure();
            }
        }


        /// <summary>Gets the value of the BreakLine attached property.</summary>
        /// <returns>The value of the BreakLine attached property.</returns>
        /// <param name="element">The element from which the BreakLine property value is read.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="element" /> is null.</exception>
        public static BreakLine GetBreakLine(DependencyObject element) {
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            return (BreakLine)element.GetValue(BreakLineProperty);
        }

        /// <summary>Sets the value of the BreakLine attached property. </summary>
        /// <param name="element">The element to which the attached property is written.</param>
        /// <param name="value">The needed BreakLine value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="element" /> is null.</exception>
        public static void SetBreakLine(DependencyObject element, BreakLine value) {
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            element.SetValue(BreakLineProperty, value);
        }
        /// <summary>
        /// Only a direct visual child of a C1WrapPanel triggers new layout, and only when the value
        /// actually changed.
        /// </summary>
        private static void OnBreakLinePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            FrameworkElement element = d as FrameworkElement;
            if (element != null) {
                C1WrapPanel panel = VisualTreeHelper.GetParent(element) as C1WrapPanel;
                if (panel != null && !object.Equals(e.OldValue, e.NewValue)) {
                    panel.InvalidateMeasure();
                }
            }
        }

        public C1WrapPanel() {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1WrapPanel), this);
        }
    }
}
