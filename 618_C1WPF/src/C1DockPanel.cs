using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel.Design;

namespace C1.WPF
{
    using System.Windows.Markup;

    /// <summary>
    /// The <see cref="C1DockPanel"/> lays out its children. They can be oriented towards
    /// any side of the panel.
    /// </summary>
    [LicenseProvider]
    public class C1DockPanel : Panel
    {
        /// <summary>
        /// Runs from the constructor, so licensing is checked once for every panel instance before
        /// it takes part in layout.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(C1DockPanel), this);
        }

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the LastChildFill property.
        /// </summary>
        public static readonly DependencyProperty LastChildFillProperty =
            DependencyProperty.Register(
                "LastChildFill",
                typeof(bool),
                typeof(C1DockPanel),
                new PropertyMetadata(
                    true,
                    new PropertyChangedCallback(OnLastChildFillPropertyChanged)));

        /// <summary>
        /// Identifies the Dock attached property, which determines the position
        /// of child elements within the <see cref="C1.WPF.C1DockPanel"/>.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty DockProperty =
            DependencyProperty.RegisterAttached(
                "Dock",
                typeof(Dock),
                typeof(C1DockPanel),
                new PropertyMetadata(
                    new PropertyChangedCallback(OnDockPropertyChanged)));

        /// <summary>
        /// Determines whether the last child element within a
        /// <see cref="C1.WPF.C1DockPanel"/> stretches to fill the remaining space.
        /// </summary>
        public bool LastChildFill
        {
            get { return (bool)GetValue(LastChildFillProperty); }
            set { SetValue(LastChildFillProperty, value); }
        }

