/*
 * Draws the title bars and toolbar scroll arrows of an outlook-style bar. Each subclass overrides
 * the same OutBarRenderer hooks for one look and feel. Classic and OfficeXP draw 3D borders.
 * WindowsXP maps state onto a themed push-button part through an XPTheme it creates and disposes.
 * Office2003 and Office2007 fill gradients from the bar's style descriptor, then draw borders
 * trimmed or grown so they meet the client area's edges and neighbouring titles; Office2010
 * inherits all Office2007 drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Util;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A pressed title gets a sunken outer border and any other title a raised inner one; the hot
	/// state is not used.
	/// </summary>
	internal class OutBarRendererClassic : OutBarRenderer
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Classic; }
		}

		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			if (bar.IsPressed(page))
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
			}
			else
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
			}
		}

		public override void DrawToolbarScrollArrow(C1OutBar bar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot)
		{
			if (pressed)
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
				// After the sunken border is drawn, the arrow shifts one pixel right and down so
				// it looks pushed in.
				r.Offset(1, 1);
			}
			else
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
			}
			// A disabled arrow uses the system gray text color instead of the bar's fore color.
			Color c = enabled ? bar.ForeColor : SystemColors.GrayText;
			if (up)
			{
				SysImages.DrawUpArrow(g, c, r);
			}
			else
			{
				SysImages.DrawDownArrow(g, c, r);
			}
		}	
	}

	/// <summary>
	/// Draws exactly as the Classic renderer and differs only in the LookAndFeel it reports.
	/// </summary>
	internal class OutBarRendererOfficeXP : OutBarRenderer
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.OfficeXP; }
		}

		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			if (bar.IsPressed(page))
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
			}
			else
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
			}
		}

		public override void DrawToolbarScrollArrow(C1OutBar bar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot)
		{
			if (pressed)
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
				r.Offset(1, 1);
			}
			else
			{
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
			}
			Color c = enabled ? bar.ForeColor : SystemColors.GrayText;
			if (up)
				SysImages.DrawUpArrow(g, c, r);
			else
				SysImages.DrawDownArrow(g, c, r);
		}
	}

	internal class OutBarRendererWindowsXP : OutBarRenderer
	{
		public OutBarRendererWindowsXP() : base() { }

		/// <summary>
		/// Disposes the XPTheme this renderer created in its field initializer.
		/// </summary>
		public override void Dispose()
		{
			((IDisposable)_theme).Dispose();
		}

		XPTheme _theme = new XPTheme();

		/// <summary>
		/// Reads the static XPTheme.Available, so the answer does not depend on this instance's
		/// theme.
		/// </summary>
		public bool Available
		{
			get { return XPTheme.Available; }
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.WindowsXP; }
		}

		public override bool DependsOnThemes()
		{
			return true;
		}
        
		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			// A disabled page stays PBS_DISABLED whether or not it is pressed or hot; enabled
			// pages that are neither pressed nor hot use PBS_NORMAL.
			PUSHBUTTON state = PUSHBUTTON.PBS_DISABLED;
			if (page.Enabled)
			{
				if (bar.IsPressed(page))
				{
					state = PUSHBUTTON.PBS_PRESSED;
				}
				else if (bar.IsHot(page))
				{
					state = PUSHBUTTON.PBS_HOT;
				}
				else
				{
					state = PUSHBUTTON.PBS_NORMAL;
				}
			}
			// Every state draws the same button part; only the state index changes.
			_theme.DrawPartState(g, r, (int)(BP.BP_PUSHBUTTON), (int)state, CLASSES.BUTTON);
		}

		public override void DrawToolbarScrollArrow(C1OutBar bar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot)
		{
			// Same precedence as the title, but taken from the parameters: enabled=true,
			// pressed=false, hot=true gives PBS_HOT.
			PUSHBUTTON state = PUSHBUTTON.PBS_DISABLED;
			if (enabled)
			{
				if (pressed)
				{
					state = PUSHBUTTON.PBS_PRESSED;
				}
				else if (hot)
				{
					state = PUSHBUTTON.PBS_HOT;
				}
				else
				{
					state = PUSHBUTTON.PBS_NORMAL;
				}
			}

			_theme.DrawPartState(g, r, (int)(BP.BP_PUSHBUTTON), (int)state, CLASSES.BUTTON);

			// The arrow is drawn over the themed button with no one-pixel offset when pressed,
			// unlike the Classic and OfficeXP renderers.
			Color c = enabled ? bar.ForeColor : SystemColors.GrayText;
			if (up)
				SysImages.DrawUpArrow(g, c, r);
			else
				SysImages.DrawDownArrow(g, c, r);
		}
	}

	internal class OutBarRendererOffice2003 : OutBarRenderer
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2003; }
		}

		public override bool DependsOnThemes()
		{
			return true;
		}

		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			// Pressed titles use the pressed gradient and hot titles the selected gradient; all
			// others use the toolstrip gradient. The page's Enabled flag does not affect the fill.
			VsdOffice2003 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2003;

			Brush b;
			if (bar.IsPressed(page))
			{
				b = vsd.CreateForeBrush(vsd.ButtonPressedGradientBegin, vsd.ButtonPressedGradientEnd, r, false);
			}
			else if (bar.IsHot(page))
			{
				b = vsd.CreateForeBrush(vsd.ButtonSelectedGradientBegin, vsd.ButtonSelectedGradientEnd, r, false);
			}
			else
			{
				b = vsd.CreateBrush(vsd.ToolStripGradientBegin, vsd.ToolStripGradientEnd, r, false);
			}
			g.FillRectangle(b, r);

			// DrawRectangle covers Width+1 by Height+1 pixels, so edges flush with the client area
			// shrink by one: r=(0,0,100,20) with client right 100 becomes width 99, and the border
			// ends at x=99.
			if (r.Right == bar.ClientRectangle.Right)
			{
				r.Width -= 1;
			}
			// The selected page's title always loses its bottom row, even when it is not at the
			// client bottom.
			if (page == bar.SelectedPage || r.Bottom == bar.ClientRectangle.Bottom)
			{
				r.Height -= 1;
			}
			g.DrawRectangle(vsd.CreatePen(vsd.MenuItemBorder), r);
		}
		public override void DrawTitleText(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			// Text goes into page.TextRect rather than r; an empty text rect means nothing is
			// drawn.
			Rectangle textRect = page.TextRect;
			if(textRect.IsEmpty)
				return;

			if (page.Enabled)
			{
				// Enabled titles that are pressed or hot use TitleHiBrush; other enabled titles
				// use TitleBrush.
				if (bar.IsPressed(page) || bar.IsHot(page))
					g.DrawString(page.Text, bar.Font, bar.TitleHiBrush, textRect, bar.CaptionFormat);
				else
					g.DrawString(page.Text, bar.Font, bar.TitleBrush, textRect, bar.CaptionFormat);
			}
			else
			{
				ControlPaint.DrawStringDisabled(g, page.Text, bar.Font, bar.BackColor, textRect, bar.CaptionFormat);
			}
		}
		public override void DrawTitleImage(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
        {
			Rectangle imgRect = page.ImgRect;
			if(imgRect.IsEmpty)
				return;

			// The image list's transparent color is passed only when the image comes from an index
			// into the bar's ImageList. PrepareImage can change imgRect through ref, so imgRect is
			// checked for emptiness again afterwards.
			Color okColor = page.ImageIndex >= 0 && bar.ImageList != null ? bar.ImageList.TransparentColor : Color.Empty;
			Image img = VisualStyleRenderer.PrepareImage(page.Image, okColor, ref imgRect);
			if(img != null && !imgRect.IsEmpty)
				g.DrawImage(img, imgRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
        }
		public override void DrawToolbarScrollArrow(C1OutBar bar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot)
        {
			VsdOffice2003 d = GetStyleDescriptorAndCheck(bar) as VsdOffice2003;
			Brush b = null;
			if (pressed)
			{
				b = d.CreateForeBrush(d.ButtonPressedGradientBegin, d.ButtonPressedGradientEnd, r, false);
			}
			else if (hot)
			{
				b = d.CreateForeBrush(d.ButtonSelectedGradientBegin, d.ButtonSelectedGradientEnd, r, false);
			}
			else
			{
				b = d.CreateBrush(d.ToolStripGradientBegin, d.ToolStripGradientEnd, r, false);
			}
			g.FillRectangle(b, r);

			Color c = enabled ? bar.ForeColor : SystemColors.GrayText;
			if (up)
				SysImages.DrawUpArrow(g, c, r);
			else
				SysImages.DrawDownArrow(g, c, r);

			// The arrow border shrinks like the title border. The bottom also shrinks when it
			// lines up with the selected page's title bottom.
			if (r.Right == bar.ClientRectangle.Right)
			{
				r.Width -= 1;
			}
			if (r.Bottom == bar.SelectedPage.TitleRect.Bottom || r.Bottom == bar.ClientRectangle.Bottom)
			{
				r.Height -= 1;
			}
			g.DrawRectangle(d.CreatePen(d.MenuItemBorder), r);
		}
	}

	/// <summary>
	/// Reuses all Office2007 drawing and changes only the reported LookAndFeel.
	/// </summary>
	internal class OutBarRendererOffice2010 : OutBarRendererOffice2007
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2010; }
		}
	}

	internal class OutBarRendererOffice2007 : OutBarRenderer
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2007; }
		}

		public override bool DependsOnThemes()
		{
			return false;
		}

		/// <summary>
		/// Disabled outranks everything, then pressed, then hot: enabled=false, pressed=true gives
		/// TS_DISABLED, and enabled with neither flag stays TS_NORMAL.
		/// </summary>
		private TOOLBAR GetBtnState(bool enabled, bool pressed, bool hot)
		{
			TOOLBAR state = TOOLBAR.TS_NORMAL;
			if (enabled)
			{
				if (pressed)
				{
					state = TOOLBAR.TS_PRESSED;
				}
				else if (hot)
				{
					state = TOOLBAR.TS_HOT;
				}
			}
			else
			{
				state = TOOLBAR.TS_DISABLED;
			}
			return state;
		}
        
		public override void DrawTitleBackground(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			VsdOffice2007.BtnColors state = vsd.GetBtnColors(GetBtnState(page.Enabled, bar.IsPressed(page), bar.IsHot(page)));
			// Without themes, the title gets a gradient fill, an inner border without a top edge
			// and a rounded navbar border. With themes, DrawThemedBox draws the whole box.
			if (!vsd.Themed)
			{
				// The brush is built from r before the height change below, so the gradient spans
				// the original height.
				Brush b = vsd.CreateTopDownBrush(state, r, false);
				// A title that is not selected and not at the client bottom grows one pixel, so
				// its fill and borders overlap the row below.
				if (page != bar.SelectedPage)
				{
					if (r.Bottom != bar.ClientRectangle.Bottom)
						r.Height += 1;
				}
				Rectangle rborder = r;
				g.FillRectangle(b, rborder);

				// The inner border is skipped for VsdThemes descriptors; the navbar border is
				// still drawn.
				if (!(vsd is VsdThemes))
					Office2007DrawUtil.DrawNoTopBorder(g, r, vsd.CreatePen(state.InnerBorder));

				// draw border for navbar
				Color outBorder = vsd.NavBarColor.BorderColor;
				Office2007DrawUtil.DrawRoundRectBorder(g, r, vsd.CreatePen(outBorder), outBorder, true);
			}
			else
			{
				Rectangle fillRect = r;
				// Only the gradient brush uses the rectangle moved up one pixel; the box itself is
				// drawn at r.
				fillRect.Offset(0, -1);
				Brush fill = vsd.CreateTopDownBrush(state, fillRect, false);
				VsdOffice2007.BtnColors.ThemedBorder border = new VsdOffice2007.BtnColors.ThemedBorder();
				border.Color = vsd.NavBarColor.BorderColor;
				// The border is 0 thick when the navbar border color is empty or transparent,
				// otherwise 1.
				border.Thickness = new Padding(border.Color.IsEmpty || border.Color == Color.Transparent ? 0 : 1);
				CommandBarRenderer.DrawThemedBox(g, r, fill, border, vsd.BarColors.ThemedCorners);
			}
		}

		public override void DrawTitleText(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			Rectangle textRect = page.TextRect;
			if (textRect.IsEmpty)
				return;

			VsdOffice2007 d = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			// The text color comes from the same button state as the background, so pressed, hot
			// and disabled titles match their fill.
			VsdOffice2007.BtnColors state = d.GetBtnColors(GetBtnState(page.Enabled, bar.IsPressed(page), bar.IsHot(page)));
			Brush b = d.CreateForeBrush(state.Text);
			// Embossed disabled text is used only without themes. Themed disabled titles draw in
			// the disabled state's Text color.
			if (!page.Enabled && !d.Themed)
			{
				ControlPaint.DrawStringDisabled(g, page.Text, bar.Font, bar.BackColor, textRect, bar.CaptionFormat);
			}
			else
			{
				g.DrawString(page.Text, bar.Font, b, textRect, bar.CaptionFormat);
			}
		}

		public override void DrawTitleImage(C1OutBar bar, C1OutPage page, Graphics g, Rectangle r)
		{
			Rectangle imgRect = page.ImgRect;
			if (imgRect.IsEmpty)
				return;

			Color okColor = page.ImageIndex >= 0 && bar.ImageList != null ? bar.ImageList.TransparentColor : Color.Empty;
			Image img = VisualStyleRenderer.PrepareImage(page.Image, okColor, ref imgRect);
			if (img != null && !imgRect.IsEmpty)
			{
				g.DrawImage(img, imgRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
			}
		}

		public override void DrawToolbarScrollArrow(C1OutBar bar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot)
		{
			VsdOffice2007 d = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			// Arrow state follows the parameters through GetBtnState, with the same precedence as
			// the titles.
			VsdOffice2007.BtnColors state = d.GetBtnColors(GetBtnState(enabled, pressed, hot));
			Brush b = d.CreateTopDownBrush(state, r, false);
			g.FillRectangle(b, r);

			Color c = enabled ? bar.ForeColor : SystemColors.GrayText;
			if (up)
				SysImages.DrawUpArrow(g, c, r);
			else
				SysImages.DrawDownArrow(g, c, r);

			// The arrow rectangle grows one pixel before its border is drawn, unless its bottom
			// matches the selected page's title bottom or the client bottom. This mirrors the
			// title's growth toward the row below.
			if (r.Bottom != bar.SelectedPage.TitleRect.Bottom)
			{
				if (r.Bottom != bar.ClientRectangle.Bottom)
					r.Height += 1;
			}
			Color outBorder = d.NavBarColor.BorderColor;
			Office2007DrawUtil.DrawRoundRectBorder(g, r, d.CreatePen(outBorder), outBorder, true);

		}
	}
}
