using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using CoreGraphics;
using Foundation;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Gauge
{
    /// <summary>
    /// Base class for all the C1Gauges.
    /// </summary>
    public abstract class C1Gauge : UIView, IDependencyObject, IDisposable, IComponent
    {
        #region Static variable

        /// <summary>
        /// Gets property name for <see cref="IsEnabled"/> property.
        /// </summary>
        public const string IsEnabledPropertyName = "IsEnabled";

        /// <summary>
        /// Gets property name for <see cref="Format"/> property.
        /// </summary>
        public const string FormatPropertyName = "Format";

        /// <summary>
        /// Gets property name for <see cref="Min"/> property.
        /// </summary>
        public const string MinPropertyName = "Min";

        /// <summary>
        /// Gets property name for <see cref="MinFont"/> property.
        /// </summary>
        public const string MinFontPropertyName = "MinFont";

        /// <summary>
        /// Gets property name for the MinFontSize property.
        /// </summary>
        public const string MinFontSizePropertyName = "MinFontSize";

        /// <summary>
        /// Gets property name for the MinFontFamily property.
        /// </summary>
        public const string MinFontFamilyPropertyName = "MinFontFamily";

        /// <summary>
        /// Gets property name for the MinFontAttributes property.
        /// </summary>
        public const string MinFontAttributesPropertyName = "MinFontAttributes";

        /// <summary>
        /// Gets property name for the MinTypeface property.
        /// </summary>
        public const string MinTypefacePropertyName = "MinTypeface";

        /// <summary>
        /// Gets property name for <see cref="MinFontColor"/> property.
        /// </summary>
        public const string MinFontColorPropertyName = "MinFontColor";

        /// <summary>
        /// Gets property name for <see cref="MinTextColor"/> property.
        /// </summary>
        public const string MinTextColorPropertyName = "MinTextColor";

        /// <summary>
        /// Gets property name for <see cref="MinOpacity"/> property.
        /// </summary>
        public const string MinOpacityPropertyName = "MinOpacity";

        /// <summary>
        /// Gets property name for <see cref="Max"/> property.
        /// </summary>
        public const string MaxPropertyName = "Max";

        /// <summary>
        /// Gets property name for <see cref="MaxFont"/> property.
        /// </summary>
        public const string MaxFontPropertyName = "MaxFont";

        /// <summary>
        /// Gets property name for the MaxFontSize property.
        /// </summary>
        public const string MaxFontSizePropertyName = "MaxFontSize";

        /// <summary>
        /// Gets property name for the MaxFontFamily property.
        /// </summary>
        public const string MaxFontFamilyPropertyName = "MaxFontFamily";

        /// <summary>
        /// Gets property name for the MaxFontAttributes property.
        /// </summary>
        public const string MaxFontAttributesPropertyName = "MaxFontAttributes";

        /// <summary>
        /// Gets property name for the MaxTypeface property.
        /// </summary>
        public const string MaxTypefacePropertyName = "MaxTypeface";

        /// <summary>
        /// Gets property name for <see cref="MaxFontColor"/> property.
        /// </summary>
        public const string MaxFontColorPropertyName = "MaxFontColor";

        /// <summary>
        /// Gets property name for <see cref="MaxTextColor"/> property.
        /// </summary>
        public const string MaxTextColorPropertyName = "MaxTextColor";

        /// <summary>
        /// Gets property name for <see cref="MaxOpacity"/> property.
        /// </summary>
        public const string MaxOpacityPropertyName = "MaxOpacity";

        /// <summary>
        /// Gets property name for <see cref="ShowRanges"/> property.
        /// </summary>
        public const string ShowRangesPropertyName = "ShowRanges";

        /// <summary>
        /// Gets property name for <see cref="ShowText"/> property.
        /// </summary>
        public const string ShowTextPropertyName = "ShowText";

        /// <summary>
        /// Gets property name for <see cref="Step"/> property.
        /// </summary>
        public const string StepPropertyName = "Step";

        /// <summary>
        /// Gets property name for <see cref="Thickness"/> property.
        /// </summary>
        public const string ThicknessPropertyName = "Thickness";

        /// <summary>
        /// Gets property name for <see cref="Value"/> property.
        /// </summary>
        public const string ValuePropertyName = "Value";

        /// <summary>
        /// Gets property name for <see cref="ValueFont" /> property.
        /// </summary>
        public const string ValueFontPropertyName = "ValueFont";

        /// <summary>
        /// Gets property name for the ValueFontSize property.
        /// </summary>
        public const string ValueFontSizePropertyName = "ValueFontSize";

        /// <summary>
        /// Gets property name for the ValueFontFamily property.
        /// </summary>
        public const string ValueFontFamilyPropertyName = "ValueFontFamily";

        /// <summary>
        /// Gets property name for the ValueFontAttributes property.
        /// </summary>
        public const string ValueFontAttributesPropertyName = "ValueFontAttributes";

        /// <summary>
        /// Gets property name for the ValueTypeface property.
        /// </summary>
        public const string ValueTypefacePropertyName = "ValueTypeface";

        /// <summary>
        /// Gets property name for <see cref="ValueFontColor" /> property.
        /// </summary>
        public const string ValueFontColorPropertyName = "ValueFontColor";

        /// <summary>
        /// Gets property name for <see cref="ValueTextColor" /> property.
        /// </summary>
        public const string ValueTextColorPropertyName = "ValueTextColor";

        /// <summary>
        /// Gets property name for <see cref="FaceColor"/> property.
        /// </summary>
        public const string FaceColorPropertyName = "FaceColor";

        /// <summary>
        /// Gets property name for <see cref="FaceBorderColor"/> property.
        /// </summary>
        public const string FaceBorderColorPropertyName = "FaceBorderColor";

        /// <summary>
        /// Gets property name for <see cref="FaceBorderWidth"/> property.
        /// </summary>
        public const string FaceBorderWidthPropertyName = "FaceBorderWidth";

        /// <summary>
        /// Gets property name for <see cref="FaceBorderDashes"/> property.
        /// </summary>
        public const string FaceBorderDashesPropertyName = "FaceBorderDashes";

        /// <summary>
        /// Gets property name for <see cref="PointerColor" /> property.
        /// </summary>
        public const string PointerColorPropertyName = "PointerColor";

        /// <summary>
        /// Gets property name for <see cref="IsReadOnly" /> property.
        /// </summary>
        public const string IsReadOnlyPropertyName = "IsReadOnly";

        /// <summary>
        /// Gets property name for <see cref="IsAnimated" /> property.
        /// </summary>
        public const string IsAnimatedPropertyName = "IsAnimated";

        /// <summary>
        /// Gets property name for <see cref="LoadAnimation" /> property.
        /// </summary>
        public const string LoadAnimationPropertyName = "LoadAnimation";

        /// <summary>
        /// Gets property name for <see cref="UpdateAnimation" /> property.
        /// </summary>
        public const string UpdateAnimationPropertyName = "UpdateAnimation";

        /// <summary>
        /// Gets property name for <see cref="Pointer" /> property.
        /// </summary>
        public const string PointerPropertyName = "Pointer";

        /// <summary>
        /// Gets property name for the BackgroundColor property.
        /// </summary>
        public const string BackgroundColorPropertyName = "BackgroundColor";

        /// <summary>
        /// Gets property name for <see cref="Face" /> property.
        /// </summary>
        public const string FacePropertyName = "Face";

        /// <summary>
        /// Gets property name for <see cref="Ranges" /> property.
        /// </summary>
        public const string RangesPropertyName = "Ranges";

        /// <summary>
        /// Gets property name for <see cref="Origin" /> property.
        /// </summary>
        public const string OriginPropertyName = "Origin";

        /// <summary>
        /// Get the color of <see cref="FaceColor"/> default value.
        /// </summary>
        public static readonly UIColor DefaultFaceColor = ColorEx.FromARGB(0xFF, 0xF0, 0xF0, 0xF0);

        /// <summary>
        /// Get the color of <see cref="PointerColor"/> default value.
        /// </summary>
        public static readonly UIColor DefaultPointerColor = ColorEx.FromARGB(0xFF, 0x00, 0x85, 0xC7); // 00 85 C7

        /// <summary>
        /// Get the color of <see cref="MinTextColor"/> and <see cref="MaxTextColor"/> default value.
        /// </summary>
        public static readonly UIColor DefaultMinMaxTextColor = ColorEx.ThemeForegroundColor;

        /// <summary>
        /// Get the color of <see cref="ValueTextColor"/> default value.
        /// </summary>
        public static readonly UIColor DefaultValueTextColor = ColorEx.ThemeForegroundColor;

        /// <summary>
        /// Get the color of <see cref="FaceBorderColor"/> default value.
        /// </summary>
        public static readonly UIColor DefaultFaceBorderColor = ColorEx.Transparent;

        /// <summary>
        /// Gets the value of the <see cref="ValueFont"/> property by default.
        /// </summary>
        public static readonly C1Font DefaultValueFont = new C1Font(() => UIFont.FromName(DefaultValueFontName, 14f));

        /// <summary>
        /// Gets the value of the <see cref="MinFont"/> property and <see cref="MaxFont"/> property by default.
        /// </summary>
        public static readonly C1Font DefaultMinMaxFont = new C1Font(() => UIFont.FromName(DefaultMinMaxFontName, 12f));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Format"/> property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty =
            DependencyPropertyEx.Register<C1Gauge, string>(p => p.Format, DefaultFormat, null, (g, o, n) => g.OnPropertyChanged(FormatPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Min"/> property.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyPropertyEx.Register<C1Gauge, double>(p => p.Min, 0.0, null, (g, o, n) => g.OnPropertyChanged(MinPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Max"/> property.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
            DependencyPropertyEx.Register<C1Gauge, double>(p => p.Max, 100.0,  null, (g, o, n) => g.OnPropertyChanged(MaxPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="MinFont"/> property.
        /// </summary>
        public static readonly DependencyProperty MinFontProperty =
            DependencyPropertyEx.Register<C1Gauge, C1Font>(p => p.MinFont, DefaultMinMaxFont, null, (g, o, n) => g.OnPropertyChanged(MinFontPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="MaxFont"/> property.
        /// </summary>
        public static readonly DependencyProperty MaxFontProperty =
            DependencyPropertyEx.Register<C1Gauge, C1Font>(p => p.MaxFont, DefaultMinMaxFont, null, (g, o, n) => g.OnPropertyChanged(MaxFontPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="ValueFont"/> property.
        /// </summary>
        public static readonly DependencyProperty ValueFontProperty =
            DependencyPropertyEx.Register<C1Gauge, C1Font>(p => p.ValueFont, DefaultValueFont, null, (g, o, n) => g.OnPropertyChanged(ValueFontPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="MaxTextColor"/> property.
        /// </summary>
        public static readonly DependencyProperty MaxTextColorProperty =
            DependencyPropertyEx.Register<C1Gauge, UIColor>(p => p.MaxTextColor, DefaultMinMaxTextColor, null, (g, o, n) => g.OnPropertyChanged(MaxTextColorPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="MinTextColor"/> property.
        /// </summary>
        public static readonly DependencyProperty MinTextColorProperty =
            DependencyPropertyEx.Register<C1Gauge, UIColor>(p => p.MinTextColor,  DefaultMinMaxTextColor, null, (g, o, n) => g.OnPropertyChanged(MinTextColorPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="ValueTextColor"/> property.
        /// </summary>
        public static readonly DependencyProperty ValueTextColorProperty =
            DependencyPropertyEx.Register<C1Gauge, UIColor>(p => p.ValueTextColor, DefaultValueTextColor, null, (g, o, n) => g.OnPropertyChanged(ValueTextColorPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="ShowRanges"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowRangesProperty =
            DependencyPropertyEx.Register<C1Gauge, bool>(p => p.ShowRanges, DefaultShowRanges, null, (g, o, n) => g.OnPropertyChanged(ShowRangesPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="ShowText"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowTextProperty =
            DependencyPropertyEx.Register<C1Gauge, GaugeShowText>(p => p.ShowText, DefaultShowText, null, (g, o, n) => g.OnPropertyChanged(ShowTextPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Step"/> property.
        /// </summary>
        public static readonly DependencyProperty StepProperty = DependencyPropertyEx.Register<C1Gauge, double>(p => p.Step, DefaultStep, null, null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Thickness"/> property.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty =
            DependencyPropertyEx.Register<C1Gauge, double>(p => p.Thickness, DefaultThickness, (g, o, n) => n = Math.Max(0, Math.Min(1, n)), (g, o, n) => g.OnPropertyChanged(ThicknessPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Origin"/> property.
        /// </summary>
        public static readonly DependencyProperty OriginProperty = DependencyPropertyEx.Register<C1Gauge, double>(p => p.Origin, DefaultOrigin,  null, (g, o, n) => g.OnPropertyChanged(OriginPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Value"/> property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyPropertyEx.Register<C1Gauge, double>(p => p.Value, 0.0, null, (g, o, n) => g.OnPropertyChanged(ValuePropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="IsReadOnly"/> property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyEx.Register<C1Gauge, bool>(p => p.IsReadOnly, DefaultReadonly, null, null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="IsAnimated"/> property.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty = DependencyPropertyEx.Register<C1Gauge, bool>(p => p.IsAnimated, true, null, null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="LoadAnimation"/> property.
        /// </summary>
        public static readonly DependencyProperty LoadAnimationProperty = DependencyPropertyEx.Register<C1Gauge, C1Animation>(p => p.LoadAnimation, null, null, null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="UpdateAnimation"/> property.
        /// </summary>
        public static readonly DependencyProperty UpdateAnimationProperty = DependencyPropertyEx.Register<C1Gauge, C1Animation>(p => p.UpdateAnimation, null, null, null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Face"/> property.
        /// </summary>
        public static readonly DependencyProperty FaceProperty = DependencyPropertyEx.Register<C1Gauge, GaugeRange>(p => p.Face, null, null, (g, o, n) => g.OnPropertyChanged(FacePropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="Pointer"/> property.
        /// </summary>
        public static readonly DependencyProperty PointerProperty = DependencyPropertyEx.Register<C1Gauge, GaugeRange>(p => p.Pointer, null, null, (g, o, n) => g.OnPropertyChanged(PointerPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="FaceColor"/> property.
        /// </summary>
        public static readonly DependencyProperty FaceColorProperty = DependencyPropertyEx.Register<C1Gauge, UIColor>(p => p.FaceColor, DefaultFaceColor, null, (g, o, n) => g.OnPropertyChanged(FaceColorPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="PointerColor"/> property.
        /// </summary>
        public static readonly DependencyProperty PointerColorProperty = DependencyPropertyEx.Register<C1Gauge, UIColor>(p => p.PointerColor, DefaultPointerColor, null, (g, o, n) => g.OnPropertyChanged(PointerColorPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="FaceBorderColor"/> property.
        /// </summary>
        public static readonly DependencyProperty FaceBorderColorProperty = DependencyPropertyEx.Register<C1Gauge, UIColor>(p => p.FaceBorderColor, DefaultFaceBorderColor, (g, o, n) => g.OnPropertyChanged(FaceBorderColorPropertyName, o, n, true), null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="FaceBorderWidth"/> property.
        /// </summary>
        public static readonly DependencyProperty FaceBorderWidthProperty = DependencyPropertyEx.Register<C1Gauge, double>(p => p.FaceBorderWidth, DefaultFaceBorderWidth, (g, o, n) => g.OnPropertyChanged(FaceBorderWidthPropertyName, o, n, true), null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="FaceBorderDashes"/> property.
        /// </summary>
        public static readonly DependencyProperty FaceBorderDashesProperty = DependencyPropertyEx.Register<C1Gauge, double[]>(p => p.FaceBorderDashes, null, (g, o, n) => g.OnPropertyChanged(FaceBorderDashesPropertyName, o, n, true), null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="IsEnabled"/> property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyPropertyEx.Register<C1Gauge, bool>(p => p.IsEnabled, true, null, null);

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="MaxOpacity"/> property.
        /// </summary>
        public static readonly DependencyProperty MaxOpacityProperty =
            DependencyPropertyEx.Register<C1Gauge, double>(p => p.MaxOpacity, DefaultMinMaxOpacity, null, (g, o, n) => g.OnPropertyChanged(MaxOpacityPropertyName, o, n, true));

        /// <summary>
        /// Gets the <see cref="DependencyProperty"/> object of the <see cref="MinOpacity"/> property.
        /// </summary>
        public static readonly DependencyProperty MinOpacityProperty =
            DependencyPropertyEx.Register<C1Gauge, double>(p => p.MinOpacity, DefaultMinMaxOpacity, null, (g, o, n) => g.OnPropertyChanged(MinOpacityPropertyName, o, n, true));

        /// <summary>
        /// By default, the value of <see cref="Format"/> is #,##0
        /// </summary>
        public const string DefaultFormat = "#,##0";

        /// <summary>
        /// By default, the value of <see cref="MinFont"/> and <see cref="MaxFont"/> is 12.
        /// </summary>
        public const float DefaultMinMaxFontSize = 12.0f;

        /// <summary>
        /// By default, the value of <see cref="ValueFont"/> is 14.
        /// </summary>
        public const float DefaultValueFontSize = 14.0f;

        /// <summary>
        /// By default, the value of <see cref="ShowRanges"/> is false.
        /// </summary>
        public const bool DefaultShowRanges = false;

        /// <summary>
        /// By default, the value of <see cref="ShowText"/> is <see cref="GaugeShowText.All"/>.
        /// </summary>
        public const GaugeShowText DefaultShowText = GaugeShowText.All;

        /// <summary>
        /// By default, the value of <see cref="Step"/> is 1.
        /// </summary>
        public const float DefaultStep = 1;

        /// <summary>
        /// By default, the value of <see cref="Thickness"/> is 0.8.
        /// </summary>
        public const float DefaultThickness = 0.8f;

        /// <summary>
        /// By default, the value of <see cref="Origin"/> is 0.
        /// </summary>
        public const float DefaultOrigin = 0;

        /// <summary>
        /// By default, the value of <see cref="IsReadOnly"/> is false. 
        /// </summary>
        public const bool DefaultReadonly = false;

        /// <summary>
        /// By default, the thickness of the <see cref="Pointer"/> is 1. 
        /// </summary>
        public const float DefaultPointerThickness = 1;

        /// <summary>
        /// By default, the value of <see cref="FaceBorderWidth"/> is 0. 
        /// </summary>
        public const int DefaultFaceBorderWidth = 0;

        /// <summary>
        /// By default, the value of <see cref="MaxOpacity"/> and <see cref="MinOpacity"/> is 1.0.
        /// </summary>
        public const double DefaultMinMaxOpacity = 1.0;

        /// <summary>
        /// By default, the family name of <see cref="ValueFont"/> property is HelveticaNeue
        /// </summary>
        public const string DefaultValueFontName = "HelveticaNeue";

        /// <summary>
        /// By default, the family name of <see cref="MinFont"/> and <see cref="MaxFont"/> property is
        /// HelveticaNeue
        /// </summary>
        public const string DefaultMinMaxFontName = "HelveticaNeue";

        #endregion

        #region Member variable
        internal bool isDisposed;

        private bool _isUpdated = true;

        private double _oldValue;

        private bool _isLoaded;

        /// <summary>
        /// Gets or sets the string that displayed as the <see cref="Min"/> property .
        /// </summary>
        protected string _textMin = "";

        /// <summary>
        /// Gets or sets the string that displayed as the <see cref="Max"/> property .
        /// </summary>
        protected string _textMax = "";

        /// <summary>
        /// Gets or sets the string that displayed as the <see cref="Value"/> property.
        /// </summary>
        protected string _textValue = "";

        private UIColor _animationValueColor;

        private double _plotTime;

        private double _animatedPointerValue;

        private double _pointerValueBeforeUpdate;

        /// <summary>
        /// Gets or sets the displayed area of the <see cref="Min"/> property.
        /// </summary>
        protected CGRect? _textMinRect = null;

        /// <summary>
        /// Gets or sets the displayed area of the <see cref="Max"/> property.
        /// </summary>
        protected CGRect? _textMaxRect = null;

        /// <summary>
        /// Gets or sets the displayed area of the <see cref="Value"/> property.
        /// </summary>
        protected CGRect? _textValueRect = null;

        private NSObject notification;

        #endregion

        #region Constructor & Dispose
        /// <summary>
        /// Initializes a new instance of the <service cref="C1Gauge"/> class.
        /// </summary>
        public C1Gauge()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <service cref="C1Gauge"/> class.
        /// </summary>
        /// <param name="handle">a pointer(IntPtr) to the native Objective-C runtime object.</param>
        public C1Gauge(IntPtr handle) : base(handle)
        {
           Initialize();
        }

        /// <summary>
        /// Attach event handler functions to handle.
        /// </summary>
        private void Initialize()
        {
            // Initialize default property values.
            Face = new GaugeRange
            {
                Color = DefaultFaceColor,
                BorderColor = DefaultFaceBorderColor,
                BorderWidth = DefaultFaceBorderWidth,
            };

            // The pointer is a GaugeRange whose Max holds the displayed value and whose Min holds
            // the start point set in UpdateRange.
            Pointer = new GaugeRange
            {
                Color = DefaultPointerColor,
                Thickness = DefaultPointerThickness,
            };

            // The default load animation is 1.5 seconds with no delay. The default update
            // animation below is 0.5 seconds. Both use the same easing.
            LoadAnimation = new C1Animation
            {
                Duration = TimeSpan.FromMilliseconds(1500),
                StartDelay = TimeSpan.FromMilliseconds(0),
                Easing = C1Easing.CircleOut
            };

            UpdateAnimation = new C1Animation
            {
                Duration = TimeSpan.FromMilliseconds(500),
                StartDelay = TimeSpan.FromMilliseconds(0),
                Easing = C1Easing.CircleOut
            };

            // The collection keeps a reference to this gauge. Adding or removing ranges, and
            // changes to any range property, all trigger a redraw.
            Ranges = new GaugeRangeCollection(this);
            Ranges.CollectionChanged += (o, e) => Ranges.Gauge.Refresh();
            Ranges.RangePropertyChanged += GaugeRange_PropertyChanged;

            // Attach event handler functions for TouchBegan and TouchMoved input events.
            var drag = new C1DragHelper(this, C1DragHelperMode.TranslateXY, null, true, false, false, false);
            // The drag helper sends each move to HandleDragDelta, which maps the touch point to a
            // value.
            drag.DragDelta += HandleDragDelta;

            // Create the converter used to format the displayed values.
            ValueConverter = new C1.iOS.Core.C1ValueConverter(C1DataType.Number);

            // Attach event handler functions for tap input event. 
            var tap = new C1TapHelper(this, false, false, true);
            // Tap handling is registered separately from dragging, so a single tap also sets the
            // value.
            tap.Tapped += OnTapped;

            RenderEngine = new RenderEngine();
            // A device rotation changes the view bounds, so a redraw is requested to lay the gauge
            // out again. The returned observer token is kept so Dispose can remove it.
            notification = UIDevice.Notifications.ObserveOrientationDidChange(OnOrientationChanged);
        }

        /// <summary>
        /// Handle the UIDeviceOrientationDidChangeNotification notification.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="args">NSNotificationEventArgs object containing event data.</param>
        private void OnOrientationChanged(object sender, NSNotificationEventArgs args)
        {
            // Rotation only changes layout, so a plain redraw is enough and no animation state is
            // reset.
            Refresh();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Face of the gauge, to determine size and styles of the gauge.
        /// </summary>
        public GaugeRange Face
        {
            get { return (GaugeRange)GetValue(FaceProperty); }
            set { SetValue(FaceProperty, value); }
        }

        /// <summary>
        /// Pointer of the gauge, to determine the current value and styles of the gauge.
        /// When <see cref="Max"/> property of <see cref="Pointer"/> property is changed, animation starts.
        /// </summary>
        public GaugeRange Pointer
        {
            get { return (GaugeRange)GetValue(PointerProperty); }
            set { SetValue(PointerProperty, value); }
        }

        /// <summary>
        /// Ranges of gauge to show the multiple ranges of values on the gauge.
        /// </summary>
        public GaugeRangeCollection Ranges { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether the pointer can be moved by tapping or sliding event.
        /// </summary>
        [Export("IsReadOnly"), Browsable(true)]
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// <para>Gets or sets the string that specify how to display <see cref="Min"/> property, <see cref="Max"/> property and <see cref="Value"/> property.</para>
        /// <para>For more information, see <see href="http://msdn.microsoft.com/en-us/library/27csw6w5.aspx">NumericFormatting</see>.</para>
        /// </summary>
        [Export("Format"), Browsable(true)]
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// <para>Gets the <service cref="C1Font"/> object that determines the font of the <see cref="Min"/> property.</para>
        /// <para>Font color can be set by <see cref="MinTextColor"/> property.</para>
        /// </summary>
        public C1Font MinFont
        {
            get { return (C1Font)GetValue(MinFontProperty); }
            set { SetValue(MinFontProperty, value); }
        }

        /// <summary>
        /// <para>Gets the <service cref="C1Font"/> object that determines the font of the <see cref="Max"/> property.</para>
        /// <para>Font color can be set by <see cref="MaxTextColor"/> property.</para>
        /// </summary>
        public C1Font MaxFont
        {
            get { return (C1Font)GetValue(MaxFontProperty); }
            set { SetValue(MaxFontProperty, value); }
        }

        /// <summary>
        /// <para>Gets the <service cref="C1Font"/> object that determines the font of the <see cref="Value"/> property.</para>
        /// <para>Font color can be set by <see cref="ValueTextColor"/> property.</para>
        /// </summary>
        public C1Font ValueFont
        {
            get { return (C1Font)GetValue(ValueFontProperty); }
            set { SetValue(ValueFontProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the <see cref="Min"/> property.
        /// </summary>
        [Obsolete("Use MinTextColor instead.", true)]
        public UIColor MinFontColor
        {
            get { return (UIColor)GetValue(MinTextColorProperty); }
            set { SetValue(MinTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the <see cref="Min"/> property.
        /// </summary>
        [Export("MinTextColor"), Browsable(true)]
        public UIColor MinTextColor
        {
            get { return (UIColor)GetValue(MinTextColorProperty); }
            set { SetValue(MinTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the <see cref="Max"/> property.
        /// </summary>
        [Obsolete("Use MaxTextColor instead.", true)]
        public UIColor MaxFontColor
        {
            get { return (UIColor)GetValue(MaxTextColorProperty); }
            set { SetValue(MaxTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the <see cref="Max"/> property.
        /// </summary>
        [Export("MaxTextColor"), Browsable(true)]
        public UIColor MaxTextColor
        {
            get { return (UIColor)GetValue(MaxTextColorProperty); }
            set { SetValue(MaxTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the <see cref="Value"/> property.
        /// </summary>
        [Obsolete("Use ValueTextColor instead.", true)]
        public UIColor ValueFontColor
        {
            get { return (UIColor)GetValue(ValueTextColorProperty); }
            set { SetValue(ValueTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the <see cref="Value"/> property.
        /// </summary>
        [Export("ValueTextColor"), Browsable(true)]
        public UIColor ValueTextColor
        {
            get { return (UIColor)GetValue(ValueTextColorProperty); }
            set { SetValue(ValueTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value whether <see cref="Ranges"/>'s color, thickness is same as <see cref="Pointer"/>'s.
        /// </summary>
        [Export("ShowRanges"), Browsable(true)]
        public bool ShowRanges
        {
            get { return (bool)GetValue(ShowRangesProperty); }
            set { SetValue(ShowRangesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value that specifies whetherto show the <see cref="Min"/> property, <see cref="Max"/> property and <see cref="Value"/> property on the gauge.
        /// </summary>
        [Export("ShowText"), Browsable(true)]
        public GaugeShowText ShowText
        {
            get { return (GaugeShowText)GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount of step that rounds the <see cref="Value"/> property when pointer moved by tapping or sliding event.
        /// </summary>
        [Export("Step"), Browsable(true)]
        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value that specifies whether width of the gauge.
        /// Using this value, it is possible to determine the width of the <see cref="Ranges"/> area.
        /// </summary>
        /// <remarks>
        /// <para>Uses a value from 0 to 1, based on the size of the radius. The default value is 0.8. 
        /// </para>
        /// <para>If the value is 0, the gauge shows as a dotted circle.</para>
        /// <para>if the value is 1, the gauge shows as a full circle.</para>
        /// </remarks>
        [Export("Thickness"), Browsable(true)]
        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value that specifies the start point of the <see cref="Ranges"/> and <see cref="Pointer"/>.
        /// </summary>
        [Export("Origin"), Browsable(true)]
        public double Origin
        {
            get { return (double)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }

        /// <summary>
        /// <para>Gets or sets the value displayed by the gauge.</para>
        /// <para>If <see cref="Max"/> property of <see cref="Pointer"/> property is changed, animation and <see cref="ValueChanged"/> event occurs.</para>
        /// </summary>
        [Export("Value"), Browsable(true)]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the gauge display animation. 
        /// If set to false, the animation is disabled.
        /// </summary>
        [Export("IsAnimated"), Browsable(true)]
        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the animation that occurs when the gauge first appears on the screen.
        /// Set to the C1Animation object that can determine the duration, delay and ease of the animation.
        /// If <see cref="LoadAnimation"/> property is null, no animation will appear when gauge is initially shown.
        /// Default value is C1Animation object with Duration 1500 Easing C1Easing.CircleOut.
        /// </summary>
        public C1Animation LoadAnimation
        {
            get { return (C1Animation)GetValue(LoadAnimationProperty); }
            set { SetValue(LoadAnimationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the animation that occurs when the <see cref="Value"/> property is changed.
        /// Set to the C1Animation object that can determine the duration, delay and ease of the animation.
        /// If <see cref="UpdateAnimation"/> property is null, no animation will appear when <see cref="Value"/> property is changed.
        /// Default value is C1Animation object with Duration 500 Easing C1Easing.CircleOut.
        /// </summary>
        public C1Animation UpdateAnimation
        {
            get { return (C1Animation)GetValue(UpdateAnimationProperty); }
            set { SetValue(UpdateAnimationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the gauge is enabled.
        /// If set to false, the gauge does not handle touch input events, and inactive.
        /// </summary>
        [Browsable(true), Export("IsEnabled")]
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum value of the <see cref="Face"/> property and the <see cref="Pointer"/> property.
        /// </summary>
        [Export("Min"), Browsable(true)]
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value of the <see cref="Face"/> property and the <see cref="Pointer"/> property.
        /// </summary>
        [Export("Max"), Browsable(true)]
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the value shown on the <see cref="Face"/> property.
        /// </summary>
        [Export("FaceColor"), Browsable(true)]
        public UIColor FaceColor
        {
            get { return (UIColor)GetValue(FaceColorProperty); }
            set { SetValue(FaceColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to color the <see cref="Face"/> border area.
        /// </summary>
        [Export("FaceBorderColor"), Browsable(true)]
        public UIColor FaceBorderColor
        {
            get { return (UIColor)GetValue(FaceBorderColorProperty); }
            set { SetValue(FaceBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the <see cref="Face"/> border.
        /// </summary>
        [Export("FaceBorderWidth"), Browsable(true)]
        public double FaceBorderWidth
        {
            get { return (double)GetValue(FaceBorderWidthProperty); }
            set { SetValue(FaceBorderWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the doubles array with length greater than 1. 
        /// Each element represents an interval on which space will be filled by the <service cref="FaceBorderColor" />for the element index.
        /// </summary>
        public double[] FaceBorderDashes
        {
            get { return (double[])GetValue(FaceBorderDashesProperty); }
            set { SetValue(FaceBorderDashesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <service cref="UIColor"/> object used to fill the value shown on the <see cref="Pointer"/> property.
        /// </summary>
        [Export("PointerColor"), Browsable(true)]
        public UIColor PointerColor
        {
            get { return (UIColor)GetValue(PointerColorProperty); }
            set { SetValue(PointerColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the opacity of <see cref="Ranges"/> property. Defaults to 1.0.
        /// </summary>
        [Export("MaxOpacity"), Browsable(true)]
        public double MaxOpacity
        {
            get { return (double)GetValue(MaxOpacityProperty); }
            set { SetValue(MaxOpacityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the opacity of <see cref="Pointer"/>.  Defaults to 1.0.
        /// </summary>
        [Export("MinOpacity"), Browsable(true)]
        public double MinOpacity
        {
            get { return (double)GetValue(MinOpacityProperty); }
            set { SetValue(MinOpacityProperty, value); }
        }

        /// <summary>
        /// Get a value indicating the <see cref="Value"/> property is whether changing.
        /// </summary>
        public bool IsAnimating { get; protected set; }

        /// <summary>
        /// Gets or sets the object used for converting the <see cref="Value"/> to a display value and converting back. 
        /// For example, it is can be used to converting the current Value to the gauge value.
        /// </summary>
        public IValueConverter ValueConverter { get; set; }

        /// <summary>
        /// Gets the object used to locate pixel position.
        /// </summary>
        internal RenderEngine RenderEngine { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether user events are handled.
        /// Setting it also updates the <see cref="IsEnabled"/> property.
        /// </summary>
        public override bool UserInteractionEnabled
        {
            get { return base.UserInteractionEnabled; }
            set
            {
                // The comparison avoids re-entering the IsEnabled property-changed path when the
                // value is already in sync.
                if (IsEnabled != value)
                {
                    IsEnabled = value;
                }
                base.UserInteractionEnabled = value;
            }
        }

        #endregion

        #region Public Event Property

        /// <summary>
        /// It occurs when the <service cref="Value"/> property is changed.
        /// It called once drawing process called.
        /// </summary>
        public event EventHandler<GaugeValueEventArgs> ValueChanged;

        #endregion

        #region Event Raising Method

        /// <summary>
        /// Occurs when the <see cref="Value"/> property is changed.
        /// </summary>
        protected internal void OnValueChangedEvent(GaugeValueEventArgs e)
        {
            var value = e.Value;
            // NaN values and values approximately equal to the current pointer value are ignored.
            // In that case no event is raised, no animation is armed and no refresh happens.
            if (!double.IsNaN(value) && !DoubleEx.ApproximateEquals(Pointer.Max, value))
            {
                // Clearing _isUpdated arms the update animation in UpdateRange. _oldValue records
                // the starting point the animation interpolates from.
                _isUpdated = false;
                _oldValue = Pointer.Max;

                // Snapping is applied only when Step is a positive number smaller than Max. For
                // example, with Step 5 a value of 42.6 becomes round(8.52) * 5 = 45. Math.Round
                // uses banker's rounding, so a value exactly halfway such as 12.5 with Step 5
                // becomes 10.
                if (!double.IsNaN(Step) && Step > 0 && Max > Step)
                {
                    value = Math.Round(value / Step) * Step;
                }

                // Clamping to Min..Max comes after snapping, so a snapped value can never land
                // outside the scale.
                value = MathEx.Between(Min, Max, value, true);

                // The displayed value lives in Pointer.Max. The Value property itself keeps the
                // unsnapped, unclamped number the caller set.
                Pointer.Max = value;

                // ValueChanged receives the original event arguments, so e.Value is the value
                // before snapping and clamping.
                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
                Refresh();
            }
        }

        /// <summary>
        /// Occurs when the gauge is tapped.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// Raises the <see cref="Tapped"/> event.
        /// </summary>
        /// <param name="args">The tap event arguments.</param>
        private void OnTapped(C1TappedEventArgs args)
        {
            var tapped = Tapped;
            if (tapped != null) tapped(this, args);
        }
        #endregion

        #region Draw Method
        /// <summary>
        /// Refresh this gauge.
        /// </summary>
        /// <param name="fullUpdate">Not used; the whole gauge is redrawn.</param>
        public void Refresh(bool fullUpdate= true)
        {
            // After Dispose, refresh requests from animation callbacks or notifications are
            // ignored rather than touching the released native view.
            if (isDisposed)
            {
                return;
            }

            // Drawing is deferred to the next Draw pass, so several changes in one run loop
            // produce a single redraw.
            SetNeedsDisplay();
        }
        #endregion

        #region Get value using mouse position

        /// <summary>
        /// Gets the percentage of the value in the gauge range.
        /// </summary>
        /// <param name="value">The value to computes its percentage.</param>
        /// <returns>The percentage of the value.</returns>
        protected double GetPercent(double value)
        {
            var trueMin = Min;
            var trueMax = Max;

            // A degenerate scale, where Max is less than or equal to Min, always yields 0 and
            // avoids division by zero. Otherwise the result is clamped to 0..1. For example, with
            // Min 0 and Max 200, a value of 50 gives 0.25 and a value of 250 gives 1.
            var percent = trueMax > trueMin ? (value - trueMin) / (trueMax - trueMin) : 0;
            percent = MathEx.Between(0, 1, percent, true);
            return percent;
        }
        #endregion

        #region Animation
        private C1Animation CurrentAnimation()
        {
            // The load animation applies until the first animation completes. After that, value
            // changes use the update animation.
            return _isLoaded ? UpdateAnimation : LoadAnimation;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Creates a font descriptor from the given attributes.
        /// </summary>
        /// <param name="attributes">The font attributes.</param>
        /// <returns>The font descriptor.</returns>
        public static UIFontDescriptor GetDescriptor(NSMutableDictionary attributes)
        {
            return new UIFontDescriptor(attributes);
        }
        #endregion

        #region Others

        /// <summary>
        /// Preprocessing function before display the given text value on the popup. 
        /// </summary>
        /// <returns>The formatted text.</returns>
        protected string FormatDecimal(double number)
        {
            // The result depends on ValueConverter, which is replaced by a C1ValueConverter in
            // Initialize. Setting it to null makes this call throw.
            return (string)ValueConverter.Convert(number, typeof(string), Format, "");
        }

        /// <summary>
        /// To raise the <see cref="Tapped"/> event called for the tap input event.
        /// </summary>
        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            // A disabled gauge swallows taps completely and does not even raise Tapped.
            if (!IsEnabled)
            {
                return;
            }

            // Tapped is raised before the read-only check, so subscribers still see taps on a
            // read-only gauge. A subscriber can set e.Handled to stop the value from changing.
            OnTapped(e);

            if (IsReadOnly || e.Handled)
            {
                return;
            }

            var pt = e.GetPosition(this);
            // The tap result is assigned even if it is NaN. The NaN is then dropped by
            // OnValueChangedEvent.
            this.Value = GetValueFromPoint(new CGPoint(pt.X, pt.Y));
        }

        /// <summary>
        /// To handle the dragging gesture input called for the touch mode.
        /// </summary>
        private void HandleDragDelta(object sender, C1DragEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }

            if (IsReadOnly || e.Handled)
            {
                return;
            }

            var pt = e.GetPosition(this);
            double val = GetValueFromPoint(new CGPoint(pt.X, pt.Y));
            // The subclass returns NaN for drag points it cannot map. Those points are skipped, so
            // the value stays where it was.
            if (!double.IsNaN(val))
            {
                this.Value = val;
            }
        }

        /// <summary>
        /// Gets the value of the given Point. Implement specific for each gauge.
        /// </summary>
        /// <param name="point">The position of the value.</param>
        /// <returns>The value of the point.</returns>
        protected abstract double GetValueFromPoint(CoreGraphics.CGPoint point);

        /// <summary>
        /// Draw min-max text displayed on the gauge. Implement specific for each gauge.
        /// </summary>
        protected abstract void DrawMinMaxText();

        /// <summary>
        /// Draw value text displayed on the gauge. Implement specific for each gauge.
        /// </summary>
        protected abstract void DrawValueText(double value);

        /// <summary>
        /// Draw the object as the gauge. Implement specific for each gauge.
        /// </summary>
        /// <param name="range">The GaugeRange to draw on the gauge.</param>
        /// <param name="value">The value of the GaugeRange.</param>
        protected abstract void UpdateRangeElement(GaugeRange range, double value);

        /// <summary>
        /// Draw gauge. Implement specific for each gauge.
        /// </summary>
        protected internal virtual void DrawGauge()
        {
            // Drawing order sets the stacking: min/max text first, then the face, then the ranges,
            // and the pointer last so it sits on top.
            DrawMinMaxText();
            UpdateRange(Face, Face.Max);
            // Ranges are drawn as separate bands only when ShowRanges is true. When it is false,
            // they affect only the pointer colour through GetPointerColor.
            if (ShowRanges)
            {
                foreach (var range in Ranges)
                {
                    UpdateRange(range, range.Max);
                }
            }

            // When Value is zero the Value property-changed callback can leave Pointer.Max
            // unsynced. This pushes zero through the snapping and clamping path during drawing.
            // For example, with Min 10 it moves the pointer to 10.
            if (Value == 0 && !DoubleEx.ApproximateEquals(Pointer.Max, MathEx.Between(Min, Max, Value, true)))
            {
                OnValueChangedEvent(new GaugeValueEventArgs(Value));
            }

            // Pointer.Max is read after the zero-value sync above, so the pointer uses the freshly
            // clamped value.
            UpdateRange(Pointer, Pointer.Max);
        }

        /// <summary>
        /// Animates the pointer when the gauge is loaded.
        /// </summary>
        protected async void StartLoadAnimation()
        {
            IsAnimating = true;
            // Resetting _plotTime to 0 makes UpdateRange keep using the non-animated branches
            // until the first frame callback sets it.
            _plotTime = 0;
            _animatedPointerValue = 0;

            await C1Animation.AnimateAsync(LoadAnimation.Duration, LoadAnimation.StartDelay, LoadAnimation.Easing, progress =>
            {
                // Frames that arrive after disposal only clear IsAnimating and do not draw.
                if (isDisposed)
                {
                    IsAnimating = false;
                }
                else
                {
                    _plotTime = LoadAnimation.Duration.TotalMilliseconds * progress;
                    // The load animation always grows the pointer from 0 to its value. For
                    // example, a value of 80 is drawn at 40 at half progress. On a scale that
                    // excludes 0, early frames fall below Min.
                    _animatedPointerValue = Pointer.Max  * progress;
                    Refresh();
                }
            }, null, default(CancellationToken));

            // _plotTime is cleared after the await, so the next draw takes the settled branch.
            IsAnimating = false;
            _plotTime = 0;
            // If the gauge was disposed during the animation, the state is left unloaded and no
            // further field updates are made.
            if (isDisposed)
            {
                return;
            }
            // When the animation ends, the pointer settles on Pointer.Max, not Value. The two can
            // differ when Value was snapped or clamped.
            _animatedPointerValue = Pointer.Max;
            _oldValue = _animatedPointerValue;
            _isLoaded = true;
        }

        /// <summary>
        /// Animates the pointer when the <see cref="Value"/> property changes.
        /// </summary>
        protected async void StartUpdateAnimation()
        {
            IsAnimating = true;
            _plotTime = 0;
            // The animated value is reset here, but it is not drawn until the first frame
            // overwrites it, because _plotTime is still 0.
            _animatedPointerValue = 0;
            // The start point is captured before awaiting. This way a later change to _oldValue
            // during the animation does not shift the interpolation base.
            _pointerValueBeforeUpdate = _oldValue;

            await C1Animation.AnimateAsync(UpdateAnimation.Duration, UpdateAnimation.StartDelay, UpdateAnimation.Easing, progress => {
                if (isDisposed)
                {
                    IsAnimating = false;
                }
                else
                {
                    _plotTime = UpdateAnimation.Duration.TotalMilliseconds * progress;
                    // Linear interpolation runs over the eased progress. For example, going from
                    // 20 to 60 at progress 0.25 draws 20 + 40 * 0.25 = 30. Pointer.Max is re-read
                    // on each frame, so a value change mid-animation retargets the animation.
                    _animatedPointerValue = _pointerValueBeforeUpdate + (Pointer.Max - _pointerValueBeforeUpdate) * progress;
                    Refresh();
                }
            }, null, default(CancellationToken));

            IsAnimating = false;
            _plotTime = 0;
            if (isDisposed)
            {
                return;
            }
            _animatedPointerValue = Pointer.Max;
            _oldValue = _animatedPointerValue;
            // Setting _isUpdated back to true stops UpdateRange from restarting the animation on
            // the next redraw.
            _isUpdated = true;
        }

        /// <summary>
        /// Update displayed the <see cref="GaugeRange"/> object on the gauge.
        /// </summary>
        /// <param name="range">The updating range.</param>
        /// <param name="value">Max value of the <see cref="GaugeRange"/>.</param>
        protected void UpdateRange(GaugeRange range, double value)
        {
            // Update Pointer

            // Check if the gauge is loaded the first time and start load animation.
            if(range == Pointer)
            {
                // Pointer.Min is rewritten on every draw. A NaN Origin starts the pointer at zero
                // when the scale crosses zero, and at Min otherwise. For example, Min -50 and Max
                // 50 start it at 0, while Min 10 and Max 100 start it at 10. A non-NaN Origin is
                // used exactly as given, even outside Min..Max.
                range.Min = double.IsNaN(Origin) 
                    ? ((Min < 0 && Max > 0) ? 0 : Min) 
                    : Origin;

                // A value below Min bypasses every animation path and is drawn directly.
                if (value < Min)
                {
                    UpdateRangeElement(range, value);
                }
                else 
                {
                    // _plotTime is above zero only while an animation callback has run at least
                    // once. In that window the pointer is drawn at the interpolated value, not the
                    // stored value. This avoids a jump back to the target on redraws that arrive
                    // mid-animation.
                    if (_plotTime > 0)
                    {
                        // After the animation has finished, a draw that still finds _plotTime
                        // above zero clears it and marks the gauge loaded. The next redraw then
                        // falls through to the normal branches.
                        if (!IsAnimating)
                        {
                            _plotTime = 0;
                            _isLoaded = true;
                        }
                        UpdateRangeElement(range, _animatedPointerValue);
                    }
                    else
                    {
                        // The first draw decides the load behaviour. With animation on, the load
                        // animation is started and nothing is drawn for the pointer on this pass.
                        // The animation callbacks then trigger the redraws that paint it.
                        if (!_isLoaded)
                        {
                            if (IsAnimated && LoadAnimation != null)
                            {
                                // The IsAnimating check keeps repeated Draw calls from starting
                                // overlapping load animations before the first one sets _plotTime.
                                if (!IsAnimating)
                                {
                                    StartLoadAnimation();
                                }
                            }
                            else
                            {
                                UpdateRangeElement(range, value);
                            }
                        }
                        else
                        {
                            if (IsAnimated && UpdateAnimation != null)
                            {
                                // An update animation starts only after OnValueChangedEvent has
                                // cleared _isUpdated, so plain redraws with an unchanged value do
                                // not animate.
                                if (!IsAnimating && !_isUpdated)
                                {
                                    StartUpdateAnimation();
                                }

                                // Until the first animation frame arrives, the pointer stays at
                                // the value it had before the change. This prevents a one-frame
                                // flash at the new value.
                                UpdateRangeElement(range, _oldValue);
                            }
                            else
                            {
                                UpdateRangeElement(range, value);
                            }
                        }
                    }
                }
            }
            else
            {
                UpdateRangeElement(range, value);
            }
        }

        /// <summary>
        /// Draws the gauge.
        /// </summary>
        /// <param name="rect">The area of the drawing.</param>
        public override void Draw(CGRect rect)
        {
            base.Draw(rect);

            // The license is checked on every draw except when hosted in a designer.
            if (Site == null || !Site.DesignMode)
            {
                LicenseManager.Validate();
            }

            // All rendering goes through DrawGauge inside the UIKit drawing pass, where the
            // current graphics context is valid.
            DrawGauge();
        }

        /// <summary>
        /// Gets the color of the pointer if the input value putted in the range.
        /// </summary>
        /// <param name="value">The value that can be putted in the ranges.</param>
        /// <returns>If the value is putted multiple ranges, returnns the smallest range color. 
        /// If the value is putted none of the range, return the pointer color.</returns>
        public UIColor GetPointerColor(double value)
        {
            // A non-null _animationValueColor overrides every range and the pointer colour.
            if (_animationValueColor != null)
            {
                return _animationValueColor;
            }

            GaugeRange smallestRange = null;
            // Range colouring of the pointer applies only when ranges are not drawn as bands, that
            // is, when ShowRanges is false.
            if (!ShowRanges)
            {
                foreach (var range in Ranges)
                {
                    // Zero-width ranges are skipped so they never capture a value that sits on
                    // their single point.
                    if (DoubleEx.ApproximateEquals(range.Max, range.Min))
                    {
                        continue;
                    }

                    // Ranges are accepted in either direction, so Min greater than Max also works,
                    // and both ends are inclusive.
                    var between = (value >= range.Min && value <= range.Max) || (value >= range.Max && value <= range.Min);
                    if (!between)
                    {
                        continue;
                    }

                    // The narrowest match wins, compared by the signed Max - Min. On a tie, the
                    // range listed first is kept.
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

        /// <summary>
        /// Update element by property name instead of type and name.
        /// </summary>
        /// <param name="propertyName">The property is updating.</param>
        /// <param name="oldValue">The old value of the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <param name="needRefresh">If 'true', call refresh after update.</param>
        protected virtual void OnPropertyChanged(string propertyName, object oldValue, object newValue, bool needRefresh)
        {
            switch (propertyName)
            {
                case ValuePropertyName:
                    // Note that this method does not draw gauge immediately.
                    OnValueChangedEvent(new GaugeValueEventArgs((double)newValue));
                    break;

                case MinPropertyName:
                    // Min and Max are mirrored into Face, which is the range drawn as the scale
                    // background.
                    Face.Min = (double)newValue;
                    break;

                case MaxPropertyName:
                    Face.Max = (double)newValue;
                    break;

                case FaceColorPropertyName:
                    Face.Color = (UIColor)newValue;
                    break;

                case FaceBorderColorPropertyName:
                    Face.BorderColor = (UIColor)newValue;
                    break;

                case FaceBorderWidthPropertyName:
                    Face.BorderWidth = (double)newValue;
                    break;

                case FaceBorderDashesPropertyName:
                    Face.BorderDashes = (double[])newValue;
                    break;

                // Replacing Face detaches and then reattaches the handler so the same range object
                // is never subscribed twice. Its values are then copied back into the gauge
                // properties, and each of those assignments runs this method again.
                case FacePropertyName:
                    var face = (GaugeRange)newValue;
                    // A previously assigned face object keeps its subscription, so changes to it
                    // still trigger refreshes.
                    face.PropertyChanged -= GaugeRange_PropertyChanged;
                    face.PropertyChanged += GaugeRange_PropertyChanged;
                    Min = face.Min;
                    Max = face.Max;
                    FaceColor = face.Color;
                    FaceBorderColor = face.BorderColor;
                    FaceBorderWidth = face.BorderWidth;
                    FaceBorderDashes = face.BorderDashes;
                    break;

                // Only the colour is copied back from a new pointer. Its Min and Max are driven by
                // Origin and Value in drawing.
                case PointerPropertyName:
                    var pointer = (GaugeRange)newValue;
                    pointer.PropertyChanged -= GaugeRange_PropertyChanged;
                    pointer.PropertyChanged += GaugeRange_PropertyChanged;
                    PointerColor = pointer.Color;
                    break;

                case PointerColorPropertyName:
                    Pointer.Color = (UIColor)newValue;
                    break;
            }
            
            // Every property-changed callback shown passes true, so each change schedules a
            // redraw.
            if (needRefresh)
            {
                Refresh();
            }
        }

        private void GaugeRange_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Dispose all resource by recyclying this gauge.
        /// </summary>
        public new void Dispose()
        {
            // The orientation observer is released first so no notification arrives while the view
            // is being torn down. isDisposed is set last, and it is the flag that animation loops
            // and Refresh check.
            notification.Dispose();
            base.Dispose(true);
            isDisposed = true;
        }

        #region IComponent Members

        /// <summary>
        /// Gets the <see cref="ISite"/> that wraps this <see cref="C1Gauge"/>.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Raised when this <see cref="C1Gauge"/> is being disposed.
        /// </summary>
        public event EventHandler Disposed;
        #endregion

        #region DP backed property method
        /// <summary>
        /// Set the value of the dependency property.
        /// </summary>
        /// <param name="dp">The dependency property whose value should be set.</param>
        /// <param name="value">The new value of the property.</param>
        protected void SetValue(DependencyProperty dp, object value)
        {
            // The final argument is passed to every dependency property write made through this
            // class.
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Retrieve the value of the dependency property.
        /// </summary>
        /// <param name="dp">The dependency property to retrieve the value for.</param>
        /// <returns>The current value of the dependency property.</returns>
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #endregion
    }
}
