/// <summary>
/// Straight segment ending at Point; ApplyTransform maps that point through the matrix and
/// overwrites it.
/// </summary>
internal class PointSegment : ge
{
    private C1.Win.Interop.Point point = default(C1.Win.Interop.Point);

    public C1.Win.Interop.Point Point
    {
        get
        {
            return point;
        }
        set
        {
            point = value;
        }
    }

    public override void ApplyTransform(PdfMatrix matrix)
    {
        this.Point = matrix.TransformPoint(this.Point);
    }
}
