/*
 * Immutable holder for the font family name, size and style used when barcode text is measured or
 * drawn; with no arguments it keeps Segoe UI at 12 and the FontStyle enum's default value.
 */
using Windows.UI.Text;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.BarCode
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    class C1Font
    {
        private FontStyle _fontStyle;
        private string _familyName = "Segoe UI";
        private double _fontSize = 12.0;

        public C1Font()
        {
        }

        public C1Font(string familyName, double fontSize, FontStyle fontStyle)
        {
            // A null or empty name keeps the Segoe UI default instead of handing an empty family
            // on to XAML.
            if (!string.IsNullOrEmpty(familyName))
            {
                _familyName = familyName;
            }
            _fontStyle = fontStyle;
            _fontSize = fontSize;
        }
        public C1Font(FontFamily family, float fontSize, FontStyle fontStyle)
        {
            // A null family keeps the default name; otherwise the family's Source string is
            // stored, and the float size is widened to double.
            if (family != null)
            {
                _familyName = family.Source;
            }
            _fontSize = fontSize;
            _fontStyle = fontStyle;
        }

        public string FamilyName
        {
            get { return _familyName; }
        }

        public double FontSize
        {
            get { return _fontSize; }
        }
        public FontStyle FontStyle
        {
            get { return _fontStyle; }
        }
    }
}
