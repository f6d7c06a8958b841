// In no part under C1.FenleVel: a fragment's layout (its size from its object's width and height, absolute or from
// its content, then its children's) and its drawing with its children, written from their callers (015's C1Page,
// AreaUtils and HTML exporter, 155's report Layout and section fragments, 019's AutoSizeHelper and 519's image
// layout, whose other names for the same steps, ResolveDimensions and PerformLayout, are pointed here; the RTF and
// XLS exporters).
using System.Drawing;

namespace C1.FenleVel
{
    public abstract partial class RenderFragment
    {
        /// <summary>Resolves the fragment's size: an absolute width or height of its object in the document's
        /// resolved units, else one its resolved info already holds (a header's width set by its page), else an
        /// auto one from its content (the other dimension given); records it in the object's resolved info and lays
        /// the children out within it.</summary>
        internal void ResolveLayout()
        {
            RenderObject ro = RenderObject;
            C1PrintDocument doc = Document;
            FragmentResolvedInfo info = ro.InternalResolvedInfo;
            ResolveOffsets(ro, info);
            Unit w = ro.Width, h = ro.Height;
            double width = Bounds.Width, height = Bounds.Height;
            bool widthKnown = true, heightKnown = true;
            if (w.IsAbs)
                width = doc.ToRU(w.Value, w.Units);
            else if (info != null && info.HasDim(RefDim.Width))
                width = info.GetDim(RefDim.Width);
            else if (!SpanParentWidth(ref width))
                widthKnown = false;
            if (h.IsAbs)
                height = doc.ToRU(h.Value, h.Units);
            else if (info != null && info.HasDim(RefDim.Height))
                height = info.GetDim(RefDim.Height);
            else
                heightKnown = false;
            if (!widthKnown && !heightKnown)
                GetContentAutoSize(ref width, ref height);
            else if (!widthKnown)
                GetContentAutoWidth(height, ref width);
            else if (!heightKnown)
                GetContentAutoHeight(width, ref height);
            ResolveLength(RefDim.Width, width);
            ResolveLength(RefDim.Height, height);
            // an auto size of an object with children is left to its children's layout (015's AreaUtils)
            if (info != null && (widthKnown || !HasChildren))
                info.SetDim(RefDim.Width, width);
            if (info != null && (heightKnown || !HasChildren))
                info.SetDim(RefDim.Height, height);
            ResolveChildrenLayout(w.AsUnit, h.AsUnit);
            if (info != null && HasChildren)
            {
                if (info.HasDim(RefDim.Width))
                    width = info.GetDim(RefDim.Width);
                else
                    info.SetDim(RefDim.Width, width);
                if (info.HasDim(RefDim.Height))
                    height = info.GetDim(RefDim.Height);
                else
                    info.SetDim(RefDim.Height, height);
                ResolveLength(RefDim.Width, width);
                ResolveLength(RefDim.Height, height);
            }
            if (Parent != null)
                PlaceInParent(ro, info, width, height);
            // a top-level object of a page section, given its place by the page (015's C1Page.ProcessDocumentTitle; the page lays out a copy of the section's object):
            // the section (519's PageSectionBase, its layout host) places it on the page
            ILayoutHost host = ro.LayoutOwner ?? (ro.Original ?? ro).DocumentPart as ILayoutHost;
            if (Parent == null && PageArea == null && host != null && info != null && info.HasDim(RefDim.Left) && info.HasDim(RefDim.Top))
                host.ResolveFragment(this);
        }

