// In no part: what 519's recoveries take of 017's EmbeddedFont and 019's EmbeddedFontCollection beside their own
// members: 018's RemoveFontsWithoutFontData, the loaded font data (FontData; 519's SerializationPostProcessor installs it), the style of the face
// (Style), the data to embed (BuildFontData: the XPS package's fonts), and a match of a face by its name in any
// case and any character set (MatchEmbeddedFontNameCaseInsensitively: the XPS page's fonts).
using System;
using System.Collections;
using System.Drawing;

namespace C1.FenleVel
{
    public partial class EmbeddedFont
    {
        /// <summary>The font's data as loaded with the document (null when the font is taken from the system).</summary>
        internal byte[] FontData
        {
            get { return _fontData; }
        }

        /// <summary>The face's style: its weight and slant.</summary>
        public FontStyle Style
        {
            get { return (Bold ? FontStyle.Bold : FontStyle.Regular) | (Italic ? FontStyle.Italic : FontStyle.Regular); }
        }

        /// <summary>The data to embed: the loaded font's bytes, else built from the installed font for the code
        /// ranges the text needs.</summary>
        internal byte[] BuildFontData()
        {
            return GetFontData();
        }
    }

    public partial class EmbeddedFontCollection
    {
        /// <summary>Drops the fonts that came without their data (018's name of RemoveEmptyFonts).</summary>
        internal void RemoveFontsWithoutFontData()
        {
            RemoveEmptyFonts();
        }

        /// <summary>The first font of the name (in any case) and style; a character set of int.MinValue is any.</summary>
        internal static EmbeddedFont MatchEmbeddedFontNameCaseInsensitively(ICollection embeddedFonts, string name, int charSet, bool bold, bool italic)
        {
            foreach (EmbeddedFont font in embeddedFonts)
            {
                if (string.Equals(font.FontName, name, StringComparison.OrdinalIgnoreCase)
                    && (charSet == int.MinValue || font.CharSet == charSet)
                    && font.Bold == bold && font.Italic == italic)
                    return font;
            }
            return null;
        }
    }
}
