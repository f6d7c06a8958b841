/*
 * Pairs two RadialMenuWindowStateStyle instances, Default and Disabled, for the radial menu
 * window. The internal constructor creates both and stores them in the BaseStyle property bag by
 * state name, and the public constructor reaches it with a null provider. Each state is serialized
 * by content and reset in place.
 */
namespace C1.Win.CalviNix.Styles.RadialMenu
{
    using System.ComponentModel;
    using C1.Win.CalviNix.Localization;
    using C1.Win.C1Themes;

    /// <summary>
    /// An object that contains items (states and properties) used to completely customize 
    /// the appearance of the window part of a radial menu based on its state.
    /// </summary>
    public class RadialMenuWindowStyle : BaseStyle
    {
#pragma warning disable 1591
        public RadialMenuWindowStyle() : this(null)
        {
        }

        internal RadialMenuWindowStyle(BaseThemeProvider provider) : base(provider)
        {
            this.Default = new RadialMenuWindowStateStyle();
            this.Disabled = new RadialMenuWindowStateStyle();
        }

        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuWindowStateStyle Default
        {
            get { return (RadialMenuWindowStateStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
        }
        /// <summary>
        /// Returns true when the Default sub-style's IsDefault is false, so the designer writes its
        /// colours only after one of them has changed.
        /// </summary>
        protected bool ShouldSerializeDefault()
        {
            return !this.Default.IsDefault;
        }
        /// <summary>
        /// Calls BaseStyle.Reset on the existing instance rather than assigning a new sub-style.
        /// </summary>
        protected void ResetDefault()
        {
            ((BaseStyle)this.Default).Reset();
        }
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the element in the disabled state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuWindowStateStyle Disabled
        {
            get { return (RadialMenuWindowStateStyle)GetProperty("Disabled"); }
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
#pragma warning restore 1591
    }
}
