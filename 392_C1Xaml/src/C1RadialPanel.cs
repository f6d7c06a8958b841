using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a panel that arranges its children in a circular pattern. 
    /// Use for creating radial menues (e.g. color or value selectors).
    /// </summary>
    /// <remarks>
    /// <para>The <see cref="C1RadialPanel"/> control is made for use in <see cref="C1RadialMenu"/>.
    /// It arranges its children on a circle excerpt where height and width parameters of panel 
    /// defines where circle must be inscribed, and start and end angles defines where to lay out 
    /// segmented sectors.</para>
    /// <para>You can use following attached properties to configure panel manually:
    /// <see cref="C1RadialPanel.ArcRelativeRadiusProperty"/>,
    /// <see cref="C1RadialPanel.ArcThicknessProperty"/>,
    /// <see cref="C1RadialPanel.ArcSegmentDefinitionProperty"/>,
    /// <see cref="C1RadialPanel.AngleProperty"/>.</para>
    /// </remarks>
    public class C1RadialPanel : Panel
    {
        #region Dependency properties declaration

        /// <summary>
        /// Identifies the ArcRelativeRadius attached property.
        /// </summary>
        public static readonly DependencyProperty ArcRelativeRadiusProperty =
            DependencyProperty.RegisterAttached("ArcRelativeRadius", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(1.0));

        /// <summary>
        /// Identifies the ArcThickness attached property.
        /// </summary>
        public static readonly DependencyProperty ArcThicknessProperty =
            DependencyProperty.RegisterAttached("ArcThickness", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the ArcSegmentDefinition attached property.
        /// </summary>
        public static readonly DependencyProperty ArcSegmentDefinitionProperty =
            DependencyProperty.RegisterAttached("ArcSegmentDefinition", typeof(ArcSegmentDef), typeof(C1RadialPanel), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the Angle attached property.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.RegisterAttached("Angle", typeof(double), typeof(C1RadialPanel), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Identifies the <see cref="C1RadialPanel.StartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register(
              "StartAngle",
              typeof(double),
              typeof(C1RadialPanel),
              new PropertyMetadata(0d, OnStartAnglePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="C1RadialPanel.EndAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register(
              "EndAngle",
              typeof(double),
              typeof(C1RadialPanel),
              new PropertyMetadata(360d, OnEndAnglePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="C1RadialPanel.RotateChildren"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RotateChildrenProperty =
            DependencyProperty.Register(
              "RotateChildren",
              typeof(bool),
              typeof(C1RadialPanel),
              new PropertyMetadata(true, OnRotateChildrenPropertyChanged));

        #endregion Dependency properties declaration

        #region Attached properties

        /// <summary>
        /// Gets a value that determines how far away from the center of panel 
        /// the arc sector must be laid out.
        /// </summary>
        /// <param name="obj">Panel child to get property value from.</param>
        /// <returns>The value of the attached <see cref="ArcRelativeRadiusProperty"/> property.</returns>
        public static double GetArcRelativeRadius(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcRelativeRadiusProperty);
        }

        /// <summary>
        /// Sets a value that determines how far away from the center of panel 
        /// the arc sector must be laid out.
        /// </summary>
        /// <param name="obj">Panel child to set property to.</param>
        /// <param name="value">Property value to set.</param>
        public static void SetArcRelativeRadius(DependencyObject obj, double value)
        {
            obj.SetValue(ArcRelativeRadiusProperty, value);
        }

        /// <summary>
        /// Gets a value that determines the thickness of arc segment.
        /// </summary>
        /// <param name="obj">Panel child to get property value from.</param>
        /// <returns>The value of the attached <see cref="ArcThicknessProperty"/> property.</returns>
        public static double GetArcThickness(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcThicknessProperty);
        }

        /// <summary>
        /// Sets a value that determines the thickness of arc segment.
        /// </summary>
        /// <param name="obj">Panel child to set property to.</param>
        /// <param name="value">Property value to set.</param>
        public static void SetArcThickness(DependencyObject obj, double value)
        {
            obj.SetValue(ArcThicknessProperty, value);
        }

        /// <summary>
        /// Gets a value that determines arc segment definition, which will be used 
        /// to lay out child element.
        /// </summary>
        /// <param name="obj">Panel child to get property value from.</param>
        /// <returns>The value of the attached <see cref="ArcSegmentDefinitionProperty"/> property.</returns>
        public static ArcSegmentDef GetArcSegmentDefinition(DependencyObject obj)
        {
            return (ArcSegmentDef)obj.GetValue(ArcSegmentDefinitionProperty);
        }

        /// <summary>
        /// Sets a value that determines arc segment definition, which will be used 
        /// to lay out child element.
        /// </summary>
        /// <param name="obj">Panel child to set property to.</param>
        /// <param name="value">Property value to set.</param>
        public static void SetArcSegmentDefinition(DependencyObject obj, ArcSegmentDef value)
        {
            obj.SetValue(ArcSegmentDefinitionProperty, value);
        }

        /// <summary>
        /// Gets position of child in angles.
        /// </summary>
        /// <param name="obj">Panel child to get property value from.</param>
        /// <returns>Angle value of the attached <see cref="AngleProperty"/> property.</returns>
        public static double GetAngle(DependencyObject obj)
        {
            return (double)obj.GetValue(AngleProperty);
        }

        /// <summary>
        /// Sets position of child in angles.
        /// </summary>
        /// <param name="obj">Panel child to set property to.</param>
        /// <param name="value">Angle value to set.</param>
        public static void SetAngle(DependencyObject obj, double value)
        {
            obj.SetValue(AngleProperty, value);
        }

        #endregion Attached properties

        #region Overrides

        /// <summary>
        /// Called to arrange and size the content of a System.Windows.Controls.Panel object.
        /// </summary>
        /// <param name="finalSize">The size that this System.Windows.Controls.Panel object should use to arrange its child elements.</param>
        /// <returns>The System.Windows.Size that represents the arranged size of this System.Windows.Controls.Panel element and its child elements.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Children are laid out here rather than by the base class; the base call only
            // supplies the returned size.
            ArrangeChildren(finalSize.Width, finalSize.Height);
            return base.ArrangeOverride(finalSize);
        }


        /// <summary>
        /// Called to supply the desired child size to the layout system.
        /// </summary>
        /// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
        /// <returns>The System.Windows.Size that represents the desired size of the System.Windows.FrameworkElement.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Each child is measured with the full available size, because ArrangeChildren reads
            // DesiredSize.Width and DesiredSize.Height to size its arrange rectangles.
            foreach (var child in Children)
            {
                child.Measure(availableSize);
            }

            return base.MeasureOverride(availableSize);
        }


        /// <summary>
        /// Lays out visible children in equal sectors between StartAngle and EndAngle on a circle
        /// inscribed in the smaller side. Returns early when the radius is zero or negative,
        /// leaving the children unarranged.
        /// </summary>
        private void ArrangeChildren(double availableWidth, double availableHeight)
        {
            // base parameters for layout (well, at least for circles)
            double radius = Math.Min(availableWidth, availableHeight) * 0.5;

            if (radius <= 0)
                return; // no space for children at all

            // Thickness and relative radius come from the owning ItemsControl, not from each
            // child. Without an owner the defaults are zero thickness and the full radius.
            var parentThickness = ParentItemsControl != null ? GetArcThickness(ParentItemsControl) : 0;
            var relativeRadius = ParentItemsControl != null ? GetArcRelativeRadius(ParentItemsControl) : 1;

            var thickness = parentThickness;
            var sectorRadius = radius * relativeRadius;

            // initial radial panel layout:
            // arrange elements on circle but don't compress them due to defined minimal sizes
            // don't use explicitly defined angles here, we'll handle them on second layout step
            var childCount = Children.Count;
            // Stays -1 unless the first child is a menu item, in which case it holds the owner's
            // SectorCount and fixes the number of sectors regardless of how many children exist.
            var itemIndex = -1;
            var elements = new List<UIElement>(childCount);
            var anglesCount = 0;
            for (int i = 0; i < childCount; i++)
            {
                // The "as" cast is not null-checked, so every child is expected to be a
                // FrameworkElement.
                var child = Children[(int)i] as FrameworkElement;
                if (child.Visibility == Windows.UI.Xaml.Visibility.Collapsed)
                    continue;

                // Children with an explicit Angle are counted so that they are left out of the
                // sector count below.
                if (!double.IsNaN(GetAngle(child)))
                    anglesCount++;

                var item = (child as C1RadialMenuItem) ?? (child.DataContext as C1RadialMenuItem);
                if (item != null)
                {
                    // The sector count is read only from the child at index 0; the owner is
                    // assumed to be either a C1RadialMenu or a C1RadialMenuItem.
                    if (i == 0)
                    {
                        var owner = item.ParentItem;
                        if (owner is C1RadialMenu)
                            itemIndex = (owner as C1RadialMenu).SectorCount;
                        else
                            itemIndex = (owner as C1RadialMenuItem).SectorCount;
                    }

                    // An item with a DisplayIndex takes that exact slot. The list is padded with
                    // placeholders up to that index, and a later item with the same DisplayIndex
                    // replaces an earlier one.
                    if (item.DisplayIndex >= 0)
                    {
                        var itemPosition = item.DisplayIndex;
                        FillEmptyPlaces(elements, itemPosition);
                        // A child without display index already in this slot moves to the end.
                        var displaced = elements[itemPosition] as FrameworkElement;
                        var displacedItem = displaced == null ? null : (displaced as C1RadialMenuItem) ?? (displaced.DataContext as C1RadialMenuItem);
                        if (displaced != null && Children.Contains(displaced) && (displacedItem == null || displacedItem.DisplayIndex < 0))
                            elements.Add(displaced);
                        elements[itemPosition] = child;
                        continue; // skip compacting layout part below, mix items in a right way
                    }
                }

                // child still may belong to parent menu item, don't want to doublecheck
                elements.Add(child);
            }

            // Example: with no SectorCount, 5 elements of which 1 has an explicit angle give 4
            // sectors. The list is then padded to at least childCount + 1 entries.
            childCount = itemIndex >= 0 ? itemIndex : (elements.Count - anglesCount);
            FillEmptyPlaces(elements, childCount);

            // calculate required sizes
            int emptyItemsCount = 0;
            double startAngle = StartAngle;
            double endAngle = EndAngle;
            // Swaps the two angles without a temporary variable, so startAngle is always the
            // smaller. Example: 270 and 90 become 90 and 270.
            if (startAngle > endAngle)
            {
                startAngle += endAngle;
                endAngle = startAngle - endAngle;
                startAngle -= endAngle;
            }

            var availableAngles = endAngle - startAngle;
            // Equal start and end angles are treated as a full circle.
            if (availableAngles == 0)
                availableAngles = 360;
            // At least two sectors are assumed, so a single item spans half the range rather than
            // the whole of it. Example: 360 degrees with 4 items gives 90 degrees per sector.
            var sectorAngle = availableAngles / Math.Max(childCount, 2);

            var halfSecongingAngle = ToRadians(sectorAngle * 0.5);
            // The check arc and arrow arcs are narrowed by 0.5 and 1 degree per half-sector so
            // that they stay inside the sector edges.
            var checkingAngle = ToRadians(sectorAngle * 0.5 - 0.5);
            var arrowAngle = ToRadians(sectorAngle * 0.5 - 1);
            var rotateChildren = RotateChildren;

            // Chord end of a sector drawn symmetric about the x axis: the sector spans from
            // (xCenter, 0) to (xCenter, yCenter2), and the circle's center sits at (0, yCenter).
            var xCenter = radius * Math.Cos(halfSecongingAngle);
            var yCenter = radius * Math.Sin(halfSecongingAngle);
            var yCenter2 = yCenter * 2;

            // arrange all non-null children around a circle excerpt
            for (var idx = 0; idx < elements.Count; idx++)
            {
                var child = elements[idx];
                // A null slot exists only when there is no parent menu. It still uses up a sector
                // position, so later items shift along the circle.
                if (child == null)
                {
                    emptyItemsCount++;
                    continue;
                }

                var childAngle = GetAngle(child);
                if (double.IsNaN(childAngle))
                {
                    // emptyItemsCount doubles as the running sector index. It is advanced both by
                    // null slots and by children placed automatically, while children with
                    // explicit angles do not advance it.
                    childAngle = startAngle + sectorAngle * emptyItemsCount;
                    emptyItemsCount++;
                }

                var radialElement = child as C1RadialMenuItem;
                var colorElement = radialElement as C1RadialColorItem;

                var expandedSectorThickness = 0.0;
                if (radialElement != null)
                {
                    radialElement.Angle = childAngle;
                    radialElement.CenterPoint = new Point(0, yCenter);
                    // Menu items get their geometry assigned directly; other children receive the
                    // Angle attached property only when SetExplicitAngles is on.
                    radialElement.OuterArc.Size = new Size(radius, radius);
                    radialElement.OuterArc.StartPoint = new Point(xCenter, 0);
                    radialElement.OuterArc.EndPoint = new Point(xCenter, yCenter2);

                    expandedSectorThickness = radialElement.ExpandAreaThickness;
                    FillArcDef(radialElement.ExpandArc, radius - expandedSectorThickness * 0.5, yCenter, colorElement == null ? checkingAngle : halfSecongingAngle);
                    // The check arc sits 4 pixels inside the expand area.
                    FillArcDef(radialElement.CheckArc, radius - expandedSectorThickness - 4, yCenter, arrowAngle);
                }
                else if (_setAngles)
                {
                    SetAngle(child, childAngle);
                }

                // Color items override thickness and radius for this child and for every child
                // that comes after it, because both variables are shared across loop iterations.
                if (colorElement != null)
                {
                    thickness = radius * 0.35;
                    sectorRadius = radius - expandedSectorThickness - 2;
                }

                // define arc geometry for child background:
                var pathDef = new ArcSegmentDef();
                // The background arc is centered on the band's midline, so radius minus half the
                // thickness.
                FillArcDef(pathDef, sectorRadius - thickness * 0.5, yCenter, halfSecongingAngle);

                SetArcSegmentDefinition(child, pathDef);
                SetArcThickness(child, thickness);

                if (rotateChildren)
                {
                    // rotate child element to make it oriented towards center
                    var transform = new RotateTransform();
                    // Rotation pivots around the circle's center, which lies at the left-middle of
                    // the child's arrange rectangle.
                    transform.CenterX = 0;
                    transform.CenterY = yCenter;
                    transform.Angle = childAngle;
                    child.RenderTransform = transform;

                    // calculating position for element arrange:
                    child.Arrange(new Rect(availableWidth * 0.5, availableHeight * 0.5 - yCenter, child.DesiredSize.Width, yCenter2));
                }
                else
                {
                    // to preserve time (not left either space or time for layout cycle) at runtime
                    // in case of elements debug view in editor use rotate transform

                    var childAngleInRadians = ToRadians(childAngle);

                    // Unrotated children are centered at half the radius along the sector's angle.
                    var xChildCenter = radius * 0.5 * Math.Cos(childAngleInRadians);
                    var yChildCenter = radius * 0.5 * Math.Sin(childAngleInRadians);
                    child.Arrange(new Rect(
                      xChildCenter + availableWidth * 0.5 - child.DesiredSize.Width * 0.5,
                      yChildCenter + availableHeight * 0.5 - child.DesiredSize.Height * 0.5,
                      child.DesiredSize.Width,
                      child.DesiredSize.Height)); // don't know but need to preserve this size :-(
                }
            }
        }

        /// <summary>
        /// Pads the list until index maxIndex is valid, so the list ends up with at least maxIndex
        /// + 1 entries. Under a menu the padding is disabled placeholder items that use the menu's
        /// accent brush; otherwise the padding is null.
        /// </summary>
        private void FillEmptyPlaces(List<UIElement> elements, int maxIndex)
        {
            var menu = this.ParentMenu;
            while (elements.Count <= maxIndex)
            {
                if (menu != null)
                {
                    var noItem = new C1RadialMenuItem() { IsEnabled = false };
                    noItem.AccentBrush = menu.AccentBrush;
                    elements.Add(noItem);
                }
                else
                {
                    elements.Add(null);
                }
            }
        }

        /// <summary>
        /// Sets an arc of the given radius that spans ±radians around the horizontal axis through
        /// centerY. End.Y equals Start.Y plus 2 times yRadius, which keeps the arc symmetric.
        /// </summary>
        private static void FillArcDef(ArcSegmentDef arcDef, double radius, double centerY, double radians)
        {
            // calculating position for arc geometry
            var xRadius = radius * Math.Cos(radians);
            var yRadius = radius * Math.Sin(radians);
            arcDef.StartPoint = new Point(xRadius, centerY - yRadius);
            arcDef.EndPoint = new Point(xRadius, arcDef.StartPoint.Y + yRadius * 2);
            arcDef.Size = new Size(radius, radius);
        }

        /// <summary>
        /// Example: 90 degrees becomes π/2.
        /// </summary>
        private static double ToRadians(double degrees)
        {
            return Math.PI / 180.0 * degrees;
        }

        #endregion Overrides

        #region Private stuff

        private ItemsControl ParentItemsControl
        {
            get
            {
                // The owner is looked up once and then cached; a panel that is later re-parented
                // keeps the old owner.
                if (_parentItemsControl == null)
                {
                    _parentItemsControl = ItemsControl.GetItemsOwner(this);
                }

                return _parentItemsControl;
            }
        }

        private C1RadialMenu ParentMenu
        {
            get
            {
                // Resolved from the owner, which is either the menu itself or a menu item's Menu.
                // A null result is not cached, so the lookup is retried on later calls.
                if (this._parentMenu == null)
                {
                    if (this.ParentItemsControl != null)
                    {
                        this._parentMenu = this.ParentItemsControl as C1RadialMenu;
                        if (this._parentMenu == null && this.ParentItemsControl is C1RadialMenuItem)
                        {
                            this._parentMenu = (this.ParentItemsControl as C1RadialMenuItem).Menu;
                        }
                    }
                }

                return this._parentMenu;
            }
        }

        /// <summary>
        /// Plain field, not a dependency property, so changing it does not invalidate the layout.
        /// </summary>
        private bool _setAngles;

        private ItemsControl _parentItemsControl;
        private C1RadialMenu _parentMenu;

        /// <summary>
        /// Gets or sets whether to write to child elements:
        /// * 'Angle' attached property on each child
        /// Off by default because of performance reasons.
        /// </summary>
        public bool SetExplicitAngles
        {
            get { return _setAngles; }
            set { _setAngles = value; }
        }

        private void SetCustomDefaultValues()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(C1RadialPanel), this);
        }

        #endregion Private stuff

        #region Properties

        /// <summary>
        /// Gets or sets the absolute start angle, measured in degrees.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        private static void OnStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialPanel panel = d as C1RadialPanel;
            double oldValue = (double)e.OldValue;
            // The values are compared so that layout is invalidated only when the value actually
            // changed. Like the other property handlers, this one assumes it is attached to a
            // C1RadialPanel.
            if ((double)e.NewValue != oldValue)
                panel.InvalidateMeasure();
        }

        /// <summary>
        /// Gets or sets the absolute end angle, measured in degrees.
        /// </summary>
        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        private static void OnEndAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialPanel panel = d as C1RadialPanel;
            double oldValue = (double)e.OldValue;
            if ((double)e.NewValue != oldValue)
                panel.InvalidateMeasure();
        }

        /// <summary>
        /// Gets or sets a value that determines whether to rotate child elements 
        /// during panel layout in a way they seems to be oriented towards panel center, 
        /// or show them in a vertical way.
        /// </summary>
        public bool RotateChildren
        {
            get { return (bool)GetValue(RotateChildrenProperty); }
            set { SetValue(RotateChildrenProperty, value); }
        }

        private static void OnRotateChildrenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialPanel panel = d as C1RadialPanel;
            bool oldValue = (bool)e.OldValue;
            if ((bool)e.NewValue != oldValue)
                panel.InvalidateMeasure();
        }

        #endregion Properties

        #region Ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialPanel"/> class.
        /// </summary>
        public C1RadialPanel()
        {
            SetCustomDefaultValues();
        }
        #endregion Ctors
    }
}
