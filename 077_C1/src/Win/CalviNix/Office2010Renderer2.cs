/*
 * Gives the Office 2010 look by deriving from Office2007Renderer and replacing its gradients with
 * flat fills. The flat fills use the normal button background from navBar.Style. Selected and hot
 * buttons get a double frame whose colors come from the per-state button style. The panel border
 * draws nothing and its color is reported as Color.Empty. The Get…Color overrides map each style
 * kind to a glyph state through NavBarBaseStyle.ToAppearance and read the matching scheme color
 * set, with a few kinds fixed to the bar's back color or to Color.Empty.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class Office2010Renderer2 : Office2007Renderer
	{
		#region Constructors

		public Office2010Renderer2()
		{

		}

		#endregion

		#region Visual Settings

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2010;
			}
		}

		/// <summary>
		/// Paints the panel border.
		/// </summary>
		public override void DrawPanelBorder(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			
		}

		protected override void DrawCollapseButtonImage(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			// Collapse is the fallback image for any CollapseButtonState the switch does not list.
			Image image = CommandImages.Collapse;
			Rectangle imageRect = rect;
			
			switch(navBar.CollapseButtonState)
			{
				case NavBarButtonState.Disabled:
					// CreateShadingImage takes imageRect by ref and may change where and how large
					// the image is drawn.
					image = this.CreateShadingImage(CommandImages.CollapseDisabled, Color.Empty, ref imageRect);
					break;
				case NavBarButtonState.Hot:
					image = this.CreateShadingImage(CommandImages.CollapseHot, Color.Empty, ref imageRect);
					break;
				case NavBarButtonState.Pressed:
					image = this.CreateShadingImage(CommandImages.CollapsePressed, Color.Empty, ref imageRect);
					break;
				case NavBarButtonState.Normal:
					image = this.CreateShadingImage(CommandImages.CollapseNormal, Color.Empty, ref imageRect);
					break;
			}
			
			// Draws the whole source image scaled into imageRect, whatever size CreateShadingImage
			// produced.
			g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// This solid fill in the normal button background is the base layer for DrawButton,
		/// DrawPanelBackground and DrawNavBarBackground.
		/// </summary>
		private void RenderHiddenSectionButtonBackground(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			using(Brush brush = new SolidBrush(
				navBar.Style.Button.Normal.Background))
				g.FillRectangle(brush, rect);
		}

		/// <summary>
		/// Paints the top border line.
		/// </summary>
		public override void DrawTopBorder(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			// The line runs from the top-left corner to Right - 1, so it ends on rect's last
			// column.
			g.DrawLine(renderer.GetPen(renderer.GetColorTable().BorderFirst), rect.Location, new Point(rect.Right - 1, rect.Top));
		}

		/// <summary>
		/// Paints the panel background.
		/// </summary>
		public override void DrawPanelBackground(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			// After the flat fill, only a 3-pixel gradient strip is painted, starting one row
			// below the top. With rect.Y 20 the strip covers rows 21 to 23.
			this.RenderHiddenSectionButtonBackground(navBar, g, rect);
			rect.Y += 1;
			rect.Height = 3;
			LinearGradientBrush brush = new LinearGradientBrush(rect, renderer.GetColorTable().ShadeBegin, renderer.GetColorTable().ShadeEnd, LinearGradientMode.Vertical);
			g.FillRectangle(brush, rect);
		}

		/// <summary>
		///		Paints panel header background.
		/// </summary>
		public override void DrawPanelHeaderBackground(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			// A height of zero still fills here; only a negative height skips the fill.
			if (navBar.Style.Panel.Header.Height >= 0)
			{
				using(Brush brush = new SolidBrush(navBar.Style.Panel.Header.Background))
					g.FillRectangle(brush, rect);
			}
		}

		public override Color GetButtonBackColor(C1NavBar navBar, 
			NavBarBaseStyle.StyleKind colorType)
		{
			// Main and PanelHeader use the bar's own BackColor, and SectionHeader returns
			// Color.Empty. Every other kind maps to a glyph state and returns CaptionGradientFirst
			// from that state's color set.
			if (colorType == NavBarBaseStyle.StyleKind.Main ||
				colorType == NavBarBaseStyle.StyleKind.PanelHeader)
				return navBar.BackColor;
			else if (colorType == NavBarBaseStyle.StyleKind.SectionHeader)
				return Color.Empty;

			GlyphState type = NavBarBaseStyle.ToAppearance(colorType);
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			return renderer.GetColorSet(type).CaptionGradientFirst;
		}

		public override Color GetPanelBorderColor(C1NavBar navBar)
		{
			return Color.Empty;
		}

		public override Color GetButtonTextColor(C1NavBar navBar, 
			NavBarBaseStyle.StyleKind colorType)
		{
			GlyphState type = NavBarBaseStyle.ToAppearance(colorType);
			// Main and any kind that maps to Disabled return Color.Empty.
			if (colorType == NavBarBaseStyle.StyleKind.Main ||
				type == GlyphState.Disabled)
				return Color.Empty;
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			return renderer.GetColorSet(type).Normal;
		}

		public override Color GetButtonHighlightColor(C1NavBar navBar, 
			NavBarBaseStyle.StyleKind colorType)
		{
			GlyphState type = NavBarBaseStyle.ToAppearance(colorType);
			if (colorType == NavBarBaseStyle.StyleKind.Main ||
				type == GlyphState.Disabled)
				return Color.Empty;
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			return renderer.GetColorSet(type).Text;
		}

		public override void DrawButton(
			C1NavBar navBar, 
			Graphics g, 
			Rectangle rect, 
			int buttonIndex, 
			bool collapsed)
		{
			this.RenderHiddenSectionButtonBackground(navBar, g, rect);

			GlyphState type = Office2007Renderer.GetButtonState(navBar, buttonIndex);
			
			// HotChecked is folded into Checked, so hovering over the selected button keeps its
			// checked frame. Normal buttons get only the flat base fill.
			if (type == GlyphState.HotChecked)
				type = GlyphState.Checked;

			if (type != GlyphState.Normal)
			{
				NavBarButtonStyle buttonStyle = navBar.Style.Button.Buttons[type];

				//draw border
				rect.Inflate(-2, - 2);
				rect.Y += 1;

				using(Pen pen = new Pen(buttonStyle.OuterBorder))
				{
					g.DrawRectangle(pen, rect);	
				}
				rect.Inflate(-1, -1);
				g.DrawRectangle(new Pen(buttonStyle.InnerBorder), rect);
				rect.Inflate(-1, -1);
				g.FillRectangle(new SolidBrush(buttonStyle.Background), rect);
			}
		}

		public override void DrawButtonText(
			C1NavBar navBar, 
			Graphics g, 
			Rectangle rect, 
			int buttonIndex)
		{
			Office2007Scheme renderer = this.GetActualRenderer(navBar) as Office2007Scheme;
			renderer.GetColorSet(Office2007Renderer.GetButtonState(navBar, buttonIndex));
			C1NavBarButton button = navBar.Buttons[buttonIndex];
			if (button.Text.Length > 0)
			{
				// Every button state uses the color table's HeaderText for its caption.
				Brush fontBrush = renderer.GetBrush(renderer.GetColorTable().HeaderText);
				g.DrawString(button.Text, 
					navBar.Style.Button.Font, 
					fontBrush, rect, navBar.DefaultStringFormat);
			}
		}

		public override void DrawNavBarBackground(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			this.RenderHiddenSectionButtonBackground(navBar, g, rect);
		}
		#endregion
	}
}
