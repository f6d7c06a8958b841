using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.C1Carousel
{
	public partial class C1CarouselExtender
	{
		#region Properties
		/// <summary>
		/// When AutoPlay is true the pictures of carousel will be played automatically.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.AutoPlay", "When AutoPlay is true the pictures of carousel will be played automatically.")]
		[WidgetOption()]
		[WidgetOptionName("auto")]
		public bool AutoPlay
		{
			get
			{
				// These values live in the base class property store rather than in fields. The
				// fallback passed here must match the DefaultValue attribute, or designer
				// serialization and the rendered default will disagree.
				return this.GetPropertyValue<bool>("AutoPlay", false);
			}
			set
			{
				this.SetPropertyValue<bool>("AutoPlay", value);
			}
		}

		/// <summary>
		/// Determines the time span between 2 pictures showing in autoPlay mode, , In millisecond.
		/// </summary>
		[DefaultValue(5000)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.Interval", "Determines the time span between 2 pictures showing in autoPlay mode, In millisecond.")]
		[WidgetOption()]
		public int Interval
		{
			get
			{
				// The value is in milliseconds, and 5000 means a five-second pause between
				// pictures. It has no effect unless AutoPlay is true.
				return this.GetPropertyValue<int>("Interval", 5000);
			}
			set
			{
				this.SetPropertyValue<int>("Interval", value);
			}
		}

		/// <summary>
		/// Determines if the timer of the carousel should be shown.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.ShowTimer", "Determines if the timer of the carousel should be shown.")]
		[WidgetOption()]
		public bool ShowTimer
		{
			get
			{
				return this.GetPropertyValue<bool>("ShowTimer", false);
			}
			set
			{
				this.SetPropertyValue<bool>("ShowTimer", value);
			}
		}

		/// <summary>
		/// Determines position value for next button & previous button.
		/// </summary>
		[DefaultValue(ButtonPosition.Inside)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.ButtonPosition", "Determines position value for next button & previous button.")]
		[WidgetOption()]
		public ButtonPosition ButtonPosition
		{
			get
			{
				return this.GetPropertyValue<ButtonPosition>("ButtonPosition", ButtonPosition.Inside);
			}
			set
			{
				this.SetPropertyValue<ButtonPosition>("ButtonPosition", value);
			}
		}

		/// <summary>
		/// Determines whether the pager should be shown.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.ShowPager", " Determines whether the pager should be shown.")]
		[WidgetOption()]
		public bool ShowPager
		{
			get
			{
				return this.GetPropertyValue<bool>("ShowPager", false);
			}
			set
			{
				this.SetPropertyValue<bool>("ShowPager", value);
			}
		}

		/// <summary>
		/// Allows carousel to loop back to the beginning. 
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.Loop", " Allows carousel to loop back to the beginning. ")]
		[WidgetOption()]
		public bool Loop
		{
			get
			{
				return this.GetPropertyValue<bool>("Loop", true);
			}
			set
			{
				this.SetPropertyValue<bool>("Loop", value);
			}
		}

		/// <summary>
		/// Determines the custom start position of the image list in wijcarousel.
		/// </summary>
		[DefaultValue(0)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.Start", "Determines the custom start position of the image list in wijcarousel.")]
		[WidgetOption()]
		public int Start
		{
			get
			{
				// This value is passed to the widget as it is, with no range check against the
				// number of items.
				return this.GetPropertyValue<int>("Start", 0);
			}
			set
			{
				this.SetPropertyValue<int>("Start", value);
			}
		}

		/// <summary>
		/// Determines how many images should be shown in the view area.
		/// </summary>
		[DefaultValue(1)]
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.Display", "Determines how many images should be shown in the view area.")]
		[WidgetOption()]
		public int Display
		{
			get
			{
				return this.GetPropertyValue<int>("Display", 1);
			}
			set
			{
				// Zero or negative counts are stored as 1. For example, setting 0 or -3 leaves
				// Display at 1, so the view area always holds at least one image.
				if (value <= 0)
				{
					value = 1;
				}
				this.SetPropertyValue<int>("Display", value);
			}
		}

		/// <summary>
		/// Determines how many images will be scrolled when you click the Next/Previous button.
		/// </summary>
		[DefaultValue(1)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.Step", "Determines how many images will be scrolled when you click the Next/Previous button.")]
		[WidgetOption()]
		public int Step
		{
			get
			{
				return this.GetPropertyValue<int>("Step", 1);
			}
			set
			{
				// Unlike Display, this setter does not clamp; zero or negative values reach the
				// widget unchanged.
				this.SetPropertyValue<int>("Step", value);
			}
		}

		/// <summary>
		/// Determines if we should preview the last & next pics.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.Preview", " Determines if we should preview the last & next pics.")]
		[WidgetOption()]
		public bool Preview
		{
			get
			{
				return this.GetPropertyValue<bool>("Preview", false);
			}
			set
			{
				this.SetPropertyValue<bool>("Preview", value);
			}
		}

		/// <summary>
		/// Determines whether the custom control should be shown.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.ShowControls", " Determines whether the custom control should be shown.")]
		[WidgetOption()]
		public bool ShowControls
		{
			get
			{
				return this.GetPropertyValue<bool>("ShowControls", true);
			}
			set
			{
				this.SetPropertyValue<bool>("ShowControls", value);
			}
		}

		/// <summary>
		/// Determines whether the caption of items should be shown.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.ShowCaption", "Determines whether the caption of items should be shown.")]
		[WidgetOption()]
		public bool ShowCaption
		{
			get
			{
				return this.GetPropertyValue<bool>("ShowCaption", true);
			}
			set
			{
				this.SetPropertyValue<bool>("ShowCaption", value);
			}
		}

		/// <summary>
		/// Determines whether the controls should be shown after created or hover on the DOM element.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1Carousel.ShowControlsOnHover", "Determines whether the controls should be shown after created or hover on the DOM element.")]
		[WidgetOption()]
		public bool ShowControlsOnHover
		{
			get
			{
				return this.GetPropertyValue<bool>("ShowControlsOnHover", false);
			}
			set
			{
				this.SetPropertyValue<bool>("ShowControlsOnHover", value);
			}
		}

		/// <summary>
		/// Determines the innerHtml of the custom control.
		/// </summary>
		[DefaultValue("")]
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.Control", "Determines the innerHtml of the custom control.")]
		[WidgetOption()]
		public string Control
		{
			get
			{
				// The string is emitted as markup for the custom control area. An empty string
				// means no custom content.
				return GetPropertyValue<string>("Control", "");
			}
			set
			{
				this.SetPropertyValue<string>("Control", value);
			}
		}

		/// <summary>
		/// Determines the type of the pager in carousel.
		/// </summary>
		[DefaultValue(PagerType.Numbers)]
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.PagerType", "Determines the type of the pager in carousel.")]
		[WidgetOption()]
		public PagerType PagerType
		{
			get
			{
				return this.GetPropertyValue<PagerType>("PagerType", PagerType.Numbers);
			}
			set
			{
				this.SetPropertyValue<PagerType>("PagerType", value);
			}
		}

		/// <summary>
		/// Determines the custom class of the previous button. 
		/// </summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.PrevClass", "Determines the custom class of the previous button. ")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[WidgetOption()]
		[WidgetOptionName("prevBtnClass")]
		public CarouselButtonStyle PrevClass
		{
			get
			{
				// Both the field and the instance are created on first read, so designers and
				// markup can set sub-properties without a null check.
				if (_nextBtnClass == null)
				{
					_nextBtnClass = new CarouselButtonStyle();
				}
				return _nextBtnClass;
			}
			set
			{
				_nextBtnClass = value;
			}
		}

		/// <summary>
		/// Determines the custom class of the next button.
		/// </summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.NextClass", "Determines the custom class of the next button.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[WidgetOption()]
		[WidgetOptionName("nextBtnClass")]
		public CarouselButtonStyle NextClass
		{
			get
			{
				if (_prevBtnClass == null)
				{
					_prevBtnClass = new CarouselButtonStyle();
				}
				return _prevBtnClass;
			}
			set
			{
				_prevBtnClass = value;
			}
		}

		/// <summary>
		/// Sets the position of the pager in wijcarousel.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.PagerPosition", "Sets the position of the pager in wijcarousel.")]
		[WidgetOption()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PositionSettings PagerPosition
		{
			get
			{
				// The constructor reads this getter, so the instance exists from construction
				// onward; assigning null only resets it until the next read.
				if (_pagerPosition == null)
				{
					_pagerPosition = new PositionSettings();
				}
				return _pagerPosition;
			}
			set
			{
				_pagerPosition = value;
			}
		}

		/// <summary>
		/// Sets the position of the controls in wijcarousel.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.ControlPosition", "Sets the position of the controls in wijcarousel.")]
		[WidgetOption()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PositionSettings ControlPosition
		{
			get
			{
				if (_controlPosition == null)
				{
					_controlPosition = new PositionSettings();
				}
				return _controlPosition;
			}
			set
			{
				_controlPosition = value;
			}
		}

		/// <summary>
		/// Controls the carousel's orientation.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.Orientation", "Controls the carousel's orientation.")]
		[DefaultValue(Orientation.Horizontal)]
		[WidgetOption()]
		public Orientation Orientation
		{
			get
			{
                // The enum is qualified in full so it refers to the extender's own Orientation
                // type, not a similarly named one in another imported namespace.
                return GetPropertyValue("Orientation", C1.Web.Wijmo.Extenders.Orientation.Horizontal);
			}
			set
			{
				SetPropertyValue("Orientation", value);
			}
		}

		/// <summary>
		/// Determines the orientation of the slider pager.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.SliderOrientation", "Determines the orientation of the slider pager.")]
		[DefaultValue(Orientation.Horizontal)]
		[WidgetOption()]
		public Orientation SliderOrientation
		{
			get
			{
                return GetPropertyValue("SliderOrientation", C1.Web.Wijmo.Extenders.Orientation.Horizontal);
			}
			set
			{
				SetPropertyValue("SliderOrientation", value);
			}
		}

		/// <summary>
		/// A value determines the settings of the animation effect to be used when the wijcarousel is scrolling.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.Animation", "A value determines the settings of the animation effect to be used when the wijcarousel is scrolling.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[WidgetOption()]
		public Animation Animation
		{
			get
			{
				// This instance is created lazily, so reading the property always returns an
				// object that can be edited in place.
				if (_animation == null)
				{
					_animation = new Animation();
				}
				return _animation;
			}
			set
			{
				_animation = value;
			}
		}

		/// <summary>
		/// Determines the thumbnails list for pager when pagerType is Thumbnails. 
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Carousel.Thumbnails", "Determines the thumbnails list for pager when pagerType is Thumbnails. ")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[WidgetOption()]
		public CarouselThumbnails Thumbnails
		{
			get
			{
				// Thumbnails are only used by the widget when PagerType is Thumbnails. Otherwise
				// this object stays at its defaults and is reported as empty.
				if (_thumbnails == null)
				{
					_thumbnails = new CarouselThumbnails();
				}
				return _thumbnails;
			}
			set
			{
				_thumbnails = value;
			}
		}

		/// <summary>
		/// The name of the function which will be called when the image is clicked.
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
		[C1Description("C1Carousel.OnClientItemClick", "The name of the function which will be called when the image is clicked.")]
		[WidgetEvent("ev, index")]
		[WidgetOptionName("itemClick")]
        [DefaultValue("")]
		public string OnClientItemClick
		{
			get
			{
				return GetPropertyValue<string>("OnClientItemClick", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientItemClick", value);
			}
		}

		/// <summary>
		/// The name of the function which will be called when before scroll to another image.
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
		[C1Description("C1Carousel.OnClientBeforeScroll", "The name of the function which will be called when before scroll to another image.")]
		[WidgetEvent("ev, index")]
		[WidgetOptionName("beforeScroll")]
		[DefaultValue("")]
		public string OnClientBeforeScroll
		{
			get
			{
				return GetPropertyValue<string>("OnClientBeforeScroll", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientBeforeScroll", value);
			}
		}

		/// <summary>
		/// The name of the function which will be called after scroll to another image.
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
		[C1Description("C1Carousel.OnClientAfterScroll", "The name of the function which will be called after scroll to another image.")]
		[WidgetEvent("ev, index")]
		[WidgetOptionName("afterScroll")]
		[DefaultValue("")]
		public string OnClientAfterScroll
		{
			get
			{
				return GetPropertyValue<string>("OnClientAfterScroll", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientAfterScroll", value);
			}
		}

		/// <summary>
		/// The name of the function which will be called after created the DOM element.
		/// </summary>
		[C1Category("Category.ClientSideEvents")]
		[C1Description("C1Carousel.OnClientLoadCallback", "The name of the function which will be called after created the DOM element.")]
		[WidgetEvent("ev, index")]
		[WidgetOptionName("loadCallback")]
		[DefaultValue("")]
		public string OnClientLoadCallback
		{
			get
			{
				return GetPropertyValue<string>("OnClientLoadCallback", "");
			}
			set
			{
				SetPropertyValue<string>("OnClientLoadCallback", value);
			}
		}

		#endregion
	}
}
