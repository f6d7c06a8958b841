using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DorviRo;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Data;
using Windows.Foundation;
using DorviRo.Extended;
using C1.Xaml.Chart.Interaction;
using Orientation = Windows.UI.Xaml.Controls.Orientation;
using DorviRo.Annotation;

namespace C1.Xaml.Chart
{
  /// <summary>
  /// The <see cref="C1.Xaml.Chart.C1FlexChart"/> control provides basic charting functionality.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The FlexChart control charts data provided through a view that
  /// implements the <see cref="System.Collections.IEnumerable"/> interface.
  /// Commonly used collection classes include the
  /// <see cref="System.Collections.Generic.List&lt;T&gt;"/>,
  /// <see cref="System.Collections.ObjectModel.ObservableCollection&lt;T&gt;"/>,
  /// and the <see cref="System.Data.DataView"/> classes.
  /// </para>
  /// <para>
  /// The FlexChart control is used for all chart types that represent data as
  /// two dimensional plots with "X" and "Y" axes. This includes bar
  /// charts (horizontal or vertical), line charts, area charts,
  /// scatter charts, bubble, and polar.
  /// They are all part of the <see cref="C1.Xaml.Chart.ChartType"/> enumeration and can
  /// be selected by setting the <see cref="ChartType"/> property on
  /// the <see cref="C1.Xaml.Chart.C1FlexChart"/> control.
  /// </para>
  /// <para>
  /// Use the <see cref="ItemsSource"/> and <see cref="Binding"/>
  /// properties to specify the collection to be charted and the data fields
  /// used as the Y values. The <see cref="BindingX"/> property may also be
  /// used to specify a field to be used for the X values of the plotted data.
  /// </para>
  /// <para>
  /// For example, the following sample creates a chart that shows a list of
  /// top 10 countries by medal count from the 2012 Summer Games. The "bars" in
  /// the chart show the medal counts and the labels for each one of the
  /// bars to describe the countries associated with the values.
  ///
  /// First set up the <see cref="C1.Xaml.Chart.C1FlexChart"/> control.
  ///
  /// <code>&lt;c1:C1FlexChart x:Name="flexChart"/&gt;</code>
  ///
  /// Now you can bind the chart to data by setting the <see cref="ItemsSource"/>, <see cref="BindingX"/> property
  /// and adding a series of Y-value bindings through the <see cref="Series"/> collection.
  ///
  /// <code>
  /// flexChart.ItemsSource = GetData();
  /// flexChart.BindingX = "Country";
  /// Series series = new Series() { Binding = "Total"};
  /// flexChart.Series.Add(series);
  /// </code>
  ///
  /// </para>
  /// </remarks>
  /// <example>
  /// This example creates a <see cref="C1.Xaml.Chart.C1FlexChart"/> control
  /// and binds it to data using the <see cref="ItemsSource"/>,
  /// <see cref="BindingX"/>, <see cref="Series.Binding"/> properties.
  /// <code>
  /// public Page1()
  /// {
  ///    this.InitializeComponent();
  ///    var flexChart = new C1FlexChart()
  ///    {
  ///       BindingX = "Name",
  ///       ItemsSource = GetData(),
  ///       AxisY = new Axis()
  ///       {
  ///           Title = "Total"
  ///       },
  ///       Series =
  ///       {
  ///           new Series()
  ///           {
  ///              Binding = "Total"
  ///           }
  ///       }
  ///    };
  ///   this.Content = flexChart;
  /// }
  /// private List<Country> GetData()
  /// {
  ///     return new List<Country>()
  ///     {
  ///         new Country() {Name = "USA", Gold = 46, Silver = 28, Bronze = 29},
  ///         new Country() {Name = "China", Gold = 38, Silver = 27, Bronze = 23},
  ///         new Country() {Name = "Russia", Gold = 24, Silver = 25, Bronze = 33},
  ///         new Country() {Name = "Great Britain", Gold = 29, Silver = 17, Bronze = 19},
  ///         new Country() {Name = "Korea", Gold = 13, Silver = 8, Bronze = 7},
  ///         new Country() {Name = "Japan", Gold = 7, Silver = 14, Bronze = 17},
  ///     };
  /// }
  /// public class Country
  /// {
  ///        public string Name { get; set; }
  ///        public double Gold { get; set; }
  ///        public double Silver { get; set; }
  ///        public double Bronze { get; set; }
  ///        public double Total =&gt; Gold + Silver + Bronze;
  /// }
  /// </code>
  /// </example>
  /// <seealso cref="IChart"/>
  [TemplatePart(Name = C1FlexChart.CanvasElementName, Type = typeof(RenderCanvas))]
  [TemplatePart(Name = C1FlexChart.LayersElementName, Type = typeof(Windows.UI.Xaml.Controls.Canvas))]
  [ContentProperty(Name = "Series")]
  public class C1FlexChart : FlexChartBase, IChart, ISupportCustomRenderEngine, IHitTester, IAnimatedChart
  {
    #region ** fields
    private ChartRenderer _chartRenderer;
    private RenderCanvas canvas;
    private Windows.UI.Xaml.Controls.Canvas _layersCanvas;

    internal const string CanvasElementName = "canvas";
    internal const string LayersElementName = "Layers";
    private DataLabel _dataLabel;
    private readonly List<IBehavior> _attachedBehaviors = new List<IBehavior>();
    private readonly List<IChartLayer> _attachedLayers = new List<IChartLayer>();
    #endregion

