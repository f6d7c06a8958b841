/*
 * Paints a topic bar from the colors, brushes and glyphs of one theme descriptor, which the
 * constructor stores and every theme-dependent method reads. Text and plain fills use the color
 * the caller passes in. Page title backgrounds take the theme path only when the style flag is
 * set: a brush looked up by page state, then a rounded border. Expand and collapse indicators use
 * theme glyphs when the theme supplies them and the shared system arrows otherwise.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;

namespace C1.Win.Command
{
	internal class TopicBarRendererThemed : TopicBarRendererOffice2010
	{
		private C1TopicBar.ThemeDescriptor _theme;

		internal TopicBarRendererThemed(C1TopicBar.ThemeDescriptor theme)
		{
			this._theme = theme;
		}

		public override bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
		{
			Brush brush = new SolidBrush(_theme.BackColor);
			g.FillRectangle(brush, r);
			return true;
		}
		public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool hover, bool enabled)
		{
			using (Brush brush = new SolidBrush(color))
			{
				g.DrawString(text, font, brush, r, sf);
			}
		}
		public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool special, bool hover)
		{
			using (Brush brush = new SolidBrush(color))
			{
				g.DrawString(text, font, brush, r, sf);
			}
		}
		public override void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color)
		{
			Brush brush = new SolidBrush(color);
			// Shrinks the fill by one pixel on each side, so a 100x40 rectangle at (0,0) is filled
			// as 98x38 at (1,1).
			r.Inflate(-1, -1);
			g.FillRectangle(brush, r);
		}
		public override void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color)
		{
			float f = 1f;
			Pen p = new Pen(color, f);
			Office2007DrawUtil.DrawRoundRectBorder(g, r, p, color, true); 
		}
		public override void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color)
		{
			if (style)
			{
				VsdOffice2007 s = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
				// The state string built from the special, hot and pressed flags selects the brush
				// helper. A missing entry or a null brush skips the fill, but the border is still
				// drawn.
				string state = _theme.PageStateFromBool(special, hot, pressed);
				C1.Win.Themes.Shared.ThemeBrushHelper th = _theme.BrushHelpers[state] as C1.Win.Themes.Shared.ThemeBrushHelper;
				if ((null != th) && th.ThemeBrush != null)
				{
					r.Inflate(-1, -1);
					Brush brush = VsdThemes.GetBrush(th, r);
					g.FillRectangle(brush, r);
					// Restores the full bounds, so the border traces the whole title and not the
					// inset fill.
					r.Inflate(1, 1);
				}
				Color c1 = (special) ? _theme.PageSpecialBorderColor : _theme.PageDefaultBorderColor;
				Office2007DrawUtil.DrawRoundRectBorder(g, r, s.CreatePen(c1), c1, true); 
			}
			else
			{
				using (Brush brush = new SolidBrush(color))
				{
					g.FillRectangle(brush, r);
				}
			}
		}
		public override void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hot, bool style, Color color)
		{
			// Builds a 16x16 box offset equally from the left and the top; for a height of 24 the
			// offset is (24-16)/2 = 4.
			Rectangle r1 = new Rectangle(r.Left  + ((r.Height - 16) / 2), r.Top + (r.Height - 16) / 2, 16, 16);

			if (collapsed)
			{
				if (_theme.CollapseGlyph != null)
					_theme.CollapseGlyph.Draw(g, color, r1); 
				else
					TopicBarRendererOffice2007.s_sysImages.DrawDownArrow(g, color, r1); 
			}
			else 
			{
				if (_theme.ExpandGlyph != null)
					_theme.ExpandGlyph.Draw(g, color, r1);
				else
					TopicBarRendererOffice2007.s_sysImages.DrawUpArrow(g, color, r1);
			}
		}
	}
}
