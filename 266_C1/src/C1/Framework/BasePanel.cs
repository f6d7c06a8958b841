namespace C1.Framework
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Base element for hierarchical elements.
    /// </summary>
    public class BasePanel : Element
    {
        #region Fields
        /// <summary>
        /// Collection of child elements.
        /// </summary>
        [CLSCompliant(false)]
        protected ElementList _children;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BasePanel"/> class.
        /// </summary>
        /// <param name="style">
        /// An object that specifies appearance of <see cref="BasePanel"/>.
        /// </param>
        public BasePanel(Style style)
        {
            this.Style = style;
            // Panels are not hit-testable themselves, so hits fall through to their children.
            this.HitTestable = false;
            _children = new ElementList(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePanel"/> class.
        /// </summary>
        public BasePanel() : this(null)
        {
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Gets an ElementList collection that contains the child elements.
        /// </summary>
        public override ElementList Children
        {
            get
            {
                return _children;
            }
            set
            {
                // Assigning the same list is a no-op; a new list must already be owned by this
                // panel.
                if (value != this.Children)
                {
                    if (value == null)
                    {
                        throw new ArgumentException("ElementList cannot be null.");
                    }
                    if (value.Owner != this)
                    {
                        throw new ArgumentException("ElementList has invalid owner Element.");
                    }
                    _children = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Measures the <see cref="C1.Framework.Element"/>, recursively measuring and sizing child elements.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (this.IsDirty)
            {
                // Layout children and size to contents
                LayoutChildren(g);
                // Children are laid out before sizing because the panel's size is taken from their
                // bounds.
                SizeToContent(g, true);

                // Align children based on vertical/horizontal alignment
                // NOTE: always call this last to ensure proper alignment
                AlignChildren(g);

                // Layout is skipped entirely until the panel is marked dirty again.
                SetDirty(false);
            }
        }
        #endregion 

        #region Protected API
        /// <summary>
        /// Sets the size of the <see cref="Element"/> to the size of its parent.
        /// </summary>
        protected void SizeToParent()
        {
            // Width and height are matched to the parent's content bounds separately, each only
            // when its auto flag is set.
            if (this.AutoSize && this.Parent != null)
            {
                Rectangle b1 = this.Parent.ContentBounds;
                Rectangle b0 = _bounds;

                if (this.AutoWidth && _bounds.Width != b1.Width)
                {
                    _bounds.Width = b1.Width;
                    // Both notifications pass the original bounds as the old value, so a second
                    // change reports the combined change.
                    OnBoundsChanged(b0, _bounds);
                }
                if (this.AutoHeight && _bounds.Height != b1.Height)
                {
                    _bounds.Height = b1.Height;
                    OnBoundsChanged(b0, _bounds);
                }
            }
        }
        /// <summary>
        /// Layouts all child elements as necessary.
        /// </summary>
        protected virtual void LayoutChildren(Graphics g)
        {
            foreach (Element child in this.Children)
            {
                if (child.Visible)
                {
                    child.Layout(g);
                }
            }
        }
        /// <summary>
        /// Sizes the <see cref="C1.Framework.Element"/> as necessary to fit all children.
        /// </summary>
        protected virtual void SizeToContent(Graphics g, bool updateChildren)
        {
            if (this.AutoSize)
            {
                // keep track if there are ANY visible elements
                Size size = Size.Empty;
                if (this.Children != null)
                {
                    bool any = false;
                    foreach (Element child in this.Children)
                    {
                        if (child.Visible)
                        {
                            Rectangle bounds = child.Bounds;
                            // Size is measured as the farthest right and bottom edges of the
                            // visible children, not the sum of their sizes.
                            size.Width = Math.Max(size.Width, bounds.Right);
                            size.Height = Math.Max(size.Height, bounds.Bottom);
                            any = true;
                        }
                    }
                    // if there ARE visible elements, set the size in here so padding is applied correctly
                    if (any)
                    {
                        Rectangle cr = this.ContentBounds;
                        // The content offset is removed so that padding applied by Inflate below
                        // is not counted twice. For example, a child bottom of 30 with content Y
                        // of 5 gives a height of 25 before padding.
                        size.Width -= cr.X;
                        size.Height -= cr.Y;
                    }
                }
                SizeToContent(g, updateChildren, size);
            }
        }
        /// <summary>
        /// Sizes the <see cref="C1.Framework.Element"/> as necessary to fit all children.
        /// </summary>
        /// <param name="size">
        /// A <see cref="Size"/> that specifies the value for the Width and Height properties
        /// of this object as required by the content of the child.
        /// </param>
        protected void SizeToContent(Graphics g, bool updateChildren, Size size)
        {
            if (this.AutoSize)
            {
                Rectangle bounds = new Rectangle(Point.Empty, size);
                bounds = this.RenderStyle.Inflate(bounds);
                // Children are laid out again only when the size actually changed and the caller
                // asked for it.
                if (SetSizeToContent(bounds.Width, bounds.Height, updateChildren))
                {
                    if (updateChildren)
                    {
                        foreach (Element child in Children)
                        {
                            if (child.Visible && child.IsDirty)
                            {
                                child.Layout(g);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Aligns all child elements as necessary.
        /// </summary>
        protected virtual void AlignChildren(Graphics g)
        {
            // override to re-align children when sizes change
        }
        /// <summary>
        /// Helper method for aligning elements horizontally.
        /// </summary>
        protected void AlignHorizontally(Rectangle r, Alignment align, int first, int count)
        {
            // sanity
            if (this.Children.Count == 0)
                return;
            
            // sanity, validity, and completeness
            while (count > 0 && !this.Children[first].Visible)
            {
                // Hidden children at the front of the range are trimmed; if none are visible,
                // nothing moves.
                ++first;
                --count;
            }
            if (count <= 0)
                return;
            // Hidden children at the end are trimmed too; this always stops because the first
            // child is visible.
            while (!this.Children[first + count - 1].Visible)
                --count;

            // compute total visible
            int total = 1;
            // Total counts the visible children, which are the slots Spread divides the space
            // between.
            for (int i = 1; i < count; i++)
                if (this.Children[first + i].Visible)
                    ++total;

            // compensate for extra space
            Element first_child = this.Children[first];
            Element last_child = this.Children[first + count - 1];
            Rectangle union = Rectangle.Union(first_child.Bounds, last_child.Bounds);
            // Extra space is taken from the span of the first and last visible children. For
            // example, a width of 100 with a span of 60 gives 40 extra, and Center shifts by 20.
            int extra = Math.Max(0, r.Width - union.Width);

            // align children
            if (!this.RightToLeft)
            {
                switch (align)
                {
                    case Alignment.Far:
                        this.Children.Offset(extra, 0, first, count);
                        break;
                    case Alignment.Center:
                        this.Children.Offset(extra / 2, 0, first, count);
                        break;
                    case Alignment.Spread:
                        // The first visible child stays in place and the i-th visible child moves by
                        // extra*i/(total-1); with one visible child the loop does not run, so
                        // there is no division by zero.
                        int vis = 0;
                        for (int i = 1; i < count; i++)
                        {
                            Element e = this.Children[first + i];
                            if (e.Visible)
                            {
                                e.Offset(extra * ++vis / (total - 1), 0);
                            }
                        }
                        break;
                }
            }
            else
            {
                // In right-to-left layout the same offsets are applied in the negative direction.
                switch (align)
                {
                    case Alignment.Far:
                        this.Children.Offset(-extra, 0, first, count);
                        break;
                    case Alignment.Center:
                        this.Children.Offset(-extra / 2, 0, first, count);
                        break;
                    case Alignment.Spread:
                        int vis = 0;
                        for (int i = 1; i < count; i++)
                        {
                            Element e = this.Children[first + i];
                            if (e.Visible)
                            {
                                e.Offset(-extra * ++vis / (total - 1), 0);
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Helper method for aligning elements vertically.
        /// </summary>
        protected void AlignVertically(Rectangle r, Alignment align, int first, int count)
        {
            // sanity
            if (this.Children.Count == 0)
                return;
            
            // sanity, validity, and completeness
            while (count > 0 && !this.Children[first].Visible)
            {
                ++first;
                --count;
            }
            if (count <= 0)
                return;
            while (!this.Children[first + count - 1].Visible)
                --count;

            // compute total visible
            int total = 1;
            for (int i = 1; i < count; i++)
                if (this.Children[first + i].Visible)
                    ++total;

            // compensate for extra space
            Element first_child = this.Children[first];
            Element last_child = this.Children[first + count - 1];
            Rectangle union = Rectangle.Union(first_child.Bounds, last_child.Bounds);
            // Works the same way as AlignHorizontally, using heights; there is no right-to-left
            // case vertically.
            int extra = Math.Max(0, r.Height - union.Height);

            // align children
            switch (align)
            {
                case Alignment.Far:
                    this.Children.Offset(0, extra, first, count);
                    break;
                case Alignment.Center:
                    this.Children.Offset(0, extra / 2, first, count);
                    break;
                case Alignment.Spread:
                    int vis = 0;
                    for (int i = 1; i < count; i++)
                    {
                        Element e = this.Children[first + i];
                        if (e.Visible)
                        {
                            e.Offset(0, extra * ++vis / (total - 1));
                        }
                    }
                    break;
            }
        }
        #endregion Protected API
    }
}
