/*
 * Keeps a range slider in step with a chart axis. Initialization registers the slider with the
 * parent FlexChart and takes its orientation from the axis type. It then seeds both the full range
 * and the selected range from the axis limits and fits the slider to the plot area. After that,
 * each thumb move updates ValueChange and writes UpperValue and LowerValue back to the axis Max
 * and Min. Repeat buttons slide the selected window by a fixed share of the full range, and the
 * track grid is resized in star units so the drawn window matches the values.
 */
using System;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Chart.Interaction
{
    /// <summary>
    /// Defines a scrollbar with custom range. 
    /// Users can adjust the range by dragging the thumbs on the scrollbar.
    /// </summary>
    [TemplatePart(Name = DecreaseButtonElementName, Type = typeof(RepeatButton))]
    [TemplatePart(Name = IncreaseButtonElementName, Type = typeof(RepeatButton))]
    [TemplatePart(Name = VerticalDecreaseButtonElementName, Type = typeof(RepeatButton))]
    [TemplatePart(Name = VerticalIncreaseButtonElementName, Type = typeof(RepeatButton))]
    public class C1AxisScrollbar : C1RangeSlider
    {
        #region Field
        /// <summary>
        /// Defines the <see cref="ScrollButtonsVisible"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ScrollButtonsVisibleProperty =
            DependencyProperty.Register(
                "ScrollButtonsVisible", typeof(bool), typeof(C1AxisScrollbar), new PropertyMetadata(true));

        /// <summary>
        /// Defines the <see cref="SelectedAreaBrush"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty SelectedAreaBrushProperty =
            DependencyProperty.Register(
                "SelectedAreaBrush", typeof (Brush), typeof (C1AxisScrollbar), new PropertyMetadata(null));
        
        ChartAxis _parentAxis;
        /// <summary>
        /// Fraction of the full Minimum–Maximum range that one button click shifts the window; with
        /// a range of 0–200, a click moves it by 10.
        /// </summary>
        const double OffSet = 0.05;

        internal RepeatButton _elementDecreaseButton, _elementIncreaseButton;
        internal const string DecreaseButtonElementName = "DecreaseButton";
        internal const string IncreaseButtonElementName = "IncreaseButton";

        internal RepeatButton _elementVerticalDecreaseButton, _elementVerticalIncreaseButton;
        internal const string VerticalDecreaseButtonElementName = "VerticalDecreaseButton";
        internal const string VerticalIncreaseButtonElementName = "VerticalIncreaseButton";
        #endregion

        #region Properties
        /// <summary>
        /// Returns null both when there is no axis and when the axis chart is not a FlexChart.
        /// </summary>
        private FlexChart ParentChart 
        {
            get 
            {
                if (ParentAxis == null)
                    return null;
                return ParentAxis.Chart as FlexChart;
            }
        }

        internal ChartAxis ParentAxis
        {
            get { return _parentAxis; }
        }
        #endregion

        #region Dependency properties
        /// <summary>
        /// Gets or sets a value indicating whether axis scrollbar's buttons are visible.
        /// </summary>
        public bool ScrollButtonsVisible
        {
            get { return (bool)GetValue(ScrollButtonsVisibleProperty); }
            set { SetValue(ScrollButtonsVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush" /> that defines the background of the selected area of the AxisScrollbar.
        /// </summary>
        public Brush SelectedAreaBrush
        {
            get { return (Brush)GetValue(SelectedAreaBrushProperty); }
            set { SetValue(SelectedAreaBrushProperty, value); }
        }
        #endregion

        #region overrides
        private void InitializeAxisScrollbar()
        {
            // Without a FlexChart nothing is registered or seeded.
            if (ParentChart == null)
                return;

            //unregister events
            ValueChanged -= OnAxisScrollbarValueChanged;

            ParentChart.AddScrollbar(this);

            if (ParentAxis != null)
            {
                // An X axis gives a horizontal bar; every other axis type gives a vertical one.
                Orientation =  ParentAxis.AxisType == AxisType.X ? Orientation.Horizontal : Orientation.Vertical;

                // Both thumbs start at the ends of the full range, so the whole axis is selected
                // at first. Because the value-changed handler is detached at this point, seeding
                // these values does not write back to ParentAxis.Max or Min.
                UpperValue = Maximum = GetMaximumValue();
                LowerValue = Minimum = GetMinimumValue();

                // ValueChange holds the width of the selected window; a window of 0–100 gives 100.
                ValueChange = UpperValue - LowerValue;
                SetAxisScrollbarSize();
            }

            //register events
            ValueChanged += OnAxisScrollbarValueChanged;
        }
        /// <summary>
        /// A vertical bar only takes the plot height. A horizontal bar takes the plot width, sits
        /// at the plot's left edge and at the bottom of the chart, and is arranged there. That step
        /// is skipped while the chart's ActualHeight is still 0.
        /// </summary>
        private void SetAxisScrollbarSize()
        {
            if (Orientation == Orientation.Vertical)
                Height = ParentChart.PlotRect.Height;
            else
            {
                // DesiredSize.Height sets how far up from the chart's bottom edge the bar is
                // placed.
                if (ParentChart.ActualHeight != 0)
                {
                    Width = ParentChart.PlotRect.Width;
                    Canvas.SetLeft(this, ParentChart.PlotRect.X);
                    double top = ParentChart.ActualHeight - DesiredSize.Height;
                    Canvas.SetTop(this, top);
                    Arrange(new Rect(ParentChart.PlotRect.X, top, Width, DesiredSize.Height));
                }
            }
        }
        /// <summary>
        /// The axis minimum is used only when Minimum has no local value or a local NaN. If the
        /// axis also yields NaN, the current Minimum is kept.
        /// </summary>
        private double GetMinimumValue()
        {
            double min = AutoCalculate(MinimumProperty)
                ? ((IChartAxis)ParentAxis).GetMin()
                : Minimum;
            return double.IsNaN(min) ? Minimum : min;
        }
        /// <summary>
        /// Same rule as GetMinimumValue, applied to Maximum and the axis maximum.
        /// </summary>
        private double GetMaximumValue()
        {
            double max = AutoCalculate(MaximumProperty)
                ? ((IChartAxis)ParentAxis).GetMax()
                : Maximum;
            return double.IsNaN(max) ? Maximum : max; 
        }
        /// <summary>
        /// Treats a property as automatic when it has no local value or its local value is NaN. The
        /// cast expects any local value to be a double.
        /// </summary>
        private bool AutoCalculate(DependencyProperty property)
        {
            return ReadLocalValue(property) == DependencyProperty.UnsetValue
                   || double.IsNaN((double)ReadLocalValue(property));
        }

        /// <summary>
        /// Called before the <see cref="Control.OnApplyTemplate" /> method occurs.
        /// </summary>
        /// <remarks>
        /// When overridden in a derived class, is invoked whenever application code or internal 
        /// processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this 
        /// means the method is called just before a UI element displays in an application. 
        /// </remarks>
        protected override void OnApplyTemplate()
        {
            // The template is expected to contain all four repeat buttons. A missing part leaves
            // its field null, and subscribing to Click then throws. Horizontal and vertical
            // buttons share the same click handlers.
            _elementDecreaseButton = GetTemplateChild(DecreaseButtonElementName) as RepeatButton;
            _elementDecreaseButton.Click += OnElementDecreaseButtonClick;

            _elementIncreaseButton = GetTemplateChild(IncreaseButtonElementName) as RepeatButton;
            _elementIncreaseButton.Click += OnElementIncreaseButtonClick;

            _elementVerticalDecreaseButton = GetTemplateChild(VerticalDecreaseButtonElementName) as RepeatButton;
            _elementVerticalDecreaseButton.Click += OnElementDecreaseButtonClick;

            _elementVerticalIncreaseButton = GetTemplateChild(VerticalIncreaseButtonElementName) as RepeatButton;
            _elementVerticalIncreaseButton.Click += OnElementIncreaseButtonClick;

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Raises the <see cref="C1SliderBase.ValueChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnValueChanged(EventArgs e)
        {
            // The span is recomputed before the base raises the event, so handlers read the
            // current ValueChange.
            ValueChange = UpperValue - LowerValue;

            base.OnValueChanged(e);
        }

        /// <summary>
        ///  Converts a pixel length to units in terms of the minimum/maximum.
        /// </summary>
        /// <param name="pixels">Pixel length</param>
        /// <returns>Unit in terms of the specified pixels.</returns>
        protected override double PixelsToUnits(double pixels)
        {
            // The usable track length is the bar length minus both thumbs and both buttons along
            // the current orientation. For example, a width of 300 with 10-pixel thumbs and
            // 20-pixel buttons leaves 240 pixels. Over a range of 0–120, a 60-pixel drag is then
            // 30 units.
            double scrollBarSize = Orientation == Orientation.Vertical
                ? ActualHeight
                : ActualWidth;

            scrollBarSize -= Orientation == Orientation.Vertical
                ? _elementVerticalLowerThumb.ActualHeight
                : _elementLowerThumb.ActualWidth;

            scrollBarSize -= Orientation == Orientation.Vertical
                ? _elementVerticalUpperThumb.ActualHeight
                : _elementUpperThumb.ActualWidth;

            scrollBarSize -= Orientation == Orientation.Vertical
                ? _elementVerticalDecreaseButton.ActualHeight
                : _elementDecreaseButton.ActualWidth;

            scrollBarSize -= Orientation == Orientation.Vertical
                ? _elementVerticalIncreaseButton.ActualHeight
                : _elementIncreaseButton.ActualWidth;

            return pixels * (Maximum - Minimum) / scrollBarSize; 
        }

        /// <summary>
        /// Updates the layout of the scroll bar track.
        /// </summary>
        protected override void UpdateTrackLayout()
        {
            // Nothing is laid out before the control is loaded, or when the template for the
            // current orientation is absent.
            if (_isLoaded)
            {
                if (Orientation == Orientation.Horizontal && _elementHorizontalTemplate != null)
                {
                    UpdateHorizontalTrackLayout();
                }
                else if (Orientation == Orientation.Vertical && _elementVerticalTemplate != null)
                {
                    UpdateVerticalTrackLayout();
                }
            }
        }

        private void UpdateHorizontalTrackLayout()
        {
            // Layout is applied only when there are exactly seven columns. Columns 1, 3 and 5 get
            // star widths for the part below LowerValue, the selected part and the part above
            // UpperValue. With a range of 0–100 and a window of 20–50, they become 20*, 30* and
            // 50*.
            if(_elementHorizontalTemplate.ColumnDefinitions != null
                && _elementHorizontalTemplate.ColumnDefinitions.Count == 7)
            {
                _elementHorizontalTemplate.ColumnDefinitions[1].Width = new GridLength(
                    LowerValue - Minimum, GridUnitType.Star);
                _elementHorizontalTemplate.ColumnDefinitions[3].Width = new GridLength(
                    UpperValue - LowerValue, GridUnitType.Star);
                _elementHorizontalTemplate.ColumnDefinitions[5].Width = new GridLength(
                        Maximum - UpperValue, GridUnitType.Star);
            }
        }

        private void UpdateVerticalTrackLayout()
        {
            if (_elementVerticalTemplate.RowDefinitions != null
                && _elementVerticalTemplate.RowDefinitions.Count == 7)
            {
                // Rows run in reverse of the columns. Row 5, nearer the bottom, holds the part
                // below LowerValue, and row 1 holds the part above UpperValue, so larger values
                // sit higher.
                _elementVerticalTemplate.RowDefinitions[5].Height = new GridLength(
                    LowerValue - Minimum, GridUnitType.Star);
                _elementVerticalTemplate.RowDefinitions[3].Height= new GridLength(
                    UpperValue - LowerValue, GridUnitType.Star);
                _elementVerticalTemplate.RowDefinitions[1].Height = new GridLength(
                    Maximum - UpperValue, GridUnitType.Star);
            }
        }
        /// <summary>
        /// Max is assigned before Min, both taken straight from the thumbs.
        /// </summary>
        private void OnAxisScrollbarValueChanged(object sender, EventArgs e)
        {
            if (ParentAxis != null)
            {
                ParentAxis.Max = UpperValue;
                ParentAxis.Min = LowerValue;
            }
        }

        private void OnParentChartSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Re-fits the bar to the plot area whenever the chart's size changes.
            SetAxisScrollbarSize();
        }

        private void OnElementDecreaseButtonClick(object sender, RoutedEventArgs e)
        {
            // The window moves down by 5% of the full range. UpperValue is shifted by however much
            // LowerValue changed after its assignment, so the window width is kept. With a range
            // of 0–100 and a window of 40–60, a click gives 35–55.
            var oldvalue = LowerValue;
            LowerValue -= OffSet * (Maximum - Minimum);
            UpperValue -= (oldvalue - LowerValue);
        }

        private void OnElementIncreaseButtonClick(object sender, RoutedEventArgs e)
        {
            // Mirror of the decrease click. UpperValue moves up by 5% of the range, and LowerValue
            // follows by the change UpperValue took, so with a range of 0–100, a window of 40–60
            // becomes 45–65.
            var oldvalue = UpperValue;
            UpperValue += OffSet * (Maximum - Minimum);
            LowerValue += UpperValue - oldvalue;
        }
        #endregion
    }
}
