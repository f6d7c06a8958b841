using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Represents the series of points plotted on the <see cref="C1FlexChartBase"/>.
    /// </summary>
    public partial class ChartSeries : BindableObject, IChartSeries, IStyleProvider, IDisposable
    {
        /// <summary>
        /// Created by the first GetValues call that has member paths and a source. It is rebound
        /// when the source changes and released by Dispose.
        /// </summary>
        private BoundSeriesArrays _boundSeriesArray;
        private ChartAxis _ax;
        private ChartAxis _ay;

        #region series properties

        /// <summary>
        /// Identifies the <see cref="BindingX"/> dependency property.
        /// </summary>
        public static readonly BindableProperty BindingXProperty =
         BindablePropertyEx.Register<ChartSeries, string>("BindingX", string.Empty, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Identifies the <see cref="Binding"/> dependency property.
        /// </summary>
        public static readonly BindableProperty BindingProperty =
         BindablePropertyEx.Register<ChartSeries, string>("Binding", string.Empty, (s, o, n) => s.OnBindingPropertyChanged());

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
         BindablePropertyEx.Register<ChartSeries, object>("ItemsSource", null, (s, o, n) => s.OnItemsSourcePropertyChanged());

        /// <summary>
        /// Indicates the style of the bars in this <see cref="ChartSeries"/>.
        /// </summary>
        public static readonly BindableProperty StyleProperty =
         BindablePropertyEx.Register<ChartSeries, ChartStyle>("Style", null);

        /// <summary>
        /// Identifies the <see cref="AltStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AltStyleProperty =
        BindablePropertyEx.Register<ChartSeries, ChartStyle>("AltStyle", null);

        /// <summary>
        /// Identifies the <see cref="SymbolStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SymbolStyleProperty =
        BindablePropertyEx.Register<ChartSeries, ChartStyle>("SymbolStyle", null);
        
        /// <summary>
        /// Identifies the ChartType dependency property.
        /// </summary>
        public static readonly BindableProperty ChartTypeProperty =
         BindablePropertyEx.Register<ChartSeries, ChartType?>("ChartType", null, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Identifies the <see cref="Visibility"/> dependency property.
        /// </summary>
        public static readonly BindableProperty VisibilityProperty =
         BindablePropertyEx.Register<ChartSeries, ChartSeriesVisibilityType>("Visibility", ChartSeriesVisibilityType.Visible, (s, o, n) => s.OnVisiblityChanged());

        /// <summary>
        /// Identifies the <see cref="SymbolMarker"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SymbolMarkerProperty =
            BindablePropertyEx.Register<ChartSeries, ChartMarkerType>("SymbolMarker", ChartMarkerType.Dot, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Identifies <see cref="SymbolSize"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SymbolSizeProperty =
            BindablePropertyEx.Register<ChartSeries, int>("SymbolSize", 12, (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// Identifies the <see cref="SeriesName"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SeriesNameProperty =
            BindablePropertyEx.Register<ChartSeries, string>("SeriesName", "", (s, o, n) => s.OnPropertyChanged());

        /// <summary>
        /// SeriesX members path for binding, separated by comm.
        /// </summary>
        public string BindingX
        {
            // Changing BindingX only redraws. GetValues then clears just the cached dimensions
            // whose path changed, or all of them when the number of paths changes.
            get
            {
                return (string)GetValue(BindingXProperty);
            }
            set
            {
                SetValue(BindingXProperty, value);
            }
        }

        public string Binding
        {
            // A Binding change detaches the cached source, so the next GetValues rebuilds every
            // dimension, not only the changed ones.
            get
            {
                return (string)GetValue(BindingProperty);
            }
            set
            {
                SetValue(BindingProperty, value);
            }
        }

        public object ItemsSource
        {
            get
            {
                // When null, the chart's ItemsSource is used instead. Setting it detaches the
                // cached source, as a Binding change does.
                return GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Gets the style of the <see cref="ChartSeries"/>. The item in even position in the data source uses styles.
        /// </summary>
        public ChartStyle Style
        {
            get
            {
                // Style, AltStyle and SymbolStyle are registered without a change callback, so
                // setting them does not redraw the chart by itself.
                return (ChartStyle)GetValue(StyleProperty);
            }
            set
            {
                SetValue(StyleProperty, value);
            }
        }

        /// <summary>
        /// Gets the style of the <see cref="ChartSeries"/>. The item in odd position in the data source uses AltStyle.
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
        /// Gets the style of the <see cref="ChartSeries"/>.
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
        /// Occurs when the visual elements is about to render content to screen.
        /// </summary>
        /// <remarks>
        /// This event will be truggered before the added visual is really displayed.
        /// In this event handler you can apply animation to this visual element.
        /// </remarks>
        public event EventHandler<SymbolEventArgs> SymbolLoading;

        /// <summary>
        /// Occurs when the visual elements is removed from the chart, this event only apply to line, scatter and bubble visual type,
        /// such as the line element, marker element and the line marker element.
        /// </summary>
        /// <remarks>
        /// This event will be truggered after the removed visual is really removed from the chart.
        /// In this event handler you can apply animation to this visual element.
        /// </remarks>
        public event EventHandler<SymbolEventArgs> SymbolUnloaded;

        /// <summary>
        /// Occurs when the visual elements is about to render content to screen.
        /// </summary>
        public event EventHandler<SymbolEventArgs> SymbolRendering;

        /// <summary>
        /// Occurs after the visual element is removed from the chart and is about to remove the visual element from the view.
        /// </summary>
        public event EventHandler<SymbolEventArgs> SymbolRendered;

        /// <summary>
        /// ConfigureRealSymbolEventArgs reads SymbolEventArgsCache and SymbolParameters by the same
        /// index and rebuilds SymbolEventArgsCopy from them.
        /// </summary>
        internal List<SymbolEventArgs> SymbolEventArgsCache;
        internal List<SymbolEventArgs> SymbolEventArgsCopy;
        /// <summary>
        /// Element 4 of each entry must be a bool; it decides whether the symbol at that index is
        /// shown.
        /// </summary>
        internal List<object[]> SymbolParameters;

        internal List<DataLabelLoadingEventArgs> DataLabelEventArgsCache;

        /// <summary>
        /// Constructor
        /// </summary>
        public ChartSeries()
        {
            // Style and AltStyle start as empty styles, so GetStyle returns them. SymbolStyle
            // starts null, so the "Symbol" lookup falls back to Style.
            Style = new ChartStyle();
            AltStyle = new ChartStyle();
            SymbolEventArgsCache = new List<SymbolEventArgs>();
            SymbolEventArgsCopy = new List<SymbolEventArgs>();
            SymbolParameters = new List<object[]>();
            DataLabelEventArgsCache = new List<DataLabelLoadingEventArgs>();
        }
        #endregion

        /// <summary>
        /// Gets the <see cref="ChartType"/> overridden value for this <see cref="ChartSeries"/>.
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
        /// Gets or sets a value that determines whether data series 
        /// is displayed in Plot, Legend, or both. 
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
        /// Gets or sets a value that determines how data series are be marked, defaults to Dot.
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
        /// Gets or sets a value that determines the size of the <see cref="SymbolMarker"/>.
        /// </summary>
        public int SymbolSize
        {
            // Defaults to 12.
            get
            {
                int val = (int)GetValue(SymbolSizeProperty);
                return val;
            }
            set
            {
                SetValue(SymbolSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the name of the <see cref="ChartSeries"/>.
        /// </summary>
        public string SeriesName
        {
            // Defaults to an empty string, which ToString also returns.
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
        /// Gets or sets a value that determines the <see cref="ChartAxis"/> to chart the series against.
        /// </summary>
        [DefaultValue(null)]
        public ChartAxis AxisX
        {
            get
            {
                return _ax;
            }
            set
            {
                if (_ax != value)
                {
                    _ax = value;
                    // Assigning an axis marks it as an X axis. Setting null only detaches it and
                    // leaves the previous axis's AxisType unchanged.
                    if (_ax != null)
                    {
                        _ax.AxisType = AxisType.X;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        ///  Gets or sets a value that determines the <see cref="ChartAxis"/> to chart the series against.
        /// </summary>
        [DefaultValue(null)]
        public ChartAxis AxisY
        {
            get
            {
                return _ay;
            }
            set
            {
                if (_ay != value)
                {
                    _ay = value;
                    if (_ay != null)
                    {
                        // Same rule as AxisX, marking the axis as Y.
                        _ay.AxisType = AxisType.Y;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a reference to the <see cref="IChart"/> that owns the series.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public IChart Chart { get; set; }

        /// <summary>
        /// Converts a <see cref="ChartSeries"/> to its string representation.
        /// </summary>
        /// <returns>A string representation of the <see cref="ChartSeries"/> object.</returns>
        public override string ToString()
        {
            return SeriesName;
        }

        #region 

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual double[] GetValues(int dim)
        {
            double[] ret = null;
            var paths = MemberPaths;

            // Returns null when the bindings give no usable member paths or there is no source at
            // all.
            if (paths != null && ActualItemsSource != null)
            {
                if (_boundSeriesArray == null)
                {
                    // The callback goes through HandleItemsSourceChanged, which detaches the
                    // cached source and redraws.
                    _boundSeriesArray = new BoundSeriesArrays(paths, ActualItemsSource, () => { HandleItemsSourceChanged(); });
                }
                else if (_boundSeriesArray.ItemsSource != ActualItemsSource || _boundSeriesArray.IsCollectionChanged
                    || _boundSeriesArray.MemberPaths.Length != paths.Length)
                {
                    // A new source, one flagged IsCollectionChanged, or a different number of
                    // paths drops every cached
                    // dimension before rebinding. HandleItemsSourceChanged sets the cached source
                    // to null, so the next call that passes the check above lands here.
                    _boundSeriesArray.ResetAll();
                    _boundSeriesArray.MemberPaths = paths;
                    _boundSeriesArray.ItemsSource = ActualItemsSource;
                }
                else
                {
                    // For the same source and path count, only dimensions whose path changed are cleared. For
                    // example, changing BindingX from "Date" to "Time" with Binding "Value" clears
                    // dimension 1 only.
                    for (var i = 0; i < _boundSeriesArray.MemberPaths.Length; i++)
                    {
                        if (_boundSeriesArray.MemberPaths[i] != paths[i])
                        {
                            _boundSeriesArray.ClearCache(i);
                            _boundSeriesArray.MemberPaths[i] = paths[i];
                        }
                    }
                }

                ret = _boundSeriesArray.GetValus(dim);
            }

            return ret;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual DataType GetDataType(int dim)
        {
            // The type is known only after GetValues has built the arrays. Before that, and for
            // any member that is not DateTime, this reports Number.
            if(_boundSeriesArray != null )
            {
                var type = _boundSeriesArray.GetDataType(dim);
                if(type == typeof(DateTime))
                {
                    return DataType.Date;
                }
            }
            return DataType.Number;
        }

        #endregion

        #region Private and internal property or methods.

        protected void Invalidate()
        {
            if (ActualChart != null)
            {
                ActualChart.Invalidate();
            }
        }

        protected string ActualBinding
        {
            get
            {
                // The series Binding wins. When it is empty, the chart's Binding is used, or an
                // empty string if the owner is not a FlexChart.
                return string.IsNullOrEmpty(Binding)
                  ? (ActualChart == null ? string.Empty : ActualChart.Binding)
                  : Binding;
            }
        }

        protected string ActualBindingX
        {
            get
            {
                // Same fallback as ActualBinding, using the chart's BindingX.
                return string.IsNullOrEmpty(BindingX)
                  ? (ActualChart == null ? string.Empty : ActualChart.BindingX)
                  : BindingX;
            }
        }

        protected object ActualItemsSource
        {
            get
            {
                return GetActualItemsSource();
            }
        }

        protected FlexChart ActualChart
        {
            get
            {
                // An owner that is not a FlexChart gives null here. Chart-level bindings and
                // source are then not inherited, and Invalidate does nothing.
                return Chart as FlexChart;
            }
        }

        protected internal virtual string[] MemberPaths
        {
            get
            {
                // Both bindings are required; if either is empty, this returns null and no values
                // are produced.
                if (string.IsNullOrEmpty(ActualBinding) || string.IsNullOrEmpty(ActualBindingX))
                {
                    return null;
                }

                string s = (string.IsNullOrEmpty(ActualBindingX) ? string.Empty : ActualBindingX + ",")
                    + (string.IsNullOrEmpty(ActualBinding) ? string.Empty : ActualBinding);

                // BindingX and Binding are joined with a comma and then split, so each may itself
                // list several paths.
                var paths = s.Split(new char[] { ',' });

                if (paths.Length < 2)
                {
                    return null;
                }

                // One empty or blank segment, as in "High,,Low", makes the whole set unusable.
                if (paths.Where(x => string.IsNullOrEmpty(x.Trim())).ToList().Count != 0)
                {
                    return null;
                }

                // Dimension 0 must be the first Y path and dimension 1 the X path. With BindingX
                // "Date" and Binding "High,Low", the split gives Date,High,Low and the swap gives
                // High,Date,Low.
                string tempPath = paths[0];
                paths[0] = paths[1];
                paths[1] = tempPath;

                return paths;
            }
        }
        #endregion

        #region IChartSeries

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
            get
            {
                return ChartType;
            }
            set
            {
                // Assigning null here clears the override, as the public ChartType setter does.
                ChartType = value;
            }
        }

        string IChartSeries.Name
        {
            get
            {
                return SeriesName;
            }
            set
            {
                SeriesName = value;
            }
        }

        object IChartSeries.DataSource
        {
            get
            {
                return ItemsSource;
            }
            set
            {
                ItemsSource = value;
            }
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
            var itemsSource = ActualItemsSource;
            var list = itemsSource as IList;
            // Only IList sources support lookup by index. Other sources, and indexes at or past
            // Count, give null.
            if (list != null && i < list.Count)
            {
                return list[i];
            }
            return null;
        }

        bool IChartSeries.HasCustomSymbolRendering
        {
            get
            {
                // True as soon as any handler is subscribed.
                return SymbolRendering != null;
            }
        }

        bool IChartSeries.HasCustomSymbol
        {
            get
            {
                return SymbolLoading != null;
            }
        }

        bool IChartSeries.OnSymbolRendering(SymbolEventArgs e)
        {
            // The return value tells the caller whether a handler ran.
            if (SymbolRendering != null)
            {
                var copy = SymbolRendering;
                SymbolEventArgs cache = e;
                copy(this, cache);

                return true;
            }

            return false;
        }

        bool IChartSeries.OnSymbolLoading(SymbolEventArgs e)
        {
            if (SymbolLoading != null)
            {
                var copy = SymbolLoading;
                SymbolEventArgs cache = e;
                copy(this, cache);
                
                return true;
            }

            return false;
        }

        void IChartSeries.OnSymbolRendered(SymbolEventArgs e)
        {
            if (SymbolRendered != null)
            {
                var copy = SymbolRendered;
                SymbolEventArgs cache = e;
                copy(this, cache);
            }
        }

        void IChartSeries.OnSymbolUnloaded(SymbolEventArgs e)
        {
            if (SymbolUnloaded != null)
            {
                var copy = SymbolUnloaded;
                SymbolEventArgs cache = e;
                copy(this, cache);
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
            // Runs only when there is a cached argument for every parameter set. Otherwise
            // SymbolEventArgsCopy keeps its previous contents.
            if(SymbolEventArgsCache.Count < SymbolParameters.Count)
            {
                return;
            }

            var count = SymbolParameters.Count;

            // Rebuilt from scratch so its indexes match SymbolParameters one to one.
            SymbolEventArgsCopy.Clear();

            for(int i=0; i< count; i++)
            {
                var par = SymbolParameters[i];
                bool value = (bool)par[4];

                var content = SymbolEventArgsCache[i].PlotElement.Content;
                // A symbol without content is added to the copy whatever its flag.
                if (content != null)
                {
                    if (!value)
                    {
                        content.SetVisible(false);
                        // The null placeholder keeps the later entries at the same index as their
                        // parameters.
                        SymbolEventArgsCopy.Add(null);
                        continue;
                    }
                    else
                    {
                        content.SetVisible(true);
                    }
                }
                SymbolEventArgsCopy.Add(SymbolEventArgsCache[i]);
            }
        }

        #endregion

        #region private


        private object GetActualItemsSource()
        {
            // The series' own ItemsSource wins over the chart's. The result is null only when
            // neither is set.
            return ItemsSource == null
                ? ActualChart == null ? null : ActualChart.ItemsSource
                : ItemsSource;
        }

        protected internal virtual void SetStyle(_Style style, string name)
        {
            var cs = style != null ? new ChartStyle(style) : null;

            // "AltStyle" and "Symbol" are named targets; any other name, including null, sets
            // Style. A null style clears the property.
            if (name == "AltStyle")
            {
                AltStyle = cs;
            }
            else if (name == "Symbol")
            {
                SymbolStyle = cs;
            }
            else
            {
                Style = cs;
            }
        }

        protected internal virtual _Style GetStyle(string name = null)
        {
            _Style style = null;

            // A missing AltStyle gives null with no fallback, whereas a missing SymbolStyle falls
            // back to Style.
            if (name == "AltStyle")
            {
                if (AltStyle == null)
                {
                    return null;
                }

                style = AltStyle.ToStyle();
                return style;
            }

            if (name == "Symbol")
            {
                if (SymbolStyle != null)
                {
                    style = SymbolStyle.ToStyle();
                    return style;
                }
            }

            if (Style != null)
            {
                style = Style.ToStyle();
                return style;
            }           

            // Used only when Style is null, for example after SetStyle(null, null).
            return new _Style { StrokeThickness = 1d };
        }
        #endregion

        #region ** property change handler

        protected void OnPropertyChanged()
        {
            Invalidate();
        }

        protected void OnItemsSourcePropertyChanged()
        {
            HandleItemsSourceChanged();
        }

        protected void OnBindingPropertyChanged()
        {
            HandleItemsSourceChanged();
        }

        protected void OnVisiblityChanged()
        {
            // Open tooltips are hidden before the chart is told about the visibility change and
            // before the redraw.
            var fc = ActualChart as FlexChart;
            if (fc != null && fc.ToolTip != null)
            {
                fc.ToolTip.IsOpen = false;
            }
            if (fc != null && fc.XFAndroidDefaultToolTip != null)
                fc.XFAndroidDefaultToolTip.IsVisible = false;

            if (fc != null)
            {
                fc.OnSeriesVisiblityChanged(this);
            }

            Invalidate();
        }

        protected internal virtual void OnItemsSourceChanged()
        {
            Invalidate();
        }

        internal void HandleItemsSourceChanged()
        {
            // Detaching the cached source makes the next GetValues treat the source as new and
            // reset every dimension.
            if (_boundSeriesArray != null)
            {
                _boundSeriesArray.ItemsSource = null;
            }

            OnItemsSourceChanged();
        } 
        #endregion

        /// <summary>
        /// Releases the bound arrays. A later GetValues call creates new ones.
        /// </summary>
        public void Dispose()
        {
            if(_boundSeriesArray != null)
            {
                _boundSeriesArray.Dispose();
                _boundSeriesArray = null;
            }
        }
    }

    /// <summary>
    /// Provides data context for the <see cref="SeriesVisibilityChanged"/> event handler.
    /// </summary>
    public class SeriesEventArgs : EventArgs
    {
        private ChartSeries _series;

        /// <summary>
        /// Created only inside this assembly.
        /// </summary>
        internal SeriesEventArgs(ChartSeries series)
        {
            _series = series;
        }

        /// <summary>
        /// Gets the <see cref="ChartSeries"/> of this event.
        /// </summary>
        public ChartSeries Series
        {
            get
            {
                return _series;
            }
        }
    }
}
