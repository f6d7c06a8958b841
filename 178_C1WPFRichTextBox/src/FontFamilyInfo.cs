// Joined from 373_C1's copy of this class (the same rich text box on UWP): it stands in no WPF part.
using System.Windows.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.RichTextBox
{
    internal class FontFamilyInfo
    {
        double _baseline = double.NaN;
        public double XHeight = 0.5;

        public FontFamilyInfo(FontFamily fontFamily)
        {
            FontFamily = fontFamily;
        }

        public FontFamily FontFamily { get; private set; }

        /// <summary>
        /// Computed once per font, on first read, as a fraction of line height so that it scales
        /// with font size.
        /// </summary>
        public double Baseline
        {
            get
            {
                if (double.IsNaN(_baseline))
                {
                    var tb = new TextBlock();
                    tb = TextHelper.CreateTextBlock(" ", FontFamily ?? tb.FontFamily, FontWeights.Normal, FontStyles.Normal, 100.0, LineStackingStrategy.MaxHeight, null);
                    tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    // Dividing by the measured height gives a size-independent ratio, e.g. an
                    // offset of 90 over a height of 120 gives 0.75.
                    _baseline = tb.BaselineOffset / tb.DesiredSize.Height;
                }
                return _baseline;
            }
        }
    }
}
