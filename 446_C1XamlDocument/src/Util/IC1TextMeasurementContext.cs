/*
 * Creates a text layout for a string and a format within a maximum width and height, and reports
 * the horizontal and vertical DPI.
 */
using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextMeasurementContext
    {
        C1TextLayout CreateTextLayout(string text, IC1TextFormat textFormat, double maxWidth, double maxHeight, bool gdiCompatible);
        double DpiX { get; }
        double DpiY { get; }
    }
}
