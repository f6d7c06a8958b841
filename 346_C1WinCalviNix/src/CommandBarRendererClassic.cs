/*
 * Paints command bar items (toolbar buttons, menu items, captions, separators, drop-down arrows,
 * draggers and check marks) in a classic look built from flat fills and 3D borders. Each drawing
 * method fetches the bar's style descriptor as VsdClassic and takes its colors and brushes from
 * it. The item state (Normal, Hot, Pressed, Open, Dragged) and the command's Checked and Pressed
 * flags decide whether a region is filled, raised, sunken or highlighted. DrawToolBarExtension
 * reuses DrawCommandRegion before the base extension painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class CommandBarRendererClassic : CommandBarRenderer
	{

		#region methods

		#region overrides

		public override LookAndFeelEnum LookAndFeel { get { return LookAndFeelEnum.Classic; } }

		public override int GetDelimiterWidth(ICalviNixBar bar)
		{
			return 4;
		}
		
		public override void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// An empty rectangle draws nothing, and when DrawCommandIcon reports that it drew an
			// icon the image path is skipped; the pressed state is passed on so the icon can
			// reflect it.
			if(r.IsEmpty || DrawCommandIcon(cl, g, r, cl.State == ItemStateEnum.Pressed))
				return;

			// The image shrinks by 1 pixel on each side to stay inside the region border; for
			// example, a 24x24 area becomes 22x22 at offset (1,1).
			r.Inflate(-1, -1);
			// PrepareImage takes r by reference, so the rectangle used for drawing is the one it
			// returns.
			Image img = VisualStyleRenderer.PrepareImage(
				cl.Command.Image, cl.Command.GetImageTransparentColor(), ref r);
			if (cl.Enabled)
				g.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			else
				CommandBarRenderer.DrawDisabledImage(g, r, img);
		}

		public override void DrawCommandText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			Brush br = null;
			bool showShortcut = cl.Command.Shortcut != 0 && cl.Command.ShowShortcut;
			bool barLike = bar.BarLikeMenu;

			Font font = bar.Font;
			// A default item in a menu-like bar is emphasized in bold, or underlined when the bar
			// font is already bold.
			if (barLike && cl.DefaultItem)
			{
				if (!bar.Font.Bold) font = new Font(bar.Font, FontStyle.Bold);
				else if (!bar.Font.Underline) font = new Font(bar.Font, FontStyle.Underline);
			}
			VsdClassic vsd = GetStyleDescriptorAndCheck(bar) as VsdClassic;
			switch (cl.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Pressed:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					// This first switch only picks a brush; the second switch does the drawing.
					br = vsd.CreateForeBrush(vsd.ForeColor); break;

				case ItemStateEnum.Hot:
					// Hot items change to ForeHiColor only on menu-like bars other than the main
					// menu; main menu and toolbar items keep ForeColor.
					if (bar is C1MainMenu)
						br = vsd.CreateForeBrush(vsd.ForeColor);
					else if (barLike)
						br = vsd.CreateForeBrush(vsd.ForeHiColor);
					else
						br = vsd.CreateForeBrush(vsd.ForeColor);
					break;
			}

			string s = PrepareText(cl);

			switch (cl.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					if (cl.Enabled)
						g.DrawString(s, font, br, r, bar.TextFormat);
					else
						ControlPaint.DrawStringDisabled(g, s, font, vsd.BackColor, r, bar.TextFormat);

					// In menu-like bars, the shortcut text goes into the same rectangle and is
					// laid out by ShortcutFormat instead of TextFormat.
					if (barLike && showShortcut)
					{
						if (cl.Enabled)
							g.DrawString(ShortcutHelper.GetShortcutText(cl.Command),
								bar.Font, br, r, bar.ShortcutFormat);
						else
							ControlPaint.DrawStringDisabled(g, ShortcutHelper.GetShortcutText(cl.Command),
								font, vsd.ForeDisColor, r, bar.ShortcutFormat);
					}
					break;

				case ItemStateEnum.Hot:
					g.DrawString(s, font, br, r, bar.TextFormat);

					if (barLike && showShortcut)
						g.DrawString(ShortcutHelper.GetShortcutText(cl.Command), font, br, r, bar.ShortcutFormat);
					break;

				case ItemStateEnum.Pressed:
					// On a pressed toolbar button (not a menu-like bar), the text shifts 1 pixel
					// right and down, then is drawn as in the Normal state.
					if (bar is C1ToolBar && !barLike)
						r.Offset(1, 1);
					goto case ItemStateEnum.Normal;
			}
		}

		public override void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			VsdClassic vsd = GetStyleDescriptorAndCheck(bar) as VsdClassic;

			Rectangle ur = cl.Bounds;
			ControlPaint.DrawBorder3D(g, ur.X + 1, ur.Y + ur.Height / 2, ur.Width - 2, 2, Border3DStyle.SunkenOuter);

			// The caption rectangle is centred horizontally in the item; for example, an item 100
			// wide with text 40 wide gives an offset of 30. The background fill that follows
			// covers the line behind the text.
			r.X = ur.X + (ur.Width - r.Width) / 2;
			Brush br = null;

			if (cl.State == ItemStateEnum.Hot) br = vsd.CreateForeBrush(vsd.BackHiColor);
			else br = vsd.CreateBrush(vsd.BackColor);
			g.FillRectangle(br, r);

			if (cl.State == ItemStateEnum.Hot) br = vsd.CreateForeBrush(vsd.ForeHiColor);
			else br = vsd.CreateForeBrush(vsd.ForeColor);
			g.DrawString(CaptionText(cl), bar.Font, br, r, BarAddIn.s_toolBarFormat);
		}

		public override void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr)
		{
			VsdClassic vsd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;

			Brush br = vsd.CreateBrush(vsd.BackColor);
			g.FillRectangle(br, r);

			// A checked or pressed command gets the SubMenuCheckBack fill only in the Normal
			// state.
			if (cl.Command.Checked || cl.Command.Pressed)
			{
				if (cl.State == ItemStateEnum.Normal)
				{
					br = vsd.CreateBrush(vsd.SubMenuCheckBack);
					g.FillRectangle(br, r);
				}
			}

			// A hot item of a parked main menu is drawn sunken, like an open one.
			bool stateParked = cl.CommandBar.BarIsParked && cl.CommandBar is C1MainMenu && cl.State == ItemStateEnum.Hot;
			// Hot items that are not checked are raised. Pressed, open, dragged, checked or
			// parked-hot items are sunken. Normal unchecked items get no border.
			if (cl.State == ItemStateEnum.Hot && !cl.Command.Checked && !cl.Command.Pressed && !stateParked)
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
			else if ((cl.State == ItemStateEnum.Pressed || cl.State == ItemStateEnum.Open || 
				cl.Command.Checked || cl.Command.Pressed || cl.State == ItemStateEnum.Dragged) || stateParked)
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
		}

		public override void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize)
		{
			VsdClassic vsd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;
			Rectangle hot = r;
			Rectangle cr = cl.CheckRect;
			bool separateCheckBar = cl.Bar is CalviNixMenu && ((CalviNixMenu)cl.Bar).SeparateCheckBar;

			// The check area is sunken for checked commands in every state; its fill is skipped
			// when the item is hot, because the hot fill follows.
			if (cl.Command.Checked || cl.Command.Pressed)
			{
				if (cl.State != ItemStateEnum.Hot)
				{
					Brush br = vsd.CreateBrush(vsd.SubMenuCheckBack);
					g.FillRectangle(br, cr);
				}
				ControlPaint.DrawBorder3D(g, cr, Border3DStyle.SunkenOuter);
			}

			if (cl.State == ItemStateEnum.Hot)
			{
				if (
					cl.Command.HasPicture || cl.Command.Checked || cl.Command.Pressed)
				{
					if (cl.Enabled)
					{
						// When check and image share one column, a checked item keeps the sunken
						// check border instead of the raised image border.
						if (!(cl.Command.Checked || cl.Command.Pressed) || separateCheckBar)
							ControlPaint.DrawBorder3D(g, cl.ImageRect, Border3DStyle.RaisedInner);

						// The highlight starts past the image/check column. For example, with a
						// shared column, an image 16 wide and a check 18 wide give width 19, so
						// the highlight starts at r.X+21 and is r.Width−20 wide. A separate check
						// bar adds the two widths instead.
						var width = separateCheckBar ? cl.ImageRect.Width + cl.CheckRect.Width : Math.Max(cl.ImageRect.Width, cl.CheckRect.Width) + 1;
						hot = new Rectangle(r.X + width + 2, r.Y, r.Width - width - 1, r.Height);
						// In right-to-left layout the column sits on the right, so the highlight
						// starts at r.X with the same width.
						if (cl.Bar.RightToLeft != RightToLeft.No)
							hot = new Rectangle(r.X, r.Y, r.Width - width - 1, r.Height);
					}
				}

				Brush br = vsd.CreateForeBrush(vsd.BackHiColor);
				g.FillRectangle(br, hot);
			}
			else if (!cl.IsRecent && vsd.BackImage == null)
			{
				Brush br = vsd.CreateBrush(ControlPaint.LightLight(vsd.BackColor));
				g.FillRectangle(br, cl.Bounds);
			}
		}

		public override void DrawCommandDelimiter(CalviNixLink cl, Graphics g)
		{
			Rectangle r = cl.Bounds;
			VsdClassic vsd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;

			// A hot separator is highlighted only in a menu in design mode.
			if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.CommandBar is CalviNixMenu &&
				cl.Bar.DesignMode)
			{
				Brush br = vsd.CreateForeBrush(vsd.BackHiColor);
				g.FillRectangle(br, cl.Bounds);
			}

			if (cl.CommandBar.Horizontal)
				ControlPaint.DrawBorder3D(g, r.X + 1, r.Y + 1, 2, r.Height - 2, Border3DStyle.SunkenOuter);
			else
				ControlPaint.DrawBorder3D(g, r.X + 1, r.Y + 1, r.Width - 2, 2, Border3DStyle.SunkenOuter);
		}

		public override void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle r, bool sep)
		{
			VsdClassic vsd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;
			// For a split button, a divider goes at the left edge of the arrow area, or at its
			// right edge in right-to-left layout.
			if (sep)
			{
				if (cl.Bar.RightToLeft == RightToLeft.No)
					ControlPaint.DrawBorder3D(g, r.X, r.Y + 1, 2, r.Height - 2, Border3DStyle.SunkenOuter);
				else
					ControlPaint.DrawBorder3D(g, r.Right - 1, r.Y + 1, 2, r.Height - 2, Border3DStyle.SunkenOuter);
			}
			Color c = cl.Enabled ? vsd.ForeColor : vsd.ForeDisColor;
			SysImages.DrawDownArrow(g, c, r);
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
			VsdClassic vsd = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdClassic;
			Color c = cl.Enabled ? vsd.ForeColor : vsd.ForeDisColor;
			SysImages.DrawCheckMark(g, c, r);
		}

		public override void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle r )
		{
			// r is passed as both the region and the arrow rectangle, because DrawCommandRegion
			// uses only the first.
			DrawCommandRegion(cl, g, r, r);
			DrawBarExtension(cl, g, r, false);
		}
		#endregion overrides

		#endregion methods
	}
}
