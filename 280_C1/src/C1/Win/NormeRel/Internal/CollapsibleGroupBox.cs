/*
 * Draws a group box with a plus/minus glyph in its caption. A left click on the glyph flips
 * Collapsed. Collapsing shrinks the box to one font line and disables its enabled children;
 * expanding restores the saved height and re-enables only those children. When the box is docked
 * to fill, its container is resized instead. With AutoSizeParent set, the control above the
 * resized one also grows or shrinks by the same amount. Painting, mouse handling and the
 * designer's hit test all find the glyph through GetGlyphRect, so what is drawn matches what is
 * clickable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using SmartAssembly.Attributes;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// A Groupbox control with additional options the user may set to make it behave Collapsible.
    /// </summary>
    [Designer(typeof(CollapsibleGroupBoxDesigner))]
    [DoNotObfuscateType]
    [ToolboxItem(false)]
    internal class CollapsibleGroupBox : GroupBox
    {
        #region Fields

        /// <summary>
        /// True while the box is folded down to its caption line; changes go through Collapsed so
        /// that child state and heights stay consistent.
        /// </summary>
        private bool _collapsed;
        private bool _collapsible = true;
        private bool _autoSizeParent;
        /// <summary>
        /// Height saved when collapsing and restored when expanding; -1 means no height is saved,
        /// which is its value between an expand and the next collapse.
        /// </summary>
        private int _expandedHeight = -1;
        /// <summary>
        /// Holds the children this box itself disabled when collapsing, so expanding re-enables
        /// only those and leaves already disabled children as they were.
        /// </summary>
        private List<Control> _disabled = new List<Control>();

        /// <summary>
        /// The border pen and caption colors start from system defaults and are replaced by the
        /// themed group-box values in the constructor when visual styles are active.
        /// </summary>
        private Pen _borderPen;
        private Color _textColor;
        private Color _textColorDisabled;

        // Glyphs used to draw the collapse button
        private Bitmap _bmpClosed;
        private Bitmap _bmpOpen;

        // Corner radius for round rectangle
        private const int _radius = 5;

        #endregion

        #region Constructor

        /// <summary>
        /// The glyphs are built first because GetGlyphRect reads the open glyph's size. Colors fall
        /// back to a fixed RGB caption color, gray text and the button-shadow pen unless the
        /// current theme defines the group-box elements.
        /// </summary>
        public CollapsibleGroupBox()
        {
            _bmpClosed = CreateNodeGlyph(true);
            _bmpOpen = CreateNodeGlyph(false);

            _textColor = Color.FromArgb(
                0x00,
                0x46,
                0xd9);
            _textColorDisabled = SystemColors.GrayText;

            _borderPen = SystemPens.ButtonShadow;

            if (Application.RenderWithVisualStyles)
            {
                VisualStyleRenderer rnd;
                VisualStyleElement vse = VisualStyleElement.Button.GroupBox.Normal;
                if (VisualStyleRenderer.IsElementDefined(vse))
                {
                    rnd = new VisualStyleRenderer(vse);
                    _textColor = rnd.GetColor(ColorProperty.TextColor);
                    _borderPen = new Pen(rnd.GetColor(ColorProperty.BorderColorHint));
                }
                vse = VisualStyleElement.Button.GroupBox.Disabled;
                if (VisualStyleRenderer.IsElementDefined(vse))
                {
                    rnd = new VisualStyleRenderer(vse);
                    _textColorDisabled = rnd.GetColor(ColorProperty.TextColor);
                }
            }
        }

        #endregion

        #region Properties

        [DefaultValue(true)]
        public bool Collapsible
        {
            get { return _collapsible; }
            // Changing this only repaints. Turning it off while collapsed leaves the box
            // collapsed, because the Collapsed setter then ignores every assignment.
            set
            {
                _collapsible = value;
                Refresh();
            }
        }

        [DefaultValue(false)]
        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                // Does nothing when the box cannot collapse or the value is unchanged, so repeated
                // assignments never store a collapsed height as the expanded one.
                if (_collapsible && value != _collapsed)
                {
                    // A box docked to fill its container resizes the container, since docking
                    // would otherwise undo any change to its own height.
                    Control parent = (this.Dock == DockStyle.Fill) ? this.Parent : this;
                    
                    // Height before the change; used below to work out how far the outer control
                    // must move when AutoSizeParent is set.
                    int parentHeight = parent.Height;

                    if (_collapsed)
                    {
                        // Expanding: re-enable the recorded children, restore the saved height,
                        // then mark the saved height as used.
                        foreach (Control ctrl in _disabled)
                        {
                            ctrl.Enabled = true;
                        }
                        _disabled.Clear();

                        parent.Height = _expandedHeight;
                        _expandedHeight = -1;
                    }
                    else
                    {
                        // Collapsing: disable every currently enabled child so the hidden area
                        // takes no input, remembering each one, then shrink to the caption font's
                        // height.
                        _disabled.Clear();
                        foreach (Control ctrl in Controls)
                        {
                            if (ctrl.Enabled)
                            {
                                _disabled.Add(ctrl);
                                ctrl.Enabled = false;
                            }
                        }
                        _expandedHeight = parent.Height;
                        parent.Height = Font.Height;
                    }

                    _collapsed = value;

                    // Resize the parent control if desired.
                    if (_autoSizeParent)
                    {
                        // Example for a box that is not docked to fill: expanded at 120 with a
                        // 15-pixel font, collapsing gives 15 - 120 = -105, so the outer control
                        // shrinks by 105; expanding later adds the 105 back.
                        int deltaHeight = Height - parentHeight;
                        parent.Parent.Height += deltaHeight;
                    }
                    // Raised only after the state, the heights and the children have all been
                    // updated.
                    if (CollapsedChanged != null)
                    {
                        CollapsedChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Used to resize the parent control based on the
        /// Collapsed state of the CollapsibleGroupBox.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoSizeParent
        {
            get { return _autoSizeParent; }
            set { _autoSizeParent = value; }
        }

        /// <summary>
        /// Exposed so the saved height can be read or preset; a value set while expanded is
        /// overwritten at the next collapse.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(-1)]
        public int ExpandedHeight
        {
            get { return _expandedHeight; }
            set { _expandedHeight = value; }
        }

        /// <summary>
        /// Fires when the Collapsed property state changes.
        /// </summary>
        public event EventHandler CollapsedChanged;

        #endregion

        #region Event Handler Overrides

        /// <summary>
        /// Overrides base class OnPaint method.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle clientRect = ClientRectangle;
            Rectangle displayRect = DisplayRectangle;
            // The border rectangle lies halfway between the client and display rectangles, so its
            // top edge runs through the middle of the caption band. With a client top of 0 and a
            // display top of 16, the line is drawn at y = 8.
            Rectangle rect = new Rectangle(
                (clientRect.X + displayRect.X) / 2,
                (clientRect.Y + displayRect.Y) / 2,
                (clientRect.Width + displayRect.Width) / 2,
                (clientRect.Height + displayRect.Height) / 2);

            if (!Collapsed)
            {
                // Draw border
                DrawRoundRect(g, _borderPen, rect, _radius, _radius);
            }
            else
            {
                // When collapsed, only the top edge is drawn, starting after the corner radius
                // where the rounded border's straight top would begin.
                g.DrawLine(_borderPen, rect.X + _radius, rect.Y, rect.Right, rect.Y);
            }

            // The glyph and the title are both positioned from this rectangle, the same one used
            // for hit testing.
            rect = GetGlyphRect();

            // Draw the collapse button
            if (_collapsible)
            {
                g.DrawImage(_collapsed ? _bmpClosed : _bmpOpen, rect);
            }

            if (!String.IsNullOrEmpty(Text))
            {
                Color textColor = Enabled ? _textColor : _textColorDisabled;

                // Padding spaces keep a gap between the border line and the text; the title is
                // painted on BackColor, covering the border line behind it.
                string title = String.Format(" {0} ", Text);
                // The title box starts at the glyph's right edge, spans the measured text plus 4
                // pixels, and is as tall as the caption band (the display rectangle's top).
                rect = new Rectangle(
                    rect.Right,
                    0,
                    TextRenderer.MeasureText(Text, Font).Width + 4,
                    displayRect.Y);
                TextRenderer.DrawText(g, title, Font, rect, textColor, BackColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only a left click inside the glyph toggles; clicks on the caption text or the body
            // just go to the base handler.
            if (this._collapsible && e.Button == MouseButtons.Left)
            {
                if (GetGlyphRect().Contains(e.X, e.Y))
                {
                    Collapsed = !Collapsed;
                }
            }
            
            base.OnMouseDown(e);
        }

        #endregion

        /// <summary>
        /// Releases both glyph bitmaps and clears the fields, so a second Dispose call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        #region Private Implementation

        /// <summary>
        /// Centers the glyph vertically in the caption band at a fixed left offset of 7. Example: a
        /// display top of 16 and a 9x9 glyph give (0,8,0,0), inflated to (-4,4,8,8); X is then set
        /// to 7 and the size to 9x9, so the glyph occupies (7,4,9,9).
        /// </summary>
        internal Rectangle GetGlyphRect()
        {
            Size glyphSize = _bmpOpen.Size;
            Rectangle rect = new Rectangle(
                0,
                (DisplayRectangle.Y / 2),
                0, 0);
            rect.Inflate(glyphSize.Width / 2, glyphSize.Height / 2);
            rect.X = 7;
            rect.Size = glyphSize;

            return rect;
        }

        /// <summary>
        /// Returns a plus box for closed (collapsed) and a minus box for open, preferring the
        /// themed tree-view glyph and drawing a 9x9 fallback otherwise.
        /// </summary>
        private Bitmap CreateNodeGlyph(bool closed)
        {
            if (Application.RenderWithVisualStyles)
            {
                Bitmap bmp = GetVisualStyleGlyph(closed ?
                    VisualStyleElement.TreeView.Glyph.Closed : VisualStyleElement.TreeView.Glyph.Opened);
                if (bmp != null)
                {
                    return bmp;
                }
            }

            // Fallback: a dark 1-pixel frame, a light interior, a horizontal bar across the
            // middle, plus a vertical bar when closed.
            Bitmap bitmap = new Bitmap(9, 9);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Draw the default VSNet-style collapse button
                g.FillRectangle(SystemBrushes.ControlDark, 0, 0, 9, 9);
                g.FillRectangle(SystemBrushes.ControlLightLight, 1, 1, 7, 7);
                g.FillRectangle(SystemBrushes.ControlText, 2, 4, 5, 1);
                if (closed)
                {
                    g.FillRectangle(SystemBrushes.ControlText, 4, 2, 1, 5);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Renders a themed element into a new bitmap at the theme's drawing size. Returns null
        /// when visual styles are off or the element is undefined, which lets CreateNodeGlyph fall
        /// back.
        /// </summary>
        private Bitmap GetVisualStyleGlyph(VisualStyleElement vse)
        {
            if (Application.RenderWithVisualStyles &&
                VisualStyleRenderer.IsElementDefined(vse))
            {
                VisualStyleRenderer rnd;
                Size glyphSize;
                Bitmap bmp;

                // The control's Graphics is used only to ask the renderer for the part size; the
                // glyph itself is painted on the bitmap's own Graphics.
                using (Graphics g = CreateGraphics())
                {
                    rnd = new VisualStyleRenderer(vse);
                    glyphSize = rnd.GetPartSize(g, ThemeSizeType.Draw);
                    bmp = new Bitmap(glyphSize.Width, glyphSize.Height);
                    using (Graphics gr = Graphics.FromImage(bmp))
                    {
                        rnd.DrawBackground(gr, new Rectangle(Point.Empty, glyphSize));
                    }
                }
                return bmp;
            }
            return null;
        }

        private static void DrawRoundRect(Graphics g, Pen pen, Rectangle rc, int radiusX, int radiusY)
        {
            RoundRect(g, null, pen, rc, radiusX, radiusY);
        }

        private static void FillRoundRect(Graphics g, Brush brush, Rectangle rc, int radiusX, int radiusY)
        {
            RoundRect(g, brush, null, rc, radiusX, radiusY);
        }

        /// <summary>
        /// Builds a clockwise path of four edges joined by quarter arcs, then fills and/or strokes
        /// it; a null brush or pen skips that step.
        /// </summary>
        private static void RoundRect(Graphics g, Brush brush, Pen pen, Rectangle rc, int radiusX, int radiusY)
        {
            // Radii are clamped to half the side. An 8-pixel-wide rectangle with radius 5 gets
            // radiusX 4, so the two arcs meet without overlapping.
            if (radiusX > rc.Width / 2)
            {
                radiusX = rc.Width / 2;
            }
            if (radiusY > rc.Height / 2)
            {
                radiusY = rc.Height / 2;
            }
            // Negative sizes draw nothing. Zero radii, or any exception while building or drawing
            // the path, fall through to a plain rectangle.
            if (rc.Width < 0 || rc.Height < 0)
            {
                return;
            }
            if (radiusX > 0 && radiusY > 0)
            {
                try
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddLine(rc.X + radiusX, rc.Y, rc.Right - radiusX, rc.Y);
                        path.AddArc(rc.Right - 2 * radiusX, rc.Y,
                            2 * radiusX, 2 * radiusY,
                            270, 90);

                        path.AddLine(rc.Right, rc.Y + radiusY, rc.Right, rc.Bottom - radiusY);
                        path.AddArc(rc.Right - 2 * radiusX, rc.Bottom - 2 * radiusY,
                            2 * radiusX, 2 * radiusY,
                            0, 90);

                        path.AddLine(rc.Right - radiusX, rc.Bottom, rc.X + radiusX, rc.Bottom);
                        path.AddArc(rc.X, rc.Bottom - 2 * radiusY,
                            2 * radiusX, 2 * radiusY,
                            90, 90);

                        path.AddLine(rc.X, rc.Bottom - radiusY, rc.X, rc.Y + radiusY);
                        path.AddArc(rc.X, rc.Y, 2 * radiusX, 2 * radiusY, 180, 90);

                        if (brush != null)
                        {
                            g.FillPath(brush, path);
                        }
                        if (pen != null)
                        {
                            g.DrawPath(pen, path);
                        }
                    }
                    // Skip the plain-rectangle fallback once the rounded path has been drawn.
                    return;
                }
                catch
                {
                }
            }
            if (brush != null)
            {
                g.FillRectangle(brush, rc);
            }
            if (pen != null)
            {
                g.DrawRectangle(pen, rc);
            }
        }

        #endregion
    }

    internal class CollapsibleGroupBoxDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Returns true over the glyph, so in the designer a click there reaches the control and
        /// toggles Collapsed; the incoming point is in screen coordinates.
        /// </summary>
        protected override bool GetHitTest(Point point)
        {
            CollapsibleGroupBox ctrl = this.Control as CollapsibleGroupBox;
            if (ctrl != null && ctrl.Collapsible)
            {
                point = ctrl.PointToClient(point);
                if (ctrl.GetGlyphRect().Contains(point))
                {
                    return true;
                }
            }
            return base.GetHitTest(point);
        }


        /// <summary>
        /// Draws the designer grid only inside the display rectangle, widened and heightened by one
        /// pixel, so the caption band stays free of grid dots.
        /// </summary>
        protected override void OnPaintAdornments(System.Windows.Forms.PaintEventArgs pe)
        {
            if (this.DrawGrid)
            {
                Control ctrl = this.Control;
                Rectangle rect = this.Control.DisplayRectangle;
                rect.Width++;
                rect.Height++;
                ControlPaint.DrawGrid(pe.Graphics, rect, this.GridSize, ctrl.BackColor);
            }
        }
    }
}
