/*
 * Hosts a small chart that redraws itself whenever any of its settings or its data change. Each
 * dependency property forwards its change, through a static callback and an instance handler that
 * compares old and new values, to OnSparklineChanged, which raises SparklineChanged. The control
 * subscribes to that event on itself from the constructor, so every change ends in
 * sparkline_SparklineChanged. That handler either rebuilds the inner BaseSparklineView, when there
 * is none yet or the SparklineType no longer matches it, or asks the existing view to update. The
 * view is placed inside the template's Root border, and measure and arrange are passed on to it.
 */
using C1.UWP.Sparkline.Common;
using C1.Util.Licensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Sparkline
{
    /// <summary>
    /// A sparkline is a small chart designed to show general trends shown without axes or coordinates. 
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Border))]
    public class C1Sparkline : Control
    {
        /// <summary>
        /// The Border named Root in the control template. It stays null until OnApplyTemplate runs,
        /// and it is the only parent this class gives to the inner sparkline view.
        /// </summary>
        internal Border _elementRoot;
        /// <summary>
        /// OnApplyTemplate looks up the literal "Root", not this constant, so both must be changed
        /// together if the part is renamed.
        /// </summary>
        internal const string RootElementName = "Root";

        /// <summary>
        /// Identifies the SparklineType dependency property.
        /// </summary>
        public static readonly DependencyProperty SparklineTypeProperty =
            DependencyProperty.Register(
                "SparklineType",
                typeof(SparklineType),
                typeof(C1Sparkline),
                new PropertyMetadata(SparklineType.Line, OnSparklineTypePropertyChanged));

        /// <summary>
        /// Gets or sets the sparkline type.
        /// </summary>
        public SparklineType SparklineType
        {
            // Like every getter here, this reads the effective value from the dependency property
            // system rather than from a backing field.
            get
            {
                return (SparklineType)this.GetValue(SparklineTypeProperty);
            }
            set
            {
                this.SetValue(SparklineTypeProperty, value);
            }
        }

        /// <summary>
        /// Registered as the change callback for SparklineType. d is always this control type
        /// because the property is registered with C1Sparkline as its owner. A type change is the
        /// one setting that makes sparkline_SparklineChanged discard and rebuild the inner view
        /// instead of updating it.
        /// </summary>
        static private void OnSparklineTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            // The old value arrives boxed as object, and the cast must match the type given at
            // registration or it throws.
            SparklineType oldValue = (SparklineType)e.OldValue;
            instance.OnSparklineTypeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the MaxAxisType dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxAxisTypeProperty =
            DependencyProperty.Register(
                "MaxAxisType",
                typeof(SparklineAxisMinMax),
                typeof(C1Sparkline),
                new PropertyMetadata(SparklineAxisMinMax.Individual, OnMaxAxisTypePropertyChanged));

        /// <summary>
        /// gets or sets the Sparkline MaximunValue setting for the axis.
        /// </summary>
        public SparklineAxisMinMax MaxAxisType
        {
            get
            {
                return (SparklineAxisMinMax)this.GetValue(MaxAxisTypeProperty);
            }
            set
            {
                this.SetValue(MaxAxisTypeProperty, value);
            }
        }

        /// <summary>
        /// MaxAxisType defaults to Individual. Only the Group value changes how
        /// AdjustGroupMaxMinValue computes the group maximum.
        /// </summary>
        static private void OnMaxAxisTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            SparklineAxisMinMax oldValue = (SparklineAxisMinMax)e.OldValue;
            instance.OnMaxAxisTypeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the MinAxisType dependency property.
        /// </summary>
        public static readonly DependencyProperty MinAxisTypeProperty =
            DependencyProperty.Register(
                "MinAxisType",
                typeof(SparklineAxisMinMax),
                typeof(C1Sparkline),
                new PropertyMetadata(SparklineAxisMinMax.Individual, OnMinAxisTypePropertyChanged));

        /// <summary>
        /// Gets or sets the Sparkline MinimumValue setting for the axis.
        /// </summary>
        public SparklineAxisMinMax MinAxisType
        {
            get
            {
                return (SparklineAxisMinMax)this.GetValue(MinAxisTypeProperty);
            }
            set
            {
                this.SetValue(MinAxisTypeProperty, value);
            }
        }

        /// <summary>
        /// MinAxisType mirrors MaxAxisType. With Group, AdjustGroupMaxMinValue fills GroupMinValue
        /// from the smallest double in Data.
        /// </summary>
        static private void OnMinAxisTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            SparklineAxisMinMax oldValue = (SparklineAxisMinMax)e.OldValue;
            instance.OnMinAxisTypeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the LineWeight dependency property.
        /// </summary>
        public static readonly DependencyProperty LineWeightProperty =
            DependencyProperty.Register(
                "LineWeight",
                typeof(double),
                typeof(C1Sparkline),
                new PropertyMetadata(1.0, OnLineWeightPropertyChanged));

        /// <summary>
        /// Gets or sets the weight of the Sparkline.
        /// </summary>
        public double LineWeight
        {
            // LineWeight defaults to 1.0. Neither this getter nor the setter checks the range, so
            // zero or negative weights reach the view unchanged.
            get
            {
                return (double)this.GetValue(LineWeightProperty);
            }
            set
            {
                this.SetValue(LineWeightProperty, value);
            }
        }

        /// <summary>
        /// Forwards LineWeight changes. A new weight only updates the existing view, because only a
        /// type mismatch triggers a rebuild.
        /// </summary>
        static private void OnLineWeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            double oldValue = (double)e.OldValue;
            instance.OnLineWeightChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ManualMax dependency property.
        /// </summary>
        public static readonly DependencyProperty ManualMaxProperty =
            DependencyProperty.Register(
                "ManualMax",
                typeof(double),
                typeof(C1Sparkline),
                new PropertyMetadata(0.0, OnManualMaxPropertyChanged));

        /// <summary>
        /// Gets or sets the Sparkline maximum value for the axis.
        /// </summary>
        public double ManualMax
        {
            get
            {
                return (double)this.GetValue(ManualMaxProperty);
            }
            set
            {
                this.SetValue(ManualMaxProperty, value);
            }
        }

        /// <summary>
        /// ManualMax defaults to 0.0. This class only stores it and raises SparklineChanged, and
        /// nothing here checks it against ManualMin.
        /// </summary>
        static private void OnManualMaxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            double oldValue = (double)e.OldValue;
            instance.OnManualMaxChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ManualMin dependency property.
        /// </summary>
        public static readonly DependencyProperty ManualMinProperty =
            DependencyProperty.Register(
                "ManualMin",
                typeof(double),
                typeof(C1Sparkline),
                new PropertyMetadata(0.0, OnManualMinPropertyChanged));

        /// <summary>
        /// Gets or sets the Sparkline Minimum value for the axis.
        /// </summary>
        public double ManualMin
        {
            get
            {
                return (double)this.GetValue(ManualMinProperty);
            }
            set
            {
                this.SetValue(ManualMinProperty, value);
            }
        }

        /// <summary>
        /// ManualMin also defaults to 0.0, so setting only one of the two manual bounds leaves the
        /// other at zero.
        /// </summary>
        static private void OnManualMinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            double oldValue = (double)e.OldValue;
            instance.OnManualMinChanged(oldValue);
        }

        /// <summary>
        /// Identifies the RightToLeft dependency property.
        /// </summary>
        public static readonly DependencyProperty RightToLeftProperty =
            DependencyProperty.Register(
                "RightToLeft",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnRightToLeftPropertyChanged));

        /// <summary>
        /// Gets or sets whether the Sparkline is read left to right, or right to left. 
        /// </summary>
        public bool RightToLeft
        {
            get
            {
                return (bool)this.GetValue(RightToLeftProperty);
            }
            set
            {
                this.SetValue(RightToLeftProperty, value);
            }
        }

        /// <summary>
        /// RightToLeft defaults to false. Flipping it only updates the existing view, like every
        /// other non-type change.
        /// </summary>
        static private void OnRightToLeftPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnRightToLeftChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ShowFirst dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowFirstProperty =
            DependencyProperty.Register(
                "ShowFirst",
                typeof(bool), 
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnShowFirstPropertyChanged));

        /// <summary>
        /// Gets or sets whether the first value in the Sparkline is shown or not.
        /// </summary>
        public bool ShowFirst
        {
            get
            {
                return (bool)this.GetValue(ShowFirstProperty);
            }
            set
            {
                this.SetValue(ShowFirstProperty, value);
            }
        }

        /// <summary>
        /// ShowFirst and the other Show flags all default to false, so no highlight is requested
        /// until one is set.
        /// </summary>
        static private void OnShowFirstPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnShowFirstChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ShowLast dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLastProperty =
            DependencyProperty.Register(
                "ShowLast",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnShowLastPropertyChanged));

        /// <summary>
        /// Gets or sets whether the final value of the Sparkline is shown.
        /// </summary>
        public bool ShowLast
        {
            get
            {
                return (bool)this.GetValue(ShowLastProperty);
            }
            set
            {
                this.SetValue(ShowLastProperty, value);
            }
        }

        /// <summary>
        /// Forwards ShowLast changes. The color that goes with this flag is LastMarkerColor, which
        /// defaults to green.
        /// </summary>
        static private void OnShowLastPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnShowLastChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ShowLow dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLowProperty =
            DependencyProperty.Register(
                "ShowLow",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnShowLowPropertyChanged));

        /// <summary>
        /// Gets or sets whether the lowest value of the Sparkline is shown. 
        /// </summary>
        public bool ShowLow
        {
            get
            {
                return (bool)this.GetValue(ShowLowProperty);
            }
            set
            {
                this.SetValue(ShowLowProperty, value);
            }
        }

        /// <summary>
        /// Forwards ShowLow changes. The matching LowMarkerColor handler is the one handler that
        /// raises the event without comparing values.
        /// </summary>
        static private void OnShowLowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnShowLowChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ShowNegative dependency property.
        /// </summary> 
        public static readonly DependencyProperty ShowNegativeProperty =
            DependencyProperty.Register(
                "ShowNegative",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnShowNegativePropertyChanged));

        /// <summary>
        /// Gets or sets whether a negative value in the Sparkline is shown.
        /// </summary>
        public bool ShowNegative
        {
            get
            {
                return (bool)this.GetValue(ShowNegativeProperty);
            }
            set
            {
                this.SetValue(ShowNegativeProperty, value);
            }
        }

        /// <summary>
        /// Forwards ShowNegative changes. NegativeColor, which defaults to red, is the color tied
        /// to this flag.
        /// </summary>
        static private void OnShowNegativePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnShowNegativeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ShowHigh dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHighProperty =
            DependencyProperty.Register(
                "ShowHigh",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnShowHighPropertyChanged));

        /// <summary>
        /// Gets or sets whether the highest value in the Sparkline is shown. 
        /// </summary>
        public bool ShowHigh
        {
            get
            {
                return (bool)this.GetValue(ShowHighProperty);
            }
            set
            {
                this.SetValue(ShowHighProperty, value);
            }
        }

        /// <summary>
        /// Forwards ShowHigh changes. HighMarkerColor defaults to red, the same default as
        /// NegativeColor.
        /// </summary>
        static private void OnShowHighPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnShowHighChanged(oldValue);
        }

        /// <summary>
        /// Identifies the ShowMarkers dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMarkersProperty =
            DependencyProperty.Register(
                "ShowMarkers",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnShowMarkersPropertyChanged));

        /// <summary>
        /// Gets or sets whether markers are visible on the Sparkline. 
        /// </summary>
        public bool ShowMarkers
        {
            get
            {
                return (bool)this.GetValue(ShowMarkersProperty);
            }
            set
            {
                this.SetValue(ShowMarkersProperty, value);
            }
        }

        /// <summary>
        /// Forwards ShowMarkers changes. MarkersColor and FirstMarkerColor both default to brown.
        /// </summary>
        static private void OnShowMarkersPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnShowMarkersChanged(oldValue);
        }

        /// <summary>
        /// Identifies the AxisColor dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisColorProperty =
            DependencyProperty.Register(
                "AxisColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Colors.Black, OnAxisColorPropertyChanged));

        /// <summary>
        /// Gets or sets the color of the Sparkline axis.
        /// </summary>
        public Color AxisColor
        {
            get
            {
                return (Color)this.GetValue(AxisColorProperty);
            }
            set
            {
                this.SetValue(AxisColorProperty, value);
            }
        }

        /// <summary>
        /// AxisColor defaults to black. DisplayXAxis, not this property, decides whether an axis is
        /// requested.
        /// </summary>
        static private void OnAxisColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnAxisColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the HighMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty HighMarkerColorProperty =
            DependencyProperty.Register(
                "HighMarkerColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Colors.Red, OnHighMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets the color of the High marker.
        /// </summary>
        public Color HighMarkerColor
        {
            get
            {
                return (Color)this.GetValue(HighMarkerColorProperty);
            }
            set
            {
                this.SetValue(HighMarkerColorProperty, value);
            }
        }

        /// <summary>
        /// Forwards HighMarkerColor changes. Color is a struct, so the later comparison checks all
        /// four channels, not references.
        /// </summary>
        static private void OnHighMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnHighMarkerColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the MarkersColor dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkersColorProperty =
            DependencyProperty.Register(
                "MarkersColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Colors.Brown, OnMarkersColorPropertyChanged));

        /// <summary>
        /// Gets or sets the color of the marker.
        /// </summary>
        public Color MarkersColor
        {
            get
            {
                return (Color)this.GetValue(MarkersColorProperty);
            }
            set
            {
                this.SetValue(MarkersColorProperty, value);
            }
        }

        /// <summary>
        /// Forwards MarkersColor changes through the same path as the other color properties.
        /// </summary>
        static private void OnMarkersColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnMarkersColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the SeriesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SeriesColorProperty =
            DependencyProperty.Register(
                "SeriesColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Color.FromArgb(255, 36, 64, 98), OnSeriesColorPropertyChanged));

        /// <summary>
        /// Gets or sets the Sparkline series color.
        /// </summary>
        public Color SeriesColor
        {
            get
            {
                return (Color)this.GetValue(SeriesColorProperty);
            }
            set
            {
                this.SetValue(SeriesColorProperty, value);
            }
        }

        /// <summary>
        /// SeriesColor defaults to an opaque color built from explicit ARGB channels, not to a
        /// named system color.
        /// </summary>
        static private void OnSeriesColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnSeriesColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the LowMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty LowMarkerColorProperty =
            DependencyProperty.Register(
                "LowMarkerColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Colors.Blue, OnLowMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets the color of the low values markers in the Sparkline.
        /// </summary>
        public Color LowMarkerColor
        {
            get
            {
                return (Color)this.GetValue(LowMarkerColorProperty);
            }
            set
            {
                this.SetValue(LowMarkerColorProperty, value);
            }
        }

        /// <summary>
        /// Forwards LowMarkerColor changes. The handler it calls skips the old/new comparison that
        /// every other handler performs.
        /// </summary>
        static private void OnLowMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnLowMarkerColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the FirstMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstMarkerColorProperty =
            DependencyProperty.Register(
                "FirstMarkerColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Colors.Brown, OnFirstMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets the color of the first value marker in the Sparkline.
        /// </summary>
        public Color FirstMarkerColor
        {
            get
            {
                return (Color)this.GetValue(FirstMarkerColorProperty);
            }
            set
            {
                this.SetValue(FirstMarkerColorProperty, value);
            }
        }

        /// <summary>
        /// Forwards FirstMarkerColor changes and redraws through the common path.
        /// </summary>
        static private void OnFirstMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnFirstMarkerColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the LastMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty LastMarkerColorProperty =
            DependencyProperty.Register(
                "LastMarkerColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Colors.Green, OnLastMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets the color of the last value marker in the Sparkline. 
        /// </summary>
        public Color LastMarkerColor
        {
            get
            {
                return (Color)this.GetValue(LastMarkerColorProperty); 
            }
            set
            {
                this.SetValue(LastMarkerColorProperty, value); 
            }
        }

        /// <summary>
        /// Forwards LastMarkerColor changes and redraws through the common path.
        /// </summary>
        static private void OnLastMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnLastMarkerColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the NegativeColor dependency property.
        /// </summary>
        public static readonly DependencyProperty NegativeColorProperty =
            DependencyProperty.Register(
                "NegativeColor",
                typeof(Color),
                typeof(C1Sparkline),
                new PropertyMetadata(Colors.Red, OnNegativeColorPropertyChanged));

        /// <summary>
        /// Gets or sets the color of the negative points if ShowNegative is set in the Sparkline. 
        /// </summary>
        public Color NegativeColor
        {
            get
            {
                return (Color)this.GetValue(NegativeColorProperty); 
            }
            set
            {
                this.SetValue(NegativeColorProperty, value); 
            }
        }

        /// <summary>
        /// Forwards NegativeColor changes. Whether the color is used at all depends on
        /// ShowNegative.
        /// </summary>
        static private void OnNegativeColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            Color oldValue = (Color)e.OldValue;
            instance.OnNegativeColorChanged(oldValue);
        }

        /// <summary>
        /// Identifies the DisplayXAxis dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayXAxisProperty =
            DependencyProperty.Register(
                "DisplayXAxis",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(false, OnDisplayXAxisPropertyChanged));

        /// <summary>
        /// Gets or sets whether to display the axis of the Sparkline.
        /// </summary>
        public bool DisplayXAxis
        {
            get
            {
                return (bool)this.GetValue(DisplayXAxisProperty);
            }
            set
            {
                this.SetValue(DisplayXAxisProperty, value);
            }
        }

        /// <summary>
        /// DisplayXAxis defaults to false, like most of the boolean settings.
        /// </summary>
        static private void OnDisplayXAxisPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnDisplayXAxisChanged(oldValue);
        }

        /// <summary>
        /// Identifies the DisplayEmptyCellsAs dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayEmptyCellsAsProperty =
            DependencyProperty.Register(
                "DisplayEmptyCellsAs",
                typeof(EmptyValueStyle), 
                typeof(C1Sparkline), 
                new PropertyMetadata(EmptyValueStyle.Gaps, OnDisplayEmptyCellsAsPropertyChanged));

        /// <summary>
        /// Gets or sets how empty cell values must be treated in the Sparkline.
        /// </summary>
        public EmptyValueStyle DisplayEmptyCellsAs
        {
            get
            {
                return (EmptyValueStyle)this.GetValue(DisplayEmptyCellsAsProperty); 
            }
            set
            {
                this.SetValue(DisplayEmptyCellsAsProperty, value); 
            }
        }

        /// <summary>
        /// DisplayEmptyCellsAs defaults to Gaps. This class only passes it on, and how empty
        /// entries are drawn is left to the view.
        /// </summary>
        static private void OnDisplayEmptyCellsAsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            EmptyValueStyle oldValue = (EmptyValueStyle)e.OldValue;
            instance.OnDisplayEmptyCellsAsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the DisplayHidden dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayHiddenProperty =
            DependencyProperty.Register(
                "DisplayHidden",
                typeof(bool),
                typeof(C1Sparkline),
                new PropertyMetadata(true, OnDisplayHiddenPropertyChanged));

        /// <summary>
        /// Gets or sets whether to display data marked as hidden or not.
        /// </summary>
        public bool DisplayHidden
        {
            get
            {
                return (bool)this.GetValue(DisplayHiddenProperty);
            }
            set
            {
                this.SetValue(DisplayHiddenProperty, value);
            }
        }

        /// <summary>
        /// DisplayHidden is the only boolean setting here that defaults to true.
        /// </summary>
        static private void OnDisplayHiddenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            bool oldValue = (bool)e.OldValue;
            instance.OnDisplayHiddenChanged(oldValue);
        }

        /// <summary>
        /// Identifies the Data dependency property.
        /// </summary> 
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(
                "Data",
                typeof(IList),
                typeof(C1Sparkline),
                new PropertyMetadata(null, OnDataPropertyChanged));

        /// <summary>
        /// Gets or sets the data source of the Sparkline.
        /// </summary>
        public IList Data
        {
            // Data is typed as IList, so it may hold mixed element types. GetMaxMinValues counts
            // only boxed double elements.
            get
            {
                return (IList)this.GetValue(DataProperty); 
            }
            set
            {
                this.SetValue(DataProperty, value); 
            }
        }

        /// <summary>
        /// Runs only when a different list instance is assigned. Adding to or editing the existing
        /// list does not pass through here, and nothing in this class listens for such edits.
        /// </summary>
        static private void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            IList oldValue = (IList)e.OldValue;
            instance.OnDataChanged(oldValue);
        }

        /// <summary>
        /// Identifies the DateAxisData dependency property.
        /// </summary> 
        public static readonly DependencyProperty DateAxisDataProperty =
            DependencyProperty.Register(
                "DateAxisData",
                typeof(IList),
                typeof(C1Sparkline),
                new PropertyMetadata(null, OnDateAxisDataPropertyChanged));

        /// <summary>
        /// Gets or sets the DateAxisData.
        /// </summary>
        public IList DateAxisData
        {
            // DateAxisData is kept apart from Data. DisplayDateAxis reports true whenever this
            // property holds any list, even an empty one.
            get
            {
                return (IList)this.GetValue(DateAxisDataProperty); 
            }
            set
            {
                this.SetValue(DateAxisDataProperty, value); 
            }
        }

        /// <summary>
        /// Forwards DateAxisData changes. Like Data, this property is compared by reference.
        /// </summary>
        static private void OnDateAxisDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1Sparkline instance = d as C1Sparkline;
            IList oldValue = (IList)e.OldValue;
            instance.OnDateAxisDataChanged(oldValue);
        }

        /// <summary>
        /// GroupMaxValue is internal and not part of the public surface. It defaults to 0.0, but
        /// AdjustGroupMaxMinValue resets it to double.MinValue before recomputing.
        /// </summary>
        internal static readonly DependencyProperty GroupMaxValueProperty =
            DependencyProperty.Register(
                "GroupMaxValue",
                typeof(double),
                typeof(C1Sparkline),
                new PropertyMetadata(0.0, OnGroupMaxValuePropertyChanged));

        internal double GroupMaxValue
        {
            get
            {
                return (double)this.GetValue(GroupMaxValueProperty);
            }
            set
            {
                this.SetValue(GroupMaxValueProperty, value);
            }
        }

        /// <summary>
        /// Unlike the public properties, changes made by AdjustGroupMaxMinValue also flow through
        /// here and raise SparklineChanged, so a recompute can trigger redraws.
        /// </summary>
        static private void OnGroupMaxValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as C1Sparkline;
            double oldValue = (double)e.OldValue;
            instance.OnGroupMaxValueChanged(oldValue);
        }

        /// <summary>
        /// GroupMinValue is the counterpart of GroupMaxValue. AdjustGroupMaxMinValue resets it to
        /// double.MaxValue, so "no data" shows up as an inverted range rather than zero.
        /// </summary>
        internal static readonly DependencyProperty GroupMinValueProperty =
            DependencyProperty.Register(
                "GroupMinValue",
                typeof(double),
                typeof(C1Sparkline),
                new PropertyMetadata(0.0, OnGroupMinValuePropertyChanged));

        internal double GroupMinValue
        {
            get
            {
                return (double)this.GetValue(GroupMinValueProperty);
            }
            set
            {
                this.SetValue(GroupMinValueProperty, value);
            }
        }

        /// <summary>
        /// Forwards GroupMinValue changes into the same redraw path.
        /// </summary>
        static private void OnGroupMinValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as C1Sparkline;
            double oldValue = (double)e.OldValue;
            instance.OnGroupMinValueChanged(oldValue);
        }

        /// <summary>
        /// The drawing element currently shown in Root. It is null until the first SparklineChanged
        /// or template application, and it is replaced whenever its SparklineType differs from the
        /// control's.
        /// </summary>
        internal BaseSparklineView _sparklineView;

        /// <summary>
        /// Creates and initializes a new instance of the C1Sparkline. 
        /// </summary>
        public C1Sparkline()
        {
            // Points the style lookup at this type, so the default template that supplies the Root
            // part is used.
            DefaultStyleKey = typeof(C1Sparkline);
            // Must run in the constructor so the self-subscription exists before markup sets any
            // property; otherwise early changes would raise the event with no handler.
            this.SetCustomDefaultValues();
        }

        /// <summary>
        /// Builds the visual tree for the C1Sparkline when new template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Collects the messages from template part checks. Any text left in it after the
            // lookups counts as a failed template.
            var errors = string.Empty;
            base.OnApplyTemplate();

            // Get references to the inner elements of the control.
            this._elementRoot = GetTemplateChild<Border>("Root", true, ref errors);

            // A missing or mismatched Root is tolerated in only two cases: there is no template at
            // all, or the control runs in design mode.
            if (!string.IsNullOrEmpty(errors))
            {
                // With no template there is no Root to attach to, so returning also skips
                // OnAfterApplyTemplate.
                if (Template == null)
                {
                    return;
                }
                // do not throw exception when we run in the Design mode 
                if (PlatformIndependent.IsInDesignMode(this))
                    return;
                // Outside design mode a template without a usable Root is fatal. The exception
                // text carries whatever the checks wrote into errors.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Template cannot be applied to C1Sparkline.\nDetails: {0}", errors));
            }

            //Initialize sparklineView for C1Sparkline in case _sparklineView is null
            this.OnAfterApplyTemplate();
        }

        /// <summary>
        /// Hides the base GetTemplateChild with a typed version that records check failures. The as
        /// cast returns null instead of throwing when the part has the wrong type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = base.GetTemplateChild(childName);
            // Receives errors by reference, so each checked part can add its own message to the
            // shared string.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Looks up a named entry in the given element's resource dictionary and runs the same
        /// verification as for template parts.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName,
            bool required, ref string errors) where T : class
        {
            // Reads the dictionary with an indexer. A missing key is meant to be reported through
            // the verification that follows rather than handled here.
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Shortcut that fixes the resource type to Storyboard for callers that fetch animations
        /// from a template root.
        /// </summary>
        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }

        #region Properties Changed Overriding
        /// <summary>
        /// This handler and the ones after it compare the current value with the old one and raise
        /// SparklineChanged only when they differ. Each one is the only link between its property
        /// and a redraw.
        /// </summary>
        private void OnSparklineTypeChanged(SparklineType oldValue)
        {
            if (this.SparklineType != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnMaxAxisTypeChanged(SparklineAxisMinMax oldValue)
        {
            if (this.MaxAxisType != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnMinAxisTypeChanged(SparklineAxisMinMax oldValue)
        {
            if (this.MinAxisType != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnLineWeightChanged(double oldValue)
        {
            if (this.LineWeight != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnManualMaxChanged(double oldValue)
        {
            if (this.ManualMax != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Reference comparison: assigning the same list again does not redraw, while a new list
        /// with equal contents does.
        /// </summary>
        private void OnDateAxisDataChanged(IList oldValue)
        {
            if (this.DateAxisData != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Booleans compare by value, so only a real flip from false to true or back raises the
        /// event.
        /// </summary>
        private void OnRightToLeftChanged(bool oldValue)
        {
            if (this.RightToLeft != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnManualMinChanged(double oldValue)
        {
            if (this.ManualMin != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnShowFirstChanged(bool oldValue)
        {
            if (this.ShowFirst != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnShowLastChanged(bool oldValue)
        {
            if (this.ShowLast != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnShowNegativeChanged(bool oldValue)
        {
            if (this.ShowNegative != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnShowHighChanged(bool oldValue)
        {
            if (this.ShowHigh != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnShowMarkersChanged(bool oldValue)
        {
            if (this.ShowMarkers != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Color equality compares A, R, G and B, so a new Color struct with the same channels does
        /// not redraw.
        /// </summary>
        private void OnAxisColorChanged(Color oldValue)
        {
            if (this.AxisColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnHighMarkerColorChanged(Color oldValue)
        {
            if (this.HighMarkerColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnMarkersColorChanged(Color oldValue)
        {
            if (this.MarkersColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnSeriesColorChanged(Color oldValue)
        {
            if (this.SeriesColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnFirstMarkerColorChanged(Color oldValue)
        {
            if (this.FirstMarkerColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnLastMarkerColorChanged(Color oldValue)
        {
            if (this.LastMarkerColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnNegativeColorChanged(Color oldValue)
        {
            if (this.NegativeColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Data is compared by reference, matching how the change callback is triggered. This is
        /// the usual entry point for new values to reach the view.
        /// </summary>
        private void OnDataChanged(IList oldValue)
        {
            if (this.Data != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnDisplayEmptyCellsAsChanged(EmptyValueStyle oldValue)
        {
            if (this.DisplayEmptyCellsAs != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnDisplayXAxisChanged(bool oldValue)
        {
            if (this.DisplayXAxis != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Because the internal group values also raise the event, AdjustGroupMaxMinValue can cause
        /// a redraw on its reset and again on its final assignment.
        /// </summary>
        private void OnGroupMaxValueChanged(double oldValue)
        {
            if (this.GroupMaxValue != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnGroupMinValueChanged(double oldValue)
        {
            if (this.GroupMinValue != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnShowLowChanged(bool oldValue)
        {
            if (this.ShowLow != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnDisplayHiddenChanged(bool oldValue)
        {
            if (this.DisplayHidden != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises SparklineChanged without comparing old and new colors. newValue is read but never
        /// used.
        /// </summary>
        private void OnLowMarkerColorChanged(Color oldValue)
        {
            var newValue = this.LowMarkerColor; 
            OnSparklineChanged();
        }
        #endregion

        /// <summary>
        /// Gets the boolean property that indicates whether display date axis or not.
        /// </summary>
        public bool DisplayDateAxis
        {
            // True whenever DateAxisData holds any list. The list's count does not matter.
            get
            {
                return this.DateAxisData != null;
            }
        }

        /// <summary>
        /// Occurs when Sparkline is changed.
        /// </summary>
        public event EventHandler SparklineChanged;

        /// <summary>
        /// Raises the SparklineChanged event.
        /// </summary>
        internal void OnSparklineChanged()
        {
            // The event is never empty in normal use, because the constructor subscribes this
            // control's own handler. The check matters only after DettachSparklineEvents has
            // removed it.
            if (this.SparklineChanged != null)
            {
                this.SparklineChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates a new C1Sparkline that shares the data of this C1Sparkline.
        /// </summary>
        /// <returns>A new clone of the C1Sparkline.</returns>
        internal C1Sparkline Clone()
        {
            // Only Data carries over, and it is the same list reference, so edits to the list show
            // in both controls. Every other setting on the clone keeps its registered default.
            var clone = new C1Sparkline();

            if (this.Data != null)
            {
                clone.Data = this.Data;
            }

            return clone;
        }

        /// <summary>
        /// Runs the license check and attaches the self-handler. Both happen once per instance,
        /// from the constructor.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // validate license
            LicenseHelper.License(typeof(C1Sparkline), this);
            // Subscribing to its own event turns every property change into a call to
            // sparkline_SparklineChanged.
            this.SparklineChanged += sparkline_SparklineChanged;
        }

        /// <summary>
        /// Maps the SparklineType to a matching view-info and view pair. For example, Column builds
        /// ColumnSparklineViewInfo wrapped in ColumnSparklineView. The control itself is passed in
        /// as the source of settings and data.
        /// </summary>
        private BaseSparklineView CreateSparkline(C1Sparkline info)
        {
            if (info.SparklineType == SparklineType.Column)
            {
                var columnContext = new ColumnSparklineViewInfo(info);
                return new ColumnSparklineView(columnContext);
            }
            else if (info.SparklineType == SparklineType.Line)
            {
                // The local is named columnContext, but it holds line view info here.
                var columnContext = new LineSparklineViewInfo(info);
                return new LineSparklineView(columnContext);
            }
            else
            {
                // Every type other than Column and Line ends up as a win/loss view, so an
                // out-of-range enum value also lands here.
                var winLossContext = new WinLossSparklineViewInfo(info);
                return new WinLossSparklineView(winLossContext);
            }
        }

        /// <summary>
        /// Creates the view only when none exists, so callers must clear _sparklineView first to
        /// force a rebuild.
        /// </summary>
        private void SynSparklineView()
        {
            if (this._sparklineView == null)
            {
                this._sparklineView = this.CreateSparkline(this);

                // Before the template is applied Root is null. The new view is then kept only in
                // the field, and OnAfterApplyTemplate attaches it later.
                if (_elementRoot != null)
                {
                    _elementRoot.Child = _sparklineView;
                }

                // Before the first layout pass ActualWidth and ActualHeight are 0, so an early
                // update runs with a zero size. Later changes call Update again with the laid-out
                // size.
                this._sparklineView.Update(new Size(this.ActualWidth, this.ActualHeight), 1); 
            }
        }

        private void UpdateSparkline()
        {
            // Copies the field into a local so the null check and the call use the same reference.
            var sparklineView = this._sparklineView;
            if(sparklineView != null)
            {
                sparklineView.Update(new Size(this.ActualWidth, this.ActualHeight), 1); 
            }
        }

        /// <summary>
        /// Scans Data for its extremes, counting only elements boxed as double. For example, [3.0,
        /// -1.0, 5, null] gives max 3.0 and min -1.0, because the int 5 and the null are skipped.
        /// With no doubles, the results stay at double.MinValue and double.MaxValue.
        /// </summary>
        private void GetMaxMinValues(C1Sparkline sparkline, out double max, out double min)
        {
            max = double.MinValue;
            min = double.MaxValue;

            var values = sparkline.Data;
            if (values != null)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    var value = values[i];
                    // The is test is exact, so boxed int, float or decimal entries fail it and
                    // never affect the range.
                    if (value is double)
                    {
                        double d = (double)value;
                        max = max < d ? d : max;
                        min = min > d ? d : min;
                    }
                }
            }
        }

        /// <summary>
        /// Adjust the group axis maximum and minimum values.
        /// </summary>
        internal bool AdjustGroupMaxMinValue()
        {
            // Resetting first means the group values always come from the current data. These
            // assignments also raise SparklineChanged whenever they change the stored value.
            this.GroupMaxValue = double.MinValue;
            this.GroupMinValue = double.MaxValue;

            bool hasMaxGroup = this.MaxAxisType == SparklineAxisMinMax.Group;
            bool hasMinGroup = this.MinAxisType == SparklineAxisMinMax.Group;

            bool adjusted = false;

            // When neither axis type is Group, the data is not scanned, and the group values are
            // left at their reset extremes.
            if (hasMaxGroup || hasMinGroup)
            {
                double max, min;
                GetMaxMinValues(this, out max, out min);

                // When Data holds no double, max is still double.MinValue and the test fails, so
                // GroupMaxValue keeps its reset value and adjusted stays false. With data [2.0,
                // 7.5], 7.5 is stored and adjusted becomes true.
                if (hasMaxGroup && this.GroupMaxValue < max)
                {
                    this.GroupMaxValue = max;
                    adjusted = true;
                }

                // Same rule for the minimum. With data [2.0, 7.5] and MinAxisType set to Group,
                // 2.0 replaces double.MaxValue.
                if(hasMinGroup && this.GroupMinValue > min)
                {
                    this.GroupMinValue = min;
                    adjusted = true;
                }
            }

            // True if at least one group bound was taken from the data. False when neither axis
            // uses Group or no double values were found.
            return adjusted;
        }

        /// <summary>
        /// Undoes the constructor's self-subscription, after which property changes no longer
        /// rebuild or update the view.
        /// </summary>
        private void DettachSparklineEvents()
        {
            if (this != null)
            {
                this.SparklineChanged -= sparkline_SparklineChanged;
            }
        }

        /// <summary>
        /// Receives every SparklineChanged raised by this control. The sender is this instance, so
        /// its SparklineType is compared with the type of the current view.
        /// </summary>
        private void sparkline_SparklineChanged(object sender, EventArgs e)
        {
            var sparkline = sender as C1Sparkline;

            // A rebuild is needed when no view exists yet or the chart type has changed. Any other
            // change keeps the view and only updates it.
            if(this._sparklineView == null || this._sparklineView.SparklineType != sparkline.SparklineType)
            {
                if (this._sparklineView != null) {
                    this._sparklineView = null;
                }

                // Detaches the old view from Root before SynSparklineView creates and attaches the
                // replacement.
                if (_elementRoot != null) {
                    _elementRoot.Child = null;
                }

                // Works only because _sparklineView was cleared just above, since SynSparklineView
                // does nothing when a view exists.
                this.SynSparklineView();
                return;
            }

            // The view exists and its type matches, so it redraws with the current size and
            // settings.
            this.UpdateSparkline();
        }

        /// <summary>
        /// Handles a PropertyChanged notification by name. Only changes to MinAxisType or
        /// MaxAxisType recompute the group bounds before the redraw is raised.
        /// </summary>
        private void setting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "MinAxisType" || e.PropertyName == "MaxAxisType")
            {
                // The recompute runs before OnSparklineChanged, so the view update that follows
                // sees the new group bounds.
                this.AdjustGroupMaxMinValue();
            }

            // Raised for every property name, including ones that need no recompute.
            this.OnSparklineChanged();
        }

        /// <summary>
        /// Makes sure a view exists once the template is in place. It is reached only after
        /// OnApplyTemplate found no errors.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (_sparklineView == null) { 
                SynSparklineView(); 
            }

            // Reassigns the view as Root's child even if it was created earlier while Root was
            // still null. This is how views built before the template was applied become visible.
            this._elementRoot.Child = _sparklineView;
        }

        /// <summary>
        /// Provides the behavior for the Measure pass of layout.
        /// </summary>
        /// <param name="availableSize">The available size that parent can give to the child. Indicating a constraint size is the size availableSize.</param>
        /// <returns>The size that is required by the control.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Without a view the control asks for no space, and the view is not measured.
            if (this._sparklineView == null)
            {
                return new Size();
            }

            // The view is measured against the full available size. The base result, not the
            // view's desired size, is returned.
            this._sparklineView.Measure(availableSize);
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Provides the behavior for the Arrange pass of layout.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is required by the control after it has performed layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Mirrors MeasureOverride: with no view, arranging yields an empty size.
            if (this._sparklineView == null)
            {
                return new Size();
            }

            // The view always gets the whole final area from the origin, whatever size it asked
            // for during measure.
            var rect = new Rect(0, 0, finalSize.Width, finalSize.Height);
            this._sparklineView.Arrange(rect);
            return base.ArrangeOverride(finalSize);
        }
    }
}
