/*
 * Adapts the BeldaTor base graphics to a TorveRexDocument by overriding image drawing, clipping,
 * image creation and RTF drawing. C1Image instances get their own handling: they are decoded
 * through GDI+ and drawn straight onto the document, or rewrapped when created. Any other image
 * kind goes to the base class. Path and rectangle clip regions become point arrays. These pass
 * through the current transform when it isn't identity and then reach the document as a clip path.
 * RTF is drawn by RtfExportGraphics, which first renders it to an image.
 */
#region Using directives

using System;
using System.IO;
using System.ComponentModel;
using C1.Win.Pdf;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using C1.Util.DX;
using System.Drawing.Imaging;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Text;
using System.Numerics;
using Rect = C1.Interop.Rect;

#endregion

namespace C1.Win.BeldaTor.Util
{
    /// <summary>
    /// Provides an implementation of <see cref="BeldaTor.Util.C1Graphics"/> over a <see cref="C1.Win.Pdf.TorveRexDocument"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TorveRexGraphics : BeldaTor.Util.TorveRexGraphics
    {
        /// <summary>
        /// The document given to the constructor, kept so image draws can call it directly.
        /// </summary>
        C1.Win.Pdf.TorveRexDocument m_doc;

        [CLSCompliant(false)]
        public TorveRexGraphics(C1.Win.Pdf.TorveRexDocument pdf)
            : base(pdf)
        {
            m_doc = pdf;
        }

        protected override void InternalDrawImage(BeldaTor.Util.INativeImage image, Rect dstRect)
        {
            var c1image = image as C1Image;
            if (c1image != null)
            {
                // The draw sits between BeginTransform and EndTransform, and the decoded GDI+
                // image lives only for this one call.
                this.BeginTransform();
                using (var img = System.Drawing.Image.FromStream(c1image.Data))
                {
                    m_doc.DrawImage(img, dstRect.ToRectangleF());
                }
                this.EndTransform();
            }
            else
                base.InternalDrawImage(image, dstRect);
        }

        protected override void InternalSetClip(BeldaTor.Util.IClipRegion clipRegion)
        {
            if (clipRegion is BeldaTor.Util.TorveRexGraphics.PathClipRegion)
            {
                // The path's points are copied into a PointF array so they can be transformed in
                // place without touching the region's own path.
                var clip = ((BeldaTor.Util.TorveRexGraphics.PathClipRegion)clipRegion).Path;
                var points = new PointF[clip.Points.Length];
                for (int n = 0; n < points.Length; n++)
                {
                    var p = clip.Points[n];
                    points[n] = new PointF(p.X, p.Y);
                }
                // When a transform is set, the points are mapped through a GDI+ Matrix built from
                // the same six elements, with M31 and M32 as the offset.
                if (Matrix != System.Numerics.Matrix3x2.Identity)
                {
                    using (var mx = new System.Drawing.Drawing2D.Matrix(
                        Matrix.M11, Matrix.M12, Matrix.M21, Matrix.M22, Matrix.M31, Matrix.M32))
                    {
                        mx.TransformPoints(points);
                    }
                }
                m_pdf.ClipPath(points, clip.Types);
            }
            else if (clipRegion is BeldaTor.Util.TorveRexGraphics.RectClipRegion)
            {
                var rect = ((BeldaTor.Util.TorveRexGraphics.RectClipRegion)clipRegion).Bounds;
                // Five points trace the rectangle clockwise from the top-left and repeat it at the
                // end to close the outline, and the five type codes pair with them one for one.
                var types = new byte[] { 0, 1, 1, 1, 129 };
                var points = new PointF[5];
                points[0] = rect.TopLeft.ToPointF();
                points[1] = rect.TopRight.ToPointF();
                points[2] = rect.BottomRight.ToPointF();
                points[3] = rect.BottomLeft.ToPointF();
                points[4] = rect.TopLeft.ToPointF();
                if (Matrix != System.Numerics.Matrix3x2.Identity)
                {
                    using (var mx = new System.Drawing.Drawing2D.Matrix(
                        Matrix.M11, Matrix.M12, Matrix.M21, Matrix.M22, Matrix.M31, Matrix.M32))
                    {
                        mx.TransformPoints(points);
                    }
                }
                m_pdf.ClipPath(points, types);
            }
        }

        [CLSCompliant(false)]
        protected override BeldaTor.Util.INativeImage InternalCreateImage(GrapeCity.Documents.Drawing.IImage image)
        {
            // A C1Image is rewrapped in a new C1Image, and other images go to the base
            // implementation.
            var c1image = image as C1Image;
            if (c1image != null)
                return new C1Image((GrapeCity.Documents.Drawing.IImage)c1image);
            else
                return base.InternalCreateImage(image);
        }

        /// <summary>
        /// measurementGraphics must be a System.Drawing.Graphics, and the cast throws otherwise.
        /// </summary>
        public override void DrawRtf(object measurementGraphics, String rtf, Int32 firstCharIndex, Int32 length, Rect bounds, bool detectUrls, Color backColor)
        {
            RtfExportGraphics.RenderRtf(this, (System.Drawing.Graphics)measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls, backColor);
        }
    }
}
