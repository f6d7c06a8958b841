/*
 * Public style for the month title of the calendar view. It exposes font, fore color, trimming and
 * back-image settings that pass straight through to the wrapped framework Style. Each property has
 * ShouldSerialize and Reset methods that compare against the theme provider's default month-title
 * style. IsDefault holds only when the base style and all six properties match that default.
 * ApplyTheme reads each value from a theme proxy under one key path, falling back to the default
 * style's value, and Merge copies the same six values from a framework Style.
 */
using System;
using C1.Win.Calendar.Localization;
using System.Drawing;
using System.ComponentModel;
using C1.Framework;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Specifies style for Month title element
    /// </summary>
    public class MonthTitleStyle : BaseStyle, ITextStyle
    {
        internal MonthTitleStyle(string name)
            : base(name)
        {
        }

        internal MonthTitleStyle(C1.Framework.Style style)
            : base(style)
        {
        }

        /// <summary>
        /// Gets or sets text font of MonthTitle element.
        /// </summary>
        [C1Description("MonthTitleStyle.Font", "Gets or sets text font of MonthTitle element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get
            {
                return Style.Font;
            }
            set
            {
                Style.Font = value;
            }
        }

        /// <summary>
        /// Returns whether a font should be serialized.
        /// </summary>
        /// <returns>true if value should be serialized.</returns>
        public bool ShouldSerializeFont()
        {
            // A null font is serialized only when the default has a font; otherwise the two are
            // compared with Equals.
            return Font == null ? DefaultMonthTitleStyle.Font != null : !Font.Equals(DefaultMonthTitleStyle.Font);
        }

        /// <summary>
        /// Resets the Font property to its default value.
        /// </summary>
        public void ResetFont()
        {
            Font = DefaultMonthTitleStyle.Font;
        }

        /// <summary>Gets or sets the System.Drawing.Color used to paint the text of MonthTitle element.</summary>
        /// <returns>The System.Drawing.Color used to paint the text.</returns>
        [C1Description("MonthTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of MonthTitle element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get
            {
                return Style.ForeColor;
            }
            set
            {
                Style.ForeColor = value;
            }
        }

        internal bool ShouldSerializeForeColor()
        {
            return !ForeColor.Equals(DefaultMonthTitleStyle.ForeColor);
        }

        internal void ResetForeColor()
        {
            ForeColor = DefaultMonthTitleStyle.ForeColor;
        }

        /// <summary>
        /// Gets or sets how to trim characters that do not fit in the space available.
        /// </summary>
        [C1Description("MonthTitleStyle.Trimming", "Gets or sets how to trim characters that do not fit in the space available.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.StringTrimming Trimming
        {
            get
            {
                return Style.Trimming;
            }
            set
            {
                Style.Trimming = value;
            }
        }

        internal bool ShouldSerializeTrimming()
        {
            return !Trimming.Equals(DefaultMonthTitleStyle.Trimming);
        }

        internal void ResetTrimming()
        {
            Trimming = DefaultMonthTitleStyle.Trimming;
        }

        /// <summary>
        /// Gets or sets the background image for the MonthTitle element.
        /// </summary>
        [C1Description("MonthTitleStyle.BackImage", "Gets or sets the background image for the MonthTitle element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image BackImage
        {
            get
            {
                return Style.BackImage;
            }
            set
            {
                Style.BackImage = value;
            }
        }

        internal bool ShouldSerializeBackImage()
        {
            // A null back image is never serialized, even when the default has one.
            return BackImage != null && !BackImage.Equals(DefaultMonthTitleStyle.BackImage);
        }

        internal void ResetBackImage()
        {
            BackImage = DefaultMonthTitleStyle.BackImage;
        }

        /// <summary>
        /// Gets or sets the alignment used to render the background image of MonthTitle element.
        /// </summary>
        [C1Description("MonthTitleStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of MonthTitle element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImageAlignment BackImageAlignment
        {
            get
            {
                return Style.BackImageAlignment;
            }
            set
            {
                Style.BackImageAlignment = value;
            }
        }

        internal bool ShouldSerializeBackImageAlignment()
        {
            return !BackImageAlignment.Equals(DefaultMonthTitleStyle.BackImageAlignment);
        }

        internal void ResetBackImageAlignment()
        {
            BackImageAlignment = DefaultMonthTitleStyle.BackImageAlignment;
        }

        /// <summary>
        /// Gets or sets the scaling used to render the background image of MonthTitle element.
        /// </summary>
        [C1Description("MonthTitleStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of MonthTitle element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImageScaling BackImageScaling
        {
            get
            {
                return Style.BackImageScaling;
            }
            set
            {
                Style.BackImageScaling = value;
            }
        }

        internal bool ShouldSerializeBackImageScaling()
        {
            return !BackImageScaling.Equals(DefaultMonthTitleStyle.BackImageScaling);
        }

        internal void ResetBackImageScaling()
        {
            BackImageScaling = DefaultMonthTitleStyle.BackImageScaling;
        }


        private MonthTitleStyle DefaultMonthTitleStyle
        {
            get
            {
                // Returns null when there is no theme provider, because DefaultStyle returns null
                // then.
                return (MonthTitleStyle)DefaultStyle;
            }
        }

        internal override BaseStyle DefaultStyle
        {
            get
            {
                // Without a theme provider there is no default; otherwise the default theme's
                // Titles.Month style is used.
                return CalendarThemeProvider == null ? null : CalendarThemeProvider.DefaultTheme.Titles.Month;
            }
        }

        internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
        {
            // Every themed value is read from this key plus a backslash and the property name, for
            // example the key followed by "\Font".
            string key = "C1CalendarView\\C1CalendarViewStyles" + "\\" + "Titles" + "\\" + "Month";
            BaseStyle baseStyle = DefaultStyle;
            // Without a default style, nothing is applied and the current values stay.
            if (baseStyle == null)
                return;
            // Shared settings go through SetBaseStyle with the same key before the month-title
            // values are set.
            SetBaseStyle(tp, key, baseStyle);
            MonthTitleStyle typedDefaultStyle = (MonthTitleStyle)baseStyle;

            // The themed font is used only while the control font equals SystemFonts.DefaultFont;
            // a font set on the control takes precedence over the theme.
            Font = Equals(CalendarThemeProvider.ControlFont, SystemFonts.DefaultFont)
                ? GetThemedFont(tp, key + "\\" + "Font", typedDefaultStyle.Font)
                : CalendarThemeProvider.ControlFont;
            BackImage = tp.GetImage(key + "\\" + "BackImage", typedDefaultStyle.BackImage);
            Trimming = tp.GetEnum<StringTrimming>(key + "\\" + "Trimming", typedDefaultStyle.Trimming);
            ForeColor = tp.GetColor(key + "\\" + "ForeColor", typedDefaultStyle.ForeColor);
            BackImageAlignment = tp.GetEnum<ImageAlignment>(key + "\\" + "BackImageAlignment", typedDefaultStyle.BackImageAlignment);
            BackImageScaling = tp.GetEnum<ImageScaling>(key + "\\" + "BackImageScaling", typedDefaultStyle.BackImageScaling);
        }

        internal override void Merge(C1.Framework.Style style)
        {
            // The base values are merged first, then the six month-title values are copied over.
            base.Merge(style);
            Font = style.Font;
            ForeColor = style.ForeColor;
            BackImage = style.BackImage;
            BackImageAlignment = style.BackImageAlignment;
            BackImageScaling = style.BackImageScaling;
            Trimming = style.Trimming;
        }

        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && !ShouldSerializeFont()
                    && !ShouldSerializeForeColor()
                    && !ShouldSerializeBackImage()
                    && !ShouldSerializeBackImageAlignment()
                    && !ShouldSerializeBackImageScaling()
                    && !ShouldSerializeTrimming();
            }
        }
    }
}
