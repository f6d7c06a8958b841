/*
 * Keeps a form's client area at a fixed width-to-height ratio while the user drags its border.
 * Attach subscribes to the form's ResizeBegin and ResizeEnd events and wraps its handle in a
 * ControlNativeWindow, which passes window messages to PreProcessWndProc. ResizeBegin captures the
 * reference client size and border thickness. During the drag, WM_SIZING records which edge is
 * moving, and WM_WINDOWPOSCHANGING rewrites the proposed window size to match the captured ratio.
 * ResizeEnd clears the drag flag and stores the final client size for comparison at the next drag.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class KeepAspectRatioProcessor : IWndProcHooker, IDisposable
    {
        private ControlNativeWindow hookerWindow;

        private Form form;
        /// <summary>
        /// Edge code from the last WM_SIZING; it decides which dimension is derived from the other.
        /// </summary>
        private User32.SizingFlags sizingMode;
        private bool isFormBeingResized = false;
        /// <summary>
        /// Client size recorded when the last resize ended. It starts as Empty, so the first
        /// ResizeBegin always captures a reference unless the client size is itself empty.
        /// </summary>
        private Size initialSize = Size.Empty;
        /// <summary>
        /// Reference ratio: every rewritten size keeps this client width-to-height proportion.
        /// </summary>
        private Size initialClientSize = Size.Empty;
        /// <summary>
        /// Outer size minus client size. It is subtracted before scaling and added back afterwards,
        /// so only the client area is held to the ratio.
        /// </summary>
        private int borderWidth;
        private int borderHeight;

        public void Attach(Form form)
        {
            // Attaching the same form again does nothing; attaching a different form first unhooks
            // the previous one.
            if (form != this.form)
            {
                this.Detach();

                this.form = form;

                if (this.form != null)
                {
                    this.form = form;

                    this.hookerWindow = new ControlNativeWindow(form, this);

                    this.form.ResizeBegin += this.OnResizeBegin;
                    this.form.ResizeEnd += this.OnResizeEnd;
                }
            }
        }

        private void OnResizeEnd(object sender, EventArgs e)
        {
            isFormBeingResized = false;
            initialSize = this.form.ClientSize;
        }

        private void OnResizeBegin(object sender, EventArgs e)
        {
            // The reference is only recaptured when the client size differs from its value after
            // the last drag, so repeated drags keep measuring against the same ratio.
            if (initialSize != this.form.ClientSize)
            {
                initialClientSize = this.form.ClientSize;
                borderHeight = form.Size.Height - form.ClientSize.Height;
                borderWidth = form.Size.Width - form.ClientSize.Width;
            }
            isFormBeingResized = true;
        }

        #region IWndProcHooker 成员

        public bool PreProcessWndProc(ref Message m)
        {
            if (isFormBeingResized)
            {
                if (m.Msg == 0x0214 /*WM_SIZING*/)
                {
                    // For WM_SIZING, WParam identifies the edge or corner being dragged.
                    sizingMode = (User32.SizingFlags)(int)m.WParam;
                }

                if (m.Msg == 0x0046 /*WM_WINDOWPOSCHANGING*/)
                {
                    var pos = new User32.tagWINDOWPOS();
                    pos = (User32.tagWINDOWPOS)System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(User32.tagWINDOWPOS));

                    if (sizingMode == User32.SizingFlags.WMSZ_RIGHT || sizingMode == User32.SizingFlags.WMSZ_LEFT)
                    {
                        // Example: the reference client is 400x300 and the borders are 16x39. A
                        // proposed width of 816 gives content 800, height 800*300/400 = 600, and
                        // cy = 639.
                        pos.cy = (int)Math.Round((float)((pos.cx - borderWidth) * initialClientSize.Height) / (float)initialClientSize.Width, MidpointRounding.AwayFromZero) + borderHeight;
                    }
                    else if (sizingMode == User32.SizingFlags.WMSZ_TOP || sizingMode == User32.SizingFlags.WMSZ_BOTTOM)
                    {
                        pos.cx = (int)Math.Round((float)((pos.cy - borderHeight) * initialClientSize.Width) / (float)initialClientSize.Height, MidpointRounding.AwayFromZero) + borderWidth;
                    }
                    else
                    {
                        // 当角落拖动时，按照面积的变化来保证比例
                        int contentWidth = pos.cx - borderWidth;
                        int contentHeight = pos.cy - borderHeight;

                        // For a corner drag, the proposed content area w*h is kept and split to
                        // the reference ratio, using w' = sqrt(area*W/H) and h' = sqrt(area*H/W).
                        // Example: content 500x300 with a 400x300 reference gives sqrt(200000) ≈
                        // 447 and sqrt(112500) ≈ 335. The long cast keeps the area product from
                        // overflowing int.
                        pos.cx = (int)Math.Round(Math.Sqrt((float)((long)contentWidth * contentHeight * initialClientSize.Width) / (float)initialClientSize.Height), MidpointRounding.AwayFromZero) + borderWidth;
                        pos.cy = (int)Math.Round(Math.Sqrt((float)((long)contentWidth * contentHeight * initialClientSize.Height) / (float)initialClientSize.Width), MidpointRounding.AwayFromZero) + borderHeight;
                    }

                    // Copies the adjusted structure back into the message's buffer, so the window
                    // is sized with the corrected values.
                    Marshal.StructureToPtr(pos, m.LParam, false);
                    m.Result = new IntPtr(1);
                }
            }

            // Returns false for every message, including the ones whose WINDOWPOS was rewritten.
            return false;
        }

        public void PostProcessWndProc(Message m, bool handled)
        {
        }

        #endregion

        /// <summary>
        /// Unhooks both resize events and releases the native window hook for the attached form.
        /// </summary>
        private void Detach()
        {
            if (form != null)
            {
                form.ResizeBegin -= this.OnResizeBegin;
                form.ResizeEnd -= this.OnResizeEnd;

                if (hookerWindow != null)
                {
                    hookerWindow.DetachHandle();
                    hookerWindow = null;
                }
            }
        }

        #region IDisposable 成员

        /// <summary>
        /// Disposing only detaches; the form itself is not disposed.
        /// </summary>
        public void Dispose()
        {
            this.Detach();
        }

        #endregion
    }

}
