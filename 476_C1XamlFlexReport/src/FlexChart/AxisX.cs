using C1.Xaml.FlexReport.Serialization;
#if ASPNET
using System.Web.UI.DataVisualization.Charting;
#else
using DorviRo;
#endif
#if !XAMARIN
using C1.Xaml.FlexReport.Chart;
#endif
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.FlexReport.FlexChart
{
    /// <summary>
    /// Represents the X-axis of the <see cref="FlexChart"/>.
    /// </summary>
#if ASPNET
    public class AxisX : Axis
#else
    public class AxisX : Axis
#endif
    {

        internal AxisX(FlexChartField owner)
            : base(owner)
        {
        }

        internal override Position GetDefPosition()
            => Position.Bottom;

        internal override TickMark GetDefMajorTickMarks()
            => TickMark.Outside;

        public override object CreateSame()
            => new AxisX(null);

    }
}
