// Written from the callers (443's C1Page: its fragments, drawing, hit-testing and walks; C1ParagraphRange's paragraph
// fragment; BeldaTorTypes' paragraph callback; C1FreeLayoutDocumentRange's text fragments; 078's BeldaTorRange): what a
// render object lays onto a page. A fragment has bounds in the document's units, relative to its parent's children
// area (the page for a top-level fragment), draws its object's background and its children, and tells which fragment
// and page area a point hits. RenderParagraphFragment draws its paragraph's text through the surface it is given.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Font = System.Drawing.Font;

namespace C1.Win.BeldaTor
{
    /// <summary>The object that keeps a page (a document source or a report's paginated content).</summary>
    public interface IC1PageOwner
    {
    }

    /// <summary>Gives the highlights (found text, a selection) to draw on a fragment.</summary>
    public interface IC1HighlightingManager
    {
        IList<C1FragmentHighlight> GetFragmentHighlight(RenderFragment fragment);
    }

    /// <summary>Called for each fragment of the asked type, with the offset of its parent's children area on the page.</summary>
    public delegate bool EnumerateFragmentsCallback<TFragment>(TFragment fragment, double offsX, double offsY) where TFragment : class;

    /// <summary>Which part of a page a point is in.</summary>
    public enum PageArea
    {
        None = 0,
        MarginLeftTop = 1,
        MarginTop = 2,
        MarginRightTop = 3,
        MarginRight = 4,
        MarginRightBottom = 5,
        MarginBottom = 6,
        MarginLeftBottom = 7,
        MarginLeft = 8,
        PageBody = 9,
        /// <summary>Inside the page (the viewer's guess for a page not loaded yet): its body.</summary>
        Text = PageBody,
        /// <summary>Outside the page.</summary>
        Background = None,
    }

    /// <summary>What a point of a page hits.</summary>
    public class HitTestInfo
    {
        public PageArea PageArea { get; set; }
        /// <summary>The innermost fragment under the point, or null.</summary>
        public RenderFragment RenderFragment { get; set; }
        public BeldaTorTextPosition TextPosition { get; set; }
        public bool IsInsideText { get; set; }
        /// <summary>The link of the innermost object under the point that has one.</summary>
        public C1Hyperlink Hyperlink { get; set; }
        /// <summary>The text shown over the point (the link's status text).</summary>
        public string ToolTip { get; set; }

        /// <summary>Whether both hits are on the same area, fragment and text position (the link and tool tip left aside).</summary>
        public bool IsSameArea(HitTestInfo hti)
        {
            return hti != null && PageArea == hti.PageArea && IsInsideText == hti.IsInsideText &&
                RenderFragment == hti.RenderFragment && Equals(TextPosition, hti.TextPosition);
        }
    }

    /// <summary>The part of a render object laid onto a page.</summary>
    public abstract class RenderFragment : IPageObject, ICloneableObject
    {
        readonly RenderObject _renderObject;
        IPageObject _parent;
        Rect _bounds;
        Thickness _contentOffset;
        RenderFragmentCollection _children;

        protected RenderFragment(RenderObject renderObject)
        {
            _renderObject = renderObject;
        }

        public abstract RenderFragment CreateSame();

        /// <summary>Copies the bounds, the offset of the children and copies of the children.</summary>
        public virtual void AssignFrom(RenderFragment source)
        {
            _bounds = source._bounds;
            _contentOffset = source._contentOffset;
            _edgeFlags = source._edgeFlags;
            BackgroundOffset = source.BackgroundOffset;
            RenderFragmentCollection.Assign(this, source._children, ref _children);
        }

        public RenderObject RenderObject { get { return _renderObject; } }

        // which sides of the object this fragment holds (a fragment of an object split across pages holds some of them;
        // the borders are drawn only on the object's own edges)
        const int c_flgLeftEdge = 1, c_flgTopEdge = 2, c_flgRightEdge = 4, c_flgBottomEdge = 8;
        int _edgeFlags = c_flgLeftEdge | c_flgTopEdge | c_flgRightEdge | c_flgBottomEdge;

