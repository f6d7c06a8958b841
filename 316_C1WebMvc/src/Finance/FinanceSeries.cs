using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Finance
{
	/// <summary>
	/// Defines the Fibonacci fans tool.
	/// </summary>
	[C1TagHelperName("c1-flex-chart-fibonacci-fans")]
	public class FibonacciFans<T> : ExtraSeries<T>
	{
		/// <summary>
		/// The parameterless constructor is internal, so outside code must go through the owner
		/// overload. Both constructors call Initialize so the defaults are the same on either path.
		/// </summary>
		internal FibonacciFans()
		{
			Initialize();
		}

		private void Initialize()
		{
			// These values must stay equal to the DefaultValue attribute on Levels. Property code
			// treats a value equal to DefaultValue as unchanged, so a mismatch would make a fresh
			// instance look modified. A new array is created per instance, so changing one fan's
			// levels never affects another.
			Levels = new double[] { 0d, 23.6, 38.2, 50d, 61.8, 100d };
			// Must stay equal to the DefaultValue(Chart.LabelPosition.Top) on the property below.
			LabelPosition = Chart.LabelPosition.Top;
		}

		/// <summary>
		/// Gets or sets the starting point of the trend line.
		/// </summary>
		[C1Ignore]
		public DataPoint Start { get; set; }

		/// <summary>
		/// Gets or sets the ending point of the trend line.
		/// </summary>
		[C1Ignore]
		public DataPoint End { get; set; }

		/// <summary>
		/// Gets or sets the levels of the fans.
		/// </summary>
		[C1Ignore]
		[DefaultValue(new double[] { 0d, 23.6, 38.2, 50d, 61.8, 100d })]
		public double[] Levels { get; set; }

		/// <summary>
		/// Gets or sets the position of the labels.
		/// </summary>
		[C1Ignore]
		[DefaultValue(Chart.LabelPosition.Top)]
		public Chart.LabelPosition LabelPosition { get; set; }

		/// <summary>
		/// Creates one instance of the series with the specified owner.
		/// </summary>
		/// <param name="owner">The chart which owns the series.</param>
		public FibonacciFans(FlexChartCore<T> owner) : base(owner)
		{
			// Runs after the base constructor, so these defaults replace anything the base may
			// have set for these members.
			Initialize();
		}

		/// <summary>
		/// Gets the type name of the extra series.
		/// </summary>
		public override string ExtraSeriesTypeName
		{
			// The returned name is a fixed literal that identifies this kind of extra series.
			// Renaming it changes the type name reported for every instance.
			get { return "FibonacciFans"; }
		}
	}

	/// <summary>
	/// Defines the Fibonacci time zones tool.
	/// </summary>
	[C1TagHelperName("c1-flex-chart-fibonacci-time-zones")]
	public class FibonacciTimeZones<T> : ExtraSeries<T>
	{
		/// <summary>
		/// As with FibonacciFans, both constructors run Initialize so every instance starts with
		/// the same defaults.
		/// </summary>
		internal FibonacciTimeZones()
		{
			Initialize();
		}

		private void Initialize()
		{
			// Fibonacci offsets. From 2 onward, each level is the sum of the two before it, for
			// example 3 + 5 = 8 and 13 + 21 = 34. Keep this list identical to the DefaultValue on
			// Levels.
			Levels = new double[] { 0d, 1d, 2d, 3d, 5d, 8d, 13d, 21d, 34d };
			// Matches DefaultValue(Chart.LabelPosition.Right). Time zones default to the right,
			// whereas fans default to Top.
			LabelPosition = Chart.LabelPosition.Right;
		}

		/// <summary>
		/// Gets or sets the starting X value.
		/// </summary>
		[C1Ignore]
		public object StartX { get; set; }

		/// <summary>
		/// Gets or sets the ending X value.
		/// </summary>
		[C1Ignore]
		public object EndX { get; set; }

		/// <summary>
		/// Gets or sets the levels of the time zones.
		/// </summary>
		[C1Ignore]
		[DefaultValue(new double[] { 0d, 1d, 2d, 3d, 5d, 8d, 13d, 21d, 34d })]
		public double[] Levels { get; set; }

		/// <summary>
		/// Gets or sets the position of the labels.
		/// </summary>
		[C1Ignore]
		[DefaultValue(Chart.LabelPosition.Right)]
		public Chart.LabelPosition LabelPosition { get; set; }

		/// <summary>
		/// Creates one instance of the series with the specified owner.
		/// </summary>
		/// <param name="owner">The chart which owns the series.</param>
		public FibonacciTimeZones(FlexChartCore<T> owner) : base(owner)
		{
			Initialize();
		}

		/// <summary>
		/// Gets the type name of the extra series.
		/// </summary>
		public override string ExtraSeriesTypeName
		{
			// Fixed type name for this extra series. Keep it distinct from the other series names.
			get { return "FibonacciTimeZones"; }
		}
	}

	/// <summary>
	/// Defines the extra options of the financial chart types.
	/// </summary>
	public class FinancialExtraOptions
	{
		/// <summary>
		/// Internal constructor. Instances are only created inside this assembly.
		/// </summary>
		internal FinancialExtraOptions()
		{
			Initialize();
		}

		private void Initialize()
		{
			// Every assignment here mirrors the DefaultValue attribute on the matching property.
			// Change both together, or defaults will be reported as user changes.
			KagiFields = DataFields.Close;
			KagiRangeMode = RangeMode.Fixed;
			// Kagi reversal and Renko box size both default to 14.
			KagiReversalAmount = 14;
			// The Line Break chart starts with 3 new line breaks.
			LineBreakNewLineBreaks = 3;
			RenkoFields = DataFields.Close;
			RenkoRangeMode = RangeMode.Fixed;
			RenkoBoxSize = 14;
			// Point and Figure defaults are a box size of 1, a reversal of 3 and a period of 20,
			// under traditional scaling.
			PointAndFigureBoxSize = 1;
			PointAndFigureReversal = 3;
			PointAndFigurePeriod = 20;
			PointAndFigureFields = DataFields.Close;
			PointAndFigureScaling = PointAndFigureScaling.Traditional;
		}

		/// <summary>
		/// Gets or sets the data fields of the Kagi chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(DataFields.Close)]
		public DataFields KagiFields { get; set; }

		/// <summary>
		/// Gets or sets the range mode of the Kagi chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(RangeMode.Fixed)]
		public RangeMode KagiRangeMode { get; set; }

		/// <summary>
		/// Gets or sets the reversal amount of the Kagi chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(14)]
		public int KagiReversalAmount { get; set; }

		/// <summary>
		/// Gets or sets the number of new line breaks of the Line Break chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(3)]
		public int LineBreakNewLineBreaks { get; set; }

		/// <summary>
		/// Gets or sets the data fields of the Renko chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(DataFields.Close)]
		public DataFields RenkoFields { get; set; }

		/// <summary>
		/// Gets or sets the range mode of the Renko chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(RangeMode.Fixed)]
		public RangeMode RenkoRangeMode { get; set; }

		/// <summary>
		/// Gets or sets the box size of the Renko chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(14)]
		public int RenkoBoxSize { get; set; }

		/// <summary>
		/// Gets or sets the box size of the Point and Figure chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(1)]
		public int PointAndFigureBoxSize { get; set; }

		/// <summary>
		/// Gets or sets the reversal amount of the Point and Figure chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(3)]
		public int PointAndFigureReversal { get; set; }

		/// <summary>
		/// Gets or sets the period of the Point and Figure chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(20)]
		public int PointAndFigurePeriod { get; set; }

		/// <summary>
		/// Gets or sets the data fields of the Point and Figure chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(DataFields.Close)]
		public DataFields PointAndFigureFields { get; set; }

		/// <summary>
		/// Gets or sets the scaling of the Point and Figure chart.
		/// </summary>
		[C1Ignore]
		[DefaultValue(PointAndFigureScaling.Traditional)]
		public PointAndFigureScaling PointAndFigureScaling { get; set; }
	}

	/// <summary>
	/// Defines a series of the financial chart.
	/// </summary>
	[C1TagHelperName("c1-financial-chart-series")]
	public class FinancialSeries<T> : ChartSeriesBase<T>
	{
		/// <summary>
		/// Initialize is empty here; both constructors still call it, so any default added later
		/// applies on either path.
		/// </summary>
		internal FinancialSeries()
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the chart type of the series.
		/// </summary>
		[C1Ignore]
		public ChartType? ChartType { get; set; }

		/// <summary>
		/// Creates one instance of the series with the specified owner.
		/// </summary>
		/// <param name="owner">The chart which owns the series.</param>
		public FinancialSeries(FinancialChart<T> owner) : base(owner)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Defines the MACD indicator.
	/// </summary>
	[C1TagHelperName("c1-flex-chart-macd")]
	public class Macd<T> : MacdBase<T>
	{
		/// <summary>
		/// Macd adds no defaults of its own. The period defaults come from MacdBase, whose
		/// constructors run first.
		/// </summary>
		internal Macd()
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the styles of the indicator lines.
		/// </summary>
		[C1Ignore]
		public IDictionary<string, SVGStyle> Styles { get; set; }

		/// <summary>
		/// Creates one instance of the indicator with the specified owner.
		/// </summary>
		/// <param name="owner">The chart which owns the indicator.</param>
		public Macd(FlexChartCore<T> owner) : base(owner)
		{
			Initialize();
		}

		/// <summary>
		/// Gets the type name of the extra series.
		/// </summary>
		public override string ExtraSeriesTypeName
		{
			// Fixed type name for the MACD indicator. Other MacdBase subclasses supply their own
			// names.
			get { return "Macd"; }
		}
	}

	/// <summary>
	/// The base class of the MACD indicators.
	/// </summary>
	public abstract class MacdBase<T> : ExtraSeries<T>
	{
		/// <summary>
		/// The abstract base holds the periods shared by MACD-style indicators. Its constructors
		/// are internal, so subclasses can only be defined in this assembly.
		/// </summary>
		internal MacdBase()
		{
			Initialize();
		}

		private void Initialize()
		{
			// The fast period (12) is below the slow period (26), and the smoothing period is 9.
			// Each value must match its DefaultValue attribute.
			FastPeriod = 12d;
			SlowPeriod = 26d;
			SmoothingPeriod = 9d;
		}

		/// <summary>
		/// Gets or sets the fast period.
		/// </summary>
		[C1Ignore]
		[DefaultValue(12d)]
		public double FastPeriod { get; set; }

		/// <summary>
		/// Gets or sets the slow period.
		/// </summary>
		[C1Ignore]
		[DefaultValue(26d)]
		public double SlowPeriod { get; set; }

		/// <summary>
		/// Gets or sets the smoothing period.
		/// </summary>
		[C1Ignore]
		[DefaultValue(9d)]
		public double SmoothingPeriod { get; set; }

		/// <summary>
		/// This is the constructor that derived owner-based constructors chain to. It sets the
		/// period defaults before the subclass body runs.
		/// </summary>
		internal MacdBase(FlexChartCore<T> owner) : base(owner)
		{
			Initialize();
		}
	}

	/// <summary>
	/// The base class of the indicators with a single period.
	/// </summary>
	public abstract class SingleOverlayIndicatorBase<T> : ExtraSeries<T>
	{
		/// <summary>
		/// Base for indicators driven by a single period. The internal constructors keep
		/// subclassing inside this assembly.
		/// </summary>
		internal SingleOverlayIndicatorBase()
		{
			Initialize();
		}

		private void Initialize()
		{
			// The default period of 14 must equal DefaultValue(14d) on Period.
			Period = 14d;
		}

		/// <summary>
		/// Gets or sets the period.
		/// </summary>
		[C1Ignore]
		[DefaultValue(14d)]
		public double Period { get; set; }

		internal SingleOverlayIndicatorBase(FlexChartCore<T> owner) : base(owner)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Defines the Stochastic oscillator.
	/// </summary>
	[C1TagHelperName("c1-flex-chart-stochastic")]
	public class Stochastic<T> : ExtraSeries<T>
	{
		internal Stochastic()
		{
			Initialize();
		}

		/// <summary>
		/// The %K period is 14 and the %D period is 3. A smoothing period of 1 applies no extra
		/// smoothing window beyond a single value. All three must match their DefaultValue
		/// attributes.
		/// </summary>
		private void Initialize()
		{
			KPeriod = 14d;
			DPeriod = 3d;
			SmoothingPeriod = 1d;
		}

		/// <summary>
		/// Gets or sets the period of the %K line.
		/// </summary>
		[C1Ignore]
		[DefaultValue(14d)]
		public double KPeriod { get; set; }

		/// <summary>
		/// Gets or sets the period of the %D line.
		/// </summary>
		[C1Ignore]
		[DefaultValue(3d)]
		public double DPeriod { get; set; }

		/// <summary>
		/// Gets or sets the smoothing period.
		/// </summary>
		[C1Ignore]
		[DefaultValue(1d)]
		public double SmoothingPeriod { get; set; }

		/// <summary>
		/// Gets or sets the styles of the indicator lines.
		/// </summary>
		[C1Ignore]
		public IDictionary<string, SVGStyle> Styles { get; set; }

		/// <summary>
		/// Creates one instance of the indicator with the specified owner.
		/// </summary>
		/// <param name="owner">The chart which owns the indicator.</param>
		public Stochastic(FlexChartCore<T> owner) : base(owner)
		{
			Initialize();
		}

		/// <summary>
		/// Gets the type name of the extra series.
		/// </summary>
		public override string ExtraSeriesTypeName
		{
			// Fixed type name for the Stochastic oscillator.
			get { return "Stochastic"; }
		}
	}
}
