/*
 * Looks up the Unicode character mapped to a glyph name in a shared static dictionary, returning
 * false when the name is absent.
 */
using System.Collections.Generic;

namespace C1.TorveRex.Reader
{
    internal partial class AdobeGlyphList
    {
        private static Dictionary<string, char> _dic;
        public static bool TryGetCharByName(string name, out char unicode)
        {
            return _dic.TryGetValue(name, out unicode);
        }
    }
}
