/*
 * Declares the hook that picks a system font for a requested family, weight, stretch and italic
 * flag. The caller also passes a list of candidate fonts, a dictionary keyed by uint and the font
 * descriptor.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Imaging;
using Font = GrapeCity.Documents.Text.Font;
using System.Collections.Generic;
using FontStretch = GrapeCity.Documents.Pdf.Text.FontStretch;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Text
{
    internal interface ISystemFontProvider
    {
        GrapeCity.Documents.Text.Font GetSystemFont(
            IList<GrapeCity.Documents.Text.Font> fonts,
            string fontFamily,
            FontWeight fontWeight,
            FontStretch fontStretch,
            bool fontItalic,
            Dictionary<uint, CharStatInfo> fontText,
            FontDescriptor fontDescriptor);
    }
}
