/*
 * Builds a text box with a strip of up to five buttons (spin up and down, dropdown, modal,
 * custom), an optional image and custom area, and a separate DropDownForm shown under it.
 * CalcSizeInternal carves the button, image and text rectangles out of the client area, and
 * WndProc and the mouse and key handlers hit-test those rectangles. The hot, pressed and captured
 * state of each button is kept as bits in _pressState, which DrawArrowsAndButtons reads when
 * painting. OpenDropDownInternal and CloseDropDownInternal own the _droppedDown flag and the owner
 * links with the form, including a dropdown nested inside another DropDownForm. A WinForms timer
 * repeats spin clicks at a shortening interval while a spin button is held, and theme changes are
 * pushed down into the dropdown form's controls.
 */
using System;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Design;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Win;
using System.Windows.Automation.Provider;
using C1.Win.GaldaZo.UIAutomation;
using C1.Win.GaldaZo.Localization;
using C1.Win.Themes.Shared;
using System.Reflection;
using System.Globalization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Base class for controls with dropdown button and spin button.
	/// </summary>
	[LicenseProvider(typeof(LicenseProvider))]
	[ToolboxItem(true), System.Drawing.ToolboxBitmap(typeof(C1DropDownControl), "C1DropDownControl.png")]
	[Designer(typeof(C1.Win.GaldaZo.Design.C1TextBoxDesigner))]
	[C1Description("C1DropDownControl", "Provides customizable dropdown with spin button functionality.")]
	public class C1DropDownControl : C1TextBox
	{
		#region Fields

		/// <summary>
		/// Spin auto-repeat schedule used by DropDownTimer_Tick. The first repeat comes INTERVAL0
		/// ms after the press, then every INTERVAL1 ms until the counter reaches MAX1, every
		/// INTERVAL2 ms until INT_MAX, and every INTERVAL3 ms after that. Holding a spin button for
		/// 0.33 s + 14 × 0.1 s + 110 × 0.03 s, about 5 s, reaches the fastest rate.
		/// </summary>
		private const int INTERVAL0 = 330;
		private const int FIRST_TICK = 1;
		private const int INTERVAL1 = 100;
		private const int MAX1 = 15;
		private const int INTERVAL2 = 30;
		private const int INT_MAX = 125;
		private const int INTERVAL3 = 10;
		/// <summary>
		/// Window in milliseconds after the dropdown form was last visible during which
		/// BorderHeight reports true. ToggleDropDown and the AutoOpen path in OnGotFocus do nothing
		/// inside this window.
		/// </summary>
		private const int RECENTLY_CLOSED_INTERVAL = 300;

		/// <summary>
		/// Raw Win32 message numbers handled in WndProc and PreProcessMessage. UiaRootObjectId is
		/// the UI Automation root object id that WM_GETOBJECT carries in lParam when a UIA client
		/// asks for the provider.
		/// </summary>
		private const int WM_CANCELMODE = 0x001F;
		private const int WM_GETOBJECT = 0x003D;
		private const int WM_CONTEXTMENU = 0x007B;
		private const int WM_NCPAINT = 0x0085;
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int WM_MOUSEWHEEL = 0x020A;
		private const int UiaRootObjectId = -25;

		/// <summary>
		/// Set when the last left-button press landed in the button region, so that the matching
		/// WM_LBUTTONUP is also kept from the base text box.
		/// </summary>
		private bool _buttonMouseDown;
		private string _dropDownFormClassName;
		private DropDownForm _dropDownForm;
		private DropDownForm _defaultDropDownForm;
		private bool _droppedDown;
		private DropDownFormAlignmentEnum _dropDownFormAlign;
		/// <summary>
		/// True only while OnMouseMove swaps base.Cursor between the button and text cursors. The
		/// Cursor setter and OnCursorChanged check it, so the temporary swap neither overwrites
		/// _textCursor nor raises CursorChanged.
		/// </summary>
		private bool _bCursorChanging;
		private bool _mouseClickPassThrough;
		private IValueComparer _visibleButtonsUpdateValidator;
		/// <summary>
		/// Bit set of button states that reuses ValidationFlags values as bits. Up button: Time
		/// pressed, Date hot, Currency captured. Down: Phone, Percent, Email. Dropdown: Numeric,
		/// Required, Alpha. Modal: Zip, Url, Ssn. Custom: Custom2, Custom1, Custom3. Captured means
		/// the left press started on that button.
		/// </summary>
		private ValidationFlags _pressState;
		/// <summary>
		/// Rectangles computed by CalcSizeInternal in the frame that mouse points reach after being
		/// offset by PreviousRect.left and top. _topMarginRect spans the button strip and is used
		/// by GetButtonsRegion and MinSizeInternal.
		/// </summary>
		private Rectangle _topMarginRect;
		private Rectangle _modalButtonArea;
		private Rectangle _customButtonArea;
		private Rectangle _comboButtonArea;
		private Rectangle _upButtonArea;
		private Rectangle _downButtonArea;
		private Rectangle _customAreaPlace;
		private Rectangle _imagePlace;
		/// <summary>
		/// Width reserved beside the text for DrawCustomArea. It is used only when it is greater
		/// than zero and narrower than the client content.
		/// </summary>
		private int m_customAreaWidth;
		private System.Windows.Forms.Timer _dropDownTimer;
		/// <summary>
		/// Set by CloseDropDownInternal when MouseClickPassThrough is on and the closing click was
		/// over the dropdown button. While it is set and the dropdown is closed, a button-down on
		/// that button does not reopen it. WM_LBUTTONUP and WM_CANCELMODE clear it.
		/// </summary>
		private bool _comboClickPass;
		private int _buttonWidth;
		/// <summary>
		/// Number of auto-repeat ticks since the current press, capped at INT_MAX.
		/// StopDropDownTimer resets it to zero together with the interval.
		/// </summary>
		private int _dropDownTimerCounter;
		private ButtonImages _buttonImages;
		private Image _image;
		private ImageList _imageList;
		private DropDownStyle _dropDownStyle;
		private bool _readOnly;
		/// <summary>
		/// True for the whole of OpenDropDownInternal, so the Focus call inside it cannot make
		/// OnGotFocus start a second open through AutoOpen.
		/// </summary>
		private bool _openingDropDown;
		private UpDownButtonAlignment _upDownButtonAlignment;
		private UiaDropDownControl _uiaDropDown;
		private C1.Framework.Corners _corners;
		private Color _invalidBorderColor;
		private Padding _imagePadding;
		/// <summary>
		/// Records that a theme was pushed into the dropdown form, so ApplyDropDownTheme can
		/// restore the form's own look once the theme is removed.
		/// </summary>
		private bool _isApplyDropDownTheme;
		private bool _interceptArrowKeys = true;
		private int _gapHeight = 2;
		/// <summary>
		/// _buttonCursor shows over the button strip and the image, and _textCursor over the rest
		/// of the control. _textCursor follows outside assignments to the Cursor property.
		/// </summary>
		private Cursor _buttonCursor = Cursors.Arrow;
		private Cursor _textCursor = Cursors.IBeam;
		private DropDownControlButtonFlags _visibleButtons = DropDownControlButtonFlags.UpDown | DropDownControlButtonFlags.DropDown;
		private int _imageIndex = -1;
		private string _imageKey = "";
		private bool _canEditText = true;
		private Color _invalidListBackColor = Color.Empty;

		/// <summary>
		/// Keys into the Component.Events list. Each event below stores its handlers under its own
		/// key, and the matching On method looks the delegate up by the same key.
		/// </summary>
		private static readonly object _fkEventUpDownButtonClick = new object();
		private static readonly object _fkEventModalButtonClick = new object();
		private static readonly object _fkEventCustomButtonClick = new object();
		private static readonly object _fkEventDropDownOpened = new object();
		private static readonly object _fkEventDropDownOpening = new object();
		private static readonly object _fkEventDropDownClosed = new object();
		private static readonly object _fkEventDropDownFormAlignChanged = new object();
		private static readonly object _fkEventButtonCursorChanged = new object();
		#endregion

		#region Construction

		/// <summary>
		/// Gets or sets the color to treat as transparent in a image.
		/// </summary>
		[DefaultValue(typeof(Color), "")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("C1DropDownControl.ImageTransparentColor", "Gets or sets the color to treat as transparent in a image.")]
		public Color ImageTransparentColor
		{
			// Passed to every DrawButtonPicture call in DrawArrowsAndButtons; Color.Empty is the
			// default.
			get;
			set;
		} = Color.Empty;

		/// <summary>
		/// Default c-tor
		/// </summary>
		public C1DropDownControl()
		{
			// Init runs inside the constructor, so overrides of DropDownFormCreationTime and
			// DefaultDropDownFormClassName in a derived class are called before that class's own
			// constructor body runs.
			Init();
		}

		/// <summary>
		/// Initializes the object
		/// </summary>
		private void Init()
		{
			// Initialize the flags updater.
			_visibleButtonsUpdateValidator = FlagsConverter.NewUpdateValidator(this, "VisibleButtons");

			// One timer serves spin auto-repeat. It starts at INTERVAL0, and DropDownTimer_Tick
			// shortens the interval while the button stays pressed.
			_dropDownTimer = new System.Windows.Forms.Timer();
			_dropDownTimer.Interval = INTERVAL0;
			_dropDownTimer.Tick += new EventHandler(DropDownTimer_Tick);

			_topMarginRect = Rectangle.Empty;
			_comboButtonArea = Rectangle.Empty;
			_upButtonArea = Rectangle.Empty;
			_downButtonArea = Rectangle.Empty;
			_modalButtonArea = Rectangle.Empty;
			_customButtonArea = Rectangle.Empty;

			// The class name starts as the 'none' text before InitializeDropDownForm runs, so that
			// call falls back to DefaultDropDownFormClassName.
			_dropDownFormClassName = GaldaZoStrings.strNoneText;

			// With CreationTime.Default the form is built now. With OnFirstCall, _dropDownForm
			// stays null until OpenDropDownInternal creates it on the first open.
			if (DropDownFormCreationTime == CreationTime.Default)
			{
				InitializeDropDownForm();
			}

			// Created once here. ShouldSerializeButtonImages and ResetButtonImages dereference
			// this instance directly.
			_buttonImages = new ButtonImages(this);
			AutoOpen = false;
		}

		/// <summary>
		/// Overridden
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaching from the parent first removes the control from its container before
				// the dropdown forms are released.
				this.Parent = null;
				// The default form and any assigned form are each unlinked (owner control, owner
				// form, parent) before disposal, so no form keeps a reference back to this
				// control.
				if (_defaultDropDownForm != null)
				{
					_defaultDropDownForm.SetOwnerControl(null);
					_defaultDropDownForm.Owner = null;
					_defaultDropDownForm.Parent = null;
					_defaultDropDownForm.Dispose();
					_defaultDropDownForm = null;
				}
				if (_dropDownForm != null)
				{
					_dropDownForm.SetOwnerControl(null);
					_dropDownForm.Owner = null;
					_dropDownForm.Parent = null;
					_dropDownForm.Dispose();
					_dropDownForm = null;
				}
				// The tick handler is removed and the timer disposed, so no tick can reach a
				// disposed control.
				if (_dropDownTimer != null)
				{
					_dropDownTimer.Stop();
					_dropDownTimer.Tick -= new EventHandler(DropDownTimer_Tick);
					_dropDownTimer.Dispose();
					_dropDownTimer = null;
				}

				// The wrapper exists only if EffectiveCulture was ever read; the null-conditional
				// skips controls that UI Automation never queried.
				_uiaDropDown?.OnDispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region AutoOpen
		/// <summary>
		/// Indicates whether to open the combo box when the control receives the focus.
		/// </summary>
		[C1Description("C1DropDownControl.AutoOpen", "Indicates whether to open the combo box when the control receives the focus.")]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool AutoOpen
		{
			get;
			set;
		}
		#endregion
		#region DropDownFormCreationTime
		/// <summary>
		/// Specifies the DropDown form creation time.
		/// </summary>
		protected virtual CreationTime DropDownFormCreationTime
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				// Default means the form is created in Init. A derived class can return another
				// CreationTime; OnFirstCall defers creation to OpenDropDownInternal.
				return CreationTime.Default;
			}
		}
		#endregion
		#region ImagePlace
		/// <summary>
		/// Specifies the place of the image
		/// </summary>
		protected System.Drawing.Rectangle ImagePlace
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get { return _imagePlace; }
		}
		#endregion
		#region ReadOnly
		/// <summary>
		/// Determines whether the control is read-only.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				// The public ReadOnly keeps its own flag. CanEdit_OnReadOnlyChanged then makes the
				// base text box read-only when this flag is set or ActiveCalendar is false.
				if (value != _readOnly)
				{
					_readOnly = value;
					CanEdit_OnReadOnlyChanged();
				}
			}
		}

		/// <summary>
		/// Backed by _corners. OnThemeChanged resets it to 0 and then fills it from the theme's
		/// DropDown\Corners\ entries.
		/// </summary>
		internal new C1.Framework.Corners HasFloatingPlaceholder
		{
			get { return _corners; }
			set { _corners = value; }
		}

		/// <summary>
		/// Backed by _invalidBorderColor. OnThemeChanged sets it to SystemColors.ActiveBorder
		/// unless a custom theme supplies DropDown\BorderColor.
		/// </summary>
		internal Color DropDownBorderColor
		{
			get { return _invalidBorderColor; }
			set { _invalidBorderColor = value; }
		}
		
		/// <summary>
		/// Backed by _invalidListBackColor, which stays Color.Empty until a custom theme supplies
		/// DropDown\BackColor.
		/// </summary>
		internal Color DropDownBackColor
		{
			get { return _invalidListBackColor; }
			set { _invalidListBackColor = value; }
		}
		#endregion // end of ReadOnly
		#region Properties
		#region DropDownStyle
		/// <summary>
		/// Determines if base control can be edited.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DropDownControl.DropDownStyle", "Gets or sets a value specifying the style of the combo box.")]
		[DefaultValue(DropDownStyle.Default)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DropDownStyle DropDownStyle
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _dropDownStyle;
			}
			set
			{
				if (_dropDownStyle != value)
				{
					_dropDownStyle = value;
					// Default style keeps the text editable: I-beam cursor, select-all on entry,
					// ActiveCalendar true. Any other style, such as DropDownList, gets an arrow
					// cursor and the caret at the start, and turns ActiveCalendar off. The base
					// text box then becomes read-only while ReadOnly stays false, so the dropdown
					// still opens.
					if (value == DropDownStyle.Default)
					{
						this.Cursor = Cursors.IBeam;
						InitialSelection = InitialSelectionEnum.SelectAll;
						ActiveCalendar = true;
					}
					else
					{
						InitialSelection = InitialSelectionEnum.CaretAtStart;	// reset this value to be used when DropDownList is set before value
						this.Cursor = Cursors.Arrow;
						ActiveCalendar = false;
					}
					// The base read-only state is recomputed after ActiveCalendar changes, and
					// only then are derived classes told through OnDropDownStyleChanged.
					CanEdit_OnReadOnlyChanged();
					OnDropDownStyleChanged();
				}
			}
		}

		/// <summary>
		/// Gets value specifying the default initial selection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override InitialSelectionEnum DefaultInitialSelection
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				// Mirrors the choice made in the DropDownStyle setter: SelectAll for Default,
				// CaretAtStart for any other style.
				if (DropDownStyle == DropDownStyle.Default)
				{
					return InitialSelectionEnum.SelectAll;
				}
				else
				{
					return InitialSelectionEnum.CaretAtStart;
				}
			}
		}

		/// <summary>
		/// Called when the DropDownStyle property has changed.
		/// </summary>
		protected virtual void OnDropDownStyleChanged()
		{
		}
		#endregion // end of DropDownStyle
		#region CanEditText
		/// <summary>
		/// Determines if base control can be edited.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use DropDownStyle= DropDownStyle.DropDownList.")]
		public bool CanEditText
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				// The obsolete CanEditText is a plain alias for ActiveCalendar in both directions.
				return ActiveCalendar;
			}
			set
			{
				ActiveCalendar = value;
			}
		}

		/// <summary>
		/// Backed by _canEditText, and changing it only refreshes the caret. The DropDownStyle
		/// setter calls CanEdit_OnReadOnlyChanged itself to update the base read-only state. While
		/// this is false, ProcessKeyPress marks every character handled and ProcessKeyDown swallows
		/// Delete.
		/// </summary>
		internal new bool ActiveCalendar
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _canEditText;
			}
			set
			{
				if (_canEditText != value)
				{
					_canEditText = value;
					UpdateCaret();
				}
			}
		}

		private void CanEdit_OnReadOnlyChanged()
		{
			// The result is the state for the base text box: true when ReadOnly is set or
			// ActiveCalendar is false. For DropDownList style with ReadOnly false this gives true,
			// so typing is blocked but the dropdown stays usable.
			bool canEdit = (this.ReadOnly || !ActiveCalendar);
			if (base.ReadOnly != canEdit)
				base.ReadOnly = canEdit;

			// The caret is hidden or shown to match _canEditText whether or not the base state
			// changed.
			UpdateCaret();
		}
		#endregion
		#region Image
		/// <summary>
		/// Specifies the button image
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownControl.Image", "Specifies the button image.")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		public Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				if (_image != value)
				{
					// Comparing the old and new image sizes decides between a relayout and a
					// repaint. Replacing a null image with a 16×16 one compares Empty to 16×16 and
					// calls UpdateLayout, which recreates the handle. Swapping one 16×16 image for
					// another only invalidates.
					Size oldImageSize = Size.Empty;
					if (_image != null)
					{
						oldImageSize = _image.Size;
					}

					_image = value;

					Size newImageSize = Size.Empty;
					// Image and ImageList exclude each other. Setting an image while a list is set
					// drops the list and its index and key; the new image size then differs from
					// the empty old size, which forces a layout update.
					if (value != null && _imageList != null)
					{
						_imageIndex = -1;
						_imageKey = "";
						_imageList = null;
					}
					if (_image != null)
					{
						newImageSize = _image.Size;
					}
					//
					if (oldImageSize != newImageSize)
					{
						UpdateLayout();
					}
					else
						Invalidate();
				}
			}
		}
		#endregion // end of Image
		#region ImageIndex
		/// <summary>
		/// Specifies the index of the button image in the ImageList
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownControl.ImageIndex", "Specifies the index of the button image in the ImageList.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[RelatedImageList("ImageList")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[DefaultValue(-1)]
		[TypeConverter(typeof(ImageIndexConverter))]
		[Localizable(true)]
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
					// Setting any index other than -1 clears ImageKey, and ImageKey's setter
					// resets the index to -1 when given a non-empty key. GetImage checks the key
					// before the index. Only styles are refreshed here; Image and ImageList go
					// through UpdateLayout instead.
					if (_imageIndex != -1)
						_imageKey = "";
					UpdateStyles();
				}
			}
		}
		#endregion // end of ImageIndex
		#region ImageKey
		/// <summary>
		/// Specifies the key of the button image in the ImageList
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownControl.ImageKey", "Specifies the key of the button image in the ImageList.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[RelatedImageList("ImageList")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		[TypeConverter(typeof(ImageKeyConverter))]
		[Localizable(true)]
		public string ImageKey
		{
			get
			{
				return _imageKey;
			}
			set
			{
				if (string.Compare(_imageKey, value) != 0)
				{
					_imageKey = value;
					// A non-empty key takes over from ImageIndex by resetting it to -1. An empty
					// key leaves the index as it is.
					if (!string.IsNullOrEmpty(_imageKey))
						_imageIndex = -1;
					UpdateStyles();
				}
			}
		}
		#endregion // end of ImageKey
		#region DropDownImageList
		/// <summary>
		/// Specifies the ImageList to get the images to display in the drop down items
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownControl.DropDownImageList", "Specifies the ImageList to get the images to display in the drop down items.")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(null)]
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
					// ImageList and Image exclude each other, so assigning a list drops a directly
					// set image. The layout is always rebuilt because the list's ImageSize can
					// differ from the old image.
					_imageList = value;
					if (value != null && _image != null)
					{
						_image = null;
					}
					UpdateLayout();
				}
			}
		}
		#endregion // end of DropDownImageList
		#region ImagePadding
		/// <summary>
		/// Specifies the image padding.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownControl.ImagePadding", "Specifies the image padding.")]
		[RefreshProperties(RefreshProperties.All)]
		public Padding ImagePadding
		{
			get
			{
				return _imagePadding;
			}
			set
			{
				// Every assignment recreates the handle, even when the padding is unchanged. The
				// padding feeds ImageExtent and the image rectangle in CalcSizeInternal.
				_imagePadding = value;
				this.UpdateLayout();
			}
		}

		private int ImageExtent
		{
			get
			{
				// Height the content needs. Without an image this is the font height; otherwise it
				// is the larger of the font height and the image height plus vertical padding.
				// Example: FontHeight 15, a 16-pixel image and padding 2 top and 2 bottom give
				// max(15, 20) = 20. ContentHeight returns this value.
				if (this.ImageHeight == 0)
					return this.FontHeight;
				else
					return Math.Max(this.FontHeight, this.ImageHeight + _imagePadding.Vertical);
			}
		}

		private int ImageHeight
		{
			get
			{
				// An assigned ImageList counts even when no key or index selects an image, so its
				// ImageSize height still enlarges ImageExtent.
				if (_imageList != null)
					return _imageList.ImageSize.Height;
				else if (_image != null)
					return _image.Height;
				else
					return 0;
			}
		}
		#endregion // end of ImagePadding
		#region VisibleButtons
		/// <summary>
		/// Specifies which buttons are visible.
		/// </summary>
		[C1Description("C1DropDownControl.VisibleButtons", "Specifies which buttons are visible.")]
		[C1Category("Behavior")]
		[DefaultValue(DropDownControlButtonFlags.UpDown | DropDownControlButtonFlags.DropDown)]
		[Localizable(true)]
		public virtual DropDownControlButtonFlags VisibleButtons
		{
			get
			{
				return _visibleButtons;
			}
			set
			{
				// The update validator decides whether the assignment takes effect; the setter
				// acts only when Compare returns true.
				if (_visibleButtonsUpdateValidator.Compare(_visibleButtons, value))
				{
					// XOR gives the bits that changed, not the previous value. Going from
					// UpDown|DropDown to DropDown passes UpDown to the handlers.
					DropDownControlButtonFlags oldFlags = _visibleButtons ^ value;
					_visibleButtons = value;
					VisibleButtonsChangedHandlers?.Invoke(this, oldFlags);

					// CalcSizeInternal reads the Show* properties, so only the buttons whose bits
					// are set get a rectangle.
					UpdateStyles();
				}
			}
		}

		/// <summary>
		/// Determines whether the arrow button is visible
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowDropDownButton
		{
			get
			{
				// Each Show* property tests and sets one bit of VisibleButtons, so every change
				// goes through that setter's validator and notification.
				return (this.VisibleButtons & DropDownControlButtonFlags.DropDown) == DropDownControlButtonFlags.DropDown;
			}
			set
			{
				if (value)
				{
					this.VisibleButtons |= DropDownControlButtonFlags.DropDown;
				}
				else
				{
					this.VisibleButtons &= ~DropDownControlButtonFlags.DropDown;
				}
			}
		}

		/// <summary>
		/// Determines whether the spin buttons are visible
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowUpDownButtons
		{
			get
			{
				return (this.VisibleButtons & DropDownControlButtonFlags.UpDown) == DropDownControlButtonFlags.UpDown;
			}
			set
			{
				if (value)
				{
					this.VisibleButtons |= DropDownControlButtonFlags.UpDown;
				}
				else
				{
					this.VisibleButtons &= ~DropDownControlButtonFlags.UpDown;
				}
			}
		}

		/// <summary>
		/// Determines whether the modal button is visible
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowModalButton
		{
			get
			{
				return (this.VisibleButtons & DropDownControlButtonFlags.Modal) == DropDownControlButtonFlags.Modal;
			}
			set
			{
				if (value)
				{
					this.VisibleButtons |= DropDownControlButtonFlags.Modal;
				}
				else
				{
					this.VisibleButtons &= ~DropDownControlButtonFlags.Modal;
				}
			}
		}

		/// <summary>
		/// Determines whether the custom button is visible
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowCustomButton
		{
			get
			{
				return (this.VisibleButtons & DropDownControlButtonFlags.Custom) == DropDownControlButtonFlags.Custom;
			}
			set
			{
				if (value)
				{
					this.VisibleButtons |= DropDownControlButtonFlags.Custom;
				}
				else
				{
					this.VisibleButtons &= ~DropDownControlButtonFlags.Custom;
				}
			}
		}
		#endregion // end of VisibleButtons
		#region InterceptArrowKeys
		/// <summary>
		/// Determines if the up/down buttons intercept and handle Up and Down arrow keys.
		/// </summary>
		[C1Description("C1DropDownControl.InterceptArrowKeys", "Determines if the up/down buttons intercept and handle Up and Down arrow keys.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool InterceptArrowKeys
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _interceptArrowKeys;
			}
			set
			{
				_interceptArrowKeys = value;
			}
		}
		#endregion // end of InterceptArrowKeys
		#region DropDownFormClassName
		/// <summary>
		/// Specifies the class name of the dropdown form to be used when the dropdown is open
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1DropDownControl.DropDownFormClassName", "Specifies the class name of a Form serving as the dropdown window.")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.DropDownFormClassNameConverter))]
		public virtual string DropDownFormClassName
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _dropDownFormClassName;
			}
			set
			{
				// Null and empty are normalised to the 'none' text, which selects the default
				// form.
				if (value == null || value.Length == 0)
					value = GaldaZoStrings.strNoneText;

				if (_dropDownFormClassName != value)
				{
					// Order matters here. Assigning DropDownForm resets _dropDownFormClassName to
					// 'none', so the new name is stored only after the form has been set.
					if (value == GaldaZoStrings.strNoneText)
					{
						this.DropDownForm = _defaultDropDownForm;
					}
					else
					{
						// In design mode, or when creation is deferred, no instance is built and
						// DropDownForm becomes null. The name is still kept, and
						// InitializeDropDownForm uses it when OnFirstCall creates the form on the
						// first open.
						ValidateDropDownFormClassName(value);
						if (!this.DesignMode && DropDownFormCreationTime == CreationTime.Default)
						{
							this.DropDownForm = CreateDropDownForm(value);
						}
						else
						{
							this.DropDownForm = null;
						}
					}
					_dropDownFormClassName = value;
				}
			}
		}
		//
		/// <summary>
		/// Determines whether the DropDownFormClassName should be serialized
		/// </summary>
		protected bool ShouldSerializeDropDownFormClassName()
		{
			// Only a custom class name is written by the designer; the 'none' text counts as the
			// default.
			return _dropDownFormClassName != GaldaZoStrings.strNoneText;
		}

		/// <summary>
		/// Resets the DropDownFormClassName property
		/// </summary>
		protected void ResetDropDownFormClassName()
		{
			this.DropDownFormClassName = GaldaZoStrings.strNoneText;
		}

		/// <summary>
		/// Hooks for derived classes to reject a class name or a form before it is used; both are
		/// empty here. ValidateDropDownForm runs only when an existing form is being replaced.
		/// </summary>
		internal virtual void ValidateDropDownFormClassName(string value)
		{
		}

		internal virtual void ValidateDropDownForm(object value)
		{
		}
		#endregion DropDownFormClassName
		#region DropDownForm
		/// <summary>
		/// Specifies the dropdown form to be used when the dropdown is open
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DropDownForm DropDownForm
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _dropDownForm;
			}
			set
			{
				// The current form is detached first. If it was registered under another owner
				// control, that control's _dropDownForm is cleared so it stops pointing at the
				// form. Any assignment, including null, then resets the class name to 'none'.
				if (_dropDownForm != null)
				{
					ValidateDropDownForm(value);
					if (_dropDownForm.OwnerControl != null && _dropDownForm.OwnerControl != this)
						_dropDownForm.OwnerControl._dropDownForm = null;

					_dropDownForm.SetOwnerControl(null);
					_dropDownForm = null;
				}
				//
				_dropDownFormClassName = GaldaZoStrings.strNoneText;
				//
				_dropDownForm = value;
				// A form taken over from another control is first removed from that control, then
				// bound to this one.
				if (_dropDownForm != null)
				{
					if (_dropDownForm.OwnerControl != null && _dropDownForm.OwnerControl != this)
						_dropDownForm.OwnerControl._dropDownForm = null;
					_dropDownForm.SetOwnerControl(this);
				}
			}
		}
		#endregion DropDownForm
		#region DefaultDropDownFormClassName
		/// <summary>
		/// Specifies the dropdown form class name by default
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual string DefaultDropDownFormClassName
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				// Null means no dropdown form is created by default. A derived control returns a
				// type name, which CreateDropDownForm resolves.
				return null;
			}
		}
		#endregion DefaultDropDownFormClassName
		#region DefaultDropDownForm
		/// <summary>
		/// Specifies the dropdown form to be used by default
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected DropDownForm DefaultDropDownForm
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _defaultDropDownForm;
			}
		}
		#endregion DefaultDropDownForm
		#region DefaultSize
		/// <summary>
		/// Specifies the default size of the control
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override System.Drawing.Size DefaultSize
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				// The default size is 200 pixels wide and as tall as PreferredHeightInternal.
				return new Size(200, PreferredHeightInternal);
			}
		}
		#endregion // end of DefaultSize
		#region DroppedDown
		/// <summary>
		/// Indicates whether the dropdown is displayed now
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DroppedDown
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _droppedDown;
			}
		}
		#endregion // end of DroppedDown
		#region ButtonWidth
		/// <summary>
		/// Width of each visible button
		/// </summary>
		[C1Description("C1DropDownControl.ButtonWidth", "Width of each visible button.")]
		[C1Category("DropDown")]
		[DefaultValue(0)]
		[Localizable(true)]
		public int ButtonWidth
		{
			[DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _buttonWidth;
			}
			set
			{
				// Out-of-range values are ignored without error: the width must be at least 0 and
				// less than the control's Width. Zero makes CalcSizeInternal use the system
				// vertical scroll bar width. An accepted change recreates the handle so the layout
				// is recomputed.
				if (value != _buttonWidth && value >= 0 && value < this.Width)
				{
					_buttonWidth = value;
					SafeRecreateHandle();
				}
			}
		}
		#endregion  // end of ButtonWidth
		#region GapHeight
		/// <summary>
		/// Distance in pixels between the control edge and the dropdown
		/// </summary>
		[C1Description("C1DropDownControl.GapHeight", "Distance in pixels between the control edge and the dropdown.")]
		[C1Category("DropDown")]
		[DefaultValue(2)]
		[Localizable(true)]
		public int GapHeight
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _gapHeight;
			}
			set
			{
				// Only a form that is already showing is repositioned at once.
				_gapHeight = value;
				if (_dropDownForm != null && !this.DesignMode && _dropDownForm.Visible)
					_dropDownForm.PositionDropDown(false);
			}
		}
		#endregion  // end of GapHeight
		#region MouseClickPassThrough
		/// <summary>
		/// Gets or sets the whether the mouse click event is consumed or passed through after closing the dropdown.
		/// </summary>
		[C1Description("C1DropDownControl.MouseClickPassThrough", "Gets or sets whether the mouse click event is consumed or passed through after closing the dropdown.")]
		[C1Category("DropDown")]
		[DefaultValue(false)]
		public bool MouseClickPassThrough
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _mouseClickPassThrough;
			}
			set
			{
				_mouseClickPassThrough = value;
			}
		}
		#endregion // end of MouseClickPassThrough
		#region DropDownFormAlign
		/// <summary>
		/// Alignment of the dropdown form relative to the control
		/// </summary>
		[C1Description("C1DropDownControl.DropDownFormAlign", "Alignment of the dropdown form relative to the control.")]
		[C1Category("DropDown")]
		[DefaultValue(DropDownFormAlignmentEnum.Default)]
		[Localizable(true)]
		public DropDownFormAlignmentEnum DropDownFormAlign
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _dropDownFormAlign;
			}
			set
			{
				if (_dropDownFormAlign != value)
				{
					_dropDownFormAlign = value;
					// Both DropDownFormAlignChanged and DropDownAlignChanged are raised because
					// DropDownAlign is derived from this value.
					OnDropDownFormAlignChanged(EventArgs.Empty);
					OnDropDownAlignChanged(EventArgs.Empty);
					if (!this.DesignMode && _dropDownForm != null && _dropDownForm.Visible)
						_dropDownForm.PositionDropDown(false);
				}
			}
		}
		#endregion // end of DropDownFormAlign
		#region ButtonCursor
		/// <summary>
		/// The cursor that is displayed when the mouse is over a button.
		/// </summary>
		[C1Description("C1DropDownControl.ButtonCursor", "The cursor that is displayed when the mouse is over a button.")]
		[C1Category("Appearance")]
		public Cursor ButtonCursor
		{
			[DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _buttonCursor;
			}
			set
			{
				// Null falls back to the arrow cursor, so ShouldSerializeButtonCursor can call
				// Equals without a null check. The event is raised on every assignment, even when
				// the cursor is the same.
				_buttonCursor = (value != null) ? value : Cursors.Arrow;
				OnButtonCursorChanged(EventArgs.Empty);
			}
		}
		#region gnrshouldserializeButtonCursor
		/// <summary>
		/// gets a value indicating whether contents should serialize (non-UI).
		/// </summary>
		/// <returns>Returns the result of whether contents are to be serialized.</returns>
		protected bool ShouldSerializeButtonCursor()
		{
			return !_buttonCursor.Equals(Cursors.Arrow);
		}
		#endregion gnrshouldserializeButtonCursor
		#region gnrresetButtonCursor
		/// <summary>
		/// reset non-serializable properties to its default value
		/// </summary>
		protected void ResetButtonCursor()
		{
			ButtonCursor = Cursors.Arrow;
		}
		#endregion gnrresetButtonCursor
		#endregion ButtonCursor
		#region ButtonImages
		/// <summary>
		/// Buttons images
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonImages ButtonImages
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _buttonImages;
			}
			set
			{
				// Replacing the collection repaints the non-client frame, the same refresh that
				// follows every button state change.
				_buttonImages = value;
				RefreshNonClientFrame();
			}
		}
		#region gnrshouldserializeButtonImages
		/// <summary>
		/// gets a value indicating whether contents should serialize (non-UI).
		/// </summary>
		/// <returns>Returns the result of whether contents are to be serialized.</returns>
		protected bool ShouldSerializeButtonImages()
		{
			// Serialised only when at least one button image is set.
			return _buttonImages.HasImage();
		}
		#endregion gnrshouldserializeButtonImages
		#region gnrresetButtonImages
		/// <summary>
		/// reset non-serializable properties to its default value
		/// </summary>
		protected void ResetButtonImages()
		{
			_buttonImages.Reset();
			RefreshNonClientFrame();
		}
		#endregion gnrresetButtonImages
		#endregion // end of ButtonImages

		#region Cursor
		/// <summary>
		/// Gets or sets the cursor displayed over the text area.
		/// </summary>
		public override Cursor Cursor
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return base.Cursor;
			}
			set
			{
				// The base cursor always changes. _textCursor follows only outside assignments,
				// not the temporary swaps OnMouseMove makes, so the right text cursor comes back
				// when the pointer leaves the buttons. Null resets it to the I-beam.
				base.Cursor = value;

				if (!_bCursorChanging)
				{
					_textCursor = (value != null) ? value : Cursors.IBeam;
				}
			}
		}
		#endregion Cursor
		#region DropDownAlign
		/// <summary>
		/// Alignment of the dropdown form relative to the control
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HorizontalAlignment DropDownAlign
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				// Default alignment defers to the form's own DropDownAlign. Center and Right map
				// across, and every other value, including Default with no form, becomes Left.
				DropDownFormAlignmentEnum ddformalign = this.DropDownFormAlign;
				if (ddformalign == DropDownFormAlignmentEnum.Default && _dropDownForm != null)
					ddformalign = _dropDownForm.DropDownAlign;
				switch (ddformalign)
				{
					case DropDownFormAlignmentEnum.Center:
						return HorizontalAlignment.Center;
					case DropDownFormAlignmentEnum.Right:
						return HorizontalAlignment.Right;
				}
				return HorizontalAlignment.Left;
			}
			set
			{
				// Only the three HorizontalAlignment values are mapped, so this property cannot
				// set DropDownFormAlignmentEnum.Default.
				switch (value)
				{
					case HorizontalAlignment.Left:
						this.DropDownFormAlign = DropDownFormAlignmentEnum.Left;
						break;
					case HorizontalAlignment.Right:
						this.DropDownFormAlign = DropDownFormAlignmentEnum.Right;
						break;
					case HorizontalAlignment.Center:
						this.DropDownFormAlign = DropDownFormAlignmentEnum.Center;
						break;
				}
			}
		}
		#endregion // end of DropDownAlign
		#region CustomAreaPlace
		/// <summary>
		/// Specifies the custom area place rectangle
		/// </summary>
		protected System.Drawing.Rectangle CustomAreaPlace
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get                              
			{
				return _customAreaPlace;
			}
		}
		#endregion // end of CustomAreaPlace
		#region CustomAreaWidth
		/// <summary>
		/// Specifies the custom area width
		/// </summary>
		protected int CustomAreaWidth
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return m_customAreaWidth;
			}
			set
			{
				m_customAreaWidth = value;
			}
		}
		#endregion // end of CustomAreaWidth
		#region UpDownButtonAlignment
		/// <summary>
		/// Gets or sets the alignment of the spin button
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DropDownControl.UpDownButtonAlignment", "Gets or sets the alignment of the spin button.")]
		[DefaultValue(UpDownButtonAlignment.Default)]
		public UpDownButtonAlignment UpDownButtonAlignment
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return _upDownButtonAlignment;
			}
			set
			{
				if (_upDownButtonAlignment != value)
				{
					_upDownButtonAlignment = value;
					this.UpdateStyles();
				}
			}
		}
		#endregion  // endof UpDownButtonAlignment
		#region HIDDEN
		/// <summary>
		/// Contents of the textbox.
		/// </summary>
		/// <remarks>Converted into string[] value.</remarks>
		[
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never ),
		DebuggerNonUserCode,
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public string[] Lines
		{
			[System.Diagnostics.DebuggerStepThrough, DebuggerNonUserCode]
			get
			{
				return base.Lines;
			}
			set
			{
				base.Lines = value;
			}
		}
		//
		/// <summary>
		/// settable, not visible .NET property
		/// </summary>
		[
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never ),
		DebuggerNonUserCode,
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public new ScrollBars ScrollBars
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
		//
		/// <summary>
		/// settable, not visible .NET property
		/// </summary>
		[
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never ),
		DebuggerNonUserCode,
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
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
		//
		/// <summary>
		/// usable value being turned off
		/// </summary>
		[
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never ),
		DebuggerNonUserCode,
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public override bool Multiline
		{
			get
			{
				return base.Multiline;
			}
			// Assignments are discarded, so the control stays single-line; the getter still
			// reports the base value.
			set
			{
			}
		}
		//
		/// <summary>
		/// settable, not visible .NET property
		/// </summary>
		[
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never ),
		DebuggerNonUserCode,
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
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
		#endregion // end of HIDDEN
		#endregion // end of Properties

		#region Multiple update methods
		/// <summary>
		/// Converts a value to proposed value without changing the control's value.
		/// </summary>
		/// <param name="value">The value to parse</param>
		public override void SetProposedValue(object value)
		{
			// Outside edit mode only DropDownList style takes the value, by assigning Value
			// directly. Other styles ignore the call.
			if (this.EditMode)
			{
				base.SetProposedValue(value);
			}
			else if (this.DropDownStyle == DropDownStyle.DropDownList)
			{
				this.Value = value;
			}
		}
		#endregion
		#region Dropdown handling
		internal void OpenDropDownInternal(bool parse)
		{
			// The flag stays set until the end, so OnGotFocus, raised by the Focus call below,
			// does not start a nested open through AutoOpen.
			_openingDropDown = true;
			// Deferred creation: with CreationTime.OnFirstCall the form is built on the first
			// open.
			if (_dropDownForm == null && DropDownFormCreationTime == CreationTime.OnFirstCall)
			{
				InitializeDropDownForm();
			}
			// Nothing happens when the dropdown is already open, when the public ReadOnly is set,
			// or when there is no form. Base read-only state from a non-default DropDownStyle does
			// not block opening.
			if (!_droppedDown && !ReadOnly && (_dropDownForm != null))
			{
				if (this.CanFocus && !this.Focused)
					this.Focus();

				// Handlers of the obsolete DropDownOpening and of BeforeDropDownOpen share this
				// CancelEventArgs. Setting Cancel aborts the open with no state changed.
				CancelEventArgs e = new CancelEventArgs();
				OnBeforeDropDownOpen(e);
				if (!e.Cancel)
				{
					// When parse is true, the current text is parsed with a copy of ErrorInfo, and
					// only a successful result is passed to SetProposedValue. A failed parse is
					// ignored and the dropdown opens anyway.
					if (parse)
					{
						object parsedObject;

						if (ParseContent(out parsedObject, this.ErrorInfo.Clone()) == ParseResult.OK)
						{
							SetProposedValue(parsedObject);
						}
					}
					//
					System.Windows.Forms.Form topfm = FindForm();
					_dropDownForm.Owner = topfm;
					// When this control sits inside another DropDownForm, the outer form records
					// this control as its open child and the new form records its parent. The
					// outer form's owner events are unhooked, focusingParent is true only while
					// the new form is shown, and TopMost keeps the child above the outer form.
					if (topfm is DropDownForm)
					{
						DropDownForm frm = (DropDownForm)topfm;	// nested or top window
						frm.ownerDropDown = this;
						_dropDownForm.parentDropDownForm = frm;
						frm.UnhookOwnerEvents();
						frm.focusingParent = true;
						_dropDownForm.TopMost = true;
						try
						{
							_dropDownForm.ShowDropDown(null, false);
						}
						finally
						{
							frm.focusingParent = false;
						}
					}
					else
					{
						// For an ordinary host form, the dropdown is shown with the host as owner
						// and is given the host's TopMost flag.
						bool before = false;
						if (topfm != null)
						{
							before = topfm.TopMost;
						}
						_dropDownForm.SetOwnerControl(this);
						_dropDownForm.ShowDropDown(topfm, before);
					}
					//
					OnDropDownOpened(EventArgs.Empty);
					// _droppedDown is set only after the DropDownOpened handlers run, so they
					// still read DroppedDown as false.
					_droppedDown = true;
				}
			}
			_openingDropDown = false;
		}

		/// <summary>
		/// Displays the dropdown.
		/// </summary>
		public virtual void OpenDropDown()
		{
			// The text is parsed first unless TextDetached is set.
			OpenDropDownInternal(!TextDetached);
		}

		/// <summary>
		/// Hides the dropdown.
		/// </summary>
		public void CloseDropDown()
		{
			this.CloseDropDown(true);

		}

		/// <summary>
		/// Hides the dropdown.
		/// </summary>
		/// <param name="doPost">Whether the changes are posted.</param>
		public virtual void CloseDropDown(bool doPost)
		{
			// Closing also moves focus back to this control.
			CloseDropDownInternal(doPost, true);
		}

		internal void CloseDropDownInternal(bool doPost, bool setFocus)
		{
			// If the dropdown is not open or the form is not visible, only _droppedDown is cleared
			// at the end and no events are raised.
			if (_droppedDown && _dropDownForm.Visible)
			{
				// The form bounds are taken before closing, so MouseClickPassThrough can tell
				// whether the click that closed it was inside the dropdown.
				Rectangle rect = _dropDownForm.Bounds;
				System.Windows.Forms.Form topfm = FindForm();
				// Focus is restored by default. When this control is itself inside a DropDownForm,
				// it is restored only while that form's owner still has it dropped down.
				bool gainedfocusfromformactivate = true;
				if ((topfm is DropDownForm))
				{
					C1DropDownControl owner = ((DropDownForm)topfm).OwnerControl;
					if (owner != null)
						gainedfocusfromformactivate = owner.DroppedDown;
				}
				//
				_droppedDown = false;
				//
				if (gainedfocusfromformactivate && setFocus)
					this.Focus();
				//
				_dropDownForm.Owner = null;
				// doPost chooses between commit and cancel. _droppedDown was cleared above, so
				// anything reentered from the focus change or the commit sees the dropdown as
				// closed.
				_dropDownForm.CommitOrCancel(doPost);
				//
				if ((topfm is DropDownForm))
				{
					DropDownForm frm = (DropDownForm)topfm;
					frm.ownerDropDown = null;
					if (_dropDownForm.parentDropDownForm != null)
					{
						// For a nested dropdown, if the active form is not the parent dropdown
						// form, the parent closes too. Otherwise the parent's owner events are
						// hooked again, undoing the unhook done when the child opened.
						if (System.Windows.Forms.Form.ActiveForm != _dropDownForm.parentDropDownForm)
							_dropDownForm.parentDropDownForm.CloseDropDown();
						else
							_dropDownForm.parentDropDownForm.HookOwnerEvents();
						_dropDownForm.parentDropDownForm = null;
					}
				}
				//
				DropDownClosedEventArgs e = new DropDownClosedEventArgs(doPost);
				OnDropDownClosed(e);

				// Focus is set again after the DropDownClosed handlers have run, and then the text
				// selection is refreshed.
				if (gainedfocusfromformactivate && setFocus)
					this.Focus();

				UpdateSelection();

				// With MouseClickPassThrough, the left button held outside the old dropdown bounds
				// and over the dropdown button sets _comboClickPass. When the same click then
				// reaches WndProc as WM_LBUTTONDOWN, it does not reopen the dropdown. The point is
				// turned into client coordinates and offset by PreviousRect to match
				// _comboButtonArea.
				if (this.MouseClickPassThrough)
				{
					Point pt = Control.MousePosition;
					bool bInside = rect.Contains(pt);

					pt = this.PointToClient(pt);
					pt.Offset(PreviousRect.left, PreviousRect.top);

					if ((!bInside) && (this._comboButtonArea.Contains(pt)) && ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left))
						_comboClickPass = true;
				}

				// A renderer that shows the dropdown button as hot needs a frame repaint after
				// closing.
				if (((IDropDownRenderer)ControlPropertyStore).IsDropDownHot)
				{
					this.RefreshNonClientFrame();
				}

			}
			_droppedDown = false;
		}
		#endregion // end of Dropdown handling
		#region Up Down
		/// <summary>
		/// Handles the up down image click, typically from up arrow key, but also from mousewheel
		/// </summary>
		public virtual void SpinUp()
		{
			// Raises the same event as a click on the up spin button, with a step of +1; SpinDown
			// uses -1.
			OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
		}
		/// <summary>
		/// Handles the up down image click, typically from down arrow key, but also from mousewheel
		/// </summary>
		public virtual void SpinDown()
		{
			OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
		}
		#endregion // end of Up Down

		/// <summary>
		/// Let other code in the assembly raise the modal and custom click events as if those
		/// buttons had been clicked.
		/// </summary>
		internal void RaiseModalButtonClick()
		{
			OnModalButtonClick(EventArgs.Empty);
		}

		internal void RaiseCustomButtonClick()
		{
			OnCustomButtonClick(EventArgs.Empty);
		}
		#region Events

		/// <summary>
		/// Fires just before the dropdown is opened.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1DropDownControl.DropDownOpening", "Occurs just before the dropdown is opened.")]
