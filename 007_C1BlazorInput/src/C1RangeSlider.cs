/*
 * Renders a two-thumb range slider as a Blazor component and keeps its lower and upper values
 * inside a clamped minimum/maximum range. Parameters are stored through dependency properties
 * whose change callbacks set flags. SetParametersAsync reads those flags to clamp values into two
 * ThumbModel entries, the first for the lower thumb and the last for the upper thumb.
 * BuildRenderTree lays out the track, optional repeat areas, the range track and both thumbs at
 * pixel positions from RangeDefaultPositionStrategy. InitializeAsync hands the captured elements
 * and a DotNetObjectReference to JavaScript, which calls back with pointer, key and repeat events;
 * thumbs must exist and be rendered before it runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Orientation = C1.Blazor.Core.Orientation;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Control for selecting a range from a range of values.
    /// </summary>
    [C1Control(GenerateTheme = true)]
    public class C1RangeSlider : SliderBase
    {
        // JS component reference.
        private DotNetObjectReference<RangeSliderComponentReference> _componentRef { get; set; }

        /// <summary>
        /// Starts as the Thumb strategy to match the ScrollBehavior default. It is replaced only by
        /// InvalidateScrollBehaviorStrategy. SetParametersAsync reads its Behavior as the setting
        /// in force before the new parameters arrive.
        /// </summary>
        private RangeSliderScrollBehaviorStrategy _scrollBehaviorStrategy = new RangeSliderScrollBehaviorThumbStrategy();

        // Value parameter changed flag.
        private bool _thumbSizeChanged, _valuesParameterChanged;

        // Range style.
        private C1Style _rangeStyle = new C1Style();

        // Particular elements.
        private ElementReference _rangeTrackElem;

        /// <summary>
        /// Stays false until InitializeAsync has received the measured sizes. While false, the
        /// container renders with ContentBox display.
        /// </summary>
        private bool _isSizeSet;

        /// <summary>
        /// Creating the theme lazily lets Dispose use IsValueCreated to tell whether there is a
        /// theme to dispose.
        /// </summary>
        private Lazy<ThemeEx> _getThemeFunc;

        #region C1Property

        [C1DependencyProperty()]
        private bool _isEnabled = true;

        [C1DependencyProperty()]
        private Orientation _orientation;

        /// <summary>
        /// The public Minimum/Maximum getters read the dependency property, not this field.
        /// InvalidateValues overwrites _minimum and _maximum with the effective range.
        /// GetMinimum/GetMaximum, the z-order logic and the position strategy all use that range.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(ValuesParameterUpdated))]
        private double _minimum;

        [C1DependencyProperty(OnChangedCallback = nameof(ValuesParameterUpdated))]
        private double _maximum = 100;

        [C1DependencyProperty(OnChangedEvent = true, OnChangedCallback = nameof(ValuesParameterUpdated))]
        private double _lowerValue;

        [C1DependencyProperty(OnChangedEvent = true, OnChangedCallback = nameof(ValuesParameterUpdated))]
        private double _upperValue = 100;

        [C1DependencyProperty()]
        private C1Style _trackStyle = new C1Style();

        /// <summary>
        /// Setting this merges the new style into _rangeStyle. The range track's position and size
        /// are still written onto _rangeStyle at render time.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(RangeTrackStyleParameterUpdated))]
        private C1Style _rangeTrackStyle;

        /// <summary>
        /// OnChangedNeedsValues makes the callback receive the old and new style, which it compares
        /// to detect a thumb size change.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(LowerThumbStyleParameterUpdated), OnChangedNeedsValues = true)]
        private C1Style _lowerThumbStyle;

        [C1DependencyProperty(OnChangedCallback = nameof(UpperThumbStyleParameterUpdated), OnChangedNeedsValues = true)]
        private C1Style _upperThumbStyle;

        /// <summary>
        /// Changing the behavior swaps the strategy object used by the repeat-click handlers.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(InvalidateScrollBehaviorStrategy))]
        private RangeSliderScrollBehavior _scrollBehavior = RangeSliderScrollBehavior.Thumb;

        [C1DependencyProperty()]
        private EventHandler _valueChanged;

        #endregion

        #region C1Property Update Methods

        /// <summary>
        /// SetParametersAsync clears this flag before applying parameters. Any Minimum, Maximum,
        /// LowerValue or UpperValue assignment during that pass sets it again, which makes
        /// InvalidateValues run. Assignments made by the thumb models also set it; the next
        /// parameter pass clears it.
        /// </summary>
        private void ValuesParameterUpdated()
        {
            _valuesParameterChanged = true;
        }

        private void RangeTrackStyleParameterUpdated()
        {
            // A null or empty style leaves _rangeStyle unchanged.
            if (RangeTrackStyle != null && !RangeTrackStyle.IsEmpty)
            {
                // The parameter is cloned and the clone becomes _rangeStyle. Later
                // Top/Left/Width/Height writes from InvalidateRangeTrackStyle therefore land on
                // the copy, not on the caller's object.
                var rangeTrackStyle = (C1Style)RangeTrackStyle.Clone();
                rangeTrackStyle.Merge(_rangeStyle);
                _rangeStyle = rangeTrackStyle;
            }
        }

        private void LowerThumbStyleParameterUpdated(C1Style o, C1Style n)
        {
            // Does nothing while no thumbs exist. InvalidateValues applies the style when it
            // creates the thumbs.
            InvalidateLowerThumbStyle();
            // True when width or height differs between the old and new style; null-conditional
            // access treats a null style like one with no size. For example, going from null to a
            // style with Width 20 gives true. The flag then drives
            // FetchElementsSizeFromStyleRequested.
            _thumbSizeChanged = n?.Width != o?.Width || n?.Height != o?.Height;
        }

        private void UpperThumbStyleParameterUpdated(C1Style o, C1Style n)
        {
            InvalidateUpperThumbStyle();
            _thumbSizeChanged = n?.Width != o?.Width || n?.Height != o?.Height;
        }

        #endregion

        #region Internal Models

        /// <summary>
        /// Gets the lower thumb model.
        /// </summary>
        protected ThumbModel LowerThumb => LowerThumbNode.Value;

        /// <summary>
        /// Gets the lower thumb node, or null if no thumbs have been created.
        /// </summary>
        protected LinkedListNode<ThumbModel> LowerThumbNode => _thumbs.First;

        /// <summary>
        /// Gets the upper thumb model.
        /// </summary>
        protected ThumbModel UpperThumb => UpperThumbNode.Value;

        /// <summary>
        /// Gets the upper thumb node, or null if no thumbs have been created.
        /// </summary>
        protected LinkedListNode<ThumbModel> UpperThumbNode => _thumbs.Last;

        #endregion // Internal Models

        #region Parameters

        /// <summary>
        /// Gets or sets the control's enabled value.
        /// </summary>
        [Parameter]
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets an orientation of the control.
        /// </summary>
        /// <value>
        /// <see cref="C1.Blazor.Core.Orientation"/> value. Default = <see cref="C1.Blazor.Core.Orientation.Horizontal"/>.
        /// </value>
        [Parameter]
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum possible value for the range.
        /// </summary>
        /// <remarks>
        /// If Minimum is larger than Maximum, then the Maximum is set to equal Minimum.
        /// If LowerValue is smaller than Minimum, then the LowerValue is reset to equal Minimum.
        /// If LowerValue is larger than Maximum, then the LowerValue is set to equal Maximum (and also Minimum).
        /// If UpperValue is smaller than Minimum, then the UpperValue is reset to equal Minimum (and also Maximum).
        /// If UpperValue is larger than Maximum, then the UpperValue reset to equal Maximum.
        /// </remarks>
        [Parameter]
        public double Minimum
        {
            // Returns the stored parameter, which may differ from the clamped _minimum used for
            // layout.
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum possible value for the range.
        /// </summary>
        /// <remarks>
        /// If Minimum is larger than Maximum, then the Maximum is set to equal Minimum.
        /// If LowerValue is smaller than Minimum, then the LowerValue is reset to equal Minimum.
        /// If LowerValue is larger than Maximum, then the LowerValue is set to equal Maximum (and also Minimum).
        /// If UpperValue is smaller than Minimum, then the UpperValue is reset to equal Minimum (and also Maximum).
        /// If UpperValue is larger than Maximum, then the UpperValue reset to equal Maximum.
        /// </remarks>
        [Parameter]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the lower thumb in the range.
        /// </summary>
        /// <remarks>
        /// If LowerValue is smaller than Minimum, then the LowerValue is reset to equal Minimum.
        /// If LowerValue is larger than Maximum, then the LowerValue is set to equal Maximum.
        /// </remarks>
        [Parameter]
        public double LowerValue
        {
            // Returns the stored parameter. The lower thumb's clamped value can differ, and
            // InvalidateValues calls NotifyUpdate on the thumb when it does.
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the callback invoked when the lower value changes.
        /// </summary>
        [Parameter]
        public EventCallback<double> LowerValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the value of the upper thumb in the range.
        /// </summary>
        /// <remarks>
        /// If UpperValue is smaller than Minimum, then the UpperValue is reset to equal Minimum.
        /// If UpperValue is larger than Maximum, then the UpperValue is set to equal Maximum.
        /// </remarks>
        [Parameter]
        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the callback invoked when the upper value changes.
        /// </summary>
        [Parameter]
        public EventCallback<double> UpperValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the track style of the control.
        /// </summary>
        [Parameter]
        public Core.C1Style TrackStyle
        {
            get { return (Core.C1Style)GetValue(TrackStyleProperty); }
            set { SetValue(TrackStyleProperty, value); }
        }

        /// <summary>
        /// Gets the range track style of the control.
        /// </summary>
        [Parameter]
        public C1Style RangeTrackStyle
        {
            get { return (C1Style)GetValue(RangeTrackStyleProperty); }
            set { SetValue(RangeTrackStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the lower thumb style of the control.
        /// </summary>
        [Parameter]
        public C1Style LowerThumbStyle
        {
            get { return (C1Style)GetValue(LowerThumbStyleProperty); }
            set { SetValue(LowerThumbStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the upper thumb style of the control.
        /// </summary>
        [Parameter]
        public C1Style UpperThumbStyle
        {
            get { return (C1Style)GetValue(UpperThumbStyleProperty); }
            set { SetValue(UpperThumbStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the control's scroll behavior.
        /// </summary>
        [Parameter]
        public RangeSliderScrollBehavior ScrollBehavior
        {
            get { return (RangeSliderScrollBehavior)GetValue(ScrollBehaviorProperty); }
            set { SetValue(ScrollBehaviorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value changed handler.
        /// </summary>
        [Parameter]
        public EventHandler ValueChanged
        {
            // Invoked by the thumb models' setter callbacks after they write LowerValue or
            // UpperValue.
            get { return (EventHandler)GetValue(ValueChangedProperty); }
            set { SetValue(ValueChangedProperty, value); }
        }

        #endregion // Parameters

        #region DependencyProperty

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="IsEnabled"/> property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyPropertyEx.Register<C1RangeSlider, bool>(nameof(IsEnabled), true, null, (c, o, n) =>
            {
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="Orientation"/> property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyPropertyEx.Register<C1RangeSlider, Orientation>(nameof(Orientation), Orientation.Horizontal, null, (c, o, n) =>
            {
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="Minimum"/> property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyPropertyEx.Register<C1RangeSlider, double>(nameof(Minimum), 0, null, (c, o, n) =>
            {
                // Only marks values as changed; clamping is deferred to the next
                // SetParametersAsync pass.
                c.ValuesParameterUpdated();
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="Maximum"/> property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyPropertyEx.Register<C1RangeSlider, double>(nameof(Maximum), 100, null, (c, o, n) =>
            {
                c.ValuesParameterUpdated();
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="LowerValue"/> property.
        /// </summary>
        public static readonly DependencyProperty LowerValueProperty =
            DependencyPropertyEx.Register<C1RangeSlider, double>(nameof(LowerValue), 0, null, async (c, o, n) =>
            {
                c.ValuesParameterUpdated();
                // Awaits the binding callback with the value just stored, so a parent bound to
                // LowerValue sees the new value.
                await c.LowerValueChanged.InvokeAsync(c.LowerValue);
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="UpperValue"/> property.
        /// </summary>
        public static readonly DependencyProperty UpperValueProperty =
            DependencyPropertyEx.Register<C1RangeSlider, double>(nameof(UpperValue), 100, null, async (c, o, n) =>
            {
                c.ValuesParameterUpdated();
                // Same as the lower value: flags a re-clamp and notifies the binding callback with
                // the current UpperValue.
                await c.UpperValueChanged.InvokeAsync(c.UpperValue);
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="TrackStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty TrackStyleProperty =
            DependencyPropertyEx.Register<C1RangeSlider, C1Style>(nameof(TrackStyle), new C1Style(), null, (c, o, n) =>
            {
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="RangeTrackStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty RangeTrackStyleProperty =
            DependencyPropertyEx.Register<C1RangeSlider, C1Style>(nameof(RangeTrackStyle), null, null, (c, o, n) =>
            {
                // Recomputes the merged range track style whenever the parameter changes.
                c.RangeTrackStyleParameterUpdated();
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="LowerThumbStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty LowerThumbStyleProperty =
            DependencyPropertyEx.Register<C1RangeSlider, C1Style>(nameof(LowerThumbStyle), null, null, (c, o, n) =>
            {
                // Passes both the old and new style so the size comparison can be made.
                c.LowerThumbStyleParameterUpdated(o, n);
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="UpperThumbStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty UpperThumbStyleProperty =
            DependencyPropertyEx.Register<C1RangeSlider, C1Style>(nameof(UpperThumbStyle), null, null, (c, o, n) =>
            {
                c.UpperThumbStyleParameterUpdated(o, n);
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="ScrollBehavior"/> property.
        /// </summary>
        public static readonly DependencyProperty ScrollBehaviorProperty =
            DependencyPropertyEx.Register<C1RangeSlider, RangeSliderScrollBehavior>(nameof(ScrollBehavior), RangeSliderScrollBehavior.Thumb, null, (c, o, n) =>
            {
                // Rebuilds the strategy while parameters are being applied. SetParametersAsync has
                // already captured the previous behavior by then.
                c.InvalidateScrollBehaviorStrategy();
            });

        /// <summary>
        /// <see cref="DependencyProperty"/> for <see cref="ValueChanged"/> property.
        /// </summary>
        public static readonly DependencyProperty ValueChangedProperty =
            DependencyPropertyEx.Register<C1RangeSlider, EventHandler>(
                nameof(ValueChanged), null, null, (c, o, n) => { });

        #endregion // DependencyProperty

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RangeSlider" /> class.
        /// </summary>
        public C1RangeSlider()
        {
            // The theme is resolved for this control only on the first access to Theme.
            _getThemeFunc = new Lazy<ThemeEx>(() => ThemeEx.ForContext(this));

            RuntimeLicenseManager.Validate();
        }

        /// <inheritdoc/>
        protected override async Task InitializeAsync()
        {
            // Created before the JavaScript call so JavaScript can invoke the JSInvokable methods
            // of RangeSliderComponentReference. FinalizeUI disposes it.
            _componentRef = DotNetObjectReference.Create(new RangeSliderComponentReference(this));

            SliderInitializationParams initializationParams = null;
            try
            {
                // Passes every captured element, including the two thumbs and the repeat areas,
                // along with Delay, Interval and the callback reference. The repeat-area
                // references are only captured if IsRepeatButtonsUsed was true when rendering.
                initializationParams = await Js.InvokeAsync<SliderInitializationParams>("GaldaZo.initC1RangeSlider",
                    _containerElem, _trackElem, _rangeTrackElem, LowerThumb.Element, UpperThumb.Element, _thumbOverlayElem,
                    _lowerRepeatElem, _upperRepeatElem, Delay, Interval, _componentRef);
            }
            catch (JSException)
            {
                // On a JavaScript failure, the method returns before sizes are applied. _isSizeSet
                // stays false, so the container keeps its ContentBox display and transitions are
                // not turned on.
                return;
            }

            _complementId = initializationParams.ComplementId;
            double[] sizes = initializationParams.Sizes;
            // The six returned sizes are passed to the base size update in the order JavaScript
            // returned them.
            UpdateSizeParameters(sizes[0], sizes[1], sizes[2], sizes[3], sizes[4], sizes[5]);

            _isSizeSet = true;

            // Re-renders with measured sizes and without the ContentBox display.
            StateHasChanged();

            // Animated transitions are enabled only once real sizes are known.
            TurnOnElementsTransition();
        }

        /// <inheritdoc/>
        protected override void CreatePositionStrategy()
        {
            // Ids 0 and 1 match the ids given to the first and last ThumbModel in
            // InvalidateValues. The strategy uses them to tell the thumbs apart.
            _positionStrategy = new RangeDefaultPositionStrategy(this)
            {
                LowerThumbId = 0,
                UpperThumbId = 1
            };
        }

        /// <summary>
        /// Repeat areas are rendered and wired only when some scroll behavior is active and the
        /// control is enabled.
        /// </summary>
        private bool IsRepeatButtonsUsed => ScrollBehavior != RangeSliderScrollBehavior.None && IsEnabled;

        /// <inheritdoc/>
        public override async Task SetParametersAsync(ParameterView parameters)
        {
            // The enabled state and behavior are captured before SetParameterProperties overwrites
            // them, so old and new settings can be compared below.
            var isEnabled = IsEnabled;
            var scrollBehavior = _scrollBehaviorStrategy.Behavior;

            // Cleared here so only callbacks fired by this parameter pass can set them.
            _thumbSizeChanged = _valuesParameterChanged = false;

            // Assigning properties fires the dependency-property callbacks, which set the flags
            // and may replace the scroll strategy.
            parameters.SetParameterProperties(this);

            // Requests repeat-button setup only when the repeat areas become newly needed. For
            // example, enabling the control with Thumb behavior, or switching from None to Range
            // while enabled, sets this to true.
            RepeatButtonInitializationRequested = IsRepeatButtonsUsed && (scrollBehavior == RangeSliderScrollBehavior.None || !isEnabled);

            // After initialization, sizes are re-fetched when the style's width or height no
            // longer matches the cached container size, or when a thumb size changed.
            FetchElementsSizeFromStyleRequested = IsInitialized &&
                                                  (Style.Width.HasValue && Style.Width != _containerWidth ||
                                                   Style.Height.HasValue && Style.Height != _containerHeight ||
                                                   _thumbSizeChanged);

            //Invalidate rendering data before base.SetParametersAsync(parameters) is called.
            if (_valuesParameterChanged || !IsInitialized)
            {
                // On the first pass this also creates the thumbs, which
                // InvalidateThumbsVisualOrder needs, so the order of these two calls matters.
                InvalidateValues();
                //Initial arrangement
                InvalidateThumbsVisualOrder();
            }

            // Properties were already assigned above, so the base receives an empty view and they
            // are not assigned a second time.
            await base.SetParametersAsync(ParameterView.Empty);
        }

        /// <summary>
        /// Derives the effective range and clamps both thumbs into it. If Minimum exceeds Maximum,
        /// the range collapses: Minimum 50 and Maximum 20 give 50..50. A NaN lower value becomes
        /// the minimum and a NaN upper value becomes the maximum. With range 0..100, a lower value
        /// of -10 becomes 0 and an upper value of 150 becomes 100. If the lower value then exceeds
        /// the upper, the lower takes the upper's value: 80 and 30 give 30 and 30.
        /// </summary>
        private void InvalidateValues()
        {
            _minimum = Minimum;
            _maximum = Maximum;

            if (_minimum > _maximum)
                _maximum = _minimum;

            var lowerValue = LowerValue;
            if (double.IsNaN(lowerValue))
                lowerValue = _minimum;

            var upperValue = UpperValue;
            if (double.IsNaN(upperValue))
                upperValue = _maximum;

            // The first call creates both models. Their setter callbacks write back to
            // LowerValue/UpperValue, which fires the property callbacks, and then raise
            // ValueChanged.
            if (_thumbs.Count == 0)
            {
                //Create unselected models and attach new ones.
                _thumbs.AddFirst(new ThumbModel(v =>
                {
                    LowerValue = v;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }, Math.Min(Math.Max(lowerValue, _minimum), _maximum), 0));

                _thumbs.AddLast(new ThumbModel(v =>
                {
                    UpperValue = v;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }, Math.Max(Math.Min(upperValue, _maximum), _minimum), 1));

                //Set params
                InvalidateLowerThumbStyle();
                // Thumb style parameters set before the thumbs existed are applied now.
                InvalidateUpperThumbStyle();
            }
            else
            {
                //Fix values.
                LowerThumb.Value = Math.Min(Math.Max(lowerValue, _minimum), _maximum);
                // Later passes update the existing models in place, keeping their captured
                // elements and styles.
                UpperThumb.Value = Math.Max(Math.Min(upperValue, _maximum), _minimum);
            }

            if (LowerThumb.Value > UpperThumb.Value)
            {
                LowerThumb.Value = UpperThumb.Value;
                // The lower thumb was pulled down to the upper value, so it is notified of its
                // corrected value.
                LowerThumb.NotifyUpdate(); //Notify LowerThumb respectively
            }

            // Any thumb whose clamped value no longer equals its parameter is notified.
            if (LowerThumb.Value != LowerValue)
            {
                LowerThumb.NotifyUpdate();
            }

            if (UpperThumb.Value != UpperValue)
            {
                UpperThumb.NotifyUpdate();
            }
        }

        /// <summary>
        /// The style is built from LowerThumbStyle with the thumb's current style merged in, then
        /// assigned back to the thumb. It does nothing before the thumbs exist or when the
        /// parameter is null or empty.
        /// </summary>
        private void InvalidateLowerThumbStyle()
        {
            if (LowerThumbNode != null && LowerThumbStyle != null && !LowerThumbStyle.IsEmpty)
            {
                var style = new C1Style(LowerThumbStyle);
                style.Merge(LowerThumb.Style);
                LowerThumb.Style = style;
            }
        }

        /// <summary>
        /// Same as the lower thumb, using UpperThumbStyle and the last node.
        /// </summary>
        private void InvalidateUpperThumbStyle()
        {
            if (UpperThumbNode != null && UpperThumbStyle != null && !UpperThumbStyle.IsEmpty)
            {
                var style = new C1Style(UpperThumbStyle);
                style.Merge(UpperThumb.Style);
                UpperThumb.Style = style;
            }
        }

        private void InvalidateScrollBehaviorStrategy()
        {
            // Any enum value outside the three handled cases leaves the current strategy in place.
            switch (ScrollBehavior)
            {
                case RangeSliderScrollBehavior.None:
                    _scrollBehaviorStrategy = new RangeSliderScrollBehaviorNoneStrategy();
                    break;
                case RangeSliderScrollBehavior.Thumb:
                    _scrollBehaviorStrategy = new RangeSliderScrollBehaviorThumbStrategy();
                    break;
                case RangeSliderScrollBehavior.Range:
                    _scrollBehaviorStrategy = new RangeSliderScrollBehaviorRangeStrategy();
                    break;
            }
        }

        #endregion

        #region Rendering

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Holds the lowercased orientation name, used as a suffix in the CSS classes below.
            var vertical = Orientation.ToString().ToLowerInvariant();

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "c1-content-part");

            #region Container

            builder.AddAttribute(2, "class", "c1-slider c1-slider-" + vertical);

            C1Style containerStyle = new C1Style(Style);

            // Disabled styling is applied only when the container style has entries; it enriches
            // the style and adds a grayscale filter.
            if (!IsEnabled && !containerStyle.IsEmpty)
            {
                containerStyle = EnrichDisabledC1Style(Style);
                containerStyle["filter"] = "grayscale(1)";
            }

            // Until JavaScript has measured the elements, the container uses ContentBox display.
            if (!_isSizeSet)
                containerStyle.Display = C1StyleDisplay.ContentBox;

            builder.AddAttribute(3, "Style", containerStyle);
            // The captured container is one of the elements passed to JavaScript in
            // InitializeAsync.
            builder.AddElementReferenceCapture(4,
                elemRef => { _containerElem = elemRef; });

            #endregion

            #region Inner Elements

            builder.OpenElement(5, "div");
            // The inner wrapper holds the track, the repeat areas, the range track and both
            // thumbs.
            builder.AddAttribute(6, "style", _innerStyle);

            #region Track

            // Each region starts its own sequence-number space. This lets every block below reuse
            // numbers 10 to 13 without clashing with the others.
            builder.OpenRegion(10);
            builder.OpenElement(10, "div");
            // A disabled track takes the theme's disabled background brush.
            builder.AddAttribute(11, "Style", IsEnabled ? TrackStyle : EnrichDisabledC1Style(TrackStyle, Theme.DisabledBackgroundBrush));
            builder.AddAttribute(12, "Class", "c1-slider-track-" + vertical);
            builder.AddElementReferenceCapture(13, element =>
            {
                _trackElem = element;
            });
            builder.CloseElement();
            builder.CloseRegion();

            #endregion // Track

            #region Repeat Buttons
            if (IsRepeatButtonsUsed)
            {
                // The lower repeat area covers the track from its start edge to the lower thumb.
                // Horizontally its width is the lower thumb position. Vertically it is anchored at
                // the bottom, with height containerHeight - thumbSize - position, floored at 0.
                // For example, 200 - 20 - 150 gives 30px.
                string lowerStyle = Orientation == SliderOrientation.Vertical ?
                    $"position: Absolute; pointer-events: auto; bottom: 0px; width: 100%; height: {Math.Max(0, _containerHeight - _thumbSize - GetThumbElementPosition(LowerThumb))}px;" :
                    $"position: Absolute; pointer-events: auto; left: 0px; height: 100%; width: {GetThumbElementPosition(LowerThumb)}px;";

                builder.OpenRegion(11);
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "Style", lowerStyle);
                // The lowerRepeat attribute marks this element, and its reference is captured for
                // the JavaScript initialization.
                builder.AddAttribute(12, "lowerRepeat", "");
                builder.AddElementReferenceCapture(13, (element) =>
                {
                    _lowerRepeatElem = element;
                });
                builder.CloseElement();
                builder.CloseRegion();

                // The upper repeat area covers the track from the upper thumb to the far edge.
                // Vertically, its height is the upper position from the top. Horizontally it is
                // anchored right, with width containerWidth - thumbSize - position, floored at 0.
                // For example, 300 - 20 - 250 gives 30px.
                string upperStyle = Orientation == SliderOrientation.Vertical ?
                    $"position: Absolute; pointer-events: auto; top: 0px; width: 100%; height: {GetThumbElementPosition(UpperThumb)}px;" :
                    $"position: Absolute; pointer-events: auto; right: 0px; height: 100%; width: {Math.Max(0, _containerWidth - _thumbSize - GetThumbElementPosition(UpperThumb))}px;";

                builder.OpenRegion(12);
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "Style", upperStyle);
                builder.AddAttribute(12, "upperRepeat", "");
                builder.AddElementReferenceCapture(13, (element) =>
                {
                    _upperRepeatElem = element;
                });
                builder.CloseElement();
                builder.CloseRegion();
            }
            #endregion

            #region Range Track
            builder.OpenRegion(20);
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "Class", "c1-range-slider-range-track c1-range-slider-range-track-" + vertical);
            // Recomputed on every render so the range track follows the current thumb positions.
            InvalidateRangeTrackStyle();
            builder.AddAttribute(12, "Style", IsEnabled ? _rangeStyle : EnrichDisabledC1Style(_rangeStyle, Theme.DisabledTextBrush));
            builder.AddElementReferenceCapture(13, (element) =>
            {
                _rangeTrackElem = element;
            });
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "range-overlay");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
            #endregion

            #region Lower Thumb
            builder.OpenRegion(30);

            // Only one axis is written: Top for vertical and Left for horizontal, taken from the
            // position strategy.
            C1Style lowerThumbStyle = LowerThumb.Style;
            if (GetOrientation() == SliderOrientation.Vertical)
            {
                lowerThumbStyle.Top = new C1StyleLength(GetThumbElementPosition(LowerThumb));
            }
            else
            {
                lowerThumbStyle.Left = new C1StyleLength(GetThumbElementPosition(LowerThumb));
            }

            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", "c1-slider-thumb c1-slider-thumb-" + vertical);
            builder.AddAttribute(22, "style", IsEnabled ? lowerThumbStyle : EnrichDisabledC1Style(lowerThumbStyle, Theme.DisabledTextBrush));
            builder.AddAttribute(23, "thumbid", LowerThumb.Id);
            if (IsEnabled)
            {
                // Only enabled thumbs join the tab order; a null TabIndex falls back to 0.
                builder.AddAttribute(25, "tabindex", TabIndex ?? 0);
            }

            // Focus raises this thumb above the other, and blur restores the value-based stacking.
            builder.AddAttribute(26, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, args => { ThumbGotFocus(LowerThumbNode); }));
            builder.AddAttribute(28, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, args => { ThumbLostFocus(); }));
            builder.AddElementReferenceCapture(30, element =>
            {
                LowerThumb.Element = element;
            });
            builder.OpenElement(40, "span");
            builder.AddAttribute(41, "class", "thumb-overlay");
            // The lower thumb's overlay is the one captured into _thumbOverlayElem and passed to
            // JavaScript.
            builder.AddElementReferenceCapture(42, elem => { _thumbOverlayElem = elem; });
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseRegion();
            #endregion // Lower Thumb

            #region Upper Thumb
            builder.OpenRegion(40);

            // Mirrors the lower thumb, with Id 1 and the upper position.
            C1Style upperThumbStyle = UpperThumb.Style;
            if (GetOrientation() == SliderOrientation.Vertical)
            {
                upperThumbStyle.Top = new C1StyleLength(GetThumbElementPosition(UpperThumb));
            }
            else
            {
                upperThumbStyle.Left = new C1StyleLength(GetThumbElementPosition(UpperThumb));
            }

            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", "c1-slider-thumb c1-slider-thumb-" + vertical);
            builder.AddAttribute(22, "style", IsEnabled ? upperThumbStyle : EnrichDisabledC1Style(upperThumbStyle, Theme.DisabledTextBrush));
            builder.AddAttribute(23, "thumbid", UpperThumb.Id);
            if (IsEnabled)
            {
                builder.AddAttribute(25, "tabindex", TabIndex ?? 0);
            }

            // Focusing the upper thumb makes it the selected node and brings it to the front.
            builder.AddAttribute(26, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, args => { ThumbGotFocus(UpperThumbNode); }));
            builder.AddAttribute(28, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, args => { ThumbLostFocus(); }));
            builder.AddElementReferenceCapture(30, element =>
            {
                UpperThumb.Element = element;
            });
            builder.OpenElement(40, "span");
            builder.AddAttribute(41, "class", "thumb-overlay");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseRegion();
            #endregion // Upper Thumb

            builder.OpenComponent<C1View.RenderSynchronizer>(100);
            builder.CloseComponent();

            #endregion

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Stretches the range track between the two thumb positions. Take track 200, thumb 20,
        /// range 0..100, and values 25 and 75. Horizontally, the lower position is 45 and the upper
        /// is 155, so Left is 45 and Width is 110. Vertically the positions are inverted, giving
        /// Top 45 and Height 110.
        /// </summary>
        private void InvalidateRangeTrackStyle()
        {
            double lowerThumbPosition = GetThumbElementPosition(LowerThumb);
            double upperThumbPosition = GetThumbElementPosition(UpperThumb);

            if (Orientation == SliderOrientation.Vertical)
            {
                _rangeStyle.Top = new C1StyleLength(upperThumbPosition);
                _rangeStyle.Height = new C1StyleLength(lowerThumbPosition - upperThumbPosition);
            }
            else
            {
                _rangeStyle.Left = new C1StyleLength(lowerThumbPosition);
                _rangeStyle.Width = new C1StyleLength(upperThumbPosition - lowerThumbPosition);
            }
        }

        /// <inheritdoc/>
        protected override void TurnOnElementsTransition()
        {
            base.TurnOnElementsTransition();
            // The slower 0.3s transition is used for programmatic and repeat-click moves.
            _rangeStyle["transition"] = Orientation == SliderOrientation.Horizontal ? "left 0.3s, width 0.3s;" : "top 0.3s, height 0.3s;";
        }

        /// <inheritdoc/>
        protected override void TurnOffElementsTransition()
        {
            base.TurnOffElementsTransition();
            // The short 0.07s transition lets the range track follow the pointer closely while
            // dragging.
            _rangeStyle["transition"] = Orientation == SliderOrientation.Horizontal ? "left 0.07s, width 0.07s;" : "top 0.07s, height 0.07s;";
        }

        #endregion Rendering

        #region Event Handlers

        /// <summary>
        /// Called from JavaScript when a drag of the range track starts.
        /// </summary>
        private void RangeOnPointerDown()
        {
            TurnOffElementsTransition();
        }

        private void RangeTrackOnPointerMove(double offsetX, double offsetY)
        {
            // The vertical offset is negated because higher values sit nearer the top.
            var valueOffset = Orientation == SliderOrientation.Horizontal ? offsetX : -offsetY;
            var valueDelta = GetValueDelta(valueOffset);

            // The thumb on the side of travel is updated first, so the other thumb moves into
            // space the first has already left.
            if (valueDelta > 0) //Move UpperThumb first
            {
                UpdateThumbValue(UpperThumbNode, UpperThumb.Value + valueDelta);
                UpdateThumbValue(LowerThumbNode, LowerThumb.Value + valueDelta);
            }
            else //Move LowerThumb first
            {
                UpdateThumbValue(LowerThumbNode, LowerThumb.Value + valueDelta);
                UpdateThumbValue(UpperThumbNode, UpperThumb.Value + valueDelta);
            }
            
            // A single invalidation after both thumbs have moved.
            Invalidate();
        }

        private void RangeOnPointerUp()
        {
            // Restores the slow transition and resets the z-order now that the drag is over.
            TurnOnElementsTransition();
            InvalidateThumbsVisualOrder(true);
            Invalidate();
        }

        private void LowerRepeatClick()
        {
            // The lower area moves the lower thumb down by ValueChange, with the upper thumb as
            // the follower.
            _scrollBehaviorStrategy.Execute(this, LowerThumbNode, UpperThumbNode, -ValueChange);
        }

        private void UpperRepeatClick()
        {
            // The upper area moves the upper thumb up by ValueChange, with the lower thumb as the
            // follower.
            _scrollBehaviorStrategy.Execute(this, UpperThumbNode, LowerThumbNode, ValueChange);
        }

        private void InvalidateThumbsVisualOrder(bool reset = false)
        {
            // A thumb at the far end of the range is raised to z-index 1. In range 0..100, a lower
            // thumb at 100 is raised so it stays on top when both thumbs sit at the maximum.
            // Otherwise the z-index resets to 0 when reset is true, or is left unchanged.
            LowerThumb.Style.ZIndex = LowerThumb.Value == _maximum ? 1 : reset ? 0 : LowerThumb.Style.ZIndex;
            UpperThumb.Style.ZIndex = UpperThumb.Value == _minimum ? 1 : reset ? 0 : UpperThumb.Style.ZIndex;
        }

        /// <inheritdoc />
        protected override void ThumbGotFocus(LinkedListNode<ThumbModel> thumbNode)
        {
            // The previously selected thumb drops back to z-index 0 before the newly focused one
            // is raised to 1.
            var lastSelectedThumbNode = _selectedThumbNode?.Value;
            if (lastSelectedThumbNode != null)
                lastSelectedThumbNode.Style.ZIndex = 0;

            _selectedThumbNode = thumbNode;
            _selectedThumbNode.Value.Style.ZIndex = 1;
        }

        /// <inheritdoc />
        protected override void ThumbLostFocus()
        {
            InvalidateThumbsVisualOrder();
        }

        #endregion

        #region Protected Methods
        /// <inheritdoc />
        protected override double GetMinimum()
        {
            // Returns the clamped minimum, which can differ from the Minimum parameter.
            return _minimum;
        }

        /// <inheritdoc />
        protected override double GetMaximum()
        {
            // Returns the effective maximum; after clamping it is never below _minimum.
            return _maximum;
        }

        /// <inheritdoc />
        protected override bool GetIsEnabled()
        {
            return IsEnabled;
        }

        /// <inheritdoc />
        protected override Orientation GetOrientation()
        {
            return Orientation;
        }

        #endregion Protected Methods

        #region UI Flow 

        /// <summary>
        /// Gets whether UI is initialized..
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }

        /// <summary>
        /// Gets the <see cref="Theme"/> bound to this control.
        /// </summary>
        internal ThemeEx Theme => _getThemeFunc.Value;

        /// <inheritdoc />
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                // Set only after the first render, so FinalizeUI runs only if the UI was actually
                // created.
                IsUIInitialized = true;
            }
        }

        /// <summary>
        /// Gets is control is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // IsDisposed makes the managed cleanup run once, but base.Dispose runs on every call.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }

                    // The theme is disposed only if Theme was ever read.
                    if (_getThemeFunc != null && _getThemeFunc.IsValueCreated)
                    {
                        _getThemeFunc.Value.Dispose();
                    }
                    _getThemeFunc = null;
                }

                IsDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Dispose the unmanaged resources are related with UI.
        /// </summary>
        private void FinalizeUI()
        {
            // Releases the .NET reference held by JavaScript, so JavaScript can no longer call
            // into this component.
            _componentRef.Dispose();
        }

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

        #endregion

        #region JS Interop

        /// <summary>
        /// Exposes JSInvokable entry points that forward to the slider's private handlers, so
        /// JavaScript holds this wrapper rather than the component itself. JavaScript calls these
        /// methods by name, so renaming them breaks those calls.
        /// </summary>
        private class RangeSliderComponentReference
        {
            private readonly C1RangeSlider _rangeSlider;

            /// <summary>
            /// The DynamicDependency attributes keep the invokable methods from being removed by
            /// trimming, since they are reached only by reflection.
            /// </summary>
            [DynamicDependency(nameof(ThumbOnKeyDown))]
            [DynamicDependency(nameof(ThumbOnPointerDown))]
            [DynamicDependency(nameof(ThumbOnPointerMove))]
            [DynamicDependency(nameof(ThumbOnPointerUp))]
            [DynamicDependency(nameof(RangeOnPointerDown))]
            [DynamicDependency(nameof(RangeTrackOnPointerMove))]
            [DynamicDependency(nameof(RangeOnPointerUp))]
            [DynamicDependency(nameof(LowerRepeatClick))]
            [DynamicDependency(nameof(UpperRepeatClick))]
            public RangeSliderComponentReference(C1RangeSlider rangeSlider)
            {
                _rangeSlider = rangeSlider;
            }

            [JSInvokable]
            public void ThumbOnKeyDown(string keyCode)
            {
                _rangeSlider.ThumbOnKeyDown(keyCode);
            }

            /// <summary>
            /// thumbId is the ThumbModel id, 0 for the lower thumb and 1 for the upper.
            /// </summary>
            [JSInvokable]
            public void ThumbOnPointerDown(int thumbId)
            {
                _rangeSlider.ThumbOnPointerDown(thumbId);
            }

            [JSInvokable]
            public void ThumbOnPointerMove(double offsetX, double offsetY)
            {
                _rangeSlider.ThumbOnPointerMove(offsetX, offsetY);
            }

            [JSInvokable]
            public void ThumbOnPointerUp()
            {
                _rangeSlider.ThumbOnPointerUp();
            }

            [JSInvokable]
            public void RangeOnPointerDown()
            {
                _rangeSlider.RangeOnPointerDown();
            }

            [JSInvokable]
            public void RangeTrackOnPointerMove(double offsetX, double offsetY)
            {
                _rangeSlider.RangeTrackOnPointerMove(offsetX, offsetY);
            }

            [JSInvokable]
            public void RangeOnPointerUp()
            {
                _rangeSlider.RangeOnPointerUp();
            }

            [JSInvokable]
            public void LowerRepeatClick()
            {
                _rangeSlider.LowerRepeatClick();
            }

            [JSInvokable]
            public void UpperRepeatClick()
            {
                _rangeSlider.UpperRepeatClick();
            }
        }

        #endregion

        #region Scroll Behavior

        /// <summary>
        /// Behavior lets SetParametersAsync see which setting was active. Execute receives the
        /// thumb on the clicked side, the other thumb and the signed step.
        /// </summary>
        private abstract class RangeSliderScrollBehaviorStrategy
        {
            public abstract RangeSliderScrollBehavior Behavior { get;}

            public abstract void Execute(C1RangeSlider slider,
                LinkedListNode<ThumbModel> thumbChanged, LinkedListNode<ThumbModel> thumbFollowed,
                double valueDelta);
        }

        /// <summary>
        /// Repeat clicks do nothing under this strategy.
        /// </summary>
        private class RangeSliderScrollBehaviorNoneStrategy : RangeSliderScrollBehaviorStrategy
        {
            public override RangeSliderScrollBehavior Behavior => RangeSliderScrollBehavior.None;

            public override void Execute(C1RangeSlider slider,
                LinkedListNode<ThumbModel> thumbChanged, LinkedListNode<ThumbModel> thumbFollowed,
                double valueDelta) { }
        }

        /// <summary>
        /// Only the clicked-side thumb moves, by the step; the other thumb is ignored.
        /// </summary>
        private class RangeSliderScrollBehaviorThumbStrategy : RangeSliderScrollBehaviorStrategy
        {
            public override RangeSliderScrollBehavior Behavior => RangeSliderScrollBehavior.Thumb;

            public override void Execute(C1RangeSlider slider,
                LinkedListNode<ThumbModel> thumbChanged, LinkedListNode<ThumbModel> thumbFollowed,
                double valueDelta)
            {
                slider.TurnOnElementsTransition();
                slider.ChangeThumbValue(thumbChanged, valueDelta);
            }
        }

        
        /// <summary>
        /// Moves both thumbs together. The follower moves by the amount the changed thumb actually
        /// moved, not by the requested step. If an upper step of 5 leaves the upper thumb at 100
        /// after starting from 98, the lower thumb moves only 2.
        /// </summary>
        private class RangeSliderScrollBehaviorRangeStrategy : RangeSliderScrollBehaviorStrategy
        {
            public override RangeSliderScrollBehavior Behavior => RangeSliderScrollBehavior.Range;

            public override void Execute(C1RangeSlider slider,
                LinkedListNode<ThumbModel> thumbChanged, LinkedListNode<ThumbModel> thumbFollowed,
                double valueDelta)
            {
                slider.TurnOnElementsTransition();

                // Rendering is suspended between the two updates, and the single Invalidate
                // afterwards draws both thumbs at once.
                slider.IsRenderEnabled = false;

                //Update thumb and thumb translate
                var lastValue = thumbChanged.Value.Value;
                slider.UpdateThumbValue(thumbChanged, thumbChanged.Value.Value + valueDelta);

                //Update follow thumb and follow thumb translate
                slider.UpdateThumbValue(thumbFollowed, thumbFollowed.Value.Value + thumbChanged.Value.Value - lastValue);

                slider.IsRenderEnabled = true;
                slider.Invalidate();
            }
        }

        #endregion

        /// <summary>
        /// Maps a thumb value to a pixel offset along the track. The usable span is the track size
        /// minus one thumb. The upper thumb is shifted by one thumb size, so both thumbs can sit
        /// side by side at the same value.
        /// </summary>
        protected class RangeDefaultPositionStrategy : ThumbPositionStrategy
        {
            private readonly C1RangeSlider _slider;

            /// <summary>
            /// Gets or sets the LowerThubId value. If <see cref="C1RangeSlider"/> is <see cref="Orientation.Vertical"/>
            /// the LowerThumbId will be located so visually lower. Set this property after slider creation (and presumably
            /// initialization) process.
            /// </summary>
            public int LowerThumbId { get; set; }

            /// <summary>
            /// Gets or sets the UpperThubId value. If <see cref="C1RangeSlider"/> is <see cref="Orientation.Vertical"/>
            /// the UpperThumbId will be located so visually higher. Set this property after slider creation (and presumably
            /// initialization) process.
            /// </summary>
            public int UpperThumbId { get; set; }

            /// <inheritdoc cref="C1RangeSlider.RangeDefaultPositionStrategy"/>
            public RangeDefaultPositionStrategy(C1RangeSlider slider)
            {
                _slider = slider;
            }

            /// <inheritdoc/>
            public override double GetPosition(in ThumbModel thumb)
            {
                // Vertical layout measures from the top, so values are inverted.
                if (_slider.Orientation == SliderOrientation.Vertical)
                {
                    // The offset for the UpperThumb is the height of its container - height of the thumb.
                    return GetInversedBoundaryPosition(in thumb);
                }

                //LowerThumb has x offset = 0; UpperThumb's offset position is slider track size minus the thumb actual size
                return GetRegularBoundaryPosition(in thumb);
            }

            /// <summary>
            /// For example, take track 200, thumb 20 and range 0..100. A value of 25 gives
            /// percentage 0.25 and span 180. That puts the lower thumb at floor(45) = 45, while the
            /// upper thumb at 75 lands at floor(20 + 135) = 155.
            /// </summary>
            private double GetRegularBoundaryPosition(in ThumbModel thumb)
            {
                var delta = _slider._trackSize - _slider._thumbVisualSize;
                var percentage = (thumb.Value - _slider._minimum) / (_slider._maximum - _slider._minimum);

                // Thumbs are told apart by Id, matched against LowerThumbId set in
                // CreatePositionStrategy.
                if (thumb.Id == LowerThumbId)
                    return Math.Floor(percentage * delta);

                return Math.Floor(_slider._thumbVisualSize + percentage * delta);
            }

            /// <summary>
            /// Percentage runs from the maximum downward, so in range 0..100 an upper value of 75
            /// gives 0.25 and sits at 45 from the top. A lower value of 25 gives 0.75, which adds
            /// the thumb size and sits at 155.
            /// </summary>
            private double GetInversedBoundaryPosition(in ThumbModel thumb)
            {
                var delta = _slider._trackSize - _slider._thumbVisualSize;
                var percentage = (_slider._maximum - thumb.Value) / (_slider._maximum - _slider._minimum);

                if (thumb.Id == LowerThumbId)
                    return Math.Floor(_slider._thumbVisualSize + percentage * delta);

                return Math.Floor(percentage * delta);
            }
        }
    }
}
