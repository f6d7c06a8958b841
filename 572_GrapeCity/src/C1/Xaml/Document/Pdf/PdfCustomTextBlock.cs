#if WPF
using System.Windows;

#else
using Windows.Foundation;
#endif

namespace C1.Xaml.Document.Pdf
{
    internal class PdfCustomTextBlock : PdfTextBlock<PdfCustomChar>
    {
        public C1TextBlockCoords Bounds;

        public override bool Combine(IPdfTextBlock tb)
        {
            return false;
        }

        public override C1TextBlockCoords GetCoords()
        {
            return Bounds;
        }

        public override C1TextBlockCoords GetCoords(int index, int length)
        {
            var tl = this[index];
            var br = this[index + length - 1];

            return new C1TextBlockCoords()
            {
                TL = tl.TL,
                BL = tl.BL,
                TR = br.TR,
                BR = br.BR,
            };
        }

        public override void GetCharAt(Point pt, out int charIndex, out bool isTrailing, out C1CaretCoords before, out C1CaretCoords after)
        {
            for (charIndex = 0; charIndex < Count; ++charIndex)
            {
                var ch = this[charIndex];
                if (FC.Contains(ch.TL, ch.TM, ch.BM, ch.BL, pt))
                {
                    isTrailing = false;
                    before = new C1CaretCoords(ch.TL, ch.BL);
                    after = new C1CaretCoords(ch.TR, ch.BR);
                    return;
                }

                if (FC.Contains(ch.TM, ch.TR, ch.BR, ch.BM, pt))
                {
                    isTrailing = true;
                    before = new C1CaretCoords(ch.TL, ch.BL);
                    after = new C1CaretCoords(ch.TR, ch.BR);
                    return;
                }
            }

            charIndex = -1;
            isTrailing = false;
            before = default(C1CaretCoords);
            after = default(C1CaretCoords);
        }

        public override bool HitTest(int blockIndex, Point pt, ref PdfPageTextMap.FindNearestTextBlockInfo fntbi)
        {
            return FC.Contains(Bounds, pt);
        }

        public override PdfTextBlockType Type
        {
            get
            {
                return PdfTextBlockType.Custom;
            }
        }
    }
}
