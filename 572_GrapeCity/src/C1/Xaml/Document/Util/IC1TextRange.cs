/*
 * Describes one run of text: its font face as an object or a raw pointer, em size, bidi level,
 * sideways flag, baseline offset and DirectWrite family, style, weight and stretch.
 */
using C1.Util.DX.DirectWrite;
using System;
using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1TextRange
    {
        IntPtr GetFontFacePtr();

        FontFace GetFontFace();

        bool IsSideways { get; }

        byte BidiLevel { get; }

        double GetBaseLineOffset();

        float FontEmSize { get; }
        
        string DWFontFamilyName { get; }

        C1FontStyle DWFontStyle { get; }

        C1FontWeight DWFontWeight { get; }

        C1FontStretch DWFontStretch { get; }
    }
}
