using System.ComponentModel;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Generic BoxWhisker class that allows setting the chart's properties at design time.
	/// </summary>
	/// <typeparam name="T">Type of the class to initialize.</typeparam>
	public class BoxWhisker<T> : ExtraSeries<T>
	{
		void Initialize()
		{
			// These values must match the float [DefaultValue] attributes, or the serializer's
			// default check will disagree.
			GapWidth = 0.1f;
			GroupWidth = 0.8f;
		}

		/// <summary>
		/// Gets or sets the gap width of the box whisker series.
		/// </summary>
		[DefaultValue(0.1f)]
		public float GapWidth { get; set; }

		/// <summary>
		/// Gets or sets the group width of the box whisker series.
		/// </summary>
		[DefaultValue(0.8f)]
		public float GroupWidth { get; set; }

		SVGStyle _meanLineStyle;

		/// <summary>
		/// Gets an <see cref="SVGStyle"/> object that represents the attributes applied for rendering a mean line in the chart.
		/// </summary>
		public SVGStyle MeanLineStyle
		{
			get { return _GetMeanLineStyle(); }
			// The internal setter allows a null assignment, which the getter then replaces with a
			// new SVGStyle on the next read.
			internal set { _SetMeanLineStyle(value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMeanLineStyle()
		{
			return _ShouldSerializeMeanLineStyle();
		}

		SVGStyle _meanMarkerStyle;

		/// <summary>
		/// Gets an <see cref="SVGStyle"/> object that represents the attributes applied for rendering a mean marker line in the chart.
		/// </summary>
		public SVGStyle MeanMarkerStyle
		{
			get { return _GetMeanMarkerStyle(); }
			internal set { _SetMeanMarkerStyle(value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMeanMarkerStyle()
		{
			return _ShouldSerializeMeanMarkerStyle();
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use inclusive or exclusive calculation for quartile.
		/// </summary>
		public QuartileCalculation QuartileCalculation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show or hide inner points of data.
		/// </summary>
		public bool ShowInnerPoints { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show or hide mean line in box whisker chart.
		/// </summary>
		public bool ShowMeanLine { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show or hide mean marker in box whisker chart.
		/// </summary>
		public bool ShowMeanMarker { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show or hide outlier points of data.
		/// </summary>
		public bool ShowOutliers { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="BoxWhisker{T}"/> class.
		/// </summary>
		internal BoxWhisker()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BoxWhisker{T}"/> class using a specified <see cref="FlexChartCore{T}"/>.
		/// </summary>
		/// <param name="owner"><see cref="FlexChartCore{T}"/> object that owns the series.</param>
		public BoxWhisker(FlexChartCore<T> owner)
			: base(owner)
		{
			Initialize();
		}

		SVGStyle _GetMeanLineStyle()
		{
			// Reading the property creates a style, so _ShouldSerializeMeanLineStyle checks the
			// field rather than the getter to avoid creating one.
			return _meanLineStyle ?? (_meanLineStyle = new SVGStyle());
		}

		void _SetMeanLineStyle(SVGStyle style)
		{
			_meanLineStyle = style;
		}

		bool _ShouldSerializeMeanLineStyle()
		{
			// Serialized only when a style exists and differs from its defaults.
			return (_meanLineStyle != null) && !_meanLineStyle.IsDefault;
		}

		SVGStyle _GetMeanMarkerStyle()
		{
			// Created lazily, the same as the mean line style.
			return _meanMarkerStyle ?? (_meanMarkerStyle = new SVGStyle());
		}

		void _SetMeanMarkerStyle(SVGStyle style)
		{
			_meanMarkerStyle = style;
		}

		bool _ShouldSerializeMeanMarkerStyle()
		{
			// Same rule as the line style: an absent or default style is left out.
			return (_meanMarkerStyle != null) && !_meanMarkerStyle.IsDefault;
		}

		/// <summary>
		/// Gets a string indicating the type of extra series being used in <see cref="BoxWhisker{T}"/>.
		/// </summary>
		public override string ExtraSeriesTypeName
		{
			get
			{
				// This name identifies the series type and must stay in step with the type names
				// other code compares it to.
				return "BoxWhisker";
			}
		}
	}
}
