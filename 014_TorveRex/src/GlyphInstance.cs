/// <summary>
/// Attaches an optional index to an outline. On construction it transforms the given outline in
/// place by a 1000-fold scale combined with the supplied matrix through PdfMatrix.Multiply. The
/// caller's outline object is modified, not copied, and a null outline is kept without any
/// transform.
/// </summary>
internal class GlyphInstance
{
    private System.Nullable<int> index = default(System.Nullable<int>);

    private GlyphOutline outline = default(GlyphOutline);

    public System.Nullable<int> Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }

    public GlyphOutline Outline
    {
        get
        {
            return outline;
        }
        private set
        {
            outline = value;
        }
    }

    public GlyphInstance(GlyphOutline outline, PdfMatrix transform, System.Nullable<int> index)
    {
        this.Outline = outline;
        this.Index = index;
        PdfMatrix scale = new PdfMatrix(1000.0, 0.0, 0.0, 1000.0, 0.0, 0.0);
        if (this.Outline != null)
        {
            this.Outline.ApplyTransform(PdfMatrix.Multiply(scale, transform));
        }
    }
}
