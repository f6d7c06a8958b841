using DorviRo;
using Windows.UI.Text;
using XamlFontFamily = Windows.UI.Xaml.Media.FontFamily;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Font-related Xaml properties for which WPF and UWP XAML syntax differs by name and/or value.
    /// </summary>
    /// <seealso cref="ChartStyle"/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class XamlFont
    {
        /// <summary>
        /// Plain auto-properties with no change notification, so a change made after the style is
        /// used is not picked up by itself.
        /// </summary>
        public XamlFontFamily FontFamily { get; set; }

        public double FontSize { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStretch FontStretch { get; set; }

        public FontStyle FontStyle { get; set; }
    }
}
