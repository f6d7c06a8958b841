/*
 * A simple font that also keeps /FontBBox, using an empty Rect when the box is absent or
 * unreadable.
 */
using C1.Win.Interop;

internal class Type3Font : SimpleFont
{
    public Rect BoundingBox;
    public Type3Font(PdfObject props) : base(props)
    {
        if (!props.TryGetRect("/FontBBox", out this.BoundingBox))
        {
            this.BoundingBox = default(Rect);
        }
    }
}