#pragma warning disable 0618
		[Obsolete("DropDownOpening is Obsolete. Use BeforeDropDownOpen instead.")]
#pragma warning restore 0618
		[Browsable(false)]
		public event EventHandler DropDownOpening
		{
			add
			{
				this.Events.AddHandler(_fkEventDropDownOpening, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventDropDownOpening, value);
			}
		}

		/// <summary>
		/// Fires just before the dropdown is opened.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1DropDownControl.DropDownOpening", "Occurs just before the dropdown is opened.")]
		public event CancelEventHandler BeforeDropDownOpen;		
		
		/// <summary>
		/// Fires after the dropdown is opened.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1DropDownControl.DropDownOpened", "Occurs after the dropdown is opened.")]
		public event EventHandler DropDownOpened
		{
			add
			{
				this.Events.AddHandler(_fkEventDropDownOpened, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventDropDownOpened, value);
			}
		}


#pragma warning disable 0618
		/// <summary>
		/// Raises the <see cref="E:DropDownOpening"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		[Obsolete("OnDropDownOpening is Obsolete. Use OnBeforeDropDownOpen instead.")]
		protected virtual void OnDropDownOpening(EventArgs e)
		{
			// Handlers are read back from Events under the key the add accessor used; a missing
			// entry means there are no subscribers.
			EventHandler handler = (EventHandler)(this.Events[_fkEventDropDownOpening]);
			if (handler != null)
				handler(this, e);
		}
