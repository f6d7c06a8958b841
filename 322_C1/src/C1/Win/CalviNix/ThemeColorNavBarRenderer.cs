/*
 * Paints each part of a C1NavBar from the colours in its Theme and Style. This covers button
 * backgrounds and text, the panel header, the close and collapse buttons, the dragger, the strip
 * panel, separators and section headers. Most fills first try a shared element style from the
 * theme (SharedStyle1 to SharedStyle7). When that style has a Background,
 * Office2007ThemeRenderer.CreateBrush3 makes the brush. Otherwise a vertical two-colour gradient
 * from the matching Style entry is used. Button appearance is picked from HoverIndex,
 * SelectedButtonIndex and PressedIndex in the same order for backgrounds and text. The virtual
 * members CreateGradientBrush, UsesBorderFrame and GetPanelBorderColor let subclasses change the
 * gradient, the outline mode and the border colour.
 */
using System;
using System.Drawing;

using System.Drawing.Drawing2D;
using C1.Win;

namespace C1.Win.CalviNix
{
#region ThemeColorNavBarRenderer
	internal class ThemeColorNavBarRenderer: NavBarRenderer
	{
		public ThemeColorNavBarRenderer(VisualStyle vs): base(vs)
		{
		}

		public override void Dispose()
		{
			base.Dispose ();
		}

		public override bool DependsOnThemes()
		{
            return true;
		}
		
#region Drawing

		/// <summary>
		/// Goes through DrawButtonBackground with the More button's index and buttonhead set to
		/// true. The hover, selection and options-menu rules therefore apply, and no separator line
		/// or frame is drawn.
		/// </summary>
		public override void DrawMoreButtonBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			DrawButtonBackground (navBar, g, r, navBar.MoreButtonIndex, true);
		}

        /// <summary>
        /// Maps a button state to the start colour of its theme gradient. Any state without a case
        /// returns Color.Empty.
        /// </summary>
        public override System.Drawing.Color GetButtonBackgroundColor(C1NavBar navBar, NavBarBaseStyle.ButtonState state)
        {
            C1NavBarTheme nbTheme = navBar.Theme;

            switch (state)
            {
                case NavBarBaseStyle.ButtonState.Normal:
                    return nbTheme.ButtonNormalGradientBegin;

                case NavBarBaseStyle.ButtonState.Checked:
                    return nbTheme.ButtonCheckedGradientBegin;

                case NavBarBaseStyle.ButtonState.Pressed:
                    return nbTheme.ButtonPressedGradientBegin;

                case NavBarBaseStyle.ButtonState.Highlighted:
                    return nbTheme.ButtonHighlightedGradientBegin;

                case NavBarBaseStyle.ButtonState.SectionHeader:
                    return nbTheme.SectionHeaderGradientBegin;

                case NavBarBaseStyle.ButtonState.PanelHeader:
                    return nbTheme.PanelHeaderGradientBegin;

                case NavBarBaseStyle.ButtonState.Grip:
                    return nbTheme.GripGradientBegin;
            }

            return Color.Empty;
        }

        /// <summary>
        /// Counterpart of GetButtonBackgroundColor for the gradient end colour. The two switches
        /// cover the same seven states, so each state gets a matching begin/end pair.
        /// </summary>
        public override System.Drawing.Color GetButtonBackgroundGradientEnd(C1NavBar navBar, NavBarBaseStyle.ButtonState state)
        {
            C1NavBarTheme nbTheme = navBar.Theme;

            switch (state)
            {
                case NavBarBaseStyle.ButtonState.Normal:
                    return nbTheme.ButtonNormalGradientEnd;

                case NavBarBaseStyle.ButtonState.Checked:
                    return nbTheme.ButtonCheckedGradientEnd;

                case NavBarBaseStyle.ButtonState.Pressed:
                    return nbTheme.ButtonPressedGradientEnd;

                case NavBarBaseStyle.ButtonState.Highlighted:
                    return nbTheme.ButtonHighlightedGradientEnd;

                case NavBarBaseStyle.ButtonState.SectionHeader:
                    return nbTheme.SectionHeaderGradientEnd;

                case NavBarBaseStyle.ButtonState.PanelHeader:
                    return nbTheme.PanelHeaderGradientEnd;

                case NavBarBaseStyle.ButtonState.Grip:
                    return nbTheme.GripGradientEnd;
            }

            return Color.Empty;
        }

