/*
 * Paints the page headers and arrow buttons of a C1OutBar in several looks, and adds helpers for
 * frame drawing, shortcut text and an MDI system menu. Each look supplies, directly or by
 * inheritance, the two DrawBorder overloads of PagePainter: one for a page header, and one for a
 * button face plus its up or down arrow. Each look may also override the inherited caption, image
 * and background painting. The arrows come from one static glyph set shared by all painters, and
 * the theme-based looks read their colors from the object ResolveRenderer returns for the bar.
 * MdiSystemMenu builds its commands and toolbar on the first Attach and refreshes icon and
 * position on each later Attach; Detach removes them unless an MDI child is maximized.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Drawing.Imaging;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	#region C1OutBarTheme

	internal abstract class PagePainter : RendererFactory
	{
		/// <summary>
		/// A single glyph set shared by every painter instance of every look, created when the
		/// class is first used. It supplies the up and down arrows drawn by the button DrawBorder
		/// overloads.
		/// </summary>
		private static GlyphImageSet _glyphs = new GlyphImageSet();

		/// <summary>
		/// Hides the inherited member of the same name with the shared glyph set; derived painters
		/// reach it as PagePainter.ClearRenderers.
		/// </summary>
		public new static GlyphImageSet ClearRenderers { get { return _glyphs; } }

		public abstract void DrawBorder( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r );
		/// <summary>
		/// Draws a button face and then an arrow on it; up picks the up arrow and otherwise the
		/// down arrow, while enabled, pressed and hot choose the face.
		/// </summary>
		public abstract void DrawBorder( C1OutBar outbar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot );
		/// <summary>
		/// Draws the title inside the page's TextRect rather than r, and draws nothing when
		/// TextRect is empty.
		/// </summary>
		public virtual void DrawCaption( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			Rectangle textRect = outpage.TextRect;
			if (textRect.IsEmpty)
				return;

			// A pressed page shifts its text one pixel right and down so it looks sunk with the
			// border.
			if (outbar.IsPressed( outpage ))
				textRect.Offset( 1, 1 );

			if (outpage.Enabled)
			{
				// Pressed or hot pages use TitleHiBrush and other enabled pages use TitleBrush;
				// disabled pages get the embossed ControlPaint style on the bar's BackColor.
				if (outbar.IsPressed( outpage ) || outbar.IsHot( outpage ))
					g.DrawString( outpage.Text, outbar.Font, outbar.TitleHiBrush, textRect, outbar.CaptionFormat );
				else
					g.DrawString( outpage.Text, outbar.Font, outbar.TitleBrush, textRect, outbar.CaptionFormat );
			}
			else
				ControlPaint.DrawStringDisabled( g, outpage.Text, outbar.Font, outbar.BackColor, textRect, outbar.CaptionFormat );
		}
		/// <summary>
		/// Draws the page image into ImgRect with the same one-pixel pressed shift as the caption.
		/// </summary>
		public virtual void DrawImage( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			Rectangle imgRect = outpage.ImgRect;
			if (imgRect.IsEmpty)
				return;

			if (outbar.IsPressed( outpage ))
				imgRect.Offset( 1, 1 );

			// The ImageList's transparent color applies only when the image comes from the list by
			// index; a directly assigned image gets Color.Empty.
			Color trans = (outpage.ImageIndex >= 0 && outbar.ImageList != null ) ? outbar.ImageList.TransparentColor : Color.Empty;
			// FitImageToRect takes the rectangle by reference and may change it; a null image or
			// an empty fitted rectangle ends the call without drawing.
			Image img = FitImageToRect( outpage.Image, trans, ref imgRect );

			if (img != null && !imgRect.IsEmpty)
				g.DrawImage( img, imgRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel );
		}
		/// <summary>
		/// Fills r with a solid color and returns true. It returns false without painting when the
		/// page is not hosted in a C1OutBar, or when the page or the bar has a background image.
		/// </summary>
		public virtual bool FillBackground( C1OutPage outpage, Graphics g, Rectangle r )
		{
			C1OutBar outbar = outpage.Parent as C1OutBar;
			if (outbar == null)
				return false;

			if (outpage.BackgroundImage != null || outbar.BackgroundImage != null)
				return false;

			LookAndFeelBase at = ResolveRenderer( outbar );

			Brush brush;
			// A page BackColor different from the look's toolbar background wins; when they are
			// equal, the toolbar background brush is taken, which holds the same color.
			if (!outpage.BackColor.Equals( at.ToolBarBackground ))
				brush = at.GetBrush( outpage.BackColor );
			else
				brush = at.GetBrush( at.ToolBarBackground );

			g.FillRectangle( brush, r );

			return true;
		}
	}
	#endregion

	#region Concrete Themes

	// Classic look
	internal class ClassicPagePainter : PagePainter
	{
		public override LookAndFeelEnum GetLookAndFeel { get { return LookAndFeelEnum.Classic; } }
		/// <summary>
		/// Draws a sunken outer 3D border while the page is pressed and a raised inner one
		/// otherwise.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			if ( outbar.IsPressed( outpage ) )
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.SunkenOuter );
			else
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.RaisedInner );
		}
		public override void DrawBorder( C1OutBar outbar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot )
		{
			if ( pressed )
			{
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.SunkenOuter );
				// Moves the arrow one pixel right and down to follow the sunken face; r is a value
				// copy, so the caller's rectangle is unchanged.
				r.Offset( 1, 1 );
			}
			else
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.RaisedInner );

			// Disabled buttons draw their arrow in the system gray text color instead of the bar's
			// ForeColor.
			Color foreColor = enabled ? outbar.ForeColor : SystemColors.GrayText;
			if ( up )
				PagePainter.ClearRenderers.DrawUp( g, foreColor, r );
			else
				PagePainter.ClearRenderers.DrawDown( g, foreColor, r );
		}
	}

	// Office XP
	internal class OfficeXpPagePainter : PagePainter
	{
		public override LookAndFeelEnum GetLookAndFeel { get { return LookAndFeelEnum.OfficeXP; } }
		/// <summary>
		/// Uses the same 3D borders as the classic look.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			if ( outbar.IsPressed( outpage ) )
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.SunkenOuter );
			else
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.RaisedInner );
		}
		/// <summary>
		/// Draws like the classic button: sunken and shifted when pressed, raised otherwise, then
		/// the arrow.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot )
		{
			if ( pressed )
			{
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.SunkenOuter );
				r.Offset( 1, 1 );
			}
			else
				ControlPaint.DrawBorder3D( g, r, Border3DStyle.RaisedInner );
		
			Color foreColor = enabled ? outbar.ForeColor : SystemColors.GrayText;
			if ( up )
				PagePainter.ClearRenderers.DrawUp( g, foreColor, r );
			else
				PagePainter.ClearRenderers.DrawDown( g, foreColor, r );
		}
	}

	// Windows XP
	internal class WindowsXpPagePainter : PagePainter
	{
		/// <summary>
		/// Paints the system button part in the state chosen by each DrawBorder overload.
		/// </summary>
		private C1.Util.Win.ThemeRenderer _themeRenderer = new C1.Util.Win.ThemeRenderer();
	
		public override LookAndFeelEnum GetLookAndFeel { get { return LookAndFeelEnum.WindowsXP; } }
		public override bool UsesOwnDrawing() { return true; }
		public override void Initialize() 
		{
			((IDisposable)_themeRenderer).Dispose();
		}
		
		/// <summary>
		/// Instance property that hides the static glyph set inherited from PagePainter and reports
		/// whether visual styles are enabled. For that reason the button overload below names
		/// PagePainter.ClearRenderers explicitly to reach the glyphs.
		/// </summary>
		public new bool ClearRenderers 
		{
			get 
			{ 
				return C1.Util.Win.ThemeRenderer.IsThemeEnabled(); 
			}
		}
	
		/// <summary>
		/// Disabled pages stay Normal; for enabled pages, pressed takes precedence over hot.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			C1.Util.Win.ButtonFaceState state = C1.Util.Win.ButtonFaceState.Normal;
			if (outpage.Enabled)
			{
				if (outbar.IsPressed( outpage ))
					state = C1.Util.Win.ButtonFaceState.Pressed;
				else if (outbar.IsHot( outpage ))
					state = C1.Util.Win.ButtonFaceState.Hot;
			}

			_themeRenderer.PaintBackground( g, r, 1, (int)state, C1.Util.Win.CLASSES.BUTTON );
		}
		public override void DrawBorder( C1OutBar outbar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot )
		{
			C1.Util.Win.ButtonFaceState state = C1.Util.Win.ButtonFaceState.Normal;
			if (enabled)
			{
				if (pressed)
					state = C1.Util.Win.ButtonFaceState.Pressed;
				else if (hot)
					state = C1.Util.Win.ButtonFaceState.Hot;
			}
			
			_themeRenderer.PaintBackground( g, r, 1, (int)state, C1.Util.Win.CLASSES.BUTTON );

			Color foreColor = enabled ? outbar.ForeColor : SystemColors.GrayText;
			// Qualified with PagePainter so it resolves to the shared glyph set and not to this
			// class's bool property.
			if ( up )
				PagePainter.ClearRenderers.DrawUp( g, foreColor, r );
			else
				PagePainter.ClearRenderers.DrawDown( g, foreColor, r );
		}
	}
	
	// Office 2003
	internal class Office2003PagePainter : PagePainter
	{
		public override LookAndFeelEnum GetLookAndFeel { get { return LookAndFeelEnum.Office2003; } }
		public override bool UsesOwnDrawing() { return true; }
		
		/// <summary>
		/// Fills the header with a gradient picked by state: accent colors when pressed, side and
		/// tab colors when hot, scroll colors otherwise. It then outlines the header with the
		/// icon-shadow pen.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			// ResolveRenderer must return an Office2003Theme for this look; the as-cast yields
			// null for any other type.
			Office2003Theme officeAppearance = ResolveRenderer(outbar) as Office2003Theme;
			Brush brush;
			if (outbar.IsPressed( outpage ))
				brush = officeAppearance.GetDiagonalGradientBrush(officeAppearance.AccentEdge, officeAppearance.AccentGlow, r, false);
			else if (outbar.IsHot( outpage ))
				brush = officeAppearance.GetDiagonalGradientBrush(officeAppearance.SideFace, officeAppearance.TabEdge, r, false);
			else
				brush = officeAppearance.GetLinearGradientBrush(officeAppearance.ScrollSurface, officeAppearance.ScrollBorder, r, false);
			g.FillRectangle(brush, r);

			// DrawRectangle with a one-pixel pen covers Width+1 by Height+1 pixels, so an edge
			// lying on the client's right or bottom would fall outside. For example, with
			// ClientRectangle.Right 120 and r at X 0 with Width 120, Width becomes 119 and the
			// right line lands on x=119. The selected page's header also loses its bottom row.
			if (r.Right == outbar.ClientRectangle.Right)
				r.Width -= 1;
			if (outpage == outbar.SelectedPage || r.Bottom == outbar.ClientRectangle.Bottom)
				r.Height -= 1;
			g.DrawRectangle(officeAppearance.GetPen(officeAppearance.IconShadow), r);
		}
		/// <summary>
		/// Matches the base caption drawing but applies no pressed offset, so the text stays in
		/// place when the header is pressed.
		/// </summary>
		public override void DrawCaption( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			Rectangle textRect = outpage.TextRect;
			if (textRect.IsEmpty)
				return;

			if (outpage.Enabled)
			{
				if (outbar.IsPressed(outpage) || outbar.IsHot(outpage))
					g.DrawString( outpage.Text, outbar.Font, outbar.TitleHiBrush, textRect, outbar.CaptionFormat );
				else
					g.DrawString( outpage.Text, outbar.Font, outbar.TitleBrush, textRect, outbar.CaptionFormat );
			}
			else
				ControlPaint.DrawStringDisabled( g, outpage.Text, outbar.Font, outbar.BackColor, textRect, outbar.CaptionFormat );
		}
		/// <summary>
		/// Matches the base image drawing without the pressed offset.
		/// </summary>
		public override void DrawImage( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			Rectangle imgRect = outpage.ImgRect;
			if (imgRect.IsEmpty)
				return;

			Color trans = (outpage.ImageIndex >= 0 && outbar.ImageList != null ) ? outbar.ImageList.TransparentColor : Color.Empty;
			Image img = FitImageToRect( outpage.Image, trans, ref imgRect );

			if (img != null && !imgRect.IsEmpty)
				g.DrawImage( img, imgRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel );
		}
		/// <summary>
		/// Fills the button with the same state gradients as the page header, draws the arrow, and
		/// then outlines the button.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot )
		{
			Office2003Theme officeAppearance = ResolveRenderer(outbar) as Office2003Theme;
			Brush brush = null;
			if (pressed)
				brush = officeAppearance.GetDiagonalGradientBrush(officeAppearance.AccentEdge, officeAppearance.AccentGlow, r, false);
			else if (hot)
				brush = officeAppearance.GetDiagonalGradientBrush(officeAppearance.SideFace, officeAppearance.TabEdge, r, false);
			else
				brush = officeAppearance.GetLinearGradientBrush(officeAppearance.ScrollSurface, officeAppearance.ScrollBorder, r, false);
			g.FillRectangle(brush, r);

			Color foreColor = enabled ? outbar.ForeColor : SystemColors.GrayText;
			if ( up )
				PagePainter.ClearRenderers.DrawUp( g, foreColor, r );
			else
				PagePainter.ClearRenderers.DrawDown( g, foreColor, r );

			if (r.Right == outbar.ClientRectangle.Right)
				r.Width -= 1;
			// Requires SelectedPage to be set. The height shrinks when the button's bottom lines
			// up with the selected page's title bottom or with the client bottom, which keeps the
			// outline inside those edges.
			if (r.Bottom == outbar.SelectedPage.TitleRect.Bottom || r.Bottom == outbar.ClientRectangle.Bottom)
				r.Height -= 1;
			g.DrawRectangle(officeAppearance.GetPen(officeAppearance.IconShadow), r);
		}
	}

	// Office 2007
	internal class Office2007PagePainter : PagePainter
	{
		public override LookAndFeelEnum GetLookAndFeel 
		{ 
			get { return LookAndFeelEnum.Office2007; } 
		}
		
		public override bool UsesOwnDrawing() 
		{ 
			return false; 
		}

		/// <summary>
		/// Disabled overrides everything; enabled items are Pressed before Hover, else Flat. For
		/// example, enabled, not pressed and hot gives Hover, while disabled and pressed gives
		/// Disabled.
		/// </summary>
		private C1.Util.Win.GlyphState GetInBarState(bool enabled, bool pressed, bool hot)
		{
			C1.Util.Win.GlyphState state = C1.Util.Win.GlyphState.Flat;

			if (enabled)
			{
				if (pressed) state = C1.Util.Win.GlyphState.Pressed;
				else if (hot) state = C1.Util.Win.GlyphState.Hover;
			}
			else state = C1.Util.Win.GlyphState.Disabled;

			return state;
		}
		
		/// <summary>
		/// Picks the in-bar color set for the page's state, then paints either an edged rectangle
		/// or, when the scheme uses theme colors, a padded and possibly rounded fill.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			// ResolveRenderer must return an Office2007Scheme here; the as-cast yields null for
			// any other type.
			Office2007Scheme officeAppearance = ResolveRenderer(outbar) as Office2007Scheme;

			C1.Util.Win.GlyphState inbarState = GetInBarState(outpage.Enabled, outbar.IsPressed(outpage), outbar.IsHot(outpage));
			Office2007Scheme.ItemColorSet inbarColors = officeAppearance.GetInBarColors(inbarState);

			Brush brush;
			Rectangle r2;
			Color borderColor;

			if (!officeAppearance.UseThemeColors)
			{
				brush = officeAppearance.GetBackgroundBrush(inbarColors, r, false);
				
				// Headers other than the selected one that do not reach the client bottom grow one
				// pixel downward, so their frame's bottom edge lands one row lower; for example,
				// height 24 becomes 25.
				if (outpage != outbar.SelectedPage)
					if (r.Bottom != outbar.ClientRectangle.Bottom) r.Height += 1;
				
				r2 = r;
								
				g.FillRectangle(brush, r2);
				
				// Every scheme except ShellTheme gets left, bottom and right edges in the in-bar
				// border color; the toolbar-colored frame with soft corner pixels is then drawn
				// over them.
				if (!(officeAppearance is ShellTheme)) { BorderDrawer.DrawThreeSides(g, r, officeAppearance.GetPen(inbarColors.BorderColor)); }
				borderColor = officeAppearance.ToolBarColors.BorderColor;
				BorderDrawer.DrawFrameWithCorners(g, r, officeAppearance.GetPen(borderColor), borderColor, true);
				return;
			}
				
			// The background brush is built for r moved up one pixel, so its gradient is offset by
			// one row from the area FillRect2 paints.
			Rectangle r3 = r;
			r3.Offset(0, - 1);
			brush = officeAppearance.GetBackgroundBrush(inbarColors, r3, false);
			
			Office2007Scheme.ItemColorSet.CustomPenProperties props = new Office2007Scheme.ItemColorSet.CustomPenProperties();
			props.SetBorderColor(officeAppearance.ToolBarColors.BorderColor);
			
			// Padding is one pixel on every side when a visible border color exists, and zero when
			// the color is empty or transparent.
			props.SetPadding(
				new Padding(
					(props.BorderColor.IsEmpty || props.BorderColor == Color.Transparent)? 0 : 1
				)
				);
			
			// FillRect2 paints r with the brush and pen properties, rounding corners as the
			// scheme's metrics ask.
			BarPainter.FillRect2(g, r, brush, props, officeAppearance.Metrics.RoundCorners);
		}
		public override void DrawCaption( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			Rectangle textRect = outpage.TextRect;
			if (textRect.IsEmpty)
				return;
			// Text color comes from the current state's in-bar color set through
			// GetForeDisabledBrush; no pressed offset is applied.
			Office2007Scheme officeAppearance = ResolveRenderer(outbar) as Office2007Scheme;

			C1.Util.Win.GlyphState inbarState = GetInBarState(outpage.Enabled, outbar.IsPressed(outpage), outbar.IsHot(outpage));
			Office2007Scheme.ItemColorSet inbarColors = officeAppearance.GetInBarColors(inbarState);

			Brush brush = officeAppearance.GetForeDisabledBrush(inbarColors.TextColor);

			// Enabled pages, and every page when theme colors are used, draw with that brush;
			// other disabled pages use the embossed ControlPaint style.
			if (outpage.Enabled || officeAppearance.UseThemeColors)
				g.DrawString( outpage.Text, outbar.Font, brush, textRect, outbar.CaptionFormat );
			else
				ControlPaint.DrawStringDisabled( g, outpage.Text, outbar.Font, outbar.BackColor, textRect, outbar.CaptionFormat );
		}
		public override void DrawImage( C1OutBar outbar, C1OutPage outpage, Graphics g, Rectangle r )
		{
			Rectangle imgRect = outpage.ImgRect;
			if (imgRect.IsEmpty)
				return;

			Color trans = (outpage.ImageIndex >= 0 && outbar.ImageList != null ) ? outbar.ImageList.TransparentColor : Color.Empty;
			Image img = FitImageToRect( outpage.Image, trans, ref imgRect );

			if (img != null && !imgRect.IsEmpty)
				g.DrawImage( img, imgRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel );
		}
		/// <summary>
		/// Fills the button with the in-bar colors of its state, draws the arrow, then frames it in
		/// the toolbar border color.
		/// </summary>
		public override void DrawBorder( C1OutBar outbar, Graphics g, Rectangle r, bool enabled, bool pressed, bool up, bool hot )
		{
			Office2007Scheme officeAppearance = ResolveRenderer(outbar) as Office2007Scheme;

			C1.Util.Win.GlyphState inbarState = GetInBarState(enabled, pressed, hot);
			Office2007Scheme.ItemColorSet inbarColors = officeAppearance.GetInBarColors(inbarState);

			Brush brush = officeAppearance.GetBackgroundBrush(inbarColors, r, false);
			
			g.FillRectangle(brush, r);

			Color foreColor = enabled ? outbar.ForeColor : SystemColors.GrayText;
			if ( up )
				PagePainter.ClearRenderers.DrawUp( g, foreColor, r );
			else
				PagePainter.ClearRenderers.DrawDown( g, foreColor, r );

			// Requires SelectedPage to be set. Unless the button's bottom aligns with the selected
			// page's title bottom or with the client bottom, the frame grows one pixel downward.
			if (r.Bottom != outbar.SelectedPage.TitleRect.Bottom)
				if (r.Bottom != outbar.ClientRectangle.Bottom)
					r.Height += 1;

			Color borderColor = officeAppearance.ToolBarColors.BorderColor;
			BorderDrawer.DrawFrameWithCorners(g, r, officeAppearance.GetPen(borderColor), borderColor, true);
		}
	}
	
	/// <summary>
	/// Reuses all drawing of Office2007PagePainter and changes only the reported look.
	/// </summary>
	internal class Office2010PagePainter : Office2007PagePainter
	{
		public override LookAndFeelEnum GetLookAndFeel 
		{ 
			get { return LookAndFeelEnum.Office2010; } 
		}
	}

	#endregion

	#region Utility

	/// <summary> Pair of two objects </summary>
	public class Pair 
	{
		/// <summary>
		/// Both members hold any object, including null, which the parameterless constructor sets.
		/// </summary>
		private object _first;
		private object _second;
		public object First 
		{ 
			get { return _first; } 
			set { _first = value; } 
		}
		public object Second 
		{ 
			get { return _second; } 
			set { _second = value; } 
		}

		public Pair()
		{
			_first  = null;
			_second = null;
		}
		public Pair( object first , object second )
		{
			_first  = first;
			_second = second;
		}		
	}
	
	/// <summary>
	/// Line helpers that keep lines inside rect, drawing the right and bottom edges at Right-1 and
	/// Bottom-1 as FillRectangle would fill.
	/// </summary>
	internal static class BorderDrawer 
	{
		/// <summary>
		/// Draws the four edges with each end pulled in one pixel, leaving the corner pixels
		/// unpainted. For example, rect 0,0,10,6 gives a top line at y=0 over x=1..8, a right line
		/// at x=9 over y=1..4, a bottom line at y=5 and a left line at x=0.
		/// </summary>
		public static void DrawFrameWithCorners( Graphics g, Rectangle rect, Pen pen, Color penColor, bool reserveAlpha = true) 
		{
			// Only when reserveAlpha is set and penColor is visible does each corner get one pixel
			// just inside it, at (1,1), (8,1), (8,4) and (1,4) in the example, softening the cut
			// corners.
			if ( reserveAlpha && penColor != Color.Transparent && penColor != Color.Empty)
			{
				// A 1×1 bitmap holding the color at alpha 128 is stamped unscaled at each corner
				// point and disposed afterwards.
				using ( Bitmap bmp = new Bitmap(1,1))
				{
					bmp.SetPixel(0,0, Color.FromArgb( 128, penColor ) );
					g.DrawImageUnscaled( bmp, rect.Left + 1, rect.Top + 1,1,1);
					g.DrawImageUnscaled( bmp, rect.Right - 2, rect.Top + 1,1,1);
					g.DrawImageUnscaled( bmp, rect.Right - 2, rect.Bottom - 2,1,1);
					g.DrawImageUnscaled( bmp, rect.Left + 1, rect.Bottom - 2 ,1,1);
				}
			}
			
			g.DrawLine( pen, rect.Left + 1, rect.Top, rect.Right - 2, rect.Top );
			g.DrawLine( pen, rect.Right - 1, rect.Top + 1, rect.Right - 1, rect.Bottom - 2 );
			g.DrawLine( pen, rect.Left + 1, rect.Bottom - 1, rect.Right - 2, rect.Bottom - 1 );
			g.DrawLine( pen, rect.Left, rect.Top + 1, rect.Left, rect.Bottom - 2 );
		}
		/// <summary>
		/// Draws the left, bottom and right edges and leaves the top open.
		/// </summary>
		public static void DrawThreeSides( Graphics g, Rectangle rect, Pen pen ) 
		{ 
			g.DrawLine( pen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1 );
			g.DrawLine( pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1 );
			g.DrawLine( pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1 );
		}
		public static void DrawTopEdge( Graphics g, Rectangle rect, Pen pen ) 
		{ 
			g.DrawLine( pen, rect.Left, rect.Top, rect.Right - 1, rect.Top );
		}
		public static void DrawBottomEdge( Graphics g, Rectangle rect, Pen pen ) 
		{ 
			g.DrawLine( pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1 );
		}
		public static void DrawLeftEdge( Graphics g, Rectangle rect, Pen pen ) 
		{ 
			g.DrawLine( pen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1 );
		}
		public static void DrawRightEdge( Graphics g, Rectangle rect, Pen pen ) 
		{ 
			g.DrawLine( pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1 );
		}
	}
	
	internal class ShortcutText2 
	{
		/// <summary>
		/// Inserts a plus after every Alt, Ctrl or Shift that is followed by more text, ignoring
		/// case; for example, the name CtrlShiftF4 becomes Ctrl+Shift+F4.
		/// </summary>
		private static string ChangeFormat( Shortcut shortcut )
		{
			return _regMods.Replace(shortcut.ToString(), "$&+" );
		}
		public static string FormatShortcut ( Shortcut shortcut ) 
		{
			return ChangeFormat( shortcut );
		}
		/// <summary>
		/// An empty ShortcutText falls back to formatting the Shortcut value. Custom text is
		/// returned only while a nonzero shortcut is assigned, and an empty string otherwise.
		/// </summary>
		public static string FormatShortcut ( CalviNix command ) 
		{
			if ( string.IsNullOrEmpty( command.ShortcutText ) )
				return ChangeFormat( command.Shortcut );
			else if (command.Shortcut != 0 )
				return command.ShortcutText;
			else 
				return string.Empty;
		}
		/// <summary>
		/// Builds a Shortcut member name from a key and modifier flags, then parses it; names the
		/// converter does not accept return Shortcut.None.
		/// </summary>
		public static Shortcut BuildShortcut( int keyData, bool alt, bool ctrl, bool shift )
		{
			Keys key1 = (Keys)keyData;
			string key = key1.ToString();
			// Keys names digits D0 to D9; the leading D is dropped, and the renames below adapt
			// other key names to the Shortcut member spelling.
			if (key.CompareTo("D0") >= 0 && key.CompareTo("D9") <= 0)
				key = key.Substring(1);
			else if (key == "Delete")
				key = "Del";
			else if (key == "Insert")
				key = "Ins";
			else if (key == "Back")
				key = "Bksp";
			else if (key == "Left")
				key = "LeftArrow";
			else if (key == "Right")
				key = "RightArrow";
			else if (key == "Down")
				key = "DownArrow";
			else if (key == "Up")
				key = "UpArrow";

			// build the shortcut text
			if (shift) key = "Shift" + key;
			// Each prefix goes in front of the previous one, so modifiers end in Alt, Ctrl, Shift
			// order. For example, D1 with ctrl and shift becomes 1, then Shift1, then CtrlShift1,
			// which yields Shortcut.CtrlShift1.
			if (ctrl) key = "Ctrl" + key;
			if (alt) key = "Alt" + key;

			// return the associated shortcut
			if (_shortcutConverter.IsValid(key))
				return (Shortcut)_shortcutConverter.ConvertFromInvariantString(key);

			return Shortcut.None;
		}

		private static KeysConverter _converter = new KeysConverter();
		/// <summary>
		/// The lookahead (?=.) leaves a modifier at the very end of the text without a plus.
		/// </summary>
		private static Regex _regMods = new Regex( @"(Alt|Ctrl|Shift)(?=.)", RegexOptions.IgnoreCase | RegexOptions.Compiled );
		/// <summary>
		/// Enum converter used to test and parse Shortcut member names.
		/// </summary>
		private static TypeConverter _shortcutConverter = TypeDescriptor.GetConverter(typeof(Shortcut));
	}

	/// <summary>
	/// Shows the active MDI child's system menu and its minimize, restore and close buttons on the
	/// owning main menu. The menu becomes a link at the front of the owner's command links, and the
	/// buttons sit on a borderless toolbar aligned to the right of the owner form's client area.
	/// </summary>
	internal sealed class MdiSystemMenu
	{
		/// <summary>
		/// True once every system command reported Available after the last build or update; while
		/// it is false, Attach rebuilds.
		/// </summary>
		bool _ok = false;
		CalviNixMenu _sysMenuCommand;					// system MDI menu
		/// <summary>
		/// Widest toolbar width seen so far; it never shrinks and is used to right-align the
		/// toolbar.
		/// </summary>
		int _sysMenuWidth = 0;
		
		CalviNixLink _sysMenuLink;						// link to system MDI menu
		C1ToolBar _sysMenuBar;     						// tool bar with links
		/// <summary>
		/// Attach state, reported by IsAttached; LayoutToolBar does nothing while it is false.
		/// </summary>
		bool _visible = false;
		C1MainMenu _owner;

		public MdiSystemMenu( C1MainMenu owner ) 
		{
			_owner = owner;
		}

		public bool IsAttached { get{ return _visible; } }
		/// <summary>
		/// Zero while detached or before the toolbar exists.
		/// </summary>
		public int GetToolBarWidth { get{ return (_visible && _sysMenuBar != null)? _sysMenuBar.Width : 0; } }
		public CalviNixLink GetCommandLink { get { return _sysMenuLink; } }

		public void Attach()
		{
			if (!_visible)
			{
				// The first call builds the commands, link and toolbar; later calls re-query the
				// native menus only when the previous build was incomplete.
				if (_sysMenuCommand == null)
				{
					InitSysMenu();		// create items
				}
				else
				{
					if (!_ok) RebuildSysMenu();		// create actual items
				}
				_sysMenuLink.Command = _sysMenuCommand;
				Form form = ((ICommandBarHost)_owner).GetOwnerForm();
				if (form != null)
				{
					form.SuspendLayout();

					// Button enablement and visibility follow the active child's MinimizeBox,
					// MaximizeBox and ControlBox. A child without ControlBox gets neither the menu
					// link nor visible buttons.
					Form activeMdiChild = ((ICommandBarHost)_owner).GetOwnerForm().ActiveMdiChild;
					if (activeMdiChild != null)
					{
						_sysMenuMinimize.Enabled = activeMdiChild.MinimizeBox;
						_sysMenuRestore.Enabled = activeMdiChild.MaximizeBox;
						
						_sysMenuMinimize.Visible = _sysMenuMinimize.Available && activeMdiChild.ControlBox;
						_sysMenuRestore.Visible = _sysMenuRestore.Available && activeMdiChild.ControlBox;
						_sysMenuClose.Visible = _sysMenuClose.Available && activeMdiChild.ControlBox;
					
						// Index 0 puts the system menu link first among the owner's links.
						if (activeMdiChild.ControlBox) _owner.CommandLinks.Insert(0, _sysMenuLink);

						// show menu if there are some buttons
						if (_sysMenuMinimize.Visible || _sysMenuRestore.Visible || _sysMenuClose.Visible)
							_owner.Controls.Add(_sysMenuBar);
					}

					form.ResumeLayout();
				}

				// Set even when no owner form or active child was found; the setup above is not
				// repeated until Detach clears the flag.
				_visible = true;
			}

			// The icon and layout refresh on every call, also while already attached, so a newly
			// activated child's icon is shown.
			_sysMenuCommand.Icon = GetWindowIcon();
			LayoutToolBar();
		}
		public void Detach()
		{
			if (!_visible) return; // already turned off
			// Stays attached while any MDI child of the owner form is maximized, provided an
			// active child exists.
			if (GetOwnerFormIsMaximized( ((ICommandBarHost)_owner).GetOwnerForm() )) return;
			
			_visible = false;

			_owner.SuspendLayout();
			_owner.CommandLinks.Remove(_sysMenuLink);
			_sysMenuLink.Command = null;
			_owner.Controls.Remove(_sysMenuBar);
			_owner.ResumeLayout();
		}

		/// <summary>
		/// Places the toolbar one pixel inside the owner form's client width, using the widest
		/// width seen; for example, client width 800 and width 54 give Left 745.
		/// </summary>
		public void LayoutToolBar()
		{
			if (!_visible) return;

			Form ownerForm = ((ICommandBarHost)_owner).GetOwnerForm();
			if (ownerForm == null) return;

			if (_sysMenuWidth < _sysMenuBar.Width) _sysMenuWidth = _sysMenuBar.Width;

			_sysMenuBar.Left = ownerForm.ClientSize.Width - _sysMenuWidth - 1;
			// Top is 2 when the owner is at least two pixels taller than the bar and smaller
			// otherwise, never below 0; for example, owner 19 with bar 18 gives 1, and owner 16
			// gives 0.
			_sysMenuBar.Top = Math.Min(2, _owner.Height - _sysMenuBar.Height);
			if (_sysMenuBar.Top < 0) _sysMenuBar.Top = 0;
			_sysMenuBar.Width = _sysMenuWidth;
		}

		internal bool HasToolBar { get { return _sysMenuBar != null; } }
		
		/// <summary>
		/// A Custom owner style is not copied; the toolbar takes the owner's VisualStyleBase
		/// instead.
		/// </summary>
		internal void ApplyVisualStyle()
		{
			if (_sysMenuBar != null && _owner != null)
				if (_owner.VisualStyle != VisualStyle.Custom)
					_sysMenuBar.VisualStyle = _owner.VisualStyle;
				else 
					_sysMenuBar.VisualStyle = _owner.VisualStyleBase;
		}
		/// <summary>
		/// Requires the toolbar to exist, so InitSysMenu must have run first.
		/// </summary>
		internal void ApplyBackColor()
		{
			_sysMenuBar.BackColor = _owner.BackColor;
		}
		internal void ApplyLayout()
		{

		}

		// Windows related private procedures
		private bool GetOwnerFormIsMaximized(Form form)
		{
			// Returns true only for an MDI container with an active child and at least one
			// maximized child.
			if (form == null || form.IsMdiContainer == false) return false;
			if (form.ActiveMdiChild == null) return false;
			
			foreach (Form child in form.MdiChildren)
				if (child.WindowState == FormWindowState.Maximized) return true;

			return false;
		}
		private void GetOwnerSystemMenuHandles( out IntPtr ownerFormSystemMenuHandle, out IntPtr ownerFormActiveMdiChildSystemMenuHandle ) 
		{
			// Both handles stay IntPtr.Zero without an owner form, and the child handle stays zero
			// without an active child.
			ownerFormSystemMenuHandle = ownerFormActiveMdiChildSystemMenuHandle = IntPtr.Zero;
			Form ownerForm = ((ICommandBarHost)_owner).GetOwnerForm();
			if ( ownerForm != null) 
			{
				ownerFormSystemMenuHandle = C1.Util.Win.NativeMethods.GetSystemMenu( ownerForm.Handle, false );
				if (ownerForm.ActiveMdiChild != null) 
					ownerFormActiveMdiChildSystemMenuHandle = C1.Util.Win.NativeMethods.GetSystemMenu( ownerForm.ActiveMdiChild.Handle, false );
			}
		}
		private void RestoreSysMenuCommandHandles( IntPtr ownerFormSystemMenuHandle, IntPtr ownerFormActiveMdiChildSystemMenuHandle ) 
		{
		}

		//Buil System Buttons
		private void InitSysMenu()
		{
			// Creates the menu command through the owner's holder, fills it with seven system
			// commands and then builds the toolbar. Each command gets both native menu handles, a
			// command id, its text and a shortcut; Close is bound to Ctrl+F4 and Next to Ctrl+F6.
			IntPtr handle, childHandle;
			GetOwnerSystemMenuHandles(out handle, out childHandle);
			
			CalviNixHolder holder = ((ICommandBarHost)_owner).AcquireHolder();
			_sysMenuCommand = holder.CreateCommand( typeof( CalviNixMenu ) ) as CalviNixMenu;
			_sysMenuCommand.HideNonRecentLinks = false;
			_sysMenuCommand.Name = "_popSysMenu";
			_sysMenuCommand.Icon = GetWindowIcon();
			
			_sysMenuCommand.CommandLinks.BeginUpdate();
			
			_sysMenuRestore = new MdiSystemCommand( handle, childHandle, holder, 61728, "Restore", Shortcut.None, true, true );
			_sysMenuCommand.CommandLinks.Add(new CalviNixLink(_sysMenuRestore));
			_sysMenuMove = new MdiSystemCommand( handle, childHandle, holder, 61456, "Move", Shortcut.None, false, false );
			// Move, Size and Next show as text only in the menu, and Close's link carries a
			// delimiter.
			int index  = _sysMenuCommand.CommandLinks.Add(new CalviNixLink(_sysMenuMove));
			_sysMenuCommand.CommandLinks[index].ButtonLook = C1.Win.CalviNix.ButtonLookFlags.Text;
			_sysMenuSize = new MdiSystemCommand( handle, childHandle, holder, 61440, "Size", Shortcut.None, false, false );
			index = _sysMenuCommand.CommandLinks.Add(new CalviNixLink(_sysMenuSize));
			_sysMenuCommand.CommandLinks[index].ButtonLook = C1.Win.CalviNix.ButtonLookFlags.Text;
			_sysMenuMinimize = new MdiSystemCommand( handle, childHandle, holder, 61472, "Minimize", Shortcut.None, true, true );
			_sysMenuCommand.CommandLinks.Add(new CalviNixLink(_sysMenuMinimize));
			_sysMenuMaximize = new MdiSystemCommand( handle, childHandle, holder, 61488, "Maximize", Shortcut.None, true, false );
			_sysMenuCommand.CommandLinks.Add(new CalviNixLink(_sysMenuMaximize));
			_sysMenuClose = new MdiSystemCommand( handle, childHandle, holder, 61536, "Close", Shortcut.CtrlF4, true, true );
			index  = _sysMenuCommand.CommandLinks.Add(new CalviNixLink(_sysMenuClose));
			_sysMenuCommand.CommandLinks[index].Delimiter = true;
			_sysMenuNext = new MdiSystemCommand( handle, childHandle, holder, 61504, "Next", Shortcut.CtrlF6, false, true );
			index  = _sysMenuCommand.CommandLinks.Add(new CalviNixLink(_sysMenuNext));
			_sysMenuCommand.CommandLinks[index].ButtonLook = C1.Win.CalviNix.ButtonLookFlags.Text;

			_sysMenuCommand.CommandLinks.EndUpdate();

			RestoreSysMenuCommandHandles( handle, childHandle );

			// The link shows only an image, which Attach sets to the window icon.
			_sysMenuLink = new CalviNixLink();
			_sysMenuLink.ButtonLook = ButtonLookFlags.Image;

			_sysMenuBar = new C1ToolBar(true);

			((ICommandBarHost)_sysMenuBar).AttachToHolder( _owner.CommandHolder, _owner.FindForm() );
			_sysMenuBar.Name = "_barMDISys";
			// Style and color are copied only after the toolbar exists and is attached to the
			// owner's holder, because both helpers write to it.
			ApplyVisualStyle();
			ApplyBackColor();
			ApplyLayout();

			_sysMenuBar.Border.Width = 0;
			
			_sysMenuBar.Text = "MDISysMenu";
			_sysMenuBar.ButtonLookHorz = ButtonLookFlags.Image;
			
			// Only minimize, restore and close appear on the toolbar, drawn image-only with no
			// border.
			_sysMenuBar.CommandLinks.BeginUpdate();
			_sysMenuBar.CommandLinks.Add(new CalviNixLink(_sysMenuMinimize));
			_sysMenuBar.CommandLinks.Add(new CalviNixLink(_sysMenuRestore));
			_sysMenuBar.CommandLinks.Add(new CalviNixLink(_sysMenuClose));
			_sysMenuBar.CommandLinks.EndUpdate();

			_sysMenuBar.MinButtonSize = 18;
			
			// True only if all seven commands report Available; otherwise the next Attach calls
			// RebuildSysMenu.
			_ok = _sysMenuRestore.Available && _sysMenuMinimize.Available && _sysMenuMaximize.Available && _sysMenuClose.Available && _sysMenuMove.Available && _sysMenuNext.Available && _sysMenuSize.Available;
		}
		private void RebuildSysMenu()
		{
			// Re-reads the native menu handles and updates every command.
			IntPtr ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle;
			GetOwnerSystemMenuHandles(out ownerFormSysMenuHandle, out ownerFormActiveMdiChildSysMenuHandle);

			bool ok = true;
			// Writing ok after && makes each Update run even after an earlier one failed; _ok ends
			// true only when all seven succeed.
			ok = _sysMenuRestore.Update( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle ) && ok;
			ok = _sysMenuMinimize.Update( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle ) && ok;
			ok = _sysMenuMaximize.Update( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle ) && ok;
			ok = _sysMenuClose.Update( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle ) && ok;
			ok = _sysMenuMove.Update( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle ) && ok;
			ok = _sysMenuNext.Update( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle ) && ok;
			ok = _sysMenuSize.Update( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle ) && ok;

			RestoreSysMenuCommandHandles( ownerFormSysMenuHandle, ownerFormActiveMdiChildSysMenuHandle );

			_ok = ok;
		}
			
		// Buttons
		private MdiSystemCommand _sysMenuRestore;
		/// <summary>
		/// The toolbar links reuse the same minimize, restore and close commands as the menu.
		/// </summary>
		private MdiSystemCommand _sysMenuMinimize;
		private MdiSystemCommand _sysMenuMaximize;
		private MdiSystemCommand _sysMenuClose;
		private MdiSystemCommand _sysMenuMove;
		private MdiSystemCommand _sysMenuNext;
		private MdiSystemCommand _sysMenuSize;

		/// <summary>
		/// Prefers the active MDI child's icon, then the owner form's icon; it returns null when
		/// neither exists or there is no owner form.
		/// </summary>
		private Icon GetWindowIcon()
		{
			Form form = ((ICommandBarHost)_owner).GetOwnerForm();
			if (form != null)
			{
				Form activeMdiChild = form.ActiveMdiChild;
				if (activeMdiChild != null && activeMdiChild.Icon != null)
					return activeMdiChild.Icon;
				if (form.Icon != null)
					return form.Icon;
			}
			return null;
		}
	}

	#endregion
}
