// Written from their callers (371's src/FlexChart CopyTo methods and FlexChartFieldBase.BuildChartVisualProps, 456's
// ChartStyle/ChartTitle CopyTo, and the report's FlexChartField that builds a chart from its data) after the XAML
// library's C1.Xaml.Document.FlexChart (572): the document's chart objects, the description of a chart that a
// RenderFlexChart carries on a page and RenderFlexChart.Build turns into a C1.Win.Chart.FlexChart (549) when the page is
// drawn. Lengths (stroke widths, symbol sizes, offsets, margins) are in the report's units, twips (15 to a pixel at 96
// dpi), as the report side keeps them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using D = global::DorviRo;

namespace C1.Win.BeldaTor.FlexChart
{
    /// <summary>The horizontal alignment of a chart title.</summary>
    public enum HorizontalAlignment
    {
        Left,
        Right,
        Center
    }

    /// <summary>The outline, fill and font of a chart element; a null colour or font leaves the chart's own.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartStyle
    {
        /// <summary>The outline's colour.</summary>
        public Color? StrokeColor { get; set; }

        /// <summary>The outline's width in twips (15, one pixel, by default).</summary>
        public double StrokeWidth { get; set; } = 15;

        /// <summary>The outline's dashes and gaps, in widths of the line; null for a solid line.</summary>
        public double[] StrokePattern { get; set; }

        /// <summary>The fill's colour.</summary>
        public Color? FillColor { get; set; }

        /// <summary>The text's font.</summary>
        public Font Font { get; set; }
    }

