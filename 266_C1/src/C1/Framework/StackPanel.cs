using Drawing = System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Serves as a base for other containers that stack their children.
    /// </summary>
    public class StackPanel : BasePanel
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StackPanel"/> class.
        /// </summary>
        /// <param name="style">
        /// <see cref="Style"/> used for this element.
        /// </param>
        /// <param name="horizontal">
        /// True if we should use a horizontal stack, and false for a vertical stack.
        /// </param>
        public StackPanel(Style style, bool horizontal) : base()
        {
            Style = style;
            SetFlags(ElementFlags.Horizontal, horizontal);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StackPanel"/> class.
        /// </summary>
        /// <param name="horizontal">
        /// True if we should use a horizontal stack, and false for a vertical stack.
        /// </param>
        public StackPanel(bool horizontal) : this(null, horizontal)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StackPanel"/> class with a vertical stack.
        /// </summary>
        /// <param name="style">
        /// <see cref="Style"/> used for this element.
        /// </param>
        public StackPanel(Style style) : this(style, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StackPanel"/> class with a vertical stack
        /// and no style.
        /// </summary>
        public StackPanel() : this(null, false)
        {
        }

        #endregion //Constructor

        #region Public

        /// <summary>
        /// Gets or sets whether the StackPanel lays out its children in a stack, horizontally or vertically. 
        /// </summary>
        public System.Windows.Forms.Orientation Orientation
        {
            get
            {
                return GetFlags(ElementFlags.Horizontal) ? System.Windows.Forms.Orientation.Horizontal : System.Windows.Forms.Orientation.Vertical;
            }
            set
            {
                // Re-layout is requested only when SetFlags reports a change.
                if (SetFlags(ElementFlags.Horizontal, value == System.Windows.Forms.Orientation.Horizontal))
                {
                    SetDirty();
                }
            }
        }

        #endregion //Public

        #region Layout

        /// <summary>
        /// Perform the layout of the object, including size calaculations.
        /// </summary>
        /// <param name="g">
        /// Graphics object to do the layout on.
        /// </param>
        public override void Layout(Drawing.Graphics g)
        {
            // Children are laid out before alignment because alignment uses their final sizes.
            if (IsDirty)
            {
                //Layout the children
                LayoutChildren(g);

                //Performs any inter-child alignment
                AlignChildren(g);

                //Done!
                SetDirty(false);
            }
        }

        /// <summary>
        /// Layout child elements, stacking each element.
        /// </summary>
        /// <param name="g">
        /// Graphics object to do the layout on.
        /// </param>
        protected override void LayoutChildren(Drawing.Graphics g)
        {
            Drawing.Rectangle content = ContentBounds;
            Drawing.Point pos = content.Location;//Where is the "insertion point" for the element added
            Drawing.Size minSize = Drawing.Size.Empty;
            Style rs = RenderStyle;
            int spacingX = rs.ChildSpacing.Width;
            int spacingY = rs.ChildSpacing.Height;//Spacing in x and y
            bool horz = GetFlags(ElementFlags.Horizontal);//Stack direction
            // Cross-axis Spread marks every child dirty so each is laid out again at the stretched
            // size below.
            if ((horz && rs.VerticalAlignment == Alignment.Spread) ||
                (!horz && rs.HorizontalAlignment == Alignment.Spread))
            {
                foreach (Element e in Children)
                {
                    e.SetFlags(ElementFlags.Dirty, true);
                }
            }

            // Stays true until a child with a nonzero main-axis size is found; it decides whether
            // trailing spacing is removed.
            bool empty = true;//Nothing visible yet - don't space child.
            if (!RightToLeft)//For Left to right language
            {
                //Foreach element, set its location to be immediately after the last one, and set the position for the next one
                foreach (Element child in Children)
                {
                    if (child.Visible)
                    {
                        if (child.IsDirty)
                        {
                            //Special processing for spread
                            bool restoreAutoSize = false;
                            if (horz && rs.VerticalAlignment == Alignment.Spread)
                            {
                                // A fixed-height panel stretches an auto-height child to the
                                // content height for this layout. The AutoHeight flag is restored
                                // afterwards so the child stays auto-sized in later layouts.
                                if (!AutoHeight && child.AutoHeight)
                                {
                                    restoreAutoSize = true;
                                    child.Height = content.Height;
                                }
                                child.Layout(g);
                                if (restoreAutoSize)
                                {
                                    child.SetFlags(ElementFlags.AutoHeight, true, false);
                                }
                            }
                            else if (!horz && rs.HorizontalAlignment == Alignment.Spread)
                            {
                                // The same as the vertical case, stretching an auto-width child to
                                // the content width.
                                if (!AutoWidth && child.AutoWidth)
                                {
                                    restoreAutoSize = true;
                                    child.Width = content.Width;
                                }

                                child.Layout(g);
                                if (restoreAutoSize)
                                {
                                    child.SetFlags(ElementFlags.AutoWidth, true, false);
                                }
                            }
                            else
                            {
                                child.Layout(g);
                            }
                        }
                        
                        // Every visible child gets a location, but zero-size children do not
                        // advance the position or add spacing.
                        child.Location = pos;
                        if (horz)
                        {
                            if (child.Width > 0) //Shift by our width if not completely invisible.
                            {
                                empty = false;
                                // Spacing follows every sized child and is removed once at the
                                // end. For example, three 50-wide children with spacing 5 advance
                                // by 165, and minus 5 gives 160.
                                pos.X += child.Width + spacingX;
                            }
                            // The cross-axis size is the largest child's.
                            if (child.Height > minSize.Height) //Get our height as our line height
                            {
                                minSize.Height = child.Height;
                            }
                        }
                        else
                        {
                            if (child.Height > 0) //Shift by our height if not completely invisible.
                            {
                                empty = false;
                                pos.Y += child.Height + spacingY;
                            }
                            if (child.Width > minSize.Width) //Get our width as our line width
                            {
                                minSize.Width = child.Width;
                            }
                        }
                    }
                }

                //Remove the spacing that would be added after the last one
                if (horz)
                {
                    if (!empty)
                    {
                        pos.X -= spacingX;
                    }
                    minSize.Width = pos.X - content.X;
                }
                else
                {
                    if (!empty)
                    {
                        pos.Y -= spacingY;
                    }
                    minSize.Height = pos.Y - content.Y;
                }
            }
            else//For right to left language
            {
                pos.X += content.Width;

                // Despite the name, this tracks the smallest x reached, i.e. the leftmost child
                // edge.
                int maxChildX = pos.X;
                foreach (Element child in Children)
                {
                    if (child.Visible)
                    {
                        if (child.IsDirty)
                        {
                            //Special processing for spread
                            bool restoreAutoSize = false;
                            if (horz && rs.VerticalAlignment == Alignment.Spread)
                            {
                                if (!AutoHeight && child.AutoHeight)
                                {
                                    restoreAutoSize = true;
                                    child.Height = content.Height;
                                }
                                child.Layout(g);
                                if (restoreAutoSize)
                                {
                                    child.SetFlags(ElementFlags.AutoHeight, true, false);
                                }
                            }
                            else if (!horz && rs.HorizontalAlignment == Alignment.Spread)
                            {
                                if (!AutoWidth && child.AutoWidth)
                                {
                                    restoreAutoSize = true;
                                    child.Width = content.Width;
                                }

                                child.Layout(g);
                                if (restoreAutoSize)
                                {
                                    child.SetFlags(ElementFlags.AutoWidth, true, false);
                                }
                            }
                            else
                            {
                                child.Layout(g);
                            }
                        }

                        // The child's right edge sits at pos.X. In a vertical stack every child is
                        // right-aligned to content.Right.
                        int x = pos.X - child.Width;
                        child.Location = new Drawing.Point(x, pos.Y);
                        if (x < maxChildX)
                        {
                            maxChildX = x;
                        }
                        if (horz)
                        {
                            if (child.Width > 0) //Shift by our width if not completely invisible.
                            {
                                empty = false;
                                pos.X -= child.Width + spacingX;
                            }
                            if (child.Height > minSize.Height) //Get our height as our line height
                            {
                                minSize.Height = child.Height;
                            }
                        }
                        else
                        {
                            if (child.Height > 0) //Shift by our height if not completely invisible.
                            {
                                empty = false;
                                pos.Y += child.Height + spacingY;
                            }
                            if (child.Width > minSize.Width) //Get our width as our line width
                            {
                                minSize.Width = child.Width;
                            }
                        }
                    }
                }

                //Remove the spacing that would be added after the last one
                if (horz)
                {
                    if (!empty)
                    {
                        pos.X += spacingX;
                    }
                    // For example, with content.Right 200 and children 50 and 30 at spacing 5,
                    // pos.X goes 200, 145, 110, then 115 after adding the spacing back, giving a
                    // width of 85.
                    minSize.Width = content.Right - pos.X;
                }
                else
                {
                    if (!empty)
                    {
                        pos.Y -= spacingY;
                    }
                    minSize.Height = pos.Y - content.Y;
                }

                if (AutoWidth)
                {
                    // Moves the leftmost child onto content.X. For example, with content.X 0 and
                    // the leftmost child at 115, everything shifts by -115.
                    int shift = content.X - maxChildX;
                    if (shift != 0)
                    {
                        foreach (Element child in Children)
                        {
                            if (child.Visible)
                            {
                                child.Location = new Drawing.Point(child.Left + shift, child.Top);
                            }
                        }
                    }
                }
            }

            //SizeToContent will transform the top-left of the content to the origin, and the top-left of the bounds to the location.
            SizeToContent(g, false, minSize);
        }

        /// <summary>
        /// Performs your own child layout to be added after the stack layout is performed.
        /// </summary>
        /// <param name="g">
        /// Graphics object to do the layout on.
        /// </param>
        protected override void AlignChildren(Drawing.Graphics g)
        {
            //Only if we have children
            if (HasChildren)
            {
                Style s = RenderStyle;
                Drawing.Rectangle content = ContentBounds;

                // In a horizontal stack each child is aligned vertically on its own, while
                // horizontal alignment moves all children as one group.
                if (GetFlags(ElementFlags.Horizontal))
                {
                    //Cross spreading - vertical
                    Alignment a = s.VerticalAlignment;
                    if (a != default(Alignment) && a != Alignment.Near)
                    {
                        if (a == Alignment.Spread)
                        {
                            //Span the vertical extent
                            _SpreadCross(g, false);
                        }
                        else //Adjust the vertical alignement.
                        {
                            for (int i = 0; i < Children.Count; i++)
                            {
                                AlignVertically(content, a, i, 1);
                            }
                        }
                    }
                    //Main spreading - horizontal
                    a = s.HorizontalAlignment;
                    if (a != default(Alignment) && a != Alignment.Near)
                    {
                        // Main-axis Spread stretches only a single child; with more children it
                        // goes to AlignHorizontally like the other alignments.
                        if (a == Alignment.Spread && Children.Count == 1)
                        {
                            //Span the horizontal extent.
                            _SpreadCross(g, true);
                        }
                        else //Adjust alignment for all children
                        {
                            AlignHorizontally(content, a, 0, Children.Count);
                        }
                    }
                }
                else
                {
                    //Cross spreading - horizontal
                    Alignment a = s.HorizontalAlignment;
                    if (a != default(Alignment) && a != Alignment.Near)
                    {
                        if (a == Alignment.Spread)
                        {
                            //Span the horizontal extent.
                            _SpreadCross(g, true);
                        }
                        else //Adjust alignment for all children
                        {
                            for (int i = 0; i < Children.Count; i++)
                            {
                                AlignHorizontally(content, a, i, 1);
                            }
                        }
                    }
                    //Main spreading - vertical
                    a = s.VerticalAlignment;
                    if (a != default(Alignment) && a != Alignment.Near)
                    {
                        // Main-axis Spread stretches only a single child; with more children it
                        // goes to AlignVertically.
                        if (a == Alignment.Spread && Children.Count == 1)
                        {
                            //Span the vertical extent
                            _SpreadCross(g, false);
                        }
                        else //Adjust the vertical alignement.
                        {
                            AlignVertically(content, a, 0, Children.Count);
                        }
                    }
                }
            }
        }

        private void _SpreadCross(Drawing.Graphics g, bool width)
        {
            Drawing.Size size = ContentBounds.Size;
            bool rtl = RightToLeft;
            foreach (Element e in Children)
            {
                if (e.Visible)
                {
                    Drawing.Rectangle r = e.Bounds;
                    // Stretching keeps the child's X and Y in the tall and left-to-right cases.
                    if (!width) //Tall.
                    {
                        r.Height = size.Height;
                    }
                    else if (!rtl) //Wide, left-to-right
                    {
                        r.Width = size.Width;
                    }
                    else
                    {
                        // Right to left grows the child leftwards, keeping its right edge fixed.
                        // For example, with content width 200 and a child at X 150 with width 50,
                        // the child becomes X 0, width 200.
                        int delta = size.Width - r.Width;
                        r.Width += delta;
                        r.X -= delta;
                    }
                    e.SetBounds(g, r);
                }
            }
        }

        #endregion //Layout
    }

    /// <summary>
    /// Stacks child elements horizontally.
    /// </summary>
    public class RowPanel : StackPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RowPanel"/> class.
        /// </summary>
        /// <param name="style">
        /// <see cref="Style"/> used for this element.
        /// </param>
        public RowPanel(Style style) : base(style, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RowPanel"/> class and
        /// uses the default style.
        /// </summary>
        public RowPanel() : this(null)
        {
        }
    }

    /// <summary>
    /// Stacks child elements vertically.
    /// </summary>
    public class ColumnPanel : StackPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnPanel"/> class.
        /// </summary>
        /// <param name="style">
        /// <see cref="Style"/> used for this element.
        /// </param>
        public ColumnPanel(Style style) : base(style, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnPanel"/> class and
        /// uses the default style.
        /// </summary>
        public ColumnPanel() : this(null)
        {
        }
    }
}
