using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using C1.Util.Licensing;
using C1.Web.UI.Controls.Licensing;

namespace C1.Web.UI.Controls.C1Slider {

	using C1.Util.Licensing;
	using C1.Web.UI.Interfaces;
	using C1.Web.UI.Localization;
	using C1.Web.UI.Controls.Licensing;
	using C1CategoryAttribute = C1.Web.UI.Localization.C1CategoryAttribute;

	[LicenseProvider()]
	[ToolboxData("<{0}:C1Slider runat=server ></{0}:C1Slider>")]
	[ToolboxBitmap(typeof(C1Slider), "C1Slider.png")]
	[Designer("C1.Web.UI.Design.C1SliderDesigner, C1.Web.UI.Design.3")]
	public class C1Slider : C1ThemeableControl, INamingContainer,IPostBackDataHandler, IC1Serializable
	{
		#region Const
		private const string CONST_ID_DECREBTN				= "DecreBtn";
		private const string CONST_ID_TRACK					= "Track";
		private const string CONST_ID_INCREBTN				= "IncreBtn";
		private const string CONST_ID_THUMB					= "Thumb";
		private const string CONST_ID_CONTAINER				= "Container";
		private const string CONST_ID_SELECTEDREGION			= "SelectedRegion";
		private const string CONST_CSS_C1DECBUTTON			= "C1DecButton";//class
		private const string CONST_CSS_C1INCBUTTON			= "C1IncButton";//class
		private const string CONST_CSS_C1THUMB				= "C1Thumb";//class
		private const string CONST_CSS_C1SELECTEDREGION		= "C1SelectedRegion";//class
		private const string CONST_CSS_C1TRACK				= "C1Track";//class
		private const string CONST_CSS_C1DECBUTTONHIDDEN		= "C1DecButtonHidden";//class
		private const string CONST_CSS_C1INCBUTTONHIDDEN		= "C1IncButtonHidden";//class
		private const string CONST_CSS_C1THUMBHIDDEN			= "C1ThumbHidden";//class
		private const string CONST_CSS_C1DECBUTTONC1HOVER	= "C1DecButton-C1Hover";//class
		private const string CONST_CSS_C1INCBUTTONC1HOVER	= "C1IncButton-C1Hover";//class
		private const string CONST_CSS_C1THUMBC1HOVER		= "C1Thumb-C1Hover";//class
		private const string CONST_CSS_C1DECBUTTONC1ACTIVE	= "C1DecButton-C1Active";//class
		private const string CONST_CSS_C1INCBUTTONC1ACTIVE	= "C1IncButton-C1Active";//class
		private const string CONST_CSS_C1THUMBC1ACTIVE		= "C1Thumb-C1Active";//class

		private const string CONST_CSS_C1HORIZONTAL			= "-C1Horizontal";
		private const string CONST_CSS_C1VERTICAL			= "-C1Vertical";
		private const string CONST_CSS_C1DISABLED			= "C1Disabled";
		private const string CONST_CSS_SLIDER				= "C1Slider_ArcticFox";
		private const string CONST_CSS_C1LINK				= "C1Link";
		private const string CONST_CSS_C1TEXTNODE			= "C1TextNode";

		private const string CONST_CSS_C1REVERSED			= "C1Reversed";
		private const string CONST_CSS_C1REVERSEDPOSTFIX		= "Reversed";

		private const int CONST_VALUE_ANIMATIONDURATION		= 100;
		private const int CONST_VALUE_LENGTH					= 200;
		#endregion

		#region Fileds
		internal bool _productLicensed = false;
		private bool _reverseIncrementDecrementButton = false;
		private C1SliderButton _decrementButton = null;
		private C1SliderButton _incrementButton = null;
		private C1SliderButton _thumbButton = null;

		private JsonSerializableHelper _JsonSerializableImpl;
		#endregion

		#region Constructor
		public C1Slider()
		{
			_JsonSerializableImpl = new JsonSerializableHelper(this, this);
			this.Width = Unit.Parse("200");
			this.Height = Unit.Parse("30");
			this.Length = CONST_VALUE_LENGTH;

			LicenseInfo info = ProviderInfo.Validate(typeof(C1Slider), this);
			_productLicensed = info.IsValid || info.IsLocalHost;
		}
		#endregion

		#region Event Handler

		
		/// <summary>
		/// Raised when the slider value has been changed.
		/// </summary>
		[C1Description("C1Slider.ValueChanged", "Raised when the slider value has been changed.")]
		[C1Category("Category.Behavior")]
		public event C1SliderEventHandler ValueChanged;

		/// <summary>
		/// Raises the ValueChanged event. Subclasses can override it
		/// to handle the value change.
		/// </summary>
		/// <param name="e">Value change arguments</param>
		protected virtual void OnValueChanged(C1SliderEventArgs e)
		{
			if (this.ValueChanged != null)
				this.ValueChanged(this, e);
		}
		#endregion

		#region Properties

		#region Layout of Sub-controls

