/*
 * A content control with a header, an arrow toggle button and a popup that holds a DropDownView.
 * Header taps in HeaderTap mode and button clicks change Button.IsChecked. The button's Checked
 * handler sets IsDropDownOpen. Its change callback raises DropDownOpenChanging, runs
 * UpdateDropDownOpen and then raises DropDownOpenChanged. UpdateIsDropDownOpen opens or closes the
 * popup together with a transparent popup beneath it, sized to the root visual, where presses
 * close the drop-down when AutoClose is on. The shared _isToggling flag keeps the popup's Closed
 * event from writing IsDropDownOpen back during these programmatic changes. C1RelativePopup places
 * the popup using the anchor list from GetPreferedLocations.
 */
using C1.Core;
using C1.UWP.Core;
using Windows.UI.ViewManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Popups;
using Windows.UI;
using Windows.Graphics.Display;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.Foundation;

namespace C1.UWP.Input
{
    /// <summary>
    /// Control for providing Dropdown feature.
    /// </summary>
    [TemplatePart(Name = C1DropDown.ArrowToggleElementName, Type = typeof(ToggleButton))]
    [TemplateVisualState(Name = "Opened", GroupName = "DropDownOpenStates")]
    [TemplateVisualState(Name = "Closed", GroupName = "DropDownOpenStates")]
    [TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [C1LicensedControl]
    public partial class C1DropDown : ContentControl
    {
        /// <summary>
        /// These are the names of the template parts that InitializeUI looks up.
        /// </summary>
        private const string ContentControlElementName = "ContentControl";
        private const string HeaderPresenterElementName = "HeaderPresenter";
        private const string ArrowToggleElementName = "ArrowToggle";
        private const string DropDownPopupElementName = "DropDownPopup";
        private const string RootPanelElementName = "RootPanel";

        #region Constants
        internal const double DEFAULT_BORDER_WIDTH = 1d;
        #endregion

        #region Properties

        /// <summary>
        /// SetDropdownAnimate reads this value to choose the edge that the pane transition enters
        /// from.
        /// </summary>
        internal DropDownMode _dropdownRealDirection;

        /// <summary>
        /// These are created in InitializeUI and filled in by InitButtonContent; one is used as
        /// checked content and one as unchecked content.
        /// </summary>
        private TextBlock ButtonCheckedContent;
        private TextBlock ButtonUncheckedContent;

        private ContentControl _elementContentControl;
        private ContentPresenter _elementHeaderPresenter;
        private Popup _elementDropDownPopup;
        /// <summary>
        /// This holds the popup child from the template, which is moved into DropdownLayout as its
        /// DropDownContent.
        /// </summary>
        private UIElement DropDownChild;

        private bool _isLoaded;
        /// <summary>
        /// This is true only while UpdateIsDropDownOpen runs; OnPopupClosed ignores closes that
        /// happen during that time.
        /// </summary>
        private bool _isToggling;
        /// <summary>
        /// This is the transparent full-root popup placed one ZIndex below the drop-down popup,
        /// used to catch presses outside it.
        /// </summary>
        private Popup _autoClosePopup;
        private Canvas _canvas;
        internal C1RelativePopup _relPopup;

        internal C1ToggleButton Button { get; set; }

        internal DropDownView DropdownLayout
        {
            get
            {
                // Reading this property never yields null. A null backing field, including one
                // after the setter stores null, makes the getter build a new DropDownView linked
                // back to this control.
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

        internal double StatusBarHeight
        {
            get
            {
                // This is the height of the area the status bar covers in the current view.
                return StatusBar.GetForCurrentView().OccludedRect.Height;
            }
        }

        internal double UserDefineDropDownHeight { get; set; } = double.NaN;

        private DropDownView _dropdownLayout;

        /// <summary>
        /// This is evaluated once per instance, so on phone devices DropDownMode.Default behaves as
        /// full-screen for the control's whole lifetime.
        /// </summary>
        internal bool ShowFullScreen = DeviceEx.DeviceType == DeviceType.Phone;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DropDown"/> class.
        /// </summary>
        public C1DropDown()
            : base()
        {
            Initialize();
        }

        #endregion

        #region Framework Methods

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            InitializeUI();
        }

        private void OnBeforeApplyTemplate()
        {
            // On the first apply the presenter is still null; later applies detach Header from the
            // old presenter.
            if (_elementHeaderPresenter != null)
              _elementHeaderPresenter.Content = null;
        }

        private void OnAfterApplyTemplate()
        {
            InitializeDropDownEditableHeader();
            UpdateButton();
            // Opening is deferred through C1BeginInvoke rather than run inline, after the header
            // and button have been set up.
            C1.UWP.Core.PlatformIndependent.C1BeginInvoke(this, () =>
            {
                UpdateIsDropDownOpen();
            });
        }

        #endregion

        internal virtual void OnIsEnabledPropertyChanged(bool oldValue, bool newValue)
        {
        }

        protected void ChangeVisualStateDropDownOpen(bool useTransitions)
        {
            // Two independent checks, of which exactly one matches, so the group always ends in
            // Opened or Closed.
            if (IsDropDownOpen)
                this.GoToState("Opened", useTransitions);

            if (!IsDropDownOpen)
                this.GoToState("Closed", useTransitions);
        }

        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Later calls in the same group win. Enabled with the pointer over ends in
            // PointerOver, enabled without the pointer ends in Normal, and disabled ends in
            // Disabled.
            if (IsEnabled)
                this.GoToState("PointerOver", useTransitions);

            if (!IsEnabled)
                this.GoToState("Disabled", useTransitions);

            if (IsEnabled && !IsMouseOver)
                this.GoToState("Normal", useTransitions);
        }

        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
                this.GoToState("Focused", useTransitions);

            if (!IsFocused)
                this.GoToState("Unfocused", useTransitions);
        }

        #region Helper methods

        /// <summary>
        /// Gets a template child with the specified type from the C1DropDown's template.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the child to return.
        /// </typeparam>
        /// <param name="childName">
        /// The name of the child to return.
        /// </param>
        /// <param name="required">
        /// A value indicating whether the template part must be present.
        /// </param>
        /// <param name="errors">
        /// A string listing validation errors.
        /// </param>
        /// <returns>
        /// The template child with the specified type.
        /// </returns>
        private T GetTemplateChild<T>(
            string childName,
            bool required,
            ref string errors) where T : class
        {
            var templateChild = this.GetTemplateChild(childName);
            // The required flag and the part's name go to the validation helper, which adds to
            // errors; the as cast yields null when the part has another type.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }

        #endregion

        #region Private Methods

        #region Popup window click begavior

        private void InitTapProcess()
        {
            // The helper is created once; later calls only re-subscribe, with remove-then-add
            // keeping a single handler.
            if(tapHelper == null)
            {
                tapHelper = new C1TapHelper(this, true, false, true);
            }

            tapHelper.Tapped -= TapHelper_Tapped;
            tapHelper.Tapped += TapHelper_Tapped;
        }

        private C1TapHelper tapHelper;
        #endregion

        protected virtual List<C1.UWP.Core.AnchorMatching> GetPreferedLocations()
        {

            var aml = new List<AnchorMatching>();

            // The order is the order of preference. For example, BelowOrAbove tries below-left,
            // then below-right, and only then the two positions above.
            switch (this.DropDownMode)
            {
                case DropDownMode.AboveOrBelow:
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight });
                    break;
                case DropDownMode.ForceAbove:
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight });
                    break;
                case DropDownMode.Default:
                case DropDownMode.FullScreen:
                case DropDownMode.BelowOrAbove:
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight });
                    break;
                case DropDownMode.ForceBelow:
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
                    aml.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight });
                    break;
                default:
                    break;
            }

            // The first matching is repeated at the end of a non-empty list; an unknown mode gives
            // an empty list with nothing appended.
            if (aml.Count > 0) { aml.Add(aml[0]); }
            return aml;
        }
        private void UpdateIsDropDownOpen()
        {
            if (!IsEnabled)
            {
                // A disabled control is forced closed. This assignment can re-enter this method
                // through the IsDropDownOpen change callback.
                IsDropDownOpen = false;
            }
            _isToggling = true;
            if (_isLoaded)
            {
                // Nothing opens in design mode, so the designer always shows the closed state.
                if (IsDropDownOpen && !PlatformIndependent.IsInDesignMode(this))
                {
                    // The outside-press catcher is opened first; ShowAutoClosePopup reads the
                    // drop-down popup's ZIndex and places the catcher one below it.
                    ShowAutoClosePopup();

                    _elementDropDownPopup.IsOpen = true;
                    DropdownLayout.DropDownContent = DropDownChild as FrameworkElement;

                    // Button and the popup are required parts, and _isLoaded stays true only when
                    // InitializeUI found no errors.
                    Button.IsChecked = true;
                }
                else
                {
                    HideAutoClosePopup();

                    if (_elementDropDownPopup != null)
                    {
                        _elementDropDownPopup.IsOpen = false;
                    }
                    Button.IsChecked = false;
                }
            }
            _isToggling = false;
        }

       private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LicenseManager.Validate();
            if (_elementDropDownPopup != null)
            {
                // The layout is re-attached when the control is loaded again after OnUnloaded
                // removed it from the popup.
                _elementDropDownPopup.Child = DropdownLayout;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The popup child is removed only when the control has really left the visual tree,
            // not on every Unloaded event.
            if (_elementDropDownPopup != null && !PlatformIndependent.IsInVisualTree(sender as FrameworkElement))
            {
                _elementDropDownPopup.Child = null;
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsEnabled)
            {
                // A disabled control cannot stay in the hover state, so the state computed below
                // becomes Disabled.
                IsMouseOver = false;
            }
            ChangeVisualStateCommon(true);
            // The drop-down closes whenever IsEnabled changes, in either direction.
            IsDropDownOpen = false;
        }

        private void InitializeHeaderPresenterPart()
        {
            if (Header == null)
            {
                // A placeholder Border gives the presenter an element. Assigning Header also runs
                // OnHeaderPropertyChanged, which sets up tap handling.
                Header = new Border() { };
            }

            _elementHeaderPresenter.Content = Header;
        }

        private void InitializeDropDownPopupPart()
        {
            // initialize popup
            DropDownChild = _elementDropDownPopup.Child;
            // The child is detached from the popup before it goes into the layout, because an
            // element can have only one parent.
            _elementDropDownPopup.Child = null;
            DropdownLayout.DropDownContent = DropDownChild as FrameworkElement;
            _elementDropDownPopup.Child = DropdownLayout;
            _elementDropDownPopup.Closed += OnPopupClosed;
            InitializeAutoClosePopup();
            // The full-screen flag comes from the mode. GetPreferedLocations is passed as a
            // delegate, so the anchor list reflects DropDownMode each time it is requested.
            _relPopup = new C1RelativePopup((DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen)), this, GetPreferedLocations, _elementDropDownPopup, false);
            _relPopup._dontConstrain = false;
            if (!Windows.ApplicationModel.DesignMode.DesignModeEnabled)
            {
                _relPopup.UpdateLocation(false);
            }
            SetDropdownAnimate();
        }

        private void InitializeAutoClosePopup()
        {
            // The catcher is built once and never in the designer, since it needs the root
            // visual's size.
            if (_autoClosePopup == null && !Windows.ApplicationModel.DesignMode.DesignModeEnabled)
            {
                _canvas = new Canvas();
                _canvas.Background = new SolidColorBrush(Windows.UI.Colors.Transparent);
                var fe = this.C1GetRootVisual() as FrameworkElement;
                _canvas.Width = fe.ActualWidth;
                _canvas.Height = fe.ActualHeight;
                // Hit testing follows AutoClose. With AutoClose false, the canvas lets presses
                // pass through to the controls underneath.
                _canvas.SetBinding(IsHitTestVisibleProperty, new Binding().From(this, x => x.AutoClose));
                _autoClosePopup = new Popup();
                _autoClosePopup.Child = _canvas;

            }
        }

        private void ShowAutoClosePopup()
        {
            // The catcher is placed one ZIndex below the drop-down popup, so presses on the
            // drop-down itself still reach it.
            var zindex = (int)_elementDropDownPopup.GetValue(Canvas.ZIndexProperty);
            _autoClosePopup.SetValue(Canvas.ZIndexProperty, zindex - 1);
            _autoClosePopup.IsOpen = true;
            UpdateAutoClosePopupSize(null, null);
            var rootViual = this.C1GetRootVisual() as FrameworkElement;

            _canvas.PointerPressed += OnCanvasPointerPressed;
            // This subscribes on each open, so the canvas keeps covering the root visual when the
            // window is resized.
            rootViual.SizeChanged += UpdateAutoClosePopupSize;
        }

        private void UpdateAutoClosePopupSize(object sender, SizeChangedEventArgs e)
        {
            var fe = this.C1GetRootVisual() as FrameworkElement;
            _canvas.Width = fe.ActualWidth;
            _canvas.Height = fe.ActualHeight;
        }

        private void OnCanvasPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (AutoClose)
            {
                // An outside press closes the drop-down by unchecking the toggle button instead of
                // setting IsDropDownOpen directly.
                Button.IsChecked = false;
            }
        }

        private void OnPopupClosed(object sender, object e)
        {
            if (!_isToggling)
            {
                // Closes that UpdateIsDropDownOpen did not cause are written back, so
                // IsDropDownOpen matches the popup.
                IsDropDownOpen = false;
            }
        }

        internal void UpdateHeaderState(FrameworkElement headerView)
        {
            // Header focus is managed only for editable, non-full-screen drop-downs.
            if ((headerView != null) && IsEditable && DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen))
            {
                Control c = headerView as Control;
                if (c != null)
                {
                    // While the drop-down is open the header is not a tab stop. Once it closes,
                    // the header becomes a tab stop again and takes focus.
                    c.IsTabStop = !IsDropDownOpen;
                    if (c.IsTabStop)
                        c.Focus();
                }
                else
                {
                    // When the header is not itself a Control, the first descendant Control is
                    // used instead.
                    var element = headerView.GetChildren(true,true).OfType<Control>().FirstOrDefault();
                    if (element != null)
                    {
                        element.IsTabStop = !IsDropDownOpen;
                        if (element.IsTabStop)
                            element.Focus();
                    }
                }
            }
        }

        internal void TapHelper_Tapped(object sender, C1TappedEventArgs e)
        {
            // Both branches toggle the button through OpenDropDownIfHeaderTapped. Only editable
            // non-full-screen drop-downs leave the event unhandled and update header focus.
            if (IsEditable && DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen))
            {
                // set handle to false for button can also handle the event
                e.Handled = false;
                UpdateHeaderState(GetHeaderElement());
                OpenDropDownIfHeaderTapped();
            }
            else
            {
                OpenDropDownIfHeaderTapped();
            }
        }

        private void OpenDropDownIfHeaderTapped()
        {
            // A tap toggles the button only in HeaderTap mode; in other modes the button alone
            // opens the drop-down.
            if (Button != null && DropDownBehavior == DropDownBehavior.HeaderTap)
                Button.IsChecked = !Button.IsChecked;
        }

        #endregion

        internal virtual void OnIsDropDownOpenPropertyChanged(bool oldValue, bool newValue)
        {
            // DropDownOpenChanging and DropDownOpenChanged are raised on every callback, even when
            // the value is the same. Only the open/close work depends on a real change.
            OnDropDownOpenChanging(new DropDownOpenChangingEventArgs());
            if (oldValue != newValue)
            {
                UpdateDropDownOpen();
            }
            OnDropDownOpenChanged(new DropDownOpenChangedEventArgs());
        }

        private void UpdateDropDownOpen()
        {
            if (IsDropDownOpen && DropdownLayout != null)
            {
                // The layout's size is recalculated before the popup opens.
                DropdownLayout.InvalidateAutoSize();
            }
            UpdateIsDropDownOpen();
            // This runs after UpdateIsDropDownOpen, so the Opened or Closed state follows the
            // popup's actual state.
            ChangeVisualStateDropDownOpen(true);
        }
    }
}
