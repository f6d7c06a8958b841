// The gauges' common base, written from its callers (C1LinearGauge, C1RadialGauge, C1BulletGraph,
// GaugeRangeCollection) after the shape of the iOS gauge's base: it stands in no part in its Android form. It keeps
// the scale, value, face, pointer, ranges, fonts and colours as dependency properties, measures itself through the
// gauges' MeasureControlSize, checks the licence and draws through the render engine onto the view's canvas, and
// takes a tap as a new value. The load and update animations of the iOS base are left out: nothing in the Android
// gauges names them.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using C1.Android.Core;
using LicenseManager = C1.Android.Core.LicenseManager;

namespace C1.Android.Gauge
{
    /// <summary>
    /// The base of the gauges: a value shown on a scale from Min to Max by a pointer over a face and ranges.
    /// </summary>
    public abstract class C1Gauge : View, IDependencyObject
    {
        #region Static variable
        public const string FormatPropertyName = "Format";
        public const string MinPropertyName = "Min";
        public const string MaxPropertyName = "Max";
        public const string MinFontPropertyName = "MinFont";
        public const string MaxFontPropertyName = "MaxFont";
        public const string ValueFontPropertyName = "ValueFont";
        public const string MinTextColorPropertyName = "MinTextColor";
        public const string MaxTextColorPropertyName = "MaxTextColor";
        public const string ValueTextColorPropertyName = "ValueTextColor";
        public const string ShowRangesPropertyName = "ShowRanges";
        public const string ShowTextPropertyName = "ShowText";
        public const string ThicknessPropertyName = "Thickness";
        public const string OriginPropertyName = "Origin";
        public const string ValuePropertyName = "Value";
        public const string FacePropertyName = "Face";
        public const string PointerPropertyName = "Pointer";
        public const string FaceColorPropertyName = "FaceColor";
        public const string FaceBorderColorPropertyName = "FaceBorderColor";
        public const string FaceBorderWidthPropertyName = "FaceBorderWidth";
        public const string FaceBorderDashesPropertyName = "FaceBorderDashes";
        public const string PointerColorPropertyName = "PointerColor";

        public static readonly Color? DefaultFaceColor = ColorEx.FromARGB(0xFF, 0xF0, 0xF0, 0xF0);
        public static readonly Color? DefaultPointerColor = ColorEx.FromARGB(0xFF, 0x00, 0x85, 0xC7);
        public static readonly Color? DefaultMinMaxTextColor = ColorEx.FromARGB(0xFF, 0x00, 0x00, 0x00);
        public static readonly Color? DefaultValueTextColor = ColorEx.FromARGB(0xFF, 0x00, 0x00, 0x00);
        public static readonly Color? DefaultFaceBorderColor = ColorEx.Transparent;
        public static readonly C1Font DefaultValueFont = C1Font.Create(DefaultValueFontSize);
        public static readonly C1Font DefaultMinMaxFont = C1Font.Create(DefaultMinMaxFontSize);

        public const string DefaultFormat = "#,##0";
        public const float DefaultMinMaxFontSize = 12.0f;
        public const float DefaultValueFontSize = 14.0f;
        public const bool DefaultShowRanges = false;
        public const GaugeShowText DefaultShowText = GaugeShowText.All;
        public const float DefaultStep = 1;
        public const float DefaultThickness = 0.8f;
        public const float DefaultOrigin = 0;
        public const bool DefaultReadonly = false;
        public const float DefaultPointerThickness = 1;
        public const int DefaultFaceBorderWidth = 0;

