/*
 * Turns a C1TextBox into an editor with a row of optional buttons (spin up/down, drop-down, modal,
 * custom), an optional image and a popup DropDownForm. CalcSizeInternal divides the client area
 * into button, image, custom-area and text rectangles. WndProc and the mouse handlers hit-test
 * against those rectangles to update the shared _buttonFlags bit set and to raise the button
 * events, and the painting code reads the same flags to choose each button's look. ShowDropDown
 * and CloseDropDownInternal open and close the popup, link nested popups together and coordinate
 * focus. While the popup is open, keyboard, text and value changes are forwarded to it. A WinForms
 * timer repeats spin clicks while an up or down button is held, getting faster the longer it is
 * held.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Xml.Serialization;
using C1.Win.GaldaZo.UIAutomation;
using System.Globalization;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Win;
using C1.Framework;
using C1.Win;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides a customizable dropdown with a spin button functionality.
	/// </summary>
	[LicenseProvider(typeof(LicenseProvider))]
	[System.Drawing.ToolboxBitmap(typeof(C1DropDownControl), "C1DropDownControl.png")]
	[System.ComponentModel.ToolboxItem(true)]
    #region --Designer
    [Designer(typeof(C1.Win.GaldaZo.Design.C1TextBoxDesigner))]
	#endregion
	[C1Description("C1DropDownControl", "Provides customizable dropdown with spin button functionality.")]
	public partial class C1DropDownControl : C1TextBox
    {
        #region Constructor

        ///<summary>
        ///Constructor
        ///</summary>
        public C1DropDownControl() : base()
        {
			this.Init();
		}

		/// <summary>
		/// Internal constructor for aggregated object creation.
		/// </summary>
		/// <param name="runtimeKey">Key to invoke protected constructor.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public C1DropDownControl(string runtimeKey) : base(Assembly.GetCallingAssembly(), runtimeKey)
        {
			this.Init();
		}

		/// <summary>
		/// Shared setup for both constructors. It runs after the base constructor, so base-class
		/// state already exists when the timer, the button rectangles and the default popup are
		/// created here.
		/// </summary>
		void Init()
		{
            // The validator is tied to the "VisibleButtons" property name;
            // GetAutomationPropertyValidator hands it out for that name, and the VisibleButtons
            // setter uses it to detect real changes.
            _updateValidator = FlagsConverter.NewUpdateValidator(this, "VisibleButtons");
			// The spin auto-repeat timer starts at SPIN_SCROLLING_INTERVAL milliseconds;
			// OnTimerTicked shortens the interval while a button stays pressed, and StopTimer
			// restores it.
			this._timer = new Timer();
			this._timer.Interval = SPIN_SCROLLING_INTERVAL;
			this._timer.Tick += new EventHandler(this.OnTimerTicked);
            // All button rectangles start empty, so hit tests in WndProc and OnMouseMove match
            // nothing until CalcSizeInternal has run.
            _rectUpDowns = _rectDrop = _rectUp = _rectDown = _rectModal = _rectCustom = Rectangle.Empty;
			// The "none" sentinel string means no class name is set, so CreateForm falls back to
			// DefaultDropDownFormClassName.
			_dropDownFormClassName = GaldaZoStrings.strNoneText;
			// The DropDownFormCreationTime override decides whether the popup is built now or on
			// the first ShowDropDown call (CreationTime.OnFirstCall).
			if (DropDownFormCreationTime == CreationTime.Default)
				this.CreateForm();
			// ButtonImages receives this control, and ButtonImages, ShouldSerializeButtonImages
			// and ResetButtonImages all work on this same instance.
			_buttonImages = new ButtonImages(this);
            AutoOpen = false;
        }

        #endregion Constructor

        #region Dispose
        ///<summary>
        ///Cleans up any resources used by a C1DropDownControl.
        ///</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				// The parent is detached first so the control leaves its container before the
				// popup forms it owns are torn down.
				this.Parent = null;
                // Each popup is unhooked from this owner, its Owner form and its parent before it
                // is disposed, so no other form or control keeps a link to a disposed window.
                if (_defaultDropDownForm != null)
                {
                    _defaultDropDownForm.SetOwnerControl(null);
                    _defaultDropDownForm.Owner = null;
                    _defaultDropDownForm.Parent = null;
                    _defaultDropDownForm.Dispose();
                    _defaultDropDownForm = null;
                }
				if (_dropdownForm != null)
                {
                    _dropdownForm.SetOwnerControl(null);
                    _dropdownForm.Owner = null;
                    _dropdownForm.Parent = null;
                    _dropdownForm.Dispose();
                    _dropdownForm = null;
                }
				// The timer is stopped and its Tick handler removed before disposal, so no pending
				// tick can call OnTimerTicked on a disposed control.
				if (this._timer != null)
                {
					this._timer.Stop();
					this._timer.Tick -= new EventHandler(this.OnTimerTicked);
					this._timer.Dispose();
					this._timer = null;
				}
                // The UI Automation peer is created lazily by UiaPeer, so it may be null here; the
                // null-conditional call skips it in that case.
                _uiaElement?.Destroy();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region APIs

		/// <summary>
		/// Gets or sets the color to treat as transparent in an image.
		/// </summary>
		[DefaultValue(typeof(Color), "")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("C1DropDownControl.ImageTransparentColor", "Gets or sets the color to treat as transparent in a image.")]
        public Color ImageTransparentColor { get; set; } = Color.Empty;

		/// <summary>
		/// Indicates whether to open the combo box when the control receives the focus.
		/// </summary>
		[DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("C1DropDownControl.AutoOpen", "Indicates whether to open the combo box when the control receives the focus.")]
        public bool AutoOpen { get; set; } = false;

        /// <summary>
        /// Gets when the DropDownForm should be created.
		/// </summary>
		protected virtual CreationTime DropDownFormCreationTime 
		{ 
			get
			{
				return CreationTime.Default;
			}
		}

		/// <summary>
		/// Gets a value that indicates the place for image inside the control.
		/// </summary>
		protected Rectangle ImagePlace
		{
			get
			{
				return this._rectImage;
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the C1DropDownControl can be edited.
        /// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return _isReadOnly;
			}
            set
            {
                // The public ReadOnly flag is kept apart from the base text box's ReadOnly;
                // ddc_UpdateReadOnly merges it with the style-driven _canEditText to get the
                // effective value.
                if (value != _isReadOnly)
                {
                    _isReadOnly = value;
                    ddc_UpdateReadOnly();
                }
            }
		}

		#region COLOR THEME CONSTANTS
        /// <summary>
        /// These internal theme values hide the base members of the same names; OnThemeChanged
        /// resets them to system defaults and then fills them from a custom theme when one is
        /// supplied.
        /// </summary>
        internal C1.Framework.Corners BorderCorners { get; set; }
        internal new Color BorderColor { get; set; }
        internal new Color BackColor { get; set; }
		#endregion

		/// <summary>
		/// Specifies the style of the dropdown combo box.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1DropDownControl.DropDownStyle", "Gets or sets a value specifying the style of the combo box."),
		DefaultValue(DropDownStyle.Default),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
        public DropDownStyle DropDownStyle
        {
            get
            {
                return _style;
            }
            set
            {
                // Work happens only on a real change, so assigning the current style does not
                // reset Cursor or InitialSelection.
                if (_style != value)
                {
                    _style = value;
                    switch (value)
                    {
                        // Default is the editable style: I-beam cursor, all text selected on
                        // entry, and text editing allowed.
                        case DropDownStyle.Default:
                            Cursor = Cursors.IBeam;
                            InitialSelection = InitialSelectionEnum.SelectAll;
                            _canEditText = true;
                            break;
                        // Every other style, for example DropDownList, blocks typing, puts the
                        // caret at the start and shows an arrow cursor.
                        default:
                            InitialSelection = InitialSelectionEnum.CaretAtStart;
                            Cursor = Cursors.Arrow;
                            _canEditText = false;
                            break;
                    }
                    // ReadOnly is recomputed before the change hook runs, so an override of
                    // OnDropDownStyleChanged already sees the updated base ReadOnly state.
                    ddc_UpdateReadOnly();
                    OnDropDownStyleChanged();
                }
            }
        }

        /// <summary>
        /// The default initial selection follows the style: SelectAll for Default and CaretAtStart
        /// otherwise, the same values the DropDownStyle setter assigns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override InitialSelectionEnum DefaultInitialSelection => DropDownStyle == DropDownStyle.Default ? InitialSelectionEnum.SelectAll : InitialSelectionEnum.CaretAtStart;

        /// <summary>
        /// Empty hook that the DropDownStyle setter calls after every real style change.
        /// </summary>
        protected virtual void OnDropDownStyleChanged()
        {
        }

		/// <summary>
		/// Determines if the user can edit text in the combo box part.
		/// </summary>
		[Obsolete("Use DropDownStyle= DropDownStyle.DropDownList.", false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false),
		DefaultValue(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public bool CanEditText
        {
            get
            {
                return _canEditText;
            }
            set
            {
                // Goes through the internal _canEditText property, which updates caret visibility
                // when the value changes.
                _canEditText = value;
            }
        }
        internal bool _canEditText
        {
            get
            {
                return _canEditTextInternal;
            }
            set
            {
                // Only a real change touches the caret, so repeated assignments of the same value
                // cause no extra ShowCaret or HideCaret calls.
                if (_canEditTextInternal != value)
                {
                    _canEditTextInternal = value;
                    ddc_UpdateCaret();
                }
            }
        }

        /// <summary>
        /// Merges the two ways the control can be non-editable into the base text box's ReadOnly.
        /// </summary>
        void ddc_UpdateReadOnly()
        {
            // Example: with ReadOnly false and DropDownList style (_canEditText false), the base
            // box becomes read-only while the public ReadOnly stays false. ShowDropDown checks
            // only _isReadOnly, so the list can still be opened.
            bool isReadOnly = this.ReadOnly || !_canEditText;
            // The base property is assigned only when it differs, to avoid firing the base
            // ReadOnly change handling with no change.
            if (base.ReadOnly != isReadOnly)
                base.ReadOnly = isReadOnly;
            ddc_UpdateCaret();
        }

        /// <summary>
        /// The button image.
        /// </summary>
        [
        C1Category("Appearance"),
		C1Description("C1DropDownControl.Image", "Specifies the button image."),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(null),
		Bindable(true),
		Localizable(true)
		]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                // The old size is captured before the new image is stored, so the two sizes can be
                // compared afterwards.
                if (_image != value)
                {
                    var oldSize = Size.Empty;
                    if (_image != null)
                        oldSize = _image.Size;

                    _image = value;

                    var newSize = Size.Empty;
                    // A directly assigned image takes over from the ImageList: the list, index and
                    // key are cleared, so GetImage has only one source.
                    if (value != null && _imageList != null)
                    {
                        _imageIndex = -1;
                        _imageKey = "";
                        _imageList = null;
                    }
                    if (_image != null)
                    {
                        newSize = _image.Size;
                    }

                    // A change in image size moves the text and button layout, so the handle is
                    // recreated to run the layout again; a same-sized swap only needs a repaint.
                    if (oldSize != newSize)
                        SafeRecreateHandle();
                    else
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Index of the button image in the ImageList.
        /// </summary>
        [
        C1Category("Appearance"),
		C1Description("C1DropDownControl.ImageIndex", "Specifies the index of the button image in the ImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(-1),
		RelatedImageList("ImageList"),
		TypeConverter(typeof(ImageIndexConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		Localizable(true)
		]
        public int ImageIndex
        {
            get
            {
                return _imageIndex;
            }
            set
            {
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    // Index and key exclude each other: a real index clears the key. GetImage
                    // checks the key first, so a leftover key would otherwise hide the index.
                    if (_imageIndex != -1)
                        _imageKey = "";
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// Key of the button image in the ImageList.
        /// </summary>
        [
        C1Category("Appearance"),
		C1Description("C1DropDownControl.ImageKey", "Specifies the key of the button image in the ImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(""),
		RelatedImageList("ImageList"),
		TypeConverter(typeof(ImageKeyConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		Localizable(true)
		]
        public string ImageKey
        {
            get
            {
                return _imageKey;
            }
            set
            {
                // The comparison is case-sensitive, so changing only the case of the key counts as
                // a change.
                if (string.Compare(_imageKey, value, false) != 0)
                {
                    _imageKey = value;
                    // Setting a non-empty key clears the index; clearing the key leaves the index
                    // as it is.
                    if (!string.IsNullOrEmpty(_imageKey))
                        _imageIndex = -1;
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// ImageList to get the images to display in the drop down items.
        /// </summary>
        [
        C1Category("Appearance"),
		C1Description("C1DropDownControl.DropDownImageList", "Specifies the ImageList to get the images to display in the drop down items."),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(null)
		]
        public ImageList ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                if (_imageList != value)
                {
                    _imageList = value;
                    // Assigning a list drops any direct Image, mirroring the Image setter, which
                    // clears the list.
                    if (value != null && _image != null)
                        _image = null;
                    DDC_Changed();
                }
            }
        }

        /// <summary>
        /// Specifies the image padding.
        /// </summary>
        [
        C1Category("Appearance"),
		C1Description("C1DropDownControl.ImagePadding", "Specifies the image padding."),
		RefreshProperties(RefreshProperties.All)
		]
        public Padding ImagePadding
        {
            get { return _imagePadding; }
            // The padding is stored and the handle recreated on every assignment, even when the
            // value is unchanged.
            set
            {
                _imagePadding = value;
                DDC_Changed();
            }
        }

        /// <summary>
        /// Height the content needs: the font height, or the image height plus vertical padding if
        /// that is larger. Example: FontHeight 15 and a 16-pixel image with padding 2 top and 2
        /// bottom gives Max(15, 20) = 20.
        /// </summary>
        private int ddc_ContentHeight
        {
            get
            {
                // Without an ImageList or a direct image the height is 0, and the font height
                // alone decides.
                if (_imageHeight == 0)
                    return FontHeight;

                return Math.Max(FontHeight, _imageHeight + _imagePadding.Vertical);
            }
        }

        /// <summary>
        /// The ImageList's uniform ImageSize takes precedence over a direct image; in practice only
        /// one is set, because each setter clears the other.
        /// </summary>
        private int _imageHeight
        {
            get
            {
                if (_imageList != null)
                    return _imageList.ImageSize.Height;
                else if (_image != null)
                    return _image.Height;
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which buttons are visible.
        /// </summary>
        [
        C1Description("C1DropDownControl.VisibleButtons", "Specifies which buttons are visible."),
		C1Category("Behavior"),
		DefaultValue(DropDownControlButtonFlags.UpDown | DropDownControlButtonFlags.DropDown),
		Localizable(true)
		]
        public virtual DropDownControlButtonFlags VisibleButtons
        {
            get
            {
                return _visibleButtons;
            }
            set
            {
                // The validator decides whether the new value counts as a change; only then are
                // the flags stored, the changed bits reported and the styles updated.
                if (_updateValidator.SetIfDifferent(_visibleButtons, value))
                {
                    // XOR gives just the bits that flipped. Example: from UpDown|DropDown to
                    // DropDown|Modal the changed set is UpDown|Modal.
                    DropDownControlButtonFlags changedFlags = _visibleButtons ^ value;
                    _visibleButtons = value;
                    // Internal listeners receive the changed bits, not the new value.
                    VisibleButtonsChanged2?.Invoke(this, changedFlags);
                    UpdateStyles();
                }
            }
        }

		/// <summary>
		/// Determines if the drop down button is visible. E.g. the little arrow Down.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowDropDownButton
		{
			// Each Show*Button property is a one-bit view of VisibleButtons. Setting it ORs in or
			// masks out that bit and goes through the VisibleButtons setter, so change reporting
			// and layout updates still happen.
			get{return (VisibleButtons&DropDownControlButtonFlags.DropDown)==DropDownControlButtonFlags.DropDown;}
			set{VisibleButtons = value?VisibleButtons|DropDownControlButtonFlags.DropDown:VisibleButtons&~DropDownControlButtonFlags.DropDown;}
		}

		/// <summary>
		/// Determines if the up- and down buttons are visible. E.g. in Spin button format.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowUpDownButtons
		{
			get{return (VisibleButtons&DropDownControlButtonFlags.UpDown)==DropDownControlButtonFlags.UpDown;}
			set{VisibleButtons = value?VisibleButtons|DropDownControlButtonFlags.UpDown:VisibleButtons&~DropDownControlButtonFlags.UpDown;}
		}

		/// <summary>
		/// Determines if a Modal button is visible. The modal button is displayed as little dotted square.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowModalButton
		{
			get{return (VisibleButtons&DropDownControlButtonFlags.Modal)==DropDownControlButtonFlags.Modal;}
			set{VisibleButtons = value?VisibleButtons|DropDownControlButtonFlags.Modal:VisibleButtons&~DropDownControlButtonFlags.Modal;}
		}

		/// <summary>
		/// Determines if the custom button is visible.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowCustomButton
		{
			get{return (VisibleButtons&DropDownControlButtonFlags.Custom)==DropDownControlButtonFlags.Custom;}
			set{VisibleButtons = value?VisibleButtons|DropDownControlButtonFlags.Custom:VisibleButtons&~DropDownControlButtonFlags.Custom;}
		}

        /// <summary>
        /// Determines if the up/down buttons intercept and handle Up and Down arrow keys.
        /// </summary>
        [
        C1Description("C1DropDownControl.InterceptArrowKeys", "Determines if the up/down buttons intercept and handle Up and Down arrow keys."),
        C1Category("Behavior"),
        DefaultValue(true)
        ]
        public bool InterceptArrowKeys
        {
            get
            {
                return _interceptArrowKeys;
            }
            set
            {
                _interceptArrowKeys = value;
            }
        }

		/// <summary>
		/// Gets or sets a value indicating the class that serves as the dropdown window.
		/// </summary>
		[
        C1Category("DropDown"),
		C1Description("C1DropDownControl.DropDownFormClassName", "Specifies the class name of a Form serving as the dropdown window."),
		RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(DropDownFormClassNameConverter))
		]
		public virtual string DropDownFormClassName
		{
			get
			{
				return _dropDownFormClassName;
			}
			set
			{
                // Null or empty is normalized to the "none" sentinel, so the three mean the same
                // thing.
                if (string.IsNullOrEmpty(value))
                    value = GaldaZoStrings.strNoneText;
                if (_dropDownFormClassName != value)
                {
                    // Going back to "none" restores the form that CreateForm built from the
                    // default class name; that form may be null if no default exists.
                    if (value == GaldaZoStrings.strNoneText)
                        DropDownForm = _defaultDropDownForm;
                    else
                    {
                        // Subclasses can reject a name here by throwing before any form is created
                        // or replaced.
                        ValidateDropDownFormClassName(value);
                        // The form is built right away only at run time with CreationTime.Default.
                        // In design mode or with deferred creation the current form is dropped,
                        // and ShowDropDown later builds it from this stored name through
                        // CreateForm.
                        if ((!DesignMode) && (DropDownFormCreationTime == CreationTime.Default))
                            DropDownForm = CreateFormFromType(value);
                        else
                            DropDownForm = null;
                    }
                    // The name is stored after DropDownForm is assigned, because the DropDownForm
                    // setter always resets _dropDownFormClassName to "none".
                    _dropDownFormClassName = value;
                }
            }
		}

        /// <summary>
        /// Indicates whether to serialize the DropDownForm to the form or not.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeDropDownFormClassName()
        {
            // The name is serialized only when it differs from the "none" sentinel.
            return _dropDownFormClassName != GaldaZoStrings.strNoneText;
        }

        /// <summary>
        /// Used by Visual Designer.
        /// </summary>
        protected void ResetDropDownFormClassName()
        {
            DropDownFormClassName = GaldaZoStrings.strNoneText;
        }

        /// <summary>
        /// Empty validation hooks that the DropDownFormClassName and DropDownForm setters call
        /// before replacing the popup.
        /// </summary>
        internal virtual void ValidateDropDownFormClassName(string value)
        {
        }

        internal virtual void ValidateDropDownForm(object value)
        {
        }
        
        /// <summary>
		/// Gets or sets the form class that serves as the dropdown window.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual DropDownForm DropDownForm
		{
			get
			{
                return _dropdownForm;
			}
            set
            {
                // The current popup is released first: it is validated against the new value,
                // taken away from any other control that still claims it, and its owner is
                // cleared.
                if (_dropdownForm != null)
                {
                    ValidateDropDownForm(value);
                    if ((_dropdownForm.OwnerControl != null) && (_dropdownForm.OwnerControl != this))
                        _dropdownForm.OwnerControl._dropdownForm = null;
                    _dropdownForm.SetOwnerControl(null);
                    _dropdownForm = null;
                }
                // Assigning a form directly always clears the class name. DropDownFormClassName's
                // setter restores the name after calling this setter.
                _dropDownFormClassName = GaldaZoStrings.strNoneText;
                _dropdownForm = value;
                if (_dropdownForm != null)
                {
                    // A form can belong to only one control: if another control owns the incoming
                    // form, that control's reference is cleared before this control claims it.
                    if ((_dropdownForm.OwnerControl != null) && (_dropdownForm.OwnerControl != this))
                        _dropdownForm.OwnerControl._dropdownForm = null;
                    _dropdownForm.SetOwnerControl(this);
                }
            }
		}

		/// <summary>
		/// Strongly typed name of the default DropDownForm for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual string DefaultDropDownFormClassName => null;

        /// <summary>
        /// Gets the created instance of the default DropDownForm.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected DropDownForm DefaultDropDownForm => _defaultDropDownForm;

		/// <summary>
		/// Gets the required size of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override Size DefaultSize => new Size(200, PreferredHeightInternal);

		/// <summary>
		/// Specifies if the popup dropdown window is onscreen.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown => _droppedDown;

		/// <summary>
		/// Width of each visible button.
		/// </summary>
		[C1Description("C1DropDownControl.ButtonWidth", "Width of each visible button."),
        C1Category("DropDown"),
		Localizable(true),
		DefaultValue(0)
		]
		public int ButtonWidth
		{
			get
			{
				return _buttonWidth;
			}
			set
			{
				// Values outside 0 to Width-1 and repeats of the current value are ignored. 0
				// means "use SystemInformation.VerticalScrollBarWidth" in CalcSizeInternal.
				if(value != _buttonWidth && value >=0 && value < Width)
                {
					_buttonWidth = value;
					SafeRecreateHandle();
				}
			}
		}

		/// <summary>
		/// Distance in pixels between the control edge and the dropdown.
		/// </summary>
		[
        C1Description("C1DropDownControl.GapHeight", "Distance in pixels between the control edge and the dropdown."),
        C1Category("DropDown"),
		Localizable(true),
		DefaultValue(2)
		]
		public int GapHeight
		{
			get{return _gapheight;}
			set
			{
				_gapheight = value;
				// An open popup is moved at once to reflect the new gap; a closed one picks up the
				// gap the next time it is positioned.
				if(_dropdownForm != null && !DesignMode && _dropdownForm.Visible)
					_dropdownForm.PositionDropDown(false);
			}
		}

        /// <summary>
        /// Gets or sets whether the mouse click event is consumed or passed through after closing the dropdown.
        /// </summary>
        [
        C1Category("DropDown"),
        C1Description("C1DropDownControl.MouseClickPassThrough", "Gets or sets whether the mouse click event is consumed or passed through after closing the dropdown."),
        DefaultValue(false)
        ]
        public bool MouseClickPassThrough
        {
            get
            {
                return _mouseClickPassThrough;
            }
            set
            {
                _mouseClickPassThrough = value;
            }
        }

        /// <summary>
        /// Alignment of the dropdown form relative to the control.
        /// </summary>
        [
        C1Category("DropDown"),
		Localizable(true),
		C1Description("C1DropDownControl.DropDownFormAlign", "Alignment of the dropdown form relative to the control."),
		DefaultValue(DropDownFormAlignmentEnum.Default)
		]
		public DropDownFormAlignmentEnum DropDownFormAlign
		{
			get
			{
				return _dropDownAlign;
			}
			set
			{
				if(_dropDownAlign != value)
				{
					_dropDownAlign = value;
					// Both the current event and the hidden DropDownAlignChanged event are raised,
					// then a visible popup is repositioned.
					OnDropDownFormAlignChanged(System.EventArgs.Empty);
					OnDropDownAlignChanged(System.EventArgs.Empty);
					if(!DesignMode && _dropdownForm != null && _dropdownForm.Visible)
						_dropdownForm.PositionDropDown(false);
				}
			}
		}

		/// <summary>
		/// The cursor that is displayed when the mouse is over a button.
		/// </summary>
		[
        C1Category("Appearance"),
		C1Description("C1DropDownControl.ButtonCursor", "The cursor that is displayed when the mouse is over a button.")
		]
		public Cursor ButtonCursor
		{
			get
			{
				return _buttonCursor;
			}
			set
			{
                // Null is stored as Cursors.Arrow. The field itself stays null until the setter or
                // ResetButtonCursor runs, and until then OnMouseMove leaves the cursor unchanged
                // over buttons.
                _buttonCursor = value != null ? value : Cursors.Arrow;
                OnButtonCursorChanged(System.EventArgs.Empty);
			}
		}

        /// <summary>
        /// Indicates whether the ButtonCursor should be serializes or not.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeButtonCursor()
        {
            // A null cursor or the Arrow default is not serialized.
            return _buttonCursor != null && !_buttonCursor.Equals(Cursors.Arrow);
        }

        /// <summary>
        /// Fills ButtonCursor with default value.
        /// </summary>
        protected void ResetButtonCursor()
        {
            ButtonCursor = Cursors.Arrow;
        }

        /// <summary>
        /// The button images.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonImages ButtonImages
        {
            get
            {
                return _buttonImages;
            }

            // The ButtonImages instance is replaced as a whole and the control is redrawn.
            set
            {
                _buttonImages = value;
                ddc_Redraw();
            }
        }

        /// <summary>
        /// Indicates whether ButtonImages should be serializes or not.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeButtonImages()
        {
            return _buttonImages.HasImage();
        }

        /// <summary>
        /// Resets ButtonImages.
        /// </summary>
        protected void ResetButtonImages()
        {
            _buttonImages.Reset();
            ddc_Redraw();
        }

        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the text area of the control.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
                // _cursorInternal is true only while OnMouseMove swaps in a hover cursor, so those
                // temporary changes do not overwrite the user's text-area cursor kept in
                // _origCursor.
                if (!_cursorInternal)
                    _origCursor = value != null ? value : Cursors.IBeam;
            }
        }

        /// <summary>
        /// Determines the horizontal alignment of the drop-down form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HorizontalAlignment DropDownAlign
        {
            get
            {
                DropDownFormAlignmentEnum align = DropDownFormAlign;
                // Default alignment defers to the popup's own DropDownAlign when a popup exists.
                if ((align == DropDownFormAlignmentEnum.Default) && (_dropdownForm != null))
                    align = _dropdownForm.DropDownAlign;

                switch (align)
                {
                    case DropDownFormAlignmentEnum.Left:
                        return HorizontalAlignment.Left;
                    case DropDownFormAlignmentEnum.Center:
                        return HorizontalAlignment.Center;
                    case DropDownFormAlignmentEnum.Right:
                        return HorizontalAlignment.Right;
                }
                // Default with no popup, or any value not matched above, maps to Left.
                return HorizontalAlignment.Left;
            }
            set
            {
                // Only Left, Right and Center are mapped; any other HorizontalAlignment value
                // leaves DropDownFormAlign unchanged.
                switch (value)
                {
                    case HorizontalAlignment.Left:
                        DropDownFormAlign = DropDownFormAlignmentEnum.Left;
                        break;
                    case HorizontalAlignment.Right:
                        DropDownFormAlign = DropDownFormAlignmentEnum.Right;
                        break;
                    case HorizontalAlignment.Center:
                        DropDownFormAlign = DropDownFormAlignmentEnum.Center;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating the place for drawing the custom area.
        /// </summary>
        protected Rectangle CustomAreaPlace => _rectCustomArea;

        /// <summary>
        /// Gets or sets a value indicating the width of the custom band.
        /// </summary>
        protected int CustomAreaWidth
        {
            // Width reserved by CalcSizeInternal for the custom drawing band; it is used only when
            // it is greater than 0 and less than the available text width.
            get { return _customAreaWidth; }
            set { _customAreaWidth = value; }
        }

        /// <summary>
        /// Specifies the alignment of the spin button.
        /// </summary>
        [
        C1Category("Appearance"),
		C1Description("C1DropDownControl.UpDownButtonAlignment", "Gets or sets the alignment of the spin button."),
		DefaultValue(UpDownButtonAlignment.Default)
		]
        public UpDownButtonAlignment UpDownButtonAlignment
        {
            get
            {
                return _upDownButtonAlignment;
            }
            set
            {
                // Changing the alignment calls UpdateStyles, so the up and down rectangles are
                // recomputed for the new arrangement.
                if (_upDownButtonAlignment != value)
                {
                    _upDownButtonAlignment = value;
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to allow multiple lines editing. This property is obsolete since C1DropDownControl doesn't support multiple lines editing
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string[] Lines
        {
            get
            {
                return base.Lines;
            }
            set
            {
                base.Lines = value;
            }
        }

        /// <summary>
        /// Gets or sets which scroll bars should appear. This property is hidden in C1DropDownControl.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ScrollBars ScrollBars
        {
            get
            {
                return base.ScrollBars;
            }
            set
            {
                base.ScrollBars = value;
            }
        }

        /// <summary>
        /// Gets or sets a value whether to accept the ENTER key as text input, versus a DIALOGKEY (activating the default button)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool AcceptsReturn
        {
            get
            {
                return base.AcceptsReturn;
            }
            set
            {
                base.AcceptsReturn = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this is a multiline C1DropDownControl.
        /// </summary> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool Multiline
        {
            get
            {
                return base.Multiline;
            }
            // The setter is empty: assignments are ignored and the value always comes from the
            // base.
            set
            {
            }
        }


        /// <summary>
        /// Indicates whether the control wraps words. This property is hidden in C1DropDownControl.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool WordWrap
        {
            get
            {
                return base.WordWrap;
            }
            set
            {
                base.WordWrap = value;
            }
        }

        /// <summary>
        /// Sets the specified value for the unmasked data when not in edit mode or the masked data in edit mode.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public override void SetProposedValue(object value)
        {
            // Outside edit mode only DropDownList assigns the value directly; other styles ignore
            // the proposal. In edit mode the base handling applies.
            if (!EditMode)
            {
                if (DropDownStyle == DropDownStyle.DropDownList)
                    this.Value = value;
                return;
            }
            else base.SetProposedValue(value);
        }

        #region Show / Hide
        /// <summary>
        /// Opens the popup. When addDate is true, the typed text is parsed first and proposed as
        /// the value, so the popup starts from what the user entered.
        /// </summary>
        internal void ShowDropDown(bool addDate)
        {
            // Marks the call so that the OnGotFocus raised by Focus() below does not start
            // AutoOpen again and re-enter this method.
            _duringGotFocus = true;

			// With deferred creation the popup is built on first use, from DropDownFormClassName
			// if one is set or from the default class name otherwise.
			if ((this._dropdownForm == null) && (DropDownFormCreationTime == CreationTime.OnFirstCall))
				this.CreateForm();

            // Nothing happens if the popup is already open, the public ReadOnly is set, or no
            // popup form exists (for example when no default class name is given).
            if (!_droppedDown && !_isReadOnly && _dropdownForm != null)
            {
                // The control takes focus before opening so that keyboard routing and the later
                // close logic act on a focused owner.
                if (CanFocus && !Focused)
                    Focus();
                // Handlers of BeforeDropDownOpen (and the obsolete DropDownOpening) can set Cancel
                // to stop the opening.
                var ce = new System.ComponentModel.CancelEventArgs();
				OnBeforeDropDownOpen(ce);
				if (!ce.Cancel)
				{
					// Parsing uses a clone of ErrorInfo, so a parse failure here does not change
					// the control's own error settings; on failure the current value is kept.
					if (addDate)
					{
						object newValue;
						ErrorInfo ei = this.ErrorInfo.Clone();
						if (ParseContent(out newValue, ei) == ParseResults.Success)
							this.SetProposedValue(newValue);
					}

					// The host form becomes the popup's Owner, so the popup belongs to that
					// window.
					Form form = FindForm();
					_dropdownForm.Owner = form;
                    // Nested case: this control itself sits on another DropDownForm. Parent and
                    // child popups are linked both ways, and CloseDropDownInternal later uses
                    // these links to reattach or close the parent.
                    if (form is DropDownForm ddf)
                    {
                        ddf.parentDropDownControl = this;
                        _dropdownForm.parentDropDownForm = ddf;
                        // The parent popup's handlers are detached while the child is shown;
                        // CloseDropDownInternal reattaches them, or closes the parent if it is no
                        // longer the active form.
                        ddf.DetachHandlers();
                        // isFocusingParent is true only during the ShowDropDown call; the finally
                        // block clears it even if showing throws.
                        ddf.isFocusingParent = true;
                        _dropdownForm.TopMost = true;
                        try
                        {
                            _dropdownForm.ShowDropDown(null, false);
                        }
                        finally
                        {
                            ddf.isFocusingParent = false;
                        }
                    }
                    else
                    {
                        // A top-level host passes its TopMost setting on, so the popup is shown
                        // with the same TopMost state as its form.
                        bool isTopMost = false;
                        if (form != null)
                            isTopMost = form.TopMost;
                        _dropdownForm.SetOwnerControl(this);
                        _dropdownForm.ShowDropDown(form, isTopMost);
                    }
                    // _droppedDown is set only after DropDownOpened handlers have run, so during
                    // that event DroppedDown still reads false.
                    OnDropDownOpened(System.EventArgs.Empty);
					_droppedDown = true;
				}
            }

            // Cleared on every path, including cancelled or skipped openings.
            _duringGotFocus = false;
        }

        /// <summary>
        /// Opens the dropdown.
        /// </summary>
        public virtual void OpenDropDown()
        {
            // The typed text is parsed into the value before opening only when text and value are
            // kept in sync (TextDetached false).
            ShowDropDown(!TextDetached);
        }

        /// <summary>
        /// Closes the dropdown.
        /// </summary>
        public void CloseDropDown()
        {
            CloseDropDown(true);
        }

        /// <summary>
        /// Closes the dropdown.
        /// </summary>
        /// <param name="doPost">Whether to post the new text/value from the dropdown form.</param>
        public virtual void CloseDropDown(bool doPost)
        {
            CloseDropDownInternal(doPost, true);
        }

        /// <summary>
        /// Shared close path. flushValue decides whether the popup posts its value (passed to
        /// Finish and reported in DropDownClosed); doFocus decides whether focus returns here.
        /// </summary>
        internal void CloseDropDownInternal(bool flushValue, bool doFocus)
        {
            // The body runs only when the control thinks it is open and the form is really
            // visible; in every case _droppedDown ends up false.
            if ((_droppedDown) && (_dropdownForm.Visible))
            {
                // The popup bounds are captured before it is finished, for the click-through test
                // below.
                Rectangle ddBox = _dropdownForm.Bounds;
                Form frm = FindForm();

                // When this control is hosted on another popup, focus is requested only if that
                // popup's owner is still dropped down, because the hosting popup may already be
                // closing.
                bool isParentFocusable = true;
                if (frm is DropDownForm ddf)
                {
                    C1DropDownControl ownerDdc = ddf.OwnerControl;
                    if (ownerDdc != null)
                        isParentFocusable = ownerDdc.DroppedDown;
                }

                // Cleared before Focus() and Finish, so focus and lost-focus handlers triggered by
                // them see the control as closed and do not start a second close.
                _droppedDown = false;
                if (isParentFocusable && doFocus)
                    Focus();
                // Detaching the Owner before Finish stops the popup from being tied to the host
                // form after it hides.
                _dropdownForm.Owner = null;
                _dropdownForm.Finish(flushValue);
                // Undoes the nested linking done in ShowDropDown. If the parent popup is still
                // active its handlers are reattached; otherwise it is closed as well.
                if (frm is DropDownForm)
                {
                    ((DropDownForm)frm).parentDropDownControl = null;
                    if (_dropdownForm.parentDropDownForm != null)
                    {
                        if (Form.ActiveForm != _dropdownForm.parentDropDownForm)
                            _dropdownForm.parentDropDownForm.CloseDropDown();
                        else
                            _dropdownForm.parentDropDownForm.AttachHandlers();
                        _dropdownForm.parentDropDownForm = null;
                    }
                }

                // Focus is requested again after DropDownClosed handlers run, followed by
                // UpdateSelection, so the caret and selection are restored even if a handler moved
                // focus.
                OnDropDownClosed(new DropDownClosedEventArgs(flushValue));
                if (isParentFocusable && doFocus)
                    Focus();
                UpdateSelection();
                // With pass-through on, a close caused by pressing the left button on this
                // control's drop button (outside the popup) sets _dropDownClosedThroughClick;
                // WndProc then skips the drop-button branch for that press, so it does not reopen
                // the popup at once.
                if (MouseClickPassThrough)
                {
                    Point pt = Control.MousePosition;
                    bool isInDroppedDownArea = ddBox.Contains(pt);
                    Point ptClient = PointToClient(pt);
                    // The client point is shifted by the _borderInfo origin, the same shift
                    // WndProc and OnMouseMove use before testing the button rectangles.
                    ptClient.Offset(_borderInfo.left, _borderInfo.top);
                    if (!isInDroppedDownArea && _rectDrop.Contains(ptClient)
                            && ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left))
                    {
                        _dropDownClosedThroughClick = true;
                    }
                }

                // Only themes that report NeedsRepaint get an immediate redraw after closing.
                if (((IDropDownTheme)_themeManager).NeedsRepaint)
                    ddc_Redraw();
            }
            _droppedDown = false;
        }

        /// <summary>
        /// Spins the specified value Up.
        /// </summary>
        public virtual void SpinUp()
        {
            // SpinUp and SpinDown raise the same event as a click on the up or down button, with
            // +1 or -1 as the direction argument.
            OnUpDownButtonClick(new UpDownButtonClickEventArgs(+1, false));
	    }

        /// <summary>
        /// Spins the specified value Down.
        /// </summary>
        public virtual void SpinDown()
        {
            OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
	    }

        internal void InvokeModalButtonClick()
        {
            OnModalButtonClick(System.EventArgs.Empty);
        }

        internal void InvokeCustomButtonClick()
        {
            OnCustomButtonClick(System.EventArgs.Empty);
        }
        #endregion Show / Hide

        #region Events

        /// <summary>
        /// Occurs just before the dropdown is opened.
        /// </summary>
        [
        C1Category("DropDown"),
		C1Description("C1DropDownControl.DropDownOpening", "Occurs just before the dropdown is opened."),
        Obsolete("DropDownOpening is Obsolete. Use BeforeDropDownOpen instead."),
        Browsable(false)
        ]
        public event System.EventHandler DropDownOpening
        {
            add { this.Events.AddHandler(EVENT_DROPDOWNOPENING, value); }
            remove { this.Events.RemoveHandler(EVENT_DROPDOWNOPENING, value); }
        }

        /// <summary>
        /// Occurs just before the dropdown is opened.
        /// </summary>
        [
        C1Category("DropDown"),
		C1Description("C1DropDownControl.DropDownOpening", "Occurs just before the dropdown is opened.")
        ]
        public event System.ComponentModel.CancelEventHandler BeforeDropDownOpen;

        /// <summary>
        /// Occurs after the dropdown is opened.
        /// </summary>
        [
        C1Category("DropDown"),
		C1Description("C1DropDownControl.DropDownOpened", "Occurs after the dropdown is opened.")
		]
        public event System.EventHandler DropDownOpened
        {
            add { this.Events.AddHandler(EVENT_DROPDOWNOPENED, value); }
            remove { this.Events.RemoveHandler(EVENT_DROPDOWNOPENED, value); }
        }

        /// <summary>
        /// Forces the OpeningDropDown event to fire. This method is obsolete and
        /// will be removed in the future. Override OnBeforeDropDownOpen instead.
        /// </summary>
        /// <param name="e"></param>
        [Obsolete("OnDropDownOpening is Obsolete. Use OnBeforeDropDownOpen instead."),]
        protected virtual void OnDropDownOpening(System.EventArgs e)
        {
            // Handlers are stored in the component's Events list under the static key objects
            // declared in the field region, so events without subscribers take no per-instance
            // field.
            System.EventHandler handler = (System.EventHandler)(this.Events[EVENT_DROPDOWNOPENING]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Forces the BeforeDropDownOpen event to fire.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnBeforeDropDownOpen(CancelEventArgs e)
        {
            // The obsolete DropDownOpening event fires first with the same CancelEventArgs, so its
            // handlers run before BeforeDropDownOpen handlers and see the same Cancel flag.
            OnDropDownOpening(e);
            if (BeforeDropDownOpen != null)
            {
                BeforeDropDownOpen(this, e);
            }
        }

        /// <summary>
        /// Forces the DropDownOpened event to fire.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDropDownOpened(System.EventArgs e)
        {
            System.EventHandler handler = (System.EventHandler)(this.Events[EVENT_DROPDOWNOPENED]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the dropdown has been closed.
        /// </summary>
        [
        C1Category("DropDown"),
		C1Description("C1DropDownControl.DropDownClosed", "Occurs when the dropdown has been closed.")
		]
        public event DropDownClosedEventHandler DropDownClosed
        {
            add { this.Events.AddHandler(EVENT_DROPDOWNCLOSED, value); }
            remove { this.Events.RemoveHandler(EVENT_DROPDOWNCLOSED, value); }
        }

        /// <summary>
        /// Forces the DropDownClosed event to fire.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDropDownClosed(DropDownClosedEventArgs e)
        {
            DropDownClosedEventHandler handler = (DropDownClosedEventHandler)(this.Events[EVENT_DROPDOWNCLOSED]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when UpDown buttons are clicked.
        /// </summary>
        [
        C1Category("Action"),
		C1Description("C1DropDownControl.UpDownButtonClick", "Occurs when UpDown buttons are clicked.")
		]
        public event UpDownButtonClickEventHandler UpDownButtonClick
        {
            add { this.Events.AddHandler(EVENT_UPDOWNBUTTONCLICK, value); }
            remove { this.Events.RemoveHandler(EVENT_UPDOWNBUTTONCLICK, value); }
        }

        /// <summary>
        /// Forces the UpDownButtonClicked event to fire.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            UpDownButtonClickEventHandler handler = (UpDownButtonClickEventHandler)(this.Events[EVENT_UPDOWNBUTTONCLICK]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the Modal button is clicked.
        /// </summary>
        [
        C1Category("Action"),
		C1Description("C1DropDownControl.ModalButtonClick", "Occurs when the Modal button is clicked.")
		]
        public event System.EventHandler ModalButtonClick
        {
            add { this.Events.AddHandler(EVENT_MODALBUTTONCLICK, value); }
            remove { this.Events.RemoveHandler(EVENT_MODALBUTTONCLICK, value); }
        }

        /// <summary>
        /// Forces the ModalButtonClicked event to fire
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnModalButtonClick(System.EventArgs e)
        {
            System.EventHandler handler = (System.EventHandler)(this.Events[EVENT_MODALBUTTONCLICK]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the Custom button is clicked.
        /// </summary>
        [
        C1Category("Action"),
		C1Description("C1DropDownControl.CustomButtonClick", "Occurs when the Custom button is clicked.")
		]
        public event System.EventHandler CustomButtonClick
        {
            add { this.Events.AddHandler(EVENT_CUSTOMBUTTONCLICK, value); }
            remove { this.Events.RemoveHandler(EVENT_CUSTOMBUTTONCLICK, value); }
        }

        /// <summary>
        /// Forces the CustomButtonClicked event to fire.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCustomButtonClick(System.EventArgs e)
        {
            System.EventHandler handler = (System.EventHandler)(this.Events[EVENT_CUSTOMBUTTONCLICK]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the value of the DropDownFormAlign property has changed.
        /// </summary>
        [
        C1Category("Property Changed"),
		C1Description("C1DropDownControl.DropDownFormAlignChanged", "Occurs when the value of the DropDownFormAlign property has changed.")
		]
        public event System.EventHandler DropDownFormAlignChanged
        {
            add { this.Events.AddHandler(EVENT_DROPDOWNFORMALIGNCHANGED, value); }
            remove { this.Events.RemoveHandler(EVENT_DROPDOWNFORMALIGNCHANGED, value); }
        }

        /// <summary>
        /// Forces the DropDownFormAlignChnaged to fire.
        /// </summary>
        /// <param name="e"></param>
        protected void OnDropDownFormAlignChanged(EventArgs e)
        {
            System.EventHandler handler = (System.EventHandler)(this.Events[EVENT_DROPDOWNFORMALIGNCHANGED]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

		/// <summary>
		/// Internal notification raised by the VisibleButtons setter; the argument holds the
		/// flipped bits, not the new flags.
		/// </summary>
		internal event EventHandler<DropDownControlButtonFlags> VisibleButtonsChanged2;

        /// <summary>
        /// Hides the DropDownAlignChanged event.
        /// </summary>
        [Browsable(false)]
        public event System.EventHandler DropDownAlignChanged;

        /// <summary>
        /// Forces the DropDownAlignChanged to fire.
        /// </summary>
        /// <param name="e"></param>
        protected void OnDropDownAlignChanged(EventArgs e)
        {
            // Raised together with DropDownFormAlignChanged from the DropDownFormAlign setter.
            if (DropDownAlignChanged != null)
                DropDownAlignChanged(this, e);
        }

        /// <summary>
        /// Occurs when the value of the ButtonCursor property has changed.
        /// </summary>
        [
        C1Category("Property Changed"),
        C1Description("C1DropDownControl.ButtonCursorChanged", "Event fired when the value of ButtonCursor property is changed.")
        ]
        public event System.EventHandler ButtonCursorChanged
        {
            add { this.Events.AddHandler(EVENT_BUTTONCURSORCHANGED, value); }
            remove { this.Events.RemoveHandler(EVENT_BUTTONCURSORCHANGED, value); }
        }

        /// <summary>
        /// Forces the ButtonCursorChanged to fire.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnButtonCursorChanged(EventArgs e)
        {
            System.EventHandler handler = (System.EventHandler)(this.Events[EVENT_BUTTONCURSORCHANGED]);

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Hides C1TextBox(Multiline) property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event System.EventHandler MultilineChanged
        {
            // Forwards subscriptions to the base event; only its visibility in the designer and
            // IntelliSense changes.
            add
            {
                base.MultilineChanged += value;
            }
            remove
            {
                base.MultilineChanged -= value;
            }
        }
        #endregion Events

        #endregion APIs

        #region Defaults and Reset functions

        /// <inheritdoc />
		protected override bool ShouldDrawPlaceholder()
		{
			// The placeholder is hidden while the popup is open.
			return base.ShouldDrawPlaceholder() && !_droppedDown;
		}

        /// <summary>
        /// Is called when new DropDownForm is created.
        /// </summary>
        /// <param name="dropDownForm">The created dropdown form.</param>
		protected virtual void OnCreateDropDownFrom(DropDownForm dropDownForm)
		{
			// Every created popup gets a VisibleChanged subscription that feeds
			// OnDropDownFormVisibleChanged; overrides that skip the base call lose that
			// notification.
			dropDownForm.VisibleChanged += OnFormVisibleChanged;
		}

		private void OnFormVisibleChanged(object sender, System.EventArgs e)
		{
			OnDropDownFormVisibleChanged(((Form)sender).Visible);
		}

        /// <summary>
        /// Empty internal hook that receives the popup's new Visible value.
        /// </summary>
        internal virtual void OnDropDownFormVisibleChanged(bool visible)
        {
        }

        #endregion Defaults and Reset functions

        #region Layout related overrides

        /// <summary>
        /// Gets the min size based on borders and paddings.
        /// </summary>
        protected override Size MinSizeInternal
        {
            get
            {
                // The minimum width grows by the button strip width computed in the last
                // CalcSizeInternal run.
                Size minSize = base.MinSizeInternal;
                minSize.Width += _rectUpDowns.Width;
                return minSize;
            }
        }

		/// <summary>
        /// Determines the coordinates of each button, the image and the text area of the control.
		/// </summary>
		protected override void CalcSizeInternal()
		{
            // Starts from a copy of the client rectangle. relativeLeft and relativeTop turn its
            // coordinates into offsets from its own top-left, and every stored rectangle is built
            // in that frame.
            Win32.RECT cliRect = this._clientInfo;
            int relativeLeft, relativeTop;
            relativeLeft = -cliRect.left;
            relativeTop = -cliRect.top;
            // Read before deflating, because it also decides how bottom alignment and the left
            // edge are adjusted further down.
            var isNonClientPlacePresent = HasPaddingInternal;

            // Preferred padding and border thickness are removed first, so the buttons sit inside
            // the border.
            cliRect.Deflate(this.__PreferredPadding, this.__PreferredBorderThickness);

            // Example: with ButtonWidth 0 and a system scroll bar width of 17, every button is 17
            // pixels wide; bHeight is the full inner height.
            var bWidth = (_buttonWidth == 0 ? SystemInformation.VerticalScrollBarWidth : _buttonWidth);
            int bHeight = cliRect.bottom - cliRect.top;

            // All part rectangles are cleared, so a part hidden since the last layout keeps no
            // stale hit area.
            this._rectImage = this._rectCustom = this._rectModal = this._rectDrop = this._rectUp = this._rectDown = this._rectCustomArea = Rectangle.Empty;

		    // The custom area is reserved only if it fits: 0 < width < available width. The 2
		    // extra pixels reserved with it separate it from the text.
		    bool isLastButton = this._customAreaWidth > 0 && this._customAreaWidth < cliRect.right - cliRect.left;
            // The theme's border width is added between adjacent buttons but not before the first
            // one in the row.
            int buttonBorderWidth = ((IDropDownTheme)_themeManager).ButtonBorderWidth;
            bool firstInGroup = true;
            //Calc buttons areas
            if (RightToLeft == RightToLeft.No)
            {
                //Custom area
                if (isLastButton)
                    cliRect.left += _customAreaWidth + 2;

                // Left-to-right: the strip starts with zero width at the right edge, and each
                // visible button is placed from right to left in the order custom, modal,
                // drop-down, up/down.
                _rectUpDowns = new Rectangle(cliRect.right + relativeLeft, cliRect.top + relativeTop, 0, bHeight);
                //Custom button
                if (ShowCustomButton)
                {
                    // The first button in the row needs no border gap, so the custom button, which
                    // always comes first, moves the edge by just bWidth.
                    cliRect.right -= bWidth;
                    _rectUpDowns.X -= bWidth;
                    _rectCustom = _rectUpDowns;
                    _rectCustom.Width = bWidth;
                    _rectUpDowns.Width += bWidth;
                    firstInGroup = false;
                }
                //Modal button
                if (ShowModalButton)
                {
                    // Example with a 200-pixel inner width, bWidth 17 and border width 1: a lone
                    // drop button takes 183 to 200; up/down buttons added next move the edge by
                    // 18, to 165.
                    cliRect.right -= bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectUpDowns.X -= bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectModal = _rectUpDowns;
                    _rectModal.Width = bWidth;
                    _rectUpDowns.Width += bWidth;
                    firstInGroup = false;
                }
                //Drop down button
                if (ShowDropDownButton)
                {
                    cliRect.right -= bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectUpDowns.X -= bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectDrop = _rectUpDowns;
                    _rectDrop.Width = bWidth;
                    _rectUpDowns.Width += bWidth;
                    firstInGroup = false;
                }
                //Up down buttons
                if (ShowUpDownButtons)
                {
                    cliRect.right -= bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectUpDowns.X -= bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    // Default stacks up over down in one column. The other alignments split them
                    // across the two ends of the text and take bWidth from its left side.
                    if (UpDownButtonAlignment == UpDownButtonAlignment.Default)
                    {
                        _rectUp = new Rectangle(_rectUpDowns.X, _rectUpDowns.Y, bWidth, bHeight / 2);
                        // Example: with bHeight 21 both halves are 10 high; down starts at 10 +
                        // (21 & 1) = 11, so the odd middle row is left to neither button.
                        _rectDown = new Rectangle(_rectUpDowns.X, _rectUpDowns.Y + bHeight / 2 + (bHeight & 1), bWidth, bHeight / 2);
                    }
                    else if(UpDownButtonAlignment == UpDownButtonAlignment.UpLeftDownRight)
                    {
                        // UpLeftDownRight puts up at the far left of the text area and down in the
                        // strip, then narrows the text from the left.
                        _rectUp = new Rectangle(cliRect.left + relativeLeft, _rectUpDowns.Y, bWidth, bHeight);
                        _rectDown = new Rectangle(_rectUpDowns.X, _rectUpDowns.Y, bWidth, bHeight);
                        cliRect.left += bWidth;
                    }
                    else
                    {
                        _rectUp = new Rectangle(_rectUpDowns.X, _rectUpDowns.Y, bWidth, bHeight);
                        _rectDown = new Rectangle(cliRect.left + relativeLeft, _rectUpDowns.Y, bWidth, bHeight);
                        cliRect.left += bWidth;
                    }
                    _rectUpDowns.Width += bWidth;
                    firstInGroup = false;
                }

                //Image
                if (ShowImage)
                {
                    // A missing image height (0 or less) falls back to the inner height minus the
                    // vertical image padding.
                    Size imageSize = GetImageSize();
                    if (imageSize.Height <= 0)
                        imageSize.Height = (bHeight - ImagePadding.Vertical);
                    // The image sits at the left of what remains of the text area, inset by its
                    // padding, and the text then starts after image width plus horizontal padding.
                    _rectImage = new Rectangle(cliRect.left + relativeLeft + ImagePadding.Left, cliRect.top + relativeTop + ImagePadding.Top, 
                        imageSize.Width, imageSize.Height);
                    cliRect.left += imageSize.Width + ImagePadding.Horizontal;
                }

                //Custom area
                if (isLastButton)
                    _rectCustomArea = new Rectangle(cliRect.left + relativeLeft - _customAreaWidth - 2, cliRect.top + relativeTop, _customAreaWidth, cliRect.bottom - cliRect.top);
            }
            else
            {
                //Custom area
                if (isLastButton)
                    cliRect.right -= _customAreaWidth + 2;

                // Right-to-left mirrors the layout: the strip grows rightward from the left edge
                // and each button is placed at the strip's current right end.
                _rectUpDowns = new Rectangle(cliRect.left + relativeLeft, cliRect.top + relativeTop, 0, bHeight);
                //Custom button
                if (ShowCustomButton)
                {
                    // The border gap is added to the strip width as well as to the text edge.
                    cliRect.left += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectUpDowns.Width += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectCustom = new Rectangle(_rectUpDowns.Right - bWidth, _rectUpDowns.Y, bWidth, bHeight);
                    firstInGroup = false;
                }
                //Modal button
                if (ShowModalButton)
                {
                    cliRect.left += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectUpDowns.Width += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectModal = new Rectangle(_rectUpDowns.Right - bWidth, _rectUpDowns.Y, bWidth, bHeight);
                    firstInGroup = false;
                }
                //Drop down button
                if (ShowDropDownButton)
                {
                    cliRect.left += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectUpDowns.Width += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectDrop = new Rectangle(_rectUpDowns.Right - bWidth, _rectUpDowns.Y, bWidth, bHeight);
                    firstInGroup = false;
                }
                //Up down buttons
                if (ShowUpDownButtons)            
                {
                    cliRect.left += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    _rectUpDowns.Width += bWidth + (firstInGroup ? 0 : buttonBorderWidth);
                    // The up/down arrangements are mirrored too: Default stacks them in the strip,
                    // and the split styles put the second button at the right end of the text
                    // area.
                    if (UpDownButtonAlignment == UpDownButtonAlignment.Default)
                    {
                        _rectUp = new Rectangle(_rectUpDowns.Right - bWidth, _rectUpDowns.Y, bWidth, bHeight / 2);
                        _rectDown = new Rectangle(_rectUp.X, _rectUpDowns.Y + bHeight / 2 + (bHeight & 1), bWidth, bHeight / 2);
                    }
                    else if (UpDownButtonAlignment == UpDownButtonAlignment.UpLeftDownRight)
                    {
                        _rectUp = new Rectangle(_rectUpDowns.Right - bWidth, _rectUpDowns.Y, bWidth, bHeight);
                        _rectDown = new Rectangle(cliRect.right + relativeLeft - bWidth,_rectUpDowns.Y, bWidth, bHeight);
                        cliRect.right -= bWidth;
                    }
                    else if (UpDownButtonAlignment == UpDownButtonAlignment.UpRightDownLeft)
                    {
                        _rectDown = new Rectangle(_rectUpDowns.Right - bWidth, _rectUpDowns.Y, bWidth, bHeight);
                        _rectUp = new Rectangle(cliRect.right + relativeLeft - bWidth, _rectUpDowns.Y, bWidth, bHeight);
                        cliRect.right -= bWidth;
                    }
                    firstInGroup = false;
                }
                //Image
                if (ShowImage)
                {
                    // The image goes to the right of the text in right-to-left mode, inset by its
                    // right padding.
                    Size imageSize = GetImageSize();
                    if (imageSize.Height <= 0)
                        imageSize.Height = (bHeight - ImagePadding.Vertical);
                    _rectImage = new Rectangle(cliRect.right + relativeLeft - imageSize.Width - ImagePadding.Right, cliRect.top + relativeTop + ImagePadding.Top, 
                        imageSize.Width, imageSize.Height);
                    cliRect.right -= imageSize.Width + ImagePadding.Horizontal;
                }

                //Custom area
                if (isLastButton)
                    _rectCustomArea = new Rectangle(cliRect.right + 2 + relativeLeft, cliRect.top + relativeTop, _customAreaWidth, cliRect.bottom - cliRect.top);
            }

            //Client area
            Win32.RECT rect0 = cliRect;

            //Margin
            int leftMargin, rightMargin;
            // Margins are swapped for right-to-left, so "left" always means the side the text
            // starts on.
            if (RightToLeft == RightToLeft.No)
            {
                leftMargin = this.Margins.Left + this.__Border;
                rightMargin = this.Margins.Right + this.__Border;
            }
            else
            {
                leftMargin = this.Margins.Right + this.__Border;
                rightMargin = this.Margins.Left + this.__Border;
            }
            // The text rectangle is narrowed by margins plus the border value on all four sides;
            // rect0 keeps the size from before this step.
            cliRect.Deflate(
                        leftMargin,
                        this.Margins.Top + this.__Border,
                        rightMargin,
                        this.Margins.Bottom + this.__Border
                        );

            // If margins overlap, the collapsed edge is set to left plus half the overlap.
            // Example: left 110 and right 100 become 115 for both.
            if (cliRect.left > cliRect.right)
                cliRect.left = cliRect.right = cliRect.left + (cliRect.left - cliRect.right) / 2;
            if (cliRect.top > cliRect.bottom)
                cliRect.top = cliRect.bottom = cliRect.top + (cliRect.top - cliRect.bottom) / 2;
            else if (VerticalAlign != VerticalAlignEnum.Top)
            {
                // Vertical alignment shifts only the top edge, by the spare height beyond one font
                // line. Example: 25 pixels of height and FontHeight 15 give gap 10, and Middle
                // moves the top down 5.
                int gap = cliRect.bottom - cliRect.top - this.FontHeight;

                if (gap > 0)
                    switch (VerticalAlign)
                    {
                        case VerticalAlignEnum.Middle:
                            cliRect.top += gap / 2;
                            break;

                        case VerticalAlignEnum.Bottom:
                            cliRect.top += gap;
                            // Without the padding area reserved by HasPaddingInternal, bottom
                            // alignment moves one pixel back up.
                            if (!isNonClientPlacePresent && gap > 0) // in a case of odd gap
                                cliRect.top--;
                            break;
                    }

                // The image is aligned with the same rule, but its gap is measured against the
                // full client height rather than the text rectangle.
                if (this._rectImage.Height > 0)
                {
                    gap = this._clientInfo.bottom - this._clientInfo.top - this._rectImage.Height -
                          this.ImagePadding.Vertical;
                    if (gap > 0)
                        switch (VerticalAlign)
                        {
                            case VerticalAlignEnum.Middle:
                                _rectImage.Y += gap / 2;
                                break;
                            case VerticalAlignEnum.Bottom:
                                _rectImage.Y += gap;
                                break;
                        }
                }
            }
            // When nothing narrowed the text on the left and a padding area is present, the text
            // is moved in by one border width.
            if (cliRect.left == rect0.left && isNonClientPlacePresent)// in case if the field rects are out of the user clipping area
                cliRect.left += this.__Border;

            // When IsMaxScrollX holds and there is room for more than two lines plus padding, the
            // text area is moved down by one font height.
            if (this.IsMaxScrollX)
            {
                int w = this.Padding.Top + this.Padding.Bottom + this.Font.Height * 2;
                if (cliRect.Height > w)
                    cliRect.top += this.Font.Height;
            }

            // _borderInfo holds the final text rectangle, and its origin is the offset used by
            // mouse hit tests; _nonClientInfo holds the rectangle from before margins were
            // applied.
            _borderInfo = cliRect;
            _nonClientInfo = rect0;
		}

        /// <summary>
        /// Draws contents of a text box including border.
        /// </summary>
        /// <param name="g">Graphics to work with.</param>
        internal override void PaintControlContent(Graphics g)
        {
            // Paint order: border, buttons, custom area, image, then the text from the image's
            // right edge, so the text is drawn over nothing else.
            DrawBorder(g, true);
            DrawUpDownButtons(g);
            DrawCustomArea(g);
			DrawImage(g, _rectImage);
			DrawContent(g, new Rectangle(_rectImage.Right, SystemInformation.BorderSize.Width, ClientRectangle.Width, ClientRectangle.Height));
        }

        /// <inheritdoc />
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Invalidating the whole client area also sends WM_NCPAINT, so the non-client frame is
            // repainted together with the client.
            if (e.InvalidRect.Equals(ClientRectangle))
            {
                // WM_NCPAINT
                Win32.SendMessage(this.Handle, 0x0085, (IntPtr)1, IntPtr.Zero);
            }
            base.OnInvalidated(e);
        }

		/// <summary>
		/// Gets the image size.
		/// </summary>
		/// <returns>Size of the image</returns>
		protected virtual Size GetImageSize()
		{
			// Calls GetImage without a null check, so it relies on callers checking ShowImage
			// first, as CalcSizeInternal does.
			return GetImage().Size;
		}

		/// <summary>
		/// Determines whether to show image inside the control.
		/// </summary>
		protected virtual bool ShowImage => GetImage() != null;

        /// <summary>
        /// Source priority: a direct Image, then the ImageList by key, then by index. An empty key
        /// with index -1, or neither source set, gives null.
        /// </summary>
        private Image GetImage()
        {
            if (_image != null)
                return _image;
            if (_imageList != null)
            {
                if (_imageKey != "")
                    return _imageList.Images[_imageKey];
                else if (_imageIndex != -1)
                    return _imageList.Images[_imageIndex];
            }
            return null;
        }

        /// <summary>
        /// Draws the area with text or images and fills it with specific color.
        /// </summary>
        /// <param name="g">Graphics to work with.</param>
        protected virtual void DrawCustomArea(Graphics g)
        {
        }

        /// <summary>
        /// Enables or restricts the possibility to edit the value by keyboard keys.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            // A read-only change ends any spin auto-repeat in progress before the base handles the
            // change, then the caret is updated.
            if (_timer.Enabled)
                StopTimer();
            base.OnReadOnlyChanged(e);
            ddc_UpdateCaret();
        }

        /// <summary>
        /// Invalidates the control if it is disabled.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (_timer.Enabled)
                StopTimer();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// The hit region is the strip plus the up and down rectangles, because in the split
        /// alignments one of those buttons sits outside the strip.
        /// </summary>
        private Region GetRectRegion()
        {
            Region rgn = new Region(_rectUpDowns);
            rgn.Union(_rectUp);
            rgn.Union(_rectDown);
            return rgn;
        }

        /// <summary>
        /// Mostly processes scroll events.
        /// </summary>
        /// <param name="m">Message</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            int msg = m.Msg;
            switch (msg)
            {
                //CHANGE TO HANDLE CONTROL'S SCROLLING
                case (int)Win32.WM.MOUSEWHEEL:
                    // Ctrl+wheel goes to the base. Otherwise, when spin buttons are visible and
                    // the control is editable, the wheel spins through OnMouseWheel and the base
                    // never sees the message.
                    if ((ModifierKeys & Keys.Control) == 0
                        && this.ShowUpDownButtons && !ReadOnly)
                    {
                        int xPos = Win32.GET_X_LPARAM(m.LParam);
                        int yPos = Win32.GET_Y_LPARAM(m.LParam);
                        int zDelta = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
                        OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, xPos, yPos, zDelta));
                        return;
                    }
                    break;
                case (int)Win32.WM.LBUTTONDOWN:
                case (int)Win32.WM.LBUTTONDBLCLK:
                    // The press point is shifted by the text rectangle origin, the same frame the
                    // button rectangles use.
                    Point pt = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
                    pt.Offset(_borderInfo.left, _borderInfo.top);
                    // Presses on a button of a focusable, editable control are consumed here and
                    // never reach the base text box, so the caret does not move.
                    if (GetRectRegion().IsVisible(pt) && !ReadOnly && CanFocus)
                    {
                        Focus();
                        if (Focused)
                        {
                            // Old pressed bits are cleared first, so at most one button is marked
                            // pressed after this click.
                            SetButtonFlags(DropDownButtonState.AnyPressed, false);
                            if (_rectCustom.Contains(pt))
                            {
                                SetButtonFlags(DropDownButtonState.CustomPressed | DropDownButtonState.CustomCaptured, true);
                                SetButtonFlags(DropDownButtonState.CustomHot, false);
                            }
                            else if (_rectModal.Contains(pt))
                            {
                                SetButtonFlags(DropDownButtonState.ModalPressed | DropDownButtonState.ModalCaptured, true);
                                SetButtonFlags(DropDownButtonState.ModalHot, false);
                            }
                            else if (_rectDrop.Contains(pt) && (!_dropDownClosedThroughClick || DroppedDown))
                            {
                                // An open popup is closed by the press without showing the pressed
                                // look. The drop-button branch is skipped when
                                // _dropDownClosedThroughClick says this press just closed the
                                // popup.
                                if (!DroppedDown)
                                    SetButtonFlags(DropDownButtonState.DropPressed | DropDownButtonState.DropCaptured, true);
                                SetButtonFlags(DropDownButtonState.DropHot, false);
                                ToggleDropDown();
                            }
                            else if (_rectUp.Contains(pt))
                            {
                                SetButtonFlags(DropDownButtonState.UpPressed | DropDownButtonState.UpCaptured, true);
                                SetButtonFlags(DropDownButtonState.UpHot, false);
                                OnUpDownButtonClick(new UpDownButtonClickEventArgs(+1, false));
                                // Spin buttons fire once on press; the timer then repeats the
                                // click, first after SPIN_SCROLLING_INTERVAL milliseconds.
                                _timer.Start();
                            }
                            else if (_rectDown.Contains(pt))
                            {
                                SetButtonFlags(DropDownButtonState.DownPressed | DropDownButtonState.DownCaptured, true);
                                SetButtonFlags(DropDownButtonState.DownHot, false);
                                OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
                                _timer.Start();
                            }
                            m.Result = IntPtr.Zero;
                            ddc_Redraw();
                        }
                        // Records that the press was consumed, so the matching button-up also
                        // skips the base handling.
                        _forceMouseDown = true;
                        return;
                    }
                    _forceMouseDown = false;
                    break;
                case (int)Win32.WM.LBUTTONUP:
                    // Releasing the left button always ends the click-through suppression, clears
                    // every pressed bit and stops auto-repeat.
                    _dropDownClosedThroughClick = false;
                    // Pressed state is read before it is cleared, because the modal and custom
                    // events fire only on release.
                    bool modalFlag = IsButtonStateSet(DropDownButtonState.ModalPressed);
                    bool customFlag = IsButtonStateSet(DropDownButtonState.CustomPressed);
                    SetButtonFlags(DropDownButtonState.AnyPressed, false);
                    StopTimer();
                    // Hot states are refreshed on release only when no modifier keys or other
                    // mouse buttons are held (wParam 0) and the popup is closed, so the button
                    // under the pointer shows hover at once.
                    if (!customFlag && !modalFlag && !DroppedDown)
                        if (m.WParam.ToInt64() == (uint)0 && Enabled && !ReadOnly)
                        {
                            Point pt1 = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
                            pt1.Offset(_borderInfo.left, _borderInfo.top);
                            SetButtonFlags(DropDownButtonState.CustomHot, _rectCustom.Contains(pt1));
                            SetButtonFlags(DropDownButtonState.ModalHot, _rectModal.Contains(pt1));
                            SetButtonFlags(DropDownButtonState.DropHot, _rectDrop.Contains(pt1));
                            SetButtonFlags(DropDownButtonState.UpHot, _rectUp.Contains(pt1));
                            SetButtonFlags(DropDownButtonState.DownHot, _rectDown.Contains(pt1));
                        }
                    ddc_Redraw();
                    if (modalFlag)
                        OnModalButtonClick(System.EventArgs.Empty);
                    else if (customFlag)
                        OnCustomButtonClick(System.EventArgs.Empty);
                    // The base sees a button-up only if it also saw the matching button-down.
                    if (_forceMouseDown)
                        return;
                    break;
                // When the system cancels a modal mouse operation, pressed state and click-through
                // suppression are dropped.
                case 0x001F: // WM_CANCELMODE
                    _dropDownClosedThroughClick = false;
                    SetButtonFlags(DropDownButtonState.AnyPressed, false);
                    break;
                case (int)Win32.WM.CONTEXTMENU: //Show context menu.
                    // DropDownList without its own ContextMenuStrip shows no context menu at all,
                    // because the message is swallowed here.
                    if (this.DropDownStyle == DropDownStyle.DropDownList && this.ContextMenuStrip == null)
                        return;
                    // While the popup is open the context menu request is sent to the popup
                    // instead of the text box.
                    if (_droppedDown)
                    {
                        C1.Util.Win.Win32.SendMessage(_dropdownForm.Handle, (int)Win32.WM.CONTEXTMENU, m.WParam, m.LParam);
                        return;
                    }
                    break;
                //AUTOMATION
                case (int)Win32.WM.GETOBJECT:
                    // UiaRootObjectId
                    if (!this.DesignMode && m.LParam == (IntPtr)(-25))
                    {
                        // At run time, requests for the UIA root object id are answered with this
                        // control's UI Automation provider; in design mode the base handles them.
                        m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, this.UiaElement);
                        return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Resets the hot state of the buttons and repaints them.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Hot state is captured before clearing, so a repaint happens only if something was
            // hot, the theme is active, or the theme manager reports a behavior for this control.
            DropDownButtonState flags = _buttonFlags;
            SetButtonFlags(DropDownButtonState.AnyHot, false);
            StopTimer();
            base.OnMouseLeave(e);
            if (((IDropDownTheme)_themeManager).IsThemed || (flags & DropDownButtonState.AnyHot) != 0 || ((IDropDownTheme)_themeManager).HasBehavior(this))
                ddc_Redraw();
        }

        /// <summary>
        /// Determines the button over which the mouse move.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Mouse coordinates are shifted into the button rectangles' frame before any hit test.
            Point mousePosition = new Point(e.X, e.Y);
            mousePosition.Offset(_borderInfo.left, _borderInfo.top);
            Rectangle cliRect = Bounds;
            cliRect.X = 0;
            cliRect.Y = 0;

            // Cursor choice: the button cursor over buttons or the image, the user's cursor
            // elsewhere inside the control, and no change otherwise.
            Cursor curs = null;
            if (GetRectRegion().IsVisible(mousePosition))
                curs = _buttonCursor;
            else if (ShowImage && _rectImage.Contains(mousePosition))
                curs = _buttonCursor;
            else if (cliRect.Contains(mousePosition))
                curs = _origCursor;
            // The cursor is swapped with _cursorInternal raised, so neither the Cursor override
            // nor OnCursorChanged treats the swap as a user change.
            if (curs != null && !curs.Equals(base.Cursor))
            {
                _cursorInternal = true;
                try
                {
                    base.Cursor = curs;
                }
                finally
                {
                    _cursorInternal = false;
                }
            }

            // Hover and press tracking is skipped for disabled or read-only controls.
            if (Enabled && !ReadOnly)
            {
                bool modified = false;
	            bool inModal = _rectModal.Contains(mousePosition);
	            bool inCustom = _rectCustom.Contains(mousePosition);
	            bool inDrop = _rectDrop.Contains(mousePosition);
	            bool inUpBtn = _rectUp.Contains(mousePosition);
	            bool inDnBtn = _rectDown.Contains(mousePosition);
                // With no button held, each button's hot bit follows the pointer, and a redraw is
                // needed only if some bit actually flipped.
                if (e.Button == MouseButtons.None)
                {
                    modified = IsButtonStateSet(DropDownButtonState.CustomHot) ^ inCustom || IsButtonStateSet(DropDownButtonState.ModalHot) ^ inModal ||
                               IsButtonStateSet(DropDownButtonState.DropHot) ^ inDrop || IsButtonStateSet(DropDownButtonState.UpHot) ^ inUpBtn ||
                               IsButtonStateSet(DropDownButtonState.DownHot) ^ inDnBtn;
                    SetButtonFlags(DropDownButtonState.CustomHot, inCustom);
                    SetButtonFlags(DropDownButtonState.ModalHot, inModal);
                    SetButtonFlags(DropDownButtonState.DropHot, inDrop);
                    SetButtonFlags(DropDownButtonState.UpHot, inUpBtn);
                    SetButtonFlags(DropDownButtonState.DownHot, inDnBtn);
                }
                else if (e.Button == MouseButtons.Left)
                {
                    // With the left button held, only the button captured on press is tracked: it
                    // looks pressed while the pointer is inside it and released when the pointer
                    // leaves.
                    if (IsButtonStateSet(DropDownButtonState.UpCaptured))
                    {
                        bool old = IsButtonStateSet(DropDownButtonState.UpPressed);
                        modified |= (old ^ inUpBtn);
                        // Moving off a held spin button stops auto-repeat; moving back shows it
                        // pressed again but does not restart the timer.
                        if (old && !inUpBtn)
                            StopTimer();
                        SetButtonFlags(DropDownButtonState.UpPressed, inUpBtn);
                    }
                    else if (IsButtonStateSet(DropDownButtonState.DownCaptured))
                    {
                        bool old = IsButtonStateSet(DropDownButtonState.DownPressed);
                        modified |= (old ^ inDnBtn);
                        if (old && !inDnBtn)
                            StopTimer();
                        SetButtonFlags(DropDownButtonState.DownPressed, inDnBtn);
                    }
                    else if (IsButtonStateSet(DropDownButtonState.DropCaptured))
                    {
                        modified |= (IsButtonStateSet(DropDownButtonState.DropPressed) ^ inDrop);
                        SetButtonFlags(DropDownButtonState.DropPressed, inDrop);
                    }
                    else if (IsButtonStateSet(DropDownButtonState.ModalCaptured))
                    {
                        modified |= (IsButtonStateSet(DropDownButtonState.ModalPressed) ^ inModal);
                        SetButtonFlags(DropDownButtonState.ModalPressed, inModal);
                    }
                    else if (IsButtonStateSet(DropDownButtonState.CustomCaptured))
                    {
                        modified |= (IsButtonStateSet(DropDownButtonState.CustomPressed) ^ inCustom);
                        SetButtonFlags(DropDownButtonState.CustomPressed, inCustom);
                    }
                }
                if (modified)
                    ddc_Redraw();
            }
        }

        /// <summary>
        /// Handles the focus and repaints it.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			// Themed drawing or theme behaviors need a repaint to show the focus change.
			if (((IDropDownTheme)_themeManager).IsThemed || ((IDropDownTheme)_themeManager).HasBehavior(this))
				ddc_Redraw();
            ddc_UpdateCaret();
            // AutoOpen opens on focus, except when the focus came from ShowDropDown itself or the
            // popup changed visibility within the last 300 ms.
            if (!_duringGotFocus && AutoOpen && !IsDropDownRecentlyOpened)
                OpenDropDown();
		}

        /// <inheritdoc />
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // In DropDownList style, a click anywhere on the text opens or closes the popup.
            if (DropDownStyle == DropDownStyle.DropDownList)
                ToggleDropDown();
        }

        /// <summary>
        /// Repaints control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus closes the popup without posting, unless the popup form is Focusable
            // and so is expected to take focus itself.
            if (_droppedDown && !_dropdownForm.HasOption(DropDownFormOptionsFlags.Focusable))
                CloseDropDown(false);

            if (((IDropDownTheme)_themeManager).IsThemed || ((IDropDownTheme)_themeManager).HasBehavior(this))
                ddc_Redraw();
        }

        /// <inheritdoc />
        protected override void ProcessKeyPress(KeyPressEventArgs e)
		{
			// While the popup is open, characters go to it first.
			if(_droppedDown)
                 _dropdownForm.RaiseKeyPress(e);
            else if (ShowModalButton && e.KeyChar == '\n')
                e.Handled = true;

            // A non-editable style marks every character handled. The base is still called, with
            // Handled set.
            if (!_canEditTextInternal)
                e.Handled = true;

			base.ProcessKeyPress(e);
        }

        /// <inheritdoc />
        protected override void ProcessKeyDown(KeyEventArgs e)
        {
            // An event already handled upstream is ignored completely, so it does not reach the
            // popup or the base either.
            if (e.Handled) return;
            if (_droppedDown)
                _dropdownForm.RaiseKeyDown(e);

            // In a non-editable style Delete is swallowed, so it cannot clear the text.
            if (!_canEditText && e.KeyData == Keys.Delete)
            {
                e.Handled = true;
                return;
            }
            // Spin and shortcut keys apply only when the popup is closed, the key is not yet
            // handled, and the control is not read-only.
            if ((!e.Handled) && (!_droppedDown) && (!ReadOnly))
            {
                // Up and Down spin only when interception is on and the spin buttons are visible;
                // they are then marked handled.
                if ((InterceptArrowKeys) && this.ShowUpDownButtons)
                if (e.KeyData == Keys.Up)
                {
                    OnUpDownButtonClick(new UpDownButtonClickEventArgs(+1, false));
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Down)
                {
                    OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
                    e.Handled = true;
                }

                // With interception off, Up and Down return before the base runs, so the base text
                // box does not handle them.
                if (!InterceptArrowKeys && this.ShowUpDownButtons)
                {
                    if (e.KeyData == Keys.Up || e.KeyData == Keys.Down)
                        return;
                }

                // The modal and custom button events can also be raised from the keyboard, each by
                // the exact key combination built from the flags below, but only while that button
                // is visible.
                if (ShowModalButton)
                    if (e.KeyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Control))
                    {
                        OnModalButtonClick(System.EventArgs.Empty);
                        e.Handled = true;
                    }

                if (ShowCustomButton)
                    if (e.KeyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Control | Keys.Alt))
                    {
                        OnCustomButtonClick(System.EventArgs.Empty);
                        e.Handled = true;
                    }
            }

            // The base runs for every key not returned above, including keys already marked
            // handled.
            base.ProcessKeyDown(e);
        }

        /// <inheritdoc />
        protected override void ProcessKeyUp(KeyEventArgs e)
		{
            if (_droppedDown)
                _dropdownForm.RaiseKeyUp(e);

            base.ProcessKeyUp (e);
        }

        /// <inheritdoc />
        protected override void OnTextChanged(EventArgs e)
        {
            // The popup sees text and value changes before the base raises its own events.
            if (_dropdownForm != null)
                _dropdownForm.RaiseOwnerTextChanged(e);

            base.OnTextChanged (e);
        }

        /// <inheritdoc />
        protected override void OnValueChanged(EventArgs e)
        {
            if (_dropdownForm != null)
                _dropdownForm.RaiseOwnerValueChanged(e);

            base.OnValueChanged(e);
        }

        /// <inheritdoc />
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The wheel goes to the base when spin buttons are hidden or the control is read-only;
            // otherwise a negative delta spins down and any other delta spins up.
            if (!this.ShowUpDownButtons || ReadOnly)
                base.OnMouseWheel(e);
            else if (e.Delta < 0)
                OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
            else
                OnUpDownButtonClick(new UpDownButtonClickEventArgs(+1, false));
        }

        /// <inheritdoc />
        protected override void OnCursorChanged(EventArgs e)
        {
            // Base cursor-change handling is skipped during the internal hover swaps.
            if (!_cursorInternal)
                base.OnCursorChanged(e);
        }

        #endregion Layout related overrides

        #region Pre-process keyboard

        /// <inheritdoc />
        protected override bool ShouldHandleEscape()
        {
            // While the popup is open, Escape is not handled by the base; PreProcessMessage sends
            // it to OnKeyPress instead.
            return !_droppedDown;
        }

        /// <summary>
        /// Pre-processes keys. For example, F4, Alt+Up, Alt+Down.
        /// </summary>
        /// <param name="m">Message passed to the message loop.</param>
        /// <returns>A value indicating whether further processing should continue.</returns>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public override bool PreProcessMessage(ref Message m)
        {
		    // Keyboard shortcuts are handled here, before normal key dispatch, and only when the
		    // drop-down button is visible.
		    Keys modifs = Control.ModifierKeys;
		    //Open
            if (this.ShowDropDownButton &&
				m.Msg == 260 && //WM_SYSKEYDOWN
				modifs == Keys.Alt && 
				((int)m.WParam == 38 || //KeyDown Up
				(int)m.WParam == 40))//KeyDown Down
            {
                // Alt+Up or Alt+Down toggles the popup and is consumed; the hot look is removed
                // before opening.
                if(this._droppedDown)
                    CloseDropDown();
                else
                {
                    SetButtonFlags(DropDownButtonState.DropHot, false);
                    OpenDropDown();
                }
                ddc_Redraw();
                if (ShowFocusRectangle)
                    DrawFocusRectangle();
                return true;
            }
            else if (this.ShowDropDownButton &&
                (int)modifs == 0) 
            {
                // With no modifiers and the popup open, Enter and Escape are sent to OnKeyPress as
                // '\r' and '\x1b', and F4 closes the popup with posting.
                if (m.Msg == 256 && //WM_KEYDOWN
                    _droppedDown)   //try to close by pressing
                {
                    if ((int)m.WParam == 13)//Enter
                    {
                        OnKeyPress(new KeyPressEventArgs('\r'));
                        return true;
                    }
                    else if ((int)m.WParam == 27)//Esc
                    {
                        OnKeyPress(new KeyPressEventArgs('\x1b'));
                        return true;
                    }
                    else if ((int)m.WParam == 115)//F4
                    {
                        CloseDropDown();
                        ddc_Redraw();
                        return true;
                    }
                }
                else if (m.Msg == 256 && //WM_KEYDOWN
                    (int)m.WParam == 115 && //KeyDown F4
                    !(NumericInput && HasNumericInputKey(NumericInputKeyFlags.F4)))
                {
                    // With the popup closed, F4 opens it unless numeric input has claimed F4
                    // through NumericInputKeys.
                    SetButtonFlags(DropDownButtonState.DropHot, false);
                    OpenDropDown();
                    ddc_Redraw();
                    return true;
                }
            }
			return base.PreProcessMessage (ref m);
		}

		#endregion

        #region INormeRel
        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override UITypeEditorEditStyle NormeRelGetStyle()
        {
            // The modal button wins: with Modal among the flags the style is Modal even when other
            // buttons are visible. Only an empty flag set gives None, and every other mix counts
            // as DropDown.
            if ((VisibleButtons & DropDownControlButtonFlags.Modal) != 0)
            {
                return UITypeEditorEditStyle.Modal;
            } 
            else if (VisibleButtons == DropDownControlButtonFlags.None)
            {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.DropDown;
        }

        // mask text box defines NormeRelKeyDownFinishEdit to return true when selecting text with shift + left/right, 
        // and C1TextBoxBase defines it to always return false.
        // in case of C1DropDownControl we should return true in case of navigation keys and when combo is closed
        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
        {
            // Escape is kept for the popup only while it is open; when closed it falls through to
            // the base rule.
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    if (DroppedDown)
                        return false;
                    break;
                case Keys.Up:
                case Keys.Down:
                    if (((VisibleButtons & DropDownControlButtonFlags.UpDown) != 0) ||
                        ((VisibleButtons & DropDownControlButtonFlags.DropDown) != 0))
                        return false; // ignore this keys
                    break;
            }
            return base.NormeRelKeyDownFinishEdit(e);
        }
        #endregion INormeRel

        internal override UpdateValidator GetAutomationPropertyValidator(string propName)
        {
            // Only "VisibleButtons" is served by this control's own validator; other names go to
            // the base.
            if (propName == "VisibleButtons")
                return _updateValidator;
            return base.GetAutomationPropertyValidator(propName);
        }

        #region Fields

        /// <summary>
        /// Initial auto-repeat delay in milliseconds, restored by StopTimer.
        /// </summary>
        private const int SPIN_SCROLLING_INTERVAL = 330;
        /// <summary>
        /// Tick count at which OnTimerTicked stops speeding up and stops counting.
        /// </summary>
        private const int SPIN_SCROLLING_UPPER_BOUND = 125;

        /// <summary>
        /// Unique keys under which handlers are stored in the component's Events list, one per
        /// event that uses custom add and remove accessors.
        /// </summary>
        private static readonly object EVENT_UPDOWNBUTTONCLICK = new object();
        private static readonly object EVENT_MODALBUTTONCLICK = new object();
        private static readonly object EVENT_CUSTOMBUTTONCLICK = new object();
        private static readonly object EVENT_DROPDOWNOPENED = new object();
        private static readonly object EVENT_DROPDOWNOPENING = new object();
        private static readonly object EVENT_DROPDOWNCLOSED = new object();
        private static readonly object EVENT_DROPDOWNFORMALIGNCHANGED = new object();
        private static readonly object EVENT_BUTTONCURSORCHANGED = new object();

        private bool _interceptArrowKeys;
        /// <summary>
        /// True when the last left-button press was consumed by a button, so the matching button-up
        /// skips the base too.
        /// </summary>
        private bool _forceMouseDown;
        private string _dropDownFormClassName;
        /// <summary>
        /// The popup currently in use, which may be a form assigned by the caller;
        /// _defaultDropDownForm is the one this control created through CreateForm.
        /// </summary>
        private DropDownForm _dropdownForm;
        private DropDownForm _defaultDropDownForm;
        /// <summary>
        /// True from just after DropDownOpened until CloseDropDownInternal starts closing.
        /// </summary>
        private bool _droppedDown;
        private DropDownFormAlignmentEnum _dropDownAlign;
        private int _gapheight;
        private Cursor _buttonCursor;
        private Cursor _origCursor;
        /// <summary>
        /// Raised only while OnMouseMove swaps in a hover cursor.
        /// </summary>
        private bool _cursorInternal;
        private bool _mouseClickPassThrough;
        private DropDownControlButtonFlags _visibleButtons;
        private UpdateValidator _updateValidator;
        /// <summary>
        /// Bit set of pressed, captured and hot states for all buttons, shared by mouse handling,
        /// the timer and painting.
        /// </summary>
        private DropDownButtonState _buttonFlags;
        /// <summary>
        /// Span covering all strip buttons; the up and down rectangles can lie outside it in the
        /// split alignments.
        /// </summary>
        private Rectangle _rectUpDowns;
        private Rectangle _rectModal;
        private Rectangle _rectCustom;
        private Rectangle _rectDrop;
        private Rectangle _rectUp;
        private Rectangle _rectDown;
        private Rectangle _rectCustomArea;
        private Rectangle _rectImage;
        private int _customAreaWidth;
        private Timer _timer;
        /// <summary>
        /// Set when a pass-through close happened over the drop button and cleared on the next
        /// button-up or WM_CANCELMODE.
        /// </summary>
        private bool _dropDownClosedThroughClick;
        private int _buttonWidth;
        /// <summary>
        /// Number of auto-repeat ticks since the press; StopTimer sets it back to 0.
        /// </summary>
        private int _pressedButtonsCounter;
        private ButtonImages _buttonImages;
        private Image _image;
        private ImageList _imageList;
        private int _imageIndex;
        private string _imageKey;
        private DropDownStyle _style;
        /// <summary>
        /// Editability implied by the style, kept apart from the public _isReadOnly;
        /// ddc_UpdateReadOnly merges the two.
        /// </summary>
        private bool _canEditTextInternal;
        private bool _isReadOnly;
        /// <summary>
        /// True only while ShowDropDown runs, so OnGotFocus does not start AutoOpen from inside it.
        /// </summary>
        private bool _duringGotFocus;
        private UpDownButtonAlignment _upDownButtonAlignment;
        private Padding _imagePadding;
        /// <summary>
        /// Remembers that a theme was applied to the popup, so clearing the theme later resets its
        /// controls once.
        /// </summary>
        private bool _isDropDownContorlsThemed;

        #endregion Fields


        #region INTERNAL_AND_PRIVATE

        /// <summary>
        /// True when a class name other than the "none" sentinel is set.
        /// </summary>
        bool UsedDropDownFormClassName
        {
            get
            {
                return ((DropDownFormClassName != GaldaZoStrings.strNoneText));
            }
        }

        /// <summary>
        /// Builds the popup once, from the explicit class name if one is set or from
        /// DefaultDropDownFormClassName otherwise. The result is stored both as the default form
        /// and as the current form.
        /// </summary>
        void CreateForm()
		{
            string defClassName = DefaultDropDownFormClassName;
            if (UsedDropDownFormClassName)
                defClassName = DropDownFormClassName;
            // A null default class name with no explicit name means no popup is created, and
            // ShowDropDown then does nothing.
            if (defClassName != null)
            {
                _defaultDropDownForm = CreateFormFromType(defClassName);
                _dropdownForm = _defaultDropDownForm;
                _dropdownForm.SetOwnerControl(this);
                // The theme is applied before OnCreateDropDownFrom runs, so overrides get an
                // already themed form.
                ApplyDropDownFormTheme();
                OnCreateDropDownFrom(_dropdownForm);
            }
        }

        /// <summary>
        /// Gets a value indicating the required height to get the control fully visible.
        /// </summary>
		protected internal override int ContentHeight => ddc_ContentHeight;

        /// <summary>
        /// Property changes that affect layout go through here, and recreating the handle runs the
        /// layout again.
        /// </summary>
        void DDC_Changed()
        {
            SafeRecreateHandle();
        }

        /// <summary>
        /// Priority: Disabled over Pressed over Hot over Normal, so a pressed button under the
        /// pointer draws as pressed.
        /// </summary>
        private ButtonColorState GetButtonColorState(DropDownButtonState pressed, DropDownButtonState hot)
        {
            if (!Enabled)
                return ButtonColorState.Disabled;

            if (IsButtonStateSet(pressed))
                return ButtonColorState.Pressed;

            if (IsButtonStateSet(hot))
                return ButtonColorState.Hot;

            return ButtonColorState.Normal;
        }

        /// <summary>
        /// Draws up down buttons
        /// </summary>
        /// <param name="g"></param>
        void DrawUpDownButtons(Graphics g)
        {
            // With a theme active, the theme manager draws every button from the rectangles, and
            // the classic painting below is skipped.
            if (((IDropDownTheme)_themeManager).IsThemed)
            {
                ((IDropDownTheme)_themeManager).DrawControlTextBox(this, g, _rectUp, _rectDown, _rectDrop, _rectModal, _rectCustom);
                return;
            }
            // FixedSingle borders are passed to every painter call so button edges match the
            // control border.
            bool singleBorder = BorderStyle == BorderStyle.FixedSingle;

			if (this.ShowUpDownButtons)
			{
				// Custom spin images are used only when both up and down images exist; otherwise
				// both buttons are drawn as the painter's outset pair.
				if (this._buttonImages.UpImage != null && this._buttonImages.DownImage != null)
				{
                    //Up button borders
					_painter.DrawRect(g, _rectUp, GetButtonColorState(DropDownButtonState.UpPressed, DropDownButtonState.UpHot), singleBorder, "");
					_painter.DrawImageColored(g, this._buttonImages.UpImage, _rectUp, ImageTransparentColor, Enabled, IsButtonStateSet(DropDownButtonState.UpPressed));
                    //Down button borders
                    _painter.DrawRect(g, _rectDown, GetButtonColorState(DropDownButtonState.DownPressed, DropDownButtonState.DownHot), singleBorder, "");
					_painter.DrawImageColored(g, this._buttonImages.DownImage, _rectDown, ImageTransparentColor, Enabled, IsButtonStateSet(DropDownButtonState.DownPressed));
				}
				else
				{
                    _painter.DrawOutset(g, _rectUp, _rectDown, GetButtonColorState(DropDownButtonState.UpPressed, DropDownButtonState.UpHot), GetButtonColorState(DropDownButtonState.DownPressed, DropDownButtonState.DownHot), singleBorder);
				}
			}

			// Draw drop down button
			if (this.ShowDropDownButton)
			{
                // Without a custom drop image, the painter's own arrow button is drawn.
                if (this._buttonImages.DropImage == null)
                    _painter.DrawDroppedDown(g, _rectDrop, GetButtonColorState(DropDownButtonState.DropPressed, DropDownButtonState.DropHot), singleBorder);
                else
                {
                    _painter.DrawRect(g, _rectDrop, GetButtonColorState(DropDownButtonState.DropPressed, DropDownButtonState.DropHot), singleBorder, "");
                    _painter.DrawImageColored(g, this._buttonImages.DropImage, _rectDrop, ImageTransparentColor, Enabled, IsButtonStateSet(DropDownButtonState.DropPressed));
                }
            }

			// Draw modal
			if (this.ShowModalButton)
			{
				if (this._buttonImages.ModalImage == null)
				{
                    // The modal button first tries to draw "..." as text; only when DrawRect
                    // returns false is the embedded dotdotdot.ico resource loaded and drawn, and
                    // it is disposed again after each paint.
                    if (!_painter.DrawRect(g, _rectModal, GetButtonColorState(DropDownButtonState.ModalPressed, DropDownButtonState.ModalHot), singleBorder, "..."))
                    {
                        Icon icon = new Icon(typeof(C1DropDownControl), "dotdotdot.ico");
                        Bitmap bitmap = icon.ToBitmap();            
                        icon.Dispose();
                        _painter.DrawImageColored(g, bitmap, _rectModal, ImageTransparentColor, Enabled, IsButtonStateSet(DropDownButtonState.ModalPressed));
                        bitmap.Dispose();
                    }
				}
				else
				{
					_painter.DrawRect(g, _rectModal, GetButtonColorState(DropDownButtonState.ModalPressed, DropDownButtonState.ModalHot), singleBorder, "");
					_painter.DrawImageColored(g, this._buttonImages.ModalImage, _rectModal, ImageTransparentColor, Enabled, IsButtonStateSet(DropDownButtonState.ModalPressed));
				}
			}

			// Draw custom
			if (this.ShowCustomButton)
			{
				// The custom button always gets its frame; an image is drawn on it only if one is
				// set.
				_painter.DrawRect(g, _rectCustom, GetButtonColorState(DropDownButtonState.CustomPressed, DropDownButtonState.CustomHot), singleBorder, "");
				if (this._buttonImages.CustomImage != null)
					_painter.DrawImageColored(g, this._buttonImages.CustomImage, _rectCustom, ImageTransparentColor, Enabled, IsButtonStateSet(DropDownButtonState.CustomPressed));
			}
		}

		/// <summary>
		/// Draws image inside the control.
		/// </summary>
		/// <param name="g">Graphics to work with.</param>
		/// <param name="bounds">Bounds of the image.</param>
		protected virtual void DrawImage(Graphics g, Rectangle bounds)
		{
			// The image is drawn at its natural size and clipped to bounds, never scaled.
			if (ShowImage)
            {
                Image image = GetImage();
                if (image != null)
				    g.DrawImageUnscaledAndClipped(image, bounds);
			}
		}

        /// <summary>
        /// Draws image inside the control.
        /// </summary>
        /// <param name="g">Graphics to work with.</param>
        /// <param name="bounds">Bounds of the image.</param>
        /// <param name="dc">The dc value.</param>
        [Obsolete("This method is obsolete. Use DrawImage(Graphics g, Rectangle bounds) instead.")]
		protected virtual void DrawImage(Graphics g, nint dc, Rectangle bounds)
		{
			// Forwards to the overload without the device context; dc is ignored.
			DrawImage(g, bounds);
		}

        #region --Drop down
        /// <summary>
        /// True for 300 ms after the popup last changed visibility, with no popup counting as
        /// false. ToggleDropDown and AutoOpen use it so a click that just closed or opened the
        /// popup does not flip it straight back.
        /// </summary>
        internal bool IsDropDownRecentlyOpened
        {
            get
            {
                if (this.DropDownForm == null)
                    return false;

                return System.DateTime.Now < this.DropDownForm.LastVisibleChanged.AddMilliseconds(300);
            }
        }

        /// <summary>
        /// Ends auto-repeat and restores the starting delay and counter, so the next press starts
        /// slow again.
        /// </summary>
        private void StopTimer()
        {
            this._timer.Stop();
            this._timer.Interval = SPIN_SCROLLING_INTERVAL;
            this._pressedButtonsCounter = 0;
        }

        #region Block for buttons

        #region Button state

        internal DropDownButtonState ButtonStateValue => _buttonFlags;

        /// <summary>
        /// True only if every bit in flags is set; HasAnyButtonState below needs just one.
        /// </summary>
        internal bool IsButtonStateSet(DropDownButtonState flags)
        {
            return (_buttonFlags & flags) == flags;
        }

        internal bool HasAnyButtonState(DropDownButtonState flags)
        {
            return (_buttonFlags & flags) != 0;
        }

        /// <summary>
        /// Sets or clears all bits in flags at once, leaving the other bits as they are.
        /// </summary>
        private void SetButtonFlags(DropDownButtonState flags, bool value)
        {
            _buttonFlags = value ? (_buttonFlags | flags) : (_buttonFlags & ~flags);
        }

        #endregion Button state
        #endregion Block for buttons

        /// <summary>
        /// Resolves the class name in this assembly first, then through FindTypeByName, and creates
        /// it with its parameterless public constructor.
        /// </summary>
        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        private DropDownForm CreateFormFromType(string className)
        {
            Type c = Assembly.GetExecutingAssembly().GetType(className, false);
            if (c == null)
                c = FindTypeByName.Find(className);
            // An unknown class name raises ApplicationException with the name in the message.
            if (c == null)
                throw new System.ApplicationException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errClassNotFound, className));
            // CreateInstance with null arguments and invariant culture runs the type's
            // parameterless constructor.
            object createdObject = Activator.CreateInstance(c,
                BindingFlags.Default, 
                null, (object[])null, System.Globalization.CultureInfo.InvariantCulture);
            // A type that is not a DropDownForm raises InvalidCastException naming both types.
            if (createdObject != null && (!typeof(DropDownForm).IsAssignableFrom(createdObject.GetType())))
                throw new System.InvalidCastException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errDllDoubleLoading, createdObject.GetType().FullName, typeof(DropDownForm).FullName));
            return (DropDownForm)createdObject;
        }

        internal void ToggleDropDown()
        {
            // Toggling is ignored within 300 ms of the popup's last visibility change.
            if (IsDropDownRecentlyOpened)
                return;
            // Closing by toggle posts the popup's value only when the popup has the
            // AlwaysPostChanges option.
            if (_droppedDown)
                CloseDropDown((this._dropdownForm.Options & DropDownFormOptionsFlags.AlwaysPostChanges) != 0);
            else
                OpenDropDown();
        }
        /// <summary>
        /// Each tick repeats the click of whichever spin button is still pressed, then shortens the
        /// interval. Example: 330 ms before the first tick, then 100 ms from tick 1, 30 ms from
        /// tick 15 and 10 ms from tick 125.
        /// </summary>
        private void OnTimerTicked(object sender, EventArgs e)
        {
            // A control that became read-only or disabled while the timer runs gets no spins.
            if (ReadOnly || !Enabled)
                return;
            if (IsButtonStateSet(DropDownButtonState.UpPressed))
                OnUpDownButtonClick(new UpDownButtonClickEventArgs(+1, false));
            if (IsButtonStateSet(DropDownButtonState.DownPressed))
                OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
            // Past the upper bound the counter stops, so the interval stays at 10 ms until
            // StopTimer.
            if (_pressedButtonsCounter < SPIN_SCROLLING_UPPER_BOUND)
            {
                _pressedButtonsCounter ++;
                if (_pressedButtonsCounter == 1)
                {
                    this._timer.Interval = 100;
                    return;
                }
                if (_pressedButtonsCounter == 15)
                {
                    this._timer.Interval = 30;
                    return;
                }
                if (_pressedButtonsCounter == SPIN_SCROLLING_UPPER_BOUND)
                    this._timer.Interval = 10;
            }
        }

        /// <summary>
        /// Caret visibility is changed only while focused, because the caret belongs to the focused
        /// window; OnGotFocus calls this again to apply the state.
        /// </summary>
        private void ddc_UpdateCaret()
        {
            if (this.Focused)
            {
                if (!_canEditTextInternal)
                    C1.Util.Win.Win32.HideCaret(Handle);
                else
                    C1.Util.Win.Win32.ShowCaret(Handle);
            }
        }

        /// <summary>
        /// True only if every bit of k is set in NumericInputKeys.
        /// </summary>
        internal bool HasNumericInputKey(NumericInputKeyFlags k)
        {
            return ((NumericInputKeys & k) == k);
        }

        /// <summary>
        /// Returns the current rectangle of a button, as used by mouse hit tests, or
        /// Rectangle.Empty for an unknown button type.
        /// </summary>
        internal Rectangle GetButtonRectangle(ButtonTypes button)
        {
            switch (button)
            {
                case ButtonTypes.UpButton:
                    return _rectUp;
                case ButtonTypes.DownButton:
                    return _rectDown;
                case ButtonTypes.ComboButton:
                    return _rectDrop;
                case ButtonTypes.ModalButton:
                    return _rectModal;
                case ButtonTypes.CustomButton:
                    return _rectCustom;
                default:
                    return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Created on first access through UiaPeer and destroyed in Dispose.
        /// </summary>
        private UiaDropDownControl _uiaElement;
        internal UiaDropDownControl UiaPeer
        {
            get
            {
                if (_uiaElement == null)
                {
                    _uiaElement = new UiaDropDownControl(this);
                }
                // Each access asks the peer to refresh its children, so the automation tree
                // follows button visibility changes.
                _uiaElement.CheckIfChildrenChanged();
                return _uiaElement;
            }
        }
        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override IRawElementProviderSimple UiaElement => UiaPeer;

        /// <inheritdoc />
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            // Returns null; UI Automation is served through UiaElement from WM_GETOBJECT in
            // WndProc.
            return null;
        }

        /// <inheritdoc />
        protected internal override string DefaultThemeRootPath
		{
			get
			{
				return "GaldaZo\\C1DropDownControl\\";
			}
		}

		/// <summary>
		/// Themes the popup only if it asks for it. With a theme proxy the theme is applied to its
		/// whole control tree; when the proxy is gone after earlier theming, the popup is reset
		/// once.
		/// </summary>
		internal virtual void ApplyDropDownFormTheme()
		{
			if (this.DropDownForm != null && this.DropDownForm.ShouldApplyTheme)
			{
				if (((IThemeAware)this).ThemeProxy != null)
				{
					_isDropDownContorlsThemed = true;
                    string formName = DropDownForm.GetType().FullName;

					// The three named calendar and calculator popup types are left out of tree
					// theming and of the reset below.
					if (formName != "C1.Win.GaldaZo.DropDownCalendar" && formName != "C1.Win.GaldaZo.DropDownCalculator" && formName != "C1.Win.Calendar.DropDownCalendar")
						((IThemeAware)this).ThemeProxy.ApplyThemeToControlTree(DropDownForm);
				}
				else if (_isDropDownContorlsThemed)
				{
					// The flag is cleared before resetting, so later calls without a theme skip
					// the reset.
					_isDropDownContorlsThemed = false;
					string formName = DropDownForm.GetType().FullName;

					if (formName != "C1.Win.GaldaZo.DropDownCalendar" && formName != "C1.Win.GaldaZo.DropDownCalculator" && formName != "C1.Win.Calendar.DropDownCalendar")
						ApplyThemeToDropDownForm();
				}
			}
		}

		internal virtual void ApplyThemeToDropDownForm()
		{
			this.ResetThemeManagerHelper(this.DropDownForm);
		}

		/// <summary>
		/// Walks the control tree depth first. Each control is told the theme changed through
		/// IC1ThemeControl or a public ThemeChanged(object) method found by reflection, otherwise
		/// its font and colors are reset.
		/// </summary>
		private void ResetThemeManagerHelper(Control ctrl)
		{
			if (ctrl != null)
			{
                if (ctrl is C1.Win.C1Themes.Shared.IC1ThemeControl themeControl)
                    themeControl.ThemeChanged(null);
                else
                {
                    // The reflective lookup matches only a public instance method named
                    // ThemeChanged with exactly one object parameter.
                    System.Reflection.MethodInfo theMethod = ctrl.GetType().GetMethod("ThemeChanged", new Type[] { typeof(object) });
                    if (theMethod != null)
						theMethod.Invoke(ctrl, new object[] { null });
					else
					{
						ctrl.ResetFont();
						ctrl.ResetForeColor();
						ctrl.ResetBackColor();
					}
				}
                // Child controls are reset after their parent, for every level of the tree.
                foreach (Control control in ctrl.Controls)
					this.ResetThemeManagerHelper(control);
			}
		}

        /// <summary>
        /// Theme values are first reset to system defaults, so dropping a custom theme does not
        /// keep old colors.
        /// </summary>
        internal override void OnThemeChanged(object theme, ThemeHelper themeInfo, VisualStyle vs)
        {
            BorderCorners = 0;
            BorderColor = SystemColors.ActiveBorder;
            BackColor = Color.Empty;

            // Custom visual styles read corners and colors from the theme under RootPath plus
            // "DropDown", with the same defaults as fallbacks.
            if (theme != null && vs == VisualStyle.Custom)
            {
                ThemeProxy wrapper = new ThemeProxy(theme);
                BorderCorners = StyleSerializer.GetCorners(wrapper, RootPath + @"DropDown\Corners\");
                BorderColor = wrapper.GetColor(RootPath + @"DropDown\BorderColor", SystemColors.ActiveBorder);
                BackColor = wrapper.GetColor(RootPath + @"DropDown\BackColor", Color.Empty);
            }

            // The popup is themed before the base applies the theme to this control, and the
            // control is repainted last.
            ApplyDropDownFormTheme();

            base.OnThemeChanged(theme, themeInfo, vs);

            Invalidate();
        }

        #endregion --Drop down

        #endregion INTERNAL_AND_PRIVATE
    }
}
