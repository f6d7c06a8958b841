using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using C1.Web.Wijmo.Extenders;
using System.Web.UI;
using System.Drawing;
using C1.Web.Wijmo.Extenders.Localization;
using C1.Web.Wijmo.Extenders.Menu;

namespace C1.Web.Wijmo.Extenders.C1Menu
{
    /// <summary>
    /// Extends a Panel with the client-side menu widget. Scalar options are stored by key. Position
    /// and the animation objects are held in fields so they can be persisted as inner properties.
    /// </summary>
    [ToolboxItem(true)]
	[TargetControlType(typeof(System.Web.UI.WebControls.Panel))]
    [ToolboxBitmap(typeof(C1MenuExtender), "Menu.png")]
	[LicenseProvider()]
    [WidgetDependencies(typeof(WijMenu))]
	public class C1MenuExtender : WidgetExtenderControlBase
	{
        #region ** fields

		/// <summary>
		/// Set by VerifyLicense in the constructor and checked in OnPreRender.
		/// </summary>
		private bool _productLicensed = false;
		private PositionSettings _positionSettings;
		private Animation _animation;
		private Animation _showAnimation;
		private Animation _hideAnimation;
        private SlideAnimation _slidingAnimation;

		#endregion

		#region ** constructor

		/// <summary>
        /// C1MenuExtender Extenders Constructor.
		/// </summary>
		public C1MenuExtender()
			: base()
		{
            // The licence is checked first, before any sub-objects are created.
            this.VerifyLicense();

			// Position and the animations are created eagerly so the designer and markup parser
			// always find non-null inner objects to fill.
			this.Position = new PositionSettings();
			this.Animation = new Animation();
			// Show defaults to a "slide" effect. ShouldSerializeShowAnimation compares against
			// "slide", so both must change together.
			this.ShowAnimation = new Animation();
			this.ShowAnimation.Animated = new AnimatedOption()
			{
				Effect = "slide"
			};

			// Hide defaults to a "fade" effect. ShouldSerializeHideAnimation compares against
			// "fade", so both must change together.
			this.HideAnimation = new Animation();
            this.HideAnimation.Animated = new AnimatedOption() 
            {
                Effect = "fade"
            };

			this.SlidingAnimation = new SlideAnimation();
		}

		#endregion

