// In no part: a style's values in a context as the exporters read them: the background image and its layout (519's
// XlsExporter.DrawBackgroundInStream), the spacing and padding as lengths (519's RtfExporter, a paragraph's
// spaces and indents); 015's Style keeps plain values (BackgroundImage, BackgroundImageAlign, Spacing, Padding),
// like its other values in a context (StyleProps.cs). Compiled only with -p:TryCore=1.
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class Style
    {
        /// <summary>The background image taken for drawing (its Image is null when the style has none).</summary>
        public DictionaryImageLink.ImageLinkData GetBackgroundImage(IScriptContext context)
        {
            return new DictionaryImageLink.ImageLinkData(BackgroundImage);
        }

        /// <summary>How the background image is aligned, stretched and tiled.</summary>
        public ImageAlign GetBackgroundImageLayout(IScriptContext context)
        {
            IImageAlign a = BackgroundImageAlign;
            return new ImageAlign(a.AlignHorz, a.AlignVert, a.StretchHorz, a.StretchVert, a.KeepAspectRatio, a.TileHorz, a.TileVert);
        }

        public LengthAbs GetSpacingTop(IScriptContext context) { return AbsLength(Spacing.Top); }

        public LengthAbs GetSpacingBottom(IScriptContext context) { return AbsLength(Spacing.Bottom); }

        public LengthAbs GetPaddingLeft(IScriptContext context) { return AbsLength(Padding.Left); }

        public LengthAbs GetPaddingTop(IScriptContext context) { return AbsLength(Padding.Top); }

        public LengthAbs GetPaddingRight(IScriptContext context) { return AbsLength(Padding.Right); }

        public LengthAbs GetPaddingBottom(IScriptContext context) { return AbsLength(Padding.Bottom); }

        /// <summary>An offset's absolute length; an offset of no fixed length (auto, a percentage, an
        /// expression) adds nothing: zero points.</summary>
        private static LengthAbs AbsLength(Unit value)
        {
            return value.AsUnit as LengthAbs ?? new LengthAbs(0, UnitTypeEnum.Point);
        }
    }
}
