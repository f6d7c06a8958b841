/*
 * Provides three navigation bar renderers. Two reuse the Office 2003 drawing and differ only in
 * the look-and-feel value they report. The third paints buttons, header, dragger, strip panel and
 * section headers as Windows XP visual-style parts. It keeps one XPTheme for its whole lifetime
 * and maps the owner's highlighted, pressed and selected button indices to theme part states.
 * Colours, fonts and borders come from the owner's Theme and Style, and Dispose releases the
 * XPTheme before the base cleanup.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Util.Win;
using C1.Util;

namespace C1.Win.CalviNix
{
	internal class NavBarRendererOfficeXP : NavBarRendererOffice2003
	{
		/// <summary>
		/// Calls ResetTheme with the same style once the base constructor has finished.
		/// </summary>
		public NavBarRendererOfficeXP(VisualStyle style) : base(style)
		{
			ResetTheme(style);
		}

		public override LookAndFeelEnum LookAndFeel
		{ 
			get
			{
				return LookAndFeelEnum.OfficeXP;
			}
		}
	}

	internal class NavBarRendererClassic : NavBarRendererOffice2003
	{
		public NavBarRendererClassic(VisualStyle style) : base(style)
		{
			ResetTheme(style);
		}

		public override LookAndFeelEnum LookAndFeel
		{ 
			get
			{
				return LookAndFeelEnum.Classic;
			}
		}
	}


	internal class NavBarRendererWindowsXP : NavBarRenderer
	{
		#region Variables

		/// <summary>
		/// Shared by every theme-part draw call below and released in Dispose.
		/// </summary>
		private XPTheme	_xptheme = new XPTheme();

		#endregion

		public NavBarRendererWindowsXP()
		{
		}

		#region Theme Functionality
		
		public override void ResetTheme(VisualStyle style)
		{
		}

		/// <summary>
		/// Releases the theme object first, then lets the base renderer clean up.
		/// </summary>
		public override void Dispose()
		{
			((IDisposable)_xptheme).Dispose();

			base.Dispose ();
		}

		/// <summary>
		/// Reads the static XPTheme.Available, so the answer does not depend on this instance.
		/// </summary>
		public bool Available
		{
			get
			{
				return XPTheme.Available;
			}
		}

		public override LookAndFeelEnum LookAndFeel 
		{ 
			get
			{
				return LookAndFeelEnum.WindowsXP;
			}
		}
		
		#endregion

		public override bool DependsOnThemes()
		{
			return true;
		}

		/// <summary>
		/// The state is hot when the More button is highlighted and nothing is pressed. It is
		/// pressed only if the More button itself is pressed. If another button is pressed while
		/// this one is highlighted, it stays normal. The status background is drawn first and the
		/// toolbar part is drawn over it.
		/// </summary>
		public override void DrawMoreButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			TOOLBAR	state = TOOLBAR.TS_NORMAL;

			if (Owner.HighlightedButtonIndex == Owner.MoreButtonIndex)
			{
				if (Owner.PressedButtonIndex >= 0)
				{
					if (Owner.PressedButtonIndex == Owner.MoreButtonIndex)
					{
						state = TOOLBAR.TS_PRESSED;
					}
				}
				else
				{
					state = TOOLBAR.TS_HOT;
				}
			}

			_xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);
			_xptheme.DrawPartState(g, rect, 2, (int)state, CLASSES.TOOLBAR);
		}

		/// <summary>
		/// Large buttons use push-button states and small ones use toolbar states. For a large
		/// button, n=3 highlighted and selected gives PBS_DEFAULTED. A large button that is neither
		/// highlighted nor selected falls back to PBS_DISABLED, while a small one stays TS_NORMAL.
		/// </summary>
		public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
		{
			if (small == false)
			{
				PUSHBUTTON	state = PUSHBUTTON.PBS_DISABLED;

				if (n == Owner.HighlightedButtonIndex)
				{
					if (n == Owner.SelectedButtonIndex)
					{
						state = PUSHBUTTON.PBS_DEFAULTED;
					}
					else if (Owner.PressedButtonIndex >= 0)
					{
						if (Owner.PressedButtonIndex == n)
						{
							state = PUSHBUTTON.PBS_PRESSED;
						}
					}
					else
					{
						state = PUSHBUTTON.PBS_HOT;
					}
				}
				else if (n == Owner.SelectedButtonIndex)
				{
					state = PUSHBUTTON.PBS_NORMAL;
				}

				_xptheme.DrawPartState(g, rect, 1, (int)state, CLASSES.BUTTON);
			}
			else
			{
				TOOLBAR	state = TOOLBAR.TS_NORMAL;

				if (n == Owner.HighlightedButtonIndex)
				{
					if (n == Owner.SelectedButtonIndex)
					{
						state = TOOLBAR.TS_HOTCHECKED;
					}
					else if (Owner.PressedButtonIndex >= 0)
					{
						if (Owner.PressedButtonIndex == n)
						{
							state = TOOLBAR.TS_PRESSED;
						}
					}
					else
					{
						state = TOOLBAR.TS_HOT;
					}
				}
				else if (n == Owner.SelectedButtonIndex)
				{
					state = TOOLBAR.TS_CHECKED;
				}
				
				// Like the More button, a small button sits on a status-bar background painted
				// under the toolbar part.
				_xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);
				_xptheme.DrawPartState(g, rect, 2, (int)state, CLASSES.TOOLBAR);
			}
		}

		public override Color	GetBorderColor(C1NavBar Owner)
		{
			return Owner.Theme.BorderColor;
		}

		/// <summary>
		/// Normal, checked, highlighted and pressed all share the theme's normal button fore
		/// colour. Any other state yields Color.Empty.
		/// </summary>
		public override Color GetButtonForeColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			C1NavBarTheme	theme = Owner.Theme;

			switch (state)
			{
				case NavBarBaseStyle.ButtonState.Normal:
				case NavBarBaseStyle.ButtonState.Checked:
				case NavBarBaseStyle.ButtonState.Highlighted:
				case NavBarBaseStyle.ButtonState.Pressed:
					return theme.ButtonNormalForeColor;
				case NavBarBaseStyle.ButtonState.SectionHeader:
					return theme.SectionHeaderForeColor;
				case NavBarBaseStyle.ButtonState.PanelHeader:
					return theme.PanelHeaderForeColor;
				default:
					return Color.Empty;
			}
		}

		public override Color	GetSeparatorNormalColor(C1NavBar Owner)
		{
			return Owner.Theme.SeparatorNormalColor;
		}

		/// <summary>
		/// Returns Color.Empty for every state, because button backgrounds here are painted as
		/// theme parts rather than from colours.
		/// </summary>
		public override Color	GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public override Color	GetButtonBackgroundGradientEnd(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		/// <summary>
		/// The text colour is looked up in Style.Button.Buttons using the toolbar state from
		/// NavBarRendererOffice2007.GetBtnState. Buttons with empty text draw nothing.
		/// </summary>
		public override void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n)
		{
			NavBarStyle			Style		= Owner.Style;
			C1NavBarButton		button		= Owner.Buttons[n];

			if (button.Text.Length > 0)
			{
				TOOLBAR	state = NavBarRendererOffice2007.GetBtnState(Owner, n);

				DrawString(Owner, g, button.Text, Owner.Style.Button.Font,
					Style.Button.Buttons[state].ForeColor, textRect);
			}
		}

		public override void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			// Do not draw header if "0" height

			if (Owner.Style.Panel.Header.Height < 1)
				return;

			// Just as text box background
			_xptheme.DrawPartState(g, rect, 2, 1, CLASSES.WINDOW);
		}

		/// <summary>
		/// The header text falls back in steps. An out-of-range selected index uses the owner's
		/// Name. An empty PanelHeader uses the button Text. If the result is still empty, nothing
		/// is drawn.
		/// </summary>
		public override void DrawHeaderText(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			NavBarStyle			Style		= Owner.Style;
			string	text;

			if (Owner.SelectedButtonIndex < 0 ||
				Owner.SelectedButtonIndex >= Owner.Buttons.Count)
			{
				text = Owner.Name;
			}
			else
			{
				C1NavBarButton	button = Owner.Buttons[Owner.SelectedButtonIndex];

				text = button.PanelHeader;
				if (text.Length == 0)
					text = button.Text;
			}

			if (text.Length > 0)
			{
				DrawString(Owner, g, text,
					Owner.Style.Panel.Header.Font,
					Style.Panel.Header.ForeColor, rect);
			}
		}

		/// <summary>
		/// The gradient is drawn only while the button is hot, and the pressed colours replace the
		/// highlighted ones.
		/// </summary>
		public override void DrawCloseButton(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			C1NavBarTheme		theme		= Owner.Theme;
			int x,y;

			// Draw selection - normal/active
			if (Owner.CloseButtonHot)
			{
				Color	gb = theme.ButtonHighlightedGradientBegin;
				Color	ge = theme.ButtonHighlightedGradientEnd;

				if (Owner.CloseButtonPressed)
				{
					gb = theme.ButtonPressedGradientBegin;
					ge = theme.ButtonPressedGradientEnd;
				}

				LinearGradientBrush br = new LinearGradientBrush(rect, gb, ge, LinearGradientMode.Vertical);
				br.WrapMode = WrapMode.TileFlipXY;
			
				g.FillRectangle(br, rect);

				br.Dispose();
			}

			// Draw image
			x = Math.Max(rect.X + (rect.Width - NavBarRenderer.s_imgClose.Width ) / 2, rect.X);
			// The image is centred, but Math.Max keeps it from starting left of or above the rect.
			// For example, a 16-wide rect with a 20-wide image gives (16-20)/2 = -2, which is
			// clamped to rect.X.
			y = Math.Max(rect.Y + (rect.Height - NavBarRenderer.s_imgClose.Height) / 2, rect.Y);

			DrawImage(Owner, g, NavBarRenderer.s_imgClose, x, y);
		}

		/// <summary>
		/// Uses the same hot and pressed gradient rules as the close button, then hands the image
		/// to DrawCollapseImage.
		/// </summary>
		public override void DrawCollapseButton(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			C1NavBarTheme		theme		= Owner.Theme;

			if (Owner.CollapseButtonHot)
			{
				Color	gb = theme.ButtonHighlightedGradientBegin;
				Color	ge = theme.ButtonHighlightedGradientEnd;

				if (Owner.CollapseButtonPressed)
				{
					gb = theme.ButtonPressedGradientBegin;
					ge = theme.ButtonPressedGradientEnd;
				}

				LinearGradientBrush br = new LinearGradientBrush(rect, gb, ge, LinearGradientMode.Vertical);
				br.WrapMode = WrapMode.TileFlipXY;
			
				g.FillRectangle(br, rect);

				br.Dispose();
			}

			DrawCollapseImage(Owner, g, rect);
		}

		public override void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			C1NavBarTheme		theme		= Owner.Theme;
			Pen					bl			= new Pen(Owner.Style.Panel.Border.Color);

			using (SolidBrush br = new SolidBrush(Owner.BackColor))
			{
				g.FillRectangle(br, rect);
			}
			// Width-1 and Height-1 keep the outline's right and bottom edges inside rect.
			g.DrawRectangle(bl, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
		}

		public override void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			_xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);
		}

		public override void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			// Draw part
			_xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);
		}

		public override void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			using (SolidBrush br = new SolidBrush(Owner.Style.Separator.NormalColor))
			{
				g.FillRectangle(br, rect);
			}
		}

		/// <summary>
		/// If the section inherits its parent's back colour, only the header strip is themed and
		/// the border line moves below it. Otherwise the whole rect is filled with the section's
		/// colour and the line stays at the top. For example, sh=20 and t=100 give a 21-pixel
		/// header and a line at y=121.
		/// </summary>
		public override void DrawSectionBackground(C1NavBar Owner, Control section, Graphics g, Rectangle rect)
		{
			Pen		lp = new Pen(Owner.Style.Panel.Border.Color);
			int		l  = rect.X;
			int		r  = l + rect.Width - 1;
			int		t  = rect.Y;
			int		sh = Owner.Style.Section.Header.Height;

			if (section.BackColor == section.Parent.BackColor)
			{
				if (sh > 0)
				{
					// Extends the header one pixel so the themed part reaches the row where the
					// line is drawn afterwards.
					sh ++;
					rect = new Rectangle(l, t, rect.Width, sh);
					_xptheme.DrawPartState(g, rect, 5, 0, CLASSES.EXPLORERBAR);
					t += sh;
				}
			}
			else
			{
				using (Brush br = new SolidBrush(section.BackColor))
				{
					g.FillRectangle(br, rect);
				}
			}

			g.DrawLine(lp, l, t, r, t);
			lp.Dispose();
		}

		public override void DrawSectionText(C1NavBar Owner, Control section, Graphics g, Rectangle rect, string text)
		{
			C1NavBarTheme		theme		= Owner.Theme;
			// Uses the theme's header colour unless the section's ForeColor differs from its
			// parent's.
			Color	fc = (section.ForeColor == section.Parent.ForeColor) ?
				theme.SectionHeaderForeColor : section.ForeColor;

			if (text.Length > 0)
			{
				// Shifts the text right by the indent and shrinks the width equally, so the right
				// edge stays fixed.
				rect.X += Owner.SectionHeaderIndent;
				rect.Width -= Owner.SectionHeaderIndent;
				DrawString(Owner, g, text,
					Owner.Style.Section.Header.Font, fc, rect);
			}
		}
	}
}