        public static readonly DependencyProperty FormatProperty = DependencyPropertyEx.Register<C1Gauge, string>(nameof(Format), DefaultFormat, null, (g, o, n) => g.OnPropertyChanged(FormatPropertyName, o, n, true));
        public static readonly DependencyProperty MinProperty = DependencyPropertyEx.Register<C1Gauge, double>(nameof(Min), 0.0, null, (g, o, n) => g.OnPropertyChanged(MinPropertyName, o, n, true));
        public static readonly DependencyProperty MaxProperty = DependencyPropertyEx.Register<C1Gauge, double>(nameof(Max), 100.0, null, (g, o, n) => g.OnPropertyChanged(MaxPropertyName, o, n, true));
        public static readonly DependencyProperty MinFontProperty = DependencyPropertyEx.Register<C1Gauge, C1Font>(nameof(MinFont), DefaultMinMaxFont, null, (g, o, n) => g.OnPropertyChanged(MinFontPropertyName, o, n, true));
        public static readonly DependencyProperty MaxFontProperty = DependencyPropertyEx.Register<C1Gauge, C1Font>(nameof(MaxFont), DefaultMinMaxFont, null, (g, o, n) => g.OnPropertyChanged(MaxFontPropertyName, o, n, true));
        public static readonly DependencyProperty ValueFontProperty = DependencyPropertyEx.Register<C1Gauge, C1Font>(nameof(ValueFont), DefaultValueFont, null, (g, o, n) => g.OnPropertyChanged(ValueFontPropertyName, o, n, true));
        public static readonly DependencyProperty MinTextColorProperty = DependencyPropertyEx.Register<C1Gauge, Color?>(nameof(MinTextColor), DefaultMinMaxTextColor, null, (g, o, n) => g.OnPropertyChanged(MinTextColorPropertyName, o, n, true));
        public static readonly DependencyProperty MaxTextColorProperty = DependencyPropertyEx.Register<C1Gauge, Color?>(nameof(MaxTextColor), DefaultMinMaxTextColor, null, (g, o, n) => g.OnPropertyChanged(MaxTextColorPropertyName, o, n, true));
        public static readonly DependencyProperty ValueTextColorProperty = DependencyPropertyEx.Register<C1Gauge, Color?>(nameof(ValueTextColor), DefaultValueTextColor, null, (g, o, n) => g.OnPropertyChanged(ValueTextColorPropertyName, o, n, true));
        public static readonly DependencyProperty ShowRangesProperty = DependencyPropertyEx.Register<C1Gauge, bool>(nameof(ShowRanges), DefaultShowRanges, null, (g, o, n) => g.OnPropertyChanged(ShowRangesPropertyName, o, n, true));
        public static readonly DependencyProperty ShowTextProperty = DependencyPropertyEx.Register<C1Gauge, GaugeShowText>(nameof(ShowText), DefaultShowText, null, (g, o, n) => g.OnPropertyChanged(ShowTextPropertyName, o, n, true));
        public static readonly DependencyProperty StepProperty = DependencyPropertyEx.Register<C1Gauge, double>(nameof(Step), DefaultStep);
        public static readonly DependencyProperty ThicknessProperty = DependencyPropertyEx.Register<C1Gauge, double>(nameof(Thickness), DefaultThickness, null, (g, o, n) => g.OnPropertyChanged(ThicknessPropertyName, o, n, true));
        public static readonly DependencyProperty OriginProperty = DependencyPropertyEx.Register<C1Gauge, double>(nameof(Origin), DefaultOrigin, null, (g, o, n) => g.OnPropertyChanged(OriginPropertyName, o, n, true));
        /// <summary>Whether value changes move the pointer through the load and update animations.</summary>
        public static readonly DependencyProperty IsAnimatedProperty = DependencyPropertyEx.Register<C1Gauge, bool>(nameof(IsAnimated), false, null, null);
        public static readonly DependencyProperty LoadAnimationProperty = DependencyPropertyEx.Register<C1Gauge, C1Animation>(nameof(LoadAnimation), null, null, null);
        public static readonly DependencyProperty UpdateAnimationProperty = DependencyPropertyEx.Register<C1Gauge, C1Animation>(nameof(UpdateAnimation), null, null, null);
        public static readonly DependencyProperty ValueProperty = DependencyPropertyEx.Register<C1Gauge, double>(nameof(Value), 0.0, null, (g, o, n) => g.OnPropertyChanged(ValuePropertyName, o, n, true));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyEx.Register<C1Gauge, bool>(nameof(IsReadOnly), DefaultReadonly);
        public static readonly DependencyProperty FaceProperty = DependencyPropertyEx.Register<C1Gauge, GaugeRange>(nameof(Face), null, null, (g, o, n) => g.OnPropertyChanged(FacePropertyName, o, n, true));
        public static readonly DependencyProperty PointerProperty = DependencyPropertyEx.Register<C1Gauge, GaugeRange>(nameof(Pointer), null, null, (g, o, n) => g.OnPropertyChanged(PointerPropertyName, o, n, true));
        public static readonly DependencyProperty FaceColorProperty = DependencyPropertyEx.Register<C1Gauge, Color?>(nameof(FaceColor), DefaultFaceColor, null, (g, o, n) => g.OnPropertyChanged(FaceColorPropertyName, o, n, true));
        public static readonly DependencyProperty PointerColorProperty = DependencyPropertyEx.Register<C1Gauge, Color?>(nameof(PointerColor), DefaultPointerColor, null, (g, o, n) => g.OnPropertyChanged(PointerColorPropertyName, o, n, true));
        public static readonly DependencyProperty FaceBorderColorProperty = DependencyPropertyEx.Register<C1Gauge, Color?>(nameof(FaceBorderColor), DefaultFaceBorderColor, null, (g, o, n) => g.OnPropertyChanged(FaceBorderColorPropertyName, o, n, true));
        public static readonly DependencyProperty FaceBorderWidthProperty = DependencyPropertyEx.Register<C1Gauge, double>(nameof(FaceBorderWidth), DefaultFaceBorderWidth, null, (g, o, n) => g.OnPropertyChanged(FaceBorderWidthPropertyName, o, n, true));
        public static readonly DependencyProperty FaceBorderDashesProperty = DependencyPropertyEx.Register<C1Gauge, double[]>(nameof(FaceBorderDashes), null, null, (g, o, n) => g.OnPropertyChanged(FaceBorderDashesPropertyName, o, n, true));
        public static readonly DependencyProperty IsEnabledProperty = DependencyPropertyEx.Register<C1Gauge, bool>(nameof(IsEnabled), true);
        #endregion

