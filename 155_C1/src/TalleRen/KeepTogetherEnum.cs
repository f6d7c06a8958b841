namespace C1.TalleRen
{
	public enum KeepTogetherEnum
	{
		/// <summary>
		/// Values 0 to 2 line up with C1.FenleVel.Import.KeepTogetherEnum.
		/// </summary>
		KeepNothing,
		KeepWholeGroup,
		KeepFirstDetail
	}
}
