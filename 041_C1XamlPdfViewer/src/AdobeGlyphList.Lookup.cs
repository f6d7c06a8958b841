/*
 * Looks up the character for a glyph name in a static map shared by the partial class.
 */
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal partial class AdobeGlyphList
    {
        static Dictionary<string, char> nameCharMap;

        public static bool TryGetCharByName(string name, out char unicode)
        {
            return nameCharMap.TryGetValue(name, out unicode);
        }
    }
}
