/*
 * Reads a PDF default appearance string, such as the text-field value "/Helv 12 Tf 0 g", by
 * running it through the content stream processor and then reading the graphics state it leaves
 * behind. Parse drives the run and reports the font size and the non-stroking color as a Color.
 * When parseFont is set, it also resolves the font name to a usable font through GetNativeFont,
 * which tries embedded fonts first, then standard Type 1 fonts, then a system font match.
 */
using GrapeCity.Documents.Pdf.Parser;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using GrapeCity.Documents.Pdf.Graphics;
using System.Numerics;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.Pdf.Util
{
    internal class DefaultAppearanceStringParser : ContentStreamProcessor
    {
        private class FontStyleAbbreviation
        {
            public string Name;
            public FontWeight? Weight;
            public FontStretch? Stretch;
            public bool? Italic;

            public FontStyleAbbreviation(string name, FontWeight? weight, FontStretch? stretch, bool? italic)
            {
                Name = name;
                Weight = weight;
                Stretch = stretch;
                Italic = italic;
            }
        }

        /// <summary>
        /// No resource dictionary is passed, so Parse later resolves the font name from the
        /// graphics state itself against the resource dictionaries it is given.
        /// </summary>
        public DefaultAppearanceStringParser(IContentStreamEnumerator enumerator) :
            base(enumerator, Matrix3x2.Identity, null, ContentStreamErrorHandlingMode.ThrowException)
        {
        }

        /// <summary>
        /// Tries the candidate fonts in three passes and returns the first hit. First comes a
        /// native font created from any candidate, then a standard font for a Type 1 candidate
        /// whose BaseFont names one, then a system font the document's provider finds from each
        /// candidate's family, weight, stretch and italic. systemFont is set true only when the
        /// third pass succeeds. Null comes back when every pass fails or when no font collection or
        /// provider is available.
        /// </summary>
        private static GrapeCity.Documents.Text.Font GetNativeFont(GcPdfDocument doc, IList<Pdf.Text.Font> fonts, out bool systemFont)
        {
            systemFont = false;

            //先确定是否有PDF内置字体
            foreach (var font in fonts)
            {
                var nativeFont = font.CreateNativeFont();
                if (nativeFont != null)
                    return nativeFont;
            }
            foreach (var font in fonts)
            {
                if (font is FontType1 && StandardFonts.Fonts.TryGetValue(font.BaseFont, out var info))
                    return info.Font;
            }
            //无法获取基字体的情况下，从系统字体中查找
            var collection = doc.FontCollection ?? GrapeCity.Documents.Text.FontCollection.SystemFonts;
            if (collection == null || collection.Count <= 0)
                return null;
            var provider = doc.SystemFontProvider;
            if (provider == null)
                return null;
            var sourceFonts = new Dictionary<uint, CharStatInfo>();
            foreach (var font in fonts)
            {
                font.GetFontAttributes(out var fontFamily, out var weight, out var stretch, out var italic);
                // Attributes the PDF font leaves unset fall back to weight 400, normal stretch and
                // upright before matching.
                var fontWeight = weight ?? FontWeight.W400;
                var fontStretch = stretch ?? FontStretch.Normal;
                var fontItalic = italic ?? false;
                // sourceFonts is passed empty, so the provider gets no character statistics and
                // any ranking by glyph coverage or widths has nothing to work with.
                var systemFont2 = provider.GetSystemFont(
                    collection, fontFamily,
                    fontWeight, fontStretch,
                    fontItalic,
                    sourceFonts, font.GetFontDescriptor());
                if (systemFont2 != null)
                {
                    systemFont = true;
                    return systemFont2;
                }
            }
            return null;
        }

        public static void Parse(GcPdfDocument doc,
            string defaultAppearanceString,
            HashSet<ResourceDictionary> resourceDictionaries,
            bool parseFont,
            out GrapeCity.Documents.Text.Font font,
            out bool systemFont,
            out float? fontSize,
            out Color? foreColor)
        {
            font = null;
            systemFont = false;
            fontSize = null;
            foreColor = null;
            // Null or empty input returns with every output left unset.
            if (string.IsNullOrEmpty(defaultAppearanceString))
                return;
            // The string is encoded as ASCII bytes, so Encoding.ASCII turns any non-ASCII
            // character into '?'.
            using (var ms = new MemoryStream(Encoding.ASCII.GetBytes(defaultAppearanceString)))
            {
                var parser = new DefaultAppearanceStringParser(
                    new ContentStreamReader(doc, ms, false, null));
                try
                {
                    // Any parse error is swallowed, so whatever state the operators before the
                    // failure set is still read below.
                    parser.Do();
                }
                catch
                {
                }
                // -1 marks a size that no operator set.
                if (parser.CurrentGraphicsState.FontSize != -1)
                    fontSize = parser.CurrentGraphicsState.FontSize;
                if (!string.IsNullOrEmpty(parser.CurrentGraphicsState.FontName))
                {
                    if (parseFont)
                    {
                        var fontName = parser.CurrentGraphicsState.FontName;
                        var fs = new List<Pdf.Text.Font>();
                        // The search stops at the first dictionary that defines the name.
                        foreach (var resourceDictionary in resourceDictionaries)
                        {
                            if (resourceDictionary.Fonts.TryGetResourceByName(fontName, out var fs1))
                            {
                                fs.Add(fs1);
                                break;
                            }
                        }
                        if (fs.Count <= 0)//如果能在当前页面的资源中找到，就不用从字体集合中再去按名称匹配了。
                            fs.AddRange(doc.GetFonts().Where(i_ => i_.BaseFont == fontName));
                        if (fs.Count > 0)
                            font = GetNativeFont(doc, fs, out systemFont);
                        // As a last resort, the name itself is tried as a standard font key.
                        if (font == null && StandardFonts.Fonts.TryGetValue(fontName, out var f))
                        {
                            font = f.Font;
                        }
                    }
                }
                if (parser.CurrentGraphicsState.NonstrokeColor != null)
                {
                    // Alpha is scaled to a byte with Math.Round, which rounds halves to even: an
                    // alpha of 0.5 gives 127.5 and then 128. If decoding fails, the color stays
                    // null.
                    if (parser.CurrentGraphicsState.NonstrokeColor.TryDecodeColor(
                        (byte)Math.Round(parser.CurrentGraphicsState.NonstrokeAlpha * 255),
                        out var color))
                        foreColor = color;
                }
            }
        }
    }
}
