#if WPF
using System.Windows;

#else
using Windows.Foundation;

#endif

namespace C1.Xaml.Document.Pdf
{
    internal class PdfBTTTextBlock : PdfRectTextBlock
    {
        public override PdfTextBlockType Type
        {
            get
            {
                return PdfTextBlockType.BTT;
            }
        }

        protected override int PSign
        {
            get
            {
                return 1;
            }
        }

        protected override int Sign
        {
            get
            {
                return -1;
            }
        }

        protected override Point Normalize(double x, double y)
        {
            return new Point(y, x);
        }

        public override void SetVBounds(double blockTop, double blockLeft, double blockRight, double blockHeight)
        {
            TL = new Point(blockLeft, blockTop);
            BR = new Point(blockRight, blockTop - blockHeight);
        }
    }
}