		public override Color GetBorderColor (C1NavBar navBar)
		{
			return navBar.Theme.BorderColor;
		}

		public override System.Drawing.Color GetSeparatorLightColor(C1NavBar navBar)
		{
			return navBar.Theme.SeparatorLightColor;
		}

		public override System.Drawing.Color GetSeparatorNormalColor(C1NavBar navBar)
		{
			return navBar.Theme.SeparatorNormalColor;
		}

		/// <summary>
		/// Unlike the two background lookups, this switch has no Grip case, so Grip falls through
		/// to Color.Empty.
		/// </summary>
		public override System.Drawing.Color GetButtonForeColor(C1NavBar navBar, NavBarBaseStyle.ButtonState state)
		{
			C1NavBarTheme theme = navBar.Theme;
			switch(state)
			{
				case NavBarBaseStyle.ButtonState.Normal:
					return theme.ButtonNormalForeColor;

				case NavBarBaseStyle.ButtonState.Checked:
					return theme.ButtonCheckedForeColor;

				case NavBarBaseStyle.ButtonState.Pressed:
					return theme.ButtonPressedForeColor;

				case NavBarBaseStyle.ButtonState.Highlighted:
					return theme.ButtonHighlightedForeColor;

				case NavBarBaseStyle.ButtonState.SectionHeader:
					return theme.SectionHeaderForeColor;

				case NavBarBaseStyle.ButtonState.PanelHeader:
					return theme.PanelHeaderForeColor;
			}

			return Color.Empty;
		}
		
