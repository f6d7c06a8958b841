/*
 * Copies a radial menu style's tooltip colors and font to the built-in tooltip and repaints the
 * menu unless an animation is in progress.
 */
using C1.Win.CalviNix.Styles.RadialMenu;
using C1.Win.C1Themes;

internal partial class RadialMenuControl
{
    #region Internal methods

    /// <summary>
    /// Applies the specified style.
    /// </summary>
    internal void ApplyStyle(BaseStyle style)
    {
        if (style == null) return;
        // A style of another type leaves MenuStyle null, and the tooltip settings are then
        // skipped.
        MenuStyle = style as RadialMenuStyle;
        if (MenuStyle?.Tooltip != null)
        {
            _toolTip.BackColor = MenuStyle.Tooltip.BackColor;
            _toolTip.BackgroundGradient = 0;
            _toolTip.BorderColor = MenuStyle.Tooltip.BorderColor;
            _toolTip.ForeColor = MenuStyle.Tooltip.ForeColor;
            _toolTip.Font = MenuStyle.Tooltip.Font;
        }

        // Redraws unless an animation is running.
        if (!_animating)
        {
            Redraw(null);
        }
    }
    #endregion
}
