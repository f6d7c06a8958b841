/*
 * Common base for input elements that hold other input components. It reports itself as a layout
 * panel, and in design mode draws a dashed, zoomed outline around its bounds. Style sets and
 * themes are not applied to the panel itself: each item in the component's Items gets them, and
 * items that have no parent yet are first attached to the panel.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Helperclass for abstracting common input layoutpanel behaviors.
    /// </summary>
    internal abstract class XInputLayoutPanelBase : XInputElement
    {
        #region internal API

        // outside galdazopanel and based off inputcomponent
        internal XInputLayoutPanelBase(InputLayoutPanelBase inputLayoutPanel)
            : base(inputLayoutPanel)
        {
            _inputLayoutPanel = inputLayoutPanel;
        }

        #endregion internal API

        #region Overrides visual appearance
        internal override bool IsLayoutPanel
        {
            get
            {
                return true;
            }
        }

        // child override - mirrors protection logic from InputPanel
        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            if (this.InDesignMode)
            {
                GaldaZoPanel panel = this.InputComponent.InputPanel;
                // The clip is saved and reset so the outline, which sits one zoomed pixel outside
                // the bounds, is not clipped away; it is restored afterwards.
                Region region = g.Clip;
                g.ResetClip();
                Rectangle paintRect = this.InputComponent.InputPanel.GetBounds(this);
                
                // Zoom(1) scales a one-pixel margin to the panel's current zoom.
                int edgesize = panel.Zoom(1);
                paintRect.Inflate(edgesize, edgesize);

                ControlPaint.DrawBorder(g, paintRect, SystemColors.ControlDark, ButtonBorderStyle.Dashed);
                g.Clip = region;
            }
        }

        // child overrides - pass on to items collection
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            foreach (InputComponent child in _inputLayoutPanel.Items)
            {
                // An item whose element has no parent is attached to the panel before styling, so
                // it has a panel when its own ApplyStyleSet or ApplyTheme runs.
                if (child.XInputElement.Parent == null)
                {
                    child.SetInputPanel(_inputLayoutPanel.InputPanel);
                }
                child.XInputElement.ApplyStyleSet(xss);
            }
        }

        // child override - pass on to items collection
        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            foreach (InputComponent child in _inputLayoutPanel.Items)
            {
                if (child.XInputElement.Parent == null)
                {
                    child.SetInputPanel(_inputLayoutPanel.InputPanel);
                }
                child.XInputElement.ApplyTheme(tss);
            }
        }
        #endregion Overrides visual appearance

        #region Private Members

        /// <summary>
        /// The component this element represents, kept with its concrete type so Items and
        /// InputPanel can be read.
        /// </summary>
        private InputLayoutPanelBase _inputLayoutPanel;
        #endregion Private Members
    }
}
