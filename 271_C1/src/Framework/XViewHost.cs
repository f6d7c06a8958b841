/*
 * Hosts a single XView child and re-raises the child's click, mouse and key events as the host's
 * own, so code attached to the host reacts to input the child receives. A subclass must call
 * InitializeComponent before the host is focused, because that call creates or adopts the view,
 * wires the forwarding handlers and adds the view to Controls. Dispose later unwires the same
 * handlers and disposes the view.
 */
using System;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// XViewHost is the default class for hosting a C1.Framework.XView,
    /// it is used by controls which provide full XView functionality.
    /// 
    /// This class adopts Control mode (instead of UserControl mode),
    /// because in delegated mode, nothing need to be rendered on the host.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    abstract public class XViewHost : Control
    {
        /// <summary>
        /// Detaches exactly the handlers attached in InitializeComponent before disposing the view,
        /// so the two lists must be kept in step. When InitializeComponent was never called the
        /// view is null and only the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing )
        {
            if( disposing && XView != null )
            {
                XView.Click -= new EventHandler(XView_Click);
                XView.DoubleClick -= new EventHandler(XView_DoubleClick);
                XView.MouseDown -= new MouseEventHandler(View_OnMouseDown);
                XView.MouseUp -= new MouseEventHandler(View_MouseUp);
                XView.MouseMove -= new MouseEventHandler(View_MouseMove);
                XView.MouseLeave -= new EventHandler(View_MouseLeave);
                XView.MouseWheel -= new MouseEventHandler(View_MouseWheel);
                XView.MouseClick -= new MouseEventHandler(View_MouseClick);
                XView.MouseEnter -= new EventHandler(View_MouseEnter);
                XView.MouseDoubleClick -= new MouseEventHandler(View_MouseDoubleClick);
                XView.MouseCaptureChanged -= new EventHandler(View_MouseCaptureChanged);
                XView.MouseHover -= new EventHandler(View_MouseHover);
                XView.KeyDown -= new KeyEventHandler(View_KeyDown);
                XView.KeyUp -= new KeyEventHandler(View_KeyUp);
                XView.KeyPress -= new KeyPressEventHandler(View_KeyPress);

                XView.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Null until InitializeComponent runs; only this class can set it.
        /// </summary>
        protected XView XView { get; private set; }

        /// <summary>
        /// With no argument, a borderless, scrollbar-free view docked to fill the host is created.
        /// A supplied view is used as is, keeping its own dock and border settings.
        /// </summary>
        protected void InitializeComponent(XView xview = null)  
        {
            if (xview == null) {
                XView = new XView()
                {
                    Dock = DockStyle.Fill,
                    BorderStyle = BorderStyle.None,
                    AutoSizeElement = AutoSizeElement.Both,
                    ScrollBars = ScrollBars.None
                };
            } else {
                XView = xview;
            }

            // use event instead of overriding OnXXX
            XView.Click += new EventHandler(XView_Click);
            XView.DoubleClick += new EventHandler(XView_DoubleClick);
            XView.MouseDown += new MouseEventHandler(View_OnMouseDown);
            XView.MouseUp += new MouseEventHandler(View_MouseUp);
            XView.MouseMove += new MouseEventHandler(View_MouseMove);
            XView.MouseLeave += new EventHandler(View_MouseLeave);
            XView.MouseWheel += new MouseEventHandler(View_MouseWheel);
            XView.MouseClick += new MouseEventHandler(View_MouseClick);
            XView.MouseEnter += new EventHandler(View_MouseEnter);
            XView.MouseDoubleClick += new MouseEventHandler(View_MouseDoubleClick);
            XView.MouseCaptureChanged += new EventHandler(View_MouseCaptureChanged);
            XView.MouseHover += new EventHandler(View_MouseHover);
            XView.KeyDown += new KeyEventHandler(View_KeyDown);
            XView.KeyUp += new KeyEventHandler(View_KeyUp);
            XView.KeyPress += new KeyPressEventHandler(View_KeyPress);

            // add to control list
            Controls.Add(XView);
        }

        /// <summary>
        /// Delegates to IsInputKey
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        internal virtual bool IsInputKeyHost(Keys keyData) 
        {
            return IsInputKey(keyData);
        }

        /// <summary>
        /// Returning false means the host never claims keys itself; key handling belongs to the
        /// child view.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return false;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Passes focus straight to the view, so keys arrive at the view and reach the host
            // only through the forwarding handlers.
            XView.Focus();
        }

        /// <summary>
        /// Each handler re-raises the view's event on the host with the same arguments, so mouse
        /// coordinates stay relative to the view.
        /// </summary>
        private void XView_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        private void XView_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        void View_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        void View_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        void View_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        void View_MouseHover(object sender, EventArgs e)
        {
            OnMouseHover(e);
        }

        void View_MouseCaptureChanged(object sender, EventArgs e)
        {
            OnMouseCaptureChanged(e);
        }

        void View_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        void View_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        void View_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClick(e);
        }

        void View_MouseWheel(object sender, MouseEventArgs e)
        {
            OnMouseWheel(e);
        }

        void View_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        void View_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        void View_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        void View_OnMouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }
    }
}
