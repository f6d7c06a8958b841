/*
 * Extends the Cartesian chart contract for radar charts with a center, radius, start angle,
 * direction and polar flag, plus conversions for points and angles.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRadarChart : IChart, IChartBase
    {
        _Point Center { get; }

        _Point Convert(_Point pt);

        double ConvertAngle(double val);

        double Radius { get; }

        double StartAngle { get; set; }

        bool Reversed { get; }

        bool IsPolar { get; }
    }
}
