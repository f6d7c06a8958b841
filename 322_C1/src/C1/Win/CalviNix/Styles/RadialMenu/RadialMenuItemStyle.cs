/*
 * Top-level style for a radial menu item. It holds four RadialMenuItemStateStyle instances for the
 * Default, Hot, Pressed and Disabled states, plus one SubMenuImage shared by all of them. The
 * internal constructor creates every state style, and the public parameterless constructor reaches
 * it with a null provider, so each state getter returns an instance after construction. Values are
 * stored in the BaseStyle property bag by name, and each property has designer ShouldSerialize and
 * Reset methods.
 */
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
    public class RadialMenuItemStyle : BaseStyle
    {
#pragma warning disable 1591
        public RadialMenuItemStyle() : this(null)
        {
        }

        internal RadialMenuItemStyle(BaseThemeProvider provider) : base(provider)
        {
            // The states are created without a provider and stored through the setters. This set
            // of states differs from the border style, which has Expandable and HotExpandable
            // where this one has Pressed.
            this.Default = new RadialMenuItemStateStyle();
            this.Hot = new RadialMenuItemStateStyle();
            this.Pressed = new RadialMenuItemStateStyle();
            this.Disabled = new RadialMenuItemStateStyle();
        }

        [C1Description("Style.SubMenuImage", "The icon displayed instead of the radial menu item's arrow for expandable items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image SubMenuImage
        {
            get { return (Image)GetProperty("SubMenuImage"); }
            set { SetProperty(value, "SubMenuImage"); }
        }
        /// <summary>
        /// Returns true only when the stored image is not the default as judged by
        /// IsDefaultProperty; the fallback defined below is null.
        /// </summary>
        protected bool ShouldSerializeSubMenuImage()
        {
            return !this.IsDefaultProperty("SubMenuImage");
        }
        protected void ResetSubMenuImage()
        {
            this.ResetProperty("SubMenuImage");
        }
        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemStateStyle Default
        {
            get { return (RadialMenuItemStateStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
        }
        /// <summary>
        /// With Content visibility the designer writes the nested state's properties, so this
        /// reports true when the sub-style's IsDefault is false, that is, once any of its values
        /// has been changed.
        /// </summary>
        protected bool ShouldSerializeDefault()
        {
            return !this.Default.IsDefault;
        }
        /// <summary>
        /// Resets the existing state instance in place via BaseStyle.Reset rather than replacing
        /// it, so references already held to it still point at the stored style.
        /// </summary>
        protected void ResetDefault()
        {
            ((BaseStyle)this.Default).Reset();
        }
        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of the element in the hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemStateStyle Hot
        {
            get { return (RadialMenuItemStateStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }
        protected bool ShouldSerializeHot()
        {
            return !this.Hot.IsDefault;
        }
        protected void ResetHot()
        {
            ((BaseStyle)this.Hot).Reset();
        }
        [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the element in the pressed state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemStateStyle Pressed
        {
            get { return (RadialMenuItemStateStyle)GetProperty("Pressed"); }
            set { SetProperty(value, "Pressed"); }
        }
        protected bool ShouldSerializePressed()
        {
            return !this.Pressed.IsDefault;
        }
        protected void ResetPressed()
        {
            ((BaseStyle)this.Pressed).Reset();
        }
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemStateStyle Disabled
        {
            get { return (RadialMenuItemStateStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }
        protected bool ShouldSerializeDisabled()
        {
            return !this.Disabled.IsDefault;
        }
        protected void ResetDisabled()
        {
            ((BaseStyle)this.Disabled).Reset();
        }

        /// <summary>
        /// Gives SubMenuImage an explicit null fallback, which means no custom image; every other
        /// name, including the state keys, goes to BaseStyle.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            if (name == "SubMenuImage")
            {
                return null;
            }

            return base.OnGetUninitializedProperty(name);
        }
#pragma warning restore 1591
    }
}
