// Written from its caller (443's RtfFilter colours and underlines a hyperlink's text from the style's attributes of the
// link's state; 446's XAML C1HyperlinkAttrs is the model): how a hyperlink's text looks in one state.
using System.Drawing;

namespace C1.Win.BeldaTor
{
    public class C1HyperlinkAttrs
    {
        readonly Color _backColor;
        readonly Color _foreColor;
        readonly bool? _underline;

        public C1HyperlinkAttrs(Color backColor, Color foreColor, bool? underline)
        {
            _backColor = backColor;
            _foreColor = foreColor;
            _underline = underline;
        }

        public Color BackColor { get { return _backColor; } }
        public Color ForeColor { get { return _foreColor; } }

        /// <summary>Whether the text is underlined; null: as the text's own style.</summary>
        public bool? Underline { get { return _underline; } }

        /// <summary>A link not yet visited: blue, underlined.</summary>
        public static readonly C1HyperlinkAttrs NormalDefault = new C1HyperlinkAttrs(Color.Transparent, Color.Blue, true);
        /// <summary>A visited link: purple, underlined.</summary>
        public static readonly C1HyperlinkAttrs VisitedDefault = new C1HyperlinkAttrs(Color.Transparent, Color.Purple, true);
        /// <summary>A link under the mouse: red, underlined.</summary>
        public static readonly C1HyperlinkAttrs HoverDefault = new C1HyperlinkAttrs(Color.Transparent, Color.Red, true);
    }
}
