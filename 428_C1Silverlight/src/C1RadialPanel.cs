using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.Silverlight
{
    /// <summary>
    /// Represents a panel which arranges its children in a radial manner instead of the 
    /// horizontal/vertical manner used for the <see cref="Panel"/> class.
    /// </summary>
    public class C1RadialPanel : Panel
    {
        // Static data

        #region attached properties

        /// <summary>
        /// The property definition for the ArcRelativeRadius attached property.
        /// </summary>
        public static readonly DependencyProperty ArcRelativeRadiusProperty =
            DependencyProperty.RegisterAttached("ArcRelativeRadius", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(1.0));

        /// <summary>
        /// The property definition for the ArcThickness attached property.
        /// </summary>
        public static readonly DependencyProperty ArcThicknessProperty =
            DependencyProperty.RegisterAttached("ArcThickness", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(0.0));

        /// <summary>
        /// The property definition for the ArcSegmentDefinition attached property.
        /// </summary>
        public static readonly DependencyProperty ArcSegmentDefinitionProperty =
            DependencyProperty.RegisterAttached("ArcSegmentDefinition", typeof(ArcSegmentDef), typeof(C1RadialPanel), new PropertyMetadata(null));

        /// <summary>
        /// The property definition for the Angle attached property.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.RegisterAttached("Angle", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(double.NaN));

        #endregion

        #region dependency properties

        /// <summary>
        /// The property definition for the <see cref="StartAngle"/> property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(0.0, OnStartAnglePropertyChanged));

        /// <summary>
        /// The property definition for the <see cref="EndAngle"/> property.
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register("EndAngle", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(360.0, OnEndAnglePropertyChanged));

        /// <summary>
        /// The property definition for the <see cref="RotateChildren"/> property.
        /// </summary>
        public static readonly DependencyProperty RotateChildrenProperty =
            DependencyProperty.Register("RotateChildren", typeof(bool), typeof(C1RadialPanel), new PropertyMetadata(true, OnRotateChildrenPropertyChanged));
        #endregion

        // Member vars
        private bool _setAngles = false;
        private ItemsControl _parentItemsControl;
        private C1RadialMenu _parentMenu;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialPanel"/> class.
        /// </summary>
        public C1RadialPanel()
        {
            SetCustomDefaultValues();
        }

        #region ArcRelativeRadius

        /// <summary>
        /// Gets the C1RadialMenu.ArcRelativeRadius property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        public static double GetArcRelativeRadius(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcRelativeRadiusProperty);
        }

        /// <summary>
        /// Sets the C1RadialMenu.ArcRelativeRadius property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        /// <param name="value">The new value for the attached property.</param>
        public static void SetArcRelativeRadius(DependencyObject obj, double value)
        {
            obj.SetValue(ArcRelativeRadiusProperty, value);
        }

        #endregion ArcRelativeRadius

        #region ArcThickness

        /// <summary>
        /// Gets the C1RadialMenu.ArcThickness property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        public static double GetArcThickness(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcThicknessProperty);
        }

        /// <summary>
        /// Sets the C1RadialMenu.ArcThickness property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        /// <param name="value">The new value for the attached property.</param>
        public static void SetArcThickness(DependencyObject obj, double value)
        {
            obj.SetValue(ArcThicknessProperty, value);
        }

        #endregion ArcThickness

        #region ArcSegmentDefinition

        /// <summary>
        /// Gets the C1RadialMenu.ArcSegmentDefinition property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        public static ArcSegmentDef GetArcSegmentDefinition(DependencyObject obj)
        {
            return (ArcSegmentDef)obj.GetValue(ArcSegmentDefinitionProperty);
        }

        /// <summary>
        /// Sets the C1RadialMenu.ArcSegmentDefinition property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        /// <param name="value">The new value for the attached property.</param>
        public static void SetArcSegmentDefinition(DependencyObject obj, ArcSegmentDef value)
        {
            obj.SetValue(ArcSegmentDefinitionProperty, value);
        }

        #endregion ArcSegmentDefinition

        #region Angle

        /// <summary>
        /// Gets the C1RadialMenu.Angle property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        public static double GetAngle(DependencyObject obj)
        {
            return (double)obj.GetValue(AngleProperty);
        }

        /// <summary>
        /// Sets the C1RadialMenu.Angle property.  This property is attached to
        /// the <see cref="C1RadialPanel"/> of the C1RadialMenu. This is a dependency property.
        /// </summary>
        /// <param name="obj"><see cref="DependencyObject"/> for attached property.</param>
        /// <param name="value">The new value for the attached property.</param>
        public static void SetAngle(DependencyObject obj, double value)
        {
            obj.SetValue(AngleProperty, value);
        }

        #endregion Angle

        #region Overrides
        /// <summary>
        /// Contains the code necessary to arrange a <see cref="C1RadialPanel"/>.
        /// </summary>
        /// <param name="finalSize">
        /// The total area that the parent element has allowed the 
        /// <see cref="C1RadialPanel"/> to occupy. It is the final size that the 
        /// <see cref="C1RadialPanel"/> has to work with.
        /// </param>
        /// <returns>Actually used spaced.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Call the private method to arrange the arcs.
            ArrangeChildren(finalSize.Width, finalSize.Height);
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Contains the code necessary to measure a <see cref="C1RadialPanel"/>.
        /// </summary>
        /// <param name="availableSize">
        /// A maximum size that should not be exceeded.
        /// </param>
        /// <returns>
        /// The size needed by the <see cref="C1RadialPanel"/>.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Make all elements measure themselves.
            foreach (UIElement child in Children)
            {
                //Analysis disable once MethodHasAsyncOverload
                child.Measure(availableSize);
                // The template is re-applied on every measure so that style changes made at
                // runtime take effect.
                var item = child as C1RadialMenuItem;

                // React on style changes at runtime.
                if (item != null)
                    item.OnApplyTemplate();
            }

            // Call the base function last.
            return base.MeasureOverride(availableSize);
        }
        #endregion Overrides

        #region Arrangement

        /// <summary>
        /// Calculates the radii of the arc segments representing the ring entries and the
        /// sector angles of the children to be arranged.
        /// </summary>
        /// <param name="availableWidth">Available width for arranging the items.</param>
        /// <param name="availableHeight">Available height for arranging the items.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void ArrangeChildren(double availableWidth, double availableHeight)
        {
            // Get the actual width and height based on the available size.
            double factor = Math.Min(availableWidth, availableHeight);
            // The panel is a circle that fits the smaller side of the area. For example, 300 by
            // 200 gives a radius of 100.
            double normalizedRadius = factor * 0.5;

            // Don't arrange anything if SL lets the panel show in no space at all..
            if (normalizedRadius <= 0)
                return;

            // Prepare arc radius data.
            double actualWidth = (ParentItemsControl != null) ? GetArcThickness(ParentItemsControl) : 0;

            Debug.Assert(actualWidth >= 0.0, "Width must not be 0 or negative!");
            Debug.Assert(actualWidth <= normalizedRadius, "Innermost ring radius might not be greater than normalized radius (" + normalizedRadius + ")!");

            // The ring radius is scaled from the owner's ArcRelativeRadius, where 1.0 means the
            // full radius.
            var relToMax = (ParentItemsControl != null) ? GetArcRelativeRadius(ParentItemsControl) : 1.0;
            var autoRadius = normalizedRadius * relToMax;

            // Prepare arc count data.
            UIElementCollection items = Children;
            int itemCount = items.Count;
            int maxSectorCount = -1;
            List<UIElement> elements = new List<UIElement>(itemCount);
            int numSetItems = 0;

            // Get child product sum. We assume that every child has the same size.
            for (int i = 0; i < itemCount; i++)
            {
                // A child that is not a FrameworkElement becomes null here, and the Visibility
                // read below then throws.
                var element = items[i] as FrameworkElement;

                // Store item count already requiring special placement.
                if (element.Visibility == Visibility.Collapsed)
                    continue;

                // Children with their own Angle are not counted as slots when the slot count falls
                // back to the child count.
                if (!double.IsNaN(GetAngle(element)))
                    numSetItems++;

                var item = element as C1RadialMenuItem ?? element.DataContext as C1RadialMenuItem;

                if (item != null)
                {
                    // Get maximum number of items for this page.
                    if (i == 0)
                    {
                        // Only the first child is used to find the sector count, so all children
                        // are assumed to belong to the same parent.
                        ItemsControl itemsControl = item.ParentItem;

                        if (itemsControl is C1RadialMenu)
                            maxSectorCount = ((C1RadialMenu)itemsControl).SectorCount;
                        else
                            maxSectorCount = ((C1RadialMenuItem)itemsControl).SectorCount;
                    }

                    // Get display index for placing element at specific position.
                    if (item.DisplayIndex >= 0)
                    {
                        // A DisplayIndex pins the child to that slot, and earlier slots are padded
                        // with fillers. A later child with the same index overwrites the earlier
                        // one.
                        int postIndex = item.DisplayIndex;

                        // Fill empty to the front.
                        FillEmptyPlaces(elements, postIndex);

                        // A child without display index already in this slot moves to the end.
                        var displaced = elements[postIndex] as FrameworkElement;
                        var displacedItem = displaced == null ? null : displaced as C1RadialMenuItem ?? displaced.DataContext as C1RadialMenuItem;
                        if (displaced != null && items.Contains(displaced) && (displacedItem == null || displacedItem.DisplayIndex < 0))
                            elements.Add(displaced);

                        // add element into the list.
                        elements[postIndex] = element;
                        continue;
                    }
                }

                // Put these elements at the end.
                elements.Add(element);
            }

            // Fill tail with empty places.
            itemCount = (maxSectorCount >= 0) ? maxSectorCount : elements.Count - numSetItems;
            // The list is padded up to index itemCount, so it ends with itemCount + 1 entries. For
            // example, a sector count of 8 gives 9 entries.
            FillEmptyPlaces(elements, itemCount);

            // Arrange elements on the dial. Algorithm based on 
            // http://en.wikipedia.org/wiki/NURBS_circle, last point.
            const double epsilon = 0.5;
            int angleId = 0;

            // Determine our start and end angles, just in case there was an error
            double offsetAngle = StartAngle;
            double endAngle = EndAngle;

            // This swaps the two angles without a temporary. For example, start 270 and end 90
            // become 90 and 270.
            if (offsetAngle > endAngle)
            {
                offsetAngle += endAngle;
                endAngle = offsetAngle - endAngle;
                offsetAngle -= endAngle;
            }

            // Determine the sweepAngle, and don't allow it to be 0 even if the start and end are the same.
            double sweepAngle = endAngle - offsetAngle;

            // Equal start and end angles mean a full circle rather than a zero sweep.
            if (sweepAngle == 0)
                sweepAngle = 360;

            // Calculate the angle in degrees, and make sure we don't 'divide by zero'
            double dialAngle = sweepAngle / Math.Max(itemCount, 2);

            // Calculate angle in radians to be used for placement.
            double dialAngleRadians = ToRadians(dialAngle * 0.5);																			// w
            // Half a degree is taken off each side so neighbouring expand arcs do not touch. The
            // check arc gives up twice as much.
            double dialAngleRadiansEpsilon = ToRadians(dialAngle * 0.5 - epsilon);															// w - e
            double dialAngleRadians2Epsilon = ToRadians(dialAngle * 0.5 - epsilon * 2.0);													// w - 2e

            // Set rotate property once prior to loop.
            bool rotateChildren = RotateChildren;

            // cy and cx are the half-chord of one sector in the item's local frame. For example, a
            // radius of 100 with 45-degree sectors gives a half-angle of 22.5, so cy is about 92.4
            // and cx is about 38.3.
            double cy = normalizedRadius * Math.Cos(dialAngleRadians);
            double cx = normalizedRadius * Math.Sin(dialAngleRadians);
            double cx2 = cx * 2;
            
            // Arrange elements on the arc.
            for (int inf = 0; inf < elements.Count; inf++)
            {
                UIElement item = elements[inf];
                
                // 'Empty places' need not to be arranged nor rotated in our implementation.
                if (item == null)
                {
                    // An empty slot still uses up an angle, so later items keep their places.
                    angleId++;
                    continue;
                }

                // Get special angle from DP.x
                double angle = GetAngle(item);

                // Calculate angle if it wasn't set before.
                if (double.IsNaN(angle))
                {
                    // Only children without an Angle advance angleId, so children with an explicit
                    // angle do not shift the others.
                    angle = offsetAngle + dialAngle * angleId;
                    angleId++;
                }

                // Set all values of the item. It might not be a menu item, so use angle attached property instead.
                var mi = item as C1RadialMenuItem;
                var ci = mi as C1RadialColorItem;
                double expandAreaThickness = 0;

                if (mi != null)
                {
                    // These are all written where possible to enhance performance:
                    mi.Angle = angle;
                    // The sector rotates about the circle's centre, which sits at (0, cx) in the
                    // item's frame. The outer arc runs from (cy, 0) to (cy, 2cx).
                    mi.CenterPoint = new Point(0, cx);
                    mi.OuterArc.Size = new Size(normalizedRadius, normalizedRadius);
                    mi.OuterArc.StartPoint = new Point(cy, 0);
                    mi.OuterArc.EndPoint = new Point(cy, cx2);//bottum y

                    expandAreaThickness = mi.ExpandAreaThickness;
                    // Colour items get the full half-angle so their swatches leave no gaps between
                    // them.
                    FillArcDef(mi.ExpandArc, normalizedRadius - expandAreaThickness * 0.5, cx, ci == null ? dialAngleRadiansEpsilon : dialAngleRadians);
                    FillArcDef(mi.CheckArc, normalizedRadius - expandAreaThickness - 4, cx, dialAngleRadians2Epsilon);
                }
                else if (_setAngles)
                {
                    // Only non-menu children get the attached Angle, and only when
                    // SetExplicitAngles is on.
                    SetAngle(item, angle);
                }

                // if the child inside this Arc is a ColorItem, then
                // adjust the radius and center of the ARC
                if (ci != null)
                {
                    // From here on, actualWidth and autoRadius are overwritten for every later
                    // child in the loop as well.
                    actualWidth = normalizedRadius * 0.35;
                    autoRadius = normalizedRadius - expandAreaThickness - 2;
                }

                // Set the arc segment definition.
                var asd = new ArcSegmentDef();
                FillArcDef(asd, autoRadius - actualWidth * 0.5, cx, dialAngleRadians);
                SetArcSegmentDefinition(item, asd);

                // Set the arc thickness for the item.
                SetArcThickness(item, actualWidth);

                // Arrange children.
                if (rotateChildren)
                {
                    var rt = new RotateTransform();
                    rt.CenterX = 0;
                    rt.CenterY = cx;
                    rt.Angle = angle;
                    item.RenderTransform = rt;
                    // The item's local origin is placed at the panel centre, offset up by cx. The
                    // rotation then turns it about the centre by the given angle.
                    item.Arrange(new Rect(availableWidth * 0.5, availableHeight * 0.5 - cx, normalizedRadius, cx2));
                }
                else
                {
                    // Calculate position for radial positioning.
                    double rad = ToRadians(angle);
                    // Without rotation, the item is centred on a point at half the radius, in the
                    // direction of its angle.
                    double x = (normalizedRadius * 0.5) * Math.Cos(rad);
                    double y = (normalizedRadius * 0.5) * Math.Sin(rad);
                    item.Arrange(new Rect(x + availableWidth * 0.5 - item.DesiredSize.Width * 0.5, y + availableHeight * 0.5 - item.DesiredSize.Height * 0.5, item.DesiredSize.Width, item.DesiredSize.Height));
                }

            } //foreach
        } //function

        /// <summary>
        /// Fills the gap with empty placed <see cref="C1RadialMenuItem"/>s.
        /// </summary>
        /// <param name="elements">List of elements of the control</param>
        /// <param name="maxIndex">Maximum elements that needs to be rendered</param>
        private void FillEmptyPlaces(List<UIElement> elements, int maxIndex)
        {
            C1RadialMenu parentMenu = ParentMenu;

            // When no menu is available (should never be the case in reality), fill capacity with null values.
            if (parentMenu == null)
            {
                while (elements.Count <= maxIndex)
                    elements.Add(null);
            }
            else
            {
                // When there is a parent menu, we may use empty items to fill count.
                while (elements.Count <= maxIndex)
                {
                    var filler = new C1RadialMenuItem();
                    filler.IsEnabled = false;
                    filler.AccentBrush = parentMenu.AccentBrush;
                    elements.Add(filler);
                }
            }
        }

        /// <summary>
        /// The arc spans from -radians to +radians, mirrored about centerY. The start point is (r
        /// cos a, centerY - r sin a), and the end point is that point moved down by 2 r sin a.
        /// </summary>
        private static void FillArcDef(ArcSegmentDef arcDef, double radius, double centerY, double radians)
        {
            var x = radius * Math.Cos(radians);
            var y = radius * Math.Sin(radians);

            arcDef.StartPoint = new Point(x, centerY - y);
            arcDef.EndPoint =  new Point(x, arcDef.StartPoint.Y + y * 2);
            arcDef.Size =new Size(radius, radius);
        }

        /// <summary>
        /// Returns angle in radiant.
        /// </summary>
        /// <param name="degrees">Input angle in degrees.</param>
        /// <returns>Radians.</returns>
        private static double ToRadians(double degrees)
        {
            return (Math.PI / 180.0) * degrees;
        }
        #endregion Arrangement

        /// <summary>
        /// The owner is cached on first lookup, so it is not looked up again for later arranges.
        /// </summary>
        private ItemsControl ParentItemsControl
        {
            get
            {
                if (_parentItemsControl == null)
                    _parentItemsControl = ItemsControl.GetItemsOwner(this);

                return _parentItemsControl;
            }
        }

        /// <summary>
        /// The menu is the owner itself, or the owning item's Menu for nested rings. It is cached
        /// once found.
        /// </summary>
        private C1RadialMenu ParentMenu
        {
            get
            {
                if (_parentMenu == null && ParentItemsControl != null)
                {
                    _parentMenu = ParentItemsControl as C1RadialMenu;

                    if (_parentMenu == null && ParentItemsControl is C1RadialMenuItem)
                        _parentMenu = ((C1RadialMenuItem)ParentItemsControl).Menu;
                }

                return _parentMenu;
            }
        }

        /// <summary>
        /// Gets or sets whether the Angle attached property is set on children
        /// that are not <see cref="C1RadialMenuItem"/>s.
        /// </summary>
        public bool SetExplicitAngles
        {
            get
            {
                return _setAngles;
            }

            set
            {
                _setAngles = value;
            }
        }

        private void SetCustomDefaultValues()
        {
        }

        #region public properties

        /// <summary>
        /// Determines at what angle the arrangement on the ring should start.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        private static void OnStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1RadialPanel;

            // Get new value.
            var oldValue = (double)e.OldValue;
            var newValue = (double)e.NewValue;

            // Recalculate if something was changed.
            if (newValue != oldValue)
                panel.InvalidateMeasure();
        }

        /// <summary>
        /// Determines at what angle the arrangement ends.
        /// 
        /// Angles are defined clockwise, starting at the east direction angle of 0.
        /// </summary>
        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        private static void OnEndAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1RadialPanel;

            // Get new value.
            var oldValue = (double)e.OldValue;
            var newValue = (double)e.NewValue;

            // Recalculate if something was changed.
            if (newValue != oldValue)
                panel.InvalidateMeasure();
        }

        /// <summary>
        /// Allows user to determine whether panel children should be rotated. Might be useful, when 
        /// using custom item styles/templates. This is a dependency property.
        /// </summary>
        public bool RotateChildren
        {
            get { return (bool)GetValue(RotateChildrenProperty); }
            set { SetValue(RotateChildrenProperty, value); }
        }

        private static void OnRotateChildrenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as C1RadialPanel;

            // Get new value.
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;

            // Recalculate if something was changed.
            if (newValue != oldValue)
                panel.InvalidateMeasure();
        }

        #endregion
    }
}
