/*
 * Tracks the state used to show PDF text (spacing, scaling, font size, text matrices and the
 * current font dictionary) and advances the text matrix as glyphs and offsets are shown. It also
 * turns a font dictionary into XAML controls. GetTextBlock and GetTextBox pick weight and style
 * from the base font name, and GetTextBlock also builds a fallback family list from that name, a
 * mapped system family and any font program embedded in the file, whose family name is read from
 * its TrueType name table. CreateFontWidths turns simple /Widths and composite /W arrays into one
 * list of start codes and width runs, builds a per-code width map from it and caches the result on
 * the parser's FontObjects entry, where embedded fonts are cached too. These caches are keyed by
 * font dictionary, so FontObject must be set, with a parser that already holds an entry for it,
 * before width or font lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Data.Pdf;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.PdfViewer
{
    internal class TextState
    {
        public TextState()
        {
            // Th starts at 100 because both UpdateTm overloads divide it by 100, so the default
            // leaves advances unscaled.
            Th = 100;
        }

        public double Tc
        {
            get;
            set;
        }
        public double Tw
        {
            get;
            set;
        }
        public double Th
        {
            get;
            set;
        }
        public double Tl
        {
            get;
            set;
        }
        public double Tfs
        {
            get;
            set;
        }
        public int Tr
        {
            get;
            set;
        }
        public double Trise
        {
            get;
            set;
        }
        public Matrix Tm
        {
            get;
            set;
        }
        public Matrix Tlm
        {
            get;
            set;
        }
        public double Offset
        {
            get;
            set;
        }

        public PdfObject FontObject
        {
            get;
            set;
        }

        /// <summary>
        /// Offsets passed to UpdateTm are in thousandths of the font size and are divided by this
        /// value. GetTextBlock also uses it as the block's FontSize.
        /// </summary>
        public const double FontFactor = 1000;

        // character codes and CIDs are at most two bytes long
        private const int MaxCharCode = 0xFFFF;

        /// <summary>
        /// Without a font dictionary the generic PdfEncoding decodes the bytes. Otherwise the
        /// parser's DecodeString is called with the font dictionary itself.
        /// </summary>
        public string GetString(byte[] bytes)
        {
            if (FontObject == null)
            {
                return PdfEncoding.GetString(bytes);
            }
            return FontObject.Parser.DecodeString(bytes, FontObject);
        }

        /// <summary>
        /// Returns a TextBlock aligned left and top with the font's weight, style and family
        /// applied. With no font or no /BaseFont, only the alignment and the FontFactor size are
        /// set.
        /// </summary>
        public TextBlock GetTextBlock()
        {
            TextBlock block = new TextBlock();
            block.Style = null;
            block.HorizontalAlignment = HorizontalAlignment.Left;
            block.VerticalAlignment = VerticalAlignment.Top;
            if (FontObject != null)
            {
                var baseFont = FontObject.GetString("/BaseFont");
                if (baseFont != null)
                {
                    // Drops the first character of the name and turns each escaped #20 into a
                    // space. _basefont keeps this form, including any subset prefix, for the
                    // family list.
                    baseFont = baseFont.Substring(1).Replace("#20", " ");
                    var _basefont = baseFont;
                    if (baseFont.Contains("Bold") || baseFont.Contains("-Bd") || baseFont.Contains("Gras"))
                    {
                        block.FontWeight = FontWeights.Bold;
                    }
                    // Checked after Bold, so a name containing both, such as one with DemiBold,
                    // ends up SemiBold.
                    if (baseFont.Contains("Demi"))
                    {
                        block.FontWeight = FontWeights.SemiBold;
                    }
                    if (baseFont.Contains("Italic") || baseFont.Contains("-It") || baseFont.Contains("Oblique") || baseFont.Contains("-Ob") || baseFont.Contains("Italique"))
                    {
                        block.FontStyle = FontStyle.Italic;
                    }

                    // Cuts everything up to the '+', so ABCDEF+Arial-Bold yields Arial-Bold. The
                    // prefixed form stays in _basefont.
                    var index = baseFont.IndexOf('+');
                    if (index > -1)
                    {
                        baseFont = baseFont.Substring(index + 1);
                    }
                    // Only the text before the first comma is used as the name; for example,
                    // Arial,Bold gives Arial.
                    string name = baseFont.Split(',')[0].Trim();
                    // A mapped family joins the list followed by a comma. When none is found, it
                    // contributes nothing.
                    var ff = GetFontFamily(name);
                    if (ff != null)
                    {
                        ff += ",";
                    }
                    else
                    {
                        ff = "";
                    }



                    // Builds a comma-separated fallback list. For example, /ABCDEF+Helvetica-Bold
                    // sets Bold, gives name Helvetica-Bold, maps it to Arial and produces
                    // Helvetica-Bold,ABCDEF+Helvetica-Bold,Arial,Helvetica. An embedded font
                    // program may then put its own family name in front of this list.
                    GetEmbeddedFont(name + "," + _basefont + "," + ff + name.Split('-')[0], block, FontObject.Parser);

                    // Any exception raised while reading BaselineOffset with the new family is
                    // reported through ParsingErrorAction instead of escaping GetTextBlock. The
                    // value read is discarded.
                    try
                    {
                        var f = block.BaselineOffset;
                    }
                    catch (Exception ex)
                    {
                        if (FontObject != null && FontObject.Parser != null && FontObject.Parser.ParsingErrorAction != null)
                        {
                            FontObject.Parser.ParsingErrorAction(this, new ParsingErrorEventArgs(ex));
                        }
                    }
                }

            }
            // Set after the family, so every block, with or without a font, gets size FontFactor.
            block.FontSize = FontFactor;

            return block;
        }

        /// <summary>
        /// Returns the first descendant font. This is the first list entry when it is a PdfObject,
        /// a raw dictionary entry wrapped in a new PdfObject, or /DescendantFonts itself when it is
        /// a single PdfObject. Returns null in every other case, including an empty list.
        /// </summary>
        internal static PdfObject GetDescendantFonts(PdfObject FontObject)
        {
            PdfObject descendantFonts = null;
            var list = FontObject.GetValue("/DescendantFonts") as List<object>;
            if (list != null && list.Count > 0)
            {
                descendantFonts = list[0] as PdfObject;
                if (descendantFonts == null && list[0] is Dictionary<string, object>)
                {
                    descendantFonts = new PdfObject { Content = list[0] };
                }
            }
            else
            {
                descendantFonts = FontObject.GetValue("/DescendantFonts") as PdfObject;
            }
            return descendantFonts;
        }

        /// <summary>
        /// Uses /FontDescriptor on the font first. Only when it is missing does it scan the
        /// dereferenced /DescendantFonts list, taking the first entry that has one, whether that
        /// entry is a PdfObject or a raw dictionary. A descriptor that is not a PdfObject ends up
        /// as null.
        /// </summary>
        internal static PdfObject GetFontDescriptor(PdfObject FontObject)
        {
            object descriptor = FontObject.GetPdfObject("/FontDescriptor");
            if (descriptor == null)
            {
                var dereferenced = FontObject.GetValue("/DescendantFonts");
                var list = PdfObject.Dereference(dereferenced) as List<object>;
                if (list != null)
                {
                    foreach (var listItem in list)
                    {
                        if (listItem is PdfObject)
                        {
                            descriptor = ((PdfObject)listItem).GetPdfObject("/FontDescriptor");
                        }
                        else if (listItem is Dictionary<string, object>)
                        {
                            var dic = listItem as Dictionary<string, object>;
                            dic.TryGetValue("/FontDescriptor", out descriptor);
                        }

                        if(descriptor != null)
                        {
                            break;
                        }
                    }
                }
            }

            return descriptor as PdfObject;
        }

        /// <summary>
        /// Reads /CIDSystemInfo as a direct dictionary. Failing that, when the font's content is a
        /// list with a PdfObject first, it reads the entry from that object and uses it only if it
        /// is a PdfObject whose content is a dictionary.
        /// </summary>
        internal static Dictionary<string, object> GetCIDSystemInfo(PdfObject FontObject)
        {
            var cidSysteminfo = FontObject.GetValue("/CIDSystemInfo") as Dictionary<string, object>;
            if (cidSysteminfo == null && FontObject.Content is List<object> && (FontObject.Content as List<object>)[0] is PdfObject)
            {
                var sysinfo = ((FontObject.Content as List<object>)[0] as PdfObject).GetValue("/CIDSystemInfo");
                if (sysinfo != null && sysinfo is PdfObject)
                {
                    cidSysteminfo = (sysinfo as PdfObject).Content as Dictionary<string, object>;
                }
            }
            return cidSysteminfo;
        }

        public FontObject CurrentFontObject
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the widths cached by CreateFontWidths for the current font dictionary; it does not
        /// build them.
        /// </summary>
        public FontWidths CurrentWidth
        {
            get
            {
                FontObject fontObject = null;
                FontObject.Parser.FontObjects.TryGetValue(FontObject, out fontObject);
                return fontObject.Widths;
            }
        }

        /// <summary>
        /// Returns the PdfFont stored by InitialPdfFont, or null when none has been created for the
        /// current font dictionary yet.
        /// </summary>
        public PdfFont CurrentPdfFont
        {
            get
            {
                PdfFont currentPdfFont = null;
                FontObject.Parser.PdfFonts.TryGetValue(FontObject, out currentPdfFont);
                return currentPdfFont;
            }
        }

        /// <summary>
        /// Creates the PdfFont for a font dictionary once; later calls with the same dictionary
        /// keep the existing entry. The cache used belongs to this state's FontObject parser, while
        /// the parser argument is what CreatePdfFont receives.
        /// </summary>
        internal void InitialPdfFont(PdfObject FontObject, PdfParser parser)
        {
            if (!this.FontObject.Parser.PdfFonts.ContainsKey(FontObject))
            {
                this.FontObject.Parser.PdfFonts[FontObject] = PdfFont.CreatePdfFont(FontObject, parser);
            }
        }

        /// <summary>
        /// Returns the cached widths when the parser's entry already has them. Otherwise it builds
        /// a list of alternating start codes (strings) and width lists, builds the code-to-width
        /// map, stores the result on the entry and returns it. Returns null when there is neither a
        /// /Widths array nor a descendant font.
        /// </summary>
        internal FontWidths CreateFontWidths(PdfObject FontObject)
        {
            FontObject fontObject;

            if (this.FontObject.Parser.FontObjects.TryGetValue(FontObject, out fontObject) && fontObject.Widths != null)
            {
                return fontObject.Widths;
            }

            // FirstIndex stays -1 when no width array is found. The default width is 1000 units
            // when the font gives no /DW or /MissingWidth.
            var firstChar = -1;
            var defaultWidth = 1000;
            Dictionary<int, double> dicWidth = null;

            // A simple font gives /Widths either directly or as an indirect object whose content
            // is the list.
            var widths = FontObject.GetValue("/Widths") as List<object>;
            //width is indirect object
            if (widths == null)
            {
                var widthObject = FontObject.GetValue("/Widths") as PdfObject;
                if (widthObject != null)
                {
                    widths = widthObject.Content as List<object>;
                }
            }

            // Widths list doesn't exist so
            // * Type is Type0, so get DescendantFonts and try to get the Widths there
            if (widths == null)
            {
                PdfObject descendantFonts = GetDescendantFonts(FontObject);
                if (descendantFonts == null)
                {
                    return null;
                }

                List<object> fontWidths = null;
                object defaultWidthObject = null;
                // When the descendant font's content is a list, /W and /DW are read only from its
                // first element. Otherwise they are read from the descendant font itself, with /W
                // either a list or an indirect object.
                if (descendantFonts.Content is List<object>)
                {
                    var deFonts = descendantFonts.Content as List<object>;
                    if (deFonts.Count > 0)
                    {
                        var pdfDes = deFonts[0] as PdfObject;
                        fontWidths = pdfDes.GetList("/W");
                        if (fontWidths == null)
                        {
                            var wObject = pdfDes.GetValue("/W") as PdfObject;
                            if (wObject != null)
                            {
                                fontWidths = wObject.Content as List<object>;
                            }
                        }

                        defaultWidthObject = pdfDes.GetValue("/DW");
                    }
                }
                else
                {
                    var w = descendantFonts.GetValue("/W");
                    if (w != null)
                    {
                        if (w is List<object>)
                        {
                            fontWidths = descendantFonts.GetValue("/W") as List<object>;
                        }
                        else if (w is PdfObject)
                        {
                            fontWidths = (w as PdfObject).Content as List<object>;
                        }
                    }
                    defaultWidthObject = descendantFonts.GetValue("/DW");
                }
                
                if (defaultWidthObject != null)
                {
                    defaultWidth = int.Parse(defaultWidthObject.ToString());
                }

                // /W entries come in two shapes: a start code followed by a width list, or a first
                // code, last code and one width for the whole range. The numbers are held as
                // strings, which the is-string checks rely on.
                if (fontWidths != null && fontWidths.Count > 0)
                {
                    // FirstIndex records the first code in /W.
                    firstChar = int.Parse(fontWidths[0].ToString());
                    if (fontWidths.Count == 3 && fontWidths[0] is string && fontWidths[1] is string && fontWidths[2] is string)
                    {
                        int start = 0;
                        int end = Math.Min(int.Parse(fontWidths[1].ToString()), MaxCharCode);
                        List<object> newW = new List<object>();
                        newW.Add(start.ToString());
                        List<object> widthList = new List<object>();
                        newW.Add(widthList);
                        for (int i = 0; i <= end; i++)
                        {
                            widthList.Add(fontWidths[2].ToString());
                        }
                        widths = newW;
                    }
                    else
                    {
                        // Walks /W, copying start-code/list pairs as they are. Each range triple
                        // becomes its first code plus a list repeating the width once per code
                        // from max(first,0) to min(last,MaxCharCode); for example, 10 12 500
                        // becomes 10 [500 500 500]. An entry fitting neither shape is passed over
                        // by the loop's own increment.
                        List<object> list = new List<object>();
                        for (int i = 0; i < fontWidths.Count; i++)
                        {
                            if (i + 1 < fontWidths.Count && fontWidths[i] is string && fontWidths[i + 1] is List<object>)
                            {
                                list.Add(fontWidths[i]);
                                list.Add(fontWidths[i + 1]);
                                // Skips the width list just copied.
                                i++;
                            }
                            else if (i + 2 < fontWidths.Count && fontWidths[i] is string && fontWidths[i + 1] is string && fontWidths[i + 2] is string)
                            {
                                List<object> newW = new List<object>();
                                list.Add(fontWidths[i]);
                                int first = Math.Max(int.Parse(fontWidths[i].ToString()), 0);
                                int last = Math.Min(int.Parse(fontWidths[i + 1].ToString()), MaxCharCode);
                                for (int j = first; j <= last; j++)
                                {
                                    newW.Add(fontWidths[i + 2]);
                                }
                                list.Add(newW);
                                // Skips the last code and the width; the loop's increment then
                                // moves past the third item.
                                i = i + 2;
                            }
                        }
                        widths = list;
                    }
                }
            }
            else
            {
                // A simple font's widths start at /FirstChar. Wrapping them as [FirstChar, widths]
                // gives the same shape the /W path produces, so GetDicWidth handles both.
                firstChar = int.Parse(FontObject.GetValue("/FirstChar").ToString());
                widths = new List<object> { firstChar.ToString(), widths };
                var defaultWidthObject = FontObject.GetValue("/MissingWidth");
                if (defaultWidthObject != null)
                {
                    defaultWidth = int.Parse(defaultWidthObject.ToString());
                }
            }
            if (widths != null)
            {
                dicWidth = GetDicWidth(widths);
            }

            FontWidths width = new FontWidths();
            width.DicCharIndexWidth = dicWidth;
            width.Widths = widths;
            width.FirstIndex = firstChar;
            width.DefaultWidth = defaultWidth;

            // Caching on the parser's entry makes later calls for the same dictionary return this
            // instance.
            fontObject.Widths = width;

            return width;
        }

        /// <summary>
        /// Each string sets the next code, and each list assigns its widths to consecutive codes
        /// from there. For example, 10 [500 600] 20 [700] gives 10→500, 11→600 and 20→700. When
        /// codes repeat, the first width stays. Widths that come before any start code are numbered
        /// from -1.
        /// </summary>
        private Dictionary<int, double> GetDicWidth(List<object> widths)
        {
            Dictionary<int, double> dictionary = new Dictionary<int, double>();
            var firstIndex = -1;
            for (int i = 0; i < widths.Count; i++)
            {
                var launch = widths[i];
                if (launch is string)
                {
                    firstIndex = int.Parse(launch.ToString());
                }
                else if (launch is List<object>)
                {
                    var widthList = launch as List<object>;
                    foreach (var item in widthList)
                    {
                        var width = Util.ParseDouble(item.ToString());
                        if (!dictionary.ContainsKey(firstIndex))
                        {
                            dictionary.Add(firstIndex, width);
                        }
                        firstIndex++;
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Builds a TextBox with the same weight and style detection as GetTextBlock but with no
        /// font family or size. It also sets zero margin, padding and minimum height, and centers
        /// content vertically.
        /// </summary>
        public TextBox GetTextBox(PdfObject fontObject)
        {
            TextBox textBox = new TextBox();
            textBox.Style = null;
            textBox.MinHeight = 0;
            if (fontObject != null)
            {
                var baseFont = fontObject.GetString("/BaseFont");
                if (baseFont != null)
                {
                    baseFont = baseFont.Substring(1).Replace("#20", " ");
                    if (baseFont.Contains("Bold") || baseFont.Contains("-Bd") || baseFont.Contains("Gras"))
                    {
                        textBox.FontWeight = FontWeights.Bold;
                    }
                    if (baseFont.Contains("Demi"))
                    {
                        textBox.FontWeight = FontWeights.SemiBold;
                    }
                    if (baseFont.Contains("Italic") || baseFont.Contains("-It") || baseFont.Contains("Oblique") || baseFont.Contains("-Ob") || baseFont.Contains("Italique"))
                    {
                        textBox.FontStyle = FontStyle.Italic;
                    }
                }
            }

            textBox.Margin = new Thickness(0);
            textBox.Padding = new Thickness(0);
            textBox.VerticalContentAlignment = VerticalAlignment.Center;

            return textBox;
        }

        /// <summary>
        /// MemberwiseClone copies every field shallowly, so the clone starts with the same values
        /// and font references. Later property assignments on either copy leave the other one
        /// unchanged.
        /// </summary>
        public TextState Clone()
        {
            TextState textState = (TextState)this.MemberwiseClone();
            return textState;
        }

        /// <summary>
        /// Only an /Encoding held as a string ending in V, such as /Identity-V, counts. No font, no
        /// encoding or a non-string encoding gives false.
        /// </summary>
        internal bool IsVerticalEncoding()
        {
            if (FontObject == null)
            {
                return false;
            }
            var obj = FontObject.GetValue("/Encoding");
            if (obj == null)
            {
                return false;
            }

            var encoding = obj as string;
            if (encoding == null)
            {
                return false;
            }
            return encoding.EndsWith("V");            
        }

        /// <summary>
        /// Converts an offset in thousandths of the font size to text space, tj = offset / 1000 ×
        /// Tfs × Th / 100, then moves Tm's translation by minus that distance along Tm's x
        /// direction; only OffsetX and OffsetY change. For example, offset 250, Tfs 12 and Th 100
        /// give 3, so with an identity Tm the origin moves 3 units left.
        /// </summary>
        public void UpdateTm(double offset)
        {
            var unscaledTj = offset / FontFactor * Tfs * Th / 100;
            // Transforming both the origin and (tj, 0) and subtracting gives the displacement
            // through Tm's linear part alone, because Tm's own translation cancels out.
            var prevPoint = Transform(new Windows.Foundation.Point(0, 0), Tm);
            var point = Transform(new Windows.Foundation.Point(unscaledTj, 0), Tm);
            var offsetX = prevPoint.X - point.X;
            var offsetY = prevPoint.Y - point.Y;
            Tm = MatrixTranslate(Tm, offsetX, offsetY);
        }

        /// <summary>
        /// Adds the offsets to the translation only and keeps the linear part, so the shift happens
        /// in the space Tm maps into, not in text space.
        /// </summary>
        internal static Matrix MatrixTranslate(Matrix m, double offsetX, double offsetY)
        {
            return new Matrix(m.M11, m.M12, m.M21, m.M22, m.OffsetX + offsetX, m.OffsetY + offsetY);
        }

        /// <summary>
        /// Applies tm to a point using row vectors: x' = x·M11 + y·M21 + OffsetX and y' = x·M12 +
        /// y·M22 + OffsetY.
        /// </summary>
        internal Windows.Foundation.Point Transform(Windows.Foundation.Point point, Matrix tm)
        {
            var x = point.X;
            var y = point.Y;

            double x2 = x * tm.M11 + y * tm.M21 + tm.OffsetX;
            double y2 = x * tm.M12 + y * tm.M22 + tm.OffsetY;

            return new Windows.Foundation.Point(x2, y2);
        }


        /// <summary>
        /// Advances Tm past one glyph using tx = (width × font size + Tc + Tw) × Th / 100, with
        /// every value taken from the CharObject rather than from this state. A negative width, as
        /// GetWidthbyChar returns when no width is known, leaves Tm unchanged. For example, width
        /// 0.5, size 12, Tc 1, Tw 0 and Th 100 give tx = 7.
        /// </summary>
        public void UpdateTm(CharObject charObject)
        {
            if (charObject.Width < 0)
            {
                return;
            }
            var charWidth = charObject.Width;
            var unscaledTj = ((charWidth) * (charObject.FontSize) + charObject.Tc + charObject.Tw) * (charObject.Th / 100);
            
            Tm = Util.AppendMatrix(new Matrix(1, 0, 0, 1, unscaledTj, 0), Tm);
        }

        /// <summary>
        /// Maps a base font name to a family name, or returns null. Style suffixes are removed only
        /// when the name has a hyphen. Longer suffixes are removed first, so -BoldItalic and
        /// -Italic are not left half removed by -Bold or -It. Remaining hyphens then become spaces,
        /// so Arial-BoldItalic becomes Arial.
        /// </summary>
        private string GetFontFamily(string ff)
        {
            if (ff.IndexOf('-') > -1)
            {
                ff = ff.Replace("-BoldItalic", string.Empty);
                ff = ff.Replace("-BoldOblique", string.Empty);
                ff = ff.Replace("-Bold", string.Empty);
                ff = ff.Replace("-Bd", string.Empty);
                ff = ff.Replace("-Gras", string.Empty);
                ff = ff.Replace("-Demi", string.Empty);
                ff = ff.Replace("-Italic", string.Empty);
                ff = ff.Replace("-Italique", string.Empty);
                ff = ff.Replace("-It", string.Empty);
                ff = ff.Replace("-Oblique", string.Empty);
                ff = ff.Replace("-Ob", string.Empty);
                ff = ff.Replace('-', ' ');
            }
            // Any name containing Times maps to Times New Roman. Helvetica is replaced by Arial
            // with the rest kept, so Helvetica-Narrow becomes Arial Narrow.
            if (ff.Contains("Times"))
            {
                return "Times New Roman";
            }
            if (ff.Contains("Helvetica"))
            {
                return ff.Replace("Helvetica", "Arial");
            }
            // DefaultFonts is tried in three passes: the name as a key, the name equal to a value
            // (returning that value's key), and a substring match in either direction, where the
            // first key in enumeration order wins.
            var fonts = DefaultFonts.GetFonts();
            if(fonts.ContainsKey(ff))
            {
                return ff;
            }

            foreach (var item in fonts.Keys)
            {
                if (fonts[item] == ff)
                {
                    return item;
                }
            }

            foreach (var item in fonts.Keys)
            {
                if (ff.Contains(fonts[item]) || fonts[item].Contains(ff))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The first call for a font dictionary resolves an EmbeddedFont and stores it on the
        /// parser's FontObjects entry. Later calls reuse it, even when their fontName differs, and
        /// apply its family to the block. The inner overload returns a new instance every time it
        /// runs, so this method returns true.
        /// </summary>
        private bool GetEmbeddedFont(string fontName, TextBlock tb, PdfParser parser)
        {
            var fontID = string.Format("{0}:{1}:{2}", fontName, tb.FontWeight, tb.FontStyle).GetHashCode();
            EmbeddedFont embeddedFont = null;
            var fontObject = parser.FontObjects[FontObject];
            if (fontObject.EmbeddedFont == null)
            {
                embeddedFont = GetEmbeddedFont(fontName, fontID);
                if (embeddedFont != null)
                {
                    fontObject.EmbeddedFont = embeddedFont;
                }
            }
            else
            {
                embeddedFont = fontObject.EmbeddedFont;
            }
            if (embeddedFont != null)
            {
                embeddedFont.Apply(tb);
            }
            return embeddedFont != null;
        }

        #region embedded font

        /// <summary>
        /// Wraps the XAML FontFamily built for one PDF font. Its family string is the
        /// comma-separated list, with the family name read from an embedded font program in front
        /// when one is found.
        /// </summary>
        internal class EmbeddedFont
        {
            private Object _fontSource;
            private FontFamily _fontFamily; 

            public byte[] FontData
            {
                get;
                set;
            }

            /// <summary>
            /// Reads the font program stream when present and puts its name-table family in front
            /// of fontName. If reading fails, the exception goes to ParsingErrorAction and the
            /// unchanged list is still used.
            /// </summary>
            public EmbeddedFont(string fontName, int fontID, PdfObject fontFile)
            {
                if (fontFile != null)
                {
                    try
                    {
                        var data = fontFile.GetStreamData();
                        _fontSource = data;
                        fontName = AddFontSourceName(fontName, data);
                    }
                    catch (Exception ex)
                    {
                        if (fontFile != null && fontFile.Parser != null && fontFile.Parser.ParsingErrorAction != null)
                        {
                            fontFile.Parser.ParsingErrorAction(this, new ParsingErrorEventArgs(ex));
                        }
                    }
                }
                // A XAML FontFamily accepts a comma-separated list and falls back through it in
                // order.
                _fontFamily = new FontFamily(fontName);
            }

            public void Apply(TextBlock tb)
            {
                tb.FontFamily = _fontFamily;
            }
        } 
        #endregion

        #region extrace font info from font file
        //http://partners.adobe.com/public/developer/opentype/index_tag3.html

        static private int Read16(byte[] data, int offset)
        {
            // Reads a big-endian unsigned 16-bit value; for example, bytes 01 02 give 258.
            return data[offset] << 8
                | data[offset + 1];
        }

        static private int Read32(byte[] data, int offset)
        {
            // Joins two big-endian halves into an int. Values of 0x80000000 and above come out
            // negative, which the name-table offset check rejects.
            return Read16(data, offset) << 16
                | Read16(data, offset + 2);
        }

        /// <summary>
        /// Turns each byte into one char, which is enough for the four-byte table tags compared
        /// below.
        /// </summary>
        static private string ReadTag(byte[] data, int offset, int count)
        {
            StringBuilder sb = new StringBuilder(count);
            for (int i = 0; i < count; i++)
                sb.Append((char)data[offset + i]);

            return sb.ToString();
        }

        /// <summary>
        /// Reads the family name from a TrueType font program's name table and returns it in front
        /// of fontName, as Family,list. Any other data, a truncated file or no matching record
        /// returns fontName unchanged.
        /// </summary>
        public static string AddFontSourceName(string fontName, byte[] data)
        {
            int offset = 0;
            // 12 bytes is the size of the header read before the table directory.
            if (data == null || data.Length < 12)
            {
                return fontName;
            }
            // http://partners.adobe.com/public/developer/opentype/index_table_formats1.html
            int version = Read32(data, offset);
            int tag_count;

            // Only this sfnt version is parsed; any other version leaves the name as it is.
            if (version == 0x00010000)
            {
                // The table count is at byte 4. Directory entries of 16 bytes start at byte 12,
                // with the tag at the start of each entry and the table offset 8 bytes in.
                tag_count = Read16(data, offset + 4);
                for (int idx = 0; idx < tag_count; idx++)
                {
                    // 16*idx + 28 is the end of this entry, so both the tag and the offset fit
                    // inside the data.
                    if (16 * idx + 28 > data.Length)
                    {
                        return fontName;
                    }
                    string tag = ReadTag(data, 16 * idx + 12, 4);
                    switch (tag)
                    {
                        case "name":
                            {
                                // http://partners.adobe.com/public/developer/opentype/index_table_formats2.html
                                // http://partners.adobe.com/public/developer/opentype/index_table_formats6.html
                                int tableOffset = Read32(data, 16 * idx + 20);
                                // Rejects negative offsets from Read32 and any table too close to
                                // the end for its 6-byte header of format, count and string area
                                // offset.
                                if (tableOffset < 0 || tableOffset > data.Length - 6)
                                {
                                    return fontName;
                                }

                                int recordCount = Read16(data, tableOffset + 2);
                                int stringData = Read16(data, tableOffset + 4);
                                for (int recordIdx = 0; recordIdx < recordCount; recordIdx++)
                                {
                                    // Each name record is 12 bytes, placed after the header:
                                    // platform, encoding, language, name ID, length and offset
                                    // into the string area.
                                    int record = tableOffset + 6 + recordIdx * 12;
                                    if (record + 12 > data.Length)
                                    {
                                        return fontName;
                                    }
                                    int platID = Read16(data, record + 0);
                                    int encID = Read16(data, record + 2);
                                    int langID = Read16(data, record + 4);
                                    int nameID = Read16(data, record + 6);
                                    int length = Read16(data, record + 8);
                                    int offInStrData = Read16(data, record + 10);

                                    // Uses the first record with name ID 1, platform 0 or 3 and
                                    // language 1033. Its string is UTF-16 big-endian at table
                                    // offset + string area offset + record offset.
                                    if (nameID == 1 && (platID == 0 || platID == 3) && langID == 1033)
                                    {
                                        int nameStart = tableOffset + stringData + offInStrData;
                                        if (nameStart + length > data.Length)
                                        {
                                            return fontName;
                                        }
                                        var name = Encoding.BigEndianUnicode.GetString(data, nameStart, length);

                                        // Keeps only the first line after trimming spaces and
                                        // places it before the existing list, so that family is
                                        // tried first.
                                        fontName = name.Trim(new char[] { ' ' }).Split(new char[] { '\n', '\r' })[0] + ',' + fontName;
                                        return fontName;
                                    }
                                }
                                // Returning here means tables listed after the name table are
                                // never examined.
                                return fontName;
                            }
                    }
                }
            }

            return fontName;
        }


        /// <summary>
        /// Finds the descriptor as GetFontDescriptor does, except that raw dictionary entries in
        /// /DescendantFonts are not searched, then takes the first of /FontFile, /FontFile2 and
        /// /FontFile3. It returns a new EmbeddedFont even when no font program is found; in that
        /// case the family list is used as it is.
        /// </summary>
        private EmbeddedFont GetEmbeddedFont(string fontName, int fontID)
        {
            var fontDescript = FontObject.GetPdfObject("/FontDescriptor");
            if (fontDescript == null)
            {
                var dereferenced = FontObject.GetValue("/DescendantFonts");
                var list = PdfObject.Dereference(dereferenced) as List<object>;
                if (list != null)
                {
                    foreach (var listItem in list)
                    {
                        if (listItem is PdfObject)
                        {
                            fontDescript = ((PdfObject)listItem).GetPdfObject("/FontDescriptor");
                            if (fontDescript != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            PdfObject fontFile = null;
            if (fontDescript != null)
            {
                //The Type1 variant of embedding, which is represented by a font dictionary 
                //whose Subtype value is Type1, places the PFB data in a PDF stream 
                //identified in FontFile element.
                //Exception: This is not to be confused with Windows TrueType font program 
                //which is identified by a FontFile2 element in the font descriptor.
                //http://partners.adobe.com/public/developer/en/pdf/PDFReference16.pdf - reference (p427)
                fontFile = fontDescript.GetPdfObject("/FontFile")
                    ?? fontDescript.GetPdfObject("/FontFile2")
                    ?? fontDescript.GetPdfObject("/FontFile3");
            }

            return new EmbeddedFont(fontName, fontID, fontFile);
        }
        #endregion


        #region default font mapping
        static string[] _excludeForDefaultFont = new[] { "PalatinoLinotype", "Calibri", "STXihei" };
        #endregion

    }
}
