internal class GlyphOutline
{
    private ContourList contours;

    private FillRule fillRule = default(FillRule);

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

    public FillRule FillRule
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
