/*
 * A GroupBox that collapses to a single line of font height when the user clicks an
 * expand/collapse glyph drawn in its header. Collapsing disables the enabled children, remembering
 * which ones, and saves the current height; expanding re-enables exactly those children and
 * restores that height. When the box is docked with Fill, its parent is resized instead of the box
 * itself. The constructor takes text colors, the border pen and the glyph bitmaps from the
 * visual-style theme when available, falling back to system colors and hand-drawn 9×9 glyphs.
 * OnPaint draws with these, and Dispose releases the ones this class created. GetGlyphRect is
 * shared by painting, mouse handling and the designer's hit test.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.Design;

namespace C1.Win.NormeRel.Internal
{
    [Designer(typeof(CollapsibleGroupBoxDesigner))]
    [ToolboxItem(false)]
    internal class CollapsibleGroupBox : GroupBox
    {

        #region Constructor.

        public CollapsibleGroupBox() 
        { 
            // Both glyphs are created once and reused for every paint.
            _bmpClosed = CreateNodeGlyph(true);
            _bmpOpen = CreateNodeGlyph(false);
            // Fallback caption color, kept when visual styles are off or the group-box element is
            // not defined.
            _textColor = Color.FromArgb(0, 70, 217); 
            _textColorDisabled = SystemColors.GrayText;
            _borderPen = SystemPens.ButtonShadow; 
            // Records ownership: the shared SystemPens pen must not be disposed, but a pen created
            // from the theme color must be.
            _disposeBorderPen = false; 
            if (Application.RenderWithVisualStyles)
            {
                // Theme colors replace the fallbacks only for elements the current theme defines.
                VisualStyleElement element = VisualStyleElement.Button.GroupBox.Normal;
                if (VisualStyleRenderer.IsElementDefined(element))
                {
                    VisualStyleRenderer renderer = new VisualStyleRenderer(element);
                    _textColor = renderer.GetColor(ColorProperty.TextColor);
                    _borderPen = new Pen(renderer.GetColor(ColorProperty.BorderColorHint));
                    _disposeBorderPen = true;
                }
                element = VisualStyleElement.Button.GroupBox.Disabled;
                if (VisualStyleRenderer.IsElementDefined(element))
                {
                    VisualStyleRenderer renderer = new VisualStyleRenderer(element);
                    _textColorDisabled = renderer.GetColor(ColorProperty.TextColor);
                }
            }
        }

        #endregion

        #region Public API.

        /// <summary>
        /// Gets or sets a value indicating whether this control can be collapsed.
        /// </summary>        
        [DefaultValue(true)]
        public bool Collapsible
        {
            get { return _collapsible; }
            set
            {
                _collapsible = value; 
                // Repaints so that the glyph appears or disappears at once.
                this.Refresh();
            }
        }

        /// <summary>
        /// Determines whether this control is collapsed or not.
        /// </summary>
        [DefaultValue(false)]
        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                // Does nothing unless Collapsible is true and the value actually changes. Turning
                // Collapsible off while collapsed therefore leaves the box collapsed.
                if (_collapsible && value != _collapsed)
                {
                    // A Fill-docked box gets its height from its parent, so the parent is the one
                    // resized; it must not be null in that case.
                    Control ctrl = (this.Dock != DockStyle.Fill) ? this : this.Parent;
                    int heightBefore = ctrl.Height;

                    // expand/collapse control
                    if (_collapsed)
                    {
                        // Re-enables only the controls this box disabled, so a child that was
                        // already disabled before collapsing stays disabled.
                        foreach (Control c in _disabled)
                        {
                            c.Enabled = true;
                        }
                        _disabled.Clear();
                        ctrl.Height = _expandedHeight;
                        // -1 marks "not collapsed" again.
                        _expandedHeight = -1;
                    }
                    else
                    {
                        _disabled.Clear();
                        // Only direct children that are currently enabled are recorded and
                        // disabled.
                        foreach (Control c in this.Controls)
                        {
                            if (c.Enabled)
                            {
                                _disabled.Add(c);
                                c.Enabled = false;
                            }
                        }
                        // Saves the height used on expansion, then shrinks to one line of the
                        // control's font.
                        _expandedHeight = ctrl.Height;
                        ctrl.Height = Font.Height;
                    }

                    // element is fully collapsed/expanded; fire events, update state
                    _collapsed = value;
                    if (_autoSizeParent)
                    {
                        // The change is measured on this box and added to ctrl's parent. For
                        // example, shrinking from 120 to 20 gives -100, and the parent shrinks by
                        // 100.
                        int delta = this.Height - heightBefore;
                        ctrl.Parent.Height += delta;
                    }
                    if (CollapsedChanged != null)
                    {
                        CollapsedChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the parent of this control should be resized when this control is collapsed/expanded.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoSizeParent
        {
            get { return _autoSizeParent; }
            set { _autoSizeParent = value; }
        }

        /// <summary>
        /// Original height of the control when it is collapsed.
        /// </summary>
        [Browsable(false), DefaultValue(-1)]
        public int ExpandedHeight
        {
            get { return _expandedHeight; }
            set { _expandedHeight = value; }
        }

        /// <summary>
        /// Raised when the value of the Collapsed property changes.
        /// </summary>
        public event EventHandler CollapsedChanged;

        #endregion

        #region Private stuff.

        // paint the border and the expand/collapse icon
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The border rectangle averages the client and display rectangles. For example, client
            // (0,0,200,100) and display (3,16,194,81) give (1,8,197,90), so the border runs
            // through the middle of the header band.
            Rectangle rc = this.ClientRectangle, rcDisplay = this.DisplayRectangle;
            Rectangle rcDrawing = new Rectangle((rc.X + rcDisplay.X) / 2,
                    (rc.Y + rcDisplay.Y) / 2,
                    (rc.Width + rcDisplay.Width) / 2,
                    (rc.Height + rcDisplay.Height) / 2);

            // paint border
            if (!Collapsed)
                DrawRoundRect(g, _borderPen, rcDrawing, _radius, _radius);
            else
                g.DrawLine(_borderPen, rcDrawing.X + _radius, rcDrawing.Y, rcDrawing.Right, rcDrawing.Y);

            // paint expand/collapse glyph
            rcDrawing = GetGlyphRect();
            // The border is drawn either way, but the glyph only when collapsing is allowed.
            if (_collapsible)
            {
                g.DrawImage(_collapsed ? _bmpClosed : _bmpOpen, rcDrawing);
            }

            // paint text
            if (!string.IsNullOrEmpty(this.Text))
            {
                Color textColor = (Enabled) ? _textColor : _textColorDisabled;
                // Spaces pad the caption so its painted background covers the border line. The
                // rectangle starts at the glyph's right edge even when no glyph is drawn, is the
                // unpadded text width plus 4 wide, and spans the header height.
                string text = string.Format(" {0} ", Text);
                rcDrawing = new Rectangle(rcDrawing.Right, 0, TextRenderer.MeasureText(Text, Font).Width + 4, rcDisplay.Y);
                TextRenderer.DrawText(g, text, this.Font,
                        rcDrawing, textColor, this.BackColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }

        }

        // Let user click expand/collapse icon
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only a left click inside the glyph toggles; the base handler still runs for every
            // press.
            if (_collapsible && e.Button == MouseButtons.Left)
            {
                if (GetGlyphRect().Contains(e.X, e.Y))
                {
                    Collapsed = !_collapsed;
                }
            }

            base.OnMouseDown(e);
        }

        // member cleanup
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The pen is disposed only if this control created it.
                if (_disposeBorderPen)
                    _borderPen.Dispose();
                if (_bmpClosed != null)
                {
                    _bmpClosed.Dispose();
                    _bmpClosed = null;
                }
                if (_bmpOpen != null)
                {
                    _bmpOpen.Dispose();
                    _bmpOpen = null;
                }
            }
            base.Dispose(disposing);
        }

        // the region that displays the expand/collapse icon
        internal Rectangle GetGlyphRect()
        {
            // Centers the glyph vertically in the header and fixes x at 7. For example, a header
            // of 16 with a 9×9 glyph: (0,8,0,0) inflated by 4 gives (-4,4,8,8), then x = 7 and
            // size 9×9 give (7,4,9,9).
            Size sizeIcon = _bmpOpen.Size;
            Rectangle rc = new Rectangle(0, this.DisplayRectangle.Y / 2, 0, 0);
            rc.Inflate(sizeIcon.Width / 2, sizeIcon.Height / 2);
            rc.X = 7;
            rc.Size = sizeIcon;
            return rc;
        }

        private Bitmap CreateNodeGlyph(bool closed)
        {
            // Prefers the theme's tree-view glyph, falling back to drawing when styles are off or
            // the part is undefined.
            if (Application.RenderWithVisualStyles)
            {
                Bitmap bitmap = GetVisualStyleGlyph( closed ? 
                    VisualStyleElement.TreeView.Glyph.Closed : VisualStyleElement.TreeView.Glyph.Opened)
                    ;
                if (bitmap != null)
                    return bitmap;
            }
            // The fallback is a dark 1-pixel frame around a light 7×7 interior with a horizontal
            // bar in row 4. The closed glyph adds a vertical bar in column 4, making a plus sign.
            Bitmap bmp = new Bitmap(9, 9);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(SystemBrushes.ControlDark, 0, 0, 9, 9);
                g.FillRectangle(SystemBrushes.ControlLightLight, 1, 1, 7, 7);
                g.FillRectangle(SystemBrushes.ControlText, 2, 4, 5, 1);
                if (closed)
                    g.FillRectangle(SystemBrushes.ControlText, 4, 2, 1, 5);
            }
            return bmp;

        }

        // get 'closed' or 'opened' glyphs from visual styles
        private Bitmap GetVisualStyleGlyph(VisualStyleElement vse)
        {
            // Renders the themed part at its draw size into a new bitmap owned by the caller.
            // Returns null when no bitmap can be produced, which sends the caller to its fallback.
            if (Application.RenderWithVisualStyles)
            {
                if (VisualStyleRenderer.IsElementDefined(vse))
                {
                    using (Graphics g = CreateGraphics())
                    {
                        VisualStyleRenderer renderer = new VisualStyleRenderer(vse);
                        Size size = renderer.GetPartSize(g, ThemeSizeType.Draw);
                       
                        Bitmap bmp = new Bitmap(size.Width, size.Height);
                        using (Graphics g1 = Graphics.FromImage(bmp))
                        {
                            renderer.DrawBackground(g1, new Rectangle(Point.Empty, size));
                        }
                        return bmp;
                    }
                }
            }
            return null;
        }

        // draw round rect pen
        private static void DrawRoundRect(Graphics g, Pen pen, Rectangle rc, int radiusX, int radiusY)
        {
            // Draws only the outline, passing no brush.
            RoundRect(g, null, pen, rc, radiusX, radiusY);
        }

        // draw/fill round rect with a pen and a brush
        private static void RoundRect(Graphics g, Brush brush, Pen pen, Rectangle rc, int radiusX, int radiusY)
        {
            // Radii are clamped to half the size. For example, a width of 6 limits radiusX to 3.
            if (radiusX > rc.Width / 2) radiusX = rc.Width / 2;
            if (radiusY > rc.Height / 2) radiusY = rc.Height / 2;

            // don't try to draw rect/elipse that's too small
            if (rc.Width < 0 || rc.Height < 0)
                return;

            // round rect: create path and draw
            if (radiusX > 0 && radiusY > 0)
            {
                // The path runs clockwise: a top edge, then alternating quarter arcs and edges.
                // Any exception while building or drawing it drops through to a plain rectangle.
                try
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddLine(rc.X + radiusX, rc.Y, rc.Right - radiusX, rc.Y);
                        path.AddArc(rc.Right - 2 * radiusX, rc.Y, 2 * radiusX, 2 * radiusY, 270, 90);
                        path.AddLine(rc.Right, rc.Y + radiusY, rc.Right, rc.Bottom - radiusY);
                        path.AddArc(rc.Right - 2 * radiusX, rc.Bottom - 2 * radiusY, 2 * radiusX, 2 * radiusY, 0, 90);
                        path.AddLine(rc.Right - radiusX, rc.Bottom, rc.X + radiusX, rc.Bottom);
                        path.AddArc(rc.X, rc.Bottom - 2 * radiusY, 2 * radiusX, 2 * radiusY, 90, 90);
                        path.AddLine(rc.X, rc.Bottom - radiusY, rc.X, rc.Y + radiusY);
                        path.AddArc(rc.X, rc.Y, 2 * radiusX, 2 * radiusY, 180, 90);
                        if (brush != null)
                            g.FillPath(brush, path);
                        if (pen != null)
                            g.DrawPath(pen, path);
                    }
                    return;
                }
                catch
                {
                }
            }

            // not round rect or we failed: draw square
            if (brush != null)
                g.FillRectangle(brush, rc);
            if (pen != null)
                g.DrawRectangle(pen, rc);
        }

        // fields
        private bool _collapsible = true;
        private bool _collapsed;
        private int _expandedHeight = -1;
        private bool _autoSizeParent;
        /// <summary>
        /// Children disabled by collapsing, so that expanding restores exactly those.
        /// </summary>
        private System.Collections.Generic.List<Control> _disabled = new System.Collections.Generic.List<Control>();
        private Pen _borderPen;
        private bool _disposeBorderPen;
        private Color _textColor;
        private Color _textColorDisabled;
        private Bitmap _bmpClosed, _bmpOpen;
        /// <summary>
        /// Corner radius of the border; it also sets where the collapsed top line begins.
        /// </summary>
        private const int _radius = 5;
        #endregion
    }
}
