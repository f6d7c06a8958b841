namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Explicit values 0 to 3 line up with ChartAxisArrows.
	/// </summary>
	public enum ChartArrowsType
	{
		None = 0,
		Triangle = 1,
		Sharp = 2,
		Lines = 3
	}
}
