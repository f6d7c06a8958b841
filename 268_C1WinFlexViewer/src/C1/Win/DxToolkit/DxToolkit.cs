// Written from its callers (no Windows Forms part holds it): the core of the product's own element toolkit
// C1.Win.DxToolkit for Windows Forms, on the model of 422's UWP toolkit C1.Xaml.DxToolkit, drawing through GDI+
// (System.Drawing) where the original draws through Direct2D. Here: elements with flags, bounds in pixels, target and
// minimum sizes, padding and the layout pass at a zoom factor k; the virtuals the viewer's elements override (focus,
// hit test, capture, cursor, tool tip, keys, pointer events, the top layer, Render(offsetX, offsetY, clipRect)); the
// panel base with its element collection and spacing; the content element; the control that hosts a tree of
// elements, lays it out in its client area, paints it, routes the mouse and the keys to its elements and runs a
// worker thread for its host's background jobs; the scroll bar base. The DirectX side of the host (IDxHostControl's
// factories and device context) is in DxHost.cs; the pointer and key events in DxEvents.cs; the grid, the scroll
// viewer and the flow panel in files of their own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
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

        // where a length sits in a room of another length by the alignment (Spread as Near)
        internal static float Align(DxAlignment align, float room, float length)
        {
            switch (align)
            {
                case DxAlignment.Far:
                    return room - length;
                case DxAlignment.Center:
                    return (room - length) / 2f;
                default:
                    return 0f;
            }
        }
    }

    /// <summary>An element's padding in device-independent units, read in pixels at a zoom factor; a change re-lays
    /// its element.</summary>
    internal class DxPadding
    {
        private readonly DxElement _element;
        private float _left, _top, _right, _bottom;

        public DxPadding(DxElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            _element = element;
        }

        internal float Left { get { return _left; } }
        internal float Top { get { return _top; } }
        internal float Right { get { return _right; } }
        internal float Bottom { get { return _bottom; } }

        internal void Update(float all)
        {
            Update(all, all, all, all);
        }

        internal void Update(float left, float top, float right, float bottom)
        {
            if (_left != left || _top != top || _right != right || _bottom != bottom)
            {
                _left = left;
                _top = top;
                _right = right;
                _bottom = bottom;
                _element.SetDirty();
            }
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
        private IDxHostControl _hostControl;
        private float _targetWidth, _targetHeight, _minWidth, _minHeight;
        private DxPadding _padding;

        public DxElement Parent
        {
            get { return _parent; }
        }

        internal void SetParent(DxElement parent)
        {
            if (parent == null && _parent != null)
            {
                DxControl host = Host;
                if (host != null)
                    host.ForgetElement(this);
            }
            _parent = parent;
            SetDirty();
        }

        /// <summary>The control hosting the tree: the one given to this element or to one of its parents.</summary>
        internal IDxHostControl HostControl
        {
            get
            {
                for (DxElement e = this; e != null; e = e._parent)
                    if (e._hostControl != null)
                        return e._hostControl;
                return null;
            }
        }

        /// <summary>Gives the element its host control (a panel passes it on to its children).</summary>
        internal virtual void SetHostControl(IDxHostControl hostControl)
        {
            _hostControl = hostControl;
        }

        internal DxControl Host
        {
            get { return HostControl as DxControl; }
        }

        public bool Visible
        {
            get { return !GetFlags(FLAG_Hidden); }
            set
            {
                if (SetFlags(FLAG_Hidden, !value))
                {
                    if (!value)
                    {
                        DxControl host = Host;
                        if (host != null)
                            host.ForgetElement(this);
                        SetBoundsEmpty();
                    }
                    SetParentDirty();
                    Invalidate();
                }
            }
        }

        /// <summary>Whether the element and all its parents are visible.</summary>
        internal bool IsVisible
        {
            get
            {
                for (DxElement e = this; e != null; e = e._parent)
                    if (e.GetFlags(FLAG_Hidden))
                        return false;
                return true;
            }
        }

        internal bool RightToLeft
        {
            get
            {
                IDxHostControl hc = HostControl;
                return hc != null && hc.RightToLeft;
            }
        }

        /// <summary>The zoom factor the element is laid out at: the host's, times that of each zooming scroll viewer
        /// above it.</summary>
        internal float ActualZoom
        {
            get
            {
                if (_parent != null)
                    return _parent.ChildZoom;
                DxControl host = Host;
                return host != null ? host.ZoomFactor : 1f;
            }
        }

        /// <summary>The zoom factor the element lays its children out at.</summary>
        internal virtual float ChildZoom
        {
            get { return ActualZoom; }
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

        /// <summary>The padding, made on first use.</summary>
        internal DxPadding Padding
        {
            get
            {
                if (_padding == null)
                    _padding = new DxPadding(this);
                return _padding;
            }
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
                width = DxTool.FixTo1((AutoWidth ? _minWidth : Math.Max(_minWidth, _targetWidth)) * k);
            if (height == 0)
                height = DxTool.FixTo1((AutoHeight ? _minHeight : Math.Max(_minHeight, _targetHeight)) * k);
        }

        /// <summary>Draws the element at its bounds shifted by the offset (its parent's origin in the control's client
        /// area), within the clip (client pixels); the surface is the host's (its device context, or the paint's
        /// Graphics that Render(Graphics, …) is given by default).</summary>
        internal virtual void Render(float offsetX, float offsetY, RectF clipRect)
        {
            DxControl host = Host;
            Graphics g = host == null ? null : host.RenderGraphics;
            if (g != null)
                Render(g, offsetX, offsetY);
        }

        /// <summary>Draws the element through GDI+ on the paint's Graphics, at its bounds shifted by the offset.
        /// </summary>
        internal virtual void Render(Graphics g, float offsetX, float offsetY)
        {
        }

        /// <summary>Whether the element draws a layer over the whole tree (RenderTopLayer, after the tree).</summary>
        internal virtual bool HasTopLayer
        {
            get { return false; }
        }

        /// <summary>Draws the element's top layer; the offset is the one its Render got.</summary>
        internal virtual void RenderTopLayer(float offsetX, float offsetY, RectF clipRect)
        {
        }

        /// <summary>The deepest visible element under the point (in the parent's pixels), or null; the pointer's
        /// events go to it and up its parents.</summary>
        internal virtual DxElement HitTest(float x, float y)
        {
            return IsVisible && !EmptyBounds && _bounds.Contains(x, y) ? this : null;
        }

        /// <summary>Whether the element itself takes the pointer (a press on it gives it the focus when it is
        /// focusable).</summary>
        internal virtual bool HitTestable
        {
            get { return false; }
        }

        internal virtual bool Focusable
        {
            get { return false; }
        }

        /// <summary>Whether a press on the element keeps the pointer's events on it until the release.</summary>
        internal virtual bool CanCapture
        {
            get { return false; }
        }

        /// <summary>Whether the element pans its scroll viewer by touch.</summary>
        internal virtual bool SupportsPanning
        {
            get { return false; }
        }

        /// <summary>The cursor code over the element (the host maps it to a cursor): the parent's by default.</summary>
        internal virtual int Cursor
        {
            get { return _parent == null ? 0 : _parent.Cursor; }
        }

        internal virtual string ToolTipText
        {
            get { return _parent == null ? string.Empty : _parent.ToolTipText; }
        }

        /// <summary>Whether the focused element takes a key itself (Handled) rather than the form: passed up to the
        /// parents until one claims it.</summary>
        internal virtual void OnIsInputKey(DxKeyEventArgs e)
        {
            if (!e.Handled && _parent != null)
                _parent.OnIsInputKey(e);
        }

        internal virtual void OnKeyDown(DxKeyEventArgs e)
        {
            if (!e.Handled && _parent != null)
                _parent.OnKeyDown(e);
        }

        /// <summary>A pointer event on the element, in its own pixels; passed up to the parents (in theirs) until one
        /// handles it.</summary>
        internal virtual void OnPointerEvent(DxPointerEventArgs e)
        {
            if (!e.Handled && _parent != null)
            {
                e.X += _bounds.Left;
                e.Y += _bounds.Top;
                _parent.OnPointerEvent(e);
            }
        }

        /// <summary>Whether the element has the host's keyboard focus.</summary>
        internal bool Focused
        {
            get
            {
                DxControl host = Host;
                return host != null && host.FocusedElement == this;
            }
        }

        /// <summary>Gives the keyboard focus to the element or the nearest focusable parent (and the host control).
        /// </summary>
        internal bool Focus()
        {
            DxControl host = Host;
            if (host == null)
                return false;
            for (DxElement e = this; e != null; e = e._parent)
            {
                if (e.Focusable && e.IsVisible)
                {
                    host.FocusedElement = e;
                    if (host.CanFocus && !host.Focused)
                        host.Focus();
                    return true;
                }
            }
            return false;
        }

        /// <summary>Asks the host to repaint the element's area.</summary>
        internal void Invalidate()
        {
            DxControl host = Host;
            if (host == null)
                return;
            RectF r;
            if (!EmptyBounds && host.GetClientBounds(this, out r))
                host.Invalidate(new Rectangle((int)Math.Floor(r.Left), (int)Math.Floor(r.Top),
                    (int)Math.Ceiling(r.Width) + 1, (int)Math.Ceiling(r.Height) + 1));
            else
                host.Invalidate();
        }

        /// <summary>A descendant's bounds in this element's pixels (its children's space), each parent's position
        /// added; cropped, also clipped by each parent between. False when the element is no descendant or has no
        /// bounds (or, cropped, nothing of it is left).</summary>
        internal bool GetChildBounds(DxElement element, bool cropped, out RectF bounds)
        {
            bounds = RectF.Empty;
            if (element == null || element.EmptyBounds)
                return false;
            RectF r = element.Bounds;
            for (DxElement current = element._parent; current != this; current = current._parent)
            {
                if (current == null || current.EmptyBounds)
                    return false;
                RectF pb = current.Bounds;
                r.Offset(pb.Left, pb.Top);
                if (cropped)
                {
                    r.IntersectFast(ref pb);
                    if (!r.HasSpace)
                        return false;
                }
            }
            bounds = r;
            return true;
        }

        /// <summary>The element's children (a panel's elements, a content element's content).</summary>
        internal virtual int ChildCount
        {
            get { return 0; }
        }

        internal virtual DxElement GetChild(int index)
        {
            throw new ArgumentOutOfRangeException("index");
        }

        /// <summary>Lays out again, at their present sizes, the elements below this one whose layout is dirty while
        /// their own size is fixed (their parents' layouts stand).</summary>
        internal void UpdateDirtyLayouts()
        {
            for (int i = 0, n = ChildCount; i < n; i++)
            {
                DxElement c = GetChild(i);
                if (!c.Visible || c.EmptyBounds)
                    continue;
                if (c.GetFlags(FLAG_DirtyLayout))
                {
                    RectF b = c.Bounds;
                    float w = b.Width, h = b.Height;
                    c.Layout(ref w, ref h, c.ActualZoom);
                    c.Bounds = b;
                    c.Invalidate();
                }
                else
                    c.UpdateDirtyLayouts();
            }
        }

        internal bool IsParent(DxElement e)
        {
            for (DxElement current = _parent; current != null; current = current._parent)
                if (current == e)
                    return true;
            return false;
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

        public int IndexOf(DxElement element)
        {
            return _list.IndexOf(element);
        }

        public void Add(DxElement element)
        {
            if (element.Parent != null)
                throw new InvalidOperationException("The element already belongs to a panel.");
            _list.Add(element);
            element.SetParent(_owner);
            IDxHostControl hc = _owner.HostControl;
            if (hc != null)
                element.SetHostControl(hc);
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

        /// <summary>Removes every element; with dispose, disposes each too.</summary>
        public void Clear(bool dispose)
        {
            if (_list.Count == 0)
                return;
            DxElement[] items = _list.ToArray();
            _list.Clear();
            foreach (DxElement e in items)
            {
                e.SetParent(null);
                if (dispose)
                    e.Dispose();
            }
            _owner.SetDirty();
            _owner.Invalidate();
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

        internal override void SetHostControl(IDxHostControl hostControl)
        {
            base.SetHostControl(hostControl);
            foreach (DxElement e in _elements.InnerList)
                e.SetHostControl(hostControl);
        }

        internal override int ChildCount
        {
            get { return _elements.Count; }
        }

        internal override DxElement GetChild(int index)
        {
            return _elements[index];
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            RenderChildren(this, _elements.InnerList, offsetX, offsetY, clipRect);
        }

        // draws the visible children that meet the clip (cut to the element's bounds), and queues their top layers
        internal static void RenderChildren(DxElement owner, IList<DxElement> children, float offsetX, float offsetY, RectF clipRect)
        {
            RectF own = owner.Bounds;
            own.Offset(offsetX, offsetY);
            clipRect.IntersectFast(ref own);
            if (!clipRect.HasSpace)
                return;
            float x = own.Left, y = own.Top;
            DxControl host = owner.Host;
            for (int i = 0; i < children.Count; i++)
            {
                DxElement e = children[i];
                if (!e.Visible || e.EmptyBounds)
                    continue;
                if (e.HasTopLayer && host != null)
                    host.QueueTopLayer(e, x, y);
                RectF r = e.Bounds;
                r.Offset(x, y);
                r.IntersectFast(ref clipRect);
                if (r.HasSpace)
                    e.Render(x, y, clipRect);
            }
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (!IsVisible || EmptyBounds || !Bounds.Contains(x, y))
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

    /// <summary>An element that holds one content element inside its padding, placed by its alignments (Near by
    /// default; Spread stretches the content over the room).</summary>
    internal class DxContentElement : DxElement
    {
        private DxElement _content;
        private DxAlignment _alignH, _alignV;

        public DxElement Content
        {
            get { return _content; }
            set
            {
                if (_content == value)
                    return;
                if (_content != null)
                    _content.SetParent(null);
                _content = value;
                if (value != null)
                {
                    if (value.Parent != null)
                        throw new InvalidOperationException("The element already belongs to a panel.");
                    value.SetParent(this);
                    IDxHostControl hc = HostControl;
                    if (hc != null)
                        value.SetHostControl(hc);
                }
                SetDirty();
                Invalidate();
            }
        }

        public DxAlignment HorizontalAlignment
        {
            get { return _alignH; }
            set { if (_alignH != value) { _alignH = value; SetDirty(); } }
        }

        public DxAlignment VerticalAlignment
        {
            get { return _alignV; }
            set { if (_alignV != value) { _alignV = value; SetDirty(); } }
        }

        internal override void SetHostControl(IDxHostControl hostControl)
        {
            base.SetHostControl(hostControl);
            if (_content != null)
                _content.SetHostControl(hostControl);
        }

        internal override int ChildCount
        {
            get { return _content == null ? 0 : 1; }
        }

        internal override DxElement GetChild(int index)
        {
            return index == 0 && _content != null ? _content : base.GetChild(index);
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;
            float pL, pT, pR, pB;
            bool rtl = RightToLeft;
            Padding.Read(out pL, out pT, out pR, out pB, k, rtl);
            bool autoW = width == 0, autoH = height == 0;
            float cw = 0f, ch = 0f;
            DxElement c = _content;
            if (c != null && c.Visible)
            {
                MeasureContent(c, autoW ? 0f : Math.Max(0f, width - pL - pR), autoH ? 0f : Math.Max(0f, height - pT - pB),
                    ChildZoom, out cw, out ch);
                if (cw < 0.5f || ch < 0.5f)
                {
                    c.SetBoundsEmpty();
                    cw = ch = 0f;
                }
            }
            if (autoW)
                width = DxTool.FixTo1(Math.Max(cw + pL + pR, MinWidth * k));
            if (autoH)
                height = DxTool.FixTo1(Math.Max(ch + pT + pB, MinHeight * k));
            ContentLaidOut(width, height, cw, ch, pL, pT, pR, pB, rtl);
        }

        /// <summary>Lays the content out in the room inside the padding (0 on a side: any): Spread stretches it over
        /// the room, else it takes its target size or its own.</summary>
        internal virtual void MeasureContent(DxElement c, float roomW, float roomH, float kc, out float cw, out float ch)
        {
            cw = roomW > 0f && _alignH == DxAlignment.Spread ? roomW : (c.AutoWidth ? 0f : c.TargetWidth * kc);
            ch = roomH > 0f && _alignV == DxAlignment.Spread ? roomH : (c.AutoHeight ? 0f : c.TargetHeight * kc);
            c.AutoSized = cw == 0 || ch == 0;
            c.Layout(ref cw, ref ch, kc);
        }

        /// <summary>The content is laid out in its size (0: none) and the element in its own: places the content.
        /// </summary>
        internal virtual void ContentLaidOut(float width, float height, float cw, float ch, float pL, float pT, float pR, float pB, bool rtl)
        {
            if (_content != null && cw > 0f)
                PlaceContent(_content, width, height, cw, ch, pL, pT, pR, pB, rtl);
        }

        /// <summary>Places the laid-out content in the room inside the padding.</summary>
        internal virtual void PlaceContent(DxElement c, float width, float height, float cw, float ch,
            float pL, float pT, float pR, float pB, bool rtl)
        {
            float x = pL + DxTool.Align(DxTool.AdjustRtl(_alignH, rtl), width - pL - pR, cw);
            float y = pT + DxTool.Align(_alignV, height - pT - pB, ch);
            c.Bounds = new RectF(x, y, cw, ch);
        }

        internal override void Render(float offsetX, float offsetY, RectF clipRect)
        {
            if (_content != null)
                DxBasePanel.RenderChildren(this, new DxElement[] { _content }, offsetX, offsetY, clipRect);
        }

        internal override DxElement HitTest(float x, float y)
        {
            if (!IsVisible || EmptyBounds || !Bounds.Contains(x, y))
                return null;
            if (_content != null)
            {
                DxElement hit = _content.HitTest(x - PixelLeft, y - PixelTop);
                if (hit != null)
                    return hit;
            }
            return this;
        }

        public override void Dispose()
        {
            if (_content != null)
                _content.Dispose();
            base.Dispose();
        }
    }

    /// <summary>A control hosting a tree of elements: lays the root out over its client area at its zoom factor,
    /// paints the tree through GDI+, routes the mouse to the element under it (or the one that captured it) and the
    /// keys to the focused element, and runs a worker thread for background jobs (OnDoWork) on request.</summary>
    public partial class DxControl : Control
    {
        private DxElement _root;
        private float _zoom = 1f;
        private DxElement _focused, _capture, _pressed, _hot;
        private Point _pressPoint;
        private bool _inLayout, _layoutAgain;
        private Graphics _renderGraphics;
        private readonly List<KeyValuePair<DxElement, PointF>> _topLayers = new List<KeyValuePair<DxElement, PointF>>();
        private ToolTip _toolTip;
        private string _toolTipText = string.Empty;
        private readonly object _workerSync = new object();
        // GDI+ here (libgdiplus) lays text out through Pango, which is not safe on two threads at once: the worker's
        // jobs and the controls' layout and paint take turns
        internal static readonly object DrawSync = new object();
        private Thread _worker;
        private bool _stopWorker;
        private SynchronizationContext _uiContext;

        /// <summary>Largest pointer travel between press and release that still makes a click, in pixels.</summary>
        internal const int ClickTolerance = 4;

        public DxControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        internal DxElement RootElement
        {
            get { return _root; }
            set
            {
                if (_root != null)
                    _root.SetHostControl(null);
                _root = value;
                _focused = _capture = _pressed = _hot = null;
                if (_root != null)
                {
                    _root.SetHostControl(this);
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

        internal DxElement FocusedElement
        {
            get { return _focused; }
            set
            {
                if (_focused != value)
                {
                    DxElement old = _focused;
                    _focused = value;
                    if (old != null)
                        old.Invalidate();
                    if (value != null)
                        value.Invalidate();
                }
            }
        }

        /// <summary>The element that took the pointer at a press, until the release.</summary>
        internal DxElement CaptureElement
        {
            get { return _capture; }
        }

        /// <summary>The surface of the paint in progress (null outside OnPaint).</summary>
        internal Graphics RenderGraphics
        {
            get { return _renderGraphics; }
        }

        // an element leaves the tree or hides: it loses the focus, the capture and the press
        internal void ForgetElement(DxElement e)
        {
            if (_focused != null && (_focused == e || _focused.IsParent(e)))
                _focused = null;
            if (_capture != null && (_capture == e || _capture.IsParent(e)))
                _capture = null;
            if (_pressed != null && (_pressed == e || _pressed.IsParent(e)))
                _pressed = null;
            if (_hot != null && (_hot == e || _hot.IsParent(e)))
                _hot = null;
        }

        // a layout is asked for: it is made before the next paint or hit test (or by UpdateLayout)
        internal void RequestLayout()
        {
            if (_inLayout)
                _layoutAgain = true;
            Invalidate();
        }

        /// <summary>Lays the tree out over the client area now if it is dirty (again, a few times at most, when the
        /// layout itself changed sizes).</summary>
        internal void UpdateLayout()
        {
            if (_root == null || !_root.Visible || _inLayout)
                return;
            _inLayout = true;
            try
            {
                int passes = 0;
                lock (DrawSync)
                    do
                    {
                        _layoutAgain = false;
                        LayoutPass();
                    }
                    while (_layoutAgain && ++passes < 3);
            }
            finally
            {
                _inLayout = false;
            }
        }

        private void LayoutPass()
        {
            Size cs = ClientSize;
            if (!_root.AnyFlags(DxElement.FLAG_DirtyLayout | DxElement.FLAG_EmptyBounds)
                && _root.PixelWidth == cs.Width && _root.PixelHeight == cs.Height)
            {
                _root.UpdateDirtyLayouts();
                return;
            }
            float w = Math.Max(1, cs.Width), h = Math.Max(1, cs.Height);
            _root.SetFlags(DxElement.FLAG_DirtyLayout);
            _root.Layout(ref w, ref h, _zoom);
            _root.Bounds = new RectF(w, h);
        }

        internal DxElement HitTest(Point pt)
        {
            UpdateLayout();
            return _root == null ? null : _root.HitTest(pt.X, pt.Y);
        }

        // the element the pointer's events at a point go to: the nearest one that takes the pointer itself (HitTestable)
        // from the deepest one hit, else the deepest
        private DxElement PointerTarget(Point pt)
        {
            DxElement hit = HitTest(pt);
            for (DxElement e = hit; e != null; e = e.Parent)
                if (e.HitTestable)
                    return e;
            return hit;
        }

        /// <summary>An element's bounds in the client area (each parent's position added).</summary>
        internal bool GetClientBounds(DxElement element, out RectF bounds)
        {
            bounds = RectF.Empty;
            if (_root == null || element == null || element.EmptyBounds)
                return false;
            if (element == _root)
            {
                bounds = _root.Bounds;
                return true;
            }
            if (!_root.GetChildBounds(element, false, out bounds))
                return false;
            bounds.Offset(_root.PixelLeft, _root.PixelTop);
            return true;
        }

        internal void QueueTopLayer(DxElement e, float offsetX, float offsetY)
        {
            _topLayers.Add(new KeyValuePair<DxElement, PointF>(e, new PointF(offsetX, offsetY)));
        }

        /// <summary>The cursor for an element's cursor code: 1 hand, 2 and 3 the hand over and grabbing a page,
        /// 4 the text beam, 5 and 6 the splitters' sizing cursors; else the control's own cursor.</summary>
        protected virtual Cursor GetCursor(int code)
        {
            switch (code)
            {
                case 1:
                    return Cursors.Hand;
                case 2:
                case 3:
                    return Cursors.SizeAll;
                case 4:
                    return Cursors.IBeam;
                case 5:
                    return Cursors.HSplit;
                case 6:
                    return Cursors.VSplit;
                default:
                    return Cursors.Default;
            }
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
            if (_root == null || !_root.Visible || _root.EmptyBounds)
                return;
            Rectangle c = e.ClipRectangle;
            RenderTree(e.Graphics, new RectF(c.Left, c.Top, c.Width, c.Height));
        }

        /// <summary>Draws the tree, then the top layers, on the surface within the clip (client pixels).</summary>
        internal void RenderTree(Graphics g, RectF clip)
        {
            _renderGraphics = g;
            _topLayers.Clear();
            Monitor.Enter(DrawSync);
            try
            {
                BeginRender(g);
                RectF r = _root.Bounds;
                r.IntersectFast(ref clip);
                if (r.HasSpace)
                {
                    if (_root.HasTopLayer)
                        QueueTopLayer(_root, 0f, 0f);
                    _root.Render(0f, 0f, clip);
                }
                foreach (KeyValuePair<DxElement, PointF> t in _topLayers)
                    t.Key.RenderTopLayer(t.Value.X, t.Value.Y, clip);
            }
            finally
            {
                EndRender();
                _topLayers.Clear();
                _renderGraphics = null;
                Monitor.Exit(DrawSync);
            }
        }

        // the DirectX side's device context over the surface (DxHost.cs)
        partial void BeginRender(Graphics g);

        partial void EndRender();

        partial void DisposeDx();

        #region pointer

        // the element's own pixels for a client point
        private DxPointerEventArgs MakePointerEvent(DxElement target, MouseEventArgs me, DxPointerEventType type)
        {
            var e = new DxPointerEventArgs(me, type, ModifierKeys);
            RectF b;
            if (GetClientBounds(target, out b))
            {
                e.X = me.X - b.Left;
                e.Y = me.Y - b.Top;
            }
            return e;
        }

        // sends an event to the element (which passes it up) and tells whether it was handled
        private bool Dispatch(DxElement target, MouseEventArgs me, DxPointerEventType type)
        {
            if (target == null)
                return false;
            DxPointerEventArgs e = MakePointerEvent(target, me, type);
            target.OnPointerEvent(e);
            return e.Handled;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            DxElement target = _capture ?? PointerTarget(e.Location);
            _pressed = target;
            _pressPoint = e.Location;
            if (target != null && _capture == null)
            {
                for (DxElement c = target; c != null; c = c.Parent)
                {
                    if (c.CanCapture)
                    {
                        _capture = c;
                        Capture = true;
                        break;
                    }
                }
            }
            Dispatch(target, e, DxPointerEventType.Pressed);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            DxElement target = _capture ?? PointerTarget(e.Location);
            _hot = target;
            Dispatch(target, e, DxPointerEventType.Moved);
            UpdateCursorAndToolTip(target);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            DxElement target = _capture ?? PointerTarget(e.Location);
            DxElement pressed = _pressed;
            _pressed = null;
            Dispatch(target, e, DxPointerEventType.Released);
            if (pressed != null && Math.Abs(e.X - _pressPoint.X) <= ClickTolerance && Math.Abs(e.Y - _pressPoint.Y) <= ClickTolerance)
                Dispatch(pressed, e, DxPointerEventType.Clicked);
            // the pointer is free once no other button is down
            if ((MouseButtons & ~e.Button) == MouseButtons.None)
                ReleasePointer();
        }

        private void ReleasePointer()
        {
            _capture = null;
            Capture = false;
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            if (!Capture)
                _capture = null;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hot = null;
        }

        private void UpdateCursorAndToolTip(DxElement target)
        {
            Cursor = target == null ? Cursors.Default : GetCursor(target.Cursor);
            string tt = target == null ? string.Empty : (target.ToolTipText ?? string.Empty);
            if (tt != _toolTipText)
            {
                _toolTipText = tt;
                if (_toolTip == null)
                    _toolTip = new ToolTip();
                _toolTip.SetToolTip(this, tt);
            }
        }

        #endregion

        #region keys

        protected override bool IsInputKey(Keys keyData)
        {
            DxElement f = _focused;
            if (f != null && f.IsVisible)
            {
                var e = new DxKeyEventArgs(keyData);
                f.OnIsInputKey(e);
                if (e.Handled)
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            DxElement f = _focused;
            if (!e.Handled && f != null && f.IsVisible)
            {
                var de = new DxKeyEventArgs(e);
                f.OnKeyDown(de);
                if (de.Handled)
                    e.Handled = true;
            }
        }

        #endregion

        #region worker thread

        /// <summary>Called on the worker thread for each job until it gives false (nothing left to do).</summary>
        protected virtual bool OnDoWork()
        {
            return false;
        }

        /// <summary>Called on the thread that started the worker (the GUI thread) once it has ended, to release what
        /// the jobs used.</summary>
        protected virtual void OnRunWorkerCompleted()
        {
        }

        /// <summary>Whether the worker thread runs.</summary>
        protected bool IsWorkerRunning
        {
            get { lock (_workerSync) return _worker != null; }
        }

        /// <summary>Starts the worker thread unless it runs: it calls OnDoWork until that gives false or StopWorker
        /// is called, then OnRunWorkerCompleted on the starting thread.</summary>
        protected void RunWorker()
        {
            lock (_workerSync)
            {
                if (_worker != null)
                    return;
                _stopWorker = false;
                _uiContext = SynchronizationContext.Current;
                _worker = new Thread(WorkerLoop);
                _worker.IsBackground = true;
                _worker.Name = "DxControl worker";
                _worker.Start();
            }
        }

        /// <summary>Asks the worker thread to stop after its present job and waits for it.</summary>
        protected void StopWorker()
        {
            Thread t;
            lock (_workerSync)
            {
                t = _worker;
                _stopWorker = true;
            }
            if (t != null && t != Thread.CurrentThread)
                t.Join();
        }

        private void WorkerLoop()
        {
            try
            {
                while (true)
                {
                    lock (_workerSync)
                        if (_stopWorker)
                            break;
                    bool more;
                    lock (DrawSync)
                        more = OnDoWork();
                    if (!more)
                        break;
                }
            }
            finally
            {
                SynchronizationContext ctx;
                lock (_workerSync)
                {
                    _worker = null;
                    ctx = _uiContext;
                }
                if (ctx != null)
                    ctx.Post(s => OnRunWorkerCompleted(), null);
                else
                    OnRunWorkerCompleted();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopWorker();
                DisposeDx();
                if (_root != null)
                    _root.Dispose();
                if (_toolTip != null)
                    _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A scroll bar element: the value scrolls a view of ViewSize over a content of Maximum pixels; the
    /// thumb is drawn in proportion. Given a ScrollableElement, it follows and moves the scroll viewer that holds
    /// that element.</summary>
    internal class DxScrollBar : DxElement
    {
        private const float Thickness = 17f;
        private readonly bool _vertical;
        private float _maximum, _viewSize, _value;
        private DxElement _scrollable;
        private DxScrollViewer _viewer;
        private float _dragStart = -1f, _dragValue;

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

        /// <summary>The first shown position of the content, kept between 0 and Maximum - ViewSize; moves the scroll
        /// viewer followed.</summary>
        public float Value
        {
            get { return _value; }
            set
            {
                float v = Math.Max(0f, Math.Min(value, Math.Max(0f, _maximum - _viewSize)));
                if (v != _value)
                {
                    _value = v;
                    Invalidate();
                    if (_viewer != null)
                    {
                        if (_vertical)
                            _viewer.SetPixelScrollOffset(_viewer.PixelHorizontalOffset, v);
                        else
                            _viewer.SetPixelScrollOffset(v, _viewer.PixelVerticalOffset);
                    }
                }
            }
        }

        /// <summary>Whether there is anything to scroll.</summary>
        public bool Scrollable
        {
            get { return _maximum > _viewSize; }
        }

        /// <summary>The element whose scroll viewer (the nearest one above it) the bar shows and moves.</summary>
        internal DxElement ScrollableElement
        {
            get { return _scrollable; }
            set
            {
                if (_scrollable == value)
                    return;
                if (_viewer != null)
                {
                    _viewer.ScrollOffsetChanged -= Viewer_Changed;
                    _viewer.ScrollExtentChanged -= Viewer_Changed;
                }
                _scrollable = value;
                _viewer = null;
                for (DxElement e = value; e != null; e = e.Parent)
                {
                    _viewer = e as DxScrollViewer;
                    if (_viewer != null)
                        break;
                }
                if (_viewer != null)
                {
                    _viewer.ScrollOffsetChanged += Viewer_Changed;
                    _viewer.ScrollExtentChanged += Viewer_Changed;
                }
                Viewer_Changed(this, EventArgs.Empty);
            }
        }

        private void Viewer_Changed(object sender, EventArgs e)
        {
            DxScrollViewer v = _viewer;
            if (v == null)
                return;
            _maximum = _vertical ? v.ExtentHeight : v.ExtentWidth;
            _viewSize = _vertical ? v.ViewportHeight : v.ViewportWidth;
            _value = Math.Max(0f, Math.Min(_vertical ? v.PixelVerticalOffset : v.PixelHorizontalOffset, Math.Max(0f, _maximum - _viewSize)));
            Invalidate();
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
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

        // a press on the thumb drags it; on the track pages toward the press
        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            float at = _vertical ? e.Y : e.X;
            switch (e.EventType)
            {
                case DxPointerEventType.Pressed:
                    if (e.LeftButton && Scrollable)
                    {
                        RectangleF t = ThumbRect;
                        float t0 = _vertical ? t.Top : t.Left, t1 = _vertical ? t.Bottom : t.Right;
                        if (at >= t0 && at < t1)
                        {
                            _dragStart = at;
                            _dragValue = _value;
                        }
                        else
                            Value = at < t0 ? _value - _viewSize : _value + _viewSize;
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Moved:
                    if (_dragStart >= 0f && e.LeftButton)
                    {
                        RectangleF t = ThumbRect;
                        float len = _vertical ? PixelHeight : PixelWidth;
                        float tl = _vertical ? t.Height : t.Width;
                        if (len > tl)
                            Value = _dragValue + (at - _dragStart) * (_maximum - _viewSize) / (len - tl);
                        e.Handled = true;
                    }
                    break;
                case DxPointerEventType.Released:
                    _dragStart = -1f;
                    break;
            }
            base.OnPointerEvent(e);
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