		#region licensing
        /// <summary>
        /// Marked internal virtual so a derived extender can supply its own check. The localhost
        /// rule matches the pager extender's.
        /// </summary>
        internal virtual void VerifyLicense()
        {
            C1.Util.Licensing.LicenseInfo li = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1MenuExtender), this, false);
            this._productLicensed = li.IsValid || li.IsLocalHost;
        }

		/// <summary>
		/// This method OnPreRender and checks license key.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnPreRender(System.EventArgs e)
		{
            // Uses the licence result cached in the constructor, before the base pre-render runs.
            Licensing.LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);
			base.OnPreRender(e);
		}

		#endregion

        /// <summary>
        /// Marks this as the desktop menu rather than the mobile variant.
        /// </summary>
        internal override bool IsWijMobileExtender
        {
            get { return false; }
        }

		#region ** options

		/// <summary>
        /// The Trigger property is a CSS3 selector to specify the element where the
        /// user must interact with in order to display the menu. For example, with a
        /// a horizontal menu where each top item acts like a menu trigger when
        /// hovered, you would use a trigger of "a._wijmo-wijmenu-trigger" or
        /// ".wijmo-wijmenu-item" to use the
        /// item element itself as the trigger.all
		/// any element accepts hover events. This property is useful only when the
		/// mode property is set to "sliding".
		/// </summary>
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.Trigger")]
        [DefaultValue("")]
        [WidgetOption]
		public string Trigger
		{
			get
			{
				// An empty selector is both the fallback and the DefaultValue.
				return this.GetPropertyValue("Trigger", "");
			}
			set
			{
				this.SetPropertyValue("Trigger", value);
			}
		}

		/// <summary>
        /// The TriggerEvent property lets you specify the type of user gesture
        /// interaction required on the trigger to activate the top level menu. You can
        /// set it to "mouseenter" which is in the case of the menu widget the same as
        /// "mouseover" but without the event bubbling issues nor to "click". This
        /// property is useful only when the mode property is set to "sliding".
		/// </summary>
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.TriggerEvent")]
        [DefaultValue(TriggerEvent.Click)]
        [WidgetOption]
		public TriggerEvent TriggerEvent
		{
			get
			{
				// Click is the fallback and must match the DefaultValue attribute.
				return this.GetPropertyValue("TriggerEvent", TriggerEvent.Click);
			}
			set
			{
				this.SetPropertyValue("TriggerEvent", value);
			}
		}

		/// <summary>
        /// The SubmenuTriggerEvent property lets you specify the type of user gesture
        /// interaction required on the trigger to activate the submenu for a submenu
        /// item. "click", "hover" or "default". When set to default the "hover" event
        /// will be used when the menu orientation is set to "vertical" and the "click"
        /// event will be used when the orientation is set to "horizontal". This
        /// property is useful only when the mode property is set to "sliding".
		/// </summary>
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.SubmenuTriggerEvent")]
        [DefaultValue(SubmenuTriggerEvent.Default)]
        [WidgetOption]
        public SubmenuTriggerEvent SubmenuTriggerEvent
		{
			get
			{
				// With Default, the widget picks the event from Orientation, as described above.
				return this.GetPropertyValue("SubmenuTriggerEvent", SubmenuTriggerEvent.Default);
			}
			set
			{
				this.SetPropertyValue("SubmenuTriggerEvent", value);
			}
		}

		/// <summary>
        ///  This option determines how the targeted menu will be
        /// positioned when it is revealed on the screen. The Position settings are
        /// passed directly to jQuery UI's position component.
		/// </summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.Position")]
        [WidgetOption]
		public PositionSettings Position
        {
			get
			{
                // Lazily recreated if it was set to null, so callers and ShouldSerializePosition
                // never see null.
                if (this._positionSettings == null)
                {
                    this._positionSettings = new PositionSettings();
                }
                return this._positionSettings;
            }
            set
            {
                // Null is accepted here. The getter then replaces it with fresh defaults on the
                // next read.
                this._positionSettings = value;
            }
        }

		/// <summary>
        /// A value indicates the animation for the menu. of Animation class. Animation
        /// is available when the mode property is set to "sliding".
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.Animation")]
        [WidgetOption]
		public Animation Animation
		{
			get
			{
				// Lazily recreated when null. Note that a recreated Animation is not given the
				// "slide" effect that ShouldSerializeAnimation compares against.
				if (_animation == null)
				{
					_animation = new Animation();
				}
				return this._animation;
			}
			set
			{
				this._animation = value;
			}
		}

       

		/// <summary>
		/// A value indicates the animation for the menu with the type 
		/// of Animation class. ShowAnimation is available when the mode 
		/// property is set to "sliding".
		/// </summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.ShowAnimation")]
        [WidgetOption]
		public Animation ShowAnimation
		{
			get
			{
				// If this was set to null, the fresh object lacks the constructor's "slide"
				// effect. ShouldSerializeShowAnimation will then report a difference.
				if (_showAnimation == null)
				{
					_showAnimation = new Animation();
				}
				return this._showAnimation;
			}
			set
			{
				this._showAnimation = value;
			}
		}

		/// <summary>
		/// A value indicates the animation for the menu while hiding 
		/// with the type of Animation class. HideAnimation is available 
		/// when the mode property is set to "sliding".
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.HideAnimation")]
		[WidgetOption]
        public Animation HideAnimation
        {
			get
			{
				// A recreated object lacks the constructor's "fade" effect, so it counts as
				// non-default for serialization.
				if (_hideAnimation == null)
				{
					_hideAnimation = new Animation();
				}
				return this._hideAnimation;
			}
			set
			{
				this._hideAnimation = value;
			}
		}

		/// <summary>
        /// A value indicates the sliding animation for the sliding menu.of SlideAnimation
        /// class. SlidingAnimation is available when the mode property is set to "sliding".
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.SlidingAnimation")]
        [WidgetOption]
		public SlideAnimation SlidingAnimation
		{
			get
			{
				// Lazily recreated when null, so ShouldSerializeSlidingAnimation can read it
				// without a null check.
				if (_slidingAnimation == null)
				{
					_slidingAnimation = new SlideAnimation();
				}
				return this._slidingAnimation;
			}
			set
			{
				this._slidingAnimation = value;
			}
		}

		/// <summary>
        /// The Mode option determines how the menu responds to user events. The
        /// options are either flyout or sliding. The flyout option is a typical
        /// multi-level drop down menu. The sliding option is similar to iPhone
        /// style menus where it is similar to Windows Explorer in that sub menu
        /// items slide up which reveals the sub sub menus. Clicking a menu item
        /// with sub menus, slides up the next menu out of view and reveals the
        /// next level sub menu to the user in the same region that the top menu
        /// occupied.
		/// </summary>
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.Mode")]
        [WidgetOption]
		[DefaultValue(MenuMode.Flyout)]
		public MenuMode Mode
		{
			get
			{
				// Flyout is the fallback. Many options above only take effect in sliding mode.
				return this.GetPropertyValue<MenuMode>("Mode", MenuMode.Flyout);
			}
			set
			{
				this.SetPropertyValue<MenuMode>("Mode", value);
			}
		}

		/// <summary>
        /// The orientation property allows you to choose between horizontal or vertical
        /// menu orientation. That means horizontal on the top, or vertical on the left
        /// or right.
		/// </summary>
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.Orientation")]
        [WidgetOption]
		[DefaultValue(Orientation.Horizontal)]
		public Orientation Orientation
		{
			get
			{
				// Horizontal is the fallback, and it also decides the Default submenu trigger.
				return this.GetPropertyValue("Orientation", Orientation.Horizontal);
			}
			set
			{
				this.SetPropertyValue("Orientation", value);
			}
		}

		/// <summary>
        /// The Direction property allows you to toggle between left-to-right or
        /// right-to-left reading direction of the menu by setting the Direction to "ltr"
        /// or "rtl" respectively.
		/// </summary>
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.Direction")]
        [WidgetOption]
        [DefaultValue(Direction.Ltr)]
		public Direction Direction
		{
			get
			{
				return this.GetPropertyValue("Direction", Direction.Ltr);
			}
			set
			{
				this.SetPropertyValue("Direction", value);
			}
		}

		/// <summary>
        ///  The MaxHeight property allows you to set a maximum height of a sliding
        /// submenu container.
		/// </summary>
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.MaxHeight")]
        [WidgetOption]
		[DefaultValue(200)]
		public int MaxHeight
		{
			get
			{
				// 200 is used when nothing is stored.
				return this.GetPropertyValue("MaxHeight", 200);
			}
			set
			{
				// The check reads the incoming value before it is stored.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Value", " 'Value' should not be less than 0.");
				}
				this.SetPropertyValue("MaxHeight", value);
			}
		}

		/// <summary>
        /// The Back option determines whether to display the back navigation links on
        /// submenus. Back links allow the user to traverse the widget's submenus via
        /// the menu widget's back-end functionality. Each submenu will have it's own
        /// back link, but depending on the Mode, only the current visible submenu's
        /// back link may work at any one time. This option is useful only when the mode
        /// property is set to "sliding".
		/// </summary>
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.BackLink")]
        [DefaultValue(true)]
		[WidgetOption]
		public bool BackLink
		{
			get
			{
				// True is both the fallback and the DefaultValue.
				return this.GetPropertyValue("BackLink", true);
			}
			set
			{
				this.SetPropertyValue("BackLink", value);
			}
		}

		/// <summary>
        /// The BackLinkText property allows you to change the text of the back link to
        /// something other than "Back". This option is useful only when the mode
        /// property is set to "sliding".
		/// </summary>
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.BackLinkText")]
        [DefaultValue("Back")]
        [WidgetOption]
		public string BackLinkText
		{
			get
			{
				// The fallback comes from the localizer. If no resource exists, the resource key
				// itself is returned.
				return this.GetPropertyValue("BackLinkText", C1Localizer.GetString("C1Menu.BackLinkDefaultText"));
			}
			set
			{
				this.SetPropertyValue("BackLinkText", value);
			}
		}

		/// <summary>
        /// The TopLinkText property allows you to change the text of the top link, a
        /// clickable element that allows users to return to the first menu level,
        /// no matter where they are in the submenu chain. This option is useful only
        /// when the mode property is set to "sliding".
		/// </summary>
		[DefaultValue("All")]
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.TopLinkText")]
        [WidgetOption]
		public string TopLinkText
		{
			get
			{
				// Localized fallback. When no resource is found the key is returned, not "All".
				return this.GetPropertyValue("TopLinkText", C1Localizer.GetString("C1Menu.TopLinkDefaultText"));
			}
			set
			{
				this.SetPropertyValue("TopLinkText", value);
			}
		}

		/// <summary>
        /// The text used on the mobile breadcrumb UI in the instance the current page's
        /// title does not provide a value. This option is useful only when the mode
        /// property is set to "sliding".
		/// </summary>
        [C1Category("Category.Appearance")]
        [C1Description("C1Menu.CrumbDefaultText")]
        [WidgetOption]
        [DefaultValue("Choose an option")]
		public string CrumbDefaultText
		{
			get
			{
				// Localized fallback under the key written here. The key string must match the
				// resource entry exactly.
				return this.GetPropertyValue("CrumbDefaultText", C1Localizer.GetString("C1Menu.CrumbDefaultDafaultText"));
			}
			set
			{
				this.SetPropertyValue("CrumbDefaultText", value);
			}
		}

		/// <summary>
        /// In flyout mode this value specifies the amount of time in milliseconds spent
        /// hovering over a main menu item before the submenu is shown. This option has
        /// no effect in sliding mode.
		/// </summary>
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.ShowDelay")]
        [WidgetOption]
        [DefaultValue(400)]
		public int ShowDelay
		{
			get
			{
				// The delay is in milliseconds. No range check is made, so any integer is stored.
				return this.GetPropertyValue("ShowDelay", 400);
			}
			set
			{
				this.SetPropertyValue("ShowDelay", value);
			}
		}

		/// <summary>
        /// In flyout mode this value specifies the amount of time in milliseconds the
        /// mouse must be away from any of the ui-widget elements before the menu is
        /// hidden. This option has no effect in sliding mode.
		/// </summary>
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.HideDelay")]
        [WidgetOption]
        [DefaultValue(400)]
		public int HideDelay
		{
			get
			{
				// The delay is in milliseconds and is not range-checked.
				return this.GetPropertyValue("HideDelay", 400);
			}
			set
			{
				this.SetPropertyValue("HideDelay", value);
			}
		}

		/// <summary>
        /// Specify whether the menu is checkable with check boxes. This option is
        /// useful only when the mode property is set to "flyout".
		/// </summary>
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.Checkable")]
        [WidgetOption]
        [DefaultValue(false)]
		public bool Checkable
		{
			get
			{
				// False is the fallback. The option applies only in flyout mode.
				return this.GetPropertyValue("Checkable", false);
			}
			set
			{
				this.SetPropertyValue("Checkable", value);
			}
		}

        /// <summary>
        /// Ensure submenu to be placed at body, this will prevent 
        /// submenu from being clipped by ancestor with overflow 
        /// style. Default value is false, this property is useful only 
        /// when the mode property is set to "flyout".
        /// </summary>
        [C1Category("Category.Behavior")]
        [C1Description("C1Menu.EnsureSubmenuOnBody")]
        [WidgetOption]
        [DefaultValue(false)]
        public bool EnsureSubmenuOnBody
        {
            get
            {
                // False is the fallback. When true, submenus are placed under the body element to
                // avoid clipping by ancestors with overflow set.
                return this.GetPropertyValue("EnsureSubmenuOnBody", false);
            }
            set
            {
                this.SetPropertyValue("EnsureSubmenuOnBody", value);
            }
        }

		/// <summary>
		/// Triggered when a menu item is focused, whether by keyboard navigation or mouse
		/// hovering.
		/// </summary>
        [WidgetOptionName("focus")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Menu.OnClientFocus")]
		[WidgetEvent("e")]
        [DefaultValue("")]
		public string OnClientFocus
		{
			get
			{
				// The client option name comes from WidgetOptionName ("focus"), not from the
				// property name.
				return this.GetPropertyValue<string>("OnClientFocus", "");
			}
			set
			{
				this.SetPropertyValue<string>("OnClientFocus", value);
			}
		}

		/// <summary>
		/// Triggered when a menu item loses focus.
		/// </summary>
        [WidgetOptionName("blur")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Menu.OnClientBlur")]
		[WidgetEvent("e")]
        [DefaultValue("")]
		public string OnClientBlur
		{
			get
			{
				// Maps to the client "blur" option.
				return this.GetPropertyValue<string>("OnClientBlur", "");
			}
			set
			{
				this.SetPropertyValue<string>("OnClientBlur", value);
			}
		}

		/// <summary>
        /// This callback is fired when a menu option is selected (by clicked or
        /// enter key press). This is a good place to perform server or client side
        /// actions. This can also be replied by the select method or event, they
        /// are identical and the event is simply to provide backward
        /// compatibility.
		/// </summary>
        [WidgetOptionName("select")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Menu.OnClientSelect")]
        [WidgetEvent("e")]
        [DefaultValue("")]
		public string OnClientSelect
		{
			get
			{
				// Maps to the client "select" option.
				return this.GetPropertyValue<string>("OnClientSelect", "");
			}
			set
			{
				this.SetPropertyValue<string>("OnClientSelect", value);
			}
		}

		/// <summary>
        /// This callback is fired right before each submenu is revealed, which may or
        /// may not include an animation.
		/// </summary>
        [WidgetOptionName("showing")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Menu.OnClientShowing")]
        [WidgetEvent("e, item")]
        [DefaultValue("")]
		public string OnClientShowing
		{
			get
			{
				// Handlers for showing, shown, hiding and hidden receive (e, item).
				return this.GetPropertyValue<string>("OnClientShowing", "");
			}
			set
			{
				this.SetPropertyValue<string>("OnClientShowing", value);
			}
		}

		/// <summary>
        /// This callback is fired right after each submenu is revealed, which may or
        /// may not include an animation.
		/// </summary>
        [WidgetOptionName("shown")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Menu.OnClientShown")]
        [WidgetEvent("e, item")]
        [DefaultValue("")]
		public string OnClientShown
		{
			get
			{
				return this.GetPropertyValue<string>("OnClientShown", "");
			}
			set
			{
				this.SetPropertyValue<string>("OnClientShown", value);
			}
		}

		/// <summary>
        /// This callback is fired right before each submenu is hidden, which may or
        /// may not include an animation.
		/// </summary>
        [WidgetOptionName("hidding")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Menu.OnClientHidding")]
        [WidgetEvent("e, item")]
        [DefaultValue("")]
		public string OnClientHidding
		{
			get
			{
				// The storage key and the client option name "hidding" are spelled as written.
				// Renaming either would change what is persisted or which client option is set.
				return this.GetPropertyValue<string>("OnClientHidding", "");
			}
			set
			{
				this.SetPropertyValue<string>("OnClientHidding", value);
			}
		}

		/// <summary>
        /// This callback is fired right after each submenu is hidden, which may or
        /// may not include an animation.
		/// </summary>
        [WidgetOptionName("hidden")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Menu.OnClientHidden")]
        [WidgetEvent("e, item")]
        [DefaultValue("")]
		public string OnClientHidden
		{
			get
			{
				// Maps to the client "hidden" option.
				return this.GetPropertyValue<string>("OnClientHidden", "");
			}
			set
			{
				this.SetPropertyValue<string>("OnClientHidden", value);
			}
		}

		#region ** private
		/// <summary>
		/// Returns a value indicating whether the Animation needs to be serialized.
		/// </summary>
		/// <returns>
		/// A value indicating whether the Animation needs to be serialized.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAnimation()
		{
            // Serialize only when any field differs from the values the constructor sets: an
            // enabled "slide" effect, 400 ms, Swing easing and no extra options. Changing a
            // constructor default means changing this check too.
            return this.Animation.Animated.Disabled ||
                this.Animation.Animated.Effect != "slide" ||
                this.Animation.Duration != 400 ||
                this.Animation.Option.Count != 0 ||
                this.Animation.Easing != Easing.Swing;
		}

		/// <summary>
		/// Returns a value indicating whether the HideAnimation needs to be serialized.
		/// </summary>
		/// <returns>
		/// A value indicating whether the HideAnimation needs to be serialized.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHideAnimation()
		{
            // Compares against the constructor's hide defaults: an enabled "fade" effect, 400 ms,
            // Swing easing and no options.
            return this.HideAnimation.Animated.Disabled ||
                this.HideAnimation.Animated.Effect != "fade" ||
                this.HideAnimation.Duration != 400 ||
                this.HideAnimation.Easing != Easing.Swing ||
                this.HideAnimation.Option.Count != 0;
		}

		/// <summary>
		/// Returns a value indicating whether the ShowAnimation needs to be serialized.
		/// </summary>
		/// <returns>
		/// A value indicating whether the SshowAnimation needs to be serialized.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeShowAnimation()
		{
            // Compares against the constructor's show defaults: an enabled "slide" effect, 400 ms,
            // Swing easing and no options.
            return this.ShowAnimation.Animated.Disabled ||
                this.ShowAnimation.Animated.Effect != "slide" ||
                this.ShowAnimation.Duration != 400 ||
                this.ShowAnimation.Easing != Easing.Swing ||
                this.ShowAnimation.Option.Count != 0;
		}


		/// <summary>
		/// Returns a value indicating whether the SlidingAnimation needs to be serialized.
		/// </summary>
		/// <returns>
		/// A value indicating whether the SlidingAnimation needs to be serialized.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSlidingAnimation()
		{
			// SlidingAnimation has no effect name, so only Disabled, a duration of 400 and Swing
			// easing are compared.
			return this.SlidingAnimation.Disabled ||
				this.SlidingAnimation.Duration != 400 ||
				this.SlidingAnimation.Easing != Easing.Swing;
		}

		/// <summary>
        /// Determines when to serialize Position.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePosition()
		{
			// The default position is at left/top and my left/top, with Flip/Fit collision and a
			// zero offset. Any single difference persists the whole Position object.
			return this.Position.At.Left != PositionHorizontal.Left ||
				this.Position.At.Top != PositionVertical.Top ||
				this.Position.My.Left != PositionHorizontal.Left ||
				this.Position.My.Top != PositionVertical.Top ||
				this.Position.Collision.Left != CollisionHorizontal.Flip ||
				this.Position.Collision.Top != CollisionVertical.Fit ||
				this.Position.Offset.Left != 0 ||
				this.Position.Offset.Top != 0;
		}


		#endregion


		#endregion
	}
}
