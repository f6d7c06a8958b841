/*
 * Base view for a tree of views over text elements, where each view holds its element, its parent
 * and an ordered list of children. Positions are stored relative to the parent through a deferred
 * origin function. The absolute Origin and the container size are cached, and both are recomputed
 * while the view manager is in layout or after its layout generation changes. Hit-testing, caret
 * and line queries forward to Content when a subclass sets it to another view; otherwise they
 * return simple defaults. LayoutInline places a view as a single fragment of a line, and size
 * queries walk up the parents to the view manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    public abstract class C1TextElementView
    {
        private List<C1TextElementView> _children = new List<C1TextElementView>();

        private Point _origin;
        private uint _originGeneration;
        private Size _containerSize;
        private uint _containerSizeGeneration;

        /// <summary>
        /// Previous origin function, kept so UndoRelativeOrigin can restore it.
        /// </summary>
        private Func<Point> _oldDeferredRelativeOrigin;
        private Func<Point> _deferredRelativeOrigin;

        protected C1TextElementView(C1RichTextViewManager viewManager, C1TextElement element)
        {
            this.ViewManager = viewManager;
            this.Element = element;
            // Content equal to the view itself means there is no wrapped view; the query methods
            // then return their own defaults.
            this.Content = this;

            _deferredRelativeOrigin = _oldDeferredRelativeOrigin =
                () => new Point();
        }

        public C1RichTextViewManager ViewManager
        {
            get;
            private set;
        }

        public C1TextElement Element
        {
            get;
            private set;
        }

        public C1TextElementView Parent
        {
            get;
            private set;
        }

        public Point RelativeOrigin
        {
            get
            {
                // The function runs on every read, so the result follows line and fragment values
                // as they stand at that moment.
                return this.DeferredRelativeOrigin();
            }
        }

        internal Func<Point> DeferredRelativeOrigin
        {
            get
            {
                return _deferredRelativeOrigin;
            }

            set
            {
                // Only one level of undo is kept: setting the origin twice loses the first
                // function.
                _oldDeferredRelativeOrigin = _deferredRelativeOrigin;
                _deferredRelativeOrigin = value;
            }
        }

        public Point Origin
        {
            get
            {
                // During layout the cache is bypassed because relative origins may still change;
                // outside layout, Origin is computed once per generation.
                if (this.ViewManager.InLayout || ViewManager.LayoutGeneration != _originGeneration)
                {
                    if (this.Parent != null)
                    {
                        Point parentOrigin = this.Parent.Origin;

                        Point relativeOrigin = this.RelativeOrigin;
                        // The absolute origin is the parent's origin plus the relative one: a
                        // parent at (10,50) with a relative origin of (5,20) gives (15,70).
                        _origin = new Point(relativeOrigin.X + parentOrigin.X, relativeOrigin.Y + parentOrigin.Y);
                    }
                    else
                    {
                        _origin = this.RelativeOrigin;
                    }

                    _originGeneration = ViewManager.LayoutGeneration;
                }

                return _origin;
            }
        }

        public Size DesiredSize
        {
            get;
            protected set;
        }

        public C1TextElementView Content
        {
            get;
            protected set;
        }

        public IEnumerable<C1TextElementView> Children
        {
            get
            {
                return _children;
            }
        }

        internal virtual double LineFragmentHeight
        {
            get
            {
                return this.DesiredSize.Height;
            }
        }

        internal virtual double MinimumWidth
        {
            get
            {
                return 0;
            }
        }

        internal virtual double PreferredWidth
        {
            get
            {
                return 0;
            }
        }

        internal virtual C1TextPointer GetPositionFromPoint(Point point)
        {
            if (this.Content == this)
            {
                return this.Element.ContentStart;
            }

            return this.Content.GetPositionFromPoint(point);
        }

        internal virtual C1TextElement GetElementFromPoint(Point point)
        {
            if (this.Content == this)
            {
                return this.Element;
            }

            return this.Content.GetElementFromPoint(point);
        }

        internal virtual Rect GetRectFromPosition(C1TextPointer position)
        {
            if (this.Content == this)
            {
                // Leaf default: a zero-size rectangle at the view's origin.
                return new Rect(this.Origin, this.Origin);
            }

            return this.Content.GetRectFromPosition(position);
        }

        internal virtual C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            if (this.Content == this)
            {
                return position;
            }

            return this.Content.GetPositionInNextLine(dir, position, xCoord);
        }

        internal virtual C1Line GetLine(C1TextPointer position)
        {
            if (this.Content == this)
            {
                return null;
            }

            return this.Content.GetLine(position);
        }

        internal virtual void Layout(LayoutContext context)
        {
        }

        internal virtual C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
        {
            // Optimisation
            if (this.Element.IsCollapsed)
            {
                // Collapsed elements are laid out at a zero relative origin, add no fragment to
                // the line, and layout continues past their end.
                this.DeferredRelativeOrigin = () => new Point();
                this.Layout(context);
                return this.Element.ContentEnd.GetPositionAtOffset(1);
            }

            // A fragment is placed only when layout starts at the element's start; otherwise the
            // position past the end is returned and nothing is added.
            if (position == this.Element.ContentStart)
            {
                C1Block block = this.Element as C1Block;

                // A block cannot share a line that already has fragments, so the line is marked to
                // break and the position is returned unchanged.
                if (line.Fragments.Count() > 0 && block != null)
                {
                    line.ForceBreak = true;
                    return position;
                }

                C1LineFragment fragment = null;

                // The lambda captures fragment: it is null during Layout, so the origin is the
                // line's current end, and later it follows the fragment's placement in the line.
                this.DeferredRelativeOrigin = () => fragment == null ?
                        new Point(line.Width, line.RelativeTop) :
                        new Point(line.RelativeLeft + fragment.RelativeLeft, line.RelativeTop + fragment.RelativeTop);

                this.Layout(context);

                // A single fragment covers the element's whole content, from offset 0 to
                // ContentEnd's offset.
                fragment = new C1LineFragment(this)
                {
                    Width = this.DesiredSize.Width,
                    StartOffset = 0,
                    Length = this.Element.ContentEnd.Offset
                };

                line.Add(fragment);
                // A block forces a break after itself and may be split across presenters; inline
                // elements do neither.
                line.CanSpanPresenters = line.ForceBreak = block != null;

                if (block != null)
                {
                    C1Block previousBlock = block.PreviousSibling as C1Block;

                    // A page break is forced when this block asks for one before it or the
                    // previous sibling block asks for one after it.
                    line.ForcePageBreak = block.PageBreakBefore == PageBreak.Always ||
                    previousBlock != null && previousBlock.PageBreakAfter == PageBreak.Always;
                }
                else
                {
                    line.ForcePageBreak = false;
                }
            }

            // The position one step past ContentEnd, after the whole element.
            return this.Element.ContentEnd.GetPositionAtOffset(1);
        }

        internal virtual Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            return this.GetAvailableSize(height);
        }

        internal Size GetAvailableSize(double height)
        {
            if (this.Parent != null)
            {
                // Each ancestor can narrow the space through its GetChildAvailableSize override;
                // the root asks the view manager.
                return this.Parent.GetChildAvailableSize(this, height);
            }

            return this.ViewManager.GetAvailableSize(height);
        }

        internal virtual Size GetChildContainerSize(C1TextElementView child, double height)
        {
            Size size = this.GetContainerSize(height);
            // By default a child gets this view's container width but keeps its own desired
            // height.
            size.Height = child.DesiredSize.Height;
            return size;
        }

        internal Size GetContainerSize(double height)
        {
            if (this.ViewManager.InLayout || ViewManager.LayoutGeneration != _containerSizeGeneration)
            {
                if (this.Parent == null)
                {
                    Size available = this.ViewManager.GetAvailableSize(height);

                    // The root's width is at least its desired width, and an infinite width falls
                    // back to it: 500 available with 620 desired gives 620.
                    _containerSize = new Size(
                        available.Width < double.PositiveInfinity ? Math.Max(available.Width, this.DesiredSize.Width) : this.DesiredSize.Width,
                        this.DesiredSize.Height);
                }
                else
                {
                    _containerSize = this.Parent.GetChildContainerSize(this, height);
                }

                _containerSizeGeneration = ViewManager.LayoutGeneration;
            }

            return _containerSize;
        }

        internal virtual double InvalidateLayout(C1TextRange range)
        {
            if (this.Content != this)
            {
                return this.Content.InvalidateLayout(range);
            }

            // A range that starts at or after this element's end changes nothing here, so this
            // view's bottom is returned.
            if (range.Start >= this.Element.ContentEnd)
            {
                return this.Origin.Y + this.DesiredSize.Height;
            }

            int start = 0;

            // The first child to invalidate is found here: if the start pointer is directly in
            // this element, its offset is used as the child index; otherwise its ancestors are
            // walked up to the direct child and that child's Index is used.
            if (range.Start > this.Element.ContentStart)
            {
                C1TextElement element = range.Start.Element;

                if (element == this.Element)
                {
                    start = range.Start.Offset;
                }
                else
                {
                    while (element.Parent != this.Element)
                    {
                        element = element.Parent;
                    }

                    start = element.Index;
                }
            }

            double y = this.Origin.Y;

            // Every child from the start index that begins at or before the range end is
            // invalidated. The first child's result is the y returned; if no child qualifies,
            // Origin.Y is returned.
            for (int i = start; i < _children.Count && _children[i].Element.ContentStart <= range.End; i++)
            {
                double result = _children[i].InvalidateLayout(range);

                if (i == start)
                {
                    y = result;
                }
            }

            return y;
        }

        internal void UndoRelativeOrigin()
        {
            // Restores the function that the last DeferredRelativeOrigin assignment replaced.
            _deferredRelativeOrigin = _oldDeferredRelativeOrigin;
        }

        internal void Paint(C1PaintingContext context)
        {
            // A non-visible element skips painting itself and all of its descendants.
            if (this.Element.Visibility == C1Visibility.Visible)
            {
                this.PaintOverride(context);
            }
        }

        internal virtual void PaintOverride(C1PaintingContext context)
        {
            foreach (C1TextElementView child in this.Children)
            {
                child.Paint(context);
            }
        }

        internal void PaintInline(C1PaintingContext context, C1Line line, int start)
        {
            if (this.Element.Visibility == C1Visibility.Visible)
            {
                this.PaintInlineOverride(context, line, start);
            }
        }

        internal virtual void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            // Default inline painting ignores the line and start and paints the whole view.
            this.Paint(context);
        }

        internal void AddInternalChild(C1TextElementView child)
        {
            _children.Add(child);
            // Adding a child sets its Parent; the removal methods clear it, so Parent always
            // matches the list that holds the child.
            child.Parent = this;
        }

        internal void InsertChild(int index, C1TextElementView child)
        {
            _children.Insert(index, child);
            child.Parent = this;
        }

        internal void RemoveChild(C1TextElementView child)
        {
            child.Parent = null;
            _children.Remove(child);
        }

        internal void RemoveChildAt(int index)
        {
            _children[index].Parent = null;
            _children.RemoveAt(index);
        }

        internal void ClearChildren()
        {
            foreach (C1TextElementView child in _children)
            {
                child.Parent = null;
            }

            _children.Clear();
        }

        internal C1TextElementView FindChildView(C1TextElement descendant)
        {
            var element = descendant;

            // Ancestors are walked up until one is a direct child of this element; if the
            // descendant is not under this element, element ends as null before the view manager
            // lookup.
            while (element != null && element.Parent != this.Element)
            {
                element = element.Parent;
            }

            return ViewManager.GetView(element);
        }
    }
}
