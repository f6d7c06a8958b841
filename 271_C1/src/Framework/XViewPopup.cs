/*
 * Shows an element in a borderless top-level window placed under another element, and hides it
 * when the user clicks elsewhere or the owning form loses activation. The constructor puts an
 * XView showing the popup element inside the hidden control. Show lays out that element to size
 * the window, positions it from the owner's screen bounds and reparents it to the desktop.
 * OnVisibleChanged adds and removes the owner form's handlers and an application-wide message
 * filter each time visibility changes, and while visible these call Hide.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Framework
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.ToolboxItem(false)]
    internal class XViewPopup : Control
    {
        /// <summary>
        /// Class and extended style bits merged into CreateParams: a drop shadow, and a window that
        /// stays on top, has no taskbar button and is not activated when clicked.
        /// </summary>
        private const int CS_DROPSHADOW = 0x20000;
        private const int WS_EX_TOPMOST = 0x8;
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int WS_EX_NOACTIVATE = 0x8000000;

        private XView _xView;
        private Element _ownerElement;
        private XViewPopupMessageFilter _filter;

        [DllImport("user32")]
        private static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        public XViewPopup(Element ownerElement, Element popUpElement)
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Visible = false;
            _xView = new XView();
            _xView.BorderStyle = BorderStyle.None;
            _xView.ScrollBars = ScrollBars.None;
            _xView.Element = popUpElement;
            _xView.Dock = DockStyle.Fill;
            Controls.Add(_xView);

            _ownerElement = ownerElement;
        }

        public void Show()
        {
            Element popUp = _xView.Element;
            // Layout needs a Graphics to measure the element; its Width and Height become the
            // client size before the location is computed, since GetPopupLocation uses the popup's
            // own Width and Height.
            using (Graphics graphics = CreateGraphics())
            {
                popUp.Layout(graphics);
            }

            ClientSize = new Size(popUp.Width, popUp.Height);
            
            // The owner element must be hosted by an XView: its bounds are taken in that view's
            // client coordinates and converted to screen coordinates.
            XView xView = _ownerElement.HostControl as XView;
            Rectangle rcOwner = xView.GetBounds(_ownerElement);
            rcOwner = xView.RectangleToScreen(rcOwner);
            Location = GetPopupLocation(rcOwner);

            // Reading Handle creates the window with the styles from CreateParams; a null parent
            // makes the desktop the window's parent, so Location counts as screen coordinates.
            SetParent(Handle, IntPtr.Zero);
            base.Show();            
        }

        /// <summary>
        /// Every show installs a new filter and every hide removes it. The form handlers are added
        /// and removed through ParentForm, which resolves to the same form as long as the owner's
        /// host stays in it.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                if (ParentForm != null)
                {
                    ParentForm.Deactivate += new EventHandler(ParentForm_Deactivate);
                    ParentForm.MouseCaptureChanged += new EventHandler(ParentForm_Deactivate);
                }
                _filter = new XViewPopupMessageFilter(this);
                Application.AddMessageFilter(_filter);
            }            
            else
            {
                if (ParentForm != null)
                {
                    ParentForm.Deactivate -= new EventHandler(ParentForm_Deactivate);
                    ParentForm.MouseCaptureChanged -= new EventHandler(ParentForm_Deactivate);
                }
                Application.RemoveMessageFilter(_filter);
                _filter = null;
            }

            base.OnVisibleChanged(e);
        }

        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams result = base.CreateParams;
                // add WS_EX_TOOLWINDOW to hide taskbar item and WS_EX_TOPMOST to cause flyout to be topmost
                result.ClassStyle = result.ClassStyle | CS_DROPSHADOW;                
                result.ExStyle = result.ExStyle | WS_EX_TOOLWINDOW | WS_EX_TOPMOST | WS_EX_NOACTIVATE;
                return result;
            }
        }

        internal Form ParentForm
        {
            get
            {
                if (_ownerElement != null && _ownerElement.HostControl != null)
                {
                    return _ownerElement.HostControl.TopLevelControl as Form;
                }
                return null;
            }
        }

        private void ParentForm_Deactivate(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Starts left-aligned under the owner. Example: owner at X 100 with width 200 and popup
        /// width 80 gives X 300 - 80 = 220, right-aligned. X is then pulled back if it lies past
        /// the form's right edge, and clamped so the popup ends at the screen's right edge. The
        /// popup flips above the owner only when it would pass the screen's bottom and its top
        /// would stay below the screen's top.
        /// </summary>
        private Point GetPopupLocation(Rectangle rcOwner)
        {
            Point result = new Point(rcOwner.X, rcOwner.Bottom);
            if (Width < rcOwner.Width)
            {
                result.X = rcOwner.Right - Width;
            }
            Control ownerHost = _ownerElement.HostControl;
            if (ownerHost != null && ownerHost.TopLevelControl != null)
            {
                Rectangle rcBorder = ownerHost.TopLevelControl.Bounds;
                if (result.X >= rcBorder.Right)
                {
                    result.X = Math.Min(rcOwner.Left, rcBorder.Right);
                }
                
                rcBorder = Screen.FromControl(ownerHost).Bounds;
                // Example: screen right 1920, popup width 300 and X 1700 gives X 1620.
                result.X = Math.Min(result.X, rcBorder.Right - Width);

                // set popup location to top if overlapped with bounds
                if (result.Y + this.Height > rcBorder.Bottom)
                {
                    int y = rcOwner.Top - Height;
                    if (y > rcBorder.Top)
                    {
                        result.Y = y;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Hides the popup on deactivation, on a paint while its top-level control lacks focus, and
        /// on a mouse press outside it. PreFilterMessage always returns false, so every message
        /// still reaches its window.
        /// </summary>
        class XViewPopupMessageFilter : IMessageFilter
        {
            private const int WM_PAINT = 0xF;
            private const int WM_ACTIVATE = 6;
            private const int WM_NCACTIVATE = 0x86;
            private const int WM_LBUTTONDOWN = 0x201;
            private const int WM_RBUTTONDOWN = 0x204;
            private const int WM_MBUTTONDOWN = 0x207;
            private const int WM_NCLBUTTONDOWN = 0xa1;
            private const int WM_NCRBUTTONDOWN = 0xa4;
            private const int WM_NCMBUTTONDOWN = 0xA7;

            Control _owner;
            public XViewPopupMessageFilter(Control owner)
            {
                Debug.Assert(owner != null);
                _owner = owner;
            }

            public bool PreFilterMessage(ref Message m)
            {
                switch (m.Msg)
                {
                    case WM_PAINT:
                        if (_owner != null && _owner.TopLevelControl != null && !_owner.TopLevelControl.ContainsFocus)
                        {
                            _owner.Hide();
                        }
                        break;
                    case WM_ACTIVATE:
                    case WM_NCACTIVATE:
                        // A zero WParam on these messages signals that a window is being
                        // deactivated.
                        if (m.WParam == IntPtr.Zero)
                        {
                            _owner.Hide();
                        }
                        break;
                    case WM_LBUTTONDOWN:
                    case WM_RBUTTONDOWN:
                    case WM_MBUTTONDOWN:
                    case WM_NCLBUTTONDOWN:
                    case WM_NCRBUTTONDOWN:
                    case WM_NCMBUTTONDOWN:
                        // Bounds holds the screen location set in Show, so it compares directly
                        // with the cursor's screen position.
                        if (!_owner.Bounds.Contains(Cursor.Position))
                        {
                            _owner.Hide();
                        }
                        break;
                }
                return false;
            }
        }
    }    
}