    /// <summary>A chart's header or footer.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartTitle
    {
        public string Content { get; set; }

        public bool Border { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Center;

        public ChartStyle Style { get; } = new ChartStyle();

        public ChartStyle BorderStyle { get; } = new ChartStyle();
    }

    /// <summary>The chart type options: bubble sizes, the width of the columns of a category, nulls.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartOptions
    {
        public bool InterpolateNulls { get; set; }

        /// <summary>The part of a category's width its columns take (70 percent by default).</summary>
        public C1.UWP.Chart.ElementSize ClusterSize { get; } =
            new C1.UWP.Chart.ElementSize { SizeType = D.ElementSizeType.Percentage, Value = 70 };

        public double BubbleMinSize { get; set; } = 5;

        public double BubbleMaxSize { get; set; } = 30;
    }

    /// <summary>The chart's legend.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Legend
    {
        public D.Position Position { get; set; } = D.Position.Right;

        public string Title { get; set; }

        public D.Orientation Orientation { get; set; }

        public ChartStyle Style { get; } = new ChartStyle();

        public ChartStyle TitleStyle { get; } = new ChartStyle();
    }

    /// <summary>An axis of a chart: its scale, labels, ticks, grid lines and title.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Axis
    {
        /// <summary>NaN: where the chart puts it.</summary>
        public double Origin { get; set; } = double.NaN;
        /// <summary>NaN: the data's least value.</summary>
        public double Min { get; set; } = double.NaN;
        /// <summary>NaN: the data's greatest value.</summary>
        public double Max { get; set; } = double.NaN;
        public double MajorUnit { get; set; } = double.NaN;
        public double MinorUnit { get; set; } = double.NaN;
        /// <summary>NaN: a linear scale.</summary>
        public double LogBase { get; set; } = double.NaN;
        /// <summary>In degrees.</summary>
        public double LabelAngle { get; set; }
        public bool Reversed { get; set; }
        public bool AxisLine { get; set; }
        public bool Labels { get; set; } = true;
        public bool MajorGrid { get; set; }
        public bool MinorGrid { get; set; }
        public string Format { get; set; }
        public string Title { get; set; }
        public D.AxisLabelAlignment LabelAlignment { get; set; }
        public D.TickMark MajorTickMarks { get; set; }
        public D.TickMark MinorTickMarks { get; set; }
        public D.Position Position { get; set; }
        public D.OverlappingLabels OverlappingLabels { get; set; }

        public ChartStyle Style { get; } = new ChartStyle();
        public ChartStyle MajorGridStyle { get; } = new ChartStyle();
        public ChartStyle MinorGridStyle { get; } = new ChartStyle();
        public ChartStyle TitleStyle { get; } = new ChartStyle();
    }

    /// <summary>The labels of a chart's data points.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DataLabel
    {
        /// <summary>The label's text, with parameters such as {y} or {seriesName}; null or empty shows no labels.</summary>
        public string Content { get; set; }
        public bool Border { get; set; }
        public bool ConnectingLine { get; set; }
        /// <summary>The label's distance from its point, in twips.</summary>
        public double Offset { get; set; }
        public D.LabelPosition Position { get; set; } = D.LabelPosition.Top;
        public ChartStyle Style { get; } = new ChartStyle();
        public ChartStyle BorderStyle { get; } = new ChartStyle();
    }

    /// <summary>One dimension of a series' data (0: Y, 1: X, 2 and on: the further Y values).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SeriesColumn
    {
        public D.DataType DataType { get; set; }

        /// <summary>The values; null when the dimension has none (the X of a series over the chart's categories).</summary>
        public double[] Values { get; set; }
    }

    /// <summary>A series of data charted with its own type, styles and symbols.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Series
    {
        /// <summary>The series' name in the legend.</summary>
        public string Text { get; set; }

        /// <summary>The series' chart type; null: the chart's.</summary>
        public D.ChartType? ChartType { get; set; }

        public D.SeriesVisibility Visibility { get; set; } = D.SeriesVisibility.Visible;

        /// <summary>The symbol's size in twips (150, ten pixels, by default).</summary>
        public double SymbolSize { get; set; } = 150;

        public D.SymbolMarker SymbolMarker { get; set; }

        public ChartStyle Style { get; } = new ChartStyle();

        public ChartStyle AltStyle { get; } = new ChartStyle();

        public ChartStyle SymbolStyle { get; } = new ChartStyle();

        /// <summary>The link of the series' points.</summary>
        public C1Hyperlink Hyperlink { get; set; }

        /// <summary>The data: column 0 the Y values, 1 the X values, 2 and on the further Y values.</summary>
        public List<SeriesColumn> Columns { get; } = new List<SeriesColumn>();
    }

    /// <summary>What every chart has: titles, legend, plot style and palette.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ChartBase
    {
        /// <summary>Twips in a pixel at 96 dpi, the chart's unit.</summary>
        internal const double TwipsPerPixel = 15;

        public ChartTitle Header { get; } = new ChartTitle();

        public ChartTitle Footer { get; } = new ChartTitle();

        public Legend Legend { get; } = new Legend();

        public ChartStyle PlotStyle { get; } = new ChartStyle();

        public D.Palette Palette { get; set; }

        /// <summary>A length in twips as the chart's pixels.</summary>
        internal static double ToChartUnits(double twips)
        {
            return twips / TwipsPerPixel;
        }
    }

    /// <summary>A chart of series over X values or categories (the document's FlexChart).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Chart : ChartBase
    {
        public Chart()
        {
            // as the report's AxisX and AxisY are by default: X at the bottom with ticks outside and its line, Y on
            // the left with the major grid
            AxisX.Position = D.Position.Bottom;
            AxisX.MajorTickMarks = D.TickMark.Outside;
            AxisX.AxisLine = true;
            AxisY.Position = D.Position.Left;
            AxisY.MajorGrid = true;
        }

        /// <summary>The categories (the X labels) that the series' values stand over, in order; null or empty: none.</summary>
        public IList<object> XItems { get; set; }

        public List<Series> Series { get; } = new List<Series>();

        public Axis AxisX { get; } = new Axis();

        public Axis AxisY { get; } = new Axis();

        public ChartOptions Options { get; } = new ChartOptions();

        public DataLabel DataLabel { get; } = new DataLabel();

        /// <summary>The plot's margins in twips; zero: as the chart lays it out.</summary>
        public C1.Win.Interop.Thickness PlotMargin { get; set; }

        public D.Stacking Stacking { get; set; }

        public bool Rotated { get; set; }

        public D.ChartType ChartType { get; set; }
    }
}
