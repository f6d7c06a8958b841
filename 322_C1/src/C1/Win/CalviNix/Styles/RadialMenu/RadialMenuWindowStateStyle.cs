/*
 * Holds the background and border colours of the radial menu window in one state. Both are stored
 * in the BaseStyle property bag and fall back to SystemColors.Control and ControlDark.
 * ShouldSerialize and Reset pairs follow the designer naming convention, and a hidden Parent
 * property resolves the owner's "Default" member.
 */
using System.ComponentModel;
namespace C1.Win.CalviNix.Styles.RadialMenu
{
    using System.ComponentModel;
    using System.Drawing;
    using C1.Win.CalviNix.Localization;
    using C1.Win.C1Themes;

    /// <summary>
    /// An object that contains border items (states and properties) used to completely customize 
    /// the appearance of the window part of a radial menu based on its state.
    /// </summary>
    public class RadialMenuWindowStateStyle : BaseStyle
    {
        /// <summary>
        /// Used only by Parent as the name of the owner member to look up; a style that is already
        /// named "Default" skips the lookup.
        /// </summary>
        private const string StyleName = "Default";

#pragma warning disable 1591
        public RadialMenuWindowStateStyle() : this(null)
        {
        }

        internal RadialMenuWindowStateStyle(BaseThemeProvider provider) : base(provider)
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
        /// Returns true only when IsDefaultProperty says the stored background differs from its
        /// default; ResetBackColor clears the value through ResetProperty.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !this.IsDefaultProperty("BackColor");
        }
        protected void ResetBackColor()
        {
            this.ResetProperty("BackColor");
        }
        [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }
        protected bool ShouldSerializeBorderColor()
        {
            return !this.IsDefaultProperty("BorderColor");
        }
        protected void ResetBorderColor()
        {
            this.ResetProperty("BorderColor");
        }

        [ExcludeFromStyledProperty]
        protected new StyledPropertyCollection Parent
        {
            // For an owned style not named "Default", reads the owner's "Default" property through
            // TypeDescriptor. A missing property, a null value or a value that is not a
            // StyledPropertyCollection gives null.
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
        /// Falls back to Control for the background and ControlDark for the border, so the border
        /// starts as a darker shade of the window colour; keys must match the accessor strings.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            switch (name)
            {
                case "BackColor": return SystemColors.Control;
                case "BorderColor": return SystemColors.ControlDark;
            }
            return base.OnGetUninitializedProperty(name);
        }
#pragma warning restore 1591
    }
}
