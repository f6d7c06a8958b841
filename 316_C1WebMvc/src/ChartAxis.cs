using C1.JsonNet;
using System.ComponentModel;
using C1.Web.Mvc.Json;
using System;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Services;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Converters;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a chart axis.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[C1TagHelperConverter(typeof(ChartIItemsSourceBindingHolderConverter))]
	[C1TagHelperName("c1-flex-chart-axis")]
	[C1HtmlHelperConverter(typeof(ChartIItemsSourceBindingHolderConverter))]
	public class ChartAxis<T> : IItemsSourceBindingHolder<T>, IC1Property
	{
		#region Fields
		/// <summary>
		/// Created lazily and only when the axis has an owner; see _GetItemsSource.
		/// </summary>
		private IItemsSource<T> _itemsSource;
		internal FlexChartCore<T> _owner;
		/// <summary>
		/// Read by IsDefault directly, so the LogBase accessors must keep storing into this field.
		/// </summary>
		internal double? _logBase;
		//interior object for code to handle user input
		private AxisData _designMin;
		private AxisData _designMax;
		/// <summary>
		/// Defaults to true so an axis built through the public constructor behaves as a horizontal
		/// axis in the serialization checks.
		/// </summary>
		internal bool _isHorizontal = true;
		#endregion
		#region ctor
		/// <summary>
		/// Initialize runs first; AxisLine is then turned on, which is the horizontal default. The
		/// owner constructor turns it back off for vertical axes.
		/// </summary>
		public ChartAxis()
		{
			this.Initialize();
			this.AxisLine = true;
		}
		
		/// <summary>
		/// Horizontal and vertical axes have different defaults: bottom, outside ticks and axis
		/// line for X; left, major grid and no axis line for Y. The ShouldSerialize checks below
		/// compare against exactly these values.
		/// </summary>
		internal ChartAxis(FlexChartCore<T> owner, bool isHorizontal)
			:this()
		{
			_owner = owner;
			_isHorizontal = isHorizontal;
			if (isHorizontal)
			{
				Position = Position.Bottom;
				MajorTickMarks = AxisTickMark.Outside;
			}
			else
			{
				AxisLine = false;
				Position = Position.Left;
				MajorGrid = true;
			}
		}
		/// <summary>
		/// An axis is written out only when it differs from the default for its orientation, e.g. a
		/// vertical axis at Right is serialized but one at Left is not.
		/// </summary>
		private bool _ShouldSerializePosition()
		{
			return (_isHorizontal && Position != Position.Bottom) || (!_isHorizontal && Position != Position.Left);
		}
		private bool _ShouldSerializeAxisLine()
		{
			// The two orientations have opposite defaults, so false is the non-default value for a
			// horizontal axis and true for a vertical one.
			return (_isHorizontal && AxisLine == false) || (!_isHorizontal && AxisLine == true);
		}

		private bool _ShouldSerializeMajorGrid()
		{
			return (_isHorizontal && MajorGrid) || (!_isHorizontal && MajorGrid == false);
		}

		private bool _ShouldSerializeMajorTickMarks()
		{
			// Tick marks are Outside by default for horizontal axes and None for vertical ones;
			// anything else is serialized.
			return (_isHorizontal && MajorTickMarks != AxisTickMark.Outside) || (!_isHorizontal && MajorTickMarks != AxisTickMark.None);
		}

		/// <summary>
		/// Returns the assigned value for an axis without an owner, so an axis made through the
		/// public constructor has no items source until one is assigned.
		/// </summary>
		private IItemsSource<T> _GetItemsSource()
		{
			if (this._owner == null)
			{
				return this._itemsSource;
			}

			// Created on first read with a null argument and then reused for later reads.
			return this._itemsSource ?? (this._itemsSource = new CollectionViewService<T>(null));
		}

		private void _SetItemsSource(IItemsSource<T> value)
		{
			this._itemsSource = value;
		}

		/// <summary>
		/// Decided by the chosen data context and model types, not by the items source object
		/// itself.
		/// </summary>
		private bool _ShouldSerializeItemsSource()
		{
			return ItemsSourceBinding.IsItemsSourceDirty(this.DbContextType, this.ModelType);
		}

		private double? _GetLogBase()
		{
			return this._logBase;
		}

		private void _SetLogBase(double? value)
		{
			this._logBase = value;
		}
		#endregion
		#region methods
		/// <summary>
		/// True only when every option still holds the default for the given orientation; a caller
		/// can then skip the whole axis.
		/// </summary>
		internal bool IsDefault(bool isHorizontal)
		{
			// The concatenated strings are empty only when all six are null or empty, so one
			// non-empty value makes the axis non-default. MajorUnit and MinorUnit count as unset
			// at 0.
			if (((isHorizontal && Position == Position.Bottom && !MajorGrid && !MinorGrid && MajorTickMarks == AxisTickMark.Outside && AxisLine)
				|| (!isHorizontal && Position == Position.Left && MajorGrid && !MinorGrid && MajorTickMarks == AxisTickMark.None && !AxisLine))
				&& MinorTickMarks == AxisTickMark.None
				&& Min == null
				&& Max == null
				&& !Reversed
				&& MajorUnit == 0
				&& MinorUnit == 0
				&& string.IsNullOrEmpty(Name + Title + Format + ItemFormatter + OnClientRangeChanged + Binding)
				&& Labels
				&& LabelAngle == null
				&& Origin == null
				&& OverlappingLabels == AxisOverlappingLabels.Auto
				&& _logBase == null
				&& PlotAreaIndex == null
				&& !_ShouldSerializeItemsSource()
				)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Called before the orientation-specific defaults in the owner constructor, so those can
		/// override anything set here.
		/// </summary>
		private void Initialize()
		{
			this.Labels = true;
			this.LabelPadding = 2;
		}
		#endregion
		#region options

		/// <summary>
		/// Gets or sets the minimum value for the axis.
		/// </summary>
		[Browsable(false)]
		[C1Description("ChartAxis_Min")]
		public object Min { get; set; }

		/// <summary>
		/// Gets or sets the maximum value for the axis.
		/// </summary>
		[Browsable(false)]
		[C1Description("ChartAxis_Max")]
		public object Max { get; set; }

		/// <summary>
		/// Gets or sets value that indicates whether the axis should be reversed.
		/// </summary>
		[C1Description("ChartAxis_Reversed")]
		public bool Reversed { get; set; }

		/// <summary>
		/// Gets or sets axis position.
		/// </summary>
		/// <remarks>
		/// Each chart uses a default setting as its primary axis position, and with the codes only rendering the true values 
		/// to reduce the page capacity. It means that you do not need to set the Position property explicitly if it's what desired. 
		/// You need to set Position only if you want set a secondary axis and want to set a different 
		/// position for the primary axis.
		/// </remarks>
		[C1Description("ChartAxis_Position")]
		public Position Position { get; set; }

		/// <summary>
		/// Hidden from IntelliSense; the serializer looks these methods up by name, so the name
		/// must keep the ShouldSerialize plus property form.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePosition()
		{
			return _ShouldSerializePosition();
		}

		/// <summary>
		/// Gets or sets desired value for the axis's major unit.
		/// </summary>
		/// <remarks>A positive value that specifies the unit interval in data coordinates for the major ticks. 
		/// If null is assigned, the recommended unit will be calculated based on the plot element length in pixels and the 
		/// length of the longest axis label in pixels.
		/// </remarks>
		[C1Description("ChartAxis_MajorUnit")]
		public double MajorUnit { get; set; }

		/// <summary>
		/// Gets or sets desired value for the axis's minor unit.
		/// </summary>
		/// <remarks> A positive value that specifies the unit interval in data coordinates for the minor ticks. 
		/// If null is assigned, the recommended unit will be calculated based on the plot element length in pixels and the 
		/// length of the longest axis label in pixels.
		/// </remarks>
		[C1Description("ChartAxis_MinorUnit")]
		public double MinorUnit { get; set; }

		/// <summary>
		/// Gets or sets axis name.
		/// </summary>
		/// <remarks>
		/// Name of this axis it could be used to define tick and axis line lengths in CSS pixels. 
		/// For example: ticks:[4,0,5]). 
		/// </remarks>
		[C1Description("ChartAxis_Name")]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets axis title.
		/// </summary>
		/// <remarks>
		/// Having a value set to an empty string or not being set at all will make axis title hidden.
		/// </remarks>
		[C1Description("ChartAxis_Title")]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the format string for the axis labels.
		/// </summary>
		[C1Description("ChartAxis_Format")]
		public string Format { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the chart should display the axis major lines.
		/// </summary>
		[C1Description("ChartAxis_MajorGrid")]
		public bool MajorGrid { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMajorGrid()
		{
			return _ShouldSerializeMajorGrid();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the chart should display the axis major tick marks.
		/// </summary>
		/// <remarks>
		///The tick marks can be added outside the plotting area, inside it, or can cross the axis line. The default is Outside.
		/// </remarks>
		[C1Description("ChartAxis_MajorTickMarks")]
		public AxisTickMark MajorTickMarks { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMajorTickMarks()
		{
			return _ShouldSerializeMajorTickMarks();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the chart should display the axis minor lines.
		/// </summary>
		[C1Description("ChartAxis_MinorGrid")]
		public bool MinorGrid { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the chart should display the axis minor tick marks. 
		/// </summary>
		///<remarks>
		/// The tick marks can be added outside the plotting area, inside it, or can cross the axis line. The default is None.
		///</remarks>
		[C1Description("ChartAxis_MinorTickMarks")]
		public AxisTickMark MinorTickMarks { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the chart should display the axis line.
		/// </summary>
		[C1Description("ChartAxis_AxisLine")]
		public bool AxisLine { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisLine()
		{
			return _ShouldSerializeAxisLine();
		}

		/// <summary>
		/// Gets or sets a value indicating whether  the chart should display the labels of the axis.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("ChartAxis_Labels")]
		public bool Labels { get; set; }

		/// <summary>
		/// Gets or sets rotation angle for axis labels.
		/// </summary>
		/// <remarks>
		/// If null is assigned, the best angle is calculated automatically taking axis length and text sizez into consideration. 
		/// Negative values are acceptable as well as values that do not break normal readability of axes labels. 
		/// Inappropriate values are ignored.
		/// </remarks>
		[C1Description("ChartAxis_LabelAngle")]
		public int? LabelAngle
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating the value at which the axis crosses the other axis.
		/// </summary>
		/// <remarks>
		/// If null is assigned, the value at which the axis crosses the other axis will be calculated automatically, 
		/// corresponding to the minimum value on the axis.
		/// </remarks>
		[C1Description("ChartAxis_Origin")]
		public double? Origin
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether and how overlapping labels are displayed.
		/// </summary>
		[C1Description("ChartAxis_OverlappingLabels")]
		public AxisOverlappingLabels OverlappingLabels{ get; set; }

		/// <summary>
		/// Gets or sets a JavaScript function to format axis labels' text.
		/// </summary>
		[C1Ignore]
		[Browsable(false)]
		public string ItemFormatter { get; set; }

		/// <summary>
		/// Gets or sets the script to run on range changed.
		/// </summary>
		[C1Ignore]
		[Browsable(false)]
		public string OnClientRangeChanged { get; set; }

		/// <summary>
		/// Hidden from the property grid and written through the Bind builder method rather than as
		/// a tag attribute.
		/// </summary>
		[Browsable(false)]
		[C1HtmlHelperConverter(typeof(ChartIItemsSourceBindingHolderItemsSourceHtmlHelperConverter))]
		[C1TagHelperIsAttribute(false)]
		[C1HtmlHelperBuilderName("Bind")]
		public IItemsSource<T> ItemsSource
		{
			get { return this._GetItemsSource(); }
			set { this._SetItemsSource(value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsSource()
		{
			return _ShouldSerializeItemsSource();
		}
		/// <summary>
		/// Gets or sets a binding information.
		/// </summary>
		[C1Description("ChartAxis_Binding")]
		[TypeConverter(typeof(BindingConverter))]
		public string Binding { get; set; }

		/// <summary>
		/// Gets or sets logarithm base for the logarithmic axis.
		/// </summary>
		[C1Description("ChartAxis_LogBase")]
		public double? LogBase
		{
			get { return _GetLogBase(); }
			set { _SetLogBase(value); }
		}

		/// <summary>
		/// Gets or sets label alignment related with plotting area. 
		/// </summary>
		[C1Description("ChartAxis_LabelAlign")]
		public string LabelAlign { get; set; }

		/// <summary>
		/// Serialized under the name _plotAreaIndex instead of the default name.
		/// </summary>
		[Json("_plotAreaIndex")]
		[C1Description("ChartAxis_PlotAreaIndex")]
		public int? PlotAreaIndex { get; set; }
		#endregion
		#region object model

		/// <summary>
		/// Gets or sets the distance between axis's text labels and the axis line.
		/// </summary>
		[C1Ignore]
		[DefaultValue(2)]
		[Browsable(false)]
		public int LabelPadding { get; set; }

		/// <summary>
		/// Gets or sets a Type object that represents the items contained in the data list. 
		/// </summary>
		/// <remarks>
		/// Setting this property explicitly is required if items class defined in scaffolded project.
		/// Otherwise it's optional.
		/// </remarks>
		[TypeConverter(typeof(ModelTypeConverter))]
		[C1Description("ChartAxis_ModelType")]
		[C1Ignore]
		[DisplayName("ModelClass")]
		public IModelTypeDescription ModelType { get; set; }

		/// <summary>
		/// A C1 data context type which inherits from C1.Web.Mvc.Serializer.C1WebMvcDbContext.
		/// </summary>
		[TypeConverter(typeof(DbContextTypeConverter))]
		[C1Description("ChartAxis_DbContextType")]
		[C1Ignore]
		[DisplayName("DataContext")]
		public IModelTypeDescription DbContextType { get; set; }

		/// <summary>
		/// Ignore the root property name when data binding, which default C1.
		/// </summary>
		[Browsable(false)]
		public string C1Property { get; set; }

		/// <summary>
		/// Gets the interior object which handles manual input from PropertyGrid when design
		/// </summary>
		/// Normal property will not do this, but this one sitll works. after design
		/// people may want to swtich between auto or manual, manual input always override automatic one.
		/// this property does not describe flatly. Under this category, "Value" and "Mode" are the real properties.
		/// "Value" means real value, "Mode" means auto or manual.
		/// 
		[DisplayName("Min")]
		[C1Ignore]
		public AxisData DesignMin
		{
			// The handler is attached only when the object is first created here. An instance
			// assigned through the setter gets no handler, so its changes do not reach Min.
			get
			{
				if (_designMin == null)
				{
					_designMin = new AxisData();
					// Each change in the designer copies the current value into Min, so the
					// designer value replaces anything set on Min before.
					_designMin.ValueChanged += (sender, e) => Min = _designMin.GetValue();
				}
				return _designMin;
			}
			set
			{
				_designMin = value;
			}
		}

		[DisplayName("Max")]
		[C1Ignore]
		public AxisData DesignMax
		{
			get
			{
				if (_designMax == null)
				{
					_designMax = new AxisData();
					// Same pattern as DesignMin: only the lazily created instance forwards its
					// changes, here into Max.
					_designMax.ValueChanged += (sender, e) => Max = _designMax.GetValue();
				}

				return _designMax;
			}
			set
			{
				_designMax = value;
			}
		}
		#endregion
		#region static method - for web.jss
		/// <summary>
		/// Entry point that builds an axis bound to its chart and orientation.
		/// </summary>
		public static ChartAxis<T> CreateAxis(FlexChartCore<T> owner, bool isHorizontal) 
		{
			return new ChartAxis<T>(owner, isHorizontal);
		}
		#endregion
		#region C1 jsonconverter need.
		/// <summary>
		/// A null Min means the chart computes the range itself, so nothing is written out.
		/// </summary>
		public bool ShouldSerializeMin()
		{
			return Min != null;
		}

		public bool ShouldSerializeMax()
		{
			return Max != null;
		}
		#endregion
	}
}