    #region ** dependency properties
    /// <summary>
    /// Identifies the <see cref="ChartType"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ChartTypeProperty =
        DependencyProperty.Register("ChartType", typeof(ChartType), typeof(C1FlexChart), new PropertyMetadata(ChartType.Column, PropertyChanged));
    /// <summary>
    /// Identifies the <see cref="Stacking"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty StackingProperty =
        DependencyProperty.Register("Stacking", typeof(Stacking), typeof(C1FlexChart), new PropertyMetadata(Stacking.None, PropertyChanged));
    /// <summary>
    /// Identifies the <see cref="Rotated"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RotatedProperty =
        DependencyProperty.Register("Rotated", typeof(bool), typeof(C1FlexChart), new PropertyMetadata(false, PropertyChanged));
    /// <summary>
    /// Identifies the <see cref="RenderMode"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RenderModeProperty =
        DependencyProperty.Register("RenderMode", typeof(RenderMode), typeof(C1FlexChart), new PropertyMetadata(RenderMode.Default, PropertyChanged));
    /// <summary>
    /// Identifies the <see cref="BindingX"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty BindingXProperty =
        DependencyProperty.Register("BindingX", typeof(string), typeof(C1FlexChart), new PropertyMetadata(string.Empty, PropertyChanged));
    /// <summary>
    /// Identifies the <see cref="PlotMargin"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PlotMarginProperty =
        DependencyProperty.Register("PlotMargin", typeof(Thickness), typeof(C1FlexChart), 
        new PropertyMetadata(new Thickness(double.NaN, double.NaN, double.NaN, double.NaN), PropertyChanged));
    /// <summary>
    /// Identifies the <see cref="Options"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OptionsProperty =
        DependencyProperty.Register("Options", typeof(ChartOptions), typeof(C1FlexChart), new PropertyMetadata(null, OptionsChanged));
    /// <summary>
    /// Identifies the <see cref="SelectedSeries"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedSeriesProperty =
        DependencyProperty.Register("SelectedSeries", typeof(Series), typeof(C1FlexChart), new PropertyMetadata(null, OnSelectionChanged));
    /// <summary>
    /// Identifies the <see cref="AxesOnTop"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AxesOnTopProperty =
        DependencyProperty.Register("AxesOnTop", typeof(bool), typeof(C1FlexChart), new PropertyMetadata(false, PropertyChanged));

    #endregion ** dependency properties

    #region ** object model
    /// <summary>
    /// Default X axis sits at the bottom.
    /// </summary>
    Axis _ax = new Axis { AxisType = AxisType.X, Position = Position.Bottom };
    /// <summary>
    /// Default Y axis sits at the left, shows major gridlines, and has no axis line or major tick
    /// marks.
    /// </summary>
    Axis _ay = new Axis { AxisType = AxisType.Y, Position = Position.Left, AxisLine = false, MajorGrid = true, MajorTickMarks = TickMark.None };
    ObservableCollection<Series> _series = new ObservableCollection<Series>();
    ObservableCollection<IBehavior> _behaviors = new ObservableCollection<IBehavior>();
    ObservableCollection<IChartLayer> _layers = new ObservableCollection<IChartLayer>();
    ObservableCollection<PlotArea> _plotAreas = new ObservableCollection<PlotArea>();

    /// <summary>
    /// Initializes a new instance of the <see cref="C1FlexChart"/> class.
    /// </summary>
    public C1FlexChart()
    {
      DefaultStyleKey = typeof(C1FlexChart);

      _ax.Chart = _ay.Chart = this;
      // The axes are seeded with the default chart type, since the ChartType setter has not run
      // yet.
      _ax.ChartType = _ay.ChartType = ChartType;
      // Any change to the series collection re-links every series to this chart. It also drops the
      // cached ISeries list so IChart.Series is rebuilt on next read.
      _series.CollectionChanged += (s, e) =>
      {
        int len = Series.Count;
        for (int i = 0; i < len; i++)
        {
          Series[i].Chart = this;
        }
        _seriesList = null;
        Invalidate();
      };
      _behaviors.CollectionChanged += OnBehaviorCollectionChanged;
      _layers.CollectionChanged += OnLayersCollectionChanged;
      _plotAreas.CollectionChanged += (s, e) =>
      {
        Invalidate();
      };
      _dataLabel = new DataLabel();
      _dataLabel.Chart = this;
      // Assigning Options fires OptionsChanged, which links the options object back to this chart.
      Options = new ChartOptions();

      _chartRenderer = CreateChartRenderer();
      _animationHelper = new AnimationHelper(this);
    }
    /// <summary>
    /// When overridden, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      canvas = GetTemplateChild(CanvasElementName) as RenderCanvas;
      if (canvas != null)
      {
        canvas.Chart = this;
        canvas.ChartRenderer = _chartRenderer;
      }
      else
      {
        // The template must contain a RenderCanvas named "canvas"; without it the chart cannot
        // draw, so template application fails.
        throw new Exception("Can't find render canvas");
      }

