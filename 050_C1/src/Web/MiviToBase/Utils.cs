/*
 * Shared helpers for the web chart code. They encode images to bytes or JPEG files, approximate
 * pie slices, ring sectors and elliptic arcs as point polygons, convert web Unit values to pixels
 * at 96 DPI, and draw rounded rectangles. The polygon builders work in integer degrees, step along
 * the arc in minAngle increments and truncate coordinates with AsInt. For ellipses, convertAngle
 * turns a direction angle into the parametric angle on the stretched circle, so sample points fall
 * in the requested direction.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web.UI.WebControls;

namespace C1.Web.MiviToBase
{
    class Utils
    {
        /// <summary>
        /// Multiplying converts between units, e.g. 90 * toRadian = π/2 and π * toDegree = 180.
        /// </summary>
        public static double toRadian = Math.PI / 180;
        public static double toDegree = 180 / Math.PI;

        /// <summary>
        /// returns the image encoded in the given format
        /// </summary>
        /// <returns></returns>
        public static void SaveImage(System.Drawing.Image img, ref byte[] bts, ImageFormat imgfmt, int quality)
        {
            // Clearing bts first means it stays null if encoding throws.
            bts = null;
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                // Only JPEG gets a quality parameter. Other formats are saved with the encoder's
                // default settings.
                if (imgfmt.Equals(ImageFormat.Jpeg))
                {
					EncoderParameters ep = new EncoderParameters(1);
                    ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                    img.Save(ms, GetEncoderInfo("image/jpeg"), ep);
                }
                else
                {
                    img.Save(ms, imgfmt);
                }
                ms.Seek(0, SeekOrigin.Begin);
                int len = (int)ms.Length;
                byte[] buffer = new byte[len];
                ms.Read(buffer, 0, len);
                ms.Close();
                // Set to null after closing so the finally block does not close it again. The
                // finally block closes the stream only when an exception left it open.
                ms = null;
                bts = buffer;
            }
            finally
            {
                if (ms != null)
                    ms.Close();
            }

        }

        /// <summary>
        /// it writes converted to jpg image on file fn.
        /// </summary>
        /// <param name="img"></param>
        /// <param name="fn"></param>
        public static void SaveJpeg(System.Drawing.Image img, string fn, int quality)
        {
			EncoderParameters ep = new EncoderParameters(1);
            ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            img.Save(fn, GetEncoderInfo("image/jpeg"), ep);

        }
        /// <summary>
        /// returns the encoder for the given mime type
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return (encoders[j]);
            }
            return (null);
        }

        public static bool IsEmpty(string s)
        {
            return s == null || s.Length == 0;
        }
        /// <summary>
        /// The 96 DPI basis for every physical unit in UnitToPixel.
        /// </summary>
        static double DefaultScreenDPI = 96;
        public static Point[] PieToPolygon(Point center,
            int angle1,
            int angle2,
            int radius)
        {
            // Defaults to a 15-degree step and innerRad -1, which gives a solid slice that
            // includes the center point.
            return Utils.PieToPolygon(center, angle1, angle2, radius, radius, 15, -1);
        }

        public static Point[] PieToPolygon(Point center,
            int angle1,
            int angle2,
            int radius, int radiusy)
        {
            return Utils.PieToPolygon(center, angle1, angle2, radius, radiusy, 15, -1);
        }

        public static Point[] PieToPolygon(Point center,
            int angle1,
            int angle2,
            int radius, int radiusy, int innerRad)
        {
            return Utils.PieToPolygon(center, angle1, angle2, radius, radiusy, 15, innerRad);
        }

        public static Point[] PieToPolygon(Point center,
            int angle1,
            int angle2,
            int radius, int radiusy, int minAngle, int innerRad)
        {
            // Builds the outline of a slice of an ellipse, or of a ring sector when 0 < innerRad <
            // radius. The array holds k + ax points, where k is the number of steps and ax adds 2
            // for a partial slice or 1 for a full circle.
            if (minAngle <= 0)
                throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Minimal angle should be positive"));

            bool full = false;
            int ax = 2;
            int irady = innerRad;
            // Any nonzero multiple of 360 is a full circle, e.g. 0..360 or 90..450. A full circle
            // needs no center or closing point, which is why ax drops to 1.
            if (angle2 != angle1 && ((angle2 - angle1) % 360 == 0))
            {
                angle1 = 0;
                angle2 = 360;
                full = true;
                ax = 1;
            }
            else
                if (angle2 < angle1)
                {
                    int t = angle2;
                    angle2 = angle1;
                    angle1 = t;
                }
            if (!full)
                angle2 = angle1 + (angle2 - angle1) % 360;

            // Example: 0..90 with minAngle 15 gives k = 6. A solid slice then has 8 slots: the
            // center plus outer points at 0, 15, ... 90.
            int k = (angle2 - angle1) / minAngle;
            if (k == 0)
                k = 1;
            // A ring stores the outer arc forward at the front and the inner arc backward at the
            // back, so it needs twice the slots. delta is doubled later to keep the same angular
            // step.
            if (innerRad < radius && innerRad > 0)
                k = k + k;
            Point[] points = (Point[])Array.CreateInstance(typeof(Point), k + ax);
            double delta = (angle2 - angle1) / (double)k;
            int ix = 0;
            // The center is included only for a partial slice with innerRad negative or greater
            // than radius. With innerRad 0 or equal to radius, the slice is just the outer arc.
            if (!full)
                if (innerRad > radius || innerRad < 0)
                {
                    points[0] = center;
                    ix = 1;
                }
            // For an ellipse, both ends are converted to parametric angles and the inner y radius
            // is scaled in proportion. For example, radius 200 and radiusy 100 give b = 2, and a
            // 45-degree end becomes atan(2) ≈ 63 degrees. delta is then recomputed with a floor of
            // 1 degree.
            if (radius != radiusy)
            {
                double b = radius / (double)radiusy;
                irady = Utils.AsInt((innerRad * radiusy) / (double)radius);
                angle1 = Utils.AsInt(Utils.convertAngle(angle1 * Utils.toRadian, b) * Utils.toDegree);
                angle2 = Utils.AsInt(Utils.convertAngle(angle2 * Utils.toRadian, b) * Utils.toDegree);
                // A converted end below the converted start means the sweep crosses 0, so 360 is
                // added.
                if (angle2 < angle1)
                    angle2 += 360;
                delta = (angle2 - angle1) / (double)k;
                if (delta < 1)
                    delta = 1;
            }
            if (innerRad < radius && innerRad > 0)
                delta = delta + delta;

            for (double ii = angle1; ii <= angle2; ii += delta)
            {
                // Guards against floating-point stepping producing more samples than the array has
                // slots.
                if (ix >= points.Length)
                    break;
                points[ix].X = center.X + Utils.AsInt(radius * Math.Cos(ii * Utils.toRadian));
                points[ix].Y = center.Y + Utils.AsInt(radiusy * Math.Sin(ii * Utils.toRadian));
                if (innerRad < radius && innerRad > 0)
                {
                    // The inner point for the same angle mirrors the outer point from the end of
                    // the array. Reading the array in order therefore goes out along the outer arc
                    // and back along the inner one.
                    int iy = points.Length - 1 - ix;
                    points[iy].X = center.X + Utils.AsInt(innerRad * Math.Cos(ii * Utils.toRadian));
                    points[iy].Y = center.Y + Utils.AsInt(irady * Math.Sin(ii * Utils.toRadian));
                }
                ix++;
            }
            // If stepping stopped one slot short because the last step overshot angle2, the final
            // slot gets the exact end point.
            if (ix == points.Length - 1)
            {
                points[ix].X = center.X + Utils.AsInt(radius * Math.Cos(angle2 * Utils.toRadian));
                points[ix].Y = center.Y + Utils.AsInt(radiusy * Math.Sin(angle2 * Utils.toRadian));
            }
            if (innerRad < radius && innerRad > 0)
            {
                // The two middle slots are rewritten with the outer and inner end points, so the
                // ring outline turns exactly at angle2. For example, a 14-slot ring rewrites slots
                // 6 and 7.
                int ix1 = points.Length / 2 - 1;
                points[ix1].X = center.X + Utils.AsInt(radius * Math.Cos(angle2 * Utils.toRadian));
                points[ix1].Y = center.Y + Utils.AsInt(radiusy * Math.Sin(angle2 * Utils.toRadian));
                ix1++;
                points[ix1].X = center.X + Utils.AsInt(innerRad * Math.Cos(angle2 * Utils.toRadian));
                points[ix1].Y = center.Y + Utils.AsInt(irady * Math.Sin(angle2 * Utils.toRadian));
            }
            return points;
        }

        /// <summary>
        /// Normalizes the angle to [0, 2π]. Math.Atan only returns (-π/2, π/2), so π is added for
        /// the second and third quadrants and negative results are wrapped into [0, 2π).
        /// </summary>
        private static double convertAngle(double angle, double k)
        {
            // convert to [0, 2*Pi]
            for (; angle < 0; angle += Math.PI * 2) { }
            for (; angle > Math.PI * 2; angle -= Math.PI * 2) { }
            double d = Math.Atan(k * Math.Tan(angle));
            if (angle > Math.PI / 2 && angle <= 3 * Math.PI / 2)
                d += Math.PI;
            if (d < 0)
                d += Math.PI * 2;
            return d;
        }

        /// <summary>
        /// Truncates toward zero, e.g. 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        public static int AsInt(float fval)
        {
            return (int)fval;
        }

        public static int AsInt(double fval)
        {
            return (int)fval;
        }

        /// <summary>
        /// Builds the n-th 45-degree sector of a ring between radii r1 and r2, with X from cosine
        /// and Y from sine. For example, with minAngle 15, k becomes 4 and the array has 8 slots; n
        /// = 1 samples 45, 60, 75 and 90 degrees. The r1 points go forward from slot 0, and the r2
        /// points go backward from the last slot.
        /// </summary>
        public static Point[] RingToPolygon(Point center, int r1, int r2, int minAngle, int n)
        {
            if (minAngle <= 0)
                throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Minimal angle should be positive"));
            int k = 45 / minAngle;
            double delta = 45.0 / k;
            k++;
            Point[] points1 = (Point[])Array.CreateInstance(typeof(Point), 2 * k);
            int jx = 0;
            int st = n * 45;
            int end = st + 45;
            for (double ii = st; ii <= end; ii += delta)
            {
                // Skips any extra samples past k, which can come from floating-point stepping.
                if (jx >= k)
                    continue;

                double x = Math.Sin(ii * Utils.toRadian);
                double y = Math.Cos(ii * Utils.toRadian);

                points1[jx].X = center.X + Utils.AsInt(r1 * y);
                points1[jx].Y = center.Y + Utils.AsInt(r1 * x);

                points1[2 * k - jx - 1].X = center.X + Utils.AsInt(r2 * y);
                points1[2 * k - jx - 1].Y = center.Y + Utils.AsInt(r2 * x);

                jx++;
            }
            // The last r1 slot and the first r2 slot are then overwritten with points at end − 1
            // degrees.
            double x1 = Math.Sin((end - 1) * Utils.toRadian);
            double y1 = Math.Cos((end - 1) * Utils.toRadian);
            points1[k - 1].X = center.X + Utils.AsInt(r1 * y1);
            points1[k - 1].Y = center.Y + Utils.AsInt(r1 * x1);
            points1[k].X = center.X + Utils.AsInt(r2 * y1);
            points1[k].Y = center.Y + Utils.AsInt(r2 * x1);

            return points1;
        }

        /// <summary>
        /// Converts a Unit value using fixed factors and rounds to the nearest pixel. For example,
        /// 12pt gives 12 * 96 / 72 = 16, 1in gives 96, and 50% gives 320 because percentages are
        /// taken of 640. Pixel values pass unchanged.
        /// </summary>
        public static int UnitToPixel(Unit val)
        {
            double a = val.Value;
            switch (val.Type)
            {
                case UnitType.Cm:
                    a *= DefaultScreenDPI / 2.54;
                    break;
                case UnitType.Em:
                    a *= 16.0;
                    break;
                case UnitType.Ex:
                    a *= 8.0;
                    break;
                case UnitType.Inch:
                    a *= DefaultScreenDPI;
                    break;
                case UnitType.Mm:
                    a *= DefaultScreenDPI / 25.4;
                    break;
                case UnitType.Percentage:
                    a *= 6.4;
                    break;
                case UnitType.Pica:
                    a *= DefaultScreenDPI / 6.0;
                    break;
                case UnitType.Point:
                    a *= DefaultScreenDPI / 72.0;
                    break;
                case UnitType.Pixel:
                    break;
            }
            return (int)Math.Round(a);
        }

        /// <summary>
        /// Traces four quarter arcs of diameter 2r, joined by straight edges, clockwise from the
        /// top-left corner. Antialiasing is switched on only for this drawing and the previous mode
        /// is restored afterwards. A null brush skips the fill and a null pen skips the outline.
        /// </summary>
        public static void DrawRoundRectangle(Graphics g, Brush brush, Pen pen,RectangleF rect, int r)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                int dia = r * 2;
                path.AddArc(rect.Left, rect.Top, dia, dia, 180, 90);
                path.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
                path.AddArc(rect.Right - dia, rect.Top, dia, dia, 270, 90);
                path.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
                path.AddArc(rect.Right - dia, rect.Bottom - dia, dia, dia, 0, 90);
                path.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
                path.AddArc(rect.Left, rect.Bottom - dia, dia, dia, 90, 90);
                path.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);
                SmoothingMode ss = g.SmoothingMode;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                if( brush!=null )
                    g.FillPath(brush, path);
                if(pen!=null)
                    g.DrawPath(pen, path);
                g.SmoothingMode = ss;
            }
        }
    }
}
