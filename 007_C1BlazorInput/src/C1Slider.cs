/*
 * Provides a single-thumb slider component whose parameters are stored through dependency
 * properties and whose layout and drag behavior are driven by a script module. SetParametersAsync
 * applies the incoming parameters. It then decides whether repeat areas need setting up and
 * whether element sizes must be fetched again, and runs InvalidateValues to clamp the value into a
 * single ThumbModel kept in _thumbs. BuildRenderTree draws the container, track, optional lower
 * and upper repeat areas, and the positioned thumb. InitializeAsync hands the element references
 * and a DotNetObjectReference to script and applies the sizes it returns. Script then calls back
 * through SliderComponentReference for key, pointer and repeat events, and Dispose releases that
 * reference and the theme.
 */
using C1.CodeGeneration;
using C1.Blazor.Core;
using C1.Blazor.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Represents a slider control for selecting a value from a range,
    /// allowing for both discrete values and a continuous selection process.
    /// </summary>
    [C1Control(GenerateTheme = true)]
    public class C1Slider : SliderBase
    {
        /// <summary>
        /// Created in InitializeAsync and passed to script so it can call the
        /// SliderComponentReference methods; FinalizeUI disposes it only when IsUIInitialized is
        /// true.
        /// </summary>
        private DotNetObjectReference<SliderComponentReference> _componentRef;

        /// <summary>
        /// Starts as the Thumb strategy to match the default ScrollBehavior of Thumb.
        /// InvalidateScrollBehaviorStrategy swaps it when ScrollBehavior changes, and
        /// SetParametersAsync reads its Behavior as the behavior that was in force before new
        /// parameters arrived.
        /// </summary>
        private SliderScrollBehaviorStrategy _scrollBehaviorStrategy = new SliderScrollBehaviorThumbStrategy();

        /// <summary>
        /// False until script initialization returns sizes; while false, BuildRenderTree forces the
        /// container to flex display.
        /// </summary>
        private bool _isSizeSet;

        #region ** properties

        #region ** Enabled

        /// <summary>
        /// Reads and writes of IsEnabled go through IsEnabledProperty, not through this field.
        /// </summary>
        [C1DependencyProperty]
        private bool _isEnabled = true;

        /// <summary>
        /// Identifies the <see cref="IsEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
             DependencyPropertyEx.Register<C1Slider, bool>(nameof(IsEnabled),
                 true,
                 null,
                 (c, o, n) => { },
                 null,
                 false
                 );

        /// <summary>
        /// Gets or sets a value indicating whether the control is responding to user interactions.
        /// </summary>
        [Parameter]
        public bool IsEnabled
        {
            // The value comes from IsEnabledProperty, whose registered default is true.
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        #endregion

        #region ** Orientation

        /// <summary>
        /// Reads and writes of Orientation go through OrientationProperty; the registered default
        /// is Horizontal, which BuildRenderTree lowercases into CSS class names.
        /// </summary>
        [C1DependencyProperty]
        private Orientation _orientation;

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyPropertyEx.Register<C1Slider, Orientation>(nameof(Orientation),
                Orientation.Horizontal,
                null,
                (c, o, n) => { },
                null,
                false);

        /// <summary>
        /// Gets or sets the orientation of the <see cref="C1Slider"/>.
        /// </summary>
        [Parameter]
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        #endregion

        #region ** Minimum

        /// <summary>
        /// This field is the working lower bound written by InvalidateValues, separate from the
        /// Minimum property; GetMinimum returns it to the base class. A change to Minimum only
        /// marks _valuesParameterChanged.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(ValuesParameterUpdated))]
        private double _minimum;
        /// <summary>
        /// Identifies the <see cref="Minimum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyPropertyEx.Register<C1Slider, double>(nameof(Minimum),
                0d,
                null,
                (c, o, n) => c.ValuesParameterUpdated(),
                null,
                false
                );

        /// <summary>
        /// Gets or sets the minimum value for the range of values at the interval previously specified by the <see cref="SliderBase.Interval"/> property.
        /// </summary>
        [Parameter]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        #endregion

        #region ** Maximum

        /// <summary>
        /// InvalidateValues raises this working bound to _minimum when the range is inverted. For
        /// example, Minimum 50 and Maximum 20 give a working range of 50 to 50, while the Maximum
        /// property still returns 20.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(ValuesParameterUpdated))]
        private double _maximum = 100d;

        /// <summary>
        /// Identifies the <see cref="Maximum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
             DependencyPropertyEx.Register<C1Slider, double>(nameof(Maximum),
                 100,
                 null,
                 (c, o, n) => c.ValuesParameterUpdated(),
                 null,
                 false
                 ); // pass the thumb value validation to Invalidate.

        /// <summary>
        /// Gets or sets the maximum value for the range of values at the interval previously specified by the <see cref="SliderBase.Interval"/> property.
        /// </summary>
        [Parameter]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        #endregion

        #region ** Value

        /// <summary>
        /// Holds the value behind the Value property; its change callback both marks the values as
        /// changed and raises ValueChanged.
        /// </summary>
        [C1DependencyProperty(OnChangedEvent = true, OnChangedCallback = nameof(ValuesParameterUpdated))]
        private double _value;

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
             DependencyPropertyEx.Register<C1Slider, double>(nameof(Value),
                 0,
                 null,
                 async (c, o, n) =>
                 {
                     // Inside SetParametersAsync this flag decides whether InvalidateValues runs;
                     // a change made outside that call is cleared at the start of the next
                     // SetParametersAsync.
                     c.ValuesParameterUpdated();
                     // ValueChanged fires once for every Value change, including changes made by the
                     // parent. A thumb moved by the user stores its value here, so the parent handing
                     // that value back is no change. The call is awaited, so a handler's error is not lost.
                     await c.ValueChanged.InvokeAsync(c.Value);
                 },
                 null,
                 false
                 ); // pass the thumb value validation to Invalidate.

        /// <summary>
        /// Cleared at the start of each SetParametersAsync and set by the Minimum, Maximum and
        /// Value change callbacks while parameters are applied.
        /// </summary>
        protected bool _valuesParameterChanged;

        /// <summary>
        /// Gets or sets the value of the <see cref="C1Slider"/>.
        /// </summary>
        [Parameter]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Only marks the change; the clamping itself is deferred to InvalidateValues in
        /// SetParametersAsync, so several changed parameters cost one pass.
        /// </summary>
        private void ValuesParameterUpdated()
        {
            _valuesParameterChanged = true;
        }

        /// <summary>
        /// Gets or sets function invoked when the <see cref="Value"/> property is changed.
        /// </summary>
        [Parameter] 
        public EventCallback<double> ValueChanged { get; set; }

        #endregion

        #region ** TrackStyle

        /// <summary>
        /// When the slider is disabled, BuildRenderTree renders this style through
        /// EnrichDisabledC1Style with the theme's disabled background brush instead of using it
        /// directly.
        /// </summary>
        [C1DependencyProperty]
        private C1Style _trackStyle = new C1Style();

        /// <summary>
        /// Identifies the <see cref="TrackStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TrackStyleProperty =
            DependencyPropertyEx.Register<C1Slider, C1Style>(nameof(TrackStyle),
                new C1Style(),
                null,
                (c, o, n) => { },
                null,
                false);

        /// <summary>
        /// Gets or sets the supported splitted styles of the track <see cref="C1Style"/>.
        /// </summary>
        [Parameter]
        public C1Style TrackStyle
        {
            get { return (C1Style)GetValue(TrackStyleProperty); }
            set { SetValue(TrackStyleProperty, value); }
        }

        #endregion

        #region ** ThumbStyle

        /// <summary>
        /// Cleared at the start of SetParametersAsync and set by the ThumbStyle callback; it is one
        /// of the triggers for FetchElementsSizeFromStyleRequested.
        /// </summary>
        private bool _thumbSizeChanged;
        [C1DependencyProperty(OnChangedCallback = nameof(ThumbStyleParameterUpdated), OnChangedNeedsValues = true)]
        private C1Style _thumbStyle;
        /// <summary>
        /// Identifies the <see cref="ThumbStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbStyleProperty =
             DependencyPropertyEx.Register<C1Slider, C1Style>(nameof(ThumbStyle),
                 null,
                 null,
                 (c, o, n) => c.ThumbStyleParameterUpdated(o, n),
                 null,
                 false);

        /// <summary>
        /// Needs both the old and new style so it can compare their sizes, as requested by
        /// OnChangedNeedsValues.
        /// </summary>
        private void ThumbStyleParameterUpdated(C1Style o, C1Style n)
        {
            // Merges the new style into the thumb right away when a thumb already exists; before
            // the first InvalidateValues there is no thumb and this does nothing.
            InvalidateThumbStyle();
            // Null-safe comparison: an old null style and a new style with a Width give true,
            // while two null styles give false, so only a size change forces the sizes to be
            // fetched again.
            _thumbSizeChanged = n?.Width != o?.Width || n?.Height != o?.Height;
        }

        /// <summary>
        /// Gets or sets the supported <see cref="C1Style"/> of the thumb element.
        /// </summary>
        [Parameter]
        public C1Style ThumbStyle
        {
            get { return (C1Style)GetValue(ThumbStyleProperty); }
            set { SetValue(ThumbStyleProperty, value); }
        }

        #endregion

        #region ** ScrollBehavior

        /// <summary>
        /// A change calls InvalidateScrollBehaviorStrategy, so the strategy object always follows
        /// the newest ScrollBehavior value that it handles.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(InvalidateScrollBehaviorStrategy))]
        private SliderScrollBehavior _scrollBehavior = SliderScrollBehavior.Thumb;

        /// <summary>
        /// Identifies the <see cref="ScrollBehavior"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBehaviorProperty =
             DependencyPropertyEx.Register<C1Slider, SliderScrollBehavior>(nameof(ScrollBehavior),
                 SliderScrollBehavior.Thumb,
                 null,
                 (c, o, n) => c.InvalidateScrollBehaviorStrategy(),
                 null,
                 false
                 );

        /// <summary>
        /// Gets or sets the <see cref="SliderScrollBehavior"/> value that identifies the default scroll behavior of <see cref="C1Slider"/> control.
        /// </summary>
        [Parameter]
        public SliderScrollBehavior ScrollBehavior
        {
            get { return (SliderScrollBehavior)GetValue(ScrollBehaviorProperty); }
            set { SetValue(ScrollBehaviorProperty, value); }
        }

        // For internal use only. Not to be included in public API docs.
        // this is to avoid errors when trying to set properties when the component is not rendered.
        /// <summary>
        /// Checks if <see cref="C1Slider"/> has been initialized.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }
        #endregion

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1Slider"/> has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Reading Thumb needs at least one node in _thumbs; InvalidateValues adds that node when
        /// the list is empty.
        /// </summary>
        private SliderBase.ThumbModel Thumb => ThumbNode.Value;

        /// <summary>
        /// The slider uses only the first node of the base class's thumb list.
        /// </summary>
        private LinkedListNode<ThumbModel> ThumbNode => _thumbs.First;

        /// <summary>
        /// Repeat areas are rendered and stepped only when the slider is enabled and scrolling is
        /// not None.
        /// </summary>
        private bool IsRepeatButtonsUsed => ScrollBehavior != SliderScrollBehavior.None && IsEnabled;

        /// <summary>
        /// The theme is resolved on first access of Theme; Dispose disposes it only if it was
        /// actually created.
        /// </summary>
        private Lazy<ThemeEx> _getThemeFunc;
        internal ThemeEx Theme => _getThemeFunc.Value;

        #endregion

        #region ** Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Slider"/> class.
        /// </summary>
        public C1Slider()
        {
            // Deferred, so the theme lookup for this component happens only when rendering first
            // needs a themed brush.
            _getThemeFunc = new Lazy<ThemeEx>(() => ThemeEx.ForContext(this));
            RuntimeLicenseManager.Validate();
        }
        #endregion

        #region ** overrides

        /// <inheritdoc/>
        protected override async Task InitializeAsync()
        {
            // The reference must exist before the script call, because script keeps it to call
            // back into this component.
            _componentRef = DotNetObjectReference.Create(new SliderComponentReference(this));

            SliderInitializationParams initParams = null;
            // If script initialization throws a JSException, the method returns early. _isSizeSet
            // then stays false, no sizes are applied, and element transitions are not turned on.
            try
            {
                initParams = await Js.InvokeAsync<SliderInitializationParams>(
                   "GaldaZo.initC1Slider",
                    _containerElem,
                    _trackElem,
                    Thumb.Element,
                    _thumbOverlayElem,
                    _lowerRepeatElem,
                    _upperRepeatElem,
                    Delay,
                    Interval,
                    _componentRef);
            }
            catch(JSException)
            {
                return;
            }

            // Stored from the initialization result for use by the base class.
            _complementId = initParams.ComplementId;

            // The array must hold at least six entries, which are passed in order to
            // UpdateSizeParameters.
            double[] sizes = initParams.Sizes;
            UpdateSizeParameters(sizes[0], sizes[1], sizes[2], sizes[3], sizes[4], sizes[5]);
            // From now on BuildRenderTree no longer forces flex display on the container.
            _isSizeSet = true;
            // make split sliders be rendered, and invalidate it after that to run thumb repeat timer.
            StateHasChanged();

            // Transitions are turned on only after the sizes are applied and a render is
            // requested.
            TurnOnElementsTransition();
        }

        /// <inheritdoc/>
        public override async Task SetParametersAsync(ParameterView parameters)
        {
            // Captured before the new parameters are applied, so the comparisons below can tell
            // what changed in this call.
            bool wasEnabled = IsEnabled;
            var prevScrollBehavior = _scrollBehaviorStrategy.Behavior;
            // Both flags are cleared here so that only callbacks fired by this parameter set can
            // raise them.
            _thumbSizeChanged = _valuesParameterChanged = false;
            // Assigns through the property setters, which fire the dependency property callbacks
            // that set the flags above and may swap the scroll strategy.
            parameters.SetParameterProperties(this);
            // True when repeat areas are used now but were not before. For example, enabling a
            // slider whose behavior is Thumb gives true, and switching from None to Thumb while
            // enabled also gives true.
            RepeatButtonInitializationRequested = IsRepeatButtonsUsed && (prevScrollBehavior == SliderScrollBehavior.None || !wasEnabled);
            // After initialization, sizes are fetched again when an explicit Style width or height
            // differs from the measured container size, or when the thumb size changed.
            FetchElementsSizeFromStyleRequested = IsInitialized
                && ((Style.Width.HasValue && Style.Width != (C1StyleLength)_containerWidth)
                    || (Style.Height.HasValue && Style.Height != (C1StyleLength)_containerHeight)
                    || _thumbSizeChanged);
            // The first call always runs InvalidateValues so that the thumb is created; later
            // calls run it only when Minimum, Maximum or Value changed.
            if (_valuesParameterChanged || !IsInitialized)
                InvalidateValues();
            // Parameters are already assigned, so the base class gets an empty view and only runs
            // its own lifecycle steps.
            await base.SetParametersAsync(ParameterView.Empty);
        }
        #endregion

        #region ** methods

        /// <summary>
        /// Executes rendering actions that requires the <see cref="C1Slider"/> to be initialized so the element is generated.
        /// </summary>
        /// <param name="firstRender">A <see cref="bool"/> value that identifies if this is the first time the <see cref="C1Slider"/> is rendered.</param>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                // Marks the UI as rendered, which Dispose checks before releasing the script
                // reference.
                IsUIInitialized = true;
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose skips all cleanup but still reaches base.Dispose.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }

                    // The theme is disposed only if the lazy value was created, so disposing never
                    // triggers a theme lookup.
                    if (_getThemeFunc != null && _getThemeFunc.IsValueCreated)
                    {
                        _getThemeFunc.Value.Dispose();
                    }
                    // Clearing the field makes any later access to Theme throw instead of
                    // returning a disposed theme.
                    _getThemeFunc = null;
                }
                IsDisposed = true;
            }
            base.Dispose(disposing);
        }

        private void FinalizeUI()
        {
            _componentRef.Dispose();
        }

        /// <summary>
        /// Every property setter writes through its DependencyProperty here, which is where the
        /// registered change callbacks are reached.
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
        /// Skips when there is no thumb yet or when ThumbStyle is null or empty, so an empty
        /// ThumbStyle leaves the thumb's current style as it is.
        /// </summary>
        private void InvalidateThumbStyle()
        {
            if (ThumbNode != null && ThumbStyle != null && !ThumbStyle.IsEmpty)
            {
                // Merge runs on a new C1Style built from ThumbStyle, not on ThumbStyle itself, and
                // the result replaces the thumb's style.
                C1Style copiedStyle = new C1Style(ThumbStyle);
                copiedStyle.Merge(Thumb.Style);

                Thumb.Style = copiedStyle;
            }
        }

        /// <summary>
        /// Builds the working range and places the clamped value on the thumb. For example, Minimum
        /// 0, Maximum 100 and Value 150 put the thumb at 100, while a NaN Value puts it at the
        /// minimum, 0.
        /// </summary>
        private void InvalidateValues()
        {
            _minimum = Minimum;
            _maximum = Maximum;

            if (_minimum > _maximum)
            {
                _maximum = _minimum;
            }

            double tempValue = Value;

            if (double.IsNaN(tempValue))
            {
                tempValue = _minimum;
            }

            if (_thumbs.Count == 0)
            {
                // The first call creates the single thumb with a setter that writes Value, then
                // applies ThumbStyle to it.
                _thumbs.AddFirst(new SliderBase.ThumbModel(
                    v => Value = v,
                    Math.Min(Math.Max(tempValue, _minimum), _maximum), 0));
                InvalidateThumbStyle();
            }
            else
            {
                Thumb.Value = Math.Min(Math.Max(tempValue, _minimum), _maximum);
            }

            // When clamping moved the value, for example 150 to 100, the thumb is notified; the
            // thumb holds the setter that writes Value.
            if (Thumb.Value != Value)
            {
                Thumb.NotifyUpdate();
            }
        }

        /// <summary>
        /// Only None and Thumb are handled; any other value keeps the previous strategy.
        /// </summary>
        private void InvalidateScrollBehaviorStrategy()
        {
            switch(ScrollBehavior)
            {
                case SliderScrollBehavior.None:
                    _scrollBehaviorStrategy = new SliderScrollBehaviorNoneStrategy();
                    break;
                case SliderScrollBehavior.Thumb:
                    _scrollBehaviorStrategy = new SliderScrollBehaviorThumbStrategy();
                    break;
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Major Code Smell", "S0002:Non-test code should not be called by test code only", Justification = "<Pending>")]
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Lowercased for CSS class names, for example "c1-slider-horizontal".
            var orientation = Orientation.ToString().ToLowerInvariant();
            builder.OpenElement(0, "div");
            // identify the component to its corresponding part in the theme (Generic.min.css).
            builder.AddAttribute(1, "c1-content-part");

            builder.AddAttribute(2, "class", $"c1-slider c1-slider-{orientation}");
            // prevent from getting truncated to default size and changes due newly calculated size.
            C1Style style = new C1Style(Style);

            // The disabled look, with a grayscale filter added, is applied only when Style has
            // content; an empty Style stays as it is even when disabled.
            if (!IsEnabled && !style.IsEmpty)
            {
                style = EnrichDisabledC1Style(Style);
                style["filter"] = "grayscale(1)";
            }

            // Until script reports sizes the container is shown as flex.
            if (!_isSizeSet)
                style.Display = C1StyleDisplay.Flex;
            
            builder.AddAttribute(3, "Style", style);
            builder.AddElementReferenceCapture(4, elemRef => _containerElem = elemRef);
        
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "style", _innerStyle);

                // Each region has its own sequence numbers, so the track, repeat areas and thumb
                // can reuse numbers such as 10 to 13 without clashing in Blazor's diff.
                builder.OpenRegion(10);
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "Style", IsEnabled ? TrackStyle : EnrichDisabledC1Style(TrackStyle, Theme.DisabledBackgroundBrush));
                builder.AddAttribute(12, "Class", $"c1-slider-track-{orientation}");
                builder.AddElementReferenceCapture(13, element => _trackElem = element);
                builder.CloseElement();
                builder.CloseRegion();

                if (IsRepeatButtonsUsed)
                {
                    // The repeat areas cover the track on each side of the thumb. Horizontally,
                    // with container width 200, thumb size 20 and thumb position 40, the lower
                    // area is 40px wide and the upper area is 200 - 20 - 40 = 140px wide.
                    double thumbPosition = GetThumbElementPosition(Thumb);

                    // Vertically the lower area sits at the bottom with height containerHeight -
                    // thumbSize - position, clamped at 0 so it never goes negative.
                    string lowerRepeatStyle = Orientation == SliderOrientation.Vertical
                        ? $"position: Absolute; pointer-events: auto; bottom: 0px; width: 100%; height: {Math.Max(0, _containerHeight - _thumbSize - thumbPosition)}px;"
                        : $"position: Absolute; pointer-events: auto; left: 0px; height: 100%; width: {thumbPosition}px;";

                    builder.OpenRegion(11);
                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "Style", lowerRepeatStyle);
                    builder.AddElementReferenceCapture(12, element => _lowerRepeatElem = element);
                    builder.CloseElement();
                    builder.CloseRegion();

                    string upperRepeatStyle = Orientation == SliderOrientation.Vertical
                        ? $"position: Absolute; pointer-events: auto; top: 0px; width: 100%; height: {thumbPosition}px;"
                        : $"position: Absolute; pointer-events: auto; right: 0px; height: 100%; width: {Math.Max(0, _containerWidth - _thumbSize - thumbPosition)}px;";

                    builder.OpenRegion(12);
                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "Style", upperRepeatStyle);
                    builder.AddElementReferenceCapture(12, element => _upperRepeatElem = element);
                    builder.CloseElement();
                    builder.CloseRegion();
                }

                builder.OpenRegion(30);

                // The thumb's position is written onto its style as a pixel Top or Left before the
                // style is rendered.
                var thumbStyle = Thumb.Style;

                if (GetOrientation() == SliderOrientation.Vertical)
                {
                    thumbStyle.Top = new C1StyleLength(GetThumbElementPosition(Thumb), C1StyleLengthUnit.Pixel);
                }
                else
                {
                    thumbStyle.Left = new C1StyleLength(GetThumbElementPosition(Thumb), C1StyleLengthUnit.Pixel);
                }

                builder.OpenElement(20, "span");
                builder.AddAttribute(21, "class", $"c1-slider-thumb c1-slider-thumb-{orientation}");
                builder.AddAttribute(22, "style",
                    IsEnabled
                    ? thumbStyle
                    : EnrichDisabledC1Style(thumbStyle, Theme.DisabledTextBrush));
                // Script reports pointer-down with an integer thumb id, which is passed on to
                // ThumbOnPointerDown.
                builder.AddAttribute(23, "thumbid", Thumb.Id);

                if(IsEnabled)
                {
                    // tabindex is written only when enabled, so a disabled thumb is left out of
                    // keyboard tab order; a null TabIndex becomes 0.
                    builder.AddAttribute(25, "tabindex", TabIndex ?? 0);
                }

                // Focus and blur go to the base class handlers, with focus passing the slider's
                // only thumb node.
                builder.AddAttribute(26, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(
                    this,
                    args => ThumbGotFocus(ThumbNode)));
                builder.AddAttribute(28, "onblur", EventCallback.Factory.Create<FocusEventArgs>(
                    this,
                    args => ThumbLostFocus()));

                // This reference is what InitializeAsync passes to script as the thumb element.
                builder.AddElementReferenceCapture(30,
                    element => Thumb.Element = element);
                builder.OpenElement(40, "span");
                builder.AddAttribute(41, "class", "thumb-overlay");
                builder.AddElementReferenceCapture(42, elem => _thumbOverlayElem = elem);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseRegion();

                builder.OpenComponent<C1.Blazor.Core.C1View.RenderSynchronizer>(100);
                builder.CloseComponent();
        
                builder.CloseElement();
            builder.CloseElement();
        }
        #endregion

        /// <summary>
        /// Steps down by ValueChange through the current strategy; under None it does nothing.
        /// </summary>
        private void LowerRepeatClick()
        {
            _scrollBehaviorStrategy.Execute(this, -ValueChange);
        }

        /// <summary>
        /// Steps up by ValueChange through the current strategy.
        /// </summary>
        private void UpperRepeatClick()
        {
            _scrollBehaviorStrategy.Execute(this, ValueChange);
        }

        /// <inheritdoc/>
        protected override double GetMinimum()
        {
            // Returns the working bound from InvalidateValues, not the raw Minimum property, so
            // the base class always sees a range that is not inverted.
            return _minimum;
        }

        /// <inheritdoc/>
        protected override double GetMaximum() => _maximum;

        /// <inheritdoc/>
        protected override bool GetIsEnabled() => IsEnabled;

        /// <inheritdoc/>
        protected override C1.Blazor.Core.Orientation GetOrientation() => Orientation;


        /// <summary>
        /// Representation of JS callbacks
        /// </summary>
        private class SliderComponentReference
        {
            private readonly C1Slider _slider;

            /// <summary>
            /// These attributes keep the callback methods when the app is trimmed, since script
            /// invokes them only by name.
            /// </summary>
            [DynamicDependency("ThumbOnKeyDown")]
            [DynamicDependency("ThumbOnPointerDown")]
            [DynamicDependency("ThumbOnPointerMove")]
            [DynamicDependency("ThumbOnPointerUp")]
            [DynamicDependency("LowerRepeatClick")]
            [DynamicDependency("UpperRepeatClick")]
            public SliderComponentReference(C1Slider slider)
            {
                _slider = slider;
            }

            /// <summary>
            /// Each callback forwards script events straight to the slider without checking its
            /// state.
            /// </summary>
            [JSInvokable]
            public void ThumbOnKeyDown(string keyCode)
            {
                _slider.ThumbOnKeyDown(keyCode);
            }

            [JSInvokable]
            public void ThumbOnPointerDown(int thumbId)
            {
                _slider.ThumbOnPointerDown(thumbId);
            }

            [JSInvokable]
            public void ThumbOnPointerMove(double offsetX, double offsetY)
            {
                _slider.ThumbOnPointerMove(offsetX, offsetY);
            }

            [JSInvokable]
            public void ThumbOnPointerUp()
            {
                _slider.ThumbOnPointerUp();
            }

            [JSInvokable]
            public void LowerRepeatClick() => _slider.LowerRepeatClick();

            [JSInvokable]
            public void UpperRepeatClick() => _slider.UpperRepeatClick();
        }

        /// <summary>
        /// Strategy chosen from ScrollBehavior for repeat-area clicks; Behavior lets
        /// SetParametersAsync learn the behavior that was in force before new parameters.
        /// </summary>
        private abstract class SliderScrollBehaviorStrategy
        {
            public abstract SliderScrollBehavior Behavior { get; }
            public abstract void Execute(C1Slider slider, double valueDelta);
        }

        private class SliderScrollBehaviorNoneStrategy : SliderScrollBehaviorStrategy
        {
            public override SliderScrollBehavior Behavior => SliderScrollBehavior.None;
            /// <summary>
            /// Used for ScrollBehavior None, so repeat clicks do not change the value.
            /// </summary>
            public override void Execute(C1Slider slider, double valueDelta)
            {
                // no-op
            }
        }

        private class SliderScrollBehaviorThumbStrategy : SliderScrollBehaviorStrategy
        {
            public override SliderScrollBehavior Behavior => SliderScrollBehavior.Thumb;

            /// <summary>
            /// Turns transitions on first, then moves the thumb by the signed delta through the
            /// base class's ChangeThumbValue.
            /// </summary>
            public override void Execute(C1Slider slider, double valueDelta)
            {
                slider.TurnOnElementsTransition();
                slider.ChangeThumbValue(slider.ThumbNode, valueDelta);
            }
        }
    }
}
