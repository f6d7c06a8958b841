/*
 * Wraps a C1.Framework.Style and exposes its padding, margins, colors, border and alignment as
 * designer-visible properties. Each property has ShouldSerialize and Reset methods that compare
 * against DefaultStyle, which derived styles must supply because the base getter throws. Theme
 * loading goes through SetBaseStyle, GetThickness, GetThemedFont and ApplyBrush. They read values
 * from a C1ThemeProxy at a root path plus backslash-separated keys, and fall back to the given
 * defaults. Merge copies the same seven values from another Style, Reset uses it to restore
 * DefaultStyle, and IsDefault checks that none of the seven differ.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Calendar.Localization;
using System;
using C1.Win.C1Themes.Shared;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Expandable in a property grid so each value can be edited in place. Every value lives in the
    /// wrapped Style, so two BaseStyle objects over one Style see each other's changes.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BaseStyle
    {
        CalendarThemeProvider _themeProvider;
        C1.Framework.Style _style;

        internal BaseStyle(string name)
        {
            // Creates a fresh Style with the given name.
            _style = new C1.Framework.Style(name);
        }

        internal BaseStyle(C1.Framework.Style style)
        {
            // Keeps the given Style reference, so setting a property here changes that Style
            // object.
            _style = style;
        }

        internal CalendarThemeProvider CalendarThemeProvider
        {
            get { return _themeProvider; }
            set { _themeProvider = value; }
        }

        internal C1.Framework.Style Style
        {
            get { return _style; }
        }

        [C1Description("BaseStyle.Name", "Gets or sets the style name.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Name
        {
            get { return _style.Name; }
            set { _style.Name = value; }
        }


        [C1Description("BaseStyle.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Padding
        {
            get { return Style.Padding; }
            set { Style.Padding = value; }
        }

        /// <summary>
        /// True only when Padding differs from DefaultStyle.Padding, so only changed values are
        /// written. On a class that does not override DefaultStyle this throws
        /// NotSupportedException, as do the other ShouldSerialize and Reset methods below.
        /// </summary>
        internal bool ShouldSerializePadding()
        {
            return !Padding.Equals(DefaultStyle.Padding);
        }

        internal void ResetPadding()
        {
            Padding = DefaultStyle.Padding;
        }

        [C1Description("BaseStyle.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Margins
        {
            get { return Style.Margins; }
            set { Style.Margins = value; }
        }

        internal bool ShouldSerializeMargins()
        {
            return !Margins.Equals(DefaultStyle.Margins);
        }

        internal void ResetMargins()
        {
            Margins = DefaultStyle.Margins;
        }

        /// <summary>
        /// SetBaseStyle does not set this value; theme backgrounds go through ApplyBrush onto the
        /// style's BackBrushProvider instead.
        /// </summary>
        [C1Description("BaseStyle.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BackColor
        {
            get { return _style.BackColor; }
            set { _style.BackColor = value; }
        }

        internal bool ShouldSerializeBackColor()
        {
            return !BackColor.Equals(DefaultStyle.BackColor);
        }

        internal void ResetBackColor()
        {
            BackColor = DefaultStyle.BackColor;
        }

        [C1Description("BaseStyle.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            get { return Style.Border; }
            set { Style.Border = value; }
        }

        internal bool ShouldSerializeBorder()
        {
            return !Border.Equals(DefaultStyle.Border);
        }
        
        internal void ResetBorder()
        {
            Border = DefaultStyle.Border;
        }

        [Description("Gets or sets the border color.")]
        [C1Description("BaseStyle.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            get { return _style.BorderColor; }
            set { _style.BorderColor = value; }
        }

        internal bool ShouldSerializeBorderColor()
        {
            return !BorderColor.Equals(DefaultStyle.BorderColor);
        }

        internal void ResetBorderColor()
        {
            BorderColor = DefaultStyle.BorderColor;
        }

        [C1Description("BaseStyle.HorizontalAlignment", "Gets or sets how elements should be aligned in the horizontal direction.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Alignment HorizontalAlignment
        {
            get { return _style.HorizontalAlignment; }
            set { _style.HorizontalAlignment = value; }
        }

        /// <summary>
        /// Virtual, unlike its neighbours, so a derived style can use its own test and default for
        /// horizontal alignment.
        /// </summary>
        internal virtual bool ShouldSerializeHorizontalAlignment()
        {
            return !HorizontalAlignment.Equals(DefaultStyle.HorizontalAlignment);
        }

        internal virtual void ResetHorizontalAlignment()
        {
            HorizontalAlignment = DefaultStyle.HorizontalAlignment;
        }

        [C1Description("BaseStyle.VerticalAlignment", "Gets or sets how elements should be aligned in the vertical direction.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Alignment VerticalAlignment
        {
            get { return _style.VerticalAlignment; }
            set { _style.VerticalAlignment = value; }
        }

        internal bool ShouldSerializeVerticalAlignment()
        {
            return !VerticalAlignment.Equals(DefaultStyle.VerticalAlignment);
        }

        internal void ResetVerticalAlignment()
        {
            VerticalAlignment = DefaultStyle.VerticalAlignment;
        }

        /// <summary>
        /// Applies a control-wide font change to styles that implement ITextStyle and returns true
        /// if the font was changed. With a null newFont, the font is reset only when it is still
        /// the same object as oldFont. With a non-null newFont, it is replaced when the font is not
        /// marked for serialization or still equals oldFont. The == test is a reference comparison,
        /// so a customized font is left alone. Styles without ITextStyle return false.
        /// </summary>
        internal bool SetFont(Font newFont, Font oldFont)
        {
            bool reconstruct = false;

            var fontItem = this as ITextStyle;
            if (fontItem != null)
            {
                if (newFont == null)
                {
                    if (fontItem.Font == oldFont)
                    {
                        reconstruct = true;
                        fontItem.ResetFont();
                    }
                }
                else
                {
                    if (!fontItem.ShouldSerializeFont() || fontItem.Font == oldFont)
                    {
                        reconstruct = true;
                        fontItem.Font = newFont;
                    }
                }
            }

            return reconstruct;
        }

        internal virtual void Reset()
        {
            // Styles whose Name is empty are left unchanged.
            if (Name == "")
                return;
            // Copies the seven base values from the default style's underlying Style, not the font
            // or name.
            Merge(this.DefaultStyle.Style);
        }
        /// <summary>
        /// Uses a whole font entry at fontPath when the theme has one. Otherwise it builds the font
        /// from Size, Name, Bold, Italic, Underline and Strikeout entries under fontPath, each
        /// falling back to defaultFont. Example: with a 9-point regular default and only
        /// fontPath\Bold set to true, the result is the default family at 9 points, bold.
        /// </summary>
        internal Font GetThemedFont(C1ThemeProxy tp, string fontPath, Font defaultFont)
        {
            Font f;
            if (tp.HasValue(fontPath))
                f = tp.GetFont(fontPath, defaultFont);

            else
            {
                // Without a whole-font entry and without a default there are no fallback values to
                // build from, so null is returned.
                if (defaultFont == null)
                    return null;
                double size = tp.GetDouble(fontPath + "\\Size", defaultFont.Size);
                string name = tp.GetString(fontPath + "\\Name", defaultFont.Name);
                // Starts from Regular, which has no bits set, and ORs in each flag the theme or
                // default turns on.
                FontStyle style = FontStyle.Regular;
                if (tp.GetBool(fontPath + "\\Bold", defaultFont.Bold))
                    style |= FontStyle.Bold;
                if (tp.GetBool(fontPath + "\\Italic", defaultFont.Italic))
                    style |= FontStyle.Italic;
                if (tp.GetBool(fontPath + "\\Underline", defaultFont.Underline))
                    style |= FontStyle.Underline;
                if (tp.GetBool(fontPath + "\\Strikeout", defaultFont.Strikeout))
                    style |= FontStyle.Strikeout;
                f = new Font(new FontFamily(name), (float)size, style);
            }
            return f;
        }
        /// <summary>
        /// Loads border, border color, alignments, background and spacing from entries such as
        /// root\Border and root\Padding; anything the theme lacks keeps the given fallback. Calls
        /// DefaultStyle, so it only works on derived styles.
        /// </summary>
        internal void SetBaseStyle(C1ThemeProxy tp, string root, BaseStyle defaultStyle)
        {
            Border = GetThickness(tp, root + "\\Border", DefaultStyle.Border);
            BorderColor = tp.GetColor(root + "\\BorderColor", defaultStyle.BorderColor);
            HorizontalAlignment = tp.GetEnum<Alignment>(root + "\\HorizontalAlignment", defaultStyle.HorizontalAlignment);
            VerticalAlignment = tp.GetEnum<Alignment>(root + "\\VerticalAlignment", defaultStyle.VerticalAlignment);
            ApplyBrush(Style.BackBrushProvider, tp, root + "\\Background");
            Margins = GetThickness(tp, root + "\\Margins", DefaultStyle.Margins);
            Padding = GetThickness(tp, root + "\\Padding", DefaultStyle.Padding);
        }

        /// <summary>
        /// The proxy reads thicknesses as Windows Forms Padding, so the default is converted in and
        /// the result converted back, keeping the left, top, right, bottom order.
        /// </summary>
        internal static Thickness GetThickness(C1ThemeProxy tp, string path, Thickness defaultValue)
        {
            System.Windows.Forms.Padding p = tp.GetThickness(path, new System.Windows.Forms.Padding(defaultValue.Left, defaultValue.Top, defaultValue.Right, defaultValue.Bottom));
            return new Thickness(p.Left, p.Top, p.Right, p.Bottom);
        }

        /// <summary>
        /// Each derived style overrides this with its own defaults. Every ShouldSerialize, Reset,
        /// IsDefault and SetBaseStyle call depends on it.
        /// </summary>
        internal virtual BaseStyle DefaultStyle
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Derived styles override this to read their own theme entries, usually via SetBaseStyle
        /// and GetThemedFont.
        /// </summary>
        internal virtual void ApplyTheme(C1ThemeProxy tp)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Virtual so derived styles can also copy their extra values such as fonts.
        /// </summary>
        internal virtual void Merge(Style style)
        {
            Border = style.Border;
            BackColor = style.BackColor;
            BorderColor = style.BorderColor;
            HorizontalAlignment = style.HorizontalAlignment;
            VerticalAlignment = style.VerticalAlignment;
            Margins = style.Margins;
            Padding = style.Padding;
        }


        /// <summary>
        /// True when none of the seven base values differs from DefaultStyle; derived styles may
        /// extend the check.
        /// </summary>
        internal virtual bool IsDefault
        {
            get
            {
                return
                    !ShouldSerializeBackColor() &&
                    !ShouldSerializeBorder() &&
                    !ShouldSerializeBorderColor() &&
                    !ShouldSerializeHorizontalAlignment() &&
                    !ShouldSerializeVerticalAlignment() &&
                    !ShouldSerializeMargins() &&
                    !ShouldSerializePadding();
            }
        }

        /// <summary>
        /// The cast requires the provider to be a BackgroundBrushProvider; any other type throws
        /// InvalidCastException. Every brush field is reset first so nothing from an earlier theme
        /// remains, then only the fields the found brush type defines are filled in.
        /// </summary>
        internal void ApplyBrush(IBrushProvider brushProvider, C1ThemeProxy themeProxy, string path)
        {
            var bbProvider = (BackgroundBrushProvider)brushProvider;
            ThemeBrushBase themeBrush = ThemeBrushHelper.CreateThemeBrush(themeProxy, path, null);
            //set undefined parameters to default
            bbProvider.BackColor = Color.Transparent;
            bbProvider.GradientColor = Color.Transparent;
            bbProvider.GradientMode = GradientMode.None;
            bbProvider.InterpolationColors = null;
            bbProvider.Blend = null;
            bbProvider.Center = new Point(50, 50);
            bbProvider.GammaCorrection = true;
            if (themeBrush is ThemeSolidBrush)
            {
                bbProvider.BackColor = ((ThemeSolidBrush)themeBrush).Color;
            }
            else if (themeBrush is ThemeTwoColorLinearBrush)
            {
                var brush = (ThemeTwoColorLinearBrush)themeBrush;
                // The brush angle is turned into a gradient direction by the shared theme utility.
                bbProvider.GradientMode = (GradientMode)C1.Win.C1Themes.Shared.Utils.Utils.AngleToGradientMode(brush.Angle);
                bbProvider.GammaCorrection = brush.GammaCorrection;
                bbProvider.BackColor = brush.StartColor;
                bbProvider.GradientColor = brush.EndColor;
                bbProvider.Blend = brush.Blend;
            }
            else if (themeBrush is ThemeTwoColorRadialBrush)
            {
                var brush = (ThemeTwoColorRadialBrush)themeBrush;
                bbProvider.Center = brush.Center;
                bbProvider.GradientMode = GradientMode.Radial;
                // For radial brushes the center color goes to BackColor and the surround color to
                // GradientColor.
                bbProvider.BackColor = brush.CenterColor;
                bbProvider.GradientColor = brush.SurroundColor;
                bbProvider.Blend = brush.Blend;
            }
            else if (themeBrush is ThemeMultiColorLinearBrush)
            {
                var brush = (ThemeMultiColorLinearBrush)themeBrush;
                bbProvider.GradientMode = (GradientMode)C1.Win.C1Themes.Shared.Utils.Utils.AngleToGradientMode(brush.Angle);
                bbProvider.GammaCorrection = brush.GammaCorrection;
                // Multi-color brushes set only InterpolationColors, leaving BackColor and
                // GradientColor transparent from the reset above.
                bbProvider.InterpolationColors = brush.InterpolationColors;
            }
            else if (themeBrush is ThemeMultiColorRadialBrush)
            {
                var brush = (ThemeMultiColorRadialBrush)themeBrush;
                bbProvider.Center = brush.Center;
                bbProvider.GradientMode = GradientMode.Radial;
                bbProvider.InterpolationColors = brush.InterpolationColors;
            }
            else //for empty brush(or default if something is wrong)
            {
                bbProvider.BackColor = Color.White;
            }
        }
    }
}
