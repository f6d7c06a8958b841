/*
 * Paints command bars, menus and their items in the classic style, using raised and sunken 3D
 * borders and solid fills. Each drawing override gets a VsdClassic style descriptor from
 * GetStyleDescriptorAndCheck for the link's bar and takes its colours and brushes from it. Item
 * state (Normal, Hot, Pressed, Open, Dragged), the command's Checked and Pressed flags, Enabled
 * and right-to-left layout decide which fills and borders are drawn. DrawToolBarExtension reuses
 * DrawCommandRegion and then calls DrawBarExtension.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace C1.Win.Command
{
	#region class CommandBarRendererClassic

	/// <summary>
	/// Classic-look renderer: each override draws one part of a bar or item, and most read their
	/// colours from the classic style descriptor.
	/// </summary>
	internal class CommandBarRendererClassic : CommandBarRenderer
	{
		/// <summary>
		/// Overriden
		/// </summary>
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Classic;
			}
		}

		public override int GetDelimiterWidth(ICalviNixBar bar)
		{
			// The delimiter is always 4 pixels wide. DrawCommandDelimiter draws a 2-pixel sunken
			// line, inset one pixel, inside that space.
			return 4;
		}

		public override void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// Nothing is drawn for an empty rectangle. When DrawCommandIcon returns true, the
			// method stops here and draws no image.
			if (r.IsEmpty || DrawCommandIcon(cl, g, r, cl.State == ItemStateEnum.Pressed))
				return;

			Rectangle ir = r;
			// Leaves a one-pixel margin on every side. A 24x24 rectangle at (0,0) becomes 22x22 at
			// (1,1).
			ir.Inflate(-1,-1);
			// ir is passed by ref, so the image is drawn into whatever rectangle PrepareImage
			// leaves in it.
			Image img = VisualStyleRenderer.PrepareImage(cl.Command.Image, cl.Command.GetImageTransparentColor(), ref ir);
			if (cl.Enabled)
				g.DrawImage(img, ir, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			else
				DrawDisabledImage(g, ir, img);
		}

		public override void DrawCommandText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar =	cl.CommandBar;
			Brush brush = null;
			// Shortcut text is drawn only when the command has a shortcut and ShowShortcut is set.
			bool showShortcut = (cl.Command.Shortcut != Shortcut.None) && cl.Command.ShowShortcut;
			bool barLikeMenu =  bar.BarLikeMenu;
      Font font = bar.Font;

			// On a menu-like bar, the default item is emphasised. It is drawn bold, or underlined
			// if the bar font is already bold. If the font is already bold and underlined, it
			// stays as it is.
			if (barLikeMenu && (cl.DefaultItem == true))
			{
				if (!bar.Font.Bold)
				{
					font = new Font(bar.Font, FontStyle.Bold);
				}
				else if (!bar.Font.Underline)
				{
					font = new Font(bar.Font, FontStyle.Underline);
				}
			}

			VsdClassic sd = GetStyleDescriptorAndCheck(bar) as VsdClassic;

			switch (cl.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Open:
				case ItemStateEnum.Pressed:
				case ItemStateEnum.Dragged:
				  brush = sd.CreateForeBrush(sd.ForeColor);
					break;
				case ItemStateEnum.Hot:
					// For a Hot item, only a menu-like bar that is not the main menu switches to
					// ForeHiColor. Every other case keeps ForeColor.
					if (bar is C1MainMenu)
						brush = sd.CreateForeBrush(sd.ForeColor);
					else
					{
						if (barLikeMenu)
							brush = sd.CreateForeBrush(sd.ForeHiColor);
						else
							brush = sd.CreateForeBrush(sd.ForeColor);
					}
					break;
			}

			string text = PrepareText(cl);

			// A pressed button on a toolbar that is not menu-like has its text moved one pixel
			// right and down.
			if (cl.State == ItemStateEnum.Pressed && bar is C1ToolBar && !barLikeMenu)
			{
				r.Offset(1, 1);
			}

			switch (cl.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Open:
				case ItemStateEnum.Pressed:
				case ItemStateEnum.Dragged:
					if (cl.Enabled)
					{
						g.DrawString(text, font, brush, r, bar.TextFormat);
					}
					else
					{
						// Disabled item text is drawn by DrawStringDisabled against the
						// descriptor's BackColor.
						ControlPaint.DrawStringDisabled(g, text, font, sd.BackColor, r, bar.TextFormat);
					}

					if (barLikeMenu && showShortcut)
					{
						if (cl.Enabled)
						{
							// The shortcut is drawn in the same rectangle r, with
							// bar.ShortcutFormat in place of TextFormat.
							g.DrawString(ShortcutHelper.GetShortcutText(cl.Command), bar.Font, brush, r, bar.ShortcutFormat);
						}
						else
						{
							ControlPaint.DrawStringDisabled(g, ShortcutHelper.GetShortcutText(cl.Command), font, sd.ForeDisColor, r, bar.ShortcutFormat);
						}
					}
					break;

				case ItemStateEnum.Hot:
					// A Hot item's text is drawn with the chosen brush, whether or not the item is
					// enabled.
					g.DrawString(text, font, brush, r, bar.TextFormat);

					if (barLikeMenu && showShortcut)
					{
						g.DrawString(ShortcutHelper.GetShortcutText(cl.Command), font, brush, r, bar.ShortcutFormat);
					}
					break;
			}
		}

		public override void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar =	cl.CommandBar;
			VsdClassic sd = GetStyleDescriptorAndCheck(bar) as VsdClassic;
			Brush brush = null;
			Rectangle cr = cl.Bounds;

			// A 2-pixel sunken line runs across the link at its vertical middle, inset one pixel
			// on each side. For bounds (0,0,100,20), it starts at x=1, y=10 and is 98 pixels wide.
			ControlPaint.DrawBorder3D(g, cr.X + 1, (cr.Y + cr.Height / 2), cr.Width - 2, 2, Border3DStyle.SunkenOuter);	

			// center text
			r.X = cr.X + (cr.Width - r.Width) / 2;

			if (cl.State == ItemStateEnum.Hot)
				brush = sd.CreateForeBrush(sd.BackHiColor);
			else
				brush = sd.CreateBrush(sd.BackColor);
			
			// Filling the text rectangle covers the middle of the line, so the caption sits in a
			// gap.
			g.FillRectangle(brush, r);			

			if (cl.State == ItemStateEnum.Hot)
				brush = sd.CreateForeBrush(sd.ForeHiColor);
			else 
				brush = sd.CreateForeBrush(sd.ForeColor);

			g.DrawString(CaptionText(cl), bar.Font, brush, r, BarAddIn.s_toolBarFormat);
		}

		public override void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr)
		{	
			VsdClassic sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;
			Brush brush = sd.CreateBrush(sd.BackColor);
			// The whole region gets BackColor first. A checked or pressed command in the Normal
			// state is then filled again with SubMenuCheckBack.
			g.FillRectangle(brush, r);

			if (cl.Command.Checked || cl.Command.Pressed)
			{
				if (cl.State == ItemStateEnum.Normal)
				{
					brush = sd.CreateBrush(sd.SubMenuCheckBack);
					g.FillRectangle(brush, r);
				}
			}

			// A Hot item on a parked main menu is drawn sunken instead of raised.
			bool parkedNav = (cl.CommandBar.BarIsParked && (cl.CommandBar is C1MainMenu) && (cl.State == ItemStateEnum.Hot));

			// A plain Hot item gets a raised border. Pressed, Open, Dragged, checked,
			// pressed-command or parkedNav items get a sunken border. All other items get no
			// border.
			if (cl.State == ItemStateEnum.Hot && !cl.Command.Checked && !cl.Command.Pressed && !parkedNav)
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
			else if ((cl.State == ItemStateEnum.Pressed 
				|| cl.State == ItemStateEnum.Open 
				|| cl.Command.Checked 
				|| cl.Command.Pressed
				|| cl.State == ItemStateEnum.Dragged) ||
				parkedNav)
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
		}

		public override void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize)
		{
			VsdClassic sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;
			Rectangle hir = r;

			Rectangle checkr = cl.CheckRect;

			// Only a CalviNixMenu with SeparateCheckBar set gives the check and the image separate
			// columns.
			bool  separatedCheckBar = cl.Bar is CalviNixMenu && ((CalviNixMenu)cl.Bar).SeparateCheckBar;

			// The check rectangle of a checked or pressed command always gets a sunken border. It
			// is filled with SubMenuCheckBack only when the item is not Hot.
			if (cl.Command.Checked || cl.Command.Pressed)
			{
				// inner part of check
				if (cl.State != ItemStateEnum.Hot)
				{
					Brush brush = sd.CreateBrush(sd.SubMenuCheckBack);
					g.FillRectangle(brush, checkr);
				}

				// border
				ControlPaint.DrawBorder3D(g, checkr, Border3DStyle.SunkenOuter);
			}

			if (cl.State == ItemStateEnum.Hot)
			{
				if ((cl.Command.HasPicture || cl.Command.Checked || cl.Command.Pressed) && cl.Enabled)
				{
					// draw border for picture only
					if (!cl.Command.Checked && !cl.Command.Pressed || separatedCheckBar)
						ControlPaint.DrawBorder3D(g, cl.ImageRect, Border3DStyle.RaisedInner);

					// compute highlighted rectangle
					int offset = separatedCheckBar ? cl.ImageRect.Width + cl.CheckRect.Width :
						Math.Max(cl.ImageRect.Width, cl.CheckRect.Width) + 1;

					// The highlight starts after the image/check column. With a 16-wide image and
					// check: separated, offset=32; otherwise offset=max(16,16)+1=17, so x=r.X+19
					// and width=r.Width-18.
					hir = new Rectangle(r.X + offset + 2, r.Y, r.Width - offset - 1, r.Height);

					if (cl.Bar.RightToLeft != RightToLeft.No)
					{
						// In right-to-left layout, the highlight keeps the same width but starts
						// at r.X, because the column is then on the right.
						hir = new Rectangle(r.X, r.Y, r.Width - offset - 1, r.Height);
					}
				}
				
				Brush brush = sd.CreateForeBrush(sd.BackHiColor);
				g.FillRectangle(brush, hir);
			}
			else
			{
				// Items that are neither Hot nor recent are filled over their whole bounds with a
				// lighter BackColor, but only when the style has no BackImage.
				if (!cl.IsRecent && sd.BackImage == null)
				{
					Brush brush = sd.CreateBrush(ControlPaint.LightLight(sd.BackColor));
					g.FillRectangle(brush, cl.Bounds);
				}
			}
		}

		public override void DrawCommandDelimiter(CalviNixLink cl, Graphics g)
		{	
			Rectangle r = cl.Bounds;

			VsdClassic sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;

			// In design mode, a Hot separator in a menu is filled with BackHiColor.
			if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.CommandBar is CalviNixMenu && cl.Bar.DesignMode)
			{
				Brush brush = sd.CreateForeBrush(sd.BackHiColor);
				g.FillRectangle(brush, cl.Bounds);
			}

			// A horizontal bar gets a vertical divider line, and a vertical bar gets a horizontal
			// one.
			if (cl.CommandBar.Horizontal)
				ControlPaint.DrawBorder3D(g, r.X + 1, r.Y + 1, 2, r.Height - 2,	Border3DStyle.SunkenOuter);
			else
				ControlPaint.DrawBorder3D(g, r.X + 1, r.Y + 1, r.Width - 2, 2, Border3DStyle.SunkenOuter);
		}

		public override void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle r, bool sep)
		{
			VsdClassic sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;

			// When sep is set, a sunken 2-pixel line is drawn at the left edge of r, or at its
			// right edge in right-to-left layout.
			if (sep)
			{
				if (cl.Bar.RightToLeft == RightToLeft.No)
				{
					ControlPaint.DrawBorder3D(g, r.X, r.Y + 1, 2, r.Height - 2, Border3DStyle.SunkenOuter);
				}
				else
				{
					ControlPaint.DrawBorder3D(g, r.Right - 1, r.Y + 1, 2, r.Height - 2, Border3DStyle.SunkenOuter);
				}
			}

			Rectangle rr = r;

			Color color;
			if (cl.Enabled)
			{
				color = sd.ForeColor;
			}
			else
			{
				color = sd.ForeDisColor;
			}

			SysImages.DrawDownArrow(g, color, rr);
		}

		public override void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle r)
		{
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
		}

		public override void DrawMenuBarBorder(CalviNixMenu bar, Graphics g, Rectangle r, GraphicsPath path)
		{
			ControlPaint.DrawBorder(g, r, SystemColors.Control, ButtonBorderStyle.Outset);
		}

		public override void DrawCheckMark(CalviNixLink cl, Graphics g, Rectangle r)
		{
			VsdClassic sd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;
			Color color;
			if (cl.Enabled)
			{
				color = sd.ForeColor;
			}
			else
			{
				color = sd.ForeDisColor;
			}

			SysImages.DrawCheckMark(g, color, r);
		}

		public override void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// The extension area is painted like a command region, with r passed as both
			// rectangles, before DrawBarExtension draws over it.
			DrawCommandRegion(cl, g, r, r);			
			DrawBarExtension(cl,g,r,false);
		}
	}
	#endregion
}
