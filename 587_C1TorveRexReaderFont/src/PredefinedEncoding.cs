/*
 * Declares tables linking byte character codes, glyph names and Unicode text for a font encoding.
 */
using System.Collections.Generic;

namespace C1.TorveRex.Reader.Font
{
    abstract partial class PredefinedEncoding
    {
        /// <summary>
        /// Static, so one table serves every encoding instance.
        /// </summary>
        private static readonly Dictionary<string, char> s_GlyphNameToUnicode;
        public string[] CodeToGlyphName;
        public Dictionary<string, byte> GlyphNameToCode;
        public string[] CodeToUnicode;
    }
}
