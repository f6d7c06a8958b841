namespace C1.Win.Chart.Interaction
{
    // The line marker's options, written from its callers (LineMarker, ChartOverlay), with the values the other
    // platforms' charts give them (038_C1UWPChart); the corner alignments combine Left with Bottom or Top.

    /// <summary>The lines a line marker draws through its point.</summary>
    public enum LineMarkerLines
    {
        None,
        Vertical,
        Horizontal,
        Both
    }

    /// <summary>How the user moves a line marker: not at all, with the mouse, or by dragging it.</summary>
    public enum LineMarkerInteraction
    {
        None,
        Move,
        Drag
    }

    /// <summary>Where a line marker's content stands relative to its point.</summary>
    public enum LineMarkerAlignment
    {
        Right = 0,
        Left = 1,
        Auto = 2,
        Bottom = 4,
        LeftBottom = 5,
        Top = 6,
        LeftTop = 7
    }
}

namespace C1.Win.Chart
{
    /// <summary>
    /// The Windows messages and answers the chart's overlay window handles (written from ChartOverlay).
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_NCHITTEST = 0x0084;
        public const int HTTRANSPARENT = -1;
    }
}
