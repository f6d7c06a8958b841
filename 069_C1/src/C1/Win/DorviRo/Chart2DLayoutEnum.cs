namespace C1.Win.DorviRo
{
	/// <summary>
	/// Indicates the behavior of axes when new series are plotted to charts.
	/// </summary>
	public enum Chart2DLayoutEnum {

		/// <summary>
		/// series have a matching x-axis value, e.g. multiple series of x-Values = [1,5,8]
		/// </summary>
		ArrayLayout,
		/// <summary>
		/// series have a fully-defined x-axis, e.g. y-Values = (1;1), (4;5), (5;10), (6;20),...
		/// </summary>
		GeneralLayout
	}
}
