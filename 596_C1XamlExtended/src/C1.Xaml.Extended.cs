/*
 * Implements a color picker control whose template supplies a drop-down button, a tab control with
 * basic and advanced tabs, and basic and advanced picker parts. OnApplyTemplate looks those parts
 * up by name, after which property-changed callbacks push state into them: IsDropDownOpen opens or
 * closes the drop-down, and Mode adds, removes and selects tabs. SelectedColor and SelectedBrush
 * are kept in step through a shared converter, each change callback writing the other property.
 * Pointer, focus and enabled events feed IsMouseOver and IsFocused, whose callbacks choose the
 * CommonStates and FocusStates visual states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
namespace C1.Xaml.Extended
{
	[TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	[TemplatePart(Name = "DropDown", Type = typeof(C1DropDownButton))]
	[TemplatePart(Name = "BasicTab", Type = typeof(C1TabItem))]
	[TemplatePart(Name = "AdvancedTab", Type = typeof(C1TabItem))]
	[TemplatePart(Name = "Tabs", Type = typeof(C1TabControl))]
	[TemplatePart(Name = "Basic", Type = typeof(C1BasicColorPickerPart))]
	[TemplatePart(Name = "Advanced", Type = typeof(C1AdvancedColorPickerPart))]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
	public partial class C1ColorPicker : Control
	{
		/// <summary>
		/// Template part names matching the TemplatePart attributes above; OnApplyTemplate looks
		/// the parts up with the same strings written as literals, so a rename must change both
		/// places.
		/// </summary>
		internal const string DropDownElementName = "DropDown";

		internal const string BasicTabElementName = "BasicTab";

		internal const string AdvancedTabElementName = "AdvancedTab";

		internal const string TabsElementName = "Tabs";

		internal const string BasicElementName = "Basic";

		internal const string AdvancedElementName = "Advanced";

		/// <summary>
		/// Two-way color/brush converter built in SetCustomDefaultValues. OnSelectedColorChanged
		/// and OnSelectedBrushChanged dereference it; if it is still null, the exception is
		/// swallowed by their catch blocks and the two properties silently stop syncing.
		/// </summary>
		private IValueConverter _brushConverter;

		/// <summary>
		/// Automation peer cached by OnCreateAutomationPeer after the first successful creation.
		/// </summary>
		private AutomationPeer _peer;

		/// <summary>
		/// True after a successful OnApplyTemplate and reset by a failed one; OnModeChanged checks
		/// it because the tab parts are only looked up in OnApplyTemplate.
		/// </summary>
		internal bool _isLoaded;

		/// <summary>
		/// Template parts filled by OnApplyTemplate; each is null when the template lacks the part
		/// or it has another type, so most code using them checks for null first.
		/// </summary>
		internal C1DropDownButton _elementDropDown;

		internal C1TabItem _elementBasicTab;

		internal C1TabItem _elementAdvancedTab;

		internal C1TabControl _elementTabs;

		internal C1BasicColorPickerPart _elementBasic;

		internal C1AdvancedColorPickerPart _elementAdvanced;

		/// <summary>
		/// Gates for the SelectedColorChanged, IsDropDownOpenChanged and IsMouseOverChanged events:
		/// subscribers are notified only when the matching flag is true, and they start false.
		/// </summary>
		private bool _throwSelectedColorChanged;

		private bool _throwIsDropDownOpenChanged;

		private bool _throwIsMouseOverChanged;

		private void SetCustomDefaultValues()
		{
			// Chooses the conversion from the runtime type of value and ignores the requested
			// target type: a Color becomes a new SolidColorBrush, a SolidColorBrush yields its
			// Color, a GradientBrush with stops yields its first stop's color, and anything else,
			// including null or a gradient with no stops, is returned unchanged.
			_brushConverter = CustomConverter.Create((value, type, parameters, culture) =>
			{
				if (value is Color)
				{
					return new SolidColorBrush((Color)value);
				}
				if (value is SolidColorBrush)
				{
					return ((SolidColorBrush)value).Color;
				}
				GradientBrush gradientBrush = value as GradientBrush;
				if (gradientBrush != null && gradientBrush.GradientStops.Count > 0)
				{
					return gradientBrush.GradientStops[0].Color;
				}
				return value;
			});
		}

		/// <summary>
		/// Leaving is ignored when the event's original source has this picker among the ancestors
		/// returned by GetAllParents, so IsMouseOver is cleared only for sources outside the
		/// picker's tree.
		/// </summary>
		private void C1ColorPicker_PointerExited(object sender, PointerRoutedEventArgs e)
		{
			if (!((e as RoutedEventArgs).OriginalSource as FrameworkElement).GetAllParents().Contains(this))
			{
				IsMouseOver = false;
			}
		}

		/// <summary>
		/// Sets IsMouseOver only on a false-to-true change; the property callback then raises
		/// IsMouseOverChanged when its flag allows and updates the common visual state.
		/// </summary>
		private void C1ColorPicker_PointerEntered(object sender, PointerRoutedEventArgs e)
		{
			if (!IsMouseOver)
			{
				IsMouseOver = true;
			}
		}

		/// <summary>
		/// Asks AutomationPeerFactory for a peer and caches it; while the factory returns null the
		/// base peer is returned and the factory is asked again on the next call.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			if (_peer == null)
			{
				_peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1ColorPicker));
			}
			if (_peer == null)
			{
				return base.OnCreateAutomationPeer();
			}
			return _peer;
		}

		/// <summary>
		/// Pushes the new IsDropDownOpen value to the drop-down button; before the template is
		/// applied the button is null and the value only waits in the property.
		/// </summary>
		private void OnIsDropDownOpenChanged(bool old)
		{
			if (_elementDropDown != null)
			{
				_elementDropDown.IsDropDownOpen = IsDropDownOpen;
			}
		}

		/// <summary>
		/// Ignored before the template is applied, since UpdateTabs needs the tab parts.
		/// </summary>
		private void OnModeChanged(C1ColorPickerMode oldValue)
		{
			if (_isLoaded)
			{
				UpdateTabs();
			}
		}

		/// <summary>
		/// Escape closes the drop-down through IsDropDownOpen, whose callback forwards the change
		/// to the button, marks the key handled so it is not routed further, and moves focus back
		/// to the picker. When the template has no drop-down, Escape stays unhandled.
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
		/// Builds a brush for the new color and stores it in SelectedBrush. Example: SelectedColor
		/// set to Red creates a SolidColorBrush of Red; the comparison is by reference, so the new
		/// brush is assigned, and OnSelectedBrushChanged then reads Red back, finds it equal to
		/// SelectedColor and stops, which ends the round trip. Exceptions from the conversion are
		/// swallowed and leave SelectedBrush as it was.
		/// </summary>
		private void OnSelectedColorChanged(Color oldValue)
		{
			try
			{
				Windows.UI.Xaml.Media.Brush brush = _brushConverter.Convert(SelectedColor, typeof(Windows.UI.Xaml.Media.Brush), null, string.Empty) as Windows.UI.Xaml.Media.Brush;
				if (SelectedBrush != brush)
				{
					SelectedBrush = brush;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads a color out of the new brush and stores it in SelectedColor when it differs. A
		/// null result leaves the color alone. A brush of another kind comes back unchanged from
		/// the converter, so the cast to Color? throws and the empty catch leaves SelectedColor as
		/// it was. Example: a gradient whose first stop is Blue sets SelectedColor to Blue, whose
		/// callback then replaces SelectedBrush with a SolidColorBrush of Blue.
		/// </summary>
		private void OnSelectedBrushChanged(Windows.UI.Xaml.Media.Brush oldValue)
		{
			try
			{
				Color? color = (Color?)_brushConverter.Convert(SelectedBrush, typeof(Color), null, string.Empty);
				if (color.HasValue && (Color?)SelectedColor != color)
				{
					SelectedColor = color.Value;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Makes the tab control's items match Mode: Basic keeps only the basic tab, Advanced only
		/// the advanced tab, and any other value keeps both. The basic tab is selected when
		/// present, otherwise the advanced one. Does nothing unless all three tab parts were found.
		/// </summary>
		private void UpdateTabs()
		{
			if (_elementTabs != null && _elementBasicTab != null && _elementAdvancedTab != null)
			{
				switch (Mode)
				{
				case C1ColorPickerMode.Basic:
					if (!_elementTabs.Items.Contains(_elementBasicTab))
					{
						// Inserted at index 0 so the basic tab stays ahead of the advanced tab
						// when both are present.
						_elementTabs.Items.Insert(0, _elementBasicTab);
					}
					_elementTabs.Items.Remove(_elementAdvancedTab);
					_elementTabs.SelectedItem = _elementBasicTab;
					break;
				case C1ColorPickerMode.Advanced:
					_elementTabs.Items.Remove(_elementBasicTab);
					if (!_elementTabs.Items.Contains(_elementAdvancedTab))
					{
						_elementTabs.Items.Add(_elementAdvancedTab);
					}
					_elementTabs.SelectedItem = _elementAdvancedTab;
					break;
				default:
					if (!_elementTabs.Items.Contains(_elementBasicTab))
					{
						_elementTabs.Items.Insert(0, _elementBasicTab);
					}
					if (!_elementTabs.Items.Contains(_elementAdvancedTab))
					{
						_elementTabs.Items.Add(_elementAdvancedTab);
					}
					_elementTabs.SelectedItem = _elementBasicTab;
					break;
				}
			}
		}

		/// <summary>
		/// Sets ShowSingleTab to false once the tab control has loaded; it uses _elementTabs rather
		/// than sender, so it relies on that field already holding the tab control.
		/// </summary>
		private void OnElementTabsLoaded(object sender, RoutedEventArgs e)
		{
			_elementTabs.ShowSingleTab = false;
		}

		/// <summary>
		/// The calls run in order and the last state applied wins. Enabled and hovered, or enabled
		/// with ForceMouseOver: MouseOver. Enabled, not hovered and not forced: MouseOver then
		/// Normal, ending in Normal. Disabled: Disabled, whatever the hover flags.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (base.IsEnabled)
			{
				VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
			}
			if (!base.IsEnabled)
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}
			if (base.IsEnabled && !IsMouseOver && !ForceMouseOver)
			{
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}
		}

		/// <summary>
		/// Maps IsFocused to exactly one of the Focused or Unfocused states.
		/// </summary>
		protected void ChangeVisualStateFocus(bool useTransitions)
		{
			if (IsFocused)
			{
				VisualStateHelper.GoToState(this, "Focused", useTransitions);
			}
			if (!IsFocused)
			{
				VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
			}
		}

		public Color SelectedColor
		{
			get
			{
				return (Color)GetValue(SelectedColorProperty);
			}
			set
			{
				SetValue(SelectedColorProperty, value);
			}
		}

		/// <summary>
		/// Raised after SelectedBrush has been brought in step, and only when
		/// _throwSelectedColorChanged is true.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Color>> SelectedColorChanged;

		/// <summary>
		/// Callback for SelectedColorProperty. It syncs SelectedBrush first, so handlers of
		/// SelectedColorChanged see both properties updated.
		/// </summary>
		private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ColorPicker c1ColorPicker = d as C1ColorPicker;
			Color oldValue = (Color)e.OldValue;
			c1ColorPicker.OnSelectedColorChanged(oldValue);
			if (c1ColorPicker.SelectedColorChanged != null && c1ColorPicker._throwSelectedColorChanged)
			{
				c1ColorPicker.SelectedColorChanged(c1ColorPicker, new PropertyChangedEventArgs<Color>
				{
					OldValue = (Color)e.OldValue,
					NewValue = (Color)e.NewValue
				});
			}
		}

		public ColorPalette Palette
		{
			get
			{
				return (ColorPalette)GetValue(PaletteProperty);
			}
			set
			{
				SetValue(PaletteProperty, value);
			}
		}

		public bool IsDropDownOpen
		{
			get
			{
				return (bool)GetValue(IsDropDownOpenProperty);
			}
			set
			{
				SetValue(IsDropDownOpenProperty, value);
			}
		}

		public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;

		/// <summary>
		/// Mirrors the value to the drop-down button before raising IsDropDownOpenChanged, which
		/// also needs _throwIsDropDownOpenChanged to be true.
		/// </summary>
		private static void OnIsDropDownOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ColorPicker c1ColorPicker = d as C1ColorPicker;
			bool oldValue = (bool)e.OldValue;
			c1ColorPicker.OnIsDropDownOpenChanged(oldValue);
			if (c1ColorPicker.IsDropDownOpenChanged != null && c1ColorPicker._throwIsDropDownOpenChanged)
			{
				c1ColorPicker.IsDropDownOpenChanged(c1ColorPicker, new PropertyChangedEventArgs<bool>
				{
					OldValue = (bool)e.OldValue,
					NewValue = (bool)e.NewValue
				});
			}
		}

		public DropDownDirection DropDownDirection
		{
			get
			{
				return (DropDownDirection)GetValue(DropDownDirectionProperty);
			}
			set
			{
				SetValue(DropDownDirectionProperty, value);
			}
		}

		public UIElement DropDownHeader
		{
			get
			{
				return (UIElement)GetValue(DropDownHeaderProperty);
			}
			set
			{
				SetValue(DropDownHeaderProperty, value);
			}
		}

		public bool ShowRecentColors
		{
			get
			{
				return (bool)GetValue(ShowRecentColorsProperty);
			}
			set
			{
				SetValue(ShowRecentColorsProperty, value);
			}
		}

		public C1ColorPickerMode Mode
		{
			get
			{
				return (C1ColorPickerMode)GetValue(ModeProperty);
			}
			set
			{
				SetValue(ModeProperty, value);
			}
		}

		/// <summary>
		/// Mode changes reach the tabs only after the template is applied.
		/// </summary>
		private static void OnModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ColorPicker c1ColorPicker = d as C1ColorPicker;
			C1ColorPickerMode oldValue = (C1ColorPickerMode)e.OldValue;
			c1ColorPicker.OnModeChanged(oldValue);
		}

		public Style ColorContainerStyle
		{
			get
			{
				return (Style)GetValue(ColorContainerStyleProperty);
			}
			set
			{
				SetValue(ColorContainerStyleProperty, value);
			}
		}

		/// <summary>
		/// Kept in step with SelectedColor; setting a solid brush also sets SelectedColor to its
		/// color.
		/// </summary>
		public Brush SelectedBrush
		{
			get
			{
				return (Brush)GetValue(SelectedBrushProperty);
			}
			set
			{
				SetValue(SelectedBrushProperty, value);
			}
		}

		/// <summary>
		/// No event is raised here for brush changes; any color change it causes goes through
		/// SelectedColorChanged instead.
		/// </summary>
		private static void OnSelectedBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ColorPicker c1ColorPicker = d as C1ColorPicker;
			Brush oldValue = (Brush)e.OldValue;
			c1ColorPicker.OnSelectedBrushChanged(oldValue);
		}

		public bool ShowAlphaChannel
		{
			get
			{
				return (bool)GetValue(ShowAlphaChannelProperty);
			}
			set
			{
				SetValue(ShowAlphaChannelProperty, value);
			}
		}

		public bool ShowTransparentColor
		{
			get
			{
				return (bool)GetValue(ShowTransparentColorProperty);
			}
			set
			{
				SetValue(ShowTransparentColorProperty, value);
			}
		}

		public CornerRadius CornerRadius
		{
			get
			{
				return (CornerRadius)GetValue(CornerRadiusProperty);
			}
			set
			{
				SetValue(CornerRadiusProperty, value);
			}
		}

		/// <summary>
		/// Set by the pointer handlers and cleared in OnIsEnabledChanged when the control is
		/// disabled; outside code can only read it.
		/// </summary>
		public bool IsMouseOver
		{
			get
			{
				return (bool)GetValue(IsMouseOverProperty);
			}
			internal set
			{
				SetValue(IsMouseOverProperty, value);
			}
		}

		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		/// <summary>
		/// Raises IsMouseOverChanged, when its flag allows, before recomputing the common visual
		/// state.
		/// </summary>
		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ColorPicker c1ColorPicker = d as C1ColorPicker;
			if (c1ColorPicker.IsMouseOverChanged != null && c1ColorPicker._throwIsMouseOverChanged)
			{
				c1ColorPicker.IsMouseOverChanged(c1ColorPicker, new PropertyChangedEventArgs<bool>
				{
					OldValue = (bool)e.OldValue,
					NewValue = (bool)e.NewValue
				});
			}
			c1ColorPicker.ChangeVisualStateCommon(useTransitions: true);
		}

		/// <summary>
		/// Keeps the MouseOver state even when the pointer is not over the control; see
		/// ChangeVisualStateCommon.
		/// </summary>
		internal bool ForceMouseOver
		{
			get
			{
				return (bool)GetValue(ForceMouseOverProperty);
			}
			set
			{
				SetValue(ForceMouseOverProperty, value);
			}
		}

		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ColorPicker c1ColorPicker = d as C1ColorPicker;
			c1ColorPicker.ChangeVisualStateCommon(useTransitions: true);
		}

		/// <summary>
		/// Set to true on GotFocus and false on LostFocus; each change picks the Focused or
		/// Unfocused state.
		/// </summary>
		public bool IsFocused
		{
			get
			{
				return (bool)GetValue(IsFocusedProperty);
			}
			internal set
			{
				SetValue(IsFocusedProperty, value);
			}
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ColorPicker c1ColorPicker = d as C1ColorPicker;
			c1ColorPicker.ChangeVisualStateFocus(useTransitions: true);
		}

		public Style ValidationDecoratorStyle
		{
			get
			{
				return (Style)GetValue(ValidationDecoratorStyleProperty);
			}
			set
			{
				SetValue(ValidationDecoratorStyleProperty, value);
			}
		}

		public Brush MouseOverBrush
		{
			get
			{
				return (Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}

		public Brush PressedBrush
		{
			get
			{
				return (Brush)GetValue(PressedBrushProperty);
			}
			set
			{
				SetValue(PressedBrushProperty, value);
			}
		}

		public Brush FocusBrush
		{
			get
			{
				return (Brush)GetValue(FocusBrushProperty);
			}
			set
			{
				SetValue(FocusBrushProperty, value);
			}
		}

		public Brush InputBackground
		{
			get
			{
				return (Brush)GetValue(InputBackgroundProperty);
			}
			set
			{
				SetValue(InputBackgroundProperty, value);
			}
		}

		public Brush InputForeground
		{
			get
			{
				return (Brush)GetValue(InputForegroundProperty);
			}
			set
			{
				SetValue(InputForegroundProperty, value);
			}
		}

		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}

		/// <summary>
		/// Collects template parts; only the drop-down is marked required, and
		/// ApplyTemplateHelper.VerifyTemplateChild may append messages to errors for each lookup.
		/// The basic and advanced parts are initialized as soon as each is found, before errors is
		/// checked. On success the visual states are set without transitions and
		/// OnAfterApplyTemplate runs. On failure _isLoaded is reset and an
		/// InvalidOperationException listing the errors is thrown, except when there is no template
		/// or the control is in design mode.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();
			// Set before the lookups and reset below if any error was recorded.
			_isLoaded = true;
			_elementDropDown = GetTemplateChild<C1DropDownButton>("DropDown", required: true, ref errors);
			_elementBasicTab = GetTemplateChild<C1TabItem>("BasicTab", required: false, ref errors);
			_elementAdvancedTab = GetTemplateChild<C1TabItem>("AdvancedTab", required: false, ref errors);
			_elementTabs = GetTemplateChild<C1TabControl>("Tabs", required: false, ref errors);
			_elementBasic = GetTemplateChild<C1BasicColorPickerPart>("Basic", required: false, ref errors);
			if (_elementBasic != null)
			{
				InitializeBasicPart();
			}
			_elementAdvanced = GetTemplateChild<C1AdvancedColorPickerPart>("Advanced", required: false, ref errors);
			if (_elementAdvanced != null)
			{
				InitializeAdvancedPart();
			}
			if (string.IsNullOrEmpty(errors))
			{
				ChangeVisualStateCommon(useTransitions: false);
				ChangeVisualStateFocus(useTransitions: false);
				OnAfterApplyTemplate();
				return;
			}
			_isLoaded = false;
			if (!(base.Template == null) && !PlatformIndependent.IsInDesignMode(this))
			{
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ColorPicker.\nDetails: {0}", new object[1] { errors }));
			}
		}

		/// <summary>
		/// Returns the named template child as T, or null when it is absent or of another type; the
		/// verification helper is told whether the part is required so it can add to errors.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Same lookup, for an entry of root's resource dictionary by key instead of a template
		/// child.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		/// <summary>
		/// Storyboard shorthand for the generic resource lookup.
		/// </summary>
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		/// <summary>
		/// Handler for the button's own open/close changes. Copying the state into IsDropDownOpen
		/// triggers OnIsDropDownOpenChanged, which writes the same value back to the button. In
		/// Both mode each opening reselects the basic tab, so the drop-down opens on it whatever
		/// tab was last shown.
		/// </summary>
		private void OnDropDownIsDropDownOpenChanged(object s, PropertyChangedEventArgs<bool> e)
		{
			IsDropDownOpen = _elementDropDown.IsDropDownOpen;
			if (_elementDropDown.IsDropDownOpen && _elementTabs != null && _elementBasicTab != null && Mode == C1ColorPickerMode.Both)
			{
				_elementTabs.SelectedItem = _elementBasicTab;
			}
		}

		/// <summary>
		/// Moves focus into the basic part; it reads _elementBasic directly, so it relies on that
		/// part having been found.
		/// </summary>
		private void FocusBasicPart(object s, RoutedEventArgs e)
		{
			_elementBasic.Focus();
		}

		/// <summary>
		/// Closes the drop-down on the button itself rather than through IsDropDownOpen, then
		/// returns focus to the picker; does nothing when the template has no drop-down.
		/// </summary>
		private void CloseDropDownFromBasicPart(object s, EventArgs e)
		{
			if (_elementDropDown != null)
			{
				_elementDropDown.IsDropDownOpen = false;
				this.Focus();
			}
		}

		private void FocusAdvancedPart(object s, RoutedEventArgs e)
		{
			_elementAdvanced.Focus();
		}

		/// <summary>
		/// Same closing behavior, for the advanced part.
		/// </summary>
		private void CloseDropDownFromAdvancedPart(object s, EventArgs e)
		{
			if (_elementDropDown != null)
			{
				_elementDropDown.IsDropDownOpen = false;
				this.Focus();
			}
		}

		/// <summary>
		/// Disabling clears IsMouseOver so re-enabling does not show a stale hover. The explicit
		/// state update is still needed because setting IsMouseOver only updates the state when its
		/// value actually changes.
		/// </summary>
		private void OnIsEnabledChanged(object s, DependencyPropertyChangedEventArgs a)
		{
			if (!base.IsEnabled)
			{
				IsMouseOver = false;
			}
			ChangeVisualStateCommon(useTransitions: true);
		}

		/// <summary>
		/// Default Black matches the default SelectedBrush below, so the two properties start in
		/// step.
		/// </summary>
		public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(C1ColorPicker), new PropertyMetadata(Colors.Black, OnSelectedColorPropertyChanged));

		/// <summary>
		/// The default palette is computed once, when the type is initialized.
		/// </summary>
		public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register("Palette", typeof(ColorPalette), typeof(C1ColorPicker), new PropertyMetadata(ColorPalette.GetColorPalette(Office2007ColorTheme.Office)));

		public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(C1ColorPicker), new PropertyMetadata(false, OnIsDropDownOpenPropertyChanged));

		public static readonly DependencyProperty DropDownDirectionProperty = DependencyProperty.Register("DropDownDirection", typeof(DropDownDirection), typeof(C1ColorPicker), new PropertyMetadata(default(DropDownDirection)));

		public static readonly DependencyProperty DropDownHeaderProperty = DependencyProperty.Register("DropDownHeader", typeof(UIElement), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty ShowRecentColorsProperty = DependencyProperty.Register("ShowRecentColors", typeof(bool), typeof(C1ColorPicker), new PropertyMetadata(true));

		/// <summary>
		/// Basic by default, so only the basic tab is shown unless Mode is changed.
		/// </summary>
		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(C1ColorPickerMode), typeof(C1ColorPicker), new PropertyMetadata(C1ColorPickerMode.Basic, OnModePropertyChanged));

		public static readonly DependencyProperty ColorContainerStyleProperty = DependencyProperty.Register("ColorContainerStyle", typeof(Style), typeof(C1ColorPicker), null);

		/// <summary>
		/// The default brush is a single instance held in the metadata, shared by every picker that
		/// has not set its own brush.
		/// </summary>
		public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(C1ColorPicker), new PropertyMetadata(new SolidColorBrush(Colors.Black), OnSelectedBrushPropertyChanged));

		public static readonly DependencyProperty ShowAlphaChannelProperty = DependencyProperty.Register("ShowAlphaChannel", typeof(bool), typeof(C1ColorPicker), new PropertyMetadata(true));

		public static readonly DependencyProperty ShowTransparentColorProperty = DependencyProperty.Register("ShowTransparentColor", typeof(bool), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1ColorPicker), new PropertyMetadata(null, OnIsMouseOverPropertyChanged));

		internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1ColorPicker), new PropertyMetadata(null, OnForceMouseOverPropertyChanged));

		public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1ColorPicker), new PropertyMetadata(null, OnIsFocusedPropertyChanged));

		public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty InputBackgroundProperty = DependencyProperty.Register("InputBackground", typeof(Brush), typeof(C1ColorPicker), null);

		public static readonly DependencyProperty InputForegroundProperty = DependencyProperty.Register("InputForeground", typeof(Brush), typeof(C1ColorPicker), null);
	}
}
