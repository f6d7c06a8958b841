using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorviRo;

namespace C1.Win.Chart
{
    /// <summary>
    /// A data series of a FlexChart: the values it takes from its data source (the chart's, unless it has its own)
    /// through its Binding (one property, or several separated by commas for the value columns of bubbles and
    /// financial types) and BindingX, and how it is drawn: chart type, style, symbol, axes, visibility, legend.
    /// Written from its callers (FlexChart, the engine's plotters and legend through ISeries, and the derived
    /// series TrendLine, Waterfall, ErrorBar and BoxWhisker).
    /// </summary>
    public class Series : ISeries, IStyleProvider, IDisposable
    {
        /// <summary>
        /// The grouping of the X axis labels by the data's groups (the source and the grouped labels).
        /// </summary>
        internal class AxisGroupInfo
        {
            public object Data { get; set; }

            public List<IEnumerable<DoubleRange>> AxisGroupedLabels { get; set; }
        }

        private string _name;
        private object _dataSource;
        private string _binding;
        private string _bindingX;
        private ChartType? _chartType;
        private SeriesVisibility _visibility = SeriesVisibility.Visible;
        private SymbolMarker _symbolMarker = SymbolMarker.Dot;
        private int _symbolSize = 10;
        private Axis _axisX, _axisY;
        private ChartStyle _style = new ChartStyle(), _symbolStyle = new ChartStyle(), _altStyle = new ChartStyle();
        private int _stackingGroup = -1;
        private string _legendGroup;
        private IChart _chart;
        private readonly Dictionary<int, double[]> _values = new Dictionary<int, double[]>();
        private readonly Dictionary<int, DataType> _dataTypes = new Dictionary<int, DataType>();
        private List<object> _items;

        public Series()
        {
            _style.PropertyChanged += (s, e) => Invalidate();
            _symbolStyle.PropertyChanged += (s, e) => Invalidate();
            _altStyle.PropertyChanged += (s, e) => Invalidate();
        }

        public Series(string name)
            : this()
        {
            _name = name;
        }

        internal AxisGroupInfo GroupInfo { get; set; }

