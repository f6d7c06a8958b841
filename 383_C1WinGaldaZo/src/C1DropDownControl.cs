namespace C1.Win.GaldaZo {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Design;

	using C1.Util.Licensing;
	using System.Reflection;
	using C1.Util.Win;
	using C1.Util.Localization;
	using System.Security.Permissions;
	using System.Globalization;
	using C1.Util;
	using System.Runtime.Versioning;
	using C1.Win.GaldaZo.Localization;
	using C1.Win.GaldaZo.Design;
	using System.ComponentModel.Design.Serialization;
  using System.Drawing.Imaging;
  using C1.Win.C1Themes.Shared;

  /// <summary>
  /// Provides customizable dropdown with spin button functionality.
  /// </summary>
  [ToolboxItem(true)]
  [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
  [ToolboxBitmap(typeof(C1DropDownControl), "C1DropDownControl.png")]
  [C1Description("C1DropDownControl", "Provides customizable dropdown with spin button functionality.")]
  [Designer(typeof(C1TextBoxDesigner))]
  public class C1DropDownControl : C1TextBox {

		#region Private fields

		const int _timerInitialInterval = 330;

		const int _speedUpTickNumber1 = 1;
		const int _intervalAfterSpeedUp1 = 100;

		const int _speedUpTickNumber2 = 15;
		const int _intervalAfterSpeedUp2 = 30;

		const int _speedUpTickNumber3 = 125;
		const int _intervalAfterSpeedUp3 = 10;

		const int _dropDownSafeTimeBuffer = 300;


		bool _skipNextMouseUp;

		private Cursor _buttonCursor = Cursors.Arrow;
		private Cursor _clientCursor = Cursors.IBeam;
		private string _dropDownFormClassName;
		private DropDownForm _dropDownForm;
		private DropDownForm _defaultDropDownForm;
		private bool _droppedDown;
		private DropDownFormAlignmentEnum _dropDownFormAlign = DropDownFormAlignmentEnum.Default;
		private bool _internalCursorChange;
		private DropDownControlButtonFlags _visibleButtons =
			DropDownControlButtonFlags.UpDown | DropDownControlButtonFlags.DropDown;
		private bool _mouseClickPassThrough = false;
		private IFlagsUpdateValidator _uvVisibleButtons;
		private ButtonStateFlags _buttonStates;

		private Rectangle _buttonsPlace, _modalButtonPlace, _customButtonPlace;
		private Rectangle _comboButtonPlace, _upButtonPlace, _downButtonPlace;
		private Rectangle _customAreaPlace, _imagePlace;
		private int _customAreaWidth;
		private Timer _upDownTimer;
		private bool _interceptArrowKeys = true;
		private bool _comboButtonFrozen;
		int _buttonWidth;                       // Store buttons width
		private int _tickCount;
		private ButtonImages _buttonImages;

		private int _imageIndex = -1;
		private string _imageKey = "";

		private Image _image;
		private ImageList _imageList;
    /// <summary>
    /// Gets or sets the color to treat as transparent in a image.
    /// </summary>
    [DefaultValue(typeof(Color), "")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [C1Description("C1DropDownControl.ImageTransparentColor", "Gets or sets the color to treat as transparent in a image.")]
    public Color ImageTransparentColor { get; set; } = Color.Empty;

		private DropDownStyle _dropDownStyle = DropDownStyle.Default;

		private bool _readOnly;
		private bool _canEditText = true;

		private bool _openingDropDown;
		private UpDownButtonAlignment _UpDownButtonAlignment = UpDownButtonAlignment.Default;
		private Padding _imagePadding;
		private bool _themedApplied;
		private DateTime _dropDownClosed = DateTime.MinValue;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DropDownControl"/> class.
		/// </summary>
		public C1DropDownControl() {
			Init();
		}

		/// <summary>
		/// Constructor used for design-time support. Please do not use it. It 
		/// is used for refactoring reasons and could be removed in next versions.
		/// </summary>
		/// <param name="runtimeKey">Component runtime key.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DropDownControl(string runtimeKey) : base(Assembly.GetCallingAssembly(), runtimeKey) {
			Init();
		}

		private void Init() {

			// Initialize flag validators
			_uvVisibleButtons = FlagsConverter.NewUpdateValidator(this, "VisibleButtons");

			// Prepare timer
			_upDownTimer = new Timer();
			_upDownTimer.Interval = _timerInitialInterval;
			_upDownTimer.Tick += new EventHandler(this.UpDownTimer_Elapsed);

			// Initialize places for buttons
			_buttonsPlace =
				_comboButtonPlace =
				_upButtonPlace = _downButtonPlace =
				_modalButtonPlace = _customButtonPlace = Rectangle.Empty;


			_dropDownFormClassName = GaldaZoStrings.strNoneText;
			if (DropDownFormCreationTime == CreationTime.Default) {
				_createDropDownForm();
			}

			_buttonImages = new ButtonImages(this);
			AutoOpen = false;
		}
		#endregion

		#region Disposal
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1.Win.GaldaZo.C1DropDownControl"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">If True ,releases both managed and unmanaged resources; false releases only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// Each dropdown form is detached from its owner and parent before disposal, so no form
			// keeps a reference back to this control.
			if (disposing) {
				Parent = null;

				if (_defaultDropDownForm != null) {
					_defaultDropDownForm.SetOwnerControl(null);
					_defaultDropDownForm.Owner = null;
					_defaultDropDownForm.Parent = null;
					_defaultDropDownForm.Dispose();
					_defaultDropDownForm = null;
				}

				if (_dropDownForm != null) {
					_dropDownForm.SetOwnerControl(null);
					_dropDownForm.Owner = null;
					_dropDownForm.Parent = null;
					_dropDownForm.Dispose();
					_dropDownForm = null;
				}

				if (_upDownTimer != null) {
					_upDownTimer.Stop();
					_upDownTimer.Tick -= new EventHandler(UpDownTimer_Elapsed);
					_upDownTimer.Dispose();
					_upDownTimer = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Indicates whether to open the combo box when the control receives the focus.
		/// </summary>
		[
		DefaultValue(false)
		, C1Description("C1DropDownControl.AutoOpen", "Indicates whether to open the combo box when the control receives the focus.")
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool AutoOpen {
			get;
			set;
		}

		/// <summary>
		/// Derived classes express their phase when they create a drop down form.
		/// </summary>
		protected virtual CreationTime DropDownFormCreationTime { 
			get { 
				return CreationTime.Default; 
			} 
		}

		/// <summary>
		/// Gets area for image
		/// </summary>
		protected Rectangle ImagePlace {
			get { 
				return _imagePlace; 
			}
		}

		/// <summary>
		/// Indicates whether the DropDownControl can be changed by the user or can be changed programmatically only.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly {
			get { 
				return _readOnly; 
			}
			set {
				if (value != _readOnly) {
					_readOnly = value;
					SetBaseReadOnly();
				}
			}
		}



		/// <summary>
		/// Gets or sets a value specifying the style of the drop-down control.
		/// </summary>
		[
		C1Category("Behavior")
		, C1Description("C1DropDownControl.DropDownStyle", "Gets or sets a value specifying the style of the combo box.")
		, DefaultValue(DropDownStyle.Default)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public DropDownStyle DropDownStyle {
			get {
				return _dropDownStyle;
			}
			set {
				if (_dropDownStyle != value) {

					_dropDownStyle = value;
					switch (value) {
						case DropDownStyle.Default:
							this.Cursor = Cursors.IBeam;
							this.InitialSelection = InitialSelectionEnum.SelectAll;
							this.CanEditTextInternal = true;
							break;
						default:
							this.InitialSelection = InitialSelectionEnum.CaretAtStart;
							this.Cursor = Cursors.Arrow;
							this.CanEditTextInternal = false;
							break;
					} // switch (value)

					SetBaseReadOnly();
					OnDropDownStyleChanged();
				}
			}
		}

		/// <summary>
		/// Gets default initial selection for the current drop down control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override InitialSelectionEnum DefaultInitialSelection {
			get {
				switch (this.DropDownStyle) {
					case DropDownStyle.Default:
						return InitialSelectionEnum.SelectAll;
					default:
						return InitialSelectionEnum.CaretAtStart;
				} // switch
			}
		}

		/// <summary>
		/// Called after the value of the <see cref="DropDownStyle"/> property has changed.
		/// </summary>
		protected virtual void OnDropDownStyleChanged() {
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can edit text in the edit box.
		/// </summary>
		/// <remarks>
		/// CanEditText property is obsolete, use DropDownStyle property instead.
		/// It will be remove in next versions. Do not write code that depends on this property.
		/// </remarks>
		[Obsolete("Use DropDownStyle= DropDownStyle.DropDownList.", false)]
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		, DefaultValue(true)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool CanEditText {
			get {
				return this.CanEditTextInternal;
			}
			set {
				this.CanEditTextInternal = value;
			}
		}

		internal bool CanEditTextInternal {
			get {
				return this._canEditText;
			}
			set {
				if (this._canEditText != value) {
					this._canEditText = value;
					HideShowCaret();
				}
			}
		}

		private void SetBaseReadOnly() {
			// The text box is read-only when ReadOnly is set or when text editing is off, as in
			// DropDownList style.
			bool userReadOnly = ReadOnly || !CanEditTextInternal;
			if (base.ReadOnly != userReadOnly) {
				base.ReadOnly = userReadOnly;
			}
			this.HideShowCaret();
		}



		/// <summary>
		/// 
		///     Specifies button image
		/// 
		/// </summary>
		[
		C1Category("Appearance")
		, C1Description("C1DropDownControl.Image", "Specifies the button image.")
		, RefreshProperties(RefreshProperties.All)
		, DefaultValue(null)
		, Bindable(true)
		, Localizable(true)
		]
		public Image Image {
			get {
				return _image;
			}
			set {
				if (_image != value) {	// Image has changed
					Size old = Size.Empty;
					if (_image != null) {
						old = _image.Size;
					}
					_image = value;
					Size value_sz = Size.Empty;
					// Setting an Image clears ImageList and its index and key, because an explicit
					// image takes priority in GetImage. The new image size then differs from the
					// empty old size, so the layout is updated.
					if (value != null && _imageList != null) {
						_imageIndex = -1;
						_imageKey = "";
						_imageList = null;
					}
					if (_image != null) {
						value_sz = _image.Size;
					}
					if (old != value_sz) {
						OnImageSizeChanged();
					} else {
						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// 
		///     Specifies the index of the button image in ImageList
		/// 
		/// </summary>
		[
		TypeConverter(typeof(ImageIndexConverter))
		, Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))
		, C1Description("C1DropDownControl.ImageIndex", "Specifies the index of the button image in the ImageList.")
		, C1Category("Appearance")
		, DefaultValue(-1)
		, RelatedImageList("ImageList")
		, RefreshProperties(RefreshProperties.Repaint)
		, Localizable(true)
		]
		public int ImageIndex {
			get {
				return _imageIndex;
			}
			set {
				if (_imageIndex != value) {
					_imageIndex = value;
					// Index and key exclude each other. Setting one clears the other, and GetImage
					// checks the key first.
					if (_imageIndex != -1) {
						_imageKey = "";
					}
					UpdateStyles();
				}
			}
		}

		/// <summary>
		/// Specifies the key of the button image in ImageList
		/// </summary>
		[
		TypeConverter(typeof(ImageKeyConverter))
		, Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))
		, C1Description("C1DropDownControl.ImageKey", "Specifies the key of the button image in the ImageList.")
		, C1Category("Appearance")
		, DefaultValue("")
		, RelatedImageList("ImageList")
		, RefreshProperties(RefreshProperties.Repaint)
		, Localizable(true)
		]
		public string ImageKey {
			get {
				return _imageKey;
			}
			set {
				if (string.Compare(_imageKey, value, false) != 0) {
					_imageKey = value;
					if (!string.IsNullOrEmpty(_imageKey))
						_imageIndex = -1;
					UpdateStyles();
				}
			}
		}

		/// <summary>
		/// 
		///     Specifies ImageList to get the images to display
		///     in button.
		/// 
		/// </summary>
		[
		C1Category("Appearance")
		, C1Description("C1DropDownControl.DropDownImageList", "Specifies the ImageList to get the images to display in the drop down items.")
		, DefaultValue(null)
		, RefreshProperties(RefreshProperties.All)
		]
		public ImageList ImageList {
			get {
				return _imageList;
			}
			set {
				if (_imageList != value) {
					_imageList = value;
					if (value != null && _image != null) {
						_image = null;	// Reset Image
					}
					OnImageSizeChanged();
				}
			}
		}

		/// <summary>
		///     Specifies the image padding
		/// </summary>
		[
		C1Description("C1DropDownControl.ImagePadding", "Specifies the image padding.")
		, C1Category("Appearance")
		, RefreshProperties(RefreshProperties.All)
		]
		public Padding ImagePadding {
			get { 
				return _imagePadding; 
			}
			set {
				_imagePadding = value;
				OnImageSizeChanged();
			}
		}

		private int FontImageHeight {
			get {
				if (this.ImageHeight == 0) {
					return FontHeight;
				} else {
					return Math.Max(FontHeight, ImageHeight + _imagePadding.Vertical);
				}
			}
		}

		private int ImageHeight {
			get {
				if (_imageList != null) {
					return _imageList.ImageSize.Height;
				} else if (_image != null) {
					return _image.Height;
				} else {
					return 0;
				}
			}
		}


		/// <summary>
		/// Specifies whether buttons are visible.
		/// </summary>
		[
		C1Category("Behavior")
		, C1Description("C1DropDownControl.VisibleButtons", "Specifies which buttons are visible.")
		, DefaultValue(DropDownControlButtonFlags.UpDown | DropDownControlButtonFlags.DropDown)
		, Localizable(true)
		]
		public virtual DropDownControlButtonFlags VisibleButtons {
			get {
				return _visibleButtons;
			}
			set {
				if (_uvVisibleButtons.NeedsUpdate(_visibleButtons, value)) {
					_visibleButtons = value;
					UpdateStyles();
				}
			}
		}

		/// <summary>
		/// Indicates whether DropDown button is visible.
		/// </summary>
		/// <seealso cref="VisibleButtons"/>
		[
		Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool ShowDropDownButton {
			get {
				return (VisibleButtons & DropDownControlButtonFlags.DropDown) == DropDownControlButtonFlags.DropDown;
			}
			set {
				VisibleButtons = (DropDownControlButtonFlags)(value
					? (int)VisibleButtons | (int)(DropDownControlButtonFlags.DropDown)
					: (int)VisibleButtons & ~(int)(DropDownControlButtonFlags.DropDown));
			}
		}

		/// <summary>
		/// Indicates whether UpDown buttons are visible.
		/// </summary>
		/// <seealso cref="VisibleButtons"/>
		[
		Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool ShowUpDownButtons {
			get {
				return (VisibleButtons & DropDownControlButtonFlags.UpDown) == DropDownControlButtonFlags.UpDown;
			}
			set {
				VisibleButtons = (DropDownControlButtonFlags)(value
					? (int)VisibleButtons | (int)(DropDownControlButtonFlags.UpDown)
					: (int)VisibleButtons & ~(int)(DropDownControlButtonFlags.UpDown));
			}
		}

		/// <summary>
		/// Indicates whether modal button is visible.
		/// </summary>
		/// <seealso cref="VisibleButtons"/>
		[
		Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool ShowModalButton {
			get {
				return (VisibleButtons & DropDownControlButtonFlags.Modal) == DropDownControlButtonFlags.Modal;
			}
			set {
				VisibleButtons = (DropDownControlButtonFlags)(value
					? (int)VisibleButtons | (int)(DropDownControlButtonFlags.Modal)
					: (int)VisibleButtons & ~(int)(DropDownControlButtonFlags.Modal));
			}
		}

		/// <summary>
		/// Indicates whether custom button is visible.
		/// </summary>
		/// <seealso cref="VisibleButtons"/>
		[
		Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool ShowCustomButton {
			get {
				return (VisibleButtons & DropDownControlButtonFlags.Custom) == DropDownControlButtonFlags.Custom;
			}
			set {
				VisibleButtons = (DropDownControlButtonFlags)(value
					? (int)VisibleButtons | (int)(DropDownControlButtonFlags.Custom)
					: (int)VisibleButtons & ~(int)(DropDownControlButtonFlags.Custom));
			}
		}

		/// <summary>
		/// Determines if the up/down buttons intercept and handle Up and Down arrow keys.
		/// </summary>
		[
		C1Description("C1DropDownControl.InterceptArrowKeys", "Determines if the up/down buttons intercept and handle Up and Down arrow keys.")
		, C1Category("Behavior")
		, DefaultValue(true)
		]
		public bool InterceptArrowKeys {
			get {
				return _interceptArrowKeys;
			}
			set {
				_interceptArrowKeys = value;
			}
		}

		/// <summary>
		/// Specifies class name of a Form serving as the dropdown window.
		/// </summary>
		[
		C1Category("DropDown")
		, C1Description("C1DropDownControl.DropDownFormClassName", "Specifies the class name of a Form serving as the dropdown window.")
		, TypeConverter(typeof(DropDownFormClassNameConverter))
		, RefreshProperties(RefreshProperties.All)
		]
		public virtual string DropDownFormClassName {
			get {
				return _dropDownFormClassName;
			}
			set {
				// Null and empty are both stored as the "none" marker. That marker selects the
				// default dropdown form again.
				if (value == null || value.Length == 0) {
					value = GaldaZoStrings.strNoneText;
				}
				if (_dropDownFormClassName != value) { // Drop down form class name changed
					if ((string)value == GaldaZoStrings.strNoneText) {
						this.DropDownForm = this._defaultDropDownForm;
					} else {

						// Check if Form name can be assigned previously
						this.ValidateDropDownFormClassName(value);

						// In design mode, or when a subclass creates its form on first open, only
						// the name is stored. The form is created later.
						if (!this.DesignMode && this.DropDownFormCreationTime == CreationTime.Default) {
							this.DropDownForm = this.CreateDropDownForm(value);
						} else {
							this.DropDownForm = null;
						}
					} // if ((string)value == GaldaZoStrings.strNoneText)
					// Stored after the DropDownForm setter has run, because that setter resets the
					// class name to "none".
					_dropDownFormClassName = value;
				}
			}
		}

		/// <summary>
		///     Determines whether to serialize DropDownFormClassName property.
		/// </summary>
		protected bool ShouldSerializeDropDownFormClassName() {
			return this._dropDownFormClassName != GaldaZoStrings.strNoneText;
		}

		/// <summary>
		///     Resets the DropDownFormClassName property to default value.
		/// </summary>
		protected void ResetDropDownFormClassName() {
			this.DropDownFormClassName = GaldaZoStrings.strNoneText;
		}

		internal virtual void ValidateDropDownFormClassName(string value) {
		}

		internal virtual void ValidateDropDownForm(object value) {
		}

		/// <summary>
		/// Gets or sets a dropdown form.
		/// </summary>
		/// <remarks>
		/// <p>NOTE: set <b>DropDownForm</b> to the <b>null</b> if you want 
		/// to replace standard dropdown window with any other.</p>
		/// <p>use <see cref="DropDownFormClassName"/> property if you want 
		/// to replace standard dropdown window with C1CalendarDropDown or 
		/// with C1CalculatorDropDown supplied with component.</p>
		/// </remarks>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual DropDownForm DropDownForm {
			get {
				return this._dropDownForm;
			}
			set {
				// Detaches the current form from this control before the new one is attached.
				if (this._dropDownForm != null) {
					this.ValidateDropDownForm(value);
					// A form belongs to one owner at a time. If another control still points at
					// it, that control's reference is cleared.
					if (this._dropDownForm.OwnerControl != null && this._dropDownForm.OwnerControl != this) {
						this._dropDownForm.OwnerControl._dropDownForm = null;
					}
					this._dropDownForm.SetOwnerControl(null);
					this._dropDownForm = null;
				}

				// Assigning a form directly drops any class name, so the class name and the form
				// cannot disagree.
				this._dropDownFormClassName = GaldaZoStrings.strNoneText;

				this._dropDownForm = value;

				// Add the DropDownForm again
				if (this._dropDownForm != null) {
					// Taking a form that another control currently owns removes it from that
					// control first.
					if (this._dropDownForm.OwnerControl != null && this._dropDownForm.OwnerControl != this) {
						this._dropDownForm.OwnerControl._dropDownForm = null;
					}
					this._dropDownForm.SetOwnerControl(this);
				}
			}
		}

		/// <summary>
		/// Gets the drop down form class name to use when the user doesn't use the <see cref="DropDownFormClassName"/> property. 
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		protected virtual string DefaultDropDownFormClassName {
			get {
				return null;
			}
		}

		/// <summary>
		/// Drop down form created by DefaultDropDownFormClassName.
		/// </summary>
		/// <remarks>
		/// Use this property to customize default drop down form.
		/// </remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		protected DropDownForm DefaultDropDownForm {
			get {
				return this._defaultDropDownForm;
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		protected override Size DefaultSize {
			get {
				return new Size(200, PreferredHeightInternal);
			}
		}

		/// <summary>
		/// Determines whether dropdown form is opened.
		/// </summary>
		[Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool DroppedDown {
			get {
				return this._droppedDown;
			}
		}

		/// <summary>
		/// Width of each visible button.
		/// </summary>
		/// <remarks>
		/// Set to zero to use the default value.
		/// </remarks>
		[
		C1Category("DropDown")
		, C1Description("C1DropDownControl.ButtonWidth", "Width of each visible button.")
		, DefaultValue(0)
		, Localizable(true)
		]
		public int ButtonWidth {
			get {
				return _buttonWidth;
			}
			set {
				// The width must be from 0 up to less than the control width. Values outside that
				// range are silently ignored.
				if (value != _buttonWidth && value >= 0 && value < Width) {
					_buttonWidth = value;
					SafeRecreateHandle();
				}
			}
		}

		private int _gapHeight = 2;
		/// <summary>
		/// Distance in pixels between the control edge and the dropdown.
		/// </summary>
		[
		C1Category("DropDown")
		, C1Description("C1DropDownControl.GapHeight", "Distance in pixels between the control edge and the dropdown.")
		, DefaultValue(2)
		, Localizable(true)
		]
		public int GapHeight {
			get { return _gapHeight; }
			set {
				_gapHeight = value;

				if (_dropDownForm != null && !DesignMode && _dropDownForm.Visible) {
					_dropDownForm.UpdateDropDownLocation(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the mouse click event is consumed or passed through after closing the dropdown.
		/// </summary>
		[
		C1Category("DropDown")
		, C1Description("C1DropDownControl.MouseClickPassThrough", "Gets or sets whether the mouse click event is consumed or passed through after closing the dropdown.")
		, DefaultValue(false)
		]
		public bool MouseClickPassThrough {
			get { return _mouseClickPassThrough; }
			set {
				_mouseClickPassThrough = value;
			}
		}

		/// <summary>
		/// Alignment of dropdown form relative to the control.
		/// </summary>
		[
		C1Category("DropDown")
		, C1Description("C1DropDownControl.DropDownFormAlign", "Alignment of the dropdown form relative to the control.")
		, DefaultValue(DropDownFormAlignmentEnum.Default)
		, Localizable(true)
		]
		public DropDownFormAlignmentEnum DropDownFormAlign {
			get {
				return _dropDownFormAlign;
			}
			set {
				if (_dropDownFormAlign != value) {
					_dropDownFormAlign = value;
					OnDropDownFormAlignChanged(EventArgs.Empty);
					OnDropDownAlignChanged(EventArgs.Empty);

					if (!DesignMode && _dropDownForm != null && _dropDownForm.Visible) {
						_dropDownForm.UpdateDropDownLocation(false);
					}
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
		public Cursor ButtonCursor {
			get {
				return this._buttonCursor;
			}
			set {
				this._buttonCursor = value != null ? value : Cursors.Arrow;
				OnButtonCursorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether to serialize ButtonCursorProperty.
		/// </summary>
		protected bool ShouldSerializeButtonCursor() {
			return !this._buttonCursor.Equals(Cursors.Arrow);
		}

		/// <summary>
		/// Resets the ButtonCursor property to default value.
		/// </summary>
		protected void ResetButtonCursor() {
			this.ButtonCursor = Cursors.Arrow;
		}

		/// <summary>
		/// Gets or sets the button Images.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonImages ButtonImages {
			get {
				return this._buttonImages;
			}
			set {
				this._buttonImages = value;
				this.SendNcPaint();
			}
		}

		/// <summary>
		/// Determines whether to serialize ButtonImages property.
		/// </summary>
		protected bool ShouldSerializeButtonImages() {
			return this._buttonImages.HasImage();
		}

		/// <summary>
		/// Resets the ButtonImages property to default value.
		/// </summary>
		protected void ResetButtonImages() {
			this._buttonImages.Reset();
			this.SendNcPaint();
		}
		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		public override Cursor Cursor {
			get {
				return base.Cursor;
			}
			set {
				base.Cursor = value;

				if (!_internalCursorChange) {
					this._clientCursor = value != null ? value : Cursors.IBeam;
				}
			}
		}

		/// <summary>
		/// Gets or sets the position of the popup control relatve to the control button
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HorizontalAlignment DropDownAlign {
			get {
				DropDownFormAlignmentEnum align = DropDownFormAlign;

				// Consider DropDown's alignment only if the control's
				// alignment is Default.
				if (align == DropDownFormAlignmentEnum.Default && _dropDownForm != null) {
					align = _dropDownForm.DropDownAlign;
				}
				switch (align) {
					case DropDownFormAlignmentEnum.Center:
						return HorizontalAlignment.Center;
					case DropDownFormAlignmentEnum.Right:
						return HorizontalAlignment.Right;
					default:
						return HorizontalAlignment.Left;
				}
			}
			set {
				switch (value) {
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
		///     Gets area for custom text and icons (Located to left of control). Can be overriden.
		/// </summary>
		protected Rectangle CustomAreaPlace {
			get { 
				return _customAreaPlace; 
			}
		}

		/// <summary>
		///     Gets or sets width of custom area
		/// </summary>
		protected int CustomAreaWidth { 
			get { 
				return _customAreaWidth; 
			} 
			set { 
				_customAreaWidth = value; 
			} 
		}


		/// <summary>
		///     Specifies the alignment of the spin button.
		/// </summary>
		[
		C1Category("Appearance")
		, C1Description("C1DropDownControl.UpDownButtonAlignment", "Gets or sets the alignment of the spin button.")
		, DefaultValue(UpDownButtonAlignment.Default)
		]
		public UpDownButtonAlignment UpDownButtonAlignment {
			get {
				return _UpDownButtonAlignment;
			}
			set {
				if (_UpDownButtonAlignment != value) {
					_UpDownButtonAlignment = value;
					UpdateStyles();
				}
			}
		}

		/// <summary>
		/// 
		///     Gets or sets the lines of text in a multiline text box control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string[] Lines {
			get {
				return base.Lines;
			}
			set {
				base.Lines = value;
			}
		}

		/// <summary>
		/// 
		///     Specifies which scroll bars should appear on the control.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ScrollBars ScrollBars {
			get {
				return base.ScrollBars;
			}
			set {
				base.ScrollBars = value;
			}
		}

		/// <summary>
		/// 
		///     Determines whether user can enter <ENTER> into control.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool AcceptsReturn {
			get {
				return base.AcceptsReturn;
			}
			set {
				base.AcceptsReturn = value;
			}
		}

		/// <summary>
		/// 
		///     Determines whether multiple lines of text can be entered in the text box.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Multiline {
			get {
				return base.Multiline;
			}
			set {
			}
		}

		/// <summary>
		/// 
		///     Specifies whether text wraps at the end of the line.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool WordWrap {
			get {
				return base.WordWrap;
			}
			set {
				base.WordWrap = value;
			}
		}

		/// <summary>
		///     Sets the proposed value of the editable data object. This method is called when showing the dropdown form and when it is closed.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <remarks>
		///     <para>This calls the <see cref="C1TextBox.SetProposedValue(object)"/> method if the control is in editing mode.</para>
		///     <para>Otherwise, the value is assigned to the Value property only if the control
		///     doesn't allow text editing directly in the edit area. This happens when control's DropDownStyle property
		///     equals <see cref="C1.Win.GaldaZo.DropDownStyle.DropDownList"/></para>
		/// </remarks>
		public override void SetProposedValue(object value) {
			if (!this.EditMode) {
				if (this.DropDownStyle == DropDownStyle.DropDownList) {
					this.Value = value;
				}
			} else {
				base.SetProposedValue(value);
			}
		}

		internal void OpenDropDown(bool setValue) {
			// Guards OnGotFocus against calling OpenDropDown again, because the Focus call below
			// would otherwise re-enter through AutoOpen.
			this._openingDropDown = true;
			if (this._dropDownForm == null && this.DropDownFormCreationTime == CreationTime.OnFirstCall) {
				this._createDropDownForm();
			}
			if (!_droppedDown && !ReadOnly && this._dropDownForm != null) {

				if (this.CanFocus && !this.Focused) {
					this.Focus();
				}

				CancelEventArgs cea = new CancelEventArgs();
				this.OnBeforeDropDownOpen(cea);
				if (!cea.Cancel) {
					if (setValue) {
						object v;

						// Parsing uses a copy of ErrorInfo, so a failed parse here does not change
						// the control's own error state. The text is passed to the popup only when
						// it parses as valid.
						ErrorInfo info = this.ErrorInfo.Clone();
						if (this.ParseContent(out v, info) == ErrorReasonEnum.NoErrors) {
							this.SetProposedValue(v);
						}
					}

					Form f = this.FindForm();
					_dropDownForm.Owner = f;

					if (f is DropDownForm) {
						DropDownForm dpform = (DropDownForm)f;
						dpform._subformOwnerControl = this;
						this._dropDownForm._parentDropDownForm = dpform;

						// Special case when dropDownForm needs to be topmost
						dpform.DetachMessageFilter();
						dpform._freeze = true;
						_dropDownForm.TopMost = true;
						try {
							_dropDownForm.ShowPopup(null, false);
						} finally { 
							dpform._freeze = false;
						}
					} else {
						// The popup takes its TopMost setting from the owner form, so it is not
						// hidden behind a topmost owner.
						bool topMost = false;
						if (f != null) {
							topMost = f.TopMost;
						}

						_dropDownForm.SetOwnerControl(this);

						_dropDownForm.ShowPopup(f, topMost);
					}
					// DroppedDown becomes true only after DropDownOpened has been raised. If
					// BeforeDropDownOpen cancels, nothing is shown and the flag stays false.
					this.OnDropDownOpened(EventArgs.Empty);
					this._droppedDown = true;
				}
			}
			this._openingDropDown = false;
		} //C1DropDownControl.OpenDropDown(bool)

		/// <summary>
		/// Opens DropDown form.
		/// </summary>
		public virtual void OpenDropDown() {
			this.OpenDropDown(!this.TextDetached);
		}

		/// <summary>
		/// Closes DropDown form.
		/// </summary>
		public void CloseDropDown() {
			this.CloseDropDown(true);
		}

		/// <summary>
		/// Closes DropDown form.
		/// </summary>
		/// <param name="doPost">Determines whether to save dropdown form changes</param>
		public virtual void CloseDropDown(bool doPost) {
			this.CloseDropDownInt(doPost, true);
		}

		internal void CloseDropDownInt(bool doPost, bool setFocus) {
			if (_droppedDown && _dropDownForm.Visible) {
				Rectangle bounds = _dropDownForm.Bounds;

				Form f = this.FindForm();
				// When this control sits inside another dropdown form, it gives focus back only
				// while that outer dropdown is still open.
				bool isNotModal = true;
				if (f is DropDownForm) {
					C1DropDownControl ctrl = ((DropDownForm)f).OwnerControl;
					if (ctrl != null) {
						isNotModal = ctrl.DroppedDown;
					}
				}

				// Cleared before Focus and ClosePopup, so handlers that run during closing already
				// see the control as closed.
				this._droppedDown = false;
				if (isNotModal && setFocus)
					this.Focus();
				_dropDownForm.Owner = null;
				_dropDownForm.ClosePopup(doPost);

				if (f is DropDownForm) {
					((DropDownForm)f)._subformOwnerControl = null;
					// Nested dropdown: if focus has moved away from the parent popup, the parent
					// is closed too. Otherwise the parent gets back the message filter that was
					// detached when this popup opened.
					if (_dropDownForm._parentDropDownForm != null) {
						if (Form.ActiveForm != _dropDownForm._parentDropDownForm) {
							_dropDownForm._parentDropDownForm.CloseDropDown();
						} else {
							_dropDownForm._parentDropDownForm.AttachMessageFilter();
						}
						_dropDownForm._parentDropDownForm = null;
					}
				}
				OnDropDownClosed(new DropDownClosedEventArgs(doPost));
				if (isNotModal && setFocus)
					this.Focus();

				UpdateSelection();

				if (this.MouseClickPassThrough) {
					Point mousePos = Control.MousePosition;

					// Taken from the bounds saved before ClosePopup, because the form may no
					// longer report its bounds once hidden.
					bool containsMouse = bounds.Contains(mousePos);

					Point mousePos2 = this.PointToClient(mousePos);
					// Mouse points are turned from client coordinates into the window-relative
					// frame used by the button rectangles. The same offset is applied in WndProc
					// and OnMouseMove.
					mousePos2.Offset(LastClientRect.left, LastClientRect.top);

					if ((!containsMouse)
						&& _comboButtonPlace.Contains(mousePos2)
						&& ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)) {
						// The click that closed the popup landed on the combo button, outside the
						// popup, with the left button still down. Freezing the button keeps the
						// pass-through click from reopening it. WM_LBUTTONUP and WM_CANCELMODE
						// clear the freeze.
						_comboButtonFrozen = true;
					}
				}

				if (((IVsrDropDownControl)this.VisualStyleRenderer).RedrawButtonsOnDropDownClosed) {
					SendNcPaint();
				}
			}
			// Reset even when the form was not visible, so the flag cannot stay set after the
			// popup was hidden some other way.
			this._droppedDown = false;
		} //C1DropDownControl.CloseDropDown(bool)



		/// <summary>
		/// Imitate spin 'Up'
		/// </summary>
		public virtual void SpinUp() {
			this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
		}

		/// <summary>
		/// Imitate spin 'Down'
		/// </summary>
		public virtual void SpinDown() {
			this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
		}
		#region Events
		/// <summary>
		/// Occurs just before the dropdown is opened.
		/// </summary>
		[C1Category("DropDown"),
		C1Description("C1DropDownControl.DropDownOpening", "Occurs just before the dropdown is opened."),
		Browsable(false), Obsolete("DropDownOpening is Obsolete. Use BeforeDropDownOpen instead.")]
		public event EventHandler DropDownOpening {
			add {
				Events.AddHandler(EVENT_DropDownOpening, value);
			}
			remove {
				Events.RemoveHandler(EVENT_DropDownOpening, value);
			}
		}

		/// <summary>
		/// Occurs just before the dropdown is opened.
		/// </summary>
		[C1Category("DropDown"), C1Description("C1DropDownControl.DropDownOpening", "Occurs just before the dropdown is opened.")]
		public event CancelEventHandler BeforeDropDownOpen;


		/// <summary>
		/// Occurs just after the dropdown is opened.
		/// </summary>
		[C1Category("DropDown"), C1Description("C1DropDownControl.DropDownOpened", "Occurs after the dropdown is opened.")]
		public event EventHandler DropDownOpened {
			add {
				Events.AddHandler(EVENT_DropDownOpened, value);
			}
			remove {
				Events.RemoveHandler(EVENT_DropDownOpened, value);
			}
		}

		/// <summary>
		/// Raises <see cref="DropDownOpening"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		[Obsolete("OnDropDownOpening is Obsolete. Use OnBeforeDropDownOpen instead.")]
		protected virtual void OnDropDownOpening(EventArgs e) {
			EventHandler h = Events[EVENT_DropDownOpening] as EventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// Raises <see cref="BeforeDropDownOpen"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnBeforeDropDownOpen(CancelEventArgs e) {
			this.OnDropDownOpening(e);
			if (this.BeforeDropDownOpen != null) {
				this.BeforeDropDownOpen(this, e);
			}
		}

		/// <summary>
		/// Raises <see cref="DropDownOpened"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnDropDownOpened(EventArgs e) {
			EventHandler h = Events[EVENT_DropDownOpened] as EventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// Occurs when the dropdown has been closed.
		/// </summary>
		[C1Category("DropDown"), C1Description("C1DropDownControl.DropDownClosed", "Occurs when the dropdown has been closed.")]
		public event DropDownClosedEventHandler DropDownClosed {
			add {
				Events.AddHandler(EVENT_DropDownClosed, value);
			}
			remove {
				Events.RemoveHandler(EVENT_DropDownClosed, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="DropDownClosed"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnDropDownClosed(DropDownClosedEventArgs e) {
			DropDownClosedEventHandler h = Events[EVENT_DropDownClosed] as DropDownClosedEventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// Occurs when UpDown buttons are clicked.
		/// </summary>
		[C1Category("Action"), C1Description("C1DropDownControl.UpDownButtonClick", "Occurs when UpDown buttons are clicked.")]
		public event UpDownButtonClickEventHandler UpDownButtonClick {
			add {
				Events.AddHandler(EVENT_UpDownButtonClick, value);
			}
			remove {
				Events.RemoveHandler(EVENT_UpDownButtonClick, value);
			}
		}

		/// <summary>
		/// Raises <see cref="UpDownButtonClick"/>.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnUpDownButtonClick(UpDownButtonClickEventArgs e) {
			UpDownButtonClickEventHandler h = Events[EVENT_UpDownButtonClick] as UpDownButtonClickEventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// Occurs when the Modal button is clicked
		/// </summary>
		[C1Category("Action"), C1Description("C1DropDownControl.ModalButtonClick", "Occurs when the Modal button is clicked.")]
		public event EventHandler ModalButtonClick {
			add {
				Events.AddHandler(EVENT_ModalButtonClick, value);
			}
			remove {
				Events.RemoveHandler(EVENT_ModalButtonClick, value);
			}
		}

		/// <summary>
		/// Raises <see cref="ModalButtonClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data</param>
		protected virtual void OnModalButtonClick(EventArgs e) {
			EventHandler h = Events[EVENT_ModalButtonClick] as EventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// Occurs when the Custom button is clicked
		/// </summary>
		[C1Category("Action"), C1Description("C1DropDownControl.CustomButtonClick", "Occurs when the Custom button is clicked.")]
		public event EventHandler CustomButtonClick {
			add {
				Events.AddHandler(EVENT_CustomButtonClick, value);
			}
			remove {
				Events.RemoveHandler(EVENT_CustomButtonClick, value);
			}
		}

		/// <summary>
		/// Raises <see cref="CustomButtonClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data</param>
		protected virtual void OnCustomButtonClick(EventArgs e) {
			EventHandler h = Events[EVENT_CustomButtonClick] as EventHandler;
			if (h != null)
				h(this, e);
		}


		/// <summary>
		/// Occurs when the value of DropDownFormAlign property has changed.
		/// </summary>
		[C1Category("Property Changed"),
		C1Description("C1DropDownControl.DropDownFormAlignChanged", "Occurs when the value of the DropDownFormAlign property has changed.")]
		public event EventHandler DropDownFormAlignChanged {
			add {
				this.Events.AddHandler(EVENT_DropDownFormAlignChanged, value);
			}
			remove {
				this.Events.RemoveHandler(EVENT_DropDownFormAlignChanged, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="DropDownFormAlignChanged"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected void OnDropDownFormAlignChanged(EventArgs e) {
			EventHandler h = this.Events[EVENT_DropDownFormAlignChanged] as EventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// Occurs when DropDown alignment property has changed.
		/// </summary>
		[Browsable(false)]
		public event System.EventHandler DropDownAlignChanged;

		/// <summary>
		/// Raises <see cref="DropDownAlignChanged"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected void OnDropDownAlignChanged(EventArgs e) {
			if (DropDownAlignChanged != null) {
				DropDownAlignChanged(this, e);
			}
		}

		/// <summary>
		/// Event fired when <see cref="ButtonCursor"/> property is changed.
		/// </summary>
		[
		C1Category("Property Changed"),
		C1Description("C1DropDownControl.ButtonCursorChanged", "Event fired when the value of ButtonCursor property is changed.")]
		public event System.EventHandler ButtonCursorChanged {
			add {
				this.Events.AddHandler(EVENT_ButtonCursorChanged, value);
			}
			remove {
				this.Events.RemoveHandler(EVENT_ButtonCursorChanged, value);
			}
		}

		/// <summary>
		/// Raises <see cref="ButtonCursorChanged"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnButtonCursorChanged(EventArgs e) {
			EventHandler h = this.Events[EVENT_ButtonCursorChanged] as EventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// Occurs when the Multiline property has changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler MultilineChanged {
			add {
				base.MultilineChanged += value;
			}
			remove {
				base.MultilineChanged -= value;
			}
		}
		#endregion

		#region Methods

		#region ShouldDrawPlaceholder
		/// <summary>
		/// Determines whether the control should draw placeholder.
		/// </summary>
		/// <returns>Returns true if should draw placeholder; otherwise returns false.</returns>
		protected override bool ShouldDrawPlaceholder() {
			return base.ShouldDrawPlaceholder() && !_droppedDown;
		}
		#endregion

		#region Private event handlers

		/// <summary>
		/// Occurs when dropdown form is created.
		/// </summary>
		/// <param name="dropDownForm">Created dropdown form.</param>
		protected virtual void OnCreateDropDownFrom(DropDownForm dropDownForm) {
			dropDownForm.VisibleChanged += new EventHandler(DropDownForm_VisibleChanged);
		}

		private void DropDownForm_VisibleChanged(object sender, EventArgs e) {
			OnDropDownFormVisibleChanged(((Form)sender).Visible);
		}

		internal virtual void OnDropDownFormVisibleChanged(bool visible) {
		}
		#endregion

		#region MinimumSize/CalcSizeInternal/DrawNonClientArea/OnInvaldiated
		/// <summary>
		/// Determines minimum size, including the width of the buttons area.
		/// </summary>
		protected override Size MinSizeInternal {
			get { 
				Size minSize = base.MinSizeInternal; 
				minSize.Width += _buttonsPlace.Width;
				return minSize;
			} 
		} //C1DropDownControl.MinSizeInternal


		/// <summary>
		/// Calculates sizes of client (working) area and focus rectangle for one-line control.
		/// </summary>
		protected override void CalcSizeInternal() {
			C1.Util.Win.Win32.RECT nc = this.LastNCRect;

			int left_offset = -nc.left, top_offset = -nc.top;

			bool hasPadding = this.HasPaddingInternal;
			nc.Deflate(this.BorderWidth, this.BorderHeight);

			// A ButtonWidth of 0 means each button is as wide as the system vertical scroll bar.
			int buttonWidth = _buttonWidth == 0
				? SystemInformation.VerticalScrollBarWidth : _buttonWidth;
			int buttonHeight = nc.bottom - nc.top;

			_imagePlace = _customButtonPlace = _modalButtonPlace =
				_comboButtonPlace = _upButtonPlace = _downButtonPlace = _customAreaPlace = Rectangle.Empty;

			bool drawCustomArea = _customAreaWidth > 0
				&& _customAreaWidth < nc.right - nc.left;

			int buttonGap = ((IVsrDropDownControl)VisualStyleRenderer).InterButtonGap;
			bool firstGap = true;

			// Left to right: buttons are placed from the right edge inward in the order custom,
			// modal, combo, up-down, and the image and custom area go on the left. Each button
			// after the first also takes InterButtonGap.
			if (RightToLeft == RightToLeft.No) {
				if (drawCustomArea) {
					nc.left += _customAreaWidth + 2;
				}
				// Button rectangles are stored relative to the window, so they are shifted by the
				// negative non-client origin.
				_buttonsPlace = new Rectangle(nc.right + left_offset, nc.top + top_offset, 0, buttonHeight);
				if (ShowCustomButton) {
					nc.right -= buttonWidth;
					_buttonsPlace.X -= buttonWidth;
					_customButtonPlace = _buttonsPlace;
					_customButtonPlace.Width = buttonWidth;
					_buttonsPlace.Width += buttonWidth;
					firstGap = false;
				}
				if (ShowModalButton) {
					nc.right -= buttonWidth + (firstGap ? 0 : buttonGap);
					_buttonsPlace.X -= buttonWidth + (firstGap ? 0 : buttonGap);
					_modalButtonPlace = _buttonsPlace;
					_modalButtonPlace.Width = buttonWidth;
					_buttonsPlace.Width += buttonWidth;
					firstGap = false;
				}
				if (ShowDropDownButton) {
					nc.right -= buttonWidth + (firstGap ? 0 : buttonGap);
					_buttonsPlace.X -= buttonWidth + (firstGap ? 0 : buttonGap);
					_comboButtonPlace = _buttonsPlace;
					_comboButtonPlace.Width = buttonWidth;
					_buttonsPlace.Width += buttonWidth;
					firstGap = false;
				}

				if (ShowUpDownButtons) {
					nc.right -= buttonWidth + (firstGap ? 0 : buttonGap);
					_buttonsPlace.X -= buttonWidth + (firstGap ? 0 : buttonGap);
					if (UpDownButtonAlignment == UpDownButtonAlignment.Default) {
						_upButtonPlace = new Rectangle(_buttonsPlace.X, _buttonsPlace.Y, buttonWidth, buttonHeight / 2);
						// Stacked spin buttons split the height. For an odd height one pixel is
						// left between them, for example height 21 gives up 0..10 and down 11..20.
						_downButtonPlace = new Rectangle(_buttonsPlace.X, _buttonsPlace.Y + buttonHeight / 2 + (buttonHeight & 1), buttonWidth, buttonHeight / 2);
					} else if (UpDownButtonAlignment == UpDownButtonAlignment.UpLeftDownRight) {
						// With split alignment the second spin button is taken from the left side
						// of the text area, so the text's left edge moves in by one button width.
						_upButtonPlace = new Rectangle(nc.left + left_offset, _buttonsPlace.Y, buttonWidth, buttonHeight);
						_downButtonPlace = new Rectangle(_buttonsPlace.X, _buttonsPlace.Y, buttonWidth, buttonHeight);
						nc.left += buttonWidth;
					} else {
						_upButtonPlace = new Rectangle(_buttonsPlace.X, _buttonsPlace.Y, buttonWidth, buttonHeight);
						_downButtonPlace = new Rectangle(nc.left + left_offset, _buttonsPlace.Y, buttonWidth, buttonHeight);
						nc.left += buttonWidth;
					}
					_buttonsPlace.Width += buttonWidth;
					firstGap = false;
				}

				if (ShowImage)
        {
					Size image_size = GetImageSize();
          if (image_size.Height <= 0) {
            // An image with no height fills the text height minus the vertical padding.
            image_size.Height = (nc.bottom - nc.top) - ImagePadding.Vertical;
          }
          _imagePlace = new Rectangle(nc.left + left_offset + ImagePadding.Left, nc.top + top_offset + ImagePadding.Top, image_size.Width, image_size.Height);
					nc.left += image_size.Width + ImagePadding.Horizontal;
				}

				if (drawCustomArea) {
					_customAreaPlace = new Rectangle(nc.left + left_offset - _customAreaWidth - 2, nc.top + top_offset, _customAreaWidth, nc.bottom - nc.top);
				}

			} else {
				if (drawCustomArea) {
					nc.right -= _customAreaWidth + 2;
				}
				// Right to left mirrors the layout: buttons grow from the left edge and the image
				// and custom area go on the right.
				_buttonsPlace = new Rectangle(nc.left + left_offset, nc.top + top_offset, 0, buttonHeight);
				if (ShowCustomButton) {
					nc.left += buttonWidth + (firstGap ? 0 : buttonGap);
					_buttonsPlace.Width += buttonWidth + (firstGap ? 0 : buttonGap);
					_customButtonPlace = new Rectangle(_buttonsPlace.Right - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight);
					firstGap = false;
				}
				if (ShowModalButton) {
					nc.left += buttonWidth + (firstGap ? 0 : buttonGap);
					_buttonsPlace.Width += buttonWidth + (firstGap ? 0 : buttonGap);
					_modalButtonPlace = new Rectangle(_buttonsPlace.Right - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight);
					firstGap = false;
				}
				if (ShowDropDownButton) {
					nc.left += buttonWidth + (firstGap ? 0 : buttonGap);
					_buttonsPlace.Width += buttonWidth + (firstGap ? 0 : buttonGap);
					_comboButtonPlace = new Rectangle(_buttonsPlace.Right - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight);
					firstGap = false;
				}
				if (ShowUpDownButtons) {
					nc.left += buttonWidth + (firstGap ? 0 : buttonGap);
					_buttonsPlace.Width += buttonWidth + (firstGap ? 0 : buttonGap);
					if (UpDownButtonAlignment == UpDownButtonAlignment.Default) {
						_upButtonPlace = new Rectangle(_buttonsPlace.Right - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight / 2);
						_downButtonPlace = new Rectangle(_upButtonPlace.X,
							_buttonsPlace.Y + buttonHeight / 2 + (buttonHeight & 1), buttonWidth, buttonHeight / 2);
					} else if (UpDownButtonAlignment == UpDownButtonAlignment.UpLeftDownRight) {
						_upButtonPlace = new Rectangle(_buttonsPlace.Right - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight);
						_downButtonPlace = new Rectangle(nc.right + left_offset - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight);
						nc.right -= buttonWidth;
					} else if (UpDownButtonAlignment == UpDownButtonAlignment.UpRightDownLeft) {
						_downButtonPlace = new Rectangle(_buttonsPlace.Right - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight);
						_upButtonPlace = new Rectangle(nc.right + left_offset - buttonWidth, _buttonsPlace.Y, buttonWidth, buttonHeight);
						nc.right -= buttonWidth;
					}
					firstGap = false;
				}
				if (ShowImage)
        {
					Size image_size = GetImageSize();
          if (image_size.Height <= 0) {
            image_size.Height = (nc.bottom - nc.top) - ImagePadding.Vertical;
          }
					_imagePlace = new Rectangle(nc.right + left_offset - image_size.Width - ImagePadding.Right, nc.top + top_offset + ImagePadding.Top, image_size.Width, image_size.Height);
					nc.right -= image_size.Width + ImagePadding.Horizontal;
				}
				if (drawCustomArea) {
					_customAreaPlace = new Rectangle(nc.right + 2 + left_offset, nc.top + top_offset, _customAreaWidth, nc.bottom - nc.top);
				}
			}


			// Calculate actual space for text area
			C1.Util.Win.Win32.RECT ncRect = nc;

			// Calculate border rectangle
			int leftMargin, rightMargin;
			if (RightToLeft == RightToLeft.No) {
				leftMargin = Margins.Left + ExtraPadding;
				rightMargin = Margins.Right + ExtraPadding;
			} else {
				leftMargin = Margins.Right + ExtraPadding;
				rightMargin = Margins.Left + ExtraPadding;
			}
			// In right-to-left mode the left and right margins are swapped, so Margins keep their
			// logical meaning.
			nc.Deflate(leftMargin,
				Margins.Top + ExtraPadding,
				rightMargin,
				Margins.Bottom + ExtraPadding);

			// If the margins cross over, both edges collapse to one point instead of giving a
			// negative width.
			if (nc.left > nc.right) {
				nc.left = nc.right = nc.left + (nc.left - nc.right) / 2;
			}

			if (nc.top > nc.bottom) {
				nc.top = nc.bottom = nc.top + (nc.top - nc.bottom) / 2;
			} else if (VerticalAlign != VerticalAlignEnum.Top) {
				// Vertical alignment moves the text box inside spare height. For example 30 px of
				// space with a 13 px font gives diff 17, so Middle moves down 8 and Bottom moves
				// down 17.
				int diff = nc.bottom - nc.top - FontHeight;
				if (diff > 0) {
					switch (VerticalAlign) {
						case VerticalAlignEnum.Middle:
							nc.top += diff / 2;
							break;
						case VerticalAlignEnum.Bottom:
							nc.top += diff;
							// Do not override border.
							if (!hasPadding && diff > 0) {
								nc.top--;
							}
							break;
					} // switch
				} // if( diff > 0 )
				if (_imagePlace.Height > 0) {
					// The image is aligned against the whole non-client height, not against the
					// text rectangle.
					diff = this.LastNCRect.bottom - this.LastNCRect.top - _imagePlace.Height - _imagePadding.Vertical;
					if (diff > 0) {
						switch (VerticalAlign) {
							case VerticalAlignEnum.Middle:
								_imagePlace.Y += diff / 2;
								break;
							case VerticalAlignEnum.Bottom:
								_imagePlace.Y += diff;
								break;
						} // switch
					} // if( diff > 0 )
				} // if( imagePlace.Height > 0 )
			}

			if (nc.left == ncRect.left && hasPadding) {
				nc.left += ExtraPadding;
			}

			// Correct Client Rectangle if it is too small for Floating Placeholder
			if (IsFloatingPlaceHolderEnabled) {
				// The floating placeholder needs room for a second line of text. The text moves
				// down by one font height only when the box is taller than two lines plus padding.
				if (nc.Height > Padding.Top + Padding.Bottom + Font.Height * 2) {
					nc.top += Font.Height;
				}
			}

			this.LastClientRect = nc;
			// The focus rectangle uses the area before margins and alignment are applied.
			this.LastFocusRect = ncRect;
		}

		/// <summary>
		/// Draws one-row edit area: borders and buttons.
		/// </summary>
		/// <param name="g">The graphics object to draw on.</param>
		internal override void DrawNonClientAreaSingleLine(Graphics g) {
			// Draw borders
			this.DrawBorder(g, true);

			// Draw buttons
			this.DrawButtons(g);

			// Draw custom area
			this.DrawCustomArea(g);

			// Draw image
			this.DrawImage(g, ImagePlace);

			this.DrawFloatingPlaceholderIfShould(g, new Rectangle(_imagePlace.Right, SystemInformation.BorderSize.Width, this.ClientRectangle.Width, this.ClientRectangle.Height));
		}

		/// <summary>
		/// This member overrides <see cref="System.Windows.Forms.Control.OnInvalidated"></see>
		/// </summary>
		/// <param name="e">An <see cref="InvalidateEventArgs"></see> that contains the event data</param>
		protected override void OnInvalidated(InvalidateEventArgs e) {
			// A full client invalidation also repaints the non-client area, where the buttons,
			// border and image are drawn.
			if (e.InvalidRect.Equals(this.ClientRectangle)) {
				C1.Util.Win.Win32.SendMessage(this.Handle, Constants.WM_NCPAINT, (IntPtr)1, IntPtr.Zero);
			}
			base.OnInvalidated(e);
		}

		/// <summary>
		/// Gets image's size.
		/// </summary>
		/// <returns></returns>
		protected virtual Size GetImageSize() {
			return this.GetImage().Size;
		}

		/// <summary>
		/// Determins whether has image.
		/// </summary>
		protected virtual bool ShowImage {
			get {
				return this.GetImage() != null;
			}
		}

		private Image GetImage() {
			if (_image != null) {
				return _image;
			} else if (_imageList != null) {
				if (_imageKey != "") {
					return _imageList.Images[_imageKey];
				} else if (_imageIndex != -1) {
					return _imageList.Images[_imageIndex];
				}
			}
			return null;
		}

		/// <summary>
		/// Draws custom area
		/// </summary>
		/// <param name="g">The graphics object to draw on.</param>
		protected virtual void DrawCustomArea(Graphics g) {
		}
		#endregion

		/// <summary>
		/// Raises the <see cref="TextBox.ReadOnlyChanged"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains event data.</param>
		protected override void OnReadOnlyChanged(EventArgs e) {
			// If timer running, stop it!
			if (_upDownTimer.Enabled) {
				StopTimer();
			}

			base.OnReadOnlyChanged(e);

			this.HideShowCaret();
		} //C1DropDownControl.OnReadOnlyChanged

		/// <summary>
		/// Raises the <see cref="Control.EnabledChanged"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains event data.</param>
		protected override void OnEnabledChanged(EventArgs e) {
			// If timer running, stop it!
			if (_upDownTimer.Enabled) {
				StopTimer();
			}

			base.OnEnabledChanged(e);
		} //C1DropDownControl.OnEnabledChanged


		private Region GetButtonsRegion() {
			// The spin buttons are added separately because split alignments can put one of them
			// outside _buttonsPlace.
			Region result = new Region(_buttonsPlace);
			result.Union(_upButtonPlace);
			result.Union(_downButtonPlace);
			return result;
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="Message"/> to process.</param>
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref Message m) {
			switch (m.Msg) {
				#region WM_MOUSEWHEEL

				case Constants.WM_MOUSEWHEEL:
					// Ctrl+wheel is left to the base control. Without a Ctrl key the wheel spins
					// the value and is not passed on.
					if ((Control.ModifierKeys & Keys.Control) == 0 && this.ShowUpDownButtons && !this.ReadOnly) {
						int x = Win32.GET_X_LPARAM(m.LParam);
						int y = Win32.GET_Y_LPARAM(m.LParam);
						int delta = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);

						this.OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
						return;
					}
					break;

				#endregion

				#region WM_LBUTTONDOWN/WM_LBUTTONDBLCLK

				case Constants.WM_LBUTTONDOWN:
				case Constants.WM_LBUTTONDBLCLK:
					Point p = new Point(
						Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam)
						);
					p.Offset(this.LastClientRect.left, this.LastClientRect.top);

					if (this.GetButtonsRegion().IsVisible(p) && !this.ReadOnly && this.CanFocus) {
						this.Focus();
						// Do not process mouse down if Focus fails to execute
						// (e.g. when validating is in use).
						if (this.Focused) {
							// Clears any pushed or captured state left from an earlier press
							// before the newly hit button is marked.
							this.SetButtonState(ButtonStateFlags.AllPushedAndCaptured, false);

							if (_customButtonPlace.Contains(p)) {
								this.SetButtonState(ButtonStateFlags.CustomPushed | ButtonStateFlags.CustomCaptured, true);
								this.SetButtonState(ButtonStateFlags.CustomHovered, false);
							} else if (_modalButtonPlace.Contains(p)) {
								this.SetButtonState(ButtonStateFlags.ModalPushed | ButtonStateFlags.ModalCaptured, true);
								this.SetButtonState(ButtonStateFlags.ModalHovered, false);
							} else if (_comboButtonPlace.Contains(p) && (!_comboButtonFrozen || this.DroppedDown)) {
								if (!this.DroppedDown) {
									this.SetButtonState(ButtonStateFlags.ComboPushed | ButtonStateFlags.ComboCaptured, true);
								}
								this.SetButtonState(ButtonStateFlags.ComboHovered, false);
								this.DropDownButtonClick();
							} else if (_upButtonPlace.Contains(p)) {
								this.SetButtonState(ButtonStateFlags.UpPushed | ButtonStateFlags.UpCaptured, true);
								this.SetButtonState(ButtonStateFlags.UpHovered, false);
								// Fire Spin Up event
								this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
								_upDownTimer.Start();
							} else if (_downButtonPlace.Contains(p)) {
								this.SetButtonState(ButtonStateFlags.DownPushed | ButtonStateFlags.DownCaptured, true);
								this.SetButtonState(ButtonStateFlags.DownHovered, false);
								// Fire Spin Down event
								this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
								_upDownTimer.Start();
							}
							m.Result = IntPtr.Zero;
							SendNcPaint();
						}

						// Marks that the button press was consumed here, so the matching
						// WM_LBUTTONUP is not passed to the text box. Otherwise the text box would
						// react to a mouse-up it never saw go down.
						_skipNextMouseUp = true;
						return;
					}

					// A press outside the buttons clears the flag, so the next mouse-up reaches
					// the base text box normally.
					_skipNextMouseUp = false;
					break;

				#endregion

				#region WM_LBUTTONUP

				case Constants.WM_LBUTTONUP: {
					_comboButtonFrozen = false;
					bool modalPushed = this.TestButtonState(ButtonStateFlags.ModalPushed),
						customPushed = this.TestButtonState(ButtonStateFlags.CustomPushed);
					SetButtonState(ButtonStateFlags.AllPushedAndCaptured, false);

					StopTimer();

					if (!customPushed && !modalPushed && !this.DroppedDown && Enabled && !this.ReadOnly) {
						// Hover is recomputed only when no mouse button or modifier is still down.
						if (m.WParam.ToInt64() == 0) {
							Point pt = new Point(
								Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam)
								);
							pt.Offset(this.LastClientRect.left, this.LastClientRect.top);
							SetButtonState(ButtonStateFlags.CustomHovered, _customButtonPlace.Contains(pt));
							SetButtonState(ButtonStateFlags.ModalHovered, _modalButtonPlace.Contains(pt));
							SetButtonState(ButtonStateFlags.ComboHovered, _comboButtonPlace.Contains(pt));
							SetButtonState(ButtonStateFlags.UpHovered, _upButtonPlace.Contains(pt));
							SetButtonState(ButtonStateFlags.DownHovered, _downButtonPlace.Contains(pt));
						}
					} // if( !customPushed && !modalPushed && !this.DroppedDown )
					SendNcPaint();

					// Fire events
					if (modalPushed) {
						this.OnModalButtonClick(EventArgs.Empty);
					} else if (customPushed) {
						this.OnCustomButtonClick(EventArgs.Empty);
					}

					// Button click events are raised first. Only then is the mouse-up swallowed,
					// if a button press started it.
					if (this._skipNextMouseUp)
						return;
					break;
				} // case WM.WM_LBUTTONUP:

				#endregion

				#region WM_CANCELMODE

				case Constants.WM_CANCELMODE:
					_comboButtonFrozen = false;
					SetButtonState(ButtonStateFlags.AllPushedAndCaptured, false);
					break;

				#endregion

				#region WM_CONTEXTMENU

				case Constants.WM_CONTEXTMENU:
					// A drop-down list with no context menu of its own shows no default edit menu.
					// While the popup is open, the menu request is sent to it.
					if (this.DropDownStyle == DropDownStyle.DropDownList && this.ContextMenuStrip == null) {
						return;
					}
					if (_droppedDown) {
						Win32.SendMessage(_dropDownForm.Handle, Constants.WM_CONTEXTMENU, m.WParam, m.LParam);
						return;
					}
					break;

					#endregion
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Raises the MouseLeave event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e) {
			ButtonStateFlags prevState = _buttonStates;
			SetButtonState(ButtonStateFlags.AllPushedAndHovered, false);
			StopTimer();
			base.OnMouseLeave(e);

			// Repaints when the renderer draws buttons or borders, or when some button was pushed
			// or hovered, so no highlight is left behind.
			if (((IVsrDropDownControl)this.VisualStyleRenderer).CanDrawButtons || (prevState & ButtonStateFlags.AllPushedAndHovered)
				!= 0 || ((IVsrDropDownControl)this.VisualStyleRenderer).CanDrawBorder(this)) {
				SendNcPaint();
			}
		}

		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);

			Point mousePos = new Point(e.X, e.Y);
			mousePos.Offset(this.LastClientRect.left, this.LastClientRect.top);

			Cursor newCursor = null;
			Rectangle bounds = this.Bounds;
			bounds.X = 0;
			bounds.Y = 0;
			if (this.GetButtonsRegion().IsVisible(mousePos)) {
				newCursor = _buttonCursor;
			} else if (this.ShowImage && _imagePlace.Contains(mousePos)) {
				newCursor = _buttonCursor;
			} else if (bounds.Contains(mousePos)) {
				newCursor = this._clientCursor;
			}

			// Cursor changes made from inside are flagged, so the client cursor the user chose is
			// not overwritten and CursorChanged is not raised.
			if (newCursor != null && !newCursor.Equals(base.Cursor)) {
				this._internalCursorChange = true;
				try {
					base.Cursor = newCursor;
				} finally {
					this._internalCursorChange = false;
				}
			}

			if (Enabled && !this.ReadOnly) {
				bool needRepaint = false;

				bool modalContains = _modalButtonPlace.Contains(mousePos), customContains = _customButtonPlace.Contains(mousePos),
					comboContains = _comboButtonPlace.Contains(mousePos), upContains = _upButtonPlace.Contains(mousePos),
					downContains = _downButtonPlace.Contains(mousePos);

				if (e.Button == MouseButtons.None) {
					needRepaint = this.TestButtonState(ButtonStateFlags.CustomHovered) != customContains
						|| this.TestButtonState(ButtonStateFlags.ModalHovered) != modalContains
						|| this.TestButtonState(ButtonStateFlags.ComboHovered) != comboContains
						|| this.TestButtonState(ButtonStateFlags.UpHovered) != upContains
						|| this.TestButtonState(ButtonStateFlags.DownHovered) != downContains;
					this.SetButtonState(ButtonStateFlags.CustomHovered, customContains);
					this.SetButtonState(ButtonStateFlags.ModalHovered, modalContains);
					this.SetButtonState(ButtonStateFlags.ComboHovered, comboContains);
					this.SetButtonState(ButtonStateFlags.UpHovered, upContains);
					this.SetButtonState(ButtonStateFlags.DownHovered, downContains);
				} else if (e.Button == MouseButtons.Left) { // Only if mouse capture
					// While a spin button is captured, dragging off it stops the auto-repeat.
					// Dragging back only shows it pressed again and does not restart the timer.
					if (this.TestButtonState(ButtonStateFlags.UpCaptured)) {
						bool oldValue = this.TestButtonState(ButtonStateFlags.UpPushed);
						needRepaint |= oldValue != upContains;
						if (oldValue && !upContains) {
							StopTimer();
						}
						this.SetButtonState(ButtonStateFlags.UpPushed, upContains);
					} else if (this.TestButtonState(ButtonStateFlags.DownCaptured)) {
						bool oldValue = this.TestButtonState(ButtonStateFlags.DownPushed);
						needRepaint |= oldValue != downContains;
						if (oldValue && !downContains) {
							StopTimer();
						}
						this.SetButtonState(ButtonStateFlags.DownPushed, downContains);
					} else if (this.TestButtonState(ButtonStateFlags.ComboCaptured)) {
						needRepaint |= this.TestButtonState(ButtonStateFlags.ComboPushed) != comboContains;
						this.SetButtonState(ButtonStateFlags.ComboPushed, comboContains);
					} else if (this.TestButtonState(ButtonStateFlags.ModalCaptured)) {
						needRepaint |= this.TestButtonState(ButtonStateFlags.ModalPushed) != modalContains;
						this.SetButtonState(ButtonStateFlags.ModalPushed, modalContains);
					} else if (this.TestButtonState(ButtonStateFlags.CustomCaptured)) {
						needRepaint |= this.TestButtonState(ButtonStateFlags.CustomPushed) != customContains;
						this.SetButtonState(ButtonStateFlags.CustomPushed, customContains);
					}
				}

				if (needRepaint) {
					this.SendNcPaint();
				}
			} //if (Enabled && !this.ReadOnly)
		} //C1DropDownControl.OnMouseMove(MouseEventArgs)

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);

			if (((IVsrDropDownControl)this.VisualStyleRenderer).CanDrawButtons || ((IVsrDropDownControl)this.VisualStyleRenderer).CanDrawBorder(this)) {
				SendNcPaint();
			}

			this.HideShowCaret();

			if (!this._openingDropDown && this.AutoOpen && !this.DropDownJustOpenedOrClosed) {
				this.OpenDropDown();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.Click"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnClick(EventArgs e) {
			base.OnClick(e);
      if (this.DropDownStyle == DropDownStyle.DropDownList) {
				this.DropDownButtonClick();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);

			// Close a non-focusable dropdown when the control loses focus
			if (_droppedDown && !_dropDownForm.CheckOption(DropDownFormOptionsFlags.Focusable)) {
				this.CloseDropDown(false);
			}

			if (((IVsrDropDownControl)this.VisualStyleRenderer).CanDrawButtons || ((IVsrDropDownControl)this.VisualStyleRenderer).CanDrawBorder(this)) {
				SendNcPaint();
			}
		}

		/// <summary>
		/// Processes a keyboard event once that isn't a combination of modifier keys.
		/// </summary>
		/// <param name="e">The event data from the generated event.</param>
		protected override void ProcessKeyPress(KeyPressEventArgs e) {
			if (_droppedDown) {
				_dropDownForm.FireKeyPress(e);
			} else if (ShowModalButton && e.KeyChar == '\n') {
				e.Handled = true;
			}
			if (!this._canEditText) {
				e.Handled = true;
			}
			base.ProcessKeyPress(e);
		}

		/// <summary>
		/// Handles the KeyDown event.
		/// </summary>
		/// <param name="e">An <see cref="System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
		protected override void ProcessKeyDown(KeyEventArgs e) {

			if (e.Handled)
				return;

			// While open, keys go to the popup first. It may set Handled and so stop spinning
			// below.
			if (_droppedDown) {
				_dropDownForm.FireKeyDown(e);
			}
			if (!this.CanEditTextInternal && e.KeyData == Keys.Delete) {
				e.Handled = true;
				return;
			}
			if (!e.Handled && !_droppedDown && !ReadOnly) {

				if (InterceptArrowKeys && ShowUpDownButtons) {
					if (e.KeyData == Keys.Up) {
						this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
						e.Handled = true;
					} else if (e.KeyData == Keys.Down) {
						this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
						e.Handled = true;
					}
				}

				// When arrow keys are not intercepted, Up and Down return before the base handler
				// runs, so the base editor does not act on them either.
				if (!InterceptArrowKeys && ShowUpDownButtons) {
					if (e.KeyData == Keys.Up || e.KeyData == Keys.Down) {
						return;
					}
				}

				// This key combination equals Ctrl+Enter, the modal button's shortcut. With Alt
				// added it is the custom button's shortcut.
				if (ShowModalButton && e.KeyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Control)) {
					OnModalButtonClick(EventArgs.Empty);
					e.Handled = true;
				}

				if (ShowCustomButton && e.KeyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Control | Keys.Alt)) {
					OnCustomButtonClick(EventArgs.Empty);
					e.Handled = true;
				}
			} // if( !e.Handled &&!_droppedDown && !ReadOnly )

			base.ProcessKeyDown(e);
		} //C1DropDownControl.ProcessKeyDown(KeyEventArgs)

		/// <summary>
		/// Handles the KeyUp event.
		/// </summary>
		/// <param name="e">An <see cref="System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
		protected override void ProcessKeyUp(KeyEventArgs e) {
			if (_droppedDown) {
				_dropDownForm.FireKeyUp(e);
			}
			base.ProcessKeyUp(e);
		} //C1DropDownControl.ProcessKeyUp(KeyEventArgs)


		/// <summary>
		/// Handles the TextChanged event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnTextChanged(EventArgs e) {
			if (_dropDownForm != null) {
				_dropDownForm.FireOwnerControlTextChanged(e);
			}
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Handles the ValueChanged event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnValueChanged(EventArgs e) {
			if (_dropDownForm != null) {
				_dropDownForm.FireOwnerControlValueChanged(e);
			}
			base.OnValueChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseWheel"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e) {
			if (!this.ShowUpDownButtons || this.ReadOnly) {
				base.OnMouseWheel(e);
				return;
			} else {
				if (e.Delta < 0) {
					this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
				} else {
					this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
				}
				return;
			}
		}

		/// <summary>
		/// Handles the CursorChanged event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnCursorChanged(EventArgs e) {
			if (!this._internalCursorChange) {
				base.OnCursorChanged(e);
			}
		}


		protected override bool ShouldHandleEscape() {
			return !this._droppedDown;
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">A <see cref="Message"/> to process.</param>
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		public override bool PreProcessMessage(ref Message m) {
			Keys modifierKeys = Control.ModifierKeys;

			if (ShowDropDownButton) {
				// Alt+Up and Alt+Down open or close the popup. They are handled before keyboard
				// dispatch so the form's menu does not take Alt.
				if (m.Msg == Constants.WM_SYSKEYDOWN && modifierKeys == Keys.Alt) {
					if ((Keys)(int)m.WParam == Keys.Up || (Keys)(int)m.WParam == Keys.Down) {
						if (_droppedDown) {
							this.CloseDropDown(true);
						} else {
							this.SetButtonState(ButtonStateFlags.ComboHovered, false);
							this.OpenDropDown();
						}
						SendNcPaint();
						if (this.ShowFocusRectangle) {
							this.DrawFocusRectangle();
						}
						return true;
					}
				} else if (m.Msg == Constants.WM_KEYDOWN && modifierKeys == Keys.None) {
					if (_droppedDown) {
						// While open, Enter and Escape are sent on as key presses, so the popup
						// accepts or cancels rather than the form's default buttons.
						if ((Keys)(int)m.WParam == Keys.Enter) { // ENTER - save the new date
							OnKeyPress(new KeyPressEventArgs('\r'));	// Process ENTER key
							return true;
						} else if ((Keys)(int)m.WParam == Keys.Escape) {	// ESCAPE
							OnKeyPress(new KeyPressEventArgs('\x1b'));	// Process ESCAPE key
							return true;
						} else if ((Keys)(int)m.WParam == Keys.F4) {	// F4 key 
							this.CloseDropDown(true);	// Close Dropdown
							SendNcPaint();
							return true;
						}
					} else {
						if ((Keys)(int)m.WParam == Keys.F4) {
							// F4 is left to numeric input when NumericInputKeys reserves it.
							if (!this.NumericInput || !this.Test(NumericInputKeyFlags.F4)) {
								SetButtonState(ButtonStateFlags.ComboHovered, false);
								OpenDropDown();
								SendNcPaint();
								return true;
							}
						}
					}
				}
			}
			return base.PreProcessMessage(ref m);
		}

		/// <summary>
		/// Gets edit style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override UITypeEditorEditStyle NormeRelGetStyle() {
			if ((VisibleButtons & DropDownControlButtonFlags.Modal) != 0) {
				return UITypeEditorEditStyle.Modal;
			} else if (VisibleButtons == DropDownControlButtonFlags.None) {
				return UITypeEditorEditStyle.None;
			} else {
				return UITypeEditorEditStyle.DropDown;
			}
		}

		/// <summary>
		/// Called when the user presses a key, the key requests to end the editing mode:
		/// Up Arrow, Down Arrow, Escape, but the combobox has to stay in this mode (because the buttons relies on that).
		/// </summary>
		/// <param name="e">Event arguments.</param>
		/// <returns>True if the event has been handled, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool NormeRelKeyDownFinishEdit(KeyEventArgs e) {
			switch (e.KeyCode) {
				case Keys.Escape:
					if (this.DroppedDown) {
						return false;
					}
					break;
				case Keys.Up:
				case Keys.Down:
					// Arrow keys stay with the control while it can spin or drop down, so the host
					// does not end editing on them.
					if ((this.VisibleButtons & DropDownControlButtonFlags.UpDown) != 0 || (this.VisibleButtons & DropDownControlButtonFlags.DropDown) != 0) {
						return false;
					}
					break;
			}
			return base.NormeRelKeyDownFinishEdit(e);
		}


		/// <summary>
		/// Returns a flags update validator for the specified flags-type property.
		/// </summary>
		/// <param name="propertyName">Property name.</param>
		/// <returns>Validator for the specified property.</returns>
		internal override IFlagsUpdateValidator GetFlagsUpdateValidator(string propertyName) {
			if (propertyName == "VisibleButtons") {
				return _uvVisibleButtons;
			} else {
				return base.GetFlagsUpdateValidator(propertyName);
			}
		}

		#endregion

		#region Private methods
		/// <summary>
		///		Determines whether the control has DropDownFormClassName set.
		/// </summary>
		/// <param name="dropDownFormClassName">The DropDownFormClassName to check.</param>
		/// <returns>
		///		Returns <see langword="true"/> if the control can create drop down form, 
		///		otherwise returns <see langword="false"/>.
		/// </returns>
		private bool CanCreateDropDownForm(string dropDownFormClassName) {
			// Looks at the current property value, not at the argument.
			return this.DropDownFormClassName != GaldaZoStrings.strNoneText;
		}

		/// <summary>
		/// Creates drop down form.
		/// </summary>
		private void _createDropDownForm() {
			// A class name set by the user takes priority over DefaultDropDownFormClassName. If
			// both are missing, no form is created and _dropDownForm stays null.
			string formTypeName = this.DefaultDropDownFormClassName;
			if (this.CanCreateDropDownForm(this.DropDownFormClassName)) {
				formTypeName = this.DropDownFormClassName;
			}
			if (formTypeName != null) {
				// The created form is kept as the default form, so setting the class name back to
				// "none" restores it.
				this._defaultDropDownForm = this.CreateDropDownForm(formTypeName);
				this._dropDownForm = this._defaultDropDownForm;

				this._dropDownForm.SetOwnerControl(this);

				this.ApplyThemeToDropDownForm();

				OnCreateDropDownFrom(_dropDownForm);
			}
		}

		/// <summary>
		/// Gets content height.
		/// </summary>
		internal protected override int ContentHeight {
			get {
				return this.FontImageHeight; 
			}
		}

		private void OnImageSizeChanged() {
			this.SafeRecreateHandle();
		}

		private ThemeItemState GetButtonThemeState(ButtonStateFlags pushed, ButtonStateFlags hovered) {
			if (!this.Enabled) {
				return ThemeItemState.Disabled;
			} else if (this.TestButtonState(pushed)) {
				return ThemeItemState.Pressed;
			} else if (this.TestButtonState(hovered)) {
				return ThemeItemState.Hot;
			} else {
				return ThemeItemState.Normal;
			}
		}

		private void DrawButtons(Graphics g) {
			if (((IVsrDropDownControl)this.VisualStyleRenderer).CanDrawButtons) {
				((IVsrDropDownControl)VisualStyleRenderer).DrawButtons(this, g,
					_upButtonPlace, _downButtonPlace, _comboButtonPlace, _modalButtonPlace, _customButtonPlace
					);
				return;
			}

			bool flatBorder = this.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle;

			if (ShowUpDownButtons) {
        if (_buttonImages.UpImage != null && _buttonImages.DownImage != null) {
          this.XpTheme.DrawPushButton(g, _upButtonPlace
            , this.GetButtonThemeState(ButtonStateFlags.UpPushed, ButtonStateFlags.UpHovered), flatBorder, "");
          this.XpTheme.DrawImage(g, _buttonImages.UpImage, _upButtonPlace, this.ImageTransparentColor, this.Enabled, this.TestButtonState(ButtonStateFlags.UpPushed));
          this.XpTheme.DrawPushButton(g, _downButtonPlace
            , this.GetButtonThemeState(ButtonStateFlags.DownPushed, ButtonStateFlags.DownHovered), flatBorder, "");
          this.XpTheme.DrawImage(g, _buttonImages.DownImage, _downButtonPlace, this.ImageTransparentColor, this.Enabled, this.TestButtonState(ButtonStateFlags.DownPushed));
        } else {
          this.XpTheme.DrawSpinButtons(g, _upButtonPlace, _downButtonPlace,
            this.GetButtonThemeState(ButtonStateFlags.UpPushed, ButtonStateFlags.UpHovered),
            this.GetButtonThemeState(ButtonStateFlags.DownPushed, ButtonStateFlags.DownHovered), flatBorder);
        }
			}

			if (ShowDropDownButton) {
        if (_buttonImages.DropImage == null) {
          this.XpTheme.DrawComboButton(g, _comboButtonPlace,
            this.GetButtonThemeState(ButtonStateFlags.ComboPushed, ButtonStateFlags.ComboHovered), flatBorder);
        } else {
          this.XpTheme.DrawPushButton(g, _comboButtonPlace
            , this.GetButtonThemeState(ButtonStateFlags.ComboPushed, ButtonStateFlags.ComboHovered), flatBorder, "");
          this.XpTheme.DrawImage(g, _buttonImages.DropImage,
            _comboButtonPlace, this.ImageTransparentColor, this.Enabled, this.TestButtonState(ButtonStateFlags.ComboPushed));
        }
			}

			if (ShowModalButton) {
        if (_buttonImages.ModalImage == null) {
          if (!this.XpTheme.DrawPushButton(g, _modalButtonPlace,
            this.GetButtonThemeState(ButtonStateFlags.ModalPushed, ButtonStateFlags.ModalHovered), flatBorder, "...")) {
						// When Modal button is pressed, there is problem with    
						// text color for dotdotdot.ico
						Icon ico = new Icon(typeof(C1DropDownControl), "dotdotdot.ico");
						Bitmap bmp = ico.ToBitmap();
						ico.Dispose();
            this.XpTheme.DrawImage(g, bmp, _modalButtonPlace, this.ImageTransparentColor, this.Enabled, this.TestButtonState(ButtonStateFlags.ModalPushed));
						bmp.Dispose();
					}
				} else {
          this.XpTheme.DrawPushButton(g, _modalButtonPlace
            , this.GetButtonThemeState(ButtonStateFlags.ModalPushed, ButtonStateFlags.ModalHovered), flatBorder, "");
          this.XpTheme.DrawImage(g, _buttonImages.ModalImage,
            _modalButtonPlace, this.ImageTransparentColor, this.Enabled, this.TestButtonState(ButtonStateFlags.ModalPushed));
        }
			}

			if (ShowCustomButton) {
        this.XpTheme.DrawPushButton(g, _customButtonPlace
          , this.GetButtonThemeState(ButtonStateFlags.CustomPushed, ButtonStateFlags.CustomHovered), flatBorder, "");
        if (_buttonImages.CustomImage != null) {
          this.XpTheme.DrawImage(g, _buttonImages.CustomImage,
           _customButtonPlace, this.ImageTransparentColor, this.Enabled, this.TestButtonState(ButtonStateFlags.CustomPushed));
        }
			}
		}

		/// <summary>
		/// Draws the image
		/// </summary>
		/// <param name="g">The graphics object to draw on.</param>
		/// <param name="bounds">The bounds.</param>
		protected virtual void DrawImage(Graphics g, Rectangle bounds) {
			if (this.ShowImage) {
				Image image = this.GetImage();
				if (image != null) {
					g.DrawImageUnscaledAndClipped(image, bounds);
				}
			}
		}

		/// <summary>
		/// Draws the image
		/// </summary>
		/// <param name="g">The graphics object to draw on.</param>
		/// <param name="dc">A device context that wraps <see cref="System.Drawing.Graphics"/> object.</param>
		/// <param name="bounds">The bounds.</param>
		[Obsolete("This method is obsolete. Use DrawImage(Graphics g, Rectangle bounds) instead.")]
		protected virtual void DrawImage(Graphics g, IntPtr dc, Rectangle bounds) {
			this.DrawImage(g, bounds);
		}

		internal bool DropDownJustOpenedOrClosed {
			get {
				if (this.DropDownForm == null) {
					return false;
				}
				// True for 300 ms after the dropdown form last changed visibility. This stops a
				// click on the combo button that closed the popup from reopening it, and stops
				// focus returning after a close from triggering AutoOpen.
				return System.DateTime.Now < this.DropDownForm.LastChangeVisible.AddMilliseconds(_dropDownSafeTimeBuffer);
			}
		}

		/// <summary>
		/// Restores the initial 330 ms delay and clears the tick count, so the next press starts
		/// slow again instead of at the last accelerated interval.
		/// </summary>
		private void StopTimer() {
			_upDownTimer.Stop();
			_upDownTimer.Interval = _timerInitialInterval;
			_tickCount = 0;
		}

		internal ButtonStateFlags ButtonStateFlags {
			get {
				return _buttonStates;
			}
		}

		internal bool TestButtonState(ButtonStateFlags flag) {
			return (_buttonStates & flag) == flag;
		}

		internal bool TestButtonStateAny(ButtonStateFlags flags) {
			return (_buttonStates & flags) != 0;
		}

		private void SetButtonState(ButtonStateFlags flag, bool value) {
			_buttonStates = value ? (_buttonStates | flag) : (_buttonStates & ~flag);
		}

		/// <summary>
		/// Returns a class derived from <see cref="DropDownForm"/> by class name.
		/// </summary>
		/// <param name="className">The class name.</param>
		/// <returns>A new instance of object that represents class name.</returns>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		private DropDownForm CreateDropDownForm(string className) {
			// Search class name in the type of the current instance
			Type t = Assembly.GetExecutingAssembly().GetType(className, false);

			if (t == null) {
				t = FindTypeByName.Find(className);
			}

			// Check if type was found
			if (t == null) {
				throw new ApplicationException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errClassNotFound, className));
			}

			// Create new instance of the found type
			Object formObject = Activator.CreateInstance(t, BindingFlags.Default, null, null, System.Globalization.CultureInfo.InvariantCulture
				);

			// Check if new instance of type is derived from DropDownForm
			if (formObject != null && !typeof(DropDownForm).IsAssignableFrom(formObject.GetType())) {
				throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errDllDoubleLoading, formObject.GetType().FullName, typeof(DropDownForm).FullName));
			}

			return(DropDownForm)formObject;
		}	//CreateFormByTypeName

		private void DropDownButtonClick() {
			// Prevent sucessive opening/closing
			if (DropDownJustOpenedOrClosed) {
				return;
			}

			if (this._droppedDown) {
				// Set values if PostAlways flag is turned on
				CloseDropDown((_dropDownForm.Options & DropDownFormOptionsFlags.AlwaysPostChanges) != 0);
			} else {
				OpenDropDown();
			}
		}

		private void UpDownTimer_Elapsed(object sender, EventArgs e) {
			if (ReadOnly || !Enabled) {
				return;
			}

			if (this.TestButtonState(ButtonStateFlags.UpPushed)) {
				this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
			}
			if (this.TestButtonState(ButtonStateFlags.DownPushed)) {
				this.OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
			}

			// Spin acceleration: the first tick fires after 330 ms, then ticks speed to 100 ms at
			// tick 1, 30 ms at tick 15 and 10 ms at tick 125. The counter stops at 125, so a long
			// hold never overflows it and the interval stays at 10 ms.
			if (_tickCount < _speedUpTickNumber3) {
				_tickCount++;
				if (_tickCount == _speedUpTickNumber1) {
					_upDownTimer.Interval = _intervalAfterSpeedUp1;
				} else if (_tickCount == _speedUpTickNumber2) {
					_upDownTimer.Interval = _intervalAfterSpeedUp2;
				} else if (_tickCount == _speedUpTickNumber3) {
					_upDownTimer.Interval = _intervalAfterSpeedUp3;
				}
			}
		}

		private void HideShowCaret() {
			if (this.Focused) {
				// When text cannot be edited, the caret is hidden. The caret is only changed while
				// the control has focus.
				if (!this._canEditText) {
					Win32.HideCaret(this.Handle);
				} else {
					Win32.ShowCaret(this.Handle);
				}
			}
		}

		internal bool Test(NumericInputKeyFlags key) {
			return (NumericInputKeys & key) == key;
		}
		#endregion

		#region Constants
		/// <summary>
		///		Returns spin button event string key.
		/// </summary>
		private static readonly object EVENT_UpDownButtonClick = new object();
		/// <summary>
		///		Returns modal button event string key.
		/// </summary>
		private static readonly object EVENT_ModalButtonClick = new object();
		/// <summary>
		///		Returns custom button event string key.
		/// </summary>
		private static readonly object EVENT_CustomButtonClick = new object();
		/// <summary>
		///		Returns dropdown opened event string key.
		/// </summary>
		private static readonly object EVENT_DropDownOpened = new object();
		/// <summary>
		///		Returns dropdown opening event string key.
		/// </summary>
		private static readonly object EVENT_DropDownOpening = new object();
		/// <summary>
		///		Returns dropdown closed event string key.
		/// </summary>
		private static readonly object EVENT_DropDownClosed = new object();
		/// <summary>
		///		Returns dropdown form alignment changed event string key.
		/// </summary>
		private static readonly object EVENT_DropDownFormAlignChanged = new object();
		/// <summary>
		///		Returns button cursor changed event string key.
		/// </summary>
		private static readonly object EVENT_ButtonCursorChanged = new object();
		#endregion

		#region Theme

		/// <summary>
		/// Gets root path in C1 theme manager for specified control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override string DefaultThemeRootPath { 
			get {
				return "GaldaZo\\C1DropDownControl\\";
			}
		}

		/// <summary>
		/// Apply theme to the <see cref="DropDownForm"/> control.
		/// </summary>
		internal virtual void ApplyThemeToDropDownForm() {
			if (this.DropDownForm != null && this.DropDownForm.ShouldApplyTheme) {
        if (((IC1ThemeControlEx)this).ThemeProxy != null) {
          this._themedApplied = true;
          string typeFullName = this.DropDownForm.GetType().FullName;
          // These built-in dropdown types are skipped when a theme is applied or reset.
          if ((typeFullName != "C1.Win.GaldaZo.DropDownCalendar") &&
              (typeFullName != "C1.Win.GaldaZo.DropDownCalculator") &&
			        (typeFullName != "C1.Win.Calendar.DropDownCalendar")
            ) {
            ((IC1ThemeControlEx)this).ThemeProxy.ApplyThemeToControlTree(this.DropDownForm);
          }
        } else if (this._themedApplied) {
          this._themedApplied = false;
          string typeFullName = this.DropDownForm.GetType().FullName;
          if ((typeFullName != "C1.Win.GaldaZo.DropDownCalendar") &&
              (typeFullName != "C1.Win.GaldaZo.DropDownCalculator") &&
			        (typeFullName != "C1.Win.Calendar.DropDownCalendar")
            ) {
            this.ResetDropDownFormTheme();
          }
        }
      }
    }

    /// <summary>
    /// Reset theme to the <see cref="DropDownForm"/> control.
    /// </summary>
    internal virtual void ResetDropDownFormTheme() {
      this.ResetControlTheme(this.DropDownForm);
    }

    private void ResetControlTheme(Control control) {
      if (control != null) {
        IC1ThemeControl icc = control as IC1ThemeControl;
        if (icc != null) {
          icc.ThemeChanged(null);
        } else {
          // Controls without IC1ThemeControl are reset through a public ThemeChanged(object)
          // method if they have one. Otherwise their font and colors go back to default. This is
          // done for every child control as well.
          MethodInfo mi = control.GetType().GetMethod("ThemeChanged", new Type[] { typeof(object) });
          if (mi != null) {
            mi.Invoke(control, new object[] { null });
          } else {
            control.ResetFont();
            control.ResetForeColor();
            control.ResetBackColor();
          }
        }
        foreach (Control ctrlChild in control.Controls) {
          this.ResetControlTheme(ctrlChild);
        }
      }
    }

		internal override void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, VisualStyle visualStyle) {
      this.ApplyThemeToDropDownForm();
			base.OnThemeChanged(theme, themeDescriptor, visualStyle);
			this.Invalidate();
		}
		#endregion
	}
}