        #region Member variable
        protected string _textMin = "";
        protected string _textMax = "";
        protected string _textValue = "";
        protected C1Rect? _textMinRect = null;
        protected C1Rect? _textMaxRect = null;
        protected C1Rect? _textValueRect = null;
        private C1TapHelper _tapHelper;
        #endregion

        #region Constructor
        public C1Gauge(Context context) : this(context, null)
        {
        }

        public C1Gauge(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Face = new GaugeRange
            {
                Color = DefaultFaceColor,
                BorderColor = DefaultFaceBorderColor,
                BorderWidth = DefaultFaceBorderWidth,
            };
            // The pointer is a range whose Max holds the shown value and whose Min is its start (UpdateRange).
            Pointer = new GaugeRange
            {
                Color = DefaultPointerColor,
                Thickness = DefaultPointerThickness,
            };
            Ranges = new GaugeRangeCollection(this);
            Ranges.CollectionChanged += (o, e) => Ranges.Gauge.Refresh();
            Ranges.RangePropertyChanged += GaugeRange_PropertyChanged;
            ValueConverter = new C1ValueConverter(C1DataType.Number);
            RenderEngine = new RenderEngine(IsInEditMode);
            _tapHelper = new C1TapHelper(this);
            _tapHelper.Tapped += OnTapped;
        }
        #endregion