		/// <summary>
		/// Chooses a gradient pair and a theme element style from the button's state, fills r, and
		/// then, unless buttonhead is true, draws a separator line or an outline with the panel
		/// border pen.
		/// </summary>
		public override void DrawButtonBackground(C1NavBar navBar, Graphics g, Rectangle r, int index, bool buttonhead)
		{
			C1NavBarTheme theme = navBar.Theme;
			// Pen width scales with LayoutMetrics.BorderWidth so separators keep their weight at higher
			// scaling.
			Pen pen = new Pen (GetPanelBorderColor(navBar, index == navBar.SelectedButtonIndex, index == navBar.HoverIndex, navBar.PressedIndex == index), navBar.LayoutMetrics.BorderWidth);
			Color color1 = navBar.Style.Button.Normal.Background;
			Color color2 = navBar.Style.Button.Normal.BackgroundGradientEnd;
            NavBarElementStyle pb = theme.SharedStyle1;

			// Precedence: hovered and selected gives Pressed with SharedStyle3. Hovered while this
			// same button is pressed also gives Pressed. Hovered while another button is pressed
			// (index 2, PressedIndex 4) keeps Normal. Hovered with no press (PressedIndex below 0)
			// gives Highlighted with SharedStyle2. Selected but not hovered gives Checked with
			// SharedStyle4.
			if (index == navBar.HoverIndex)
			{
				if (index == navBar.SelectedButtonIndex)
				{
					color1 = navBar.Style.Button.Pressed.Background;
                    color2 = navBar.Style.Button.Pressed.BackgroundGradientEnd;
                    pb = theme.SharedStyle3;
				}
				else if (navBar.PressedIndex >= 0)
				{
					if (navBar.PressedIndex == index)
					{
						color1 = navBar.Style.Button.Pressed.Background;
						color2 = navBar.Style.Button.Pressed.BackgroundGradientEnd;
						pb = theme.SharedStyle3;
					}
				}
				else
				{
					color1 = navBar.Style.Button.Highlighted.Background;
					color2 = navBar.Style.Button.Highlighted.BackgroundGradientEnd;
                    pb = theme.SharedStyle2;
				}
			}
			else if (index == navBar.SelectedButtonIndex)
			{
				color1 = navBar.Style.Button.Checked.Background;
				color2 = navBar.Style.Button.Checked.BackgroundGradientEnd;
                pb = theme.SharedStyle4;
			}

			// Applied after the hover logic, so an open options menu always shows the More button
			// as pressed, whatever the hover or selection state.
			if (index == navBar.MoreButtonIndex && navBar.IsOptionsMenuActive)
			{
				color1 = navBar.Style.Button.Pressed.Background;
				color2 = navBar.Style.Button.Pressed.BackgroundGradientEnd;
				pb = theme.SharedStyle3;
			}

            // draw a button background
            Brush brush = null;
            // A theme background takes precedence; the gradient is only the fallback when no
            // brush is produced.
            if (pb != null && pb.Background != null)
            {
                brush = Office2007ThemeRenderer.CreateBrush3(pb, r);
            }
            if (brush == null)
            {
                // Fallback gradient from the chosen Style colours. TileFlipXY makes edge pixels
                // that land just outside the gradient area mirror the colour instead of wrapping
                // around to the opposite end.
                LinearGradientBrush gradient = CreateGradientBrush(color1, color2, r);
                gradient.WrapMode = WrapMode.TileFlipXY;
                brush = gradient;
            }
            g.FillRectangle(brush, r);

			// Button heads get no separator or frame, only the fill.
			if (!buttonhead)
			{
				if (!UsesBorderFrame)
				{
					// In vertical layout the separator runs along the bottom, moved up by
					// BorderWidth so it stays inside r. For r = (0,0,100,30) and BorderWidth 1 it
					// is drawn at y = 29. In horizontal layout it runs down the right edge
					// instead.
					if (!navBar.IsHorizontalLayout)
					{
						g.DrawLine(pen, 
							r.Left, 
							r.Bottom - navBar.LayoutMetrics.BorderWidth, 
							r.Right, 
							r.Bottom - navBar.LayoutMetrics.BorderWidth);
					}
					else
					{
						g.DrawLine(pen, 
							r.Right - navBar.LayoutMetrics.BorderWidth, 
							r.Top, 
							r.Right - navBar.LayoutMetrics.BorderWidth, 
							r.Bottom - navBar.LayoutMetrics.BorderWidth);
					}
				}
				else
				{
					// DrawRectangle covers width + 1 pixels, so shrinking by BorderWidth keeps the
					// outline inside r. A 100x30 button with BorderWidth 1 is outlined as 99x29,
					// with the right edge at x = 99.
					r.Width = r.Width - navBar.LayoutMetrics.BorderWidth;
					r.Height = r.Height - navBar.LayoutMetrics.BorderWidth;
					g.DrawRectangle(pen, r);
				}
			}
		}
		
		/// <summary>
		/// Top-to-bottom gradient from c1 to c2 across r. Only the button background and dragger
		/// fallbacks call this. The header, close, collapse, strip and section fills build their
		/// gradients directly, so an override does not change them.
		/// </summary>
		public virtual LinearGradientBrush CreateGradientBrush(Color c1, Color c2, Rectangle r)
		{
            return new LinearGradientBrush(r,
                c1,c2,LinearGradientMode.Vertical);
        }

        /// <summary>
        /// False here, so non-head buttons get a single separator line and the dragger gets no
        /// frame. An override returning true outlines each non-head button and frames the dragger
        /// in ExtraColor5.
        /// </summary>
        public virtual bool UsesBorderFrame
        {
            get { return false; }
        }

