/*
 * Reads and renders Type 3 fonts, whose glyphs are small content streams keyed by glyph name.
 * FontMatrix maps glyph space to text space. Read loads the bounding box, matrix, glyph procedures
 * and resources after the base dictionary entries. Type3Renderer scans each glyph's stream for a
 * d0 or d1 operator to get its width and box, and keeps the stream bytes. Draw hands each
 * character to the content stream renderer one at a time and advances the text matrix after each
 * glyph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Text;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.Pdf.Text
{
    // 9.6.5 Type 3 Fonts
    internal class FontType3 : FontSimple
    {
        /// <summary>
        /// Glyph-space box and matrix; the renderer maps the box through the matrix for glyph and
        /// font extents.
        /// </summary>
        internal RectangleF FontBBox;
        internal Matrix3x2 FontMatrix;
        internal CharProcsDef CharProcs;
        internal ResourceDictionary ResourceDictionary;

        internal FontType3() : base() { }

        /// <summary>
        /// A missing FontBBox reads as an empty rectangle and a missing FontMatrix as identity.
        /// CharProcs or Resources may be null.
        /// </summary>
        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            FontBBox = pdh.GetRect("FontBBox", RectangleF.Empty);
            FontMatrix = pdh.GetMatrix("FontMatrix", Matrix3x2.Identity);
            CharProcs = pdh.GetObject(doc, "CharProcs", CharProcsDef.Parser.Instance);
            ResourceDictionary = pdh.GetObject(doc, "Resources", GrapeCity.Documents.Pdf.Graphics.ResourceDictionary.Parser.Instance);
        }

        private protected override Renderer CreateRenderer(GcPdfDocument doc)
        {
            return new Type3Renderer(doc, this);
        }

        internal override string Subtype => "Type3";

        internal override EmbeddedFontProgramBase EmbeddedFontProgram => null;

        /// <summary>
        /// There is no font program; glyph shapes come only from CharProcs.
        /// </summary>
        public override bool IsEmbedded
        {
            get
            {
                return false;
            }
        }

        public override GrapeCity.Documents.Text.Font CreateNativeFont()
        {
            return null;
        }

        /// <summary>
        /// Maps glyph names to their glyph content streams.
        /// </summary>
        internal class CharProcsDef : PdfIndirectSerializableObject
        {
            public readonly Dictionary<string, CharContentStream> Items = new Dictionary<string, CharContentStream>();

            /// <summary>
            /// Entries whose value does not parse as a stream are skipped.
            /// </summary>
            internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
            {
                foreach (string item in pdh.Value.Keys)
                {
                    var cs = pdh.GetObject(doc, item, CharContentStream.Parser.Instance);
                    if (cs != null)
                        Items.Add(item, cs);
                }
            }

            internal class Parser : PdfObjParser<CharProcsDef, IPdfDictHolder>
            {
                /// <summary>
                /// Always succeeds; empty or unusable entries just leave Items shorter.
                /// </summary>
                protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out CharProcsDef obj)
                {
                    obj = new CharProcsDef();
                    obj.Read(parser.Doc, value);
                    return true;
                }
                public static readonly Parser Instance = new Parser();
            }
        }

        internal class CharContentStream : ContentStream
        {
            internal class Parser : PdfObjParser<CharContentStream, PdfStreamObject>
            {
                protected override bool TryParse(PdfParser parser, PdfStreamObject value, out CharContentStream obj)
                {
                    obj = new CharContentStream();
                    obj.Read(value);
                    return true;
                }
                public static readonly Parser Instance = new Parser();
            }
        }

        /// <summary>
        /// Wx and Wy hold the glyph-space width from d0 or d1; LLx to URy hold the d1 box. Colored
        /// is set by d1 and cleared by d0, and HasDoperator records that either one was read.
        /// ContentStreamData keeps the glyph stream bytes for drawing.
        /// </summary>
        internal class Type3CharInfo : CharInfo
        {
            public bool HasDoperator;
            public bool Colored;
            public float Wx;
            public float Wy;
            public float URy;
            public float URx;
            public float LLy;
            public float LLx;
            public byte[] ContentStreamData;
        }

        private protected class Type3Renderer : Renderer
        {
            public readonly GcPdfDocument Doc;

            /// <summary>
            /// The bounding box runs from Left to Right and from Top to Bottom, then is mapped by
            /// FontMatrix. With a 0.001 scale, a box 1000 units wide becomes 1 unit wide.
            /// </summary>
            public Type3Renderer(GcPdfDocument doc, FontType3 pdfFont) : base(pdfFont)
            {
                Doc = doc;

                var ll = new PointF(pdfFont.FontBBox.Left, pdfFont.FontBBox.Top);
                var ur = new PointF(pdfFont.FontBBox.Right, pdfFont.FontBBox.Bottom);
                MaxGlyphRect.X = ll.X;
                MaxGlyphRect.Y = ur.Y;
                MaxGlyphRect.Width = ur.X - ll.X;
                MaxGlyphRect.Height = ur.Y - ll.Y;
                MaxGlyphRect = GrapeCity.Documents.Drawing.Extensions.Transform(pdfFont.FontMatrix, MaxGlyphRect).ToRect();
            }

            protected override CharInfo CreateCharInfo(uint pdfCode, int pdfCodeLength)
            {
                var FontType3 = (FontType3)PdfFont;
                Type3CharInfo ci = new Type3CharInfo();
                ci.PdfCode = pdfCode;

                if (!FontType3.TryGetUnicode((byte)pdfCode, out ci.Text))
                    ci.Text = PdfCodeToString((byte)pdfCode);
                ci.IsSpace = !string.IsNullOrEmpty(ci.Text) && ci.Text.Length == 1 && ci.Text[0] == ' ';

                // Widths are scaled down by 1000 and back up here, so the raw glyph-space width is
                // what FontMatrix scales: 500 with a 0.001 matrix gives 0.5.
                if (FontType3.Widths != null)
                    ci.Width = FontType3.Widths[(byte)pdfCode] / 1000f;

                // transform width
                PointF pt = new PointF(ci.Width * 1000f, 0f);
                pt = GrapeCity.Documents.Drawing.Extensions.Transform(FontType3.FontMatrix, pt);
                ci.Width = pt.X;

                string glyphName = FontType3.Encoding.CodeToGlyphName[(int)pdfCode];

                // A name missing from CharProcs leaves no width, box or stream data, so the bounds
                // below start at 0 with zero width.
                if (FontType3.CharProcs != null && FontType3.CharProcs.Items.TryGetValue(glyphName, out var glyphCS))
                {
                    using (var csStream = glyphCS.GetStream())
                    {
                        var reader = new ContentStreamReader(Doc, csStream);

                        // Stops at the first d0 or d1 whose operands parse, taking the operands
                        // from the end of the list. A d0 needs two numbers and a d1 needs six; an
                        // operator that fails keeps the scan going.
                        while (reader.Next())
                        {
                            if (reader.Operator == "d0")
                            {
                                var operands = reader.Operands;
                                if (operands.Count < 2 || !PdfUtil.TryAsFloat(operands[operands.Count - 1], out ci.Wy) || !PdfUtil.TryAsFloat(operands[operands.Count - 2], out ci.Wx))
                                    continue;
                                ci.Colored = false;
                                ci.HasDoperator = true;
                                break;
                            }
                            else if (reader.Operator == "d1")
                            {
                                var operands = reader.Operands;
                                if (operands.Count >= 6
                                    && PdfUtil.TryAsFloat(operands[operands.Count - 1], out ci.URy)
                                    && PdfUtil.TryAsFloat(operands[operands.Count - 2], out ci.URx)
                                    && PdfUtil.TryAsFloat(operands[operands.Count - 3], out ci.LLy)
                                    && PdfUtil.TryAsFloat(operands[operands.Count - 4], out ci.LLx)
                                    && PdfUtil.TryAsFloat(operands[operands.Count - 5], out ci.Wy)
                                    && PdfUtil.TryAsFloat(operands[operands.Count - 6], out ci.Wx))
                                {
                                    ci.Colored = true;
                                    ci.HasDoperator = true;
                                    break;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                        var stream = csStream;
                        // The stream is rewound after scanning, so every byte of the glyph
                        // procedure is kept for later drawing.
                        stream.Seek(0, System.IO.SeekOrigin.Begin);
                        var bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, bytes.Length);
                        ci.ContentStreamData = bytes;
                    }
                }

                PointF ll, ur;
                // With d1, the horizontal extent is LLx to URx; otherwise it is 0 to Wx. The
                // vertical extent always comes from FontBBox.
                if (ci.Colored && ci.HasDoperator)
                {
                    ll = new PointF(ci.LLx, FontType3.FontBBox.Top);
                    ur = new PointF(ci.URx, FontType3.FontBBox.Bottom);
                }
                else
                {
                    ll = new PointF(0, FontType3.FontBBox.Top);
                    ur = new PointF(ci.Wx, FontType3.FontBBox.Bottom);
                }

                ci.FontGlyphBounds.X = ll.X;
                ci.FontGlyphBounds.Y = ur.Y;
                ci.FontGlyphBounds.Width = ur.X - ll.X;
                ci.FontGlyphBounds.Height = ur.Y - ll.Y;
                ci.FontGlyphBounds = GrapeCity.Documents.Drawing.Extensions.Transform(FontType3.FontMatrix, ci.FontGlyphBounds).ToRect();

                return ci;
            }

            /// <summary>
            /// Falls back to the transformed FontBBox when the base class reports no ascent and
            /// descent, or no average width.
            /// </summary>
            public override void GetMapFontMetrics(out float ascent, out float descent, out float avgWidth)
            {
                base.GetMapFontMetrics(out ascent, out descent, out avgWidth);

                if ((ascent == 0 && descent == 0) || avgWidth == 0)
                {
                    FontType3 font = (FontType3)PdfFont;
                    PointF topLeft = GrapeCity.Documents.Drawing.Extensions.Transform(font.FontMatrix, font.FontBBox.Left, font.FontBBox.Top);
                    PointF bottomRight = GrapeCity.Documents.Drawing.Extensions.Transform(font.FontMatrix, font.FontBBox.Right, font.FontBBox.Bottom);

                    if (ascent == 0 && descent == 0)
                    {
                        // If either edge sits at y 0, the whole height is ascent: edges at 0 and
                        // 0.8 give ascent 0.8 and descent 0. Edges at -0.2 and 0.8 instead give
                        // ascent 0.8 and descent 0.2.
                        if (topLeft.Y == 0 || bottomRight.Y == 0)
                        {
                            ascent = Math.Abs(Math.Abs(bottomRight.Y) - Math.Abs(topLeft.Y));
                            descent = 0;
                        }
                        else
                        {
                            ascent = Math.Abs(bottomRight.Y);
                            descent = Math.Abs(topLeft.Y);
                        }
                    }
                    if (avgWidth == 0)
                    {
                        // Difference of absolute x values: edges at 0 and 1 give 1.
                        avgWidth = Math.Abs(Math.Abs(bottomRight.X) - Math.Abs(topLeft.X));
                    }
                }
            }

            /// <summary>
            /// Each glyph is drawn before the matrix moves, so every glyph procedure runs at its
            /// own position.
            /// </summary>
            public override void Draw(ContentStreamRenderer csr, PdfString str)
            {
                FontType3 FontType3 = (FontType3)PdfFont;

                var gi = csr.CurrentGraphicsState;
                float font_size = gi.FontSize;
                float tc = gi.TextCharacterSpacing / font_size;
                float tw = gi.TextWordSpacing / font_size;

                float Th = gi.TextHorizontalScaling / 100F;

                int count = str.Count;
                AllocArrays(count);

                for (int i = 0; i < count; i++)
                {
                    Type3CharInfo ci = (Type3CharInfo)GetCharInfo(str[i], 1);
                    csr.DrawType3Glyph(FontType3, ci);

                    PointF w0 = new PointF();
                    // Prefers the d0 or d1 width; otherwise it uses the raw /Widths entry, which
                    // is also in glyph space.
                    if (ci.HasDoperator)
                        w0.X = ci.Wx;
                    else
                        w0.X = FontType3.Widths != null ? (float)FontType3.Widths[(byte)ci.PdfCode] : 0f;
                    // Maps the width to text space: 600 with a 0.001 matrix gives 0.6.
                    PointF w1 = GrapeCity.Documents.Drawing.Extensions.Transform(FontType3.FontMatrix, w0);

                    // Tc and Tw are added after the mapping, in units of font size.
                    w1.X += tc;
                    if (ci.IsSpace)
                        w1.X += tw;

                    // With a width of 0.6 and Tc 1 at size 10 with 100% scaling, the matrix moves
                    // (0.6 + 0.1) × 10 = 7.
                    csr.ApplyTxToTm(w1.X * font_size * Th);
                }
            }
        }
    }
}
