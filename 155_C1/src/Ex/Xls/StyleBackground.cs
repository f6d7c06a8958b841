// In no part: a style's background image and its layout in a context, as the XLS exporter (519's
// XlsExporter.DrawBackgroundInStream) reads them; 015's Style keeps plain values (BackgroundImage,
// BackgroundImageAlign), like its other values in a context (StyleProps.cs). Compiled only with -p:TryCore=1.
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
    }
}