        /// <summary>Resolves the space around the content, the style's spacing, border widths and padding (absolute
        /// lengths), into the resolved info (015's AreaUtils and the auto sizes read its offsets) and the
        /// fragment's border and content offsets.</summary>
        private void ResolveOffsets(RenderObject ro, FragmentResolvedInfo info)
        {
            C1PrintDocument doc = Document;
            Style style = ro.Style;
            IOffsets spacing = style.Spacing, padding = style.Padding;
            IBorders borders = style.Borders;
            System.Func<Unit, double> ru = u => u.IsAbs ? doc.ToRU(u.Value, u.Units) : 0;
            System.Func<LineDef, double> line = l => l == null || l.IsEmpty() ? 0 : ru(l.Width);
            double[] s = { ru(spacing.Left), ru(spacing.Top), ru(spacing.Right), ru(spacing.Bottom) };
            double[] b = { line(borders.Left), line(borders.Top), line(borders.Right), line(borders.Bottom) };
            double[] p = { ru(padding.Left), ru(padding.Top), ru(padding.Right), ru(padding.Bottom) };
            if (info != null)
            {
                RefDim[] dims = { RefDim.SpacingLeft, RefDim.SpacingTop, RefDim.SpacingRight, RefDim.SpacingBottom,
                    RefDim.BorderLeft, RefDim.BorderTop, RefDim.BorderRight, RefDim.BorderBottom,
                    RefDim.PaddingLeft, RefDim.PaddingTop, RefDim.PaddingRight, RefDim.PaddingBottom };
                for (int i = 0; i < 4; i++)
                {
                    info.SetDim(dims[i], s[i]);
                    info.SetDim(dims[4 + i], b[i]);
                    info.SetDim(dims[8 + i], p[i]);
                }
            }
            BorderOffsets = new OffsetsD(s[0] + b[0], s[1] + b[1], s[2] + b[2], s[3] + b[3]);
            ContentOffsets = new OffsetsD(s[0] + b[0] + p[0], s[1] + b[1] + p[1], s[2] + b[2] + p[2], s[3] + b[3] + p[3]);
        }

        /// <summary>A child without a width of its own in a parent that stacks its children top to bottom spans
        /// the parent's content width (as the body's blocks span their column), where that width is known.</summary>
        private bool SpanParentWidth(ref double width)
        {
            if (Parent == null || Parent.RenderObject.Stacking == StackingRulesEnum.BlockLeftToRight)
                return false;
            IAreaResolvedInfo area = Parent.RenderObject.InternalResolvedInfo as IAreaResolvedInfo;
            if (area != null && area.AutoWidthResolved)
                return false;
            OffsetsD offsets = Parent.ContentOffsets;
            width = System.Math.Max(0, Parent.Bounds.Width - offsets.Left - offsets.Right);
            return true;
        }

        /// <summary>Puts a child at its X and Y where they are absolute, else where its parent's flow stands (the
        /// parent's resolved CurPoint), which then moves past it: down where the parent stacks top to bottom,
        /// right where it stacks left to right. The bounds are relative to the parent's content.</summary>
        private void PlaceInParent(RenderObject ro, FragmentResolvedInfo info, double width, double height)
        {
            C1PrintDocument doc = Document;
            RenderObject parent = Parent.RenderObject;
            FragmentResolvedInfo flow = parent.InternalResolvedInfo;
            Unit ux = ro.X, uy = ro.Y;
            double x = ux.IsAbs ? doc.ToRU(ux.Value, ux.Units) : flow.CurPoint.X;
            double y = uy.IsAbs ? doc.ToRU(uy.Value, uy.Units) : flow.CurPoint.Y;
            Bounds = new RectangleD(x, y, width, height);
            if (info != null)
            {
                info.RelLeft = x;
                info.RelTop = y;
            }
            if (ux.IsAbs || uy.IsAbs)
                return;
            if (parent.Stacking == StackingRulesEnum.BlockLeftToRight)
            {
                flow.CurPoint.X = x + width;
                flow.MaxHeight = System.Math.Max(flow.MaxHeight, height);
            }
            else
                flow.CurPoint.Y = y + height;
        }

