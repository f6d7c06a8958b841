// Written from its callers: no part holds the Xamarin.Forms drop-down (the Android, iOS and UWP ones are the native
// controls its renderers 206/207/208 bind it to). Its bindable properties, as the renderers read and bind them, and
// the open/close events that the renderers raise through OnDropDownOpenChanging/OnDropDownOpenChanged.
using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// A header with a button that opens a drop-down area showing any view.
    /// </summary>
    public class C1DropDown : View, IDisposable
    {
        #region Bindable properties

        /// <summary>
        /// Header, EditableHeader and DropDown are registered with only a name, so no default and
        /// no coercion is passed here; a null or any other view is stored exactly as set, and what
        /// an unset view means is up to the code that reads the property.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindablePropertyEx.Register<C1DropDown, View>(nameof(Header));
        public static readonly BindableProperty EditableHeaderProperty = BindablePropertyEx.Register<C1DropDown, View>(nameof(EditableHeader));
        public static readonly BindableProperty DropDownProperty = BindablePropertyEx.Register<C1DropDown, View>(nameof(DropDown));

        /// <summary>
        /// The drop-down cannot open while the control is disabled: a request to open it is turned into closed.
        /// </summary>
        public static readonly BindableProperty IsDropDownOpenProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(IsDropDownOpen),
            false, coerceValue: (c, open) => open && c.IsEnabled);
        /// <summary>
        /// Each boolean is given an explicit default and no coercion. IsEditable starts false;
        /// IsAnimated, AutoClose, ShowButton, ShowHeader and ShowEditableHeader start true;
        /// ShowCloseButton, ShowClearButton and ShowFullScreen start false.
        /// </summary>
        public static readonly BindableProperty IsEditableProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(IsEditable), false);
        public static readonly BindableProperty IsAnimatedProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(IsAnimated), true);
        public static readonly BindableProperty AutoCloseProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(AutoClose), true);
        public static readonly BindableProperty ShowButtonProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(ShowButton), true);
        public static readonly BindableProperty ShowHeaderProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(ShowHeader), true);
        public static readonly BindableProperty ShowEditableHeaderProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(ShowEditableHeader), true);
        public static readonly BindableProperty ShowCloseButtonProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(ShowCloseButton), false);
        public static readonly BindableProperty ShowClearButtonProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(ShowClearButton), false);
        public static readonly BindableProperty ShowFullScreenProperty = BindablePropertyEx.Register<C1DropDown, bool>(nameof(ShowFullScreen), false);
        /// <summary>
        /// The two enum properties start at DropDownMode.Default and DropDownBehavior.ButtonTap,
        /// and no coercion is passed for them.
        /// </summary>
        public static readonly BindableProperty DropDownModeProperty = BindablePropertyEx.Register<C1DropDown, DropDownMode>(nameof(DropDownMode), DropDownMode.Default);
        public static readonly BindableProperty DropDownBehaviorProperty = BindablePropertyEx.Register<C1DropDown, DropDownBehavior>(nameof(DropDownBehavior), DropDownBehavior.ButtonTap);

        /// <summary>NaN: the drop-down takes the size of its content.</summary>
        public static readonly BindableProperty DropDownWidthProperty = BindablePropertyEx.Register<C1DropDown, double>(nameof(DropDownWidth), double.NaN, coerceValue: CoerceLength);
        /// <summary>
        /// The height bounds use the same CoerceLength as the width: -5 becomes NaN, while 0 and
        /// 120 are kept. Each bound is coerced on its own, so a MinDropDownHeight larger than
        /// MaxDropDownHeight is stored as given.
        /// </summary>
        public static readonly BindableProperty DropDownHeightProperty = BindablePropertyEx.Register<C1DropDown, double>(nameof(DropDownHeight), double.NaN, coerceValue: CoerceLength);
        public static readonly BindableProperty MaxDropDownHeightProperty = BindablePropertyEx.Register<C1DropDown, double>(nameof(MaxDropDownHeight), double.NaN, coerceValue: CoerceLength);
        public static readonly BindableProperty MinDropDownHeightProperty = BindablePropertyEx.Register<C1DropDown, double>(nameof(MinDropDownHeight), double.NaN, coerceValue: CoerceLength);
        /// <summary>
        /// Border widths are clamped at zero: -3 is stored as 0 and 2.5 stays 2.5. Math.Max returns
        /// NaN when either argument is NaN, so a NaN width passes through unchanged.
        /// </summary>
        public static readonly BindableProperty DropDownBorderWidthProperty = BindablePropertyEx.Register<C1DropDown, double>(nameof(DropDownBorderWidth), 1d, coerceValue: (c, w) => Math.Max(0, w));
        public static readonly BindableProperty HeaderBorderWidthProperty = BindablePropertyEx.Register<C1DropDown, double>(nameof(HeaderBorderWidth), 1d, coerceValue: (c, w) => Math.Max(0, w));

        /// <summary>
        /// Every colour goes through ColorProperty, so assigning Color.Default stores the listed
        /// default. For example, ButtonColor = Color.Default reads back Transparent.
        /// </summary>
        public static readonly BindableProperty ButtonColorProperty = ColorProperty(nameof(ButtonColor), Color.Transparent);
        public static readonly BindableProperty ButtonBackgroundColorProperty = ColorProperty(nameof(ButtonBackgroundColor), Color.Transparent);
        /// <summary>
        /// ThemeEx.BackgroundColor is evaluated once, when these static fields are initialised.
        /// Both the default and the value that replaces Color.Default keep that colour even if the
        /// theme value read later is different.
        /// </summary>
        public static readonly BindableProperty HeaderBackgroundColorProperty = ColorProperty(nameof(HeaderBackgroundColor), ThemeEx.BackgroundColor);
        public static readonly BindableProperty EditableHeaderBackgroundColorProperty = ColorProperty(nameof(EditableHeaderBackgroundColor), ThemeEx.BackgroundColor);
        public static readonly BindableProperty DropDownBackgroundColorProperty = ColorProperty(nameof(DropDownBackgroundColor), ThemeEx.BackgroundColor);
        public static readonly BindableProperty DropDownBorderColorProperty = ColorProperty(nameof(DropDownBorderColor), Color.Gray);
        public static readonly BindableProperty HeaderBorderColorProperty = ColorProperty(nameof(HeaderBorderColor), Color.Gray);
        /// <summary>
        /// CloseButtonTextColor takes ThemeEx.ForegroundColor under the same once-only evaluation,
        /// while its background falls back to Transparent.
        /// </summary>
        public static readonly BindableProperty CloseButtonTextColorProperty = ColorProperty(nameof(CloseButtonTextColor), ThemeEx.ForegroundColor);
        public static readonly BindableProperty CloseButtonBackgroundColorProperty = ColorProperty(nameof(CloseButtonBackgroundColor), Color.Transparent);

        /// <summary>
        /// A colour property whose Color.Default stands for its default (the theme's colour), which the native
        /// controls show.
        /// </summary>
        internal static BindableProperty ColorProperty<C>(string name, Color defaultColor) where C : BindableObject
            => BindablePropertyEx.Register<C, Color>(name, defaultColor, coerceValue: (c, color) => color.IsDefault ? defaultColor : color);

        /// <summary>
        /// Fixes the owner type to C1DropDown, so each colour field above passes only its name and
        /// its fallback colour.
        /// </summary>
        static BindableProperty ColorProperty(string name, Color defaultColor) => ColorProperty<C1DropDown>(name, defaultColor);

        // A negative length means "unset", as NaN does.
        static double CoerceLength(C1DropDown c, double value) => value < 0 ? double.NaN : value;

        #endregion

        #region Properties

        /// <summary>
        /// Each getter casts the stored object back to its declared type, and each setter goes
        /// through SetValue. Because of that, the coercions registered above run on every
        /// assignment, including assignments made from code.
        /// </summary>
        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View EditableHeader { get => (View)GetValue(EditableHeaderProperty); set => SetValue(EditableHeaderProperty, value); }
        public View DropDown { get => (View)GetValue(DropDownProperty); set => SetValue(DropDownProperty, value); }
        /// <summary>
        /// Because the setter runs the coercion, reading the value back right after assigning true
        /// shows whether the open was accepted. On a disabled control it reads false.
        /// </summary>
        public bool IsDropDownOpen { get => (bool)GetValue(IsDropDownOpenProperty); set => SetValue(IsDropDownOpenProperty, value); }
        public bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }
        public bool IsAnimated { get => (bool)GetValue(IsAnimatedProperty); set => SetValue(IsAnimatedProperty, value); }
        public bool AutoClose { get => (bool)GetValue(AutoCloseProperty); set => SetValue(AutoCloseProperty, value); }
        public bool ShowButton { get => (bool)GetValue(ShowButtonProperty); set => SetValue(ShowButtonProperty, value); }
        public bool ShowHeader { get => (bool)GetValue(ShowHeaderProperty); set => SetValue(ShowHeaderProperty, value); }
        public bool ShowEditableHeader { get => (bool)GetValue(ShowEditableHeaderProperty); set => SetValue(ShowEditableHeaderProperty, value); }
        public bool ShowCloseButton { get => (bool)GetValue(ShowCloseButtonProperty); set => SetValue(ShowCloseButtonProperty, value); }
        public bool ShowClearButton { get => (bool)GetValue(ShowClearButtonProperty); set => SetValue(ShowClearButtonProperty, value); }
        public bool ShowFullScreen { get => (bool)GetValue(ShowFullScreenProperty); set => SetValue(ShowFullScreenProperty, value); }
        public DropDownMode DropDownMode { get => (DropDownMode)GetValue(DropDownModeProperty); set => SetValue(DropDownModeProperty, value); }
        public DropDownBehavior DropDownBehavior { get => (DropDownBehavior)GetValue(DropDownBehaviorProperty); set => SetValue(DropDownBehaviorProperty, value); }
        /// <summary>
        /// Assigning -1 to DropDownWidth reads back NaN, and so does assigning NaN itself. A caller
        /// testing for "unset" therefore has to use double.IsNaN rather than compare with a
        /// negative value.
        /// </summary>
        public double DropDownWidth { get => (double)GetValue(DropDownWidthProperty); set => SetValue(DropDownWidthProperty, value); }
        public double DropDownHeight { get => (double)GetValue(DropDownHeightProperty); set => SetValue(DropDownHeightProperty, value); }
        public double MaxDropDownHeight { get => (double)GetValue(MaxDropDownHeightProperty); set => SetValue(MaxDropDownHeightProperty, value); }
        public double MinDropDownHeight { get => (double)GetValue(MinDropDownHeightProperty); set => SetValue(MinDropDownHeightProperty, value); }
        public double DropDownBorderWidth { get => (double)GetValue(DropDownBorderWidthProperty); set => SetValue(DropDownBorderWidthProperty, value); }
        public double HeaderBorderWidth { get => (double)GetValue(HeaderBorderWidthProperty); set => SetValue(HeaderBorderWidthProperty, value); }
        /// <summary>
        /// After ButtonColor = Color.Default, the getter returns Transparent, not Color.Default.
        /// The other colour properties follow the same pattern with their own fallback colours.
        /// </summary>
        public Color ButtonColor { get => (Color)GetValue(ButtonColorProperty); set => SetValue(ButtonColorProperty, value); }
        public Color ButtonBackgroundColor { get => (Color)GetValue(ButtonBackgroundColorProperty); set => SetValue(ButtonBackgroundColorProperty, value); }
        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color EditableHeaderBackgroundColor { get => (Color)GetValue(EditableHeaderBackgroundColorProperty); set => SetValue(EditableHeaderBackgroundColorProperty, value); }
        public Color DropDownBackgroundColor { get => (Color)GetValue(DropDownBackgroundColorProperty); set => SetValue(DropDownBackgroundColorProperty, value); }
        public Color DropDownBorderColor { get => (Color)GetValue(DropDownBorderColorProperty); set => SetValue(DropDownBorderColorProperty, value); }
        public Color HeaderBorderColor { get => (Color)GetValue(HeaderBorderColorProperty); set => SetValue(HeaderBorderColorProperty, value); }
        public Color CloseButtonTextColor { get => (Color)GetValue(CloseButtonTextColorProperty); set => SetValue(CloseButtonTextColorProperty, value); }
        public Color CloseButtonBackgroundColor { get => (Color)GetValue(CloseButtonBackgroundColorProperty); set => SetValue(CloseButtonBackgroundColorProperty, value); }

        #endregion

        #region Events

        /// <summary>Occurs before the drop-down opens or closes.</summary>
        public event EventHandler<DropDownOpenChangingEventArgs> DropDownOpenChanging;

        /// <summary>Occurs after the drop-down has opened or closed.</summary>
        public event EventHandler<DropDownOpenChangedEventArgs> DropDownOpenChanged;

        /// <summary>
        /// Raises DropDownOpenChanging with this control as the sender and passes the arguments on
        /// unchanged. It is virtual, so a subclass override runs in place of the base body and must
        /// call base for subscribers to be notified. It is protected internal, so code in this
        /// assembly can raise it from outside the class.
        /// </summary>
        protected internal virtual void OnDropDownOpenChanging(DropDownOpenChangingEventArgs e)
        {
            // The null-conditional invoke reads the delegate once, so with no subscribers the call
            // does nothing.
            DropDownOpenChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises DropDownOpenChanged in the same way, as the counterpart of
        /// OnDropDownOpenChanging. The same override rule applies: an override that skips base
        /// keeps handlers from running.
        /// </summary>
        protected internal virtual void OnDropDownOpenChanged(DropDownOpenChangedEventArgs e)
        {
            // As with the changing event, having no subscribers makes this a no-op.
            DropDownOpenChanged?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// The coercion on IsDropDownOpen runs only when that property itself is set, so turning
        /// IsEnabled off while the drop-down is open would leave it open. This override catches the
        /// IsEnabled change and writes false. Re-enabling the control does not reopen it.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call comes first, so PropertyChanged for IsEnabled is raised before the
            // drop-down is closed. Trace with the drop-down open: IsEnabled = false raises its
            // change, the check below passes, and IsDropDownOpen = false then raises its own
            // change.
            base.OnPropertyChanged(propertyName);
            // a control disabled while open closes its drop-down
            if (propertyName == IsEnabledProperty.PropertyName && !IsEnabled && IsDropDownOpen)
                IsDropDownOpen = false;
        }

        /// <summary>
        /// Closes the drop-down (the renderer calls it when it lets go of the control); the control's own handlers
        /// stay, so that another renderer can show it again.
        /// </summary>
        public virtual void Dispose()
        {
            // False always survives the coercion (false && IsEnabled is false), so this closes the
            // drop-down whether or not the control is enabled. Event subscriptions and the Header,
            // EditableHeader and DropDown views are left as they are.
            IsDropDownOpen = false;
        }
    }
}
