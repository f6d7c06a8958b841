using C1.Android.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Graphics;
using C1.Android.Chart.Interaction;
using Android.Graphics.Drawables;

namespace C1.Android.Chart
{
    /// <summary>
    /// Represents a series of data to be charted.
    /// </summary>
    public class ChartSeries : IDependencyObject, IChartSeries, IStyleProvider, IDisposable
    {
        #region Dependency Properties

        /// <summary>
        /// The individual fields in each of the data collections are referenced using short string names.
        /// In case of a binding to XDataView, use this property to output the specified field individually.
        /// </summary>
        public static readonly DependencyProperty BindingXProperty
            = DependencyPropertyEx.Register<ChartSeries, string>("BindingX", string.Empty, null,
                (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// The individual fields in each of the data collections are referenced using short string names.
        /// In case of a binding to XDataView, use this property to output the specified field individually.
        /// </summary>
        public static readonly DependencyProperty BindingProperty
            = DependencyPropertyEx.Register<ChartSeries, string>("Binding", string.Empty, null,
                (s, o, n) => s.OnBindingPropertyChanged());

        /// <summary>
        /// Gets or sets the collection used to list data in the chart.
        /// The individual fields in each of the data collections are referenced using short string names. 
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty
            = DependencyPropertyEx.Register<ChartSeries, object>("ItemsSource", null,
                null, (s, o, n) => s.OnItemsSourcePropertyChanged());

        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty
            = DependencyPropertyEx.Register<ChartSeries, ChartStyle>("Style");

        /// <summary>
        /// Identifies the <see cref="AltStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AltStyleProperty
            = DependencyPropertyEx.Register<ChartSeries, ChartStyle>("AltStyle");

        /// <summary>
        /// Gets or sets the style of the marker.
        /// </summary>
        public static readonly DependencyProperty SymbolStyleProperty
            = DependencyPropertyEx.Register<ChartSeries, ChartStyle>("SymbolStyle");

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty
            = DependencyPropertyEx.Register<ChartSeries, ChartType?>("ChartType", null, null,
            (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Identifies the <see cref="Visibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty
            = DependencyPropertyEx.Register<ChartSeries, ChartSeriesVisibilityType>("Visibility",
            ChartSeriesVisibilityType.Visible, null, (s, o, n) => s.OnVisiblityChanged());


        /// <summary>
        /// Gets or sets the symbol marker.
        /// </summary>
        public static readonly DependencyProperty SymbolMarkerProperty
            = DependencyPropertyEx.Register<ChartSeries, ChartMarkerType>("SymbolMarker", ChartMarkerType.Dot, null,
            (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Specifies the size of the symbol mark in pixels.
        /// </summary>
        public static readonly DependencyProperty SymbolSizeProperty
            = DependencyPropertyEx.Register<ChartSeries, int>("SymbolSize", 12, null,
            (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Gets or sets a value indicating the series name to be shown in the legend.
        /// </summary>
        public static readonly DependencyProperty SeriesNameProperty
            = DependencyPropertyEx.Register<ChartSeries, string>("SeriesName", "", null,
            (s, o, n) => s.OnPropertyChanged());
        #endregion Dependency Properties

        /// <summary>
        /// Per-symbol event args built for the last render; ConfigureRealSymbolEventArgs reads them
        /// by the same index as SymbolParameters.
        /// </summary>
        internal List<SymbolEventArgs> SymbolEventArgsCache;
        /// <summary>
        /// Rebuilt on each ConfigureRealSymbolEventArgs call, one entry per parameter set, with
        /// null standing for a hidden symbol.
        /// </summary>
        internal List<SymbolEventArgs> SymbolEventArgsCopy;
        /// <summary>
        /// Each entry is an object array whose element 4 is read as the symbol's visibility flag.
        /// </summary>
        internal List<object[]> SymbolParameters;
        internal List<DataLabelLoadingEventArgs> DataLabelEventArgsCache;

        /// <summary>
        /// Elements drawn for the current layout; GetRealPlotElementToDrawList returns this list
        /// unless an animation list is populated.
        /// </summary>
        internal List<PlotElementToDraw> PlotElementToDrawList = new List<PlotElementToDraw>();
        internal List<PlotElementToDraw> OldPlotElementToDrawList = new List<PlotElementToDraw>();
        /// <summary>
        /// When non-empty this list takes precedence over PlotElementToDrawList, so it must be
        /// emptied once an animation finishes or stale frames keep being drawn.
        /// </summary>
        internal List<PlotElementToDraw> AnimationPlotElementToDrawList = new List<PlotElementToDraw>();

        /// <summary>
        /// Every dependency property write goes through this helper, passing true as the third
        /// argument to the property's SetValue.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Gets or sets the individual fields in each of the data collections are referenced using short string names.
        /// In case of a binding to XDataView, use this property to output the specified field individually.
        /// </summary>
        public string BindingX
        {
            get { return (string)GetValue(BindingXProperty); }
            set { SetValue(BindingXProperty, value); }
        }

        /// <summary>
        /// Gets or sets the individual fields in each of the data collections are referenced using short string names.
        /// In case of a binding to XDataView, use this property to output the specified field individually.
        /// </summary>
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection used to list data in the chart.
        /// The individual fields in each of the data collections are referenced using short string names. 
        /// </summary>
        public object ItemsSource
        {
            get { return (object)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the series.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alternative style of the series.
        /// </summary>
        public ChartStyle AltStyle
        {
            get { return (ChartStyle)GetValue(AltStyleProperty); }
            set { SetValue(AltStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets style of the <see cref="ChartMarker"/> element.
        /// </summary>
        public ChartStyle SymbolStyle
        {
            get { return (ChartStyle)GetValue(SymbolStyleProperty); }
            set { SetValue(SymbolStyleProperty, value); }
        }

        /// <summary>
        /// Occurs when the symbol is about to be loaded into the layout system.
        /// </summary>
        public event EventHandler<SymbolEventArgs> SymbolLoading;

        /// <summary>
        /// Occurs when the symbol has been removed from the layout system.
        /// </summary>
        public event EventHandler<SymbolEventArgs> SymbolUnloaded;

        /// <summary>
        /// Occurs when the symbol is about to be rendered.
        /// </summary>
        public event EventHandler<SymbolEventArgs> SymbolRendering;

        /// <summary>
        /// Occurs when the symbol has rendered.
        /// </summary>
        public event EventHandler<SymbolEventArgs> SymbolRendered;

        /// <summary>
        /// Gets or sets a different charting type for this ChartSeries than the default charting type used for all series.
        /// </summary>
        public ChartType? ChartType
        {
            get { return (ChartType?)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates if the <see cref="ChartSeries"/> is visible to users, removed from the layout, or visible to users but removed from the legend.
        /// </summary>
        public ChartSeriesVisibilityType Visibility
        {
            get { return (ChartSeriesVisibilityType)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the symbol marker.
        /// </summary>
        public ChartMarkerType SymbolMarker
        {
            get { return (ChartMarkerType)GetValue(SymbolMarkerProperty); }
            set { SetValue(SymbolMarkerProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates the size of the marker.
        /// </summary>
        public int SymbolSize
        {
            get
            {
                // The stored value is in dips; it is converted to pixels only when the series
                // belongs to a FlexChart, otherwise the raw stored number is returned.
                int size = (int)GetValue(SymbolSizeProperty);
                if (Chart != null && Chart is FlexChart)
                {
                    var csc = (FlexChart)Chart;
                    // The result is truncated to int, so a fractional pixel size is dropped rather
                    // than rounded.
                    size = (int)(ContextEx.ConvertDipsToPixels(csc.Context, size));
                    return size;
                }
                return size;
            }
            // The setter stores the value unconverted, so reading back a value just written
            // returns a different number on a FlexChart whenever the display density is not 1.
            set { SetValue(SymbolSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the series name to be shown in the legend.
        /// </summary>
        public string SeriesName
        {
            get { return (string)GetValue(SeriesNameProperty); }
            set { SetValue(SeriesNameProperty, value); }
        }



        #region Symbol 

        /// <summary>
        /// Returns the marker content for the specified data point index.
        /// </summary>
        /// <param name="i">The index of the point the marker belongs to.</param>
        /// <returns></returns>
        object IChartSeries.GetItem(int i)
        {
            // Falls back to the chart's ItemsSource when the series has none of its own.
            var source = ActualItemsSource;
            var data = source as System.Collections.IList;
            // A source that is not an IList, or an index at or past the end, yields null instead
            // of throwing; a negative index is not guarded.
            return data != null && i < data.Count ? data[i] : null;
        }

        /// <summary>
        /// Gets a bool indicating whether there is a handler attached to the SymbolRendering event.
        /// </summary>
        bool IChartSeries.HasCustomSymbolRendering { get { return SymbolRendering != null; } }

        /// <summary>
        /// Gets a bool indicating whether there is a handler attached to the SymbolLoading event.
        /// </summary>
        bool IChartSeries.HasCustomSymbol { get { return SymbolLoading != null; } }

        /// <summary>
        /// Called to notify that a symbol is about to be rendererd.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>
        /// A Boolean indicating whether a symbol is about to be rendererd.
        /// </returns>
        bool IChartSeries.OnSymbolRendering(SymbolEventArgs e)
        {
            // Returns true only when a handler is attached, so the caller can tell whether custom
            // rendering took place.
            if (SymbolRendering != null)
            {
                var ea = e;
                this.SymbolRendering(this, ea);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called to notify that a symbol is loaded.
        /// </summary>
        /// <param name="e"></param>
        /// <returns>
        /// A Boolean indicating whether a symbol is about to be loaded.
        /// </returns>
        bool IChartSeries.OnSymbolLoading(SymbolEventArgs e)
        {
            // The return value reports whether a handler ran, not whether the symbol was actually
            // loaded.
            if (SymbolLoading != null)
            {
                var ea = e;
                this.SymbolLoading(this, ea);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called to notify that a symbol is rendererd.
        /// </summary>
        /// <param name="e"></param>
        void IChartSeries.OnSymbolRendered(SymbolEventArgs e)
        {
            if (SymbolRendered != null)
            {
                var ea = e;
                this.SymbolRendered(this, ea);
            }
        }

        /// <summary>
        /// Called to notify that a symbol is unloaded.
        /// </summary>
        /// <param name="e"></param>
        void IChartSeries.OnSymbolUnloaded(SymbolEventArgs e)
        {
            if (SymbolUnloaded != null)
            {
                var ea = e;
                this.SymbolUnloaded(this, ea);
            }
        }

        internal bool HasSymbolRendered()
        {
            return SymbolRendered != null;
        }

        internal bool HasSymbolUnloaded()
        {
            return SymbolUnloaded != null;
        }

        internal void ConfigureRealSymbolEventArgs()
        {
            // Does nothing until the cache holds at least one entry per parameter set, so the copy
            // list keeps its previous contents while the cache is still filling.
            if (SymbolEventArgsCache.Count < SymbolParameters.Count) return;

            // Cleared first so indexes in the copy line up with SymbolParameters one to one.
            SymbolEventArgsCopy.Clear();
            for (int i = 0; i < SymbolParameters.Count; i++)
            {
                var p = SymbolParameters[i];
                var isVisible = (bool)p[4];

                // Only symbols that already have a visual have their visibility toggled; a symbol
                // without content is always added to the copy.
                var visual = SymbolEventArgsCache[i].PlotElement.Content;
                if (visual != null)
                {
                    if (!isVisible)
                    {
                        visual.SetVisible(false);
                        // A null placeholder keeps later indexes aligned with SymbolParameters
                        // while marking the symbol as hidden.
                        SymbolEventArgsCopy.Add(null);
                        continue;
                    }
                    else
                    {
                        visual.SetVisible(true);
                    }
                }

                SymbolEventArgsCopy.Add(SymbolEventArgsCache[i]);
            }
        }

        #endregion

        #region Private

        private BoundSeriesArrays _boundSeriesArray;

        /// <summary>
        /// Gets the actual binding
        /// </summary>
        protected string ActualBinding
        {
            get
            {
                // An empty or null series binding defers to the chart-level binding, and gives an
                // empty string when the series has no FlexChart parent.
                if (string.IsNullOrEmpty(Binding))
                {
                    return this.ActualChart != null ? ActualChart.Binding : string.Empty;
                }
                else
                {
                    return Binding;
                }
            }
        }

        /// <summary>
        /// Gets the BindingX
        /// </summary>
        protected string ActualBindingX
        {
            get
            {
                if (string.IsNullOrEmpty(BindingX))
                {
                    return this.ActualChart != null ? ActualChart.BindingX : string.Empty;
                }
                else
                {
                    return BindingX;
                }
            }
        }
        /// <summary>
        /// Gets the actual ItemsSource.
        /// </summary>
        protected object ActualItemsSource
        {
            get
            {
                return GetActualItemsSource();
            }
        }

        private object GetActualItemsSource()
        {
            // Without its own source, the series takes the source of its FlexChart, if it has one.
            if (ItemsSource == null)
            {
                if (ActualChart == null || ActualChart.ItemsSource == null)
                {
                    return null;
                }
                return ActualChart.ItemsSource;
            }
            return ItemsSource;
        }

        protected FlexChart ActualChart => this.Chart as FlexChart;

        protected internal virtual string[] MemberPaths
        {
            get
            {
                // Both the Y and X bindings are required; if either is missing there are no member
                // paths and GetValues returns null.
                if (string.IsNullOrEmpty(ActualBinding) || string.IsNullOrEmpty(ActualBindingX))
                {
                    return null;
                }

                // The X binding always comes first here, so for "Date" and "High,Low" the result
                // is "Date,High,Low".
                string bind = string.IsNullOrEmpty(ActualBindingX) ? string.Empty : ActualBindingX + ","
                    + (string.IsNullOrEmpty(ActualBinding) ? string.Empty : ActualBinding);
    
                var paths = bind.Split(',');
                if(paths.Length < 2)
                {
                    return null;
                }
                // Rejects a blank segment, such as one produced by "High,,Low", because it would
                // bind to no field.
                if(paths.Where(x => string.IsNullOrEmpty(x.Trim())).ToList().Count != 0)
                {
                    return null;
                }
                // Swaps the first two entries so that index 0 is the first Y path and index 1 is
                // the X path, which matches dim 0 for Y and dim 1 for X; for "Date,High,Low" this
                // gives ["High","Date","Low"].
                var temp = paths[0];
                paths[0] = paths[1];
                paths[1] = temp;
                return paths;
            }
        }

        private ChartAxis _ax, _ay;

        /// <summary>
        /// Gets or sets a <see cref="ChartAxis"/> object that defines a custom axis for the <see cref="ChartSeries"/>.
        /// </summary>
        [DefaultValue(null)]
        public ChartAxis AxisX
        {
            get { return _ax; }
            set
            {
                if (_ax != value)
                {
                    _ax = value;
                    // Assigning the axis here forces its type to match the slot, so an axis shared
                    // between the X and Y slots takes whichever type was assigned last.
                    if (_ax != null) _ax.AxisType = AxisType.X;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="ChartAxis"/> object that defines a custom axis for the <see cref="ChartSeries"/>.
        /// </summary>
        [DefaultValue(null)]
        public ChartAxis AxisY
        {
            get { return _ay; }
            set
            {
                if (_ay != value)
                {
                    _ay = value;
                    if (_ay != null) _ay.AxisType = AxisType.Y;
                    Invalidate();
                }
            }
        }
        #endregion Private
        /// <summary>
        /// Gets or sets a reference to the parent chart object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public IChart Chart { get; set; }

        /// <summary>
        /// return the series name, when show series name on legend.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return SeriesName;
        }

        /// <summary>
        /// Creates a new <see cref="ChartSeries"/>.
        /// </summary>
        public ChartSeries()
        {
            // Style and AltStyle start as empty styles, but SymbolStyle starts as null, so
            // GetStyle("Symbol") falls back to the main style until it is set.
            Style = new ChartStyle();
            AltStyle = new ChartStyle();
            SymbolEventArgsCache = new List<SymbolEventArgs>();
            SymbolEventArgsCopy = new List<SymbolEventArgs>();
            SymbolParameters = new List<object[]>();
            DataLabelEventArgsCache = new List<DataLabelLoadingEventArgs>();
        }

        /// <summary>
        /// Gets a double array of the bounded value.
        /// dim = 0 : Y array.
        /// dim = 1 : X array.
        /// </summary>
        /// <param name="dim">
        /// Dimension where the values are to be retrieved.
        /// 0 for Y values.
        /// 1 for X values.
        /// </param>
        /// <returns>
        /// A double array of values along the given dimension.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual double[] GetValues(int dim)
        {
            double[] result = null;
            // MemberPaths is a computed property that rebuilds a fresh array on every read, so the
            // comparisons below compare strings rather than array references.
            if (MemberPaths != null && ActualItemsSource != null)
            {
                // The bound arrays are created lazily on the first request for values, and this is
                // where the collection-changed callback is wired.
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
                    // With the same source, only the dimensions whose field name changed are
                    // dropped, so unchanged columns are not converted again.
                    for (int i = 0; i < _boundSeriesArray.MemberPaths.Length; i++)
                    {
                        if (_boundSeriesArray.MemberPaths[i] != MemberPaths[i])
                        {
                            _boundSeriesArray.ClearCache(i);
                            _boundSeriesArray.MemberPaths[i] = MemberPaths[i];
                        }
                    }
                }
                // Returns null for a dimension out of range or for a column whose values are
                // strings or chars.
                result = _boundSeriesArray.GetValus(dim);
            }
            return result;
        }

        /// <summary>
        /// Gets a DataType of the bounded value.
        /// dim = 0 : Y DataType.
        /// dim = 1 : X DataType.
        /// </summary>
        /// <param name="dim">
        /// Dimension where the values are to be retrieved.
        /// 0 for Y values.
        /// 1 for X values.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual DataType GetDataType(int dim)
        {
            // Any type other than DateTime, including no bound data at all, is reported as Number.
            return _boundSeriesArray?.GetDataType(dim) == typeof(DateTime) ? DataType.Date : DataType.Number;
        }

        /// <summary>
        /// Invalidates the parent chart.
        /// </summary>
        protected void Invalidate()
        {
            ActualChart?.Invalidate();
        }
        
        /// <summary>
        /// Called when a property changed in the series instance.
        /// </summary>
        protected void OnPropertyChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Called when the ItemsSource has changed.
        /// </summary>
        protected void OnItemsSourcePropertyChanged()
        {
            HandleItemsSourceChanged();
        }

        /// <summary>
        /// Called when Binding has changed.
        /// </summary>
        protected void OnBindingPropertyChanged()
        {
            HandleItemsSourceChanged();
        }

        /// <summary>
        /// Closes the tooltip before the series is shown or hidden, so it no longer shows values
        /// for a series that has just been removed.
        /// </summary>
        protected void OnVisiblityChanged()
        {
            var series = this;
            var csc = series.Chart as FlexChart;
            if (csc != null)
            {
                if (csc.ToolTip != null)
                    csc.ToolTip.IsOpen = false;
            }
            if (csc != null)
            {
                csc.OnSeriesVisiblityChanged(series);
            }
            series.Invalidate();
        }

        IChartAxis IChartSeries.AxisX
        {
            get
            {
                return _ax;
            }
        }
        IChartAxis IChartSeries.AxisY
        {
            get
            {
                return _ay;
            }
        }

        ChartType? IChartSeries.ChartType
        {
            get
            {
                return this.ChartType;
            }
            set
            {
                // Assigning null through the interface clears the per-series override.
                this.ChartType = value;
            }
        }
        string IChartSeries.Name
        {
            get { return this.SeriesName; }
            set { this.SeriesName = value; }
        }
        object IChartSeries.DataSource
        {
            get { return this.ItemsSource; }
            set { this.ItemsSource = value; }
        }
        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            SetStyle(style, name);
        }

        internal ChartType GetFinalChartType() {
            // Chart must be set; a per-series type takes precedence over the chart's type.
            return ChartType ?? Chart.ChartType;
        }

        /// <summary>
        /// Sets the style object of the ChartSeries.
        /// </summary>
        /// <param name="style"></param>
        /// <param name="name"></param>
        protected internal virtual void SetStyle(_Style style, string name)
        {
            // The incoming style is wrapped in a new ChartStyle, and any name other than
            // "AltStyle" or "Symbol", including null, sets the main Style.
            var s = style != null ? new ChartStyle(style) : null;
            if (name == "AltStyle")
            {
                AltStyle = s;
            }
            else if (name == "Symbol")
            {
                SymbolStyle = s;
            }
            else
            {
                Style = s;
            }
        }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected internal virtual _Style GetStyle(string name = null)
        {
            if (name == "AltStyle")
            {
                return AltStyle == null ? null : AltStyle.ToStyle();
            }
            else if (name == "Symbol" && SymbolStyle != null)
            {
                return SymbolStyle.ToStyle();
            }
            else
            {
                // Without a main style, a default style with a stroke thickness of 1 is returned.
                return Style != null ? Style.ToStyle() : new _Style() { StrokeThickness = 1 };
            }
        }

        /// <summary>
        /// Called when the ItemsSource has changed.
        /// </summary>
        protected internal virtual void OnItemsSourceChanged()
        {
            Invalidate();
        }

        internal void HandleItemsSourceChanged()
        {
            if (_boundSeriesArray != null)
            {
                // Clearing the cached source makes the next GetValues call see a changed source,
                // so it rebuilds every column.
                _boundSeriesArray.ItemsSource = null;
            }
            OnItemsSourceChanged();
        }

        /// <summary>
        /// Resets the caches of bounded series and sets ItemsSource and BoundAxis to null.
        /// </summary>
        public void Dispose()
        {
            // Only releases the bound arrays and their collection listeners; ItemsSource and the
            // axes stay as they were.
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
    /// Represents the data that is associated with a series event.
    /// </summary>
    public class SeriesEventArgs : EventArgs
    {
        private ChartSeries _series;

        internal SeriesEventArgs(ChartSeries series)
        {
            _series = series;
        }
        /// <summary>
        /// Gets the series for which this event occurred.
        /// </summary>
        public ChartSeries Series
        {
            get { return _series; }
        }
    }
}
