/*
 * Picks the installed font that best stands in for a PDF font. GetSystemFont builds a FontInfo
 * score for every candidate, sorts the list and returns the first entry. Each FontInfo counts how
 * many of the PDF's characters the candidate maps and sums relative width errors against the
 * widths the PDF records. It also turns name, italic, weight, stretch and the descriptor's
 * fixed-pitch, serif and script flags into distance numbers, where lower is better. CompareTo
 * decides which of these measures counts first.
 */
#nullable enable
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GrapeCity.Documents.Pdf.Util
{
    internal class DefaultSystemFontProvider : ISystemFontProvider
    {
        public static readonly DefaultSystemFontProvider Instance = new DefaultSystemFontProvider();
        private DefaultSystemFontProvider() { }

        private class FontInfo : IComparable<FontInfo>
        {
            public GrapeCity.Documents.Text.Font Font;
            public float WidthDelta;//相关字和原始PDF宽度的差的累积
            public int SupportedCharsCount;//支持的字的个数
            public int FontFamilyCoef;
            public int FontItalicCoef;
            public int FontWeightCoef;
            public int FontStretchCoef;
            public int FontFixedPitchCoef;
            public int FontSerifCoef;
            public int FontScriptCoef;
            public override string ToString()
            {
                return $"{Font.FontFamilyName} {SupportedCharsCount} {WidthDelta} {FontFamilyCoef}";
            }

            /// <summary>
            /// Orders better candidates first for List.Sort: more supported characters wins, then
            /// italic match, closer weight, smaller width error, closer family name, closer
            /// stretch, then agreement on the fixed-pitch, script and serif flags. A later key is
            /// consulted only when all earlier ones are equal. For example, a font mapping 10
            /// characters sorts ahead of one mapping 9 even if the second matches the family name
            /// exactly.
            /// </summary>
            public int CompareTo(FontInfo? other)
            {
                var r = other!.SupportedCharsCount - SupportedCharsCount;
                if (r != 0) return Math.Sign(r);
                r = FontItalicCoef - other.FontItalicCoef;
                if (r != 0) return Math.Sign(r);
                r = FontWeightCoef - other.FontWeightCoef;
                if (r != 0) return Math.Sign(r);
                var r1 = WidthDelta - other.WidthDelta;
                if (!FC.EQ(r1, 0)) return Math.Sign(r1);
                r = FontFamilyCoef - other.FontFamilyCoef;
                if (r != 0) return Math.Sign(r);
                r = FontStretchCoef - other.FontStretchCoef;
                if (r != 0) return Math.Sign(r);
                r = FontFixedPitchCoef - other.FontFixedPitchCoef;
                if (r != 0) return Math.Sign(r);
                r = FontScriptCoef - other.FontScriptCoef;
                if (r != 0) return Math.Sign(r);
                r = FontSerifCoef - other.FontSerifCoef;
                if (r != 0) return Math.Sign(r);
                return 0;
            }
            /// <summary>
            /// Scores how well the candidate's names match the requested family, with 0 best. An
            /// exact case-insensitive match on the family, typographic or any local name gives 0.
            /// An exact match after removing spaces from the font's names gives 1, tried only when
            /// the request has no spaces. Containment either way, with or without spaces, gives 2,
            /// and no match gives 5. An empty request scores 4, ahead of a mismatch. E.g.
            /// "TimesNewRoman" against "Times New Roman" gives 1, and "Arial,Bold" against "Arial"
            /// gives 2.
            /// </summary>
            static int GetFontFamilyCoef(GrapeCity.Documents.Text.Font font, string fontFamily)
            {
                bool Match(string name) => String.Compare(fontFamily, name, StringComparison.OrdinalIgnoreCase) == 0;
                bool Contains(string name) => name.IndexOf(fontFamily, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    fontFamily.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;
                if (String.IsNullOrEmpty(fontFamily)) return 4;
                var localNames = font.LocalFamilyNames;
                //完全匹配优先
                if (Match(font.FontFamilyName) || Match(font.TypographicFamilyName)) return 0;
                foreach (var name in localNames)
                    if (Match(name.Name)) return 0;
                //去掉空格再匹配优先
                if (fontFamily.IndexOf(' ') < 0)
                {
                    if (Match(font.FontFamilyName.Replace(" ", "")) || Match(font.TypographicFamilyName.Replace(" ", ""))) return 1;
                    foreach (var name in localNames)
                        if (Match(name.Name.Replace(" ", ""))) return 1;
                }
                //包含名称匹配
                if (Contains(font.FontFamilyName) || Contains(font.TypographicFamilyName)) return 2;
                foreach (var name in localNames)
                    if (Contains(name.Name)) return 2;
                //去掉空格再包含名称匹配
                if (fontFamily.IndexOf(' ') < 0)
                {
                    if (Contains(font.FontFamilyName.Replace(" ", "")) || Contains(font.TypographicFamilyName.Replace(" ", ""))) return 2;
                    foreach (var name in localNames)
                        if (Contains(name.Name.Replace(" ", ""))) return 2;
                }
                return 5;
            }
            /// <summary>
            /// Computes every score for one candidate. Character statistics are optional: with an
            /// empty fontText, coverage and width error stay 0 for every candidate, which leaves
            /// the ranking to the remaining keys.
            /// </summary>
            public static FontInfo? Create(GrapeCity.Documents.Text.Font font,
                string fontFamily,
                FontWeight fontWeight, FontStretch fontStretch, bool fontItalic,
                Dictionary<uint, CharStatInfo> fontText,
                FontDescriptor? fontDescriptor)
            {
                var r = new FontInfo();
                r.Font = font;
                r.SupportedCharsCount = 0;
                r.WidthDelta = 0;
                if (fontText.Count > 0)
                {
                    var fontTables = font.CreateFontTables(TableTag.hmtx, TableTag.cmap);
                    foreach (var i in fontText.Values)
                    {
                        if (!String.IsNullOrEmpty(i.Text))
                        {
                            // The text is split into UTF-32 code points so that a surrogate pair
                            // takes a single cmap lookup.
                            var chars = GrapeCity.Documents.Common.Util.Utf16ToUtf32(i.Text);
                            if (chars != null)
                            {
                                for (int j = 0; j < chars.Length; j++)
                                {
                                    var ch = chars[j];
                                    var glyphIndex = fontTables.MapChar(ch);
                                    // Glyph index 0 means the cmap has no mapping, so that
                                    // character neither counts as supported nor adds width error.
                                    if (glyphIndex != 0)
                                    {
                                        r.SupportedCharsCount++;
                                        // Zero or missing PDF widths are skipped, which also keeps
                                        // the division below from dividing by zero.
                                        if (i.PdfWidth != null && i.PdfWidth.Value != 0)
                                        {
                                            // Widths are compared in em units. E.g. a 600-unit
                                            // advance in a 1000-unit em gives 0.6; against a PDF
                                            // width of 0.5 the error is 0.1, which is 0.2
                                            // relative, and with Count 3 it adds 0.6.
                                            var fontWidth = (float)fontTables.GetGlyphWidth(glyphIndex) / font.UnitsPerEm;
                                            var delta = Math.Abs(i.PdfWidth.Value - fontWidth);
                                            r.WidthDelta += delta / i.PdfWidth.Value * i.Count;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                r.FontFamilyCoef = GetFontFamilyCoef(font, fontFamily);
                // Oblique counts as italic, and a mismatch costs 1.
                r.FontItalicCoef = (font.FontItalic || font.FontOblique) == fontItalic ? 0 : 1;
                // Weight distance is the absolute gap between the font's weight class and the
                // requested weight's numeric value.
                r.FontWeightCoef = Math.Abs(font.WeightClass - (int)fontWeight);
                // The stretch enum value is shifted up by one before it is compared with the
                // font's width class.
                r.FontStretchCoef = Math.Abs(font.WidthClass - ((int)fontStretch + 1));
                // Without descriptor flags, these three keys are 0 for every candidate, so they
                // never decide the order.
                if (fontDescriptor == null || fontDescriptor.Flags == null)
                {
                    r.FontFixedPitchCoef = 0;
                    r.FontScriptCoef = 0;
                    r.FontSerifCoef = 0;
                }
                else
                {
                    // Each flag key is 0 when the font agrees with the descriptor flag and 1 when
                    // it does not.
                    r.FontFixedPitchCoef = font.IsFixedPitch == ((fontDescriptor.Flags.Value & FontDescriptorFlags.FixedPitch) != 0) ? 0 : 1;
                    r.FontSerifCoef = font.IsSerifFont == ((fontDescriptor.Flags.Value & FontDescriptorFlags.Serif) != 0) ? 0 : 1;
                    r.FontScriptCoef = font.IsScriptFont == ((fontDescriptor.Flags.Value & FontDescriptorFlags.Script) != 0) ? 0 : 1;
                }
                return r;
            }
        }

        public GrapeCity.Documents.Text.Font? GetSystemFont(IList<GrapeCity.Documents.Text.Font> fonts,
            string fontFamily,
            FontWeight fontWeight, FontStretch fontStretch, bool fontItalic,
            Dictionary<uint, CharStatInfo> fontText,
            FontDescriptor? fontDescriptor)
        {
            var infos = new List<FontInfo>();
            foreach (var i in fonts)
            {
                var info = FontInfo.Create(i, fontFamily,
                    fontWeight, fontStretch, fontItalic,
                    fontText,
                    fontDescriptor);
                if (info != null)
                    infos.Add(info);
            }
            // No candidate fonts means no answer.
            if (infos.Count <= 0)
                return null;
            // After sorting by CompareTo, index 0 holds the best-ranked candidate.
            infos.Sort();
            return infos[0].Font;
        }
    }
}
