/*
 * Keeps a tree of views that mirrors document elements and works out where each one sits, what
 * size it has and what it paints. A view's absolute origin is its parent's origin plus its own
 * relative origin, and both are cached per layout generation of the view manager. The relative
 * origin is a function that is evaluated on each read, so it can depend on line and fragment
 * objects that are still being filled in. Queries such as hit testing and caret rectangles are
 * passed on to the Content view when that is not the view itself. Children must be added through
 * the child methods so that Parent is set, because origin and size lookups climb through Parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows;
using C1.WPF.RichTextBox.Documents;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Provides a base class for text element views.
    /// </summary>
    public abstract class C1TextElementView
    {
        /// <summary>
        /// Cached absolute origin, valid while _originGeneration matches
        /// ViewManager.LayoutGeneration and no layout is running.
        /// </summary>
        Point _origin;
        uint _originGeneration;
        /// <summary>
        /// Cached container size, kept under the same generation rule as _origin.
        /// </summary>
        Size _containerSize;
        uint _containerSizeGeneration;
        /// <summary>
        /// The previous relative-origin function, kept so that UndoRelativeOrigin can step back one
        /// assignment.
        /// </summary>
        Func<Point> _oldDeferredRelativeOrigin;
        Func<Point> _deferredRelativeOrigin;
        List<C1TextElementView> _children = new List<C1TextElementView>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextElementView"/> class.
        /// </summary>
        /// <param name="viewManager">The view manager.</param>
        /// <param name="element">The text element.</param>
        protected C1TextElementView(C1RichTextViewManager viewManager, C1TextElement element)
        {
            ViewManager = viewManager;
            Element = element;
            Content = this;
            // Both functions start by returning (0,0), so RelativeOrigin never needs a null check
            // and an undo before any layout still gives zero.
            this._deferredRelativeOrigin = this._oldDeferredRelativeOrigin = () => new Point();
        }

        /// <summary>
        /// Gets the view manager.
        /// </summary>
        public C1RichTextViewManager ViewManager { get; private set; }
        /// <summary>
        /// Gets the text element.
        /// </summary>
        public C1TextElement Element { get; private set; }
        /// <summary>
        /// Gets the parent text element view.
        /// </summary>
        public C1TextElementView Parent { get; private set; }

        /// <summary>
        /// Gets the relative origin.
        /// </summary>
        public Point RelativeOrigin
        {
            get
            {
                // The stored function is run on every read, so the result follows the current
                // state of the line and fragment it captured.
                return DeferredRelativeOrigin();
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
                // Only one earlier value is kept: after two sets, an undo restores the function
                // from the first set, not the initial one.
                _oldDeferredRelativeOrigin = _deferredRelativeOrigin;
                _deferredRelativeOrigin = value;
            }
        }

        internal virtual double LineFragmentHeight
        {
            get
            {
                return DesiredSize.Height;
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

        /// <summary>
        /// Gets the origin.
        /// </summary>
        public Point Origin
        {
            get
            {
                // During layout the origin is always recomputed, and outside layout only when the
                // generation has changed. Example: relative (10,5) with parent origin (20,100)
                // gives (30,105).
                if (ViewManager.InLayout || ViewManager.LayoutGeneration != _originGeneration)
                {
                    if (Parent != null)
                    {
                        var parentOrigin = Parent.Origin;
                        var relOrigin = RelativeOrigin;
                        _origin = new Point(relOrigin.X + parentOrigin.X, relOrigin.Y + parentOrigin.Y);
                    }
                    else
                    {
                        _origin = RelativeOrigin;
                    }
                    _originGeneration = ViewManager.LayoutGeneration;
                }
                // Table alignment replaces X on every read, cached or not, using the width of the
                // last presenter. Example: available width 600 and desired width 400 give X 100
                // for Center and 200 for Right. Other alignments keep the computed X.
                if(Element is C1Table table)
                {
                    var presenter = ViewManager.Presenters.LastOrDefault();
                    if(presenter != null)
                    {
                        var availableSize = presenter.AvailableSize;
                        switch (table.TableAlignment)
                        {
                            case C1TextAlignment.Center:
                                _origin = new Point((availableSize.Width - DesiredSize.Width) / 2, _origin.Y); break;
                            case C1TextAlignment.Right:
                                _origin = new Point((availableSize.Width - DesiredSize.Width), _origin.Y); break;
                        }
                    }
                }
                return _origin;
            }
        }

        /// <summary>
        /// Gets the desired size.
        /// </summary>
        public Size DesiredSize { get; protected set; }
        /// <summary>
        /// Gets the content view.
        /// </summary>
        public C1TextElementView Content { get; protected set; }
        /// <summary>
        /// Gets the children C1TextElementViews.
        /// </summary>
        public IEnumerable<C1TextElementView> Children
        {
            get
            {
                return _children;
            }
        }

        /// <summary>
        /// Gets position from a given coordinates.
        /// </summary>
        /// <param name="point">The coordinates.</param>
        /// <returns></returns>
        internal virtual C1TextPointer GetPositionFromPoint(Point point)
        {
            // The base view treats itself as one unit and answers with the element start.
            // Otherwise the call goes to the content view, and the query methods below follow the
            // same pattern.
            if (Content == this)
            {
                return Element.ContentStart;
            }
            return Content.GetPositionFromPoint(point);
        }

        /// <summary>
        /// Gets the element at a given coordinates.
        /// </summary>
        /// <param name="point">The coordinates.</param>
        /// <returns></returns>
        internal virtual C1TextElement GetElementFromPoint(Point point)
        {
            if (Content == this)
            {
                return Element;
            }
            return Content.GetElementFromPoint(point);
        }

        /// <summary>
        /// Gets the position rectangle.
        /// </summary>
        /// <param name="position">The text position.</param>
        /// <returns></returns>
        internal virtual Rect GetRectFromPosition(C1TextPointer position)
        {
            if (Content == this)
            {
                // A zero-size rectangle at the origin.
                return new Rect(Origin, Origin);
            }
            return Content.GetRectFromPosition(position);
        }

        internal virtual C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            if (Content == this)
            {
                return position;
            }
            return Content.GetPositionInNextLine(dir, position, xCoord);
        }

        internal virtual C1Line GetLine(C1TextPointer position)
        {
            if (Content == this)
            {
                return null;
            }
            return Content.GetLine(position);
        }

        /// <summary>
        /// Empty here. Subclasses measure in this method and set DesiredSize, which LayoutInline
        /// reads right after the call.
        /// </summary>
        internal virtual void Layout(LayoutContext context)
        {
        }

        /// <summary>
        /// Places the whole element as one fragment on the line and returns the pointer just past
        /// its end, so that the caller carries on after it.
        /// </summary>
        internal virtual C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
        {
            // A collapsed element gets a zero origin and still runs Layout, but it adds no
            // fragment to the line.
            if (Element.IsCollapsed)
            {
                DeferredRelativeOrigin = () => new Point();
                Layout(context);
                return Element.ContentEnd.GetPositionAtOffset(1);
            }
            // The element is placed only when position is at its start. Any other position skips
            // straight past the end.
            if (position == Element.ContentStart)
            {
                C1Block block = Element as C1Block;
                // A block cannot follow other fragments on a line. It sets ForceBreak and returns
                // the same position, so the caller tries again on a new line.
                if (line.Fragments.Any() && block != null)
                {
                    line.ForceBreak = true;
                    return position;
                }
                C1LineFragment fragment = null;
                // The closure captures fragment, which stays null until after Layout. Reads during
                // Layout therefore get the end of the line (line.Width, RelativeTop), and later
                // reads get the line offset plus the fragment offset.
                DeferredRelativeOrigin = () => fragment == null ? new Point(line.Width, line.RelativeTop) : new Point(line.RelativeLeft + fragment.RelativeLeft, line.RelativeTop + fragment.RelativeTop);
                Layout(context);
                // Length is the end offset, so the fragment covers the whole element.
                fragment = new C1LineFragment(this) { Width = DesiredSize.Width, StartOffset = 0, Length = Element.ContentEnd.Offset };
                line.Add(fragment);
                // A block forces a break after itself and may span presenters. An inline element
                // does neither.
                line.CanSpanPresenters = line.ForceBreak = block != null;
                if (block != null)
                {
                    var subBlock = block.PreviousSibling as C1Block;
                    // A page break is forced if this block asks for one before itself, or if the
                    // previous sibling block asks for one after itself; only Always counts.
                    line.ForcePageBreak = block.PageBreakBefore == PageBreak.Always || (subBlock != null && subBlock.PageBreakAfter == PageBreak.Always);
                }
                else
                {
                    line.ForcePageBreak = false;
                }
            }
            return Element.ContentEnd.GetPositionAtOffset(1);
        }

        internal virtual Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            // By default a child gets the same available size as its parent. Subclasses can narrow
            // this for each child.
            return GetAvailableSize(height);
        }

        internal Size GetAvailableSize(double height)
        {
            if (Parent != null)
            {
                // Climbs parent by parent to the root, which asks the view manager.
                return Parent.GetChildAvailableSize(this, height);
            }
            return ViewManager.GetAvailableSize(height);
        }

        internal virtual Size GetChildContainerSize(C1TextElementView child, double height)
        {
            var size = GetContainerSize(height);
            // Width comes from the container, while height is the child's own desired height.
            size.Height = child.DesiredSize.Height;
            return size;
        }

        internal Size GetContainerSize(double height)
        {
            if (ViewManager.InLayout || ViewManager.LayoutGeneration != _containerSizeGeneration)
            {
                if (Parent == null)
                {
                    var parentSize = ViewManager.GetAvailableSize(height);
                    // At the root the width is the larger of the available width and the desired
                    // width, or the desired width alone when the available width is infinite.
                    // Example: available 500 and desired 620 give 620.
                    _containerSize = new Size(parentSize.Width < double.PositiveInfinity ? Math.Max(parentSize.Width, DesiredSize.Width) : DesiredSize.Width, DesiredSize.Height);
                }
                else
                {
                    _containerSize = Parent.GetChildContainerSize(this, height);
                }
                _containerSizeGeneration = ViewManager.LayoutGeneration;
            }
            return _containerSize;

        }

        /// <summary>
        /// Passes the range to the affected children and returns the Y from which layout is no
        /// longer valid.
        /// </summary>
        internal virtual double InvalidateLayout(C1TextRange range)
        {
            if (Content != this)
            {
                return Content.InvalidateLayout(range);
            }
            // The range starts after this element, so only the Y at the bottom of this element is
            // returned.
            if (range.Start >= Element.ContentEnd)
            {
                return Origin.Y + DesiredSize.Height;
            }
            var start = 0;
            // Finds the first child to revisit. A pointer directly in this element uses its offset
            // as the child index; otherwise the code climbs to the direct child and takes its
            // Index, which assumes view order matches element order.
            if (range.Start > Element.ContentStart)
            {
                C1TextElement element = range.Start.Element;
                if (element == Element)
                {
                    start = range.Start.Offset;
                }
                else
                {
                    while (element.Parent != Element)
                    {
                        element = element.Parent;
                    }
                    start = element.Index;
                }
            }
            // If no child is visited, the result stays at this view's top.
            var y = Origin.Y;
            // Stops at the last child or at the first child that starts after the range end, and
            // only the first child's Y is kept. Example: a range starting inside the third child
            // gives start 2 and that child's Y.
            for (int i = start; (i < _children.Count) && (_children[i].Element.ContentStart <= range.End); i++)
            {
                var childY = _children[i].InvalidateLayout(range);
                if (i == start)
                {
                    y = childY;
                }
            }
            return y;
        }

        internal void UndoRelativeOrigin()
        {
            // Restores the previous function without changing _oldDeferredRelativeOrigin, so a
            // second undo has no further effect.
            _deferredRelativeOrigin = _oldDeferredRelativeOrigin;
        }

        internal void Paint(C1PaintingContext context)
        {
            // Visibility is checked here, so overrides of PaintOverride do not need to check it.
            if (Element.Visibility == C1Visibility.Visible)
            {
                PaintOverride(context);
            }
        }

        internal virtual void PaintOverride(C1PaintingContext context)
        {
            foreach (var child in Children)
            {
                child.Paint(context);
            }
        }

        internal void PaintInline(C1PaintingContext context, C1Line line, int start)
        {
            if (Element.Visibility == C1Visibility.Visible)
            {
                PaintInlineOverride(context, line, start);
            }
        }

        /// <summary>
        /// By default the line and start are ignored and the whole view is painted.
        /// </summary>
        internal virtual void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            Paint(context);
        }

        /// <summary>
        /// Every child method keeps Parent in step with the list, because Origin and the size
        /// lookups climb through it.
        /// </summary>
        internal void AddInternalChild(C1TextElementView child)
        {
            _children.Add(child);
            child.Parent = this;
        }

        internal void InsertChild(int index, C1TextElementView child)
        {
            _children.Insert(index, child);
            child.Parent = this;
        }

        internal void RemoveChild(C1TextElementView child)
        {
            // Parent is cleared even when the child is not in the list.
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
            foreach (var child in _children)
            {
                child.Parent = null;
            }
            _children.Clear();
        }

        /// <summary>
        /// Climbs from the descendant to the direct child of this element. If there is no such
        /// ancestor, element becomes null and GetView gets null.
        /// </summary>
        internal C1TextElementView FindChildView(C1TextElement descendant)
        {
            var element = descendant;
            while (element != null && element.Parent != Element)
            {
                element = element.Parent;
            }
            return ViewManager.GetView(element);
        }
    }
}
