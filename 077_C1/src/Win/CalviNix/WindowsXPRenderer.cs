/*
 * Paints the Windows XP look through an owned ThemeRenderer, which draws themed backgrounds for a
 * theme class with numeric part and state values. Colors come from navBar.Theme and navBar.Style.
 * SetVisualStyle ignores its argument, so the look depends only on the system theme and the bar's
 * own settings. Button states are worked out locally with slightly different rules from
 * Office2007Renderer.GetButtonState; only DrawButtonText reuses that method.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class WindowsXPRenderer : LinkRendererBase
	{
		#region Implementation

		/// <summary>
		/// Owned by this renderer and released in Dispose; it must not be used after Dispose.
		/// </summary>
		private ThemeRenderer _renderer = new ThemeRenderer();

		#endregion

		#region Construction

		public WindowsXPRenderer()
		{
		}

		public override void SetVisualStyle(VisualStyle style)
		{
		}

		public override void Dispose()
		{
			((IDisposable)_renderer).Dispose();
			base.Dispose();
		}

		#endregion

		#region Visual Style

		public bool SupportsVisualStyles
		{
			get { return ThemeRenderer.IsThemeEnabled(); }
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.WindowsXP;
			}
		}
		
		public override bool ShouldDrawFrame()
		{
			return true;
		}

		/// <summary>
		///		Paints the overflow button background.
		/// </summary>
		public override void DrawMoreButton(
			C1NavBar navBar,
			Graphics g,
			Rectangle rect)
		{
			GlyphState state = GlyphState.Normal;
			// Pressed requires the More button to be both highlighted and the pressed one. If it
			// is highlighted while another button is pressed, it stays Normal; if it is
			// highlighted and no button is pressed (index below zero), it is Hot.
			if (navBar.HighlightedButtonIndex == navBar.MoreButtonIndex)
			{
				if (navBar.PressedButtonIndex >= 0)
				{
					if (navBar.PressedButtonIndex == navBar.MoreButtonIndex)
						state = GlyphState.Pressed;
				}
				else
					state = GlyphState.Hot;
			}

			// Two passes: a STATUS background first, then the TOOLBAR part drawn over it with the
			// state cast to its int value.
			_renderer.PaintBackground(g, rect, 0, 0,
				CLASSES.STATUS);
			_renderer.PaintBackground(g, rect, 2, (int)state,
				CLASSES.TOOLBAR);
		}

		/// <summary>
		///		Paints section button background.
		/// </summary>
		public override void DrawButton(
			C1NavBar navBar,
			Graphics g,
			Rectangle rect,
			int buttonIndex,
			bool collapsed)
		{
			ButtonFaceState state;
			// For expanded buttons a button with no highlight and no selection starts as
			// ButtonFaceState.Disabled. Highlighted and selected gives Defaulted, even while
			// pressed. Highlighted while another button is pressed leaves Disabled; highlighted
			// and pressed gives Pressed; highlighted with nothing pressed gives Hot. Selected but
			// not highlighted gives Normal.
			if (!collapsed)
			{
				state = ButtonFaceState.Disabled;
				if (buttonIndex == navBar.HighlightedButtonIndex)
				{
					if (buttonIndex == navBar.SelectedButtonIndex)
						state = ButtonFaceState.Defaulted;
					else
						if (navBar.PressedButtonIndex >= 0)
					{
						if (navBar.PressedButtonIndex == buttonIndex)
							state = ButtonFaceState.Pressed;
					}
					else
						state = ButtonFaceState.Hot;
				}
				else
					if (buttonIndex == navBar.SelectedButtonIndex)
					state = ButtonFaceState.Normal;

				_renderer.PaintBackground(g, rect, 1, (int)state,
					CLASSES.BUTTON);
			}
			else
			{
				// Collapsed buttons follow the same decisions with glyph states, painted like the
				// More button. Here highlighted and selected yields HotChecked even while pressed,
				// unlike Office2007Renderer.GetButtonState, where Pressed wins.
				GlyphState xpState = GlyphState.Normal;
				if (buttonIndex == navBar.HighlightedButtonIndex)
				{
					if (buttonIndex == navBar.SelectedButtonIndex)
						xpState = GlyphState.HotChecked;
					else if (navBar.PressedButtonIndex >= 0)
					{
						if (navBar.PressedButtonIndex == buttonIndex)
							xpState = GlyphState.Pressed;
					}
					else
						xpState = GlyphState.Hot;
				}
				else 
					if (buttonIndex == navBar.SelectedButtonIndex)
					xpState = GlyphState.Checked;

				_renderer.PaintBackground(g, rect, 0, 0,
					CLASSES.STATUS);
				_renderer.PaintBackground(g, rect, 2, (int)xpState,
					CLASSES.TOOLBAR);
			}
		}

	    /// <summary> 
		///		Retrieves border color.
		/// </summary> 
		public override Color GetPanelBorderColor(C1NavBar navBar)
		{
			return navBar.Theme.BorderColor;
		}

		/// <summary> 
		///		Retrieves color of the special text.
		/// </summary> 
		public override Color GetTextColor(C1NavBar navBar, 
			NavBarBaseStyle.StyleKind colorType)
		{
			C1NavBarTheme theme = navBar.Theme;
			// Item, Button, Group and Main all share the normal button fore color. Kinds not
			// listed return Color.Empty.
			switch (colorType)
			{
				case NavBarBaseStyle.StyleKind.Main:
				case NavBarBaseStyle.StyleKind.Item:
				case NavBarBaseStyle.StyleKind.Button:
				case NavBarBaseStyle.StyleKind.Group:
					return theme.ButtonNormalForeColor;
				case NavBarBaseStyle.StyleKind.SectionHeader:
					return theme.SectionHeaderForeColor;
				case NavBarBaseStyle.StyleKind.PanelHeader:
					return theme.PanelHeaderForeColor;
				default:
					return Color.Empty;
			}
		}

		/// <summary> 
		///		Retrieves separator's back color.
		/// </summary> 
		public override Color GetSeparatorColor(C1NavBar navBar)
		{
			return navBar.Theme.SeparatorNormalColor;
		}

		public override Color GetButtonBackColor(C1NavBar navBar, 
			NavBarBaseStyle.StyleKind colorType)
		{
			return Color.Empty;
		}

		public override Color GetHeaderGradientColor(C1NavBar navBar, 
			NavBarBaseStyle.StyleKind colorType)
		{
			return Color.Empty;
		}

		// renders button text
		public override void DrawButtonText(
			C1NavBar navBar,
			Graphics g,
			Rectangle imageRect,
			int buttonIndex)
		{
			NavBarStyle style = navBar.Style;
			C1NavBarButton button = navBar.Buttons[buttonIndex];
			if (button.Text.Length > 0)
			{
				GlyphState bType = Office2007Renderer.GetButtonState(navBar, buttonIndex);

				// The fore color comes from the per-state button style, keyed by the same glyph
				// state the Office 2007 renderer computes.
				using (SolidBrush fontBrush = 
						   new SolidBrush(
						   style.Button.Buttons[bType].ForeColor))
					g.DrawString(
						button.Text, 
						navBar.Style.Button.Font,
						fontBrush, imageRect,
						navBar.DefaultStringFormat);
			}
		}

		public override void DrawPanelHeaderBackground(C1NavBar navBar, 
			Graphics g, Rectangle rect)
		{
			// Unlike the Office 2007 renderer, a header height of zero also draws nothing here.
			if (navBar.Style.Panel.Header.Height < 1)
				return;
			_renderer.PaintBackground(g, rect, 2, 1, 
				CLASSES.WINDOW);
		}

		public override void DrawPanelHeaderText(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			NavBarStyle style = navBar.Style;

			string text = null;
			// An out-of-range selection shows the bar's Name. Otherwise the selected button's
			// PanelHeader is shown, or its Text when PanelHeader is empty.
			if (navBar.SelectedButtonIndex < 0 || 
				navBar.SelectedButtonIndex >= navBar.Buttons.Count)
				text = navBar.Name;
			else
			{
				C1NavBarButton button = 
					navBar.Buttons[navBar.SelectedButtonIndex];
				text = button.PanelHeader;
				if (text.Length == 0)
					text = button.Text;
			}

			if (text.Length > 0)
			{
				using (SolidBrush fontBrush = new SolidBrush(style.Panel.Header.ForeColor))
				{
					g.DrawString(text, navBar.Style.Panel.Header.Font, fontBrush, rect, navBar.DefaultStringFormat);
				}
			}
		}

		public override void DrawCloseButton(C1NavBar navBar,
			Graphics g,
			Rectangle rect)
		{
			C1NavBarTheme theme = navBar.Theme;

			// The gradient is painted only while the close button is hot, and the pressed flag is
			// checked only inside that branch.
			if (navBar.CloseButtonHot)
			{
				Color fromColor = theme.ButtonHighlightedGradientBegin;
				Color toColor = theme.ButtonHighlightedGradientEnd;

				if (navBar.CloseButtonPressed)
				{
					fromColor = theme.ButtonPressedGradientBegin;
					toColor = theme.ButtonPressedGradientEnd;
				}
				
				LinearGradientBrush brush = new LinearGradientBrush(rect, fromColor, toColor,
					LinearGradientMode.Vertical);
				brush.WrapMode = WrapMode.TileFlipXY;
				g.FillRectangle(brush, rect);
				brush.Dispose();			
			}

			// draw image
			int x = Math.Max(rect.X + (rect.Width - LinkRendererBase.s_imageClose.Width) / 2, rect.X);
			// Centres the image and clamps it so it never starts left of or above rect when it is
			// larger than rect.
			int y = Math.Max(rect.Y + (rect.Height - LinkRendererBase.s_imageClose.Height) / 2, rect.Y);
			g.DrawImage(LinkRendererBase.s_imageClose, x, y);
		}

		public override void DrawCollapseButton(C1NavBar navBar,
			Graphics g,
			Rectangle rect)
		{
			C1NavBarTheme theme = navBar.Theme;
			if (navBar.CollapseButtonHot)
			{
				Color fromColor = theme.ButtonHighlightedGradientBegin;
				Color toColor = theme.ButtonHighlightedGradientEnd;

				if (navBar.CollapseButtonPressed)
				{
					fromColor = theme.ButtonPressedGradientBegin;
					toColor = theme.ButtonPressedGradientEnd;
				}
				LinearGradientBrush brush = new LinearGradientBrush(rect, fromColor, toColor,
					LinearGradientMode.Vertical);
				brush.WrapMode = WrapMode.TileFlipXY;
				g.FillRectangle(brush, rect);
				brush.Dispose();			
			}

			this.DrawCollapseButtonImage(navBar, g, rect);
		}

		public override void DrawPanelBorder(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			C1NavBarTheme theme = navBar.Theme;
			// The rect is first cleared with the bar's BackColor, and then the outline is drawn
			// one pixel smaller so its right and bottom lines stay inside rect.
			Pen pen = new Pen(navBar.Style.Panel.Border.Color);
			using (SolidBrush brush = new SolidBrush(navBar.BackColor))
				g.FillRectangle(brush, rect);
			g.DrawRectangle(pen, rect.X, rect.Y,
				rect.Width - 1, rect.Height - 1);
		}

		public override void DrawPanelBackground(C1NavBar navBar,
			Graphics g,
			Rectangle rect)
		{
			_renderer.PaintBackground(g, rect, 0, 
				0, 
				CLASSES.STATUS);
		}

		public override void DrawNavBarBackground(C1NavBar navBar,
			Graphics g,
			Rectangle rect)
		{
			_renderer.PaintBackground(g, rect, 0, 
				0, 
				CLASSES.STATUS);
		}
		public override void DrawSeparator(C1NavBar cNavBar,
			Graphics g, Rectangle rect)
		{
			using(SolidBrush bkBrush = new SolidBrush(cNavBar.Style.Separator.NormalColor))
				g.FillRectangle(bkBrush, rect);
		}

		#region Sections

		/// <summary>
		/// Paints the section border.
		/// </summary>
		public override void DrawSectionHeaderBackground(C1NavBar navBar, 
			Control c, Graphics g, Rectangle rect)
		{
			Pen pen = new Pen(navBar.Style.Panel.Border.Color);
			int x1 = rect.X;
			// The line ends on rect's last column.
			int x2 = x1 + rect.Width - 1;
			int y = rect.Y;
			
			int sectionHeaderHeight = navBar.Style.Section.Header.Height;

			// A BackColor equal to the parent's gets the themed band; a custom BackColor fills the
			// whole rect instead, and the line is then drawn on rect's top row. With a matching
			// color and a header height of zero or less, nothing is filled.
			if (c.BackColor == c.Parent.BackColor)
			{
				// paint themed header on top
				if (sectionHeaderHeight > 0)
				{
					// The band is one row taller than the header height, and the border line goes
					// just below it. With height 20 and rect.Y 100, the band covers rows 100 to
					// 120 and the line is at row 121.
					sectionHeaderHeight++;
					rect = new Rectangle(x1, y, rect.Width, sectionHeaderHeight);
					_renderer.PaintBackground(g, rect,
						5, 0, CLASSES.EXPLORERBAR);

					y += sectionHeaderHeight;
				}
			}
			else
			{
				using(Brush bkBrush = new SolidBrush(c.BackColor))
					g.FillRectangle(bkBrush, rect);
			}

			g.DrawLine(pen, x1, y, x2, y);
			pen.Dispose();
		}

		/// <summary>
		/// Paints the section header foreground.
		/// </summary>
		public override void DrawSectionHeaderText(
			C1NavBar navBar,
			Control c, 
			Graphics g, 
			Rectangle rect,
			string text)
		{
			C1NavBarTheme theme = navBar.Theme;
			// A ForeColor equal to the parent's is replaced by the theme's section header color.
			// The text is then indented by SectionHeaderIndent, and the width shrinks by the same
			// amount.
			Color textColor = (c.ForeColor == c.Parent.ForeColor) ? 
				theme.SectionHeaderForeColor : 
				c.ForeColor;

			if (text.Length > 0)
			{
				rect.X += navBar.SectionHeaderIndent;
				rect.Width -= navBar.SectionHeaderIndent;

				using (SolidBrush textBrush = new SolidBrush(textColor))
				{
					g.DrawString(text, navBar.Style.Section.Header.Font,
						textBrush, rect, navBar.DefaultStringFormat);
				}
			}
		}
		#endregion

		#endregion
	}

}