        /// <summary>The edge bits (left 1, top 2, right 4, bottom 8); all four by default.</summary>
        public int EdgeFlags { get { return _edgeFlags; } set { _edgeFlags = value; } }

        bool GetEdge(int flag) { return (_edgeFlags & flag) != 0; }
        void SetEdge(int flag, bool value) { _edgeFlags = value ? _edgeFlags | flag : _edgeFlags & ~flag; }

        public bool IsLeftEdge { get { return GetEdge(c_flgLeftEdge); } set { SetEdge(c_flgLeftEdge, value); } }
        public bool IsTopEdge { get { return GetEdge(c_flgTopEdge); } set { SetEdge(c_flgTopEdge, value); } }
        public bool IsRightEdge { get { return GetEdge(c_flgRightEdge); } set { SetEdge(c_flgRightEdge, value); } }
        public bool IsBottomEdge { get { return GetEdge(c_flgBottomEdge); } set { SetEdge(c_flgBottomEdge, value); } }

        /// <summary>Where the background is drawn, relative to the bounds (a fragment of a split object draws its part).</summary>
        public Thickness BackgroundOffset { get; set; }

        public BeldaTor Document { get { return _renderObject == null ? null : _renderObject.Document; } }

        /// <summary>The bounds in document units, relative to the parent's children area.</summary>
        public Rect Bounds { get { return _bounds; } set { _bounds = value; } }

        /// <summary>Where the children area starts and ends inside the bounds (padding and borders).</summary>
        public Thickness ContentOffset { get { return _contentOffset; } set { _contentOffset = value; } }

        internal IPageObject Parent { get { return _parent; } set { _parent = value; } }
        public RenderFragment ParentFragment { get { return _parent as RenderFragment; } }

        public C1Page Page
        {
            get
            {
                IPageObject p = _parent;
                while (p is RenderFragment)
                    p = ((RenderFragment)p)._parent;
                return p as C1Page;
            }
        }

        protected internal virtual bool HasChildFragments { get { return _children != null && _children.Count > 0; } }

        protected internal virtual RenderFragmentCollection ChildFragments
        {
            get
            {
                if (_children == null)
                    _children = new RenderFragmentCollection { Owner = this };
                return _children;
            }
        }

        public Point GetTopLeftChildrenOffset() { return new Point(_contentOffset.Left, _contentOffset.Top); }

        /// <summary>The children area, relative to the bounds' top left.</summary>
        public Rect GetContentBounds()
        {
            return new Rect(_contentOffset.Left, _contentOffset.Top,
                Math.Max(0, _bounds.Width - _contentOffset.Left - _contentOffset.Right),
                Math.Max(0, _bounds.Height - _contentOffset.Top - _contentOffset.Bottom));
        }

        /// <summary>The bounds on the page.</summary>
        public Rect GetPageBounds()
        {
            var r = _bounds;
            for (var p = ParentFragment; p != null; p = p.ParentFragment)
            {
                r.X += p._bounds.X + p._contentOffset.Left;
                r.Y += p._bounds.Y + p._contentOffset.Top;
            }
            return r;
        }

        /// <summary>
        /// Draws the fragment in boundsPx (pixels): the object's background, its content, then its children, each at
        /// its bounds converted at the surface's resolution. Nothing is drawn outside the visible rectangle.
        /// </summary>
        public virtual void Draw(C1Graphics graphics, Rect boundsPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager)
        {
            if (visibilityRectPx.HasValue && !visibilityRectPx.Value.IntersectsWith(boundsPx))
                return;
            var units = Document == null ? UnitTypeEnum.Dip : Document.MeasurementUnits;
            if (_renderObject != null && !C1Colors.IsTransparent(_renderObject.Style.BackColor))
                graphics.FillRectangle(_renderObject.Style.BackColor, boundsPx);
            DrawContent(graphics, boundsPx, units, highlightingManager);
            if (!HasChildFragments)
                return;
            double ox = boundsPx.X + graphics.ToPixelsX(_contentOffset.Left, units);
            double oy = boundsPx.Y + graphics.ToPixelsY(_contentOffset.Top, units);
            foreach (RenderFragment child in ChildFragments)
            {
                var r = graphics.ToPixels(child.Bounds, units);
                r.X += ox;
                r.Y += oy;
                child.Draw(graphics, r, visibilityRectPx, highlightingManager);
            }
        }

