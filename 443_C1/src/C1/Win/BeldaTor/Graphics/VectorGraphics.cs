// Written for the vector export surfaces (TorveRexGraphics for PDF, C1HtmlGraphics for HTML's SVG), which PdfFilter and
// HtmlFilter draw pages on: what both share, the 96-dpi pixel space (device-independent pixels), the GDI+ graphics the
// paragraphs measure their text on at that resolution, a font's ascent in those pixels, the paths (built as GDI+ paths,
// C1GdiGraphics.GdiPath, and written as the format's operators) and the clip regions, each set until disposed.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Util
{
    internal abstract class VectorGraphics : C1Graphics, IC1TextMeasurementContext
    {
        readonly System.Drawing.Bitmap _measureBitmap = new System.Drawing.Bitmap(1, 1);
        readonly System.Drawing.Graphics _measure;

        protected VectorGraphics()
        {
            _measureBitmap.SetResolution(96, 96);
            _measure = System.Drawing.Graphics.FromImage(_measureBitmap);
            _measure.PageUnit = GraphicsUnit.Pixel;
        }

        public override double DpiX { get { return 96; } }
        public override double DpiY { get { return 96; } }

        object IC1TextMeasurementContext.Handle { get { return _measure; } }
        double IC1TextMeasurementContext.ToPixels(double value) { return value * 96 / 1440; }
        double IC1TextMeasurementContext.FromPixels(double value) { return value * 1440 / 96; }

        /// <summary>The font's size in pixels.</summary>
        protected static double SizePx(System.Drawing.Font font)
        {
            return font.SizeInPoints * 96 / 72;
        }

        /// <summary>The font's ascent in pixels: the baseline of a line lies this far below its top.</summary>
        protected static double AscentPx(System.Drawing.Font font)
        {
            var ff = font.FontFamily;
            return SizePx(font) * ff.GetCellAscent(font.Style) / ff.GetEmHeight(font.Style);
        }

        protected static GraphicsPath PathOf(IPath path)
        {
            var p = path as C1GdiGraphics.GdiPath;
            if (p == null)
                throw new ArgumentException("The path was not made by this graphics.", nameof(path));
            return p.Path;
        }

        public override IPath CreatePath() { return new C1GdiGraphics.GdiPath(); }

        public override IClipRegion CreateClipRegion(Rect bounds) { return new VectorClip(bounds, null); }

        public override IClipRegion CreateClipRegion(IPath path) { return new VectorClip(default(Rect), (GraphicsPath)PathOf(path).Clone()); }

        public override IDisposable SetClip(IClipRegion clipRegion)
        {
            var c = clipRegion as VectorClip;
            if (c == null)
                throw new ArgumentException("The clip region was not made by this graphics.", nameof(clipRegion));
            BeginClip(c);
            return new ClipScope(this, c);
        }

        /// <summary>Writes the clip: what is drawn until <see cref="EndClip"/> shows only inside it.</summary>
        protected abstract void BeginClip(VectorClip clip);

        /// <summary>Ends the clip that the last <see cref="BeginClip"/> set.</summary>
        protected abstract void EndClip();

        /// <summary>A rectangle (Path null) or a path to clip to.</summary>
        protected sealed class VectorClip : IClipRegion
        {
            public readonly Rect Bounds;
            public readonly GraphicsPath Path;
            public VectorClip(Rect bounds, GraphicsPath path) { Bounds = bounds; Path = path; }
            public void Dispose() { if (Path != null) Path.Dispose(); }
        }

        sealed class ClipScope : IDisposable
        {
            VectorGraphics _owner;
            readonly VectorClip _clip;
            public ClipScope(VectorGraphics owner, VectorClip clip) { _owner = owner; _clip = clip; }

            public void Dispose()
            {
                if (_owner == null)
                    return;
                _owner.EndClip();
                _owner = null;
                _clip.Dispose();
            }
        }

        public override void Dispose()
        {
            _measure.Dispose();
            _measureBitmap.Dispose();
            base.Dispose();
        }
    }
}
