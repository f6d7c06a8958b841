/*
 * Collects a glyph's contours, its fill rule and the transform applied to it so far.
 */
using C1FillRule = C1.TorveRex.Reader.Font.Shape.C1FillRule;
internal class GlyphOutline
{
    private ContourList contours;

    private C1FillRule fillRule = default(C1FillRule);

    private PdfMatrix transform = default(PdfMatrix);

    public GlyphOutline()
    {
        this.Contours = new ContourList();
        this.Transform = PdfMatrix.IdentityMatrix;
    }

    public ContourList Contours
    {
        get
        {
            return contours;
        }
        set
        {
            contours = value;
        }
    }

    public C1FillRule FillRule
    {
        get
        {
            return fillRule;
        }
        set
        {
            fillRule = value;
        }
    }

    public PdfMatrix Transform
    {
        get
        {
            return transform;
        }
        set
        {
            transform = value;
        }
    }

    /// <summary>
    /// The new matrix is first folded into the stored Transform. Each contour is then mapped by
    /// that accumulated matrix, not by the new one alone, and the mapping lands on points that
    /// earlier calls have already transformed.
    /// </summary>
    public void ApplyTransform(PdfMatrix matrix)
    {
        this.Transform = PdfMatrix.Multiply(this.Transform, matrix);
        if (this.Contours != null)
        {
            foreach (GlyphContour item in this.Contours)
            {
                item.Transform(this.Transform);
            }
        }
    }
}
