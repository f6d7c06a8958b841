namespace C1.Framework
{
    using System.Windows.Forms;

    /// <summary>
    /// Base container element.
    /// </summary>
    class BasePanel : Element
    {
        // ------------------------------------------------------------------------------------------- 
        // members

        /// <summary>
        /// The list of children for this panel.
        /// </summary>
        protected ElementList _children;

        // ------------------------------------------------------------------------------------------- 
        // ctors

        /// <summary>
        /// Instantiates a new instance of the <see cref="BasePanel"/> class.
        /// </summary>
        public BasePanel(Style style) : base()
        {
            this.Style = style;
            // Panels are not hit targets themselves, so clicks fall through to children.
            this.HitTestable = false;
            _children = new ElementList(this);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="BasePanel"/> class.
        /// </summary>
        public BasePanel() : this(null) { }

        // ------------------------------------------------------------------------------------------- 
        // properties

        /// <summary>
        /// Gets the <see cref="ElementList"/> object that represents the children elements.
        /// </summary>
        public override ElementList Children
        {
            get { return _children; }
            set
            {
                if (value != Children)
                {
                    if (value == null)
                    {
                        throw new System.ArgumentException("ElementList cannot be null.");
                    }
                    // The list must already be owned by this panel, keeping parent links
                    // consistent.
                    if (value.Owner != this)
                    {
                        throw new System.ArgumentException("ElementList has invalid owner Element.");
                    }
                    _children = value;
                    SetDirty();
                }
            }
        }

        // ------------------------------------------------------------------------------------------- 
        // layout

        /// <summary>
        /// Performs the layout of the panel on the specified <see cref="System.Drawing.Graphics"/> device context.
        /// </summary>
        /// <param name="g">Specifies the <see cref="System.Drawing.Graphics"/> device context to perform layout logic.</param>
        public override void Layout(System.Drawing.Graphics g)
        {
            if (IsDirty)
            {
                // Children are measured first, then the panel sizes to them, then children are
                // aligned inside the final size; alignment needs the final size.
                LayoutChildren(g);
                SizeToContent();
                AlignChildren(g);
                SetDirty(false);
            }
        }

        /// <summary>
        /// Resizes the panel to fit its parent element.
        /// </summary>
        protected virtual void SizeToParent()
        {
            if (AutoSize && Parent != null)
            {
                var parentBounds = Parent.ContentBounds;
                if (AutoWidth) _bounds.Width = parentBounds.Width;
                if (AutoHeight) _bounds.Height = parentBounds.Height;
            }
        }

        /// <summary>
        /// Layouts out the children elements.
        /// </summary>
        /// <param name="g">Target <see cref="System.Drawing.Graphics"/> for layout.</param>
        protected virtual void LayoutChildren(System.Drawing.Graphics g)
        {
            foreach (Element child in Children)
            {
                if (child.Visible)
                {
                    child.Layout(g);
                }
            }
        }

        /// <summary>
        /// Resizes the panel to fit its children.
        /// </summary>
        protected virtual void SizeToContent()
        {
            if (AutoSize)
            {
                var size = System.Drawing.Size.Empty;
                if (Children != null)
                {
                    var any = false;
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            var b = child.Bounds;
                            size.Width = System.Math.Max(size.Width, b.Right);
                            size.Height = System.Math.Max(size.Height, b.Bottom);
                            any = true;
                        }
                    }
                    // Child bounds include the content offset; removing it leaves the content
                    // size, which Inflate adds padding and border back to.
                    if (any)
                    {
                        var cb = this.ContentBounds;
                        size.Width -= cb.X;
                        size.Height -= cb.Y;
                    }
                }
                // With no visible children the size is Empty and the panel shrinks to its style's
                // insets.
                SizeToContent(size);
            }
        }
        protected void SizeToContent(System.Drawing.Size size)
        {
            if (AutoSize)
            {
                var r = new System.Drawing.Rectangle(System.Drawing.Point.Empty, size);
                r = RenderStyle.Inflate(r);
                SetSize(r.Size);
            }
        }

        /// <summary>
        /// Performs alignment of children elements.
        /// </summary>
        /// <param name="g">Target <see cref="System.Drawing.Graphics"/>.</param>
        protected virtual void AlignChildren(System.Drawing.Graphics g)
        {
        }

        /// <summary>
        /// Aligns children elements.
        /// </summary>
        /// <param name="r">Boundary <see cref="System.Drawing.Rectangle"/> for alignment.</param>
        /// <param name="align">Specified <see cref="Alignment"/>.</param>
        /// <param name="first">Index of the first <see cref="Element"/> to align.</param>
        /// <param name="count">Number of child <see cref="Element"/>'s.</param>
        protected void AlignHorizontally(System.Drawing.Rectangle r, Alignment align, int first, int count)
        {
            if (Children.Count > 0)
            {
                // Invisible children at either end are trimmed so the aligned span is measured
                // between visible ones.
                while (count > 0 && !Children[first].Visible)
                {
                    ++first;
                    --count;
                }
                if (count > 0)
                {
                    while (!Children[first + count - 1].Visible)
                    {
                        --count;
                    }
                    int vis = 1;
                    for (int i = 1; i < count; ++i)
                    {
                        if (Children[first + i].Visible)
                        {
                            vis++;
                        }
                    }
                    var c0 = Children[first];
                    var c1 = Children[first + count - 1];
                    var cb = System.Drawing.Rectangle.Union(c0.Bounds, c1.Bounds);
                    // The free space never goes negative, so overflowing children are not moved
                    // left.
                    int d = System.Math.Max(0, (r.Width - cb.Width));
                    int k = 0;
                    switch (align)
                    {
                        case Alignment.Far:
                            Children.Offset(d, 0, first, count);
                            break;
                        case Alignment.Center:
                            Children.Offset(d / 2, 0, first, count);
                            break;
                        case Alignment.Spread:
                            // Spread leaves the first child in place and shifts the k-th visible
                            // one by d*k/(vis-1); for example d=30 and vis=4 gives 10, 20 and 30.
                            for (int i = 1; i < count; ++i) 
                            {
                                var child = Children[first + i];
                                if (child.Visible)
                                {
                                    child.Offset(d * ++k / (vis - 1), 0);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Aligns children elements.
        /// </summary>
        /// <param name="r">Boundary <see cref="System.Drawing.Rectangle"/> for alignment.</param>
        /// <param name="align">Specified <see cref="Alignment"/>.</param>
        /// <param name="first">Index of the first <see cref="Element"/> to align.</param>
        /// <param name="count">Number of child <see cref="Element"/>'s.</param>
        protected void AlignVertically(System.Drawing.Rectangle r, Alignment align, int first, int count)
        {
            if (Children.Count > 0)
            {
                while (count > 0 && !Children[first].Visible)
                {
                    ++first;
                    --count;
                }
                if (count > 0)
                {
                    while (!Children[first + count - 1].Visible)
                    {
                        --count;
                    }
                    int vis = 1;
                    for (int i = 1; i < count; ++i)
                    {
                        if (Children[first + i].Visible)
                        {
                            ++vis;
                        }
                    }
                    var c0 = Children[first];
                    var c1 = Children[first + count - 1];
                    var cb = System.Drawing.Rectangle.Union(c0.Bounds, c1.Bounds);
                    int d = System.Math.Max(0, (r.Height - cb.Height));
                    int k = 0;
                    switch (align)
                    {
                        case Alignment.Far:
                            Children.Offset(0, d, first, count);
                            break;
                        case Alignment.Center:
                            Children.Offset(0, d / 2, first, count);
                            break;
                        case Alignment.Spread:
                            for (int i = 1; i < count; ++i)
                            {
                                var child = Children[first + i];
                                if (child.Visible)
                                {
                                    child.Offset(0, d * ++k / (vis - 1));
                                }
                            }
                            break;
                    }
                }
            }
        }

        protected bool RenderFromRightToLeft()
        {
            // The first ancestor with an explicit Yes or No wins; inherited settings continue the
            // search, and the default is left to right.
            for (Element e = this; e != null; e = e.Parent)
            {
                switch (e.RenderStyle.RightToLeft)
                {
                    case RightToLeft.Yes: return true;
                    case RightToLeft.No: return false;
                }
            }
            return false;
        }

    }
}