      // Layer controls and scrollbars added before the template was applied could not be placed,
      // because _layersCanvas was null. They are added here, and the Contains checks avoid
      // duplicates on re-templating.
      _layersCanvas = GetTemplateChild(LayersElementName) as Windows.UI.Xaml.Controls.Canvas;
      if (_layersCanvas != null)
      {
        foreach (var layer in Layers)
        {
          // Annotation layers are not hosted on the layers canvas; only other layers are added as
          // controls.
          if (!(layer is IAnnotationLayer))
          {
            var control = layer as Control;
            if (!_layersCanvas.Children.Contains(control))
            {
              _layersCanvas.Children.Add(control);
            }
          }
        }

        AddScrollbar(_ax.Scrollbar);
        AddScrollbar(_ay.Scrollbar);

        foreach (var series in Series)
        {
          if (series.AxisX != null && series.AxisX.Scrollbar != null)
          {
            AddScrollbar(series.AxisX.Scrollbar);
          }

          if (series.AxisY != null && series.AxisY.Scrollbar != null)
          {
            AddScrollbar(series.AxisY.Scrollbar);
          }
        }
      }
    }
    /// <summary>
    /// Gets or sets the chart type.
    /// </summary>
    public ChartType ChartType
    {
      get { return (ChartType)GetValue(ChartTypeProperty); }
      set
      {
        // The axes receive the chart type only through this setter. The dependency property
        // callback does not update them.
        _ax.ChartType = _ay.ChartType = value;
        SetValue(ChartTypeProperty, value);
      }
    }
    /// <summary>
    /// Gets or sets a value determining whether and how values in chart series them should be stacked.
    /// </summary>
    public Stacking Stacking
    {
      get { return (Stacking)GetValue(StackingProperty); }
      set { SetValue(StackingProperty, value); }
    }
    /// <summary>
    /// Gets or sets a value determining whether to rotate the plot so that 
    /// X values are read from left to right and the Y values from top to bottom.
    /// </summary>
    public bool Rotated
    {
      get { return (bool)GetValue(RotatedProperty); }
      set { SetValue(RotatedProperty, value); }
    }
    /// <summary>
    /// Gets or sets the rendering technique to use while displaying the chart.
    /// </summary>
    public RenderMode RenderMode
    {
      get { return (RenderMode)GetValue(RenderModeProperty); }
      set { SetValue(RenderModeProperty, value); }
    }
    /// <summary>
    /// Gets or sets the name of the property to load X values from.
    /// </summary>
    public string BindingX
    {
      get { return (string)GetValue(BindingXProperty); }
      set { SetValue(BindingXProperty, value); }
    }

