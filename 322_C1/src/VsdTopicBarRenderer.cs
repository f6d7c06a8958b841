/*
 * Supplies themed C1TopicBar renderers. The Explorer bar renderer draws through ThemeHelper with
 * the EXPLORERBAR theme class whenever a method's style flag is set, and falls back to plain color
 * fills otherwise. The Office 2007 renderer takes brushes and colors from the bar's style
 * descriptor, cast to VsdOffice2007, and maps page state onto toolbar button states. The custom
 * renderer extends it and draws from a TopicBarAppearance, whose per-state backgrounds, border
 * colors and optional glyphs replace the descriptor's.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Util.Win;
#endregion

#region ExplorerBarTopicBarRenderer

/// <summary>
/// Every themed call passes _classes, so the part and state ids below are read within the Explorer
/// bar theme class.
/// </summary>
internal class ExplorerBarTopicBarRenderer : TopicBarRenderer
{
	ThemeHelper _uxTheme = new ThemeHelper();

	CLASSES _classes = CLASSES.EXPLORERBAR;

	#region Ctors and Dtor
	public ExplorerBarTopicBarRenderer( VisualStyle visualStyle )
		: base( visualStyle )
	{
	}

	public override void Dispose()
	{
		( (IDisposable)_uxTheme ).Dispose();
	}
	#endregion // Ctors and Dtor

	#region Methods
	public override bool DependsOnThemes()
	{
		return true;
	}
	#endregion // Methods

	#region Im Public Properties
	public bool ThemeAvailable
	{
		get { return ThemeHelper.IsThemed; }
	}
	#endregion // Im Public Properties

	#region Overrides of CVisualStyle

	/// <summary>
	/// The special flag selects one of two theme part ids. Clip is passed on, so only the part of r
	/// inside it is painted.
	/// </summary>
	public override void DrawPageBodyBackground( C1TopicBar bar, Graphics g,
		Rectangle r, Rectangle clip, bool special, bool style, Color color )
	{
		if( style )
		{
			int part = special ? 9 : 5;
			
			_uxTheme.DrawBackgroundClippedOnGraphics( g, r, clip, part, 0, _classes );
		}
		else
		{
			using( Brush brush = new SolidBrush( color ) )
				g.FillRectangle( brush, r );
		}
	}

	public override void DrawPageBorder( C1TopicBar bar, Graphics g, Rectangle r,
		bool special, bool style, Color color )
	{
		if( style )
		{
			int part = special ? 9 : 5;

			// left, right and bottom edges
			_uxTheme.DrawEdgeOnGraphics( g, r, part, 0, 0u, 13u, _classes );
		}
		else
		{
			using( Pen pen = new Pen( color ) )
				g.DrawRectangle( pen, r );
		}
	}

	/// <summary>
	/// A background image makes this return false and paint nothing. Otherwise the theme background
	/// is drawn only when BackColor equals both the descriptor's back color and
	/// Control.DefaultBackColor; any other BackColor is filled as a solid color.
	/// </summary>
	public override bool DrawControlBackground( C1TopicBar bar, Graphics g, Rectangle r )
	{
		if( bar.BackgroundImage != null )
			return false;

		VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck( bar );

		if( !bar.BackColor.Equals( vsd.BackColor ) || !bar.BackColor.Equals( Control.DefaultBackColor ) )
		{
			Brush brush = vsd.CreateBrush( bar.BackColor );
			g.FillRectangle( brush, r );
		}
		else
		{
			_uxTheme.DrawBackgroundOnGraphics( g, r, 0, 0, _classes );
		}
		
		return true;
	}

	/// <summary>
	/// The special flag selects one of two title part ids, drawn across all of r.
	/// </summary>
	public override void DrawPageTitleBackground( C1TopicBar bar, Graphics g, Rectangle r,
		bool special, bool hot, bool pressed, bool style, Color color )
	{
		if( style )
		{
			int part = special ? 12 : 8;

			_uxTheme.DrawBackgroundOnGraphics( g, r, part, 0, _classes );
		}
		else
		{
			using( Brush brush = new SolidBrush( color ) )
				g.FillRectangle( brush, r );
		}
	}


	/// <summary>
	/// With style set, the part id follows special and collapsed (four combinations), and the state
	/// is 2 when hot, else 1. The glyph goes in a square of side r.Height at the right end, so r
	/// (0, 0, 200, 24) becomes (176, 0, 24, 24). Without style, the arrow fills all of r.
	/// </summary>
	public override void DrawPageIndicator( C1TopicBar bar, Graphics g, Rectangle r,
		bool special, bool collapsed, bool hot, bool style, Color color )
	{
		if( style )
		{
			int id;

			if( special )
				id = !collapsed ? 10 : 11;
			else
				id = !collapsed ? 6 : 7;

			int state = hot ? 2 : 1;
			r = new Rectangle( r.Right - r.Height, r.Top, r.Height, r.Height );
			_uxTheme.DrawBackgroundOnGraphics( g, r, id, state, _classes );
		}
		else
		{
			if( collapsed )
				CommandBarRenderer.SysImages.DrawDownArrow( g, color, r );
			else
				CommandBarRenderer.SysImages.DrawUpArrow( g, color, r );
		}
	}

	public override void DrawPageTitleText( C1TopicBar bar, Graphics g, Rectangle r,
		string text, Font font, Color color, StringFormat sf, bool special, bool hover )
	{
		using( Brush brush = new SolidBrush( color ) )
			g.DrawString( text, font, brush, r, sf );
	}

	public override void DrawLinkText( C1TopicBar bar, Graphics g, Rectangle r,
		string text, Font font, Color color, StringFormat sf, bool hover, bool enabled )
	{
		using( Brush brush = new SolidBrush( color ) )
			g.DrawString( text, font, brush, r, sf );
	}

	/// <summary>
	/// Reads one color from the theme for a fixed part, state and property id.
	/// </summary>
	public Color GetThemeColor( bool special, int opacity )
	{
		return _uxTheme.GetColor( 8, 1, 3803, _classes );
	}
	#endregion // Overrides of CVisualStyle
}
#endregion

#region Office2007TopicBarRenderer

/// <summary>
/// Most overrides assume the bar's descriptor is a VsdOffice2007. The as cast yields null for any
/// other descriptor, and the member access that follows would then throw.
/// </summary>
internal class Office2007TopicBarRenderer : TopicBarRenderer
{
    #region Ctors and Dtor
    public Office2007TopicBarRenderer(VisualStyle visualStyle)
		: base( visualStyle )
	{
	}
	#endregion // Ctors and Dtor

	#region Methods

	/// <summary>
	/// Pressed takes priority over the other flags. Checked without hot gives TS_CHECKED; hot gives
	/// TS_HOTCHECKED or TS_HOT; anything else gives TS_NORMAL. Callers pass special as the checked
	/// flag, so special=true, hot=true, pressed=false yields TS_HOTCHECKED.
	/// </summary>
	private static TOOLBAR GetToolBarItem( bool _checked, bool hot, bool pressed )
	{
		TOOLBAR item = TOOLBAR.TS_NORMAL;

		if( pressed )
			item = TOOLBAR.TS_PRESSED;
		else if( _checked && !hot )
			item = TOOLBAR.TS_CHECKED;
		else if( hot )
			item = _checked ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;

		return item;
	}
	#endregion // Methods

	#region Overrides of VisualStyle
    /// <summary>
    /// Uses the same back-color rule as the base class, except that the default case fills with the
    /// descriptor's menu main-area color.
    /// </summary>
    public override bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
    {
        if (bar.BackgroundImage != null)
        {
            return false;
        }

        VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
        Brush brush;

        if (!bar.BackColor.Equals(vsd.BackColor) || !bar.BackColor.Equals(Control.DefaultBackColor))
        {
            brush = vsd.CreateBrush(bar.BackColor);
        }
        else
        {
            brush = vsd.CreateBrush(vsd.MenuColor.MainArea);
        }
        g.FillRectangle(brush, r);
        return true;
    }

    public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r,
		string text, Font font, Color color, StringFormat sf, bool special, bool hover)
	{
		Brush brush = ( GetStyleDescriptorAndCheck( bar ) as VsdOffice2007 ).CreateForeBrush( color );
		g.DrawString( text, font, brush, r, sf );
	}

	public override void DrawLinkText( C1TopicBar bar, Graphics g, Rectangle r,
		string text, Font font, Color color, StringFormat sf, bool hover, bool enabled )
	{
		using( Brush brush = new SolidBrush( color ) )
			g.DrawString( text, font, brush, r, sf );
	}

	/// <summary>
	/// The gradient brush is sized to the full r, while the fill and its three-sided inner border
	/// are inset by 1 pixel. r is restored before the glow border, so the outermost ring gets the
	/// navigation bar border color.
	/// </summary>
	public override void DrawPageTitleBackground( C1TopicBar bar, Graphics g, Rectangle r,
		bool special, bool hot, bool pressed, bool style, Color color )
	{
		if( style )
		{
            VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
            TOOLBAR toolBarItem = GetToolBarItem( special, hot, pressed );
			VsdOffice2007.BtnColors btnColors = vsd.GetBtnColors( toolBarItem );
			Brush brush = vsd.CreateTopDownBrush( btnColors, r, false );

			r.Inflate( -1, -1 );
			g.FillRectangle( brush, r );
			BorderPainter.DrawThreeSidedBorder( g, r, vsd.CreatePen( btnColors.InnerBorder ) );

			Color color2 = vsd.NavBarColor.BorderColor;
			r.Inflate( 1, 1 );
			BorderPainter.DrawGlowBorder( g, r, vsd.CreatePen( color2 ), color2, true );
		}
		else
		{
			using( Brush brush = new SolidBrush( color ) )
				g.FillRectangle( brush, r );
		}
	}

	/// <summary>
	/// Ignores style and special. The one-pixel inset leaves free the ring that DrawPageBorder
	/// paints around r.
	/// </summary>
	public override void DrawPageBodyBackground( C1TopicBar bar, Graphics g,
		Rectangle r, Rectangle clip, bool special, bool style, Color color )
	{
        VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
		Brush brush = vsd.CreateForeBrush( color );

		r.Inflate( -1, -1 );
		g.FillRectangle( brush, r );
	}

	public override void DrawPageBorder( C1TopicBar bar, Graphics g, Rectangle r,
		bool special, bool style, Color color )
	{
        VsdOffice2007 vsd = GetStyleDescriptorAndCheck(bar) as VsdOffice2007;
		BorderPainter.DrawGlowBorder( g, r, vsd.CreatePen( color ), color, true );
	}

	/// <summary>
	/// The glyph box is 16x16, centred vertically and indented from the left by the same margin, so
	/// a 24-pixel-high r puts it at (Left + 4, Top + 4). Heights below 16 give a negative margin.
	/// </summary>
	public override void DrawPageIndicator( C1TopicBar bar, Graphics g, Rectangle r,
		bool special, bool collapsed, bool hot, bool style, Color color )
	{
		Rectangle r1 = new Rectangle( r.Left + ( r.Height - 16 ) / 2, r.Top + ( r.Height - 16 ) / 2, 16, 16 );
		if( collapsed )
		{
			sysImages.DrawDownArrow( g, color, r1 );
		}
		else
		{
			sysImages.DrawUpArrow( g, color, r1 );
		}
	}
	#endregion // Overrides of VisualStyle

	/// <summary>
	/// Shared by this class and its subclasses. CustomTopicBarRenderer falls back to it when no
	/// glyph is set.
	/// </summary>
	protected static SysImages sysImages = new SysImages();
}
#endregion

#region DefaultOffice2007TopicBarRenderer
internal class DefaultOffice2007TopicBarRenderer : Office2007TopicBarRenderer
{
    public DefaultOffice2007TopicBarRenderer(VisualStyle visualStyle)
        : base(visualStyle)
    {
    }
}
#endregion

#region CustomTopicBarRenderer
/// <summary>
/// Reads colors and glyphs from the TopicBarAppearance passed at construction rather than from the
/// descriptor. The themed title background still needs a VsdOffice2007 descriptor for its border
/// pen.
/// </summary>
internal class CustomTopicBarRenderer : DefaultOffice2007TopicBarRenderer
{
    private C1TopicBar.TopicBarAppearance _appearance;

    #region Ctors and Dtor
    internal CustomTopicBarRenderer(VisualStyle visualStyle, C1TopicBar.TopicBarAppearance appearance)
        : base(visualStyle)
    {
        _appearance = appearance;
    }
    #endregion // Ctors and Dtor

    #region Overrides of VisualStyle
    /// <summary>
    /// Ignores BackgroundImage and bar.BackColor, and always reports that it painted.
    /// </summary>
    public override bool DrawControlBackground(C1TopicBar bar, Graphics g, Rectangle r)
    {
        Brush brush = new SolidBrush(_appearance.BackColor);
        g.FillRectangle(brush, r);
        return true;
    }


    public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool hover, bool enabled)
    {
        using (Brush brush = new SolidBrush(color))
            g.DrawString(text, font, brush, r, sf);
    }

    public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool special, bool hover)
    {
        using( Brush brush = new SolidBrush( color ) )
            g.DrawString( text, font, brush, r, sf );
    }

    public override void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color)
    {
        Brush brush = new SolidBrush( color );
        r.Inflate( -1, -1 );
        g.FillRectangle( brush, r );
    }
    
    public override void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color)
    {
        float borderSize = 1.0f;
        Pen borderPen = new Pen(color, borderSize);
        BorderPainter.DrawGlowBorder( g, r, borderPen, color, true );
    }

    /// <summary>
    /// With style set, the state key built from special, hot and pressed selects a
    /// NavBarElementStyle from StateBackgrounds. Its fill is inset by 1, and r is restored before
    /// the border, whose color is SpecialBorderColor for special pages and PageBorderColor
    /// otherwise.
    /// </summary>
    public override void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color)
    {
        if( style )
        {
            VsdOffice2007 vsd = GetStyleDescriptorAndCheck( bar ) as VsdOffice2007;
            string groupState = _appearance.BuildStateKey( special, hot, pressed );
            NavBarElementStyle provider = _appearance.StateBackgrounds[ groupState ];

            // The state fill is skipped when no style or background exists for this state, but
            // the border is still drawn.
            if( provider != null && provider.Background != null )
            {
                r.Inflate( -1, -1 );
                Brush brush = Office2007ThemeRenderer.CreateBrush3( provider, r );
                g.FillRectangle( brush, r );
                r.Inflate( 1, 1 );
            }
            Color color2 = special ? _appearance.SpecialBorderColor : _appearance.PageBorderColor;
            BorderPainter.DrawGlowBorder( g, r, vsd.CreatePen( color2 ), color2, true );
        }
        else
        {
            using( Brush brush = new SolidBrush( color ) )
                g.FillRectangle( brush, r );
        }
    }

    /// <summary>
    /// Uses the same 16x16 box as the base class. Each direction draws the appearance's glyph with
    /// color when that glyph is set, and the shared arrow otherwise.
    /// </summary>
    public override void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hot, bool style, Color color)
    {
        Rectangle r1 = new Rectangle( r.Left + ( r.Height - 16 ) / 2, r.Top + ( r.Height - 16 ) / 2, 16, 16 );
        if( collapsed )
        {
            if(_appearance.CollapseGlyph != null)
            {
                _appearance.CollapseGlyph.Draw(g, color, r1);
            } else
            {
                sysImages.DrawDownArrow(g, color, r1);
            }
        }
        else
        {
            if(_appearance.ExpandGlyph != null)
            {
                _appearance.ExpandGlyph.Draw(g, color, r1);
            } else
            {
                sysImages.DrawUpArrow(g, color, r1);
            }
        }
    }
    #endregion // Overrides of VisualStyle
}

#endregion
