/*
 * Lays out radial-menu children as equal wedge-shaped sectors around the panel's center.
 * MeasureOverride measures every child, then ArrangeOverride hands off to ArrangeChildren.
 * ArrangeChildren orders visible children by DisplayIndex and pads gaps through FillEmptyPlaces.
 * It then splits the StartAngle–EndAngle span into equal sectors and writes each child's angle,
 * its arc geometry (built by FillArcDef) and its placement. Arc settings travel through attached
 * properties: ArcThickness and ArcRelativeRadius are read from the owning ItemsControl, and
 * ArcSegmentDefinition, ArcThickness and optionally Angle are written back onto each child. The
 * owning ItemsControl and menu are cached in fields once found.
 */
using C1.Util.Licensing;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF
{
    public partial class C1RadialPanel
    {
        #region ** object model

        /// <summary>
        /// Multiplier on half the panel's smaller side, read from the owning ItemsControl; with the
        /// default 1 the band's outer edge lies on the panel's inscribed circle.
        /// </summary>
        public static readonly DependencyProperty ArcRelativeRadiusProperty =
          DependencyProperty.RegisterAttached("ArcRelativeRadius",
            typeof(double), typeof(C1RadialPanel),
              new PropertyMetadata((double)1));
        public static double GetArcRelativeRadius(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcRelativeRadiusProperty);
        }
        public static void SetArcRelativeRadius(DependencyObject obj, double value)
        {
            obj.SetValue(ArcRelativeRadiusProperty, value);
        }

        /// <summary>
        /// Width of the arc band, read from the owning ItemsControl (0 when there is none) and
        /// written back onto each arranged child.
        /// </summary>
        public static readonly DependencyProperty ArcThicknessProperty =
          DependencyProperty.RegisterAttached("ArcThickness",
            typeof(double), typeof(C1RadialPanel),
              new PropertyMetadata((double)0));
        public static double GetArcThickness(DependencyObject obj)
        {
            return (double)obj.GetValue(ArcThicknessProperty);
        }
        public static void SetArcThickness(DependencyObject obj, double value)
        {
            obj.SetValue(ArcThicknessProperty, value);
        }

        /// <summary>
        /// Holds the arc geometry computed for a child; a new ArcSegmentDef is assigned on every
        /// arrange pass.
        /// </summary>
        public static readonly DependencyProperty ArcSegmentDefinitionProperty =
          DependencyProperty.RegisterAttached("ArcSegmentDefinition",
            typeof(ArcSegmentDef), typeof(C1RadialPanel),
              new PropertyMetadata(null));
        public static ArcSegmentDef GetArcSegmentDefinition(DependencyObject obj)
        {
            return (ArcSegmentDef)obj.GetValue(ArcSegmentDefinitionProperty);
        }
        public static void SetArcSegmentDefinition(DependencyObject obj, ArcSegmentDef value)
        {
            obj.SetValue(ArcSegmentDefinitionProperty, value);
        }

        /// <summary>
        /// Sector angle in degrees; NaN (the default) means the angle comes from the child's slot
        /// order, while any other value is used as-is and takes no slot.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
          DependencyProperty.RegisterAttached("Angle",
            typeof(double), typeof(C1RadialPanel),
              new PropertyMetadata((double)double.NaN));
        public static double GetAngle(DependencyObject obj)
        {
            return (double)obj.GetValue(AngleProperty);
        }
        public static void SetAngle(DependencyObject obj, double value)
        {
            obj.SetValue(AngleProperty, value);
        }
        #endregion

        #region Overrides Panel

        /// <summary>
        /// All child placement happens in ArrangeChildren; the panel then reports the full final
        /// size.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            ArrangeChildren(finalSize.Width, finalSize.Height);

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Each child is measured with the full available size; ArrangeChildren reads DesiredSize
        /// only when RotateChildren is false.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement e in Children)
            {
                e.Measure(availableSize);
                C1RadialMenuItem item = e as C1RadialMenuItem;
                if (item != null)
                {
                    // Runs on every measure pass, before ArrangeChildren writes to the item's
                    // OuterArc, ExpandArc and CheckArc.
                    item.OnApplyTemplate();
                }
            }

            return base.MeasureOverride(availableSize);
        }
        #endregion

        #region ** Arr

        /// <summary>
        /// Example: a 200x300 panel gives halfSmallSize 100; a 0–360 span with 8 sectors gives 45
        /// degrees each, so argusRad = 100·cos 22.5° ≈ 92.39 and centerHeight = 100·sin 22.5° ≈
        /// 38.27.
        /// </summary>
        void ArrangeChildren(double availableWidth, double availableHeight)
        {
            double halfSmallSize = Math.Min(availableWidth, availableHeight) * .5;

            // Zero or negative space leaves the children unarranged.
            if (halfSmallSize <= 0)
                return;

            double arcThickness = (ParentItemsControl != null) ? GetArcThickness(ParentItemsControl) : 0;
            double relativeRadius = halfSmallSize * ((ParentItemsControl != null) ? GetArcRelativeRadius(ParentItemsControl) : 1);
   

            UIElementCollection children = Children;
            int childrenCount = children.Count;
            // -1 means no SectorCount was found, so the sector count is derived from the collected
            // elements instead.
            int sectorCount = -1;

            // Slots in final sector order; a slot may hold null or a placeholder item added by
            // FillEmptyPlaces.
            List<UIElement> elements = new List<UIElement>(childrenCount);
            int elementsCountWithAngle = 0;
            FrameworkElement feChild;

            for (int i = 0; i < childrenCount; i++)
            {
                feChild = children[i] as FrameworkElement;
                if (feChild.Visibility == Visibility.Collapsed)
                    continue;

                // Children with an explicit Angle are counted so they can be left out of the
                // number of automatic sectors.
                if (!double.IsNaN(GetAngle(feChild)))
                {
                    elementsCountWithAngle++;
                }

                // The menu item is either the child itself or the object in its DataContext.
                C1RadialMenuItem childItem = feChild as C1RadialMenuItem
                                          ?? feChild.DataContext as C1RadialMenuItem;

                if (childItem != null)
                {
                    // SectorCount comes from the owner of the first child only, and only when that
                    // child is visible and is, or carries, a menu item.
                    if (i == 0)
                    {
                        ItemsControl owner = childItem.ParentItem;
                        if (owner is C1RadialMenu)
                            sectorCount = ((C1RadialMenu)owner).SectorCount;
                        else
                            sectorCount = ((C1RadialMenuItem)owner).SectorCount;       
                    }

                    if (childItem.DisplayIndex >= 0)
                    {
                        int displayIndex = childItem.DisplayIndex;

                        // Grows the list until index displayIndex exists, so the write below stays
                        // in range.
                        FillEmptyPlaces(elements, displayIndex);

                        // A child without display index already in this slot moves to the end.
                        var displaced = elements[displayIndex] as FrameworkElement;
                        // Placeholders from FillEmptyPlaces are not in Children, so they are
                        // simply overwritten.
                        if (displaced != null && children.Contains(displaced))
                        {
                            var displacedItem = displaced as C1RadialMenuItem ?? displaced.DataContext as C1RadialMenuItem;
                            if (displacedItem == null || displacedItem.DisplayIndex < 0)
                                elements.Add(displaced);
                        }

                        elements[displayIndex] = feChild;

                        continue;
                    }
                }

                elements.Add(feChild);
            }

            // Example: 6 visible children, one with an explicit Angle and no SectorCount gives 5
            // automatic sectors.
            childrenCount = sectorCount >= 0 ? sectorCount : (elements.Count - elementsCountWithAngle);

            // Pads until index childrenCount exists; trailing null slots only advance the sector
            // counter.
            FillEmptyPlaces(elements, childrenCount);


            int counter = 0;

            double startAngle = this.StartAngle;
            double endAngle = this.EndAngle;

            // Example: StartAngle 270 and EndAngle 90 become start 360 and end 270, and then start
            // 90, so the span runs from 90 to 270.
            if (startAngle > endAngle)
            {
                //swap start and end angles when they passed in the wrong order
                startAngle += endAngle;
                endAngle = startAngle - endAngle;
                startAngle -= endAngle;
            }

            double mainAngle = (endAngle - startAngle);
            // Equal start and end angles mean a full circle.
            if (mainAngle == 0)
                mainAngle = 360;

            // Dividing by at least 2 makes a single sector span half the range, for example 180
            // degrees of a full circle.
            double oneAngleDeg = mainAngle / Math.Max(childrenCount, 2);
            double oneAngleRadh = ToRadians(oneAngleDeg * .5);
            // Half-angle variants trimmed by 0.5 and 1 degree per side make the expand and check
            // arcs slightly narrower than the sector.
            double oneAngleRadh_05_01 = ToRadians(oneAngleDeg * .5 - .5);
            double oneAngleRadh_1 = ToRadians(oneAngleDeg * .5 - 1);
            bool rotateChildren = this.RotateChildren;
            // The sector's local box is halfSmallSize wide and elementHeight tall, with the panel
            // center at its left-middle (0, centerHeight); argusRad is the x of the outer chord's
            // endpoints.
            var argusRad = halfSmallSize * Math.Cos(oneAngleRadh);
            var centerHeight = halfSmallSize * Math.Sin(oneAngleRadh);
            var elementHeight = centerHeight * 2;

            for (int i = 0; i < elements.Count; i++)
            {
                UIElement element = elements[i];

                //element will be null when sector does not have a child
                if (element == null)
                {
                    // Empty slots still advance the counter, so the sectors after a gap keep their
                    // positions.
                    counter++;
                    continue;
                }

                double angle = GetAngle(element);

                // Only automatic angles take a slot; with start 0 and 45-degree sectors, the third
                // automatic element gets 90.
                if (double.IsNaN(angle))
                {
                    angle = startAngle + oneAngleDeg * counter;
                    counter++;
                }

                C1RadialMenuItem item = element as C1RadialMenuItem;
                C1RadialColorItem colorItem = item as C1RadialColorItem;
                double arcExpandThickness = 0;

                if (item != null)
                {
                    item.Angle = angle;
                    // The outer arc has radius halfSmallSize and runs from (argusRad, 0) to
                    // (argusRad, elementHeight), the wedge's outer edge.
                    item.CenterPoint = new Point(0, centerHeight);
                    item.OuterArc.Size = new Size(halfSmallSize, halfSmallSize);
                    item.OuterArc.StartPoint = new Point(argusRad, 0);
                    item.OuterArc.EndPoint = new Point(argusRad, elementHeight);

                    arcExpandThickness = item.ExpandAreaThickness;
                    // The expand arc runs along the middle of the expand area band; color items
                    // keep the full sector width.
                    FillArcDef(item.ExpandArc, halfSmallSize - arcExpandThickness * 0.5, centerHeight, colorItem == null ? oneAngleRadh_05_01 : oneAngleRadh);
                    // The check arc sits 4 units inside the expand area and is trimmed by 1 degree
                    // per side.
                    FillArcDef(item.CheckArc, halfSmallSize - arcExpandThickness - 4, centerHeight, oneAngleRadh_1);  
                }
                else if (_setAngles)
                {
                    // Stored as the child's Angle, so on later passes this child counts as having
                    // an explicit angle.
                    SetAngle(element, angle);
                }

                //arc of element
                if (colorItem != null)
                {
                    // Color items use a band 35% of halfSmallSize wide that ends 2 units inside
                    // the expand area; the changed locals stay in effect for the following
                    // elements of this pass.
                    arcThickness = halfSmallSize * 0.35;
                    relativeRadius = halfSmallSize - arcExpandThickness - 2;
                }

                ArcSegmentDef arcDef = new ArcSegmentDef();

                // The radius is the band's centerline, so a band of width arcThickness extends
                // half its width on each side.
                FillArcDef(arcDef, relativeRadius - arcThickness * .5, centerHeight, oneAngleRadh);


                SetArcSegmentDefinition(element, arcDef);
                SetArcThickness(element, arcThickness);

                if (rotateChildren) // rotation transform
                {
                    // The pivot (0, centerHeight) is the left-middle of the arrange rect, which
                    // sits at the panel center, so each wedge swings about the panel center
                    // (clockwise on screen, since y grows downward).
                    RotateTransform rotateTransform = new RotateTransform();
                    rotateTransform.CenterX = 0;
                    rotateTransform.CenterY = centerHeight;
                    rotateTransform.Angle = angle;
                    element.RenderTransform = rotateTransform;

                    element.Arrange(new Rect(availableWidth * .5, availableHeight * .5 - centerHeight,
                              halfSmallSize, elementHeight));
                }
                else // position transform
                {
                    // The element's center is placed half of halfSmallSize out along the angle;
                    // for example 0 degrees with halfSmallSize 100 is 50 to the right of center.
                    double rad = ToRadians(angle);
                    var x = halfSmallSize * .5 * Math.Cos(rad);
                    var y = halfSmallSize * .5 * Math.Sin(rad);

                    element.Arrange(new Rect(x + availableWidth * .5 - element.DesiredSize.Width * .5,
                              y + availableHeight * .5 - element.DesiredSize.Height * .5, element.DesiredSize.Width, element.DesiredSize.Height));
                }
            }
        }

        /// <summary>
        /// Pads the list until index maxIndex exists. Under a menu, gaps get disabled menu items
        /// carrying the menu's AccentBrush, which are arranged like sectors but are not in
        /// Children; otherwise gaps are null and get skipped.
        /// </summary>
        void FillEmptyPlaces(List<UIElement> elements, int maxIndex)
        {
            C1RadialMenu menu = ParentMenu;
            if(menu != null)
            {
                while(elements.Count <= maxIndex)
                {
                   var item = new C1RadialMenuItem();
                   item.IsEnabled = false;
                   item.AccentBrush = menu.AccentBrush;
                   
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

        /// <summary>
        /// Sets the chord endpoints of an arc centered at (0, centerY) that spans 2·radians.
        /// Example: radius 100 and 22.5° give (92.39, centerY−38.27) to (92.39, centerY+38.27).
        /// </summary>
        static void FillArcDef(ArcSegmentDef arcDef, double radius, double centerY, double radians)
        {           
            var relativeWidth = radius * Math.Cos(radians);
            var relativeHeight = radius * Math.Sin(radians);

            arcDef.StartPoint = new Point(relativeWidth, centerY - relativeHeight);
            arcDef.EndPoint = new Point(relativeWidth, arcDef.StartPoint.Y + relativeHeight * 2);
            arcDef.Size = new Size(radius, radius);
        }

        static double ToRadians(double degrees)
        {
            // The factor is π/180.
            return 0.0174532925199433 * degrees;   // 2 PI / 360 * ANGLE
        }

        #endregion

        #region ** private properties

        ItemsControl ParentItemsControl
        {
            //cached to get better performance
            get
            {
                // Only a non-null owner is cached; while it is null, every access looks it up
                // again.
                if (_parentItemsControl == null)
                {
                    _parentItemsControl = ItemsControl.GetItemsOwner(this);
                }
                return _parentItemsControl;
            }
        }
        ItemsControl _parentItemsControl = null;

        C1RadialMenu ParentMenu
        {
            get
            {
                // Resolves to the owning menu itself, or the Menu of an owning menu item; a null
                // result is retried on the next access.
                if (_parentMenu == null && ParentItemsControl != null)
                {
                    _parentMenu = ParentItemsControl as C1RadialMenu;

                    if (_parentMenu == null && ParentItemsControl is C1RadialMenuItem)
                    {
                        _parentMenu = ((C1RadialMenuItem)ParentItemsControl).Menu;
                    }
                }
                return _parentMenu;
            }
        }
        C1RadialMenu _parentMenu = null;
        #endregion
    }
}
