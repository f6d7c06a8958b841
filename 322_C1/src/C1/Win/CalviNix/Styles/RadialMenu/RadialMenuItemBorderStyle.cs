/*
 * Groups five border state styles for a radial menu item: Default, Hot, Expandable, HotExpandable
 * and Disabled. Each is a RadialMenuItemBorderStateStyle kept in the BaseStyle property bag under
 * its state name. The internal constructor creates a fresh sub-style for every state, so each
 * getter returns an instance after construction and the designer can serialize each one by
 * content. ShouldSerialize and Reset pairs follow the designer naming convention and act on the
 * sub-style in place. A hidden Parent property looks up the owner's "Default" member through
 * TypeDescriptor.
 */
using System.ComponentModel;
namespace C1.Win.CalviNix.Styles.RadialMenu
{
    using System.ComponentModel;
    using C1.Win.CalviNix.Localization;
    using C1.Win.C1Themes;

    /// <summary>
    /// An object that contains items (states and properties) used to completely customize 
    /// an element's appearance based on its state.
    /// </summary>
    public class RadialMenuItemBorderStyle : BaseStyle
    {
        /// <summary>
        /// Serves both as the property-bag key of the Default state and as the member name looked
        /// up on the owner in Parent, so renaming it changes both at once.
        /// </summary>
        private const string StyleName = "Default";

#pragma warning disable 1591
        public RadialMenuItemBorderStyle() : this(null)
        {
        }

        /// <summary>
        /// The sub-styles are created without a provider and assigned through the setters, which
        /// store them in the bag under their state names; the public constructor reaches this path
        /// with a null provider.
        /// </summary>
        internal RadialMenuItemBorderStyle(BaseThemeProvider provider) : base(provider)
        {
            this.Default = new RadialMenuItemBorderStateStyle();
            this.Hot = new RadialMenuItemBorderStateStyle();
            this.Expandable = new RadialMenuItemBorderStateStyle();
            this.HotExpandable = new RadialMenuItemBorderStateStyle();
            this.Disabled = new RadialMenuItemBorderStateStyle();
        }

        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemBorderStateStyle Default
        {
            get { return (RadialMenuItemBorderStateStyle)GetProperty(StyleName); }
            set { SetProperty(value, StyleName); }
        }
        /// <summary>
        /// Content visibility makes the designer write the sub-style's own properties; this returns
        /// true once any of them differs from its default, as reported by the sub-style's
        /// IsDefault.
        /// </summary>
        protected bool ShouldSerializeDefault()
        {
            return !this.Default.IsDefault;
        }
        /// <summary>
        /// Resets the existing sub-style instance through BaseStyle.Reset instead of assigning a
        /// new one, so the object stored under the state key stays the same.
        /// </summary>
        protected void ResetDefault()
        {
            ((BaseStyle)this.Default).Reset();
        }
        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of the element in the hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemBorderStateStyle Hot
        {
            get { return (RadialMenuItemBorderStateStyle)GetProperty("Hot"); }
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
        [C1Description("Style.Expandable", "The style containing display attributes that determine the general appearance of the element in the expandable state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemBorderStateStyle Expandable
        {
            get { return (RadialMenuItemBorderStateStyle)GetProperty("Expandable"); }
            set { SetProperty(value, "Expandable"); }
        }
        protected bool ShouldSerializeExpandable()
        {
            return !this.Expandable.IsDefault;
        }
        protected void ResetExpandable()
        {
            ((BaseStyle)this.Expandable).Reset();
        }
        [C1Description("Style.HotExpandable", "The style containing display attributes that determine the general appearance of the element in the hot expandable state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemBorderStateStyle HotExpandable
        {
            get { return (RadialMenuItemBorderStateStyle)GetProperty("HotExpandable"); }
            set { SetProperty(value, "HotExpandable"); }
        }
        protected bool ShouldSerializeHotExpandable()
        {
            return !this.HotExpandable.IsDefault;
        }
        protected void ResetHotExpandable()
        {
            ((BaseStyle)this.HotExpandable).Reset();
        }
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemBorderStateStyle Disabled
        {
            get { return (RadialMenuItemBorderStateStyle)GetProperty("Disabled"); }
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

        [ExcludeFromStyledProperty]
        protected new StyledPropertyCollection Parent
        {
            // For an owned style whose Name is not "Default", reads the owner's property named
            // "Default" via TypeDescriptor and returns it when it is a StyledPropertyCollection.
            // If the owner has no such property, the name indexer yields null and ?. stops there,
            // and a value of another type fails the as cast. Both cases return null, as do an
            // unowned style and the Default style itself.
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
#pragma warning restore 1591
    }
}
