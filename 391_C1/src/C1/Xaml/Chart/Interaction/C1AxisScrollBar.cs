/*
 * A range slider bound to a chart axis, whose two thumbs set the axis's visible Min and Max.
 * Assigning ParentAxis moves the scrollbar's registration from the old chart to the new one. It
 * then sets Minimum, Maximum and both thumbs from the axis data range and subscribes
 * OnAxisScrollbarValueChanged, so later thumb moves are written back to the axis.
 * SetAxisScrollbarSize places the control on the chart canvas along the axis, and the scroll
 * buttons shift the whole window by a fixed share of the full range.
 */
using System;
using System.Linq;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Data;
using Windows.System;
using DorviRo;

namespace C1.Xaml.Chart.Interaction
{
    /// <summary>
    /// Represents a C1AxisScrollbar control.
    /// </summary>
    [TemplatePart(Name = DecreaseButtonElementName, Type = typeof(RepeatButton))]
    [TemplatePart(Name = IncreaseButtonElementName, Type = typeof(RepeatButton))]
    [TemplatePart(Name = VerticalDecreaseButtonElementName, Type = typeof(RepeatButton))]
    [TemplatePart(Name = VerticalIncreaseButtonElementName, Type = typeof(RepeatButton))]
    public class C1AxisScrollbar : C1RangeSlider
    {
        #region Private Fields and constants

        /// <summary>
        /// Axis whose Min and Max this scrollbar writes. Change it through ParentAxis so that chart
        /// registration and value seeding follow.
        /// </summary>
        private Axis _parentAxis;
        /// <summary>
        /// Fraction of the full range one scroll-button click moves the window: with Minimum 0 and
        /// Maximum 200, a click shifts both thumbs by 10.
        /// </summary>
        private const double OffSet = 0.05;
        /// <summary>
        /// Whether the axis Min (autoMin) and Max (autoMax) were NaN when InitializeAxisScrollbar
        /// last ran with an axis.
        /// </summary>
        internal bool autoMin;
        internal bool autoMax;
        /// <summary>
        /// True while the axis reports NaN for both GetMin and GetMax, so there is no data range to
        /// seed from yet; ParentChart_Rendered keeps checking until one becomes valid.
        /// </summary>
        private bool noData;

        #endregion

        #region Template Parts

        internal RepeatButton _elementDecreaseButton;
        internal const string DecreaseButtonElementName = "DecreaseButton";

        internal RepeatButton _elementIncreaseButton;
        internal const string IncreaseButtonElementName = "IncreaseButton";

        internal RepeatButton _elementVerticalDecreaseButton;
        internal const string VerticalDecreaseButtonElementName = "VerticalDecreaseButton";

        internal RepeatButton _elementVerticalIncreaseButton;
        internal const string VerticalIncreaseButtonElementName = "VerticalIncreaseButton";

        private C1FlexChart ParentChart
        {
            get
            {
                if (ParentAxis == null)
                    return null;

                return ParentAxis.Chart as C1FlexChart;
            }
        }