        /// <summary>
        /// The three flags are not used here; the result is always Style.Panel.Border.Color.
        /// </summary>
        public virtual Color GetPanelBorderColor(C1NavBar navBar, bool isSelected
			, bool isMouseDown, bool isMouseOverButton)
		{
			return navBar.Style.Panel.Border.Color;
		}

		/// <summary>
		/// Picks the text colour in the same order as DrawButtonBackground, but without the
		/// options-menu override. index must be a valid position in navBar.Buttons, because it is
		/// indexed and cast before drawing.
		/// </summary>
		public override void DrawButtonText(C1NavBar navBar, Graphics g, Rectangle r, int index)
		{
			NavBarStyle style = navBar.Style;
			Color color = style.Button.Normal.ForeColor;

			if (index == navBar.HoverIndex)
			{
				if (index == navBar.SelectedButtonIndex)
				{
					color = style.Button.Pressed.ForeColor;
				}
				else if (navBar.PressedIndex >= 0)
				{
					if (navBar.PressedIndex == index)
					{
						color = style.Button.Pressed.ForeColor;
					}
				}
				else
				{
					color = style.Button.Highlighted.ForeColor;
				}
			}
			else if (index == navBar.SelectedButtonIndex)
			{
				color = style.Button.Checked.ForeColor;
			}
			C1NavBarButton button = (C1NavBarButton)navBar.Buttons[index];
			DrawString(
				navBar,
				g, 
				button.Text, 
				navBar.Style.Button.Font, 
				color, 
				r);
		}
		
