/*
 * Lays out a map legend as a title docked to one side of the legend content, and measures and
 * draws both parts. The constructor pairs a title renderer with a FlexMap legend converted from
 * the same legend object; both measuring and drawing reuse these. MeasureContent measures the
 * title first, shrinks the constraints along the dock axis, measures the content in what is left,
 * then combines the two sizes and clips them to the constraints. DrawContent measures the title
 * again against the real bounds, cuts the title rectangle out and draws it, then hands the rest to
 * the content, which AdjustContentBounds may align and mirror for right-to-left layouts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Map;
using C1.Win.Map.Rendering;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
  internal class MapLegendRenderer : MapItemRenderer
  {
    private readonly MapLegend _legend;
    private readonly MapSubItemTitleRenderer _titleRenderer;
    private readonly LegendRenderer _flexLegendRenderer;

    public MapLegendRenderer(MapLegend legend) : base(legend)
    {
      _legend = legend;

      _titleRenderer = new MapSubItemTitleRenderer(_legend.Title);
      
      // The FlexMap legend is built once here and serves both MeasureContent and DrawContent.
      var flexLegend = new LegendConverter().Convert(_legend);
      _flexLegendRenderer = new LegendRenderer(flexLegend);
    }

    protected override SizeF MeasureContent(RenderingContext context, SizeF constraints)
    {
      var titleSize = _titleRenderer.Measure(context, constraints);

      // Side-docked titles take width from the content and top or bottom titles take height; any
      // other position overlays the content, which keeps the full constraints. The zero floor
      // keeps the constraint from going negative when the title is larger than the space.
      SizeF contentConstraints;
      switch (_legend.Title.Position)
      {
        case DockStyle.Left:
        case DockStyle.Right:
          contentConstraints = new SizeF(Math.Max(0, constraints.Width - titleSize.Width), constraints.Height);
          break;

        case DockStyle.Top:
        case DockStyle.Bottom:
          contentConstraints = new SizeF(constraints.Width, Math.Max(0, constraints.Height - titleSize.Height));
          break;

        default:
          contentConstraints = constraints;
          break;
      }

      var contentSize = _flexLegendRenderer.Measure(context.Device, (Win.Interop.Size)contentConstraints);

      float width, height;

      // Along the dock axis the two sizes add up, and across it the larger one wins; half a unit
      // is added to the content's share before clipping. Example, Left dock with title 40x20,
      // content 100x80 and constraints 200x60: width min(140.5, 200) = 140.5, height min(max(20,
      // 80.5), 60) = 60.
      switch (_legend.Title.Position)
      {
        case DockStyle.Left:
        case DockStyle.Right:
          width = (float)Math.Min(titleSize.Width + contentSize.Width + 0.5, constraints.Width);
          height = (float)Math.Min(Math.Max(titleSize.Height, contentSize.Height + 0.5), constraints.Height);
          break;

        case DockStyle.Top:
        case DockStyle.Bottom:
          width = (float)Math.Min(Math.Max(titleSize.Width, contentSize.Width + 0.5), constraints.Width);
          height = (float)Math.Min(titleSize.Height + contentSize.Height + 0.5, constraints.Height);
          break;

        default:
          width = (float)Math.Min(Math.Max(titleSize.Width, contentSize.Width + 0.5), constraints.Width);
          height = (float)Math.Min(Math.Max(titleSize.Height, contentSize.Height + 0.5), constraints.Height);
          break;
      }

      return new SizeF(width, height);
    }

    protected override void DrawContent(RenderingContext context, RectangleF bounds)
    {
      var titleBounds = bounds;
      // The title is measured against the full drawing bounds rather than the size MeasureContent
      // used.
      var titleSize = _titleRenderer.Measure(context, titleBounds.Size);

      // Left and Right swap edges in right-to-left mode: a Left title sits at the right edge and a
      // Right title at the left edge. A None title is centred in each axis where it is smaller,
      // e.g. width 100 with title 40 gives X += 30 and width 40.
      switch (_legend.Title.Position)
      {
        case DockStyle.Left:
          if (context.RightToLeft)
          {
            titleBounds.X = titleBounds.Right - titleSize.Width;
          }
          titleBounds.Width = titleSize.Width;
          break;
        case DockStyle.Top:
          titleBounds.Height = titleSize.Height;
          break;
        case DockStyle.Right:
          if (!context.RightToLeft)
          {
            titleBounds.X = titleBounds.Right - titleSize.Width;
          }
          titleBounds.Width = titleSize.Width;
          break;
        case DockStyle.Bottom:
          titleBounds.Y = titleBounds.Bottom - titleSize.Height;
          titleBounds.Height = titleSize.Height;
          break;
        case DockStyle.None:
          if (titleSize.Width < titleBounds.Width)
          {
            titleBounds.X += (titleBounds.Width - titleSize.Width) / 2;
            titleBounds.Width = titleSize.Width;
          }
          if (titleSize.Height < titleBounds.Height)
          {
            titleBounds.Y += (titleBounds.Height - titleSize.Height) / 2;
            titleBounds.Height = titleSize.Height;
          }
          break;
      }

      var titleDrawingParams = RenderingUtils.BuildDrawingParams(_legend.Title, titleBounds, context.RightToLeft);
      _titleRenderer.Draw(context, titleDrawingParams);

      // The content takes whatever the title left, on the side opposite the title. With
      // DockStyle.None no case applies, so the content fills the whole bounds beneath the title.
      var contentBounds = bounds;

      switch (_legend.Title.Position)
      {
        case DockStyle.Left:
          if (!context.RightToLeft)
          {
            contentBounds.X += titleBounds.Width;
          }
          contentBounds.Width = Math.Max(0, contentBounds.Width - titleBounds.Width);
          break;

        case DockStyle.Right:
          if (context.RightToLeft)
          {
            contentBounds.X += titleBounds.Width;
          }
          contentBounds.Width = Math.Max(0, contentBounds.Width - titleBounds.Width);
          break;

        case DockStyle.Bottom:
          contentBounds.Height = Math.Max(0, contentBounds.Height - titleBounds.Height);
          break;

        case DockStyle.Top:
          contentBounds.Y += titleBounds.Height;
          contentBounds.Height = Math.Max(0, contentBounds.Height - titleBounds.Height);
          break;
      }

      contentBounds = AdjustContentBounds(context, contentBounds);
      // A full repaint is requested before every render, so each draw redraws the whole legend.
      _flexLegendRenderer.SetFullRepaint();

      _flexLegendRenderer.Render(context.Device, (Win.Interop.Rect)contentBounds);
    }

    /// <summary>
    /// Returns the bounds unchanged for AutoTable layout or when the legend's Bounds are empty.
    /// Otherwise it measures the content at its natural size and moves only the origin according to
    /// Style.Alignment; the width and height stay the same. TopLeft and unlisted values do not move
    /// the origin.
    /// </summary>
    private RectangleF AdjustContentBounds(RenderingContext context, RectangleF contentBounds)
    {
      if (_legend.Layout == C1.FlexMap.MapLegendLayout.AutoTable || _legend.Bounds.IsEmpty) return contentBounds;

      var initialRight = contentBounds.Right;
      var initialLeft = contentBounds.Left;
      var contentSize = _flexLegendRenderer.Measure(context.Device, (Win.Interop.Size)contentBounds.Size);
      float width = (float)contentSize.Width, height = (float)contentSize.Height;

      switch (_legend.Style.Alignment)
      {
        case ContentAlignment.TopCenter:
          // Example: width 200 and content width 120 with TopCenter give X += 40.
          contentBounds.X += (contentBounds.Width - width) / 2;
          break;
        case ContentAlignment.TopRight:
          contentBounds.X += (contentBounds.Width - width);
          break;
        case ContentAlignment.MiddleLeft:
          contentBounds.Y += (contentBounds.Height - height) / 2;
          break;
        case ContentAlignment.MiddleCenter:
          contentBounds.X += (contentBounds.Width - width) / 2;
          contentBounds.Y += (contentBounds.Height - height) / 2;
          break;
        case ContentAlignment.MiddleRight:
          contentBounds.X += (contentBounds.Width - width);
          contentBounds.Y += (contentBounds.Height - height) / 2;
          break;
        case ContentAlignment.BottomLeft:
          contentBounds.Y += (contentBounds.Height - height);
          break;
        case ContentAlignment.BottomCenter:
          contentBounds.X += (contentBounds.Width - width) / 2;
          contentBounds.Y += (contentBounds.Height - height);
          break;
        case ContentAlignment.BottomRight:
          contentBounds.X += (contentBounds.Width - width);
          contentBounds.Y += (contentBounds.Height - height);
          break;
      }

      // Mirrors the aligned origin within the original horizontal span: X' = right + left - X -
      // width. Example: left 0, right 200, X 0 and width 120 give X' = 80, so left alignment turns
      // into right alignment.
      if (context.RightToLeft)
      {
        contentBounds.X = initialRight - contentBounds.X + initialLeft - width;
      }

      return contentBounds;
    }
  }
}
