/*
 * Pushes theme values from a ThemeApplier into a chart's base settings and into its ChartStyle
 * objects, with a matching reset path that puts the built-in defaults back. Each value is read by
 * a key made from a path constant plus the property name, with a fallback value passed alongside.
 * Every property follows the same order: first ask ShouldSerialize whether the property is set,
 * then store the theme or default value in its backing field or default, and finally call the
 * property's Reset only when it was not set. Each entry point wraps its work in BeginUpdate and
 * EndUpdate, and FlexChartAxisStyleLoader adds the same steps for the X and Y axes.
 */
using System.Drawing;

internal class FlexChartStyleLoader
{
    /// <summary>
    /// Each prefix ends in a backslash so a property name can be appended directly, as in
    /// ChartStylePath + "Font".
    /// </summary>
    protected const string RootPath = @"DorviRo\FlexChart\";
    protected const string StylesPath = @"DorviRo\FlexChart\Styles\";
    protected const string ChartStylePath = @"DorviRo\FlexChart\Styles\Chart\";
    protected const string PlotStylePath = @"DorviRo\FlexChart\Styles\Plot\";
    protected const string SelectionStylePath = @"DorviRo\FlexChart\Styles\Selection\";
    /// <summary>
    /// This path and the header border path point under the Header section, so header styles are
    /// read from their own keys.
    /// </summary>
    protected const string HeaderStylePath = @"DorviRo\FlexChart\Styles\Header\";
    protected const string HeaderBorderStylePath = @"DorviRo\FlexChart\Styles\Header\Border\";
    protected const string FooterStylePath = @"DorviRo\FlexChart\Styles\Footer\";
    protected const string FooterBorderStylePath = @"DorviRo\FlexChart\Styles\Footer\Border\";
    protected const string LegendStylePath = @"DorviRo\FlexChart\Styles\Legend\";
    protected const string LegendBorderStylePath = @"DorviRo\FlexChart\Styles\Legend\Border\";

    internal void LoadFlexChartStyle(ThemeApplier o, C1.Win.Chart.FlexChartBase chart)
    {
        chart.BeginUpdate();

        // Each reset flag is read before the default changes. The chart keeps the theme value as
        // its default and assigns it to Font only when the font was not set, so an explicit font
        // stays. The font falls back to null and the colors fall back to Color.Empty.
        var resetFont = !chart.ShouldSerializeFont();
        chart.defaultFont = o.GetFont(ChartStylePath + @"Font", null);
        if (resetFont)
            chart.Font = chart.defaultFont;
        var resetBackColor = !chart.ShouldSerializeBackColor();
        chart.defaultBackColor = o.GetColor(ChartStylePath + @"BackColor", Color.Empty);
        if (resetBackColor)
            chart.BackColor = chart.defaultBackColor;
        var resetForeColor = !chart.ShouldSerializeForeColor();
        chart.defaultForeColor = o.GetColor(ChartStylePath + @"ForeColor", Color.Empty);
        if (resetForeColor)
            chart.ForeColor = chart.defaultForeColor;
        // The palette goes through DefaultPalette and ResetPalette rather than a direct
        // assignment, with Standard as the fallback.
        var resetPalette = !chart.ShouldSerializePalette();
        chart.DefaultPalette = o.GetEnum<DorviRo.Palette>(ChartStylePath + @"Palette", DorviRo.Palette.Standard);
        if (resetPalette)
            chart.ResetPalette();

        // Eight ChartStyle objects are loaded the same way: plot, selection, and a style plus a
        // border style each for header, footer and legend.
        LoadChartStyle(o, chart.PlotStyle, PlotStylePath);

        LoadChartStyle(o, chart.SelectionStyle, SelectionStylePath);

        LoadChartStyle(o, chart.Header.Style, HeaderStylePath);
        LoadChartStyle(o, chart.Header.BorderStyle, HeaderBorderStylePath);

        LoadChartStyle(o, chart.Footer.Style, FooterStylePath);
        LoadChartStyle(o, chart.Footer.BorderStyle, FooterBorderStylePath);

        LoadChartStyle(o, chart.Legend.Style, LegendStylePath);
        LoadChartStyle(o, chart.Legend.BorderStyle, LegendBorderStylePath);

        chart.EndUpdate();
    }

