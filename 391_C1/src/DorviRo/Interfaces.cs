/*
 * Declares the contracts between chart models, their axes, series, legends and labels, and the
 * drawing back end. The chart interfaces build on IChartBase, which joins style, palette and brush
 * conversion. Series, axes, labels and legends expose named styles through IStyleProvider. Drawing
 * goes through IRenderEngine, whose Set methods take no geometry and so configure the Draw calls
 * that follow. Paired Rendering and Rendered hooks surround drawn items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DorviRo
{
    /// <summary>
    /// Internal animation view of a chart. It extends IChart with value transformation per axis
    /// type and series, plus visibility and series queries.
    /// </summary>
    internal interface IAnimatedChart : IChart
    {
        double[] TransformValues(double[] values, AxisType atype, ISeries ser);
        bool IsAnimating { get; }
        double T { get; }
        ISeries[] GetSeries();
        object DataSource { get; }
        bool AnimateAxes { get; }
        bool IsVisible(ISeries ser);
    }

    /// <summary>
    /// Pie counterpart of the animated chart: Transform acts on a PieSlice and returns nothing,
    /// while TransformValues maps a whole value array.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IAnimatedPieChart : IPieChart
    {
        bool IsAnimating { get; }
        double T { get; }
        object DataSource { get; }
        void Transform(PieSlice slice);
        double[] TransformValues(double[] values);
    }

    /// <summary>
    /// EditorBrowsable(Never), used across these contracts, only hides a type from editor
    /// completion lists; the type still compiles and binds normally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAxesProvider
    {
        List<IAxis> GetAxes();
    }

    /// <summary>
    /// Contract for one axis that combines style, layout, rendering and value formatting. Convert
    /// and ConvertBack come as a pair, matching the two functions SetCustomConversion accepts, so a
    /// custom conversion supplies both directions together.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAxis : IStyleProvider
    {
        double Convert(double val);
        double ConvertBack(double val);
        Position Position { get; }
        AxisType AxisType { get; }
        double Origin { get; }
        bool Reversed { get; }
        bool Labels { get; }
        TickMark MajorTickMarks { get; }
        bool MajorGrid { get; }
        double MajorUnit { get; }
        TickMark MinorTickMarks { get; }
        bool MinorGrid { get; }
        double MinorUnit { get; }
        double LogBase { get; }
        bool AxisLine { get; }
        AxisLabelAlignment LabelAlignment { get; }
        double LabelAngle { get; }
        double Min { get; }
        double Max { get; }
        double GetMin();
        double GetMax();
        string Format { get; }
        string Title { get; }
        int StaggeredLines { get; }
        OverlappingLabels OverlappingLabels { get; }
        double GetHeight(IRenderEngine engine, double maxWidth);
        _Size AnnoSize { get; set; }
        bool HasOrigin { get; set; }
        _Size DesiredSize { get; set; }
        IChart Chart { get; set; }
        _Rect Rect { get; }
        void Layout(_Rect axisRect, _Rect plotRect);
        void Render(IRenderEngine engine);
        void RenderPolar(IRenderEngine engine, IRadarChart radarChart);
        /// <summary>
        /// dataType is nullable, and labels and values default to null, so a caller with only a
        /// numeric range can omit both lists.
        /// </summary>
        void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels = null, List<double> values = null);
        string FormatValue(double value);
        /// <summary>
        /// Both delegates take three doubles and return one, so a replacement pair must share that
        /// shape.
        /// </summary>
        void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack);
        Dictionary<double, string> CustomLabels { get; set; }
        List<double> GetValues();
        IEnumerable ItemsSource { get; }
        string Binding { get; }
        string PlotAreaName { get; }
        /// <summary>
        /// Takes a nullable ChartType, matching ISeries.ChartType, so null can be passed.
        /// </summary>
        void SetChartType(ChartType? type);
        string GroupNames { get; set; }
        string GroupItemsPath { get; set; }
        AxisGroupSeparator GroupSeparator { get; set; }
        IAxisGroupProvider GroupProvider { get; set; }
        AxisLabelAlignment GroupTitleAlignment { get; set; }
        _Style GetGroupStyle();
        void SetGroupStyle(_Style style);
        int GroupVisibilityLevel { get; set; }
        int TickLength { get; set; }
        bool LabelMin { get; set; }
        bool LabelMax { get; set; }
        TimeUnits TimeUnit { get; set; }
    }

    /// <summary>
    /// GetLevels returns a level count for a range, and GetRanges returns the IRange items, each
    /// with a name and limits, for one level.
    /// </summary>
    public interface IAxisGroupProvider
    {
        int GetLevels(IRange range);
        IList<IRange> GetRanges(IRange range, int level);
    }

    /// <summary>
    /// UpdateXItems returns a list here, unlike IWaterfall.UpdateXItems, which returns nothing, so
    /// code moving between the two series types must handle the return value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IBoxWhisker : ISeries
    {
        bool ShowMeanLine { get; set; }
        QuartileCalculation QuartileCalculation { get; set; }
        double GapWidth { get; set; }
        double GroupWidth { get; set; }
        bool ShowMeanMarks { get; set; }
        bool ShowInnerPoints { get; set; }
        bool ShowOutliers { get; set; }
        List<object> UpdateXItems(List<object> items);
        int GetXItemCount();
        List<BoxData> GetBoxData();
    }

    /// <summary>
    /// Converts a brush to a string and back. IChartBase inherits this interface, so every chart
    /// supports both directions.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IBrushConverter
    {
        string Convert(object brush);
        object ConvertBack(string s);
    }

    /// <summary>
    /// Cartesian chart contract. ChartType and Stacking are settable, and Series can be replaced as
    /// a whole list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChart : IChartBase
    {
        ChartType ChartType { get; set; }
        Stacking Stacking { get; set; }
        IAxis AxisX { get; }
        IAxis AxisY { get; }
        IDataLabel DataLabel { get; }
        List<IAxis> GetAxes();
        IList<ISeries> Series { get; set; }
        ISeries SelectedSeries { get; }
        _Rect GetPlotRect();
        _Margin GetPlotMargin();
        bool IsRotated();
        List<object> GetXItems();
        object GetOption(string name);
        void OnRenderingData(IRenderEngine engine);
        /// <summary>
        /// text, x and y are passed by ref, so an implementation can rewrite them and the caller
        /// sees the change. OnLabelRendered takes the same data by value and cannot alter it.
        /// </summary>
        bool OnLabelRendering(IRenderEngine engine, ref string text, ISeries series, int index, ref double x, ref double y);
        void OnLabelRendered(IRenderEngine engine, string text, ISeries series, int index, double x, double y);
        ISeries CreateSeries();
        IList<IPlotArea> GetPlotAreas();
    }

    /// <summary>
    /// Shared base of IChart, IPieChart and ITreeMap. It combines styles, palette colors and brush
    /// conversion with the legend, titles, selection state and whole-chart render hooks, which
    /// receive the width and height.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChartBase : IStyleProvider, IPalette, IBrushConverter
    {
        ILegend Legend { get; }
        string Header { get; set; }
        string Footer { get; set; }
        int SelectedIndex { get; }
        ChartSelectionMode SelectionMode { get; }
        void OnRendering(IRenderEngine engine, double w, double h);
        void OnRendered(IRenderEngine engine, double w, double h);
        _Margin GetMargin();
    }

    /// <summary>
    /// A custom engine attaches to one chart and later detaches. ISupportCustomRenderEngine is the
    /// matching chart-side contract, with its own Attach, Render and Detach.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICustomRenderEngine : IRenderEngine
    {
        void Attach(IChart chart);
        void Detach();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICustomRendering
    {
        bool OnRendering(IRenderEngine engine);
        void OnRendered(IRenderEngine engine);
    }

    /// <summary>
    /// Label settings for series. Overlapping and OverlappingOptions are separate; the latter is a
    /// Flags set that can hold both options.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDataLabel : IStyleProvider
    {
        string Content { get; set; }
        LabelPosition Position { get; set; }
        bool Border { get; set; }
        bool ConnectingLine { get; set; }
        int Offset { get; set; }
        LabelOverlapping Overlapping { get; set; }
        LabelOverlappingOptions OverlappingOptions { get; set; }
        ContentOptions ContentOptions { get; set; }
        int Angle { get; set; }
        int MaxWidth { get; set; }
        int MaxLines { get; set; }
        int MaxAutoLabels { get; set; }
    }

    internal interface IDataLabelProvider
    {
        bool IsDataLabel(DataPoint pt);
    }

    public interface IDistributionSeries
    {
        double BinWidth { get; set; }
    }

    /// <summary>
    /// Separate plus and minus custom values let the two directions carry different amounts.
    /// </summary>
    public interface IErrorBar : ISeries
    {
        ErrorBarDirection Direction { get; set; }
        ErrorBarEndStyle EndStyle { get; set; }
        ErrorAmount ErrorAmount { get; set; }
        double ErrorValue { get; set; }
        double CustomPlusErrorValue { get; set; }
        double CustomMinusErrorValue { get; set; }
    }

    /// <summary>
    /// HistogramAppearance is read-only here, while CumulativeMode is settable.
    /// </summary>
    public interface IHistogramSeries : IDistributionSeries
    {
        INormalCurve NormalCurve { get; }
        HistogramAppearance HistogramAppearance { get; }
        bool CumulativeMode { get; set; }
    }

    internal interface IHitArea
    {
        bool Contains(_Point pt);
        double Distance(_Point pt);
        object Tag { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IHitTester
    {
        void Add(_Rect rect, int si, int pi, double datax, double datay);
    }

    /// <summary>
    /// GetPosition and GetDesiredSize both take the available width and height. Render receives a
    /// Position and rectangle from its caller, and HitTest maps coordinates to an int.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ILegend : IStyleProvider
    {
        Position Position { get; set; }
        int ItemMaxWidth { get; set; }
        TextWrapping TextWrapping { get; set; }
        Position GetPosition(double w, double h);
        _Size GetDesiredSize(IRenderEngine engine, double w, double h);
        void Render(IRenderEngine engine, Position pos, _Rect rect);
        int HitTest(double x, double y);
        string Title { get; }
        Orientation Orientation { get; }
        bool Reversed { get; }
    }

    internal interface ILegendItemsProvider
    {
        ChartType GetChartType(int index);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IMetricProvider
    {
        double GetMetric(string name);
        void SetMetric(string name, double value);
    }

    /// <summary>
    /// Values are fetched per group through GetValues(k); NGroups gives the group count and
    /// GetGroupName gives a name per index.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IMultiPieChart : IPieChart
    {
        double[] GetValues(int k);
        string GetGroupName(int i);
        int NGroups { get; }
    }

    public interface INormalCurve : IStyleProvider
    {
        bool Visible { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPalette
    {
        object GetColor(int i);
    }

    /// <summary>
    /// Slice and label hooks receive the full geometry: center, radius, inner radius, angle and
    /// sweep. The label hook passes text by ref so it can be rewritten.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPieChart : IChartBase
    {
        double[] GetValues();
        string[] GetNames();
        object GetItem(int i);
        string[] GetLegendLabels();
        double StartAngle { get; }
        double InnerRadius { get; }
        Position SelectedItemPosition { get; }
        double SelectedItemOffset { get; }
        double Offset { get; }
        bool Reversed { get; }
        double GetSum();
        IPieDataLabel DataLabel { get; }
        bool OnSliceRendering(IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
        void OnSliceRendered(IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
        bool OnLabelRendering(IRenderEngine engine, ref string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
        void OnLabelRendered(IRenderEngine engine, string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPieDataLabel : IStyleProvider
    {
        string Content { get; set; }
        PieLabelPosition Position { get; set; }
        bool Border { get; set; }
        bool ConnectingLine { get; set; }
        int Offset { get; set; }
        PieLabelOverlapping Overlapping { get; set; }
    }

    /// <summary>
    /// Height and Width are Windows.UI.Xaml GridLength values, which ties plot areas to XAML grid
    /// sizing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPlotArea
    {
        int Row { get; }
        int Column { get; }
        string Name { get; }
        _Rect Rect { get; set; }
        Windows.UI.Xaml.GridLength Height { get; }
        Windows.UI.Xaml.GridLength Width { get; }
    }

    /// <summary>
    /// Convert maps a _Point to a _Point, and ConvertAngle maps a double. StartAngle is the only
    /// settable member.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRadarChart : IChart
    {
        _Point Center { get; }
        _Point Convert(_Point pt);
        double ConvertAngle(double val);
        double Radius { get; }
        double StartAngle { get; set; }
        bool Reversed { get; }
        bool IsPolar { get; }
    }

    public interface IRange
    {
        string Name { get; set; }
        double Min { get; set; }
        double Max { get; set; }
    }

    /// <summary>
    /// BinMode is a HistogramBinning value, paired with NumberOfBins and the inherited BinWidth.
    /// Overflow and underflow bins each have a value and a show switch.
    /// </summary>
    public interface IRangedHistogramSeries : IDistributionSeries
    {
        HistogramBinning BinMode { get; set; }
        int NumberOfBins { get; set; }
        string[] GetXLabels();
        double OverflowBin { get; set; }
        double UnderflowBin { get; set; }
        bool ShowOverflowBin { get; set; }
        bool ShowUnderflowBin { get; set; }
        bool SortDescending { get; set; }
    }

    /// <summary>
    /// Drawing back end. SetOpacity differs from the other Set methods because it returns an
    /// object. MeasureString reports text size, optionally within a given size, and SetClipRect
    /// accepts null.
    /// </summary>
    public interface IRenderEngine
    {
        void SetStroke(object brush);
        void SetStrokeThickness(double thickness);
        void SetStrokePattern(double[] pattern);
        void SetFill(object brush);
        object SetOpacity(object brush, double opacity);
        void SetFont(object font);
        void DrawLine(double x1, double y1, double x2, double y2);
        void DrawLines(double[] xs, double[] ys);
        void DrawRect(double x, double y, double w, double h);
        void DrawPolygon(double[] xs, double[] ys);
        void DrawEllipse(double cx, double cy, double rx, double ry);
        void DrawImage(object source, double x, double y, double w, double h);
        _Size MeasureString(string s);
        _Size MeasureString(string s, _Size sz);
        void DrawString(string s, _Point pos);
        /// <summary>
        /// Text wrapping defaults to none when the argument is omitted.
        /// </summary>
        void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None);
        void DrawStringRotated(string s, _Point pos, _Point center, double angle);
        void SetClipRect(_Rect? rect);
    }

    /// <summary>
    /// Adds pie and donut segment drawing on top of the base engine.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRenderEngine2 : IRenderEngine
    {
        void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep);
        void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRenderer
    {
        void Render(IRenderEngine engine, double width, double height);
    }

    /// <summary>
    /// Scrollable legend. ShowScrollBar takes a rectangle with min, max and large change, and
    /// ScrollPosition can be both read and written.
    /// </summary>
    internal interface IScrollableLegend : ILegend
    {
        LegendScrollBars ScrollBars { get; }
        void ShowScrollBar(_Rect rect, int min, int max, int largeChange);
        void HideScrollBar();
        int ScrollPosition { get; set; }
        _Size ScrollBarSize { get; }
    }

    /// <summary>
    /// ChartType is nullable, so a series can leave it unset. Legend members are indexed, with
    /// GetLegendItemLength giving the count, and GetLegendItemImageSource takes the size by ref so
    /// it can be changed. GetDataRect returns a nullable rectangle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISeries : IStyleProvider
    {
        ChartType? ChartType { get; set; }
        SeriesVisibility Visibility { get; set; }
        string Name { get; set; }
        IAxis AxisX { get; }
        IAxis AxisY { get; }
        IChart Chart { get; set; }
        double[] GetValues(int dim);
        DataType GetDataType(int dim);
        string GetLegendItemName(int index);
        string GetLegendItemGroup(int index);
        object GetLegendItemImageSource(int index, ref _Size sz);
        _Style GetLegendItemStyle(int index);
        int GetLegendItemLength();
        int SymbolSize { get; set; }
        SymbolMarker SymbolMarker { get; set; }
        object GetItem(int i);
        bool HasCustomSymbol { get; }
        bool OnSymbolRendering(IRenderEngine engine, int i, double x, double y);
        void OnSymbolRendered(IRenderEngine engine, int i, double x, double y);
        bool OnRendering(IRenderEngine engine);
        void OnRendered(IRenderEngine engine);
        object DataSource { get; set; }
        string Binding { get; set; }
        string BindingX { get; set; }
        int StackingGroup { get; set; }
        string LegendGroup { get; set; }
        _Rect? GetDataRect(_Rect currentRect);
        IDataLabel DataLabel { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStyleConverter
    {
        /// <summary>
        /// Receives the provider, a style and a name, and returns a style.
        /// </summary>
        _Style Convert(IStyleProvider provider, _Style style, string name);
    }

    /// <summary>
    /// GetStyle's name defaults to null when omitted, while SetStyle always needs a name argument.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStyleProvider
    {
        _Style GetStyle(string name = null);
        void SetStyle(_Style style, string name);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface ISunburst : IPieChart
    {
        TreeItem GetTreeItem(int i);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISupportCustomRenderEngine
    {
        void Attach(ICustomRenderEngine engine);
        void Render(IRenderEngine engine, int w, int h);
        void Detach();
    }

    /// <summary>
    /// Hierarchical chart bound through Binding, BindingName and ChildItemsPath, limited by
    /// MaxDepth. Node hooks receive the rectangle, the depth and an isTitle flag.
    /// </summary>
    public interface ITreeMap : IChartBase
    {
        string Binding { get; }
        string BindingName { get; }
        string ChildItemsPath { get; }
        TreeMapType ChartType { get; }
        string[] GetLegendLabels();
        int MaxDepth { get; }
        IEnumerable Items { get; }
        object SelectedItem { get; }
        IDataLabel DataLabel { get; }
        bool OnLabelRendering(IRenderEngine engine, ref string text, object item, _Point pt);
        void OnLabelRendered(IRenderEngine engine, string text, object item, _Point pt);
        void OnNodeRendering(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);
        void OnNodeRendered(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);
    }

    /// <summary>
    /// Looks up a value by name and returns it as object.
    /// </summary>
    internal interface IValueProvider
    {
        object GetValue(string name);
    }

    /// <summary>
    /// Start is a nullable double, so it can be left unset. IsIntermediateTotal answers for one
    /// index at a time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWaterfall : ISeries
    {
        bool ConnectorLines { get; set; }
        object IntermediateTotalLabels { get; set; }
        IList<int> IntermediateTotalPositions { get; set; }
        bool RelativeData { get; set; }
        bool ShowIntermediateTotal { get; set; }
        bool ShowTotal { get; set; }
        double? Start { get; set; }
        string StartLabel { get; set; }
        string TotalLabel { get; set; }
        double[] GetYValues();
        bool IsIntermediateTotal(int index);
        void UpdateXItems(List<object> items);
    }
}
