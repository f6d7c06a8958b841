/*
 * Implements a header-plus-panel control: a header view (or an editable header) and an optional
 * toggle button sit in a horizontal LinearLayout, and the DropDown content is shown in a
 * PopupWindow hosted by a DropDownView container. Each public setting is a dependency property
 * whose change callback rebuilds the affected part, such as the header row, button, popup backdrop
 * or tap handling. Opening takes one path: a header tap or button toggle sets IsDropDownOpen,
 * whose callback raises the Changing and Changed events and calls UpdateDropDownOpen, which places
 * and shows the popup or dismisses it. Nothing is shown until the window first gains focus.
 * Whether the popup fills the screen or is anchored to the header depends on DropDownMode and on
 * whether the device is a phone.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Transitions;
using Android.Util;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using InputMethodManager = Android.Views.InputMethods.InputMethodManager;
using ShowFlags = Android.Views.InputMethods.ShowFlags;
using HideSoftInputFlags = Android.Views.InputMethods.HideSoftInputFlags;
using View = Android.Views.View;
using Object = Java.Lang.Object;
using ImageView = Android.Widget.ImageView;
using TextView = Android.Widget.TextView;
using FlowDirection = C1.Android.Core.FlowDirection;
using static C1.Android.Core.DependencyPropertyEx;

namespace C1.Android.Input
{
    /// <summary>
    /// Represents the trigger actions that will open the dop-down when tapped.
    /// </summary>
    public enum DropDownBehavior
    {
        /// <summary>
        /// Specifies the drop-down will be opened when button tapped.
        /// </summary>
        ButtonTap,
        /// <summary>
        /// Specifies the drop-down will be opened when header tapped.
        /// </summary>
        HeaderTap
    }

    /// <summary>
    /// Represents a control with a header and a drop-down panel.
    /// </summary>
    [C1LicensedControl]
    public class C1DropDown : LinearLayout, IDependencyObject, IComponent, IDisposable, IFlowDirection
    {
        #region fields
        /// <summary>
        /// Button width and height in dp. They are multiplied by DENSITY wherever pixels are
        /// needed, so at density 2.0 the button is a 100 × 100 px square, and the same 100 px is
        /// reserved as end padding on the header.
        /// </summary>
        private const double DEFAULT_BUTTON_WIDTH = 50d;
        private const double DEFAULT_BUTTON_HEIGHT = 50d;
        /// <summary>
        /// Pixel height of the panel's items. It is read for above-the-header placement whenever
        /// DropDownHeight is not positive, including its NaN default. When it exceeds the visible
        /// window height, the window height is used instead.
        /// </summary>
        internal double dropDownHeightOfItems;
        internal const double DEFAULT_BORDER_WIDTH = 0d;
        internal DropDownMode _dropdownRealDirection;
        /// <summary>
        /// Arrow labels reused for the toggle button's checked and unchecked states. They are
        /// created once in InitializeUI and disposed and nulled in FinalizeUI.
        /// </summary>
        private TextView ButtonCheckedContent;
        private TextView ButtonUncheckedContent;
        /// <summary>
        /// Window that hosts DropdownLayout. It is only created part way through InitializeUI, so
        /// UpdateDropDownBackView and InitDropdown, which property callbacks reach during
        /// construction, test it for null first.
        /// </summary>
        private PopupWindow popUp;
        /// <summary>
        /// Vertical offset passed to ShowAsDropDown: 0 when the panel sits below the header,
        /// otherwise the negative value computed by UpdatePopupTopPosition.
        /// </summary>
        private int popupTopPosition;
        /// <summary>
        /// Tap detector wrapped around the current Header. InitTapProcess rebuilds it whenever
        /// Header, DropDownMode or DropDownBehavior changes.
        /// </summary>
        private C1TapHelper tapHelper;
        private DropDownView _dropdownLayout;

        internal C1ToggleButton Button { get; set; }

        /// <summary>
        /// A read before any assignment creates a container, so the getter does not return null
        /// unless null was assigned. InitializeUI replaces it with a fresh instance that is linked
        /// back to this control.
        /// </summary>
        internal DropDownView DropdownLayout
        {
            get
            {
                if (_dropdownLayout == null)
                {
                    _dropdownLayout = new DropDownView(Context);
                }
                return _dropdownLayout;
            }
            set
            {
                _dropdownLayout = value;
            }
        }

        /// <summary>
        /// 24 dp expressed in pixels, e.g. 72 px at density 3.0. UpdateDropDownOpen applies the
        /// same 24 dp as an inline offset when it places the panel above the header.
        /// </summary>
        internal double StatusBarHeight
        {
            get { return 24f * this.Resources.DisplayMetrics.Density; }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Writes go through the dependency-property store, which runs the change callback
        /// registered for that property.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Construction from code passes null attributes, so only the registered defaults and the
        /// RTL check at the end of the main constructor apply.
        /// </summary>
        public C1DropDown(Context context) : this(context, null)
        {
        }

        /// <summary>
        /// On phones a Default DropDownMode is handled like FullScreen. The popup then fills the
        /// window, and header taps are always wired to the tap handler.
        /// </summary>
        internal bool ShowFullScreen = DeviceEx.DeviceType == DeviceType.Phone;

        /// <summary>
        /// Visible display frame, captured once in Initialize. Its height is the limit used to
        /// decide whether the panel fits below the header and to cap the item height.
        /// </summary>
        private Rect windowRect = new Rect();

        /// <summary>
        /// First positive measured height of this control, captured once in OnMeasure. OnLayout
        /// lays the header out at this height, so later growth in the measured height does not
        /// stretch the header.
        /// </summary>
        private int tempHeaderHeight = -1;

        /// <summary>
        /// Display density. It stays 1.0 until Initialize reads the real value, and every
        /// dp-to-pixel conversion in this class multiplies by it.
        /// </summary>
        internal float DENSITY = 1.0f;

        /// <summary>
        /// Side chosen by UpdatePosition on each layout and read when the popup is shown: true
        /// places the panel below the header.
        /// </summary>
        private bool isAlignBelow = true;
        internal double UserDefineDropDownHeight { get; set; } = double.NaN;

        /// <summary>
        /// Child views are built first and the XML attributes are applied afterwards. Each
        /// attribute therefore passes through its property callback against a UI that already
        /// exists.
        /// </summary>
        public C1DropDown(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Create PopUp window here.
            if (this.IsInEditMode)
            {
                ThemeEx.BackupContext = context;
            }
            // This must run before the attributes are read, because setters such as DropDownMode,
            // AutoClose or ShowButton reach into popUp, Button and DropdownLayout.
            Initialize();
            if (attrs != null)
            {
                // Out-of-range sentinel passed as the default for color attributes. A result equal
                // to it means the attribute was absent, and the property then keeps its registered
                // default.
                Color defaultColor = new Color(-123456);
                TypedArray arr = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1DropDown, 0, 0);
                try
                {
                    bool autoClose = arr.GetBoolean(Resource.Styleable.C1DropDown_c1_autoClose, true);
                    this.AutoClose = autoClose;

                    Color buttonColor = arr.GetColor(Resource.Styleable.C1DropDown_c1_buttonColor, (int)defaultColor);
                    if (buttonColor != defaultColor)
                    {
                        this.ButtonColor = buttonColor;
                    }

                    int dropDownMode = arr.GetInt(Resource.Styleable.C1DropDown_c1_dropDownDirection, 0);
                    this.DropDownMode = (DropDownMode)dropDownMode;

                    // Enum attributes are cast straight from their stored integers. A missing
                    // behavior attribute reads as 0, which is ButtonTap, the first member of
                    // DropDownBehavior.
                    int dropDownBehavior = arr.GetInt(Resource.Styleable.C1DropDown_c1_dropDownBehavior, 0);
                    this.DropDownBehavior = (DropDownBehavior)dropDownBehavior;

                    Color dropDownBackgroundColor = arr.GetColor(Resource.Styleable.C1DropDown_c1_dropDownBackgroundColor, (int)defaultColor);
                    if (dropDownBackgroundColor != defaultColor)
                    {
                        this.DropDownBackgroundColor = dropDownBackgroundColor;
                    }

                    Color dropDownBorderColor = arr.GetColor(Resource.Styleable.C1DropDown_c1_dropDownBorderColor, (int)defaultColor);
                    if (dropDownBorderColor != defaultColor)
                    {
                        this.DropDownBorderColor = dropDownBorderColor;
                    }

                    // Sizes are applied only when positive, so 0 or a missing attribute leaves the
                    // registered 0 or NaN default. HeaderBorderWidth below uses -1 as its missing
                    // value for the same positive test.
                    float dropDownBorderWidth = arr.GetFloat(Resource.Styleable.C1DropDown_c1_dropDownBorderWidth, 0.0f);
                    if (dropDownBorderWidth > 0)
                    {
                        this.DropDownBorderWidth = dropDownBorderWidth;
                    }

                    float dropDownHeight = arr.GetFloat(Resource.Styleable.C1DropDown_c1_dropDownHeight, 0.0f);
                    if (dropDownHeight > 0)
                    {
                        DropDownHeight = dropDownHeight;
                    }

                    float dropDownWidth = arr.GetFloat(Resource.Styleable.C1DropDown_c1_dropDownWidth, 0.0f);
                    if (dropDownWidth > 0)
                    {
                        DropDownWidth = dropDownWidth;
                    }

                    Color headerBackgroundColor = arr.GetColor(Resource.Styleable.C1DropDown_c1_headerBackgroundColor1, (int)defaultColor);
                    // An equal value is not written, so the setter and its UpdateHeader callback
                    // are not reached for it.
                    if (headerBackgroundColor != defaultColor && this.HeaderBackgroundColor != headerBackgroundColor)
                    {
                        this.HeaderBackgroundColor = headerBackgroundColor;
                    }

                    Color headerBorderColor = arr.GetColor(Resource.Styleable.C1DropDown_c1_headerBorderColor, (int)defaultColor);
                    if (headerBorderColor != defaultColor)
                    {
                        this.HeaderBorderColor = headerBorderColor;
                    }

                    float headerBorderWidth = arr.GetFloat(Resource.Styleable.C1DropDown_c1_headerBorderWidth, -1);
                    if (headerBorderWidth > 0)
                    {
                        this.HeaderBorderWidth = headerBorderWidth;
                    }

                    bool animated = arr.GetBoolean(Resource.Styleable.C1DropDown_c1_animated, true);
                    this.IsAnimated = animated;

                    // Opening from XML only records the state here. UpdateDropDownOpen returns
                    // early until the window first gains focus, and OnWindowFocusChanged then
                    // shows the panel.
                    bool dropDownOpen = arr.GetBoolean(Resource.Styleable.C1DropDown_c1_dropDownOpen, false);
                    this.IsDropDownOpen = dropDownOpen;

                    bool showButton = arr.GetBoolean(Resource.Styleable.C1DropDown_c1_showButton, true);
                    this.ShowButton = showButton;

                    float minDropDownHeight = arr.GetFloat(Resource.Styleable.C1DropDown_c1_minDropDownHeight, 0.0f);
                    if (minDropDownHeight > 0)
                    {
                        this.MinDropDownHeight = minDropDownHeight;
                    }
                }
                finally
                {
                    // Recycle sits in finally, so the TypedArray is released even when an
                    // attribute read throws.
                    arr.Recycle();
                }
            }

            // A Default direction is resolved from the device configuration, with RTL giving
            // RightToLeft. Assigning it runs OnFlowDirectionPropertyChanged, which passes the
            // direction on to the child views.
            if (FlowDirection == FlowDirection.Default)
            {
                FlowDirection = context.Resources.Configuration.LayoutDirection == global::Android.Views.LayoutDirection.Rtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Header is still null on this first InitTapProcess call, so that call does nothing; the
        /// tap helper is really created when InitializeUI assigns Header. DENSITY is read before
        /// InitializeUI because the header and button are sized with it. A failure while reading
        /// the display frame is swallowed, which leaves an empty rect of height 0.
        /// </summary>
        private void Initialize()
        {
            InitTapProcess();
            DENSITY = this.Resources.DisplayMetrics.Density;
            try
            {
                if (!this.IsInEditMode)
                {
                    this.GetWindowVisibleDisplayFrame(windowRect);
                }
            }
            catch (Exception)
            {
            }
            InitializeUI();
        }

        /// <summary>
        /// Assigning Header and DropDown fires their callbacks before Button and popUp exist. Those
        /// callbacks therefore lay out a header without a button and skip popup setup. The
        /// UpdateButton, UpdateHeaderLayout and UpdateDropDownBackView calls at the end repeat that
        /// work once every part exists.
        /// </summary>
        private void InitializeUI()
        {
            if (ButtonCheckedContent == null)
            {
                ButtonCheckedContent = new TextView(Context);
            }

            if (ButtonUncheckedContent == null)
            {
                ButtonUncheckedContent = new TextView(Context);
            }

            this.RemoveAllViews();
            if (Header == null)
            {
                int width = (int)Java.Lang.Math.Round(DEFAULT_BUTTON_WIDTH * DENSITY);
                Header = new C1ClearableEditText(Context, ShowButton, width);
            }

            if (Button == null)
            {
                Button = new C1ToggleButton(Context);
            }

            if (DropDown == null)
            {
                DropDown = new LinearLayout(Context);
            }

            // InputMethod.Needed lets the popup window take keyboard input, so an editable header
            // shown inside the panel can receive typed text.
            popUp = new PopupWindow(this);
            popUp.InputMethodMode = InputMethod.Needed;

            // The control stretches to its parent's width, wraps its height and centers its
            // children vertically. The same params object is given to DropdownLayout until
            // InitDropdown assigns its own params.
            LayoutParams p = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            this.LayoutParameters = p;
            this.SetGravity(GravityFlags.CenterVertical);
            // 2. Initialize DropDownLayout.
            DropdownLayout = new DropDownView(Context);
            // The container keeps a reference back to this control.
            DropdownLayout.DropDown = this;
            DropdownLayout.LayoutParameters = p;
            UpdateButton();
            UpdateHeaderLayout();
            UpdateDropDownBackView();
            this.UpdateLayoutDirection(FlowDirection);
            this.RequestLayout();
        }

        /// <summary>
        /// Detaches the handlers this control added and disposes the button, the panel container
        /// and both arrow labels. Dispose calls it before the base view is released.
        /// </summary>
        private void FinalizeUI()
        {
            if (this.tapHelper != null)
            {
                this.tapHelper.Tapped -= TapHelper_Tapped;
                this.tapHelper.FinalizeHelper();
            }

            if (this.Button != null)
            {
                this.Button.Checked -= OnChecked;
                this.Button.Dispose();
            }

            if (this.DropdownLayout != null)
            {
                this.DropdownLayout.Dispose();
            }

            if (ButtonCheckedContent != null)
            {
                ButtonCheckedContent.Dispose();
                ButtonCheckedContent = null;
            }

            if (ButtonUncheckedContent != null)
            {
                ButtonUncheckedContent.Dispose();
                ButtonUncheckedContent = null;
            }
        }

        /// <summary>
        /// Any previous helper is finalized before a new one wraps the current Header. When Header
        /// is null, nothing happens and the old helper is kept.
        /// </summary>
        private void InitTapProcess()
        {
            if (this.Header != null)
            {
                if (this.tapHelper != null)
                {
                    this.tapHelper.FinalizeHelper();
                    this.tapHelper = null;
                }
                this.tapHelper = new Core.C1TapHelper(this.Header, true, false, true);
                // The condition reduces to: FullScreen, or Default on a phone, or DropDownBehavior
                // is HeaderTap. In those cases Tapped is wired, and the -= keeps a single
                // subscription. Otherwise the new helper is finalized at once, e.g. ForceBelow
                // with ButtonTap on a tablet, and header taps reach no handler here.
                if ((this.DropDownMode == DropDownMode.FullScreen) ||
                    ((DropDownMode == DropDownMode.Default && ShowFullScreen) ||
                     (this.DropDownMode != DropDownMode.FullScreen && (this.DropDownMode != DropDownMode.Default || !ShowFullScreen))
                     && this.DropDownBehavior == DropDownBehavior.HeaderTap))
                {
                    this.tapHelper.Tapped -= TapHelper_Tapped;
                    this.tapHelper.Tapped += TapHelper_Tapped;
                }
                else
                {
                    this.tapHelper.FinalizeHelper();
                }
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Each public property below reads and writes its dependency property. The callback
        /// registered at the end of the class reacts when the value is written.
        /// </summary>
        public Color ButtonBackgroundColor
        {
            get { return (Color)this.GetValue(ButtonBackgroundColorProperty); }
            set { this.SetValue(ButtonBackgroundColorProperty, value); }
        }

        public View DropDown
        {
            get { return (View)this.GetValue(DropDownProperty); }
            set { this.SetValue(DropDownProperty, value); }
        }

        public Color HeaderBackgroundColor
        {
            get { return (Color)this.GetValue(HeaderBackgroundColorProperty); }
            set { this.SetValue(HeaderBackgroundColorProperty, value); }
        }

        public Color EditableHeaderBackgroundColor
        {
            get { return (Color)this.GetValue(EditableHeaderBackgroundColorProperty); }
            set { this.SetValue(EditableHeaderBackgroundColorProperty, value); }
        }

        public double HeaderBorderWidth
        {
            get { return (double)this.GetValue(HeaderBorderWidthProperty); }
            set { this.SetValue(HeaderBorderWidthProperty, value); }
        }

        public FlowDirection FlowDirection
        {
            get { return (FlowDirection)this.GetValue(FlowDirectionProperty); }
            set { this.SetValue(FlowDirectionProperty, value); }
        }

        public bool ShowButton
        {
            get { return (bool)this.GetValue(ShowButtonProperty); }
            set { this.SetValue(ShowButtonProperty, value); }
        }

        /// <summary>
        /// Hides the base IsEnabled so the value lives in the dependency store. Its callback copies
        /// it to the view's Enabled and closes an open panel.
        /// </summary>
        public new bool IsEnabled
        {
            get { return (bool)this.GetValue(IsEnabledProperty); }
            set { this.SetValue(IsEnabledProperty, value); }
        }
        public Color HeaderBorderColor
        {
            get { return (Color)this.GetValue(HeaderBorderColorProperty); }
            set { this.SetValue(HeaderBorderColorProperty, value); }
        }

        public View Header
        {
            get { return (View)this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        public View EditableHeader
        {
            get { return (View)this.GetValue(EditableHeaderProperty); }
            set { this.SetValue(EditableHeaderProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)this.GetValue(IsEditableProperty); }
            set { this.SetValue(IsEditableProperty, value); }
        }

        public bool IsAnimated
        {
            get { return (bool)this.GetValue(IsAnimatedProperty); }
            set { this.SetValue(IsAnimatedProperty, value); }
        }

        public DropDownMode DropDownMode
        {
            get { return (DropDownMode)this.GetValue(DropDownModeProperty); }
            set { this.SetValue(DropDownModeProperty, value); }
        }

        public Color DropDownBackgroundColor
        {
            get { return (Color)this.GetValue(DropDownBackgroundColorProperty); }
            set { this.SetValue(DropDownBackgroundColorProperty, value); }
        }

        public Color DropDownBorderColor
        {
            get { return (Color)this.GetValue(DropDownBorderColorProperty); }
            set { this.SetValue(DropDownBorderColorProperty, value); }
        }

        public double DropDownBorderWidth
        {
            get { return (double)this.GetValue(DropDownBorderWidthProperty); }
            set { this.SetValue(DropDownBorderWidthProperty, value); }
        }

        public Color ButtonColor
        {
            get { return (Color)this.GetValue(ButtonColorProperty); }
            set { this.SetValue(ButtonColorProperty, value); }
        }

        public Color CloseButtonTextColor
        {
            get { return (Color)this.GetValue(CloseButtonTextColorProperty); }
            set { this.SetValue(CloseButtonTextColorProperty, value); }
        }

        public Color CloseButtonBackgroundColor
        {
            get { return (Color)this.GetValue(CloseButtonBackgroundColorProperty); }
            set { this.SetValue(CloseButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// This is the single switch for the panel. Its callback raises the events and calls
        /// UpdateDropDownOpen, and both the toggle button and header taps end by writing this
        /// property.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)this.GetValue(IsDropDownOpenProperty); }
            set { this.SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// In dp, NaN by default. Only a positive value is used, as the size for above-the-header
        /// placement. The change callback is empty, so a new value takes effect the next time the
        /// panel is positioned or opened.
        /// </summary>
        public double DropDownHeight
        {
            get { return (double)this.GetValue(DropDownHeightProperty); }
            set { this.SetValue(DropDownHeightProperty, value); }
        }

        public double DropDownWidth
        {
            get { return (double)this.GetValue(DropDownWidthProperty); }
            set { this.SetValue(DropDownWidthProperty, value); }
        }

        public double MaxDropDownHeight
        {
            get { return (double)this.GetValue(MaxDropDownHeightProperty); }
            set { this.SetValue(MaxDropDownHeightProperty, value); }
        }

        public double MinDropDownHeight
        {
            get { return (double)this.GetValue(MinDropDownHeightProperty); }
            set { this.SetValue(MinDropDownHeightProperty, value); }
        }

        public DropDownBehavior DropDownBehavior
        {
            get { return (DropDownBehavior)this.GetValue(DropDownBehaviorProperty); }
            set { this.SetValue(DropDownBehaviorProperty, value); }
        }

        public bool AutoClose
        {
            get { return (bool)this.GetValue(AutoCloseProperty); }
            set { this.SetValue(AutoCloseProperty, value); }
        }
        public bool ShowHeader
        {
            get { return (bool)this.GetValue(ShowHeaderProperty); }
            set { this.SetValue(ShowHeaderProperty, value); }
        }
        public bool ShowEditableHeader
        {
            get { return (bool)this.GetValue(ShowEditableHeaderProperty); }
            set { this.SetValue(ShowEditableHeaderProperty, value); }
        }

        public bool ShowCloseButton
        {
            get { return (bool)this.GetValue(ShowCloseButtonProperty); }
            set { this.SetValue(ShowCloseButtonProperty, value); }
        }

        // For DropDownMode.FullScreen or Default then show CloseButton
        internal bool ShowCloseButtonInDropDownMode
        {
            get { return (DropDownMode == DropDownMode.FullScreen || DropDownMode == DropDownMode.Default) && ShowCloseButton; }
        }

        public bool ShowClearButton
        {
            get { return (bool)this.GetValue(ShowClearButtonProperty); }
            set { this.SetValue(ShowClearButtonProperty, value); }
        }

        // 2. ChangedActions
        public event EventHandler<DropDownOpenChangedEventArgs> DropDownOpenChanged;
        public event EventHandler<DropDownOpenChangingEventArgs> DropDownOpenChanging;

        /// <summary>
        /// Both raisers pass freshly created args and never read them back. The open state changes
        /// whatever subscribers do with the args.
        /// </summary>
        protected internal virtual void OnDropDownOpenChanged(DropDownOpenChangedEventArgs e)
        {
            if (this.DropDownOpenChanged != null)
            {
                this.DropDownOpenChanged(this, e);
            }
        }
        protected internal virtual void OnDropDownOpenChanging(DropDownOpenChangingEventArgs e)
        {
            if (this.DropDownOpenChanging != null)
            {
                this.DropDownOpenChanging(this, e);
            }
        }

        private void OnShowButtonPropertyChanged(bool oldValue, bool newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderLayout();
            }
        }

        /// <summary>
        /// Closing goes through UpdateDropDownOpen explicitly, because the IsDropDownOpen callback
        /// acts only while IsEnabled is true. UpdateHeader then passes the new state to the
        /// header's children and the button's Clickable flag.
        /// </summary>
        internal virtual void OnIsEnabledPropertyChanged(bool oldValue, bool newValue)
        {
            this.Enabled = IsEnabled;
            if (IsDropDownOpen && !newValue)
            {
                IsDropDownOpen = false;
                UpdateDropDownOpen();
            }

            UpdateHeader();
        }

        /// <summary>
        /// Changing and Changed are raised on every callback while enabled, even when the old and
        /// new values match. The popup itself is updated only on a real change. While disabled
        /// nothing runs, so a value written then is stored but has no effect on the popup.
        /// </summary>
        internal virtual void OnIsDropDownOpenPropertyChanged(bool oldValue, bool newValue)
        {
            if (IsEnabled)
            {
                OnDropDownOpenChanging(new DropDownOpenChangingEventArgs());

                if (oldValue != newValue)
                {
                    UpdateDropDownOpen();
                }
                OnDropDownOpenChanged(new DropDownOpenChangedEventArgs());
            }
        }

        private void OnIsAnimatedPropertyChanged(bool oldValue, bool newValue)
        {
            SetDropdownAnimate();
        }

        private void OnHeaderBorderWidthPropertyChanged(double oldValue, double newValue)
        {
            UpdateHeader();
        }

        private void OnHeaderBorderColorPropertyChanged(Color oldValue, Color newValue)
        {
            UpdateHeader();
        }

        private void OnHeaderBackgroundColorPropertyChanged(Color oldValue, Color newValue)
        {
            UpdateHeader();
        }

        private void OnEditableHeaderBackgroundColorPropertyChanged(Color oldValue, Color newValue)
        {

        }

        /// <summary>
        /// InitTapProcess runs first so the tap helper follows the new header. A null header is
        /// replaced by a default C1ClearableEditText, and that assignment re-enters this callback,
        /// so the remaining steps also run for the replacement. A header whose own FlowDirection is
        /// Default inherits this control's direction; one with an explicit direction keeps it.
        /// </summary>
        private void OnHeaderPropertyChanged(View oldValue, View newValue)
        {
            InitTapProcess();

            if (newValue == null)
            {
                this.Header = new C1ClearableEditText(Context);
            }

            UpdateHeaderLayout();
            if (this.Header is IFlowDirection)
            {
                IFlowDirection header = (IFlowDirection)this.Header;
                if (header.FlowDirection == FlowDirection.Default)
                {
                    header.UpdateLayoutDirection(FlowDirection);
                }
            }
        }

        /// <summary>
        /// Rebuilds the header row, because the editable header may take the header's place there.
        /// It then re-attaches the content to the panel, decides whether the editable header also
        /// appears inside the panel, and may force HeaderTap.
        /// </summary>
        private void OnEditableHeaderPropertyChanged(View oldValue, View newValue)
        {
            UpdateHeaderLayout();
            UpdateDropDownBackView();
            UpdateEditableHeaderVisibility();

            this.InitDropdownBehavior();
        }

        /// <summary>
        /// Only a real change updates the panel content and the tap behavior.
        /// </summary>
        internal virtual void OnIsEditablePropertyChanged(bool oldValue, bool newValue)
        {
            if (oldValue != newValue)
            {
                UpdateEditableHeaderVisibility();
                this.InitDropdownBehavior();
            }
        }

        private void OnDropDownHeightPropertyChanged(double oldValue, double newValue)
        {
           
        }

        private void OnDropDownWidthPropertyChanged(double oldValue, double newValue)
        {

        }

        private void OnDropDownBorderWidthPropertyChanged(double oldValue, double newValue)
        {
            this.UpdateDropDownBackView();
        }

        private void OnDropDownBorderColorPropertyChanged(Color oldValue, Color newValue)
        {
            this.UpdateDropDownBackView();
        }

        internal virtual void OnDropDownBackgroundColorPropertyChanged(Color oldValue, Color newValue)
        {
            if (oldValue != newValue)
            {
                this.UpdateDropDownBackView();
            }
        }

        /// <summary>
        /// AutoClose switches dismissal on an outside touch, which UpdateDropDownBackView
        /// configures together with the dismiss handler.
        /// </summary>
        private void OnAutoClosePropertyChanged(bool oldValue, bool newValue)
        {
            UpdateDropDownBackView();
        }

        private void OnShowHeaderPropertyChanged(bool oldValue, bool newValue)
        {
        }

        private void OnShowEditableHeaderPropertyChanged(bool oldValue, bool newValue)
        {
            UpdateEditableHeaderVisibility();
            this.InitDropdownBehavior();

        }

        /// <summary>
        /// The flag is forwarded as it is, without the mode test in ShowCloseButtonInDropDownMode.
        /// Close button colors and visibility are applied by UpdateCloseButton, which this callback
        /// does not call.
        /// </summary>
        internal virtual void OnShowCloseButtonPropertyChanged(bool oldValue, bool newValue)
        {
            DropdownLayout.ShowCloseButton = ShowCloseButton;
        }

        internal virtual void OnShowClearButtonPropertyChanged(bool oldValue, bool newValue)
        {
        }

        private void OnButtonColorPropertyChanged(Color oldValue, Color newValue)
        {
        }

        // Provide flow direction check for internal / external introduced controls, all the editor should inherit from IFlowDirection.
        internal virtual void OnFlowDirectionPropertyChanged(FlowDirection oldValue, FlowDirection newValue)
        {
            // Comparing the values stops the recursion started by UpdateLayoutDirection writing
            // FlowDirection back.
            if (oldValue != newValue)
            {
                UpdateLayoutDirection(newValue);
            }
        }

        /// <summary>
        /// Writing FlowDirection re-enters OnFlowDirectionPropertyChanged. That callback calls back
        /// here only when the value differed, and the second pass finds the values equal, so the
        /// recursion ends after one extra round. Every existing child gets the matching Android
        /// LayoutDirection. Children that implement IFlowDirection are also given the logical
        /// direction, which overrides any explicit direction they held.
        /// </summary>
        public void UpdateLayoutDirection(FlowDirection layoutDirection)
        {
            FlowDirection = layoutDirection;

            this.LayoutDirection = layoutDirection == FlowDirection.RightToLeft ? global::Android.Views.LayoutDirection.Rtl : global::Android.Views.LayoutDirection.Ltr;
            if (Header != null)
            {
                Header.LayoutDirection = this.LayoutDirection;
            }

            if (EditableHeader != null)
            {
                EditableHeader.LayoutDirection = this.LayoutDirection;
            }

            if (DropDown != null)
            {
                DropDown.LayoutDirection = this.LayoutDirection;
            }

            if (DropdownLayout != null)
            {
                DropdownLayout.LayoutDirection = this.LayoutDirection;
            }

            if (Header is IFlowDirection)
            {
                ((IFlowDirection)Header).UpdateLayoutDirection(FlowDirection);
            }

            if (EditableHeader is IFlowDirection)
            {
                ((IFlowDirection)EditableHeader).UpdateLayoutDirection(FlowDirection);
            }

            if (DropDown is IFlowDirection)
            {
                ((IFlowDirection)DropDown).UpdateLayoutDirection(FlowDirection);
            }

            if (DropdownLayout is IFlowDirection)
            {
                ((IFlowDirection)DropdownLayout).UpdateLayoutDirection(FlowDirection);
            }
        }

        private void OnButtonBackgroundColorPropertyChanged(Color oldValue, Color newValue)
        {

        }

        internal virtual void OnCloseButtonPropertyChanged(Color oldValue, Color newValue)
        {
            if (oldValue != newValue)
            {
                UpdateCloseButton();
            }
        }

        /// <summary>
        /// Tap handling is rebuilt even when the mode did not change. On a real change, the popup
        /// size mode, outside-touch setting and panel are reconfigured. When the new mode shows a
        /// close button and none exists yet, the flag is pushed to the container before
        /// UpdateCloseButton styles the button and shows or hides it.
        /// </summary>
        internal virtual void OnDropDownModePropertyChanged(DropDownMode oldValue, DropDownMode newValue)
        {
            InitTapProcess();
            if (oldValue != newValue)
            {
                UpdateDropDownBackView();

                if (DropdownLayout.CloseButton == null && ShowCloseButtonInDropDownMode)
                {
                    // Remove the creation action out side UpdateCloseButton.
                    DropdownLayout.ShowCloseButton = ShowCloseButtonInDropDownMode;
                }
                UpdateCloseButton();
            }

        }

        private void OnDropDownBehaviorPropertyChanged(DropDownBehavior oldValue, DropDownBehavior newValue)
        {
            InitTapProcess();
        }

        /// <summary>
        /// A null panel closes the dropdown and is replaced with an empty LinearLayout; that
        /// assignment re-enters this callback. When the new content is itself a C1DropDown, it
        /// records this control's root view, and its UpdateDropDownOpen then uses that view as the
        /// popup anchor instead of its own root or parent.
        /// </summary>
        internal virtual void OnDropDownPropertyChanged(View oldValue, View newValue)
        {
            if (newValue == null)
            {
                this.IsDropDownOpen = false;
                DropDown = new LinearLayout(Context);
            }

            if (oldValue != newValue && newValue is C1DropDown)
            {
                ((C1DropDown)newValue).realRootView = this.RootView;
            }

            UpdateDropDownBackView();

            // Content with a Default direction inherits this control's direction; content with an
            // explicit direction keeps it.
            if (DropDown is IFlowDirection)
            {
                IFlowDirection drop = (IFlowDirection)DropDown;
                if (drop.FlowDirection == FlowDirection.Default)
                {
                    drop.UpdateLayoutDirection(FlowDirection);
                }
            }
        }
        #endregion

        #region Tool Methods
        /// <summary>
        /// In full-screen placement the editable header is shown inside the panel rather than in
        /// the header row. There HeaderTap is forced so that a header tap opens the panel, and
        /// writing the property runs InitTapProcess.
        /// </summary>
        private void InitDropdownBehavior()
        {
            if (IsEditable && EditableHeader != null && ShowEditableHeader)
            {
                if (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen))
                {
                    DropDownBehavior = DropDownBehavior.HeaderTap;
                }
            }
        }

        private void InitializeDropDownEditableHeader()
        {
        }

        /// <summary>
        /// Outside full-screen placement this returns true whenever EditableHeader exists and
        /// ShowEditableHeader is set. The ShowHeader tests in the first branch cancel out, and the
        /// second branch covers a null Header. In FullScreen, or Default on a phone, it returns
        /// false.
        /// </summary>
        private bool IfUseEditbaleHeaderAsHeader()
        {
            if ((DropDownMode != DropDownMode.FullScreen)
                && (DropDownMode != DropDownMode.Default || !ShowFullScreen))
            {
                if (Header != null && EditableHeader != null
                    && ((ShowHeader && ShowEditableHeader)
                        || (!ShowHeader && ShowEditableHeader)))
                {
                    return true;
                }

                if (Header == null && EditableHeader != null && ShowEditableHeader)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The editable header appears at the top of the panel only when it is editable and visible
        /// but not already used in the header row, which in practice means full-screen placement.
        /// </summary>
        internal void UpdateEditableHeaderVisibility()
        {
            if (IsEditable && EditableHeader != null && ShowEditableHeader && !IfUseEditbaleHeaderAsHeader())
            {
                DropdownLayout.ShowEditableHeaderContent = true;
            }
            else
            {
                DropdownLayout.ShowEditableHeaderContent = false;
            }
        }

        /// <summary>
        /// UI teardown runs before the base Java object is released. Disposed is raised afterwards
        /// for IComponent consumers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            FinalizeUI();

            base.Dispose(disposing);
            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// A background equal to the theme default is not applied, so the header keeps its own
        /// background.
        /// </summary>
        internal void UpdateHeader()
        {
            if (Header != null)
            {
                if (HeaderBackgroundColor != ThemeEx.BackgroundColor)
                {
                    this.Header.SetBackgroundColor(HeaderBackgroundColor);
                }

                // A positive border width replaces the header background with a rounded rectangle.
                // For example, a width of 1.5 at density 2.0 gives a 3 px stroke with a 5 px
                // corner radius. A color whose integer value equals int.MaxValue is left off the
                // drawable.
                if (HeaderBorderWidth > 0)
                {
                    GradientDrawable gd = new GradientDrawable();
                    gd.SetShape(ShapeType.Rectangle);
                    int borderWidth = (int)Java.Lang.Math.Round(HeaderBorderWidth * DENSITY);
                    gd.SetCornerRadius(5.0f);
                    if ((int)HeaderBorderColor != int.MaxValue)
                    {
                        gd.SetStroke(borderWidth, HeaderBorderColor);
                    }

                    if ((int)HeaderBackgroundColor != int.MaxValue)
                    {
                        gd.SetColor((int)HeaderBackgroundColor);
                    }
                    Header.SetBackgroundDrawable(gd);
                }

                // The enabled state and the button are refreshed on every header update. Disabling
                // the control therefore also disables the header's children and makes the button
                // unclickable.
                this.SetHeaderEnabled(this.Enabled);
                UpdateButton();
            }
        }

        /// <summary>
        /// Full-screen placement (FullScreen, or Default on a phone) makes the popup window match
        /// its parent. Other modes size it to its content.
        /// </summary>
        private void UpdateDropDownBackView()
        {
            if (popUp != null)
            {
                if (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen))
                {
                    popUp.SetWindowLayoutMode(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                }
                else
                {
                    popUp.SetWindowLayoutMode(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                }
                // With AutoClose, a touch outside dismisses the popup. The dismiss handler brings
                // the state back in line: it unchecks the button, which goes through OnChecked, or
                // it clears IsDropDownOpen directly. It also stamps startClickTime for the 100 ms
                // guard in OnChecked.
                if (AutoClose)
                {
                    popUp.OutsideTouchable = true;
                    popUp.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.menu_dropdown_panel_holo_light));
                    popUp.DismissEvent += (sender, e) =>
                    {
                        if (Button != null && Button.IsChecked)
                        {
                            Button.IsChecked = false;
                        }
                        else
                        {
                            this.IsDropDownOpen = false;
                        }
                        startClickTime = Java.Lang.JavaSystem.CurrentTimeMillis();
                    };
                }
                else
                {
                    popUp.OutsideTouchable = false;
                }
            }

            // InitDropdown runs on every call, even when popUp is null, and returns early in that
            // case. It also replaces the popup background set above with a plain rectangle.
            InitDropdown();
        }

        /// <summary>
        /// Rebuilds the arrow labels and resets the button to unchecked. Unsubscribing before
        /// subscribing keeps exactly one OnChecked handler however often this runs. When ShowButton
        /// is false the button is hidden with Gone; UpdateHeaderLayout is what decides whether it
        /// is added at all.
        /// </summary>
        private void UpdateButton()
        {
            if (this.Button != null)
            {
                DrawButtonContent();

                Button.IsChecked = false;
                Button.Checked -= OnChecked;
                Button.Checked += OnChecked;
                Button.SetForeground(ButtonColor);
                this.Button.SetBackgroundColor(ButtonBackgroundColor);
                this.Button.Clickable = this.Enabled;
                this.Button.Visibility = ShowButton ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Only styles a close button that already exists: a 3 px stroke in the text color around
        /// the background color, with 35 px corners. The drawable applied last replaces the plain
        /// background color set just before it.
        /// </summary>
        private void UpdateCloseButton()
        {
            if (DropdownLayout.CloseButton != null)
            {
                var gd = new GradientDrawable();
                gd.SetShape(ShapeType.Rectangle);
                gd.SetStroke(3, CloseButtonTextColor);
                gd.SetColor((int)CloseButtonBackgroundColor);
                gd.SetCornerRadius(35);

                DropdownLayout.CloseButton.SetBackgroundColor(CloseButtonBackgroundColor);
                DropdownLayout.CloseButton.SetForeground(CloseButtonTextColor);
                DropdownLayout.CloseButton.SetBackgroundDrawable(gd);
                DropdownLayout.CloseButton.Visibility = ShowCloseButtonInDropDownMode ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        private void DrawButtonContent()
        {
            if (ButtonCheckedContent != null && ButtonUncheckedContent != null)
            {
                Button.CheckedContent = InitButtonContent(ButtonCheckedContent, true);
                Button.UncheckedContent = InitButtonContent(ButtonUncheckedContent, false);
            }
        }

        /// <summary>
        /// The up arrow marks the checked (open) state and the down arrow the unchecked one. The
        /// glyph is stretched 1.5 times horizontally and tinted with ButtonColor.
        /// </summary>
        private TextView InitButtonContent(TextView label, bool isChecked)
        {
            if (isChecked)
            {
                label.SetText("▲", TextView.BufferType.Normal);
            }
            else
            {
                label.SetText("▼", TextView.BufferType.Normal);
            }

            label.SetRenderScaleX(1.5);

            label.Gravity = GravityFlags.Center;
            label.SetForeground(ButtonColor);

            return label;
        }

        /// <summary>
        /// Time in milliseconds of the last popup dismissal. The dismiss handler writes it and
        /// OnChecked reads it.
        /// </summary>
        private long startClickTime;
        /// <summary>
        /// A check that arrives less than 100 ms after a dismissal is undone instead of reopening
        /// the panel. For example, a dismissal at t=1000 and a check at t=1060 give 60 &lt; 100, so
        /// the button reverts. In every other case IsDropDownOpen follows the button's state.
        /// </summary>
        private void OnChecked(object sender, EventArgs e)
        {
            long currentTime = Java.Lang.JavaSystem.CurrentTimeMillis();
            // *.dropDownOpen and *.button.isChecked will Trigger each other, When onChecked / onClick, the dropdownOpen will have focus to open & close panel.
            if (currentTime - startClickTime < 100 && Button.IsChecked)
            {
                // Recover the DropDownOpen
                Button.IsChecked = false;
                return;
            }
            this.IsDropDownOpen = Button.IsChecked;
        }

        /// <summary>
        /// Root view of an enclosing C1DropDown, set by its OnDropDownPropertyChanged. When
        /// present, it is the anchor for this control's popup.
        /// </summary>
        private View realRootView;
        /// <summary>
        /// Stays false until the window first gains focus. UpdateDropDownOpen ignores open and
        /// close requests before then.
        /// </summary>
        internal bool WindowFocusChanged = false;
        /// <summary>
        /// Shows the popup in one of three ways: centered for full screen, at window coordinates on
        /// API 24, and otherwise as a drop-down of the header. It then focuses the editable header
        /// content. Closing removes that focus and dismisses the popup.
        /// </summary>
        private void UpdateDropDownOpen()
        {
            if (!WindowFocusChanged)
            {
                return;
            }

            if (IsDropDownOpen)
            {
                // The popup is centered on the root view. A control nested inside a DropDownView
                // with no recorded root is anchored to a new, unattached TextView.
                if (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen))
                {
                    View root = this.RootView;
                    if (realRootView != null)
                    {
                        root = realRootView;
                    }
                    else if (IsWrapInDropDown())
                    {
                        root = new TextView(Context);
                    }
                    popUp.Focusable = true;
                    popUp.ShowAtLocation(root, GravityFlags.Center, 0, 0);
                }
                else if (Build.VERSION.SdkInt == BuildVersionCodes.N) // Android API 24 need Fixed Location.
                {
                    // On API 24 the popup is placed with ShowAtLocation, using the header's window
                    // coordinates. ForceAbove with a positive DropDownHeight puts the popup top
                    // that many dp above the header's top: at density 2.0, a height of 150 with
                    // the header at y=800 gives y=500. Without a height, the item height plus a 24
                    // dp gap is used, and an item height over the window height falls back to the
                    // window height less 24 dp. Every other mode puts the top at the header's
                    // bottom edge.
                    int[] location = new int[2];
                    Header.GetLocationInWindow(location);

                    View parent = (View)this.Parent;
                    if (realRootView != null)
                    {
                        parent = realRootView;
                    }
                    else if (IsWrapInDropDown())
                    {
                        parent = new TextView(Context);
                    }

                    if (DropDownMode == DropDownMode.ForceAbove)
                    {
                        if (DropDownHeight > 0)
                        {
                            double dropHeight = DENSITY * DropDownHeight;
                            popUp.ShowAtLocation(parent, GravityFlags.NoGravity, location[0], location[1] - (int)dropHeight);
                        }
                        else
                        {
                            float offset = DENSITY * 24;
                            if (dropDownHeightOfItems > windowRect.Height())
                            {
                                popUp.ShowAtLocation(parent, GravityFlags.NoGravity, location[0], location[1] - (windowRect.Height() - (int)offset));
                            }
                            else
                            {
                                popUp.ShowAtLocation(parent, GravityFlags.NoGravity, location[0], location[1] - (int)dropDownHeightOfItems - (int)offset);
                            }
                        }
                    }
                    else
                    {
                        popUp.ShowAtLocation(parent, GravityFlags.NoGravity, location[0], location[1] + Header.Height);
                    }
                    // PopupWindow.Update(width, height) then sets the shown popup to 200 × 200 px.
                    popUp.Update(200, 200);
                }
                else
                {
                    int[] location = new int[2];
                    Header.GetLocationInWindow(location);

                    // Nested cases place the popup at the header's bottom edge in window
                    // coordinates. Only the ordinary case uses the side chosen by UpdatePosition.
                    View parent = (View)this.Parent;
                    if (realRootView != null)
                    {
                        parent = realRootView;
                        popUp.ShowAtLocation(parent, GravityFlags.NoGravity, location[0], location[1] + Header.Height);
                    }
                    else if (IsWrapInDropDown())
                    {
                        parent = new TextView(Context);
                        popUp.ShowAtLocation(parent, GravityFlags.NoGravity, location[0], location[1] + Header.Height);
                    }
                    else
                    {
                        // The offset from UpdatePopupTopPosition is applied, and when the panel
                        // goes above, a further 24 dp is subtracted. For example, at density 2.0
                        // with DropDownHeight 150 and a header 100 px tall, the offset is -(300 +
                        // 100) = -400, minus 48, which gives -448.
                        float offset = DENSITY * 24;
                        UpdatePopupTopPosition(isAlignBelow);
                        popUp.ShowAsDropDown(Header, 0, popupTopPosition - (isAlignBelow ? 0 : (int)offset), GravityFlags.NoGravity);
                    }
                }

                // Setfocus to EditableHeader
                DropdownLayout.EditableHeaderContentGetFocus();
            }
            else
            {
                // The editable header content loses focus before the popup is dismissed.
                DropdownLayout.EditableHeaderContentLostFocus();
                popUp.Dismiss();
            }
        }

        /// <summary>
        /// Animated uses the platform dialog animation, otherwise the plain base animation style.
        /// InitDropdown calls this too, so the style is applied once popUp exists.
        /// </summary>
        internal void SetDropdownAnimate()
        {
            if (this.popUp != null)
            {
                if (this.IsAnimated)
                {
                    this.popUp.AnimationStyle = global::Android.Resource.Style.AnimationDialog;
                }
                else
                {
                    this.popUp.AnimationStyle = global::Android.Resource.Style.Animation;
                }
            }
        }

        /// <summary>
        /// Walks up the view ancestors and reports whether any of them is a DropDownView, meaning
        /// this control sits inside another dropdown's panel.
        /// </summary>
        private bool IsWrapInDropDown()
        {
            for (IViewParent p = this.Parent; p != null && p is View; p = p.Parent)
            {
                if (p is DropDownView) return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the row from scratch. The header, or the editable header outside full screen,
        /// fills the remaining width with weight 1, followed by the 50 × 50 dp button. The header's
        /// end padding reserves the button width; without a button, the end padding is set equal to
        /// the left padding. Padding is applied to Header even when the editable header is the view
        /// added.
        /// </summary>
        private void UpdateHeaderLayout()
        {
            this.RemoveAllViews();
            View headerView = this.Header;
            LayoutParams headerParams = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent, 1.0f);
            if (IfUseEditbaleHeaderAsHeader() && EditableHeader != null)
            {
                headerView = this.EditableHeader;
                if (DropdownLayout != null)
                {
                    DropdownLayout.ShowEditableHeaderContent = false;
                }
            }

            headerView.LayoutParameters = headerParams;
            this.AddView(headerView);

            if (ShowButton && Button != null)
            {
                // Set Width depends on device density.
                int buttonWidth = (int)Java.Lang.Math.Round(DEFAULT_BUTTON_WIDTH * DENSITY);

                Header.SetPaddingRelative(Header.PaddingLeft, Header.PaddingTop,
                    buttonWidth, Header.PaddingBottom);

                LayoutParams buttonParams = new LayoutParams(buttonWidth, (int)Java.Lang.Math.Round(DEFAULT_BUTTON_HEIGHT * DENSITY));
                this.Button.LayoutParameters = buttonParams;
                this.AddView(Button);
            }
            else
            {
                Header.SetPaddingRelative(Header.PaddingLeft, Header.PaddingTop,
                    Header.PaddingLeft, Header.PaddingBottom);
            }

            this.UpdateHeader();
        }

        /// <summary>
        /// The header and its child views are given the same enabled state.
        /// </summary>
        private void SetHeaderEnabled(bool value)
        {
            Header.Enabled = value;
            if (Header is ViewGroup)
            {
                ViewGroup vg = (ViewGroup)Header;
                var children = vg.GetChildren(false, true);
                foreach (var child in children)
                {
                    child.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Returns early until popUp, the container and the content all exist. That is the case
        /// during construction, before InitializeUI creates popUp.
        /// </summary>
        private void InitDropdown()
        {
            if (popUp == null || DropdownLayout == null || DropDown == null)
            {
                return;
            }
            // The border width in px becomes equal padding on all four sides, so the content stays
            // inside the stroke. For example, 1 dp at density 3.0 gives a 3 px stroke and 3 px of
            // padding. With a width of 0 the padding is reset to 0.
            int borderWidth = (int)Java.Lang.Math.Round(DropDownBorderWidth * DENSITY);

            // Setting DropDownView Border and Padding.
            // Actually the PaddingRelative contributes the same as Padding.
            var gd = new GradientDrawable();
            gd.SetShape(ShapeType.Rectangle);
            DropdownLayout.SetPaddingRelative(0, 0, 0, 0);

            if (borderWidth > 0)
            {
                DropdownLayout.SetPaddingRelative(borderWidth, borderWidth, borderWidth, borderWidth);

                if ((int)DropDownBorderColor != int.MaxValue)
                {
                    gd.SetStroke(borderWidth, DropDownBorderColor);
                }
            }

            if ((int)DropDownBackgroundColor != int.MaxValue)
            {
                gd.SetColor((int)DropDownBackgroundColor);
            }
            DropdownLayout.SetBackgroundDrawable(gd);

            // Set the PopupWindow Backgroundcolor to get the transparent part of View.
            GradientDrawable b = new GradientDrawable();
            b.SetShape(ShapeType.Rectangle);
            popUp.SetBackgroundDrawable(b);

            // Setting DropDownView layout parameter.
            if ((int)DropDownBackgroundColor != int.MaxValue)
            {
                DropDown.SetBackgroundColor(DropDownBackgroundColor);
            }
            else
            {
                DropDown.SetBackgroundColor(ThemeEx.BackgroundColor);
            }

            LayoutParams dropParams;
            // The container fills the popup's height in full-screen placement and wraps its
            // content otherwise.
            if (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen))
            {
                dropParams = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            }
            else
            {
                dropParams = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            }

            // Content is reassigned only when it differs, so repeated calls do not hand the same
            // view over again. The editable header gets its background here, under the same
            // theme-default rule as the header.
            if (EditableHeader != null && DropdownLayout.EditableHeaderContent != EditableHeader)
            {
                DropdownLayout.EditableHeaderContent = EditableHeader;
                if (EditableHeaderBackgroundColor != ThemeEx.BackgroundColor)
                {
                    EditableHeader.SetBackgroundColor(EditableHeaderBackgroundColor);
                }
            }

            if (DropDown != null && DropdownLayout.DropDownContent != DropDown)
            {
                DropdownLayout.DropDownContent = DropDown;
            }

            DropdownLayout.LayoutParameters = dropParams;
            popUp.ContentView = DropdownLayout;
            // AdjustResize asks the popup window to resize when the soft keyboard is shown.
            popUp.SoftInputMode = SoftInput.AdjustResize;

            // Detaching the control from its window dismisses the popup.
            this.ViewDetachedFromWindow += OnViewDetachedFromWindow;
            SetDropdownAnimate();
        }

        private void OnViewDetachedFromWindow(object sender, global::Android.Views.View.ViewDetachedFromWindowEventArgs e)
        {
            popUp.Dismiss();
        }

        /// <summary>
        /// The first focus gain enables UpdateDropDownOpen and applies the current IsDropDownOpen,
        /// including a value set from XML. Later focus gains apply the current state again.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasWindowFocus)
        {
            base.OnWindowFocusChanged(hasWindowFocus);
            if (hasWindowFocus)
            {
                WindowFocusChanged = true;
                this.UpdateDropDownOpen();
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // Only the first positive height is kept; this is the only place tempHeaderHeight is
            // assigned.
            if (tempHeaderHeight < 0 && this.MeasuredHeight > 0)
            {
                tempHeaderHeight = this.MeasuredHeight;
            }
        }

        /// <summary>
        /// Chooses isAlignBelow from the mode and the measured sizes; top is this control's top as
        /// passed to OnLayout. Default (not on a phone) and BelowOrAbove go below when top + header
        /// + panel height fits the window: top 1500, header 100 and panel 600 in a 1920 px window
        /// give 2200 &gt; 1920, so the panel goes above. AboveOrBelow goes above whenever top is at
        /// least the panel height. The force modes fix the side, and full screen and unlisted
        /// values go below.
        /// </summary>
        private void UpdatePosition(int top = 0)
        {
            int headerHeight = this.MeasuredHeight;
            int usedHeight = DropDown.MeasuredHeight;

            switch (DropDownMode)
            {
                case DropDownMode.Default:
                    if (ShowFullScreen)
                    {
                        isAlignBelow = true;
                    }
                    else if (top + headerHeight + usedHeight <= windowRect.Height())
                    {
                        isAlignBelow = true;
                    }
                    else
                    {
                        isAlignBelow = false;
                    }
                    break;
                case DropDownMode.AboveOrBelow:
                    if (top >= usedHeight)
                    {
                        isAlignBelow = false;
                    }
                    else
                    {
                        isAlignBelow = true;
                    }
                    break;
                case DropDownMode.BelowOrAbove:
                    if (top + headerHeight + usedHeight <= windowRect.Height())
                    {
                        isAlignBelow = true;
                    }
                    else
                    {
                        isAlignBelow = false;
                    }
                    break;
                case DropDownMode.ForceBelow:
                    isAlignBelow = true;
                    break;
                case DropDownMode.ForceAbove:
                    isAlignBelow = false;
                    break;
                case DropDownMode.FullScreen:
                    isAlignBelow = true;
                    break;
                default:
                    isAlignBelow = true;
                    break;
            }
            UpdatePopupTopPosition(isAlignBelow);
        }

        /// <summary>
        /// Below means offset 0 from the header's bottom. Above uses a negative offset of the panel
        /// height plus the header height, so the panel ends at the header's top. The panel height
        /// is DropDownHeight in dp times density when positive; otherwise it is the item height,
        /// capped at the visible window height.
        /// </summary>
        private void UpdatePopupTopPosition(bool isBelow)
        {
            if (isBelow)
            {
                popupTopPosition = 0;
                return;
            }

            int[] location = new int[2];
            Header.GetLocationInWindow(location);
            if (DropDownHeight > 0)
            {
                double dropHeight = DENSITY * DropDownHeight;
                popupTopPosition = (int)Java.Lang.Math.Round(-(dropHeight + Header.Height));
            }
            else
            {
                if (this.dropDownHeightOfItems > windowRect.Height())
                {
                    popupTopPosition = Java.Lang.Math.Round((float)(-(windowRect.Height() + Header.Height)));
                }
                else
                {
                    popupTopPosition = (int)Java.Lang.Math.Round(-(dropDownHeightOfItems + Header.Height));
                }
            }
        }

        /// <summary>
        /// After the base layout, the header is stretched to the full width at the first measured
        /// height, the placement side is recomputed, and the license is validated. Validation is
        /// skipped only when a site in design mode coincides with edit mode. Any exception other
        /// than UnauthorizedAccessException is swallowed.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            if (this.Header != null)
            {
                this.Header.Layout(0, 0, right - left, tempHeaderHeight);
            }
            UpdatePosition(top);
            // For Validation.
            try
            {
                if (Site == null || !Site.DesignMode || !IsInEditMode)
                {
                    C1.Android.Core.LicenseManager.Validate(Context);
                }
            }
            catch (Exception ex)
            {
                if (ex is UnauthorizedAccessException)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Outside full screen on an editable control, the tap is marked unhandled, the header is
        /// focused and the soft keyboard is toggled. The panel then opens only with HeaderTap. In
        /// full screen, or when the control is not editable, the header is focused only if no
        /// editable header is shown, and the panel is toggled when HeaderTap is set.
        /// </summary>
        internal void TapHelper_Tapped(object sender, C1.Android.Core.C1TappedEventArgs e)
        {
            if (this.IsEditable && this.DropDownMode != DropDownMode.FullScreen &&
                (this.DropDownMode != DropDownMode.Default || !ShowFullScreen))
            {
                e.Handled = false;
                this.Header.Focus();
                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(global::Android.Content.Context.InputMethodService);
                imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
                if (this.DropDownBehavior == DropDownBehavior.HeaderTap)
                {
                    OpenDropDownIfHeaderTapped();
                }
            }
            else
            {
                if (this.IsEditable)
                {
                    if (this.EditableHeader == null || !ShowEditableHeader)
                    {
                        Header.Focus();
                    }
                }
                OpenDropDownIfHeaderTapped();
            }
        }

        /// <summary>
        /// The panel is opened by flipping the button, so the toggle passes through OnChecked and
        /// its 100 ms guard rather than writing IsDropDownOpen directly. With ButtonTap nothing
        /// happens, so in full screen with ButtonTap a header tap only focuses the header.
        /// </summary>
        private void OpenDropDownIfHeaderTapped()
        {
            if (this.Button != null && (this.DropDownBehavior == DropDownBehavior.HeaderTap))
            {
                this.Button.IsChecked = !this.Button.IsChecked;
            }
        }
        #endregion

        #region IComponent member
        /// <summary>
        /// Design-time site that the license check in OnLayout consults.
        /// </summary>
        public ISite Site { get; set; }
        #endregion

        #region IDisposable member
        public event EventHandler Disposed;
        #endregion


        #region Property Registration

        /// <summary>
        /// These static fields are declared before the registrations that use them as defaults.
        /// Static initializers run in textual order, so moving them below the registrations would
        /// hand default(Color) to those properties.
        /// </summary>
        static Color DefaultButtonColor = ThemeEx.ForegroundColor;
        static Color DefaultButtonBackgroundColor = Color.Transparent;

        // ABOUT Flow Direction
        public static readonly DependencyProperty FlowDirectionProperty =
            Register<C1DropDown, FlowDirection>(nameof(FlowDirection), FlowDirection.Default,
                null,
                (s, o, n) => s.OnFlowDirectionPropertyChanged(o, n));

        /// <summary>
        /// Registration defaults also act as the values the UI tests against. Theme background
        /// colors are skipped when backgrounds are applied, NaN sizes fail the positive checks, and
        /// MaxDropDownHeight and MinDropDownHeight are registered without change callbacks.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundColorProperty =
           Register<C1DropDown, Color>(nameof(ButtonBackgroundColor), DefaultButtonBackgroundColor,
               null,
               (s, o, n) => s.OnButtonBackgroundColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="HeaderBorderWidthProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderWidthProperty =
            Register<C1DropDown, double>(nameof(HeaderBorderWidth), 0,
                null,
                (s, o, n) => s.OnHeaderBorderWidthPropertyChanged(o, n));


        /// <summary>
        /// Identifies the <see cref="HeaderBackgroundColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundColorProperty =
            Register<C1DropDown, Color>(nameof(HeaderBackgroundColor), ThemeEx.BackgroundColor,
                null,
                (s, o, n) => s.OnHeaderBackgroundColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="EditableHeaderBackgroundColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditableHeaderBackgroundColorProperty =
            Register<C1DropDown, Color>(nameof(EditableHeaderBackgroundColor), ThemeEx.BackgroundColor,
                null,
                (s, o, n) => s.OnEditableHeaderBackgroundColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownBackgroundColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownBackgroundColorProperty =
            Register<C1DropDown, Color>(nameof(DropDownBackgroundColor), ThemeEx.BackgroundColor,
                null,
                (s, o, n) => s.OnDropDownBackgroundColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownBorderColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownBorderColorProperty =
            Register<C1DropDown, Color>(nameof(DropDownBorderColor), Color.Gray,
                null,
                (s, o, n) => s.OnDropDownBorderColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownBorderWidthProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownBorderWidthProperty =
            Register<C1DropDown, double>(nameof(DropDownBorderWidth), 0,
                null,
                (s, o, n) => s.OnDropDownBorderWidthPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ButtonColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonColorProperty =
            Register<C1DropDown, Color>(nameof(ButtonColor), DefaultButtonColor,
                null,
                (s, o, n) => s.OnButtonColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="CloseButtonTextColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseButtonTextColorProperty =
            Register<C1DropDown, Color>(nameof(CloseButtonTextColor), DefaultButtonColor,
                null,
                (s, o, n) => s.OnCloseButtonPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="CloseButtonBackgroundColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseButtonBackgroundColorProperty =
            Register<C1DropDown, Color>(nameof(CloseButtonBackgroundColor), DefaultButtonBackgroundColor,
                null,
                (s, o, n) => s.OnCloseButtonPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="MaxDropDownHeightProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDropDownHeightProperty =
            Register<C1DropDown, double>(nameof(MaxDropDownHeight), double.NaN, null, null);

        /// <summary>
        /// Identifies the <see cref="MinDropDownHeightProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDropDownHeightProperty =
            Register<C1DropDown, double>(nameof(MinDropDownHeight), double.NaN, null, null);

        /// <summary>
        /// Identifies the <see cref="HeaderBorderColorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderColorProperty =
            Register<C1DropDown, Color>(nameof(HeaderBorderColor), Color.Gray,
                null,
                (s, o, n) => s.OnHeaderBorderColorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownProperty =
            Register<C1DropDown, View>(nameof(DropDown), null,
                null,
                (s, o, n) => s.OnDropDownPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowButtonProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowButtonProperty =
            Register<C1DropDown, bool>(nameof(ShowButton), true,
                null,
                (s, o, n) => s.OnShowButtonPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="HeaderProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            Register<C1DropDown, View>(nameof(Header), null,
                null,
                (s, o, n) => s.OnHeaderPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="EditableHeaderProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditableHeaderProperty =
            Register<C1DropDown, View>(nameof(EditableHeader), null,
                null,
                (s, o, n) => s.OnEditableHeaderPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="IsEditableProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            Register<C1DropDown, bool>(nameof(IsEditable), true,
                null,
                (s, o, n) => s.OnIsEditablePropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="IsAnimatedProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            Register<C1DropDown, bool>(nameof(IsAnimated), true,
                null,
                (s, o, n) => s.OnIsAnimatedPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownModeProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownModeProperty =
            Register<C1DropDown, DropDownMode>(nameof(DropDownMode), Input.DropDownMode.Default,
                null,
                (s, o, n) => s.OnDropDownModePropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="IsDropDownOpenProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            Register<C1DropDown, bool>(nameof(IsDropDownOpen), false,
                null,
                (s, o, n) => s.OnIsDropDownOpenPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownHeightProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownHeightProperty =
            Register<C1DropDown, double>(nameof(DropDownHeight), double.NaN,
                null,
                (s, o, n) => s.OnDropDownHeightPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownWidthProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownWidthProperty =
            Register<C1DropDown, double>(nameof(DropDownWidth), double.NaN,
                null,
                (s, o, n) => s.OnDropDownWidthPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownBehaviorProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownBehaviorProperty =
            Register<C1DropDown, DropDownBehavior>(nameof(DropDownBehavior), Input.DropDownBehavior.ButtonTap,
                null,
                (s, o, n) => s.OnDropDownBehaviorPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="AutoCloseProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCloseProperty =
            Register<C1DropDown, bool>(nameof(AutoClose), true,
                null,
                (s, o, n) => s.OnAutoClosePropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowHeaderProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty =
            Register<C1DropDown, bool>(nameof(ShowHeader), true,
                null,
                (s, o, n) => s.OnShowHeaderPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowEditableHeaderProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowEditableHeaderProperty =
            Register<C1DropDown, bool>(nameof(ShowEditableHeader), true,
                null,
                (s, o, n) => s.OnShowEditableHeaderPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowCloseButtonProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCloseButtonProperty =
            Register<C1DropDown, bool>(nameof(ShowCloseButton), false,
                null,
                (s, o, n) => s.OnShowCloseButtonPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowClearButtonProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowClearButtonProperty =
            Register<C1DropDown, bool>(nameof(ShowClearButton), false,
                null,
                (s, o, n) => s.OnShowClearButtonPropertyChanged(o, n));


        /// <summary>
        /// Identifies the <see cref="IsEnabledProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            Register<C1DropDown, bool>(nameof(IsEnabled), true,
                null,
                (s, o, n) => s.OnIsEnabledPropertyChanged(o, n));
        #endregion
    }
}
