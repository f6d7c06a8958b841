/*
 * Declares the Cartesian chart contract and its supporting enumerations. IChart extends IChartBase
 * with chart type, stacking, primary axes, data labels, series and a selected series. It also
 * exposes helpers for plot margin, rotation, x items, named options and series creation.
 * IChartLayer lets an object hold a settable reference to such a chart.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using C1.Xamarin.Forms.Core;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChart : IChartBase
    {
        ChartType ChartType { get; set; }

        ChartStackingType Stacking { get; set; }

        IChartAxis AxisX { get; }

        IChartAxis AxisY { get; }

        IChartDataLabel DataLabel { get; }

        List<IChartAxis> GetAxes();

        IList<IChartSeries> Series { get; set; }

        IChartSeries SelectedSeries { get; }

        _Margin GetPlotMargin();

        bool IsRotated();

        List<object> GetXItems();

        /// <summary>
        /// Options are looked up by a string name and returned as object, so callers have to cast
        /// the result.
        /// </summary>
        object GetOption(string name);

        void OnRenderingData(IRenderEngine engine);

        IChartSeries CreateSeries();
    }

    public interface IChartLayer
    {
        IChart Chart { get; set; }
    }

    /// <summary>
    /// XY is its own value 2, not the bitwise combination of X (0) and Y (1), which would only give
    /// 1.
    /// </summary>
    public enum MeasureOption
    {
        X = 0,
        Y = 1,
        XY = 2
    }

    public enum MovingAverageType
    {
        Simple = 0,
        Weighted = 1,
        Exponential = 2,
        Triangular = 3
    }

    public enum Orientation
    {
        Auto,
        Horizontal,
        Vertical
    }

    public enum Palette
    {
        Standard,
        Cocoa,
        Coral,
        Dark,
        Highcontrast,
        Light,
        Material,
        Midnight,
        Minimal,
        Modern,
        Organic,
        Slate,
        Zen,
        Cyborg,
        Superhero,
        Flatly,
        Darkly,
        Cerulean,
        Custom
    }

    public enum PieLabelOverlapping
    {
        Default = 0,
        Trim = 1,
        Hide = 2
    }

    public enum PieLabelPosition
    {
        None = 0,
        Inside = 1,
        Center = 2,
        Outside = 3,
        Radial = 4,
        Circular = 5
    }
}
