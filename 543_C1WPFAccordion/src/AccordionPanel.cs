using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;
using Size = System.Windows.Size;
using Point = System.Windows.Point;

namespace C1.WPF.Accordion
{
    /// <summary>
    /// Represents a panel that is used by the <see cref="C1Accordion"/> control to position and size the items
    /// that are contained within the accordion.
    /// </summary>
    [C1Control(SetDefaultStyleKey = false)]
    public partial class AccordionPanel : Panel
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Fill" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyPropertyEx.Register<AccordionPanel, bool>("Fill", false, null, (c, o, n) => c.OnFillChanged());

        /// <summary>
        /// Identifies the <see cref="ExpandDirection" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandDirectionProperty =
            DependencyPropertyEx.Register<AccordionPanel, ExpandDirection>("ExpandDirection", ExpandDirection.Down,
                null, (c, o, n) => c.OnExpandDirectionChanged());

        #endregion

        #region Override

        /// <summary>
        /// Measures in a direction-neutral frame: OrientedSize swaps width and height for
        /// Left/Right, so "height" below always means the stacking axis. The result is swapped back
        /// before returning.
        /// </summary>
        protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
        {
            bool fill = Fill;
            double width = 0;
            double height = 0;

            // Every size entering or leaving this method passes through OrientedSize, so the swap
            // is applied exactly once in each direction.
            availableSize = OrientedSize(availableSize);
            double remainingHeight = availableSize.Height;

            // any non-expanded item consumes the minimal amount of space
            // so the rest can be distributed pro rata to the expanded item(s)
            foreach (C1Expander item in Children)
            {
                // Collapsed items are measured first with unbounded stacking length so their
                // natural height is known before expanded items are sized; remainingHeight can go
                // negative when they overflow.
                if (!item.IsExpanded)
                {
                    Size calculatedSize = new Size(availableSize.Width, double.PositiveInfinity);

                    // calculatedSize is in the oriented frame, so it must be swapped back before
                    // Measure, and DesiredSize swapped in again after.
                    item.Measure(OrientedSize(calculatedSize));
                    Size measured = OrientedSize(item.DesiredSize);
                    width = System.Math.Max(width, measured.Width);
                    height += measured.Height;
                    remainingHeight -= measured.Height;
                }
            }

            // With Fill, the space left after collapsed items is split evenly among expanded
            // items. For example, 300 available minus two 30-high collapsed headers leaves 240, so
            // two expanded items get 120 each. Max(1, …) avoids dividing by zero when none are
            // expanded, and Max(0, …) stops a negative share when collapsed items already
            // overflow.
            int countItems = Children.Cast<C1Expander>().Count(item => item.IsExpanded);
            // Without Fill, expanded items are offered infinite length and report their natural
            // size.
            double itemHeight = (fill ? System.Math.Max(0, remainingHeight/System.Math.Max(1, countItems)) : double.PositiveInfinity);
            foreach (C1Expander item in Children)
            {
                if (item.IsExpanded)
                {
                    Size calculatedSize = OrientedSize(new Size(availableSize.Width, itemHeight));
                    item.Measure(calculatedSize);
                    Size measured = OrientedSize(item.DesiredSize);
                    width = System.Math.Max(width, measured.Width);
                    height += measured.Height;
                }
            }
            return OrientedSize(new Size(width, height));
        }

        /// <summary>
        /// Arranging must repeat Measure's split, using the final size rather than the available
        /// size. Collapsed items keep their desired length; only expanded items stretch, and only
        /// when Fill is set.
        /// </summary>
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            bool fill = Fill;
            double itemHeight = 0d;
            finalSize = OrientedSize(finalSize);
            // This relies on DesiredSize from the last Measure pass, so the panel must be measured
            // before it is arranged.
            double fixHeight =
                Children.Cast<C1Expander>()
                    .Where(item => !item.IsExpanded)
                    .Sum(item => OrientedSize(item.DesiredSize).Height);
            int countExpanded = Children.Cast<C1Expander>().Count(item => item.IsExpanded);
            // calculated expanded item height
            double expandedItemHeight = 0d;
            // The guard prevents division by zero when nothing is expanded; in that case
            // expandedItemHeight stays unused.
            if (countExpanded > 0)
            {
                expandedItemHeight = System.Math.Max(0d, finalSize.Height - fixHeight)/countExpanded;
            }

            foreach (C1Expander item in Children)
            {
                // Without Fill, expanded items also use their desired length, so the stack can be
                // shorter or longer than finalSize.
                double height = (item.IsExpanded && fill) ? expandedItemHeight : OrientedSize(item.DesiredSize).Height;
                Size finalItemSize = new Size(finalSize.Width, height);
                // Items are laid out along the stacking axis at running offset itemHeight.
                // OrientedPoint moves that offset onto X for Left/Right. Up and Left still stack
                // from the start edge, the same as Down and Right.
                item.Arrange(new Rect(OrientedPoint(new Point(0, itemHeight)), OrientedSize(finalItemSize)));
                itemHeight += finalItemSize.Height;
            }
            // The whole final size is always claimed, even when the children's total length
            // differs from it.
            return OrientedSize(finalSize);
        }

        #endregion

        #region Support Methods

        private Size OrientedSize(Size size)
        {
            // Only Down and Up keep the vertical axis; any other value is treated as horizontal.
            if (ExpandDirection == ExpandDirection.Down || ExpandDirection == ExpandDirection.Up)
            {
                return size;
            }
            return new Size(size.Height, size.Width);
        }

        private Point OrientedPoint(Point point)
        {
            if (ExpandDirection == ExpandDirection.Down || ExpandDirection == ExpandDirection.Up)
            {
                return point;
            }
            return new Point(point.Y, point.X);
        }

        #endregion
    }

    #region AccordionPanel Methods

    public partial class AccordionPanel : Panel
    {
        /// <summary>
        /// Called when the <see cref="Fill" /> property value has changed.
        /// </summary>
        private void OnFillChanged()
        {
            // Fill changes how space is split, so both measure and arrange have to run again;
            // invalidating measure also triggers arrange.
            InvalidateMeasure();
        }

        /// <summary>
        /// Called when the <see cref="ExpandDirection" /> property value has changed.
        /// </summary>
        private void OnExpandDirectionChanged()
        {
            InvalidateMeasure();
        }
    }

    #endregion

    #region Active Theme

    public partial class AccordionPanel : Panel
    {
        internal ThemeEx Theme { get; set; }
    }

    #endregion

    public partial class AccordionPanel : Panel
    {
        #region Fields

        [C1DependencyProperty]
        private bool _fill;

        [C1DependencyProperty]
        private ExpandDirection _expandDirection;

        private bool _isTemplateApplied;


        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AccordionPanel" /> class.
        /// </summary>
        public AccordionPanel()
        {
            Theme = ThemeEx.ApplicationTheme;
            LicenseHelper.Validate(typeof(AccordionPanel), this);
        }

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.FrameworkElement.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _isTemplateApplied = true;
        }

        #endregion
    }

    #region 'Public properties'

    public partial class AccordionPanel : Panel
    {
        /// <summary>
        /// Gets or sets a value that indicates whether the size of the expanded item is adjusted to the available space.
        /// </summary>
        /// <value>
        /// <c>true</c> if item size is adjusted; otherwise, <c>false</c>.
        /// </value>
        public bool Fill
        {
            get { return (bool)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the direction for expanding the items in the accordion panel.
        /// </summary>
        public ExpandDirection ExpandDirection
        {
            get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
            set { SetValue(ExpandDirectionProperty, value); }
        }
    }

    #endregion
}
