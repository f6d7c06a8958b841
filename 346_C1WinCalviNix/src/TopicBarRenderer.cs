/*
 * Draws every part of a topic bar for each built-in look: page titles, bodies, borders,
 * expand/collapse indicators, title and link text, and page and link images. The abstract base
 * fixes the drawing calls made for each page and link, and supplies shared drawing for the control
 * background and for images. Each subclass reports its look through LookAndFeel and fills in the
 * rest. In the WindowsXP and Office2003 renderers the style flag chooses between the look's own
 * drawing (theme parts or gradient brushes) and a plain fill or outline in the passed color. The
 * WindowsXP renderer owns an XPTheme, which its Dispose releases.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	#region TopicbarRenderer

	// *** NOTE ***
	//
	// This class defines an abstract interface to the functions that need to draw the topic bar.
	// This file also contains the actual implementation of renderers for the
	// built-in looks (classic, OfficeXP, WindowsXP, Office2003, Office2010). To add user-defined
	// renderers, derive a class from this and override the renderer functions.

	internal abstract class TopicBarRenderer : VisualStyleRenderer
	{
		// hides constructors
		internal TopicBarRenderer()
			: base()
		{
		}

		public abstract void DrawPageTitleBackground( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, 
			bool style, Color color );

		public abstract void DrawPageBodyBackground( C1TopicBar bar, Graphics g, Rectangle r,
			Rectangle clip, bool special, bool style, Color color );

		public abstract void DrawPageBorder( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color );

		public abstract void DrawPageIndicator( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hot, 
			bool style, Color color );

		public abstract void DrawPageTitleText( C1TopicBar bar, Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, bool special, bool hover );

		public abstract void DrawLinkText( C1TopicBar bar, Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, bool hover, bool enabled );
		        
		/// <summary>
		/// Returns false without painting anything when the bar has a BackgroundImage; otherwise it
		/// fills all of r and returns true.
		/// </summary>
		public virtual bool DrawControlBackground( C1TopicBar bar, Graphics g, Rectangle r )
		{
			if ( bar.BackgroundImage != null )
			{
				return false;
			}

			// The descriptor supplies both the look's default back color, used in the test below,
			// and the brush factory used for the fill.
			VisualStyleDescriptor d = GetStyleDescriptorAndCheck( bar );

			Brush brush;

			// BackColor is painted unless it equals both the descriptor's back color and
			// Control.DefaultBackColor, and only that case falls back to AppWorkspace. For
			// example, BackColor = Control.DefaultBackColor with a descriptor whose BackColor
			// differs still fills with BackColor.
			if ( !bar.BackColor.Equals( d.BackColor ) || !bar.BackColor.Equals( Control.DefaultBackColor ) )
			{
				brush = d.CreateBrush( bar.BackColor );
			}
			else
			{
				brush = d.CreateBrush( SystemColors.AppWorkspace );
			}

			g.FillRectangle( brush, r );

			return true;
		}

		/// <summary>
		/// Pages without an image draw nothing. The transparent color comes from the owning bar's
		/// ImageList.
		/// </summary>
		public virtual void DrawPageImage( Graphics g, C1TopicPage page, Rectangle r )
		{
			if ( page.Image == null )
			{
				return;
			}

			Rectangle cr = r;
			Color transp = page.TopicBar.ImageList.TransparentColor;
			// PrepareImage gets cr by reference, and the full pixel area of the returned image is
			// drawn into whatever rectangle it leaves there. A null image or an empty rectangle
			// skips drawing.
			Image img = PrepareImage( page.Image, transp, ref cr );
			
			if ( img != null && !cr.IsEmpty )
			{	
				g.DrawImage( img, cr, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel );
			}
		}

		public virtual void DrawLinkImage( Graphics g, C1TopicLink link, Rectangle r )
		{
			if ( link.Image == null )
			{
				return;
			}

			Rectangle cr = r;
			// For links, the transparent color comes from the link's own page's ImageList rather
			// than from the bar's.
			Color transp = link.TopicPage.ImageList.TransparentColor;
			Image img = PrepareImage( link.Image, transp, ref cr );

			if ( img != null && !cr.IsEmpty)
			{
				// Enabled links draw the prepared image as is; disabled links hand it to
				// CommandBarRenderer.DrawDisabledImage.
				if ( link.Enabled )
				{
					g.DrawImage( img, cr, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel );
				}
				else
				{
					// Disabled images are drawn into the same fitted rectangle cr used for
					// enabled images.
					CommandBarRenderer.DrawDisabledImage( g, cr, img );
				}
			}
		}
	}

	#endregion

	#region TopicbarRendererClassic

	/// <summary>
	/// Ignores the style flag throughout: every part is a solid fill, outline or string in the
	/// passed color. The static SysImages is shared by all instances of this class and of classes
	/// derived from it.
	/// </summary>
	internal class TopicBarRendererClassic : TopicBarRenderer
	{
		private static SysImages s_sysImages = new SysImages();
		
		public TopicBarRendererClassic()
		{
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Classic;
			}
		}

		public override void DrawPageTitleText( C1TopicBar bar, Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, bool special, bool hover )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.DrawString( text, font, brush, r, sf );
			}
		}

		public override void DrawLinkText( C1TopicBar bar, Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, bool hover, bool enabled )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.DrawString( text, font, brush, r, sf );
			}
		}

		public override void DrawPageTitleBackground( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed,
			bool style, Color color )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.FillRectangle( brush, r );
			}
		}

		public override void DrawPageBodyBackground( C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, 
			bool special, bool style, Color color )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.FillRectangle( brush, r );
			}
		}

		public override void DrawPageBorder( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color )
		{
			// DrawRectangle with a one-pixel pen covers Width+1 by Height+1 pixels, so shrinking
			// by one keeps the outline inside r. A 100x20 page is then outlined from x 0 to 99 and
			// y 0 to 19.
			r.Width -= 1;
			r.Height -= 1;
			using ( Pen pen = new Pen( color ) )
			{
				g.DrawRectangle( pen, r );
			}
		}

		public override void DrawPageIndicator( C1TopicBar bar, Graphics g, Rectangle r, bool special,
			bool collapsed, bool hover, bool style, Color color )
		{
			// Builds a 16x16 box, centered vertically and inset from the left by the same margin.
			// For r = (0, 0, 200, 24) the margin is (24-16)/2 = 4, giving (4, 4, 16, 16).
			Rectangle rr = new Rectangle( r.Left + ( r.Height - 16 ) / 2, r.Top + ( r.Height - 16 ) / 2, 16, 16 );
			// A collapsed page shows a down arrow and an expanded page an up arrow.
			if ( collapsed )
			{
				s_sysImages.DrawDownArrow( g, color, rr );
			}
			else
			{
				s_sysImages.DrawUpArrow( g, color, rr );
			}
			// Hover adds a raised 3D border around the same 16x16 box.
			if ( hover )
			{
				ControlPaint.DrawBorder3D( g, rr, Border3DStyle.RaisedInner );
			}
		}
	}

	#endregion

	#region TopicBarRendererOfficeXP

	/// <summary>
	/// Inherits all Classic drawing unchanged; only the reported look differs.
	/// </summary>
	internal class TopicBarRendererOfficeXP : TopicBarRendererClassic
	{
		public TopicBarRendererOfficeXP()
		{
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.OfficeXP;
			}
		}
	}

	#endregion

	#region TopicBarRendererWindowsXP

	/// <summary>
	/// When style is true it draws explorer bar parts through XPTheme; otherwise it falls back to
	/// plain fills and outlines in the passed color.
	/// </summary>
	internal class TopicBarRendererWindowsXP : TopicBarRenderer
	{
		private C1.Util.Win.XPTheme _xptheme = new C1.Util.Win.XPTheme();
		private C1.Util.Win.CLASSES _name = C1.Util.Win.CLASSES.EXPLORERBAR;

		public TopicBarRendererWindowsXP()
		{
		}

		public override void Dispose()
		{
			( (IDisposable)_xptheme ).Dispose();
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.WindowsXP;
			}
		}

		public override bool DependsOnThemes()
		{
			return true;
		}

		/// <summary>
		/// Forwards the static XPTheme.Available, so the result does not depend on this instance.
		/// </summary>
		public bool Available
		{
			get
			{
				return C1.Util.Win.XPTheme.Available;
			}
		}

		public override void DrawPageBodyBackground( C1TopicBar bar, Graphics g, Rectangle r,
			Rectangle clip, bool special, bool style, Color color )
		{
			if ( style )
			{
				// The theme part number is picked only by special. The clip rectangle limits what
				// the theme paints inside r.
				int part = special ? 9 : 5;
				_xptheme.DrawClipPartState( g, r, clip, part, 0, _name );
			}
			else
			{
				using ( Brush brush = new SolidBrush( color ) )
				{
					g.FillRectangle( brush, r );
				}
			}
		}

		public override void DrawPageBorder( C1TopicBar bar, Graphics g, Rectangle r, 
			bool special, bool style, Color color )
		{
			if ( style )
			{
				int part = special ? 9 : 5;
				// The border uses the same part pair as the body, chosen by special.
				_xptheme.DrawEdge( g, r, part, 0, 0, 13, _name );
			}
			else
			{
				using ( Pen pen = new Pen( color ) )
				{
					g.DrawRectangle( pen, r );
				}
			}
		}

		public override bool DrawControlBackground( C1TopicBar bar, Graphics g, Rectangle r )
		{
			if ( bar.BackgroundImage != null )
			{
				return false;
			}

			VisualStyleDescriptor d = GetStyleDescriptorAndCheck( bar );

			// Uses the same rule as the base class, but the fallback paints the theme's part 0 in
			// place of an AppWorkspace fill.
			if ( !bar.BackColor.Equals( d.BackColor ) || !bar.BackColor.Equals( Control.DefaultBackColor ) )
			{
				Brush brush = d.CreateBrush( bar.BackColor );
				g.FillRectangle( brush, r );
			}
			else
			{
				_xptheme.DrawPartState( g, r, 0, 0, _name );
			}

			return true;
		}

		public override void DrawPageTitleBackground( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed,
			bool style, Color color )
		{
			if ( style )
			{
				int part = special ? 12 : 8;
				_xptheme.DrawPartState( g, r, part, 0, _name );
			}
			else
			{
				using ( Brush brush = new SolidBrush( color ) )
				{
					g.FillRectangle( brush, r );
				}
			}
		}

		public override void DrawPageIndicator( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hover, 
			bool style, Color color )
		{
			// Themed: the part is picked by special and collapsed, and the state by hover.
			// Unthemed: an arrow in the passed color fills the whole of r.
			if ( style )
			{
				int part;
				if ( special )
				{
					part = !collapsed ? 10 : 11;
				}
				else
				{
					part = !collapsed ? 6 : 7;
				}

				int state = hover ? 2 : 1;

				// The themed indicator is a square of side r.Height flush with r's right edge. For
				// r = (0, 0, 200, 24) this gives (176, 0, 24, 24).
				r = new Rectangle( r.Right - r.Height, r.Top, r.Height, r.Height );
				_xptheme.DrawPartState( g, r, part, state, _name );
			}
			else
			{
				if ( collapsed )
				{
					CommandBarRenderer.SysImages.DrawDownArrow( g, color, r );
				}
				else
				{
					CommandBarRenderer.SysImages.DrawUpArrow( g, color, r );
				}
			}
		}

		public override void DrawPageTitleText( C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, 
			StringFormat sf, bool special, bool hover )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.DrawString( text, font, brush, r, sf );
			}
		}

		public override void DrawLinkText( C1TopicBar bar, Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, bool hover, bool enabled )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.DrawString( text, font, brush, r, sf );
			}
		}
		
		/// <summary>
		/// Reads the text color property of a fixed part and state of the explorer bar class from
		/// the theme.
		/// </summary>
		public Color GetTitleColor( bool special, int index )
		{
			return _xptheme.GetColorFromTheme( 8, 1, (int)Util.Win.PROPERTYTYPE.TMT_TEXTCOLOR, _name );
		}
	}

	#endregion

	#region TopicBarRendererOffice2003

	/// <summary>
	/// Draws themed titles with gradients and pens from the bar's VsdOffice2003 descriptor. Bodies
	/// are always a plain fill in the passed color.
	/// </summary>
	internal class TopicBarRendererOffice2003 : TopicBarRenderer
	{
		private static SysImages s_sysImages = new SysImages();
		
		public TopicBarRendererOffice2003()
		{
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2003;
			}
		}

		public override void DrawPageTitleText( C1TopicBar bar, Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, bool special, bool hover )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.DrawString( text, font, brush, r, sf );
			}
		}

		public override void DrawLinkText( C1TopicBar bar, Graphics g, Rectangle r, string text, 
			Font font, Color color, StringFormat sf, bool hover, bool enabled )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.DrawString( text, font, brush, r, sf );
			}
		}

		public override void DrawPageTitleBackground( C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, 
			bool style, Color color )
		{
			if ( style )
			{
				// The as cast yields null if the bar's descriptor is not a VsdOffice2003, so this
				// path needs the bar to be in that look.
				VsdOffice2003 sd = GetStyleDescriptorAndCheck( bar ) as VsdOffice2003;

				Brush brush = null;
				
				// Special pages take the selected-button gradient and other pages the toolstrip
				// gradient. The MenuItemBorder outline is then drawn one pixel inside r, so it
				// stays within the fill.
				if ( special )
				{
					brush = sd.CreateForeBrush( sd.ButtonSelectedGradientBegin, 
						sd.ButtonSelectedGradientEnd, r, false );
				}
				else
				{
					brush = sd.CreateForeBrush( sd.ToolStripGradientBegin, 
						sd.ToolStripGradientEnd, r, false );
				}
				
				g.FillRectangle( brush, r );
				r.Width -= 1;
				r.Height -= 1;
				g.DrawRectangle( sd.CreatePen( sd.MenuItemBorder ), r);
			}
			else
			{
				using ( Brush brush = new SolidBrush( color ) )
				{
					g.FillRectangle( brush, r );
				}
			}
		}

		public override void DrawPageBodyBackground( C1TopicBar bar, Graphics g, Rectangle r, 
			Rectangle clip, bool special, bool style, Color color )
		{
			using ( Brush brush = new SolidBrush( color ) )
			{
				g.FillRectangle( brush, r);
			}
		}

		public override void DrawPageBorder( C1TopicBar bar, Graphics g, Rectangle r, 
			bool special, bool style, Color color )
		{
			// Uses the descriptor only as a pen factory for the passed color. The rectangle
			// shrinks by one, as in the Classic border.
			VsdOffice2003 sd = GetStyleDescriptorAndCheck( bar ) as VsdOffice2003;

			r.Width -= 1;
			r.Height -= 1;
			g.DrawRectangle( sd.CreatePen( color ), r );
		}

		public override void DrawPageIndicator( C1TopicBar bar, Graphics g, Rectangle r, bool special,
			bool collapsed, bool hover, bool style, Color color )
		{
			VsdOffice2003 sd = GetStyleDescriptorAndCheck( bar ) as VsdOffice2003;

			// Uses the same 16x16 box as Classic, e.g. (4, 4, 16, 16) for r = (0, 0, 200, 24).
			Rectangle rr = new Rectangle( r.Left + ( r.Height - 16 ) / 2, r.Top + ( r.Height - 16 ) / 2, 16, 16 );
			
			if ( hover )
			{
				// The gradient brush is sized to the whole of r, but only the 16x16 box is filled.
				// The box therefore shows just its slice of that gradient.
				Brush brush = sd.CreateForeBrush( sd.ButtonPressedGradientBegin,
					sd.ButtonPressedGradientEnd, r, false );
				g.FillRectangle( brush, rr );
			}

			if ( collapsed )
			{
				if ( special )
				{
					s_sysImages.DrawDownArrow( g, color, rr );
				}
				else
				{
					s_sysImages.DrawDownArrow( g, color, rr );
				}
			}
			else
			{
				if ( special )
				{
					s_sysImages.DrawUpArrow( g, color, rr );
				}
				else
				{
					s_sysImages.DrawUpArrow( g, color, rr );
				}
			}
		}
	}

	#endregion

	#region TopicBarRendererOffice2010

	/// <summary>
	/// Inherits all drawing from TopicBarRendererOffice2007 and overrides only LookAndFeel.
	/// </summary>
	internal class TopicBarRendererOffice2010 : TopicBarRendererOffice2007
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2010;
			}
		}

		public TopicBarRendererOffice2010()
		{
		}
	}

	#endregion
}
