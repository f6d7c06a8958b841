namespace C1.Framework
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections;

    /// <summary>
    /// Element that contains one or more elements, docked to its edges.
    /// </summary>
    public class DockPanel : BasePanel
    {
        #region Fields
        /// <summary>
        /// Gets a table relating child element to a <see cref="DockStyle"/> value.
        /// </summary>
        [CLSCompliant(false)]
        protected Hashtable _dock = new Hashtable();
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DockPanel"/> class.
        /// </summary>
        /// <param name="style">
        /// An object that specifies appearance of <see cref="DockPanel"/>.
        /// </param>
        public DockPanel(Style style)
            : base(style)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DockPanel"/> class.
        /// </summary>
        public DockPanel()
            : this(null)
        {
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Adds a child element and sets its docking style.
        /// </summary>
        /// <param name="e">The element to add.</param>
        /// <param name="dock">The docking style to apply to the element.</param>
        public void AddChild(Element e, DockStyle dock)
        {
            this.Children.Add(e);
            SetDock(e, dock);
        }

        /// <summary>
        /// Sets the <see cref="DockStyle"/> of a child element.
        /// </summary>
        public void SetDock(Element e, DockStyle dock)
        {
            if (e.Parent != this)
                throw new ArgumentException("Element is not a child of this DockPanel.");
            // Fill is stored as the absence of an entry, which is what GetDock reports for unknown
            // elements.
            if (dock == DockStyle.Fill)
            {
                if (_dock.ContainsKey(e))
                {
                    _dock.Remove(e);
                }
            }
            else
            {
                _dock[e] = dock;
            }
            SetDirty();
        }

        /// <summary>
        /// Gets the <see cref="DockStyle"/> of a child element.
        /// </summary>
        public DockStyle GetDock(Element e)
        {
            object v = _dock[e];
            return v != null ? (DockStyle)v : DockStyle.Fill;
        }

        /// <summary>
        /// Returns a copy of this element and all its children.
        /// </summary>
        public override Element Clone()
        {
            DockPanel p = (DockPanel)base.Clone();

            // The copied table would key the original's children, so it is rebuilt by index
            // against the clone's children.
            p._dock = new Hashtable();
            for (int i = 0; i < this.Children.Count; i++)
            {
                DockStyle ds = GetDock(this.Children[i]);
                p.SetDock(p.Children[i], ds);
            }

            return p;
        }
        /// <summary>
        /// Measures the <see cref="C1.Framework.Element"/>, recursively measuring and sizing child elements.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (this.IsDirty)
            {
                // The dock panel takes its size from its parent before arranging children inside
                // it.
                SizeToParent();
                LayoutChildren(g);
                SetDirty(false);
            }
        }
        #endregion

        #region Protected API
        /// <summary>
        /// Layouts all child elements as necessary.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            // run through children in reverse order
            Size size = Size.Empty;
            // Children are walked in reverse so the total size grows from the innermost outward,
            // like WinForms docking order.
            for (int i = this.Children.Count - 1; i >= 0; i--)
            {
                Element child = this.Children[i];
                if (child.Visible)
                {
                    if (child.AutoSize)
                    {
                        // Auto-sized children are forced to measure again, since their size may
                        // depend on space that has changed.
                        child.SetDirty();
                    }
                    if (child.IsDirty)
                    {
                        child.Layout(g);
                    }

                    switch (GetDock(child))
                    {
                        case DockStyle.Top:
                        case DockStyle.Bottom:
                            // Top and bottom children stack their heights, while left and right
                            // children add their widths.
                            size.Height += child.Height;
                            size.Width = Math.Max(size.Width, child.Width);
                            break;
                        case DockStyle.Left:
                        case DockStyle.Right:
                            size.Width += child.Width;
                            size.Height = Math.Max(size.Height, child.Height);
                            break;
                        case DockStyle.Fill:
                            size.Width = Math.Max(size.Width, child.Width);
                            size.Height = Math.Max(size.Height, child.Height);
                            break;
                    }
                }
            }

            // size ourselves to fit all children
            SizeToContent(g, false, size);

            // set bounds relative to window
            Rectangle r = this.ContentBounds;
            foreach (Element child in this.Children)
            {
                if (child.Visible)
                {
                    Rectangle cr = r;
                    // A child is clipped to the space still left, so later edge-docked children
                    // can end up with zero size.
                    int h = Math.Min(child.Height, r.Height);
                    int w = Math.Min(child.Width, r.Width);
                    DockStyle ds = GetDock(child);
                    // In right-to-left layout, Left and Right docking are swapped.
                    if (this.RightToLeft)
                    {
                        if (ds == DockStyle.Left)
                        {
                            ds = DockStyle.Right;
                        }
                        else if (ds == DockStyle.Right)
                        {
                            ds = DockStyle.Left;
                        }
                    }
                    switch (ds)
                    {
                        case DockStyle.Fill:
                            // Fill children are skipped in this pass so they take only the space
                            // left after all edge docking.
                            continue;
                        case DockStyle.Top:
                            cr.Height = h;
                            r.Y += h;
                            r.Height -= h;
                            break;
                        case DockStyle.Bottom:
                            cr.Y = r.Bottom - h;
                            cr.Height = h;
                            r.Height -= h;
                            break;
                        case DockStyle.Left:
                            cr.Width = w;
                            r.X += w;
                            r.Width -= w;
                            break;
                        case DockStyle.Right:
                            cr.X = r.Right - w;
                            cr.Width = w;
                            r.Width -= w;
                            break;
                    }
                    child.SetBounds(g, cr);
                }
            }
            // Every Fill child gets the same remaining rectangle, so several Fill children
            // overlap.
            foreach (Element child in this.Children)
            {
                if (child.Visible && GetDock(child) == DockStyle.Fill)
                {
                    child.SetBounds(g, r);
                }
            }
        }
        #endregion 
    }
}
