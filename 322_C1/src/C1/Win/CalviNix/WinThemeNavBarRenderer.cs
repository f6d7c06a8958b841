/*
 * Draws the nav bar with the operating system's visual-style parts, through a ThemeHelper instance
 * that the renderer owns and releases in Dispose. Button and More backgrounds layer a toolbar part
 * over a status part, or use a button part for non-head buttons. The chosen part state comes from
 * the same hover, selection and press checks used elsewhere. Headers, the dragger, the strip panel
 * and sections also draw through the helper. The close and collapse buttons, text, separators and
 * borders use theme and Style colours. ResetTheme does nothing here, and both background colour
 * getters return Color.Empty.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using C1.Util.Win;

namespace C1.Win.CalviNix
{
	using System.Drawing.Drawing2D;

	#region XPRenderer
	internal class WinThemeNavBarRenderer: NavBarRenderer
	{
		/// <summary>
		/// Shared by every themed draw call in this class; released in Dispose.
		/// </summary>
		private ThemeHelper m_xp = new ThemeHelper();

        /// <summary>
        /// Reports ThemeHelper.IsThemed and does not use m_xp.
        /// </summary>
        public bool ThemesAvailable
        {
            get { return ThemeHelper.IsThemed; }
        }
#region Contructors

		public WinThemeNavBarRenderer(VisualStyle vs) : base(vs)
		{
		}

		/// <summary>
		/// Empty body, so it has no effect for this renderer.
		/// </summary>
		public override void ResetTheme(VisualStyle vs)
		{
		}

		public override void Dispose()
		{
			((IDisposable)m_xp).Dispose();
			base.Dispose ();
		}
#endregion

        public override bool DependsOnThemes()
		{
			return true;
		}
		
		
		/// <summary>
		/// The More button is TS_HOT when hovered with no press in progress. It is TS_PRESSED only
		/// when it is itself the pressed button, and otherwise TS_NORMAL. The status part is drawn
		/// first so the toolbar part lies on top of it.
		/// </summary>
		public override void DrawMoreButtonBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			TOOLBAR state = TOOLBAR.TS_NORMAL;
			if (navBar.HoverIndex == navBar.MoreButtonIndex)
			{
				if (navBar.PressedIndex >= 0)
				{
					if (navBar.PressedIndex == navBar.MoreButtonIndex)
						state = TOOLBAR.TS_PRESSED;
				}
				else
					state = TOOLBAR.TS_HOT;
			}
			m_xp.DrawBackgroundOnGraphics(g, r, 0, 0, CLASSES.STATUS);
			m_xp.DrawBackgroundOnGraphics(g, r, 2, (int)state, CLASSES.TOOLBAR);
		}
		
		/// <summary>
		/// Non-head buttons map to ButtonPart values: hovered and selected gives Pressed, hovered
		/// and pressed gives Hot, hovered with no press gives Selected, and selected only gives
		/// Checked. Button heads use TOOLBAR states over a status base, with hovered and selected
		/// giving TS_HOTCHECKED.
		/// </summary>
		public override void DrawButtonBackground(C1NavBar navBar, Graphics g, Rectangle r, int index, bool buttonhead)
		{
			if (!buttonhead)
			{
				ButtonPart state = ButtonPart.Normal;
				if (index == navBar.HoverIndex)
				{
					if (index == navBar.SelectedButtonIndex)
						state = ButtonPart.Pressed;

					else if (navBar.PressedIndex >= 0)
					{
						if (navBar.PressedIndex == index)
							state = ButtonPart.Hot;
					}

					else
						state = ButtonPart.Selected;
				}
				else if (index == navBar.SelectedButtonIndex)
				{
					state = ButtonPart.Checked;
				}
				
				m_xp.DrawBackgroundOnGraphics(g, r, 1, (int)state, CLASSES.BUTTON);
			}
			else
			{
				TOOLBAR state = TOOLBAR.TS_NORMAL;
				if (index == navBar.HoverIndex)
				{
					if (index == navBar.SelectedButtonIndex)
						state = TOOLBAR.TS_HOTCHECKED;

					else if (navBar.PressedIndex >= 0)
					{
						if (navBar.PressedIndex == index)
							state = TOOLBAR.TS_PRESSED;
					}

					else
						state = TOOLBAR.TS_HOT;
				}
				else if (index == navBar.SelectedButtonIndex)
				{
					state = TOOLBAR.TS_CHECKED;
				}
				m_xp.DrawBackgroundOnGraphics(g, r, 0, 0, CLASSES.STATUS);
				m_xp.DrawBackgroundOnGraphics(g, r, 2, (int)state, CLASSES.TOOLBAR);
			}
		}

		public override System.Drawing.Color GetBorderColor(C1NavBar navBar)
		{
			return navBar.Theme.BorderColor;
		}

		/// <summary>
		/// Normal, Checked, Highlighted and Pressed all share ButtonNormalForeColor. Grip and any
		/// other state give Color.Empty.
		/// </summary>
		public override Color GetButtonForeColor(C1NavBar navBar, NavBarBaseStyle.ButtonState state)
		{
			C1NavBarTheme theme = navBar.Theme;
			switch(state)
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
			}

			return Color.Empty;
		}
    
		public override System.Drawing.Color GetSeparatorNormalColor(C1NavBar navBar)
		{
			return navBar.Theme.SeparatorNormalColor;
		}

		/// <summary>
		/// Returns Color.Empty for every state.
		/// </summary>
		public override System.Drawing.Color GetButtonBackgroundColor(C1NavBar navBar, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

        public override System.Drawing.Color GetButtonBackgroundGradientEnd(C1NavBar navBar, NavBarBaseStyle.ButtonState state)
        {
            return Color.Empty;
        }

		/// <summary>
		/// Buttons with empty text draw nothing. The colour comes from Style.Button.StateStyles,
		/// indexed by the TOOLBAR state that Office2007NavBarRenderer.ToTOOLBAR computes for this
		/// index.
		/// </summary>
		public override void DrawButtonText(C1NavBar navBar, Graphics g, Rectangle r, int index)
		{
			NavBarStyle style = navBar.Style;
			C1NavBarButton button = (C1NavBarButton)navBar.Buttons[index];
			if (button.Text.Length > 0)
			{
				TOOLBAR state = Office2007NavBarRenderer.ToTOOLBAR(navBar, index);
				DrawString(
					navBar,
					g, 
					button.Text, 
					navBar.Style.Button.Font, 
					style.Button.StateStyles[state].ForeColor, 
					r);
			}
		}
		
		public override void DrawHeaderBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			// A panel header shorter than one pixel is not drawn.
			if(navBar.Style.Panel.Header.Height < 1) return;
			m_xp.DrawBackgroundOnGraphics(g, r, 2, 1, CLASSES.WINDOW);
		}

		/// <summary>
		/// Same text choice as the theme-colour renderer: the navBar Name without a valid
		/// selection, otherwise PanelHeader and then Text.
		/// </summary>
		public override void DrawHeaderText(C1NavBar navBar, Graphics g, Rectangle r)
		{
			NavBarStyle style = navBar.Style;
			string text = null;
			
			if (navBar.SelectedButtonIndex < 0 ||
				navBar.SelectedButtonIndex >= navBar.Buttons.Count)
				text = navBar.Name;
			else
			{
				C1NavBarButton button = (C1NavBarButton)navBar.Buttons[navBar.SelectedButtonIndex];
				text = button.PanelHeader;
				if (text.Length == 0)
					text = button.Text;
			}

			if (text.Length > 0)
				DrawString(
					navBar,
					g, 
					text, 
					navBar.Style.Panel.Header.Font, 
					style.Panel.Header.ForeColor, 
					r);
		}
		
		/// <summary>
		/// Hot and pressed fills take their gradient straight from the theme colours, and the brush
		/// is disposed after use. The bitmap is centred but clamped to r's origin.
		/// </summary>
		public override void DrawCloseButton(C1NavBar navBar, Graphics g, Rectangle r)
		{
			C1NavBarTheme theme = navBar.Theme;
			if (navBar.IsCloseButtonHot)
			{
				Color c1 = theme.ButtonHighlightedGradientBegin;
				Color c2 = theme.ButtonHighlightedGradientEnd;

				if (navBar.IsCloseButtonPressed)
				{
					c1 = theme.ButtonPressedGradientBegin;
					c2 = theme.ButtonPressedGradientEnd;
				}

				LinearGradientBrush brush = new LinearGradientBrush(r,
					c1,c2,LinearGradientMode.Vertical);
				brush.WrapMode = WrapMode.TileFlipXY; 
				g.FillRectangle(brush, r);
				brush.Dispose ();
			}
			
			int imageX = Math.Max(r.X + (r.Width - CloseBitmap.Width) / 2, r.X);
			int imageY = Math.Max(r.Y + (r.Height - CloseBitmap.Height) / 2, r.Y);
			DrawImage(
				navBar,
				g, 
				CloseBitmap,
				imageX, 
				imageY);
		}
		
		/// <summary>
		/// Same fill rules as DrawCloseButton, using the collapse flags; DrawCollapseImage then
		/// draws the glyph.
		/// </summary>
		public override void DrawCollapseButton(C1NavBar navBar, Graphics g, Rectangle r)
		{
			C1NavBarTheme theme = navBar.Theme;

			if (navBar.IsCollapseButtonHot)
			{
				Color c1 = theme.ButtonHighlightedGradientBegin;
				Color c2 = theme.ButtonHighlightedGradientEnd;

				if (navBar.IsCollapseButtonPressed)
				{
					c1 = theme.ButtonPressedGradientBegin;
					c2 = theme.ButtonPressedGradientEnd;
				}

				LinearGradientBrush brush = new LinearGradientBrush(r,
					c1,c2,LinearGradientMode.Vertical);
				brush.WrapMode = WrapMode.TileFlipXY; 
				g.FillRectangle(brush, r);
				brush.Dispose ();
			}

			DrawCollapseImage(navBar, g, r);
		}
		
		/// <summary>
		/// Clears r with the control's BackColor first, so the outline is drawn over a fresh
		/// background.
		/// </summary>
		public override void DrawBorder(C1NavBar navBar, Graphics g, Rectangle r)
		{
			Pen pen = new Pen(navBar.Style.Panel.Border.Color, (float) navBar.LayoutMetrics.BorderWidth);
			using (SolidBrush b = new SolidBrush(navBar.BackColor))
			{
				g.FillRectangle(b, r);
			}
			g.DrawRectangle(pen, r.X, r.Y, r.Width - navBar.LayoutMetrics.BorderWidth, 
				r.Height - navBar.LayoutMetrics.BorderWidth);
		}

		public override void DrawDraggerBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			m_xp.DrawBackgroundOnGraphics(g, r, 0, 0, CLASSES.STATUS);
		}
		
		public override void DrawStripPanelBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			m_xp.DrawBackgroundOnGraphics(g, r, 0, 0, CLASSES.STATUS);
		}
		
		public override void DrawSeparator(C1NavBar navBar, Graphics g, Rectangle r)
		{
			SolidBrush brush = new SolidBrush(navBar.Style.Separator.NormalColor);
			g.FillRectangle(brush, r);
			brush.Dispose();
		}
		
		public override void DrawSectionBackground(C1NavBar navBar, System.Windows.Forms.Control ctl,
			Graphics g, Rectangle r)
		{
			Pen pen = new Pen(navBar.Style.Panel.Border.Color, 
				(float) navBar.LayoutMetrics.BorderWidth);
			int x1 = r.X;
			int x2 = x1 + r.Width - navBar.LayoutMetrics.BorderWidth;
			int y = r.Y;
			// Section header height plus one pixel; a custom back
			// colour fills the whole rectangle and the bottom line stays at the top.
			int h = navBar.LayoutMetrics.SectionHeaderHeight;
			// Example: with SectionHeaderHeight 20 and r.Y = 50, the themed band covers rows 50 to
			// 70 (21 pixels) and the line falls at y = 71. With a height of 0 or less and a
			// matching colour, only the line is drawn, at r.Y.
			if (ctl.BackColor == ctl.Parent.BackColor)
			{
				if (h > 0)
				{
					h += 1;
					r = new Rectangle(x1, y, r.Width, h);
					m_xp.DrawBackgroundOnGraphics(g, r, 5, 0, CLASSES.EXPLORERBAR);
					y += h;
				}
			}
			else
			{
				using (Brush b = new SolidBrush(ctl.BackColor))
				{
					g.FillRectangle(b, r);
				}
			}
			g.DrawLine(pen, x1, y, x2, y);
			pen.Dispose();
		}
		
		public override void DrawSectionText(C1NavBar navBar, System.Windows.Forms.Control ctl, 
			Graphics g, Rectangle r, string s)
		{
			C1NavBarTheme theme = navBar.Theme;
			// The section colour comes from theme.SectionHeaderForeColor, not Style. The indent
			// step below works as in the theme-colour renderer.
			Color color = (ctl.ForeColor == ctl.Parent.ForeColor) ?
				theme.SectionHeaderForeColor : ctl.ForeColor;
			if (s.Length > 0)
			{
				r.X += navBar.LayoutMetrics.SectionHeaderIndent;
				r.Width -= navBar.LayoutMetrics.SectionHeaderIndent;

				DrawString(
					navBar,
					g, 
					s, 
					navBar.Style.Section.Header.Font, 
					color, 
					r);
			}
		}
	}
	#endregion
}
