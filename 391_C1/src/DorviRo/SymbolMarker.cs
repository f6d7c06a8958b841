namespace DorviRo
{
    /// <summary>
    /// Defines the marker shape used to show symbols in a scatter chart.
    /// </summary>
    public enum SymbolMarker
    {
        /// <summary>
        /// A filled circle.
        /// </summary>
        Dot,
        /// <summary>
        /// A filled square.
        /// </summary>
        Box,
        /// <summary>
        /// An empty circle.
        /// </summary>
        Circle,
        /// <summary>
        /// A multi-line cross (+).
        /// </summary>
        Cross,
        /// <summary>
        /// A multi-line diagonal cross (x).
        /// </summary>
        DiagCross,
        /// <summary>
        /// A filled diamond.
        /// </summary>
        Diamond,
        /// <summary>
        /// A filled horizontal line.
        /// </summary>
        HorizontalLine,
        /// <summary>
        /// A filled inverted triangle.
        /// </summary>
        InvertedTri,
        /// <summary>
        /// An empty diamond.
        /// </summary>
        OpenDiamond,
        /// <summary>
        /// An empty inverted triangle.
        /// </summary>
        OpenInvertedTri,
        /// <summary>
        /// An empty triangle.
        /// </summary>
        OpenTri,
        /// <summary>
        /// An empty square.
        /// </summary>
        Square,
        /// <summary>
        /// An empty five-point star.
        /// </summary>
        Star,
        /// <summary>
        /// A filled triangle.
        /// </summary>
        Tri,
        /// <summary>
        /// A filled vertical line.
        /// </summary>
        VerticalLine,
    }
}
