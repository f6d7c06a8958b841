/*
 * Holds a fixed font description (family name, size and style) that the drawing device uses to
 * build text. There are no setters, so the values are set only at construction.
 */
using System.ComponentModel;
using Windows.UI.Text;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.BarCode {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class C1Font {
        /// <summary>
        /// This default family is kept when a constructor gets a null or empty name or a null
        /// FontFamily. Size defaults to 12 and style to its enum default.
        /// </summary>
        private string _familyName = "Segoe UI";
        private Windows.UI.Text.FontStyle _fontStyle;
        private double _fontSize = 12;
        public C1Font() {
        }
        public C1Font(string familyName, double fontSize, FontStyle fontStyle) {
            if (!string.IsNullOrEmpty(familyName)) {
                _familyName = familyName;
            }
            this._fontStyle = fontStyle;
            this._fontSize = fontSize;
        }
        /// <summary>
        /// Takes the family's Source string; the float size widens to double without loss.
        /// </summary>
        public C1Font(FontFamily family, float fontSize, FontStyle fontStyle) {
            if (family != null) {
                _familyName = family.Source;
            }
            this._fontSize = fontSize;
            this._fontStyle = fontStyle;
        }
        public string FamilyName { get { return _familyName; } }
        public double FontSize { get { return _fontSize; } }
        public FontStyle FontStyle { get { return _fontStyle; } }
    }
}
