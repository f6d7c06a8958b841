using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
  /// <summary>
  /// Arranges child elements at the edges of the panel,
  /// with LastChildFill as a DependencyProperty
  /// </summary>
  public class C1DockPanel : Panel
  {
    /// <summary>Identifies the <see cref="LastChildFill"/> dependency property.</summary>
    /// <returns>The identifier for the <see cref="LastChildFill"/> dependency property.</returns>
    public static readonly DependencyProperty LastChildFillProperty = DependencyPropertyEx.Register<C1DockPanel, bool>(
                                                                            nameof(LastChildFill), 
                                                                            true, 
                                                                            defaultCoerceValueCallback: null, 
                                                                            propertyChangedCallback: (c, o, n) => c.OnLastChildFillPropertyChanged(o, n));

    /// <summary>Identifies the Dock attached property.</summary>
    /// <returns>The identifier for the Dock attached property.</returns>
    public static readonly DependencyProperty DockProperty;
    /// <summary>
    /// Children with no Dock value are treated as docked Left.
    /// </summary>
    private Dock GetDock(UIElement element)
    {
      object val = element.GetValue(DockProperty);
      if (val == null)
      {
        return Dock.Left;
      }

      return (Dock)val;
    }

    /// <summary>Measures the child elements of a <see cref="C1DockPanel" /> in anticipation of arranging them during the <see cref="ArrangeOverride(Size)" /> method.</summary>
    /// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
    /// <returns>The desired size of the <see cref="C1DockPanel" />.</returns>
    protected override Size MeasureOverride(Size availableSize)
    {
      // width and height track the extent needed across each docking axis; usedWidth and usedHeight are the
      // width and height already taken by Left/Right and Top/Bottom children.
      double width = 0.0;
      double height = 0.0;
      double usedWidth = 0.0;
      double usedHeight = 0.0;
      int i = 0;
      for (int count = base.Children.Count; i < count; i++)
      {
        UIElement child = base.Children[i];
        if (child == null)
        {
          continue;
        }

        // Each child is measured against the space earlier children left over, clamped at zero so
        // a crowded panel never passes a negative size. Example: with 300x200 available and a
        // 120-wide Left child first, the next child gets 180x200.
        Size childAvailable = new Size(Math.Max(0.0, availableSize.Width - usedWidth), Math.Max(0.0, availableSize.Height - usedHeight));
        child.Measure(childAvailable);
        Size desiredSize = child.DesiredSize;
        switch (GetDock(child))
        {
          case Dock.Left:
          case Dock.Right:
            // A side-docked child sits below any Top/Bottom children already counted, so the
            // height needed is that consumed height plus its own.
            height = Math.Max(height, usedHeight + desiredSize.Height);
            usedWidth += desiredSize.Width;
            break;
          case Dock.Top:
          case Dock.Bottom:
            width = Math.Max(width, usedWidth + desiredSize.Width);
            usedHeight += desiredSize.Height;
            break;
        }
      }

      // The result must also cover the total consumed along each axis, not only the largest single
      // extent.
      width = Math.Max(width, usedWidth);
      height = Math.Max(height, usedHeight);
      return new Size(width, height);
    }

    /// <summary>Arranges the child elements of a <see cref="C1DockPanel" />.</summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its child elements.</param>
    /// <returns>The actual amount of space required to arrange the <see cref="C1DockPanel" /> element.</returns>
    protected override Size ArrangeOverride(Size finalSize)
    {
      int count = base.Children.Count;
      // dockedCount is how many children are docked to an edge. With LastChildFill the last index is left
      // out, so it keeps the whole remaining rectangle built below.
      int dockedCount = count - (LastChildFill ? 1 : 0);
      double usedLeft = 0.0;
      double usedTop = 0.0;
      double usedRight = 0.0;
      double usedBottom = 0.0;
      for (int i = 0; i < count; i++)
      {
        UIElement child = base.Children[i];
        if (child == null)
        {
          continue;
        }

        Size desiredSize = child.DesiredSize;
        // The remaining rectangle after the edges already used: usedLeft, usedTop, usedRight and
        // usedBottom. Example: a 400x300 panel after a 100-wide Left child and a 50-high Top
        // child gives (100, 50, 300, 250).
        Rect finalRect = new Rect(usedLeft, usedTop, Math.Max(0.0, finalSize.Width - (usedLeft + usedRight)), Math.Max(0.0, finalSize.Height - (usedTop + usedBottom)));
        if (i < dockedCount)
        {
          switch (GetDock(child))
          {
            case Dock.Left:
              usedLeft += desiredSize.Width;
              finalRect.Width = desiredSize.Width;
              break;
            case Dock.Top:
              usedTop += desiredSize.Height;
              finalRect.Height = desiredSize.Height;
              break;
            case Dock.Bottom:
              usedBottom += desiredSize.Height;
              // usedBottom already includes this child, so Y = height - usedBottom places it just above the
              // earlier Bottom children. It is clamped at 0 when the bottom stack is taller than
              // the panel.
              finalRect.Y = Math.Max(0.0, finalSize.Height - usedBottom);
              finalRect.Height = desiredSize.Height;
              break;
            case Dock.Right:
              usedRight += desiredSize.Width;
              // Mirrors the Bottom case: usedRight includes this child, so it sits just left of the
              // earlier Right children.
              finalRect.X = Math.Max(0.0, finalSize.Width - usedRight);
              finalRect.Width = desiredSize.Width;
              break;
          }
        }

        child.Arrange(finalRect);
      }

      return finalSize;
    }

    /// <summary>Gets or sets a <see cref="T:System.Boolean" /> value that determines whether the last child element within a <see cref="C1DockPanel" /> stretches to fill all remaining space.</summary>
    /// <returns>true if the last child element is resized to fill all remaining available space within the parent <see cref="C1DockPanel" />; otherwise, false. The default value is true.</returns>
    /// <exception cref="System.Xaml.XamlRuntimeException"><see cref="LastChildFill" /> is being set to a value that cannot be converted from a string (in XAML processing).</exception>
    public bool LastChildFill
    {
      get { return (bool)GetValue(LastChildFillProperty); }
      set { SetValue(LastChildFillProperty, value); }
    }
    /// <summary>
    /// Invalidating measure also triggers a new arrange, which is where the fill flag takes effect.
    /// </summary>
    private void OnLastChildFillPropertyChanged(bool oldValue, bool newValue)
    {
      if (newValue != oldValue)
      {
        InvalidateMeasure();
      }
    }

    /// <summary>Gets a value that indicates how a child element is positioned within a <see cref="C1DockPanel" />.</summary>
    /// <param name="element">The element to get the docking position from.</param>
    /// <returns>A <see cref="T:System.Windows.Controls.Dock" /> that specifies how a child element is aligned within the <see cref="C1DockPanel" />.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="element" /> is null.</exception>
    public static Dock GetDock(DependencyObject element)
    {
      if (element == null)
      {
        throw new ArgumentNullException("element");
      }

      return (Dock)element.GetValue(DockProperty);
    }

    /// <summary>Sets a value that indicates where to position a child within a <see cref="C1DockPanel" />.</summary>
    /// <param name="element">The element on which to set the attached property.</param>
    /// <param name="value">A <see cref="T:System.Windows.Controls.Dock" /> value that specifies how to position the child element within a <see cref="C1DockPanel" />.</param>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="element" /> is null.</exception>
    public static void SetDock(DependencyObject element, Dock value)
    {
      if (element == null)
      {
        throw new ArgumentNullException("element");
      }

      element.SetValue(DockProperty, value);
    }

    private static void OnDockPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Only a change on a direct visual child of a C1DockPanel triggers new layout. Setting Dock
      // on an element hosted elsewhere has no effect here.
      if (d is FrameworkElement element && VisualTreeHelper.GetParent(element) is C1DockPanel c1DockPanel && !object.Equals(e.OldValue, e.NewValue))
      {
        c1DockPanel.InvalidateMeasure();
      }
    }

    static C1DockPanel()
    {
      // With no default given, the attached property defaults to default(Dock), which is Left.
      DockProperty = DependencyProperty.RegisterAttached("Dock", typeof(Dock), typeof(C1DockPanel), new PropertyMetadata(OnDockPropertyChanged));
    }

    /// <summary>Initializes a new instance of the <see cref="C1DockPanel" /> class.</summary>
    public C1DockPanel()
    {
      C1.Util.Licensing.LicenseHelper.Validate(typeof(C1DockPanel), this);
    }
  }
}
