// In no part: a Windows Forms control's look as an image, which 015's input fragment (RenderInputFragment: a form
// field drawn as its control, parented to a shown form where the control needs one for WM_PRINT) and 519's
// RenderImage (an image taken from a control, turned by the style's text angle) draw. The control paints itself
// into the image's device context on WM_PRINT (its frame and background always, its client area and its child
// windows as asked), as 155's InnerTextBox answers it; with asMetafile the painting is recorded as an EMF+ metafile
// on the reference device (the screen where none is given). Compiled only with -p:TryCore=1.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Win32 = C1.Util.Win.Win32;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        private const int WM_PRINT = 0x0317;
        private const int PRF_CHILDREN = 0x10;
        private const int PRF_CLIENT = 0x04;
        private const int PRF_ERASEBKGND = 0x08;
        private const int PRF_NONCLIENT = 0x02;

        /// <summary>The control painted on WM_PRINT into a new image of its size (a bitmap, or a metafile on
        /// <paramref name="referenceDc"/>); null for a control of no size.</summary>
        public static Image GetWindowImage(Control control, IntPtr referenceDc, bool asMetafile, bool client, bool children)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            Size size = control.Size;
            if (size.Width <= 0 || size.Height <= 0)
                return null;
            int flags = PRF_NONCLIENT | PRF_ERASEBKGND | (client ? PRF_CLIENT : 0) | (children ? PRF_CHILDREN : 0);
            Image image;
            if (asMetafile)
            {
                Graphics screen = null;
                IntPtr dc = referenceDc;
                if (dc == IntPtr.Zero)
                {
                    screen = Graphics.FromHwnd(IntPtr.Zero);
                    dc = screen.GetHdc();
                }
                try
                {
                    image = new Metafile(dc, new Rectangle(Point.Empty, size), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                }
                finally
                {
                    if (screen != null)
                    {
                        screen.ReleaseHdc(dc);
                        screen.Dispose();
                    }
                }
            }
            else
                image = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(image))
            {
                IntPtr hdc = g.GetHdc();
                try
                {
                    Win32.SendMessage(control.Handle, WM_PRINT, hdc, (IntPtr)flags);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
            }
            return image;
        }

        /// <summary>The control's bitmap (as GetWindowImage), turned by <paramref name="angle"/> degrees
        /// counterclockwise (a text angle) within a bitmap that holds all of it.</summary>
        public static Image CaptureFromControl(Control control, IntPtr referenceDc, float angle, bool client, bool children)
        {
            Image image = GetWindowImage(control, referenceDc, false, client, children);
            if (image == null || angle % 360f == 0f)
                return image;
            using (image)
            {
                double radians = -angle * Math.PI / 180.0;
                double cos = Math.Abs(Math.Cos(radians)), sin = Math.Abs(Math.Sin(radians));
                int width = (int)Math.Ceiling(image.Width * cos + image.Height * sin);
                int height = (int)Math.Ceiling(image.Width * sin + image.Height * cos);
                Bitmap result = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
                using (Graphics g = Graphics.FromImage(result))
                {
                    g.TranslateTransform(result.Width / 2f, result.Height / 2f);
                    g.RotateTransform(-angle);
                    g.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
                }
                return result;
            }
        }
    }
}
