using System;

using C1.Xaml.Pdf;
using C1.Xaml.Pdf.Reader;

#if WPF
using System.Windows;

#else
using Windows.Foundation;
#endif

namespace C1.Xaml.Document.Pdf
{
    internal class PdfPageTextMapBuilder : PdfPageParserBase
    {
        private PdfRenderer _renderer;

        private PdfPageTextMapBuilder(PdfRenderer renderer, PdfPage page)
            : base(page, 96, 96)
        {
            _renderer = renderer;
        }

        protected override void PC_BeginSubPath(double x, double y)
        {
        }

        protected override void PC_AppendBezier1(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        protected override void PC_AppendBezier2(double x2, double y2, double x3, double y3)
        {
        }

        protected override void PC_AppendBezier3(double x1, double y1, double x3, double y3)
        {
        }

        protected override void PC_AppendLine(double x, double y)
        {
        }

        protected override void PC_AppendRectangle(double x, double y, double width, double height)
        {
        }

        protected override void PC_CloseSubPath()
        {
        }

        protected override void PD_Stroke()
        {
        }

        protected override void PD_FillStrokeNonZeroWinding()
        {
        }

        protected override void PD_Close()
        {
        }

        protected override void PD_CloseFillStrokeEvenOdd()
        {
        }

        protected override void PD_CloseFillStrokeNonZeroWinding()
        {
        }

        protected override void PD_CloseStroke()
        {
        }

        protected override void PD_FillEvenOdd()
        {
        }

        protected override void PD_FillNonZeroWinding()
        {
        }

        protected override void PD_FillStrokeEvenOdd()
        {
        }

        protected override void CP_SetClippingPathEvenOdd()
        {
        }

        protected override void CP_SetClippingPathNonZeroWinding()
        {
        }

        protected override void C_SetColorSpace(string name, bool stroke, ref PdfColor pc)
        {
        }

        protected override void C_SetColor(ref PdfColor pc)
        {
            m_Stack.Clear();
        }

        protected override void C_SetColorCMYK(ref PdfColor pc)
        {
            m_Stack.Clear();
        }

        protected override void C_SetColorGray(ref PdfColor pc)
        {
            m_Stack.Clear();
        }

        protected override void C_SetColorRGB(ref PdfColor pc)
        {
            m_Stack.Clear();
        }

        protected override void T_ShowText(byte[] str)
        {
            var tb = _renderer.GetFontRenderer(GraphicsState.TextState.Tf).BuildTextBlock(this, new System.Collections.Generic.List<object>() { str });
            if (tb != null && tb.Count > 0)
                TextMap.AddTextBlock(tb);
        }

        protected override void T_ShowTextGlyphPositioning(System.Collections.Generic.List<object> str)
        {
            var tb = _renderer.GetFontRenderer(GraphicsState.TextState.Tf).BuildTextBlock(this, str);
            if (tb != null && tb.Count > 0)
                TextMap.AddTextBlock(tb);
        }

        #region TextMap helpers

        private static bool ArePointsNear(Point p1, Point p2)
        {
            return Math.Abs(p1.X - p2.X) < 2 && Math.Abs(p1.Y - p2.Y) < 2;
        }

        private static bool AreQuadrilateralOverlaps(ref C1TextBlockCoords q1, ref C1TextBlockCoords q2)
        {
            return ArePointsNear(q1.TL, q2.TL) && ArePointsNear(q1.TR, q2.TR) && ArePointsNear(q1.BR, q2.BR) && ArePointsNear(q1.BL, q2.BL);
        }
        #endregion

        public PdfPageTextMap TextMap = new PdfPageTextMap();

        public static PdfPageTextMap Build(PdfRenderer renderer, PdfPage page)
        {
            var builder = new PdfPageTextMapBuilder(renderer, page);
            builder.Execute();

            // Remove overlaped text ex. ltr text can`t be on the same place as ltr.
            if (builder.TextMap.Count > 1)
            {
                IPdfTextBlock t1 = builder.TextMap[0];

                var i2 = 1;
                while (i2 < builder.TextMap.Count)
                {
                    var t2 = builder.TextMap[i2];

                    if (t1.Text == t2.Text)
                    {
                        // Exact text
                        var q1 = t1.GetCoords();
                        var q2 = t2.GetCoords();

                        // if coordinates of both text blocks are same
                        if (AreQuadrilateralOverlaps(ref q2, ref q1))
                        {
                            // Remove the next
                            builder.TextMap.RemoveAt(i2);
                        }
                        else
                        {
                            // Continue checking
                            t1 = t2;
                            ++i2;
                        }
                    }
                    else
                    {
                        var pp = t1.Text.IndexOf(t2.Text);
                        if (pp >= 0)
                        {
                            var q1 = t1.GetCoords(pp, t2.Text.Length);
                            var q2 = t2.GetCoords();

                            if (AreQuadrilateralOverlaps(ref q2, ref q1))
                                builder.TextMap.RemoveAt(i2);
                            else
                            {
                                t1 = t2;
                                ++i2;
                            }
                        }
                        else
                        {
                            pp = t2.Text.IndexOf(t1.Text);
                            if (pp >= 0)
                            {
                                var q1 = t1.GetCoords();
                                var q2 = t2.GetCoords(pp, t1.Text.Length);

                                if (AreQuadrilateralOverlaps(ref q2, ref q1))
                                {
                                    t1 = t2;
                                    builder.TextMap.RemoveAt(i2 - 1);
                                }
                                else
                                {
                                    t1 = t2;
                                    ++i2;
                                }
                            }
                            else
                            {
                                t1 = t2;
                                ++i2;
                            }
                        }
                    }
                }
            }

            return builder.TextMap;
        }
    }
}
