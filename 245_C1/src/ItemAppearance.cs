/*
 * Holds per-item text overrides for font, font padding, fore color and horizontal and vertical
 * alignment, and merges them into theme Style objects for rendering. Each setter stores a value
 * only when it differs from the current one, then calls OnChanged, which calls m_a and SetDirty on
 * the owner's XInputElement. ApplyToStyle clones a given style and writes the set overrides into
 * the common style and its Hot, Pressed, HotPressed and Disabled states. GetStyle starts from the
 * theme's OuterText or InnerText style and falls back to the hosting control's fore color. A null
 * font, empty color, default alignment or false padding leaves the underlying style value
 * untouched.
 */
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Enums;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

/// <summary>
/// Defines text settings of an input item.
/// </summary>
internal class ItemAppearance
{
    /// <summary>
    /// Target of change notifications; null for instances made by Copy, which makes OnChanged do
    /// nothing.
    /// </summary>
    private IThemedItem owner;
    private Font font;
    /// <summary>
    /// Color.Empty means no override; ApplyTo and GetStyle check IsEmpty before using it.
    /// </summary>
    private Color foreColor = Color.Empty;
    private InputContentAlignment horizontalAlignment;
    private InputContentAlignment verticalAlignment;
    private bool fontPadding;

    /// <summary>
    /// Ctor.
    /// </summary>
    internal ItemAppearance(IThemedItem owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Specifies the font to use for input item text.
    /// </summary>
    internal Font FontOverride
    {
        get { return font; }
        set { if (value != FontOverride) { font = value; OnChanged(); } }
    }
    /// <summary>
    /// Specifies whether the padding in Font size is considered when rendering text.
    /// </summary>
    internal bool FontPadding
    {
        get { return fontPadding; }
        set { if (value != FontPadding) { fontPadding = value; OnChanged(); } }
    }
    /// <summary>
    /// Specifies the color to use for input item text.
    /// </summary>
    internal Color ForeColor
    {
        get { return foreColor; }
        set { if (value != ForeColor) { foreColor = value; OnChanged(); } }
    }
    /// <summary>
    /// Specifies the horizontal alignment of the input item's content.
    /// </summary>
    internal InputContentAlignment HorizontalAlignment
    {
        get { return horizontalAlignment; }
        set { if (value != HorizontalAlignment) { horizontalAlignment = value; OnChanged(); } }
    }
    /// <summary>
    /// Specifies the vertical alignment of the input item's content.
    /// </summary>
    internal InputContentAlignment VerticalAlignment
    {
        get { return verticalAlignment; }
        set { if (value != VerticalAlignment) { verticalAlignment = value; OnChanged(); } }
    }

    /// <summary>
    /// MemberwiseClone shares the same Font reference; owner is cleared so property changes on the
    /// copy never notify the original owner's element.
    /// </summary>
    internal ItemAppearance Copy()
    {
        ItemAppearance copy = (ItemAppearance)MemberwiseClone();
        copy.owner = null;
        return copy;
    }

    internal Style ApplyToStyle(Style style)
    {
        // Cloning leaves the caller's style, possibly shared theme state, unchanged; only the
        // returned clone carries the overrides.
        style = style.Clone();
        
        // Common
        ApplyTo(style);
        
        // States
        ApplyTo(style.Hot);
        // State styles may be null; ApplyTo skips those.
        ApplyTo(style.Pressed);
        ApplyTo(style.HotPressed);
        ApplyTo(style.Disabled);
        
        return style;
    }

    internal Style GetStyle(SplitButtonTheme theme, DropDownItemElementBase menuItem, bool outer)
    {
        // Only font, font padding and fore color are applied here; the alignment overrides are
        // not.
        Style s = outer ? theme[C1.Win.GaldaZo.CoreStyles.OuterText] : theme[C1.Win.GaldaZo.CoreStyles.InnerText];

        s = s.Clone();

        if (FontOverride != null)
        {
            s.Font = FontOverride;
            // Font and padding also go into the Disabled state so a disabled item keeps them;
            // ForeColor is set on the common style only.
            if (s.Disabled != null)
            {
                s.Disabled.Font = FontOverride;
            }
        }
        if (FontPadding)
        {
            s.FontPadding = true;
            if (s.Disabled != null)
            {
                s.Disabled.FontPadding = true;
            }
        }
        if (!ForeColor.IsEmpty)
        {
            s.ForeColor = ForeColor;
        }
        else
        {
            // With no own color, a non-empty fore color on the split button's control wins,
            // otherwise the theme color stays; menuItem and its SplitButton must be non-null on
            // this path.
            Control owner = menuItem.SplitButton.Control;
            if (owner != null)
            {
                if (!owner.ForeColor.IsEmpty)
                {
                    s.ForeColor = owner.ForeColor;
                }
            }
        }

        return s;
    }

    private void OnChanged()
    {
        if (owner != null)
        {
            owner.XInputElement.m_a();
            owner.XInputElement.SetDirty();
        }
    }

    private void ApplyTo(Style style)
    {
        if (style != null)
        {
            if (FontOverride != null)
            {
                style.Font = FontOverride;
            }
            if (!(ForeColor.IsEmpty))
            {
                style.ForeColor = ForeColor;
            }
            if (FontPadding)
            {
                style.FontPadding = true;
            }
            // The default enum value counts as not set, so it can never be forced onto a style;
            // the cast to Alignment maps by underlying numeric value.
            if (HorizontalAlignment != default(InputContentAlignment))
            {
                style.HorizontalAlignment = (Alignment)HorizontalAlignment;
            }
            if (VerticalAlignment != default(InputContentAlignment))
            {
                style.VerticalAlignment = (Alignment)VerticalAlignment;
            }
        }
    }
}
