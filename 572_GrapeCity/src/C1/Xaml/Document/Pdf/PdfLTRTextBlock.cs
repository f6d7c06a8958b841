namespace C1.Xaml.Document.Pdf
{
    internal class PdfLTRTextBlock : PdfRectTextBlock
    {
        public override PdfTextBlockType Type {
            get {
                return PdfTextBlockType.LTR;
            }
        }

        protected override int PSign {
            get {
                return 1;
            }
        }

        protected override int Sign {
            get {
                return 1;
            }
        }

        #if WPF
        protected override System.Windows.Point Normalize(double x, double y) {
            return new System.Windows.Point(x, y);
        }

        #else
        protected override Windows.Foundation.Point Normalize(double x, double y) {
            return new Windows.Foundation.Point(x, y);
        }
        #endif


        public override void SetVBounds(double blockTop, double blockLeft, double blockRight, double blockHeight) {
            #if WPF
            TL = new System.Windows.Point(blockTop, blockLeft);
            BR = new System.Windows.Point(blockTop + blockHeight, blockRight);
            #else
            TL = new Windows.Foundation.Point(blockTop, blockLeft);
            BR = new Windows.Foundation.Point(blockTop + blockHeight, blockRight);
            #endif

        }
    }
}
