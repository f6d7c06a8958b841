namespace C1.TalleRen
{
	public enum ColumnLayoutEnum
	{
		/// <summary>
		/// Values 0 to 2 line up with C1.FenleVel.Import.ColumnLayoutEnum.
		/// </summary>
		Down,
		Across,
		Labels
	}
}