        /// <summary>Draws what the fragment itself shows (text, an image); the base shows nothing.</summary>
        protected virtual void DrawContent(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, IC1HighlightingManager highlightingManager)
        {
        }

        /// <summary>
        /// Records this fragment as hit by point (page coordinates; offsX/offsY place the parent's children area on the
        /// page) and goes on into the topmost child that contains the point.
        /// </summary>
        protected internal virtual void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point point, Rect pageBounds, double offsX, double offsY)
        {
            hti.RenderFragment = this;
            if (_renderObject != null && _renderObject.Hyperlink != null)
            {
                hti.Hyperlink = _renderObject.Hyperlink;
                hti.ToolTip = _renderObject.Hyperlink.StatusText;
            }
            if (!HasChildFragments)
                return;
            double ox = offsX + _bounds.X + _contentOffset.Left, oy = offsY + _bounds.Y + _contentOffset.Top;
            var children = ChildFragments;
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var b = children[i].Bounds;
                b.X += ox;
                b.Y += oy;
                if (FC.Contains(b, point))
                {
                    children[i].CalcHitTest(tmc, hti, point, pageBounds, ox, oy);
                    return;
                }
            }
        }

        IPageObject IPageObject.Parent { get { return _parent; } }
        /// <summary>The place among the parent fragment's children or the page's fragments; -1 without a parent.</summary>
        int IPageObject.Index
        {
            get
            {
                var pf = _parent as RenderFragment;
                if (pf != null)
                    return pf.HasChildFragments ? pf.ChildFragments.IndexOf(this) : -1;
                var page = _parent as C1Page;
                return page != null && page.HasFragments ? page.Fragments.IndexOf(this) : -1;
            }
        }
        object ICloneableObject.CreateSame() { return CreateSame(); }
        void ICloneableObject.AssignFrom(object source) { AssignFrom((RenderFragment)source); }
    }

    /// <summary>The fragments of a page or of a fragment, in drawing order; each knows the owner as its parent.</summary>
    public class RenderFragmentCollection : Collection<RenderFragment>
    {
        IPageObject _owner;

        public IPageObject Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                foreach (var f in this)
                    f.Parent = value;
            }
        }

        protected override void InsertItem(int index, RenderFragment item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            base.InsertItem(index, item);
            item.Parent = _owner;
        }

        protected override void SetItem(int index, RenderFragment item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = _owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var f in this)
                f.Parent = null;
            base.ClearItems();
        }

        /// <summary>The first fragment, depth first, whose object has the bookmark; null if none.</summary>
        public RenderFragment FindBookmark(string bookmark)
        {
            if (string.IsNullOrEmpty(bookmark))
                return null;
            foreach (var f in this)
            {
                if (f.RenderObject != null && f.RenderObject.Bookmark == bookmark)
                    return f;
                if (f.HasChildFragments)
                {
                    var found = f.ChildFragments.FindBookmark(bookmark);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>Makes dst hold copies of src's fragments, owned by owner; a null src leaves dst null.</summary>
        internal static void Assign(IPageObject owner, RenderFragmentCollection src, ref RenderFragmentCollection dst)
        {
            if (src == null)
            {
                dst = null;
                return;
            }
            if (dst == null)
                dst = new RenderFragmentCollection { Owner = owner };
            else
                dst.Clear();
            foreach (var f in src)
            {
                var copy = f.CreateSame();
                copy.AssignFrom(f);
                dst.Add(copy);
            }
        }
    }

    /// <summary>A container's fragment (a section, a content object): its background and its children.</summary>
    public class RenderContainerFragment : RenderFragment
    {
        public RenderContainerFragment(RenderObject renderObject) : base(renderObject)
        {
        }

        public override RenderFragment CreateSame() { return new RenderContainerFragment(RenderObject); }
    }

    /// <summary>
    /// A paragraph's fragment: its text in the paragraph's font, wrapped at word ends to the children area's width and
    /// drawn line by line; highlights given as C1TextRange are drawn behind their characters.
    /// </summary>
    public class RenderParagraphFragment : RenderTextFragment
    {
        public RenderParagraphFragment(RenderParagraph paragraph) : base(paragraph)
        {
        }

        public RenderParagraph Paragraph { get { return (RenderParagraph)RenderObject; } }

        public override RenderFragment CreateSame() { return new RenderParagraphFragment(Paragraph); }

        /// <summary>The lines (start, length) of the text wrapped to widthPx, measured on g.</summary>
        internal static List<KeyValuePair<int, int>> WrapLines(System.Drawing.Graphics g, Font font, string text, double widthPx)
        {
            var lines = new List<KeyValuePair<int, int>>();
            int start = 0;
            while (start < text.Length)
            {
                int nl = text.IndexOf('\n', start);
                int end = nl < 0 ? text.Length : nl;
                int lineStart = start;
                while (lineStart < end)
                {
                    int fit = end;
                    while (fit > lineStart && Measure(g, font, text.Substring(lineStart, fit - lineStart)) > widthPx)
                    {
                        int space = text.LastIndexOf(' ', fit - 1, fit - lineStart);
                        fit = space > lineStart ? space : fit - 1;
                    }
                    if (fit == lineStart)
                        fit = lineStart + 1;     // a word wider than the line keeps at least one character
                    lines.Add(new KeyValuePair<int, int>(lineStart, fit - lineStart));
                    lineStart = fit;
                    while (lineStart < end && text[lineStart] == ' ')
                        lineStart++;
                }
                if (nl < 0)
                    break;
                if (lineStart == start)
                    lines.Add(new KeyValuePair<int, int>(start, 0));
                start = nl + 1;
            }
            return lines;
        }

        // typographic (no padding), counting the spaces at the end as the caret after them stands past them
        static readonly StringFormat s_measureFormat = CreateMeasureFormat();

        static StringFormat CreateMeasureFormat()
        {
            var f = (StringFormat)StringFormat.GenericTypographic.Clone();
            f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            return f;
        }

        internal static double Measure(System.Drawing.Graphics g, Font font, string s)
        {
            if (s.Length == 0)
                return 0;
            return g.MeasureString(s, font, PointF.Empty, s_measureFormat).Width;
        }

        /// <summary>
        /// The bounds of the caret before the character at index (after the last one for index = text length),
        /// relative to the children area, in document units, measured through the context (a GDI+ surface).
        /// </summary>
        public Rect GetTextPositionBounds(IC1TextMeasurementContext tmc, int index, bool after)
        {
            var g = tmc.Handle as System.Drawing.Graphics;
            if (g == null)
                throw new ArgumentException("The text is measured through GDI+.", nameof(tmc));
            string text = GetText();
            if (index < 0 || index > text.Length)
                throw new ArgumentOutOfRangeException(nameof(index));
            var units = Document == null ? UnitTypeEnum.Dip : Document.MeasurementUnits;
            using (var font = CreateFont())
            {
                double widthPx = Unit.Convert(GetContentBounds().Width, units, g.DpiX);
                var lines = WrapLines(g, font, text, widthPx);
                double lineHeight = font.GetHeight(g);
                int li = lines.Count - 1;
                for (int i = 0; i < lines.Count; i++)
                    if (index < lines[i].Key + lines[i].Value || (index == lines[i].Key + lines[i].Value && (i == lines.Count - 1 || after)))
                    {
                        li = i;
                        break;
                    }
                double x = li < 0 ? 0 : Measure(g, font, text.Substring(lines[li].Key, Math.Max(0, index - lines[li].Key)));
                double y = Math.Max(li, 0) * lineHeight;
                return new Rect(Unit.Convert(x, g.DpiX, units), Unit.Convert(y, g.DpiY, units), 0, Unit.Convert(lineHeight, g.DpiY, units));
            }
        }
    }
}
