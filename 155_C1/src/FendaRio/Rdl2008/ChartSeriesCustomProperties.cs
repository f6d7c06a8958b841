/*
 * Holds the custom chart settings for one report series and writes them onto a charting Series.
 * The outer class owns one field per setting, and null means the report left it unset. Each nested
 * Props class is a view over those same fields for one series type and subtype, and its getters
 * fall back to that view's own static defaults. GetProps picks a view from the type and subtype,
 * and SetSeriesProps runs that view's override chain, where each level calls its base before
 * passing its own fields to the inherited Set helpers. SetHost supplies the script host, and
 * AssignFrom copies all setting fields from another instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;
using System.Windows.Forms.DataVisualization.Charting;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Series data point properties
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartSeriesCustomProperties : ChartCustomProperties, IScriptHostOwner
    {
        /// <summary>
        /// The setting fields from here down are shared by all the nested views. A null field means
        /// the setting was never given, and each view's getter then substitutes its own default.
        /// Each field is also named by string in s_Props and copied one by one in AssignFrom, so
        /// adding or renaming a field means updating both places. This one is exposed by
        /// PieProps.ThreeDLabelLineSize, which reads 100 while it is unset, and by the internal
        /// ThreeDLabelLineSize property, which returns it with no default.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _3DLabelLineSize;
        /// <summary>
        /// Read and written by ColumnBarPropsBase and by RangeColumnProps, which RangeBarProps
        /// inherits. Both default to ChartSeriesDrawingStyle.Default, so the column, bar, range
        /// column and range bar views all report the same value whether or not it is set.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartSeriesDrawingStyle> _drawingStyle;
        /// <summary>
        /// Shared by ColumnProps, BarProps, RangeColumnProps (and so RangeBarProps),
        /// RangeErrorBarProps and RangeBoxPlotProps, each of which defaults it to TriState.Auto. A
        /// value assigned through any one of these views is what all the others return and write.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<TriState> _drawSideBySide;
        /// <summary>
        /// One field behind several EmptyPointValue properties that have different defaults. While
        /// it is null, the Area, Column, Bar, Line and plain Range views report Average, whereas
        /// RangeColumn, RangeBar, Scatter, ScatterBubble, Polar and Radar report Zero. Once any
        /// view assigns it, every view returns that same stored value, so the per-view defaults
        /// only matter while it stays unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartSeriesEmptyPointValue> _emptyPointValue;
        /// <summary>
        /// Reached only through ColumnProps.HistogramSegmentIntervalNumber, which returns 20 while
        /// this is null.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _histogramSegmentIntervalNumber;
        /// <summary>
        /// Reached only through ColumnProps.HistogramSegmentIntervalWidth, which reads as zero
        /// while this is unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _histogramSegmentIntervalWidth;
        /// <summary>
        /// Reached only through ColumnProps.HistogramShowPercentOnSecondaryYAxis, which reads true
        /// while this is unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _histogramShowPercentOnSecondaryYAxis;
        /// <summary>
        /// The one LabelStyle for the Area, Line, Column, Range, Scatter and polar/radar views. All
        /// of them default it to ChartDataLabelPosition.Auto, so unlike EmptyPointValue the unset
        /// reading does not depend on which view is asked. Funnel and pyramid label styles are kept
        /// in their own fields and are not affected by this one.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartDataLabelPosition> _labelStyle;
        /// <summary>
        /// This field and the next three width fields serve both ColumnBarPropsBase and
        /// RangePropsBase. Both use the same defaults: zero for the three pixel widths and 0.8 for
        /// PointWidth. A width set for a column series is therefore also what a range column, stock
        /// or box plot view reads and writes.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _maxPixelPointWidth;
        /// <summary>
        /// The shared minimum pixel width; it reads as zero in the column/bar views and in the
        /// range views while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _minPixelPointWidth;
        /// <summary>
        /// The shared fixed pixel width; it reads as zero while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _pixelPointWidth;
        /// <summary>
        /// Stored as a float, unlike the three integer pixel widths, and written with SetFloat. It
        /// reads as 0.8 in both ColumnBarPropsBase and RangePropsBase while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlFloat _pointWidth;
        /// <summary>
        /// Reached only through ColumnProps.ShowColumnAs, which defaults to
        /// ChartSeriesColumnStyle.Normal.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartSeriesColumnStyle> _showColumnAs;


        /// <summary>
        /// Read by PolarRadarPropsBase, where an unset value reads as ChartAreaDrawingStyle.Circle.
        /// It is written under the AreaDrawingStyle key for both polar and radar series.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartAreaDrawingStyle> _areaDrawingStyle;

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlFloat _arrowSize;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartArrowsType> _arrowsType;

        /// <summary>
        /// Shared by BarPropsBase and RangeBarProps. While it is unset, BarProps reads Outside,
        /// BarStackedProps and BarPercentStackedProps read Center through GetDefBarLabelStyle, and
        /// RangeBarProps reads its own Center default.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartBarLabelStyle> _barLabelStyle;

        /// <summary>
        /// This field and the next five box-plot fields are reached only through RangeBoxPlotProps.
        /// Its getters fall back to 25 for this percentile, an empty string for the series name,
        /// true for the three Show flags and 10 for the whisker percentile.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _boxPlotPercentile;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlString _boxPlotSeries;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _boxPlotShowAverage;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _boxPlotShowMedian;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _boxPlotShowUnusualValues;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _boxPlotWhiskerPercentile;

        /// <summary>
        /// The five bubble fields are reached only through ScatterBubbleProps. While unset, MaxSize
        /// and ScaleMax read 15, MinSize and ScaleMin read 3, and UseSizeForLabel reads false.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _bubbleMaxSize;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _bubbleMinSize;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _bubbleScaleMax;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _bubbleScaleMin;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _bubbleUseSizeForLabel;

        /// <summary>
        /// Written for both funnel and pyramid series by FunnelPyramidPropsBase, so the two shapes
        /// share a single callout colour setting. It reads as the predefined empty colour while
        /// unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlColor _calloutLineColor;

        /// <summary>
        /// Governs the rest of the collected-slice group. PieProps.SetSeriesProps evaluates this
        /// field first and writes the other collected fields only when the result is
        /// ChartCollectedStyle.SingleSlice. While unset it reads as None, so by default none of the
        /// collected keys are written.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartCollectedStyle> _collectedStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlColor _collectedColor;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlString _collectedLabel;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlString _collectedLegendText;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _collectedSliceExploded;
        /// <summary>
        /// Reads as 5 while unset, and _collectedThresholdUsePercent below reads as true. Both are
        /// written only in the SingleSlice case. This is the one collected value whose defaulted
        /// property, not the raw field, is passed to its Set helper.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlFloat _collectedThreshold;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _collectedThresholdUsePercent;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlString _collectedToolTip;
        /// <summary>
        /// This flag and the next are not written to the series under keys of their own. PieProps
        /// evaluates them to booleans to choose whether CollectedLabel and CollectedLegendText
        /// receive their text or an empty string.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _collectedChartShowLabels;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _collectedChartShowLegend;

        /// <summary>
        /// The fields from here to _pieStartAngle are written for every pie and doughnut series,
        /// whatever the collected style. Unset, the two label line sizes read 1, the minimum
        /// relative pie size reads 30 and the start angle reads 0.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _labelsHorizontalLineSize;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _labelsRadialLineSize;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _minimumRelativePieSize;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartPieDrawingStyle> _pieDrawingStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartPieLabelStyle> _pieLabelStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlColor _pieLineColor;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _pieStartAngle;

        /// <summary>
        /// Written only for doughnut series, by DoughnutProps after all the pie settings. It reads
        /// as 60 while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _doughnutRadius;

        /// <summary>
        /// Written by ThreeDPropsBase together with _pixelPointGapDepth for every area, column,
        /// bar, line and scatter series. Both read as zero while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _pixelPointDepth; // for 3d
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _pixelPointGapDepth;
        /// <summary>
        /// Shared by AreaSmoothProps, LineSmoothProps and RangeSmoothProps, all of which default it
        /// to 0.5. Smooth area, smooth line and smooth range series therefore read and write one
        /// tension value.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlFloat _lineTension;
        /// <summary>
        /// Shared by ColumnStackedProps and BarStackedProps and so also by their percent-stacked
        /// subclasses. It reads as an empty string while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlString _stackedGroupName;
        /// <summary>
        /// Written by AreaProps (and so AreaSmoothProps) and by LineProps together with its smooth
        /// and stepped subclasses. It reads as false while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlBool _showMarkerLines;

        /// <summary>
        /// The funnel settings have fields of their own, separate from the pyramid ones even where
        /// the enum type is the same. Changing a funnel's label style or 3D style therefore leaves
        /// a pyramid's untouched. An unset funnel 3D drawing style reads CircularBase.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramid3DDrawingStyle> _funnel3DDrawingStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _funnel3DRotationAngle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramidInsideLabelAlignment> _funnelInsideLabelAlignment;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramidLabelStyle> _funnelLabelStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _funnelMinPointHeight;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _funnelNeckHeight;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _funnelNeckWidth;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> _funnelOutsideLabelPlacement;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _funnelPointGap;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramidStyle> _funnelStyle;

        /// <summary>
        /// The pyramid counterpart of the funnel group. An unset 3D drawing style reads SquareBase
        /// instead of the funnel's CircularBase, and this group has a value type field in place of
        /// the funnel's neck and style fields.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramid3DDrawingStyle> _pyramid3DDrawingStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _pyramid3DRotationAngle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramidInsideLabelAlignment> _pyramidInsideLabelAlignment;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramidLabelStyle> _pyramidLabelStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _pyramidMinPointHeight;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> _pyramidOutsideLabelPlacement;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlInt _pyramidPointGap;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartPyramidValueType> _pyramidValueType;

        /// <summary>
        /// Shared by RangeStockProps and RangeCandlestickProps, both of which default it to Close.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartLabelValueType> _labelValueType;
        /// <summary>
        /// This field and _showOpenClose are used only by RangeStockProps, which defaults them to
        /// Line and Both.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartOpenCloseStyle> _openCloseStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartShowOpenClose> _showOpenClose;

        /// <summary>
        /// The two candlestick-only colours; both read as the predefined empty colour while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlColor _priceDownColor;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlColor _priceUpColor;

        /// <summary>
        /// The four error-bar fields are reached only through RangeErrorBarProps. Its defaults are
        /// Line, an empty series name, Both and StandardError.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartErrorBarCenterMarkerStyle> _errorBarCenterMarkerStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlString _errorBarSeries;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartErrorBarStyle> _errorBarStyle;
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartErrorBarType> _errorBarType;

        /// <summary>
        /// Written for polar and radar series by PolarRadarPropsBase; it reads as Auto while unset.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartCircularLabelsStyle> _circularLabelsStyle;

        /// <summary>
        /// Only PolarProps writes this field (default Line), and only RadarProps writes
        /// _radarDrawingStyle below (default Area).
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartPolarDrawingStyle> _polarDrawingStyle;

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private RdlEnum<ChartRadarDrawingStyle> _radarDrawingStyle;

        /// <summary>Create <see cref="ChartSeriesCustomProperties"/> initial state.</summary>
        public ChartSeriesCustomProperties()
        {
            // Each view is created once here and bound to this instance as its owner. None of the
            // nested classes declares an instance field of its own, so every view reads and writes
            // the fields above, and all views stay in step without any copying. The views are
            // assigned only here, so the public accessors never return null.
            _column = new ColumnProps(this);
            _columnStacked = new ColumnStackedProps(this);
            _columnPercentStacked = new ColumnPercentStackedProps(this);
            _line = new LineProps(this);
            _lineSmooth = new LineSmoothProps(this);
            _lineStepped = new LineSteppedProps(this);
            _pie = new PieProps(this);
            _doughnut = new DoughnutProps(this);
            _funnel = new FunnelProps(this);
            _pyramid = new PyramidProps(this);
            _bar = new BarProps(this);
            _barStacked = new BarStackedProps(this);
            _barPercentStacked = new BarPercentStackedProps(this);
            _area = new AreaProps(this);
            _areaSmooth = new AreaSmoothProps(this);
            _areaStacked = new AreaStackedProps(this);
            _areaPercentStacked = new AreaPercentStackedProps(this); 
            _range = new RangeProps(this);
            _rangeSmooth = new RangeSmoothProps(this);
            _rangeColumn = new RangeColumnProps(this);
            _rangeBar = new RangeBarProps(this);
            _rangeCandlestick = new RangeCandlestickProps(this);
            _rangeBoxPlot = new RangeBoxPlotProps(this);
            _rangeErrorBar = new RangeErrorBarProps(this);
            _rangeStock = new RangeStockProps(this);
            _scatter = new ScatterProps(this);
            _scatterBubble = new ScatterBubbleProps(this);
            _polar = new PolarProps(this);
            _radar = new RadarProps(this);
        }

        /// <summary>
        /// Returns the one static descriptor table, so every instance hands callers the same array
        /// object.
        /// </summary>
        internal override PropDesc[] GetProperties()
        {
            return s_Props;
        }
        /// <summary>
        /// Holds one descriptor per setting field, each naming its field by string on this type.
        /// Enum-valued fields also get an RdlEnum&lt;T&gt;.TypeConverter for their own enum type,
        /// while int, float, bool, string and colour fields pass only the null argument. A new
        /// setting field needs an entry here whose string matches the field name exactly. The order
        /// of the entries does not follow the order of the field declarations.
        /// </summary>
        static readonly PropDesc[] s_Props = 
            new PropDesc[]
                {
                    new PropDesc(typeof(ChartSeriesCustomProperties), "_drawingStyle", null, new RdlEnum<ChartSeriesDrawingStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_drawSideBySide", null, new RdlEnum<TriState>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_emptyPointValue", null, new RdlEnum<ChartSeriesEmptyPointValue>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_histogramSegmentIntervalNumber", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_histogramSegmentIntervalWidth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_histogramShowPercentOnSecondaryYAxis", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_labelStyle", null, new RdlEnum<ChartDataLabelPosition>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_maxPixelPointWidth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_minPixelPointWidth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pixelPointWidth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pointWidth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_showColumnAs", null, new RdlEnum<ChartSeriesColumnStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_3DLabelLineSize", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_areaDrawingStyle", null, new RdlEnum<ChartAreaDrawingStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_arrowSize", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_arrowsType", null, new RdlEnum<ChartArrowsType>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_barLabelStyle", null, new RdlEnum<ChartBarLabelStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_boxPlotPercentile", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_boxPlotSeries", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_boxPlotShowAverage", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_boxPlotShowMedian", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_boxPlotShowUnusualValues", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_boxPlotWhiskerPercentile", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_bubbleMaxSize", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_bubbleMinSize", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_bubbleScaleMax", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_bubbleScaleMin", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_bubbleUseSizeForLabel", null),



                    new PropDesc(typeof(ChartSeriesCustomProperties), "_calloutLineColor", null),



                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedStyle", null, new RdlEnum<ChartCollectedStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedColor", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedLabel", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedLegendText", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedSliceExploded", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedThreshold", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedThresholdUsePercent", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedToolTip", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedChartShowLabels", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_collectedChartShowLegend", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_labelsHorizontalLineSize", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_labelsRadialLineSize", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_minimumRelativePieSize", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pieDrawingStyle", null, new RdlEnum<ChartPieDrawingStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pieLabelStyle", null, new RdlEnum<ChartPieLabelStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pieLineColor", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pieStartAngle", null),



                    new PropDesc(typeof(ChartSeriesCustomProperties), "_doughnutRadius", null),



                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pixelPointDepth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pixelPointGapDepth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_lineTension", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_stackedGroupName", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_showMarkerLines", null),



                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnel3DDrawingStyle", null, new RdlEnum<ChartFunnelPyramid3DDrawingStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnel3DRotationAngle", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelInsideLabelAlignment", null, new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelLabelStyle", null, new RdlEnum<ChartFunnelPyramidLabelStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelMinPointHeight", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelNeckHeight", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelNeckWidth", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelOutsideLabelPlacement", null, new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelPointGap", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_funnelStyle", null, new RdlEnum<ChartFunnelPyramidStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramid3DDrawingStyle", null, new RdlEnum<ChartFunnelPyramid3DDrawingStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramid3DRotationAngle", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramidInsideLabelAlignment", null, new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramidLabelStyle", null, new RdlEnum<ChartFunnelPyramidLabelStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramidMinPointHeight", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramidOutsideLabelPlacement", null, new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramidPointGap", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_pyramidValueType", null, new RdlEnum<ChartPyramidValueType>.TypeConverter()),



                    new PropDesc(typeof(ChartSeriesCustomProperties), "_labelValueType", null, new RdlEnum<ChartLabelValueType>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_openCloseStyle", null, new RdlEnum<ChartOpenCloseStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_showOpenClose", null, new RdlEnum<ChartShowOpenClose>.TypeConverter()),



                    new PropDesc(typeof(ChartSeriesCustomProperties), "_priceDownColor", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_priceUpColor", null),


                    new PropDesc(typeof(ChartSeriesCustomProperties), "_errorBarCenterMarkerStyle", null, new RdlEnum<ChartErrorBarCenterMarkerStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_errorBarSeries", null),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_errorBarStyle", null, new RdlEnum<ChartErrorBarStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_errorBarType", null, new RdlEnum<ChartErrorBarType>.TypeConverter()),


                    new PropDesc(typeof(ChartSeriesCustomProperties), "_circularLabelsStyle", null, new RdlEnum<ChartCircularLabelsStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_polarDrawingStyle", null, new RdlEnum<ChartPolarDrawingStyle>.TypeConverter()),

                    new PropDesc(typeof(ChartSeriesCustomProperties), "_radarDrawingStyle", null, new RdlEnum<ChartRadarDrawingStyle>.TypeConverter()),
                };

        #region utility classes

        /// <summary>
        /// The common root of the per-type views. It turns the generic SetProps call into the
        /// series-specific SetSeriesProps chain. It also retypes Owner, so subclasses can reach the
        /// outer class's private setting fields, which nested classes may access, without casting.
        /// </summary>
        public abstract class PropsBase : ChartPropsBase
        {
            /// <summary>
            /// Passes the owner up to ChartPropsBase; the Owner property below casts it back to
            /// this outer type.
            /// </summary>
            internal PropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            /// <summary>
            /// Applies the inherited data-point settings first and the series-level settings
            /// second. Where both levels write the same key, the series-level value is the one
            /// written last.
            /// </summary>
            internal override void SetProps(DataPointCustomProperties ccs, IScriptContext context)
            {
                base.SetProps(ccs, context);

                // The cast requires ccs to be a Series; any other DataPointCustomProperties throws
                // InvalidCastException here before any series setting is written.
                SetSeriesProps((Series)ccs, context);
            }

            /// <summary>
            /// Writes nothing itself. Every override calls base first, so each chain of writes
            /// starts here and runs from the most general view down to the concrete one.
            /// </summary>
            internal virtual void SetSeriesProps(Series ccs, IScriptContext context)
            { }

            /// <summary>
            /// Hides the base Owner with the concrete owner type. The cast relies on the object
            /// passed to the constructor, which is typed ChartSeriesCustomProperties.
            /// </summary>
            public new ChartSeriesCustomProperties Owner
            {
                get { return (ChartSeriesCustomProperties)base.Owner; }
            }
        }

        /// <summary>
        /// Adds the two 3D depth settings shared by the area, column, bar, line and scatter views.
        /// The pie, funnel, pyramid, range and polar/radar views do not derive from this class and
        /// never write those two keys.
        /// </summary>
        public abstract class ThreeDPropsBase : PropsBase
        {
            internal ThreeDPropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            /// <summary>
            /// These static zero defaults are what the getters below return while the owner's depth
            /// fields are null. Being static, they are the same objects for every instance.
            /// </summary>
            static readonly RdlInt c_DefPixelPointDepth = RdlInt.Zero;

            static readonly RdlInt c_DefPixelPointGapDepth = RdlInt.Zero;

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The base call is PropsBase's empty method, so for every area, column, bar, line
                // and scatter series the two depth keys are the first written.
                base.SetSeriesProps(ccs, context);
                // Each Set call pairs a Series custom-property key with the owner's raw field,
                // which is null when unset, and the matching ChartSeriesCustomPropertiesHostBase
                // constant. The defaulted getters below are not what is passed here. The key
                // strings must keep their exact spelling because they name the properties on the
                // Series.
                SetInt(context, ccs, "PixelPointDepth", Owner._pixelPointDepth, ChartSeriesCustomPropertiesHostBase.c_PixelPointDepth);
                SetInt(context, ccs, "PixelPointGapDepth", Owner._pixelPointGapDepth, ChartSeriesCustomPropertiesHostBase.c_PixelPointGapDepth);
            }

            public RdlInt PixelPointDepth
            {
                get
                {
                    // Reading never stores the default, so the owner field stays null after a
                    // read, and the series write still receives null rather than the zero shown
                    // here.
                    return Owner._pixelPointDepth != null ? Owner._pixelPointDepth : c_DefPixelPointDepth;
                }
                set
                {
                    // Assigning null sends the property back to its default reading, because the
                    // getter only checks the field for null.
                    Owner._pixelPointDepth = value;
                }
            }

            public RdlInt PixelPointGapDepth
            {
                get
                {
                    // Same null check as PixelPointDepth: an unset gap depth reads as zero, and
                    // reading it does not change the field.
                    return Owner._pixelPointGapDepth != null ? Owner._pixelPointGapDepth : c_DefPixelPointGapDepth;
                }
                set
                {
                    Owner._pixelPointGapDepth = value;
                }
            }
        }

        /// <summary>
        /// Adds nothing to ThreeDPropsBase. It groups the area views so that AreaStackedProps and
        /// AreaPercentStackedProps carry only the depth settings, while AreaProps adds its own.
        /// </summary>
        public abstract class AreaPropsBase : ThreeDPropsBase
        {
            internal AreaPropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }
        }

        /// <summary>
        /// The plain area view and the base of AreaSmoothProps. After the depth settings it writes
        /// EmptyPointValue, LabelStyle and ShowMarkerLines, in that order.
        /// </summary>
        public class AreaProps : AreaPropsBase
        {
            internal AreaProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            /// <summary>
            /// Average here, while the scatter, range column and polar/radar views default the same
            /// shared field to Zero.
            /// </summary>
            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Average);

            static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

            static readonly RdlBool c_DefShowMarkerLines = RdlBool.False;

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // By the time this returns, ThreeDPropsBase has already written PixelPointDepth
                // and PixelPointGapDepth, so the area keys follow them on the series.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
                this.SetEnum(context, ccs, "LabelStyle", Owner._labelStyle, ChartSeriesCustomPropertiesHostBase.c_LabelStyle);
                // Written for plain and smooth area only. The stacked area views derive from
                // AreaPropsBase instead, so marker lines, empty points and label style are not
                // written for them.
                SetBool(context, ccs, "ShowMarkerLines", Owner._showMarkerLines, ChartSeriesCustomPropertiesHostBase.c_ShowMarkerLines);
            }

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Example: if Scatter.EmptyPointValue was assigned Zero, this getter returns
                    // Zero, not Average. The Average default applies only while no view has
                    // assigned the shared field.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                    // Writes the shared field, so this assignment also changes what the Column,
                    // Bar, Line, Range, Scatter and polar/radar views return for EmptyPointValue.
                    Owner._emptyPointValue = value;
                }
            }

            /// <summary>Sets how data values are displayed in the label. See <see cref="ChartDataLabelPosition"/>.</summary>
            public RdlEnum<ChartDataLabelPosition> LabelStyle
            {
                get
                {
                    // Auto while unset, the same default every LabelStyle view uses for this
                    // shared field.
                    return Owner._labelStyle != null ? Owner._labelStyle : c_DefLabelStyle;
                }
                set
                {
                    Owner._labelStyle = value;
                }
            }

            /// <summary>Indicates whether to display the chart with marker lines</summary>
            /// <remarks>If set to non-zero or non-empty value, the chart is to be displayed with marked lines using this value as the markers' color. Otherwise, no marker lines are to be displayed.</remarks>
            public RdlBool ShowMarkerLines
            {
                get
                {
                    // Reads false while unset. The line views read and write the same field, so a
                    // value set here also turns marker lines on for a line series that uses this
                    // instance.
                    return Owner._showMarkerLines != null ? Owner._showMarkerLines : c_DefShowMarkerLines;
                }
                set
                {
                    Owner._showMarkerLines = value;
                }
            }
        }

        /// <summary>
        /// The smooth area view: everything AreaProps writes, followed by LineTension.
        /// </summary>
        public class AreaSmoothProps : AreaProps
        {
            internal AreaSmoothProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            /// <summary>
            /// 0.5 is also the default in the smooth line and smooth range views, which read the
            /// same field.
            /// </summary>
            static readonly RdlFloat c_DefLineTension = new RdlFloat(0.5);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                base.SetSeriesProps(ccs, context);
                // Passes the raw _lineTension. The 0.5 above is what the LineTension getter
                // reports while unset, not what this call receives in that case.
                SetFloat(context, ccs, "LineTension", Owner._lineTension, ChartSeriesCustomPropertiesHostBase.c_LineTension);
            }

            public RdlFloat LineTension
            {
                get
                {
                    // Example: with the field unset, AreaSmooth.LineTension,
                    // LineSmooth.LineTension and RangeSmooth.LineTension all read 0.5. After any
                    // one of them is set to 0.2, all three read 0.2.
                    return Owner._lineTension != null ? Owner._lineTension : c_DefLineTension;
                }
                set
                {
                    Owner._lineTension = value;
                }
            }

        }

        /// <summary>
        /// Carries only the depth settings. Empty point, label style and marker lines are not
        /// written for stacked area series.
        /// </summary>
        public class AreaStackedProps : AreaPropsBase
        {
            internal AreaStackedProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }
        }

        /// <summary>
        /// Behaves the same as AreaStackedProps. It is a separate instance so that GetProps returns
        /// its own object for the Area/PercentStacked pair.
        /// </summary>
        public class AreaPercentStackedProps : AreaPropsBase
        {
            internal AreaPercentStackedProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }
        }

        /// <summary>
        /// The shared width and drawing-style settings for every column and bar view. After the
        /// depth settings it writes DrawingStyle, the maximum, minimum and fixed pixel widths, and
        /// then PointWidth.
        /// </summary>
        public abstract class ColumnBarPropsBase : ThreeDPropsBase
        {
            internal ColumnBarPropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            /// <summary>
            /// The defaults are static, so every ChartSeriesCustomProperties instance reads back
            /// the same default objects from these getters.
            /// </summary>
            static readonly RdlEnum<ChartSeriesDrawingStyle> c_DefDrawingStyle = new RdlEnum<ChartSeriesDrawingStyle>(ChartSeriesDrawingStyle.Default);

            static readonly RdlInt c_DefMaxPixelPointWidth = RdlInt.Zero;

            static readonly RdlInt c_DefMinPixelPointWidth = RdlInt.Zero;

            static readonly RdlInt c_DefPixelPointWidth = RdlInt.Zero;

            /// <summary>
            /// PointWidth falls back to 0.8, the same value RangePropsBase uses for the shared
            /// field.
            /// </summary>
            static readonly RdlFloat c_DefPointWidth = new RdlFloat(0.8d);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // Depth settings first, then these five in a fixed order. Subclasses such as
                // ColumnProps and BarPropsBase add their keys only after all of them.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "DrawingStyle", Owner._drawingStyle, ChartSeriesCustomPropertiesHostBase.c_DrawingStyle);
                SetInt(context, ccs, "MaxPixelPointWidth", Owner._maxPixelPointWidth, ChartSeriesCustomPropertiesHostBase.c_MaxPixelPointWidth);
                SetInt(context, ccs, "MinPixelPointWidth", Owner._minPixelPointWidth, ChartSeriesCustomPropertiesHostBase.c_MinPixelPointWidth);
                SetInt(context, ccs, "PixelPointWidth", Owner._pixelPointWidth, ChartSeriesCustomPropertiesHostBase.c_PixelPointWidth);
                // PointWidth goes through SetFloat and the pixel widths through SetInt, matching
                // their RdlFloat and RdlInt field types.
                SetFloat(context, ccs, "PointWidth", Owner._pointWidth, ChartSeriesCustomPropertiesHostBase.c_PointWidth);
            }


            /// <summary>How to draw chart bars or columns. See <see cref="ChartSeriesDrawingStyle"/>.</summary>
            public RdlEnum<ChartSeriesDrawingStyle> DrawingStyle
            {
                get
                {
                    // Default while unset. RangeColumnProps reads and writes the same field with
                    // the same default, so the two views cannot disagree about it.
                    return Owner._drawingStyle != null ? Owner._drawingStyle : c_DefDrawingStyle;
                }
                set
                {
                    Owner._drawingStyle = value;
                }
            }

            public RdlInt MaxPixelPointWidth
            {
                get
                {
                    // Zero while unset. The minimum and fixed pixel widths below follow the same
                    // pattern, and the range views share all three fields.
                    return Owner._maxPixelPointWidth != null ? Owner._maxPixelPointWidth : c_DefMaxPixelPointWidth;
                }
                set
                {
                    Owner._maxPixelPointWidth = value;
                }
            }

            public RdlInt MinPixelPointWidth
            {
                get
                {
                    return Owner._minPixelPointWidth != null ? Owner._minPixelPointWidth : c_DefMinPixelPointWidth;
                }
                set
                {
                    Owner._minPixelPointWidth = value;
                }
            }

            public RdlInt PixelPointWidth
            {
                get
                {
                    return Owner._pixelPointWidth != null ? Owner._pixelPointWidth : c_DefPixelPointWidth;
                }
                set
                {
                    Owner._pixelPointWidth = value;
                }
            }

            public RdlFloat PointWidth
            {
                get
                {
                    // Returns 0.8 while unset. Any value assigned here is also what
                    // RangePropsBase.PointWidth reports.
                    return Owner._pointWidth != null ? Owner._pointWidth : c_DefPointWidth;
                }
                set
                {
                    Owner._pointWidth = value;
                }
            }
        }

        /// <summary>
        /// The plain column view. On top of the column/bar settings it writes DrawSideBySide,
        /// EmptyPointValue and LabelStyle. It also exposes ShowColumnAs and the three histogram
        /// settings.
        /// </summary>
        public class ColumnProps : ColumnBarPropsBase
        {
            internal ColumnProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            /// <summary>
            /// The TriState value is converted to RdlEnum&lt;TriState&gt; implicitly here, whereas
            /// most of the other defaults are built with new.
            /// </summary>
            static readonly RdlEnum<TriState> c_DefDrawSideBySide = TriState.Auto;

            /// <summary>If set to <see langword="true" /> indicates that [draw chart bars or columns side by side.</summary>
            /// <remarks>If the Style is set to Normal or not specified, in cases where several plots are to draw at the same category value, they will be drawn side by side. Otherwise, each series at the same category value is drawn overlapped. The value of this property has no effect on the Stacked and Stacked100 styles. On those styles this property is always considered False.</remarks>
            public RdlEnum<TriState> DrawSideBySide
            {
                get
                {
                    // The field is shared, so a value set through BarProps or one of the range
                    // views is returned here too.
                    return Owner._drawSideBySide != null ? Owner._drawSideBySide : c_DefDrawSideBySide;
                }
                set
                {
                    // Stores into the field that BarProps, RangeColumnProps, RangeErrorBarProps
                    // and RangeBoxPlotProps also read and write.
                    Owner._drawSideBySide = value;
                }
            }

            /// <summary>
            /// Average, matching BarProps and AreaProps. RangeColumnProps reads Zero from the same
            /// field while it is unset.
            /// </summary>
            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Average);

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Example: with the field unset this returns Average, while
                    // RangeColumn.EmptyPointValue on the same instance returns Zero.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                   Owner._emptyPointValue = value;
                }
            }

            /// <summary>
            /// ThreeDPropsBase and ColumnBarPropsBase run first, so the depth and width keys are
            /// already on the series before these three are written.
            /// </summary>
            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "DrawSideBySide", Owner._drawSideBySide, ChartSeriesCustomPropertiesHostBase.c_DrawSideBySide);
                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
                this.SetEnum(context, ccs, "LabelStyle", Owner._labelStyle, ChartSeriesCustomPropertiesHostBase.c_LabelStyle);
            }

            static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

            /// <summary>Sets how data values are displayed in the label. See <see cref="ChartDataLabelPosition"/>.</summary>
            public RdlEnum<ChartDataLabelPosition> LabelStyle
            {
                get
                {
                    // Auto while unset, shared with the area, line, range, scatter and polar/radar
                    // views.
                    return Owner._labelStyle != null ? Owner._labelStyle : c_DefLabelStyle;
                }
                set
                {
                    Owner._labelStyle = value;
                }
            }

            static readonly RdlEnum<ChartSeriesColumnStyle> c_DefShowColumnAs = new RdlEnum<ChartSeriesColumnStyle>(ChartSeriesColumnStyle.Normal);

            /// <summary>Indicates how to draw the series vertical bars or columns. See <see cref="ChartSeriesColumnStyle"/>.</summary>
            /// <remarks>You can use this property to draw a Column chart as a Histogram or a Pareto chart.</remarks>
            public RdlEnum<ChartSeriesColumnStyle> ShowColumnAs
            {
                get
                {
                    // Normal while unset; no other view reads or writes this field.
                    return Owner._showColumnAs != null ? Owner._showColumnAs : c_DefShowColumnAs;
                }
                set
                {
                    Owner._showColumnAs = value;
                }
            }

            //  should always be 20
            static readonly RdlInt c_DefHistogramSegmentIntervalNumber = new RdlInt(20);

            /// <summary>sets the number of segments in a series that is to be drawn as a Histogram.</summary>
            public RdlInt HistogramSegmentIntervalNumber
            {
                get
                {
                    // 20 while unset. Assigning null restores that reading.
                    return Owner._histogramSegmentIntervalNumber != null ? Owner._histogramSegmentIntervalNumber : c_DefHistogramSegmentIntervalNumber;
                }
                set
                {
                    Owner._histogramSegmentIntervalNumber = value;
                }
            }

            //  should always be 0
            static readonly RdlInt c_DefHistogramSegmentIntervalWidth = RdlInt.Zero;

            /// <summary>Sets the width of each segment in a series that is to be drawn as a Histogram.</summary>
            /// <example> If the segment interval width for Series1 is set to 5 and the HistogramBinsAsDataPoints for that series is set to false, the width of each vertical bar will be 5. If the HistogramBinsAsDataPoints is set to true, then the width of each bin is 5 divided by the number of data points.</example>
            public RdlInt HistogramSegmentIntervalWidth
            {
                get
                {
                    // Zero while unset. Assigning null restores that reading.
                    return Owner._histogramSegmentIntervalWidth != null ? Owner._histogramSegmentIntervalWidth : c_DefHistogramSegmentIntervalWidth;
                }
                set
                {
                    Owner._histogramSegmentIntervalWidth = value;
                }
            }

            //  should always be true
            static readonly RdlBool c_DefHistogramShowPercentOnSecondaryYAxis = RdlBool.True;

            /// <summary>Indicates whether to displa the percentages of values along a second Y axis when vertical bars are drawn as a Histogram (ShowColumnAs is set to HistogramColumn). </summary>
            /// <remarks>If this value is true and the vertical bars are drawn as a Histogram, the percentages (% of Total) of values are displayed along a second Y axis. Otherwise, only the Y axis that shows the values is displayed.</remarks>
            public RdlBool HistogramShowPercentOnSecondaryYAxis
            {
                get
                {
                    // True while unset. Assigning null restores that reading.
                    return Owner._histogramShowPercentOnSecondaryYAxis != null ? Owner._histogramShowPercentOnSecondaryYAxis : c_DefHistogramShowPercentOnSecondaryYAxis;
                }
                set
                {
                    Owner._histogramShowPercentOnSecondaryYAxis = value;
                }
            }
        }

        /// <summary>
        /// The stacked column view. It derives from ColumnBarPropsBase, not ColumnProps, so stacked
        /// columns get the shared width and drawing-style settings plus StackedGroupName, but no
        /// side-by-side, empty point or label style keys.
        /// </summary>
        public class ColumnStackedProps : ColumnBarPropsBase
        {
            internal ColumnStackedProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            /// <summary>
            /// Empty string while unset. BarStackedProps has its own identical default for the same
            /// field.
            /// </summary>
            static readonly RdlString c_DefStackedGroupName = RdlString.Empty;

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                base.SetSeriesProps(ccs, context);
                // Written last, after the depth, drawing-style and width settings.
                SetString(context, ccs, "StackedGroupName", Owner._stackedGroupName, ChartSeriesCustomPropertiesHostBase.c_StackedGroupName);
            }

            /// <summary>Indicates that series is in the same stacked group in a Stacked or Stacked100 chart. See Remarks.</summary>
            /// <remarks>When you draw a Stacked or Stacked100 chart, the vertical bars or columns (also known as series) are stacked on top of each other in such a way that each section represents a fraction of the value as the total of all stacked values equals 100 on the Y axis. Two series will be stacked together on the same bar or column when they are in the same stacked group.
            /// Usage: Set the StackedGroupName property on two or more series to show the series in the same stacked group.</remarks>
            public RdlString StackedGroupName
            {
                get
                {
                    // Example: setting ColumnStacked.StackedGroupName to a group name makes
                    // BarStacked.StackedGroupName return the same name, since both read the one
                    // field.
                    return Owner._stackedGroupName != null ? Owner._stackedGroupName : c_DefStackedGroupName;
                }
                set
                {
                    Owner._stackedGroupName = value;
                }
            }
        }

        /// <summary>
        /// No settings of its own. It exists so that GetProps can return a separate object for
        /// Column/PercentStacked, and it writes exactly what ColumnStackedProps writes.
        /// </summary>
        public class ColumnPercentStackedProps : ColumnStackedProps
        {
            internal ColumnPercentStackedProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }
        }

        /// <summary>
        /// Adds BarLabelStyle for the plain and stacked bar views. The default comes from
        /// GetDefBarLabelStyle, so each subclass picks its own default while the stored value stays
        /// shared.
        /// </summary>
        public abstract class BarPropsBase : ColumnBarPropsBase
        {
            internal BarPropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                base.SetSeriesProps(ccs, context);

                // Written right after the column/bar width settings and before anything a subclass
                // adds.
                this.SetEnum(context, ccs, "BarLabelStyle", Owner._barLabelStyle, ChartSeriesCustomPropertiesHostBase.c_BarLabelStyle);
            }

            /// <summary>
            /// Each concrete bar view returns one of its own static defaults. The getter below
            /// calls this only while _barLabelStyle is null.
            /// </summary>
            internal abstract RdlEnum<ChartBarLabelStyle> GetDefBarLabelStyle();

            /// <summary>Sets how within a vertical bar data values is displayed with regard to the bar. See <see cref="ChartBarLabelStyle"/>.</summary>
            public RdlEnum<ChartBarLabelStyle> BarLabelStyle
            {
                get
                {
                    // Example: with the field unset, Bar.BarLabelStyle returns Outside and
                    // BarStacked.BarLabelStyle returns Center. After Bar.BarLabelStyle is assigned
                    // Center, both return Center.
                    return Owner._barLabelStyle != null ? Owner._barLabelStyle : GetDefBarLabelStyle();
                }
                set
                {
                    Owner._barLabelStyle = value;
                }
            }
        }

        /// <summary>
        /// The plain bar view. BarLabelStyle defaults to Outside, and the view also writes
        /// DrawSideBySide and EmptyPointValue, like ColumnProps but without LabelStyle.
        /// </summary>
        public class BarProps : BarPropsBase
        {
            internal BarProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartBarLabelStyle> c_DefBarLabelStyle = new RdlEnum<ChartBarLabelStyle>(ChartBarLabelStyle.Outside);

            static readonly RdlEnum<TriState> c_DefDrawSideBySide = TriState.Auto;

            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Average);

            internal override RdlEnum<ChartBarLabelStyle> GetDefBarLabelStyle()
            {
                // Outside for plain bars, unlike the Center used by the stacked and range bar
                // views.
                return c_DefBarLabelStyle;
            }

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                base.SetSeriesProps(ccs, context);

                // These two follow BarLabelStyle, because BarPropsBase's override has already run
                // in the base call.
                this.SetEnum(context, ccs, "DrawSideBySide", Owner._drawSideBySide, ChartSeriesCustomPropertiesHostBase.c_DrawSideBySide);
                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
            }

            /// <summary>If set to <see langword="true" /> indicates that [draw chart bars or columns side by side.</summary>
            /// <remarks>If the Style is set to Normal or not specified, in cases where several plots are to draw at the same category value, they will be drawn side by side. Otherwise, each series at the same category value is drawn overlapped. The value of this property has no effect on the Stacked and Stacked100 styles. On those styles this property is always considered False.</remarks>
            public RdlEnum<TriState> DrawSideBySide
            {
                get
                {
                    // Auto while unset; the value is the same shared field that ColumnProps and
                    // the range views expose.
                    return Owner._drawSideBySide != null ? Owner._drawSideBySide : c_DefDrawSideBySide;
                }
                set
                {
                    Owner._drawSideBySide = value;
                }
            }

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Average while unset; the field is shared with every other EmptyPointValue
                    // view.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                    Owner._emptyPointValue = value;
                }
            }
        }

        /// <summary>
        /// The stacked bar view and the base of BarPercentStackedProps. It writes StackedGroupName
        /// last and defaults BarLabelStyle to Center.
        /// </summary>
        public class BarStackedProps : BarPropsBase
        {
            internal BarStackedProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartBarLabelStyle> c_DefBarLabelStyle = new RdlEnum<ChartBarLabelStyle>(ChartBarLabelStyle.Center);

            static readonly RdlString c_DefStackedGroupName = RdlString.Empty;

            internal override RdlEnum<ChartBarLabelStyle> GetDefBarLabelStyle()
            {
                // Center for stacked bars. BarPercentStackedProps inherits this override and so
                // reads Center too.
                return c_DefBarLabelStyle;
            }

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                base.SetSeriesProps(ccs, context);

                // Follows BarLabelStyle and the width settings, so it is the final key written for
                // stacked and percent-stacked bars.
                SetString(context, ccs, "StackedGroupName", Owner._stackedGroupName, ChartSeriesCustomPropertiesHostBase.c_StackedGroupName);
            }

            /// <summary>Indicates that series is in the same stacked group in a Stacked or Stacked100 chart. See Remarks.</summary>
            /// <remarks>When you draw a Stacked or Stacked100 chart, the vertical bars or columns (also known as series) are stacked on top of each other in such a way that each section represents a fraction of the value as the total of all stacked values equals 100 on the Y axis. Two series will be stacked together on the same bar or column when they are in the same stacked group.
            /// Usage: Set the StackedGroupName property on two or more series to show the series in the same stacked group.</remarks>
            public RdlString StackedGroupName
            {
                get
                {
                    // An empty string while unset. The column stacked views share this field.
                    return Owner._stackedGroupName != null ? Owner._stackedGroupName : c_DefStackedGroupName;
                }
                set
                {
                    Owner._stackedGroupName = value;
                }
            }
        }

        /// <summary>
        /// No settings of its own. GetProps returns it for Bar/PercentStacked, and it writes what
        /// BarStackedProps writes, with the same Center label default.
        /// </summary>
        public class BarPercentStackedProps : BarStackedProps
        {
            internal BarPercentStackedProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }
        }

        /// <summary>
        /// The plain line view and the base of the smooth and stepped views. After the depth
        /// settings it writes EmptyPointValue, LabelStyle and ShowMarkerLines, matching AreaProps.
        /// </summary>
        public class LineProps : ThreeDPropsBase
        {
            internal LineProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Average);

            static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

            static readonly RdlBool c_DefShowMarkerLines = RdlBool.False;

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The depth settings come first, from ThreeDPropsBase.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
                this.SetEnum(context, ccs, "LabelStyle", Owner._labelStyle, ChartSeriesCustomPropertiesHostBase.c_LabelStyle);
                SetBool(context, ccs, "ShowMarkerLines", Owner._showMarkerLines, ChartSeriesCustomPropertiesHostBase.c_ShowMarkerLines);
            }

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Average while unset, the same default as the area view for this shared
                    // field.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                    Owner._emptyPointValue = value;
                }
            }

            /// <summary>Sets how data values are displayed in the label. See <see cref="ChartDataLabelPosition"/>.</summary>
            public RdlEnum<ChartDataLabelPosition> LabelStyle
            {
                get
                {
                    return Owner._labelStyle != null ? Owner._labelStyle : c_DefLabelStyle;
                }
                set
                {
                    Owner._labelStyle = value;
                }
            }

            /// <summary>Indicates whether to display the chart with marker lines</summary>
            /// <remarks>If set to non-zero or non-empty value, the chart is to be displayed with marked lines using this value as the markers' color. Otherwise, no marker lines are to be displayed.</remarks>
            public RdlBool ShowMarkerLines
            {
                get
                {
                    // False while unset; the area views share this field.
                    return Owner._showMarkerLines != null ? Owner._showMarkerLines : c_DefShowMarkerLines;
                }
                set
                {
                    Owner._showMarkerLines = value;
                }
            }
        }

        /// <summary>
        /// Everything LineProps writes, followed by LineTension.
        /// </summary>
        public class LineSmoothProps : LineProps
        {
            internal LineSmoothProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlFloat c_DefLineTension = new RdlFloat(0.5);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // LineProps's full chain runs first, so the tension key is the last one written
                // for smooth lines.
                base.SetSeriesProps(ccs, context);
                SetFloat(context, ccs, "LineTension", Owner._lineTension, ChartSeriesCustomPropertiesHostBase.c_LineTension);
            }

            public RdlFloat LineTension
            {
                get
                {
                    // 0.5 while unset, and shared with the smooth area and smooth range views.
                    return Owner._lineTension != null ? Owner._lineTension : c_DefLineTension;
                }
                set
                {
                    Owner._lineTension = value;
                }
            }
        }

        /// <summary>
        /// Writes exactly what LineProps writes. GetProps returns it for Line/Stepped.
        /// </summary>
        public class LineSteppedProps : LineProps
        {
            internal LineSteppedProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }
        }

        /// <summary>
        /// The view for pie series and the base of DoughnutProps. It does not derive from
        /// ThreeDPropsBase, so no depth settings are written. Instead it writes the collected-slice
        /// group when that is enabled, followed by the pie label and drawing settings.
        /// </summary>
        public class PieProps : PropsBase
        {
            internal PieProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartCollectedStyle> c_DefCollectedStyle = new RdlEnum<ChartCollectedStyle>(ChartCollectedStyle.None);

            static readonly RdlColor c_DefCollectedColor = RdlColor.Predefined.Empty;

            /// <summary>
            /// The label text and legend text for the collected slice default to the same literal.
            /// They are written only when the matching show flag evaluates to true.
            /// </summary>
            static readonly RdlString c_DefCollectedLabel = new RdlString("Other");

            static readonly RdlString c_DefCollectedLegendText = new RdlString("Other");

            static readonly RdlBool c_DefCollectedSliceExploded = RdlBool.False;

            /// <summary>
            /// An unset threshold reads as 5, together with a use-percent default of true.
            /// </summary>
            static readonly RdlFloat c_DefCollectedThreshold = new RdlFloat(5);

            static readonly RdlBool c_DefCollectedThresholdUsePercent = RdlBool.True;

            static readonly RdlString c_DefCollectedToolTip = RdlString.Empty;

            static readonly RdlBool c_DefCollectedChartShowLabels = RdlBool.False;

            static readonly RdlBool c_DefCollectedChartShowLegend = RdlBool.False;

            static readonly RdlInt c_DefLabelsHorizontalLineSize = new RdlInt(1);

            static readonly RdlInt c_DefLabelsRadialLineSize = new RdlInt(1);

            static readonly RdlEnum<ChartPieLabelStyle> c_DefPieLabelStyle = new RdlEnum<ChartPieLabelStyle>(ChartPieLabelStyle.Inside);

            static readonly RdlColor c_DefPieLineColor = RdlColor.Predefined.Empty;

            /// <summary>
            /// The minimum relative pie size reads 30 while unset.
            /// </summary>
            static readonly RdlInt c_DefMinimumRelativePieSize = new RdlInt(30);

            static readonly RdlEnum<ChartPieDrawingStyle> c_DefPieDrawingStyle = new RdlEnum<ChartPieDrawingStyle>(ChartPieDrawingStyle.Default);

            static readonly RdlInt c_DefPieStartAngle = RdlInt.Zero;

            /// <summary>
            /// 100 here. The outer class's internal ThreeDLabelLineSize returns the raw field with
            /// no such default.
            /// </summary>
            static readonly RdlInt c_Def3DLabelLineSize = new RdlInt(100);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The base call runs PropsBase's empty method, so nothing has been written yet.
                // The next step evaluates the collected style through the script engine with the
                // host and a None fallback, so an expression-driven value decides the branch. With
                // the default None, only the pie settings after the block are written.
                base.SetSeriesProps(ccs, context);

                //if in script this properties calculated as True... CollectedThreshold we need to set
                if (RdlReportScriptEngine.GetEnum(Owner, Owner._collectedStyle, context, Owner._host, ChartSeriesCustomPropertiesHostBase.c_CollectedStyle, (ChartCollectedStyle)c_DefCollectedStyle) == ChartCollectedStyle.SingleSlice)
                {
                    // Passes the CollectedThreshold property rather than the raw field, so an
                    // unset threshold goes in as the default 5. The next three calls pass raw
                    // fields as elsewhere.
                    SetFloat(context, ccs, "CollectedThreshold", this.CollectedThreshold, ChartSeriesCustomPropertiesHostBase.c_CollectedThreshold);
                    SetBool(context, ccs, "CollectedThresholdUsePercent", Owner._collectedThresholdUsePercent, ChartSeriesCustomPropertiesHostBase.c_CollectedThresholdUsePercent);
                    SetBool(context, ccs, "CollectedSliceExploded", Owner._collectedSliceExploded, ChartSeriesCustomPropertiesHostBase.c_CollectedSliceExploded);
                    SetColor(context, ccs, "CollectedColor", Owner._collectedColor, ChartSeriesCustomPropertiesHostBase.c_CollectedColor);
                    // Both show flags are evaluated to plain booleans with a false fallback, taken
                    // from the static defaults. Neither is written as a key of its own; each only
                    // chooses between real text and an empty string below.
                    bool chartShowLabels = RdlReportScriptEngine.GetBool(Owner, Owner._collectedChartShowLabels, context, Owner._host, ChartSeriesCustomPropertiesHostBase.c_CollectedChartShowLabels, (bool)c_DefCollectedChartShowLabels);
                    bool chartShowLegend = RdlReportScriptEngine.GetBool(Owner, Owner._collectedChartShowLegend, context, Owner._host, ChartSeriesCustomPropertiesHostBase.c_CollectedChartShowLegend, (bool)c_DefCollectedChartShowLegend);
                    if (chartShowLabels)
                    {
                        // Passes the CollectedLabel property, so an unset label is written as the
                        // default text.
                        SetString(context, ccs, "CollectedLabel", this.CollectedLabel, ChartSeriesCustomPropertiesHostBase.c_CollectedLabel);
                    }
                    else
                    {
                        // Writes the empty string straight through the Series indexer instead of a
                        // helper. The key is therefore present but blank whenever labels are off,
                        // including the default case where the flag was never set.
                        ccs["CollectedLabel"] = "";
                    }
                    if (chartShowLegend)
                    {
                        // As with the label, the defaulted property is passed, so an unset legend
                        // text goes in as the default.
                        SetString(context, ccs, "CollectedLegendText", this.CollectedLegendText, ChartSeriesCustomPropertiesHostBase.c_CollectedLegendText);
                    }
                    else
                    {
                        // Blank legend text is written directly, mirroring the label branch above.
                        ccs["CollectedLegendText"] = "";
                    }
                    // The tooltip is written whichever way the two flags came out, from the raw
                    // field, which is unlike the label and legend text.
                    SetString(context, ccs, "CollectedToolTip", Owner._collectedToolTip, ChartSeriesCustomPropertiesHostBase.c_CollectedToolTip);
                }
                // From here on every write happens for all pie and doughnut series, whether or not
                // slices are collected.
                SetInt(context, ccs, "3DLabelLineSize", Owner._3DLabelLineSize, ChartSeriesCustomPropertiesHostBase.c_3DLabelLineSize);
                SetInt(context, ccs, "LabelsHorizontalLineSize", Owner._labelsHorizontalLineSize, ChartSeriesCustomPropertiesHostBase.c_LabelsHorizontalLineSize);
                SetInt(context, ccs, "LabelsRadialLineSize", Owner._labelsRadialLineSize, ChartSeriesCustomPropertiesHostBase.c_LabelsRadialLineSize);
                SetInt(context, ccs, "MinimumRelativePieSize", Owner._minimumRelativePieSize, ChartSeriesCustomPropertiesHostBase.c_MinimumRelativePieSize);
                // The two pie enums go through SetEnum like the other enums. The colour and the
                // start angle follow, and the start angle is the final pie key, before the
                // doughnut radius that DoughnutProps may add.
                this.SetEnum(context, ccs, "PieDrawingStyle", Owner._pieDrawingStyle, ChartSeriesCustomPropertiesHostBase.c_PieDrawingStyle);
                this.SetEnum(context, ccs, "PieLabelStyle", Owner._pieLabelStyle, ChartSeriesCustomPropertiesHostBase.c_PieLabelStyle);
                SetColor(context, ccs, "PieLineColor", Owner._pieLineColor, ChartSeriesCustomPropertiesHostBase.c_PieLineColor);
                SetInt(context, ccs, "PieStartAngle", Owner._pieStartAngle, ChartSeriesCustomPropertiesHostBase.c_PieStartAngle);
            }

            /// <summary>
            /// Named ThreeD because a C# identifier cannot start with a digit. It maps to the
            /// _3DLabelLineSize field and the 3DLabelLineSize key.
            /// </summary>
            public RdlInt ThreeDLabelLineSize
            {
                get
                {
                    return Owner._3DLabelLineSize != null ? Owner._3DLabelLineSize : c_Def3DLabelLineSize;
                }
                set
                {
                    Owner._3DLabelLineSize = value;
                }
            }

            public RdlEnum<ChartCollectedStyle> CollectedStyle
            {
                get
                {
                    // None while unset. The value assigned here is the same field the script
                    // engine evaluates in SetSeriesProps.
                    return Owner._collectedStyle != null ? Owner._collectedStyle : c_DefCollectedStyle;
                }
                set
                {
                    Owner._collectedStyle = value;
                }
            }

            public RdlColor CollectedColor
            {
                get
                {
                    // The predefined empty colour while unset. It is written only in the
                    // SingleSlice case.
                    return Owner._collectedColor != null ? Owner._collectedColor : c_DefCollectedColor;
                }
                set
                {
                    Owner._collectedColor = value;
                }
            }

            public RdlString CollectedLabel
            {
                get
                {
                    // The default text applies only when the value is read through this property.
                    // SetSeriesProps does exactly that for the label key.
                    return Owner._collectedLabel != null ? Owner._collectedLabel : c_DefCollectedLabel;
                }
                set
                {
                    Owner._collectedLabel = value;
                }
            }

            public RdlString CollectedLegendText
            {
                get
                {
                    return Owner._collectedLegendText != null ? Owner._collectedLegendText : c_DefCollectedLegendText;
                }
                set
                {
                    Owner._collectedLegendText = value;
                }
            }

            public RdlBool CollectedSliceExploded
            {
                get
                {
                    return Owner._collectedSliceExploded != null ? Owner._collectedSliceExploded : c_DefCollectedSliceExploded;
                }
                set
                {
                    Owner._collectedSliceExploded = value;
                }
            }

            public RdlFloat CollectedThreshold
            {
                get
                {
                    // 5 while unset. This getter is what SetSeriesProps passes, so this default
                    // reaches the series.
                    return Owner._collectedThreshold != null ? Owner._collectedThreshold : c_DefCollectedThreshold;
                }
                set
                {
                    Owner._collectedThreshold = value;
                }
            }

            public RdlBool CollectedThresholdUsePercent
            {
                get
                {
                    // True while unset. SetSeriesProps passes the raw field, not this defaulted
                    // reading.
                    return Owner._collectedThresholdUsePercent != null ? Owner._collectedThresholdUsePercent : c_DefCollectedThresholdUsePercent;
                }
                set
                {
                    Owner._collectedThresholdUsePercent = value;
                }
            }

            public RdlString CollectedToolTip
            {
                get
                {
                    return Owner._collectedToolTip != null ? Owner._collectedToolTip : c_DefCollectedToolTip;
                }
                set
                {
                    Owner._collectedToolTip = value;
                }
            }

            /// <summary>
            /// Show the labels fot he other whedges on the chart
            /// </summary>
            public RdlBool CollectedChartShowLabels
            {
                get
                {
                    return Owner._collectedChartShowLabels != null ? Owner._collectedChartShowLabels : c_DefCollectedChartShowLabels;
                }
                set
                {
                    Owner._collectedChartShowLabels = value;
                }
            }

            /// <summary>
            /// Show Legend labels for "Other" wedge
            /// </summary>
            public RdlBool CollectedChartShowLegend
            {
                get
                {
                    return Owner._collectedChartShowLegend != null ? Owner._collectedChartShowLegend : c_DefCollectedChartShowLegend;
                }
                set
                {
                    Owner._collectedChartShowLegend = value;
                }
            }

            public RdlInt LabelsHorizontalLineSize
            {
                get
                {
                    // 1 while unset; the radial line size below has the same default.
                    return Owner._labelsHorizontalLineSize != null ? Owner._labelsHorizontalLineSize : c_DefLabelsHorizontalLineSize;
                }
                set
                {
                    Owner._labelsHorizontalLineSize = value;
                }
            }

            public RdlInt LabelsRadialLineSize
            {
                get
                {
                    return Owner._labelsRadialLineSize != null ? Owner._labelsRadialLineSize : c_DefLabelsRadialLineSize;
                }
                set
                {
                    Owner._labelsRadialLineSize = value;
                }
            }

            public RdlInt MinimumRelativePieSize
            {
                get
                {
                    return Owner._minimumRelativePieSize != null ? Owner._minimumRelativePieSize : c_DefMinimumRelativePieSize;
                }
                set
                {
                    Owner._minimumRelativePieSize = value;
                }
            }

            public RdlEnum<ChartPieDrawingStyle> PieDrawingStyle
            {
                get
                {
                    // Default while unset; written for every pie and doughnut series.
                    return Owner._pieDrawingStyle != null ? Owner._pieDrawingStyle : c_DefPieDrawingStyle;
                }
                set
                {
                    Owner._pieDrawingStyle = value;
                }
            }

            public RdlEnum<ChartPieLabelStyle> PieLabelStyle
            {
                get
                {
                    // Inside while unset.
                    return Owner._pieLabelStyle != null ? Owner._pieLabelStyle : c_DefPieLabelStyle;
                }
                set
                {
                    Owner._pieLabelStyle = value;
                }
            }

            public RdlColor PieLineColor
            {
                get
                {
                    return Owner._pieLineColor != null ? Owner._pieLineColor : c_DefPieLineColor;
                }
                set
                {
                    Owner._pieLineColor = value;
                }
            }

            public RdlInt PieStartAngle
            {
                get
                {
                    // Zero while unset; the last pie key written.
                    return Owner._pieStartAngle != null ? Owner._pieStartAngle : c_DefPieStartAngle;
                }
                set
                {
                    Owner._pieStartAngle = value;
                }
            }
        }

        /// <summary>
        /// The pie view plus DoughnutRadius, which is written after every pie setting. GetProps
        /// returns it for the Doughnut and ExplodedDoughnut subtypes.
        /// </summary>
        public class DoughnutProps : PieProps
        {
            internal DoughnutProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlInt c_DefDoughnutRadius = new RdlInt(60);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The whole pie chain, including the SingleSlice branch, runs before the radius
                // key.
                base.SetSeriesProps(ccs, context);
                SetInt(context, ccs, "DoughnutRadius", Owner._doughnutRadius, ChartSeriesCustomPropertiesHostBase.c_DoughnutRadius);
            }

            public RdlInt DoughnutRadius
            {
                get
                {
                    // 60 while unset.
                    return Owner._doughnutRadius != null ? Owner._doughnutRadius : c_DefDoughnutRadius;
                }
                set
                {
                    Owner._doughnutRadius = value;
                }
            }
        }

        /// <summary>
        /// The common base for funnel and pyramid. It writes only CalloutLineColor, and because it
        /// derives directly from PropsBase it writes no depth or width settings.
        /// </summary>
        public abstract class FunnelPyramidPropsBase : PropsBase
        {
            internal FunnelPyramidPropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlColor c_DefCalloutLineColor = RdlColor.Predefined.Empty;

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                base.SetSeriesProps(ccs, context);
                // The first key for both funnel and pyramid series, before the shape-specific
                // ones.
                SetColor(context, ccs, "CalloutLineColor", Owner._calloutLineColor, ChartSeriesCustomPropertiesHostBase.c_CalloutLineColor);
            }

            public RdlColor CalloutLineColor
            {
                get
                {
                    // The predefined empty colour while unset; the funnel and pyramid views share
                    // this one field.
                    return Owner._calloutLineColor != null ? Owner._calloutLineColor : c_DefCalloutLineColor;
                }
                set
                {
                    Owner._calloutLineColor = value;
                }
            }
        }

        /// <summary>
        /// The funnel view. After the callout colour it writes the ten funnel fields. Its property
        /// names carry no Funnel prefix, but each maps to a funnel-specific field and key.
        /// </summary>
        public class FunnelProps : FunnelPyramidPropsBase
        {
            internal FunnelProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartFunnelPyramid3DDrawingStyle> c_DefFunnel3DDrawingStyle = new RdlEnum<ChartFunnelPyramid3DDrawingStyle>(ChartFunnelPyramid3DDrawingStyle.CircularBase);

            /// <summary>
            /// The funnel's 3D rotation angle, neck height and neck width all default to 5. Its
            /// minimum point height and point gap default to zero.
            /// </summary>
            static readonly RdlInt c_DefFunnel3DRotationAngle = new RdlInt(5);

            static readonly RdlEnum<ChartFunnelPyramidInsideLabelAlignment> c_DefFunnelInsideLabelAlignment = new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>(ChartFunnelPyramidInsideLabelAlignment.Center);

            static readonly RdlEnum<ChartFunnelPyramidLabelStyle> c_DefFunnelLabelStyle = new RdlEnum<ChartFunnelPyramidLabelStyle>(ChartFunnelPyramidLabelStyle.OutsideInColumn);

            static readonly RdlInt c_DefFunnelMinPointHeight = RdlInt.Zero;

            static readonly RdlInt c_DefFunnelNeckHeight = new RdlInt(5);

            static readonly RdlInt c_DefFunnelNeckWidth = new RdlInt(5);

            static readonly RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> c_DefFunnelOutsideLabelPlacement = new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>(ChartFunnelPyramidOutsideLabelPlacement.Right);

            static readonly RdlInt c_DefFunnelPointGap = RdlInt.Zero;

            static readonly RdlEnum<ChartFunnelPyramidStyle> c_DefFunnelStyle = new RdlEnum<ChartFunnelPyramidStyle>(ChartFunnelPyramidStyle.YIsHeight);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The callout colour from FunnelPyramidPropsBase is written first.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "Funnel3DDrawingStyle", Owner._funnel3DDrawingStyle, ChartSeriesCustomPropertiesHostBase.c_Funnel3DDrawingStyle);
                SetInt(context, ccs, "Funnel3DRotationAngle", Owner._funnel3DRotationAngle, ChartSeriesCustomPropertiesHostBase.c_Funnel3DRotationAngle);
                this.SetEnum(context, ccs, "FunnelInsideLabelAlignment", Owner._funnelInsideLabelAlignment, ChartSeriesCustomPropertiesHostBase.c_FunnelInsideLabelAlignment);
                this.SetEnum(context, ccs, "FunnelLabelStyle", Owner._funnelLabelStyle, ChartSeriesCustomPropertiesHostBase.c_FunnelLabelStyle);
                SetInt(context, ccs, "FunnelMinPointHeight", Owner._funnelMinPointHeight, ChartSeriesCustomPropertiesHostBase.c_FunnelMinPointHeight);
                SetInt(context, ccs, "FunnelNeckHeight", Owner._funnelNeckHeight, ChartSeriesCustomPropertiesHostBase.c_FunnelNeckHeight);
                SetInt(context, ccs, "FunnelNeckWidth", Owner._funnelNeckWidth, ChartSeriesCustomPropertiesHostBase.c_FunnelNeckWidth);
                this.SetEnum(context, ccs, "FunnelOutsideLabelPlacement", Owner._funnelOutsideLabelPlacement, ChartSeriesCustomPropertiesHostBase.c_FunnelOutsideLabelPlacement);
                SetInt(context, ccs, "FunnelPointGap", Owner._funnelPointGap, ChartSeriesCustomPropertiesHostBase.c_FunnelPointGap);
                // FunnelStyle is the last funnel key and defaults to YIsHeight.
                this.SetEnum(context, ccs, "FunnelStyle", Owner._funnelStyle, ChartSeriesCustomPropertiesHostBase.c_FunnelStyle);
            }

            public RdlEnum<ChartFunnelPyramid3DDrawingStyle> ThreeDDrawingStyle
            {
                get
                {
                    // Called ThreeDDrawingStyle but backed by _funnel3DDrawingStyle. The pyramid
                    // view's property of the same name uses a different field.
                    return Owner._funnel3DDrawingStyle != null ? Owner._funnel3DDrawingStyle : c_DefFunnel3DDrawingStyle;
                }
                set
                {
                    Owner._funnel3DDrawingStyle = value;
                }
            }

            public RdlInt ThreeDRotationAngle
            {
                get
                {
                    return Owner._funnel3DRotationAngle != null ? Owner._funnel3DRotationAngle : c_DefFunnel3DRotationAngle;
                }
                set
                {
                    Owner._funnel3DRotationAngle = value;
                }
            }

            public RdlEnum<ChartFunnelPyramidInsideLabelAlignment> InsideLabelAlignment
            {
                get
                {
                    return Owner._funnelInsideLabelAlignment != null ? Owner._funnelInsideLabelAlignment : c_DefFunnelInsideLabelAlignment;
                }
                set
                {
                    Owner._funnelInsideLabelAlignment = value;
                }
            }

            public RdlEnum<ChartFunnelPyramidLabelStyle> LabelStyle
            {
                get
                {
                    // OutsideInColumn while unset. This field is independent of the shared
                    // LabelStyle used by the other series types.
                    return Owner._funnelLabelStyle != null ? Owner._funnelLabelStyle : c_DefFunnelLabelStyle;
                }
                set
                {
                    Owner._funnelLabelStyle = value;
                }
            }

            public RdlInt MinPointHeight
            {
                get
                {
                    return Owner._funnelMinPointHeight != null ? Owner._funnelMinPointHeight : c_DefFunnelMinPointHeight;
                }
                set
                {
                    Owner._funnelMinPointHeight = value;
                }
            }

            public RdlInt NeckHeight
            {
                get
                {
                    // 5 while unset. The neck settings exist only on the funnel view.
                    return Owner._funnelNeckHeight != null ? Owner._funnelNeckHeight : c_DefFunnelNeckHeight;
                }
                set
                {
                    Owner._funnelNeckHeight = value;
                }
            }

            public RdlInt NeckWidth
            {
                get
                {
                    return Owner._funnelNeckWidth != null ? Owner._funnelNeckWidth : c_DefFunnelNeckWidth;
                }
                set
                {
                    Owner._funnelNeckWidth = value;
                }
            }

            public RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> OutsideLabelPlacement
            {
                get
                {
                    return Owner._funnelOutsideLabelPlacement != null ? Owner._funnelOutsideLabelPlacement : c_DefFunnelOutsideLabelPlacement;
                }
                set
                {
                    Owner._funnelOutsideLabelPlacement = value;
                }
            }

            public RdlInt PointGap
            {
                get
                {
                    return Owner._funnelPointGap != null ? Owner._funnelPointGap : c_DefFunnelPointGap;
                }
                set
                {
                    Owner._funnelPointGap = value;
                }
            }

            public RdlEnum<ChartFunnelPyramidStyle> Style
            {
                get
                {
                    // YIsHeight while unset.
                    return Owner._funnelStyle != null ? Owner._funnelStyle : c_DefFunnelStyle;
                }
                set
                {
                    Owner._funnelStyle = value;
                }
            }
        }

        /// <summary>
        /// The pyramid view. It is the pyramid counterpart of FunnelProps, with its own fields and
        /// keys, no neck settings, and an extra ValueType written last.
        /// </summary>
        public class PyramidProps : FunnelPyramidPropsBase
        {
            internal PyramidProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartFunnelPyramid3DDrawingStyle> c_DefPyramid3DDrawingStyle = new RdlEnum<ChartFunnelPyramid3DDrawingStyle>(ChartFunnelPyramid3DDrawingStyle.SquareBase);

            static readonly RdlInt c_DefPyramid3DRotationAngle = new RdlInt(5);

            static readonly RdlEnum<ChartFunnelPyramidInsideLabelAlignment> c_DefPyramidInsideLabelAlignment = new RdlEnum<ChartFunnelPyramidInsideLabelAlignment>(ChartFunnelPyramidInsideLabelAlignment.Center);

            static readonly RdlEnum<ChartFunnelPyramidLabelStyle> c_DefPyramidLabelStyle = new RdlEnum<ChartFunnelPyramidLabelStyle>(ChartFunnelPyramidLabelStyle.OutsideInColumn);

            static readonly RdlInt c_DefPyramidMinPointHeight = RdlInt.Zero;

            static readonly RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> c_DefPyramidOutsideLabelPlacement = new RdlEnum<ChartFunnelPyramidOutsideLabelPlacement>(ChartFunnelPyramidOutsideLabelPlacement.Right);

            static readonly RdlInt c_DefPyramidPointGap = RdlInt.Zero;

            /// <summary>
            /// Linear while unset.
            /// </summary>
            static readonly RdlEnum<ChartPyramidValueType> c_DefPyramidValueType = new RdlEnum<ChartPyramidValueType>(ChartPyramidValueType.Linear);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The callout colour shared with funnels is written before the eight pyramid keys.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "Pyramid3DDrawingStyle", Owner._pyramid3DDrawingStyle, ChartSeriesCustomPropertiesHostBase.c_Pyramid3DDrawingStyle);
                SetInt(context, ccs, "Pyramid3DRotationAngle", Owner._pyramid3DRotationAngle, ChartSeriesCustomPropertiesHostBase.c_Pyramid3DRotationAngle);
                this.SetEnum(context, ccs, "PyramidInsideLabelAlignment", Owner._pyramidInsideLabelAlignment, ChartSeriesCustomPropertiesHostBase.c_PyramidInsideLabelAlignment);
                this.SetEnum(context, ccs, "PyramidLabelStyle", Owner._pyramidLabelStyle, ChartSeriesCustomPropertiesHostBase.c_PyramidLabelStyle);
                SetInt(context, ccs, "PyramidMinPointHeight", Owner._pyramidMinPointHeight, ChartSeriesCustomPropertiesHostBase.c_PyramidMinPointHeight);
                this.SetEnum(context, ccs, "PyramidOutsideLabelPlacement", Owner._pyramidOutsideLabelPlacement, ChartSeriesCustomPropertiesHostBase.c_PyramidOutsideLabelPlacement);
                SetInt(context, ccs, "PyramidPointGap", Owner._pyramidPointGap, ChartSeriesCustomPropertiesHostBase.c_PyramidPointGap);
                this.SetEnum(context, ccs, "PyramidValueType", Owner._pyramidValueType, ChartSeriesCustomPropertiesHostBase.c_PyramidValueType);
            }

            public RdlEnum<ChartFunnelPyramid3DDrawingStyle> ThreeDDrawingStyle
            {
                get
                {
                    // SquareBase while unset, where the funnel view reads CircularBase.
                    return Owner._pyramid3DDrawingStyle != null ? Owner._pyramid3DDrawingStyle : c_DefPyramid3DDrawingStyle;
                }
                set
                {
                    Owner._pyramid3DDrawingStyle = value;
                }
            }

            public RdlInt ThreeDRotationAngle
            {
                get
                {
                    return Owner._pyramid3DRotationAngle != null ? Owner._pyramid3DRotationAngle : c_DefPyramid3DRotationAngle;
                }
                set
                {
                    Owner._pyramid3DRotationAngle = value;
                }
            }

            public RdlEnum<ChartFunnelPyramidInsideLabelAlignment> InsideLabelAlignment
            {
                get
                {
                    return Owner._pyramidInsideLabelAlignment != null ? Owner._pyramidInsideLabelAlignment : c_DefPyramidInsideLabelAlignment;
                }
                set
                {
                    Owner._pyramidInsideLabelAlignment = value;
                }
            }

            public RdlEnum<ChartFunnelPyramidLabelStyle> LabelStyle
            {
                get
                {
                    return Owner._pyramidLabelStyle != null ? Owner._pyramidLabelStyle : c_DefPyramidLabelStyle;
                }
                set
                {
                    Owner._pyramidLabelStyle = value;
                }
            }

            public RdlInt MinPointHeight
            {
                get
                {
                    return Owner._pyramidMinPointHeight != null ? Owner._pyramidMinPointHeight : c_DefPyramidMinPointHeight;
                }
                set
                {
                    Owner._pyramidMinPointHeight = value;
                }
            }

            public RdlEnum<ChartFunnelPyramidOutsideLabelPlacement> OutsideLabelPlacement
            {
                get
                {
                    return Owner._pyramidOutsideLabelPlacement != null ? Owner._pyramidOutsideLabelPlacement : c_DefPyramidOutsideLabelPlacement;
                }
                set
                {
                    Owner._pyramidOutsideLabelPlacement = value;
                }
            }

            public RdlInt PointGap
            {
                get
                {
                    return Owner._pyramidPointGap != null ? Owner._pyramidPointGap : c_DefPyramidPointGap;
                }
                set
                {
                    Owner._pyramidPointGap = value;
                }
            }

            public RdlEnum<ChartPyramidValueType> ValueType
            {
                get
                {
                    // Linear while unset; no other view reads or writes this field.
                    return Owner._pyramidValueType != null ? Owner._pyramidValueType : c_DefPyramidValueType;
                }
                set
                {
                    Owner._pyramidValueType = value;
                }
            }
        }

        /// <summary>flags properties for <see cref="RangeProps"/>.</summary>
        public class RangeProps : PropsBase
        {
            /// <summary>
            /// The plain range view. It derives from PropsBase directly, not from RangePropsBase,
            /// so the pixel and point width settings are not written for plain or smooth range
            /// series.
            /// </summary>
            internal RangeProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Average);

            static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // Nothing is written by the base call, so EmptyPointValue is the first key for
                // plain and smooth range series.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
                this.SetEnum(context, ccs, "LabelStyle", Owner._labelStyle, ChartSeriesCustomPropertiesHostBase.c_LabelStyle);
            }

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Average while unset, unlike RangeColumnProps, which reads Zero from the same
                    // field.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                    Owner._emptyPointValue = value;
                }
            }


            /// <summary>Sets how data values are displayed in the label. See <see cref="ChartDataLabelPosition"/>.</summary>
            public RdlEnum<ChartDataLabelPosition> LabelStyle
            {
                get
                {
                    // Auto while unset; the field is shared with the area, line, column, scatter
                    // and polar/radar views.
                    return Owner._labelStyle != null ? Owner._labelStyle : c_DefLabelStyle;
                }
                set
                {
                    Owner._labelStyle = value;
                }
            }

        }

        /// <summary>flags properties for <see cref="RangeSmoothProps"/>.</summary>
        public class RangeSmoothProps : RangeProps
        {
            /// <summary>
            /// The plain range settings followed by LineTension.
            /// </summary>
            internal RangeSmoothProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            static readonly RdlFloat c_DefLineTension = new RdlFloat(0.5);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // RangeProps writes EmptyPointValue and LabelStyle first.
                base.SetSeriesProps(ccs, context);
                SetFloat(context, ccs, "LineTension", Owner._lineTension, ChartSeriesCustomPropertiesHostBase.c_LineTension);
            }

            public RdlFloat LineTension
            {
                get
                {
                    // 0.5 while unset; the field is shared with the smooth area and smooth line
                    // views.
                    return Owner._lineTension != null ? Owner._lineTension : c_DefLineTension;
                }
                set
                {
                    Owner._lineTension = value;
                }
            }
        }

        /// <summary>
        /// The base for the range column, bar, stock, candlestick, error bar and box plot views. It
        /// writes the maximum, minimum and fixed pixel widths and PointWidth, with the same
        /// defaults as ColumnBarPropsBase but without DrawingStyle or the depth settings.
        /// </summary>
        public abstract class RangePropsBase : PropsBase
        {
            internal RangePropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlInt c_DefMaxPixelPointWidth = RdlInt.Zero;

            static readonly RdlInt c_DefMinPixelPointWidth = RdlInt.Zero;

            static readonly RdlInt c_DefPixelPointWidth = RdlInt.Zero;

            static readonly RdlFloat c_DefPointWidth = new RdlFloat(0.8);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The base call is PropsBase's empty method, so these width keys start the chain
                // for every range subtype except Plain and Smooth.
                base.SetSeriesProps(ccs, context);

                SetInt(context, ccs, "MaxPixelPointWidth", Owner._maxPixelPointWidth, ChartSeriesCustomPropertiesHostBase.c_MaxPixelPointWidth);
                SetInt(context, ccs, "MinPixelPointWidth", Owner._minPixelPointWidth, ChartSeriesCustomPropertiesHostBase.c_MinPixelPointWidth);
                SetInt(context, ccs, "PixelPointWidth", Owner._pixelPointWidth, ChartSeriesCustomPropertiesHostBase.c_PixelPointWidth);
                // The order matches ColumnBarPropsBase: the three integer widths, then the float
                // PointWidth.
                SetFloat(context, ccs, "PointWidth", Owner._pointWidth, ChartSeriesCustomPropertiesHostBase.c_PointWidth);
            }


            public RdlInt MaxPixelPointWidth
            {
                get
                {
                    // Zero while unset. The column and bar views read and write the same field.
                    return Owner._maxPixelPointWidth != null ? Owner._maxPixelPointWidth : c_DefMaxPixelPointWidth;
                }
                set
                {
                    Owner._maxPixelPointWidth = value;
                }
            }

            public RdlInt MinPixelPointWidth
            {
                get
                {
                    return Owner._minPixelPointWidth != null ? Owner._minPixelPointWidth : c_DefMinPixelPointWidth;
                }
                set
                {
                    Owner._minPixelPointWidth = value;
                }
            }

            public RdlInt PixelPointWidth
            {
                get
                {
                    return Owner._pixelPointWidth != null ? Owner._pixelPointWidth : c_DefPixelPointWidth;
                }
                set
                {
                    Owner._pixelPointWidth = value;
                }
            }

            public RdlFloat PointWidth
            {
                get
                {
                    // 0.8 while unset, the same as the column and bar views.
                    return Owner._pointWidth != null ? Owner._pointWidth : c_DefPointWidth;
                }
                set
                {
                    Owner._pointWidth = value;
                }
            }
        }

        /// <summary>flags properties for <see cref="RangeColumnProps"/>.</summary>
        public class RangeColumnProps : RangePropsBase
        {
            /// <summary>
            /// Adds DrawingStyle, DrawSideBySide and EmptyPointValue after the width settings. It
            /// is also the base of RangeBarProps.
            /// </summary>
            internal RangeColumnProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartSeriesDrawingStyle> c_DefDrawingStyle = new RdlEnum<ChartSeriesDrawingStyle>(ChartSeriesDrawingStyle.Default);

            static readonly RdlEnum<TriState> c_DefDrawSideBySide = TriState.Auto;

            /// <summary>
            /// Zero here, while ColumnProps and BarProps read Average from the same field as long
            /// as it is unset.
            /// </summary>
            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Zero);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The width settings from RangePropsBase are written first.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "DrawingStyle", Owner._drawingStyle, ChartSeriesCustomPropertiesHostBase.c_DrawingStyle);
                this.SetEnum(context, ccs, "DrawSideBySide", Owner._drawSideBySide, ChartSeriesCustomPropertiesHostBase.c_DrawSideBySide);
                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
            }

            /// <summary>How to draw chart bars or columns. See <see cref="ChartSeriesDrawingStyle"/>.</summary>
            public RdlEnum<ChartSeriesDrawingStyle> DrawingStyle
            {
                get
                {
                    // Default while unset, the same as the column and bar views for this shared
                    // field.
                    return Owner._drawingStyle != null ? Owner._drawingStyle : c_DefDrawingStyle;
                }
                set
                {
                    Owner._drawingStyle = value;
                }
            }

            /// <summary>If set to <see langword="true" /> indicates that [draw chart bars or columns side by side.</summary>
            /// <remarks>If the Style is set to Normal or not specified, in cases where several plots are to draw at the same category value, they will be drawn side by side. Otherwise, each series at the same category value is drawn overlapped. The value of this property has no effect on the Stacked and Stacked100 styles. On those styles this property is always considered False.</remarks>
            public RdlEnum<TriState> DrawSideBySide
            {
                get
                {
                    return Owner._drawSideBySide != null ? Owner._drawSideBySide : c_DefDrawSideBySide;
                }
                set
                {
                    Owner._drawSideBySide = value;
                }
            }

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Example: with the field unset this returns Zero, while
                    // Column.EmptyPointValue on the same instance returns Average. Once either is
                    // assigned, both return the assigned value.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                    Owner._emptyPointValue = value;
                }
            }
        }

        /// <summary>flags properties for <see cref="RangeBarProps"/>.</summary>
        public class RangeBarProps : RangeColumnProps
        {
            /// <summary>
            /// Derives from RangeColumnProps rather than BarPropsBase. It writes the range column
            /// settings and then BarLabelStyle, using its own Center default instead of
            /// GetDefBarLabelStyle.
            /// </summary>
            internal RangeBarProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartBarLabelStyle> c_DefBarLabelStyle = new RdlEnum<ChartBarLabelStyle>(ChartBarLabelStyle.Center);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The range column chain runs first, so the widths, drawing style, side-by-side
                // and empty point keys come before the label style.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "BarLabelStyle", Owner._barLabelStyle, ChartSeriesCustomPropertiesHostBase.c_BarLabelStyle);
            }

            /// <summary>Sets how within a vertical bar data values is displayed with regard to the bar. See <see cref="ChartBarLabelStyle"/>.</summary>
            public RdlEnum<ChartBarLabelStyle> BarLabelStyle
            {
                get
                {
                    // Center while unset. A value set through Bar or BarStacked is returned here
                    // too, since the field is shared.
                    return Owner._barLabelStyle != null ? Owner._barLabelStyle : c_DefBarLabelStyle;
                }
                set
                {
                    Owner._barLabelStyle = value;
                }
            }
        }

        /// <summary>flags properties for <see cref="RangeStockProps"/>.</summary>
        public class RangeStockProps : RangePropsBase
        {
            /// <summary>
            /// Writes LabelValueType, OpenCloseStyle and ShowOpenClose after the width settings.
            /// </summary>
            internal RangeStockProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartLabelValueType> c_DefLabelValueType = new RdlEnum<ChartLabelValueType>(ChartLabelValueType.Close);

            static readonly RdlEnum<ChartOpenCloseStyle> c_DefOpenCloseStyle = new RdlEnum<ChartOpenCloseStyle>(ChartOpenCloseStyle.Line);

            static readonly RdlEnum<ChartShowOpenClose> c_DefShowOpenClose = new RdlEnum<ChartShowOpenClose>(ChartShowOpenClose.Both);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The width settings are written first by RangePropsBase.
                base.SetSeriesProps(ccs, context);
                this.SetEnum(context, ccs, "LabelValueType", Owner._labelValueType, ChartSeriesCustomPropertiesHostBase.c_LabelValueType);
                this.SetEnum(context, ccs, "OpenCloseStyle", Owner._openCloseStyle, ChartSeriesCustomPropertiesHostBase.c_OpenCloseStyle);
                this.SetEnum(context, ccs, "ShowOpenClose", Owner._showOpenClose, ChartSeriesCustomPropertiesHostBase.c_ShowOpenClose);
            }

            /// <summary>Sets the value that the combo stick should display. See <see cref="ChartLabelValueType"/>.</summary>
            /// <remarks>The default value for LabelValueType member is ChartLabelValueType.Close </remarks>
            public RdlEnum<ChartLabelValueType> LabelValueType
            {
                get
                {
                    // Close while unset; the candlestick view shares this field and default.
                    return Owner._labelValueType != null ? Owner._labelValueType : c_DefLabelValueType;
                }
                set
                {
                    Owner._labelValueType = value;
                }
            }

            /// <summary>Sets how the open and close data points will be presented. See <see cref="ChartOpenCloseStyle"/>.</summary>
            /// <remarks>This option works together with the ShpwOpenClose option. You can display open, close, open and close, or none of these values.</remarks>
            public RdlEnum<ChartOpenCloseStyle> OpenCloseStyle
            {
                get
                {
                    // Line while unset; only this view uses the field.
                    return Owner._openCloseStyle != null ? Owner._openCloseStyle : c_DefOpenCloseStyle;
                }
                set
                {
                    Owner._openCloseStyle = value;
                }
            }

            /// <summary>Attribute used to display the open and close values of the high-low-open-close chart. See <see cref="ChartShowOpenClose"/>.</summary>
            /// <remarks>You can display open value, close value, open and close values, or none of these values.</remarks>
            public RdlEnum<ChartShowOpenClose> ShowOpenClose
            {
                get
                {
                    // Both while unset; only this view uses the field.
                    return Owner._showOpenClose != null ? Owner._showOpenClose : c_DefShowOpenClose;
                }
                set
                {
                    Owner._showOpenClose = value;
                }
            }
        }

        /// <summary>flags properties for <see cref="RangeCandlestickProps"/>.</summary>
        public class RangeCandlestickProps : RangePropsBase
        {
            /// <summary>
            /// Writes LabelValueType and the two price colours after the width settings.
            /// LabelValueType shares its field and its Close default with RangeStockProps.
            /// </summary>
            internal RangeCandlestickProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<ChartLabelValueType> c_DefLabelValueType = new RdlEnum<ChartLabelValueType>(ChartLabelValueType.Close);

            static readonly RdlColor c_DefPriceDownColor = RdlColor.Predefined.Empty;

            static readonly RdlColor c_DefPriceUpColor = RdlColor.Predefined.Empty;

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The width settings come first, then the label value type, the down colour and
                // the up colour.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "LabelValueType", Owner._labelValueType, ChartSeriesCustomPropertiesHostBase.c_LabelValueType);
                SetColor(context, ccs, "PriceDownColor", Owner._priceDownColor, ChartSeriesCustomPropertiesHostBase.c_PriceDownColor);
                SetColor(context, ccs, "PriceUpColor", Owner._priceUpColor, ChartSeriesCustomPropertiesHostBase.c_PriceUpColor);
            }

            /// <summary>Sets the value that the combo stick should display. See <see cref="ChartLabelValueType"/>.</summary>
            /// <remarks>The default value for LabelValueType member is ChartLabelValueType.Close </remarks>
            public RdlEnum<ChartLabelValueType> LabelValueType
            {
                get
                {
                    return Owner._labelValueType != null ? Owner._labelValueType : c_DefLabelValueType;
                }
                set
                {
                    Owner._labelValueType = value;
                }
            }

            /// <summary>Sets the candlestick box color when price is down.</summary>
            /// <remarks>In a candlestick chart, the color of the candlestick box indicates whether the price went up or down from open to close. The PriceDownColor setting is used when the price goes down.</remarks>
            public RdlColor PriceDownColor
            {
                get
                {
                    // The predefined empty colour while unset; the up colour below behaves the
                    // same.
                    return Owner._priceDownColor != null ? Owner._priceDownColor : c_DefPriceDownColor;
                }
                set
                {
                    Owner._priceDownColor = value;
                }
            }

            /// <summary>Sets the candlestick box color when price is up.</summary>
            /// <remarks>In a candlestick chart, the color of the candlestick box indicates whether the price went up or down from open to close. The PriceUpColor setting is used when the price goes up.</remarks>
            public RdlColor PriceUpColor
            {
                get
                {
                    return Owner._priceUpColor != null ? Owner._priceUpColor : c_DefPriceUpColor;
                }
                set
                {
                    Owner._priceUpColor = value;
                }
            }
        }

        /// <summary>
        /// Writes DrawSideBySide and then the four error-bar fields after the width settings.
        /// </summary>
        public class RangeErrorBarProps : RangePropsBase
        {
            internal RangeErrorBarProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<TriState> c_DefDrawSideBySide = TriState.Auto;

            static readonly RdlEnum<ChartErrorBarCenterMarkerStyle> c_DefErrorBarCenterMarkerStyle = new RdlEnum<ChartErrorBarCenterMarkerStyle>(ChartErrorBarCenterMarkerStyle.Line);

            static readonly RdlString c_DefErrorBarSeries = RdlString.Empty;

            static readonly RdlEnum<ChartErrorBarStyle> c_DefErrorBarStyle = new RdlEnum<ChartErrorBarStyle>(ChartErrorBarStyle.Both);

            static readonly RdlEnum<ChartErrorBarType> c_DefErrorBarType = new RdlEnum<ChartErrorBarType>(ChartErrorBarType.StandardError);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // RangePropsBase's width settings precede the side-by-side key.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "DrawSideBySide", Owner._drawSideBySide, ChartSeriesCustomPropertiesHostBase.c_DrawSideBySide);
                this.SetEnum(context, ccs, "ErrorBarCenterMarkerStyle", Owner._errorBarCenterMarkerStyle, ChartSeriesCustomPropertiesHostBase.c_ErrorBarCenterMarkerStyle);
                // The series name is written as a string with SetString; an empty string is the
                // default reading.
                SetString(context, ccs, "ErrorBarSeries", Owner._errorBarSeries, ChartSeriesCustomPropertiesHostBase.c_ErrorBarSeries);
                this.SetEnum(context, ccs, "ErrorBarStyle", Owner._errorBarStyle, ChartSeriesCustomPropertiesHostBase.c_ErrorBarStyle);
                this.SetEnum(context, ccs, "ErrorBarType", Owner._errorBarType, ChartSeriesCustomPropertiesHostBase.c_ErrorBarType);
            }




            public RdlEnum<TriState> DrawSideBySide
            {
                // Auto while unset, shared with the column, bar and other range views.
                get { return Owner._drawSideBySide != null ? Owner._drawSideBySide : c_DefDrawSideBySide; }
                set { Owner._drawSideBySide = value; }
            }

            public RdlEnum<ChartErrorBarCenterMarkerStyle> CenterMarkerStyle
            {
                // Line while unset; only this view uses the field.
                get { return Owner._errorBarCenterMarkerStyle != null ? Owner._errorBarCenterMarkerStyle : c_DefErrorBarCenterMarkerStyle; }
                set { Owner._errorBarCenterMarkerStyle = value; }
            }

            public RdlString Series
            {
                // Holds a series name as a string, unlike the Series type of the ccs parameter. It
                // reads as an empty string while unset.
                get { return Owner._errorBarSeries != null ? Owner._errorBarSeries : c_DefErrorBarSeries; }
                set { Owner._errorBarSeries = value; }
            }

            public RdlEnum<ChartErrorBarStyle> Style
            {
                // Both while unset.
                get { return Owner._errorBarStyle != null ? Owner._errorBarStyle : c_DefErrorBarStyle; }
                set { Owner._errorBarStyle = value; }
            }

            public RdlEnum<ChartErrorBarType> Type
            {
                // StandardError while unset.
                get { return Owner._errorBarType != null ? Owner._errorBarType : c_DefErrorBarType; }
                set { Owner._errorBarType = value; }
            }
        }

        /// <summary>flags properties for <see cref="RangeBoxPlotProps"/>.</summary>
        public class RangeBoxPlotProps : RangePropsBase
        {
            /// <summary>
            /// Writes DrawSideBySide and then the six box-plot fields after the width settings.
            /// </summary>
            internal RangeBoxPlotProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            {
            }

            static readonly RdlEnum<TriState> c_DefDrawSideBySide = TriState.Auto;

            static readonly RdlInt c_DefBoxPlotPercentile = new RdlInt(25);

            static readonly RdlString c_DefBoxPlotSeries = RdlString.Empty;

            static readonly RdlBool c_DefBoxPlotShowAverage = RdlBool.True;

            static readonly RdlBool c_DefBoxPlotShowMedian = RdlBool.True;

            static readonly RdlBool c_DefBoxPlotShowUnusualValues = RdlBool.True;

            static readonly RdlInt c_DefBoxPlotWhiskerPercentile = new RdlInt(10);


            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The width settings come first, so the box-plot keys follow them and the
                // side-by-side key.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "DrawSideBySide", Owner._drawSideBySide, ChartSeriesCustomPropertiesHostBase.c_DrawSideBySide);
                SetInt(context, ccs, "BoxPlotPercentile", Owner._boxPlotPercentile, ChartSeriesCustomPropertiesHostBase.c_BoxPlotPercentile);
                // The analysed series name goes through SetString, and the three show flags
                // through SetBool.
                SetString(context, ccs, "BoxPlotSeries", Owner._boxPlotSeries, ChartSeriesCustomPropertiesHostBase.c_BoxPlotSeries);
                SetBool(context, ccs, "BoxPlotShowAverage", Owner._boxPlotShowAverage, ChartSeriesCustomPropertiesHostBase.c_BoxPlotShowAverage);
                SetBool(context, ccs, "BoxPlotShowMedian", Owner._boxPlotShowMedian, ChartSeriesCustomPropertiesHostBase.c_BoxPlotShowMedian);
                SetBool(context, ccs, "BoxPlotShowUnusualValues", Owner._boxPlotShowUnusualValues, ChartSeriesCustomPropertiesHostBase.c_BoxPlotShowUnusualValues);
                SetInt(context, ccs, "BoxPlotWhiskerPercentile", Owner._boxPlotWhiskerPercentile, ChartSeriesCustomPropertiesHostBase.c_BoxPlotWhiskerPercentile);
            }

            /// <summary>If set to <see langword="true" /> indicates that [draw chart bars or columns side by side.</summary>
            /// <remarks>If the Style is set to Normal or not specified, in cases where several plots are to draw at the same category value, they will be drawn side by side. Otherwise, each series at the same category value is drawn overlapped. The value of this property has no effect on the Stacked and Stacked100 styles. On those styles this property is always considered False.</remarks>
            public RdlEnum<TriState> DrawSideBySide
            {
                get
                {
                    // Auto while unset, shared with the column, bar, range column and error bar
                    // views.
                    return Owner._drawSideBySide != null ? Owner._drawSideBySide : c_DefDrawSideBySide;
                }
                set
                {
                    Owner._drawSideBySide = value;
                }
            }

            /// <summary>Sets the percentile size of the box which represents all the data points that fall between the lower and upper quartiles.</summary>
            public RdlInt Percentile
            {
                get
                {
                    // 25 while unset.
                    return Owner._boxPlotPercentile != null ? Owner._boxPlotPercentile : c_DefBoxPlotPercentile;
                }
                set
                {
                    Owner._boxPlotPercentile = value;
                }
            }

            /// <summary>Name of the series that is used for the analysis of the box plot series.</summary>
            public RdlString Series
            {
                get
                {
                    // An empty string while unset.
                    return Owner._boxPlotSeries != null ? Owner._boxPlotSeries : c_DefBoxPlotSeries;
                }
                set
                {
                    Owner._boxPlotSeries = value;
                }
            }

            /// <summary>Attribute that determines whether a line that indicates the average value. </summary>
            public RdlBool ShowAverage
            {
                get
                {
                    // True while unset; ShowMedian and ShowUnusualValues below default to true as
                    // well.
                    return Owner._boxPlotShowAverage != null ? Owner._boxPlotShowAverage : c_DefBoxPlotShowAverage;
                }
                set
                {
                    Owner._boxPlotShowAverage = value;
                }
            }

            /// <summary>Attribute that determines whether a line is drawn on the median value within the box.</summary>
            public RdlBool ShowMedian
            {
                get
                {
                    return Owner._boxPlotShowMedian != null ? Owner._boxPlotShowMedian : c_DefBoxPlotShowMedian;
                }
                set
                {
                    Owner._boxPlotShowMedian = value;
                }
            }

            /// <summary>Attribute that determines whether unusual values, or outliers, are displayed. These unusual values are outside the range of the whisker percentile.</summary>
            public RdlBool ShowUnusualValues
            {
                get
                {
                    return Owner._boxPlotShowUnusualValues != null ? Owner._boxPlotShowUnusualValues : c_DefBoxPlotShowUnusualValues;
                }
                set
                {
                    Owner._boxPlotShowUnusualValues = value;
                }
            }

            /// <summary>Sets the percentile value that indicates the top and bottom whiskers.</summary>
            public RdlInt WhiskerPercentile
            {
                get
                {
                    // 10 while unset.
                    return Owner._boxPlotWhiskerPercentile != null ? Owner._boxPlotWhiskerPercentile : c_DefBoxPlotWhiskerPercentile;
                }
                set
                {
                    Owner._boxPlotWhiskerPercentile = value;
                }
            }
        }

        /// <summary>
        /// The scatter view and the base of ScatterBubbleProps. After the depth settings it writes
        /// EmptyPointValue, defaulting to Zero, and LabelStyle.
        /// </summary>
        public class ScatterProps : ThreeDPropsBase
        {
            internal ScatterProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Zero);

            static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // ThreeDPropsBase writes the depth keys first.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
                this.SetEnum(context, ccs, "LabelStyle", Owner._labelStyle, ChartSeriesCustomPropertiesHostBase.c_LabelStyle);
            }

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Zero while unset, where the area and line views read Average from the same
                    // field.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                    Owner._emptyPointValue = value;
                }
            }


            /// <summary>Sets how data values are displayed in the label. See <see cref="ChartDataLabelPosition"/>.</summary>
            public RdlEnum<ChartDataLabelPosition> LabelStyle
            {
                get
                {
                    // Auto while unset.
                    return Owner._labelStyle != null ? Owner._labelStyle : c_DefLabelStyle;
                }
                set
                {
                    Owner._labelStyle = value;
                }
            }
        }

        /// <summary>
        /// Adds the five bubble settings after everything ScatterProps writes.
        /// </summary>
        public class ScatterBubbleProps : ScatterProps
        {
            internal ScatterBubbleProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            /// <summary>
            /// The maximum size and maximum scale default to 15, and the minimum size and minimum
            /// scale to 3.
            /// </summary>
            static readonly RdlInt c_DefBubbleMaxSize = new RdlInt(15);

            static readonly RdlInt c_DefBubbleMinSize = new RdlInt(3);

            static readonly RdlInt c_DefBubbleScaleMax = new RdlInt(15);

            static readonly RdlInt c_DefBubbleScaleMin = new RdlInt(3);

            static readonly RdlBool c_DefBubbleUseSizeForLabel = RdlBool.False;

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The scatter chain, including the depth keys, runs before the bubble keys.
                base.SetSeriesProps(ccs, context);

                SetInt(context, ccs, "BubbleMaxSize", Owner._bubbleMaxSize, ChartSeriesCustomPropertiesHostBase.c_BubbleMaxSize);
                SetInt(context, ccs, "BubbleMinSize", Owner._bubbleMinSize, ChartSeriesCustomPropertiesHostBase.c_BubbleMinSize);
                SetInt(context, ccs, "BubbleScaleMax", Owner._bubbleScaleMax, ChartSeriesCustomPropertiesHostBase.c_BubbleScaleMax);
                SetInt(context, ccs, "BubbleScaleMin", Owner._bubbleScaleMin, ChartSeriesCustomPropertiesHostBase.c_BubbleScaleMin);
                // The only bool among the bubble keys, written last with SetBool.
                SetBool(context, ccs, "BubbleUseSizeForLabel", Owner._bubbleUseSizeForLabel, ChartSeriesCustomPropertiesHostBase.c_BubbleUseSizeForLabel);
            }

            public RdlInt MaxSize
            {
                // 15 while unset; assigning null restores that reading.
                get { return Owner._bubbleMaxSize != null ? Owner._bubbleMaxSize : c_DefBubbleMaxSize; }
                set { Owner._bubbleMaxSize = value; }
            }

            public RdlInt MinSize
            {
                // 3 while unset; assigning null restores that reading.
                get { return Owner._bubbleMinSize != null ? Owner._bubbleMinSize : c_DefBubbleMinSize; }
                set { Owner._bubbleMinSize = value; }
            }

            public RdlInt ScaleMax
            {
                get { return Owner._bubbleScaleMax != null ? Owner._bubbleScaleMax : c_DefBubbleScaleMax; }
                set { Owner._bubbleScaleMax = value; }
            }

            public RdlInt ScaleMin
            {
                get { return Owner._bubbleScaleMin != null ? Owner._bubbleScaleMin : c_DefBubbleScaleMin; }
                set { Owner._bubbleScaleMin = value; }
            }

            public RdlBool UseSizeForLabel
            {
                get { return Owner._bubbleUseSizeForLabel != null ? Owner._bubbleUseSizeForLabel : c_DefBubbleUseSizeForLabel; }
                set { Owner._bubbleUseSizeForLabel = value; }
            }
        }

        /// <summary>
        /// The shared base for polar and radar. It derives directly from PropsBase, so no depth or
        /// width settings are written. It writes EmptyPointValue, LabelStyle, AreaDrawingStyle and
        /// CircularLabelsStyle before the subclass adds its drawing style.
        /// </summary>
        public abstract class PolarRadarPropsBase : PropsBase
        {
            internal PolarRadarPropsBase(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            static readonly RdlEnum<ChartSeriesEmptyPointValue> c_DefEmptyPointValue = new RdlEnum<ChartSeriesEmptyPointValue>(ChartSeriesEmptyPointValue.Zero);

            static readonly RdlEnum<ChartDataLabelPosition> c_DefLabelStyle = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);

            static readonly RdlEnum<ChartAreaDrawingStyle> c_DefAreaDrawingStyle = new RdlEnum<ChartAreaDrawingStyle>(ChartAreaDrawingStyle.Circle);

            static readonly RdlEnum<ChartCircularLabelsStyle> c_DefCircularLabelsStyle = new RdlEnum<ChartCircularLabelsStyle>(ChartCircularLabelsStyle.Auto);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // PropsBase's empty base runs first, so EmptyPointValue is the first key for polar
                // and radar series.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "EmptyPointValue", Owner._emptyPointValue, ChartSeriesCustomPropertiesHostBase.c_EmptyPointValue);
                this.SetEnum(context, ccs, "LabelStyle", Owner._labelStyle, ChartSeriesCustomPropertiesHostBase.c_LabelStyle);

                // The two polar-specific keys follow the empty point and label style keys.
                this.SetEnum(context, ccs, "AreaDrawingStyle", Owner._areaDrawingStyle, ChartSeriesCustomPropertiesHostBase.c_AreaDrawingStyle);
                this.SetEnum(context, ccs, "CircularLabelsStyle", Owner._circularLabelsStyle, ChartSeriesCustomPropertiesHostBase.c_CircularLabelsStyle);
            }

            /// <summary>Indicates that series data point has empty value (<see langword="null" />). See <see cref="ChartSeriesEmptyPointValue"/>.</summary>
            public RdlEnum<ChartSeriesEmptyPointValue> EmptyPointValue
            {
                get
                {
                    // Zero while unset, matching the scatter and range column views.
                    return Owner._emptyPointValue != null ? Owner._emptyPointValue : c_DefEmptyPointValue;
                }
                set
                {
                    Owner._emptyPointValue = value;
                }
            }


            /// <summary>Sets how data values are displayed in the label. See <see cref="ChartDataLabelPosition"/>.</summary>
            public RdlEnum<ChartDataLabelPosition> LabelStyle
            {
                get
                {
                    return Owner._labelStyle != null ? Owner._labelStyle : c_DefLabelStyle;
                }
                set
                {
                    Owner._labelStyle = value;
                }
            }

            public RdlEnum<ChartAreaDrawingStyle> AreaDrawingStyle
            {
                // Circle while unset.
                get { return Owner._areaDrawingStyle != null ? Owner._areaDrawingStyle : c_DefAreaDrawingStyle; }
                set { Owner._areaDrawingStyle = value; }
            }

            public RdlEnum<ChartCircularLabelsStyle> CircularLabelsStyle
            {
                // Auto while unset.
                get { return Owner._circularLabelsStyle != null ? Owner._circularLabelsStyle : c_DefCircularLabelsStyle; }
                set { Owner._circularLabelsStyle = value; }
            }
        }

        /// <summary>
        /// Adds PolarDrawingStyle, defaulting to Line, after the shared polar/radar keys.
        /// </summary>
        public class PolarProps : PolarRadarPropsBase
        {
            internal PolarProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            static readonly RdlEnum<ChartPolarDrawingStyle> c_DefPolarDrawingStyle = new RdlEnum<ChartPolarDrawingStyle>(ChartPolarDrawingStyle.Line);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The four shared polar/radar keys are written before this one.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "PolarDrawingStyle", Owner._polarDrawingStyle, ChartSeriesCustomPropertiesHostBase.c_PolarDrawingStyle);
            }

            public RdlEnum<ChartPolarDrawingStyle> PolarDrawingStyle
            {
                // Line while unset; only this view uses the field.
                get { return Owner._polarDrawingStyle != null ? Owner._polarDrawingStyle : c_DefPolarDrawingStyle; }
                set { Owner._polarDrawingStyle = value; }
            }
        }

        /// <summary>
        /// Adds RadarDrawingStyle, defaulting to Area, after the shared polar/radar keys.
        /// </summary>
        public class RadarProps : PolarRadarPropsBase
        {
            internal RadarProps(ChartSeriesCustomProperties owner)
                :
                base(owner)
            { }

            static readonly RdlEnum<ChartRadarDrawingStyle> c_DefRadarDrawingStyle = new RdlEnum<ChartRadarDrawingStyle>(ChartRadarDrawingStyle.Area);

            internal override void SetSeriesProps(Series ccs, IScriptContext context)
            {
                // The four shared polar/radar keys are written before this one.
                base.SetSeriesProps(ccs, context);

                this.SetEnum(context, ccs, "RadarDrawingStyle", Owner._radarDrawingStyle, ChartSeriesCustomPropertiesHostBase.c_RadarDrawingStyle);
            }

            public RdlEnum<ChartRadarDrawingStyle> RadarDrawingStyle
            {
                // Area while unset; only this view uses the field.
                get { return Owner._radarDrawingStyle != null ? Owner._radarDrawingStyle : c_DefRadarDrawingStyle; }
                set { Owner._radarDrawingStyle = value; }
            }
        }

        #endregion

        #region properties
        /// <summary>Gets column or bar (<see cref="ChartSeriesCustomPropertiesHostBase.c_BarLabelStyle" />) data point properties.</summary>
        /// <value> The bar.</value>
        public ColumnProps Column
        {
            // Returns the view created in the constructor. The field is never reassigned, so the
            // same object comes back for the lifetime of this instance.
            get { return _column; }
        }

        /// <summary>Gets stacked column <see cref="ChartSeriesCustomPropertiesHostBase.c_ShowColumnAs">ShowColumnAs</see> data point properties.</summary>
        /// <value> The columnstacked.</value>
        public ColumnStackedProps ColumnStacked
        {
            // Same object each time. Values set through it land in the shared fields, so they also
            // show up in ColumnPercentStacked and, for StackedGroupName, in BarStacked.
            get { return _columnStacked; }
        }

        /// <summary>Gets percent stacked column <see cref="ChartSeriesCustomPropertiesHostBase.c_ShowColumnAs">ShowColumnAs</see> data point properties.</summary>
        /// <value> The columnpercentstacked.</value>
        public ColumnPercentStackedProps ColumnPercentStacked
        {
            get { return _columnPercentStacked; }
        }

        /// <summary>Gets data point properties.</summary>
        /// <value> The line.</value>
        public LineProps Line
        {
            get { return _line; }
        }

        /// <summary>Gets smooth line data point properties.</summary>
        /// <value> The linesmooth.</value>
        public LineSmoothProps LineSmooth
        {
            get { return _lineSmooth; }
        }

        /// <summary>Gets connected line data point properties.</summary>
        /// <value> The linestepped.</value>
        public LineSteppedProps LineStepped
        {
            get { return _lineStepped; }
        }

        /// <summary>Gets <see cref="Pie"/> (<see cref="ChartSeriesSubtype.Plain" />) and <see cref="ChartCollectedStyle"/> (<see cref="ChartCollectedStyle.SingleSlice" />) data point properties.</summary>
        /// <value> The pie.</value>
        public PieProps Pie
        {
            // The pie view, which GetProps also returns for the Shape/ExplodedPie pair.
            get { return _pie; }
        }

        /// <summary>Gets <see cref="Pie"/> (<see cref="ChartSeriesSubtype.Doughnut" />) and <see cref="ChartCollectedStyle"/> (<see cref="ChartCollectedStyle.SingleSlice" />) data point properties.</summary>
        /// <value> The doughnut.</value>
        public DoughnutProps Doughnut
        {
            // The doughnut view. It exposes every pie setting as well, and they share the pie's
            // fields.
            get { return _doughnut; }
        }

        /// <summary>Gets <see cref="Funnel"/> (<see cref="ChartSeriesSubtype.Funnel" />) chart data point properties.</summary>
        /// <value> The funnel.</value>
        public FunnelProps Funnel
        {
            get { return _funnel; }
        }

        /// <summary>Gets <see cref="Pyramid"/> (<see cref="ChartSeriesSubtype.Pyramid" />) chart data point properties.</summary>
        /// <value> The pyramid.</value>
        public PyramidProps Pyramid
        {
            get { return _pyramid; }
        }

        /// <summary>Gets <see cref="Bar"/> (<see cref="ChartSeriesType.Bar" />) chart data point properties.</summary>
        /// <value> The bar.</value>
        public BarProps Bar
        {
            // The plain bar view; its BarLabelStyle reads Outside while the field is unset.
            get { return _bar; }
        }

        /// <summary>Gets <see cref="BarStacked"/> (<see cref="ChartSeriesType.Bar" />) chart data point properties.</summary>
        /// <value> The barstacked.</value>
        public BarStackedProps BarStacked
        {
            get { return _barStacked; }
        }

        /// <summary>Gets <see cref="BarPercentStacked"/> (<see cref="ChartSeriesType.Bar" />) chart data point properties.</summary>
        /// <value> The barpercentstacked.</value>
        public BarPercentStackedProps BarPercentStacked
        {
            get { return _barPercentStacked; }
        }

        /// <summary>Gets <see cref="Area"/> (<see cref="ChartSeriesType.Area" />) chart data point properties.</summary>
        /// <value> The area.</value>
        public AreaProps Area
        {
            get { return _area; }
        }

        /// <summary>Gets <see cref="AreaSmooth"/> (<see cref="ChartSeriesType.Area" />) chart data point properties.</summary>
        /// <value> The areasmooth.</value>
        public AreaSmoothProps AreaSmooth
        {
            get { return _areaSmooth; }
        }

        /// <summary>Gets <see cref="AreaStacked"/> (<see cref="ChartSeriesType.Area" />) chart data point properties.</summary>
        /// <value> The areastacked.</value>
        public AreaStackedProps AreaStacked
        {
            get { return _areaStacked; }
        }

        /// <summary>Gets <see cref="AreaPercentStacked"/> (<see cref="ChartSeriesType.Area" />) chart data point properties.</summary>
        /// <value> The areapercentstacked.</value>
        public AreaPercentStackedProps AreaPercentStacked
        {
            get { return _areaPercentStacked; }
        }

        /// <summary>Gets <see cref="Range"/> (<see cref="ChartSeriesSubtype.Plain" />) chart data point properties.</summary>
        /// <value> The range.</value>
        public RangeProps Range
        {
            // The plain range view, which writes no width settings.
            get { return _range; }
        }

        /// <summary>Gets <see cref="RangeSmooth"/> (<see cref="ChartSeriesSubtype.Smooth" />) chart data point properties.</summary>
        /// <value> The rangesmooth.</value>
        public RangeSmoothProps RangeSmooth
        {
            get { return _rangeSmooth; }
        }

        /// <summary>Gets <see cref="RangeColumn"/> (<see cref="ChartSeriesSubtype.Column" />) chart data point properties.</summary>
        /// <value> The rangecolumn.</value>
        public RangeColumnProps RangeColumn
        {
            get { return _rangeColumn; }
        }

        /// <summary>Gets <see cref="RangeBar"/> (<see cref="ChartSeriesSubtype.Bar" />) chart data point properties.</summary>
        /// <value> The rangebar.</value>
        public RangeBarProps RangeBar
        {
            get { return _rangeBar; }
        }

        /// <summary>Gets <see cref="RangeCandlestick"/> (<see cref="ChartSeriesSubtype.Candlestick" />) chart data point properties.</summary>
        /// <value> The rangecandlestick.</value>
        public RangeCandlestickProps RangeCandlestick
        {
            get { return _rangeCandlestick; }
        }

        /// <summary>Gets <see cref="RangeBoxPlot"/> (<see cref="ChartSeriesSubtype.BoxPlot" />) chart data point properties.</summary>
        /// <value> The rangeboxplot.</value>
        public RangeBoxPlotProps RangeBoxPlot
        {
            get { return _rangeBoxPlot; }
        }

        /// <summary>Gets <see cref="RangeErrorBar"/> (<see cref="ChartSeriesSubtype.ErrorBar" />) chart data point properties.</summary>
        /// <value> The rangeerrorbar.</value>
        public RangeErrorBarProps RangeErrorBar
        {
            // The error bar view. Its Series property is a string naming a series, not a chart
            // Series object.
            get { return _rangeErrorBar; }
        }

        /// <summary>Gets <see cref="RangeStock"/> (<see cref="ChartSeriesSubtype.Stock" />) chart data point properties.</summary>
        /// <value> The rangestock.</value>
        public RangeStockProps RangeStock
        {
            get { return _rangeStock; }
        }

        /// <summary>Gets <see cref="Scatter"/> (<see cref="ChartSeriesSubtype.Plain" />) chart data point properties.</summary>
        /// <value> The scatter.</value>
        public ScatterProps Scatter
        {
            get { return _scatter; }
        }

        /// <summary>Gets <see cref="Scatter"/> (<see cref="ChartSeriesSubtype.Bubble" />) chart data point properties.</summary>
        /// <value> The scatterbubble.</value>
        public ScatterBubbleProps ScatterBubble
        {
            get { return _scatterBubble; }
        }

        /// <summary>Gets <see cref="Polar"/> (<see cref="ChartSeriesSubtype.Plain" />) chart data point properties.</summary>
        /// <value> The polar.</value>
        public PolarProps Polar
        {
            // The polar view; the radar view shares its empty point, label style, area drawing
            // style and circular label settings.
            get { return _polar; }
        }

        /// <summary>Gets <see cref="Radar"/> (<see cref="ChartSeriesSubtype.Radar" />) chart data point properties.</summary>
        /// <value> The radar.</value>
        public RadarProps Radar
        {
            get { return _radar; }
        }
        #endregion

        #region members

        /// <summary>
        /// One view per supported type and subtype pair, created in the constructor and never
        /// reassigned. AssignFrom leaves them as they are because they already point at this
        /// instance.
        /// </summary>
        private ColumnProps _column;
        private ColumnStackedProps _columnStacked;
        private ColumnPercentStackedProps _columnPercentStacked;
        private LineProps _line;
        private LineSmoothProps _lineSmooth;
        private LineSteppedProps _lineStepped;
        private PieProps _pie;
        private DoughnutProps _doughnut;
        private FunnelProps _funnel;
        private PyramidProps _pyramid;
        private BarProps _bar;
        private BarStackedProps _barStacked;
        private BarPercentStackedProps _barPercentStacked;
        private AreaProps _area;
        private AreaSmoothProps _areaSmooth;
        private AreaStackedProps _areaStacked;
        private AreaPercentStackedProps _areaPercentStacked;
        private RangeProps _range;
        private RangeSmoothProps _rangeSmooth;
        private RangeColumnProps _rangeColumn;
        private RangeBarProps _rangeBar;
        private RangeCandlestickProps _rangeCandlestick;
        private RangeBoxPlotProps _rangeBoxPlot;
        private RangeErrorBarProps _rangeErrorBar;
        private RangeStockProps _rangeStock;
        private ScatterProps _scatter;
        private ScatterBubbleProps _scatterBubble;
        private PolarProps _polar;
        private RadarProps _radar;
        /// <summary>
        /// Null until SetHost is called. The Host override exposes it, and PieProps passes it to
        /// the script engine. AssignFrom does not copy it, so a copy keeps its own host.
        /// </summary>
        private ChartSeriesCustomPropertiesHostBase _host;

        #endregion

        #region IScriptHostOwner Members

        /// <summary>
        /// Reports ChartSeriesCustomPropertiesHostBase as the expected host type; SetHost casts to
        /// that same type.
        /// </summary>
        Type IScriptHostOwner.HostType
        {
            get
            {
                return typeof(ChartSeriesCustomPropertiesHostBase);
            }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            // The cast throws InvalidCastException for a host of any other type, while a null host
            // is stored as null.
            _host = (ChartSeriesCustomPropertiesHostBase)host;
        }

        /// <summary>
        /// The result is null rather than an empty sequence.
        /// </summary>
        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // no children
            return null;
        }

        #endregion

        /// <summary>
        /// Returns the raw field, so it is null while unset, unlike PieProps.ThreeDLabelLineSize,
        /// which falls back to 100.
        /// </summary>
        internal RdlInt ThreeDLabelLineSize
        {
            get
            {
                return _3DLabelLineSize;
            }
        }

        /// <summary>
        /// A two-level switch from series type to subtype. A pair that is not listed falls out
        /// through its break to the final null, for example Bar with Smooth or Column with Stepped.
        /// A type that is not listed at all reaches the same null.
        /// </summary>
        internal PropsBase GetProps(ChartSeriesType type, ChartSeriesSubtype subtype)
        {
            switch (type)
            {
                case ChartSeriesType.Area:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                            return _area;
                        case ChartSeriesSubtype.Smooth:
                            return _areaSmooth;
                        case ChartSeriesSubtype.Stacked:
                            return _areaStacked;
                        case ChartSeriesSubtype.PercentStacked:
                            return _areaPercentStacked;
                    }
                    // Reached when the Area subtype is not one of the four handled; control then
                    // goes to the final null.
                    break;
                case ChartSeriesType.Bar:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                            return _bar;
                        case ChartSeriesSubtype.Stacked:
                            return _barStacked;
                        case ChartSeriesSubtype.PercentStacked:
                            return _barPercentStacked;
                    }
                    break;
                // The Column cases mirror Bar: Plain, Stacked and PercentStacked, with no smooth
                // or stepped variant.
                case ChartSeriesType.Column:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                            return _column;
                        case ChartSeriesSubtype.Stacked:
                            return _columnStacked;
                        case ChartSeriesSubtype.PercentStacked:
                            return _columnPercentStacked;
                    }
                    break;
                case ChartSeriesType.Line:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                            return _line;
                        case ChartSeriesSubtype.Smooth:
                            return _lineSmooth;
                        case ChartSeriesSubtype.Stepped:
                            return _lineStepped;
                    }
                    break;
                // Polar has two views: Plain gives the polar view and Radar gives the radar view.
                case ChartSeriesType.Polar:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                            return _polar;
                        case ChartSeriesSubtype.Radar:
                            return _radar;
                    }
                    break;
                // Each of the eight range subtypes has its own view. Only Plain and Smooth lack
                // the width settings.
                case ChartSeriesType.Range:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                            return _range;
                        case ChartSeriesSubtype.Smooth:
                            return _rangeSmooth;
                        case ChartSeriesSubtype.Candlestick:
                            return _rangeCandlestick;
                        case ChartSeriesSubtype.Stock:
                            return _rangeStock;
                        case ChartSeriesSubtype.Bar:
                            return _rangeBar;
                        case ChartSeriesSubtype.Column:
                            return _rangeColumn;
                        case ChartSeriesSubtype.BoxPlot:
                            return _rangeBoxPlot;
                        case ChartSeriesSubtype.ErrorBar:
                            return _rangeErrorBar;
                    }
                    break;
                case ChartSeriesType.Scatter:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                            return _scatter;
                        case ChartSeriesSubtype.Bubble:
                            return _scatterBubble;
                    }
                    break;
                // Shape gathers pie, doughnut, funnel and pyramid. The exploded subtypes share the
                // pie and doughnut views, so they get no settings of their own.
                case ChartSeriesType.Shape:
                    switch (subtype)
                    {
                        case ChartSeriesSubtype.Plain:
                        case ChartSeriesSubtype.ExplodedPie:
                            return _pie;
                        case ChartSeriesSubtype.Doughnut:
                        case ChartSeriesSubtype.ExplodedDoughnut:
                            return _doughnut;
                        case ChartSeriesSubtype.Funnel:
                            return _funnel;
                        case ChartSeriesSubtype.Pyramid:
                            return _pyramid;
                    }
                    break;
            }
            // Returned for every unlisted type or subtype. Callers must handle null, as
            // SetSeriesProps below does.
            return null;
        }

        /// <summary>
        /// The entry point for writing this object's settings to a series: it picks the view and
        /// runs its chain. An unsupported type and subtype pair writes nothing and raises no error.
        /// </summary>
        internal void SetSeriesProps(Series ccs, IScriptContext context, ChartSeriesType type, ChartSeriesSubtype subtype)
        {
            PropsBase props = GetProps(type, subtype);
            if (props == null)
                return;
            // Calls SetSeriesProps directly rather than SetProps, so only the series-level chain
            // runs on this path.
            props.SetSeriesProps(ccs, context);
        }

        internal override ExpressionHostBase Host
        {
            get
            {
                // Null until SetHost has been called.
                return _host;
            }
        }

        /// <summary>Assigns the same properties values from the source <see cref="ChartSeriesCustomProperties"/> instance.</summary>
        /// <param name="source">Source to assign values from.</param>
        public override void AssignFrom(CustomProperties source)
        {
            // The base settings are copied first, even when source is not a
            // ChartSeriesCustomProperties.
            base.AssignFrom(source);

            // For any other CustomProperties type the as-cast yields null, and only the base copy
            // takes effect.
            var sourceProps = source as ChartSeriesCustomProperties;
            if (sourceProps != null)
            {
                // Fields are assigned as they stand, nulls included. A setting that is unset in
                // the source becomes unset here and reads its view default again. The views and
                // the host are left alone and keep pointing at this instance.
                _drawingStyle = sourceProps._drawingStyle;
                _drawSideBySide = sourceProps._drawSideBySide;
                _emptyPointValue = sourceProps._emptyPointValue;
                _histogramSegmentIntervalNumber = sourceProps._histogramSegmentIntervalNumber;
                _histogramSegmentIntervalWidth = sourceProps._histogramSegmentIntervalWidth;
                _histogramShowPercentOnSecondaryYAxis = sourceProps._histogramShowPercentOnSecondaryYAxis;
                _labelStyle = sourceProps._labelStyle;
                _maxPixelPointWidth = sourceProps._maxPixelPointWidth;
                _minPixelPointWidth = sourceProps._minPixelPointWidth;
                _pixelPointWidth = sourceProps._pixelPointWidth;
                _pointWidth = sourceProps._pointWidth;
                _showColumnAs = sourceProps._showColumnAs;
                _3DLabelLineSize = sourceProps._3DLabelLineSize;
                _areaDrawingStyle = sourceProps._areaDrawingStyle;
                _arrowSize = sourceProps._arrowSize;
                _arrowsType = sourceProps._arrowsType;
                _barLabelStyle = sourceProps._barLabelStyle;
                _boxPlotPercentile = sourceProps._boxPlotPercentile;
                _boxPlotSeries = sourceProps._boxPlotSeries;
                _boxPlotShowAverage = sourceProps._boxPlotShowAverage;
                _boxPlotShowMedian = sourceProps._boxPlotShowMedian;
                _boxPlotShowUnusualValues = sourceProps._boxPlotShowUnusualValues;
                _boxPlotWhiskerPercentile = sourceProps._boxPlotWhiskerPercentile;
                _bubbleMaxSize = sourceProps._bubbleMaxSize;
                _bubbleMinSize = sourceProps._bubbleMinSize;
                _bubbleScaleMax = sourceProps._bubbleScaleMax;
                _bubbleScaleMin = sourceProps._bubbleScaleMin;
                _bubbleUseSizeForLabel = sourceProps._bubbleUseSizeForLabel;
                _calloutLineColor = sourceProps._calloutLineColor;
                _collectedStyle = sourceProps._collectedStyle;
                _collectedColor = sourceProps._collectedColor;
                _collectedLabel = sourceProps._collectedLabel;
                _collectedLegendText = sourceProps._collectedLegendText;
                _collectedSliceExploded = sourceProps._collectedSliceExploded;
                _collectedThreshold = sourceProps._collectedThreshold;
                _collectedThresholdUsePercent = sourceProps._collectedThresholdUsePercent;
                _collectedToolTip = sourceProps._collectedToolTip;
                _collectedChartShowLabels = sourceProps._collectedChartShowLabels;
                _collectedChartShowLegend = sourceProps._collectedChartShowLegend;
                _labelsHorizontalLineSize = sourceProps._labelsHorizontalLineSize;
                _labelsRadialLineSize = sourceProps._labelsRadialLineSize;
                _minimumRelativePieSize = sourceProps._minimumRelativePieSize;
                _pieDrawingStyle = sourceProps._pieDrawingStyle;
                _pieLabelStyle = sourceProps._pieLabelStyle;
                _pieLineColor = sourceProps._pieLineColor;
                _pieStartAngle = sourceProps._pieStartAngle;
                _doughnutRadius = sourceProps._doughnutRadius;
                _pixelPointDepth = sourceProps._pixelPointDepth;
                _pixelPointGapDepth = sourceProps._pixelPointGapDepth;
                _lineTension = sourceProps._lineTension;
                _stackedGroupName = sourceProps._stackedGroupName;
                _showMarkerLines = sourceProps._showMarkerLines;
                _funnel3DDrawingStyle = sourceProps._funnel3DDrawingStyle;
                _funnel3DRotationAngle = sourceProps._funnel3DRotationAngle;
                _funnelInsideLabelAlignment = sourceProps._funnelInsideLabelAlignment;
                _funnelLabelStyle = sourceProps._funnelLabelStyle;
                _funnelMinPointHeight = sourceProps._funnelMinPointHeight;
                // Neck width is assigned before neck height, the reverse of the declaration order.
                // This has no effect, since each line assigns a separate field.
                _funnelNeckWidth = sourceProps._funnelNeckWidth;
                _funnelNeckHeight = sourceProps._funnelNeckHeight;
                _funnelOutsideLabelPlacement = sourceProps._funnelOutsideLabelPlacement;
                _funnelPointGap = sourceProps._funnelPointGap;
                _funnelStyle = sourceProps._funnelStyle;
                _pyramid3DDrawingStyle = sourceProps._pyramid3DDrawingStyle;
                _pyramid3DRotationAngle = sourceProps._pyramid3DRotationAngle;
                _pyramidInsideLabelAlignment = sourceProps._pyramidInsideLabelAlignment;
                _pyramidLabelStyle = sourceProps._pyramidLabelStyle;
                _pyramidMinPointHeight = sourceProps._pyramidMinPointHeight;
                _pyramidOutsideLabelPlacement = sourceProps._pyramidOutsideLabelPlacement;
                _pyramidPointGap = sourceProps._pyramidPointGap;
                _pyramidValueType = sourceProps._pyramidValueType;
                _labelValueType = sourceProps._labelValueType;
                _openCloseStyle = sourceProps._openCloseStyle;
                _showOpenClose = sourceProps._showOpenClose;
                _priceDownColor = sourceProps._priceDownColor;
                _priceUpColor = sourceProps._priceUpColor;
                _errorBarCenterMarkerStyle = sourceProps._errorBarCenterMarkerStyle;
                _errorBarSeries = sourceProps._errorBarSeries;
                _errorBarStyle = sourceProps._errorBarStyle;
                _errorBarType = sourceProps._errorBarType;
                _circularLabelsStyle = sourceProps._circularLabelsStyle;
                _polarDrawingStyle = sourceProps._polarDrawingStyle;
                // The last of the setting fields. A field added to the class needs its own line in
                // this block as well as an entry in s_Props.
                _radarDrawingStyle = sourceProps._radarDrawingStyle;
            }
        }
    }
}
