/*
 * Declares an axis as a chart uses it: value conversion both ways, display settings read through
 * get-only properties, limits, value formatting and custom labels, and the measure, layout and
 * render steps. The Chart reference is settable so the owning chart can be assigned, while most
 * display settings are read-only through this interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.UWP;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IChartAxis:IStyleProvider
    {
                /// <summary>
                /// Convert and ConvertBack form a pair; SetCustomConversion takes one function for
                /// each direction, each receiving three doubles.
                /// </summary>
                double Convert(double val);
        double ConvertBack(double val);
        ChartPositionType Position { get; }
        AxisType AxisType { get; }
        double Origin { get; }
        bool Reversed { get; }
        bool Labels { get; }
        ChartTickMarkType MajorTickMarks { get; }
        bool MajorGrid { get; }
        double MajorUnit { get; }
        ChartTickMarkType MinorTickMarks { get; }
        bool MinorGrid { get; }
        double MinorUnit { get; }
        double LogBase { get; }
        bool AxisLine { get; }
        AxisLabelAlignment LabelAlignment { get; }
        double LabelAngle { get; }
        /// <summary>
        /// Min and Max are properties alongside the GetMin and GetMax methods, so reading limits
        /// has two routes that keep separate names.
        /// </summary>
        double Min { get; }
        double Max { get; }
        double GetMin();
        double GetMax();
        string Format { get; }
        string Title { get; }
        ChartOverlappingLabels OverlappingLabels { get; }
        IChart Chart { get; set; }
        string FormatValue(double value);
        double GetHeight(IRenderEngine engine, double maxWidth);
        _Size AnnoSize { get; set; }
        bool HasOrigin { get; set; }
        _Size DesiredSize { get; set; }
        _Rect Rect { get; }
        void Layout(_Rect axisRect, _Rect plotRect);
        void Render(IRenderEngine engine);
        /// <summary>
        /// RenderPolar is the variant that also takes a radar chart, used alongside the plain
        /// Render step.
        /// </summary>
        void RenderPolar(IRenderEngine engine,IRadarChart radarChart);
        /// <summary>
        /// The label and value lists are optional parameters that default to null when a caller
        /// omits them, and the data type itself is nullable.
        /// </summary>
        void UpdateActualLimits(DataType? dataType,double dataMin, double dataMax,List<string> labels=null, List<double> values=null);
        void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack);
        Dictionary<double, string> CustomLabels { get; set; }
        List<double> GetValues();
    }
}
