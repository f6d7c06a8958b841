using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a radial panel for sorting and hosting radial menu items.
    /// </summary>
    /// <remarks>
    /// This layout panel is intended to be used for items of <see cref="C1RadialMenu"/> and other <see cref="C1RadialMenuItem"/>.
    /// Each direct child of this panel implements a path that is specified either explicitly or automatically,
    /// depending on its type and position in the panel.
    /// </remarks>
    public class C1RadialPanel : Panel
    {
        #region members

        /// <summary>
        /// Identifies the ArcRelativeRadius attached dependency property.
        /// </summary>
        public static readonly DependencyProperty ArcRelativeRadiusProperty =
            DependencyProperty.RegisterAttached("ArcRelativeRadius", typeof(double), typeof(C1RadialPanel),
                new PropertyMetadata(1d) // relative radius is an automatic calculation of the sectors' radius determined by the contained items and their settings.
            );

        /// <summary>
        /// Identifies the ArcThickness attached dependency property.
        /// </summary>
        public static readonly DependencyProperty ArcThicknessProperty =
            DependencyProperty.RegisterAttached("ArcThickness", typeof(double), typeof(C1RadialPanel),
                new PropertyMetadata(0.0)
            );

        /// <summary>
        /// Identifies the ArcSegmentDefinition attached dependency property.
        /// </summary>
        public static readonly DependencyProperty ArcSegmentDefinitionProperty =
            DependencyProperty.RegisterAttached("ArcSegmentDefinition", typeof(ArcSegmentDef), typeof(C1RadialPanel),
                new PropertyMetadata(null)
            );

        /// <summary>
        /// Identifies the Angle attached dependency property.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.RegisterAttached("Angle", typeof(double), typeof(C1RadialPanel),
                new PropertyMetadata(Double.NaN)
            );

        /// <summary>
        /// Backing field for SetExplicitAngles; when true, arrange writes the computed Angle onto
        /// children that are not C1RadialMenuItem.
        /// </summary>
        Boolean _setAngles;
        ItemsControl _parentItemsControl;
        C1RadialMenu _parentMenu;

        #endregion

        #region public

        /// <summary>
        /// Gets or sets a value indicating whether to set <see cref="C1RadialPanel.AngleProperty"/> attribute for items depending on their computed angles or just size and arc to arcs.
        /// </summary>
        public bool SetExplicitAngles
        {
            get { return _setAngles; }
            set { _setAngles = value; }
        }

        #endregion public

        #region static

        /// <summary>
        /// Gets value of <see cref="ArcRelativeRadiusProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double GetArcRelativeRadius(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcRelativeRadiusProperty);
        }

        /// <summary>
        /// Sets <see param="value"/> to <see cref="ArcRelativeRadiusProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetArcRelativeRadius(DependencyObject obj, double value)
        {
            obj.SetValue(ArcRelativeRadiusProperty, value);
        }

        /// <summary>
        /// Gets value of <see cref="ArcThicknessProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double GetArcThickness(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcThicknessProperty);
        }

        /// <summary>
        /// Sets <see param="value"/> to <see cref="ArcThicknessProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetArcThickness(DependencyObject obj, double value)
        {
            obj.SetValue(ArcThicknessProperty, value);
        }

        /// <summary>
        /// Gets value of <see cref="ArcSegmentDefinitionProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ArcSegmentDef GetArcSegmentDefinition(DependencyObject obj)
        {
            return (ArcSegmentDef)obj.GetValue(ArcSegmentDefinitionProperty);
        }

        /// <summary>
        /// Sets <see param="value"/> to <see cref="ArcSegmentDefinitionProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetArcSegmentDefinition(DependencyObject obj, ArcSegmentDef value)
        {
            obj.SetValue(ArcSegmentDefinitionProperty, value);
        }

        /// <summary>
        /// Gets value of <see cref="AngleProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double GetAngle(DependencyObject obj)
        {
            return (double)obj.GetValue(AngleProperty);
        }

        /// <summary>
        /// Sets <see param="value"/> to <see cref="AngleProperty"/> attached property.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetAngle(DependencyObject obj, double value)
        {
            obj.SetValue(AngleProperty, value);
        }

        #endregion static

        #region panel override API

        /// <summary>
        /// Content arrangement.
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            ArrangeChildren(finalSize.Width, finalSize.Height);
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Content measurement.
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // keep this method simple to allow user to use any desired radial panel children
            foreach (var child in Children)
            {
                child.Measure(availableSize);
            }
            
            var finalSize = base.MeasureOverride(availableSize);
            return finalSize;
        }

        #endregion panel override API

        #region private

        // Arranges radial items.
        private void ArrangeChildren(double availableWidth, double availableHeight)
        {
            // The panel radius is half the smaller side, so for 300 by 200 it is 100 and the
            // layout stays circular.
            var availableRadius = System.Math.Min(availableWidth, availableHeight) * 0.5;

            // don't work with empty canvas
            if (availableRadius <= 0)
                return;

            // relative geometry of the panel's content
            var thickness = ParentItemsControl != null ? GetArcThickness(ParentItemsControl) : (double)0; // = 0 - items fully overlapped
            // With no items owner the relative radius is 1, so arcs use the full available radius.
            var radius = availableRadius * (ParentItemsControl != null ? GetArcRelativeRadius(ParentItemsControl) : 1); // = 1 - radius = maximum radius for this available size

            var children = Children;

            // explicitly measured visible children
            var sectorCount = children.Count;
            // Stays -1 unless the first child is a menu item; then the owner's SectorCount fixes
            // the number of sectors.
            var sectorCapableCount = -1;
            var sortedVisibleChildren = new List<UIElement>(sectorCount);
            var measuredCount = 0;

            // measure visible children
            for (var i = 0; i < sectorCount; i++)
            {
                // The as cast gives null for a child that is not a FrameworkElement, and reading
                // Visibility then throws.
                var element = children[i] as FrameworkElement;

                // measure visible children
                if (element.Visibility == Visibility.Collapsed)
                    continue;

                // measure children explicit angles
                if (!Double.IsNaN(GetAngle(element)))
                    measuredCount++;

                // detect sector strict count
                var itemAsMenuItem = element as C1RadialMenuItem ?? element.DataContext as C1RadialMenuItem;
                if (itemAsMenuItem != null)
                {
                    // Only child 0 reads SectorCount, so if the first child is collapsed or not a
                    // menu item the count comes from the visible children.
                    if (i == 0)
                    {
                        var itemsOwner = itemAsMenuItem.ParentItem;
                        // The owner is cast straight to C1RadialMenuItem when it is not a menu, so
                        // any other owner type throws here.
                        if (itemsOwner is C1RadialMenu)
                            sectorCapableCount = ((C1RadialMenu)itemsOwner).SectorCount;
                        else
                            sectorCapableCount = ((C1RadialMenuItem)itemsOwner).SectorCount;
                    }

                    // measure displayIndex
                    var displayIndex = itemAsMenuItem.DisplayIndex;
                    // Items with DisplayIndex take a fixed slot and the list is padded up to it; a
                    // later child with the same index replaces the earlier one.
                    if (displayIndex >= 0)
                    {
                        FillEmptyPlaces(sortedVisibleChildren, displayIndex);
                        // A child without display index already in this slot moves to the end.
                        var displaced = sortedVisibleChildren[displayIndex] as FrameworkElement;
                        var displacedItem = displaced == null ? null : (displaced as C1RadialMenuItem) ?? (displaced.DataContext as C1RadialMenuItem);
                        if (displaced != null && children.Contains(displaced) && (displacedItem == null || displacedItem.DisplayIndex < 0))
                            sortedVisibleChildren.Add(displaced);
                        sortedVisibleChildren[displayIndex] = element;
                        continue;
                    }
                }

                // put directly to the measurement queue
                sortedVisibleChildren.Add(element);
            }

            // number of radial items' spaces around the panel
            sectorCount = (sectorCapableCount >= 0) ? sectorCapableCount : sortedVisibleChildren.Count - measuredCount;
            // Children with an explicit Angle do not use a slot, so they are left out of the
            // count. The list is then padded so every sector has an entry.
            FillEmptyPlaces(sortedVisibleChildren, sectorCount);

            // angles
            var at = 0;
            var startAngle = StartAngle;
            var endAngle = EndAngle;
            // Add-and-subtract swap so that startAngle is never above endAngle.
            if (startAngle > endAngle)
            {
                // swap start and end angle if necessary
                startAngle = startAngle + endAngle;
                endAngle = startAngle - endAngle;
                startAngle = startAngle - endAngle;
            }
            var deltaAngle = endAngle - startAngle;

            // Equal start and end angles mean a full circle rather than a zero-width fan.
            if (deltaAngle == 0)
                deltaAngle = 360.0; // Set default delta

            // At least two sectors are assumed, so one child gets half the span: 360 gives 180
            // degrees, not a full circle. Four sectors over 360 give 90 each.
            var angle = deltaAngle / Math.Max(sectorCount, 2);
            var radianAngle = ToRadians(angle * 0.5);
            // The expand and check arcs are narrowed by 0.5 and 1 degree per side, leaving gaps
            // between neighbours.
            var radianExpandAngle = ToRadians(angle * 0.5 - 0.5);
            var radianCheckAngle = ToRadians(angle * 0.5 - 1.0);

            var rotateChildren = RotateChildren;

            // geometry relative to the radial item type and sector where it's placed
            var xOffset0 = availableRadius * Math.Cos(radianAngle);
            var yOffset0 = availableRadius * Math.Sin(radianAngle);
            var yWidth = yOffset0 * 2;

            // arrange snapping items
            for (var i = 0; i < sortedVisibleChildren.Count; i++)
            {
                UIElement element = sortedVisibleChildren[i];

                // skipping elements reserved to maintain angles
                if (element == null)
                {
                    // A null slot is padding with no parent menu. It still advances the angle
                    // index, so reserved places stay empty.
                    at++;
                    continue;
                }

                var childAngle = GetAngle(element);
                // Only children without an explicit Angle use and advance the running slot index.
                if (Double.IsNaN(childAngle))
                {
                    childAngle = startAngle + angle * at;
                    at++;
                }

                var asItem = element as C1RadialMenuItem;
                var asColorItem = asItem as C1RadialColorItem;
                var expandAreaThickness = 0.0;

                // prepare item attached parameters
                if (asItem != null)
                {
                    asItem.Angle = childAngle;
                    // Item geometry is local to the sector, with the center at (0, yOffset0) and
                    // the outer arc spanning the sector's chord at full radius.
                    asItem.CenterPoint = new Point(0, yOffset0);
                    asItem.OuterArc.Size = new Size(availableRadius, availableRadius);
                    asItem.OuterArc.StartPoint = new Point(xOffset0, 0);
                    asItem.OuterArc.EndPoint = new Point(xOffset0, yWidth);

                    expandAreaThickness = asItem.ExpandAreaThickness;
                    // Color items keep the full half-angle for the expand arc; other items lose
                    // half a degree per side.
                    FillArcDef(asItem.ExpandArc, availableRadius - expandAreaThickness * 0.5, yOffset0, (asColorItem != null) ? radianAngle : radianExpandAngle);
                    // The check arc sits 4 pixels inside the expand area.
                    FillArcDef(asItem.CheckArc, availableRadius - expandAreaThickness - 4, yOffset0, radianCheckAngle);
                    
                }
                else if (_setAngles)
                {
                    SetAngle(element, childAngle);
                }

                // Color items override thickness and radius, and since these locals are not reset,
                // every later child in this pass uses them too.
                if (asColorItem != null)
                {
                    thickness = availableRadius * 0.35;
                    radius = availableRadius - expandAreaThickness - 2;
                }

                // attached DO parameters used for rendering anyway
                var arc = new ArcSegmentDef();
                // The arc runs along the middle of the ring, half its thickness inside the outer
                // radius.
                FillArcDef(arc, radius - thickness * 0.5, yOffset0, radianAngle);
                SetArcSegmentDefinition(element, arc);

                SetArcThickness(element, thickness);

                if (rotateChildren)
                {
                    // arrange and apply render transform (alike to canvas)
                    var child = new RotateTransform();
                    child.CenterX = 0;
                    child.CenterY = yOffset0;
                    child.Angle = childAngle;

                    element.RenderTransform = child;
                    // The child is placed with its center-point edge at the panel center and
                    // rotated about (0, yOffset0), which makes the sector fan out from the middle.
                    element.Arrange(new Rect(availableWidth * 0.5, availableHeight * 0.5 - yOffset0, element.DesiredSize.Width, yWidth));
                }
                else
                {
                    // arrange without render transform (alike to stack panel)
                    var anglePlace = ToRadians(childAngle);
                    // Without rotation the child is centered at half the radius along its angle,
                    // with zero degrees pointing right and angles growing clockwise.
                    var xPlace = (availableWidth * 0.5) + availableRadius * 0.5 * Math.Cos(anglePlace);
                    var yPlace = (availableHeight * 0.5) + availableRadius * 0.5 * Math.Sin(anglePlace);
                    element.Arrange(new Rect(
                        xPlace - element.DesiredSize.Width * 0.5, yPlace - element.DesiredSize.Height * 0.5,
                        element.DesiredSize.Width, element.DesiredSize.Height));
                }
            }
        }

        /// <summary>
        /// Pads the list so that maxIndex is a valid index. Under a menu, disabled items using the
        /// menu's accent brush fill the gaps; otherwise null placeholders do.
        /// </summary>
        private void FillEmptyPlaces(List<UIElement> elements, int maxIndex)
        {
            var Menu = ParentMenu;
            if (Menu != null)
            {
                while (elements.Count <= maxIndex)
                {
                    var item = new C1RadialMenuItem();
                    item.IsEnabled = false;
                    item.AccentBrush = Menu.AccentBrush;
                    elements.Add(item);
                }
            }
            else
            {
                while (elements.Count <= maxIndex)
                {
                    elements.Add(null);
                }
            }
        }

        private static void FillArcDef(ArcSegmentDef arcDef, double radius, double centerY, double radians)
        {
            // The arc ends are mirrored about centerY at the given half-angle, so the chord is
            // vertical at x = radius * cos.
            double xOffset = radius * Math.Cos(radians);
            double yOffset = radius * Math.Sin(radians);
            arcDef.StartPoint = new Point(xOffset, centerY - yOffset);
            arcDef.EndPoint = new Point(xOffset, arcDef.StartPoint.Y + yOffset * 2);
            arcDef.Size = new Size(radius, radius);
        }

        private static double ToRadians(double degrees)
        {
            // Degrees to radians, pi / 180.
            return 0.0174532925199433 * degrees;
        }

        private ItemsControl ParentItemsControl
        {
            get
            {
                // Resolved once and cached, so a panel moved to another items owner keeps the
                // first owner.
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
                // For a nested menu item the owning menu is read through Menu and cached once
                // found.
                if (_parentMenu == null && ParentItemsControl != null)
                {
                    _parentMenu = ParentItemsControl as C1RadialMenu;
                    if (_parentMenu == null && (ParentItemsControl is C1RadialMenuItem))
                    {
                    	_parentMenu = ((C1RadialMenuItem)ParentItemsControl).Menu;
                    }
                }
                return _parentMenu;
            }
        }

        #endregion private

        // Sets properties different from XAML default property values.
        private void SetCustomDefaultValues()
        {
        }

        #region dependency properties

        /// <summary>
        /// Identifies the StartAngle dependency property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double), typeof(C1RadialPanel),
                new PropertyMetadata(0.0, OnStartAnglePropertyChanged)
            );

        /// <summary>
        /// Identifies the EndAngle dependency property.
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register("EndAngle", typeof(double), typeof(C1RadialPanel),
                new PropertyMetadata(360.0, OnEndAnglePropertyChanged)
            );

        /// <summary>
        /// Identifies the RotateChildren dependency property.
        /// </summary>
        public static readonly DependencyProperty RotateChildrenProperty =
            DependencyProperty.Register("RotateChildren", typeof(bool), typeof(C1RadialPanel),
                new PropertyMetadata(true, OnRotateChildrenPropertyChanged)
            );

        #endregion dependency properties

        #region angles

        /// <summary>
        /// Gets or sets StartAngle.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }
        private static void OnStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialPanel;
            var oldValue = (double)e.OldValue;
            var newValue = (double)e.NewValue;
            if (newValue != oldValue)
            {
                // Measure is invalidated, not just arrange, so that owners watching the panel
                // layout update as well.
                target.InvalidateMeasure(); // to apply a whole chain of invalidations of radial menu availability etc..
            }
        }

        /// <summary>
        /// Gets or sets EndAngle.
        /// </summary>
        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }
        private static void OnEndAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialPanel;
            var oldValue = (double)e.OldValue;
            var newValue = (double)e.NewValue;
            if (newValue != oldValue)
            {
                target.InvalidateMeasure(); // to apply a whole chain of invalidations of radial menu availability etc..
            }
        }

        /// <summary>
        /// Gets or sets RotateChildren.
        /// </summary>
        public bool RotateChildren
        {
            get { return (bool)GetValue(RotateChildrenProperty); }
            set { SetValue(RotateChildrenProperty, value); }
        }
        private static void OnRotateChildrenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialPanel;
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            if (newValue != oldValue)
            {
                target.InvalidateMeasure(); // to apply a whole chain of invalidations of radial menu availability etc..
            }
        }

        #endregion angles

        /// <summary>
        /// Constructor
        /// </summary>
        public C1RadialPanel()
        {
            SetCustomDefaultValues();
        }
    }
}
