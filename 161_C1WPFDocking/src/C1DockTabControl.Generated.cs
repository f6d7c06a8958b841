/*
 * Declares the dock tab control's template parts and dependency properties. OnApplyTemplate caches
 * every named part, marks the UI as initialized, jumps to the dock-mode visual state without
 * animation and then calls InitializeUI, which wires the parts' events. Two mode properties work
 * side by side. Changing DockMode notifies the root dock control so it can rebuild its panels.
 * Changing ActualDockMode refreshes the menu check marks and animates to the matching visual
 * state. The CanUser* flags refresh the template bindings of their button and menu item, and
 * HeaderForeground feeds the computed ActualHeaderForeground.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using C1.WPF.Menu;
using C1.WPF.TabControl;
using CornerRadius = System.Windows.CornerRadius;
using FontFamily = System.Windows.Media.FontFamily;
using Popup = System.Windows.Controls.Primitives.Popup;

namespace C1.WPF.Docking
{
	public partial class C1DockTabControl
	{
        #region Template parts

        /// <summary>
        /// Template parts filled by OnApplyTemplate. Each is fetched with an as cast, so any of
        /// them stays null when the template lacks the named element or gives it another type.
        /// </summary>
        private Grid _elementTabPanelPresenter;
        private C1MenuItem _elementDockedMenuItem;
        private C1MenuItem _elementSlidingMenuItem;
        private C1MenuItem _elementFloatingMenuItem;
        private C1MenuItem _elementHiddenMenuItem;
        private Button _elementDockedButton;
        private Button _elementSlidingButton;
        private Button _elementFloatingButton;
        private Button _elementHiddenButton;
        private C1DockPicker _elementPicker;
        private C1DockPreview _elementPreview;
        private FrameworkElement _elementStackPanelButtons;
        private Popup _elementInnerPopup;

        /// <summary>
        /// The parts must be cached before ChangeVisualStateDockMode and InitializeUI run, because
        /// InitializeUI subscribes to their events.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set before the parts are fetched; Dispose clears it again.
            IsUIInitialized = true;

            _elementTabPanelPresenter = GetTemplateChild("TabPanelPresenter") as Grid;
            _elementDockedMenuItem = GetTemplateChild("DockedMenuItem") as C1MenuItem;
            _elementSlidingMenuItem = GetTemplateChild("SlidingMenuItem") as C1MenuItem;
            _elementFloatingMenuItem = GetTemplateChild("FloatingMenuItem") as C1MenuItem;
            _elementHiddenMenuItem = GetTemplateChild("HiddenMenuItem") as C1MenuItem;
            _elementDockedButton = GetTemplateChild("DockedButton") as Button;
            _elementSlidingButton = GetTemplateChild("SlidingButton") as Button;
            _elementFloatingButton = GetTemplateChild("FloatingButton") as Button;
            _elementHiddenButton = GetTemplateChild("HiddenButton") as Button;
            _elementPicker = GetTemplateChild("Picker") as C1DockPicker;
            _elementPreview = GetTemplateChild("Preview") as C1DockPreview;
            _elementStackPanelButtons = GetTemplateChild("StackPanelButtons") as FrameworkElement;
            _elementInnerPopup = GetTemplateChild("InnerPopup") as Popup;

            // False skips transitions, so the initial state appears at once instead of animating
            // in.
            ChangeVisualStateDockMode(false);
            InitializeUI();
        }

        /// <summary>
        /// Maps ActualDockMode to a state of the DockModeStates group. Hidden has no state here, so
        /// a hidden control keeps whichever state it was last in.
        /// </summary>
        protected void ChangeVisualStateDockMode(bool useTransitions)
        {
            if (ActualDockMode == DockMode.Docked)
            {
                C1.WPF.Core.VisualStateManagerEx.GoToState(this, "DockModeDocked", useTransitions);
            }
            else if (ActualDockMode == DockMode.Sliding)
            {
                C1.WPF.Core.VisualStateManagerEx.GoToState(this, "DockModeSliding", useTransitions);
            }
            else if (ActualDockMode == DockMode.Floating)
            {
                C1.WPF.Core.VisualStateManagerEx.GoToState(this, "DockModeFloating", useTransitions);
            }
        }

        #endregion

        #region DockMode
        public DockMode DockMode
        {
            get { return (DockMode)GetValue(DockModeProperty); }
            set { SetValue(DockModeProperty, value); }
        }
        /// <summary>
        /// Defaults to Docked. A change is reported to the root dock control but does not update
        /// the visual state by itself; that follows ActualDockMode.
        /// </summary>
        public static readonly DependencyProperty DockModeProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, DockMode>("DockMode", DockMode.Docked, 
                null, 
                OnDockModeChanged);

        /// <summary>
        /// Acts only when the control sits under a root dock control. It makes the adapter's
        /// presenter visible, asks the root to rebuild its panels and then raises the root's
        /// dock-mode event. NewValue is read from c.DockMode at that moment.
        /// </summary>
        private static void OnDockModeChanged(C1DockTabControl c, DockMode oldValue, DockMode newValue)
        {
            var root = C1DockControl.GetRoot(c);
            if (root != null)
            {
                // Done on every mode change, including a change to Hidden.
                c.Adapter.Presenter.Visibility = Visibility.Visible;
                root.InvalidatePanels();
                root.OnDockModeChanged(new ItemDockModeChangedEventArgs()
                    {
                            Control = c,
                            OldValue = oldValue,
                            NewValue = c.DockMode,
                        }
                    );
            }
        }

        #endregion

        #region ActualDockMode

        /// <summary>
        /// Mode the control currently shows, held apart from the requested DockMode. Its change
        /// drives the menu check marks and the DockModeStates visual state.
        /// </summary>
        internal DockMode ActualDockMode
        {
            get { return (DockMode)GetValue(ActualDockModeProperty); }
            set { SetValue(ActualDockModeProperty, value); }
        }
        internal static readonly DependencyProperty ActualDockModeProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, DockMode>("ActualDockMode", DockMode.Docked,
                null, 
                (c, o, n) => c.OnActualDockModeChanged()
            );

        /// <summary>
        /// UpdateVisualState runs first, so the menu checks and tab rotation match the new mode
        /// before the animated transition to its visual state.
        /// </summary>
        private void OnActualDockModeChanged()
        {
            UpdateVisualState();
            ChangeVisualStateDockMode(true);
        }

        #endregion

        #region ShowHeader
        /// <summary>
        /// ShowHeader and ShowMenu default to true. Their change callbacks are empty, so a new
        /// value runs no code in this class.
        /// </summary>
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }
        public static readonly DependencyProperty ShowHeaderProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, bool>("ShowHeader", true,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region ShowMenu
        public bool ShowMenu
        {
            get { return (bool)GetValue(ShowMenuProperty); }
            set { SetValue(ShowMenuProperty, value); }
        }
        public static readonly DependencyProperty ShowMenuProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, bool>("ShowMenu", true,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region CanUserDock
        /// <summary>
        /// The four CanUser* flags share one pattern. A change recomputes whether the button strip
        /// is shown, then re-reads the Visibility and IsEnabled bindings on the matching button's
        /// Border parent and on the menu item.
        /// </summary>
        public bool CanUserDock
        {
            get { return (bool)GetValue(CanUserDockProperty); }
            set { SetValue(CanUserDockProperty, value); }
        }
        /// <summary>
        /// Defaults to true, like the other three CanUser* flags, so every action starts out
        /// allowed.
        /// </summary>
        public static readonly DependencyProperty CanUserDockProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, bool>("CanUserDock", true,
                null,
                (c, o, n) => c.OnCanUserDockChanged()
            );

        /// <summary>
        /// CanUserActivate only refreshes binding targets that already exist, so the flag reaches
        /// the button and menu item only where the template bound those properties.
        /// </summary>
        private void OnCanUserDockChanged()
        {
            UpdateStackPanelButtonsVisibility();
            CanUserActivate(_elementDockedButton, _elementDockedMenuItem);
        }

        #endregion

        #region CanUserSlide
        public bool CanUserSlide
        {
            get { return (bool)GetValue(CanUserSlideProperty); }
            set { SetValue(CanUserSlideProperty, value); }
        }
        public static readonly DependencyProperty CanUserSlideProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, bool>("CanUserSlide", true,
                null,
                (c, o, n) => c.OnCanUserSlideChanged()
            );

        private void OnCanUserSlideChanged()
        {
            UpdateStackPanelButtonsVisibility();
            CanUserActivate(_elementSlidingButton, _elementSlidingMenuItem);
        }

        #endregion

        #region CanUserFloat
        public bool CanUserFloat
        {
            get { return (bool)GetValue(CanUserFloatProperty); }
            set { SetValue(CanUserFloatProperty, value); }
        }
        public static readonly DependencyProperty CanUserFloatProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, bool>("CanUserFloat", true,
                null,
                (c, o, n) => c.OnCanUserFloatChanged()
            );

        /// <summary>
        /// Also called on every selection change, because the strip visibility can depend on the
        /// single item's own CanUserFloat.
        /// </summary>
        private void OnCanUserFloatChanged()
        {
            UpdateStackPanelButtonsVisibility();
            CanUserActivate(_elementFloatingButton, _elementFloatingMenuItem);
        }

        #endregion

        #region CanUserHide
        public bool CanUserHide
        {
            get { return (bool)GetValue(CanUserHideProperty); }
            set { SetValue(CanUserHideProperty, value); }
        }
        public static readonly DependencyProperty CanUserHideProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, bool>("CanUserHide", true,
                null,
                (c, o, n) => c.OnCanUserHideChanged()
            );

        private void OnCanUserHideChanged()
        {
            UpdateStackPanelButtonsVisibility();
            CanUserActivate(_elementHiddenButton, _elementHiddenMenuItem);
        }

        #endregion

        #region DisableDockFunctionBehavior
        /// <summary>
        /// The four Disable*FunctionBehavior properties default to Hidden and have empty change
        /// callbacks, so nothing in this class reacts when they change.
        /// </summary>
        public DisableFeatureBehavior DisableDockFunctionBehavior
        {
            get { return (DisableFeatureBehavior)GetValue(DisableDockFunctionBehaviorProperty); }
            set { SetValue(DisableDockFunctionBehaviorProperty, value); }
        }
        public static readonly DependencyProperty DisableDockFunctionBehaviorProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, DisableFeatureBehavior>("DisableDockFunctionBehavior", DisableFeatureBehavior.Hidden,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region DisableSlideFunctionBehavior
        public DisableFeatureBehavior DisableSlideFunctionBehavior
        {
            get { return (DisableFeatureBehavior)GetValue(DisableSlideFunctionBehaviorProperty); }
            set { SetValue(DisableSlideFunctionBehaviorProperty, value); }
        }
        public static readonly DependencyProperty DisableSlideFunctionBehaviorProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, DisableFeatureBehavior>("DisableSlideFunctionBehavior", DisableFeatureBehavior.Hidden,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region DisableFloatFunctionBehavior
        public DisableFeatureBehavior DisableFloatFunctionBehavior
        {
            get { return (DisableFeatureBehavior)GetValue(DisableFloatFunctionBehaviorProperty); }
            set { SetValue(DisableFloatFunctionBehaviorProperty, value); }
        }
        public static readonly DependencyProperty DisableFloatFunctionBehaviorProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, DisableFeatureBehavior>("DisableFloatFunctionBehavior", DisableFeatureBehavior.Hidden,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region DisableHideFunctionBehavior
        public DisableFeatureBehavior DisableHideFunctionBehavior
        {
            get { return (DisableFeatureBehavior)GetValue(DisableHideFunctionBehaviorProperty); }
            set { SetValue(DisableHideFunctionBehaviorProperty, value); }
        }
        public static readonly DependencyProperty DisableHideFunctionBehaviorProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, DisableFeatureBehavior>("DisableHideFunctionBehavior", DisableFeatureBehavior.Hidden,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region DockTabHeaderStyle
        /// <summary>
        /// Header styles default to null, and their change callbacks run no code here.
        /// </summary>
        public Style DockTabHeaderStyle
        {
            get { return (Style)GetValue(DockTabHeaderStyleProperty); }
            set { SetValue(DockTabHeaderStyleProperty, value); }
        }
        public static readonly DependencyProperty DockTabHeaderStyleProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, Style>("DockTabHeaderStyle",
                null,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region SelectedDockTabHeaderStyle
        public Style SelectedDockTabHeaderStyle
        {
            get { return (Style)GetValue(SelectedDockTabHeaderStyleProperty); }
            set { SetValue(SelectedDockTabHeaderStyleProperty, value); }
        }
        public static readonly DependencyProperty SelectedDockTabHeaderStyleProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, Style>("SelectedDockTabHeaderStyle",
                null,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region HeaderBackground
        /// <summary>
        /// Defaults to null; a change runs no code in this class.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }
        public static readonly DependencyProperty HeaderBackgroundProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, Brush>("HeaderBackground",
                null,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region HeaderForeground
        /// <summary>
        /// Header brush that, when non-null, takes precedence over Foreground. A change recomputes
        /// ActualHeaderForeground.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }
        public static readonly DependencyProperty HeaderForegroundProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, Brush>("HeaderForeground",
                null,
                null,
                (c, o, n) => c.OnHeaderForegroundChanged()
            );

        private void OnHeaderForegroundChanged()
        {
            InvalidateHeaderForeground();
        }

        #endregion

        #region ActualHeaderForeground
        /// <summary>
        /// Computed header brush: HeaderForeground if it is non-null, otherwise Foreground. With
        /// HeaderForeground null and Foreground black it holds black, and setting HeaderForeground
        /// to white switches it to white. It is publicly settable, but the next change of either
        /// source overwrites it.
        /// </summary>
        public Brush ActualHeaderForeground
        {
            get { return (Brush)GetValue(ActualHeaderForegroundProperty); }
            set { SetValue(ActualHeaderForegroundProperty, value); }
        }
        public static readonly DependencyProperty ActualHeaderForegroundProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, Brush>("ActualHeaderForeground",
                null,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region MouseOverBrush
        /// <summary>
        /// MouseOverBrush and PressedBrush default to null, and changes to them run no code in this
        /// class.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        public static readonly DependencyProperty MouseOverBrushProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, Brush>("MouseOverBrush",
                null,
                null,
                (c, o, n) => {}
            );
        #endregion

        #region PressedBrush
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        public static readonly DependencyProperty PressedBrushProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<C1DockTabControl, Brush>("PressedBrush",
                null,
                null,
                (c, o, n) => {}
            );
        #endregion
    }
}
