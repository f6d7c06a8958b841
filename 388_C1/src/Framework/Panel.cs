/*
 * Lays out child elements in a single row or column. Layout runs only while the panel is dirty.
 * LayoutChildren first places each visible child after the previous one and sizes the panel to the
 * total. AlignChildren then moves or stretches the children inside ContentBounds according to the
 * style's alignments. Orientation is stored in the Horizontal element flag, which the property and
 * both layout passes read. ColumnPanel and RowPanel only fix the starting orientation.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Aligns child elements in one direction.
    /// </summary>
    internal class StackPanel : BasePanel
    {
        /// <summary>
        /// Constructs a new instance of StackPanel with the specified style and orientation.
        /// </summary>
        /// <param name="style">Style to apply to the control.</param>
        /// <param name="horizontal">True if the panel orientation is horizontal, false if vertical.</param>
        public StackPanel(Style style, bool horizontal)
        {
            this.Style = style;
            SetFlags(ElementFlags.Horizontal, horizontal);
        }
        /// <summary>
        /// Constructs a new instance of StackPanel with default style and the specified orientation.
        /// </summary>
        /// <param name="horizontal">True if the panel orientation is horizontal, false if vertical.</param>
        public StackPanel(bool horizontal)
            : this(null, horizontal)
        {
        }
        /// <summary>
        /// Constructs a new instance of StackPanel with the specified style.
        /// </summary>
        /// <param name="style">Style to apply to the control.</param>
        public StackPanel(Style style)
            : this(style, false)
        {
        }
        /// <summary>
        /// Constructs a new empty instance of StackPanel.
        /// </summary>
        public StackPanel()
            : this(null, false)
        {
        }
        /// <summary>
        /// Gets or sets whether the orientation of the StackPanel is horizontal or vertical.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return GetFlags(ElementFlags.Horizontal) ? Orientation.Horizontal : Orientation.Vertical;
            }
            set
            {
                // Relayout is requested only when SetFlags returns true, so assigning the current
                // orientation again leaves the panel clean.
                if (SetFlags(ElementFlags.Horizontal, value == Orientation.Horizontal))
                {
                    SetDirty();
                }
            }
        }
        /// <summary>
        /// Lays out elements, in a panel.
        /// </summary>
        public override void Layout(Graphics g)
        {
            // LayoutChildren must run before AlignChildren, because alignment works on the child
            // bounds and ContentBounds produced by the first pass.
            if (IsDirty)
            {
                LayoutChildren(g);
                AlignChildren(g);
                SetDirty(false);
            }
        }
        /// <summary>
        /// Layouts elements contained by a panel.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            Rectangle rect = ContentBounds;
            Point loc = rect.Location;
            Size size = Size.Empty;
            Style style = RenderStyle;
            Size spacing = style.ChildSpacing;
            bool horizontal = GetFlags(ElementFlags.Horizontal);
            if (horizontal && style.VerticalAlignment == Alignment.Spread ||
                !horizontal && style.HorizontalAlignment == Alignment.Spread)
            {
                foreach (Element child in Children)
                {
                    if (child.AutoSize)
                        child.SetFlags(ElementFlags.AutoSize, true);
                }
            }
            // Counts only children with a nonzero extent along the stacking axis. A zero-sized
            // child still gets a location, but it adds no spacing and does not count toward the
            // trailing-spacing correction.
            int visibleChildren = 0;
            foreach (Element child in Children)
            {                
                if (child.Visible)
                {
                    if (child.IsDirty)
                    {
                        child.Layout(g);
                    }

                    if (horizontal)
                    {
                        child.Location = loc;
                        if (child.Width > 0)
                        {
                            visibleChildren++;
                            // For example, with spacing 4 and child widths 30, 0 and 20 starting
                            // at x = 0, the children are placed at 0, 34 and 34, and loc ends at
                            // 58.
                            loc.Offset(child.Width + spacing.Width, 0);
                        }
                        // Along the cross axis the panel takes the size of its largest visible
                        // child.
                        if (child.Height > size.Height)
                        {
                            size.Height = child.Height;
                        }
                    }
                    else
                    {
                        child.Location = loc;
                        if (child.Height > 0)
                        {
                            visibleChildren++;
                            loc.Offset(0, child.Height + spacing.Height);
                        }
                        if (child.Width > size.Width)
                        {
                            size.Width = child.Width;
                        }
                    }
                }
            }
            if (horizontal)
            {
                // Continuing the example, 58 minus the one extra spacing gives 54, which is 30 + 4
                // + 20. With no counted children no spacing is removed and the extent is 0.
                size.Width = loc.X - rect.X;
                if (visibleChildren > 0)
                {
                    size.Width -= spacing.Width;
                }
            }
            else
            {
                size.Height = loc.Y - rect.Y;
                if (visibleChildren > 0)
                {
                    size.Height -= spacing.Height;
                }
            }
            // Hands the measured content size to SizeToContent, and the panel's own bounds come
            // from it.
            SizeToContent(size);
        }
        /// <summary>
        /// Aligned elements inside a panel.
        /// </summary>
        protected override void AlignChildren(Graphics g)
        {
            // An empty panel skips alignment entirely.
            if (!HasChildren) { return; }
            Style style = this.RenderStyle;
            Rectangle rect = ContentBounds;
            if (GetFlags(ElementFlags.Horizontal))
            {
                // In a row, vertical alignment is applied to each child separately (start i, count
                // 1), so every child is placed within the row height on its own. Default and Near
                // keep the positions LayoutChildren gave.
                Alignment alignment = style.VerticalAlignment;
                if (alignment != Alignment.Default && alignment != Alignment.Near)
                {
                    if (alignment == Alignment.Spread)
                    {
                        // Spread stretches every visible child to the full content height first.
                        // AlignVertically is still called for each child afterwards with the
                        // Spread value.
                        AlignSpread(g, false);
                    }
                    for (int i = 0; i < Children.Count; i++)
                        AlignVertically(rect, alignment, i, 1);
                }
                alignment = style.HorizontalAlignment;
                if (alignment != Alignment.Default && alignment != Alignment.Near)
                {
                    // Along the stacking axis, Spread stretches only a lone child. With several
                    // children, Spread goes to AlignHorizontally together with the other values,
                    // where all children are aligned as one block (start 0, count Children.Count).
                    if (alignment == Alignment.Spread && Children.Count == 1)
                    {
                        AlignSpread(g, true);
                    }
                    else
                    {
                        AlignHorizontally(rect, alignment, 0, Children.Count);
                    }
                }
            }
            else
            {
                // Mirrors the horizontal case with the axes swapped. One difference: on the cross
                // axis, Spread only stretches the children and does not also call
                // AlignHorizontally for each child.
                Alignment alignment = style.HorizontalAlignment;
                if (alignment != Alignment.Default && alignment != Alignment.Near)
                {
                    if (alignment == Alignment.Spread)
                    {
                        AlignSpread(g, true);
                    }
                    else
                    {
                        for (int i = 0; i < Children.Count; i++)
                            AlignHorizontally(rect, alignment, i, 1);
                    }
                }
                alignment = style.VerticalAlignment;
                if (alignment != Alignment.Default && alignment != Alignment.Near)
                {
                    if (alignment == Alignment.Spread && Children.Count == 1)
                    {
                        AlignSpread(g, false);
                    }
                    else
                    {
                        AlignVertically(rect, alignment, 0, Children.Count);
                    }
                }
            }
        }
        /// <summary>
        /// Sets each visible child's width (horizontal) or height to the panel's content size. Its
        /// location and other dimension are kept, and the new rectangle is applied through
        /// SetBounds. Hidden children keep their bounds.
        /// </summary>
        private void AlignSpread(Graphics g, bool horizontal)
        {
            Size size = ContentBounds.Size;
            foreach (Element child in Children)
            {
                if (child.Visible)
                {
                    Rectangle rect = child.Bounds;
                    if (horizontal)
                    {
                        rect.Width = size.Width;
                    }
                    else
                    {
                        rect.Height = size.Height;
                    }
                    child.SetBounds(g, rect);
                }
            }
        }
    }
    /// <summary>
    /// StackPanel alternative with default vertical orientation.
    /// </summary>
    internal class ColumnPanel : StackPanel
    {
        /// <summary>
        /// Starts vertical. The Orientation property can still change it later.
        /// </summary>
        public ColumnPanel(Style style) : base(style, false) { }
        public ColumnPanel() : this(null) { }
    }
    /// <summary>
    /// StackPanel alternative with default horizontal orientation.
    /// </summary>
    internal class RowPanel : StackPanel
    {
        /// <summary>
        /// Starts horizontal. The Orientation property can still change it later.
        /// </summary>
        public RowPanel(Style style) : base(style, true) { }
        public RowPanel() : this(null) { }
    }
}
