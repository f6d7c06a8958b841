/*
 * Implements a drop-down control: a bordered header area holding a header view and an arrow toggle
 * button, plus a separate DropDownView panel (DropdownLayout) that hosts the DropDown content and
 * is placed in the root view or key window rather than inside this view. Every public setting is a
 * DependencyProperty whose change callback feeds one of a few refresh routines: UpdateHeader,
 * UpdateButton, UpdateDropDownBackView and UpdateDropDownOpen. The constructor only sets a default
 * frame. MovedToSuperview then builds subviews, defaults and gesture recognizers. The first
 * LayoutSubviews pass (while _count is 0) lays out the header and button and sizes the panel.
 * UpdateFrame computes the panel frame and stores it in _dropDownRect, which the open and close
 * animations use as their target. Opening is driven through IsDropDownOpen, and the toggle button,
 * header taps, hit testing and notifications all feed into it.
 */
#region NameSpaces

using CoreGraphics;
using System;
using Foundation;
using System.ComponentModel;
using ObjCRuntime;
using UIKit;
using C1.iOS.Core;
using C1.iOS.CollectionView;
using System.Linq;
using System.Runtime.CompilerServices;
#endregion

namespace C1.iOS.Input
{
	/// <summary>
	/// DropDown controls allow you to minimize screen real estate by placing popup selector in a header control.
	/// </summary>
	[Register("C1DropDown")]
	[DesignTimeVisible(true)]
	[C1LicensedControlAttribute]
	public class C1DropDown : UIView, IDependencyObject, IComponent, IDisposable
	{
		/// <summary>
		/// Runs when the control is created from code. Initialize only attaches the tap helper and
		/// gives the view a default frame; the header, button and panel are built later, once the
		/// view is placed in a superview.
		/// </summary>
		public C1DropDown()
		{
			Initialize();
		}

		/// <summary>
		/// Runs when the runtime wraps an existing native view, for example one created under the
		/// registered name. It sets up the same minimal state as the parameterless constructor.
		/// </summary>
		public C1DropDown(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		/// <summary>
		/// Runs on every attach and detach. Only an attach runs InitializeUI; its creation steps
		/// are guarded by null checks, so reattaching reuses the existing header, button and panel.
		/// </summary>
		public override void MovedToSuperview()
		{
			base.MovedToSuperview();
			if (this.Superview != null)
				InitializeUI();
		}

		/// <summary>
		/// If the frame is still empty, gives a 200×30 frame centred horizontally at mid-height.
		/// For a 375×667 screen that is x = (375 − 200) / 2 = 87.5 and y = 333.5. Any exception is
		/// only written to standard error, so construction always completes.
		/// </summary>
		private void Initialize()
		{
			InitTapProcess();
			try
			{
				if (Frame.Equals(CGRect.Empty))
				{
					Frame = new CGRect(((double)kScreen.Size.Width - DEFAULT_DROPDOWN_WIDTH) / 2.0,
									   (double)(kScreen.Size.Height / 2),
									   DEFAULT_DROPDOWN_WIDTH,
									   DEFAULT_DROPDOWN_HEIGHT);
				}
			}
			catch (Exception exception)
			{
				Console.Error.WriteLine(exception.ToString());
			}
		}

		/// <summary>
		/// Builds the parts of the control that need a superview. The steps run in this order:
		/// arrow labels, layer styling, header and button subviews, runtime-only panel defaults,
		/// notification observers and gesture recognizers, and finally the four refresh routines.
		/// </summary>
		private void InitializeUI()
		{
			// These labels become the checked and unchecked arrow glyphs drawn by
			// DrawButtonContent; that method does nothing until both labels exist.
			if (ButtonCheckedContent == null)
			{
				ButtonCheckedContent = new UILabel();
			}
			if (ButtonUncheckedContent == null)
			{
				ButtonUncheckedContent = new UILabel();
			}
			Layer.BorderWidth = (nfloat)HeaderBorderWidth;
			Layer.BorderColor = HeaderBorderColor.CGColor;
			Layer.CornerRadius = 3;
			UserInteractionEnabled = true;
			// Each attach shows the close button unless the user has set ShowCloseButton.
			if (!_isShowCloseButtonSet)
				SetValue(ShowCloseButtonProperty, true);
			if (Header == null)
			{
				Header = new UITextView();
				AddSubview(Header);
			}
			if (Button == null)
			{
				Button = new C1ToggleButton();
				AddSubview(Button);
			}
			// The panel, the size defaults, the observers and the recognizers are skipped when a
			// site reports design mode. The later refresh calls are also guarded by a design-time
			// check.
			if (Site == null || !Site.DesignMode)
			{
				if (DropDown == null)
				{
					DropDown = new DropDownView();
					((DropDownView)DropDown).DropDown = this;
				}
				// NaN means no width was given. The default of 200 is assigned first, and the flag
				// is set afterwards, because the width change handler clears isSetDefaultWidth
				// whenever a real value arrives. The flag lets the first layout pass replace the
				// default with the content's width.
				if (double.IsNaN(DropDownWidth))
				{
					DropDownWidth = DEFAULT_DROPDOWN_WIDTH;
					isSetDefaultWidth = true;
				}
				// The height follows the same pattern. A defaulted height (200) is marked with
				// isSetDefaultHeight so UpdateDropDownOpen may resize it to fit the items. An
				// explicit height is kept in UserDefineDropDownHeight.
				if (double.IsNaN(DropDownHeight))
				{
					DropDownHeight = DEFAULT_DROPDOWNVIEW_HEIGHT;
					isSetDefaultHeight = true;
				}
				else if (!isSetDefaultHeight)
				{
					UserDefineDropDownHeight = DropDownHeight;
				}
				// Starts the resolved direction as the requested mode. UpdateFrame replaces it
				// with ForceBelow, ForceAbove or FullScreen once a frame is computed.
				_dropdownRealDirection = DropDownMode;
				// The observers pass no object filter, so they fire for orientation changes and
				// for any text field in the app starting to edit, not only this control's header.
				// The selectors must match the exported method names below.
				NSNotificationCenter.DefaultCenter.AddObserver(this, new Selector("RespondToOrientationChanged"), UIDevice.OrientationDidChangeNotification, null);
				NSNotificationCenter.DefaultCenter.AddObserver(this, new Selector("RespondToFocuseChanged"), UITextField.TextDidBeginEditingNotification, null);
				// This recognizer is added to the root view only while the panel is open and IsXF
				// is set. OnTapped uses it to close the panel when the user taps outside it.
				_tapRecognizer = new UITapGestureRecognizer(this, new Selector("OnTapped:"));
				_tapRecognizer.NumberOfTapsRequired = (nuint)1;
				_tapRecognizer.NumberOfTouchesRequired = (nuint)1;
				// This recognizer is attached by HitTest when the header is hit in HeaderTap mode.
				// With CancelsTouchesInView and DelaysTouchesBegan both false, the header still
				// receives its touches normally.
				_hTapRecognizer = new UITapGestureRecognizer(this, new Selector("OnHeaderTapped:"));
				_hTapRecognizer.NumberOfTapsRequired = (nuint)1;
				_hTapRecognizer.NumberOfTouchesRequired = (nuint)1;
				_hTapRecognizer.CancelsTouchesInView = false;
				_hTapRecognizer.DelaysTouchesBegan = false;
			}
			// The panel styling runs only at runtime because the panel and its content are created
			// only outside design mode.
			UpdateHeader();
			if (!ViewEx.IsDesignTime(this))
			{
				UpdateDropDownBackView();
			}
			UpdateButton();
			if (!ViewEx.IsDesignTime(this))
			{
				UpdateDropDownOpen();
			}
		}
		#region ** fields

		/// <summary>
		/// These are read once, when the type is first used, so a later theme change does not alter
		/// the default arrow colours.
		/// </summary>
		private static UIColor DefaultButtonColor = ColorEx.ThemeForegroundColor;
		private static UIColor DefaultButtonBackgroundColor = ColorEx.ThemeBackgroundColor;

		/// <summary>
		/// Each registration supplies the property accessor, a default value and a change callback
		/// that receives the control and the old and new values. The callbacks below route each
		/// change to the matching refresh routine.
		/// </summary>
		public static readonly DependencyProperty ButtonBackgroundColorProperty =
			DependencyPropertyEx.Register<C1DropDown, UIColor>(p => p.ButtonBackgroundColor,
				DefaultButtonBackgroundColor, null,
				(s, o, n) => s.OnButtonBackgroundColorPropertyChanged(o, n));

		public static readonly DependencyProperty HeaderBorderWidthProperty =
			DependencyPropertyEx.Register<C1DropDown, double>(p => p.HeaderBorderWidth,
				DEFAULT_BORDER_WIDTH, null,
				(s, o, n) => s.OnHeaderBorderWidthPropertyChanged(o, n));

		public static readonly DependencyProperty HeaderBackgroundColorProperty =
			DependencyPropertyEx.Register<C1DropDown, UIColor>(p => p.HeaderBackgroundColor,
				ColorEx.ThemeBackgroundColor, null,
				(s, o, n) => s.OnHeaderBackgroundColorPropertyChanged(o, n));

		public static readonly DependencyProperty EditableHeaderBackgroundColorProperty =
			DependencyPropertyEx.Register<C1DropDown, UIColor>(p => p.EditableHeaderBackgroundColor,
				ColorEx.ThemeBackgroundColor, null,
				(s, o, n) => s.OnEditableHeaderBackgroundColorPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownBackgroundColorProperty =
			DependencyPropertyEx.Register<C1DropDown, UIColor>(p => p.DropDownBackgroundColor,
				ColorEx.ThemeBackgroundColor, null,
				(s, o, n) => s.OnDropDownBackgroundColorPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownBorderColorProperty =
			DependencyPropertyEx.Register<C1DropDown, UIColor>(p => p.DropDownBorderColor,
				UIColor.Gray, null,
				(s, o, n) => s.OnDropDownBorderColorPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownBorderWidthProperty =
			DependencyPropertyEx.Register<C1DropDown, double>(p => p.DropDownBorderWidth,
				DEFAULT_BORDER_WIDTH, null,
				(s, o, n) => s.OnDropDownBorderWidthPropertyChanged(o, n));

		public static readonly DependencyProperty ButtonColorProperty =
			DependencyPropertyEx.Register<C1DropDown, UIColor>(p => p.ButtonColor,
				DefaultButtonColor, null,
				(s, o, n) => s.OnButtonColorPropertyChanged(o, n));

		/// <summary>
		/// Max and Min have no change callback. They take effect only when the first layout pass
		/// clamps DropDownHeight. With NaN, the default, no clamp applies.
		/// </summary>
		public static readonly DependencyProperty MaxDropDownHeightProperty =
			DependencyPropertyEx.Register<C1DropDown, double>(p => p.MaxDropDownHeight,
				double.NaN, null,
				null);

		public static readonly DependencyProperty MinDropDownHeightProperty =
			DependencyPropertyEx.Register<C1DropDown, double>(p => p.MinDropDownHeight,
				double.NaN, null,
				null);

		public static readonly DependencyProperty HeaderBorderColorProperty =
			DependencyPropertyEx.Register<C1DropDown, UIColor>(p => p.HeaderBorderColor,
				UIColor.Gray, null,
				(s, o, n) => s.OnHeaderBorderColorPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownProperty =
			DependencyPropertyEx.Register<C1DropDown, UIView>(p => p.DropDown,
				null, null,
				(s, o, n) => s.OnDropDownPropertyChanged(o, n));

		public static readonly DependencyProperty ShowButtonProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowButton,
				true, null,
				(s, o, n) => s.OnShowButtonPropertyChanged(o, n));

		public static readonly DependencyProperty HeaderProperty =
			DependencyPropertyEx.Register<C1DropDown, UIView>(p => p.Header,
				null, null,
				(s, o, n) => s.OnHeaderPropertyChanged(o, n));

		public static readonly DependencyProperty EditableHeaderProperty =
			DependencyPropertyEx.Register<C1DropDown, UIView>(p => p.EditableHeader,
				null, null,
				(s, o, n) => s.OnEditableHeaderPropertyChanged(o, n));

		public static readonly DependencyProperty IsEditableProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsEditable,
				true, null,
				(s, o, n) => s.OnIsEditablePropertyChanged(o, n));

		public static readonly DependencyProperty IsAnimatedProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsAnimated,
				true, null,
				(s, o, n) => s.OnIsAnimatedPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownModeProperty =
			DependencyPropertyEx.Register<C1DropDown, DropDownMode>(p => p.DropDownMode,
				DropDownMode.Default, null,
				(s, o, n) => s.OnDropDownModePropertyChanged(o, n));

		/// <summary>
		/// Its callback raises DropDownOpenChanging and DropDownOpenChanged and updates the panel
		/// when the value differs.
		/// </summary>
		public static readonly DependencyProperty IsDropDownOpenProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsDropDownOpen,
				false, null,
				(s, o, n) => s.OnIsDropDownOpenPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownHeightProperty =
			DependencyPropertyEx.Register<C1DropDown, double>(p => p.DropDownHeight,
				double.NaN, null,
				(s, o, n) => s.OnDropDownHeightPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownWidthProperty =
			DependencyPropertyEx.Register<C1DropDown, double>(p => p.DropDownWidth,
				double.NaN, null,
				(s, o, n) => s.OnDropDownWidthPropertyChanged(o, n));

		public static readonly DependencyProperty DropDownBehaviorProperty =
			DependencyPropertyEx.Register<C1DropDown, DropDownBehavior>(p => p.DropDownBehavior,
				DropDownBehavior.ButtonTap, null,
				(s, o, n) => s.OnDropDownBehaviorPropertyChanged(o, n));

		public static readonly DependencyProperty AutoCloseProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.AutoClose,
				true, null,
				(s, o, n) => s.OnAutoClosePropertyChanged(o, n));

		public static readonly DependencyProperty ShowHeaderProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowHeader,
				true, null,
				(s, o, n) => s.OnShowHeaderPropertyChanged(o, n));

		public static readonly DependencyProperty ShowEditableHeaderProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowEditableHeader,
				true, null,
				(s, o, n) => s.OnShowEditableHeaderPropertyChanged(o, n));

        /// <summary>
        /// The registered default is false, but InitializeUI switches it to true on attach unless a
        /// caller has assigned the property.
        /// </summary>
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowCloseButton,
                false, null,
                (s, o, n) => s.OnShowCloseButtonPropertyChanged(o, n));

