/*
 * Declares the expression entry points for a chart series' custom properties: eighty-two abstract
 * methods, each returning an evaluated value as object, plus constants numbering them 0 to 81.
 * GetProps returns delegates to the methods in that numeric order, bound to this instance so each
 * call reaches the derived override. The static GetThreeDLabelLineSizeExpr reads a
 * ChartSeriesCustomProperties instance directly. It returns the expression text of that instance's
 * ThreeDLabelLineSize only when the property exists and is marked as an expression. Constant and
 * method names match except at index 12, where c_3DLabelLineSize pairs with ThreeDLabelLineSize; a
 * C# identifier cannot start with a digit, so the method cannot carry the 3D spelling.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    /// <summary>
    /// Hidden from editor member lists by the attribute, but still public and derivable; a derived
    /// host must override all eighty-two methods to be concrete.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartSeriesCustomPropertiesHostBase : ExpressionHostBase
    {
        /// <summary>
        /// Indices 0 to 11 cover the general series settings from DrawingStyle to ShowColumnAs.
        /// Each value is the position of the same-named delegate in the GetProps array, so
        /// inserting or removing an entry shifts every later constant.
        /// </summary>
        internal const int c_DrawingStyle = 0;

        internal const int c_DrawSideBySide = 1;

        internal const int c_EmptyPointValue = 2;

        internal const int c_HistogramSegmentIntervalNumber = 3;

        internal const int c_HistogramSegmentIntervalWidth = 4;

        internal const int c_HistogramShowPercentOnSecondaryYAxis = 5;

        /// <summary>
        /// LabelStyle also has a constant in the data point custom-properties host, at index 1
        /// there; the numbers differ between the two classes, so each constant is only valid
        /// against its own class's array.
        /// </summary>
        internal const int c_LabelStyle = 6;

        internal const int c_MaxPixelPointWidth = 7;

        internal const int c_MinPixelPointWidth = 8;

        internal const int c_PixelPointWidth = 9;

        internal const int c_PointWidth = 10;

        internal const int c_ShowColumnAs = 11;

        /// <summary>
        /// Pairs with the ThreeDLabelLineSize method and the entry at position 12 in GetProps; the
        /// digit spelling exists only in the constant name.
        /// </summary>
        internal const int c_3DLabelLineSize = 12;

        internal const int c_AreaDrawingStyle = 13;

        internal const int c_ArrowSize = 14;

        internal const int c_ArrowsType = 15;

        internal const int c_BarLabelStyle = 16;

        /// <summary>
        /// Indices 17 to 22 form the box-plot group and 23 to 27 the bubble group. Their order here
        /// is the order of the matching GetProps entries; for example c_BubbleScaleMin is 26 and
        /// the array holds BubbleScaleMin at position 26.
        /// </summary>
        internal const int c_BoxPlotPercentile = 17;

        internal const int c_BoxPlotSeries = 18;

        internal const int c_BoxPlotShowAverage = 19;

        internal const int c_BoxPlotShowMedian = 20;

        internal const int c_BoxPlotShowUnusualValues = 21;

        internal const int c_BoxPlotWhiskerPercentile = 22 ;

        internal const int c_BubbleMaxSize = 23;

        internal const int c_BubbleMinSize = 24;

        internal const int c_BubbleScaleMax = 25;

        internal const int c_BubbleScaleMin = 26;

        internal const int c_BubbleUseSizeForLabel = 27;

        internal const int c_CalloutLineColor = 28;

        /// <summary>
        /// Indices 29 to 38 hold the ten Collected settings in one block after CalloutLineColor at
        /// 28; a new entry placed in this group would push LabelsHorizontalLineSize and everything
        /// after it up by one.
        /// </summary>
        internal const int c_CollectedStyle = 29;

        internal const int c_CollectedColor = 30;

        internal const int c_CollectedLabel = 31;

        internal const int c_CollectedLegendText = 32;

        internal const int c_CollectedSliceExploded = 33;

        internal const int c_CollectedThreshold = 34;

        internal const int c_CollectedThresholdUsePercent = 35;

        internal const int c_CollectedToolTip = 36;

        internal const int c_CollectedChartShowLabels = 37;

        internal const int c_CollectedChartShowLegend = 38;

        /// <summary>
        /// Indices 39 to 45 are the label-line and pie settings, ending with PieStartAngle at 45;
        /// DoughnutRadius follows at 46.
        /// </summary>
        internal const int c_LabelsHorizontalLineSize = 39;

        internal const int c_LabelsRadialLineSize = 40;

        internal const int c_MinimumRelativePieSize = 41;

        internal const int c_PieDrawingStyle = 42;

        internal const int c_PieLabelStyle = 43;

        internal const int c_PieLineColor = 44;

        internal const int c_PieStartAngle = 45;

        internal const int c_DoughnutRadius = 46;

        /// <summary>
        /// Indices 47 to 51 cover point depth, gap depth, line tension, stacked group name and
        /// marker lines, in that order in both lists.
        /// </summary>
        internal const int c_PixelPointDepth = 47;

        internal const int c_PixelPointGapDepth = 48;

        internal const int c_LineTension = 49;

        internal const int c_StackedGroupName = 50;

        internal const int c_ShowMarkerLines = 51 ;

        /// <summary>
        /// Indices 52 to 61 are the ten funnel settings and 62 to 69 the eight pyramid settings;
        /// the pyramid block has no neck entries, so the two groups differ in size and do not line
        /// up index for index.
        /// </summary>
        internal const int c_Funnel3DDrawingStyle = 52;

        internal const int c_Funnel3DRotationAngle = 53;

        internal const int c_FunnelInsideLabelAlignment = 54;

        internal const int c_FunnelLabelStyle = 55;

        internal const int c_FunnelMinPointHeight = 56;

        internal const int c_FunnelNeckHeight = 57;

        internal const int c_FunnelNeckWidth = 58;

        internal const int c_FunnelOutsideLabelPlacement = 59;

        internal const int c_FunnelPointGap = 60;

        internal const int c_FunnelStyle = 61;

        internal const int c_Pyramid3DDrawingStyle = 62;

        internal const int c_Pyramid3DRotationAngle = 63;

        internal const int c_PyramidInsideLabelAlignment = 64;

        internal const int c_PyramidLabelStyle = 65;

        internal const int c_PyramidMinPointHeight = 66;

        internal const int c_PyramidOutsideLabelPlacement = 67;

        internal const int c_PyramidPointGap = 68;

        internal const int c_PyramidValueType = 69;

        /// <summary>
        /// Indices 70 to 74 cover label value type and the open/close and price colour settings.
        /// The data point custom-properties host has the same five at 16 to 20, so constants must
        /// not be shared between the two classes.
        /// </summary>
        internal const int c_LabelValueType = 70;

        internal const int c_OpenCloseStyle = 71;

        internal const int c_ShowOpenClose = 72;

        internal const int c_PriceDownColor = 73;

        internal const int c_PriceUpColor = 74;

        /// <summary>
        /// Indices 75 to 78 are the error-bar settings and 79 to 81 the circular, polar and radar
        /// settings; 81 is the highest index, so the array from GetProps has 82 entries.
        /// </summary>
        internal const int c_ErrorBarCenterMarkerStyle = 75;

        internal const int c_ErrorBarSeries = 76;

        internal const int c_ErrorBarStyle = 77;

        internal const int c_ErrorBarType = 78;

        internal const int c_CircularLabelsStyle = 79;

        internal const int c_PolarDrawingStyle = 80;

        internal const int c_RadarDrawingStyle = 81;

        /// <summary>
        /// Every method below is abstract with no base body; a derived host returns the evaluated
        /// value, and the object return type leaves conversion to the caller.
        /// </summary>
        public abstract object DrawingStyle();

        public abstract object DrawSideBySide();

        public abstract object EmptyPointValue();

        public abstract object HistogramSegmentIntervalNumber();

        public abstract object HistogramSegmentIntervalWidth();

        public abstract object HistogramShowPercentOnSecondaryYAxis();

        public abstract object LabelStyle();

        public abstract object MaxPixelPointWidth();

        public abstract object MinPixelPointWidth();

        public abstract object PixelPointWidth();

        public abstract object PointWidth();

        public abstract object ShowColumnAs();

        /// <summary>
        /// This method's slot is c_3DLabelLineSize, 12, not a constant spelled with ThreeD.
        /// </summary>
        public abstract object ThreeDLabelLineSize();

        public abstract object AreaDrawingStyle();

        public abstract object ArrowSize();

        public abstract object ArrowsType();

        public abstract object BarLabelStyle();

        public abstract object BoxPlotPercentile();

        public abstract object BoxPlotSeries();

        public abstract object BoxPlotShowAverage();

        public abstract object BoxPlotShowMedian();

        public abstract object BoxPlotShowUnusualValues();

        public abstract object BoxPlotWhiskerPercentile();

        public abstract object BubbleMaxSize();

        public abstract object BubbleMinSize();

        public abstract object BubbleScaleMax();

        public abstract object BubbleScaleMin();

        public abstract object BubbleUseSizeForLabel();
        
        public abstract object CalloutLineColor();

        public abstract object CollectedStyle();

        public abstract object CollectedColor();

        public abstract object CollectedLabel();

        public abstract object CollectedLegendText();

        public abstract object CollectedSliceExploded();

        public abstract object CollectedThreshold();

        public abstract object CollectedThresholdUsePercent();

        public abstract object CollectedToolTip();

        public abstract object CollectedChartShowLabels();

        public abstract object CollectedChartShowLegend();

        public abstract object LabelsHorizontalLineSize();

        public abstract object LabelsRadialLineSize();

        public abstract object MinimumRelativePieSize();

        public abstract object PieDrawingStyle();

        public abstract object PieLabelStyle();

        public abstract object PieLineColor();

        public abstract object PieStartAngle();
        
        public abstract object DoughnutRadius();

        public abstract object PixelPointDepth();

        public abstract object PixelPointGapDepth();

        public abstract object LineTension();

        public abstract object StackedGroupName();

        public abstract object ShowMarkerLines();

        public abstract object Funnel3DDrawingStyle();

        public abstract object Funnel3DRotationAngle();

        public abstract object FunnelInsideLabelAlignment();

        public abstract object FunnelLabelStyle();

        public abstract object FunnelMinPointHeight();

        public abstract object FunnelNeckHeight();

        public abstract object FunnelNeckWidth();

        public abstract object FunnelOutsideLabelPlacement();

        public abstract object FunnelPointGap();

        public abstract object FunnelStyle();

        public abstract object Pyramid3DDrawingStyle();

        public abstract object Pyramid3DRotationAngle();

        public abstract object PyramidInsideLabelAlignment();

        public abstract object PyramidLabelStyle();

        public abstract object PyramidMinPointHeight();

        public abstract object PyramidOutsideLabelPlacement();

        public abstract object PyramidPointGap();

        public abstract object PyramidValueType();

        public abstract object LabelValueType();

        public abstract object OpenCloseStyle();

        public abstract object ShowOpenClose();

        public abstract object PriceDownColor();

        public abstract object PriceUpColor();

        public abstract object ErrorBarCenterMarkerStyle();

        public abstract object ErrorBarSeries();

        public abstract object ErrorBarStyle();

        public abstract object ErrorBarType();

        public abstract object CircularLabelsStyle();

        public abstract object PolarDrawingStyle();

        public abstract object RadarDrawingStyle();

        /// <summary>
        /// Returns the unevaluated expression text of owner.ThreeDLabelLineSize. A null result
        /// covers both a missing property and a plain non-expression value, so callers cannot tell
        /// these apart. The owner argument itself is dereferenced without a check.
        /// </summary>
        public static string GetThreeDLabelLineSizeExpr(ChartSeriesCustomProperties owner)
        {
            // Checked first so the IsExpression read below never runs on a missing property.
            if (owner.ThreeDLabelLineSize == null) return null;
            // A property that is set but holds a plain value also yields null here.
            if (!owner.ThreeDLabelLineSize.IsExpression) return null;
            return owner.ThreeDLabelLineSize.Expression;
        }


        /// <summary>
        /// Builds a new 82-entry array on every call; each delegate is bound to this instance, so
        /// invoking the entry at c_PieStartAngle (45) runs the derived PieStartAngle. The array is
        /// not cached, and its order is the only link between the constants and the methods.
        /// </summary>
        internal override GetPropertyValue[] GetProps()
        {
            // The trailing numbers in the comments are the c_ values; the blank lines only mark
            // groups and add no entries.
            return new[] { 
            new GetPropertyValue(DrawingStyle)      ,    //0
        new GetPropertyValue(DrawSideBySide)    ,    //1
        new GetPropertyValue(EmptyPointValue)   ,    //2
        new GetPropertyValue(HistogramSegmentIntervalNumber),    //3
        new GetPropertyValue(HistogramSegmentIntervalWidth) ,    //4
        new GetPropertyValue(HistogramShowPercentOnSecondaryYAxis),  //5
        new GetPropertyValue(LabelStyle)            ,    //6
        new GetPropertyValue(MaxPixelPointWidth)    ,    //7
        new GetPropertyValue(MinPixelPointWidth)    ,    //8
        new GetPropertyValue(PixelPointWidth)       ,    //9
        new GetPropertyValue(PointWidth)            ,   //10
        new GetPropertyValue(ShowColumnAs)          ,   //11
        new GetPropertyValue(ThreeDLabelLineSize)   ,   //12
        new GetPropertyValue(AreaDrawingStyle)      ,   //13
        new GetPropertyValue(ArrowSize)             ,   //14
        new GetPropertyValue(ArrowsType)            ,   //15
        new GetPropertyValue(BarLabelStyle)         ,   //16
        new GetPropertyValue(BoxPlotPercentile)     ,   //17
        new GetPropertyValue(BoxPlotSeries)         ,   //18
        new GetPropertyValue(BoxPlotShowAverage)    ,   //19
        new GetPropertyValue(BoxPlotShowMedian)     ,   //20
        new GetPropertyValue(BoxPlotShowUnusualValues),   //21
        new GetPropertyValue(BoxPlotWhiskerPercentile) ,  //22
        new GetPropertyValue(BubbleMaxSize)         ,   //23
        new GetPropertyValue(BubbleMinSize)         ,   //24
        new GetPropertyValue(BubbleScaleMax)        ,   //25
        new GetPropertyValue(BubbleScaleMin)        ,   //26
        new GetPropertyValue(BubbleUseSizeForLabel) ,   //27

        new GetPropertyValue(CalloutLineColor)     ,    //28
        new GetPropertyValue(CollectedStyle)         ,    //29
        new GetPropertyValue(CollectedColor)          ,   //30
        new GetPropertyValue(CollectedLabel)          ,   //31
        new GetPropertyValue(CollectedLegendText)      ,  //32
        new GetPropertyValue(CollectedSliceExploded)   ,  //33
        new GetPropertyValue(CollectedThreshold)       ,  //34
        new GetPropertyValue(CollectedThresholdUsePercent) ,//  35
        new GetPropertyValue(CollectedToolTip)         ,    //36
        new GetPropertyValue(CollectedChartShowLabels)  ,  //37
        new GetPropertyValue(CollectedChartShowLegend)  ,  //38

        new GetPropertyValue(LabelsHorizontalLineSize)    ,//39
        new GetPropertyValue(LabelsRadialLineSize)        ,  //40
        new GetPropertyValue(MinimumRelativePieSize)      ,  //41
        new GetPropertyValue(PieDrawingStyle)        ,   //42
        new GetPropertyValue(PieLabelStyle)           ,  //43
        new GetPropertyValue(PieLineColor)            ,  //44
        new GetPropertyValue(PieStartAngle)           ,   //45

        new GetPropertyValue(DoughnutRadius)        ,   //46
        new GetPropertyValue(PixelPointDepth)       ,   //47
        new GetPropertyValue(PixelPointGapDepth)    ,   //48
        new GetPropertyValue(LineTension)           ,   //49
        new GetPropertyValue(StackedGroupName)      ,   //50
        new GetPropertyValue(ShowMarkerLines)         ,   //51
        new GetPropertyValue(Funnel3DDrawingStyle)    ,   //52
        new GetPropertyValue(Funnel3DRotationAngle)    ,  //53
        new GetPropertyValue(FunnelInsideLabelAlignment) ,  //54   
        new GetPropertyValue(FunnelLabelStyle)        ,   //55
        new GetPropertyValue(FunnelMinPointHeight)    ,   //56
        new GetPropertyValue(FunnelNeckHeight)        ,   //57
        new GetPropertyValue(FunnelNeckWidth)         ,   //58
        new GetPropertyValue(FunnelOutsideLabelPlacement)  ,  //59
        new GetPropertyValue(FunnelPointGap)           ,  //60
        new GetPropertyValue(FunnelStyle)              , //61

        new GetPropertyValue(Pyramid3DDrawingStyle)     , //62
        new GetPropertyValue(Pyramid3DRotationAngle)    , //63
        new GetPropertyValue(PyramidInsideLabelAlignment) , //64
        new GetPropertyValue(PyramidLabelStyle)         ,  //65
        new GetPropertyValue(PyramidMinPointHeight)     , //66
        new GetPropertyValue(PyramidOutsideLabelPlacement),//67
        new GetPropertyValue(PyramidPointGap)           , //68
        new GetPropertyValue(PyramidValueType)          , //69
        new GetPropertyValue(LabelValueType)            , //70
        new GetPropertyValue(OpenCloseStyle)            , //71
        new GetPropertyValue(ShowOpenClose)             , //72
        new GetPropertyValue(PriceDownColor)            , //73
        new GetPropertyValue(PriceUpColor)              , //74
        new GetPropertyValue(ErrorBarCenterMarkerStyle) , //75
        new GetPropertyValue(ErrorBarSeries)            , //76
        new GetPropertyValue(ErrorBarStyle)             , //77
        new GetPropertyValue(ErrorBarType)              , //78
        new GetPropertyValue(CircularLabelsStyle)       ,//79
        new GetPropertyValue(PolarDrawingStyle)         ,  //80
        new GetPropertyValue(RadarDrawingStyle)       //81
            };
        }
    }
}
