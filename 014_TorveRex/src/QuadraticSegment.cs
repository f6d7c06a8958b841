/// <summary>
/// Quadratic curve from the previous end point toward ControlPoint, ending at EndPoint.
/// ApplyTransform maps both points in place. Because a PDF matrix is affine, the transformed points
/// describe the transformed curve exactly.
/// </summary>
internal class QuadraticSegment : ge
{
    private C1.Win.Interop.Point controlPoint = default(C1.Win.Interop.Point);

    private C1.Win.Interop.Point endPoint = default(C1.Win.Interop.Point);

    public C1.Win.Interop.Point ControlPoint
    {
        get
        {
            return controlPoint;
        }
        set
        {
            controlPoint = value;
        }
    }

    public C1.Win.Interop.Point EndPoint
    {
        get
        {
            return endPoint;
        }
        set
        {
            endPoint = value;
        }
    }

    public override void ApplyTransform(PdfMatrix matrix)
    {
        this.ControlPoint = matrix.TransformPoint(this.ControlPoint);
        this.EndPoint = matrix.TransformPoint(this.EndPoint);
    }
}
