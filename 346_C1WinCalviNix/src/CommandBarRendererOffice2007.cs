/*
 * Paints command bars, menus, toolbars and their items in the Office 2007 look, as a
 * CommandBarRenderer subclass. Most drawing methods follow the same path: they fetch the
 * VsdOffice2007 style for the link's bar, map the link's state to a TOOLBAR state through
 * GetBtnState, and get the matching button colors from that style to build brushes and pens.
 * Whether the style is themed picks between DrawThemedBox drawing and hand-drawn frames, borders
 * and gradients. A few methods briefly change a colors object's border and then restore it, so the
 * next caller sees it unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using TOOLBAR = C1.Util.Win.TOOLBAR;

namespace C1.Win.CalviNix
{
	#region CommandBarRendererOffice2007 class
	// CommandBarRendererOffice2007
	//
	// It renders command bars in Office 2007 fashion.
	internal class CommandBarRendererOffice2007 : CommandBarRenderer
	{
		// returns the toolbar state of a command link
		private static TOOLBAR GetBtnState(CalviNixLink cl)
		{
			// The order of the tests sets priority. Checked wins only when the link has no mouse
			// state. Then come pressed and open, then hot. Disabled overrides every earlier
			// result. For example, a checked item under the mouse yields TS_HOTCHECKED, but
			// TS_DISABLED if the link is disabled.
			TOOLBAR state = TOOLBAR.TS_NORMAL;			
			if (cl.State == ItemStateEnum.None && cl.Command.Checked)
				state = TOOLBAR.TS_CHECKED;
			else if (cl.State == ItemStateEnum.Pressed || cl.Command.Pressed) // mouse pressed triggers, also command from keyboard does
				state = TOOLBAR.TS_PRESSED;
			else if (cl.State == ItemStateEnum.Open) // when opening arrow we can stay in hot state, so we mamually press the command
				state = TOOLBAR.TS_PRESSED; 
			else if (cl.State == ItemStateEnum.Hot)
				state = cl.Command.Checked ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
			if (!cl.Enabled)
				state = TOOLBAR.TS_DISABLED;
			return state;
		}
 
		#region Overridings
		/// <summary>
		/// Gets the value indicating look and feel.
		/// </summary>
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2007; }
		}

		/// <summary>
		/// Example with textHeight 13: a C1MainMenu gets 17 pixels, and any other bar gets the
		/// larger of 23 and the system menu height.
		/// </summary>
		public override int GetItemSize(ICalviNixBar bar, int textHeight)
		{
			if (bar is C1MainMenu)
				return textHeight + 4;
			return Math.Max(textHeight + 10, SystemInformation.MenuHeight);
		}

		public override int GetDragWidth()
		{
			return 7;
		}

		/// <summary>
		/// Returns the same widths that DrawCommandDelimiter uses when it sizes the separator
		/// strip.
		/// </summary>
		public override int GetDelimiterWidth(ICalviNixBar bar)
		{
			if (bar is C1ToolBar)
				return 6;
			return 3; // 1+1+1 pixels
		}

		public override int GetToolbarPadding()
		{
			return 1;
		}

		public override int GetExtArrowWidth()
		{
			return 12;
		}

		public override bool HasMenuTab()
		{
			return false;
		}

		public override bool HasMenuShadow()
		{
			return true;
		}

		public override bool DependsOnThemes()
		{
			return false;
		}

		/// <summary>
		/// Deflates the available rectangle across the bar's thickness only: 2 pixels per side on a
		/// C1ToolBar, 1 elsewhere. For example, a horizontal toolbar with avail (0,0,40,24) gives
		/// (0,2,40,20). A vertical bar trims left and right instead.
		/// </summary>
		public override Rectangle GetOutOffset(CalviNixLink cl, Rectangle avail)
		{
			Rectangle r = avail;
			ICalviNixBar b = cl.CommandBar;

			if (b.Horizontal)
			{
				if (b is C1ToolBar)
					r = new Rectangle(avail.Left, avail.Top+2, avail.Width, avail.Height-2-2);
				else
					r = new Rectangle(avail.Left, avail.Top+1, avail.Width, avail.Height-1-1);
			}
			else
			{
				if (b is C1ToolBar)
					r = new Rectangle(avail.Left+2, avail.Top, avail.Width-2-2, avail.Height);
				else
					r = new Rectangle(avail.Left+1, avail.Top, avail.Width-1-1, avail.Height);
			}
			return r;
		}

		public override void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// Nothing else is drawn when the rectangle is empty or when DrawCommandIcon returns
			// true.
			if (r.IsEmpty || DrawCommandIcon(cl, g, r, false))
				return;

			Rectangle inner = r;
			inner.Inflate(-1, -1);
			// The image is placed one pixel inside r. The target rectangle is passed by ref, so
			// PrepareImage may adjust it before drawing.
			Image img = VisualStyleRenderer.PrepareImage(cl.Command.Image, cl.Command.GetImageTransparentColor(), ref inner);

			// regular image
			if (cl.Enabled)
				g.DrawImage(img, inner,
					0, 0, img.Width, img.Height,
					GraphicsUnit.Pixel);
			else 
				// disabled image
				DrawDisabledImage(g, inner, img);
		}

		/// <summary>
		/// Draws the caption, plus the shortcut text for menu-like bars, in the color of the link's
		/// current button state.
		/// </summary>
		public override void DrawCommandText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			bool menuText = bar.BarLikeMenu;
			Font font = bar.Font;

			// calculate default item font
			if (menuText && cl.DefaultItem)
			{
				// A default menu item is shown bold. If the bar font is already bold it is shown
				// underlined instead, and if it is both, the bar font is kept.
				if (!bar.Font.Bold)
					font = new Font(bar.Font, FontStyle.Bold);
				else if (!bar.Font.Underline)
					font = new Font(bar.Font, FontStyle.Underline);
			}

			// get drawing data
			var style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;
			TOOLBAR state = GetBtnState(cl);
			VsdOffice2007.BtnColors bc = style.GetBtnColors(state);

			string text = PrepareText(cl);
			Brush foreBrush = style.CreateForeBrush(bc.Text);

			// A main menu item with no interaction uses the menu's main text color rather than the
			// normal button text color.
			if (bar is C1MainMenu && state == TOOLBAR.TS_NORMAL)
				foreBrush = style.CreateForeBrush(style.MenuColor.MainText);

			// we draw the text with a brush, calculated from the text color. Transparency is not supported in text color in Office2007.
			g.DrawString(text,
				font, foreBrush, r, bar.TextFormat);

			// draw shortcut
			if (menuText && cl.Command.Shortcut != Keys.None && cl.Command.ShowShortcut)
			{
				// The shortcut is drawn into the same rectangle as the caption. Only the bar's
				// ShortcutFormat keeps it apart from the text.
				g.DrawString(ShortcutHelper.GetShortcutText(cl.Command),
					font, foreBrush, r, bar.ShortcutFormat);
			}
		}

		/// <summary>
		/// Fills the caption area with the menu caption color, then draws the caption text on top
		/// of it.
		/// </summary>
		public override void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			var bar = cl.CommandBar;
			var style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;
			Brush brush = style.CreateBrush(style.MenuColor.CaptionArea);
			g.FillRectangle(brush, r);
			brush = style.CreateForeBrush(style.MenuColor.ItemText);
			g.DrawString(CaptionText(cl), bar.Font, brush, r, BarAddIn.s_toolBarFormat);
		}

		/// <summary>
		/// Draws the background and frame of a command. Themed styles go through DrawThemedBox.
		/// Otherwise the method fills and frames the area itself. In both cases a hot drop-down
		/// button is split into a text part and an arrow part.
		/// </summary>
		public override void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr)
		{
			if (r.Width == 0 || r.Height == 0)
				return;

			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;
			TOOLBAR state = GetBtnState(cl);
			// Themed styles have no separate hot-checked look, so that state falls back to the
			// plain hot colors.
			if (style.Themed && state == TOOLBAR.TS_HOTCHECKED)
				state = TOOLBAR.TS_HOT;
			VsdOffice2007.BtnColors bc = style.GetBtnColors(state);
			Brush back = null;

			// themed or non-themed menu?
			if (cl.Bar is C1MainMenu && state == TOOLBAR.TS_NORMAL && !style.Themed)
			{
				// create main menu background brush
				back = style.CreateBrush(style.MenuColor.MainArea);
			}
			else
			{
				// create button background brush
				Rectangle rr = new Rectangle(r.X, r.Y, r.Width,r.Height);
				back = style.CreateTopDownBrush(bc, rr, false);
			}

			// A custom back color replaces the chosen brush, but only for non-themed styles.
			if (style.BackColor != style.DefaultBackColor && !style.Themed)
				back = style.CreateBrush(style.BackColor);

			if (style.Themed)
			{
				// Plain and submenu items are a single themed box and finish here. A drop-down
				// button continues so its two halves can be shaded apart. Any other arrow kind
				// draws nothing.
				switch (cl.ArrowRectKind)
				{
					case ArrowRectEnum.None:
					case ArrowRectEnum.Submenu:
						DrawThemedBox(g, r, back, bc.Border, bc.ThemedCorners);
						return;
					case ArrowRectEnum.DropDown:
						break;
					default:
						return;
				}

				// the opened menu of a parked bar is drawn without border
				Color orgColor = bc.Border.Color;
				// The border color is swapped in place and restored right after drawing, so the
				// colors object is left as it was found.
				bool parkedMenu = cl.Command is CalviNixMenu && cl.CommandBar.BarIsParked && state == TOOLBAR.TS_PRESSED;
				if (parkedMenu)
					bc.Border.Color = Color.Transparent;
				DrawThemedBox(g, r, back, bc.Border, bc.ThemedCorners);
				if (parkedMenu)
					bc.Border.Color = orgColor;

				// split the button into the text part and the arrow part
				Rectangle textRect = r;
				// Example: r 40 wide with a 12-pixel arrow leaves a 28-pixel text part. In
				// right-to-left layout the text part also moves 12 pixels right, because the arrow
				// is on the left.
				textRect.Width -= arrowr.Width;
				if (cl.Bar.RightToLeft == RightToLeft.Yes)
					textRect.X += arrowr.Width;

				Padding thickness = bc.Border.Thickness;
				// When the mouse is over the arrow, the arrow's inside (within the border
				// thickness) keeps the state brush and the text part gets the lighter gradient.
				// The next branch handles the mouse over the text, the other way round.
				if (cl.OverArrow && state == TOOLBAR.TS_HOT)
				{
					Rectangle inner = new Rectangle(arrowr.X + thickness.Left, arrowr.Y + thickness.Top,
						arrowr.Width - thickness.Left - thickness.Right, arrowr.Height - thickness.Top - thickness.Bottom);
					g.FillRectangle(back, inner);
					back = style.CreateBrush(bc.LightTopDownColors, bc.TopDownPositions, r, false);
					g.FillRectangle(back, textRect);
				}
				else if (!cl.OverArrow && state == TOOLBAR.TS_HOT)
				{
					Rectangle inner = new Rectangle(textRect.X + thickness.Left, textRect.Y + thickness.Top,
						textRect.Width - thickness.Left - thickness.Right, textRect.Height - thickness.Top - thickness.Bottom);
					g.FillRectangle(back, inner);
					back = style.CreateBrush(bc.LightTopDownColors, bc.TopDownPositions, r, false);
					g.FillRectangle(back, arrowr);
				}
			}
			else
			{
				// Active, dragged or checked items get a frame. The fill is then deflated by one
				// pixel so the frame can be drawn on the outer ring.
				bool framed = (state != TOOLBAR.TS_NORMAL && state != TOOLBAR.TS_DISABLED) || cl.State == ItemStateEnum.Dragged || cl.Command.Checked;

				// shrink by 1 pixel to fit the frame
				if (framed)
					r.Inflate(-1, -1);

				switch (cl.ArrowRectKind)
				{
					case ArrowRectEnum.None:
					case ArrowRectEnum.Submenu:
						g.FillRectangle(back, r);
						break;
					case ArrowRectEnum.DropDown:
					{
						// split the button into the text part and the arrow part
						Rectangle textRect = r;
						textRect.Width -= arrowr.Width;
						if (cl.Bar.RightToLeft == RightToLeft.Yes)
							textRect.X += arrowr.Width;
						// When framed, the text part is widened one pixel to make up for the
						// deflation, so no gap is left beside the arrow part.
						if (framed)
							textRect.Width += 1;

						if (cl.OverArrow && state == TOOLBAR.TS_HOT)
						{
							g.FillRectangle(back, arrowr);
							back = style.CreateBrush(bc.LightTopDownColors, bc.TopDownPositions, r, false);
							g.FillRectangle(back, textRect);
						}
						else if (!cl.OverArrow && state == TOOLBAR.TS_HOT)
						{
							g.FillRectangle(back, textRect);
							back = style.CreateBrush(bc.LightTopDownColors, bc.TopDownPositions, r, false);
							g.FillRectangle(back, arrowr);
						}
						else
							g.FillRectangle(back, r);
						break;
					}
				}

				// draw the frame
				if (framed)
				{
					// Draws the inner highlight inside the fill, then restores r and outlines it
					// with a pen built from the selection border gradient.
					Office2007DrawUtil.DrawNoTopBorder(g, r, style.CreatePen(bc.InnerBorder));
					r.Inflate(1, 1);
					back = style.CreateBrush(bc.SelBorderColors, bc.TopDownPositions, r, false);
					using (Pen pen = new Pen(back))
					{
						Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, bc.SelBorderColors[0], true);
					}
				}
			}
		}

		// DrawMenuItemRegion is called to draw the image bar region and the item background.
		
		public override void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize)
		{
			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;
			// create brush
			Brush imgBarArea = null;
			// The image bar is a strip barSize wide down the item's bounds. It sits on the left,
			// or on the right edge in right-to-left layout.
			Rectangle imgBarRect = new Rectangle(cl.Bounds.X, cl.Bounds.Y, barSize, cl.Bounds.Height);

			if (cl.Bar.RightToLeft == RightToLeft.Yes)
				imgBarRect = new Rectangle(cl.Bounds.Right - barSize, cl.Bounds.Y, barSize, cl.Bounds.Height);

			// Without a back image, non-recent items get a lightened image bar color. With a back
			// image that extends into the image bar, the plain color brush is used. Every other
			// case uses the fore brush of that color.
			if (!cl.IsRecent && style.BackImage == null)
			{
				imgBarArea = style.CreateBrush(ControlPaint.LightLight(style.MenuColor.ImageBarArea));
			}
			else if (style.BackImage != null && style.BackImageInImageBar)
			{
				imgBarArea = style.CreateBrush(style.MenuColor.ImageBarArea);
			}
			else
			{
				imgBarArea = style.CreateForeBrush(style.MenuColor.ImageBarArea);
			}

			g.FillRectangle(imgBarArea, imgBarRect);

			Rectangle lineRect = imgBarRect;

			// draw the delimiter between image bar and text bar
			if (cl.Bar.RightToLeft == RightToLeft.No)
			{
				// In left-to-right layout the strip is widened by one pixel before its right edge
				// line is drawn. In right-to-left layout the left edge is drawn without widening.
				lineRect.Width += 1;
				Pen pen = style.CreatePen(style.MenuColor.Separator);
				Office2007DrawUtil.DrawRightBorder(g, lineRect, pen);
			}
			else
			{
				Pen pen = style.CreatePen(style.MenuColor.Separator);
				Office2007DrawUtil.DrawLeftBorder(g, lineRect, pen);
			}

			// draw the bar region - border, background

			if (cl.State == ItemStateEnum.Hot || cl.State == ItemStateEnum.Open || style.Themed)
			{
				// This block runs for hot or open items, or for every item when the style is
				// themed. Enabled items get a filled highlight. Disabled ones get at most an
				// outline.
				if (cl.Enabled)
				{
					if (!style.Themed)
					{
						// create brush
						imgBarArea = style.CreateBrush(style.MenuColor.SelItemColors, style.MenuColor.SelItemPositions, imgBarRect, false);
						// shrink by 1 pixel to fit the frame and draw item background
						r.Inflate(-1, -1);
						// The highlight gradient is sized to the image bar rectangle, not to r, so
						// its color stops follow the strip's height.
						g.FillRectangle(imgBarArea, r);

						// draw the top border
						Color topBorderColor = style.MenuColor.SelItemColors[0];
						Office2007DrawUtil.DrawNoTopBorder(g, r, style.CreatePen(topBorderColor));

						r.Inflate(1, 1);
						// selection item border
						imgBarArea = style.CreateBrush(style.MenuColor.SelItemBorder, style.MenuColor.SelItemPositions, imgBarRect, false);
						using (Pen pen = new Pen(imgBarArea))
						{
							Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, style.MenuColor.SelItemBorder[0], true);
						}
					}
					else
					{
						// get button drawing data
						TOOLBAR state = GetBtnState(cl);
						// Themed items reuse the button colors of their state, with hot-checked
						// folded into hot, as in DrawCommandRegion.
						if (style.Themed && state == TOOLBAR.TS_HOTCHECKED)
							state = TOOLBAR.TS_HOT;
						VsdOffice2007.BtnColors bc = style.GetBtnColors(state);

						Rectangle rr = new Rectangle(r.X,r.Y,r.Width,r.Height);
						// create button background brush
                        imgBarArea = style.CreateTopDownBrush(bc, rr, false);
						DrawThemedBox(g, r, imgBarArea, bc.Border, bc.ThemedCorners);
					}
				}
				else
				{
					// Disabled non-themed items get the same top line and rounded selection border
					// as enabled ones, but no fill.
					if (!style.Themed)
					{
						// shrink by 1 pixel to fit the frame and draw item background
						r.Inflate(-1, -1);

						// draw the top border
						Color topBorderColor = style.MenuColor.SelItemColors[0];
						Office2007DrawUtil.DrawNoTopBorder(g, r, style.CreatePen(topBorderColor));

						r.Inflate(1, 1);
						// selection item border
						imgBarArea = style.CreateBrush(style.MenuColor.SelItemBorder,
							style.MenuColor.SelItemPositions, imgBarRect, false);
						using (Pen pen = new Pen(imgBarArea))
						{
							Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, style.MenuColor.SelItemBorder[0], true);
						}
					}
					else if (cl.State == ItemStateEnum.Hot)
					{
						// get button drawing data
						VsdOffice2007.BtnColors bc = style.GetBtnColors(TOOLBAR.TS_HOT);

						// create button background brush
						imgBarArea = Brushes.Transparent;

						// A zero-thickness themed border would leave a disabled hot item with no
						// visible cue. So a 1-pixel border is forced, gray if transparent, and the
						// original thickness and color are restored afterwards.
						if (bc.Border.Thickness.All == 0)
						{
							// always draw thin disabled border if border should not be drawn
							bc.Border.Thickness = new Padding(1);
							Color orgcolor = bc.Border.Color;
							if (bc.Border.Color == Color.Transparent)
								bc.Border.Color = Color.Gray;

							DrawThemedBox(g, r, imgBarArea, bc.Border, bc.ThemedCorners);

							bc.Border.Thickness = new Padding(0);
							bc.Border.Color = orgcolor;
						}
						else
						{
							DrawThemedBox(g, r, imgBarArea, bc.Border, bc.ThemedCorners);
						}
					}
				}
			}

			// add command checked overlapper
			if (cl.Command.Pressed)
			{
				// Pressed commands get a filled check area inside CheckRect, framed by the check
				// border color. It is drawn after the highlight so it stays visible.
				r = cl.CheckRect;
				imgBarArea = style.CreateForeBrush(style.MenuColor.CheckArea);
				// shrink by 1 pixel to fit the frame and draw item background
				r.Inflate(-1, -1);
				g.FillRectangle(imgBarArea, r);

				// draw border
				r.Inflate(1, 1);
				Pen pen = style.CreatePen(style.MenuColor.CheckBorder);
				Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, style.MenuColor.CheckBorder, true);
			}
		}
		#endregion

		/// <summary>
		/// Draws the overflow arrow glyph and, except on the customizer link, two small move
		/// arrows. Both are built from single-pixel lines in an arrow color over a shadow color. A
		/// rectangle taller than it is wide gets the vertical layout, and any other shape gets the
		/// horizontal one.
		/// </summary>
		protected override void DrawBarExtension(CalviNixLink cl, Graphics g, Rectangle r, bool hi)
		{
			var style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;
			TOOLBAR state = GetBtnState(cl);
			VsdOffice2007.BtnColors bc = style.GetBtnColors(state);

			var fore = style.CreatePen(bc.Arrow);
			var shadow = style.CreatePen(bc.ArrowShadow);

			// In the vertical layout the glyph sits near the bottom, and the move arrows sit near
			// the top and are mirrored in right-to-left layout.
			if (r.Height > r.Width)
			{
				// vertical arrow
				g.DrawLine(shadow, r.X+4, r.Bottom-9, r.X+8, r.Bottom-9);
				g.DrawLine(fore, r.X+3, r.Bottom-10, r.X+7, r.Bottom-10);

				g.DrawLine(shadow, r.X+4, r.Bottom-6, r.X+8, r.Bottom-6);
				g.DrawLine(shadow, r.X+5, r.Bottom-5, r.X+7, r.Bottom-5);
				g.DrawLine(shadow, r.X+6, r.Bottom-5, r.X+6, r.Bottom-4);
				g.DrawLine(fore, r.X+3, r.Bottom-7, r.X+7, r.Bottom-7);
				g.DrawLine(fore, r.X+4, r.Bottom-6, r.X+6, r.Bottom-6);
				g.DrawLine(fore, r.X+5, r.Bottom-6, r.X+5, r.Bottom-5);

				// SetBand button should not have a move arrows.
				if (!(cl is CalviNixCustomizer))
				{
					if (cl.Bar.RightToLeft == RightToLeft.No)
					{
						// move
						g.DrawLine(shadow, r.X+3, r.Y+6, r.X+3, r.Y+8);
						g.DrawLine(shadow, r.X+3, r.Y+7, r.X+4, r.Y+7);
						g.DrawLine(fore, r.X+2, r.Y+5, r.X+2, r.Y+7);
						g.DrawLine(fore, r.X+2, r.Y+6, r.X+3, r.Y+6);

						g.DrawLine(shadow, r.X+7, r.Y+6, r.X+7, r.Y+8);
						g.DrawLine(shadow, r.X+7, r.Y+7, r.X+8, r.Y+7);
						g.DrawLine(fore, r.X+6, r.Y+5, r.X+6, r.Y+7);
						g.DrawLine(fore, r.X+6, r.Y+6, r.X+7, r.Y+6);
					}
					else
					{
						// move
						g.DrawLine(shadow, r.X+4, r.Y+6, r.X+4, r.Y+8);
						g.DrawLine(shadow, r.X+3, r.Y+7, r.X+4, r.Y+7);
						g.DrawLine(fore, r.X+3, r.Y+5, r.X+3, r.Y+7);
						g.DrawLine(fore, r.X+2, r.Y+6, r.X+3, r.Y+6);

						g.DrawLine(shadow, r.X+8, r.Y+6, r.X+8, r.Y+8);
						g.DrawLine(shadow, r.X+7, r.Y+7, r.X+8, r.Y+7);
						g.DrawLine(fore, r.X+7, r.Y+5, r.X+7, r.Y+7);
						g.DrawLine(fore, r.X+6, r.Y+6, r.X+7, r.Y+6);
					}
				}
			}
			else
			{
				// horizontal arrow
				g.DrawLine(shadow, r.Right-9, r.Y+4, r.Right-9, r.Y+8);
				// In the horizontal layout the glyph sits near the right edge and the move arrows
				// near the left, with no right-to-left mirroring.
				g.DrawLine(fore, r.Right-10, r.Y+3, r.Right-10, r.Y+7);

				g.DrawLine(shadow, r.Right-6, r.Y+4, r.Right-6, r.Y+8);
				g.DrawLine(shadow, r.Right-5, r.Y+5, r.Right-5, r.Y+7);
				g.DrawLine(shadow, r.Right-5, r.Y+6, r.Right-4, r.Y+6);
				g.DrawLine(fore, r.Right-7, r.Y+3, r.Right-7, r.Y+7);
				g.DrawLine(fore, r.Right-6, r.Y+4, r.Right-6, r.Y+6);
				g.DrawLine(fore, r.Right-6, r.Y+5, r.Right-5, r.Y+5);

				// SetBand button should not have a move arrows.
				if (!(cl is CalviNixCustomizer))
				{
					// move
					g.DrawLine(shadow, r.X+6, r.Y+3, r.X+8, r.Y+3);
					g.DrawLine(shadow, r.X+7, r.Y+3, r.X+7, r.Y+4);
					g.DrawLine(fore, r.X+5, r.Y+2, r.X+7, r.Y+2);
					g.DrawLine(fore, r.X+6, r.Y+2, r.X+6, r.Y+3);

					g.DrawLine(shadow, r.X+6, r.Y+7, r.X+8, r.Y+7);
					g.DrawLine(shadow, r.X+7, r.Y+7, r.X+7, r.Y+8);
					g.DrawLine(fore, r.X+5, r.Y+6, r.X+7, r.Y+6);
					g.DrawLine(fore, r.X+6, r.Y+6, r.X+6, r.Y+7);
				}
			}
		}

		// draw border using splitter rules
		public override void DrawMenuBarBorder(CalviNixMenu bar, Graphics g, Rectangle r, GraphicsPath path)
		{
			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

			Pen pen;
			// The non-themed border also paints the 1x1 rectangle at the bottom-right corner after
			// the rounded border.
			if (!style.Themed) {
				pen = style.CreatePen(style.MenuColor.Border);
				Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, (style ).MenuColor.Border, true);
				g.DrawRectangle(pen, new Rectangle(r.Right-1, r.Bottom-1, 1, 1));

			}
			else{
                // Note: Border drawn with a transparent brush has a white border in Colorful theme,
                // so we fallback to the background color.
                var borderColor = style.MenuColor.Border == Color.Transparent ? style.BackColor :  style.MenuColor.Border;

				// The themed border strokes both the bounding rectangle and the given path.
				pen = style.CreatePen(borderColor);
				g.DrawRectangle(pen, r);
				g.DrawPath(pen, path);
			}
		}

		public override void FillDockRegion(System.Windows.Forms.Control c, Rectangle r, Graphics g)
		{
			// Does nothing unless a ControlBar exists, its style is VsdOffice2007, it has a
			// control, and c has a positive size. Only then is r filled with the main area color.
			if (ControlBar == null || !(ControlBar.StyleDescriptor is VsdOffice2007))
				return;

			VsdOffice2007 style = GetStyleDescriptorAndCheck(ControlBar) as VsdOffice2007;
			if (ControlBar.Control != null)
			{
				if (c.Width > 0 && c.Height > 0)
				{
					Brush backBrush = style.CreateBrush(style.MenuColor.MainArea);
					g.FillRectangle(backBrush, r);
				}
			}
		}

		public override bool SolidBackgound
		{
			get { return false; }
		}

		/// <summary>
		/// Fills a toolbar background. Drop-down menu toolbars look like a menu. Any other toolbar
		/// gets a gradient or flat fill, with a border when themed or when it has a bordered style.
		/// </summary>
		public override void FillToolBarRegion(C1ToolBar bar, Rectangle r, Graphics g)
		{
			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			Brush backBrush = null;

			// drop down buttons are drawn with menu color
			if (bar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				// Deflate, fill, re-inflate, then stroke: the background stays inside the 1-pixel
				// rounded border drawn on the original rectangle.
				r.Inflate(-1, -1);
				backBrush = style.CreateBrush(style.MenuColor.ItemArea);
				g.FillRectangle(backBrush, r);

				// draw border
				r.Inflate(1, 1);
				Color menuBorderColor = style.MenuColor.Border;
				Office2007DrawUtil.DrawRoundRectBorder(g, r, style.CreatePen(menuBorderColor), menuBorderColor, true);
				return;
			}

			// draw toolbar background
			VsdOffice2007.BtnColors bc = style.BarColors;

			// Auto-sized toolbars get the bar gradient and others the flat main area color. A
			// custom back color overrides both, themed or not.
			if (bar.AutoSize)
				backBrush = style.CreateTopDownBrush(bc, r, false);
			else
				backBrush = style.CreateBrush(style.MenuColor.MainArea);

			if (style.BackColor != style.DefaultBackColor)
				backBrush = style.CreateBrush(style.BackColor);

			// draw background and border
			Color borderColor = bc.OuterBorder;

			if (style.Themed)
				DrawThemedBox(g, r, backBrush, bc.Border, bc.ThemedCorners);
			// draw box
			else if (bar.Border.Width != 0 && !borderColor.IsEmpty)
			{
				// smaller to fit background
				r.Inflate(-1, -1);
				g.FillRectangle(backBrush, r);

				r.Inflate(1, 1);
				Office2007DrawUtil.DrawRoundRectBorder(g, r, style.CreatePen(borderColor), borderColor, true);
			}
			else
				g.FillRectangle(backBrush, r);
		}

		public override void FillMainMenuRegion(C1MainMenu bar, Rectangle r, Graphics g)
		{
			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			Brush backBrush = null;

			// draw main menu background
			if (style.BackColor != style.DefaultBackColor)
				backBrush = style.CreateBrush(style.BackColor);
			else
				backBrush = style.CreateBrush(style.MenuColor.MainArea);
			g.FillRectangle(backBrush, r);
		}

		public override void FillMenuBarRegion(CalviNixMenu bar, Graphics g, GraphicsPath path)
		{
			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			// Fills only the given path, so any area outside the menu's outline is left untouched.
			Brush backBrush = style.CreateBrush(style.MenuColor.ItemArea);

			g.FillPath(backBrush, path);
		}

		public override void DrawCommandDelimiter(CalviNixLink cl, Graphics g)
		{
			// Example on a menu: image bar 22 wide, or 44 with SeparateCheckBar, PaddingH 4,
			// bounds 200 wide at X 0. The image bar strip is filled, and the separator line then
			// runs from X 26 to 200 at Y+1.
			int w = cl.CommandBar is C1ToolBar ? 6 : 3; // 1+1+1 pixels
			Rectangle r = cl.Bounds;
			var style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;

			if (cl.CommandBar.Horizontal)
				r = new Rectangle(r.X, r.Y, w, r.Height);
			else
				r = new Rectangle(r.X, r.Y, r.Width, w);

			Pen sep = style.CreatePen(style.MenuColor.Separator);
			Brush barBrush = null;

			bool rtl = (cl.Bar.RightToLeft != RightToLeft.No);

			// draw separator in command bar
			if (cl.CommandBar is CalviNixMenu)
			{
				bool comBar = ((CalviNixMenu)cl.CommandBar).SeparateCheckBar;
				int imagebarSizeWidth = cl.CommandBar.DefaultItemSize;
				if (comBar)
					imagebarSizeWidth *= 2;

				// The image bar rectangle starts at r.X regardless of layout direction. Only the
				// item area fill and the line below account for right-to-left.
				Rectangle imgBarRect = new Rectangle(r.X, r.Y, imagebarSizeWidth, w);

				// In design mode a hot separator is highlighted across its whole bounds, so it can
				// be seen as selected.
				if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
				{
					barBrush = style.CreateBrush(style.MenuColor.SelItemColors, style.MenuColor.SelItemPositions, imgBarRect, false);
					g.FillRectangle(barBrush, cl.Bounds);
				}
				else
				{
					barBrush = style.CreateForeBrush(style.MenuColor.ImageBarArea);
					g.FillRectangle(barBrush, imgBarRect);

					// delimiter
					barBrush = style.CreateBrush(style.MenuColor.ItemArea);
					// The item area beside the image bar is filled 3 pixels tall, matching the
					// menu delimiter width.
					g.FillRectangle(barBrush, r.X + (rtl ? 0 : imagebarSizeWidth), r.Y, r.Width - imagebarSizeWidth + 1, 3);
				}

				// In right-to-left layout the line keeps its left start and only loses width,
				// leaving the image bar side free on the right.
				if (!rtl)
					r.X += imagebarSizeWidth + cl.CommandBar.PaddingH;

				r.Width -= (imagebarSizeWidth + cl.CommandBar.PaddingH);

				g.DrawLine(sep, r.X, r.Y+1, r.Right, r.Y+1);
			}
			else
			{
				if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
				{
					barBrush = style.CreateBrush(style.MenuColor.SelItemColors, style.MenuColor.SelItemPositions, r, false);
					g.FillRectangle(barBrush, cl.Bounds);
				}

				var bc = style.GetBtnColors(TOOLBAR.TS_NORMAL);
				
				// draw
				sep = style.CreatePen(bc.OuterBorder);
				Pen pen2 = style.CreatePen(bc.InnerBorder);

				// Toolbars get an etched two-pixel line: the outer border color, then the inner
				// border color offset one pixel down and right.
				if (cl.CommandBar.Horizontal)
				{
					g.DrawLine(sep, r.X+2, r.Y+4, r.X+2, r.Bottom-4);
					g.DrawLine(pen2, r.X+3, r.Y+5, r.X+3, r.Bottom-3);
				}
				else
				{
					g.DrawLine(sep, r.X+4, r.Y+2, r.Right-4, r.Y+2);
					g.DrawLine(pen2, r.X+5, r.Y+3, r.Right-3, r.Y+3);
				}
			}
		}

		public override void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle r, bool sep)
		{
			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;
			TOOLBAR state = GetBtnState(cl);
			VsdOffice2007.BtnColors bc = style.GetBtnColors(state);

			// draw separator first on the left/right of the arrow box
			if (sep)
			{
				// The separator sits on the arrow box edge facing the text: left in left-to-right
				// layout, right otherwise.
				if (cl.Bar.RightToLeft == RightToLeft.No)
					g.DrawLine(style.CreatePen(bc.OuterBorder), r.X, r.Y+1, r.X, r.Bottom-2);
				else
					g.DrawLine(style.CreatePen(bc.OuterBorder), r.Right, r.Y+1, r.Right, r.Bottom-2);
			}

			// draw arrow
			r.Offset(0, 1);
			// The arrow is drawn twice: the shadow one pixel lower first, then the arrow at the
			// original spot, so a one-pixel drop shadow shows below it.
			SysImages.DrawDownArrow(g, bc.ArrowShadow, r);
			r.Offset(0, -1);
			SysImages.DrawDownArrow(g, bc.Arrow, r);
		}

		public override void DrawSubMenuArrow(CalviNixLink cl, Graphics g, Rectangle r)
		{
			VsdOffice2007 style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;
			// Right-to-left bars use the left-pointing submenu arrow.
			if (cl.Bar.RightToLeft == RightToLeft.No)
				SysImages.DrawSubmenuArrow(g, style.MenuColor.SubmenuArrow, r);
			else
				SysImages.DrawSubmenuArrowLeft(g, style.MenuColor.SubmenuArrow, r);
		}

		public override void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle r)
		{
			// flags
			bool horz = bar.Horizontal;

			// orientation
			Rectangle rr = r;
			// Dots start 3 pixels across and 4 along the bar. The limit rectangle is shortened 4
			// pixels in the direction the dots step, so the last dot stays clear of the far edge.
			Point p = new Point(r.X+3, r.Y+4);
			if (horz)
				rr.Height -= 4;		// sep.width + space
			else
			{
				p.X = r.X + 4;
				p.Y = r.Y + 3;
				rr.Width -= 4;
			}

			// iteration
			int delta_x = (horz) ? 0 : 4;
			int delta_y = (horz) ? 4 : 0;

			// drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			VsdOffice2007.BtnColors bc = style.GetBtnColors(TOOLBAR.TS_NORMAL);
			Brush inner = style.CreateForeBrush(bc.InnerBorder);
			Brush outer = style.CreateForeBrush(bc.OuterBorder);
			// line
			while (rr.Contains(p))
			{
				g.FillRectangle(inner, new Rectangle(p.X+1, p.Y+1, 2, 2));
				g.FillRectangle(outer, new Rectangle(p.X+0, p.Y+0, 2, 2));
				p.Offset(delta_x, delta_y);
			}
		}

		public override void DrawCheckMark(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// get drawing data
			VsdOffice2007 style = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007;

			// sizes
			Point[] p = new Point[3];
			// All three points come from the width alone, so a square r is implied. Example with
			// width 16: delta 2, da 2 and mid 8 give points (L+5,T+8), (L+7,T+10) and (L+11,T+6).
			int delta = r.Width/6;
			int da = r.Width/8;
			int mid = r.Width/2;
			p[1].X = r.Left + r.Width/2 - r.Width/10;
			p[1].Y = r.Top + mid + delta;
			p[0].X = p[1].X - delta;
			p[0].Y = p[1].Y - delta;
			p[2].X = p[0].X + delta * 2 + da;
			p[2].Y = p[1].Y - delta - da;

			Brush backBrush = style.CreateForeBrush(style.MenuColor.CheckArea);
			r.Inflate(-1, -1);
			g.FillRectangle(backBrush, r);
			g.DrawLines(style.CreatePen(style.MenuColor.CheckMark, 2), p);

			Color borderColor = style.MenuColor.CheckBorder;
			r.Inflate(1, 1);
			// Unlike the other border calls, the last argument here is !Themed rather than a fixed
			// true.
			Office2007DrawUtil.DrawRoundRectBorder(g, r, style.CreatePen(borderColor), borderColor, !style.Themed);
		}

		public override void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// The same rectangle is passed as both item and arrow area. Then the overflow glyph is
			// drawn with hi set to false.
			DrawCommandRegion(cl, g, r, r);
			DrawBarExtension(cl, g, r, false);
		}
	}
	#endregion
}
