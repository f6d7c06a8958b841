/*
 * Abstract base for the out bar's page renderers: subclasses supply title backgrounds and scroll
 * arrows, while this class draws title text and images and fills page backgrounds. Text and image
 * are both nudged one pixel down-right while a page is pressed. One static SysImages instance is
 * shared by every renderer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix
{
	internal abstract class OutBarRenderer : VisualStyleRenderer
	{
		// image rect for getting the real size of the buttons
		private static SysImages s_sysImages;

		static OutBarRenderer()
		{
			// Runs once per type, so every renderer shares this single instance.
			s_sysImages = new SysImages();
		}

		public abstract void DrawTitleBackground( C1OutBar bar, C1OutPage page, Graphics g, Rectangle r );
		public virtual void DrawTitleText( C1OutBar bar, C1OutPage page, Graphics g, Rectangle r )
		{
			Rectangle rect = page.TextRect;
			if ( rect.IsEmpty )
				return;
			// The one-pixel shift gives pressed titles a pushed-in look; the image gets the same
			// shift below.
			if ( bar.IsPressed( page ) )
				rect.Offset( 1, 1 );

			if ( page.Enabled )
			{
				if ( bar.IsPressed( page ) || bar.IsHot( page ) )
					g.DrawString( page.Text,
						bar.Font,
						bar.TitleHiBrush,
						(RectangleF)rect,
						bar.CaptionFormat );
				else
					g.DrawString( page.Text,
						bar.Font,
						bar.TitleBrush,
						(RectangleF)rect,
						bar.CaptionFormat );
			}
			else
			{
				ControlPaint.DrawStringDisabled(
					g, page.Text, bar.Font, bar.BackColor, (RectangleF)rect, bar.CaptionFormat );
			}
		}

		public virtual void DrawTitleImage( C1OutBar bar, C1OutPage page, Graphics g, Rectangle r )
		{
			Rectangle rect = page.ImgRect;
			if ( rect.IsEmpty )
				return;
			if ( bar.IsPressed( page ) )
				rect.Offset( 1, 1 );

			// A transparent color is used only when the page draws from the bar's image list;
			// otherwise Color.Empty is passed.
			Color color = ( ( page.ImageIndex >= 0 ) && ( bar.ImageList != null ) ) ? bar.ImageList.TransparentColor : Color.Empty;
			Image image = PrepareImage( page.Image, color, ref rect );
			// PrepareImage can change rect through ref, so emptiness is checked again here.
			if ( ( image != null ) && !rect.IsEmpty )
			{
				g.DrawImage( image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel );
			}
		}

		public abstract void DrawToolbarScrollArrow( C1OutBar bar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot );

		public virtual bool DrawPageBackground( C1OutPage page, Graphics g, Rectangle r )
		{
			C1OutBar bar = page.Parent as C1OutBar;
			if ( bar == null )
				return false;

			// Returns false without painting when either the page or the bar has a background
			// image.
			if ( ( page.BackgroundImage != null ) || ( bar.BackgroundImage != null ) )
				return false;

			VisualStyleDescriptor desc = GetStyleDescriptorAndCheck( bar );
			Color c = ( !page.BackColor.Equals( desc.BackColor ) ) ? page.BackColor : desc.BackColor;

			Brush b;
			// Walks up the parents to the first non-transparent BackColor; if every ancestor is
			// transparent, c stays Transparent.
			if ( c == Color.Transparent )
			{
				Control ctl = page.Parent;
				while ( ctl != null )
				{
					c = ctl.BackColor;
					if ( c != Color.Transparent )
						break;

					ctl = ctl.Parent;
				}
			}

			b = desc.CreateBrush( c );
			g.FillRectangle( b, r );
			return true;
		}

		// internally used bitmap images (tbClose, tbDown, tbUp, tbMenu)
		public static SysImages SysImages
		{
			get { return s_sysImages; }
		}
	}
}
