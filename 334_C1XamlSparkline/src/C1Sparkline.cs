/*
 * A templated WinRT control that keeps sparkline settings and data as dependency properties and
 * turns each relevant change into one SparklineChanged event. Each property's static callback
 * passes the old value to an instance method. That method compares it with the current value and
 * raises the event. The constructor subscribes the control to its own event, so each raised event
 * either rebuilds the drawing view (when none exists or the chart type differs) or updates the
 * existing view at the current actual size. The view is a column, line or win/loss kind chosen by
 * SparklineType, and becomes the child of the "Root" Border found when the template is applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Sparkline
{
    /// <summary>
    /// Represents Sparkline on WinRT.
    /// </summary>
    [TemplatePart(Name = RootElementName, Type = typeof(Border))]
    public class C1Sparkline : Control
    {
        #region NotOk
        /// <summary>
        /// Name of the Border template part looked up in OnApplyTemplate; the template must supply
        /// an element with this name and type for the view to be hosted.
        /// </summary>
        internal const string RootElementName = "Root";
        /// <summary>
        /// Template Border whose Child is the current sparkline view; it stays null until
        /// OnApplyTemplate finds it, so the view code checks it before use.
        /// </summary>
        internal Border _elementRoot;
        #endregion NotOk

        /// <summary>
        /// Identifies the SparklineType dependency property.
        /// </summary>
        public static readonly DependencyProperty SparklineTypeProperty =
            DependencyProperty.Register("SparklineType", typeof(SparklineType), typeof(C1Sparkline), new PropertyMetadata(SparklineType.Line, OnSparklineTypePropertyChanged));

        /// <summary>
        /// Gets or sets SparklineType for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public SparklineType SparklineType
        {
            get { return (SparklineType)GetValue(SparklineTypeProperty); }
            set { SetValue(SparklineTypeProperty, value); }
        }

        /// <summary>
        /// Static callback for SparklineType, run by the property system after a new value is set;
        /// it forwards the old value so the instance method can compare it with the now-current
        /// value. Every property below repeats this pattern.
        /// </summary>
        private static void OnSparklineTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered with C1Sparkline as its owner type, so d is the control
            // whose value changed.
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineType = (SparklineType)e.OldValue;
   
            // A type change raises SparklineChanged, and the control's handler then discards the
            // view and builds one of the new kind, e.g. Line to Column.
            c1Sparkline.OnSparklineTypeChanged(sparklineType);
        }

        /// <summary>
        /// Identifies the MaxAxisType dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxAxisTypeProperty =
            DependencyProperty.Register("MaxAxisType", typeof(SparklineAxisMinMax), typeof(C1Sparkline), new PropertyMetadata(SparklineAxisMinMax.Individual, OnMaxAxisTypePropertyChanged));

        /// <summary>
        /// Gets or sets MaxAxisType for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public SparklineAxisMinMax MaxAxisType
        {
            get { return (SparklineAxisMinMax)GetValue(MaxAxisTypeProperty); }
            set { SetValue(MaxAxisTypeProperty, value); }
        }

        /// <summary>
        /// Forwards the old max axis mode; this path only raises the change event and does not
        /// recompute GroupMaxValue, which AdjustGroupMaxMinValue does separately.
        /// </summary>
        private static void OnMaxAxisTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineMaxAxisType = (SparklineAxisMinMax)e.OldValue;
   
            // After this call the view is updated in place, because the chart type is unchanged.
            c1Sparkline.OnMaxAxisTypeChanged(sparklineMaxAxisType);
        }

        /// <summary>
        /// Identifies the MinAxisType dependency property.
        /// </summary>
        public static readonly DependencyProperty MinAxisTypeProperty =
            DependencyProperty.Register("MinAxisType", typeof(SparklineAxisMinMax), typeof(C1Sparkline), new PropertyMetadata(SparklineAxisMinMax.Individual, OnMinAxisTypePropertyChanged));

        /// <summary>
        /// Gets or sets MinAxisType for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public SparklineAxisMinMax MinAxisType
        {
            get { return (SparklineAxisMinMax)GetValue(MinAxisTypeProperty); }
            set { SetValue(MinAxisTypeProperty, value); }
        }

        /// <summary>
        /// Forwards the old min axis mode; like the max case, group limits are not recomputed here.
        /// </summary>
        private static void OnMinAxisTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineMinAxisType = (SparklineAxisMinMax)e.OldValue;
   
            c1Sparkline.OnMinAxisTypeChanged(sparklineMinAxisType);
        }

        /// <summary>
        /// Identifies the LineWeight dependency property.
        /// </summary>
        public static readonly DependencyProperty LineWeightProperty =
            DependencyProperty.Register("LineWeight", typeof(double), typeof(C1Sparkline), new PropertyMetadata(1d, OnLineWeightPropertyChanged));

        /// <summary>
        /// Gets or sets LineWeight for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public double LineWeight
        {
            get { return (double)GetValue(LineWeightProperty); }
            set { SetValue(LineWeightProperty, value); }
        }

        /// <summary>
        /// Forwards the old line weight; any numeric difference, such as 1 to 2, raises the event
        /// and redraws the existing view.
        /// </summary>
        private static void OnLineWeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineLineWeight = (double)e.OldValue;
   
            c1Sparkline.OnLineWeightChanged(sparklineLineWeight);
        }

        /// <summary>
        /// Identifies the ManualMax dependency property.
        /// </summary>
        public static readonly DependencyProperty ManualMaxProperty =
            DependencyProperty.Register("ManualMax", typeof(double), typeof(C1Sparkline), new PropertyMetadata(0d, OnManualMaxPropertyChanged));

        /// <summary>
        /// Gets or sets ManualMax for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public double ManualMax
        {
            get { return (double)GetValue(ManualMaxProperty); }
            set { SetValue(ManualMaxProperty, value); }
        }

        /// <summary>
        /// Forwards the old manual maximum; OnManualMaxChanged compares it with plain double
        /// inequality.
        /// </summary>
        private static void OnManualMaxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineManualMax = (double)e.OldValue;
   
            c1Sparkline.OnManualMaxChanged(sparklineManualMax);
        }

        /// <summary>
        /// Identifies the ManualMin dependency property.
        /// </summary>
        public static readonly DependencyProperty ManualMinProperty =
            DependencyProperty.Register("ManualMin", typeof(double), typeof(C1Sparkline), new PropertyMetadata(0d, OnManualMinPropertyChanged));

        /// <summary>
        /// Gets or sets ManualMin for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public double ManualMin
        {
            get { return (double)GetValue(ManualMinProperty); }
            set { SetValue(ManualMinProperty, value); }
        }

        /// <summary>
        /// Forwards the old manual minimum, handled exactly like ManualMax.
        /// </summary>
        private static void OnManualMinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineManualMin = (double)e.OldValue;
   
            c1Sparkline.OnManualMinChanged(sparklineManualMin);
        }

        /// <summary>
        /// Identifies the RightToLeft dependency property.
        /// </summary>
        public static readonly DependencyProperty RightToLeftProperty =
            DependencyProperty.Register("RightToLeft", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnRightToLeftPropertyChanged));

        /// <summary>
        /// Gets or sets RightToLeft for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool RightToLeft
        {
            get { return (bool)GetValue(RightToLeftProperty); }
            set { SetValue(RightToLeftProperty, value); }
        }

        /// <summary>
        /// Forwards the old direction flag; a flip from false to true raises one redraw.
        /// </summary>
        private static void OnRightToLeftPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineRightToLeft = (bool)e.OldValue;
   
            c1Sparkline.OnRightToLeftChanged(sparklineRightToLeft);
        }

        /// <summary>
        /// Identifies the ShowFirst dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowFirstProperty =
            DependencyProperty.Register("ShowFirst", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnShowFirstPropertyChanged));

        /// <summary>
        /// Gets or sets ShowFirst for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool ShowFirst
        {
            get { return (bool)GetValue(ShowFirstProperty); }
            set { SetValue(ShowFirstProperty, value); }
        }

        /// <summary>
        /// Forwards the old ShowFirst flag; the first-point marker setting is read by the view on
        /// its next update.
        /// </summary>
        private static void OnShowFirstPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineShowFirst = (bool)e.OldValue;
   
            c1Sparkline.OnShowFirstChanged(sparklineShowFirst);
        }

        /// <summary>
        /// Identifies the ShowLast dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLastProperty =
            DependencyProperty.Register("ShowLast", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnShowLastPropertyChanged));

        /// <summary>
        /// Gets or sets ShowLast for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool ShowLast
        {
            get { return (bool)GetValue(ShowLastProperty); }
            set { SetValue(ShowLastProperty, value); }
        }

        /// <summary>
        /// Forwards the old ShowLast flag for the same compare-and-raise step.
        /// </summary>
        private static void OnShowLastPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineShowLast = (bool)e.OldValue;
   
            c1Sparkline.OnShowLastChanged(sparklineShowLast);
        }

        /// <summary>
        /// Identifies the ShowLow dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLowProperty =
            DependencyProperty.Register("ShowLow", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnShowLowPropertyChanged));

        /// <summary>
        /// Gets or sets ShowLow for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool ShowLow
        {
            get { return (bool)GetValue(ShowLowProperty); }
            set { SetValue(ShowLowProperty, value); }
        }

        /// <summary>
        /// Forwards the old ShowLow flag; its compare lives in OnShowLowChanged further down.
        /// </summary>
        private static void OnShowLowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineShowLow = (bool)e.OldValue;
   
            c1Sparkline.OnShowLowChanged(sparklineShowLow);
        }

        /// <summary>
        /// Identifies the ShowNegative dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowNegativeProperty =
            DependencyProperty.Register("ShowNegative", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnShowNegativePropertyChanged));

        /// <summary>
        /// Gets or sets ShowNegative for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool ShowNegative
        {
            get { return (bool)GetValue(ShowNegativeProperty); }
            set { SetValue(ShowNegativeProperty, value); }
        }

        /// <summary>
        /// Forwards the old ShowNegative flag.
        /// </summary>
        private static void OnShowNegativePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineShowNegative = (bool)e.OldValue;
   
            c1Sparkline.OnShowNegativeChanged(sparklineShowNegative);
        }

        /// <summary>
        /// Identifies the ShowHigh dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHighProperty =
            DependencyProperty.Register("ShowHigh", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnShowHighPropertyChanged));

        /// <summary>
        /// Gets or sets ShowHigh for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool ShowHigh
        {
            get { return (bool)GetValue(ShowHighProperty); }
            set { SetValue(ShowHighProperty, value); }
        }

        /// <summary>
        /// Forwards the old ShowHigh flag.
        /// </summary>
        private static void OnShowHighPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineShowHigh = (bool)e.OldValue;
   
            c1Sparkline.OnShowHighChanged(sparklineShowHigh);
        }

        /// <summary>
        /// Identifies the ShowMarkers dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMarkersProperty =
            DependencyProperty.Register("ShowMarkers", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnShowMarkersPropertyChanged));

        /// <summary>
        /// Gets or sets ShowMarkers for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool ShowMarkers
        {
            get { return (bool)GetValue(ShowMarkersProperty); }
            set { SetValue(ShowMarkersProperty, value); }
        }

        /// <summary>
        /// Forwards the old ShowMarkers flag.
        /// </summary>
        private static void OnShowMarkersPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineShowMarkers = (bool)e.OldValue;
   
            c1Sparkline.OnShowMarkersChanged(sparklineShowMarkers);
        }

        /// <summary>
        /// Identifies the AxisColor dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisColorProperty =
            DependencyProperty.Register("AxisColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Colors.Black, OnAxisColorPropertyChanged));

        /// <summary>
        /// Gets or sets AxisColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color AxisColor
        {
            get { return (Color)GetValue(AxisColorProperty); }
            set { SetValue(AxisColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old axis color; colors are compared as Color structs, so a change in any
        /// one channel counts as a change.
        /// </summary>
        private static void OnAxisColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineAxisColor = (Color)e.OldValue;
   
            c1Sparkline.OnAxisColorChanged(sparklineAxisColor);
        }

        /// <summary>
        /// Identifies the HighMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty HighMarkerColorProperty =
            DependencyProperty.Register("HighMarkerColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Colors.Red, OnHighMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets HighMarkerColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color HighMarkerColor
        {
            get { return (Color)GetValue(HighMarkerColorProperty); }
            set { SetValue(HighMarkerColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old high marker color.
        /// </summary>
        private static void OnHighMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineHighMarkerColor = (Color)e.OldValue;
   
            c1Sparkline.OnHighMarkerColorChanged(sparklineHighMarkerColor);
        }

        /// <summary>
        /// Identifies the MarkersColor dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkersColorProperty =
            DependencyProperty.Register("MarkersColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Colors.Brown, OnMarkersColorPropertyChanged));

        /// <summary>
        /// Gets or sets MarkersColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color MarkersColor
        {
            get { return (Color)GetValue(MarkersColorProperty); }
            set { SetValue(MarkersColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old general marker color.
        /// </summary>
        private static void OnMarkersColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineMarkersColor = (Color)e.OldValue;
   
            c1Sparkline.OnMarkersColorChanged(sparklineMarkersColor);
        }

        /// <summary>
        /// Identifies the SeriesColor dependency property.
        /// </summary>
        public static readonly DependencyProperty SeriesColorProperty =
            DependencyProperty.Register("SeriesColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Color.FromArgb(255, 36, 64, 98), OnSeriesColorPropertyChanged));

        /// <summary>
        /// Gets or sets SeriesColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color SeriesColor
        {
            get { return (Color)GetValue(SeriesColorProperty); }
            set { SetValue(SeriesColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old series color; a change redraws without rebuilding the view.
        /// </summary>
        private static void OnSeriesColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineSeriesColor = (Color)e.OldValue;
   
            c1Sparkline.OnSeriesColorChanged(sparklineSeriesColor);
        }

        /// <summary>
        /// Identifies the LowMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty LowMarkerColorProperty =
            DependencyProperty.Register("LowMarkerColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Colors.Blue, OnLowMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets LowMarkerColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color LowMarkerColor
        {
            get { return (Color)GetValue(LowMarkerColorProperty); }
            set { SetValue(LowMarkerColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old low marker color, but the target method raises the event without
        /// comparing old and new values.
        /// </summary>
        private static void OnLowMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineLowMarkerColor = (Color)e.OldValue;
   
            c1Sparkline.OnLowMarkerColorChanged(sparklineLowMarkerColor);
        }

        /// <summary>
        /// Identifies the FirstMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstMarkerColorProperty =
            DependencyProperty.Register("FirstMarkerColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Colors.Brown, OnFirstMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets FirstMarkerColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color FirstMarkerColor
        {
            get { return (Color)GetValue(FirstMarkerColorProperty); }
            set { SetValue(FirstMarkerColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old first marker color.
        /// </summary>
        private static void OnFirstMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineFirstMarkerColor = (Color)e.OldValue;
   
            c1Sparkline.OnFirstMarkerColorChanged(sparklineFirstMarkerColor);
        }

        /// <summary>
        /// Identifies the LastMarkerColor dependency property.
        /// </summary>
        public static readonly DependencyProperty LastMarkerColorProperty =
            DependencyProperty.Register("LastMarkerColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Colors.Green, OnLastMarkerColorPropertyChanged));

        /// <summary>
        /// Gets or sets LastMarkerColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color LastMarkerColor
        {
            get { return (Color)GetValue(LastMarkerColorProperty); }
            set { SetValue(LastMarkerColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old last marker color.
        /// </summary>
        private static void OnLastMarkerColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineLastMarkerColor = (Color)e.OldValue;
   
            c1Sparkline.OnLastMarkerColorChanged(sparklineLastMarkerColor);
        }

        /// <summary>
        /// Identifies the NegativeColor dependency property.
        /// </summary>
        public static readonly DependencyProperty NegativeColorProperty =
            DependencyProperty.Register("NegativeColor", typeof(Color), typeof(C1Sparkline), new PropertyMetadata(Colors.Red, OnNegativeColorPropertyChanged));

        /// <summary>
        /// Gets or sets NegativeColor for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public Color NegativeColor
        {
            get { return (Color)GetValue(NegativeColorProperty); }
            set { SetValue(NegativeColorProperty, value); }
        }

        /// <summary>
        /// Forwards the old negative color.
        /// </summary>
        private static void OnNegativeColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineNegativeColor = (Color)e.OldValue;
   
            c1Sparkline.OnNegativeColorChanged(sparklineNegativeColor);
        }

        /// <summary>
        /// Identifies the DisplayXAxis dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayXAxisProperty =
            DependencyProperty.Register("DisplayXAxis", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(false, OnDisplayXAxisPropertyChanged));

        /// <summary>
        /// Gets or sets DisplayXAxis for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool DisplayXAxis
        {
            get { return (bool)GetValue(DisplayXAxisProperty); }
            set { SetValue(DisplayXAxisProperty, value); }
        }

        /// <summary>
        /// Forwards the old DisplayXAxis flag.
        /// </summary>
        private static void OnDisplayXAxisPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineDisplayXAxis = (bool)e.OldValue;
   
            c1Sparkline.OnDisplayXAxisChanged(sparklineDisplayXAxis);
        }

        /// <summary>
        /// Identifies the DisplayEmptyCellsAs dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayEmptyCellsAsProperty =
            DependencyProperty.Register("DisplayEmptyCellsAs", typeof(EmptyValueStyle), typeof(C1Sparkline), new PropertyMetadata(EmptyValueStyle.Gaps, OnDisplayEmptyCellsAsPropertyChanged));

        /// <summary>
        /// Gets or sets DisplayEmptyCellsAs for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public EmptyValueStyle DisplayEmptyCellsAs
        {
            get { return (EmptyValueStyle)GetValue(DisplayEmptyCellsAsProperty); }
            set { SetValue(DisplayEmptyCellsAsProperty, value); }
        }

        /// <summary>
        /// Forwards the old empty-cell style; the default registered above is Gaps.
        /// </summary>
        private static void OnDisplayEmptyCellsAsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineDisplayEmptyCellsAs = (EmptyValueStyle)e.OldValue;
   
            c1Sparkline.OnDisplayEmptyCellsAsChanged(sparklineDisplayEmptyCellsAs);
        }

        /// <summary>
        /// Identifies the DisplayHidden dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayHiddenProperty =
            DependencyProperty.Register("DisplayHidden", typeof(bool), typeof(C1Sparkline), new PropertyMetadata(true, OnDisplayHiddenPropertyChanged));

        /// <summary>
        /// Gets or sets DisplayHidden for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public bool DisplayHidden
        {
            get { return (bool)GetValue(DisplayHiddenProperty); }
            set { SetValue(DisplayHiddenProperty, value); }
        }

        /// <summary>
        /// Forwards the old DisplayHidden flag, whose registered default is true unlike the other
        /// flags.
        /// </summary>
        private static void OnDisplayHiddenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineDisplayHidden = (bool)e.OldValue;
   
            c1Sparkline.OnDisplayHiddenChanged(sparklineDisplayHidden);
        }

        /// <summary>
        /// Identifies the Data dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(IList), typeof(C1Sparkline), new PropertyMetadata(null, OnDataPropertyChanged));

        /// <summary>
        /// Gets or sets Data for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public IList Data
        {
            get { return (IList)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Forwards the old list reference; OnDataChanged compares references, so only assigning a
        /// different list object redraws, and items added to the current list in place raise
        /// nothing.
        /// </summary>
        private static void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineData = (IList)e.OldValue;
   
            c1Sparkline.OnDataChanged(sparklineData);
        }

        /// <summary>
        /// Identifies the DateAxisData dependency property.
        /// </summary>
        public static readonly DependencyProperty DateAxisDataProperty =
            DependencyProperty.Register("DateAxisData", typeof(IList), typeof(C1Sparkline), new PropertyMetadata(null, OnDateAxisDataPropertyChanged));

        /// <summary>
        /// Gets or sets DateAxisData for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        public IList DateAxisData
        {
            get { return (IList)GetValue(DateAxisDataProperty); }
            set { SetValue(DateAxisDataProperty, value); }
        }

        /// <summary>
        /// Forwards the old date list; setting or clearing it also changes DisplayDateAxis, which
        /// is true whenever this list is non-null.
        /// </summary>
        private static void OnDateAxisDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineDateAxisData = (IList)e.OldValue;
   
            c1Sparkline.OnDateAxisDataChanged(sparklineDateAxisData);
        }

        /// <summary>
        /// Identifies the GroupMaxValue dependency property.
        /// </summary>
        internal static readonly DependencyProperty GroupMaxValueProperty =
            DependencyProperty.Register("GroupMaxValue", typeof(double), typeof(C1Sparkline), new PropertyMetadata(0d, OnGroupMaxValuePropertyChanged));

        /// <summary>
        /// Gets or sets GroupMaxValue for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        internal double GroupMaxValue
        {
            get { return (double)GetValue(GroupMaxValueProperty); }
            set { SetValue(GroupMaxValueProperty, value); }
        }

        /// <summary>
        /// Internal limit written by AdjustGroupMaxMinValue; every write that changes the value
        /// raises SparklineChanged just like a public setting.
        /// </summary>
        private static void OnGroupMaxValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineGroupMaxValue = (double)e.OldValue;
   
            c1Sparkline.OnGroupMaxValueChanged(sparklineGroupMaxValue);
        }

        /// <summary>
        /// Identifies the GroupMinValue dependency property.
        /// </summary>
        internal static readonly DependencyProperty GroupMinValueProperty =
            DependencyProperty.Register("GroupMinValue", typeof(double), typeof(C1Sparkline), new PropertyMetadata(0d, OnGroupMinValuePropertyChanged));

        /// <summary>
        /// Gets or sets GroupMinValue for <see cref="C1.Xaml.Sparkline.C1Sparkline"/>.
        /// </summary>
        internal double GroupMinValue
        {
            get { return (double)GetValue(GroupMinValueProperty); }
            set { SetValue(GroupMinValueProperty, value); }
        }

        /// <summary>
        /// Internal limit written by AdjustGroupMaxMinValue, mirroring GroupMaxValue.
        /// </summary>
        private static void OnGroupMinValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Sparkline = d as C1Sparkline;
   
            var sparklineGroupMinValue = (double)e.OldValue;
   
            c1Sparkline.OnGroupMinValueChanged(sparklineGroupMinValue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Sparkline"/> class.
        /// </summary>
        public C1Sparkline()
        {
            // Selects the default style for this type so that the template holding the Root part
            // can be applied.
            DefaultStyleKey = typeof(C1Sparkline);
            // Subscribes the control to its own change event and assigns an empty Data list; that
            // assignment already raises the event and builds the first view before any template
            // exists.
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Collects messages from the template-part checks; a non-empty value after the lookup
            // means the template cannot be used.
            string errors = string.Empty;  
            base.OnApplyTemplate();

            // The part is marked required, so a missing or wrongly typed Root is reported through
            // errors.
            _elementRoot = this.GetTemplateChild<Border>(RootElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                // With no template at all the method returns quietly and the control has no hosted
                // view.
                if (Template == null)
                {
                    return;
                }

                // Outside design mode a bad template throws with the collected details; in design
                // mode the method only returns.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Sparkline.\nDetails: {0}", errors));
                }

                return;
            }
             // Reached only when the part checks produced no errors; hosts the view in Root.
             OnAfterApplyTemplate();
        }

        /// <summary>
        /// Looks up a named template child, lets ApplyTemplateHelper append a message to errors
        /// when it fails the type or required check, and returns the child as T, or null when
        /// absent or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Same check for an entry in root's Resources dictionary keyed by resourceName; returns
        /// null when the entry is missing or is not a T.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[(object)resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }


        /// <summary>
        /// Storyboard-typed shortcut over the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return C1Sparkline.GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Each change method follows this shape: raise SparklineChanged only when the current
        /// value differs from the old one, so a notification with an equal value causes no redraw.
        /// </summary>
        private void OnSparklineTypeChanged(SparklineType oldValue)
        {
            if (SparklineType != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only on a real mode change, e.g. Individual to Group.
        /// </summary>
        private void OnMaxAxisTypeChanged(SparklineAxisMinMax oldValue)
        {
            if (MaxAxisType != oldValue)
            {
                OnSparklineChanged();
            }
        }

        private void OnMinAxisTypeChanged(SparklineAxisMinMax oldValue)
        {
            if (MinAxisType != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Double inequality: 1 and 1.0 are equal and raise nothing, while 1 and 1.5 raise.
        /// </summary>
        private void OnLineWeightChanged(double oldValue)
        {
            if (LineWeight != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Manual maximum compared as a double; equal values skip the event.
        /// </summary>
        private void OnManualMaxChanged(double oldValue)
        {
            if (ManualMax != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// IList is compared by reference, so a new list with identical contents still counts as a
        /// change, and setting the same list again does not.
        /// </summary>
        private void OnDateAxisDataChanged(IList oldValue)
        {
            if (DateAxisData != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the direction flag actually flips.
        /// </summary>
        private void OnRightToLeftChanged(bool oldValue)
        {
            if (RightToLeft != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Manual minimum compared as a double; equal values skip the event.
        /// </summary>
        private void OnManualMinChanged(double oldValue)
        {
            if (ManualMin != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Boolean flags raise only when flipped.
        /// </summary>
        private void OnShowFirstChanged(bool oldValue)
        {
            if (ShowFirst != oldValue)
            {
                OnSparklineChanged();
            }
        }
   
        /// <summary>
        /// Same flip check for the last-point marker flag.
        /// </summary>
        private void OnShowLastChanged(bool oldValue)
        {
            if (ShowLast != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Same flip check for the negative-point flag.
        /// </summary>
        private void OnShowNegativeChanged(bool oldValue)
        {
            if (ShowNegative != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Same flip check for the high-point flag.
        /// </summary>
        private void OnShowHighChanged(bool oldValue)
        {
            if (ShowHigh != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Same flip check for the all-markers flag.
        /// </summary>
        private void OnShowMarkersChanged(bool oldValue)
        {
            if (ShowMarkers != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Color structs compare all four channels; a change in alpha alone still raises.
        /// </summary>
        private void OnAxisColorChanged(Color oldValue)
        {
            if (AxisColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the high marker color differs.
        /// </summary>
        private void OnHighMarkerColorChanged(Color oldValue)
        {
            if (HighMarkerColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the general marker color differs.
        /// </summary>
        private void OnMarkersColorChanged(Color oldValue)
        {
            if (MarkersColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the series color differs.
        /// </summary>
        private void OnSeriesColorChanged(Color oldValue)
        {
            if (SeriesColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the first marker color differs.
        /// </summary>
        private void OnFirstMarkerColorChanged(Color oldValue)
        {
            if (FirstMarkerColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the last marker color differs.
        /// </summary>
        private void OnLastMarkerColorChanged(Color oldValue)
        {
            if (LastMarkerColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the negative color differs.
        /// </summary>
        private void OnNegativeColorChanged(Color oldValue)
        {
            if (NegativeColor != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Reference comparison on the data list, as for DateAxisData.
        /// </summary>
        private void OnDataChanged(IList oldValue)
        {
            if (Data != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Enum comparison; raises only when the empty-cell style changes.
        /// </summary>
        private void OnDisplayEmptyCellsAsChanged(EmptyValueStyle oldValue)
        {
            if (DisplayEmptyCellsAs != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the x-axis flag flips.
        /// </summary>
        private void OnDisplayXAxisChanged(bool oldValue)
        {
            if (DisplayXAxis != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the C1Sparkline has a date axis.
        /// </summary>
        /// <value>
        /// A value indicating whether the C1Sparkline has a date axis, otherwise false.
        /// </value>
        public bool DisplayDateAxis { get { return DateAxisData != null; } }

        /// <summary>
        /// Reached on every GroupMaxValue write, including the sentinel reset at the start of
        /// AdjustGroupMaxMinValue.
        /// </summary>
        private void OnGroupMaxValueChanged(double oldValue)
        {
            if (GroupMaxValue != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Reached on every GroupMinValue write, including the sentinel reset.
        /// </summary>
        private void OnGroupMinValueChanged(double oldValue)
        {
            if (GroupMinValue != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises only when the low-point flag flips.
        /// </summary>
        private void OnShowLowChanged(bool oldValue)
        {
            if (ShowLow != oldValue)
            {
                OnSparklineChanged();
            }
        }
   
        /// <summary>
        /// Raises only when DisplayHidden flips.
        /// </summary>
        private void OnDisplayHiddenChanged(bool oldValue)
        {
            if (DisplayHidden != oldValue)
            {
                OnSparklineChanged();
            }
        }

        /// <summary>
        /// Raises on every callback for the low marker color, with no equality test.
        /// </summary>
        private void OnLowMarkerColorChanged(Color oldValue)
        {
            OnSparklineChanged();
        }

        /// <summary>
        /// Occurs when C1Sparkline is changed.
        /// </summary>
        public event EventHandler SparklineChanged;

        /// <summary>
        /// Invokes every subscriber, including the control's own sparkline_SparklineChanged
        /// attached in the constructor; with no subscribers nothing happens.
        /// </summary>
        internal void OnSparklineChanged()
        {
            if (SparklineChanged != null)
            {
                SparklineChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reacts to a PropertyChanged notification: a MinAxisType or MaxAxisType name first
        /// recomputes the group limits, which may raise SparklineChanged on its own, and then the
        /// event is raised once more for any name.
        /// </summary>
        private void setting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MinAxisType" ||
                e.PropertyName == "MaxAxisType")
                AdjustGroupMaxMinValue();
            OnSparklineChanged();
        }

        #region Clone
        /// <summary>
        /// Produces a new control that shares this one's Data list reference; every other property,
        /// including SparklineType, keeps its registered default.
        /// </summary>
        internal C1Sparkline Clone()
        {
            var c1Sparkline = new C1Sparkline();
            // When Data is null the clone keeps the empty list its own constructor assigned, and
            // it has already built a view from it.
            if (this.Data != null)
            {
                c1Sparkline.Data = this.Data;
            }

            return c1Sparkline;
        }
        #endregion

        #region Synthesis like jquery does

        /// <summary>
        /// Wires the self-rebuild handler and gives Data a starting list; it runs from the
        /// constructor.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Subscribing first matters: the Data assignment below raises SparklineChanged, and
            // without this handler already attached the first view would not be built.
            SparklineChanged += sparkline_SparklineChanged;

            // At construction Data still holds its registered default of null, so a fresh empty
            // List<object> is set, which GetMaxMinValues then reads as having no values.
            if (Data == null)
            {
                Data = new List<object>();
            }
        }

        /// <summary>
        /// Maps the chart type to a view: Column and Line each get their own view and info built
        /// from this control, and any other value falls back to the win/loss view.
        /// </summary>
        private BaseSparklineView CreateSparkline(C1Sparkline info)
        {
            if (info.SparklineType == SparklineType.Column)
            {
                return new ColumnSparklineView(new ColumnSparklineViewInfo(info));
            }
            if (info.SparklineType == SparklineType.Line)
            {
                return new LineSparklineView(new LineSparklineViewInfo(info));
            }
            return new WinLossSparklineView(new WinLossSparklineViewInfo(info));
        }

        /// <summary>
        /// Builds a view only when none exists; an existing view is never replaced here, so a
        /// caller that needs a new kind must first null _sparklineView, as
        /// sparkline_SparklineChanged does.
        /// </summary>
        private void SynSparklineView()
        {
            if (_sparklineView == null)
            {
                _sparklineView = CreateSparkline(this);

                // Before the template is applied there is no Root yet; OnAfterApplyTemplate
                // attaches the view later.
                if (_elementRoot != null)
                {
                    _elementRoot.Child = _sparklineView;
                }
                // ActualWidth and ActualHeight are 0 before the first layout pass, so a view built
                // from the constructor is first updated at a zero size.
                _sparklineView.Update(new Size(ActualWidth, ActualHeight), 1);
            }
        }

        /// <summary>
        /// Redraws the existing view at the current actual size; does nothing while no view has
        /// been built.
        /// </summary>
        private void UpdateSparkline()
        {
            var sparklineView = _sparklineView;
            if (sparklineView != null)
            {
                sparklineView.Update(new Size(ActualWidth, ActualHeight), 1);
            }
        }

        /// <summary>
        /// The current drawing view, set by SynSparklineView, dropped on a type change, and read by
        /// measure and arrange.
        /// </summary>
        internal BaseSparklineView _sparklineView;

        /// <summary>
        /// Scans Data for items that are boxed doubles; other item types such as int or string are
        /// skipped. Example: {3.0, "x", -2.0, 5} gives max 3 and min -2, since the int 5 is
        /// ignored. With null Data or no doubles, max stays Double.MinValue and min stays
        /// Double.MaxValue.
        /// </summary>
        private void GetMaxMinValues(C1Sparkline sparkline, out double max, out double min)
        {
            max = Double.MinValue;
            min = Double.MaxValue;
            var data = sparkline.Data;
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    var value = data[i];
                    if (value is double)
                    {
                        var tempValue = (double)value;
                        max = max < tempValue ? tempValue : max;
                        min = min > tempValue ? tempValue : min;
                    }
                }
            }
        }

        /// <summary>
        /// Resets both group limits, then, for each axis whose mode is Group, copies the data's
        /// extreme into the matching limit, and returns true when at least one limit came from
        /// data. Each write goes through a dependency property, so one call can raise
        /// SparklineChanged up to four times.
        /// </summary>
        internal bool AdjustGroupMaxMinValue()
        {
            // The reset comes first so an earlier larger max or smaller min cannot survive;
            // against these values any real double passes the tests below.
            GroupMaxValue = Double.MinValue;
            GroupMinValue = Double.MaxValue;
            // An axis in any other mode leaves its group limit at the reset value.
            var checkMaxAxis = (MaxAxisType == SparklineAxisMinMax.Group);
            var checkMinAxis = (MinAxisType == SparklineAxisMinMax.Group);
            var changed = false;
            if (checkMaxAxis || checkMinAxis)
            {
                var max = Double.MinValue;
                var min = Double.MaxValue;
                GetMaxMinValues(this, out max, out min);

                // Example: data {3.0, -2.0} with MaxAxisType Group sets GroupMaxValue to 3; with
                // no doubles, max equals Double.MinValue, the test fails and changed stays false.
                if (checkMaxAxis && GroupMaxValue < max)
                {
                    GroupMaxValue = max;
                    changed = true;
                }
                // Mirror case: data {3.0, -2.0} with MinAxisType Group sets GroupMinValue to -2.
                if (checkMinAxis && GroupMinValue > min)
                {
                    GroupMinValue = min;
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Removes the self-subscription made in SetCustomDefaultValues; afterwards changes still
        /// raise SparklineChanged for outside subscribers but no longer rebuild or update the view.
        /// </summary>
        private void DettachSparklineEvents()
        {
            if (this != null)
            {
                SparklineChanged -= sparkline_SparklineChanged;
            }
        }

        /// <summary>
        /// The control's own reaction to each SparklineChanged: rebuild when no view exists or when
        /// the sender's SparklineType differs from the view's, otherwise update the existing view
        /// in place.
        /// </summary>
        private void sparkline_SparklineChanged(object sender, EventArgs e)
        {
   
            // OnSparklineChanged passes this as sender, so sparkline is this control.
            var sparkline = sender as C1Sparkline;
            if ((_sparklineView == null) || (_sparklineView.SparklineType != sparkline.SparklineType))
            {
                if (_sparklineView != null)
                {
                    // Clearing the field is what lets SynSparklineView create a view of the new
                    // kind.
                    _sparklineView = null;
                }

                // The old view is detached from Root before the new one is built and attached.
                if (_elementRoot != null)
                {
                    _elementRoot.Child = null;
                }
                SynSparklineView();
            }
            else
            {
                // Same type, e.g. a color or data change: the view is kept and redrawn at the
                // current size.
                UpdateSparkline();
            }
        }
        #endregion Synthesis like jquery does

        #region Aplly chages view
        /// <summary>
        /// Runs after the part checks found no errors; makes sure a view exists and sets it as
        /// Root's child.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (_sparklineView == null)
            {
                SynSparklineView();
            }
            // Also covers a view built in the constructor while _elementRoot was still null, which
            // SynSparklineView could not attach then.
            _elementRoot.Child = _sparklineView;
        }
        #endregion
        #region Mesaure
        /// <summary>
        /// Computes the preferred size that the chart can use.
        /// </summary>
        /// <param name="availableSize">
        /// The available size.
        /// </param>
        /// <returns>
        /// Size that corresponds to the measured size.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Without a view the control requests a zero size.
            if (this._sparklineView == null)
            {
                return new Size();
            }

            // The view is measured against the offered size before the base Control measures the
            // template content and supplies the result.
            this._sparklineView.Measure(availableSize);
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Positions the child element and determines a size for the control.
        /// </summary>
        /// <param name="finalSize">The final area that the control should use to display itself.</param>
        /// <returns>The size of the control.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Without a view nothing is arranged and a zero size is reported.
            if (this._sparklineView == null)
            {
                return new Size();
            }
            // The view spans the whole final area from the origin, e.g. a 120 by 30 final size
            // gives Rect(0, 0, 120, 30).
            var r = new Rect(0, 0, finalSize.Width, finalSize.Height);

            // The view is arranged first; the base Control then arranges the template and returns
            // the final size.
            this._sparklineView.Arrange(r);
            return base.ArrangeOverride(finalSize);
        }
        #endregion
    }
}
