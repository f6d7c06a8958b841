/*
 * Lays its children out one after another in a single row or column, and sizes each one by the
 * LineDefinition at the same index in LineDefinitions. Pairs builds the child and length list that
 * both layout passes walk. Children past the end of the definitions get Auto, and Reverse flips
 * the list after pairing. Measure and arrange each take two passes: fixed children are sized
 * first, then star children share the space left over in proportion to their weights. Changes to
 * Orientation, Reverse or the definitions collection invalidate measure, so both passes run again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Core
{
  public class C1LinePanel : Panel
  {
    public Orientation Orientation
    {
      get
      {
        return (Orientation)GetValue(OrientationProperty);
      }

      set
      {
        SetValue(OrientationProperty, value);
      }
    }

    public bool Reverse
    {
      get
      {
        return (bool)GetValue(ReverseProperty);
      }

      set
      {
        SetValue(ReverseProperty, value);
      }
    }

    public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1LinePanel), new PropertyMetadata(Orientation.Horizontal, OnAnyPropertyChanged));

    public static readonly DependencyProperty ReverseProperty =
            DependencyProperty.Register("Reverse", typeof(bool), typeof(C1LinePanel), new PropertyMetadata(false, OnAnyPropertyChanged));

    /// <summary>
    /// Adding, removing or replacing definitions re-runs layout through the handler below. Setting
    /// Length on a definition already in the list raises no notice here.
    /// </summary>
    ObservableCollection<LineDefinition> _lineDefinitions = new ObservableCollection<LineDefinition>();
    public C1LinePanel()
    {
      _lineDefinitions.CollectionChanged += (s, e) => InvalidateMeasure();
    }

    public Collection<LineDefinition> LineDefinitions
    {
      get
      {
        return _lineDefinitions;
      }
    }

    private static void OnAnyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      (sender as C1LinePanel).InvalidateMeasure();
    }

    /// <summary>
    /// Children are paired with lengths by index before the list is reversed. With Reverse set,
    /// each definition therefore stays with its own child, and the last child is laid out first.
    /// Null children stay in the list, and a star length paired with one still counts in the weight
    /// total.
    /// </summary>
    private List<ChildLength> Pairs()
    {
      List<ChildLength> result = new List<ChildLength>();
      for (int i = 0; i < Children.Count; i++)
      {
        result.Add(new ChildLength()
        {
          Child = Children[i],
          Length = i >= _lineDefinitions.Count ? GridLength.Auto : _lineDefinitions[i].Length
        });
      }

      if (Reverse)
      {
        result.Reverse();
      }

      return result;
    }

    private struct ChildLength
    {
      public UIElement Child;
      public GridLength Length;
    }

    protected override Size MeasureOverride(Size availableSize)
    {
      List<ChildLength> childLengths = Pairs();
      double maximumU = 0;
      double totalV = 0;
      foreach (var item in childLengths)
      {
        var child = item.Child;
        if (child == null)
        {
          continue;
        }

        // Any non-star length, Auto or a fixed pixel value, is sized only by the child's desired
        // size. The child gets unlimited room along the line and the panel's room across it.
        var len = item.Length;
        if (len.IsStar)
        {
          continue; // will be calculated in the second pass
        }

        if (Orientation == Orientation.Vertical) // Measure Width
        {
          child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
          totalV += child.DesiredSize.Height;
          maximumU = Math.Max(maximumU, child.DesiredSize.Width);
        }
        else
        {
          child.Measure(new Size(double.PositiveInfinity, availableSize.Height));
          totalV += child.DesiredSize.Width;
          maximumU = Math.Max(maximumU, child.DesiredSize.Height);
        }
      }

      double totalWeights = 0;
      foreach (var item in childLengths)
      {
        if (!item.Length.IsStar)
        {
          continue;
        }

        totalWeights += item.Length.Value;
      }

      // This is the space left along the line for star children, and it never drops below zero.
      // Example: a width of 300 with fixed children summing to 100 leaves 200, so 1* and 2* get
      // 66.67 and 133.33.
      double remainingSpaceWeightUnit = Math.Max(0, (Orientation == Orientation.Vertical ? availableSize.Height : availableSize.Width) - totalV);

      double totalIntrinsicWeightedU = 0;
      foreach (var item in childLengths)
      {
        var child = item.Child;
        if (child == null)
        {
          continue;
        }

        var len = item.Length;
        if (!len.IsStar)
        {
          continue; // already calculated on the first pass
        }

        var intrinsicValueWeighted = remainingSpaceWeightUnit * len.Value / totalWeights;
        if (Orientation == Orientation.Vertical)
        {
          child.Measure(new Size(availableSize.Width, intrinsicValueWeighted));
          totalIntrinsicWeightedU += child.DesiredSize.Height;
          maximumU = Math.Max(maximumU, child.DesiredSize.Width);
        }
        else
        {
          child.Measure(new Size(intrinsicValueWeighted, availableSize.Height));
          totalIntrinsicWeightedU += child.DesiredSize.Width;
          maximumU = Math.Max(maximumU, child.DesiredSize.Height);
        }
      }

      Size result;
      // The along-line extent is capped at the available size, while the cross extent is the
      // largest child's, with no cap.
      if (Orientation == Orientation.Vertical)
      {
        result = new Size(maximumU, Math.Min(availableSize.Height, totalV + totalIntrinsicWeightedU));
      }
      else
      {
        result = new Size(Math.Min(availableSize.Width, totalV + totalIntrinsicWeightedU), maximumU);
      }

      return result;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      List<ChildLength> childLengths = Pairs();
      double totalV = 0;
      foreach (var item in childLengths)
      {
        var child = item.Child;
        if (child == null)
        {
          continue;
        }

        var len = item.Length;
        if (len.IsStar)
        {
          continue; // will be calculated in the second pass
        }

        if (Orientation == Orientation.Vertical)
        {
          totalV += child.DesiredSize.Height;
        }
        else
        {
          totalV += child.DesiredSize.Width;
        }
      }

      double totalWeights = 0;
      foreach (var item in childLengths)
      {
        if (!item.Length.IsStar)
        {
          continue;
        }

        totalWeights += item.Length.Value;
      }

      double remainingSpaceWeightUnit = Math.Max(0, (Orientation == Orientation.Vertical ? finalSize.Height : finalSize.Width) - totalV);

      // Offsets advance by each child's share in list order. A fixed child's share is cut down to
      // whatever room is left before it.
      double nextU = 0;
      foreach (var item in childLengths)
      {
        var child = item.Child;
        var len = item.Length;

        double u = 0;

        if (len.IsStar)
        {
          // Star shares are recomputed from finalSize, so they can differ from the sizes the
          // children were measured with.
          u = remainingSpaceWeightUnit * len.Value / totalWeights;
        }
        else if (child != null)
        {
          if (Orientation == Orientation.Vertical)
          {
            u = Math.Min(child.DesiredSize.Height, finalSize.Height - nextU);
          }
          else
          {
            u = Math.Min(child.DesiredSize.Width, finalSize.Width - nextU);
          }
        }

        // A null child's share is computed, but the offset is not advanced, so it takes no room.
        if (child == null)
        {
          continue;
        }

        if (Orientation == Orientation.Vertical)
        {
          child.Arrange(new Rect(0, nextU, finalSize.Width, u));
        }
        else
        {
          child.Arrange(new Rect(nextU, 0, u, finalSize.Height));
        }

        nextU += u;
      }

      return finalSize;
    }
  }

  /// <summary>
  /// Holds one length that C1LinePanel uses for the child at the same index. Star values act as
  /// weights; any other kind defers to the child's desired size.
  /// </summary>
  public class LineDefinition
  {
    public GridLength Length
    {
      get; set;
    }
  }
}
