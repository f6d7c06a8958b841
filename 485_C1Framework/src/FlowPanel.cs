using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Represents a panel in which child elements are arranged in horizontal or vertical flow.
    /// If the arrangement cannot fit all the elements in one line, the elements that do not fit are
    /// wrapped to the next line or column.
    /// </summary>
    public class FlowPanel : BasePanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowPanel"/> class with <see cref="Style"/> and orientation specified.
        /// </summary>
        /// <param name="style">The <see cref="Style"/> that defines the appearance of the panel.</param>
        /// <param name="horizontal">If <b>true</b>, the children will be arranged left-to-right, otherwise top-to-bottom.</param>
        public FlowPanel(Style style, bool horizontal)
            : base()
        {
            this.Style = style;
            // The Horizontal flag is the only store for the orientation. The Orientation property
            // reads and writes this flag.
            SetFlags(ElementFlags.Horizontal, horizontal);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowPanel"/> class with <see cref="Style"/> specified.
        /// </summary>
        /// <param name="style">The <see cref="Style"/> that defines the appearance of the panel.</param>
        public FlowPanel(Style style)
            : this(style, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowPanel"/> class with orientation specified.
        /// </summary>
        /// <param name="horizontal">If <b>true</b>, the children will be arranged left-to-right, otherwise top-to-bottom.</param>
        public FlowPanel(bool horizontal)
            : this(null, horizontal)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowPanel"/> class.
        /// </summary>
        public FlowPanel()
            : this(null, false)
        {
        }

        /// <summary>
        /// Gets or sets the orientation of the elements in this panel.
        /// </summary>
        public System.Windows.Forms.Orientation Orientation
        {
            get
            {
                if (!GetFlags(ElementFlags.Horizontal))
                {
                    return System.Windows.Forms.Orientation.Vertical;
                }
                else
                {
                    return System.Windows.Forms.Orientation.Horizontal;
                }
            }
            set
            {
                // SetFlags reports whether the value changed, so assigning the current orientation
                // again does not trigger a layout.
                if (SetFlags(ElementFlags.Horizontal, value == System.Windows.Forms.Orientation.Horizontal))
                {
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Arranges child elements in horizontal or vertical flow.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object for drawing.</param>
        protected override void LayoutChildren(Graphics g)
        {
            // Positions are computed only when the panel is dirty; otherwise the locations from
            // the last pass are kept.
            if (IsDirty)
            {
                Rectangle arrangeBounds = ContentBounds;
                Point pos = arrangeBounds.Location;
                bool horizontal = GetFlags(ElementFlags.Horizontal);
                Style style = RenderStyle;
                int leading, trailing;
                // ChildSpacing.Width is the gap along a horizontal flow and between columns.
                // ChildSpacing.Height is the gap along a vertical flow and between rows.
                trailing = style.ChildSpacing.Width;
                leading = style.ChildSpacing.Height;

                bool rtl = RightToLeft;
                int maxSize = 0;
                // While no child of nonzero extent has been placed on the current line, no wrap
                // can happen. This keeps an oversized first child on its own line instead of
                // leaving an empty line in front of it.
                bool emptyLine = true;
                if (rtl)
                {
                    if (!horizontal)
                    {
                        // In a right-to-left vertical flow, columns grow leftward from a far-right
                        // start. The block is shifted back into place after all children are
                        // placed.
                        arrangeBounds.Width = 1000000;
                    }
                    // In right-to-left mode pos.X marks the right edge of the next element, not
                    // its left edge.
                    pos.X += arrangeBounds.Width;
                }
                foreach (Element e in Children)
                {
                    if (e.Visible)
                    {
                        if (e.IsDirty)
                        {
                            // A child's own layout must run first, because its Width and Height
                            // decide where it wraps.
                            e.Layout(g);
                        }
                        if (!rtl)
                        {
                            if (horizontal)
                            {
                                // Example: with Right = 100, pos.X = 70, width 40 and spacing 5,
                                // the child would end at 110, so it wraps to Y + rowHeight + 5.
                                if (!emptyLine && pos.X + e.Width > arrangeBounds.Right)
                                {
                                    emptyLine = true;
                                    pos.Y += maxSize + leading;
                                    pos.X = arrangeBounds.X;
                                    maxSize = 0;
                                }
                                e.Location = pos;
                                // A zero-width child gets a location but takes no space and does
                                // not end the empty state of the line.
                                if (e.Width > 0)
                                {
                                    emptyLine = false;
                                    maxSize = Math.Max(maxSize, e.Height);
                                    pos.X += e.Width + trailing;
                                }
                            }
                            else
                            {
                                if (!emptyLine && pos.Y + e.Height > arrangeBounds.Bottom)
                                {
                                    emptyLine = true;
                                    pos.X += maxSize + trailing;
                                    pos.Y = arrangeBounds.Y;
                                    maxSize = 0;
                                }
                                e.Location = pos;
                                if (e.Height > 0)
                                {
                                    emptyLine = false;
                                    maxSize = Math.Max(maxSize, e.Width);
                                    pos.Y += e.Height + leading;
                                }
                            }
                        }
                        else
                        {
                            if (horizontal)
                            {
                                // Wraps when the child would extend past the left edge. The next
                                // row starts again from the right edge.
                                if (!emptyLine && pos.X - e.Width < arrangeBounds.X)
                                {
                                    emptyLine = true;
                                    pos.Y += maxSize + leading;
                                    pos.X = arrangeBounds.Right;
                                    maxSize = 0;
                                }
                                // The location is the left corner, so the width is subtracted from
                                // the right-edge cursor.
                                e.Location = new Point(pos.X - e.Width, pos.Y);
                                if (e.Width > 0)
                                {
                                    emptyLine = false;
                                    maxSize = Math.Max(maxSize, e.Height);
                                    pos.X -= e.Width + trailing;
                                }
                            }
                            else
                            {
                                // Columns still fill top to bottom in right-to-left mode; only the
                                // column order runs right to left.
                                if (!emptyLine && pos.Y + e.Height > arrangeBounds.Bottom)
                                {
                                    emptyLine = true;
                                    pos.X -= maxSize + trailing;
                                    pos.Y = arrangeBounds.Y;
                                    maxSize = 0;
                                }
                                e.Location = new Point(pos.X - e.Width, pos.Y);
                                if (e.Height > 0)
                                {
                                    emptyLine = false;
                                    maxSize = Math.Max(maxSize, e.Width);
                                    pos.Y += e.Height + leading;
                                }
                            }
                        }
                    }
                }

                // At this point pos.X is the left edge of the last column, or a spacing's width
                // past it if that column is empty. The difference to the content left is
                // subtracted from every child, so the leftmost column starts at ContentBounds.X.
                if (rtl && !horizontal)
                {
                    if (emptyLine)
                    {
                        pos.X += trailing;
                    }
                    else
                    {
                        pos.X -= maxSize;
                    }
                    int dif = pos.X - arrangeBounds.X;
                    foreach (Element e in Children)
                    {
                        if (e.Visible)
                        {
                            pos = e.Location;
                            pos.X -= dif;
                            e.Location = pos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aligns children of the panel based on the <b>Vertical.Alignment</b> value: 
        /// when horizontal orientation is used this function aligns consecutive elements
        /// in one line to the left, to the right or at the center within the line;
        /// otherwise elements in each vertical line are aligned top, bottom or at the middle.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object for drawing.</param>
        protected override void AlignChildren(Graphics g)
        {
            // Children are grouped into lines, and each line is passed to the base alignment
            // helpers as a start index and a count.
            if (HasChildren)
            {
                Style style = RenderStyle;
                Rectangle rc = ContentBounds;
                int i = 0;
                // The first visible child sets the reference line. If no child is visible, nothing
                // is aligned.
                while (i < Children.Count && !Children[i].Visible)
                {
                    i++;
                }
                if (i < Children.Count)
                {
                    if (GetFlags(ElementFlags.Horizontal))
                    {
                        Alignment alg = style.HorizontalAlignment;
                        // Near and Default already match the flow layout, so no work is needed for
                        // them.
                        if (alg != Alignment.Default && alg != Alignment.Near)
                        {
                            int top = Children[i].Top;
                            for (int j = i + 1; j < Children.Count; j++)
                            {
                                Element elem = Children[j];
                                // A visible child lower than the current reference starts a new
                                // row. The count passed on includes any invisible children between
                                // the two rows.
                                if (elem.Visible && elem.Top > top)
                                {
                                    AlignHorizontally(rc, alg, i, j - i);
                                    i = j;
                                    top = elem.Top;
                                }
                            }
                            // The last line runs to the end of the list, so trailing invisible
                            // children are part of the count.
                            AlignHorizontally(rc, alg, i, Children.Count - i);
                        }
                    }
                    else
                    {
                        Alignment alg = style.VerticalAlignment;
                        if (alg != Alignment.Default && alg != Alignment.Near)
                        {
                            Element elem = Children[i];
                            int left = elem.Left;
                            if (!RightToLeft)
                            {
                                for (int j = i + 1; j < Children.Count; j++)
                                {
                                    elem = Children[j];
                                    // In left-to-right mode, a visible child further right starts
                                    // a new column.
                                    if (elem.Visible && elem.Left > left)
                                    {
                                        AlignVertically(rc, alg, i, j - i);
                                        i = j;
                                        left = elem.Left;
                                    }
                                }
                            }
                            else
                            {
                                // In right-to-left mode, columns are told apart by their right
                                // edges, which decrease from one column to the next.
                                left += elem.Width;;
                                for (int j = i + 1; j < Children.Count; j++)
                                {
                                    elem = Children[j];
                                    if (elem.Visible && elem.Left + elem.Width < left)
                                    {
                                        AlignVertically(rc, alg, i, j - i);
                                        i = j;
                                        left = elem.Left + elem.Width;
                                    }
                                }
                            }
                            AlignVertically(rc, alg, i, Children.Count - i);
                        }
                    }
                }
            }
        }
    }


}
