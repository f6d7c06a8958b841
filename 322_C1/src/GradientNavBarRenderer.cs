/*
 * A gradient-themed nav bar renderer built on the theme-colour renderer. It reports a border frame
 * and takes panel border colours from the theme's extra colours according to button state. Fills
 * use a symmetric three-stop vertical gradient, no dragger image is drawn, and the collapse button
 * shows the 2010 arrow tinted with the collapse foreground colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix;

internal class GradientNavBarRenderer : ThemeColorNavBarRenderer
{
    public GradientNavBarRenderer(VisualStyle style) : base(style) { }

    public override bool UsesBorderFrame
    {
        get { return true; }
    }

    /// <summary>
    /// States take precedence as selected, then pressed, then highlighted. For example, a selected
    /// and highlighted panel gets ExtraColor3, and a panel in none of these states gets
    /// ExtraColor1.
    /// </summary>
    public override Color GetPanelBorderColor(C1NavBar navBar, bool highlighted, bool pressed, bool selected)
    {
        if (selected)
            return navBar.Theme.ExtraColor3;
        if (pressed)
            return navBar.Theme.ExtraColor4;
        if (highlighted)
            return navBar.Theme.ExtraColor2;
        return navBar.Theme.ExtraColor1;
    }

    /// <summary>
    /// Outer colour at both edges and the middle colour at the centre, so the band is lightest or
    /// darkest in its middle. The 90 degree angle runs the gradient top to bottom, and the empty
    /// end colours are overridden by InterpolationColors. The brush is created here and returned
    /// undisposed, so the caller owns it.
    /// </summary>
    public override LinearGradientBrush CreateGradientBrush(Color outer, Color middle, Rectangle bounds)
    {
        ColorBlend blend = new ColorBlend();
        blend.Colors = new Color[] { outer, middle, outer };
        blend.Positions = new float[] { 0f, 0.5f, 1f };
        LinearGradientBrush br = new LinearGradientBrush(bounds, Color.Empty, Color.Empty, 90f);
        br.InterpolationColors = blend;
        return br;
    }

    #region Dragger
    /// <summary>
    /// Empty override, so this renderer draws no grip image on the dragger.
    /// </summary>
    public override void DrawDraggerImage(C1NavBar navBar, Graphics g, Rectangle r)
    {
    }
    #endregion

    /// <summary>
    /// CollapseLeft is the fallback when CollapseState matches none of the four cases. rr is passed
    /// by reference, so PrepareImageNoScale can change where the prepared image is drawn.
    /// </summary>
    protected override void DrawCollapseImage(C1NavBar navBar, Graphics graphics, Rectangle rect)
    {
        Image img = ImageStore.CollapseLeft;
        Rectangle rr = rect;
        switch (navBar.CollapseState)
        {
            case CollapsePosition.Bottom:
                img = PrepareImageNoScale(ImageStore.CollapseBottom2010, Color.Empty, GetCollapseImageForeColor(navBar), ref rr);
                break;
            case CollapsePosition.Left:
                img = PrepareImageNoScale(ImageStore.CollapseLeft2010, Color.Empty, GetCollapseImageForeColor(navBar), ref rr);
                break;
            case CollapsePosition.Right:
                img = PrepareImageNoScale(ImageStore.CollapseRight2010, Color.Empty, GetCollapseImageForeColor(navBar), ref rr);
                break;
            case CollapsePosition.Top:
                img = PrepareImageNoScale(ImageStore.CollapseTop2010, Color.Empty, GetCollapseImageForeColor(navBar), ref rr);
                break;
        }
        DrawImage(navBar, graphics, img, rr);
    }
}
