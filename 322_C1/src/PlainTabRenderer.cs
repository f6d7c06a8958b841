/// <summary>
/// Office2007TabRenderer variant that adds nothing and only forwards the style to the base
/// constructor.
/// </summary>
internal class PlainTabRenderer : Office2007TabRenderer
{
    public PlainTabRenderer(C1.Win.CalviNix.VisualStyle style) : base(style)
    {
    }
}
