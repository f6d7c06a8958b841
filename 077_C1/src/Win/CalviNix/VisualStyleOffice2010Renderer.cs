/*
 * Gives the Office 2010 look on top of Office2003Renderer2, which is built from a VisualStyle.
 * Button border colors come from the bar's theme by state priority. Gradients are mirrored,
 * running from the begin color to the end color at the middle and back again. No top border is
 * drawn. The collapse glyph is shaded against the hidden section button background.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class VisualStyleOffice2010Renderer : Office2003Renderer2
	{
		#region Implementation

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2010;
			}
		}

		public VisualStyleOffice2010Renderer(VisualStyle style) : base(style)
		{
		}

		public override bool UsesFullBorder
		{
			get
			{
				return true;
			}
		}

		public override Color GetButtonBorderColor(C1NavBar navBar, bool selected, bool highlighted, bool pressed)
		{
			// Pressed takes priority over highlighted, highlighted over selected, and anything
			// else gets the normal border color.
			if (pressed)
				return navBar.Theme.ButtonPressedBorderColor;
			else if (highlighted)
				return navBar.Theme.ButtonHighlightedBorderColor;
			else if (selected)
				return navBar.Theme.ButtonCheckedBorderColor;
			return navBar.Theme.ButtonNormalBorderColor;
		}

		public override LinearGradientBrush CreateGradientBrush(Color beginColor, Color endColor, Rectangle rect)
		{
			// Ends on the begin color as well, so the gradient is mirrored around its midpoint.
			// For a 40-pixel-high rect, endColor is reached at 20 pixels.
			ColorBlend blend = new ColorBlend();
			blend.Colors = new Color[3] 
			{
				beginColor,
				endColor,
				beginColor
			};
			blend.Positions = new float[3] {0.0f, 0.5f, 1.0f};
			// At 90 degrees the gradient runs from top to bottom, and the InterpolationColors
			// blend replaces the Color.Empty start and end colors passed here.
			return new LinearGradientBrush(rect, Color.Empty, Color.Empty, 90.0f)
			{
				InterpolationColors = blend,
			};
		}

		public override void DrawTopBorder(C1NavBar navBar, Graphics g, Rectangle rect)
		{
		}

		protected override void DrawCollapseButtonImage(C1NavBar navBar, Graphics g, Rectangle rect)
		{
			Image image = CommandImages.Collapse;
			Rectangle imageRect = rect;
			
			switch(navBar.CollapseButtonState)
			{
				case NavBarButtonState.Disabled:
					// Each state image is shaded with the hidden section button background as an
					// extra argument, and imageRect may be adjusted by ref before the draw below.
					image = this.CreateShadingImage(CommandImages.CollapseDisabled, Color.Empty, this.GetHiddenSectionButtonBackground(navBar), ref imageRect);
					break;
				case NavBarButtonState.Hot:
					image = this.CreateShadingImage(CommandImages.CollapseHot, Color.Empty, this.GetHiddenSectionButtonBackground(navBar), ref imageRect);
					break;
				case NavBarButtonState.Pressed:
					image = this.CreateShadingImage(CommandImages.CollapsePressed, Color.Empty, this.GetHiddenSectionButtonBackground(navBar), ref imageRect);
					break;
				case NavBarButtonState.Normal:
					image = this.CreateShadingImage(CommandImages.CollapseNormal, Color.Empty, this.GetHiddenSectionButtonBackground(navBar), ref imageRect);
					break;
			}
			
			g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}

		#endregion
	}

}