		/// <summary>
		/// Gets the C1SliderButton object that defines the 
		/// information for decrement button of slider.
		/// When Reverse is not set, the value of this property should 
		/// be left, top, or up of the value of IncrementButton; 
		/// otherwise, it should be right, bottom, or down.
		/// </summary>
		[Json(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1Slider.DecrementButton", "Gets the C1SliderButton object that defines the information for decrement button of slider.")]
		[C1Category("Category.Style")]
		public C1SliderButton DecrementButton
		{
			get
			{
				if (_decrementButton == null)
				{
					_decrementButton = new C1SliderButton(this);
					if (IsTrackingViewState)
					{
						((IStateManager)_decrementButton).TrackViewState();
					}
				}

				return _decrementButton;
			}
		}

		/// <summary>
		/// Gets the C1SliderButton object that defines the 
		/// information for increment button of slider.
		/// When Reverse is not set, the value of this property should 
		/// be right, bottom, or down of the value of 
		/// DecrementButton; otherwise, it should be left, top, 
		/// or up.
		/// </summary>
		[Json(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1Slider.IncrementButton", "Gets the C1SliderButton object that defines the information for increment button of slider.")]
		[C1Category("Category.Style")]
		public C1SliderButton IncrementButton
		{
			get
			{
				if (_incrementButton == null)
				{
					_incrementButton = new C1SliderButton(this);
					if (IsTrackingViewState)
					{
						((IStateManager)_incrementButton).TrackViewState();
					}
				}

				return _incrementButton;
			}
		}

		/// <summary>
		/// Gets the C1SliderButton object that defines the 
		/// information for thumb button of slider.
		/// </summary>
		[Json(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1Slider.ThumbButton", "Gets the C1SliderButton object that defines the information for thumb button of slider.")]
		[C1Category("Category.Style")]
		public C1SliderButton ThumbButton
		{
			get
			{
				if (_thumbButton == null)
				{
					_thumbButton = new C1SliderButton(this);
					if (IsTrackingViewState)
					{
						((IStateManager)_thumbButton).TrackViewState();
					}
				}
				return _thumbButton;
			}
		}

		
		/// <summary>
		/// Gets or sets whether to reverse the display order
		/// of increment button and decrement button. In 
		/// other words, the value is true, the right, bottom,
		/// or down button should be the decrement button all
		/// the time; otherwise, the left, top, or up button 
		/// should the decrement button all the time no matter 
		/// how you change the values of DecrementButton
		/// and IncrementButton.
		/// </summary>
		[Json(true, true, false)]
		[C1Description("C1Slider.Reverse", "Reverse increment decrement button.")]
		[C1Category("Category.Appearance")]
		[DefaultValue(false)]
		public bool Reverse
		{
			get
			{
				return _reverseIncrementDecrementButton;
			}
			set
			{
				_reverseIncrementDecrementButton = value;
			}
		}

		/// <summary>
		/// Gets or sets whether show or hide the decrement button.
		/// </summary>
		[C1Description("C1Slider.ShowDecrementButton", "Show or hide the decrement button.")]
		[Json(true)]
		[DefaultValue(true)]
		[C1Category("Category.Appearance")]
		public bool ShowDecrementButton
		{
			get
			{
				return (this.ViewState["ShowDecrementButton"] == null ? true : (Boolean)this.ViewState["ShowDecrementButton"]);
			}
			set
			{
				ChildControlsCreated = false;
				this.ViewState["ShowDecrementButton"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether show or hide the increment button.
		/// </summary>
		[C1Description("C1Slider.ShowIncrementButton", "Show or hide the increment button.")]
		[DefaultValue(true)]
		[Json(true)]
		[C1Category("Category.Appearance")]
		public bool ShowIncrementButton
		{
			get
			{
				return (this.ViewState["ShowIncrementButton"] == null ? true : (Boolean)this.ViewState["ShowIncrementButton"]);
			}
			set
			{
				ChildControlsCreated = false;
				this.ViewState["ShowIncrementButton"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether show or hide the thumb button.
		/// </summary>
		[C1Description("C1Slider.ShowThumbButton", "Show or hide the thumb button.")]
		[Json(true)]
		[C1Category("Category.Appearance")]
		[DefaultValue(true)]
		public bool ShowThumbButton
		{
			get
			{
				return (this.ViewState["ShowThumbButton"] == null ? true : (Boolean)this.ViewState["ShowThumbButton"]);
			}
			set
			{
				ChildControlsCreated = false;
				this.ViewState["ShowThumbButton"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of slider.
		/// Overriding base.height to get codedom to regenerate code
		/// </summary>
		[Json(true)]
		[DefaultValue(typeof(Unit), "30")]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Category.Layout")]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				ChildControlsCreated = false;
				base.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of slider.
		/// </summary>
		/// Overriding base.width to get codedom to regenerate code
		[Json(true)]
		[DefaultValue(typeof(Unit), "200")]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Category.Layout")]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				ChildControlsCreated = false;
				base.Width = value;
			}
		}

		[Json(true)]
		public override string UniqueID
		{
			get
			{
				return base.UniqueID;
			}
		}

		/// <summary>
		/// Gets or sets the direction in which control is laid out.
		/// </summary>
		[Json(true)]
		[DefaultValue(Orientation.Horizontal)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("C1Slider.Orientation", "The direction in which control is laid out.")]
		[C1Category("Category.Layout")]
		public Orientation Orientation
		{
			get
			{
				return (ViewState["Orientation"] == null ? Orientation.Horizontal : (Orientation)this.ViewState["Orientation"]);
			}
			set
			{
				ChildControlsCreated = false;
				if (Orientation != value)
				{
					Unit width = Width;
					Width = Height;
					Height = width;
				}
				this.ViewState["Orientation"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the length of the control.
		/// </summary>
		[Json(true)]
		[DefaultValue(CONST_VALUE_LENGTH)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Slider.Length", "The length of the control.")]
		[C1Category("Category.Layout")]
		public int Length
		{
			get
			{
				if (Orientation == Orientation.Horizontal)
				{
					Unit width = Width;
					return Convert.ToInt32(width.Value);
				}
				else
				{
					return Convert.ToInt32(Height.Value);
				}
			}
			set
			{
				if (Orientation == Orientation.Horizontal)
				{
					SetPropertyValue(this, "Width", Unit.Pixel(value));
				}
				else
				{
					SetPropertyValue(this, "Height", Unit.Pixel(value));
				}
			}
		}

		#endregion

		#region Appearance

		#region C1Slider VisualStyles

		/// <summary>
		/// Gets or sets the visual style name used by the control.
		/// </summary>
		[Json(true)]
		[DefaultValue("ArcticFox")]
		[Bindable(true)]
		[C1Description("C1Slider.VisualStyle", "The visual style name used by the control.")]
		[C1Category("Category.Appearance")]
		[Layout(LayoutType.Appearance)]
		public override string VisualStyle
		{
			get
			{
				return base.VisualStyle;
			}
			set
			{
				base.VisualStyle = value;
			}
		}

		[DefaultValue("~/C1Controls/Slider/VisualStyle")]
		public override string VisualStylePath
		{
			get
			{
				return base.VisualStylePath;
			}
			set
			{
				base.VisualStylePath = value;
			}
		}

		#endregion

		#region Animation

		/// <summary>
		/// Define how long (in milliseconds) the animation of 
		/// the sliding will run.
		/// </summary>
		[Json(true)]
		[DefaultValue(CONST_VALUE_ANIMATIONDURATION)]
		[C1Description("C1Slider.AnimationDuration", "Define how long (in milliseconds) the animation of the sliding will run.")]
		[C1Category("Category.Appearance")]
		public int AnimationDuration
		{
			get
			{
				return (ViewState["AnimationDuration"] == null ? CONST_VALUE_ANIMATIONDURATION : (Int32)ViewState["AnimationDuration"]);
			}
			set
			{
				if (value < 0)
				{
					throw new Exception("Out Of Range");
				}
				else
				{
					ViewState["AnimationDuration"] = value;
				}
			}
		}

		/// <summary>
		/// The easing that is applied to the animation.
		/// </summary>
		[Json(true)]
		[DefaultValue(Easing.EaseOutCubic)]
		[C1Description("C1Slider.Easing", "The easing that is applied to the animation.")]
		[C1Category("Category.Appearance")]
		public Easing Easing
		{
			get
			{
				return (ViewState["Easing"] == null ? Easing.EaseOutCubic : (Easing)ViewState["Easing"]);
			}
			set
			{
				ViewState["Easing"] = value;
			}
		}

		#endregion

		#endregion

		#region Behavior

		#region ToolTip

		/// <summary>
		/// Gets or sets the tooltip displayed when the 
		/// mouse is over the decrement button.
		/// </summary>
		[Json(true)]
		[DefaultValue("")]
		[C1Description("C1Slider.DecrementToolTip", "The tooltip displayed when the mouse is over the decrement button.")]
		[C1Category("Category.Behavior")]
		public string DecrementToolTip
		{
			get
			{
				return (ViewState["DecrementToolTip"] != null ? (String)(ViewState["DecrementToolTip"]) : string.Empty);
			}
			set
			{
				ViewState["DecrementToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip displayed when the 
		/// mouse is over the increment button.
		/// </summary>
		[Json(true)]
		[DefaultValue("")]
		[C1Description("C1Slider.IncrementToolTip", "The tooltip displayed when the mouse is over the increment button.")]
		[C1Category("Category.Behavior")]
		public string IncrementToolTip
		{
			get
			{
				return (ViewState["IncrementToolTip"] != null ? (String)(ViewState["IncrementToolTip"]) : string.Empty);
			}
			set
			{
				ViewState["IncrementToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip displayed when the 
		/// mouse is over the thumb button.
		/// </summary>
		[Json(true)]
		[DefaultValue("")]
		[C1Description("C1Slider.ThumbToolTip", "The tooltip displayed when the mouse is over the thumb button.")]
		[C1Category("Category.Behavior")]
		public string ThumbToolTip
		{
			get
			{
				return (ViewState["ThumbToolTip"] != null ? (String)(ViewState["ThumbToolTip"]) : string.Empty);
			}
			set
			{
				ViewState["ThumbToolTip"] = value;
			}
		}

		#endregion

		#region POST back

		/// <summary>
		/// Gets or sets a value indicating whether the control automatically posts back to the server
		/// when the action(click, value change) is executed.
		/// </summary>
		[Layout(LayoutType.Behavior)]
		[DefaultValue(false)]
		[Json(true)]
		[C1Description("C1Slider.AutoPostBack", "Sets or retrieves a value that indicates whether or not the control posts back to the server each time a user interacts with the control. ")]
		[C1Category("Category.Behavior")]
		public bool AutoPostBack
		{
			get
			{
				return this.ViewState["AutoPostBack"] != null ? (bool)this.ViewState["AutoPostBack"] : false;
			}
			set
			{
				this.ViewState["AutoPostBack"] = value;
			}
		}

		#endregion

		#region Visible, Enabled

		/// <summary>
		/// Gets or sets if ViewState is enabled.
		/// </summary>
		[Layout(LayoutType.Behavior)]
		[C1Description("C1Slider.EnableViewState", "Gets or sets if ViewState is enabled.")]
		[C1Category("Category.Behavior")]
		public override bool EnableViewState
		{
			get
			{
				return base.EnableViewState;
			}
			set
			{
				base.EnableViewState = value;
			}
		}

		/// <summary>
		/// Gets or sets if slider is Enabled.
		/// </summary>
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		[C1Description("C1Slider.Enabled", "Gets or sets if slider is Enabled.")]
		[C1Category("Category.Behavior")]
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets if slider is Visible.
		/// </summary>
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		[C1Description("C1Slider.Visible", "Gets or sets if slider is Visible.")]
		[C1Category("Category.Behavior")]
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		#endregion

		#region C1ClientEvents

		/// <summary>
		/// Raised when the slider is initialized.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientLoad", "Raised when the slider is initialized.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientLoad
		{
			get
			{
				return (ViewState["OnClientLoad"] == null ? string.Empty : (string)ViewState["OnClientLoad"]);
			}
			set
			{
				ViewState["OnClientLoad"] = value;
			}
		}

		/// <summary>
		/// Raised before the value of slider has been changing.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientBeforeValueChanging", "Raised before the value of slider has been changing.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientBeforeValueChanging
		{
			get
			{
				return (ViewState["OnClientBeforeValueChanging"] == null ? string.Empty : (string)ViewState["OnClientBeforeValueChanging"]);
			}
			set
			{
				ViewState["OnClientBeforeValueChanging"] = value;
			}
		}

		/// <summary>
		/// Raised when the value of slider has been changing.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientValueChanging", "Raised when the value of slider has been changing.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientValueChanging
		{
			get
			{
				return (ViewState["OnClientValueChanging"] == null ? string.Empty : (string)ViewState["OnClientValueChanging"]);
			}
			set
			{
				ViewState["OnClientValueChanging"] = value;
			}
		}

		/// <summary>
		/// Raised when the slider value has been changed.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientValueChanged", "Raised when the slider value has been changed.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientValueChanged
		{
			get
			{
				return (ViewState["OnClientValueChanged"] == null ? string.Empty : (string)ViewState["OnClientValueChanged"]);
			}
			set
			{
				ViewState["OnClientValueChanged"] = value;
			}
		}

		/// <summary>
		/// Raised when the decrement button or increment button has been clicked.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientButtonClick", "Raised when the decrement button or incremen tbutton  has been clicked.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientButtonClick
		{
			get
			{
				return (ViewState["OnClientButtonClick"] == null ? string.Empty : (string)ViewState["OnClientButtonClick"]);
			}
			set
			{
				ViewState["OnClientButtonClick"] = value;
			}
		}

		/// <summary>
		/// Raised when the mouse is down on the decrement button or increment button.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientButtonMouseDown", "Raised when the mouse is down on the decrement button or decrement button.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientButtonMouseDown
		{
			get
			{
				return (ViewState["OnClientButtonMouseDown"] == null ? string.Empty : (string)ViewState["OnClientButtonMouseDown"]);
			}
			set
			{
				ViewState["OnClientButtonMouseDown"] = value;
			}
		}

		/// <summary>
		/// Raised when the mouse is leave the decrement button or increment button.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientButtonMouseOut", "Raised when the mouse is leave the decrement button or increment button.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientButtonMouseOut
		{
			get
			{
				return (ViewState["OnClientButtonMouseOut"] == null ? string.Empty : (string)ViewState["OnClientButtonMouseOut"]);
			}
			set
			{
				ViewState["OnClientButtonMouseOut"] = value;
			}
		}

		/// <summary>
		/// Raised when the mouse is over the decrement button or increment button.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientButtonMouseOver", "Raised when the mouse is over the decrement button or increment button.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientButtonMouseOver
		{
			get
			{
				return (ViewState["OnClientButtonMouseOver"] == null ? string.Empty : (string)ViewState["OnClientButtonMouseOver"]);
			}
			set
			{
				ViewState["OnClientButtonMouseOver"] = value;
			}
		}

		/// <summary>
		/// Raised when the mouse is  up on the decrement button or increment button.
		/// </summary>
		[Json(true, true, "")]
		[ClientSideHandlerArgs("sender, eventargs")]
		[DefaultValue("")]
		[C1Description("C1Slider.OnClientButtonMouseUp", "Raised when the mouse is up on the decrement button or increment button.")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string OnClientButtonMouseUp
		{
			get
			{
				return (ViewState["OnClientButtonMouseUp"] == null ? string.Empty : (string)ViewState["OnClientButtonMouseUp"]);
			}
			set
			{
				ViewState["OnClientButtonMouseUp"] = value;
			}
		}

		#endregion

		#region Data

		/// <summary>
		/// Gets or sets the maximum value of slider.
		/// </summary>
		[Json(true)]
		[DefaultValue(CONST_VALUE_ANIMATIONDURATION)]
		[C1Description("C1Slider.MaximumValue", "Gets or sets the maximum value of slider.")]
		[C1Category("Category.Data")]
		public int MaximumValue
		{
			get
			{
				return (ViewState["MaximumValue"] == null ? CONST_VALUE_ANIMATIONDURATION : (Int32)ViewState["MaximumValue"]);
			}
			set
			{
				if (value <= this.MinimumValue)
				{
					throw new Exception("MaximumValue of C1Silder can't be less than or equal to MinimumValue");
				}
				else
				{
					ViewState["MaximumValue"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of slider.
		/// </summary>
		[Json(true)]
		[DefaultValue(0)]
		[C1Description("C1Slider.MinimumValue", "Gets or sets the minimum value of slider.")]
		[C1Category("Category.Data")]
		public int MinimumValue
		{
			get
			{
				return (ViewState["MinimumValue"] == null ? 0 : (Int32)ViewState["MinimumValue"]);
			}
			set
			{
				if (ViewState["MaximumValue"] != null && value >= this.MaximumValue)
				{
					throw new Exception("MinimumValue of C1Silder can't be more than or equal to MaximumValue");
				}
				else
				{
					ViewState["MinimumValue"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the step with which the slider value will change.
		/// </summary>
		[Json(true)]
		[DefaultValue(1)]
		[C1Description("C1Slider.Step", "Gets or sets the step with which the slider value will change.")]
		[C1Category("Category.Data")]
		public int Step
		{
			get
			{
				return (ViewState["Step"] == null ? 1 : (Int32)ViewState["Step"]);
			}
			set
			{
				if (value < 1)
				{
					throw new Exception("Out Of Range");
				}
				else
				{
					ViewState["Step"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of slider.
		/// </summary>
		[Json(true)]
		[DefaultValue(0)]
		[C1Description("C1Slider.Value", "Gets or sets the value of slider.")]
		[C1Category("Category.Data")]
		public int Value
		{
			get
			{
				return (ViewState["Value"] == null ? 0 : (Int32)ViewState["Value"]);
			}
			set
			{
				value = AdjustValue(value);
				if (Value != value)
				{
					ViewState["Value"] = value;
					OnValueChanged(new C1SliderEventArgs(this));
				}
			}
		}

		/// <summary>
		/// Gets or sets the access key that enables users to quickly navigate to 
		/// C1Slider Web control.
		/// </summary>
		[Json(true)]
		public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color of the Web server control.
		/// </summary>
		[Json(true, true, "")]
		[DefaultValue(typeof(Color), "")]
		[TypeConverter(typeof(WebColorConverter))]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				ChildControlsCreated = false;
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the border color of the Web server control.
		/// </summary>
		[Json(true, true, "")]
		[DefaultValue(typeof(Color), "")]
		[TypeConverter(typeof(WebColorConverter))]
		[Layout(LayoutType.Appearance)]
		public override Color BorderColor
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				base.BorderColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the border style of the 
		/// Web server control.
		/// </summary>
		[Json(true)]
		[Layout(LayoutType.Appearance)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the border width of the 
		/// Web server control.
		/// </summary>
		[Json(true)]
		[Layout(LayoutType.Appearance)]
		public override Unit BorderWidth
		{
			get
			{
				return base.BorderWidth;
			}
			set
			{
				base.BorderWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the text displayed when the mouse 
		/// pointer hovers over the Web server control.
		/// </summary>
		[Json(true)]
		[Layout(LayoutType.Behavior)]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}
		#endregion

		#endregion

		#endregion

		#region Property Overrides
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				return new string[] { "ArcticFox",
									"Office2007Black", 
									"Office2007Blue",
									"Office2007Silver",
									"Vista"};
			}
		}
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}

		#endregion

		#region Internal Methods

		internal void NotifyToCreateChildControls()
		{
			this.ChildControlsCreated = false;
		}
		#endregion

		#region Private Methods

		private int AdjustValue(Int32 val)
		{
			if (val > this.MaximumValue)
			{
				val = this.MaximumValue;
			}
			if (val < this.MinimumValue)
			{
				val = this.MinimumValue;
			}

			int count = (this.MaximumValue - this.MinimumValue) / this.Step;
			int step = Convert.ToInt32(Math.Round(
				Convert.ToDouble(val - this.MinimumValue) / Convert.ToDouble(this.Step), 0));
			if (step > count)
			{
				step = count;
			}

			val = step * this.Step + this.MinimumValue;
			return val;
		}

		//used by Length to set Width/Height
		private void SetPropertyValue(object component, string propName, object value)
		{
			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(component);
			PropertyDescriptor propertyDescriptor = propertyDescriptorCollection.Find(propName, false);
			if (propertyDescriptor != null)
			{
				propertyDescriptor.SetValue(component, value);
			}
		}

		#region Dynamically Add Child Controls
			private Control CreateDecreBtn()
			{
				string cssClass = CONST_CSS_C1DECBUTTON; //"C1DecButton";//css design
				HtmlAnchor anchor = new HtmlAnchor();

				anchor.ID = CONST_ID_DECREBTN;
				anchor.Attributes.Add("class", String.Format("{0} {1}", cssClass, CONST_CSS_C1LINK));
				if (DecrementToolTip.Length > 0)
				{
					anchor.Attributes.Add("title", DecrementToolTip);
				}

				if (DecrementButton.ImageUrl != "")
				{
					anchor.Style.Add(HtmlTextWriterStyle.BackgroundImage, this.ResolveClientUrl(DecrementButton.ImageUrl));
				}

				if (!DesignMode)
				{
					anchor.HRef = "javascript:void(0);";
				}

				HtmlGenericControl textNode = new HtmlGenericControl("span");//for ie to yield correct height
				if (!DesignMode)
				{
					textNode.InnerText = "DecrementButton";
				}
				else
				{
					textNode.InnerText = ".";//for ie to hide other elements, especially in SmartLayout
					anchor.Visible = ShowDecrementButton;
				}
				textNode.Attributes.Add("class", String.Format("{0}", CONST_CSS_C1TEXTNODE));
				anchor.Controls.Add(textNode);

				return anchor;
			}

			private Control CreateTrack()
			{
				Panel track = new Panel();
				track.ID = CONST_ID_TRACK;
				track.CssClass = CONST_CSS_C1TRACK; //"C1Track";//css design

				if (DesignMode)
				{
					if (Orientation == Orientation.Horizontal)
					{
						track.Style[HtmlTextWriterStyle.Width] = "100%";
					}
					else
					{
						track.Style[HtmlTextWriterStyle.Height] = "100%";
					}
				}

				return track;
			}

			private Control CreateIncreBtn()
			{
				string cssClass = CONST_CSS_C1INCBUTTON; //"C1IncButton";//css
				HtmlAnchor anchor = new HtmlAnchor();
				anchor.ID = CONST_ID_INCREBTN;

				if (DesignMode)
				{
					if (this.BackColor == Color.Empty)
					{
						anchor.Style.Add(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.White));
					}
					else
					{
						anchor.Style.Add(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(BackColor));
					}
					anchor.Visible = ShowIncrementButton;
				}
				anchor.Attributes.Add("class", String.Format("{0} {1}", cssClass, CONST_CSS_C1LINK));
				if (IncrementToolTip.Length > 0)
				{
					anchor.Attributes.Add("title", IncrementToolTip);
				}

				if (IncrementButton.ImageUrl != "")
				{
					anchor.Style.Add(HtmlTextWriterStyle.BackgroundImage, this.ResolveClientUrl(IncrementButton.ImageUrl));
				}

				if (!DesignMode)
				{
					anchor.HRef = "javascript:void(0);";
				}



				HtmlGenericControl textNode = new HtmlGenericControl("span");//for ie to yield correct height
				if (!DesignMode)
				{
					textNode.InnerText = "IncrementButton";
				}
				else
				{
					textNode.InnerText = ".";//for ie  to hide other elements(on the screen), avoiding mistake operation
				}


				textNode.Attributes.Add("class", String.Format("{0}", CONST_CSS_C1TEXTNODE));
				anchor.Controls.Add(textNode);

				return anchor;
			}

			private Control CreateSelectedRegion()
			{
				Panel region = new Panel();
				region.ID = CONST_ID_SELECTEDREGION;
				region.CssClass = CONST_CSS_C1SELECTEDREGION; //"C1SelectedRegion";//css

				return region;
			}

			private Control CreateThumbBtn()
			{
				string cssClass = CONST_CSS_C1THUMB; //"C1Thumb";//css
				HtmlAnchor anchor = new HtmlAnchor();
				anchor.ID = CONST_ID_THUMB;
				anchor.Attributes.Add("class", String.Format("{0} {1}", cssClass, CONST_CSS_C1LINK));
				if (ThumbToolTip.Length > 0)
				{
					anchor.Attributes.Add("title", ThumbToolTip);
				}

				if (ThumbButton.ImageUrl != "")
				{
					anchor.Style.Add(HtmlTextWriterStyle.BackgroundImage, this.ResolveClientUrl(ThumbButton.ImageUrl));
				}

				HtmlGenericControl textNode = new HtmlGenericControl("span");//for ie to yield correct height
				if (!DesignMode)
				{
					textNode.InnerText = "ThumbButton";
				}
				else
				{
					textNode.InnerText = ".";//for ie to hide other elements, especially in SmartLayout
					anchor.Visible = ShowThumbButton;
				}
				textNode.Attributes.Add("class", String.Format("{0}", CONST_CSS_C1TEXTNODE));
				anchor.Controls.Add(textNode);

				return anchor;
			}

			private Control CreateContainer()
			{
				Panel container = new Panel();
				container.ID = CONST_ID_CONTAINER;

				if (Orientation == Orientation.Horizontal)
				{
					container.Width = Length;
				}
				else
				{
					container.Height = Length;
				}

				if (Reverse)
				{
					container.CssClass += String.Format(" {0}", CONST_CSS_C1REVERSED); //"C1Reversed";//Reverse times
				}

				if (!ShowDecrementButton)
				{
					container.CssClass += String.Format(" {0}", CONST_CSS_C1DECBUTTONHIDDEN); //"C1DecButtonHidden";//css
					AddReversePostFixIfNeeded(container, CONST_CSS_C1DECBUTTONHIDDEN);
				}

				if (!ShowIncrementButton)
				{
					container.CssClass += String.Format(" {0}", CONST_CSS_C1INCBUTTONHIDDEN); //"C1IncButtonHidden";//css
					AddReversePostFixIfNeeded(container, CONST_CSS_C1INCBUTTONHIDDEN);
				}

				if (!ShowThumbButton)
				{
					container.CssClass += String.Format(" {0}", CONST_CSS_C1THUMBHIDDEN); //"C1ThumbHidden";//css
					AddReversePostFixIfNeeded(container, CONST_CSS_C1THUMBHIDDEN);
				}

				if (!Enabled)
				{
					container.CssClass += String.Format(" {0}", CONST_CSS_C1DISABLED); //"C1Disabled";
				}

				if (DesignMode)
				{
					if (Orientation == Orientation.Horizontal)
					{
						container.Height = this.Height;
					}
					else
					{
						container.Width = this.Width;
					}
					container.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");

					if (Utility.IsVS2008)//to solve layout problem in VS2008
					{
						container.Style.Add(HtmlTextWriterStyle.Position, "relative");
					}
				}



				return container;
			}


			private void AddReversePostFixIfNeeded(Panel slider, string css)
			{
				if (Reverse)
				{
					slider.CssClass += String.Format(" {0}-{1}", css, CONST_CSS_C1REVERSEDPOSTFIX); //"Reversed";//css
				}
			}
		#endregion
		#endregion

		#region Protected Method Overrides
		protected override void CreateChildControls()
		{
			//if there are child controls created beforhand, remove them all
			this.Controls.Clear();

			//create top panel
			Control container = CreateContainer();

			//create decre button anchor
			container.Controls.Add(CreateDecreBtn());

			//create track panel
			Control track = CreateTrack();
			container.Controls.Add(track);
			//create selected panel
			track.Controls.Add(CreateSelectedRegion());
			//create thumb button anchor
			track.Controls.Add(CreateThumbBtn());

			//create incre button anchor
			container.Controls.Add(CreateIncreBtn());

			this.Controls.Add(container);
			this.ClearChildViewState();
		}


		internal string GetVisualStyleCssClassName()
		{
			if (VisualStyle != string.Empty)
			{
				return string.Format("C1Slider_{0}", VisualStyle);
			}

			return CONST_CSS_SLIDER; //"C1Slider_ArcticFox"; //default		
		}

		private string DetermineCompoundCssClass()
		{
			string cssCls = GetVisualStyleCssClassName();
			string orientationCls = "";
			if (cssCls != "")
			{
				if (Orientation == Orientation.Horizontal)
				{
					orientationCls = cssCls + CONST_CSS_C1HORIZONTAL; //"-C1Horizontal";
				}
				else if (Orientation == Orientation.Vertical)
				{
					orientationCls = cssCls + CONST_CSS_C1VERTICAL; //"-C1Vertical";
				}
			}
			return orientationCls;
		}
		#endregion

		#region Events

		/// <summary>
		/// Called by the server when C1Slider is initialized.
		/// </summary>
		/// <param name="e">
		/// An <see cref="System.EventArgs"/> object that contains the event data.
		/// </param>
		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			this.Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Called by the server when C1Slider prepares for rendering
		/// the content.
		/// </summary>
		/// <param name="e">
		/// An <see cref="System.EventArgs"/> object that contains the event data.
		/// </param>
		protected override void OnPreRender(EventArgs e)
		{
			LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);
			base.OnPreRender(e);
			if (!this.IsDesignMode)
				this.ThemeHelper.RegisterRunTimeVisualStyle();
			this.CurrentScriptManager.RegisterScriptControl(this);
		}
		#endregion

		#region Methods

		private string GetPostBackEventReference()
		{
			return this.Page.ClientScript.GetPostBackEventReference(this, string.Empty);
		}

		#endregion

		#region Public Method Overrides
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			//set css design
			string oldCssCls = CssClass;
			CssClass = String.Format("{0} {1}", DetermineCompoundCssClass(), oldCssCls);


			//in designmode, do changes
			if (IsDesignMode)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "static");
			}

			base.AddAttributesToRender(writer);


			#region Accesibility
			writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, this.TabIndex.ToString());
			if (this.AccessKey.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, this.AccessKey);
			}
			if (this.ToolTip.Length > 0)
			{
				writer.AddAttribute("title", this.ToolTip);
			}
			#endregion

			//reset css
			CssClass = oldCssCls;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			LicCheck.RenderLicenseWebComment(writer, this.IsDesignMode);
			this.EnsureChildControls();

			base.Render(writer);

			if (!IsDesignMode)
			{
				_JsonSerializableImpl.RenderJsonDataField(writer);
				this.CurrentScriptManager.RegisterScriptDescriptors(this);
			}
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);
			this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}
		#endregion

		#region Script generation

		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();

			ScriptControlDescriptor d = new ScriptControlDescriptor("C1.Web.UI.Controls.C1Slider.C1Slider", this.ClientID);
			descriptors.Add(d);

			return descriptors;
		}

		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> references = base.GetScriptReferences();

			ScriptReference slider = new ScriptReference("C1.Web.UI.Controls.C1Slider.Resources.C1SliderClient.js", "C1.Web.UI.Controls.3");
			slider.NotifyScriptLoaded = true;
			references.Add(slider);

			return references;
		}

		#endregion

		#region State Management

		protected override void LoadViewState(object state)
		{
			if (state != null)
			{
				object[] states = (object[])state;
				int size = states.Length;

				if (size > 0 && states[0] != null)
					base.LoadViewState(states[0]);
				if (size > 1 && states[1] != null)
					((IStateManager)DecrementButton).LoadViewState(states[1]);
				if (size > 2 && states[2] != null)
					((IStateManager)IncrementButton).LoadViewState(states[2]);
				if (size > 3 && states[3] != null)
					((IStateManager)ThumbButton).LoadViewState(states[3]);
			}
		}

		protected override object SaveViewState()
		{
			object[] states = new object[] { null, null, null, null};
			states[0] = base.SaveViewState();

			if (_decrementButton != null)
				states[1] = ((IStateManager)_decrementButton).SaveViewState();
			if (_incrementButton != null)
				states[2] = ((IStateManager)_incrementButton).SaveViewState();
			if (_thumbButton != null)
				states[3] = ((IStateManager)_thumbButton).SaveViewState();

			return states;
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (_decrementButton != null)
				((IStateManager)_decrementButton).TrackViewState();
			if (_incrementButton != null)
				((IStateManager)_incrementButton).TrackViewState();
			if (_thumbButton != null)
				((IStateManager)_thumbButton).TrackViewState();
			
		}
		#endregion

		#region IPostBackDataHandler Members
		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			bool dataCHanged = false;

			System.Collections.Hashtable jsonData = _JsonSerializableImpl.GetJsonData(postCollection);
			if (jsonData != null)
			{
				if (this.Enabled && jsonData["Value"] != null && Convert.ToInt32(jsonData["Value"]) != this.Value)
				{
					this.Value = Convert.ToInt32(jsonData["Value"]);
					dataCHanged = true;
				}
				if (jsonData["Length"] != null)
				{
					this.Length = Convert.ToInt32(jsonData["Length"]);
				}
				if (jsonData["MinimumValue"] != null && jsonData["MaximumValue"] != null && Convert.ToInt32(jsonData["MinimumValue"]) >= this.MaximumValue)
				{
					this.MaximumValue = Convert.ToInt32(jsonData["MaximumValue"]);
				}
				if (jsonData["MinimumValue"] != null)
				{
					this.MinimumValue = Convert.ToInt32(jsonData["MinimumValue"]);
				}
				if (jsonData["MaximumValue"] != null)
				{
					this.MaximumValue = Convert.ToInt32(jsonData["MaximumValue"]);
				}
				if (jsonData["Step"] != null)
				{
					this.Step = Convert.ToInt32(jsonData["Step"]);
				}
				if (jsonData["Orientation"] != null)
				{
					this.Orientation = (Orientation)Convert.ToInt32(jsonData["Orientation"]);
				}
				if (jsonData["Enabled"] != null && this.Enabled)
				{
					this.Enabled = Convert.ToBoolean(jsonData["Enabled"]);
				}
				if (jsonData["Reverse"] != null)
				{
					this.Reverse = Convert.ToBoolean(jsonData["Reverse"]);
				}
			}

			return dataCHanged;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}
		#endregion

		#region Save/Load the Layout

		public void SaveLayout(string filename)
		{
			C1SliderSerializer serializer = new C1SliderSerializer(this);
			serializer.SaveLayout(filename);
		}

		public void SaveLayout(Stream stream)
		{
			C1SliderSerializer serializer = new C1SliderSerializer(this);
			serializer.SaveLayout(stream);
		}

		public void LoadLayout(string filename)
		{
			LoadLayout(filename, LayoutType.All);
		}


		public void LoadLayout(Stream stream)
		{
			LoadLayout(stream, LayoutType.All);
		}

		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			C1SliderSerializer serializer = new C1SliderSerializer(this);
			serializer.LoadLayout(filename, layoutTypes);
		}

		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			C1SliderSerializer serializer = new C1SliderSerializer(this);
			serializer.LoadLayout(stream, layoutTypes);
		}


		#endregion
	}
}
