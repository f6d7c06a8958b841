using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Base glyph that supports clipping.
/// </summary>
internal abstract class ClippedGlyph : GlyphBase
{
    #region Constructor
    public ClippedGlyph(IBarDesignerHost baseDesigner, GlyphController controller)
        : base(baseDesigner, controller)
    {
    }
    #endregion
    #region Overridables
    private Rectangle ToClipSpace(Rectangle rect)
    {
        // Sizing handles extend past the rectangle, so their clipping and repaint use the inflated
        // bounds.
        return GraphicsHelpers.GetInflatedRect(rect);
    }
    /// <summary>
    /// Paints the border of a glyph rectangle.
    /// </summary>
    /// <param name="gfx">Graphics device to render</param>
    /// <param name="rc">Bounds of glyph to paint on.</param>
    private void OnPaintGlyph(Graphics gfx, Rectangle rc)
    {
        GraphicsHelpers.DrawBorder(gfx, rc);
    }

    /// <summary>
    /// Paints the sizing handles of a glyph rectangle after the borders are painted.
    /// </summary>
    /// <param name="gfx"></param>
    /// <param name="rc"></param>
    private void OnPaintGlyphOnAlt(Graphics gfx, Rectangle rc)
    {
        GraphicsHelpers.DrawSizingHandles(gfx, rc, HasClip, ClipBounds);
    }
    protected override GlyphState GetFlagMask()
    {
        return GlyphState.Paintable | GlyphState.HitTestable;
    }

    /// <summary>
    /// Overrride <see cref="GlyphBase.OnPaintContent"/> to paint all the glyphs.
    /// </summary>
    /// <param name="pe"></param>
    protected override void OnPaintContent(PaintEventArgs pe)
    {
        // Paints only while the controller marks this glyph, or one of its children, as active.
        if (!Paintable || !HasHitAreas)
            return;

        Region previousClip = null;

        if (HasClip)
        {
            // The old clip is saved and restored so that clipping does not leak into other glyphs
            // painted with the same Graphics.
            previousClip = pe.Graphics.Clip;
            pe.Graphics.SetClip(ClipBounds, CombineMode.Intersect);
        }
        for (int i = 0; i < HitAreas.Length; i++)
        {
            OnPaintGlyph(pe.Graphics, HitAreas[i]);
        }
        if (HasClip)
        {
            pe.Graphics.Clip = previousClip;
            if (previousClip != null)
            {
                previousClip.Dispose();
                previousClip = null;
            }

        }

        // Handles are drawn in a second pass, after all borders, with the wider clip, so no border
        // paints over a handle.
        if (HasClip)
        {
            previousClip = pe.Graphics.Clip;
            pe.Graphics.SetClip(ToClipSpace(ClipBounds), CombineMode.Intersect);
        }
        for (int i = 0; i < HitAreas.Length; i++)
        {
            OnPaintGlyphOnAlt(pe.Graphics, HitAreas[i]);
        }
        if (HasClip)
        {
            pe.Graphics.Clip = previousClip;
            if (previousClip != null)
            {
                previousClip.Dispose();
                previousClip = null;
            }
        }
    }

    public override void Invalidate()
    {
        if (!HasHitAreas)
            return;
        // Uses the inflated rectangles so that the sizing handles outside the glyph are repainted
        // too.
        using (Region updateRegion = new Region(GraphicsHelpers.GetInflatedRect(HitAreas[0])))
        {
            // Combine all rectangles
            for (int i = 1; i < HitAreas.Length; i++)
            {
                updateRegion.Union(GraphicsHelpers.GetInflatedRect(HitAreas[i]));
            }

            if (HasClip)
            {
                updateRegion.Intersect(ToClipSpace(ClipBounds));
            }

            ServiceHost.BehaviorService.Invalidate(updateRegion);
        }
    }
    #endregion
}
