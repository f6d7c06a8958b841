/*
 * Paints command bars (toolbars, popup menus, main menus and their items) in an Office 2003 style,
 * plus an Office 2010 renderer that reuses the 2007 renderer unchanged except for its
 * look-and-feel value. Each drawing method gets the bar's style descriptor through
 * GetStyleDescriptorAndCheck, casts it to VsdOffice2003, and builds brushes and pens from its
 * colors according to the link's State and its command's Checked and Pressed flags. The size
 * methods and the drawing methods share hard-coded pixel values: the 6/3 delimiter widths and the
 * extension arrow width. Right-to-left bars get mirrored separators, image margins, split-arrow
 * lines and overflow glyphs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	#region CommandBarRendererOffice2003

	/// <summary>
	/// Office 2003 renderer: fills use gradient pairs from the descriptor, and a user BackColor
	/// that differs from DefaultBackColor replaces several of those gradients with a solid fill.
	/// </summary>
	internal class CommandBarRendererOffice2003 : CommandBarRenderer
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get	{return LookAndFeelEnum.Office2003;}
		}

		/// <summary>
		/// Text height plus 8 px of padding, but never below the system menu height; e.g.
		/// textHeight 13 gives 21 unless MenuHeight is larger.
		/// </summary>
		public override int GetItemSize(ICalviNixBar bar, int textHeight)
		{
			return Math.Max(textHeight+8, SystemInformation.MenuHeight);
		}
		
		public override int GetDragWidth()
		{
			return 7;
		}

		/// <summary>
		/// DrawCommandDelimiter uses the same 6 and 3 px values, so change both together.
		/// </summary>
		public override int GetDelimiterWidth(ICalviNixBar bar)
		{
			return bar is C1ToolBar ? 6 : 3;
		}

		public override int GetExtArrowWidth()
		{
			return 13;
		}

		public override bool HasMenuTab()
		{
			return true;
		}

		public override bool HasMenuShadow()
		{
			return true;
		}

		public override bool DependsOnThemes()
		{
			return true;
		}

		/// <summary>
		/// Trims the available rectangle of a non-service link. Horizontal toolbar: 1 px off the
		/// top and 2 off the bottom, e.g. (0,0,23,22) becomes (0,1,23,19). Horizontal non-toolbar
		/// bar: 1 px off top and bottom. Vertical toolbar: 1 px off the left and 2 off the right.
		/// Vertical non-toolbar bars and service links keep avail as is.
		/// </summary>
		public override Rectangle GetOutOffset(CalviNixLink cl, Rectangle avail)
		{
			Rectangle r = avail;
			ICalviNixBar bar = cl.CommandBar;
			if (bar.Horizontal)
			{
				if (bar is C1ToolBar)
				{
					if (cl.IsServiceLink)
						r = avail;
					else
						r = new Rectangle(avail.Left, avail.Top+1, avail.Width, avail.Height-3);
				}
				else
					r = new Rectangle(avail.Left, avail.Top+1, avail.Width, avail.Height-2);
			}
			else if (bar is C1ToolBar)
			{
				if (cl.IsServiceLink)
					r = avail;
				else
					r = new Rectangle(avail.Left+1, avail.Top, avail.Width-3, avail.Height);
			}
			return r;
		}

		/// <summary>
		/// DrawCommandIcon is tried first, and a true result means the picture is already painted.
		/// Otherwise the image is fitted into a rectangle inset 1 px per side; PrepareImage takes
		/// rr by ref and may adjust it before drawing.
		/// </summary>
		public override void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle r)
		{
			if (r.IsEmpty || DrawCommandIcon(cl, g, r, false))
				return;

			Rectangle rr = r;
			rr.Inflate(-1, -1);

			Image img = VisualStyleRenderer.PrepareImage(cl.Command.Image, cl.Command.GetImageTransparentColor(), ref rr);
			
			if (cl.Enabled)
				g.DrawImage(img, rr, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			else
				DrawDisabledImage(g, rr, img);
		}

		public override void DrawCommandText(CalviNixLink cl,
			Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			bool hasShortCut = bar.BarLikeMenu;
			Font f = bar.Font;

			// Only on menu-like bars: a default item is drawn bold, or underlined when the bar
			// font is already bold; a font that is both keeps its own style.
			if (hasShortCut && cl.DefaultItem)
			{
				if (!(bar.Font.Bold))
					f = new Font(bar.Font, FontStyle.Bold);
				else
				{
					if (!(bar.Font.Underline))
						f = new Font(bar.Font, FontStyle.Underline);
				}
			}

			Brush fBrush = null;
			VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;
			if (cl.Enabled)
			{
				// Hot uses ForeHiColor; Open, Pressed, Normal and Dragged use ForeColor; disabled
				// links use ForeDisColor whatever their state.
				switch (cl.State)
				{
					case ItemStateEnum.Open:
					case ItemStateEnum.Pressed:
					case ItemStateEnum.Normal:
					case ItemStateEnum.Dragged:
					fBrush = sd.CreateForeBrush(sd.ForeColor);
					break;
					
					case ItemStateEnum.Hot:
					fBrush = sd.CreateForeBrush(sd.ForeHiColor);
					break;
				}
			}
			else
				fBrush = sd.CreateForeBrush(sd.ForeDisColor);

			string text = PrepareText(cl);
			g.DrawString(text, f, fBrush, r, bar.TextFormat);
			// The shortcut text shares rectangle r with the item text and is placed by
			// ShortcutFormat rather than TextFormat.
			if (hasShortCut && cl.Command.Shortcut != Keys.None && cl.Command.ShowShortcut)
				g.DrawString(ShortcutHelper.GetShortcutText(cl.Command), f, fBrush, r, bar.ShortcutFormat);
		}

		/// <summary>
		/// Draws a caption as a centered label over a horizontal rule. The rule spans the link from
		/// r.X to its right edge at mid-height. r is then centered on that span and filled, which
		/// hides the rule under the text. E.g. r.X 10, r.Width 40, Bounds.Right 110 gives a 100 px
		/// rule and moves r.X to 10 + (100 - 40) / 2 = 40.
		/// </summary>
		public override void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;

            VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;

			Rectangle r1 = r;
			r1 = new Rectangle(r1.X, r1.Y + (r1.Height - 1) / 2, cl.Bounds.Right - r1.X, 1);
			Pen p = sd.CreatePen(sd.SeparatorDark);
			g.DrawLine(p, r1.X, r1.Y, r1.Right, r1.Y);

			r.X = r1.X + (r1.Width - r.Width) / 2;
			r.Inflate(0, -1);

			Brush b = null;
			if (cl.State == ItemStateEnum.Hot)
				b = sd.CreateForeBrush(sd.MenuItemSelected);
			else
				b = sd.CreateBrush(sd.ToolStripDropDownBackground);
			g.FillRectangle(b, r);

			if (cl.State == ItemStateEnum.Hot)
				b = sd.CreateForeBrush(sd.ForeHiColor);
			else
				b = sd.CreateForeBrush(sd.ForeColor);
			g.DrawString(CaptionText(cl), bar.Font, b, r, BarAddIn.s_toolBarFormat);
		}

		/// <summary>
		/// Checked commands fill only when Normal (checked gradient) or Hot/Pressed (pressed
		/// gradient). Unchecked ones use the pressed gradient when pressed, the menu-pressed
		/// gradient when Open, and the selected gradient when Hot. Other cases leave the background
		/// unpainted. The gradient direction follows the bar's orientation.
		/// </summary>
		public override void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr)
		{
			if (r.Width == 0 || r.Height == 0)
				return;

            VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;
			bool vertical = !cl.CommandBar.Horizontal;
			Brush b = null;
			if (cl.Command.Checked)
			{
				if (cl.State == ItemStateEnum.Normal)
					b = sd.CreateForeBrush(sd.ButtonCheckedGradientBegin, sd.ButtonCheckedGradientEnd, r, vertical);
				else if ((cl.State == ItemStateEnum.Hot) || (cl.State == ItemStateEnum.Pressed))
					b = sd.CreateForeBrush(sd.ButtonPressedGradientBegin, sd.ButtonPressedGradientEnd, r, vertical);
			}
			else if (cl.State == ItemStateEnum.Pressed || cl.Command.Pressed)
				b = sd.CreateForeBrush(sd.ButtonPressedGradientBegin, sd.ButtonPressedGradientEnd, r, vertical);
			else if (cl.State == ItemStateEnum.Open)
			{
				b = sd.CreateForeBrush(sd.MenuItemPressedGradientBegin, sd.MenuItemPressedGradientEnd, r, vertical);
				// A custom BackColor replaces the open-state gradient with a solid fill.
				if (sd.BackColor != sd.DefaultBackColor)
					b = sd.CreateBrush(sd.BackColor);
			}
			else if (cl.State == ItemStateEnum.Hot)
				b = sd.CreateForeBrush(sd.ButtonSelectedGradientBegin, sd.ButtonSelectedGradientEnd, r, vertical);
			if (b != null)
				g.FillRectangle(b, r);

			// DrawRectangle covers Width+1 by Height+1 pixels, so the size is reduced by one to
			// keep the outline inside r.
			if (cl.State == ItemStateEnum.Hot || cl.State == ItemStateEnum.Pressed || cl.Command.Pressed || cl.State == ItemStateEnum.Dragged || cl.Command.Checked)
				g.DrawRectangle(sd.CreatePen(sd.ButtonSelectedBorder),
					new Rectangle(r.X, r.Y, r.Width-1, r.Height-1));
		}

		/// <summary>
		/// In Normal state only the image-margin strip, barSize wide and 1 px wider to the outer
		/// side, is painted. Hot and Open fill the whole item and outline it. Other states draw
		/// nothing here.
		/// </summary>
		public override void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize)
		{
            VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;

			Brush b = null;
			Pen border = sd.CreatePen(sd.ButtonSelectedBorder);
			if (cl.State == ItemStateEnum.Normal)
			{
				Rectangle r1 = new Rectangle(cl.Bounds.X - 1, cl.Bounds.Y,
					barSize+1, cl.Bounds.Height);
				// In right-to-left bars the margin strip is placed at the item's right edge
				// instead.
				if (cl.Bar.RightToLeft != RightToLeft.No)
					r1 = new Rectangle(cl.Bounds.Right-barSize, cl.Bounds.Y,
						barSize+1, cl.Bounds.Height);
				// Non-recent items get the revealed margin gradient. Recent items get the normal
				// margin gradient, built with CreateBrush when a back image is shown in the image
				// bar and with CreateForeBrush otherwise.
				if (!cl.IsRecent)
				{
					b = sd.CreateBrush(sd.ImageMarginRevealedGradientBegin, sd.ImageMarginRevealedGradientEnd, r1, true);
				}
				else
				{
					if ((sd.BackImage != null) && sd.BackImageInImageBar)
						b = sd.CreateBrush(sd.ImageMarginGradientBegin, sd.ImageMarginGradientEnd, r1, true);
					else
						b = sd.CreateForeBrush(sd.ImageMarginGradientBegin, sd.ImageMarginGradientEnd, r1, true);
				}
				g.FillRectangle(b, r1);
				// A pressed command gets a filled, outlined box at CheckRect inside the margin.
				if (cl.Command.Pressed)
				{
					b = sd.CreateForeBrush(sd.CheckBackground);
					g.FillRectangle(b, cl.CheckRect);
					g.DrawRectangle(border, new Rectangle(cl.CheckRect.X,cl.CheckRect.Y,cl.CheckRect.Width-1,cl.CheckRect.Height-1));
				}
			}
			else
			{
				if ((cl.State == ItemStateEnum.Hot) ||
					(cl.State == ItemStateEnum.Open))
				{
					// A disabled item that is Hot or Open is filled with the dropdown background
					// but still gets the border.
					if (cl.Enabled)
						b = sd.CreateForeBrush(sd.MenuItemSelected);
					else
						b = sd.CreateBrush(sd.ToolStripDropDownBackground);
					g.FillRectangle(b, r);

					if (cl.Command.Pressed)
					{
						b = sd.CreateForeBrush(sd.CheckSelectedBackground);
						g.FillRectangle(b, cl.CheckRect);
						g.DrawRectangle(border, new Rectangle(cl.CheckRect.X,cl.CheckRect.Y,cl.CheckRect.Width-1,cl.CheckRect.Height-1));
					}
					
					g.DrawRectangle(border,
						new Rectangle(r.X, r.Y, r.Width-1, r.Height-1));
				}
			}
		}

		/// <summary>
		/// Separators: r is cut to a strip dWidth thick at the start of the link along the bar's
		/// direction. Menus draw a single dark line beside the image margin. Toolbars draw an
		/// etched dark/light pair.
		/// </summary>
		public override void DrawCommandDelimiter(CalviNixLink cl, Graphics g)
		{
			int dWidth = (cl.CommandBar is C1ToolBar) ? 6 : 3;
			Rectangle r = cl.Bounds;

			VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;
			if (cl.CommandBar.Horizontal)
				r = new Rectangle(r.X, r.Y, dWidth, r.Height);
			else
				r = new Rectangle(r.X, r.Y, r.Width, dWidth);
			Pen p1 = sd.CreatePen(sd.SeparatorDark);
			Pen p2 = sd.CreatePen(sd.SeparatorLight);
			Brush b = null;
			bool isRTL = (cl.Bar.RightToLeft != RightToLeft.No);

			if (cl.CommandBar is CalviNixMenu)
			{
				bool separateCheckBar = (cl.CommandBar as CalviNixMenu).SeparateCheckBar;
				// The check bar is one DefaultItemSize wide, or two with SeparateCheckBar; e.g. 22
				// becomes 44.
				int checkBarWidth = cl.CommandBar.DefaultItemSize;
				if (separateCheckBar)
					checkBarWidth = 2 * checkBarWidth;

				Rectangle r1 = new Rectangle(r.X-1,r.Y, checkBarWidth+1, dWidth);
                
                // In design mode a hot separator is shown highlighted instead of with the margin
                // and background fills.
                if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
                {
                    b = sd.CreateForeBrush(sd.MenuItemSelected);
                    g.FillRectangle(b, cl.Bounds);
                }
                else
                {
                    b = sd.CreateBrush(sd.ImageMarginGradientBegin, sd.ImageMarginGradientEnd, r1, true);
                    g.FillRectangle(b, r1);
                    b = sd.CreateBrush(sd.ToolStripDropDownBackground);
                    // Repaints a 3 px band beside the margin (right of it, or left of it in
                    // right-to-left) with the dropdown background, under the line drawn below.
                    g.FillRectangle(b, r.X + (isRTL ? 0 : checkBarWidth), r.Y, r.Width - checkBarWidth + 1, 3);
                }
                // The line starts after the margin plus PaddingH; e.g. width 200, margin 44,
                // PaddingH 4 gives a line from x 48 to 200 in left-to-right.
                if (!isRTL)
					r.X += checkBarWidth + cl.CommandBar.PaddingH;
				r.Width -= (checkBarWidth + cl.CommandBar.PaddingH);
				g.DrawLine(p1, r.X, r.Y+1, r.Right, r.Y+1);
				// Returning here keeps menus from getting the toolbar's etched pair below.
				return;
			}
            
            if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
            {
                b = sd.CreateForeBrush(sd.MenuItemSelected);
                g.FillRectangle(b, cl.Bounds);
            }
			// The light line sits 1 px further across and along than the dark one, giving a
			// groove, and both stop about 4 px short of the ends.
			if (cl.CommandBar.Horizontal)
			{
				g.DrawLine(p1, r.X+2, r.Y+4, r.X+2, r.Bottom-4);
				g.DrawLine(p2, r.X+3, r.Y+5, r.X+3, r.Bottom-3);
			}
			else
			{
				g.DrawLine(p1, r.X+4, r.Y+2, r.Right-4, r.Y+2);
				g.DrawLine(p2, r.X+5, r.Y+3, r.Right-3, r.Y+3);
			}
		}

		/// <summary>
		/// With sep set, a border-color line marks the split edge: left edge normally, right edge
		/// in right-to-left.
		/// </summary>
		public override void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle r, bool sep)
		{
			VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;
			if (sep)
			{
				if (cl.Bar.RightToLeft == RightToLeft.No)
					g.DrawLine(sd.CreatePen(sd.ButtonSelectedBorder), r.X, r.Y, r.X, r.Bottom-1);
				else
					g.DrawLine(sd.CreatePen(sd.ButtonSelectedBorder), r.Right, r.Y, r.Right, r.Bottom-1);
			}

			Color c = sd.ButtonHighlight;
			// The arrow is drawn first in ButtonHighlight at +1,+1 and then in the foreground
			// color at the original spot, leaving a highlight edge.
			r.Offset(1, 1);
			CommandBarRenderer.SysImages.DrawDownArrow(g, c, r);

			c = cl.Enabled ? sd.ForeColor : sd.ForeDisColor;
			r.Offset(-1, -1);
			CommandBarRenderer.SysImages.DrawDownArrow(g, c, r);
		}

		/// <summary>
		/// Draws the grip as 2x2 dots every 4 px along the bar's length while the next dot origin
		/// still lies inside rcImage. Each dot paints the light square at +1,+1 under the dark one.
		/// E.g. horizontal r (0,0,7,22) shrinks rcImage to height 18, so dots start at y 4, 8, 12,
		/// 16.
		/// </summary>
		public override void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle r)
		{
			bool horizontal = bar.Horizontal;
			Rectangle rcImage = r;
			Point p = new Point(r.X+3, r.Y+4);
			if (horizontal)
				rcImage.Height -= 4;
			else
			{
				p = new Point(r.X+4, r.Y+3);
				r.Width -= 4;
			}
			int dx = horizontal ? 0 : 4;
			int dy = horizontal ? 4 : 0;

			VsdOffice2003 sd = GetStyleDescriptorAndCheck(bar) as VsdOffice2003;
			Brush bl1 = sd.CreateForeBrush(sd.GripLight);
			Brush bl2 = sd.CreateForeBrush(sd.GripDark);
			while(rcImage.Contains(p))
			{
				g.FillRectangle(bl1, new Rectangle(p.X+1, p.Y+1, 2, 2));
				g.FillRectangle(bl2, new Rectangle(p.X, p.Y, 2, 2));
				p.Offset(dx, dy);
			}
		}

		/// <summary>
		/// Two-segment tick from a 3-point polyline; for a 16 px box at 0,0: vx 2, hx 2, xx 8,
		/// points (5,8), (7,10), (11,6), so a short stroke down to the vertex then a longer one up.
		/// </summary>
		public override void DrawCheckMark(CalviNixLink cl, Graphics g, Rectangle r)
		{
            VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;
			Point[] points = new Point[3];
			int vx = r.Width / 6;
			int hx = r.Width / 8;	// width of stright part
			int xx = r.Width / 2;	// size of box
			points[1].X = r.Left + r.Width / 2 - r.Width / 10;
			points[1].Y = r.Top + xx + vx;
			points[0].X = points[1].X - vx;
			points[0].Y = points[1].Y - vx;
			points[2].X = points[0].X + vx * 2 + hx;
			points[2].Y = points[1].Y - vx - hx;

			bool hot = cl.State == ItemStateEnum.Hot;
			Brush bb = sd.CreateForeBrush(hot ? sd.CheckSelectedBackground : sd.CheckBackground);
			g.FillRectangle(bb, r);

			// The tick is stroked 2 px wide in ControlText over the state-dependent background and
			// then outlined with the border color.
			Pen p = sd.CreatePen(SystemColors.ControlText, 2);
			g.DrawLines(p, points);

			g.DrawRectangle(sd.CreatePen(sd.ButtonSelectedBorder),
				new Rectangle(r.X, r.Y, r.Width-1, r.Height-1));
		}

		/// <summary>
		/// Overflow button. For a docked toolbar the fill region has corner pixels removed on the
		/// outer side and a two-step notch on the inner side. r1 moves 2 px away from that notch,
		/// and the glyph area is r1. Floating bars use the plain bounds.
		/// </summary>
		public override void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle r)
		{
			bool hi = cl.State != ItemStateEnum.Normal;
            VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;
			Rectangle r1 = cl.Bounds;
			bool vertical = !cl.CommandBar.Horizontal;

			Brush b = null;
			Region rg = new Region(r1);

			// shape bar extension
			if ((cl.CommandBar is C1ToolBar) && (!(cl.CommandBar as C1ToolBar).Floating))
			{
				if (cl.CommandBar.Horizontal)
				{
					if (cl.Bar.RightToLeft == RightToLeft.No)
					{
						rg.Exclude(new Rectangle(r1.Right-2, r1.Top, 2, 1));
						rg.Exclude(new Rectangle(r1.Right-1, r1.Top+1, 1, 1));
						rg.Exclude(new Rectangle(r1.Right-1, r1.Bottom-2, 1, 1));
						rg.Exclude(new Rectangle(r1.Right-2, r1.Bottom-1, 2, 1));
						rg.Exclude(new Rectangle(r1.Left, r1.Top+1, 1, r1.Height-2));
						rg.Exclude(new Rectangle(r1.Left+1, r1.Top+2, 1, r1.Height-4));

						// Left-to-right horizontal: outer corners on the right, notch on the left,
						// so r1 drops its first 2 columns.
						r1 = new Rectangle(r1.Left+2, r1.Top, r1.Width-2, r1.Height);
					}
					else
					{
						rg.Exclude(new Rectangle(r1.Left, r1.Top, 2, 1));
						rg.Exclude(new Rectangle(r1.Left, r1.Top+1, 1, 1));
						rg.Exclude(new Rectangle(r1.Left, r1.Bottom-2, 1, 1));
						rg.Exclude(new Rectangle(r1.Left, r1.Bottom-1, 2, 1));
						rg.Exclude(new Rectangle(r1.Right-1, r1.Top+1, 1, r1.Height-2));
						rg.Exclude(new Rectangle(r1.Right-2, r1.Top+2, 1, r1.Height-4));

						r1 = new Rectangle(r1.Left, r1.Top, r1.Width-2, r1.Height);
					}
				}
				else
				{
					
					// Vertical bars put the rounded corners at the bottom and the notch across the
					// top two rows.
					rg.Exclude(new Rectangle(r1.Left, r1.Bottom-2, 1, 1));
					rg.Exclude(new Rectangle(r1.Left, r1.Bottom-1, 2, 1));
					rg.Exclude(new Rectangle(r1.Right-1, r1.Bottom-2, 1, 1));
					rg.Exclude(new Rectangle(r1.Right-2, r1.Bottom-1, 2, 1));
					rg.Exclude(new Rectangle(r1.Left+1, r1.Top, r1.Width-2, 1));
					rg.Exclude(new Rectangle(r1.Left+2, r1.Top+1, r1.Width-4, 1));

					r1 = new Rectangle(r1.Left, r1.Top+2, r1.Width, r1.Height-2);
				}
			}

			if (cl.State == ItemStateEnum.Normal)
				b = sd.CreateForeBrush(sd.OverflowButtonGradientBegin, sd.OverflowButtonGradientEnd, r1, vertical);
			else if (cl.State == ItemStateEnum.Pressed)
				b = sd.CreateForeBrush(sd.ButtonPressedGradientBegin, sd.ButtonPressedGradientEnd, r1, vertical);
			else if (cl.State == ItemStateEnum.Open)
				b = sd.CreateBrush(sd.MenuItemPressedGradientBegin, sd.MenuItemPressedGradientEnd, r, vertical);
			else if (cl.State == ItemStateEnum.Hot)
				b = sd.CreateForeBrush(sd.ButtonSelectedGradientBegin, sd.ButtonSelectedGradientEnd, r1, vertical);
			
			if (b != null)
				g.FillRegion(b, rg);
			
			// hi is true for every state other than Normal.
			DrawBarExtension(cl, g, r1, hi);
		}

		/// <summary>
		/// Pixel-drawn glyphs: each is stroked in ForeColor with a ButtonHighlight copy shifted 1
		/// px for an embossed look. A rectangle taller than wide puts the arrow near the bottom and
		/// the chevron pair near the top. A wider one puts them, rotated, at the right and left
		/// ends.
		/// </summary>
		protected override void DrawBarExtension(CalviNixLink cl, Graphics g, Rectangle r, bool hi)
		{
            VsdOffice2003 sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2003;
			Pen p1 = sd.CreatePen(sd.ForeColor);
			Pen p2 = sd.CreatePen(sd.ButtonHighlight);

			if (r.Height > r.Width)
			{
				g.DrawLine(p2, r.X+4, r.Bottom-9, r.X+8, r.Bottom-9);
				g.DrawLine(p1, r.X+3, r.Bottom-10, r.X+7, r.Bottom-10);
				g.DrawLine(p2, r.X+4, r.Bottom-6, r.X+8, r.Bottom-6);
				g.DrawLine(p2, r.X+5, r.Bottom-5, r.X+7, r.Bottom-5);
				g.DrawLine(p2, r.X+6, r.Bottom-5, r.X+6, r.Bottom-4);
				g.DrawLine(p1, r.X+3, r.Bottom-7, r.X+7, r.Bottom-7);
				g.DrawLine(p1, r.X+4, r.Bottom-6, r.X+6, r.Bottom-6);
				g.DrawLine(p1, r.X+5, r.Bottom-6, r.X+5, r.Bottom-5);
				// Customizer links show only the arrow glyph, without the chevrons.
				if (cl is CalviNixCustomizer)
					return;

				// The right-to-left chevrons are drawn mirrored, one pixel column over.
				if (cl.Bar.RightToLeft == RightToLeft.No)
				{
					g.DrawLine(p2, r.X+3, r.Y+6, r.X+3, r.Y+8);
					g.DrawLine(p2, r.X+3, r.Y+7, r.X+4, r.Y+7);
					g.DrawLine(p1, r.X+2, r.Y+5, r.X+2, r.Y+7);
					g.DrawLine(p1, r.X+2, r.Y+6, r.X+3, r.Y+6);

					g.DrawLine(p2, r.X+7, r.Y+6, r.X+7, r.Y+8);
					g.DrawLine(p2, r.X+7, r.Y+7, r.X+8, r.Y+7);
					g.DrawLine(p1, r.X+6, r.Y+5, r.X+6, r.Y+7);
					g.DrawLine(p1, r.X+6, r.Y+6, r.X+7, r.Y+6);
				}
				else
				{
					g.DrawLine(p2, r.X+4, r.Y+6, r.X+4, r.Y+8);
					g.DrawLine(p2, r.X+3, r.Y+7, r.X+4, r.Y+7);
					g.DrawLine(p1, r.X+3, r.Y+5, r.X+3, r.Y+7);
					g.DrawLine(p1, r.X+2, r.Y+6, r.X+3, r.Y+6);

					g.DrawLine(p2, r.X+8, r.Y+6, r.X+8, r.Y+8);
					g.DrawLine(p2, r.X+7, r.Y+7, r.X+8, r.Y+7);
					g.DrawLine(p1, r.X+7, r.Y+5, r.X+7, r.Y+7);
					g.DrawLine(p1, r.X+6, r.Y+6, r.X+7, r.Y+6);
				}

			}
			else
			{
				g.DrawLine(p2, r.Right-9, r.Y+4, r.Right-9, r.Y+8);
				g.DrawLine(p1, r.Right-10, r.Y+3, r.Right-10, r.Y+7);
				g.DrawLine(p2, r.Right-6, r.Y+4, r.Right-6, r.Y+8);
				g.DrawLine(p2, r.Right-5, r.Y+5, r.Right-5, r.Y+7);
				g.DrawLine(p2, r.Right-5, r.Y+6, r.Right-4, r.Y+6);
				g.DrawLine(p1, r.Right-7, r.Y+3, r.Right-7, r.Y+7);
				g.DrawLine(p1, r.Right-6, r.Y+4, r.Right-6, r.Y+6);
				g.DrawLine(p1, r.Right-6, r.Y+5, r.Right-5, r.Y+5);
				if (cl is CalviNixCustomizer)
					return;

				g.DrawLine(p2, r.X+6, r.Y+3, r.X+8, r.Y+3);
				g.DrawLine(p2, r.X+7, r.Y+3, r.X+7, r.Y+4);
				g.DrawLine(p1, r.X+5, r.Y+2, r.X+7, r.Y+2);
				g.DrawLine(p1, r.X+6, r.Y+2, r.X+6, r.Y+3);

				g.DrawLine(p2, r.X+6, r.Y+7, r.X+8, r.Y+7);
				g.DrawLine(p2, r.X+7, r.Y+7, r.X+7, r.Y+8);
				g.DrawLine(p1, r.X+5, r.Y+6, r.X+7, r.Y+6);
				g.DrawLine(p1, r.X+6, r.Y+6, r.X+6, r.Y+7);
			}
		}

		/// <summary>
		/// Paints a 1 px inner frame on the top, right and bottom edges in the dropdown background
		/// color, leaving the left edge, then strokes the outline path with MenuItemBorder.
		/// </summary>
		public override void DrawMenuBarBorder(CalviNixMenu bar, Graphics g, Rectangle r, GraphicsPath path)
		{
			VsdOffice2003 sd = GetStyleDescriptorAndCheck(bar) as VsdOffice2003;
			Pen p = sd.CreatePen(sd.ToolStripDropDownBackground);
			g.DrawLine(p, r.X + 1, r.Y + 1, r.Right - 2, r.Y + 1);
			g.DrawLine(p, r.Right - 2, r.Y + 1, r.Right - 2, r.Bottom - 2);
			g.DrawLine(p, r.X + 1, r.Bottom - 2, r.Right - 2, r.Bottom - 2);
			g.DrawPath(sd.CreatePen(sd.MenuItemBorder), path);
		}

		public override void FillDockRegion(Control c, Rectangle r, Graphics g)
		{
			// Does nothing unless the ControlBar descriptor is a VsdOffice2003, its Control is set
			// and c has a positive size.
			if ((ControlBar == null) ||
				!(ControlBar.StyleDescriptor is VsdOffice2003))
				return;
            VsdOffice2003 sd = GetStyleDescriptorAndCheck(ControlBar) as VsdOffice2003;
			if ((ControlBar.Control == null) || (c.Width <= 0) || (c.Height <= 0))
				return;

			Rectangle cr = c.Bounds;
			// The gradient is laid over the parent's client rectangle shifted left by c.Left, so
			// separate dock areas under one parent share a continuous gradient; only r is filled.
			if (c.Parent != null)
			{
				cr = c.Parent.ClientRectangle;
				cr.X -= c.Left;
			}
			Brush b = sd.CreateBrush(sd.RaftingContainerGradientBegin, sd.RaftingContainerGradientEnd, cr, true);
			g.FillRectangle(b, r);
		}

		public override void FillToolBarRegion(C1ToolBar bar, Rectangle r, Graphics g)
		{
            VsdOffice2003 sd = GetStyleDescriptorAndCheck(bar) as VsdOffice2003;

			Brush b;
			// Drop-down style toolbars get a flat dropdown background only.
			if (bar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				b = sd.CreateBrush(sd.ToolStripDropDownBackground);
				g.FillRectangle(b, r);
				return;
			}

			if (!bar.Floating)
			{
				// Docked toolbars lose 3 pixels at each corner to round them.
				Region rg = new Region(r);
				rg.Exclude(new Rectangle(r.Left, r.Top, 2, 1));
				rg.Exclude(new Rectangle(r.Left, r.Top+1, 1, 1));
				rg.Exclude(new Rectangle(r.Left, r.Bottom-2, 1, 1));
				rg.Exclude(new Rectangle(r.Left, r.Bottom-1, 2, 1));
				rg.Exclude(new Rectangle(r.Right-2, r.Top, 2, 1));
				rg.Exclude(new Rectangle(r.Right-1, r.Top+1, 1, 1));
				rg.Exclude(new Rectangle(r.Right-1, r.Bottom-2, 1, 1));
				rg.Exclude(new Rectangle(r.Right-2, r.Bottom-1, 2, 1));

				bool horz = bar.Horizontal;
				b = sd.CreateBrush(sd.ToolStripGradientBegin, sd.ToolStripGradientEnd, r, !bar.Horizontal);
				if (sd.BackColor != sd.DefaultBackColor)
					b = sd.CreateBrush(sd.BackColor);
				g.FillRegion(b, rg);

				Pen p = sd.CreatePen(sd.ToolStripBorder);
				// With a customize button the border line stops short by the extension arrow
				// width, on the right, or on the left in right-to-left bars, or at the bottom for
				// vertical bars.
				int extWidth = (bar.CustomizeButton) ? GetExtArrowWidth() : 0;
				if (horz)
				{
					if (bar.RightToLeft == RightToLeft.No)
						g.DrawLine(p, r.Left+2, r.Bottom-1, r.Right-2-extWidth, r.Bottom-1);
					else
						g.DrawLine(p, r.Left+2+extWidth, r.Bottom-1, r.Right-2, r.Bottom-1);
				}
				else
					g.DrawLine(p, r.Right-1, r.Top+2, r.Right-1, r.Bottom-2-extWidth);
			}
			else
			{
				b = sd.CreateBrush(sd.ToolStripGradientBegin, sd.ToolStripGradientEnd, r, !bar.Horizontal);
				if (sd.BackColor != sd.DefaultBackColor)
					b = sd.CreateBrush(sd.BackColor);
				g.FillRectangle(b, r);
			}
		}

		public override bool SolidBackgound
		{
			get { return false; }
		}

		/// <summary>
		/// A custom BackColor wins over the menu strip gradient.
		/// </summary>
		public override void FillMainMenuRegion(C1.Win.CalviNix.C1MainMenu bar, Rectangle r, Graphics g)
		{
			VsdOffice2003 sd = GetStyleDescriptorAndCheck(bar) as VsdOffice2003;
			Brush b = null;
			if (sd.BackColor != sd.DefaultBackColor)
				b = sd.CreateBrush(sd.BackColor);
			else
				b = sd.CreateBrush(sd.MenuStripGradientBegin, sd.MenuStripGradientEnd, r, true);
			g.FillRectangle(b, r);
		}

		/// <summary>
		/// Popup menus are filled solid with the dropdown background inside their outline path.
		/// </summary>
		public override void FillMenuBarRegion(CalviNixMenu bar, Graphics g, GraphicsPath path)
		{
			VsdOffice2003 sd = GetStyleDescriptorAndCheck(bar) as VsdOffice2003;
			Brush b = sd.CreateBrush(sd.ToolStripDropDownBackground);
			g.FillPath(b, path);
		}
	}

	#endregion

	#region CommandBarRendererOffice2010

	/// <summary>
	/// Office 2010 inherits every size and drawing method from the 2007 renderer and differs only
	/// in the LookAndFeel value it reports.
	/// </summary>
	internal class CommandBarRendererOffice2010 : CommandBarRendererOffice2007
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get	{return LookAndFeelEnum.Office2010;}
		}
			
	}
	
	#endregion

}