#pragma warning restore 0618
		/// <summary>
		/// Raises the <see cref="E:BeforeDropDownOpen"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeDropDownOpen(CancelEventArgs e)
		{
#pragma warning disable 0618
			// The obsolete event is raised first and receives the same CancelEventArgs instance.
			OnDropDownOpening(e);
#pragma warning restore 0618

			if (BeforeDropDownOpen != null)
			{
				BeforeDropDownOpen(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:DropDownOpened"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnDropDownOpened(EventArgs e)
		{
			EventHandler handler = (EventHandler)(this.Events[_fkEventDropDownOpened]);
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Fires after the dropdown is closed.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1DropDownControl.DropDownClosed", "Occurs when the dropdown has been closed.")]
		public event DropDownClosedEventHandler DropDownClosed
		{
			add
			{
				this.Events.AddHandler(_fkEventDropDownClosed, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventDropDownClosed, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:DropDownClosed"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:DropDownClosedEventArgs"/> that contains the event data.</param>
		protected virtual void OnDropDownClosed(DropDownClosedEventArgs e)
		{
			DropDownClosedEventHandler handler = (DropDownClosedEventHandler)(this.Events[_fkEventDropDownClosed]);
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Fires when Up Down button is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1DropDownControl.UpDownButtonClick", "Occurs when UpDown buttons are clicked.")]
		public event UpDownButtonClickEventHandler UpDownButtonClick
		{
			add
			{
				this.Events.AddHandler(_fkEventUpDownButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventUpDownButtonClick, value);
			}
		}

		/// <summary>
		/// Raises the the <see cref="E:UpDownButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:UpDownButtonClickEventArgs"/> containing the event data.</param>
		protected virtual void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			UpDownButtonClickEventHandler handler = (UpDownButtonClickEventHandler)(this.Events[_fkEventUpDownButtonClick]);
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Fires when Modal button is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1DropDownControl.ModalButtonClick", "Occurs when the Modal button is clicked.")]
		public event EventHandler ModalButtonClick
		{
			add
			{
				this.Events.AddHandler(_fkEventModalButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventModalButtonClick, value);
			}
		}

		/// <summary>
		/// Raises the the <see cref="E:ModalButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> containing the event data.</param>
		protected virtual void OnModalButtonClick(EventArgs e)
		{
			EventHandler handler = (EventHandler)(this.Events[_fkEventModalButtonClick]);
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Fires when Custom button is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1DropDownControl.CustomButtonClick", "Occurs when the Custom button is clicked.")]
		public event EventHandler CustomButtonClick
		{
			add
			{
				this.Events.AddHandler(_fkEventCustomButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventCustomButtonClick, value);
			}
		}

		/// <summary>
		/// Raises the the <see cref="E:CustomButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> containing the event data.</param>
		protected virtual void OnCustomButtonClick(EventArgs e)
		{
			EventHandler handler = (EventHandler)(this.Events[_fkEventCustomButtonClick]);
			if (handler != null)
				handler(this, e);
		}
		#region OnDropDownFormAlignChanged
		/// <summary>
		/// Fires when the value of the DropDownFormAlign property has changed.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1DropDownControl.DropDownFormAlignChanged", "Occurs when the value of the DropDownFormAlign property has changed.")]
		public event EventHandler DropDownFormAlignChanged
		{
			add
			{
				this.Events.AddHandler(_fkEventDropDownFormAlignChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventDropDownFormAlignChanged, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:DropDownFormAlignChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected void OnDropDownFormAlignChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)(this.Events[_fkEventDropDownFormAlignChanged]);
			if (handler != null)
				handler(this, e);
		}
		#endregion  // end of OnDropDownFormAlignChanged

		/// <summary>
		///	Event fired when the value of VisibleButtons property is changed.
		/// </summary>
		internal event EventHandler<DropDownControlButtonFlags> VisibleButtonsChangedHandlers = null;

		/// <summary>
		///	Event fired when the value of DropDownAlign property is changed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler DropDownAlignChanged = null;

		/// <summary>
		/// Raises the <see cref="DropDownAlignChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void OnDropDownAlignChanged(EventArgs e)
		{
			// Unlike most events here, this one uses a field-backed delegate rather than the
			// Events list.
			DropDownAlignChanged?.Invoke(this, e);
		}
		#region OnButtonCursorChanged
		/// <summary>
		/// Event fired when the value of ButtonCursor property is changed.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1DropDownControl.ButtonCursorChanged", "Event fired when the value of ButtonCursor property is changed.")]
		public event EventHandler ButtonCursorChanged
		{
			add
			{
				this.Events.AddHandler(_fkEventButtonCursorChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(_fkEventButtonCursorChanged, value);
			}
		}

		/// <summary>
		/// Raises the ButtonCursorChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs containing the event data.</param>
		protected virtual void OnButtonCursorChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)(this.Events[_fkEventButtonCursorChanged]);
			if (handler != null)
				handler(this, e);
		}
		#endregion end of OnButtonCursorChanged
		#region MultilineChanged
		/// <summary>
		/// Bogus MultilineChanged event hidden from the designer.
		/// </summary>
		/// <remarks>
		/// We need to hide this event because the DropDownControl can't be multi-lined.
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MultilineChanged
		{
			add
			{
				base.MultilineChanged += value;
			}
			remove
			{
				base.MultilineChanged -= value;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Determines whether the placeholder is drawn.
		/// </summary>
		protected override bool ShouldDrawPlaceholder()
		{
			// The placeholder is hidden while the dropdown is open.
			return base.ShouldDrawPlaceholder() && (!this._droppedDown);
		}

		/// <summary>
		/// Hook that fires immediately after Create DropdownForm called
		/// </summary>
		/// <param name="dropDownForm">New Created DropDownForm</param>
		protected virtual void OnCreateDropDownFrom(DropDownForm dropDownForm)
		{
			// Called only from InitializeDropDownForm. The subscription forwards the form's
			// visibility changes to OnDropDownFormVisibleChanged, an empty hook for derived
			// controls.
			dropDownForm.VisibleChanged += new EventHandler(_dropDownForm_VisibleChanged);
		}

		private void _dropDownForm_VisibleChanged(object sender, EventArgs e)
		{
			OnDropDownFormVisibleChanged(((Form)sender).Visible);
		}

		internal virtual void OnDropDownFormVisibleChanged(bool visible)
		{
		}

		#region Layout
		/// <summary>
		/// Gets the minimum size of the control's editing area (for the parent control's layout trace routines).
		/// </summary>
		protected override Size MinSizeInternal
		{
			get
			{
				Size size = base.MinSizeInternal;
				// The button strip width is added, so the minimum layout size leaves room for the
				// buttons as well as the text.
				size.Width += this._topMarginRect.Width;	// extra area
				return size;
			}
		}

		/// <summary>
		/// CalcSize override
		/// </summary>
		protected override void CalcSizeInternal()
		{
			// Starts from the cached client rectangle and subtracts borders, buttons, image and
			// custom area. The result gives the text rectangle (PreviousRect) and the area before
			// margins (BoundsRect). Button rectangles are shifted by left and top, the negated
			// origin of the cached client rectangle.
			C1.Util.Win.Win32.RECT content = CachedClientRect;
			C1.Util.Win.Win32.RECT totalBefore;
			int left = -content.left;	// may be negative
			int top = -content.top;

			bool hasPaddingInternal= HasPaddingInternal;

			content.Deflate(base.BorderWidth, base.BorderHeight);

			int buttonWidth;

			// Every button gets the same width: ButtonWidth, or the system vertical scroll bar
			// width when ButtonWidth is 0.
			buttonWidth = (this._buttonWidth == 0) ? SystemInformation.VerticalScrollBarWidth : this._buttonWidth;		// fixed width of all buttons

			// Buttons take the full height inside the borders.
			int buttonHeight = content.bottom - content.top;

			this._imagePlace = this._customButtonArea = this._modalButtonArea = this._comboButtonArea = this._upButtonArea = this._downButtonArea = this._customAreaPlace = Rectangle.Empty;

			// The custom area is used only when its width is positive and smaller than the content
			// width.
			bool bCustomAreaWidth = ((this.m_customAreaWidth > 0) && (this.m_customAreaWidth < content.right - content.left));

			// pad is the renderer's spacing between adjacent buttons. check stays true until the
			// first button is placed, so the first button gets no spacing.
			int pad = ((IDropDownRenderer)ControlPropertyStore).ButtonWidth;
			bool check = true;
			// Left-to-right layout places buttons from the right edge inward, in the order custom,
			// modal, dropdown, spin. Each moves content.right and _topMarginRect.X left by one
			// button width, plus pad after the first. Example with button width 17, pad 0, and
			// only the dropdown and spin buttons shown: dropdown at right-17, spin at right-34,
			// and a strip 34 wide.
			if (this.RightToLeft == RightToLeft.No)
			{
				if (bCustomAreaWidth)
					content.left += this.m_customAreaWidth + 2;

				this._topMarginRect = new Rectangle(content.right + left, content.top + top, 0, buttonHeight);

				if (ShowCustomButton)
				{
					content.right -= buttonWidth;
					this._topMarginRect.X -= buttonWidth;
					this._customButtonArea = this._topMarginRect;
					this._customButtonArea.Width = buttonWidth;
					this._topMarginRect.Width += buttonWidth;

					check = false;
				}
				if (ShowModalButton)
				{
					content.right -= buttonWidth + (check ? 0 : pad);
					this._topMarginRect.X -= buttonWidth + (check ? 0 : pad);
					this._modalButtonArea = this._topMarginRect;
					this._modalButtonArea.Width = buttonWidth;
					this._topMarginRect.Width += buttonWidth;

					check = false;

				}
				if (ShowDropDownButton)
				{
					content.right -= buttonWidth + (check ? 0 : pad);
					this._topMarginRect.X -= buttonWidth + (check ? 0 : pad);
					this._comboButtonArea = this._topMarginRect;
					this._comboButtonArea.Width = buttonWidth;
					this._topMarginRect.Width += buttonWidth;

					check = false;
				}
				if (ShowUpDownButtons)
				{
					content.right -= buttonWidth + (check ? 0 : pad);
					this._topMarginRect.X -= buttonWidth + (check ? 0 : pad);
					// Default alignment stacks the two spin halves in one column. With
					// buttonHeight 21, up is 10 high at the top and down is 10 high starting at
					// row 11, so the odd middle row belongs to neither.
					if (this.UpDownButtonAlignment == UpDownButtonAlignment.Default)
					{
						this._upButtonArea = new Rectangle(_topMarginRect.X, this._topMarginRect.Y, buttonWidth, buttonHeight / 2);
						this._downButtonArea = new Rectangle(this._topMarginRect.X, this._topMarginRect.Y + buttonHeight / 2 + (buttonHeight & 1), buttonWidth, buttonHeight / 2);
					}
					else if (this.UpDownButtonAlignment == UpDownButtonAlignment.UpLeftDownRight)
					{
						// Split alignment moves one spin button to the leading edge of the text
						// and shifts the text start right by a button width; the other stays in
						// the strip. Here up goes left and down goes right; the final branch does
						// the reverse.
						this._upButtonArea = new Rectangle(content.left + left, this._topMarginRect.Y, buttonWidth, buttonHeight);
						this._downButtonArea = new Rectangle(this._topMarginRect.X, _topMarginRect.Y, buttonWidth, buttonHeight);
						content.left += buttonWidth;
					}
					else
					{
						this._upButtonArea = new Rectangle(this._topMarginRect.X, _topMarginRect.Y, buttonWidth, buttonHeight);
						this._downButtonArea = new Rectangle(content.left + left, _topMarginRect.Y, buttonWidth, buttonHeight);
						content.left += buttonWidth;
					}
					// Only one button width is added to the strip, even when the two spin buttons
					// are split across both sides.
					this._topMarginRect.Width += buttonWidth;

					check = false;
				}

				// The image comes after anything already placed on the leading side. If the image
				// reports no height, it gets the full button height minus vertical padding, and
				// the text start moves past the image and its horizontal padding.
				if (ShowImage)
				{
					Size size = GetImageSize();
					if (size.Height <= 0)
						size.Height = buttonHeight - this.ImagePadding.Vertical;
					this._imagePlace = new Rectangle(content.left + left + this.ImagePadding.Left, content.top + top + this.ImagePadding.Top, size.Width, size.Height);
					content.left += size.Width + this.ImagePadding.Horizontal;
				}
				// The custom area rectangle is placed just before the final text start, using the
				// width reserved at the beginning.
				if (bCustomAreaWidth)
				{
					_customAreaPlace = new Rectangle(content.left + left - m_customAreaWidth - 2, content.top + top, m_customAreaWidth, content.bottom - content.top);
				}
			}
			else
			{
				// Right-to-left mirrors the layout. Buttons grow from the left edge, each new one
				// to the right of the previous, and the image and custom area are taken from the
				// right side of the text. In this branch pad is included in the strip's width.
				if (bCustomAreaWidth)
					content.right -= m_customAreaWidth + 2;

				this._topMarginRect = new Rectangle(content.left + left, content.top + top, 0, buttonHeight);

				if (ShowCustomButton)
				{
					content.left += buttonWidth + (check ? 0 : pad);
					this._topMarginRect.Width += buttonWidth + (check ? 0 : pad);
					this._customButtonArea = new Rectangle(this._topMarginRect.Right - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight);

					check = false;
				}
				if (ShowModalButton)
				{
					content.left += buttonWidth + (check ? 0 : pad);
					this._topMarginRect.Width += buttonWidth + (check ? 0 : pad);
					this._modalButtonArea = new Rectangle(this._topMarginRect.Right - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight);

					check = false;
				}
				if (ShowDropDownButton)
				{
					content.left += buttonWidth + (check ? 0 : pad);
					this._topMarginRect.Width += buttonWidth + (check ? 0 : pad);
					this._comboButtonArea = new Rectangle(this._topMarginRect.Right - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight);

					check = false;
				}
				if (ShowUpDownButtons)
				{
					content.left += buttonWidth + (check ? 0 : pad);
					this._topMarginRect.Width += buttonWidth + (check ? 0 : pad);
					if (this.UpDownButtonAlignment == UpDownButtonAlignment.Default)
					{
						this._upButtonArea = new Rectangle(this._topMarginRect.Right - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight / 2);
						this._downButtonArea = new Rectangle(this._upButtonArea.X, this._topMarginRect.Y + buttonHeight / 2 + (buttonHeight & 1), buttonWidth, buttonHeight / 2);
					}
					else if (this.UpDownButtonAlignment == UpDownButtonAlignment.UpLeftDownRight)
					{
						this._upButtonArea = new Rectangle(this._topMarginRect.Right - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight);
						this._downButtonArea = new Rectangle(content.right + left - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight);
						content.right -= buttonWidth;
					}
					else if (this.UpDownButtonAlignment == UpDownButtonAlignment.UpRightDownLeft)
					{
						this._downButtonArea = new Rectangle(this._topMarginRect.Right - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight);
						this._upButtonArea = new Rectangle(content.right + left - buttonWidth, this._topMarginRect.Y, buttonWidth, buttonHeight);
						content.right -= buttonWidth;
					}
					check = false;
				}

				if (ShowImage)
				{
					Size size = GetImageSize();
					if (size.Height <= 0)
						size.Height = buttonHeight - this.ImagePadding.Vertical;
					this._imagePlace = new Rectangle(content.right + left - size.Width - this.ImagePadding.Right, content.top + top + ImagePadding.Top, size.Width, size.Height);
					content.right -= size.Width + this.ImagePadding.Horizontal;
				}
				if (bCustomAreaWidth)
				{
					_customAreaPlace = new Rectangle(content.right + 2 + left, content.top + top, m_customAreaWidth, content.bottom - content.top);
				}
			}

			// totalBefore keeps the rectangle after buttons and image but before margins; it
			// becomes BoundsRect.
			totalBefore = content;

			int leftMargin, rightMargin;
			// The margins swap sides in right-to-left, so the leading margin stays on the reading
			// side.
			if (this.RightToLeft == RightToLeft.No)
			{
				leftMargin = this.Margins.Left + BorderInset;
				rightMargin = this.Margins.Right + BorderInset;
			}
			else
			{
				leftMargin = this.Margins.Right + BorderInset;
				rightMargin = this.Margins.Left + BorderInset;
			}
			content.Deflate(leftMargin, this.Margins.Top + BorderInset, rightMargin, this.Margins.Bottom + BorderInset);

			// DropdownControl can overlap the buttons
			// keep the TextRect within content rect
			if (content.left > content.right)
				content.left = content.right = content.left + (content.left - content.right) / 2;

			// A collapsed rectangle becomes zero-size instead of inverted. Example: top 30 and
			// bottom 20 make both 30 + 10/2 = 35; the horizontal case above works the same way.
			if (content.top > content.bottom)
				content.top = content.bottom = content.top + (content.top - content.bottom) / 2;
			else if (this.VerticalAlign != VerticalAlignEnum.Top)
			{
				// space is the height left after one font line. Example: 20 pixels of content with
				// FontHeight 15 gives 5. Middle moves the top down 2, and Bottom moves it 5, or 4
				// when there is no internal padding.
				int space = (content.bottom - content.top) - this.FontHeight;
				if (space > 0)
				{
					switch (this.VerticalAlign)
					{
						case VerticalAlignEnum.Middle:
							content.top += space / 2;
							break;
						case VerticalAlignEnum.Bottom:
							content.top += space;
							if ((!hasPaddingInternal) && space > 0) content.top--;
							break;
					}
				}

				if (_imagePlace.Height > 0)
				{
					// The image is aligned against the whole cached client height, less the image
					// height and its vertical padding. Example: client height 24, image 16 and
					// padding 4 give 4, and Middle moves the image down 2. This happens only when
					// the text rectangle did not collapse and VerticalAlign is not Top.
					space = (CachedClientRect.bottom - CachedClientRect.top) - _imagePlace.Height - _imagePadding.Vertical;
					if (space > 0)
					{
						switch (this.VerticalAlign)
						{
							case VerticalAlignEnum.Middle:
								this._imagePlace.Y += space / 2;
								break;
							case VerticalAlignEnum.Bottom:
								this._imagePlace.Y += space;
								break;
						}
					}
				}
			}

			// When nothing was placed before the text and internal padding is on, the text is
			// indented by one more BorderInset.
			if ((content.left == totalBefore.left) && (hasPaddingInternal))
				content.left += BorderInset;
			//

			if (base.HasFloatingPlaceholder)
			{
				// With a floating placeholder, the text moves down one font line only if the
				// content is taller than the vertical padding plus two font lines. Example:
				// padding 2 + 2 and Font.Height 15 need more than 34 pixels.
				int verticalpad = this.Padding.Top + this.Padding.Bottom + this.Font.Height * 2;
				if (content.Height > verticalpad)
					content.top += this.Font.Height;
			}
			// PreviousRect is the text rectangle. WndProc and OnMouseMove add its left and top to
			// mouse points before testing the button rectangles.
			PreviousRect = content;
			BoundsRect = totalBefore;
		}
		#endregion
		#region Drawing
		/// <summary>
		/// Draws border and background
		/// </summary>
		/// <param name="g">Graphics</param>
		internal override void PaintContent(Graphics g)
		{
			// Paint order is border, buttons, custom area, image, and then the placeholder text
			// starting right of the image.
			this.DrawBorder(g, true);

			DrawArrowsAndButtons(g);

			this.DrawCustomArea(g);

			this.DrawImage(g, this._imagePlace);
			//
			this.DrawPlaceholderText(g, new Rectangle(this._imagePlace.Right, SystemInformation.BorderSize.Width, this.ClientRectangle.Width, this.ClientRectangle.Height));
		}

		/// <summary>
		/// Repaints the non-client area when the whole client area is invalidated.
		/// </summary>
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// When the whole client area is invalidated, WM_NCPAINT with wParam 1 (the whole
			// window region) is sent so the non-client frame repaints too.
			if (e.InvalidRect.Equals(this.ClientRectangle))
			{
				C1.Util.Win.Win32.SendMessage(this.Handle, WM_NCPAINT, (IntPtr)1, IntPtr.Zero);
			}
			base.OnInvalidated(e);
		}

		/// <summary>
		/// Gets the size of the image displayed in the control.
		/// </summary>
		protected virtual Size GetImageSize()
		{
			// Assumes an image exists; CalcSizeInternal calls this only when ShowImage is true.
			return GetImage().Size;
		}

		/// <summary>
		/// Gets whether an image is displayed in the control.
		/// </summary>
		protected virtual bool ShowImage
		{
			get
			{
				return GetImage() != null;
			}
		}

		private Image GetImage()
		{
			// Precedence: a directly set Image, then the ImageList by key, then by index. A list
			// with neither key nor index shows no image.
			if (_image != null)
				return _image;
			if (_imageList != null)
			{
				if (_imageKey != "")
					return _imageList.Images[_imageKey];
				if (_imageIndex != -1)
					return _imageList.Images[_imageIndex];
			}
			return null;
		}

		/// <summary>
		/// Draws the custom area.
		/// </summary>
		/// <param name="g">The surface on which to draw.</param>
		protected virtual void DrawCustomArea(Graphics g)
		{
		}

		private BorderState GetButtonState(ValidationFlags pressed, ValidationFlags hot)
		{
			// Priority is disabled, then pressed, then hot, then normal.
			if (!Enabled)
				return BorderState.Disabled;
			if (IsButtonStateSet(pressed))
				return BorderState.Pressed;
			if (IsButtonStateSet(hot))
				return BorderState.Hot;
			return BorderState.Normal;
		}

		/// <summary>
		///  Draws background behind and in the buttons
		/// </summary>
		/// <param name="g">
		///  Graphics
		/// </param>
		private void DrawArrowsAndButtons(Graphics g)
		{
			IDropDownRenderer renderer = (IDropDownRenderer)ControlPropertyStore;
			// A renderer that reports the open-dropdown look paints all five button areas itself,
			// and the default drawing is skipped.
			if (renderer.IsDropDownOpen)
			{
				renderer.PaintDropDown(this, g, this._upButtonArea, this._downButtonArea, this._comboButtonArea, this._modalButtonArea, this._customButtonArea);
				return;
			}

			bool showBorder = this.BorderStyle == BorderStyle.FixedSingle;

			if (ShowUpDownButtons)
			{
				// default spin buttons draw
				if ((_buttonImages.UpImage != null) && (_buttonImages.DownImage != null))
				{
					// Custom spin images are used only when both are set; otherwise the built-in
					// spin glyphs are drawn. Time and Date are the up button's pressed and hot
					// bits, Phone and Percent the down button's.
					DesignHelper.DrawButton(g, this._upButtonArea, GetButtonState(ValidationFlags.Time, ValidationFlags.Date), showBorder, "");
					DesignHelper.DrawButtonPicture(g, _buttonImages.UpImage, this._upButtonArea, ImageTransparentColor, this.Enabled, IsButtonStateSet(ValidationFlags.Time));
					DesignHelper.DrawButton(g, this._downButtonArea, GetButtonState(ValidationFlags.Phone, ValidationFlags.Percent), showBorder, "");
					DesignHelper.DrawButtonPicture(g, _buttonImages.DownImage, this._downButtonArea, ImageTransparentColor, this.Enabled, IsButtonStateSet(ValidationFlags.Phone));
				}
				else
					DesignHelper.DrawSpinButtons(g, this._upButtonArea, this._downButtonArea, GetButtonState(ValidationFlags.Time, ValidationFlags.Date), GetButtonState(ValidationFlags.Phone, ValidationFlags.Percent), showBorder);
			}

			if (ShowDropDownButton)
			{
				// drop down image
				if (_buttonImages.DropImage == null)
				{
					// Numeric is the dropdown button's pressed bit and Required its hot bit.
					DesignHelper.DrawArrowButton(g, this._comboButtonArea, GetButtonState(ValidationFlags.Numeric, ValidationFlags.Required), showBorder);
				}
				else
				{
					DesignHelper.DrawButton(g, this._comboButtonArea, GetButtonState(ValidationFlags.Numeric, ValidationFlags.Required), showBorder, "");
					DesignHelper.DrawButtonPicture(g, _buttonImages.DropImage, this._comboButtonArea, ImageTransparentColor, this.Enabled, IsButtonStateSet(ValidationFlags.Numeric));
				}
			}

			// draw modal button
			if (ShowModalButton)
			{
				if (_buttonImages.ModalImage == null)
				{
					// When DrawButton returns false, the embedded dotdotdot.ico is loaded, turned
					// into a bitmap and drawn instead. Both objects are created and disposed on
					// every paint.
					if (!DesignHelper.DrawButton(g, this._modalButtonArea, this.GetButtonState(ValidationFlags.Zip, ValidationFlags.Url), showBorder, "..."))
					{ 
						// by default an icon OR bitmap
						System.Drawing.Icon ico = new Icon(typeof(C1DropDownControl), "dotdotdot.ico");
						Bitmap img = ico.ToBitmap();
						ico.Dispose();

						DesignHelper.DrawButtonPicture(g, img, _modalButtonArea, ImageTransparentColor, this.Enabled, IsButtonStateSet(ValidationFlags.Zip));
						img.Dispose();
					}
				}
				// round button custom image
				else
				{
					DesignHelper.DrawButton(g, this._modalButtonArea, this.GetButtonState(ValidationFlags.Zip, ValidationFlags.Url), showBorder, "");
					DesignHelper.DrawButtonPicture(g, _buttonImages.ModalImage, _modalButtonArea, ImageTransparentColor, this.Enabled, IsButtonStateSet(ValidationFlags.Zip));
				}
			}


			// Custom button
			if (ShowCustomButton)
			{
				// The custom button's face is always drawn, and its picture only when CustomImage
				// is set.
				DesignHelper.DrawButton(g, this._customButtonArea, this.GetButtonState(ValidationFlags.Custom2, ValidationFlags.Custom1), showBorder, "");
				if (_buttonImages.CustomImage != null)
					DesignHelper.DrawButtonPicture(g, _buttonImages.CustomImage, this._customButtonArea, ImageTransparentColor, this.Enabled, IsButtonStateSet(ValidationFlags.Custom2));
			}
		}

		/// <summary>
		/// Draws the image that is displayed before the content on the left.
		/// </summary>
		/// <param name="g">
		/// The surface on which to draw.
		/// </param>
		/// <param name="bounds">
		/// The area in which to draw the image.
		/// </param>
		protected virtual void DrawImage(System.Drawing.Graphics g, System.Drawing.Rectangle bounds)
		{
			if (this.ShowImage)
			{
				// The image is drawn at its own size and clipped to bounds, never scaled.
				Image imag = this.GetImage();
				if (imag != null)
					g.DrawImageUnscaledAndClipped(imag, bounds);
			}
		}

		/// <summary>
		/// Draws the image that is displayed before the content on the left.
		/// </summary>
		/// <param name="g">
		/// The surface on which to draw.
		/// </param>
		/// <param name="dc">
		/// Windows device context.
		/// </param>
		/// <param name="bounds">
		/// The area in which to draw the image.
		/// </param>
		[
		Obsolete("This method is obsolete. Use DrawImage(Graphics g, Rectangle bounds) instead.")]
		protected virtual void DrawImage(System.Drawing.Graphics g, System.IntPtr dc, System.Drawing.Rectangle bounds)
		{
			// The device context argument is not used.
			DrawImage(g, bounds);
		}

		#endregion
		#region Input handling
		/// <summary>
		/// Stops the spin timer when the read-only state changes.
		/// </summary>
		protected override void OnReadOnlyChanged(EventArgs e)
		{
			// Stopping the timer ends any spin auto-repeat and resets its interval and counter.
			// The tick handler also ignores ticks while the control is read-only or disabled.
			if (_dropDownTimer.Enabled)
				StopDropDownTimer();
			base.OnReadOnlyChanged(e);
			// Caret visibility is applied again for the new state.
			UpdateCaret();
		}

		/// <summary>
		/// Stops the spin timer when the enabled state changes.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			if (_dropDownTimer.Enabled)
				StopDropDownTimer();
			base.OnEnabledChanged(e);
		}

		private Region GetButtonsRegion()
		{
			// The region covers the button strip plus the spin rectangles, which can lie outside
			// the strip when split to the other side of the text.
			Region region = new Region(_topMarginRect);
			region.Union(_upButtonArea);
			region.Union(_downButtonArea);
			return region;
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_MOUSEWHEEL:
					// Ctrl+wheel goes to the base text box. Otherwise, with the spin buttons shown
					// and the control not read-only, the wheel becomes a spin through OnMouseWheel
					// and the message is consumed.
					if ((Control.ModifierKeys & Keys.Control) == 0 && ShowUpDownButtons && !ReadOnly)
					{
						int x = C1.Util.Win.Win32.GET_X_LPARAM(m.LParam);
						int y = C1.Util.Win.Win32.GET_Y_LPARAM(m.LParam);
						int delta = C1.Util.Win.Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
						OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
						return;
					}
					break;
				case WM_LBUTTONDOWN:
				case WM_LBUTTONDBLCLK:
					{
						// Mouse coordinates are offset by PreviousRect to match the button
						// rectangles.
						Point pt = new Point(C1.Util.Win.Win32.GET_X_LPARAM(m.LParam), C1.Util.Win.Win32.GET_Y_LPARAM(m.LParam));
						pt.Offset(PreviousRect.left, PreviousRect.top);
						// A press inside the buttons never reaches the base text box, so the caret
						// and selection stay put. The control takes focus first, and press bits
						// are set only if that succeeded.
						if (GetButtonsRegion().IsVisible(pt) && !ReadOnly && this.CanFocus)
						{
							this.Focus();
							if (this.Focused)
							{
								// All AllRules bits are cleared. Then the hit button's captured
								// and pressed bits are set and its hot bit is cleared.
								SetPressState(ValidationFlags.AllRules, false);
								if (_customButtonArea.Contains(pt))
								{
									SetPressState(ValidationFlags.Custom2 | ValidationFlags.Custom3, true);
									SetPressState(ValidationFlags.Custom1, false);
								}
								else if (_modalButtonArea.Contains(pt))
								{
									SetPressState(ValidationFlags.Zip | ValidationFlags.Ssn, true);
									SetPressState(ValidationFlags.Url, false);
								}
								else if (_comboButtonArea.Contains(pt) && (!_comboClickPass || DroppedDown))
								{
									// Inside the dropdown button the press toggles the dropdown,
									// except while _comboClickPass is set and the dropdown is
									// closed. The pressed look is shown only when opening.
									if (!DroppedDown)
										SetPressState(ValidationFlags.Numeric | ValidationFlags.Alpha, true);
									SetPressState(ValidationFlags.Required, false);
									// ToggleDropDown does nothing within RECENTLY_CLOSED_INTERVAL
									// of the form last being visible, so a click that just closed
									// the dropdown does not reopen it.
									ToggleDropDown();
								}
								else if (_upButtonArea.Contains(pt))
								{
									SetPressState(ValidationFlags.Time | ValidationFlags.Currency, true);
									SetPressState(ValidationFlags.Date, false);
									// A spin button fires once on press, and the timer then
									// repeats the click while the button stays pressed.
									OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
									_dropDownTimer.Start();
								}
								else if (_downButtonArea.Contains(pt))
								{
									SetPressState(ValidationFlags.Phone | ValidationFlags.Email, true);
									SetPressState(ValidationFlags.Percent, false);
									OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
									_dropDownTimer.Start();
								}
								m.Result = IntPtr.Zero;
								RefreshNonClientFrame();
							}
							// Remembered so that the matching button-up is also kept from the base
							// text box.
							_buttonMouseDown = true;
							return;
						}
						_buttonMouseDown = false;
						break;
					}
				case WM_LBUTTONUP:
					{
						// Modal and custom clicks fire on release, and only if their pressed bit
						// is still set. OnMouseMove clears that bit when the pointer is dragged
						// off the button, so releasing elsewhere gives no click.
						_comboClickPass = false;
						bool modalClicked = IsButtonStateSet(ValidationFlags.Zip);
						bool customClicked = IsButtonStateSet(ValidationFlags.Custom2);
						SetPressState(ValidationFlags.AllRules, false);
						StopDropDownTimer();
						if (!customClicked && !modalClicked && !DroppedDown && Enabled && !ReadOnly)
						{
							// wParam 0 means no mouse button or modifier key is held. The hot bits
							// are then rebuilt from the release point, so the button under the
							// pointer shows as hot again.
							if (m.WParam.ToInt64() == 0L)
							{
								Point pt = new Point(C1.Util.Win.Win32.GET_X_LPARAM(m.LParam), C1.Util.Win.Win32.GET_Y_LPARAM(m.LParam));
								pt.Offset(PreviousRect.left, PreviousRect.top);
								SetPressState(ValidationFlags.Custom1, _customButtonArea.Contains(pt));
								SetPressState(ValidationFlags.Url, _modalButtonArea.Contains(pt));
								SetPressState(ValidationFlags.Required, _comboButtonArea.Contains(pt));
								SetPressState(ValidationFlags.Date, _upButtonArea.Contains(pt));
								SetPressState(ValidationFlags.Percent, _downButtonArea.Contains(pt));
							}
						}
						RefreshNonClientFrame();
						if (modalClicked)
							OnModalButtonClick(EventArgs.Empty);
						else if (customClicked)
							OnCustomButtonClick(EventArgs.Empty);
						if (_buttonMouseDown)
							return;
						break;
					}
				// The system cancelled the mouse mode, so all press bits and the pass-through flag
				// are dropped.
				case WM_CANCELMODE:
					_comboClickPass = false;
					SetPressState(ValidationFlags.AllRules, false);
					break;
				case WM_CONTEXTMENU:
					// DropDownList style without its own ContextMenuStrip shows no context menu.
					// While the dropdown is open, the request goes to the dropdown form instead.
					if (this.DropDownStyle == DropDownStyle.DropDownList && this.ContextMenuStrip == null)
						return;
					if (_droppedDown)
					{
						C1.Util.Win.Win32.SendMessage(_dropDownForm.Handle, WM_CONTEXTMENU, m.WParam, m.LParam);
						return;
					}
					break;
				case WM_GETOBJECT:
					// UI Automation clients that ask for the root object get UiaElement; in design
					// mode the base handling runs.
					if (m.LParam == (IntPtr)UiaRootObjectId && !this.DesignMode)
					{
						m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
						return;
					}
					break;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Clears the hot state of the buttons.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			// The MixedSet bits are cleared on leave and any auto-repeat stops. The frame repaints
			// when a cleared bit had been set, when the renderer shows the open dropdown, or when
			// it tracks the hot text box.
			ValidationFlags oldState = _pressState;
			SetPressState(ValidationFlags.MixedSet, false);
			StopDropDownTimer();
			base.OnMouseLeave(e);
			IDropDownRenderer renderer = (IDropDownRenderer)ControlPropertyStore;
			if (renderer.IsDropDownOpen || (oldState & ValidationFlags.MixedSet) != 0 || renderer.IsHotTextBox(this))
				RefreshNonClientFrame();
		}

		/// <summary>
		/// Updates the cursor and the hot and pressed state of the buttons.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The same offset as in WndProc makes the point comparable with the button rectangles.
			Point pt = new Point(e.X, e.Y);
			pt.Offset(PreviousRect.left, PreviousRect.top);

			Cursor cursor = null;
			// bounds is the control's size placed at 0,0. Points outside it and outside the
			// buttons and image leave the cursor as it is.
			Rectangle bounds = this.Bounds;
			bounds.X = 0;
			bounds.Y = 0;
			if (GetButtonsRegion().IsVisible(pt))
				cursor = _buttonCursor;
			else if (ShowImage && _imagePlace.Contains(pt))
				cursor = _buttonCursor;
			else if (bounds.Contains(pt))
				cursor = _textCursor;

			// Only a real change is applied, with _bCursorChanging set so the Cursor setter keeps
			// _textCursor and OnCursorChanged stays silent. The finally clears the flag even if
			// the assignment throws.
			if (cursor != null && !cursor.Equals(base.Cursor))
			{
				_bCursorChanging = true;
				try
				{
					base.Cursor = cursor;
				}
				finally
				{
					_bCursorChanging = false;
				}
			}

			if (Enabled && !ReadOnly)
			{
				bool changed = false;
				bool inModal = _modalButtonArea.Contains(pt);
				bool inCustom = _customButtonArea.Contains(pt);
				bool inCombo = _comboButtonArea.Contains(pt);
				bool inUp = _upButtonArea.Contains(pt);
				bool inDown = _downButtonArea.Contains(pt);
				// When hovering with no button pressed, each hot bit follows the pointer, and
				// changed is worked out with XOR before the bits are written. Moving from the up
				// half to the down half flips both Date and Percent, and the frame repaints once.
				if (e.Button == MouseButtons.None)
				{
					changed = IsButtonStateSet(ValidationFlags.Custom1) ^ inCustom
						|| IsButtonStateSet(ValidationFlags.Url) ^ inModal
						|| IsButtonStateSet(ValidationFlags.Required) ^ inCombo
						|| IsButtonStateSet(ValidationFlags.Date) ^ inUp
						|| IsButtonStateSet(ValidationFlags.Percent) ^ inDown;
					SetPressState(ValidationFlags.Custom1, inCustom);
					SetPressState(ValidationFlags.Url, inModal);
					SetPressState(ValidationFlags.Required, inCombo);
					SetPressState(ValidationFlags.Date, inUp);
					SetPressState(ValidationFlags.Percent, inDown);
				}
				else if (e.Button == MouseButtons.Left)
				{
					// When dragging with the left button, only the button whose captured bit is
					// set tracks whether the pointer is still over it. Leaving a held spin button
					// stops the auto-repeat.
					if (IsButtonStateSet(ValidationFlags.Currency))
					{
						bool wasPressed = IsButtonStateSet(ValidationFlags.Time);
						changed |= wasPressed ^ inUp;
						if (wasPressed && !inUp)
							StopDropDownTimer();
						SetPressState(ValidationFlags.Time, inUp);
					}
					else if (IsButtonStateSet(ValidationFlags.Email))
					{
						bool wasPressed = IsButtonStateSet(ValidationFlags.Phone);
						changed |= wasPressed ^ inDown;
						if (wasPressed && !inDown)
							StopDropDownTimer();
						SetPressState(ValidationFlags.Phone, inDown);
					}
					else if (IsButtonStateSet(ValidationFlags.Alpha))
					{
						changed |= IsButtonStateSet(ValidationFlags.Numeric) ^ inCombo;
						SetPressState(ValidationFlags.Numeric, inCombo);
					}
					else if (IsButtonStateSet(ValidationFlags.Ssn))
					{
						changed |= IsButtonStateSet(ValidationFlags.Zip) ^ inModal;
						SetPressState(ValidationFlags.Zip, inModal);
					}
					else if (IsButtonStateSet(ValidationFlags.Custom3))
					{
						changed |= IsButtonStateSet(ValidationFlags.Custom2) ^ inCustom;
						SetPressState(ValidationFlags.Custom2, inCustom);
					}
				}
				if (changed)
					RefreshNonClientFrame();
			}
		}

		/// <summary>
		/// Opens the dropdown on focus when AutoOpen is set.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			IDropDownRenderer renderer = (IDropDownRenderer)ControlPropertyStore;
			if (renderer.IsDropDownOpen || renderer.IsHotTextBox(this))
				RefreshNonClientFrame();
			UpdateCaret();
			// AutoOpen is skipped while OpenDropDownInternal is running and within
			// RECENTLY_CLOSED_INTERVAL after the form was visible. Focus given back by
			// CloseDropDownInternal therefore does not reopen the dropdown.
			if (!_openingDropDown && AutoOpen && !BorderHeight)
				OpenDropDown();
		}

		/// <summary>
		/// Toggles the dropdown in DropDownList style.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// In DropDownList style, a click that reaches OnClick toggles the dropdown; presses on
			// the buttons are consumed earlier in WndProc.
			if (this.DropDownStyle == DropDownStyle.DropDownList)
				ToggleDropDown();
		}

		/// <summary>
		/// Closes a non-focusable dropdown when the control loses focus.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Unless the form has the Focusable option, losing focus closes it and discards
			// changes, since doPost is false.
			if (_droppedDown && !_dropDownForm.HasOption(DropDownFormOptionsFlags.Focusable))
				CloseDropDown(false);
			IDropDownRenderer renderer = (IDropDownRenderer)ControlPropertyStore;
			if (renderer.IsDropDownOpen || renderer.IsHotTextBox(this))
				RefreshNonClientFrame();
		}

		/// <summary>
		/// Forwards key presses to the open dropdown.
		/// </summary>
		protected override void ProcessKeyPress(KeyPressEventArgs e)
		{
			// While the dropdown is open, key presses go to the form first. Ctrl+Enter arrives as
			// '\n' and is swallowed when the modal button is shown, because ProcessKeyDown already
			// raised ModalButtonClick for it.
			if (_droppedDown)
				_dropDownForm.RaiseKeyPress(e);
			else if (ShowModalButton && e.KeyChar == '\n')
				e.Handled = true;
			// With _canEditText false, every character is marked handled before the base runs.
			if (!_canEditText)
				e.Handled = true;
			base.ProcessKeyPress(e);
		}

		/// <summary>
		/// Handles the spin, modal and custom button keys.
		/// </summary>
		protected override void ProcessKeyDown(KeyEventArgs e)
		{
			if (e.Handled)
				return;
			// The open form sees the key first and may mark it handled, which skips the spin and
			// button shortcuts below.
			if (_droppedDown)
				_dropDownForm.RaiseKeyDown(e);
			// Delete is swallowed while ActiveCalendar is false, which is the case for any
			// non-default DropDownStyle.
			if (!ActiveCalendar && e.KeyData == Keys.Delete)
			{
				e.Handled = true;
				return;
			}
			if (!e.Handled && !_droppedDown && !ReadOnly)
			{
				if (InterceptArrowKeys && ShowUpDownButtons)
				{
					if (e.KeyData == Keys.Up)
					{
						OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
						e.Handled = true;
					}
					else if (e.KeyData == Keys.Down)
					{
						OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
						e.Handled = true;
					}
				}
				// Without interception, Up and Down return before base processing, so neither a
				// spin nor the base handling happens here.
				if (!InterceptArrowKeys && ShowUpDownButtons)
				{
					if (e.KeyData == Keys.Up || e.KeyData == Keys.Down)
						return;
				}
				// Ctrl+Enter raises ModalButtonClick and Ctrl+Alt+Enter raises CustomButtonClick,
				// each only when that button is visible.
				if (ShowModalButton && e.KeyData == (Keys.Control | Keys.Enter))
				{
					OnModalButtonClick(EventArgs.Empty);
					e.Handled = true;
				}
				if (ShowCustomButton && e.KeyData == (Keys.Control | Keys.Alt | Keys.Enter))
				{
					OnCustomButtonClick(EventArgs.Empty);
					e.Handled = true;
				}
			}
			base.ProcessKeyDown(e);
		}

		/// <summary>
		/// Forwards key releases to the open dropdown.
		/// </summary>
		protected override void ProcessKeyUp(KeyEventArgs e)
		{
			if (_droppedDown)
				_dropDownForm.RaiseKeyUp(e);
			base.ProcessKeyUp(e);
		}

		/// <summary>
		/// Notifies the dropdown form about the text change.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			// The form is told about text and value changes even while it is closed.
			if (_dropDownForm != null)
				_dropDownForm.RaiseOwnerControlTextChanged(e);
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Notifies the dropdown form about the value change.
		/// </summary>
		protected override void OnValueChanged(EventArgs e)
		{
			if (_dropDownForm != null)
				_dropDownForm.RaiseOwnerControlValueChanged(e);
			base.OnValueChanged(e);
		}

		/// <summary>
		/// Spins the value with the mouse wheel when the spin buttons are visible.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!ShowUpDownButtons || ReadOnly)
			{
				base.OnMouseWheel(e);
				return;
			}
			// A wheel turned down spins down, and up or zero delta spins up, one event per message
			// whatever the delta. A delta of 240 still gives a single +1 spin.
			if (e.Delta < 0)
			{
				OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
				return;
			}
			OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
		}

		/// <summary>
		/// Suppresses the event while the button cursor is being applied.
		/// </summary>
		protected override void OnCursorChanged(EventArgs e)
		{
			if (!_bCursorChanging)
				base.OnCursorChanged(e);
		}

		/// <summary>
		/// Escape is handled by the control only while the dropdown is closed.
		/// </summary>
		protected override bool ShouldHandleEscape()
		{
			// While the dropdown is open, Escape is left to PreProcessMessage, which sends it to
			// the key-press path.
			return !_droppedDown;
		}

		/// <summary>
		/// Handles the keys that open and close the dropdown.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public override bool PreProcessMessage(ref Message m)
		{
			Keys modifiers = Control.ModifierKeys;
			// Keyboard opening and closing work only while the dropdown button is visible.
			if (ShowDropDownButton)
			{
				// Alt+Up or Alt+Down toggles the dropdown. Closing posts changes, and opening
				// first clears the dropdown button's hot bit. Returning true marks the message
				// handled.
				if (m.Msg == WM_SYSKEYDOWN && modifiers == Keys.Alt)
				{
					int key = (int)m.WParam;
					if (key == (int)Keys.Up || key == (int)Keys.Down)
					{
						if (_droppedDown)
						{
							CloseDropDown(true);
						}
						else
						{
							SetPressState(ValidationFlags.Required, false);
							OpenDropDown();
						}
						RefreshNonClientFrame();
						if (ShowFocusRectangle)
							DrawFocusRectangle();
						return true;
					}
				}
				else if (m.Msg == WM_KEYDOWN && modifiers == Keys.None)
				{
					int key = (int)m.WParam;
					// While the dropdown is open, Enter and Escape become KeyPress characters 13
					// and 27, which ProcessKeyPress forwards to the form. F4 closes with posting.
					if (_droppedDown)
					{
						if (key == (int)Keys.Enter)
						{
							OnKeyPress(new KeyPressEventArgs('\r'));
							return true;
						}
						if (key == (int)Keys.Escape)
						{
							OnKeyPress(new KeyPressEventArgs('\u001B'));
							return true;
						}
						if (key == (int)Keys.F4)
						{
							CloseDropDown(true);
							RefreshNonClientFrame();
							return true;
						}
					}
					else if (key == (int)Keys.F4)
					{
						// F4 opens the dropdown unless numeric input is on and F4 is one of its
						// NumericInputKeys.
						if (!NumericInput || !HasNumericInputKey(NumericInputKeyFlags.F4))
						{
							SetPressState(ValidationFlags.Required, false);
							OpenDropDown();
							RefreshNonClientFrame();
							return true;
						}
					}
				}
			}
			return base.PreProcessMessage(ref m);
		}

		/// <summary>
		/// Gets the editor style of the control when hosted as an editor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override UITypeEditorEditStyle NormeRelGetStyle()
		{
			// Modal wins over any other button, and no buttons gives None. Any other combination,
			// such as UpDown alone, reports DropDown.
			if ((VisibleButtons & DropDownControlButtonFlags.Modal) != 0)
				return UITypeEditorEditStyle.Modal;
			if (VisibleButtons == 0)
				return UITypeEditorEditStyle.None;
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Determines whether a key finishes editing when the control is hosted as an editor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			// Escape with an open dropdown, and Up or Down when spin or dropdown buttons exist,
			// stay in the editor instead of ending the edit. Other keys follow the base rule.
			switch (e.KeyCode)
			{
				case Keys.Escape:
					if (DroppedDown)
						return false;
					break;
				case Keys.Up:
				case Keys.Down:
					if ((VisibleButtons & DropDownControlButtonFlags.UpDown) != 0 || (VisibleButtons & DropDownControlButtonFlags.DropDown) != 0)
						return false;
					break;
			}
			return base.NormeRelKeyDownFinishEdit(e);
		}

		internal override IValueComparer GetValueSource(string propertyName)
		{
			// Returns FlagsConverter's validator for VisibleButtons, and defers to the base for
			// any other property.
			if (propertyName == "VisibleButtons")
				return _visibleButtonsUpdateValidator;
			return base.GetValueSource(propertyName);
		}

		private bool IsCustomDropDownFormClassName(string className)
		{
			// True whenever the DropDownFormClassName property holds something other than the
			// 'none' text.
			return DropDownFormClassName != GaldaZoStrings.strNoneText;
		}

		private void InitializeDropDownForm()
		{
			// A custom class name beats DefaultDropDownFormClassName, and with neither no form is
			// created. The new form becomes both the default and the current form, is bound to
			// this control, themed, and passed to OnCreateDropDownFrom.
			string className = DefaultDropDownFormClassName;
			if (IsCustomDropDownFormClassName(DropDownFormClassName))
				className = DropDownFormClassName;
			if (className != null)
			{
				_defaultDropDownForm = CreateDropDownForm(className);
				_dropDownForm = _defaultDropDownForm;
				_dropDownForm.SetOwnerControl(this);
				ApplyDropDownTheme();
				OnCreateDropDownFrom(_dropDownForm);
			}
		}

		/// <summary>
		/// Gets the height of the content.
		/// </summary>
		protected internal override int ContentHeight
		{
			get
			{
				return ImageExtent;
			}
		}

		private void UpdateLayout()
		{
			// Image changes are applied by recreating the handle, the same path ButtonWidth uses.
			SafeRecreateHandle();
		}
		#endregion
		#region DropDown Timer
		internal new bool BorderHeight
		{
			get
			{
				// True for RECENTLY_CLOSED_INTERVAL ms after the form's LastVisibleTime, and false
				// when there is no form. A form last visible 200 ms ago gives true; 350 ms ago
				// gives false.
				if (this.DropDownForm == null)
					return false;

				return (DateTime.Now < this.DropDownForm.LastVisibleTime.AddMilliseconds(RECENTLY_CLOSED_INTERVAL));
			}
		}
		private void StopDropDownTimer()
		{
			// Resets to the first step of the schedule, so the next press again waits INTERVAL0
			// before repeating.
			_dropDownTimer.Stop();
			_dropDownTimer.Interval = INTERVAL0;
			_dropDownTimerCounter = 0;
		}
		#endregion
		#region States
		internal new ValidationFlags IsFormatPending
		{
			// Exposes the raw press-state bits to other code in the assembly.
			get { return _pressState; }
		}

		internal bool IsButtonStateSet(ValidationFlags test)
		{
			// True only when every bit of test is set.
			return(_pressState & test) == test;
		}

		internal bool HasButtonState(ValidationFlags test)
		{ 
			// True when any bit of test is set.
			return (_pressState & test) != 0;
		}

		private void SetPressState(ValidationFlags state, bool add)
		{
			// add true sets the bits and false clears them; all other bits stay as they were.
			_pressState = (add ? (_pressState | state) : (_pressState & ~state));
		}

		#endregion

		/// <summary>
		/// Creates an instance of the dropdown form class from its name
		/// </summary>
		/// <param name="classname">A class name to create the dropdown form</param>
		/// <returns></returns>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		private DropDownForm CreateDropDownForm(string classname)
		{
			#region Create code
			// The name is looked up first in this assembly and then through FindTypeByName. An
			// unknown name throws ApplicationException with errClassNotFound.
			Type type = Assembly.GetExecutingAssembly().GetType(classname, false);

			if (type == null)
				type = FindTypeByName.Find(classname);
			if (type == null)
			{
				throw new System.ApplicationException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errClassNotFound, classname));
			}

			// Null arguments select the parameterless constructor. A type that is not a
			// DropDownForm raises InvalidCastException naming both types.
			object obj = System.Activator.CreateInstance(type, BindingFlags.Default, (Binder)null, (object[])null, CultureInfo.InvariantCulture);

			if (obj != null && !typeof(DropDownForm).IsAssignableFrom(obj.GetType()))
				throw new InvalidCastException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errDllDoubleLoading,
					obj.GetType().FullName, typeof(DropDownForm).FullName));

			return(DropDownForm)obj;
			#endregion
		}
		#region Do what DropDown should do
		internal void ToggleDropDown()
		{
			// Ignored right after the form was visible. Closing posts changes only when the form
			// has AlwaysPostChanges.
			if (this.BorderHeight)
				return;
			if (_droppedDown)
				CloseDropDown((_dropDownForm.Options & DropDownFormOptionsFlags.AlwaysPostChanges) != 0);
			else
				OpenDropDown();
		}

		private void DropDownTimer_Tick(object sender, EventArgs e)
		{
			// Ticks while the control is read-only or disabled do nothing and do not advance the
			// schedule.
			if (ReadOnly || !Enabled)
				return;

			// A click repeats only while its pressed bit is set; OnMouseMove clears the bit when
			// the pointer leaves the button.
			if (IsButtonStateSet(ValidationFlags.Time))
				OnUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
			if (IsButtonStateSet(ValidationFlags.Phone))
				OnUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));

			// Tick 1 switches to INTERVAL1, tick MAX1 to INTERVAL2, and tick INT_MAX to INTERVAL3.
			// After that the counter stops growing and the interval stays at INTERVAL3.
			if (_dropDownTimerCounter < INT_MAX)
			{
				_dropDownTimerCounter++;
				if (_dropDownTimerCounter == FIRST_TICK)
				{
					_dropDownTimer.Interval = INTERVAL1;
				}
				else if (_dropDownTimerCounter == MAX1)
				{
					_dropDownTimer.Interval = INTERVAL2;
				}
				else if (_dropDownTimerCounter == INT_MAX)
				{
					_dropDownTimer.Interval = INTERVAL3;
				}
			}
		}

		private void UpdateCaret()
		{
			// The caret is changed only while the control has focus; otherwise nothing is done.
			if (this.Focused)
			{
				if (!_canEditText)
				{
					C1.Util.Win.Win32.HideCaret(this.Handle);
				}
				else	// show caret
				{
					C1.Util.Win.Win32.ShowCaret(this.Handle);
				}
			}
		}
		internal bool HasNumericInputKey(NumericInputKeyFlags test)
		{
			// True only when every bit of test is in NumericInputKeys.
			return (NumericInputKeys & test) == test;
		}
		#endregion
		#region  Miscellaneous
		/// <summary>
		/// Get area rectangle bounds by enumerator value
		/// </summary>
		/// <param name="btn">Button for geting area rectangle</param>
		/// <returns></returns>
		internal Rectangle GetButtonRect(ButtonTypes btn)
		{
			// Any other value gives Rectangle.Empty.
			switch (btn)
			{
				case ButtonTypes.UpButton:
					return _upButtonArea;
				case ButtonTypes.DownButton:
					return this._downButtonArea;
				case ButtonTypes.ComboButton:
					return _comboButtonArea;
				case ButtonTypes.ModalButton:
					return _modalButtonArea;
				case ButtonTypes.CustomButton:
					return this._customButtonArea;
			}
			return Rectangle.Empty;
		}
		#endregion

		#region UI Automation support

		/// <summary>
		/// Gets the control's UiaDropDownControl wrapper.
		/// </summary>
		internal new UiaDropDownControl EffectiveCulture
		{
			get
			{
				// The UI Automation wrapper is created on first access and reused, and
				// CheckDisposed runs on every access.
				if (_uiaDropDown == null)
				{
					_uiaDropDown = new UiaDropDownControl(this);
				}
				_uiaDropDown.CheckDisposed();
				return _uiaDropDown;
			}
		}

		/// <summary>
		/// Gets the control automation object.
		/// </summary>
		/// <returns>A RawElementProviderSimple object for control.</returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override IRawElementProviderSimple UiaElement
		{
			get
			{
				return EffectiveCulture;
			}
		}

		/// <summary>
		/// No accessibility object is created; UI Automation is provided through UiaElement.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return null;
		}
		#endregion

		#region IC1ThemeControl Members

		/// <summary>
		/// Gets the default theme root path
		/// </summary>
		protected internal override string DefaultThemeRootPath
		{
			get { return @"GaldaZoLegacy\C1DropDownControl\"; }
		}

		internal virtual void ApplyDropDownTheme()
		{
			// Only a form that accepts themes is touched. With a theme present, the whole form
			// tree gets it and _isApplyDropDownTheme is set. Once the theme is gone, that flag
			// triggers one restore through ReapplyTheme. The three named calendar and calculator
			// form types are skipped in both steps.
			if (this.DropDownForm != null && this.DropDownForm.ShouldApplyTheme)
			{
				if (((IThemeHost)this).ThemeProxy != null)
				{
					_isApplyDropDownTheme = true;

					string name = this.DropDownForm.GetType().FullName;
					if (name != "C1.Win.GaldaZo.DropDownCalendar" && name != "C1.Win.GaldaZo.DropDownCalculator" && name != "C1.Win.Calendar.DropDownCalendar")
					{
						((IThemeHost)this).ThemeProxy.ApplyThemeToControlTree(this.DropDownForm);
					}
				}
				else if (_isApplyDropDownTheme)
				{
					_isApplyDropDownTheme = false;

					string name = this.DropDownForm.GetType().FullName;
					if (name != "C1.Win.GaldaZo.DropDownCalendar" && name != "C1.Win.GaldaZo.DropDownCalculator" && name != "C1.Win.Calendar.DropDownCalendar")
					{
						ReapplyTheme();
					}
				}
			}
		}

		internal virtual void ReapplyTheme()
		{
			// Restores the whole dropdown form tree; derived classes can replace this step.
			RestoreImplicitProperties(this.DropDownForm);
		}

		private void RestoreImplicitProperties(Control root)
		{
			if (root == null)
				return;

			// Each control is restored in one of three ways: IC1ThemeControl.ThemeChanged(null); a
			// public ThemeChanged(object) found by reflection and invoked with null; or resetting
			// Font, ForeColor and BackColor. Children are then visited recursively.
			IC1ThemeControl ic1 = root as IC1ThemeControl;
			if (ic1 != null)
			{
				ic1.ThemeChanged(null);
			}
			else
			{
				MethodInfo m = root.GetType().GetMethod("ThemeChanged", new Type[] { typeof(object) });
				if (m != null)
				{
					m.Invoke(root, new object[] { null });
				}
				else
				{
					root.ResetFont();
					root.ResetForeColor();
					root.ResetBackColor();
				}
			}

			foreach (Control c in root.Controls)
				RestoreImplicitProperties(c);
		}
		#endregion

		#region IC1ThemeControl
		internal override void OnThemeChanged(object theme, VisualStyle2 context, VisualStyle vs)
		{
			// The theme-derived dropdown values fall back to 0 corners, the active border colour
			// and an empty back colour. A non-null theme with VisualStyle.Custom overrides them
			// from the RootPath + DropDown\ entries, using the same defaults for missing entries.
			_corners = 0;
			_invalidBorderColor = SystemColors.ActiveBorder;
			_invalidListBackColor = Color.Empty;

			if (theme != null && vs == VisualStyle.Custom)
			{
				ThemeProxy themeHp = new ThemeProxy(theme);
				_corners = ThemeStyleLoader.GetCorners(themeHp, RootPath + @"DropDown\Corners\");

				_invalidBorderColor = themeHp.GetColor(RootPath + @"DropDown\BorderColor", SystemColors.ActiveBorder);
				_invalidListBackColor = themeHp.GetColor(RootPath + @"DropDown\BackColor", Color.Empty);
			}

			// The dropdown form is themed before the base class applies the theme to this control,
			// and then the control repaints.
			ApplyDropDownTheme();

			base.OnThemeChanged(theme, context, vs);

			this.Invalidate();
		}
		#endregion

	}
}