        #region Public Properties
        public GaugeRange Face { get { return (GaugeRange)GetValue(FaceProperty); } set { SetValue(FaceProperty, value); } }
        public GaugeRange Pointer { get { return (GaugeRange)GetValue(PointerProperty); } set { SetValue(PointerProperty, value); } }
        public GaugeRangeCollection Ranges { get; protected set; }
        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }
        public string Format { get { return (string)GetValue(FormatProperty); } set { SetValue(FormatProperty, value); } }
        public C1Font MinFont { get { return (C1Font)GetValue(MinFontProperty); } set { SetValue(MinFontProperty, value); } }
        public C1Font MaxFont { get { return (C1Font)GetValue(MaxFontProperty); } set { SetValue(MaxFontProperty, value); } }
        public C1Font ValueFont { get { return (C1Font)GetValue(ValueFontProperty); } set { SetValue(ValueFontProperty, value); } }
        public Color? MinTextColor { get { return (Color?)GetValue(MinTextColorProperty); } set { SetValue(MinTextColorProperty, value); } }
        public Color? MaxTextColor { get { return (Color?)GetValue(MaxTextColorProperty); } set { SetValue(MaxTextColorProperty, value); } }
        public Color? ValueTextColor { get { return (Color?)GetValue(ValueTextColorProperty); } set { SetValue(ValueTextColorProperty, value); } }
        public bool ShowRanges { get { return (bool)GetValue(ShowRangesProperty); } set { SetValue(ShowRangesProperty, value); } }
        public GaugeShowText ShowText { get { return (GaugeShowText)GetValue(ShowTextProperty); } set { SetValue(ShowTextProperty, value); } }
        public double Step { get { return (double)GetValue(StepProperty); } set { SetValue(StepProperty, value); } }
        public double Thickness { get { return (double)GetValue(ThicknessProperty); } set { SetValue(ThicknessProperty, value); } }
        public double Origin { get { return (double)GetValue(OriginProperty); } set { SetValue(OriginProperty, value); } }
        public double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public bool IsEnabled { get { return (bool)GetValue(IsEnabledProperty); } set { SetValue(IsEnabledProperty, value); } }
        public double Min { get { return (double)GetValue(MinProperty); } set { SetValue(MinProperty, value); } }
        public double Max { get { return (double)GetValue(MaxProperty); } set { SetValue(MaxProperty, value); } }
        public Color? FaceColor { get { return (Color?)GetValue(FaceColorProperty); } set { SetValue(FaceColorProperty, value); } }
        public Color? FaceBorderColor { get { return (Color?)GetValue(FaceBorderColorProperty); } set { SetValue(FaceBorderColorProperty, value); } }
        public double FaceBorderWidth { get { return (double)GetValue(FaceBorderWidthProperty); } set { SetValue(FaceBorderWidthProperty, value); } }
        public double[] FaceBorderDashes { get { return (double[])GetValue(FaceBorderDashesProperty); } set { SetValue(FaceBorderDashesProperty, value); } }
        public Color? PointerColor { get { return (Color?)GetValue(PointerColorProperty); } set { SetValue(PointerColorProperty, value); } }
        public IValueConverter ValueConverter { get; set; }
        public bool IsAnimated { get { return (bool)GetValue(IsAnimatedProperty); } set { SetValue(IsAnimatedProperty, value); } }
        /// <summary>The animation of the first value shown, from the pointer's start.</summary>
        public C1Animation LoadAnimation { get { return (C1Animation)GetValue(LoadAnimationProperty); } set { SetValue(LoadAnimationProperty, value); } }
        /// <summary>The animation of later value changes, from the value shown.</summary>
        public C1Animation UpdateAnimation { get { return (C1Animation)GetValue(UpdateAnimationProperty); } set { SetValue(UpdateAnimationProperty, value); } }

        /// <summary>Set by the renderer that owns the gauge when it is disposed: a running animation stops.</summary>
        internal bool isDisposed;
        bool _valueShown;
        double? _animatedTo;

