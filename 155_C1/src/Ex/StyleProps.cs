// In no part: the ids of the style's properties under the names the newer engine's callers give them (the RDL
// style cache and text boxes, 155's FendaRio Utils.SetStyleProp, the HTML exporter), over 015's Style, whose own
// ids are its c_prop constants. The newer background-image properties (clip, repeat, resize) have no property in
// 015's Style and are not named here. Compiled only with -p:TryCore=1.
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
        }
    }
}
