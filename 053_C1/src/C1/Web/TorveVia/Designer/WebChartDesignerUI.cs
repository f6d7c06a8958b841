/*
 * Adapts the base chart designer UI to a chart drawn on a web design surface, where the chart has
 * no window of its own and coordinates, size, invalidation and drawing go through the
 * TorveViaDesigner. CursorPosition and ClientOffset are set from outside, and every point,
 * rectangle and graphics object is shifted by the negative ClientOffset before use. Both should
 * therefore be current before the base class hit-tests or paints.
 */
namespace C1.Web.TorveVia.Designer
{
    using System;
    using System.CodeDom;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Drawing.Drawing2D;
    using C1.Win.VeldeRix;
    using C1.Web.TorveVia;
    internal class WebChartDesignerUI : C1.Win.VeldeRix.Designer.DesignerUI
    {
        private TorveViaDesigner _designer;
        /// <summary>
        /// Returned as-is by GetCursorPosition, so the base class sees whatever position the caller
        /// last stored here.
        /// </summary>
        internal Point CursorPosition = Point.Empty;
        /// <summary>
        /// Subtracted before chart-to-screen mapping. With an offset of (10,5), the chart point
        /// (30,20) becomes (20,15) before ChartPointToScreen.
        /// </summary>
        internal Point ClientOffset = Point.Empty;
        internal void OnPaintChart(Graphics g)
        {
        }
        internal WebChartDesignerUI(TorveViaDesigner designer)
            : base(((TorveVia)designer.Component).Chart3D)
        {
            this.m_timer.Interval = 50;
            this.m_isweb = true;
            this._designer = designer;
        }
        protected override void InvalidateNotFireChanged()
        {
            // Exceptions from the designer's Invalidate are swallowed, so a failed repaint request
            // does not reach the base UI.
            if (this._designer != null)
            {
                try
                {
                    this._designer.Invalidate();
                }
                catch
                {
                }
            }
        }
        public void OnChartClick()
        {
            base.Chart_Click(this, EventArgs.Empty);
        }
        protected override Point GetCursorPosition()
        {
            return this.CursorPosition;
        }
        protected override Rectangle RectangleToScreen(Rectangle r)
        {
            r.Offset(-this.ClientOffset.X, -this.ClientOffset.Y);
            r.Location = _designer.ChartPointToScreen(r.Location);
            return r;
        }
        protected override Point PointToScreen(Point p)
        {
            p.Offset(-this.ClientOffset.X, -this.ClientOffset.Y);
            p = _designer.ChartPointToScreen(p);
            return p;
        }
        protected override Size GetSize()
        {
            return _designer.GetBounds().Size;
        }
        protected override void go(Rectangle rect, string text)
        {
            rect.Location = _designer.ChartPointToWindow(rect.Location);
            // The tip is moved down by the caption height after mapping to window coordinates, and
            // then painted directly on the designer's window.
            rect.Y += SystemInformation.CaptionHeight;
            Graphics graphics = Graphics.FromHwnd(_designer.Handle);
            base.PaintChartTypeTip(graphics, rect, text);
            graphics.Dispose();
        }
        protected override Graphics CreateGraphics()
        {
            // Without a designer window handle this falls back to the base graphics.
            if (_designer.Handle != IntPtr.Zero)
            {
                Graphics graphics = Graphics.FromHwnd(_designer.Handle);
                // Translating by the negative offset and clipping to the chart size keeps drawing
                // inside the chart bounds on the shared window.
                graphics.TranslateTransform((float)-this.ClientOffset.X, (float)-this.ClientOffset.Y);
                graphics.SetClip(new Rectangle(Point.Empty, this.GetSize()));
                return graphics;
            }
            return base.CreateGraphics();
        }
    }
}
