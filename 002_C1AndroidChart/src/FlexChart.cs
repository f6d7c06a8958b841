/*
 * FlexChart is an Android chart view that holds axes, series, layers, a data label and options,
 * and hands them to a ChartRenderer through its IChart implementation. Property setters go through
 * dependency properties whose change callbacks close the tooltip, pick an animation type and call
 * Invalidate, which redraws two stacked render canvases once the UI exists. On top of those
 * canvases, a FrameLayout holds user-supplied views such as custom symbols, axis labels, data
 * labels and tooltips, and another holds chart layers. Taps go through OnPointerPressed to legend
 * toggling and selection. Layout passes rebuild custom symbols and axis labels from caches kept on
 * the series and axes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using C1.Android.Chart.Annotation;
using C1.Android.Core;
using C1.DataCollection;
using Thickness = C1.Android.Core.C1Thickness;

namespace C1.Android.Chart
{
    [C1LicensedControlAttribute]
    public class FlexChart : ChartBase, IChart
    {
        #region Static Field
        /// <summary>
        /// Each property is registered with a default and a change callback. ChartType starts as
        /// Column, Stacking as None and Rotated as false, and each of those three callbacks acts
        /// only when the value really changes.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty = DependencyPropertyEx.Register<FlexChart, ChartType>(nameof(ChartType), ChartType.Column, null, (s, o, n) => s.OnChartTypePropertyChanged(o, n));
        public static readonly DependencyProperty StackingProperty = DependencyPropertyEx.Register<FlexChart, ChartStackingType>(nameof(Stacking), ChartStackingType.None, null, (s, o, n) => s.OnStackingPropertyChanged(o, n));
        public static readonly DependencyProperty RotatedProperty = DependencyPropertyEx.Register<FlexChart, bool>(nameof(Rotated), false, null, (s, o, n) => s.OnRotatedPropertyChanged(o, n));
        /// <summary>
        /// BindingX and PlotMargin only call PropertyChanged(). PlotMargin defaults to NaN on every
        /// side, and GetPlotMargin passes those NaN values to the renderer unchanged.
        /// </summary>
        public static readonly DependencyProperty BindingXProperty = DependencyPropertyEx.Register<FlexChart, string>(nameof(BindingX), string.Empty, null, (s, o, n) => s.PropertyChanged());
        public static readonly DependencyProperty PlotMarginProperty = DependencyPropertyEx.Register<FlexChart, Thickness>(nameof(PlotMargin), new Thickness(double.NaN), null, (s, o, n) => s.PropertyChanged());
        /// <summary>
        /// Both axis properties share one callback, and the AxisType argument tells it which role
        /// to stamp on whatever axis is assigned.
        /// </summary>
        public static readonly DependencyProperty AxisXProperty = DependencyPropertyEx.Register<FlexChart, ChartAxis>(nameof(AxisX), null, null, (s, o, n) => s.OnAxisPropertyChanged(o, n, AxisType.X));
        public static readonly DependencyProperty AxisYProperty = DependencyPropertyEx.Register<FlexChart, ChartAxis>(nameof(AxisY), null, null, (s, o, n) => s.OnAxisPropertyChanged(o, n, AxisType.Y));
        public static readonly DependencyProperty OptionsProperty = DependencyPropertyEx.Register<FlexChart, ChartOptions>(nameof(Options), null, null, (s, o, n) => s.OptionsChanged());
        public static readonly DependencyProperty SelectedSeriesProperty = DependencyPropertyEx.Register<FlexChart, ChartSeries>(nameof(SelectedSeries), null, null, (s, o, n) => s.OnSelectionChanged());
        #endregion Static Field

        #region Field
        /// <summary>
        /// This is not a field but an alias that reads and writes the AxisX dependency property.
        /// Assigning to it therefore runs OnAxisPropertyChanged just like the public setter.
        /// </summary>
        private ChartAxis _axisX
        {
            get { return AxisX; }
            set { AxisX = value; }
        }

        private ChartAxis _axisY
        {
            get { return AxisY; }
            set { AxisY = value; }
        }

        private ChartDataLabel _dataLabel;
        private ObservableCollection<ChartSeries> _series = new ObservableCollection<ChartSeries>();
        private ObservableCollection<IChartLayer> _layers = new ObservableCollection<IChartLayer>();
        /// <summary>
        /// Mirrors the layers currently attached through OnLayersCollectionChanged. A Reset event
        /// carries no OldItems, so this list is what tells the handler which layers to detach.
        /// </summary>
        private readonly List<IChartLayer> _attachedLayers = new List<IChartLayer>();
        private ChartRenderer _chartRenderer;
        
        /// <summary>
        /// Main render surface. The plot-area canvas below is a second view whose PlotAreaRenderer
        /// wraps the same ChartRenderer, so both draw from one set of computed data.
        /// </summary>
        private FlexChartRenderCanvas canvas;
        private FlexChartRenderCanvasPlotArea canvasPlotArea;
        /// <summary>
        /// Host for user-supplied views: custom symbols, custom axis labels, custom data labels and
        /// the custom tooltip. Each of these is added, positioned and removed here.
        /// </summary>
        private ViewGroup customElementsLayer;
        /// <summary>
        /// Host for chart layers that are Views but not annotations. OnLayersCollectionChanged adds
        /// and removes their views.
        /// </summary>
        internal FrameLayout _layersCanvas;
        /// <summary>
        /// Engine passed to HandleCustomAxisLabels and RenderCustomDataLabels. It is created once
        /// in Initialize.
        /// </summary>
        private RenderEngine _engine;
        internal List<double> axisXM = new List<double>();
        internal List<double> axisYM = new List<double>();
        internal List<double> AxisXInitM = new List<double>();
        internal List<double> AxisYInitM  = new List<double>();

        /// <summary>
        /// Raised from OnPointerPressed after the legend and selection handling.
        /// </summary>
        internal event EventHandler<C1TappedEventArgs> TappingOnAnnotation;

        /// <summary>
        /// Both helpers forward to the DependencyProperty itself, so every typed property below
        /// stores its value through the registrations above.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Default axes and the data label are created before the XML attributes are parsed, so the
        /// parser can set values on them. Initialize then skips anything that already exists. Each
        /// axis assignment runs OnAxisPropertyChanged, but its Invalidate call does nothing yet
        /// because the canvas has not been built.
        /// </summary>
        public FlexChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (_axisX == null)
            {
                _axisX = new ChartAxis()
                {
                    AxisType = AxisType.X,
                    Position = ChartPositionType.Bottom
                };
            }

            if (_axisY == null)
            {
                _axisY = new ChartAxis()
                {
                    AxisType = AxisType.Y,
                    Position = ChartPositionType.Left,
                    MajorGrid = true,
                    MajorTickMarks = ChartTickMarkType.None
                };
            }

            _dataLabel = new ChartDataLabel();
            _dataLabel.Chart = this;

            if (attrs != null)
            {
                XmlAttribueParser.parseFlexChart(this, context, attrs);
            }

            Initialize();
        }

        /// <summary>
        /// With no attributes to parse, Initialize builds all defaults itself.
        /// </summary>
        public FlexChart(Context context) : base(context)
        {
            Initialize();
        }

        /// <summary>
        /// The order matters. Axes and the data label come first. Options is assigned next, and its
        /// callback attaches the options to this chart. Collection handlers are subscribed before
        /// any series or layer can be added. The renderer must exist before InitializeUI, because
        /// the canvases receive it there.
        /// </summary>
        private void Initialize()
        {
            if (_axisX == null)
            {
                _axisX = new ChartAxis()
                {
                    AxisType = AxisType.X,
                    Position = ChartPositionType.Bottom
                };
            }

            if (_axisY == null)
            {
                _axisY = new ChartAxis()
                {
                    AxisType = AxisType.Y,
                    Position = ChartPositionType.Left,
                    MajorGrid = true,
                    MajorTickMarks = ChartTickMarkType.None
                };
            }

            // Axes created in the XML constructor are only linked to the chart here, which covers
            // both construction paths.
            _axisX.Chart = _axisY.Chart = this;
            if (_dataLabel == null)
            {
                _dataLabel = new ChartDataLabel();
                _dataLabel.Chart = this;
            }

            Options = new ChartOptions();
            _layers.CollectionChanged += OnLayersCollectionChanged;
            _series.CollectionChanged += OnSeriesCollectionChanged;
           
            // CreateChartRenderer is virtual and runs during construction. An override therefore
            // executes before the subclass constructor body has run.
            _chartRenderer = CreateChartRenderer();
            _engine = new RenderEngine(false);
            InitializeUI();
        }

        /// <summary>
        /// Clears both main axis properties through FinalizeUI.
        /// </summary>
        public void Dispose()
        {
            FinalizeUI();
        }

        private void FinalizeUI()
        {
            if (AxisX != null)
            {
                AxisX = null;
            }

            if (AxisY != null)
            {
                AxisY = null;
            }
        }

        /// <summary>
        /// The order of the AddView calls sets the drawing order. The main canvas is at the bottom,
        /// then the plot-area canvas, then custom element views, then layer views on top. The
        /// tooltip is then brought to the front.
        /// </summary>
        private void InitializeUI()
        {
            canvas = new FlexChartRenderCanvas(Context);
            canvas.Chart = this;
            canvas.ChartRenderer = _chartRenderer;
            ViewGroup.LayoutParams param = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            canvas.LayoutParameters = param;
            AddView(canvas);
            canvasPlotArea = new FlexChartRenderCanvasPlotArea(Context);
            canvasPlotArea.Chart = this;
            canvasPlotArea.ChartRenderer = new PlotAreaRenderer( _chartRenderer);
            canvas.LayoutParameters = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.FillParent, FrameLayout.LayoutParams.FillParent);
            AddView(canvasPlotArea);

            canvas.plotArea = canvasPlotArea;
            // A ViewGroup skips its own OnDraw unless told otherwise, so both the chart and the
            // canvas opt in to drawing here.
            SetWillNotDraw(false);
            canvas.SetWillNotDraw(false);
            canvas.SetBackgroundColor(Color.Transparent);

            customElementsLayer = new FrameLayout(Context);
            customElementsLayer.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            customElementsLayer.SetBackgroundColor(Color.Transparent);
            AddView(customElementsLayer);

            _layersCanvas = new FrameLayout(Context);
            _layersCanvas.SetBackgroundColor(Color.Transparent);
            AddView(_layersCanvas);

            ToolTip?.BringToFront();

            // Taps recognised by the helper are routed to OnPointerPressed, which is the entry
            // point for legend toggling, selection and annotation taps.
            var tapHelper = new C1TapHelper(this, false, true, true);
            tapHelper.Tapped += OnPointerPressed;
        }
        #endregion

        /// <summary>
        /// A series in Legend or Visible state counts as not hidden. With no series at all, the
        /// loop never runs and the method returns true.
        /// </summary>
        internal bool IsAllSeriesHidden()
        {
            foreach (ChartSeries series in _series)
            {
                if (series.Visibility != ChartSeriesVisibilityType.Hidden)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A series' own ChartType overrides the chart's type when set. The chart counts as
        /// financial if any effective type is Candlestick or HighLowOpenClose. With no series, the
        /// result is false.
        /// </summary>
        internal bool IsFinanceChart()
        {
            for (int i = 0; i < _series.Count; i++)
            {
                var chartType = _series[i].ChartType ?? ChartType;
                if (chartType == ChartType.Candlestick || chartType == ChartType.HighLowOpenClose)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When the chart type is in the spline family, each series without its own type counts as
        /// spline, and the first series whose own type name lacks "Spline" makes the result false.
        /// Otherwise every series must carry its own type containing "Spline". For example, a
        /// Spline chart with series types [none, Line] returns false, and a Line chart with
        /// [SplineArea, SplineSymbols] returns true. With no series, the result is false.
        /// </summary>
        internal bool IsSplineChart()
        {
            bool isSpline = false;
            for (int i = 0; i < _series.Count; i++)
            {
                var seriesType = _series[i].ChartType;
                if (ChartType == ChartType.Spline || ChartType == ChartType.SplineSymbols || ChartType == ChartType.SplineArea)
                {
                    isSpline = true;
                    // ToString on a set nullable enum gives the member name, so this is a
                    // substring test on names such as SplineSymbols.
                    if (seriesType.HasValue && !seriesType.ToString().Contains("Spline"))
                    {
                        isSpline = false;
                        break;
                    }
                }
                else if (!seriesType.HasValue || !seriesType.ToString().Contains("Spline"))
                {
                    isSpline = false;
                    break;
                }
                else
                {
                    isSpline = true;
                }
            }
            return isSpline;
        }

        /// <summary>
        /// Runs only after InitEvents has subscribed it, and then in addition to
        /// OnSeriesCollectionChanged. SelectedIndex is shifted so it keeps pointing at the same
        /// entry.
        /// </summary>
        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Inserting before or at the selected position pushes it back. For example,
                    // with SelectedIndex 3, adding two items at index 1 gives 5. A SelectedIndex
                    // of -1 is never shifted, because it is below any start index.
                    if (SelectedIndex >= e.NewStartingIndex)
                    {
                        SelectedIndex += e.NewItems.Count;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only a selection past the whole removed range moves. With SelectedIndex 5,
                    // removing two items from index 1 (covering 1 and 2) gives 3. A selection
                    // inside the removed range keeps its value.
                    if (SelectedIndex >= e.OldStartingIndex + e.OldItems.Count)
                    {
                        SelectedIndex -= e.OldItems.Count;
                    }
                    break;
            }

            // LoadCustomPlotElements reads these stored args to create a custom symbol only at
            // NewStartingIndex instead of rebuilding all of them.
            collectionChangedEventArgs = e;
            _dataChanged = true;
            if (AnimationMode != AnimationMode.All && UpdateAnimation != null)
            {
                animationProcessType = AnimationProcessType.Update_Series;
            }

            // Every series is re-linked to the chart, not only the added ones.
            for (int i = 0, count = Series.Count; i < count; i++)
            {
                ((IChartSeries)Series[i]).Chart = this;
            }

            if (_updating == 0)
            {
                Invalidate();
            }
        }

        #region Public Property
        /// <summary>
        /// The public properties below are thin typed wrappers. Setting one runs the matching
        /// change callback registered at the top of the class.
        /// </summary>
        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        public ChartStackingType Stacking
        {
            get { return (ChartStackingType)GetValue(StackingProperty); }
            set { SetValue(StackingProperty, value); }
        }

        public bool Rotated
        {
            get { return (bool)GetValue(RotatedProperty); }
            set { SetValue(RotatedProperty, value); }
        }

        public string BindingX
        {
            get { return (string)GetValue(BindingXProperty); }
            set { SetValue(BindingXProperty, value); }
        }

        public C1Thickness PlotMargin
        {
            get { return (Thickness)GetValue(PlotMarginProperty); }
            set { SetValue(PlotMarginProperty, value); }
        }

        public ChartAxis AxisX
        {
            get { return (ChartAxis)GetValue(AxisXProperty); }
            set { SetValue(AxisXProperty, value); }
        }

        /// <summary>
        /// The role and owner come from the property slot, not from the axis itself. An axis built
        /// as Y and assigned to AxisX becomes an X axis. Assigning the same instance again does
        /// nothing.
        /// </summary>
        private void OnAxisPropertyChanged(ChartAxis oldValue, ChartAxis newValue, AxisType axisType)
        {
            if (oldValue != newValue)
            {
                if (newValue == null)
                {
                    newValue = new ChartAxis()
                    {
                        Position = axisType == AxisType.X ? ChartPositionType.Bottom : ChartPositionType.Left
                    };
                }
                newValue.AxisType = axisType;
                newValue.Chart = this;
                Invalidate();
            }
        }

        public ChartAxis AxisY
        {
            get { return (ChartAxis)GetValue(AxisYProperty); }
            set { SetValue(AxisYProperty, value); }
        }

        public ChartOptions Options
        {
            get { return (ChartOptions)GetValue(OptionsProperty); }
            set { SetValue(OptionsProperty, value); }
        }

        /// <summary>
        /// There is no setter, so this collection lives as long as the chart, and the handlers
        /// subscribed in Initialize stay attached to it.
        /// </summary>
        public ObservableCollection<ChartSeries> Series
        {
            get { return _series; }
        }

        public ObservableCollection<IChartLayer> Layers
        {
            get { return _layers; }
        }

        public ChartSeries SelectedSeries
        {
            get { return (ChartSeries)GetValue(SelectedSeriesProperty); }
            set { SetValue(SelectedSeriesProperty, value); }
        }

        public ChartDataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }

            // Null is accepted and is simply not linked to the chart. A new non-null label is
            // linked before the redraw, so the renderer sees its owner.
            set
            {
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    if (_dataLabel != null)
                    {
                        _dataLabel.Chart = this;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Copies the renderer's internal _Rect into the public C1Rect type. The values are
        /// whatever the renderer last computed.
        /// </summary>
        public C1Rect PlotRect
        {
            get
            {
                var rect = _chartRenderer.PlotRect;
                return new C1Rect(rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }

        public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;

        internal event EventHandler<EventArgs> ChartTypeChanged;

        #endregion

        #region Public Method

        /// <summary>
        /// Converts the public point type to the renderer's internal _Point and lets the renderer
        /// do the hit test.
        /// </summary>
        public override ChartHitTestInfo HitTest(C1.Android.Core.C1Point pt)
        {
            return _chartRenderer.HitTest(new _Point(pt.X, pt.Y));
        }
        /// <summary>
        /// Only the chart's main axes are used, so positions on series-specific axes are converted
        /// with the main axes' scales. DataToPoint is the same mapping in the other direction.
        /// </summary>
        public C1.Android.Core.C1Point PointToData(C1.Android.Core.C1Point pt)
        {
            return new C1.Android.Core.C1Point(AxisX.ConvertBack(pt.X), AxisY.ConvertBack(pt.Y));
        }

        public C1.Android.Core.C1Point DataToPoint(C1.Android.Core.C1Point pt)
        {
            return new C1.Android.Core.C1Point(AxisX.Convert(pt.X), AxisY.Convert(pt.Y));
        }
       
        #endregion

        #region IChart
        /// <summary>
        /// The explicit IChart members hand the renderer the same axis and label objects that the
        /// public properties expose.
        /// </summary>
        IChartAxis IChart.AxisX
        {
            get
            {
                return _axisX;
            }
        }

        IChartAxis IChart.AxisY
        {
            get
            {
                return _axisY;
            }
        }

        IChartDataLabel IChart.DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }

        /// <summary>
        /// Bar is drawn horizontally, so a Bar type flips the meaning of Rotated. Any series whose
        /// own type is Bar decides the result before the chart type is checked. For example,
        /// Rotated true with one Bar series returns false, and a Column chart with no Bar series
        /// and Rotated true returns true.
        /// </summary>
        bool IChart.IsRotated()
        {
            for (int i = 0; i < Series.Count; i++)
            {
                var series = Series[i];
                if (series.ChartType == ChartType.Bar)
                {
                    return !Rotated;
                }
            }

            if (ChartType == ChartType.Bar)
                return !Rotated;

            return Rotated;
        }

        /// <summary>
        /// The main X and Y axes always sit at indices 0 and 1. Each series axis follows in series
        /// order, and each distinct axis is added once. Series axes are linked to the chart here as
        /// a side effect.
        /// </summary>
        List<IChartAxis> IChart.GetAxes()
        {
            List<IChartAxis> axes = new List<IChartAxis>();
            axes.Add(_axisX);
            axes.Add(_axisY);
            for (int i = 0, count = Series.Count; i < count; i++)
            {
                var series = Series[i];
                ChartAxis axisX = series.AxisX;
                if (axisX != null && !axes.Contains(axisX))
                {
                    axes.Add(axisX);
                    axisX.Chart = this;
                }
                ChartAxis axisY = series.AxisY;
                if (axisY != null && !axes.Contains(axisY))
                {
                    axes.Add(axisY);
                    axisY.Chart = this;
                }
            }
            return axes;
        }

        _Rect IChart.GetPlotRect()
        {
            return _chartRenderer.PlotRect;
        }

        /// <summary>
        /// This method has side effects. The chart's BindingX is overwritten by the first non-empty
        /// series BindingX, and if the chart has no ItemsSource it adopts the first series' source.
        /// It returns null when there is still no source or no binding; otherwise it returns one x
        /// value per data item.
        /// </summary>
        List<object> IChart.GetXItems()
        {
            List<object> xItems = null;

            #region grab data

            foreach (var series in Series)
            {
                if (!string.IsNullOrEmpty(series.BindingX))
                {
                    this.BindingX = series.BindingX;
                    break;
                }
            }

            if (ItemsSource == null)
            {
                foreach (var series in Series)
                {
                    if (series.ItemsSource != null)
                    {
                        ItemsSource = series.ItemsSource;
                        break;
                    }
                }
            }

            if (ItemsSource != null && !string.IsNullOrEmpty(BindingX))
            {

                var xs = new List<object>();

                if (ItemsSource is System.Collections.IEnumerable ds)
                {

                    foreach (var item in ds)
                    {
                        var x = DataUtils.GetValue(item, BindingX);

                        // int, float and decimal are widened to double so that numeric x values
                        // share one type. Other values, such as strings, are kept as they are.
                        if (x is int || x is float || x is decimal)
                        {
                            x = Convert.ToDouble(x);
                        }

                        xs.Add(x);
                    }
                }

                // Only the first waterfall series is given the list to adjust, and it works on the
                // same list instance that is returned.
                var wc = Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
                if (wc != null)
                {
                    wc.UpdateXItems(xs);
                }


                xItems = xs;
            }

            return xItems;
            #endregion
        }

        /// <summary>
        /// Copies each side of PlotMargin as is. The default NaN sides reach the renderer
        /// unchanged.
        /// </summary>
        _Margin IChart.GetPlotMargin()
        {
            return new _Margin()
            {
                Bottom = this.PlotMargin.Bottom,
                Left = this.PlotMargin.Left,
                Right = this.PlotMargin.Right,
                Top = this.PlotMargin.Top
            };
        }

        /// <summary>
        /// The renderer looks options up by name, and unknown names return null. When Options is
        /// null, fixed defaults apply: clusters at 70 percent, InterpolateNulls off, bubbles from 5
        /// to 30.
        /// </summary>
        object IChart.GetOption(string name)
        {
            switch (name)
            {
                case nameof(Options.ClusterSize):
                    return Options == null ? new ElementSize { SizeType = ElementSizeType.Percentage, Value = 70 } : Options.ClusterSize;

                case nameof(Options.InterpolateNulls):
                    return Options == null ? false : Options.InterpolateNulls;

                case nameof(Options.BubbleMinSize):
                    {
                        var value = Options == null ? 5 : Options.BubbleMinSize; // default 5 dp
                        // Bubble sizes are kept in dp and passed through
                        // ContextEx.ConvertDipsToPixels on every lookup, so the renderer always
                        // receives pixel values.
                        value = ContextEx.ConvertDipsToPixels(Context, (float)value);
                        return value;
                    }

                case nameof(Options.BubbleMaxSize):
                    {
                        var value = Options == null ? 30 : Options.BubbleMaxSize;
                        value = ContextEx.ConvertDipsToPixels(Context, (float)value);
                        return value;
                    }
            }
            return null;
        }

        /// <summary>
        /// The getter builds a new list on each call, so changes made to it never reach the chart.
        /// </summary>
        IList<IChartSeries> IChart.Series
        {
            get
            {
                return _series.ToList<IChartSeries>();
            }

            // Clear raises a Reset with no OldItems, so OnSeriesCollectionChanged does nothing for
            // it. Only ChartSeries instances are kept, and any other IChartSeries is dropped. An
            // existing owner on a series is left untouched.
            set
            {
                _series.Clear();
                if (value != null)
                {
                    foreach (IChartSeries cs in value)
                    {
                        var s = cs as ChartSeries;
                        if (s != null)
                        {
                            if (s.Chart == null)
                            {
                                s.Chart = this;
                            }
                            _series.Add(s);
                        }
                    }
                }
            }
        }

        IChartSeries IChart.SelectedSeries
        {
            get
            {
                return this.SelectedSeries;
            }
        }

        /// <summary>
        /// Returns a new series that is not added to Series.
        /// </summary>
        IChartSeries IChart.CreateSeries()
        {
            return new ChartSeries();
        }

        void IChart.OnRenderingData(IRenderEngine engine)
        {
        }

        #endregion

        /// <summary>
        /// Called once from Initialize. Subclasses override it to supply their own renderer.
        /// </summary>
        internal virtual ChartRenderer CreateChartRenderer()
        {
            return new ChartRenderer(this);
        }

        /// <summary>
        /// A null Options is allowed, because GetOption falls back to defaults.
        /// </summary>
        protected void OptionsChanged()
        {
            if (Options != null)
            {
                Options.Chart = this;
            }
            Invalidate();
        }

        /// <summary>
        /// Like the stacking and rotation callbacks, this closes the tooltip and switches the next
        /// animation to Load. It also raises ChartTypeChanged before the redraw.
        /// </summary>
        protected void OnChartTypePropertyChanged(ChartType oldValue, ChartType newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                this.animationProcessType = AnimationProcessType.Load;
                // The callback can run while XML attributes are parsed in the constructor, before
                // InitializeUI has created the plot-area canvas.
                if (canvasPlotArea != null)
                {
                    switch (newValue)
                    {
                        case ChartType.Line:
                        case ChartType.LineSymbols:
                        case ChartType.Spline:
                        case ChartType.SplineSymbols:
                            // Only the four line and spline types set the plot-area canvas to a
                            // software layer. Switching to another type leaves the layer type as
                            // it is.
                            canvasPlotArea.SetLayerType(LayerType.Software, null);
                            break;
                    }
                }

                if (ChartTypeChanged != null)
                {
                    ChartTypeChanged(this, new EventArgs());
                }
                Invalidate();
            }
        }

        protected void OnStackingPropertyChanged(ChartStackingType oldValue, ChartStackingType newValue)
        {
            if (newValue != oldValue)
            {
                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                this.animationProcessType = AnimationProcessType.Load;
                Invalidate();
            }
        }

        protected void OnRotatedPropertyChanged(bool oldValue, bool newValue)
        {
            if (newValue != oldValue)
            {

                if (ToolTip != null)
                    ToolTip.IsOpen = false;
                animationProcessType = AnimationProcessType.Load;
                Invalidate();
            }
        }

        /// <summary>
        /// Unsubscribing first means repeated calls still leave exactly one subscription.
        /// </summary>
        internal void InitEvents()
        {
            _series.CollectionChanged -= Series_CollectionChanged;
            _series.CollectionChanged += Series_CollectionChanged;
        }

        /// <summary>
        /// The legend hit index is used directly as the Series index. A tap toggles a series
        /// between Visible and Legend, and a Hidden series or an out-of-range index is left alone.
        /// </summary>
        private void HandleLegendToggle(C1Point pt)
        {
            int index = _legend.HitTest(pt.X, pt.Y);
            if (index >= 0 && index < Series.Count)
            {
                ChartSeries series = Series[index];
                if (series.Visibility == ChartSeriesVisibilityType.Visible)
                {
                    series.Visibility = ChartSeriesVisibilityType.Legend;
                    return;
                }
                if (series.Visibility == ChartSeriesVisibilityType.Legend)
                {
                    series.Visibility = ChartSeriesVisibilityType.Visible;
                }
            }
        }

        /// <summary>
        /// In Series mode, a legend hit selects its series at any distance, while a plot hit must
        /// fall within selectionDistance. SelectedIndex is always -1 in this mode. Point mode needs
        /// a real point index within that distance. Any miss clears both.
        /// </summary>
        private bool HandleSelection(C1Point pt)
        {
            ChartHitTestInfo hti = HitTest(pt);
            int prev = SelectedIndex;
            if (SelectionMode == ChartSelectionModeType.Series)
            {
                if (hti.Series != null)
                {
                    if (hti.ChartElement == ChartElementType.Legend)
                    {
                        SelectedSeries = (ChartSeries)hti.Series;
                        SelectedIndex = -1;
                    }
                    else if (hti.Distance < selectionDistance)
                    {
                        SelectedSeries = (ChartSeries)hti.Series;
                        SelectedIndex = -1;
                    }
                    else
                    {
                        SelectedSeries = null;
                        SelectedIndex = -1;
                    }
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }
            else if (SelectionMode == ChartSelectionModeType.Point)
            {
                if (hti.PointIndex >= 0 && hti.Distance < selectionDistance)
                {
                    SelectedSeries = (ChartSeries)hti.Series;
                    SelectedIndex = hti.PointIndex;
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }
            // Only a change of SelectedIndex is reported. For example, selecting a different
            // series in Series mode leaves the index at -1 and returns false.
            return (SelectedIndex != prev);
        }

        #region Property Changed
        /// <summary>
        /// After the base handling, each series reloads its data. Custom symbol views belong to the
        /// old data, so they are removed from the custom layer, each unload is reported, and the
        /// cache is emptied. The measure request then leads to OnLayout, where
        /// LoadCustomPlotElements builds the symbols again.
        /// </summary>
        protected override void OnItemsSourceChanged(object oldValue)
        {
            base.OnItemsSourceChanged(oldValue);

            if (Series != null)
            {
                foreach (ChartSeries series in Series)
                {
                    if (series.Chart == null)
                    {
                        series.Chart = this;
                    }

                    series.HandleItemsSourceChanged();

                    if (((IChartSeries)series).HasCustomSymbol)
                    {
                        List<SymbolEventArgs> argsCache = series.SymbolEventArgsCache;
                        if (argsCache != null && argsCache.Count > 0)
                        {
                            foreach (var args in argsCache)
                            {
                                var view = args.PlotElement.Content;
                                ViewEx.RemoveChild(customElementsLayer, view);
                                ((IChartSeries)series).OnSymbolUnloaded(args);
                            }
                            argsCache.Clear();
                            ViewEx.InvalidateMeasure(this); //trigger LoadCustomPlotElements again
                        }
                    }
                }
            }
        }

        protected override void Itemssource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Series != null)
            {
                foreach (ChartSeries series in Series)
                {
                    series.HandleItemsSourceChanged();

                    // On a Remove, one cached symbol is dropped: the one at OldStartingIndex. This
                    // assumes the cache index lines up with the data index.
                    if (((IChartSeries)series).HasCustomSymbol && e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        List<SymbolEventArgs> argsCache = series.SymbolEventArgsCache;

                        if (argsCache != null && argsCache.Count > 0)
                        {
                            var args = argsCache[e.OldStartingIndex];
                            var view = args.PlotElement.Content;
                            ViewEx.RemoveChild(customElementsLayer, view);
                            ((IChartSeries)series).OnSymbolUnloaded(args);
                            argsCache.Remove(args);
                        }
                    }
                }
            }

            // The base handling and a fresh measure run after the caches are adjusted, so the next
            // layout works from the updated caches.
            base.Itemssource_CollectionChanged(sender, e);
            ViewEx.InvalidateMeasure(this);
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// The base handling always runs first. Legend toggling and selection act only on down
        /// events and may both run for the same tap, with the toggle first.
        /// </summary>
        protected void OnPointerPressed(object sender, C1TappedEventArgs e)
        {
            base.OnPointerPressed(e);

            if (LegendToggle || SelectionMode != ChartSelectionModeType.None)
            {
                // An up event returns early here, so when toggling or selection is enabled,
                // TappingOnAnnotation is raised only for down events. When neither is enabled, it
                // is raised for every tap.
                if (!e.IsDown)
                {
                    return;
                }

                var pt = GetTappedPoint(e);
                if (LegendToggle)
                {
                    HandleLegendToggle(pt);
                }

                if (SelectionMode != ChartSelectionModeType.None)
                {
                    HandleSelection(pt);
                }
            }

            if (TappingOnAnnotation != null)
            {
                TappingOnAnnotation(this, e);
            }
        }

        /// <summary>
        /// Nothing happens while an update is open (_updating non-zero) or before InitializeUI has
        /// built the canvases, which makes constructor-time callbacks harmless. Both canvases are
        /// flagged dirty and redrawn together.
        /// </summary>
        public override void Invalidate()
        {
            if (_updating == 0 && canvas != null)
            {
                canvas.Dirty = true;
                canvasPlotArea.Dirty = true;
                ViewEx.InvalidateDrawing(canvas);
                ViewEx.InvalidateDrawing(canvasPlotArea);
            }
        }
        #endregion

        #region Override Method
        /// <summary>
        /// Custom data labels are re-rendered before the arrange request, so their views are in
        /// place when layout runs.
        /// </summary>
        internal override void InvalidateLayout()
        {
            if (HasCustomDataLabel())
            {
                InvalidateCustomDataLabels();
            }

            ViewEx.InvalidateArrange(this);
        }

        /// <summary>
        /// After base.OnMeasure, the chart reports the main canvas's measured size as its own.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(canvas.MeasuredWidth, canvas.MeasuredHeight);
        }

        /// <summary>
        /// Custom symbols and custom labels for the main X and Y axes are rebuilt on every layout.
        /// Series-specific axes are not handled here. In the designer, sample data replaces the
        /// series first, unless IsXF is set.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            if (ViewEx.IsDesignTime(this) && !IsXF)
                LoadDesignTimeData();
            LoadCustomPlotElements();

            if (((IChartAxis)AxisX).HasCustomLabel)
                AxisX.HandleCustomAxisLabels(_engine);
            if (((IChartAxis)AxisY).HasCustomLabel)
                AxisY.HandleCustomAxisLabels(_engine);
        }
        #endregion


        #region Custom Data Label

        /// <summary>
        /// Returns without work when there are no custom data labels or when the engine does not
        /// exist yet.
        /// </summary>
        void InvalidateCustomDataLabels()
        {
            if (HasCustomDataLabel() && _engine != null)
            {
                _chartRenderer.RenderCustomDataLabels(_engine);
            }
        }

        #endregion Custom Data Label

        #region private method
        internal void OnSeriesVisiblityChanged(ChartSeries series)
        {
            if (SeriesVisibilityChanged != null)
                SeriesVisibilityChanged(this, new SeriesEventArgs(series));
        }

        /// <summary>
        /// On Add, each layer is linked to the chart and remembered. Only non-annotation layers get
        /// their view added to the layers canvas. Actions other than Add, Remove and Reset are
        /// ignored.
        /// </summary>
        internal void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var ni in e.NewItems)
                    {
                        var l = ni as IChartLayer;
                        if (l != null)
                        {
                            l.Chart = this;
                            _attachedLayers.Add(l);
                            if (_layersCanvas != null && !(l is Annotation.IAnnotationBase))
                            {
                                _layersCanvas.AddView(ni as View);
                            }
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no OldItems, so the remembered layers are used instead. ToArray
                // takes a copy, so removing entries from _attachedLayers inside the loop does not
                // disturb the iteration.
                var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? (System.Collections.IList)_attachedLayers.ToArray() : e.OldItems;
                if (oldItems != null)
                {
                    foreach (var oi in oldItems)
                    {
                        var l = oi as IChartLayer;
                        if (l != null)
                        {
                            if (_layersCanvas != null && !(l is Annotation.IAnnotationBase))
                            {
                                (l as Annotation.AnnotationLayer)?.CancelRenderAnnotations();
                                _layersCanvas.RemoveView(oi as View);
                            }
                            l.Chart = null;
                            _attachedLayers.Remove(l);
                        }
                    }
                }
            }
        }

        private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each added series is linked to this chart. A Reset raised by Clear carries no
            // OldItems, so the loop below does not run for it.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var ni in e.NewItems)
                    {
                        var l = ni as IChartSeries;
                        l.Chart = this;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                {
                    foreach (var oi in e.OldItems)
                    {
                        var l = oi as IChartSeries;
                        l.Chart = this;
                    }
                }
            }
        }

        #region Custom Axes Labels Handle

        /// <summary>
        /// Cached label views are removed only for the main X and Y axes, and each cache is emptied
        /// so HandleCustomAxesLabels can fill it again.
        /// </summary>
        internal void ClearCustomizedAxesLabels()
        {
            ClearCustomizedAxisXLabels();
            ClearCustomizedAxisYLabels();
        }

        internal void ClearCustomizedAxisXLabels()
        {
            List<AxisLabelLoadingEventArgs> cachedArgs = this.AxisX.AxisLabelsArgs;
            foreach (AxisLabelLoadingEventArgs args in cachedArgs)
            {
                var view = args.Label;
                ViewEx.RemoveChild(customElementsLayer, view);
            }
            cachedArgs.Clear();
        }

        internal void ClearCustomizedAxisYLabels()
        {
            List<AxisLabelLoadingEventArgs> cachedArgs = this.AxisY.AxisLabelsArgs;
            foreach (AxisLabelLoadingEventArgs args in cachedArgs)
            {
                var view = args.Label;
                ViewEx.RemoveChild(customElementsLayer, view);
            }
            cachedArgs.Clear();
        }

        /// <summary>
        /// Clearing the caches and requesting a measure makes the next OnLayout call
        /// HandleCustomAxisLabels and rebuild every custom label.
        /// </summary>
        internal void RefreshCustomAxesLabels()
        {
            ClearCustomizedAxesLabels();
            ViewEx.InvalidateMeasure(this);
        }

        /// <summary>
        /// Args whose Label is null are ignored. Otherwise the args are cached on the label's own
        /// axis, which is the cache that the Clear methods empty.
        /// </summary>
        internal void HandleCustomAxesLabels(AxisLabelLoadingEventArgs args)
        {
            List<AxisLabelLoadingEventArgs> cachedArgs = args.Axis.AxisLabelsArgs;
            var view = args.Label;
            if (view != null)
            {
                cachedArgs.Add(args);
                ViewEx.SetVisible(view, true);
                if (ViewEx.GetParent(view) == null)
                {
                    ViewEx.AddChild(customElementsLayer, view);
                }

                double newLeft = args.Rect.Left;
                double newTop = args.Rect.Top;
                double newWidth = args.Rect.Width;
                double newHeight = args.Rect.Height;
                C1Size size = GetCustomElementsSize(view);

                // A measured view is centred inside the label slot, while an unmeasured view fills
                // it. For example, a slot at left 100 and width 60 with a 40-wide view gives left
                // 110 and width 40.
                if (size.Width > 0)
                {
                    newLeft += (newWidth - size.Width) * 0.5;
                    newWidth = size.Width;
                }
                if (size.Height > 0)
                {
                    newTop += (newHeight - size.Height) * 0.5;
                    newHeight = size.Height;
                }
                LayoutCustomElements(view, newLeft, newTop, newWidth, newHeight);
            }
        }
        #endregion

        #region Custom Plot Elements Handle

        internal void LoadCustomPlotElements()
        {
            //Checking whether there are serieses configured with custom symbol
            //Checking whether this is a line series (we have to do additional calculations for it)

            // hide custom symbol in line and area chart: the ChartPlotElement might not fit well -- no one would use a large image as symbol
            var isBand = ChartType == ChartType.Line || ChartType == ChartType.Spline || ChartType == ChartType.Area || ChartType == ChartType.SplineArea;
            // Only the chart-level type is checked, so a series-level Line type does not skip
            // custom symbols.
            if (isBand) return;

            // When series-change args are stored, only the symbol at NewStartingIndex is created
            // and inserted at that position. Args from a Remove have NewStartingIndex -1, so then
            // every index is skipped.
            bool addNew = collectionChangedEventArgs != null;
            bool isLineSymbol = ChartType == ChartType.LineSymbols || ChartType == ChartType.SplineSymbols;
            for (int i = 0; i < Series.Count; i++)
            {
                IChartSeries ser = Series[i];
                if (ser.HasCustomSymbol)
                {
                    //Get the cached data from the series corresponding to the custom Symbol
                    List<object[]> symbolParameters = Series[i].SymbolParameters;
                    List<SymbolEventArgs> argsCache = Series[i].SymbolEventArgsCache;

                    for (int j = 0; j < symbolParameters.Count; j++)
                    {
                        if (addNew && j != collectionChangedEventArgs.NewStartingIndex)
                        {
                            continue;
                        }

                        // Symbols are created only while the cache has fewer entries than there
                        // are parameter sets. Once the cache is full, later layouts add nothing
                        // until the cache is cleared, as OnItemsSourceChanged does.
                        if (argsCache.Count < symbolParameters.Count)
                        {
                            var symbolParameter = symbolParameters[j];
                            // Each parameter set holds the x and y values at indices 0 and 1, and
                            // the width and height at indices 2 and 3.
                            double centerX = (double)symbolParameter[0];
                            double centerY = (double)symbolParameter[1];
                            var args = new SymbolEventArgs(null, Series[i], j, new C1.Android.Core.C1Point(centerX, centerY), isLineSymbol ? new C1.Android.Core.C1Size(0, 0) : new C1.Android.Core.C1Size((double)symbolParameter[2], (double)symbolParameter[3]))
                            {
                                SymbolSize = Series[i].SymbolSize
                            };
                            //Create a customized symbol, internal call (the user's customized symbol code in the ChartPlotElement will be called)
                            args.PlotElement = new ChartPlotElement();
                            ser.OnSymbolLoading(args);
                            if (!addNew)
                            {
                                argsCache.Add(args);
                            }
                            else
                            {
                                argsCache.Insert(j, args);
                            }
                            if (args.PlotElement.Content != null)
                            {
                                ViewEx.AddChild(customElementsLayer, args.PlotElement.Content);
                                if (!isLineSymbol)
                                    ViewEx.SetClipToRect(customElementsLayer, PlotRect);
                                double width = isLineSymbol ? 0f : (double)symbolParameter[2];
                                double height = isLineSymbol ? 0f : (double)symbolParameter[3];
                                var customSymbol = args.PlotElement.Content;
                                if (isLineSymbol)
                                {
                                    var lineSymbolRect = GetCustomLineSymbolRect(customSymbol, centerX, centerY, width, height);
                                    LayoutCustomElements(customSymbol, lineSymbolRect.Left, lineSymbolRect.Top, lineSymbolRect.Width, lineSymbolRect.Height);
                                }
                                else
                                {
                                    // For non-line symbols, the four stored values are passed
                                    // unchanged as the layout rectangle.
                                    LayoutCustomElements(customSymbol, centerX, centerY, width, height);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Centres the view on the given point using the view's measured size when both dimensions
        /// are positive. For example, centre (50, 80) and a 20 by 10 view give the rectangle (40,
        /// 75, 20, 10). Without a measured size, the given width and height are used, which are
        /// zero for line symbols, so the rectangle shrinks to the point itself.
        /// </summary>
        internal C1.Android.Core.C1Rect GetCustomLineSymbolRect(View view, double left, double top, double width, double height)
        {
            var size = GetCustomElementsSize(view);
            if (size.Width > 0 && size.Height > 0)
            {
                width = size.Width;
                height = size.Height;
            }
            left -= width * 0.5;
            top -= height * 0.5;
            return new C1.Android.Core.C1Rect(left, top, width, height);
        }

        /// <summary>
        /// Each override on the plot element is copied to the engine only when it differs from the
        /// current style.
        /// </summary>
        internal void HandleDefaultPlotElementAppearance(SymbolEventArgs args)
        {
            var pe = args.PlotElement;
            var engine = (ChartRenderEngine)args.Engine;
            var originStyle = engine.Style;

            if (args.SymbolSize > 0) //SymbolSize is not set in default symbol
            {
                // The cast truncates toward zero, so 7.6 becomes 7.
                args.SymbolSize = (int)args.SymbolSize;
            }

            if (pe.Color != null)
            {
                if (!pe.Color.Equals(originStyle.Fill))
                    engine.SetFill(pe.Color);
            }

            if (pe.BorderColor != null)
            {
                if (!pe.BorderColor.Equals(originStyle.Stroke))
                    engine.SetStroke(pe.BorderColor);
            }

            // This runs after BorderColor, so when both are set, SymbolBorderColor is the stroke
            // that stays. The same ordering makes SymbolBorderWidth win over BorderWidth.
            if (pe.SymbolBorderColor != null)
            {
                if (!pe.SymbolBorderColor.Equals(originStyle.Stroke))//stroke color
                    engine.SetStroke(pe.SymbolBorderColor);
            }

            if (!double.IsNaN(pe.BorderWidth) && pe.BorderWidth != originStyle.StrokeThickness)
            {
                engine.SetStrokeThickness(pe.BorderWidth);
            }

            if (!double.IsNaN(pe.SymbolBorderWidth) && pe.SymbolBorderWidth != originStyle.StrokeThickness)
            {
                engine.SetStrokeThickness(pe.SymbolBorderWidth);
            }

            // With a distinct fill colour, opacity is applied to that colour and the method ends.
            // Otherwise opacity is applied to the original fill.
            if (pe.Color != null && !double.IsNaN(pe.Opacity))
            {   
                if (!pe.Color.Equals(originStyle.Fill))
                {
                    engine.SetFill(engine.SetOpacity(pe.Color, pe.Opacity));
                    return;
                }
            }

            if (!double.IsNaN(pe.Opacity))
            {
                engine.SetFill(engine.SetOpacity(originStyle.Fill, pe.Opacity));
            }
        }

        #endregion Custom Plot Elements Handle

        #region Custom Data Labels Handle

        /// <summary>
        /// The label is placed next to its data point according to Position. For Top, a point at
        /// (100, 200) and a 40 by 20 view give left 80 and top 180. Bottom and Right start at the
        /// point itself. An unmeasured view is laid out as a 0 by 0 box at the point.
        /// </summary>
        internal void HandleCustomDataLabels(DataLabelLoadingEventArgs e)
        {
            var view = e.View;

            if (view != null)
            {
                if (e.Position != ChartLabelPosition.None)
                {
                    if (ViewEx.GetParent(view) == null)
                        ViewEx.AddChild(customElementsLayer, view);
                    ViewEx.SetVisible(view, true);
                    double newWidth = 0;
                    double newHeight = 0;
                    double newLeft = e.DataPoint.Point.X;
                    double newTop = e.DataPoint.Point.Y;

                    C1Size size = GetCustomElementsSize(view);
                    if (size.Width > 0 && size.Height > 0)
                    {
                        newWidth = size.Width;
                        newHeight = size.Height;
                    }

                    switch (e.Position)
                    {
                        case ChartLabelPosition.Top:
                            newTop -= newHeight;
                            newLeft -= newWidth * 0.5;
                            break;
                        case ChartLabelPosition.Bottom:
                            newLeft -= newWidth * 0.5;
                            break;
                        case ChartLabelPosition.Left:
                            newLeft -= newWidth;
                            newTop -= newHeight * 0.5;
                            break;
                        case ChartLabelPosition.Right:
                            newTop -= newHeight * 0.5;
                            break;
                        case ChartLabelPosition.Center:
                            newLeft -= newWidth * 0.5;
                            newTop -= newHeight * 0.5;
                            break;
                    }

                    _Rect r = _chartRenderer.PlotRect;
                    // Clamping happens only while neither axis is zoomed (Scale 1). The label is
                    // then kept between 0 and the plot's right and bottom edges.
                    if (AxisX.Scale == 1 && AxisY.Scale == 1)
                    {
                        if (newLeft < 0)
                        {
                            newLeft = 0;
                        }
                        if (newLeft + newWidth > r.Right)
                        {
                            newLeft = r.Right - newWidth;
                        }
                        if (newTop < 0)
                        {
                            newTop = 0;
                        }
                        if (newTop + newHeight > r.Bottom)
                        {
                            newTop = r.Bottom - newHeight;
                        }
                    }

                    LayoutCustomElements(view, newLeft, newTop, newWidth, newHeight);
                }
                else
                {
                    // Position None hides the view but leaves it attached for later reuse.
                    ViewEx.SetVisible(view, false);
                }
            }
        }


        #endregion

        #region Custom Tooltip
        /// <summary>
        /// A null view returns at once and leaves any earlier tooltip as it was. Otherwise the
        /// previous custom tooltip view is detached and replaced.
        /// </summary>
        internal override void HandleCustomTooltip(ChartTooltipLoadingEventArgs args)
        {
            ChartHitTestInfo hit = args.HitTestInfo;
            View customTooltip = args.view;
            if (customTooltip == null)
            {
                return;
            }
            if (_customTooltip != null)
            {
                ViewEx.RemoveChild(customElementsLayer, _customTooltip);
                _customTooltip = null;
            }

            _customTooltip = customTooltip;

            if (ViewEx.GetParent(_customTooltip) == null)
            {
                ViewEx.AddChild(customElementsLayer, _customTooltip);
            }

            // The tooltip is shown only for a hit on a real point within a distance under 2, with
            // its top-left corner at the hit point. Otherwise it stays attached but hidden.
            if (hit != null && hit.Distance < 2 && hit.PointIndex >= 0)
            {
                ViewEx.SetVisible(_customTooltip, true);

                double newWidth = 0;
                double newHeight = 0;
                double newLeft = args.HitTestInfo.Point.X;
                double newTop = args.HitTestInfo.Point.Y;
                C1Size size = GetCustomElementsSize(customTooltip);

                if (size.Width > 0 && size.Height > 0)
                {
                    newWidth = size.Width;
                    newHeight = size.Height;
                }

                LayoutCustomElements(_customTooltip, newLeft, newTop, newWidth, newHeight);
            }
            else
            {
                if (_customTooltip != null)
                {
                    ViewEx.SetVisible(_customTooltip, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces the series and the items source with sample data. Because OnLayout calls this,
        /// it runs again on every design-time layout.
        /// </summary>
        private void LoadDesignTimeData()
        {
            BindingX = nameof(SalesData.Name);
            Series.Clear();
            Series.Add(new ChartSeries() { SeriesName = "Sales", Binding = "Sales,Sales" });
            Series.Add(new ChartSeries() { SeriesName = "Expenses", Binding = "Expenses,Expenses" });
            Series.Add(new ChartSeries() { SeriesName = "Downloads", Binding = "Downloads,Downloads" });

            ItemsSource = SalesData.GetSalesDataList();
        }
        #endregion Private Method

        #region Testing Data
        /// <summary>
        /// Sample rows for design-time data. The constructors only fill the five properties.
        /// </summary>
        private class SalesData
        {
            public SalesData()
            {
                Name = string.Empty;
                Sales = 0;
                Expenses = 0;
                Downloads = 0;
                Date = DateTime.Now;
            }

            public SalesData(string name, double sales, double expenses, double downloads, DateTime date)
            {
                Name = name;
                Sales = sales;
                Expenses = expenses;
                Downloads = downloads;
                Date = date;
            }

            public string Name { get; set; }
            public double Sales { get; set; }
            public double Expenses { get; set; }
            public double Downloads { get; set; }
            public DateTime Date { get; set; }


            /// <summary>
            /// Builds one row per country entry, six in all. For example, i = 2 gives Sales 60000
            /// and Downloads 38000. Expenses uses integer division, so the values are 15000, 10000
            /// and then 5000 from i = 2 onward.
            /// </summary>
            public static List<SalesData> GetSalesDataList()
            {
                var list = new List<SalesData>();
                for (int i = 0; i < GetCountries().Length; i++)
                    list.Add(new SalesData
                    {
                        Sales = (i + 1) * i * 10000,
                        Expenses = ((i + 3) / (i + 1)) * 5000,
                        Downloads = 20000 + ((i + 1) * i * 3000),
                        Date = DateTime.Now.AddDays(i),
                        Name = GetCountries()[i]
                    });
                return list;
            }

            /// <summary>
            /// Returns the shared array itself, so callers see one fixed set of names.
            /// </summary>
            public static string[] GetCountries()
            {
                return _countries;
            }

            #region ** private stuff

            static private Random _rnd = new Random();
            static string[] _countries = new string[] { "US", "Germany", "UK", "Japan", "Italy", "Greece" };

            #endregion
        }
        #endregion
    }
}
