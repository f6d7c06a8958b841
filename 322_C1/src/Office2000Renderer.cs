using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

#region FlatTopicBarRenderer

/// <summary>
/// Rendering for the C1TopicBar in flat standard Windows style.
/// </summary>
internal class FlatTopicBarRenderer : TopicBarRenderer
{
    public FlatTopicBarRenderer(VisualStyle visualStyle)
        : base(visualStyle)
    {
    }

    #region Actually rendering methods
    
    /// <summary>
    /// Draws the title background of a page.
    /// </summary>
    /// <param name="bar">C1TopicBar.</param>
    /// <param name="g">Graphics for drawing.</param>
    /// <param name="r">Background Rectangle. </param>
    /// <param name="special">true if page is special. </param>
    /// <param name="hot">true if hot. </param>
    /// <param name="pressed">true if pressed. </param>
    /// <param name="style">true if using the rendering style. </param>
    /// <param name="color">Background color.</param>
    public override void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color)
    {
        using (SolidBrush brush = new SolidBrush(color))
        {
            g.FillRectangle(brush, r);
        }
    }

    /// <summary>
    /// Draws the text of a page.
    /// </summary>
    /// <param name="bar">C1TopicBar.</param>
    /// <param name="g">Graphics for drawing.</param>
    /// <param name="r">Background Rectangle.</param>
    /// <param name="text">Text to draw.</param>
    /// <param name="font">Font with which to draw text.</param>
    /// <param name="color">Text color.</param>
    /// <param name="sf">StringFormat with which to draw text.</param>
    /// <param name="special">true if page is special. </param>
    /// <param name="hover">true if mouse is over.</param>
    public override void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool special, bool hover)
    {
        using (SolidBrush brush = new SolidBrush(color))
        {
            g.DrawString(text, font, brush, r, sf);
        }
    }

    /// <summary>
    /// Draws the text of a link.
    /// </summary>
    /// <param name="bar">C1TopicBar.</param>
    /// <param name="g">Graphics for drawing.</param>
    /// <param name="r">Background Rectangle.</param>
    /// <param name="text">Text to draw.</param>
    /// <param name="font">Font with which to draw text.</param>
    /// <param name="color">Text color.</param>
    /// <param name="sf">StringFormat with which to draw text.</param>
    /// <param name="hover">true if mouse is over.</param>
    /// <param name="enabled">true if the link is enabled.</param>
    public override void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool hover, bool enabled)
    {
        using (SolidBrush brush = new SolidBrush(color))
        {
            g.DrawString(text, font, brush, r, sf);
        }
    }

    /// <summary>
    /// Draws the body background of a page.
    /// </summary>
    /// <param name="bar">C1TopicBar.</param>
    /// <param name="g">Graphics for drawing.</param>
    /// <param name="r">Background Rectangle. </param>
    /// <param name="clip">Clip Rectangle. </param>
    /// <param name="special">true if page is special. </param>
    /// <param name="style">true if using the rendering style. </param>
    /// <param name="color">Background color.</param>
    public override void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color)
    {
        using (SolidBrush brush = new SolidBrush(color))
        {
            g.FillRectangle(brush, r);
        }
    }

    /// <summary>
    /// Draws the border of a page.
    /// </summary>
    /// <param name="bar">C1TopicBar.</param>
    /// <param name="g">Graphics for drawing.</param>
    /// <param name="r">Background Rectangle. </param>
    /// <param name="special">true if page is special. </param>
    /// <param name="style">true if using the rendering style. </param>
    /// <param name="color">Border color.</param>
    public override void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color)
    {
        // DrawRectangle paints one pixel past its width and height, so the size is shrunk to keep
        // the border inside r.
        r.Width -= 1;
        r.Height -= 1;

        using (Pen p = new Pen(color))
        {
            g.DrawRectangle(p, r);
        }
    }

    /// <summary>
    /// Draws the current page indicator of a page.
    /// </summary>
    /// <param name="bar">C1TopicBar.</param>
    /// <param name="g">Graphics for drawing.</param>
    /// <param name="r">Background Rectangle.</param>
    /// <param name="special">true if page is special. </param>
    /// <param name="collapsed">true if collapsed. </param>
    /// <param name="hot">true if hot. </param>
    /// <param name="style">true if using the rendering style. </param>
    /// <param name="color">Indicator color.</param>
    public override void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hot, bool style, Color color)
    {
        // Centres a 16x16 glyph vertically and insets it by the same margin from the left. For a
        // 24 pixel tall title the offset is 4 on both axes.
        Rectangle r1 = new Rectangle(r.Left + (r.Height - 16) / 2, r.Top + (r.Height - 16) / 2, 16, 16);

        if (collapsed)
        {
            SysImages.DrawDownArrow(g, color, r1);
        }
        else
        {
            SysImages.DrawUpArrow(g, color, r1);
        }

        if (hot)
        {
            // The raised frame is drawn only while the indicator is hot.
            ControlPaint.DrawBorder3D(g, r1, Border3DStyle.RaisedInner);
        }
    }

    /// <summary>
    /// One shared arrow drawer is used for all flat renderers.
    /// </summary>
    static SysImages SysImages = new SysImages();
    #endregion
}

/// <summary>
/// Default flat rendering for the C1TopicBar.
/// </summary>
internal class DefaultFlatTopicBarRenderer : FlatTopicBarRenderer
{
    public DefaultFlatTopicBarRenderer(VisualStyle visualStyle)
        : base(visualStyle)
    {
    }
}

#endregion
