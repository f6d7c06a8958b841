using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media;
using C1.WPF.Core;
using C1.DataCollection;
using C1.WPF.TabControl;
using C1.WPF.Input;
using System.ComponentModel;

namespace C1.WPF.ColorPicker
{
    using C1.CodeGeneration;
    using C1.Util.Licensing;
    /// <summary>
    /// Represents the control that enables the end user to select a color.
    /// </summary>
    [C1TemplatePart(Name = "DropDown", Type = typeof(C1DropDownButton))]
    [C1TemplatePart(Name = "BasicTab", Type = typeof(C1TabItem))]
    [C1TemplatePart(Name = "AdvancedTab", Type = typeof(C1TabItem))]
    [C1TemplatePart(Name = "Tabs", Type = typeof(C1TabControl))]
    [C1TemplatePart(Name = "Basic", Type = typeof(C1BasicColorPickerPart))]
    [C1TemplatePart(Name = "Advanced", Type = typeof(C1AdvancedColorPickerPart))]
    [C1TemplatePart(Name = "ValidationDecorator", Type = typeof(C1ValidationDecorator))]
    [TemplatePart(Name = "DropDown", Type = typeof(C1DropDownButton))]
    [TemplatePart(Name = "BasicTab", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "AdvancedTab", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "Tabs", Type = typeof(C1TabControl))]
    [TemplatePart(Name = "Basic", Type = typeof(C1BasicColorPickerPart))]
    [TemplatePart(Name = "Advanced", Type = typeof(C1AdvancedColorPickerPart))]
    [TemplatePart(Name = "ValidationDecorator", Type = typeof(C1ValidationDecorator))]
    [StyleTypedProperty(Property = "ColorContainerStyle", StyleTargetType = typeof(ItemsControl))]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1Border))]
    [C1Control]
    public class C1ColorPicker : C1View, IComponent, IDisposable
    {
        #region Ctors

        IValueConverter _brushConverter;

        [C1DependencyProperty(OnChangedNeedsValues = true, TwoWayBindingByDefault = true)]
        private Color _selectedColor = Colors.Black;
        [C1DependencyProperty]
        private ColorPalette _palette = ColorPalette.GetColorPalette(Office2007ColorTheme.Office);
        [C1DependencyProperty]
        private bool _isDropDownOpen;
        [C1DependencyProperty]
        private DropDownDirection _dropDownDirection = default(DropDownDirection);
        [C1DependencyProperty]
        private UIElement _dropDownHeader;
        [C1DependencyProperty]
        private bool _showRecentColors = true;
        [C1DependencyProperty]
        private C1ColorPickerMode _mode = C1ColorPickerMode.Basic;
        [C1DependencyProperty]
        private Style _colorContainerStyle;
        [C1DependencyProperty]
        private Style _popupStyle;
        [C1DependencyProperty]
        private Brush _selectedBrush = new SolidColorBrush(Colors.Black);
        [C1DependencyProperty]
        private bool _showAlphaChannel = true;
        [C1DependencyProperty]
        private bool _showTransparentColor;
        [C1DependencyProperty]
        private Brush _mouseOverBorderBrush;
        [C1DependencyProperty]
        private Brush _mouseOverBrush;
        [C1DependencyProperty]
        private Brush _pressedBrush;
        [C1DependencyProperty]
        private Brush _focusBrush;
        [C1DependencyProperty]
        private Brush _inputBackground;
        [C1DependencyProperty]
        private Brush _inputForeground;
        [C1DependencyProperty]
        private Style _validationDecoratorStyle;

        /// <summary>
        /// Identifies the <see cref="SelectedColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty;
        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty;
        /// <summary>
        /// Identifies the <see cref="IsDropDownOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty;
        /// <summary>
        /// Identifies the <see cref="DropDownDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownDirectionProperty;
        /// <summary>
        /// Identifies the <see cref="DropDownHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownHeaderProperty;
        /// <summary>
        /// Identifies the <see cref="ShowRecentColors"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRecentColorsProperty;
        /// <summary>
        /// Identifies the <see cref="Mode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ModeProperty;
        /// <summary>
        /// Identifies the <see cref="ColorContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorContainerStyleProperty;
        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty;
        /// <summary>
        /// Identifies the <see cref="SelectedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty;
        /// <summary>
        /// Identifies the <see cref="ShowAlphaChannel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAlphaChannelProperty;
        /// <summary>
        /// Identifies the <see cref="ShowTransparentColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTransparentColorProperty;
        /// <summary>
        /// Identifies the <see cref="MouseOverBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty;
        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty;
        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty;
        /// <summary>
        /// Identifies the <see cref="FocusBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty;
        /// <summary>
        /// Identifies the <see cref="InputBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InputBackgroundProperty;
        /// <summary>
        /// Identifies the <see cref="InputForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InputForegroundProperty;
        /// <summary>
        /// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty;

        /// <summary>
        /// Occurs when the <see cref="SelectedColor"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;

        /// <summary>
        /// Each registration passes the same default as its field initializer. Default values given
        /// in metadata are shared, so every picker that never sets SelectedBrush uses the one black
        /// brush created here.
        /// </summary>
        static C1ColorPicker()
        {
            SelectedColorProperty = DependencyPropertyEx.Register<C1ColorPicker, Color>(
                "SelectedColor", Colors.Black, null, (c, o, n) => c.OnSelectedColorChanged(o, n), null, true);
            PaletteProperty = DependencyPropertyEx.Register<C1ColorPicker, ColorPalette>(
                "Palette", ColorPalette.GetColorPalette(Office2007ColorTheme.Office), null, (c, o, n) => { }, null, false);
            IsDropDownOpenProperty = DependencyPropertyEx.Register<C1ColorPicker, bool>(
                "IsDropDownOpen", false, null, (c, o, n) => c.OnIsDropDownOpenChanged(), null, false);
            DropDownDirectionProperty = DependencyPropertyEx.Register<C1ColorPicker, DropDownDirection>(
                "DropDownDirection", default(DropDownDirection), null, (c, o, n) => { }, null, false);
            DropDownHeaderProperty = DependencyPropertyEx.Register<C1ColorPicker, UIElement>(
                "DropDownHeader", null, null, (c, o, n) => { }, null, false);
            ShowRecentColorsProperty = DependencyPropertyEx.Register<C1ColorPicker, bool>(
                "ShowRecentColors", true, null, (c, o, n) => { }, null, false);
            ModeProperty = DependencyPropertyEx.Register<C1ColorPicker, C1ColorPickerMode>(
                "Mode", C1ColorPickerMode.Basic, null, (c, o, n) => c.OnModeChanged(), null, false);
            ColorContainerStyleProperty = DependencyPropertyEx.Register<C1ColorPicker, Style>(
                "ColorContainerStyle", null, null, (c, o, n) => { }, null, false);
            PopupStyleProperty = DependencyPropertyEx.Register<C1ColorPicker, Style>(
                "PopupStyle", null, null, (c, o, n) => { }, null, false);
            SelectedBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
                "SelectedBrush", new SolidColorBrush(Colors.Black), null, (c, o, n) => c.OnSelectedBrushChanged(), null, false);
            ShowAlphaChannelProperty = DependencyPropertyEx.Register<C1ColorPicker, bool>(
                "ShowAlphaChannel", true, null, (c, o, n) => { }, null, false);
            ShowTransparentColorProperty = DependencyPropertyEx.Register<C1ColorPicker, bool>(
                "ShowTransparentColor", false, null, (c, o, n) => { }, null, false);
            MouseOverBorderBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
                "MouseOverBorderBrush", null, null, (c, o, n) => { }, null, false);
            MouseOverBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
                "MouseOverBrush", null, null, (c, o, n) => { }, null, false);
            PressedBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
                "PressedBrush", null, null, (c, o, n) => { }, null, false);
            FocusBrushProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
                "FocusBrush", null, null, (c, o, n) => { }, null, false);
            InputBackgroundProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
                "InputBackground", null, null, (c, o, n) => { }, null, false);
            InputForegroundProperty = DependencyPropertyEx.Register<C1ColorPicker, Brush>(
                "InputForeground", null, null, (c, o, n) => { }, null, false);
            ValidationDecoratorStyleProperty = DependencyPropertyEx.Register<C1ColorPicker, Style>(
                "ValidationDecoratorStyle", null, null, (c, o, n) => { }, null, false);
            // Makes WPF look up the theme style keyed on C1ColorPicker instead of the base class's
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ColorPicker), new FrameworkPropertyMetadata(typeof(C1ColorPicker)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ColorPicker"/> class.
        /// </summary>
        public C1ColorPicker()
        {
            LicenseHelper.Validate(typeof(C1ColorPicker), this);
            // Must run before anything can change SelectedColor or SelectedBrush, because both
            // change handlers use _brushConverter.
            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set before InitializeUI so that later Mode changes update the tabs at once. Changes
            // made before the template is applied are picked up by the UpdateTabs call inside
            // InitializeUI.
            IsUIInitialized = true;

            // Parts are fetched with "as", so a missing or wrongly typed part becomes null.
            this._elementDropDown = base.GetTemplateChild("DropDown") as C1.WPF.Input.C1DropDownButton;
            this._elementBasicTab = base.GetTemplateChild("BasicTab") as C1.WPF.TabControl.C1TabItem;
            this._elementAdvancedTab = base.GetTemplateChild("AdvancedTab") as C1.WPF.TabControl.C1TabItem;
            this._elementTabs = base.GetTemplateChild("Tabs") as C1.WPF.TabControl.C1TabControl;
            this._elementBasic = base.GetTemplateChild("Basic") as C1BasicColorPickerPart;
            this._elementAdvanced = base.GetTemplateChild("Advanced") as C1AdvancedColorPickerPart;
            this._elementValidationDecorator = base.GetTemplateChild("ValidationDecorator") as C1.WPF.Input.C1ValidationDecorator;

            InitializeUI();
        }
        #endregion Ctors

        #region Methods

        /// <summary>
        /// Invoked when the value of the IsKeyboardFocusWithin property changes on
        /// this element. In simplest terms, the change means either that focus moved
        /// into this element or one of its child elements from outside, or the
        /// focus moved from inside this element or one of its descendants to
        /// an element outside of this element.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            EnhancedValidationVisualStateManager.UpdateVisualStates(this);
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.UIElement.GotFocus"/> routed event
        /// reaches an element in its route that is derived from this class.
        /// </summary>
        protected override void OnGotFocus(System.Windows.RoutedEventArgs e)
        {
            // Forwards focus to the drop-down button, so that F4 and Escape reach Handle_KeyDown.
            _elementDropDown?.Focus();
        }

        /// <summary>
        /// Invoked before <see cref="E:System.Windows.UIElement.KeyDown"/> processed by <see cref="T:System.Windows.Input.InputManager"/>, when this element has focus.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The drop-down button is no tab stop and has its tab navigation turned off, so Tab is
            // moved on from here. Shift+Tab goes back. Nothing is done when this control's own tab
            // navigation is None.
            base.OnKeyDown(e);
            if(!e.Handled && e.Key == Key.Tab)
            {
                if(System.Windows.Input.KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.None)
                {
                    if (KeyboardEx.IsShiftPressed(e))
                        e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    else
                        e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        private void Handle_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 is left unhandled so it can still close the window.
            if (e.Key == Key.F4 && !KeyboardEx.IsAltPressed(e))
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;
                // Only closing moves focus back. Opening leaves focus to the part's Loaded
                // handler.
                if (!IsDropDownOpen)
                {
                    // eat out mouse hover when popup closes
                    this.Focus();
                }
            }
            // Escape is handled only while the drop-down is open, so otherwise it keeps bubbling
            // to parents.
            if (e.Key == Key.Escape && IsDropDownOpen)
            {
                IsDropDownOpen = false;
                e.Handled = true;
                // eat out mouse hover when popup closes
                this.Focus();
            }
        }

        /// <summary>
        /// Shows the tabs that Mode asks for. Nothing happens until all three tab parts exist. The
        /// Basic tab is always inserted at index 0 so it stays first, and the Contains checks keep
        /// a tab from being added twice.
        /// </summary>
        private void UpdateTabs()
        {
            if (this._elementTabs != null && this._elementBasicTab != null && this._elementAdvancedTab != null)
            {
                switch (Mode)
                {
                    case C1ColorPickerMode.Basic:
                        if (!this._elementTabs.Items.Contains(this._elementBasicTab)) this._elementTabs.Items.Insert(0, this._elementBasicTab);
                        this._elementTabs.Items.Remove(this._elementAdvancedTab);
                        break;
                    case C1ColorPickerMode.Advanced:
                        this._elementTabs.Items.Remove(this._elementBasicTab);
                        if (!this._elementTabs.Items.Contains(this._elementAdvancedTab)) this._elementTabs.Items.Add(this._elementAdvancedTab);
                        break;
                    // Any Mode other than Basic or Advanced shows both tabs.
                    default:
                        if (!this._elementTabs.Items.Contains(this._elementBasicTab)) this._elementTabs.Items.Insert(0, this._elementBasicTab);
                        if (!this._elementTabs.Items.Contains(this._elementAdvancedTab)) this._elementTabs.Items.Add(this._elementAdvancedTab);
                        break;
                }
            }
        }
        #endregion Methods

        #region Model

        /// <summary>
        /// Gets or sets a value indicating whether the instance of <see cref="C1ColorPicker"/> is in the initialized state.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Gets or sets selected color for the <see cref="C1ColorPicker"/>.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Converting the color gives a new brush on every call, so this comparison is by reference
        /// and nearly always passes. The round trip ends in OnSelectedBrushChanged, where the color
        /// read back from the brush equals SelectedColor, so no second change is made.
        /// </summary>
        private void OnSelectedColorChanged(Color oldValue, Color newValue)
        {
            // Conversion failures are swallowed so that SelectedColorChanged is still raised
            // below.
            try
            {
                var brush = _brushConverter.Convert(this.SelectedColor, typeof(Brush), null, System.Globalization.CultureInfo.InvariantCulture) as Brush;
                if (SelectedBrush != brush)
                {
                    SelectedBrush = brush;
                }
            }
            catch
            {
            }
            // Raised after SelectedBrush has been updated, so handlers see both values in step.
            SelectedColorChanged?.Invoke(this, new PropertyChangedEventArgs<Color>() { OldValue = oldValue, NewValue = newValue });
        }

        /// <summary>
        /// Gets or sets the palette of colors offered in the basic color picker.
        /// </summary>
        public ColorPalette Palette
        {
            get { return (ColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the drop-down portion is open or closed.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Pushes the value to the button. The button's IsDropDownOpenChanged handler writes it
        /// back, and setting a dependency property to the value it already holds raises no change,
        /// so the two do not loop. Before the template is applied, the value is kept and copied
        /// over in InitializeUI.
        /// </summary>
        private void OnIsDropDownOpenChanged()
        {
            if (this._elementDropDown != null)
            {
                this._elementDropDown.IsDropDownOpen = this.IsDropDownOpen;
            }
        }

        /// <summary>
        /// Gets or sets the direction in which the drop-down portion expands.
        /// </summary>
        public DropDownDirection DropDownDirection
        {
            get { return (DropDownDirection)GetValue(DropDownDirectionProperty); }
            set { SetValue(DropDownDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom header to be displayed in the drop-down portion.
        /// </summary>
        public UIElement DropDownHeader
        {
            get { return (UIElement)GetValue(DropDownHeaderProperty); }
            set { SetValue(DropDownHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the recent colors are shown in the color picker.
        /// </summary>
        public bool ShowRecentColors
        {
            get { return (bool)GetValue(ShowRecentColorsProperty); }
            set { SetValue(ShowRecentColorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets which color selection tabs the <see cref="C1ColorPicker"/> shows.
        /// </summary>
        public C1ColorPickerMode Mode
        {
            get { return (C1ColorPickerMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Before the template is applied there are no tabs, so the change is applied later from
        /// InitializeUI.
        /// </summary>
        private void OnModeChanged()
        {
            if (this.IsUIInitialized)
            {
                UpdateTabs();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> applied to an instance of <see cref="ItemsControl"/>.
        /// </summary>
        public Style ColorContainerStyle
        {
            get { return (Style)GetValue(ColorContainerStyleProperty); }
            set { SetValue(ColorContainerStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is used when rendering the popup.
        /// </summary>
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that corresponds to the selected color.
        /// </summary>
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        /// <summary>
        /// Reads a color back out of the new brush and copies it into SelectedColor. Only a
        /// SolidColorBrush, or a GradientBrush with at least one stop, gives a color. Null, other
        /// brush types and a gradient with no stops give no color, so SelectedColor keeps its
        /// value. Take a gradient whose first stop differs from SelectedColor: the color change
        /// that follows sets SelectedBrush to a SolidColorBrush of that stop's color.
        /// </summary>
        private void OnSelectedBrushChanged()
        {
            try
            {
                var color = _brushConverter.Convert(this.SelectedBrush, typeof(Color), null, System.Globalization.CultureInfo.InvariantCulture) as Color?;
                // The inequality check stops the color and brush setters from calling each other
                // without end.
                if (color != null && SelectedColor != color)
                {
                    SelectedColor = color.Value;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the color picker allows to select alpha channel.
        /// </summary>
        public bool ShowAlphaChannel
        {
            get { return (bool)GetValue(ShowAlphaChannelProperty); }
            set { SetValue(ShowAlphaChannelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the color picker allows to select transparency.
        /// </summary>
        public bool ShowTransparentColor
        {
            get { return (bool)GetValue(ShowTransparentColorProperty); }
            set { SetValue(ShowTransparentColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mouse over border brush.
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mouse over brush.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed brush.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the focus brush.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the input background brush.
        /// </summary>
        public Brush InputBackground
        {
            get { return (Brush)GetValue(InputBackgroundProperty); }
            set { SetValue(InputBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the input foreground brush.
        /// </summary>
        public Brush InputForeground
        {
            get { return (Brush)GetValue(InputForegroundProperty); }
            set { SetValue(InputForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style that is used when rendering the validation decorator.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        #endregion Model

        #region UI Initialization

        /// <summary>
        /// Gets or sets a reference to the control that represents part DropDown.
        /// </summary>
        private C1.WPF.Input.C1DropDownButton _elementDropDown;
               /// <summary>
        /// Gets or sets a reference to the control that represents part BasicTab.
        /// </summary>
        private C1.WPF.TabControl.C1TabItem _elementBasicTab;
               /// <summary>
        /// Gets or sets a reference to the control that represents part AdvancedTab.
        /// </summary>
        private C1.WPF.TabControl.C1TabItem _elementAdvancedTab;
               /// <summary>
        /// Gets or sets a reference to the control that represents part Tabs.
        /// </summary>
        private C1.WPF.TabControl.C1TabControl _elementTabs;
               /// <summary>
        /// Gets or sets a reference to the control that represents part Basic.
        /// </summary>
        private C1BasicColorPickerPart _elementBasic;
               /// <summary>
        /// Gets or sets a reference to the control that represents part Advanced.
        /// </summary>
        private C1AdvancedColorPickerPart _elementAdvanced;
               /// <summary>
        /// Gets or sets a reference to the control that represents part ValidationDecorator.
        /// </summary>
        private C1.WPF.Input.C1ValidationDecorator _elementValidationDecorator;
        #region IDisposable Members

        /// <summary>
        /// Gets the value indicating whether the object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite"/> associated with the object. 
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when this object has been disposed.
        /// </summary>
        public new event EventHandler Disposed;

        /// <summary>
        /// Releases all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            // Clearing the flag stops later Mode changes from touching the tab parts.
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }

            base.Dispose();
            // Raised after base.Dispose has run.
            if (Disposed != null) Disposed(this, new EventArgs());
        }

        #endregion IDisposable Members

        /// <summary>
        /// Built in the constructor so that the converter exists before any property change
        /// callback runs. The target type argument is ignored: the input type alone picks the
        /// result.
        /// </summary>
        private void InitializeModel()
        {
            _brushConverter = DelegateConverter.Create(delegate (object value, Type type, object parameters, System.Globalization.CultureInfo culture)
            {
                if (value is Color)
                {
                    return new SolidColorBrush((Color)value);
                }
                else if (value is SolidColorBrush)
                {
                    return (value as SolidColorBrush).Color;
                }
                else if (value is GradientBrush)
                {
                    var brush = value as GradientBrush;
                    if (brush.GradientStops.Count > 0)
                        return brush.GradientStops[0].Color;
                }
                // Any other input is returned as is, so the callers' "as" casts turn it into null
                // and nothing is changed.
                return value;
            });
        }

        private void InitializeUI()
        {
            if (this._elementDropDown != null)
            {
                // The button takes no Tab focus and has no inner tab navigation, so Tab is handled
                // in OnKeyDown of this control.
                _elementDropDown.IsTabStop = false;
                System.Windows.Input.KeyboardNavigation.SetTabNavigation(_elementDropDown, KeyboardNavigationMode.None);
                _elementDropDown.KeyDown += Handle_KeyDown;

                // IsDropDownOpen may have been set before the template existed, so the button is
                // brought in line first.
                _elementDropDown.IsDropDownOpen = IsDropDownOpen;
                _elementDropDown.IsDropDownOpenChanged += (s, e) =>
                {
                    // Keeps IsDropDownOpen in step when the button opens or closes itself, for
                    // example by mouse or through ColorPicked.
                    IsDropDownOpen = _elementDropDown.IsDropDownOpen;
                    if (_elementDropDown.IsDropDownOpen)
                    {
                        if (this._elementTabs != null)
                        {
                            // Every opening starts on the first tab. After UpdateTabs that is
                            // Basic in Basic mode and when both tabs are shown, and Advanced in
                            // Advanced mode.
                            _elementTabs.SelectedIndex = 0;
                        }
                    }
                };
            }
            // Keys pressed while focus is inside a part also reach Handle_KeyDown, so F4 and
            // Escape work from within the drop-down.
            if (this._elementBasic != null) this._elementBasic.KeyDown += Handle_KeyDown;
            if (this._elementAdvanced != null) this._elementAdvanced.KeyDown += Handle_KeyDown;
            if (this._elementTabs != null)
            {
                this._elementTabs.ShowSingleTab = false;
            }

            // Applies the Mode that was set before the template existed.
            UpdateTabs();

            if (this._elementBasic != null)
            {
            // Moves focus into the part once it has loaded, so keyboard input goes to the
            // drop-down content.
            _elementBasic.Loaded += (s, e) => { _elementBasic.Focus(); };
            // Two-way, so a color chosen in the part becomes SelectedColor and updates
            // SelectedBrush and raises SelectedColorChanged.
            _elementBasic.SetBinding(C1BasicColorPickerPart.SelectedColorProperty, BindingEx.From(new Binding() { Mode = BindingMode.TwoWay }, this, x => x.SelectedColor, null));
            _elementBasic.ColorPicked += (s, e) =>
            {
                if (this._elementDropDown != null)
                {
                    // Closes through the button. Its IsDropDownOpenChanged handler then updates
                    // IsDropDownOpen, and focusing the picker moves focus back to the button
                    // through OnGotFocus.
                    this._elementDropDown.IsDropDownOpen = false;
                    this.Focus();
                }
            };
            _elementBasic.SetBinding(C1BasicColorPickerPart.PaletteProperty, BindingEx.From<C1ColorPicker>(new Binding(), this, x => x.Palette, null));
            _elementBasic.SetBinding(C1BasicColorPickerPart.ShowRecentColorsProperty, BindingEx.From<C1ColorPicker>(new Binding(), this, x => x.ShowRecentColors, null));
            _elementBasic.SetBinding(C1BasicColorPickerPart.ShowTransparentColorProperty, BindingEx.From<C1ColorPicker>(new Binding(), this, x => x.ShowTransparentColor, null));
            }

            if (this._elementAdvanced != null)
            {
            _elementAdvanced.Loaded += (s, e) => { _elementAdvanced.Focus(); };
            // Same two-way link as for the basic part, so both parts always show the same
            // SelectedColor.
            _elementAdvanced.SetBinding(C1AdvancedColorPickerPart.SelectedColorProperty, BindingEx.From(new Binding() { Mode = BindingMode.TwoWay }, this, x => x.SelectedColor, null));
            _elementAdvanced.ColorPicked += (s,e) =>
            {
                if (this._elementDropDown != null)
                {
                    this._elementDropDown.IsDropDownOpen = false;
                    this.Focus();
                }
            };
            _elementAdvanced.SetBinding(C1AdvancedColorPickerPart.ShowAlphaChannelProperty, BindingEx.From<C1ColorPicker>(new Binding(), this, x => x.ShowAlphaChannel, null));
            }
            // Passes the picker's own CornerRadius and BorderThickness down to the validation
            // decorator, so its outline matches the control.
            this._elementValidationDecorator?.SetBinding(C1.WPF.Core.C1View.CornerRadiusProperty, this, "CornerRadius", BindingMode.Default, null, false);
            this._elementValidationDecorator?.SetBinding(Control.BorderThicknessProperty, this, "BorderThickness", BindingMode.Default, null, false);
        }

        #endregion UI Initialization
    }
}
