using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents a panel that contains the appointments.
  /// </summary>
  public class AppointmentWrapPanel : C1WrapPanel
  {
    /// <summary>
    /// Identifies the <see cref="DockLastChildToEnd"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DockLastChildToEndProperty = 
      DependencyProperty.Register("DockLastChildToEnd", typeof(bool), typeof(AppointmentWrapPanel),
      new PropertyMetadata(false, OnDockLastChildToEndChanged));

    /// <summary>
    /// Set by the arrange pass whenever any child gets less room than it asked for or renders
    /// beyond its slot; reset at the start of each arrange.
    /// </summary>
    internal bool _clipped;

    /// <summary>
    /// Gets or sets a boolean value that determines whether the last child element is docked in the right corner for wide layout or in the bottom corner for narrow layout.
    /// </summary>
    public bool DockLastChildToEnd
    {
      get { return (bool)GetValue(DockLastChildToEndProperty); }
      set { SetValue(DockLastChildToEndProperty, value); }
    }

    /// <summary>
    /// A docking change only moves children, so a new arrange pass is enough and no new measure is
    /// requested.
    /// </summary>
    static void OnDockLastChildToEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((AppointmentWrapPanel)d).InvalidateArrange();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AppointmentWrapPanel"/> class.
    /// </summary>
    public AppointmentWrapPanel()
    {
    }

    /// <summary>
    /// Arranges the content of a <see cref="AppointmentWrapPanel"/> element. 
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>The actual size that is used after the element is arranged in layout.</returns>
    protected override Size ArrangeOverride(Size finalSize)
    {
      // Cleared first so the flag reflects only the current arrange pass.
      _clipped = false;

      // Only vertical orientation gets the custom row layout with an optional docked corner tile;
      // other orientations use the base wrap panel.
      if (Orientation == Orientation.Vertical)
      {
        int uvLineStart = 0;
        double itemWidth = ItemWidth;
        double itemHeight = ItemHeight;
        double uvArrange = 0;
        Size uvLineSize = new Size();
        bool useItemWidth = !double.IsNaN(itemWidth);
        bool useItemHeight = !double.IsNaN(itemHeight);
        int lineIdx = 0;
        var children = Children;
        int count = children.Count;
        UIElement lastChild = null;
        Rect exclude = Rect.Empty;

        // The last child is taken out of the row flow whether or not it is visible, so rows only
        // ever hold the first count - 1 children.
        if (DockLastChildToEnd && count > 0)
        {
          UIElement firstChild = children[count - 1];
          count--;

          if (firstChild.Visibility == Visibility.Visible)
          {
            lastChild = firstChild;
            // The docked tile is pinned to the bottom-right corner. For a 200x100 panel and an
            // 80x30 tile, exclude is (120, 70, 80, 30). Max keeps it inside the panel when the
            // tile is larger than the panel.
            double startX = Math.Max(0.0, finalSize.Width - lastChild.DesiredSize.Width);
            double startY = Math.Max(0.0, finalSize.Height - lastChild.DesiredSize.Height);
            exclude = new Rect(startX, startY, Math.Max(0, finalSize.Width - startX), Math.Max(0, finalSize.Height - startY));
            lastChild.Arrange(exclude);
          }
        }

        for (int visibleIdx = lineIdx; visibleIdx < count; visibleIdx++)
        {
          UIElement child = children[visibleIdx];

          if (child.Visibility != Visibility.Visible)
          {
            continue;
          }

          double childWidth = useItemWidth ? itemWidth : child.DesiredSize.Width;
          double childHeight = useItemHeight ? itemHeight : child.DesiredSize.Height;

          // A child that would reach into the docked rectangle both horizontally and vertically
          // ends the row layout. Children from here on are not arranged in this pass.
          if (!exclude.IsEmpty && uvLineSize.Height + childHeight > exclude.Y && 
              uvLineSize.Width + childWidth > exclude.X)
          {
            // When nothing has been placed yet, the pending line is sized to end where the docked
            // rectangle begins.
            if (uvLineSize.Height == 0 && uvLineSize.Width == 0)
              uvLineSize = new Size(exclude.X, childHeight);
            break;
          }
          else if (uvLineSize.Width + childWidth > finalSize.Width) //need to switch to another line
          {
            // A new line that would not fit in the height stops the layout. The pending line is
            // still arranged after the loop.
            if (uvLineSize.Height + childHeight > finalSize.Height)
              break;

            arrangeLine(uvArrange, uvLineSize.Height, uvLineStart, visibleIdx, useItemWidth, itemWidth, finalSize, Rect.Empty);
            uvArrange += uvLineSize.Height;
            uvLineSize = new Size(childWidth, childHeight);

            if (childWidth > finalSize.Width) //item wider than the line
            {
              // An item wider than the panel gets a line of its own. The pre-increment skips past
              // it, so the next iteration starts with the following child.
              arrangeLine(uvArrange, childHeight, visibleIdx, ++visibleIdx, useItemWidth, itemWidth, finalSize, Rect.Empty);
              uvArrange += childHeight;
              uvLineSize = new Size();
            }
            uvLineStart = visibleIdx;
          }
          else //continue to accumulate a line
          {
            uvLineSize.Width += childWidth;
            uvLineSize.Height = Math.Max(childHeight, uvLineSize.Height);
          }
        }

        // This compares against Children.Count, not count, so the trailing line is arranged even
        // when it is empty. The docked rectangle is passed only here, so only the last line is
        // trimmed against it.
        if (uvLineStart < Children.Count)
        {
          // arrange the line if any remaining children
          arrangeLine(uvArrange, uvLineSize.Height, uvLineStart, count, useItemWidth,  itemWidth, finalSize, exclude);
        }

        return finalSize;
      }
      else
      {
        return base.ArrangeOverride(finalSize);
      }
    }
                                                                                     
    /// <summary>
    /// Places children start..end-1 side by side, starting at x = 0 on row y. Widths are shrunk to
    /// stop at the docked rectangle or the right edge.
    /// </summary>
    private void arrangeLine(double y, double height, int start, int end, bool useItemWidth, double itemWidth, Size constraint, Rect exclude)
    {
      double x = 0;
      // The last row is cut to the space left below y. For y = 90, height = 30 and a panel height
      // of 100, it gets 10; it never goes negative.
      var remainingHeight = Math.Max(0, y + height > constraint.Height ? constraint.Height - y : height);
      UIElementCollection children = Children;

      for (int i = start; i < end; i++)
      {
        UIElement child = children[i];

        if (child.Visibility != Visibility.Visible)
        {
          continue;
        }

        double childWidth = useItemWidth ? itemWidth : child.DesiredSize.Width;
        if (!exclude.IsEmpty && x + childWidth > exclude.X && y + height > exclude.Y)
        {
          childWidth = exclude.X - x;
          _clipped = true;
          childWidth = Math.Max(0, childWidth);
        }
        else if(x + childWidth > constraint.Width)
        {
          childWidth = constraint.Width - x;
          _clipped = true;
          childWidth = Math.Max(0, childWidth);
        }

        child.Arrange(new Rect(x, y, childWidth, remainingHeight));

        // A child whose rendered size is larger than its slot is also reported as clipped.
        if (child.RenderSize.Width > childWidth || child.RenderSize.Height > remainingHeight)
        {
          _clipped = true;
        }

        x += childWidth;
      }
    }

    /// <summary>
    /// Measures the child elements of a <see cref="AppointmentWrapPanel"/> in anticipation of arranging them during the <see cref="AppointmentWrapPanel"/> element.
    /// </summary>
    /// <param name="constraint">An upper limit <see cref="Windows.Foundation.Size"/>  that the object should not exceed.</param>
    /// <returns>The size that the <see cref="AppointmentWrapPanel"/> element determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
    protected override Size MeasureOverride(Size constraint)
    {
      if (Orientation == Orientation.Vertical)
      {
        // Infinite constraints cannot be returned as a size, so the base measurement is used
        // instead.
        if (double.IsInfinity(constraint.Height) || double.IsInfinity(constraint.Width))
        {
          return base.MeasureOverride(constraint);
        }

        UIElementCollection children = Children;
        for (int i = 0, count = children.Count; i < count; i++)
        {
          UIElement child = children[i];

          if (child.Visibility != Visibility.Visible)
            continue;

          child.Measure(constraint);
        }

        // The panel asks for all of the finite space it is offered, no matter how much its
        // children need.
        return constraint;
      }
      else
      {
        return base.MeasureOverride(constraint);
      }
    }
  }
}
