/*
 * Renders the C1NavBar mostly through part-and-state calls on one XPTheme instance owned by the
 * renderer and released in Dispose. For each button it first derives a state from the owner's
 * highlighted, selected and pressed indexes. Large buttons use BUTTON parts and small buttons use
 * TOOLBAR parts drawn over a STATUS background. Parts drawn without XPTheme (close and collapse
 * buttons, border, separator) take colors from Owner.Theme and Owner.Style.
 */
using System;
using System.Drawing;
using C1.Win.CalviNix;
using System.Drawing.Drawing2D;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class NavBarRendererWindowsXP : NavBarRenderer
	{
		public NavBarRendererWindowsXP( VisualStyle style ) : base( style )
		{
		}

		/// <summary>
		/// Has an empty body, so calling it with a new style changes nothing in this renderer.
		/// </summary>
		public override void ResetTheme( VisualStyle style )
		{
		}

		public override void Dispose()
		{
			((IDisposable)_xptheme).Dispose();
			base.Dispose();
		}

		public bool Available
		{
			get
			{
				// Reports the static XPTheme.Available flag, not anything about this instance's
				// _xptheme.
				return XPTheme.Available;
			}
		}


		public override bool DependsOnThemes()
		{
			return true;
		}

		/// <summary>
		/// Created with the renderer and shared by every drawing method; Dispose releases it before
		/// the base dispose.
		/// </summary>
		XPTheme _xptheme = new XPTheme();

		/// <summary>
		/// A hot More button is TS_HOT only while nothing is pressed. If some button is pressed, it
		/// is TS_PRESSED only when that button is the More button, otherwise it stays TS_NORMAL.
		/// </summary>
		public override void DrawMoreButtonBackground( C1NavBar Owner, System.Drawing.Graphics g, System.Drawing.Rectangle rect )
		{
			TOOLBAR state = TOOLBAR.TS_NORMAL;
			if ( Owner.HighlightedButtonIndex == Owner.MoreButtonIndex )
			{
				if ( Owner.PressedButtonIndex >= 0 )
				{
					if ( Owner.PressedButtonIndex == Owner.MoreButtonIndex )
					{
						state = TOOLBAR.TS_PRESSED;
					}
				}
				else
				{
					state = TOOLBAR.TS_HOT;
				}
			}
			// The STATUS part is painted first as the backdrop; the TOOLBAR part drawn second
			// overlays it.
			_xptheme.DrawPartState( g, rect, 0, 0, CLASSES.STATUS );
			_xptheme.DrawPartState( g, rect, 2, (int)state, CLASSES.TOOLBAR );
		}

		public override void DrawButtonBackground(C1NavBar Owner,Graphics g, Rectangle rect, int n, bool small)
		{
			// Large buttons map to PUSHBUTTON states. Hot and selected gives DEFAULTED, hot and
			// pressed gives PRESSED, and hot with nothing pressed gives HOT. Selected but not hot
			// gives NORMAL, and any other button keeps PBS_DISABLED.
			if (!small)
			{
				PUSHBUTTON state = PUSHBUTTON.PBS_DISABLED;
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
				// Small buttons map to TOOLBAR states with the same precedence. Hot and selected
				// gives HOTCHECKED, and selected but not hot gives CHECKED.
				TOOLBAR state = TOOLBAR.TS_NORMAL;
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
				_xptheme.DrawPartState( g, rect, 0, 0, CLASSES.STATUS );
				_xptheme.DrawPartState(g, rect, 2, (int)state, CLASSES.TOOLBAR);
			}
		}

		public override Color GetBorderColor(C1NavBar Owner)
		{
			return Owner.Theme.BorderColor;
		}

		/// <summary>
		/// The four button states all share the theme's normal text color; only section and panel
		/// headers get their own colors.
		/// </summary>
		public override Color GetButtonForeColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			C1NavBarTheme curTheme = Owner.Theme;
			switch (state)
			{
				case NavBarBaseStyle.ButtonState.Normal:
				case NavBarBaseStyle.ButtonState.Checked:
				case NavBarBaseStyle.ButtonState.Highlighted:
				case NavBarBaseStyle.ButtonState.Pressed:
					return curTheme.ButtonNormalForeColor;
				case NavBarBaseStyle.ButtonState.SectionHeader:
					return curTheme.SectionHeaderForeColor;
				case NavBarBaseStyle.ButtonState.PanelHeader:
					return curTheme.PanelHeaderForeColor;
				default:
					return System.Drawing.Color.Empty;
			}
		}

		public override Color GetSeparatorNormalColor(C1NavBar Owner)
		{
			return Owner.Theme.SeparatorNormalColor;
		}

		/// <summary>
		/// Both background color getters return Color.Empty, since button backgrounds here come
		/// from theme parts instead of colors.
		/// </summary>
		public override Color GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public override Color GetButtonBackgroundGradientEnd(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
		{
			return Color.Empty;
		}

		public override void DrawButtonText( C1NavBar Owner, Graphics g, Rectangle textRect, int n )
		{
			NavBarStyle style = Owner.Style;
			C1NavBarButton button = (C1NavBarButton)Owner.Buttons[n];
			if ( button.Text.Length > 0 )
			{
				// The state index into style.Button.Buttons comes from
				// NavBarRendererOffice2007.GetBtnState, so text color follows that method's state
				// rules. Empty button text is skipped.
				TOOLBAR state = NavBarRendererOffice2007.GetBtnState( Owner, n );
				DrawString( Owner, g, button.Text, Owner.Style.Button.Font, style.Button.Buttons[ state ].ForeColor, textRect );
			}
		}

		public override void DrawHeaderBackground( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			// Uses the unscaled style header height; any height below 1 skips the header
			// background entirely.
			if (Owner.Style.Panel.Header.Height < 1)
				return;
			_xptheme.DrawPartState( g, rect, 2, 1, CLASSES.WINDOW );
		}

		/// <summary>
		/// The caption falls back from the selected button's PanelHeader to its Text, and to the
		/// control's Name when no valid button is selected.
		/// </summary>
		public override void DrawHeaderText(C1NavBar Owner, Graphics g, Rectangle rect )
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
		/// Uses theme gradient colors directly, with pressed overriding highlighted, and disposes
		/// the brush after the fill. The image is centered but never starts before rect's origin.
		/// </summary>
		public override void DrawCloseButton( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			if ( Owner.CloseButtonHot )
			{
				System.Drawing.Color c1 = curTheme.ButtonHighlightedGradientBegin;
				System.Drawing.Color c2 = curTheme.ButtonHighlightedGradientEnd;
				if ( Owner.CloseButtonPressed )
				{
					c1 = curTheme.ButtonPressedGradientBegin;
					c2 = curTheme.ButtonPressedGradientEnd;
				}
				LinearGradientBrush br = new LinearGradientBrush( rect, c1, c2, LinearGradientMode.Vertical );
				br.WrapMode = WrapMode.TileFlipXY;
				g.FillRectangle( br, rect );
				br.Dispose();
			}
			int x = Math.Max( rect.X + ( rect.Width - NavBarRenderer.s_imgClose.Width ) / 2, rect.X );
			int y = Math.Max( rect.Y + ( rect.Height - NavBarRenderer.s_imgClose.Height ) / 2, rect.Y );
			DrawImage( Owner, g, NavBarRenderer.s_imgClose, x, y );
		}

		public override void DrawCollapseButton( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			if ( Owner.CollapseButtonHot )
			{
				System.Drawing.Color c1 = curTheme.ButtonHighlightedGradientBegin;
				System.Drawing.Color c2 = curTheme.ButtonHighlightedGradientEnd;
				if ( Owner.CollapseButtonPressed )
				{
					c1 = curTheme.ButtonPressedGradientBegin;
					c2 = curTheme.ButtonPressedGradientEnd;
				}
				LinearGradientBrush br = new LinearGradientBrush( rect, c1, c2, LinearGradientMode.Vertical );
				br.WrapMode = WrapMode.TileFlipXY;
				g.FillRectangle( br, rect );
				br.Dispose();
			}
			DrawCollapseImage( Owner, g, rect );
		}
 
		public override void DrawBorder( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			NavBarStyle style = Owner.Style;
			Pen penBorder = new Pen( style.Panel.Border.Color, Owner.Scaler.Border);
			// Fills the whole area with the control's BackColor before outlining it, so the
			// outline sits on a fresh background.
			using ( SolidBrush brush = new SolidBrush( Owner.BackColor ) )
			{
				g.FillRectangle( brush, rect );
			}
			g.DrawRectangle( penBorder, rect.X, rect.Y, rect.Width - Owner.Scaler.Border, rect.Height - Owner.Scaler.Border );
		}

		public override void DrawDraggerBackground( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			_xptheme.DrawPartState( g, rect, 0, 0, CLASSES.STATUS );
		}

		public override void DrawStripPanelBackground( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			_xptheme.DrawPartState( g, rect, 0, 0, CLASSES.STATUS );
		}

		public override void DrawSeparator( C1NavBar Owner, Graphics g, Rectangle rect )
		{
			using ( SolidBrush brush = new SolidBrush( Owner.Style.Separator.NormalColor ) )
			{
				g.FillRectangle( brush, rect );
			}
		}

		/// <summary>
		/// A section whose BackColor matches its parent's gets a themed header one pixel taller
		/// than the scaled height. With height 20 at Y=0, the part covers rows 0..20 and the border
		/// line is at 21. A custom BackColor instead fills all of rect, and the line stays at
		/// rect's top.
		/// </summary>
		public override void DrawSectionBackground( C1NavBar Owner, System.Windows.Forms.Control section, Graphics g, Rectangle rect )
		{
			NavBarStyle style = Owner.Style;
			Pen penBorder = new Pen( style.Panel.Border.Color, Owner.Scaler.Border);
			int left = rect.X;
			int right = left + rect.Width - Owner.Scaler.Border;
			int top = rect.Y;
			int height = Owner.Scaler.StyleSectionHeaderHeight;
			if ( section.BackColor == section.Parent.BackColor )
			{
				if ( height > 0 )
				{
					height++;
					rect = new Rectangle( left, top, rect.Width, height );
					_xptheme.DrawPartState( g, rect, 5, 0, CLASSES.EXPLORERBAR );
					top += height;
				}
			}
			else
			{
				using ( Brush br = new SolidBrush( section.BackColor ) )
				{
					g.FillRectangle( br, rect );
				}
			}

			g.DrawLine( penBorder, left, top, right, top );
			penBorder.Dispose();
		}

		public override void DrawSectionText( C1NavBar Owner, System.Windows.Forms.Control section, Graphics g, Rectangle rect, string text )
		{
			C1NavBarTheme curTheme = Owner.Theme;
			// The theme's section header color is used unless the section has its own ForeColor
			// differing from its parent's.
			Color c = section.ForeColor == section.Parent.ForeColor ? curTheme.SectionHeaderForeColor : section.ForeColor;
			if ( text.Length > 0 )
			{
				rect.X += Owner.Scaler.StyleSectionHeaderIndent;
				rect.Width -= Owner.Scaler.StyleSectionHeaderIndent;
				DrawString( Owner, g, text, Owner.Style.Section.Header.Font, c, rect );
			}
		}
	} 
}
