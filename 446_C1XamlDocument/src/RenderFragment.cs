/*
 * Computes the pixel layout of one rectangular piece of a render object's area and draws it. The
 * render object may be split into several such pieces, each recorded by edge flags. Draw fills a
 * FragmentDrawParams through BuildDrawParams, which nests drawing, border, background and content
 * rectangles according to the document's borders mode, then paints background, content, bookmark
 * and hyperlink areas, and borders in that order. Sides that are not edges of the object lose
 * their spacing, and lose padding and borders unless the object's split mode keeps them. Page
 * positions come from walking up parent fragments and adding each parent's bounds and child
 * offset; subclasses supply CreateSame, content drawing, hit testing and children.
 */
using C1.Xaml.Document.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml.Document
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class RenderFragment : IPageObject, ICloneableObject
  {
    /// <summary>
    /// One bit per side; a set bit means this fragment holds that side of its render object's box.
    /// c_DefFlags is all four bits (15), so a new fragment starts out owning every side.
    /// </summary>
    const int c_flgLeftEdge = 1;
    const int c_flgTopEdge = 2;
    const int c_flgRightEdge = 4;
    const int c_flgBottomEdge = 8;
    const int c_DefFlags = c_flgLeftEdge | c_flgTopEdge | c_flgRightEdge | c_flgBottomEdge;


    RenderObject _renderObject;
    /// <summary>
    /// The owning page object, either a parent fragment or something further up such as a page;
    /// ParentFragment, Page and the page-position walks follow it upward.
    /// </summary>
    IPageObject _parent;
    /// <summary>
    /// Holds the edge bits; EdgeFlags masks reads with c_DefFlags, so any other bits kept here are
    /// not reported.
    /// </summary>
    int _flags;
    /// <summary>
    /// Document units, relative to the child origin of the parent fragment, which is the parent's
    /// bounds plus its GetTopLeftChildrenOffset, as ToPagePosition and GetPageBounds add them.
    /// </summary>
    Rect _bounds;
    /// <summary>
    /// When non-empty, BuildDrawParams shifts the background rectangle by this thickness and clips
    /// drawing to the unshifted one; _contentOffset does the same for content.
    /// </summary>
    Thickness _backgroundOffset;
    Thickness _contentOffset;

    /// <summary>
    /// ICloneableObject.CreateSame returns this, and ICloneableObject.AssignFrom then copies state
    /// into it, so together they clone a fragment of the same concrete type.
    /// </summary>
    public abstract RenderFragment CreateSame();

    public RenderFragment(RenderObject renderObject)
    {
      _renderObject = renderObject;
      _flags = c_DefFlags;
    }

    /// <summary>
    /// Moves each edge independently: left and top by o.Left and o.Top, right and bottom by o.Right
    /// and o.Bottom. For r=(10,10,100,50) and o=(2,3,4,5) the result is (12,13,102,52), so the
    /// right edge goes from 110 to 114.
    /// </summary>
    static Rect AddOffset(Rect r, Thickness o)
    {
      Rect res = r;
      res.X += o.Left;
      res.Y += o.Top;
      res.Width += -o.Left + o.Right;
      res.Height += -o.Top + o.Bottom;
      return res;
    }

    /// <summary>
    /// Widens the background by one pixel toward each side whose border width is non-zero, so the
    /// fill reaches under that border line; sides without a border are left alone.
    /// </summary>
    static void InflateBounds(ref FragmentDrawParams fdp)
    {
      if (!fdp.Borders.Left.WidthPx.EQ(0)) { fdp.BackgroundBoundsPx.X -= 1.0; fdp.BackgroundBoundsPx.Width += 1.0; }
      if (!fdp.Borders.Top.WidthPx.EQ(0)) { fdp.BackgroundBoundsPx.Y -= 1.0; fdp.BackgroundBoundsPx.Height += 1.0; }
      if (!fdp.Borders.Right.WidthPx.EQ(0)) { fdp.BackgroundBoundsPx.Width += 1.0; }
      if (!fdp.Borders.Bottom.WidthPx.EQ(0)) { fdp.BackgroundBoundsPx.Height += 1.0; }
    }

    /// <summary>
    /// Expects fdp.BoundsPx and fdp.VisibilityRectPx already set, as Draw does; returns false when
    /// the fragment is outside the visibility rectangle, and then no corner data or clip region is
    /// built.
    /// </summary>
    internal bool BuildDrawParams(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      var units = this.Document.MeasurementUnits;
      // GetSpacing and GetPadding already zero the sides that this fragment does not own, so only
      // the pixel conversion happens here.
      Thickness spacing = graphics.ToPixels(GetSpacing(), units);
      Thickness padding = graphics.ToPixels(GetPadding(), units);

      var style = this.RenderObject.Style;
      Border border = style.GetBorder();
      // A side gets a border when it is an edge or when the matching split mode is not None; the
      // horizontal mode governs left and right, the vertical mode top and bottom. Other sides keep
      // whatever fdp already held.
      if (this.IsLeftEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
        fdp.Borders.Left = BorderSide.Create(border.Left, graphics.DpiX, units);
      if (this.IsTopEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.None)
        fdp.Borders.Top = BorderSide.Create(border.Top, graphics.DpiY, units);
      if (this.IsRightEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
        fdp.Borders.Right = BorderSide.Create(border.Right, graphics.DpiX, units);
      if (this.IsBottomEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.None)
        fdp.Borders.Bottom = BorderSide.Create(border.Bottom, graphics.DpiY, units);
      var bgOffs = graphics.ToPixels(_backgroundOffset, units);
      var contOffs = graphics.ToPixels(_contentOffset, units);

      // The three cases differ in where the border stroke sits relative to the spacing box and
      // whether the background and padding start inside or under the stroke.
      switch (this.RenderObject.Document.CompatibilityOptions.BordersMode)
      {
        case BordersModeEnum.TalleRen:
          fdp.Borders.BoundsPx = new Rect(
            fdp.BoundsPx.X + spacing.Left, 
            fdp.BoundsPx.Y + spacing.Top, 
            fdp.BoundsPx.Width - spacing.Left - spacing.Right, 
            fdp.BoundsPx.Height - spacing.Top - spacing.Bottom);
          // TalleRen mode: the border line is centred on the box left after spacing. Drawing
          // bounds grow by half of each line width and the background shrinks by the same half, so
          // the stroke covers the background edge.
          fdp.DrawingBoundsPx = graphics.InflateHalfLine(
            fdp.Borders.BoundsPx, 
            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, 
            fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
          fdp.BackgroundBoundsPx = graphics.DeflateHalfLine(
            fdp.Borders.BoundsPx,
            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx,
            fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
          // Padding is measured inward from the half-line background rectangle computed just
          // above.
          fdp.ContentBoundsPx = new Rect(
            fdp.BackgroundBoundsPx.X + padding.Left, 
            fdp.BackgroundBoundsPx.Y + padding.Top, 
            fdp.BackgroundBoundsPx.Width - padding.Left - padding.Right, 
            fdp.BackgroundBoundsPx.Height - padding.Top - padding.Bottom);
          // The clip keeps the unshifted background rectangle, so a shifted fill cannot spill past
          // it.
          if (!FC.IsEmpty(bgOffs))
          {
            fdp.BackgroundClipRectPx = fdp.BackgroundBoundsPx;
            fdp.BackgroundBoundsPx = AddOffset(fdp.BackgroundBoundsPx, bgOffs);
          }
          if (!FC.IsEmpty(contOffs))
          {
            fdp.ContentClipRectPx = fdp.ContentBoundsPx;
            fdp.ContentBoundsPx = AddOffset(fdp.ContentBoundsPx, contOffs);
          }
          // Runs after the offsets, so the one-pixel growth applies to the shifted background.
          InflateBounds(ref fdp);
          break;
        // Here the background fills the whole border box and padding counts from the border box,
        // so borders take no layout room; drawing bounds still grow by half lines so the strokes
        // fit, and the background is not widened afterwards.
        case BordersModeEnum.BoundsWithBorders:
          fdp.Borders.BoundsPx = new Rect(
            fdp.BoundsPx.X + spacing.Left, 
            fdp.BoundsPx.Y + spacing.Top, 
            fdp.BoundsPx.Width - spacing.Left - spacing.Right, 
            fdp.BoundsPx.Height - spacing.Top - spacing.Bottom);
          fdp.DrawingBoundsPx = graphics.InflateHalfLine(
            fdp.Borders.BoundsPx,
            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx,
            fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
          fdp.BackgroundBoundsPx = fdp.Borders.BoundsPx;
          if(!FC.IsEmpty(bgOffs))
          {
            fdp.BackgroundClipRectPx = fdp.BackgroundBoundsPx;
            fdp.BackgroundBoundsPx = AddOffset(fdp.BackgroundBoundsPx, bgOffs);
          }
          // Content is measured from the unshifted border box, so a background offset does not
          // move it.
          fdp.ContentBoundsPx = new Rect(
            fdp.Borders.BoundsPx.X + padding.Left,
            fdp.Borders.BoundsPx.Y + padding.Top,
            fdp.Borders.BoundsPx.Width - padding.Left - padding.Right,
            fdp.Borders.BoundsPx.Height - padding.Top - padding.Bottom);
          if (!FC.IsEmpty(contOffs))
          {
            fdp.ContentClipRectPx = fdp.ContentBoundsPx;
            fdp.ContentBoundsPx = AddOffset(fdp.ContentBoundsPx, contOffs);
          } 
          break;
        // Default mode: the spacing box is the outer edge of the strokes and the border lines are
        // centred half a width inside it.
        default:
          fdp.DrawingBoundsPx = new Rect(
            fdp.BoundsPx.X + spacing.Left,
            fdp.BoundsPx.Y + spacing.Top,
            fdp.BoundsPx.Width - spacing.Left - spacing.Right,
            fdp.BoundsPx.Height - spacing.Top - spacing.Bottom);
          fdp.Borders.BoundsPx = graphics.DeflateHalfLine(
            fdp.DrawingBoundsPx,
            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx,
            fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
          fdp.BackgroundBoundsPx = new Rect(
            fdp.DrawingBoundsPx.X + fdp.Borders.BoundsPx.Left,
            fdp.DrawingBoundsPx.Y + fdp.Borders.BoundsPx.Top,
            fdp.DrawingBoundsPx.Width - fdp.Borders.BoundsPx.Left - fdp.Borders.BoundsPx.Right,
            fdp.DrawingBoundsPx.Height - fdp.Borders.BoundsPx.Top - fdp.Borders.BoundsPx.Bottom);
          // Padding counts inward from the background rectangle, after the borders.
          fdp.ContentBoundsPx = new Rect(
            fdp.BackgroundBoundsPx.X + padding.Left,
            fdp.BackgroundBoundsPx.Y + padding.Top,
            fdp.BackgroundBoundsPx.Width - padding.Left - padding.Right,
            fdp.BackgroundBoundsPx.Height - padding.Top - padding.Bottom);
          if (!FC.IsEmpty(bgOffs))
          {
            fdp.BackgroundClipRectPx = fdp.BackgroundBoundsPx;
            fdp.BackgroundBoundsPx = AddOffset(fdp.BackgroundBoundsPx, bgOffs);
          }
          if (!FC.IsEmpty(contOffs))
          {
            fdp.ContentClipRectPx = fdp.ContentBoundsPx;
            fdp.ContentBoundsPx = AddOffset(fdp.ContentBoundsPx, contOffs);
          }
          InflateBounds(ref fdp);
          break;
      }

      // A null visibility rectangle means draw unconditionally; otherwise nothing is drawn unless
      // it overlaps the drawing bounds.
      if (fdp.VisibilityRectPx != null &&
        !((Rect)fdp.VisibilityRectPx).IntersectsWith(fdp.DrawingBoundsPx))
      {
        return false;
      }

      // Radii are clamped to half the border box size so opposite corners cannot overlap; for a
      // 40x20 box a 15-unit radius keeps X at 15 but clamps Y to 10.
      double w2 = fdp.Borders.BoundsPx.Width / 2;
      double h2 = fdp.Borders.BoundsPx.Height / 2;
      fdp.Borders.CornerRadiusPx.TopLeftX = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.TopLeftX, units), w2);
      fdp.Borders.CornerRadiusPx.TopLeftY = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.TopLeftY, units), h2);
      fdp.Borders.CornerRadiusPx.TopRightX = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.TopRightX, units), w2);
      fdp.Borders.CornerRadiusPx.TopRightY = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.TopRightY, units), h2);
      fdp.Borders.CornerRadiusPx.BottomLeftX = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.BottomLeftX, units), w2);
      fdp.Borders.CornerRadiusPx.BottomLeftY = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.BottomLeftY, units), h2);
      fdp.Borders.CornerRadiusPx.BottomRightX = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.BottomRightX, units), w2);
      fdp.Borders.CornerRadiusPx.BottomRightY = Math.Min(
        graphics.ToPixelsX(border.CornerRadius.BottomRightY, units), h2);

      // A corner can be round only when both of its sides are edges or their split mode is Round,
      // so a corner lying on a split stays square.
      bool isLRound = IsLeftEdge || this.RenderObject.BordersSplitHorzMode == BordersSplitMode.Round;
      bool isTRound = IsTopEdge || this.RenderObject.BordersSplitVertMode == BordersSplitMode.Round;
      bool isBRound = IsBottomEdge || this.RenderObject.BordersSplitVertMode == BordersSplitMode.Round;
      bool isRRound = IsRightEdge || this.RenderObject.BordersSplitHorzMode == BordersSplitMode.Round;

      fdp.Borders.RoundTopLeft = fdp.Borders.CornerRadiusPx.TopLeftX > 0 && fdp.Borders.CornerRadiusPx.TopLeftY > 0 && isLRound && isTRound;
      fdp.Borders.RoundTopRight = fdp.Borders.CornerRadiusPx.TopRightX > 0 && fdp.Borders.CornerRadiusPx.TopRightY > 0 && isRRound && isTRound;
      fdp.Borders.RoundBottomRight = fdp.Borders.CornerRadiusPx.BottomRightX > 0 && fdp.Borders.CornerRadiusPx.BottomRightY > 0 && isRRound && isBRound;
      fdp.Borders.RoundBottomLeft = fdp.Borders.CornerRadiusPx.BottomLeftX > 0 && fdp.Borders.CornerRadiusPx.BottomLeftY > 0 && isLRound && isBRound;
      // The clip region is built only when some corner is round; Draw disposes it in its finally
      // block.
      if (fdp.Borders.RoundTopLeft || fdp.Borders.RoundTopRight ||
          fdp.Borders.RoundBottomRight || fdp.Borders.RoundBottomLeft)
        fdp.Borders.RoundBordersClipRegion = graphics.CreateRoundBordersClipRegion(fdp.Borders);

      return true;
    }

    internal IPageObject Parent { get => _parent; set => _parent = value; }

    /// <summary>
    /// Takes a point in the same space as this fragment's bounds and adds each ancestor fragment's
    /// bounds and child offset, up to and including the topmost fragment.
    /// </summary>
    protected Point ToPagePosition(Point pt)
    {
      RenderFragment f = ParentFragment;
      for (; f != null; f = f.ParentFragment)
      {
        Point topLeftOffs = f.GetTopLeftChildrenOffset();
        pt.X += f._bounds.X + topLeftOffs.X;
        pt.Y += f._bounds.Y + topLeftOffs.Y;
      }

      return pt;
    }

    /// <summary>
    /// The base records this fragment and the object's hyperlink and tooltip and ignores the
    /// position arguments; overrides may fill in more.
    /// </summary>
    protected internal virtual void CalcHitTest(HitTestInfo hti, Point ptPage,
      Rect clipRectPage, double xOffs, double yOffs)
    {
      hti.Fragment = this;
      hti.Hyperlink = this.RenderObject.Hyperlink;
      hti.ToolTip = this.RenderObject.ToolTip;
    }

    /// <summary>
    /// Paints the background, clipped when a background offset is set; returning true lets Draw go
    /// on to DrawContent, and overrides can return false to skip content.
    /// </summary>
    protected internal virtual bool DrawContentStart(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      graphics.DrawBackground(fdp.BackgroundBoundsPx, fdp.BackgroundClipRectPx, this.RenderObject.Style);
      return true;
    }

    protected void DrawBorders(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      // Skips the graphics call when no side has a border.
      if (fdp.Borders.Left.IsEmpty() && fdp.Borders.Top.IsEmpty() &&
        fdp.Borders.Right.IsEmpty() && fdp.Borders.Bottom.IsEmpty()) return;
      graphics.DrawBorders(fdp.Borders);
    }

    protected virtual void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
    }

    protected internal virtual bool HasChildFragments => false;

    protected internal virtual RenderFragmentCollection ChildFragments => null;

    /// <summary>
    /// Copies geometry, edge flags and offsets only; the render object and parent of this instance
    /// stay as they are.
    /// </summary>
    public virtual void AssignFrom(RenderFragment source)
    {
      _bounds = source._bounds;
      _flags = source._flags;
      _backgroundOffset = source._backgroundOffset;
      _contentOffset = source._contentOffset;
    }

    /// <summary>
    /// Background and content are drawn inside the rounded-corner clip. If graphics.CustomDraw
    /// returns true they are skipped, but bookmark, hyperlink and border output still follow.
    /// </summary>
    public virtual void Draw(C1Graphics graphics, Rect boundsPx, Rect? visibilityRectPx,
      IC1HighlightingManager highlightingManager)
    {
      FragmentDrawParams fdp = new FragmentDrawParams();
      fdp.BoundsPx = boundsPx;
      fdp.VisibilityRectPx = visibilityRectPx;

      if (!BuildDrawParams(graphics, ref fdp)) return;

      fdp.HighlightingManager = highlightingManager;
      try
      {
        using (C1Graphics.Clip clip = graphics.SetClip(fdp.Borders.RoundBordersClipRegion))
        {
          if (!graphics.CustomDraw(this, ref fdp) && DrawContentStart(graphics, ref fdp))
          {
            // ContentClipRectPx is only set when a content offset exists; content then stays
            // inside its unshifted rectangle.
            using (C1Graphics.Clip cc = graphics.SetClip(fdp.ContentClipRectPx))
            {
              DrawContent(graphics, ref fdp);
            }
          }
        }

        if (this.RenderObject.Bookmark != null || this.RenderObject.Hyperlink != null)
        {
          // The link or bookmark area is the content rectangle cut to the content clip; an empty
          // result writes nothing.
          Rect rr = fdp.ContentBoundsPx;
          if (fdp.ContentClipRectPx != null) rr.Intersect((Rect)fdp.ContentClipRectPx);
          if (!rr.IsEmpty)
          {
            if (this.RenderObject.Bookmark != null) graphics.WriteBookmark(this.RenderObject.Bookmark, rr);
            if (this.RenderObject.Hyperlink != null) graphics.WriteHyperlink(this.RenderObject.Hyperlink, rr);
          }
        }

        // Borders are drawn last, after the rounded clip has been released, so they lie over the
        // background and content.
        DrawBorders(graphics, ref fdp);
      }
      finally
      {
        // Disposed in finally so the region is released even if drawing throws, and cleared so fdp
        // holds no disposed object.
        if (fdp.Borders.RoundBordersClipRegion != null)
        {
          fdp.Borders.RoundBordersClipRegion.Dispose();
          fdp.Borders.RoundBordersClipRegion = null;
        }
      }
    }

    /// <summary>
    /// Spacing survives only on edge sides; a fragment with IsBottomEdge false, such as one
    /// continued on a later piece, gets zero bottom spacing.
    /// </summary>
    public Thickness GetSpacing()
    {
      Thickness result = RenderObject.Style.Spacing;
      if (!IsLeftEdge) result.Left = 0.0;
      if (!IsTopEdge) result.Top = 0.0;
      if (!IsRightEdge) result.Right = 0.0;
      if (!IsBottomEdge) result.Bottom = 0.0;
      return result;
    }

    /// <summary>
    /// Unlike spacing, padding stays on a non-edge side whenever the split mode for that direction
    /// is not None.
    /// </summary>
    public Thickness GetPadding()
    {
      Thickness result = RenderObject.Style.Padding;
      if ((!IsLeftEdge)
        && (this.RenderObject.BordersSplitHorzMode == BordersSplitMode.None))
        result.Left = 0.0;
      if ((!IsTopEdge)
        && (this.RenderObject.BordersSplitVertMode == BordersSplitMode.None))
        result.Top = 0.0;
      if ((!IsRightEdge)
        && (this.RenderObject.BordersSplitHorzMode == BordersSplitMode.None))
        result.Right = 0.0;
      if ((!IsBottomEdge)
        && (this.RenderObject.BordersSplitVertMode == BordersSplitMode.None))
        result.Bottom = 0.0;
      return result;
    }

    /// <summary>
    /// Document-unit border widths for sides whose dash style is not None and which are edges or
    /// whose object's horizontal split mode is not None; other sides stay zero.
    /// </summary>
    public Thickness GetBorders()
    {
      Border border = RenderObject.Style.GetBorder();
      Thickness borders = new Thickness();

      if (border.Left.Style != DashStyle.None)
      {
        if (IsLeftEdge ||
          RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
        {
          borders.Left = border.Left.Width;
        }
      }
      if (border.Top.Style != DashStyle.None)
      {
        if (IsTopEdge ||
          RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
        {
          borders.Top = border.Top.Width;
        }
      }
      if (border.Right.Style != DashStyle.None)
      {
        if (IsRightEdge ||
          RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
        {
          borders.Right = border.Right.Width;
        }
      }
      if (border.Bottom.Style != DashStyle.None)
      {
        if (IsBottomEdge ||
          RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
        {
          borders.Bottom = border.Bottom.Width;
        }
      }
      return borders;
    }   
    
    /// <summary>
    /// Bounds are in document units. In Rdl mode borders take no room. In TalleRen mode only half
    /// of each border width is removed, because the line is centred on the edge.
    /// </summary>
    public Rect GetContentBounds(Rect bounds)
    {
      Rect result = bounds;
      result.Deflate(GetSpacing());
      result.Deflate(GetPadding());
      // A render object without a document is measured as in Default mode. In TalleRen mode, left
      // and right borders of 2 and 4 move X by 1 and shrink Width by 3.
      var bordersMode = this.RenderObject.Document == null ? BordersModeEnum.Default : this.RenderObject.Document.CompatibilityOptions.BordersMode;
      if (bordersMode == BordersModeEnum.Rdl) return result;
      var borders = GetBorders();
      if (bordersMode == BordersModeEnum.TalleRen)
      {
        result.X += borders.Left / 2.0;
        result.Y += borders.Top / 2.0;
        result.Width -= borders.Left / 2.0 + borders.Right / 2.0;
        result.Height -= borders.Top / 2.0 + borders.Bottom / 2.0;
      } else result.Deflate(borders);
      return result;
    }

    public Rect GetContentBounds()
    {
      return GetContentBounds(_bounds);
    }

    /// <summary>
    /// Returns where child fragments start relative to this fragment's bounds, in document units,
    /// from the raw style values. In Default mode, with spacing 2, padding 3 and a visible left
    /// border of 1 on a left edge, X is 6.
    /// </summary>
    public Point GetTopLeftChildrenOffset()
    {
      Thickness spacing = RenderObject.Style.Spacing;
      Thickness padding = RenderObject.Style.Padding;
      Border border = RenderObject.Style.GetBorder();

      Point tl = new Point();

      if (IsLeftEdge)
      {
        tl.X = spacing.Left;
        tl.X += padding.Left;
      }
      else if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
      {
        tl.X = padding.Left;
      }
      if (IsTopEdge)
      {
        tl.Y = spacing.Top;
        tl.Y += padding.Top;
      }
      else if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
      {
        tl.Y = padding.Top;
      }

      if (border != null)
      {
        var bordersMode = Document != null ? Document.CompatibilityOptions.BordersMode
          : BordersModeEnum.Default;
        switch (bordersMode)
        {
          case BordersModeEnum.TalleRen:
            if (border.Left.Style != DashStyle.None &&
              (IsLeftEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.None))
              tl.X += border.Left.Width / 2.0;
            if (border.Top.Style != DashStyle.None &&
              (IsTopEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.None))
              tl.Y += border.Top.Width / 2.0;
            break;
          // In this mode borders take no layout room, so the offset is spacing plus padding only.
          case BordersModeEnum.BoundsWithBorders:
            break;
          default:
            if (border.Left.Style != DashStyle.None &&
              (IsLeftEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.None))
              tl.X += border.Left.Width;
            if (border.Top.Style != DashStyle.None &&
              (IsTopEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.None))
              tl.Y += border.Top.Width;
            break;
        }
      }

      return tl;
    }

    /// <summary>
    /// The rectangle is a copy, so deflating it by the owned spacing leaves the caller's value
    /// unchanged.
    /// </summary>
    public Rect GetBoundsWithoutSpacing(Rect bounds)
    {
      bounds.Deflate(GetSpacing());
      return bounds;
    }

    public Rect GetBoundsWithoutSpacing()
    {
      return GetBoundsWithoutSpacing(_bounds);
    }

    /// <summary>
    /// The same upward walk as ToPagePosition, applied to this fragment's own bounds and keeping
    /// its size.
    /// </summary>
    public Rect GetPageBounds()
    {
      Rect res = _bounds;
      RenderFragment f = ParentFragment;
      for (; f != null; f = f.ParentFragment)
      {
        var pt = f.GetTopLeftChildrenOffset();
        res.X += pt.X + f._bounds.X;
        res.Y += pt.Y + f._bounds.Y;
      }
      return res;
    }

    /// <summary>
    /// Depth-first, parent before children, appending to the caller's list; a split render object
    /// can contribute several fragments.
    /// </summary>
    public void GetRenderObjectFragments(RenderObject ro, List<RenderFragment> fragments)
    {
      if (this.RenderObject == ro)
      {
        fragments.Add(this);
      }
      if (HasChildFragments)
      {
        foreach (RenderFragment f in ChildFragments)
          f.GetRenderObjectFragments(ro, fragments);
      }
    }

    /// <summary>
    /// Null when the parent is not a fragment, for example a page, or when there is no parent.
    /// </summary>
    public RenderFragment ParentFragment => _parent as RenderFragment;

    public RenderObject RenderObject => _renderObject;
    public BeldaTor Document => _renderObject.Document;
    /// <summary>
    /// Walks up through parents and returns the first C1Page found, or null if none is reached.
    /// </summary>
    public C1Page Page
    {
      get
      {
        IPageObject p = Parent;
        for(; p != null; p = p.Parent)
        {
          if (p is C1Page r) return r;
        }
        return null;
      }
    }

    public Rect Bounds { get => _bounds; set => _bounds = value; }

    public Thickness BackgroundOffset { get => _backgroundOffset; set => _backgroundOffset = value; }
    public Thickness ContentOffset { get => _contentOffset; set => _contentOffset = value; }

    /// <summary>
    /// The getter returns only the four edge bits; the setter clears those bits and ORs in value.
    /// </summary>
    public int EdgeFlags
    {
      get => _flags & c_DefFlags;
      set { _flags = (_flags & ~c_DefFlags) | value; }
    }
    public bool IsLeftEdge
    {
      get => _flags.GetFlag(c_flgLeftEdge);
      set => _flags.SetFlag(c_flgLeftEdge, value);
    }
    public bool IsTopEdge
    {
      get => _flags.GetFlag(c_flgTopEdge);
      set => _flags.SetFlag(c_flgTopEdge, value);
    }
    public bool IsRightEdge
    {
      get => _flags.GetFlag(c_flgRightEdge);
      set => _flags.SetFlag(c_flgRightEdge, value);
    }
    public bool IsBottomEdge
    {
      get => _flags.GetFlag(c_flgBottomEdge);
      set => _flags.SetFlag(c_flgBottomEdge, value);
    }

    IPageObject IPageObject.Parent => Parent;

    object ICloneableObject.CreateSame() => CreateSame();
    void ICloneableObject.AssignFrom(object source)
    {
      // The cast throws InvalidCastException when source is not a RenderFragment.
      AssignFrom((RenderFragment)source);
    }
  }
}
