// Written from 443's C1DXGraphics (src/C1/Win/BeldaTor/Graphics, the Direct2D surface): the members of the drawing
// surface's base that it overrides, which the GDI+ surface does not need. A line, rectangle or path of the
// document's LineStyle is drawn as the base's DashStyle form; the Internal* members are the clip and image work of a
// surface that keeps its own native clips and images (the Direct2D one); lengths convert to and from pixels (DIPs).
using System;
using System.Drawing;
using C1.Win.Interop;
using DashStyle = C1.Win.BeldaTor.DashStyle;

namespace C1.Win.BeldaTor.Util
{
    public abstract partial class C1Graphics
    {
        /// <summary>The handle that text is measured with (the Direct2D surface: its DirectWrite factory).</summary>
        protected virtual object GetTextMeasurementContextHandle() { return null; }

        protected virtual void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, LineStyle lineStyle)
        {
            DrawLine(x1, y1, x2, y2, lineColor, lineWidth, ToDashStyle(lineStyle));
        }

        /// <summary>Narrows the clip to a region of this surface until InternalRemoveClip.</summary>
        protected virtual void InternalSetClip(IClipRegion clipRegion) { throw new NotSupportedException("This surface keeps no native clips."); }

        protected virtual void InternalRemoveClip(IClipRegion clipRegion) { throw new NotSupportedException("This surface keeps no native clips."); }

        /// <summary>The surface's own form of an image, drawn by InternalDrawImage.</summary>
        protected virtual INativeImage InternalCreateImage(C1Image image) { throw new NotSupportedException("This surface keeps no native images."); }

        protected virtual void InternalDrawImage(INativeImage image, Rect dstRect) { throw new NotSupportedException("This surface keeps no native images."); }

        /// <summary>A length in the surface's pixels.</summary>
        public virtual double ToPixes(Unit unit) { return unit.Convert(UnitTypeEnum.Dip) * DpiX / 96; }

        /// <summary>Pixels as DIPs.</summary>
        public virtual double FromPixels(double value) { return value * 96 / DpiX; }

        /// <summary>The rectangle grown by half of each side's line width (where centred strokes reach).</summary>
        public virtual Rect InflateHalfLine(Rect rect, double left, double top, double right, double bottom) { return rect; }

        /// <summary>The rectangle shrunk by half of each side's line width.</summary>
        public virtual Rect DeflateHalfLine(Rect rect, double left, double top, double right, double bottom) { return rect; }

        public virtual void DrawRectangle(Rect bounds, Color color, double lineWidth, LineStyle style)
        {
            DrawRectangle(bounds, color, lineWidth, ToDashStyle(style));
        }

        public virtual void DrawPath(IPath path, Color color, double lineWidth, LineStyle style)
        {
            DrawPath(path, color, lineWidth, ToDashStyle(style));
        }

        /// <summary>The document's line style as the surface's dash style.</summary>
        public static DashStyle ToDashStyle(LineStyle style)
        {
            switch (style)
            {
                case LineStyle.Dash: return DashStyle.Dash;
                case LineStyle.Dot: return DashStyle.Dot;
                case LineStyle.DashDot: return DashStyle.DashDot;
                case LineStyle.DashDotDot: return DashStyle.DashDotDot;
                default: return DashStyle.Solid;
            }
        }

        /// <summary>A dash style as the document's line style (None and Custom: solid).</summary>
        public static LineStyle ToLineStyle(DashStyle style)
        {
            switch (style)
            {
                case DashStyle.Dash: return LineStyle.Dash;
                case DashStyle.Dot: return LineStyle.Dot;
                case DashStyle.DashDot: return LineStyle.DashDot;
                case DashStyle.DashDotDot: return LineStyle.DashDotDot;
                default: return LineStyle.Solid;
            }
        }
    }
}
