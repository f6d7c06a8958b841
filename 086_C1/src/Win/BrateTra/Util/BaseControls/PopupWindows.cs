// Written from their callers: the small windows the grid shows over itself. ControlDispatcher is the base of
// CellOverflowLabel (the label that shows a cell's whole text), ScrollTooltip the tip ScrollableControl shows while
// the thumb is dragged. Both are borderless top-level windows that hold one label and are shown without taking the
// focus from the grid.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra.Util.BaseControls
{
    /// <summary>A borderless window that shows one label without taking the focus.</summary>
    internal class PopupLabelWindow : Form
    {
        readonly Label _label = new Label();

        internal PopupLabelWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            _label.Dock = DockStyle.None;
            _label.Location = new Point(1, 1);
            _label.BackColor = Color.Transparent;
            Controls.Add(_label);
        }

        protected Label InnerLabel
        {
            get { return _label; }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x08000000 | 0x80;   // WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>The window behind the cell overflow label: <see cref="ControlObject"/> holds the text.</summary>
    internal class ControlDispatcher : PopupLabelWindow
    {
        internal Label ControlObject
        {
            get { return InnerLabel; }
        }

        /// <summary>Shows the window where its bounds say, above its owner, without activating it.</summary>
        internal void UpdateDispatcher()
        {
            if (!Visible)
                Show();
            BringToFront();
            Invalidate();
        }
    }

    /// <summary>The tip that shows the row a scroll would go to.</summary>
    internal class ScrollTooltip : PopupLabelWindow
    {
        internal Label GetLabel()
        {
            return InnerLabel;
        }

        internal new void ShowWithoutActivation()
        {
            if (!Visible)
                Show();
            BringToFront();
        }
    }
}
