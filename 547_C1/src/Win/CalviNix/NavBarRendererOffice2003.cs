/*
 * Paints every part of a C1NavBar (buttons, header, close and collapse buttons, grip, strip panel,
 * separators and sections) from the owner's Theme and Style. Each fill first asks VsdThemes for a
 * brush built from a theme ThemeBrushHelper. When none is available it falls back to a vertical
 * two-color gradient taken from Owner.Style. Button states come from comparing the button index
 * with the owner's HighlightedButtonIndex, SelectedButtonIndex and PressedButtonIndex. Line widths
 * and insets use Owner.Scaler.Border, so borders scale with the control.
 */
using System;
using System.Drawing;
using C1.Win.CalviNix;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	internal class NavBarRendererOffice2003 : NavBarRenderer
	{
		public NavBarRendererOffice2003( VisualStyle style ) : base( style )
		{
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override bool DependsOnThemes()
		{
			return true;
		}

		public override void DrawMoreButtonBackground( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			this.DrawButtonBackground( Owner, g, rect, Owner.MoreButtonIndex, true );
		}

		/// <summary>
		/// Maps a button state to the first color of that state's theme gradient. Any state without
		/// a case falls to Color.Empty.
		/// </summary>
		public override System.Drawing.Color GetButtonBackgroundColor( C1NavBar Owner, NavBarBaseStyle.ButtonState state )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			switch ( state )
			{
				case NavBarBaseStyle.ButtonState.Normal:
					return curTheme.ButtonNormalGradientBegin;
				case NavBarBaseStyle.ButtonState.Checked:
					return curTheme.ButtonCheckedGradientBegin;
				case NavBarBaseStyle.ButtonState.Pressed:
					return curTheme.ButtonPressedGradientBegin;
				case NavBarBaseStyle.ButtonState.Highlighted:
					return curTheme.ButtonHighlightedGradientBegin;
				case NavBarBaseStyle.ButtonState.SectionHeader:
					return curTheme.SectionHeaderGradientBegin;
				case NavBarBaseStyle.ButtonState.PanelHeader:
					return curTheme.PanelHeaderGradientBegin;
				case NavBarBaseStyle.ButtonState.Grip:
					return curTheme.GripGradientBegin;
				default:
					return System.Drawing.Color.Empty;
			}
		}

		/// <summary>
		/// Companion to GetButtonBackgroundColor, returning the end color of the same theme
		/// gradient for each state, or Color.Empty for an unlisted state.
		/// </summary>
		public override System.Drawing.Color GetButtonBackgroundGradientEnd( C1NavBar Owner, NavBarBaseStyle.ButtonState state )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			switch ( state )
			{
				case NavBarBaseStyle.ButtonState.Normal:
					return curTheme.ButtonNormalGradientEnd;
				case NavBarBaseStyle.ButtonState.Checked:
					return curTheme.ButtonCheckedGradientEnd;
				case NavBarBaseStyle.ButtonState.Pressed:
					return curTheme.ButtonPressedGradientEnd;
				case NavBarBaseStyle.ButtonState.Highlighted:
					return curTheme.ButtonHighlightedGradientEnd;
				case NavBarBaseStyle.ButtonState.SectionHeader:
					return curTheme.SectionHeaderGradientEnd;
				case NavBarBaseStyle.ButtonState.PanelHeader:
					return curTheme.PanelHeaderGradientEnd;
				case NavBarBaseStyle.ButtonState.Grip:
					return curTheme.GripGradientEnd;
				default:
					return System.Drawing.Color.Empty;
			}
		}

		public override Color GetBorderColor(C1NavBar Owner)
		{
			return Owner.Theme.BorderColor;
		}

		public override Color GetSeparatorLightColor(C1NavBar Owner)
		{
			return Owner.Theme.SeparatorLightColor;
		}

		public override Color GetSeparatorNormalColor(C1NavBar Owner)
		{
			return Owner.Theme.SeparatorNormalColor;
		}

		/// <summary>
		/// Returns the theme text color for a state. Grip has no case here, so it gets Color.Empty,
		/// unlike the two background getters.
		/// </summary>
		public override System.Drawing.Color GetButtonForeColor( C1NavBar Owner, NavBarBaseStyle.ButtonState state )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			switch ( state )
			{
				case NavBarBaseStyle.ButtonState.Normal:
					return curTheme.ButtonNormalForeColor;
				case NavBarBaseStyle.ButtonState.Checked:
					return curTheme.ButtonCheckedForeColor;
				case NavBarBaseStyle.ButtonState.Pressed:
					return curTheme.ButtonPressedForeColor;
				case NavBarBaseStyle.ButtonState.Highlighted:
					return curTheme.ButtonHighlightedForeColor;
				case NavBarBaseStyle.ButtonState.SectionHeader:
					return curTheme.SectionHeaderForeColor;
				case NavBarBaseStyle.ButtonState.PanelHeader:
					return curTheme.PanelHeaderForeColor;
				default:
					return System.Drawing.Color.Empty;
			}
		}

        /// <summary>
        /// Chooses background colors in this order. Hot and selected uses Pressed. Hot while
        /// another button is pressed stays Normal, and hot while this one is pressed uses Pressed.
        /// Hot with nothing pressed uses Highlighted, and selected but not hot uses Checked. For
        /// example, n=2, Highlighted=2, Selected=0, Pressed=-1 gives Highlighted, while Pressed=3
        /// leaves button 2 Normal. A pressed More button then overrides all of these.
        /// </summary>
        public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
        {
            C1NavBarTheme curTheme = Owner.Theme;
            // The three flags are computed for the virtual GetButtonBorderColor, whose
            // implementation here ignores them.
            Pen penBorder = new Pen(GetButtonBorderColor(Owner, n == Owner.SelectedButtonIndex, n == Owner.HighlightedButtonIndex, Owner.PressedButtonIndex == n), Owner.Scaler.Border);
            Color c1, c2;
            c1 = Owner.Style.Button.Normal.Background;
            c2 = Owner.Style.Button.Normal.BackgroundGradientEnd;
            ThemeBrushHelper thBrush = curTheme.ButtonNormalBackground;
            if (n == Owner.HighlightedButtonIndex)
            {
                if (n == Owner.SelectedButtonIndex)
                {
                    c1 = Owner.Style.Button.Pressed.Background;
                    c2 = Owner.Style.Button.Pressed.BackgroundGradientEnd;
                    thBrush = curTheme.ButtonPressedBackground;
                }
                else if (Owner.PressedButtonIndex >= 0)
                {
                    if (Owner.PressedButtonIndex == n)
                    {
                        c1 = Owner.Style.Button.Pressed.Background;
                        c2 = Owner.Style.Button.Pressed.BackgroundGradientEnd;
                        thBrush = curTheme.ButtonPressedBackground;
                    }
                }
                else
                {
                    c1 = Owner.Style.Button.Highlighted.Background;
                    c2 = Owner.Style.Button.Highlighted.BackgroundGradientEnd;
                    thBrush = curTheme.ButtonHighlightedBackground;
                }
            }
            else if (n == Owner.SelectedButtonIndex)
            {
                c1 = Owner.Style.Button.Checked.Background;
                c2 = Owner.Style.Button.Checked.BackgroundGradientEnd;
                thBrush = curTheme.ButtonCheckedBackground;
            }

            // Runs after the state checks on purpose, so a pressed More button always paints as
            // pressed whatever its hover or selection state.
            if (n == Owner.MoreButtonIndex && Owner.MoreButtonPressed)
            {
                c1 = Owner.Style.Button.Pressed.Background;
                c2 = Owner.Style.Button.Pressed.BackgroundGradientEnd;
                thBrush = curTheme.ButtonPressedBackground;
            }
            Brush b = null;
            // A theme brush is preferred; the style gradient below is only the fallback when the
            // theme has none or VsdThemes returns null.
            if (thBrush != null && thBrush.ThemeBrush != null)
            {
                b = VsdThemes.GetBrush(thBrush, rect);
            }
            if (b == null)
            {
                LinearGradientBrush br = GetGradientBrush(c1, c2, rect);
                br.WrapMode = WrapMode.TileFlipXY;
                b = br;
            }
            g.FillRectangle(b, rect);
            // Small buttons get no border line at all; only large buttons draw one.
            if (!small)
            {
                if (!FullBorder)
                {
                    // When collapsed horizontally the separating line is vertical on the right
                    // edge; otherwise it runs along the bottom. Both are inset by the border width
                    // so they stay inside rect.
                    if (Owner.CollapsedHorizontal)
                        g.DrawLine(penBorder, rect.Right - Owner.Scaler.Border, rect.Top, rect.Right - Owner.Scaler.Border, rect.Bottom - Owner.Scaler.Border);
                    else
                        g.DrawLine(penBorder, rect.Left, rect.Bottom - Owner.Scaler.Border, rect.Right, rect.Bottom - Owner.Scaler.Border);

                }
                else
                {
                    // DrawRectangle covers one pixel beyond Width and Height, so the rectangle
                    // shrinks by the border width first. With Border=1, a 100x30 rect outlines
                    // pixels 0..99 by 0..29. rect is a struct copy, so the caller's value is
                    // untouched.
                    rect.Width = rect.Width - Owner.Scaler.Border;
                    rect.Height = rect.Height - Owner.Scaler.Border;
                    g.DrawRectangle(penBorder, rect);
                }
            }
        }

		/// <summary>
		/// Fallback gradient for button and grip backgrounds, always top-to-bottom. Being virtual,
		/// a subclass can change the gradient without touching the state logic.
		/// </summary>
		virtual public LinearGradientBrush GetGradientBrush(Color c1, Color c2, Rectangle rect)
		{
			return new LinearGradientBrush( rect, c1, c2, LinearGradientMode.Vertical );
		}

		/// <summary>
		/// Selects between a full rectangle outline and a single edge line in DrawButtonBackground,
		/// and whether DrawDraggerBackground outlines the grip. It returns false here.
		/// </summary>
		virtual public bool FullBorder
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The active, hot and pressed flags are not consulted here; the result is always the panel
		/// border color.
		/// </summary>
		virtual public Color GetButtonBorderColor(C1NavBar owner, bool active, bool hot, bool pressed )
		{
			return owner.Style.Panel.Border.Color;
		}

		/// <summary>
		/// Uses the same state precedence as DrawButtonBackground to pick the text color, except
		/// there is no override for a pressed More button.
		/// </summary>
		public override void DrawButtonText( C1NavBar Owner, Graphics g, Rectangle textRect, int n )
		{
			NavBarStyle style = Owner.Style;
			Color c = style.Button.Normal.ForeColor;
			if ( n == Owner.HighlightedButtonIndex )
			{
				if ( n == Owner.SelectedButtonIndex )
				{
					c = style.Button.Pressed.ForeColor;
				}
				else if ( Owner.PressedButtonIndex >= 0 )
				{
					if ( Owner.PressedButtonIndex == n )
					{
						c = style.Button.Pressed.ForeColor;
					}
				}
				else
				{
					c = style.Button.Highlighted.ForeColor;
				}
			}
			else if ( n == Owner.SelectedButtonIndex )
			{
				c = style.Button.Checked.ForeColor;
			}
			C1NavBarButton button = (C1NavBarButton)Owner.Buttons[n];
			DrawString( Owner, g, button.Text, Owner.Style.Button.Font, c, textRect );
		}

		/// <summary>
		/// The bottom border line is drawn only when the scaled header height is positive. The fill
		/// is skipped when that height is below one border width, so a zero-height header draws
		/// nothing.
		/// </summary>
		public override void DrawHeaderBackground( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			NavBarStyle style = Owner.Style;
			Pen penBorder = new Pen( style.Panel.Border.Color, Owner.Scaler.Border);
			if (Owner.Scaler.StylePanelHeaderHeight > 0)
				g.DrawLine( penBorder, rect.Left, rect.Bottom, rect.Right, rect.Bottom );
			if (Owner.Scaler.StylePanelHeaderHeight < Owner.Scaler.Border)
				return;
			Brush b = null;
			if (curTheme.PanelHeaderBackground != null && curTheme.PanelHeaderBackground.ThemeBrush != null)
			{
				b = VsdThemes.GetBrush( curTheme.PanelHeaderBackground, rect );
			}
			if (b == null)
			{
				b = new LinearGradientBrush(rect, style.Panel.Header.Background, style.Panel.Header.BackgroundGradientEnd, LinearGradientMode.Vertical);
				((LinearGradientBrush)b).WrapMode = WrapMode.TileFlipXY;
			}
			g.FillRectangle( b, rect );
		}

		/// <summary>
		/// Chooses the header caption. With no valid selection it uses the control's Name.
		/// Otherwise it uses the selected button's PanelHeader, or its Text when PanelHeader is
		/// empty. An empty result draws nothing.
		/// </summary>
		public override void DrawHeaderText( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			NavBarStyle style = Owner.Style;
			string text = null;
			if ( Owner.SelectedButtonIndex < 0 || Owner.SelectedButtonIndex >= Owner.Buttons.Count )
			{
				text = Owner.Name;
			}
			else
			{
				C1NavBarButton b = Owner.Buttons[ Owner.SelectedButtonIndex ];
				text = b.PanelHeader;
				if ( text.Length == 0 )
				{
					text = b.Text;
				}
			}
			if ( text.Length > 0 )
			{
				DrawString( Owner, g, text, Owner.Style.Panel.Header.Font, style.Panel.Header.ForeColor, rect );
			}
		}

		/// <summary>
		/// The background appears only while the close button is hot, and pressed colors replace
		/// highlighted ones. The glyph is always drawn.
		/// </summary>
		public override void DrawCloseButton( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			NavBarStyle style = Owner.Style;
			if ( Owner.CloseButtonHot )
			{
				System.Drawing.Color c1 = style.Button.Highlighted.Background;
				System.Drawing.Color c2 = style.Button.Highlighted.BackgroundGradientEnd;
				ThemeBrushHelper thBrush = curTheme.ButtonHighlightedBackground;
				if ( Owner.CloseButtonPressed )
				{
					c1 = style.Button.Pressed.Background;
					c2 = style.Button.Pressed.BackgroundGradientEnd;
					thBrush = curTheme.ButtonPressedBackground;
				}
				Brush b = null;
				if ( thBrush != null && thBrush.ThemeBrush != null )
				{
					b = VsdThemes.GetBrush( thBrush, rect );
				}
				if ( b == null )
				{
					b = new LinearGradientBrush( rect, c1, c2, LinearGradientMode.Vertical );
					( ( LinearGradientBrush )b ).WrapMode = WrapMode.TileFlipXY;
				}
				g.FillRectangle( b, rect );
			}
			// Centers the close image, but Math.Max keeps it from starting left of or above rect
			// when the image is larger. A 12-wide rect at x=10 with a 16-wide image gives
			// 10+(-4)/2=8, which becomes 10.
			int x = Math.Max( rect.X + ( rect.Width - NavBarRenderer.s_imgClose.Width ) / 2, rect.X );
			int y = Math.Max( rect.Y + ( rect.Height - NavBarRenderer.s_imgClose.Height ) / 2, rect.Y );
			DrawImage( Owner, g, NavBarRenderer.s_imgClose, x, y );
		}

		/// <summary>
		/// Same hot/pressed background logic as DrawCloseButton; the glyph itself comes from the
		/// base DrawCollapseImage.
		/// </summary>
		public override void DrawCollapseButton( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			NavBarStyle style = Owner.Style;
			if ( Owner.CollapseButtonHot )
			{
				System.Drawing.Color c1 = style.Button.Highlighted.Background;
				System.Drawing.Color c2 = style.Button.Highlighted.BackgroundGradientEnd;
				ThemeBrushHelper thBrush = curTheme.ButtonHighlightedBackground;
				if ( Owner.CollapseButtonPressed )
				{
					c1 = style.Button.Pressed.Background;
					c2 = style.Button.Pressed.BackgroundGradientEnd;
					thBrush = curTheme.ButtonPressedBackground;
				}
				Brush b = null;
				if ( thBrush != null && thBrush.ThemeBrush != null )
				{
					b = VsdThemes.GetBrush( thBrush, rect );
				}
				if ( b == null )
				{
					b = new LinearGradientBrush( rect, c1, c2, LinearGradientMode.Vertical );
					( ( LinearGradientBrush )b ).WrapMode = WrapMode.TileFlipXY;
				}
				g.FillRectangle( b, rect );
			}
			DrawCollapseImage( Owner, g, rect );
		}
 
		public override void DrawBorder( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			NavBarStyle style = Owner.Style;
			Pen penBorder = new Pen( style.Panel.Border.Color, Owner.Scaler.Border);
			// Width and height shrink by the border width so the outline's right and bottom edges
			// land inside rect.
			g.DrawRectangle( penBorder, rect.X, rect.Y, rect.Width - Owner.Scaler.Border, rect.Height - Owner.Scaler.Border );
		}

		/// <summary>
		/// Fills the grip with the theme brush, or with the overridable GetGradientBrush fallback.
		/// It adds a GripBorderColor outline only when FullBorder is true.
		/// </summary>
		public override void DrawDraggerBackground( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			NavBarStyle style = Owner.Style;
			Brush b = null;
			if ( curTheme.GripBackground != null && curTheme.GripBackground.ThemeBrush != null )
			{
				b = VsdThemes.GetBrush( curTheme.GripBackground, rect );
			}
			if ( b == null )
			{
				LinearGradientBrush br = GetGradientBrush( style.Grip.Background, style.Grip.BackgroundGradientEnd, rect );
				br.WrapMode = WrapMode.TileFlipXY;
				b = br;
			}
			g.FillRectangle( b, rect );
			if ( FullBorder )
			{
				Pen penBorder = new Pen( curTheme.GripBorderColor, Owner.Scaler.Border);
				g.DrawRectangle( penBorder, rect );
			}
		}

		public override void DrawStripPanelBackground( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			NavBarStyle style = Owner.Style;
			Pen penBorder = new Pen( style.Panel.Border.Color, Owner.Scaler.Border);
			// The bottom line sits at rect.Bottom, just outside the area the following fill
			// covers, so drawing order does not hide it.
			g.DrawLine( penBorder, rect.Left, rect.Bottom, rect.Right, rect.Bottom );
			Brush b = null;
			if ( curTheme.ButtonNormalBackground != null && curTheme.ButtonNormalBackground.ThemeBrush != null )
			{
				b = VsdThemes.GetBrush( curTheme.ButtonNormalBackground, rect );
			}
			if ( b == null )
			{
				b = new LinearGradientBrush( rect, style.Button.Normal.Background, style.Button.Normal.BackgroundGradientEnd, LinearGradientMode.Vertical );
				( ( LinearGradientBrush )b).WrapMode = WrapMode.TileFlipXY;
			}
			g.FillRectangle( b, rect );
		}

		public override void DrawSeparator( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			using ( SolidBrush brush = new SolidBrush( Owner.Style.Separator.NormalColor ) )
			{
				g.FillRectangle( brush, rect );
			}
		}

		/// <summary>
		/// Draws a light line at the top edge. Below it comes a header band of
		/// Style.Section.Header.Height, then a border line under the band. With rect.Y=40 and
		/// height 22, the light line is at 40, the fill covers 41..62 and the border line is at 63.
		/// </summary>
		public override void DrawSectionBackground( C1NavBar Owner, System.Windows.Forms.Control section, Graphics g, Rectangle rect )
		{
			NavBarStyle style = Owner.Style;
			Pen penBorder = new Pen( style.Panel.Border.Color, Owner.Scaler.Border);
			int left = rect.X;
			int right = left + rect.Width - Owner.Scaler.Border;
			int top = rect.Y;

			using ( Pen penLight = new Pen( style.Separator.LightColor, Owner.Scaler.Border ) )
			{
				g.DrawLine( penLight, left, top, right, top );
			}
			// Moves down exactly one pixel, independent of Scaler.Border, so the header fill
			// starts right below the light line.
			top++;
			int height = Owner.Style.Section.Header.Height;
			if ( height > 0 )
			{
				rect = new Rectangle( left, top, rect.Width, height );
				Brush b = null;
				C1NavBarTheme curTheme = Owner.Theme;
				if ( curTheme.SectionHeaderBackground != null && curTheme.SectionHeaderBackground.ThemeBrush != null )
				{
					b = VsdThemes.GetBrush( curTheme.SectionHeaderBackground, rect );
				}
				if ( b == null )
				{
					// A section whose BackColor equals its parent's is treated as not customized
					// and gets the style gradient. Otherwise its own BackColor is used as a solid
					// fill.
					if ( section.BackColor == section.Parent.BackColor )
					{
						b = new LinearGradientBrush( rect, style.Section.Header.Background, style.Section.Header.BackgroundGradientEnd, LinearGradientMode.Vertical );
						( ( LinearGradientBrush )b ).WrapMode = WrapMode.TileFlipXY;
					}
					else
					{
						b = new SolidBrush( section.BackColor );
					}
				}
				g.FillRectangle( b, rect );
				top += height;
			}
			// When the header height is zero, top is still just below the light line, so the
			// border line follows it directly.
			g.DrawLine( penBorder, left, top, right, top );
		}

		public override void DrawSectionText( C1NavBar Owner, System.Windows.Forms.Control section, Graphics g, Rectangle rect, string text )
		{
			NavBarStyle style = Owner.Style;
			// A section whose ForeColor matches its parent's gets the style header color; a
			// section with its own ForeColor keeps it.
			Color c = section.ForeColor == section.Parent.ForeColor ? style.Section.Header.ForeColor : section.ForeColor;
			if ( text.Length > 0 )
			{
				// Shifts the text right by the scaled indent and narrows it by the same amount, so
				// the right edge of the text area stays put.
				rect.X += Owner.Scaler.StyleSectionHeaderIndent;
				rect.Width -= Owner.Scaler.StyleSectionHeaderIndent;
				DrawString( Owner, g, text, Owner.Style.Section.Header.Font, c, rect );
			}
		}
	} 
}
