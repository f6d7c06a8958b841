using System;
using System.Collections.Generic;
using System.ComponentModel;
using DorviRo;
using Windows.UI;

namespace C1.Xaml.Document.FlexChart
{   
    /// <summary>Represens the series column that contains data for the <see cref="Series"/></summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SeriesColumn
    {
        /// <summary>Type of data in the column</summary>
        public DataType DataType { get; set; }
        /// <summary>Values of data in the column</summary>
        public Double[] Values { get; set; }
    }


    /// <summary>Represents the series of data to be charted.</summary>
    /// <remarks>This class is under development and may be changed.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Series : OwnedObject, ISeries, IStyleProvider
    {
        private const SeriesVisibility c_DefVisibility = SeriesVisibility.Visible;
        /// <summary>
        /// Symbol size is stored in document units. ISeries.SymbolSize converts it to chart units.
        /// </summary>
        private const double c_DefSymbolSize = 150;
        private const SymbolMarker c_DefSymbolMarker = default(SymbolMarker);
        /// <summary>
        /// This static readonly field has no initializer, so it is always null. A new series starts
        /// with no chart type of its own.
        /// </summary>
        private static readonly ChartType? c_DefChartType;

        private string _text;
        private ChartType? _chartType;
        private SeriesVisibility _visibility = c_DefVisibility;
        private double _symbolSize = c_DefSymbolSize;
        private SymbolMarker _symbolMarker = c_DefSymbolMarker;
        private ChartStyle _style = new ChartStyle();
        private ChartStyle _altStyle = new ChartStyle();
        private ChartStyle _symbolStyle = new ChartStyle();
        /// <summary>
        /// Created once and exposed without a setter. Column 0 holds Y values and column 1 holds X
        /// values, as GetValues reads them.
        /// </summary>
        private List<SeriesColumn> _columns = new List<SeriesColumn>();
        private C1Hyperlink _hyperlink;
        
        /// <summary>Initializes a new instance of the Series class.</summary>
        public Series()
        {
            _chartType = c_DefChartType;
        }

        /// <summary>Creates a new duplicate of the series.</summary>
        public override object CreateSame()
        {
            return new Series();
        }

        /// <summary>Copies parameters from another Series object.</summary>
        /// <param name="source">
        /// Object that is the source of values.
        /// </param>
        public override void AssignFrom(object source)
        {
            // A source that is not a Series, including null, is ignored.
            Series pi = source as Series;
            if (pi == null)
            {
                return;
            }
            _text = pi._text;
            _chartType = pi._chartType;
            _visibility = pi._visibility;
            _symbolSize = pi._symbolSize;
            _symbolMarker = pi._symbolMarker;
            
            // Styles are copied into the existing instances. Columns, TrendLineCalculator and
            // Owner are not copied, so the copy holds no data.
            this._style.AssignFrom(pi._style);
            this._altStyle.AssignFrom(pi._altStyle);
            this._symbolStyle.AssignFrom(pi._symbolStyle);
            this._hyperlink = pi._hyperlink;
        }
    

        /// <summary>Gets the series collection of FlexChart this Series belongs to.</summary>
        public new SeriesCollection Owner { get { return (SeriesCollection)base.Owner; } internal set { base.Owner = value; } }

        /// <summary>Gets the FlexChart object that the series belongs to.</summary>
        public Chart Chart
        {
            // Returns null while the series is in no collection. Otherwise it assumes the
            // collection's owner is a Chart, and the cast throws InvalidCastException if it is
            // not.
            get 
            {
                if (Owner == null)
                    return null;
                return (Chart)Owner.Owner;
            }
        }

        /// <summary>Gets or sets the text displayed in the chart legend for this series.</summary>
        public string Text { get { return _text; } set { _text = value; } }

        /// <summary>Gets or sets the type of chart used to draw this series.</summary>
        public ChartType? ChartType { get { return _chartType; } set { _chartType = value; } }

        /// <summary>Gets or sets a value indicating whether and how a series is rendered and included in the legend.</summary>
        public SeriesVisibility Visibility { get { return _visibility; } set { _visibility = value; } }

        /// <summary>Gets or sets the size of the symbol used to render the data points of the series.</summary>
        public double SymbolSize { get { return _symbolSize; } set { _symbolSize = value; } }

        /// <summary>Gets or sets the shape of the data point in the chart.</summary>
        public SymbolMarker SymbolMarker { get { return _symbolMarker; } set { _symbolMarker = value; } }

        /// <summary>Gets the style of the series.</summary>
        public ChartStyle Style { get { return _style; } }

        /// <summary>Gets the style applied to alternative data points in the series.</summary>
        public ChartStyle AltStyle { get { return _altStyle; } }

        /// <summary>Gets the style of the data points in the series.</summary>
        public ChartStyle SymbolStyle { get { return _symbolStyle; } }

        /// <summary>Gets or sets the hyperlink of the series. Common format of hyperlink is "mailto:someone@example.com" or "http://www.example.com".</summary>
        public C1Hyperlink Hyperlink { get { return _hyperlink; } set { _hyperlink = value; } }
        /// <summary>Gets the columns that contain data of the series.</summary>
        public List<SeriesColumn> Columns { get {return _columns;}}

        #region ISeries

        /// <summary>
        /// Every series reports stacking group 0. Writes are ignored.
        /// </summary>
        int ISeries.StackingGroup
        {
            get { return 0; }
            set {}
        }

        ChartType? ISeries.ChartType
        {
            get { return _chartType; }
            set { _chartType = value; }
        }

        SeriesVisibility ISeries.Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        string ISeries.Name
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        string ISeries.LegendGroup
        {
            get
            {
                return string.Empty;
            }
            set
            {
                
            }
        }

        IDataLabel ISeries.DataLabel
        {
            get { return null; }
        }

        IAxis ISeries.AxisX
        {
            get { return null; }
        }

        IAxis ISeries.AxisY
        {
            get { return null; }
        }

        IChart ISeries.Chart
        {
            get { return Chart; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The conversion is rounded to a whole chart unit, with midpoints going to the even
        /// neighbour. A size set through this property and read back publicly comes from that
        /// integer.
        /// </summary>
        int ISeries.SymbolSize
        {
            get
            {
                return (int)Math.Round(ChartBase.ToChartUnits(_symbolSize));
            }
            set
            {
                _symbolSize = ChartBase.FromChartUnits(value);
            }
        }

        SymbolMarker ISeries.SymbolMarker 
        { 
            get { return _symbolMarker; }
            set { _symbolMarker = value; } 
        }

        bool ISeries.HasCustomSymbol
        {
            get { return false; }
        }

        object ISeries.DataSource 
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string ISeries.Binding
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        string ISeries.BindingX
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// With a TrendLineCalculator attached, the series returns calculated values instead of its
        /// columns. Calculate runs again on every call. Dimension 0 gives Y, 1 gives X, and any
        /// other dimension gives null.
        /// </summary>
        double[] ISeries.GetValues(int dim)
        {
            if (TrendLineCalculator != null)
            {
                // Column 1 is passed as X only when at least two columns exist, and column 0 as Y
                // only when at least one exists. A missing column is passed as null.
                double[] xvals = _columns.Count >= 0 && 1 < _columns.Count ? _columns[1].Values : null;
                double[] yvals = _columns.Count >= 0 && 0 < _columns.Count ? _columns[0].Values : null;

                TrendLineCalculator.Calculate(xvals, yvals);

                if (dim == 0)
                    return TrendLineCalculator.YVals;
                else if (dim == 1)
                    return TrendLineCalculator.XVals;
                else
                    return null;
            }

            // Without a calculator, a dimension past the last column returns null. For example,
            // with two columns, dim 2 gives null.
            if (_columns.Count < 0 || dim >= _columns.Count)
                return null;
            return _columns[dim].Values;
        }

        DataType ISeries.GetDataType(int dim)
        {
            // A dimension past the last column gets the default DataType rather than an error.
            if (_columns.Count < 0 || dim >= _columns.Count)
                return default(DataType);
            return _columns[dim].DataType;
        }

        object ISeries.GetItem(int i)
        {
            throw new NotImplementedException();
        }

        bool ISeries.OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
        {
            return true;
        }

        void ISeries.OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
        }

        bool ISeries.OnRendering(IRenderEngine engine)
        {
            return true;
        }

        void ISeries.OnRendered(IRenderEngine engine)
        {
        }

        /// <summary>
        /// Each series is one legend entry, named by Text and drawn with the main series style.
        /// </summary>
        string ISeries.GetLegendItemName(int index)
        {
            return _text;
        }

        string ISeries.GetLegendItemGroup(int index)
        {
            return string.Empty;
        }

        Object ISeries.GetLegendItemImageSource(int index, ref _Size size)
        {
            return null;
        }

        _Style ISeries.GetLegendItemStyle(int index)
        {
            return ((IStyleProvider)this).GetStyle((string)null);
        }

        int ISeries.GetLegendItemLength()
        {
            return 1;
        }

        _Rect? ISeries.GetDataRect(_Rect currentRect)
        {
            return null;
        }

        #endregion

        internal TrendLineCalculator TrendLineCalculator
        {
            get; set;
        }

        #region IStyleProvider

        /// <summary>
        /// "AltStyle" yields the alternate style and "Symbol" yields the symbol style. Any other name, including
        /// null, yields the main style. Nothing is combined with the chart's style here, so Owner
        /// need not be set.
        /// </summary>
        _Style IStyleProvider.GetStyle(String name)
        {
            if (name == "AltStyle")
                return AltStyle.ToStyle();
            else if (name == "Symbol")
                return SymbolStyle.ToStyle();
            return Style.ToStyle();
        }

        void IStyleProvider.SetStyle(_Style style, String name)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>Collection of FlexChart's series.</summary>
    public class SeriesCollection : OwnedCollection<Series>, IList<ISeries>
    {
        #region IList<ISeries>

        /// <summary>
        /// ISeries values are cast to Series. Any other ISeries implementation throws
        /// InvalidCastException here and in Add, Insert, Contains, IndexOf and Remove.
        /// </summary>
        ISeries IList<ISeries>.this[int index]
        {
            get { return (ISeries)this[index]; }
            set { this[index] = (Series)value; }
        }

        int ICollection<ISeries>.Count
        {
            get { return this.Count; }
        }

        bool ICollection<ISeries>.IsReadOnly
        {
            get { return false; }
        }

        void ICollection<ISeries>.Add(ISeries item)
        {
            this.Add((Series)item);
        }

        void ICollection<ISeries>.Clear()
        {
            Clear();
        }

        bool ICollection<ISeries>.Contains(ISeries item)
        {
            return this.Contains((Series)item);
        }

        /// <summary>
        /// Copies Count items starting at arrayIndex without checking bounds first. With Count 3
        /// and arrayIndex 2, array[2..4] is filled, so the length must be at least 5. A shorter
        /// array throws IndexOutOfRangeException after earlier slots have been written.
        /// </summary>
        void ICollection<ISeries>.CopyTo(ISeries[] array, int arrayIndex)
        {
            var n = 0;
            while (n < Count)
            {
                array[n + arrayIndex] = this[n];
                n++;
            }
        }

        IEnumerator<ISeries> IEnumerable<ISeries>.GetEnumerator()
        {
            // The cast succeeds only if the base enumerator also implements IEnumerator<ISeries>.
            // Otherwise it throws InvalidCastException.
            return (IEnumerator<ISeries>)GetEnumerator();
        }

        int IList<ISeries>.IndexOf(ISeries item)
        {
            return this.IndexOf((Series)item);
        }

        void IList<ISeries>.Insert(int index, ISeries item)
        {
            this.Insert(index, (Series)item);
        }

        bool ICollection<ISeries>.Remove(ISeries item)
        {
            return Remove((Series)item);
        }

        void IList<ISeries>.RemoveAt(int index)
        {
            RemoveAt(index);
        }
        #endregion
    }
}
