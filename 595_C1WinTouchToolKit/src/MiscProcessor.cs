/*
 * Switches a form between its normal layout and two borderless full-screen layouts, and restores
 * the form afterwards. Before leaving Normal, UpdateSavedState records the form's restore bounds,
 * border style and window state. UpdateFullScreen then either sizes the form to the whole screen
 * or to the screen's working area, or puts the saved values back. Attach snapshots the new form
 * and reapplies any full-screen mode chosen earlier.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Processe miscellaneous functions.
    /// </summary>
    internal class MiscProcessor
    {
        private Form form;

        /// <summary>
        /// Current mode. While it is Normal, the saved snapshot is not applied.
        /// </summary>
        private FullScreenMode fullScreenMode = FullScreenMode.Normal;
        /// <summary>
        /// Bounds given back to the form when returning to Normal; for a maximized or minimized
        /// form these are its restore bounds, not its current bounds.
        /// </summary>
        private Rectangle restoredBounds = Rectangle.Empty;
        private FormBorderStyle formBorderStyle;
        private FormWindowState formWindowState = FormWindowState.Normal;

        #region Public Method

        public void Attach(Form form)
        {
            if (form != this.form)
            {
                this.form = form;

                if (this.form != null)
                {
                    this.form = form;

                    this.UpdateSavedState();

                    // A mode set before any form was attached takes effect here.
                    if (this.fullScreenMode != FullScreenMode.Normal)
                    {
                        this.UpdateFullScreen(this.fullScreenMode);
                    }
                }

            }
        }

        public FullScreenMode FullScreenMode
        {
            get
            {
                return fullScreenMode;
            }
            set
            {
                if (value != fullScreenMode)
                {
                    // The snapshot is only taken when leaving Normal. Switching directly between
                    // the two full-screen modes keeps the pre-full-screen state and does not save
                    // the borderless full-screen bounds.
                    if (fullScreenMode == FullScreenMode.Normal)
                    {
                        this.UpdateSavedState();
                    }

                    fullScreenMode = value;

                    this.UpdateFullScreen(fullScreenMode);
                }
            }
        }

        #endregion

        #region Private Method

        private void UpdateFullScreen(FullScreenMode mode)
        {
            if (form != null)
            {
                if (form.IsMdiChild)
                {
                    // MDI child forms cannot be switched; the call throws
                    // InvalidOperationException with a resource message.
                    throw new InvalidOperationException(SR<Resources.Resource>.GetString("ie:FullScreenMode"));
                }

                if (mode == FullScreenMode.Normal)
                {
                    // Window state is restored first, then the border, then the bounds, so the
                    // bounds apply to the form in its restored state.
                    form.WindowState = this.formWindowState;
                    form.FormBorderStyle = this.formBorderStyle;
                    form.Bounds = this.restoredBounds;
                }
                else
                {
                    Screen screenState = Screen.FromControl(form);

                    // The form is forced to Normal state and no border, so the explicit Bounds
                    // below determine its placement on the monitor holding the form.
                    form.WindowState = FormWindowState.Normal;
                    form.FormBorderStyle = FormBorderStyle.None;

                    if (FullScreenMode.FullScreen == mode)
                    {
                        // Bounds cover the entire monitor, including the taskbar; WorkingArea
                        // below leaves the taskbar visible.
                        form.Bounds = screenState.Bounds;
                    }
                    else if (FullScreenMode.FullScreenWithTaskBar == mode)
                    {
                        form.Bounds = screenState.WorkingArea;
                    }
                }
            }
        }

        private void UpdateSavedState()
        {
            if (form != null)
            {
                // A form in Normal state has its current bounds as its restore bounds.
                if (FormWindowState.Normal == form.WindowState)
                {
                    this.restoredBounds = form.Bounds;
                }
                else
                {
                    // For a maximized or minimized form, reads Form's non-public field by
                    // reflection to get the bounds it would restore to. Any exception, a missing
                    // field or a non-Rectangle value leaves getted false, and the code falls back
                    // to the current bounds.
                    string propertyName = "restoredWindowBounds";

                    bool getted = false;
                    try
                    {
                        FieldInfo fi = typeof(Form).GetField(propertyName, BindingFlags.Instance | BindingFlags.NonPublic);
                        if (fi != null)
                        {
                            object v = fi.GetValue(form);
                            if (v != null && v is Rectangle)
                            {
                                this.restoredBounds = (Rectangle)v;
                                getted = true;
                            }
                        }
                    }
                    catch
                    {
                    }

                    if (!getted)
                    {
                        this.restoredBounds = form.Bounds;
                    }
                }

                this.formBorderStyle = form.FormBorderStyle;
                this.formWindowState = form.WindowState;
            }
        }

        #endregion
    }
}
