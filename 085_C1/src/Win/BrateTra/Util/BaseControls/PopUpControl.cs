using System;
using System.Runtime.InteropServices;

namespace C1.Win.BrateTra.Util.BaseControls
{
    /// <summary>
    /// The PopUpControl never receives input focus (it ignores the WM_MOUSEACTIVATE
    /// message), so if it overlaps the owner Form, it may disappear behind the
    /// owner Form when the user clicks on the owner Form to give it back the focus.
    /// OnVisibleChanged uses the native Win32 BringWindowToTop to avoid
    /// this problem.
    /// </summary>
    internal class PopUpControl : System.Windows.Forms.Label
    {
        internal PopUpControl()
        {
        }

        #region Win32 API

        [DllImport("USER32.DLL")]
        internal static extern System.IntPtr BringWindowToTop(System.IntPtr hWnd);
        
        #endregion

        #region CreateParams

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams cp = base.CreateParams;
                // In the designer the base styles are kept. Outside it, both style words are
                // replaced outright, not combined with the base values.
                if (!this.DesignMode)
                {
                    cp.Style = unchecked((int)(0x80000000) |    // WS_POPUP
                                         0x00800000);           // WS_BORDER
                    cp.ExStyle = 0x00000008 |                   // WS_EX_TOPMOST
                                 0x00000080;                    // WS_EX_TOOLWINDOW
                }
                return cp;
            }
        }

        #endregion

        #region WndProc

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The PopUpControl never receives input focus (it ignores the WM_MOUSEACTIVATE
            // message), so if it overlaps the owner Form, it may disappear behind the
            // owner Form when the user clicks on the owner Form to give it back the focus.
            const int WM_MOUSEACTIVATE = 0x0084;

            switch (m.Msg)
            {
                case WM_MOUSEACTIVATE:
                    // The call returns before base.WndProc, so the default handling never runs for
                    // this message.
                    m.Result = (System.IntPtr)(-1);
                    return;
            }

            base.WndProc(ref m);
        }

        #endregion

        #region OnVisibleChanged

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);

            // The window is raised only when it becomes visible and its form is TopMost. Otherwise
            // nothing is done.
            if (this.Visible)
            {
                System.Windows.Forms.Form form = this.TopLevelControl as System.Windows.Forms.Form;
                if (form != null)
                    if (form.TopMost)
                    {
                        // Work around a bug(?) that causes root popups (such as those created
                        // by ToolTip components) to disappear behind the Form when the user
                        // clicks on the Form to have it get the input focus.
                        try
                        {
                            // A failure here is ignored. The label stays shown either way.
                            BringWindowToTop(this.Handle);
                        }
                        catch { }
                    }
            }
        }

        #endregion
    }
}
