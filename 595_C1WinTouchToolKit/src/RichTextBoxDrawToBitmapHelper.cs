using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace C1.Win.TouchToolKit
{
#if !MOD_DRAWTOBITMAP

    internal class RichTextBoxDrawToBitmapHelper : DrawToBitmapHelper
    {
        System.Drawing.Graphics dx;
        public override Control Owner
        {
            get
            {
                return base.Owner;
            }
            set
            {
                dx = value.CreateGraphics();
                base.Owner = value;
            }
        }

        public RichTextBox RichTextBox
        {
            get
            {
                return _owner as RichTextBox;
            }
        }

        internal override bool RenderTo(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
        {
            float zoom = RichTextBox.ZoomFactor;
            graphics.FillRectangle(new SolidBrush(_owner.BackColor), bounds);
            if (bounds.Width <= 0 && bounds.Height <= 0)
                return true;
            if (RichTextBox.Multiline)
            {
                bounds.X ++;
                bounds.Width -= 4;
                if (RichTextBox.ShowSelectionMargin)
                {
                    bounds.X += 8;
                    bounds.Width -= 8;
                }
            }
            float width = bounds.Width / zoom;
            float height = bounds.Height / zoom;

            if (width < 1 || height < 1)
                return true;
            // Plus "Dual" otherwise only metafile is drawn and not bitmap.
            using (System.Drawing.Imaging.Metafile metafile = new System.Drawing.Imaging.Metafile(dx.GetHdc(),
                new System.Drawing.RectangleF(0, 0, width, height),
                System.Drawing.Imaging.MetafileFrameUnit.Pixel, System.Drawing.Imaging.EmfType.EmfPlusDual))
            {
                dx.ReleaseHdc();
                Render(graphics, bounds, width, height, metafile);
            }
            return true;
        }

        private void Render(Graphics targetGraphics, Rectangle targetRect, float width, float height, Image image)
        {
            using (var graph = Graphics.FromImage(image))
            {
                Render(graph, new RectangleF(0, 0, width, height));
            }
            targetGraphics.DrawImage(image, targetRect,
                0, 0, width, height, GraphicsUnit.Pixel);
        }

        void Render(System.Drawing.Graphics graphics, System.Drawing.Rectangle printRect)
        {
            Render(graphics, new RectangleF(printRect.X, printRect.Y, printRect.Width, printRect.Height));
        }

        void Render(System.Drawing.Graphics graphics, System.Drawing.RectangleF printRect)
        {
            const float CTWIPSPERINCH = 1440f;
            const float CXPIXPERINCH = 96f;

            Rectangle rect = System.Drawing.Rectangle.Empty;

            rect.X = (int)(printRect.X * CTWIPSPERINCH / CXPIXPERINCH);
            rect.Y = (int)(printRect.Y * CTWIPSPERINCH / CXPIXPERINCH);
            rect.Width = (int)(printRect.Width * CTWIPSPERINCH / CXPIXPERINCH);
            rect.Height = (int)(printRect.Height * CTWIPSPERINCH / CXPIXPERINCH);

            int marginw = rect.Width;
            if (RichTextBox.RightMargin != 0 && RichTextBox.Multiline)
                marginw = Math.Max(RichTextBox.RightMargin - 1, 7) * ((int)CTWIPSPERINCH / (int)CXPIXPERINCH);
            IntPtr hdc = graphics.GetHdc();
            try
            {
                TouchHelperRichedit32.FORMATRANGE fmtRange;
                fmtRange = new TouchHelperRichedit32.FORMATRANGE();
                fmtRange.hdc = hdc;
                fmtRange.hdcTarget = hdc;

                Point pt = new Point();
                TouchHelperRichedit32.SendMessage(new HandleRef(_owner, _owner.Handle),
                    TouchHelperRichedit32.EM_GETSCROLLPOS, IntPtr.Zero, ref pt);

                float zoom = RichTextBox.ZoomFactor;
                pt = Point.Round(new PointF(pt.X / zoom, pt.Y / zoom));    // this conversion is very important! - otherwise point values are round with ZoomFactor is not exactly 1

                fmtRange.rc = new TouchHelperRichedit32.RECT(
                        rect.X - pt.X * (int)CTWIPSPERINCH / (int)CXPIXPERINCH,
                        rect.Y - pt.Y * (int)CTWIPSPERINCH / (int)CXPIXPERINCH,
                        rect.X + marginw,
                        32767 // see http://msdn.microsoft.com/en-us/library/bb787984(VS.85).aspx
                        );

                fmtRange.rcPage = new TouchHelperRichedit32.RECT(rect);
                fmtRange.chrg.cpMin = 0;
                fmtRange.chrg.cpMax = -1;
                TouchHelperRichedit32.SendMessage(new HandleRef(_owner, _owner.Handle), TouchHelperRichedit32.EM_FORMATRANGE, new IntPtr(1), ref fmtRange);
                // Free up cached info
                TouchHelperRichedit32.SendMessage(new HandleRef(_owner, _owner.Handle), TouchHelperRichedit32.EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }
        }


        public override void Dispose()
        {
            if (dx != null)
                dx.Dispose();
            base.Dispose();
        }
    }
#endif
}
