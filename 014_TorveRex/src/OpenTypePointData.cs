/*
 * Holds one outline point and whether it lies on the curve. Transform maps it through a matrix
 * into a new point with the same on-curve flag, and the second constructor copies the point at a
 * given index from a simple glyph.
 */
using C1.Win.Interop;

internal class OpenTypePointData
{
    internal Point position;
    internal bool onCurve;

    public OpenTypePointData(double x, double y, bool onCurve)
    {
        position = new Point(x, y);
        this.onCurve = onCurve;
    }

    public OpenTypePointData(OpenTypeSimpleGlyphData glyph, int index)
    {
        position = new Point(glyph.GetX(index), glyph.GetY(index));
        this.onCurve = glyph.IsOnCurve(index);
    }

    public OpenTypePointData Transform(PdfMatrix matrix)
    {
        Point point = matrix.TransformPoint(position);
        return new OpenTypePointData(point.X, point.Y, this.onCurve);
    }
}
