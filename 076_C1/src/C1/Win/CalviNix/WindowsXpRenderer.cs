/*
 * Paints command-bar links, menus and outlook-style bar pages through the Windows theme API
 * wrapped by ThemeInterop. Each public draw method receives a link or page, looks up its
 * WindowsXPColorTable via GetColors, and combines themed parts with GDI+ fills and text. Part
 * widths measured once in the constructor are shared by the metric, caption and delimiter methods.
 * GetMenuItemState turns a link's state into the theme state index used by the themed draws.
 * Dispose releases the shared theme wrapper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using App.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary> Renders bars and links in Windows XP style </summary>
	internal class WindowsXpRenderer: LinkRenderer
	{
		/// <summary>
		/// Theme wrapper shared by every themed draw in this renderer; released in Dispose.
		/// </summary>
		private ThemeInterop _theme = new ThemeInterop();
		/// <summary>
		/// Defaults used when visual styles are off; otherwise the constructor replaces them with
		/// measured part widths.
		/// </summary>
		private int _separatorWidth = 4;
		private int _dropDownWidth = 12;
		/// <summary>
		/// Theme class passed for link parts; the out-bar methods pass CLASSES.BUTTON instead.
		/// </summary>
		private CLASSES _themeClass = CLASSES.TOOLBAR;

		public WindowsXpRenderer()
		{
			// Measures theme parts only when themes are active, so the constructor never queries
			// part sizes otherwise.
			if(IsVisualStylesEnabled)
			{
				// A Graphics for the desktop window (handle zero) serves only for measuring and is
				// disposed right after.
				using(Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					Size size = _theme.GetPartSize(g, 5, 1, _themeClass);
					_separatorWidth = size.Width;
					size = _theme.GetPartSize(g, 4, 1, _themeClass);
					_dropDownWidth = size.Width;
				}
			}
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get{return LookAndFeelEnum.WindowsXP;}
		}

		public override ColorTable CreateColorScheme(IBarStyle bar)
		{
			return new WindowsXPColorTable(bar);
		}

		public override void Dispose()
		{
			_theme.Dispose();
		}

		// metrics
		public override int GetBorderWidth(IBarStyle bar)
		{
			// The border width reuses the width measured from theme part 5.
			return _separatorWidth;
		}

		public override int GetCheckSize()
		{
			// The check size reuses the width measured from theme part 4.
			return _dropDownWidth;
		}

		public override int GetMenuHeight(IBarStyle bar, int height)
		{
			// Main menus add 4 pixels of padding; other bars are also held to the system menu
			// height, e.g. height 13 with MenuHeight 19 gives max(17, 19) = 19.
			if(bar is C1MainMenu)
				return height + 4;
			return Math.Max(height + 4, SystemInformation.MenuHeight);
		}

		public override bool HasGripper()
		{
			return true;
		}

		public override bool HasShadow()
		{
			return true;
		}

		//------------------------------------------------
		// links
		public override Rectangle AdjustLinkBounds(CalviNixLink link, Rectangle bounds)
		{
			Rectangle r = bounds;
			// Shrinks the bounds by one pixel on each side, e.g. 0,0,20,20 becomes 1,1,18,18.
			r.Inflate(-1, -1);
			return r;
		}

		public bool IsVisualStylesEnabled
		{
			get{return ThemeInterop.IsThemed;}
		}

		public override void DrawImage(CalviNixLink link, Graphics g, Rectangle bounds)
		{
			// DrawLinkIcon returning true means the icon is already painted, so the image path is
			// skipped.
			if(bounds.IsEmpty || DrawLinkIcon(link, g, bounds, link.State == ItemStateEnum.Pressed))
				return;
			Image image = GetLinkImage(link);
			// Fits the drawing rectangle to the image's size within the given bounds.
			bounds = FitRectangle(bounds, image.Size);
			if(link.Enabled)
			{
				// Pressed enabled images shift one pixel down and right to look pushed.
				if(link.State == ItemStateEnum.Pressed)
					bounds.Offset(1, 1);
				g.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
				return;
			}
			DrawGrayImage(g, bounds, image);
		}

		public override void DrawText(CalviNixLink link, Graphics g, Rectangle bounds)
		{
			IBarStyle bar = link.HostBar;
			bool barLikeMenu = bar.BarLikeMenu;
			Font font = bar.Font;
			// The default item of a menu-like bar is emphasized: bold, or underline when the bar
			// font is already bold.
			if(barLikeMenu && link.DefaultItem)
			{
				if(!bar.Font.Bold)
					font = new Font(bar.Font, FontStyle.Bold);
				else if(!bar.Font.Underline)
					font = new Font(bar.Font, FontStyle.Underline);
			}
			Brush brush = null;
			// Chooses the text brush: disabled links use ForeDisColor; hot links on main menus or
			// menu-like bars, and open links on main menus, use ForeHiColor.
			WindowsXPColorTable colors = GetColors(link.HostBar) as WindowsXPColorTable;
			if(link.Enabled)
			{
				switch(link.State)
				{
					case ItemStateEnum.Normal:
					case ItemStateEnum.Pressed:
					case ItemStateEnum.Dragged:
						brush = colors.GetSolidBrush(colors.ForeColor);
						break;
					case ItemStateEnum.Open:
						if(bar is C1MainMenu)
							brush = colors.GetSolidBrush(colors.ForeHiColor);
						else
							brush = colors.GetSolidBrush(colors.ForeColor);
						break;
					case ItemStateEnum.Hot:
						if(bar is C1MainMenu || barLikeMenu)
							brush = colors.GetSolidBrush(colors.ForeHiColor);
						else
							brush = colors.GetSolidBrush(colors.ForeColor);
						break;
				}
			}
			else
				brush = colors.GetSolidBrush(colors.ForeDisColor);

			string text = GetDisplayText(link);
			// Only toolbar text that is not menu-like is offset when pressed; any state not listed
			// draws no text at all.
			switch(link.State)
			{
				case ItemStateEnum.Pressed:
					if(bar is C1ToolBar && !barLikeMenu)
						bounds.Offset(1, 1);
					break;
				case ItemStateEnum.Normal:
				case ItemStateEnum.Hot:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					break;
				default:
					return;
			}
			g.DrawString(text, font, brush, bounds, bar.TextFormat);
			// Menu-like bars draw the shortcut as a second string over the same bounds, with the
			// bar's ShortcutFormat.
			if(barLikeMenu && link.Command.Shortcut != Shortcut.None && link.Command.ShowShortcut)
				g.DrawString(ShortcutHelper.ToDisplayString(link.Command.Shortcut), font, brush, bounds, bar.ShortcutFormat);
		}

		public override void DrawCaption(CalviNixLink link, Graphics g, Rectangle bounds)
		{
			IBarStyle bar = link.HostBar;
			Rectangle r = link.Bounds;
			WindowsXPColorTable colors = GetColors(link.HostBar) as WindowsXPColorTable;
			// Centers a band of separator width vertically in the link, e.g. link height 20 and
			// width 4 gives an offset of (20 - 4) / 2 = 8.
			r = new Rectangle(r.X, r.Y + (r.Height - _separatorWidth) / 2, r.Width, _separatorWidth);
			_theme.DrawBackgroundOnGraphics(g, r, 6, 1, _themeClass);
			// Centers the caption box horizontally over the band, then trims one pixel top and
			// bottom so the band shows around it.
			bounds.X = r.X + (r.Width - bounds.Width) / 2;
			bounds.Inflate(0, -1);
			Brush brush = null;
			// Fills the caption box first so the text covers the themed band behind it.
			if(link.State == ItemStateEnum.Hot)
				brush = colors.GetSolidBrush(colors.BackHiColor);
			else
				brush = colors.GetBrush(colors.BackColor);
			g.FillRectangle(brush, bounds);
			if(link.State == ItemStateEnum.Hot)
				brush = colors.GetSolidBrush(colors.ForeHiColor);
			else
				brush = colors.GetSolidBrush(colors.ForeColor);
			g.DrawString(GetLinkCaption(link), bar.Font, brush, bounds, CommandBarController.CenteredHiddenPrefixFormat);
		}

		public override void DrawHighlight(CalviNixLink link, Graphics g, Rectangle bounds, Rectangle parkedRectangle)
		{
			IBarStyle bar = link.HostBar;
			WindowsXPColorTable colors = GetColors(link.HostBar) as WindowsXPColorTable;
			// Main menus skip theming and only fill a flat highlight.
			if(bar is C1MainMenu)
			{
				DrawMainMenuHighlight(link, g, bounds, colors);
				return;
			}
			Brush brush = bar.Colors.GetBrush(bar.Colors.BackColor);
			g.FillRectangle(brush, bounds);
			// A non-empty parked rectangle splits the link: the themed highlight covers bounds
			// minus the parked width, using part 3.
			if(!parkedRectangle.Equals(Rectangle.Empty) && !link.IsServiceLink)
			{
				Rectangle r = bounds;
				r.Width -= parkedRectangle.Width;
				int state = GetMenuItemState(link);
				// A parked bar with an open link forces theme state 2 over the computed state.
				if(bar.BarIsParked && link.State == ItemStateEnum.Open)
					state = 2;
				_theme.DrawBackgroundOnGraphics(g, r, 3, state, _themeClass);
				return;
			}
			_theme.DrawBackgroundOnGraphics(g, bounds, 1, GetMenuItemState(link), _themeClass);
		}

		private void DrawMainMenuHighlight(CalviNixLink link, Graphics g, Rectangle bounds, WindowsXPColorTable colors)
		{
			Brush brush = null;
			// The default back color is swapped for the system menu color, matching
			// FillMainMenuBackground.
			Color back = colors.BackColor == colors.DefaultBackColor ? colors.SystemMenuColor : colors.BackColor;
			if(link.State == ItemStateEnum.Normal)
				brush = colors.GetBrush(back);
			else
				brush = colors.GetBrush(link.Enabled ? colors.BackHiColor : back);
			g.FillRectangle(brush, bounds);
		}

		public override void DrawCheck(CalviNixLink link, Graphics g, Rectangle bounds, int separatorWidth)
		{
			WindowsXPColorTable colors = GetColors(link.HostBar) as WindowsXPColorTable;
			Brush brush = null;
			// Hot links fill only the check bounds and return before the background branch.
			if(link.State == ItemStateEnum.Hot)
			{
				brush = colors.GetSolidBrush(colors.BackHiColor);
				g.FillRectangle(brush, bounds);
				return;
			}
			// The light background fills the whole link, not just the check bounds, and only when
			// there is no back image.
			if(!link.IsHiddenAsRecent && colors.BackImage == null)
			{
				brush = colors.GetBrush(ControlPaint.LightLight(colors.BackColor));
				g.FillRectangle(brush, link.Bounds);
			}
		}

		public override void DrawDelimiter(CalviNixLink link, Graphics g)
		{
			// Only delimiters and solid separators are drawn; dashed separators return at once.
			if((!link.Delimiter && !link.IsSeparator) || link.IsDashedSeparator)
				return;
			Rectangle r = link.Bounds;
			WindowsXPColorTable colors = GetColors(link.HostBar) as WindowsXPColorTable;
			// In design mode, a hot separator in a menu is highlighted so it can be picked.
			if(link.IsSeparator && link.State == ItemStateEnum.Hot && link.HostBar is CalviNixMenu && link.OwnerBar.DesignMode)
			{
				Brush brush = colors.GetSolidBrush(colors.BackHiColor);
				g.FillRectangle(brush, r);
			}
			// Horizontal bars get a vertical strip (part 5); vertical bars a horizontal strip
			// (part 6), each separator-width thick.
			if(link.HostBar.Horizontal)
			{
				r = new Rectangle(r.X, r.Y, _separatorWidth, r.Height);
				_theme.DrawBackgroundOnGraphics(g, r, 5, 1, _themeClass);
				return;
			}
			r = new Rectangle(r.X, r.Y, r.Width, _separatorWidth);
			_theme.DrawBackgroundOnGraphics(g, r, 6, 1, _themeClass);
		}

		public override void DrawLeftEdge(CalviNixLink link, Graphics g, Rectangle r, bool downArrow)
		{
			IBarStyle bar = link.HostBar;
			// The customize link draws part 2 with a down arrow, using the disabled color when the
			// link is disabled.
			if(link is ToolBarCustomizeLink)
			{
				_theme.DrawBackgroundOnGraphics(g, r, 2, GetMenuItemState(link), _themeClass);
				Color color = link.Enabled ? bar.Colors.ForeColor : bar.Colors.ForeDisColor;
				Painter.DrawDownArrow(g, color, r);
				return;
			}
			_theme.DrawBackgroundOnGraphics(g, r, 4, GetMenuItemState(link), _themeClass);
		}

		public override void DrawToolBarBorder(C1ToolBar bar, Graphics g, Rectangle bounds)
		{
			// Toolbars get a plain raised 3D border rather than a themed one.
			ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.RaisedInner);
		}

		public override void FillLinkBackground(CalviNixLink link, Graphics g, Rectangle bounds)
		{
			WindowsXPColorTable colors = GetColors(link.HostBar) as WindowsXPColorTable;
			Color color;
			if(link.Enabled)
				color = link.State == ItemStateEnum.Hot ? colors.ForeHiColor : colors.ForeColor;
			else
				color = colors.ForeDisColor;
			// Draws a check mark in the link's text color: ForeHiColor when hot, ForeDisColor when
			// disabled.
			Painter.DrawCheckMark(g, color, bounds);
		}

		public override void DrawMenuBorder(CalviNixMenu carrier, Graphics g, Rectangle bounds, GraphicsPath path)
		{
			// Menus get a flat 3D border; the path argument is not used here.
			ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.Flat);
		}

		public override void DrawItemBody(CalviNixLink carrier, Graphics g, Rectangle bounds)
		{
			// Bounds is also passed as the parked rectangle, so a non-empty bounds takes
			// DrawHighlight's split branch.
			DrawHighlight(carrier, g, bounds, bounds);
			base.DrawSubmenuArrow(carrier, g, bounds, false);
		}

		// theme state of the link
		private static int GetMenuItemState(CalviNixLink link)
		{
			MenuItemVisualState state = MenuItemVisualState.Normal;
			// The order of tests matters: checked applies only in Normal, Pressed wins over Open
			// and Hot, and Disabled overrides everything, e.g. Hot plus Checked gives HotChecked,
			// while a disabled link gives Disabled.
			if(link.State == ItemStateEnum.Normal && link.Command.Checked)
				state = MenuItemVisualState.Checked;
			else if(link.State == ItemStateEnum.Pressed || link.Command.Pressed)
				state = MenuItemVisualState.Pressed;
			else if(link.State == ItemStateEnum.Open)
				state = MenuItemVisualState.Pressed;
			else if(link.State == ItemStateEnum.Hot)
				state = link.Command.Checked ? MenuItemVisualState.HotChecked : MenuItemVisualState.Hot;
			if(!link.Enabled)
				state = MenuItemVisualState.Disabled;
			return (int)state;
		}

		public override void DrawOutPage(C1OutBar outbar, C1OutPage page, Graphics g, Rectangle bounds)
		{
			Rectangle imageRect = page.ImageBounds;
			Rectangle textRect = page.TextBounds;
			// Disabled pages stay in the Disabled state; enabled pages go to Pressed, Hot or
			// Normal in that order.
			PushButtonState state = PushButtonState.Disabled;
			if(page.Enabled)
			{
				if(outbar.IsPressed(page))
					state = PushButtonState.Pressed;
				else if(outbar.IsHot(page))
					state = PushButtonState.Hot;
				else
					state = PushButtonState.Normal;
			}
			_theme.DrawBackgroundOnGraphics(g, bounds, 1, (int)state, CLASSES.BUTTON);
			// Pressed pages shift their image and text one pixel down and right; empty rectangles
			// stay empty.
			if(outbar.IsPressed(page))
			{
				if(!imageRect.IsEmpty)
					imageRect.Offset(1, 1);
				if(!textRect.IsEmpty)
					textRect.Offset(1, 1);
			}
			// FitOutBarImage may change imageRect by reference; a null image or an empty rectangle
			// skips drawing.
			Image image = FitOutBarImage(outbar, page, ref imageRect);
			if(image != null && !imageRect.IsEmpty)
				g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			if(page.Enabled)
			{
				if(outbar.IsPressed(page) || outbar.IsHot(page))
				{
					g.DrawString(page.Text, outbar.Font, outbar.TitleHiBrush, textRect, outbar.CaptionFormat);
					return;
				}
				g.DrawString(page.Text, outbar.Font, outbar.TitleBrush, textRect, outbar.CaptionFormat);
				return;
			}
			// Disabled text is drawn etched against the bar's back color instead of with a brush.
			ControlPaint.DrawStringDisabled(g, page.Text, outbar.Font, outbar.BackColor, textRect, outbar.CaptionFormat);
		}

		public override void DrawOutBarButton(C1OutBar outbar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot)
		{
			// Same state choice as DrawOutPage, from the flags the caller passes.
			PushButtonState state = PushButtonState.Disabled;
			if(enabled)
			{
				if(pressed)
					state = PushButtonState.Pressed;
				else if(hot)
					state = PushButtonState.Hot;
				else
					state = PushButtonState.Normal;
			}
			_theme.DrawBackgroundOnGraphics(g, r, 1, (int)state, CLASSES.BUTTON);
			// Arrow color follows the bar's ForeColor, or GrayText when disabled; up selects the
			// up arrow.
			Color color = enabled ? outbar.ForeColor : SystemColors.GrayText;
			if(up)
			{
				Painter.DrawUpArrow(g, color, r);
				return;
			}
			Painter.DrawDownArrow(g, color, r);
		}

		/// <summary> Paints background for main menu </summary>
		public override void FillMainMenuBackground(C1MainMenu bar, Rectangle bounds, Graphics g)
		{
			WindowsXPColorTable colors = GetColors(bar) as WindowsXPColorTable;
			// The default back color maps to the system menu color, so an unchanged main menu
			// matches the system menus.
			Color color = colors.BackColor == colors.DefaultBackColor ? colors.SystemMenuColor : colors.BackColor;
			Brush brush = colors.GetBrush(color);
			g.FillRectangle(brush, bounds);
		}
	}
}
