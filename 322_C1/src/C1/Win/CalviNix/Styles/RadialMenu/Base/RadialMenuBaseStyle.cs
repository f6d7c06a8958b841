using C1.Win.C1Themes;
using C1.Win.CalviNix.Localization;
using System.ComponentModel;

namespace C1.Win.CalviNix.Styles.RadialMenu.Base
{
    /// <summary>
    /// Represents the theme-based style that defines the general appearance of <see cref="C1RadialMenu"/> control menu.
    /// Use this class to set the style of C1RadialMenu control.
    /// </summary>
    public class RadialMenuBaseStyle : BaseStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadialMenuBaseStyle" /> class.
        /// </summary>
        protected RadialMenuBaseStyle()
            : this(null)
        {
        }

        /// <summary>
        /// Defaults set here become the values IsDefaultProperty compares against, so the
        /// ShouldSerialize methods skip them when persisting.
        /// </summary>
        internal RadialMenuBaseStyle(BaseThemeProvider provider)
          : base(provider, null, new StyledPropertyInfo[0])
        {
            // Padding, Margins and BorderGapAngle are stored untyped and the getters cast them
            // back, so each must be set to a value of the exact type its getter casts to, an int
            // or a double.
            Padding = 2;
            Margins = 1;
            // The literal must stay a double; a boxed int here would make the BorderGapAngle
            // getter throw on its cast to double.
            BorderGapAngle = 1.4;
            // The nested styles are created up front so their ShouldSerialize and Reset methods
            // can dereference them without a null check.
            RadialMenuWindow = new RadialMenuWindowStyle();
            NavigationButton = new NavigationButtonStyles();
            Tooltip = new TooltipStyle();
            Item = new RadialMenuItemStyle();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Padding
        {
            // The cast assumes the stored value is a boxed int; assigning a value of another type
            // through the base store would make this throw.
            get { return (int)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="RadialMenuBaseStyle.Padding"/> property.
        /// </summary>
        /// <returns>
        /// True if the <see cref="RadialMenuBaseStyle.Padding"/> property should be persisted.
        /// </returns>
        protected bool ShouldSerializePadding()
        {
            // The designer writes Padding only when it differs from the value set in the
            // constructor.
            return !IsDefaultProperty("Padding");
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuBaseStyle.Padding"/> property to its default value.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty("Padding");
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "The thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Margins
        {
            get { return (int)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="RadialMenuBaseStyle.Margins"/> property.
        /// </summary>
        /// <returns>
        /// True if the <see cref="RadialMenuBaseStyle.Margins"/> property should be persisted.
        /// </returns>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuBaseStyle.Margins"/> property to its default value.
        /// </summary>
        protected void ResetMargins()
        {
            ResetProperty("Margins");
        }

        /// <summary>
        /// Gets or sets the angle for border gaps for elements.
        /// </summary>
        [C1Description("Style.BorderGapAngle", "The angle for border gaps for elements.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public double BorderGapAngle
        {
            // Reading this throws if the stored value was boxed as anything but a double.
            get { return (double)GetProperty("BorderGapAngle"); }
            set { SetProperty(value, "BorderGapAngle"); }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="RadialMenuBaseStyle.BorderGapAngle"/> property.
        /// </summary>
        /// <returns>
        /// True if the <see cref="RadialMenuBaseStyle.BorderGapAngle"/> property should be persisted.
        /// </returns>
        protected bool ShouldSerializeBorderGapAngle()
        {
            return !IsDefaultProperty("BorderGapAngle");
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuBaseStyle.BorderGapAngle"/> property to its default value.
        /// </summary>
        protected void ResetBorderGapAngle()
        {
            ResetProperty("BorderGapAngle");
        }

        /// <summary>
        /// Gets the style containing display attributes that determine the general appearance of the C1RadialMenu window.
        /// </summary>
        [C1Description("Style.RadialMenuWindow", "The style containing display attributes that determine the general appearance of the C1RadialMenu window.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuWindowStyle RadialMenuWindow
        {
            // Assigning null makes ShouldSerializeRadialMenuWindow and ResetRadialMenuWindow
            // throw, since both dereference this property.
            get { return ((RadialMenuWindowStyle)GetProperty("RadialMenuWindow")); }
            set { SetProperty(value, "RadialMenuWindow"); }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="RadialMenuBaseStyle.RadialMenuWindow"/> property.
        /// </summary>
        /// <returns>
        /// True if the <see cref="RadialMenuBaseStyle.RadialMenuWindow"/> property should be persisted.
        /// </returns>
        protected bool ShouldSerializeRadialMenuWindow()
        {
            // A nested style is persisted by content, so it is written whenever any of its own
            // properties differ from their defaults.
            return !this.RadialMenuWindow.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuBaseStyle.RadialMenuWindow"/> property to its default value.
        /// </summary>
        protected void ResetRadialMenuWindow()
        {
            // Resets the existing nested style in place instead of replacing the instance.
            this.RadialMenuWindow.Reset();
        }

        /// <summary>
        /// Gets the style containing display attributes that determine the general appearance of the central button of the C1RadialMenu element.
        /// </summary>
        [C1Description("Style.NavigationButtonStyle", "The style containing display attributes that determine the general appearance of the central button of the C1RadialMenu element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStyles NavigationButton
        {
            // Assigning null makes ShouldSerializeNavigationButton and ResetNavigationButton
            // throw.
            get { return ((NavigationButtonStyles)GetProperty("NavigationButton")); }
            set { SetProperty(value, "NavigationButton"); }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="RadialMenuBaseStyle.NavigationButton"/> property.
        /// </summary>
        /// <returns>
        /// True if the <see cref="RadialMenuBaseStyle.NavigationButton"/> property should be persisted.
        /// </returns>
        protected bool ShouldSerializeNavigationButton()
        {
            // Persisted by content only when some property of the nested style has changed.
            return !this.NavigationButton.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuBaseStyle.NavigationButton"/> property to its default value.
        /// </summary>
        protected void ResetNavigationButton()
        {
            this.NavigationButton.Reset();
        }
        /// <summary>
        /// Gets the style containing display attributes that determine the general appearance of the tooltip of the C1RadialMenu element.
        /// </summary>
        [C1Description("Style.NavigationButtonStyle", "The style containing display attributes that determine the general appearance of the tooltip of the C1RadialMenu element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TooltipStyle Tooltip
        {
            // The description key is shared with NavigationButton, so a localized text looked up
            // by that key applies to both properties.
            get { return ((TooltipStyle)GetProperty("Tooltip")); }
            set { SetProperty(value, "Tooltip"); }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="RadialMenuBaseStyle.Tooltip"/> property.
        /// </summary>
        /// <returns>
        /// True if the <see cref="RadialMenuBaseStyle.Tooltip"/> property should be persisted.
        /// </returns>
        protected bool ShouldSerializeTooltip()
        {
            // Persisted by content only when some property of the tooltip style has changed.
            return !this.Tooltip.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuBaseStyle.Tooltip"/> property to its default value.
        /// </summary>
        protected void ResetTooltip()
        {
            this.Tooltip.Reset();
        }

        /// <summary>
        /// Gets the style containing display attributes that determine the general appearance of the C1RadialMenu control menu-items.
        /// </summary>
        [C1Description("Style.Items", "The style containing display attributes that determine the general appearance of the C1RadialMenu control menu-items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuItemStyle Item
        {
            // Assigning null makes ShouldSerializeItem and ResetItem throw.
            get { return ((RadialMenuItemStyle)GetProperty("Item")); }
            set { SetProperty(value, "Item"); }
        }

        /// <summary>
        /// Determines whether to persist the <see cref="RadialMenuBaseStyle.Item"/> property.
        /// </summary>
        /// <returns>
        /// True if the <see cref="RadialMenuBaseStyle.Item"/> property should be persisted.
        /// </returns>
        protected bool ShouldSerializeItem()
        {
            // Persisted by content only when some property of the item style has changed.
            return !this.Item.IsDefault;
        }
        /// <summary>
        /// Resets the <see cref="RadialMenuBaseStyle.Item"/> property to its default value.
        /// </summary>
        protected void ResetItem()
        {
            this.Item.Reset();
        }
        #endregion
    }
}
