// In no part: what 519's RenderGraphics and RenderImage call to draw or capture without a document, written from
// their callers: C1PrintDocument.GetReferenceGraphicsPool (a Graphics on the process's measurement device, the
// printer it measures with or the screen, for a graphics object drawn with no document; the caller disposes it,
// the shared measurement holder stays) and GraphicsUtils.CaptureFromControl (a control's look as an image, turned
// by its style's angle). Compiled only with -p:TryCore=1.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>A Graphics of its own on the measurement device (the screen where the measuring printer gives
        /// no device context), which the caller disposes.</summary>
        internal static GraphicsHolder GetReferenceGraphicsPool()
        {
            EnsureMeasurementDeviceCreated();
            GraphicsHolder holder = null;
            if (s_MeasurementDevice == MeasurementDeviceEnum.Printer)
                holder = FromPrinter(s_MeasurementPrinterName);
            return holder ?? GraphicsHolder.FromScreen();
        }
    }

    internal static partial class GraphicsUtils
    {
        /// <summary>The control drawn into a bitmap (at the resolution of <paramref name="hdc"/>, the screen's
        /// where it is zero), turned by <paramref name="angle"/> degrees; null where the control cannot draw.
        /// <paramref name="createHandle"/>: a control with no window yet gets one to draw; <paramref name="wholeControl"/>:
        /// its whole bounds, else its client area only.</summary>
        internal static Image CaptureFromControl(Control control, IntPtr hdc, float angle, bool createHandle, bool wholeControl)
        {
            if (control == null)
                return null;
            if (!control.IsHandleCreated && !createHandle)
                return null;
            Size size = wholeControl ? control.Size : control.ClientSize;
            if (size.Width <= 0 || size.Height <= 0)
                return null;

            float dpiX = ScreenDpiX, dpiY = ScreenDpiY;
            if (hdc != IntPtr.Zero)
            {
                using (Graphics g = Graphics.FromHdc(hdc))
                {
                    dpiX = g.DpiX;
                    dpiY = g.DpiY;
                }
            }

            if (createHandle && !control.IsHandleCreated)
            {
                IntPtr handle = control.Handle; // made on first reading
            }
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            try
            {
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
                if (!wholeControl && control.IsHandleCreated)
                {
                    // the client area's place within the window: its origin on the screen less the window's
                    Point client = control.PointToScreen(Point.Empty);
                    Point window = control.Parent != null ? control.Parent.PointToScreen(control.Location) : control.Location;
                    Rectangle area = new Rectangle(client.X - window.X, client.Y - window.Y, size.Width, size.Height);
                    area.Intersect(new Rectangle(Point.Empty, bitmap.Size));
                    if (area.Width > 0 && area.Height > 0 && area.Size != bitmap.Size)
                    {
                        Bitmap part = bitmap.Clone(area, bitmap.PixelFormat);
                        bitmap.Dispose();
                        bitmap = part;
                    }
                }
            }
            catch (Exception)
            {
                bitmap.Dispose();
                return null;
            }
            bitmap.SetResolution(dpiX, dpiY);
            return RotateImage(bitmap, angle);
        }

        /// <summary>The bitmap turned counter-clockwise by <paramref name="angle"/> degrees (a new one, the given
        /// one disposed, unless the angle is a whole turn), on a transparent ground as large as the turned
        /// bounds.</summary>
        private static Bitmap RotateImage(Bitmap bitmap, float angle)
        {
            float a = angle % 360f;
            if (a < 0)
                a += 360f;
            if (a < 0.01f || a > 359.99f)
                return bitmap;
            if (Math.Abs(a - 90f) < 0.01f || Math.Abs(a - 180f) < 0.01f || Math.Abs(a - 270f) < 0.01f)
            {
                // counter-clockwise turns are GDI+'s clockwise ones the other way round
                bitmap.RotateFlip(Math.Abs(a - 90f) < 0.01f ? RotateFlipType.Rotate270FlipNone
                    : Math.Abs(a - 180f) < 0.01f ? RotateFlipType.Rotate180FlipNone : RotateFlipType.Rotate90FlipNone);
                return bitmap;
            }
            double r = a * Math.PI / 180.0;
            double cos = Math.Abs(Math.Cos(r)), sin = Math.Abs(Math.Sin(r));
            int w = (int)Math.Ceiling(bitmap.Width * cos + bitmap.Height * sin);
            int h = (int)Math.Ceiling(bitmap.Width * sin + bitmap.Height * cos);
            Bitmap turned = new Bitmap(w, h);
            turned.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
            using (Graphics g = Graphics.FromImage(turned))
            {
                g.Clear(Color.Transparent);
                g.TranslateTransform(w / 2f, h / 2f);
                g.RotateTransform(-a);
                g.DrawImage(bitmap, -bitmap.Width / 2f, -bitmap.Height / 2f, bitmap.Width, bitmap.Height);
            }
            bitmap.Dispose();
            return turned;
        }
    }
}
