// The glyph list's table, which no part fills (both halves declare it and only read it): the Latin names of the
// standard encodings with their characters (PdfEncodingMap.LgtMap, written from the callers in this folder).
namespace C1.TorveRex.Reader
{
    internal partial class AdobeGlyphList
    {
        static AdobeGlyphList()
        {
            _dic = PdfEncodingMap.LgtMap;
            glyphNameToChar = _dic;
        }
    }
}
