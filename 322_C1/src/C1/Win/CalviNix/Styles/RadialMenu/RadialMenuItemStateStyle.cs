/*
 * Describes the look of a radial menu item in one state: background, text, submenu-arrow and
 * highlight colours, two highlight line widths, a font and a nested RadialMenuItemBorderStyle.
 * Every value lives in the BaseStyle property bag under a string key equal to its property name,
 * and OnGetUninitializedProperty supplies system-colour and width fallbacks for the scalar keys.
 * Each property is paired with ShouldSerialize and Reset methods that the WinForms designer finds
 * by name. A hidden Parent property resolves the owner's "Default" member, in the same way as the
 * other state styles in this namespace.
 */
using System.ComponentModel;
namespace C1.Win.CalviNix.Styles.RadialMenu
{
    using System.ComponentModel;
    using System.Drawing;
    using C1.Win.CalviNix.Localization;
    using C1.Win.C1Themes;

    /// <summary>
    /// An object that contains items (states and properties) used to completely customize 
    /// an element's appearance based on its state.
    /// </summary>
    public class RadialMenuItemStateStyle : BaseStyle
    {
        private const string StyleName = "Default";

#pragma warning disable 1591
        /// <summary>
        /// The chained constructor runs first with a null provider, and only then does this body
        /// assign a new border style. An instance made through this public constructor therefore
        /// starts with its own BorderStyle, while the internal constructor does not assign one.
        /// </summary>
        public RadialMenuItemStateStyle() : this(null)
        {
            this.BorderStyle = new RadialMenuItemBorderStyle();
        }

