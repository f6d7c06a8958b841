/*
 * Builds the fallback radial menu theme. CreateEmptyTheme creates a RadialMenuStyle owned by this
 * provider and fills in the layout numbers, window colors, navigation button colors and image,
 * tooltip and item settings, mostly from SystemColors and SystemFonts so the result follows the
 * user's Windows scheme.
 */
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.CalviNix.Styles.RadialMenu;

internal class RadialMenuThemeProvider : BaseThemeProvider
{
    #region implementation of BaseThemeProvider

    protected override BaseStyle CreateEmptyTheme()
    {
        // Passing this makes the provider the new style's theme provider.
        var style = new RadialMenuStyle(this);

        style.Padding = 2;
        style.Margins = 1;
        style.BorderGapAngle = 1.4;

        style.RadialMenuWindow.Default.BackColor = SystemColors.Control;
        style.RadialMenuWindow.Default.BorderColor = SystemColors.ControlDark;
        style.RadialMenuWindow.Disabled.BackColor = SystemColors.ControlDark;
        style.RadialMenuWindow.Disabled.BorderColor = SystemColors.ControlDarkDark;

        // Only the Default state of each navigation button case is set, and its colors match those
        // NavigationButtonStateStyle.OnGetUninitializedProperty returns.
        style.NavigationButton.BorderWidth = 1;
        style.NavigationButton.Collapsed.Default.BackColor = SystemColors.ControlDark;
        style.NavigationButton.Collapsed.Default.BorderColor = SystemColors.ControlDarkDark;

        style.NavigationButton.Top.Default.BackColor = SystemColors.ControlDark;
        style.NavigationButton.Top.Default.BorderColor = SystemColors.ControlDarkDark;

        style.NavigationButton.Nested.Default.BackColor = SystemColors.ControlDark;
        style.NavigationButton.Nested.Default.BorderColor = SystemColors.ControlDarkDark;
        // Only the Nested case gets an image. LoadImageResource throws when no embedded resource
        // name ends in ".rm_back0.png", and theme creation then fails.
        style.NavigationButton.Nested.Default.Image = DesignHelpers.LoadImageResource("rm_back0.png");

        style.Tooltip.PaddingVertical = 4;
        style.Tooltip.PaddingHorizontal = 4;
        style.Tooltip.BorderWidth = 1;
        style.Tooltip.Font = SystemFonts.DefaultFont;

        style.Tooltip.BackColor = SystemColors.Info;
        style.Tooltip.ForeColor = SystemColors.InfoText;
        style.Tooltip.BorderColor = SystemColors.InfoText;

        // The plain item border is set only for the Default item state, while the Expandable and
        // HotExpandable borders use HotTrack in all four item states.
        style.Item.Default.BorderStyle.Default.BorderColor = SystemColors.ButtonShadow;
        style.Item.Default.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Default.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;
        style.Item.Hot.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Hot.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;
        style.Item.Pressed.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Pressed.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;
        style.Item.Disabled.BorderStyle.Expandable.BorderColor = SystemColors.HotTrack;
        style.Item.Disabled.BorderStyle.HotExpandable.BorderColor = SystemColors.HotTrack;
        style.Item.Default.Font = SystemFonts.DefaultFont;
        style.Item.Default.BackColor = SystemColors.ButtonFace;
        style.Item.Default.ForeColor = SystemColors.MenuText;
        style.Item.Default.SubmenuArrowColor = SystemColors.MenuHighlight;
        style.Item.Default.CheckedHighlightColor = SystemColors.MenuHighlight;
        style.Item.Default.HoveredHighlightColor = SystemColors.Highlight;
        style.Item.Default.CheckedHighlightWidth = 2;
        style.Item.Default.HoveredHighlightWidth = 3;
        // Disabled items get a transparent hover highlight in place of the Highlight color set for
        // the Default state.
        style.Item.Disabled.HoveredHighlightColor = Color.Transparent;
        return style;
    }
    #endregion
}
