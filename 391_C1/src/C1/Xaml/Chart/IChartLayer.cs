namespace C1.Xaml.Chart
{
    /// <summary>
    /// Provides a reference to the chart control in a <see cref="ChartLayer"/>.
    /// </summary>
    public interface IChartLayer
    {
        /// <summary>
        /// Gets or sets the container <see cref="IChart"/> object.
        /// </summary>
        DorviRo.IChart Chart { get; set; }
    }

    /// <summary>
    /// Specifies the image format to use when saving a chart to through one
    /// of the <see cref="FlexChartCore"/> SaveImage methods.
    /// </summary>
    public enum ImageFormat
    {
        /// <summary>Save a PNG image.</summary>
        Png,
        /// <summary>Save a JPEG image.</summary>
        Jpeg,
        /// <summary>Save a BMP image.</summary>
        Bmp,
        /// <summary>Save a SVG image.</summary>
        Svg
    }

    /// <summary>
    /// Specifies the rendering mode of the chart.
    /// </summary>
    public enum RenderMode
    {
        /// <summary>Default rendering.</summary>
        Default,
        /// <summary>Direct2D rendering.</summary>
        Direct2D
    }

    /// <summary>
    /// The values name kinds of vector output, either as a polyline strip or as edges and surfaces
    /// of quads and polygons. Edge and surface are listed as separate values for both the quad and
    /// polygon shapes.
    /// </summary>
    internal enum VectorType
    {
        PolylineStrip,
        QuadEdge,
        QuadSurface,
        PolygonEdge,
        PolygonSurface
    }
}
