using System.ComponentModel;
using Windows.UI;
using Windows.UI.Xaml;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Stores hyperlink attributes  (color, underline, strike through, italic, bold, overline, outline, shadow).
    /// Only <see cref="ForeColor"/> and <see cref="BackColor"/> and <see cref="Underline"/> are supported. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1HyperlinkAttrs
    {
        /// <summary>
        /// Shared default instances. The class exposes only getters, so nothing in it can modify
        /// them.
        /// </summary>
        static C1HyperlinkAttrs s_VisitedDefault = new C1HyperlinkAttrs(C1Colors.Transparent, C1Colors.Magenta, null);
        static C1HyperlinkAttrs s_NormalDefault = new C1HyperlinkAttrs(C1Colors.Transparent, C1Colors.Blue, null);
        /// <summary>
        /// The hover default only forces underline; both colours stay Transparent.
        /// </summary>
        static C1HyperlinkAttrs s_HoverDefault = new C1HyperlinkAttrs(true);

        /// <summary>
        /// Null means no underline setting was assigned, which is distinct from false.
        /// </summary>
        bool? _underline;
        Color _backColor = C1Colors.Transparent;
        Color _foreColor = C1Colors.Transparent;

        /// <summary>
        /// Default constructor (with all C1Color.Transparent colors and null underline).
        /// </summary>
        public C1HyperlinkAttrs()
        {
        }

        /// <summary>
        /// Full constructor. In most cases you should pass the same values for <paramref name="backColor"/> and <paramref name="foreColor"/> of Normal, Visited and Hover states.
        /// </summary>
        /// <param name="backColor">The background color.</param>
        /// <param name="foreColor">The fore color.</param>
        /// <param name="underline">true to underline the text; null - apply default (no underline assigned).</param>
        public C1HyperlinkAttrs(Color backColor, Color foreColor, bool? underline)
        {
            _backColor = backColor;
            _foreColor = foreColor;
            _underline = underline;
        }

        /// <summary>
        /// Simplified constructor with only underline property.
        /// </summary>
        /// <param name="underline">true to underline the text; null - apply default (no underline assigned).</param>
        public C1HyperlinkAttrs(bool? underline)
        {
            _underline = underline;
        }

        /// <summary>
        /// Overriden object equility checking.
        /// </summary>
        /// <param name="obj">The object to check for equility with this.</param>
        /// <returns>true is object equals.</returns>
        public override bool Equals(object obj)
        {
            C1HyperlinkAttrs a = obj as C1HyperlinkAttrs;
            if (a == null)
                return false;

            // Value equality over all three fields, consistent with GetHashCode, so instances can
            // serve as dictionary keys.
            if (a._backColor == _backColor && a._foreColor == _foreColor && a._underline == _underline)
                return true;

            return false;
        }

        /// <summary>
        /// Overriden object hash code calculation.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // A null underline hashes like false (both give 0), so those two states collide even
            // though Equals tells them apart.
            return _backColor.GetHashCode() ^ _foreColor.GetHashCode() ^
                _underline.GetHashCode();
        }

        /// <summary>
        /// Gets Back Color.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
        }

        /// <summary>
        /// Gets Fore Color.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
        }

        /// <summary>
        /// Gets Underline.
        /// </summary>
        public bool? Underline
        {
            get { return _underline; }
        }

        /// <summary>
        /// Gets default VisitedDefault.
        /// </summary>
        public static C1HyperlinkAttrs VisitedDefault
        {
            get { return s_VisitedDefault; }
        }

        /// <summary>
        /// Gets default NormalDefault.
        /// </summary>
        public static C1HyperlinkAttrs NormalDefault
        {
            get { return s_NormalDefault; }
        }

        /// <summary>
        /// Gets default HoverDefault.
        /// </summary>
        public static C1HyperlinkAttrs HoverDefault
        {
            get { return s_HoverDefault; }
        }
    }
}
