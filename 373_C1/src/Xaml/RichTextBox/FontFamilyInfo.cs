/*
 * Holds metrics for one font family and computes the baseline lazily. It lays out a single space
 * at size 100 in a TextBlock and stores the baseline offset as a fraction of the measured height.
 * XHeight is a plain field with a fixed default.
 */
using Windows.UI.Text;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    internal class FontFamilyInfo
    {
        /// <summary>
        /// NaN marks the baseline as not yet measured. The first Baseline read replaces it, and
        /// later reads reuse the stored ratio.
        /// </summary>
        double _baseline = double.NaN;
        public double XHeight = 0.5;

        public FontFamilyInfo(FontFamily fontFamily)
        {
            FontFamily = fontFamily;
        }

        public FontFamily FontFamily { get; private set; }

        public double Baseline
        {
            get
            {
                if (double.IsNaN(_baseline))
                {
                    var tb = new TextBlock();
                    tb = TextHelper.CreateTextBlock(" ", FontFamily ?? tb.FontFamily, FontWeights.Normal, FontStyle.Normal, 100.0, Windows.UI.Xaml.LineStackingStrategy.MaxHeight, null);
                    tb.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
                    // Dividing by the height gives a size-independent ratio; for example, an
                    // offset of 80 over a height of 100 gives 0.8.
                    _baseline = tb.BaselineOffset / tb.DesiredSize.Height;
                }
                return _baseline;
            }
        }
    }
}
