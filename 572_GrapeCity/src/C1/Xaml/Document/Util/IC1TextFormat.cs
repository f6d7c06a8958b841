/*
 * Describes a text format as read-only values: font name, weight, style, stretch, size, culture,
 * direction, decoration, colors and brush. Only the font face provider can be set.
 */
using C1.Util.DX.DirectWrite;
using System.ComponentModel;
using System.Globalization;
using Windows.UI;

namespace C1.Xaml.Document.Util
{
    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1TextFormat
    {
        IC1FontFaceProvider Font { get; set; }
        
        string FontName { get; }

        C1FontWeight FontWeight { get; }

        C1FontStyle FontStyle { get; }

        C1FontStretch FontStretch { get; }

        float FontSize { get; }

        CultureInfo Culture { get; }

        /// <summary>
        /// Nullable, so null leaves the direction unset.
        /// </summary>
        bool? RightToLeft { get; }

        C1TextDecoration TextDecoration { get; }

        Color BackColor { get; }

        C1Brush Brush { get; }

        Color ForeColor { get; }

    }
}
