using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.JsonNet;
#pragma warning disable 1591

namespace C1.Web.Mvc
{
	/// <summary>
	/// The C1FlexChart control displays bar, line, area and scatter charts.
	/// </summary>
	/// <typeparam name="T">The type of the item bound to the control.</typeparam>
	public class FlexChart<T> : FlexChartCore<T>, ISupportUpdater
	{

		/// <summary>
		/// Created on first read of Options, so the field stays null until something asks for the
		/// extra options.
		/// </summary>
		private ExtraOptions _options;
		private AnnotationLayer<T> _annotationLayer;
		private RangeSelector<T> _rangeSelector;

		private LineMarker<T> _lineMarker;

		private ExtraOptions _GetOptions()
		{
			return _options ?? (_options = new ExtraOptions());
		}

		/// <summary>
		/// Options is serialized only when it differs from its defaults; reading Options here
		/// creates the instance if needed.
		/// </summary>
		private bool _ShouldSerializeOptions()
		{
			return !Options.IsDefault;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexChart{T}"/> class.
		/// </summary>
		public FlexChart()
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the type of the chart.
		/// </summary>		
		public ChartType ChartType { get; set; }

		/// <summary>
		/// Gets or sets how to stack series in a bar or area chart.
		/// </summary>		
		public Stacking Stacking { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates whether the chart is rotated.
		/// </summary>		
		public bool Rotated { get; set; }

		/// <summary>
		/// Gets the <see cref="ExtraOptions"/> that represents extra chart options.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public ExtraOptions Options
		{
			get
			{
				return _GetOptions();
			}
		}

		// internal for TagHelper, not for serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOptions()
		{
			return _ShouldSerializeOptions();
		}
		/// <summary>
		/// Extends the base list of client events, so the base events come first and the series
		/// visibility event is appended after them.
		/// </summary>
		protected override List<ClientEvent> CreateClientEvents()
		{
			List<ClientEvent> _events = base.CreateClientEvents();

			_events.Add(new ClientEvent("OnClientSeriesVisibilityChanged"));

			return _events;
		}

		/// <summary>
		/// Gets the type of the control.
		/// </summary>
		[C1Ignore]
		public override ChartControlType ControlType
		{
			get
			{
				return ChartControlType.FlexChart;
			}
		}

		[C1HtmlHelperBuilderName("AddAnnotationLayer")]
		[C1HtmlHelperConverter(typeof(AnnotationLayerHtmlHelperConverter))]
		[C1TagHelperIsAttribute(false)]
		public AnnotationLayer<T> AnnotationLayer
		{
			get
			{
				// The layer is created lazily and given this chart as its owner, so every read
				// returns the same instance.
				return _annotationLayer ?? (_annotationLayer = new AnnotationLayer<T>(this));
			}
		}

		[Browsable(false)]
		[C1Ignore]
		public bool UseRangeSelector { get; set; }

		[C1HtmlHelperBuilderName("AddRangeSelector")]
		[C1TagHelperIsAttribute(false)]
		public RangeSelector<T> RangeSelector
		{
			get
			{
				return _rangeSelector ?? (_rangeSelector = new RangeSelector<T>(this));
			}
		}

		[Browsable(false)]
		[C1Ignore]
		public bool UseLineMarker { get; set; }

		[C1HtmlHelperBuilderName("AddLineMarker")]
		[C1TagHelperIsAttribute(false)]
		public LineMarker<T> LineMarker
		{
			get
			{
				return _lineMarker ?? (_lineMarker = new LineMarker<T>(this));
			}
		}

		/// <summary>
		/// The line marker is written out only when UseLineMarker is set, whatever its own settings
		/// are.
		/// </summary>
		public bool ShouldSerializeLineMarker()
		{
			return UseLineMarker;
		}

		public bool ShouldSerializeRangeSelector()
		{
			return UseRangeSelector;
		}

		/// <summary>
		/// An annotation layer with no items is never written out; reading AnnotationLayer here
		/// creates it if needed.
		/// </summary>
		public bool ShouldSerializeAnnotationLayer()
		{
			return AnnotationLayer.Items.Count != 0;
		}

		/// <summary>
		/// Runs the base preparation first so that the items source read URL is set before the
		/// series are adjusted.
		/// </summary>
		public override void BeforeSerialize()
		{
			base.BeforeSerialize();
			// A chart bound to an entity set with no series gets one default series, so the
			// generated markup always has at least one series to bind.
			if (!string.IsNullOrEmpty(EntitySetName) && Series.Count == 0)
			{
				Series.Add(new ChartSeries<T>());
			}
			// The index counts every series, not only function series, so a function name reflects
			// the series position; for example a YFunctionSeries third in the list on chart "c1"
			// gets "c1_YFunctionSeries_Func2".
			int index = 0;
			foreach (ChartSeriesBase<T> seriesitem in Series)
			{
				// The type checks are against the chart's own model type, so a function series of
				// this chart matches its branch and gets its names.
				if ((object)seriesitem is YFunctionSeries<T>)
				{
					((object)seriesitem as YFunctionSeries<T>).Func = Id + "_YFunctionSeries_Func" + index;
				}
				else if ((object)seriesitem is ParametricFunctionSeries<T>)
				{
					((object)seriesitem as ParametricFunctionSeries<T>).XFunc = Id + "_ParametricFunctionSeries_XFunc" + index;
					((object)seriesitem as ParametricFunctionSeries<T>).YFunc = Id + "_ParametricFunctionSeries_YFunc" + index;
				}
				index++;
			}

			// Line marker client settings are refreshed only when the marker is in use; otherwise
			// whatever values they hold stay as they are.
			if (UseLineMarker)
			{
				// The content function name is derived from the chart Id, so a marker on chart
				// "c1" gets "c1LineMarkerContent", or null when content is hidden.
				LineMarker.Content = LineMarker.ShowContent ? Id + "LineMarkerContent" : null;

				if (LineMarker.ListenPositionChangedEvent)
				{
					LineMarker.OnClientPositionChanged = GetClientEventName("lineMarker_positionChanged");
				}
				else
				{
					// Cleared so that a handler name left from an earlier pass is not written once
					// listening is turned off.
					LineMarker.OnClientPositionChanged = null;
				}
			}

			if (UseRangeSelector)
			{
				if (RangeSelector.ListenRangeChangedEvent)
				{
					RangeSelector.OnClientRangeChanged = GetClientEventName("rangeSelector_rangeChanged");
				}
				else
				{
					// Cleared so that a handler name left from an earlier pass is not written once
					// listening is turned off.
					RangeSelector.OnClientRangeChanged = null;
				}
			}
		}
		/// <summary>
		/// Get the parsed setting
		/// </summary>
		[C1Ignore]
		[Browsable(false)]
		public MVCControl ParsedSetting { get; set; }
	}

	/// <summary>
	/// Contains functionality common to chart controls.
	/// </summary>
	/// <typeparam name="T">The type of the item bound to the control.</typeparam>
	public abstract class FlexChartBase<T> : ItemsBoundControl<T>, IExtendable
	{
		private ChartLegend _legend;
		private TitleStyle _headerStyle;
		private TitleStyle _footerStyle;
		private ChartTooltip _tooltip;

		private IList<Extender> _extenders;

		// under use for multiple series
		private List<string> _fieldNames;
		private ChartAnimation<T> _animation;

		/// <summary>
		/// Gets or sets the data point selection index for designer.
		/// </summary>
		[C1Ignore]
		public abstract int DesignSelectionIndex { get; set; }

		/// <summary>
		/// Gets the type of the control.
		/// </summary>
		[C1Ignore]
		public abstract ChartControlType ControlType { get; }

		private ChartLegend _GetLegend()
		{
			return _legend ?? (_legend = new ChartLegend());
		}

		private bool _ShouldSerializeLegend()
		{
			return !Legend.IsDefault;
		}

		private TitleStyle _GetHeaderStyle()
		{
			return _headerStyle ?? (_headerStyle = new TitleStyle());
		}

		private TitleStyle _GetFooterStyle()
		{
			return _footerStyle ?? (_footerStyle = new TitleStyle());
		}

		private ChartTooltip _GetTooltip()
		{
			return _tooltip ?? (_tooltip = new ChartTooltip());
		}

		/// <summary>
		/// Gets or sets a value indicating the palette of colors to be used for displaying multiple series.
		/// </summary>		
		[C1Ignore]
		public virtual IEnumerable<Color> Palette { get; set; }

		/// <summary>
		/// Gets the extenders of MVC control.
		/// </summary>
		[C1.JsonNet.Ignore]
		public IList<Extender> Extenders
		{
			get
			{
				return _extenders ?? (_extenders = new List<Extender>());
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexChartBase{T}"/> class.
		/// </summary>
		protected FlexChartBase()
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the text displayed in the chart footer.
		/// </summary>		
		public string Footer { get; set; }

		/// <summary>
		/// Gets or sets the text displayed in the chart header.
		/// </summary>		
		public string Header { get; set; }

		/// <summary>
		/// Gets or sets the name of a custom function to format item elements for display.
		/// </summary>		
		[C1HtmlHelperConverter(typeof(ChartItemFormatterConverter))]
		[C1TagHelperConverter(typeof(ChartItemFormatterConverter))]
		public virtual string ItemFormatter { get; set; }

		/// <summary>
		/// Gets the legend of the chart.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public virtual ChartLegend Legend
		{
			get
			{
				return _GetLegend();
			}
		}

		// internal for TagHelper, not for serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLegend()
		{
			return _ShouldSerializeLegend();
		}

		/// <summary>
		/// Gets or sets the margins around the plot area of the chart.
		/// </summary>
		[C1Ignore]
		public string PlotMargin { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether data points can be selected.
		/// </summary>
		public virtual Chart.SelectionMode SelectionMode { get; set; }

		/// <summary>
		/// Gets or sets the name of the function to call when the chart rendered on client side.
		/// </summary>
		public string OnClientRendered { get; set; }
		/// <summary>
		/// Gets or sets the name of the function to call when the chart is rendering on client side.
		/// </summary>		
		public string OnClientRendering { get; set; }

		/// <summary>
		/// Gets the <see cref="TitleStyle"/>, specified the style for the header of the chart.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public TitleStyle HeaderStyle
		{
			get
			{
				return _GetHeaderStyle();
			}
		}

		/// <summary>
		/// Gets the <see cref="TitleStyle"/>, specified the style for the footer of the chart.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public TitleStyle FooterStyle
		{
			get
			{
				return _GetFooterStyle();
			}
		}

		/// <summary>
		/// Gets or sets the name of the function to call when the data point selection is changed via client side.
		/// </summary>
		public virtual string OnClientSelectionChanged { get; set; }

		/// <summary>
		/// Gets the <see cref="ChartTooltip"/>, specified the tooltip when mouse over the data point on the chart.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public ChartTooltip Tooltip
		{
			get
			{
				return _GetTooltip();
			}
		}

		/// <summary>
		/// Header and footer sections are rebuilt on every call, replacing any sections created
		/// before.
		/// </summary>
		public override void InitControl()
		{
			base.InitControl();
			HeaderSection = new HeaderSection<T>(this);
			FooterSection = new FooterSection<T>(this);
		}

		/// <summary>
		/// This list starts the chain of client events; derived classes add theirs to what this
		/// returns.
		/// </summary>
		protected override List<ClientEvent> CreateClientEvents()
		{
			return new[] { "ItemFormatter",
				"OnClientSelectionChanged",
				"OnClientGotFocus",
				"OnClientLostFocus",
				"OnClientRendered",
				"OnClientRendering" }.Select(e => new ClientEvent(e)).ToList();
		}

		/// <summary>
		/// Palettes of chart series.
		/// </summary>		
		[DefaultValue(Palettes.Standard)]
		[DisplayName("Palette")]
		[C1HtmlHelperConverter(typeof(PalettesConverter))]
		[C1TagHelperConverter(typeof(PalettesConverter))]
		[C1HtmlHelperBuilderName("Palette")]
		[C1TagHelperName("Palette")]
		public Palettes PredefinedPalette { get; set; }

		/// <summary>
		/// Gets or sets whether the control will remote bind.
		/// </summary>
		[C1Ignore]
		public bool UseRemoteBind
		{
			get;
			set;
		}

		protected override void OnSelectedModelTypeChanged(EventArgs args)
		{
			base.OnSelectedModelTypeChanged(args);

			// A new list replaces the old one, so field names from a previously selected model
			// type never remain; with no model properties the list is empty, not null.
			_fieldNames = new List<string>();
			if (SelectedModelProperties != null)
			{
				SelectedModelProperties.ToList().ForEach(p => { _fieldNames.Add(p.Name); });
			}
		}

		/// <summary>
		/// Gets or sets the fields name of the data item.
		/// </summary>
		[C1Ignore]
		public List<string> FieldNames
		{
			get
			{
				return _fieldNames;
			}
		}

		/// <summary>
		/// Gets or sets whether to show the animation when the chart is rendering.
		/// </summary>
		[C1Ignore]
		public bool ShowAnimation { get; set; }

		/// <summary>
		/// Gets the animation.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		[C1HtmlHelperBuilderName("ShowAnimation")]
		public ChartAnimation<T> Animation
		{
			get
			{
				return _animation ?? (_animation = new ChartAnimation<T>(this));
			}
		}

		/// <summary>
		/// Gets the header section.
		/// </summary>
		/// <value>
		/// The header section.
		/// </value>
		[C1Ignore]
		public Section<T> HeaderSection { get; private set; }

		/// <summary>
		/// Gets the footer section.
		/// </summary>
		/// <value>
		/// The footer section.
		/// </value>
		[C1Ignore]
		public Section<T> FooterSection { get; private set; }

		// internal for TagHelper, not for serialization
		public bool ShouldSerializeAnimation()
		{
			return ShowAnimation;
		}

		public override void BeforeSerialize()
		{
			base.BeforeSerialize();
			// A read action URL is set only for remote binding to an entity set; for chart "c1" it
			// is "c1_Read".
			if (!string.IsNullOrEmpty(EntitySetName) && UseRemoteBind)
			{
				ItemsSource.ReadActionUrl = Id + "_Read";
			}
		}
	}


	/// <summary>
	/// Contains functionality common to <see cref="FlexChart{T}"/> and <see cref="FlexRadar{T}"/> objects.
	/// </summary>
	/// <typeparam name="T">The type of the item bound to the control.</typeparam>
	public abstract class FlexChartCore<T> : FlexChartBase<T>, IAnimatable
	{
		private ChartAxis<T> _axisX;
		private ChartAxis<T> _axisY;

		private DataLabel _dataLabel;

		private List<ChartSeriesBase<T>> _series;
		private List<PlotArea> _plotareas;

		private ChartAxis<T> _GetAxisX()
		{
			// The second argument tells the axis whether it is the X axis; the same flag is passed
			// to IsDefault when deciding serialization.
			return _axisX ?? (_axisX = new ChartAxis<T>(this, true));
		}

		private bool _ShouldSerializeAxisX()
		{
			return !AxisX.IsDefault(true);
		}

		private ChartAxis<T> _GetAxisY()
		{
			return _axisY ?? (_axisY = new ChartAxis<T>(this, false));
		}

		private bool _ShouldSerializeAxisY()
		{
			return !AxisY.IsDefault(false);
		}

		private DataLabel _GetDataLabel()
		{
			return _dataLabel ?? (_dataLabel = new DataLabel());
		}

		private IList<ChartSeriesBase<T>> _GetSeries()
		{
			return _series ?? (_series = new List<ChartSeriesBase<T>>());
		}
		private IList<PlotArea> _GetPlotAreas()
		{
			return _plotareas ?? (_plotareas = new List<PlotArea>());
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexChartCore{T}"/> class.
		/// </summary>
		protected FlexChartCore()
		{
			Initialize();
		}

		private void Initialize()
		{
			// Svg is set here so that the initial value matches the DefaultValue attribute on
			// RenderEngine.
			RenderEngine = RenderEngine.Svg;
		}

		/// <summary>
		/// Gets the X axis of the chart.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public ChartAxis<T> AxisX
		{
			get
			{
				return _GetAxisX();
			}
		}
		// internal for TagHelper, not for serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisX()
		{
			return _ShouldSerializeAxisX();
		}

		/// <summary>
		/// Gets the Y axis of the chart.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public ChartAxis<T> AxisY
		{
			get
			{
				return _GetAxisY();
			}
		}

		// internal for TagHelper, not for serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisY()
		{
			return _ShouldSerializeAxisY();
		}

		/// <summary>
		/// Gets or sets the name of the property that contains the X
		/// data for scatter charts.
		/// </summary>
		public string BindingX { get; set; }

		/// <summary>
		/// Gets or sets the size of the symbols representing the data points of the chart, in pixels.
		/// </summary>
		public float SymbolSize { get; set; }

		/// <summary>
		/// Gets or sets a value that determines whether to interpolate null values in the data.
		/// </summary>
		/// <remarks>
		/// By default, the property is <c>false</c>; missing values are plotted as gaps in the line.
		/// </remarks>
		public bool InterpolateNulls { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates whether the user can toggle the visibility of a 
		/// series by clicking its legend entry. 
		/// </summary>
		public bool LegendToggle { get; set; }

		/// <summary>
		/// Gets the chart series definition.
		/// </summary>
		[C1HtmlHelperCollectionItemConverter(typeof(SeriesItemHtmlHelperConverter))]
		[C1TagHelperIsAttribute(false)]
		[C1TagHelperCollectionItemConverter(typeof(SeriesItemTagHelperConverter))]
		public IList<ChartSeriesBase<T>> Series
		{
			get
			{
				return _GetSeries();
			}
		}

		/// <summary>
		/// Gets or sets the name of the function to call when the series visibility is changed via client side.
		/// </summary>
		public string OnClientSeriesVisibilityChanged { get; set; }

		/// <summary>
		/// Gets the <see cref="DataLabel"/> that specifies format and position of the data labels.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public DataLabel DataLabel
		{
			get
			{
				return _GetDataLabel();
			}
		}

		///<summary>
		///Gets or sets the index of the selected data points on the chart.
		///</summary>
		public int? SelectionIndex { get; set; }

		/// <summary>
		/// Gets the chart plot areas definition.
		/// </summary>
		[Json("_plotAreas")]
		[C1TagHelperIsAttribute(false)]
		public IList<PlotArea> PlotAreas
		{
			get
			{
				return _GetPlotAreas();
			}
		}
		/// <summary>
		/// Gets or sets a string that specifies how to bind the chart to a data source.
		/// </summary>
		public string Binding
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value that indicates which rendering engine to use to draw the control.
		/// </summary>
		/// <remarks>
		/// By default all controls render in SVG format, to support the widest possible 
		/// range of devices. This format provides the best possible quality on desktop 
		/// browsers, but is not supported by older browsers such as IE8. It also does 
		/// not work in WebViews hosted on older Android devices. Applications that use 
		/// these features may not display SVG content.
		/// To address this issue, all controls can be configured to render in Canvas 
		/// format instead of SVG. This format is fully compatible with all browsers and 
		/// devices, including mobile devices. It does not provide the same level of 
		/// quality on desktop browsers.
		/// </remarks>
		[DefaultValue(RenderEngine.Svg)]
		public virtual RenderEngine RenderEngine
		{
			get;
			set;
		}

		/// <summary>
		/// Gets if the <see cref="AxisX"/> is set.
		/// </summary>
		[C1Ignore]
		public bool IsAxisXDirty
		{
			get
			{
				return ShouldSerializeAxisX();
			}
		}

		/// <summary>
		/// Gets if the <see cref="AxisY"/> is set.
		/// </summary>
		[C1Ignore]
		public bool IsAxisYDirty
		{
			get
			{
				return ShouldSerializeAxisY();
			}
		}

		/// <summary>
		/// Gets or sets the Binding for the control in design time.
		/// </summary>
		[C1Ignore]
		public virtual string DesignBinding
		{
			// Setting a new value also raises OnBindingInfoChanged; setting the same value raises
			// nothing.
			get
			{
				return Binding;
			}
			set
			{
				if (value != Binding)
				{
					Binding = value;
					OnBindingInfoChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data point selection index for designer.
		/// </summary>
		/// <remarks>Designer properties cannot be nullable, so we implement the property to allow
		/// the designer to retrieve the value.
		/// </remarks>
		[C1Ignore]
		public override int DesignSelectionIndex
		{
			// Null is shown to the designer as 0, and 0 set by the designer is stored as null, so
			// index 0 cannot be held as a real selection through this property.
			get
			{
				return SelectionIndex == null ? 0 : (int)SelectionIndex;
			}
			set
			{
				SelectionIndex = value == 0 ? null : (int?)value;
			}
		}

		public bool ShouldSerializeBinding()
		{
			// At design time Binding is kept whenever it has a value; otherwise it is written only
			// when the chart is also bound to an entity set.
			if (ServiceManager.IsDesignTime) // ensures design time
			{
				//Workaround: Trying to serialize Binding to avoid to lose value 
				// after user delete all series  in design time.
				return !String.IsNullOrEmpty(Binding);
			}
			else
			{
				// Exclude the case that HTML markup mixed database binding and manual binding.
				return !String.IsNullOrEmpty(Binding) && !String.IsNullOrEmpty(EntitySetName);
			}
		}

		public bool ShouldSerializeBindingX()
		{
			// Follows the same rule as ShouldSerializeBinding, applied to BindingX.
			if (ServiceManager.IsDesignTime) // ensures design time
			{
				//Workaround: Trying to serialize BindingX to avoid to lose value 
				// after user delete all series  in design time.
				return !String.IsNullOrEmpty(BindingX);
			}
			else
			{
				// Exclude the case that where HTML markup mixed database binding and manual binding.
				return !String.IsNullOrEmpty(BindingX) && !String.IsNullOrEmpty(EntitySetName);
			}
		}
	}
}
