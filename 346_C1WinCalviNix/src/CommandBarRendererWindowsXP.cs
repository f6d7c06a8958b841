/*
 * Draws command bar items (toolbars, popup menus and the main menu) with the Windows XP
 * visual-styles theme, taking colors from a VsdWindowsXP style descriptor. The constructor asks
 * the theme once for the separator and split-button arrow part sizes and caches them; layout and
 * delimiter drawing then reuse those widths. Button backgrounds go through DrawPartState, with a
 * state that GetBtnState builds from the link's item state, its checked and pressed flags and its
 * enabled flag. Main-menu items and popup menu items instead fill plain rectangles with style
 * colors. The renderer owns the theme object and releases it in Dispose.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class CommandBarRendererWindowsXP: CommandBarRenderer
	{
		/// <summary>
		/// Theme wrapper owned by this renderer; every themed part drawn below goes through it, and
		/// Dispose releases it.
		/// </summary>
		private C1.Util.Win.XPTheme	_theme = new C1.Util.Win.XPTheme();
		/// <summary>
		/// Defaults of 4 and 12 pixels remain in effect when the theme is not available at
		/// construction time.
		/// </summary>
		private int _delimiterWidth = 4;
		private int _arrowWidth = 12;
		/// <summary>
		/// Theme class passed with every part-size and part-draw request.
		/// </summary>
		private C1.Util.Win.CLASSES			_name = C1.Util.Win.CLASSES.TOOLBAR;

		public CommandBarRendererWindowsXP()
		{
			// Part sizes are queried only when visual styles are available; otherwise the field
			// defaults stay.
			if (Available)
			{
				// A Graphics for IntPtr.Zero is used only to measure theme parts; the using block
				// disposes it right away.
				using(Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					// get info about delimiter size
					Size s = _theme.GetPartSize(g, 
						(int)C1.Util.Win.TOOLBAR.TP_SEPARATOR, 
						(int)C1.Util.Win.TOOLBAR.TS_NORMAL, _name);

					_delimiterWidth = s.Width;

					// get info about arrow size
					s = _theme.GetPartSize(g, 
						(int)C1.Util.Win.TOOLBAR.TP_SPLITBUTTONDROPDOWN, 
						(int)C1.Util.Win.TOOLBAR.TS_NORMAL, _name);

					_arrowWidth = s.Width;
				}
			}
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get	{return LookAndFeelEnum.WindowsXP;}
		}

		public override void Dispose()
		{
			((IDisposable)_theme).Dispose();
		}

		public override int GetDelimiterWidth(ICalviNixBar bar)
		{
			return _delimiterWidth;
		}

		public override int GetArrowWidth()
		{
			// The result is never narrower than the base renderer's arrow; for example, a base
			// width of 10 and a theme width of 12 give 12.
			return Math.Max(base.GetArrowWidth(), _arrowWidth);
		}

		public override int GetItemSize(ICalviNixBar bar, int textHeight)
		{
			// Main menu items are text height plus 4 (13 gives 17); other bars are at least
			// SystemInformation.MenuHeight, so text 13 with a menu height of 19 gives 19.
			if (bar is C1MainMenu)
			{
				return textHeight + 4;
			}
			else
			{
				return Math.Max(textHeight + 4, SystemInformation.MenuHeight);
			}
		}

		public override bool HasMenuShadow()
		{
			return true;
		}

		public override bool DependsOnThemes()
		{
			return true;
		}

		public override Rectangle GetOutOffset(CalviNixLink cl, Rectangle avail)
		{
			Rectangle r = avail;
			// Shrinks the area by one pixel on each side: a 20x20 rectangle at (0,0) becomes 18x18
			// at (1,1).
			r.Inflate(-1, -1);
			return r;
		}

		public bool Available
		{
			get {return C1.Util.Win.XPTheme.Available;}
		}

		public override void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// Draws nothing for an empty rectangle, or when DrawCommandIcon reports that it
			// already drew the picture; only otherwise is the command's Image drawn here.
			if((r.IsEmpty) || DrawCommandIcon(cl, g, r, cl.State == ItemStateEnum.Pressed))
				return;

			Rectangle sr = r;
			sr.Inflate(-1, -1);

			// PrepareImage receives sr by ref, so the drawing below uses the rectangle as it
			// adjusted it.
			Image _img = VisualStyleRenderer.PrepareImage(cl.Command.Image, cl.Command.GetImageTransparentColor(), ref sr);
			
			if(cl.Enabled)
			{
				// An enabled pressed image is drawn one pixel right and down.
				if(cl.State == ItemStateEnum.Pressed)
					sr.Offset(1, 1);
				g.DrawImage(_img, sr, 0, 0, _img.Width, _img.Height, GraphicsUnit.Pixel);
			}
			else
			{
				CommandBarRenderer.DrawDisabledImage(g, sr, _img);
			}
		}

		public override void DrawCommandText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;

			bool barLikeMenu = bar.BarLikeMenu;
	
			Font _font = bar.Font;

			// if bar is menu - use Bold font
			if(barLikeMenu && cl.DefaultItem)
			{
				if(!bar.Font.Bold)
					_font = new Font(bar.Font, FontStyle.Bold);
				else if(!bar.Font.Underline)
					_font = new Font(bar.Font, FontStyle.Underline);
			}

			Brush _forebrush = null;

			VsdWindowsXP _windowsXpStyle = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdWindowsXP;

			if(cl.Enabled)
			{
				// ForeHiColor is used for Open items on the main menu and Hot items on the main
				// menu or menu-like bars; other enabled states use ForeColor, and disabled links
				// use ForeDisColor.
				switch(cl.State)
				{
					case ItemStateEnum.Normal:
					case ItemStateEnum.Pressed:
					case ItemStateEnum.Dragged:
						_forebrush = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeColor);
						break;
					case ItemStateEnum.Open:
						if(bar is C1MainMenu)
							_forebrush = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeHiColor);
						else
							_forebrush = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeColor);
						break;
					case ItemStateEnum.Hot:
						if(bar is C1MainMenu)
							_forebrush = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeHiColor);
						else
							if(barLikeMenu)
								_forebrush = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeHiColor);
							else
								_forebrush = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeColor);
						break;
				}
			}
			else
				_forebrush = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeDisColor);
			
			string s = PrepareText(cl);

			// Pressed jumps to the Normal case after an optional offset, so every listed state
			// draws the text, plus the shortcut text in ShortcutFormat within the same rectangle
			// on menu-like bars that have a shown shortcut.
			switch(cl.State)
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Hot:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
					g.DrawString(s, _font, _forebrush, r, bar.TextFormat);
					
					if(barLikeMenu && cl.Command.Shortcut != Keys.None && cl.Command.ShowShortcut)
						g.DrawString(ShortcutHelper.GetShortcutText(cl.Command), _font, _forebrush, r, bar.ShortcutFormat);

					break;
				case ItemStateEnum.Pressed:
					
					// Only toolbars that are not shown as menus move pressed text one pixel, in
					// step with the pressed image offset.
					if(bar is C1ToolBar && !barLikeMenu)
						r.Offset(1,1);

					goto case ItemStateEnum.Normal;
			}
		}

		public override void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
	
			Rectangle r1 = cl.Bounds;
	
			VsdWindowsXP _windowsXpStyle = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdWindowsXP;

			// A gripper strip _delimiterWidth tall is centered vertically in the link bounds: with
			// height 20 and width 4 it starts at Y + 8.
			r1 = new Rectangle(r1.X,
							   r1.Y + (r1.Height - _delimiterWidth) / 2, 
							   r1.Width,
							   _delimiterWidth);

			_theme.DrawPartState(g, r1, (int)C1.Util.Win.TOOLBAR.TP_GRIPPERVERT, (int)C1.Util.Win.TOOLBAR.TS_NORMAL, _name);

			// The caption rectangle is centered horizontally in the link bounds and then shrunk by
			// one pixel at top and bottom.
			r.X = r1.X + (r1.Width - r.Width) / 2;
			r.Inflate(0,-1);
			
			Brush b = null;

			if(cl.State == ItemStateEnum.Hot)
				b = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.BackHiColor);
			else
				b = _windowsXpStyle.CreateBrush(_windowsXpStyle.BackColor);
			
			g.FillRectangle(b, r);
			
			if(cl.State == ItemStateEnum.Hot)
				b = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeHiColor);
			else
				b = _windowsXpStyle.CreateForeBrush(_windowsXpStyle.ForeColor);

			g.DrawString(CaptionText(cl), bar.Font, b, r, BarAddIn.s_toolBarFormat);
		}

		public override void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr)
		{
			ICalviNixBar bar = cl.CommandBar;

			VsdWindowsXP _windowsXpStyle = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdWindowsXP;
			
			// Main menu items skip the theme and get a flat fill from DrawMainMenuItemRegion.
			if(bar is C1MainMenu)
			{
				DrawMainMenuItemRegion(cl, g, r, _windowsXpStyle);
				return;
			}

			// draw background
			Brush _brush = bar.StyleDescriptor.CreateBrush(bar.StyleDescriptor.BackColor);
			g.FillRectangle(_brush, r);
			
			// With an arrow rectangle and a link that is not a service link, the split-button part
			// fills r minus the arrow width, leaving the arrow area for the drop-down part.
			if(!arrowr.Equals(Rectangle.Empty) && !cl.IsServiceLink)
			{
				Rectangle rr = r;
				rr.Width -= arrowr.Width;
				int _state = GetBtnState(cl);
				// check if popup is open - and change state to "Hot"
				if(bar.BarIsParked && cl.State == ItemStateEnum.Open)
					_state = (int)C1.Util.Win.TOOLBAR.TS_HOT;
				_theme.DrawPartState(g, rr, (int)C1.Util.Win.TOOLBAR.TP_SPLITBUTTON, _state, _name);	
			}
			else
			{
				_theme.DrawPartState(g, r, (int)C1.Util.Win.TOOLBAR.TP_BUTTON, GetBtnState(cl), _name);
			}
		}

		// Draw MainMenu Item Region
		private void DrawMainMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, VsdWindowsXP cc)
		{
			Brush _b = null;
			// A BackColor still equal to the default is replaced by MainMenuColor; Normal items
			// use that color, other states use BackHiColor when enabled.
			Color _backColor = cc.BackColor == cc.DefaultBackColor ? cc.MainMenuColor : cc.BackColor;
		
			if(cl.State == ItemStateEnum.Normal)
				_b = cc.CreateBrush(_backColor);
			else
				_b = cc.CreateBrush(cl.Enabled ? cc.BackHiColor : _backColor);
			g.FillRectangle(_b, r);
		}

		public override void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize)
		{
			VsdWindowsXP cc = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdWindowsXP;

			Brush _b = null;

			// Hot items fill r with the highlight color; other items fill their full Bounds with a
			// lightened BackColor, except recent items and styles with a back image, which draw
			// nothing here.
			if(cl.State == ItemStateEnum.Hot)
			{
				_b = cc.CreateForeBrush(cc.BackHiColor);
				g.FillRectangle(_b, r);
			}
			else
			{
				// if this is not recent menu item and no backimage need to draw its rect
				if(!cl.IsRecent && cc.BackImage == null)
				{
					_b = cc.CreateBrush(ControlPaint.LightLight(cc.BackColor));
					g.FillRectangle(_b, cl.Bounds);
				}
			}
		}

		public override void DrawCommandDelimiter(CalviNixLink cl, Graphics g)
		{
			Rectangle r = cl.Bounds;

			VsdWindowsXP cc = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdWindowsXP;
				
			// A hot separator is highlighted only on a CalviNixMenu in design mode.
			if(cl.IsSeparator && cl.State == ItemStateEnum.Hot)
			{
				if(cl.CommandBar is CalviNixMenu && cl.Bar.DesignMode)
				{
					Brush _b = cc.CreateForeBrush(cc.BackHiColor);
					g.FillRectangle(_b, r);
				}
			}

			// Horizontal bars draw a separator strip _delimiterWidth wide at the left edge;
			// vertical bars draw a gripper strip _delimiterWidth tall at the top.
			if(cl.CommandBar.Horizontal)
			{
				r = new Rectangle(r.X, r.Y, _delimiterWidth, r.Height);
				_theme.DrawPartState(g, r,	(int)C1.Util.Win.TOOLBAR.TP_SEPARATOR,
											(int)C1.Util.Win.TOOLBAR.TS_NORMAL, _name);
			}
			else
			{
				r = new Rectangle(r.X, r.Y, r.Width, _delimiterWidth);
				_theme.DrawPartState(g, r,	(int)C1.Util.Win.TOOLBAR.TP_GRIPPERVERT,
											(int)C1.Util.Win.TOOLBAR.TS_NORMAL, _name);
			}
		}

		public override void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle r, bool sep)
		{
			ICalviNixBar bar = cl.CommandBar;

			// The customizer link uses the drop-down button part and then draws its own down arrow
			// in the fore or disabled color.
			if(cl is CalviNixCustomizer)
			{
				_theme.DrawPartState(g, r, (int)C1.Util.Win.TOOLBAR.TP_DROPDOWNBUTTON, 
											GetBtnState(cl), _name);

				Color _c = cl.Enabled ? bar.StyleDescriptor.ForeColor : bar.StyleDescriptor.ForeDisColor;
				SysImages.DrawDownArrow(g, _c, r);
			}
			else
			{
				_theme.DrawPartState(g, r, (int)C1.Util.Win.TOOLBAR.TP_SPLITBUTTONDROPDOWN, 
					GetBtnState(cl), _name);
			}
		}

		public override void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle r)
		{
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
		}


		public override void DrawCheckMark(CalviNixLink cl, Graphics g, Rectangle r)
		{
			VsdWindowsXP styleXp = GetStyleDescriptorAndCheck(cl.CommandBar) as VsdWindowsXP;
			Color _cc;
			
			if(cl.Enabled)
				_cc = cl.State == ItemStateEnum.Hot ? styleXp.ForeHiColor : styleXp.ForeColor;
			else
				_cc = styleXp.ForeDisColor;
		
			SysImages.DrawCheckMark(g, _cc, r);
		}

		public override void DrawMenuBarBorder(CalviNixMenu bar, Graphics g, Rectangle r, GraphicsPath path)
		{
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.Flat);
		}

		public override void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// r is passed as both the region and the arrow rectangle before the base class draws
			// the extension.
			DrawCommandRegion(cl, g, r, r);
			base.DrawBarExtension(cl, g, r, false);
		}
		/// <summary>
		/// Checked order: Normal and checked gives CHECKED; Pressed state or a pressed command
		/// gives PRESSED; Open gives PRESSED; Hot gives HOTCHECKED or HOT; anything else gives
		/// NORMAL. Disabled overrides all, so a hot, checked, disabled link gives DISABLED.
		/// </summary>
		private static int GetBtnState(CalviNixLink cl)
		{	
			C1.Util.Win.TOOLBAR state = C1.Util.Win.TOOLBAR.TS_NORMAL;
			if(cl.State == ItemStateEnum.Normal && cl.Command.Checked)
				state = C1.Util.Win.TOOLBAR.TS_CHECKED;
			else if(cl.State == ItemStateEnum.Pressed || cl.Command.Pressed)
				state = C1.Util.Win.TOOLBAR.TS_PRESSED;
			else if(cl.State == ItemStateEnum.Open)
				state = C1.Util.Win.TOOLBAR.TS_PRESSED;
			else if(cl.State == ItemStateEnum.Hot)
			{
				state =(cl.Command.Checked) ? C1.Util.Win.TOOLBAR.TS_HOTCHECKED : C1.Util.Win.TOOLBAR.TS_HOT;
			}

			if(!cl.Enabled)
				state = C1.Util.Win.TOOLBAR.TS_DISABLED;

			return (int)state;
		}

		public override void FillMainMenuRegion(C1MainMenu bar, Rectangle r, Graphics g)
		{
			VisualStyleDescriptor sd = GetStyleDescriptorAndCheck(bar);
			
			// Same default-color swap as for main menu items, but only when the descriptor is a
			// VsdWindowsXP, since only that type has MainMenuColor.
			Color _backColor = sd.BackColor == sd.DefaultBackColor && (sd is VsdWindowsXP) ? (sd as VsdWindowsXP).MainMenuColor : sd.BackColor;

			Brush br = sd.CreateBrush(_backColor);
			
			g.FillRectangle(br, r);
		}
	}
}
