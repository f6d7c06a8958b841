/*
 * Contract for drawing DirectWrite glyph runs onto a C1Graphics. Each call supplies the layout,
 * baseline origin, bounds, orientation, glyph data, font, color and measuring mode.
 */
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using MeasuringMode = C1.Util.DX.Direct2D.MeasuringMode;

using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Document.Util
{
    internal interface IC1DXTextRenderer
    {
        C1Graphics Graphics { get; }
        void DrawGlyphRun(C1DXTextLayout textLayout, double baselineOriginX, double baselineOriginY, Rect bounds, GlyphOrientationAngle orientationAngle, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, C1.Util.DX.DirectWrite.Font font, Color foreColor, MeasuringMode measuringMode);
        /// <summary>
        /// Tells the caller, for a given orientation and glyph run, whether a transform has to be
        /// applied before DrawGlyphRun is called.
        /// </summary>
        bool IsTransformShouldBeAppliedBeforeDrawGlyphRun(GlyphOrientationAngle orientationAngle, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription);
    }
}