    /// <summary>
    /// Gets or sets the margins around the plot area in pixels.
    /// </summary>
    /// <remarks>
    /// This property sets the distance between the edges of the control and the
    /// plot area representing the X and Y axes and plotted data.
    /// This may be used to allow extra space for axis labels
    /// or to create some margins around the chart.
    /// If any of the margin values are set to <see cref="Double.NaN"/> the control will try to
    /// figure out a good value based on the size of the control and the chart content.
    /// </remarks>
    public Thickness PlotMargin
    {
      get { return (Thickness)GetValue(PlotMarginProperty); }
      set { SetValue(PlotMarginProperty, value); }
    }
    /// <summary>
    /// Gets or sets the options of the chart.
    /// </summary>
    public ChartOptions Options
    {
      get { return (ChartOptions)GetValue(OptionsProperty); }
      set { SetValue(OptionsProperty, value); }
    }
    /// <summary>
    /// Gets the x axis.
    /// </summary>
    public Axis AxisX
    {
      get { return _ax; }
      set
      {
        if (_ax != value)
        {
          // The old axis's scrollbar is taken off the canvas before the axis is replaced, so it
          // does not linger.
          RemoveScrollbar(_ax.Scrollbar);
          _ax = value;
          if (_ax == null)
          {
            // A null assignment is replaced by a fresh bottom X axis, so AxisX is never null
            // afterwards.
            _ax = new Axis() { Position = Position.Bottom };
          }
          // AxisType is forced even when the caller passed an axis configured as Y.
          _ax.AxisType = AxisType.X;
          _ax.Chart = this;
          AddScrollbar(_ax.Scrollbar);
          Invalidate();
        }
      }
    }
    /// <summary>
    /// Gets the y axis.
    /// </summary>
    public Axis AxisY
    {
      get { return _ay; }
      set
      {
        if (_ay != value)
        {
          RemoveScrollbar(_ay.Scrollbar);
          _ay = value;
          if (_ay == null)
          {
            // A null assignment is replaced by a fresh left Y axis, so AxisY is never null
            // afterwards.
            _ay = new Axis() { Position = Position.Left };
          }
          _ay.AxisType = AxisType.Y;
          _ay.Chart = this;
          AddScrollbar(_ay.Scrollbar);
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets a collection of <see cref="Series"/> objects
    /// representing the individual series of this chart.
    /// </summary>
    public ObservableCollection<Series> Series { get { return _series; } }
    /// <summary>
    /// Gets a collection of <see cref="IBehavior"/> objects
    /// representing the behaviors of this chart.
    /// </summary>
    public ObservableCollection<IBehavior> Behaviors { get { return _behaviors; } }
    /// <summary>
    /// Gets a collection of <see cref="IChartLayer"/> objects
    /// representing the layers of this chart.
    /// </summary>
    public ObservableCollection<IChartLayer> Layers { get { return _layers; } }
    /// <summary>
    /// Gets a collection of <see cref="PlotArea"/> objects
    /// representing the plot areas of this chart.
    /// </summary>
    public ObservableCollection<PlotArea> PlotAreas { get { return _plotAreas; } }
    /// <summary>
    /// Gets or sets the currently selected <see cref="Series"/>.
    /// </summary>
    public Series SelectedSeries
    {
      get { return (Series)GetValue(SelectedSeriesProperty); }
      set { SetValue(SelectedSeriesProperty, value); }
    }
    /// <summary>
    /// Gets the configuration of labels that may be shown for individual data points.
    /// </summary>
    public DataLabel DataLabel
    {
      get
      {
        return _dataLabel;
      }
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
    /// Gets the plot rectangle.
    /// </summary>
    public Rect PlotRect
    {
      get
      {
        // A copy is returned so callers get a platform Rect, not the renderer's own rectangle.
        var r = _chartRenderer.PlotRect;
        return new Rect(r.Left, r.Top, r.Width, r.Height);
      }
    }

    /// <summary>
    /// Determines whether axes are drawn on top of series.
    /// </summary>
    /// <remarks>
    /// Setting this property to false will make series to be drawn on top of axes.
    /// </remarks>
    public bool AxesOnTop
    {
      get { return (bool)GetValue(AxesOnTopProperty); }
      set { SetValue(AxesOnTopProperty, value); }
    }
    #endregion ** object model

    #region ** public events
    /// <summary>
    /// Occurs when the visibility of a series is changed.
    /// </summary>
    public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;
    #endregion ** public events

    #region ** public methods
    /// <summary>
    /// Returns information about the chart elements at the specified point.
    /// </summary>
    /// <param name="pt">A <see cref="Point"/> in window coordinates.</param>
    /// <returns>A <see cref="HitTestInfo"/> object that contains information about the result of a hit test.</returns>
    /// <remarks>
    /// The information returned in the <see cref="HitTestInfo"/> object includes
    /// the index and name of the series, the value of the point’s main X value, and the distance in pixels
    /// between the queried spot and the point’s coordinate.
    /// 
    /// The <see cref="HitTest(Point, bool)"/> method with the ‘testLines’ parameter
    /// uses the distance between the spot and the point to determine the result.
    /// HitTest method without parameters returns the closest chart element that the
    /// queried spot intersects - series line, symbol marker, axis line, or legend item.
    /// 
    /// The following chart element types, that are represented by the 
    /// <see cref="ChartElement"/> enumerated type, can be returned: symbol marker
    /// of a series, series line, equality line of a box plot,
    /// axis line, legend item, and plot area. If the queried spot does not intersect
    /// any of these elements, <see cref="ChartElement.None"/> is returned.
    /// Usually, this is the most expensive function to call;
    /// avoid calling it too often in code.
    /// </remarks>
    public override HitTestInfo HitTest(Point pt)
    {
      return HitTest(pt, true);
    }
    /// <summary>
    /// Returns information about the chart elements at the specified point.
    /// </summary>
    /// <param name="pt">A <see cref="Windows.Foundation.Point"/> in window coordinates.</param>
    /// <param name="testLines">Whether to test series lines as close as 5 pixels.</param>
    /// <returns>A <see cref="HitTestInfo"/> object that contains information about the result of a hit test.</returns>
    /// <remarks>
    /// The information returned in the <see cref="HitTestInfo"/> object includes
    /// the index and name of the series, the value of the point’s main X value, and the distance in pixels
    /// between the queried spot and the point’s coordinate.
    /// 
    /// The following chart element types, that are represented by the 
    /// <see cref="ChartElement"/> enumerated type, can be returned: symbol marker
    /// of a series, series line or equality line of a box plot,
    /// axis line, legend item, and plot area. If the queried spot does not intersect
    /// any of these elements, <see cref="ChartElement.None"/> is returned.
    /// 
    /// The second parameter determines whether hitting on a chart line is considered
    /// as hitting on the line, or hitting on the whole plot area is considered as hitting on
    /// any of the series.
    /// 
    /// If the queried spot intersects both a symbol marker of a series and the series line,
    /// the HitTest method returns the series with the closest symbol marker
    /// for the ‘testLines’ parameter equal to false, and the closest line for the
    /// ‘testLines’ parameter equal to true.
    /// 
    /// For charts that represent data as vertical columns, hitting a line connecting the
    /// column, that belongs to a 'StackedLine' type Series type, is also considered as
    /// hitting the line.
    /// 
    /// For charts that represent data as scattered symbol markers, line close to
    /// the symbol marker, whose distance is not less than 
    /// that of the symbol marker to the spot, is also considered as hitting the line.
    /// 
    /// Usually, this is the most expensive function to call;
    /// avoid calling it too often in code.
    /// </remarks>
    public HitTestInfo HitTest(Point pt, bool testLines)
    {
      // The third argument is true for public hit tests. Tooltip hit testing passes false and
      // never tests lines.
      return _chartRenderer.HitTest(new _Point(pt.X, pt.Y), testLines, true);
    }
    protected override HitTestInfo HitTestTooltip(Point pt)
    {
      // Tooltip hit testing ignores lines, so tooltips track points only.
      return _chartRenderer.HitTest(new _Point(pt.X, pt.Y), false, false);
    }
    /// <summary>
    /// Converts coordinates of the specified point from pixel to chart data coordinates.
    /// </summary>
    /// <param name="pt">A point in pixels</param>
    /// <returns>A point in data coordinates.</returns>
    public Point PointToData(Point pt)
    {
      // Only the main axes are used. Points plotted against series-specific axes convert
      // differently.
      return new Point(AxisX.ConvertBack(pt.X), AxisY.ConvertBack(pt.Y));
    }
    /// <summary>
    /// Converts coordinates of the specified point from chart data to pixel coordinates.
    /// </summary>
    /// <param name="pt">A point in data coordinates.</param>
    /// <returns>A point in pixels.</returns>
    public Point DataToPoint(Point pt)
    {
      return new Point(AxisX.Convert(pt.X), AxisY.Convert(pt.Y));
    }
    #endregion ** public methods

    #region ** scrollbars
    internal void AddScrollbar(C1AxisScrollbar scrollbar)
    {
      // This does nothing until the template supplies the layers canvas, and adding the same
      // scrollbar twice is ignored. Orientation follows the owning axis: horizontal for X,
      // vertical for Y.
      if (scrollbar != null && _layersCanvas != null && !_layersCanvas.Children.Contains(scrollbar))
      {
        if (scrollbar.ParentAxis != null)
        {
          scrollbar.Orientation = scrollbar.ParentAxis.AxisType == AxisType.X ? Orientation.Horizontal : Orientation.Vertical;
        }
        _layersCanvas.Children.Add(scrollbar);
      }
    }

    internal void RemoveScrollbar(C1AxisScrollbar scrollbar)
    {
      if (scrollbar != null && _layersCanvas != null && _layersCanvas.Children.Contains(scrollbar))
      {
        _layersCanvas.Children.Remove(scrollbar);
      }
    }
    #endregion ** scrollbars
    
    #region ** interface_impl
    IAxis IChart.AxisX
    {
      get { return _ax; }
    }
    IAxis IChart.AxisY
    {
      get { return _ay; }
    }
    IDataLabel IChart.DataLabel
    {
      get { return _dataLabel; }
    }

    #endregion ** interface impl.

    #region ** animation

    /// <summary>
    /// Gets the <see cref="C1.Xaml.Chart.AnimationLoadOptions"/> object that contains animation options when data is loaded.
    /// </summary>
    public AnimationLoadOptions AnimationLoad
    {
      get { return _animationHelper.LoadOptions; }
    }

    /// <summary>
    /// Gets the <see cref="C1.Xaml.Chart.AnimationOptions"/> object that contains animation options when data is updated.
    /// </summary>
    public AnimationOptions AnimationUpdate
    {
      get { return _animationHelper.UpdateOptions; }
    }

    /// <summary>
    /// Gets or sets the global animation settings used during animation.
    /// </summary>
    public AnimationSettings AnimationSettings
    {
      get { return _animationHelper.Settings; }
      set
      {
        _animationHelper.Settings = value;
      }
    }
    /// <summary>
    /// Occurs after the chart plot has transformed an array of values.
    /// </summary>
    public event EventHandler<AnimationTransformEventArgs> AnimationTransform
    {
      add { _animationHelper.AnimationTransform += value; }
      remove { _animationHelper.AnimationTransform -= value; }
    }
    bool IAnimatedChart.IsAnimating
    {
      // Position runs up to 1, and 1 means no animation is in progress. Anything less is treated
      // as mid-animation.
      get { return _animationHelper.Position != 1d; }
    }
    double IAnimatedChart.T
    {
      get { return _animationHelper.Position; }
    }
    double[] IAnimatedChart.TransformValues(double[] values, DorviRo.AxisType atype, DorviRo.ISeries ser)
    {
      return _animationHelper.TransformValues(values, atype, ser);
    }
    ISeries[] IAnimatedChart.GetSeries()
    {
      return _animationHelper.GetSeries();
    }
    bool IAnimatedChart.IsVisible(ISeries ser)
    {
      return _animationHelper.IsVisible(ser);
    }
    bool IAnimatedChart.AnimateAxes
    {
      get { return _animationHelper.AnimateAxes; }
    }
    object IAnimatedChart.DataSource
    {
      get { return ItemsSource; }
    }
    private DispatcherTimer _animationTimer;
    private void StartAnimation()
    {
      // Any open tooltip is closed because its position would no longer match the moving plot.
      if (ToolTip != null)
        ToolTip.IsOpen = false;
      if (_animationTimer == null)
      {
        _animationTimer = new DispatcherTimer();
        _animationTimer.Tick += _animationTimer_Tick;
      }
      _animationHelper.StartAnimation();
      Invalidate();
      // The tick interval is re-read on every start, so changes to AnimationOptions.Interval apply
      // to the next animation.
      _animationTimer.Interval = TimeSpan.FromMilliseconds((double)AnimationOptions.Interval);
      _animationTimer.Start();
    }
    private void StopAnimation()
    {
      _animationHelper.StopAnimation();
    }

    protected override bool CanShowTooltip
    {
      get
      {
        // Tooltips stay disabled until the animation has reached its end (Position == 1).
        return base.CanShowTooltip && _animationHelper.Position == 1d;
      }
    }

    /// <summary>
    /// Tick returns false once the animation has finished. The timer is stopped first, then a final
    /// redraw still runs so the end state is painted.
    /// </summary>
    private void _animationTimer_Tick(object sender, object o)
    {
      if (!_animationHelper.Tick())
      {
        _animationTimer.Stop();
        StopAnimation();
      }
      ForceRedraw();
    }

    /// <summary>
    /// Unlike Invalidate, this always repaints directly and never restarts an animation, which is
    /// why the timer uses it.
    /// </summary>
    private void ForceRedraw()
    {
      if (canvas != null)
      {
        canvas.Dirty = true;
        canvas.InvalidateArrange();
      }
    }
    #endregion ** animation

    #region ** internal implementation
    private AnimationHelper _animationHelper;
    IList<ISeries> _seriesList;
    IList<ISeries> IChart.Series
    {
      get
      {
        // The list is built lazily from _series and stays cached until the series collection
        // changes.
        if (_seriesList == null)
          _seriesList = _series.ToList<ISeries>();
        return _seriesList;
      }
      set
      {
        // Clear and each Add raise CollectionChanged, so the cache is reset and the chart
        // invalidated per operation. Items that are not Series are silently dropped.
        _series.Clear();
        if (value != null)
        {
          foreach (var s in value)
          {
            Series ss = s as Series;
            if (ss != null)
              _series.Add(ss);
          }
        }
      }
    }

    ISeries IChart.SelectedSeries
    {
      get
      {
        return SelectedSeries;
      }
    }
    ISeries IChart.CreateSeries()
    {
      return new Series();
    }
    void IChart.OnRenderingData(IRenderEngine engine)
    {
    }
    /// <summary>
    /// A Bar chart is drawn with X vertical by nature, so Rotated inverts it back. Rotated=false
    /// reports rotated for Bar, and the reverse for every other type.
    /// </summary>
    bool IChart.IsRotated()
    {
      if (ChartType != ChartType.Bar)
        return Rotated;
      else
        return !Rotated;
    }
    /// <summary>
    /// The main X and Y axes always come first. Series axes are appended once each and attached to
    /// this chart. Axes from IAxesProvider series are appended as returned.
    /// </summary>
    List<IAxis> IChart.GetAxes()
    {
      List<IAxis> axes = new List<IAxis>();
      axes.Add(_ax);
      axes.Add(_ay);

      int len = Series.Count;
      for (int i = 0; i < len; i++)
      {
        var s = Series[i];
        var ax = s.AxisX;
        if (ax != null && !axes.Contains(ax))
        {
          axes.Add(ax);
          ax.Chart = this;
        }
        var ay = s.AxisY;
        if (ay != null && !axes.Contains(ay))
        {
          axes.Add(ay);
          ay.Chart = this;
        }
        var ap = s as IAxesProvider;
        if (ap != null)
        {
          var aa = ap.GetAxes();
          if (aa != null)
          {
            axes.AddRange(aa);
          }
        }
      }
      return axes;
    }
    _Rect IChart.GetPlotRect()
    {
      return _chartRenderer.PlotRect;
    }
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
    /// The X values come from the first series that uses the chart's own axes or has no axes of its
    /// own. Grouped axis labels on that series take priority and return only the first level's
    /// names.
    /// </summary>
    List<object> IChart.GetXItems()
    {
      // must find the series used for the current X axis
      List<object> x = null;
      Series ss = null;
      foreach (var s in Series)
      {
        // series on this axis?
        if (s.AxisX == AxisX && s.AxisY == AxisY)
        {
          ss = (Series)s;
          break;
        }
        else if (s.AxisX == null && s.AxisY == null)
        {
          ss = (Series)s;
          break;
        }
      }

      // pick data
      object data = ss != null && ss.GroupInfo != null ? ss.GroupInfo.Data : ItemsSource;
      if (ss != null && ss.GroupInfo != null && ss.GroupInfo.AxisGroupedLabels.Any())
      {
        return ss.GroupInfo.AxisGroupedLabels[0].Select(p => p.Name).ToList();
      }

      // pick binding
      string binding = BindingX;
      // The chart-level BindingX wins. The series' BindingX is used only when the chart's is
      // empty.
      if (string.IsNullOrEmpty(binding) && ss != null)
        binding = ss.BindingX;

      // got valid data and binding?
      if (data != null && !string.IsNullOrEmpty(binding))
      {
        // get X values from the binding
        x = new List<object>();
        if (data is System.Collections.IEnumerable src)
        {
          foreach (var o in src)
          {
            var xo = DataUtils.GetValue(o, binding);
            // perform necessary conversions
            // to make sure its not an assigned "raw" data for labels.
            if (xo is int || xo is float || xo is decimal)
            {
              xo = Convert.ToDouble(xo);
            }
            x.Add(xo);
          }
        }

        // if we have waterfall charts, update their "total" positions
        var w = Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
        if (w != null)
        {
          w.UpdateXItems(x);
        }

        // if we have box-and-whisker series, update their item padding
        var bw = Series.Where(s => s is IBoxWhisker).FirstOrDefault() as IBoxWhisker;
        if (bw != null)
        {
          x = bw.UpdateXItems(x);
        }
      }
      // The result is null when no data or binding is available, rather than an empty list.
      return x;
    }
    internal virtual ChartRenderer CreateChartRenderer()
    {
      return new ChartRenderer(this);
    }

    internal override Windows.UI.Xaml.Controls.Canvas RenderCanvas
    {
      get { return this.canvas; }
    }

    protected static void OptionsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
      C1FlexChart ch = (C1FlexChart)obj;
      if (ch.Options != null)
      {
        ch.Options.Chart = ch;
      }
      // Replacing Options always triggers a redraw, even when the new value is null.
      ch.Invalidate();
    }

    protected override string GetContent(HitTestInfo hti, string template)
    {
      Series s = hti.Series as Series;
      // A series-level Tooltip template overrides the chart's template for points of that series.
      if (s != null && !string.IsNullOrEmpty(s.Tooltip))
      {
        template = s.Tooltip;
      }

      // A series' own ChartType overrides the chart type when formatting tooltip content.
      var ct = hti.Series != null && hti.Series.ChartType != null
            ? hti.Series.ChartType.Value
            : ChartType;
      return _chartRenderer.GetContent(hti, Binding, template, ct);
    }
    void HandleLegendToggle(Point pt)
    {
      int index = _legend.HitTest(pt.X, pt.Y);
      // A funnel chart has its items in a single series, so every legend toggle targets series 0.
      index = ChartType == ChartType.Funnel && index >= 0 ? 0 : index;
      if (index >= 0 && index < Series.Count)
      {
        Series s = Series[index];
        // Visibility only toggles between Visible and Legend. Series in any other visibility state
        // are left unchanged.
        if (s.Visibility == SeriesVisibility.Visible)
        {
          s.Visibility = SeriesVisibility.Legend;
        }
        else if (s.Visibility == SeriesVisibility.Legend)
        {
          s.Visibility = SeriesVisibility.Visible;
        }
      }
    }

    void HandleSelection(Point pt)
    {
      // Line proximity is tested only in Series mode. In Point mode only symbols and points count.
      var hti = HitTest(pt, SelectionMode == ChartSelectionMode.Series);

      // Begin/EndSelection bracket the update only when the series changes, or when the point
      // index changes in Point mode. Repeated clicks on the same target do not raise selection
      // notifications.
      bool changed = SelectedSeries != hti.Series
          || ((SelectionMode == ChartSelectionMode.Point) && SelectedIndex != hti.PointIndex);

      if (changed)
        BeginSelection();

      if (SelectionMode == ChartSelectionMode.Series)
      {
        if (hti.Series != null)
        {
          // A legend hit selects the series regardless of distance. A plot hit must fall within 2
          // pixels, otherwise the selection is cleared.
          if (hti.ChartElement == ChartElement.Legend)
          {
            SelectedSeries = (Series)hti.Series;
            SelectedIndex = -1;
          }
          else if (hti.Distance < 2)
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
        else
        {
          SelectedSeries = null;
          SelectedIndex = -1;
        }
      }
      else if (SelectionMode == ChartSelectionMode.Point)
      {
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

      if (changed)
        EndSelection();
    }

    /// <summary>
    /// Each series is notified so it can react to the chart's new data source.
    /// </summary>
    protected override void OnItemsSourceChanged(object oldValue)
    {
      if (this.Series != null)
      {
        foreach (var s in this.Series)
        {
          s.HandleItemsSourceChanged();
        }
      }
    }
    protected override void OnPointerPressed(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
      base.OnPointerPressed(e);

      // The legend toggle runs before axis and selection handling, so one click can toggle a
      // series and also update selection.
      if (LegendToggle)
      {
        var pt = e.GetCurrentPoint(this).Position;
        HandleLegendToggle(pt);
      }

      // Hit testing for group labels covers the main axes plus every series-specific axis.
      var axisXYs = new List<IAxis>() { AxisX, AxisY };
      var axes = axisXYs;

      var needInvalidate = false;

      foreach (var s in this.Series)
      {
        if (s.AxisX != null && !axes.Contains(s.AxisX))
          axes.Add(s.AxisX);
        if (s.AxisY != null && !axes.Contains(s.AxisY))
          axes.Add(s.AxisY);
      }

      foreach (var axis in axes)
      {
        var pt = e.GetCurrentPoint(this).Position;
        var ax = (Axis)axis;
        int level = ax._axrend.HitTest(pt.X, pt.Y);
        if (level >= 0)
        {
          // The axis renderer's hit test returns a zero-based group level, or a negative value on
          // a miss. Group visibility levels are one-based, hence the +1.
          var groupLevel = level + 1;
          var visibilityLevel = ax.GroupVisibilityLevel;

          // A positive GroupVisibilityLevel means group labels expand from the top level down.
          // Clicking a level below the visible one (groupLevel > level) expands down to it.
          // Clicking the deepest visible level collapses it by one. For example, level 2 with a
          // click on hit level 2 (groupLevel 3) gives 3, and a click on hit level 1 (groupLevel 2)
          // gives 1.
          if (visibilityLevel > 0) // expand top down
          {
            if (groupLevel > visibilityLevel)
              visibilityLevel = groupLevel;
            else if (groupLevel == visibilityLevel)
              visibilityLevel--;
            needInvalidate = true;
          }
          else if (visibilityLevel < 0) // expand down to top
          {
            if (groupLevel < -visibilityLevel)
              visibilityLevel = -groupLevel;
            else if (groupLevel == -visibilityLevel)
              visibilityLevel--;
            needInvalidate = true;
          }

          if (needInvalidate)
          {
            ax.GroupVisibilityLevel = visibilityLevel;
          }
        }
      }

      // Selection is handled last, after any legend toggle or group-level change from the same
      // press.
      if (SelectionMode != ChartSelectionMode.None)
      {
        var pt = e.GetCurrentPoint(this).Position;
        HandleSelection(pt);
      }
    }

    /// <summary>
    /// Invalidates the chart.
    /// </summary>
    public override void Invalidate()
    {
      // Redraws are suppressed while an update batch is open (_updating > 0) and before the
      // template has supplied the canvas.
      if (this._updating == 0 && this.canvas != null)
      {
        // When animation is enabled and idle, a change starts an animation instead of redrawing
        // directly. The timer ticks then drive the redraws until the helper reports completion.
        if (this._animationHelper.Enabled || this._animationHelper.AnimateAxes)
        {
          // Design mode never animates and falls through to an immediate redraw.
          if (this._animationHelper.Position == 1.0 && !IsDesignMode)
          {
            StartAnimation(); return;
          }
        }
        this.canvas.Dirty = true;
        this.canvas.InvalidateArrange();
      }
    }
    internal void OnSeriesVisiblityChanged(Series series)
    {
      if (SeriesVisibilityChanged != null)
      {
        SeriesVisibilityChanged(this, new SeriesEventArgs(series));
      }
    }

    #endregion ** internal impl.

    #region ** data labels

    /// <summary>
    /// Occurs before a data label is created for a data point.
    /// </summary>
    public event EventHandler<RenderDataLabelEventArgs> LabelRendering;

    /// <summary>
    /// Occurs after a data label is created for a data point.
    /// </summary>
    public event EventHandler<RenderDataLabelEventArgs> LabelRendered;

    /// <summary>
    /// LabelRendering handlers may replace the text and move the label. Returning false (Cancel)
    /// tells the renderer to skip this label. With no handlers, labels render unchanged.
    /// </summary>
    bool IChart.OnLabelRendering(IRenderEngine engine, ref string text, ISeries series, int index, ref double x, ref double y)
    {
      if (LabelRendering != null)
      {
        var e = new RenderDataLabelEventArgs(engine, text, series, index, new Point(x, y));
        LabelRendering(this, e);
        text = e.Text;
        x = e.Point.X;
        y = e.Point.Y;
        return !e.Cancel;
      }
      return true;
    }

    void IChart.OnLabelRendered(IRenderEngine engine, string text, ISeries series, int index, double x, double y)
    {
      if (LabelRendered != null)
        LabelRendered(this, new RenderDataLabelEventArgs(engine, text, series, index, new Point(x, y)));
    }
    #endregion ** data labels

    #region ** collection changed

    private void OnBehaviorCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // add/remove behaviors
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        if (e.NewItems != null)
        {
          foreach (object o in e.NewItems)
          {
            var beh = o as IBehavior;
            if (beh != null)
            {
              // The chart is assigned before OnAttach so the behavior can reach it during
              // attachment.
              beh.Chart = this;
              beh.OnAttach();
              _attachedBehaviors.Add(beh);
            }
          }
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove
          || e.Action == NotifyCollectionChangedAction.Reset)
      {
        var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? (System.Collections.IList)_attachedBehaviors.ToArray() : e.OldItems;
        if (oldItems != null)
        {
          foreach (object o in oldItems)
          {
            var beh = o as IBehavior;
            if (beh != null)
            {
              // The chart reference is cleared before OnDetach is called.
              beh.Chart = null;
              beh.OnDetach();
              _attachedBehaviors.Remove(beh);
            }
          }
        }
      }
    }

    private void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        if (e.NewItems != null)
        {
          foreach (object o in e.NewItems)
          {
            var layer = o as IChartLayer;
            if (layer != null)
            {
              // Every layer is linked to the chart. Only non-annotation layers become children of
              // the layers canvas, and only once the template has been applied.
              layer.Chart = this;
              _attachedLayers.Add(layer);
              if (_layersCanvas != null && !(layer is IAnnotationLayer))
              {
                _layersCanvas.Children.Add(o as Control);
              }
            }
          }
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove
          || e.Action == NotifyCollectionChangedAction.Reset)
      {
        var oldItems = e.Action == NotifyCollectionChangedAction.Reset ? (System.Collections.IList)_attachedLayers.ToArray() : e.OldItems;
        if (oldItems != null)
        {
          foreach (object o in oldItems)
          {
            var layer = o as IChartLayer;
            if (layer != null)
            {
              // Unlinking mirrors the add path: annotation layers were never put on the canvas, so
              // only other layers are removed.
              layer.Chart = null;
              _attachedLayers.Remove(layer);
              if (_layersCanvas != null && !(layer is IAnnotationLayer))
              {
                _layersCanvas.Children.Remove(o as Control);
              }
            }
          }
        }
      }
    }

    #endregion ** collection changed

    #region ** ISupportCustomRenderEngine

    void ISupportCustomRenderEngine.Attach(ICustomRenderEngine engine)
    {
    }

    void ISupportCustomRenderEngine.Render(IRenderEngine engine, int w, int h)
    {
      // All drawing goes through the chart renderer with the engine and the pixel size supplied by
      // the canvas.
      _chartRenderer.RenderChart(this, engine, w, h);
    }

    void ISupportCustomRenderEngine.Detach()
    {
    }
    #endregion

    #region ** IHitTester

    void IHitTester.Add(_Rect rect, int si, int pi, double datax, double datay)
    {
      // Each registered rectangle carries its series index, point index and data values, so a
      // later hit test can map a pixel area back to a data point.
      this._chartRenderer.HitTester.Add(new RectArea(rect)
      {
        Tag = new DataPoint(si, pi, datax, datay)
      }, si);
    }

    #endregion

    #region ** IChart
    /// <summary>
    /// Gets the chart renderer.
    /// </summary>
    internal ChartRenderer Renderer
    {
      get { return _chartRenderer; }
    }

    internal override ChartRendererBase GetChartRenderer()
    {
      return _chartRenderer;
    }

    IList<IPlotArea> IChart.GetPlotAreas()
    {
      return _plotAreas.ToList<IPlotArea>();
    }

    object IChart.GetOption(string name)
    {
      // Each option falls back to a built-in default when Options is null: 70% cluster size, no
      // null interpolation, bubble sizes 5 to 30, funnel neck width 0.2, neck height 0, and the
      // default funnel type. Unknown names return null.
      switch (name)
      {
        case "ClusterSize":
          return Options != null ? Options.ClusterSize : new ElementSize() { SizeType = ElementSizeType.Percentage, Value = 70d };

        case "InterpolateNulls":
          return Options != null ? Options.InterpolateNulls : false;

        case "BubbleMinSize":
          return Options != null ? Options.BubbleMinSize : 5d;

        case "BubbleMaxSize":
          return Options != null ? Options.BubbleMaxSize : 30d;

        case "FunnelNeckWidth":
          return Options != null ? Options.FunnelNeckWidth : 0.2;

        case "FunnelNeckHeight":
          return Options != null ? Options.FunnelNeckHeight : 0d;

        case "FunnelType":
          return Options != null ? (FunnelChartType)Options.FunnelType : FunnelChartType.Default;

        // AxesOnTop is a chart property rather than part of ChartOptions, but it is exposed
        // through the same lookup.
        case "AxesOnTop":
          return AxesOnTop;

        default:
          return null;
      }
    }
    #endregion
  }

}
