#region Import

using DorviRo;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Text;
using System.ComponentModel;
using Windows.UI.Xaml.Shapes;
using C1.Xaml.Chart.Interaction;
#endregion


namespace C1.Xaml.Chart
{
	/// <summary>
	/// Represents axis in C1XYChart
	/// </summary>
	/// <seealso cref="T:DorviRo.IAxis"/>
	public class Axis : DependencyObject, IAxis, IStyleProvider
    {
        #region dependency properties

        /// <summary>
        /// Properties registered with PropertyChanged redraw the owning C1FlexChart when they
        /// change.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(Axis), new PropertyMetadata((object)null, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register("Labels", typeof(bool), typeof(Axis), new PropertyMetadata((object)true, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(Position), typeof(Axis), new PropertyMetadata((object)Position.Auto, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty OriginProperty =
            DependencyProperty.Register("Origin", typeof(double), typeof(Axis), new PropertyMetadata((object)double.NaN, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty ReversedProperty =
            DependencyProperty.Register("Reversed", typeof(bool), typeof(Axis), new PropertyMetadata((object)false, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty LabelAngleProperty =
            DependencyProperty.Register("LabelAngle", typeof(double), typeof(Axis), new PropertyMetadata((object)0.0, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty LabelMinProperty =
            DependencyProperty.Register("LabelMin", typeof(bool), typeof(Axis), new PropertyMetadata((object)false, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty LabelMaxProperty =
            DependencyProperty.Register("LabelMax", typeof(bool), typeof(Axis), new PropertyMetadata((object)false, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register("Format", typeof(string), typeof(Axis), new PropertyMetadata((object)"", new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MajorTickMarksProperty =
            DependencyProperty.Register("MajorTickMarks", typeof(TickMark), typeof(Axis), new PropertyMetadata((object)TickMark.Outside, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MajorGridProperty =
            DependencyProperty.Register("MajorGrid", typeof(bool), typeof(Axis), new PropertyMetadata((object)false, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MajorUnitProperty =
            DependencyProperty.Register("MajorUnit", typeof(double), typeof(Axis), new PropertyMetadata((object)double.NaN, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MinorTickMarksProperty =
            DependencyProperty.Register("MinorTickMarks", typeof(TickMark), typeof(Axis), new PropertyMetadata((object)TickMark.None, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MinorGridProperty =
            DependencyProperty.Register("MinorGrid", typeof(bool), typeof(Axis), new PropertyMetadata((object)false, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MinorUnitProperty =
            DependencyProperty.Register("MinorUnit", typeof(double), typeof(Axis), new PropertyMetadata((object)double.NaN, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty AxisLineProperty =
            DependencyProperty.Register("AxisLine", typeof(bool), typeof(Axis), new PropertyMetadata((object)true, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(double), typeof(Axis), new PropertyMetadata((object)double.NaN, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(Axis), new PropertyMetadata((object)double.NaN, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty LogBaseProperty =
            DependencyProperty.Register("LogBase", typeof(double), typeof(Axis), new PropertyMetadata((object)double.NaN, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty LabelAlignmentProperty =
            DependencyProperty.Register("LabelAlignment", typeof(AxisLabelAlignment), typeof(Axis), new PropertyMetadata((object)AxisLabelAlignment.Center, new PropertyChangedCallback(PropertyChanged)));
        /// <summary>
        /// This property has no change callback, so setting it does not redraw by itself.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(ChartStyle), typeof(Axis), new PropertyMetadata((object)null));
        public static readonly DependencyProperty GroupStyleProperty =
            DependencyProperty.Register("GroupStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata((object)null));
        public static readonly DependencyProperty TitleStyleProperty =
            DependencyProperty.Register("TitleStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata((object)null, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty MajorGridStyleProperty =
            DependencyProperty.Register("MajorGridStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata((object)null));
        public static readonly DependencyProperty MinorGridStyleProperty =
            DependencyProperty.Register("MinorGridStyle", typeof(ChartStyle), typeof(Axis), new PropertyMetadata((object)null));
        public static readonly DependencyProperty OverlappingLabelsProperty =
            DependencyProperty.Register("OverlappingLabels", typeof(OverlappingLabels), typeof(Axis), new PropertyMetadata(OverlappingLabels.Auto, new PropertyChangedCallback(PropertyChanged)));

        public static readonly DependencyProperty ScrollbarProperty =
            DependencyProperty.Register("Scrollbar", typeof(C1AxisScrollbar), typeof(Axis), new PropertyMetadata(null, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(Axis), new PropertyMetadata((object)null, new PropertyChangedCallback(PropertyChanged)));
        /// <summary>
        /// The default binding "Value,Text" names two members separated by a comma.
        /// </summary>
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(string), typeof(Axis), new PropertyMetadata((object)"Value,Text", new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty PlotAreaNameProperty =
            DependencyProperty.Register("PlotAreaName", typeof(string), typeof(Axis), new PropertyMetadata((object)null, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty StaggeredLinesProperty =
            DependencyProperty.Register("StaggeredLines", typeof(int), typeof(Axis), new PropertyMetadata((object)1, new PropertyChangedCallback(PropertyChanged)));
        /// <summary>
        /// This property has no change callback. A new tick length shows only on the next redraw.
        /// </summary>
        public static readonly DependencyProperty TickLengthProperty =
            DependencyProperty.Register("TickLength", typeof(int), typeof(Axis), new PropertyMetadata((object)4));
        public static readonly DependencyProperty TimeUnitProperty =
            DependencyProperty.Register("TimeUnit", typeof(TimeUnits), typeof(Axis), new PropertyMetadata((object)TimeUnits.Day, new PropertyChangedCallback(PropertyChanged)));

        public static readonly DependencyProperty GroupNamesProperty =
            DependencyProperty.Register("GroupNames", typeof(string), typeof(Axis), new PropertyMetadata((object)null, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty GroupItemsPathProperty =
            DependencyProperty.Register("GroupItemsPath", typeof(string), typeof(Axis), new PropertyMetadata((object)null, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty GroupSeparatorProperty =
            DependencyProperty.Register("GroupSeparator", typeof(AxisGroupSeparator), typeof(Axis), new PropertyMetadata((object)AxisGroupSeparator.None, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty GroupProviderProperty =
            DependencyProperty.Register("GroupProvider", typeof(IAxisGroupProvider), typeof(Axis), new PropertyMetadata((object)null, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty GroupTitleAlignmentProperty =
            DependencyProperty.Register("GroupTitleAlignment", typeof(AxisLabelAlignment), typeof(Axis), new PropertyMetadata((object)AxisLabelAlignment.Center, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty GroupVisibilityLevelProperty =
            DependencyProperty.Register("GroupVisibilityLevel", typeof(int), typeof(Axis), new PropertyMetadata((object)0, new PropertyChangedCallback(PropertyChanged)));
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(ChartType?), typeof(Axis), new PropertyMetadata(null, new PropertyChangedCallback(PropertyChanged)));

        #endregion

        #region Declaration

        internal AxisRenderer _axrend;

        /// <summary>
        /// Style, GroupStyle and both grid styles start as fresh instances, so GetStyle can call
        /// ToStyle on them right after construction. The renderer is created here and is shared by
        /// every conversion and layout call.
        /// </summary>
        public Axis()
        {
            Style = new ChartStyle();
            // The major grid defaults to a 0.25-wide stroke.
            MajorGridStyle = new ChartStyle() { StrokeThickness = .25 };
            MinorGridStyle = new ChartStyle();
            _axrend = new AxisRenderer(this);
            GroupStyle = new ChartStyle();
		}

        #endregion

        #region Internal Properties
        /// <summary>
        /// When true, Min and Max changes keep the cached InitMin and InitMax.
        /// </summary>
        internal bool InnerUpdating { get; set; }

        /// <summary>
        /// NaN marks "not yet computed" for both cached limits.
        /// </summary>
        private double _initMin = double.NaN, _initMax = double.NaN;
        /// <summary>
        /// The first non-NaN result of Extensions.GetMin is cached until Min is set from outside. A
        /// NaN result is not cached and is recomputed on every read.
        /// </summary>
        internal double InitMin
        {
            get
            {
                if (!double.IsNaN(_initMin)) return _initMin;
                return _initMin = Extensions.GetMin(this);
            }
        }
        /// <summary>
        /// The first non-NaN result of Extensions.GetMax is cached the same way. It is cleared when
        /// Max is set from outside.
        /// </summary>
        internal double InitMax
        {
            get
            {
                if (!double.IsNaN(_initMax)) return _initMax;
                return _initMax = Extensions.GetMax(this);
            }
        }
        #endregion

        #region Properties

        #region Appearance

        /// <summary>
        /// Gets or sets the axis title.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether axis smlabels are displayed.
        /// </summary>
        public bool Labels
        {
            get { return (bool)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the axis element relative to the plot area.
        /// </summary>
        public Position Position
        {
            get { return (Position)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value at which the associated axis crosses, The value to use in data coordinates. Default is NaN, auto position cross.
        /// </summary>
        public double Origin
        {
            get { return (double)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to plot the series from min to max or from max to min.
        /// </summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the angle of tick labels (unused in radar charts)
        /// </summary>
        public double LabelAngle
        {
            get { return (double)GetValue(LabelAngleProperty); }
            set { SetValue(LabelAngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show axis label in the center of the associated axis.
        /// </summary>
        public bool LabelMin
        {
            get { return (bool)GetValue(LabelMinProperty); }
            set { SetValue(LabelMinProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show axis label in the end of the associated axis. (unused in radar charts)
        /// </summary>
        public bool LabelMax
        {
            get { return (bool)GetValue(LabelMaxProperty); }
            set { SetValue(LabelMaxProperty, value); }
        }

        /// <summary>
        /// Gets or sets axis values format. String reprsentation of the labels on the axis.
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets layout for the major tick marks. This value only has an impact when the position of the axis Position property is LeftTop or RightBottom.
        /// When the axis position is LeftTop, Outside means the tick is on left, Inside means the tick is on the top.
        /// TickMark.TickMask.Right|TickMark.TickMask.Bottom means Outside
        /// TickMark.TickMask.Left|TickMark.TickMask.Top meas Inside
        /// </summary>
        public TickMark MajorTickMarks
        {
            get { return (TickMark)GetValue(MajorTickMarksProperty); }
            set { SetValue(MajorTickMarksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show grid lines on the axis.
        /// </summary>
        public bool MajorGrid
        {
            get { return (bool)GetValue(MajorGridProperty); }
            set { SetValue(MajorGridProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that describes the interval between major tick marks.
        /// </summary>
        public double MajorUnit
        {
            get { return (double)GetValue(MajorUnitProperty); }
            set { SetValue(MajorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets layout for the minor tick marks. This value only has an impact when the position of the axis Position property is LeftTop or RightBottom.
        /// When the axis position is LeftTop, Outside means the tick is on left, Inside means the tick is on the top.
        /// TickMark.TickMask.Right|TickMark.TickMask.Bottom means Outside
        /// TickMark.TickMask.Left|TickMark.TickMask.Top meas Inside
        /// Default is None.
        /// </summary>
        public TickMark MinorTickMarks
        {
            get { return (TickMark)GetValue(MinorTickMarksProperty); }
            set { SetValue(MinorTickMarksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show grid lines on the minor axis.
        /// </summary>
        public bool MinorGrid
        {
            get { return (bool)GetValue(MinorGridProperty); }
            set { SetValue(MinorGridProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that describes the interval between minor tick marks.
        /// </summary>
        public double MinorUnit
        {
            get { return (double)GetValue(MinorUnitProperty); }
            set { SetValue(MinorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to draw a line along the axis.
        /// </summary>
        public bool AxisLine
        {
            get { return (bool)GetValue(AxisLineProperty); }
            set { SetValue(AxisLineProperty, value); }
        }
        #endregion

        #region Scale

        /// <summary>
        /// Gets or sets a value that represents the minimum value of the scale for the associated axis.
        /// </summary>
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the maximum value for the associated axis.
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that represents the base to use when the series is plotted on a logarithmic scale.
        /// </summary>
        public double LogBase
        {
            get { return (double)GetValue(LogBaseProperty); }
            set { SetValue(LogBaseProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label alignment.
        /// </summary>
        public AxisLabelAlignment LabelAlignment
        {
            get { return (AxisLabelAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }

        #endregion

        #region Style

        /// <summary>
        /// Gets or sets the style of axis.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }


        /// <summary>
        /// Gets or sets the style of groups.
        /// </summary>
        public ChartStyle GroupStyle
        {
            get { return (ChartStyle)GetValue(GroupStyleProperty); }
            set { SetValue(GroupStyleProperty, value); }
        }


        /// <summary>
        /// Gets or sets the style of axis title.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get { return (ChartStyle)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the major grid line.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get { return (ChartStyle)GetValue(MajorGridStyleProperty); }
            set { SetValue(MajorGridStyleProperty, value); }
        }

        /// <summary>
        ///  Gets or sets the style of the minor grid line.
        /// </summary>
        public ChartStyle MinorGridStyle
        {
            get { return (ChartStyle)GetValue(MinorGridStyleProperty); }
            set { SetValue(MinorGridStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets how overlapping axis labels in this axis should be rendered.
        /// </summary>
        public OverlappingLabels OverlappingLabels
        {
            get { return (OverlappingLabels)GetValue(OverlappingLabelsProperty); }
            set { SetValue(OverlappingLabelsProperty, value); }
        }
        #endregion

        #region ScrollBar

        /// <summary>
        /// Gets or sets the <see cref="C1AxisScrollbar"/> of axis.
        /// </summary>
        public C1AxisScrollbar Scrollbar
        {
            get { return (C1AxisScrollbar)GetValue(ScrollbarProperty); }
            set { SetValue(ScrollbarProperty, value); }
        }
        #endregion

        #region Data

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable) GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string Binding
        {
            get { return (string) GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        public string PlotAreaName
        {
            get { return (string)GetValue(PlotAreaNameProperty); }
            set { SetValue(PlotAreaNameProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets a value that indicates the number of rows to stagger the tick labels of the axis.
        /// The property has no effect when the Position property set to Left or Right, the ClientRectangle
        /// width is bellow zero or the  <see cref="P:C1.Xaml.Chart.Axis.Labels" />  property is false.
        /// </summary>
        /// <remarks>Use this property value of 2 to stagger every two tick labels of the axis.</remarks>
        public int StaggeredLines
        {
            get { return (int) GetValue(StaggeredLinesProperty); }
            set { SetValue(StaggeredLinesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the length of tick in pixels. Default is 4.
        /// </summary>
        public int TickLength
        {
            get { return (int)(GetValue(TickLengthProperty)); }
            set { SetValue(TickLengthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the TimeUnit. It only works for date and time axis, or in a category axis containing Date or Time.
        /// By default, it is TimeUnits.Day. You can set it as Hour, Minute, etc., to make the axis filter the labels in the unit.
        /// </summary>
        public TimeUnits TimeUnit
        {
            get { return (TimeUnits)GetValue(TimeUnitProperty); }
            set { SetValue(TimeUnitProperty, value); }
        }

        /// <summary>
        /// Converts a value from axis world coordinates to plot area coordinates.
        /// </summary>
        /// <param name="val">Value in axis data.</param>
        /// <returns>The value converted into the coordinate in the plot area.</returns>
        public double Convert(double val)
        {
            // The conversion is delegated to the renderer, so results depend on the last layout
            // and on any custom conversion that has been set.
            return _axrend.Convert(val);
        }

        /// <summary>
        /// Converts a value from plot area coordinates to axis world coordinates.
        /// </summary>
        /// <param name="val">Value in pixels.</param>
        /// <returns>The value converted into the value in axis data.</returns>
        public double ConvertBack(double val)
        {
            // This is the inverse of Convert and uses the same renderer state.
            return _axrend.ConvertBack(val);
        }

        public virtual AxisType AxisType { get; internal set; }

        /// <summary>
        /// Gets the parent Chart object.
        /// </summary>
        /// <value>You can use this to get back to your main chart if you only have a
        /// collection of series.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IChart Chart { get; set; }

        /// <summary>
        /// This method will be called when dependecy properties is changed.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        static void PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Axis a = (Axis)obj;
            // A Min set from outside discards the cached InitMin so the next read recomputes it.
            // Changes made while InnerUpdating is true keep the cache, so internal limit updates
            // do not lose the starting range.
            if (args.Property == MinProperty && !a.InnerUpdating)
            {
                a._initMin = double.NaN;
            }
            // The same rule applies to Max and the cached InitMax.
            if (args.Property == MaxProperty && !a.InnerUpdating)
            {
                a._initMax = double.NaN;
            }
            var chart = a.Chart as C1FlexChart;
            // A new scroll bar is pointed back at this axis. An old one is detached from the chart
            // only when the axis already belongs to a C1FlexChart.
            if (args.Property == ScrollbarProperty)
            {
                if (a.Scrollbar != null)
                    a.Scrollbar.ParentAxis = a;

                var oldAxisScrollBar = args.OldValue as C1AxisScrollbar;
                if (oldAxisScrollBar != null && chart != null)
                    chart.RemoveScrollbar(args.OldValue as C1AxisScrollbar);
            }

            // Every property registered with this callback redraws the chart. Style, GroupStyle,
            // MajorGridStyle, MinorGridStyle and TickLength have no callback, so changing them
            // alone does not invalidate.
            if (chart != null)
                chart.Invalidate();
        }

        bool IAxis.HasOrigin { get; set; }
        _Size IAxis.DesiredSize { get; set; }
        /// <summary>
        /// This returns the limits the renderer computed, not the Min property, which may be NaN.
        /// </summary>
        double IAxis.GetMin()
        {
            return _axrend.ActualMin;
        }
        double IAxis.GetMax()
        {
            return _axrend.ActualMax;
        }

        protected virtual double GetHeight(IRenderEngine engine, double maxWidth)
        {
            // The scroll bar's thickness across the axis is added. An X axis adds its height and a
            // Y axis adds its width. For example, a 30 px axis with a 20 px tall scroll bar on an
            // X axis reports 50.
            var ssize = Scrollbar == null ? 0 :
                        AxisType == AxisType.X ? Scrollbar.DesiredSize.Height : Scrollbar.DesiredSize.Width;

            return _axrend.GetHeight(engine, maxWidth) + ssize;
        }

        double IAxis.GetHeight(IRenderEngine engine, double maxWidth)
        {
            return GetHeight(engine, maxWidth);
        }
        _Size IAxis.AnnoSize
        {
            get
            {
                return _axrend.AnnoSize;
            }
            set
            {
                _axrend.AnnoSize = value;
            }
        }

        void IAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            _axrend.Layout(axisRect, plotRect);

            // Only a Y-axis scroll bar is moved here, with its top aligned to the axis rectangle's
            // top.
            if (Scrollbar != null && AxisType == AxisType.Y)
            {
                Canvas.SetTop(Scrollbar, axisRect.Top);
            }

            // The scroll bar is resized after the renderer has laid out the axis, so it uses the
            // new axis rectangle.
            if (Scrollbar != null)
                Scrollbar.SetAxisScrollbarSize();

        }
        void IAxis.Render(IRenderEngine engine)
        {
            _axrend.Render(engine);
        }


        /// <summary>
        /// These hold the last data range seen, so the scroll bar limits are reset only when the
        /// data range changes.
        /// </summary>
        double dataMin = double.NaN;
        double dataMax = double.NaN;
        /// <summary>
        /// The dataMin and dataMax parameters shadow the cached fields of the same name, so "this."
        /// selects the cache.
        /// </summary>
        void IAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            bool updateMinScrollbar = false;
            bool updateMaxScrollbar = false;
            // NaN never compares equal to anything, itself included. So the first call, while the
            // cached value is still NaN, always counts as a change. A NaN dataMin arriving again
            // also counts as a change on every call.
            if (this.dataMin != dataMin)
            {
                this.dataMin = dataMin;
                if (Scrollbar != null && Scrollbar.autoMin)
                {
                    // Clearing Min before the renderer recomputes lets the new data range decide
                    // the lower limit while the scroll bar is in auto mode. This assignment goes
                    // through PropertyChanged, which resets the cached InitMin and invalidates the
                    // chart unless InnerUpdating is set.
                    Min = double.NaN;
                    updateMinScrollbar = true;
                }
            }
            if (this.dataMax != dataMax)
            {
                this.dataMax = dataMax;
                if (Scrollbar != null && Scrollbar.autoMax)
                {
                    // This is the upper-limit counterpart of the Min reset. It has the same
                    // PropertyChanged side effects.
                    Max = double.NaN;
                    updateMaxScrollbar = true;
                }
            }
            // This must run after Min and Max are cleared and before the scroll bar is updated,
            // because Extensions.GetMin and GetMax below read the limits it produces.
            _axrend.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);

            if (updateMinScrollbar)
            {
                // Minimum is assigned first, then LowerValue receives the same number. Both are
                // left untouched when no limit could be found.
                var min = Extensions.GetMin(this);
                if (!double.IsNaN(min))
                    Scrollbar.LowerValue = Scrollbar.Minimum = min;
                // autoMin is set back to true after the scroll bar values are assigned. The next
                // data change then resets Min again instead of keeping the previous range.
                Scrollbar.autoMin = true;
            }
            if (updateMaxScrollbar)
            {
                // The upper limit is read only after the renderer has taken the new data range.
                var max = Extensions.GetMax(this);
                if (!double.IsNaN(max))
                    Scrollbar.UpperValue = Scrollbar.Maximum = max;
                // autoMax is set back to true after the assignments, so later data changes keep
                // following the data.
                Scrollbar.autoMax = true;
            }
        }

        Dictionary<double, string> IAxis.CustomLabels
        {
            get { return _axrend.CustomLabels; }
            set { _axrend.CustomLabels = value; }
        }

        _Rect IAxis.Rect
        {
            get { return _axrend.AxisRect; }
        }

        internal List<IEnumerable<DoubleRange>> AxisGroupedLabels
        {
            // The result is null when no renderer exists.
            get { return _axrend == null ? null : _axrend.AxisGroupedLabels; }
            set
            {
                // The renderer is only written when the list reference differs.
                if (_axrend != null && _axrend.AxisGroupedLabels != value)
                    _axrend.AxisGroupedLabels = value;
            }
        }

        public string GroupNames
        {
            get { return (string) GetValue(GroupNamesProperty); }
            set { SetValue(GroupNamesProperty, value); }
        }

        public string GroupItemsPath
        {
            get { return (string) GetValue(GroupItemsPathProperty); }
            set { SetValue(GroupItemsPathProperty, value); }
        }

        public AxisGroupSeparator GroupSeparator
        {
            get { return (AxisGroupSeparator) GetValue(GroupSeparatorProperty); }
            set { SetValue(GroupSeparatorProperty, value); }
        }

        public IAxisGroupProvider GroupProvider
        {
            get { return (IAxisGroupProvider) GetValue(GroupProviderProperty); }
            set { SetValue(GroupProviderProperty, value); }
        }

        public AxisLabelAlignment GroupTitleAlignment
        {
            get { return (AxisLabelAlignment) GetValue(GroupTitleAlignmentProperty); }
            set { SetValue(GroupTitleAlignmentProperty, value); }
        }

        public int GroupVisibilityLevel
        {
            get { return (int) GetValue(GroupVisibilityLevelProperty); }
            set { SetValue(GroupVisibilityLevelProperty, value); }
        }
        public ChartType? ChartType
        {
            get { return (ChartType?)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }
       
        string IAxis.FormatValue(double value)
        {
            return _axrend.FormatValue(value);
        }

        /// <summary>
        /// The custom conversion functions are stored in the renderer and replace its own mapping
        /// for Convert and ConvertBack.
        /// </summary>
        void IAxis.SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _axrend.SetCustomConversion(convert, convertBack);
        }

        void IAxis.RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            _axrend.RenderPolar(engine, radarChart);
        }

        List<double> IAxis.GetValues()
        {
            return _axrend.GetValues();
        }

        /// <summary>
        /// Each named style is combined first with the axis style and then with the chart-wide
        /// style from GetStyle(null). Any other name, or null, yields the axis style combined with
        /// the chart style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            var s = Style.ToStyle();
            if (name == "MajorGrid")
            {
                return (MajorGridStyle != null ? MajorGridStyle.ToStyle().Combine(s) : s).Combine(((IStyleProvider)Chart).GetStyle(null));
            }
            if (name == "MinorGrid")
            {
                // When MinorGridStyle or TitleStyle is null, the axis style is used in its place.
                return (MinorGridStyle != null ? MinorGridStyle.ToStyle().Combine(s) : s).Combine(((IStyleProvider)Chart).GetStyle(null));
            }
            if (name == "Title")
            {
                return (TitleStyle != null ? TitleStyle.ToStyle().Combine(s) : s).Combine(((IStyleProvider)Chart).GetStyle(null));
            }

            return ChartStyle.Combine(s, ((IStyleProvider)Chart).GetStyle(null));
        }
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style is stored as null rather than wrapped, so the property is cleared.
            var s = style == null ? null : new ChartStyle(style);
            if (name == "MajorGrid")
            {
                MajorGridStyle = s;
            }
            else
            if (name == "MinorGrid")
            {
                MinorGridStyle = s;
            }
            else
            if (name == "Title")
            {
                TitleStyle = s;
            }
            else
                Style = s;
        }

        /// <summary>
        /// This sets the chart type on the renderer only. It does not change the ChartType property
        /// and does not invalidate the chart.
        /// </summary>
        public void SetChartType(ChartType? type)
        {
            if (_axrend != null)
            {
               _axrend.ChartType = type;
            }
        }

        _Style IAxis.GetGroupStyle()
        {
            // The result is null when GroupStyle has been cleared.
            return GroupStyle == null ? null : GroupStyle.ToStyle();
        }

        void IAxis.SetGroupStyle(_Style style)
        {
            // The style is always wrapped in a new ChartStyle, so the caller's instance is not
            // kept.
            GroupStyle = new ChartStyle(style);
        }
        #endregion
    }
}
