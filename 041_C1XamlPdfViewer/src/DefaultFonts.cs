/*
 * Builds a case-insensitive map from a fixed list of font names to the same names without spaces.
 * The map is built on the first call and the same instance is returned on every later call.
 */
using System;
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    class DefaultFonts
    {
        private static Dictionary<string, string> _fonts = null;

        internal static Dictionary<string, string> GetFonts()
        {
            if (_fonts == null)
            {
                // Keys ignore case, so "arial bold" finds the "Arial Bold" entry.
                _fonts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string[] fonts = ("Arial,Arial Black,Arial Bold,Arial Italic,Calibri,Calibri Bold," +
                    "Calibri Italic,Comic Sans MS,Comic Sans MS Bold,Courier New,Courier New Bold," +
                    "Courier New Italic,Georgia,Georgia Bold,Georgia Italic,Lucida Sans Unicode," +
                    "Malgun Gothic,Meiryo UI,Microsoft YaHei,Segoe UI,Segoe UI Bold,Segoe WP," +
                    "Segoe WP Black,Segoe WP Bold,Segoe WP Light,Segoe WP Semibold,Segoe WP Semilight," +
                    "Tahoma,Tahoma Bold,Times New Roman,Times New Roman Bold,Times New Roman Italic," +
                    "Trebuchet MS,Trebuchet MS Bold,Trebuchet MS Italic,Verdana,Verdana Bold,Verdana Italic" +
                    ",Webdings,Wingdings").Split(',');
                foreach (var font in fonts)
                {
                    // Every space is removed, so "Times New Roman Bold" maps to
                    // "TimesNewRomanBold". Indexer assignment overwrites a repeated name instead
                    // of throwing.
                    _fonts[font] = font.Replace(" ", string.Empty);
                }
            }
            return _fonts;
        }
    }
}
