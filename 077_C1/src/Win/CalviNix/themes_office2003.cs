/*
 * Renderers for the Office 2003, 2007 and 2010 looks. Each resolves a scheme object for the bar
 * through ResolveRenderer and casts it to Office2003Theme or Office2007Scheme, then paints with
 * brushes and pens taken from that scheme, which are not disposed here. When an item is inactive,
 * they fall back to a solid fill in the passed system color. Office2007Renderer2 maps the
 * resizable, hot and down flags to a GlyphState that selects the button color set.
 * Office2010Renderer reuses all of the 2007 painting and only reports its own look-and-feel value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	#region class Office2003Renderer3
	/// <summary>
	/// Defines an look and feel of the topic bar.
	/// </summary>
	internal class Office2003Renderer3: TopicBarRendererBase
	{
		#region members
        #endregion
        
		#region constructor/destructor
		public Office2003Renderer3()
		{
		}

		#endregion

		#region painting
		public override LookAndFeelEnum GetLookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2003;
			}
		}

		public override void DrawItemText(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			using(Brush br = new SolidBrush(color))
			{
				g.DrawString(text, font, br, rect, sf);
			}
		}

		public override void DrawItemLabel(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			using(Brush br = new SolidBrush(color))
			{
				g.DrawString(text, font, br, rect, sf);
			}
		}

		public override void FillItemBackground(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool hot, bool down, bool active, Color sysColor)
		{
			if(active)
			{
				// This code requires ResolveRenderer to return an Office2003Theme for this bar;
				// any other type makes tbc null at this cast.
				Office2003Theme tbc = this.ResolveRenderer(tb) as Office2003Theme;

				Brush br = null;
				// Resizable items use the SideFace/TabEdge color pair and other items use
				// ScrollSurface/ScrollBorder. The brush comes from the theme and is not disposed
				// here.
				if(resizable)
					br = tbc._GetBrush(tbc.SideFace, tbc.TabEdge, rect, false);
				else
					br = tbc._GetBrush(tbc.ScrollSurface, tbc.ScrollBorder, rect, false);
				g.FillRectangle(br, rect);
				// The outline is shrunk by one pixel so it stays inside rect; the fill above
				// already covered the full rect.
				rect.Width--;
				rect.Height--;
				g.DrawRectangle(tbc._GetPen(tbc.IconShadow), rect);
			}
			else
			{
				using(Brush br = new SolidBrush(sysColor))
				{
					g.FillRectangle(br, rect);
				}
			}
		}

		public override void FillItemSurface(C1TopicBar tb, Graphics g, Rectangle rect, Rectangle divRect, bool resizable, bool active, Color sysColor)
		{
			using(Brush br = new SolidBrush(sysColor))
			{
				g.FillRectangle(br, rect);
			}
		}

		public override void DrawItemBorder(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool active, Color sysColor)
		{
			Office2003Theme tbc = this.ResolveRenderer(tb) as Office2003Theme;

			// The same one-pixel shrink keeps the outline inside the item rect, and the pen comes
			// from the theme.
			rect.Width--;
			rect.Height--;
			g.DrawRectangle(tbc._GetPen(sysColor), rect);
		}

		public override void DrawItemGlyph(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool expanded, bool hot, bool active, Color sysColorControl)
		{
			Office2003Theme tbc = this.ResolveRenderer(tb) as Office2003Theme;
			// Uses the same centering as ClassicRenderer2: for a height of 24, ir = (Left+4,
			// Top+4, 16, 16).
			Rectangle ir = new Rectangle(rect.Left + (rect.Height - 16) / 2, rect.Top + (rect.Height - 16) / 2, 16, 16);
			if(hot)
			{
				// The brush is built for the full item rect, but only the glyph square ir is
				// filled with it.
				Brush br = tbc._GetBrush(tbc.AccentEdge, tbc.AccentGlow, rect, false);
				g.FillRectangle(br, ir);
			}

			// The glyph is drawn after the hot highlight so it appears on top of it.
			if(expanded)
				Pb.DrawDown(g, sysColorControl, ir);
			else
				Pb.DrawUp(g, sysColorControl, ir);
		}

		/// <summary>
		/// Static, so all Office2003Renderer3 instances share this glyph set.
		/// </summary>
		private static GlyphImageSet Pb = new GlyphImageSet();
		#endregion
	}
	#endregion Office2003Renderer3

	#region class Office2010Renderer
	/// <summary>
	/// Defines an look and feel of the topic bar.
	/// </summary>
    internal class Office2010Renderer : Office2007Renderer2 
	{
		#region constructor/destructor
		public Office2010Renderer()
		{
		}
		#endregion

		#region painting
		/// <summary>
		/// Only the reported look differs; all painting is inherited from Office2007Renderer2.
		/// </summary>
		public override LookAndFeelEnum GetLookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2010;
			}
		}
		#endregion
	}
	#endregion Office2010Renderer
    #region class Office2007Renderer2
    /// <summary>
    /// Defines an look and feel of the topic bar.
    /// </summary>
    internal class Office2007Renderer2 : TopicBarRendererBase
    {
        #region constructor/destructor
        public Office2007Renderer2() { }
        #endregion

        #region painting
        public override LookAndFeelEnum GetLookAndFeel { get { return LookAndFeelEnum.Office2007; } }

        /// <summary>
        /// Down takes precedence over everything; otherwise a resizable item that is not hot is
        /// Checked, and a hot item is CheckedHot or Hot depending on resizable. Example:
        /// resizable=true, hot=true, down=false gives CheckedHot; all three false gives Normal.
        /// </summary>
        private static GlyphState GetGlyphState(bool resizable, bool hot, bool down)
        {
            GlyphState state = GlyphState.Normal;
            if (down) state = GlyphState.Pressed;
            else if (resizable && !hot) state = GlyphState.Checked;
            else if (hot) state = resizable ? GlyphState.CheckedHot : GlyphState.Hot;
            return state;
        }

		public override bool DrawBackground(C1TopicBar tb, Graphics g, Rectangle rect)
		{
			// Returns false without painting when a background image is set, and returns true
			// after filling otherwise.
			if(tb.BackgroundImage != null)
				return false;
			Office2007Scheme tbc = this.ResolveRenderer(tb) as Office2007Scheme;
			Brush br;
			// The scheme's bar color is used only when BackColor equals both the scheme's
			// ColorControl and Control.DefaultBackColor; any other BackColor is painted as is.
			if (tb.BackColor.Equals(tbc.ColorControl) && tb.BackColor.Equals(Control.DefaultBackColor))
			{
				br = tbc.GetBackgroundBrush(tbc.BarColors.Back);
			}
			else
			{
				br = tbc.GetBackgroundBrush(tb.BackColor);
			}
			g.FillRectangle(br, rect);
			return true;
		}

		public override void DrawItemText(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			// Text takes its brush from the scheme and does not dispose it, whereas DrawItemLabel
			// builds and disposes its own SolidBrush.
			Brush br = (this.ResolveRenderer(tb) as Office2007Scheme).GetTextBrush(color);
			g.DrawString(text, font, br, rect, sf);
		}

		public override void DrawItemLabel(C1TopicBar tb, Graphics g, Rectangle rect, string text, Font font, Color color, StringFormat sf, bool mouseOver, bool mouseDown)
		{
			using(Brush br = new SolidBrush(color))
			{
				g.DrawString(text, font, br, rect, sf);
			}
		}

		public override void FillItemBackground(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool hot, bool down, bool active, Color sysColor)
		{
			if(active)
			{
				Office2007Scheme tbc = this.ResolveRenderer(tb) as Office2007Scheme;
                // The flags are mapped through GetGlyphState to choose the color set used for the
                // fill and the highlight.
                Office2007Scheme.ItemColorSet colors = tbc.GetButtonColors(GetGlyphState(resizable, hot, down));
                Brush br = tbc.GetBackgroundBrush(colors, rect, false);
				// Insetting by one pixel keeps the fill and the three-sided highlight inside the
				// frame, and Inflate(1,1) restores rect for the outer frame. Example: (0,0,100,20)
				// becomes (1,1,98,18) and then returns to (0,0,100,20).
				rect.Inflate(-1,-1);
				g.FillRectangle(br, rect);
				BorderDrawer.DrawThreeSides(g, rect, tbc._GetPen(colors.Highlight));
				Color borderColor = tbc.FrameColors.Border;
				rect.Inflate(1,1);
				BorderDrawer.DrawFrameWithCorners(g, rect, tbc._GetPen(borderColor), borderColor, true);
			}
			else
			{
				using(Brush br = new SolidBrush(sysColor))
				{
					g.FillRectangle(br, rect);
				}
			}
		}

		public override void FillItemSurface(C1TopicBar tb, Graphics g, Rectangle rect, Rectangle divRect, bool resizable, bool active, Color sysColor)
		{
			// The surface is filled one pixel inside rect, leaving the outer ring for
			// DrawItemBorder.
			Brush br = (this.ResolveRenderer(tb) as Office2007Scheme).GetTextBrush(sysColor);
			rect.Inflate(-1,-1);
			g.FillRectangle(br, rect);
		}

		public override void DrawItemBorder(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, bool active, Color b_col)
		{
			Office2007Scheme tbc = this.ResolveRenderer(tb) as Office2007Scheme;
			// Unlike the other looks, the full rect is passed here with no one-pixel shrink;
			// corner handling is left to BorderDrawer.
			BorderDrawer.DrawFrameWithCorners(g, rect, tbc._GetPen(b_col), b_col, true);
		}

		public override void DrawItemGlyph(C1TopicBar tb, Graphics g, Rectangle rect, bool resizable, 
            bool expanded, bool hot, bool active, Color sysColorControl)
		{
			// Uses the same 16x16 centering as the other looks; hot and active do not affect this
			// glyph.
			Rectangle ir = new Rectangle(rect.Left + (rect.Height - 16) / 2, rect.Top + (rect.Height - 16) / 2, 16, 16);
			if(expanded)
				glyphPainter.DrawDown(g, sysColorControl, ir);
			else
				glyphPainter.DrawUp(g, sysColorControl, ir);
		}

        /// <summary>
        /// Protected static, so Office2010Renderer and any other subclass share this single glyph
        /// set.
        /// </summary>
        protected static GlyphImageSet glyphPainter = new GlyphImageSet();
        #endregion
    }
    #endregion Office2007Renderer2
}