        /// <summary>Whether a change is laid out (Render) at once; the gauges render only when it is set.</summary>
        public bool RefreshImmediately { get; set; } = true;

        internal RenderEngine RenderEngine { get; private set; }
        #endregion

        #region Events
        public event EventHandler<GaugeValueEventArgs> ValueChanged;
        public event EventHandler<C1TappedEventArgs> Tapped;

        protected internal void OnValueChangedEvent(GaugeValueEventArgs e)
        {
            var value = e.Value;
            // NaN and the value already shown are ignored.
            if (!double.IsNaN(value) && !DoubleEx.ApproximateEquals(_animatedTo ?? Pointer.Max, value))
            {
                // A positive Step below Max snaps the value to it, then it is clamped into the scale; the shown value
                // lives in Pointer.Max, while Value keeps what was set.
                if (!double.IsNaN(Step) && Step > 0 && Max > Step)
                {
                    value = Math.Round(value / Step) * Step;
                }
                value = MathEx.Between(Min, Max, value, true);
                var first = !_valueShown;
                var animation = first ? LoadAnimation : UpdateAnimation;
                _valueShown = true;
                if (IsAnimated && animation != null && !isDisposed)
                {
                    // the first value grows from the pointer's start (UpdateRange), later ones from the value shown
                    Animate(animation, first ? (double.IsNaN(Origin) ? ((Min < 0 && Max > 0) ? 0 : Min) : Origin) : Pointer.Max, value);
                    ValueChanged?.Invoke(this, e);
                    return;
                }
                Pointer.Max = value;
                ValueChanged?.Invoke(this, e);
                Refresh();
            }
        }

