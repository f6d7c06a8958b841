/*
 * A Label that, outside design mode, is created as a bordered, topmost popup tool window and lets
 * mouse hit tests pass through it, so it floats over other windows without taking clicks. When it
 * is shown under a topmost form, it is also raised to the top of the window order.
 */
namespace C1.Win.BrateTra.Util.BaseControls
{
    using C1.Win.BrateTra.Util;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    internal class OverlayLabel : Label
    {
        private const int WS_POPUP = unchecked((int)0x80000000);
        private const int WS_BORDER = 0x00800000;
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WM_NCHITTEST = 0x0084;
        private const int HTTRANSPARENT = -1;

        [DllImport("USER32.DLL")]
        internal static extern IntPtr BringWindowToTop(IntPtr hWnd);

        internal OverlayLabel() {}

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams createParams = base.CreateParams;
                // In the designer the base parameters are kept, so the label behaves as an
                // ordinary child label there.
                if (!DesignMode)
                {
                    createParams.Style = WS_POPUP | WS_BORDER;
                    createParams.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
                }
                return createParams;
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Answering HTTRANSPARENT makes the system send the mouse input to the window
            // underneath it in the same thread.
            if (m.Msg == WM_NCHITTEST)
            {
                m.Result = (IntPtr)HTTRANSPARENT;
                return;
            }
            base.WndProc(ref m);

        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                Form form = TopLevelControl as Form;
                if ((form != null) && form.TopMost)
                {
                    // Any exception from the native call is ignored.
                    try
                    {
                        BringWindowToTop(Handle);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
