using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorviRo;
using DorviRo.Animation;
using C1.Util.Licensing;
using C1.Win.Chart.Localization;
using C1.Win.Chart.Interaction;
using System.Dynamic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using System.Linq.Expressions;
namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a charting control that provides a powerful and flexible way 
    /// to visualize data. In its simplest form, a FlexChart contains several <see cref="Series"/> to display a collection 
    /// of data points, and two <see cref="Axis"/> that diplay values. 
    /// Most often, the series are drawn within the rectangle known as plot area. 
    /// </summary>
    [LicenseProvider]
    [Designer(typeof(Design.FlexChartDesigner))]
    [ToolboxBitmap(typeof(FlexChart), "FlexChart.png")]
    [ToolboxItem(true)]
    [C1Description("FlexChart", "Represents a charting control that provides a powerful and flexible way to visualize data.")]
    [C1AboutName("C1.Win.Chart.FlexChart")]
    public class FlexChart : FlexChartBase, IChart, System.ComponentModel.ISupportInitialize, ISupportCustomRenderEngine, IHitTester, IAnimatedChart, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        private RenderMode _renderMode = RenderMode.Default;
        private ChartType _type = ChartType.Column;
        private Stacking _stacking = Stacking.None;
        private Padding _plotMargin = Padding.Empty;
        private bool _rotated = false;
        private bool _axesOnTop = false;
        private object _dataSource = null;
        private Axis _axisY = new Axis() { AxisType = DorviRo.AxisType.Y, Position = DorviRo.Position.Left };
        private Axis _axisX = new Axis() { AxisType = DorviRo.AxisType.X, Position = DorviRo.Position.Bottom };
        private SeriesCollection _series = new SeriesCollection();
        private ChartOptions _opt;
        private DataLabel _dataLabel;
        private ChartRenderer _renderer;
        private AnimationHelper _animHelper;
        private bool rendering = false;
        private LineMarker _lineMarker;
        private bool _hasRibbon = false;
        private ObservableCollection<IBehavior> _behaviors;
        private readonly List<IBehavior> _attachedBehaviors = new List<IBehavior>();
        private ICustomRenderEngine crender;
        private Timer aniTimer;
        private IContainer components = null;
        private string _binding = "";
        private string _bindingX = "";
        private string _dataMember = "";
        private Rectangle renderInfo = Rectangle.Empty;
        private DirectXRenderEngine renderDirectX;
        private GdiRenderEngine gdiRender = new GdiRenderEngine();
        private Series _selectedSeries;
        private ObservableCollection<PlotArea> _plotAreas = new ObservableCollection<PlotArea>();

        /// <summary>
        /// Initializes a new instance of a <see cref="FlexChart"/> class.
        /// </summary>
        public FlexChart() :
            base()
        {
            InitializeComponent();
            Margin = new Padding(10);
            ProviderInfo.Validate(typeof(FlexChart), this);
            _axisX.MajorGrid = false;
            _axisX.Chart = this;
            _axisX.ChartType = ChartType;
            _axisY.AxisLine = false;
            _axisY.MajorGrid = true;
            _axisY.MajorTickMarks = TickMark.None;
            _axisY.Chart = this;
            _axisY.ChartType = ChartType;
            _dataLabel = new DataLabel((FlexChartBase)this, DorviRo.LabelPosition.None, null);
            _opt = new ChartOptions(this);

#if!NETCORE
            try
            {
                renderDirectX = new DirectXRenderEngine(this);
            }
            catch { }
#endif

            _series.CollectionChanged += new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
            this.Renderer = this._renderer = this.CreateChartRenderer();

            _animHelper = new AnimationHelper(this);
        }

        #region Bindable

        /// <summary>
        ///Gets or sets the name of the property that contains Y values for the series.
        /// </summary>
        /// <remarks>
        /// If there are any properties/columns with names like Value1, Value2, Value3, simply bind the series to "Value" property, 
        /// which is the prefix of the number suffixed property names, to accomplish all-in-one data series binding.
        /// </remarks>
        [C1Category("Data")]
        [C1Description("FlexChart.Binding", "Gets or sets the name of the property that contains Y values for the series.")]
        [DefaultValue("")]
        public string Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                if (_binding != value)
                {
                    _binding = value;
                    Rebind();
                }
            }
        }
        /// <summary>
        /// Gets or sets the name of the property that contains X values for the series.
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChart.BindingX", "Gets or sets the name of the property that contains X values for the series.")]
        [DefaultValue("")]
        public string BindingX
        {
            get
            {
                return _bindingX;
            }
            set
            {
                if (_bindingX != value)
                {
                    _bindingX = value;
                    Rebind();
                }
            }
        }
        /// <summary>
        /// Gets or sets the name of the DataMember, if any, for the DataSource. 
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChart.DataMember", "Gets or sets the name of the DataMember, if any, for the DataSource.")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public string DataMember
        {
            get
            {
                return _dataMember;
            }
            set
            {
                if (_dataMember != value)
                {
                    _dataMember = value;
                    Rebind();
                }
            }
        }
        /// <summary>
        /// Gets or sets the collection of objects that contains the series data.
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChart.DataSource", "Gets or sets the collection of objects that contains the series data.")]
        [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [AttributeProvider(typeof(IListSource))]
        [DefaultValue(null)]
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (_dataSource != value)
                {
                    //undo data source
                    SubscribeItemChanged(false);
                    INotifyCollectionChanged INCC = _dataSource as INotifyCollectionChanged;
                    if (INCC != null)
                        INCC.CollectionChanged -= DataChanged;
                    IBindingList IBL = _dataSource as IBindingList;
                    if (IBL != null)
                        IBL.ListChanged -= dataSource_ListChanged;

                    //change data source
                    _dataSource = value;

                    //rebind new data source
                    INCC = _dataSource as INotifyCollectionChanged;
                    if (INCC != null)
                        INCC.CollectionChanged += DataChanged;
                    IBL = _dataSource as IBindingList;
                    if (IBL != null)
                        IBL.ListChanged += dataSource_ListChanged;
                    Rebind();
                    SubscribeItemChanged(true);
                }
            }
        }

        private void dataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            ResetData();
            Redraw();
        }

        private void SubscribeItemChanged(bool subscribe)
        {
            if (_dataSource is IList)
            {
                IList list = _dataSource as IList;
                if (list.Count > 0 && list[0] is INotifyPropertyChanged)
                {
                    if (subscribe)
                    {
                        foreach (object o in list)
                            (o as INotifyPropertyChanged).PropertyChanged += OnItemChanged;
                    }
                    else
                    {
                        foreach (object o in list)
                            (o as INotifyPropertyChanged).PropertyChanged -= OnItemChanged;
                    }
                }
            }
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            Rebind();
            for (int i = 0; i < Series.Count; i++)
            {
                (Series[i] as Series).OnItemPropertyChanged(sender, e);
            }
        }

        [C1Category("Data")]
        [C1Description("FlexChart.BindingMode", "Gets or sets the binding mode.")]
        [DefaultValue(BindingMode.NotSet)]
        public BindingMode BindingMode { get; set; }

        #endregion Bindable

        /// <summary>
        /// Rebind data source.
        /// </summary>
        public virtual void Rebind()
        {
            for (int i = 0; i < Series.Count; i++)
            {
                Series[i].Rebind();
            }
        }

        #region chart components

        /// <summary>
        /// Gets the main chart x-axis.
        /// </summary>
        [C1Description("FlexChart.AxisX", "Gets the main chart x-axis.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Axis AxisX
        {
            get { return _axisX; }
        }
        /// <summary>
        /// Gets the main chart y-axis.
        /// </summary>
        [C1Description("FlexChart.AxisY", "Gets the main chart y-axis.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Axis AxisY
        {
            get { return _axisY; }
        }
        /// <summary>
        /// Gets the list of the series.
        /// </summary>
        [C1Description("FlexChart.Series", "Gets the list of the series.")]
        [Editor(typeof(Design.SeriesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IList<Series> Series
        {
            get { return _series; }
        }

        #endregion chart components

        #region Properties
        /// <summary>
        /// Gets or sets the data stacking.
        /// </summary>
        [C1Description("FlexChart.Stacking", "Gets or sets the data stacking.")]
        [DefaultValue(Stacking.None)]
        public virtual Stacking Stacking
        {
            get { return _stacking; }
            set
            {
                if (_stacking != value)
                {
                    _stacking = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets chart type.
        /// </summary>
        [C1Description("FlexRadar.ChartType", "Gets or sets chart type.")]
        [DefaultValue(ChartType.Column)]
        public ChartType ChartType
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    _axisX.ChartType = _axisY.ChartType = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the render mode.
        /// </summary>
        /// <remarks>
        /// In DirectX mode, FlexChart uses DirectX to render. DirectX may have advantages in performance 
        /// when FlexChart needs to render relative a large amount of data or the chart is very large. The application using
        /// FlexChart should reference DorviRo.DX.4.dll in order to use DirectX mode. Otherwise, 
        /// FlexChart will fallback to default GDI rendering.
        /// </remarks>
        [C1Description("FlexChart.RenderMode", "Gets or sets the render mode.")]
        [DefaultValue(RenderMode.Default)]
        public RenderMode RenderMode
        {
            get { return _renderMode; }
            set
            {
                if (_renderMode == value)
                    return;
                _renderMode = value;
                SetStyle(ControlStyles.OptimizedDoubleBuffer, !(_renderMode == C1.Win.Chart.RenderMode.DirectX));
                Redraw();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to flip the axes so that X is vertical and Y is horizontal. 
        /// </summary>
        [C1Description("FlexChart.Rotated", "Gets or sets a value indicating whether to flip the axes so that X is vertical and Y is horizontal.")]
        [DefaultValue(false)]
        public bool Rotated
        {
            get
            {
                return _rotated;
            }
            set
            {
                if (_rotated != value)
                {
                    _rotated = value;
                    AxisX.axis?.ExtendedLabels.Clear();
                    AxisY.axis?.ExtendedLabels.Clear();
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether clicking legend items toggles the series visibility in the chart.
        /// </summary>
        [C1Description("FlexChart.LegendToggle", "Gets or sets a value indicating whether clicking legend items toggles the series visibility in the chart.")]
        [DefaultValue(false)]
        public bool LegendToggle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the chart axes are drawing on the top of data.
        /// </summary>
        [C1Description("FlexChart.AxesOnTop", "Gets or sets a value indicating whether the chart axes are drawing on the top of data.")]
        [DefaultValue(false)]
        public bool AxesOnTop
        {
            get
            {
                return _axesOnTop;
            }
            set
            {
                if (_axesOnTop != value)
                {
                    _axesOnTop = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets the chart data label.
        /// </summary>
        [C1Description("FlexChart.DataLabel", "Gets the chart data label.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataLabel DataLabel
        {
            get { return _dataLabel; }
        }
        /// <summary>
        /// Gets various chart options.
        /// </summary>
        [C1Description("FlexChart.Options", "Gets various chart options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartOptions Options
        {
            get { return _opt; }
        }
        /// <summary>
        /// Gets or sets the plot area margin.
        /// </summary>
        [C1Description("FlexChart.PlotMargin", "Gets or sets the plot area margin.")]
        public Padding PlotMargin
        {
            get { return _plotMargin; }
            set
            {
                if (_plotMargin == value)
                    return;
                _plotMargin = value;
                Redraw();
            }
        }

        /// <summary>
        /// Returns plot area rectangle (rectangle inside chart axes).
        /// </summary>
        [C1Description("FlexChart.PlotRect", "Returns plot area rectangle (rectangle inside chart axes).")]
        [Browsable(false)]
        public RectangleF PlotRect
        {
            get
            {
                _Rect plotRect = _renderer.PlotRect;
                return new RectangleF(
                    (float)plotRect.Left,
                    (float)plotRect.Top,
                    (float)plotRect.Width,
                    (float)plotRect.Height);
            }
        }
        /// <summary>
        /// Gets or set the selected series.
        /// </summary>
        [Browsable(false)]
        [C1Description("FlexChart.SelectedSeries", "Gets or set the selected series.")]
        public Series SelectedSeries
        {
            get { return _selectedSeries; }
            set
            {
                if (_selectedSeries != value)
                {
                    _selectedSeries = value;
                    OnSelectionChanged(EventArgs.Empty);
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Gets the chart plot areas collection.
        /// </summary>
        [C1Description("FlexChart.PlotAreas", "Gets the chart plot areas collection.")]
        public ObservableCollection<PlotArea> PlotAreas
        {
            get { return _plotAreas; }
        }

        /// <summary>
        /// Gets the chart behaviors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(Design.BehaviorCollectionEditor), typeof(UITypeEditor))]
        public ObservableCollection<IBehavior> Behaviors
        {
            get
            {
                if (_behaviors == null)
                {
                    _behaviors = new ObservableCollection<IBehavior>();
                    _behaviors.CollectionChanged += Behaviors_CollectionChanged;
                }
                return _behaviors;
            }
        }

        internal void SetLineMarker(LineMarker lineMarker)
        {
            this._lineMarker = lineMarker;
        }

        #endregion Properties

        #region Events
        /// <summary>
        /// Fires when chart series visibility was changed.
        /// </summary>
        [C1Description("FlexChart.SeriesVisibilityChanged", "Fires when chart series visibility was changed.")]
        public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;
        #endregion Events

        #region Public methods

        /// <summary>
        /// Returns HitTestInfo object for a given point. Parameters include: Series object whose marker is hit, Point whose value is hit, 
        /// ChartElement that is hit and distance from the point to the marker hit.
        /// </summary>
        /// <param name="pt"></param>
        public override HitTestInfo HitTest(Point pt)
        {
            return _renderer.HitTest(new _Point(pt.X, pt.Y), false);
        }
        /// <summary>
        /// Returns HitTestInfo object for a given point. Parameters include: Series object whose marker is hit, Point whose value is hit, 
        /// ChartElement that is hit and distance from the point to the marker hit.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="testLines"></param>
        public HitTestInfo HitTest(Point pt, bool testLines)
        {
            return _renderer.HitTest(new _Point(pt.X, pt.Y), testLines);
        }

        /// <summary>
        /// Returns HitTestInfo object for a given point. Parameters include: Series object whose marker is hit, Point whose value is hit, 
        /// ChartElement that is hit and distance from the point to the marker hit.
        /// </summary>
        /// <param name="pt">Point to hit test.</param>
        /// <param name="options">Defines how to ignore x,y coordinate in calculating hit test distance.</param>
        /// <param name="seriesIndex">Series index, -1 indicates that all series are tested.</param>
        public HitTestInfo HitTest(Point pt, MeasureOption options, int seriesIndex = -1)
        {
            var p = new _Point(pt.X, pt.Y);
            if (options == MeasureOption.X)
            {
                p.Y = double.NaN;
            }
            else if (options == MeasureOption.Y)
            {
                p.X = double.NaN;
            }
            if (seriesIndex >= 0)
                return _renderer.HitTest(p, seriesIndex);
            return _renderer.HitTest(p, false);
        }

        /// <summary>
        /// Converts pixel value to data value
        /// </summary>
        public PointF PointToData(PointF pt)
        {
            return new PointF(
                (float)AxisX.ConvertBack(pt.X),
                (float)AxisY.ConvertBack(pt.Y));
        }
        /// <summary>
        /// Converts data value to pixel value
        /// </summary>
        public PointF DataToPoint(PointF pt)
        {
            return new PointF(
                (float)AxisX.Convert(pt.X),
                (float)AxisY.Convert(pt.Y));
        }


        /// <summary>
        /// Gets the rectangle in the chart bounding minimum and maximum data values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public _Rect GetDataRange()
        {
            DataInfo d = ((ChartRenderer)Renderer).DataInfo;
            return new _Rect(
                d.getMinX(),
                d.getMinY(),
                d.getMaxX() - d.getMinX(),
                d.getMaxY() - d.getMinY()
                );
        }
        #endregion public methods

        #region overrides

        /// <summary>
        /// Renders current FlexChart content into the specified <see cref="Graphics"/> object.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> object to render into. </param>
        /// <param name="pt">Upper-left corner of the area to render.</param>
        /// <param name="sz">Size of the area to render.</param>
        public override void DrawChart(Graphics g, Point pt, Size sz)
        {
            base.DrawChart(g, pt, sz);
            if (_lineMarker != null && _lineMarker.Visible)
                Invalidate();
        }

        #endregion overrides

        #region IChart Implementation
        IAxis IChart.AxisX
        {
            get { return _axisX; }
        }
        IAxis IChart.AxisY
        {
            get { return _axisY; }
        }
        IDataLabel IChart.DataLabel
        {
            get { return _dataLabel; }
        }
        IList<DorviRo.ISeries> IChart.Series
        {
            get
            {
                return _series.SeriesList;
            }
            set
            {
                _series.Clear();
                if (value != null)
                {
                    foreach (DorviRo.ISeries item in value)
                    {
                        if (item is Series)
                            _series.Add((Series)item);
                    }
                }
            }
        }
        DorviRo.ISeries IChart.SelectedSeries
        {
            get { return SelectedSeries; }
        }
        DorviRo.ISeries IChart.CreateSeries()
        {
            return new Series();
        }

        List<IAxis> IChart.GetAxes()
        {
            List<IAxis> axes = new List<IAxis>();
            axes.Add(_axisX);
            axes.Add(_axisY);
            for (int i = 0, count = Series.Count; i < count; i++)
            {
                Series s = Series[i];
                // axes associated with the series only but not included
                // in the chart series list:
                Axis a = s.AxisX;
                if (a != null && !axes.Contains(a))
                {
                    axes.Add(a);
                    a.Chart = this;
                }
                a = s.AxisY;
                if (a != null && !axes.Contains(a))
                {
                    axes.Add(a);
                    a.Chart = this;
                }
                // axes provided by the series implementing the interface:
                IAxesProvider ip = s as IAxesProvider;
                if (ip != null)
                {
                    List<IAxis> axesProvided = ip.GetAxes();
                    if (axesProvided != null)
                        axes.AddRange(axesProvided);
                }
            }
            return axes;
        }

        protected void Render(IRenderEngine engine, int w, int h)
        {
            _renderer.RenderChart(this, engine, w, h);
        }

        protected void Render(IRenderEngine engine, int x, int y, int w, int h)
        {
            this.renderInfo = new Rectangle(x, y, w, h);
            ((ChartRendererBase)_renderer).RenderChart((IChartBase)this, engine, x, y, w, h);
        }

        _Rect IChart.GetPlotRect()
        {
            return _renderer.PlotRect;
        }


        bool IChart.IsRotated()
        {
            return (ChartType != ChartType.Bar) ? Rotated : !Rotated;
        }

        _Margin IChart.GetPlotMargin()
        {
            if (PlotMargin == Padding.Empty)
            {
                return new _Margin()
                {
                    Bottom = double.NaN,
                    Left = double.NaN,
                    Right = double.NaN,
                    Top = double.NaN
                };
            }
            return new _Margin()
            {
                Bottom = PlotMargin.Bottom == 0 ? double.NaN : PlotMargin.Bottom,
                Left = PlotMargin.Left == 0 ? double.NaN : PlotMargin.Left,
                Right = PlotMargin.Right == 0 ? double.NaN : PlotMargin.Right,
                Top = PlotMargin.Top == 0 ? double.NaN : PlotMargin.Top
            };
        }
        List<object> IChart.GetXItems()
        {
            return CollectXItems();
        }

        internal List<object> CollectXItems()
        {
            List<object> ret = null;
            Series series = null;
            foreach (Series s in Series)
            {
                if (s.AxisX == AxisX && s.AxisY == AxisY)
                {
                    series = s;
                    break;
                }
                // handle default axes 
                if (s.AxisX == null && s.AxisY == null)
                {
                    series = s;
                    break;
                }
            }

            object itemsSource = series != null && series.datia != null ? series.datia.f : DataSource;
            if (series != null && series.datia != null && series.datia.g.Any())
            {
                return series.datia.g[0].Select(p => (object)p.Name).ToList();
            }

            var xvalueName = BindingX;
            if (string.IsNullOrEmpty(xvalueName) && series != null)
                xvalueName = series.BindingX;

            if (itemsSource != null && !string.IsNullOrEmpty(xvalueName))
            {
                ret = new List<object>();
                IEnumerable enumerable = itemsSource as IEnumerable;
                if (enumerable == null && itemsSource is IListSource)
                {
                    enumerable = (itemsSource as IListSource).GetList();
                }
                if (enumerable != null)
                {
                    foreach (var item in enumerable)
                    {
                        object x = null;
                        if (item is DataRowView)
                        {
                            try
                            {
                                x = ((DataRowView)item)[xvalueName];
                            }
                            catch
                            {
                                x = null;
                            }
                        }
                        else
                        {
                            PropertyInfo p = item.GetType().GetProperty(xvalueName);
                            if (p != null)
                                x = p.GetValue(item, null);
                            else
                            {
                                if (item is IDynamicMetaObjectProvider)
                                    x = GetItemValue(item, xvalueName, (IDynamicMetaObjectProvider)item);
                                else
                                {
                                    x = DataUtils.GetValue(item, xvalueName);
                                }
                            }
                        }

                        if (x is int || x is float || x is decimal)
                            x = Convert.ToDouble(x);
                        ret.Add(x);
                    }
                }
                var waterfall = Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
                if (waterfall != null)
                    waterfall.UpdateXItems(ret);
                var boxWhisker = Series.Where(s => s is IBoxWhisker).FirstOrDefault() as IBoxWhisker;
                if (boxWhisker != null)
                    ret = boxWhisker.UpdateXItems(ret);
            }
            return ret;
        }


        object IChart.GetOption(string name)
        {
            switch (name)
            {
                case "ClusterSize":
                    return Options.ClusterSize;
                case "InterpolateNulls":
                    return Options.InterpolateNulls;
                case "BubbleMinSize":
                    return Options.BubbleMinSize;
                case "BubbleMaxSize":
                    return Options.BubbleMaxSize;
                case "FunnelNeckWidth":
                    return Options.FunnelNeckWidth;
                case "FunnelNeckHeight":
                    return Options.FunnelNeckHeight;
                case "FunnelType":
                    return Options.FunnelType;
                case "AxesOnTop":
                    return AxesOnTop;
                case "HistogramCumulativeMode":
                    return Options.HistogramCumulativeMode;
                case "HistogramBinWidth":
                    return Options.HistogramBinWidth;
                case "HistogramNormalCurve":
                    return Options.HistogramNormalCurve;
                case "HistogramAppearance":
                    return Options.HistogramAppearance;
                default:
                    return null;
            }
        }

        IList<DorviRo.IPlotArea> IChart.GetPlotAreas()
        {
            return PlotAreas.ToList<IPlotArea>();
        }

        internal bool TooltipsAllowed
        {
            get;
            set;
        } = true;

        #endregion

        #region Paint

#if!NETCORE
        /// <summary>
        ///   Inheritdoc
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            this.OnPaintChart(pe);
        }

        /// <summary>
        /// Inheritdoc.
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (crender != null || this.RenderMode == C1.Win.Chart.RenderMode.DirectX)
                return;
            base.OnPaintBackground(pevent);
        }
        /// <summary>
        /// Raises the Paint event
        /// </summary>
        /// <param name="pe">Windows Paint Event Arguments</param>
        protected virtual void OnPaintChart(PaintEventArgs pe)
        {
            if (crender != null)
                return;

            ToolStrip toolStrip = null;
            Control ribbon = null;

            foreach (Control ctl in Controls)
            {
                if (ctl is ToolStrip)
                {
                    toolStrip = (ToolStrip)ctl;
                }
                if (ctl.GetType().FullName == "C1.Win.Ribbon.C1Ribbon")
                {
                    ribbon = ctl;
                }
            }

            if (toolStrip != null || ribbon != null)
            {
                Rectangle rc = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
                rc = CalculateXYWH(rc, toolStrip);
                rc = CalculateXYWH(rc, ribbon);

                if (RenderMode == C1.Win.Chart.RenderMode.DirectX)
                {
                    renderDX3D(rc.X, rc.Y, rc.Width, rc.Height);
                }
                else
                {
                    gdiRender.BeginRender(pe.Graphics, false);
                    Render(gdiRender, rc.X, rc.Y, rc.Width, rc.Height);
                }
            }
            else
            {
                if (RenderMode == C1.Win.Chart.RenderMode.DirectX)
                {
                    renderDX3D(0, 0, ClientSize.Width, ClientSize.Height);
                }
                else
                {
                    gdiRender.BeginRender(pe.Graphics, false);
                    Render(gdiRender, 0, 0, ClientSize.Width, ClientSize.Height);
                }
            }
        }

        private void renderDX3D(int x, int y, int width, int height)
        {
            if (rendering || renderDirectX == null)
                return;
            rendering = true;
            try
            {
                renderDirectX.BeginRender(true, BackColor);
                if (BackgroundImage != null)
                {
                    ChartImageHelper.DrawImage(renderDirectX, BackgroundImage, ClientSize.Width, ClientSize.Height, BackgroundImageLayout);
                }
                Render(renderDirectX, x, y, width, height);
                renderDirectX.EndRender();
            }
            finally
            {
                rendering = false;
            }
        }

        /// <summary>
        /// Inheritdoc.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        /// <summary>
        /// Inheritdoc.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, !(this.RenderMode == C1.Win.Chart.RenderMode.DirectX));
            base.OnBackgroundImageLayoutChanged(e);
        }

        internal void RaiseSeriesVisibilityChanged(Series s)
        {
            if (SeriesVisibilityChanged != null)
                SeriesVisibilityChanged(this, new SeriesEventArgs(s));
        }

        private Rectangle CalculateXYWH(Rectangle rc, Control ctl)
        {
            if (ctl != null)
            {
                if (ctl.Dock == DockStyle.Top)
                {
                    rc.Y += ctl.Height;
                    rc.Height -= ctl.Height;
                }
                else if (ctl.Dock == DockStyle.Bottom)
                {
                    rc.Height -= ctl.Height;
                }
                else if (ctl.Dock == DockStyle.Left)
                {
                    rc.X += ctl.Width;
                    rc.Width -= ctl.Width;
                }
                else if (ctl.Dock == DockStyle.Right)
                {
                    rc.Width -= ctl.Width;
                }
            }
            return rc;
        }
#endif
        #endregion

        #region Events
        /// <summary>
        /// Occurs before rendering label.
        /// </summary>
        [C1Description("FlexChart.LabelRendering", "Fires before rendering label.")]
        public event EventHandler<RenderDataLabelEventArgs> LabelRendering;
        /// <summary>
        /// Occurs after rendering label.
        /// </summary>
        [C1Description("FlexChart.LabelRendered", "Fires after rendering label.")]
        public event EventHandler<RenderDataLabelEventArgs> LabelRendered;

        bool IChart.OnLabelRendering(IRenderEngine engine, ref string text, DorviRo.ISeries series, int pointIndex, ref double x, ref double y)
        {
            if (LabelRendering != null)
            {
                RenderDataLabelEventArgs args = new RenderDataLabelEventArgs(engine, text, series, pointIndex, new PointF((float)x, (float)y));
                LabelRendering(this, args);
                text = args.Text;
                x = args.Point.X;
                y = args.Point.Y;
                return !args.Cancel;
            }
            return true;
        }
        void IChart.OnLabelRendered(IRenderEngine engine, string text, DorviRo.ISeries series, int pointIndex, double x, double y)
        {
            if (LabelRendered != null)
                LabelRendered(this, new RenderDataLabelEventArgs(engine, text, series, pointIndex, new PointF((float)x, (float)y)));
        }
        #endregion Events

        #region ISupportInitialize Members
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }
        #endregion ISupportInitialize Members

        #region Private methods

        /// <summary>
        /// Handles changes of the series collection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void Series_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // assign chart to new series
            for (int i = 0, count = this.Series.Count; i < count; i++)
            {
                ((DorviRo.ISeries)this.Series[i]).Chart = this;
            }
            _animHelper.SeriesChanged();
            Redraw();
        }

        private void Behaviors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // process new behaviors
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (Object o in e.NewItems)
                    {
                        IBehavior behavior = o as IBehavior;
                        if (behavior != null)
                        {
                            behavior.Chart = this;
                            behavior.OnAttach();
                            _attachedBehaviors.Add(behavior);
                        }
                    }
                }
            }
            // process removed or reset behaviors
            if (e.Action == NotifyCollectionChangedAction.Remove ||
                e.Action == NotifyCollectionChangedAction.Reset)
            {
                IList oldItems = e.Action == NotifyCollectionChangedAction.Reset ? _attachedBehaviors.ToArray() : e.OldItems;
                if (oldItems != null)
                {
                    foreach (Object o in oldItems)
                    {
                        IBehavior behavior = o as IBehavior;
                        if (behavior != null)
                        {
                            behavior.OnDetach();
                            behavior.Chart = null;
                            _attachedBehaviors.Remove(behavior);
                        }
                    }
                }
            }
        }
        internal bool IsInDesignMode()
        {
            return DesignMode;
        }

        /// <summary>
        /// Gets the chart plot area in pixel value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle GetChartRect()
        {
            return renderInfo;
        }

        /// <summary>
        /// Handles legend toggling, axis group expanding and selection on mouse click.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (LegendToggle)
            {
                int index = (Legend as ILegend).HitTest(e.X, e.Y);
                if (index >= 0 && index < Series.Count)
                {
                    var s = Series[index];
                    if (s.Visibility == SeriesVisibility.Visible)
                        s.Visibility = SeriesVisibility.Legend;
                    else if (s.Visibility == SeriesVisibility.Legend)
                        s.Visibility = SeriesVisibility.Visible;
                }
            }
            List<IAxis> axes = new List<IAxis>() { AxisX, AxisY };
            bool changed = false;
            foreach (Series s in this.Series)
            {
                if (s.AxisX != null && !axes.Contains(s.AxisX))
                    axes.Add(s.AxisX);
                if (s.AxisY != null && !axes.Contains(s.AxisY))
                    axes.Add(s.AxisY);
            }

            foreach (IAxis a in axes)
            {
                Axis axis = a as Axis;
                int index = axis.axis.HitTest(e.X, e.Y);


                if (index >= 0)
                {
                    int level = index + 1;
                    int groupVisibilityLevel = axis.GroupVisibilityLevel;
                    if (groupVisibilityLevel > 0)
                    {
                        if (level > groupVisibilityLevel)
                            groupVisibilityLevel = level;
                        else if (level == groupVisibilityLevel)
                            groupVisibilityLevel--;
                        changed = true;
                    }
                    else if (groupVisibilityLevel < 0)
                    {
                        if (level < -groupVisibilityLevel)
                            groupVisibilityLevel = -level;
                        else if (level == -groupVisibilityLevel)
                            groupVisibilityLevel--;
                        changed = true;
                    }
                    if (changed)
                        axis.GroupVisibilityLevel = groupVisibilityLevel;
                }
            }

            if (SelectionMode == ChartSelectionMode.Series)
            {
                HitTestInfo hti = HitTest(new Point(e.X, e.Y));
                if (hti.Series != null)
                {
                    if (hti.ChartElement == ChartElement.Legend)
                    {
                        SelectedSeries = (Series)hti.Series;
                        SelectedIndex = -1;
                    }
                    else
                    {
                        if (hti.Distance < 2)
                        {
                            SelectedSeries = (Series)hti.Series;
                            SelectedIndex = -1;
                        }
                        else
                        {
                            SelectedSeries = null;
                            SelectedIndex = -1;
                        }
                    }
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }
            else if (SelectionMode == ChartSelectionMode.Point)
            {
                HitTestInfo hti = HitTest(new Point(e.X, e.Y));
                if (hti.PointIndex >= 0 && hti.Distance < 2)
                {
                    SelectedSeries = (Series)hti.Series;
                    SelectedIndex = hti.PointIndex;
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1;
                }
            }
        }

        private void ResetData()
        {
            for (int i = 0, count = Series.Count; i < count; i++)
            {
                Series[i].ResetData();
            }
        }
        private void DataChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var o in e.OldItems.OfType<INotifyPropertyChanged>())
                    o.PropertyChanged -= OnItemChanged;
            if (e.NewItems != null)
                foreach (var o in e.NewItems.OfType<INotifyPropertyChanged>())
                    o.PropertyChanged += OnItemChanged;
            ResetData();
            Redraw();
        }
        void IChart.OnRenderingData(IRenderEngine engine)
        {
            bool antiAlias = true;
            if (SmoothingMode == ChartSmoothingMode.HighSpeed)
                antiAlias = false;
            else if (SmoothingMode == ChartSmoothingMode.Auto)
                antiAlias = _renderer.DataInfo.NPts < 1000;
            var gdi = engine as GdiRenderEngine;
            if (gdi != null)
            {
                gdi.g.SmoothingMode = antiAlias ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                return;
            }
#if!NETCORE
            (engine as DirectXRenderEngine)?.o(antiAlias);
#endif
        }

        /// <summary>
        /// Creates a new ChartRenderer object and returns it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual ChartRenderer CreateChartRenderer()
        {
            return new ChartRenderer(this);
        }

        #endregion

        #region ISupportCustomRenderEngine Members

        void ISupportCustomRenderEngine.Attach(ICustomRenderEngine engine)
        {
            crender = engine;
            engine.Attach(this);
        }

        void ISupportCustomRenderEngine.Render(IRenderEngine engine, int width, int height)
        {
            Render(engine, width, height);
        }

        void ISupportCustomRenderEngine.Detach()
        {
            ICustomRenderEngine engine = crender;
            crender = null;
            engine.Detach();
        }

        #endregion ISupportCustomRenderEngine Members

        #region IHitTester Members

        void IHitTester.Add(_Rect rect, int seriesIndex, int pointIndex, double x, double y)
        {
            _renderer.HitTester.Add(
                new DorviRo.RectArea(rect) { Tag = new DorviRo.DataPoint(seriesIndex, pointIndex, x, y) },
                seriesIndex);
        }

        #endregion IHitTester Members

        #region Animation

        /// <summary>
        /// Gets the load animation options.
        /// </summary>
        [C1Description("FlexChart.AnimationLoad", "Gets the load animation options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AnimationLoadOptions AnimationLoad
        {
            get { return _animHelper.LoadOptions; }
        }

        /// <summary>
        /// Gets the update animation options.
        /// </summary>
        [C1Description("FlexChart.AnimationUpdate", "Gets the update animation options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AnimationOptions AnimationUpdate
        {
            get { return _animHelper.UpdateOptions; }
        }

        /// <summary>
        /// Gets or sets the animation settings.
        /// </summary>
        [C1Description("FlexChart.AnimationSettings", "Gets or sets the animation settings.")]
        public AnimationSettings AnimationSettings
        {
            get { return _animHelper.Settings; }
            set { _animHelper.Settings = value; }
        }

        /// <summary>
        /// Fires during animation transformation.
        /// </summary>
        [C1Description("FlexChart.AnimationTransform", "Fires during animation transformation.")]
        public event EventHandler<AnimationTransformEventArgs> AnimationTransform
        {
            add { _animHelper.AnimationTransform += value; }
            remove { _animHelper.AnimationTransform -= value; }
        }

        #endregion Animation

        #region IAnimatedChart Members

        /// <summary>
        /// Returns hit contents based on hit test information.
        /// </summary>
        /// <param name="hti">Hit-test information at a given point.</param>
        /// <param name="template">User defined tooltip template containing possible case-sensitive placeholders for chart contents:
        /// For series:
        ///     - point index: "pointIndex" if present in template then will be replaced by the text decribing point index;
        ///     - series name: "seriesName" if present in the template then will be replaced by series name;
        ///     - x value: "x" if present then will be replaced by text representation of X value;
        ///     - y value: "y" if present then will be replaced by text representation of Y value;
        ///     - any series property: name of any Series object public property. For example, "Name", "Tooltip", "SymbolMarker", etc...
        ///     - any series item's property: at first, item in underlying data source will be resolved by PointIndex property of series, 
        ///     then item's property by the name of the property present in template such as "Color", "OHLCVolume", etc...
        /// For axis:
        ///     - axis tooltip or name: will be used if chart has no tooltip.
        /// </param>
        /// <returns>Text that should be shown in ToolTip.</returns>
        protected override string GetContent(HitTestInfo hti, string template)
        {
            if (hti.Axis != null)
            {
                return ((Axis)hti.Axis).axis.HitTestLabels(hti.Point.X, hti.Point.Y)?.Label;
            }

            var series = hti.Series as Series;
            if (series != null && !String.IsNullOrEmpty(series.Tooltip))
                template = series.Tooltip;
            var chartType = (hti.Series == null || hti.Series.ChartType == null) ? ChartType : (hti.Series.ChartType.Value);
            return _renderer.GetContent(hti, Binding, template, chartType);
        }

        bool IAnimatedChart.IsAnimating
        {
            get
            {
                return _animHelper.Position != 1.0;
            }
        }

        double IAnimatedChart.T
        {
            get
            {
                return _animHelper.Position;
            }
        }

        double[] IAnimatedChart.TransformValues(double[] values, AxisType type, DorviRo.ISeries series)
        {
            return _animHelper.TransformValues(values, type, series);
        }

        DorviRo.ISeries[] IAnimatedChart.GetSeries()
        {
            return _animHelper.GetSeries();
        }

        bool IAnimatedChart.AnimateAxes
        {
            get
            {
                return _animHelper.AnimateAxes;
            }
        }

        bool IAnimatedChart.IsVisible(DorviRo.ISeries series)
        {
            return _animHelper.IsVisible(series);
        }

        private void Animate()
        {
            HideTooltip();
            if (aniTimer == null)
            {
                aniTimer = new Timer();
                aniTimer.Tick += OnTimer;
            }
            _animHelper.StartAnimation();
            Invalidate();
            aniTimer.Interval = AnimationOptions.Interval;
            aniTimer.Start();
        }

        private void StopAnimate()
        {
            _animHelper.StopAnimation();
        }

        private void OnTimer(object sender, EventArgs e)
        {
            if (!_animHelper.Tick())
            {
                aniTimer.Stop();
                StopAnimate();
            }
            Invalidate();
        }

        /// <summary>
        /// Invalidates the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Redraw()
        {
            if (updating != 0)
                return;
            if (_animHelper.Enabled || _animHelper.AnimateAxes)
            {
                if (_animHelper.Position == 1.0 && !this.DesignMode)
                {
                    Animate();
                    return;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Gets a value indicating is the tooltip can be shown or not.
        /// </summary>
        protected override bool CanShowTooltip
        {
            get
            {
                return base.CanShowTooltip && (_animHelper.Position == 1.0) && !_hasRibbon && TooltipsAllowed;
            }
        }

        #endregion IAnimatedChart Members
        #region adding/removing controls

        /// <summary>
        /// Raises the AddControl event.
        /// </summary>
        /// <param name="e">An EventArgs that contains event information: 
        /// System.Windows.Forms.ControlEventArgs for this event.
        /// </param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            if (e.Control.GetType().FullName == "C1.Win.Ribbon.C1Ribbon")
            {
                e.Control.SizeChanged += ribbon_SizeChanged;
            }
            if (e.Control is C1.Win.Chart.Interaction.RangeSelector)
                _hasRibbon = true;
        }

        private void ribbon_SizeChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Raises the RemoveControl event.
        /// </summary>
        /// <param name="e">An EventArgs that contains event information: 
        /// System.Windows.Forms.ControlEventArgs for this event.
        /// </param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (e.Control.GetType().FullName == "C1.Win.Ribbon.C1Ribbon")
            {
                e.Control.SizeChanged -= ribbon_SizeChanged;
                Invalidate();
            }
            if (e.Control is C1.Win.Chart.Interaction.RangeSelector)
                _hasRibbon = false;
            base.OnControlRemoved(e);
        }

        #endregion adding/removing controls

        internal override void ApplyTheme<TTheme>(object theme)
        {
            base.ApplyTheme<TTheme>(theme);

            foreach (Control ctl in this.Controls)
            {
                (ctl as ToolStrip)?.Invalidate();
            }
        }


        #region object model

        private static object GetItemValue(object item, string name, IDynamicMetaObjectProvider d)
        {
            if (item is ExpandoObject)
            {
                ((IDictionary<string, Object>)item).TryGetValue(name, out var expandoValue);
                return expandoValue;
            }

            var itemType = item.GetType();
            var key = itemType.ToString() + "." + name;

            Delegate getDelegate;
            if (!TypeGetDelegateMap.TryGetValue(key, out getDelegate))
            {
                var parameter = System.Linq.Expressions.Expression.Parameter(typeof(object));

                // obj.PropertyName
                DynamicMetaObject getMemberBinder = d.GetMetaObject(parameter);
                var getMemberBinder2 = Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, name, itemType,
                    new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });

                var getMemberAction = System.Linq.Expressions.Expression.Lambda(getMemberBinder.BindGetMember(
                        (GetMemberBinder)getMemberBinder2).Expression, parameter).Compile();
                TypeGetDelegateMap[key] = getMemberAction;
                getDelegate = getMemberAction;
            }
            return getDelegate.DynamicInvoke(item);
        }

        private static Dictionary<string, Delegate> TypeGetDelegateMap = new Dictionary<string, Delegate>();

        #endregion

        /// <summary>
        /// Releases the resources used by this control.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
#if!NETCORE
            if (disposing)
                renderDirectX?.Dispose();
#endif
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region ** theme-specific code

        /// <summary>
        /// Applies the specified theme to the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ThemeChanged(object theme)
        {
            ApplyTheme<FlexChartAxisStyleLoader>(theme);
        }

        #endregion
    }




}
