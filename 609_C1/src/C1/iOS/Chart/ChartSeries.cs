using System;
using System.Collections.Generic;
using System.Linq;
using C1.iOS.Core;
using CoreGraphics;
using System.ComponentModel;
using System.Linq.Expressions;
using UIKit;
using System.Collections;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Represents the Series object of <see cref="ChartBase"/>.
    /// </summary>
    public class ChartSeries : IDependencyObject, IChartSeries, IStyleProvider, IDisposable
    {
        private BoundSeriesArrays _boundSeriesArray;
        private ChartAxis _ax;
        private ChartAxis _ay;

        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        internal List<PlotElementToDraw> PlotElementToDrawList = new List<PlotElementToDraw>();
        internal List<PlotElementToDraw> OldPlotElementToDrawList = new List<PlotElementToDraw>();
        internal List<PlotElementToDraw> AnimationPlotElementToDrawList = new List<PlotElementToDraw>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSeries"/> class.
        /// </summary>
        public ChartSeries()
        {
            Style = new ChartStyle();
            AltStyle = new ChartStyle();
        }

        /// <summary>
        /// Gets the array of data values used to generate the inner Chart Series.
        /// </summary>
        /// <param name="dim">
        /// The dimension of the data points (0 for x, 1 for y).
        /// </param>
        /// <returns>
        /// An array of data values of the series.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual double[] GetValues(int dim)
        {
            // Returns null when bindings are incomplete or there is no data source. The cache is
            // built once and reused; it is rebuilt only when the source instance differs or the
            // collection has raised a change.
            double[] result = null;
            if (MemberPaths != null && ActualItemsSource != null)
            {
                if (_boundSeriesArray == null)
                {
                    _boundSeriesArray = new BoundSeriesArrays(MemberPaths, ActualItemsSource, () => HandleItemsSourceChanged());
                }
                else if (_boundSeriesArray.ItemsSource != ActualItemsSource || _boundSeriesArray.IsCollectionChanged)
                {
                    _boundSeriesArray.ResetAll();
                    _boundSeriesArray.MemberPaths = MemberPaths;
                    _boundSeriesArray.ItemsSource = ActualItemsSource;
                }
                else
                {
                    // With the same source and no collection change, only dimensions whose path
                    // string changed are dropped, so unchanged columns keep their cached values.
                    // This assumes both path arrays have the same length.
                    for (int i = 0; i < _boundSeriesArray.MemberPaths.Length; i++)
                    {
                        if (_boundSeriesArray.MemberPaths[i] != MemberPaths[i])
                        {
                            _boundSeriesArray.ClearCache(i);
                            _boundSeriesArray.MemberPaths[i] = MemberPaths[i];
                        }
                    }
                }
                result = _boundSeriesArray.GetValus(dim);
            }
            return result;
        }

        /// <summary>
        /// Gets the DataType of the series.
        /// </summary>
        /// <param name="dim">
        /// The dimension of the data points.
        /// </param>
        /// <returns>
        /// The DataType of the series, numeric DataType by default if not found.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual DataType GetDataType(int dim)
        {
            // Only a DateTime value type maps to Date. Before GetValues has built a cache, and for
            // any other type, Number is returned.
            if (_boundSeriesArray != null && _boundSeriesArray.GetDataType(dim) == typeof(DateTime))
            {
                return DataType.Date;
            }
            return DataType.Number;
        }

        /// <summary>
        /// Invalidates this instance.
        /// </summary>
        protected void Invalidate()
        {
            if (ActualChart != null)
            {
                ActualChart.Invalidate();
            }
        }

        /// <summary>
        /// Gets the actual binding path used to generate the series.
        /// </summary>
        protected string ActualBinding
        {
            get
            {
                // An empty series value falls back to the chart's value, and to an empty string
                // when there is no FlexChart.
                return string.IsNullOrEmpty(Binding) ? ActualChart != null ? ActualChart.Binding : string.Empty : Binding;
            }
        }

        /// <summary>
        /// Gets the actual X binding path used to generate the series.
        /// </summary>
        protected string ActualBindingX
        {
            get
            {
                return string.IsNullOrEmpty(BindingX) ? ActualChart != null ? ActualChart.BindingX : string.Empty : BindingX;
            }
        }

        /// <summary>
        /// Gets the actual items source used to generate the series.
        /// </summary>
        protected object ActualItemsSource
        {
            get
            {
                return GetActualItemsSource();
            }
        }

        /// <summary>
        /// Gets the actual <see cref="FlexChart"/> of this instance.
        /// </summary>
        protected FlexChart ActualChart
        {
            get
            {
                return Chart as FlexChart;
            }
        }

        /// <summary>
        /// Gets the binding paths.
        /// </summary>
        protected virtual string[] MemberPaths
        {
            // Needs both X and Y paths. Binding may list several comma-separated names. For
            // example, BindingX "Time" with Binding "High,Low" gives {"High","Time","Low"}: after
            // the swap index 0 is the first Y path and index 1 is X, which matches dim 0 for x and
            // 1 for y only under that caller convention. Any blank part, such as "High,,Low",
            // yields null.
            get
            {
                if (string.IsNullOrEmpty(ActualBinding) || string.IsNullOrEmpty(ActualBindingX))
                {
                    return null;
                }
                string[] paths = ((string.IsNullOrEmpty(ActualBindingX) ? string.Empty : ActualBindingX + ",") +
            (string.IsNullOrEmpty(ActualBinding) ? string.Empty : ActualBinding)).Split(',');
                if (paths.Length < 2)
                {
                    return null;
                }
                else if (paths.Where(x => string.IsNullOrEmpty(x.Trim())).ToList().Count != 0)
                {
                    return null;
                }
                else
                {
                    string temp = paths[0];
                    paths[0] = paths[1];
                    paths[1] = temp;
                    return paths;
                }
            }
        }

        /// <summary>
        /// Represents the <see cref="BindingX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingXProperty =
            DependencyPropertyEx.Register<ChartSeries, string>(p => p.BindingX, string.Empty, null, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Gets or sets X binding path used to generate the series.
        /// </summary>
        public string BindingX
        {
            get
            {
                return (string)GetValue(BindingXProperty); 
            }
            set
            {
                SetValue(BindingXProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="Binding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingProperty =
                 DependencyPropertyEx.Register<ChartSeries, string>(p => p.Binding, string.Empty, null, (s, o, n) => s.OnBindingPropertyChanged());

        /// <summary>
        /// Gets or sets the binding path used to generate the series.
        /// </summary>
        public string Binding
        {
            get
            {
                return (string)GetValue(BindingProperty);
            }
            set
            {
                SetValue(BindingProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
          DependencyPropertyEx.Register<ChartSeries, object>(p => p.ItemsSource, null, null, (s, o, n) => s.OnItemsSourcePropertyChanged());

        /// <summary>
        /// Gets or sets the data used to generate the series.
        /// </summary>
        public object ItemsSource
        {
            get
            {
                return GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
           DependencyPropertyEx.Register<ChartSeries, ChartStyle>(p => p.Style, null);

        /// <summary>
        /// Gets or sets the style used to display the series in a <see cref="ChartBase"/>.
        /// </summary>
        public ChartStyle Style
        {
            get
            {
                return (ChartStyle)GetValue(StyleProperty);
            }
            set
            {
                SetValue(StyleProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="AltStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AltStyleProperty =
            DependencyPropertyEx.Register<ChartSeries, ChartStyle>(p => p.AltStyle, null);

        /// <summary>
        /// Gets or sets an alternate custom style used to display the series.
        /// </summary>
        public ChartStyle AltStyle
        {
            get
            {
                return (ChartStyle)GetValue(AltStyleProperty);
            }
            set
            {
                SetValue(AltStyleProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="SymbolStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SymbolStyleProperty =
            DependencyPropertyEx.Register<ChartSeries, ChartStyle>(p => p.SymbolStyle, null);

        /// <summary>
        /// Gets or sets the custom style used to draw data points.
        /// </summary>
        public ChartStyle SymbolStyle
        {
            get
            {
                return (ChartStyle)GetValue(SymbolStyleProperty);
            }
            set
            {
                SetValue(SymbolStyleProperty, value);
            }
        }

        /// <summary>
        /// Occurs before the chart renders the symbol.
        /// </summary>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendering;

        /// <summary>
        /// Occurs after the chart has rendered the symbol.
        /// </summary>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendered;

        /// <summary>
        /// Represents the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
             DependencyPropertyEx.Register<ChartSeries, ChartType?>(p => p.ChartType, null, null, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Gets or sets the chart type for this series, defaulting to same type of chart.
        /// </summary>
        public ChartType? ChartType
        {
            get
            {
                return (ChartType?)GetValue(ChartTypeProperty);
            }
            set
            {
                SetValue(ChartTypeProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="Visibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyPropertyEx.Register<ChartSeries, ChartSeriesVisibilityType>(p => p.Visibility, ChartSeriesVisibilityType.Visible, null, (s, o, n) => s.OnVisiblityChanged());

        /// <summary>
        /// Gets or sets the visibility state of the series.
        /// </summary>
        public ChartSeriesVisibilityType Visibility
        {
            get
            {
                return (ChartSeriesVisibilityType)GetValue(VisibilityProperty);
            }
            set
            {
                SetValue(VisibilityProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="SymbolMarker"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SymbolMarkerProperty =
            DependencyPropertyEx.Register<ChartSeries, ChartMarkerType>(p => p.SymbolMarker, ChartMarkerType.Dot, null, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Gets or sets the default <see cref="FlexChart"/> marker used to draw data points.
        /// </summary>
        public ChartMarkerType SymbolMarker
        {
            get
            {
                return (ChartMarkerType)GetValue(SymbolMarkerProperty);
            }
            set
            {
                SetValue(SymbolMarkerProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="SymbolSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SymbolSizeProperty =
            DependencyPropertyEx.Register<ChartSeries, int>(p => p.SymbolSize, 12, null, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Gets or sets the size of symbol markers, in pixels.
        /// </summary>
        public int SymbolSize
        {
            get
            {
                return (int)GetValue(SymbolSizeProperty);
            }
            set
            {
                SetValue(SymbolSizeProperty, value);
            }
        }

        /// <summary>
        /// Represents the <see cref="SeriesName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeriesNameProperty =
                DependencyPropertyEx.Register<ChartSeries, string>(p => p.SeriesName, "", null, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Gets or sets the header value for a series in a legend.
        /// </summary>
        public string SeriesName
        {
            get
            {
                return (string)GetValue(SeriesNameProperty);
            }
            set
            {
                SetValue(SeriesNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the X axis for the series to be placed against.
        /// </summary>
        [DefaultValue(null)]
        public ChartAxis AxisX
        {
            // Assigning an axis forces its AxisType to X even if it was built for another role;
            // null is allowed and only triggers a redraw.
            get
            {
                return _ax;
            }
            set
            {
                if (_ax != value)
                {
                    _ax = value;
                    if (_ax != null)
                    {
                        _ax.AxisType = AxisType.X;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Y axis for the series to be placed against.
        /// </summary>
        [DefaultValue(null)]
        public ChartAxis AxisY
        {
            get
            {
                return _ay;
            }
            // Assigning an axis forces its AxisType to Y in the same way.
            set
            {
                if (_ay != value)
                {
                    _ay = value;
                    if (_ay != null)
                    {
                        _ay.AxisType = AxisType.Y;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the Chart associated with this <see cref="ChartSeries"/> object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public IChart Chart { get; set; }

        /// <summary>
        /// Returns the string representation of the object.
        /// </summary>
        /// <returns>The series name.</returns>
        public override string ToString()
        {
            return SeriesName;
        }

        /// <summary>
        /// Occurs when the dependency property has changed.
        /// </summary>
        protected void OnPropertyChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Occurs when the ItemsSource dependency property has changed.
        /// </summary>
        protected void OnItemsSourcePropertyChanged()
        {
            HandleItemsSourceChanged();
        }

        /// <summary>
        /// Occurs when the Binding dependency property has changed.
        /// </summary>
        protected void OnBindingPropertyChanged()
        {
            HandleItemsSourceChanged();
        }

        /// <summary>
        /// Occurs when the Visibility dependency property has changed.
        /// </summary>
        protected void OnVisiblityChanged()
        {
            // Any open tooltip is closed first because it may point at data from a series that is
            // now hidden.
            var chart = this;
            var flexChart = chart.Chart as FlexChart;
            if (flexChart != null && flexChart.ToolTip != null)
            {
                flexChart.ToolTip.IsOpen = false;
            }

            if (flexChart != null)
            {
                flexChart.OnSeriesVisiblityChanged(chart);
            }
            chart.Invalidate();
        }

        IChartAxis IChartSeries.AxisX
        {
            get { return _ax; }
        }

        IChartAxis IChartSeries.AxisY
        {
            get { return _ay; }
        }

        ChartType? IChartSeries.ChartType
        {
            get { return ChartType; }
            // Assigning null through the interface clears the per-series chart type.
            set { ChartType = value; }
        }

        string IChartSeries.Name
        {
            get { return SeriesName; }
            set { SeriesName = value; }
        }

        object IChartSeries.DataSource
        {
            get { return ItemsSource; }
            set { ItemsSource = value; }
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            SetStyle(style, name);
        }

        object IChartSeries.GetItem(int i)
        {
            // Items come from the series source, or from the chart's source when the series has
            // none, and only when it implements IList. An index past the end gives null; a
            // negative index is not checked here.
            var items = ActualItemsSource as IList;
            if (items != null && i < items.Count)
            {
                return items[i];
            }
            return null;
        }

        bool IChartSeries.HasCustomSymbol
        {
            get
            {
                return (this.SymbolRendering!= null || this.SymbolRendered!= null);
            }
        }

        /// <summary>
        /// Returns true when a handler exists, meaning custom rendering ran; handlers receive the
        /// same args object, so changes they make reach the caller.
        /// </summary>
        bool IChartSeries.OnSymbolRendering(RenderSymbolEventArgs e)
        {
            if (SymbolRendering!= null)
            {
                RenderSymbolEventArgs args = e;
                SymbolRendering(this, args);
                return true;
            }
            return false;
        }

        void IChartSeries.OnSymbolRendered(RenderSymbolEventArgs e)
        {
            if (SymbolRendered!= null)
            {
                RenderSymbolEventArgs args = e;
                SymbolRendered(this, args);
            }
        }

        internal bool GetSymbolRendering()
        {
            if (this.SymbolRendering != null) return true;
            return false;
        }

        internal bool GetSymbolRendered()
        {
            if (this.SymbolRendered != null) return true;
            return false;
        }

        private object GetActualItemsSource()
        {
            if (ItemsSource == null)
            {
                if (ActualChart == null || ActualChart.ItemsSource == null)
                {
                    return null;
                }
                return ActualChart.ItemsSource;
            }
            else
            {
                return ItemsSource;
            }
        }

        /// <summary>
        /// Throws if ChartType is null and Chart is not set.
        /// </summary>
        internal ChartType GetFinalChartType()
        {
            return this.ChartType != null ? this.ChartType.Value : Chart.ChartType;
        }

        /// <summary>
        /// Sets the style with the specified element.
        /// </summary>
        /// <param name="style">The style object.</param>
        /// <param name="name">The element name, like "Symbol","AltStyle".</param>
        protected virtual void SetStyle(_Style style, string name)
        {
            // Names other than "AltStyle" and "Symbol" set the main Style. A null style clears the
            // property.
            ChartStyle chartStyle = (style != null) ? new ChartStyle(style) : null;
            if (name == "AltStyle")
            {
                AltStyle = chartStyle;
            }
            else if (name == "Symbol")
            {
                SymbolStyle = chartStyle;
            }
            else
            {
                Style = chartStyle;
            }
        }

        /// <summary>
        /// Gets the style for the specified element.
        /// </summary>
        /// <param name="name">The element name, like "Symbol","AltStyle".</param>
        /// <returns>The style object.</returns>
        protected virtual _Style GetStyle(string name = null)
        {
            // "Symbol" falls back to the main style when no symbol style is set, but "AltStyle"
            // does not and can return null. With no style at all, a default with StrokeThickness 1
            // is returned.
            if (name == "AltStyle")
            {
                if (AltStyle == null)
                    return null;
                else
                    return AltStyle.ToStyle();
            }
            else if ((name == "Symbol") && (SymbolStyle != null))
            {
                return SymbolStyle.ToStyle();
            }
            else if (Style != null)
            {
                return Style.ToStyle();
            }
            return new _Style() { StrokeThickness = 1.0 };
        }

        /// <summary>
        /// Occurs when the ItemsSource dependency property has changed.
        /// </summary>
        protected virtual void OnItemsSourceChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Nulling the cached source makes the next GetValues see a different source and rebuild
        /// every dimension. This also runs from the collection-change callback.
        /// </summary>
        internal void HandleItemsSourceChanged()
        {
            if (_boundSeriesArray != null)
            {
                _boundSeriesArray.ItemsSource = null;
            }
            OnItemsSourceChanged();
        }

        public void Dispose()
        {
            if (_boundSeriesArray != null)
            {
                _boundSeriesArray.Dispose();
                _boundSeriesArray = null;
            }
        }

        internal List<PlotElementToDraw> GetRealPlotElementToDrawList()
        {
            if (AnimationPlotElementToDrawList != null && AnimationPlotElementToDrawList.Count > 0)
            {
                return AnimationPlotElementToDrawList;
            }
            return PlotElementToDrawList;
        }
    }

    /// <summary>
    /// Provides data for events related to a <see cref="ChartSeries"/>.
    /// </summary> 
    public class SeriesEventArgs : EventArgs
    {
        ChartSeries _series;
        internal SeriesEventArgs(ChartSeries series)
        {
            _series = series;
        }

        /// <summary>
        /// Gets the <see cref="ChartSeries"/> object.
        /// </summary>
        public ChartSeries Series
        {
            get { return _series; }
        }
    }
}
