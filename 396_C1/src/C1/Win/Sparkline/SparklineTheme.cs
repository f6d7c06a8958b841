/*
 * Holds the sparkline's appearance settings (axis, series and marker colors, line weight and bar
 * distance) as entries kept by the base theme through GetProperty and SetProperty, each keyed by a
 * string equal to the property name. Every property has a ShouldSerialize and a Reset method in
 * the naming pattern the Windows Forms designer looks for, so the key string must match across the
 * getter, the setter and both helpers. The constructor stores empty colors and zeros, and
 * SparklineThemeProvider.CreateEmptyTheme then writes real defaults over them. Renderers read
 * these values on every draw.
 */
using C1.Win.C1Themes;
using C1.Win.Sparkline.Localization;
using System.Drawing;

namespace C1.Win.Sparkline
{
    /// <summary>
    /// The constructor is internal, so only the provider creates instances; renderers reach them
    /// through the engine's Theme property.
    /// </summary>
    public class SparklineTheme : BaseTheme
	{
        internal SparklineTheme(SparklineThemeProvider provider) : base(provider)
		{
			Root = "C1Sparkline";
			// Seeds every key with the same value its Reset method restores, so a fresh theme and
			// a reset one hold matching values.
			AxisColor = Color.Empty;
			FirstMarkerColor = Color.Empty;
			HighMarkerColor = Color.Empty;
			LastMarkerColor = Color.Empty;
			LineWeight = 0;
			LowMarkerColor = Color.Empty;
			MarkersColor = Color.Empty;
			NegativeColor = Color.Empty;
			SeriesColor = Color.Empty;
			BarDistance = 0;
		}

		[C1Category("Appearance")] 
		[C1Description("Styles.AxisColor", "Gets or sets the color of the axis.")] public Color AxisColor
		{
			get { return (Color)GetProperty("AxisColor"); }
			set { SetProperty(value, "AxisColor"); }
		}

		/// <summary>
		/// True when the stored value differs from the base's default, which tells the designer to
		/// write AxisColor into generated code; the same shape repeats for every property below.
		/// </summary>
		protected internal bool ShouldSerializeAxisColor()
		{
			return !IsDefaultProperty("AxisColor");
		}
		
		protected internal void ResetAxisColor()
		{
			// Restores Color.Empty, not the Black that CreateEmptyTheme assigns, so a reset axis
			// color ends up empty.
			ResetProperty("AxisColor", Color.Empty);
		}

		[C1Category("Appearance")]
		[C1Description("Styles.FirstMarkerColor", "Gets or sets the color of the first data point.")]public Color FirstMarkerColor
		{
			get { return (Color)GetProperty("FirstMarkerColor"); }
			set { SetProperty(value, "FirstMarkerColor"); }
		}

		protected internal bool ShouldSerializeFirstMarkerColor()
		{
			return !IsDefaultProperty("FirstMarkerColor");
		}

		protected internal void ResetFirstMarkerColor()
		{
			ResetProperty("FirstMarkerColor", Color.Empty);
		}

        [C1Category("Appearance")]
		[C1Description("Styles.HighMarkerColor", "Gets or sets the color of the highest data point.")] public Color HighMarkerColor
		{
			get { return (Color)GetProperty("HighMarkerColor"); }
			set { SetProperty(value, "HighMarkerColor"); }
		}

		protected internal bool ShouldSerializeHighMarkerColor()
		{
			return !IsDefaultProperty("HighMarkerColor");
		}

		protected internal void ResetHighMarkerColor()
		{
			ResetProperty("HighMarkerColor", Color.Empty);
		}

        [C1Category("Appearance")]
		[C1Description("Styles.LastMarkerColor", "Gets or sets the color of the last data point.")] public Color LastMarkerColor
		{
			get { return (Color)GetProperty("LastMarkerColor"); }
			set { SetProperty(value, "LastMarkerColor"); }
		}

		protected internal bool ShouldSerializeLastMarkerColor()
		{
			return !IsDefaultProperty("LastMarkerColor");
		}

		protected internal void ResetLastMarkerColor()
		{
			ResetProperty("LastMarkerColor", Color.Empty);
		}

        [C1Category("Appearance")]
		[C1Description("Styles.LineWeight", "Gets or sets a value that specifies the line weight.")] public double LineWeight
		{
			// Stored as a double; LineRenderer converts it to a float for the pen width.
			get { return (double)GetProperty("LineWeight"); }
			set { SetProperty(value, "LineWeight"); }
		}
			
		protected internal bool ShouldSerializeLineWeight()
		{
			return !IsDefaultProperty("LineWeight");
		}
		protected internal void ResetLineWeight()
		{
			// 0d rather than 0 keeps the value a double, matching the double cast in the getter;
			// BarDistance below resets with the int 0 for the same reason.
			ResetProperty("LineWeight", 0d);
		}

        [C1Category("Appearance")]
		[C1Description("Styles.LowMarkerColor", "Gets or sets the color of the lowest data point.")] public Color LowMarkerColor
		{
			get { return (Color)GetProperty("LowMarkerColor"); }
			set { SetProperty(value, "LowMarkerColor"); }
		}

		protected internal bool ShouldSerializeLowMarkerColor()
		{
			return !IsDefaultProperty("LowMarkerColor");
		}

		protected internal void ResetLowMarkerColor()
		{
			ResetProperty("LowMarkerColor", Color.Empty);
		}

        [C1Category("Appearance")]
		[C1Description("Styles.MarkersColor", "Gets or sets a value that specifies the color of the data markers.")] public Color MarkersColor
		{
			get { return (Color)GetProperty("MarkersColor"); }
			set { SetProperty(value, "MarkersColor"); }
		}

		protected internal bool ShouldSerializeMarkersColor()
		{
			return !IsDefaultProperty("MarkersColor");
		}

		protected internal void ResetMarkersColor()
		{
			ResetProperty("MarkersColor", Color.Empty);
		}

        [C1Category("Appearance")]
        [C1Description("Styles.NegativeColor", "Gets or sets a value that specifies the color of the negative data points.")] public Color NegativeColor
		{
			get { return (Color)GetProperty("NegativeColor"); }
			set { SetProperty(value, "NegativeColor"); }
		}

		protected internal bool ShouldSerializeNegativeColor()
		{
			return !IsDefaultProperty("NegativeColor");
		}

		protected internal void ResetNegativeColor()
		{
			ResetProperty("NegativeColor", Color.Empty);
		}

        [C1Category("Appearance")]
		[C1Description("Styles.SeriesColor", "Gets or sets a value that specifies the color sparkline.")] public Color SeriesColor
		{
			get { return (Color)GetProperty("SeriesColor"); }
			set { SetProperty(value, "SeriesColor"); }
		}

		protected internal bool ShouldSerializeSeriesColor()
		{
			return !IsDefaultProperty("SeriesColor");
		}

		protected internal void ResetSeriesColor()
		{
			ResetProperty("SeriesColor", Color.Empty);
		}

        [C1Category("Appearance")]
		[C1Description("Styles.BarDistance", "Specifies the distance between two bars of a bar sparkline.")] public int BarDistance
		{
			// Read by ColumnRenderer and WinLossRenderer as pixels taken off each bar's slot, with
			// half of it used as an offset before each bar.
			get { return (int)GetProperty("BarDistance"); }
			set { SetProperty(value, "BarDistance"); }
		}

		protected internal bool ShouldSerializeBarDistance()
		{
			return !IsDefaultProperty("BarDistance");
		}

		protected internal void ResetBarDistance()
		{
			ResetProperty("BarDistance", 0);
		}
	}
}
