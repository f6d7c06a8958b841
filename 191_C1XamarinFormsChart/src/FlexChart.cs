using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Represents a <see cref="FlexChart"/> control that provides many features to make charts including legend, axis, dataLabel etc.
    /// </summary>
    [C1LicensedControl]
    public class FlexChart : ChartBase, IChart, IChartBase
    {
        /// <summary>
        /// Backing store for DataLabel; the interface view reads this field directly, so it must be
        /// kept in step with the public setter.
        /// </summary>
        private ChartDataLabel _dataLabel;

        /// <summary>
        /// Private alias over the AxisX bindable property so Initialize and the interface members
        /// share one storage; assigning it raises OnAxisPropertyChanged.
        /// </summary>
        private ChartAxis _axisX
        {
            get => AxisX;
            set => AxisX = value;
        }

        /// <summary>
        /// Private alias over the AxisY bindable property; assigning it runs OnAxisPropertyChanged
        /// with AxisType.Y.
        /// </summary>
        private ChartAxis _axisY
        {
            get => AxisY;
            set => AxisY = value;
        }

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ChartTypeProperty =
            BindablePropertyEx.Register<FlexChart, ChartType>(nameof(ChartType),
            ChartType.Column,
            (s, o, n) => s.OnChartTypePropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="Stacking"/> dependency property.
        /// </summary>
        public static readonly BindableProperty StackingProperty =
            BindablePropertyEx.Register<FlexChart, ChartStackingType>(nameof(Stacking),
            ChartStackingType.None,
            (s, o, n) => s.OnStackingPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="Rotated"/> dependency property.
        /// </summary>
        public static readonly BindableProperty RotatedProperty =
            BindablePropertyEx.Register<FlexChart, bool>(nameof(Rotated),
            false,
            (s, o, n) => s.OnRotatedPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="BindingX"/> dependency property.
        /// </summary>
        public static readonly BindableProperty BindingXProperty =
            BindablePropertyEx.Register<FlexChart, string>(nameof(BindingX),
            string.Empty,
            (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Identifies the <see cref="PlotMargin"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PlotMarginProperty =
            BindablePropertyEx.Register<FlexChart, Thickness>(nameof(PlotMargin),
            new Thickness(double.NaN),
            (s, o, n) => s.PropertyChanged());

        /// <summary>
        /// Identifies the <see cref="AxisX"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AxisXProperty =
            BindablePropertyEx.Register<FlexChart, ChartAxis>(nameof(AxisX),
            null,
            (s, o, n) => s.OnAxisPropertyChanged(o, n, AxisType.X));

        /// <summary>
        /// Identifies the <see cref="AxisY"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AxisYProperty =
            BindablePropertyEx.Register<FlexChart, ChartAxis>(nameof(AxisY),
            null,
            (s, o, n) => s.OnAxisPropertyChanged(o, n, AxisType.Y));

        /// <summary>
        /// Identifies the <see cref="Options"/> dependency property.
        /// </summary>
        public static readonly BindableProperty OptionsProperty =
            BindablePropertyEx.Register<FlexChart, ChartOptions>(nameof(Options),
            null,
            (s, o, n) => s.OptionsChanged());

        /// <summary>
        /// Identifies the <see cref="SelectedSeries"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SelectedSeriesProperty =
            BindablePropertyEx.Register<FlexChart, ChartSeries>(nameof(SelectedSeries),
            null,
            (s, o, n) => s.OnSelectionChanged());

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChart"/> class.
        /// </summary>
        public FlexChart()
        {
            // Runs after the bindable property defaults are in place, so the null checks in
            // Initialize see the null axis defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes the default values.
        /// </summary>
        void Initialize()
        {
            // Axes start null from their bindable defaults, so each is created here once; an axis
            // set earlier is kept.
            if(_axisX == null)
            {
                _axisX = new ChartAxis
                {
                    AxisType = AxisType.X,
                    Position = ChartPositionType.Bottom
                };
            }
            if (_axisY == null)
            {
                // The Y axis default differs from X by showing major grid lines and hiding major
                // tick marks.
                _axisY = new ChartAxis
                {
                    AxisType = AxisType.Y,
                    Position = ChartPositionType.Left,
                    MajorGrid = true,
                    MajorTickMarks = ChartTickMarkType.None
                };

            }                        

            // Reassigns Chart after creation because the axis property-changed callback may
            // already have set it; both axes must point back to this chart.
            _axisX.Chart = _axisY.Chart = this;

            if (_dataLabel == null)
            {
                _dataLabel = new ChartDataLabel();
                _dataLabel.Chart = this;
            }

            // Always replaces Options, which fires OptionsChanged and links the new options to
            // this chart.
            Options = new ChartOptions();

            // Each series added takes this chart as its owner (its bindings and source fall back to the chart's).
            _series.CollectionChanged += Series_CollectionChanged;
        }

        /// <summary>
        /// Finalizes all the native objects and cleans up memory.
        /// </summary>
        public void Dispose()
        {
            FinalizeUI();
        }

        /// <summary>
        /// Setting an axis to null does not leave it null: OnAxisPropertyChanged replaces it with a
        /// fresh axis, so this only detaches the current axes.
        /// </summary>
        void FinalizeUI()
        {
            if (AxisX != null)
                AxisX = null;

            if (AxisY != null)
                AxisY = null;
        }

        /// <summary>
        /// Returns true for an empty series collection as well, since no series is found that is
        /// visible.
        /// </summary>
        internal bool IsAllSeriesHidden()
        {
            foreach (var ser in _series)
            {
                if (ser.Visibility != ChartSeriesVisibilityType.Hidden)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A series with its own ChartType overrides the chart-wide type; any single Candlestick or
        /// HighLowOpenClose series makes the whole chart financial.
        /// </summary>
        internal bool IsFinanceChart()
        {
            for (int i = 0; i < _series.Count; i++)
            {
                var cType = (_series[i].ChartType != null) ? _series[i].ChartType : ChartType;
                if (cType == ChartType.Candlestick || cType == ChartType.HighLowOpenClose)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// With no series the result is false. When the chart type is a spline kind, every series
        /// must either inherit it or have a spline type of its own. Otherwise every series must set
        /// its own spline type.
        /// </summary>
        internal bool IsSplineChart()
        {
            bool isSpline = false;
            for (int i = 0; i < _series.Count; i++)
            {
                if (ChartType == ChartType.Spline || ChartType == ChartType.SplineSymbols || ChartType == ChartType.SplineArea)
                {
                    isSpline = true;
                    if (_series[i].ChartType == null)
                        continue;

                    // Matches by name, so any ChartType whose name contains "Spline" counts as a
                    // spline type.
                    if (!_series[i].ChartType.ToString().Contains("Spline"))
                    {
                        isSpline = false;
                        break;
                    }                    
                }
                else
                {
                    if (_series[i].ChartType == null || (_series[i].ChartType != null && !_series[i].ChartType.ToString().Contains("Spline")))
                    {
                        isSpline = false;
                        break;
                    }
                    isSpline = true;
                }
            }
            return isSpline;
        }

        /// <summary>
        /// Every series in the collection gets its Chart reassigned on each change, not only the
        /// added ones; redraw is skipped while an update batch is open.
        /// </summary>
        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // assign chart to series
            for (int i = 0, n = Series.Count; i < n; i++)
            {
                ((IChartSeries)Series[i]).Chart = this;
            }
            if (_updating == 0)
            {
                Invalidate();
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets a value that determines how the series data are displayed.
        /// </summary>
        public ChartType ChartType
        {
            get => (ChartType)GetValue(ChartTypeProperty);
            set => SetValue(ChartTypeProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that determines how to stack series that belong to the same group.
        /// </summary>
        public ChartStackingType Stacking
        {
            get => (ChartStackingType)GetValue(StackingProperty);
            set => SetValue(StackingProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to rotate the chart 90 degrees.
        /// </summary>
        /// <remarks>
        /// Rotating inverts the axes and values without using different chart types with hardcoded rotations.
        /// X values are measured on the vertical line, while Y values are measured on the horizontal line.
        /// This property is typically set to false, which results in X axis values on bottom.
        /// If you use BarChart which by default has the X axis values on Y axis, then set this property to true
        /// to have the BarChart paint the X axis values on the X axis.
        /// </remarks>
        public bool Rotated
        {
            get => (bool)GetValue(RotatedProperty);
            set => SetValue(RotatedProperty, value);
        }

        /// <summary>
        /// Gets or sets the name of the string property that contains the series X values.
        /// </summary>
        public string BindingX
        {
            get => (string)GetValue(BindingXProperty);
            set => SetValue(BindingXProperty, value);
        }

        /// <summary>
        /// Gets or sets the margin padding around the entire plot area.
        /// </summary>
        public Thickness PlotMargin
        {
            get => (Thickness)GetValue(PlotMarginProperty);
            set => SetValue(PlotMarginProperty, value);
        }

        /// <summary>
        /// Gets or sets the chart's primary X axis.
        /// </summary>
        public ChartAxis AxisX
        {
            get => (ChartAxis)GetValue(AxisXProperty);
            set => SetValue(AxisXProperty, value);
        }

        /// <summary>
        /// A null axis is never stored in effect: a default axis is built with Bottom or Left
        /// position. It is only handed to this method's local, however, so the property itself
        /// still returns null.
        /// </summary>
        private void OnAxisPropertyChanged(ChartAxis oldValue, ChartAxis newValue, AxisType axisType)
        {
            if(oldValue != newValue)
            {
                if(newValue == null)
                    newValue = new ChartAxis() { Position = axisType == AxisType.X ? ChartPositionType.Bottom : ChartPositionType.Left };

                // The axis type is forced from which property was set, so one ChartAxis instance
                // assigned to AxisY becomes a Y axis.
                newValue.AxisType = axisType;
                newValue.Chart = this;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the chart's primary Y axis.
        /// </summary>
        public ChartAxis AxisY
        {
            get => (ChartAxis)GetValue(AxisYProperty);
            set => SetValue(AxisYProperty, value);
        }

        /// <summary>
        /// Gets or sets additional properties to apply to the chart plot area.
        /// </summary>
        public ChartOptions Options
        {
            get => (ChartOptions)GetValue(OptionsProperty);
            set => SetValue(OptionsProperty, value);
        }

        /// <summary>
        /// Gets a collection of <see cref="ChartSeries"/> objects which constitute data source of the chart.
        /// The chart displays numeric X values and at least one Y value for each series.
        /// </summary>
        public ObservableCollection<ChartSeries> Series => _series;

        /// <summary>
        /// Gets or sets the <see cref="ChartSeries"/> currently selected in the chart.
        /// </summary>
        public ChartSeries SelectedSeries
        {
            get => (ChartSeries)GetValue(SelectedSeriesProperty);
            set => SetValue(SelectedSeriesProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="ChartDataLabel"/> defining data labels appearance and position.
        /// </summary>
        public ChartDataLabel DataLabel
        {
            get => _dataLabel;
            set
            {
                // A null label is allowed; the interface DataLabel then returns null.
                if(_dataLabel != value)
                {
                    _dataLabel = value;
                    if (_dataLabel != null)
                        _dataLabel.Chart = this;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Occurrs when <see cref="ChartSeries.Visibility"/> property of a <see cref="ChartSeries"/> object is changed.
        /// </summary>
        public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;

        internal event EventHandler<EventArgs> ChartTypeChanged;

        #endregion

        #region Hit testing
        /// <summary>
        /// Determines the logical element at the specified position relative to the origin of the control.
        /// </summary>
        /// <param name="pt">The position to test.</param>
        /// <returns>
        /// A <see cref="ChartHitTestInfo"/> object that provides information about the hit target.
        /// </returns>
        public override ChartHitTestInfo HitTest(Point pt)
        {
            return HitTestAction(pt);
        }
        #endregion

        #region Dynamic UI

        /// <summary>
        /// Converts a <see cref="Point"/> from control coordinates to data coordinates (reverse data transformation).
        /// </summary>
        /// <param name="pt">The <see cref="Point"/> in control coordinates.</param>
        /// <returns>The <see cref="Point"/> converted to data coordinates.</returns>
        public Point PointToData(Point pt)
        {
            // Uses only the primary axes; series with their own axes need those axes for
            // conversion.
            return new Point(AxisX.ConvertBack(pt.X),
                AxisY.ConvertBack(pt.Y));
        }

        /// <summary>
        /// Converts a <see cref="Point"/> from data coordinates to control coordinates (forward data transformation).
        /// </summary>
        /// <param name="pt">The <see cref="Point"/> in data coordinates.</param>
        /// <returns>The <see cref="Point"/> converted to control coordinates.</returns>
        public Point DataToPoint(Point pt)
        {
            return new Point(AxisX.Convert(pt.X),
                AxisY.Convert(pt.Y));
        }
        #endregion

        #region IChart interface and defaults
        IChartAxis IChart.AxisX => _axisX;

        IChartAxis IChart.AxisY => _axisY;

        IChartDataLabel IChart.DataLabel => _dataLabel;

        /// <summary>
        /// A Bar series or a Bar chart type swaps the meaning of Rotated: Bar with Rotated false
        /// draws rotated. The first Bar series decides, ahead of the chart-wide type.
        /// </summary>
        bool IChart.IsRotated()
        {
            for (int i = 0; i < Series.Count; i++)
            {
                if (Series[i].ChartType == ChartType.Bar)
                    return !Rotated;
            }
            if (ChartType == ChartType.Bar)
                return !Rotated;
            else
                return Rotated;
        }
        /// <summary>
        /// The primary axes come first, then each distinct series axis in series order; reference
        /// equality prevents duplicates, and each added axis is linked to this chart.
        /// </summary>
        List<IChartAxis> IChart.GetAxes()
        {
            var list = new List<IChartAxis>();
            list.Add(_axisX);
            list.Add(_axisY);
            for (int i = 0, n = Series.Count; i < n; i++)
            {
                var ser = Series[i];
                var axis = ser.AxisX;
                if (axis != null && !list.Contains(axis))
                {
                    list.Add(axis);
                    axis.Chart = this;
                }
                axis = ser.AxisY;
                if (axis != null && !list.Contains(axis))
                {
                    list.Add(axis);
                    axis.Chart = this;
                }
            }
            return list;
        }


        /// <summary>
        /// Per-axis lists shared with other internal code; nothing here fills them.
        /// </summary>
        internal List<double> axisXM = new List<double>();
        internal List<double> axisYM = new List<double>();
        internal List<double> AxisXInitM = new List<double>();
        internal List<double> AxisYInitM = new List<double>();
                
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
        }

        /// <summary>
        /// This has side effects: it overwrites BindingX from the first series that has one, and
        /// sets ItemsSource from the first series with a source when the chart has none.
        /// </summary>
        List<object> IChart.GetXItems()
        {
            // infer BindingX from series
            List<object> oItems = null;
            foreach (ChartSeries ser in this.Series)
            {
                if (!string.IsNullOrEmpty(ser.BindingX))
                {
                    BindingX = ser.BindingX;
                    break;
                }
            }

            // infer ItemsSource from series
            if (ItemsSource == null)
            {
                foreach (ChartSeries ser in this.Series)
                {
                    if (ser.ItemsSource != null)
                    {
                        ItemsSource = ser.ItemsSource;
                        break;
                    }
                }
            }

            // if itemsSource and binding set, read and convert item values here
            if (ItemsSource != null && !string.IsNullOrEmpty(BindingX))
            {
                oItems = new List<object>();
                var idata = ItemsSource as IEnumerable;
                if (idata != null)
                {
                    foreach (object obj in idata)
                    {
                        object o = DataUtils.GetValue(obj, BindingX);
                        // int, float and decimal become double so numeric X values compare
                        // uniformly; other types, such as long, DateTime or strings, are passed
                        // through unchanged.
                        if (o is int || o is float || o is decimal)
                        {
                            o = System.Convert.ToDouble(o);
                        }
                        oItems.Add(o);
                    }
                }

                // Only the first waterfall series gets the X items to adjust, and it changes the
                // same list that is returned.
                var waterfallSer = Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
                if(waterfallSer != null)
                {
                    waterfallSer.UpdateXItems(oItems);
                }
            }

            return oItems;
        }

        /// <summary>
        /// PlotMargin defaults to NaN on every side, and that NaN is passed through unchanged here.
        /// </summary>
        _Margin IChart.GetPlotMargin()
        {
            return new _Margin()
            {
                Bottom = PlotMargin.Bottom,
                Left = PlotMargin.Left,
                Right = PlotMargin.Right,
                Top = PlotMargin.Top
            };
        }

        /// <summary>
        /// Unknown names return null. Without Options the fallbacks are a cluster size of 70
        /// percent and bubble sizes of 5 to 30.
        /// </summary>
        object IChart.GetOption(string name)
        {
            switch (name)
            {
                case "ClusterSize":
                    return Options == null ? new ElementSize { SizeType = ElementSizeType.Percentage, Value = 70 }
                    : Options.ClusterSize;

                case "InterpolateNulls":
                    return Options == null ? false : Options.InterpolateNulls;

                case "BubbleMinSize":
                    return Options == null ? 5 : Options.BubbleMinSize;

                case "BubbleMaxSize":
                    return Options == null ? 30 : Options.BubbleMaxSize;
            }
            return null;
        }

        /// <summary>
        /// The getter returns a copy, so adding to it does not change the chart. The setter drops
        /// items that are not ChartSeries, and keeps the chart of a series that already belongs to
        /// another chart.
        /// </summary>
        IList<IChartSeries> IChart.Series
        {
            get { return _series.ToList<IChartSeries>(); }
            set
            {
                _series.Clear();
                if (value != null)
                {
                    foreach (IChartSeries ser in value)
                    {
                        ChartSeries cser = ser as ChartSeries;
                        if (cser != null)
                        {
                            if (cser.Chart == null)
                                cser.Chart = this;

                            _series.Add(cser);
                        }
                    }
                }
            }
        }

        IChartSeries IChart.SelectedSeries => SelectedSeries;

        IChartSeries IChart.CreateSeries()
        {
            return new ChartSeries();
        }

        #endregion IChart interface and defaults

        #region IChart Internal interface implementation defaults

        void IChart.OnRenderingData(IRenderEngine engine)
        {
        }

        #endregion
                
        private ObservableCollection<ChartSeries> _series = new ObservableCollection<ChartSeries>();


        private ObservableCollection<IChartLayer> _layers = new ObservableCollection<IChartLayer>();

        /// <summary>
        /// Gets the collection of layers of the chart.
        /// </summary>
        public ObservableCollection<IChartLayer> Layers => _layers;


        #region Property changed

        protected void OptionsChanged()
        {
            if (Options != null)
            {
                Options.Chart = this;
            }
            Invalidate();
        }

        /// <summary>
        /// An open tooltip would point at geometry from the old type, so it is closed before
        /// listeners run and the chart redraws.
        /// </summary>
        protected void OnChartTypePropertyChanged(ChartType oldValue, ChartType newValue)
        {
            if(newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                if (XFAndroidDefaultToolTip != null)
                    XFAndroidDefaultToolTip.IsVisible = false;
                ChartTypeChanged?.Invoke(this, new EventArgs());
                Invalidate();
            }
        }

        /// <summary>
        /// Closes tooltips for the same reason as a chart type change, because stacking moves the
        /// plotted points.
        /// </summary>
        protected void OnStackingPropertyChanged(ChartStackingType oldValue, ChartStackingType newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                if (XFAndroidDefaultToolTip != null)
                    XFAndroidDefaultToolTip.IsVisible = false;
                Invalidate();
            }
        }

        /// <summary>
        /// Rotation moves every point, so tooltips are closed before redrawing.
        /// </summary>
        protected void OnRotatedPropertyChanged(bool oldValue, bool newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                if (XFAndroidDefaultToolTip != null)
                    XFAndroidDefaultToolTip.IsVisible = false;
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Invalidates the chart layout and visuals.
        /// </summary>
        public override void Invalidate()
        {
        }

        /// <summary>
        /// Layout invalidation here only rechecks custom data labels.
        /// </summary>
        internal override void InvalidateLayout()
        {
            HasCustomDataLabel();
        }

        internal void OnSeriesVisiblityChanged(ChartSeries series)
        {
            SeriesVisibilityChanged?.Invoke(this, new SeriesEventArgs(series));
        }
    }
}
