namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Represents the method that will handle events raised by objects.
	/// </summary>
	public delegate void baseChartRectEventHandler(object sender, baseChartRectEventArgs e);
}
