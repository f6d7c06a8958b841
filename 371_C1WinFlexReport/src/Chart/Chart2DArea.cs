using System;
using System.ComponentModel;
using System.Linq;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

#if !EV2
#else
using DorviRo;
#endif

#if WPF
using WPF = System.Windows;
#endif

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Provides access to the chart area object, the principal part of the <see cref="ChartField"/>, common for both flat and three-dimensional charts. 
	/// </summary>
	public class Chart2DArea : ChartRect
	{
		private const string c_Style = "Style";
		private const string c_AxisX = "AxisX";
		private const string c_AxisY = "AxisY";
		private const string c_AxisY2 = "AxisY2";
		private const string c_Inverted = "Inverted";
		private const string c_MarginLeft = "MarginLeft";
		private const string c_MarginTop = "MarginTop";
		private const string c_MarginBottom = "MarginBottom";
		private const string c_MarginRight = "MarginRight";
		private const string c_PlotArea = "PlotArea";

		private const bool c_DefInverted = false;
		private const double c_DefMarginLeft = -1;
		private const double c_DefMarginRight = -1;
		private const double c_DefMarginTop = -1;
		private const double c_DefMarginBottom = -1;

		private Chart2DAxis _axisX;
		private Chart2DAxis _axisY;
		private Chart2DAxis _axisY2;
		private ChartStyle _style = new ChartStyle();
		private bool _inverted;
		private double _marginLeft = -1;
		private double _marginRight = -1;
		private double _marginTop = -1;
		private double _marginBottom = -1;
		private Chart2DPlotArea _plotArea;
		private ChartField _chart;

		internal Chart2DArea(ChartField chart)
		{
			_chart = chart;
			Init();
		}

		private void Init()
		{
			_style.SetBaseStyle(_chart.DefaultStyle);
			_axisX = new Chart2DAxis(this, ChartAxisId.X, ChartCompass.South);
			_axisY = new Chart2DAxis(this, ChartAxisId.Y, ChartCompass.West);
			_axisY2 = new Chart2DAxis(this, ChartAxisId.Y2, ChartCompass.East);
			_plotArea = new Chart2DPlotArea(this);

			_style.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
			_axisX.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
			_axisY.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
			_axisY2.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
			_plotArea.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
		}

		internal ChartField Chart
		{
			get { return _chart; }
		}

		/// <summary>
		/// Gets the back color and other style attributes of the chart plot area.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.Style", "The style of the chart area.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style
		{
			get { return _style; }
		}

		private bool ShouldSerializeStyle()
		{
			return !_style.IsDefault;
		}

		private void ResetStyle()
		{
			_style.ResetProperties();
		}

		/// <summary>
		/// Gets or sets a value indicating whether X and Y axes are inverted (swapped).
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.Inverted", "Indicates whether X and Y axes are inverted (swapped).")]
		[DefaultValue(c_DefInverted)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Inverted
		{
			get
			{
				return _inverted;
			}
			set
			{
				if (_inverted == value)
					return;

				_inverted = value;
				AxisX.Invert(_inverted);
				AxisY.Invert(_inverted);
				AxisY2.Invert(_inverted);
				OnPropertyChanged(c_Inverted);
			}
		}

		/// <summary>
		/// Gets a <see cref="Chart2DAxis"/> object that represents the primary X-axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.AxisX", "The primary X-axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DAxis AxisX
		{
			get { return _axisX; }
		}

		private bool ShouldSerializeAxisX()
		{
			return !_axisX.IsDefault;
		}

		/// <summary>
		/// Gets the <see cref="Chart2DAxis"/> object that represents the primary Y-axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.AxisY", "The primary Y-axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DAxis AxisY
		{
			get { return _axisY; }
		}

		private bool ShouldSerializeAxisY()
		{
			return !_axisY.IsDefault;
		}

		/// <summary>
		/// Gets the <see cref="Chart2DAxis"/> object that represents the primary Y2-axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.AxisY2", "The primary Y2-axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DAxis AxisY2
		{
			get { return _axisY2; }
		}

		private bool ShouldSerializeAxisY2()
		{
			return !_axisY2.IsDefault;
		}


		/// <summary>
		/// Gets the <see cref="Chart2DPlotArea"/> object that describles the region where data is charted.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.PlotArea", "The Chart2DPlotArea object that describles the region where data is charted.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart2DPlotArea PlotArea
		{
			get { return _plotArea; }
		}

		private bool ShouldSerializePlotArea()
		{
			return !_plotArea.IsDefault;
		}

		/// <summary>
		/// Gets or sets the bottom margin of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.MarginBottom", "The bottom margin of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginBottom)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginBottom
		{
			get
			{
				return _marginBottom;
			}
			set
			{
				if (_marginBottom == value)
					return;

				_marginBottom = value;
				OnPropertyChanged(c_MarginBottom);
			}
		}

		/// <summary>
		/// Gets or sets the left margin of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.MarginLeft", "The left margin of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginLeft)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginLeft
		{
			get
			{
				return _marginLeft;
			}
			set 
			{
				if (_marginLeft == value)
					return;

				_marginLeft = value;
				OnPropertyChanged(c_MarginLeft);
			}
		}

		/// <summary>
		/// Gets or sets the right margins of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.MarginRight", "The right margins of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginRight)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginRight
		{
			get
			{
				return _marginRight;
			}
			set
			{
				if (_marginRight == value)
					return;

				_marginRight = value;
				OnPropertyChanged(c_MarginRight);
			}
		}

		/// <summary>
		/// Gets or sets the top margin of chart area in twips.
		/// -1 will allow for margin auto-positioning.
		/// </summary>
		[C1Description(typeof(AttrStrings), "Chart2DArea.MarginTop", "Gets or sets the top margin of chart area in twips. -1 will allow for margin auto-positioning.")]
		[DefaultValue(c_DefMarginTop)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginTop
		{
			get
			{
				return _marginTop;
			}
			set
			{
				if (_marginTop == value)
					return;

				_marginTop = value;
				OnPropertyChanged(c_MarginTop);
			}
		}

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _inverted == c_DefInverted
					&& _marginBottom == c_DefMarginBottom
					&& _marginLeft == c_DefMarginLeft
					&& _marginRight == c_DefMarginRight
					&& _marginTop == c_DefMarginTop
					&& _style.IsDefault
					&& _axisX.IsDefault
					&& _axisY.IsDefault
					&& _axisY2.IsDefault
					&& _plotArea.IsDefault;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var o = source as Chart2DArea;
			if (o == null)
				return;

			_inverted = o._inverted;
			_marginBottom = o._marginBottom;
			_marginLeft = o._marginLeft;
			_marginRight = o._marginRight;
			_marginTop = o._marginTop;

			_style.AssignFrom(o._style);
			_axisX.AssignFrom(o._axisX);
			_axisY.AssignFrom(o._axisY);
			_axisY2.AssignFrom(o._axisY2);
			_plotArea.AssignFrom(o._plotArea);
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();
		private sealed class PropsTable : PropsTable<Chart2DArea>
		{
			public PropsTable()
			{
				RegisterProp(

					Chart2DArea.c_Inverted,

					(w, o) =>
					{
						w.WriteBool(Chart2DArea.c_Inverted, o._inverted, c_DefInverted);
					},

					(r, o) =>
					{
						o._inverted = r.ReadBool();
					});

				RegisterProp(

					Chart2DArea.c_MarginBottom,

					(w, o) =>
					{
						w.WriteDouble(Chart2DArea.c_MarginBottom, o._marginBottom, c_DefMarginBottom);
					},

					(r, o) =>
					{
						o._marginBottom = r.ReadDouble();
					});

				RegisterProp(

					Chart2DArea.c_MarginLeft,

					(w, o) =>
					{
						w.WriteDouble(Chart2DArea.c_MarginLeft, o._marginLeft, c_DefMarginLeft);
					},

					(r, o) =>
					{
						o._marginLeft = r.ReadDouble();
					});

				RegisterProp(

					Chart2DArea.c_MarginRight,

					(w, o) =>
					{
						w.WriteDouble(Chart2DArea.c_MarginRight, o._marginRight, c_DefMarginRight);
					},

					(r, o) =>
					{
						o._marginRight = r.ReadDouble();
					});

				RegisterProp(

					Chart2DArea.c_MarginTop,

					(w, o) =>
					{
						w.WriteDouble(Chart2DArea.c_MarginTop, o._marginTop, c_DefMarginTop);
					},

					(r, o) =>
					{
						o._marginTop = r.ReadDouble();
					});

				RegisterProp(

					Chart2DArea.c_Style,

					(w, o) =>
					{
						if (o.ShouldSerializeStyle())
							w.WriteObject(Chart2DArea.c_Style, o._style);
					},

					(r, o) =>
					{
						r.ReadObject(o._style);
					});

				RegisterProp(

					Chart2DArea.c_AxisX,

					(w, o) =>
					{
						if (o.ShouldSerializeAxisX())
							w.WriteObject(Chart2DArea.c_AxisX, o._axisX);
					},

					(r, o) =>
					{
						r.ReadObject(o._axisX);
					});

				RegisterProp(

					Chart2DArea.c_AxisY,

					(w, o) =>
					{
						if (o.ShouldSerializeAxisY())
							w.WriteObject(Chart2DArea.c_AxisY, o._axisY);
					},

					(r, o) =>
					{
						r.ReadObject(o._axisY);
					});

				RegisterProp(

					Chart2DArea.c_AxisY2,

					(w, o) =>
					{
						if (o.ShouldSerializeAxisY2())
							w.WriteObject(Chart2DArea.c_AxisY2, o._axisY2);
					},

					(r, o) =>
					{
						r.ReadObject(o._axisY2);
					});

				RegisterProp(

					Chart2DArea.c_PlotArea,

					(w, o) =>
					{
						if (o.ShouldSerializePlotArea())
							w.WriteObject(Chart2DArea.c_PlotArea, o._plotArea);
					},

					(r, o) =>
					{
						r.ReadObject(o._plotArea);
					});
			}
		}
	}
}