        /// <summary>Resolves a dimension of the fragment from a length: an absolute one in the document's resolved
        /// units, an auto size from the content (the other dimension given); a length that refers to other objects
        /// or is an expression is the fragment's own calculation.</summary>
        internal void ResolveLength(RefDim dim, LengthBase length)
        {
            LengthAbs abs = length as LengthAbs;
            if (abs != null)
            {
                ResolveLength(dim, Document.ToRU(abs.Value, abs.Units));
                return;
            }
            if (length != null && length.IsAuto && (dim == RefDim.Width || dim == RefDim.Height))
            {
                double width = Bounds.Width, height = Bounds.Height;
                if (dim == RefDim.Width)
                {
                    GetContentAutoWidth(height, ref width);
                    ResolveLength(dim, width);
                }
                else
                {
                    GetContentAutoHeight(width, ref height);
                    ResolveLength(dim, height);
                }
                return;
            }
            CalcLength(dim);
        }

        private double _offsetX;
        private double _offsetY;

        /// <summary>How far the fragment is shifted from its bounds' place (an alignment within its area).</summary>
        internal double OffsetX
        {
            get { return _offsetX; }
        }

        internal double OffsetY
        {
            get { return _offsetY; }
        }

        internal void SetOffset(double x, double y)
        {
            _offsetX = x;
            _offsetY = y;
        }

        /// <summary>Where the children's bounds start within the fragment: its shift and the space its border and
        /// padding take.</summary>
        internal double ChildOffsetX
        {
            get { return _offsetX + ContentOffsets.Left; }
        }

        internal double ChildOffsetY
        {
            get { return _offsetY + ContentOffsets.Top; }
        }

        /// <summary>How deep the fragment stands in its page's fragment tree (0 for a fragment placed on the page).</summary>
        internal int Level
        {
            get
            {
                int level = 0;
                for (RenderFragment f = Parent; f != null; f = f.Parent)
                    level++;
                return level;
            }
        }

        /// <summary>The fragment's place among its object's fragments (-1 where it is not one of them).</summary>
        internal int IndexInRenderObject
        {
            get { return RenderObject != null && RenderObject.HasFragments ? RenderObject.Fragments.IndexOf(this) : -1; }
        }

        /// <summary>The index of the page column the fragment stands in (-1 outside the page's body columns).</summary>
        internal int ColumnIndex
        {
            get
            {
                PageColumn column = PageArea as PageColumn;
                if (column == null || column.Page == null || column.Page.ResolvedPage == null)
                    return -1;
                PageAreaBody body = column.Page.ResolvedPage.Body;
                for (int i = 0; i < body.ColumnCount; i++)
                    if (body[i] == column)
                        return i;
                return -1;
            }
        }

        /// <summary>Whether the fragment draws its top and bottom border: always on the object's first (top) and
        /// last (bottom) fragment, on a side a page break cut only where the object's vertical split mode keeps
        /// borders there.</summary>
        internal bool DrawTop
        {
            get { return IndexInRenderObject <= 0 || RenderObject.BordersSplitVertMode != BordersSplitMode.None; }
        }

        internal bool DrawBottom
        {
            get { return IsLastFragment || RenderObject.BordersSplitVertMode != BordersSplitMode.None; }
        }

        /// <summary>Likewise the left and right border by the object's horizontal split mode.</summary>
        internal bool DrawLeft
        {
            get { return IndexInRenderObject <= 0 || RenderObject.BordersSplitHorzMode != BordersSplitMode.None; }
        }

        internal bool DrawRight
        {
            get { return IsLastFragment || RenderObject.BordersSplitHorzMode != BordersSplitMode.None; }
        }

        private bool IsLastFragment
        {
            get
            {
                int index = IndexInRenderObject;
                return index < 0 || index == RenderObject.Fragments.Count - 1;
            }
        }

        /// <summary>The widths of the fragment's border (set, the padding inside it stays).</summary>
        internal OffsetsD Borders
        {
            get { return BorderOffsets; }
            set
            {
                OffsetsD padding = Padding;
                BorderOffsets = value;
                ContentOffsets = new OffsetsD(value.Left + padding.Left, value.Top + padding.Top, value.Right + padding.Right, value.Bottom + padding.Bottom);
            }
        }

