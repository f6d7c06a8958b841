namespace DorviRo
{
    /// <summary>
    /// A render engine that can tile an image over an area (a chart's background image). Written from its
    /// implementers and callers (GraphicsRenderEngine, SvgRenderEngine, the image layout of the chart).
    /// </summary>
    internal interface IDrawTiledImage
    {
        void DrawTiledImage(object source, double x, double y, double w, double h);
    }

    /// <summary>
    /// A render engine that can measure and draw text running top to bottom.
    /// </summary>
    internal interface IDrawVerticalString
    {
        _Size MeasureVerticalString(string s);

        void DrawVerticalString(string s, _Point pos);
    }
}

namespace C1.Win.Chart
{
    /// <summary>
    /// An object that tells the property grid which of its properties to show (ChartStyleConverter asks it).
    /// </summary>
    internal interface IDynamicConverter
    {
        bool IsBrowsable(string name);
    }
}
