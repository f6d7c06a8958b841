#if WPF
using System.Windows;

#else
using Windows.Foundation;
#endif

namespace C1.Xaml.Document.Pdf
{
    internal class PdfCustomChar : PdfCharBase
    {
        public Point TL;
        public Point TM;
        public Point TR;
        public Point BR;
        public Point BM;
        public Point BL;
    }
}
