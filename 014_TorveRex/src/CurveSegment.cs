/// <summary>
/// Holds three points that ApplyTransform maps through a PdfMatrix and writes back in place. The
/// segment is changed rather than copied, so a second call compounds the transform. The points keep
/// whatever the caller set and start at the default point.
/// </summary>
internal class CurveSegment : ge
{
    private C1.Win.Interop.Point firstPoint = default(C1.Win.Interop.Point);

    private C1.Win.Interop.Point secondPoint = default(C1.Win.Interop.Point);

    private C1.Win.Interop.Point thirdPoint = default(C1.Win.Interop.Point);

    public C1.Win.Interop.Point FirstPoint
    {
        get
        {
            return firstPoint;
        }
        set
        {
            firstPoint = value;
        }
    }

    public C1.Win.Interop.Point SecondPoint
    {
        get
        {
            return secondPoint;
        }
        set
        {
            secondPoint = value;
        }
    }

    public C1.Win.Interop.Point ThirdPoint
    {
        get
        {
            return thirdPoint;
        }
        set
        {
            thirdPoint = value;
        }
    }

    public override void ApplyTransform(PdfMatrix matrix)
    {
        this.FirstPoint = matrix.TransformPoint(this.FirstPoint);
        this.SecondPoint = matrix.TransformPoint(this.SecondPoint);
        this.ThirdPoint = matrix.TransformPoint(this.ThirdPoint);
    }
}
