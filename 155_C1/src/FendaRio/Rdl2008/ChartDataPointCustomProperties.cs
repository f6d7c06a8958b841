/*
 * Holds the per-data-point custom settings of a report chart and writes them onto a chart
 * DataPoint for the series' chart type and subtype. The 23 setting fields live on the outer
 * object, and one nested view class per chart type and subtype exposes a subset of them as
 * properties that return a per-view default while the field is null, so several views can read and
 * write the same field. GetProps picks the view for a type and subtype, and SetSeriesProps calls
 * its SetProps, which runs the base class's writes and then a chain of SetDataPointProps overrides
 * from the most general class down to the most specific. A scripting host comes in through
 * IScriptHostOwner.SetHost and is exposed as Host, and AssignFrom copies the setting fields from
 * another instance.
 */
using System;
using System.Reflection;
using System.Windows.Forms.DataVisualization.Charting;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Stores the raw settings and owns the fixed set of per-chart-type views over them. Each view
	/// is created once in the constructor and bound to this object, so it is a window onto these
	/// fields rather than a separate copy.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartDataPointCustomProperties : ChartCustomProperties, IScriptHostOwner
	{
		/// <summary>
		/// Each setting field stays null until something assigns it, and null means "unset". The
		/// view getters turn null into their own default without writing that default back, so the
		/// field stays null until a setter runs.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlBool _exploded;
		/// <summary>
		/// Shared by ColumnBarPropsBase (column and bar views) and RangeColumnProps (and through it
		/// RangeBarProps), so setting DrawingStyle on any of these views changes it for all of
		/// them.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartSeriesDrawingStyle> _drawingStyle;
		/// <summary>
		/// A single label-style field backs LabelStyle on the Area, Line, Column, Range, Scatter
		/// and Polar views and their subclasses. Setting it through one view changes what every
		/// other view reads, while each view keeps its own default.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartDataLabelPosition> _labelStyle;
		/// <summary>
		/// Backs BarLabelStyle on the bar views and on RangeBarProps. The same unset field reads as
		/// Outside through BarProps and as Center through the stacked bar views and RangeBarProps,
		/// because each supplies its own default.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartBarLabelStyle> _barLabelStyle;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlColor _calloutLineColor;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlInt _labelsHorizontalLineSize;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlInt _labelsRadialLineSize;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartPieLabelStyle> _pieLabelStyle;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlColor _pieLineColor;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlBool _showMarkerLines;
		/// <summary>
		/// Funnel and pyramid settings use separate fields even though their enum types and
		/// defaults match, so changing Funnel.LabelStyle leaves Pyramid.LabelStyle untouched.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartFunnelPyramidInsideLabelAlignment> _funnelInsideLabelAlignment;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartFunnelPyramidLabelStyle> _funnelLabelStyle;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> _funnelOutsideLabelPlacement;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartFunnelPyramidInsideLabelAlignment> _pyramidInsideLabelAlignment;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartFunnelPyramidLabelStyle> _pyramidLabelStyle;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> _pyramidOutsideLabelPlacement;
		/// <summary>
		/// Shared by RangeStockProps and RangeCandlestickProps. Both default to Close, but a value
		/// set through either view shows up in the other.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartLabelValueType> _labelValueType;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartOpenCloseStyle> _openCloseStyle;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartShowOpenClose> _showOpenClose;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlColor _priceDownColor;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlColor _priceUpColor;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartErrorBarCenterMarkerStyle> _errorBarCenterMarkerStyle;
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		RdlEnum<ChartErrorBarStyle> _errorBarStyle;

		/// <summary>
		/// One descriptor per setting field, 23 in all, naming each field by its string name, so a
		/// renamed field needs its string changed here too. Entries for enum fields carry an
		/// RdlEnum TypeConverter for that enum; bool, int and color entries pass none. The array is
		/// static and returned as is by GetProperties, so every instance shares it.
		/// </summary>
		private static readonly PropDesc[] s_Props = new PropDesc[]
		{
			new PropDesc(typeof(ChartDataPointCustomProperties), "_exploded", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_drawingStyle", null, new RdlEnum<ChartSeriesDrawingStyle>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_labelStyle", null, new RdlEnum<ChartDataLabelPosition>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_barLabelStyle", null, new RdlEnum<ChartBarLabelStyle>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_calloutLineColor", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_labelsHorizontalLineSize", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_labelsRadialLineSize", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_pieLabelStyle", null, new RdlEnum<ChartPieLabelStyle>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_pieLineColor", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_showMarkerLines", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_funnelInsideLabelAlignment", null, new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_funnelLabelStyle", null, new RdlEnum<ChartFunnelPyramidLabelStyle>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_funnelOutsideLabelPlacement", null, new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_pyramidInsideLabelAlignment", null, new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_pyramidLabelStyle", null, new RdlEnum<ChartFunnelPyramidLabelStyle>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_pyramidOutsideLabelPlacement", null, new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_labelValueType", null, new RdlEnum<ChartLabelValueType>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_openCloseStyle", null, new RdlEnum<ChartOpenCloseStyle>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_showOpenClose", null, new RdlEnum<ChartShowOpenClose>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_priceDownColor", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_priceUpColor", null),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_errorBarCenterMarkerStyle", null, new RdlEnum<ChartErrorBarCenterMarkerStyle>.TypeConverter()),
			new PropDesc(typeof(ChartDataPointCustomProperties), "_errorBarStyle", null, new RdlEnum<ChartErrorBarStyle>.TypeConverter())
		};

		/// <summary>
		/// Base of every view. It ties the base ChartPropsBase write path to the DataPoint-specific
		/// writes that the subclasses add through SetDataPointProps.
		/// </summary>
		public abstract class PropsBase : ChartPropsBase
		{
			internal PropsBase(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			/// <summary>
			/// Writes nothing here, so a view that does not override it, such as AreaStackedProps
			/// or RangeBoxPlotProps, contributes only what base.SetProps writes. Every override
			/// calls base first, so the general settings are written before the more specific ones.
			/// </summary>
			internal virtual void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
			}

			/// <summary>
			/// Entry point used by SetSeriesProps. The argument must really be a DataPoint: the
			/// cast on the next-but-one line throws InvalidCastException for any other
			/// DataPointCustomProperties, such as a Series.
			/// </summary>
			internal override void SetProps(DataPointCustomProperties ccs, IScriptContext context)
			{
				// Runs the inherited ChartPropsBase writes before the DataPoint-specific ones. If
				// the two steps are swapped, the base writes would come last and override any
				// setting both of them touch.
				base.SetProps(ccs, context);
				SetDataPointProps((DataPoint)ccs, context);
			}

			/// <summary>
			/// Hides the base Owner with the concrete type so views can reach the private setting
			/// fields. The cast cannot fail, because every constructor here only accepts a
			/// ChartDataPointCustomProperties.
			/// </summary>
			public new ChartDataPointCustomProperties Owner
			{
				get { return (ChartDataPointCustomProperties)base.Owner; }
			}
		}

		/// <summary>
		/// Intermediate base for the plain and smooth area views. It adds no behaviour of its own.
		/// </summary>
		public abstract class AreaPropsBase : PropsBase
		{
			internal AreaPropsBase(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Plain area view. It writes LabelStyle and ShowMarkerLines; when those fields are unset,
		/// they read as Auto and False.
		/// </summary>
		public class AreaProps : AreaPropsBase
		{
			private static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);
			private static readonly RdlBool c_DefShowMarkerLines = RdlBool.False;

			internal AreaProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			/// <summary>
			/// Each write passes the raw owner field, which may be null, not the defaulted property
			/// value, so the helper can tell an unset setting from one that was set. Every setting
			/// field is passed with its own fixed integer, and that integer stays the same across
			/// views.
			/// </summary>
			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartDataLabelPosition>(context, ccs, "LabelStyle", Owner._labelStyle, 1);
				SetBool(context, ccs, "ShowMarkerLines", Owner._showMarkerLines, 7);
			}

			/// <summary>
			/// Returns the shared label-style field, or Auto when it is null. The setter stores the
			/// value as given, so assigning null makes the field unset again.
			/// </summary>
			public RdlEnum<ChartDataLabelPosition> LabelStyle
			{
				get { return (Owner._labelStyle == null) ? c_DefLabelStyle : Owner._labelStyle; }
				set { Owner._labelStyle = value; }
			}

			public RdlBool ShowMarkerLines
			{
				get { return (Owner._showMarkerLines == null) ? c_DefShowMarkerLines : Owner._showMarkerLines; }
				set { Owner._showMarkerLines = value; }
			}
		}

		/// <summary>
		/// Smooth area view. It inherits everything from AreaProps and so reads and writes the same
		/// two fields.
		/// </summary>
		public class AreaSmoothProps : AreaProps
		{
			internal AreaSmoothProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Derives from PropsBase directly rather than AreaProps, so stacked area points get
		/// neither LabelStyle nor ShowMarkerLines, only the base writes.
		/// </summary>
		public class AreaStackedProps : PropsBase
		{
			internal AreaStackedProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Like AreaStackedProps, this view writes only what PropsBase and its base class write.
		/// </summary>
		public class AreaPercentStackedProps : PropsBase
		{
			internal AreaPercentStackedProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Common base for the column and bar views. It writes DrawingStyle, which reads as Default
		/// when unset, before any subclass writes.
		/// </summary>
		public abstract class ColumnBarPropsBase : PropsBase
		{
			private static readonly RdlEnum<ChartSeriesDrawingStyle> c_DefDrawingStyle = new RdlEnum<ChartSeriesDrawingStyle>(ChartSeriesDrawingStyle.Default);

			internal ColumnBarPropsBase(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			/// <summary>
			/// Calling base first keeps the order of writes for a bar point as base settings, then
			/// DrawingStyle, then BarLabelStyle.
			/// </summary>
			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartSeriesDrawingStyle>(context, ccs, "DrawingStyle", Owner._drawingStyle, 0);
			}

			public RdlEnum<ChartSeriesDrawingStyle> DrawingStyle
			{
				get { return (Owner._drawingStyle == null) ? c_DefDrawingStyle : Owner._drawingStyle; }
				set { Owner._drawingStyle = value; }
			}
		}

		/// <summary>
		/// Plain column view. It adds LabelStyle on top of DrawingStyle; the stacked column views
		/// do not derive from it and so do not write LabelStyle.
		/// </summary>
		public class ColumnProps : ColumnBarPropsBase
		{
			private static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

			internal ColumnProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartDataLabelPosition>(context, ccs, "LabelStyle", Owner._labelStyle, 1);
			}

			public RdlEnum<ChartDataLabelPosition> LabelStyle
			{
				get { return (Owner._labelStyle == null) ? c_DefLabelStyle : Owner._labelStyle; }
				set { Owner._labelStyle = value; }
			}
		}

		/// <summary>
		/// Stacked column view. Only DrawingStyle is written beyond the base settings.
		/// </summary>
		public class ColumnStackedProps : ColumnBarPropsBase
		{
			internal ColumnStackedProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Inherits from ColumnStackedProps, so percent-stacked columns get exactly the stacked
		/// column behaviour.
		/// </summary>
		public class ColumnPercentStackedProps : ColumnStackedProps
		{
			internal ColumnPercentStackedProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Adds BarLabelStyle to the column and bar base. The default depends on the concrete class
		/// through GetDefBarLabelStyle, so the one shared field can read differently per bar
		/// variant.
		/// </summary>
		public abstract class BarPropsBase : ColumnBarPropsBase
		{
			/// <summary>
			/// Supplies the value BarLabelStyle returns while the field is null. Each concrete bar
			/// view must provide it.
			/// </summary>
			internal abstract RdlEnum<ChartBarLabelStyle> GetDefBarLabelStyle();

			internal BarPropsBase(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			/// <summary>
			/// Writes BarLabelStyle after DrawingStyle, because base.SetDataPointProps runs first.
			/// </summary>
			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartBarLabelStyle>(context, ccs, "BarLabelStyle", Owner._barLabelStyle, 12);
			}

			/// <summary>
			/// Example: with the field unset, BarProps reads Outside and BarStackedProps reads
			/// Center. After BarStacked.BarLabelStyle is set to Outside, both read Outside, since
			/// they share the field.
			/// </summary>
			public RdlEnum<ChartBarLabelStyle> BarLabelStyle
			{
				get { return (Owner._barLabelStyle == null) ? GetDefBarLabelStyle() : Owner._barLabelStyle; }
				set { Owner._barLabelStyle = value; }
			}
		}

		/// <summary>
		/// Plain bar view. Its default bar label style is Outside.
		/// </summary>
		public class BarProps : BarPropsBase
		{
			private static readonly RdlEnum<ChartBarLabelStyle> c_DefBarLabelStyle = new RdlEnum<ChartBarLabelStyle>(ChartBarLabelStyle.Outside);

			internal BarProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override RdlEnum<ChartBarLabelStyle> GetDefBarLabelStyle()
			{
				return c_DefBarLabelStyle;
			}
		}

		/// <summary>
		/// Stacked bar view. Its default bar label style is Center.
		/// </summary>
		public class BarStackedProps : BarPropsBase
		{
			private static readonly RdlEnum<ChartBarLabelStyle> c_DefBarLabelStyle = new RdlEnum<ChartBarLabelStyle>(ChartBarLabelStyle.Center);

			internal BarStackedProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override RdlEnum<ChartBarLabelStyle> GetDefBarLabelStyle()
			{
				return c_DefBarLabelStyle;
			}
		}

		/// <summary>
		/// Inherits GetDefBarLabelStyle from BarStackedProps, so its default is also Center.
		/// </summary>
		public class BarPercentStackedProps : BarStackedProps
		{
			internal BarPercentStackedProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Line view. It writes LabelStyle and ShowMarkerLines with the same defaults as AreaProps,
		/// Auto and False, and over the same shared fields.
		/// </summary>
		public class LineProps : PropsBase
		{
			private static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);
			private static readonly RdlBool c_DefShowMarkerLines = RdlBool.False;

			internal LineProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartDataLabelPosition>(context, ccs, "LabelStyle", Owner._labelStyle, 1);
				SetBool(context, ccs, "ShowMarkerLines", Owner._showMarkerLines, 7);
			}

			public RdlEnum<ChartDataLabelPosition> LabelStyle
			{
				get { return (Owner._labelStyle == null) ? c_DefLabelStyle : Owner._labelStyle; }
				set { Owner._labelStyle = value; }
			}

			public RdlBool ShowMarkerLines
			{
				get { return (Owner._showMarkerLines == null) ? c_DefShowMarkerLines : Owner._showMarkerLines; }
				set { Owner._showMarkerLines = value; }
			}
		}

		/// <summary>
		/// Smooth line view. It has the same behaviour and fields as LineProps.
		/// </summary>
		public class LineSmoothProps : LineProps
		{
			internal LineSmoothProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Stepped line view. It has the same behaviour and fields as LineProps.
		/// </summary>
		public class LineSteppedProps : LineProps
		{
			internal LineSteppedProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Pie view. It covers Exploded, both label line sizes, PieLabelStyle and PieLineColor.
		/// When unset, these read as False, 1, 1, Inside and the predefined Empty color.
		/// </summary>
		public class PieProps : PropsBase
		{
			private static readonly RdlBool c_DefExploded = RdlBool.False;
			private static readonly RdlInt c_DefLabelsHorizontalLineSize = new RdlInt(1);
			private static readonly RdlInt c_DefLabelsRadialLineSize = new RdlInt(1);
			private static readonly RdlEnum<ChartPieLabelStyle> c_DefPieLabelStyle = new RdlEnum<ChartPieLabelStyle>(ChartPieLabelStyle.Inside);
			private static readonly RdlColor c_DefPieLineColor = RdlColor.Predefined.Empty;

			internal PieProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			/// <summary>
			/// Writes the five pie settings in a fixed order after the base settings. Exploded is
			/// taken from its field, and GetProps returns this same view for both plain and
			/// exploded pies.
			/// </summary>
			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				SetBool(context, ccs, "Exploded", Owner._exploded, 2);
				SetInt(context, ccs, "LabelsHorizontalLineSize", Owner._labelsHorizontalLineSize, 5);
				SetInt(context, ccs, "LabelsRadialLineSize", Owner._labelsRadialLineSize, 6);
				this.SetEnum<ChartPieLabelStyle>(context, ccs, "PieLabelStyle", Owner._pieLabelStyle, 3);
				SetColor(context, ccs, "PieLineColor", Owner._pieLineColor, 4);
			}

			public RdlBool Exploded
			{
				get { return (Owner._exploded == null) ? c_DefExploded : Owner._exploded; }
				set { Owner._exploded = value; }
			}

			public RdlInt LabelsHorizontalLineSize
			{
				get { return (Owner._labelsHorizontalLineSize == null) ? c_DefLabelsHorizontalLineSize : Owner._labelsHorizontalLineSize; }
				set { Owner._labelsHorizontalLineSize = value; }
			}

			public RdlInt LabelsRadialLineSize
			{
				get { return (Owner._labelsRadialLineSize == null) ? c_DefLabelsRadialLineSize : Owner._labelsRadialLineSize; }
				set { Owner._labelsRadialLineSize = value; }
			}

			public RdlEnum<ChartPieLabelStyle> PieLabelStyle
			{
				get { return (Owner._pieLabelStyle == null) ? c_DefPieLabelStyle : Owner._pieLabelStyle; }
				set { Owner._pieLabelStyle = value; }
			}

			public RdlColor PieLineColor
			{
				get { return (Owner._pieLineColor == null) ? c_DefPieLineColor : Owner._pieLineColor; }
				set { Owner._pieLineColor = value; }
			}
		}

		/// <summary>
		/// Doughnut view. It inherits every pie setting and the same fields, so a value set through
		/// Pie also shows through Doughnut.
		/// </summary>
		public class DoughnutProps : PieProps
		{
			internal DoughnutProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Shared base for funnel and pyramid. It writes CalloutLineColor, a single field used by
		/// both shapes, which reads as the predefined Empty color when unset.
		/// </summary>
		public abstract class FunnelPyramidPropsBase : PropsBase
		{
			private static readonly RdlColor c_DefCalloutLineColor = RdlColor.Predefined.Empty;

			internal FunnelPyramidPropsBase(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				SetColor(context, ccs, "CalloutLineColor", Owner._calloutLineColor, 8);
			}

			public RdlColor CalloutLineColor
			{
				get { return (Owner._calloutLineColor == null) ? c_DefCalloutLineColor : Owner._calloutLineColor; }
				set { Owner._calloutLineColor = value; }
			}
		}

		/// <summary>
		/// Funnel view over the funnel-specific fields. When unset they read as Center,
		/// OutsideInColumn and Right.
		/// </summary>
		public class FunnelProps : FunnelPyramidPropsBase
		{
			private static readonly RdlEnum<ChartFunnelPyramidInsideLabelAlignment> c_DefFunnelInsideLabelAlignment = new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>(ChartFunnelPyramidInsideLabelAlignment.Center);
			private static readonly RdlEnum<ChartFunnelPyramidLabelStyle> c_DefFunnelLabelStyle = new RdlEnum<ChartFunnelPyramidLabelStyle>(ChartFunnelPyramidLabelStyle.OutsideInColumn);
			private static readonly RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> c_DefFunnelOutsideLabelPlacement = new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>(ChartFunnelPyramidOutsideLabelPlacement.Right);

			internal FunnelProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			/// <summary>
			/// Runs the inherited CalloutLineColor write first, then the three funnel fields in
			/// alignment, style, placement order.
			/// </summary>
			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartFunnelPyramidInsideLabelAlignment>(context, ccs, "FunnelInsideLabelAlignment", Owner._funnelInsideLabelAlignment, 9);
				this.SetEnum<ChartFunnelPyramidLabelStyle>(context, ccs, "FunnelLabelStyle", Owner._funnelLabelStyle, 10);
				this.SetEnum<ChartFunnelPyramidOutsideLabelPlacement>(context, ccs, "FunnelOutsideLabelPlacement", Owner._funnelOutsideLabelPlacement, 11);
			}

			public RdlEnum<ChartFunnelPyramidInsideLabelAlignment> InsideLabelAlignment
			{
				get { return (Owner._funnelInsideLabelAlignment == null) ? c_DefFunnelInsideLabelAlignment : Owner._funnelInsideLabelAlignment; }
				set { Owner._funnelInsideLabelAlignment = value; }
			}

			public RdlEnum<ChartFunnelPyramidLabelStyle> LabelStyle
			{
				get { return (Owner._funnelLabelStyle == null) ? c_DefFunnelLabelStyle : Owner._funnelLabelStyle; }
				set { Owner._funnelLabelStyle = value; }
			}

			public RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> OutsideLabelPlacement
			{
				get { return (Owner._funnelOutsideLabelPlacement == null) ? c_DefFunnelOutsideLabelPlacement : Owner._funnelOutsideLabelPlacement; }
				set { Owner._funnelOutsideLabelPlacement = value; }
			}
		}

		/// <summary>
		/// Pyramid view, mirroring FunnelProps but over the separate pyramid fields, with the same
		/// defaults.
		/// </summary>
		public class PyramidProps : FunnelPyramidPropsBase
		{
			private static readonly RdlEnum<ChartFunnelPyramidInsideLabelAlignment> c_DefPyramidInsideLabelAlignment = new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>(ChartFunnelPyramidInsideLabelAlignment.Center);
			private static readonly RdlEnum<ChartFunnelPyramidLabelStyle> c_DefPyramidLabelStyle = new RdlEnum<ChartFunnelPyramidLabelStyle>(ChartFunnelPyramidLabelStyle.OutsideInColumn);
			private static readonly RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> c_DefPyramidOutsideLabelPlacement = new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>(ChartFunnelPyramidOutsideLabelPlacement.Right);

			internal PyramidProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartFunnelPyramidInsideLabelAlignment>(context, ccs, "PyramidInsideLabelAlignment", Owner._pyramidInsideLabelAlignment, 13);
				this.SetEnum<ChartFunnelPyramidLabelStyle>(context, ccs, "PyramidLabelStyle", Owner._pyramidLabelStyle, 14);
				this.SetEnum<ChartFunnelPyramidOutsideLabelPlacement>(context, ccs, "PyramidOutsideLabelPlacement", Owner._pyramidOutsideLabelPlacement, 15);
			}

			public RdlEnum<ChartFunnelPyramidInsideLabelAlignment> InsideLabelAlignment
			{
				get { return (Owner._pyramidInsideLabelAlignment == null) ? c_DefPyramidInsideLabelAlignment : Owner._pyramidInsideLabelAlignment; }
				set { Owner._pyramidInsideLabelAlignment = value; }
			}

			public RdlEnum<ChartFunnelPyramidLabelStyle> LabelStyle
			{
				get { return (Owner._pyramidLabelStyle == null) ? c_DefPyramidLabelStyle : Owner._pyramidLabelStyle; }
				set { Owner._pyramidLabelStyle = value; }
			}

			public RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> OutsideLabelPlacement
			{
				get { return (Owner._pyramidOutsideLabelPlacement == null) ? c_DefPyramidOutsideLabelPlacement : Owner._pyramidOutsideLabelPlacement; }
				set { Owner._pyramidOutsideLabelPlacement = value; }
			}
		}

		/// <summary>
		/// Plain range view. It writes only LabelStyle, which reads as Auto when unset.
		/// </summary>
		public class RangeProps : PropsBase
		{
			private static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

			internal RangeProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartDataLabelPosition>(context, ccs, "LabelStyle", Owner._labelStyle, 1);
			}

			public RdlEnum<ChartDataLabelPosition> LabelStyle
			{
				// As in the other views, the default is substituted on read, so an unset field
				// reads as Auto.
				get { return (Owner._labelStyle == null) ? c_DefLabelStyle : Owner._labelStyle; }
				// Assigning null clears the setting back to unset.
				set { Owner._labelStyle = value; }
			}
		}

		/// <summary>
		/// Smooth range view. It is identical to RangeProps.
		/// </summary>
		public class RangeSmoothProps : RangeProps
		{
			internal RangeSmoothProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Range column view. It writes DrawingStyle from the same field as ColumnBarPropsBase,
		/// with the same Default fallback, but it is not part of that class chain.
		/// </summary>
		public class RangeColumnProps : PropsBase
		{
			private static readonly RdlEnum<ChartSeriesDrawingStyle> c_DefDrawingStyle = new RdlEnum<ChartSeriesDrawingStyle>(ChartSeriesDrawingStyle.Default);

			internal RangeColumnProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartSeriesDrawingStyle>(context, ccs, "DrawingStyle", Owner._drawingStyle, 0);
			}

			public RdlEnum<ChartSeriesDrawingStyle> DrawingStyle
			{
				get { return (Owner._drawingStyle == null) ? c_DefDrawingStyle : Owner._drawingStyle; }
				set { Owner._drawingStyle = value; }
			}
		}

		/// <summary>
		/// Range bar view. It inherits DrawingStyle from RangeColumnProps and adds BarLabelStyle
		/// with its own Center default, rather than going through BarPropsBase.
		/// </summary>
		public class RangeBarProps : RangeColumnProps
		{
			private static readonly RdlEnum<ChartBarLabelStyle> c_DefBarLabelStyle = new RdlEnum<ChartBarLabelStyle>(ChartBarLabelStyle.Center);

			internal RangeBarProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			/// <summary>
			/// The order of writes is base settings, then DrawingStyle from RangeColumnProps, then
			/// BarLabelStyle.
			/// </summary>
			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartBarLabelStyle>(context, ccs, "BarLabelStyle", Owner._barLabelStyle, 12);
			}

			/// <summary>
			/// Reads the field shared with the bar views. An unset value reads as Center here, even
			/// though BarProps would read Outside.
			/// </summary>
			public RdlEnum<ChartBarLabelStyle> BarLabelStyle
			{
				get { return (Owner._barLabelStyle == null) ? c_DefBarLabelStyle : Owner._barLabelStyle; }
				set { Owner._barLabelStyle = value; }
			}
		}

		/// <summary>
		/// Stock view. When unset, LabelValueType reads as Close, OpenCloseStyle as Line and
		/// ShowOpenClose as Both.
		/// </summary>
		public class RangeStockProps : PropsBase
		{
			private static readonly RdlEnum<ChartLabelValueType> c_DefLabelValueType = new RdlEnum<ChartLabelValueType>(ChartLabelValueType.Close);
			private static readonly RdlEnum<ChartOpenCloseStyle> c_DefOpenCloseStyle = new RdlEnum<ChartOpenCloseStyle>(ChartOpenCloseStyle.Line);
			private static readonly RdlEnum<ChartShowOpenClose> c_DefShowOpenClose = new RdlEnum<ChartShowOpenClose>(ChartShowOpenClose.Both);

			internal RangeStockProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartLabelValueType>(context, ccs, "LabelValueType", Owner._labelValueType, 16);
				this.SetEnum<ChartOpenCloseStyle>(context, ccs, "OpenCloseStyle", Owner._openCloseStyle, 17);
				this.SetEnum<ChartShowOpenClose>(context, ccs, "ShowOpenClose", Owner._showOpenClose, 18);
			}

			public RdlEnum<ChartLabelValueType> LabelValueType
			{
				get { return (Owner._labelValueType == null) ? c_DefLabelValueType : Owner._labelValueType; }
				set { Owner._labelValueType = value; }
			}

			public RdlEnum<ChartOpenCloseStyle> OpenCloseStyle
			{
				get { return (Owner._openCloseStyle == null) ? c_DefOpenCloseStyle : Owner._openCloseStyle; }
				set { Owner._openCloseStyle = value; }
			}

			public RdlEnum<ChartShowOpenClose> ShowOpenClose
			{
				get { return (Owner._showOpenClose == null) ? c_DefShowOpenClose : Owner._showOpenClose; }
				set { Owner._showOpenClose = value; }
			}
		}

		/// <summary>
		/// Candlestick view. It shares LabelValueType with RangeStockProps and adds PriceDownColor
		/// and PriceUpColor, which read as the predefined Empty color when unset.
		/// </summary>
		public class RangeCandlestickProps : PropsBase
		{
			private static readonly RdlColor c_DefPriceDownColor = RdlColor.Predefined.Empty;
			private static readonly RdlColor c_DefPriceUpColor = RdlColor.Predefined.Empty;
			private static readonly RdlEnum<ChartLabelValueType> c_DefLabelValueType = new RdlEnum<ChartLabelValueType>(ChartLabelValueType.Close);

			internal RangeCandlestickProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartLabelValueType>(context, ccs, "LabelValueType", Owner._labelValueType, 16);
				SetColor(context, ccs, "PriceDownColor", Owner._priceDownColor, 19);
				SetColor(context, ccs, "PriceUpColor", Owner._priceUpColor, 20);
			}

			public RdlEnum<ChartLabelValueType> LabelValueType
			{
				get { return (Owner._labelValueType == null) ? c_DefLabelValueType : Owner._labelValueType; }
				set { Owner._labelValueType = value; }
			}

			public RdlColor PriceDownColor
			{
				get { return (Owner._priceDownColor == null) ? c_DefPriceDownColor : Owner._priceDownColor; }
				set { Owner._priceDownColor = value; }
			}

			public RdlColor PriceUpColor
			{
				get { return (Owner._priceUpColor == null) ? c_DefPriceUpColor : Owner._priceUpColor; }
				set { Owner._priceUpColor = value; }
			}
		}

		/// <summary>
		/// Error bar view. When unset, CenterMarkerStyle reads as Line and Style as Both.
		/// </summary>
		public class RangeErrorBarProps : PropsBase
		{
			private static readonly RdlEnum<ChartErrorBarCenterMarkerStyle> c_DefErrorBarCenterMarkerStyle = new RdlEnum<ChartErrorBarCenterMarkerStyle>(ChartErrorBarCenterMarkerStyle.Line);
			private static readonly RdlEnum<ChartErrorBarStyle> c_DefErrorBarStyle = new RdlEnum<ChartErrorBarStyle>(ChartErrorBarStyle.Both);

			internal RangeErrorBarProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartErrorBarCenterMarkerStyle>(context, ccs, "ErrorBarCenterMarkerStyle", Owner._errorBarCenterMarkerStyle, 21);
				this.SetEnum<ChartErrorBarStyle>(context, ccs, "ErrorBarStyle", Owner._errorBarStyle, 22);
			}

			/// <summary>
			/// The property is named CenterMarkerStyle here, but it stores into the error-bar
			/// center marker field that SetDataPointProps writes.
			/// </summary>
			public RdlEnum<ChartErrorBarCenterMarkerStyle> CenterMarkerStyle
			{
				get { return (Owner._errorBarCenterMarkerStyle == null) ? c_DefErrorBarCenterMarkerStyle : Owner._errorBarCenterMarkerStyle; }
				set { Owner._errorBarCenterMarkerStyle = value; }
			}

			public RdlEnum<ChartErrorBarStyle> Style
			{
				get { return (Owner._errorBarStyle == null) ? c_DefErrorBarStyle : Owner._errorBarStyle; }
				set { Owner._errorBarStyle = value; }
			}
		}

		/// <summary>
		/// Box plot view. It has no settings of its own, so only the base settings reach its
		/// points.
		/// </summary>
		public class RangeBoxPlotProps : PropsBase
		{
			internal RangeBoxPlotProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Scatter view. It writes only LabelStyle, which reads as Auto when unset.
		/// </summary>
		public class ScatterProps : PropsBase
		{
			private static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

			internal ScatterProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartDataLabelPosition>(context, ccs, "LabelStyle", Owner._labelStyle, 1);
			}

			public RdlEnum<ChartDataLabelPosition> LabelStyle
			{
				get { return (Owner._labelStyle == null) ? c_DefLabelStyle : Owner._labelStyle; }
				set { Owner._labelStyle = value; }
			}
		}

		/// <summary>
		/// Bubble view. It is identical to ScatterProps.
		/// </summary>
		public class ScatterBubbleProps : ScatterProps
		{
			internal ScatterBubbleProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		/// <summary>
		/// Polar view. It writes only LabelStyle, which reads as Auto when unset.
		/// </summary>
		public class PolarProps : PropsBase
		{
			private static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

			internal PolarProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}

			internal override void SetDataPointProps(DataPoint ccs, IScriptContext context)
			{
				base.SetDataPointProps(ccs, context);
				this.SetEnum<ChartDataLabelPosition>(context, ccs, "LabelStyle", Owner._labelStyle, 1);
			}

			public RdlEnum<ChartDataLabelPosition> LabelStyle
			{
				get { return (Owner._labelStyle == null) ? c_DefLabelStyle : Owner._labelStyle; }
				set { Owner._labelStyle = value; }
			}
		}

		/// <summary>
		/// Radar view. It is identical to PolarProps.
		/// </summary>
		public class RadarProps : PolarProps
		{
			internal RadarProps(ChartDataPointCustomProperties owner) : base(owner)
			{
			}
		}

		#region ** fields

		/// <summary>
		/// One view per supported type and subtype pair, 29 in all. All of them are created by the
		/// constructor and never replaced.
		/// </summary>
		ColumnProps _column;
		ColumnStackedProps _columnStacked;
		ColumnPercentStackedProps _columnPercentStacked;
		LineProps _line;
		LineSmoothProps _lineSmooth;
		LineSteppedProps _lineStepped;
		PieProps _pie;
		DoughnutProps _doughnut;
		FunnelProps _funnel;
		PyramidProps _pyramid;
		BarProps _bar;
		BarStackedProps _barStacked;
		BarPercentStackedProps _barPercentStacked;
		AreaProps _area;
		AreaSmoothProps _areaSmooth;
		AreaStackedProps _areaStacked;
		AreaPercentStackedProps _areaPercentStacked;
		RangeProps _range;
		RangeSmoothProps _rangeSmooth;
		RangeColumnProps _rangeColumn;
		RangeBarProps _rangeBar;
		RangeCandlestickProps _rangeCandlestick;
		RangeBoxPlotProps _rangeBoxPlot;
		RangeErrorBarProps _rangeErrorBar;
		RangeStockProps _rangeStock;
		ScatterProps _scatter;
		ScatterBubbleProps _scatterBubble;
		PolarProps _polar;
		RadarProps _radar;
		/// <summary>
		/// Set only through IScriptHostOwner.SetHost and returned by Host. It stays null until that
		/// call.
		/// </summary>
		private ChartDataPointCustomPropertiesHostBase _host;
		#endregion

		#region ** object model

		/// <summary>
		/// Creates every view eagerly and binds it to this object, so the view properties below
		/// return a non-null instance as soon as construction ends.
		/// </summary>
		public ChartDataPointCustomProperties()
		{
			_column = new ColumnProps(this);
			_columnStacked = new ColumnStackedProps(this);
			_columnPercentStacked = new ColumnPercentStackedProps(this);
			_line = new LineProps(this);
			_lineSmooth = new LineSmoothProps(this);
			_lineStepped = new LineSteppedProps(this);
			_pie = new PieProps(this);
			_doughnut = new DoughnutProps(this);
			_funnel = new FunnelProps(this);
			_pyramid = new PyramidProps(this);
			_bar = new BarProps(this);
			_barStacked = new BarStackedProps(this);
			_barPercentStacked = new BarPercentStackedProps(this);
			_area = new AreaProps(this);
			_areaSmooth = new AreaSmoothProps(this);
			_areaStacked = new AreaStackedProps(this);
			_areaPercentStacked = new AreaPercentStackedProps(this);
			_range = new RangeProps(this);
			_rangeSmooth = new RangeSmoothProps(this);
			_rangeColumn = new RangeColumnProps(this);
			_rangeBar = new RangeBarProps(this);
			_rangeCandlestick = new RangeCandlestickProps(this);
			_rangeBoxPlot = new RangeBoxPlotProps(this);
			_rangeErrorBar = new RangeErrorBarProps(this);
			_rangeStock = new RangeStockProps(this);
			_scatter = new ScatterProps(this);
			_scatterBubble = new ScatterBubbleProps(this);
			_polar = new PolarProps(this);
			_radar = new RadarProps(this);
		}

		/// <summary>
		/// Returns the shared static descriptor array, not a copy.
		/// </summary>
		internal override PropDesc[] GetProperties()
		{
			return s_Props;
		}

		/// <summary>
		/// Maps a series type and subtype to its view. A pair with no case, such as Bar with Smooth
		/// or Column with Stepped, falls through to the final return null.
		/// </summary>
		internal PropsBase GetProps(ChartSeriesType type, ChartSeriesSubtype subtype)
		{
			switch (type)
			{
			case ChartSeriesType.Area:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _area;
				case ChartSeriesSubtype.Smooth:
					return _areaSmooth;
				case ChartSeriesSubtype.Stacked:
					return _areaStacked;
				case ChartSeriesSubtype.PercentStacked:
					return _areaPercentStacked;
				}
				// Breaking out of the inner switch without a match leads to the null return at the
				// end, not to the next outer case.
				break;
			case ChartSeriesType.Bar:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _bar;
				case ChartSeriesSubtype.Stacked:
					return _barStacked;
				case ChartSeriesSubtype.PercentStacked:
					return _barPercentStacked;
				}
				break;
			case ChartSeriesType.Column:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _column;
				case ChartSeriesSubtype.Stacked:
					return _columnStacked;
				case ChartSeriesSubtype.PercentStacked:
					return _columnPercentStacked;
				}
				break;
			case ChartSeriesType.Line:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _line;
				case ChartSeriesSubtype.Smooth:
					return _lineSmooth;
				case ChartSeriesSubtype.Stepped:
					return _lineStepped;
				}
				break;
			case ChartSeriesType.Polar:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _polar;
				case ChartSeriesSubtype.Radar:
					return _radar;
				}
				break;
			case ChartSeriesType.Range:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _range;
				case ChartSeriesSubtype.Smooth:
					return _rangeSmooth;
				case ChartSeriesSubtype.Candlestick:
					return _rangeCandlestick;
				case ChartSeriesSubtype.Stock:
					return _rangeStock;
				case ChartSeriesSubtype.Bar:
					return _rangeBar;
				case ChartSeriesSubtype.Column:
					return _rangeColumn;
				case ChartSeriesSubtype.BoxPlot:
					return _rangeBoxPlot;
				case ChartSeriesSubtype.ErrorBar:
					return _rangeErrorBar;
				}
				break;
			case ChartSeriesType.Scatter:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _scatter;
				case ChartSeriesSubtype.Bubble:
					return _scatterBubble;
				}
				break;
			// Shape series cover pie, doughnut, funnel and pyramid. The exploded pie and doughnut
			// subtypes map to the same views as their plain forms, so both share the Exploded
			// setting.
			case ChartSeriesType.Shape:
				switch (subtype)
				{
				case ChartSeriesSubtype.Plain:
					return _pie;
				case ChartSeriesSubtype.ExplodedPie:
					return _pie;
				case ChartSeriesSubtype.Doughnut:
					return _doughnut;
				case ChartSeriesSubtype.ExplodedDoughnut:
					return _doughnut;
				case ChartSeriesSubtype.Funnel:
					return _funnel;
				case ChartSeriesSubtype.Pyramid:
					return _pyramid;
				}
				break;
			}
			// Reached for any type not listed above or any unlisted subtype of a listed type.
			return null;
		}

		#region ** static from item properties

		/// <summary>
		/// Applies the view chosen by GetProps to one data point. The point is left unchanged when
		/// the type and subtype pair has no view.
		/// </summary>
		internal void SetSeriesProps(DataPoint ccs, IScriptContext context, ChartSeriesType type, ChartSeriesSubtype subtype)
		{
			PropsBase props = GetProps(type, subtype);
			if (props == null)
				return;
			props.SetProps(ccs, context);
		}

		#endregion

		#endregion

		#region ** ChartCustomProperties overrides
		internal override ExpressionHostBase Host
		{
			get { return _host; }
		}

		/// <summary>
		/// Copies the base settings first, then the 23 setting fields when the source is of this
		/// class. The views stay bound to this object, so they show the copied values. Neither
		/// _host nor the views are copied.
		/// </summary>
		public override void AssignFrom(CustomProperties source)
		{
			base.AssignFrom(source);
			// A source of another CustomProperties type passes this test only as null, so only the
			// base part is copied.
			ChartDataPointCustomProperties ccp = source as ChartDataPointCustomProperties;
			if (ccp != null)
			{
				// Copies each field reference as is, including nulls, so settings that are unset
				// in the source also become unset here.
				_exploded = ccp._exploded;
				_drawingStyle = ccp._drawingStyle;
				_labelStyle = ccp._labelStyle;
				_barLabelStyle = ccp._barLabelStyle;
				_calloutLineColor = ccp._calloutLineColor;
				_labelsHorizontalLineSize = ccp._labelsHorizontalLineSize;
				_labelsRadialLineSize = ccp._labelsRadialLineSize;
				_pieLabelStyle = ccp._pieLabelStyle;
				_pieLineColor = ccp._pieLineColor;
				_showMarkerLines = ccp._showMarkerLines;
				_funnelInsideLabelAlignment = ccp._funnelInsideLabelAlignment;
				_funnelLabelStyle = ccp._funnelLabelStyle;
				_funnelOutsideLabelPlacement = ccp._funnelOutsideLabelPlacement;
				_pyramidInsideLabelAlignment = ccp._pyramidInsideLabelAlignment;
				_pyramidLabelStyle = ccp._pyramidLabelStyle;
				_pyramidOutsideLabelPlacement = ccp._pyramidOutsideLabelPlacement;
				_labelValueType = ccp._labelValueType;
				_openCloseStyle = ccp._openCloseStyle;
				_showOpenClose = ccp._showOpenClose;
				_priceDownColor = ccp._priceDownColor;
				_priceUpColor = ccp._priceUpColor;
				_errorBarCenterMarkerStyle = ccp._errorBarCenterMarkerStyle;
				_errorBarStyle = ccp._errorBarStyle;
			}
		}
		#endregion

		#region ** object model properties overrides

		/// <summary>
		/// Each property returns the view created in the constructor, so repeated reads give the
		/// same instance.
		/// </summary>
		public ColumnProps Column { get { return _column; } }
		public ColumnStackedProps ColumnStacked { get { return _columnStacked; } }
		public ColumnPercentStackedProps ColumnPercentStacked { get { return _columnPercentStacked; } }
		public LineProps Line { get { return _line; } }
		public LineSmoothProps LineSmooth { get { return _lineSmooth; } }
		public LineSteppedProps LineStepped { get { return _lineStepped; } }
		public PieProps Pie { get { return _pie; } }
		public DoughnutProps Doughnut { get { return _doughnut; } }
		public FunnelProps Funnel { get { return _funnel; } }
		public PyramidProps Pyramid { get { return _pyramid; } }
		public BarProps Bar { get { return _bar; } }
		public BarStackedProps BarStacked { get { return _barStacked; } }
		public BarPercentStackedProps BarPercentStacked { get { return _barPercentStacked; } }
		public AreaProps Area { get { return _area; } }
		public AreaSmoothProps AreaSmooth { get { return _areaSmooth; } }
		public AreaStackedProps AreaStacked { get { return _areaStacked; } }
		public AreaPercentStackedProps AreaPercentStacked { get { return _areaPercentStacked; } }
		public RangeProps Range { get { return _range; } }
		public RangeSmoothProps RangeSmooth { get { return _rangeSmooth; } }
		public RangeColumnProps RangeColumn { get { return _rangeColumn; } }
		public RangeBarProps RangeBar { get { return _rangeBar; } }
		public RangeCandlestickProps RangeCandlestick { get { return _rangeCandlestick; } }
		public RangeBoxPlotProps RangeBoxPlot { get { return _rangeBoxPlot; } }
		public RangeErrorBarProps RangeErrorBar { get { return _rangeErrorBar; } }
		public RangeStockProps RangeStock { get { return _rangeStock; } }
		public ScatterProps Scatter { get { return _scatter; } }
		public ScatterBubbleProps ScatterBubble { get { return _scatterBubble; } }
		public PolarProps Polar { get { return _polar; } }
		public RadarProps Radar { get { return _radar; } }
		#endregion

		#region ** IScriptHostOwner

		/// <summary>
		/// Tells the scripting layer which host type to supply. SetHost casts to this same type.
		/// </summary>
		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartDataPointCustomPropertiesHostBase); }
		}
		/// <summary>
		/// Any host that is not a ChartDataPointCustomPropertiesHostBase makes the cast throw
		/// InvalidCastException.
		/// </summary>
		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ChartDataPointCustomPropertiesHostBase)host;
		}

		/// <summary>
		/// Returns null instead of an empty sequence, because this owner has no child script host
		/// owners.
		/// </summary>
		System.Collections.Generic.IEnumerable<C1.FendaRio.Rdl2008.Scripting.IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return null;
		}

		#endregion
	}
}