    /// <summary>
    /// Writes the theme value for each of the five properties straight into the style's backing
    /// field, with the ChartStyle default as the fallback. It then calls each Reset method only for
    /// properties that ShouldSerialize reported as not set beforehand.
    /// </summary>
    protected static void LoadChartStyle(ThemeApplier o, C1.Win.Chart.ChartStyle style, string path)
    {
        var resetStrokeColor = !style.ShouldSerializeStrokeColor();
        style._strokeColor = o.GetColor(path + @"StrokeColor", C1.Win.Chart.ChartStyle.DefaultStrokeColor);
        if (resetStrokeColor)
            style.ResetStrokeColor();

        var resetFillColor = !style.ShouldSerializeFillColor();
        style._fillColor = o.GetColor(path + @"FillColor", C1.Win.Chart.ChartStyle.DefaultFillColor);
        if (resetFillColor)
            style.ResetFillColor();

        var resetStrokeWidth = !style.ShouldSerializeStrokeWidth();
        // The width is read as a double and narrowed to float for the field.
        style._strokeWidth = (float)o.GetDouble(path + @"StrokeWidth", C1.Win.Chart.ChartStyle.DefaultStrokeWidth);
        if (resetStrokeWidth)
            style.ResetStrokeWidth();
        var resetVerticalText = !style.ShouldSerializeVerticalText();
        style._verticalText = o.GetBool(path + @"VerticalText", C1.Win.Chart.ChartStyle.DefaultVerticalText);
        if (resetVerticalText)
            style.ResetVerticalText();

        var resetFont = !style.ShouldSerializeFont();
        style._font = o.GetFont(path + @"Font", C1.Win.Chart.ChartStyle.DefaultFont);
        if (resetFont)
            style.ResetFont();
    }

    /// <summary>
    /// Mirrors LoadFlexChartStyle: unset properties are reset, and the chart defaults go back to
    /// null, Color.Empty and Standard.
    /// </summary>
    internal void ResetFlexChartStyles(C1.Win.Chart.FlexChartBase chart)
    {
        chart.BeginUpdate();

        if (!chart.ShouldSerializeFont())
            chart.ResetFont();
        chart.defaultFont = null;
        if (!chart.ShouldSerializeBackColor())
            chart.ResetBackColor();
        chart.defaultBackColor = Color.Empty;
        if (!chart.ShouldSerializeForeColor())
            chart.ResetForeColor();
        chart.defaultForeColor = Color.Empty;
        // Unlike the font and colors, the palette default is restored before ResetPalette runs,
        // and only when the palette was not set. An explicit palette keeps its current
        // DefaultPalette.
        if (!chart.ShouldSerializePalette())
        {
            chart.DefaultPalette = DorviRo.Palette.Standard;
            chart.ResetPalette();
        }

        ResetChartStyle(chart.PlotStyle);
        ResetChartStyle(chart.SelectionStyle);

        ResetChartStyle(chart.Header.Style);
        ResetChartStyle(chart.Header.BorderStyle);

        ResetChartStyle(chart.Footer.Style);
        ResetChartStyle(chart.Footer.BorderStyle);

        ResetChartStyle(chart.Legend.Style);
        ResetChartStyle(chart.Legend.BorderStyle);

        chart.EndUpdate();
    }

