// Written from its callers (no Windows Forms part holds it): the core of the product's own element toolkit
// C1.Win.DxToolkit for Windows Forms, on the model of 422's UWP toolkit C1.Xaml.DxToolkit, drawing through GDI+
// (System.Drawing) where the original draws through Direct2D. Only what 268's DxStackPanel and DxScrollBar call is
// here: elements with flags, bounds in pixels, target and minimum sizes, padding and the layout pass at a zoom
// factor k; the panel base with its element collection and spacing; the control that hosts a tree of elements, lays
// it out in its client area and paints it; the scroll bar base. The geometry value RectF is the one of
// stubs/C1UtilDX (linked). The pointer and key events, DxGridPanel, DxScrollViewer and the styles are not written:
// their callers (the pane, PageGridPanel, C1PageHolder) stay out.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    internal enum DxAlignment
    {
        Near,
        Far,
        Center,
        Spread
    }

    internal enum DxOrientation
    {
        Horizontal,
        Vertical
    }

    internal static class DxTool
    {
        // a size below 0.7 pixel is no size: the layout treats it as the smallest one
        internal static float FixTo1(float v)
        {
            return v > 0.7f ? v : 0.7f;
        }

        // Near and Far change places in right-to-left layout
        internal static DxAlignment AdjustRtl(DxAlignment align, bool rtl)
        {
            if (rtl)
            {
                if (align == DxAlignment.Near)
                    return DxAlignment.Far;
                if (align == DxAlignment.Far)
                    return DxAlignment.Near;
            }
            return align;
        }
    }

    /// <summary>An element's padding in device-independent units; read in pixels at a zoom factor.</summary>
    internal struct DxPadding
    {
        private readonly float _left, _top, _right, _bottom;

        public DxPadding(float left, float top, float right, float bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        // left and right change places in right-to-left layout
        internal void Read(out float left, out float top, out float right, out float bottom, float k, bool rtl)
        {
            top = _top * k;
            bottom = _bottom * k;
            left = (rtl ? _right : _left) * k;
            right = (rtl ? _left : _right) * k;
        }
    }

    /// <summary>An element of the tree a DxControl hosts: laid out in pixels relative to its parent.</summary>
    internal class DxElement : IDisposable
    {
        internal const uint FLAG_Hidden = 0x01;
        internal const uint FLAG_EmptyBounds = 0x02;
        internal const uint FLAG_DirtyLayout = 0x04;
        internal const uint FLAG_AutoSized = 0x08;
        internal const uint FLAG_RightToLeft = 0x10;
        // 0x40 and 0x80 are the stack panel's (vertical flow, inverse flow)
        internal const uint FLAG_JustifyToSpread = 0x100;

        private uint _flags = FLAG_EmptyBounds | FLAG_DirtyLayout;
        private RectF _bounds;
        private DxElement _parent;
        private DxControl _host;
        private float _targetWidth, _targetHeight, _minWidth, _minHeight;
        private DxPadding _padding;

        public DxElement Parent
        {
            get { return _parent; }
        }

        internal void SetParent(DxElement parent)
        {
            _parent = parent;
            SetDirty();
        }

        /// <summary>The control hosting the tree (the root's host, found through the parents).</summary>
        internal DxControl Host
        {
            get { return _parent != null ? _parent.Host : _host; }
            set { _host = value; }
        }

        public bool Visible
        {
            get { return !GetFlags(FLAG_Hidden); }
            set
            {
                if (SetFlags(FLAG_Hidden, !value))
                {
                    if (!value)
                        SetBoundsEmpty();
                    SetParentDirty();
                }
            }
        }

        internal bool RightToLeft
        {
            get { return Host != null && Host.RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }

        /// <summary>The wanted width in device-independent units; 0 sizes the element to its content.</summary>
        public float TargetWidth
        {
            get { return _targetWidth; }
            set { if (_targetWidth != value) { _targetWidth = value; SetParentDirty(); } }
        }

        public float TargetHeight
        {
            get { return _targetHeight; }
            set { if (_targetHeight != value) { _targetHeight = value; SetParentDirty(); } }
        }

        internal bool AutoWidth
        {
            get { return _targetWidth <= 0f; }
        }

        internal bool AutoHeight
        {
            get { return _targetHeight <= 0f; }
        }

        public float MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; SetParentDirty(); }
        }

        public float MinHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; SetParentDirty(); }
        }

        internal DxPadding Padding
        {
            get { return _padding; }
            set { _padding = value; SetDirty(); }
        }

        /// <summary>Whether the last layout sized the element to its content on one side at least.</summary>
        internal bool AutoSized
        {
            get { return GetFlags(FLAG_AutoSized); }
            set { SetFlags(FLAG_AutoSized, value); }
        }

        /// <summary>The bounds in pixels, relative to the parent.</summary>
        internal RectF Bounds
        {
            get { return _bounds; }
            set
            {
                _bounds = value;
                ClearFlags(FLAG_EmptyBounds | FLAG_DirtyLayout);
            }
        }

        internal bool EmptyBounds
        {
            get { return GetFlags(FLAG_EmptyBounds); }
        }

        internal void SetBoundsEmpty()
        {
            _bounds = RectF.Empty;
            SetFlags(FLAG_EmptyBounds);
        }

        internal float PixelLeft { get { return _bounds.Left; } }
        internal float PixelTop { get { return _bounds.Top; } }
        internal float PixelWidth { get { return _bounds.Width; } }
        internal float PixelHeight { get { return _bounds.Height; } }

        // moves the element without changing its size
        internal void SetPixelX(float x)
        {
            _bounds.X = x;
        }

        internal void SetPixelY(float y)
        {
            _bounds.Y = y;
        }

        /// <summary>Marks the element's layout dirty, and its parents' while their size follows their content;
        /// the host lays the tree out again.</summary>
        internal void SetDirty()
        {
            DxElement e = this;
            while (e != null)
            {
                if (!e.SetFlags(FLAG_DirtyLayout, true))
                    return;
                if (!e.AnyFlags(FLAG_EmptyBounds | FLAG_AutoSized))
                    break;
                e = e._parent;
            }
            DxControl host = Host;
            if (host != null)
                host.RequestLayout();
        }

        private void SetParentDirty()
        {
            if (_parent != null)
                _parent.SetDirty();
            else
                SetDirty();
        }

        /// <summary>Keeps the present layout when it is clean and fits the asked size (0 asks any size):
        /// gives back the present size and true.</summary>
        internal bool CheckLayout(ref float width, ref float height, float k)
        {
            if (!AnyFlags(FLAG_EmptyBounds | FLAG_DirtyLayout | FLAG_AutoSized))
            {
                float w = _bounds.Width, h = _bounds.Height;
                if ((width == 0 || width == w) && (height == 0 || height == h))
                {
                    width = w;
                    height = h;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Lays the element out in the given size (0 on a side: sized to its content) and gives back its
        /// size; the caller places it.</summary>
        internal virtual void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;
            if (width == 0)
                width = DxTool.FixTo1(_minWidth * k);
            if (height == 0)
                height = DxTool.FixTo1(_minHeight * k);
        }

        /// <summary>Draws the element at its bounds shifted by the offset (its parent's origin in the control).</summary>
        internal virtual void Render(Graphics g, float offsetX, float offsetY)
        {
        }

        /// <summary>The deepest visible element under the point (in the parent's pixels), or null.</summary>
        internal virtual DxElement HitTest(float x, float y)
        {
            return Visible && !EmptyBounds && _bounds.Contains(x, y) ? this : null;
        }

        internal bool GetFlags(uint flags)
        {
            return (_flags & flags) == flags;
        }

        internal bool AnyFlags(uint flags)
        {
            return (_flags & flags) != 0;
        }

        internal void SetFlags(uint flags)
        {
            _flags |= flags;
        }

        // true when the flags changed
        internal bool SetFlags(uint flags, bool value)
        {
            uint old = _flags;
            _flags = value ? _flags | flags : _flags & ~flags;
            return old != _flags;
        }

        internal void ClearFlags(uint flags)
        {
            _flags &= ~flags;
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>The elements of a panel, in their order of layout; adding or removing one re-lays the panel.</summary>
    internal class DxElementCollection
    {
        private readonly DxElement _owner;
        private readonly List<DxElement> _list = new List<DxElement>();

        internal DxElementCollection(DxElement owner)
        {
            _owner = owner;
        }

        internal IList<DxElement> InnerList
        {
            get { return _list; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public DxElement this[int index]
        {
            get { return _list[index]; }
        }

        public void Add(DxElement element)
        {
            if (element.Parent != null)
                throw new InvalidOperationException("The element already belongs to a panel.");
            _list.Add(element);
            element.SetParent(_owner);
            _owner.SetDirty();
        }

        public bool Remove(DxElement element)
        {
            if (!_list.Remove(element))
                return false;
            element.SetParent(null);
            _owner.SetDirty();
            return true;
        }
    }

    /// <summary>A panel: an element that lays out, draws and hit-tests its child elements.</summary>
    internal abstract class DxBasePanel : DxElement
    {
        private readonly DxElementCollection _elements;
        private float _hSpacing, _vSpacing;

        protected DxBasePanel()
        {
            _elements = new DxElementCollection(this);
        }

        public DxElementCollection Elements
        {
            get { return _elements; }
        }

        /// <summary>The space between two neighbours in a row, in device-independent units.</summary>
        public float HorizontalSpacing
        {
            get { return _hSpacing; }
            set { if (_hSpacing != value) { _hSpacing = value; SetDirty(); } }
        }

        public float VerticalSpacing
        {
            get { return _vSpacing; }
            set { if (_vSpacing != value) { _vSpacing = value; SetDirty(); } }
        }

        internal override void Render(Graphics g, float offsetX, float offsetY)
        {
            float x = offsetX + PixelLeft, y = offsetY + PixelTop;
            foreach (DxElement e in _elements.InnerList)
                if (e.Visible && !e.EmptyBounds)
                    e.Render(g, x, y);
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (base.HitTest(x, y) == null)
                return null;
            x -= PixelLeft;
            y -= PixelTop;
            IList<DxElement> list = _elements.InnerList;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                DxElement hit = list[i].HitTest(x, y);
                if (hit != null)
                    return hit;
            }
            return this;
        }

        public override void Dispose()
        {
            foreach (DxElement e in _elements.InnerList)
                e.Dispose();
            base.Dispose();
        }
    }

    /// <summary>A control hosting a tree of elements: lays the root out over its client area at its zoom factor and
    /// paints the tree through GDI+.</summary>
    internal class DxControl : Control
    {
        private DxElement _root;
        private float _zoom = 1f;

        public DxControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint, true);
        }

        internal DxElement RootElement
        {
            get { return _root; }
            set
            {
                if (_root != null)
                    _root.Host = null;
                _root = value;
                if (_root != null)
                {
                    _root.Host = this;
                    _root.SetDirty();
                }
                RequestLayout();
            }
        }

        /// <summary>The scale from device-independent units to pixels (k of the layout).</summary>
        internal float ZoomFactor
        {
            get { return _zoom; }
            set
            {
                if (value <= 0f)
                    throw new ArgumentOutOfRangeException("value");
                if (_zoom != value)
                {
                    _zoom = value;
                    if (_root != null)
                        _root.SetFlags(DxElement.FLAG_DirtyLayout);
                    RequestLayout();
                }
            }
        }

        internal void RequestLayout()
        {
            PerformLayout();
            Invalidate();
        }

        /// <summary>Lays the tree out over the client area now if it is dirty.</summary>
        internal void UpdateLayout()
        {
            if (_root == null || !_root.Visible)
                return;
            if (!_root.AnyFlags(DxElement.FLAG_DirtyLayout | DxElement.FLAG_EmptyBounds))
            {
                Size cs = ClientSize;
                if (_root.PixelWidth == cs.Width && _root.PixelHeight == cs.Height)
                    return;
            }
            float w = Math.Max(1, ClientSize.Width), h = Math.Max(1, ClientSize.Height);
            _root.SetFlags(DxElement.FLAG_DirtyLayout);
            _root.Layout(ref w, ref h, _zoom);
            _root.Bounds = new RectF(w, h);
        }

        internal DxElement HitTest(Point pt)
        {
            UpdateLayout();
            return _root == null ? null : _root.HitTest(pt.X, pt.Y);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            UpdateLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            UpdateLayout();
            if (_root != null && _root.Visible && !_root.EmptyBounds)
                _root.Render(e.Graphics, 0f, 0f);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _root != null)
                _root.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A scroll bar element: the value scrolls a view of ViewSize over a content of Maximum pixels; the
    /// thumb is drawn in proportion.</summary>
    internal class DxScrollBar : DxElement
    {
        private const float Thickness = 17f;
        private readonly bool _vertical;
        private float _maximum, _viewSize, _value;

        protected DxScrollBar(bool vertical)
        {
            _vertical = vertical;
        }

        public bool Vertical
        {
            get { return _vertical; }
        }

        /// <summary>The length of the content.</summary>
        public float Maximum
        {
            get { return _maximum; }
            set { _maximum = Math.Max(0f, value); Value = _value; }
        }

        /// <summary>The length of the view over the content.</summary>
        public float ViewSize
        {
            get { return _viewSize; }
            set { _viewSize = Math.Max(0f, value); Value = _value; }
        }

        /// <summary>The first shown position of the content, kept between 0 and Maximum - ViewSize.</summary>
        public float Value
        {
            get { return _value; }
            set
            {
                float v = Math.Max(0f, Math.Min(value, Math.Max(0f, _maximum - _viewSize)));
                if (v != _value)
                {
                    _value = v;
                    DxControl host = Host;
                    if (host != null)
                        host.Invalidate();
                }
            }
        }

        /// <summary>Whether there is anything to scroll.</summary>
        public bool Scrollable
        {
            get { return _maximum > _viewSize; }
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;
            if (_vertical && width == 0)
                width = Thickness * k;
            if (!_vertical && height == 0)
                height = Thickness * k;
            base.Layout(ref width, ref height, k);
        }

        /// <summary>The thumb in the bar's own pixels.</summary>
        internal RectangleF ThumbRect
        {
            get
            {
                float len = _vertical ? PixelHeight : PixelWidth;
                float across = _vertical ? PixelWidth : PixelHeight;
                if (!Scrollable || len <= 0)
                    return RectangleF.Empty;
                float tl = Math.Max(across, len * _viewSize / _maximum);
                float pos = (len - tl) * _value / (_maximum - _viewSize);
                return _vertical ? new RectangleF(0, pos, across, tl) : new RectangleF(pos, 0, tl, across);
            }
        }

        internal override void Render(Graphics g, float offsetX, float offsetY)
        {
            float x = offsetX + PixelLeft, y = offsetY + PixelTop;
            g.FillRectangle(SystemBrushes.ScrollBar, x, y, PixelWidth, PixelHeight);
            RectangleF t = ThumbRect;
            if (!t.IsEmpty)
                g.FillRectangle(SystemBrushes.ControlDark, t.X + x, t.Y + y, t.Width, t.Height);
        }
    }
}
