/*
 * Paints the parts of a C1NavBar (buttons, header, close and collapse buttons, dragger, strip
 * panel, separators and sections) using colors, brushes and pens from the owner's style
 * descriptor, which GetStyleDescriptorAndCheck returns and each method casts to VsdOffice2007. A
 * button's look depends on a TOOLBAR state worked out from the owner's highlighted, selected and
 * pressed indexes. That state picks a BtnColors set that supplies both the gradient brushes and
 * the text colors. Line widths come from the owner's Scaler, so borders follow the control's
 * scaling. NavBarRendererThemed, built on NavBarRendererOffice2003, instead takes button border
 * colors from the owner's Theme and uses a mirrored vertical gradient.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Each override casts the descriptor from GetStyleDescriptorAndCheck to VsdOffice2007. If the
	/// owner carries a descriptor of another type, the cast throws InvalidCastException.
	/// </summary>
	internal class NavBarRendererOffice2007 : NavBarRenderer
	{
		/// <summary>
		/// Renderer that draws a C1NavBar in the Office2007 style.
		/// </summary>
		public NavBarRendererOffice2007( VisualStyle style ) : base( style )
		{
		}

#region Dispose

		public override void Dispose()
		{
			base.Dispose();
		}

#endregion Dispose

		public override bool DependsOnThemes()
		{
			return false;
		}

		/// <summary>
		/// Maps button index n to a TOOLBAR state, with hover taking precedence over selection. A
		/// highlighted button is TS_HOT, or TS_HOTCHECKED when it is also selected, and TS_PRESSED
		/// when it is also the pressed one. A button that is only selected is TS_CHECKED, and any
		/// other button is TS_NORMAL. Example: with highlighted 2, selected 2 and pressed 5, n = 2
		/// gives TS_HOTCHECKED and n = 5 gives TS_NORMAL, because pressing counts only while the
		/// button is highlighted.
		/// </summary>
		internal static TOOLBAR GetBtnState(C1NavBar Owner, int n)
		{
			TOOLBAR btnState = TOOLBAR.TS_NORMAL;
			if (n == Owner.HighlightedButtonIndex)
			{
				btnState = (n == Owner.SelectedButtonIndex) ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
				if (n == Owner.PressedButtonIndex)
					btnState = TOOLBAR.TS_PRESSED;
			}
			else if (n == Owner.SelectedButtonIndex)
				btnState = TOOLBAR.TS_CHECKED;

			return btnState;
		}

		/// <summary>
		/// Two-flag form used by the close and collapse buttons, which have no checked state.
		/// Pressed overrides hot, so pressed = true with hot = false still yields TS_PRESSED.
		/// </summary>
		private static TOOLBAR GetBtnState(C1NavBar Owner, bool pressed, bool hot)
		{
			TOOLBAR tbState = TOOLBAR.TS_NORMAL ;
			if (hot) 
				tbState = TOOLBAR.TS_HOT;
			if (pressed) 
				tbState = TOOLBAR.TS_PRESSED;
			return tbState;
		}

		/// <summary>
		/// Falls back to the descriptor's BackColor unless vertical text is shown on collapse. Only
		/// then do the pressed or hot collapsed-header colors apply, and pressed wins when both
		/// flags are set.
		/// </summary>
		public override Color GetCollapsedHeaderBackColor(C1NavBar Owner)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));

			Color color = vsd.BackColor;
			if (Owner.ShowVerticalTextOnCollapse)
			{
				if (Owner.CollapsedHeaderPressed)
					color = vsd.NavBarColor.CollapsedHeaderPressedBackColor;
				else if (Owner.CollapsedHeaderHot)
					color = vsd.NavBarColor.CollapsedHeaderHotBackColor;
			}

			return color;
		}

		public override Color GetCollapsedHeaderForeColor(C1NavBar Owner)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));

			return vsd.NavBarColor.CollapsedHeaderTextColor;
		}

		/// <summary>
		/// Reuses the button painter with small = true. The state therefore comes from
		/// MoreButtonIndex, and no separating border line is drawn.
		/// </summary>
		public override void DrawMoreButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			DrawButtonBackground(Owner, g, rect, Owner.MoreButtonIndex, true);
		}


		#region Borders

		#region Colors

		public override Color GetBorderColor(C1NavBar Owner)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			return vsd.NavBarColor.BorderColor;
		}

		public override Color GetSeparatorLightColor(C1NavBar Owner)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			return vsd.NavBarColor.LightBorderColor;
		}

		/// <summary>
		/// Returns the same color as GetBorderColor, so normal separator lines match the outer
		/// border.
		/// </summary>
		public override Color GetSeparatorNormalColor(C1NavBar Owner)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			return vsd.NavBarColor.BorderColor;
		}

		#endregion Colors

		#region Visual parts

		/// <summary>
		/// Shrinks the rect by the border width because DrawRectangle reaches one pen width past
		/// Width and Height. With Border = 1 and rect 0,0,100,50, the right and bottom edges land
		/// at x = 99 and y = 49 instead of 100 and 50.
		/// </summary>
		public override void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));

			rect.Width -= Owner.Scaler.Border;
			rect.Height -= Owner.Scaler.Border;
			g.DrawRectangle(vsd.CreatePen(Owner.Style.Panel.Border.Color, Owner.Scaler.Border), rect);
		}

		/// <summary>
		/// Fills the whole rect with the state's gradient, whose direction follows
		/// CollapsedHorizontal. Large buttons (small = false) also get one separating line: along
		/// the bottom when the bar is not collapsed horizontally, and along the right edge when it
		/// is.
		/// </summary>
		public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
		{				
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			VsdOffice2007.BtnColors stateColors = vsd.GetBtnColors(GetBtnState(Owner, n));
			NavBarStyle s = Owner.Style;

			// Background of buttons
			Brush backgroundBrush = vsd.CreateTopDownBrush(stateColors, rect, Owner.CollapsedHorizontal);
			g.FillRectangle( backgroundBrush, rect);

			if (!small)
			{
				if (!Owner.CollapsedHorizontal)
					Office2007DrawUtil.DrawBottomBorder(g, rect, vsd.CreatePen( s.Panel.Border.Color, Owner.Scaler.Border));
				else
					Office2007DrawUtil.DrawRightBorder(g, rect, vsd.CreatePen(s.Panel.Border.Color, Owner.Scaler.Border));
			}
		}

		/// <summary>
		/// Uses the same state as the background, so text and background colors change together. A
		/// disabled owner gets grayed text from ControlPaint.DrawStringDisabled, and a button with
		/// empty Text draws nothing.
		/// </summary>
		public override void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n)
		{				
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			VsdOffice2007.BtnColors stateColors = vsd.GetBtnColors(GetBtnState(Owner, n));

			C1NavBarButton button = Owner.Buttons[n];
			if (button.Text.Length > 0)
			{
				if (Owner.Enabled)
				{
					Brush textBrush = vsd.CreateForeBrush(stateColors.Text);
					// DrawString instead of DrawText, DrawStringDisabled very slower!!
					g.DrawString(button.Text, Owner.Style.Button.Font, textBrush, textRect, Owner.DefaultStringFormat);
				}
				else
					ControlPaint.DrawStringDisabled(g, button.Text, Owner.Style.Button.Font, Color.Transparent,
						textRect, Owner.DefaultStringFormat);
			}
		}

		#endregion Visual
		#endregion Borders

		#region Images

		#region Positioning
		#endregion Positioning

		#endregion Images

		#region Backgrounds

		#region Visual parts

		#region NavBar header
		/// <summary>
		/// A negative scaled header height means the header is skipped entirely. Heights of 0 or 1
		/// skip the gradient and the white highlight lines and keep only the bottom border line.
		/// From 2 upward the full header is painted.
		/// </summary>
		public override void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			if (Owner.Scaler.StylePanelHeaderHeight < 0)
				return;

			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			NavBarStyle s = Owner.Style;

            if (Owner.Scaler.StylePanelHeaderHeight > 1)
            {
                using (Brush grandientBrush = vsd.NavBarColor.HeaderGradientBrush(rect))
                    g.FillRectangle(grandientBrush, rect);

                // Shadow at the top
                Office2007DrawUtil.DrawLeftBorder(g, rect, vsd.CreatePen(Color.White, Owner.Scaler.Border));
                Office2007DrawUtil.DrawTopBorder(g, rect, vsd.CreatePen(Color.White, Owner.Scaler.Border));
            }

			Office2007DrawUtil.DrawBottomBorder(g, rect, vsd.CreatePen(s.Panel.Border.Color, Owner.Scaler.Border));
	
		}
	
		public override void DrawHeaderText(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			// Draw the text in the caption. 
			// The title of the navigation pane is equal to 
			// the caption of the active panel
			string txtHeader = null;
			// A selected index below zero or at or past Buttons.Count falls back to the control's
			// Name. Otherwise PanelHeader is used, then the button Text if PanelHeader is empty.
			// An empty result draws nothing.
			if (Owner.SelectedButtonIndex < 0 || Owner.SelectedButtonIndex >= Owner.Buttons.Count)
				txtHeader = Owner.Name;
			else
			{
				C1NavBarButton btn = Owner.Buttons[Owner.SelectedButtonIndex];
				txtHeader = btn.PanelHeader;
				if (txtHeader.Length == 0)
					txtHeader = btn.Text;
			}
			if (txtHeader.Length > 0)
			{
				VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
				DrawString(Owner, g, txtHeader, Owner.Style.Panel.Header.Font, vsd.NavBarColor.TextColor, rect);
			}
		}

		#endregion NavBar header

		#region Close button

		/// <summary>
		/// The background is filled only when the button is hot or pressed, so a resting close
		/// button shows what lies behind it. The image is centered, and Math.Max stops it starting
		/// left of or above rect. Example: a 20-wide image in a 16-wide rect at X = 100 gives 100 +
		/// (-4)/2 = 98, which is clamped to 100.
		/// </summary>
		public override void DrawCloseButton(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			TOOLBAR btnState = GetBtnState(Owner, Owner.CloseButtonPressed, Owner.CloseButtonHot);
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			VsdOffice2007.BtnColors stateColors = vsd.GetBtnColors(btnState);
			if(btnState != TOOLBAR.TS_NORMAL)
			{
				Brush backgroundBrush = vsd.CreateTopDownBrush(stateColors, rect, false);
				g.FillRectangle(backgroundBrush ,rect);
			}

			int x = Math.Max(rect.X + (rect.Width-s_imgClose.Width)/2, rect.X);
			int y = Math.Max(rect.Y + (rect.Height-s_imgClose.Height)/2, rect.Y);
			DrawImage(Owner, g, s_imgClose, x, y);
		}

		#endregion Close button

		#region Collapse button

		/// <summary>
		/// Follows the same hot/pressed background rule as the close button, but builds the brush
		/// directly from TopDownColors and TopDownPositions. The arrow itself comes from
		/// DrawCollapseImage, which subclasses override.
		/// </summary>
		public override void DrawCollapseButton(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			TOOLBAR btnState = GetBtnState(Owner, Owner.CollapseButtonPressed, Owner.CollapseButtonHot);
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			VsdOffice2007.BtnColors stateColors = vsd.GetBtnColors(btnState);
			if (btnState != TOOLBAR.TS_NORMAL)
			{
				Brush backgroundBrush = vsd.CreateBrush(stateColors.TopDownColors, stateColors.TopDownPositions, rect, false);
                g.FillRectangle(backgroundBrush, rect);
			}

			DrawCollapseImage(Owner, g, rect);
		}
		#endregion Collapse button

		#region Splitter
		/// <summary>
		/// Fills a two-color gradient whose direction follows CollapsedHorizontal, then outlines
		/// the rect in the panel border color.
		/// </summary>
		public override void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			Brush backgroundBrush = vsd.CreateBrush(
                vsd.NavBarColor.DraggerGradientBegin,
				vsd.NavBarColor.DraggerGradientEnd,
				rect,
				Owner.CollapsedHorizontal);
			g.FillRectangle(backgroundBrush, rect);

            // The white highlight sits one border width below the top, just under the outline's
            // top edge at rect.Y.
            Rectangle borderRect = new Rectangle(rect.X, rect.Y + Owner.Scaler.Border, 
                rect.Width, rect.Height - Owner.Scaler.Border);
            Office2007DrawUtil.DrawTopBorder(g, borderRect, vsd.CreatePen(Color.White, Owner.Scaler.Border));

			// Widens the rect by one pixel on each side so the outline's left and right edges land
			// just outside the dragger area.
			rect.Inflate(1, 0);
			g.DrawRectangle(vsd.CreatePen(Owner.Style.Panel.Border.Color, Owner.Scaler.Border), rect);

		}
		#endregion Splitter

		#region Main strip panel
		/// <summary>
		/// Uses the gradient of the normal button state, so the strip matches unselected buttons.
		/// </summary>
		public override void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			VsdOffice2007.BtnColors stateColors = vsd.GetBtnColors(TOOLBAR.TS_NORMAL);
			Brush bgBrush = vsd.CreateTopDownBrush(stateColors, rect, false);
			g.FillRectangle(bgBrush, rect);
		}
		#endregion Main strip panel

		#region Separator

		/// <summary>
		/// Draws two lines from Owner.Style.Separator: the light color along the top of rect and
		/// the normal color along the bottom.
		/// </summary>
		public override void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
			NavBarStyle s = Owner.Style;
			Office2007DrawUtil.DrawTopBorder(g, rect, vsd.CreatePen(s.Separator.LightColor, Owner.Scaler.Border));
			Office2007DrawUtil.DrawBottomBorder(g, rect, vsd.CreatePen(s.Separator.NormalColor, Owner.Scaler.Border));
		}

		#endregion Separator

		#region Sections

		/// <summary>
		/// A section whose BackColor equals its parent's counts as having none set and gets the
		/// gradient; any other color is filled solid. Both paths then add white left and top
		/// highlights and a bottom line in the separator light color. section.Parent must not be
		/// null, because its BackColor is read.
		/// </summary>
		public override void DrawSectionBackground(C1NavBar Owner, Control section, Graphics g, Rectangle rect)
		{
			VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));

			// If the section has no background color set
			// we use the gradient background.
			if (section.BackColor == section.Parent.BackColor)
			{
				using (Brush brush = vsd.NavBarColor.SectionGradientBrush(rect))
					g.FillRectangle(brush, rect);
			}
			else
			{
				using (Brush brush = new SolidBrush(section.BackColor))
					g.FillRectangle(brush, rect);
			}

            Office2007DrawUtil.DrawLeftBorder(g, rect, vsd.CreatePen(Color.White, Owner.Scaler.Border));
            Office2007DrawUtil.DrawTopBorder(g, rect, vsd.CreatePen(Color.White, Owner.Scaler.Border));
            Office2007DrawUtil.DrawBottomBorder(g, rect, vsd.CreatePen(Owner.Style.Separator.LightColor, Owner.Scaler.Border));
		}

		public override void DrawSectionText(C1NavBar Owner, Control section, Graphics g, Rectangle rect, string text)
		{
			C1NavBarTheme theme = Owner.Theme;
			// Uses the theme's section header color unless the section's ForeColor differs from
			// its parent's.
			Color foreColor = section.ForeColor == section.Parent.ForeColor ? theme.SectionHeaderForeColor : section.ForeColor;

			if (text.Length > 0)
			{
				// Indents the text and shrinks the width by the same amount, so the right edge
				// stays fixed. With indent 6, X = 0 and Width = 200 become X = 6 and Width = 194.
				rect.X += Owner.Scaler.StyleSectionHeaderIndent;
				rect.Width -= Owner.Scaler.StyleSectionHeaderIndent;
				VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
				DrawString(Owner, g, text, Owner.Style.Section.Header.Font, foreColor, rect);
			}
		}

		#endregion Sections

		#endregion Visual parts

		#endregion Backgrounds
	}

	/// <summary>
	/// Renderer built on the Office2003 renderer that takes button border colors from the owner's
	/// Theme. It reports a full border and draws the 2010 collapse arrows tinted with
	/// GetCollapseImageForeColor.
	/// </summary>
	internal class NavBarRendererThemed : NavBarRendererOffice2003
	{
		public NavBarRendererThemed(VisualStyle style) : base(style)
		{
		}

		/// <summary>
		/// Checks pressed, then hot, then active. For example, hot and active both true give the
		/// highlighted border color.
		/// </summary>
		public override Color GetButtonBorderColor(C1NavBar owner, bool active, bool hot, bool pressed)
		{
			if( pressed )
				return owner.Theme.ButtonPressedBorderColor;
			else if( hot )
				return owner.Theme.ButtonHighlightedBorderColor;
			else if( active )
				return owner.Theme.ButtonCheckedBorderColor;
			return owner.Theme.ButtonNormalBorderColor;
		}

		/// <summary>
		/// Returns a new vertical (90 degree) gradient running c1, c2, c1, so the middle of rect is
		/// c2 and both edges are c1. The Color.Empty end colors passed to the constructor are
		/// replaced by InterpolationColors.
		/// </summary>
		public override LinearGradientBrush GetGradientBrush(Color c1, Color c2, Rectangle rect)
		{
			ColorBlend cb = new ColorBlend();
			cb.Colors = new Color[3] { c1, c2, c1 };
			cb.Positions = new float[3] { 0.0f, 0.5f, 1.0f };
			LinearGradientBrush lgb = new LinearGradientBrush(rect, Color.Empty, Color.Empty, 90);
			lgb.InterpolationColors = cb;
			return lgb;	
		}

		public override bool FullBorder
		{
			get
			{
				return true;
			}
		}

		#region Images

		/// <summary>
		/// Draws no grip image on the dragger.
		/// </summary>
		public override void DrawDraggerImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            // no image
        }

        /// <summary>
        /// Uses the plain CollapseLeft image for any state the switch does not match. Each matched
        /// direction takes its 2010 arrow, tinted by PrepareImageNoScale, and is drawn into
        /// imageRect as that call leaves it through ref.
        /// </summary>
        protected override void DrawCollapseImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            Image collapseImage = ImageStore.CollapseLeft;
            Rectangle imageRect = rect;

            switch (Owner.CollapseButtonState)
            {
                case CollapseButtonState.Down:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseBottom2010, Color.Empty, GetCollapseImageForeColor(Owner), ref imageRect);
                    break;
                case CollapseButtonState.Left:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseLeft2010, Color.Empty, GetCollapseImageForeColor(Owner), ref imageRect);
                    break;
                case CollapseButtonState.Right:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseRight2010, Color.Empty, GetCollapseImageForeColor(Owner), ref imageRect);
                    break;
                case CollapseButtonState.Up:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseTop2010, Color.Empty, GetCollapseImageForeColor(Owner), ref imageRect);
                    break;
            }

            DrawImage(Owner, g, collapseImage, imageRect);
        }

        #endregion
    }
}