        /// <summary>Moves the shown value (Pointer.Max) from one value to another; a later change or disposal ends it.</summary>
        private async void Animate(C1Animation animation, double from, double to)
        {
            _animatedTo = to;
            await C1Animation.AnimateAsync(animation.Duration, animation.StartDelay, animation.Easing, p =>
            {
                if (isDisposed || _animatedTo != to)
                    return;
                Pointer.Max = from + (to - from) * p;
                Refresh();
            });
            if (_animatedTo == to)
                _animatedTo = null;
        }

        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }
            Tapped?.Invoke(this, e);
            if (IsReadOnly || e.Handled)
            {
                return;
            }
            this.Value = GetValueFromPoint(e.GetPosition(this));
        }
        #endregion

        #region Layout and drawing
        /// <summary>Lays the gauge out again (Render) when a change needs it.</summary>
        public void Refresh(bool fullUpdate = true)
        {
            Render(fullUpdate);
        }

        protected abstract void Render(bool refreshAll);

        protected abstract int MeasureControlSize(MeasureSpecMode mode, int specSize, bool isWidth);

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = MeasureControlSize(MeasureSpec.GetMode(widthMeasureSpec), MeasureSpec.GetSize(widthMeasureSpec), true);
            var height = MeasureControlSize(MeasureSpec.GetMode(heightMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec), false);
            SetMeasuredDimension(width, height);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            Refresh();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The licence is checked on every draw outside the designer.
            if (!IsInEditMode)
            {
                LicenseManager.Validate(Context);
            }
            RenderEngine.Canvas = canvas;
            DrawGauge();
        }

        protected double GetPercent(double value)
        {
            // A scale with Max not above Min gives 0; else the share of the scale, clamped to 0..1.
            var percent = Max > Min ? (value - Min) / (Max - Min) : 0;
            return MathEx.Between(0, 1, percent, true);
        }

        protected string FormatDecimal(double number)
        {
            return (string)ValueConverter.Convert(number, typeof(string), Format, "");
        }

        protected abstract double GetValueFromPoint(C1Point point);
        protected abstract void DrawMinMaxText();
        protected abstract void DrawValueText(double value);
        protected abstract void UpdateRangeElement(GaugeRange range, double value);

        protected internal virtual void DrawGauge()
        {
            // Text first, then the face, the ranges (when shown as bands) and the pointer on top.
            DrawMinMaxText();
            UpdateRange(Face, Face.Max);
            if (ShowRanges)
            {
                foreach (var range in Ranges)
                {
                    UpdateRange(range, range.Max);
                }
            }
            // A zero Value sets no change, so it is pushed through the snapping and clamping here.
            if (Value == 0 && !DoubleEx.ApproximateEquals(_animatedTo ?? Pointer.Max, MathEx.Between(Min, Max, Value, true)))
            {
                OnValueChangedEvent(new GaugeValueEventArgs(Value));
            }
            UpdateRange(Pointer, Pointer.Max);
        }

        protected void UpdateRange(GaugeRange range, double value)
        {
            if (range == Pointer)
            {
                // Without an Origin the pointer starts at zero when the scale crosses it, else at Min.
                range.Min = double.IsNaN(Origin) ? ((Min < 0 && Max > 0) ? 0 : Min) : Origin;
            }
            UpdateRangeElement(range, value);
        }

        /// <summary>The pointer's colour at a value: that of the narrowest range holding it when ranges are not shown.</summary>
        public Color? GetPointerColor(double value)
        {
            GaugeRange smallestRange = null;
            if (!ShowRanges)
            {
                foreach (var range in Ranges)
                {
                    if (DoubleEx.ApproximateEquals(range.Max, range.Min))
                    {
                        continue;
                    }
                    var between = (value >= range.Min && value <= range.Max) || (value >= range.Max && value <= range.Min);
                    if (!between)
                    {
                        continue;
                    }
                    if (smallestRange == null || smallestRange.Max - smallestRange.Min > range.Max - range.Min)
                    {
                        smallestRange = range;
                    }
                }
                if (smallestRange != null)
                {
                    return smallestRange.Color;
                }
            }
            return Pointer.Color;
        }
        #endregion

        protected virtual void OnPropertyChanged(string propertyName, object oldValue, object newValue, bool needRefresh = true)
        {
            switch (propertyName)
            {
                case ValuePropertyName:
                    OnValueChangedEvent(new GaugeValueEventArgs((double)newValue));
                    break;
                case MinPropertyName:
                    Face.Min = (double)newValue;
                    break;
                case MaxPropertyName:
                    Face.Max = (double)newValue;
                    break;
                case FaceColorPropertyName:
                    Face.Color = (Color?)newValue;
                    break;
                case FaceBorderColorPropertyName:
                    Face.BorderColor = (Color?)newValue;
                    break;
                case FaceBorderWidthPropertyName:
                    Face.BorderWidth = (double)newValue;
                    break;
                case FaceBorderDashesPropertyName:
                    Face.BorderDashes = (double[])newValue;
                    break;
                case FacePropertyName:
                    // A new face gives its scale and colours to the gauge.
                    var face = (GaugeRange)newValue;
                    face.PropertyChanged -= GaugeRange_PropertyChanged;
                    face.PropertyChanged += GaugeRange_PropertyChanged;
                    Min = face.Min;
                    Max = face.Max;
                    FaceColor = face.Color;
                    FaceBorderColor = face.BorderColor;
                    FaceBorderWidth = face.BorderWidth;
                    FaceBorderDashes = face.BorderDashes;
                    break;
                case PointerPropertyName:
                    var pointer = (GaugeRange)newValue;
                    pointer.PropertyChanged -= GaugeRange_PropertyChanged;
                    pointer.PropertyChanged += GaugeRange_PropertyChanged;
                    PointerColor = pointer.Color;
                    break;
                case PointerColorPropertyName:
                    Pointer.Color = (Color?)newValue;
                    break;
            }
            if (needRefresh && Face != null && Pointer != null && Ranges != null)
            {
                Refresh();
            }
        }

        private void GaugeRange_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }

        #region DP backed property method
        protected void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        #endregion
    }
}
