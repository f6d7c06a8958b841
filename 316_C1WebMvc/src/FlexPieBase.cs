using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Contains functionality common to <see cref="FlexPie{T}"/> objects.
	/// </summary>
	/// <typeparam name="T">The type of the item bound to the control.</typeparam>
	public abstract class FlexPieBase<T> : FlexChartBase<T>, IAnimatable
	{
		/// <summary>
		/// Unlike the other members, this is a plain value and is never created lazily.
		/// </summary>
		private float _innerRadius;

		private PieDataLabel _dataLabel;
		private SVGStyle _innerTextStyle;

		private float _GetInnerRadius()
		{
			return _innerRadius;
		}

		private void _SetInnerRadius(float value)
		{
			_innerRadius = value;
		}

		private PieDataLabel _GetDataLabel()
		{
			return _dataLabel ?? (_dataLabel = new PieDataLabel());
		}

		private SVGStyle _GetInnerTextStyle()
		{
			return _innerTextStyle ?? (_innerTextStyle = new SVGStyle());
		}

		private void _SetInnerTextStyle(SVGStyle style)
		{
			_innerTextStyle = style;
		}

		/// <summary>
		/// Checks the field rather than the property, so this never creates a style just to test
		/// it; a null or all-default style is not written.
		/// </summary>
		private bool _ShouldSerializeInnerTextStyle()
		{
			return _innerTextStyle != null && !_innerTextStyle.IsDefault;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexPieBase{T}"/> class.
		/// </summary>
		protected FlexPieBase()
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the name of the data property to use as the legend entries.
		/// </summary>
		public virtual string BindingName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the inner radius of the pie in pixels.
		/// </summary>		
		public float InnerRadius
		{
			get
			{
				return _GetInnerRadius();
			}
			set
			{
				_SetInnerRadius(value);
			}
		}

		/// <summary>
		/// Gets or sets whether to show animation when display the chart.
		/// </summary>
		public bool IsAnimated { get; set; }

		/// <summary>
		/// Gets or sets the distance of the pie from the chart center, as a percentage of the
		/// pie radius.
		/// </summary>		
		public float Offset { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether data points are rendered clockwise or counterclockwise.
		/// </summary>		
		public bool Reversed { get; set; }

		/// <summary>
		/// Gets or sets the offset of the selected item.
		/// </summary>
		public float SelectedItemOffset { get; set; }

		/// <summary>
		/// Gets or sets the position of the selected item.
		/// </summary>		
		public Position SelectedItemPosition { get; set; }

		/// <summary>
		/// Gets or sets the angle of the first pie slice, clockwise from twelve o'clock, in degrees.
		/// </summary>		
		public float StartAngle { get; set; }

		/// <summary>
		/// Gets the <see cref="PieDataLabel"/> that specifies the text and position of the data labels.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		public PieDataLabel DataLabel
		{
			get
			{
				return _GetDataLabel();
			}
		}

		/// <summary>
		/// Gets or sets the selected data point.
		/// </summary>
		[Json(-2)]
		public int SelectedIndex { get; set; }

		/// <summary>
		/// Gets or sets the name of the property to use as element values.
		/// </summary>		
		public string Binding
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the inner text displayed in the middle of the pie in donuts view.
		/// </summary>		
		public string InnerText
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the style of the inner text.
		/// </summary>
		/// <remarks>
		/// It uses SVG to construct the inner text element with the provided styles.
		/// </remarks>
		public SVGStyle InnerTextStyle
		{
			get
			{
				return _GetInnerTextStyle();
			}
			set
			{
				_SetInnerTextStyle(value);
			}
		}

		// internal for TagHelper, not for serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeInnerTextStyle()
		{
			return _ShouldSerializeInnerTextStyle();
		}

		/// <summary>
		/// Gets the type of the control.
		/// </summary>
		[C1Ignore]
		public override ChartControlType ControlType
		{
			get
			{
				return ChartControlType.FlexPie;
			}
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		[C1Ignore]
		public override int DesignSelectionIndex
		{
			// Unlike FlexChartCore, no null mapping is needed because SelectedIndex is not
			// nullable.
			get { return SelectedIndex; }
			set { SelectedIndex = value; }
		}

		/// <summary>
		/// Gets or sets the Binding for the control in design time.
		/// </summary>
		[C1Ignore]
		public string DesignBinding
		{
			get
			{
				return Binding;
			}
			set
			{
				// Setting a new value also raises OnBindingInfoChanged; setting the same value
				// raises nothing.
				if (Binding != value)
				{
					Binding = value;
					OnBindingInfoChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the BindingName for the control in design time.
		/// </summary>
		[C1Ignore]
		public string DesignBindingName
		{
			get
			{
				return BindingName;
			}
			set
			{
				// Setting a new value also raises OnBindingInfoChanged; setting the same value
				// raises nothing.
				if (value != BindingName)
				{
					BindingName = value;
					OnBindingInfoChanged();
				}
			}
		}
	}


	/// <summary>
	/// Contains functionality common to radar chart series.
	/// </summary>
	/// <typeparam name="T">The type of the item bound to the control.</typeparam>
	public class FlexRadarSeries<T> : ChartSeriesBase<T>, ISupportUpdater
	{
		public FlexRadarSeries(FlexRadar<T> owner)
			: base(owner)
		{
			Initialize();
		}

		/// <summary>
		/// Creates a series without an owner chart, unlike the public constructor.
		/// </summary>
		internal FlexRadarSeries()
		{
			Initialize();
		}

		// Remove the same initialization from the constructors, and put it here.
		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the chart type, overriding the default specified by the parent's <see cref="FlexRadar{T}.ChartType"/> property.
		/// </summary>
		[C1TagHelperIsAttribute(false)]
		[C1Description("FlexRadarSeries_ChartType")]
		public RadarChartType? ChartType { get; set; }

		/// <summary>
		/// Gets the ChartSeriesType.
		/// </summary>
		[C1Ignore]
		public override ChartSeriesType SeriesType
		{
			get
			{
				return ChartSeriesType.RadarSeries;
			}
		}

		/// <summary>
		/// Get the parsed setting
		/// </summary>
		[C1Ignore]
		[System.ComponentModel.Browsable(false)]
		public MVCControl ParsedSetting { get; set; }
	}
}
