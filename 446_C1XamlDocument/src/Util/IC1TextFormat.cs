/*
 * Read-only text formatting used when text is laid out and drawn: font, culture, direction and
 * writing mode, alignment, decoration, colors and brush, and wrapping.
 */
using System.ComponentModel;
using System.Globalization;

using Windows.UI;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextFormat
    {
        string FontName { get; }
        C1FontWeight FontWeight { get; }
        C1FontStyle FontStyle { get; }
        /// <summary>
        /// FontSize is a float, while the measurement and selection interfaces use doubles for
        /// sizes.
        /// </summary>
        float FontSize { get; }
        CultureInfo Culture { get; }
        bool RightToLeft { get; }
        WritingMode WritingMode { get; }
        AlignHorzEnum TextAlignHorz { get; }
        AlignVertEnum TextAlignVert { get; }
        C1TextDecoration TextDecoration { get; }
        Color BackColor { get; }
        C1Brush Brush { get; }
        Color ForeColor { get; }
        bool WordWrap { get; }
    }
}