		/// <summary>
		/// Draws the header's bottom border line and then its fill. The line at r.Bottom lies just
		/// below the area FillRectangle covers, so the later fill does not paint over a one-pixel
		/// line.
		/// </summary>
		public override void DrawHeaderBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			C1NavBarTheme theme = navBar.Theme;
			NavBarStyle style = navBar.Style;
			Pen pen = new Pen(style.Panel.Border.Color, (float) navBar.LayoutMetrics.BorderWidth);
			// The bottom border is drawn before the fill, and a section header height smaller than the border width
			// skips the fill entirely, leaving only that line.
			if(navBar.LayoutMetrics.SectionHeaderHeight > 0)
				g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);

			// Examples: with SectionHeaderHeight 0 neither the line nor the fill is drawn. With
			// height 1 and BorderWidth 2 only the line is drawn.
			if (navBar.LayoutMetrics.SectionHeaderHeight < navBar.LayoutMetrics.BorderWidth)
				return;

            Brush brush = null;
            if (theme.SharedStyle6 != null && theme.SharedStyle6.Background != null)
            {
                brush = Office2007ThemeRenderer.CreateBrush3(theme.SharedStyle6, r);
            }
            if (brush == null)
    			brush = new LinearGradientBrush(r,
				    style.Panel.Header.Background,style.Panel.Header.BackgroundGradientEnd,LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
			g.FillRectangle(brush, r);
		}
		
		/// <summary>
		/// With no valid selection (below 0 or not less than Buttons.Count) the navBar's Name is
		/// shown. Otherwise the button's PanelHeader is used, falling back to its Text when that is
		/// empty. If the final text is empty, nothing is drawn.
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
		/// The background is painted only while the button is hot. Pressed is checked only inside
		/// that branch, so a pressed but not hot button gets no fill. The bitmap is centred in r
		/// but never placed left of or above r's origin. For r = (10,10,16,16), a 12x12 bitmap
		/// lands at (12,12), while a 20x20 one stays at (10,10).
		/// </summary>
		public override void DrawCloseButton(C1NavBar navBar, Graphics g, Rectangle r)
		{
			C1NavBarTheme theme = navBar.Theme;
			NavBarStyle style = navBar.Style;

			if (navBar.IsCloseButtonHot)
			{
				Color color1 = style.Button.Highlighted.Background;
				Color color2 = style.Button.Highlighted.BackgroundGradientEnd;
                NavBarElementStyle pb = theme.SharedStyle2;

				if (navBar.IsCloseButtonPressed)
				{
					color1 = style.Button.Pressed.Background;
					color2 = style.Button.Pressed.BackgroundGradientEnd;
                    pb = theme.SharedStyle3;
				}

                // draw a button background
                Brush brush = null;
                if (pb != null && pb.Background != null)
                {
                    brush = Office2007ThemeRenderer.CreateBrush3(pb, r);
                }
                if (brush == null)
    				brush = new LinearGradientBrush(r,
					    color1,color2,LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
				g.FillRectangle(brush, r);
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
		/// Same hot and pressed logic as DrawCloseButton, driven by the collapse flags. The glyph
		/// is drawn by DrawCollapseImage whether or not the button is hot.
		/// </summary>
		public override void DrawCollapseButton(C1NavBar navBar, Graphics g, Rectangle r)
		{
			C1NavBarTheme theme = navBar.Theme;
			NavBarStyle style = navBar.Style;

			if (navBar.IsCollapseButtonHot)
			{
				Color color1 = style.Button.Highlighted.Background;
				Color color2 = style.Button.Highlighted.BackgroundGradientEnd;
                NavBarElementStyle pb = theme.SharedStyle2;

				if (navBar.IsCollapseButtonPressed)
				{
					color1 = style.Button.Pressed.Background;
					color2 = style.Button.Pressed.BackgroundGradientEnd;
					pb = theme.SharedStyle3;
				}

                // draw a button background
                Brush brush = null;
                if (pb != null && pb.Background != null)
                {
                    brush = Office2007ThemeRenderer.CreateBrush3(pb, r);
                }
                if (brush == null)
    				brush = new LinearGradientBrush(r,
					    color1,color2,LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
                g.FillRectangle(brush, r);
			}

			DrawCollapseImage(navBar, g, r);
		}
		
		/// <summary>
		/// The outline is shrunk by BorderWidth, as in DrawButtonBackground, so that it falls
		/// inside r.
		/// </summary>
		public override void DrawBorder(C1NavBar navBar, Graphics g, Rectangle r)
        {
			Pen pen = new Pen(navBar.Style.Panel.Border.Color, (float)navBar.LayoutMetrics.BorderWidth);
			g.DrawRectangle(pen, r.X, r.Y, r.Width - navBar.LayoutMetrics.BorderWidth, 
				r.Height - navBar.LayoutMetrics.BorderWidth);
		}
		
		/// <summary>
		/// Fills the dragger with SharedStyle5 when it has a background. Otherwise it uses the Grip
		/// colours through the overridable CreateGradientBrush.
		/// </summary>
		public override void DrawDraggerBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			C1NavBarTheme theme = navBar.Theme;
			NavBarStyle style = navBar.Style;

            Brush brush = null;
            if (theme.SharedStyle5 != null && theme.SharedStyle5.Background != null)
            {
                brush = Office2007ThemeRenderer.CreateBrush3(theme.SharedStyle5, r);
            }
            if (brush == null)
		    {
    			brush = CreateGradientBrush(style.Grip.Background, style.Grip.BackgroundGradientEnd, r);
                ((LinearGradientBrush)brush).WrapMode = WrapMode.TileFlipXY;
			}
			g.FillRectangle(brush, r);

			if (UsesBorderFrame)
			{
				Pen pen = new Pen(theme.ExtraColor5, (float)navBar.LayoutMetrics.BorderWidth);
				g.DrawRectangle(pen, r);
			}
		}
		
		/// <summary>
		/// The strip panel gets a bottom border line first and then the same fill as a normal
		/// button, using SharedStyle1 or the Normal gradient.
		/// </summary>
		public override void DrawStripPanelBackground(C1NavBar navBar, Graphics g, Rectangle r)
		{
			C1NavBarTheme theme = navBar.Theme;
			NavBarStyle style = navBar.Style;

			Pen pen = new Pen(style.Panel.Border.Color, (float)navBar.LayoutMetrics.BorderWidth);
			g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);

            Brush brush = null;
            if (theme.SharedStyle1 != null && theme.SharedStyle1.Background != null)
            {
                brush = Office2007ThemeRenderer.CreateBrush3(theme.SharedStyle1, r);
            }
            if (brush == null)
    			brush = new LinearGradientBrush(r,
				    style.Button.Normal.Background, style.Button.Normal.BackgroundGradientEnd, LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };

            g.FillRectangle(brush, r);
		}
		
		/// <summary>
		/// A solid fill with Style.Separator.NormalColor across the whole of r; the brush is
		/// disposed straight after.
		/// </summary>
		public override void DrawSeparator(C1NavBar navBar, Graphics g, Rectangle r)
		{
			SolidBrush brush = new SolidBrush(navBar.Style.Separator.NormalColor);
			g.FillRectangle(brush, r);
			brush.Dispose();
		}
		
		/// <summary>
		/// Draws a light separator line at r.Y, then a header band starting one pixel lower and
		/// Style.Section.Header.Height tall, then a border line under the band. With r.Y = 50 and
		/// height 20 the light line is at y = 50, the band covers 51 to 70, and the border line is
		/// at y = 71. With height 0 or less, the border line is drawn at y = 51.
		/// </summary>
		public override void DrawSectionBackground(C1NavBar navBar, System.Windows.Forms.Control ctl,
			Graphics g, Rectangle r)
		{
			NavBarStyle style = navBar.Style;

			Pen pen = new Pen(style.Panel.Border.Color, 
				(float) navBar.LayoutMetrics.BorderWidth);
			int x1 = r.X;
			// Right end pulled in by BorderWidth so the lines stop inside r.
			int x2 = x1 + r.Width - navBar.LayoutMetrics.BorderWidth;
			int y = r.Y;
			using (Pen p = new Pen(style.Separator.LightColor, (float) navBar.LayoutMetrics.BorderWidth))
			{
				g.DrawLine(p, x1, y, x2, y);
			}
			y += 1;

			int h = navBar.Style.Section.Header.Height;
			if (h > 0)
			{
				r = new Rectangle(x1, y, r.Width, h);
				Brush brush = null;
				C1NavBarTheme theme = navBar.Theme;
                if (theme.SharedStyle7 != null && theme.SharedStyle7.Background != null)
                {
                    brush = Office2007ThemeRenderer.CreateBrush3(theme.SharedStyle7, r);
                }
                if (brush == null)
				{
                    // The gradient is used only when the control's BackColor matches its parent's;
                    // a control with its own BackColor gets a solid fill. ctl.Parent must be
                    // non-null here.
                    if (ctl.BackColor == ctl.Parent.BackColor)
                    {
                        brush = new LinearGradientBrush(
                            r,
                            style.Section.Header.Background,
                            style.Section.Header.BackgroundGradientEnd,
                            LinearGradientMode.Vertical);
                        ((LinearGradientBrush)brush).WrapMode = WrapMode.TileFlipXY;
                    }
                    else
                    {
                        brush = new SolidBrush(ctl.BackColor);
                    }
                }
				g.FillRectangle(brush, r);
				y += h;
			}
			g.DrawLine(pen, x1, y, x2, y);
		}
		
		public override void DrawSectionText(C1NavBar navBar, System.Windows.Forms.Control ctl, 
			Graphics g, Rectangle r, string s)
		{
			NavBarStyle style = navBar.Style;
			// The control's own ForeColor is used only when it differs from the parent's;
			// otherwise the style's section header colour applies.
			Color color = 
               (ctl.ForeColor == ctl.Parent.ForeColor) ?
               style.Section.Header.ForeColor : ctl.ForeColor;

			if (s.Length > 0)
			{
				// Indents the text. With indent 8, r = (0,0,200,20) becomes (8,0,192,20).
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
#endregion
	}
#endregion
}
