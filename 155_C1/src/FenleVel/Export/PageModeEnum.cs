namespace C1.FenleVel.Export
{
	/// <summary>
	/// Same member order as C1.TalleRen.PageModeEnum, so integer values match between the two.
	/// </summary>
	public enum PageModeEnum
	{
		Automatic,
		UseNone,
		UseOutlines,
		UseThumbs,
		FullScreen
	}
}
