/// <summary>
/// One path of a glyph: a StartPoint followed by segments, each drawn on from the end of the one
/// before. Transform maps the start point and every segment in place through the same matrix, so
/// the contour's coordinates change for good.
/// </summary>
internal class GlyphContour
{
    private SegmentList segments = default(SegmentList);

    private bool isClosed = default(bool);

    /// <summary>
    /// GlyphGeometry.CreateContour sets both flags to true.
    /// </summary>
    private bool isSealed = default(bool);

    private C1.Win.Interop.Point startPoint = default(C1.Win.Interop.Point);

    public GlyphContour()
    {
        this.Segments = new SegmentList();
    }

    public SegmentList Segments
    {
        get
        {
            return segments;
        }
        set
        {
            segments = value;
        }
    }

    public bool IsClosed
    {
        get
        {
            return isClosed;
        }
        set
        {
            isClosed = value;
        }
    }

    public bool IsSealed
    {
        get
        {
            return isSealed;
        }
        set
        {
            isSealed = value;
        }
    }

    public C1.Win.Interop.Point StartPoint
    {
        get
        {
            return startPoint;
        }
        set
        {
            startPoint = value;
        }
    }

    internal void Transform(PdfMatrix matrix)
    {
        this.StartPoint = matrix.TransformPoint(this.StartPoint);
        foreach (ge element in this.Segments)
        {
            element.ApplyTransform(matrix);
        }
    }
}
