/*
 * Tracks PDF text state (spacing, scaling, size, text matrices and the current font) and turns it
 * into WPF text elements. GetTextBlock takes the weight and style from the font's base name,
 * builds a comma-separated family fallback list and applies an embedded font. That font's bytes
 * are cached under the user's application data folder and loaded by file URI. Width tables from
 * /Widths or from a descendant font's /W are normalized and cached in the parser's FontObjects
 * map, keyed by font object. GetEmbeddedFont also reads and writes that map, so it must already
 * hold an entry for the current FontObject. The UpdateTm overloads move the text matrix after each
 * glyph or positioning offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Security.Cryptography;
using System.IO;
using C1.C1Zip.ZLib;

namespace C1.WPF.ReportViewer
{
    internal class TextState
    {
        private static string[] _excludeForDefaultFont = new string[] { "PalatinoLinotype", "Calibri" ,"STXihei" };
        /// <summary>
        /// Exact family names read from a font's name table; for these, AddFontSourceName drops
        /// everything up to and including '+'.
        /// </summary>
        private static System.Collections.Generic.List<string> _removeSubset = new List<string>() { "DOGBNA+Wingdings", "AA1301+TheSansCaps" };
        /// <summary>
        /// If the embedded family source contains any of these substrings, Apply(TextBlock) leaves
        /// the TextBlock's family unchanged.
        /// </summary>
        private static string[] _excludeForWPFDefaultFont = new string[] { "Symbol,F5", "Arial Gras Italique+FPEF", "STXihei", "STZhongsong" };

        /// <summary>
        /// Resolves a WPF FontFamily for a PDF font. It is backed by the embedded font file when
        /// one is given, and by the font name alone otherwise.
        /// </summary>
        internal class EmbeddedFont
        {
            public byte[] FontData { get; set; }
            private FontFamily _fontFamily;
            public EmbeddedFont(string fontName, int fontID, PdfObject fontFile)
            {
                // This name-only family stays in place when fontFile is null or when a caught
                // exception stops the file path below.
                _fontFamily = new FontFamily(fontName);
                if (fontFile == null) return;
                try
                {
                    string localFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    localFolder = Path.Combine(localFolder, "C1Fonts");
                    byte[] bytes = fontFile.GetStreamData();
                    var provider = new SHA1CryptoServiceProvider();
                    // The SHA-1 hex string (bytes joined by dashes) names the cache folder.
                    // Identical font streams therefore share one file, and different streams with
                    // the same name don't collide.
                    string hashString = BitConverter.ToString(provider.ComputeHash(bytes));
                    // Puts the family name read from the font's own name table in front, so it
                    // comes first in the family list given to WPF below.
                    fontName = AddFontSourceName(fontName, bytes);
                    string fontPath = Path.Combine(localFolder, fontName.Replace('?', '_') + hashString + ".ttf");
                    string folderName = "";
                    // Writes the bytes only when neither the name-plus-hash file in the root
                    // folder nor the hash folder's font.ttf exists. Each distinct stream is
                    // written once and then reused by later documents and runs.
                    if (!File.Exists(fontPath))
                    {
                        Directory.CreateDirectory(localFolder); // create folder even if folder exists
                        folderName = Path.Combine(localFolder, hashString);
                        Directory.CreateDirectory(folderName); // create folder even if folder exists
                        fontPath = Path.Combine(folderName, "font.ttf");
                        if (!File.Exists(fontPath))
                        {
                            File.WriteAllBytes(fontPath, bytes);
                        }
                    }
                    // Builds a WPF family reference: the folder URI, then '#' and the
                    // comma-separated names, which WPF looks up among the font files in that
                    // folder.
                    string mlf = String.Format("file:///{0}/#{1}", folderName, fontName);
                    _fontFamily = new FontFamily(mlf);
                }
                catch (System.Security.SecurityException sec)
                {
                    if (fontFile != null && fontFile.Parser != null && fontFile.Parser.ParsingErrorAction != null)
                        fontFile.Parser.ParsingErrorAction(this,new ParsingErrorEventArgs( sec));
                }
                catch (ZStreamException zexp)
                {
                    if (fontFile != null && fontFile.Parser != null && fontFile.Parser.ParsingErrorAction != null)
                        fontFile.Parser.ParsingErrorAction(this, new ParsingErrorEventArgs(zexp));
                }
            }

            public void Apply(TextBlock tb)
            {
                for (int i = 0; i < _excludeForWPFDefaultFont.Length; i++)
                {
                    if (_fontFamily.Source.Contains(_excludeForWPFDefaultFont[i]))
                        return;
                }
                tb.FontFamily = _fontFamily;
            }
            public void Apply(TextBox tb)
            {
                tb.FontFamily = _fontFamily;
            }
        }
        /// <summary>
        /// Glyph widths are in thousandths of an em, so they are divided by this, and text blocks
        /// are laid out at this font size.
        /// </summary>
        public const double FontFactor = 1000;

        public TextState()
        {
            // Horizontal scaling is a percentage, so 100 means unscaled.
            Th = 100d;
        }

        public double Tc { get; set; } // Character spacing
        public double Tw { get; set; } // Word spacing
        public double Th { get; set; } // Horizontal scaling
        public double Tl { get; set; } // Leading
        public double Tfs { get; set; } // Font size
        public int Tr { get; set; } // Rendering mode
        public double Trise { get; set; } // Text rise
        public Matrix Tm { get; set; } // Text matrix
        public Matrix Tlm { get; set; } // Text line matrix
        public double Offset { get; set; } // Text Object offset

        public PdfObject FontObject { get; set; }
        public string GetString(byte[] bytes)
        {
            // With no current font the bytes go through PdfEncoding; otherwise the parser decodes
            // them using the font object.
            return FontObject == null ? PdfEncoding.GetString(bytes) : FontObject.Parser.DecodeString(bytes, FontObject);
        }

       
        /// <summary>
        /// Builds a TextBlock at FontFactor size, with weight, style and family derived from
        /// /BaseFont. Without a font object or a /BaseFont name, only alignment and size are set.
        /// </summary>
        public TextBlock GetTextBlock()
        {
            TextBlock tb = new TextBlock();
            tb.Style = null;
            tb.HorizontalAlignment = HorizontalAlignment.Left;
            tb.VerticalAlignment = VerticalAlignment.Top;
            if (FontObject != null)
            {
                string baseName = FontObject.GetString("/BaseFont");
                if (baseName != null)
                {
                    // Drops the leading '/' of the PDF name and turns '#20' escapes into spaces.
                    baseName = baseName.Substring(1).Replace("#20", " ");
                    string rn = baseName;
                    // DejaVuSansCondensed-Oblique
                    if (baseName.Contains("Bold") || baseName.Contains("-Bd")  || baseName.Contains("Gras"))
                    {
                        tb.FontWeight = FontWeights.Bold;
                    }
                    // Checked after Bold, so a name that contains both ends up SemiBold.
                    if (baseName.Contains("Demi"))
                    {
                        tb.FontWeight = FontWeights.SemiBold;
                    }
                    if (baseName.Contains("Italic") || baseName.Contains("-It") || baseName.Contains("Oblique") || baseName.Contains("-Ob") || baseName.Contains("Italique"))
                    {
                        tb.FontStyle = FontStyles.Italic;
                    }
                    // Removes a subset prefix up to '+', while rn keeps the full name for the
                    // fallback list.
                    int index = baseName.IndexOf('+');
                    if (index > -1)
                    {
                        baseName = baseName.Substring(index + 1);
                    }
                    string[] ffs = baseName.Split(new char[] { ',' });
                    string font = ffs[0].Trim();
                    string foundFont = GetFontFamily(font);
                    if (foundFont != null)
                    {
                        foundFont += ",";
                    }
                    else
                        foundFont = "";
                    // Fallback order: the cleaned name, the raw name, a matching system family (if
                    // found) and the part before the first '-'. For "/XYZ+Foo-Bold", where a
                    // system family "Foo" exists, this gives "Foo-Bold,XYZ+Foo-Bold,Foo,Foo".
                    GetEmbeddedFont(font + "," + rn + "," + foundFont + font.Split(new char[] { '-' })[0], tb, FontObject.Parser);
                }
            }
            tb.FontSize = FontFactor;

            return tb;
        }

       

        /// <summary>
        /// Returns the first descendant font. An inline array entry may be a PdfObject, or a raw
        /// dictionary that gets wrapped in a new PdfObject; otherwise the /DescendantFonts value is
        /// used when it is itself a PdfObject.
        /// </summary>
        internal static PdfObject GetDescendantFonts(PdfObject FontObject)
        {
            PdfObject oDesc = null;
            var dd = FontObject.GetValue("/DescendantFonts") as List<object>;
            if (dd != null && dd.Count > 0)
            {
                oDesc = dd[0] as PdfObject;
                if (oDesc == null && dd[0] is Dictionary<string, object>)
                {
                    oDesc = new PdfObject() { Content = dd[0] };
                }
            }
            else
            {
                oDesc = FontObject.GetValue("/DescendantFonts") as PdfObject;
            }
            return oDesc;
        }

        /// <summary>
        /// Takes the font's own /FontDescriptor first. If there is none, it takes the first
        /// descendant font that has one, and it accepts descendants held as PdfObjects or as raw
        /// dictionaries.
        /// </summary>
        internal static PdfObject GetFontDescriptor(PdfObject FontObject)
        {
            object ods = FontObject.GetPdfObject("/FontDescriptor");
            if (ods == null)
            {
                var descendantFonts = PdfObject.Dereference(FontObject.GetValue("/DescendantFonts"));
                if (descendantFonts != null && descendantFonts is List<object>)
                {
                    var lfs = descendantFonts as List<object>;
                    foreach (var f in lfs)
                    {
                        if (f is PdfObject)
                        {
                            ods = ((PdfObject)f).GetPdfObject("/FontDescriptor");
                        }
                        else if (f is Dictionary<string, object>)
                        {
                            var fd = f as Dictionary<string, object>;
                            fd.TryGetValue("/FontDescriptor", out ods);
                        }
                        if (ods != null)
                            break;
                    }
                }
            }
            return ods as PdfObject;
        }

        /// <summary>
        /// Uses the font's own /CIDSystemInfo dictionary. When the content is a list, it falls back
        /// to the first element's entry, unwrapping a PdfObject to its dictionary content.
        /// </summary>
        internal static Dictionary<string, object> GetCIDSystemInfo(PdfObject FontObject)
        {
            Dictionary<string, object> dicCIDSystemInfo = FontObject.GetValue("/CIDSystemInfo") as Dictionary<string, object>;
            if (dicCIDSystemInfo == null && FontObject.Content is List<object> && (FontObject.Content as List<object>)[0] is PdfObject)
            {
                var obj = ((FontObject.Content as List<object>)[0] as PdfObject).GetValue("/CIDSystemInfo");
                if (obj != null && obj is PdfObject)
                {
                    dicCIDSystemInfo = (obj as PdfObject).Content as Dictionary<string, object>;
                }
            }
            return dicCIDSystemInfo;
        }

        public FontObject CurrentFontObject { get; set; }
        /// <summary>
        /// Reads the cached widths for the current FontObject from the parser's FontObjects map, so
        /// an entry must already exist for it.
        /// </summary>
        public FontWidths CurrentWidth
        {
            get
            {
                FontObject fo = null;
                FontObject.Parser.FontObjects.TryGetValue(FontObject, out fo);
                return fo.Widths;
            }
        }
        public PdfFont CurrentPdfFont
        {
            get
            {
                PdfFont pf = null;
                FontObject.Parser.PdfFonts.TryGetValue(FontObject, out pf);
                return pf;
            }
        }
        /// <summary>
        /// Creates the PdfFont only once per font object key; later calls for the same key keep the
        /// cached instance. The cache is reached through this.FontObject, so a current font must be
        /// set.
        /// </summary>
        internal void InitialPdfFont(PdfObject FontObject, PdfParser parser)
        {
            if (!this.FontObject.Parser.PdfFonts.ContainsKey(FontObject))
            {
                this.FontObject.Parser.PdfFonts[FontObject] = PdfFont.CreatePdfFont(FontObject, parser);
            }
        }
        /// <summary>
        /// Normalizes widths into the list form [start, [w, w, ...], start, [...]] and indexes them
        /// by character code. Simple fonts take /FirstChar, /Widths and /MissingWidth. Composite
        /// fonts take /W and /DW from the first descendant font. Returns null when neither source
        /// exists.
        /// </summary>
        internal FontWidths CreateFontWidths(PdfObject FontObject)
        {
            FontObject fo = null;
            if (this.FontObject.Parser.FontObjects.TryGetValue(FontObject, out fo) && fo.Widths != null)
            {
                return fo.Widths;
            }
            int firstIndex = -1;
            // Used when no /DW or /MissingWidth is given: 1000 units is one em, i.e. 1.0 after
            // division.
            int defaultWidth = 1000;
            Dictionary<int, double> dicCharIndexWidth = null;
            // /Widths may be an inline array or an object whose content is the array.
            var widths = FontObject.GetValue("/Widths") as List<object>;
            if (widths == null)
            {
                var pwidths = FontObject.GetValue("/Widths") as PdfObject;
                if (pwidths != null)
                {
                    widths = pwidths.Content as List<object>;
                }
            }
            if (widths == null)
            {
                var descendantFonts = GetDescendantFonts(FontObject);
                if (descendantFonts == null)
                    return null;
                List<object> wlist = null;
                object dw = null;

                // The descendant may hold a list of fonts, whose first entry is used, or be a
                // single font dictionary; /W may be inline or an object in both cases.
                if (descendantFonts.Content is List<object>)
                {
                    var dlist = descendantFonts.Content as List<object>;
                    if (dlist.Count > 0)
                    {
                        var df = dlist[0] as PdfObject;
                        wlist = df.GetList("/W");
                        if (wlist == null)
                        {
                            var wpdf= df.GetValue("/W") as PdfObject;
                            if (wpdf != null)
                            {
                                wlist = wpdf.Content as List<object>;
                            }
                        }
                        dw = df.GetValue("/DW");
                    }
                }
                else
                {
                    var obj = descendantFonts.GetValue("/W");
                    if (obj != null)
                    {
                        if (obj is List<object>)
                        {
                            wlist = descendantFonts.GetValue("/W") as List<object>;
                        }
                        else if (obj is PdfObject)
                        {
                            wlist = (obj as PdfObject).Content as List<object>;
                        }
                    }
                    dw = descendantFonts.GetValue("/DW");
                }
                if (dw != null)
                {
                    defaultWidth = int.Parse(dw.ToString());
                }
                if (wlist != null)
                {
                    if (wlist.Count > 0)
                    {
                        firstIndex = int.Parse(wlist[0].ToString());
                        // When /W is exactly three numbers, every code from 0 up to the second
                        // number gets the third. For ["5","7","600"] the result is ["0", [600 x
                        // 8]], so codes 0 to 7 all map to 600.
                        if (wlist.Count == 3 && wlist[0] is string && wlist[1] is string && wlist[2] is string)
                        {
                            int startIndex = 0;
                            int endIndex = int.Parse(wlist[1].ToString());
                            List<object> lw = new List<object>();
                            lw.Add(startIndex.ToString());
                            List<object> lw1 = new List<object>();
                            lw.Add(lw1);
                            for (int i = 0; i <= endIndex; i++)
                            {
                                lw1.Add(wlist[2].ToString());
                            }
                            widths = lw;
                        }
                        else
                        {
                            List<object> lw = new List<object>();
                            for (int i = 0; i < wlist.Count; i++)
                            {
                                // The "c [w1 w2 ...]" form is copied as is: the start code, then
                                // its width list.
                                if (i + 1 < wlist.Count && wlist[i] is string && wlist[i + 1] is List<object>)
                                {
                                    lw.Add(wlist[i]);
                                    lw.Add(wlist[i + 1]);
                                    i++;
                                }
                                else if (i + 2 < wlist.Count && wlist[i] is string && wlist[i + 1] is string && wlist[i + 2] is string)
                                {
                                    List<object> cw = new List<object>();
                                    lw.Add(wlist[i]);
                                    int startIndex = int.Parse(wlist[i].ToString());
                                    int endIndex = int.Parse(wlist[i + 1].ToString());
                                    for (int j = startIndex; j <= endIndex; j++)
                                    {
                                        cw.Add(wlist[i + 2]);
                                    }
                                    lw.Add(cw);
                                    i = i + 2;
                                }
                            }
                            widths = lw;
                        }
                    }
                }
            }
            else
            {
                firstIndex = int.Parse(FontObject.GetValue("/FirstChar").ToString());
                // Wraps the simple-font array in the same [start, list] shape as the composite
                // case, so GetDicWidth handles both.
                widths = new List<object> { firstIndex.ToString(), widths };
                var dm = FontObject.GetValue("/MissingWidth");
                if (dm != null)
                {
                    defaultWidth = int.Parse(dm.ToString());
                }
            }
             
            if (widths != null)
            {
                dicCharIndexWidth = GetDicWidth(widths);
            }
            FontWidths fw = new FontWidths();
            fw.DicCharIndexWidth = dicCharIndexWidth;
            fw.Widths = widths;

            fw.FirstIndex = firstIndex;
            fw.DefaultWidth = defaultWidth;
            // Stores the result on the parser's cached entry, so the early return above serves
            // later calls for the same font.
            fo.Widths = fw;
            return fw;
        }

        /// <summary>
        /// Walks the normalized list: each string sets the running code and each list assigns
        /// consecutive codes. For ["3", ["250","300"]] the result is {3: 250, 4: 300}.
        /// </summary>
        private Dictionary<int, double> GetDicWidth(List<object> widths)
        {

            Dictionary<int, double> dicCharIndexWidth = new Dictionary<int, double>();
            int firstIndex = -1;
            for (int i = 0; i < widths.Count; i++)
            {
                var cw = widths[i];
                if (cw is string)
                {
                    firstIndex = int.Parse(cw.ToString());
                }
                else if (cw is List<object>)
                {
                    List<object> lw = cw as List<object>;
                    foreach (var obj in lw)
                    {

                        // Invariant culture keeps "250.5" parsing with a dot whatever the user's
                        // locale.
                        double width = double.Parse(obj.ToString(), System.Globalization.CultureInfo.InvariantCulture);

                        // When codes overlap, the first width seen for a code wins.
                        if (!dicCharIndexWidth.ContainsKey(firstIndex))
                        {
                            dicCharIndexWidth.Add(firstIndex, width);
                        }
                        firstIndex++;
                    }
                }
            }
            return dicCharIndexWidth;
        }

        /// <summary>
        /// Builds a TextBox with the same weight and style rules as GetTextBlock. No family is set
        /// here, and margin and padding are zero so the text fits its box.
        /// </summary>
        public TextBox GetTextBox(PdfObject fontObject)
        {
            TextBox tb = new TextBox();
            tb.Style = null;
            if (fontObject != null)
            {
                string baseName = fontObject.GetString("/BaseFont");
                if (baseName != null)
                {
                    baseName = baseName.Substring(1).Replace("#20", " ");
                    // DejaVuSansCondensed-Oblique
                    if (baseName.Contains("Bold") || baseName.Contains("-Bd") || baseName.Contains("Gras"))
                    {
                        tb.FontWeight = FontWeights.Bold;
                    }
                    if (baseName.Contains("Demi"))
                    {
                        tb.FontWeight = FontWeights.SemiBold;
                    }
                    if (baseName.Contains("Italic") || baseName.Contains("-It") || baseName.Contains("Oblique") || baseName.Contains("-Ob") || baseName.Contains("Italique"))
                    {
                        tb.FontStyle = FontStyles.Italic;
                    }
                }
            }
            tb.Margin = new Thickness(0, 0, 0, 0);
            tb.Padding = new Thickness(0, 0, 0, 0);
            tb.VerticalContentAlignment = VerticalAlignment.Center;


            return tb;
        }
        public TextState Clone()
        {
            // Shallow copy: the Matrix structs are copied by value, while FontObject is still
            // shared with the original.
            TextState clone = (TextState)MemberwiseClone();
            return clone;
        }
        /// <summary>
        /// True only when /Encoding is a name string ending in "V", such as /Identity-V. A
        /// dictionary or object encoding returns false.
        /// </summary>
        internal bool IsVerticalEncoding()
        {
            if (FontObject == null)
                return false;
            var obj = FontObject.GetValue("/Encoding");
            if (obj == null)
                return false;
            string encoding = obj as string;
            if (encoding == null)
                return false;
            return encoding.EndsWith("V");
        }
        /// <summary>
        /// Moves the text matrix by a positioning offset given in thousandths of an em, scaled by
        /// font size and horizontal scaling. With an identity Tm, offset 250, Tfs 12 and Th 100,
        /// offsetXMm is 3, the transformed delta is (3, 0), and the origin moves by -3, against the
        /// x axis.
        /// </summary>
        public void UpdateTm(double offset)
        {
            double offsetXMm = (offset / FontFactor) * this.Tfs * (this.Th / 100);
            Point pointX = Transform(new Point(0, 0), this.Tm);
            Point pointDeltaX = Transform(new Point(offsetXMm, 0), this.Tm);
            double offsetX = pointX.X - pointDeltaX.X;
            double offsetY = pointX.Y - pointDeltaX.Y;
            this.Tm = MatrixTranslate(this.Tm, offsetX, offsetY);
        }

        /// <summary>
        /// Adds to the translation only, leaving the scale, rotation and skew terms as they are.
        /// </summary>
        internal static Matrix MatrixTranslate(Matrix m, double offsetX, double offsetY)
        {
            return new Matrix(m.M11, m.M12, m.M21, m.M22, m.OffsetX + offsetX, m.OffsetY + offsetY);
        }

        /// <summary>
        /// Maps a point as a row vector, the same way WPF's Matrix does: x' = x*M11 + y*M21 +
        /// OffsetX. For (2, 0) under scale 3 with OffsetX 5, the result is x = 11.
        /// </summary>
        internal Point Transform(Point point, Matrix tm)
        {
            double x = point.X;
            double y = point.Y;
            double tx = x * tm.M11 + y * tm.M21 + tm.OffsetX;
            double ty = x * tm.M12 + y * tm.M22 + tm.OffsetY;
            return new Point(tx, ty);
        }

        /// <summary>
        /// Advances past one glyph: (width * fontSize + Tc + Tw) * Th / 100. Width 0.5, size 10, no
        /// spacing and Th 100 give 5. A negative width, like the -1 that GetWidthbyChar returns
        /// when it finds none, leaves Tm unchanged.
        /// </summary>
        public void UpdateTm(CharObject charObject)
        {
            if (charObject.Width < 0)
                return;
            double v = charObject.Width;
            double v1 = (v * charObject.FontSize + charObject.Tc + charObject.Tw) * (charObject.Th / 100);
            Tm = Util.AppendMatrix(new Matrix(1, 0, 0, 1, v1, 0), Tm);
        }

      
        /// <summary>
        /// Maps a PDF font name to an installed family name, or returns null.
        /// </summary>
        private string GetFontFamily(string ff)
        {
            if (ff.IndexOf('-') > -1)
            {
                // Longer suffixes are removed before their prefixes: "-BoldItalic" before "-Bold",
                // "-Italique" before "-It", "-Oblique" before "-Ob". Otherwise fragments such as
                // "Italic" or "alique" would be left behind.
                ff = ff.Replace("-BoldItalic", string.Empty).Replace("-BoldOblique", string.Empty).Replace("-Bold", string.Empty).Replace("-Bd", string.Empty).Replace("-Gras", string.Empty).Replace("-Demi", string.Empty).Replace("-Italic", string.Empty).Replace("-Italique", string.Empty).Replace("-It", string.Empty).Replace("-Oblique", string.Empty).Replace("-Ob", string.Empty);
                ff = ff.Replace('-', ' ');
            }
            if (ff.Contains("Times"))
                return "Times New Roman";
            else if (ff.Contains("Helvetica"))
                return ff.Replace("Helvetica", "Arial");
            // Three passes, in order: an exact case-insensitive family name, then a family whose
            // name without spaces equals ff, then a substring match either way. The first hit
            // wins.
            var fss = GetFonts();
            if (fss.ContainsKey(ff))
            {
                return ff;
            }
            foreach (string f in fss.Keys)
            {
                if (fss[f] == ff)
                {
                    return f;
                }
            }
            foreach (string f in fss.Keys)
            {
                if (ff.Contains(fss[f]) || fss[f].Contains(ff))
                {
                    return f;
                }
            }
            return null;
        }
        private static System.Collections.Generic.Dictionary<string, string> _fonts;

        /// <summary>
        /// Built once on first use and shared by all instances. It maps each system family name,
        /// ignoring case, to the same name with its spaces removed.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> GetFonts()
        {
            if (_fonts == null)
            {
                _fonts = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
                foreach (var ff in System.Windows.Media.Fonts.SystemFontFamilies)
                {
                    _fonts[ff.Source] = ff.Source.Replace(" ", string.Empty);
                }
            }
            return _fonts;
        }

        /// <summary>
        /// Applies the font's cached EmbeddedFont, creating and caching it on the parser's entry
        /// the first time. Returns whether a font was applied. The indexer needs an existing
        /// FontObjects entry for FontObject.
        /// </summary>
        private bool GetEmbeddedFont(string fontName, TextBlock tb, PdfParser parser)
        {
            // The id comes from the name, weight and style, and is used only when a new
            // EmbeddedFont is created.
            int id = string.Format("{0}:{1}:{2}", fontName, tb.FontWeight, tb.FontStyle).GetHashCode();
            EmbeddedFont eFont = null;
            FontObject fo = parser.FontObjects[FontObject];
            if (fo.EmbeddedFont == null)
            {
                eFont = GetEmbeddedFont(fontName, id);
                if (eFont != null)
                {
                    fo.EmbeddedFont = eFont;
                }
            }
            else
            {
                eFont = fo.EmbeddedFont;
            }
            if (eFont != null)
                eFont.Apply(tb);
            return !(eFont == null);
        }
        private static int Read16(byte[] data, int offset)
        {
            // Big-endian, as in TrueType files: bytes 0x01 0x02 give 0x0102.
            return (data[offset] << 8) | data[offset + 1];
        }
        private static int Read32(byte[] data, int offset)
        {
            return (Read16(data, offset) << 16) | Read16(data, offset + 2);
        }
        private static bool InRange(byte[] data, int offset, int count)
        {
            // Summing in long keeps offset + count from overflowing, and a Read32 result with the
            // high bit set is negative and rejected.
            return offset >= 0 && count >= 0 && (long)offset + count <= data.Length;
        }
        private static string ReadTag(byte[] data, int offset, int count)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(count);
            for (int i = 0; i < count; i++)
            {
                // Each byte becomes one char, so the four-byte table tag reads as ASCII.
                sb.Append((char)data[offset + i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the family name (name ID 1) from a TrueType name table and returns it in front of
        /// fontName, separated by a comma. For family "Foo" and fontName "Foo-Bold" the result is
        /// "Foo,Foo-Bold". Data that is too short, or that is not a version 0x00010000 font,
        /// returns fontName unchanged.
        /// </summary>
        public static string AddFontSourceName(string fontName, byte[] data)
        {
            if (data == null || !InRange(data, 0, 12))
                return fontName;
            int offset = Read32(data, 0);
            if (offset == 0x10000)
            {
                int count = Read16(data, 4);
                for (int i = 0; i < count; i++)
                {
                    // Table records are 16 bytes each, starting after the 12-byte header: tag at
                    // +0, table offset at +8.
                    if (!InRange(data, 16 * i + 12, 16))
                        break;
                    string tag = ReadTag(data, 16 * i + 12, 4);
                    if (tag.Equals("name"))
                    {
                        int offset1 = Read32(data, 16 * i + 20);
                        if (!InRange(data, offset1, 6))
                            break;
                        // Name table header: record count at +2 and string storage offset at +4,
                        // both relative to the table start.
                        int count1 = Read16(data, offset1 + 2);
                        int stringOffset = Read16(data, offset1 + 4);
                        for (int j = 0; j < count1; j++)
                        {
                            // Name records are 12 bytes each, starting at table offset +6.
                            int seek = offset1 + 12 * j + 6;
                            if (!InRange(data, seek, 12))
                                break;
                            int platformID = Read16(data, seek);
                            int encodingID = Read16(data, seek + 2);
                            int languageID = Read16(data, seek + 4);
                            int nameID = Read16(data, seek + 6);
                            int length = Read16(data, seek + 8);
                            int srOffset = Read16(data, seek + 10);
                            if (nameID == 1)
                            {
                                // Only platforms 0 or 3 with language ID 1033 count. Their strings
                                // are read as big-endian UTF-16 from the storage offset plus the
                                // record offset.
                                if((platformID == 0 || platformID == 3))
                                {
                                if (languageID == 1033 && InRange(data, offset1 + stringOffset + srOffset, length))
                                {
                                    string source = System.Text.Encoding.BigEndianUnicode.GetString(data, offset1 + stringOffset + srOffset, length);
                                        if(_removeSubset.Contains(source))
                                        {
                                            var index=source.IndexOf("+");
                                            source = source.Substring(index + 1, source.Length - index - 1);
                                        }
                                    // Spaces are trimmed and only the first line is kept; the
                                    // first matching record ends the search.
                                    fontName = source.Trim(new char[] { ' ' }).Split(new char[] { '\n', '\r' })[0] + ',' + fontName;
                                       
                                    break;
                                }
                            }
                            }
                        }
                        // The search ends after the name table, whether or not a record matched.
                        break;
                    }
                }
            }
            return fontName;
        }

        /// <summary>
        /// Finds the embedded font stream and wraps it in an EmbeddedFont, or returns null for the
        /// listed symbol fonts.
        /// </summary>
        private EmbeddedFont GetEmbeddedFont(string fontName, int fontID)
        {
            var ods = FontObject.GetPdfObject("/FontDescriptor");
            if (ods == null)
            {
                var descendantFonts = PdfObject.Dereference(FontObject.GetValue("/DescendantFonts"));
                if (descendantFonts != null && descendantFonts is List<object>)
                {
                    var lfs = descendantFonts as List<object>;
                    foreach (var f in lfs)
                    {
                        if (f is PdfObject)
                        {
                            ods = ((PdfObject)f).GetPdfObject("/FontDescriptor");
                            if (ods != null)
                                break;
                        }
                    }
                }
            }
            PdfObject fontFile = null;
            if (ods != null)
            {
                // Takes the first of /FontFile, /FontFile2 and /FontFile3 that is present.
                fontFile = ods.GetPdfObject("/FontFile") ?? ods.GetPdfObject("/FontFile2") ?? ods.GetPdfObject("/FontFile3");
            }

            var bf = FontObject.GetValue("/BaseFont");
            if (bf != null)
            {
                var fontString = bf.ToString();
                // For an embedded font whose base name contains "Symbol", the subset prefix or
                // leading '/' is removed. If the remaining name is one of the three listed, null
                // is returned, so no embedded family gets applied.
                if (fontString.Contains("Symbol")&&fontFile!=null)
                {
                    var indexFF = fontString.IndexOf("+");
                    if (indexFF > -1)
                    {
                        fontString = fontString.Substring(indexFF + 1, fontString.Length - indexFF - 1);
                    }
                    else
                    {
                        fontString = fontString.Replace("/", "");
                    }
                    if (fontString == "Symbol" || fontString=="SymbolOOEnc" || fontString=="SymbolMT")
                    {
                        return null;
                    }
                }
            }

            return new EmbeddedFont(fontName, fontID, fontFile);
        }
    }
}
