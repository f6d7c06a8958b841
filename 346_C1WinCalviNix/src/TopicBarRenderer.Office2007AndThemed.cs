/*
 * Two topic-bar renderers are defined here. TopicBarRendererOffice2007 draws with the
 * VsdOffice2007 descriptor that GetStyleDescriptorAndCheck returns for the bar on each call. It
 * maps a page title's special, hot and pressed flags to a toolbar state that selects gradient
 * button colors. TopicBarRendererThemed keeps the ThemeDescriptor passed to its constructor and
 * paints flat theme colors, state-keyed theme brushes and optional theme glyphs, falling back to
 * the shared arrow images. Both renderers fill page titles and bodies one pixel inside their
 * rectangle and outline them with rounded borders.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using C1.Win.Localization;
	using C1.Win.CalviNix.ThemedDraw;
	using DRAW = C1.Win.CalviNix.ThemedDraw;
	using PBAR = C1.Util.Win;

	#region TopicBarRendererOffice2007...
	internal class TopicBarRendererOffice2007 : TopicBarRenderer
	{
		/// <summary>
		/// Static, so one instance serves every renderer; it supplies the fallback up and down
		/// arrows for DrawPageIndicator in both classes.
		/// </summary>
		protected static SysImages s_sysImages = new SysImages();

		public TopicBarRendererOffice2007()
			: base()
		{
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2007;
			}
		}

		/// <summary>
		/// Checks run in order: pressed wins, then special without hot gives TS_CHECKED, then hot
		/// picks TS_HOTCHECKED or TS_HOT. For example, special=true, hot=true, pressed=false gives
		/// TS_HOTCHECKED, and all false stays TS_NORMAL.
		/// </summary>
		private static Util.Win.TOOLBAR GetBtnState(bool special, bool hot, bool pressed)
		{
			Util.Win.TOOLBAR TOOLBAR = Util.Win.TOOLBAR.TS_NORMAL;
			// pressed has higher priority!

			if (pressed)
				TOOLBAR = Util.Win.TOOLBAR.TS_PRESSED;
			else if ((special) && (!hot))
				TOOLBAR = Util.Win.TOOLBAR.TS_CHECKED;
			else if (hot)
				TOOLBAR = (special) ? Util.Win.TOOLBAR.TS_HOTCHECKED : Util.Win.TOOLBAR.TS_HOT;

			return TOOLBAR;
		}

		public override bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
		{
			// With a background image set, this renderer paints nothing and reports false.
			if (bar.BackgroundImage != null)
				return false;
			
			VsdOffice2007 desc = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

			Brush brush;

			// The main-area menu color is used only when BackColor equals both the descriptor's
			// back color and Control.DefaultBackColor; any other BackColor is painted as set.
			if ((!bar.BackColor.Equals(desc.BackColor)) || (!bar.BackColor.Equals(Control.DefaultBackColor)))
				brush = desc.CreateBrush(bar.BackColor);
			else
				brush = desc.CreateBrush(desc.MenuColor.MainArea);

			g.FillRectangle(brush, r);

			return true;

		}

		public override void DrawPageTitleText(C1TopicBar bar,
			Graphics g, Rectangle r, string text, Font font, Color color,
			StringFormat sf, bool special, bool hover)
		{
			VsdOffice2007 desc = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

			Brush brush = desc.CreateForeBrush(color);
			g.DrawString(text, font, brush, r, sf);
		}

		public override void DrawLinkText(C1TopicBar bar,
			Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, 
			bool hover, bool enabled)
		{
			using (Brush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, r, sf);
		}

		public override void DrawPageTitleBackground(C1TopicBar bar,
			Graphics g, Rectangle r, bool special, bool hot, bool pressed, 
			bool style, Color color)
		{
			if (style)
			{
				VsdOffice2007 desc = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

				// The button colors for the state feed a top-down gradient brush sized to the full
				// title rectangle.
				VsdOffice2007.BtnColors bc = desc.GetBtnColors(GetBtnState(special, hot, pressed));
				Brush brush = desc.CreateTopDownBrush(bc, r, false);

				// Shrinking by one pixel keeps the fill and the inner border inside the outer
				// rounded border drawn next; r is a copied struct, so the caller's rectangle is
				// unchanged.
				r.Inflate(-1, -1);
				g.FillRectangle(brush, r);

				Office2007DrawUtil.DrawNoTopBorder(g, r, desc.CreatePen(bc.InnerBorder));

				Color bckClr = desc.NavBarColor.BorderColor;

				// Restores the full rectangle so the rounded outer border in the navigation-bar
				// border color lies on its edge.
				r.Inflate(1, 1);
				Office2007DrawUtil.DrawRoundRectBorder(g, r, desc.CreatePen(bckClr), bckClr, true);
			}
			else
				using (Brush brush = new SolidBrush(color))
					g.FillRectangle(brush, r);
		}

		public override void DrawPageBodyBackground(C1TopicBar bar,
			Graphics g, Rectangle r, Rectangle clip, bool special, 
			bool style, Color color)
		{
			VsdOffice2007 desc = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

			Brush brush = desc.CreateForeBrush(color);
			r.Inflate(-1, -1);
			g.FillRectangle(brush, r);
		}

		public override void DrawPageBorder(C1TopicBar bar,
			Graphics g, Rectangle r, bool special, bool style, Color color)
		{
			VsdOffice2007 desc = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
			Office2007DrawUtil.DrawRoundRectBorder(g, r, desc.CreatePen(color), color, true);
		}

		public override void DrawPageIndicator(C1TopicBar bar,
			Graphics g, Rectangle r, bool special, bool collapsed, bool hover,
			bool style, Color color)
		{
			// Centers a 16x16 glyph vertically and insets it from the left by the same margin; a
			// 24-pixel-high title at Left 10, Top 5 gives a glyph at (14, 9). Heights under 16
			// give a negative offset.
			Rectangle rx = new Rectangle(
				r.Left + (r.Height - 16) / 2,
				r.Top + (r.Height - 16) / 2,
				16, 16);

			if (collapsed)
				s_sysImages.DrawDownArrow(g, color, rx);
			else
				s_sysImages.DrawUpArrow(g, color, rx);
		}
	}
	#endregion

	#region TopicBarRendererThemed...
	/// <summary>
	/// Theme colors replace the descriptor's colors here, but GetStyleDescriptorAndCheck is still
	/// used to create the title border pen.
	/// </summary>
	internal class TopicBarRendererThemed : TopicBarRendererOffice2010
	{
		private C1TopicBar.ThemeDescriptor _theme;

		// ctor
		//
		internal TopicBarRendererThemed(C1TopicBar.ThemeDescriptor theme)
		{
			_theme = theme;
		}

		/// <summary>
		/// Always fills with the theme back color, ignoring the bar's BackColor and
		/// BackgroundImage, and always returns true.
		/// </summary>
		public override bool DrawControlBackground(C1TopicBar bar, 
			Graphics g, Rectangle r)
		{
			// draw background color using theme back color
			// 
			Brush brush = new SolidBrush(_theme.BackColor);
			g.FillRectangle(brush, r);

			return true;
		}

		public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r,
			string text, Font font, Color color, StringFormat sf, bool hover, bool enabled)
		{
			using (Brush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, r, sf);
		}

		public override void DrawPageTitleText(C1TopicBar bar, 
			Graphics g, Rectangle r, string text, Font font, Color color, 
			StringFormat sf, bool special, bool hover)
		{
			using (Brush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, r, sf);
		}

		public override void DrawPageBodyBackground(C1TopicBar bar, 
			Graphics g, Rectangle r, Rectangle clip, bool special, 
			bool style, Color color)
		{
			Brush brush = new SolidBrush(color);
			// Leaves the one-pixel edge of r unfilled for the page border.
			r.Inflate(-1, -1);
			g.FillRectangle(brush, r);
		}

		public override void DrawPageBorder(C1TopicBar bar, 
			Graphics g, Rectangle r, bool special, bool style, Color color)
		{
			// The border is one pixel wide and uses the colour passed in.
			float borderSize = 1;	// default border size

			Pen pen = new Pen(color, borderSize);

			// draw simple border without extra effects
			// 
			Office2007DrawUtil.DrawRoundRectBorder(g, r, pen, color, true);
		}

		public override void DrawPageTitleBackground(C1TopicBar bar,
			Graphics g, Rectangle r, bool special, bool hot, bool pressed, 
			bool style, Color color)
		{
			if (style)
			{
				VsdOffice2007 desc = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;

				// 1. we check what's state of buttons is now
				// 
				string BtnState = _theme.PageStateFromBool(special, hot, pressed);

				// 2. we look for such state in a pool with our 
				// theme brushes (brush is created in C1TopicBar class)
				// 
				C1.Win.C1Themes.Shared.ThemeBrushHelper helper = _theme.BrushHelpers[BtnState];

				// 3. if we have brush for this state and this brush isn't 
				// null - we use this brush to draw button
				// 
				if (helper != null && helper.ThemeBrush != null)
				{
					// 4. fill rgn
					// 
					r.Inflate(-1, -1);
					// The brush is built for the inset rectangle, so any gradient spans exactly
					// the filled area.
					Brush brush = VsdThemes.GetBrush(helper, r);
					g.FillRectangle(brush, r);
					// Restores r so the border is drawn on the full title rectangle.
					r.Inflate(1, 1);
				}

				// 5. we take border color for such state
				// 
				Color BorderColor = 
					(special)? 
						_theme.PageSpecialBorderColor : 
						_theme.PageDefaultBorderColor;

				// draw simple border without effects
				// 
				Office2007DrawUtil.DrawRoundRectBorder(g, r, desc.CreatePen(BorderColor), BorderColor, true);
			}
			else
				// fill background with backgroundCOlor
				// 
				using (Brush brush = new SolidBrush(color))
					g.FillRectangle(brush, r);
		}

		public override void DrawPageIndicator(C1TopicBar bar, 
			Graphics g, Rectangle r, bool special, bool collapsed, bool hot, 
			bool style, Color color)
		{
			Rectangle rx = new Rectangle(
				r.Left + (r.Height - 16) / 2,
				r.Top + (r.Height - 16) / 2,
				16, 16);

			// A theme glyph, when present, replaces the shared arrow; collapsed shows the collapse
			// glyph or a down arrow, expanded shows the expand glyph or an up arrow.
			if (collapsed)
			{
				// if theme has special glyph for collapse button - we draw it
				// 
				if (_theme.CollapseGlyph != null)
					_theme.CollapseGlyph.Draw(g, color, rx);
				else
					s_sysImages.DrawDownArrow(g, color, rx);
			}
			else
			{
				// if theme has special glyph for expande button - we draw it
				// 
				if (_theme.ExpandGlyph != null)
					_theme.ExpandGlyph.Draw(g, color, rx);
				else
					s_sysImages.DrawUpArrow(g, color, rx);
			}
		}
	}
	#endregion
}
