/*
 * Draws and drives a custom scroll bar for a C1TileControl. CalculateLayout splits the padded
 * client area into the bar bounds, near and far arrow rectangles and a thumb sized from the
 * viewport-to-content ratio. PositionThumb then places the thumb from ScrollOffset and
 * OffsetLimit. Paint picks one of four renderers from the dragging flag and ScrollBarStyle. The
 * mouse handlers turn presses, drags and hovering into calls on the owner or into ScrollOffset
 * changes. The rectangles, active flags and thumb state are shared by layout, painting and input,
 * so painting and hit testing always use the last layout that ran.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Tile
{
	internal class TileScrollBar
	{

		private enum ScrollElement
		{
            LeftArrow,
            RightArrow,
            UpArrow,
            DownArrow,
            Thumb
		}

		private enum ThumbState
		{
            Normal,
            Hot,
            Pressed
		}

		private C1TileControl owner;
		private Rectangle bounds; /* total bounds                                     */
		private Rectangle nearButton; /* near up/left scroll button                   */
		private Rectangle farButton; /* far down/right scroll button                  */
		private Rectangle thumb; /* thumb                                            */
		private ThumbState thumbState; /* state of the thumb                        */
		private Point dragStart; /* cursor coordinates (in dragging)                 */
		private int dragStartOffset; /* scroll offset value (when started dragging) */
		private bool nearButtonActive; /* near button is hot or pressed             */
		private bool farButtonActive; /* far button is hot or pressed               */
		/// <summary>
		/// Only changed through SetHidden and cleared by Reset when OffsetLimit is not negative; it
		/// is read only through IsHidden.
		/// </summary>
		private bool hidden;
		/// <summary>
		/// Set from outside through SetDragging; while it is true, Paint draws only the thin thumb.
		/// </summary>
		private bool dragging;
		private bool thumbVisible; /* thumb is visible                              */
		/// <summary>
		/// Set true when a press starts on an arrow, the thumb or a page area, and overwritten by
		/// every UpdateHover call with whether the pointer lies inside the bar bounds.
		/// </summary>
		private bool capturing;

		internal TileScrollBar(C1TileControl control)
		{
			owner = control;
		}

		internal Rectangle GetTrackRect()
		{
			return bounds;
		}

		internal bool IsThumbVisible()
		{
			return thumbVisible;
		}

		internal bool IsHidden()
		{
			return hidden;
		}

		internal void SetHidden(bool value)
		{
			hidden = value;
		}

		internal bool IsDragging()
		{
			return dragging;
		}

		internal void SetDragging(bool value)
		{
			dragging = value;
		}

		internal bool IsCapturing()
		{
			return capturing;
		}

		/// <summary>
		/// Thumb visibility is cleared first. A negative OffsetLimit makes ViewportWidth/Height -
		/// OffsetLimit larger than the viewport, so the layout is recomputed and hidden is left
		/// unchanged. Otherwise the bar is only unhidden, and the old rectangles stay as they are.
		/// </summary>
		internal void Reset()
		{
			thumbVisible = false;
			if (owner.OffsetLimit < 0)
			{
				this.CalculateLayout();
				return;
			}
			hidden = false;
		}

		//
		//  Recalculates the scroll bar layout.
		//
		private void CalculateLayout()
		{
			C1TileControl control = owner;
			Rectangle rect = control.ClientRectangle;
			Padding padding = TileHelpers.a(control.Padding, control.Rtl);
			bool scaled = control.ScrollBarStyle == ScrollBarStyle.Default;

			int barSize, arrowSize, minThumb;
			if (control.Horizontal)
			{
				// Bar thickness comes from TileHelpers.a(17) in the Default style and from the
				// system metric otherwise; the arrow length below follows the same pattern.
				barSize = (scaled ? TileHelpers.a(17) : SystemInformation.HorizontalScrollBarHeight);
				rect.Y = rect.Bottom - barSize;
				rect.Height = barSize;
				rect.X += padding.Left;
				rect.Width -= padding.Horizontal;
				// If the bottom padding is thicker than the bar, the bar is lifted so its top sits
				// padding.Bottom above the client bottom. For example, with Bottom 300, bar 17 and
				// padding 40, Y = 283 - 23 = 260.
				if (padding.Bottom > barSize)
				{
					rect.Y -= padding.Bottom - barSize;
				}
				bounds = rect;

				arrowSize = (scaled ? TileHelpers.a(20) : SystemInformation.HorizontalScrollBarArrowWidth);
				// When two arrows don't fit, each gets half the length. For example, width 30 with
				// arrows of 20 gives 15 each and a zero-length track, which then fails the
				// minimum-thumb test.
				if (arrowSize + arrowSize > rect.Width)
				{
					arrowSize = rect.Width / 2;
				}
				nearButton = new Rectangle(rect.X, rect.Y, arrowSize, rect.Height);
				farButton = new Rectangle(rect.Right - arrowSize, rect.Y, arrowSize, rect.Height);
				rect.X += arrowSize;
				rect.Width -= arrowSize + arrowSize;

				minThumb = SystemInformation.HorizontalScrollBarThumbWidth;
				if (rect.Width >= minThumb)
				{
					// The thumb length is the track length scaled by viewport / (viewport -
					// OffsetLimit), rounded and never below the system minimum. For example,
					// viewport 400, OffsetLimit -600 and track 300 give 400*300/1000 = 120.
					rect.Width = Math.Max(minThumb, (int)((double)control.ViewportWidth * (double)rect.Width / (control.ViewportWidth - control.OffsetLimit) + 0.5));
					thumb = rect;
					thumbVisible = true;
					this.PositionThumb();
					return;
				}
				// A track shorter than the minimum thumb gets no thumb. Both exits end in a hover
				// refresh (PositionThumb calls RefreshHover too), so the active flags follow the
				// new rectangles.
				thumb = Rectangle.Empty;
				this.RefreshHover();
				return;
			}

			int barWidth = (scaled ? TileHelpers.a(17) : SystemInformation.VerticalScrollBarWidth);
			// The vertical bar sits at the right edge and moves left when the right padding is
			// wider than the bar. Under Rtl it stays at the client's left X unless the left
			// padding is wider; in that case it ends exactly at padding.Left.
			if (!control.Rtl)
			{
				rect.X = rect.Right - barWidth;
				if (padding.Right > barWidth)
				{
					rect.X -= padding.Right - barWidth;
				}
			}
			else if (padding.Left > barWidth)
			{
				rect.X = padding.Left - barWidth;
			}
			rect.Width = barWidth;
			rect.Y += padding.Top;
			rect.Height -= padding.Vertical;
			bounds = rect;

			int arrowHeight = (scaled ? TileHelpers.a(20) : SystemInformation.VerticalScrollBarArrowHeight);
			if (arrowHeight + arrowHeight > rect.Height)
			{
				arrowHeight = rect.Height / 2;
			}
			nearButton = new Rectangle(rect.X, rect.Y, rect.Width, arrowHeight);
			farButton = new Rectangle(rect.X, rect.Bottom - arrowHeight, rect.Width, arrowHeight);
			rect.Y += arrowHeight;
			rect.Height -= arrowHeight + arrowHeight;

			int minThumbHeight = SystemInformation.VerticalScrollBarThumbHeight;
			if (rect.Height >= minThumbHeight)
			{
				rect.Height = Math.Max(minThumbHeight, (int)((double)control.ViewportHeight * (double)rect.Height / (control.ViewportHeight - control.OffsetLimit) + 0.5));
				thumb = rect;
				thumbVisible = true;
				this.PositionThumb();
				return;
			}
			thumb = Rectangle.Empty;
			this.RefreshHover();
		}

		//
		//  Updates the thumb location based on the scroll offset.
		//
		internal void PositionThumb()
		{
			C1TileControl control = owner;
			Rectangle track = bounds;
			if (control.Horizontal)
			{
				int arrowWidth = nearButton.Width;
				// The thumb travels over the track minus both arrows and its own length, in
				// proportion to ScrollOffset / OffsetLimit. For example, track 340, arrows 20 and
				// thumb 120 leave 180 px, and ScrollOffset -300 with OffsetLimit -600 gives 90.
				// Under Rtl the same distance is measured from the right end.
				int offset = (int)((double)control.ScrollOffset * (double)(track.Width - arrowWidth - arrowWidth - thumb.Width) / control.OffsetLimit + 0.5);
				if (!control.Rtl)
				{
					thumb.X = track.X + arrowWidth + offset;
				}
				else
				{
					thumb.X = track.Right - arrowWidth - offset - thumb.Width;
				}
			}
			else
			{
				int arrowHeight = nearButton.Height;
				// The vertical thumb is not mirrored under Rtl.
				thumb.Y = track.Y + arrowHeight + (int)((double)control.ScrollOffset * (double)(track.Height - arrowHeight - arrowHeight - thumb.Height) / control.OffsetLimit + 0.5);
			}
			this.RefreshHover();
		}

		//
		//  Paints the scroll bar.
		//
		internal void Paint(Graphics g)
		{
			// Precedence: dragging draws only the thin indicator, then comes the Default style,
			// then the themed renderer when TileHelpers.b() returns true, and otherwise the
			// ControlPaint fallback.
			if (dragging)
			{
				this.PaintThin(g);
				return;
			}
			if (owner.ScrollBarStyle == ScrollBarStyle.Default)
			{
				this.PaintDefault(g);
				return;
			}
			if (TileHelpers.b())
			{
				this.PaintThemed(g);
				return;
			}
			this.PaintLegacy(g);
		}

		//
		//  Paints a thin thumb without buttons.
		//
		private void PaintThin(Graphics g)
		{
			C1TileControl control = owner;
			Rectangle track = bounds;

			int x, y, width, height;
			int thickness = TileHelpers.a(4);
			int margin = TileHelpers.a(5);
			int margins = margin * 2;
			if (control.Horizontal)
			{
				// If the track cannot hold both margins plus the thickness, nothing is drawn.
				if (track.Width < margins + thickness)
				{
					return;
				}
				track.Width -= margins;
				track.X += margin;

				// The length uses the same viewport ratio as CalculateLayout, but over the track
				// minus margins, with the thickness as its minimum and no space kept for arrows.
				width = Math.Max(thickness, (int)((double)control.ViewportWidth * (double)track.Width / (control.ViewportWidth - control.OffsetLimit) + 0.5));
				int offset = (int)((double)control.ScrollOffset * (double)(track.Width - width) / control.OffsetLimit + 0.5);
				if (!control.Rtl)
				{
					x = track.X + offset;
				}
				else
				{
					x = track.Right - offset - width;
				}
				height = thickness;
				y = track.Bottom - margin - thickness;
			}
			else
			{
				if (track.Height < margins + thickness)
				{
					return;
				}
				// Vertically only the height is shortened; the top margin is added to y instead of
				// moving the track.
				track.Height -= margins;

				height = Math.Max(thickness, (int)((double)control.ViewportHeight * (double)track.Height / (control.ViewportHeight - control.OffsetLimit) + 0.5));
				y = track.Y + (int)((double)control.ScrollOffset * (double)(track.Height - height) / control.OffsetLimit + 0.5) + margin;
				width = thickness;
				x = track.X + margin;
			}
			Brush brush;
			brush = new SolidBrush(control.SBThumbBorderColor);
			g.FillRectangle(brush, x, y, width, height);
			brush.Dispose();

			// The inner fill is inset one pixel on every side, so a thickness of 4 leaves a
			// 2-pixel core inside the border colour.
			x += 1;
			y += 1;
			width -= 2;
			height -= 2;
			brush = new SolidBrush(control.SBThumbInnerColor);
			g.FillRectangle(brush, x, y, width, height);
			brush.Dispose();
		}

		//
		//  Paints canvas as ScrollBarStyle.Default.
		//
		private void PaintDefault(Graphics g)
		{
			Rectangle rect = bounds;
			Rectangle near = nearButton;
			Rectangle far = farButton;
			bool horizontal = owner.Horizontal;
			lock (ScrollBarResources.al)
			{
				if (horizontal)
				{
					g.DrawImage(this.GetDefaultImage(ScrollElement.LeftArrow), near.X, near.Y, near.Width, near.Height);
					g.DrawImage(this.GetDefaultImage(ScrollElement.RightArrow), far.X, far.Y, far.Width, far.Height);
				}
				else
				{
					g.DrawImage(this.GetDefaultImage(ScrollElement.UpArrow), near.X, near.Y, near.Width, near.Height);
					g.DrawImage(this.GetDefaultImage(ScrollElement.DownArrow), far.X, far.Y, far.Width, far.Height);
				}
			}
			Brush trackBrush = new SolidBrush(ScrollBarResources.s);
			// Without a thumb, the whole gap between the arrows is filled. With one, only the gaps
			// on either side of the thumb are filled, and each fill is skipped when its length is
			// zero or negative.
			if (!thumbVisible)
			{
				if (horizontal)
				{
					rect.X = near.Right;
					rect.Width = far.Left - near.Right;
					if (rect.Width > 0)
					{
						g.FillRectangle(trackBrush, rect);
					}
				}
				else
				{
					rect.Y = near.Bottom;
					rect.Height = far.Top - near.Bottom;
					if (rect.Height > 0)
					{
						g.FillRectangle(trackBrush, rect);
					}
				}
			}
			else
			{
				Rectangle thumbRect = thumb;
				if (horizontal)
				{
					rect.X = near.Right;
					rect.Width = thumbRect.Left - near.Right;
					if (rect.Width > 0)
					{
						g.FillRectangle(trackBrush, rect);
					}
					rect.X = thumbRect.Right;
					rect.Width = far.Left - thumbRect.Right;
					if (rect.Width > 0)
					{
						g.FillRectangle(trackBrush, rect);
					}
				}
				else
				{
					rect.Y = near.Bottom;
					rect.Height = thumbRect.Top - near.Bottom;
					if (rect.Height > 0)
					{
						g.FillRectangle(trackBrush, rect);
					}
					rect.Y = thumbRect.Bottom;
					rect.Height = far.Top - thumbRect.Bottom;
					if (rect.Height > 0)
					{
						g.FillRectangle(trackBrush, rect);
					}
				}
				Color borderColor;
				Color innerColor;
				// Hot and Pressed use fixed resource colours; the normal state uses the owner's
				// thumb colours, which PaintThin also uses.
				if (thumbState == ThumbState.Hot)
				{
					borderColor = ScrollBarResources.v;
					innerColor = ScrollBarResources.w;
				}
				else if (thumbState == ThumbState.Pressed)
				{
					borderColor = ScrollBarResources.t;
					innerColor = ScrollBarResources.u;
				}
				else
				{
					borderColor = owner.SBThumbBorderColor;
					innerColor = owner.SBThumbInnerColor;
				}
				// DrawRectangle covers one pixel more than the width and height, so both are
				// reduced first to keep the outline inside the thumb. The fill is then moved in by
				// one pixel and shrunk by one more, so it covers exactly the interior.
				thumbRect.Width -= 1;
				thumbRect.Height -= 1;
				Pen pen = new Pen(borderColor);
				g.DrawRectangle(pen, thumbRect);
				pen.Dispose();
				thumbRect.X += 1;
				thumbRect.Y += 1;
				thumbRect.Width -= 1;
				thumbRect.Height -= 1;
				Brush innerBrush = new SolidBrush(innerColor);
				g.FillRectangle(innerBrush, thumbRect);
				innerBrush.Dispose();
			}
			trackBrush.Dispose();
		}

		private Image GetDefaultImage(ScrollElement element)
		{
			// Each arrow has three images. One is used when its active flag is off. When the flag
			// is on, the choice depends on whether the owner's AutoScrollPart equals that button's
			// part: b for the near button, e for the far one, as GetPartRect maps them.
			switch (element)
			{
			case ScrollElement.LeftArrow:
				if (!nearButtonActive)
				{
					return ScrollBarResources.ad;
				}
				if (owner.AutoScrollPart != AutoScrollPart.b)
				{
					return ScrollBarResources.ac;
				}
				return ScrollBarResources.ae;
			case ScrollElement.RightArrow:
				if (!farButtonActive)
				{
					return ScrollBarResources.ag;
				}
				if (owner.AutoScrollPart != AutoScrollPart.e)
				{
					return ScrollBarResources.af;
				}
				return ScrollBarResources.ah;
			case ScrollElement.UpArrow:
				if (!nearButtonActive)
				{
					return ScrollBarResources.aj;
				}
				if (owner.AutoScrollPart != AutoScrollPart.b)
				{
					return ScrollBarResources.ai;
				}
				return ScrollBarResources.ak;
			case ScrollElement.DownArrow:
				if (!farButtonActive)
				{
					return ScrollBarResources.aa;
				}
				if (owner.AutoScrollPart != AutoScrollPart.e)
				{
					return ScrollBarResources.z;
				}
				return ScrollBarResources.ab;
			default:
				// The thumb has no image; PaintDefault draws it with a pen and a brush.
				return null;
			}
		}

		//
		//  Paints canvas using visual styles.
		//
		private void PaintThemed(Graphics g)
        {
            Rectangle far = farButton;
            IntPtr hdc;
            // The device context is released in finally, because the Graphics cannot be used again
            // while its HDC is held.
            hdc = g.GetHdc();
            try
            {
                // Theme data is opened without a window handle. The segments follow PaintDefault's
                // layout: arrows first, then the track pieces on either side of the thumb, and the
                // thumb itself.
                IntPtr theme = NativeMethods2.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
                NativeMethods.NativeRect rc;
                if (owner.Horizontal)
                {
                    rc = new NativeMethods.NativeRect(nearButton);
                    NativeMethods2.DrawThemeBackground(theme, hdc, 1, this.GetThemeState(ScrollElement.LeftArrow), ref rc, IntPtr.Zero);
                    rc = new NativeMethods.NativeRect(far);
                    NativeMethods2.DrawThemeBackground(theme, hdc, 1, this.GetThemeState(ScrollElement.RightArrow), ref rc, IntPtr.Zero);
                    if (thumbVisible)
                    {
                        Rectangle part = new Rectangle(nearButton.Right, nearButton.Top, thumb.Left - nearButton.Right, nearButton.Height);
                        if (part.Width > 0)
                        {
                            rc = new NativeMethods.NativeRect(part);
                            NativeMethods2.DrawThemeBackground(theme, hdc, 4, 5, ref rc, IntPtr.Zero);
                        }
                        int state = this.GetThemeState(ScrollElement.Thumb);
                        rc = new NativeMethods.NativeRect(thumb);
                        // The thumb rectangle is drawn twice, with two different part ids and the
                        // same state.
                        NativeMethods2.DrawThemeBackground(theme, hdc, 2, state, ref rc, IntPtr.Zero);
                        NativeMethods2.DrawThemeBackground(theme, hdc, 8, state, ref rc, IntPtr.Zero);
                        part = new Rectangle(thumb.Right, nearButton.Top, far.Left - thumb.Right, nearButton.Height);
                        if (part.Width > 0)
                        {
                            rc = new NativeMethods.NativeRect(part);
                            NativeMethods2.DrawThemeBackground(theme, hdc, 5, 5, ref rc, IntPtr.Zero);
                        }
                    }
                    else
                    {
                        rc = new NativeMethods.NativeRect(new Rectangle(nearButton.Right, nearButton.Top, far.Left - nearButton.Right, nearButton.Height));
                        if (rc.GetWidth() > 0)
                        {
                            NativeMethods2.DrawThemeBackground(theme, hdc, 4, 5, ref rc, IntPtr.Zero);
                        }
                    }
                }
                else
                {
                    rc = new NativeMethods.NativeRect(nearButton);
                    NativeMethods2.DrawThemeBackground(theme, hdc, 1, this.GetThemeState(ScrollElement.UpArrow), ref rc, IntPtr.Zero);
                    rc = new NativeMethods.NativeRect(far);
                    NativeMethods2.DrawThemeBackground(theme, hdc, 1, this.GetThemeState(ScrollElement.DownArrow), ref rc, IntPtr.Zero);
                    if (thumbVisible)
                    {
                        Rectangle part = new Rectangle(nearButton.Left, nearButton.Bottom, nearButton.Width, thumb.Top - nearButton.Bottom);
                        if (part.Height > 0)
                        {
                            rc = new NativeMethods.NativeRect(part);
                            NativeMethods2.DrawThemeBackground(theme, hdc, 6, 5, ref rc, IntPtr.Zero);
                        }
                        int state = this.GetThemeState(ScrollElement.Thumb);
                        rc = new NativeMethods.NativeRect(thumb);
                        NativeMethods2.DrawThemeBackground(theme, hdc, 3, state, ref rc, IntPtr.Zero);
                        NativeMethods2.DrawThemeBackground(theme, hdc, 9, state, ref rc, IntPtr.Zero);
                        part = new Rectangle(nearButton.Left, thumb.Bottom, nearButton.Width, far.Top - thumb.Bottom);
                        if (part.Height > 0)
                        {
                            rc = new NativeMethods.NativeRect(part);
                            NativeMethods2.DrawThemeBackground(theme, hdc, 7, 5, ref rc, IntPtr.Zero);
                        }
                    }
                    else
                    {
                        rc = new NativeMethods.NativeRect(new Rectangle(nearButton.Left, nearButton.Bottom, nearButton.Width, far.Top - nearButton.Bottom));
                        if (rc.GetHeight() > 0)
                        {
                            NativeMethods2.DrawThemeBackground(theme, hdc, 6, 5, ref rc, IntPtr.Zero);
                        }
                    }
                }
                NativeMethods2.CloseThemeData(theme);
            }
            finally
            {
                g.ReleaseHdc();
            }
		}

		private int GetThemeState(ScrollElement element)
		{
			// Mirrors GetDefaultImage's choice. The thumb picks among three ids by thumbState, and
			// each arrow picks by its active flag and whether AutoScrollPart is its own part. The
			// numbers are passed straight to DrawThemeBackground.
			switch (element)
			{
			case ScrollElement.Thumb:
				if (thumbState != ThumbState.Hot)
				{
					if (thumbState != ThumbState.Pressed)
					{
						return 5;
					}
					return 3;
				}
				return 2;
			case ScrollElement.LeftArrow:
				if (!nearButtonActive)
				{
					return 19;
				}
				if (owner.AutoScrollPart != AutoScrollPart.b)
				{
					return 10;
				}
				return 11;
			case ScrollElement.RightArrow:
				if (!farButtonActive)
				{
					return 20;
				}
				if (owner.AutoScrollPart != AutoScrollPart.e)
				{
					return 14;
				}
				return 15;
			case ScrollElement.UpArrow:
				if (!nearButtonActive)
				{
					return 17;
				}
				if (owner.AutoScrollPart != AutoScrollPart.b)
				{
					return 2;
				}
				return 3;
			case ScrollElement.DownArrow:
				if (!farButtonActive)
				{
					return 18;
				}
				if (owner.AutoScrollPart != AutoScrollPart.e)
				{
					return 6;
				}
				return 7;
			default:
				return 0;
			}
		}

		//
		//  Paints canvas using ControlPaint.
		//
		private void PaintLegacy(Graphics g)
		{
			Rectangle rect = bounds;
			Rectangle near = nearButton;
			Rectangle far = farButton;
			// The whole gap between the arrows is filled first, then the arrows and finally the
			// thumb are drawn over it, so no per-segment fill is needed.
			Brush brush = new SolidBrush(ScrollBarResources.r);

			bool horizontal = owner.Horizontal;
			if (horizontal)
			{
				rect.X = near.Right;
				rect.Width = far.Left - near.Right;
				if (rect.Width > 0)
				{
					g.FillRectangle(brush, rect);
				}
			}
			else
			{
				rect.Y = near.Bottom;
				rect.Height = far.Top - near.Bottom;
				if (rect.Height > 0)
				{
					g.FillRectangle(brush, rect);
				}
			}
			brush.Dispose();

			if (horizontal)
			{
				ControlPaint.DrawScrollButton(g, near, ScrollButton.Left, this.GetButtonState(ScrollElement.LeftArrow));
				ControlPaint.DrawScrollButton(g, far, ScrollButton.Right, this.GetButtonState(ScrollElement.RightArrow));
			}
			else
			{
				ControlPaint.DrawScrollButton(g, near, ScrollButton.Up, this.GetButtonState(ScrollElement.UpArrow));
				ControlPaint.DrawScrollButton(g, far, ScrollButton.Down, this.GetButtonState(ScrollElement.DownArrow));
			}
			if (thumbVisible)
			{
				ControlPaint.DrawButton(g, thumb, this.GetButtonState(ScrollElement.Thumb));
			}
		}

		private ButtonState GetButtonState(ScrollElement element)
		{
			switch (element)
			{
            case ScrollElement.Thumb:
				if (thumbState == ThumbState.Pressed)
				{
					return ButtonState.Pushed;
				}
				return ButtonState.Flat;
			case ScrollElement.LeftArrow:
			case ScrollElement.UpArrow:
				// Arrows look pushed only while AutoScrollPart is their own part; the active flags
				// are not shown in this style.
				if (owner.AutoScrollPart == AutoScrollPart.b)
				{
					return ButtonState.Pushed;
				}
				return ButtonState.Flat;
			case ScrollElement.RightArrow:
			case ScrollElement.DownArrow:
				if (owner.AutoScrollPart == AutoScrollPart.e)
				{
					return ButtonState.Pushed;
				}
				return ButtonState.Flat;
			}
			// Every ScrollElement value is handled above, so this line is reached only for
			// out-of-range values.
			return ButtonState.Inactive;
		}

		//
		//  Returns a client area rectangle of the specified scroll bar part.
		//
		internal Rectangle GetPartRect(AutoScrollPart part)
		{
			// c and d are the page areas between the near button and the thumb and between the
			// thumb and the far button, the same rectangles HandleMouseDown tests. They are built
			// from the current thumb, so they only make sense after a layout that produced one.
			switch (part)
			{
			case AutoScrollPart.b:
				return nearButton;
			case AutoScrollPart.e:
				return farButton;
			case AutoScrollPart.c:
				if (owner.Horizontal)
				{
					return new Rectangle(nearButton.Right, nearButton.Top, thumb.Left - nearButton.Right, nearButton.Height);
				}
				return new Rectangle(nearButton.Left, nearButton.Bottom, nearButton.Width, thumb.Top - nearButton.Bottom);
			case AutoScrollPart.d:
				if (owner.Horizontal)
				{
					return new Rectangle(thumb.Right, farButton.Top, farButton.Left - thumb.Right, farButton.Height);
				}
				return new Rectangle(farButton.Left, thumb.Bottom, farButton.Width, farButton.Top - thumb.Bottom);
			default:
				return Rectangle.Empty;
			}
		}

		//
		//  Called on MouseDown.
		//
		internal bool HandleMouseDown(MouseEventArgs e)
		{
			Point location = e.Location;
			// Only a left press inside the bar is handled; the return value tells the caller
			// whether the event was consumed.
			if (e.Button == MouseButtons.Left && bounds.Contains(location))
			{
				C1TileControl control = owner;
				Rectangle near = nearButton;
				Rectangle far = farButton;
				int delta = 0;
				bool horizontal = control.Horizontal;
				if (near.Contains(location))
				{
					// An arrow steps by one cell plus spacing along the scrolling axis; for
					// example, CellSpacing 10 and CellWidth 100 give 110. The near arrow uses +110
					// and the far one -110, and both signs swap for a horizontal Rtl bar.
					delta = control.CellSpacing + (horizontal ? control.CellWidth : control.CellHeight);
					if (horizontal && control.Rtl)
					{
						delta = -delta;
					}
					control.a(delta, 600000L);
					control.a(delta, AutoScrollPart.b);
					nearButtonActive = true;
					capturing = true;
					control.ba();
					return true;
				}
				if (far.Contains(location))
				{
					delta = control.CellSpacing + (horizontal ? control.CellWidth : control.CellHeight);
					if (!horizontal || !control.Rtl)
					{
						delta = -delta;
					}
					control.a(delta, 600000L);
					control.a(delta, AutoScrollPart.e);
					farButtonActive = true;
					capturing = true;
					control.ba();
					return true;
				}
				if (thumbVisible)
				{
					Rectangle thumbRect = thumb;
					if (thumbRect.Contains(location))
					{
						thumbState = ThumbState.Pressed;
						// The press point and the offset at that moment are recorded;
						// HandleMouseMove computes each new offset from these rather than step by
						// step, so rounding errors don't add up.
						dragStart = location;
						dragStartOffset = control.ScrollOffset;
						capturing = true;
						return true;
					}
					// A press elsewhere in the track pages by a full viewport:
					// +ViewportWidth/Height toward the near end and the negative toward the far
					// end, swapped for a horizontal Rtl bar. If no page area contains the point,
					// part stays a and false is returned.
					AutoScrollPart part = AutoScrollPart.a;
					if (horizontal)
					{
						Rectangle page = new Rectangle(near.Right, near.Top, thumbRect.Left - near.Right, near.Height);
						if (page.Contains(location))
						{
							part = AutoScrollPart.c;
							delta = control.ViewportWidth;
						}
						else
						{
							page = new Rectangle(thumbRect.Right, near.Top, far.Left - thumbRect.Right, near.Height);
							if (page.Contains(location))
							{
								part = AutoScrollPart.d;
								delta = -control.ViewportWidth;
							}
						}
						if (control.Rtl)
						{
							delta = -delta;
						}
					}
					else
					{
						Rectangle page = new Rectangle(near.Left, near.Bottom, near.Width, thumbRect.Top - near.Bottom);
						if (page.Contains(location))
						{
							part = AutoScrollPart.c;
							delta = control.ViewportHeight;
						}
						else
						{
							page = new Rectangle(near.Left, thumbRect.Bottom, near.Width, far.Top - thumbRect.Bottom);
							if (page.Contains(location))
							{
								part = AutoScrollPart.d;
								delta = -control.ViewportHeight;
							}
						}
					}
					if (part != AutoScrollPart.a)
					{
						control.a(delta, 2000000L);
						control.a(delta, part);
						capturing = true;
						control.ba();
                        return true;
					}
				}
				else
				{
					// With no thumb, a press on the track still marks the thumb Pressed and is
					// consumed, so the matching MouseUp is consumed too.
					thumbState = ThumbState.Pressed;
					return true;
				}
			}
			return false;
		}

		//
		//  Called on MouseUp.
		//
		internal bool HandleMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				AutoScrollPart part = owner.AutoScrollPart;
				// Something started on the bar if AutoScrollPart is not a or the thumb was
				// pressed; in that case owner.be is called.
				if (part != AutoScrollPart.a || thumbState == ThumbState.Pressed)
				{
					owner.be();
					// Except after paging, UpdateHover recomputes the active flags from the
					// release point, which also turns a Pressed thumb back to Normal or Hot, and
					// then owner.ba is called.
					if (part != AutoScrollPart.c && part != AutoScrollPart.d)
					{
						this.UpdateHover(e.Location);
						owner.ba();
					}
					return true;
				}
			}
			return false;
		}

		//
		//  Called on MouseMove.
		//
		internal void HandleMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				// With no button held, only the active flags change, and owner.ba is called only
				// when one of them did.
				if (this.UpdateHover(e.Location))
				{
					owner.ba();
					return;
				}
			}
			else if (e.Button == MouseButtons.Left)
			{
				AutoScrollPart part = owner.AutoScrollPart;
				// While an arrow's auto-scroll part is set, its active flag follows whether the
				// pointer is still over that button, so the arrow image switches when the pointer
				// leaves or re-enters it.
				if (part == AutoScrollPart.b)
				{
					bool inNear = nearButton.Contains(e.Location);
					if (inNear != nearButtonActive)
					{
						nearButtonActive = inNear;
						owner.ba();
						return;
					}
				}
				else if (part == AutoScrollPart.e)
				{
					bool inFar = farButton.Contains(e.Location);
					if (inFar != farButtonActive)
					{
						farButtonActive = inFar;
						owner.ba();
						return;
					}
				}
				else if (thumbVisible && thumbState == ThumbState.Pressed)
				{
					int moved, range;
					Point location;
					if (owner.Horizontal)
					{
						location = e.Location;
						moved = location.X - dragStart.X;
						if (owner.Rtl)
						{
							moved = -moved;
						}
						range = nearButton.Width;
						range = bounds.Width - range - range - thumb.Width;
						// This is the inverse of PositionThumb: pointer travel over the free track
						// length is scaled to OffsetLimit and added to the offset saved at the
						// press. For example, free length 180, OffsetLimit -600 and 30 px moved
						// give -100. The result is truncated, not rounded.
						owner.ScrollOffset = dragStartOffset + (int)((double)moved * (double)owner.OffsetLimit / (double)range);
						return;
					}
					location = e.Location;
					// Vertical dragging has no Rtl flip, matching PositionThumb.
					int movedY = location.Y - dragStart.Y;
					int rangeY = nearButton.Height;
					rangeY = bounds.Height - rangeY - rangeY - thumb.Height;
					owner.ScrollOffset = dragStartOffset + (int)((double)movedY * (double)owner.OffsetLimit / (double)rangeY);
				}
			}
		}

		internal bool RefreshHover()
		{
			// Skipped while any mouse button is down, so the active flags don't change mid-press.
			// The cursor is converted to owner client coordinates because every rectangle is in
			// that space.
			return Control.MouseButtons == MouseButtons.None && this.UpdateHover(owner.PointToClient(Control.MousePosition));
		}

		private bool UpdateHover(Point location)
		{
			bool inNear = false;
			bool inFar = false;
			ThumbState state = ThumbState.Normal;
			// After a press, this runs again only once the buttons are released, so that is when a
			// capture set by the press is cleared.
			capturing = bounds.Contains(location);
			if (nearButton.Contains(location))
			{
				inNear = true;
			}
			if (farButton.Contains(location))
			{
				inFar = true;
			}
			// An empty thumb contains no point, so without a thumb the state is always Normal; a
			// Pressed state is replaced here.
			if (thumb.Contains(location))
			{
				state = ThumbState.Hot;
			}
			// Returns true only when a flag or the thumb state actually changed, so callers can
			// skip needless owner.ba calls.
			if (inNear != nearButtonActive || inFar != farButtonActive || state != thumbState)
			{
				nearButtonActive = inNear;
				farButtonActive = inFar;
				thumbState = state;
				return true;
			}
			return false;
		}
	}
}
