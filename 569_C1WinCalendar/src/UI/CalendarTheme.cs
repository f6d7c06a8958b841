/*
 * Defines the calendar view's theme object and the style classes it is built from. Each property
 * is a thin wrapper that reads and writes a value in the base style's property store under a
 * string key, using GetProperty and SetProperty. CalendarTheme creates its day, title, navigation,
 * common, button and text box styles in its constructor. It registers the button and text box
 * types with the base theme. Copying and cloning build a fresh instance bound to the same theme
 * provider and then call Copy. The ShouldSerializeX and ResetX pairs let the Windows Forms
 * designer decide which values to persist and how to restore them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.Calendar.Localization;
using SmartAssembly.Attributes;

#pragma warning disable 1591

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Layout and color properties shared by calendar element styles. The ExpandableObjectConverter
    /// lets a property grid expand the style into its individual values.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle : BaseC1FrameworkStyle
    {
        #region Constructors

        /// <summary>
        /// Creates an unnamed style. CommonStyle's public constructor reaches this one implicitly,
        /// because it names no base constructor.
        /// </summary>
        internal BaseStyle()
        {
        }

        /// <summary>
        /// Only forwards the name to the framework base style.
        /// </summary>
        internal BaseStyle(string name)
            : base(name)
        {
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the thickness of the padding between the element edges and its content.</summary>
        [C1Description("BaseStyle.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Padding
        {
            // The getter unboxes without a type check, so the store must hold a Thickness under
            // this key.
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }
        /// <summary>
        /// The designer finds ShouldSerializePadding and ResetPadding by name. Renaming the
        /// property without renaming both methods silently drops designer support.
        /// </summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializePadding()
        {
            // Returns true only when the stored padding differs from its default, so untouched
            // padding is not written into designer code.
            return !IsDefaultProperty("Padding");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetPadding()
        {
            // Thickness.Empty is the default passed for padding. Margins and Border use the same
            // default below.
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>Gets or sets the thickness of the margins around the element.</summary>
        [C1Description("BaseStyle.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeMargins()
        {
            // Works the same way as the padding check, for the Margins key.
            return !IsDefaultProperty("Margins");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetMargins()
        {
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <summary>Gets or sets the System.Drawing.Color used to paint the background.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("BaseStyle.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public virtual Color BackColor
        {
            get
            {
                // When a brush provider is attached, its color wins over the stored BackColor
                // value.
                if (BackBrushProvider != null)
                    return BackBrushProvider.BackColor;
                return (Color)GetProperty("BackColor");
            }
            set
            {
                // The provider is cleared first; otherwise the getter would keep reporting the
                // provider's color and the assigned color would never show.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBackColor()
        {
            // Only the stored value is compared with the default. A color that comes from a brush
            // provider does not by itself make BackColor serialize.
            return !IsDefaultProperty("BackColor");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetBackColor()
        {
            // White is the default passed for the background, unlike the empty thickness used for
            // layout values.
            ResetProperty("BackColor", Color.White);
        }

        /// <summary>Gets or sets the thickness of the border around the element.</summary>
        [C1Description("BaseStyle.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBorder()
        {
            // True only when the border thickness has been changed from its default.
            return !IsDefaultProperty("Border");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetBorder()
        {
            ResetProperty("Border", Thickness.Empty);
        }

        /// <summary>Gets or sets the border color.</summary>
        [Description("Gets or sets the border color.")]
        [C1Description("BaseStyle.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            // The border color is kept separately from the border thickness, so setting a color
            // alone leaves an empty border at its default thickness.
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetBorderColor()
        {
            // Black is the default passed for the border color.
            ResetProperty("BorderColor", Color.Black);
        }

        /// <summary>Gets or sets how elements should be aligned in the horizontal direction.</summary>
        [C1Description("BaseStyle.HorizontalAlignment", "Gets or sets how elements should be aligned in the horizontal direction.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Alignment HorizontalAlignment
        {
            get { return (Alignment)GetProperty("HorizontalAlignment"); }
            set { SetProperty(value, "HorizontalAlignment"); }
        }
        /// <summary>
        /// This pair is virtual, unlike the vertical pair, so a derived style can override what
        /// counts as the default horizontal alignment.
        /// </summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal virtual bool ShouldSerializeHorizontalAlignment()
        {
            return !IsDefaultProperty("HorizontalAlignment");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal virtual void ResetHorizontalAlignment()
        {
            // Left is the default passed for horizontal alignment.
            ResetProperty("HorizontalAlignment", Alignment.Left);
        }

        /// <summary>Gets or sets how elements should be aligned in the vertical direction.</summary>
        [C1Description("BaseStyle.VerticalAlignment", "Gets or sets how elements should be aligned in the vertical direction.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Alignment VerticalAlignment
        {
            get { return (Alignment)GetProperty("VerticalAlignment"); }
            set { SetProperty(value, "VerticalAlignment"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeVerticalAlignment()
        {
            return !IsDefaultProperty("VerticalAlignment");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetVerticalAlignment()
        {
            // Top is the default passed for vertical alignment.
            ResetProperty("VerticalAlignment", Alignment.Top);
        }

        #endregion
    }

    /// <summary>
    /// Root theme of the calendar view, holding one style object per visual area. Every sub-style
    /// lives in the base theme's property store under its own key.
    /// </summary>
    public class CalendarTheme : BaseTheme
    {
        #region Constructors

        /// <summary>
        /// The provider may be null, as the public parameterless constructor passes it. The two
        /// StyledPropertyInfo entries register the Button and TextBox keys with their style types.
        /// </summary>
        internal CalendarTheme(CalendarThemeProvider provider)
            : base(provider, null, new StyledPropertyInfo("Button", typeof(ButtonStyle)), new StyledPropertyInfo("TextBox", typeof(TextBoxStyle)))
        {
            // Root is set before the sub-styles are created. ButtonStyle and TextBoxStyle carry
            // their own root paths, which they set in their constructors.
            Root = "C1CalendarView\\C1CalendarViewStyles";

            // All six sub-styles are created here, so the getters and the ShouldSerialize checks
            // below find a style object right after construction.
            this.Day = new DayTheme();
            this.Titles = new TitleTheme();
            this.NavigationButtons = new NavigationButtonsTheme();
            this.Common = new CommonStyle();
            // Button and TextBox are created under the same names that were registered with the
            // base constructor.
            this.Button = new ButtonStyle();
            this.TextBox = new TextBoxStyle();
        }
        #endregion

        #region Properties

        /// <summary>Gets styles which determine the appearance of day elements on the screen.</summary>
        [C1Description("CalendarTheme.Day", "Gets styles which determine the appearance of day elements on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DayTheme Day
        {
            get { return (DayTheme)GetProperty("Day"); }
            set { SetProperty(value, "Day"); }
        }
        /// <summary>
        /// Nested themes are serialized by content, so the check asks the sub-theme's IsDefault
        /// rather than comparing the stored object with a default.
        /// </summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeDay()
        {
            return !Day.IsDefault;
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetDay()
        {
            // Resets the existing DayTheme in place instead of replacing it, so references already
            // held to this object stay attached to the theme.
            Day.Reset();
        }

        /// <summary>Gets styles which determine the appearance of title elements on the screen.</summary>
        [C1Description("CalendarTheme.Titles", "Gets styles which determine the appearance of title elements on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TitleTheme Titles
        {
            get { return (TitleTheme)GetProperty("Titles"); }
            set { SetProperty(value, "Titles"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeTitles()
        {
            // The Titles check follows the same content-based rule as Day.
            return !Titles.IsDefault;
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetTitles()
        {
            Titles.Reset();
        }

        /// <summary>Gets styles which determine the appearance of navigation elements on the screen.</summary>
        [C1Description("CalendarTheme.NavigationButtons", "Gets styles which determine the appearance of navigation elements on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonsTheme NavigationButtons
        {
            get { return (NavigationButtonsTheme)GetProperty("NavigationButtons"); }
            set { SetProperty(value, "NavigationButtons"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeNavigationButtons()
        {
            return !NavigationButtons.IsDefault;
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetNavigationButtons()
        {
            // The navigation theme is reset in place rather than swapped for a new object.
            NavigationButtons.Reset();
        }

        /// <summary>Gets style contains display common attributes that determine the appearance of
        /// <see cref="C1.Win.Calendar.C1CalendarView"/> control on the screen. </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("CalendarTheme.Common", "Gets style contains display common attributes that determine the appearance of control on the screen.")]
        public CommonStyle Common
        {
            get { return (CommonStyle)GetProperty("Common"); }
            set { SetProperty(value, "Common"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeCommon()
        {
            // The Common style is persisted only if one of its own values differs from its
            // defaults.
            return !Common.IsDefault;
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetCommon()
        {
            Common.Reset();
        }

        /// <summary>
        /// The property is internal, so TypeDescriptor, which lists only public properties, does
        /// not show it in a property grid. The serialization pair below still follows the designer
        /// naming pattern.
        /// </summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal ButtonStyle Button
        {
            get { return (ButtonStyle)GetProperty("Button"); }
            set { SetProperty(value, "Button"); }
        }

        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeButton()
        {
            // The button style counts as default only if its default, hot and hot-pressed states
            // all do, as far as ButtonStyle's IsDefault reports.
            return !Button.IsDefault;
        }

        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetButton()
        {
            Button.Reset();
        }

        /// <summary>
        /// The text box style has a default and a hot state, each with its own root path.
        /// </summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal TextBoxStyle TextBox
        {
            get { return (TextBoxStyle)GetProperty("TextBox"); }
            set { SetProperty(value, "TextBox"); }
        }

        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeTextBox()
        {
            return !TextBox.IsDefault;
        }

        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetTextBox()
        {
            TextBox.Reset();
        }
        #endregion

        #region Construstors

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarTheme"/> class.
        /// </summary>
        /// <param name="prototype">The theme, which is used as a parameter for creating a new theme.</param>
        public CalendarTheme(CalendarTheme prototype)
            : this((CalendarThemeProvider)prototype.ThemeProvider)
        {
            // The delegated constructor has already created fresh sub-styles bound to the
            // prototype's provider, and Copy is then applied with the prototype as source. A null
            // prototype fails as soon as its ThemeProvider is read.
            Copy(prototype);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarTheme"/> class.
        /// </summary>
        public CalendarTheme()
            : this((CalendarThemeProvider)null)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clone current instance
        /// </summary>
        /// <returns>CalendarTheme.</returns>
        public override C1.Win.C1Themes.BaseStyle Clone()
        {
            // The clone shares the theme provider but builds its own sub-style objects before Copy
            // is applied from this theme.
            var newInstance = new CalendarTheme((CalendarThemeProvider)ThemeProvider);
            newInstance.Copy(this);
            return newInstance;
        }

        #endregion
    }

    /// <summary>
    /// Style for the whole control: a text font and background image settings on top of the
    /// BaseStyle layout and color properties.
    /// </summary>
    public class CommonStyle : BaseStyle, ITextStyle
    {
        #region properties

        /// <summary>Gets or sets how elements should be aligned in the vertical direction when 
        /// <see cref="C1.Win.Calendar.C1CalendarView.VerticalOrientationLayout"/> is set to True.</summary>
        [C1Description("CommonStyle.VerticalAlignment", "Gets or sets how elements should be aligned in the vertical direction when VerticalOrientationLayout is set to True.")]
        public override Alignment VerticalAlignment
        {
            // Overridden only to attach a description tied to the vertical layout setting. The
            // value is still stored under the base VerticalAlignment key.
            get { return base.VerticalAlignment; }
            set { base.VerticalAlignment = value; }
        }

        [C1Description("CommonStyle.Font", "Gets or sets text font.")]
        public Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }

        /// <summary>
        /// Public and without the attributes the other pairs carry. The designer still finds it by
        /// its name.
        /// </summary>
        public bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        public void ResetFont()
        {
            // SystemFonts.DefaultFont is the default passed for the font.
            ResetProperty("Font", SystemFonts.DefaultFont);
        }

        /// <summary>Gets or sets the background image for the 
        /// <see cref="C1.Win.Calendar.C1CalendarView"/> control.</summary>
        [C1Description("CommonStyle.BackImage", "Gets or sets the background image for the C1CalendarView control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image BackImage
        {
            get { return (Image)GetProperty("BackImage"); }
            set { SetProperty(value, "BackImage"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBackImage()
        {
            return !IsDefaultProperty("BackImage");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetBackImage()
        {
            // Null is the default background image, meaning no image.
            ResetProperty("BackImage", null);
        }

        /// <summary>Gets or sets the alignment used to render the background image of <see cref="C1.Win.Calendar.C1CalendarView"/> control.</summary>
        [C1Description("CommonStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of C1CalendarView control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImageAlignment BackImageAlignment
        {
            get { return (ImageAlignment)GetProperty("BackImageAlignment"); }
            set { SetProperty(value, "BackImageAlignment"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBackImageAlignment()
        {
            return !IsDefaultProperty("BackImageAlignment");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetBackImageAlignment()
        {
            // TopLeft is the default passed for the image alignment.
            ResetProperty("BackImageAlignment", ImageAlignment.TopLeft);
        }

        /// <summary>Gets or sets the scaling used to render the background image of the <see cref="C1.Win.Calendar.C1CalendarView"/> control.</summary>
        [C1Description("CommonStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of the C1CalendarView control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImageScaling BackImageScaling
        {
            get { return (ImageScaling)GetProperty("BackImageScaling"); }
            set { SetProperty(value, "BackImageScaling"); }
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBackImageScaling()
        {
            return !IsDefaultProperty("BackImageScaling");
        }
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        internal void ResetBackImageScaling()
        {
            // ImageScaling.None is the default passed for the image scaling.
            ResetProperty("BackImageScaling", ImageScaling.None);
        }

        #endregion

        #region Construstors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.Calendar.UI.CommonStyle"/> class.
        /// </summary>
        public CommonStyle()
        {

        }
        #endregion
    }

    /// <summary>
    /// Style of special common elements.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class BaseCommonElementStyle : BaseC1FrameworkStyle
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommonElementStyle"/> class.
        /// </summary>
        internal BaseCommonElementStyle(string root)
        {
            // Root selects the theme element this style maps to. ButtonStyle and TextBoxStyle pass
            // one path for the default state and separate paths for their hot and pressed states.
            Root = root;
        }
        #endregion

        #region Properties

        /// <summary>Gets or sets the <see cref="T:System.Drawing.Color"></see> used to paint the background.</summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public virtual Color BackColor
        {
            get
            {
                // Same precedence as in BaseStyle: an attached brush provider overrides the stored
                // color.
                if (BackBrushProvider != null)
                    return BackBrushProvider.BackColor;
                return (Color)GetProperty("BackColor");
            }
            set
            {
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }

        /// <summary>Gets or sets the border color.</summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public virtual Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>Gets or sets the foreground color.</summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public Color ForeColor
        {
            // This element style exposes a foreground color, which BaseStyle lacks. It has no
            // ShouldSerialize or Reset pair.
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }
        
        #endregion
    }
}
