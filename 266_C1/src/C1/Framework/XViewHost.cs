using System.Windows.Forms;
using C1.Framework;
using System.ComponentModel;

namespace C1.Framework
{
	/// <summary>
	/// Base class for hosting an XView inside a WinForms application.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class XViewHost : System.Windows.Forms.Control
	{
        #region Object Model

        /// <summary>
        /// Gets the XView element.
        /// </summary>
        protected XView XView { get; private set; }

        #endregion Object Model

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // XView is null when InitializeComponent never ran. During finalization (disposing
            // false) managed objects are left alone.
            if (disposing && XView != null)
            {
                // Each handler added in InitializeComponent is removed, so the view no longer
                // holds references back to this host.
                XView.Click -= this.OnXViewClick;
                XView.DoubleClick -= this.OnXViewDoubleClick;
                XView.MouseDown -= this.OnXViewMouseDown;
                XView.MouseUp -= this.OnXViewMouseUp;
                XView.MouseMove -= this.OnXViewMouseMove;
                XView.MouseLeave -= this.OnXViewMouseLeave;
                XView.MouseWheel -= this.OnXViewMouseWheel;
                XView.MouseClick -= this.OnXViewMouseClick;
                XView.MouseEnter -= this.OnXViewMouseEnter;
                XView.MouseDoubleClick -= this.OnXViewMouseDoubleClick;
                XView.MouseCaptureChanged -= this.OnXViewMouseCaptureChanged;
                XView.MouseHover -= this.OnXViewMouseHover;
                XView.KeyDown -= this.OnXViewKeyDown;
                XView.KeyUp -= this.OnXViewKeyUp;
                XView.KeyPress -= this.OnXViewKeyPress;
                // The host owns the view, including one passed in to InitializeComponent, and
                // disposes it.
                XView.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        protected void InitializeComponent(XView xview = null)
		{
            XView = xview ?? new XView
			{
				Dock = DockStyle.Fill,
				BorderStyle = BorderStyle.None,
                AutoSizeElement = AutoSizeElement.Both,
                ScrollBars = ScrollBars.None,
			};
       
            XView.Click += this.OnXViewClick;
            XView.DoubleClick += this.OnXViewDoubleClick;
            XView.MouseDown += this.OnXViewMouseDown;
            XView.MouseUp += this.OnXViewMouseUp;
            XView.MouseMove += this.OnXViewMouseMove;
            XView.MouseLeave += this.OnXViewMouseLeave;
            XView.MouseWheel += this.OnXViewMouseWheel;
            XView.MouseClick += this.OnXViewMouseClick;
            XView.MouseEnter += this.OnXViewMouseEnter;
            XView.MouseDoubleClick += this.OnXViewMouseDoubleClick;
            XView.MouseCaptureChanged += this.OnXViewMouseCaptureChanged;
            XView.MouseHover += this.OnXViewMouseHover;
            XView.KeyDown += this.OnXViewKeyDown;
            XView.KeyUp += this.OnXViewKeyUp;
            XView.KeyPress += this.OnXViewKeyPress;

            Controls.Add(XView);
		}

        /// <summary>
        /// Lets code in the same assembly ask the protected IsInputKey. It returns false unless a
        /// derived class overrides it.
        /// </summary>
        internal virtual bool CanHandleInputKey(Keys key)
        {
            return IsInputKey(key);
        }


        /// <summary>
        /// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
        /// </summary>
        /// <param name="keyData"> One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
        /// <returns>
        /// true if the specified key is a regular input key; otherwise, false.
        /// </returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // No key is claimed as an input key, so keys such as arrows and Tab keep their dialog
            // handling unless a derived class overrides this.
            return false;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.GotFocus" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnGotFocus(System.EventArgs e)
        {
            // The base event is raised first, then focus moves on to the view. XView must already
            // be set by InitializeComponent, or this throws.
            base.OnGotFocus(e);

            // pass the focus on to the hosted view
            XView.Focus();
        }

        /// <summary>
        /// Each of these handlers raises the view's event again as this control's own event, with
        /// the same args. Subscribers to the host then see input that lands on the view.
        /// </summary>
        private void OnXViewDoubleClick(object sender, System.EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        private void OnXViewClick(object sender, System.EventArgs e)
        {
            this.OnClick(e);
        }

        private void OnXViewKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

        private void OnXViewKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        private void OnXViewKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        private void OnXViewMouseHover(object sender, System.EventArgs e)
        {
            this.OnMouseHover(e);
        }

        private void OnXViewMouseCaptureChanged(object sender, System.EventArgs e)
        {
            this.OnMouseCaptureChanged(e);
        }

        private void OnXViewMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        private void OnXViewMouseEnter(object sender, System.EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        private void OnXViewMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        private void OnXViewMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseWheel(e);
        }

        private void OnXViewMouseLeave(object sender, System.EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        private void OnXViewMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void OnXViewMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        private void OnXViewMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }
    }
}