        /// <summary>Gets or sets the name of the series, shown in the legend.</summary>
        [DefaultValue(null)]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets the data source of the series; when null, the chart's is used.</summary>
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_dataSource != value)
                {
                    _dataSource = value;
                    OnDataSourceChanged();
                }
            }
        }

        /// <summary>Gets or sets the property (or comma separated properties) that holds the series' values.</summary>
        [DefaultValue(null)]
        public string Binding
        {
            get { return _binding; }
            set
            {
                _binding = value;
                ClearAll();
                Invalidate();
            }
        }

        /// <summary>Gets or sets the property that holds the X values; when null, the chart's BindingX is used.</summary>
        [DefaultValue(null)]
        public string BindingX
        {
            get { return _bindingX; }
            set
            {
                _bindingX = value;
                ClearAll();
                Invalidate();
            }
        }

        /// <summary>Gets or sets the chart type of this series; when null, the chart's.</summary>
        [DefaultValue(null)]
        public ChartType? ChartType
        {
            get { return _chartType; }
            set
            {
                _chartType = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets whether the series is drawn and has a legend item.</summary>
        [DefaultValue(SeriesVisibility.Visible)]
        public SeriesVisibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    var fc = _chart as FlexChart;
                    if (fc != null)
                        fc.OnSeriesVisiblityChanged(this);
                    Invalidate();
                }
            }
        }

        [DefaultValue(SymbolMarker.Dot)]
        public SymbolMarker SymbolMarker
        {
            get { return _symbolMarker; }
            set
            {
                _symbolMarker = value;
                Invalidate();
            }
        }

        [DefaultValue(10)]
        public int SymbolSize
        {
            get { return _symbolSize; }
            set
            {
                _symbolSize = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets the X axis of the series; when null, the chart's.</summary>
        [DefaultValue(null)]
        public Axis AxisX
        {
            get { return _axisX; }
            set
            {
                _axisX = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets the Y axis of the series; when null, the chart's.</summary>
        [DefaultValue(null)]
        public Axis AxisY
        {
            get { return _axisY; }
            set
            {
                _axisY = value;
                Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle Style
        {
            get { return _style; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle SymbolStyle
        {
            get { return _symbolStyle; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle AltStyle
        {
            get { return _altStyle; }
        }

        [DefaultValue(-1)]
        public int StackingGroup
        {
            get { return _stackingGroup; }
            set
            {
                _stackingGroup = value;
                Invalidate();
            }
        }

        [DefaultValue(null)]
        public string LegendGroup
        {
            get { return _legendGroup; }
            set
            {
                _legendGroup = value;
                Invalidate();
            }
        }

        /// <summary>Occurs before a symbol is drawn; a handler may cancel the default drawing.</summary>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendering;

        /// <summary>Occurs after a symbol is drawn.</summary>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendered;

        /// <summary>Occurs before the series is drawn; a handler may cancel it.</summary>
        public event EventHandler<RenderEventArgs> Rendering;

        /// <summary>Occurs after the series is drawn.</summary>
        public event EventHandler<RenderEventArgs> Rendered;

        public override string ToString()
        {
            return string.IsNullOrEmpty(_name) ? GetType().Name : _name;
        }

        /// <summary>
        /// The values of one dimension: 0 the first of the Binding's properties (Y), 1 the X values (null when
        /// they are the point indexes or categories), 2.. the further properties of the Binding.
        /// </summary>
        public virtual double[] GetValues(int dim)
        {
            double[] vals;
            if (!_values.TryGetValue(dim, out vals))
            {
                vals = Bind(dim);
                _values[dim] = vals;
            }
            return vals;
        }

        public virtual DataType GetDataType(int dim)
        {
            GetValues(dim);
            DataType dt;
            return _dataTypes.TryGetValue(dim, out dt) ? dt : DataType.Number;
        }

        /// <summary>Drops the bound values, so that they are read again from the data source.</summary>
        public virtual void Rebind()
        {
            ClearAll();
            Invalidate();
        }

        internal void ClearAll()
        {
            _values.Clear();
            _dataTypes.Clear();
            _items = null;
        }

        internal void notifyPropertyChangedImplicit(object sender, PropertyChangedEventArgs e)
        {
            ClearAll();
        }

        protected void Invalidate()
        {
            var c = _chart as Control;
            if (c != null)
                c.Invalidate();
        }

        protected virtual void OnDataSourceChanged()
        {
            ClearAll();
            Invalidate();
        }

        protected virtual object GetItem(int index)
        {
            var items = GetItems();
            return items != null && index >= 0 && index < items.Count ? items[index] : null;
        }

        protected virtual ChartType? GetChartType()
        {
            return _chartType;
        }

        protected virtual bool HasCustomSymbol
        {
            get { return SymbolRendering != null; }
        }

        protected virtual _Rect? GetDataRect(_Rect currentRect)
        {
            return null;
        }

        protected virtual bool OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
        {
            var h = SymbolRendering;
            if (h == null)
                return true;
            var e = new RenderSymbolEventArgs(engine, this, i, new PointF((float)x, (float)y));
            h(this, e);
            return !e.Cancel;
        }

        protected virtual void OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            var h = SymbolRendered;
            if (h != null)
                h(this, new RenderSymbolEventArgs(engine, this, i, new PointF((float)x, (float)y)));
        }

        protected virtual bool OnRendering(IRenderEngine engine)
        {
            var h = Rendering;
            if (h == null)
                return true;
            var e = new RenderEventArgs(engine);
            h(this, e);
            return !e.Cancel;
        }

        protected virtual void OnRendered(IRenderEngine engine)
        {
            var h = Rendered;
            if (h != null)
                h(this, new RenderEventArgs(engine));
        }

        /// <summary>
        /// The series' styles: null (or "Series") the series style over the chart's palette colour, "Symbol" its
        /// symbol style, "AltStyle" its alternate style.
        /// </summary>
        protected virtual _Style GetStyle(string name = null)
        {
            switch (name)
            {
                case "Symbol":
                    return _symbolStyle.ToStyle();
                case "AltStyle":
                    return _altStyle.ToStyle();
                default:
                    var s = _style.ToStyle();
                    var chart = _chart;
                    if (chart != null)
                    {
                        int i = chart.Series.IndexOf(this);
                        object clr = ((IPalette)chart).GetColor(i < 0 ? 0 : i);
                        if (clr is int)
                        {
                            var c = Color.FromArgb((int)clr);
                            if (s.Stroke == null)
                                s.Stroke = new SolidBrush(c);
                            if (s.Fill == null)
                                s.Fill = new SolidBrush(Color.FromArgb(128, c));
                        }
                    }
                    return s;
            }
        }

        protected virtual void SetStyle(_Style style, string name)
        {
            switch (name)
            {
                case "Symbol":
                    _symbolStyle.FromStyle(style);
                    break;
                case "AltStyle":
                    _altStyle.FromStyle(style);
                    break;
                default:
                    _style.FromStyle(style);
                    break;
            }
        }

        public void Dispose()
        {
            ClearAll();
            _chart = null;
        }

        // the data items of the series: its source, else the chart's
        /// <summary>The series' data source, or the chart's when the series has none.</summary>
        internal object ActualItemsSource
        {
            get { return _dataSource ?? (_chart as FlexChart)?.DataSource; }
        }

        /// <summary>The series' X property, or the chart's when the series has none.</summary>
        internal string ActualBindingX
        {
            get { return !string.IsNullOrEmpty(_bindingX) ? _bindingX : (_chart as FlexChart)?.BindingX; }
        }

        /// <summary>The series' value property, or the chart's when the series has none.</summary>
        internal string ActualBinding
        {
            get { return !string.IsNullOrEmpty(_binding) ? _binding : (_chart as FlexChart)?.Binding; }
        }

        private List<object> GetItems()
        {
            if (_items == null)
            {
                object src = _dataSource ?? (_chart as FlexChart)?.DataSource;
                var en = src as IEnumerable;
                if (en == null && src is IListSource)
                    en = ((IListSource)src).GetList();
                _items = en != null ? en.Cast<object>().ToList() : null;
            }
            return _items;
        }

        private double[] Bind(int dim)
        {
            var items = GetItems();
            if (items == null)
                return null;
            string prop;
            if (dim == 1)
            {
                prop = !string.IsNullOrEmpty(_bindingX) ? _bindingX : (_chart as FlexChart)?.BindingX;
                // the chart's categories stand for text X values
                if (string.IsNullOrEmpty(prop))
                    return null;
            }
            else
            {
                var names = (_binding ?? "").Split(',').Select(n => n.Trim()).ToArray();
                int k = dim == 0 ? 0 : dim - 1;
                if (k >= names.Length || string.IsNullOrEmpty(names[k]))
                    return null;
                prop = names[k];
            }
            // the values are read by the chart's own reader (144's BindingValueReader: lists, data tables, data
            // sets, binding sources and dynamic objects), which records the type of the values it read
            var reader = new BindingValueReader(items.Count, prop);
            var vals = reader.ReadValues(_dataSource ?? (_chart as FlexChart)?.DataSource, items.Count);
            var valueType = reader.GetValueType();
            if (valueType == typeof(string) && dim == 1)
                return null;
            _dataTypes[dim] = valueType == typeof(DateTime) ? DataType.Date : DataType.Number;
            return vals;
        }

        /// <summary>
        /// Whether a data source can be read through a CurrencyManager (a list or a list source).
        /// </summary>
        internal static bool isCurrencyManagerValidType(object dataSource)
        {
            return dataSource is IList || dataSource is IListSource;
        }

        /// <summary>
        /// The values of the named properties of the manager's items: one array a name, one value an item.
        /// </summary>
        internal static object[][] GetDataValues(CurrencyManager cm, string[] names)
        {
            if (cm == null || names == null)
                return null;
            var props = cm.GetItemProperties();
            var result = new object[names.Length][];
            for (int k = 0; k < names.Length; k++)
            {
                var pd = props.Find(names[k], true);
                var vals = new object[cm.Count];
                for (int i = 0; i < cm.Count; i++)
                    vals[i] = pd != null ? pd.GetValue(cm.List[i]) : null;
                result[k] = vals;
            }
            return result;
        }

        /// <summary>
        /// The values of the named properties of the manager's items as doubles (dates as OLE automation dates,
        /// NaN where there is no number).
        /// </summary>
        internal static double[][] GetDataDoubles(CurrencyManager cm, string[] names)
        {
            var values = GetDataValues(cm, names);
            return values == null ? null : values.Select(col => col.Select(DataUtils.ToDouble).ToArray()).ToArray();
        }

        #region ISeries, IStyleProvider

        IAxis ISeries.AxisX
        {
            get { return _axisX; }
        }

        IAxis ISeries.AxisY
        {
            get { return _axisY; }
        }

        IChart ISeries.Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        ChartType? ISeries.ChartType
        {
            get { return GetChartType(); }
            set { ChartType = value; }
        }

        IDataLabel ISeries.DataLabel
        {
            get { return null; }
        }

        object ISeries.GetItem(int i)
        {
            return GetItem(i);
        }

        bool ISeries.HasCustomSymbol
        {
            get { return HasCustomSymbol; }
        }

        bool ISeries.OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
        {
            return OnSymbolRendering(engine, i, x, y);
        }

        void ISeries.OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            OnSymbolRendered(engine, i, x, y);
        }

        bool ISeries.OnRendering(IRenderEngine engine)
        {
            return OnRendering(engine);
        }

        void ISeries.OnRendered(IRenderEngine engine)
        {
            OnRendered(engine);
        }

        _Rect? ISeries.GetDataRect(_Rect currentRect)
        {
            return GetDataRect(currentRect);
        }

        string ISeries.GetLegendItemName(int index)
        {
            return Name;
        }

        string ISeries.GetLegendItemGroup(int index)
        {
            return LegendGroup;
        }

        object ISeries.GetLegendItemImageSource(int index, ref _Size sz)
        {
            return null;
        }

        _Style ISeries.GetLegendItemStyle(int index)
        {
            return GetStyle(null);
        }

        int ISeries.GetLegendItemLength()
        {
            return 1;
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            SetStyle(style, name);
        }

        #endregion
    }

    /// <summary>
    /// A named range of values (a group of axis labels over the categories from Min to Max).
    /// </summary>
    public class DoubleRange
    {
        public string Name { get; set; }

        public double Min { get; set; }

        public double Max { get; set; }
    }
}
