/*
 * Stacks combo drop-down items vertically, first measuring them and then placing them.
 * DropDownSizer calls Reset, fills Children and calls MeasureItems. MeasureItems lays out each
 * item at a fixed or natural width, applies a minimum height and returns the padded total size.
 * Only after MeasureItems has measured items does IsAutosized become true, so LayoutChildren
 * places visible children top to bottom (right-aligned when RightToLeft) and FitToChildren
 * recomputes the content size. After a Reset, LayoutChildren does nothing until MeasureItems runs
 * again.
 */
using System;
using System.Drawing;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.GaldaZo;

internal class DropDownPanel : StackPanel
{
    /// <summary>
    /// Fixed width that MeasureItems gives every item; zero or negative means each item keeps its
    /// natural width.
    /// </summary>
    private int _itemWidth;
    /// <summary>
    /// Lower bound for item heights, applied by FindTallest.
    /// </summary>
    private int _itemMinHeight;
    private ComboItemMode _itemMode;
    /// <summary>
    /// Set only by a MeasureItems call that has items; cleared by the constructors and by Reset. It
    /// gates LayoutChildren.
    /// </summary>
    private bool _isAutosized;

    public DropDownPanel(Style style) : base(style, false)
    {
        IsAutosized = false;
    }

    public DropDownPanel() : this(null)
    {
        IsAutosized = false;
    }

    public int ItemWidth
    {
        get { return _itemWidth; }
        set { _itemWidth = value; }
    }

    public int ItemMinHeight
    {
        get { return _itemMinHeight; }
        set { _itemMinHeight = value; }
    }

    public ComboItemMode ItemMode
    {
        get { return _itemMode; }
        set { _itemMode = value; }
    }

    protected override void LayoutChildren(Graphics g)
    {
        // Skips placement until MeasureItems has sized the items since the last Reset.
        if (!IsAutosized) return;
        var bounds = ContentBounds;

        // Return if we have no room to work
        if (bounds.Height <= 0 || bounds.Width <= 0)
            return;

        var point = bounds.Location;
        var size = bounds.Size;
        var elements = Children;
        var count = elements.Count;

        // With no children the panel only sizes itself to its content.
        if (count == 0)
        {
            SizeToContent(g, false, size);
            return;
        }

        var spacing = RenderStyle.ChildSpacing.Height;

        if (!RightToLeft)
        {
            for (int i = 0; i < count; i++)
            {
                var current = elements[i];
                if (!current.Visible)
                    continue;

                if (current.IsDirty)
                    current.Layout(g);

                current.Location = point;
                point.Y += (current.Height + spacing);
            }
        }
        else
        {
            // Find farthest right for starting point
            point.X += bounds.Width;
            var x = point.X;
            for (int i = 0; i < count; i++)
            {
                var current = elements[i];
                if (!current.Visible)
                    continue;

                if (current.IsDirty)
                    current.Layout(g);

                // Right-aligns the child, e.g. a content right edge of 200 and a child width of
                // 150 put the child at x = 50.
                var newX = point.X - current.Width;
                current.Location = new Point(newX, point.Y);

                // Keep track of lowest x-coord
                if (newX < x) x = newX;

                point.Y += current.Height + spacing;
            }
        }

        FitToChildren(g, false, size);
    }

    /// <summary>
    /// Height becomes the deepest visible child bottom measured from the content top, and width is
    /// the proposed width; e.g. bottoms of 40 and 80 with a content Y of 5 give 75. A height that
    /// differs from the current content height sets Height to -1, and then the style insets are
    /// added before the size is applied.
    /// </summary>
    protected void FitToChildren(Graphics g, bool minimize, Size proposed)
    {
        var size = new Size(proposed.Width, 0);

        if (Children != null)
        {
            var visible = false;
            foreach (Element child in Children)
            {
                if (!(child.Visible))
                    continue;

                var bounds = child.Bounds;
                size.Height = Math.Max(size.Height, bounds.Bottom);
                visible = true;
            }

            if (visible)
            {
                var contentBounds = ContentBounds;
                size.Height -= contentBounds.Y;
            }

            if (size.Height != ContentBounds.Height)
                Height = -1;
        }

        size = RenderStyle.Inflate(size);

        SetSizeToContent(size.Width, size.Height, minimize);
    }

    private bool IsAutosized
    {
        get { return _isAutosized; }
        set { _isAutosized = value; }
    }

    /// <summary>
    /// Prepares for a fresh measurement by dropping all items, turning LayoutChildren off,
    /// resetting Width to -1 and guaranteeing a Style, which MeasureItems inflates its result with.
    /// </summary>
    internal void Reset()
    {
        Children.Clear();
        IsAutosized = false;
        Width = -1;
        if (Style == null)
            Style = new Style();
    }

    internal Size MeasureItems(Graphics g, int maxHeight)
    {
        var bounds = ContentBounds;
        var point = bounds.Location;
        var size = Size.Empty;
        var children = Children;
        var count = children.Count;

        if (count == 0)
        {
            // With no items the result is one empty row of ItemWidth by ItemMinHeight plus the
            // style insets, and IsAutosized stays false.
            return Style.Inflate(new Size(_itemWidth, _itemMinHeight));
        }

        var spacing = RenderStyle.ChildSpacing.Height;

        // Fixed-width mode stacks items at ItemWidth. If the stacked height passes maxHeight, a
        // second pass lays out every item again at ItemWidth minus the system vertical scroll bar
        // width, and the heights from that pass are the ones kept.
        if (_itemWidth > 0)
        {
            var recalc = false;

            for (int i = 0; i < count; i++)
            {
                var cell = children[i];
                cell.Location = point;
                cell.Width = _itemWidth;

                cell.Layout(g);
                FindTallest(cell);

                point.Y += cell.Height + spacing;

                // Compares the stacked height, without the trailing spacing, against the limit.
                if (point.Y - spacing - bounds.Y > maxHeight)
                {
                    recalc = true;
                    break;
                }
            }

            if (recalc)
            {
                point.Y = bounds.Location.Y;
                for (int i = 0; i < count; i++)
                {
                    var cell = children[i];
                    cell.Location = point;
                    cell.Width = _itemWidth - SystemInformation.VerticalScrollBarWidth;
                    cell.Layout(g);

                    FindTallest(cell);

                    point.Y += cell.Height + spacing;
                }
            }

            size.Width = _itemWidth;
        }
        else
        {
            // Natural-width mode lets each item keep its own laid-out width, and the panel takes
            // the widest one.
            for (int i = 0; i < count; i++)
            {
                var cell = children[i];
                cell.Layout(g);
                cell.Width = cell.Width;
                FindTallest(cell);
                point.Y += cell.Height + spacing;

                if (cell.Width > size.Width)
                    size.Width = cell.Width;
            }
        }

        // Drops the trailing spacing: three rows of 20 with spacing 2 and bounds.Y of 0 leave
        // point.Y at 66, giving a height of 64.
        size.Height = point.Y - spacing - bounds.Y;
        IsAutosized = true;

        return Style.Inflate(size);
    }

    /// <summary>
    /// Raises short items to ItemMinHeight, except in Html mode or when the item has an image; the
    /// cast requires every child to be a ComboBoxItem.
    /// </summary>
    private void FindTallest(Element cell)
    {
        if (cell.Height < ItemMinHeight 
            && ItemMode != ComboItemMode.Html
            && ((ComboBoxItem)cell).Image == null)
            cell.Height = ItemMinHeight;
    }
}
