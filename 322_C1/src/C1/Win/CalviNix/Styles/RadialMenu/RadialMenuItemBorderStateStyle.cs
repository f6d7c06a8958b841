/*
 * Holds a single border colour for one visual state of a radial menu item. The colour is stored in
 * the BaseStyle property bag under the key "BorderColor", and SystemColors.ButtonShadow is its
 * fallback through the uninitialized-property hook.
 */
namespace C1.Win.CalviNix.Styles.RadialMenu
{
    using System.ComponentModel;
    using System.Drawing;
    using C1.Win.CalviNix.Localization;
    using C1.Win.C1Themes;

    /// <summary>
    /// An object that contains border items (states and properties) used to completely customize 
    /// an element's border appearance based on its state.
    /// </summary>
    public class RadialMenuItemBorderStateStyle : BaseStyle
    {
#pragma warning disable 1591
        public RadialMenuItemBorderStateStyle() : this(null)
        {
        }

        internal RadialMenuItemBorderStateStyle(BaseThemeProvider provider) : base(provider)
        {
        }

        [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }
        /// <summary>
        /// Follows the WinForms designer ShouldSerialize naming convention, so the colour is
        /// written to generated code only when IsDefaultProperty reports that it differs from its
        /// default.
        /// </summary>
        protected bool ShouldSerializeBorderColor()
        {
            return !this.IsDefaultProperty("BorderColor");
        }
        protected void ResetBorderColorr()
        {
            this.ResetProperty("BorderColor");
        }

        /// <summary>
        /// Returns ButtonShadow for "BorderColor"; the key must match the accessor strings exactly,
        /// and any other name is passed on to BaseStyle.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            switch (name)
            {
                case "BorderColor": return SystemColors.ButtonShadow;
            }
            return base.OnGetUninitializedProperty(name);
        }
#pragma warning restore 1591
    }
}
