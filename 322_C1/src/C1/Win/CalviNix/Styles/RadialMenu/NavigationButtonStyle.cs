/*
 * Style objects describe how a radial menu's navigation button is painted, in three layers.
 * NavigationButtonStyles holds a border width and one NavigationButtonStyle for each of the
 * Collapsed, Top and Nested cases. Each NavigationButtonStyle holds one NavigationButtonStateStyle
 * per interaction state (Default, Hot, Pressed, Disabled), and each state style holds an image, a
 * back color and a border color. Every property reads and writes through the inherited GetProperty
 * and SetProperty by a string key, so the key in a getter and its setter must match the property's
 * name. The ShouldSerializeX and ResetX pairs follow the Windows Forms designer convention, so the
 * designer writes only changed values and can restore defaults. A state style's unset values come
 * from OnGetUninitializedProperty, and its Parent exposes the owner's Default state.
 */
using C1.Win.CalviNix.Localization;
using C1.Win.C1Themes;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.CalviNix.Styles.RadialMenu
{
    #region NavigationButtonStyle

    /// <summary>
    /// Defines appearance of a C1RadialMenu.NavigationButton.
    /// </summary>
    public class NavigationButtonStyle : BaseStyle
    {
        #region construction

        /// <summary>
        /// Initializes a new instance of C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStyle class.
        /// </summary>
        public NavigationButtonStyle() : this(null) { }

        /// <summary>
        /// The four states are created before any caller can read them. They are built with the
        /// public constructor, which passes a null theme provider, so none of them receives
        /// themeProvider.
        /// </summary>
        internal NavigationButtonStyle(BaseThemeProvider themeProvider) : base(themeProvider) 
        {
            Default = new NavigationButtonStateStyle();
            Hot = new NavigationButtonStateStyle();
            Pressed = new NavigationButtonStateStyle();
            Disabled = new NavigationButtonStateStyle();
        }

        #endregion construction

        #region Default property

        /// <summary>
        /// Gets or sets the C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStateStyle instance that determines the style of the Default element. 
        /// </summary>
        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Default
        {
            // The key "Default" is also the name NavigationButtonStateStyle.Parent looks up on its
            // owner through TypeDescriptor, so renaming this property would cut the Hot, Pressed
            // and Disabled states off from their parent.
            get { return (NavigationButtonStateStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
        }

        /// <summary>
        /// Content serialization writes the sub-object's own properties, so the designer emits
        /// Default only while IsDefault reports that at least one of them has changed.
        /// </summary>
        protected bool ShouldSerializeDefault()
        {
            return !Default.IsDefault;
        }

        /// <summary>
        /// Reset is called on the existing state object instead of assigning a new one, so the
        /// Default instance itself is kept.
        /// </summary>
        protected void ResetDefault()
        {
            Default.Reset();
        }

        #endregion Default property

        #region Hot property

        /// <summary>
        /// Gets or sets the C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStateStyle instance that determines the style of the Hot element. 
        /// </summary>
        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of the element in the hot state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Hot
        {
            get { return (NavigationButtonStateStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }


        /// <summary>
        /// Hot, Pressed and Disabled follow the Default pattern: they are serialized only while
        /// IsDefault is false and are reset in place.
        /// </summary>
        protected bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }

        protected void ResetHot()
        {
            Hot.Reset();
        }

        #endregion Hot property

        #region Pressed property

        /// <summary>
        /// Gets or sets the C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStateStyle instance that determines the style of the Pressed element. 
        /// </summary>
        [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the element in the pressed state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Pressed
        {
            // Stored under its own key, independent of the Hot and Default entries.
            get { return (NavigationButtonStateStyle)GetProperty("Pressed"); }
            set { SetProperty(value, "Pressed"); }
        }

        protected bool ShouldSerializePressed()
        {
            return !Pressed.IsDefault;
        }

        protected void ResetPressed()
        {
            Pressed.Reset();
        }

        #endregion Pressed property

        #region Disabled property

        /// <summary>
        /// Gets or sets the C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStateStyle instance that determines the style of the Disabled element. 
        /// </summary>
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the element in the disabled state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStateStyle Disabled
        {
            // The cast needs a NavigationButtonStateStyle or null under this key; any other stored
            // type would make it throw.
            get { return (NavigationButtonStateStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }

        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        protected void ResetDisabled()
        {
            Disabled.Reset();
        }

        #endregion Disabled property
    }

    #endregion NavigationButtonStyle

    #region NavigationButtonStyles
    /// <summary>
    /// Defines appearances of the C1RadialMenu.NavigationButton element.
    /// </summary>
    public class NavigationButtonStyles : BaseStyle
    {
        #region construction

        /// <summary>
        /// Initializes a new instance of C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStyles class.
        /// </summary>
        public NavigationButtonStyles() : this(null) { }

        /// <summary>
        /// BorderWidth starts at 1, and the three case styles are created eagerly through the
        /// public constructor, so each has a null theme provider.
        /// </summary>
        internal NavigationButtonStyles(BaseThemeProvider themeProvider) : base(themeProvider)
        {
            BorderWidth = 1;
            Collapsed = new NavigationButtonStyle();
            Top = new NavigationButtonStyle();
            Nested = new NavigationButtonStyle();
        }

        #endregion construction

        #region BorderWidth property

        /// <summary>
        /// Gets or sets the width of the line used to draw a border around a UI element.
        /// </summary>
        [C1Description("Style.BorderWidth", "The width of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int BorderWidth
        {
            // The unboxing cast needs an int under this key; a null or another type stored here
            // would make it throw.
            get { return (int)GetProperty("BorderWidth"); }
            set { SetProperty(value, "BorderWidth"); }
        }

        /// <summary>
        /// Scalar values are checked by key through IsDefaultProperty, while the nested case styles
        /// below ask the sub-object through IsDefault.
        /// </summary>
        protected bool ShouldSerializeBorderWidth()
        {
            return !IsDefaultProperty("BorderWidth");
        }

        protected void ResetBorderWidth()
        {
            ResetProperty("BorderWidth");
        }

        #endregion BorderWidth property

        #region Collapsed property
        /// <summary>
        /// Gets or sets the C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStyle instance that determines the style of the Collapsed element. 
        /// </summary>
        [C1Description("Style.Collapsed", "The style containing display attributes that determine the general appearance of the element in the collapsed state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStyle Collapsed
        {
            // Collapsed, Top and Nested each carry a full set of four states;
            // RadialMenuThemeProvider sets only the Default state of each.
            get { return (NavigationButtonStyle)GetProperty("Collapsed"); }
            set { SetProperty(value, "Collapsed"); }
        }

        protected bool ShouldSerializeCollapsed()
        {
            return !Collapsed.IsDefault;
        }

        protected void ResetCollapsed()
        {
            Collapsed.Reset();
        }

        #endregion Collapsed property

        #region Top property

        /// <summary>
        /// Gets or sets the C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStyle instance that determines the style of the Top element. 
        /// </summary>
        [C1Description("Style.Top", "The style containing display attributes that determine the general appearance of the element in the top state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStyle Top
        {
            get { return (NavigationButtonStyle)GetProperty("Top"); }
            set { SetProperty(value, "Top"); }
        }

        protected bool ShouldSerializeTop()
        {
            return !Top.IsDefault;
        }

        protected void ResetTop()
        {
            Top.Reset();
        }

        #endregion Top property

        #region Nested property

        /// <summary>
        /// Gets or sets the C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStyle instance that determines the style of the Nested element. 
        /// </summary>
        [C1Description("Style.Nested", "The style containing display attributes that determine the general appearance of the element in the nested state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavigationButtonStyle Nested
        {
            get { return (NavigationButtonStyle)GetProperty("Nested"); }
            set { SetProperty(value, "Nested"); }
        }

        /// <summary>
        /// Nested is written by the designer only when one of its state styles has changed.
        /// </summary>
        protected bool ShouldSerializeNested()
        {
            return ! Nested.IsDefault;
        }

        protected void ResetNested()
        {
            Nested.Reset();
        }

        #endregion Nested property
    }
    #endregion NavigationButtonStyles

    #region NavigationButtonStateStyle
    /// <summary>
    /// Defines a state-specific appearance of the C1RadialMenu.NavigationButton element.
    /// </summary>
    public class NavigationButtonStateStyle : BaseStyle
    {
        #region construction

        /// <summary>
        /// Initializes a new instance of C1.Win.CalviNix.Styles.RadialMenu.NavigationButtonStateStyle class.
        /// </summary>
        public NavigationButtonStateStyle() : this(null) { }

        /// <summary>
        /// Adds no fields; the three values below live in the base style's keyed storage.
        /// </summary>
        internal NavigationButtonStateStyle(BaseThemeProvider themeProvider) : base(themeProvider) { }

        #endregion construction

        #region Image property

        /// <summary>
        /// Gets or sets the image that is displayed on a smart UI element.
        /// </summary>
        [C1Description("Style.Image", "The icon displayed in the radial menu's center button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image Image
        {
            // Image is a reference type, so an unset entry casts to null without error;
            // OnGetUninitializedProperty also returns null for this key.
            get { return (Image)GetProperty("Image"); }
            set { SetProperty(value, "Image"); }
        }

        protected bool ShouldSerializeImage()
        {
            return !IsDefaultProperty("Image");
        }

        protected void ResetImage()
        {
            ResetProperty("Image");
        }
        #endregion Image property

        #region BackColor property

        /// <summary>
        /// Gets or sets the background color of a smart UI element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        public Color BackColor
        {
            // Color is a struct, so this unboxing cast needs a Color under the key or from
            // OnGetUninitializedProperty, which supplies ControlDark here.
            get { return (Color)GetProperty("BackColor"); }
            set { SetProperty(value, "BackColor"); }
        }

        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }

        protected void ResetBackColor()
        {
            ResetProperty("BackColor");
        }

        #endregion BackColor property

        #region BorderColor property

        /// <summary>
        /// Gets or sets the color of a border around a smart UI element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }

        protected void ResetBorderColor()
        {
            ResetProperty("BorderColor");
        }

        #endregion BorderColor property

        #region Parent property
        /// <summary>
        /// Name of the sibling property treated as the parent state; it must match the Default
        /// property of NavigationButtonStyle.
        /// </summary>
        private const string StateName = "Default";

        /// <summary>
        /// Declared with new, so it hides the inherited Parent only when accessed through this
        /// type; code holding a base reference still reaches the base member.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected new StyledPropertyCollection Parent
        {
            get 
            {
                StyledPropertyCollection owner = Owner;
                object result;
                // Returns the owner's Default state when this instance has an owner, is not itself
                // named Default, and the owner exposes a non-null property called Default;
                // otherwise it returns null. For example, an instance named Hot inside a
                // NavigationButtonStyle gets that style's Default state, while the Default state
                // gets null and so never points at itself. The ?. guard returns null for owners
                // that have no such property, and the as cast returns null for a value of another
                // type.
                if (owner != null && Name != StateName && (result = TypeDescriptor.GetProperties(owner)[StateName]?.GetValue(owner)) != null)
                    return result as StyledPropertyCollection;
                else
                return null;
            }
        }
        #endregion Parent property

        #region private

        /// <summary>
        /// Supplies values for keys never set: no image, a ControlDark background and a
        /// ControlDarkDark border. All other keys go to the base. The SystemColors values follow
        /// the current Windows color scheme when read.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            switch(name)
            {
                case "Image": return null;
                case "BackColor": return SystemColors.ControlDark;
                case "BorderColor": return SystemColors.ControlDarkDark;
                default: return base.OnGetUninitializedProperty(name); 
            }
        }

        #endregion private
    }
    #endregion NavigationButtonStateStyle
}
