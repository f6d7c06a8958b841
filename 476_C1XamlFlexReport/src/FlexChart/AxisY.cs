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
    ///  Represents the Y-axis of the <see cref="FlexChart"/>.
    /// </summary>
#if ASPNET
    public class AxisY : Axis
#else
    public class AxisY : Axis
#endif
    {
        internal AxisY(FlexChartField owner)
            : base(owner)
        {
        }

        internal override Position GetDefPosition()
            => Position.Left;

        internal override bool GetDefMajorGrid()
            => true;

        internal override bool GetDefAxisLine()
            => false;

        public override object CreateSame()
            => new AxisY(null);

    }
}
