/*
 * Implements a WPF drop-down button whose popup is opened and closed through the IsDropDownOpen
 * dependency property. OnApplyTemplate finds the ArrowToggle and DropDownPopup template parts,
 * wraps the popup's content in a C1RelativePopupPresenter, and builds a C1RelativePopup that
 * places the popup using the anchor list from GetPreferedLocations. State flows both ways:
 * checking the arrow toggle sets IsDropDownOpen, and the property callback runs
 * UpdateIsDropDownOpen to open the popup and sync the toggle, while the _isToggling flag stops the
 * echo back. While the drop-down is open, handlers on the root visual close it on an outside click
 * (only when AutoClose is set) or when keyboard focus goes nowhere. Visual states for the open,
 * common and focus groups are refreshed from property callbacks, focus events and enable changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Interop;

namespace C1.WPF
{
    /// <summary>
    /// Templated button with a drop-down popup; the template must supply both named parts,
    /// otherwise OnApplyTemplate reports them as errors.
    /// </summary>
    [LicenseProvider]
    [TemplatePart(Name = "ArrowToggle", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "DropDownPopup", Type = typeof(Popup))]
    [TemplateVisualState(Name = "Opened", GroupName = "DropDownOpenStates")]
    [TemplateVisualState(Name = "Closed", GroupName = "DropDownOpenStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    public class C1DropDownButton : C1HeaderedContentControl
    {
        #region ** fields

        /// <summary>
        /// Positions the popup against this control; it is created in InitializeDropDownPopupPart,
        /// stays null until a popup part has been found, and so is null-checked before use.
        /// </summary>
        internal C1RelativePopup _relPopup = null;
        /// <summary>
        /// True while UpdateIsDropDownOpen changes the toggle and popup, so the Checked, Unchecked
        /// and Closed events those changes raise do not write IsDropDownOpen back.
        /// </summary>
        bool _isToggling = false;
        /// <summary>
        /// Root visual whose mouse and focus events are hooked while the drop-down is open;
        /// non-null means the handlers are attached, which makes attaching and detaching run at
        /// most once each.
        /// </summary>
        FrameworkElement _root = null;
        
        /// <summary>
        /// Wraps the template's popup content; it is removed from the popup on Unloaded and put
        /// back on Loaded.
        /// </summary>
        C1RelativePopupPresenter _relativePopupPresenter;
        /// <summary>
        /// Copied into _relPopup._dontConstrain only when the popup part is initialized, so
        /// changing it after the template is applied does not reach the existing C1RelativePopup.
        /// </summary>
        internal bool _dontConstrainPopup;

        /// <summary>
        /// Gates raising IsDropDownOpenChanged; the shown code leaves it true.
        /// </summary>
        private bool _throwIsDropDownOpenChanged = true;
        /// <summary>
        /// Gates raising IsMouseOverChanged; the shown code leaves it true.
        /// </summary>
        private bool _throwIsMouseOverChanged = true;

        /// <summary>
        /// Set when the template is applied and cleared again if a required part is missing, so
        /// while it is true both _elementArrowToggle and _elementDropDownPopup are non-null.
        /// </summary>
        internal bool _isLoaded;

        internal ToggleButton _elementArrowToggle;
        internal const string ArrowToggleElementName = "ArrowToggle";
        internal Popup _elementDropDownPopup;
        internal const string DropDownPopupElementName = "DropDownPopup";

        #endregion

        #region ** Constructor

        /// <summary>
        /// Links the control to its default style and makes it not a tab stop by default.
        /// </summary>
        static C1DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DropDownButton), new FrameworkPropertyMetadata(typeof(C1DropDownButton)));
            IsTabStopProperty.OverrideMetadata(typeof(C1DropDownButton), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// On Loaded the three visual state groups are set without transitions, so the first state
        /// appears at once instead of animating in.
        /// </summary>
        public C1DropDownButton()
        {
            Loaded += (a, b) => 
            {
                ChangeVisualStateDropDownOpen(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
            };

            // Enabling or disabling switches between Disabled and Normal/MouseOver with
            // transitions.
            IsEnabledChanged += (s, a) => 
            {
                ChangeVisualStateCommon(true);
            };

            GotFocus += C1Control_GotFocus;
            LostFocus += C1Control_LostFocus;

            // Adds a second IsEnabledChanged handler, which closes the drop-down, alongside the
            // visual state handler attached above.
            SetCustomDefaultValues();
        }

        #endregion

        /// <summary>
        /// Disabling or hiding the control (IsVisible becoming false) closes the drop-down, so a
        /// popup never stays open over a control that is gone or inert.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            IsEnabledChanged += (a, b) => IsDropDownOpen = false;
            IsVisibleChanged += (s, e) => { if (!(bool)e.NewValue) IsDropDownOpen = false; };
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        internal override void LicenseCheck()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(C1DropDownButton), this);
        }

        /// <summary>
        /// When a popup part exists, InitializeDropDownPopupPart has already created the presenter;
        /// this puts it back after OnUnloaded removed it.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_elementDropDownPopup != null)
            {
                _elementDropDownPopup.Child = _relativePopupPresenter;
            }
        }

        /// <summary>
        /// Clears the popup's child while unloaded; OnLoaded restores the same presenter instance.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_elementDropDownPopup != null)
            {
                _elementDropDownPopup.Child = null;
            }
        }

        /// <summary>
        /// Deferred through C1BeginInvoke so a value of IsDropDownOpen set before the template
        /// existed (for example true in markup) is applied after the parts are ready.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            PlatformIndependent.C1BeginInvoke(this, () => UpdateIsDropDownOpen());
        }

        #region ** Arrow togglebutton part

        /// <summary>
        /// IsThreeState is turned off so IsChecked only takes true or false, matching the
        /// two-valued IsDropDownOpen it drives.
        /// </summary>
        private void InitializeArrowTogglePart() 
        {
            _elementArrowToggle.IsThreeState = false;
            _elementArrowToggle.IsChecked = false;
            _elementArrowToggle.Checked += arrow_Checked;
            _elementArrowToggle.Unchecked += arrow_Unchecked;
        }

        #endregion

        #region ** DropDownPopup part

        /// <summary>
        /// The popup's existing child is detached first because an element can have only one
        /// logical parent; it is then hosted inside the presenter, which takes over as the popup's
        /// child.
        /// </summary>
        private void InitializeDropDownPopupPart()
        {
            var child = _elementDropDownPopup.Child;
            _elementDropDownPopup.Child = null;
            _relativePopupPresenter = new C1RelativePopupPresenter() { Content = child };
            // Keeps the presenter's sizing mode following this control's AutoSizeMode.
            _relativePopupPresenter.SetBinding<C1DropDownButton>(C1RelativePopupPresenter.AutoSizeModeProperty, this, x => x.AutoSizeMode);
            _elementDropDownPopup.Child = _relativePopupPresenter;
            _elementDropDownPopup.Closed += _popup_Closed;

            InitializeAutoClosePopup();

            // GetPreferedLocations is passed as a delegate, so the candidate positions are taken
            // from the method rather than handed over as a fixed list.
            _relPopup = new C1RelativePopup(this, GetPreferedLocations, _elementDropDownPopup, false);
            _relPopup._dontConstrain = _dontConstrainPopup;
            _relPopup.UpdateLocation(false);
        }

        #endregion

        #region ** OnIsDropDownOpenChanged / UpdateIsDropDownOpen

        /// <summary>
        /// Before opening, the presenter's auto size is invalidated so content that changed while
        /// closed is measured again; the open or close itself happens in UpdateIsDropDownOpen.
        /// </summary>
        private void OnIsDropDownOpenChanged(bool oldValue)
        {
            if (IsDropDownOpen && _relativePopupPresenter != null)
            {
                _relativePopupPresenter.InvalidateAutoSize();
            }
            UpdateIsDropDownOpen();
        }

        /// <summary>
        /// Applies IsDropDownOpen to the parts. A disabled control is forced closed; that
        /// assignment re-enters the property callback and this method. Nothing is touched until
        /// _isLoaded is true, and design mode never opens the popup.
        /// </summary>
        private void UpdateIsDropDownOpen() 
        {
            if (!IsEnabled)
            {
                IsDropDownOpen = false;
            }

            // Set before touching the parts: checking the toggle raises Checked/Unchecked and
            // closing the popup raises Closed, and all three handlers ignore events while this is
            // true.
            _isToggling = true;            

            if (_isLoaded)
            {
                if (IsDropDownOpen && !PlatformIndependent.IsInDesignMode(this))
                {
                    // The outside-click and focus watchers are attached before the popup opens;
                    // the location is refreshed so the popup appears at the current position.
                    ShowAutoClosePopup();
                    if (_relPopup != null)
                        _relPopup.UpdateLocation(true);
                    _elementDropDownPopup.IsOpen = true;
                    _elementArrowToggle.IsChecked = true;
                }
                else
                {
                    // Detaches the watchers; this is a no-op when they were never attached.
                    HideAutoClosePopup();
                    if (_elementDropDownPopup != null)
                    {
                        _elementDropDownPopup.IsOpen = false;
                    }
                    _elementArrowToggle.IsChecked = false;
                }
            }

            _isToggling = false;
        }

        #endregion
        /// <summary>
        /// Empty hook called from the DropDownDirection callback.
        /// </summary>
        private void OnDropDownDirectionChanged(DropDownDirection oldValue) { }

        #region ** Arrow toggle checked/unchecked

        /// <summary>
        /// The OriginalSource check ignores Checked/Unchecked events that did not come from the
        /// arrow toggle itself.
        /// </summary>
        private void arrow_Unchecked(object sender, RoutedEventArgs e) 
        {
            if (e.OriginalSource == _elementArrowToggle) arrow_Toggle(false); 
        }

        private void arrow_Checked(object sender, RoutedEventArgs e) 
        {
            if (e.OriginalSource == _elementArrowToggle) arrow_Toggle(true); 
        }

        /// <summary>
        /// Ignored while UpdateIsDropDownOpen is syncing the toggle, so the change does not loop
        /// back into the property.
        /// </summary>
        private void arrow_Toggle(bool open) 
        {
            if (_isToggling) return;
            IsDropDownOpen = open;
        }
        #endregion

        #region ** Popup event

        /// <summary>
        /// When the popup closes by any route other than UpdateIsDropDownOpen, the property is set
        /// back to false so it matches the popup.
        /// </summary>
        private void _popup_Closed(object sender, EventArgs e)
        {
            if (!_isToggling)
            {
                IsDropDownOpen = false;
            }
        }

        #endregion

        #region ** GetPreferedLocations

        /// <summary>
        /// Builds the ordered candidate placements, each pairing a corner of this control with a
        /// corner of the popup. For BelowOrAbove the list is BottomLeft/TopLeft,
        /// BottomRight/TopRight, TopLeft/BottomLeft, TopRight/BottomRight, so the below positions
        /// come before the above ones; the Force values list only one side.
        /// </summary>
        protected virtual List<AnchorMatching> GetPreferedLocations()
        {
            List<AnchorMatching> result = new List<AnchorMatching>();

            switch(DropDownDirection)
            {
                case DropDownDirection.AboveOrBelow:
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight });
                    break;
                case DropDownDirection.ForceAbove:
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight });
                    break;
                case DropDownDirection.BelowOrAbove:
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight });
                    break;
                case DropDownDirection.ForceBelow:
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
                    result.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight });
                    break;
            }

            // The first candidate is appended again at the end; for ForceBelow this gives three
            // entries: BottomLeft/TopLeft, BottomRight/TopRight, BottomLeft/TopLeft. A direction
            // matched by no case yields an empty list, and nothing is added.
            if (result.Count > 0) result.Add(result[0]);

            return result;
        }
        #endregion

        #region ** AutoClose

        /// <summary>
        /// Undoes ShowAutoClosePopup and clears _root so the next opening can attach again.
        /// </summary>
        private void HideAutoClosePopup() 
        {
            if (_root == null) return;
            _root.PreviewMouseLeftButtonDown -= root_MouseLeftButtonDown;
            _root.LostKeyboardFocus -= root_LostKeyboardFocus;
            _root = null;
        }

        /// <summary>
        /// Attaches only once per opening. When the root visual is not a FrameworkElement, no
        /// watchers are attached and the drop-down closes only through the toggle, the popup or the
        /// property.
        /// </summary>
        private void ShowAutoClosePopup() 
        {
            if (_root != null) return;
            _root = this.C1GetRootVisual() as FrameworkElement;
            if (_root == null) return;
            _root.PreviewMouseLeftButtonDown += root_MouseLeftButtonDown;
            _root.LostKeyboardFocus += root_LostKeyboardFocus;
        }

        /// <summary>
        /// Attached whenever the drop-down is open, whether or not AutoClose is set; it closes the
        /// drop-down only when no element is left with keyboard focus.
        /// </summary>
        private void root_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (Keyboard.FocusedElement == null)
                IsDropDownOpen = false;
        }

        private void InitializeAutoClosePopup() 
        {
        }

        private void canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (AutoClose)
            {
                _elementArrowToggle.IsChecked = false;
            }
        }

        /// <summary>
        /// Closes the drop-down on a press outside it when AutoClose is set. Presses inside the
        /// arrow toggle's bounds are left to the toggle. Presses whose source lies inside the popup
        /// content, or whose position falls within its bounds, are also left alone.
        /// </summary>
        private void root_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //only for AutoClose scenario
            if (!AutoClose || _elementDropDownPopup == null)
                return;
            var popupChild = _elementDropDownPopup.Child;
            var originalSource = e.OriginalSource as UIElement;
            if (_elementArrowToggle == null || !new Rect(_elementArrowToggle.RenderSize).Contains(e.GetPosition(_elementArrowToggle)))
            {
                if (popupChild == null ||  
                    (originalSource == null || !popupChild.IsAncestorOfPopupAware(originalSource)) && !new Rect(popupChild.RenderSize).Contains(e.GetPosition(popupChild)))
                {
                    // When the closing press lands on this control, marking it handled stops its
                    // routing, so the control's content does not also react to the press that
                    // closed the drop-down.
                    if (new Rect(RenderSize).Contains(e.GetPosition(this)))
                        e.Handled = true;
                    IsDropDownOpen = false;
                }
            }
        }

        #endregion

        #region ** IsDropDownOpen
        /// <summary>
        /// Whether the popup is shown; setting it drives the popup, the arrow toggle and the
        /// Opened/Closed visual state.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Raised after the popup and toggle have been updated, with the old and new values.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;

        /// <summary>
        /// The order is: update the parts first, then raise the event, then switch the visual
        /// state, so handlers already see the popup in its new state.
        /// </summary>
        private static void OnIsDropDownOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DropDownButton control = d as C1DropDownButton;
            System.Diagnostics.Debug.Assert(control != null);
            bool oldValue = (bool)e.OldValue;
            control.OnIsDropDownOpenChanged(oldValue);
            if (control.IsDropDownOpenChanged != null && control._throwIsDropDownOpenChanged)
            {
                control.IsDropDownOpenChanged(control, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            }
            control.ChangeVisualStateDropDownOpen(true);
        }

        /// <summary>
        /// Defaults to false (closed).
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            "IsDropDownOpen",
            typeof(bool),
            typeof(C1DropDownButton),
            new PropertyMetadata(false, OnIsDropDownOpenPropertyChanged));
        #endregion
        
        #region ** DropDownheight / Width
        /// <summary>
        /// Defaults to double.NaN, as does DropDownWidth.
        /// </summary>
        public double DropDownHeight
        {
            get { return (double)GetValue(DropDownHeightProperty); }
            set { SetValue(DropDownHeightProperty, value); }
        }

        public double DropDownWidth
        {
            get { return (double)GetValue(DropDownWidthProperty); }
            set { SetValue(DropDownWidthProperty, value); }
        }

        public static readonly DependencyProperty DropDownHeightProperty = DependencyProperty.Register(
            "DropDownHeight",
            typeof(double),
            typeof(C1DropDownButton),
            new PropertyMetadata(Double.NaN));

        public static readonly DependencyProperty DropDownWidthProperty = DependencyProperty.Register(
            "DropDownWidth",
            typeof(double),
            typeof(C1DropDownButton),
            new PropertyMetadata(Double.NaN));

        /// <summary>
        /// Defaults to positive infinity, as does MaxDropDownWidth.
        /// </summary>
        public double MaxDropDownHeight
        {
            get { return (double)GetValue(MaxDropDownHeightProperty); }
            set { SetValue(MaxDropDownHeightProperty, value); }
        }
        public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register(
            "MaxDropDownHeight",
            typeof(double),
            typeof(C1DropDownButton),
            new PropertyMetadata(double.PositiveInfinity));

        public double MaxDropDownWidth
        {
            get { return (double)GetValue(MaxDropDownWidthProperty); }
            set { SetValue(MaxDropDownWidthProperty, value); }
        }
        public static readonly DependencyProperty MaxDropDownWidthProperty = DependencyProperty.Register(
            "MaxDropDownWidth",
            typeof(double),
            typeof(C1DropDownButton),
            new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Defaults to 0, as does MinDropDownWidth.
        /// </summary>
        public double MinDropDownHeight
        {
            get { return (double)GetValue(MinDropDownHeightProperty); }
            set { SetValue(MinDropDownHeightProperty, value); }
        }

        public double MinDropDownWidth
        {
            get { return (double)GetValue(MinDropDownWidthProperty); }
            set { SetValue(MinDropDownWidthProperty, value); }
        }

        public static readonly DependencyProperty MinDropDownHeightProperty = DependencyProperty.Register(
            "MinDropDownHeight",
            typeof(double),
            typeof(C1DropDownButton),
            new PropertyMetadata(0.0));

        public static readonly DependencyProperty MinDropDownWidthProperty = DependencyProperty.Register(
            "MinDropDownWidth",
            typeof(double),
            typeof(C1DropDownButton),
            new PropertyMetadata(0.0));
        #endregion

        #region ** DropDownDirection
        /// <summary>
        /// Selects which candidate list GetPreferedLocations returns; it defaults to BelowOrAbove.
        /// </summary>
        public DropDownDirection DropDownDirection
        {
            get { return (DropDownDirection)GetValue(DropDownDirectionProperty); }
            set { SetValue(DropDownDirectionProperty, value); }
        }

        public static readonly DependencyProperty DropDownDirectionProperty = DependencyProperty.Register(
            "DropDownDirection", 
            typeof(DropDownDirection), 
            typeof(C1DropDownButton),
            new PropertyMetadata(DropDownDirection.BelowOrAbove, OnDropDownDirectionPropertyChanged));

        private static void OnDropDownDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DropDownButton control = d as C1DropDownButton;
            System.Diagnostics.Debug.Assert(control != null);
            DropDownDirection oldValue = (DropDownDirection)e.OldValue;
            control.OnDropDownDirectionChanged(oldValue);
        }
        #endregion

        #region ** AutoClose

        /// <summary>
        /// Read only by the root mouse-down handler; it defaults to false, so by default clicking
        /// outside does not close the drop-down.
        /// </summary>
        public bool AutoClose
        {
            get { return (bool)GetValue(AutoCloseProperty); }
            set { SetValue(AutoCloseProperty, value); }
        }

        public static readonly DependencyProperty AutoCloseProperty = DependencyProperty.Register(
            "AutoClose", 
            typeof(bool), 
            typeof(C1DropDownButton), 
            new PropertyMetadata(false));
        #endregion

        #region ** CornerRadius

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so its default is the default CornerRadius value.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius",
            typeof(CornerRadius),
            typeof(C1DropDownButton),
            null);
        #endregion

        #region ** AutoSizeMode

        /// <summary>
        /// Passed to the popup presenter through the binding made in InitializeDropDownPopupPart;
        /// it defaults to GrowAndShrink.
        /// </summary>
        public AutoSizeMode AutoSizeMode
        {
            get { return (AutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        public static readonly DependencyProperty AutoSizeModeProperty = DependencyProperty.Register(
            "AutoSizeMode",
            typeof(AutoSizeMode),
            typeof(C1DropDownButton),
            new PropertyMetadata(AutoSizeMode.GrowAndShrink));
        #endregion

        #region ** OnIsMouseOverPropertyChanged

        /// <summary>
        /// Raised from OnPropertyChanged because IsMouseOver is a UIElement property and has no
        /// callback registered in this class.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// Raises the event first and then refreshes the common visual state.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DropDownButton control = d as C1DropDownButton;
            System.Diagnostics.Debug.Assert(control != null);
            if (control.IsMouseOverChanged != null && control._throwIsMouseOverChanged)
            {
                control.IsMouseOverChanged(control, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            }
            control.ChangeVisualStateCommon(true);
        }

        #endregion

        #region ** ForceMouseOver
        /// <summary>
        /// When true, the MouseOver state is shown even though the pointer is not over the control,
        /// because ChangeVisualStateCommon tests it alongside IsMouseOver.
        /// </summary>
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register(
            "ForceMouseOver",
            typeof(bool),
            typeof(C1DropDownButton),
            new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DropDownButton control = d as C1DropDownButton;
            System.Diagnostics.Debug.Assert(control != null);
            control.ChangeVisualStateCommon(true);
        }
        #endregion

        #region ** IsFocused
        /// <summary>
        /// Declares this class's own IsFocused, set from the GotFocus and LostFocus handlers.
        /// Because those routed events bubble, it also changes when a child element gains or loses
        /// focus.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DropDownButton control = d as C1DropDownButton;
            System.Diagnostics.Debug.Assert(control != null);
            control.ChangeVisualStateFocus(true);
        }

        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register(
            "IsFocused",
            typeof(bool),
            typeof(C1DropDownButton),
            new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));
        #endregion

        #region ** ValidationDecoratorStyle
        /// <summary>
        /// Style declared for the C1ValidationDecorator target type in the class attributes.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register(
            "ValidationDecoratorStyle",
            typeof(Style),
            typeof(C1DropDownButton),
            null);
        #endregion

        #region +++ Brushes

        /// <summary>
        /// Brush for the mouse-over look; it has no default value, as do PressedBrush and
        /// FocusBrush.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
            "MouseOverBrush",
            typeof(Brush),
            typeof(C1DropDownButton),
            null);

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register(
            "PressedBrush",
            typeof(Brush),
            typeof(C1DropDownButton),
            null);

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register(
            "FocusBrush",
            typeof(Brush),
            typeof(C1DropDownButton),
            null);

        #endregion

        #region ** Virtual state helper methods
        /// <summary>
        /// The useTransitions argument is false at load and template time and true for later
        /// changes, so only changes made at run time animate.
        /// </summary>
        protected void ChangeVisualStateDropDownOpen(bool useTransitions) 
        {
            if (IsDropDownOpen)
            {
                
                VisualStateHelper.GoToState(this, "Opened", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Closed", useTransitions);
            }
        }

        /// <summary>
        /// Disabled takes precedence over MouseOver, and ForceMouseOver shows MouseOver without the
        /// pointer being present.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions) 
        {
            if (IsEnabled)
            {
				if (IsMouseOver || ForceMouseOver)
				{
					VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
				}
				else
				{
					VisualStateHelper.GoToState(this, "Normal", useTransitions);
				}
			}
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }       
        }

        protected void ChangeVisualStateFocus(bool useTransitions) 
        {
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }      
        }
        #endregion

        /// <summary>
        /// LostFocus also bubbles from children, so moving focus between two children sets this to
        /// false and then back to true through GotFocus.
        /// </summary>
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        #region ** Toolbox/Edit Template helper methods for designer support
        /// <summary>
        /// Both parts are required: missing ones are collected into errors, _isLoaded is reset to
        /// false, and outside design mode an InvalidOperationException is thrown, unless Template
        /// is null. On success the states are set without transitions and the open state is applied
        /// later.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            
            _elementArrowToggle = GetTemplateChild<ToggleButton>(ArrowToggleElementName, true, ref errors);
            if(_elementArrowToggle != null)InitializeArrowTogglePart();

            _elementDropDownPopup = GetTemplateChild<Popup>(DropDownPopupElementName, true, ref errors);
            if(_elementDropDownPopup != null)InitializeDropDownPopupPart();
            
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1DropDownButton.\nDetails: {0}", errors));
                }
            }
            else
            {
                ChangeVisualStateDropDownOpen(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks up a named template element, adds a message to errors when it is missing or of the
        /// wrong type, and returns it cast to T, which is null on a mismatch.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion

		/// <summary>
		/// Sends changes of the inherited IsMouseOver property to the callback that raises
		/// IsMouseOverChanged and updates the visual state.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsMouseOverProperty)
                OnIsMouseOverPropertyChanged(this, e);
        }
	}

    #region ** PrepareDropDownEventArgs
    /// <summary>
    /// Carries a drop-down width and height; both are plain settable properties.
    /// </summary>
    public class PrepareDropDownEventArgs : EventArgs
    {
        public double DropDownWidth { get; set; }
        public double DropDownHeight { get; set; }
    }
    #endregion
}
