// In no part: the picture of a Windows Forms control that 015's input fragment (GetWindowImage, the form field drawn
// as the control looks) and 519's RenderImage (CaptureFromControl, an image object showing a control, turned by its
// style's text angle) draw. The control paints itself (WM_PRINT, through Control.DrawToBitmap) into a bitmap of its
// size at the reference device's resolution. Written from those callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        /// <summary>The control as it paints itself; null for a control of no size. <paramref name="dc"/> gives the
        /// resolution (the screen's where zero); <paramref name="nonClient"/> keeps the frame (else only the
        /// client area is kept), <paramref name="client"/> false leaves the control's background only.</summary>
        public static Image GetWindowImage(Control control, IntPtr dc, bool nonClient, bool client, bool children)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));
            if (control.Width <= 0 || control.Height <= 0)
                return null;
            Bitmap whole = new Bitmap(control.Width, control.Height);
            using (Graphics g = dc != IntPtr.Zero ? Graphics.FromHdc(dc) : null)
            {
                if (g != null)
                    whole.SetResolution(g.DpiX, g.DpiY);
            }
            if (client)
            {
                control.DrawToBitmap(whole, new Rectangle(0, 0, control.Width, control.Height));
            }
            else
            {
                using (Graphics g = Graphics.FromImage(whole))
                    g.Clear(control.BackColor);
            }
            if (nonClient)
                return whole;
            // only the client area: the frame's width is where the client area starts on the screen
            Rectangle clientRect = control.RectangleToScreen(control.ClientRectangle);
            Point origin = control.Parent != null ? control.Parent.PointToScreen(control.Location) : control.PointToScreen(Point.Empty);
            Rectangle area = new Rectangle(Math.Max(0, clientRect.X - origin.X), Math.Max(0, clientRect.Y - origin.Y),
                control.ClientSize.Width, control.ClientSize.Height);
            area.Intersect(new Rectangle(Point.Empty, whole.Size));
            if (area.Width <= 0 || area.Height <= 0 || area.Size == whole.Size)
                return whole;
            Bitmap part = whole.Clone(area, whole.PixelFormat);
            whole.Dispose();
            return part;
        }

        /// <summary>The control's picture (GetWindowImage) turned by <paramref name="angle"/> degrees
        /// counter-clockwise, on a bitmap large enough for the turned picture.</summary>
        public static Image CaptureFromControl(Control control, IntPtr dc, float angle, bool client, bool children)
        {
            Image image = GetWindowImage(control, dc, true, client, children);
            if (image == null)
                return null;
            float a = angle % 360f;
            if (a < 0)
                a += 360f;
            if (a == 0f)
                return image;
            double rad = a * Math.PI / 180.0;
            double cos = Math.Abs(Math.Cos(rad)), sin = Math.Abs(Math.Sin(rad));
            int w = (int)Math.Ceiling(image.Width * cos + image.Height * sin);
            int h = (int)Math.Ceiling(image.Width * sin + image.Height * cos);
            Bitmap turned = new Bitmap(Math.Max(1, w), Math.Max(1, h));
            turned.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics g = Graphics.FromImage(turned))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.TranslateTransform(w / 2f, h / 2f);
                g.RotateTransform(-a);
                g.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
            }
            image.Dispose();
            return turned;
        }
    }
}
