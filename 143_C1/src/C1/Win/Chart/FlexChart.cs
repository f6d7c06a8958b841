using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DorviRo;
using C1.Util.Licensing;
using System.Collections.Specialized;
using System.CodeDom;
using System.Reflection;

namespace C1.Win.Chart
{
    /// <summary>
    ///Chart control optimized for displaying different types of structured grouped data.
    /// </summary>
    [C1AboutName("C1.Win.Chart.FlexChart")]
    [LicenseProvider()]
    [Designer("C1.Win.Chart.Design.FlexChartDesigner, C1.Win.FlexChart.4.Design, Version=4.0.20181.296, Culture=neutral, PublicKeyToken=3aa2920c09e0aefd")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(FlexChart), "FlexChart.png")]
    public class FlexChart : FlexChartBase, IChart, ISupportInitialize, ISupportCustomRenderEngine
    {
        // render mode 
        RenderMode _renderMode = RenderMode.Default;
        // chart type
        ChartType _chartType = ChartType.Column; 
        /// <summary>
        /// Empty means every side is automatic. GetPlotMargin turns each zero side into NaN, so a
        /// zero margin cannot be requested.
        /// </summary>
        System.Windows.Forms.Padding _plotMargin = System.Windows.Forms.Padding.Empty;
        Stacking _stacking;
        bool _rotated;
        bool _legendToggle;
        string _binding = "";
        string _bindingX = "";
        string _dataMember = "";
        object _items;

        // axes
        internal Axis _ax = new Axis() { AxisType= AxisType.X, Position = Position.Bottom };
        internal Axis _ay = new Axis() { AxisType= AxisType.Y, Position = Position.Left };

        // data series
        SeriesCollection _series = new SeriesCollection();
        ObservableCollection<PlotArea> _plotAreas = new ObservableCollection<PlotArea>();

        // renderers
        GraphicsRenderEngine engine = new GraphicsRenderEngine();
        DxRenderEngine _engineDx;

        // selection
        Series _selectedSeries;

        // options 
        ChartOptions _options;
        DataLabel _dataLabel;

        DorviRo.ChartRenderer _chartRenderer;

        internal override ChartRendererBase Renderer
        {
            get { return _chartRenderer; }
        }

        /// <summary>
        /// Initializes a new instance of the C1.Win.Chart.FlexChart class.
        /// </summary>
        public FlexChart()
        {
            InitializeComponent();
            Margin = new Padding(10);

            // Runs right after the components container is created and before any axis, option or
            // renderer is set up.
            ProviderInfo.Validate(typeof(FlexChart), this);

            _ax.MajorGrid = false;
            _ax.Chart = this;
            // The main axes start with the chart's default type. The ChartType setter keeps all
            // three equal after that.
            _ax.ChartType = ChartType;

            _ay.AxisLine = false;
            _ay.MajorGrid = true;
            _ay.MajorTickMarks = TickMark.None;
            _ay.Chart = this;
            _ay.ChartType = ChartType;

            _dataLabel = new DataLabel(this, LabelPosition.None, null);

            _options = new ChartOptions(this);
            _engineDx = new DxRenderEngine(this);

            // Every add or remove on the collection passes through Series_CollectionChanged, which
            // sets Chart on each series.
            _series.CollectionChanged += Series_CollectionChanged;
            // CreateChartRenderer is virtual and is called from this constructor. An override
            // therefore runs before the body of a derived constructor.
            _chartRenderer = CreateChartRenderer();
        }


        /// <summary>
        /// Gets or sets the binding for grouping chart data.
        /// </summary>
        [Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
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
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the binding for filling x axis labels.
        /// </summary>
        [Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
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
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the list or table in the data source for which the chart is displaying data.
        /// </summary>
        [Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [DefaultValue("")]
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
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the data source that the control is displaying data for.
        /// </summary>
        [Category("Data")]
        [DefaultValue(null)]
        [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return this._items;
            }
            set
            {
                if (_items != value)
                {
                    // Item handlers must be removed while _items still holds the old list, or they
                    // stay attached to items that are no longer shown.
                    setPropertyChanged(false);
                    if (_items is INotifyCollectionChanged)
                    {
                        ((INotifyCollectionChanged)_items).CollectionChanged -= CollectionChanged;
                    }
                    _items = value;
                    // Only sources that raise CollectionChanged are watched for adds and removes.
                    // Other sources need Rebind to be called by hand.
                    if (_items is INotifyCollectionChanged)
                    {
                        ((INotifyCollectionChanged)_items).CollectionChanged += CollectionChanged;
                    }
                    Rebind();
                    // Item handlers are attached after Rebind, to the items of the new list.
                    setPropertyChanged(true);
                }
            }
        }

        /// <summary>
        /// The first item decides for the whole list. If the list is empty, or its first item does
        /// not implement INotifyPropertyChanged, no handler is added or removed. Sources that are
        /// not IList, such as an IListSource, never get item handlers.
        /// </summary>
        private void setPropertyChanged(bool addNotify)
        {
            var list = _items as IList;
            if (list != null && list.Count > 0 && list[0] is INotifyPropertyChanged)
            {
                if (addNotify)
                {
                    foreach (var item in list)
                    {
                        (item as INotifyPropertyChanged).PropertyChanged += notifyingProperty_PropertyChanged;
                    }
                }
                else
                {
                    foreach (var item in list)
                    {
                        (item as INotifyPropertyChanged).PropertyChanged -= notifyingProperty_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Any property change on any item rebinds every series first. Only then is the change
        /// forwarded to each series.
        /// </summary>
        void notifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Rebind();
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].notifyPropertyChangedImplicit(sender, e);
            }
        }

        /// <summary>
        /// Gets or sets the binding mode
        /// </summary>
        [Category("Data")]
        [DefaultValue(BindingMode.NotSet)]
        public BindingMode BindingMode { get; set; }

        /// <summary>
        /// Populate the chart with new data.
        /// </summary>
        public virtual void Rebind()
        {
            for (int i = 0; i < this.Series.Count; i++)
            {
                this.Series[i].Rebind();
            }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.Chart.Axis" /> of the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Axis AxisX
        {
            get
            {
                return _ax;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.Chart.Axis" /> of the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Axis AxisY
        {
            get
            {
                return _ay;
            }
        }

        /// <summary>
        /// Gets the series contained by the chart.
        /// </summary>	
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.Chart.Design.SeriesCollectionEditor, C1.Win.FlexChart.4.Design, Version=4.0.20181.296, Culture=neutral, PublicKeyToken=3aa2920c09e0aefd", "System.Drawing.Design.UITypeEditor")]
        public IList<Series> Series
        {
            get
            {
                return _series;
            }            
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the data series are stacked.
        /// </summary>
        [DefaultValue(Stacking.None)]
        public virtual Stacking Stacking
        {
            get
            {
                return this._stacking;
            }
            set
            {
                if (this._stacking != value)
                {
                    this._stacking = value;
                    Redraw(); 
                }
            }
        }

        /// <summary>
        /// Gets or sets a default chart type for all the series in the flexchart.
        /// </summary>
        [DefaultValue(ChartType.Column)]
        public ChartType ChartType
        {
            get
            {
                return this._chartType;
            }
            set
            {
                if (this._chartType != value)
                {
                    this._chartType = value;
                    // The main axes take the same chart type as the chart.
                    _ax.ChartType = _ay.ChartType = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the render mode of the chart.
        /// </summary>
        [DefaultValue(RenderMode.Default)]
        public RenderMode RenderMode
        {
            get
            {
                return this._renderMode;
            }
            set
            {
                if (this._renderMode != value)
                {
                    _renderMode = value;
                    // In DirectX mode _engineDx draws the frame between BeginDraw and EndDraw, so
                    // GDI+ double buffering is turned off. OnPaintBackground is skipped in that
                    // mode as well.
                    SetStyle(ControlStyles.OptimizedDoubleBuffer, _renderMode != RenderMode.DirectX);
                    Redraw(); 
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axes are swapped and the chart is drawn horizontally.
        /// </summary>
        [DefaultValue(false)]
        public bool Rotated
        {
            get
            {
                return this._rotated;
            }
            set
            {
                if (this._rotated != value)
                {
                    this._rotated = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is enabled to change series visibility 
        /// from the Visible to Legend mode by click on the corresponding element in the legend
        /// </summary>
        [DefaultValue(false)]
        public bool LegendToggle
        {
            get
            {
                return this._legendToggle;
            }
            set
            {
                // No Redraw here. The flag is read only when a mouse click is handled.
                this._legendToggle = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="C1.Win.Chart.DataLabel" /> object that represents the configuration to the data labels.
        /// </summary>
        public DataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }
        }

        /// <summary>
        /// Gets the chart type options for the various chart types.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartOptions Options
        {
            get
            {
                return _options;
            }
        }

        /// <summary>
        /// Gets or sets the margins (in pixels) of the plot area through the Padding structure.
        /// </summary>
        public System.Windows.Forms.Padding PlotMargin
        {
            get { return _plotMargin; }
            set
            {
                if (_plotMargin != value)
                {
                    _plotMargin = value; ;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Represents the plot rectangular area.
        /// </summary>
        public RectangleF PlotRect
        {
            get
            {
                // Returns the plot rectangle the renderer holds from its last layout, so it
                // follows the most recent render.
                var rc = _chartRenderer.PlotRect; 
                return new RectangleF((float)rc.Left, (float)rc.Top, (float)rc.Width, (float)rc.Height); 
            }
        }

        /// <summary>
        /// Gets or sets currently selected series.
        /// </summary>
        public Series SelectedSeries
        {
            get
            {
                return this._selectedSeries;
            }
            set
            {
                if (this._selectedSeries != value)
                {
                    this._selectedSeries = value;
                    Redraw();
                }
            }
        }


        /// <summary>
        /// Gets the collection of plot areas of the chart.
        /// </summary>
        public ObservableCollection<PlotArea> PlotAreas
        {
            get { return _plotAreas; }
        }

        
        /// <summary>
        /// Occurs when the series visibility is changed to or from <see cref="DorviRo.SeriesVisibility.Legend" />.
        /// </summary>
        public event EventHandler<SeriesEventArgs> SeriesVisibilityChanged;



        /// <summary>
        /// Returns an information about an element on the specified location. 
        /// </summary>
        /// <param name="pt">The location.</param>
        /// <returns></returns>
        public override HitTestInfo HitTest(Point pt)
        {
            return _chartRenderer.HitTest(new _Point(pt.X, pt.Y)); 
        }

        /// <summary>
        /// Returns a <see cref="DorviRo.HitTestInfo" /> object for the specified location.
        /// </summary>
        /// <param name="pt">The location.</param>
        /// <param name="options">Specifies the measure option to compute the distance from the specified location till a marker.</param>
        /// <param name="seriesIndex">Specifies a zero-based index of series.</param>
        /// <returns></returns>
        public HitTestInfo HitTest(Point pt, MeasureOption options, int seriesIndex = -1)
        {
            _Point _pt = new _Point(pt.X, pt.Y);
            // The coordinate that is not measured is passed as NaN. Both coordinates are kept for
            // any other option.
            if (options == MeasureOption.X)
            {
                _pt.Y = double.NaN;
            }
            else if (options == MeasureOption.Y)
            {
                _pt.X = double.NaN;
            }
            // Any negative seriesIndex, including the default -1, searches all series.
            if (seriesIndex >= 0)
            {
                return _chartRenderer.HitTest(_pt, seriesIndex);
            }
            return _chartRenderer.HitTest(_pt);
        }

        /// <summary>
        /// Converts a point in a pixel coordinates to a point in a chart coordinates.
        /// </summary>
        /// <param name="pt">The point in pixel coordinates.</param>
        /// <returns></returns>
        public PointF PointToData(PointF pt)
        {
            // Only the main axes are used, so series with their own axes are not taken into
            // account. The double results are narrowed to float.
            return new PointF((float)(this.AxisX.ConvertBack(pt.X)), (float)(this.AxisY.ConvertBack(pt.Y)));
        }

        /// <summary>
        /// Converts a point in a chart coordinates to a point in a pixel coordinates.
        /// </summary>
        /// <param name="pt">The point in chart coordinates.</param>
        /// <returns></returns>
        /// <seealso cref="FlexChart.PointToData" />
        public PointF DataToPoint(PointF pt)
        {
            return new PointF((float)(this.AxisX.Convert(pt.X)), (float)(this.AxisY.Convert(pt.Y)));
        }

        /// <summary>
        /// Saves the current chart to the specified stream, with the specified size and format of the image.
        /// </summary>
        /// <param name="stream">The stream where the chart image is to be saved.</param>
        /// <param name="fmt">The format of returned image.</param>
        /// <param name="w">The width of the image, in pixels.</param>
        /// <param name="h">The height of the image, in pixels.</param>
        public void SaveImage(System.IO.Stream stream, ImageFormat fmt, int w, int h)
        {
            // Only Svg, Png and Jpg produce output. Any other format renders to the bitmap but
            // writes nothing to the stream.
            if (fmt == ImageFormat.Svg)
            {
                var engine = new SvgRenderEngine(w, h);
                using (var brush = new SolidBrush(this.BackColor))
                {
                    engine.SetFill(brush);
                    engine.DrawRect(0, 0, w, h);
                    // The fill is cleared after the background rectangle so the chart's own shapes
                    // do not inherit the background brush.
                    engine.SetFill(null);
                }
                _chartRenderer.RenderChart(this, engine, w, h);
                // The writer is flushed but not disposed, so the caller's stream stays open.
                var writer = new System.IO.StreamWriter(stream);
                {
                    writer.Write(engine.ToString());
                    writer.Flush();
                }
            }
            else
            {
                var image = new Bitmap(w, h);
                using (System.Drawing.Graphics g = Graphics.FromImage(image))
                {
                    using (SolidBrush brush = new SolidBrush(this.BackColor)) {
                        g.FillRectangle(brush, 0, 0, w, h);
                    }
                    // A new engine is used here so the control's shared engine field keeps
                    // pointing at its own paint Graphics.
                    var engine = new GraphicsRenderEngine();
                    engine.SetGraphics(g);
                    Render(engine, w, h);
                }
                if (fmt == ImageFormat.Png)
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                else if (fmt == ImageFormat.Jpg)
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Draws the chart onto the supplied graphics with the specified size.
        /// </summary>
        /// <param name="g">The graphics on which to draw the chart.</param>
        /// <param name="sz">The size of the drawn image.</param>
        public void DrawChart(Graphics g, Size sz)
        {
            // The background is filled here first. The renderer is given only the engine and the
            // size.
            using (SolidBrush brush = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(brush, 0, 0, sz.Width, sz.Height);
            }
            var engine = new GraphicsRenderEngine();
            engine.SetGraphics(g);
            Render(engine, sz.Width, sz.Height);
        }



        #region IChart

        IAxis IChart.AxisX
        {
            get { return this._ax; }
        }

        IAxis IChart.AxisY
        {
            get { return this._ay; }
        }

        IDataLabel IChart.DataLabel
        {
            get { return this._dataLabel; }
        }



        IList<DorviRo.ISeries> IChart.Series
        {
            get { return _series.List; }
            set
            {
                // Clears the series, then adds back only Series instances. Any other ISeries is
                // dropped, and null leaves the chart empty.
                _series.Clear();
                if (value != null)
                {
                    foreach (var s in value)
                    {
                        var series = s as Series;
                        if (series != null)
                            _series.Add(series);
                    }
                }
            }
        }

        ISeries IChart.SelectedSeries
        {
            get
            {
                return this.SelectedSeries;
            }
        }

        DorviRo.ISeries IChart.CreateSeries()
        {
            return new Series();
        }


        /// <summary>
        /// The main X and Y axes always come first, at index 0 and 1. Each series axis is then
        /// added once, even if several series share it, and is bound to this chart.
        /// </summary>
        List<DorviRo.IAxis> IChart.GetAxes()
        {
            var result = new List<DorviRo.IAxis>();
            result.Add(_ax);
            result.Add(_ay);
            var n = this.Series.Count;
            for (int i = 0; i < n; i++)
            {
                var series = this.Series[i];
                var ax = series.AxisX;
                if (ax != null && (!result.Contains(ax)))
                {
                    result.Add(ax);
                    ax.Chart = this;
                }
                var ay = series.AxisY;
                if (ay != null && (!result.Contains(ay)))
                {
                    result.Add(ay);
                    ay.Chart = this;
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Provides a drawing area for an object rendering.
        /// </summary>
        /// <param name="engine">An interface that provides objects rendering.</param>
        /// <param name="w">The width of the drawing area.</param>
        /// <param name="h">The height of the drawing area.</param>
        protected void Render(IRenderEngine engine, int w, int h)
        {
            _chartRenderer.RenderChart(this, engine, w, h);
        }

        _Rect IChart.GetPlotRect()
        {
            return _chartRenderer.PlotRect; 
        }

        bool IChart.IsRotated()
        {
            // Bar is treated as a rotated column chart. Setting Rotated on a Bar chart therefore
            // draws it vertically.
            if (ChartType == ChartType.Bar)
            {
                return !this.Rotated; 
            }
            return this.Rotated;
        }

        _Margin IChart.GetPlotMargin()
        {
            if (PlotMargin == Padding.Empty)
            {
                // NaN marks a side the renderer should size automatically.
                return new _Margin() { Bottom = double.NaN, Left = double.NaN, Right = double.NaN, Top = double.NaN }; 
            }
            // Each side is handled on its own. For example, Padding(0, 20, 0, 0) gives Left NaN,
            // Top 20, Right NaN, Bottom NaN.
            return new _Margin() { Bottom = PlotMargin.Bottom == 0 ? double.NaN : PlotMargin.Bottom,
                Left = PlotMargin.Left == 0 ? double.NaN :  PlotMargin.Left,
                Right = PlotMargin.Right == 0 ? double.NaN :  PlotMargin.Right,
                Top = PlotMargin.Top == 0 ? double.NaN :  PlotMargin.Top
            };
        }

        List<object> IChart.GetXItems()
        {
            return GetXItemsInternal(); 
        }

        /// <summary>
        /// The X labels come from the first series that uses the main axes. That is either both
        /// axes set to _ax and _ay, or both left null. The group data of that series, when present,
        /// takes the place of DataSource.
        /// </summary>
        internal List<object> GetXItemsInternal()
        {
            List<object> list = null;
            Series serie = null; 
            foreach (var item in this.Series)
            {
                if (item.AxisX == this._ax && item.AxisY == this._ay)
                {
                    serie = item;
                    break;
                }
                else
                {
                    if (item.AxisX == null && item.AxisY == null)
                    {
                        serie = item;
                        break;
                    }
                }
            }
            object data1 = serie != null && serie.GroupInfo != null ? serie.GroupInfo.Data : this.DataSource ; 
            // Grouped labels take precedence. Only the names of the first level are returned, and
            // BindingX is not used in that case.
            if (serie != null && serie.GroupInfo != null && serie.GroupInfo.AxisGroupedLabels.Any())
            {
                return serie.GroupInfo.AxisGroupedLabels[0].Select(p => (object)p.Name).ToList();
            }
            // Returns null when there is no data or BindingX is empty.
            if (data1 != null && !string.IsNullOrEmpty(this.BindingX))
            {
                list = new List<object>();
                IEnumerable enumerable = data1 as System.Collections.IEnumerable;
                // An IListSource is resolved only when the source is not already IEnumerable. A
                // DataTable is resolved through GetList, so its rows arrive as DataRowView items.
                if (enumerable == null && data1 is IListSource)
                {
                    enumerable = ((IListSource)data1).GetList();
                }
                if (enumerable != null)
                {
                    foreach (var data in enumerable)
                    {
                        object obj = null;
                        var p = data as DataRowView;
                        if (p != null)
                        {
                            // A column that does not exist, or any indexer failure, adds a null
                            // label rather than throwing.
                            try { obj = p[this.BindingX]; }
                            catch { obj = null; }
                        }
                        else
                        {
                            // Other items are read through a public property of that name. If no
                            // such property exists, a null label is added.
                            System.Reflection.PropertyInfo v = data.GetType().GetProperty(this._bindingX);
                            if (v != null)
                                obj = v.GetValue(data, null);
                        }
                        // Only int, float and decimal are widened to double. For example, 3
                        // becomes 3.0, while long, DateTime and strings are kept as they are.
                        if (obj is int || obj is float || obj is decimal)
                        {
                            obj = Convert.ToDouble(obj);
                        }
                        list.Add(obj);
                    }

                }

                // Only the first waterfall series gets to see the labels.
                var serie1 = this.Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
                if (serie1 != null)
                {
                    serie1.UpdateXItems(list);
                }

                var box = this.Series.Where(s => s is IBoxWhisker).FirstOrDefault() as IBoxWhisker;
                if (box != null)
                {
                    // A box-and-whisker series may return a different list, and that list replaces
                    // the labels.
                    list = box.UpdateXItems(list); 
                }
            }
            return list;
        }

        object IChart.GetOption(string name)
        {
            // Names must match exactly. Any unknown name returns null.
            switch (name)
            {
                case "ClusterSize": return Options.ClusterSize;
                case "InterpolateNulls": return Options.InterpolateNulls;
                case "BubbleMinSize": return Options.BubbleMinSize;
                case "BubbleMaxSize": return Options.BubbleMaxSize;
                case "FunnelNeckWidth": return Options.FunnelNeckWidth;
                case "FunnelNeckHeight": return Options.FunnelNeckHeight;
                case "FunnelType": return Options.FunnelType;
                default:
                    return null;
            }
        }

        IList<IPlotArea> IChart.GetPlotAreas()
        {
            // Returns a copy, so changes to the returned list do not touch PlotAreas.
            var list = new List<IPlotArea>();
            for (int i = 0; i < this._plotAreas.Count; i++)
            {
                list.Add(this._plotAreas[i]);
            }
            return list;
        }


        /// <summary>
        /// Raises the System.Windows.Forms.Control.Paint event.
        /// </summary>
        /// <param name="pe">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            this.OnPaintChart(pe);
        }

        /// <summary>
        /// Raises the <see cref="Paint" /> event.
        /// </summary>
        /// <param name="pevent">A <see cref="PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // With a custom engine or DirectX the default background is not painted. In both cases
            // OnPaintChart does not draw through the shared GDI+ engine.
            if (this._customEngine != null || this.RenderMode == RenderMode.DirectX)
            {
                return;
            }
            base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// Raises the <see cref="Paint" /> event.
        /// </summary>
        /// <param name="pe">A <see cref="PaintEventArgs" /> that contains the event data.</param>
        protected virtual void OnPaintChart(PaintEventArgs pe)
        {
            // While a custom engine is attached, nothing is drawn here.
            if (this._customEngine != null)
            {
                return;
            }
            if (this._renderMode == RenderMode.DirectX)
            {
                // The DirectX engine is given BackColor at the start of each frame.
                this._engineDx.BeginDraw(true, this.BackColor);
                this.Render(this._engineDx, this.ClientSize.Width, this.ClientSize.Height);
                this._engineDx.EndDraw();
            }
            else
            {
                // The shared engine is pointed at the Graphics of the current paint each time.
                engine.SetGraphics(pe.Graphics);
                this.Render(engine, this.ClientSize.Width, this.ClientSize.Height);
            }
        }


        /// <summary>
        /// Raises the System.Windows.Forms.Control.SizeChanged event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Layout depends on ClientSize, so the whole control is repainted after a resize.
            Invalidate();
        }

        internal void OnSeriesVisiblityChanged(Series series)
        {
            if (this.SeriesVisibilityChanged != null)
                this.SeriesVisibilityChanged(this, new SeriesEventArgs(series)); 
        }

        /// <summary>
        /// Occurs when a data label is rendering.
        /// You can cancel rendering data labels as well as change a text displayed in them.
        /// </summary>
        public event EventHandler<RenderDataLabelEventArgs> LabelRendering;

        /// <summary>
        /// Occurs after a data label was rendered.
        /// </summary>
        public event EventHandler<RenderDataLabelEventArgs> LabelRendered;

        bool DorviRo.IChart.OnLabelRendering(DorviRo.IRenderEngine engine, ref string text, DorviRo.ISeries series, int index, ref double x, ref double y)
        {
            // Handlers may change the text and the position, or cancel the label. With no handler
            // the label is drawn unchanged.
            if (this.LabelRendering != null)
            {
                var pt = new PointF((float)x, (float)y);
                var e = new RenderDataLabelEventArgs(engine, text, series, index, pt);
                this.LabelRendering(this, e);
                text = e.Text;
                // The position travels through a float PointF, so the x and y returned to the
                // renderer are rounded to float precision.
                x = e.Point.X;
                y = e.Point.Y;
                return !e.Cancel;
            }
            return true;
        }

        void DorviRo.IChart.OnLabelRendered(DorviRo.IRenderEngine engine, string text, DorviRo.ISeries series, int index, double x, double y)
        {
            // The arguments here are new, so changes a handler makes have no effect.
            if (this.LabelRendered != null)
            {
                var pt = new PointF((float)x, (float)y);
                this.LabelRendered(this, new RenderDataLabelEventArgs(engine, text, series, index, pt));
            }
        }

        #region ISupportInitialize 

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.ListChangedEventHandler"></see> event of the collection.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"></see> instance containing the event data.</param>
        protected virtual void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int n = this.Series.Count;
            for (int i = 0; i < n; i++)
            {
                ((DorviRo.ISeries)this.Series[i]).Chart = this; 
            }
            Redraw();
        }


        internal bool isDesignTime()
        {
            return this.DesignMode;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            
            if (LegendToggle)
            {
                // The legend hit test returns a series index. A negative or out-of-range value
                // means no series entry was hit.
                var hitResult = ((ILegend)Legend).HitTest(e.X, e.Y);
                if (hitResult >= 0 && hitResult < Series.Count)
                {
                    var s = Series[hitResult];
                    // Only Visible and Legend are swapped. Any other visibility value is left as
                    // it is.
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

            // Selection is still handled on the same click, after any legend toggle.
            if (SelectionMode == ChartSelectionMode.Series)
            {
                var ht = HitTest(new Point(e.X, e.Y));
                if (ht.Series != null)
                {
                    // A hit on a legend entry selects the series whatever its distance. In the
                    // plot area the hit must be closer than 2. SelectedIndex -1 means no point is
                    // selected.
                    if (ht.ChartElement == ChartElement.Legend)
                    {
                        SelectedSeries = (Series)ht.Series;
                        SelectedIndex = -1; 
                    }
                    else if (ht.Distance < 2)
                    {
                        SelectedSeries = (Series)ht.Series;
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
                var ht = HitTest(new Point(e.X, e.Y));
                // A point is selected only when an index was hit and the distance is under 2.
                // Otherwise both series and point selection are cleared.
                if (ht.PointIndex >= 0 && ht.Distance < 2)
                {
                    SelectedSeries = (Series)ht.Series;
                    SelectedIndex = ht.PointIndex; 
                }
                else
                {
                    SelectedSeries = null;
                    SelectedIndex = -1; 
                }
            }
        }


        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A change in the bound collection clears every series' data and redraws.
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var npc = item as INotifyPropertyChanged;
                    if (npc != null)
                        npc.PropertyChanged -= notifyingProperty_PropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var npc = item as INotifyPropertyChanged;
                    if (npc != null)
                        npc.PropertyChanged += notifyingProperty_PropertyChanged;
                }
            }
            int count = this.Series.Count;
            for (int i = 0; i < count; i++)
            {
                this.Series[i].ClearAll();
            }
            Redraw(); 
        }

        void IChart.OnRenderingData(IRenderEngine engine)
        {
            // Only the GDI+ engine is adjusted. DirectX, SVG and custom engines keep their own
            // settings.
            var eng = engine as GraphicsRenderEngine;
            if (eng != null)
            {
                if (base.SmoothingMode == ChartSmoothingMode.HighSpeed)
                {
                    eng.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                }
                else if (base.SmoothingMode == ChartSmoothingMode.HighQuality)
                {
                    eng.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                }
                else
                {
                    // Any other mode picks smoothing from the point count. For example, 999 points
                    // are antialiased and 1000 are not.
                    if (_chartRenderer.DataInfo.NPts >= 1000)
                    {
                        eng.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    }
                    else
                    {
                        eng.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    }
                }
            }
        }

        internal virtual ChartRenderer CreateChartRenderer()
        {
            return new ChartRenderer(this); 
        }

        ICustomRenderEngine _customEngine;

        void ISupportCustomRenderEngine.Attach(ICustomRenderEngine engine)
        {
            // The field is set before engine.Attach, so any paint raised during Attach already
            // skips the built-in drawing.
            _customEngine = engine;
            engine.Attach(this);
        }

        void ISupportCustomRenderEngine.Render(IRenderEngine engine, int w, int h)
        {
            this.Render(engine, w, h);
        }

        void ISupportCustomRenderEngine.Detach()
        {
            var eng = this._customEngine;
            // The field is cleared before Detach, so normal painting is restored by the time the
            // engine detaches.
            this._customEngine = null; 
            eng.Detach();
        }


        /// <summary>
        /// Releases the unmanaged resources used and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                // _engineDx is created in the constructor, so it always exists here. It is
                // released only on an explicit Dispose.
                _engineDx.Dispose(); 
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