        internal Axis ParentAxis
        {
            get { return _parentAxis; }
            set
            {
                // ParentChart reads the current _parentAxis, so the scrollbar is removed from the
                // old axis's chart before the field is replaced and re-added by
                // InitializeAxisScrollbar.
                if (_parentAxis != value)
                {
                    if (ParentChart != null)
                       ParentChart.RemoveScrollbar(this);
                    _parentAxis = value;
                    InitializeAxisScrollbar();
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a Boolean value indicating whether scroll buttons must be available on lower range bar.
        /// </summary>
        public bool ScrollButtonsVisible
        {
            get
            {
                return (bool)GetValue(ScrollButtonsVisibleProperty);
            }
            set
            {
                SetValue(ScrollButtonsVisibleProperty, value);
            }
        }

        public static readonly DependencyProperty ScrollButtonsVisibleProperty = DependencyProperty.Register("ScrollButtonsVisible",
           typeof(bool), typeof(C1AxisScrollbar), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a brush that describes the border fill of the selected area of the C1AxisScrollbar control.
        /// </summary>
        public Brush SelectedAreaBrush
        {
            get
            {
                return (Brush)GetValue(SelectedAreaBrushProperty);
            }
            set
            {
                SetValue(SelectedAreaBrushProperty, value);
            }
        }

        public static readonly DependencyProperty SelectedAreaBrushProperty = DependencyProperty.Register("SelectedAreaBrush",
          typeof(Brush), typeof(C1AxisScrollbar), new PropertyMetadata(null));

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the axis scrollbar size to ensure correct positioning.
        /// </summary>
        private void InitializeAxisScrollbar()
        {
            // With no FlexChart behind the axis, nothing is registered or subscribed, and
            // ValueChanged stays detached.
            if (ParentChart == null)
                return;
            ParentChart.AddScrollbar(this);
            // Detached before seeding so that the Maximum, Minimum and thumb assignments below are
            // not pushed back onto the axis as if the user had scrolled.
            ValueChanged -= OnAxisScrollbarValueChanged;

            if (ParentAxis != null)
            {
                // Read before the seeding steps, so they capture the axis's own automatic state.
                var isAutoMin = double.IsNaN(ParentAxis.Min);
                var isAutoMax = double.IsNaN(ParentAxis.Max);
                // Y axes get a vertical bar; every other axis type gets a horizontal one.
                Orientation = ParentAxis.AxisType == AxisType.Y ? Orientation.Vertical : Orientation.Horizontal;
                // Both thumbs start at the full extent, so the initial window covers the whole
                // range.
                UpperValue = Maximum = GetMaximumValue();
                LowerValue = Minimum = GetMinimumValue();
                autoMin = isAutoMin;
                autoMax = isAutoMax;
                // Window width in value units, for example 100 for a 0..100 range.
                ValueChange = UpperValue - LowerValue;
                SetAxisScrollbarSize();
                this.noData= double.IsNaN(ParentAxis.GetMin()) && double.IsNaN(ParentAxis.GetMax());
            }

            // Removing before adding leaves exactly one subscription, even after repeated
            // initialization.
            ValueChanged -= OnAxisScrollbarValueChanged;
            ValueChanged += OnAxisScrollbarValueChanged;
        }

        

        /// <summary>
        /// Does work only while noData is set. Once the axis reports a min or max, the range and
        /// thumbs are seeded as in InitializeAxisScrollbar and later renders do nothing.
        /// </summary>
        void ParentChart_Rendered(object sender, RenderEventArgs e)
        {
            if (noData)
            {
                var min = ParentAxis.GetMin();
                var max = ParentAxis.GetMax();
                this.noData = double.IsNaN(min) && double.IsNaN(max);
                if (!noData)
                {
                    UpperValue = Maximum = max;
                    LowerValue = Minimum = min;
                    ValueChange = UpperValue - LowerValue;
                    SetAxisScrollbarSize();
                }
            }
        }

        internal void SetAxisScrollbarSize()
        {
            // Position.Auto is resolved locally to Left for a vertical bar and Bottom for a
            // horizontal one; the axis itself is not changed.
            var pos = ParentAxis.Position;
            var axRend = ParentAxis._axrend;

            //set default position
            if (Orientation == Orientation.Vertical)
            {
                if (pos == Position.Auto)
                {
                    pos = Position.Left;
                }

                double left = 0;
                if (pos == Position.Left)
                {
                    // Inset from the axis rect's left edge by the title's height.
                    left = axRend.AxisRect.Left + axRend.TitleSize.Height;
                    Canvas.SetLeft(this, left);
                }
                else if (pos == Position.Right)
                {
                    // Right-aligned inside the axis rect: its right edge, minus the title height,
                    // minus the bar's own measured width.
                    left = axRend.AxisRect.Right - axRend.TitleSize.Height - this.DesiredSize.Width;
                    Canvas.SetLeft(this, left);
                }

                // A vertical bar spans the axis rect's full height, whichever position branch ran.
                Arrange(new Rect(left, axRend.AxisRect.Top , DesiredSize.Width, axRend.AxisRect.Height));
                this.Height = ParentAxis._axrend.AxisRect.Height;
            }
            else
            {
                if (pos == Position.Auto)
                {
                    pos = Position.Bottom;
                }

                // While the chart's ActualHeight is 0, a horizontal bar gets no width, position or
                // arrange. For Left or Right positions, only the width and left offset are set.
                if (ParentChart.ActualHeight != 0)
                {
                    // Width follows the plot area rather than the axis rect, so the track lines up
                    // with the plotted data.
                    this.Width = ParentChart.PlotRect.Width;
                    Canvas.SetLeft(this, ParentChart.PlotRect.X);
                    if (pos == Position.Bottom)
                    {
                        // Placed above the axis rect's bottom edge by the title height plus the
                        // bar's own height.
                        double top = axRend.AxisRect.Bottom - axRend.TitleSize.Height - this.DesiredSize.Height;
                        Canvas.SetTop(this, top);
                        Arrange(new Rect(ParentChart.PlotRect.X, top, this.Width, DesiredSize.Height));
                    }
                    else if (pos == Position.Top)
                    {
                        double top = axRend.AxisRect.Top + axRend.TitleSize.Height;
                        Canvas.SetTop(this, top);
                        Arrange(new Rect(ParentChart.PlotRect.X, top, this.Width, DesiredSize.Height));
                    }
                }
                
            }
        }

        /// <summary>
        /// Takes the axis data minimum when Minimum has no local value or a local NaN. An explicit
        /// Minimum is kept, and an invalid axis result falls back to the current Minimum.
        /// </summary>
        private double GetMinimumValue()
        {
            var value = AutoCalculate(MinimumProperty) ? ParentAxis.GetMin() : Minimum;
            return DataUtils.IsValid(value) ? value : Minimum;
        }

        private double GetMaximumValue()
        {
            var value = AutoCalculate(MaximumProperty) ? ParentAxis.GetMax() : Maximum;
            return DataUtils.IsValid(value) ? value : Maximum;
        }

        /// <summary>
        /// ReadLocalValue ignores defaults and style setters, so only a value set directly on this
        /// control counts as explicit.
        /// </summary>
        private bool AutoCalculate(DependencyProperty property)
        {
            var value = this.ReadLocalValue(property);
            return value == DependencyProperty.UnsetValue || (value is double && double.IsNaN((double)value));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// All four buttons must exist in the template, since each is dereferenced right away.
        /// Horizontal and vertical buttons share the same click handlers.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            _elementDecreaseButton = GetTemplateChild(DecreaseButtonElementName) as RepeatButton;
           _elementDecreaseButton.Click += new RoutedEventHandler(OnElementDecreaseButtonClick);

            _elementIncreaseButton = GetTemplateChild(IncreaseButtonElementName) as RepeatButton;
           _elementIncreaseButton.Click += new RoutedEventHandler(OnElementIncreaseButtonClick);

            _elementVerticalDecreaseButton = GetTemplateChild(VerticalDecreaseButtonElementName) as RepeatButton;
           _elementVerticalDecreaseButton.Click += new RoutedEventHandler(OnElementDecreaseButtonClick);

            _elementVerticalIncreaseButton = GetTemplateChild(VerticalIncreaseButtonElementName) as RepeatButton;
           _elementVerticalIncreaseButton.Click += new RoutedEventHandler(OnElementIncreaseButtonClick);
           
            base.OnApplyTemplate();
        }

        protected override void OnValueChanged(System.EventArgs e)
        {
            // Updated before the base raises ValueChanged, so handlers see the current window
            // width.
            ValueChange = UpperValue - LowerValue;
            base.OnValueChanged(e);
        }

        /// <summary>
        /// Converts a drag distance to value units using the track length left after removing both
        /// thumbs and both buttons. For example, width 300 with 10-px thumbs and 20-px buttons
        /// leaves 240; with a 0..480 range, 60 px gives 120 units.
        /// </summary>
        protected override double PixelsToUnits(double pixels)
        {
            var length = Orientation == Orientation.Vertical ? ActualHeight : ActualWidth;

            length -= Orientation == Orientation.Vertical ? _elementVerticalLowerThumb.ActualHeight : _elementLowerThumb.ActualWidth;
            length -= Orientation == Orientation.Vertical ? _elementVerticalUpperThumb.ActualHeight : _elementUpperThumb.ActualWidth;
            length -= Orientation == Orientation.Vertical ? _elementVerticalDecreaseButton.ActualHeight : _elementDecreaseButton.ActualWidth;
            length -= Orientation == Orientation.Vertical ? _elementVerticalIncreaseButton.ActualHeight : _elementIncreaseButton.ActualWidth;

            return pixels * (Maximum - Minimum) / length;
        }

        protected override void UpdateTrackLayout()
        {
            if (_isLoaded)
            {
                if (Orientation == Orientation.Horizontal
                    && _elementHorizontalTemplate != null)
                {
                    UpdateHorizontalTrackLayout();
                }
                else if (Orientation == Orientation.Vertical
                        && _elementVerticalTemplate != null)
                {
                    UpdateVerticalTrackLayout();
                }
            }
        }

        private void UpdateHorizontalTrackLayout()
        {
            // Needs exactly seven columns. Columns 1, 3 and 5 are star-sized to the ranges below,
            // inside and above the window: Minimum 0, LowerValue 20, UpperValue 50 and Maximum 100
            // give 20*, 30*, 50*. Any other layout is left unchanged.
            if (_elementHorizontalTemplate.ColumnDefinitions != null
                && _elementHorizontalTemplate.ColumnDefinitions.Count == 7)
            {
                _elementHorizontalTemplate.ColumnDefinitions[1].Width = new GridLength((LowerValue - Minimum), GridUnitType.Star);
                _elementHorizontalTemplate.ColumnDefinitions[3].Width = new GridLength((UpperValue - LowerValue), GridUnitType.Star);
                _elementHorizontalTemplate.ColumnDefinitions[5].Width = new GridLength((Maximum - UpperValue), GridUnitType.Star);
            }
        }

        private void UpdateVerticalTrackLayout()
        {
            if (_elementVerticalTemplate.RowDefinitions != null
                && _elementVerticalTemplate.RowDefinitions.Count == 7)
            {
                // Rows run in the opposite order to the columns: the below-window part sits in row
                // 5 at the bottom, so higher values appear higher up.
                _elementVerticalTemplate.RowDefinitions[5].Height = new GridLength((LowerValue - Minimum), GridUnitType.Star);
                _elementVerticalTemplate.RowDefinitions[3].Height = new GridLength((UpperValue - LowerValue), GridUnitType.Star);
                _elementVerticalTemplate.RowDefinitions[1].Height = new GridLength((Maximum - UpperValue), GridUnitType.Star);
            }
        }

        #endregion

        #region Events

        private void OnAxisScrollbarValueChanged(object sender, System.EventArgs e)
        {
            if (ParentAxis != null)
            {
                // On a reversed axis the window is mirrored within [Minimum, Maximum]. For
                // example, 0..100 with thumbs at 20 and 50 sets the axis Max to 80 and Min to 50.
                if (ParentAxis.Reversed)
                {
                    ParentAxis.Max = Maximum - LowerValue + Minimum;
                    ParentAxis.Min = Maximum - UpperValue + Minimum;
                }
                else
                {
                    ParentAxis.Max = UpperValue;
                    ParentAxis.Min = LowerValue;
                }
            }
        }

       

        private void OnParentChartSizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetAxisScrollbarSize();
        }

        private void OnElementDecreaseButtonClick(object sender, RoutedEventArgs e)
        {
            // UpperValue moves by however far LowerValue actually moved, so the window keeps its
            // width. For example, range 0..100 with thumbs at 30 and 60 becomes 25 and 55.
            double target = LowerValue;

            LowerValue -= OffSet * (Maximum - Minimum);

            UpperValue -= target - LowerValue;
        }

        private void OnElementIncreaseButtonClick(object sender, RoutedEventArgs e)
        {
            // Mirror of the decrease handler: LowerValue follows UpperValue's actual change, so
            // 30..60 in a 0..100 range becomes 35..65.
            double target = UpperValue;

            UpperValue += OffSet * (Maximum - Minimum);

            LowerValue += UpperValue - target;
        }
      
       
        #endregion
    }
}
