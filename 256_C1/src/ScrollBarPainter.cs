/*
 * Lays out, paints and handles mouse input for one custom scroll bar inside a C1TileControl. When
 * the owner's _appNet4 flag is set the bar is horizontal along the bottom; otherwise it is
 * vertical at the side. UpdateLayout, then GetLayout and PositionThumb, turn the owner's
 * ScrollOffset, OffsetLimit and content size into arrow, track and thumb rectangles. Paint reads
 * those rectangles plus the hover and press flags to draw in one of five looks. The mouse handlers
 * update the same flags, start and stop the owner's timed scrolling, and set ScrollOffset during a
 * thumb drag, so hit tests and painting use whatever rectangles the last layout left.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ButtonState = System.Windows.Forms.ButtonState;
using System.Drawing.Drawing2D;
using C1.Util;
using C1.Util.Win;
using C1.Framework;
using C1.Win.C1Tile;

/// <summary>
/// Holds the bar's geometry and its hover and press state. The owner calls into it for layout,
/// painting and mouse events, and it reads and writes owner fields such as ScrollOffset and
/// _buttonPressed directly.
/// </summary>
internal class ScrollBarPainter
{
  #region fields

  /// <summary>
  /// Corner sets handed to DrawUtil.CreatePath and CreateBorderPath in the Windows 11 look:
  /// FrameCorners for the frame and arrow buttons, ThumbCorners for the thumb.
  /// </summary>
  private const Corners FrameCorners = (Corners)3;
  private const Corners ThumbCorners = (Corners)2;

  // visual style parts of the scroll bar class
  private const int SBP_ARROWBTN = 1;
  private const int SBP_THUMBBTNHORZ = 2;
  private const int SBP_THUMBBTNVERT = 3;
  private const int SBP_LOWERTRACKHORZ = 4;
  private const int SBP_UPPERTRACKHORZ = 5;
  private const int SBP_LOWERTRACKVERT = 6;
  private const int SBP_UPPERTRACKVERT = 7;
  /// <summary>
  /// Gripper parts are drawn into the thumb rectangle with the same state as the thumb itself.
  /// </summary>
  private const int SBP_GRIPPERHORZ = 8;
  private const int SBP_GRIPPERVERT = 9;

  // visual style states of the track and thumb
  private const int SCRBS_HOT = 2;
  private const int SCRBS_PRESSED = 3;
  /// <summary>
  /// SCRBS_HOVER is used for every track segment and for a thumb that is neither hot nor pressed.
  /// </summary>
  private const int SCRBS_HOVER = 5;

  // visual style states of the arrow buttons
  private const int ABS_UPHOT = 2;
  private const int ABS_UPPRESSED = 3;
  private const int ABS_DOWNHOT = 6;
  private const int ABS_DOWNPRESSED = 7;
  private const int ABS_LEFTHOT = 10;
  private const int ABS_LEFTPRESSED = 11;
  private const int ABS_RIGHTHOT = 14;
  private const int ABS_RIGHTPRESSED = 15;
  /// <summary>
  /// The *HOVER arrow states are used when the arrow is not under the pointer. The *HOT states
  /// apply when it is, and *PRESSED when it is also the part recorded in the owner's
  /// _buttonPressed; see GetThemeState.
  /// </summary>
  private const int ABS_UPHOVER = 17;
  private const int ABS_DOWNHOVER = 18;
  private const int ABS_LEFTHOVER = 19;
  private const int ABS_RIGHTHOVER = 20;

  /// <summary>
  /// Control whose scroll fields (ScrollOffset, OffsetLimit, _scrollableArea, _totalHigh, _mirro,
  /// _appNet4, _buttonPressed) drive the layout and input handling here.
  /// </summary>
  private C1TileControl _owner;

  /// <summary>
  /// Whole scroll bar area, arrows included. It is exposed as TrackRect and used as the hit-test
  /// bounds for mouse down and hover.
  /// </summary>
  private Rectangle _itemsRect;
  /// <summary>
  /// First and second arrow buttons: left and right for the horizontal bar, top and bottom for the
  /// vertical one, which keeps the left/right names.
  /// </summary>
  private Rectangle _leftRect;
  private Rectangle _rightRect;
  /// <summary>
  /// Thumb rectangle. It is Rectangle.Empty when the track is too short for a thumb, so every
  /// Contains test against it fails.
  /// </summary>
  private Rectangle _thumbRect;

  /// <summary>
  /// Tracks only the thumb: None, Hot under the pointer, or Pressed while dragging. Arrow hover is
  /// kept in the two bools below.
  /// </summary>
  private ThumbState _hotButton;
  /// <summary>
  /// Pointer position and ScrollOffset captured when the thumb is pressed. Drag moves are measured
  /// against these rather than against the previous move, so rounding does not accumulate.
  /// </summary>
  private Point _dragPosition;
  private int _dragStart;

  /// <summary>
  /// True while the pointer is over the respective arrow. The image, Windows 11 and visual-style
  /// renderers read these to choose the normal, hot or pressed look.
  /// </summary>
  private bool _leftButtonHot, _rightButtonHot;

  /// <summary>
  /// Set from outside. UpdateLayout clears it only on the path where OffsetLimit is not negative.
  /// </summary>
  private bool _needsLayout;
  /// <summary>
  /// When true, Paint draws just the thin RenderFade thumb instead of the full bar.
  /// </summary>
  private bool _paintThumbOnly;
  private bool _thumbVisible;
  /// <summary>
  /// Set by presses on arrows, tracks or thumb, and overwritten by UpdateHottedButton with whether
  /// the pointer lies inside the bar.
  /// </summary>
  private bool _mouseCaptured;

  /// <summary>
  /// Colors, padding and arrow images used only by RenderWin11 and GetWin11Style.
  /// </summary>
  private readonly TileStyles _theme = new TileStyles();

  #endregion

  #region ctor

  internal ScrollBarPainter(C1TileControl owner)
  {
    _owner = owner;
  }

  #endregion

  #region public

  /// <summary>
  /// Returns the whole bar rectangle, arrows included, not just the part between them.
  /// </summary>
  internal Rectangle TrackRect
  {
    get { return _itemsRect; }
  }

  /// <summary>
  /// Thumb is visible. Not valid until after a call to GetLayout.
  /// </summary>
  internal bool HasThumb
  {
    get { return _thumbVisible; }
  }

  internal bool NeedsLayout
  {
    get { return _needsLayout; }
    set { _needsLayout = value; }
  }

  internal bool PaintThumbOnly
  {
    get { return _paintThumbOnly; }
    set { _paintThumbOnly = value; }
  }

  internal bool MouseCaptured
  {
    get { return _mouseCaptured; }
  }

  internal TileStyles Theme
  {
    get { return _theme; }
  }

  /// <summary>
  /// Recomputes the bar geometry only when OffsetLimit is negative. That keeps the division by
  /// OffsetLimit in PositionThumb defined when GetLayout calls it. Otherwise the thumb is hidden
  /// and the rectangles keep their previous values.
  /// </summary>
  internal void UpdateLayout()
  {
    // Cleared first so a bar with nothing to scroll reports HasThumb false; GetLayout sets it
    // again when a thumb fits.
    _thumbVisible = false;

    if (_owner.OffsetLimit < 0)
      GetLayout();
    else
      _needsLayout = false;
  }

  #endregion

  #region private : Layout

  /// <summary>
  /// Builds _itemsRect, the two arrow rectangles and the thumb from the client area and the
  /// mirrored padding. The Default style uses fixed sizes scaled by DPI (17 for the bar, 20 for
  /// arrows); other styles take the system scroll bar metrics. Thumb length follows _scrollableArea
  /// / (_scrollableArea − OffsetLimit), or _totalHigh in place of _scrollableArea vertically, with
  /// the system thumb size as minimum.
  /// </summary>
  private void GetLayout()
  {
    C1TileControl owner = _owner;
    Rectangle cr = owner.ClientRectangle;
    var p = TileHelpers.MirrorPadding(owner.Padding, owner._mirro);
    bool stretch = owner.ScrollBarStyle == C1.Win.C1Tile.ScrollBarStyle.Default;
    int size, arrowSize, thumbSize;

    if (owner._appNet4)
    {
      // horizontal scroll bar
      size = stretch ? TileHelpers.ScaleByDpi(17) : SystemInformation.HorizontalScrollBarHeight;

      // The bar sits on the client bottom. When the bottom padding is taller than the bar, it is
      // lifted so its top meets the padding's inner edge: Bottom 300, size 17 and padding 25 give
      // Y = 300 − 17 − 8 = 275.
      cr.Y = cr.Bottom - size;
      cr.Height = size;
      cr.X += p.Left;
      cr.Width -= p.Horizontal;
      if (p.Bottom > size)
        cr.Y -= p.Bottom - size;
      _itemsRect = cr;

      arrowSize = stretch ? TileHelpers.ScaleByDpi(20) : SystemInformation.HorizontalScrollBarArrowWidth;
      // If two arrows would not fit, each takes half the width, leaving a zero-width track. For
      // example, width 30 with 20 px arrows gives two 15 px arrows, and the thumb test below then
      // fails for any positive thumb size.
      if (arrowSize + arrowSize > cr.Width)
        arrowSize = cr.Width / 2;
      _leftRect = new Rectangle(cr.X, cr.Y, arrowSize, cr.Height);
      _rightRect = new Rectangle(cr.Right - arrowSize, cr.Y, arrowSize, cr.Height);
      // cr now shrinks to the track between the arrows, which is the starting thumb rectangle.
      cr.X += arrowSize;
      cr.Width -= arrowSize + arrowSize;

      thumbSize = SystemInformation.HorizontalScrollBarThumbWidth;
      if (cr.Width >= thumbSize)
      {
        // Thumb length = track × _scrollableArea / (_scrollableArea − OffsetLimit), rounded and
        // never below the system minimum. Example: _scrollableArea 600, OffsetLimit −1200 and
        // track 300 give 600 × 300 / 1800 = 100 px.
        cr.Width = Math.Max(thumbSize, (int)((double)owner._scrollableArea * cr.Width / (owner._scrollableArea - owner.OffsetLimit) + .5));
        _thumbRect = cr;
        _thumbVisible = true;
        // PositionThumb slides the thumb along the track to match ScrollOffset and refreshes hover
        // state.
        PositionThumb();
      }
      else
      {
        _thumbRect = Rectangle.Empty;
        // No thumb fits, but when no mouse button is down the hover flags are recomputed against
        // the empty thumb, clearing an earlier hot state.
        UpdateHoverState();
      }
    }
    else
    {
      // vertical scroll bar
      int width = stretch ? TileHelpers.ScaleByDpi(17) : SystemInformation.VerticalScrollBarWidth;
      // Unmirrored, the bar hugs the right edge and moves inward when the right padding is wider
      // than the bar. Mirrored, it stays at the client left unless the left padding is wider; its
      // right edge is then placed at p.Left.
      if (!owner._mirro)
      {
        cr.X = cr.Right - width;
        if (p.Right > width)
            cr.X -= p.Right - width;
      }
      else
      {
          if (p.Left > width)
              cr.X = p.Left - width;
      }
      
      cr.Width = width;

      cr.Y += p.Top;
      cr.Height -= p.Top + p.Bottom;
      _itemsRect = cr;

      // Same halving rule as the horizontal arrows, applied to heights.
      int arrowHeight = stretch ? TileHelpers.ScaleByDpi(20) : SystemInformation.VerticalScrollBarArrowHeight;
      if (arrowHeight + arrowHeight > cr.Height)
        arrowHeight = cr.Height / 2;
      _leftRect = new Rectangle(cr.X, cr.Y, cr.Width, arrowHeight);
      _rightRect = new Rectangle(cr.X, cr.Bottom - arrowHeight, cr.Width, arrowHeight);
      cr.Y += arrowHeight;
      cr.Height -= arrowHeight + arrowHeight;

      thumbSize = SystemInformation.VerticalScrollBarThumbHeight;
      if (cr.Height >= thumbSize)
      {
        // Same proportion as horizontally with _totalHigh: _totalHigh 400, OffsetLimit −400 and
        // track 200 give a 100 px thumb.
        cr.Height = Math.Max(thumbSize, (int)((double)owner._totalHigh * cr.Height / (owner._totalHigh - owner.OffsetLimit) + .5));
        _thumbRect = cr;
        _thumbVisible = true;
        PositionThumb();
      }
      else
      {
        _thumbRect = Rectangle.Empty;
        UpdateHoverState();
        return;
      }
    }
  }
  /// <summary>
  /// Places the thumb within the free track (track minus both arrows minus thumb) by the ratio
  /// ScrollOffset / OffsetLimit. An offset of 0 puts it against the first arrow and OffsetLimit
  /// against the second. Example: offset −600, limit −1200 and free length 200 move it 100 px from
  /// the first arrow.
  /// </summary>
  internal void PositionThumb()
  {
    C1TileControl owner = _owner;
    Rectangle sbRect = _itemsRect;

    if (owner._appNet4)
    {
      int x = _leftRect.Width;
      int dx = (int)((double)owner.ScrollOffset * (sbRect.Width - x - x - _thumbRect.Width) / owner.OffsetLimit + .5);
      // Mirrored, the same distance is measured back from the right arrow, so offset 0 puts the
      // thumb at the right end.
      if (!owner._mirro)
        _thumbRect.X = sbRect.X + x + dx;
      else
        _thumbRect.X = (sbRect.Right - x) - dx - _thumbRect.Width;
    }
    else
    {
      int y = _leftRect.Height;
      _thumbRect.Y = sbRect.Y + y + (int)((double)owner.ScrollOffset * (sbRect.Height - y - y - _thumbRect.Height) / owner.OffsetLimit + .5);
    }
    // The thumb may have moved under a still pointer, so hover flags are recomputed.
    UpdateHoverState();
  }
  #endregion

  #region private : Render

  /// <summary>
  /// Chooses a renderer. The fade-only thumb overrides everything; then ScrollBarStyle Default uses
  /// bitmap images and Windows11 uses its own drawing. Other styles use the OS visual styles when
  /// themed, else classic ControlPaint drawing.
  /// </summary>
  internal void Paint(Graphics g)
  {
    if (_paintThumbOnly)
    {
      RenderFade(g);
      return;
    }

    if (_owner.ScrollBarStyle == C1.Win.C1Tile.ScrollBarStyle.Default)
    {
      RenderThemes(g);
      return;
    }

    if (_owner.ScrollBarStyle == C1.Win.C1Tile.ScrollBarStyle.Windows11)
    {
      RenderWin11(g);
    }
    else if (TileHelpers.IsThemed)
    {
      RenderVisualStyles(g);
    }
    else
    {
      RenderClassic(g);
    }
  }

  /// <summary>
  /// Draws only a thin thumb, 4 px thick and inset 5 px from the bar edges (both DPI-scaled), from
  /// the owner's offsets rather than _thumbRect. It is a border-colored fill with a fill 1 px
  /// smaller inside. Nothing is drawn when the bar is shorter than two insets plus the thickness,
  /// 14 px at unscaled sizes.
  /// </summary>
  private void RenderFade(Graphics g)
  {
    int arrowItemEtc = TileHelpers.ScaleByDpi(4);
    int arrowBorder = TileHelpers.ScaleByDpi(5);
    int arrowBorderd2 = arrowBorder * 2;

    C1TileControl owner = _owner;
    Rectangle sbRect = _itemsRect;
    int x, y, w, h;

    if (owner._appNet4)
    {
      if (sbRect.Width < arrowBorderd2 + arrowItemEtc)
        return;

      sbRect.Width -= arrowBorderd2;
      sbRect.X += arrowBorder;

      // Thumb length uses the same proportion as GetLayout, but over the inset track and with the
      // 4 px thickness as minimum.
      w = Math.Max(arrowItemEtc, (int)((double)owner._scrollableArea * sbRect.Width / (owner._scrollableArea - owner.OffsetLimit) + .5));

      int dx = (int)((double)owner.ScrollOffset * (sbRect.Width - w) / owner.OffsetLimit + .5);
      if (!owner._mirro)
        x = sbRect.X + dx;
      else
        x = sbRect.Right - dx - w;

      h = arrowItemEtc;
      // The horizontal thumb rides along the bottom of the bar, 5 px up from its lower edge.
      y = sbRect.Bottom - arrowBorder - arrowItemEtc;
    }
    else
    {
      if (sbRect.Height < arrowBorderd2 + arrowItemEtc)
        return;

      sbRect.Height -= arrowBorderd2;

      h = Math.Max(arrowItemEtc, (int)((double)owner._totalHigh * sbRect.Height / (owner._totalHigh - owner.OffsetLimit) + .5));

      // The inset is added after the proportional position because only the height was reduced,
      // without moving Y.
      y = sbRect.Y + (int)((double)owner.ScrollOffset * (sbRect.Height - h) / owner.OffsetLimit + .5) + arrowBorder;

      w = arrowItemEtc;
      // The vertical thumb sits 5 px in from the bar's left edge.
      x = sbRect.X + arrowBorder;
    }

    Brush brush = new SolidBrush(owner.SBThumbBorderColor);
    g.FillRectangle(brush, x, y, w, h);

    brush.Dispose();

    // Shrinking 1 px on every side leaves the first fill visible as a one-pixel border.
    x++;
    y++;
    w -= 2;
    h -= 2;

    brush = new SolidBrush(owner.SBThumbInnerColor);
    g.FillRectangle(brush, x, y, w, h);

    brush.Dispose();
  }

  #region win 11

  /// <summary>
  /// Windows 11 look. It fills the bar with the frame color, then draws a rounded border-colored
  /// strip spanning both arrows, inset by the theme frame. The thumb follows, then each arrow as a
  /// fill, a 1 px border path and a centered tinted image. All work is on local copies, so the
  /// layout rectangles stay unchanged.
  /// </summary>
  private void RenderWin11(Graphics g)
  {
    g.SmoothingMode = SmoothingMode.None;
    g.InterpolationMode = InterpolationMode.High;
    Rectangle sbRect = _itemsRect;
    Rectangle leftRect = _leftRect;
    Rectangle rightRect = _rightRect;
    bool bAppNet4 = _owner._appNet4;
    TintedArrowImages b;

    using(Brush back = new SolidBrush(Theme.Frame.FillColor))
    {
      g.FillRectangle(back, sbRect);
    }

    // Left/right button
    var c = Theme.Frame;
    var tile = Theme.Tile;
    if (bAppNet4)
    {
      // Horizontally the strip is inset by the frame's ContentPadding. The right arrow only loses
      // width, which pulls its right edge in.
      sbRect.Y += c.ContentPadding.Top;
      sbRect.Height -= c.ContentPadding.Height;
      leftRect.X += c.ContentPadding.Left;
      leftRect.Y += c.ContentPadding.Top;
      leftRect.Width -= c.ContentPadding.Left;
      leftRect.Height -= c.ContentPadding.Height;
      rightRect.Y += c.ContentPadding.Top;
      rightRect.Width -= c.ContentPadding.Right;
      rightRect.Height -= c.ContentPadding.Height;

      // The strip is rebuilt to run from the first arrow's start to the second arrow's end,
      // covering both arrows and the track.
      sbRect.X = leftRect.Left;
      sbRect.Width = rightRect.Right - leftRect.Left;
      if (sbRect.Width > 0)
      {
        using (Brush bit = new SolidBrush(c.BorderColor))
        {
          using (GraphicsPath gp = DrawUtil.CreatePath(FrameCorners, false, sbRect))
          {
            g.FillPath(bit, gp);
          }
        }
      }
    }
    else
    {
      // Vertically the frame's BorderThickness is used instead, trimming the sides of every part
      // and the outer ends of the two arrows.
      sbRect.X += c.BorderThickness.Left;
      sbRect.Width -= c.BorderThickness.Width;
      leftRect.X += c.BorderThickness.Left;
      leftRect.Y += c.BorderThickness.Top;
      leftRect.Width -= c.BorderThickness.Width;
      leftRect.Height -= c.BorderThickness.Top;
      rightRect.X += c.BorderThickness.Left;
      rightRect.Width -= c.BorderThickness.Width;
      rightRect.Height -= c.BorderThickness.Bottom;

      sbRect.Y = leftRect.Top;
      sbRect.Height = rightRect.Bottom - leftRect.Top;
      if (sbRect.Height > 0)
      {
        using (Brush bit = new SolidBrush(c.BorderColor))
        {
          using (GraphicsPath gp = DrawUtil.CreatePath(FrameCorners, false, sbRect))
          {
            g.FillPath(bit, gp);
          }
        }
      }
    }

    // Without a thumb, the arrow buttons are not drawn either in this look.
    if (!_thumbVisible)
      return;

    // Thumb
    Rectangle thumbRect = _thumbRect;
    // The thumb is thinned across the bar: by the tile Margin horizontally, by the tile Padding
    // vertically.
    if (bAppNet4)
    {
      thumbRect.Y += tile.Margin.Top;
      thumbRect.Height -= tile.Margin.Height;
    }
    else
    {
      thumbRect.X += tile.Padding.Left;
      thumbRect.Width -= tile.Padding.Width;
    }
    Color innerColor, borderColor;
    // Foreground fills the thumb and Background colors its 1 px border, for each of the hot,
    // pressed and normal states.
    if (_hotButton == ThumbState.Hot)
    {
      innerColor = tile.HoverColors.Foreground;
      borderColor = tile.HoverColors.Background;
    }
    else if (_hotButton == ThumbState.Pressed)
    {
      innerColor = tile.PressedColors.Foreground;
      borderColor = tile.PressedColors.Background;
    }
    else
    {
      innerColor = tile.NormalColors.Foreground;
      borderColor = tile.NormalColors.Background;
    }
    using (Brush backgrund = new SolidBrush(innerColor))
    {
      using (GraphicsPath gp = DrawUtil.CreatePath(ThumbCorners, false, thumbRect))
      {
        g.FillPath(backgrund, gp);
      }
    }
    using (Brush bit = new SolidBrush(borderColor))
    {
      using (GraphicsPath gp = DrawUtil.CreateBorderPath(ThumbCorners, false, thumbRect, 1))
      {
        g.FillPath(bit, gp);
      }
    }

    // Buttons
    if (bAppNet4)
    {
      b = GetWin11Style(ScrollPart.HorizontalLeftArrow);
      using (Brush backgrund = new SolidBrush(b.Foreground))
      {
        using (GraphicsPath gp = DrawUtil.CreatePath(FrameCorners, false, leftRect))
        {
          g.FillPath(backgrund, gp);
        }
      }
      using (Brush bit = new SolidBrush(b.Background))
      {
        using (GraphicsPath gp = DrawUtil.CreateBorderPath(FrameCorners, false, leftRect, 1))
        {
          g.FillPath(bit, gp);
        }
      }
      var size = b.Left.Size;
      // Images are centered in the button: a 20 px wide button with an 8 px image starts it 6 px
      // in.
      var p = new Point(leftRect.X + (leftRect.Width - size.Width) / 2, leftRect.Y + (leftRect.Height - size.Height) / 2);
      g.DrawImage(b.Left, p);

      b = GetWin11Style(ScrollPart.HorizontalRightArrow);
      using (Brush backgrund = new SolidBrush(b.Foreground))
      {
        using (GraphicsPath gp = DrawUtil.CreatePath(FrameCorners, false, rightRect))
        {
          g.FillPath(backgrund, gp);
        }
      }
      using (Brush bit = new SolidBrush(b.Background))
      {
        using (GraphicsPath gp = DrawUtil.CreateBorderPath(FrameCorners, false, rightRect, 1))
        {
          g.FillPath(bit, gp);
        }
      }
      size = b.Right.Size;
      p = new Point(rightRect.X + (rightRect.Width - size.Width) / 2, rightRect.Y + (rightRect.Height - size.Height) / 2);
      g.DrawImage(b.Right, p);
    }
    else
    {
      b = GetWin11Style(ScrollPart.VerticalUpArrow);
      using (Brush backgrund = new SolidBrush(b.Foreground))
      {
        using (GraphicsPath gp = DrawUtil.CreatePath(FrameCorners, false, leftRect))
        {
          g.FillPath(backgrund, gp);
        }
      }
      using (Brush bit = new SolidBrush(b.Background))
      {
        using (GraphicsPath gp = DrawUtil.CreateBorderPath(FrameCorners, false, leftRect, 1))
        {
          g.FillPath(bit, gp);
        }
      }
      var size = b.Up.Size;
      var p = new Point(leftRect.X + (leftRect.Width - size.Width) / 2, leftRect.Y + (leftRect.Height - size.Height) / 2);
      g.DrawImage(b.Up, p);

      b = GetWin11Style(ScrollPart.VerticalDownArrow);
      using (Brush backgrund = new SolidBrush(b.Foreground))
      {
        using (GraphicsPath gp = DrawUtil.CreatePath(FrameCorners, false, rightRect))
        {
          g.FillPath(backgrund, gp);
        }
      }
      using (Brush bit = new SolidBrush(b.Background))
      {
        using (GraphicsPath gp = DrawUtil.CreateBorderPath(FrameCorners, false, rightRect, 1))
        {
          g.FillPath(bit, gp);
        }
      }
      size = b.Down.Size;
      p = new Point(rightRect.X + (rightRect.Width - size.Width) / 2, rightRect.Y + (rightRect.Height - size.Height) / 2);
      g.DrawImage(b.Down, p);
    }
  }

  /// <summary>
  /// Picks the tinted arrow set. It is Normal when that arrow is not hot, Hotted when hot but not
  /// the part the owner recorded as pressed, and Pressed when both hold. Left and up share one flag
  /// and hit area; right and down share the other.
  /// </summary>
  private TintedArrowImages GetWin11Style(ScrollPart i)
  {
    if (i == ScrollPart.HorizontalLeftArrow || i == ScrollPart.VerticalUpArrow)
    {
      if (!_leftButtonHot)
        return Theme.Arrows.Normal;
      if (_owner._buttonPressed != ScrollHitArea.LeftArrow)
        return Theme.Arrows.Hotted;
      return Theme.Arrows.Pressed;
    }
    else
    {
      if (!_rightButtonHot)
        return Theme.Arrows.Normal;
      if (_owner._buttonPressed != ScrollHitArea.RightArrow)
        return Theme.Arrows.Hotted;
      return Theme.Arrows.Pressed;
    }
  }

  #endregion

  #region themes : images

  /// <summary>
  /// Bitmap look for ScrollBarStyle Default: stretched arrow images at both ends, SoftGray fill for
  /// the track on each side of the thumb, and a 1 px outlined thumb whose colors follow its hover
  /// and press state.
  /// </summary>
  private void RenderThemes(Graphics g)
  {
    Rectangle sbRect = _itemsRect;
    Rectangle leftRect = _leftRect;
    Rectangle rightRect = _rightRect;
    bool bAppNet4 = _owner._appNet4;

    // keep skin from changing the color when the control is disposing
    lock (TileResources.imageLock)
    {
      g.DrawImage(GetThemesScollImage(bAppNet4 ? ScrollPart.HorizontalLeftArrow : ScrollPart.VerticalUpArrow), leftRect.X, leftRect.Y, leftRect.Width, leftRect.Height);
      g.DrawImage(GetThemesScollImage(bAppNet4 ? ScrollPart.HorizontalRightArrow : ScrollPart.VerticalDownArrow), rightRect.X, rightRect.Y, rightRect.Width, rightRect.Height);
    }
    Brush brush = new SolidBrush(TileResources.SoftGrayColor);
    // With no thumb, the whole span between the arrows is one track segment. Zero or negative
    // spans are skipped.
    if (!_thumbVisible)
    {
      if (bAppNet4)
      {
        sbRect.X = leftRect.Right;
        sbRect.Width = rightRect.Left - leftRect.Right;
        if (sbRect.Width > 0)
          g.FillRectangle(brush, sbRect);
      }
      else
      {
        sbRect.Y = leftRect.Bottom;
        sbRect.Height = rightRect.Top - leftRect.Bottom;
        if (sbRect.Height > 0)
          g.FillRectangle(brush, sbRect);
      }
    }
    else
    {
      Rectangle thumbRect = _thumbRect;
      if (bAppNet4)
      {
        sbRect.X = leftRect.Right;
        sbRect.Width = thumbRect.Left - leftRect.Right;
        if (sbRect.Width > 0)
          g.FillRectangle(brush, sbRect);
        sbRect.X = thumbRect.Right;
        sbRect.Width = rightRect.Left - thumbRect.Right;
        if (sbRect.Width > 0)
          g.FillRectangle(brush, sbRect);
      }
      else
      {
        sbRect.Y = leftRect.Bottom;
        sbRect.Height = thumbRect.Top - leftRect.Bottom;
        if (sbRect.Height > 0)
          g.FillRectangle(brush, sbRect);
        sbRect.Y = thumbRect.Bottom;
        sbRect.Height = rightRect.Top - thumbRect.Bottom;
        if (sbRect.Height > 0)
          g.FillRectangle(brush, sbRect);
      }

      // Hot and pressed use fixed resource colors. The idle thumb uses the owner's SBThumb colors,
      // shared with RenderFade.
      Color borderColor, innerColor;
      if (_hotButton == ThumbState.Hot)
      {
        borderColor = TileResources.LightGrayColor;
        innerColor = TileResources.LightFrameColor;
      }
      else if (_hotButton == ThumbState.Pressed)
      {
        borderColor = TileResources.DarkOverlayColor;
        innerColor = TileResources.DarkShadeColor;
      }
      else
      {
        borderColor = _owner.SBThumbBorderColor;
        innerColor = _owner.SBThumbInnerColor;
      }
      // DrawRectangle covers width + 1 pixels, so shrinking by 1 keeps the outline inside the
      // thumb: a 17 × 40 thumb is outlined as 16 × 39.
      thumbRect.Width -= 1;
      thumbRect.Height -= 1;

      Pen pen = new Pen(borderColor);
      g.DrawRectangle(pen, thumbRect);
      pen.Dispose();

      // The inner fill starts 1 px in and loses another pixel, so it covers exactly the pixels
      // inside the outline (15 × 38 in the example).
      thumbRect.X += 1;
      thumbRect.Y += 1;
      thumbRect.Width -= 1;
      thumbRect.Height -= 1;

      Brush thumbBrush = new SolidBrush(innerColor);
      g.FillRectangle(thumbBrush, thumbRect);

      thumbBrush.Dispose();
    }
    brush.Dispose();
  }

  /// <summary>
  /// Same three-way choice as GetWin11Style, but returning the resource bitmaps; any other part,
  /// such as Thumb, gives null.
  /// </summary>
  private Image GetThemesScollImage(ScrollPart i)
  {
    switch (i)
    {
    case ScrollPart.HorizontalLeftArrow:
      if (!_leftButtonHot)
        return TileResources.ArrowLeftNormalImage;
      if (_owner._buttonPressed != ScrollHitArea.LeftArrow)
        return TileResources.ArrowLeftHotImage;
      return TileResources.ArrowLeftPressedImage;

    case ScrollPart.HorizontalRightArrow:
      if (!_rightButtonHot)
        return TileResources.ArrowRightNormalImage;
      if (_owner._buttonPressed != ScrollHitArea.RightArrow)
        return TileResources.ArrowRightHotImage;
      return TileResources.ArrowRightPressedImage;

    case ScrollPart.VerticalUpArrow:
      if (!_leftButtonHot)
        return TileResources.ArrowUpNormalImage;
      if (_owner._buttonPressed != ScrollHitArea.LeftArrow)
        return TileResources.ArrowUpHotImage;
      return TileResources.ArrowUpPressedImage;

    case ScrollPart.VerticalDownArrow:
      if (!_rightButtonHot)
        return TileResources.ArrowDownNormalImage;
      if (_owner._buttonPressed != ScrollHitArea.RightArrow)
        return TileResources.ArrowDownHotImage;
      return TileResources.ArrowDownPressedImage;
    }
    return null;
  }

  #endregion

  #region themes : visual styles

  /// <summary>
  /// Draws through the OS theme for the SCROLLBAR class on the Graphics' device context: arrow
  /// buttons, the track split around the thumb, and thumb plus gripper. The HDC is released in
  /// finally, so the Graphics is usable again even if a theme call throws.
  /// </summary>
  private void RenderVisualStyles(Graphics g)
  {
    Rectangle sbRect;
    Rectangle leftRect = _leftRect;
    Rectangle rightRect = _rightRect;
    IntPtr hdc = g.GetHdc();
    try
    {
      // Theme data is opened with no window handle on every paint and closed after all parts are
      // drawn.
      IntPtr theme = Win32.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
      Win32.RECT rc;
      if (_owner._appNet4)
      {
        rc = new Win32.RECT(leftRect);
        Win32.DrawThemeBackground(theme, hdc, SBP_ARROWBTN, GetThemeState(ScrollPart.HorizontalLeftArrow), ref rc, IntPtr.Zero);
        rc = new Win32.RECT(rightRect);
        Win32.DrawThemeBackground(theme, hdc, SBP_ARROWBTN, GetThemeState(ScrollPart.HorizontalRightArrow), ref rc, IntPtr.Zero);
        if (_thumbVisible)
        {
          // The lower track runs from the first arrow to the thumb and is skipped when the thumb
          // touches the arrow.
          sbRect = new Rectangle(leftRect.Right, leftRect.Top, _thumbRect.Left - leftRect.Right, leftRect.Height);
          if (sbRect.Width > 0)
          {
            rc = new Win32.RECT(sbRect);
            Win32.DrawThemeBackground(theme, hdc, SBP_LOWERTRACKHORZ, SCRBS_HOVER, ref rc, IntPtr.Zero);
          }
          int thumbState = GetThemeState(ScrollPart.Thumb);
          rc = new Win32.RECT(_thumbRect);
          Win32.DrawThemeBackground(theme, hdc, SBP_THUMBBTNHORZ, thumbState, ref rc, IntPtr.Zero);
          // The gripper is drawn into the same rectangle after the thumb, with the thumb's state.
          Win32.DrawThemeBackground(theme, hdc, SBP_GRIPPERHORZ, thumbState, ref rc, IntPtr.Zero);
          sbRect = new Rectangle(_thumbRect.Right, leftRect.Top, rightRect.Left - _thumbRect.Right, leftRect.Height);
          if (sbRect.Width > 0)
          {
            rc = new Win32.RECT(sbRect);
            Win32.DrawThemeBackground(theme, hdc, SBP_UPPERTRACKHORZ, SCRBS_HOVER, ref rc, IntPtr.Zero);
          }
        }
        else
        {
          rc = new Win32.RECT(new Rectangle(leftRect.Right, leftRect.Top, rightRect.Left - leftRect.Right, leftRect.Height));
          if (rc.Width > 0)
            Win32.DrawThemeBackground(theme, hdc, SBP_LOWERTRACKHORZ, SCRBS_HOVER, ref rc, IntPtr.Zero);
        }
      }
      else
      {
        rc = new Win32.RECT(leftRect);
        Win32.DrawThemeBackground(theme, hdc, SBP_ARROWBTN, GetThemeState(ScrollPart.VerticalUpArrow), ref rc, IntPtr.Zero);
        rc = new Win32.RECT(rightRect);
        Win32.DrawThemeBackground(theme, hdc, SBP_ARROWBTN, GetThemeState(ScrollPart.VerticalDownArrow), ref rc, IntPtr.Zero);
        if (_thumbVisible)
        {
          sbRect = new Rectangle(leftRect.Left, leftRect.Bottom, leftRect.Width, _thumbRect.Top - leftRect.Bottom);
          if (sbRect.Height > 0)
          {
            rc = new Win32.RECT(sbRect);
            Win32.DrawThemeBackground(theme, hdc, SBP_LOWERTRACKVERT, SCRBS_HOVER, ref rc, IntPtr.Zero);
          }
          int thumbState = GetThemeState(ScrollPart.Thumb);
          rc = new Win32.RECT(_thumbRect);
          Win32.DrawThemeBackground(theme, hdc, SBP_THUMBBTNVERT, thumbState, ref rc, IntPtr.Zero);
          Win32.DrawThemeBackground(theme, hdc, SBP_GRIPPERVERT, thumbState, ref rc, IntPtr.Zero);
          sbRect = new Rectangle(leftRect.Left, _thumbRect.Bottom, leftRect.Width, rightRect.Top - _thumbRect.Bottom);
          if (sbRect.Height > 0)
          {
            rc = new Win32.RECT(sbRect);
            Win32.DrawThemeBackground(theme, hdc, SBP_UPPERTRACKVERT, SCRBS_HOVER, ref rc, IntPtr.Zero);
          }
        }
        else
        {
          rc = new Win32.RECT(new Rectangle(leftRect.Left, leftRect.Bottom, leftRect.Width, rightRect.Top - leftRect.Bottom));
          if (rc.Height > 0)
            Win32.DrawThemeBackground(theme, hdc, SBP_LOWERTRACKVERT, SCRBS_HOVER, ref rc, IntPtr.Zero);
        }
      }
      Win32.CloseThemeData(theme);
    }
    finally
    {
      g.ReleaseHdc();
    }
  }

  /// <summary>
  /// Maps a part and the hover and press flags to a visual-style state id. An arrow not under the
  /// pointer uses its HOVER state rather than a normal one. Any part not listed returns 0.
  /// </summary>
  private int GetThemeState(ScrollPart part)
  {
    switch (part)
    {
    case ScrollPart.Thumb:
      if (_hotButton == ThumbState.Hot)
        return SCRBS_HOT;
      if (_hotButton == ThumbState.Pressed)
        return SCRBS_PRESSED;
      return SCRBS_HOVER;

    case ScrollPart.HorizontalLeftArrow:
      if (!_leftButtonHot)
        return ABS_LEFTHOVER;
      if (_owner._buttonPressed != ScrollHitArea.LeftArrow)
        return ABS_LEFTHOT;
      return ABS_LEFTPRESSED;

    case ScrollPart.HorizontalRightArrow:
      if (!_rightButtonHot)
        return ABS_RIGHTHOVER;
      if (_owner._buttonPressed != ScrollHitArea.RightArrow)
        return ABS_RIGHTHOT;
      return ABS_RIGHTPRESSED;

    case ScrollPart.VerticalUpArrow:
      if (!_leftButtonHot)
        return ABS_UPHOVER;
      if (_owner._buttonPressed != ScrollHitArea.LeftArrow)
        return ABS_UPHOT;
      return ABS_UPPRESSED;

    case ScrollPart.VerticalDownArrow:
      if (!_rightButtonHot)
        return ABS_DOWNHOVER;
      if (_owner._buttonPressed != ScrollHitArea.RightArrow)
        return ABS_DOWNHOT;
      return ABS_DOWNPRESSED;
    }
    return 0;
  }

  #endregion

  #region classic

  /// <summary>
  /// Windows classic look, without visual styles
  /// </summary>
  /// <param name="g"></param>
  private void RenderClassic(Graphics g)
  {
    // The whole span between the arrows is filled and the thumb is drawn over it afterwards, so no
    // split around the thumb is needed.
    Rectangle sbRect = _itemsRect;
    Rectangle leftRect = _leftRect;
    Rectangle rightRect = _rightRect;

    Brush brush = new SolidBrush(TileResources.DisabledGrayColor);
    bool bAppNet4 = _owner._appNet4;
    if (bAppNet4)
    {
      sbRect.X = leftRect.Right;
      sbRect.Width = rightRect.Left - leftRect.Right;
      if (sbRect.Width > 0)
        g.FillRectangle(brush, sbRect);
    }
    else
    {
      sbRect.Y = leftRect.Bottom;
      sbRect.Height = rightRect.Top - leftRect.Bottom;
      if (sbRect.Height > 0)
        g.FillRectangle(brush, sbRect);
    }
    brush.Dispose();

    // Arrow buttons ignore hover here; GetButtonState only distinguishes flat and pushed.
    if (bAppNet4)
    {
      ControlPaint.DrawScrollButton(g, leftRect, ScrollButton.Left, GetButtonState(ScrollPart.HorizontalLeftArrow));
      ControlPaint.DrawScrollButton(g, rightRect, ScrollButton.Right, GetButtonState(ScrollPart.HorizontalRightArrow));
    }
    else
    {
      ControlPaint.DrawScrollButton(g, leftRect, ScrollButton.Up, GetButtonState(ScrollPart.VerticalUpArrow));
      ControlPaint.DrawScrollButton(g, rightRect, ScrollButton.Down, GetButtonState(ScrollPart.VerticalDownArrow));
    }

    if (_thumbVisible)
      ControlPaint.DrawButton(g, _thumbRect, GetButtonState(ScrollPart.Thumb));
  }

  /// <summary>
  /// Classic button state. An arrow is pushed whenever the owner's _buttonPressed names its side,
  /// even after the pointer leaves it, and the thumb is pushed only while dragged. Any other part
  /// is Inactive.
  /// </summary>
  private ButtonState GetButtonState(ScrollPart b)
  {
    switch (b)
    {
      case ScrollPart.Thumb:
        return _hotButton != ThumbState.Pressed ? ButtonState.Flat : ButtonState.Pushed;

      case ScrollPart.HorizontalLeftArrow:
      case ScrollPart.VerticalUpArrow:
        return _owner._buttonPressed != ScrollHitArea.LeftArrow ? ButtonState.Flat : ButtonState.Pushed;

      case ScrollPart.HorizontalRightArrow:
      case ScrollPart.VerticalDownArrow:
        return _owner._buttonPressed != ScrollHitArea.RightArrow ? ButtonState.Flat : ButtonState.Pushed;
    }
    return ButtonState.Inactive;
  }

  #endregion

  #endregion

  #region private : User interaction

  /// <summary>
  /// The two track areas lie between an arrow and the thumb and come from the current _thumbRect,
  /// which is Rectangle.Empty when there is no thumb. Unlisted areas give Rectangle.Empty.
  /// </summary>
  internal Rectangle GetPartRect(ScrollHitArea area)
  {
    switch (area)
    {
      case ScrollHitArea.LeftArrow:
        return _leftRect;

      case ScrollHitArea.RightArrow:
        return _rightRect;

      case ScrollHitArea.LeftTrack:
        if (_owner._appNet4)
          return new Rectangle(_leftRect.Right, _leftRect.Top, _thumbRect.Left - _leftRect.Right, _leftRect.Height);
        return new Rectangle(_leftRect.Left, _leftRect.Bottom, _leftRect.Width, _thumbRect.Top - _leftRect.Bottom);

      case ScrollHitArea.RightTrack:
        if (_owner._appNet4)
          return new Rectangle(_thumbRect.Right, _rightRect.Top, _rightRect.Left - _thumbRect.Right, _rightRect.Height);
        return new Rectangle(_rightRect.Left, _thumbRect.Bottom, _rightRect.Width, _rightRect.Top - _thumbRect.Bottom);
    }
    return Rectangle.Empty;
  }

  /// <summary>
  /// Handles a left press inside the bar and returns true when it is consumed. Arrows start
  /// repeated scrolling by one cell plus spacing, track clicks by _scrollableArea or _totalHigh,
  /// and a thumb press begins a drag. Arrow and track presses also record the pressed part through
  /// ScrollOnMouseDown.
  /// </summary>
  internal bool HandleMouseDown(MouseEventArgs e)
  {
    Point pt = e.Location;

    if (e.Button == MouseButtons.Left && _itemsRect.Contains(pt))
    {
      C1TileControl owner = _owner;
      Rectangle leftRect = _leftRect;
      Rectangle rightRect = _rightRect;
      int delta = 0;
      bool bAppNet4 = owner._appNet4;
      if (leftRect.Contains(pt))
      {
        // The first arrow gets a positive step: CellSpacing 10 and CellWidth 120 give 130. A
        // mirrored horizontal bar flips the sign because its thumb is measured from the right end.
        delta = owner.CellSpacing + (bAppNet4 ? owner.CellWidth : owner.CellHeight);
        if (bAppNet4 && owner._mirro)
          delta = -delta;
        owner.StartScrolling(delta, 600000L);
        owner.ScrollOnMouseDown(delta, ScrollHitArea.LeftArrow);
        // The image, Windows 11 and visual-style renderers show an arrow pressed only when this
        // hot flag and _buttonPressed agree.
        _leftButtonHot = true;
        _mouseCaptured = true;
        owner.UpdateArea();
        return true;
      }
      else if (rightRect.Contains(pt))
      {
        delta = owner.CellSpacing + (bAppNet4 ? owner.CellWidth : owner.CellHeight);
        // The second arrow gets the negative step, except on a mirrored horizontal bar, where the
        // signs swap.
        if (!bAppNet4 || !owner._mirro)
          delta = -delta;
        owner.StartScrolling(delta, 600000L);
        owner.ScrollOnMouseDown(delta, ScrollHitArea.RightArrow);
        _rightButtonHot = true;
        _mouseCaptured = true;
        owner.UpdateArea();
        return true;
      }
      else if (_thumbVisible)
      {
        var thumbRect = _thumbRect;
        if (thumbRect.Contains(pt))
        {
          // Thumb drags do not start timed scrolling; HandleMouseMove moves the offset from these
          // saved values.
          _hotButton = ThumbState.Pressed;
          _dragPosition = pt;
          _dragStart = owner.ScrollOffset;
          _mouseCaptured = true;
          return true;
        }

        // click on part of scrollbox that's not thumb
        ScrollHitArea buttonType = ScrollHitArea.None;
        if (bAppNet4)
        {
          // The track before the thumb scrolls by +_scrollableArea and the track after it by
          // −_scrollableArea; a mirrored bar negates both below.
          var upperRect = new Rectangle(leftRect.Right, leftRect.Top, thumbRect.Left - leftRect.Right, leftRect.Height);
          if (upperRect.Contains(pt))
          {
            buttonType = ScrollHitArea.LeftTrack;
            delta = owner._scrollableArea;
          }
          else
          {
            var lowerRect = new Rectangle(thumbRect.Right, leftRect.Top, rightRect.Left - thumbRect.Right, leftRect.Height);
            if (lowerRect.Contains(pt))
            {
              buttonType = ScrollHitArea.RightTrack;
              delta = -owner._scrollableArea;
            }
          }
          if (owner._mirro)
            delta = -delta;
        }
        else
        {
          var upperRect = new Rectangle(leftRect.Left, leftRect.Bottom, leftRect.Width, thumbRect.Top - leftRect.Bottom);
          if (upperRect.Contains(pt))
          {
            buttonType = ScrollHitArea.LeftTrack;
            delta = owner._totalHigh;
          }
          else
          {
            var lowerRect = new Rectangle(leftRect.Left, thumbRect.Bottom, leftRect.Width, rightRect.Top - thumbRect.Bottom);
            if (lowerRect.Contains(pt))
            {
              buttonType = ScrollHitArea.RightTrack;
              delta = -owner._totalHigh;
            }
          }
        }
        // A point on the bar that misses both arrows, the thumb and both track segments leaves
        // buttonType None and falls through to return false.
        if (buttonType != ScrollHitArea.None)
        {
          owner.StartScrolling(delta, 2000000L);
          owner.ScrollOnMouseDown(delta, buttonType);
          _mouseCaptured = true;
          owner.UpdateArea();
          return true;
        }
      }
      else
      {
        // With no thumb, a press on the empty track is still consumed, and the Pressed state makes
        // the next mouse up call StopScrolling.
        _hotButton = ThumbState.Pressed;
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Ends any press started in HandleMouseDown. Track presses stop without a hover refresh. Arrow
  /// and thumb presses recompute hover at the release point, which moves the thumb from Pressed to
  /// Hot or None, and then repaint.
  /// </summary>
  internal bool HandleMouseUp(MouseEventArgs e)
  {
    if (e.Button == MouseButtons.Left)
    {
      var scroll = _owner._buttonPressed;
      if (scroll != ScrollHitArea.None || _hotButton == ThumbState.Pressed)
      {
        _owner.StopScrolling();
        if (scroll != ScrollHitArea.LeftTrack && scroll != ScrollHitArea.RightTrack)
        {
          UpdateHottedButton(e.Location);
          _owner.UpdateArea();
        }
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Without buttons, only the hover flags change. With the left button held on an arrow, that
  /// arrow's hot flag follows whether the pointer is still over it. During a thumb drag, the pixel
  /// distance from the press point is converted to offset units; track presses need nothing here.
  /// </summary>
  internal void HandleMouseMove(MouseEventArgs e)
  {
    if (e.Button == MouseButtons.None)
    {
      if (UpdateHottedButton(e.Location))
        _owner.UpdateArea();
    }
    else if (e.Button == MouseButtons.Left)
    {
      var scroll = _owner._buttonPressed;
      if (scroll == ScrollHitArea.LeftArrow)
      {
        // Hot left button in scroll
        bool hot = _leftRect.Contains(e.Location);
        if (hot != _leftButtonHot)
        {
          _leftButtonHot = hot;
          _owner.UpdateArea();
        }
        return;
      }
      else if (scroll == ScrollHitArea.RightArrow)
      {
        // hot right button in scroll
        bool hot = _rightRect.Contains(e.Location);
        if (hot != _rightButtonHot)
        {
          _rightButtonHot = hot;
          _owner.UpdateArea();
        }
        return;
      }
      else if (_thumbVisible)
      {
        int delta;
        if (_hotButton == ThumbState.Pressed)
        {
          C1TileControl owner = _owner;
          // thumb being dragged
          if (owner._appNet4)
          {
            delta = e.Location.X - _dragPosition.X;
            // Mirrored, moving right goes back toward the start, so the distance is negated.
            if (owner._mirro)
              delta = -delta;
            int x = _leftRect.Width;
            x = _itemsRect.Width - x - x - _thumbRect.Width;
            // Pixels scale by OffsetLimit over the free track length: free length 200, OffsetLimit
            // −1200 and a 50 px drag give _dragStart − 300.
            owner.ScrollOffset = _dragStart + (int)((double)delta * owner.OffsetLimit / x);
          }
          else
          {
            delta = e.Location.Y - _dragPosition.Y;
            int y = _leftRect.Height;
            y = _itemsRect.Height - y - y - _thumbRect.Height;
            owner.ScrollOffset = _dragStart + (int)((double)delta * owner.OffsetLimit / y);
          }
        }
      }
    }
  }

  /// <summary>
  /// Hot button in scroll.
  /// </summary>
  /// <returns>Return true if state changed</returns>
  internal bool UpdateHoverState()
  {
    // Skipped while any mouse button is down, so a press in progress keeps its hot and pressed
    // flags. The screen cursor is converted into the owner's client coordinates.
    return Control.MouseButtons == MouseButtons.None && UpdateHottedButton(_owner.PointToClient(Control.MousePosition));
  }

  /// <summary>
  /// Recomputes the arrow and thumb hover flags for a client point and returns whether any changed,
  /// so callers repaint only then.
  /// </summary>
  private bool UpdateHottedButton(Point pt)
  {
    bool hotLeftButton = false;
    bool hotRightButton = false;
    ThumbState newHotButton = ThumbState.None;

    // As a side effect, _mouseCaptured becomes true only while the point lies inside the bar.
    _mouseCaptured = _itemsRect.Contains(pt); 
    if (_leftRect.Contains(pt))
      hotLeftButton = true;

    if (_rightRect.Contains(pt))
      hotRightButton = true;

    // An empty _thumbRect contains no point, so this method never marks a hidden thumb hot. This
    // check also replaces a Pressed state with Hot or None.
    if (_thumbRect.Contains(pt))
      newHotButton = ThumbState.Hot;
    
    if (hotLeftButton != _leftButtonHot || hotRightButton != _rightButtonHot || newHotButton != _hotButton)
    {
      _leftButtonHot = hotLeftButton;
      _rightButtonHot = hotRightButton;
      _hotButton = newHotButton;
      return true;
    }
    return false;
  }

  #endregion

  #region ** types

  /// <summary>
  /// Drawable parts. The arrow values share _leftRect/_rightRect and their hot flags, left with up
  /// and right with down.
  /// </summary>
  private enum ScrollPart
  {
    HorizontalLeftArrow,
    HorizontalRightArrow,
    VerticalUpArrow,
    VerticalDownArrow,
    Thumb
  }

  /// <summary>
  /// State of the thumb alone, stored in _hotButton.
  /// </summary>
  private enum ThumbState
  {
    None,
    Hot,
    Pressed
  }

  #endregion
}
