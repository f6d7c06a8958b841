using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Glyph class that takes in a control and forces it to be highlighted with the UI.
/// </summary>
/// <remarks>
/// The control must be valid and visible in order to be rendered and it will have
/// a selection border surrounding it.
/// </remarks>
internal abstract class ControlBoundsGlyph : PopupGlyph
{
    #region Constructor
    public ControlBoundsGlyph(IBarDesignerHost baseDesigner, GlyphController controller)
        : base(baseDesigner, controller)
    {
    }

    #endregion
    protected override Rectangle[] ComputeHitAreas()
    {
        // A hidden control has no area; null is treated by HasHitAreas the same as empty.
        if (HostControl == null || !HostControl.Visible)
            return null;
        return new Rectangle[]
            {
                ToAdornerRect(new Rectangle(Point.Empty, HostControl.Size))
            };
    }
}