		public static readonly DependencyProperty IsEnabledProperty =
			DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsEnabled,
				true, null,
				(s, o, n) => s.OnIsEnabledPropertyChanged(o, n));

		/// <summary>
		/// Used both as the default panel height and as the default-size marker tested by the first
		/// layout pass.
		/// </summary>
		internal const double DEFAULT_DROPDOWNVIEW_HEIGHT = 200;
		internal const double DEFAULT_DROPDOWNVIEW_ROW_HEIGHT = 44.0;
		private const double DEFAULT_DROPDOWN_WIDTH = 200.0;
		private const double DEFAULT_DROPDOWN_HEIGHT = 30.0;
		/// <summary>
		/// Left margin of text edit
		/// </summary>
		private const double DEFAULT_DROPDOWN_LEFTMARGIN = 5.0;
		/// <summary>
		/// Top margin of text edit
		/// </summary>
		private const double DEFAULT_DROPDOWN_TOPMARGIN = 5.0;
		private const double HEADER_LEFT_MARGIN = 8.0;
		/// <summary>
		/// Height of the content's items. UpdateDropDownOpen uses it to cap an automatically sized
		/// panel. At its initial 0, an automatic resize sets DropDownHeight to 0 unless the
		/// computed space is negative.
		/// </summary>
		internal double dropDownHeightOfItems = 0;
		internal const double DEFAULT_BORDER_WIDTH = 1.0;
		private const double DURATION = 0.3;
		/// <summary>
		/// This is the side the panel actually opened on, which may differ from DropDownMode after
		/// flipping to fit the screen. The open and close animations choose their collapsed edge
		/// from it.
		/// </summary>
		internal DropDownMode _dropdownRealDirection;
		private double navigationBarHeight;
		/// <summary>
		/// Value 0 means LayoutSubviews must redo its first-pass layout, and the pass sets it to 1.
		/// It is reset to 0 by an orientation change, by a null Header and by a null DropDown.
		/// </summary>
		private int _count;
		private bool isSetDefaultHeight;
		private bool isSetDefaultWidth;
		/// <summary>
		/// The panel frame in root-view coordinates, written only by AdjustFrameToSuperView. It is
		/// the animation target and the basis for automatic height.
		/// </summary>
		private CGRect _dropDownRect;
		/// <summary>
		/// Resolved on each runtime layout pass: the owning view controller's view if one is found,
		/// otherwise the superview. Frame updates and panel placement are skipped while it is null.
		/// </summary>
		private UIView _rootView;
		internal UIViewController _viewController;
		private UITapGestureRecognizer _tapRecognizer;
		private UITapGestureRecognizer _hTapRecognizer;
		/// <summary>
		/// When true, outside taps on the root view close the panel through _tapRecognizer, and
		/// OnChecked does not resign the header's first-responder status.
		/// </summary>
		internal bool IsXF;
		private C1TapHelper tapHelper;
		/// <summary>
		/// Captured at construction and refreshed on each first layout pass. SetFrameofDropDownView
		/// uses it to decide whether the panel fits above or below.
		/// </summary>
		private CGRect kScreen = UIScreen.MainScreen.Bounds;
		/// <summary>
		/// Space reserved at the top of the panel for the close button. AdjustFrameToSuperView sets
		/// it to 0 when the close button is hidden or the panel is not full screen.
		/// </summary>
		private int _closeButtonWidth = 23;
		/// <summary>
		/// Set by the ShowCloseButton setter, so InitializeUI stops forcing the close button on.
		/// </summary>
		private bool _isShowCloseButtonSet;
		#endregion

		#region Properties

		#region Private Properties
		private UILabel ButtonCheckedContent;
		private UILabel ButtonUncheckedContent;

