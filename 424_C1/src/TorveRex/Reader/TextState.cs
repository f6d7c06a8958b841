/*
 * Holds the text-state values of a content stream, including the text matrix Tm, together with the
 * font dictionary currently in use, and moves Tm as text is shown. SetTextFontAndSize resolves a
 * font from the page resources. On a font's first use it registers a FontObject in the parser's
 * shared FontObjects table, and InitialFontObject fills it: width table, base-font name, guessed
 * family, weight and slant, the cached PdfFont in the parser's PdfFonts table and, on request, the
 * embedded font bytes. CreateFontWidths brings /Widths or a descendant's /W into one list shape,
 * which CreateDicFontWidth turns into a code-to-width map. Static helpers read descendant fonts,
 * descriptors, CID system info and family names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Win.Interop;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.Shape;

namespace C1.TorveRex.Reader
{
    internal class TextState
    {
        /// <summary>
        /// UpdateTm(double) divides its offset by this, so offsets are in thousandths of a
        /// text-space unit before font size and scaling apply.
        /// </summary>
        public const double FontFactor = 1000;
        // the following text parameter are text state parameters
        public double Tc;
        public double Tw;
        public double Tl;
        public double Tfs;
        public int Tr;
        public double Trise;
        public Matrix Tm;
        public Matrix Tlm;
        /// <summary>
        /// Both UpdateTm overloads divide Th by 100, so the default of 100 leaves advances unscaled
        /// and 50 would halve them.
        /// </summary>
        public double Th = 100;
        // the font of 014's obfuscated reader that Tf selected (its ContentStreamProcessor shows text with it)
        public global::PdfFontBase Tf;

        public double Offset;

        // member for get the actual embedded font
        public PdfObject FontObject;
        //currnet font object
        public FontObject CurrentFontObject;

        #region Private methods
        /// <summary>
        /// Turns a list of the form [start [w1 w2 ...] start [...]] into a code-to-width map. A
        /// string entry sets the next code, and each number in a following array goes to the
        /// current code, which then advances. ["32", ["250", "333"]] gives 32→250 and 33→333. If a
        /// code repeats, the first width wins. Numbers met before any start string are keyed from
        /// -1 upward. A start string that is not an integer makes int.Parse throw.
        /// </summary>
        private Dictionary<int, double> CreateDicFontWidth(List<object> widths)
        {
            Dictionary<int, double> dic = new Dictionary<int, double>();
            int index = -1;
            for (int i = 0; i < widths.Count; i++)
            {
                object w = widths[i];
                if (w is string)
                {
                    index = int.Parse(w.ToString());
                }
                else if (w is List<object>)
                {
                    List<object> wlist = w as List<object>;
                    foreach (object lastW in wlist)
                    {
                        double width = Util.ParseDouble(lastW.ToString());
                        if (!dic.ContainsKey(index))
                            dic.Add(index, width);
                        index++;
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Finds the font descriptor on the font itself or else on the first /DescendantFonts entry
        /// that has one. It then takes /FontFile, /FontFile2 or /FontFile3, checked in that order,
        /// and wraps that stream's bytes in an EmbeddedFont. It returns null when there is no
        /// descriptor or font file, when the stream is empty, for the Symbol names listed below,
        /// and when decoding raises one of the two caught exceptions. Those exceptions are first
        /// passed to the parser's ParsingErrorAction when one is set.
        /// </summary>
        private EmbeddedFont CreateEmbeddedFont(PdfObject fontObject, FontObject fontClass)
        {
            PdfObject fontDescriptor = fontObject.GetPdfObject("/FontDescriptor");
            if (fontDescriptor == null)
            {
                List<object> list = PdfObject.Dereference(fontObject.GetValue("/DescendantFonts")) as List<object>;
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        if (item is PdfObject)
                        {
                            fontDescriptor = (item as PdfObject).GetPdfObject("/FontDescriptor");
                            if (fontDescriptor != null)
                                break;
                        }
                    }
                }

            }
            if (fontDescriptor == null) return null;
            PdfObject fontFile = fontDescriptor.GetPdfObject("/FontFile") ?? fontDescriptor.GetPdfObject("/FontFile2") ?? fontDescriptor.GetPdfObject("/FontFile3");
            if (fontFile == null) return null;


            if (!string.IsNullOrEmpty(fontClass.BaseFont))
            {
                string baseFont = fontClass.BaseFont;
                if (baseFont.Contains("Symbol"))
                {
                    // For "ABCDEF+SymbolMT" the part after '+' is kept, giving "SymbolMT", which
                    // matches the list below and yields null. A name without '+' only has its
                    // slashes removed.
                    int sindex = baseFont.IndexOf("+");
                    if (sindex > -1)
                    {
                        baseFont = baseFont.Substring(sindex + 1, baseFont.Length - sindex - 1);

                    }
                    else
                    {
                        baseFont = baseFont.Replace("/", "");
                    }
                    if (baseFont == "Symbol" || baseFont == "SymbolOOEnc" || baseFont == "SymbolMT")
                    {
                        return null;
                    }

                }
            }


            // Only SecurityException and ZStreamException are caught here; any other failure while
            // decoding the stream reaches the caller.
            try
            {
                byte[] bList = fontFile.GetStreamData();
                if (bList == null || bList.Length <= 0) return null;
                return new EmbeddedFont() { FontData = bList };
            }
            catch (System.Security.SecurityException ex)
            {
                if (fontFile != null
                    && fontFile.Parser != null
                    && fontFile.Parser.ParsingErrorAction != null)
                    fontFile.Parser.ParsingErrorAction.Invoke(this, new ParsingErrorEventArgs(ex));
                return null;
            }
            catch (C1.C1Zip.ZLib.ZStreamException ex)
            {
                if (fontFile != null
                    && fontFile.Parser != null
                    && fontFile.Parser.ParsingErrorAction != null)
                    fontFile.Parser.ParsingErrorAction.Invoke(this, new ParsingErrorEventArgs(ex));
                return null;
            }

        }

        /// <summary>
        /// Fills CurrentFontObject for a font dictionary met for the first time. SetTextFontAndSize
        /// must already have set FontObject and CurrentFontObject and added the pair to the
        /// parser's FontObjects table, because CreateFontWidths writes its result into that table
        /// entry.
        /// </summary>
        private void InitialFontObject(bool initEmbeddedFont, string fontID)
        {
            CurrentFontObject.FontID = fontID;
            CreateFontWidths(FontObject);/*Initial fonts' widths*/
            CurrentFontObject.BaseFont = FontObject.GetString("/BaseFont");
            // The dictionary must contain /Subtype, since ToString is called on its value
            // directly.
            CurrentFontObject.Subtype = FontObject.GetValue("/Subtype").ToString();

            if (string.IsNullOrEmpty(CurrentFontObject.BaseFont))
            {
                CurrentFontObject.FontFamily = "Arial";
                CurrentFontObject.Weight = FontWeight.Normal;
                CurrentFontObject.Stretch = FontStretch.Normal;
                CurrentFontObject.Italic = false;
            }
            else
            {
                //ignore the '/' at the front of BaseFont.
                CurrentFontObject.BaseFont = CurrentFontObject.BaseFont.Substring(1).Replace("#20", " ");
                string name = CurrentFontObject.BaseFont;

                // Weight and slant are guessed from substrings of the name: "Foo-BoldItalic" gives
                // Bold and italic, and "Foo-Demi" gives DemiBold. Bold is tested first, so a name
                // holding both Bold and Demi counts as Bold.
                if (name.Contains("Bold") || name.Contains("-Bd") || name.Contains("Gras"))
                {
                    CurrentFontObject.Weight = FontWeight.Bold;
                }
                else if (name.Contains("Demi"))
                {
                    CurrentFontObject.Weight = FontWeight.DemiBold;
                }
                else
                {
                    CurrentFontObject.Weight = FontWeight.Normal;
                }
                if (name.Contains("Italic") || name.Contains("-It") || name.Contains("Oblique") || name.Contains("-Ob") || name.Contains("Italique"))
                {
                    CurrentFontObject.Italic = true;
                }
                else
                    CurrentFontObject.Italic = false;
                CurrentFontObject.Stretch = FontStretch.Normal;
                // A subset tag up to '+' is dropped and only the text before the first comma names
                // the family, so "ABCDEF+Foo,Bold" stores BaseFont "Foo,Bold" and looks up family
                // "Foo".
                int end = CurrentFontObject.BaseFont.IndexOf('+');
                if (end > -1)
                    CurrentFontObject.BaseFont = CurrentFontObject.BaseFont.Substring(end + 1);
                string[] array = CurrentFontObject.BaseFont.Split(',');
                string subFontFamily = array[0].Trim();
                CurrentFontObject.FontFamily = PdfCharReader.GetFontFamily(subFontFamily);
            }

            //InitialPdfFont.
            InitialPdfFont(FontObject, FontObject.Parser);

            // Reading the embedded font decodes the font-file stream, so it is done only when the
            // caller asks for it.
            if (initEmbeddedFont)
            {
                CurrentFontObject.EmbeddedFont = CreateEmbeddedFont(FontObject, CurrentFontObject);
            }
        }
        #endregion

        #region object model

        #region static helper method
        static string[] basefont = new string[] { "PalatinoLinotype", "Calibri", "STXihei" };

        /// <summary>
        /// Get the font dictionary from fontObject's parent. Return the Descendant font list if exist.
        /// </summary>
        /// <param name="FontObject">The PdfObject reference to a font dictionary</param>
        /// <returns>Return the first PdfObject of associated font's descendant font list if exist</returns>
        public static PdfObject GetDescendantFonts(PdfObject FontObject)
        {
            PdfObject childFontObject = null;
            List<object> descendant
                    = FontObject.GetValue("/DescendantFonts") as List<object>;
            // For an array, only the first element is used. A plain dictionary element is wrapped
            // in a new PdfObject whose Content is that dictionary, so callers can query it like
            // any object. Any other element type leaves null.
            if (descendant != null && descendant.Count > 0)
            {
                childFontObject = descendant[0] as PdfObject;
                if (childFontObject == null && descendant[0] is Dictionary<string, object>)
                {
                    childFontObject = new PdfObject()
                    {
                         Content = descendant[0]
                    };
                }
            }
            else
            {
                // When /DescendantFonts is not a direct array it is taken as an object;
                // CreateFontWidths then handles such an object whose content is itself a list.
                childFontObject = FontObject.GetValue("/DescendantFonts") as PdfObject;
            }
            return childFontObject;
        }

        /// <summary>
        /// Returns the font's own /FontDescriptor, or else the first one found among
        /// /DescendantFonts entries, which may be objects or inline dictionaries. A descriptor
        /// value that is not a PdfObject yields null.
        /// </summary>
        public static PdfObject GetFontDescriptor(PdfObject FontObject)
        {
            object pdfobj = FontObject.GetPdfObject("/FontDescriptor");
            if (pdfobj == null)
            {
                List<object> descendant = PdfObject.Dereference(FontObject.GetValue("/DescendantFonts")) as List<object>;
                if (descendant != null)
                {
                    foreach (var item in descendant)
                    {
                        if (item is PdfObject)
                        {
                            pdfobj = (item as PdfObject).GetPdfObject("/FontDescriptor");
                        }
                        else if (item is Dictionary<string, object>)
                        {
                            Dictionary<string, object> dic = item as Dictionary<string, object>;
                            // TryGetValue sets pdfobj to null when the key is missing, so the loop
                            // moves on to the next entry.
                            dic.TryGetValue("/FontDescriptor", out pdfobj);
                        }
                        if (pdfobj != null)
                            break;
                    }
                }
            }
            return pdfobj as PdfObject;
        }

        /// <summary>
        /// Reads /CIDSystemInfo as an inline dictionary. When it is absent and the object wraps an
        /// array, the first element's entry is used, but only if that entry is a PdfObject whose
        /// content is a dictionary.
        /// </summary>
        public static Dictionary<string, object> GetCIDSystemInfo(PdfObject FontObject)
        {
            Dictionary<string, object> cidsysinfo = FontObject.GetValue("/CIDSystemInfo") as Dictionary<string, object>;
            if (cidsysinfo == null && FontObject.Content is List<object> && (FontObject.Content as List<object>)[0] is PdfObject)
            {
                object cidsysinfoObj = ((FontObject.Content as List<object>)[0] as PdfObject).GetValue("/CIDSystemInfo");
                if (cidsysinfoObj != null && cidsysinfoObj is PdfObject)
                    cidsysinfo = (cidsysinfoObj as PdfObject).Content as Dictionary<string, object>;
            }
            return cidsysinfo;
        }

        public static Matrix MatrixTranslate(Matrix m, double offsetX, double offsetY)
        {
            // Only the offsets change, so the shift is applied after the linear part: a point
            // mapped by m is then moved by (offsetX, offsetY).
            return new Matrix(m.M11, m.M12, m.M21, m.M22, m.OffsetX + offsetX, m.OffsetY + offsetY);
        }

        /// <summary>
        /// Maps a base-font name to a family known to DefaultFonts. Style suffixes are removed
        /// longest first, because removing "-Bold" before "-BoldItalic" would leave "Italic" glued
        /// to the name; remaining hyphens become spaces. Times names map to Times New Roman, and
        /// Helvetica is replaced by Arial, so "Helvetica-BoldOblique" gives "Arial". Otherwise the
        /// name is tried as a key, then as a value (returning its key), then as a substring either
        /// way. If nothing matches, the result is null.
        /// </summary>
        public static string GetFontFamily(string ff)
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
            if (ff.Contains("Times"))
                return "Times New Roman";
            else if (ff.Contains("Helvetica"))
                return ff.Replace("Helvetica", "Arial");

            var dic = DefaultFonts.GetFonts();
            if (dic.ContainsKey(ff))
                return ff;

            foreach (var item in dic.Keys)
            {
                if (dic[item] == ff)
                    return item;
            }
            foreach (var item in dic.Keys)
            {
                if (ff.Contains(dic[item]) || dic[item].Contains(ff))
                    return item;
            }

            return null;

        }

        #endregion

        public FontWidths CurrentWidth
        {
            get
            {
                FontObject obj = null;
                // The current font must already be registered in the parser's FontObjects table,
                // as SetTextFontAndSize does, because the entry found is used without a check.
                FontObject.Parser.FontObjects.TryGetValue(FontObject, out obj);
                return obj.Widths;
            }
        }

        public PdfFont CurrentPdfFont
        {
            get
            {
                PdfFont pdfFont = null;
                // Null when InitialPdfFont has not yet created a PdfFont for the current font
                // dictionary.
                FontObject.Parser.PdfFonts.TryGetValue(FontObject, out pdfFont);
                return pdfFont;
            }
        }

        /// <summary>
        /// Return the actual string. 
        /// If FontObject has toUnicode CMap table, then use this Cmap to get the actual string.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public string GetString(byte[] bytes)
        {
            // With no font selected the bytes are decoded by PdfEncoding alone; otherwise the
            // parser decodes them for this font dictionary.
            if (this.FontObject == null) return PdfEncoding.GetString(bytes);
            return FontObject.Parser.DecodeString(bytes, FontObject);
        }

        public void InitialPdfFont(PdfObject FontObject, PdfParser parser)
        {
            // The PdfFont is created once per font dictionary and reused afterwards. The cache is
            // reached through the FontObject field, which must therefore be set, while the
            // parameter is what gets used as the key.
            if (!this.FontObject.Parser.PdfFonts.ContainsKey(FontObject))
            {
                this.FontObject.Parser.PdfFonts[FontObject] = PdfFont.CreatePdfFont(FontObject, parser);
            }
        }

        /// <summary>
        /// Create a FontWidths object and set FontObject's Width property.
        /// </summary>
        /// <param name="FontObject">The PdfObject reference to a font dictionary.</param>
        /// <returns>Return a created FontWidths object if its FontObject's Width is null.</returns>
        public FontWidths CreateFontWidths(PdfObject FontObject)
        {
            // Returns widths already stored on the table entry. Otherwise a simple font's /Widths,
            // direct or indirect, is paired with /FirstChar, and /MissingWidth replaces the
            // default of 1000. A composite font uses its first descendant's /W and /DW instead.
            // The result is stored on this font's entry in the parser's FontObjects table, which
            // must already exist.
            FontObject fontObject = null;
            if (this.FontObject.Parser.FontObjects.TryGetValue(FontObject, out fontObject) && fontObject.Widths != null) return fontObject.Widths;

            int firstIndex = -1;
            int defaultWidth = 1000;
            Dictionary<int, double> fontWidths = null;

            List<object> widths = FontObject.GetValue("/Widths") as List<object>;
            if (widths == null)
            {
                PdfObject wPdfObject = FontObject.GetValue("/Widths") as PdfObject;
                if (wPdfObject != null)
                    widths = wPdfObject.Content as List<object>;
            }


            //widths == null, get widths from descendant font.
            if (widths == null)
            {
                //Type0 font dictionary.
                PdfObject descendantFontDic = GetDescendantFonts(FontObject);
                // A font with neither /Widths nor a descendant font gets no width table.
                if (descendantFontDic == null) return null;


                List<object> cidWidths = null;
                object defaultW = null;
                // The descendant may be an object wrapping an array, whose first element is then
                // the CID font dictionary, or the dictionary itself.
                if (descendantFontDic.Content is List<object>)
                {
                    List<object> list = descendantFontDic.Content as List<object>;
                    if (list.Count > 0)
                    {
                        PdfObject pdfObject = list[0] as PdfObject;
                        cidWidths = pdfObject.GetList("/W");
                        if (cidWidths == null)
                        {
                            PdfObject cidPdfObject = pdfObject.GetValue("/W") as PdfObject;
                            if (cidPdfObject != null)
                                cidWidths = cidPdfObject.Content as List<object>;
                        }
                        defaultW = pdfObject.GetValue("/DW");
                    }

                }
                else
                {
                    object value = descendantFontDic.GetValue("/W");
                    if (value != null)
                    {
                        if (value is List<object>)
                            cidWidths = descendantFontDic.GetValue("/W") as List<object>;
                        else if (value is PdfObject)
                            cidWidths = (value as PdfObject).Content as List<object>;
                    }
                    defaultW = descendantFontDic.GetValue("/DW");
                }

                if (defaultW != null)
                    defaultWidth = int.Parse(defaultW.ToString());
                if (cidWidths != null && cidWidths.Count > 0)
                {

                    firstIndex = int.Parse(cidWidths[0].ToString());
                    // A /W of exactly three integers such as [1 3 500] becomes one run starting at
                    // code 0: codes 0 to 3 each get 500, four entries in all. FirstIndex still
                    // holds 1. The end is capped at 65535.
                    if (cidWidths.Count == 3
                        && cidWidths[0] is string
                        && cidWidths[1] is string
                        && cidWidths[2] is string)
                    {
                        //if there are two integers instend of a integer and an array,
                        //like [1 3 5000], the range is expanded into a list of widths starting at 0
                        int index = 0;
                        int index2 = Math.Min(int.Parse(cidWidths[1].ToString()), (int)ushort.MaxValue);
                        List<object> cid = new List<object>();
                        cid.Add(index.ToString());
                        List<object> fW = new List<object>();
                        cid.Add(fW);
                        for (int i = 0; i <= index2; i++)
                        {
                            fW.Add(cidWidths[2].ToString());
                        }
                        widths = cid;
                    }
                    else
                    {
                        // Any other /W is rebuilt entry by entry. Pairs of a code and an array are
                        // copied as they are, and triples of first, last and width become a code
                        // and an array holding one width per code. [5 [100 200] 10 12 300] becomes
                        // [5 [100 200] 10 [300 300 300]]. Entries matching neither pattern are
                        // skipped one at a time.
                        List<object> cid = new List<object>();
                        for (int j = 0; j < cidWidths.Count; j++)
                        {
                            if ((j + 1) < cidWidths.Count && cidWidths[j] is string && cidWidths[j + 1] is List<object>)
                            {
                                cid.Add(cidWidths[j]);
                                cid.Add(cidWidths[j + 1]);
                                j++;
                            }
                            else if ((j + 2) < cidWidths.Count && cidWidths[j] is string && cidWidths[j + 1] is string && cidWidths[j + 2] is string)
                            {
                                List<object> fW = new List<object>();
                                cid.Add(cidWidths[j]);
                                int rangeFirst = int.Parse(cidWidths[j].ToString());
                                // The last code of a run is capped at 65535, which bounds the
                                // number of widths a single range can add.
                                int rangeLast = Math.Min(int.Parse(cidWidths[j + 1].ToString()), (int)ushort.MaxValue);
                                for (int k = rangeFirst; k <= rangeLast; k++)
                                    fW.Add(cidWidths[j + 2]);

                                cid.Add(fW);
                                j = j + 2;
                            }
                        }
                        widths = cid;
                    }
                }
            }
            else
            {

                // A simple font's widths begin at /FirstChar, so they are wrapped as [FirstChar
                // [widths]]; with /FirstChar 32 the first width belongs to code 32.
                firstIndex = int.Parse(FontObject.GetValue("/FirstChar").ToString());
                widths = new List<object>() { firstIndex.ToString(), widths };
                object missingWidth = FontObject.GetValue("/MissingWidth");
                if (missingWidth != null)
                    defaultWidth = int.Parse(missingWidth.ToString());
            }


            if (widths != null)
                fontWidths = CreateDicFontWidth(widths);

            FontWidths fw = new FontWidths();
            fw.DicCharIndexWidth = fontWidths;
            fw.Widths = widths;
            fw.FirstIndex = firstIndex;
            fw.DefaultWidth = defaultWidth;
            fontObject.Widths = fw;

            return fw;
        }

        public TextState Clone()
        {
            // A shallow copy: font references and lists are shared with the original.
            // GraphicsState.Clone calls this so that a saved state keeps its own values of the
            // text parameters.
            TextState ts = (TextState)this.MemberwiseClone();
            return ts;
        }

        public bool IsVerticalEncoding()
        {
            // Only a direct string /Encoding ending in "V", as in "/Identity-V", counts as
            // vertical. No encoding, or one given as some other value type, counts as horizontal.
            if (this.FontObject == null)
                return false;
            object encoding = this.FontObject.GetValue("/Encoding");
            if (encoding == null) return false;
            string encodingValue = encoding as string;
            if (encodingValue == null) return false;
            return encodingValue.EndsWith("V");
        }

        #region for text rendering

        public Point Transform(Point point, Matrix tm)
        {
            // The point is treated as a row vector, so the offsets are added after the linear
            // part. (1, 0) under a matrix with M11 = 2 and OffsetX = 5 gives x = 7.
            double x = point.X;
            double y = point.Y;
            double newX = x * tm.M11 + y * tm.M21 + tm.OffsetX;
            double newY = x * tm.M12 + y * tm.M22 + tm.OffsetY;
            Point pointTransformed = new Point(newX, newY);
            return pointTransformed;
        }

        /// <summary>
        /// Adjusts the text matrix Tm by offset.
        /// </summary>
        /// <param name="offset">the adjustment value.</param>
        public void UpdateTm(double offset)
        {
            //x-coordinate offest, can be applied by translating text position
            double diff = offset / FontFactor * Tfs * Th / 100; //horizontal

            // The shift is measured by mapping (0,0) and (diff,0) through Tm and moving Tm by
            // their difference, so it follows Tm's rotation and scale. The difference is origin
            // minus moved point, so a positive offset moves text back. Offset 500, Tfs 12 and Th
            // 100 give diff = 6, and an unrotated, unscaled Tm moves 6 units left.
            Point orgPoint = Transform(new Point(0, 0), Tm);
            Point trsPoint = Transform(new Point(diff, 0), Tm);

            double xDiff = orgPoint.X - trsPoint.X;
            double yDiff = orgPoint.Y - trsPoint.Y;

            Tm = MatrixTranslate(Tm, xDiff, yDiff);
        }

        /// <summary>
        /// Update text matrix Tm.
        /// </summary>
        /// <remarks>
        /// <para>Text space -> Text matrix(Tm) -> User space</para>
        /// <para>The update step detail in Pdf reference 1.4, 5.2.4, page 403.</para>
        /// <para>We just implement the Horizontal text.</para>
        /// <para>The net result of this equation is the following final updates to the text matrix(Tm):</para>
        /// <para>Tm_new = { 1, 0, 0, 1, tx, ty } x Tm_old</para>
        /// <para>tx = w0 * Tfs + Tc + Tw; ty = 0;</para>
        /// </remarks>
        /// <param name="charObject">char that already rendered.</param>
        public void UpdateTm(CharObject charObject)
        {
            // A negative width leaves Tm where it is.
            if (charObject.Width < 0) return;

            //width is the char width, position is the string offset.
            double width = charObject.Width;

            // Width 0.5, font size 10, Tc 1, Tw 0 and Th 100 give tx = (0.5 * 10 + 1 + 0) * 1 = 6.
            double tx = (width * charObject.FontSize + charObject.Tc + charObject.Tw) * (charObject.Th / 100);

            Tm = Util.AppendMatrix(new Matrix(1, 0, 0, 1, tx, 0), Tm);
        }

        /// <summary>
        /// Set Tfs, FontObject and embeddedFontflags according to parameters.
        /// </summary>
        /// <param name="tfs">font size</param>
        /// <param name="fontID">Identify font</param>
        /// <param name="pagePdfObject">PdfObject of page</param>
        /// <param name="initEmbeddedFont">flags whether create embeded font</param>
        public void SetTextFontAndSize(double tfs, string fontID, PdfObject pagePdfObject, bool initEmbeddedFont)
        {
            // The font is looked up first as an object in the page resources. Failing that, an
            // inline font dictionary is matched by reference against those already registered in
            // the parser's FontObjects table. Only when none matches is it wrapped in a new
            // PdfObject, so one inline dictionary keeps a single table entry.
            Tfs = tfs;
            this.FontObject = PdfParser.GetFont(pagePdfObject, fontID);

            PdfObject parentPdfObject;
            if (this.FontObject == null)
            {
                Dictionary<string, object> dicFont = PdfParser.GetDictionaryFont(pagePdfObject, fontID);

                parentPdfObject = pagePdfObject.Parser.FontObjects.Keys.FirstOrDefault(x => (object)x.Dictionary == (object)dicFont);
                if (parentPdfObject == null)
                {
                    parentPdfObject = new PdfObject(pagePdfObject.Parser, -1, -1);
                    parentPdfObject.Content = dicFont;
                }
                this.FontObject = parentPdfObject;

            }
            //If record doesn't exist in dictionary, add a record and initial fontObject's widths, basefont, subtype, family, weight, italic, Stretch, embeddedfont
            if (!pagePdfObject.Parser.FontObjects.TryGetValue(this.FontObject, out CurrentFontObject))
            {
                // The entry is added before InitialFontObject runs because CreateFontWidths writes
                // into it. For a font seen before, the existing entry is reused and
                // initEmbeddedFont has no effect.
                CurrentFontObject = new FontObject();
                pagePdfObject.Parser.FontObjects.Add(this.FontObject, CurrentFontObject);
                InitialFontObject(initEmbeddedFont, fontID);
            }

        }
        #endregion
        #endregion

    }

}
