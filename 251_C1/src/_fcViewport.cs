/*
 * Measures and paints a map viewport box, then hosts a flex map inside it. GetPreferredSize
 * subtracts margin, padding and half of each border width before calling MeasureContent, then adds
 * them back. Render fills the background, draws the border, clips to the anchor rectangle and the
 * border outline, and hands the clipped area to RenderContent. FlexMapRenderer builds its flex map
 * once from the control's inset client area; on each render it updates the viewport bounds, syncs
 * virtual-layer tile caches and draws to the host device.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.FlexMap;
using C1.Win.Interop;
using C1.Win.Map;

internal abstract class VisualItemRenderer
{
    /// <summary>
    /// Margin, Padding and Style are read from the owner on every call, so style changes apply on
    /// the next measure or render.
    /// </summary>
    readonly MapVisualItem _owner;

    protected abstract void RenderContent(MapRenderContext dc, RectangleF contentBounds);

    protected VisualItemRenderer(MapVisualItem owner)
    {
        _owner = owner;
    }

    public SizeF GetPreferredSize(MapRenderContext dc, SizeF availableSize)
    {
        Padding margin = _owner.Margin;
        Padding padding = _owner.Padding;
        Border border = _owner.Style.Border;
        // Only half of each border width is counted. Example: margins 4+4, padding 2+2, left and
        // right borders 2 each give 8+4+1+1 = 14.
        float marginH = margin.Horizontal + padding.Horizontal + border.Left.Width / 2.0f + border.Right.Width / 2.0f;
        float marginV = margin.Vertical + padding.Vertical + border.Top.Width / 2.0f + border.Bottom.Width / 2.0f;
        // Clamped at zero so MeasureContent never receives a negative size.
        float availableWidth = Math.Max(0.0F, availableSize.Width - marginH);
        float availableHeight = Math.Max(0.0F, availableSize.Height - marginV);

        SizeF cs = MeasureContent(dc, new SizeF(availableWidth, availableHeight));
        // Capped at the available size: with 100 available, content 90 and marginH 14, the result
        // is 100, not 104.
        float width = Math.Min(cs.Width + marginH, availableSize.Width);
        float height = Math.Min(cs.Height + marginV, availableSize.Height);

        return new SizeF(width, height);
    }

    protected virtual SizeF MeasureContent(MapRenderContext dc, SizeF availableSize)
    {
        // By default the content takes all the space it is offered.
        return availableSize;
    }

    public virtual void Render(MapRenderContext dc, LayoutBounds args)
    {
        RectangleF bounds = args.VisibleArea;
        if (bounds.Width <= 0.0F || bounds.Height <= 0.0F)
            return;

        if (!StyleHelper.IsTransparentBackground(_owner.Style))
        {
            using (Brush brush = StyleHelper.CreateBackgroundBrush(_owner.Style, bounds, 1))
            {
                using (GraphicsPath path = BorderPathBuilder.CreateFillPath(_owner.Style, bounds, dc.RightToLeft))
                    dc.Graphics.FillPath(brush, path);
            }
        }

        if (StyleHelper.HasBorder(_owner.Style))
            BorderPathBuilder.DrawBorder(dc.Graphics, _owner.Style, bounds, dc.RightToLeft);

        // Content is clipped to both the anchor rectangle and the border outline, so it cannot
        // paint past a shaped border.
        RectangleF ccr = args.Anchor;
        if (ccr.Width > 0.0F && ccr.Height > 0.0F)
        {
            // The saved state is restored in the finally block, so these clips do not leak into
            // later drawing, even if content rendering throws.
            GraphicsState state = dc.Graphics.Save();
            try
            {
                dc.Graphics.IntersectClip(ccr);
                using (GraphicsPath path = BorderPathBuilder.CreateOutlinePath(_owner.Style, bounds, dc.RightToLeft))
                using (Region clipRegion = new Region(path))
                {
                    dc.Graphics.IntersectClip(clipRegion);
                }
                RenderContent(dc, ccr);
            }
            finally
            {
                dc.Graphics.Restore(state);
            }
        }
    }

    protected RectangleF InsetByMargin(RectangleF box, bool rightToLeft)
    {
        return StyleHelper.Reduce(box, _owner.Margin, rightToLeft);
    }

    protected RectangleF InsetByBorderAndPadding(RectangleF box, bool rightToLeft)
    {
        Border border = _owner.Style.Border;
        RectangleF bb = StyleHelper.Reduce(box, border.Left.Width / 2.0f, border.Top.Width / 2.0f, border.Right.Width / 2.0f, border.Bottom.Width / 2.0f, rightToLeft);
        RectangleF cb = StyleHelper.Reduce(bb, _owner.Padding, rightToLeft);
        return cb;
    }
}

internal class FlexMapRenderer : VisualItemRenderer
{
    readonly C1Map _owner;
    readonly C1FlexMap _flexMap;

    public FlexMapRenderer(C1Map owner)
        : base(owner.Viewport)
    {
        _owner = owner;
        bool rightToLeft = owner.RightToLeft == RightToLeft.Yes;
        // Applies the same insets as Render's layout to get the starting content bounds;
        // RenderContent replaces them when the anchor differs.
        RectangleF mapBounds = StyleHelper.Reduce(_owner.ClientRectangle, _owner.Padding, rightToLeft);
        RectangleF viewportMB = InsetByMargin(mapBounds, rightToLeft);
        RectangleF viewportCB = InsetByBorderAndPadding(viewportMB, rightToLeft);

        _flexMap = new FlexMapBuilder(_owner).CreateFlexMap(viewportCB);
    }

    internal C1FlexMap FlexMap
    {
        get { return _flexMap; }
    }

    protected override void RenderContent(MapRenderContext dc, RectangleF contentBounds)
    {
        if (_flexMap.ViewportBounds != contentBounds)
        {
            _flexMap.ViewportBounds = contentBounds;
            _flexMap.SetFullRepaint();
        }
        SynchronizeCaches();
        // A full repaint is requested on every render, whether or not the bounds changed.
        _flexMap.SetFullRepaint();
        _flexMap.Render((IMapDevice)dc.Host);
    }

    void SynchronizeCaches()
    {
        foreach (IMapLayer layer in _flexMap.Layers)
        {
            VirtualLayer vl = layer.Tag as VirtualLayer;
            // Only layers tagged with a VirtualLayer are synced; a true result marks that layer
            // for a full repaint.
            if (vl != null && vl.TileProvider.Sync(_flexMap, layer as VectorLayer))
            {
                _flexMap.SetFullRepaint(layer);
            }
        }
    }
}
