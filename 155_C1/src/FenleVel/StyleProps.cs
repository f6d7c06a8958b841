// In no part: the ids of the style's properties under the names the newer engine's callers give them (the RDL
// style cache and text boxes, 155's FendaRio Utils.SetStyleProp, the HTML exporter), over 015's Style, whose own
// ids are its c_prop constants. The newer background-image tiling flags the RDL style cache sets are 015's image
// alignment flags (repeat: tile, resize: stretch); the clip flag has no property in 015's Style (BackgroundImageClip, a key Utils.SetStyleProp skips).
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class Style
    {
        /// <summary>Style property ids, for GetPropValue, SetPropValue and GetDefaultPropValue.</summary>
        public static class StyleProps
        {
            public const int BorderLeft = c_propBorderLeft;
            public const int BorderTop = c_propBorderTop;
            public const int BorderRight = c_propBorderRight;
            public const int BorderBottom = c_propBorderBottom;
            public const int PaddingLeft = c_propPaddingLeft;
            public const int PaddingTop = c_propPaddingTop;
            public const int PaddingRight = c_propPaddingRight;
            public const int PaddingBottom = c_propPaddingBottom;
            /// <summary>The text's horizontal alignment.</summary>
            public const int AlignHorz = c_propTextAlignHorz;
            /// <summary>The text's vertical alignment.</summary>
            public const int AlignVert = c_propTextAlignVert;
            public const int TextAngle = c_propTextAngle;
            public const int BackgroundImage = c_propBackgroundImage;
            public const int BackgroundImageAlignHorz = c_propBackgroundImageAlignAlignHorz;
            public const int BackgroundImageAlignVert = c_propBackgroundImageAlignAlignVert;
            /// <summary>The background image repeats across (015's TileHorz).</summary>
            public const int BackgroundImageRepeatHorz = c_propBackgroundImageAlignTileHorz;
            /// <summary>The background image repeats down (015's TileVert).</summary>
            public const int BackgroundImageRepeatVert = c_propBackgroundImageAlignTileVert;
            /// <summary>The background image is resized to the area's height (015's StretchVert).</summary>
            public const int BackgroundImageResize = c_propBackgroundImageAlignStretchVert;
            /// <summary>The background image is resized to the area's width (015's StretchHorz).</summary>
            public const int BackgroundImageResizeHorz = c_propBackgroundImageAlignStretchHorz;
            /// <summary>The background image is clipped to the area (RDL's Clip): 015's Style has no key for it (its
            /// background image is drawn within the object's area), so Utils.SetStyleProp sets nothing for it.</summary>
            public const int BackgroundImageClip = -1;
        }

        public Color GetBackColor(IScriptContext context) { return BackColor; }

        public Color GetTextColor(IScriptContext context) { return TextColor; }

        /// <summary>The text colour in a context under 519's name (its input controls, the XLS exporter).</summary>
        public Color GetColor(IScriptContext context) { return GetTextColor(context); }

        public Brush GetBrush(IScriptContext context) { return Brush; }

        public float GetTextAngle(IScriptContext context) { return TextAngle; }

        public LineDef GetShapeLine(IScriptContext context) { return ShapeLine; }

        public bool GetFontUnderline(IScriptContext context) { return FontUnderline; }

        /// <summary>Whether the style is saved: it has values of its own or styles that take it as parent.</summary>
        internal bool ShouldSerialize()
        {
            return !IsEmpty() || ChildCount > 0;
        }

        public AlignHorzEnum GetTextAlignHorz(IScriptContext context) { return TextAlignHorz; }

        public AlignVertEnum GetTextAlignVert(IScriptContext context) { return TextAlignVert; }

        public bool GetWordWrap(IScriptContext context) { return WordWrap; }

        public TextPositionEnum GetTextPosition(IScriptContext context) { return TextPosition; }

        public Unit GetTextIndent(IScriptContext context) { return TextIndent; }

        public int GetMinOrphanLines(IScriptContext context) { return MinOrphanLines; }

        /// <summary>The style's image alignment as a value (the callers change their copy, not the style).</summary>
        public ImageAlign GetImageAlign(IScriptContext context)
        {
            IImageAlign a = ImageAlign;
            return new ImageAlign(a.AlignHorz, a.AlignVert, a.StretchHorz, a.StretchVert, a.KeepAspectRatio, a.TileHorz, a.TileVert);
        }

        public C1HyperlinkAttrs GetHyperlinkAttrs(IScriptContext context) { return HyperlinkAttrs; }

        public LineDef GetBorderLeft(IScriptContext context) { return Borders.Left; }

        public LineDef GetBorderTop(IScriptContext context) { return Borders.Top; }

        public LineDef GetBorderRight(IScriptContext context) { return Borders.Right; }

        public LineDef GetBorderBottom(IScriptContext context) { return Borders.Bottom; }
    }
}
