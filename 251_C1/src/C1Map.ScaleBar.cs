/*
 * Draws a distance scale bar with a metric ruler, an imperial ruler, or both, each with its label.
 * MeasureContent asks for at most 100x36. RenderContent returns early if neither ruler is shown,
 * and hides the item if the bounds are too small. Otherwise it writes a pixel range into the map's
 * DistanceScale, asks it to update, and then reads back the metric and imperial lengths and
 * labels. GetPath turns those lengths into one polygon plus a ruler rectangle and label
 * rectangles, and mirrors them all for right-to-left layout. The polygon is then filled inside its
 * own clip, stroked, and labelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using C1.Win.Map;

[SuppressMessage("ReSharper", "ArrangeThisQualifier")]
internal class DistanceScaleRenderer : VisualItemRenderer
{
    /// <summary>
    /// The minimum width needed to draw anything; it is also passed as the scale's MinPixels.
    /// </summary>
    const float _mw = 20.0f;
    /// <summary>
    /// The largest content width; it also caps the scale's MaxPixels.
    /// </summary>
    const float _cw = 100.0f;
    /// <summary>
    /// The content height asked for, and the least height at which the bar is still drawn.
    /// </summary>
    const float _my = 36.0f;
    private readonly MapDistanceScale _mapDistanceScale;
    /// <summary>
    /// The map whose DistanceScale is updated with pixel limits on each render and which supplies
    /// the ruler lengths and labels.
    /// </summary>
    private readonly C1.FlexMap.C1FlexMap _layer;

    public DistanceScaleRenderer(MapDistanceScale scale, C1.FlexMap.C1FlexMap layer)
        : base(scale)
    {
        _mapDistanceScale = scale;
        _layer = layer;
    }
    protected override SizeF MeasureContent(MapRenderContext args, SizeF proposedSize)
    {
        SizeF size = new SizeF(Math.Min(proposedSize.Width, _cw), Math.Min(proposedSize.Height, _my));

        return size;
    }
    protected override void RenderContent(MapRenderContext args, RectangleF renderBounds)
    {
        if (!_mapDistanceScale.ShowMetric && !_mapDistanceScale.ShowImperial)
        {
            return;
        }

        // This class never sets Visible back to true once it hides the item here.
        if (renderBounds.Width < _mw || renderBounds.Height < _my)
        {
            _mapDistanceScale.Renderer.Visible = false;
            return;
        }

        // compute visible region width
        int w = _mapDistanceScale.BarWidth;
        // The ruler may use the width minus four bar widths, capped at 100. With a width of 100
        // and a BarWidth of 4 that is 84; with a width of 200 it is min(192, 100) = 100.
        double avail = renderBounds.Width - 4 * w;
        _layer.DistanceScale.MaxPixels = Math.Min(avail, _cw);
        _layer.DistanceScale.MinPixels = _mw;
        // UpdateScale runs after both limits are set and before MetricPixels, ImperialPixels and
        // the labels are read below.
        _layer.DistanceScale.UpdateScale();

        Style distanceStyle = _mapDistanceScale.BarStyle;
        var isGeometricStyle = !StyleHelper.IsNoFill(distanceStyle);

        RectangleF ruler;
        RectangleF metric;
        RectangleF imperial;
        using (GraphicsPath path = GetPath(args, renderBounds, (float)_layer.DistanceScale.MetricPixels, (float)_layer.DistanceScale.ImperialPixels, w, _mapDistanceScale.ShowMetric, _mapDistanceScale.ShowImperial, isGeometricStyle, out ruler, out metric, out imperial))
        {
            // The fill must come first because the stroke is drawn on top of it afterwards.
            if (!StyleHelper.IsNoFill(distanceStyle))
            {
                // Must fill background before drawing border.
                #region Background

                GraphicsState s = args.Graphics.Save();
                try
                {
                    // Clipping to the polygon region and then filling the whole ruler rectangle
                    // paints only the bar shape. The saved state is restored in finally so that
                    // the clip does not affect the stroke or the text.
                    using (Region r = new Region(path))
                    {
                        args.Graphics.IntersectClip(r);

                        using (Brush backBrush = StyleHelper.GetForeColorBrush(distanceStyle, ruler, 1))
                        {
                            args.Graphics.FillRectangle(backBrush, ruler);
                        }
                    }
                }
                finally { args.Graphics.Restore(s); }

                #endregion
            }

            if (!StyleHelper.IsNoStroke(distanceStyle.Stroke))
            {
                using (Pen p = StyleHelper.GetPen(distanceStyle, 1))
                {
                    args.Graphics.DrawPath(p, path);
                }
            }

            // draw text
            using (Brush textBrush = new SolidBrush(distanceStyle.ForeColor))
            using (StringFormat format = StyleHelper.GetStringFormat(distanceStyle, args.RightToLeft))
            {
                // The metric label sits in the area above the bar, aligned to its bottom edge. The
                // imperial label is top-aligned below the bars when both are shown; when shown
                // alone, its area is above the bar, so it is bottom-aligned too.
                if (_mapDistanceScale.ShowMetric)
                {
                    format.LineAlignment = StringAlignment.Far;
                    string label = this._layer.DistanceScale.MetricLabel;
                    args.Graphics.DrawString(label, distanceStyle.Font, textBrush, metric, format);
                }
                if (_mapDistanceScale.ShowImperial)
                {
                    format.LineAlignment = _mapDistanceScale.ShowMetric ? StringAlignment.Near : StringAlignment.Far;
                    string label = this._layer.DistanceScale.ImperialLabel;
                    args.Graphics.DrawString(label, distanceStyle.Font, textBrush, imperial, format);
                }
            }
        }

    }
    /// <summary>
    /// Insets the bounds by one bar width on each side and vertically to a band 3*length high. For
    /// bounds 0,0,100,36 with a length of 4, the band is X 4, Y 12, W 92, H 12, which gives top 12,
    /// bottom 16, mbottom 20 and mtop 24 as y values, and left 4 and itop 8 as x values. iright and
    /// iright2 mark where the metric and imperial lengths end, and mright and mright2 are one bar
    /// width further on.
    /// </summary>
    private static GraphicsPath GetPath(MapRenderContext args, RectangleF bounds, float metric, float imperial, float length,
                                 bool drawMetric, bool drawImperial, bool drawBar,
                                 out RectangleF ruler, out RectangleF metricText, out RectangleF imperialText)
    {
        #region Initialization

        GraphicsPath path = new GraphicsPath();
        metricText = imperialText = ruler = RectangleF.Empty;

        RectangleF rect = bounds;
        rect.Inflate(-length, -(rect.Height - 3 * length) / 2);
        float top = rect.Top;
        float bottom = top + length;
        float mbottom = bottom + length;
        float mtop = mbottom + length;

        float left = rect.Left;
        float itop = left + length;
        float iright = itop + metric;
        float mright = iright + length;
        float iright2 = itop + imperial;
        float mright2 = iright2 + length;

        PointF[] pts = null;

        #endregion

        #region Shape with flag

        // The polygon is made of a left cap spanning the full band, a middle strip from bottom to
        // mbottom, a metric end tick rising to top, and an imperial end tick dropping to mtop.
        // When metric exceeds imperial, the strip ends at the metric tick and the imperial tick
        // hangs below it. Otherwise the strip runs on to the imperial end.
        if (drawMetric && drawImperial)
        {
            // draw shape with flag on the top
            bool imperialIsLonger = metric > imperial;
            List<PointF> lines = new List<PointF>();

            // start from top left
            lines.AddRange(new PointF[]
                {
                    new PointF(left, top),
                    new PointF(itop, top),
                    new PointF(itop, bottom),
                    new PointF(iright, bottom),
                    new PointF(iright, top), 
                    new PointF(mright, top), 
                });
            lines.AddRange(imperialIsLonger ? new[] { new PointF(mright, mbottom), new PointF(mright2, mbottom), }
                                            : new[] { new PointF(mright, bottom), new PointF(mright2, bottom), }
                           );
            lines.AddRange(new[]
                {
                    new PointF(mright2, mtop),
                    new PointF(iright2, mtop),
                    new PointF(iright2, mbottom),
                    new PointF(itop, mbottom),
                    new PointF(itop, mtop),
                    new PointF(left, mtop)
                });

            pts = lines.ToArray();

            ruler = new RectangleF(left, top, Math.Max(mright, mright2) - left, mtop - top);
            metricText = new RectangleF(itop, bounds.Top, iright - itop, bottom - bounds.Top);
            imperialText = new RectangleF(itop, mbottom, iright2 - itop, bounds.Bottom - mbottom);
        }
        else if (drawMetric)
        {
            // With one ruler the shape is only 2*length high, from top to mbottom. Shifting it
            // down by half a length centres it in the 3*length band, and its label goes above.
            top += length / 2;
            bottom += length / 2;
            mbottom += length / 2;

            pts = new[] { new PointF(left, top), 
                          new PointF(itop, top),
                           new PointF(itop, bottom),
                          new PointF(iright, bottom),
                          new PointF(iright, top), 
                          new PointF(mright, top),
                          new PointF(mright, mbottom), 
                          new PointF(left, mbottom)
                         };
            ruler = new RectangleF(left, top, mright - left, mbottom - top);
            metricText = new RectangleF(itop, bounds.Top, iright - itop, bottom - bounds.Top);
        }
        else if (drawImperial)
        {
            top += length / 2;
            bottom += length / 2;
            mbottom += length / 2;

            pts = new[] 
                 { new PointF(left, top), 
                   new PointF(itop, top),
                   new PointF(itop, bottom),
                   new PointF(iright2, bottom),
                   new PointF(iright2, top), 
                   new PointF(mright2, top),
                   new PointF(mright2, mbottom), 
                   new PointF(left, mbottom)
                 };
            ruler = new RectangleF(left, top, mright2 - left, mbottom - top);
            imperialText = new RectangleF(itop, bounds.Top, iright2 - itop, bottom - bounds.Top);
        }

        #endregion

        #region RtoL

        // If neither ruler is requested, pts stays null and the path comes back empty.
        if (args.RightToLeft)
        {
            ReverseCoord(pts, bounds);
            ruler = ReverseCoord(ruler, bounds);
            metricText = ReverseCoord(metricText, bounds);
            imperialText = ReverseCoord(imperialText, bounds);
        }

        #endregion

        if (pts != null)
        {
            path.AddPolygon(pts);
        }
        return path;
    }
    /// <summary>
    /// Mirrors each x across the box as right - x + left; in a box from 0 to 100, x = 8 becomes 92.
    /// </summary>
    private static void ReverseCoord(PointF[] pts, RectangleF box)
    {
        if (pts == null)
        {
            return;
        }

        float l1 = box.Left;
        float r1 = box.Right;
        for (int i = 0; i < pts.Length; i++)
        {
            PointF pt = pts[i];
            pt.X = r1 - pt.X + l1;
            pts[i] = pt;
        }
    }
    /// <summary>
    /// Also subtracts the width so that the mirrored rectangle keeps its extent. In a box from 0 to
    /// 100, X 8 with W 40 becomes X 52, so 8..48 maps to 52..92.
    /// </summary>
    private static RectangleF ReverseCoord(RectangleF rect, RectangleF box)
    {
        float l1 = box.Left;
        float r1 = box.Right;

        rect.X = r1 - rect.Left + l1 - rect.Width;
        return rect;
    }
}
