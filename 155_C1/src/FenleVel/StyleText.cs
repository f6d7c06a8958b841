// Style's values in a script context as 519's text layout (TextLayoutBase) reads them, over 015's Style's
// properties: the line advance in percent of the line height (its LineSpacing, in percent: 015's default is 100), whether trailing
// blanks count in a line's extent (MeasureTrailingSpaces), whether a paragraph's last line and the lines that
// end at a line break are justified (JustifyLastLine, JustifyEndOfLines), the wrap rule (the Unicode rule:
// 015's Style has no break-anywhere setting), right-to-left reading (015's Style has none: left to right),
// the angle, the characters' horizontal scale in percent (CharWidth), the hyperlink states' attributes; the font
// (019's input fields), the paddings and spacings as absolute lengths (519's RTF exporter), the flow alignments
// (018's document), the shape's fill (017's polygon, 519's shape drawer), the image and background image
// alignments as values and the background image (519's image drawer, XLS exporter and barcode helper).
// Written from those callers.
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class Style
    {
        /// <summary>The advance from a line to the next, in percent of the line's height.</summary>
        public float GetZoom(IScriptContext context) { return LineSpacing; }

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

        /// <summary>A padding or spacing as an absolute length: its value where it is one, else none (a length
        /// only the layout resolves, against a box, counts as none here).</summary>
        private LengthAbs GetAbsLength(int propKey)
        {
            LengthAbs length = GetPropValue(propKey) as LengthAbs;
            return length ?? new LengthAbs(0, UnitTypeEnum.Point);
        }

        public LengthAbs GetPaddingLeft(IScriptContext context) { return GetAbsLength(c_propPaddingLeft); }

        public LengthAbs GetPaddingTop(IScriptContext context) { return GetAbsLength(c_propPaddingTop); }

        public LengthAbs GetPaddingRight(IScriptContext context) { return GetAbsLength(c_propPaddingRight); }

        public LengthAbs GetPaddingBottom(IScriptContext context) { return GetAbsLength(c_propPaddingBottom); }

        /// <summary>The space before the object (its top margin).</summary>
        public LengthAbs GetSpacingTop(IScriptContext context) { return GetAbsLength(c_propSpacingTop); }

        public LengthAbs GetSpacingBottom(IScriptContext context) { return GetAbsLength(c_propSpacingBottom); }

        public FlowAlignEnum GetFlowAlign(IScriptContext context) { return FlowAlign; }

        public FlowAlignEnum GetFlowAlignChildren(IScriptContext context) { return FlowAlignChildren; }

        /// <summary>Whether a shape is filled (a fill colour or brush is set).</summary>
        public bool IsHasShapeFill(IScriptContext context) { return IsShapeFillDefined(); }

        public Color GetShapeFillColor(IScriptContext context) { return ShapeFillColor; }

        public Brush GetShapeFillBrush(IScriptContext context) { return ShapeFillBrush; }

        /// <summary>The image alignment as a value (a copy of the style's settings, which later changes to the
        /// style do not touch).</summary>
        internal ImageAlign GetFullLightWeightImageAlign(IScriptContext context) { return ToImageAlign(ImageAlign); }

        /// <summary>The background image's alignment as a value.</summary>
        internal ImageAlign GetBackgroundImageLayout(IScriptContext context) { return ToImageAlign(BackgroundImageAlign); }

        private static ImageAlign ToImageAlign(IImageAlign align)
        {
            return new ImageAlign(align.AlignHorz, align.AlignVert, align.StretchHorz, align.StretchVert,
                align.KeepAspectRatio, align.TileHorz, align.TileVert);
        }

        /// <summary>The background image held for drawing (its Image null where the style has none).</summary>
        internal DictionaryImageLink.ImageLinkData GetBackgroundImage(IScriptContext context)
        {
            DictionaryImageLink link = GetPropValue(c_propBackgroundImage) as DictionaryImageLink;
            return link != null ? link.GetRef() : new DictionaryImageLink.ImageLinkData(null);
        }
    }
}
