/*
 * Base class for PDF font resources. CreatePdfFont picks the concrete font from /Subtype, and the
 * constructor reads the descriptor flags, embedded font-file streams, encoding and base font name.
 * GetCharObjects decodes a string into CharObjectT items for TextBlock rendering or into the
 * parser's char objects for outline rendering. RenderCharObject must then be called on each char
 * with the current text and graphics states to set metrics, paint, transform, cached outlines and
 * width, advance the text matrix and compute the bounds. RenderTextWithTextBlock picks the path at
 * every step, so char objects must come from the same font.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.Font;
using C1.Font.Shape;

namespace C1.WPF.PdfViewer
{
    internal abstract class PdfFont
    {
        //font type name
        private const string TrueType = "/TrueType";

        private const string Type0 = "/Type0";

        private const string Type1 = "/Type1";

        private const string Type3 = "/Type3";

        private const string MMType1 = "/MMType1";

        //file object
        private const string FontFile = "/FontFile";

        private const string FontFile2 = "/FontFile2";

        private const string FontFile3 = "/FontFile3";

        /// <summary>
        /// Glyph outlines cached by CharID for this font instance; the cached geometry is shared,
        /// not copied, by every char object with that ID.
        /// </summary>
        private readonly Dictionary<int, C1PathGeometry> Outlines = new Dictionary<int, C1PathGeometry>();

        protected abstract FontSourceParser FontSourceParser { get; }
        internal bool RenderTextWithTextBlock
        {
            get
            {
                // Because && binds tighter than ||, the Type0 clause is one condition: a
                // CIDFontType0 descendant whose CFF program uses CID operators. Extended render
                // mode forces TextBlock rendering for every font.
                bool result = this is DefaultFont ||
                              (fontFile == null && fontFile2 == null && fontFile3 == null) ||
                              this.FontSourceParser is Type1FontSourceParser ||
                              this is Type0 && ((this as Type0).CIDFont is CIDFontType0) && this.FontSourceParser is CFFTypeSourceParser && (this.FontSourceParser as CFFTypeSourceParser).UsesCIDFontOperators
                              || this is Type3 || this is MMType1 || this.PdfParser.RenderMode == RenderMode.Extended;
                return result;
            }
        }

        protected PdfObject FontDescriptor { get; set; }

        protected PdfObject DescendantFonts { get; set; }

        protected PdfEncoding Encoding
        {
            get;
            set;
        }

        protected bool IsSymbolic
        {
            get;
            set;
        }

        protected bool IsNonsymbolic
        {
            get;
            set;
        }

        internal PdfObject FontObject
        {
            get; set;
        }

        protected PdfParser PdfParser
        {
            get;
            set;
        }
        protected string BaseFont
        {
            get;
            set;
        }

        protected string Subtype
        {
            get;
            set;
        }

        internal PdfObject fontFile
        {
            get;
            set;
        }

        internal PdfObject fontFile2
        {
            get;
            set;
        }

        internal PdfObject fontFile3
        {
            get;
            set;
        }

        public PdfFont(PdfObject fontObject, PdfParser parser)
        {
            FontDescriptor = TextState.GetFontDescriptor(fontObject);
            if (FontDescriptor != null)
            {
                var desFlag = FontDescriptor.GetValue("/Flags");
                // Flags bit 3 (value 4) is Symbolic and bit 6 (value 32) is Nonsymbolic. A
                // descriptor without /Flags leaves both unset.
                int flag = desFlag != null ? int.Parse(desFlag.ToString()) : 0;
                // For example, /Flags 36 sets both bits, so IsSymbolic and IsNonsymbolic are both
                // true.
                IsSymbolic = ((flag >> 2) & 1) == 1;
                IsNonsymbolic = ((flag >> 5) & 1) == 1;
                // Missing font-file entries stay null, and RenderTextWithTextBlock reads three
                // nulls as no embedded program.
                fontFile = FontDescriptor.GetPdfObject(FontFile);
                fontFile2 = FontDescriptor.GetPdfObject(FontFile2);
                fontFile3 = FontDescriptor.GetPdfObject(FontFile3);
            }

            DescendantFonts = TextState.GetDescendantFonts(fontObject);
            FontObject = fontObject;
            Subtype = fontObject.GetString("/Subtype");
            BaseFont = fontObject.GetString("/BaseFont");
            Encoding = parser.GetPdfEncoding(fontObject);
            PdfParser = parser;
        }

        public virtual IEnumerable<CharObject> GetCharObject(byte[] value)
        {
            // This uses the font's own FontObject, whereas the TextBlock path passes
            // textState.FontObject.
            return PdfParser.ParseCharObjects(value, FontObject);
        }

        public IEnumerable<CharObject> GetCharObjects(byte[] value, TextState textState, PdfParser parser)
        {
            // RenderCharObject later casts to CharObjectT or CharObjectF based on this same test,
            // so chars from one path must not be rendered on the other.
            if (RenderTextWithTextBlock)
            {
                return AddtoCharIndex(value, textState, parser);
            }

            return GetCharObject(value);
        }

        public virtual void RenderCharObject(CharObject charObject, TextState textState, GraphicsState graphicsSate, TransformGroup containerTransform, bool? preparePageText = null)
        {
            if (FontDescriptor != null)
            {
                // Descriptor /Ascent and /Descent override the char's defaults, and the Descent
                // setter stores a positive value negated.
                var ascent = FontDescriptor.GetValue("/Ascent");
                var descent = FontDescriptor.GetValue("/Descent");
                if (ascent != null)
                {
                    charObject.Ascent = double.Parse(ascent.ToString());
                }
                if (descent != null)
                {
                    charObject.Descent = double.Parse(descent.ToString());
                }
            }
            // Only the outline path maps codes to Unicode here; the cast assumes that path
            // produced a CharObjectF.
            if (!RenderTextWithTextBlock)
            {
                SetCharObejectToUnicode((charObject as CharObjectF), Encoding);
            }
            charObject.FontSize = textState.Tfs;
            charObject.Tc = textState.Tc;
            // Word spacing Tw applies only to space characters; every other char gets 0.
            charObject.Tw = charObject.IsSpaceChar ? textState.Tw : 0;
            charObject.Trise = textState.Trise;
            charObject.Th = textState.Th;

            // Paint is set only for non-Type3 fonts and only when preparePageText is null, so
            // passing either true or false skips it. Mode 3 and unknown modes fall to default and
            // leave the paint untouched.
            if (!(this is Type3) && !preparePageText.HasValue)
            {
                switch (textState.Tr)
                {
                    case 0:
                        ////pdf32000 Rendering mode 0:0——Fill text Tr = 0
                        SetFill(charObject, graphicsSate);
                        break;
                    case 1:
                        //pdf32000 Rendering mode 1:1——Stroke text
                        SetStroke(charObject, graphicsSate);
                        break;
                    case 2:
                        ////pdf32000 Rendering mode 2:2——Fill, then stroke text
                        SetFill(charObject, graphicsSate);
                        SetStroke(charObject, graphicsSate);
                        break;
                    case 4:
                        ////pdf32000 Rendering mode 4:4——Fill text and add to path for clipping
                        SetFill(charObject, graphicsSate);
                        SetTextToPathForClipping(charObject, graphicsSate);
                        break;
                    case 5:
                        ////pdf32000 Rendering mode 5:5——Stroke text and add to path for clipping
                        SetStroke(charObject, graphicsSate);
                        SetTextToPathForClipping(charObject, graphicsSate);
                        break;
                    case 6:
                        ////pdf32000 Rendering mode 6:6——Fill, then stroke text and add to path for clipping
                        SetFill(charObject, graphicsSate);
                        SetStroke(charObject, graphicsSate);
                        SetTextToPathForClipping(charObject, graphicsSate);
                        break;
                    case 7:
                        ////pdf32000 Rendering mode 7:7——Add text to path for clipping
                        SetTextToPathForClipping(charObject, graphicsSate);
                        break;
                    default:
                        break;
                }
            }

            // The outline matrix is always computed; the TextBlock matrix, scaled down by 1000, is
            // added only on that path.
            charObject.TransformMatrix = GetTextRenderMatrix(textState, graphicsSate, this, false);

            if (RenderTextWithTextBlock)
            {
                (charObject as CharObjectT).TransformMatrixForTextBlock = GetTextRenderMatrix(textState, graphicsSate, this, true);
            }

            if (!RenderTextWithTextBlock && !preparePageText.HasValue)
            {
                GetOutlines(charObject);
            }

            // Width is set before UpdateTm receives the char object, and the bounding box below
            // uses the TransformMatrix computed above.
            SetCharObjectWidth(charObject, textState);
            textState.UpdateTm(charObject);
            Matrix charTranformMatrix = charObject.TransformMatrix;
            if (containerTransform != null)
            {
                charTranformMatrix = Util.AppendMatrix(charObject.TransformMatrix, containerTransform.Value);
            }
            // The box is Width wide and (Ascent - 2 * Descent) / 1000 high, with a minimum height
            // of 1, and is then mapped by the char matrix. Ascent 800 and Descent -200 give (800 +
            // 400) / 1000 = 1.2, while Ascent 500 and Descent 0 give 0.5, which is raised to 1.
            charObject.BoundingRect = Util.GetBoundingRect(new Rect(new Point(0, 0), new Size(charObject.Width, Math.Max(1, (charObject.Ascent - 2 * charObject.Descent) / 1000.0))), charTranformMatrix);
        }

        private void SetFill(CharObject charObject, GraphicsState graphicsSate)
        {
            charObject.IsFilled = true;
            if (graphicsSate.Fill != null)
            {
                // A fully transparent fill in an unsupported color space is replaced by an opaque
                // brush with the same RGB; otherwise the graphics-state brush is used as is. With
                // no fill brush, IsFilled is still set and Fill keeps its previous value.
                if (graphicsSate.Fill.Color.A == 0 && graphicsSate.FillColorSpace == ColorSpace.Unsupported)
                {
                    var originalColor = graphicsSate.Fill.Color;
                    charObject.Fill = new SolidColorBrush(Color.FromArgb(255, originalColor.R, originalColor.G, originalColor.B));
                }
                else
                {
                    charObject.Fill = graphicsSate.Fill;
                }
            }
        }

        private void SetStroke(CharObject charObject, GraphicsState graphicsSate)
        {
            charObject.IsStroked = true;
            if (graphicsSate.Stroke != null)
            {
                // This applies the same alpha-and-FillColorSpace test as SetFill to the stroke
                // brush; StrokeThickness is copied whether or not a brush exists.
                if (graphicsSate.Stroke.Color.A == 0 && graphicsSate.FillColorSpace == ColorSpace.Unsupported)
                {
                    var originalColor = graphicsSate.Stroke.Color;
                    charObject.Stroke = new SolidColorBrush(Color.FromArgb(255, originalColor.R, originalColor.G, originalColor.B));
                }
                else
                {
                    charObject.Stroke = graphicsSate.Stroke;
                }
            }

            charObject.StrokeThickness = graphicsSate.StrokeThickness;
        }

        private void SetTextToPathForClipping(CharObject charObject, GraphicsState graphicsSate)
        {
            // Only outline-rendered chars are collected for clipping, because the list holds
            // CharObjectF items.
            if (RenderTextWithTextBlock)
            {
                return;
            }
            graphicsSate.TextToPathForClipping.Add(charObject as CharObjectF);
        }

        /// <summary>
        /// Gets the font render transform.
        /// </summary>
        /// <param name="textState">State of the text.</param>
        /// <param name="graphicsSate">The graphics state.</param>
        /// <param name="pdfFont">The PDF font.</param>
        /// <param name="isTextBlock">Whether the matrix is for text drawn with a text block.</param>
        /// <returns>
        /// Transform Matrix.
        /// </returns>
        internal static Matrix GetTextRenderMatrix(TextState textState, GraphicsState graphicsSate, PdfFont pdfFont, bool isTextBlock)
        {
            // Type3 glyphs keep a positive y scale and no font-size offset; every other font flips
            // y.
            bool isType3Glyph = (pdfFont is Type3) && !isTextBlock;
            Matrix textRenderMatrix = new Matrix();
            // Th is a percentage, so Tfs 12 with Th 100 gives M11 12, M22 -12 and OffsetY 12 +
            // Trise. For a text block, M11 and M22 become 0.012 and -0.012 while OffsetY stays
            // unscaled.
            textRenderMatrix.M11 = textState.Tfs * (textState.Th / 100);
            textRenderMatrix.M22 = isType3Glyph ? textState.Tfs : -textState.Tfs;
            if (isTextBlock)
            {
                textRenderMatrix.M11 /= 1000.0;
                textRenderMatrix.M22 /= 1000.0;
            }
            textRenderMatrix.OffsetY = isType3Glyph ? textState.Trise : (textState.Tfs + textState.Trise);
            // The result is then combined with the text matrix Tm and the graphics-state matrix
            // through Util.AppendMatrix.
            return Util.AppendMatrix(Util.AppendMatrix(textRenderMatrix, textState.Tm), graphicsSate.Matrix);
        }

        internal virtual void SetCharObejectToUnicode(CharObjectF charObject, PdfEncoding pdfEncoding)
        {
            if (pdfEncoding == null)
            {
                // Without an encoding, the Unicode string is cleared rather than left as parsed.
                charObject.UnicodeString = null;
                return;
            }

            pdfEncoding.ToUnicode(charObject);
        }

        internal virtual void SetCharObjectWidth(CharObject charObject, TextState textState)
        {
            FontWidths fontWidths = textState.CurrentWidth;
            if (fontWidths == null)
            {
                fontWidths = textState.CreateFontWidths(textState.FontObject);
            }
            
            if (fontWidths != null)
            {
                fontWidths.SetWidth(charObject);

                // When the width table has no Widths array, the font program's advance width (or 1
                // without a parser) is used instead.
                if (fontWidths.Widths == null)
                {
                    charObject.Width = this.GetAdvancedWidth(charObject);
                }

                // A zero width on the TextBlock path falls back to measuring the rendered text.
                if (charObject.Width == 0 && RenderTextWithTextBlock)
                {
                    GetCharObjectActualWidth(charObject, textState);
                }
            }
            else
            {
                // With no width table at all, the width is always measured from the Unicode text.
                GetCharObjectActualWidth(charObject, textState);
            }
        }

        private static void GetCharObjectActualWidth(CharObject charObject, TextState textState)
        {
            TextBlock textBlock = textState.GetTextBlock();
            textBlock.Text = charObject.UnicodeString;
            double width = 0;
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // The TextBlock comes from the text state and is reused with its Text replaced on each
            // call; the measured width is divided by 1000, so a width of 8 gives 0.008.
            width = textBlock.DesiredSize.Width;
            charObject.Width = width / 1000.0;
        }

        private void GetOutlines(CharObject charObject)
        {
            // Without a font program parser, the char keeps whatever Outlines it already has.
            if (this.FontSourceParser == null)
            {
                return;
            }

            C1PathGeometry pathGeometry;
            // Lookup is by CharID, while the outline is built from GlyphIndex with 1000 as the
            // size argument; whatever GetGlyphOutlines returns is cached.
            if (this.Outlines.TryGetValue(charObject.CharID, out pathGeometry))
            {
                charObject.Outlines = pathGeometry;
                return;
            }

            charObject.Outlines = this.FontSourceParser.GetGlyphOutlines(charObject.GlyphIndex, 1000);
            this.Outlines[charObject.CharID] = charObject.Outlines;
        }

        public static PdfFont CreatePdfFont(PdfObject fontObject, PdfParser parser)
        {
            string subType = fontObject.GetString("/Subtype");
            switch (subType)
            {
                case TrueType:
                    return new TrueType(fontObject, parser);
                case Type0:
                    return new Type0(fontObject, parser);
                case Type1:
                    return new Type1(fontObject, parser);
                case Type3:
                    return new Type3(fontObject, parser);
                case MMType1:
                    return new MMType1(fontObject, parser);
                default:
                    // Any other or missing /Subtype falls back to DefaultFont.
                    return new DefaultFont(fontObject, parser);
            }
        }

        public CFFTypeSourceParser CreateCCFFontSourceParser()
        {
            try
            {
                // Only FontFile3 can hold a CFF program: /CIDFontType0C and /Type1C streams are
                // bare CFF, while an /OpenType stream yields a parser only when it carries CFF
                // data.
                if (fontFile3 != null)
                {
                    string subType = fontFile3.GetString("/Subtype");
                    if (subType == "/CIDFontType0C" || subType == "/Type1C")
                    {
                        //it's CFF FontProgram  https://wwwimages2.adobe.com/content/dam/acom/en/devnet/font/pdfs/5176.CFF.pdf
                        var fontProgramData = fontFile3.GetStreamData();
                        return new CFFTypeSourceParser(fontProgramData);
                    }

                    if (subType == "/OpenType")//OpenType/CFF FontProgram  
                    {
                        var data = fontFile3.GetStreamData();
                        OpenTypeSourceParser openTypeParser = new OpenTypeSourceParser(data);
                        if (openTypeParser.HasCFFData)
                        {
                            return openTypeParser.CFFTypeSourceParser;
                        }
                    }
                }

                return null;
            }
            catch (Exception)
            {
                // Any failure while reading or parsing the stream returns null, the same result as
                // having no CFF program.
                return null;
            }
        }

        public OpenTypeSourceParser CreateOpenTypeFontSourceParser()
        {
            try
            {
                // FontFile2 takes precedence, and FontFile3 is used only when its subtype is
                // /OpenType; exceptions also return null.
                if (fontFile2 != null)//truetype
                {
                    var data = fontFile2.GetStreamData();
                    return new OpenTypeSourceParser(data);
                }

                if (fontFile3 != null && fontFile3.GetString("/Subtype") == "/OpenType")
                {
                    var data = fontFile3.GetStreamData();
                    return new OpenTypeSourceParser(data);
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public virtual double GetAdvancedWidth(CharObject charObject)
        {

            // The advance width comes from the font program by glyph index, or is 1 without a
            // parser, and is also stored on the char object.
            if (this.FontSourceParser != null)
            {
                charObject.AdvancedWidth = this.FontSourceParser.GetAdvancedWidth(charObject.GlyphIndex);
            }
            else 
            {
                charObject.AdvancedWidth = 1;
            }

            return charObject.AdvancedWidth;
        }

        private List<CharObjectT> AddtoCharIndex(byte[] textArray, TextState textState, PdfParser parser)
        {
            // This parses with the text state's font object rather than this font's FontObject.
            List<CharObjectT> charObjects = parser.ParseCharObjects(textArray, textState.FontObject);
            return charObjects;
        }
    }
}
