/*
 * Lays out, paints and handles the mouse for a single scroll bar drawn inside a C1TileControl:
 * along the bottom when the panel is Horizontal, otherwise along a side. ResetScrollState and
 * CalculateRectangles work out the track, arrow-button and thumb rectangles from the panel's
 * client area, padding, viewport size and OffsetLimit. PositionThumb then moves the thumb to match
 * ScrollOffset. PaintScrollBar draws these cached rectangles in one of four styles. The mouse
 * handlers hit-test the same rectangles, push scroll amounts back to the panel, and keep the hover
 * and pressed flags the painters read, so layout has to run before painting or hit-testing gives
 * meaningful results.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Security.Permissions;

namespace C1.Win.C1Tile
{
	internal class ScrollBarManager
	{
		/// <summary>
		/// Keeps the owning panel, whose properties every layout, paint and scroll step reads.
		/// </summary>
		internal ScrollBarManager(C1TileControl owner)
		{
			_tilePanel = owner;
		}

		#region Fields

		/// <summary>
		/// Unscaled pixel sizes passed through ColorTextConverter.Scale. The bar and arrow sizes
		/// apply only to the Default style, where other styles take SystemInformation metrics.
		/// BORDER and PADDING are used only by the hot-track drawing.
		/// </summary>
		private const int SCROLLBARHEIGHT = 17;
		private const int SCROLLBARWIDTH = 17;
		private const int ARROWSIZE = 20;
		private const int BORDER = 4;
		private const int PADDING = 5;

		/// <summary>
		/// Part and state ids handed to DrawThemeBackground for the "SCROLLBAR" theme class.
		/// </summary>
		private const int SBP_ARROWBTN = 1;
		private const int SBP_THUMBBTNHORZ = 2;
		private const int SBP_THUMBBTNVERT = 3;
		private const int SBP_LOWERTRACKHORZ = 4;
		private const int SBP_UPPERTRACKHORZ = 5;
		private const int SBP_LOWERTRACKVERT = 6;
		private const int SBP_UPPERTRACKVERT = 7;
		private const int SBP_GRIPPERHORZ = 8;
		private const int SBP_GRIPPERVERT = 9;

		private const int SCRBS_HOT = 2;
		private const int SCRBS_PRESSED = 3;
		private const int SCRBS_HOVER = 5;

		private const int ABS_UPHOT = 2;
		private const int ABS_UPPRESSED = 3;
		private const int ABS_DOWNHOT = 6;
		private const int ABS_DOWNPRESSED = 7;
		private const int ABS_LEFTHOT = 10;
		private const int ABS_LEFTPRESSED = 11;
		private const int ABS_RIGHTHOT = 14;
		private const int ABS_RIGHTPRESSED = 15;
		private const int ABS_UPHOVER = 17;
		private const int ABS_DOWNHOVER = 18;
		private const int ABS_LEFTHOVER = 19;
		private const int ABS_RIGHTHOVER = 20;

		private C1TileControl _tilePanel;

		/// <summary>
		/// Precalculated control rectangles.
		/// </summary>
		private Rectangle _rectVScrollBar;
		private Rectangle _reqUpButton, _reqDnButton, _reqThumb;
		
		/// <summary>
		/// Mouse state.
		/// </summary>
		private ThumbState _thumbState;
		/// <summary>
		/// The mouse point and the panel's ScrollOffset captured when the thumb is pressed;
		/// HandleMouseMove measures a drag from them.
		/// </summary>
		private Point _thumbPt;
		private int _thumbOffset;

		/// <summary>
		/// True while the pointer is over that arrow. Besides hover, these flags decide between the
		/// disabled look and the normal or pressed look in the painters.
		/// </summary>
		private bool _upHover;
		private bool _dnHover;

		/// <summary>
		/// _hovered tells whether the pointer is over the track. _hover is only read and written
		/// through IsScrolling/SetScrolling, and ResetScrollState clears it.
		/// </summary>
		private bool _hovered;
		private bool _hover;

		/// <summary>
		/// Set only when CalculateRectangles found room for a thumb; thumb painting and thumb
		/// hit-testing depend on it.
		/// </summary>
		private bool _visible;

		/// <summary>
		/// When set, PaintScrollBar draws only the thin hot-track thumb instead of a styled bar.
		/// </summary>
		private bool _allowHotTrack;

		#endregion Fields

		#region Properties

		internal Rectangle GetTrackBounds()
		{
			return _rectVScrollBar;
		}

		/// <summary>
		/// Visible if required.
		/// </summary>
		internal bool IsThumbVisible()
		{
			return _visible;
		}

		internal bool IsScrolling()
		{
			return _hover;
		}

		internal void SetScrolling(bool value)
		{
			_hover = value;
		}

		internal bool IsThumbOnly()
		{
			return _allowHotTrack;
		}

		internal void SetThumbOnly(bool value)
		{
			_allowHotTrack = value;
		}

		internal bool IsHovered()
		{
			return _hovered;
		}

		#endregion

		#region Calculations

		/// <summary>
		/// The layout is recomputed only when OffsetLimit is negative. The thumb formula takes
		/// ViewportWidth - OffsetLimit as the full length, so a negative limit means there is range
		/// beyond the viewport. Otherwise the cached rectangles stay as they are and the thumb
		/// stays hidden.
		/// </summary>
		internal void ResetScrollState()
		{
			_visible = false;

			if (_tilePanel.OffsetLimit < 0)
				CalculateRectangles();
			else
				_hover = false;
		}

		/// <summary>
		/// Computes the track and both arrow buttons, then either sizes and positions the thumb or,
		/// when there is no room for one, empties it and refreshes hover.
		/// </summary>
		private void CalculateRectangles()
		{
			C1TileControl panel = _tilePanel;
			Rectangle r = panel.ClientRectangle;

			// Padding is passed through ColorTextConverter.Translate with the Rtl flag, and the
			// bar is then inset by the result.
			Padding panelPaddning = 
				ColorTextConverter.Translate(panel.Padding, panel.Rtl);
			bool standard = panel.ScrollBarStyle == ScrollBarStyle.Default;

			if (panel.Horizontal)
			{
				int oh = standard ?
					ColorTextConverter.Scale(SCROLLBARHEIGHT) : SystemInformation.HorizontalScrollBarHeight;
			
				r.Y = r.Bottom - oh;
				r.Height = oh;
				r.X += panelPaddning.Left;
				r.Width -= panelPaddning.Horizontal;

				// When bottom padding is thicker than the bar, the bar is lifted so its top meets
				// the padding's top. For example, client bottom 300, bar 17 and padding 30 give Y
				// = 283 - 13 = 270.
				if (panelPaddning.Bottom > oh)
					r.Y -= (panelPaddning.Bottom - oh);

				// tracks
				_rectVScrollBar = r;

				int ow = standard ?
					ColorTextConverter.Scale(ARROWSIZE) : SystemInformation.HorizontalScrollBarArrowWidth;

				// If two arrows would not fit, each takes half the track. A 30-pixel track gives
				// 15-pixel arrows and leaves 0 for the thumb, so no thumb is shown.
				if (ow + ow > r.Width)
					ow = r.Width / 2;

				_reqUpButton = new Rectangle(r.X, r.Y, ow, r.Height);
				_reqDnButton = new Rectangle(r.Right - ow, r.Y, ow, r.Height);

				// thumb
				r.X += ow;
				r.Width -= ow + ow;

				int tw = SystemInformation.HorizontalScrollBarThumbWidth;
				
				// A thumb exists only if the space between the arrows can hold the system's
				// minimum thumb width.
				if (r.Width >= tw)
				{
					// The thumb length is the viewport's share of the total length, and never less
					// than the system minimum. For example, viewport 400, OffsetLimit -600 and
					// free track 300 give 400*300/1000 = 120 pixels; the +0.5 rounds to the
					// nearest pixel.
					r.Width = Math.Max(tw, (int)
						((double)panel.ViewportWidth * r.Width / (panel.ViewportWidth - panel.OffsetLimit) + 0.5));

					_reqThumb = r;
					_visible = true;
					PositionThumb();
				}
				else
				{
					_reqThumb = Rectangle.Empty;
					RefreshHoverState();
				}
			}
			else
			{
				int ow = standard ? ColorTextConverter.Scale(SCROLLBARWIDTH) : SystemInformation.VerticalScrollBarWidth;
			
				// Without RTL the bar hugs the right edge, shifted left by any right padding
				// thicker than the bar. With RTL it stays at the client's left edge, unless the
				// left padding is thicker, in which case X = padding - bar width.
				if (!panel.Rtl)
				{
					r.X = r.Right - ow;
					if (panelPaddning.Right > ow)
						r.X -= (panelPaddning.Right - ow);
				}
				else
				{
					if (panelPaddning.Left > ow)
						r.X = panelPaddning.Left - ow;
				}

				r.Width = ow;
				r.Y += panelPaddning.Top;
				r.Height -= panelPaddning.Vertical;
				
				// tracks
				_rectVScrollBar = r;

				int oh = standard ?
					ColorTextConverter.Scale(ARROWSIZE) : SystemInformation.VerticalScrollBarArrowHeight;

				// Same halving of the arrows as in the horizontal case.
				if (oh + oh > r.Height)
					oh = r.Height / 2;

				_reqUpButton = new Rectangle(r.X, r.Y, r.Width, oh);
				_reqDnButton = new Rectangle(r.X, r.Bottom - oh, r.Width, oh);

				// thumb
				r.Y += oh;
				r.Height -= oh + oh;

				int th = SystemInformation.VerticalScrollBarThumbHeight;
				
				if (r.Height >= th)
				{
					// Same proportional length as the horizontal thumb, using heights.
					r.Height = Math.Max(th, (int)
						((double)panel.ViewportHeight * r.Height / (panel.ViewportHeight - panel.OffsetLimit) + 0.5));

					_reqThumb = r;
					_visible = true;
					PositionThumb();
				}
				else
				{
					_reqThumb = Rectangle.Empty;
					RefreshHoverState();
				}
			}
		}

		/// <summary>
		/// Places the thumb in proportion to ScrollOffset / OffsetLimit, then refreshes hover
		/// because the thumb may have moved under a pointer that stayed still. When reached from
		/// CalculateRectangles, OffsetLimit is negative.
		/// </summary>
		internal void PositionThumb()
		{
			C1TileControl panel = _tilePanel;
			Rectangle r = _rectVScrollBar;

			if (panel.Horizontal)
			{
				int aw = _reqUpButton.Width;
				// Free travel is the track minus both arrows minus the thumb. For example, track
				// 340, arrows 20 and thumb 120 give 180, and ScrollOffset -300 of -600 puts the
				// thumb 90 pixels past the first arrow.
				int tw = (int)((double)panel.ScrollOffset *
					(r.Width - aw - aw - _reqThumb.Width) / panel.OffsetLimit + 0.5);

				// In RTL the same distance is measured from the right end, so the thumb is
				// mirrored.
				if (!panel.Rtl)
					_reqThumb.X = r.X + aw + tw;
				else
					_reqThumb.X = r.Right - aw - tw - _reqThumb.Width;
			}
			else
			{
				int ah = _reqUpButton.Height;
				_reqThumb.Y = r.Y + ah + (int)((double)panel.ScrollOffset *
					(r.Height - ah - ah - _reqThumb.Height) / panel.OffsetLimit + 0.5);
			}

			RefreshHoverState();
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Styles are chosen in this order: the hot-track flag, then the Default style (classic
		/// images), then visual styles when the app is themed, and otherwise ControlPaint drawing.
		/// </summary>
		internal void PaintScrollBar(Graphics g)
		{
			if (_allowHotTrack)
				DrawHotTrack(g);
			else if (_tilePanel.ScrollBarStyle == ScrollBarStyle.Default)
				DrawClassic(g);
			else if (ColorTextConverter.AppThemed())
				DrawTheme(g);
			else
				DrawPainted(g);
		}

		/// <summary>
		/// Draws only a thin two-tone thumb, with no arrows or track fill. Its length and position
		/// are recomputed here from the panel over the track inset by padding at both ends;
		/// _reqThumb is not used.
		/// </summary>
		private void DrawHotTrack(Graphics g)
		{
			C1TileControl panel = _tilePanel;
			Rectangle r = _rectVScrollBar;

			int h = ColorTextConverter.Scale(BORDER);
			int p = ColorTextConverter.Scale(PADDING);
			int w = p * 2;
			Brush brush;

			if (panel.Horizontal)
			{
				// If the track is too short for the padding plus a minimum-thickness thumb,
				// nothing is drawn.
				if (r.Width < w + h)
					return;
				r.Width -= w;
				r.X += p;

				int tw = Math.Max(h, (int)
					((double)panel.ViewportWidth * r.Width / (panel.ViewportWidth - panel.OffsetLimit) + 0.5));

				int tx = (int)((double)panel.ScrollOffset *
					(r.Width - tw) / panel.OffsetLimit + 0.5);

				int x, y, w2 = tw, h2 = h;

				if (!panel.Rtl)
					x = r.X + tx;
				else
					x = r.Right - tx - tw;

				// The thumb sits one padding above the track's bottom edge. The vertical thumb
				// sits one padding from the left edge and is not mirrored for RTL.
				y = r.Bottom - p - h;

				brush = new SolidBrush(_tilePanel.SBThumbBorderColor);
				g.FillRectangle(brush, x, y, w2, h2);
				brush.Dispose();

				// The inner fill is inset one pixel on every side, leaving a 1-pixel frame in the
				// border color.
				x++;
				y++;
				w2 -= 2;
				h2 -= 2;

				brush = new SolidBrush(_tilePanel.SBThumbInnerColor);
				g.FillRectangle(brush, x, y, w2, h2);
				brush.Dispose();
			}
			else
			{
				if (r.Height < w + h)
					return;
				r.Height -= w;

				int th = Math.Max(h, (int)
					((double)panel.ViewportHeight * r.Height / (panel.ViewportHeight - panel.OffsetLimit) + 0.5));

				// The height shrank by both paddings but Y was not moved, so one padding is added
				// back to the position here.
				int ty = (int)((double)panel.ScrollOffset *
					(r.Height - th) / panel.OffsetLimit + 0.5) + p;

				int x, y, w2 = h, h2 = th;
				y = r.Y + ty;

				x = r.X + p;

				brush = new SolidBrush(_tilePanel.SBThumbBorderColor);
				g.FillRectangle(brush, x, y, w2, h2);
				brush.Dispose();

				x++;
				y++;
				w2 -= 2;
				h2 -= 2;

				brush = new SolidBrush(_tilePanel.SBThumbInnerColor);
				g.FillRectangle(brush, x, y, w2, h2);
				brush.Dispose();
			}
		}

		/// <summary>
		/// Draws the arrow images, fills the track on each side of the thumb, and draws a framed
		/// thumb whose colors follow the hover or pressed state.
		/// </summary>
		private void DrawClassic(Graphics g)
		{
			Rectangle rAll = _rectVScrollBar;
			Rectangle rUp = _reqUpButton, rDn = _reqDnButton;
			
			bool horz = _tilePanel.Horizontal;
			Brush bkgndBrush;
			// The shared ScrollBarTheme images are read under its SyncRoot lock, and the lock is
			// released in finally even if drawing throws.
			object flag = ScrollBarTheme.SyncRoot;

			Monitor.Enter(flag);
			try
			{
				g.DrawImage(GetClassicButtonImage(horz ? ScrollBarPart.HorizontalStart : ScrollBarPart.VerticalStart),
					rUp.X, rUp.Y, rUp.Width, rUp.Height);
				g.DrawImage(GetClassicButtonImage(horz ? ScrollBarPart.HorizontalEnd : ScrollBarPart.VerticalEnd),
					rDn.X, rDn.Y, rDn.Width, rDn.Height);
			}
			finally
			{
				Monitor.Exit(flag);
			}

			bkgndBrush = new SolidBrush(ScrollBarTheme.ClassicBkgndColor);

			// Without a thumb, the whole span between the arrows gets the background.
			if (!_visible)
			{
				if (horz)
				{
					rAll.X = rUp.Right;
					rAll.Width = rDn.Left - rUp.Right;

					if (rAll.Width > 0)
						g.FillRectangle(bkgndBrush, rAll);
				}
				else
				{
					rAll.Y = rUp.Bottom;
					rAll.Height = rDn.Top - rUp.Bottom;

					if (rAll.Height > 0)
						g.FillRectangle(bkgndBrush, rAll);
				}
			}
			else
			{
				Rectangle rThumb = _reqThumb;

				if (horz)
				{
					rAll.X = rUp.Right;
					rAll.Width = rThumb.Left - rUp.Right;

					// A gap of zero or negative size, as when the thumb touches an arrow, is
					// skipped.
					if (rAll.Width > 0)
						g.FillRectangle(bkgndBrush, rAll);

					rAll.X = rThumb.Right;
					rAll.Width = rDn.Left - rThumb.Right;

					if (rAll.Width > 0)
						g.FillRectangle(bkgndBrush, rAll);
				}
				else
				{
					rAll.Y = rUp.Bottom;
					rAll.Height = rThumb.Top - rUp.Bottom;

					if (rAll.Height > 0)
						g.FillRectangle(bkgndBrush, rAll);

					rAll.Y = rThumb.Bottom;
					rAll.Height = rDn.Top - rThumb.Bottom;

					if (rAll.Height > 0)
						g.FillRectangle(bkgndBrush, rAll);
				}

				Color bDark, bLight;

				if (_thumbState == ThumbState.Hover)
				{
					bDark = ScrollBarTheme.HotBorderDark;
					bLight = ScrollBarTheme.HotBorderLight;
				}
				else if (_thumbState == ThumbState.Pressed)
				{
					bDark = ScrollBarTheme.PushedBorderDark;
					bLight = ScrollBarTheme.PushedBorderLight;
				}
				else
				{
					bDark = _tilePanel.SBThumbBorderColor;
					bLight = _tilePanel.SBThumbInnerColor;
				}

				// DrawRectangle covers Width+1 by Height+1 pixels, so the size is reduced first to
				// keep the frame inside the thumb.
				rThumb.Width -= 1;
				rThumb.Height -= 1;

				Pen borderPen = new Pen(bDark);
				g.DrawRectangle(borderPen, rThumb);
				borderPen.Dispose();

				// The fill starts inside the frame's top-left line and shrinks once more so it
				// stops inside the right and bottom lines.
				rThumb.X += 1;
				rThumb.Y += 1;
				rThumb.Width -= 1;
				rThumb.Height -= 1;

				Brush innerBrush = new SolidBrush(bLight);
				g.FillRectangle(innerBrush, rThumb);
				innerBrush.Dispose();
			}

			bkgndBrush.Dispose();
		}

		/// <summary>
		/// An arrow the pointer is not over gets the Disabled image. A hovered arrow gets the
		/// Pressed image only while the panel's AutoScrollPart is that button, otherwise the Normal
		/// image. Unknown parts return null.
		/// </summary>
		private Image GetClassicButtonImage(ScrollBarPart pNum)
		{
			switch (pNum)
			{
				case ScrollBarPart.HorizontalStart:
					if (!_upHover)
						return ScrollBarTheme.LeftDisabled;
					if (_tilePanel.AutoScrollPart != ScrollPart.UpButton)
						return ScrollBarTheme.LeftNormal;
					return ScrollBarTheme.LeftPressed;

				case ScrollBarPart.HorizontalEnd:
					if (!_dnHover)
						return ScrollBarTheme.RightDisabled;
					if (_tilePanel.AutoScrollPart != ScrollPart.DnButton)
						return ScrollBarTheme.RightNormal;
					return ScrollBarTheme.RightPressed;

				case ScrollBarPart.VerticalStart:
					if (!_upHover)
						return ScrollBarTheme.UpDisabled;
					if (_tilePanel.AutoScrollPart != ScrollPart.UpButton)
						return ScrollBarTheme.UpNormal;
					return ScrollBarTheme.UpPressed;

				case ScrollBarPart.VerticalEnd:
					if (!_dnHover)
						return ScrollBarTheme.DownDisabled;
					if (_tilePanel.AutoScrollPart != ScrollPart.DnButton)
						return ScrollBarTheme.DownNormal;
					return ScrollBarTheme.DownPressed;

				default:
					return null;
			}
		}

		/// <summary>
		/// Uses the Win32 theme API on the Graphics' device context. The Graphics must not be drawn
		/// on until ReleaseHdc runs in the finally block.
		/// </summary>
		private void DrawTheme(Graphics g)
		{
			Rectangle rUp = _reqUpButton, rDn = _reqDnButton;
			IntPtr hdc = g.GetHdc();
			try
			{
				// Theme data for the "SCROLLBAR" class is opened without a window handle and
				// closed after all parts are drawn.
				IntPtr hTheme = NativeMethods.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
				NativeRect r;

				if (_tilePanel.Horizontal)
				{
					r = new NativeRect(rUp);
					NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_ARROWBTN, GetPartState(ScrollBarPart.HorizontalStart), ref r, IntPtr.Zero);
					r = new NativeRect(rDn);
					NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_ARROWBTN, GetPartState(ScrollBarPart.HorizontalEnd), ref r, IntPtr.Zero);
					
					if (_visible)
					{
						Rectangle rbg = new Rectangle(rUp.Right, rUp.Top, _reqThumb.Left - rUp.Right, rUp.Height);
						if (rbg.Width > 0)
						{
							r = new NativeRect(rbg);
							// Track pieces are always drawn in the SCRBS_HOVER state; only the
							// arrows and the thumb change state.
							NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_LOWERTRACKHORZ, SCRBS_HOVER, ref r, IntPtr.Zero);
						}

						int ptr = GetPartState(ScrollBarPart.Thumb);
						r = new NativeRect(_reqThumb);
						// The thumb body and its gripper share one rectangle and state, with the
						// gripper drawn over the body.
						NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_THUMBBTNHORZ, ptr, ref r, IntPtr.Zero);
						NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_GRIPPERHORZ, ptr, ref r, IntPtr.Zero);

						rbg = new Rectangle(_reqThumb.Right, rUp.Top, rDn.Left - _reqThumb.Right, rUp.Height);
						if (rbg.Width > 0)
						{
							r = new NativeRect(rbg);
							NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_UPPERTRACKHORZ, SCRBS_HOVER, ref r, IntPtr.Zero);
						}
					}
					else
					{
						r = new NativeRect(new Rectangle(rUp.Right, rUp.Top, rDn.Left - rUp.Right, rUp.Height));
						if (r.Width > 0)
							NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_LOWERTRACKHORZ, SCRBS_HOVER, ref r, IntPtr.Zero);
					}
				}
				else
				{
					r = new NativeRect(rUp);
					NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_ARROWBTN, GetPartState(ScrollBarPart.VerticalStart), ref r, IntPtr.Zero);
					r = new NativeRect(rDn);
					NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_ARROWBTN, GetPartState(ScrollBarPart.VerticalEnd), ref r, IntPtr.Zero);
					
					if (_visible)
					{
						Rectangle rbg = new Rectangle(rUp.Left, rUp.Bottom, rUp.Width, _reqThumb.Top - rUp.Bottom);
						if (rbg.Height > 0)
						{
							r = new NativeRect(rbg);
							NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_LOWERTRACKVERT, SCRBS_HOVER, ref r, IntPtr.Zero);
						}

						int ptr = GetPartState(ScrollBarPart.Thumb);
						r = new NativeRect(_reqThumb);
						NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_THUMBBTNVERT, ptr, ref r, IntPtr.Zero);
						NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_GRIPPERVERT, ptr, ref r, IntPtr.Zero);

						rbg = new Rectangle(rUp.Left, _reqThumb.Bottom, rUp.Width, rDn.Top - _reqThumb.Bottom);
						if (rbg.Height > 0)
						{
							r = new NativeRect(rbg);
							NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_UPPERTRACKVERT, SCRBS_HOVER, ref r, IntPtr.Zero);
						}
					}
					else
					{
						r = new NativeRect(new Rectangle(rUp.Left, rUp.Bottom, rUp.Width, rDn.Top - rUp.Bottom));
						if (r.Height > 0)
							NativeMethods.DrawThemeBackground(hTheme, hdc, SBP_LOWERTRACKVERT, SCRBS_HOVER, ref r, IntPtr.Zero);
					}
				}

				NativeMethods.CloseThemeData(hTheme);
			}
			finally
			{
				g.ReleaseHdc();
			}
		}

		/// <summary>
		/// Maps a part to a theme state id. The thumb follows _thumbState. An arrow gets its HOVER
		/// id when the pointer is elsewhere, PRESSED when AutoScrollPart is that button, and HOT
		/// otherwise. Unknown parts give 0.
		/// </summary>
		private int GetPartState(ScrollBarPart pNum)
		{
			switch (pNum)
			{
				case ScrollBarPart.Thumb:
					switch (_thumbState)
					{
						case ThumbState.Hover:
							return SCRBS_HOT;
						case ThumbState.Pressed:
							return SCRBS_PRESSED;
						default:
							return SCRBS_HOVER;
					}

				case ScrollBarPart.HorizontalStart:
					if (!_upHover)
						return ABS_LEFTHOVER;
					if (_tilePanel.AutoScrollPart != ScrollPart.UpButton)
						return ABS_LEFTHOT;
					return ABS_LEFTPRESSED;

				case ScrollBarPart.HorizontalEnd:
					if (!_dnHover)
						return ABS_RIGHTHOVER;
					if (_tilePanel.AutoScrollPart != ScrollPart.DnButton)
						return ABS_RIGHTHOT;
					return ABS_RIGHTPRESSED;

				case ScrollBarPart.VerticalStart:
					if (!_upHover)
						return ABS_UPHOVER;
					if (_tilePanel.AutoScrollPart != ScrollPart.UpButton)
						return ABS_UPHOT;
					return ABS_UPPRESSED;

				case ScrollBarPart.VerticalEnd:
					if (!_dnHover)
						return ABS_DOWNHOVER;
					if (_tilePanel.AutoScrollPart != ScrollPart.DnButton)
						return ABS_DOWNHOT;
					return ABS_DOWNPRESSED;
			}

			return 0;
		}

		/// <summary>
		/// Fills the whole span between the arrows first, then draws the arrows and, if present,
		/// the thumb over it with ControlPaint.
		/// </summary>
		private void DrawPainted(Graphics g)
		{
			Rectangle rAll = _rectVScrollBar;
			Rectangle rUp = _reqUpButton, rDn = _reqDnButton;

			Brush bkgndBrush = new SolidBrush(ScrollBarTheme.PaintedBkgndColor);

			bool horz = _tilePanel.Horizontal;

			if (horz)
			{
				rAll.X = rUp.Right;
				rAll.Width = rDn.Left - rUp.Right;

				if (rAll.Width > 0)
					g.FillRectangle(bkgndBrush, rAll);
			}
			else
			{
				rAll.Y = rUp.Bottom;
				rAll.Height = rDn.Top - rUp.Bottom;
			
				if (rAll.Height > 0)
					g.FillRectangle(bkgndBrush, rAll);
			}

			bkgndBrush.Dispose();

			if (horz)
			{
				ControlPaint.DrawScrollButton(g, rUp, ScrollButton.Left, GetButtonState(ScrollBarPart.HorizontalStart));
				ControlPaint.DrawScrollButton(g, rDn, ScrollButton.Right, GetButtonState(ScrollBarPart.HorizontalEnd));
			}
			else
			{
				ControlPaint.DrawScrollButton(g, rUp, ScrollButton.Up, GetButtonState(ScrollBarPart.VerticalStart));
				ControlPaint.DrawScrollButton(g, rDn, ScrollButton.Down, GetButtonState(ScrollBarPart.VerticalEnd));
			}

			if (_visible)
				ControlPaint.DrawButton(g, _reqThumb, GetButtonState(ScrollBarPart.Thumb));
		}

		/// <summary>
		/// Known parts are only ever Pushed or Flat; hover does not affect this style.
		/// </summary>
		private ButtonState GetButtonState(ScrollBarPart pNum)
		{
			switch (pNum)
			{
				case ScrollBarPart.Thumb:
					if (_thumbState == ThumbState.Pressed)
						return ButtonState.Pushed;
					return ButtonState.Flat;

				case ScrollBarPart.HorizontalStart:
				case ScrollBarPart.VerticalStart:
					if (_tilePanel.AutoScrollPart != ScrollPart.UpButton)
						return ButtonState.Flat;
					return ButtonState.Pushed;

				case ScrollBarPart.HorizontalEnd:
				case ScrollBarPart.VerticalEnd:
					if (_tilePanel.AutoScrollPart != ScrollPart.DnButton)
						return ButtonState.Flat;
					return ButtonState.Pushed;
			}

			return ButtonState.Inactive;
		}

		#endregion

		#region Mouse

		/// <summary>
		/// BlockUp is the track gap between the up button and the thumb, and BlockDn the gap
		/// between the thumb and the down button, in either orientation. Other parts give
		/// Rectangle.Empty.
		/// </summary>
		internal Rectangle GetPartBounds(ScrollPart pPart)
		{
			switch (pPart)
			{
				case ScrollPart.UpButton:
					return _reqUpButton;

				case ScrollPart.DnButton:
					return _reqDnButton;

				case ScrollPart.BlockUp:
					if (_tilePanel.Horizontal)
						return new Rectangle(_reqUpButton.Right, _reqUpButton.Top,
							_reqThumb.Left - _reqUpButton.Right, _reqUpButton.Height);
					return new Rectangle(_reqUpButton.Left, _reqUpButton.Bottom,
							_reqUpButton.Width, _reqThumb.Top - _reqUpButton.Bottom);

				case ScrollPart.BlockDn:
					if (_tilePanel.Horizontal)
						return new Rectangle(_reqThumb.Right, _reqDnButton.Top,
							_reqDnButton.Left - _reqThumb.Right, _reqDnButton.Height);
					return new Rectangle(_reqDnButton.Left, _reqThumb.Bottom,
							_reqDnButton.Width, _reqDnButton.Top - _reqThumb.Bottom);
			}

			return Rectangle.Empty;
		}

		/// <summary>
		/// Returns true when a left press on the bar was handled. An arrow click scrolls by one
		/// cell plus spacing, a gap click by one viewport, and a press on the thumb starts a drag.
		/// </summary>
		internal bool HandleMouseDown(MouseEventArgs e)
		{
			Point ptMouse = e.Location;

			if (e.Button == MouseButtons.Left && _rectVScrollBar.Contains(ptMouse))
			{
				C1TileControl panel = _tilePanel;
				Rectangle rUp = _reqUpButton, rDn = _reqDnButton;
				int ofs = 0;

				bool horz = panel.Horizontal;

				if (rUp.Contains(ptMouse))
				{
					// One cell plus spacing, for example 100 + 10 = 110. The up button uses a
					// positive amount and the down button a negative one; in horizontal RTL both
					// signs are flipped.
					ofs = panel.CellSpacing + (horz ? panel.CellWidth : panel.CellHeight); 
					if (horz && panel.Rtl)
						ofs = -ofs;

					panel.ApplyScrollValue(ofs, 600000);
					panel.FocusItem(ofs, ScrollPart.UpButton);

                    // The painters show an arrow as pressed only while this flag is set and the
                    // panel's AutoScrollPart is that button.
                    _hovered = true;
					_upHover = true;
					panel.Invalidate();
					
					return true;
				}
				else if (rDn.Contains(ptMouse))
				{
					ofs = panel.CellSpacing + (horz ? panel.CellWidth : panel.CellHeight);
					if (!horz || !panel.Rtl)
						ofs = -ofs;

					panel.ApplyScrollValue(ofs, 600000);
					panel.FocusItem(ofs, ScrollPart.DnButton);

					_dnHover = true;
					_hovered = true;
					panel.Invalidate();
					
					return true;
				}
				else if (_visible)
				{
					Rectangle rThumb = _reqThumb;
					if (rThumb.Contains(ptMouse))
					{
						// Sets the drag baseline. HandleMouseMove scales the pointer's movement
						// from _thumbPt and adds it to this offset.
						_thumbState = ThumbState.Pressed;
						_thumbPt = ptMouse;
						_thumbOffset = panel.ScrollOffset;

						_hovered = true;

						return true;
					}

					Rectangle rBar = _rectVScrollBar;
					Rectangle rPart;
					ScrollPart part = ScrollPart.None;

					if (horz)
					{
						rPart = new Rectangle(rUp.Right, rBar.Top,
							rThumb.Left - rUp.Right, rBar.Height);

						if (rPart.Contains(ptMouse))
						{
							part = ScrollPart.BlockUp;
							// In a horizontal bar, the gap before the thumb pages by plus a
							// viewport width and the gap after it by minus one. RTL flips both
							// signs.
							ofs = panel.ViewportWidth;
						}
						else
						{
							rPart = new Rectangle(rThumb.Right, rBar.Top,
								rDn.Left - rThumb.Right, rBar.Height);

							if (rPart.Contains(ptMouse))
							{
								part = ScrollPart.BlockDn;
								ofs = -panel.ViewportWidth;
							}
						}

						if (panel.Rtl)
							ofs = -ofs;
					}
					else
					{
						rPart = new Rectangle(rBar.Left, rUp.Bottom,
							rBar.Width, rThumb.Top - rUp.Bottom);

						if (rPart.Contains(ptMouse))
						{
							part = ScrollPart.BlockUp;
							ofs = panel.ViewportHeight;
						}
						else
						{
							rPart = new Rectangle(rBar.Left, rThumb.Bottom,
								rBar.Width, rDn.Top - rThumb.Bottom);

							if (rPart.Contains(ptMouse))
							{
								part = ScrollPart.BlockDn;
								ofs = -panel.ViewportHeight;
							}
						}
					}

					// If the point lies in neither gap, nothing scrolls and the method returns
					// false.
					if (part != ScrollPart.None)
					{
						panel.ApplyScrollValue(ofs, 2000000);
						panel.FocusItem(ofs, part);

						_hovered = true;
						panel.Invalidate();

						return true;
					}
				}
				else
				{
					// only inactive thumb
					_thumbState = ThumbState.Pressed;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Ends an arrow, gap or thumb interaction: calls the panel's Block and, unless a gap was
		/// clicked, recomputes hover from the release point and repaints. Returns false when
		/// nothing was in progress.
		/// </summary>
		internal bool HandleMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ScrollPart part = _tilePanel.AutoScrollPart;
				if (part != ScrollPart.None || _thumbState == ThumbState.Pressed)
				{
					_tilePanel.Block();

					if (part != ScrollPart.BlockUp && part != ScrollPart.BlockDn)
					{
						UpdateHotTrack(e.Location);
						_tilePanel.Invalidate();
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// With no button held, only hover is refreshed. With the left button held, a pressed arrow
		/// tracks whether the pointer is still over it, and a pressed thumb drags.
		/// </summary>
		internal void HandleMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				if (UpdateHotTrack(e.Location))
					_tilePanel.Invalidate();
			}
			else if (e.Button == MouseButtons.Left)
			{
				ScrollPart part = _tilePanel.AutoScrollPart;

				if (part == ScrollPart.UpButton)
				{
					// Moving off the pressed arrow clears its hover flag, which changes its
					// painted state; moving back restores it.
					bool up = _reqUpButton.Contains(e.Location);
					if (up != _upHover)
					{
						_upHover = up;
						_tilePanel.Invalidate();
					}
				}
				else if (part == ScrollPart.DnButton)
				{
					bool dn = _reqDnButton.Contains(e.Location);
					if (dn != _dnHover)
					{
						_dnHover = dn;
						_tilePanel.Invalidate();
					}
				}
				else if (_visible && _thumbState == ThumbState.Pressed)
				{
					if (_tilePanel.Horizontal)
					{
						int newsize, offset;

						Point p = e.Location;
						// A drag turns pixels into offset through the free travel. For example, 45
						// pixels with OffsetLimit -600 and travel 180 gives 45*-600/180 = -150,
						// added to the starting offset. RTL negates the pixel movement.
						newsize = p.X - _thumbPt.X;
						if (_tilePanel.Rtl) newsize = -newsize;

						offset = _reqUpButton.Width;
						offset = _rectVScrollBar.Width - offset - offset - _reqThumb.Width;

						_tilePanel.ScrollOffset = _thumbOffset + (int)((double)newsize * _tilePanel.OffsetLimit / offset);
					}
					else
					{
						Point pt = e.Location;

						int newsize = pt.Y - _thumbPt.Y;
						int offset = _reqUpButton.Height;

						offset = _rectVScrollBar.Height - offset - offset - _reqThumb.Height;

						_tilePanel.ScrollOffset = _thumbOffset + (int)((double)newsize * _tilePanel.OffsetLimit / offset);
					}
				}
			}
		}

		/// <summary>
		/// Refreshes hover from the current pointer only when no mouse button is held, so an arrow
		/// press or a drag keeps its state. Returns true if anything changed, but does not repaint.
		/// </summary>
		internal bool RefreshHoverState()
		{
			bool noButtons = (Control.MouseButtons == MouseButtons.None);
			return noButtons && UpdateHotTrack(_tilePanel.PointToClient(Control.MousePosition));
		}

		/// <summary>
		/// Recomputes arrow and thumb hover from a point. Assigning _thumbState here also ends any
		/// Pressed state. Returns true only when arrow hover or thumb state changed; _hovered is
		/// updated but not counted in the result.
		/// </summary>
		private bool UpdateHotTrack(Point ptMouse)
		{
			bool upHover = false, dnHover = false;
			ThumbState ts = ThumbState.None;

			_hovered = _rectVScrollBar.Contains(ptMouse);

			if (_reqUpButton.Contains(ptMouse))
				upHover = true;
			if (_reqDnButton.Contains(ptMouse))
				dnHover = true;
			if (_reqThumb.Contains(ptMouse))
				ts = ThumbState.Hover;

			if (upHover != _upHover ||
				dnHover != _dnHover ||
				ts != _thumbState)
			{
				_upHover = upHover;
				_dnHover = dnHover;
				_thumbState = ts;

				return true;
			}
			return false;
		}

		#endregion

		private enum ScrollBarPart
		{
			HorizontalStart,
			HorizontalEnd,
			VerticalStart,
			VerticalEnd,
			Thumb
		}

		private enum ThumbState
		{
			None,
			Hover,
			Pressed
		}
	}
}
