// Style's values in a script context as 519's text layout (TextLayoutBase) reads them, over 015's Style's
// properties: the line advance in percent of the line height (its LineSpacing, 1.0 = 100%), whether trailing
// blanks count in a line's extent (MeasureTrailingSpaces), whether a paragraph's last line and the lines that
// end at a line break are justified (JustifyLastLine, JustifyEndOfLines), the wrap rule (the Unicode rule:
// 015's Style has no break-anywhere setting), right-to-left reading (015's Style has none: left to right),
// the angle, the characters' horizontal scale in percent (CharWidth), the hyperlink states' attributes, the font (019's input fields).
// Written from those callers. Compiled only with -p:TryCore=1.
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class Style
    {
        /// <summary>The advance from a line to the next, in percent of the line's height.</summary>
        public float GetZoom(IScriptContext context) { return LineSpacing * 100f; }

        /// <summary>Whether a line's trailing blanks count in its extent.</summary>
        public bool GetRotated(IScriptContext context) { return MeasureTrailingSpaces; }

        /// <summary>Whether a paragraph's last line is justified as the others.</summary>
        public bool GetVertical(IScriptContext context) { return JustifyLastLine; }

        /// <summary>Whether a line that ends at a line break is justified as the others.</summary>
        public bool GetTrimmed(IScriptContext context) { return JustifyEndOfLines; }

        public WordWrapMode GetWordWrapMode(IScriptContext context) { return WordWrapMode.Normal; }

        /// <summary>Whether the text reads right to left.</summary>
        public bool GetMirrored(IScriptContext context) { return false; }

        public float GetAngle(IScriptContext context) { return GetTextAngle(context); }

        /// <summary>The characters' horizontal scale, in percent (100: the font's own width).</summary>
        public float GetTextPositionOffset(IScriptContext context) { return CharWidth; }

        public C1HyperlinkAttrs GetHyperlinkAttrsVisited(IScriptContext context) { return _visitedHyperlinkAttrs; }

        public C1HyperlinkAttrs GetHyperlinkAttrsHover(IScriptContext context) { return _hoverHyperlinkAttrs; }

        public C1HyperlinkAttrs GetHyperlinkAttrsActive(IScriptContext context) { return _activeHyperlinkAttrs; }

        /// <summary>The style's font (disposed with the reference where the style made it).</summary>
        internal FontRef GetFont(IScriptContext context) { return GetFont(); }
    }
}
