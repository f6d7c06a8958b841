/*
 * Supplies the horizontal and vertical DPI for measuring text, plus an existing layout or a newly
 * created one.
 */
using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1TextMeasurementContext
    {
        C1TextLayout CreateTextLayout();

        C1TextLayout TextLayout { get; }

        double DpiX { get; }

        double DpiY { get; }

    }
}
