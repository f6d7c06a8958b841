/*
 * Prints the owner's client area through an offscreen bitmap. A WM_PRINTCLIENT message that
 * carries a device context is sent on with a bitmap's DC, handled by the base, then copied to the
 * original target. RenderTo draws nothing and returns true.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class SpreadDrawToBitmapHelper : DrawToBitmapHelper
    {
        public const int WM_PRINTCLIENT = 0x0318;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PRINTCLIENT && m.WParam != IntPtr.Zero && Owner.Width > 0 && Owner.Height > 0)
            {
                IntPtr renderTarget = m.WParam;
                int w = Owner.Width;
                int h = Owner.Height;

                // The bitmap matches the owner's size, so the SRCCOPY copies exactly w by h pixels
                // to the target at 0,0.
                using (Bitmap bmp = new Bitmap(w, h))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        IntPtr hdc = g.GetHdc();
                        m.WParam = hdc;

                        base.WndProc(ref m);

                        Gdi32.BitBlt(renderTarget, 0, 0, w, h, hdc, 0, 0, TernaryRasterOperations.SRCCOPY);
                        // WParam is restored before the bitmap DC is released, so the message
                        // refers to the caller's DC again.
                        m.WParam = renderTarget;

                        g.ReleaseHdcInternal(hdc);
                    }
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        internal override bool RenderTo(System.Drawing.Graphics g, System.Drawing.Rectangle bounds)
        {
            return true;
        }
    }
}
