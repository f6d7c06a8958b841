/*
 * Supplies SparklineTheme objects to the engine: CreateEmptyTheme builds the starting theme and
 * writes real defaults over the empty values its constructor stores.
 */
using C1.Win.Themes;
using C1.Win.Sparkline;
using System.Windows.Forms;

internal class SparklineThemeProvider : BaseThemeProvider
{

    public SparklineThemeProvider(Control owner) : 
            base(owner)
    {
    }

    protected override BaseStyle CreateEmptyTheme()
    {
        SparklineTheme theme = new SparklineTheme(this);
        theme.AxisColor = System.Drawing.Color.Black;
        theme.FirstMarkerColor = System.Drawing.Color.Brown;
        theme.HighMarkerColor = System.Drawing.Color.Red;
        theme.LastMarkerColor = System.Drawing.Color.Green;
        theme.LineWeight = 1;
        theme.LowMarkerColor = System.Drawing.Color.Blue;
        theme.MarkersColor = System.Drawing.Color.Brown;
        theme.NegativeColor = System.Drawing.Color.Red;
        theme.SeriesColor = System.Drawing.Color.FromArgb(36, 64, 98);
        // Default gap of 4 pixels between column and win-loss bars, taken off each slot's width.
        theme.BarDistance = 4;
        return theme;
    }
}