		/// <summary>
		/// All public property setters go through this helper into the DependencyProperty store
		/// that the registrations above set up.
		/// </summary>
		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}
		#endregion

		#region Internal Properties
		internal C1ToggleButton Button { get; set; }
		/// <summary>
		/// On phones the Default mode behaves like FullScreen. The test "FullScreen, or Default
		/// with ShowFullScreen" recurs throughout and chooses between the full-screen and anchored
		/// layouts.
		/// </summary>
		internal bool ShowFullScreen = DeviceEx.DeviceType == DeviceType.Phone ? true : false;
		internal double UserDefineDropDownHeight { get; set; } = double.NaN;
		/// <summary>
		/// The getter never returns null: an unset or null backing field is replaced by a new
		/// DropDownView linked back to this control. The null checks on DropdownLayout elsewhere
		/// therefore always pass.
		/// </summary>
		internal DropDownView DropdownLayout
		{
			get
			{
				if (_dropdownLayout == null)
				{
					_dropdownLayout = new DropDownView();
					_dropdownLayout.DropDown = this;
				}
				return _dropdownLayout;
			}
			set
			{
				_dropdownLayout = value;
			}
		}
		/// <summary>
		/// Reads the current status bar height, so it changes with orientation. Full-screen frames
		/// start below it.
		/// </summary>
		internal double StatusBarHeight
		{
			get
			{
				return (double)UIApplication.SharedApplication.StatusBarFrame.Height;
			}
		}
		#endregion

		#region Public Properties
		[Export("ButtonBackgroundColor")]
		[Browsable(true)]
		public UIColor ButtonBackgroundColor
		{
			get { return (UIColor)GetValue(ButtonBackgroundColorProperty); }
			set { SetValue(ButtonBackgroundColorProperty, value); }
		}

		[Export("DropDown")]
		[Browsable(true)]
		public UIView DropDown
		{
			get { return (UIView)GetValue(DropDownProperty); }
			set { SetValue(DropDownProperty, value); }
		}

		[Export("HeaderBackgroundColor")]
		[Browsable(true)]
		public UIColor HeaderBackgroundColor
		{
			get { return (UIColor)GetValue(HeaderBackgroundColorProperty); }
			set { SetValue(HeaderBackgroundColorProperty, value); }
		}

		[Export("EditableHeaderBackgroundColor")]
		[Browsable(true)]
		public UIColor EditableHeaderBackgroundColor
		{
			get { return (UIColor)GetValue(EditableHeaderBackgroundColorProperty); }
			set { SetValue(EditableHeaderBackgroundColorProperty, value); }
		}

		[Export("HeaderBorderWidth")]
		[Browsable(true)]
		public double HeaderBorderWidth
		{
			get { return (double)GetValue(HeaderBorderWidthProperty); }
			set { SetValue(HeaderBorderWidthProperty, value); }
		}

		[Export("ShowButton")]
		[Browsable(true)]
		public bool ShowButton
		{
			get { return (bool)GetValue(ShowButtonProperty); }
			set { SetValue(ShowButtonProperty, value); }
		}

		[Export("IsEnabled")]
		[Browsable(true)]
		public bool IsEnabled
		{
			get { return (bool)GetValue(IsEnabledProperty); }
			set { SetValue(IsEnabledProperty, value); }
		}

		[Export("HeaderBorderColor")]
		[Browsable(true)]
		public UIColor HeaderBorderColor
		{
			get { return (UIColor)GetValue(HeaderBorderColorProperty); }
			set { SetValue(HeaderBorderColorProperty, value); }
		}

		[Export("Header")]
		[Browsable(true)]
		public UIView Header
		{
			get { return (UIView)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		[Export("EditableHeader")]
		[Browsable(true)]
		public UIView EditableHeader
		{
			get { return (UIView)GetValue(EditableHeaderProperty); }
			set { SetValue(EditableHeaderProperty, value); }
		}

		[Export("IsEditable")]
		[Browsable(true)]
		public bool IsEditable
		{
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		[Export("IsAnimated")]
		[Browsable(true)]
		public bool IsAnimated
		{
			get { return (bool)GetValue(IsAnimatedProperty); }
			set { SetValue(IsAnimatedProperty, value); }
		}

		[Export("DropDownMode")]
		[Browsable(true)]
		public DropDownMode DropDownMode
		{
			get { return (DropDownMode)GetValue(DropDownModeProperty); }
			set { SetValue(DropDownModeProperty, value); }
		}

		[Export("DropDownBackgroundColor")]
		[Browsable(true)]
		public UIColor DropDownBackgroundColor
		{
			get { return (UIColor)GetValue(DropDownBackgroundColorProperty); }
			set { SetValue(DropDownBackgroundColorProperty, value); }
		}

		[Export("DropDownBorderColor")]
		[Browsable(true)]
		public UIColor DropDownBorderColor
		{
			get { return (UIColor)GetValue(DropDownBorderColorProperty); }
			set { SetValue(DropDownBorderColorProperty, value); }
		}

		[Export("DropDownBorderWidth")]
		[Browsable(true)]
		public double DropDownBorderWidth
		{
			get { return (double)GetValue(DropDownBorderWidthProperty); }
			set { SetValue(DropDownBorderWidthProperty, value); }
		}

		[Export("ButtonColor")]
		[Browsable(true)]
		public UIColor ButtonColor
		{
			get { return (UIColor)GetValue(ButtonColorProperty); }
			set { SetValue(ButtonColorProperty, value); }
		}

		[Export("IsDropDownOpen")]
		[Browsable(true)]
		public bool IsDropDownOpen
		{
			get { return (bool)GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		[Export("DropDownHeight")]
		[Browsable(true)]
		public double DropDownHeight
		{
			get { return (double)GetValue(DropDownHeightProperty); }
			set { SetValue(DropDownHeightProperty, value); }
		}

		[Export("DropDownWidth")]
		[Browsable(true)]
		public double DropDownWidth
		{
			get { return (double)GetValue(DropDownWidthProperty); }
			set { SetValue(DropDownWidthProperty, value); }
		}

		[Export("MaxDropDownHeight")]
		[Browsable(true)]
		public double MaxDropDownHeight
		{
			get { return (double)GetValue(MaxDropDownHeightProperty); }
			set { SetValue(MaxDropDownHeightProperty, value); }
		}

		[Export("MinDropDownHeight")]
		[Browsable(true)]
		public double MinDropDownHeight
		{
			get { return (double)GetValue(MinDropDownHeightProperty); }
			set { SetValue(MinDropDownHeightProperty, value); }
		}

		[Export("DropDownBehavior")]
		[Browsable(true)]
		public DropDownBehavior DropDownBehavior
		{
			get { return (DropDownBehavior)GetValue(DropDownBehaviorProperty); }
			set { SetValue(DropDownBehaviorProperty, value); }
		}

		[Export("AutoClose")]
		[Browsable(true)]
		public bool AutoClose
		{
			get { return (bool)GetValue(AutoCloseProperty); }
			set { SetValue(AutoCloseProperty, value); }
		}

		[Export("ShowHeader")]
		[Browsable(true)]
		public bool ShowHeader
		{
			get { return (bool)GetValue(ShowHeaderProperty); }
			set { SetValue(ShowHeaderProperty, value); }
		}

		[Export("ShowEditableHeader")]
		[Browsable(true)]
		public bool ShowEditableHeader
		{
			get { return (bool)GetValue(ShowEditableHeaderProperty); }
			set { SetValue(ShowEditableHeaderProperty, value); }
		}

		[Export("ShowCloseButton")]
		[Browsable(true)]
		public bool ShowCloseButton
		{
			get { return (bool)GetValue(ShowCloseButtonProperty); }
			// Assigning any value, including false, marks the property as user-set so later
			// attaches keep it.
			set { SetValue(ShowCloseButtonProperty, value); _isShowCloseButtonSet = true; }
		}
		#endregion
		#endregion

		#region Events
		public event EventHandler<DropDownOpenChangedEventArgs> DropDownOpenChanged;

		public event EventHandler<DropDownOpenChangingEventArgs> DropDownOpenChanging;
        #endregion

        #region Orverride Methods
        /// <summary>
        /// Passes a new background colour on to the panel, header, editable header and button, but
        /// only where those are still null or the theme default. A colour the caller set explicitly
        /// is kept; for example, a custom DropDownBackgroundColor survives a later BackgroundColor
        /// change.
        /// </summary>
        public override UIColor BackgroundColor
		{
			set
			{
				base.BackgroundColor = value;
				if (BackgroundColor != null)
				{
					if (DropDownBackgroundColor == null
						|| DropDownBackgroundColor == ColorEx.ThemeBackgroundColor)
					{
						DropDownBackgroundColor = BackgroundColor;
					}
					if (HeaderBackgroundColor == null
						|| HeaderBackgroundColor == ColorEx.ThemeBackgroundColor)
					{
						HeaderBackgroundColor = BackgroundColor;
					}
					if (EditableHeaderBackgroundColor == null
						|| EditableHeaderBackgroundColor == ColorEx.ThemeBackgroundColor)
					{
						EditableHeaderBackgroundColor = BackgroundColor;
					}
					if (ButtonBackgroundColor == null
						|| ButtonBackgroundColor == ColorEx.ThemeBackgroundColor)
					{
						ButtonBackgroundColor = BackgroundColor;
					}
				}
				UpdateHeader();
				UpdateDropDownBackView();
			}
		}
		#endregion

		#region Protected Methods
		
		#region CommonParts

		/// <summary>
		/// Raises the DropDownOpenChanged event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="DropDownOpenChangedEventArgs"/> that contains the event data.
		/// </param>
		protected internal virtual void OnDropDownOpenChanged(DropDownOpenChangedEventArgs e)
		{
			// The handler runs synchronously on the caller's thread; with no subscribers nothing
			// happens.
			if (DropDownOpenChanged != null)
			{
				DropDownOpenChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the DropDownOpenChanging event.
		/// </summary>
		/// <param name="e">
		/// A <see cref="DropDownOpenChangingEventArgs"/> that contains the event data.
		/// </param>
		protected internal virtual void OnDropDownOpenChanging(DropDownOpenChangingEventArgs e)
		{
			if (DropDownOpenChanging != null)
			{
				DropDownOpenChanging(this, e);
			}
		}
		#endregion
		#endregion
		#region Private Methods

		#region Property changed handler

		#region Button
		private void OnShowButtonPropertyChanged(bool oldValue, bool newValue)
		{
			if (oldValue != newValue)
			{
				UpdateButton();
			}
		}
		#endregion

		#region IsEnabled

		/// <summary>
		/// Disabling switches off touch handling for the whole header area. UpdateHeader then
		/// reapplies the same flag together with the header styling.
		/// </summary>
		internal virtual void OnIsEnabledPropertyChanged(bool oldValue, bool newValue)
		{
			UserInteractionEnabled = IsEnabled;
			UpdateHeader();
		}
		#endregion

		#region IsDropDownOpen
		/// <summary>
		/// Changing is raised before the comparison and Changed after it, so both events fire even
		/// when the new value equals the old one. Both event-argument objects are created empty.
		/// </summary>
		internal virtual void OnIsDropDownOpenPropertyChanged(bool oldValue, bool newValue)
		{
			OnDropDownOpenChanging(new DropDownOpenChangingEventArgs());
			if (oldValue != newValue)
			{
				UpdateDropDownOpen();
			}
			OnDropDownOpenChanged(new DropDownOpenChangedEventArgs());
		}
		#endregion

		#region IsAnimated

		private void OnIsAnimatedPropertyChanged(bool oldValue, bool newValue)
		{
		}
		#endregion
		#endregion

		#region Header
		private void OnHeaderBorderWidthPropertyChanged(double oldValue, double newValue)
		{
			UpdateHeader();
		}

		/// <summary>
		/// Raises the property changed for HeaderBorderColor dependency property.
		/// </summary>
		/// <param name="oldValue">The old value of the property.</param>
		/// <param name="newValue">The new value of the property.</param>
		private void OnHeaderBorderColorPropertyChanged(UIColor oldValue, UIColor newValue)
		{
			UpdateHeader();
		}

		/// <summary>
		/// Raises the property changed for HeaderBackgroundColor dependency property.
		/// </summary>
		/// <param name="oldValue">The old value of the property.</param>
		/// <param name="newValue">The new value of the property.</param>
		private void OnHeaderBackgroundColorPropertyChanged(UIColor oldValue, UIColor newValue)
		{
			UpdateHeader();
		}

		/// <summary>
		/// Raises the property changed for EditableHeaderBackgroundColor dependency property.
		/// </summary>
		/// <param name="oldValue">The old value of the property.</param>
		/// <param name="newValue">The new value of the property.</param>
		private void OnEditableHeaderBackgroundColorPropertyChanged(UIColor oldValue, UIColor newValue)
		{
			InitializeDropDownEditableHeader();
		}

		/// <summary>
		/// Raises the property changed for Header dependency property.
		/// </summary>
		/// <param name="oldValue">The old value of the property.</param>
		/// <param name="newValue">The new value of the property.</param>
		private void OnHeaderPropertyChanged(UIView oldValue, UIView newValue)
		{
			// Rebinds the tap helper to the new header. A null header is replaced with a fresh
			// UITextView, which re-enters this handler with a non-null value, and _count is reset
			// so the next layout re-adds and positions it.
			InitTapProcess();
			if (newValue == null)
			{
				Header = new UITextView();
				_count = 0;
				LayoutSubviews();
			}

			InitializeDropDownEditableHeader();
		}
        #endregion

        #region EditableHeader
        /// <summary>
        /// A new editable header must be handed to the panel, and it may also force HeaderTap
        /// behaviour in full-screen mode.
        /// </summary>
        private void OnEditableHeaderPropertyChanged(UIView oldValue, UIView newValue)
        {
			InitializeDropDownEditableHeader();
            InitDropdownBehavior();
        }
        #endregion

        #region IsEditable
        /// <summary>
        /// Only a real change reruns the visibility and behaviour rules, since both depend on
        /// IsEditable.
        /// </summary>
        internal virtual void OnIsEditablePropertyChanged(bool oldValue, bool newValue)
        {
            if (oldValue != newValue)
            {
                UpdateEditableHeaderVisibility();
                InitDropdownBehavior();
            }
        }
        #endregion

        #region DropDownHeight
        /// <summary>
        /// NaN values are ignored. An explicit height clears isSetDefaultHeight, which stops
        /// UpdateDropDownOpen from resizing the panel to its items.
        /// </summary>
        private void OnDropDownHeightPropertyChanged(double oldValue, double newValue)
        {
			if (!double.IsNaN(newValue))
			{
				isSetDefaultHeight = false;
				UpdateDropDownBackView();
			}
        }
        #endregion

        #region DropDownWidth
        /// <summary>
        /// An explicit width clears isSetDefaultWidth, so the first layout pass no longer widens
        /// the panel to the content's width.
        /// </summary>
        private void OnDropDownWidthPropertyChanged(double oldValue, double newValue)
        {
			if (!double.IsNaN(newValue))
			{
				isSetDefaultWidth = false;
				UpdateDropDownBackView();
			}
        }
        #endregion

        #region DropDownBorderWidth
        private void OnDropDownBorderWidthPropertyChanged(double oldValue, double newValue)
        {
            UpdateDropDownBackView();
        }
        #endregion

        #region DropDownBorderColor
        private void OnDropDownBorderColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
            UpdateDropDownBackView();
        }
        #endregion

        #region DropDownBackgroundColor
        /// <summary>
        /// Only a real colour change restyles the panel and its content.
        /// </summary>
        internal virtual void OnDropDownBackgroundColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
            if (oldValue != newValue)
            {
                UpdateDropDownBackView();
            }
        }
        #endregion

        #region AutoClose

        private void OnAutoClosePropertyChanged(bool oldValue, bool newValue)
        {

        }
        #endregion

        #region ShowHeader

        private void OnShowHeaderPropertyChanged(bool oldValue, bool newValue)
        {

		}
        #endregion

        #region ShowEditableHeader

        private void OnShowEditableHeaderPropertyChanged(bool oldValue, bool newValue)
		{
            UpdateEditableHeaderVisibility();
            InitDropdownBehavior();
        }
        #endregion
        #region ShowCloseButton
        /// <summary>
        /// Forwards the flag to the panel. AdjustFrameToSuperView separately reserves
        /// _closeButtonWidth of space for the button.
        /// </summary>
        private void OnShowCloseButtonPropertyChanged(bool oldValue, bool newValue)
        {
            DropdownLayout.ShowCloseButton = ShowCloseButton;
        }
        #endregion
        
        #region Event method of Button
        private void OnButtonColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
            if (oldValue != newValue)
            {
                UpdateButton();
            }
        }

        private void OnButtonBackgroundColorPropertyChanged(UIColor oldValue, UIColor newValue)
        {
			if (oldValue != newValue)
			{
				UpdateButton();
			}
        }
        #endregion

        #region DropDownMode

        /// <summary>
        /// Restyles and repositions the panel for the new mode; the direction actually used is
        /// resolved again by the next UpdateFrame.
        /// </summary>
        internal virtual void OnDropDownModePropertyChanged(DropDownMode oldValue, DropDownMode newValue)
        {
            if (oldValue != newValue)
            {
                UpdateDropDownBackView();
            }
        }

        #endregion

        #region DropdownBehavior
        /// <summary>
        /// Rebinds the tap helper; TapHelper_Tapped and HitTest read the new behaviour at the time
        /// of each tap.
        /// </summary>
        private void OnDropDownBehaviorPropertyChanged(DropDownBehavior oldValue, DropDownBehavior newValue)
        {
            InitTapProcess();
        }
        #endregion

        #region DropDown

        /// <summary>
        /// Raises the property changed for DropDown dependency property.
        /// </summary>
        /// <param name="oldValue">The old value of the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        internal virtual void OnDropDownPropertyChanged(UIView oldValue, UIView newValue)
        {
			// A null content is replaced with an empty DropDownView, which re-enters this handler,
			// and _count is reset so layout runs again. The panel always receives the current
			// content.
			if (newValue == null)
			{
				DropDown = new DropDownView();
				_count = 0;
				Refresh();
			}
			DropdownLayout.DropDownContent = DropDown;
        }
        #endregion

		#region DropdownLayout Property
		DropDownView _dropdownLayout;
		#endregion
		#region InitialisazeMethod
		/// <summary>
		/// The helper is created once. Removing the handler before adding it keeps exactly one
		/// subscription, however often this runs.
		/// </summary>
		private void InitTapProcess()
		{
			if (tapHelper == null)
			{
				tapHelper = new C1TapHelper(this, true, false, true);
			}
			tapHelper.Tapped -= TapHelper_Tapped;
			tapHelper.Tapped += TapHelper_Tapped;
		}

		/// <summary>
		/// Sets the mode and behavior of DropDown allows us to create Full screen Mode for Dropdown
		/// </summary>
		private void InitDropdownBehavior()
        {
            // With an editable header shown in full-screen mode, the header itself must open the
            // panel, so the behaviour is forced to HeaderTap. Nothing here ever switches it back.
            if (IsEditable && EditableHeader != null && ShowEditableHeader)
            {
                if (DropDownMode == DropDownMode.FullScreen || DropDownMode == DropDownMode.Default && ShowFullScreen == true)
                {
                    DropDownBehavior = DropDownBehavior.HeaderTap;
                }
            }
        }

        /// <summary>
        /// Sets the behavior of IsEditable Header for DropDownMode.FullScreen and which editable Header need to from DropdownView
        /// </summary>
        private void InitializeDropDownEditableHeader()
        {
			// Only the full-screen layout moves the editable header into the panel. There it gets
			// the editable background colour and the panel's show flag.
			if ((DropDownMode == DropDownMode.Default && ShowFullScreen == true) || DropDownMode == DropDownMode.FullScreen)
			{
                if (IsEditable)
				{
					UpdateHeader();

					if (DropdownLayout != null)
					{
						DropdownLayout.EditableHeaderContent = EditableHeader;
						DropdownLayout.ShowEditableHeaderContent = ShowEditableHeader;
						if (EditableHeader != null)
						{
							DropdownLayout.EditableHeaderContent.BackgroundColor = EditableHeaderBackgroundColor;
						}
					}

					if (EditableHeader != null)
					{
						EditableHeader.BackgroundColor = EditableHeaderBackgroundColor;
						EditableHeader.SetNeedsLayout();
					}
				}
				else
				{
					IfUseEditbaleHeaderAsHeader();
				}
			}
		}
		#endregion
		#region ShowEditableHeader

		/// <summary>
		/// Determines whether the editable header is used as the header.
		/// </summary>
		/// <returns><c>true</c>, if the editable header is used as the header, <c>false</c> otherwise.</returns>
		private bool IfUseEditbaleHeaderAsHeader()
		{
			// Returns true only in the anchored (non-full-screen) layout. That happens when both
			// headers exist and ShowEditableHeader is on, whatever ShowHeader is, or when only the
			// editable header exists and is shown. In that case the editable header replaces the
			// header inside the control.
			if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen == true))
			{
				if (Header != null && EditableHeader != null)
				{
					if ((ShowHeader && ShowEditableHeader) ||
						(!ShowHeader && ShowEditableHeader))
					{
						return true;
					}
				}
				else if (Header == null && EditableHeader != null && ShowEditableHeader)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Updates the editable header visibility.
		/// </summary>
		internal void UpdateEditableHeaderVisibility()
		{
			// The panel shows the editable header only when it is enabled, present and shown, and
			// when it is not already standing in for the header inside the control.
			if (IsEditable && EditableHeader != null && ShowEditableHeader && !IfUseEditbaleHeaderAsHeader())
			{
				DropdownLayout.ShowEditableHeaderContent = true;
			}
			else
			{
				DropdownLayout.ShowEditableHeaderContent = false;
			}
		}
        #endregion

		/// <summary>
		/// Because the class lists IDisposable itself, calls through IDisposable reach this method.
		/// Calls through a UIView or NSObject reference reach only the base Dispose.
		/// </summary>
		public new void Dispose()
		{
			base.Dispose();
			NSNotificationCenter.DefaultCenter.RemoveObserver(this, UIDevice.OrientationDidChangeNotification, null);
			NSNotificationCenter.DefaultCenter.RemoveObserver(this, UITextField.TextDidBeginEditingNotification, null);
			// The panel and the empty content that this control created drop their keyboard observers.
			_dropdownLayout?.Dispose();
			(DropDown as DropDownView)?.Dispose();
		}

		#region Control Reset Position when change the property of self
		/// <summary>
		/// Updates the header.
		/// </summary>
		internal void UpdateHeader()
        {
			// With an empty frame the default 200×30 centred frame is applied instead of the
			// styling, which is applied on a later call. The layer background changes only when
			// the header colour differs from the view's own background.
			if (!Frame.Equals(CGRect.Empty))
			{
				if (BackgroundColor != HeaderBackgroundColor)
				{
					Layer.BackgroundColor = HeaderBackgroundColor.CGColor;
				}
				Layer.BorderColor = HeaderBorderColor.CGColor;
				Layer.BorderWidth = (nfloat)HeaderBorderWidth;
				UserInteractionEnabled = IsEnabled;
			}
			else {
                Frame = new CGRect(((double)kScreen.Size.Width - DEFAULT_DROPDOWN_WIDTH) / 2.0,
                                   (double)(kScreen.Size.Height / 2),
                                   DEFAULT_DROPDOWN_WIDTH,
                                   DEFAULT_DROPDOWN_HEIGHT);
			}
			if (Header != null)
			{
                Header.BackgroundColor = HeaderBackgroundColor;
				Header.SetNeedsLayout();
			}

			UpdateButton();
        }

        /// <summary>
        /// Updates the DropDownBackView.
        /// </summary>
        private void UpdateDropDownBackView()
        {
            // First refreshes _dropDownRect when a root view is known. The anchored layout keeps
            // that rectangle's position and height but takes DropDownWidth as its width.
            if (DropdownLayout != null)
            {
				if (this._rootView != null)
                {
                    UpdateFrame();
				}
                if ((!double.IsNaN(DropDownWidth)))
                {
					if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen == true))
					{
						DropdownLayout.Frame = new CGRect(_dropDownRect.X, _dropDownRect.Y, DropDownWidth, _dropDownRect.Height);
					}
					else if (this._rootView != null && DropDownWidth != double.NaN)
					{
						// In full screen the panel spans the window width below the status bar. A
						// height of exactly 200, the default, becomes the window height minus the
						// status bar (for example 812 − 44 = 768); any other value is used as it
						// is.
						DropdownLayout.Frame = new CGRect(0, (nfloat)StatusBarHeight, this._rootView.Window.Frame.Width, DropDownHeight == DEFAULT_DROPDOWN_WIDTH ? this._rootView.Window.Frame.Height - (nfloat)StatusBarHeight : DropDownHeight);
					}
					else {
						DropdownLayout.Frame = new CGRect(_dropDownRect.X, _dropDownRect.Y, DropDownWidth, _dropDownRect.Height);
					}
                }

                DropdownLayout.BackgroundColor = DropDownBackgroundColor;
                DropdownLayout.Layer.BorderColor = DropDownBorderColor.CGColor;
                DropdownLayout.Layer.BorderWidth = (nfloat)DropDownBorderWidth;
            }

            if (DropDown != null)
            {
                DropDown.BackgroundColor = DropDownBackgroundColor;
            }

        }

        /// <summary>
        /// Updates the button.
        /// </summary>
        private void UpdateButton()
        {
            // Every call also unchecks the button, so restyling shows the closed arrow. A non-null
            // HeaderBackgroundColor overrides ButtonBackgroundColor, so the button blends into the
            // header.
            if (Button != null)
            {
                DrawButtonContent();
                Button.IsChecked = false;
                Button.Checked -= OnChecked;
                Button.Checked += OnChecked;
                Button.BackgroundColor = ButtonBackgroundColor;
                if (HeaderBackgroundColor != null)
                {
                    Button.BackgroundColor = HeaderBackgroundColor;
                }
                Button.SetForegroundColor(ButtonColor);
                Button.Hidden = !ShowButton;
            }
        }
		/// <summary>
		/// Draws the content of the button.
		/// </summary>
		private void DrawButtonContent()
        {
            // Both labels must exist; before InitializeUI has run, the button keeps whatever
            // content it had.
            if (ButtonCheckedContent != null && ButtonUncheckedContent != null)
            {
                Button.CheckedContent = InitButtonContent(ButtonCheckedContent, true);
                Button.UncheckedContent = InitButtonContent(ButtonUncheckedContent, false);
            }
        }

        /// <summary>
        /// Initializes the content of the button.
        /// </summary>
        /// <returns>The button content. </returns>
        /// <param name="label">Label.</param>
        /// <param name="isChecked">If set to <c>true</c> is checked.</param>
        private UILabel InitButtonContent(UILabel label, bool isChecked)
        {
            // The up arrow is used for the checked (open) state and the down arrow for the
            // unchecked state, both in ButtonColor.
            if (isChecked)
            {
                label.Text = "▲";
            }
            else
            {
                label.Text = "▼";
            }
            label.SetForegroundColor(ButtonColor);
            return label;
        }
		#endregion
		#region ButtonMethod
		/// <summary>
		/// Raises the checked event. Change the value of IsDropDownOpen
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Object data that need the event handled</param>
		private void OnChecked(object sender, EventArgs e)
        {
            // The button's checked state is the source of truth for opening. On opening, the
            // header gives up focus so the keyboard does not cover the panel, except when IsXF is
            // set.
            IsDropDownOpen = Button.IsChecked;
            if (!IsXF)
            {
                if (Header != null && IsDropDownOpen)
                {
                    Header.ResignFirstResponder();
                }
            }
        }
        #endregion
        #region Control Dropdown/Drop View
        /// <summary>
        /// Updates the dropDown open.
        /// </summary>
        private void UpdateDropDownOpen()
        {
            // Without animation, showing and hiding is a plain Hidden toggle. The frame is still
            // recomputed so _dropDownRect is current for the height logic below.
            if ((!IsAnimated))
            {
                if (DropdownLayout != null)
                {
                    DropdownLayout.Hidden = !IsDropDownOpen;
                }
			}
			if (this._rootView != null)
            {
                UpdateFrame();
			}
			// Automatic height runs only for a defaulted height, a known non-zero panel Y and an
			// anchored panel. Above: with Y = 100, rect height 200 and items 150, the space is
			// min(200,150) + 100 = 250, so the height becomes 150. Below: with root height 800 and
			// Y = 600, the space is 200; with items 300 the height becomes 200.
			if (isSetDefaultHeight && _dropDownRect.Y != 0  && _dropdownRealDirection != DropDownMode.FullScreen)
			{
                var height = kScreen.Height;
				if (_dropdownRealDirection == DropDownMode.ForceAbove)
				{
                    var initDropDownHeight = _dropDownRect.Height < dropDownHeightOfItems ? _dropDownRect.Height : dropDownHeightOfItems;
					if (_dropDownRect.Y < 0)
					{
						height = (nfloat)initDropDownHeight - (nfloat)Math.Abs(_dropDownRect.Y);
					}
					else {
						height = (nfloat)initDropDownHeight + (nfloat)Math.Abs(_dropDownRect.Y);
					}
				}
				else {
                    height = _rootView.Frame.Height - _dropDownRect.Y;
				}

				if (height < dropDownHeightOfItems)
				{
					DropDownHeight = height;
				}
				else {
					DropDownHeight = dropDownHeightOfItems;
				}
				// Assigning DropDownHeight just above clears this flag through the change handler,
				// so it is restored here to keep automatic sizing active.
				isSetDefaultHeight = true;
			}

			if (IsDropDownOpen)
			{
                if (_rootView != null)
                {
                    // The panel is (re)inserted at the front each time it opens. Focus then moves
                    // to the editable header inside it, if one is shown.
                    AddDropDownBackViewToTopView();

					if (DropdownLayout != null)
					{
						DropdownLayout.EditableHeaderContentGetFocus();
					}

					if (IsXF)
					{
						_rootView.AddGestureRecognizer(_tapRecognizer);
					}
				}

				// The panel starts at zero height on the edge next to the header, then animates to
				// _dropDownRect over 0.3 s. For an above panel at Y = 300 with height 200, it
				// starts at y = 500 with height 0 and grows upward. The content height is saved
				// first so it can be restored.
				if (IsAnimated && DropDown != null)
				{
					DropDown.ClipsToBounds = true;
					var dropdownHeight = DropDown.Frame.Height;
					if (_dropdownRealDirection == DropDownMode.ForceBelow || _dropdownRealDirection == DropDownMode.FullScreen)
					{
						DropdownLayout.Frame = new CGRect(_dropDownRect.X, _dropDownRect.Y, _dropDownRect.Width, 0);
                        DropDown.Frame = new CGRect(DropDown.Frame.X, DropDown.Frame.Y, DropDown.Frame.Width, 0);
					}
                    else if (_dropdownRealDirection == DropDownMode.ForceAbove)
					{
						DropdownLayout.Frame = new CGRect(_dropDownRect.X, _dropDownRect.Y + _dropDownRect.Height, _dropDownRect.Width, 0);
						DropDown.Frame = new CGRect(DropDown.Frame.X, DropDown.Frame.Y, DropDown.Frame.Width, 0);
					} 
					DropdownLayout.Hidden = !IsDropDownOpen;

					UIView.Animate(DURATION, () =>
					{
						DropdownLayout.AutosizesSubviews = true;
						DropdownLayout.Frame = _dropDownRect;
						DropDown.Frame = new CGRect(DropDown.Frame.X, DropDown.Frame.Y, DropDown.Frame.Width, dropdownHeight);
						DropdownLayout.SetNeedsLayout();
					}, () =>
					{
					});
				}
				
			}
			else
			{
				// Closing animates to zero height at the same edge, and Hidden is set only in the
				// completion block so the panel stays visible while it shrinks.
				if (IsAnimated && DropDown != null)
				{
					UIView.Animate(DURATION, () =>
					{
						DropdownLayout.AutosizesSubviews = true;
						if (_dropdownRealDirection == DropDownMode.ForceBelow || _dropdownRealDirection == DropDownMode.FullScreen)
						{
							DropdownLayout.Frame = new CGRect(_dropDownRect.X, _dropDownRect.Y, _dropDownRect.Width, 0);
                            DropDown.Frame = new CGRect(DropDown.Frame.X, DropDown.Frame.Y, DropDown.Frame.Width, 0);
						}
                        else if (_dropdownRealDirection == DropDownMode.ForceAbove)
						{
							DropdownLayout.Frame = new CGRect(_dropDownRect.X, _dropDownRect.Y + _dropDownRect.Height, _dropDownRect.Width, 0);
							DropDown.Frame = new CGRect(DropDown.Frame.X, DropDown.Frame.Y, DropDown.Frame.Width, 0);
						} 
						DropdownLayout.SetNeedsLayout();
					}, () =>
					{
						DropdownLayout.Hidden = !IsDropDownOpen;
					});
				}
				// Unchecks the button when the panel was closed some other way, so the arrow
				// matches the state.
				if (Button != null && Button.IsChecked)
				{
					Button.IsChecked = false;
				}

				if (DropdownLayout != null)
				{
					DropdownLayout.EditableHeaderContentLostFocus();
				}

				if (_rootView != null && IsXF)
				{
					_rootView.RemoveGestureRecognizer(_tapRecognizer);
				}
			}
        }
		internal void SetDropdownAnimate()
		{
            
        }
        #endregion

        #region Event and Gesture Method and Handle
        #region OrientationChanged/FocusChanged
        [Export("RespondToOrientationChanged")]
		internal void RespondToOrientationChanged()
		{
			// Resets _count so the next layout recomputes header, button and panel sizes from the
			// new screen bounds. Under IsXF the view is refreshed only on phones.
			_count = 0;
			if (!IsXF || (IsXF && DeviceEx.DeviceType == DeviceType.Phone))
			{
				Refresh();
			}
			if (DropdownLayout != null)
			{
				DropdownLayout.InitializeView();
			}
		}
		[Export("RespondToFocuseChanged")]
		internal void RespondToFocuseChanged()
		{
			// Because the observer listens to every text field, editing any other field closes an
			// anchored, non-editable drop-down. Editing the header itself opens the panel in
			// HeaderTap mode.
			if (Header.IsFirstResponder)
			{
				if (DropDownBehavior == DropDownBehavior.HeaderTap)
				{
					IsDropDownOpen = true;
				}
			}
			else {
				if (!IsEditable || EditableHeader == null)
				{
					if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen == true))
					{
						this.IsDropDownOpen = false;
					}
				}
			}
		}
		#endregion
		#region OnTapped/OnHeaderTapped
		[Export("OnTapped:")]
		void OnTapped(UITapGestureRecognizer sender)
		{
			// Only for IsXF: a tap in the root view outside both the panel and this control's
			// converted frame closes the panel, provided AutoClose is on and the panel is open.
			if (IsXF)
			{
				var scrollviewRect = DropdownLayout.Frame;
				var rectOfSelfView = ConvertRectToView(Frame, _rootView);
				var location = sender.LocationInView(_rootView);
				if (!scrollviewRect.Contains(location) && !rectOfSelfView.Contains(location) &&
					AutoClose && IsDropDownOpen)
				{
					this.IsDropDownOpen = false;
				}
			}
		}
		/// <summary>
		/// Gestures method for click on header when this property is  DropDownBehavior.HeaderTap
		/// </summary>
		[Export("OnHeaderTapped:")]
		void OnHeaderTapped(UITapGestureRecognizer sender)
		{
			// Toggles the panel. Closing also ends editing in the header so the keyboard goes
			// away.
			if (IsDropDownOpen)
			{
				IsDropDownOpen = false;
				Header.ResignFirstResponder();
			}
			else {
				IsDropDownOpen = true;
			}
		}
		#endregion

		#region HitTest
		/// <summary>
		/// Hit testing here has side effects as well as returning a view. A touch on the header in
		/// HeaderTap mode attaches the header recognizer and, while the panel is open, returns this
		/// view so the touch reaches the recognizer rather than the header. A touch outside both
		/// the header and the button closes the panel when AutoClose is set and ends the header's
		/// editing.
		/// </summary>
		public override UIView HitTest(CGPoint point, UIEvent uievent)
		{
			var hitview = base.HitTest(point, uievent);

			var pointOfHeader = ConvertPointToView(point, Header);
			var pointOfButton = ConvertPointToView(point, Button);

			if (Header.PointInside(pointOfHeader, uievent))
			{
				if (this.DropDownBehavior == DropDownBehavior.HeaderTap)
				{
					this.AddGestureRecognizer(_hTapRecognizer);
					if (IsDropDownOpen)
					{
						return this;
					}
					else {
						return hitview;
					}
				}
				else {
					return hitview;
				}

			}
			else if (!Header.PointInside(pointOfHeader, uievent) &&
					 !Button.PointInside(pointOfButton, uievent))
			{
				if (AutoClose && IsDropDownOpen)
				{
                    IsDropDownOpen = false;
				}
                if (Header.RespondsToSelector(new Selector("endEditing:")))
				{
					Header.EndEditing(true);
				}
			}

			return hitview;


		}
		#endregion

		#region Refresh
		/// <summary>
		/// Marks this view, the header, the content and the panel for layout. DropDown is
		/// dereferenced without a check here.
		/// </summary>
		void Refresh()
		{
			this.SetNeedsLayout();
			if (Header != null)
			{
				Header.SetNeedsLayout();
			}
			DropDown.SetNeedsLayout();
			DropdownLayout.SetNeedsLayout();
		}
		#endregion

		#region WillMoveToWindow

		/// <summary>
		/// The panel lives in the root view or key window, not inside this view, so it must be
		/// hidden explicitly when the control leaves its window.
		/// </summary>
		public override void WillMoveToWindow(UIWindow window)
		{
			base.WillMoveToWindow(window);
			// Removed the view from window(Window) only happen in remove from superView explicitly
			if (window == null && DropdownLayout != null)
			{
				DropdownLayout.Hidden = true;
			}

		}
        #endregion

        #region Layout

		/// <summary>
		/// Calculate each controls frame and content when needeLayout
		/// </summary>
		public override void LayoutSubviews()
		{
			// At design time only the button is created and framed on every pass. At runtime the
			// root view is resolved on every pass, but the header, button and panel sizing happen
			// only while _count is 0.
			base.LayoutSubviews();
			if (ViewEx.IsDesignTime(this)) // We need to Layout control when property changed because of DrawRoutine can't DrawContent when property change in designModel
			{
				try
				{
					var borderWidth = HeaderBorderWidth;
					if (double.IsNaN(borderWidth))
					{
						borderWidth = 0.0;
					}
					if (ShowButton == true)
					{
						if (Button == null)
						{
							Button = new C1ToggleButton();
							Button.Frame = new CGRect(Frame.Width - Frame.Height, borderWidth,
													  Frame.Height - borderWidth,
													  Frame.Height - borderWidth * 2);
							AddSubview(Button);
						}
						else {
							Button.Frame = new CGRect(Frame.Width - Frame.Height, borderWidth,
													  Frame.Height - borderWidth,
													  Frame.Height - borderWidth * 2);
						}
						Button.BackgroundColor = ButtonBackgroundColor;
						Button.SetForegroundColor(ButtonColor);
					}
				}
				catch (Exception exception)
				{
					Console.Error.WriteLine(exception.ToString());
				}

			}
			else
			{
				if (IsXF)
				{
					_tapRecognizer.CancelsTouchesInView = false;
					_tapRecognizer.Delegate = new TapGestureDelegate();
				}

				// Re-resolved on every pass, so moving the control under another controller
				// changes where the panel is inserted.
				_viewController = GetCurrentViewController();
				_rootView = _viewController != null ? _viewController.View : this.Superview;

				if (DropDownMode == DropDownMode.FullScreen || DropDownMode == DropDownMode.Default && ShowFullScreen == true)
				{
					if (_viewController != null && _viewController.NavigationController != null)
					{
						navigationBarHeight = _viewController.NavigationController.NavigationBar.Frame.Height;
					}
				}
				#region Add Header and Button to 
				// Example with a 200×30 frame, border 1 and the button shown: the header is at x =
				// 9, y = 1, width |200 − 30 − 8 − 1| = 161, height 28. The button fills the rest:
				// x = 170, width 200 − 1 − 161 − 9 = 29. Without the button the header width is
				// 200 − 8 − 1 = 191.
				if (_count == 0)
				{
					kScreen = UIScreen.MainScreen.Bounds;
					var borderWidth = HeaderBorderWidth;
					if (double.IsNaN(borderWidth))
					{
						borderWidth = 0.0;
					}
					if (ShowButton == true)
					{
						if (IfUseEditbaleHeaderAsHeader())
						{
							EditableHeader.Frame = new CGRect(HEADER_LEFT_MARGIN + borderWidth, borderWidth,
															  Math.Abs(Frame.Width - Frame.Height - HEADER_LEFT_MARGIN - borderWidth),
															  Frame.Height - borderWidth * 2);
						}
						else {
							Header.Frame = new CGRect(HEADER_LEFT_MARGIN + borderWidth, borderWidth,
													  Math.Abs(Frame.Width - Frame.Height - HEADER_LEFT_MARGIN - borderWidth),
													  Frame.Height - borderWidth * 2);
						}

					}
					else {
						if (IfUseEditbaleHeaderAsHeader())
						{
							EditableHeader.Frame = new CGRect(HEADER_LEFT_MARGIN + borderWidth, borderWidth,
															  this.Frame.Width - HEADER_LEFT_MARGIN - borderWidth,
															  Frame.Height - borderWidth * 2);
						}
						else {
							Header.Frame = new CGRect(HEADER_LEFT_MARGIN + borderWidth, borderWidth,
													  this.Frame.Width - HEADER_LEFT_MARGIN - borderWidth,
													  Frame.Height - borderWidth * 2);
						}
					}

					// The view chosen by IfUseEditbaleHeaderAsHeader sits inside the control. When
					// it is the editable header, the panel is told not to show its own copy.
					if (IfUseEditbaleHeaderAsHeader())
					{
						AddSubview(EditableHeader);
						DropdownLayout.ShowEditableHeaderContent = false;
					}
					else {
						AddSubview(Header);
					}
					if (ShowButton == true)
					{
						if (Button == null)
						{
							Button = new C1ToggleButton();
						}
						var headerFrame = IfUseEditbaleHeaderAsHeader() ? EditableHeader.Frame : Header.Frame;
						Button.Frame = new CGRect(headerFrame.Width + headerFrame.X, borderWidth, Frame.Width - borderWidth - headerFrame.Width - headerFrame.X,
												  Frame.Height - borderWidth * 2);
						Button.BackgroundColor = ButtonBackgroundColor;
						Button.SetForegroundColor(ButtonColor);
					}
				#endregion
				#region Add PopupContent(dropdown view) to UIWindow
					// A width still at 200 that was defaulted is replaced by the content's width,
					// but never narrower than the panel's current width. The flag is reasserted
					// because the assignment cleared it.
					if (DropDownWidth == DEFAULT_DROPDOWNVIEW_HEIGHT)
					{
						if (DropDown.Frame.Width != 0)
						{
							if (isSetDefaultWidth)
							{
								DropDownWidth = DropDown.Frame.Width;
								if (DropDownWidth < DropdownLayout.Frame.Width)
								{
									DropDownWidth = DropdownLayout.Frame.Width;
								}
								isSetDefaultWidth = true;
							}
						}
					}
					// If the content has no width yet, a defaulted panel width falls back to the
					// control's own width.
					if (DropDown.Frame.Width == 0 && DropDownWidth == DEFAULT_DROPDOWNVIEW_HEIGHT && isSetDefaultWidth)
					{
						DropDownWidth = Frame.Width;
						isSetDefaultWidth = true;
					}
					// A defaulted height of 200 likewise takes the content's height, but never
					// less than the panel's current height.
					if (DropDownHeight == DEFAULT_DROPDOWNVIEW_HEIGHT)
					{
						if (DropDown.Frame.Height != 0 && isSetDefaultHeight)
						{
							DropDownHeight = DropDown.Frame.Height;
							if (DropDownHeight < DropdownLayout.Frame.Height)
							{
								DropDownHeight = DropdownLayout.Frame.Height;
							}
							isSetDefaultHeight = true;
						}
					}
					// Comparisons with NaN are false, so an unset minimum or maximum never clamps.
					// A maximum must also be above 0 to apply; for example, a height of 300 with a
					// maximum of 250 becomes 250.
					if (DropDownHeight < MinDropDownHeight)
					{
						DropDownHeight = MinDropDownHeight;
					}
					if (DropDownHeight > MaxDropDownHeight && MaxDropDownHeight > 0)
					{
						DropDownHeight = MaxDropDownHeight;
					}
					// If the panel was opened before the first layout, it is placed and shown now
					// that the root view is known.
					if (IsDropDownOpen == true)
					{
						UpdateFrame();
						AddDropDownBackViewToTopView();
						if (DropdownLayout != null)
						{
							DropdownLayout.EditableHeaderContentGetFocus();
						}
					}
				#endregion
					_count = 1;
				}

			}
			if (!ViewEx.IsDesignTime(this))
			{
				// Runs on every runtime layout pass, not only the first.
				LicenseManager.Validate();
			}
		}
		#endregion
		#endregion
		#endregion
		#region Drop show/hide Methods
		/// <summary>
		/// In the anchored layout an editable header needs the tap for text editing, so the event
		/// is left unhandled. Otherwise a header tap toggles the panel.
		/// </summary>
		internal void TapHelper_Tapped(object sender, C1TappedEventArgs e)
		{
			if (IsEditable && DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen == true))
			{
				e.Handled = false;
			}
			else {
				OpenDropDownIfHeaderTapped();
			}
		}

		/// <summary>
		/// Toggles the button rather than IsDropDownOpen directly. The button's Checked handler,
		/// OnChecked, is what copies the state into IsDropDownOpen, so the arrow and the panel stay
		/// in step.
		/// </summary>
		private void OpenDropDownIfHeaderTapped()
		{
			if (this.Button != null && DropDownBehavior == DropDownBehavior.HeaderTap)
			{
				this.Button.IsChecked = !this.Button.IsChecked;
			}
		}
		#endregion
		#region CalculateFrame
		/// <summary>
		/// Order matters: the frame is computed in the superview's coordinates first and then
		/// shifted into root-view coordinates. _dropDownRect is only valid after the second step.
		/// </summary>
		private void UpdateFrame()
		{
			SetFrameofDropDownView(DropDownMode);
            AdjustFrameToSuperView(this._rootView);
		}

        /// <summary>
        /// Anchored modes place the panel at the control's X, directly below or above it.
        /// BelowOrAbove (and Default off phones) flips upward when the bottom passes the screen:
        /// with header Y 600, header height 30, panel height 200 and screen 667, 630 + 200 = 830
        /// &gt; 667, so Y becomes 400 and the direction ForceAbove.
        /// </summary>
        private void SetFrameofDropDownView(DropDownMode direction)
        {
            if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen == true))
            {
                if (direction == DropDownMode.BelowOrAbove || (direction == DropDownMode.Default && ShowFullScreen == false))
                {
                    DropdownLayout.Frame = new CGRect(this.Frame.X, this.Frame.Y + this.Frame.Height, DropDownWidth, DropDownHeight);
                    _dropdownRealDirection = DropDownMode.ForceBelow;
                    #region dropdown view exceed bottom of the screen
                    if (DropdownLayout.Frame.Y + DropDownHeight > kScreen.GetMaxY())
                    {
                        DropdownLayout.Frame = new CGRect(this.Frame.X, this.Frame.Y - DropDownHeight, DropDownWidth, DropDownHeight);
                        _dropdownRealDirection = DropDownMode.ForceAbove;
                    }
                    #endregion
                }
                else if (direction == DropDownMode.AboveOrBelow)
                {
                    // AboveOrBelow is the mirror case: it tries above first and drops below the
                    // control when the top would be above the screen's minimum Y.
                    DropdownLayout.Frame = new CGRect(this.Frame.X, this.Frame.Y - DropDownHeight, DropDownWidth, DropDownHeight);
                    _dropdownRealDirection = DropDownMode.ForceAbove;
                    #region dropdown view exceed Top of the screen
                    if (DropdownLayout.Frame.Y < kScreen.GetMinY())
                    {
                        DropdownLayout.Frame = new CGRect(this.Frame.X, this.Frame.Y + this.Frame.Height, DropDownWidth, DropDownHeight);
                        _dropdownRealDirection = DropDownMode.ForceBelow;
                    }
                    #endregion
                }
                else if (direction == DropDownMode.ForceAbove)
                {
                    DropdownLayout.Frame = new CGRect(this.Frame.X, this.Frame.Y - DropDownHeight, DropDownWidth, DropDownHeight);
                    _dropdownRealDirection = DropDownMode.ForceAbove;
                }
                else if (direction == DropDownMode.ForceBelow)
                {
                    DropdownLayout.Frame = new CGRect(this.Frame.X, this.Frame.Y + this.Frame.Height, DropDownWidth, DropDownHeight);
                    _dropdownRealDirection = DropDownMode.ForceBelow;
                }
            }
            else {
                // Full screen covers the window below the status bar. In landscape, an iPad inside
                // a navigation controller instead starts below the status bar (at least 20) plus
                // the navigation bar; without a navigation controller, landscape uses the whole
                // root view.
                _dropdownRealDirection = DropDownMode.FullScreen;
                var rootView = this._rootView;
                var viewController = this._viewController;
                var statusBarHeight = (nfloat)StatusBarHeight;
                if (viewController != null && viewController.NavigationController != null)
                {
                    if (UIApplication.SharedApplication.StatusBarOrientation != UIInterfaceOrientation.LandscapeLeft && UIApplication.SharedApplication.StatusBarOrientation != UIInterfaceOrientation.LandscapeRight)
                        DropdownLayout.Frame = new CGRect(0, statusBarHeight, rootView.Window.Frame.Width, rootView.Window.Frame.Height - statusBarHeight);
                    else if (UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
                        DropdownLayout.Frame = new CGRect(0,
                                                          (double)(statusBarHeight <= 0 ? 20 : statusBarHeight) + this.navigationBarHeight,
                                                          rootView.Frame.Width,
                                                          rootView.Frame.Height - (double)(statusBarHeight <= 0 ? 20 : statusBarHeight) - this.navigationBarHeight);
                    else {
                        DropdownLayout.Frame = new CGRect(0, statusBarHeight, rootView.Window.Frame.Width, rootView.Window.Frame.Height - statusBarHeight);
                    }

                }
                else {
                    if (UIApplication.SharedApplication.StatusBarOrientation != UIInterfaceOrientation.LandscapeLeft && UIApplication.SharedApplication.StatusBarOrientation != UIInterfaceOrientation.LandscapeRight)
                        DropdownLayout.Frame = new CGRect(0, statusBarHeight, rootView.Frame.Width, rootView.Frame.Height - statusBarHeight);
                    else {
                        DropdownLayout.Frame = new CGRect(0, 0, rootView.Frame.Width, rootView.Frame.Height);
                    }
                }
            }
		}

		/// <summary>
		/// The parameter is the root view. Anchored panels are shifted by this control's position
		/// relative to it. Then the content is laid out inside the panel, with a 5-point margin and
		/// room for the close button.
		/// </summary>
		private void AdjustFrameToSuperView(UIView window)
		{
			
			if (!ShowCloseButton || (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen == true)))
			{
				_closeButtonWidth = 0;
			}
           
            if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen == true))
            {
                var p = this.ConvertPointFromView(new CoreGraphics.CGPoint(this.Frame.X, this.Frame.Y), window);
                DropdownLayout.Frame =
                    new CGRect(DropdownLayout.Frame.X - p.X, DropdownLayout.Frame.Y - p.Y, DropdownLayout.Frame.Width,
                               DropdownLayout.Frame.Height);
            }
			_dropDownRect = DropdownLayout.Frame;

			// With a panel width of 375, the editable header row is 375 − 3×5 − 23 = 337 wide when
			// the close button is reserved, or 375 − 10 = 365 when it is not. The row takes the
			// header's height, and the content starts 5 points below it.
			if (IsEditable && EditableHeader != null && DropdownLayout.ShowEditableHeaderContent)
            {
                EditableHeader.Frame = new CGRect(DEFAULT_DROPDOWN_LEFTMARGIN,
                                                      DEFAULT_DROPDOWN_TOPMARGIN,
                                                      _dropDownRect.Width -
                                                      (_closeButtonWidth == 0 ? 2 : 3) * DEFAULT_DROPDOWN_LEFTMARGIN -
													  _closeButtonWidth,
                                                      Header.Frame.Height);
                var yLocation = EditableHeader.Frame.Height;
                DropDown.Frame = new CGRect(DEFAULT_DROPDOWN_LEFTMARGIN,
                                                      yLocation + DEFAULT_DROPDOWN_LEFTMARGIN,
                                                      _dropDownRect.Width - 2 * DEFAULT_DROPDOWN_LEFTMARGIN,
                                                      _dropDownRect.Height - 2 * DEFAULT_DROPDOWN_TOPMARGIN -
                                                      yLocation);
            }
            else
            {
                // Without an editable header row, the content starts at |23 − 5| = 18 with the
                // close button space reserved, or at 5 without it. Its height is the panel height
                // minus 5 minus that space.
                DropDown.Frame = new CGRect(DEFAULT_DROPDOWN_LEFTMARGIN,
                                                      Math.Abs(_closeButtonWidth - DEFAULT_DROPDOWN_LEFTMARGIN),
                                                      _dropDownRect.Width - 2 * DEFAULT_DROPDOWN_LEFTMARGIN,
                                                      _dropDownRect.Height - DEFAULT_DROPDOWN_TOPMARGIN -
													  _closeButtonWidth);
            }
		}
		private void AddDropDownBackViewToTopView()
		{

			// Full-screen panels go into the key window so they cover navigation bars too. Without
			// a key window they fall back to the root view like anchored panels.
			if (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen == true))
			{
				if (UIApplication.SharedApplication != null && UIApplication.SharedApplication.KeyWindow != null)
				{
					UIApplication.SharedApplication.KeyWindow.AddSubview(DropdownLayout);
					UIApplication.SharedApplication.KeyWindow.BringSubviewToFront(DropdownLayout);
					return;
				}
			}
            _rootView.AddSubview(DropdownLayout);
            _rootView.BringSubviewToFront(DropdownLayout);
		}
		#endregion
		#region Relation with ViewController
		/// <summary>
		/// Walks up the responder chain to the first view controller. It returns null when the view
		/// is not inside a controller's hierarchy, and LayoutSubviews then uses the superview as
		/// the root.
		/// </summary>
		internal UIViewController GetCurrentViewController()
		{
			var nextResponder = this.NextResponder;
			while (nextResponder != null)
			{
				if (nextResponder is UIViewController)
				{
					return (UIViewController)nextResponder;
				}
				nextResponder = nextResponder.NextResponder;
			}
			return null;
		}
        #endregion

        #region Implement for IComponent
		/// <summary>
		/// InitializeUI reads Site: when a site reports design mode, the panel, the observers and
		/// the recognizers are not created.
		/// </summary>
		public ISite Site { get; set; }

		public event EventHandler Disposed;
		#endregion
	}
}
