/*
 * Holds optional per-item overrides of font, fore color, font padding and alignment, and lays them
 * over themed styles. Each setter stores a changed value and, when an owner is attached, asks the
 * owner's XInputElement to update its styles and mark itself dirty. ApplyToStyle copies a base
 * style and writes the set overrides into it and into its Hot, Pressed, HotPressed and Disabled
 * states. CreateTextStyle builds a text style from the theme instead. A null font, an empty color,
 * false padding or a zero alignment counts as unset and leaves the target value as it was.
 */
#pragma warning disable 108
#pragma warning restore 114
using System.Drawing.Design;
using System.Drawing;
using C1.Win.GaldaZo.Enums;
using System.Windows.Forms;
using C1.Framework.Serialization;

namespace C1.Win.GaldaZo
{
    internal class StyleOverride
    {
        IThemedItem _owner;
        Font _font;
        Color _foreColor = Color.Empty;
        bool _fontPadding;
        InputContentAlignment _horzAlign;
        InputContentAlignment _vertAlign;

        /// <summary>
        /// The owner receives change notifications; with a null owner, the setters only store the
        /// value.
        /// </summary>
        internal StyleOverride(IThemedItem owner)
        {
            this._owner = owner;
        }

        internal Font Font
        {
            get { return _font; }
            set
            {
                // Comparing with the current value means that assigning the same value again
                // triggers no restyle or repaint.
                if (value != Font)
                {
                    _font = value;
                    OnStyleChanged();
                }
            }
        }

        internal bool FontPadding
        {
            get { return _fontPadding; }
            set
            {
                if (value != FontPadding)
                {
                    _fontPadding = value;
                    OnStyleChanged();
                }
            }
        }

        internal Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (value != ForeColor)
                {
                    _foreColor = value;
                    OnStyleChanged();
                }
            }
        }

        internal InputContentAlignment HorizontalAlignment
        {
            get { return _horzAlign; }
            set
            {
                if (value != HorizontalAlignment)
                {
                    _horzAlign = value;
                    OnStyleChanged();
                }
            }
        }

        internal InputContentAlignment VerticalAlignment
        {
            get { return _vertAlign; }
            set
            {
                if (value != VerticalAlignment)
                {
                    _vertAlign = value;
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The shallow copy shares the Font instance; clearing the owner keeps setters on the copy
        /// from refreshing the original item.
        /// </summary>
        internal StyleOverride CloneDetached()
        {
            var ret = (StyleOverride)MemberwiseClone();
            ret._owner = null;
            return ret;
        }

        /// <summary>
        /// Works on a clone so the passed-in style is not modified; any state that is null is
        /// skipped by Mix.
        /// </summary>
        internal C1.Framework.Style ApplyToStyle(C1.Framework.Style baseStyle)
        {
            baseStyle = baseStyle.Clone();
            Mix(baseStyle);
            Mix(baseStyle.Hot);
            Mix(baseStyle.Pressed);
            Mix(baseStyle.HotPressed);
            Mix(baseStyle.Disabled);
            return baseStyle;
        }

        /// <summary>
        /// Picks the outer or inner text style from the theme by outerText. Font and padding also
        /// go to the Disabled state, but the fore color goes only to the normal state. When no fore
        /// color override is set, a non-empty ForeColor of the split button's control is used
        /// instead. Alignments are not applied here.
        /// </summary>
        internal C1.Framework.Style CreateTextStyle(SplitButtonTheme theme, DropDownElement2 element, bool outerText)
        {
            C1.Framework.Style textStyle = outerText ? theme[CoreStyles.OuterText] : theme[CoreStyles.InnerText];
            textStyle = textStyle.Clone();
            if (Font != null)
            {
                textStyle.Font = Font;
                if (textStyle.Disabled != null)
                    textStyle.Disabled.Font = Font;
            }
            if (FontPadding)
            {
                textStyle.FontPadding = true;
                if (textStyle.Disabled != null)
                    textStyle.Disabled.FontPadding = true;
            }
            if (!ForeColor.IsEmpty)
                textStyle.ForeColor = ForeColor;
            else 
            {
                Control control = element.SplitButton.Control;
                if (control != null)
                {
                    if (!control.ForeColor.IsEmpty)
                        textStyle.ForeColor = control.ForeColor;
                }
            }
            return textStyle;
        }

        private void OnStyleChanged()
        {
            if (_owner != null)
            {
                _owner.XInputElement.UpdateStyles();
                _owner.XInputElement.SetDirty();
            }
        }

        private void Mix(C1.Framework.Style style)
        {
            if (style != null)
            {
                if (Font != null)
                    style.Font = Font;
                if (!ForeColor.IsEmpty)
                    style.ForeColor = ForeColor;
                if (FontPadding)
                    style.FontPadding = true;
                // The value is cast through byte to C1.Framework.Alignment, so the numeric values
                // of the two enums must line up; zero keeps the base alignment.
                if (HorizontalAlignment != 0)
                    style.HorizontalAlignment = (C1.Framework.Alignment)(byte)HorizontalAlignment;
                if (VerticalAlignment != 0)
                    style.VerticalAlignment = (C1.Framework.Alignment)(byte)VerticalAlignment;
            }
        }
    }
}
