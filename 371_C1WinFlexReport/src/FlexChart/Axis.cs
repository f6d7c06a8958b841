/*
 * AxisX and AxisY override the default hooks of Axis. A horizontal axis starts at the bottom with
 * major tick marks outside. A vertical axis starts at the left with a major grid and no axis line.
 * CreateSame gives an instance of the same kind with no owner.
 */
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;


namespace C1.Win.FlexReport.FlexChart
{
	using Chart = global::DorviRo;
	public class AxisX : Axis
	{
		internal AxisX(FlexChartField owner) : base(owner)
		{
		}

		internal override Chart.Position GetDefPosition()
		{
			return Chart.Position.Bottom;
		}

		internal override Chart.TickMark GetDefMajorTickMarks()
		{
			return Chart.TickMark.Outside;
		}

		public override object CreateSame()
		{
			return new AxisX(null);
		}
	}

	public class AxisY : Axis
	{
		internal AxisY(FlexChartField owner) : base(owner)
		{
		}

		internal override Chart.Position GetDefPosition()
		{
			return Chart.Position.Left;
		}

		internal override bool GetDefMajorGrid()
		{
			return true;
		}

		internal override bool GetDefAxisLine()
		{
			return false;
		}

		public override object CreateSame()
		{
			return new AxisY(null);
		}
	}
}
