// Written from its callers (the viewer's TrueType font and ToUnicode map name glyphs through TryGetCharByName): the
// names the map is filled with, which no UWP part ships: the glyph list's Latin names (PdfEncodingMap.LgtMap) and the
// two that the PDF encodings add, quotesingle and grave.
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal partial class AdobeGlyphList
    {
        static AdobeGlyphList()
        {
            nameCharMap = new Dictionary<string, char>(PdfEncodingMap.LgtMap);
            nameCharMap["quotesingle"] = '\'';
            nameCharMap["grave"] = '`';
        }
    }
}
