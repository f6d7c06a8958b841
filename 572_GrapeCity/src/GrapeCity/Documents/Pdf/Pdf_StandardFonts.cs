// The PDF standard 14 fonts (ISO 32000-1, 9.6.2.2), by their PostScript names, as the PDF fonts draw and measure
// them: each name's face and its glyph tables. The faces with the metrics the library bundled stand in no part: each
// standard font is the installed face of a family with the same metrics (Liberation, Arimo/Tinos/Cousine, URW),
// else the nearest installed family, in the style the name gives. Written from its callers (FontType1, Font,
// DefaultAppearanceStringParser, FieldWriter, GcGraphicsExt).
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Text;
using TextFont = GrapeCity.Documents.Text.Font;

namespace GrapeCity.Documents.Pdf
{
    internal static class StandardFonts
    {
        /// <summary>
        /// A standard font's face and the tables its glyphs are looked up in (by glyph name, widths, outlines).
        /// </summary>
        internal class FontInfo
        {
            public FontInfo(string name, TextFont font)
            {
                Name = name;
                Font = font;
                FontTables = font.CreateFontTables(TableTag.hmtx, TableTag.vmtx, TableTag.cmap, TableTag.glyf, TableTag.post);
            }

            public string Name { get; }

            public TextFont Font { get; }

            public FontTables FontTables { get; }
        }

        static readonly string[] s_sans = { "Helvetica", "Arial", "Liberation Sans", "Arimo", "Nimbus Sans", "Nimbus Sans L", "DejaVu Sans" };
        static readonly string[] s_serif = { "Times", "Times New Roman", "Liberation Serif", "Tinos", "Nimbus Roman", "Nimbus Roman No9 L", "DejaVu Serif" };
        static readonly string[] s_mono = { "Courier", "Courier New", "Liberation Mono", "Cousine", "Nimbus Mono PS", "Nimbus Mono L", "DejaVu Sans Mono" };
        static readonly string[] s_symbol = { "Symbol", "Standard Symbols PS", "Standard Symbols L", "DejaVu Sans" };
        static readonly string[] s_dingbats = { "ZapfDingbats", "Dingbats", "D050000L", "DejaVu Sans" };

        static Dictionary<string, FontInfo> s_fonts;

        /// <summary>
        /// The standard fonts found, by PostScript name (Helvetica-Bold, Times-Roman, ZapfDingbats...); a name
        /// whose family has no installed face is missing.
        /// </summary>
        public static Dictionary<string, FontInfo> Fonts
        {
            get
            {
                if (s_fonts == null)
                {
                    var fonts = new Dictionary<string, FontInfo>();
                    void Add(string name, string[] families, bool bold, bool italic)
                    {
                        var font = FontCollection.SystemFonts.FindFamilyName(families, bold, italic);
                        var info = font != null ? new FontInfo(name, font) : null;
                        // The renderer reads the glyphs' outlines from 'glyf': a face without it (OpenType with CFF
                        // outlines, as URW's Nimbus fonts) is passed over for the next families of the list.
                        if (info != null && info.FontTables.Glyf == null)
                            Add(name, Array.FindAll(families, f => !font.MatchFontFamilyName(f)), bold, italic);
                        else if (info != null)
                            fonts[name] = info;
                    }
                    Add("Helvetica", s_sans, false, false);
                    Add("Helvetica-Bold", s_sans, true, false);
                    Add("Helvetica-Oblique", s_sans, false, true);
                    Add("Helvetica-BoldOblique", s_sans, true, true);
                    Add("Times-Roman", s_serif, false, false);
                    Add("Times-Bold", s_serif, true, false);
                    Add("Times-Italic", s_serif, false, true);
                    Add("Times-BoldItalic", s_serif, true, true);
                    Add("Courier", s_mono, false, false);
                    Add("Courier-Bold", s_mono, true, false);
                    Add("Courier-Oblique", s_mono, false, true);
                    Add("Courier-BoldOblique", s_mono, true, true);
                    Add("Symbol", s_symbol, false, false);
                    Add("ZapfDingbats", s_dingbats, false, false);
                    System.Threading.Interlocked.CompareExchange(ref s_fonts, fonts, null);
                }
                return s_fonts;
            }
        }

        static TextFont Get(string name) => Fonts.TryGetValue(name, out var info) ? info.Font : null;

        public static TextFont Helvetica => Get("Helvetica");

        public static TextFont HelveticaBold => Get("Helvetica-Bold");

        public static TextFont HelveticaItalic => Get("Helvetica-Oblique");

        public static TextFont HelveticaBoldItalic => Get("Helvetica-BoldOblique");

        public static TextFont ZapfDingbats => Get("ZapfDingbats");
    }
}