    /// <summary>
    /// For each property not set explicitly, puts the ChartStyle default into the backing field and
    /// then calls its Reset method. Set properties are left untouched.
    /// </summary>
    protected static void ResetChartStyle(C1.Win.Chart.ChartStyle style)
    {
        if (!style.ShouldSerializeStrokeColor())
        {
            style._strokeColor = C1.Win.Chart.ChartStyle.DefaultStrokeColor;
            style.ResetStrokeColor();
        }

        if (!style.ShouldSerializeFillColor())
        {
            style._fillColor = C1.Win.Chart.ChartStyle.DefaultFillColor;
            style.ResetFillColor();
        }

        if (!style.ShouldSerializeStrokeWidth())
        {
            style._strokeWidth = C1.Win.Chart.ChartStyle.DefaultStrokeWidth;
            style.ResetStrokeWidth();
        }

        if (!style.ShouldSerializeVerticalText())
        {
            style._verticalText = C1.Win.Chart.ChartStyle.DefaultVerticalText;
            style.ResetVerticalText();
        }

        if (!style.ShouldSerializeFont())
        {
            style._font = C1.Win.Chart.ChartStyle.DefaultFont;
            style.ResetFont();
        }
    }
}

/// <summary>
/// Extends the chart loader with keys under AxisX and AxisY. Each axis has five sub-styles beneath
/// its path; for example, the X axis base stroke color is read from AxisXPath + BasePath +
/// "StrokeColor".
/// </summary>
internal class FlexChartAxisStyleLoader : FlexChartStyleLoader
{
    private const string AxisXPath = @"DorviRo\FlexChart\Styles\AxisX\";
    private const string AxisYPath = @"DorviRo\FlexChart\Styles\AxisY\";

    private const string BasePath = @"Base\";
    private const string GroupPath = @"Group\";
    private const string TitlePath = @"Title\";
    private const string MajorGridPath = @"MajorGrid\";
    private const string MinorGridPath = @"MinorGrid\";

    internal void LoadFlexChartAxesStyle(ThemeApplier o, C1.Win.Chart.FlexChart destination)
    {
        // The base call has its own BeginUpdate and EndUpdate inside this outer pair, which also
        // covers both axes.
        destination.BeginUpdate();
        
        base.LoadFlexChartStyle(o, destination);

        LoadAxisStyles(o, destination.AxisX, AxisXPath);
        LoadAxisStyles(o, destination.AxisY, AxisYPath);

        destination.EndUpdate();
    }

    private static void LoadAxisStyles(ThemeApplier o, C1.Win.Chart.Axis axis, string path)
    {
        var resetTickLength = !axis.ShouldSerializeTickLength();
        // TickLength follows the same order as the style properties. It is read as an int, with
        // the Axis default as the fallback.
        axis._tickLength = o.GetInt(path + @"TickLength", C1.Win.Chart.Axis.DefaultTickLength);
        if (resetTickLength)
            axis.ResetTickLength();

        LoadChartStyle(o, axis.Style, path + BasePath);
        LoadChartStyle(o, axis.GroupStyle, path + GroupPath);
        LoadChartStyle(o, axis.TitleStyle, path + TitlePath);
        LoadChartStyle(o, axis.MajorGridStyle, path + MajorGridPath);
        LoadChartStyle(o, axis.MinorGridStyle, path + MinorGridPath);
    }

    /// <summary>
    /// Reverses LoadFlexChartAxesStyle: the chart-level reset runs first, then both axes are reset.
    /// </summary>
    internal void ResetFlexChartAxesStyle(C1.Win.Chart.FlexChart chart)
    {
        chart.BeginUpdate();
        
        base.ResetFlexChartStyles(chart);

        ResetAxisStyle(chart.AxisX);
        ResetAxisStyle(chart.AxisY);

        chart.EndUpdate();
    }

    private static void ResetAxisStyle(C1.Win.Chart.Axis axis)
    {
        // Only an unset tick length goes back to the Axis default; an explicit one is kept.
        if (!axis.ShouldSerializeTickLength())
        {
            axis._tickLength = C1.Win.Chart.Axis.DefaultTickLength;
            axis.ResetTickLength();
        }

        ResetChartStyle(axis.Style);
        ResetChartStyle(axis.GroupStyle);
        ResetChartStyle(axis.TitleStyle);
        ResetChartStyle(axis.MajorGridStyle);
        ResetChartStyle(axis.MinorGridStyle);
    }
}
