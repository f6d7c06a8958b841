/*
 * Draws command bar links, popup menus and toolbars in a Windows XP style. It mixes toolbar parts
 * painted through one shared ThemeRenderer with brushes and colors from the bar's WindowsXpTheme
 * look. The constructor measures two theme parts once, and the results size margins, chevron
 * captions and separators. Drawing methods branch on the link state and on the kind of bar: main
 * menu, toolbar or popup menu. GetFaceState turns link and command state into the part state
 * passed to the theme, and ReleaseResources disposes the shared renderer.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using C1.Util.Win;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	internal class WindowsXpMenuRenderer : MenuStyle
	{
		/// <summary>
		/// Theme renderer used by the painting methods; ReleaseResources disposes it.
		/// </summary>
		private ThemeRenderer _imgs = new ThemeRenderer();
		/// <summary>
		/// These defaults stay in use when no theme is active; otherwise the constructor replaces
		/// them with measured part sizes.
		/// </summary>
		private int		_barButtonHeight = 4;
		private int		_barSeparationHeight = 12;
		private CLASSES _toolBarClass = CLASSES.TOOLBAR;

		public WindowsXpMenuRenderer()
		{
			// Compute bar button and separation height according to theme:
			if (IsThemeActive) 
			{
				// A Graphics for the screen (window handle zero) is used only to measure theme
				// parts, and the using block disposes it right after.
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					// Both fields take the Width of the measured part, not its Height; a part
					// measuring 8x22 makes _barButtonHeight 8.
					Size sz = _imgs.GetPartSize(g, 5, 1, _toolBarClass);
					_barButtonHeight = sz.Width;
					sz = _imgs.GetPartSize(g, 4, 1, _toolBarClass);
					_barSeparationHeight = sz.Width;
				}
			}
		}

		public override LookAndFeelEnum LookAndFeel	{ get { return LookAndFeelEnum.WindowsXP; } }

		public override void ReleaseResources()
		{
			((System.IDisposable)_imgs).Dispose();
		}

		public override int GetLeftMargin(ICommandTextStyle bar)
		{
			return _barButtonHeight;
		}

		public override int GetMinimumWidth()
		{
			// The minimum width is never below the separator size; with a base of 10 and
			// _barSeparationHeight 12 the result is 12.
			int H = Math.Max(base.GetMinimumWidth(), _barSeparationHeight);
			return H;
		}

		public override int GetItemHeight(ICommandTextStyle bar, int H)
		{
			// Main menu items get 4 pixels over the text height; other bars are raised to the
			// system menu height, so with H = 13 and MenuHeight 19 the result is 19.
			if(bar is C1MainMenu)
				return H + 4;
			else
				return Math.Max(H + 4, SystemInformation.MenuHeight);
		}

		public override bool IsFlatStyle()			{ return true; }
		public override bool IsTransparentBackground()	{ return true; }
		public override Rectangle GetInnerBounds(CalviNixLink lnk, Rectangle bnds)
		{
			Rectangle result = bnds;
			// Shrinks the rectangle by one pixel on each side, so a 20x20 bound at (0,0) becomes
			// 18x18 at (1,1).
			result.Inflate(-1,-1);
			return result;
		}

		public bool IsThemeActive	{ get { return ThemeRenderer.IsThemeEnabled(); } }

		public override void DrawIcon(CalviNixLink lnk, Graphics G, Rectangle bnds)
		{
			// Returns at once if the skin painted the face; the last argument tells the skin
			// whether the link is pressed.
			if (bnds.IsEmpty || SkinDrawButtonFace(lnk, G, bnds, lnk.State == ItemStateEnum.Pressed))
				return;
			Rectangle R = bnds;
			R.Inflate(-1,-1);
			// R is passed by ref because fitting the image can change the target rectangle.
			Image img = RendererFactory.FitImageToRect(lnk.Command.Image, lnk.Command.TransparentColor, ref R);
			if (img == null)
				return;
			if (lnk.Enabled)
			{
				if (lnk.State == ItemStateEnum.Pressed)
					R.Offset(1, 1);
				G.DrawImage(img, R, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			}
			else
			{
				// Disabled links draw the image through LikeOpenBtnImage instead of plain
				// DrawImage.
				LikeOpenBtnImage(G, R, img);
			}
		}
		public override void DrawText(CalviNixLink lnk, Graphics g, Rectangle r)
		{
			ICommandTextStyle cb = lnk.CommandBar;
			// The isMenu flag comes from IsRightToLeft. It controls the default-item font, the hot
			// text color and whether the shortcut is drawn.
			bool isMenu = cb.IsRightToLeft;
			Font f = cb.Font;
			// A default item is drawn bold, or underlined if the bar font is already bold; in both
			// cases a new Font is created.
			if(isMenu && lnk.DefaultItem)
				if(!cb.Font.Bold)
					f = new Font(cb.Font, FontStyle.Bold);
				else if(!cb.Font.Underline)
					f = new Font(cb.Font, FontStyle.Underline);
			// Look for appropriate brush:
			Brush bText = null;
			WindowsXpTheme look = this.GetLook((IStyledControl)lnk.CommandBar) as WindowsXpTheme;
			// A disabled link always uses the Disabled brush, whatever its state.
			if(lnk.Enabled)
				switch(lnk.State)
				{
					case ItemStateEnum.Normal:
					case ItemStateEnum.Pressed:
					case ItemStateEnum.Dragged:
						bText = look.GetBrush(look.Normal);
						break;
					case ItemStateEnum.Open:
						if(cb is C1MainMenu)
							bText = look.GetBrush(look.Select);
						else
							bText = look.GetBrush(look.Normal);
						break;
					case ItemStateEnum.Hot:
						if(cb is C1MainMenu)
							bText = look.GetBrush(look.Select);
						else if(isMenu)
							bText = look.GetBrush(look.Select);
						else
							bText = look.GetBrush(look.Normal);
						break;
				}//switch
			else
				bText = look.GetBrush(look.Disabled);
			
			// Paint link:
			string txt = GetLinkText(lnk);
			switch(lnk.State) 
			{
				case ItemStateEnum.Normal:
				case ItemStateEnum.Hot:
				case ItemStateEnum.Open:
				case ItemStateEnum.Dragged:
				case ItemStateEnum.Pressed:
					// Only a pressed toolbar link outside menu mode shifts its text by one pixel,
					// matching the icon offset in DrawIcon.
					if(lnk.State == ItemStateEnum.Pressed && cb is C1ToolBar && !isMenu)
						r.Offset(1, 1);
					g.DrawString(txt, f, bText, r, cb.Style);
					// The shortcut text is drawn into the same rectangle with Alignment2, so it
					// sits apart from the caption.
					if(isMenu && lnk.Command.Shortcut!=System.Windows.Forms.Shortcut.None && lnk.Command.ShowShortcut)
						g.DrawString(ShortcutText2.FormatShortcut(lnk.Command), f, bText, r, cb.Alignment2);
					break;
			}//switch
		}

		public override void DrawCaption(CalviNixLink lnk, Graphics g, Rectangle r)
		{
			ICommandTextStyle cb = lnk.CommandBar;
			Rectangle b = lnk.Bounds;

			WindowsXpTheme look = this.GetLook((IStyledControl)lnk.CommandBar) as WindowsXpTheme;
			// A band _barButtonHeight high is centered vertically in the link; with bounds 24 high
			// and a height of 8 it starts 8 pixels down.
			b = new Rectangle(b.X, b.Y + (b.Height - _barButtonHeight) / 2, b.Width, _barButtonHeight);
			_imgs.PaintBackground(g, b, 6, 1, _toolBarClass);
			// Centers the chevron rectangle horizontally within the link bounds.
			r.X = b.X  + (b.Width - r.Width) / 2;
			r.Inflate(0, -1);
			Brush brush = null;
			if(lnk.State == ItemStateEnum.Hot)
				brush = look.GetBrush(look.PressedHot);
			else
				brush = look.GetBackBrush(look.Background);
			g.FillRectangle(brush, r);
			if(lnk.State == ItemStateEnum.Hot)
				brush = look.GetBrush(look.Select);
			else
				brush = look.GetBrush(look.Normal);
			g.DrawString(this.GetLinkChevronText(lnk), cb.Font, brush, r, CommandBarBase.CenteredNoPrefixFormat);
		}

		public override void DrawBackground(CalviNixLink lnk, Graphics g, Rectangle r, Rectangle ib)
		{
			ICommandTextStyle cb = lnk.CommandBar;
			WindowsXpTheme look = this.GetLook((IStyledControl)lnk.CommandBar) as WindowsXpTheme;
			// Main menu links get only a flat fill, not a themed face.
			if(cb is C1MainMenu)
			{
				this.DrawButtonBackground(lnk, g, r, look);
				return;
			}

			//Draw background:
			Brush backBrush = cb.GetLook().GetBackBrush(cb.GetLook().Background);
			g.FillRectangle(backBrush, r);
			
			//Draw buttom face if it isn't a child menu:		
			if(!ib.Equals(Rectangle.Empty) && !lnk.IsServiceLink)
			{
				Rectangle b = r;
				b.Width -= ib.Width;
				int state = GetFaceState(lnk);
				// An open link on a trimmed bar is shown in the hot state.
				if(cb.IsTrimmed && lnk.State == ItemStateEnum.Open)
					state = (int)GlyphState.Hot;
				_imgs.PaintBackground(g, b, 3, state, _toolBarClass);
			}
			else
				_imgs.PaintBackground(g, r, 1, GetFaceState(lnk), _toolBarClass);
		}

		private void DrawButtonBackground(CalviNixLink lnk, Graphics g, Rectangle r, WindowsXpTheme look)
		{
			Brush backBrush = null;
			// If Background equals BackColor, ScrollbarTint is used as the base color; the same
			// rule is used in DrawMainMenuBackground.
			Color color = look.Background == look.BackColor ? look.ScrollbarTint : look.Background;
			if(lnk.State == ItemStateEnum.Normal)
				backBrush = look.GetBackBrush(color);
			else
				backBrush = look.GetBackBrush(lnk.Enabled ? look.PressedHot : color);
			g.FillRectangle(backBrush, r);
		}

		public override void DrawHoverBackground(CalviNixLink lnk, Graphics g, Rectangle r, int w)
		{
			WindowsXpTheme look = this.GetLook((IStyledControl)lnk.CommandBar) as WindowsXpTheme;
			// Draw background:
			Brush b = null;
			// A hot link fills only r; other links lighten the whole link bounds, and only when
			// they are not recent and the look has no MenuGutter.
			if(lnk.State == ItemStateEnum.Hot) 
			{
				b = look.GetBrush(look.PressedHot);
				g.FillRectangle(b, r);
				return;
			}
			else if(!lnk.IsRecent && look.MenuGutter==null)
			{
				b = look.GetBackBrush(ControlPaint.LightLight(look.Background));
				g.FillRectangle(b, lnk.Bounds);
			}
		}

		public override void DrawSeparatorLine(CalviNixLink lnk, Graphics g)
		{
			Rectangle b = lnk.Bounds;
			WindowsXpTheme look = this.GetLook((IStyledControl)lnk.CommandBar) as WindowsXpTheme;
			// Draw background for separators:
			if(lnk.IsSeparator && lnk.State==ItemStateEnum.Hot 
				&& lnk.CommandBar is CalviNixMenu && lnk.Bar.IsHoverSuppressed) 
			{
				Brush brush = look.GetBrush(look.PressedHot);
				g.FillRectangle(brush, b);
			}
			
			//Draw separator:
			if(lnk.CommandBar.IsWordWrap)
			{
				b = new Rectangle(b.X, b.Y, _barButtonHeight, b.Height);
				_imgs.PaintBackground(g, b, 5, 1, _toolBarClass);			
			}
			else
			{
				b = new Rectangle(b.X, b.Y, b.Width, _barButtonHeight);
				_imgs.PaintBackground(g, b, 6, 1, _toolBarClass);
			}

		}

		public override void DrawCheckGlyph(CalviNixLink lnk, Graphics g, Rectangle r, bool u)
		{
			ICommandTextStyle cb = lnk.CommandBar;
			// Customize links draw a themed face with a drop-down glyph; other links draw only the
			// themed check face.
			if(lnk is CustomizeToolBarLink)
			{
				_imgs.PaintBackground(g, r, 2, GetFaceState(lnk), _toolBarClass);
				Color color = lnk.Enabled ? cb.GetLook().Normal : cb.GetLook().Disabled;
				GetGlyphPainter().DrawDropDownGlyph(g, color, r);
			}
			else 
			{
				_imgs.PaintBackground(g, r, 4, GetFaceState(lnk), _toolBarClass);
			}
		}

		public override void DrawToolBarBorder(C1ToolBar bar, Graphics g, Rectangle r)
		{
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
		}

		public override void DrawArrowGlyph(CalviNixLink lnk, Graphics g, Rectangle r)
		{
			WindowsXpTheme look = this.GetLook((IStyledControl)lnk.CommandBar) as WindowsXpTheme;
			Color color = lnk.Enabled ? 
				(lnk.State == ItemStateEnum.Hot ? look.Select : look.Normal) : 
				look.Disabled;
			GetGlyphPainter().DrawSubmenuGlyph(g, color, r);
		}

		public override void DrawMenuBorder(CalviNixMenu popup, Graphics g, Rectangle r, 
			System.Drawing.Drawing2D.GraphicsPath path)
		{
			ControlPaint.DrawBorder3D(g, r, Border3DStyle.Flat);
		}

		public override void DrawItemBorder(CalviNixLink lnk, Graphics g, Rectangle b)
		{
			// Passes b as both the outer and the inner bounds, then lets the base class draw the
			// link content over it.
			this.DrawBackground(lnk, g, b, b);
			base.DrawLink(lnk, g, b, false);
		}

		/// <summary>
		/// The checks run in order: Checked applies only in Normal, Pressed or Open give Pressed,
		/// and Hot gives CheckedHot or Hot. Disabled overrides all of them, so a hot checked link
		/// gives CheckedHot, or Disabled when it is disabled.
		/// </summary>
		private static int GetFaceState(CalviNixLink lnk)
		{
			GlyphState state = GlyphState.Normal;
			if(lnk.State == ItemStateEnum.Normal && lnk.Command.Checked)
				state = GlyphState.Checked;
			else if(lnk.State == ItemStateEnum.Pressed || lnk.Command.Pressed)
				state = GlyphState.Pressed;
			else if(lnk.State == ItemStateEnum.Open)
				state = GlyphState.Pressed;
			else if(lnk.State == ItemStateEnum.Hot)
				state = lnk.Command.Checked ? GlyphState.CheckedHot : GlyphState.Hot;
			if(!lnk.Enabled)
				state = GlyphState.Disabled;

			return (int)state;
		}

		public override void DrawMainMenuBackground(C1MainMenu bar, Rectangle r, Graphics g)
		{
			WindowsXpTheme look = this.GetLook(bar) as WindowsXpTheme;
			Color color = look.Background == look.BackColor ? look.ScrollbarTint : look.Background;
			Brush backBrush = look.GetBackBrush(color);
			g.FillRectangle(backBrush, r);
		}
	}
}
