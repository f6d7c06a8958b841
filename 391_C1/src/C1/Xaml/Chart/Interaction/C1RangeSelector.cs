/*
 * A range slider laid over a C1FlexChart's plot area that tracks one axis: the X axis when
 * horizontal, the Y axis when vertical. Once attached through IChartLayer.Chart, it
 * re-synchronizes before every chart render. It takes its Minimum and Maximum from the axis,
 * defaults unset lower and upper values to the axis bounds, and sizes and places itself on the
 * canvas so the thumb centres line up with the plot edges. Track layout converts the three value
 * spans through the axis into pixel lengths for a five-part template grid. Pixel drags are
 * converted back to values over the control length minus half of each thumb.
 */
using DorviRo;
using C1.Silverlight;
using C1.Util.Licensing;
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Chart.Interaction
{
    /// <summary>
    /// Represents the C1RangeSelector.
    /// This class allows the user to filter visible range by dragging a range selector.
    /// </summary>
    /// <remarks>
    /// The <see cref="C1RangeSelector"/> is a <see cref="Control"/> and can be used in any place
    /// a <see cref="Control"/> is expected.
    /// </remarks>
    public class C1RangeSelector : C1RangeSlider, IChartLayer
    {
        /// <summary>
        /// Identifies the <see cref="SelectedAreaBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedAreaBrushProperty =
            DependencyProperty.Register("SelectedAreaBrush", typeof(Brush),
            typeof(C1RangeSelector), new PropertyMetadata(null));

        private C1FlexChart _parentChart;
        /// <summary>
        /// Widths of the first and last track columns at the previous horizontal layout, compared
        /// on the next layout to tell which thumb moved.
        /// </summary>
        private double x1, x3;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RangeSelector"/> class.
        /// </summary>
        public C1RangeSelector()
        {
            this.DefaultStyleKey = typeof(C1RangeSelector);
            LicenseHelper.License(typeof(C1RangeSelector), this);
        }

        /// <summary>
        /// Gets a value indicating whether orientation is vertical
        /// </summary>
        private bool IsVertical
        {
            get
            {
                return Orientation == Orientation.Vertical;
            }
        }

        /// <summary>
        /// Gets or sets the brush of the selected area.
        /// </summary>
        public Brush SelectedAreaBrush
        {
            get { return (Brush)GetValue(SelectedAreaBrushProperty); }
            set { SetValue(SelectedAreaBrushProperty, value); }
        }

        private C1FlexChart ParentChart
        {
            get
            {
                return _parentChart;
            }
            // The Rendering subscription moves from the old chart to the new one, so only the
            // current chart drives the layout; null detaches.
            set
            {
                if (_parentChart != null)
                {
                    _parentChart.Rendering -= OnParentChartRendering;
                }

                _parentChart = value;
                if (_parentChart != null)
                {
                    _parentChart.Rendering += OnParentChartRendering;
                }
            }
        }

        IChart IChartLayer.Chart
        {
            get
            {
                return ParentChart;
            }
            set
            {
                // Values that are not a C1FlexChart become null, which detaches the selector.
                ParentChart = value as C1FlexChart;
            }
        }

        /// <summary>
        /// The thumb parts for the current orientation must be set, since their DesiredSize is read
        /// before the chart check.
        /// </summary>
        private void InitializeRangeSlider()
        {
            double thumbLowerAdjustment = 0;
            double thumbUpperAdjustment = 0;
            double thumbAdjustmentHorizontal = 0;
            double thumbAdjustmentVertical = 0;
            if (!IsVertical)
            {
                Size lowerDesiredSize = _elementLowerThumb.DesiredSize;
                Size upperDesiredSize = _elementUpperThumb.DesiredSize;
                VerticalAlignment = VerticalAlignment.Stretch;
                // The left edge moves back by half the lower thumb and the width grows by half of
                // each thumb, so both thumb centres can reach the plot edges; with a plot at X 50,
                // 400 wide, and 10-pixel thumbs, Width is 410 and Left is 45.
                thumbLowerAdjustment = lowerDesiredSize.Width / 2;
                thumbAdjustmentHorizontal = (lowerDesiredSize.Width + upperDesiredSize.Width) / 2;
            }
            else
            {
                Size verticalLowerDesiredSize = _elementVerticalLowerThumb.DesiredSize;
                Size verticalUpperDesiredSize = _elementVerticalUpperThumb.DesiredSize;
                HorizontalAlignment = HorizontalAlignment.Stretch;
                // The same extension applies to the height, with the top edge moved up by half the
                // upper thumb.
                thumbUpperAdjustment = verticalUpperDesiredSize.Height / 2;
                thumbAdjustmentVertical = (verticalLowerDesiredSize.Height + verticalUpperDesiredSize.Height) / 2;
            }

            if (ParentChart != null)
            {
                Axis axis = IsVertical ? ParentChart.AxisY : ParentChart.AxisX;
                double max = axis.GetMax();
                double min = axis.GetMin();

                // A value with no local setting follows the axis bound, so an untouched selector
                // spans the whole axis; a value that has been set is kept across renders.
                double upperValue = ReadLocalValue(UpperValueProperty) == DependencyProperty.UnsetValue ? max : UpperValue;
                double lowerValue = ReadLocalValue(LowerValueProperty) == DependencyProperty.UnsetValue ? min : LowerValue;

                // NaN results are skipped, leaving the previous Maximum, Minimum or value in
                // place.
                if (!double.IsNaN(max))
                {
                    Maximum = max;
                }

                if (!double.IsNaN(min))
                {
                    Minimum = min;
                }

                if (!double.IsNaN(upperValue))
                {
                    UpperValue = upperValue;
                }

                if (!double.IsNaN(lowerValue))
                {
                    LowerValue = lowerValue;
                }

                // Only the dimension along the orientation gets the thumb extension; the other
                // matches the plot exactly, because its adjustment stays 0.
                Width = ParentChart.PlotRect.Width + thumbAdjustmentHorizontal;
                Height = ParentChart.PlotRect.Height + thumbAdjustmentVertical;
                double rectXPos = ParentChart.PlotRect.X - thumbLowerAdjustment;
                double rectYPos = ParentChart.PlotRect.Y - thumbUpperAdjustment;

                SetValue(Canvas.LeftProperty, rectXPos);
                SetValue(Canvas.TopProperty, rectYPos);
            }
        }

        /// <summary>
        /// The usable length is the control's size along the track less half of each thumb,
        /// matching the extension added in InitializeRangeSlider; 410 pixels with 10-pixel thumbs
        /// leaves 400, so over a 0 to 100 range a 40-pixel drag is 10 units.
        /// </summary>
        protected override double PixelsToUnits(double pixels)
        {
            double fullPixels = Orientation == Orientation.Vertical ? ActualHeight : ActualWidth;

            //Adjust the size of the total amount of pixels to take into account the size of the Thumbs
            fullPixels -= 0.5 * (Orientation == Orientation.Vertical ?
                                    _elementVerticalLowerThumb.ActualHeight : _elementLowerThumb.ActualWidth);
            fullPixels -= 0.5 * (Orientation == Orientation.Vertical ?
                                    _elementVerticalUpperThumb.ActualHeight : _elementUpperThumb.ActualWidth);

            return pixels * (Maximum - Minimum) / (fullPixels);
        }

        /// <summary>
        /// Updates the actual displayed track based on the thumb positions
        /// and the current Maximum and Minimum.
        /// </summary>
        protected override void UpdateTrackLayout()
        {
            // Layout is skipped until the control is loaded and the template for the current
            // orientation exists.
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
            // Runs only with a five-column template and an attached chart; otherwise the columns
            // keep their widths.
            if (_elementHorizontalTemplate.ColumnDefinitions != null && _elementHorizontalTemplate.ColumnDefinitions.Count == 5
                && ParentChart != null)
            {
                // Column 0 spans Minimum to LowerValue, column 2 LowerValue to UpperValue, and
                // column 4 UpperValue to Maximum, all in axis pixels.
                double col1Width = ParentChart.AxisX.Convert(LowerValue) - ParentChart.AxisX.Convert(Minimum);
                double col3Width = ParentChart.AxisX.Convert(UpperValue) - ParentChart.AxisX.Convert(LowerValue);
                double col5Width = ParentChart.AxisX.Convert(Maximum) - ParentChart.AxisX.Convert(UpperValue);
                double thumbWidth = _elementLowerThumb.ActualWidth;
                // When the selection is narrower than a thumb, the side whose width changed since
                // the last layout is pushed back so the middle is exactly one thumb wide, and its
                // value is recomputed from pixels; with 10-pixel thumbs, a middle of 6 and column
                // 0 grown to 104, column 0 becomes 100 and LowerValue follows.
                if (col3Width < thumbWidth)
                {
                    if (col1Width != x1)
                    {
                        col1Width = col1Width - (thumbWidth - col3Width);
                        col3Width = thumbWidth;
                        LowerValue = ParentChart.AxisX.ConvertBack(col1Width + ParentChart.AxisX.Convert(Minimum));
                    }
                    else if (col5Width != x3)
                    {
                        col5Width = col5Width - (thumbWidth - col3Width);
                        col3Width = thumbWidth;
                        var max = ParentChart.AxisX.ConvertBack(ParentChart.AxisX.Convert(Maximum) - col5Width);
                        // The new upper value is applied only when it stays above Minimum.
                        if(max > Minimum)
                            UpperValue = max;
                    }
                }
                // Saved after any correction, so the next layout compares against the corrected
                // widths.
                x1 = col1Width;
                x3 = col5Width;
                // Negative widths, and widths that fail DataUtils.IsValid, are not written, so the
                // column keeps its previous width.
                if (DataUtils.IsValid(col1Width) && col1Width >= 0)
                {
                    _elementHorizontalTemplate.ColumnDefinitions[0].Width = new GridLength(col1Width, GridUnitType.Pixel);
                }

                if (DataUtils.IsValid(col3Width) && col3Width >= 0)
                {
                    // Column 2 gets the selection width minus one thumb width, floored at 0.
                    _elementHorizontalTemplate.ColumnDefinitions[2].Width = new GridLength(Math.Max(0, col3Width - _elementLowerThumb.ActualWidth), GridUnitType.Pixel);
                }

                if (DataUtils.IsValid(col5Width) && col5Width >= 0)
                {
                    _elementHorizontalTemplate.ColumnDefinitions[4].Width = new GridLength(col5Width, GridUnitType.Pixel);
                }
            }
        }

        private void UpdateVerticalTrackLayout()
        {
            // Rows run top to bottom, so row 4 spans Minimum to LowerValue, row 2 the selection
            // and row 0 UpperValue to Maximum; unlike the horizontal layout, no thumb-width
            // correction is made to the values.
            if (_elementVerticalTemplate.RowDefinitions != null && _elementVerticalTemplate.RowDefinitions.Count == 5
                && ParentChart != null)
            {
                // Plot position px (y axis is inverted)
                double row5Height = -(ParentChart.AxisY.Convert(LowerValue) - ParentChart.AxisY.Convert(Minimum));
                double row3Height = -(ParentChart.AxisY.Convert(UpperValue) - ParentChart.AxisY.Convert(LowerValue));
                double row1Height = -(ParentChart.AxisY.Convert(Maximum) - ParentChart.AxisY.Convert(UpperValue));

                if (DataUtils.IsValid(row5Height) && row5Height >= 0)
                {
                    _elementVerticalTemplate.RowDefinitions[4].Height = new GridLength(row5Height, GridUnitType.Pixel);
                }

                if (DataUtils.IsValid(row3Height) && row3Height >= 0)
                {
                    // The middle row is never shorter than one thumb height: a 30-pixel selection
                    // with 10-pixel thumbs gives 20, and a 15-pixel one gives 10.
                    _elementVerticalTemplate.RowDefinitions[2].Height = new GridLength(Math.Max(row3Height - _elementVerticalLowerThumb.ActualHeight, _elementVerticalLowerThumb.ActualHeight), GridUnitType.Pixel);
                }

                if (DataUtils.IsValid(row1Height) && row1Height >= 0)
                {
                    _elementVerticalTemplate.RowDefinitions[0].Height = new GridLength(row1Height, GridUnitType.Pixel);
                }
            }
        }

        /// <summary>
        /// Runs before every render of the attached chart, so the size, position and range follow
        /// changes to the plot and the axis.
        /// </summary>
        private void OnParentChartRendering(Object sender, RenderEventArgs e)
        {
            InitializeRangeSlider();
        }
    }
}
