/*
 * Implements an abstract WPF gauge control that keeps a value range (Value, Minimum, Maximum,
 * optional logarithmic scale) and visual settings as dependency properties, and maps the value
 * onto a 0..1 logical position that derived gauges turn into transforms, geometry and pointer
 * placement. Each property-changed callback forwards to a private On...Changed method; range,
 * scale, text-style and mark-template changes go through OnLayoutChanged, which marks the shared
 * GaugeDrawingContext dirty and repositions the pointer at once, while Value changes defer the
 * pointer update to the dispatcher. OnApplyTemplate must find five named template parts before
 * anything is drawn; until it succeeds, UpdatePointer and ArrangeOverride return early. The lazily
 * built drawing context, the decorator collection and the template-part fields are the state
 * shared by the layout, pointer and decorator code.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using C1.Util.Licensing;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace C1.WPF.Gauge
{
  [ContentProperty("Decorators")]
  [LicenseProvider]
  [TemplatePart(Name = RootElementName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = FaceBorderElementName, Type = typeof(Border))]
  [TemplatePart(Name = DecoratorsLayerElementName, Type = typeof(Canvas))]
  [TemplatePart(Name = CoverBorderElementName, Type = typeof(Border))]
  [TemplatePart(Name = PointerElementName, Type = typeof(C1GaugePointer))]
  [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  [StyleTypedProperty(Property = "DefaultTextStyle", StyleTargetType = typeof(TextBlock))]
  public abstract partial class C1Gauge : Control
  {
    #region declaration
    /// <summary>
    /// Names that OnApplyTemplate passes to GetTemplateChild; a control template must use exactly
    /// these names, or applying it fails.
    /// </summary>
    internal const string RootElementName = "Root";
    internal const string FaceBorderElementName = "FaceBorder";
    internal const string DecoratorsLayerElementName = "DecoratorsLayer";
    internal const string CoverBorderElementName = "CoverBorder";
    internal const string PointerElementName = "Pointer";

    /// <summary>
    /// Caches the automation peer so that OnCreateAutomationPeer asks the factory only until it
    /// first gets a non-null peer.
    /// </summary>
    private AutomationPeer _peer;
    /// <summary>
    /// Counts successful template applications; OnAfterApplyTemplate resets the drawing context
    /// only when this is already above zero, so the first application keeps the context the
    /// constructor set up.
    /// </summary>
    private int _templateApplied;
    /// <summary>
    /// Backing field for the lazily created Context property; read it through Context, not
    /// directly, so it is never seen as null.
    /// </summary>
    private GaugeDrawingContext _context;

    /// <summary>
    /// Gates for raising the matching public events; when one is false the property callback still
    /// runs its On...Changed method but the event is not raised.
    /// </summary>
    private bool _throwValueChanged = true;
    private bool _throwFaceTemplateChanged = true;
    private bool _throwCoverTemplateChanged = true;

    #region template part fields

    /// <summary>
    /// Gets whether is template root FrameworkElement is loaded.
    /// </summary>
    internal bool _isLoaded;
    /// <summary>
    /// Template parts found by OnApplyTemplate; they stay null until a template containing all five
    /// parts has been applied, and UpdatePointer and ArrangeOverride check them before doing any
    /// work.
    /// </summary>
    internal FrameworkElement _elementRoot;
    internal Border _elementFaceBorder;
    internal Canvas _elementDecoratorsLayer;
    internal Border _elementCoverBorder;
    internal C1GaugePointer _elementPointer;

    #endregion



    #endregion
    #region Build-in properties
    #region Value
    /// <summary>
    /// Identifies the <see cref="Value"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(C1Gauge),
        new PropertyMetadata(0.0, OnValuePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public double Value
    {
      // Value defaults to 0 and may be NaN; a NaN value makes Percentage NaN, and UpdatePointer
      // then switches the gauge to off mode instead of placing the pointer.
      get { return (double)GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
    }

    /// <summary>
    /// Raised after the gauge has queued or performed its pointer update, carrying the old and new
    /// values from the property system.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

    /// <summary>
    /// Runs OnValueChanged first so the pointer update is scheduled before any ValueChanged handler
    /// sees the change; a handler that sets Value again re-enters this callback.
    /// </summary>
    private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (double)e.OldValue;

      gauge.OnValueChanged(oldValue);


      // The event is raised only when someone is subscribed and the _throwValueChanged gate is
      // open.
      if (gauge.ValueChanged != null && gauge._throwValueChanged)
      {
        gauge.ValueChanged(gauge, new PropertyChangedEventArgs<double>()
        {
          OldValue = (double)e.OldValue,
          NewValue = (double)e.NewValue,
        });
      }

    }

    #endregion
    #region Minimum
    /// <summary>
    /// Identifies the <see cref="Minimum"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(C1Gauge),
        new PropertyMetadata(0.0, OnMinimumPropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public double Minimum
    {
      get { return (double)GetValue(MinimumProperty); }
      set { SetValue(MinimumProperty, value); }
    }

    /// <summary>
    /// Minimum defaults to 0 and Maximum to 100; a change to either rebuilds the layout through
    /// OnLayoutChanged, and the two are not checked against each other or against Value.
    /// </summary>
    private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (double)e.OldValue;

      gauge.OnMinimumChanged(oldValue);

    }

    #endregion
    #region Maximum
    /// <summary>
    /// Identifies the <see cref="Maximum"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(C1Gauge),
        new PropertyMetadata(100.0, OnMaximumPropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public double Maximum
    {
      get { return (double)GetValue(MaximumProperty); }
      set { SetValue(MaximumProperty, value); }
    }

    /// <summary>
    /// Same path as Minimum: OnMaximumChanged calls OnLayoutChanged, which recalculates the context
    /// and repositions the pointer synchronously.
    /// </summary>
    private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (double)e.OldValue;

      gauge.OnMaximumChanged(oldValue);

    }

    #endregion
    #region FaceTemplate
    /// <summary>
    /// Identifies the <see cref="FaceTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FaceTemplateProperty = DependencyProperty.Register("FaceTemplate", typeof(DataTemplate), typeof(C1Gauge),
        new PropertyMetadata(null, OnFaceTemplatePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public DataTemplate FaceTemplate
    {
      get { return (DataTemplate)GetValue(FaceTemplateProperty); }
      set { SetValue(FaceTemplateProperty, value); }
    }

    public event EventHandler<PropertyChangedEventArgs<DataTemplate>> FaceTemplateChanged;

    /// <summary>
    /// OnFaceTemplateChanged loads the new template and sets Face, which in turn fires
    /// OnFacePropertyChanged, so the face element is already swapped before FaceTemplateChanged is
    /// raised.
    /// </summary>
    private static void OnFaceTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (DataTemplate)e.OldValue;

      gauge.OnFaceTemplateChanged(oldValue);


      // Raised only with subscribers and while _throwFaceTemplateChanged is true.
      if (gauge.FaceTemplateChanged != null && gauge._throwFaceTemplateChanged)
      {
        gauge.FaceTemplateChanged(gauge, new PropertyChangedEventArgs<DataTemplate>()
        {
          OldValue = (DataTemplate)e.OldValue,
          NewValue = (DataTemplate)e.NewValue,
        });
      }

    }

    #endregion
    #region Face
    /// <summary>
    /// Identifies the <see cref="Face"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FaceProperty = DependencyProperty.Register("Face", typeof(FrameworkElement), typeof(C1Gauge),
        new PropertyMetadata(null, OnFacePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public FrameworkElement Face
    {
      get { return (FrameworkElement)GetValue(FaceProperty); }
      set { SetValue(FaceProperty, value); }
    }

    /// <summary>
    /// Setting Face directly, or indirectly through FaceTemplate, moves the element into the face
    /// border once the template has been applied; before that the call has no visible effect.
    /// </summary>
    private static void OnFacePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (FrameworkElement)e.OldValue;

      gauge.OnFaceChanged(oldValue);

    }

    #endregion
    #region FaceVisibility
    /// <summary>
    /// Identifies the <see cref="FaceVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FaceVisibilityProperty = DependencyProperty.Register("FaceVisibility", typeof(Visibility), typeof(C1Gauge),
        new PropertyMetadata(Visibility.Visible));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Visibility FaceVisibility
    {
      // FaceVisibility, CoverVisibility and DecoratorsVisibility have no change callback; they act
      // only through whatever reads or binds them.
      get { return (Visibility)GetValue(FaceVisibilityProperty); }
      set { SetValue(FaceVisibilityProperty, value); }
    }

    #endregion
    #region CoverTemplate
    /// <summary>
    /// Identifies the <see cref="CoverTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CoverTemplateProperty = DependencyProperty.Register("CoverTemplate", typeof(DataTemplate), typeof(C1Gauge),
        new PropertyMetadata(null, OnCoverTemplatePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public DataTemplate CoverTemplate
    {
      get { return (DataTemplate)GetValue(CoverTemplateProperty); }
      set { SetValue(CoverTemplateProperty, value); }
    }

    public event EventHandler<PropertyChangedEventArgs<DataTemplate>> CoverTemplateChanged;

    /// <summary>
    /// Mirrors the face template path: the cover element is built and placed before
    /// CoverTemplateChanged is raised, and only while _throwCoverTemplateChanged is true.
    /// </summary>
    private static void OnCoverTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (DataTemplate)e.OldValue;

      gauge.OnCoverTemplateChanged(oldValue);


      if (gauge.CoverTemplateChanged != null && gauge._throwCoverTemplateChanged)
      {
        gauge.CoverTemplateChanged(gauge, new PropertyChangedEventArgs<DataTemplate>()
        {
          OldValue = (DataTemplate)e.OldValue,
          NewValue = (DataTemplate)e.NewValue,
        });
      }

    }

    #endregion
    #region Cover
    /// <summary>
    /// Identifies the <see cref="Cover"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CoverProperty = DependencyProperty.Register("Cover", typeof(FrameworkElement), typeof(C1Gauge),
        new PropertyMetadata(null, OnCoverPropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public FrameworkElement Cover
    {
      get { return (FrameworkElement)GetValue(CoverProperty); }
      set { SetValue(CoverProperty, value); }
    }

    /// <summary>
    /// Places the new Cover element, or an empty Grid when Cover is null, into the cover border if
    /// that part exists.
    /// </summary>
    private static void OnCoverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (FrameworkElement)e.OldValue;

      gauge.OnCoverChanged(oldValue);

    }

    #endregion
    #region CoverVisibility
    /// <summary>
    /// Identifies the <see cref="CoverVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CoverVisibilityProperty = DependencyProperty.Register("CoverVisibility", typeof(Visibility), typeof(C1Gauge),
        new PropertyMetadata(Visibility.Visible));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Visibility CoverVisibility
    {
      get { return (Visibility)GetValue(CoverVisibilityProperty); }
      set { SetValue(CoverVisibilityProperty, value); }
    }

    #endregion
    #region DecoratorsVisibility
    /// <summary>
    /// Identifies the <see cref="DecoratorsVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DecoratorsVisibilityProperty = DependencyProperty.Register("DecoratorsVisibility", typeof(Visibility), typeof(C1Gauge),
        new PropertyMetadata(Visibility.Visible));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Visibility DecoratorsVisibility
    {
      get { return (Visibility)GetValue(DecoratorsVisibilityProperty); }
      set { SetValue(DecoratorsVisibilityProperty, value); }
    }

    #endregion
    #region AutoDetectMarkTemplates
    /// <summary>
    /// Identifies the <see cref="AutoDetectMarkTemplates"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AutoDetectMarkTemplatesProperty = DependencyProperty.Register("AutoDetectMarkTemplates", typeof(bool), typeof(C1Gauge),
        new PropertyMetadata(true, OnAutoDetectMarkTemplatesPropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public bool AutoDetectMarkTemplates
    {
      get { return (bool)GetValue(AutoDetectMarkTemplatesProperty); }
      set { SetValue(AutoDetectMarkTemplatesProperty, value); }
    }

    /// <summary>
    /// AutoDetectMarkTemplates defaults to true; toggling it triggers a full layout rebuild like
    /// the other mark settings.
    /// </summary>
    private static void OnAutoDetectMarkTemplatesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (bool)e.OldValue;

      gauge.OnAutoDetectMarkTemplatesChanged(oldValue);

    }

    #endregion
    #region DefaultBigMarkTemplate
    /// <summary>
    /// Identifies the <see cref="DefaultBigMarkTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DefaultBigMarkTemplateProperty = DependencyProperty.Register("DefaultBigMarkTemplate", typeof(DataTemplate), typeof(C1Gauge),
        new PropertyMetadata(null, OnDefaultBigMarkTemplatePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public DataTemplate DefaultBigMarkTemplate
    {
      get { return (DataTemplate)GetValue(DefaultBigMarkTemplateProperty); }
      set { SetValue(DefaultBigMarkTemplateProperty, value); }
    }

    /// <summary>
    /// Each of the three default mark templates and the default text style triggers
    /// OnLayoutChanged, so marks and labels are regenerated on the next recalculation.
    /// </summary>
    private static void OnDefaultBigMarkTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (DataTemplate)e.OldValue;

      gauge.OnDefaultBigMarkTemplateChanged(oldValue);

    }

    #endregion
    #region DefaultMiddleMarkTemplate
    /// <summary>
    /// Identifies the <see cref="DefaultMiddleMarkTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DefaultMiddleMarkTemplateProperty = DependencyProperty.Register("DefaultMiddleMarkTemplate", typeof(DataTemplate), typeof(C1Gauge),
        new PropertyMetadata(null, OnDefaultMiddleMarkTemplatePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public DataTemplate DefaultMiddleMarkTemplate
    {
      get { return (DataTemplate)GetValue(DefaultMiddleMarkTemplateProperty); }
      set { SetValue(DefaultMiddleMarkTemplateProperty, value); }
    }

    private static void OnDefaultMiddleMarkTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (DataTemplate)e.OldValue;

      gauge.OnDefaultMiddleMarkTemplateChanged(oldValue);

    }

    #endregion
    #region DefaultSmallMarkTemplate
    /// <summary>
    /// Identifies the <see cref="DefaultSmallMarkTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DefaultSmallMarkTemplateProperty = DependencyProperty.Register("DefaultSmallMarkTemplate", typeof(DataTemplate), typeof(C1Gauge),
        new PropertyMetadata(null, OnDefaultSmallMarkTemplatePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public DataTemplate DefaultSmallMarkTemplate
    {
      get { return (DataTemplate)GetValue(DefaultSmallMarkTemplateProperty); }
      set { SetValue(DefaultSmallMarkTemplateProperty, value); }
    }

    private static void OnDefaultSmallMarkTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (DataTemplate)e.OldValue;

      gauge.OnDefaultSmallMarkTemplateChanged(oldValue);

    }

    #endregion
    #region DefaultTextStyle
    /// <summary>
    /// Identifies the <see cref="DefaultTextStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DefaultTextStyleProperty = DependencyProperty.Register("DefaultTextStyle", typeof(Style), typeof(C1Gauge),
        new PropertyMetadata(null, OnDefaultTextStylePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Style DefaultTextStyle
    {
      get { return (Style)GetValue(DefaultTextStyleProperty); }
      set { SetValue(DefaultTextStyleProperty, value); }
    }

    private static void OnDefaultTextStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (Style)e.OldValue;

      gauge.OnDefaultTextStyleChanged(oldValue);

    }

    #endregion
    #region IsLogarithmic
    /// <summary>
    /// Identifies the <see cref="IsLogarithmic"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsLogarithmicProperty = DependencyProperty.Register("IsLogarithmic", typeof(bool), typeof(C1Gauge),
        new PropertyMetadata(false, OnIsLogarithmicPropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public bool IsLogarithmic
    {
      get { return (bool)GetValue(IsLogarithmicProperty); }
      set { SetValue(IsLogarithmicProperty, value); }
    }

    /// <summary>
    /// IsLogarithmic defaults to false; switching it changes how ValueToLogical and LogicalToValue
    /// map values, so the layout is rebuilt.
    /// </summary>
    private static void OnIsLogarithmicPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (bool)e.OldValue;

      gauge.OnIsLogarithmicChanged(oldValue);

    }

    #endregion
    #region LogarithmicBase
    /// <summary>
    /// Identifies the <see cref="LogarithmicBase"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LogarithmicBaseProperty = DependencyProperty.Register("LogarithmicBase", typeof(int), typeof(C1Gauge),
        new PropertyMetadata(10, OnLogarithmicBasePropertyChanged));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public int LogarithmicBase
    {
      get { return (int)GetValue(LogarithmicBaseProperty); }
      set { SetValue(LogarithmicBaseProperty, value); }
    }

    /// <summary>
    /// LogarithmicBase defaults to 10; with IsLogarithmic set, a base of 1 or less makes
    /// ValueToLogical return 0 for every value strictly inside the range and LogicalToValue return
    /// Minimum.
    /// </summary>
    private static void OnLogarithmicBasePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var gauge = d as C1Gauge;

      var oldValue = (int)e.OldValue;

      gauge.OnLogarithmicBaseChanged(oldValue);

    }

    #endregion
    #region Pointer Style DP's
    /// <summary>
    /// Identifies the <see cref="PointerStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerStyleProperty = DependencyProperty.Register("PointerStyle", typeof(Style), typeof(C1Gauge),
        new PropertyMetadata(null));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Style PointerStyle
    {
      // The pointer settings below have no change callbacks; the gauge code does not react to them
      // directly.
      get { return (Style)GetValue(PointerStyleProperty); }
      set { SetValue(PointerStyleProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="PointerLength"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerLengthProperty = DependencyProperty.Register("PointerLength", typeof(double), typeof(C1Gauge),
        new PropertyMetadata(0.48));


    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public double PointerLength
    {
      get { return (double)GetValue(PointerLengthProperty); }
      set { SetValue(PointerLengthProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="PointerWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerWidthProperty = DependencyProperty.Register("PointerWidth", typeof(double), typeof(C1Gauge),
        new PropertyMetadata(0.03));

    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public double PointerWidth
    {
      get { return (double)GetValue(PointerWidthProperty); }
      set { SetValue(PointerWidthProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="PointerOffset"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerOffsetProperty = DependencyProperty.Register("PointerOffset", typeof(double), typeof(C1Gauge),
        new PropertyMetadata(-0.1));

    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public double PointerOffset
    {
      get { return (double)GetValue(PointerOffsetProperty); }
      set { SetValue(PointerOffsetProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="PointerVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerVisibilityProperty = DependencyProperty.Register("PointerVisibility", typeof(Visibility), typeof(C1Gauge),
        new PropertyMetadata(Visibility.Visible));

    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Visibility PointerVisibility
    {
      get { return (Visibility)GetValue(PointerVisibilityProperty); }
      set { SetValue(PointerVisibilityProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="PointerFill"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerFillProperty = DependencyProperty.Register("PointerFill", typeof(Brush), typeof(C1Gauge),
        new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Brush PointerFill
    {
      // PointerFill and PointerStroke take their default from one SolidColorBrush instance held in
      // the property metadata, so every gauge that does not set them shares that same brush
      // object.
      get { return (Brush)GetValue(PointerFillProperty); }
      set { SetValue(PointerFillProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="PointerStroke"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerStrokeProperty = DependencyProperty.Register("PointerStroke", typeof(Brush), typeof(C1Gauge),
        new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public Brush PointerStroke
    {
      get { return (Brush)GetValue(PointerStrokeProperty); }
      set { SetValue(PointerStrokeProperty, value); }
    }


    /// <summary>
    /// Identifies the <see cref="PointerStrokeThickness"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PointerStrokeThicknessProperty = DependencyProperty.Register("PointerStrokeThickness", typeof(double), typeof(C1Gauge),
        new PropertyMetadata(1.0));

    /// <summary>
    /// Gets or sets a value that indicates .
    /// </summary>
    public double PointerStrokeThickness
    {
      get { return (double)GetValue(PointerStrokeThicknessProperty); }
      set { SetValue(PointerStrokeThicknessProperty, value); }
    }
    #endregion
    /// <summary>
    /// Returns the Pointer template part, which is null until a template has been applied
    /// successfully.
    /// </summary>
    public C1GaugePointer Pointer
    {
      get { return _elementPointer; }
    }


    /// <summary>
    /// Filled by XAML content because of the ContentProperty attribute; created in the constructor
    /// and never replaced afterwards, since the setter is private.
    /// </summary>
    public C1GaugeDecoratorCollection Decorators { get; private set; }
    #endregion

    #region Unbound properties
    /// <summary>
    /// Value's position in the range as a fraction, for example Minimum 0, Maximum 200 and Value 50
    /// give 0.25; it is not clamped, so Value 250 gives 1.25.
    /// </summary>
    public double Percentage
    {
      get
      {
        // A NaN Value propagates to NaN, which UpdatePointer treats as the signal for off mode.
        if (double.IsNaN(Value))
          return double.NaN;
        
        // A zero-width range would divide by zero, so it reports 1 instead of NaN or infinity.
        if (Maximum == Minimum)
          return 1;

        return (Value - Minimum) / (Maximum - Minimum);
      }
      set 
      {
        // The setter clamps its input to 0..1 before converting, for example 1.5 becomes 1 and
        // sets Value to Maximum, unlike the getter, which does not clamp.
        var rvalue = 
          value < 0 ? 0 : value > 1 ? 1 :
          value;

        Value = (Maximum - Minimum) * rvalue + Minimum;
      }
    }
    #endregion

    #region overrides
    /// <summary>
    /// Asks AutomationPeerFactory for a peer registered for C1Gauge and caches it; if the factory
    /// returns null, the base Control peer is returned and the factory is asked again on the next
    /// call.
    /// </summary>
    protected override AutomationPeer OnCreateAutomationPeer()
    {
      if (_peer == null)
      {
        this._peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1Gauge));
      }

      if (_peer == null)
      {
        return base.OnCreateAutomationPeer();
      }
      else
        return _peer;
    }
    #endregion

    #region abstract properties

    /// <summary>
    /// Used by the constructor as the drawing context's DesignSize, which ToSafeSize substitutes
    /// for infinite width or height during layout.
    /// </summary>
    public abstract Size DefaultSize { get; }

    protected internal abstract double DefaultDecoratorLocation { get; }

    protected internal abstract C1GaugeDimension LogicalBounds { get; }
    #endregion
    #region abstract methods
    /// <summary>
    /// GetAlignedOffset calls this with offset 1 on the Y axis to get the ratio it divides pixel
    /// sizes by to turn them into logical units.
    /// </summary>
    public abstract double OffsetToThickness(double offset, C1GaugeAxis axis);


    public abstract Transform GetTransform(double value, double yAxisLocation, bool rotate);

    public abstract Geometry GetGeometry(
    double startValue, double endValue,
          double yAxisStartLocation, double yAxisEndLocation,
          double relativeStartWidth, double relativeEndWidth);

    /// <summary>
    /// Implementations receive the element, its alignment, an extra offset and the value at which
    /// it is placed.
    /// </summary>
    protected internal abstract void ApplyAlignment(FrameworkElement fe, C1GaugeAlignment alignment, double alignmentOffset,double value);

    #endregion

    #region internal virtual methods

    #region Require DataBinding Updates on template change
    /// <summary>
    /// Common function for typical pointer look update. 
    /// Used to update indicator after Theme change.
    /// </summary>
    internal abstract void SetPointer(double value);
    #endregion

    #region handle IsUnavailable
    /// <summary>
    /// Change Pointer Visibility to collapsed, to make Face and Cover visible
    /// </summary>
    protected abstract void GoToOffMode();
    #endregion


    #endregion

    #region Visual


    #region TemplateLoading, routing and updating

    /// <summary>
    /// Called once from the constructor; the license check runs first, so a failing check stops
    /// construction before the decorator collection exists.
    /// </summary>
    private void SetCustomDefaultValues()
    {
      //handle LicenseKey if specified (exception in case of bad key)
      LicenseHelper.License(typeof(C1Gauge), this);

      // The collection receives the gauge so its decorators can reach it; ArrangeOverride returns
      // a zero size while this is still null.
      Decorators = new C1GaugeDecoratorCollection(this);

      // Reading Context here creates the drawing context, so it exists before any template or
      // layout pass.
      Context.DesignSize = DefaultSize;
    }


    /// <summary>
    /// Runs after all template parts are found; calling OnCoverChanged and OnFaceChanged with null
    /// re-inserts the current Cover and Face into the new borders, because any earlier property
    /// changes happened while the borders were still null.
    /// </summary>
    private void OnAfterApplyTemplate()
    {
      OnCoverChanged(null);
      OnFaceChanged(null);

      // On a second or later template application the context is reset so that cached state from
      // the previous visual tree is discarded.
      if (_templateApplied > 0)
      {
        Context.Reset();
      }
      _templateApplied++;

      //Reset Bindings for case, when decorators not connected to data context of the template root
      foreach (var decorator in Decorators)
        foreach (var dp in decorator.DependencyProperties)
        {
          
          // Only bindings with no Source, ElementName or RelativeSource resolve through the
          // decorator's own DataContext; those are rebuilt to point explicitly at the gauge's
          // DataContext, and nothing changes while that DataContext is null.
          var binding = BindingOperations.GetBinding(decorator, dp);
          if (binding != null)
            if(binding.Source == null &&
              string.IsNullOrEmpty(binding.ElementName) &&
              binding.RelativeSource == null &&
              this.DataContext != null)
            {
              // A WPF Binding cannot be changed once it is in use, so a copy is made and given the
              // new Source instead of editing the original.
              var newBinding = CloneBinding(binding);
              newBinding.Source = this.DataContext;

              // Replacing the binding on the same property detaches the old one; other binding
              // kinds such as MultiBinding are returned as null by GetBinding and are left
              // untouched.
              BindingOperations.SetBinding(decorator, dp, newBinding);
            }
        }
    }


    /// <summary>
    /// Creates clone of specified <see cref="Binding"/> entity.
    /// </summary>
    /// <param name="binding">Existing binding entity.</param>
    /// <returns>Cloned binding entity.</returns>
    private static Binding CloneBinding(Binding binding)
    {
      // Copies the listed settings one by one into a new Binding; the validation rules are the
      // same rule instances added to the new list, not copies of them.
      if (binding != null)
      {
        var result = new Binding()
        {
          Source = binding.Source,
          AsyncState = binding.AsyncState,
          BindingGroupName = binding.BindingGroupName,
          BindsDirectlyToSource = binding.BindsDirectlyToSource,
          Converter = binding.Converter,
          ConverterCulture = binding.ConverterCulture,
          ConverterParameter = binding.ConverterParameter,
          FallbackValue = binding.FallbackValue,
          IsAsync = binding.IsAsync,
          Mode = binding.Mode,
          NotifyOnSourceUpdated = binding.NotifyOnSourceUpdated,
          NotifyOnTargetUpdated = binding.NotifyOnTargetUpdated,
          NotifyOnValidationError = binding.NotifyOnValidationError,
          Path = binding.Path,
          StringFormat = binding.StringFormat,
          TargetNullValue = binding.TargetNullValue,
          UpdateSourceExceptionFilter = binding.UpdateSourceExceptionFilter,
          UpdateSourceTrigger = binding.UpdateSourceTrigger,
          ValidatesOnDataErrors = binding.ValidatesOnDataErrors,
          ValidatesOnExceptions = binding.ValidatesOnExceptions,
          XPath = binding.XPath,
        };

        foreach (var rule in binding.ValidationRules)
        {
          result.ValidationRules.Add(rule);
        }

        return result;
      }

      // Reached only for a null argument, so null comes back unchanged.
      return binding;
    }

    /// <summary>
    /// Each change loads a fresh element tree from the template; the result is cast to
    /// FrameworkElement, so a template whose root is some other kind of element throws
    /// InvalidCastException here.
    /// </summary>
    private void OnFaceTemplateChanged(DataTemplate oldValue)
    {
      if (FaceTemplate != null)
      {
        Face = (FrameworkElement)FaceTemplate.LoadContent();
      }
      else
        Face = null;
    }


    /// <summary>
    /// A null Face is replaced by an empty Grid, so clearing Face also clears the border's previous
    /// child instead of leaving the old element shown.
    /// </summary>
    private void OnFaceChanged(FrameworkElement oldValue)
    {
      FrameworkElement newValue = Face != null ? Face : new Grid();

      if (_elementFaceBorder != null)
      {
        // RemoveFromParent is called before assignment because WPF refuses to give Border a child
        // that is already the logical child of another element.
        newValue.RemoveFromParent();
        _elementFaceBorder.Child = newValue;
      }
    }

    /// <summary>
    /// Same as the face template: a null template sets Cover to null, which places an empty Grid
    /// into the cover border.
    /// </summary>
    private void OnCoverTemplateChanged(DataTemplate oldValue)
    {
      if (CoverTemplate != null)
      {
        Cover = (FrameworkElement)CoverTemplate.LoadContent();
      }
      else
        Cover = null;
    }


    private void OnCoverChanged(FrameworkElement oldValue)
    {
      FrameworkElement newValue = Cover != null ? Cover : new Grid();
      if (_elementCoverBorder != null)
      {
        newValue.RemoveFromParent();
        _elementCoverBorder.Child = newValue;
      }
    }

    /// <summary>
    /// Any decorator collection change is treated as a layout change.
    /// </summary>
    private void OnDecoratorsChanged(ObservableCollection<C1GaugeDecorator> oldValue)
    {
      OnLayoutChanged();
    }


    /// <summary>
    /// In design mode the pointer is updated at once; elsewhere the update is queued, and every
    /// Value change queues its own update, each of which reads the current Value when it runs
    /// rather than the value that queued it.
    /// </summary>
    private void OnValueChanged(double oldValue)
    {
      if (!DesignerProperties.GetIsInDesignMode(this))
      {
        // workaround: delay UpdatePointer to allow the gauge to update its' size.
        // if we don't do this, then the pointer always remains in its' original position.
        this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => UpdatePointer()));
      }
      else
      {
        UpdatePointer();
      }
    }

    /// <summary>
    /// The range, scale, style and template handlers below all rebuild synchronously through
    /// OnLayoutChanged, unlike Value, which only moves the pointer later.
    /// </summary>
    private void OnMaximumChanged(double oldValue)
    {
      OnLayoutChanged();
    }


    private void OnMinimumChanged(double oldValue)
    {
      OnLayoutChanged();
    }

    private void OnIsLogarithmicChanged(bool oldValue)
    {
      OnLayoutChanged();
    }
    private void OnLogarithmicBaseChanged(int oldValue)
    {
      OnLayoutChanged();
    }

    private void OnDefaultTextStyleChanged(Style oldValue)
    {
      OnLayoutChanged();
    }

    private void OnDefaultSmallMarkTemplateChanged(DataTemplate oldValue)
    {
      OnLayoutChanged();
    }

    private void OnDefaultMiddleMarkTemplateChanged(DataTemplate oldValue)
    {
      OnLayoutChanged();
    }

    private void OnDefaultBigMarkTemplateChanged(DataTemplate oldValue)
    {
      OnLayoutChanged();
    }

    private void OnAutoDetectMarkTemplatesChanged(bool oldValue)
    {
      OnLayoutChanged();
    }

    /// <summary>
    /// Protected so derived gauges can request the same rebuild when their own settings change.
    /// </summary>
    protected void OnLayoutChanged()
    {
      //rise IsDirty falg (let Pointer know, he should rebuild), and Recalc 
      Context.OnLayoutChanged();

      //reposition
      UpdatePointer();
    }

    #endregion

    #region value <==> logical
    //This funcs. are overrided in derived classes for special functionality
    //as a result, for example it is possible to achive sinisoidal gauge, 
    //in which some values  will be not accessible at all.

    protected internal virtual double ValueToLogical(double value)
    {
      // Values outside the range are clamped to the ends, so the logical position always lies in
      // 0..1 and an empty or inverted range returns 0 or 1 before any division happens.
      if (value <= Minimum)
        return 0;

      if(Maximum <= value)
        return 1;

      //linear alpha
      var linearalpha =
          (value - Minimum) / (Maximum - Minimum);


      // With a logarithmic scale the linear fraction t becomes log_b(1 + (b - 1) t); with base 10
      // and t = 0.5 this gives log10(5.5), about 0.740, so the lower half of the range takes about
      // 74 percent of the scale; the end points still map to 0 and 1.
      var universalalpha =
          IsLogarithmic ? 
            LogarithmicBase <= 1 ? 0:  
        
              Math.Log(1+(LogarithmicBase - 1) * linearalpha, LogarithmicBase):
       linearalpha;

 
      return universalalpha;

    }

    /// <summary>
    /// Inverse of ValueToLogical with the same clamping; it is not virtual, so a derived gauge that
    /// overrides ValueToLogical must keep this mapping consistent itself.
    /// </summary>
    protected internal double LogicalToValue(double alpha)
    {
      if (alpha <= 0)
        return Minimum;

      if (1 <= alpha)
        return Maximum;

      // Matches the forward mapping, which sends every inner value to 0 for such a base, so the
      // inverse returns Minimum for every alpha strictly between 0 and 1.
      if (IsLogarithmic && LogarithmicBase <= 1)
        return Minimum;

      // Undoes the logarithm: (b^alpha - 1) / (b - 1); with base 10 and alpha 0.740 this gives
      // (5.5 - 1) / 9 = 0.5, which on a 0..100 range maps back to 50.
      var linearalpha =
        IsLogarithmic ?
              (Math.Pow(LogarithmicBase, alpha) - 1) / ( LogarithmicBase - 1):

        alpha;


      var value = Minimum + (Maximum - Minimum) * linearalpha;
      return value;
    }
    #endregion

    #region Misk
    /// <summary>
    /// Created on first access and linked back to this gauge; the constructor touches it first, so
    /// later reads always return the same instance.
    /// </summary>
    protected internal GaugeDrawingContext Context
    {
      get
      {
        if (_context == null)
        {
          _context = new GaugeDrawingContext();
          _context.Gauge = this;
        }
        return _context;
      }
    }

    #endregion

    #region Layout
    /// <summary>
    /// The measured size depends only on the available space, with infinite dimensions replaced by
    /// the design size, so the base result is not used for the returned size.
    /// </summary>
    protected override Size MeasureOverride(System.Windows.Size availableSize)
    {
      var parent = base.MeasureOverride(availableSize);

      return ToSafeSize(availableSize);
    }

    /// <summary>
    /// Replaces each infinite dimension separately, for example an available size of (300,
    /// infinity) becomes 300 wide and DesignSize.Height tall; finite values pass through unchanged.
    /// </summary>
    private Size ToSafeSize(Size size)
    {
      var width = size.Width;
      if(double.IsPositiveInfinity(width))
      {
        width = Context.DesignSize.Width;
      }

      var height = size.Height;
      if (double.IsPositiveInfinity(height))
      {
        height = Context.DesignSize.Height;
      }

      return new Size(width, height);
    }

    /// <summary>
    /// Until the template parts and the decorator collection exist, the gauge arranges nothing and
    /// reports a zero size.
    /// </summary>
    protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
    {
      //if core elements missing, then the gauge is probably not fully initialized
      if (Decorators == null ||
        this._elementDecoratorsLayer == null ||
        this._elementRoot == null)

        return default(Size);

      // Children are arranged in the safe size, while the original finalSize is what the method
      // returns to the layout system.
      var size = ToSafeSize(finalSize);

      base.ArrangeOverride(size);

      //update point if size is changed
      if (Context.ActualSize != size)
      {
        // The pointer is repositioned only when the arranged size differs from the one stored in
        // the context, so repeated arrange passes at the same size do no pointer work.
        Context.ActualSize = size;
        UpdatePointer();
      }

      return finalSize;
    }

    /// <summary>
    /// Entry point for every pointer refresh from value changes, layout changes and size changes;
    /// it returns early until the root template part exists.
    /// </summary>
    private void UpdatePointer()
    {
      //not doas changes until content is not loaded yet

      if (Context == null || this._elementRoot == null)
        return;


      // A NaN Percentage means the gauge has no value to show, so it switches to off mode instead
      // of computing a position.
      if(double.IsNaN(Percentage))
      {
        GoToOffMode();
      }
      else
      {
        // The pointer is made visible again here because off mode may have collapsed it; a
        // template without a pointer part skips positioning.
        if (Pointer != null)
        {
          Pointer.Visibility = System.Windows.Visibility.Visible;
          // Passes the logical 0..1 position, so logarithmic scales and out-of-range values are
          // already handled before the derived gauge places the pointer.
          SetPointer(ValueToLogical(Value));
        }
      }
    }

    /// <summary>
    /// Calculate offset for <see cref="C1GaugeDecorator"/>, to  produce correct alignment 
    /// </summary>
    /// <param name="logicalLocation"></param>
    /// <param name="objectSize"></param>
    /// <param name="Alignment"></param>
    /// <param name="alignmentOffset"></param>
    /// <returns></returns>
    internal double GetAlignedOffset(
      double logicalLocation,
      double objectSize, C1GaugeAlignment Alignment, double alignmentOffset)
    {
      // Converts pixel sizes to logical units using the thickness of one logical unit on the Y
      // axis; for example with a ratio of 200, an object 20 pixels tall is 0.1 logical units.
      var logOffThicknessRatio = OffsetToThickness(1, C1GaugeAxis.Y);

      var logicalSize = objectSize / logOffThicknessRatio;
      var logicalAlignmentOffset = alignmentOffset / logOffThicknessRatio;

      // In moves the location back by half the object's logical size and Out moves it forward by
      // half, for example location 0.8 with size 0.1 and no offset gives 0.75 for In and 0.85 for
      // Out; Center only adds the offset.
      switch (Alignment)
      {
        case C1GaugeAlignment.In:
          {
            return logicalLocation - logicalSize / 2 + logicalAlignmentOffset;
          }

        case C1GaugeAlignment.Center:

          return logicalLocation + logicalAlignmentOffset;

        case C1GaugeAlignment.Out:
          {
            return logicalLocation + logicalSize / 2 + logicalAlignmentOffset;
          }

        // Any other alignment value returns the location unchanged and ignores alignmentOffset.
        default:
          return logicalLocation;

      }
    }

    #endregion


    /// <summary>
    /// Recalculates visual state according to current feature values.
    /// </summary>
    /// <param name="useTransitions"></param>
    protected void ChangeVisualStateCommon(bool useTransitions)
    {
      // When enabled, MouseOver is requested first and then overridden by Normal further down
      // unless the mouse is over the control or ForceMouseOver is set, so the last GoToState call
      // decides the final state.
      if (IsEnabled)
      {
        VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
      }

      if (!IsEnabled)
      {
        VisualStateHelper.GoToState(this, "Disabled", useTransitions);
      }

      if (IsEnabled && !IsMouseOver && !ForceMouseOver)
      {
        VisualStateHelper.GoToState(this, "Normal", useTransitions);
      }
    }
    #endregion

    /// <summary>
    /// Shared constructor for all gauges; the default style key is set to the abstract base type,
    /// so derived gauges use the C1Gauge default style unless they set their own key.
    /// </summary>
    public C1Gauge()
    {

      DefaultStyleKey = typeof(C1Gauge);

      // Visual state is applied without transitions when the control loads and with transitions
      // when it is enabled or disabled later.
      this.Loaded += ((param0, param1) => this.ChangeVisualStateCommon(false));

      this.IsEnabledChanged += (s, a) => ChangeVisualStateCommon(true);

      // Runs last, after the handlers are attached, and creates the decorator collection and
      // drawing context before any template is applied.
      SetCustomDefaultValues();

    }

    /// <summary>
    /// Looks up all five parts as required, collecting any problems into one error string rather
    /// than stopping at the first missing part.
    /// </summary>
    public override void OnApplyTemplate()
    {
      string errors = string.Empty;

      base.OnApplyTemplate();
      // Set before the lookups and cleared again if any part is missing, so it ends true only when
      // every part was found.
      _isLoaded = true;

      this._elementRoot = GetTemplateChild<FrameworkElement>(RootElementName, true, ref errors);
      this._elementFaceBorder = GetTemplateChild<Border>(FaceBorderElementName, true, ref errors);
      this._elementDecoratorsLayer = GetTemplateChild<Canvas>(DecoratorsLayerElementName, true, ref errors);
      this._elementCoverBorder = GetTemplateChild<Border>(CoverBorderElementName, true, ref errors);
      this._elementPointer = GetTemplateChild<C1GaugePointer>(PointerElementName, true, ref errors);


      // With a missing part, a template outside design mode causes an InvalidOperationException
      // listing the errors; in the designer, or with no template set, the method returns quietly
      // and the gauge stays unarranged.
      if (!string.IsNullOrEmpty(errors))
      {
        _isLoaded = false;

        if (this.Template != null)
        {
          if (!PlatformIndependent.IsInDesignMode(this))
          {
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Gauge.\nDetails: {0}", errors));
          }
        }

        return;
      }
      else
      {
        // The visual state is set before OnAfterApplyTemplate so the freshly built template starts
        // in the right state without animations.
        this.ChangeVisualStateCommon(false);
        OnAfterApplyTemplate();
      }

    }

    #region Misk

    /// <summary>
    /// Wraps GetTemplateChild so that the type check and the missing-part report are done by
    /// ApplyTemplateHelper; a part of the wrong type comes back as null through the as cast.
    /// </summary>
    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      DependencyObject templateChild = this.GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);

      return templateChild as T;
    }

    /// <summary>
    /// Looks up a named resource on the template root and reports it the same way as template
    /// parts; a resource of the wrong type comes back as null.
    /// </summary>
    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
    {
      object resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

      return resource as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }


    #endregion

    #region  import from standard map control

    /// <summary>
    /// IsMouseOver belongs to UIElement, so its changes are caught here and forwarded to
    /// OnIsMouseOverPropertyChanged, which raises IsMouseOverChanged and refreshes the visual
    /// state.
    /// </summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      if (e.Property == System.Windows.UIElement.IsMouseOverProperty)
      {
        OnIsMouseOverPropertyChanged(this, e);
      }
    }
    #endregion

  }
}
