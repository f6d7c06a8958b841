/// <summary>
/// Typed list holding the contours of one glyph outline, in order.
/// </summary>
internal sealed class ContourList : System.Collections.Generic.List<GlyphContour>
{
}
