/*
 * Implements a templated color-picker control whose selection is held in two dependency
 * properties, SelectedColor and SelectedBrush, which a shared converter keeps in step in both
 * directions. OnApplyTemplate fetches the template parts: a drop-down button, a tab control with
 * basic and advanced tabs, and their picker parts. It throws when a required part is reported
 * missing outside design mode, and otherwise sets the initial visual states. Mode decides which
 * tabs UpdateTabs leaves in the tab control, and IsDropDownOpen is mirrored with the drop-down
 * button's own open flag. Pointer, focus and enabled changes feed IsMouseOver and IsFocused, whose
 * callbacks, together with ForceMouseOver, drive the common and focus visual-state groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Controls;

using DependencyObject = Windows.UI.Xaml.DependencyObject;
using System.ComponentModel;
using C1.Util.Licensing;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Popups;
using System.Globalization;

namespace C1.Xaml.Extended
{
    [TemplatePart(Name = C1ColorPicker.DropDownElementName, Type = typeof(C1DropDownButton))]
    [TemplatePart(Name = C1ColorPicker.BasicTabElementName, Type = typeof(C1TabItem))]
    [TemplatePart(Name = C1ColorPicker.AdvancedTabElementName, Type = typeof(C1TabItem))]
    [TemplatePart(Name = C1ColorPicker.TabsElementName, Type = typeof(C1TabControl))]
    [TemplatePart(Name = C1ColorPicker.BasicElementName, Type = typeof(C1BasicColorPickerPart))]
    [TemplatePart(Name = C1ColorPicker.AdvancedElementName, Type = typeof(C1AdvancedColorPickerPart))]
    [TemplateVisualState(Name = C1ColorPicker.MouseOverState, GroupName = C1ColorPicker.CommonStatesGroup)]
    [TemplateVisualState(Name = C1ColorPicker.DisabledState, GroupName = C1ColorPicker.CommonStatesGroup)]
    [TemplateVisualState(Name = C1ColorPicker.NormalState, GroupName = C1ColorPicker.CommonStatesGroup)]
    [TemplateVisualState(Name = C1ColorPicker.FocusedState, GroupName = C1ColorPicker.FocusStatesGroup)]
    [TemplateVisualState(Name = C1ColorPicker.UnfocusedState, GroupName = C1ColorPicker.FocusStatesGroup)]
    [TemplateVisualState(Name = C1ColorPicker.ValidState, GroupName = C1ColorPicker.ValidationStatesStatesGroup)]
    [TemplateVisualState(Name = C1ColorPicker.InvalidUnfocusedState, GroupName = C1ColorPicker.ValidationStatesStatesGroup)]
    [TemplateVisualState(Name = C1ColorPicker.InvalidFocusedState, GroupName = C1ColorPicker.ValidationStatesStatesGroup)]
    public partial class C1ColorPicker : Control
    {
        /// <summary>
        /// Color/brush converter built in SetCustomDefaultValues; both selection callbacks convert
        /// through it.
        /// </summary>
        IValueConverter _brushConverter;
        /// <summary>
        /// Peer cached by OnCreateAutomationPeer, so once the factory has produced one, every later
        /// call returns that same instance.
        /// </summary>
        AutomationPeer _peer;

        /// <summary>
        /// Set to true at the start of OnApplyTemplate and back to false when the template-part
        /// check reports anything missing; OnModeChanged rebuilds the tabs only while it is true.
        /// </summary>
        internal bool _isLoaded;

        // Parts
        internal C1DropDownButton _elementDropDown;
        /// <summary>
        /// Each name constant has to match the x:Name of the matching element in the control
        /// template, as also declared in the TemplatePart attributes on the class.
        /// </summary>
        internal const string DropDownElementName = "DropDown";
        internal C1TabItem _elementBasicTab;
        internal const string BasicTabElementName = "BasicTab";
        internal C1TabItem _elementAdvancedTab;
        internal const string AdvancedTabElementName = "AdvancedTab";
        internal C1TabControl _elementTabs;
        internal const string TabsElementName = "Tabs";
        internal C1BasicColorPickerPart _elementBasic;
        internal const string BasicElementName = "Basic";
        internal C1AdvancedColorPickerPart _elementAdvanced;
        internal const string AdvancedElementName = "Advanced";

        #region DependencyProperties 

        /// <summary>
        /// Defaults to black, matching the black default brush of SelectedBrush, so the two
        /// properties start out consistent.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor),
            typeof(Color),
            typeof(C1ColorPicker),
            new PropertyMetadata(Colors.Black, OnSelectedColorPropertyChanged));

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;
        /// <summary>
        /// SelectedColorChanged is raised only while this flag is true and there is a subscriber;
        /// the brush sync in the callback runs either way.
        /// </summary>
        private bool _throwSelectedColorChanged;
        /// <summary>
        /// The instance sync runs before the event, so handlers of SelectedColorChanged already see
        /// SelectedBrush updated to the new color.
        /// </summary>
        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorPicker = d as C1ColorPicker;
            var oldValue = (Color)e.OldValue;
            colorPicker.OnSelectedColorChanged(oldValue);
            if (colorPicker.SelectedColorChanged != null && colorPicker._throwSelectedColorChanged)
                colorPicker.SelectedColorChanged(colorPicker, new PropertyChangedEventArgs<Color>() { OldValue = (Color)e.OldValue, NewValue = (Color)e.NewValue });
        }

        /// <summary>
        /// The default palette is computed once when the property is registered and, as a metadata
        /// default, is shared by every picker that does not set its own.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register(
            nameof(Palette),
            typeof(ColorPalette),
            typeof(C1ColorPicker),
            new PropertyMetadata(ColorPalette.GetColorPalette(Office2007ColorTheme.Office)));

        public ColorPalette Palette
        {
            get { return (ColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>
        /// Mirrors the drop-down button's open state; the callback pushes the value into the button
        /// when one exists and may raise IsDropDownOpenChanged.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen),
            typeof(bool),
            typeof(C1ColorPicker),
            new PropertyMetadata(false, OnIsDropDownOpenPropertyChanged));

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;
        /// <summary>
        /// As with the selection event, IsDropDownOpenChanged is raised only when this flag is true
        /// and someone has subscribed.
        /// </summary>
        private bool _throwIsDropDownOpenChanged;
        private static void OnIsDropDownOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorPicker = d as C1ColorPicker;
            var oldValue = (bool)e.OldValue;
            colorPicker.OnIsDropDownOpenChanged(oldValue);
            if (colorPicker.IsDropDownOpenChanged != null && colorPicker._throwIsDropDownOpenChanged)
                colorPicker.IsDropDownOpenChanged(colorPicker, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
        }

        public static readonly DependencyProperty DropDownDirectionProperty = DependencyProperty.Register(
            nameof(DropDownDirection),
            typeof(DropDownDirection),
            typeof(C1ColorPicker),
            new PropertyMetadata(default(DropDownDirection)));

        public DropDownDirection DropDownDirection
        {
            get { return (DropDownDirection)GetValue(DropDownDirectionProperty); }
            set { SetValue(DropDownDirectionProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so the header is null until set.
        /// </summary>
        public static readonly DependencyProperty DropDownHeaderProperty = DependencyProperty.Register(
            nameof(DropDownHeader),
            typeof(UIElement),
            typeof(C1ColorPicker), null);

        public UIElement DropDownHeader
        {
            get { return (UIElement)GetValue(DropDownHeaderProperty); }
            set { SetValue(DropDownHeaderProperty, value); }
        }

        public static readonly DependencyProperty ShowRecentColorsProperty = DependencyProperty.Register(
            nameof(ShowRecentColors),
            typeof(bool),
            typeof(C1ColorPicker),
            new PropertyMetadata(true));

        public bool ShowRecentColors
        {
            get { return (bool)GetValue(ShowRecentColorsProperty); }
            set { SetValue(ShowRecentColorsProperty, value); }
        }

        /// <summary>
        /// Starts in Basic mode; the callback touches the tabs only after a template has been
        /// applied.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            nameof(Mode),
            typeof(C1ColorPickerMode),
            typeof(C1ColorPicker),
            new PropertyMetadata(C1ColorPickerMode.Basic, OnModePropertyChanged));

        public C1ColorPickerMode Mode
        {
            get { return (C1ColorPickerMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        private static void OnModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorPicker = d as C1ColorPicker;
            var oldValue = (C1ColorPickerMode)e.OldValue;
            colorPicker.OnModeChanged(oldValue);
        }

        public static readonly DependencyProperty ColorContainerStyleProperty = DependencyProperty.Register(
            nameof(ColorContainerStyle),
            typeof(Style),
            typeof(C1ColorPicker),
            null);

        public Windows.UI.Xaml.Style ColorContainerStyle
        {
            get { return (Windows.UI.Xaml.Style)GetValue(ColorContainerStyleProperty); }
            set { SetValue(ColorContainerStyleProperty, value); }
        }

        /// <summary>
        /// The default SolidColorBrush is a single metadata-default instance; assigning any brush
        /// runs the reverse conversion into SelectedColor.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register(
            nameof(SelectedBrush),
            typeof(Brush),
            typeof(C1ColorPicker),
            new PropertyMetadata(new SolidColorBrush(Colors.Black), OnSelectedBrushPropertyChanged));

        public Windows.UI.Xaml.Media.Brush SelectedBrush
        {
            get { return (Windows.UI.Xaml.Media.Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        private static void OnSelectedBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var colorPicker = d as C1ColorPicker;
            var oldValue = (Windows.UI.Xaml.Media.Brush)e.OldValue;
            colorPicker.OnSelectedBrushChanged(oldValue);
        }

        public static readonly DependencyProperty ShowAlphaChannelProperty = DependencyProperty.Register(
            nameof(ShowAlphaChannel),
            typeof(bool),
            typeof(C1ColorPicker),
            new PropertyMetadata(true));

        public bool ShowAlphaChannel
        {
            get { return (bool)GetValue(ShowAlphaChannelProperty); }
            set { SetValue(ShowAlphaChannelProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so it reads false until set.
        /// </summary>
        public static readonly DependencyProperty ShowTransparentColorProperty = DependencyProperty.Register(
            nameof(ShowTransparentColor),
            typeof(bool),
            typeof(C1ColorPicker),
            null);

        public bool ShowTransparentColor
        {
            get { return (bool)GetValue(ShowTransparentColorProperty); }
            set { SetValue(ShowTransparentColorProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so it reads as a zero CornerRadius until set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            nameof(CornerRadius),
            typeof(CornerRadius),
            typeof(C1ColorPicker),
            null);

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Set only from inside the control by the pointer and enabled handlers; each change may
        /// raise IsMouseOverChanged and then re-evaluates the common visual state.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register(
            nameof(IsMouseOver),
            typeof(bool),
            typeof(C1ColorPicker),
            new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;
        /// <summary>
        /// IsMouseOverChanged is raised only while this flag is true and there is a subscriber.
        /// </summary>
        private bool _throwIsMouseOverChanged;
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1ColorPicker;
            if (ctrl.IsMouseOverChanged != null && ctrl._throwIsMouseOverChanged)
                ctrl.IsMouseOverChanged(ctrl, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });

            ctrl.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Internal override that selects the MouseOver state even when the pointer is not over the
        /// control, as checked in ChangeVisualStateCommon.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register(
            nameof(ForceMouseOver),
            typeof(bool),
            typeof(C1ColorPicker),
            new PropertyMetadata(false, OnForceMouseOverPropertyChanged));

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1ColorPicker;
            ctrl.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Set by the got/lost focus handlers; its callback only switches between the Focused and
        /// Unfocused states.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register(
            nameof(IsFocused),
            typeof(bool),
            typeof(C1ColorPicker),
            new PropertyMetadata(false, OnIsFocusedPropertyChanged));

        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1ColorPicker;
            ctrl.ChangeVisualStateFocus(true);
        }

        public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register(
            nameof(ValidationDecoratorStyle),
            typeof(Style),
            typeof(C1ColorPicker),
            null);

        public Windows.UI.Xaml.Style ValidationDecoratorStyle
        {
            get { return (Windows.UI.Xaml.Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
            nameof(MouseOverBrush),
            typeof(Brush),
            typeof(C1ColorPicker),
            null);

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register(
            nameof(PressedBrush),
            typeof(Brush),
            typeof(C1ColorPicker),
            null);

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register(
            nameof(FocusBrush),
            typeof(Brush),
            typeof(C1ColorPicker),
            null);

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public static readonly DependencyProperty InputBackgroundProperty = DependencyProperty.Register(
            nameof(InputBackground),
            typeof(Brush),
            typeof(C1ColorPicker),
            null);

        public Brush InputBackground
        {
            get { return (Brush)GetValue(InputBackgroundProperty); }
            set { SetValue(InputBackgroundProperty, value); }
        }

        public static readonly DependencyProperty InputForegroundProperty = DependencyProperty.Register(
            nameof(InputForeground),
            typeof(Brush),
            typeof(C1ColorPicker),
            null);

        public Brush InputForeground
        {
            get { return (Brush)GetValue(InputForegroundProperty); }
            set { SetValue(InputForegroundProperty, value); }
        }

        #endregion DependencyProperties

        #region Initialization
        /// <summary>
        /// Licenses the control and builds the converter that both selection callbacks rely on.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1ColorPicker), this);

            // The converter ignores the requested target type and decides by the input type: a
            // Color becomes a new SolidColorBrush, a SolidColorBrush yields its Color, and a
            // GradientBrush yields its first stop's color, so a gradient from blue to white yields
            // blue. Anything else, including a gradient with no stops, is returned unchanged,
            // which the callers' as-casts then turn into null.
            _brushConverter = CustomConverter.Create((value, type, parameters, culture) =>
            {
                if(value is Color)
                {
                    return new SolidColorBrush((Color)value);
                }
                if (value is SolidColorBrush)
                {
                    return ((SolidColorBrush)value).Color;
                }
                if(value is GradientBrush)
                {
                    var brush = value as GradientBrush;
                    if(brush.GradientStops.Count > 0)
                    {
                        return ((GradientBrush)value).GradientStops[0].Color;
                    }
                }
                return value;
            });
        }
        #endregion Initialization

        #region VisualStateManagement

        /// <summary>
        /// Clears the hover flag only when this control is not among the parents of the element
        /// reporting the exit, so leaving one of the control's own children keeps the MouseOver
        /// state.
        /// </summary>
        private void C1ColorPicker_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            if (!((e.OriginalSource as FrameworkElement).GetAllParents()).Contains(this))
                IsMouseOver = false;
        }

        /// <summary>
        /// The flag is written only when it is not already set.
        /// </summary>
        private void C1ColorPicker_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            if (!IsMouseOver)
                IsMouseOver = true;
        }

        /// <summary>
        /// Disabled takes precedence; otherwise either the real hover flag or ForceMouseOver
        /// selects MouseOver, e.g. IsMouseOver false with ForceMouseOver true still shows
        /// MouseOver.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled == true)
            {
                if (IsMouseOver == false && ForceMouseOver == false)
                    VisualStateHelper.GoToState(this, NormalState, useTransitions);
                else
                    VisualStateHelper.GoToState(this, MouseOverState, useTransitions);
            }
            else
                VisualStateHelper.GoToState(this, DisabledState, useTransitions);
        }

        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused == true)
                VisualStateHelper.GoToState(this, FocusedState, useTransitions);
            else
                VisualStateHelper.GoToState(this, UnfocusedState, useTransitions);
        }
        #endregion VisualStateManagement

        #region Override methods

        /// <summary>
        /// When the factory returns null the base peer is handed back and, because _peer stays
        /// null, the factory is asked again on the next call.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1ColorPicker));
            if (_peer == null)
                return base.OnCreateAutomationPeer();
            return _peer;
        }

        #endregion Override methods

        /// <summary>
        /// Forwards the value to the drop-down button if the template supplied one; before that the
        /// value is only stored in the property.
        /// </summary>
        private void OnIsDropDownOpenChanged(bool old)
        {
            if (_elementDropDown != null)
                _elementDropDown.IsDropDownOpen = IsDropDownOpen;
        }

        /// <summary>
        /// Tab rebuilding needs the template parts, so a mode set before a template is applied does
        /// not reach the tabs here.
        /// </summary>
        private void OnModeChanged(C1ColorPickerMode oldValue)
        {
            if (_isLoaded == true)
            {
                UpdateTabs();
            }
        }
        
        /// <summary>
        /// Escape closes the drop-down through IsDropDownOpen, whose callback forwards the change
        /// to the button. The key is then marked handled and focus moves back to the picker.
        /// </summary>
        private void Handle_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Escape && _elementDropDown != null)
            {
                IsDropDownOpen = false;
                e.Handled = true;
                this.Focus();
            }
        }

        /// <summary>
        /// Because the converter creates a new SolidColorBrush for every Color, the reference check
        /// does not match and SelectedBrush is replaced. Its callback converts that brush back to
        /// the same color and stops, so the pair does not loop: setting SelectedColor to red stores
        /// a new red brush, and converting it yields red again, leaving SelectedColor as it is. Any
        /// exception from the conversion is swallowed and SelectedBrush keeps its old value.
        /// </summary>
        private void OnSelectedColorChanged(Color oldValue)
        {
            try
            {
                var convertedValue = _brushConverter.Convert(SelectedColor, typeof(Brush), null, string.Empty) as Brush;
                if (!object.ReferenceEquals(SelectedBrush, convertedValue))
                    SelectedBrush = convertedValue;
            }
            catch { }
        }

        /// <summary>
        /// A gradient brush sets SelectedColor to its first stop's color, and that color's callback
        /// then replaces SelectedBrush with a solid brush of that color. Brushes the converter does
        /// not map come back as themselves, the as-cast yields null, and SelectedColor is left
        /// untouched.
        /// </summary>
        private void OnSelectedBrushChanged(Brush oldValue)
        {
            try
            {
                var convertedValue = _brushConverter.Convert(SelectedBrush, typeof(Color), null, string.Empty) as Color?;
                if (convertedValue != null && SelectedColor != convertedValue)
                    SelectedColor = convertedValue.Value;
            }
            catch { }
        }

        /// <summary>
        /// Needs the tab control and both tab items and does nothing if any is missing. Basic keeps
        /// only the basic tab, and Advanced keeps only the advanced tab. Any other mode keeps both
        /// tabs, with the basic tab inserted at index 0 so it comes first and is selected. The
        /// containment checks keep repeated calls from adding a tab twice.
        /// </summary>
        private void UpdateTabs()
        {
            if (_elementTabs == null || _elementBasicTab == null || _elementAdvancedTab == null)
                return;
            switch (Mode)
            {
                case C1ColorPickerMode.Basic:
                    if (!_elementTabs.Items.Contains(_elementBasicTab))
                        _elementTabs.Items.Insert(0, _elementBasicTab);
                    _elementTabs.Items.Remove(_elementAdvancedTab);
                    _elementTabs.SelectedItem = _elementBasicTab;
                    break;
                case C1ColorPickerMode.Advanced:
                    _elementTabs.Items.Remove(_elementBasicTab);
                    if (!_elementTabs.Items.Contains(_elementAdvancedTab))
                        _elementTabs.Items.Add(_elementAdvancedTab);
                    _elementTabs.SelectedItem = _elementAdvancedTab;
                    break;
                default:
                    if (!_elementTabs.Items.Contains(_elementBasicTab))
                        _elementTabs.Items.Insert(0, _elementBasicTab);
                    if (!_elementTabs.Items.Contains(_elementAdvancedTab))
                        _elementTabs.Items.Add(_elementAdvancedTab);
                    _elementTabs.SelectedItem = _elementBasicTab;
                    break;
            }
        }

        private void OnElementTabsLoaded(object sender, RoutedEventArgs e)
        {
            _elementTabs.ShowSingleTab = false;
        }

        /// <summary>
        /// The focus flags follow the routed focus events, and the IsFocused callback turns them
        /// into visual states.
        /// </summary>
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        /// <summary>
        /// Only the drop-down button is fetched as required; the other parts are optional, and the
        /// basic and advanced parts are initialized only when present. If the checks recorded
        /// anything in missingParts, _isLoaded is cleared. Without a template the method then
        /// returns quietly, and in design mode nothing is thrown. Otherwise an
        /// InvalidOperationException lists the recorded text. On success both visual-state groups
        /// are set without transitions before OnAfterApplyTemplate runs.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string missingParts = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            _elementDropDown = GetTemplateChild<C1DropDownButton>(DropDownElementName, true, ref missingParts);
            _elementBasicTab = GetTemplateChild<C1TabItem>(BasicTabElementName, false, ref missingParts);
            _elementAdvancedTab = GetTemplateChild<C1TabItem>(AdvancedTabElementName, false, ref missingParts);
            _elementTabs = GetTemplateChild<C1TabControl>(TabsElementName, false, ref missingParts);
            _elementBasic = GetTemplateChild<C1BasicColorPickerPart>(BasicElementName, false, ref missingParts);
            if (_elementBasic != null)
                InitializeBasicPart();
            _elementAdvanced = GetTemplateChild<C1AdvancedColorPickerPart>(AdvancedElementName, false, ref missingParts);
            if (_elementAdvanced != null)
                InitializeAdvancedPart();

            if (!string.IsNullOrEmpty(missingParts))
            {
                _isLoaded = false;
                if (Template == null)
                    return;
                // For VS Designer support.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1ColorPicker.\nDetails: {0}", missingParts));
            }
            else
            {
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks the child up by name and passes it to the verification helper, which may append to
        /// errors. Returns null when the child is absent or is not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
          where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return (child as T);
        }

        /// <summary>
        /// Same pattern for an entry found by key in root's resource dictionary instead of by
        /// element name.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
          where T : class
        {
            var rootResource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, rootResource, required, ref errors);
            return (rootResource as T);
        }

        /// <summary>
        /// Storyboard shortcut for the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Copies the button's state into IsDropDownOpen, whose callback writes that same value
        /// back to the button. In Both mode, opening the drop-down always selects the basic tab
        /// first.
        /// </summary>
        private void DropDown_IsDropDownOpenChanged(object s, PropertyChangedEventArgs<bool> e)
        {
            IsDropDownOpen = _elementDropDown.IsDropDownOpen;
            if (_elementDropDown.IsDropDownOpen && _elementTabs != null && _elementBasicTab != null && Mode == C1ColorPickerMode.Both)
                _elementTabs.SelectedItem = _elementBasicTab;
        }

        /// <summary>
        /// Moves focus onto the basic part through its own Focus method.
        /// </summary>
        private void ElementBasic_GotFocus(object s, RoutedEventArgs e)
        {
            _elementBasic.Focus();
        }

        /// <summary>
        /// Closes the drop-down on the button itself rather than through IsDropDownOpen, then
        /// returns focus to the picker. Nothing happens when no button was found.
        /// </summary>
        private void Basic_CloseButtonClicked(object s, EventArgs e)
        {
            if (_elementDropDown != null)
            {
                _elementDropDown.IsDropDownOpen = false;
                this.Focus();
            }
        }

        /// <summary>
        /// Moves focus onto the advanced part through its own Focus method.
        /// </summary>
        private void ElementAdvanced_GotFocus(object s, RoutedEventArgs e)
        {
            _elementAdvanced.Focus();
        }

        /// <summary>
        /// Same as the basic part's close handler: closes on the button and refocuses the picker.
        /// </summary>
        private void Advanced_CloseButtonClicked(object s, EventArgs e)
        {
            if (_elementDropDown != null)
            {
                _elementDropDown.IsDropDownOpen = false;
                this.Focus();
            }
        }

        /// <summary>
        /// Clearing the hover flag on disable keeps MouseOver from reappearing when the control is
        /// re-enabled. The optional args parameter lets the method be called without an event.
        /// </summary>
        private void OnControlIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs args = null)
        {
            if (!IsEnabled)
            {
                IsMouseOver = false;
            }
            ChangeVisualStateCommon(true);
        }
    }
}
