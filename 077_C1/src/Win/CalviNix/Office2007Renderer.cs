/*
 * Paints the Office 2007 look of the navigation bar. Nearly every method asks GetActualRenderer
 * for the bar's scheme, casts it to Office2007Scheme, and takes brushes, pens and colors from its
 * color table or from the color set for a glyph state. The static GetButtonState turns the bar's
 * highlighted, selected and pressed button indices into that glyph state. Office2010Renderer2 and
 * WindowsXPRenderer also call it. The renderer keeps no state of its own: each call reads the
 * bar's current indices, flags and style.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Win;

namespace C1.Win.CalviNix
{

	internal class Office2007Renderer : LinkRendererBase
	{
		public Office2007Renderer()
		{

		}

		public override void Dispose()
		{
			base.Dispose();
		}

		#region Visual Style

		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2007; }
		}

		public override bool ShouldDrawFrame()
		{
			return false;
		}

		// button state converter
		internal static GlyphState GetButtonState(C1NavBar navBar, int buttonIndex)
		{
			GlyphState state = GlyphState.Normal;
			if (buttonIndex == navBar.HighlightedButtonIndex)
			{
				state = buttonIndex == navBar.SelectedButtonIndex ? GlyphState.HotChecked : GlyphState.Hot;
				if (buttonIndex == navBar.PressedButtonIndex)
					state = GlyphState.Pressed;
			}
			else if (buttonIndex == navBar.SelectedButtonIndex)
				state = GlyphState.Checked;

			return state;
		}

		/// <summary>
		/// Used by the close and collapse buttons, which have flags rather than indices. Pressed
		/// wins over highlighted, and this overload never yields Checked.
		/// </summary>
		private static GlyphState GetButtonState(C1NavBar navBar, bool pressed, bool highlighted)
		{
			GlyphState state = GlyphState.Normal;
			if (highlighted)
				state = GlyphState.Hot;
			if (pressed)
				state = GlyphState.Pressed;
			return state;
		}

		/// <summary>
		/// Starts from the scheme's section header text color. Only when the bar shows vertical
		/// text while collapsed is it replaced by the pressed or hot vertical text color, with
		/// pressed tested first.
		/// </summary>
		public override Color GetCollapsedHeaderColor(C1NavBar navBar)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			Color textColor = renderer.GetSectionHeaderTextColor();
			if (navBar.ShowVerticalTextOnCollapse)
			{
				if (navBar.CollapsedHeaderPressed)
					textColor = renderer.GetColorTable().VerticalTextPressed;
				else if (navBar.CollapsedHeaderHot)
					textColor = renderer.GetColorTable().VerticalTextHot;
			}
			return textColor;
		}

		public override Color GetCollapsedHeaderTextColor(C1NavBar navBar)
		{
			return (this.GetActualRenderer(navBar) as Office2007Scheme).GetColorTable().VerticalTextDisabled;
		}

		public override void DrawMoreButton(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			this.DrawButton(navBar, g, rect, navBar.MoreButtonIndex, true);
		}

		public override Color GetPanelBorderColor(C1NavBar navBar)
		{
			return (this.GetActualRenderer(navBar) as Office2007Scheme).GetColorTable().PanelBorder;
		}

		public override Color GetSeparatorLightColor(C1NavBar navBar)
		{
			return (this.GetActualRenderer(navBar) as Office2007Scheme).GetColorTable().SeparatorLight;
		}

		public override Color GetSeparatorColor(C1NavBar navBar)
		{
			return (this.GetActualRenderer(navBar) as Office2007Scheme).GetColorTable().PanelBorder;
		}

		/// <summary>
		/// Fills the whole rect with the scheme's button brush for the button's state;
		/// CollapsedHorizontal chooses the brush orientation. A non-collapsed button then gets a
		/// single separating edge in the panel border color: a right edge when CollapsedHorizontal
		/// is true, otherwise a bottom edge.
		/// </summary>
		public override void DrawButton(
			C1NavBar navBar,
			Graphics g,
			Rectangle rect,
			int buttonIndex,
			bool collapsed)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			Office2007Scheme.ItemColorSet state = renderer.GetColorSet(GetButtonState(navBar, buttonIndex));
			NavBarStyle navBarStyle = navBar.Style;
			Brush brush = renderer.GetButtonBrush(state, rect, navBar.CollapsedHorizontal);
			g.FillRectangle(brush, rect);
			if (!collapsed)
			{
				if (!navBar.CollapsedHorizontal)
					BorderDrawer.DrawBottomEdge(g, rect, renderer.GetPen(navBarStyle.Panel.Border.Color));
				else
					BorderDrawer.DrawRightEdge(g, rect, renderer.GetPen(navBarStyle.Panel.Border.Color));
			}
		}

		public override void DrawButtonText(C1NavBar navBar, Graphics g, Rectangle rect, int buttonIndex)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			Office2007Scheme.ItemColorSet state = renderer.GetColorSet(GetButtonState(navBar, buttonIndex));
			C1NavBarButton button = navBar.Buttons[buttonIndex];
			// An empty caption draws nothing, but the state's color set is still looked up.
			if (button.Text.Length > 0)
			{
				Brush fontBrush = renderer.GetBrush(state.ButtonText);
				g.DrawString(button.Text, 
					navBar.Style.Button.Font,
					fontBrush, rect, navBar.DefaultStringFormat);
			}
		}

		public override void DrawPanelHeaderBackground(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			// A negative header height means no header, so nothing is drawn. A height of 0 or 1
			// draws only the bottom border line further down.
			if (navBar.Style.Panel.Header.Height < 0)
				return;
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			NavBarStyle navBarStyle = navBar.Style;
			if (navBar.Style.Panel.Header.Height > 1)
			{
				// The header gradient and the white left and top highlight lines appear only when
				// the header is taller than one pixel.
				using(Brush brush = renderer.GetColorTable().GetHeaderBrush(rect))
					g.FillRectangle(brush, rect);
				BorderDrawer.DrawLeftEdge(g, rect, renderer.GetPen(Color.White));
				BorderDrawer.DrawTopEdge(g, rect, renderer.GetPen(Color.White));
			}
			BorderDrawer.DrawBottomEdge(g, rect, renderer.GetPen(navBarStyle.Panel.Border.Color));
		}

		public override void DrawPanelHeaderText(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			string text = null;
			// With no valid selection (an index below zero or past the end of Buttons), the header
			// shows the bar's Name. Otherwise it shows the selected button's PanelHeader, falling
			// back to the button's Text when PanelHeader is empty.
			if (navBar.SelectedButtonIndex < 0 || navBar.SelectedButtonIndex >= navBar.Buttons.Count)
				text = navBar.Name;
			else
			{
				C1NavBarButton button = navBar.Buttons[navBar.SelectedButtonIndex];
				text = button.PanelHeader;
				if (text.Length == 0)
					text = button.Text;
			}

			if (text.Length > 0)
			{
				using(SolidBrush fontBrush = new SolidBrush((this.GetActualRenderer(navBar) as Office2007Scheme).GetColorTable().HeaderText))
					g.DrawString(text, navBar.Style.Panel.Header.Font, fontBrush, rect, navBar.DefaultStringFormat);
			}
		}

		public override void DrawCloseButton(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			GlyphState state = GetButtonState(navBar, 
				navBar.CloseButtonPressed, navBar.CloseButtonHot);
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			Office2007Scheme.ItemColorSet colorset = renderer.GetColorSet(state); 
			// In the Normal state no background is painted, so the underlying header shows through
			// and only the glyph is drawn.
			if (state != GlyphState.Normal)
			{
				Brush brush = renderer.GetButtonBrush(colorset, rect, false);
				g.FillRectangle(brush, rect);
			}

			// draw image
			int x = Math.Max(rect.X + (rect.Width - LinkRendererBase.s_imageClose.Width) / 2, rect.X);
			// Centres the close image in rect, and Math.Max keeps it from starting left of or
			// above rect when the image is larger. For example, rect.X 10, width 8 and an image 16
			// wide give 10 + (8 - 16) / 2 = 6, which is clamped to 10.
			int y = Math.Max(rect.Y + (rect.Height - LinkRendererBase.s_imageClose.Height) / 2, rect.Y);
			g.DrawImage(LinkRendererBase.s_imageClose, x, y);
		}

		public override void DrawCollapseButton(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			GlyphState state = GetButtonState(
				navBar, navBar.CollapseButtonPressed, navBar.CollapseButtonHot);
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			Office2007Scheme.ItemColorSet colorset = renderer.GetColorSet(state); 
			if (state != GlyphState.Normal)
			{
				// Unlike the close button, this uses the GetButtonBrush overload that takes the
				// color set's Background and BackgroundBorder colors.
				Brush brush = renderer.GetButtonBrush(colorset.Background, 
					colorset.BackgroundBorder, rect, false);
				g.FillRectangle(brush, rect);
			}
			// The glyph is drawn through the virtual DrawCollapseButtonImage, so derived renderers
			// can swap in their own images.
			this.DrawCollapseButtonImage(navBar, g, rect);
		}

		public override void DrawPanelBorder(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			// DrawRectangle includes the right and bottom pixel rows, so the size shrinks by one
			// to keep the outline inside rect. A 100x50 rect is outlined on columns 0 to 99 and
			// rows 0 to 49. rect is a struct copy, so the caller's value is unchanged.
			rect.Width -= 1;
			rect.Height -= 1;
			g.DrawRectangle(renderer.GetPen(navBar.Style.Panel.Border.Color), rect);
		}

		public override void DrawPanelBackground(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			Brush brush = renderer.GetShadeBrush(renderer.GetColorTable().ShadeBegin, 
				renderer.GetColorTable().ShadeEnd, rect, navBar.CollapsedHorizontal);
			g.FillRectangle(brush, rect);
			// The white line goes on the second row (Y + 1), under the first row of the fill.
			Rectangle topRect = new Rectangle(rect.X, rect.Y + 1, rect.Width, rect.Height - 1);
			BorderDrawer.DrawTopEdge(g, topRect, renderer.GetPen(Color.White));
			// Inflate(1, 0) moves X one pixel left and adds two to the width, and the height is
			// not reduced. As a result, only the top line of this outline lies inside the filled
			// area; the left, right and bottom lines fall just outside it.
			rect.Inflate(1, 0);
			g.DrawRectangle(renderer.GetPen(navBar.Style.Panel.Border.Color), rect);
		}

		public override void DrawNavBarBackground(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			Office2007Scheme.ItemColorSet back = renderer.GetColorSet(GlyphState.Normal);
			Brush brush = renderer.GetButtonBrush(back, rect, false);
			g.FillRectangle(brush, rect);
		}

		public override void DrawSeparator(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			NavBarStyle navBarStyle = navBar.Style;
			BorderDrawer.DrawTopEdge(g, rect, renderer.GetPen(navBarStyle.Separator.LightColor));
			BorderDrawer.DrawBottomEdge(g, rect, renderer.GetPen(navBarStyle.Separator.NormalColor));
		}

		public override void DrawSectionHeaderBackground(C1NavBar navBar, Control c, Graphics g, Rectangle rect)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			// A control whose BackColor equals its parent's gets the scheme's section gradient; a
			// distinct BackColor is used as a solid fill instead. c.Parent is dereferenced, so the
			// control must have a parent.
			if (c.BackColor == c.Parent.BackColor)
			{
				using(Brush bkBrush = renderer.GetColorTable().GetSectionBrush(rect))
					g.FillRectangle(bkBrush, rect);
			}
			else
			{
				using(Brush br = new SolidBrush(c.BackColor))
					g.FillRectangle(br, rect);
			}
			BorderDrawer.DrawLeftEdge(g, rect, renderer.GetPen(Color.White));
			BorderDrawer.DrawTopEdge(g, rect, renderer.GetPen(Color.White));
			BorderDrawer.DrawBottomEdge(g, rect, renderer.GetPen(navBar.Style.Separator.LightColor));
		}

		public override void DrawSectionHeaderText(C1NavBar navBar, Control c, Graphics g, Rectangle rect,
			string text)
		{
			C1NavBarTheme theme = navBar.Theme;
			// A ForeColor equal to the parent's counts as not customised and is replaced by the
			// theme's section header color.
			Color textColor = (c.ForeColor == c.Parent.ForeColor) ? theme.SectionHeaderForeColor : c.ForeColor;
			if (text.Length > 0)
			{
				// Indents the text by SectionHeaderIndent without moving the right edge. With
				// indent 8, a rect at X 0 and width 100 becomes X 8 and width 92.
				rect.X += navBar.SectionHeaderIndent;
				rect.Width -= navBar.SectionHeaderIndent;
				this.GetActualRenderer(navBar);
				using(SolidBrush textBrush = new SolidBrush(textColor))
					g.DrawString(text, 
						navBar.Style.Section.Header.Font,
						textBrush, rect, navBar.DefaultStringFormat);
			}
		}

		#endregion
	}

}