        /// <summary>The space between the border and the content.</summary>
        internal OffsetsD Padding
        {
            get
            {
                OffsetsD b = BorderOffsets, c = ContentOffsets;
                return new OffsetsD(c.Left - b.Left, c.Top - b.Top, c.Right - b.Right, c.Bottom - b.Bottom);
            }
            set
            {
                OffsetsD b = BorderOffsets;
                ContentOffsets = new OffsetsD(b.Left + value.Left, b.Top + value.Top, b.Right + value.Right, b.Bottom + value.Bottom);
            }
        }

        /// <summary>Ends the fragment's placing: it takes the index of the page its area is on.</summary>
        public virtual void ResolvingFinished()
        {
            PageAreaBase area = PageArea;
            if (area != null && area.Page != null)
                PageIndex = area.Page.Index;
        }

        /// <summary>Takes the fragment off its object and page area (the page is being laid out anew).</summary>
        internal void DetachFromRenderObject()
        {
            if (RenderObject != null && RenderObject.HasFragments)
                RenderObject.Fragments.Remove(this);
            PageArea = null;
            PageIndex = -1;
        }

        /// <summary>Draws the fragment's content through a GDI device context (the text fragments' path; a
        /// fragment without one draws nothing there).</summary>
        private protected virtual void InternalDraw(GraphicsUtils.GdiDc dc, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren)
        {
        }

        private protected virtual void InternalDraw(GraphicsUtils.GdiDc dc, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            InternalDraw(dc, clipRect, drawRect, renderInputControls, renderChildren);
        }

        /// <summary>Fills the fragment's rectangle with its style's back colour (a transparent one draws nothing).</summary>
        protected virtual void DrawBackground(Graphics graphics, Rectangle backgroundRect)
        {
            if (backgroundRect.IsEmpty || RenderObject == null || RenderObject.Style == null)
                return;
            Color back = RenderObject.Style.GetBackColor(this);
            if (back.A == 0)
                return;
            using (SolidBrush brush = new SolidBrush(back))
                graphics.FillRectangle(brush, backgroundRect);
        }

        /// <summary>The box inside the border and padding of a fragment drawn into <paramref name="drawRect"/>.</summary>
        internal Rectangle ContentRectangle(Graphics graphics, Rectangle drawRect)
        {
            OffsetsD c = ContentOffsets;
            C1PrintDocument doc = Document;
            int l = doc.FromRU(c.Left, graphics.DpiX, true), t = doc.FromRU(c.Top, graphics.DpiY, true);
            int r = doc.FromRU(c.Right, graphics.DpiX, true), b = doc.FromRU(c.Bottom, graphics.DpiY, true);
            return Rectangle.FromLTRB(drawRect.Left + l, drawRect.Top + t, drawRect.Right - r, drawRect.Bottom - b);
        }

        /// <summary>Draws the style's border lines inside the fragment's spacing, each as wide as its line (a side
        /// a page break cut is left out as DrawTop ... tell).</summary>
        protected virtual void DrawBorders(Graphics graphics, Rectangle drawRect)
        {
            if (RenderObject == null)
                return;
            IBorders borders = RenderObject.Style.Borders;
            OffsetsD b = BorderOffsets;
            C1PrintDocument doc = Document;
            RectangleF box = new RectangleF(drawRect.Left, drawRect.Top, drawRect.Width, drawRect.Height);
            DrawBorder(graphics, borders.Left, DrawLeft, doc, graphics.DpiX, w => new[] { new PointF(box.Left + doc.FromRU(b.Left, graphics.DpiX, false) - w / 2, box.Top), new PointF(box.Left + doc.FromRU(b.Left, graphics.DpiX, false) - w / 2, box.Bottom) });
            DrawBorder(graphics, borders.Right, DrawRight, doc, graphics.DpiX, w => new[] { new PointF(box.Right - doc.FromRU(b.Right, graphics.DpiX, false) + w / 2, box.Top), new PointF(box.Right - doc.FromRU(b.Right, graphics.DpiX, false) + w / 2, box.Bottom) });
            DrawBorder(graphics, borders.Top, DrawTop, doc, graphics.DpiY, w => new[] { new PointF(box.Left, box.Top + doc.FromRU(b.Top, graphics.DpiY, false) - w / 2), new PointF(box.Right, box.Top + doc.FromRU(b.Top, graphics.DpiY, false) - w / 2) });
            DrawBorder(graphics, borders.Bottom, DrawBottom, doc, graphics.DpiY, w => new[] { new PointF(box.Left, box.Bottom - doc.FromRU(b.Bottom, graphics.DpiY, false) + w / 2), new PointF(box.Right, box.Bottom - doc.FromRU(b.Bottom, graphics.DpiY, false) + w / 2) });
        }

