/*
 * Draws a close button on an owner control and turns the owner's mouse input into an Activated
 * notification when the button is clicked. The constructor hooks the owner's paint, mouse, resize
 * and dispose events, and disposal unhooks them all. Hover and left-button flags determine a
 * Normal, Hot or Pressed state. Every change goes through ChangeState, which repaints the owner
 * only when the visible state actually changes. When the owner is resized, the button is moved
 * according to its anchors. Painting uses the theme's tooltip close element when available and
 * otherwise a hand-drawn fallback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.Util
{
    internal class TabCloseHelper
    {
        private Control _OwnerControl;
        /// <summary>
        /// This flag serves as the button's visibility switch. When false, the button is not
        /// painted, cannot be pressed and never raises Activated.
        /// </summary>
        private bool _UseVisualStyles = true;
        private Rectangle _Bounds = Rectangle.Empty;
        /// <summary>
        /// Holds the client size from the previous resize, so that OwnerControl_SizeChanged can
        /// shift the button by the size difference.
        /// </summary>
        private Size _OldOwnerSize = Size.Empty;
        private AnchorStyles _Anchors = AnchorStyles.Top | AnchorStyles.Right;
        private bool _Hover;
        private bool _LButtonDown;
        private EventHandler _Activated;

        public TabCloseHelper(Control owner)
        {
            _OwnerControl = owner;
            if (owner != null)
            {
                _OwnerControl.Paint += new PaintEventHandler(OwnerControl_Paint);
                _OwnerControl.MouseMove += new MouseEventHandler(OwnerControl_MouseMove);
                _OwnerControl.MouseLeave += new EventHandler(OwnerControl_MouseLeave);
                _OwnerControl.MouseDown += new MouseEventHandler(OwnerControl_MouseDown);
                _OwnerControl.MouseUp += new MouseEventHandler(OwnerControl_MouseUp);
                _OwnerControl.ClientSizeChanged += new EventHandler(OwnerControl_SizeChanged);
                _OwnerControl.Disposed += new EventHandler(OwnerControl_Disposed);
                // The initial client size is recorded so the first resize computes its shift from
                // the real starting size.
                _OldOwnerSize = _OwnerControl.ClientSize;
            }
        }

        public void AddActivated(EventHandler value)
        {
            _Activated += value;
        }

        public void RemoveActivated(EventHandler value)
        {
            _Activated -= value;
        }

        /// <summary>
        /// Without themed rendering the size is fixed at 17 by 16. With theming it is the true size
        /// of the close element for the current state. A null owner yields an empty size.
        /// </summary>
        public Size GetButtonSize()
        {
            if (_OwnerControl == null)
                return Size.Empty;
            if (!RendererIsAvailable())
                return new Size(17, 16);
            using (Graphics g = _OwnerControl.CreateGraphics())
            {
                return GetVisualStyleRenderer().GetPartSize(g, ThemeSizeType.True);
            }
        }

        public Control Host()
        {
            return _OwnerControl;
        }

        public Point GetButtonLocation()
        {
            return _Bounds.Location;
        }

        /// <summary>
        /// Each move also recomputes the size, so _Bounds always matches the current button size. A
        /// repaint is requested only while the button is visible.
        /// </summary>
        public void SetButtonLocation(Point value)
        {
            if (_Bounds.Location != value)
            {
                _Bounds = new Rectangle(value, GetButtonSize());
                if (_UseVisualStyles && _OwnerControl != null)
                    _OwnerControl.Invalidate();
            }
        }

        public AnchorStyles GetAnchor()
        {
            return _Anchors;
        }

        public void SetAnchor(AnchorStyles value)
        {
            _Anchors = value;
        }

        public bool GetVisible()
        {
            return _UseVisualStyles;
        }

        /// <summary>
        /// Calling ChangeState with the current flags leaves the state unchanged and returns false.
        /// The owner is therefore invalidated directly, so the button appears or disappears.
        /// </summary>
        public void SetVisible(bool value)
        {
            if (_UseVisualStyles != value)
            {
                _UseVisualStyles = value;
                if (_OwnerControl != null && !ChangeState(_Hover, _LButtonDown))
                    _OwnerControl.Invalidate();
            }
        }

        protected virtual void OnActivated(EventArgs e)
        {
            if (_Activated != null)
                _Activated(this, e);
        }

        private void OwnerControl_Paint(object sender, PaintEventArgs e)
        {
            if (_UseVisualStyles)
            {
                if (RendererIsAvailable())
                    GetVisualStyleRenderer().DrawBackground(e.Graphics, _Bounds);
                else DrawWhitoutVisualStyles(e.Graphics, _Bounds);
            }
        }

        /// <summary>
        /// Hover is set only when the pointer is inside the button and either no mouse button is
        /// held or the press began on the button. Dragging onto the button with a button held does
        /// not highlight it.
        /// </summary>
        private void OwnerControl_MouseMove(object sender, MouseEventArgs e)
        {
            ChangeState((_LButtonDown || e.Button == MouseButtons.None) && _Bounds.Contains(e.Location), _LButtonDown);
        }

        private void OwnerControl_MouseLeave(object sender, EventArgs e)
        {
            ChangeState(false, _LButtonDown);
        }

        /// <summary>
        /// A press counts only when the button is visible, the left button is used and the pointer
        /// is inside the bounds. Any other press clears the pressed flag.
        /// </summary>
        private void OwnerControl_MouseDown(object sender, MouseEventArgs e)
        {
            ChangeState(_Hover, _UseVisualStyles && _Bounds.Contains(e.Location) && e.Button == MouseButtons.Left);
        }

        /// <summary>
        /// Activated fires only for a left press that started on the button and is released inside
        /// it. Pending messages are then pumped, and a handler may have disposed the owner by that
        /// point. In that case only the flag is reset and the owner is not touched. Otherwise hover
        /// is recomputed from the current pointer position and the press is cleared.
        /// </summary>
        private void OwnerControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (_UseVisualStyles && _LButtonDown && _Bounds.Contains(e.Location))
            {
                OnActivated(EventArgs.Empty);
            }
            Application.DoEvents();
            if (_OwnerControl.IsDisposed)
            {
                _LButtonDown = false;
                return;
            }
            ChangeState(_Bounds.Contains(_OwnerControl.PointToClient(Control.MousePosition)), false);
        }

        /// <summary>
        /// With both left and right anchors the button moves by half the width change, which keeps
        /// it centred. With right only it moves by the full change. For example, width 200 to 260
        /// with Right anchoring moves X from 180 to 240, while Left and Right together add 30. The
        /// vertical axis is handled the same way, and AnchorStyles.None keeps the position.
        /// </summary>
        private void OwnerControl_SizeChanged(object sender, EventArgs e)
        {
            Point point = _Bounds.Location;
            Size size = _OwnerControl.ClientSize;
            if (_Anchors != AnchorStyles.None)
            {
                if ((_Anchors & AnchorStyles.Left) == AnchorStyles.Left &&
                    (_Anchors & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    point.X += (size.Width - _OldOwnerSize.Width) / 2;
                }
                else if ((_Anchors & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    point.X += size.Width - _OldOwnerSize.Width;
                }
                if ((_Anchors & AnchorStyles.Top) == AnchorStyles.Top &&
                    (_Anchors & AnchorStyles.Bottom) == AnchorStyles.Bottom)
                {
                    point.Y += (size.Height - _OldOwnerSize.Height) / 2;
                }
                else if ((_Anchors & AnchorStyles.Bottom) == AnchorStyles.Bottom)
                {
                    point.Y += size.Height - _OldOwnerSize.Height;
                }
            }
            // The new size must be stored before the move so that the next resize measures its
            // change from this size.
            _OldOwnerSize = size;
            SetButtonLocation(point);
        }

        private void OwnerControl_Disposed(object sender, EventArgs e)
        {
            _OwnerControl.Paint -= new PaintEventHandler(OwnerControl_Paint);
            _OwnerControl.MouseMove -= new MouseEventHandler(OwnerControl_MouseMove);
            _OwnerControl.MouseLeave -= new EventHandler(OwnerControl_MouseLeave);
            _OwnerControl.MouseDown -= new MouseEventHandler(OwnerControl_MouseDown);
            _OwnerControl.MouseUp -= new MouseEventHandler(OwnerControl_MouseUp);
            _OwnerControl.ClientSizeChanged -= new EventHandler(OwnerControl_SizeChanged);
            _OwnerControl.Disposed -= new EventHandler(OwnerControl_Disposed);
        }

        /// <summary>
        /// Themed drawing requires visual styles to be active and all three close-button elements
        /// (normal, hot, pressed) to be defined by the current theme.
        /// </summary>
        private bool RendererIsAvailable()
        {
            return Application.RenderWithVisualStyles &&
                VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Close.Normal) &&
                VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Close.Hot) &&
                VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Close.Pressed);
        }

        /// <summary>
        /// A press that is dragged off the button, or hovering without a press, both show as Hot.
        /// Pressed requires both flags.
        /// </summary>
        private CloseButtonState GetState()
        {
            if (_Hover && _LButtonDown)
                return CloseButtonState.Pressed;
            else if (_Hover || _LButtonDown)
                return CloseButtonState.Hot;
            return CloseButtonState.Normal;
        }

        /// <summary>
        /// A disabled owner always gets the Normal element, regardless of the hover or press state.
        /// </summary>
        private VisualStyleRenderer GetVisualStyleRenderer()
        {
            if (!_OwnerControl.Enabled)
                return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Normal);
            switch (GetState())
            {
                case CloseButtonState.Hot:
                    return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Hot);
                case CloseButtonState.Pressed:
                    return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Pressed);
            }
            return new VisualStyleRenderer(VisualStyleElement.ToolTip.Close.Normal);
        }

        /// <summary>
        /// Hot and Pressed share one fixed RGB colour. A disabled owner or the Normal state draws
        /// the cross in gray.
        /// </summary>
        private Pen GetCrossPen()
        {
            if (!_OwnerControl.Enabled)
                return new Pen(Color.Gray);
            switch (GetState())
            {
                case CloseButtonState.Hot:
                    return new Pen(Color.FromArgb(182, 60, 61));
                case CloseButtonState.Pressed:
                    return new Pen(Color.FromArgb(182, 60, 61));
            }
            return new Pen(Color.Gray);
        }

        /// <summary>
        /// The gradient direction reverses when pressed, giving the fallback button a pushed-in
        /// look.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientBrush GetEdgeBrush(Rectangle r)
        {
            if (GetState() == CloseButtonState.Pressed)
                return new System.Drawing.Drawing2D.LinearGradientBrush(
                    r, Color.Gainsboro, Color.White,
                    System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
            return new System.Drawing.Drawing2D.LinearGradientBrush(
                    r, Color.White, Color.Gainsboro,
                    System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
        }

        /// <summary>
        /// Both flags are always stored. A repaint happens only while the button is visible and the
        /// computed state differs from before. The return value reports whether a repaint was
        /// requested.
        /// </summary>
        private bool ChangeState(bool hover, bool lDown)
        {
            CloseButtonState oldState = GetState();
            _LButtonDown = lDown;
            _Hover = hover;
            if (_UseVisualStyles && oldState != GetState())
            {
                _OwnerControl.Invalidate();
                return true;
            }
            return false;
        }

        private void DrawWhitoutVisualStyles(Graphics g, Rectangle r)
        {
            // Width and height are reduced by one because DrawRectangle draws one pixel beyond the
            // rectangle size, so the border stays inside _Bounds.
            Rectangle rect = new Rectangle(r.Location, r.Size);
            rect.Width--;
            rect.Height--;
            if (_OwnerControl.Enabled)
            {
                // The background, border and corner touches are drawn only when the owner is
                // enabled and the button is Hot or Pressed. Otherwise only the cross appears.
                if (GetState() != CloseButtonState.Normal)
                {
                    using (System.Drawing.Drawing2D.LinearGradientBrush brush = GetEdgeBrush(rect))
                    {
                        g.FillRectangle(brush, rect);
                    }
                    using (Pen pen = new Pen(Color.Gray))
                    {
                        g.DrawRectangle(pen, rect);
                    }
                    // Each short WhiteSmoke line lightens one corner pixel pair, softening the
                    // square border corners.
                    using (Pen pen = new Pen(Color.WhiteSmoke))
                    {
                        g.DrawLine(pen, new Point(rect.X, rect.Y), new Point(rect.X + 1, rect.Y + 1));
                        g.DrawLine(pen, new Point(rect.Right, rect.Y), new Point(rect.Right - 1, rect.Y + 1));
                        g.DrawLine(pen, new Point(rect.X, rect.Bottom), new Point(rect.X + 1, rect.Bottom - 1));
                        g.DrawLine(pen, new Point(rect.Right, rect.Bottom), new Point(rect.Right - 1, rect.Bottom - 1));
                    }
                }
            }
            System.Drawing.Drawing2D.SmoothingMode sm = g.SmoothingMode;
            // Smoothing is turned off so the cross strokes land on whole pixels. The caller's mode
            // is restored afterwards.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            using (Pen pen = GetCrossPen())
            {
                // Three diagonals offset by one pixel each give a 3-pixel-thick cross. For a 17 by
                // 16 button at the origin, rect is 16 by 15, so the first stroke runs from (4,4)
                // to (10,11) and the next from (5,4) to (11,11).
                for (int i = 0; i < 3; i++)
                {
                    g.DrawLines(pen, new Point[] { new Point(rect.X + 4 + i, rect.Y + 4), new Point(rect.Right - 6 + i, rect.Bottom - 4) });
                    g.DrawLines(pen, new Point[] { new Point(rect.Right - 6 + i, rect.Y + 4), new Point(rect.X + 4 + i, rect.Bottom - 4) });
                }
            }
            g.SmoothingMode = sm;
        }

        private enum CloseButtonState
        {
            Normal = 0,
            Hot = 1,
            Pressed = 2,
        }
    }
}
