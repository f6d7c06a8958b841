namespace C1.FenleVel.Export
{
	/// <summary>
	/// Same member order as C1.TalleRen.PageLayoutEnum, so integer values match between the two.
	/// </summary>
	public enum PageLayoutEnum
	{
		ViewerDefault,
		SinglePage,
		OneColumn,
		TwoColumnLeft,
		TwoColumnRight
	}
}