        private static void DrawBorder(Graphics graphics, LineDef line, bool draw, C1PrintDocument doc, float dpi, System.Func<float, PointF[]> ends)
        {
            if (!draw || line == null || line.IsEmpty() || !line.Width.IsAbs)
                return;
            float width = doc.FromRU(doc.ToRU(line.Width.Value, line.Width.Units), dpi, false);
            if (width <= 0)
                return;
            PointF[] p = ends(width);
            using (Pen pen = new Pen(line.Color, width) { DashStyle = line.DashStyle })
                graphics.DrawLine(pen, p[0], p[1]);
        }

        /// <summary>Draws the fragment and its children at their bounds.</summary>
        public void Draw(Graphics graphics, bool renderInputControls)
        {
            Draw(graphics, Rectangle.Empty, renderInputControls);
        }

        /// <summary>Draws the fragment and its children at their bounds, within <paramref name="clipRect"/> (in
        /// the graphics' pixels; empty for no clip).</summary>
        public void Draw(Graphics graphics, Rectangle clipRect, bool renderInputControls)
        {
            Rectangle drawRect = Document.FromRU(Bounds, graphics.DpiX, graphics.DpiY, true);
            Draw(graphics, drawRect, clipRect, renderInputControls, true, false);
        }

        public void Draw(Graphics graphics, Rectangle drawRect, Rectangle clipRect, bool renderInputControls, bool renderChildren)
        {
            Draw(graphics, drawRect, clipRect, renderInputControls, renderChildren, false);
        }

        /// <summary>Draws the fragment into <paramref name="drawRect"/> (pixels of the graphics), then each child at
        /// its place within it where <paramref name="renderChildren"/>; nothing outside a non-empty clip.</summary>
        public void Draw(Graphics graphics, Rectangle drawRect, Rectangle clipRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            if (!clipRect.IsEmpty && !clipRect.IntersectsWith(drawRect))
                return;
            DrawBackground(graphics, drawRect);
            DrawBorders(graphics, drawRect);
            InternalDraw(graphics, clipRect, drawRect, renderInputControls, renderChildren, writeMetafileComments);
            if (!renderChildren || !HasChildren)
                return;
            C1PrintDocument doc = Document;
            foreach (RenderFragment child in Children)
            {
                Rectangle childRect = doc.FromRU(child.Bounds, graphics.DpiX, graphics.DpiY, true);
                childRect.Offset(drawRect.X, drawRect.Y);
                child.Draw(graphics, childRect, clipRect, renderInputControls, true, writeMetafileComments);
            }
        }
    }

    public abstract partial class RenderObject
    {
        /// <summary>The host that lays the object out (a page section for its header or footer object; null while
        /// the document's body lays it out).</summary>
        internal ILayoutHost LayoutOwner { get; set; }

        /// <summary>Readies a fragment the object has just made: the object's resolved info made for its layout, the
        /// fragment not yet on a page nor shifted.</summary>
        internal void InitFragment(RenderFragment fragment)
        {
            _ = InternalResolvedInfo;
            fragment.PageIndex = -1;
            fragment.SetOffset(0, 0);
        }

        /// <summary>Builds the object's main fragment and lays it out.</summary>
        internal void PrepareLayout()
        {
            RenderFragment rf = InternalBuildFragment();
            if (rf != null)
                rf.ResolveLayout();
        }

        /// <summary>Ends the object's placing (its own finishing steps).</summary>
        internal void ResolvingFinished()
        {
            InternalResolvingFinished();
        }
    }
}
