/*
 * Lays out the items of a C1OutlookBar as a vertical stack above a horizontal overflow strip.
 * MeasureOverride first measures the children from the owner's FirstOverflowIndex onward as
 * overflow buttons, then stacks leading children while they fit above that strip, and moves any
 * unstacked children before that index into the strip. The shared itemEnd field carries the
 * stacked count from measure to ItemSize and ArrangeOverride, so arrange relies on the preceding
 * measure. Measure also sizes the drop button and overflow background to the strip height.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.OutlookBar
{
    /// <summary>
	/// The default <see cref="Panel"/> used by the <see cref="C1OutlookBar"/> control.
  /// </summary>
  public sealed class C1OutlookPanel : System.Windows.Controls.Panel
  {
    /// <summary>
    /// Index of the first element displayed in the overflow area.
    /// </summary>
    internal int itemEnd;

    /// <summary>
    /// Measures the layout of the owning <see cref="C1OutlookBar"/>.
    /// </summary>
    /// <param name="availableSize">An available size of the <see cref="C1OutlookBar"/> control.</param>
    protected override Size MeasureOverride(Size availableSize)
    {
      var ob = (C1OutlookBar)ItemsControl.GetItemsOwner(this);
      ob.Panel = this;

      // The strip is at least the drop button's MinHeight and grows to the tallest overflow child.
      var overflowHeight = 0.0;
      if (ob._elementDropButton != null)
      {
        overflowHeight = ob._elementDropButton.MinHeight;
      }

      // Clamps the owner's index into the child range; for example, -3 becomes 0, and 12 with 5
      // children becomes 5.
      int firstOverflowIndex =
        Math.Max(0, Math.Min(this.Children.Count, ob.FirstOverflowIndex));
      for (int childIndex = firstOverflowIndex; childIndex < this.Children.Count; childIndex++)
      {
        this.MeasureOverflow(ref overflowHeight, childIndex);
      }

      this.itemEnd = 0;

      while (this.itemEnd < firstOverflowIndex)
      {
        var child = this.Children[this.itemEnd];
        var item = child as C1OutlookItem;
        if (item != null)
        {
          item.State = ob.IsExpanded ?
            OutlookItemState.Expanded : OutlookItemState.Collapsed;
        }

        child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
        // ItemSize still sums only the children already kept, so this checks earlier stacked items
        // plus this child plus the strip; with 300 available, 200 stacked, a 60 child and a 32
        // strip, 292 fits.
        if (availableSize.Height >=
          this.ItemSize().Height + child.DesiredSize.Height + overflowHeight)
        {
          this.itemEnd++;
        }
        else
        {
          // The first child that does not fit ends stacking; no later child is tried.
          break;
        }
      }

      // Unstacked children before the clamped index are measured as overflow from back to front;
      // if a taller strip no longer leaves room, the stacked count drops by one, and the loop then
      // covers that child too.
      while (firstOverflowIndex > this.itemEnd)
      {
        --firstOverflowIndex;
        this.MeasureOverflow(ref overflowHeight, firstOverflowIndex);
        if (availableSize.Height < this.ItemSize().Height + overflowHeight)
        {
          if (this.itemEnd > 0)
          {
            this.itemEnd--;
          }
        }
      }

      if (ob._elementOverflowBackground != null)
      {
        ob._elementOverflowBackground.Height = overflowHeight;
      }

      if (ob._elementDropButton != null)
      {
        ob._elementDropButton.Height = overflowHeight;
      }

      var itemSize = this.ItemSize();
      // Desired width is the widest stacked item; overflow children do not widen the panel.
      return new Size(itemSize.Width, this.ItemSize().Height + overflowHeight);
    }

    /// <summary>
    /// Uses each child's DesiredSize from the latest Measure, so it is valid only after those
    /// calls.
    /// </summary>
    private Size ItemSize()
    {
      var itemSize = new Size();
      for (int i = 0; i < this.itemEnd; ++i)
      {
        var child = this.Children[i];
        itemSize.Width = Math.Max(itemSize.Width, child.DesiredSize.Width);
        itemSize.Height += child.DesiredSize.Height;
      }

      return itemSize;
    }

    private void MeasureOverflow(ref double overflowHeight, int childIndex)
    {
      var child = this.Children[childIndex];
      var item = child as C1OutlookItem;
      if (item != null)
      {
        item.State = OutlookItemState.Overflow;
      }

      // Overflow buttons are measured unconstrained, at their natural size.
      child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      overflowHeight = Math.Max(overflowHeight, child.DesiredSize.Height);
    }

    /// <summary>
    /// Arranges the content of the owning <see cref="C1OutlookBar"/> control.
    /// </summary>
    /// <param name="finalSize">The final area that is reserved for the control.</param>
    protected override Size ArrangeOverride(Size finalSize)
    {
      var ob = (C1OutlookBar)ItemsControl.GetItemsOwner(this);

      double y = 0.0;
      int childIndex;
      UIElement child;
      for (childIndex = 0; childIndex < this.itemEnd; childIndex++)
      {
        child = this.Children[childIndex];
        child.Arrange(new Rect(0.0, y, finalSize.Width, child.DesiredSize.Height));
        y += child.DesiredSize.Height;
      }

      double dropButtonWidth = 0.0;
      if (ob._elementDropButton != null)
      {
        dropButtonWidth = ob._elementDropButton.DesiredSize.Width;
      }

      // Sums the drop button and the overflow children that fit left to right; with width 200,
      // button 30 and children 40 each, it reaches 150, so x is 50 and the row is right-aligned.
      double sumWidth = dropButtonWidth;
      for (int i = this.itemEnd; i < this.Children.Count; ++i)
      {
        child = this.Children[i];
        double wh = sumWidth + child.DesiredSize.Width;
        if (finalSize.Width < wh)
        {
          break;
        }

        sumWidth = wh;
      }

      var x = finalSize.Width - sumWidth;
      double width = 0;
      for (int childIndex_ = this.itemEnd; childIndex_ < this.Children.Count; ++childIndex_)
      {
        child = this.Children[childIndex_];
        var wsum = width + child.DesiredSize.Width;
        // Children past the available width, or every overflow child when the bar is not expanded,
        // are hidden by arranging them far off-screen with zero size.
        if (finalSize.Width < wsum + dropButtonWidth || ob.IsExpanded == false)
        {
          child.Arrange(new Rect(-10000.0, -10000.0, 0, 0));
        }
        else
        {
          // Sits just below the stacked items and takes the remaining height.
          child.Arrange(new Rect(x + width, y, child.DesiredSize.Width, finalSize.Height - y));
        }
        width = wsum;
      }

      return finalSize;
    }
  }
}
