// Written from its callers: no part holds the Xamarin.Forms gauge. Its members are those that the bullet graph
// (C1BulletGraph) and the platform renderers (199, 200, 599) call; their defaults and the mirroring of Min, Max and
// the face and pointer colours into the Face and Pointer ranges follow the iOS gauge (611_C1iOSGauge). The platform
// renderers draw it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Gauge
{
    /// <summary>
    /// Which texts a gauge shows.
    /// </summary>
    public enum GaugeShowText
    {
        All,
        MinMax,
        Value,
        None
    }

    /// <summary>
    /// The direction in which a linear gauge's value grows.
    /// </summary>
    public enum LinearGaugeDirection
    {
        Down,
        Left,
        Right,
        Up
    }

    /// <summary>
    /// The ranges of a gauge; raises <see cref="RangePropertyChanged"/> when a property of one of them changes.
    /// </summary>
    public class GaugeRangeCollection : ObservableCollection<GaugeRange>
    {
        public event PropertyChangedEventHandler RangePropertyChanged;

        protected override void InsertItem(int index, GaugeRange range)
        {
            range.PropertyChanged += OnRangePropertyChanged;
            base.InsertItem(index, range);
        }

        protected override void RemoveItem(int index)
        {
            this[index].PropertyChanged -= OnRangePropertyChanged;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, GaugeRange item)
        {
            this[index].PropertyChanged -= OnRangePropertyChanged;
            item.PropertyChanged += OnRangePropertyChanged;
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            foreach (var range in Items)
                range.PropertyChanged -= OnRangePropertyChanged;
            base.ClearItems();
        }

        void OnRangePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RangePropertyChanged?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// The base of the gauges: a value on a scale from Min to Max, shown by the pointer over the face and the ranges.
    /// </summary>
    public abstract class C1Gauge : View, IDependencyObject
    {
        public const string FormatPropertyName = "Format";
        public const string MinPropertyName = "Min";
        public const string MaxPropertyName = "Max";
        public const string ValuePropertyName = "Value";
        public const string OriginPropertyName = "Origin";
        public const string StepPropertyName = "Step";
        public const string ThicknessPropertyName = "Thickness";
        public const string ShowRangesPropertyName = "ShowRanges";
        public const string ShowTextPropertyName = "ShowText";
        public const string FaceColorPropertyName = "FaceColor";
        public const string FaceBorderColorPropertyName = "FaceBorderColor";
        public const string FaceBorderWidthPropertyName = "FaceBorderWidth";
        public const string FaceBorderDashesPropertyName = "FaceBorderDashes";
        public const string PointerColorPropertyName = "PointerColor";
        public const string FacePropertyName = "Face";
        public const string PointerPropertyName = "Pointer";
        public const string MinTextColorPropertyName = "MinTextColor";
        public const string MaxTextColorPropertyName = "MaxTextColor";
        public const string ValueTextColorPropertyName = "ValueTextColor";

        public static readonly Color DefaultFaceColor = ColorEx.FromARGB(0xFF, 0xF0, 0xF0, 0xF0);
        public static readonly Color DefaultPointerColor = ColorEx.FromARGB(0xFF, 0x00, 0x85, 0xC7);
        public static readonly Color DefaultFaceBorderColor = ColorEx.Transparent;
        public const double DefaultStep = 1;
        public const double DefaultThickness = 0.8;
        public const double DefaultPointerThickness = 1;
        public const double DefaultMinMaxFontSize = 12;
        public const double DefaultValueFontSize = 14;

        public static readonly BindableProperty FormatProperty = Register<string>(FormatPropertyName, null);
        public static readonly BindableProperty MinProperty = Register(MinPropertyName, 0.0);
        public static readonly BindableProperty MaxProperty = Register(MaxPropertyName, 100.0);
        public static readonly BindableProperty ValueProperty = BindablePropertyEx.Register<C1Gauge, double>(ValuePropertyName, 0.0,
            (g, o, n) => g.OnPropertyChanged(ValuePropertyName, o, n, true));
        public static readonly BindableProperty OriginProperty = Register(OriginPropertyName, 0.0);
        public static readonly BindableProperty StepProperty = Register(StepPropertyName, DefaultStep);
        /// <summary>
        /// The thickness is a share of the gauge's width, from 0 to 1.
        /// </summary>
        public static readonly BindableProperty ThicknessProperty = BindablePropertyEx.Register<C1Gauge, double>(ThicknessPropertyName, DefaultThickness,
            (g, o, n) => g.OnPropertyChanged(ThicknessPropertyName, o, n, true), coerceValue: (g, v) => Math.Max(0, Math.Min(1, v)));
        public static readonly BindableProperty ShowRangesProperty = Register(ShowRangesPropertyName, false);
        public static readonly BindableProperty ShowTextProperty = Register(ShowTextPropertyName, GaugeShowText.All);
        public static readonly BindableProperty FaceColorProperty = Register(FaceColorPropertyName, DefaultFaceColor);
        public static readonly BindableProperty FaceBorderColorProperty = Register(FaceBorderColorPropertyName, DefaultFaceBorderColor);
        public static readonly BindableProperty FaceBorderWidthProperty = Register(FaceBorderWidthPropertyName, 0.0);
        public static readonly BindableProperty FaceBorderDashesProperty = Register<double[]>(FaceBorderDashesPropertyName, null);
        public static readonly BindableProperty PointerColorProperty = Register(PointerColorPropertyName, DefaultPointerColor);
        public static readonly BindableProperty FaceProperty = Register<GaugeRange>(FacePropertyName, null);
        public static readonly BindableProperty PointerProperty = Register<GaugeRange>(PointerPropertyName, null);
        public static readonly BindableProperty MinTextColorProperty = Register(MinTextColorPropertyName, ColorEx.Default);
        public static readonly BindableProperty MaxTextColorProperty = Register(MaxTextColorPropertyName, ColorEx.Default);
        public static readonly BindableProperty ValueTextColorProperty = Register(ValueTextColorPropertyName, ColorEx.Default);
        public static readonly BindableProperty MinFontSizeProperty = Register("MinFontSize", DefaultMinMaxFontSize);
        public static readonly BindableProperty MinFontFamilyProperty = Register<string>("MinFontFamily", null);
        public static readonly BindableProperty MinFontAttributesProperty = Register("MinFontAttributes", FontAttributes.None);
        public static readonly BindableProperty MaxFontSizeProperty = Register("MaxFontSize", DefaultMinMaxFontSize);
        public static readonly BindableProperty MaxFontFamilyProperty = Register<string>("MaxFontFamily", null);
        public static readonly BindableProperty MaxFontAttributesProperty = Register("MaxFontAttributes", FontAttributes.None);
        public static readonly BindableProperty ValueFontSizeProperty = Register("ValueFontSize", DefaultValueFontSize);
        public static readonly BindableProperty ValueFontFamilyProperty = Register<string>("ValueFontFamily", null);
        public static readonly BindableProperty ValueFontAttributesProperty = Register("ValueFontAttributes", FontAttributes.None);
        public static readonly BindableProperty IsReadOnlyProperty = BindablePropertyEx.Register<C1Gauge, bool>("IsReadOnly", false);
        public static readonly BindableProperty IsAnimatedProperty = BindablePropertyEx.Register<C1Gauge, bool>("IsAnimated", true);
        public static readonly BindableProperty LoadAnimationProperty = BindablePropertyEx.Register<C1Gauge, C1Animation>("LoadAnimation");
        public static readonly BindableProperty UpdateAnimationProperty = BindablePropertyEx.Register<C1Gauge, C1Animation>("UpdateAnimation");

        static BindableProperty Register<T>(string name, T defaultValue) =>
            BindablePropertyEx.Register<C1Gauge, T>(name, defaultValue, (g, o, n) => g.OnPropertyChanged(name, o, n, true));

        protected C1Gauge()
        {
            Face = new GaugeRange { Color = DefaultFaceColor, BorderColor = DefaultFaceBorderColor, BorderWidth = 0 };
            Pointer = new GaugeRange { Color = DefaultPointerColor, Thickness = DefaultPointerThickness };
            LoadAnimation = new C1Animation { Duration = TimeSpan.FromMilliseconds(1500), Easing = C1Easing.CircleOut };
            UpdateAnimation = new C1Animation { Duration = TimeSpan.FromMilliseconds(500), Easing = C1Easing.CircleOut };
            Ranges = new GaugeRangeCollection();
        }

        public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
        public double Min { get => (double)GetValue(MinProperty); set => SetValue(MinProperty, value); }
        public double Max { get => (double)GetValue(MaxProperty); set => SetValue(MaxProperty, value); }
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public double Origin { get => (double)GetValue(OriginProperty); set => SetValue(OriginProperty, value); }
        public double Step { get => (double)GetValue(StepProperty); set => SetValue(StepProperty, value); }
        public double Thickness { get => (double)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }
        public bool ShowRanges { get => (bool)GetValue(ShowRangesProperty); set => SetValue(ShowRangesProperty, value); }
        public GaugeShowText ShowText { get => (GaugeShowText)GetValue(ShowTextProperty); set => SetValue(ShowTextProperty, value); }
        public Color FaceColor { get => (Color)GetValue(FaceColorProperty); set => SetValue(FaceColorProperty, value); }
        public Color FaceBorderColor { get => (Color)GetValue(FaceBorderColorProperty); set => SetValue(FaceBorderColorProperty, value); }
        public double FaceBorderWidth { get => (double)GetValue(FaceBorderWidthProperty); set => SetValue(FaceBorderWidthProperty, value); }
        public double[] FaceBorderDashes { get => (double[])GetValue(FaceBorderDashesProperty); set => SetValue(FaceBorderDashesProperty, value); }
        public Color PointerColor { get => (Color)GetValue(PointerColorProperty); set => SetValue(PointerColorProperty, value); }
        public GaugeRange Face { get => (GaugeRange)GetValue(FaceProperty); set => SetValue(FaceProperty, value); }
        public GaugeRange Pointer { get => (GaugeRange)GetValue(PointerProperty); set => SetValue(PointerProperty, value); }
        public Color MinTextColor { get => (Color)GetValue(MinTextColorProperty); set => SetValue(MinTextColorProperty, value); }
        public Color MaxTextColor { get => (Color)GetValue(MaxTextColorProperty); set => SetValue(MaxTextColorProperty, value); }
        public Color ValueTextColor { get => (Color)GetValue(ValueTextColorProperty); set => SetValue(ValueTextColorProperty, value); }
        public double MinFontSize { get => (double)GetValue(MinFontSizeProperty); set => SetValue(MinFontSizeProperty, value); }
        public string MinFontFamily { get => (string)GetValue(MinFontFamilyProperty); set => SetValue(MinFontFamilyProperty, value); }
        public FontAttributes MinFontAttributes { get => (FontAttributes)GetValue(MinFontAttributesProperty); set => SetValue(MinFontAttributesProperty, value); }
        public double MaxFontSize { get => (double)GetValue(MaxFontSizeProperty); set => SetValue(MaxFontSizeProperty, value); }
        public string MaxFontFamily { get => (string)GetValue(MaxFontFamilyProperty); set => SetValue(MaxFontFamilyProperty, value); }
        public FontAttributes MaxFontAttributes { get => (FontAttributes)GetValue(MaxFontAttributesProperty); set => SetValue(MaxFontAttributesProperty, value); }
        public double ValueFontSize { get => (double)GetValue(ValueFontSizeProperty); set => SetValue(ValueFontSizeProperty, value); }
        public string ValueFontFamily { get => (string)GetValue(ValueFontFamilyProperty); set => SetValue(ValueFontFamilyProperty, value); }
        public FontAttributes ValueFontAttributes { get => (FontAttributes)GetValue(ValueFontAttributesProperty); set => SetValue(ValueFontAttributesProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public bool IsAnimated { get => (bool)GetValue(IsAnimatedProperty); set => SetValue(IsAnimatedProperty, value); }
        public C1Animation LoadAnimation { get => (C1Animation)GetValue(LoadAnimationProperty); set => SetValue(LoadAnimationProperty, value); }
        public C1Animation UpdateAnimation { get => (C1Animation)GetValue(UpdateAnimationProperty); set => SetValue(UpdateAnimationProperty, value); }

        /// <summary>
        /// The ranges shown on the face when <see cref="ShowRanges"/> is set.
        /// </summary>
        public GaugeRangeCollection Ranges { get; }

        /// <summary>
        /// Raised when the platform's gauge is tapped.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// Raises <see cref="Tapped"/> for a tap on the platform's gauge.
        /// </summary>
        public void InvokeTappedEvent(object originalArgs, bool isRightTapped, bool isDown)
        {
            Tapped?.Invoke(this, new C1TappedEventArgs(originalArgs, isRightTapped, isDown));
        }

        /// <summary>
        /// Keeps the face and the pointer in step with the gauge's scale and colours (a new face or pointer gives its
        /// values to the gauge); a change that needs it makes the platform's gauge measure and draw again.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName, object oldValue, object newValue, bool needRefresh)
        {
            switch (propertyName)
            {
                case MinPropertyName:
                    if (Face != null) Face.Min = (double)newValue;
                    break;
                case MaxPropertyName:
                    if (Face != null) Face.Max = (double)newValue;
                    break;
                case FaceColorPropertyName:
                    if (Face != null) Face.Color = (Color)newValue;
                    break;
                case FaceBorderColorPropertyName:
                    if (Face != null) Face.BorderColor = (Color)newValue;
                    break;
                case FaceBorderWidthPropertyName:
                    if (Face != null) Face.BorderWidth = (double)newValue;
                    break;
                case FaceBorderDashesPropertyName:
                    if (Face != null) Face.BorderDashes = (double[])newValue;
                    break;
                case FacePropertyName:
                    var face = (GaugeRange)newValue;
                    if (face != null)
                    {
                        Min = face.Min;
                        Max = face.Max;
                        FaceColor = face.Color;
                        FaceBorderColor = face.BorderColor;
                        FaceBorderWidth = face.BorderWidth;
                        FaceBorderDashes = face.BorderDashes;
                    }
                    break;
                case PointerPropertyName:
                    if (newValue is GaugeRange pointer)
                        PointerColor = pointer.Color;
                    break;
                case PointerColorPropertyName:
                    if (Pointer != null) Pointer.Color = (Color)newValue;
                    break;
            }
            if (needRefresh)
                InvalidateMeasure();
        }
    }

    /// <summary>
    /// A gauge whose pointer is a bar growing in <see cref="Direction"/>.
    /// </summary>
    public class C1LinearGauge : C1Gauge
    {
        public const string DirectionPropertyName = "Direction";

        public static readonly BindableProperty DirectionProperty = BindablePropertyEx.Register<C1LinearGauge, LinearGaugeDirection>(
            DirectionPropertyName, LinearGaugeDirection.Right, (g, o, n) => g.OnPropertyChanged(DirectionPropertyName, o, n, true));

        public LinearGaugeDirection Direction
        {
            get => (LinearGaugeDirection)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }
    }

    /// <summary>
    /// A gauge drawn as an arc from <see cref="StartAngle"/> over <see cref="SweepAngle"/> degrees.
    /// </summary>
    public class C1RadialGauge : C1Gauge
    {
        public static readonly BindableProperty AutoScaleProperty = BindablePropertyEx.Register<C1RadialGauge, bool>(
            nameof(AutoScale), false, (g, o, n) => g.OnPropertyChanged(nameof(AutoScale), o, n, true));
        public static readonly BindableProperty StartAngleProperty = BindablePropertyEx.Register<C1RadialGauge, double>(
            nameof(StartAngle), 0.0, (g, o, n) => g.OnPropertyChanged(nameof(StartAngle), o, n, true));
        public static readonly BindableProperty SweepAngleProperty = BindablePropertyEx.Register<C1RadialGauge, double>(
            nameof(SweepAngle), 180.0, (g, o, n) => g.OnPropertyChanged(nameof(SweepAngle), o, n, true));

        public bool AutoScale { get => (bool)GetValue(AutoScaleProperty); set => SetValue(AutoScaleProperty, value); }
        public double StartAngle { get => (double)GetValue(StartAngleProperty); set => SetValue(StartAngleProperty, value); }
        public double SweepAngle { get => (double)GetValue(SweepAngleProperty); set => SetValue(SweepAngleProperty, value); }
    }
}
