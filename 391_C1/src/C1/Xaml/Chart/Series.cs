using DorviRo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Chart
{
	/// <summary>
	/// Represents a series of data to display on a chart.
	/// </summary>
	public class Series : DependencyObject, ISeries, IStyleProvider, IDisposable, IValueProvider
	{
        #region Constructor

        /// <summary>
        /// Cache of the last hierarchical grouping result, keyed by the source, X binding, binding,
        /// group names and items path that produced it.
        /// </summary>
        internal class AxisGroupInfo
        {
            public object OriginalSource { get; set; }
            public string Binding { get; set; }
            public string BindingX { get; set; }
            public string GroupNames { get; set; }
            public string ItemsPath { get; set; }
            public object Data { get; set; }

            internal List<IEnumerable<DoubleRange>> AxisGroupedLabels { get; set; }
        }

        private string _seriesName;

        // For binding support
        private BoundSeriesArrays _boundSeriesArray;
		private Axis _ax;
		private Axis _ay;
		private IChart _chart;

        /// <summary>
        /// To store grouping info for optimize performance
        /// </summary>
        private AxisGroupInfo _groupInfo;
        /// <summary>
        /// Replacing the grouping cache invalidates the owning chart, so the axis labels are
        /// redrawn from the new groups.
        /// </summary>
        internal AxisGroupInfo GroupInfo
        {
            get { return _groupInfo; }
            private set {
                _groupInfo = value;
                var fc = Chart as FlexChartBase;
                fc?.Invalidate();
            }
        }

        /// <summary>
        /// Bar charts and rotated charts put categories on the Y axis; otherwise categories are on
        /// X. The series' own axis is preferred, and the chart's axis is used only when the series
        /// has none.
        /// </summary>
        internal Axis CategoryAxis
        {
            get
            {
                // The first test reads this series' ChartType, but the fallback below tests the
                // chart's ChartType. A Bar series on a non-Bar chart can therefore pick the series
                // Y axis but the chart X axis.
                var ax = (ChartType == ChartType.Bar || this.Chart.IsRotated() ? AxisY : AxisX);
                if (ax == null)
                {
                    ax = (this.Chart.ChartType == ChartType.Bar || this.Chart.IsRotated() ? this.Chart.AxisY : this.Chart.AxisX) as Axis;
                }
                return ax;
            }
        }

        /// <summary2>
        /// Gets an array of numeric values that correspond to positions along the specified axis of the <see cref="DorviRo.ISeries" /> object.
        /// </summary2>
        /// <param name="dim">
        /// An integer value that specifies the axis to query (0 for X or 1 for Y).
        /// </param>
        /// <returns>
        /// An array containing numeric values (some may be <see cref="DorviRo.DataHelper.NAN" />) if the data is available along the specified axis or <b>null</b> otherwise.
        /// </returns>
        public virtual double[] GetValues(int dim)
        {
            double[] result = null;
            object itemsSource = ActualItemsSource;

            // Grouping applies only when the category axis has GroupNames. Without them the raw
            // items source is bound directly.
            if (CategoryAxis != null && !string.IsNullOrEmpty(CategoryAxis.GroupNames))
            {
                // The grouped data is reused only when all five keys still match. A change to any
                // of them regroups the data.
                if (GroupInfo != null &&
                    GroupInfo.OriginalSource == ActualItemsSource &&
                    GroupInfo.Binding == ActualBinding &&
                    GroupInfo.BindingX == ActualBindingX &&
                    GroupInfo.GroupNames == CategoryAxis.GroupNames &&
                    GroupInfo.ItemsPath == CategoryAxis.GroupItemsPath)
                {
                    itemsSource = GroupInfo.Data;
                }
                else
                {
                    // The grouped items and labels reach this method through the callback.
                    // itemsSource is replaced only if the callback runs.
                    AxisGroupingUtil.PrepareHierarchicalItems(ActualItemsSource, ActualBindingX, ActualBinding,
                        CategoryAxis.GroupNames, CategoryAxis.GroupItemsPath, (src, labelGroups) =>
                        {
                            if (GroupInfo == null)
                            {
                                // Setting GroupInfo here invalidates the chart once. Later field
                                // updates on the same instance do not invalidate it again.
                                GroupInfo = new AxisGroupInfo();
                            }
                            GroupInfo.OriginalSource = ActualItemsSource;
                            GroupInfo.Binding = ActualBinding;
                            GroupInfo.BindingX = ActualBindingX;
                            GroupInfo.GroupNames = CategoryAxis.GroupNames;
                            GroupInfo.ItemsPath = CategoryAxis.GroupItemsPath;
                            itemsSource = GroupInfo.Data = src;
                            GroupInfo.AxisGroupedLabels = labelGroups;
                            if (CategoryAxis != null)
                            {
                                // The labels are pushed to the axis so it can draw the group bands
                                // matching the regrouped data.
                                CategoryAxis.AxisGroupedLabels = labelGroups;
                            }
                        });
                }
            }

            // With no member paths (no Binding) or no source, the result stays null, meaning no
            // data along this axis.
            if (MemberPaths != null && itemsSource != null)
            {
                if (_boundSeriesArray == null)
                {
                    // The callback makes collection changes in the source re-run the items-source
                    // handling, which invalidates the chart.
                    _boundSeriesArray = new BoundSeriesArrays(MemberPaths, itemsSource, () => { HandleItemsSourceChanged(); });
                }
                else if (_boundSeriesArray.ItemsSource != itemsSource ||
                    _boundSeriesArray.IsCollectionChanged ||
                    _boundSeriesArray.MemberPaths.Length != MemberPaths.Length)
                {
                    // ResetAll clears MemberPaths too, so the new paths must be assigned after it,
                    // not before.
                    _boundSeriesArray.ResetAll();
                    _boundSeriesArray.MemberPaths = MemberPaths;
                    _boundSeriesArray.ItemsSource = itemsSource;
                }
                else
                {
                    // The path count is unchanged here, so only the columns whose path string
                    // changed are dropped and rebound.
                    for (int i = 0; i < _boundSeriesArray.MemberPaths.Length; i++)
                    {
                        if (_boundSeriesArray.MemberPaths[i] != MemberPaths[i])
                        {
                            _boundSeriesArray.ClearCache(i);
                            _boundSeriesArray.MemberPaths[i] = MemberPaths[i];
                        }
                    }
                }
                // dim indexes MemberPaths, where index 0 is the Y (Binding) path and index 1 is
                // the X path.
                result = _boundSeriesArray.GetValus(dim);
            }
            return result;
        }

		/// <summary>
		/// Gets the underlying <see cref="DataType"/> of the values along the specified axis of the <see cref="ISeries" /> object.
		/// </summary>
		/// <param name="dim">
		/// An integer value that specifies the axis to query (0 for X or 1 for Y).
		/// </param>
		/// <returns>
		/// The <see cref="DataType"/> of values along the specified axis or <see cref="DataType.None"/> otherwise.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual DataType GetDataType(int dim)
		{
			// Only DateTime values report Date. Every other type, including no bound data, reports
			// Number.
			if (_boundSeriesArray != null && _boundSeriesArray.GetDataType(dim) == typeof(DateTime))
				return DataType.Date;
			return DataType.Number;
		}

		/// <summary>
		/// Gets <see cref="HitTestInfo"/> about the specified point.
		/// </summary>
		/// <param name="point">The point to test.</param>
        /// <param name="testLines">Test also lines, not just symbols.</param>
		/// <returns><see cref="HitTestInfo"/>About the specified point.</returns>
        public virtual HitTestInfo HitTest(Point point, bool testLines = false)
        {
            HitTestInfo info = null;
            C1FlexChart fc = Chart as C1FlexChart;

            if (fc != null && IsHitTestVisible)
            {
                // The renderer identifies series by position, so a series that is not in the
                // chart's Series collection never gets a hit result.
                int index = fc.Series.IndexOf(this);
                if (index >= 0)
                {
                    info = fc.Renderer.HitTest(new _Point(point.X, point.Y), index, testLines);
                }
            }
            return info;
        }

        /// <summary>
        /// Invalidates the chart that contains this series object to update its layout and rendering.
        /// </summary>
        protected void Invalidate()
        {
            // Only a C1FlexChart host is invalidated. Other IChart hosts are not notified.
            if (ActualChart != null)
                ActualChart.Invalidate();
        }

        #endregion Constructor

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="BindingX"/> dependency property.
        /// </summary>
        /// <remarks>
        /// This property is only used for data binding.  It does not actually cause rendering.
        /// It can be used with any field in your data source.  It is the path in <see cref="ItemsSource"/> to bind to the points on the axis.
        /// This is set separately for each <see cref="Series"/>.
        /// </remarks>
        public static readonly DependencyProperty BindingXProperty =
            DependencyProperty.Register("BindingX", typeof(string), typeof(Series),
            new PropertyMetadata(string.Empty, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Binding"/> dependency property.
        /// </summary>
        /// <remarks>
        /// This property is only used for data binding.  It does not actually cause rendering.
        /// It can be used with any field in your data source.  It is the path in <see cref="ItemsSource"/> to bind to the values.
        /// Specify a comma-separated list to create multiple copies of the <see cref="Series"/>, one for each path in the list.
        /// This is set separately for each <see cref="Series"/>.
        /// </remarks>
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(string), typeof(Series),
            new PropertyMetadata(string.Empty, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        /// <remarks>
        /// This property is only used for data binding and does not actually cause any rendering.
        /// The <see cref="ItemsSource"/> is set separately for each <see cref="Series"/> and defaults to the <see cref="FlexChartBase"/>'s
        /// <see cref="FlexChartBase.ItemsSource"/> if not set.
        /// </remarks>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(Series),
            new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(ChartStyle), typeof(Series),
            new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="AltStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AltStyleProperty =
            DependencyProperty.Register("AltStyle", typeof(ChartStyle), typeof(Series),
            new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SymbolStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SymbolStyleProperty =
            DependencyProperty.Register("SymbolStyle", typeof(ChartStyle), typeof(Series),
            new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="DataLabel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataLabelProperty =
            DependencyProperty.Register("DataLabel", typeof(DataLabel), typeof(Series),
            new PropertyMetadata(null, OnDataLabelChanged));

        /// <summary>
        /// Renders customized symbol.
        /// 
        /// Only raised when the ChartType of series is scatter, or line and marker is visible.
        /// </summary>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendering;

        /// <summary>
        /// Renders customized symbol.
        /// 
        /// Only raised when the ChartType of series is scatter, or line and marker is visible.
        /// </summary>
        public event EventHandler<RenderSymbolEventArgs> SymbolRendered;

        /// <summary>
        /// Identifies the <see cref="IsHitTestVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHitTestVisibleProperty =
            DependencyProperty.Register("IsHitTestVisible", typeof(bool), typeof(Series),
            new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(ChartType), typeof(Series),
            new PropertyMetadata(ChartType.Column, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Visibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(SeriesVisibility), typeof(Series),
            new PropertyMetadata(SeriesVisibility.Visible, OnVisiblityChanged));

        /// <summary>
        /// Identifies the <see cref="SymbolMarker"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SymbolMarkerProperty =
            DependencyProperty.Register("SymbolMarker", typeof(SymbolMarker), typeof(Series),
            new PropertyMetadata(SymbolMarker.Dot, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SymbolSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SymbolSizeProperty =
            DependencyProperty.Register("SymbolSize", typeof(int), typeof(Series),
            new PropertyMetadata(10, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="StackingGroup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StackingGroupProperty =
            DependencyProperty.Register("StackingGroup", typeof(int), typeof(Series),
            new PropertyMetadata(-1, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="LegendGroup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LegendGroupProperty =
            DependencyProperty.Register("LegendGroup", typeof(string), typeof(Series),
            new PropertyMetadata("", OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Tooltip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TooltipProperty =
            DependencyProperty.Register("Tooltip", typeof(string), typeof(Series),
            new PropertyMetadata(null));

        #endregion

        #region Dependency properties

		/// <summary>
		/// Specifies the path in the <see cref="ItemsSource" /> used to bind to points on the x-axis.
		/// </summary>
		/// <remarks>
		/// This property is only used for data binding.  It does not actually result in any rendering.
		/// <para>This property can be bound to any field in your data source.</para>
		/// <para>This property is applied separately to each <see cref="Series" />.</para>
		/// </remarks>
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
		/// Specifies the path in the <see cref="ItemsSource" /> used to bind to points on the y-axis.
		/// </summary>
		/// <remarks>
		/// This property is only used for data binding.  It does not actually result in any rendering.
		/// <para>This property can be bound to any field in your data source.</para>
		///<para> Specify a comma-separated list to create multiple copies of the <see cref="Series" />, one copy for each path in the list.</para>
		///<para>This property is applied separately to each <see cref="Series" />.</para>
		/// </remarks>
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
		/// Gets or sets the data used to generate the points for the <see cref="Series" />.
		/// </summary>
		/// <remarks>
		/// This property is only used for data binding and does not actually result in any rendering.
		/// <para>This <see cref="ItemsSource" /> is applied separately to each <see cref="Series" />
		/// and defaults to the <see cref="FlexChartBase" /> object's <see cref="FlexChartBase.ItemsSource" />
		/// if it is not set.</para>
		/// </remarks>
		public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the series fill <see cref="ChartStyle"/>.
        /// Includes attributes such as brush, stroke, stroke thickness and so forth.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

		/// <summary>
		/// Gets or sets the alternative fill <see cref="ChartStyle"/>.  
        /// This style is used if <see cref="FlexChart"/> has a chart type that draws a rectangle for points.
		/// </summary>
		public ChartStyle AltStyle
		{
			get { return (ChartStyle)GetValue(AltStyleProperty); }
			set { SetValue(AltStyleProperty, value); }
		}

        /// <summary>
        /// Gets or sets the symbol <see cref="ChartStyle"/>.
        /// </summary>
        public ChartStyle SymbolStyle
        {
            get { return (ChartStyle)GetValue(SymbolStyleProperty); }
            set { SetValue(SymbolStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataLabel"/> used to customize appearance of values displayed on the chart.
        /// </summary>
        public DataLabel DataLabel
        {
            get { return (DataLabel)GetValue(DataLabelProperty); }
            set { SetValue(DataLabelProperty, value); }
        }

		/// <summary>
		/// Gets or sets whether the series takes part in hit testing.
		/// </summary>
		/// <value>True if the series can be hit; otherwise false.</value>
		public bool IsHitTestVisible
        {
			get {	return (bool)GetValue(IsHitTestVisibleProperty);	}
			set {	SetValue(IsHitTestVisibleProperty, value);	}
        }

        /// <summary>
        /// Gets or sets the type of chart that this series uses.
        /// </summary>
        public ChartType ChartType
        {
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets how this series behaves with respect to display and axis range calculations.
        /// </summary>
        public SeriesVisibility Visibility
        {
            get { return (SeriesVisibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shape of symbols that appear on the chart.
        /// </summary>
        /// <remarks>
        /// This property only has an affect when the <see cref="ChartType"/> property is set to ChartType.Line, ChartType.Scatter, ChartType.Area or ChartType.LineSymbols.
        /// </remarks>
        public SymbolMarker SymbolMarker
        {
            get { return (SymbolMarker)GetValue(SymbolMarkerProperty); }
            set { SetValue(SymbolMarkerProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of symbols.
        /// </summary>
        public int SymbolSize
        {
            get { return (int)GetValue(SymbolSizeProperty); }
            set { SetValue(SymbolSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the series.
        /// </summary>
        public string SeriesName
        {
            get { return _seriesName; }
            // An unchanged name is skipped so that repeated assignments do not trigger redraws.
            set
            {
                if (_seriesName != value)
                {
                    _seriesName = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the x-axis used by this series.
        /// </summary>
        [DefaultValue((string)null)]
        public Axis AxisX
        {
            get { return _ax; }
            set
            {
                // An assigned axis takes this series' current ChartType and is forced to
                // AxisType.X. Changing ChartType later does not update it.
                if (_ax != value)
                {
                    _ax = value;
                    if (_ax != null)
                    {
                        _ax.ChartType = ChartType;
                        _ax.AxisType = AxisType.X;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-axis used by this series.
        /// </summary>
        [DefaultValue((string)null)]
        public Axis AxisY
        {
            get { return _ay; }
            set
            {
                if (_ay != value)
                {
                    _ay = value;
                    if (_ay != null)
                    {
                        _ay.ChartType = ChartType;
                        _ay.AxisType = AxisType.Y;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the chart that contains this series.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue((string)null)]
        public IChart Chart
        {
            get { return _chart; }
            set
            {
                // The DataLabel's Chart must follow the series' Chart. OnDataLabelChanged covers
                // the opposite order, when the label is assigned after the chart.
                if (_chart != value)
                {
                    _chart = value;
                    if (this.DataLabel != null)
                    {
                        this.DataLabel.Chart = _chart as FlexChartBase;
                    }
                }
            }
        }

		/// <summary>
		/// Gets or sets the name of the staking group.
		/// </summary>
		/// <remarks>
		/// For example, given four series, Sales, Common Costs, Discount, and Profit, and an intent to stack Sales with Common Costs, and Discount with Profit,
		/// set the <see cref="Series.StackingGroup" /> property of the Sales series to 1 and the Common Costs series to <c>-1</c>.
		/// Then, set the StackingGroup property of the Discount series to 2, and the Profit group to <c>-2</c>. The values of 1, <c>-1</c>, 2, and <c>-2</c> are used in
		/// passing the relationship between series. However, they are just for grouping the staking chart and do not participate in actual values,
		/// so there is no need to specify specific values. 1 and <c>-1</c> can be 2 and <c>-2</c>; 2 or -1.
		/// </remarks>
		[DefaultValue(0)]
		public int StackingGroup
        {
            get { return (int)GetValue(StackingGroupProperty); }
            set { SetValue(StackingGroupProperty, value); }
        }

        /// <summary>
        /// Gets or sets the legend group of series.
        /// </summary>
        /// <remarks>
        /// Commonly used for the Histogram chart, there are at least two series in the Histogram chart, one is for showing the distribution series and the other is for showing the fitted normal distribution. Just set the same name for the Legend group of the two series, then the two series will show as one item in the legend.
        /// </remarks>
        [DefaultValue("")]
        public string LegendGroup
        {
            get { return (string)GetValue(LegendGroupProperty); }
            set { SetValue(LegendGroupProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tooltip text for this series.
        /// </summary>
        public string Tooltip
        {
            get { return (string)GetValue(TooltipProperty); }
            set { SetValue(TooltipProperty, value); }
        }

        /// <summary>
        /// Returns a string that represents the current series.
        /// </summary>
        /// <returns>A string that represents the current series.</returns>
        public override string ToString()
        {
            return SeriesName;
        }

        #endregion Dependency properties

        #region Event handlers

        /// <summary>
        /// This event is raised when a series property changes.
        /// </summary>
        /// <param name="obj">The object on which the event occurred.</param>
        /// <param name="args">The event data.</param>
        protected static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The cast assumes the callback is only registered on Series properties, so obj is
            // never null here.
            Series s = obj as Series;
            // Source and binding changes go through HandleItemsSourceChanged so the bound arrays
            // drop a source that has become null. Other properties only redraw.
            if (args.Property == ItemsSourceProperty || args.Property == BindingProperty)
            {
                s.HandleItemsSourceChanged();
            }
            else
            {
                s.Invalidate();
            }
        }

        /// <summary>
        /// This event is raised when the DataLabel property changes.  The <see cref="FlexChartBase"/> is set as the Chart property of the DataLabel.
        /// </summary>
        /// <param name="obj">The object on which the event occurred.</param>
        /// <param name="args">The event data.</param>
        protected static void OnDataLabelChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Series s = obj as Series;
            if (s.DataLabel != null)
            {
                s.DataLabel.Chart = s.Chart as FlexChartBase;
            }
            s.Invalidate();
        }

        /// <summary>
        /// This event is raised when the visiblity property changes.  The <see cref="FlexChart.OnSeriesVisiblityChanged"/> method is called if this a FlexChart object.
        /// </summary>
        /// <param name="obj">The object on which the event occurred.</param>
        /// <param name="args">The event data.</param>
        protected static void OnVisiblityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            Series s = obj as Series;
            // The chart is told about the visibility change before redrawing, so the change is
            // handled before the new layout.
            C1FlexChart fc = s.Chart as C1FlexChart;
            if (fc != null)
            {
                fc.OnSeriesVisiblityChanged(s);
            }
            s.Invalidate();
        }

        #endregion Event handlers

        #region ISeries members

        IAxis ISeries.AxisX
        {
            get { return _ax; }
        }

        IAxis ISeries.AxisY
        {
            get { return _ay; }
        }

		/// <summary>
		/// Returns null when ChartType was never set locally, so the chart's own type can apply.
		/// </summary>
		ChartType? ISeries.ChartType
		{
			get
			{
				return GetChartType();
			}
			set
			{
				if (value.HasValue)
				{
					this.ChartType = value.Value;
				}
			}
		}

		string ISeries.Name
		{
			get
			{
				return this.SeriesName;
			}
			set
			{
				this.SeriesName = value;
			}
		}

        object ISeries.DataSource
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

        /// <summary>
        /// A plain series always shows exactly one legend entry, so the index arguments below are
        /// ignored.
        /// </summary>
        int ISeries.GetLegendItemLength()
        {
            return 1;
        }

        string ISeries.GetLegendItemName(int index)
        {
            return this.SeriesName;
        }

        string ISeries.GetLegendItemGroup(int index)
        {
            return this.LegendGroup;
        }

        object ISeries.GetLegendItemImageSource(int index, ref _Size imageSize)
        {
            return null;
        }

        _Style ISeries.GetLegendItemStyle(int index)
        {
            return GetStyle();
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            return this.GetStyle(name);
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            this.SetStyle(style, name);
        }

		/// <summary>
		/// Gets item at the specified index.
		/// </summary>
		/// <param name="index">The index of item.</param>
		/// <returns>
		/// Item if found; otherwise null.
		/// </returns>
		protected virtual object GetItem(int index)
		{
			// When grouping is active, indexes refer to the regrouped data, not the original
			// source. A negative index is not guarded.
			IList list = (GroupInfo != null && GroupInfo.Data != null ) ? GroupInfo.Data as IList : this.ActualItemsSource as IList;
			if (list != null && index < list.Count)
			{
				return list[index];
			}
			return null;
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

		object ISeries.GetItem(int i)
		{
			return GetItem(i);
		}

        object IValueProvider.GetValue(string name)
        {
            // "IsHitTestVisible" is the only name this provider answers; every other name yields
            // null.
            if (name == "IsHitTestVisible")
            {
                return IsHitTestVisible;
            }
            return null;
        }

        /// <summary>
        /// This function is called after the rendering a symbol on the chart.
        /// </summary>
        /// <param name="engine">The <see cref="IRenderEngine"/> that renders the chart.</param>
        /// <param name="i">The index in <see cref="FlexChartBase.ItemsSource"/> of item.</param>
        /// <param name="x">The x-coordinate of symbol.</param>
        /// <param name="y">The y-coordinate of symbol.</param>
        protected virtual void OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            if (SymbolRendered != null)
            {
                RenderSymbolEventArgs args = new RenderSymbolEventArgs(engine, this, i, new Point(x, y));
                SymbolRendered(this, args);
            }
        }

        /// <summary>
        /// This function is called before the rendering a symbol on the chart.
        /// </summary>
        /// <param name="engine">The <see cref="IRenderEngine"/> that renders the chart.</param>
        /// <param name="i">The index in <see cref="FlexChartBase.ItemsSource"/> of item.</param>
        /// <param name="x">The x-coordinate of symbol.</param>
        /// <param name="y">The y-coordinate of symbol.</param>
        /// <returns>True if the symbol should be rendered; otherwise false.</returns>
        protected virtual bool OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
        {
            if (SymbolRendering != null)
            {
                RenderSymbolEventArgs args = new RenderSymbolEventArgs(engine, this, i, new Point(x, y));
                SymbolRendering(this, args);
                // A handler cancels default drawing by setting Cancel. Without handlers, the
                // symbol is always drawn.
                return !args.Cancel;
            }
            return true;
        }

        /// <summary>
        /// This function is called before the rendering of the chart.
        /// </summary>
        /// <param name="engine">The <see cref="IRenderEngine"/> that renders the chart.</param>
        /// <returns>True if the chart should be rendered; otherwise false.</returns>
        protected virtual bool OnRendering(IRenderEngine engine)
        {
            return true;
        }

        /// <summary>
        /// This function is called after the rendering of the chart.
        /// </summary>
        /// <param name="engine">The <see cref="IRenderEngine"/> that renders the chart.</param>
        protected virtual void OnRendered(IRenderEngine engine)
        {
        }

        bool ISeries.OnRendering(IRenderEngine engine)
        {
            return OnRendering(engine);
        }

        void ISeries.OnRendered(IRenderEngine engine)
        {
            OnRendered(engine);
        }

		/// <summary>
		/// Returns the extended value range of the items if any; otherwise, returns null.
		/// </summary>
		/// <param name="currentRect">The current <see cref="_Rect" /> value range of items to extend.</param>
		/// <returns>The extended value range of the items.</returns>
		protected virtual _Rect? GetDataRect(_Rect currentRect)
        {
            return null;
        }

		/// <summary>
		/// Returns the extended value range of the items if any; otherwise, returns null.
		/// </summary>
		/// <param name="currentRect">The current <see cref="_Rect" /> value range of items to extend.</param>
		/// <returns>The extended value range of the items.</returns>
		_Rect? ISeries.GetDataRect(_Rect currentRect)
        {
            return GetDataRect(currentRect);
        }

		IDataLabel ISeries.DataLabel
		{
			get
			{
                return DataLabel;
			}
		}

		/// <summary>
		/// Checks to see if there are event handlers for the <see cref="SymbolRendered"/> or <see cref="SymbolRendering"/> events.
		/// </summary>
		protected virtual bool HasCustomSymbol
        {
            // When neither event has handlers, the renderer can skip the per-symbol callbacks.
            get { return SymbolRendering != null || SymbolRendered != null; }
        }
        #endregion

        #region Support methods

        private object GetActualItemsSource()
		{
			if (ItemsSource == null)
			{
				
				// The ItemsSource binding may not have resolved yet, for example before the series
				// is in the visual tree. It is then evaluated against the chart's DataContext
				// through a temporary proxy.
				Windows.UI.Xaml.Data.BindingExpression bindingExpression = this.ReadLocalValue(ItemsSourceProperty) as Windows.UI.Xaml.Data.BindingExpression;
				if (bindingExpression != null)
				{
					// This assumes ActualChart is non-null; a series with no C1FlexChart host
					// throws here.
					object ctx = ActualChart.DataContext;
					DataBindingProxy proxy = new DataBindingProxy();
					proxy.DataContext = ctx;
					return proxy.GetValue(bindingExpression.ParentBinding);
				}
				// The source falls back to the chart's ItemsSource, then to the chart's
				// DataContext.
				return ActualChart.ItemsSource == null ? this.ActualChart.DataContext : ActualChart.ItemsSource;
			}
			return ItemsSource;
		}

		/// <summary>
		/// An empty series binding inherits the chart's Binding, and is empty when there is no
		/// chart.
		/// </summary>
		protected string ActualBinding
		{
			get
			{
				if (string.IsNullOrEmpty(this.Binding))
				{
					if (ActualChart != null)
					{
						return ActualChart.Binding;
					}
					else
					{
						return string.Empty;
					}
				}
				return this.Binding;
			}
		}

		protected string ActualBindingX
		{
			get
			{
				if (string.IsNullOrEmpty(this.BindingX))
				{
					if (ActualChart != null)
					{
						return ActualChart.BindingX;
					}
					else
					{
						return string.Empty;
					}
				}
				return this.BindingX;
			}
		}

		protected object ActualItemsSource
		{
			get
			{
				return GetActualItemsSource();
			}
		}

		protected C1FlexChart ActualChart
		{
			get
			{
				return (this.Chart as C1FlexChart);
			}
		}

		virtual protected string[] MemberPaths
		{
			get
			{
				// A Histogram series with no Binding uses its X path as the value path.
				string strb = ActualBinding;
				string strx = ActualBindingX;
				if (string.IsNullOrEmpty(strb) && GetChartType() == ChartType.Histogram)
				{
					strb = strx;
				}
				if (string.IsNullOrEmpty(strb))
				{
					return null;
				}
				// The result has the X path first, then the Binding paths. For example, with
				// BindingX "Date" and Binding "High,Low", the split gives ["Date","High","Low"],
				// which is reordered to ["High","Date","Low"].
				string[] paths = ((string.IsNullOrEmpty(strx) ? string.Empty : strx) + "," + (string.IsNullOrEmpty(strb) ? string.Empty : strb)).Split(',');
				// Defensive check: the concatenation above always contains a comma, so the split
				// yields at least two entries.
				if (paths.Length < 2)
				{
					return null;
				}
				// Index 0 must hold the first Y path and index 1 the X path; GetValues callers
				// rely on this order.
				string temp = paths[0];
				paths[0] = paths[1];
				paths[1] = temp;
				return paths;
			}
		}

		/// <summary>
		/// Gets the actual chart type for this series.  This is typically the ChartType property.
		/// It is overridden by some series classes.
		/// </summary>
		/// <returns>The <see cref="ChartType" /> that this series actually uses for rendering.</returns>
		protected virtual ChartType? GetChartType()
		{
			// Reading the local value separates "never set" from the Column default that the
			// getter would return.
			if (this.ReadLocalValue(Series.ChartTypeProperty) == DependencyProperty.UnsetValue)
			{
				return null;
			}
			return this.ChartType;
		}

		/// <summary>
		/// Sets the specified <see cref="ChartStyle" /> to the property for the name.
		/// </summary>
		/// <param name="style">The <see cref="_Style" /> value that includes attributes such as stroke, strokeThickness, and symbolStrokeWidth.</param>
		/// <param name="name">"AltStyle" to set <see cref="AltStyle"/>, "Symbol" to set <see cref="SymbolStyle"/>, any other value to set <see cref="Style"/>.</param>
		protected virtual void SetStyle(_Style style, string name)
		{
			// A null style clears the targeted property. Any name that is not recognized targets
			// Style.
			var chartStyle = style != null ? new ChartStyle(style) : null;
			if (name == "AltStyle")
				this.AltStyle = chartStyle;
			else if (name == "Symbol")
				this.SymbolStyle = chartStyle;
			else
				this.Style = chartStyle;
		}

		/// <summary>
		/// Gets the specified <see cref="_Style" /> property's attribute value for the name.
		/// </summary>
		/// <param name="name">"AltStyle" to get <see cref="AltStyle"/>, "Symbol" to get <see cref="SymbolStyle"/>, any other value to get <see cref="Style"/>.</param>
		/// <returns>The <see cref="_Style" /> that includes details of attributes such as stroke and strokeThickness.</returns>
		protected virtual _Style GetStyle(string name = null)
		{
			if (name == "AltStyle")
				return this.AltStyle?.ToStyle();
			// A missing SymbolStyle falls back to Style, but a missing AltStyle returns null
			// without falling back.
			if(name == "Symbol" && SymbolStyle != null)
				return SymbolStyle.ToStyle();
			if (this.Style != null)
				return this.Style.ToStyle();
			// With no style set, the default has a stroke thickness of 1.
			return new _Style() { StrokeThickness = 1 };
		}

		protected virtual void OnItemsSourceChanged()
        {
            // An open tooltip may describe a point that no longer exists, so it is closed before
            // redrawing.
            if (ActualChart != null && ActualChart.ToolTip != null)
            {
                ActualChart.ToolTip.IsOpen = false;
            }
            this.Invalidate();
        }

		internal void HandleItemsSourceChanged()
        {
            // Clearing the source also retargets the collection helper, so the old collection
            // stops raising change notifications.
            if (_boundSeriesArray != null && ActualItemsSource == null)
            {
                _boundSeriesArray.ItemsSource = null;
            }
            this.OnItemsSourceChanged();
        }

        #endregion 

        #region IDisposable Members

        /// <summary>
        /// Perform application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (_boundSeriesArray != null)
            {
                // Disposing detaches the collection-change handler from the bound source.
                _boundSeriesArray.Dispose();
                _boundSeriesArray = null;
            }
        }
        #endregion
    }
}
