/*
 * Wraps one content view in a box of margin, border and padding read from the element it shares
 * with that content, sizes the content inside the box, and paints the element's background and
 * border behind it. Layout offsets children by the left and top box edges and adds the whole box
 * to their size. GetChildAvailableSize and GetChildContainerSize remove the box and apply the
 * element's Width and Height. Painting keeps one WPF Border per presenter, tagged with the view
 * manager's layout generation, and rebuilds it when the generation changes. PaddingOnly keeps only
 * the padding, and TableBorder halves the borders of collapsed-border tables.
 */
using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox
{
  public class C1BoxView : C1TextElementView
  {
    /// <summary>
    /// The wrapper takes the content's view manager and element, so its box sizes come from the
    /// element the content renders. Expand starts as true, so by default the painted border is
    /// sized from the container rather than from DesiredSize.
    /// </summary>
    public C1BoxView(C1TextElementView content)
      : base(content.ViewManager, content.Element)
    {
      Expand = true;
      Content = content;
      AddInternalChild(content);
    }

    internal bool Expand { get; set; }

    internal bool PaddingOnly { get; set; }

    internal bool TableBorder { get; set; }

    /// <summary>
    /// When PaddingOnly is set, the margin counts as zero, so only padding separates the content
    /// from its surroundings.
    /// </summary>
    Thickness Margin
    {
      get
      {
        return !PaddingOnly ? Element.Margin.MakePositive() : new Thickness();
      }
    }

    internal Thickness Padding { get { return Element.Padding.MakePositive(); } }

    Thickness Border
    {
      get
      {
        if (PaddingOnly)
          return new Thickness();

        var border = Element.BorderThickness.MakePositive();
        var p = Element as C1Table;

        if (TableBorder && p != null && p.BorderCollapse)
        {
          // assume border collapsed and table border layout, the used border is half of the specified border
          // (see e.g. CSS Border section and Table Borders section of CSS2.1, also OXML spec, 2.8.2.1 of first 
          // part - tables behave as the CSS model describes)
          // Rounds down because a half pixel may not be observable, e.g. border 1px, margin 1px, see Word, table
          // is not going to move
          if (border != new Thickness())
          {
            // Example: a 3px side gives Floor(1.5) = 1, and a 1px side gives 0, so a collapsed
            // table with 1px borders does not move.
            border.Left = Math.Floor(border.Left / 2);
            border.Right = Math.Floor(border.Right / 2);
            border.Top = Math.Floor(border.Top / 2);
            border.Bottom = Math.Floor(border.Bottom / 2);
          }
        }

        return border;
      }
    }

    internal override double MinimumWidth
    {
      // An absolute element Width sets the lower bound, and a percent or other width counts as 0
      // here. The full horizontal box is then added on top.
      get { return Math.Max(Content.MinimumWidth, CalculatedWidth) + HorizontalBox; }
    }

    internal override double PreferredWidth
    {
      get { return Math.Max(Content.PreferredWidth, CalculatedWidth) + HorizontalBox; }
    }

    private double CalculatedWidth
    {
      get { return Element.Width.IsAbsolute ? Element.Width.Value : 0; }
    }

    internal override void Layout(LayoutContext context)
    {
      bool isCollapsed = Element.IsCollapsed;
      var contentSize = new Size();
      // A collapsed element gets a zero origin and, further down, no box around its content.
      var relativeOrigin = !isCollapsed ? new Point(
          Margin.Left + Border.Left + Padding.Left,
          Margin.Top + Border.Top + Padding.Top) : new Point();

      foreach (var child in Children)
      {
        // Every child gets the same origin, so children overlap rather than stack. The box's
        // content size is therefore the largest width and the largest height among them.
        child.DeferredRelativeOrigin = new Func<Point>(() => relativeOrigin);
        child.Layout(context);
        contentSize = new Size(Math.Max(contentSize.Width, child.DesiredSize.Width), Math.Max(contentSize.Height, child.DesiredSize.Height));
      }

      // Absolute Width and Height on the element act as minimums, and other units add nothing
      // here.
      if (!isCollapsed)
        contentSize = new Size(
          Math.Max(contentSize.Width, Element.Width.IsAbsolute ? Element.Width.Value : 0),
          Math.Max(contentSize.Height, Element.Height.IsAbsolute ? Element.Height.Value : 0));

      // Example: content 100x20, with margin 5, border 1 and padding 2 on every side, gives 100+16
      // by 20+16, so 116x36.
      DesiredSize = isCollapsed ? contentSize : AddBox(contentSize);
    }

    internal override void PaintOverride(C1PaintingContext context)
    {
      KeyValuePair<uint, Border> borderEntry;
      // The cached Border is reused only while the presenter's entry matches the current layout
      // generation, so any new layout forces a rebuild.
      if (!_borders.TryGetValue(context.Presenter, out borderEntry) || borderEntry.Key != ViewManager.LayoutGeneration)
      {
        Border border = null;
        var background = Element.Background;
        var borderBrush = Element.BorderBrush;
        var borderThickness = Border;

        // A Border is built only for a visible background, or for a visible brush with non-zero
        // thickness. Otherwise null is cached, so the check waits for the next layout.
        if (background.IsVisible() || (borderBrush.IsVisible() && borderThickness != new Thickness()))
        {
          // The margin is subtracted from the size and the result is clamped at 0, so the painted
          // border sits inside the margin.
          var size = Expand ? GetContainerSize(Origin.Y) : DesiredSize;
          var margin = Margin;

          border = new Border
          {
            BorderThickness = borderThickness,
            CornerRadius = Element.CornerRadius,
            BorderBrush = borderBrush,
            Background = background,
            Width = Math.Max(0, size.Width - margin.Left - margin.Right),
            Height = Math.Max(0, size.Height - margin.Top - margin.Bottom)
          };

          _borderPosition = new Point(Origin.X + margin.Left, Origin.Y + margin.Top);
        }

        borderEntry = new KeyValuePair<uint, Border>(ViewManager.LayoutGeneration, border);
        _borders[context.Presenter] = borderEntry;
      }

      if (borderEntry.Value != null)
        context.Presenter.Paint(_borderPosition.X, _borderPosition.Y, true, borderEntry.Value);

      foreach (var child in Children)
      {
        child.Paint(context);
      }
    }

    internal override System.Windows.Size GetChildAvailableSize(C1TextElementView child, double height)
    {
      var size = base.GetChildAvailableSize(child, height);
      // Example: an available width of 500 with a box of 16 leaves 484. Width 50% then gives 242,
      // 300px gives 300, and 600px is capped at 484.
      size.Width = ComputeLength(Element.Width, Math.Max(size.Width - HorizontalBox, 0));
      return size;
    }

    internal override Size GetChildContainerSize(C1TextElementView child, double height)
    {
      var size = base.GetChildContainerSize(child, height);
      return new Size(ComputeLength(Element.Width, Math.Max(size.Width - HorizontalBox, 0)), ComputeLength(Element.Height, Math.Max(size.Height - VerticalBox, 0)));
    }

    double ComputeLength(C1Length length, double available)
    {
      // When the parent view wraps the same element, its length has already been applied, so the
      // available size passes through unchanged.
      if (Parent != null && Parent.Element == Element)
        return available;

      // A negative length yields 0.
      if (length.Value < 0)
        return 0;

      switch (length.UnitType)
      {
        case C1LengthUnitType.Pixel:
          return Math.Min(length.Value, available);
        case C1LengthUnitType.Percent:
          return available * length.Value / 100;

        // Any other unit takes all of the available length.
        default:
          return available;
      }
    }

    double HorizontalBox
    {
      get { return Margin.Left + Border.Left + Padding.Left + Padding.Right + Border.Right + Margin.Right; }
    }

    double VerticalBox
    {
      get { return Margin.Top + Border.Top + Padding.Top + Padding.Bottom + Border.Bottom + Margin.Bottom; }
    }

    Size AddBox(Size size)
    {
      return new Size(size.Width + HorizontalBox, size.Height + VerticalBox);
    }

    private Point _borderPosition;
    /// <summary>
    /// Cached Border per presenter, with the layout generation it was built for.
    /// </summary>
    private Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>> _borders = new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>>();
  }
}
