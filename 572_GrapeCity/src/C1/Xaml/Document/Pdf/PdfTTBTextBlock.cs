#if WPF
using System.Windows;

#else
using Windows.Foundation;

#endif

namespace C1.Xaml.Document.Pdf
{
    internal class PdfTTBTextBlock : PdfRectTextBlock
    {
        public override PdfTextBlockType Type
        {
            get
            {
                return PdfTextBlockType.TTB;
            }
        }

        protected override int PSign
        {
            get
            {
                return -1;
            }
        }

        protected override int Sign
        {
            get
            {
                return 1;
            }
        }

        protected override Point Normalize(double x, double y)
        {
            return new Point(y, x);
        }

        public override void SetVBounds(double blockTop, double blockLeft, double blockRight, double blockHeight)
        {
            TL = new Point(blockRight, blockTop);
            BR = new Point(blockLeft, blockTop + blockHeight);
        }
    }
}
