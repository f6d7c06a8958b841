/*
 * Provides a Blazor input for one numeric type, either a plain one or its Nullable form, with
 * optional increase and decrease buttons. Value and four display properties live in registered
 * dependency properties, and their change callbacks re-render the control; Value's callback also
 * raises ValueChanged. On each parameter set, Value is clamped to the effective Min and Max and
 * the step is converted to the numeric type. Each render picks a layout strategy from
 * ButtonDisplayMode, and the strategy places the input and button fragments. Button clicks go
 * through Increase or Decrease, while typed text arrives from JavaScript via
 * C1NumericBoxReference, whose parser clamps it. Both paths commit through ChangeValue.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Represents a numeric input capable of accepting integral values.
    /// </summary>
    [C1ControlAttribute(CheckLicense = true)]
    public class C1NumericBox<TNumeric> : C1View, IDependencyObject
    {
        /// <summary>
        /// Occurs when the value was committed to the control.
        /// </summary>
        [Parameter]
        public EventHandler<C1NumericBoxEventArgs> OnValueChanged { get; set; }

        /// <summary>
        /// Sets or retrieves the value of the control.
        /// </summary>
        [Parameter]
        public TNumeric Value
        {
            // Reads and writes go through the dependency property store, so assigning Value runs
            // the callback registered on ValueProperty rather than touching a plain field.
            get => (TNumeric)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// A callback that updates the ValueChanged property with the current value.
        /// </summary>
        [Parameter]
        public EventCallback<TNumeric> ValueChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control text is read-only.
        /// </summary>
        [Parameter]
        public bool IsReadOnly
        {
            // Like Value, this is backed by a registered dependency property, so a change runs
            // PropertyChanged and can trigger a re-render.
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        [Parameter]
        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }
        
        /// <summary>
        /// Gets or sets a template for the increment button icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> IncrementIconTemplate
        {
            // The template receives a 14×14 C1Style from CreateIncreaseButtonChildContent; when
            // null the button shows a plain "+".
            get => (RenderFragment<C1Style>)GetValue(IncrementIconTemplateProperty);
            set => SetValue(IncrementIconTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a template for the decrement button icon.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> DecrementIconTemplate
        {
            // The template receives a 14×14 C1Style from CreateDecreaseButtonChildContent; when
            // null the button shows a plain "-".
            get => (RenderFragment<C1Style>)GetValue(DecrementIconTemplateProperty);
            set => SetValue(DecrementIconTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the identifier of the control.
        /// </summary>
        [Parameter]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the placeholder text for the NumericBox.
        /// </summary>
        [Parameter]
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or set the numeric format string.
        /// </summary>
        [Parameter]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets how the increase and decrease buttons are displayed.
        /// </summary>
        [Parameter]
        public ButtonDisplayMode ButtonDisplayMode { get; set; }

        [C1DependencyProperty(OnChangedEvent = true, OnChangedCallback = nameof(PropertyChanged), OnChangedNeedsValues = true)]
        private TNumeric _value;
        [C1DependencyProperty(OnChangedCallback = nameof(PropertyChanged), OnChangedNeedsValues = true)]
        private bool _isReadOnly;
        [C1DependencyProperty(OnChangedCallback = nameof(PropertyChanged), OnChangedNeedsValues = true)]
        private bool _isEnabled = true;
        [C1DependencyProperty(OnChangedCallback = nameof(PropertyChanged), OnChangedNeedsValues = true)]
        private RenderFragment<C1Style> _incrementIconTemplate;
        [C1DependencyProperty(OnChangedCallback = nameof(PropertyChanged), OnChangedNeedsValues = true)]
        private RenderFragment<C1Style> _decrementIconTemplate;

        /// <summary>
        /// The default is default(TNumeric): 0 for plain types, null for Nullable ones. The
        /// callback first lets PropertyChanged decide on a re-render, then reports the value now
        /// held by the store through ValueChanged, which supports two-way binding.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyPropertyEx.Register<C1NumericBox<TNumeric>, TNumeric>(
            nameof(Value), default(TNumeric), null,
            (c, o, n) =>
            {
                c.PropertyChanged(o, n);
                // Passes c.Value, read back from the store, rather than the new value n handed to
                // the callback.
                c.ValueChanged.InvokeAsync(c.Value);
            }, null, false);

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyEx.Register<C1NumericBox<TNumeric>, bool>(
            nameof(IsReadOnly), false, null,
            (c, o, n) =>
            {
                c.PropertyChanged(o, n);
            }, null, false);

        public static readonly DependencyProperty IsEnabledProperty = DependencyPropertyEx.Register<C1NumericBox<TNumeric>, bool>(
            nameof(IsEnabled), true, null,
            (c, o, n) =>
            {
                c.PropertyChanged(o, n);
            }, null, false);

        public static readonly DependencyProperty IncrementIconTemplateProperty = DependencyPropertyEx.Register<C1NumericBox<TNumeric>, RenderFragment<C1Style>>(
            nameof(IncrementIconTemplate), null, null,
            (c, o, n) =>
            {
                c.PropertyChanged(o, n);
            }, null, false);

        public static readonly DependencyProperty DecrementIconTemplateProperty = DependencyPropertyEx.Register<C1NumericBox<TNumeric>, RenderFragment<C1Style>>(
            nameof(DecrementIconTemplate), null, null,
            (c, o, n) =>
            {
                c.PropertyChanged(o, n);
            }, null, false);

        /// <summary>
        /// Created in InitializeAsync and handed to JavaScript so the script can call the
        /// JSInvokable methods of _reference; FinalizeUI disposes it.
        /// </summary>
        private DotNetObjectReference<C1NumericBoxReference> _componentRef;
        private C1NumericBoxReference _reference;
        /// <summary>
        /// The identifier returned by the JavaScript initializer; ApplyFormattedValue passes it
        /// back when pushing text into the input. It stays null if initialization threw a
        /// JSException.
        /// </summary>
        private string _complementId;

        /// <summary>
        /// Shared change callback for every registered property. A null old value returns at once,
        /// so a change from null (for example a Nullable Value going from null to 5, or a template
        /// set for the first time) does not refresh from here. Otherwise any inequality refreshes:
        /// IsReadOnly going from false to true calls Refresh.
        /// </summary>
        private void PropertyChanged<TValue>(TValue oldValue, TValue newValue)
        {
            if (oldValue == null)
            {
                return;
            }

            // Uses the object Equals of the boxed old value, so numeric types compare by value and
            // templates compare as delegates.
            if (!oldValue.Equals(newValue))
            {
                Refresh();
            }
        }

        /// <summary>
        /// Thin wrappers so the property accessors can address the dependency property with this
        /// component as the target instance.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        /// <summary>
        /// Sets or retrieves the increase and decrease step size of the control.
        /// </summary>
        [Parameter]
        public double? Step { get; set; }

        /// <summary>
        /// Gets the default height of the control.
        /// </summary>
        private const double DefaultHeight = 34.0;

        /// <summary>
        /// Gets the default border width.
        /// </summary>
        private const double DefaultBorderWidth = 1.0;

        /// <summary>
        /// Gets the default corner radius.
        /// </summary>
        private const double DefaultBorderRadius = 2.0;

        /// <summary>
        /// Set by FocusAsync and FocusOutAsync; CreateStyle reads it to choose between the focus
        /// color and the normal border color.
        /// </summary>
        internal bool HasFocus;
        internal C1Color DefaultFocusColor = C1Color.CadetBlue;
        /// <summary>
        /// Used for the outer border when the component's Style gives no BorderColor, and by
        /// GetBorder for the separators between input and buttons.
        /// </summary>
        internal string DefaultBorderColor = "#C4C4C4";

        /// <summary>
        /// Gets or sets a value that indicates whether <see cref="C1NumericBox{TNumeric}"/> is nullable.
        /// </summary>
        private bool IsNullable { get; set; }

        /// <summary>
        /// The full range of the underlying type, set once by InitializeModel. For a Nullable type
        /// it is the fallback when the Min or Max parameter is null.
        /// </summary>
        private TNumeric MinNumeric { get; set; }

        private TNumeric MaxNumeric { get; set; }

        /// <summary>
        /// Gets or sets a value that specifies the maximum value in a valid range of the control.
        /// </summary>
        [Parameter]
        public TNumeric Max { get; set; }

        /// <summary>
        /// Gets or sets a value that specifies the minimum value in a valid range of the control.
        /// </summary>
        [Parameter]
        public TNumeric Min { get; set; }

        /// <summary>
        /// The upper bound that every clamp uses. For a plain type it is Max, which the constructor
        /// presets to the type's maximum. For a Nullable type a null Max means unbounded: with int?
        /// and Max null it yields int.MaxValue.
        /// </summary>
        private TNumeric ActualMaximum
        {
            get
            {
                if (!IsNullable)
                {
                    return Max;
                }

                return Max ?? MaxNumeric;
            }
        }

        /// <summary>
        /// The lower bound counterpart: Min for plain types, or Min falling back to MinNumeric when
        /// a Nullable Min is null.
        /// </summary>
        private TNumeric ActualMinimum
        {
            get
            {
                if (!IsNullable)
                {
                    return Min;
                }

                return Min ?? MinNumeric;
            }
        }

        /// <summary>
        /// The Step parameter converted to TNumeric on every parameter set; Increase and Decrease
        /// add or subtract it.
        /// </summary>
        private TNumeric ActualStep { get; set; }

        /// <summary>
        /// Gets a value which defines what key or combination of keys terminates editing in the <see cref="C1NumericBox{TNumeric}"/>.
        /// </summary>
        [Parameter]
        public NumericBoxFinishEditingKey[] FinishEditingKeys { get; set; }

        /// <summary>
        /// Exposes the JavaScript bridge object to other types in the assembly; it is null until
        /// InitializeAsync has run.
        /// </summary>
        internal C1NumericBoxReference Reference => _reference;

        /// <summary>
        /// Captured by CreateInputFragment on every render. InitializeAsync and ApplyFormattedValue
        /// pass it to the script, so a render must have happened before either runs.
        /// </summary>
        private ElementReference InputReference { get; set; }

        /// <summary>
        /// Order matters: the bounds used by CoerceValue come from the Min and Max just applied,
        /// and the step is recomputed after. Assigning the clamped Value goes through the setter,
        /// so with Max 10 and Value 15 the stored value becomes 10 and ValueChanged reports 10 to a
        /// bound parent.
        /// </summary>
        protected override Task OnParametersSetAsync()
        {
            ValidateDataInput();

            // For a Nullable type holding null the assignment is skipped altogether, so null stays
            // null and is not forced into range.
            if (!IsNullable || Value != null)
            {
                Value = CoerceValue(Value);
            }

            // A null Step means 1. The double is converted by Convert.ChangeType, so for an
            // integral TNumeric it rounds half to even: Step 0.5 gives 0, 1.5 gives 2 and 2.5
            // gives 2. A Step outside the type's range, such as 300 for byte, makes the conversion
            // throw OverflowException.
            ActualStep = CastToNumeric(Step ?? 1.0);

            return base.OnParametersSetAsync();
        }

        /// <summary>
        /// Clamps into [ActualMinimum, ActualMaximum], comparing with NumberOperations. With Min 5
        /// and Max 10, 12 becomes 10 and 3 becomes 5. The maximum is checked first, so if Min were
        /// 20 and Max 10, a value of 15 would come back as 10.
        /// </summary>
        private TNumeric CoerceValue(TNumeric value)
        {
            if (value == null)
            {
                return value;
            }

            if (NumberOperations.CompareTo(value, ActualMaximum) > 0)
                return ActualMaximum;

            if (NumberOperations.CompareTo(value, ActualMinimum) < 0)
                return ActualMinimum;

            return value;
        }

        /// <summary>
        /// Sets up the JavaScript side once. It builds the bridge object and its
        /// DotNetObjectReference, collects culture and format settings, and calls the script
        /// initializer with the input element, the settings and the reference. The returned
        /// identifier is kept for later calls.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            _reference = new C1NumericBoxReference(this);
            _componentRef = DotNetObjectReference.Create(_reference);

            object parameters = GetSettings();

            try
            {
                // If the script throws a JSException it is caught here and _complementId stays
                // null.
                string id = await Js.InvokeAsync<string>("GaldaZo.initC1NumericBox", InputReference, parameters, _componentRef);
                _complementId = id;
            }
            catch (JSException e)
            {
            }
        }

        /// <summary>
        /// The layout strategy renders the visible markup; a RenderSynchronizer component always
        /// follows it, at fixed sequence number 100.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            PickRenderStrategy().Render(builder);

            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }

        /// <summary>
        /// A new strategy is built on every render and holds only a reference to this component.
        /// Any ButtonDisplayMode value not listed falls back to the side-by-side layout.
        /// </summary>
        private RenderStrategy PickRenderStrategy()
        {
            return ButtonDisplayMode switch
            {
                ButtonDisplayMode.SideBySide => new SideBySideStrategy(this),
                ButtonDisplayMode.Right => new RightStrategy(this),
                ButtonDisplayMode.None => new WithoutButtonStrategy(this),
                ButtonDisplayMode.RightInline => new RightInlineStrategy(this),
                _ => new SideBySideStrategy(this)
            };
        }

        /// <summary>
        /// Returns the boxed minimum and maximum of a supported underlying type. Each pair is boxed
        /// as exactly that type, which lets InitializeModel unbox it with a cast to TNumeric,
        /// including into a Nullable of the same type. For double the minimum is double.MinValue,
        /// the most negative value. Any other type throws, and because the constructor calls this,
        /// an unsupported TNumeric fails at construction.
        /// </summary>
        internal static (object MinValue, object MaxValue) GetRanges(Type type)
        {
            if (type == typeof(double))
            {
                return (double.MinValue, double.MaxValue);
            }

            if (type == typeof(float))
            {
                return (float.MinValue, float.MaxValue);
            }

            if (type == typeof(int))
            {
                return (int.MinValue, int.MaxValue);
            }

            if (type == typeof(uint))
            {
                return (uint.MinValue, uint.MaxValue);
            }

            if (type == typeof(long))
            {
                return (long.MinValue, long.MaxValue);
            }

            if (type == typeof(ulong))
            {
                return (ulong.MinValue, ulong.MaxValue);
            }

            if (type == typeof(short))
            {
                return (short.MinValue, short.MaxValue);
            }

            if (type == typeof(ushort))
            {
                return (ushort.MinValue, ushort.MaxValue);
            }

            if (type == typeof(sbyte))
            {
                return (sbyte.MinValue, sbyte.MaxValue);
            }

            if (type == typeof(byte))
            {
                return (byte.MinValue, byte.MaxValue);
            }

            if (type == typeof(decimal))
            {
                return (decimal.MinValue, decimal.MaxValue);
            }

            throw new Exception($"{typeof(TNumeric)} is not supported");
        }

        /// <summary>
        /// Builds the inner input element. The optional style comes from the strategy; when the
        /// control is disabled, the disabled colors are merged into it and the disabled attribute
        /// is added. The value attribute is the formatted text from GetDisplayValue, and the
        /// element reference is captured on every render so InputReference stays current.
        /// </summary>
        private RenderFragment CreateInputFragment(C1Style style = null)
        {
            return builder =>
            {
                builder.OpenElement(1, "input");

                builder.AddAttribute(2, "class", "c1-numeric-box-input-inner");

                if (!IsEnabled)
                {
                    style = EnrichDisabledC1Style(style);
                    builder.AddAttribute(3, "disabled", "true");
                }

                if (IsReadOnly)
                {
                    builder.AddAttribute(4, "readonly", "true");
                }

                builder.AddAttribute(5, "style", style);
                builder.AddAttribute(6, "placeholder", Placeholder);
                // GetDisplayValue already returns an empty string for null, and the ?? guarantees
                // a non-null attribute value.
                var value = GetDisplayValue() ?? "";
                builder.AddAttribute(7, "value", value);
                
                if (TabIndex.HasValue)
                {
                    builder.AddAttribute(8, "tabindex", TabIndex);
                }

                builder.AddElementReferenceCapture(11, r =>
                {
                    InputReference = r;
                });

                builder.CloseElement();
            };
        }

        /// <summary>
        /// Builds the increase button. It looks disabled when the control is disabled or Value is
        /// at or above ActualMaximum, so with Max 10 and Value 10 it is greyed out. A null Value
        /// never greys it. The click handler is attached whenever the control is enabled and not
        /// read-only, even at the maximum; such a click then leaves the value at the maximum and
        /// ChangeValue sees no change.
        /// </summary>
        private RenderFragment CreateIncreaseButtonFragment(C1Style style)
        {
            return builder =>
            {
                builder.OpenComponent<C1HtmlButton>(1);
                builder.AddAttribute(2, "class", "c1-numeric-box-increase-button");

                bool isNotInRange = Value != null && NumberOperations.CompareTo(Value, ActualMaximum) >= 0;
                if (!IsEnabled || isNotInRange)
                {
                    style = EnrichDisabledC1Style(style);
                }
                builder.AddAttribute(3, "style", style);

                builder.AddAttribute(4, nameof(C1HtmlButton.ChildContent), CreateIncreaseButtonChildContent());

                if (IsEnabled && !IsReadOnly)
                {
                    builder.AddAttribute(5, nameof(C1HtmlButton.Click), EventCallback.Factory.Create<MouseEventArgs>(this, OnIncreaseButtonClick));
                }

                if (TabIndex.HasValue)
                {
                    builder.AddAttribute(6, "tabindex", TabIndex);
                }

                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Checks the same conditions as the render-time attachment, so a click delivered after
        /// IsEnabled or IsReadOnly changed still does nothing.
        /// </summary>
        private void OnIncreaseButtonClick(MouseEventArgs mouseEventArgs)
        {
            if (!IsEnabled || IsReadOnly)
            {
                return;
            }

            Increase();
        }

        private RenderFragment CreateIncreaseButtonChildContent()
        {
            return builder =>
            {
                if (IncrementIconTemplate != null)
                {
                    builder.AddContent(1, IncrementIconTemplate(new C1Style
                    {
                        Width = 14,
                        Height = 14
                    }));
                    return;
                }
                builder.AddContent(1, "+");
            };
        }

        /// <summary>
        /// Overlays the theme's disabled background and text brushes. A null style is replaced by
        /// the new disabled style. Otherwise the disabled style is merged into the given instance,
        /// which is then returned. The call sites in this file pass a style built for the current
        /// render.
        /// </summary>
        private static C1Style EnrichDisabledC1Style(C1Style style)
        {
            var disabledStyle = new C1Style
            {
                BackgroundColor = ThemeEx.ApplicationTheme.DisabledBackgroundBrush,
                Color = ThemeEx.ApplicationTheme.DisabledTextBrush,
            };
            if (style == null)
            {
                style = disabledStyle;
            }
            else
            {
                style.Merge(disabledStyle);
            }

            return style;
        }

        /// <summary>
        /// Mirror of the increase button: it is greyed when disabled or when Value is at or below
        /// ActualMinimum, and it is wired to OnDecreaseButtonClick only when the control is enabled
        /// and not read-only.
        /// </summary>
        private RenderFragment CreateDecreaseButtonFragment(C1Style style)
        {
            return builder =>
            {
                builder.OpenComponent<C1HtmlButton>(1);
                builder.AddAttribute(2, "class", "c1-numeric-box-decrease-button");

                bool isNotInRange = Value != null && NumberOperations.CompareTo(Value, ActualMinimum) <= 0;
                if (!IsEnabled || isNotInRange)
                {
                    style = EnrichDisabledC1Style(style);
                }
                builder.AddAttribute(3, "style", style);

                builder.AddAttribute(4, nameof(C1HtmlButton.ChildContent), CreateDecreaseButtonChildContent());

                if(IsEnabled && !IsReadOnly)
                {
                    builder.AddAttribute(5, nameof(C1HtmlButton.Click), EventCallback.Factory.Create<MouseEventArgs>(this, OnDecreaseButtonClick));
                }

                if (TabIndex.HasValue)
                {
                    builder.AddAttribute(6, "tabindex", TabIndex);
                }

                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Repeats the enabled and read-only check for the same reason as OnIncreaseButtonClick.
        /// </summary>
        private void OnDecreaseButtonClick(MouseEventArgs mouseEventArgs)
        {
            if (!IsEnabled || IsReadOnly)
            {
                return;
            }

            Decrease();
        }

        private RenderFragment CreateDecreaseButtonChildContent()
        {
            return builder =>
            {
                if (DecrementIconTemplate != null)
                {
                    builder.AddContent(1, DecrementIconTemplate(new C1Style
                    {
                        Width = 14,
                        Height = 14
                    }));
                    return;
                }
                builder.AddContent(1, "-");
            };
        }

        /// <summary>
        /// Reached from JavaScript through C1NumericBoxReference.OnFocusOutAsync. Clearing HasFocus
        /// and refreshing makes CreateStyle switch the border back from the focus color.
        /// </summary>
        public override Task<bool> FocusOutAsync()
        {
            HasFocus = false;
            Refresh();

            return Task.FromResult(true);
        }

        /// <summary>
        /// Counterpart of FocusOutAsync, reached through OnFocusAsync: it sets HasFocus so the next
        /// render draws the border in DefaultFocusColor.
        /// </summary>
        public override Task<bool> FocusAsync()
        {
            HasFocus = true;
            Refresh();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Produces the input text. Null shows as empty. A Format is wrapped into a composite
        /// format and applied with the current culture: with "N2" and 1234.5 under en-US this gives
        /// "1,234.50". An invalid Format, for example one containing a brace, raises
        /// FormatException, and the code falls back to invariant conversion, which gives "1234.5".
        /// </summary>
        private string GetDisplayValue()
        {
            if (Value == null)
            {
                return string.Empty;
            }

            var value = Value;
            if (!string.IsNullOrEmpty(Format))
            {
                try
                {
                    return string.Format("{0:" + Format + "}", value);
                }
                catch (FormatException)
                {
                }
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only writes a console message for a non-numeric TNumeric; nothing is thrown here and
        /// parameter processing continues.
        /// </summary>
        private void ValidateDataInput()
        {
            if (!IsNumeric())
            {
                Console.WriteLine($"{typeof(TNumeric)} is not supported");
            }
        }

        /// <summary>
        /// Public entry point for a re-render; it delegates to the base view's Invalidate.
        /// </summary>
        public void Refresh()
        {
            Invalidate();
        }
        
        /// <summary>
        /// Steps Value up by ActualStep using dynamic arithmetic, so one body serves every numeric
        /// type. From null it starts at 0 when ActualMinimum is negative, otherwise at
        /// ActualMinimum. With Min -5 and Step 1 the first click gives 1, and with Min 3 it gives
        /// 4. The sum is capped at ActualMaximum.
        /// </summary>
        internal void Increase()
        {
            dynamic value = Value;
            if (value == null)
            {
                value = NumberOperations.CompareTo(ActualMinimum, CastToNumeric(0)) < 0 ? CastToNumeric(0) : ActualMinimum;
            }

            try
            {
                // For small types dynamic arithmetic promotes to int, so byte 250 plus step 10
                // gives 260, which the comparison below caps at 255. For int, long and their
                // unsigned forms the checked sum throws OverflowException past the type's range,
                // and decimal throws on overflow regardless. For double and float the sum can
                // reach infinity, which the comparison then caps.
                value = checked(value + ActualStep);

                if (ActualMaximum < value)
                {
                    value = ActualMaximum;
                }
            }
            catch (OverflowException)
            {
                value = ActualMaximum;
            }

            // Because value is dynamic, the overload is chosen at run time. A result of TNumeric's
            // type goes straight to ChangeValue(TNumeric), while a widened result, such as the int
            // from byte arithmetic, only fits ChangeValue(object), which converts it with
            // CastToNumeric.
            ChangeValue(value);
        }

        /// <summary>
        /// Mirror of Increase. From null it starts at 0 when ActualMaximum is positive, otherwise
        /// at ActualMaximum. Underflow goes to ActualMinimum: for uint, 0 minus 1 throws
        /// OverflowException under checked and yields 0. For ushort the promoted result -1 is below
        /// the minimum and is raised to 0.
        /// </summary>
        internal void Decrease()
        {
            dynamic value = Value;
            if (value == null)
            {
                value = NumberOperations.CompareTo(ActualMaximum, CastToNumeric(0)) > 0 ? CastToNumeric(0) : ActualMaximum;
            }

            try
            {
                value = checked(value - ActualStep);
                if (ActualMinimum > value)
                {
                    value = ActualMinimum;
                }
            }
            catch (OverflowException)
            {
                value = ActualMinimum;
            }

            ChangeValue(value);
        }

        /// <summary>
        /// Entry for results typed as object, from dynamic arithmetic or from the parsers, such as
        /// a long from IntegralValueParser. CastToNumeric converts them to TNumeric first.
        /// </summary>
        private void ChangeValue(object newValue)
        {
            ChangeValue(CastToNumeric(newValue));
        }

        /// <summary>
        /// Commits a value and reports it. OnValueChanged fires only when the stored value actually
        /// differs from the previous one. When no ValueChanged delegate is bound, Invalidate is
        /// called here. When one is bound it is not, and the re-render comes from the property
        /// callback instead.
        /// </summary>
        private void ChangeValue(TNumeric value)
        {
            TNumeric oldValue = Value;
            Value = value;
            if (!Equals(oldValue, Value))
            {
                OnValueChanged?.Invoke(this, new C1NumericBoxEventArgs { Value = Value });
                if (!ValueChanged.HasDelegate)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Converts an arbitrary boxed number to TNumeric with Convert.ChangeType. For a Nullable
        /// type, null maps to null and anything else is converted to the underlying type. Doubles
        /// converted to integral types round half to even, and out-of-range values throw
        /// OverflowException.
        /// </summary>
        private TNumeric CastToNumeric(object value)
        {
            Type type = typeof(TNumeric);

            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                if (value == null)
                {
                    return (TNumeric)default;
                }
                else
                {
                    type = Nullable.GetUnderlyingType(type);
                }
            }

            return (TNumeric)Convert.ChangeType(value, type ?? throw new InvalidOperationException("the value could not be null"));
        }

        /// <summary>
        /// The object JavaScript calls into; it holds the component and a parser chosen from
        /// TNumeric. The DynamicDependency attributes keep the JSInvokable methods from being
        /// removed by trimming, since they are only reached by name from script.
        /// </summary>
        internal class C1NumericBoxReference
        {
            private readonly C1NumericBox<TNumeric> _component;
            private readonly NumericValueParser _parser;

            [System.Diagnostics.CodeAnalysis.DynamicDependency(nameof(OnChangedAsync))]
            [System.Diagnostics.CodeAnalysis.DynamicDependency(nameof(OnFocusAsync))]
            [System.Diagnostics.CodeAnalysis.DynamicDependency(nameof(OnFocusOutAsync))]
            [System.Diagnostics.CodeAnalysis.DynamicDependency(nameof(GetCurrentValueAsync))]
            public C1NumericBoxReference(C1NumericBox<TNumeric> component)
            {
                _component = component;

                // Unsigned integral types get the unsigned parser, other integral types the signed
                // one, and everything else, such as float, double and decimal, the real parser.
                if (_component.IsUnsigned())
                {
                    _parser = new UnsignedIntegralValueParser();
                }
                else if (_component.IsInteger())
                {
                    _parser = new IntegralValueParser();
                }
                else
                {
                    _parser = new RealValueParser();
                }

                _parser.Component = component;
            }
            
            /// <summary>
            /// Receives the raw text and a separate sign string from the script, parses and clamps
            /// it, and commits through ChangeValue.
            /// </summary>
            [JSInvokable]
            public Task OnChangedAsync(string originalValue, string sign)
            {
                var previousValue = _component.Value;

                if (_parser.TryGetValue(originalValue, sign, out object result))
                {
                    _component.ChangeValue(result);
                }

                // If the stored value did not change, because parsing failed, clamping reproduced
                // the same value or the text was equivalent, the canonical formatted text is
                // pushed back. Typing "abc" restores the previous value's text; typing "007" while
                // Value is 7 shows "7". The task is discarded, so this returns before the script
                // call completes.
                if (Equals(previousValue, _component.Value))
                {
                    _ = _component.ApplyFormattedValue();
                }

                return Task.CompletedTask;
            }

            [JSInvokable]
            public Task OnFocusAsync()
            {
                return _component.FocusAsync();
            }

            [JSInvokable]
            public Task OnFocusOutAsync()
            {
                return _component.FocusOutAsync();
            }

            /// <summary>
            /// Lets the script read the current committed value.
            /// </summary>
            [JSInvokable]
            public Task<TNumeric> GetCurrentValueAsync()
            {
                return Task.FromResult(_component.Value);
            }

            /// <summary>
            /// Shared contract for the parsers. True means commit the result, which may be null for
            /// an empty Nullable box; false leaves Value untouched. Component must be set before
            /// TryGetValue runs, as the bridge constructor does.
            /// </summary>
            private abstract class NumericValueParser
            {
                public C1NumericBox<TNumeric> Component { get; set; }

                public abstract bool TryGetValue(string value, string sign, out object result);

                /// <summary>
                /// Last resort: parses an integer of any size, applies the separate sign, then maps
                /// a positive result to ActualMaximum and zero or a negative one to ActualMinimum.
                /// The sign argument replaces the text's own sign: text "-5" with an empty sign
                /// counts as positive.
                /// </summary>
                protected bool TryGetBigValue(string value, string sign, out object result)
                {
                    result = null;
                    if (BigInteger.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                    {
                        number = sign == "-" ? -number : BigInteger.Abs(number);
                        result = number > 0 ? Component.ActualMaximum : Component.ActualMinimum;
                    }

                    return result != null;
                }
            }

            /// <summary>
            /// Handles unsigned types. Empty text yields null, and is accepted only for a Nullable
            /// type. A "-" sign means the minimum, whatever the digits. Otherwise the text is
            /// parsed with invariant culture and clamped into ulong bounds; the result is a boxed
            /// ulong that CastToNumeric later narrows.
            /// </summary>
            private class UnsignedIntegralValueParser : NumericValueParser
            {
                public override bool TryGetValue(string value, string sign, out object result)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        result = null;
                        return Component.IsNullable;
                    }

                    if (sign == "-")
                    {
                        result = Component.ActualMinimum;
                        return true;
                    }

                    var max = Convert.ToUInt64(Component.ActualMaximum);
                    var min = Convert.ToUInt64(Component.ActualMinimum);

                    // Invariant culture makes the comma the thousands separator, so "1,500" with
                    // Max 1000 yields 1000.
                    if (ulong.TryParse(
                            value,
                            NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands,
                            CultureInfo.InvariantCulture,
                            out var integral))
                    {
                        result = Math.Max(min, Math.Min(integral, max));
                        return true;
                    }

                    // Catches text the ulong parse rejects. "2.5" rounds half to even to 2, and
                    // "3.5" to 4. For "-5" with no separate sign, conversion of -5.0 throws, and
                    // the catch picks the minimum because the value is not positive.
                    if (double.TryParse(
                            value,
                            NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                NumberStyles.AllowLeadingSign |
                                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                            CultureInfo.InvariantCulture,
                            out double real))
                    {
                        try
                        {
                            var rounded = Convert.ToUInt64(real);
                            result = Math.Min(max, Math.Max(min, rounded));
                        }
                        catch
                        {
                            result = real > 0 ? max : min;
                        }

                        return true;
                    }

                    return TryGetBigValue(value, sign, out result);
                }
            }

            /// <summary>
            /// Handles float, double and decimal. Decimal types first try a decimal parse so large
            /// exact values keep decimal precision; other types, or text decimal rejects, go
            /// through double. In each path the separate sign replaces the text's sign before
            /// clamping, so "1e5" with sign "-" yields -100000, then raised to Min if that is
            /// higher.
            /// </summary>
            private class RealValueParser : NumericValueParser
            {
                public override bool TryGetValue(string value, string sign, out object result)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        result = null;
                        return Component.IsNullable;
                    }

                    double doubleValue;
                    decimal decimalValue;
                    if (typeof(TNumeric) == typeof(decimal) &&
                        decimal.TryParse(
                        value,
                        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                NumberStyles.AllowLeadingSign |
                                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                        CultureInfo.InvariantCulture,
                        out decimalValue))
                    {
                        decimalValue = sign == "-" ? -decimalValue : Math.Abs(decimalValue);
                        var max = Convert.ToDecimal(Component.ActualMaximum);
                        var min = Convert.ToDecimal(Component.ActualMinimum);
                        result = Math.Min(max, Math.Max(min, decimalValue));
                        return true;
                    }

                    if (double.TryParse(
                        value,
                        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                NumberStyles.AllowLeadingSign |
                                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                        CultureInfo.InvariantCulture,
                        out doubleValue))
                    {
                        doubleValue = sign == "-" ? -doubleValue : Math.Abs(doubleValue);
                        var max = Convert.ToDouble(Component.ActualMaximum);
                        var min = Convert.ToDouble(Component.ActualMinimum);
                        result = Math.Min(max, Math.Max(min, doubleValue));
                        return true;
                    }

                    return TryGetBigValue(value, sign, out result);
                }
            }

            /// <summary>
            /// Handles signed integral types via long. With Min -10 and Max 10, text "25" and sign
            /// "-" give -25, clamped to -10. Clamping happens before CastToNumeric narrows the
            /// long, so the conversion to a smaller type such as short stays in range.
            /// </summary>
            private class IntegralValueParser : NumericValueParser
            {
                public override bool TryGetValue(string value, string sign, out object result)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        result = null;
                        return Component.IsNullable;
                    }

                    var max = Convert.ToInt64(Component.ActualMaximum);
                    var min = Convert.ToInt64(Component.ActualMinimum);

                    if (long.TryParse(
                        value,
                        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands,
                        CultureInfo.InvariantCulture,
                        out long integral))
                    {
                        integral = sign == "-" ? -integral : Math.Abs(integral);
                        integral = Math.Max(min, Math.Min(integral, max));
                        result = integral;
                        return true;
                    }

                    // Catches decimal and exponent forms: "1e3" becomes 1000 and "2.5" rounds half
                    // to even to 2. A value too large for long, such as "1e30", makes the
                    // conversion throw, and the catch picks max or min by sign.
                    if (double.TryParse(
                        value,
                        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                NumberStyles.AllowLeadingSign |
                                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                        CultureInfo.InvariantCulture,
                        out double real))
                    {
                        real = sign == "-" ? -real : Math.Abs(real);
                        try
                        {
                            var rounded = Convert.ToInt64(real);
                            result = Math.Min(max, Math.Max(rounded, min));
                        }
                        catch
                        {
                            result = real > 0 ? max : min;
                        }

                        return true;
                    }

                    return TryGetBigValue(value, sign, out result);
                }
            }
        }

        /// <summary>
        /// Base for the four layouts. It keeps the component and offers the shared outer-container
        /// style, a fresh default button style and the separator border; each subclass supplies
        /// Render and its grid column template.
        /// </summary>
        internal abstract class RenderStrategy
        {
            protected RenderStrategy(C1NumericBox<TNumeric> c1NumericBox)
            {
                NumericBox = c1NumericBox;
            }

            protected C1NumericBox<TNumeric> NumericBox { get; }
            public abstract void Render(RenderTreeBuilder builder);

            /// <summary>
            /// Starts from a C1Style built from the component's Style, then forces inline-flex
            /// display, a solid border and radius 2. It keeps the Style's border width if set, else
            /// uses 1. The border color is the focus color while focused, otherwise the Style's
            /// color or DefaultBorderColor. buttonBorderConfig is the same instance as style, so
            /// the color is merged into the style that is returned.
            /// </summary>
            protected C1Style CreateStyle()
            {
                C1Style style = new C1Style(NumericBox.Style)
                {
                    Display = C1StyleDisplay.InlineFlex,
                    BorderWidth = NumericBox.Style?.BorderWidth ?? DefaultBorderWidth,
                    BorderStyle = C1StyleBorderStyle.Solid,
                    BorderRadius = DefaultBorderRadius,
                    ["grid-template-columns"] = CreateLayoutTemplate()
                };

                C1Style buttonBorderConfig = style;
                if (NumericBox.HasFocus)
                {
                    buttonBorderConfig.Merge(new C1Style
                    {
                        BorderColor = NumericBox.DefaultFocusColor
                    });
                }
                else
                {
                    buttonBorderConfig.Merge(new C1Style
                    {
                        BorderColor = NumericBox.Style?.BorderColor ?? NumericBox.DefaultBorderColor
                    });
                }

                return buttonBorderConfig;
            }

            public abstract string CreateLayoutTemplate();

            /// <summary>
            /// Returns a new instance on each call, so the per-button merges in the layouts never
            /// affect one another.
            /// </summary>
            protected C1Style DefaultButtonStyle()
            {
                return new C1Style
                {
                    BackgroundColor = C1Color.White,
                    Display = C1StyleDisplay.Block,
                    Width = "100%",
                    VerticalAlign = C1StyleVerticalAlign.Middle,
                    FontSize = 14,
                };
            }

            /// <summary>
            /// The separators between input and buttons always use DefaultBorderColor, even while
            /// the outer border shows the focus color.
            /// </summary>
            protected string GetBorder()
            {
                return "1px solid " + NumericBox.DefaultBorderColor;
            }
        }

        /// <summary>
        /// Input on the left and a right-hand column with increase stacked above decrease.
        /// </summary>
        internal class RightStrategy : RenderStrategy
        {
            public RightStrategy(C1NumericBox<TNumeric> numericBox) : base(numericBox)
            {
            }

            public override void Render(RenderTreeBuilder builder)
            {
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", $"c1-numeric-box {NumericBox.Class}");
                var baseStyle = CreateStyle();

                builder.AddAttribute(3, "style", baseStyle);

                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "c1-numeric-box-input-outer");

                builder.AddContent(7, NumericBox.CreateInputFragment(new C1Style
                {
                    BorderRadius = 0.0,
                    ["border-top-left-radius"] = $"{DefaultBorderRadius}px",
                    ["border-bottom-left-radius"] = $"{DefaultBorderRadius}px"
                }));

                builder.CloseElement();

                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "c1-numeric-box-button-outer");

                // Each button gets half the inner height. With no Style height this is (34 - 1 -
                // 1) / 2 = 16 px, also used as line-height to center the glyph. CreateStyle always
                // sets BorderWidth, so .Value is present here.
                double buttonHeight = (NumericBox.Style?.Height?.Value ?? DefaultHeight) - baseStyle.BorderWidth.Value.Top - baseStyle.BorderWidth.Value.Bottom;
                buttonHeight = buttonHeight / 2;
                C1Style baseIncreaseButtonStyle = DefaultButtonStyle();
                baseIncreaseButtonStyle.Merge(new C1Style
                {
                    Height = buttonHeight,
                    ["line-height"] = $"{buttonHeight}px",
                    ["border-left"] = GetBorder(),
                    BorderRadius = 0.0,
                    ["border-top-right-radius"] = $"{DefaultBorderRadius}px",
                });

                builder.AddContent(11, NumericBox.CreateIncreaseButtonFragment(baseIncreaseButtonStyle));

                C1Style baseDecreaseButtonStyle = DefaultButtonStyle();
                baseDecreaseButtonStyle.Merge(new C1Style
                {
                    Height = buttonHeight,
                    ["line-height"] = $"{buttonHeight}px",
                    ["border-top"] = GetBorder(),
                    ["border-left"] = GetBorder(),
                    BorderRadius = 0.0,
                    ["border-bottom-right-radius"] = $"{DefaultBorderRadius}px",
                });

                builder.AddContent(12, NumericBox.CreateDecreaseButtonFragment(baseDecreaseButtonStyle));

                builder.CloseElement();

                builder.CloseElement();
            }

            public override string CreateLayoutTemplate()
            {
                return "auto 22px";
            }
        }
        
        /// <summary>
        /// Decrease button on the left, input in the middle, increase button on the right, with the
        /// outer corners rounded on each button.
        /// </summary>
        internal class SideBySideStrategy : RenderStrategy
        {
            public SideBySideStrategy(C1NumericBox<TNumeric> numericBox) : base(numericBox)
            {
            }

            public override void Render(RenderTreeBuilder builder)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "c1-content-part");
                builder.AddAttribute(2, "class", "c1-numeric-box " + NumericBox.Class);

                builder.AddAttribute(3, "style", CreateStyle());

                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "c1-numeric-box-button-outer");

                // Despite its name, this style is the one passed to the decrease button on the
                // left.
                C1Style baseIncreaseButtonStyle = DefaultButtonStyle();
                baseIncreaseButtonStyle.Merge(new C1Style
                {
                    BorderRadius = 0.0,
                    ["height"] = "100%",
                    ["border-right"] = GetBorder(),
                    ["border-top-left-radius"] = $"{DefaultBorderRadius}px",
                    ["border-bottom-left-radius"] = $"{DefaultBorderRadius}px",
                });
                builder.AddContent(7, NumericBox.CreateDecreaseButtonFragment(baseIncreaseButtonStyle));
                builder.CloseElement();

                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "c1-numeric-box-input-outer");
                builder.AddContent(10, NumericBox.CreateInputFragment());
                builder.CloseElement();

                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "c1-numeric-box-button-outer");
                // Despite its name, this style is the one passed to the increase button on the
                // right.
                C1Style baseDecreaseButtonStyle = DefaultButtonStyle();
                baseDecreaseButtonStyle.Merge(new C1Style
                {
                    BorderRadius = 0.0,
                    ["height"] = "100%",
                    ["border-left"] = GetBorder(),
                    ["border-top-right-radius"] = $"{DefaultBorderRadius}px",
                    ["border-bottom-right-radius"] = $"{DefaultBorderRadius}px",
                });
                builder.AddContent(14, NumericBox.CreateIncreaseButtonFragment(baseDecreaseButtonStyle));
                builder.CloseElement();

                builder.CloseElement();
            }

            public override string CreateLayoutTemplate()
            {
                return "22px auto 22px";
            }
        }

        /// <summary>
        /// Renders only the input inside the outer container, for ButtonDisplayMode.None; the
        /// buttons and their handlers are absent.
        /// </summary>
        internal class WithoutButtonStrategy : RenderStrategy
        {
            public WithoutButtonStrategy(C1NumericBox<TNumeric> c1NumericBox) : base(c1NumericBox)
            {
            }

            public override void Render(RenderTreeBuilder builder)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "c1-content-part");
                builder.AddAttribute(2, "class", "c1-numeric-box " + NumericBox.Class);
                builder.AddAttribute(3, "style", CreateStyle());
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "c1-numeric-box-input-outer");
                builder.AddContent(6, NumericBox.CreateInputFragment());
                builder.CloseElement();
                builder.CloseElement();
            }

            public override string CreateLayoutTemplate()
            {
                return "auto";
            }
        }
        
        /// <summary>
        /// Input first, then the decrease and increase buttons side by side on the right. Only the
        /// last button rounds the right-hand corners.
        /// </summary>
        internal class RightInlineStrategy : RenderStrategy
        {
            public RightInlineStrategy(C1NumericBox<TNumeric> c1NumericBox) : base(c1NumericBox)
            {
            }

            public override void Render(RenderTreeBuilder builder)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "c1-content-part");
                builder.AddAttribute(2, "class", "c1-numeric-box " + NumericBox.Class);
                builder.AddAttribute(3, "style", CreateStyle());

                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "c1-numeric-box-input-outer");
                builder.AddContent(10, NumericBox.CreateInputFragment(new C1Style
                {
                    ["border-top-left-radius"] = $"{DefaultBorderRadius}px",
                    ["border-bottom-left-radius"] = $"{DefaultBorderRadius}px"
                }));
                builder.CloseElement();

                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "c1-numeric-box-button-outer");

                C1Style baseDecreaseButtonStyle = DefaultButtonStyle();
                baseDecreaseButtonStyle.Merge(new C1Style
                {
                    BorderRadius = 0.0,
                    ["height"] = "100%",
                    ["border-left"] = GetBorder(),
                });
                builder.AddContent(7, NumericBox.CreateDecreaseButtonFragment(baseDecreaseButtonStyle));
                builder.CloseElement();

                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "c1-numeric-box-button-outer");
                C1Style baseIncreaseButtonStyle = DefaultButtonStyle();
                baseIncreaseButtonStyle.Merge(new C1Style
                {
                    BorderRadius = 0.0,
                    ["height"] = "100%",
                    ["border-left"] = GetBorder(),
                    ["border-top-right-radius"] = $"{DefaultBorderRadius}px",
                    ["border-bottom-right-radius"] = $"{DefaultBorderRadius}px"
                });
                builder.AddContent(14, NumericBox.CreateIncreaseButtonFragment(baseIncreaseButtonStyle));
                builder.CloseElement();

                builder.CloseElement();
            }

            public override string CreateLayoutTemplate()
            {
                return "auto 22px 22px";
            }
        }

        /// <summary>
        /// Writes the current display text into the input through the script, addressed by the
        /// identifier and element reference from InitializeAsync.
        /// </summary>
        private async Task ApplyFormattedValue()
        {
            await Js.ComplementSafeInvokeVoidAsync(_complementId, InputReference, "setFormattedValue",
                GetDisplayValue());
        }

        /// <summary>
        /// Collects what the script needs to filter and format typing: whether TNumeric is
        /// integral, the raw Format and Step, the initial value, finish keys as enum names (null
        /// when none are set), separators and a character pattern, plus the current culture's
        /// currency, percent and per-mille symbols.
        /// </summary>
        private object GetSettings()
        {
            NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
            var (decSeparator, groupSeparator, stringPattern) = GetFormatSpecification(nf, Format);

            return new
            {
                isInteger = IsInteger(),
                format = Format,
                step = Step,
                value = Value,
                finishEditingKeys = FinishEditingKeys?.Select(i => i.ToString()),
                decimalSeparator = decSeparator,
                groupSeparator = groupSeparator,
                stringPattern = stringPattern,
                currency = nf.CurrencySymbol,
                percent = nf.PercentSymbol,
                permille = nf.PerMilleSymbol
            };
        }

        /// <summary>
        /// Finds the separators and the character pattern for a format. A sample double is
        /// formatted first; integer-only formats such as "D6" throw FormatException on a double, so
        /// an integer sample is used instead. If the result contains the currency symbol, as "C"
        /// does, currency separators are used when defined. The pattern is a character class of
        /// digits, the decimal separator and '-'; "." and "/" are escaped, giving "[0-9\.-]+" for a
        /// period.
        /// </summary>
        internal static (string decimalSeparator, string groupSeparator, string stringPattern) GetFormatSpecification(NumberFormatInfo nf, string format)
        {
            string formatted;

            try
            {
                formatted = 999999.99.ToString(format, nf);
            }
            catch (FormatException)
            {
                formatted = 999999.ToString(format, nf);
            }

            var isCurrency = !string.IsNullOrEmpty(nf.CurrencySymbol) && formatted.Contains(nf.CurrencySymbol, StringComparison.CurrentCultureIgnoreCase);
            var decSeparator = isCurrency && !string.IsNullOrEmpty(nf.CurrencyDecimalSeparator) ? nf.CurrencyDecimalSeparator : nf.NumberDecimalSeparator;
            var groupSeparator = isCurrency && !string.IsNullOrEmpty(nf.CurrencyGroupSeparator) ? nf.CurrencyGroupSeparator : nf.NumberGroupSeparator;
            var decSeparatorRegex = decSeparator == "." || decSeparator == "/" ? @"\" + decSeparator : decSeparator;
            var stringPattern = "[0-9" + decSeparatorRegex + "-]+";

            return (decSeparator, groupSeparator, stringPattern);
        }

        /// <summary>
        /// The three type tests look through Nullable to the underlying type, so int? counts as
        /// integral just like int.
        /// </summary>
        private bool IsInteger()
        {
            Type underlyingType = typeof(TNumeric).GetNonNullableType();
            return underlyingType.IsNumericIntegral();
        }

        private bool IsUnsigned()
        {
            Type underlyingType = typeof(TNumeric).GetNonNullableType();
            return underlyingType.IsNumericIntegralUnsigned();
        }

        private bool IsNumeric()
        {
            Type underlyingType = typeof(TNumeric).GetNonNullableType();
            return underlyingType.IsNumeric();
        }

        /// <summary>
        /// Orders boxed values with nulls first: null is less than any value and two nulls are
        /// equal. Otherwise it uses the first value's IComparable, which requires both to be the
        /// same boxed type; every caller in this file passes two TNumeric values.
        /// </summary>
        private static class NumberOperations
        {
            public static int CompareTo(object o1, object o2)
            {
                if (o1 == null && o2 != null)
                {
                    return -1;
                }

                if (o1 == null && o2 == null)
                {
                    return 0;
                }

                if (o1 != null && o2 == null)
                {
                    return 1;
                }

                return ((IComparable)o1).CompareTo(o2);
            }
        }

        /// <summary>
        /// Set after the first render and cleared during disposal; it decides whether FinalizeUI
        /// runs.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }

#region ' initialize component model '

        #region ' initialize model '

        /// <summary>
        /// Validates the runtime license, then presets Min and Max to the type's full range.
        /// Because this runs before parameters are applied, any Min or Max the parent supplies
        /// replaces these defaults.
        /// </summary>
        public C1NumericBox()
        {
            RuntimeLicenseManager.Validate();

            InitializeModel();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        /// <summary>
        /// The UI is torn down only when disposing explicitly and after a first render. The flag is
        /// cleared so a repeated Dispose does not finalize again. The base disposal always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Detects a Nullable TNumeric, records IsNullable and looks up ranges for the underlying
        /// type. A boxed int can be unboxed as int?, so the casts below work for both forms.
        /// </summary>
        private void InitializeModel()
        {
            Type type = typeof(TNumeric);
            if (type.IsNullableType())
            {
                IsNullable = true;
                type = Nullable.GetUnderlyingType(type);
            }

            var ranges = GetRanges(type);

            Min = MinNumeric = (TNumeric)ranges.MinValue;
            Max = MaxNumeric = (TNumeric)ranges.MaxValue;
        }

        /// <summary>
        /// Releases the DotNetObjectReference, so the script can no longer call back into the
        /// bridge object.
        /// </summary>
        private void FinalizeUI()
        {
            _componentRef.Dispose();
        }
#endregion
#endregion
    }
}
