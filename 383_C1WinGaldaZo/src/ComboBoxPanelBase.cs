using System;
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;
using System.Security.Permissions;
using C1.Win.GaldaZo;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
    internal class ComboBoxPanelBase : StackPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxPanelBase"/> class.
        /// </summary>
        public ComboBoxPanelBase(Style style) : base(style, false)
        {
            IsMeasureValid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxPanelBase"/> class.
        /// </summary>
        public ComboBoxPanelBase() : this(null)
        {
            IsMeasureValid = false;
        }

        /// <summary>
        /// Gets or sets the width of the item.
        /// </summary>
        /// <value>The width of the item.</value>
        public int ItemWidth { get; set; }

        /// <summary>
        /// Gets or sets the min height of the item.
        /// </summary>
        /// <value>The min height of the item.</value>
        public int MinItemHeight { get; set; }

        /// <summary>
        /// Gets or sets the item mode.
        /// </summary>
        /// <value>The item mode.</value>
        public ComboItemMode ItemMode { get; set; }

        /// <summary>
        /// Layouts the children.
        /// </summary>
        /// <param name="g">The current <see cref="Graphics"/> surface.</param>
        protected override void LayoutChildren(Graphics g)
        {
            // Measure must have run since the last Clear; until then child sizes are stale, so the
            // layout is skipped.
            if (!IsMeasureValid) return;
            Rectangle rectBounds = ContentBounds;
            // A collapsed or empty content area gives no room to place items, so the layout stops
            // here.
            if (rectBounds.Height <= 0 || rectBounds.Width <= 0)
                return;

            Point location = rectBounds.Location;
            Size size = rectBounds.Size;

            ElementList list = Children;
            int itemCount = list.Count;

            // With no children the panel still sizes itself, so an empty list keeps the padded
            // content size.
            if (itemCount == 0)
            {
                SizeToContent(g, false, size);
                return;
            }

            int childSpacing = RenderStyle.ChildSpacing.Height;

            // Left-to-right: every visible child sits at the left edge of the content area and is
            // stacked downward, one spacing gap between items.
            if (!RightToLeft)
            {
                for (int n = 0; n < itemCount; n++)
                {
                    C1.Framework.Element child = list[n];
                    if (!child.Visible)
                        continue;
                    // A dirty child is laid out again first, so its Height is current before the
                    // next Y is worked out.
                    if (child.IsDirty) child.Layout(g);
                    child.Location = location;
                    location.Y += (child.Height + childSpacing);
                }
            }
            else
            {
                // Right-to-left: each child is right-aligned against the right edge of the content
                // area, so its X is that edge minus its own width.
                location.X += rectBounds.Width;
                var minX = location.X;
                for (int n = 0; n < itemCount; n++)
                {
                    C1.Framework.Element child = list[n];
                    if (!child.Visible)
                        continue;
                    if (child.IsDirty) child.Layout(g);

                    // Example: right edge 200, child width 150 gives x = 50.
                    int x = location.X - child.Width;
                    child.Location = new Point(x, location.Y);
                    if (x < minX)
                        minX = x;

                    location.Y += (child.Height + childSpacing);
                }
            }
            // Only the height follows the stacked children; the width passed in is kept.
            HeightToContent(g, false, size);
        }

        /// <summary>
        /// Sets panel's height according to the height of all children.
        /// </summary>
        /// <param name="g">The current <see cref="Graphics"/> surface.</param>
        /// <param name="updateChildren">If updates children.</param>
        /// <param name="size">The size of the element.</param>
        protected void HeightToContent(Graphics g, bool updateChildren, Size size)
        {
            // The starting width is the passed content width, so the content width stays fixed and
            // only the height is derived from the children.
            Size childSize = new Size(size.Width, 0);

            if (Children != null)
            {
                bool hasVisibleChild = false;

                foreach (C1.Framework.Element child in Children)
                {
                    if (child.Visible)
                    {
                        Rectangle bounds = child.Bounds;

                        // The lowest Bottom among visible children is the stack height, measured
                        // from the panel origin.
                        childSize.Height = Math.Max(childSize.Height, bounds.Bottom);
                        hasVisibleChild = true;
                    }
                }

                if (hasVisibleChild)
                {
                    Rectangle bounds = ContentBounds;

                    // Subtracting the content offset turns the lowest child Bottom into a
                    // content-relative size. Example: Bottom 120, content Y 4 gives height 116.
                    childSize.Height -= bounds.Y;
                }
                if (childSize.Height != ContentBounds.Height)
                {
                    // Height -1 marks the height for recomputation when the content height differs
                    // from the current one.
                    Height = -1;
                }
            }

            // Padding and border are added back so the final size covers the full panel, not just
            // its content.
            childSize = RenderStyle.Inflate(childSize);

            SetSizeToContent(childSize.Width, childSize.Height, updateChildren);
        }



        private bool IsMeasureValid { get; set; }

        #region Measure

        /// <summary>
        /// Resets the panel before it is filled again: the old children are removed, the measure is
        /// marked invalid so LayoutChildren waits, and Width -1 asks for the width to be
        /// recomputed.
        /// </summary>
        internal void Clear()
        {
            Children.Clear();
            IsMeasureValid = false;
            Width = -1;
            if (Style == null) Style = new Style();
        }

        /// <summary>
        /// Lays out every child once, pins each to the fixed item width when one is set, applies
        /// the minimum height, and returns the padded size of the whole stack. Layout is allowed
        /// only after this succeeds.
        /// </summary>
        internal Size Measure(Graphics g)
        {
            Rectangle rectBounds = ContentBounds;

            Point location = rectBounds.Location;
            Size layoutSize = Size.Empty;
            ElementList list = this.Children;
            int itemCount = list.Count;

            if (itemCount == 0)
            {
                // An empty list still reports one item's worth of space: ItemWidth by
                // MinItemHeight, plus padding.
                return Style.Inflate(new Size(ItemWidth, MinItemHeight));
            }

            int childSpacing = RenderStyle.ChildSpacing.Height;

            if (ItemWidth > 0)
            {
                for (int n = 0; n < itemCount; n++)
                {
                    Element child = list[n];

                    child.Location = location;
                    child.Width = ItemWidth;

                    // The width is set before Layout so text wraps to the fixed item width.
                    child.Layout(g);
                    CheckMinHeight(child);

                    location.Y += (child.Height + childSpacing);
                }

                layoutSize.Width = ItemWidth;
            }
            else
            {
                for (int n = 0; n < itemCount; n++)
                {
                    Element child = list[n];

                    child.Layout(g);
                    // With no fixed width each item keeps its natural width, and the widest one
                    // sets the panel width.
                    child.Width = child.Width;
                    CheckMinHeight(child);

                    location.Y += (child.Height + childSpacing);

                    if (child.Width > layoutSize.Width)
                        layoutSize.Width = child.Width;
                }
            }

            // The spacing after the last item is dropped. Example: two items of height 20, spacing
            // 2, content Y 0 gives Y = 44 and height 42.
            layoutSize.Height = location.Y - childSpacing - rectBounds.Y;

            IsMeasureValid = true;

            return Style.Inflate(layoutSize);
        }

        /// <summary>
        /// Raises short plain items to MinItemHeight. HTML items and items with an image keep their
        /// measured height; non-HTML items are cast to ComboHtmlItem.
        /// </summary>
        private void CheckMinHeight(Element item)
        {
            if (item.Height < MinItemHeight
                && ItemMode != ComboItemMode.Html
                && ((ComboHtmlItem) item).Image == null)
            {
                item.Height = MinItemHeight;
            }
        }

        #endregion
    }
}
