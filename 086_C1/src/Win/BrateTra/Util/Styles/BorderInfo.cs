// Written from its callers (StyleContext draws a style's "Border" attribute through it, CellBorder reads and builds
// it, SellaRexCollection sets the fixed cells' border, PenStyle derives from it): the border of a cell style.
// A grid cell owns its right and bottom edges, so the widths are kept as margins and drawn inside the cell.
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.BrateTra.Util.Styles
{
    /// <summary>
    /// A flat border: the edges of a cell filled with one brush, one width per edge.
    /// </summary>
    internal class BorderInfo
    {
        internal Margins innerspace = new Margins(0, 0, 0, 0);
        Brush _brush;

        internal BorderInfo() { }

        internal BorderInfo(Color color, int left, int right, int top, int bottom)
            : this(new SolidBrush(color), left, right, top, bottom) { }

        internal BorderInfo(Brush brush, int left, int right, int top, int bottom)
        {
            _brush = brush;
            innerspace = new Margins(left, right, top, bottom);
        }

        /// <summary>The brush the edges are filled with (null draws nothing).</summary>
        internal Brush BorderBrush
        {
            get { return _brush; }
            set { _brush = value; }
        }

        internal Brush Brush
        {
            get { return _brush; }
        }

        /// <summary>The width of each edge.</summary>
        internal Margins Widths
        {
            get { return innerspace; }
            set { innerspace = value ?? new Margins(0, 0, 0, 0); }
        }

        internal Margins GetWidth()
        {
            return innerspace;
        }

        internal Margins GetWidths()
        {
            return innerspace;
        }

        /// <summary>The part of the cell inside the border (left and right swap in right-to-left cells).</summary>
        internal Rectangle InnerRect(Rectangle r, bool rtl)
        {
            return StyleContext.InnerRect(r, GetWidths(), rtl);
        }

        /// <summary>Draws the border inside the cell's rectangle.</summary>
        public virtual void Draw(Graphics g, Rectangle r, bool selected)
        {
            if (_brush == null)
                return;
            Margins m = innerspace;
            if (m.Top > 0) g.FillRectangle(_brush, r.X, r.Y, r.Width, m.Top);
            if (m.Bottom > 0) g.FillRectangle(_brush, r.X, r.Bottom - m.Bottom, r.Width, m.Bottom);
            if (m.Left > 0) g.FillRectangle(_brush, r.X, r.Y, m.Left, r.Height);
            if (m.Right > 0) g.FillRectangle(_brush, r.Right - m.Right, r.Y, m.Right, r.Height);
        }
    }

    /// <summary>No border: the edges keep their widths (a gap) but nothing is drawn.</summary>
    internal class NoBorderInfo : BorderInfo
    {
        internal NoBorderInfo() { }

        internal NoBorderInfo(int left, int right, int top, int bottom)
            : base((Brush)null, left, right, top, bottom) { }
    }

    /// <summary>A border drawn as an outer border with an inner one inside it.</summary>
    internal class CompositeBorderInfo : BorderInfo
    {
        BorderInfo _outer = new NoBorderInfo();
        BorderInfo _inner = new NoBorderInfo();

        internal BorderInfo Outer
        {
            get { return _outer; }
            set { _outer = value ?? new NoBorderInfo(); Update(); }
        }

        internal BorderInfo Inner
        {
            get { return _inner; }
        }

        internal void SetInner(BorderInfo inner)
        {
            _inner = inner ?? new NoBorderInfo();
            Update();
        }

        void Update()
        {
            Margins o = _outer.GetWidths(), i = _inner.GetWidths();
            innerspace = new Margins(o.Left + i.Left, o.Right + i.Right, o.Top + i.Top, o.Bottom + i.Bottom);
        }

        public override void Draw(Graphics g, Rectangle r, bool selected)
        {
            _outer.Draw(g, r, selected);
            _inner.Draw(g, _outer.InnerRect(r, false), selected);
        }
    }

    /// <summary>
    /// A 3D border: a light and a dark line along the edges that have a width (right and bottom), the light
    /// one outside for raised borders, inside for inset ones.
    /// </summary>
    internal abstract class Border3DInfo : BorderInfo
    {
        internal Border3DInfo(int widthV, int widthH)
            : base((Brush)null, 0, widthH, 0, widthV) { }

        protected void DrawEdges(Graphics g, Rectangle r, Brush outer, Brush inner)
        {
            Margins m = innerspace;
            if (m.Bottom > 0)
            {
                g.FillRectangle(outer, r.X, r.Bottom - 1, r.Width, 1);
                if (r.Height > 1) g.FillRectangle(inner, r.X, r.Y, r.Width, 1);
            }
            if (m.Right > 0)
            {
                g.FillRectangle(outer, r.Right - 1, r.Y, 1, r.Height);
                if (r.Width > 1) g.FillRectangle(inner, r.X, r.Y, 1, r.Height);
            }
        }
    }

    internal class RaisedBorderInfo : Border3DInfo
    {
        internal RaisedBorderInfo(int widthV, int widthH) : base(widthV, widthH) { }

        public override void Draw(Graphics g, Rectangle r, bool selected)
        {
            DrawEdges(g, r, SystemBrushes.ControlDark, SystemBrushes.ControlLightLight);
        }
    }

    internal class InsetBorderInfo : Border3DInfo
    {
        internal InsetBorderInfo(int widthV, int widthH) : base(widthV, widthH) { }

        public override void Draw(Graphics g, Rectangle r, bool selected)
        {
            DrawEdges(g, r, SystemBrushes.ControlLightLight, SystemBrushes.ControlDark);
        }
    }

    internal class GrooveBorderInfo : Border3DInfo
    {
        internal GrooveBorderInfo(int widthV, int widthH) : base(widthV, widthH) { }

        public override void Draw(Graphics g, Rectangle r, bool selected)
        {
            DrawEdges(g, r, SystemBrushes.ControlLightLight, SystemBrushes.ControlDark);
            DrawEdges(g, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1), SystemBrushes.ControlDark, SystemBrushes.ControlLightLight);
        }
    }

    internal class FilletBorderInfo : Border3DInfo
    {
        internal FilletBorderInfo(int widthV, int widthH) : base(widthV, widthH) { }

        public override void Draw(Graphics g, Rectangle r, bool selected)
        {
            DrawEdges(g, r, SystemBrushes.ControlDark, SystemBrushes.ControlDark);
        }
    }
}