        internal RadialMenuItemStateStyle(BaseThemeProvider provider) : base(provider)
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        public Color BackColor
        {
            get { return (Color)GetProperty("BackColor"); }
            set { SetProperty(value, "BackColor"); }
        }
        /// <summary>
        /// Each ShouldSerialize method in this class returns true only when IsDefaultProperty
        /// reports that the stored value differs from its default, which keeps unchanged values out
        /// of designer-generated code. The matching Reset method clears the same key through
        /// ResetProperty.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !this.IsDefaultProperty("BackColor");
        }
        protected void ResetBackColor()
        {
            this.ResetProperty("BackColor");
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.ForeColor", "The System.Drawing.Color used to write the text.")]
        public Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }
        protected bool ShouldSerializeForeColor()
        {
            return !this.IsDefaultProperty("ForeColor");
        }
        protected void ResetForeColor()
        {
            this.ResetProperty("ForeColor");
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.SubmenuArrowColor", "The System.Drawing.Color used to draw an arrow for a submenu element.")]
        public Color SubmenuArrowColor
        {
            get { return (Color)GetProperty("SubmenuArrowColor"); }
            set { SetProperty(value, "SubmenuArrowColor"); }
        }
        protected bool ShouldSerializeSubmenuArrowColor()
        {
            return !this.IsDefaultProperty("SubmenuArrowColor");
        }
        protected void ResetSubmenuArrowColor()
        {
            this.ResetProperty("SubmenuArrowColor");
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.CheckedHighlightColor", "The System.Drawing.Color used to highlight checked element.")]
        public Color CheckedHighlightColor
        {
            get { return (Color)GetProperty("CheckedHighlightColor"); }
            set { SetProperty(value, "CheckedHighlightColor"); }
        }
        protected bool ShouldSerializeCheckedHighlightColor()
        {
            return !this.IsDefaultProperty("CheckedHighlightColor");
        }
        protected void ResetCheckedHighlightColor()
        {
            this.ResetProperty("CheckedHighlightColor");
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.HoveredHighlightColor", "The System.Drawing.Color used to highlight hovered element.")]
        public Color HoveredHighlightColor
        {
            get { return (Color)GetProperty("HoveredHighlightColor"); }
            set { SetProperty(value, "HoveredHighlightColor"); }
        }
        protected bool ShouldSerializeHoveredHighlightColor()
        {
            return !this.IsDefaultProperty("HoveredHighlightColor");
        }
        protected void ResetHoveredHighlightColor()
        {
            this.ResetProperty("HoveredHighlightColor");
        }
        /// <summary>
        /// Falls back to 2 through OnGetUninitializedProperty, while HoveredHighlightWidth below
        /// falls back to 3.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.CheckedHighlightWidth", "The width of the highlighted line for the checked element.")]
        public int CheckedHighlightWidth
        {
            get { return (int)GetProperty("CheckedHighlightWidth"); }
            set { SetProperty(value, "CheckedHighlightWidth"); }
        }
        protected bool ShouldSerializeCheckedHighlightWidth()
        {
            return !this.IsDefaultProperty("CheckedHighlightWidth");
        }
        protected void ResetCheckedHighlightWidth()
        {
            this.ResetProperty("CheckedHighlightWidth");
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.HoveredHighlightWidth", "The width of the highlighted line for the hovered element.")]
        public int HoveredHighlightWidth
        {
            get { return (int)GetProperty("HoveredHighlightWidth"); }
            set { SetProperty(value, "HoveredHighlightWidth"); }
        }
        protected bool ShouldSerializeHoveredHighlightWidth()
        {
            return !this.IsDefaultProperty("HoveredHighlightWidth");
        }
        protected void ResetHoveredHighlightWidth()
        {
            this.ResetProperty("HoveredHighlightWidth");
        }
        /// <summary>
        /// Uses Visible rather than Content serialization visibility, so the designer treats the
        /// BorderStyle object as a single value. ShouldSerializeBorderStyle checks the bag entry
        /// with IsDefaultProperty instead of asking the sub-style's IsDefault.
        /// </summary>
        [C1Description("Style.BorderStyle", "The styles used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public RadialMenuItemBorderStyle BorderStyle
        {
            get { return (RadialMenuItemBorderStyle)GetProperty("BorderStyle"); }
            set { SetProperty(value, "BorderStyle"); }
        }
        protected bool ShouldSerializeBorderStyle()
        {
            return !this.IsDefaultProperty("BorderStyle");
        }
        protected void ResetBorderStyle()
        {
            this.ResetProperty("BorderStyle");
        }
        /// <summary>
        /// Font has no case in OnGetUninitializedProperty, so its fallback comes from BaseStyle.
        /// </summary>
        [C1Description("Style.Font", "The text font of the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }
        protected bool ShouldSerializeFont()
        {
            return !this.IsDefaultProperty("Font");
        }
        protected void ResetFont()
        {
            this.ResetProperty("Font");
        }

        [ExcludeFromStyledProperty]
        protected new StyledPropertyCollection Parent
        {
            // Returns the owner's "Default" member as a StyledPropertyCollection when this style
            // has an owner and is not itself named "Default". A missing member, a null value or a
            // value of another type gives null.
            get
            {
                if (this.Owner != null && this.Name != StyleName)
                {
                    object o;
                    if ((o = TypeDescriptor.GetProperties(this.Owner)[StyleName]?.GetValue(this.Owner)) != null)
                    {
                        return (o as StyledPropertyCollection);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Maps each scalar key to its fallback: ButtonFace for the background, MenuText for text,
        /// MenuHighlight for both the submenu arrow and the checked highlight, and Highlight for
        /// the hover highlight. Widths fall back to 2 for checked and 3 for hovered, so a hovered
        /// item's line is one unit thicker than a checked one's. Keys must match the accessor
        /// strings, and BorderStyle and Font fall through to the base.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            switch (name)
            {
                case "BackColor": return SystemColors.ButtonFace;
                case "ForeColor": return SystemColors.MenuText;
                case "SubmenuArrowColor": return SystemColors.MenuHighlight;
                case "CheckedHighlightColor": return SystemColors.MenuHighlight;
                case "HoveredHighlightColor": return SystemColors.Highlight;
                case "CheckedHighlightWidth": return 2;
                case "HoveredHighlightWidth": return 3;
            }
            return base.OnGetUninitializedProperty(name);
        }
#pragma warning restore 1591
    }
}
