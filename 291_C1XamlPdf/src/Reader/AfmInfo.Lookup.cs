/*
 * Looks up shared AFM font metrics by font name, and a glyph's metrics by glyph name, returning
 * null when a name is absent.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader
{
    internal partial class AfmInfo
    {
        /// <summary>
        /// Shared by all callers; Get only reads it.
        /// </summary>
        private static Dictionary<string, AfmInfo> s_Infos;

        private string _fontName;
        private Dictionary<string, GlyphMetrics> _glyphMetrics = new Dictionary<string, GlyphMetrics>();

        /// <summary>
        /// Private, so only this class creates instances.
        /// </summary>
        private AfmInfo()
        {
        }

        public GlyphMetrics GetGlyphMetrics(string glyphName)
        {
            GlyphMetrics result;
            if (_glyphMetrics.TryGetValue(glyphName, out result))
            {
                return result;
            }

            return null;
        }

        public string FontName { get { return _fontName; } }

        public static AfmInfo Get(string fontName)
        {
            AfmInfo afmInfo;
            if (s_Infos.TryGetValue(fontName, out afmInfo))
            {
                return afmInfo;
            }

            return null;
        }
    }
}
