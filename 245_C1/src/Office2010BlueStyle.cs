/*
 * Maps the values of the VisualStyle2 theme object held in _Theme onto the slots ColorTheme
 * exposes for the Office2010Blue style. Border and button state tables are filled by copying
 * colors, state by state, from the theme's state sets. Scroll-bar brushes are built from the
 * theme's scroll-bar fill descriptions. The scalar color and thumb properties for non-standard
 * controls all report empty or zero values, and custom painting is switched off.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo;

internal class Office2010BlueStyle : ColorTheme
{
    /// <summary>
    /// The style is handed straight to ColorTheme; nothing is stored here.
    /// </summary>
    internal Office2010BlueStyle(VisualStyle2 style) : base(style)
    {
    }


    #region Styles

    public override VisualStyle VisualStyle
    {
        get { return VisualStyle.Office2010Blue; }
    }

    #region Controls

    /// <summary>
    /// Copies corner, focus-border and underline settings from _Theme into the inherited
    /// properties. It reads _Theme without a null check, so the theme must be present when this
    /// runs.
    /// </summary>
    protected override void CopyStyleFromOwner()
    {
        // Corners and focus border
        Corners = this._Theme.Corners;
        ShowFocusBorder = this._Theme.ShowFocusBorder;
        RoundedCorners = this._Theme.RoundedCorners;
        FocusBorderColor = this._Theme.FocusBorderColor;
        // Underline
        UnderlineThickness = this._Theme.Underline.Thickness;
        UnderlineColors.Default = this._Theme.Underline.Default;
        UnderlineColors.Hot = this._Theme.Underline.Hot;
        UnderlineColors.HotPressed = this._Theme.Underline.HotPressed;
        UnderlineColors.Readonly = this._Theme.Underline.Readonly;
        UnderlineColors.Disabled = this._Theme.Underline.Disabled;
    }

    /// <summary>
    /// Fills the four border states from the theme's Base set, overwriting any entries already in
    /// the dictionary. With no theme, the dictionary is left exactly as passed in.
    /// </summary>
    protected override void FillButtonColors(Dictionary<BorderState, BorderColors> colors)
    {
        if (_Theme == null)
        {
            return;
        }
        colors[BorderState.Normal] = new BorderColors(_Theme.Base.Default.BorderColor, _Theme.Base.Default.BackColor, _Theme.Base.Default.ForeColor);
        colors[BorderState.Hot] = new BorderColors(_Theme.Base.Hot.BorderColor, _Theme.Base.Hot.BackColor, _Theme.Base.Hot.ForeColor);
        colors[BorderState.Readonly] = new BorderColors(_Theme.Base.Readonly.BorderColor, _Theme.Base.Readonly.BackColor, _Theme.Base.Readonly.ForeColor);
        colors[BorderState.Disabled] = new BorderColors(_Theme.Base.Disabled.BorderColor, _Theme.Base.Disabled.BackColor, _Theme.Base.Disabled.ForeColor);
    }

    // colors
    private void FillStates(Dictionary<ButtonState2, StateColors> colors, VisualStyle2.StateSet states)
    {
        // Five button states are written. Focused copies the Default colors, so focus alone does
        // not change a button's look, and Pressed takes the HotPressed colors. The state set's
        // Readonly entry is not read here.
        StateColors disabled = new StateColors();
        colors[ButtonState2.Disabled] = disabled;
        disabled.GlyphColor = states.Disabled.GlyphColor;
        disabled.UnderlineColor = states.Disabled.UnderlineColor;
        disabled.ForeColor = states.Disabled.ForeColor;
        disabled.Background = states.Disabled.Background;
        disabled.BorderColor = states.Disabled.BorderColor;

        StateColors normal = new StateColors();
        colors[ButtonState2.Normal] = normal;
        normal.GlyphColor = states.Default.GlyphColor;
        normal.UnderlineColor = states.Default.UnderlineColor;
        normal.ForeColor = states.Default.ForeColor;
        normal.Background = states.Default.Background;
        normal.BorderColor = states.Default.BorderColor;

        StateColors focused = new StateColors();
        colors[ButtonState2.Focused] = focused;
        focused.GlyphColor = states.Default.GlyphColor;
        focused.UnderlineColor = states.Default.UnderlineColor;
        focused.ForeColor = states.Default.ForeColor;
        focused.Background = states.Default.Background;
        focused.BorderColor = states.Default.BorderColor;

        StateColors hot = new StateColors();
        colors[ButtonState2.Hot] = hot;
        hot.GlyphColor = states.Hot.GlyphColor;
        hot.UnderlineColor = states.Hot.UnderlineColor;
        hot.ForeColor = states.Hot.ForeColor;
        hot.Background = states.Hot.Background;
        hot.BorderColor = states.Hot.BorderColor;

        StateColors pressed = new StateColors();
        colors[ButtonState2.Pressed] = pressed;
        pressed.GlyphColor = states.HotPressed.GlyphColor;
        pressed.UnderlineColor = states.HotPressed.UnderlineColor;
        pressed.ForeColor = states.HotPressed.ForeColor;
        pressed.Background = states.HotPressed.Background;
        pressed.BorderColor = states.HotPressed.BorderColor;
    }

    /// <summary>
    /// Default button colors come from the theme's Buttons set, while FillStatesForButton falls
    /// back to Base, so the two can differ.
    /// </summary>
    protected override void FillDefaultStates(Dictionary<ButtonState2, StateColors> colors)
    {
        FillStates(colors, this._Theme.Buttons);
    }

    protected override void FillStatesForButton(Dictionary<ButtonState2, StateColors> colors, ButtonType buttonType)
    {
        // Example: ButtonType.Subtle fills from _Theme.Subtle, and any type other than Accent or
        // Subtle uses _Theme.Base.
        switch (buttonType)
        {
            case ButtonType.Accent:
                FillStates(colors, this._Theme.Accent);
                return;
            case ButtonType.Subtle:
                FillStates(colors, this._Theme.Subtle);
                return;
            default:
                FillStates(colors, this._Theme.Base);
                return;
        }
    }

    /// <summary>
    /// This style leaves caption layout unchanged.
    /// </summary>
    protected override void ApplyLayout(CaptionColors captions)
    {
    }
    #endregion


    #region Non-standard controls
    // Colors
    internal override bool UseCustomPaint
    {
        // Custom painting is off, and every color and thumb value below is empty, zero or the
        // plain rectangle shape.
        get { return false; }
    }
    internal override Color HighlightColor
    {
        get { return Color.Empty; }
    }

    internal override Color ShadowColor
    {
        get { return Color.Empty; }
    }

    internal override Color DisabledColor
    {
        get { return Color.Empty; }
    }

    internal override Color PressedColor
    {
        get { return Color.Empty; }
    }

    internal override Color HoverColor
    {
        get { return Color.Empty; }
    }

    internal override Color FocusColor
    {
        get { return Color.Empty; }
    }

    internal override Color TextColor
    {
        get { return Color.Empty; }
    }

    internal override Color BackColor
    {
        get { return Color.Empty; }
    }

    internal override Color BorderHighlightColor
    {
        get { return Color.Empty; }
    }

    internal override Color GradientStartColor
    {
        get { return Color.Empty; }
    }

    internal override Color GradientEndColor
    {
        get { return Color.Empty; }
    }

    internal override Color GradientMidColor
    {
        get { return Color.Empty; }
    }

    internal override Color SeparatorColor
    {
        get { return Color.Empty; }
    }

    internal override Color ArrowColor
    {
        get { return Color.Empty; }
    }

    internal override Color TickColor
    {
        get { return Color.Empty; }
    }
    internal override Color ThumbColor
    {
        get { return Color.Empty; }
    }

    internal override Color ThumbBorderColor
    {
        get { return Color.Empty; }
    }

    internal override Color ThumbHoverColor
    {
        get { return Color.Empty; }
    }

    internal override Color ThumbPressedColor
    {
        get { return Color.Empty; }
    }
    internal override Color ThumbDisabledColor
    {
        get { return Color.Empty; }
    }

    internal override int ThumbSize
    {
        get { return 0; }
    }

    internal override ThumbType ThumbShape
    {
        get { return ThumbType.Rectangle; }
    }

    internal override Padding ThumbPadding
    {
        get { return new Padding(0); }
    }
    //brush textures
    internal override Brush CreateBackgroundBrush(Rectangle clientRect, bool up, int radius)
    {
        // Chooses the fill of the scroll bar's up or down button. A missing fill yields a null
        // brush, so callers must handle null.
        BackgroundFill colors;
        if (up)
        {
            colors = _Theme.ScrollBar.UpButton.Background;
        }
        else
        {
            colors = _Theme.ScrollBar.DownButton.Background;
        }
        if (colors == null)
        {
            return null;
        }
        Brush brush = colors.GetBrush(clientRect);
        // Matches the exact runtime type by its full name, so a subclass of LinearGradientBrush
        // would not match. With radius 0 the gradient's transform is reset to identity; with any
        // other radius the brush is returned as GetBrush built it.
        if (brush != null && brush.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush" && radius == 0)
        {
            ((System.Drawing.Drawing2D.LinearGradientBrush)brush).ResetTransform();
        }
        return brush;
    }

    internal override Brush CreateStateBrush(Rectangle clientRect, bool vertical, bool isEmpty, bool isThumb, int radius)
    {
        BackgroundFill colors;
        // Selection order matters. isEmpty wins over everything and selects the track. Next,
        // vertical selects VerticalThumb whether or not isThumb is set. Only a horizontal part is
        // split into Thumb or Arrow. Example: isEmpty false, vertical false and isThumb false
        // gives Arrow.
        if (isEmpty)
        {
            colors = _Theme.ScrollBar.Track.Background;
        }
        else if (vertical)
        {
            colors = _Theme.ScrollBar.VerticalThumb.Background;
        }
        else if (!isThumb)
        {
            colors = _Theme.ScrollBar.Arrow.Background;
        }
        else
        {
            colors = _Theme.ScrollBar.Thumb.Background;
        }

        if (colors == null)
        {
            return null;
        }
        Brush brush = colors.GetBrush(clientRect);
        // The same exact-type gradient reset as in CreateBackgroundBrush, applied only when radius
        // is 0.
        if (brush != null && brush.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush" && radius == 0)
        {
            ((System.Drawing.Drawing2D.LinearGradientBrush)brush).ResetTransform();
        }
        return brush;
    }

    #endregion

    #endregion
}