        // Called when LastChildFill has been changed.
        private static void OnLastChildFillPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is only registered for this type, so the cast is expected to succeed;
            // the assert catches misuse in debug builds.
            var s = d as C1DockPanel;
            Debug.Assert(s != null);

            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;
            // Only a real change forces a new measure pass; setting the same value again costs
            // nothing.
            if (newValue != oldValue)
            {
                s.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Gets the value of the <see cref="Dock"/> attached property for a specified element.
        /// </summary>
        /// <param name="element">The element from which the property value is read.</param>
        /// <returns>
        /// The Dock property value for the element.
        /// </returns>
        public static Dock GetDock(DependencyObject element)
        {
            // Throwing here keeps a null element from failing later inside GetValue with a less
            // helpful error.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (Dock)element.GetValue(DockProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="Dock"/> attached property for a specified element.
        /// </summary>
        /// <param name="element">The element to which the property value is written.</param>
        /// <param name="value">The new value.</param>
        public static void SetDock(DependencyObject element, Dock value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(DockProperty, value);
        }

        /// <summary>
        /// Layout reads Dock through this overload, which maps a missing boxed value to Left so
        /// every child gets a side.
        /// </summary>
        private Dock GetDock(UIElement element)
        {
            var boxedDock = element.GetValue(DockProperty);
            if (boxedDock == null)
                return Dock.Left;
            else
                return (Dock)boxedDock;
        }

        // Called when the Dock property has changed.
        private static void OnDockPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Dock can be attached to any object, but only a framework element sitting directly in
            // a C1DockPanel needs its parent re-measured.
            var child = d as FrameworkElement;
            if (child != null)
            {
                var parent = System.Windows.Media.VisualTreeHelper.GetParent(child) as C1DockPanel;
                // The parent is the visual parent; a child set inside some other panel, or not yet
                // in a tree, triggers no layout.
                if ((parent != null) && !object.Equals(e.OldValue, e.NewValue))
                {
                    parent.InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Determines the desired size of the <see cref="C1.WPF.C1DockPanel"/>.
        /// </summary>
        /// <param name="availableSize">
        /// The available space that a parent can allocate to the child.
        /// A child can request a larger space, in which case it might still
        /// receive the size it requests if the parent is able to accommodate
        /// the larger size.
        /// </param>
        /// <returns>
        /// The desired size of the <see cref="C1.WPF.C1DockPanel"/>.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // The max fields track the extent across the stacking direction; the sum fields track
            // space already used along each axis.
            double maxchildSizeWidth = 0.0;
            double maxchildSizeHeight = 0.0;

            double sumChildSizeWidth = 0.0;
            double sumChildSizeHeight = 0.0;

            int childCount = Children.Count;
            for (int i = 0; i < childCount; i++)
            {
                UIElement child = Children[i];
                if (child != null)
                {
                    // Each child is offered only what earlier children left over, clamped at zero.
                    // Example: 300 wide with a 100-wide Left child leaves 200 for the next.
                    Size childAvailableSize = new Size(
                        Math.Max(0.0, availableSize.Width - sumChildSizeWidth),
                        Math.Max(0.0, availableSize.Height - sumChildSizeHeight));
                    child.Measure(childAvailableSize);

                    Size childSize = child.DesiredSize;

                    // Measure does not treat the last child as a fill, so desired size is the same
                    // whether LastChildFill is true or false.
                    switch (this.GetDock(child))
                    {
                        case Dock.Left:
                        case Dock.Right:
                            // A side-docked child spans the remaining height, so the panel must be
                            // at least the height used so far plus this child.
                            maxchildSizeHeight = Math.Max(maxchildSizeHeight, sumChildSizeHeight + childSize.Height);
                            sumChildSizeWidth += childSize.Width;
                            break;

                        case Dock.Top:
                        case Dock.Bottom:
                            maxchildSizeWidth = Math.Max(maxchildSizeWidth, sumChildSizeWidth + childSize.Width);
                            sumChildSizeHeight += childSize.Height;
                            break;

                        // Values outside the four Dock members add nothing to the desired size.
                        default:
                            break;
                    }
                }
            }

            // Example: Top 50x20 then Left 30x40 gives sums 30 by 20 and maxes 50 by 60, so the
            // desired size is 50x60.
            var combinedSizeWidth = Math.Max(maxchildSizeWidth, sumChildSizeWidth);
            var combinedSizeHeight = Math.Max(maxchildSizeHeight, sumChildSizeHeight);

            return new Size(combinedSizeWidth, combinedSizeHeight);
        }

        /// <summary>
        /// Positions child elements and determines the final size of the
        /// <see cref="C1.WPF.C1DockPanel"/>.
        /// </summary>
        /// <param name="finalSize">
        /// The final area within the parent that the
        /// <see cref="C1.WPF.C1DockPanel"/> should use to arrange itself and its children.
        /// </param>
        /// <returns>
        /// The actual size that is used after the
        /// <see cref="C1.WPF.C1DockPanel"/> is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            int childCount = Children.Count;
            // With LastChildFill, the last index is excluded from docking and takes the whole
            // remaining rectangle; an empty panel gives -1 and the loop never runs.
            int stopIndex = childCount -
                ((this.LastChildFill) ? 1 : 0);

            // allocatedArea is the width used on the left; together with the other three sums it
            // shrinks the free rectangle from each edge.
            double allocatedArea = 0.0;
            double sumChildSizeTop = 0.0;
            double sumChildSizeRight = 0.0;
            double sumChildSizeBottom = 0.0;

            for (int i = 0; i < childCount; i++)
            {
                UIElement child = Children[i];
                if (child != null)
                {
                    var childSize = child.DesiredSize;

                    // The rectangle starts as all remaining space; the switch below narrows it to
                    // the child's desired size on its docked side.
                    var childArea = new Rect(
                        allocatedArea,                         // X
                        sumChildSizeTop,                       // Y
                        Math.Max(0.0, finalSize.Width - (allocatedArea + sumChildSizeRight)),  // Width
                        Math.Max(0.0, finalSize.Height - (sumChildSizeTop + sumChildSizeBottom))); // Height

                    // The last child is given all of the remaining space always, no need to
                    // do calculations below (unless we are not being LastChildFill)
                    if (i < stopIndex)
                    {
                        switch (this.GetDock(child))
                        {
                            case Dock.Left:
                                allocatedArea += childSize.Width;
                                childArea.Width = childSize.Width;
                                break;

                            case Dock.Top:
                                sumChildSizeTop += childSize.Height;

                                childArea.Height = childSize.Height;
                                break;

                            case Dock.Right:
                                sumChildSizeRight += childSize.Width;
                                // Right and Bottom children are placed against the far edge,
                                // moving inward as more are added, and clamped so they never start
                                // at a negative position.
                                childArea.X = Math.Max(0.0, finalSize.Width - sumChildSizeRight);
                                childArea.Width = childSize.Width;
                                break;

                            case Dock.Bottom:
                                sumChildSizeBottom += childSize.Height;
                                childArea.Y = Math.Max(0.0, finalSize.Height - sumChildSizeBottom);
                                childArea.Height = childSize.Height;
                                break;

                            default:
                                break;
                        }
                    }

                    // Every child is arranged, including ones without space left, which get a
                    // zero-sized rectangle.
                    child.Arrange(childArea);
                }
            }

            // The panel always takes the full final size it was given, whatever its children use.
            return finalSize;
        }




        /// <summary>
        /// Initializes a new instance of the <see cref="C1.WPF.C1DockPanel"/> class.
        /// </summary>
        public C1DockPanel()
        {
            SetCustomDefaultValues();
        }
    }
}
